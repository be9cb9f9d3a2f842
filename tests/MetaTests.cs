using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 9 to 16 (idle points, draws, collection, settings, credits, ads, save data,
/// pool) and the rules under them.</summary>
public class MetaTests : GameTest
{
    private static string Tx(string name) { return Object.FindObjectsOfType<Text>().First(t => t.name == name).text; }
    private static bool Popup(string name) { return Host.Screen().Contains("[popup] " + name); }

    /// <summary>A coin laid on the rider, picked up on the next physics step.</summary>
    private static void Pick(string coin)
    {
        Place("Coin/" + coin, 0, -0.5f);
        Host.Wait(0.05);
    }

    private static ulong Points { get { return Find<PointManager>().currentPoint; } }

    // Job 9: sleep schedules the notifications; on return the wake-up popup brings the points for
    // the time away, capped at the charge hours; OK adds them, the ad button doubles them.
    [Fact]
    public void IdlePointsComeInWakeUpPopUp()
    {
        Saved(("ownItemSum101", 5), ("tutorialJump", 1), ("tutorialGatya", 1));   // 10 pt/s
        ToGame();
        Host.Sleep(20 * 3600);
        Assert.Contains("scheduled #1 \"ポイントが貯まりました！\" \"限界までポイントが貯まりました！\" in 12:00:00", Log.ToString());
        Assert.Contains("scheduled #2 \"カードが引けます！\" \"デイリープレゼントでカードが引けます！\" in 1.00:00:00", Log.ToString());
        Host.Wait(0.2);
        Assert.True(Popup("WakeUpPopUp"));
        Assert.Equal("432,000pt", Tx("message"));
        Assert.Equal("放置可能12時間超えてるよ！", Tx("overTimeTx"));
        Assert.False(GameManager.IsPlaying);
        ulong before = Points;
        Host.Click("WakeUpPopUp.ClickOK");
        Assert.InRange(Points - before, 432000ul, 432002ul);
        Assert.Equal("+432,000", Tx("sleepPointTx"));
        Assert.True(GameManager.IsPlaying);
        Host.Wait(3);

        Host.Sleep(3600);
        Host.Wait(0.2);
        Assert.Equal("36,000pt", Tx("message"));
        Assert.Equal("(最大12時間 放置できるよ)", Tx("overTimeTx"));
        before = Points;
        Host.Click("WakeUpPopUp.ClickMovieOK");
        Host.Wait(0.1);
        Assert.InRange(Points - before, 72000ul, 72002ul);
        Assert.Equal("+72,000", Tx("sleepPointTx"));
        Assert.True(GameManager.IsPlaying);
    }

    // Job 10: the point draw costs 700, then more; the belt show ends in the result card, the rise in
    // auto-points and the new card's popup, whose closing brings the played-draw tutorial.
    [Fact]
    public void PointDrawShowsBeltResultAndNewCard()
    {
        Saved(("currentPoint", "1000"), ("tutorialJump", 1), ("tutorialGatya", 1));
        ToGame();
        Host.Click("GameUI_Playing.ClickGatyaBtn");
        Host.Wait(0.1);
        Assert.Equal("Gatya", Engine.SceneName);
        GatyaManager gatya = Find<GatyaManager>();
        Assert.Equal("700pt", gatya.costTx.text);
        Host.Click("GatyaManager.ClickGatyaBtn");
        Assert.Equal(300ul, Points);
        Assert.Equal("860pt", gatya.costTx.text);
        Assert.True(gatya.skipBtn.activeSelf);
        Host.Wait(3);
        Assert.Equal("Lv.1", Find<ItemCard>().Lv.text);
        Assert.Equal("1pt (+1pt)", gatya.newAutoPointTx.text);
        Assert.Equal(1, ItemManager.SumOwnCard(101));
        Host.Wait(0.5);
        Assert.Equal("戦闘員", Find<ItemPopUp>().Name.text);
        Host.Click("ItemPopUp.ClickClose");
        Assert.Equal("バグスターのカード！！", Find<TutorialPopUp>().message.text);
        CloseTutorials();
        Assert.True(TutorialManager.IsPlayedGatya);
        Host.Click("GatyaManager.ClickRiderBtn");
        Host.Wait(0.1);
        Assert.Equal("Game", Engine.SceneName);
    }

    // Job 10: the daily draw is free once a day and its show can be skipped; the credit draw costs 15
    // credits, and without them opens the buy popup; in OPEN_MARKET its button shows only from 15.
    [Fact]
    public void DailyAndCreditDraws()
    {
        Saved(("tutorialJump", 1), ("tutorialPlayedGatya", 1), ("ownItemSum101", 1));
        ToGame();
        Host.Click("GameUI_Playing.ClickGatyaBtn");
        Host.Wait(0.1);
        GatyaManager gatya = Find<GatyaManager>();
        Assert.False(gatya.moneyGatyaBtn.activeSelf);
        Host.Click("GatyaManager.ClickGatyaByCreditBtn");
        Assert.True(Popup("BuyItemPopUp"));
        Host.Click("BuyItemPopUp.ClickItemBtn", "0");
        Host.Wait(0.1);
        Bought(0);
        Assert.True(gatya.dailyGatyaBtn.activeSelf);
        Host.Click("GatyaManager.ClickDailyGatyaBtn");
        Assert.True(gatya.moneyGatyaBtn.activeSelf);
        Host.Click("GatyaManager.ClickSkip");
        Assert.Equal(2, ItemManager.SumAllCards());
        Assert.NotNull(Find<ItemCard>());
        Assert.False(gatya.skipBtn.activeSelf);
        Assert.False(gatya.dailyGatyaBtn.activeSelf);

        // A draw right after the skip gets its own belt show and result.
        Assert.Equal(20, DataManager.GetCredit());
        Host.Click("GatyaManager.ClickGatyaByCreditBtn");
        Assert.Equal(5, DataManager.GetCredit());
        Assert.Equal(3, ItemManager.SumAllCards());
        Host.Wait(4);
        Assert.False(gatya.skipBtn.activeSelf);
        Assert.NotNull(Find<ItemCard>());
    }

    // Job 10: the draw that completes the set brings the last tutorial, the ending popup and the title.
    [Fact]
    public void OwningEveryCardEndsTheGame()
    {
        var prefs = ItemManager.NormalItemsId.Concat(ItemManager.RareItemsId).Concat(ItemManager.SuperRareItemsId)
            .Select(id => ("ownItemSum" + id, (object)1)).ToList();
        prefs.AddRange(new (string, object)[] { ("tutorialJump", 1), ("tutorialGatya", 1), ("tutorialPlayedGatya", 1), ("ownedShakariki", 1), ("notification", 1) });
        Saved(prefs.ToArray());
        ToGame();
        Host.Click("GameUI_Playing.ClickGatyaBtn");
        Host.Wait(0.1);
        Host.Click("GatyaManager.ClickDailyGatyaBtn");
        Host.Wait(4);
        Assert.Equal("やった！！\nカードが全部揃ったよ！！", Find<TutorialPopUp>().message.text);
        CloseTutorials();
        Assert.True(Popup("EndPopUp"));
        Host.Click("EndPopUp.ClickClose");
        Host.Wait(0.1);
        Assert.Equal("Title", Engine.SceneName);
    }

    // Job 11: the collection shows every card with its level; an owned card opens its detail popup,
    // an unowned one refuses; the badge shows an affordable draw; buttons to the draw and the game.
    [Fact]
    public void CollectionShowsCardsAndBadge()
    {
        Saved(("ownItemSum101", 2), ("ownItemSum202", 1), ("currentPoint", "1000"), ("tutorialJump", 1), ("tutorialGatya", 1));
        ToGame();
        Host.Click("GameUI_Playing.ClickRiderBtn");
        Host.Wait(0.1);
        Assert.Equal("Collection", Engine.SceneName);
        string[] levels = Object.FindObjectsOfType<ItemCard>().Select(c => c.Lv.text).ToArray();
        Assert.Equal(21, levels.Length);
        Assert.Equal("Lv.2", levels[0]);
        Assert.Equal("Lv.1", levels[10]);
        Assert.Equal(19, levels.Count(l => l == "---"));
        Assert.True(Find<RiderSettingManager>().gatyaBatch.activeSelf);
        Host.Click("ItemCard#2.ClickCard");
        Assert.False(Popup("ItemPopUp"));
        Host.Click("ItemCard#1.ClickCard");
        Assert.Equal("2", Find<ItemPopUp>().LvTx.text);
        Host.Click("ItemPopUp.ClickClose");
        Host.Click("RiderSettingManager.ClickGatyaBtn");
        Host.Wait(0.1);
        Assert.Equal("Gatya", Engine.SceneName);
        Host.Click("GatyaManager.ClickRiderBtn");
        Host.Wait(0.1);
        Host.Click("GameUI_Playing.ClickRiderBtn");
        Host.Wait(0.1);
        Host.Click("RiderSettingManager.ClickGameBtn");
        Host.Wait(0.1);
        Assert.Equal("Game", Engine.SceneName);
    }

    // Job 12: the settings show the statistics, save the toggles (notifications off: none scheduled),
    // show the item information, open the review page, restore purchases, share with the image, and
    // lead back and to the title.
    [Fact]
    public void SettingsShowStatisticsAndSaveToggles()
    {
        Saved(("pointInGame", "12345"), ("mostComboInGame", 67), ("ownItemSum101", 5), ("tutorialJump", 1));
        ToGame();
        Host.Click("GameUI_Playing.ClickSettingBtn");
        Host.Wait(0.1);
        Assert.Equal("Setting", Engine.SceneName);
        Assert.InRange(AchivementManager.pointInGame, 12345ul, 12500ul);
        Assert.Equal(AchivementManager.pointInGame.ToString("N0") + " pt", Tx("totalPointTx"));
        Assert.Equal("10 pt/秒", Tx("autoChageTx"));
        Assert.Equal("67 回", Tx("maxComboTx"));
        Assert.Equal("5 枚", Tx("cardSumTx"));

        Host.Click("SettingSceneManager.toggleBgm");
        Host.Click("SettingSceneManager.toggleSe");
        Host.Click("SettingSceneManager.toggleNotification");
        Assert.Equal(0, PlayerPrefs.GetInt("enabledBgm"));
        Assert.Equal(0, PlayerPrefs.GetInt("enabledSe"));
        Assert.Equal(0, PlayerPrefs.GetInt("enabledNotification"));
        Assert.False(Find<SoundManager>().ShortBgm.isPlaying);
        Host.Sleep(60);
        Assert.DoesNotContain("[Notifications] scheduled", Log.ToString());
        Host.Wait(0.2);
        Host.Click("WakeUpPopUp.ClickOK");

        Host.Click("SettingSceneManager.ClickItemInfoBtn");
        Assert.True(Popup("ItemInfoPopUp"));
        Host.Click("DefaultPopUp.ClickClose");
        Host.Click("SettingSceneManager.ClickReviewBtn");
        Assert.Contains("[OpenURL] " + SettingSceneManager.ANDROID_STORE, Log.ToString());
        string total = Tx("totalPointTx"), share = Data + "/sns.png";
        Host.Click("SettingSceneManager.ClickShareBtn");
        Host.Wait(0.1);
        Assert.Contains("share text: 総獲得ポイント、" + total, Log.ToString());
        Assert.Contains("image: " + share, Log.ToString());
        Assert.True(File.Exists(share));
        Host.Click("SettingSceneManager.ClickRestoreBtn");

        Host.Click("SettingSceneManager.ClickBackBtn");
        Host.Wait(0.1);
        Assert.Contains("Transactions restored.:True", Log.ToString());
        Assert.Equal("Game", Engine.SceneName);
        Host.Click("GameUI_Playing.ClickSettingBtn");
        Host.Wait(0.1);
        Host.Click("SettingSceneManager.ClickTitleBtn");
        Host.Wait(0.1);
        Assert.Equal("Title", Engine.SceneName);
    }

    // Job 13: the buy popup shows the store's prices; the purchase goes through the store, whose
    // unpaid answer adds no credits and lets the game go on.
    [Fact]
    public void BuyingCredits()
    {
        Saved(("tutorialJump", 1));
        ToGame();
        Host.Click("PointManager.ClickBuyCreditBtn");
        Host.Wait(0.05);
        Assert.Equal("0", Find<BuyItemPopUp>().pricesTx[0].text);
        Host.Click("BuyItemPopUp.ClickItemBtn", "0");
        Host.Wait(0.1);
        Assert.Contains("[IAP] purchase " + BuyItemPopUp.itemURI + "1 (unpaid)", Log.ToString());
        Assert.Equal(0, DataManager.GetCredit());
        Assert.False(Popup("temp"));
        Assert.True(GameManager.IsPlaying);
    }

    // Job 14: a credit coin's popup offers an ad for a credit; sound and game stop while it plays
    // and come back when it closes.
    [Fact]
    public void CreditCoinAdGivesCredit()
    {
        Saved(("tutorialJump", 1));
        ToGame();
        Pick("CreditCoin");
        Assert.True(Popup("CreditCoinPopUp"));
        CloseTutorials();
        SoundManager sound = Find<SoundManager>();
        Assert.True(sound.GameBgm.isPlaying);
        Host.Click("CreditCoinPopUp.ClickMovieBtn");
        Assert.Equal(1, DataManager.GetCredit());
        Assert.False(GameManager.IsPlaying);
        Assert.False(sound.GameBgm.isPlaying);
        Assert.False(SoundManager.EnableSe);
        Host.Wait(0.1);
        Assert.Contains("[Adfurikun] ADF_MOVIE_CLOSE", Log.ToString());
        Assert.True(GameManager.IsPlaying);
        Assert.True(sound.GameBgm.isPlaying);
        Assert.True(SoundManager.EnableSe);
        Assert.False(Popup("temp"));
    }

    // Job 15: points, credits, cards, draws, tutorial flags, statistics and settings outlast a restart.
    [Fact]
    public void SaveDataOutlastsRestart()
    {
        Saved(("currentPoint", "1000"));
        ToGame();
        CloseTutorials();
        Host.Click("GameUI_Playing.ClickGatyaBtn");
        Host.Wait(0.1);
        Host.Click("GatyaManager.ClickGatyaBtn");
        Bought(0);
        Host.Wait(4);
        Host.Click("ItemPopUp.ClickClose");
        CloseTutorials();
        Host.Click("GatyaManager.ClickRiderBtn");
        Host.Wait(0.1);
        Host.Click("GameUI_Playing.ClickSettingBtn");
        Host.Wait(0.1);
        Host.Click("SettingSceneManager.toggleBgm");
        Host.Click("SettingSceneManager.toggleSe");
        Host.Click("SettingSceneManager.toggleNotification");
        Host.Click("SettingSceneManager.ClickBackBtn");
        ulong points = Points, total = AchivementManager.pointInGame;
        Engine.Quit();

        Start();
        Assert.Equal(points, Points);
        Assert.Equal(total, AchivementManager.pointInGame);
        Assert.Equal(20, DataManager.GetCredit());
        Assert.Equal(1, ItemManager.SumOwnCard(101));
        Assert.Equal(860ul, GatyaManager.CalGatyaCost());
        Assert.True(TutorialManager.IsJump && TutorialManager.IsGatya && TutorialManager.IsPlayedGatya);
        Assert.False(SoundManager.EnableBgm || SoundManager.EnableSe || SettingSceneManager.LoadNotificationEnabled());
    }

    // Job 16: Pool hands out its inactive copies, takes deactivated ones back and refills destroyed
    // ones, handing a refilled copy out on the same call.
    [Fact]
    public void PoolHandsOutAndRefills()
    {
        Start();
        GameObject prefab = Engine.BuildAsset(() => new GameObject("shot"));
        Pool pool = new GameObject("pool").AddComponent<Pool>();
        pool.CreatePool(prefab, 2);
        GameObject a = pool.GetObject(), b = pool.GetObject();
        Assert.True(a != null && b != null && a != b && a.activeSelf && b.activeSelf);
        Assert.Null(pool.GetObject());
        a.SetActive(false);
        Assert.Same(a, pool.GetObject());
        Object.Destroy(a);
        Object.Destroy(b);
        Host.Wait(0.02);
        GameObject c = pool.GetObject();
        Assert.True(c != null && c != a && c != b && c.activeSelf && c.name == "shot(Clone)");
    }

    // Issue 4 (b), job 6: a popup stops a running companion's body and closing it lets it run again.
    [Fact]
    public void PopUpStopsCompanion()
    {
        Saved(("tutorialJump", 1), ("tutorialGatya", 1), ("ownItemSum302", 1));
        ToGame();
        Host.Wait(1.5);
        Pick("BraveCoin");
        Host.Wait(0.5);
        Rigidbody2D body = Find<RiderBrave>().GetComponent<Rigidbody2D>();
        Assert.True(body.velocity.x > 0);
        Host.Click("PointManager.ClickBuyCreditBtn");
        Assert.True(body.isKinematic);
        Assert.Equal(Vector2.zero, body.velocity);
        float x = body.transform.position.x;
        Host.Wait(0.2);
        Assert.Equal(x, body.transform.position.x);
        Host.Click("BuyItemPopUp.ClickClose");
        Host.Wait(0.2);
        Assert.False(body.isKinematic);
        Assert.True(body.transform.position.x > x);
    }

    // Rule of jobs 9 and 14: a watched ad doesn't swallow the next return's wake-up popup.
    [Fact]
    public void AdDoesNotSwallowNextWakeUp()
    {
        Saved(("tutorialJump", 1), ("tutorialGatya", 1), ("ownItemSum101", 5));
        ToGame();
        Pick("CreditCoin");
        CloseTutorials();
        Host.Click("CreditCoinPopUp.ClickMovieBtn");
        Host.Wait(0.5);
        Host.Sleep(3600);
        Host.Wait(0.2);
        Assert.True(Popup("WakeUpPopUp"));
        Assert.Equal("36,000pt", Tx("message"));
    }
}
