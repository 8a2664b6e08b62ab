/*
 * Plays whole rounds from the start scene. Each test accepts the protocol, presses start, then
 * advances engine time and clicks UI paths. It checks the map clone under m_tranBg, the round
 * state in GameCtrl and MainManager, and the panels in the screen dump. TimeOver waits out the
 * 60-second round and can press back into the settlement panel, so most tests chain their checks
 * around it.
 */
using System.Text.RegularExpressions;
using proCarMaker;
using UnityEngine;
using Xunit;

public class GameTests
{
    static GameCtrl Round => GameCtrl.Instance;
    /// <summary>
    /// Null when no map is loaded, as after btnHome, which SettlementHomeLeavesTheStage relies on.
    /// </summary>
    static Transform Map => StartScene.Main.m_tranBg.childCount > 0 ? StartScene.Main.m_tranBg.GetChild(0) : null;

    static void CarAt(float x, float z)
    {
        // Cars rest at height 0.5, so only x and z really vary; the 0.05 tolerance absorbs small
        // float drift after a move.
        var p = Map.Find("Car_0").position;
        Assert.True(Vector3.Distance(p, new Vector3(x, 0.5f, z)) < 0.05f, p.ToString());
    }

    static void Start(string ad = null)
    {
        Fresh.Game(ad);
        Fresh.Click("PanelMain/BtnStart");
    }

    /// <summary>
    /// The 60 s default is exactly the round length, so with no time added the panel must be up
    /// after this wait.
    /// </summary>
    static void TimeOver(bool settle = false, float wait = 60)
    {
        Fresh.Wait(wait);
        Assert.Contains("PanelTimeOver", Fresh.Screen());
        if (settle) Fresh.Click("btnBack");
    }

    [Fact]
    public void StartButtonLoadsStageOneAndStartsTheRound()
    {
        Start();
        Assert.Equal("Lv_1(Clone)", Map.name);
        Assert.Equal(GameState.Runtime, MainManager.Instance.State);
        Assert.True(Round.isPlaying);
        Assert.Equal(4, Round.AllPlayerList.Count);
        Assert.All(Round.AllPlayerList, p => Assert.Single(p.GetComponent<PlayerBase>().peopleList));
        // Opening any window-level panel switches MainManager to Stop, and closing it must switch
        // back to Runtime.
        UIManager.Instance.ShowPanel<PanelRedEnvelope>(panelLevel.Window);
        Assert.Equal(GameState.Stop, MainManager.Instance.State);
        Fresh.Click("obtainUI/closeBtn");
        Assert.Equal(GameState.Runtime, MainManager.Instance.State);
    }

    [Fact]
    public void DragFromACarMovesItToTheGroundPointOtherDragsMoveNothing()
    {
        Start();
        // This drag starts at (100,100), away from any car, so Car_0 stays at its start point
        // (-3,0).
        EngineHost.Drag(new Vector2(100, 100), new Vector2(540, 567));
        CarAt(-3, 0);
        // This drag starts on the car but ends at screen y 1900, and the car still does not move.
        EngineHost.Drag(new Vector2(322, 1007), new Vector2(540, 1900));
        CarAt(-3, 0);
        // The same start on the car, ending at (540,567), moves Car_0 to ground point (0,-6).
        EngineHost.Drag(new Vector2(322, 1007), new Vector2(540, 567));
        CarAt(0, -6);
    }

    [Fact]
    public void RoundCountsDownToTimeOverWhoseAdAddsThirtySeconds()
    {
        Start();
        // At 59.5 s the panel must still be absent, and it must appear at exactly 60 s. This pins
        // the round length without an off-by-one frame.
        Fresh.Wait(59.5f);
        Assert.DoesNotContain("PanelTimeOver", Fresh.Screen());
        Fresh.Wait(0.5f);
        Assert.Contains("PanelTimeOver", Fresh.Screen());
        Assert.Contains("openExpressAd express 833 266 83 555", Fresh.Out.ToString());
        // The time-over panel freezes the game by setting timeScale to 0.
        Assert.Equal(0, Time.timeScale);
        Fresh.Click("btnADAddTime");
        Assert.DoesNotContain("PanelTimeOver", Fresh.Screen());
        // A successful ad adds 30 s. At 29.5 s there is still no panel, and 0.5 s later the round
        // ends again.
        Fresh.Wait(29.5f);
        Assert.DoesNotContain("PanelTimeOver", Fresh.Screen());
        TimeOver(wait: 0.5f);
    }

    [Fact]
    public void TimeOverAdMissingOrClosedEarlyAddsNoTime()
    {
        // Both ad modes fail. "none" also logs the no-video message, while "early" logs nothing;
        // in both the panel stays and AllTime stays 0.
        foreach (var ad in new[] { "none", "early" })
        {
            Start(ad);
            TimeOver();
            Fresh.Click("btnADAddTime");
            Assert.Contains("PanelTimeOver", Fresh.Screen());
            Assert.Equal(0, Round.AllTime);
            Assert.Equal(ad == "none", Fresh.Out.ToString().Contains("暂无视频广告"));
        }
    }

    [Fact]
    public void TimeOverBackOpensTheSettlement()
    {
        Start();
        TimeOver(true);
        Assert.DoesNotContain("PanelTimeOver", Fresh.Screen());
        Assert.Contains("PanelJieSuan", Fresh.Screen());
    }

    [Fact]
    public void SettlementNextGoesToStageTwoAndAfterTheLastBackToOne()
    {
        Start();
        // Next cycles through the stages 2, 3 and then back to 1.
        foreach (var lv in new[] { 2, 3, 1 })
        {
            TimeOver(true);
            Fresh.Click("btnNext");
            Assert.Equal($"Lv_{lv}(Clone)", Map.name);
            Assert.DoesNotContain("PanelJieSuan", Fresh.Screen());
            // A single child under m_tranBg shows that the old map was removed rather than
            // stacked.
            Assert.Equal(1, StartScene.Main.m_tranBg.childCount);
        }
        TimeOver();
    }

    [Fact]
    public void SettlementRestartReloadsTheStage()
    {
        Start();
        // The car is first moved to (0,-6), so the later CarAt(-3,0) proves the stage was rebuilt
        // rather than resumed.
        EngineHost.Drag(new Vector2(322, 1007), new Vector2(540, 567));
        TimeOver(true);
        Fresh.Click("btnRestart");
        Assert.Equal("Lv_1(Clone)", Map.name);
        CarAt(-3, 0);
        TimeOver();
    }

    [Fact]
    public void SettlementHomeLeavesTheStage()
    {
        Start();
        TimeOver(true);
        Fresh.Click("btnHome");
        Assert.Null(Map);
        Assert.Equal(GameState.Stop, MainManager.Instance.State);
        // After leaving with btnHome the state is Stop, so 61 s pass without the round clock
        // firing a time-over.
        Fresh.Wait(61);
        Assert.DoesNotContain("PanelTimeOver", Fresh.Screen());
        Assert.Contains("PanelMain", Fresh.Screen());
    }

    [Fact]
    public void UITextBtn1StartsANewRound()
    {
        Start();
        // btn1 pressed halfway through gives a full new 60 s round: no panel at 59.5 s, a panel at
        // 60 s.
        Fresh.Wait(30);
        Fresh.Click("btn1");
        Fresh.Wait(59.5f);
        Assert.DoesNotContain("PanelTimeOver", Fresh.Screen());
        TimeOver(wait: 0.5f);
    }

    [Fact]
    public void UITextBtn2ResumesPlay()
    {
        Start();
        // The settings panel pauses the clock, so even 70 s of waiting cannot time out. After btn2
        // resumes play, the rest of the round runs out within the default 60 s.
        Fresh.Click("PanelMain/BtnSetting");
        Fresh.Wait(70);
        Assert.DoesNotContain("PanelTimeOver", Fresh.Screen());
        Fresh.Click("btn2");
        TimeOver();
    }

    [Fact]
    public void TimeOverShownAgainWhileOpenAddsItsListenersOnce()
    {
        Start();
        Fresh.Wait(60);
        // btn2 while the time-over panel is open lets it be shown a second time.
        Fresh.Click("btn2");
        Fresh.Wait(2);
        Fresh.Click("btnADAddTime");
        // Exactly one video ad and 30 added seconds prove the button's listener was not registered
        // twice.
        Assert.Single(Regex.Matches(Fresh.Out.ToString(), "openAd video"));
        Assert.Equal(30, Round.AllTime);
        TimeOver(true, 30);
        Fresh.Click("btnNext");
        Assert.Equal("Lv_2(Clone)", Map.name);
    }
}
