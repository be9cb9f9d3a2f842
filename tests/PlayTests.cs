using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Jobs 2 to 8: the title, the run, enemies, items, companions, the course and the
/// draw gauge, played from AppManager through host/.</summary>
public class PlayTests : GameTest
{
    private static Rider Rider { get { return Rider.Instance; } }
    private static ulong Points { get { return PointManager.Instance.currentPoint; } }

    /// <summary>Into the game from a save that owns the cards, past the first tutorials.</summary>
    private void ToGameOwning(params int[] cards)
    {
        Saved(cards.GroupBy(id => id).Select(g => ("ownItemSum" + g.Key, (object)g.Count()))
            .Concat(new (string, object)[] { ("tutorialJump", 1), ("tutorialGatya", 1) }).ToArray());
        ToGame();
    }

    /// <summary>Lays a bugster just under the falling rider and lets the rider land on it.</summary>
    private static GameObject StompOn(string enemy)
    {
        for (int i = 0; i < 180 && Rider.GetComponent<Rigidbody2D>().velocity.y > -3; i++) Host.Wait(1 / 60.0);
        GameObject e = Place("Enemy/" + enemy, 0.2f, -1.6f);
        Host.Wait(0.1);
        return e;
    }

    private static int Played(SeDataIndex se)
    {
        return Find<SoundManager>().gameObject.GetComponentsInChildren<AudioSource>().First(a => a.clip?.name == se.ToString()).playCount;
    }

    private static string[] Names<T>() where T : Component
    {
        return UnityEngine.Object.FindObjectsOfType<T>().Select(c => c.name).ToArray();
    }

    // Job 2: characters walk across the title over the city, in turn; the start button opens the game.
    [Fact]
    public void TitleWalkersCrossThenStartOpensGame()
    {
        Start();
        for (int i = 0; i < 100 && Engine.SceneName != "Title"; i++) Host.Wait(0.1);
        Assert.NotNull(Find<BackgroundManager>());
        string[] walkers = (string[])typeof(TitleManager).GetField("walkers", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Find<TitleManager>());
        Host.Wait(2.5);
        TitleWalker first = Find<TitleWalker>();
        Assert.Equal(walkers[0] + "(Clone)", first.name);
        float x = first.transform.position.x;
        Host.Wait(1);
        Assert.True(first.transform.position.x > x + 4, "the walker walks to the right");
        Host.Wait(3);
        Assert.False(first, "the walker goes once it has crossed");
        Assert.Equal(new[] { walkers[walkers.Length - 1] + "(Clone)" }, Names<TitleWalker>());
        Host.Wait(4);
        Assert.Contains(walkers[1] + "(Clone)", Names<TitleWalker>());
        Host.Click("TitleManager.ClickStartBtn");
        Host.Wait(0.1);
        Assert.Equal("Game", Engine.SceneName);
    }

    // Job 3: from an empty save, the jump tutorial, jump and double jump, landing resets, pause and
    // resume; running and jumping take point coins up to the first draw, whose card charges points.
    [Fact]
    public void RiderJumpsChargesPausesAndResumes()
    {
        ToGame();
        Assert.Contains("[popup] TutorialPopUp", Host.Screen());
        Assert.False(GameManager.IsPlaying);
        Assert.Equal(1, PlayerPrefs.GetInt("tutorialJump"));
        CloseTutorials();
        Assert.True(GameManager.IsPlaying);

        Host.Tap();
        Host.Wait(0.3);
        Assert.Equal(1, Rider.jumpCount);
        float y = Rider.transform.position.y;
        Assert.True(y > 1.5f);
        Host.Tap();
        Host.Wait(0.2);
        Assert.Equal(2, Rider.jumpCount);
        Host.Tap();
        Assert.Equal(2, Rider.jumpCount);
        Assert.Equal(1, Played(SeDataIndex.JUMP1));
        Assert.Equal(1, Played(SeDataIndex.JUMP2));
        for (int i = 0; i < 600 && Rider.transform.position.y > 0.61f; i++) Host.Wait(1 / 60.0);
        Host.Wait(0.1);
        Assert.Equal(0, Rider.jumpCount);
        Host.Tap();
        Assert.Equal(1, Rider.jumpCount);

        Host.Click("GameUIManager.ClickPause");
        Assert.False(GameManager.IsPlaying);
        Assert.NotNull(Find<GameUI_Pause>());
        Vector3 at = Rider.transform.position;
        Host.Wait(0.5);
        Assert.Equal(at, Rider.transform.position);
        Host.Click("GameUIManager.ClickResume");
        Host.Wait(0.5);
        Assert.True(GameManager.IsPlaying);
        Assert.True(Rider.transform.position.x > at.x + 3);

        // No card yet: only point coins (10 points, 20 at level 2) give points; 700 buy the first draw.
        Assert.Equal(0ul, PointManager.Instance.autoPoint);
        int s = 0;
        for (; s < 120 && Points < 700; s++) { Host.Tap(); Host.Wait(0.3); Host.Tap(); Host.Wait(0.7); }
        Assert.InRange(s, 30, 90);
        Assert.True(Played(SeDataIndex.POINT_SMALL) >= 35);
        CloseTutorials();
        Host.Click("GameUI_Playing.ClickGatyaBtn");
        Host.Click("GatyaManager.ClickGatyaBtn");
        Assert.Equal(1, ItemManager.SumAllCards());

        // Its card charges 1 x (1 + 1 / 5) = 1.2, 1 point a second once the first tick has paid the run.
        Host.Wait(1);
        ulong p = Points;
        Host.Wait(3);
        Assert.InRange(Points - p, 2ul, 3ul);
    }

    // Job 3 rule: only landing (or a rider blocked 1.5 s) gives the jumps back, however long the run.
    [Fact]
    public void JumpsComeBackOnlyOnLanding()
    {
        ToGameOwning();
        for (int i = 0; i < 900; i++)
        {
            if (Rider.transform.position.y < 0.61f) { Host.Tap(); Host.Wait(0.3); Host.Tap(); }
            Host.Wait(1 / 60.0);
            Assert.False(Rider.jumpCount == 0 && Rider.transform.position.y > 0.7f, "jumps given back in the air at x " + Rider.transform.position.x);
        }
    }

    // Job 3: stomps fill the combo gauge and raise the level; side hits drain it and lower the level.
    [Fact]
    public void ComboGaugeRaisesAndLowersLevel()
    {
        ToGameOwning();
        GameUI_Playing ui = Find<GameUI_Playing>();
        Assert.Single(ui.gaze, g => g.activeSelf);
        Host.Tap();
        for (int i = 0; i < 30 && RiderComboManager.level == 1; i++) StompOn("BugsterV_Elite");
        Assert.Equal(2, RiderComboManager.level);
        Host.Wait(0.1);
        Assert.Equal("2", ui.levelTx.text);
        Assert.Equal(11, ui.gaze.Count(g => g.activeSelf));
        Assert.True(Rider.lv2.gameObject.activeSelf && !Rider.lv1.gameObject.activeSelf);

        // After the level-up's 3 s of invincibility, rockets met on the ground cut 100 each.
        Host.Wait(4);
        float combo = RiderComboManager.combo;
        Place("Enemy/BugsterV_Rocket", 2, -0.5f);
        Host.Wait(0.5);
        Assert.True(RiderComboManager.combo < combo - 90);
        Assert.InRange(ui.gaze.Count(g => g.activeSelf), 2, 10);
        Place("Enemy/BugsterV_Rocket", 2, -0.5f);
        Host.Wait(0.5);
        Place("Enemy/BugsterV_Rocket", 2, -0.5f);
        Host.Wait(0.5);
        Assert.Equal(1, RiderComboManager.level);
        Assert.Equal("1", ui.levelTx.text);
        Assert.True(Rider.lv1.gameObject.activeSelf);
    }

    // Job 4: owned cards lay bugsters; stomps give combo and points with Hit, Great, Perfect; a side hit hurts.
    [Fact]
    public void BugstersStompedFromAboveHurtFromTheSide()
    {
        ToGameOwning(101);
        // Without the course's point coins only the stomps give points and combo.
        foreach (PointCoin coin in UnityEngine.Object.FindObjectsOfType<PointCoin>()) UnityEngine.Object.Destroy(coin.gameObject);
        Host.Wait(0.3);
        EnemyDefault[] laid = CourseManager.Instance.GetCurrentCourse().gameObject.GetComponentsInChildren<EnemyDefault>();
        Assert.NotEmpty(laid);
        Assert.All(laid, e => Assert.True(e.transform.position.y > -0.1f, "bugsters stand on the course"));

        Host.Tap();
        string[] fonts = { "Hit", "Great", "Perfect" };
        ulong gain = 0;
        foreach (string font in fonts)
        {
            float combo = RiderComboManager.combo;
            ulong p = Points;
            GameObject enemy = StompOn("BugsterV_wait");
            Assert.False(enemy);
            Assert.Contains("GamePopFont_" + font + "(Clone)", Names<PopGameFont>());
            Assert.True(RiderComboManager.combo > combo + 3);
            Assert.True(Points - p > gain, font + " gives more than the last");
            gain = Points - p;
        }
        Assert.Equal(3, RiderComboManager.hitCombo);

        for (int i = 0; i < 600 && Rider.transform.position.y > 0.61f; i++) Host.Wait(1 / 60.0);
        Host.Wait(0.1);
        int hurt = Played(SeDataIndex.DAMEGE);
        GameObject side = Place("Enemy/BugsterV_wait", 2, -0.5f);
        Host.Wait(0.4);
        Assert.True(side, "a side hit does not destroy the bugster");
        Assert.Equal(0f, RiderComboManager.combo);
        Assert.Equal(0, RiderComboManager.hitCombo);
        Assert.Equal(hurt + 1, Played(SeDataIndex.DAMEGE));
    }

    // Job 4: a jump bugster hops inside the view until the rider comes down on it.
    [Fact]
    public void JumpBugsterHopsInViewAndIsStomped()
    {
        ToGameOwning();
        GameObject jumper = Place("Enemy/BugsterV_jump", 8, -0.5f);
        Host.Wait(0.2);
        Host.Tap();
        float top = 0;
        for (int i = 0; i < 120 && jumper; i++)
        {
            top = Math.Max(top, jumper.transform.position.y + 0.5f);
            Host.Wait(1 / 60.0);
        }
        Assert.InRange(top, 2.5f, Camera.main.transform.position.y + Camera.main.orthographicSize);
        Assert.False(jumper);
        Assert.Equal(1, RiderComboManager.hitCombo);
    }

    // Job 4: a rocket bugster is announced by an EnemyAlert before it comes at the rider.
    [Fact]
    public void RocketBugsterComesAfterAlert()
    {
        ToGameOwning(101, 109, 109, 109, 109, 109, 109, 109, 109, 109);
        for (int i = 0; i < 1200 && Played(SeDataIndex.ALERT_ENEMY) == 0; i++) Host.Wait(1 / 60.0);
        EnemyAlert alert = Find<EnemyAlert>();
        Assert.NotNull(alert);
        BugsterV_rocket rocket = UnityEngine.Object.FindObjectsOfType<BugsterV_rocket>()
            .OrderBy(r => Math.Abs(r.transform.position.x - alert.transform.position.x - 10)).First();
        float x = rocket.transform.position.x;
        Assert.True(x - 0.5f > Camera.main.transform.position.x - BackgroundManager.worldHalfWidth, "the rocket is not yet in view");
        Host.Wait(1.3);
        Assert.False(alert, "the alert blinks twice and goes");
        for (int i = 0; i < 300 && Camera.main.transform.position.x - BackgroundManager.worldHalfWidth < x; i++) Host.Wait(1 / 60.0);
        Host.Wait(0.3);
        Assert.True(rocket && rocket.transform.position.x < x - 0.5f, "the rocket flies at the rider");
    }

    // Job 4: the hammer card arms the rider (WeaponArea kills); the sword card swaps it on the double jump.
    [Fact]
    public void HammerAndSwordArmTheRider()
    {
        ToGameOwning(203);
        Assert.Equal(Rider.WEAPON.HAMMER, Rider.unlockWeapon);
        Host.Tap();
        Host.Wait(0.6);
        Assert.True(Rider.hammerBlow.activeSelf, "the hammer swings while falling");
        Assert.Equal("hammer", Rider.lv1.skeleton.Skin);
        GameObject enemy = Place("Enemy/BugsterV_wait", 0.6f, 0.6f);
        Host.Wait(0.1);
        Assert.False(enemy);
        Assert.Equal(1, Played(SeDataIndex.BLOW_HAMMER));
        Assert.Equal(0, Played(SeDataIndex.DAMEGE));

        Engine.Quit();
        ToGameOwning(204);
        Assert.Equal(Rider.WEAPON.SWORD, Rider.unlockWeapon);
        Host.Tap();
        Host.Wait(0.2);
        Host.Tap();
        Assert.True(Rider.swordJump2.activeSelf);
        Assert.Equal("sword", Rider.lv1.skeleton.Skin);
        Assert.Equal(1, Played(SeDataIndex.JUMP2_SWORD));
    }

    // Job 5: owned cards and timers lay coins; each coin gives its effect and its points.
    [Fact]
    public void ItemCoinsLaidAndTakenGiveEffectsAndPoints()
    {
        Saved(("ownItemSum104", 1), ("ownItemSum106", 1), ("ownItemSum107", 1), ("ownItemSum108", 1), ("ownItemSum202", 1),
            ("ownItemSum306", 1), ("tutorialJump", 1), ("tutorialGatya", 1), ("creditCoinTime", 180), ("firstGetCreditCoin", 1));
        ToGame();
        Host.Wait(2);
        Transform next = GameObject.Find("course:1").transform;
        Assert.NotEmpty(next.gameObject.GetComponentsInChildren<LargePointCoin>());
        Assert.NotEmpty(next.gameObject.GetComponentsInChildren<CreditCoin>());

        // Items come once the timer (60 s less 5 s per item card) has run on a new course.
        string[] timed = { "MagnetCoin", "MutekiCoin", "BoosterCoin", "LevelupCoin", "ShakarikiCoin" };
        int halves = 0;
        while (halves < 90 && !UnityEngine.Object.FindObjectsOfType<ItemDefault>().Any(c => timed.Contains(c.GetType().Name)))
        {
            Host.Wait(0.5);
            halves++;
            if (Find<CreditCoinPopUp>()) Host.Click("CreditCoinPopUp.ClickCloseBtn");
        }
        Assert.InRange(halves, 64, 80); // 35 s, then up to one course

        Func<string, ulong> take = coin =>
        {
            ulong p = Points;
            Place("Coin/" + coin, 0, 0);
            Host.Wait(0.1);
            Assert.True(Points > p, coin + " gives points");
            return Points - p;
        };
        Assert.True(take("LargePointCoin") >= ItemInformation.CalExp(106));
        take("MagnetCoin");
        Assert.NotNull(Find<MagnetArea>());
        take("BoosterCoin");
        Assert.True(Rider.isPointBoost);
        take("MutekiCoin");
        GameObject enemy = Place("Enemy/BugsterV_wait", 1.5f, -0.5f);
        Host.Wait(0.3);
        Assert.False(enemy);
        Assert.Equal(0, Played(SeDataIndex.DAMEGE));
        take("LevelupCoin");
        Assert.Equal(2, RiderComboManager.level);
        take("ShakarikiCoin");
        Assert.True(Rider.isShakarikiSports);
        Assert.Equal("bicycle", Rider.lv2.state.Current);
        float x = Rider.transform.position.x;
        Host.Wait(1);
        Assert.InRange(Rider.transform.position.x - x, 9.5f, 11f);

        // An invincibility coin taken late in the bicycle (15 s) lasts its own 10 s, then ends.
        Host.Wait(9);
        take("MutekiCoin");
        Host.Wait(6);
        Assert.False(Rider.isShakarikiSports);
        int hurt = Played(SeDataIndex.DAMEGE);
        enemy = Place("Enemy/BugsterV_wait", 1.5f, -0.5f);
        Host.Wait(0.3);
        Assert.False(enemy);
        Assert.Equal(hurt, Played(SeDataIndex.DAMEGE));
        Host.Wait(4);
        Place("Enemy/BugsterV_wait", 1.5f, -0.5f);
        Host.Wait(0.3);
        Assert.Equal(hurt + 1, Played(SeDataIndex.DAMEGE));
    }

    // Job 6: Snipe shoots, Poppy scatters large point coins, Brave strikes, each running beside the rider.
    [Fact]
    public void CompanionCoinsCallHelpersThatRunBesideTheRider()
    {
        ToGameOwning(302, 303, 304);
        Host.Wait(1.5);
        Place("Coin/SnipeCoin", 0, 0);
        Place("Coin/PoppyCoin", 0, 0);
        Host.Wait(0.1);
        RiderSnipe snipe = Find<RiderSnipe>();
        PoppyPipopapo poppy = Find<PoppyPipopapo>();
        Assert.True(snipe && poppy && Rider.isCompanion);
        Assert.True(snipe.transform.position.x < Rider.transform.position.x - 5, "it comes from behind");
        Host.Wait(5);
        Assert.InRange(snipe.transform.position.x - Rider.transform.position.x, -2.2f, -1.8f);
        Assert.InRange(poppy.transform.position.x - Rider.transform.position.x, -2.2f, -1.8f);
        Assert.True(UnityEngine.Object.FindObjectsOfType<LargePointCoin>().Count(c => c.transform.position.x > Rider.transform.position.x) >= 3);

        Host.Tap();
        GameObject target = Place("Enemy/BugsterV_wait", 7, -0.5f);
        Host.Wait(1);
        Assert.False(target);
        Assert.True(Played(SeDataIndex.SHOT_SNIPE) > 0);

        Place("Coin/BraveCoin", 0, 0);
        Host.Wait(8);
        RiderBrave brave = Find<RiderBrave>();
        Assert.InRange(brave.transform.position.x - Rider.transform.position.x, 2.8f, 3.2f);
        target = Place("Enemy/BugsterV_wait", 5, -0.5f - Rider.transform.position.y + 0.6f);
        Host.Wait(0.4);
        Assert.False(target);
        Assert.Equal(1, Played(SeDataIndex.BLOW_BRAVE));

        // Once the helpers have gone, a course laid after the call time (70 s) holds the next companion coin.
        Func<bool> laid = () => UnityEngine.Object.FindObjectsOfType<MovingItemDefault>().Any(c => c is BraveCoin || c is PoppyCoin || c is SnipeCoin);
        for (int i = 0; i < 90 && !laid(); i++) Host.Wait(1);
        Assert.True(laid(), "a companion coin comes again");
    }

    // Job 7: courses follow one another and the old goes; the city scrolls in three layers; sky by hour; clouds wrap.
    [Fact]
    public void CoursesFollowCityScrollsSkyByHourCloudsWrap()
    {
        ToGameOwning();
        int hour = DateTime.Now.Hour;
        string sky = hour >= 19 || hour < 5 ? "sky_black" : hour < 7 || hour >= 16 ? "sky_red" : "sky_blue";
        Assert.Equal(sky, RenderSettings.skybox.name);
        BackgroundManager city = Find<BackgroundManager>();
        Color c = Camera.main.backgroundColor;
        Assert.Equal(new Color(c.r, c.g, c.b, 0.25f), city.skyCover.GetComponent<SpriteRenderer>().color);

        CloudManager cloud = Find<CloudManager>();
        Assert.NotNull(cloud);
        cloud.transform.localPosition = new Vector3(BackgroundManager.worldHalfWidth - 0.45f, 1);
        Host.Wait(0.5);
        Assert.True(cloud.transform.localPosition.x > 0, "a cloud leaving on the left comes back on the right");

        Host.Wait(6);
        Assert.Null(GameObject.Find("course:0"));
        Assert.Equal(30f, GameObject.Find("course:1").transform.position.x);
        Assert.Equal(60f, GameObject.Find("course:2").transform.position.x);

        float close = city.closeRangeView.localPosition.x;
        Assert.True(close < -1);
        Assert.Equal(close / 2, city.middleRangeView.localPosition.x, 3);
        Assert.Equal(close / 4, city.longRangeView.localPosition.x, 3);
        Camera cam = Camera.main;
        foreach (Transform layer in new[] { city.closeRangeView, city.middleRangeView })
        {
            Assert.True(layer.childCount > 3);
            float right = layer.Cast<Transform>().Max(b => b.position.x);
            Assert.True(right > cam.transform.position.x - BackgroundManager.worldHalfWidth - 1, "buildings reach the right edge");
        }
    }

    // Job 8: progress to the next draw, the badge and the to-draw tutorial; buttons to collection, draw, settings.
    [Fact]
    public void DrawGaugeBadgeTutorialAndButtons()
    {
        Saved(("tutorialJump", 1), ("currentPoint", "300"));
        ToGame();
        GameUI_Playing ui = Find<GameUI_Playing>();
        Assert.Equal("42.86", ui.nextGatyaTx.text);
        Assert.False(ui.gatyaBatch.activeSelf);
        Place("Coin/LargePointCoin", 0, 0);
        Host.Wait(0.2);
        Assert.Equal("100.00", ui.nextGatyaTx.text);
        Assert.True(ui.gatyaBatch.activeSelf);
        Assert.Equal("ui_newGoGatyaBtnYellowCard", ui.btnCard.sprite.name);
        Assert.Contains("空が凄いことになってる", Host.Screen());
        Assert.False(GameManager.IsPlaying);
        Assert.Equal(1, PlayerPrefs.GetInt("tutorialGatya"));
        CloseTutorials();
        Assert.True(GameManager.IsPlaying);

        Host.Click("GameUI_Playing.ClickRiderBtn");
        Host.Wait(0.1);
        Assert.Equal("Collection", Engine.SceneName);
        Host.Click("RiderSettingManager.ClickGameBtn");
        Host.Wait(0.1);
        Host.Click("GameUI_Playing.ClickSettingBtn");
        Host.Wait(0.1);
        Assert.Equal("Setting", Engine.SceneName);
        Host.Click("SettingSceneManager.ClickBackBtn");
        Host.Wait(0.1);
        Assert.Equal("Game", Engine.SceneName);
        Host.Click("GameUI_Playing.ClickGatyaBtn");
        Host.Wait(0.1);
        Assert.Equal("Gatya", Engine.SceneName);
    }
}
