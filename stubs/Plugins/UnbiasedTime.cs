// Stand-in for the UnbiasedTime plug-in (a clock the user cannot set back): reads the
// engine stand-in's device clock, which the host moves on while the app sleeps.
using System;

public class UnbiasedTime
{
    public static readonly UnbiasedTime Instance = new UnbiasedTime();

    public DateTime Now()
    {
        return UnityEngine.Engine.DeviceNow;
    }
}
