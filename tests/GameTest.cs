using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game from AppManager on an empty data folder and a fresh
/// engine, through host/'s scenes, and fails when a script throws.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter Log = new StringWriter();
    private readonly CultureInfo culture = CultureInfo.CurrentCulture;
    protected readonly string Data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected void Start(AppManager.MARKET market = AppManager.MARKET.OPEN_MARKET)
    {
        // Numbers read as the game writes them with N0 (1,000), whatever the machine's culture.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Out = Log;
        RiderComboManager.Init();
        RiderComboManager.ClearHitCombo();
        Host.Start(market, Data);
    }

    /// <summary>Leaves the PlayerPrefs a previous start would have saved (ints, or strings).</summary>
    protected void Saved(params (string key, object value)[] prefs)
    {
        Engine.Reset(Data);
        foreach (var (key, value) in prefs)
            if (value is int i) PlayerPrefs.SetInt(key, i); else PlayerPrefs.SetString(key, (string)value);
        PlayerPrefs.Save();
    }

    /// <summary>From the start through the splash and the title into the game.</summary>
    protected void ToGame(AppManager.MARKET market = AppManager.MARKET.OPEN_MARKET)
    {
        Start(market);
        IntoGame();
    }

    /// <summary>From the splash through the title into the game.</summary>
    protected void IntoGame()
    {
        Host.Wait(7);
        Host.Click("TitleManager.ClickStartBtn");
        Host.Wait(0.2);
    }

    protected void CloseTutorials()
    {
        while (Host.Click("TutorialPopUp.ClickClose")) { }
    }

    /// <summary>A prefab laid on the current course at an offset from the rider.</summary>
    protected static GameObject Place(string prefab, float dx, float dy)
    {
        var go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefab/Game/" + prefab));
        go.transform.SetParent(CourseManager.Instance.GetCurrentCourse());
        go.transform.position = Rider.Instance.transform.position + new Vector3(dx, dy);
        return go;
    }

    /// <summary>Plays the store's part in a completed purchase, which its stand-in never makes:
    /// the product of the store the game initialised goes to the game's ProcessPurchase.</summary>
    protected static void Bought(int item)
    {
        var store = (IStoreController)typeof(AppPurchaseManager).GetField("m_Controller", BindingFlags.Instance | BindingFlags.NonPublic)
            .GetValue(AppPurchaseManager.Instance);
        AppPurchaseManager.Instance.ProcessPurchase(new PurchaseEventArgs(store.products.all[item]));
    }

    protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

    public void Dispose()
    {
        Engine.Out = Console.Out;
        CultureInfo.CurrentCulture = culture;
        Exception[] thrown = Engine.Exceptions.ToArray();
        if (Directory.Exists(Data)) Directory.Delete(Data, true);
        Assert.Empty(thrown);
    }
}
