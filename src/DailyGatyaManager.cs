/*
 * Tracks whether the once-per-day free gacha is available by comparing two calendar days encoded
 * as yyyymmdd integers. One is the day of the last free draw, stored in PlayerPrefs; the other is
 * today, read from UnbiasedTime. Init must run before IsAbleDailyGatya, and DoDailyGatya records a
 * draw and saves it.
 */
using UnityEngine;

public class DailyGatyaManager
{
    // 最後に無料ガチャを行った時間
    const string PP_LAST_FREE_GATYA_DAY = "lastFreeGatyaDau";
    // 初期化用
    static int lastDidGatyaDay = 0;
    // 現在時間
    static int currentDay;

    public static void Init()
    {
        // With no stored key this yields 0, so any real day compares as later and the free draw is
        // offered.
        lastDidGatyaDay = PlayerPrefs.GetInt(PP_LAST_FREE_GATYA_DAY, 0);
        // Today is fixed here, so if the date rolls over mid-session, availability stays the same
        // until Init runs again.
        currentDay = CalCurrentDay();
    }

    /// <summary>
    /// 無料ガチャが可能かを返す(データセット後な！)
    /// </summary>
    public static bool IsAbleDailyGatya()
    {
        // Before Init both values are 0, so this returns false.
        if (lastDidGatyaDay < currentDay)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 無料ガチャを行った日時を記録すます
    /// </summary>
    public static void DoDailyGatya()
    {
        // Only the stored day is updated, not currentDay, so IsAbleDailyGatya turns false right
        // after a draw.
        lastDidGatyaDay = CalCurrentDay();
        PlayerPrefs.SetInt(PP_LAST_FREE_GATYA_DAY, lastDidGatyaDay);
        DataManager.Save();
    }

    /// <summary>
    /// 現在時刻から、今日が何日か取得する
    /// </summary>
    private static int CalCurrentDay()
    {
        System.DateTime now = UnbiasedTime.Instance.Now();
        int nowYear = now.Year;
        int nowMonth = now.Month;
        int nowDay = now.Day;
        // 月日が1ケタの場合は、02のように0をつける
        string ret = "" + nowYear + (nowMonth < 10 ? "0"+nowMonth : ""+nowMonth) + (nowDay < 10 ? "0"+nowDay : ""+nowDay);
        // 比較するためにintで返す
        return int.Parse(ret);
    }
}
