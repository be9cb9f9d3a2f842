/*
 * Holds the player's point total, raises it every frame by the auto-point rate from owned cards,
 * and credits points earned while the app was paused. On pause it stamps the sleep time and
 * schedules notifications. On resume, CountPointInSleep turns the capped elapsed seconds into
 * points stored in PlayerPrefs and CheckPointInSleep shows a popup for them. AddPointInSleep or
 * AddPointInMovie then moves them into currentPoint and zeroes the stored value. Totals are saved
 * as strings because they are ulong. It also counts seconds toward credit coins and animates
 * credit and combo point text.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using System.Collections.Generic;

public class PointManager : SingletonMonoBehaviour<PointManager> {
    #region member
    private const string PP_INTO_SLEEP_TIME = "intoSleepTime";
    private const string PP_POINT_IN_SLEEP = "pointInSleep";
    private const int DEFAULT_CHARGE_TIME = 12;
    private const string PP_CURRENT_POINT = "currentPoint";
    private const string PP_CREDIT_COIN_TIME = "creditCoinTime";
    public const int DURATION_CREATE_CREDIT_COIN = 180;

    /// <summary>スリープ中のポイントがあるか</summary>
    public bool isPointInSleep = false;
    /// <summary>
    /// Set when sleep time hit the charge limit; CheckPointInSleep passes it to the wake-up popup
    /// and then clears it.
    /// </summary>
    private bool isOverTime = false;
    private float creditCoinTimeElapsed = 0;

    public ulong currentPoint = 0;
    //オレンジのポイントが加算されるまでの時間差分
    private float timeElapsed = 0;
    public ulong autoPoint;

    public GameObject pointUI;
    public Text pointTx;
    public Text unitTx;
    public Text sleepPointTx;
    public Text creditTx;
    public GameObject inGameTx;

    public bool isAfterPointDisplay = false;
    /// <summary>
    /// Points held back for AfterPointDisplay when a movie reward delays the blinking display.
    /// </summary>
    private ulong pointInSleepForAfter;
    #endregion

    public static int passSecondsCreateCreditCoin = 0;

    void Awake() {
        // Loading runs only on the surviving singleton, so a duplicate that is being destroyed
        // does not overwrite state.
        if (CheckInstance()) {
            currentPoint = Convert.ToUInt64(PlayerPrefs.GetString(PP_CURRENT_POINT, "0"));
            passSecondsCreateCreditCoin = PlayerPrefs.GetInt(PP_CREDIT_COIN_TIME, 0);
            UpdateAutoPoint();
        }
    }
    void Start() {
        timeElapsed = 0;
        CountPointInSleep();
        UpdateCreditTx();
    }

    void OnApplicationPause(bool pauseStatus) {
        if (pauseStatus) {
            //sleep
            DataManager.SetCurrentTime(PP_INTO_SLEEP_TIME);
            DataManager.Save();
            NotificationManager.SetNotificationAtSleep();
        } else {
            //wake
            DailyGatyaManager.Init();
            NotificationManager.cancelAllNotification();
            // Points are counted 0.1 seconds after resume through CountPointFire, not directly in
            // this callback.
            Invoke("CountPointFire", 0.1f);
        }
    }
    void CountPointFire() {
        CountPointInSleep();
        // Sleep points are always added up, but the popup is shown only outside the TITLE, INIT
        // and SPLASH sequences; otherwise they stay stored until a later check.
        if (SingletonMonoBehaviour<AppManager>.Instance.sequence != AppManager.SEQUENCE.TITLE && SingletonMonoBehaviour<AppManager>.Instance.sequence != AppManager.SEQUENCE.INIT && SingletonMonoBehaviour<AppManager>.Instance.sequence != AppManager.SEQUENCE.SPLASH) {
            CheckPointInSleep();
        }
    }
    private void CountPointInSleep() {
        double pastSeconds = AdjustPastSecondsInExaidChargeLimit(DataManager.GetPastSeconds(PP_INTO_SLEEP_TIME));

        DataManager.ClearTime(PP_INTO_SLEEP_TIME);
        // Example: 3600 seconds at an autoPoint of 23 gives 82800 points, added to any sleep
        // points not yet collected.
        var addPoint = (ulong)(pastSeconds * autoPoint);
        if (addPoint > 0) {
            addPoint = addPoint + Convert.ToUInt64(PlayerPrefs.GetString(PP_POINT_IN_SLEEP, "0"));
            PlayerPrefs.SetString(PP_POINT_IN_SLEEP, addPoint.ToString());
            isPointInSleep = true;
        }
    }

    private double AdjustPastSecondsInExaidChargeLimit(double pastSeconds) {
        var maxLimitSeconds = GetAvailablePointChargeTime() * 60 * 60;
        // With the default 12 hours, any sleep longer than 43200 seconds is counted as exactly
        // 43200 and flagged as over time.
        if (pastSeconds > maxLimitSeconds) {
            isOverTime = true;
            pastSeconds = maxLimitSeconds;
        }
        return pastSeconds;
    }

    public static int GetAvailablePointChargeTime() {
        return DEFAULT_CHARGE_TIME + ItemManager.SumOwnCard(305);
    }

    public void SavePoint() {
        PlayerPrefs.SetInt(PP_CREDIT_COIN_TIME, passSecondsCreateCreditCoin);
        PlayerPrefs.SetString(PP_CURRENT_POINT, currentPoint.ToString());
    }
    public bool CheckPointInSleep() {
        // While a movie is playing, the stored points go straight into the total with no popup,
        // and the method returns false.
        if (SingletonMonoBehaviour<AppManager>.Instance.isPlayingMovie) {
            //動画再生中ならポイント加算パネル出ない
            SingletonMonoBehaviour<AppManager>.Instance.isPlayingMovie = false;
            AddPointInMovie();
            return false;
        }

        ulong point = Convert.ToUInt64(PlayerPrefs.GetString(PP_POINT_IN_SLEEP, "0"));
        if (point > 0) {
            // The stored value is not cleared here; the popup path later clears it through
            // AddPointInSleep.
            PopUpManager.WakeUpPopUp(point, isOverTime);

            isPointInSleep = false;
            isOverTime = false;
            return true;
        }
        return false;
    }

    /// <summary>
    /// ネットワーク接続チェック後に使う
    /// </summary>
    /// <param name="isMovie">Is movie.</param>
    public void AddPointInSleep(bool isMovie) {
        ulong point = Convert.ToUInt64(PlayerPrefs.GetString(PP_POINT_IN_SLEEP, "0"));
        if (point > 0) {
            // Watching a movie doubles the reward, for example 500 stored points become 1000.
            point = isMovie ? point * 2 : point;
            PlayerPrefs.SetString(PP_POINT_IN_SLEEP, "0");
            AddPoint(point);
            // For a movie outside the DEBUG market, the blink is postponed until
            // AfterPointDisplay; WakeUpPopUp also returns early while isAfterPointDisplay is set.
            if (isMovie && SingletonMonoBehaviour<AppManager>.Instance.market != AppManager.MARKET.DEBUG) {
                isAfterPointDisplay = true;
                pointInSleepForAfter = point;
            } else {
                StartCoroutine("DisplaySleepPoint", point);
            }
            DataManager.Save();
        }
    }
    public void AddPointInMovie() {
        ulong point = Convert.ToUInt64(PlayerPrefs.GetString(PP_POINT_IN_SLEEP, "0"));
        if (point > 0) {
            PlayerPrefs.SetString(PP_POINT_IN_SLEEP, "0");
            AddPoint(point);
            DataManager.Save();
        }
    }

    public void AfterPointDisplay() {
        isAfterPointDisplay = false;
        StartCoroutine("DisplaySleepPoint", pointInSleepForAfter);
        pointInSleepForAfter = 0;
    }

    private IEnumerator DisplaySleepPoint(ulong point) {
        SoundManager.SeOut(SeDataIndex.POINT_LARGE);
        // Five on/off blinks of 0.25 s each, about 2.5 seconds in total.
        for (int i = 0; i < 5; i++) {
            sleepPointTx.text = "+" + PointFormatter.N0(point);
            yield return new WaitForSeconds(0.25f);
            sleepPointTx.text = string.Empty;
            yield return new WaitForSeconds(0.25f);
        }
    }

    void Update() {
        timeElapsed += Time.deltaTime;
        // Only whole points are added, and the time they stand for is removed, so the remainder
        // carries over. Example: autoPoint 23 and timeElapsed 0.05 give 1.15, so 1 point is added
        // and about 0.0435 s is removed. When autoPoint is 0 the product never reaches 1, so no
        // division by zero happens.
        if (timeElapsed * autoPoint >= 1) {
            ulong addPoint = (ulong)(autoPoint * timeElapsed);
            AddPoint(addPoint);
            timeElapsed -= (float)addPoint / autoPoint;
        }

        //UIを更新する
        pointTx.text = PointFormatter.N0_Num(currentPoint);
        unitTx.text = PointFormatter.N0_Unit(currentPoint) + "pt";

        //creditCoinを更新
        creditCoinTimeElapsed += Time.deltaTime;
        if (creditCoinTimeElapsed > 1) {
            // Whole seconds are added and the fraction is dropped: 1.02 s counts as 1 second and
            // the 0.02 is lost.
            passSecondsCreateCreditCoin += (int)creditCoinTimeElapsed;
            creditCoinTimeElapsed = 0;
        }
    }

    public void UpdateCreditTx() {
        creditTx.text = DataManager.GetCredit().ToString("N0");
    }

    /// <summary>現在ポイントを追加し、アップデートする</summary>
    public void AddPoint(ulong value) {
        currentPoint += value;
        AchivementManager.pointInGame += value;
    }
    public void AddPointWithCombo(ulong value) {
        ulong nextValue = RiderComboManager.CalValueByComboLevel(value);
        if (SingletonMonoBehaviour<Rider>.Instance.isPointBoost) {
            nextValue *= 2;
        }
        AddPoint(nextValue);
        if (Camera.main != null) {
            GameObject txObj = (GameObject)Instantiate(inGameTx);
            txObj.transform.SetParent(pointUI.transform);
            // Base scale is 0.3; point boost, combo level 2, hitCombo 2 (x1.2) and hitCombo 3
            // (x1.5) stack. For example boost with level 2 and hitCombo 3 gives 0.3*1.2*1.2*1.5 =
            // 0.648.
            float pointScaleCorection = 0.5f * 0.6f * (SingletonMonoBehaviour<Rider>.Instance.isPointBoost ? 1.2f : 1f);
            pointScaleCorection *= (RiderComboManager.level == 2) ? 1.2f : 1f;

            Text tx = txObj.GetComponent<Text>();
            if (RiderComboManager.hitCombo == 1) {
                tx.color = Color.yellow;
            } else if (RiderComboManager.hitCombo == 2) {
                tx.color = Color.red;
                pointScaleCorection *= 1.2f;
            } else if (RiderComboManager.hitCombo == 3) {
                tx.color = new Color(1, 0, 0.9f);
                pointScaleCorection *= 1.5f;
            }

            txObj.transform.localScale = new Vector3(pointScaleCorection, pointScaleCorection, 1);
            tx.text = "+" + PointFormatter.N2(nextValue);
            RectTransform pointUIRec = pointUI.GetComponent<RectTransform>();
            Vector3 nextPos = Camera.main.WorldToViewportPoint(SingletonMonoBehaviour<Rider>.Instance.gameObject.transform.localPosition);
            // Maps the rider's viewport position (0..1) to coordinates centred on pointUI:
            // viewport x 0.5 becomes 0, and x 0 becomes minus half the width.
            txObj.GetComponent<PointTextInGame>().SetPosAndStartAnimation(new Vector3(nextPos.x * pointUIRec.sizeDelta.x - pointUIRec.sizeDelta.x * 0.5f, nextPos.y * pointUIRec.sizeDelta.y - pointUIRec.sizeDelta.y * 0.5f));
        }
    }

    /// <summary>現在ポイントを差し引き、アップデートする</summary>
    public void CutPoint(ulong value) {
        // currentPoint is unsigned, so callers are expected to pass no more than the current
        // total.
        currentPoint -= value;
    }

    public void UpdateUI() {
        //UIの表示/非表示変更
        switch (SingletonMonoBehaviour<AppManager>.Instance.sequence) {
            case AppManager.SEQUENCE.INIT:
            case AppManager.SEQUENCE.TITLE:
            case AppManager.SEQUENCE.SPLASH:
                pointUI.SetActive(false);
                break;
            default:
                pointUI.SetActive(true);
                break;
        }

        //ふわふわするポイントを削除する
        GameObject[] destLists = GameObject.FindGameObjectsWithTag("ScrollPointInGame");
        foreach (GameObject g in destLists) {
            Destroy(g);
        }
    }
    public void UpdateAutoPoint() {
        autoPoint = ItemManager.CalAutoPointFromOwnCards();
        // Recomputes the per-second rate from owned cards, so it reflects only counts already
        // loaded by ItemManager.InitCardsSum.
        ItemInformation.Init();
    }

    /// <summary>クレジット購入ポップアップを表示する</summary>
    public void ClickBuyCreditBtn() {
        if (SingletonMonoBehaviour<AppManager>.Instance.market == AppManager.MARKET.SMART_PASS) {
            return;
        }
        SoundManager.ClickBtn();
        PopUpManager.BuyItemPopUp();
    }

    public void AddCoinSE(int i) {
        StartCoroutine("SoundCoinSE", i);
    }
    private IEnumerator SoundCoinSE(int i) {
        // Purchase index i gives i*10 steps; each step adds coins[i-1]/count. Example: i = 2 gives
        // 20 steps. Index 0 gives one step of 1 coin.
        int count = i * 10;
        int turnUpCoin;
        if (count == 0) {
            count = 1;
            turnUpCoin = 1;
        } else {
            turnUpCoin = Mathf.FloorToInt (BuyItemPopUp.coins[i - 1] / count);
        }

        // Counts up from the number currently shown (commas removed), and the final UpdateCreditTx
        // replaces it with the real credit, which covers any rounding in the steps.
        int currentCoin = int.Parse(creditTx.text.Replace(",", string.Empty));
        while (count > 0) {
            yield return new WaitForSeconds(0.03f);
            SoundManager.SeOut (SeDataIndex.POINT_SMALL);
            currentCoin += turnUpCoin;
            creditTx.text = currentCoin.ToString("N0");
            count--;
        }
        UpdateCreditTx();
    }
}
