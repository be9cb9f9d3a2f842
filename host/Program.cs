// The start: plays the engine's part for the game. It loads the Init scene, whose AppManager takes
// the game from there, runs frames at 60 a second and turns typed commands into a player's taps
// and button presses. Tests drive the same Host.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    public static int Main(string[] args)
    {
        var market = AppManager.MARKET.OPEN_MARKET;
        string data = "save";
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--market")
            {
                // The start offers the two store builds only; DEBUG is the maker's own build.
                if (args[i + 1] != "SMART_PASS" && args[i + 1] != "OPEN_MARKET")
                {
                    Console.Error.WriteLine("--market takes SMART_PASS or OPEN_MARKET, not " + args[i + 1]);
                    return 2;
                }
                market = Enum.Parse<AppManager.MARKET>(args[i + 1]);
            }
            else if (args[i] == "--data") data = args[i + 1];
        }
        Start(market, data);
        string line;
        while ((line = Console.ReadLine()) != null) Run(line);
        // The player leaves: the app goes to the background, as on a device, before it ends.
        Engine.ApplicationPause(true);
        Engine.Quit();
        return 0;
    }

    /// <summary>A fresh engine on the data folder, with the Init scene loaded.</summary>
    public static void Start(AppManager.MARKET market, string data)
    {
        Engine.Reset(Path.GetFullPath(data));
        // The game's web requests (DateTimeNist) go to the time server's stand-in on this machine.
        WebRequest.DefaultWebProxy = new WebProxy(TimeServer.Start());
        Scenes.Register(market);
        SceneManager.LoadScene("Init");
        Engine.Step();
    }

    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string arg = words.Length > 2 ? words[2] : null;
        switch (words[0])
        {
            case "wait": Wait(double.Parse(words[1])); break;
            case "tap": Tap(); break;
            case "click": Click(words[1], arg); break;
            case "sleep": Sleep(double.Parse(words[1])); break;
            case "screen": Console.Write(Screen()); break;
            default: Console.WriteLine("unknown command: " + line); break;
        }
    }

    public static void Wait(double seconds)
    {
        for (int i = (int)Math.Round(seconds * 60); i > 0; i--) Engine.Step();
    }

    /// <summary>One touch of the screen: the next frame sees it.</summary>
    public static void Tap()
    {
        Engine.Tap();
        Engine.Step();
    }

    /// <summary>Presses the button wired to Type.Method (or Type#N.Method, the Nth such
    /// component), with an int or string argument where given.</summary>
    public static bool Click(string target, string arg = null)
    {
        int dot = target.LastIndexOf('.');
        string[] typeAndIndex = target.Substring(0, dot).Split('#');
        string method = target.Substring(dot + 1);
        int index = typeAndIndex.Length > 1 ? int.Parse(typeAndIndex[1]) - 1 : 0;
        Type type = typeof(AppManager).Assembly.GetType(typeAndIndex[0]);
        bool pressed = false;
        // Looked up inside the frame, once a scene loaded by the last command is built.
        Engine.Step(() =>
        {
            MonoBehaviour[] found = type == null ? new MonoBehaviour[0]
                : UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Where(type.IsInstanceOfType).ToArray();
            if (index >= found.Length) return;
            pressed = true;
            MethodInfo m = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public);
            object[] args = m.GetParameters().Length == 0 ? null
                : new object[] { m.GetParameters()[0].ParameterType == typeof(int) ? (object)int.Parse(arg) : arg };
            try { m.Invoke(found[index], args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        });
        if (!pressed) Console.WriteLine("no active " + target.Substring(0, dot));
        return pressed;
    }

    /// <summary>The app goes to the background for the seconds given, and comes back.</summary>
    public static void Sleep(double seconds)
    {
        Engine.ApplicationPause(true);
        Engine.MoveClock(seconds);
        Engine.ApplicationPause(false);
    }

    /// <summary>What a person would read: each active Text, and the open popups.</summary>
    public static string Screen()
    {
        var sb = new StringBuilder();
        foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>()) sb.AppendLine(t.name + ": " + t.text);
        foreach (DefaultPopUp p in UnityEngine.Object.FindObjectsOfType<DefaultPopUp>()) sb.AppendLine("[popup] " + p.name);
        return sb.ToString();
    }
}
