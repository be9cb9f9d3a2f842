using System;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    // Job 1: AppManager loads the saved state, sets up the plug-ins and opens the splash, whose
    // two fades (a tap skips a stage) end in the title.
    [Fact]
    public void StartUpOpensSplashThenTitle()
    {
        Start();
        Host.Wait(0.1);
        Assert.Equal("Splash", Engine.SceneName);
        Assert.True(Find<AppManager>().adfuri.isPreparedMovieReward());
        Host.Tap();
        Host.Tap();
        Host.Wait(0.1);
        Assert.Equal("Title", Engine.SceneName);
    }

    // Job 17: at the start AppManager keeps the time server's time (the stand-in's, from the
    // device clock) under "serverTime".
    [Fact]
    public void StartKeepsServerTime()
    {
        Start();
        long kept = long.Parse(PlayerPrefs.GetString("serverTime"));
        Assert.InRange(Engine.DeviceNow.Ticks - kept, -TimeSpan.TicksPerSecond, TimeSpan.TicksPerSecond);
    }
}
