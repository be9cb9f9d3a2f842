/*
 * A projectile moving at 2.5 times the level speed. On hitting an Enemy-tagged object it has the
 * rider destroy it, removes itself and clears the snipe cooldown; it is also removed when it
 * leaves view.
 */
using UnityEngine;

public class SnipeShot : MonoBehaviour {
	public Rigidbody2D body;
	// Use this for initialization
	void Start () {
	}
	
	void OnCollisionEnter2D(Collision2D col) {
		if(col.gameObject.tag == "Enemy") {
			Rider.Instance.DestroyEnemy(col.gameObject);
			Destroy(this.gameObject);
			RiderSnipe.shotTimeElapsed = 0f;
		}
	}

	void FixedUpdate() {
		if(!GameManager.IsPlaying) {
			return;
		}
		// Only x is set each step, and the vertical velocity is kept as it was.
		this.body.velocity = new Vector2(ActionSetting.RideSpeedByLevel() * 2.5f, this.body.velocity.y);
	}

	// Update is called once per frame
	void Update () {
	
	}

	void OnBecameInvisible () {
		Destroy(this.gameObject);
	}
}
