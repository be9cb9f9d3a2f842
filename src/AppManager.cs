/*
 * Keeps one persistent app controller that sets up app-wide services once, opens the splash scene,
 * and then routes every screen change through OpenScene. Each public Open method records the
 * target in sequence before loading, so sequence names the screen last asked for. OpenScene runs
 * the same steps on every change: it fixes the orientation, resets the popup count, frees unused
 * assets, loads the scene, logs it, refreshes points, saves and restarts BGM. Rewarded movies are
 * started by PlayAdMovie, and MovieRewardCallback reacts to the SDK's status reports by muting or
 * restoring sound, removing the pause popup and fixing the orientation.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AppManager : SingletonMonoBehaviour<AppManager> {

	/// <summary>
	/// The market decides the ad behaviour: OPEN_MARKET asks adfuri whether a movie is ready, DEBUG
	/// makes PlayAdMovie do nothing, and every other value reports a movie as ready.
	/// </summary>
	public enum MARKET{
		SMART_PASS,
		OPEN_MARKET,
		DEBUG
	}
	public MARKET market;
	
	//to adfurikun movids
	public AdfurikunMovieRewardUtility adfuri;
	/// <summary>
	/// Set true by PlayAdMovie; in this class it is set back to false only when the SDK reports
	/// ADF_MOVIE_MISS.
	/// </summary>
	public bool isPlayingMovie;
    
	
	/// <summary>
	/// Holds the screen last requested: Awake sets INIT, and each Open method sets its own value
	/// before it loads the scene.
	/// </summary>
	public enum SEQUENCE{
		INIT,
		TITLE,
		GAME,
		SETTING,
		RIDER,
		GATYA,
		SPLASH
	}
	public SEQUENCE sequence;
	
	private const string INIT_SCENE = "Init";
	private const string TITLE_SCENE = "Title";
	private const string GAME_SCENE = "Game";
	private const string SETTING_SCENE = "Setting";
	private const string RIDER_SCENE = "Collection";
	private const string GATYA_SCENE = "Gatya";
	private const string SPLASH_SCENE = "Splash";
	
	// Use this for initialization
	void Awake () {
	    // Only the instance for which CheckInstance returns true survives scene loads and runs
	    // this one-time setup.
	    if ( CheckInstance() ) {
	        DontDestroyOnLoad( gameObject );
	        
			// A GameObject named GAv4 must exist in the first scene, because GameObject.Find
			// returns null otherwise and the GetComponent call would throw.
			GoogleAnalyticsManager.SetAnalytics(GameObject.Find("GAv4").
				GetComponent<GoogleAnalyticsV4>());
			
			// vSyncCountを0に設定
			QualitySettings.vSyncCount = 0;
	        // Target Frame Rate を60に設定
	        Application.targetFrameRate = 60;
	        
			sequence = SEQUENCE.INIT;
	        
	        //achivementmanagerを初期化
	        AchivementManager.Init();
	        
	        //guideManagerを初期化
	        TutorialManager.Init();
	        
	        //itemManagerを初期化
	        ItemManager.InitCardsSum();
	        
	        //BGMの初期化をしない：アセットバンドルが使えなくなるため
			BackgroundManager.Init();
	        
	        //ガチャ管理を初期化
	        DailyGatyaManager.Init();
	        
	        // Notifications scheduled earlier are cleared each time the app boots.
	        NotificationManager.cancelAllNotification();
			
			#region open market dependency
			//movie
			adfuri.setMovieRewardSrcObject(gameObject);
			// This object is handed to the SDK before it is initialized, and MovieRewardCallback
			// below decodes the status lists it reports.
			adfuri.initializeMovieReward();
			
			#endregion open market dependency
    	}
	}
	
	/// <summary>
	/// Opens the splash screen first and then records the server time, which makes a blocking HTTP
	/// request through DateTimeNist with a 5 second timeout.
	/// </summary>
	void Start () {
		// vSyncCountを0に設定
		QualitySettings.vSyncCount = 0;
        // Target Frame Rate を60に設定
        Application.targetFrameRate = 60;
        
		OpenSplash();
		
		DataManager.SetServerCurrentTime();
	}
	
	public void OpenTitle(){
		sequence = SEQUENCE.TITLE;
		OpenScene( TITLE_SCENE );
	}
	
	public void OpenGame(){
		sequence = SEQUENCE.GAME;
		OpenScene( GAME_SCENE );
	}
	
    public void OpenRider()
    {
		sequence = SEQUENCE.RIDER;
		OpenScene( RIDER_SCENE );
    }
    
    public void OpenSetting(){
		sequence = SEQUENCE.SETTING;
		OpenScene( SETTING_SCENE );
	}	
	
    public void OpenGatya()
    {
		sequence = SEQUENCE.GATYA;
        OpenScene(GATYA_SCENE);
    }	
    
    public void OpenSplash()
	{
		sequence = SEQUENCE.SPLASH;
	    OpenScene(SPLASH_SCENE);
	}
	
	/// <summary>
	/// SceneManager.LoadScene finishes at the end of the frame, so the logging, UI refresh, save
	/// and BGM calls after it run before the new scene's objects exist.
	/// </summary>
	private void OpenScene( string sceneName ){
		//方向を回復
		CorrectOrientation();
        
		//新画面に移ったら、ポップアップ表示数を初期化
		PopUpManager.ClearPopCount();
		//キャラクターガチャなどのガチャ画像の画質を下げる
		Resources.UnloadUnusedAssets();
		
		// シーンの呼び出し
		SceneManager.LoadScene( sceneName );
		// The scene name stored here becomes the prefix of later popup paths in
		// GoogleAnalyticsManager.LogPopUp.
		GoogleAnalyticsManager.LogScene( sceneName );
		SingletonMonoBehaviour<PointManager>.Instance.UpdateUI();
		
		// Points, achievements and PlayerPrefs are saved on every screen change.
		DataManager.Save();
		
		//ログインボーナスがあるガチャを初期化した状態にする
		DailyGatyaManager.Init();
		
		//BGM再生
		SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM();
	}

    #region movie reward

    /// <summary>
    /// vars holds [0] an int status, [1] the ad network name and [2] the open type; only the status
    /// is used, cast to ADF_MovieStatus to choose a case.
    /// </summary>
    public void MovieRewardCallback(ArrayList vars) {
		int status = (int)vars[0];
		string adNetwork = (string) vars[1];
		string openType = (string) vars[2];

		AdfurikunMovieRewardUtility.ADF_MovieStatus _status = (AdfurikunMovieRewardUtility.ADF_MovieStatus)status;

        switch (_status)
		{
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.ADF_MOVIE_READY:
			Debug.Log("ready movie");
			break;
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.ADF_MOVIE_START:
			Debug.Log("start movie");
			
			//BGMとSEを停止
			SingletonMonoBehaviour<SoundManager>.Instance.SoundOff();
			
			PopUpManager.TempGameStopPopUp();
			break;
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.ADF_MOVIE_FINISH:
			Debug.Log("finish movie");
			break;
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.ADF_MOVIE_MISS:
			// 動画が再生できないときの処理
			Debug.Log("miss play movie");
			//再生前に開いた停止ポップアップを閉じ、再生中フラグを戻す
			PopUpManager.DeleteTempGameStopPopUp();
			// Reverses what PlayAdMovie did when the movie cannot play: the pause popup is closed
			// and the playing flag is cleared.
			isPlayingMovie = false;
			//向きが変わるリスクがある
			CorrectOrientation();
			break;
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.ADF_MOVIE_CLOSE:
			Debug.Log("close movie");
			
			//BGMとSEを再生可能にする
			SingletonMonoBehaviour<SoundManager>.Instance.SoundOn();
			// Points whose display was put off while the movie played are shown only after sound
			// is restored.
			if (SingletonMonoBehaviour<PointManager>.Instance.isAfterPointDisplay)
			{
				SingletonMonoBehaviour<PointManager>.Instance.AfterPointDisplay();
			}
			
			//動画視聴
			PopUpManager.DeleteTempGameStopPopUp();
			CorrectOrientation();
			break;
		default:
			break;
		}
	}
    
	/// <summary>
	/// Only OPEN_MARKET asks the SDK; SMART_PASS and DEBUG always return true.
	/// </summary>
	public bool IsPreparedAdMovie()
	{
		if (AppManager.Instance.market == MARKET.OPEN_MARKET)
		{
			return adfuri.isPreparedMovieReward();
		}
		
		//スマートパス
		return true;
	}
	
    /// <summary>
    /// In DEBUG no popup opens and isPlayingMovie stays unchanged; otherwise the pause popup opens
    /// before play starts, so the game is stopped for the whole ad.
    /// </summary>
    public void PlayAdMovie()
    {
		if (AppManager.Instance.market == MARKET.DEBUG)
		{
			return;
		}
		
		PopUpManager.TempGameStopPopUp();
       	adfuri.playMovieReward();
       	isPlayingMovie = true;
    }

 	#endregion movie reward
 	
 	/// <summary>
 	/// Forces LandscapeLeft; it runs at each scene change and after a movie fails or closes.
 	/// </summary>
 	public void CorrectOrientation()
 	{
		//横向きにする
		if (Screen.orientation != ScreenOrientation.LandscapeLeft)
		{
			Screen.orientation = ScreenOrientation.LandscapeLeft;
		}
 	}
}
