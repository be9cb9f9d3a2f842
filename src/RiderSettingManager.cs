/*
 * Builds the card collection screen. Start lays out a tile for every normal, rare and super rare
 * id, in that order, under the scroll content. Update turns on the draw badge once points reach
 * the draw price, or once a daily draw is available after the draw tutorial. The price is computed
 * once in Start using the draw screen's formula, so it stays fixed while this screen is open, and
 * this script never hides the badge again.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ライダー開発メニューシーンの進行を管理するクラス
/// </summary>
public class RiderSettingManager : UIDefaultSceneManager
{
    //カードコンテンツオブジェクト
    public GameObject CardContents;

    //ガチャを回すボタン
    public GameObject gatyaBatch;

    //ガチャを回すコスト
    private ulong gatyaCost;

	/// <summary>
	/// 初期化
	/// </summary>
	void Start()
	{
        //UIカメラを初期化する
        SetCamera();

        //ガチャのコストを求める
        gatyaCost = GatyaManager.CalGatyaCost();

		//ガチャボタンは初期状態では表示しない
		gatyaBatch.SetActive(false);

		//通常カードの配置
		for (int i = 0; i < ItemManager.NormalItemsId.Length; ++i)
		{
			//カードを呼出して
			GameObject item = Instantiate(Resources.Load("Prefab/ItemCard/ItemCard")) as GameObject;

			//カードに情報を設定する
			ItemCard card = item.GetComponent<ItemCard>();
			// Each tile's level and cover come from SetUp, so tiles show ownership as it was when
			// the screen opened.
			card.SetUp(ItemManager.NormalItemsId[i]);

			//スクロールビュー親の設定がずれた時用の対策
			item.transform.SetParent(CardContents.transform);
			// Scale is reset to 1 after parenting so the tile is not left at the scale it picks up
			// from its parent.
			item.transform.localScale = new Vector3(1, 1); //←親子になった時、x:8.999838,y:8.999838と拡大されて残念
		}

		//レアカードの配置
		for (int i = 0; i < ItemManager.RareItemsId.Length; ++i)
		{
			//カードを呼出して
			GameObject item = Instantiate(Resources.Load("Prefab/ItemCard/ItemCard")) as GameObject;

			//カードに情報を設定する
			ItemCard card = item.GetComponent<ItemCard>();
			card.SetUp(ItemManager.RareItemsId[i]);

			//スクロールビュー親の設定がずれた時用の対策
			item.transform.SetParent(CardContents.transform);
			item.transform.localScale = new Vector3(1, 1); //←親子になった時、x:8.999838,y:8.999838と拡大されて残念
		}

		//スーパーレアカードの配置
		for (int i = 0; i < ItemManager.SuperRareItemsId.Length; ++i)
		{
			//カードを呼出して
			GameObject item = Instantiate(Resources.Load("Prefab/ItemCard/ItemCard")) as GameObject;

			//カードに情報を設定する
			ItemCard card = item.GetComponent<ItemCard>();
			card.SetUp(ItemManager.SuperRareItemsId[i]);

			//スクロールビュー親の設定がずれた時用の対策
			item.transform.SetParent(CardContents.transform);
			item.transform.localScale = new Vector3(1, 1); //←親子になった時、x:8.999838,y:8.999838と拡大されて残念
		}

	}

	/// <summary>
	/// 定常演算処理
	/// </summary>
	void Update()
	{
		//現在のポイントがガチャのコストを上回ったらガチャボタンを表示
        if (PointManager.Instance.currentPoint >= gatyaCost && gatyaBatch.activeSelf == false
            ||
            //ガチャのチュートリアルを実施済みで、毎日一回引けるガチャがあったら
            DailyGatyaManager.IsAbleDailyGatya() && TutorialManager.IsPlayedGatya && gatyaBatch.activeSelf == false
            )
        {
			// The activeSelf == false test on both sides of the || makes this fire once, so the
			// sound plays only when the badge first appears; && binds tighter than ||.
			gatyaBatch.SetActive(true);

			//表示時のSE
			SoundManager.SeOut(SeDataIndex.SHOW_CARD);
		}

	}

    /// <summary>
    /// ライダー育成シーンに移行するボタンが押下された
    /// </summary>
    public void ClickGameBtn()
    {
        // Both buttons only play the click sound and hand the scene change to AppManager.
        SoundManager.ClickBtn();

        //ゲームステージに戻る
        AppManager.Instance.OpenGame();

    }

	/// <summary>
	/// ガチャを回すボタンが押下された
	/// </summary>
	public void ClickGatyaBtn()
	{
		SoundManager.ClickBtn();

		//ガチャシーンに移行する
		AppManager.Instance.OpenGatya();
	}
}
