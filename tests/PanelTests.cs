/*
 * Drives each main-menu panel from a home screen with the new-user popup closed. It checks the
 * dumped UI text and what was written to HB_Data.json and GameData.json under the persistent data
 * path. Most panels pause the game with timeScale 0 while open and set it back to 1 on close, so
 * nearly every test checks both. LY_AD steers the fake ads: null lets an ad finish, "early" closes
 * it before the reward, and each opened ad is logged to stdout for counting.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using proCarMaker;
using proCommon;
using UnityEngine;
using Xunit;

public class PanelTests
{
    // 开局并关掉新人红包，主界面在前
    public static HB_JsonData Home(string ad = null)
    {
        Fresh.Game(ad);
        Fresh.Click("PanelNewUser/obtainUI/btnClose");
        return HB_DataManager.Instance.data;
    }

    /// <summary>
    /// The files are read back from disk rather than from HB_DataManager's memory, so the asserts
    /// prove each change was saved.
    /// </summary>
    public static HB_JsonData Saved() =>
        LitJson.JsonMapper.ToObject<HB_JsonData>(File.ReadAllText(Path.Combine(Application.persistentDataPath, "HB_Data.json")));

    public static GameData SavedGame() =>
        LitJson.JsonMapper.ToObject<GameData>(File.ReadAllText(Path.Combine(Application.persistentDataPath, "GameData.json")));

    /// <summary>
    /// Can be changed in the middle of a test; the next ad call reads the new mode.
    /// </summary>
    static void Ad(string mode) => System.Environment.SetEnvironmentVariable("LY_AD", mode);

    /// <summary>
    /// Returns the first capture group of every match in the screen dump, in screen order.
    /// </summary>
    static string[] All(string pattern) =>
        Regex.Matches(Fresh.Screen(), pattern).Select(m => m.Groups[1].Value).ToArray();

    [Fact]
    public void NewUserBonusAddsTwentyProgress()
    {
        // A brand-new save opens the new-user popup, which pauses the game at once.
        Fresh.Game();
        Assert.Equal(0f, Time.timeScale);
        Fresh.Click("PanelNewUser/obtainUI/btnOpen");
        Assert.Contains("CurTxt \"+20.00%\"", Fresh.Screen());
        Fresh.Click("PanelNewUser/Show/btnSure");
        Assert.DoesNotContain("PanelNewUser", Fresh.Screen());
        Assert.Equal(1f, Time.timeScale);
        // The +20% shown is stored as TotleRedMoney 20, and the user no longer counts as new.
        Assert.Equal(20, Saved().TotleRedMoney);
        Assert.False(Saved().isNewUser);
    }

    [Fact]
    public void ShopListsItsCarsAndPausesTimeUntilClosed()
    {
        Home();
        Fresh.Click("PanelMain/BtnShop");
        // 18 entries, listed from the highest index down to 1.
        Assert.Equal(Enumerable.Range(1, 18).Reverse().Select(i => "植物" + i), All("txtName \"(.*)\""));
        // A second of engine time passes and the shop still holds timeScale at 0.
        Fresh.Wait(1);
        Assert.Equal(0f, Time.timeScale);
        Fresh.Click("PanelShop/window/btnClose");
        Assert.DoesNotContain("PanelShop", Fresh.Screen());
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void SettingsSwitchMusicAndEffectsAndTheSwitchesPersist()
    {
        Home();
        Fresh.Click("PanelMain/BtnSetting");
        Assert.Contains("on \"音乐：开\"", Fresh.Screen());
        Assert.Equal(0f, Time.timeScale);
        Fresh.Click("btnYinYue");
        Fresh.Click("btnYinXiao");
        Assert.Contains("off \"音乐：关\"", Fresh.Screen());
        Assert.Contains("off \"音效：关\"", Fresh.Screen());
        Assert.False(StartScene.Main.m_auBG.isPlaying);
        Fresh.Click("PanelSetting/bg/btnClose");
        Assert.DoesNotContain("PanelSetting", Fresh.Screen());
        Assert.Equal(1f, Time.timeScale);

        // Rebuilding without Fresh.Start keeps the same save folder and prefs, so both switches
        // must load as off.
        EngineHost.Reset();
        StartScene.Build();
        Fresh.Wait(0.1f);
        Fresh.Click("PanelMain/BtnSetting");
        Assert.Contains("off \"音乐：关\"", Fresh.Screen());
        Assert.Contains("off \"音效：关\"", Fresh.Screen());
        Fresh.Click("btnYinYue");
        Assert.Contains("on \"音乐：开\"", Fresh.Screen());
        Assert.True(StartScene.Main.m_auBG.isPlaying);
    }

    [Fact]
    public void SignInByAdMarksTheDayStampsTheDateAndRefusesASecondSign()
    {
        Home();
        Fresh.Click("PanelMain/BtnSign");
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("currentImg \"今日\"", Fresh.Screen());
        Fresh.Click("signBtn");
        Assert.Contains("[LyAds] openAd welfare", Fresh.Out.ToString());
        Assert.DoesNotContain("PanelSign", Fresh.Screen());
        Assert.Equal(1f, Time.timeScale);
        // The sign date is stored as today's local date in yyyy-MM-dd form, and NeedSignIndex
        // moves on to 2.
        Assert.Equal(System.DateTime.Now.ToString("yyyy-MM-dd"), Saved().signDate);
        Assert.Equal(2, Saved().NeedSignIndex);
        Fresh.Click("PanelMain/BtnSign");
        // Reopened the same day, the entry shows as signed and the today marker is gone.
        Assert.Equal(new[] { "已签到" }, All("getImg \"(.*)\""));
        Assert.DoesNotContain("今日", Fresh.Screen());
        // Click returns false because signBtn is no longer clickable after signing.
        Assert.False(Fresh.Click("signBtn"));
        Fresh.Click("PanelSign/bg/closeBtn");
        Assert.DoesNotContain("PanelSign", Fresh.Screen());
    }

    [Fact]
    public void ATaskMadeClaimableBySigningInShowsTheMainHintAtOnce()
    {
        Home();
        Assert.DoesNotContain("TaskHint", Fresh.Screen());
        Fresh.Click("PanelMain/BtnSign");
        Fresh.Click("signBtn");
        // The hint appears on the main panel straight after signing, without reopening anything.
        Assert.Contains("TaskHint", Fresh.Screen());
    }

    [Fact]
    public void TasksShowProgressAndAClaimableTaskIsClaimedByAd()
    {
        Home();
        Fresh.Click("PanelMain/BtnSign");
        Fresh.Click("signBtn");
        // Adds one unit of progress to task 1, which then shows 1/5.
        HB_DataManager.Instance.UpdateDailyTaskData(1);
        Fresh.Click("PanelMain/BtnTask");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(new[] { "0/5", "1/5", "0/30" }, All("text \"(\\d+/\\d+)\"").Take(3));
        // 1 of 5 gives the fill value 0.20.
        Assert.Contains("fill fill=0.20", Fresh.Screen());
        Assert.Contains("TaskHint", Fresh.Screen());
        // Task 1 is incomplete, so its get button cannot be clicked.
        Assert.False(Fresh.Click("taskItem1/btn/btnGet"));
        // Task 6 became claimable through the sign-in; claiming it opens a video ad.
        Fresh.Click("taskItem6/btn/btnGet");
        Assert.Contains("[LyAds] openAd video", Fresh.Out.ToString());
        Assert.Equal(new[] { "已领取" }, All("alreadyGet \"(.*)\""));
        // The claimed task's entry becomes 2 and 4 is added to TotleRedMoney. No other task is
        // claimable, so the hint goes away.
        Assert.Equal(2, Saved().tasks[6]);
        Assert.Equal(4, Saved().TotleRedMoney);
        Assert.DoesNotContain("TaskHint", Fresh.Screen());
        Fresh.Click("PanelTask/Bg/btnClose");
        Assert.DoesNotContain("PanelTask", Fresh.Screen());
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void WithdrawShowsConditionsAndAddsGridsFreeThenByAdUntilTheDaysChancesAreUsed()
    {
        Home();
        Fresh.Click("PanelMain/BtnWithdraw");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(new[] { "达到5级(1/5)", "累积提现1次(0/1)", "累积提现2次(0/2)", "累积提现3次(0/3)", "累积提现4次(0/4)", "累积提现5次(0/5)" },
            All("taskTxt \"(.*)\"").Take(6));
        // The first three grids are free and open no welfare ad. Each one adds 0.10 to the slider,
        // giving 0.30.
        for (int i = 0; i < 3; i++) Fresh.Click("btnAdd");
        Assert.DoesNotContain("openAd welfare", Fresh.Out.ToString());
        Assert.Contains("sld fill=0.30", Fresh.Screen());
        Assert.Contains("video \"看视频\"", Fresh.Screen());
        // An ad closed early adds nothing, and the next click still works.
        Ad("early");
        Fresh.Click("btnAdd");
        Assert.True(Fresh.Click("btnAdd"));
        Ad(null);
        for (int i = 0; i < 10; i++) Fresh.Click("btnAdd");
        // 12 welfare ads: the one closed early, the one at the next click and the ten from the
        // loop.
        Assert.Equal(12, Regex.Matches(Fresh.Out.ToString(), "openAd welfare").Count);
        Assert.Contains("Text \"¥5.00\"", Fresh.Screen());
        Assert.Contains("sld fill=0.30", Fresh.Screen());
        // The day's chances are down to 0, so the next click only shows the used-up toast.
        Assert.Equal(0, Saved().AddGridChance);
        Fresh.Click("btnAdd");
        Assert.Contains("showToast 今日加格子次数已用完", Fresh.Out.ToString());
        // The saved entry at task index 4 reads 1 after these adds.
        Assert.Equal(1, Saved().tasks[4]);
        Fresh.Click("PanelWithdraw/Bg/btnClose");
        Assert.DoesNotContain("PanelWithdraw", Fresh.Screen());
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void RedBoxOpensFreeIntoATripleRedEnvelopeAndItsTipClosesBack()
    {
        Home();
        Fresh.Click("PanelMain/BtnRedBox");
        // The tip panel hides boxNormal while it is open, and closing it shows boxNormal again.
        Fresh.Click("btnTip");
        Assert.Contains("PanelBoxTip", Fresh.Screen());
        Assert.DoesNotContain("boxNormal", Fresh.Screen());
        Fresh.Click("PanelBoxTip/btnClose");
        Assert.DoesNotContain("PanelBoxTip", Fresh.Screen());
        Assert.Contains("boxNormal", Fresh.Screen());

        // The free open shows its red envelope after a second and offers the triple button.
        Fresh.Click("btnFree");
        Fresh.Wait(1);
        Assert.Contains("PanelRedEnvelope", Fresh.Screen());
        Assert.Contains("BtnTriple", Fresh.Screen());
        // Opening for free uses one count, leaving 2, which the free button shows after the
        // envelope closes.
        Assert.Equal(2, Saved().freeCountByBox);
        // The percent shown on the envelope is the amount saved.
        Assert.Equal(double.Parse(All("Cur \"\\+(.*)%\"")[0]), Saved().TotleRedMoney, 0.01);
        Fresh.Click("BtnSure");
        Assert.DoesNotContain("PanelRedEnvelope", Fresh.Screen());
        Assert.Contains("btnFree \"免费开启\"\n          Text \"2\"", Fresh.Screen());
        Fresh.Click("PanelRedBox/panelBox/btnClose");
        Assert.DoesNotContain("PanelRedBox", Fresh.Screen());
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void RedBoxOpensByAdForCashAndProgressAndTriplesOnce()
    {
        Home();
        Fresh.Click("PanelMain/BtnRedBox");
        Ad("early");
        // The ad closed early opens nothing; the second click with a finished ad opens the box.
        Fresh.Click("btnOpen");
        Ad(null);
        Assert.True(Fresh.Click("btnOpen"));
        Assert.Equal(0f, Time.timeScale);
        Assert.DoesNotContain("panelPrize", Fresh.Screen());
        // The prize panel only appears after 3 s of engine time, even though the game is paused.
        Fresh.Wait(3);
        var cash = double.Parse(All("img1\n +Text \"(.*)元\"")[0]);
        var progress = double.Parse(All("img2\n +Text \"\\+(.*)%\"")[0]);
        // The cash prize lies between 0.1 and 0.4, and the day's box count is stored as 9 after
        // this open.
        Assert.InRange(cash, 0.1, 0.4);
        Assert.Equal(9, Saved().dayBoxCount);
        Assert.Equal(progress, Saved().TotleRedMoney, 0.01);
        Ad("early");
        // The triple is also refused when the ad closes early, and works on the next click.
        Fresh.Click("btnTriple");
        Ad(null);
        Assert.True(Fresh.Click("btnTriple"));
        var tripled = double.Parse(All("img1\n +Text \"(.*)元\"")[0]);
        // Cash and progress are both multiplied by 3, within the tolerance of the shown two
        // decimals. The saved cash total equals the tripled cash.
        Assert.Equal(cash * 3, tripled, 0.03);
        Assert.Equal(tripled, Saved().cashCountByBox, 0.01);
        Assert.Equal(progress * 3, double.Parse(All("img2\n +Text \"\\+(.*)%\"")[0]), 0.03);
        Assert.Equal(progress * 3, Saved().TotleRedMoney, 0.03);
        // Triple can be used only once per prize.
        Assert.False(Fresh.Click("btnTriple"));
        Fresh.Click("panelPrize/btnGet");
        Assert.DoesNotContain("PanelRedBox", Fresh.Screen());
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void SkinPanelAddsFiveHundredGoldByAdAndTheMainPanelShowsIt()
    {
        Home();
        Fresh.Click("PanelMain/BtnSkin");
        // Before the ad, the skin is locked behind 500 gold.
        Assert.Contains("lock \"500金币解锁\"", Fresh.Screen());
        Fresh.Click("btnADAdd");
        // The main panel and the skin panel both show the new 500.
        Assert.Equal(new[] { "500", "500" }, All("txtGold \"(.*)\""));
        Assert.DoesNotContain("500金币解锁", Fresh.Screen());
        Assert.Equal(500, SavedGame().golds);
        Fresh.Click("btnBack");
        Assert.DoesNotContain("PanelSkin", Fresh.Screen());
    }

    [Fact]
    public void CoinPopupPaysFiftyTimesBasicCoinsByAd()
    {
        Home();
        Fresh.Click("PanelMain/BtnGetCoin");
        // The popup offers 500 coins and pauses the game.
        Assert.Contains("txtCoins \"500\"", Fresh.Screen());
        Assert.Equal(0f, Time.timeScale);
        Fresh.Click("PanelGetCoin/bg/btnGet");
        Assert.DoesNotContain("PanelGetCoin", Fresh.Screen());
        // coinsCount is saved as a string, so the check compares it with "500".
        Assert.Equal("500", SavedGame().coinsCount);
        Assert.Equal(1f, Time.timeScale);
    }
}
