/*
 * Exercises the game's helper classes outside a round: number formats, the message center,
 * MonoSingleton lifetime, gold, camera tweens, config loading, audio pooling, MainManager callback
 * lists, delayed calls and picture loading. Tests that need the built scene use Fresh.Game, and
 * the rest only need the singletons Fresh.Start clears. Some click btnClose first to dismiss the
 * new-user popup. It holds timeScale at 0, which would stall scaled timers and tweens.
 */
using System;
using System.IO;
using proCarMaker;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HelperTests
{
    [Fact]
    public void NumberColGivesMinutesSecondsAndKAndMNumbers()
    {
        Fresh.Start();
        var n = NumberCol.Instance;
        // 125 s gives 2 minutes 5 seconds, "02:05". 3600 gives "60:00", so minutes are not folded
        // into hours.
        Assert.Equal("02:05 60:00", n.FenMiao(125) + " " + n.FenMiao(3600));
        // Below 1000 the number prints as it is. Each further factor of 1000 moves on through K,
        // M, B and T with two decimals: 1500 gives 1.50K, 2500000 gives 2.50M, and 1e12 gives
        // 1.00T.
        Assert.Equal("999 1.50K 2.50M", n.NumberFormat(999) + " " + n.NumberFormat(1500) + " " + n.NumberFormat(2500000));
        Assert.Equal("500.00B 1.00T", n.NumberFormat(500000000000) + " " + n.NumberFormat(1000000000000));
    }

    [Fact]
    public void MessageCenterSendsToListenersSurvivesAThrowingOneAndForgetsRemovedOnes()
    {
        Fresh.Start();
        var mc = MessageCenter.Instance;
        object got = null;
        // boom is registered first and throws. take must still receive the body, and the exception
        // is only written to stdout.
        MessageCenter.messageDelHandle take = m => got = m.Body, boom = m => throw new Exception("boom");
        mc.RegisterListener(GameType.RECYCLE, boom);
        mc.RegisterListener(GameType.RECYCLE, take);
        mc.SendMessage(GameType.RECYCLE, "body");
        Assert.Equal("body", got);
        Assert.Contains("Exception: System.Exception: boom", Fresh.Out.ToString());
        mc.RemoveListener(GameType.RECYCLE, take);
        mc.SendMessage(GameType.RECYCLE, "again");
        // UNPACK has no listeners, so this send must do nothing and must not throw.
        mc.SendMessage(GameType.UNPACK, "nobody");
        Assert.Equal("body", got);
        // Removing a listener after Clear must be harmless.
        mc.Clear();
        mc.RemoveListener(GameType.RECYCLE, take);
    }

    /// <summary>
    /// Counts how often the singleton's Init and UnInit hooks run.
    /// </summary>
    class Counted : MonoSingleton<Counted>
    {
        public int inits, unInits;
        protected override void Init() => inits++;
        protected override void UnInit() => unInits++;
    }

    [Fact]
    public void MonoSingletonInitsOnceAndADuplicateLeavesTheInstance()
    {
        Fresh.Start();
        var one = Counted.Instance;
        // A second Counted component on a new object is given one frame. Instance must stay the
        // first one, which was initialised once and never uninitialised.
        new GameObject("Copy", typeof(Counted));
        Fresh.Wait(0.1f);
        Assert.Same(one, Counted.Instance);
        Assert.Equal((1, 0), (one.inits, one.unInits));
    }

    [Fact]
    public void GoldTakesIncomeRefusesOverspendingKeepsItInPrefsAndShortensToKAndM()
    {
        Fresh.Game();
        var gh = ToolsManager.Instance.Gh;
        // 2500 comes in, and spending 3000 of it is refused and changes nothing. Spending 1000
        // leaves 1500.
        Assert.True(gh.IncomeExpensesMoney(2500));
        Assert.False(gh.IncomeExpensesMoney(-3000));
        Assert.True(gh.IncomeExpensesMoney(-1000));
        // GetStrGold shortens with one decimal ("1.5K"), unlike NumberCol's two. Amounts below
        // 1000 stay plain.
        Assert.Equal("1.5K 1000 2.5M", gh.GetStrGold() + " " + gh.CountStringGold(1000) + " " + gh.CountStringGold(2500000));
        // Restart keeps the same save folder, so reading 1500 back shows the gold was stored.
        Fresh.Restart();
        Assert.Equal(1500, ToolsManager.Instance.Gh.GetGold());
    }

    [Fact]
    public void CameraSnapsWithin03TweensFartherWithCallbackAndTweensFieldOfView()
    {
        Fresh.Game();
        Fresh.Click("btnClose");
        var cam = Camera.main;
        var ch = new CameraHandle();
        // Vector3 == in Unity compares with a small tolerance, so exact float equality is not
        // required.
        ch.SetCameraPos(new Vector3(0.2f, 20, -12));
        Assert.True(cam.transform.position == new Vector3(0.2f, 20, -12));
        bool done = false;
        // This is a 0.4 s tween: at 0.2 s the callback has not run, and by 0.5 s it has run and
        // the camera sits on the target.
        ch.AnimSetToPos(new Vector3(0, 10, 0), 0.4f, new Vector3(70, 0, 0), () => done = true);
        Fresh.Wait(0.2f);
        Assert.False(done);
        Fresh.Wait(0.3f);
        Assert.True(done && cam.transform.position == new Vector3(0, 10, 0));
        Assert.Equal(70, cam.transform.eulerAngles.x, 2);
        ch.AnimSetToPos(new Vector3(0, 12, 0), 0.4f, new Vector3(20, 0, 0));
        Fresh.Wait(0.2f);
        // A forced rotation in the middle of a tween overrides the tween's own 20 degree target,
        // so the camera ends at 50.
        ch.SetMandatoryCameraRota(new Vector3(50, 0, 0));
        Fresh.Wait(0.3f);
        Assert.Equal(50, cam.transform.eulerAngles.x, 2);
        // Halfway through the 0.4 s change the field of view lies strictly between its start and
        // 30. After the full time it is exactly 30.
        ch.SetFieldOfView(30, 0.4f);
        Fresh.Wait(0.2f);
        Assert.InRange(cam.fieldOfView, 31f, 59f);
        Fresh.Wait(0.3f);
        Assert.Equal(30, cam.fieldOfView);
    }

    [Fact]
    public void LoadDataConfigGivesAFilesBytesOrNullWithAnError()
    {
        Fresh.Start();
        var file = Path.Combine(AppContext.BaseDirectory, "Resources", "Config", "ExpConfig.json");
        // The config is read from the Resources folder next to the test binaries and must match
        // the file byte for byte.
        Assert.Equal(File.ReadAllBytes(file), ResManager.Instance.LoadDataConfig("Config/ExpConfig"));
        // A missing config returns null and logs an error naming the requested path.
        Assert.Null(ResManager.Instance.LoadDataConfig("Config/Missing"));
        Assert.Contains("Error: Cannot find data config, path: Config/Missing", Fresh.Out.ToString());
    }

    [Fact]
    public void AudioPlaysEffectsOnFreePooledSourcesNothingWhenMutedAndBackgroundMusicOnce()
    {
        Fresh.Game();
        var main = StartScene.Main;
        // Fresh.Game already started the looped background music.
        Assert.True(main.m_auBG.isPlaying && main.m_auBG.loop);
        Assert.Equal("mainBgm", main.m_auBG.clip.name);
        main.m_auBG.Stop();
        // Asking for background clip 0 again does not restart it, even after it was stopped by
        // hand.
        ToolsManager.Instance.PlayBgAudio(0);
        Assert.False(main.m_auBG.isPlaying);
        // Each effect takes the next free pooled source, so two calls fill slots 0 and 1.
        ToolsManager.Instance.PlayAudio(0);
        ToolsManager.Instance.PlayAudio(3);
        Assert.Equal("touchButton GetSkin", main.m_listAudio[0].clip.name + " " + main.m_listAudio[1].clip.name);
        Assert.True(main.m_listAudio[0].isPlaying && main.m_listAudio[1].isPlaying);
        Fresh.Wait(0.1f);
        // With the effects switch stored as "false", PlayAudio starts nothing, and no pooled
        // source is left playing.
        PlayerPrefs.SetString("FMouseSwitch", "false");
        ToolsManager.Instance.PlayAudio(3);
        Assert.DoesNotContain(main.m_listAudio, a => a.isPlaying);
    }

    [Fact]
    public void MainManagerRunsUpdateOneSecondAndSwitchCallbacksUntilUnregistered()
    {
        Fresh.Game();
        Fresh.Click("btnClose");
        var mm = MainManager.Instance;
        int frames = 0, seconds = 0;
        bool? on = null;
        Action frame = () => frames++, second = () => seconds++;
        Action<bool> sw = b => on = b;
        // frame is registered twice but counts 50 in one second of 0.02 s frames, so it runs only
        // once per frame.
        mm.RegisterUpdate(frame);
        mm.RegisterUpdate(frame);
        mm.RegisterOneSecond(second);
        mm.RegisterEFSwitch(sw);
        Fresh.Wait(1f);
        mm.InvokeEFSwitch(false);
        Assert.Equal((50, 1, (bool?)false), (frames, seconds, on));
        // After all three are unregistered, another second and a switch call leave every count
        // unchanged.
        mm.UnregisterUpdate(frame);
        mm.UnregisterOneSecond(second);
        mm.UnregisterEFSwitch(sw);
        Fresh.Wait(1f);
        mm.InvokeEFSwitch(true);
        Assert.Equal((50, 1, (bool?)false), (frames, seconds, on));
    }

    [Fact]
    public void DelayCallWaitsOutTheNewUserPauseAndDelayOperationDoesNot()
    {
        Fresh.Game();
        bool scaled = false, real = false;
        // DelayCall runs on scaled time, so it waits while the new-user popup holds timeScale at
        // 0. DelayOperation fires after 1 s regardless.
        ToolsManager.Instance.DelayCall(1, () => scaled = true);
        ToolsManager.Instance.DelayOperation(1, () => real = true);
        Fresh.Wait(1.1f);
        Assert.True(real);
        Assert.False(scaled);
        Fresh.Click("btnClose");
        Fresh.Wait(1f);
        Assert.True(scaled);
        // Trace: b at 0.05 s cancels a, which was due at 10 s, and c runs at 1 s. At 2 s d clears
        // every delay, so e, also due at 2 s, never runs. The result is "bcd", with no exception
        // from changing the list while it is being run.
        var dh = new DelayHandle();
        string log = "";
        strDelay a = dh.DelayCall(10, () => log += "a");
        dh.DelayCall(0.05f, () => { log += "b"; dh.RemoveAllDelay(a); });
        dh.DelayCall(1, () => log += "c");
        dh.DelayCall(2, () => { log += "d"; dh.RemoveAtAll(); });
        dh.DelayCall(2, () => log += "e");
        Fresh.Wait(3);
        Assert.Equal("bcd", log);
        Assert.DoesNotContain("Exception", Fresh.Out.ToString());
    }

    [Fact]
    public void MissingPicturesFallBackToTheDefaultAndAPresentOneIsRead()
    {
        Fresh.Game();
        // Neither picture file exists, so both images get the same fallback texture.
        var house = new GameObject("House", typeof(RawImage)).GetComponent<RawImage>();
        var win = new GameObject("Win", typeof(RawImage)).GetComponent<RawImage>();
        StartScene.Main.ReadPictrue(3, house);
        MainManager.Instance.GetWinPictrue(win);
        Fresh.Wait(0.1f);
        Assert.Equal("6666667 6666667", house.texture.name + " " + win.texture.name);
        // Just enough of a PNG header for the texture loader to read a width of 64, which the last
        // assert checks.
        var png = new byte[24];
        png[0] = 0x89; png[1] = (byte)'P'; png[2] = (byte)'N'; png[3] = (byte)'G'; png[19] = 64;
        File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "House40.jpg"), png);
        StartScene.Main.ReadPictrue(40, house);
        Fresh.Wait(0.1f);
        Assert.Equal(64, house.texture.width);
    }
}
