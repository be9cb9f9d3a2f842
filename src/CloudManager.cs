/*
 * Drifts a cloud by speed each frame and wraps it around the screen.
 */
using UnityEngine;

public class CloudManager : MonoBehaviour {

	public float speed;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3 (pos.x + speed, pos.y, pos.z);

		// With worldHalfWidth -5, a cloud at x ≤ -5.5 jumps to 5.5, so only a negative speed ever
		// wraps.
		if (transform.localPosition.x <=	 BackgroundManager.worldHalfWidth	- .5f) 
			transform.localPosition = new Vector3 (-BackgroundManager.worldHalfWidth	+ .5f, pos.y, pos.z);
	}
}
