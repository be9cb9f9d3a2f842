/*
 * Moves an object in a straight line to a target local position over a set time, optionally fading
 * a sprite as it goes, then destroys it; nothing moves until StartMoving is called.
 */
using UnityEngine;

public class MovingGameObject : MonoBehaviour {

	private float targetTime;
	private float timeElapsed;

	private Vector3 targetPos;
	private float speedX;
	private float speedY;

	public SpriteRenderer transparentRender;
	private float speedAlpha;



	private bool isStartMoving;

	// Use this for initialization
	void Start () {
	
	}

	public void StartMoving(float time, Vector3 pos){
		timeElapsed = 0;
		targetTime = time;

		targetPos = pos;

		// Per-second speeds from the current local position, e.g. 3 units to the right over 0.5 s
		// gives speedX = 6.
		speedX = (pos.x - transform.localPosition.x) / time;
		speedY = (pos.y - transform.localPosition.y) / time;

		if(transparentRender != null){
			// Alpha drops by 1 over targetTime, so a sprite that starts fully opaque reaches 0 as
			// the time ends.
			speedAlpha = (1.0f / targetTime);
		}

		isStartMoving = true;
	}

	// Update is called once per frame
	void Update () {
		if(!isStartMoving) return;

		timeElapsed += Time.deltaTime;
		// One frame of slack before destroying; Destroy takes effect at frame end, so this frame's
		// move still runs.
		if(timeElapsed > targetTime + Time.deltaTime) {
			Destroy(gameObject);
		}

		if(transparentRender != null){
			Color prevColor = transparentRender.color;
			prevColor.a -= speedAlpha * Time.deltaTime;
			transparentRender.color = prevColor;
		}

		transform.localPosition = new Vector3(transform.localPosition.x + speedX * Time.deltaTime ,
			transform.localPosition.y + speedY * Time.deltaTime,
			transform.localPosition.z);

	}
}
