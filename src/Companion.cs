/*
 * Base behaviour for a helper that runs beside the rider for a limited time. In START, physics
 * speeds it up until it reaches its spot ahead of or behind the rider. In PLAY, its x is pinned to
 * that spot. In STOP, it drops back and is destroyed once it falls the screen-edge distance
 * behind, or once it leaves the screen; either way the rider is free for the next companion.
 * Subclasses set the side, the duration and the animation in SetCompanion, which Start calls
 * once.
 */
using UnityEngine;
using Spine.Unity;

public class Companion  : MonoBehaviour {
	public enum SEQUENCE {
		START = 0,
		PLAY = 1,
		STOP = 2
	};

	/// <summary>
	/// Offsets from the rider in PLAY, plus the speed difference used to catch up in START and fall
	/// back in STOP.
	/// </summary>
	public const float FRONT_DISTANCE_FROM_EXAID = 3;
	public const float BACK_DISTANCE_FROM_EXAID = 2;
	public const float ADD_SPEED_BEFORE_PLAY = 1.5f;

	protected SEQUENCE sequence;
	public SkeletonAnimation skelton;
	public Rigidbody2D body;

	protected bool isPosFront;
	protected float targetTime;
	protected float timeElapsed;

	protected Transform rider;

	// Use this for initialization
	void Start () {
		sequence = SEQUENCE.START;
		rider = SingletonMonoBehaviour<Rider>.Instance.transform;
		SetCompanion ();
	}

	protected virtual void SetCompanion() {

	}

	// Update is called once per frame
	void Update () {
		if (!GameManager.IsPlaying) return;
		if (sequence != SEQUENCE.PLAY) return;

		timeElapsed += Time.deltaTime;
		// Subclasses that declare their own Update repeat this timer there.
		if (timeElapsed >= targetTime) {
			sequence = SEQUENCE.STOP;
		}
	}

	void FixedUpdate() {
		if (!GameManager.IsPlaying) return;

		if (sequence == SEQUENCE.START) {
			// With a ride speed of 7.8 it runs at 9.3, gaining 1.5 units per second on the rider.
			body.velocity = new Vector2 (ActionSetting.RideSpeedByLevel() + ADD_SPEED_BEFORE_PLAY, body.velocity.y);

			if ((isPosFront && (rider.localPosition.x + FRONT_DISTANCE_FROM_EXAID <= transform.localPosition.x)) ||
				(!isPosFront && (rider.localPosition.x - BACK_DISTANCE_FROM_EXAID <= transform.localPosition.x))) {
				sequence = SEQUENCE.PLAY;
			}

			SingletonMonoBehaviour<Rider>.Instance.isCompanion = true;
		} else if (sequence == SEQUENCE.PLAY) {

			if (isPosFront) {
				// x follows the rider every physics step while y still comes from physics.
				transform.localPosition = new Vector3 (rider.localPosition.x + FRONT_DISTANCE_FROM_EXAID, transform.localPosition.y, -2f);
			} else {
				transform.localPosition = new Vector3 (rider.localPosition.x - BACK_DISTANCE_FROM_EXAID, transform.localPosition.y, -2f);
			}
		} else {
			body.velocity = new Vector2 (ActionSetting.RideSpeedByLevel() - ADD_SPEED_BEFORE_PLAY, body.velocity.y);

			// With worldHalfWidth negative, this fires once the companion is that far behind the
			// rider.
			if (rider.localPosition.x + BackgroundManager.worldHalfWidth >= transform.localPosition.x) {
				Destroy (this.gameObject);
				SingletonMonoBehaviour<Rider>.Instance.isCompanion = false;
			}
		}
	}

	protected void SetAnimation(string anim, bool loop){
		skelton.state.SetAnimation (0, anim, loop);
		// Resetting to the setup pose stops bones from the previous animation carrying over.
		skelton.skeleton.SetToSetupPose ();
	}

	public void Pause() {
		if (body == null)
			return;

		body = GetComponent<Rigidbody2D>();
		body.velocity = Vector2.zero;
		// Velocity is not restored on Resume; START and STOP set it each step, and PLAY sets
		// position directly.
		body.isKinematic = true;
		skelton.timeScale = 0;
	}

	public void Resume() {
		body.isKinematic = false;
		skelton.timeScale = 0.8f;
	}


	void OnBecameInvisible() {
		Destroy(gameObject);
		SingletonMonoBehaviour<Rider>.Instance.isCompanion = false;
	}
}
