/*
 * Drives the game through the Fresh helpers: Fresh.Game builds a session, Fresh.Click presses a
 * control by its path, Fresh.Out collects the logged lines and Fresh.Screen describes what is on
 * screen. Assertions compare those texts with the data objects.
 */
using System;
using System.IO;
using proCarMaker;
using proCommon;
using UnityEngine;
using Xunit;

public class StandInTests
{
    [Fact]
    public void APanelOpensItsAdAndItsCloseClosesTheBanners()
    {
        Fresh.Game();
        // Clearing the captured output first leaves only the click's own log line, so the exact
        // Equal can hold.
        Fresh.Out.GetStringBuilder().Clear();
        Fresh.Click("BtnGetCoin");
        Assert.Equal("[LyAds] openAd banner", Fresh.Out.ToString().Trim());
        Fresh.Click("PanelGetCoin/bg/btnClose");
        // Removing carriage returns lets the expected newline match when lines end in CRLF.
        Assert.EndsWith("openAd banner\n[LyAds] closeAllBannerAd", Fresh.Out.ToString().Trim().Replace("\r", ""));
        Assert.DoesNotContain("PanelGetCoin", Fresh.Screen());
    }

    [Fact]
    public void ARewardedButtonWithNoAdOrClosedEarlyChangesNothing()
    {
        Fresh.Game("none");
        Fresh.Click("BtnGetCoin");
        Fresh.Click("bg/btnGet");
        Assert.Contains("showToast 暂无视频广告，请稍后再试", Fresh.Out.ToString());
        // Changing LY_AD between clicks changes the ad result without building a new game.
        Environment.SetEnvironmentVariable("LY_AD", "early");
        Fresh.Click("bg/btnGet");
        Assert.Contains("PanelGetCoin", Fresh.Screen());
        Assert.Equal("0", DataManager.Instance.data.coinsCount);
    }

    [Fact]
    public void WithdrawButtonSignsInCashesOutAndMarksTheItemWithdrawn()
    {
        Fresh.Game();
        DataManager.Instance.data.currentPlayerLV = 5;
        HB_DataManager.Instance.data.currentMoneyIndex = 1;
        Fresh.Click("BtnWithdraw");
        Fresh.Click("Item0/btn/btnGet");
        var o = Fresh.Out.ToString();
        Assert.Contains("[LyAccount] login wx", o);
        Assert.Contains("showToast 提现成功", o);
        Assert.Contains("obtainedImg \"已提现\"", Fresh.Screen());
        // The flags are read back from HB_Data.json, so they must have been written to disk as
        // well as set in memory.
        var saved = File.ReadAllText(Path.Combine(Application.persistentDataPath, "HB_Data.json"));
        Assert.Contains("\"isFirst3Withdraw\":true", saved);
        Assert.Contains("\"withdrawCount\":1", saved);
    }
}
