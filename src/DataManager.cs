/*
 * Groups static save helpers. Credit is kept through EncryptedPlayerPrefs. Timers are stored as
 * tick strings in PlayerPrefs under keys the caller chooses and are read back as seconds elapsed
 * by UnbiasedTime. Save flushes points, achievements and PlayerPrefs together.
 */
using UnityEngine;
using System;

public class DataManager {
	private const string PP_SERVER_TIME = "serverTime";
	private const string PP_CREDIT = "credit";
	public static bool isLocalTimeCorrect;

	#region money
    public static void SaveCredit(int credit)
    {
		EncryptedPlayerPrefs.SaveInt(PP_CREDIT, credit);
    }

	/// <summary>
	/// Reads, adds and writes back; a negative i lowers the balance with no check.
	/// </summary>
	public static void AddCredit(int i)
	{
		int beforeC = GetCredit();
		SaveCredit(beforeC + i);
    }
    
	public static int GetCredit()
	{
		return EncryptedPlayerPrefs.LoadInt(PP_CREDIT, 0);
	}
	
	/// <summary>
	/// When credit is short, the balance stays unchanged and the failure is only logged, with no
	/// return value.
	/// </summary>
	public static void UseCredit(int useC)
	{
		int beforeC = GetCredit();
		if(beforeC < useC)
		{
            //エラー処理
            Debug.Log("Error Credit Use");
			return;
		}

		SaveCredit(beforeC - useC);
	}
    #endregion money

	public static void SetServerCurrentTime()
	{
		// DateTimeNist.Now returns DateTime.MinValue when the request fails, so the stored value
		// is then "0".
		PlayerPrefs.SetString(PP_SERVER_TIME, DateTimeNist.Now.Ticks.ToString());
	}

	public static bool CheckLocalDateTimeIsCorrect()
	{
		return true;
	}

    public static bool CheckLocalDateTimeNeedsUpdate() {
		return false;
	}

	public static void SetCurrentTime(string Key)
	{
		string currentTime = UnbiasedTime.Instance.Now().Ticks.ToString();
		// タイマーをセットする日時が入っている文字列を'Key'をキーにして保存
		PlayerPrefs.SetString(Key, currentTime);
		Debug.Log("close unbiased:" + UnbiasedTime.Instance.Now().ToString());
		Debug.Log("close normal:" + System.DateTime.Now.ToString());
	}

	/// <summary>
	/// Clears the time.
	/// </summary>
	/// <param name="Key">Key.</param>
	public static void ClearTime(string Key)
	{
		// An empty string makes GetPastSeconds(Key) return 0.
		PlayerPrefs.SetString(Key, string.Empty);
	}

	/// <summary>
	/// Example: a time saved 30 seconds ago differs from now by 300,000,000 ticks, and dividing by
	/// TicksPerSecond (10,000,000) gives 30.0.
	/// </summary>
	public static double GetPastSeconds(string Key)
	{
		string timer = PlayerPrefs.GetString(Key, string.Empty);
		if(timer == string.Empty)
		{
			return 0;
		}

		//そのままlongにすると指数表記になり、オーバーフローを起こす。
		long savedTime = System.Convert.ToInt64(timer);

		return GetPastSeconds(savedTime);
	}

	private static double GetPastSeconds(long time)
	{
		//保存されてなければ返す
		if (time == 0)
		{
			return 0;
		}

		//現在時刻で保存されていた時刻を引算
		long currentTime = UnbiasedTime.Instance.Now().Ticks;
		Debug.Log("open unbiased:" + UnbiasedTime.Instance.Now().ToString());
		// Working in double keeps the fractional seconds in the division below.
		double distance = currentTime - time;
		//秒単位でわりtyと返す
		return distance / TimeSpan.TicksPerSecond;
	}
	
	/// <summary>
	/// Points and achievements are written first, so PlayerPrefs.Save flushes their values as well.
	/// </summary>
	public static void Save()
    {
		//最後にセーブした日時を取得
		SingletonMonoBehaviour<PointManager>.Instance.SavePoint();
		AchivementManager.Save();
		PlayerPrefs.Save();
    }
}
