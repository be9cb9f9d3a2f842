/*
 * Offers the idle points when the player returns. SetWakeUpPanel fills the message and the
 * idle-limit line and, for the movie variant, sets the state of the movie button; Update then
 * polls until the ad is ready. OK adds the points without the movie. The movie button, once the ad
 * is ready, adds them with the movie flag, closes the popup and plays the ad.
 */
using UnityEngine;
using UnityEngine.UI;

public class WakeUpPopUp : DefaultPopUp
{
    public Button MovieBtn;
    public Text MoviePreparTx;


    public Text overTimeTx;

    //動画ボタンか
    bool isMovie;

    //動画ファイルののダウンロードが完了しているか
    bool isMovieAvailable;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        //動画視聴ボタンを有効状態にできなかったら、キャッシュ完了を取得するまでupdateでチェックさせます
        if (!isMovie) return;
        // Polling stops as soon as SetMovieBtn marks the movie as available, so this runs once, on
        // the frame the ad becomes ready.
        if (!isMovieAvailable && AppManager.Instance.IsPreparedAdMovie())
        {
            SetMovieBtn();
        }
    }

    //動画ボタンのUIアップデートを行う
    public void SetMovieBtn()
    {
        Debug.Log("SetMovieBtn");

        // With no button assigned, nothing is updated and isMovieAvailable stays false, so Update
        // keeps calling this method.
        if (MovieBtn == null) return;

        //ボタンのカラーブロックを参照しておいて
        var col = MovieBtn.colors;

        //動画ダウンロードが完了する or 既にダウンロードしてあった場合はtrueにする
        //動画ダウンロードが未完了はfalse　文言
        if (!AppManager.Instance.IsPreparedAdMovie())
        {
            // The button stays clickable but half transparent; ClickMovieOK checks readiness again
            // itself.
            col.normalColor = new Color(1.0f, 1.0f, 1.0f, 0.5f);
            // Without network access the label asks for a connection; otherwise it says the movie
            // is being prepared.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                MoviePreparTx.text = "通信が必要です";
            }
            else
            {
                MoviePreparTx.text = "(動画準備中)";
            }
            isMovieAvailable = false;
        }
        else
        {
            col.normalColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            MoviePreparTx.text = string.Empty;
            isMovieAvailable = true;
        }

        //カラーブロックの中身を変化させても終わらないので、カラーブロックへ書き込む
        MovieBtn.colors = col;

    }


    public void SetWakeUpPanel(string message, bool isOverTime, bool _isMovie)
    {
        SetMessage(message);

        //放置可能時間を超えているか
        if (isOverTime)
        {
            overTimeTx.text = "放置可能" + PointManager.GetAvailablePointChargeTime() + "時間超えてるよ！";
            // Only the over-time text is recoloured red; the other branch keeps the prefab's
            // colour.
            overTimeTx.color = Color.red;  //赤色
        }
        else
        {
            overTimeTx.text = "(最大" + PointManager.GetAvailablePointChargeTime() + "時間 放置できるよ)";
        }

        // Stored so that Update polls only for the movie variant.
        isMovie = _isMovie;

        //動画ボタンかが有効な間は、ボタンのアップデートを行う
        //動画ファイルののダウンロードが完了時々Updateでアップデート
        if (isMovie)
        {
            SetMovieBtn();
        }

    }

    //OKボタンクリック
    public void ClickOK()
    {
        //analytics用Log保存
        GoogleAnalyticsManager.LogNotSelectAdMovie("Wake Up Point");
        //動画を見ないで追加ポイントを加える
        PointManager.Instance.AddPointInSleep(false);

        base.ClickClose();
    }

    //動画再生ボタンクリック
    public void ClickMovieOK()
    {
        // Readiness is checked again at click time because the button is never disabled.
        if (!AppManager.Instance.IsPreparedAdMovie())
        {
            SoundManager.SeOut(SeDataIndex.NOT_CLICKABLE);
            return;
        }

        //analytics用Log保存
        GoogleAnalyticsManager.LogSelectWatchAdMovie("Wake Up Point");

        //動画を再生して追加ポイントを加える
        PointManager.Instance.AddPointInSleep(true);
        // The points are granted and the popup closed before the ad starts.
        base.ClickClose();

        //動画を再生し、停止する
        AppManager.Instance.PlayAdMovie();
    }
}
