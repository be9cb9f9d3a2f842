using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests : GameTest
{
    private static void Own(int id, int count)
    {
        PlayerPrefs.SetInt("ownItemSum" + id, count);
        ItemManager.InitCardsSum();
    }

    private static bool Paused { get { return GameManager.Instance.sequence == GameManager.SEQUENCE.PAUSE; } }

    // Rule: PointFormatter's N0 cut-offs (full value below a billion, then K, M, B, T; N0_Num and
    // N0_Unit split alike) and N2's three significant digits.
    [Fact]
    public void PointFormatterCutOffsAndN2()
    {
        Start();
        Assert.Equal("999,999,999", PointFormatter.N0(999_999_999));
        Assert.Equal("1,000,000K", PointFormatter.N0(1_000_000_000));
        Assert.Equal("999,999,999K", PointFormatter.N0(999_999_999_999));
        Assert.Equal("1,000,000M", PointFormatter.N0(1_000_000_000_000));
        Assert.Equal("1,000,000B", PointFormatter.N0(1_000_000_000_000_000));
        Assert.Equal("1,000,000T", PointFormatter.N0(1_000_000_000_000_000_000));
        Assert.Equal("999,999,999", PointFormatter.N0_Num(999_999_999));
        Assert.Equal("", PointFormatter.N0_Unit(999_999_999));
        Assert.Equal("1,234,567", PointFormatter.N0_Num(1_234_567_890));
        Assert.Equal("K", PointFormatter.N0_Unit(1_234_567_890));
        Assert.Equal("M", PointFormatter.N0_Unit(1_000_000_000_000));
        Assert.Equal("T", PointFormatter.N0_Unit(1_000_000_000_000_000_000));

        Assert.Equal("999", PointFormatter.N2(999));
        Assert.Equal("1.23K", PointFormatter.N2(1234));
        Assert.Equal("12.3K", PointFormatter.N2(12345));
        Assert.Equal("123K", PointFormatter.N2(123456));
        Assert.Equal("1.23M", PointFormatter.N2(1234567));
        Assert.Equal("12.3M", PointFormatter.N2(12345678));
        Assert.Equal("123M", PointFormatter.N2(123456789));
        Assert.Equal("1.23B", PointFormatter.N2(1234567890));
        Assert.Equal("12.3B", PointFormatter.N2(12345678901));
        Assert.Equal("1234B", PointFormatter.N2(1234567890123));
    }

    // Rule: the draw cost starts at 700, is ratio (draws x 0.24, capped at MAX_COST_BY_HOUR 48)
    // x 3600 x the auto-points of point-drawn cards, rounded to tens.
    [Fact]
    public void DrawCostStartRoundingAndCap()
    {
        Start();
        Assert.Equal(700UL, GatyaManager.CalGatyaCost());
        PlayerPrefs.SetInt("pointCardNormal", 1); // auto-points (long)(1 x 1.2) = 1
        PlayerPrefs.SetInt("gatyaCount", 1);
        Assert.Equal(860UL, GatyaManager.CalGatyaCost()); // 864 rounds down
        PlayerPrefs.SetInt("gatyaCount", 2);
        Assert.Equal(1730UL, GatyaManager.CalGatyaCost()); // 1728 rounds up
        PlayerPrefs.SetInt("gatyaCount", 200);
        Assert.Equal(172800UL, GatyaManager.CalGatyaCost()); // 48 x 3600
        PlayerPrefs.SetInt("gatyaCount", 5000);
        Assert.Equal(172800UL, GatyaManager.CalGatyaCost());
        Assert.Equal(1f, GatyaManager.CalGamePointRatio());
        PlayerPrefs.SetInt("pointCardSuper", 1); // (1 + 100) x 1.4 = 141
        Assert.Equal(172800UL * 141, GatyaManager.CalGatyaCost());
    }

    // Rule: the point draw forces Shakariki Sports (306) from 5 cards, then the auto-charge
    // card (305) once auto-points pass 3, then the bugster (101) before the played-draw tutorial.
    [Fact]
    public void PointDrawForcedCards()
    {
        Saved(("ownItemSum102", 5), ("currentPoint", "100000000"), ("tutorialJump", 1), ("tutorialGatya", 1));
        Start();
        IntoGame();
        Assert.Equal(10UL, PointManager.Instance.autoPoint);
        Host.Click("GameUI_Playing.ClickGatyaBtn");
        Host.Wait(0.1);
        Assert.Equal("Gatya", Engine.SceneName);

        Host.Click("GatyaManager.ClickGatyaBtn");
        Assert.Equal(1, PlayerPrefs.GetInt("ownItemSum306"));
        Assert.Equal(0, PlayerPrefs.GetInt("ownItemSum305"));
        Host.Click("GatyaManager.ClickGatyaBtn");
        Assert.Equal(1, PlayerPrefs.GetInt("ownItemSum305"));
        Assert.False(TutorialManager.IsPlayedGatya);
        Host.Click("GatyaManager.ClickGatyaBtn");
        Assert.Equal(1, PlayerPrefs.GetInt("ownItemSum101"));
        Assert.Equal(8, ItemManager.SumAllCards());
        Assert.Equal(2, PlayerPrefs.GetInt("pointCardSuper"));
        Assert.Equal(1, PlayerPrefs.GetInt("pointCardNormal"));
        Host.Wait(4);
        Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<ItemPopUp>().Length);
    }

    // Rule: the hammer comes before the sword: a drawn 204 is 203 while 203 isn't owned, a drawn
    // 203 is 204 once 203 is owned and 204 isn't (point and credit draws alike).
    [Fact]
    public void HammerBeforeSword()
    {
        Start();
        foreach (Func<int> draw in new Func<int>[] { ItemManager.GetRandomCardId, ItemManager.GetRandomCardIdByGatya })
        {
            Own(203, 0);
            Own(204, 0);
            int[] ids = Enumerable.Range(0, 3000).Select(_ => draw()).ToArray();
            Assert.Contains(203, ids);
            Assert.DoesNotContain(204, ids);
            Own(203, 1);
            ids = Enumerable.Range(0, 3000).Select(_ => draw()).ToArray();
            Assert.Contains(204, ids);
            Assert.DoesNotContain(203, ids);
            Own(204, 1);
            ids = Enumerable.Range(0, 3000).Select(_ => draw()).ToArray();
            Assert.Contains(203, ids);
            Assert.Contains(204, ids);
        }
    }

    // Rule: auto-points are normal 1, rare 10, super 100 per card, times 1 + cards / 5, and come
    // in every frame (a frame's fraction of a point carries over to the next).
    [Fact]
    public void AutoPointFormula()
    {
        Saved(("ownItemSum101", 2), ("ownItemSum202", 1), ("ownItemSum301", 1));
        Start();
        Assert.Equal(201UL, PointManager.Instance.autoPoint); // (2 + 10 + 100) x 1.8
        Assert.Equal(201UL, ItemManager.CalAutoPointFromOwnCards());
        Host.Wait(1);
        ulong before = PointManager.Instance.currentPoint;
        Host.Wait(10);
        ulong gained = PointManager.Instance.currentPoint - before;
        Assert.InRange(gained, 2009UL, 2011UL);
    }

    // Rule: combo and level: AddCombo levels up at 150; CutCombo is lessened 5% per armour card
    // (205), by a third more at the last level (not for the time drain), levels down below 0;
    // the hit combo stops at 3; the best combo is the longest run between cuts.
    [Fact]
    public void ComboAndLevelRules()
    {
        Saved(("ownItemSum205", 2));
        Start();
        IntoGame();
        CloseTutorials();
        GameUI_Playing ui = Find<GameUI_Playing>();
        Assert.Equal(1, RiderComboManager.level);

        RiderComboManager.AddCombo(149);
        Assert.Equal(1, RiderComboManager.level);
        RiderComboManager.AddCombo(1);
        Assert.Equal(2, RiderComboManager.level);
        Assert.Equal("2", ui.levelTx.text);

        float combo = RiderComboManager.combo;
        RiderComboManager.CutCombo(30); // 30 x 0.9 = 27, two thirds = 18
        Assert.Equal(combo - 18, RiderComboManager.combo, 3);
        RiderComboManager.CutCombo(30, true); // the time drain: 27
        Assert.Equal(combo - 45, RiderComboManager.combo, 3);
        Assert.Equal(150, AchivementManager.mostComboInGame);

        RiderComboManager.AddCombo(100);
        RiderComboManager.AddCombo(60);
        Assert.Equal(160, AchivementManager.mostComboInGame);
        RiderComboManager.CutCombo(10000);
        Assert.Equal(1, RiderComboManager.level);
        Assert.Equal(0f, RiderComboManager.combo);
        Assert.Equal("1", ui.levelTx.text);
        RiderComboManager.CutCombo(5);
        Assert.Equal(1, RiderComboManager.level);
        Assert.Equal(0f, RiderComboManager.combo);

        for (int i = 0; i < 5; i++) RiderComboManager.AddHitCombo();
        Assert.Equal(3, RiderComboManager.hitCombo);

        Host.Wait(0.1);
        Host.Click("GameUI_Playing.ClickSettingBtn");
        Host.Wait(0.1);
        Assert.Equal(160, PlayerPrefs.GetInt("mostComboInGame"));
        Assert.Equal("160 回", Find<SettingSceneManager>().maxComboTx.text);
    }

    // Rule: points while away stop at the charge hours, 12 plus one per auto-charge card (305).
    [Fact]
    public void IdleCapIsChargeHoursPlusChargeCards()
    {
        Saved(("ownItemSum305", 2), ("tutorialJump", 1), ("tutorialGatya", 1));
        Start();
        Assert.Equal(14, PointManager.GetAvailablePointChargeTime());
        Assert.Equal(280UL, PointManager.Instance.autoPoint); // 200 x 1.4
        IntoGame();
        ulong before = PointManager.Instance.currentPoint;
        Host.Sleep(20 * 3600);
        Host.Wait(0.2);
        Assert.Equal("14112000", PlayerPrefs.GetString("pointInSleep")); // 14 h x 280
        Assert.Contains("14時間", Find<WakeUpPopUp>().overTimeTx.text);
        Host.Click("WakeUpPopUp.ClickOK");
        Assert.InRange(PointManager.Instance.currentPoint - before, 14112000UL, 14112000UL + 280);
    }

    // Rule: the daily draw is free once per calendar day of the device clock.
    [Fact]
    public void DailyDrawComesBackOnTheNextDay()
    {
        Saved(("tutorialJump", 1), ("tutorialGatya", 1), ("tutorialPlayedGatya", 1));
        Start();
        IntoGame();
        Host.Click("GameUI_Playing.ClickGatyaBtn");
        Host.Wait(0.1);
        GatyaManager gatya = Find<GatyaManager>();
        Assert.True(gatya.dailyGatyaBtn.activeSelf);
        Host.Click("GatyaManager.ClickDailyGatyaBtn");
        Assert.Equal(1, ItemManager.SumAllCards());
        Assert.Equal(int.Parse(Engine.DeviceNow.ToString("yyyyMMdd")), PlayerPrefs.GetInt("lastFreeGatyaDau"));
        Host.Wait(4);
        Assert.False(DailyGatyaManager.IsAbleDailyGatya());
        Assert.False(gatya.dailyGatyaBtn.activeSelf);

        Host.Sleep(24 * 3600);
        Host.Wait(0.2);
        Assert.True(DailyGatyaManager.IsAbleDailyGatya());
        Host.Click("WakeUpPopUp.ClickOK");
        Host.Click("GatyaManager.ClickRiderBtn");
        Host.Wait(0.2);
        Host.Click("GameUI_Playing.ClickGatyaBtn");
        Host.Wait(0.1);
        Assert.True(Find<GatyaManager>().dailyGatyaBtn.activeSelf);
    }

    // Rule: CheckIncreaseBugsterTutorial marks every threshold crossed but shows one popup, with
    // the last one's id, for bugsters (101, 102, 103, 201) and rockets (109) alike, once each.
    [Fact]
    public void BugsterTutorialOnePopupForSeveralThresholds()
    {
        Saved(("ownItemSum101", 7), ("ownItemSum103", 3), ("ownItemSum201", 3), ("ownItemSum109", 9));
        Start();
        Host.Wait(0.1);
        TutorialManager.CheckIncreaseBugsterTutorial();
        Host.Wait(0.1);
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<TutorialPopUp>().Length);
        string log = Log.ToString();
        Assert.Contains("TutorialPopUp/IncreaseBugsters_12", log);
        Assert.DoesNotContain("IncreaseBugsters_6", log);
        Assert.Contains("TutorialPopUp/IncreaseRockets_9", log);
        Assert.DoesNotContain("IncreaseRockets_3", log);
        Assert.Equal(1, PlayerPrefs.GetInt("increaseBugsterInCourse6"));
        Assert.Equal(0, PlayerPrefs.GetInt("increaseBugsterInCourse20"));

        TutorialManager.CheckIncreaseBugsterTutorial();
        Host.Wait(0.1);
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<TutorialPopUp>().Length);
        Own(102, 7); // 20
        TutorialManager.CheckIncreaseBugsterTutorial();
        Host.Wait(0.1);
        Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<TutorialPopUp>().Length);
        Assert.Contains("TutorialPopUp/IncreaseBugsters_20", Log.ToString());
    }

    // Rule: PopUpManager counts open popups; the game resumes only when the last one closes.
    [Fact]
    public void GameResumesOnlyWhenTheLastPopupCloses()
    {
        Saved(("ownItemSum101", 1));
        Start();
        IntoGame();
        Assert.NotNull(Find<TutorialPopUp>());
        Assert.True(Paused);
        Host.Sleep(600);
        Host.Wait(0.2);
        Assert.NotNull(Find<WakeUpPopUp>());
        Host.Click("WakeUpPopUp.ClickOK");
        Host.Wait(0.1);
        Assert.True(Paused);
        CloseTutorials();
        Host.Wait(0.1);
        Assert.False(Paused);
        Assert.True(GameManager.IsPlaying);
    }

    // Rule: turning the BGM back on in the settings restarts it.
    [Fact]
    public void BgmToggledBackOnRestarts()
    {
        Saved(("tutorialJump", 1));
        ToGame();
        Host.Click("GameUI_Playing.ClickSettingBtn");
        Host.Wait(0.1);
        Host.Click("SettingSceneManager.toggleBgm");
        Host.Click("SettingSceneManager.toggleBgm");
        Assert.True(SoundManager.EnableBgm);
        Assert.True(SoundManager.Instance.ShortBgm.isPlaying);
    }

    // Rule of job 13: a purchase the store completes adds its credits, counts them up on the credit
    // count and lets the game go on.
    [Fact]
    public void CompletedPurchaseAddsCredits()
    {
        Saved(("tutorialJump", 1));
        ToGame();
        Bought(1);
        Assert.Equal(85, DataManager.GetCredit());
        Host.Wait(0.2);
        Assert.InRange(int.Parse(PointManager.Instance.creditTx.text), 1, 84);
        Host.Wait(1);
        Assert.Equal("85", PointManager.Instance.creditTx.text);
        Assert.Null(GameObject.Find("temp"));
        Assert.False(Paused);
    }
}
