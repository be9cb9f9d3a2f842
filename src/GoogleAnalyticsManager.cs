/*
 * Wraps the GoogleAnalyticsV4 component passed to SetAnalytics, which must run before any other
 * call here. Each method writes a console line and forwards a screen or event hit. LogScene stores
 * the scene name, and LogPopUp puts it in front of popup paths. Named event helpers all go through
 * LogEvent.
 */
using UnityEngine;

public class GoogleAnalyticsManager
{
	private static GoogleAnalyticsV4 analytics;
	private static string sceneURL;
	
	public static void SetAnalytics( GoogleAnalyticsV4 googleAnalytics)
	{
		analytics = googleAnalytics;
	}
	
	public static void LogScene( string _sceneURL )
	{
		sceneURL = _sceneURL;
		
		Debug.Log("Log:/" + sceneURL);
		
		// Screen paths look like "/Title".
		analytics.LogScreen("/" + sceneURL);
		
	}
	
	public static void LogPopUp( string popUpURL )
	{
		Debug.Log("Log:/" + sceneURL + "/" + popUpURL);
		// A popup named Result on the Game scene logs as "/Game/Result".
		analytics.LogScreen("/" + sceneURL + "/" + popUpURL);
	}
    
    public static void LogWebPage( string url )
    {
        Debug.Log("Web:" + url);
        // The URL is sent as given, with no leading slash added.
        analytics.LogScreen(url);
    }
	
	//ガチャ
	public static void LogPlayGatya( string gatyaType )
	{
		LogEvent( "Gatya", "Played By " + gatyaType );
	}
	
	public static void LogGatyaResult( int cardId )
	{
		LogEvent( "Gatya", "Result", cardId.ToString());
	}
	
	//アイテム購入
	public static void LogSelectItem( string itemName )
	{
		// The label is itemURI with the item name appended.
		LogEvent( "Item", "Select", BuyItemPopUp.itemURI + itemName);
	}
	
	public static void LogPurchasedItem( string itemName )
	{
		LogEvent( "Item", "Purchased", BuyItemPopUp.itemURI + itemName);
	}
	
	//シェア
	public static void LogShareEvent()
	{
		LogEvent( "SNS", "Share" );
	}
	
	//動画視聴
	public static void LogSelectWatchAdMovie( string rewardType )
	{
		LogEvent( "Ad", "Select Movie", rewardType );
	}
	
    public static void LogNotSelectAdMovie( string rewardType)
    {
        LogEvent( "Ad", "Not Select Movie", rewardType);
    }
    
    
	/**************************/
	/******共通のメソッド*******/
	/**************************/
	
	public static void LogEvent( string category, string action, string label = "", long value = 0 )
	{
		// When label or value are omitted, they are sent as an empty string and 0.
		Debug.Log(category + "/" + action + "/" + label + "/" + value);
		analytics.LogEvent( category, action, label, value);
	}
}
