/*
 * Runs the same hop cycle as the elite runner but sets no horizontal velocity of its own, idling
 * in a wait animation between jumps. A hit cuts the combo by 120, and destruction rewards by card
 * 103.
 */
using UnityEngine;

public class BugsterV_jump : EnemyDefault {

	private const string JUMP = "jump";
	private const string WAIT = "wait";

	public Spine.Unity.SkeletonAnimation bone;
	private string currentAnim;

	private float timeElapsed;
	private bool isJumping;
	// Use this for initialization
	void Start () {
		isJumping = false;
		timeElapsed = 0f;
		SetAnim(WAIT, true);
	}


	public override void Damage() {
		RiderComboManager.CutCombo(120);
	}

	protected override void DestroyExperimence() {
		CalExpAndComboByCardId(103);
	}

	void FixedUpdate () {
		if(!GameManager.IsPlaying || isRendered == false) {
			return;
		}

		// The first step after rendering jumps at once; later jumps follow about one second apart.
		if(isJumping == false) {
			body.AddForce(Vector2.up * ActionSetting.RiderJumpPower);
			SetAnim(JUMP, false);
			SoundManager.SeOut(SeDataIndex.JUMP_ENEMY);
			isJumping = true;
		}
		else {
			timeElapsed += Time.deltaTime;
			if(timeElapsed > 0.5f) {
				SetAnim(WAIT, true);
			}
			if(timeElapsed > 1f) {
				isJumping = false;
				timeElapsed = 0f;
			}
		}
	}

	private void SetAnim(string anim, bool loop) {
		// The wait animation plays at a fifth of normal speed and the jump at full speed; the
		// scale changes only when the animation does.
		if(currentAnim != anim) {
			if(anim == JUMP) {
				bone.state.TimeScale = 1f;
			}
			else {
				bone.state.TimeScale = 0.2f;
			}
			bone.state.SetAnimation(0, anim, loop);
			bone.skeleton.SetToSetupPose();
			currentAnim = anim;
		}
	}

}
