/*
 * Runs the settings screen: Start fills the statistics texts and writes a PNG copy of the
 * Resources texture Sprite/SNS to persistent storage, and Update keeps the total-point text
 * current. The BGM, SE and notification flags live in PlayerPrefs as 1 or 0. Each toggle handler
 * changes one flag, then setToggleBtn rereads all three to pick the button sprites. Sharing builds
 * a message from the total-point text and passes it to SocialConnector together with that PNG's
 * path.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using SocialConnector;
using System.IO;

public class SettingSceneManager:UIDefaultSceneManager
{
	public const string ANDROID_STORE="https://play.google.com/store/apps/details?id=com.example.runnergame";
	public const string iOS_STORE="https://itunes.apple.com/us/app/example-runner-game/id0000000000?l=ja&ls=1&mt=8";
	/// <summary>
	/// These are PlayerPrefs keys. The load methods treat only a stored 1 as enabled, and a missing
	/// key defaults to 1, so all three flags start out enabled.
	/// </summary>
	private const string PP_ENABLED_BGM="enabledBgm";
	private const string PP_ENABLED_SE="enabledSe";
	private const string PP_ENABLED_NOTIFICATION="enabledNotification";

	public Text totalPointTx;
	public Text autoChageTx;
	public Text maxComboTx;
	public Text cardSumTx;
	public Button notificationBtn;
	public Button bgmBtn;
	public Button seBtn;
	public Sprite toggleOn;
	public Sprite toggleOff;

// Use this for initialization
	void Start () {
		SetCamera();
		setToggleBtn();

		// Counts are formatted with "N0", so under a culture with comma separators 12345 becomes
		// "12,345", followed by a unit suffix.
		maxComboTx.text=AchivementManager.mostComboInGame.ToString("N0")+" 回";
		autoChageTx.text=SingletonMonoBehaviour<PointManager>.Instance.autoPoint.ToString("N0")+" pt/秒";
		cardSumTx.text=ItemManager.SumAllCards().ToString("N0")+" 枚";

		// EncodeToPNG needs a readable texture. Share attaches this file by path, so sharing
		// relies on Start having run first.
		Texture2D tex=Resources.Load("Sprite/SNS",typeof(Texture2D))as Texture2D;
		byte[]buf=tex.EncodeToPNG();
		File.WriteAllBytes(Application.persistentDataPath+"/sns.png",buf);

	}
	
	// Update is called once per frame
	void Update () {
		totalPointTx.text=AchivementManager.pointInGame.ToString("N0")+" pt";
	}

	public static bool LoadBgmEnabled(){
		return (PlayerPrefs.GetInt(PP_ENABLED_BGM,1)==1)?true:false;
	}

	public static bool LoadSeEnabled(){
		return (PlayerPrefs.GetInt(PP_ENABLED_SE,1)==1)?true:false;
	}

	public static bool LoadNotificationEnabled(){
		return (PlayerPrefs.GetInt(PP_ENABLED_NOTIFICATION,1)==1)?true:false;
	}

	private Sprite GetToggleSprite(bool isOn){
		return isOn?toggleOn:toggleOff;
	}

	public static void SetBgmEnabled(bool isEnabled){
		PlayerPrefs.SetInt(PP_ENABLED_BGM,isEnabled?1:0);
	}

	public static void SetSeEnabled(bool isEnabled){
		PlayerPrefs.SetInt(PP_ENABLED_SE,isEnabled?1:0);
	}

	public static void SetNotificationEnabled(bool isEnabled){
		PlayerPrefs.SetInt(PP_ENABLED_NOTIFICATION,isEnabled?1:0);
	}

	public void toggleNotification(){
		SoundManager.ClickBtn();
		// The notification flag is inverted directly in PlayerPrefs, so a stored 1 becomes 0 and
		// the reverse.
		bool notify=LoadNotificationEnabled();
		SetNotificationEnabled(!notify);
		setToggleBtn();
	}

	public void toggleBgm(){
		SoundManager.ClickBtn();
		// SoundManager changes the BGM setting. setToggleBtn then reads PlayerPrefs, so the sprite
		// shows whatever value is stored after the call.
		SingletonMonoBehaviour<SoundManager>.Instance.toggleBGM();
		setToggleBtn();
	}

	public void toggleSe(){
		SingletonMonoBehaviour<SoundManager>.Instance.toggleSE();
		SoundManager.ClickBtn();
		setToggleBtn();
	}

	public void setToggleBtn(){
		notificationBtn.image.sprite=GetToggleSprite(LoadNotificationEnabled());
		bgmBtn.image.sprite=GetToggleSprite(LoadBgmEnabled());
		seBtn.image.sprite=GetToggleSprite(LoadSeEnabled());
	}

	public void ClickBackBtn(){
		SoundManager.ClickBtn();
		SingletonMonoBehaviour<AppManager>.Instance.OpenGame();
	}

	public void ClickTitleBtn(){
		SoundManager.ClickBtn();
		SingletonMonoBehaviour<AppManager>.Instance.OpenTitle();
	}

	public void ClickRestoreBtn(){
		SoundManager.ClickBtn();
		SingletonMonoBehaviour<AppPurchaseManager>.Instance.restoreItem();
	}

	public void ClickItemInfoBtn(){
		SoundManager.ClickBtn();
		PopUpManager.ItemInfoPopUp();
	}

	public void ClickReviewBtn(){
		SoundManager.ClickBtn();
		String url=ANDROID_STORE;
		Application.OpenURL(url);
		GoogleAnalyticsManager.LogWebPage(url);
	}

	public void ClickShareBtn(){
		SoundManager.ClickBtn();
		ShareSNS(
			"総獲得ポイント、"+totalPointTx.text+"！\n"+
			"君もエグゼイドにレベルアップ！！"
			);
	}

	public void ShareSNS(string message){
		// Appends fixed hashtags on a new line, then runs Share as a coroutine on this component.
		StartCoroutine(Share(message+"\n #仮面ライダー #エグゼイド #チャリ走"));
	}

	public IEnumerator Share(string message){

		string path=Application.persistentDataPath+"/sns.png";
		yield return new WaitForEndOfFrame();
		SocialConnector.SocialConnector.Share(
			message,
			"http://share.example/bridge.html",
			path
			);
		GoogleAnalyticsManager.LogShareEvent();
		yield break;
	}

	private string imagePath{
		get{return Application.persistentDataPath+"/image.png";}
	}
}
