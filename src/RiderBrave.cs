/*
 * A companion that runs ahead of the rider and strikes any enemy it touches, playing a short blow
 * animation.
 */
using UnityEngine;

public class RiderBrave : Companion {
	private bool isSwing;
	private float swingTimeElapsed;

	void OnTriggerEnter2D(Collider2D col) {
		// Hits count in every sequence, including while it is still catching up in START.
		if (col.gameObject.tag == "Enemy") {
			SingletonMonoBehaviour<Rider>.Instance.DestroyEnemy(col.gameObject);
			isSwing = true;
			SetAnimation ("blow", false);
			SoundManager.SeOut (SeDataIndex.BLOW_BRAVE);
		}
	}

	// Update is called once per frame
	void Update () {
		if (!GameManager.IsPlaying) return;

		if (isSwing) {
			swingTimeElapsed += Time.deltaTime;
			// After 0.3 s the sword-run loop resumes; this runs outside PLAY too, so a swing
			// always ends.
			if (swingTimeElapsed >= 0.3f) {
				SetAnimation ("run_sword", true);
				swingTimeElapsed = 0.0f;
				isSwing = false;
			}
		}

		if (sequence != SEQUENCE.PLAY) return;

		timeElapsed += Time.deltaTime;
		if (timeElapsed >= targetTime) {
			sequence = SEQUENCE.STOP;
		}
	}

	protected override void SetCompanion() {
		base.SetCompanion ();
		isSwing = false;
		SetAnimation ("run_sword", true);
		isPosFront = true;
		targetTime = ItemInformation.CalCompanionTime (302);
	}
}
