/*
 * Grants one credit for choosing the ad movie. The credit is added, sounded and saved, and the
 * popup is closed before the movie is requested, so the credit is stored before playback begins.
 * Declining only logs the choice and closes.
 */
using UnityEngine;
using UnityEngine.UI;

//xptが足りない状態でガチャを回そうとした時
public class CreditCoinPopUp : DefaultPopUp
{

    //クリックされた
    public void ClickMovieBtn()
    {
        //analytics用Log保存
        GoogleAnalyticsManager.LogSelectWatchAdMovie("Credit Coin");

        //クレジットを追加
        DataManager.AddCredit(1);

        //コインSEを鳴らす
        PointManager.Instance.AddCoinSE(0);

        //セーブ
        DataManager.Save();

        //ポップアップを閉じる
        ClickClose();

        //動画を再生し、停止する
        AppManager.Instance.PlayAdMovie();
    }

    //クリックされた
    public void ClickCloseBtn()
    {
        //analytics用Log保存
        GoogleAnalyticsManager.LogNotSelectAdMovie("Credit Coin");
        // No credit is given on this path.
        ClickClose();
    }

}
