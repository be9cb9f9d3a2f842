/*
 * Drives the in-play HUD each frame. Update computes the gacha point fill ratio from PointManager
 * and GatyaManager's cost, then sizes the fill mask and shows the percentage. When the ratio
 * reaches 1, or a daily gacha is available after the gacha tutorial has been played, it shows and
 * pulses the badge. Update also lights the combo gauge from RiderComboManager. UpdateGatyaPointUI
 * sets isFlash, which tells the next Update to skip one mask resize. The button handlers play a
 * click sound and hand navigation to AppManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameUI_Playing : MonoBehaviour {
	/// <summary>
	/// Width of the fill mask at 100%; its height is fixed at 82.
	/// </summary>
	const float fullMaskFull = 310f;

	[SerializeField]
	public Text levelTx, HitComboTx;

	[SerializeField]
	public GameObject[] gaze;

	[SerializeField]
	public RectTransform fullMask;

	bool isFlash = false;

	[SerializeField]
	public Image btnCard;

	// ガチャバッジ（ガチャ遷移ボタン上に表示する！）
	[SerializeField]
	public GameObject gatyaBatch;

	// 点滅アニメーションの経過時間
	float batchElapsed;

	// ガチャへ移行するための必要ポイント数
	ulong gatyaCost;

	[SerializeField]
	public Text nextGatyaTx;

	//=====================================================
	//
	// 初期化
	//
	//=====================================================
	void Start () {
		isFlash = false;

		gatyaBatch.SetActive (false);
        
		// ガチャへの移行に必要なポイント数を計算＆取得
		gatyaCost = GatyaManager.CalGatyaCost();

		//ゲージの始点座標を取得し、ゲージの個数だけ座標をセット
		float tmpX = gaze[0].transform.localPosition.x;
		float tmpY = gaze[0].transform.localPosition.y;

		for (int i=1; i<gaze.Length; i++ ) {
			// Lays the gauge pieces out 19 units apart to the right of the first one, on its y.
			// Three pieces starting at x=0 end up at 0, 19 and 38, so gaze needs at least one
			// element.
			gaze [i].transform.localPosition = new Vector3 (tmpX + 19f * i, tmpY);
		}
	}


	//=====================================================
	//
	// アップデート
	// 
	//=====================================================
	void Update () {
		// ガチャ　ポイントが溜まり切ったらバッジアニメーションをスタートする
		float multiple = (float)SingletonMonoBehaviour<PointManager>.Instance.currentPoint / gatyaCost;

        // The ratio is clamped to at most 1, and an exact zero becomes 0.0001. With 150 points and
        // a cost of 300 it stays at 0.5.
        if (multiple > 1.0f)
        {
			multiple = 1.0f;
        } else if (multiple == 0)
        {
			// 小数点にしないとFlipが効かないの
			multiple = 0.0001f;
        }

		// The ratio is shown as a percentage with two decimals, so 0.5 gives "50.00".
		nextGatyaTx.text = (multiple*100).ToString ("F2");

		// After UpdateGatyaPointUI, this skips the proportional resize once, so its full-width
		// mask stays up until the following Update.
		if (isFlash) {
			isFlash = false;
		} else {
			// The mask width scales with the ratio: 0.5 gives 155 of the 310 full width.
			fullMask.sizeDelta = new Vector2 (fullMaskFull * multiple, 82f);
		}

		// The badge, sound and rainbow fire only on the frame the badge goes from hidden to shown;
		// the activeSelf check stops them repeating every frame.
		if (multiple >= 1f && !gatyaBatch.activeSelf) {
            // 通常ガチャのボタンを光る選択画像に切り替える。
            // ガチャキメツケポップアップ
            gatyaBatch.SetActive (true);
			batchElapsed = 0f;

			SoundManager.SeOut (SeDataIndex.SHOW_CARD);
			SingletonMonoBehaviour<RiderFollower>.Instance.StartCardRainbow ();
            
            // The gacha button sprite is loaded from Resources by path and swapped in; the
            // daily-gacha branch below keeps the current sprite.
            btnCard.sprite = Resources.Load("Prefab/Game/ui_newGoGatyaBtnYellowCard", typeof(Sprite)) as Sprite;

            if (!TutorialManager.IsGatya)
            {
                TutorialManager.ToGatyaTutorial();
            }

		} else if(DailyGatyaManager.IsAbleDailyGatya() && TutorialManager.IsPlayedGatya && !gatyaBatch.activeSelf) {
			// 日替わりガチャの時はキメツケポップアップを出す！
			gatyaBatch.SetActive (true);
			batchElapsed = 0f;

			SoundManager.SeOut (SeDataIndex.SHOW_CARD);
			SingletonMonoBehaviour<RiderFollower>.Instance.StartCardRainbow ();
		}



		// 点滅アニメーション
		if (gatyaBatch.activeSelf) {
			// The pulse cycle lasts 1.5 s and then restarts. For the first 0.5 s the scale grows
			// by 0.012 each frame, for the next 0.5 s it shrinks by 0.012 each frame, and for the
			// last 0.5 s it holds at 1. Because the step is per frame, the peak size depends on
			// the frame rate.
			batchElapsed += Time.deltaTime;
			float scale = gatyaBatch.transform.localScale.x;

			if (batchElapsed < 0.5) {
				scale += 0.012f;

			} else if (batchElapsed < 1.0) {
                
				scale -= 0.012f;

			} else if (batchElapsed < 1.5) {
				scale = 1f;

			} else {
				batchElapsed = 0f;
				scale = 1f;
			}

			gatyaBatch.transform.localScale = new Vector3 (scale, scale, 1f);
		}


		// 能力値のゲージを更新
		int ratio = RiderComboManager.CalComboRatio ();

		for (int i=0; i<gaze.Length; i++) {
			// Because the test is <=, a ratio of 2 lights pieces 0, 1 and 2, a ratio of 0 still
			// lights the first piece, and a negative ratio lights none.
			if (i <= ratio)	gaze[i].SetActive (true);
			else gaze[i].SetActive (false);
		}
	}
	

	//=====================================================
	//
	// ガチャポイントが加算された際のUI更新
	//
	//=====================================================
	public void UpdateGatyaPointUI() {
		// ガチャフルゲージ描画の更新
		isFlash = true;

		// Shows the bar full at once; the isFlash flag keeps the next Update from shrinking it
		// back.
		fullMask.sizeDelta = new Vector2 (fullMaskFull, 82f);	
	}


	//=====================================================
	//
	// レベルUI更新
	//
	//=====================================================
	public void UpdateLevelUI() {
		// 現在のレベルを表示
		levelTx.text = RiderComboManager.level.ToString();
    }
    

	// ライダーメニューへ
	//====================
	public void ClickRiderBtn () {
		SoundManager.ClickBtn ();
		SingletonMonoBehaviour<AppManager>.Instance.OpenRider ();
    }

    // ガチャメニューへ
    //=================
	public void ClickGatyaBtn () {
		SoundManager.ClickBtn ();
		SingletonMonoBehaviour<AppManager>.Instance.OpenGatya ();

	}

    // 設定メニューへ
    //================
    public void ClickSettingBtn()
    {
        SoundManager.ClickBtn();
        SingletonMonoBehaviour<AppManager>.Instance.OpenSetting();
    }
}
