/*
 * Reads the current time from a NIST web endpoint through a synchronous HTTP GET, each time Now is
 * read, and shows a network popup while waiting. The response's time attribute holds microseconds
 * since the Unix epoch, and it is turned into a local DateTime. A WebException, a non-OK status or
 * a FormatException leaves the result at DateTime.MinValue.
 */
using UnityEngine;
using System;
using System.Net;
using System.IO;
using System.Text.RegularExpressions;

public class DateTimeNist
{
    public static DateTime Now
    {
        get
        {
        	// The popup opens before the request and is removed near the end after success and
        	// after both caught errors.
        	PopUpManager.NetConnectPopUp();
        	Debug.Log("時間取得開始");
            DateTime dateTime = DateTime.MinValue;
            
            HttpWebRequest HttpWReq = (HttpWebRequest)WebRequest.Create("http://nist.time.gov/actualtime.cgi");
            
            // HTTPメソッド(POST/GET)
            HttpWReq.Method = "GET";

        	// 相手先から受け取るデータの形式
            HttpWReq.Accept = "text/html, application/xhtml+xml, */*";
            
            // ブラウザとして認識される文字
            HttpWReq.UserAgent = "Mozilla/5.0 (compatible; MSIE 10.0; Windows NT 6.1; Trident/6.0)";
            
            // コンテンツタイプ
            HttpWReq.ContentType = "application/x-www-form-urlencoded";

            //キャッシュポリシーを作成
			HttpWReq.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.BypassCache);
			// 接続タイムアウト=5秒
			HttpWReq.Timeout = 5000; //(ミリ秒)
            
            try {
                HttpWebResponse HttpWResp = (HttpWebResponse) HttpWReq.GetResponse();
                 
                if(HttpWResp.StatusCode == HttpStatusCode.OK)
                {

					StreamReader sr = new StreamReader(HttpWResp.GetResponseStream());
					string result = sr.ReadToEnd();
					// Takes the text between `time="` and the next quote; when no match is found,
					// Value is empty and Convert.ToInt64 throws the FormatException caught below.
					string timeString = Regex.Match(result, @"(?<=\btime="")[^""]*").Value;
					// The value is microseconds, so 1,500,000,000,000,000 becomes
					// 1,500,000,000,000 milliseconds.
					double milliseconds = Convert.ToInt64(timeString) / 1000.0;

					dateTime = DateTime.UnixEpoch.AddMilliseconds(milliseconds).ToLocalTime();
                    Debug.Log( "時間取得成功" );
                    
                }
            }
            catch(WebException errres)
            {
            	//何らかのエラーが起こった時
	            if(errres.Status == WebExceptionStatus.ProtocolError)
	            {
	            	// A ProtocolError carries the server's response, so its URI and status can be
	            	// logged.
	            	HttpWebResponse ErrorResponse = (HttpWebResponse)errres.Response;
					Debug.Log("errres.ResponseUri:" + ErrorResponse.ResponseUri);
					Debug.Log(ErrorResponse.StatusCode + ":" + ErrorResponse.StatusDescription);
	            }
	            else
	            {
					Debug.Log( "errres.ResponseUri:" + errres.Message );
				}
            }
            catch(FormatException)
            {
            	//時刻の入っていない応答が返った時
				Debug.Log("時間の形式エラー");
            }
            
            PopUpManager.DeleteNetConnectPopUp();
			Debug.Log("時間取得終了");
            return dateTime;
        }
    }    
}
