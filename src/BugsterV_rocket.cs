/*
 * Moves at its own speed while playing and rendered, and removes itself 20 physics steps after it
 * leaves view.
 */
using UnityEngine;

public class BugsterV_rocket : EnemyDefault {
	// Use this for initialization
	void Start () {
	
	}


	public override void Damage() {
		RiderComboManager.CutCombo(150);
	}

	protected override void DestroyExperimence() {
		CalExpAndComboByCardId(109);
	}

	void FixedUpdate () {
		if(!GameManager.IsPlaying || isRendered == false) {
			// This case is rendered but not playing, such as paused, so the body is frozen;
			// physics resumes on the next playing step.
			if(isRendered == true) { //isKinematicだからSetKinematic(true)をする 
				this.body.isKinematic = true;
			}
			return;
		}
		//剛体を使うので、isKinematicをfalseにする 
		if(this.body.isKinematic == true) {
			this.body.isKinematic = false;
		}

		body.velocity = new Vector2(speed, body.velocity.y);

		if(count > 0) {
			count--;
			if(count == 0) {
				Destroy(this.gameObject);
			}
		}
	}

	private int count = 0;
	/// <summary>
	/// Starts the countdown that FixedUpdate decrements, so the countdown only advances during
	/// play.
	/// </summary>
	void OnBecameInvisible() {
		count = 20;
	}

}
