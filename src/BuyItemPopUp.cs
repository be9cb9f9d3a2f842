/*
 * Shows the credit purchase options. Start copies the static prices table into the price labels
 * unless its first entry is empty. Each button passes its index to ClickItemBtn. On the debug
 * market that method grants the matching coins directly; otherwise it hands the index to the
 * purchase manager. In both cases it then closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;

//xpt不足の時に表示されるポップアップ
public class BuyItemPopUp : DefaultPopUp {

    //テキスト
    public Text[] pricesTx;

    //リストストア情報
    public static string itemURI = "jp.co.obriro.exaidchariso.coin";
    //受け取れるクレジットのリスト（課金ボタン日と順番を一致させる）
    public static int[] coins = { 20, 85, 236, 1143, 3267 };
    //値段のリストを初期化で設定（課金ボタンと順番を一致させる）
    public static string[] prices = { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };

    // Use this for initialization
    void Start () {

        //課金をやらない場合ここでリターンする（プリハブ上でテキストを指定しておく!!）
        if (prices[0] == string.Empty)
        {
            // An empty first price leaves every label as it was set on the prefab.
            return;
        }

        //値段テキストを書き換える
        for (int i = 0; i < pricesTx.Length;++i)
        {
            pricesTx[i].text = prices[i];
        }
	}

    //課金ボタンによって呼び出される
    public void ClickItemBtn(int id)
    {
        // Ids past the end of coins are ignored, so valid ids are 0 to 4, indexing coins and the
        // buttons in the same order.
        if (id >= coins.Length) return;

        //デバッグなら
        if (AppManager.Instance.market == AppManager.MARKET.DEBUG)
        {
            DataManager.AddCredit(coins[id]);
            // Purchase sounds use id+1 because index 0 is used by the single-credit ad reward; for
            // example, id 2 grants 236 credits and plays coin sound 3.
            PointManager.Instance.AddCoinSE(id+1);
        }
        else
        {
            //analytics用Log保存
            GoogleAnalyticsManager.LogSelectItem(id.ToString());

            //課金ならば
            AppPurchaseManager.Instance.BuyItem(id);
        }

        //ポップアップを閉じる
        ClickClose();
    }


}
