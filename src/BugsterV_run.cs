/*
 * An enemy that moves at its speed once play is on and it has been rendered. A hit cuts the combo
 * by 120, and destruction rewards by card 102.
 */
using UnityEngine;

public class BugsterV_run : EnemyDefault {

	// Use this for initialization
	void Start () {
	}


	public override void Damage() {
		RiderComboManager.CutCombo(120);
	}

	protected override void DestroyExperimence() {
		CalExpAndComboByCardId(102);
	}
	
	void FixedUpdate () {
		if(!GameManager.IsPlaying || isRendered == false) {
			return;
		}

		body.velocity = new Vector2(speed, body.velocity.y);
	}

}
