/*
 * Drives a title character at a constant horizontal speed of 5 while keeping its vertical
 * velocity. It starts at x = BackgroundManager.worldHalfWidth - 0.5 and is destroyed once it is
 * off screen.
 */
using UnityEngine;

public class TitleWalker : MonoBehaviour
{

	private Rigidbody2D body;
	
	// Use this for initialization
	void Start ()
	{	
		body=this.GetComponent<Rigidbody2D>();

		Vector3 originalPos=this.transform.localPosition;

		this.transform.localPosition=new Vector3(BackgroundManager.worldHalfWidth-0.5f,originalPos.y,originalPos.z);
	}
	
	
	// Update is called once per frame
	void FixedUpdate ()
	{

		body.velocity=new Vector2(5.0f,body.velocity.y);

		if(this.transform.localPosition.x>-BackgroundManager.worldHalfWidth+1.0f){
			Destroy(this.gameObject);
		}
	}

	void OnBecameInvisible ()
	{
		Destroy(this.gameObject);
	}
}
