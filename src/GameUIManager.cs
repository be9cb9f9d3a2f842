/*
 * Shows the panel that matches GameManager's phase and forwards UI events. The pause and resume
 * buttons go to GameManager, and refresh calls go to the GameUI_Playing component on the playing
 * panel.
 */
using UnityEngine;

public class GameUIManager : MonoBehaviour {
	//各UIオブジェ 
	public GameObject playingUI;
	public GameObject pauseUI;


	// Use this for initialization
	void Start () {
	}
	

	public void SetUI() {
		// The panels do not follow the phase by themselves, so every phase change in GameManager
		// calls this; START hides both panels.
		if(GameManager.Instance.sequence == GameManager.SEQUENCE.START) {

			playingUI.SetActive(false);
			pauseUI.SetActive(false);

		}
		else if(GameManager.Instance.sequence == GameManager.SEQUENCE.PLAYING) {

			playingUI.SetActive(true);
			pauseUI.SetActive(false);

		}
		else if(GameManager.Instance.sequence == GameManager.SEQUENCE.PAUSE) {
		
			playingUI.SetActive(false);
			pauseUI.SetActive(true);
			
		}
	}


	/**　以下UI用のメソッド **/

	//ガチャのUI更新  
	public void UpdateGatyaPointUI() {
		// The playing panel must carry a GameUI_Playing component.
		this.playingUI.GetComponent<GameUI_Playing>().UpdateGatyaPointUI();
	}
	public void UpdateLevelUI() {
		this.playingUI.GetComponent<GameUI_Playing>().UpdateLevelUI();
	}

	//プレイ中のポーズボタン押し 
	public void ClickPause() {
		GameManager.Instance.PauseGame();
	}
	public void ClickResume() {
		GameManager.Instance.ResumeGame();
	}
}
