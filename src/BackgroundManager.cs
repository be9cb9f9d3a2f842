/*
 * Builds and scrolls a three-layer parallax city and colours the sky by the device's local hour.
 * Init must run before any instance starts, because Start lays out buildings from worldHalfWidth.
 * Start fills the close and middle layers across the screen and places two far buildings. Update
 * then shifts each layer left by a fixed amount per frame while the rider moves. It adds a
 * building whenever a layer's next free slot scrolls into view.
 */
using UnityEngine;

public class BackgroundManager : MonoBehaviour {

	/// <summary>
	/// Shift per frame, not per second; nearer layers move faster for depth, and GetSpeedByRider
	/// doubles all three.
	/// </summary>
	private const float CLOSE_VIEW_SPEED = -0.01f;
	private const float MIDDLE_VIEW_SPEED = -0.005f;
	private const float LONG_VIEW_SPEED = -0.0025f;

	public bool isTitleField;

	/// <summary>
	/// World x of the screen's left edge when Init ran; the layout code treats it as negative, so
	/// -worldHalfWidth is the right edge.
	/// </summary>
	public static float worldHalfWidth;

	private Color BULE_SKY = new Color(0.1215f, .7176f, .9882f);
	private Color RED_SKY = new Color(.8823f, .5686f, .2745f);
	private Color BLACK_SKY = new Color(.0117f, .0745f, .3686f);

	public GameObject skyCover;

	private float postRiderPosX;
	private float stopTimeElapsed;

	/** Close range view**/
	public Transform closeRangeView;
	/// <summary>
	/// Local x inside closeRangeView where the next close building goes.
	/// </summary>
	private float builposX;

	/** Middle range view**/
	public Transform middleRangeView;
	private float mBuilposX;

	/** Long range view **/
	public Transform longRangeView;
	/// <summary>
	/// Local x where the most recent far building ends.
	/// </summary>
	private float lastBuildLongBuilPosX;


	public static void Init(){
		worldHalfWidth = Camera.main.ScreenToWorldPoint (new Vector3(0,0,0)).x;
	}

	void Start () {
		SetSky ();

		builposX = worldHalfWidth;
		float v = 0;
		// Lays buildings edge to edge from the left edge until one starts past the right edge,
		// then steps past that last one. With edges at -5 and 5 and widths of 3, buildings go at
		// -5, -2, 1, 4 and 7, and builposX ends at 10.
		while (builposX <= -worldHalfWidth){
			builposX += v;
			v = BuildCloseBuilding();
		}
		builposX += v;

		mBuilposX = worldHalfWidth;
		v = 0;
		while (mBuilposX <= -worldHalfWidth){
			mBuilposX += v;
			v = BuildMiddleBuilding();
		}
		mBuilposX += v;

		// Random.Range tops out at -0.1, so this position is never 0 and is never swapped for the
		// right-edge default.
		BuildLongBuilding (Random.Range ((worldHalfWidth / 2), - 0.1f));
		lastBuildLongBuilPosX = BuildLongBuilding ();

		postRiderPosX = -1;
	}
	
	// Update is called once per frame
	void Update () {
		if (isTitleField) return;
		if (SingletonMonoBehaviour<GameManager> .Instance.sequence != GameManager.SEQUENCE.PLAYING) return;

		// An unchanged rider x means the rider is blocked; layers stay still, and after 1.5 s
		// stopped the jump count is cleared.
		if (postRiderPosX == Rider.Instance.transform.position.x) {
            stopTimeElapsed += Time.deltaTime;

			if(stopTimeElapsed > 1.5f) {
				Rider.Instance.ClearJumpCount();
				stopTimeElapsed = 0;
			}

            return;
		}

		postRiderPosX = Rider.Instance.transform.position.x;
		stopTimeElapsed = 0;

		Vector3 pos = closeRangeView.localPosition;
		float speed = CLOSE_VIEW_SPEED * GetSpeedByRider();
		closeRangeView.localPosition = new Vector3 (pos.x + speed, pos.y , pos.z);
		// Uses the position from before this frame's shift. With builposX 10 and worldHalfWidth
		// -5, a building is added once the layer has moved more than 5 left, as the slot at local
		// 10 reaches the right edge.
		if (Mathf.Abs (pos.x) > builposX + worldHalfWidth) {
			builposX += BuildCloseBuilding ();
		}


		pos = middleRangeView.localPosition;
		speed = MIDDLE_VIEW_SPEED * GetSpeedByRider();
		middleRangeView.localPosition = new Vector3 (pos.x + speed, pos.y , pos.z);
		if (Mathf.Abs (pos.x) > mBuilposX + worldHalfWidth) {
			mBuilposX += BuildMiddleBuilding ();
		}

		pos = longRangeView.localPosition;
		speed = LONG_VIEW_SPEED * GetSpeedByRider();
		longRangeView.localPosition = new Vector3 (pos.x + speed, pos.y , pos.z);
		// Far buildings come one at a time: the next appears at the right edge only after the
		// layer has scrolled past where the last one ends, leaving gaps.
		if (Mathf.Abs (pos.x) > (lastBuildLongBuilPosX)) {
			lastBuildLongBuilPosX = BuildLongBuilding ();
		}
	}

	private float GetSpeedByRider() {
		return SingletonMonoBehaviour<Rider>.Instance.isShakarikiSports ? 2f : 1f;
	}

	void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus) {
		} else {
			SetSky ();
		}
	}

	private void SetSky(){
		int nowTime = System.DateTime.Now.Hour;
		string spriteName;
		// Night is 19:00–4:59, red is 5:00–6:59 and 16:00–18:59, and blue is the rest; e.g. hour
		// 17 gives red.
		if (nowTime >= 19 || nowTime < 5) {
			spriteName = "Prefab/Game/Sky/sky_black";
			Camera.main.backgroundColor = BLACK_SKY;
		} else if ((nowTime >= 5 && nowTime < 7) || (nowTime >= 16 && nowTime < 19)) {
			spriteName = "Prefab/Game/Sky/sky_red";
			Camera.main.backgroundColor = RED_SKY;
		} else {
			spriteName = "Prefab/Game/Sky/sky_blue";
			Camera.main.backgroundColor = BULE_SKY;
		}
		RenderSettings.skybox = Resources.Load (spriteName, typeof(Material)) as Material;

		// The cover takes the chosen colour at quarter opacity.
		Color c = Camera.main.backgroundColor;
		c.a = 0.25f;
		skyCover.GetComponent<SpriteRenderer> ().color = c;
	}

	private float BuildCloseBuilding(){
		// Integer Random.Range excludes the max, so prefabs 1 to 7 are used.
		GameObject building = Instantiate (Resources.Load ("Prefab/Game/Building/CloseBuilding" + Random.Range(1, 8))) as GameObject;
		building.transform.SetParent (closeRangeView);
		building.transform.localPosition = new Vector3 (builposX, Random.Range (-0.3f, 0.7f), 0);

		return building.GetComponent<SpriteRenderer> ().bounds.size.x;
	}
	private float BuildMiddleBuilding(){
		// Reuses the close prefabs for the middle layer, greyed to 0.9 and with a smaller height
		// range.
		GameObject building = Instantiate (Resources.Load ("Prefab/Game/Building/CloseBuilding" + Random.Range(1, 8))) as GameObject;
		building.transform.SetParent (middleRangeView);

		building.GetComponent<SpriteRenderer> ().color = new Color (0.9f, 0.9f, 0.9f);

		building.transform.localPosition = new Vector3 (mBuilposX, Random.Range (-0.3f, 0.4f), 0);

		return building.GetComponent<SpriteRenderer> ().bounds.size.x;
	}
	private float BuildLongBuilding(float posX = 0){
		GameObject building = Instantiate (Resources.Load ("Prefab/Game/Building/LongViewBuilding" + Random.Range (1, 4))) as GameObject;
		building.transform.SetParent (longRangeView);
		// 0 is the sentinel for placing at the right edge in the layer's own coordinates; the
		// return value is where this building ends.
		if (posX == 0) {
			posX = Mathf.Abs (longRangeView.transform.localPosition.x) + Mathf.Abs (worldHalfWidth);
		} 
		building.transform.localPosition = new Vector3 (posX, Random.Range (-1.0f, 0f));

		return posX + building.GetComponent<SpriteRenderer> ().bounds.size.x;
	}

}
