/*
 * Runs the card draw screen. The point, daily and credit buttons each pay in their own way and
 * then call StartGatya, which records and saves the card, queues its id in gotCardId and starts
 * the belt coroutine unless it is already running. Draws made during the animation join the same
 * queue, up to five, and UpdateGatyaResult later shows them all through OpenGatyaResult, which
 * empties the queue. The point price comes from CalGatyaCost, which reads PlayerPrefs counters
 * that only point draws update. UpdateButtonUI must run again after any change to points, credits
 * or the queue.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class GatyaManager : UIDefaultSceneManager {

    //クレジットガチャ購入代金のxptポイント（引くポイント）
    public const int CREDIT_GATYA_COST = 15;

    //一回目ガチャ代金のxptポイント（引くポイント）
    public const int FIRST_GATYA_COST = 700;

    //オートポイント時間あたりに対するガチャ代金の比率
    private const float COST_RATIO = 0.24f;

    //ガチャ代金のオートポイント時間あたりに対する最大比率（時間）
    private const float MAX_COST_BY_HOUR = 48;

    //ガチャを回した回数（プレイヤープラス）（ガチャ代金の算出に利用）
    private const string PP_GATYA_COUNT = "gatyaCount";

    //ポイントガチャで獲得したカード枚数（プレイヤープラス）（ガチャ代金の算出に利用）
    private const string PP_POINT_CARD_NORMAL = "pointCardNormal";
    /// <summary>
    /// Together with the normal key, these count point-draw cards per tier; CalGatyaCost turns the
    /// three counts into the auto point that the price scales with.
    /// </summary>
    private const string PP_POINT_CARD_RARE = "pointCardRare";
    private const string PP_POINT_CARD_SUPER = "pointCardSuper";

    //ガチャ演出中にガチャできる最大数
    private const int GATYA_MAX_IN_ANIMATION = 5;

    //ベルト
    private GameObject belt;

    //ガチャ開始時に取得したオートポイント
    private ulong currentAutoPoint = 0;

    //ベルト演出中
    private bool isBeltAnimating = false;

    //カードボタンがブロックされているか
    private bool isCardBtnBlock = false;

    //ガチャ代金
    private ulong gatyaCost;

    //UIテキスト まわす代金
    public Text costTx;

    //UIテキスト オートチャージ文言
    public GameObject autoChargeTx;

    //UIテキスト 新しいオートポイント
    public Text newAutoPointTx;

    //ポイントガチャボタンがかごうかどうか
    private bool isAblePointGatya;

    //ポイントガチャボタン
    public GameObject pointGatyaBtn;

    //デイリーガチャボタン
    public GameObject dailyGatyaBtn;

    //カネガチャボタン
    public GameObject moneyGatyaBtn;

    //スキップボタン
    public GameObject skipBtn;

    //ガチャ演出スキップフラグ
    private bool isSkip = false;


    //獲得したカード（リスト）
    private List<int> gotCardId = new List<int>();

    //新規取得したカード（リスト）
    private List<int> newCardId = new List<int>();

    //Use this for initialization
    void Start () {

        //回すボタンのテキストとコスト不足代金テキストの初期化
        UpdateButtonUI();

        //オートポイント変化での追加ポイントテキストの非表示化
        autoChargeTx.SetActive(false);

        //New!!の文言を非表示
        newAutoPointTx.text = string.Empty;
        
        //GUIカメラのセット
        SetCamera();

        //ベルトを配置
        SetBelt();

        //現在のオートポイントを取得
        currentAutoPoint = PointManager.Instance.autoPoint;

        //ガチャボタンの配置（チュートリアル完了でカネガチャボタンを有効化）
        if(!TutorialManager.IsPlayedGatya)
        {
            // Start already ran UpdateButtonUI, so this hide holds only until UpdateButtonUI runs
            // again, which may show the button.
            moneyGatyaBtn.SetActive(false);
        }

        skipBtn.SetActive(false);
        isSkip = false;
        
    }
	
	//Update is called once per frame
	void Update () {
        //残りオートポイントでガチャの回数が回せるようになったら、ボタンテキストを更新
        if (gatyaCost <= PointManager.Instance.currentPoint && !isAblePointGatya)
        {
            // Polls only while the point button is in its disabled state. The refresh runs once
            // when points reach the price, because isAblePointGatya becoming true stops the
            // polling.
            UpdateButtonUI();
        }
    }

    /*ベルトに関すること*/
    //ベルトの配置
    private void SetBelt()
    {
        // The belt is loaded from Resources. It is destroyed after each animation and rebuilt by
        // UpdateGatyaResult whenever belt is null.
        belt = Instantiate(Resources.Load("Prefab/Belt_Animation")) as GameObject;
        belt.transform.localPosition = new Vector3(-0.72f, 0.2f, 10.0f);
        belt.transform.localScale = new Vector3(1.2f, 1.2f);
    }

    //ガチャボタン押下時のクリックエフェクトプレハブの生成
    private void CreateClickParticle(Vector3 startPos)
    {
        //タッチ座標をスクリーン座標に変換して、z位置とスクリーン座標の奥行きを一致させる
        Vector3 tmpPos = Camera.main.ScreenToWorldPoint(startPos);
        // The button position is treated as a screen point, mapped through the main camera and
        // fixed at depth -6.
        startPos = new Vector3(tmpPos.x, tmpPos.y, -6);
        GameObject clickParticle = Instantiate(Resources.Load("Prefab/PushGatyaParticle")) as GameObject;
        clickParticle.transform.position = startPos;

        MovingGameObject particleScript = clickParticle.GetComponent<MovingGameObject>();
        particleScript.StartMoving(1.0f, new Vector3(0.0f,0.0f, 0.0f));
    }

    /*ボタンに関すること*/
    //ガチャボタンクリックイベント
    public void ClickGatyaBtn()
    {

        //GetPoint演出やカードポップアップ表示中はガチャが押せない
        if (gotCardId.Count >= GATYA_MAX_IN_ANIMATION || isCardBtnBlock) return;

        //オートポイントがガチャのコストを満たしているなら
        if (PointManager.Instance.currentPoint >= gatyaCost)
        {
            SoundManager.ClickBtn();

            //get ga event. param contain which button is clicked.
            GoogleAnalyticsManager.LogPlayGatya("Point");

            //回したガチャの数をプレイヤープラスに追加
            AddGatyaCount();

            //回した数のガチャのコストを引く
            PointManager.Instance.CutPoint(gatyaCost);

            //してきしたガチャ
            int gotGatyaCardId;

            //「ガチャのできかた」を獲得していないならゲットゲート
            if (ItemManager.SumOwnCard((int)ItemData.ID.SHAKRIKI_DAD) == 0 && ItemManager.SumAllCards() >= 5)
            {
                // Forced picks come before random ones, in this order: SHAKRIKI_DAD while it is
                // unowned and at least five cards are owned in total; then CHARLIE while it is
                // unowned and autoPoint exceeds 3; then WOLFORDER for every draw until the draw
                // tutorial is done. Only after these does the draw become random.
                gotGatyaCardId = StartGatya((int)ItemData.ID.SHAKRIKI_DAD);
            }

            //チャーリー未所持かつ、オートポイントが３より大きい
            else if (PointManager.Instance.autoPoint > 3 && ItemManager.SumOwnCard((int)ItemData.ID.CHARLIE) == 0)
            {
                gotGatyaCardId = StartGatya((int)ItemData.ID.CHARLIE);
            }

            //チュートリアル完了前
            else if(! TutorialManager.IsPlayedGatya)
            {
                gotGatyaCardId = StartGatya((int)ItemData.ID.WOLFORDER);
            }

            //通常ガチャ
            else
            {
                gotGatyaCardId = StartGatyaRandomly();
            }

            // The tier is read from the id range, as in ItemCard: 300 and up is super rare, 200 to
            // 299 is rare, and below 200 is normal; for example, id 215 increments pointCardRare.
            string param = PP_POINT_CARD_NORMAL;
            if (gotGatyaCardId >= 300) param = PP_POINT_CARD_SUPER;
            else if (gotGatyaCardId >= 200) param = PP_POINT_CARD_RARE;
            // This counter feeds CalGatyaCost, so the price shown by the UpdateButtonUI call below
            // already includes this card.
            int cardCount = PlayerPrefs.GetInt(param, 0) + 1;
            PlayerPrefs.SetInt(param, cardCount);

            //ガチャの表示更新
            UpdateButtonUI();

            //ポイントガチャ押下時のクリックエフェクトの生成
            CreateClickParticle(pointGatyaBtn.transform.position);
        }

        //ガチャ代金が足りない場合、大きめなSEを鳴らす
        else
        {
            // The press is answered with a warning sound only; nothing is spent.
            SoundManager.SeOut(SeDataIndex.NOT_CLICKABLE);
        }

    }

    //ガチャボタンクリックイベント
    public void ClickDailyGatyaBtn()
    {
        
        //GetPoint演出やカードポップアップ表示中はガチャが押せない
        if (gotCardId.Count >= GATYA_MAX_IN_ANIMATION || isCardBtnBlock) return;

        // Unlike the point draw, a daily draw spends nothing and changes neither the draw count
        // nor the tier counters, so it has no effect on later prices.
        SoundManager.ClickBtn();

        //get ga event. param contain which button is clicked.
        GoogleAnalyticsManager.LogPlayGatya("Daily");

        //デイリーガチャを回したことを記録
        DailyGatyaManager.DoDailyGatya();

        // Daily draws always use the random pick, with no forced cards.
        StartGatyaRandomly();

        //ガチャの表示更新
        UpdateButtonUI();

        //ポイントガチャ押下時のクリックエフェクトの生成
        CreateClickParticle(dailyGatyaBtn.transform.position);
    }

    //クレジットガチャを回すボタンが押下された
    public void ClickGatyaByCreditBtn()
    {

        //クレジット代金が足りない場合はクレジット購入ポップアップを表示
        if (DataManager.GetCredit() >= CREDIT_GATYA_COST)
        {

            //GetPoint演出やカードポップアップ表示中はガチャが押せない
            if (gotCardId.Count >= GATYA_MAX_IN_ANIMATION || isCardBtnBlock)
            {
                // Here a blocked press plays the warning sound, whereas the other draw buttons
                // return silently.
                SoundManager.SeOut(SeDataIndex.NOT_CLICKABLE);
                return;
            }


            SoundManager.ClickBtn();

            //share log event
            GoogleAnalyticsManager.LogPlayGatya("Credit");

            //回した数(１回）のガチャのコストを引く
            DataManager.UseCredit(CREDIT_GATYA_COST);

            //クレジットの増減に反応させて、クレジットテキストを更新する
            PointManager.Instance.UpdateCreditTx();

            //ガチャを回してカードを取得する
            StartGatyaRandomlyByCredit();

            //回すボタンのテキストとコスト不足代金テキストの更新
            UpdateButtonUI();

            //ポイントガチャ押下時のクリックエフェクトの生成
            CreateClickParticle(moneyGatyaBtn.transform.position);
        }
        //クレジット不足ポップアップ
        else
        {
            // The credit check comes before the animation check, so with fewer than 15 credits the
            // buy popup opens even while the belt is running.
            PopUpManager.BuyItemPopUp();
        }
    }

    //ライダー開発ボタンが押下された
    public void ClickRiderBtn()
    {
        //ベルト演出中はクリックできない
        if(isBeltAnimating)
        {
            // Leaving is refused while isBeltAnimating is set; OpenGatyaResult clears that flag.
            return;
        }

        SoundManager.ClickBtn();
        //ガチャのストッパを解除するときのSE
        SoundManager.SeStop(SeDataIndex.GATYA_STECKER);

        //ライダー開発メニューシーンに戻る
        AppManager.Instance.OpenGame();
    }

    /*ガチャの挙動に関すること*/
    //ガチャを回す
    public int StartGatya(int cardId)
    {

        //所持していないカードなら新規獲得カードリストに入れる
        if (ItemManager.SumOwnCard(cardId) == 0)
        {
            // This check runs before AddOwnCard raises the count, so only first copies are listed.
            // A second copy of the same new card in one batch finds a count of 1 and is not listed
            // again.
            newCardId.Add(cardId);
            
        }

        //ガチャでしたカードをゲット
        ItemManager.AddOwnCard(cardId);

        //カードを獲得したので、カードの枚数の積を更新する
        ItemManager.InitCardsSum();

        //セーブデータのオートポイントを更新
        PointManager.Instance.UpdateAutoPoint();

        //セーブ
        DataManager.Save();


        //ガチャベルトアニメーション
        gotCardId.Add(cardId);
        // Only the first draw of a batch starts the coroutine; later draws only append to
        // gotCardId and are shown together with it.
        if (!isBeltAnimating)
        {
            isBeltAnimating = true;
            // The coroutine is started by name so that ClickSkip can stop it with
            // StopCoroutine(string), which only finds coroutines started this way.
            StartCoroutine("UpdateGatyaResult");
        }


        // The id is returned so the point draw can increment the matching tier counter.
        return cardId;
    }

    //ランダムでガチャを回して、それをゲットゲットして、オートポイントに加える
    public int StartGatyaRandomly()
    {
        //レアリティ込みのランダムガチャ
        int cardId = ItemManager.GetRandomCardId();

        //ガチャを回す
        return StartGatya(cardId);
    }

    //クレジットガチャを回す
    public int StartGatyaRandomlyByCredit()
    {
        //レアリティ抜きのガチャ
        int cardId = ItemManager.GetRandomCardIdByGatya();

        //ガチャを回す
        return StartGatya(cardId);
    }

    //ベルト演出
    private IEnumerator UpdateGatyaResult()
    {
        //ベルト演出フラグ
        isBeltAnimating = true;

        //スキップボタンの表示
        skipBtn.SetActive(true);

        //オートポイントの増加分のテキストを消しておく
        autoChargeTx.SetActive(false);

        //ベルトが生成されていないなら
        if ( belt == null )
        {
            //ベルトを生成する
            SetBelt();

            /* 初期化したいもの */

            //オートポイントの増加分のテキストを消しておく
            newAutoPointTx.text = string.Empty;

            //前回のカードが残っているかもしれないので、カードの名前一覧をもとに削除する
            GameObject[] objs = GameObject.FindGameObjectsWithTag("ItemCard");
            // On the first draw of the scene the belt from Start exists, so this setup is skipped.
            // After each result, belt is null, so the next run rebuilds it and removes the
            // previous result's cards and glow.
            for(int i = 0; i < objs.Length;++i)
            {
                Destroy(objs[i]);
            }

            //グローが呼び出されていたら削除する
            Destroy(GameObject.Find("glow"));


            //0.5秒待つ
            if (!isSkip)
            {
                // Each wait is skipped when isSkip is set, so a skipped run passes straight
                // through the remaining steps.
                yield return new WaitForSeconds(0.5f);
            }


        }

        //ガチャのストッパー解除演出
        Animator beltAnimator = belt.GetComponent<Animator>();
        beltAnimator.SetTrigger("Open");

        //ストッパー解除演出の際のSE
        SoundManager.SeOut(SeDataIndex.BELT_SWITCH);

        //ガチャのストッパーの解除音を止める(ガチャのストッパー解除SEを途中で止めてないので、ここで止めている）
        SingletonMonoBehaviour<SoundManager>.Instance.StopBGM();
        if (!isSkip)
        {
            yield return new WaitForSeconds(0.3f);
        }

        //ガチャのストッパーが外れたときのSE
        SoundManager.SeOut(SeDataIndex.GATYA_STECKER);

        //ベルトの再表示のときのビカビカプレハブを生成
        GameObject glow = Instantiate(Resources.Load("Prefab/GatyaGlow")) as GameObject;
        glow.transform.localPosition = new Vector3(0, 0, -5.0f);
        // The glow is named so that the next run's setup can find and destroy it with
        // GameObject.Find.
        glow.name = "glow";

        //ベルトさんを非表示にしていく演出
        SpriteRenderer render = belt.GetComponent<SpriteRenderer>();
        // Fades alpha from 1.0 down to 0.02 over 50 steps of 0.03 s, about 1.5 s in total; at i =
        // 25 the alpha is 0.5. A skip stops the fade at the current alpha.
        float loop = 50;
        for (int i = 0; i < loop; ++i)
        {
            float c = 1.0f - (i / loop);
            render.color = new Color(1, 1, 1, c);
            if (isSkip)
                break;
            yield return new WaitForSeconds(0.03f);
        }

        //0.3秒待つ
        if (!isSkip)
        {
            yield return new WaitForSeconds(0.3f);
        }

        // Draw buttons are refused during the last wait and until the result has been built.
        isCardBtnBlock = true;

        //0.5秒待つ
        if (!isSkip)
        {
            yield return new WaitForSeconds(0.5f);
        }

        //ベルトさんを削除する
        Destroy(belt);
        // Setting belt to null is what makes the next run rebuild the belt and clear the old
        // result.
        belt = null;

        if (!isSkip)
        {
            OpenGatyaResult();
        }

        // Both flags are reset at the end so the next batch starts unblocked and unskipped.
        isCardBtnBlock = false;
        isSkip = false;
    }

    //ガチャの結果を表示する
    private void OpenGatyaResult()
    {
        skipBtn.SetActive(false);

        //ガチャ結果オープン時のSE
        SoundManager.SeOut(SeDataIndex.SHOW_CARD);

        ItemInformation.Init();

        //ガチャで獲得したカードを表示する
        int offset = (gotCardId.Count - 1) * -105;
        // Cards are placed 210 apart and centred on x 0, all at y 45, using offset -(n-1)*105. For
        // example, three cards land at -210, 0 and 210, and a single card lands at 0.
        for (int i = 0; i < gotCardId.Count; ++i)
        {
            //カードを生成し親にセットしその位置を左右に振り分けて表示する
            int cardId = gotCardId[i];

            GoogleAnalyticsManager.LogGatyaResult(cardId);
            GameObject item = Instantiate(Resources.Load("Prefab/ItemCard/ItemCard")) as GameObject;
            item.name = "newItemCard";
            item.GetComponent<ItemCard>().SetUp(cardId);
            // localPosition is set after parenting, so the offsets are measured relative to this
            // manager's object.
            item.transform.SetParent(gameObject.transform);
            item.transform.localPosition = new Vector3(offset + i * 210, 45);
            item.transform.localScale = new Vector3(1, 1);

        }

        //オートチャージ表示がもれないように、カードを生成した直後に表示

        //オートチャージの表示
        autoChargeTx.SetActive(true);

        //オートポイント 増加分の計算
        var increaseAutoPoint = (long)(PointManager.Instance.autoPoint - currentAutoPoint);
        // The gain is the current auto point minus the value stored at scene start or at the
        // previous result, cast to long for display; for example, 1200 now after 1150 gives +50.
        newAutoPointTx.text = PointManager.Instance.autoPoint.ToString("N0") + "pt (+" + increaseAutoPoint + "pt)";


        //新着ポップアップを表示してから
        StartCoroutine(DelayMethod(0.5f, () =>
        {
            // New-card popups open after 0.5 s and the all-variety check runs after 0.8 s, both
            // after the cards have been laid out.
            ShowNewItemPopUp();
        }
        ));

        //オートポイントのデータを更新
        currentAutoPoint = PointManager.Instance.autoPoint;

        //取得したカードをリセットしアニメーションフラグをオフにする
        gotCardId.Clear();
        // The queue is emptied and the flag cleared before UpdateButtonUI so the draw buttons come
        // back; newCardId is kept until the delayed popup step empties it.
        isBeltAnimating = false;

        //ガチャが引けるなら
        UpdateButtonUI();


        //全バリエーション所持の分岐
        StartCoroutine(DelayMethod(0.8f, () =>
        {
            // The level-up tutorial check runs only when the all-cards tutorial is not started.
            OpenAllVariaty();
        }));
    }


    /// <summary>
    /// Cuts the belt run short. The coroutine is stopped mid-wait, its cleanup of the belt and
    /// flags is done here instead, and the result is shown at once.
    /// </summary>
    public void ClickSkip()
    {

        isSkip = true;

        SoundManager.ClickBtn();

        //走っているベルト演出を止めて、演出の後片付けをしてから結果を表示する
        StopCoroutine("UpdateGatyaResult");
        // If the belt were left in place, the next run would find it and skip clearing the old
        // cards.
        Destroy(belt);
        belt = null;
        isCardBtnBlock = false;
        isSkip = false;

        OpenGatyaResult();
    }

    //ガチャボタンの文字と、押せる状態かどうかのUI更新をする
    public void UpdateButtonUI()
    {

        //ガチャの値段をオートポイントとガチャの回数から計算
        gatyaCost = CalGatyaCost();

        //回すボタンのテキストとコスト不足代金テキストの更新
        costTx.text = PointFormatter.N0(gatyaCost) + "pt";

        //ガチャ代金と残ポイントの差分を計算
        if (gatyaCost > PointManager.Instance.currentPoint)
        {
            // The disabled sprite and grey text mark a point draw the player cannot afford;
            // isAblePointGatya being false is what lets Update keep polling.
            pointGatyaBtn.GetComponent<Button>().image.sprite = Resources.Load("Prefab/Gatya/ui_drawCardByPtNotAble", typeof(Sprite)) as Sprite;
            costTx.color = new Color(0.5f, 0.5f, 0.5f);   //灰色
            isAblePointGatya = false;
        }
        else
        {
            pointGatyaBtn.GetComponent<Button>().image.sprite = Resources.Load("Prefab/Gatya/ui_drawCardByPtAble", typeof(Sprite)) as Sprite;
            costTx.color = new Color(0.9254f, 0.0901f, 0.8039f);    //ピンク
            isAblePointGatya = true;
        }


        //演出中に引ける最大数までカードを引いていたら
        if (gotCardId.Count >= GATYA_MAX_IN_ANIMATION)
        {
            //先にガチャをあまり引けなくする
            pointGatyaBtn.SetActive(false);
            // With five cards queued, every draw button is hidden, matching the guard in each
            // click handler.
            dailyGatyaBtn.SetActive(false);
            moneyGatyaBtn.SetActive(false); //カネガチャボタンもお願いします
        }
        //まだ引ける場合
        else
        {
            //ガチャのチュートリアルが完了しているなら、デイリーガチャボタンの表示・非表示をアップデートする
            if (TutorialManager.IsPlayedGatya && DailyGatyaManager.IsAbleDailyGatya() && !isBeltAnimating)
            {
                // The daily button also stays hidden while the belt runs, so it can reappear only
                // when OpenGatyaResult calls this method after clearing isBeltAnimating.
                dailyGatyaBtn.SetActive(true);
            }
            else
            {
                dailyGatyaBtn.SetActive(false);
            }

            //ポイントガチャボタンとカネガチャボタンは常に表示する
            pointGatyaBtn.SetActive(true);
            moneyGatyaBtn.SetActive(true);
        }

        //カネガチャボタン：動画課金だったら、クレジット不足時はボタンを非表示
        if(AppManager.Instance.market == AppManager.MARKET.OPEN_MARKET && DataManager.GetCredit() < CREDIT_GATYA_COST)
        {
            // This check runs last, so it overrides the show above: on OPEN_MARKET the credit
            // button is hidden whenever credits are below 15.
            moneyGatyaBtn.SetActive(false);
        }
    }

    //ガチャを回した回数をセーブデータに加算する
    public void AddGatyaCount()
    {

        // Only point draws call this; each call adds 0.24 to the cost ratio until the ratio
        // reaches 48.
        int nValue = PlayerPrefs.GetInt(PP_GATYA_COUNT, 0);
        nValue++;              //1増やす
        PlayerPrefs.SetInt(PP_GATYA_COUNT, nValue);             //PlayerPrefsに保存
    }

    //ガチャをまわすコスト(オートポイント比例+ガチャ回数比例)
    public static ulong CalGatyaCost()
    {

        //ガチャの値段＝オートポイントの獲得した時間あたりに対するガチャ代金の比率＊60分＊60秒

        //ポイントガチャで獲得したカード枚数からオートポイントを算出
        ulong autoPoint = (ulong)ItemManager.CalAutoPointFromPointGatyaCards(
            PlayerPrefs.GetInt(PP_POINT_CARD_NORMAL, 0),
            PlayerPrefs.GetInt(PP_POINT_CARD_RARE, 0),
            PlayerPrefs.GetInt(PP_POINT_CARD_SUPER, 0)
        );

        //ガチャ代金：ガチャ回数で、コスト比率が増加する
        float cost = CalGatyaCostRatio() * 60 * 60 * autoPoint;

        //10.0で割って10を掛けて、10ごとの数に丸めて、Floatに変換する
        cost /= 10;
        // Rounds to the nearest 10. For example, with one draw and auto point 1: 0.24 * 3600 * 1 =
        // 864, divided by 10 is 86.4, rounded to 86, times 10 gives 860.
        cost = Mathf.Round(cost) * 10;

        //コスト値が0だったら、700を代入して、ulongに変換して返す
        if (cost == 0)
        {
            // A zero result falls back to 700. This happens with ratio 0 before the first point
            // draw, or with an auto point of 0.
            cost = FIRST_GATYA_COST;
        }

        return (ulong)cost;
    }

    //ガチャ代金の計算式はここで行う(上記の関数から呼び出し、ほかはここを参照する)
    private static float CalGatyaCostRatio()
    {
        //ガチャを回した数を取得して、コスト比率を掛ける
        int count = PlayerPrefs.GetInt(PP_GATYA_COUNT, 0);
        // The ratio grows by 0.24 per point draw and stays at 48 from draw 200 onward (200 * 0.24
        // = 48).
        float costRatio = count * COST_RATIO;

        //上限で丸める
        if (costRatio > MAX_COST_BY_HOUR) costRatio = MAX_COST_BY_HOUR;

        return costRatio;
    }


    //ガチャと最大獲得ポイントの追加した比率％(小数付き)を返す
    public static float CalGamePointRatio()
    {
        // Returns progress toward the cap as a fraction from 0 to 1; for example, 100 draws give
        // 24 / 48 = 0.5.
        return CalGatyaCostRatio() / MAX_COST_BY_HOUR;
    }


    //指定秒数待ってから処理を実行する
    IEnumerator DelayMethod(float waitTime, Action action)
    {
        yield return new WaitForSeconds(waitTime);
        // The action runs only if this object still exists when the wait ends, because Unity stops
        // a MonoBehaviour's coroutines when it is destroyed.
        action();
    }


    //新着ポップアップの処理
    private void ShowNewItemPopUp()
    {
        //新しくカード獲得した場合
        for (int i = 0; i < newCardId.Count; ++i)
        {

            //カードポップアップの表示
            int cardId = newCardId[i];
            // One ItemPopUp opens for each first-time card in the batch, all in the same frame.
            PopUpManager.ItemPopUp(cardId);

        }

        //新しい獲得したカードリストをクリアする
        newCardId.Clear();
    }


    //全バリュートカード所持達成分岐
    private static void OpenAllVariaty()
    {
        //全部のバリュートカードをカ入したら、ダブル・ガチャ・ポップアップ表示
        if (ItemManager.CheckOwnAllVarietyCards() && !TutorialManager.IsOwnedAllCards)
        {
            //全バリエーションのカードを所持したときのチュートリアル
            TutorialManager.OwnedAllCardsTutorial();
        }
        else
        {
            //バグスターLVups ! チュートリアル
            TutorialManager.CheckIncreaseBugsterTutorial();
        }
    }


}
