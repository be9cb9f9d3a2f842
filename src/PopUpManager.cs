/*
 * Opens popup prefabs loaded from Resources under "Prefab/PopUp/" and keeps a static count of open
 * popups. Every open goes through PopUp, which pauses the game in the GAME sequence, increments
 * the count and logs to Google Analytics unless told not to. CheckStageHasPop decrements the count
 * and reports whether any popups remain. Named popups are found by GameObject name, so opening one
 * replaces the earlier copy.
 */
using UnityEngine;

public class PopUpManager : MonoBehaviour {
    #region member
    private const string POPUP_DIR = "Prefab/PopUp/";
    //表示されているポップ数
    private static int popCount;
    #endregion

    public static void DefaultPopUp(string message) {
        GameObject popObj = PopUp("DefaultPopUp");
        popObj.GetComponent<DefaultPopUp>().SetMessage(message);
    }
    public static void ItemInfoPopUp() {
        PopUp("ItemInfoPopUp");
    }
    public static void TutorialPopUp(string[] messages, string url,int i = 0) {
        GameObject popObj = PopUp("TutorialPopUp", url);
        popObj.GetComponent<TutorialPopUp>().SetMessages(messages);
        if (i != 0) {
            popObj.GetComponent<TutorialPopUp>().SetSpecialMethod(i);
        }
    }
    public static void WakeUpPopUp(ulong pointInSleep, bool isOverTime) {
        if (SingletonMonoBehaviour<PointManager>.Instance.isAfterPointDisplay) {
            return;
        }
        string fileName = "WakeUpPopUp";
        bool isNone = true;
        // The SMART_PASS market gets the "_NoAd" prefab variant, and isNone goes to the panel as
        // false.
        if (SingletonMonoBehaviour<AppManager>.Instance.market == AppManager.MARKET.SMART_PASS) {
            fileName = fileName + "_NoAd";
            isNone = false;
        }

        if (GameObject.Find(fileName) != null) {
            // An existing copy is destroyed and its count given back before PopUp counts the new
            // one, so replacing a popup leaves the count unchanged.
            Destroy(GameObject.Find(fileName));
            CheckStageHasPop();
        }
        GameObject popObj = PopUp(fileName);
        popObj.name = fileName;
        popObj.GetComponent<WakeUpPopUp>().SetWakeUpPanel(pointInSleep.ToString("N0") + "pt", isOverTime, isNone);
    }
    public static void ItemPopUp(int cardId) {
        GameObject popObj = PopUp("ItemPopUp", cardId.ToString());
        popObj.GetComponent<ItemPopUp>().SetCardById(cardId);
    }
    public static void CreditCoinPopUp() {
        PopUp("CreditCoinPopUp");
    }
    public static void TempGameStopPopUp() {
        // Closes any earlier "temp" popup through its own close handler before opening a new one.
        DeleteTempGameStopPopUp();
        GameObject popObj = PopUp("TempGameStopPopUp");
        popObj.name = "temp";
    }
    public static void DeleteTempGameStopPopUp() {
        if (GameObject.Find("temp") != null) {
            GameObject.Find("temp").GetComponent<DefaultPopUp>().ClickClose();
        }
    }
    public static void BuyItemPopUp() {
        PopUp("BuyItemPopUp");
    }
    public static void EndPopUp() {
        PopUp("EndPopUp");
    }
    public static void NetConnectPopUp() {
        // Analytics logging is turned off for this popup.
        GameObject popObj = PopUp("NetConnectPopUp", "", false);
        popObj.name = "NetConnectPopUp";
    }
    public static void DeleteNetConnectPopUp() {
        if (GameObject.Find("NetConnectPopUp") != null) {
            Destroy(GameObject.Find("NetConnectPopUp"));
            CheckStageHasPop();
        }
    }

    private static GameObject PopUp(string fileName, string analytics = "", bool isGA = true) {
        if (SingletonMonoBehaviour<AppManager>.Instance.sequence == AppManager.SEQUENCE.GAME) {
            SingletonMonoBehaviour<GameManager>.Instance.PauseGame();
        }

        popCount++;
        if (isGA) {
            GoogleAnalyticsManager.LogPopUp(fileName + "/" + analytics);
        }
        // The cast gives null if the prefab is missing or is not a GameObject.
        return Instantiate(Resources.Load(POPUP_DIR + fileName)) as GameObject;
    }

    public static bool CheckStageHasPop() {
        // Decrements on every call, so each closed popup must call it exactly once to keep the
        // count right.
        popCount--;
        if (popCount > 0) {
            return true;
        }
        return false;
    }

    public static void ClearPopCount() {
        popCount = 0;
    }
}
