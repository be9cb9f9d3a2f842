/*
 * Streams the level as a chain of course prefabs laid end to end along x and fills each with
 * enemies, rockets and coins as it is built. Each frame Update compares this object's x with the
 * current course. Past the midpoint, CreateNextCourse builds the following course once. Past the
 * end, AssignNewCurrentCourse moves current to old and next to current. The old course is
 * destroyed when the next one is built, so at most three exist at once. The class also drives the
 * shared pointCoinRy angle and the timers that gate item and companion coins.
 */
using UnityEngine;
using System.Collections.Generic;

public class CourseManager : SingletonMonoBehaviour<CourseManager> {
	private int courseNo;
	private GameObject currentCourse;
	private float currentCourseSize;
	private GameObject nextCourse;
	private GameObject oldCourse;

	private float itemTimeElapsed;
	private float companionTimeElapsed;
	private float CREATE_ITEM_DURATION = 45f;
	private float CREATE_COMPANION_DURATION = 75f;
	private float rotateTimeElapsed;


	public int pointCoinRy; //配置するポイントコインの角度

	// Use this for initialization
	void Start () {
		// Both durations are read from ItemInformation; the 45 and 75 defaults hold only until
		// Start runs.
		CREATE_ITEM_DURATION = ItemInformation.CalItemCreateTimeOnCourse();
		CREATE_COMPANION_DURATION = ItemInformation.CalCompanionCallTimeOnCourse();

		this.courseNo = 0;
		this.currentCourse = GetCourseRandom();
		this.currentCourse.transform.localPosition = new Vector3(0f, 0f, 0f);
		this.currentCourse.name = "course:" + this.courseNo;
		this.currentCourseSize = this.CalCourseSize(this.currentCourse);
		// The first course places its first enemy at a fifth of its length, so size 50 gives x 10.
		this.SetBugsterV(this.currentCourse.transform, (int)this.currentCourseSize / 5, this.currentCourseSize);
	}
	
	// Update is called once per frame
	void Update () {
		//currentCourseがnullの時は戻る 

		if(this.currentCourse == null) {
			return;
		}

		if(GameManager.Instance.sequence == GameManager.SEQUENCE.PLAYING) {
			this.itemTimeElapsed += Time.deltaTime;
			this.companionTimeElapsed += Time.deltaTime;

			//ポイントコインを回転 
			if(this.rotateTimeElapsed == 0) {
				// The angle steps by 9 per frame from 0. At 90 it jumps to 272, skipping 90 to
				// 271, then runs through 281 to 353 and reaches 362. That value is clamped to 360
				// and held for 0.8 s before it wraps to 0; while it is held, rotateTimeElapsed is
				// nonzero, so stepping pauses.
				this.pointCoinRy += 9;
				if(this.pointCoinRy == 90) {
					this.pointCoinRy = 272;
				}
			}
			if(this.pointCoinRy >= 360) {
				this.pointCoinRy = 360;
				this.rotateTimeElapsed += Time.deltaTime;
				if(this.rotateTimeElapsed > 0.8f) {
					this.rotateTimeElapsed = 0f;
					this.pointCoinRy = 0;
				}
			}


		}

		//画面中央にプレイヤーが来たら次のコースを作る 
		if(this.transform.localPosition.x >= this.currentCourse.transform.localPosition.x + (this.currentCourseSize / 2)) {
			// This runs every frame past the midpoint, but CreateNextCourse returns at once while
			// nextCourse exists. Because it runs before the reassignment, nextCourse is already
			// set when both thresholds are crossed in one frame.
			this.CreateNextCourse();
		}
	
		//画面中央でコースの長さを超えたら、current, nextのコースを再アサイン 
		if(this.transform.localPosition.x >= this.currentCourse.transform.localPosition.x + this.currentCourseSize) {
			this.AssignNewCurrentCourse();
		}

	}

	/// <summary>
	/// Loads the named companion prefab and places it half a world width ahead of the rider at
	/// height 0. It has no parent, so destroying a course does not remove it.
	/// </summary>
	public void CreateCompanion(string companionUrl) {
		GameObject objCompanion = (GameObject)Instantiate(Resources.Load("Prefab/Game/Companion/" + companionUrl));
		objCompanion.transform.localPosition = new Vector3(Rider.Instance.transform.localPosition.x + BackgroundManager.worldHalfWidth, 0, -2f);
	}

	private void CreateNextCourse() {

		if(this.nextCourse != null) {
			return;
		}

		this.courseNo++;
		this.nextCourse = GetCourseRandom();
		// The new course starts where the current one ends, so courses tile without gaps.
		this.nextCourse.transform.localPosition = new Vector3(this.currentCourse.transform.localPosition.x + this.currentCourseSize, 0f, 0f);
		this.nextCourse.name = "course:" + this.courseNo;
		float courseSize = this.CalCourseSize(this.nextCourse);
		// Start index 0 fills the whole new course with enemies.
		this.SetBugsterV(this.nextCourse.transform, 0, courseSize);

		//アイテム、コンパニオンの配置、時間経過で1回ずつ 
		if(this.itemTimeElapsed >= CREATE_ITEM_DURATION && Rider.Instance.isItemEffected == false) {
			// The check is skipped while the rider has an item effect, and the timer keeps
			// running. Once taken, the timer resets even if no coin card is owned, so the next try
			// waits a full duration.
			this.itemTimeElapsed = 0f;
			List<string> targetList = new List<string>();
			if(ItemManager.SumOwnCard(104) > 0) {
				targetList.Add("MagnetCoin");
			}
			if(ItemManager.SumOwnCard(202) > 0) {
				targetList.Add("MutekiCoin");
			}
			if(ItemManager.SumOwnCard(107) > 0) {
				targetList.Add("BoosterCoin");
			}
			if(ItemManager.SumOwnCard(108) > 0) {
				targetList.Add("LevelupCoin");
			}
			if(ItemManager.SumOwnCard(306) > 0) {
				targetList.Add("ShakarikiCoin");
			}
			if(targetList.Count > 0) {
				// One owned coin type is picked with equal odds and placed in the first three
				// quarters of the course (x from 0 to 0.75 times the size), at a height from 0 to
				// 6.
				GameObject objItemCoin = (GameObject)Instantiate(Resources.Load("Prefab/Game/Coin/" + targetList[Random.Range(0, targetList.Count)]));
				objItemCoin.transform.SetParent(nextCourse.transform);
				objItemCoin.transform.localPosition = new Vector3((courseSize / 4) * 3 * Random.value, 6f * Random.value);
			}
		}
		// The same rule applies to companion coins, gated on no companion being active.
		if(this.companionTimeElapsed >= CREATE_COMPANION_DURATION && Rider.Instance.isCompanion == false) {
			this.companionTimeElapsed = 0f;

			List<string> targetList = new List<string>();
			if(ItemManager.SumOwnCard(302) > 0) {
				targetList.Add("BraveCoin");
			}
			if(ItemManager.SumOwnCard(303) > 0) {
				targetList.Add("PoppyCoin");
			}
			if(ItemManager.SumOwnCard(304) > 0) {
				targetList.Add("SnipeCoin");
			}
			if(targetList.Count > 0) {
				GameObject objItemCoin = (GameObject)Instantiate(Resources.Load("Prefab/Game/Coin/" + targetList[Random.Range(0, targetList.Count)]));
				objItemCoin.transform.SetParent(nextCourse.transform);
				objItemCoin.transform.localPosition = new Vector3((courseSize / 4) * 3 * Random.value, 6f * Random.value);
			}
		}
		//ポイントコインの配置
		if(ItemManager.SumOwnCard(106) > 0) {
			// Every new course gets a large point coin while card 106 is owned.
			GameObject objPointCoin = (GameObject)Instantiate(Resources.Load("Prefab/Game/Coin/LargePointCoin"));
			objPointCoin.transform.SetParent(nextCourse.transform);
			objPointCoin.transform.localPosition = new Vector3((courseSize / 4) * 3 * Random.value, 6f * Random.value);

		}

		//クレジットコインの配置 
		bool isSuccess = false;
		// On the open market a credit coin also needs an ad movie to be ready; other markets skip
		// that check.
		if(AppManager.Instance.market == AppManager.MARKET.OPEN_MARKET && AppManager.Instance.IsPreparedAdMovie()) {
			isSuccess = true;
		}
		else if(AppManager.Instance.market != AppManager.MARKET.OPEN_MARKET) {
			isSuccess = true;
		}
		if(isSuccess && PointManager.DURATION_CREATE_CREDIT_COIN <= PointManager.passSecondsCreateCreditCoin) {
			// The PointManager counter is reset only when a coin is actually placed.
			PointManager.passSecondsCreateCreditCoin = 0;
			GameObject objCreditCoin = (GameObject)Instantiate(Resources.Load("Prefab/Game/Coin/CreditCoin"));
			objCreditCoin.transform.SetParent(nextCourse.transform);
			objCreditCoin.transform.localPosition = new Vector3((courseSize / 4) * 3 * Random.value, 6f * Random.value);
		}

		//1個前のコースを消す 
		if(this.oldCourse != null) {
			// oldCourse was set at the last reassignment, so this removes the course before the
			// current one.
			Destroy(this.oldCourse);
			this.oldCourse = null;
		}
	}

	/// <summary>
	/// Places enemies along a course at random gaps, choosing among owned enemy types, and may add
	/// rocket enemies with their alerts.
	/// </summary>
	private void SetBugsterV(Transform course, int startIndex, float courseSize) {
		//すでにバグスターVを所持していなかったら終了 
		if(ItemManager.SumOwnCard(101) == 0) {
			return;
		}
		//現在所持しているバグスターの選別 
		List<string> targetList = new List<string>();
		// The wait type is always eligible because card 101 ownership was just checked.
		targetList.Add("BugsterV_wait");
		if(ItemManager.SumOwnCard(102) > 0) {
			targetList.Add("BugsterV_run");
		}
		if(ItemManager.SumOwnCard(103) > 0) {
			targetList.Add("BugsterV_jump");
		}
		if(ItemManager.SumOwnCard(201) > 0) {
			targetList.Add("BugsterV_Elite");
		}

		//数と間隔 
		int GAP_MIN = 4 + (8 - (targetList.Count * 2));
		// The gap bounds narrow as more types are owned. With four types they are 4 and 12, with
		// three 6 and 10, and with two both are 8.
		int GAP_MAX = 12 - (8 - (targetList.Count * 2));
		int sumEnemy = ItemManager.SumOwnCard(101) + ItemManager.SumOwnCard(102) + ItemManager.SumOwnCard(103) + ItemManager.SumOwnCard(201);
		// Tiers are tested from the highest, so only one adjustment applies; the top tier fixes
		// the gap range at 2 to 6.
		if(sumEnemy >= ItemInformation.INCREASE_BUGSTER[4]) {
			GAP_MIN = 2;
			GAP_MAX = 6;
		}
		else if(sumEnemy >= ItemInformation.INCREASE_BUGSTER[3]) {
			GAP_MIN = 2;
			GAP_MAX -= 4;
		}
		else if(sumEnemy >= ItemInformation.INCREASE_BUGSTER[2]) {
			GAP_MIN = 3;
			GAP_MAX -= 3;
		}
		else if(sumEnemy >= ItemInformation.INCREASE_BUGSTER[1]) {
			GAP_MIN -= 1;
			GAP_MAX -= 2;
		}
		else if(sumEnemy >= ItemInformation.INCREASE_BUGSTER[0]) {
			GAP_MAX -= 1;
		}


		//ロケットバグスターの出現率 
		int sumExplosion = ItemManager.SumOwnCard(109);
		// One rate is drawn per course, and an enemy gets a rocket when Random.value exceeds it. A
		// rate of 1 means no rockets on that course, 0.8 gives about one in five, and 0 (card 109
		// not owned) disables rockets.
		float explosionRate = 0f;
		if(sumExplosion >= ItemInformation.INCREASE_ROCKET_BUGSTER[1]) {
			float[] RATE = new float[] {1f, 0.8f, 0.65f, 0.6f, 0.45f};
			explosionRate = RATE[Random.Range(0, 5)];
		}
		else if(sumExplosion >= ItemInformation.INCREASE_ROCKET_BUGSTER[0]) {
			float[] RATE = new float[] {1f, 0.9f, 0.85f, 0.8f, 0.65f};
			explosionRate = RATE[Random.Range(0, 5)];
		}
		else if(sumExplosion > 0) {
			float[] RATE = new float[] {1f, 1f, 0.9f, 0.85f, 0.8f};
			explosionRate = RATE[Random.Range(0, 5)];
		}


		// Each enemy stands at x j and, with even odds, at height 10 or 0.
		for(int j = startIndex;j < courseSize - 1;j++) {
		
		
			GameObject objBugster = (GameObject)Instantiate(Resources.Load("Prefab/Game/Enemy/" + targetList[Random.Range(0, targetList.Count)]));
			objBugster.transform.SetParent(course);
			objBugster.transform.localPosition = new Vector3(j, (Random.value >= 0.5 ? 10f : 0));

			//自爆バグスター配置 
			if(explosionRate != 0f && Random.value > explosionRate) {
				// The rocket sits 0 to 2 units past the enemy at a height from 1 to 5. Its alert
				// is placed 10 units lower in x at z -5.
				float rocketPosX = j + Random.value * 2;
				float rocketPosY = 1f + 4f * Random.value;
				GameObject objAlert = (GameObject)Instantiate(Resources.Load("Prefab/Game/Enemy/EnemyAlert"));
				objAlert.transform.SetParent(course);
				objAlert.transform.localPosition = new Vector3(rocketPosX - 10, rocketPosY, -5f);
				GameObject objRocket = (GameObject)Instantiate(Resources.Load("Prefab/Game/Enemy/BugsterV_Rocket"));
				objRocket.transform.SetParent(course);
				objRocket.transform.localPosition = new Vector3(rocketPosX, rocketPosY);
			}

			// Integer Random.Range excludes its upper bound and the loop adds 1 more, so with
			// bounds 4 and 12 enemies end up 5 to 12 units apart.
			j += Random.Range(GAP_MIN, GAP_MAX);

		}

	}

	private void AssignNewCurrentCourse() {
		// The course just passed is kept rather than destroyed, and it stays until
		// CreateNextCourse runs again.
		this.oldCourse = this.currentCourse;
		this.currentCourse = this.nextCourse;
		this.nextCourse = null;
		this.currentCourseSize = this.CalCourseSize(this.currentCourse);

	}

	/// <summary>
	/// The length is the right edge of the Ground-tagged child, its x plus its collider width. If
	/// several such children exist the last in child order wins, and with none the length is 0.
	/// </summary>
	private float CalCourseSize(GameObject target) {
		float size = 0f;
		foreach(Transform child in target.transform) {
			if(child.gameObject.tag == "Ground") {
				size = child.localPosition.x + child.gameObject.GetComponent<Collider2D>().bounds.size.x;
			}
		}
		return size;
	}

	private GameObject GetCourseRandom() {
		if(!TutorialManager.IsPlayedGatya) {
			return (GameObject)Instantiate(Resources.Load("Prefab/Game/Course/CourseStart"));
		}
		else {
			// Integer Random.Range excludes 7, so this picks Course0 to Course6; until the
			// tutorial flag is set it always returns the start course.
			return (GameObject)Instantiate(Resources.Load("Prefab/Game/Course/Course" + Random.Range(0, 7)));
		}
	}

	public Transform GetCurrentCourse() {
		return this.currentCourse.transform;
	}

}
