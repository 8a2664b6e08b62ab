/*
 * Gives every test a clean world. Start points GAME_DATA_PATH at a new temp folder and sets or
 * clears the ad and safe-inset switches. It then resets the engine host, nulls the game's
 * singleton fields and captures stdout in Out, which tests search afterwards. Game and Restart
 * build the start scene and run 0.1 s so its first frames settle, and Click runs the same 0.1 s
 * after each click. All of this is process-wide, so test parallelization is turned off.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Every test starts here: a fresh engine, fresh saves, the game's singletons gone, and stdout captured.
public static class Fresh
{
    public static StringWriter Out;

    public static void Start(string ad = null)
    {
        // A GUID-named folder per call means no test reads saves left by another.
        var dir = Path.Combine(Path.GetTempPath(), "gametests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
        Environment.SetEnvironmentVariable("LY_AD", ad);
        Environment.SetEnvironmentVariable("LY_SAFE_INSETS", null);
        Drop();
        Out = new StringWriter();
        Console.SetOut(Out);
    }

    // 同一存档重启：引擎与单例清空，再搭开始场景
    public static void Restart()
    {
        Drop();
        StartScene.Build();
        EngineHost.Run(0.1f);
    }

    static void Drop()
    {
        EngineHost.Reset();
        // Base types are walked too, so an inherited static instance field is cleared as well. The
        // walk stops at an open generic type, and readonly fields are left as they are.
        foreach (var type in typeof(proCarMaker.MainMono).Assembly.GetTypes())
            for (var t = type; t != null && !t.ContainsGenericParameters; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (f.Name.TrimStart('_').Equals("instance", StringComparison.OrdinalIgnoreCase) && !f.IsInitOnly)
                        f.SetValue(null, null);
    }

    // 已同意协议的启动：开始场景直接进入游戏，主界面打开
    public static void Game(string ad = null)
    {
        Start(ad);
        PlayerPrefs.SetString("IsAgreeProtocol", "true");
        StartScene.Build();
        EngineHost.Run(0.1f);
    }

    public static void Wait(float seconds) => EngineHost.Run(seconds);

    public static bool Click(string path)
    {
        var ok = EngineHost.Click(path);
        EngineHost.Run(0.1f);
        return ok;
    }

    public static string Screen() => EngineHost.Dump(StartScene.Canvas);
}
