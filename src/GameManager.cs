/*
 * Holds the game phase that enemies, courses and companions poll through IsPlaying or sequence.
 * Play begins in Start unless points are asleep; otherwise Update waits one second in START, and
 * ReadyGame restarts that wait. Pause and resume are forwarded to the rider and every Companion in
 * the scene, and each phase change refreshes the UI panels.
 */
using UnityEngine;

public class GameManager : SingletonMonoBehaviour<GameManager> {
	public enum SEQUENCE : int {START = 0, PLAYING = 1, PAUSE = 2};
	/// <summary>
	/// The field defaults to START, the enum's zero value, which is what the one-second wait relies
	/// on.
	/// </summary>
	public SEQUENCE sequence;
	private float timeElapsed; //ゲーム開始前のタイム 

	private GameUIManager uiManager;


	/*****************************
	staticメソッド
	******************************/
	public static bool IsPlaying {
		get {
			// The value is read through the singleton, so a live GameManager must exist.
			if(SingletonMonoBehaviour<GameManager>.Instance.sequence == SEQUENCE.PLAYING) {
				return true;
			}
			else {
				return false;
			}
		}
	}


	// Use this for initialization
	void Start () {
		this.uiManager = this.GetComponent<GameUIManager>();

		//ポイントがスリープされていなかったらすぐに開始 
		if(PointManager.Instance.CheckPointInSleep() == false) {
			StartGame();
		}

		//チュートリアル準備 
		if(TutorialManager.IsJump == false) {
			TutorialManager.FirstJumpTutorial();
		}
		if(TutorialManager.IsOwnedShakarikiSports && TutorialManager.IsNotification == false) {
			TutorialManager.NotificationTutorial();
		}
	}

	// Update is called once per frame
	void Update () {
		if(this.sequence == SEQUENCE.START) {
			timeElapsed += Time.deltaTime;
			// The timer is reset after starting so that a later ReadyGame gets the full one-second
			// wait.
			if(timeElapsed >= 1f) {
				StartGame();
				timeElapsed = 0f;
			}
		}
	}

	/**以下UIからの呼び出し用 **/

	//ガチャのUI更新 
	public void UpdateGatyaPoint() {
		this.uiManager.UpdateGatyaPointUI();
	}
	public void UpdateRiderLevel() {
		this.uiManager.UpdateLevelUI();
	}


	public void ReadyGame() {
		this.sequence = SEQUENCE.START;
		this.uiManager.SetUI();
	}

	public void StartGame() {
		this.sequence = SEQUENCE.PLAYING;
		this.uiManager.SetUI();
	}

	public void PauseGame() {
		this.sequence = SEQUENCE.PAUSE;
		Rider.Instance.Pause();
		// FindObjectsOfType returns only the companions present at the moment of the call.
		foreach(Companion companion in FindObjectsOfType<Companion>()) {
			companion.Pause();
		}
		this.uiManager.SetUI();
	}

	public void ResumeGame() {
		this.sequence = SEQUENCE.PLAYING;
		Rider.Instance.Resume();
		foreach(Companion companion in FindObjectsOfType<Companion>()) {
			companion.Resume();
		}
		this.uiManager.SetUI();
	}

}
