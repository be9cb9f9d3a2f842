/*
 * Base class for all popups. The popup sound plays once on creation and again on close. Closing
 * destroys the popup and resumes the game, but only when this was the last stage popup during the
 * game sequence.
 */
using UnityEngine;
using UnityEngine.UI;

public class DefaultPopUp : MonoBehaviour
{

	//開始のときにプレハブから設定されるメッセージ
	public Text message;

	//Awake
	void Awake()
	{

		//SEをここで流す
		SoundManager.SeOut(SeDataIndex.POPUP);

	}

	//Use this for initialization
	void Start()
	{

	}

	//メッセージセットする
	public void SetMessage(string str)
	{
		message.text = str;
	}

	//クリックされたら破壊して閉じる
	public virtual void ClickClose() 
	{
        // Unity defers Destroy to the end of the frame, so the rest of this method, and any
        // subclass code after base.ClickClose, still runs.
        Destroy(this.gameObject);

		//SEをここで流す
		SoundManager.SeOut(SeDataIndex.POPUP);

		//ステージに他のポップアップが存在するか
        bool hasStagePop = PopUpManager.CheckStageHasPop();

        //もし今ゲームシーンで、且つ他のポップアップが存在しないなら
        AppManager instAM = AppManager.Instance;
        // Both conditions are required, so another popup that is still open keeps the game paused.
        if (instAM.sequence == AppManager.SEQUENCE.GAME && hasStagePop == false)
        {
            GameManager instGM = GameManager.Instance;
            instGM.ResumeGame();
        }
	}
}
