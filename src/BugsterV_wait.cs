/*
 * An enemy that keeps the base hit penalty and is rewarded on destruction by card 101.
 */
using UnityEngine;

public class BugsterV_wait : EnemyDefault {

	// Use this for initialization
	void Start () {
	}


	public override void Damage() {
		base.Damage();
	}

	protected override void DestroyExperimence() {
		CalExpAndComboByCardId(101);
	}
}
