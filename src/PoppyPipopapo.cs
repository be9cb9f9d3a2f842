/*
 * A companion that runs behind the rider and, every 3.5 seconds, hops and scatters three large
 * coins ahead of the rider. createItemTimeElapsed times the hop cycle, while timeElapsed ends PLAY
 * as in the base class.
 */
using UnityEngine;

public class PoppyPipopapo : Companion {
	// Update is called once per frame

	private float createItemTimeElapsed;
	private bool isJump;

	void Update () {
		if (!GameManager.IsPlaying) return;
		// A hop that has already started still finishes after PLAY ends.
		if (sequence != SEQUENCE.PLAY && !isJump) return;

		createItemTimeElapsed += Time.deltaTime;
		if (createItemTimeElapsed >= 3 && !isJump) {
			SetAnimation ("jump", false);
			// Zeroing velocity first gives every hop the same height whatever the fall speed.
			body.velocity = Vector3.zero;
			body.AddForce (Vector2.up * ActionSetting.RiderJumpPower);
			isJump = true;
			SoundManager.SeOut (SeDataIndex.JUMP_POPPY);
			CreateItems ();
		}
		// The hop lasts 0.5 s, and resetting to 0 puts the next one 3 s later.
		if (createItemTimeElapsed >= 3.5f && isJump) {
			SetAnimation ("run", true);
			isJump = false;
			createItemTimeElapsed = 0.0f;
		}

		timeElapsed += Time.deltaTime;
		if (timeElapsed >= targetTime) {
			sequence = SEQUENCE.STOP;
		}
	}

	private void CreateItems() {
		GameObject actionParticle = Instantiate (Resources.Load ("Prefab/Game/Companion/PoppyActionPar")) as GameObject;
		actionParticle.transform.SetParent (this.gameObject.transform);
		actionParticle.transform.localScale = new Vector3(1, 1, 1);
		actionParticle.transform.localPosition = new Vector3(0, 0.28f, 0);

		float riderPosX = SingletonMonoBehaviour<Rider>.Instance.transform.localPosition.x;

		for (int i = 0; i < 3; i++) {
			GameObject item = Instantiate (Resources.Load ("Prefab/Game/Coin/LargePointCoin")) as GameObject;
			// Placed |worldHalfWidth| ahead of the rider, 1.5 apart, at heights 0 to 6; with the
			// rider at 20 and worldHalfWidth -5, coins land at 25, 26.5 and 28.
			Vector2 pos = new Vector3 (riderPosX + Mathf.Abs(BackgroundManager.worldHalfWidth) + ADD_SPEED_BEFORE_PLAY * i, 6 * Random.value);
			// Set before parenting, so it acts as a world position, which SetParent keeps.
			item.transform.localPosition = pos;
			item.transform.SetParent (SingletonMonoBehaviour<CourseManager>.Instance.GetCurrentCourse());

			GameObject itemAction = Instantiate (actionParticle) as GameObject;
			itemAction.transform.localScale = new Vector3(1, 1, 1);
			itemAction.transform.localPosition = pos;
			itemAction.transform.SetParent (SingletonMonoBehaviour<CourseManager>.Instance.GetCurrentCourse());
		}
	}

	protected override void SetCompanion()
	{
		base.SetCompanion ();
		SetAnimation ("run", true);
		isPosFront = false;
		isJump = false;
		// Starting at 3 makes the first hop happen on the first PLAY frame.
		createItemTimeElapsed = 3;
		targetTime = ItemInformation.CalCompanionTime (303);
	}
}
