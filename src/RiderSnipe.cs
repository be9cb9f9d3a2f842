/*
 * A companion that fires a SnipeShot when the rider is more than 1.2 units above it, at most once
 * a second through a static cooldown that SnipeShot clears on a hit. It fires in any sequence
 * except STOP, and in PLAY it counts toward targetTime and then switches to STOP.
 */
using UnityEngine;

public class RiderSnipe : Companion {
	/// <summary>
	/// The cooldown is static, so every RiderSnipe shares it and SnipeShot can reset it.
	/// </summary>
	public static float shotTimeElapsed = 0f;

	private float snipeTimeElapsed = 0f;

	// Update is called once per frame
	void Update () {
		if(!GameManager.IsPlaying) {
			return;
		}
		if(this.sequence == SEQUENCE.STOP) {
			return;
		}
		RiderSnipe.shotTimeElapsed -= Time.deltaTime;


		if(RiderSnipe.shotTimeElapsed <= 0f) {
			// While the rider is not high enough, the cooldown keeps falling below zero, so the
			// shot fires as soon as the condition holds.
			if(Rider.Instance.transform.localPosition.y > this.transform.localPosition.y + 1.2f) {
				RiderSnipe.shotTimeElapsed = 1f;
				SoundManager.SeOut(SeDataIndex.SHOT_SNIPE);
				GameObject objeShot = (GameObject)Instantiate(Resources.Load("Prefab/Game/Companion/SnipeShot"));
				objeShot.transform.localPosition = new Vector3(this.transform.localPosition.x + 1.1f, this.transform.localPosition.y + 0.5f, this.transform.localPosition.z);
			}
		}

		if(this.sequence != SEQUENCE.PLAY) {
			return;
		}
		timeElapsed += Time.deltaTime;
		if(timeElapsed >= targetTime) {
			this.sequence = SEQUENCE.STOP;
		}
	}

	protected override void SetCompanion () {
		base.SetCompanion();
		// Clearing the cooldown lets a new snipe fire at once.
		RiderSnipe.shotTimeElapsed = 0f;
		this.SetAnimation("run2", true);
		this.isPosFront = false;
		targetTime = ItemInformation.CalCompanionTime(304);
	}
}
