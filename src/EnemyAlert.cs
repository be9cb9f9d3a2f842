/*
 * A warning marker for a rocket enemy. When the main camera first renders it, it records its x
 * offset from the rider and plays the alert sound. It then follows the rider one unit closer than
 * that offset, blinks twice and destroys itself about 1.2 s later.
 */
using UnityEngine;
using System.Collections;

public class EnemyAlert : MonoBehaviour {
	private bool isRendered;
	private float riderDistanceX;

	// Use this for initialization
	void Start () {
		this.isRendered = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(this.isRendered == false) {
			return;
		}
		
		Vector3 currentPos = this.transform.position;
		// The marker is placed from the rider each frame rather than moved by a delta, so the
		// offset stays constant.
		this.transform.position = new Vector3((Rider.Instance.transform.position.x + this.riderDistanceX) - 1, currentPos.y, currentPos.z);
	}
	
	void OnWillRenderObject() {
		// The zero check stops this from firing on later renders, since the recorded offset is
		// then nonzero.
		if(Camera.current.tag == "MainCamera" && this.riderDistanceX == 0f) {
			this.isRendered = true;
			StartCoroutine("Blink");
			//ライダーとの距離を記録 
			this.riderDistanceX = this.transform.position.x - Rider.Instance.transform.position.x;
			SoundManager.SeOut(SeDataIndex.ALERT_ENEMY);
		}
	}
	
	private IEnumerator Blink() {
		SpriteRenderer renderer = this.GetComponent<SpriteRenderer>();
		
		int n = 2;
		while(n > 0) {
			renderer.material.color = new Color(1, 1, 1, 0);
			yield return new WaitForSeconds(0.3f);
			renderer.material.color = new Color(1, 1, 1, 1);
			yield return new WaitForSeconds(0.3f);
			n--;
		}
		
		Destroy(this.gameObject);
	}
}
