/*
 * A running enemy that keeps its own horizontal speed and hops about once a second while play is
 * on and the main camera has rendered it. A hit cuts the combo by 150, and destruction rewards by
 * card 201.
 */
using UnityEngine;

public class BugsterV_Elite : EnemyDefault {
	private const string JUMP = "jump";
	private const string RUN = "run";

	public Spine.Unity.SkeletonAnimation bone;
	private string currentAnim;

	private float timeElapsed;
	private bool isJumping;

	// Use this for initialization
	void Start () {
		isJumping = false;
		timeElapsed = 0f;
		SetAnim(RUN, true);
	}


	public override void Damage() {
		RiderComboManager.CutCombo(150);
	}

	protected override void DestroyExperimence() {
		CalExpAndComboByCardId(201);
	}

	void FixedUpdate () {
		if(!GameManager.IsPlaying || isRendered == false) {
			return;
		}

		body.velocity = new Vector2(speed, body.velocity.y);

		// Each cycle applies the upward force and jump animation, switches back to run after 0.5
		// s, and resets after 1 s so the next step jumps again.
		if(isJumping == false) {
			body.AddForce(Vector2.up * ActionSetting.RiderJumpPower);
			SetAnim(JUMP, false);
			SoundManager.SeOut(SeDataIndex.JUMP_ENEMY);
			isJumping = true;
		}
		else {
			timeElapsed += Time.deltaTime;
			if(timeElapsed > 0.5f) {
				SetAnim(RUN, true);
			}
			if(timeElapsed > 1f) {
				isJumping = false;
				timeElapsed = 0f;
			}
		}
	}

	private void SetAnim(string anim, bool loop) {
		// The guard stops calls made every step from restarting an animation that is already
		// playing; currentAnim starts null, so the first call always applies.
		if(currentAnim != anim) {
			bone.state.SetAnimation(0, anim, loop);
			bone.skeleton.SetToSetupPose();
			currentAnim = anim;
		}
	}
}
