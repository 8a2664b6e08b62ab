/*
 * Checks that progress saved as JSON under Application.persistentDataPath survives Fresh.Restart,
 * that a new day resets daily counts, and how videos and red boxes move the withdraw counters and
 * tasks. The tests drive the game through Fresh.Click on object names and read the visible text
 * through Fresh.Screen. Some set DataManager or HB_DataManager data directly and call SaveByJson
 * to reach a state quickly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using proCarMaker;
using proCommon;
using UnityEngine;
using Xunit;

public class DataTests
{
    /// <summary>
    /// Reads a save file as raw text, so a test can edit it before a restart.
    /// </summary>
    static string Saved(string file) => File.ReadAllText(Path.Combine(Application.persistentDataPath, file));

    [Fact]
    public void AChangeSavedByAPanelIsThereAfterARestart()
    {
        Fresh.Game();
        Fresh.Click("BtnSign");
        Fresh.Click("signBtn");
        Fresh.Restart();
        Fresh.Click("BtnSign");
        Assert.Contains("getImg \"已签到\"", Fresh.Screen());
        Assert.DoesNotContain("signBtn", Fresh.Screen());
    }

    [Fact]
    public void ANewDayResetsTheDailyCountsAndCountsALoginDay()
    {
        Fresh.Game();
        Fresh.Click("BtnSign");
        Fresh.Click("signBtn");
        Fresh.Click("BtnRedBox");
        Fresh.Click("panelBox/btnOpen");
        DataManager.Instance.data.currentPlayerLV = 15;
        DataManager.Instance.SaveByJson();
        HB_DataManager.Instance.data.isSecond3Withdraw = true;
        HB_DataManager.Instance.SaveByJson();
        // Replaces every occurrence of today's date in HB_Data.json with yesterday's, so the next
        // start sees a new day.
        string today = DateTime.Now.ToString("yyyy-MM-dd"), file = Path.Combine(Application.persistentDataPath, "HB_Data.json");
        File.WriteAllText(file, Saved("HB_Data.json").Replace(today, DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd")));
        Fresh.Restart();
        // The second restart falls on the same day, so the value 1 below shows the login day is
        // counted only once.
        Fresh.Restart();
        var d = HB_DataManager.Instance.data;
        // Both twelve-slot daily arrays return to zeros and dayBoxCount returns to 10, which
        // brings the sign button back.
        Assert.Equal(new int[12], d.tasks);
        Assert.Equal(new int[12], d.taskSld);
        Assert.Equal(10, d.dayBoxCount);
        Assert.Equal(1, d.loadDateByThird3);
        Assert.Equal(today, d.loginDate);
        Fresh.Click("BtnSign");
        Assert.Contains("signBtn", Fresh.Screen());
    }

    [Fact]
    public void AWatchedVideoCountsIntoTheRightWithdrawCounter()
    {
        Fresh.Game();
        DataManager.Instance.data.currentPlayerLV = 15;
        var d = HB_DataManager.Instance.data;
        // Two videos are watched, one before and one after loadDateByThird3 is set to 1; the panel
        // must then show one counter at 2/20 and another at 1/20, while the three stage counters
        // stay at zero.
        d.isFirst3Withdraw = d.isSecond3Withdraw = true;
        d.withdrawCount = 2;
        Fresh.Click("obtainUI/btnOpen");
        d.loadDateByThird3 = 1;
        Fresh.Click("BtnGetCoin");
        Fresh.Click("bg/btnGet");
        Fresh.Click("BtnWithdraw");
        Assert.Contains("taskTxt \"累计观看20次视频(2/20)\"", Fresh.Screen());
        Assert.Contains("taskTxt \"累计观看20次视频(1/20)\"", Fresh.Screen());
        Assert.Equal(0, d.vedioCountByFirst5 + d.vedioCountBySecond5 + d.vedioCountAfter50);
    }

    [Fact]
    public void TheWithdrawTaskRuleMovesAnItemOnAsPanelWithdrawSays()
    {
        Fresh.Game();
        DataManager.Instance.data.currentPlayerLV = 38;
        var d = HB_DataManager.Instance.data;
        d.isSecond5Withdraw = true;
        // Each loginDays update moves the first task index on by one: 0 to 1, then 1 to 2.
        HB_DataManager.Instance.UpdateWithdrawTaskDate(WithdrawTaskDateType.loginDays);
        Assert.Equal(new List<int> { 1, 0, 0, 0, 0, 0 }, d.withdrawTaskIndex);
        HB_DataManager.Instance.UpdateWithdrawTaskDate(WithdrawTaskDateType.loginDays);
        Assert.Equal(2, d.withdrawTaskIndex[0]);
        // With 29 videos already counted, one more video moves the index to 3.
        d.vedioCountAfter50 = 29;
        Fresh.Click("BtnGetCoin");
        Fresh.Click("bg/btnGet");
        Assert.Equal(3, d.withdrawTaskIndex[0]);
        // After the index is forced to 5 and the schedule to 4, opening a red box must leave the
        // first index at 3 and the other five at 0.
        d.withdrawTaskIndex[0] = 5;
        d.withdrawTaskSchedule[0] = 4;
        Fresh.Click("BtnRedBox");
        Fresh.Click("panelBox/btnOpen");
        Assert.Equal(new List<int> { 3, 0, 0, 0, 0, 0 }, d.withdrawTaskIndex);
        Fresh.Click("BtnWithdraw");
        Assert.Contains("taskTxt \"进行50次合成(0/50)\"", Fresh.Screen());
    }

    [Fact]
    public void ARedEnvelopeCloseThatCrossesAMilestoneIsThereAfterARestart()
    {
        // Starting from 99 in red money at level 5, claiming the free red envelope and closing it
        // must raise currentMoneyIndex to 1 and reset TotleRedMoney to 0 in the save file, before
        // the restart.
        PanelTests.Home().TotleRedMoney = 99;
        DataManager.Instance.data.currentPlayerLV = 5;
        DataManager.Instance.SaveByJson();
        Fresh.Click("PanelMain/BtnRedBox");
        Fresh.Click("btnFree");
        Fresh.Wait(1f);
        Fresh.Click("BtnSure");
        Assert.Equal(1, PanelTests.Saved().currentMoneyIndex);
        Assert.Equal(0, PanelTests.Saved().TotleRedMoney);
        Fresh.Restart();
        Fresh.Click("BtnWithdraw");
        Assert.Contains("taskTxt \"已解锁\"", Fresh.Screen());
    }
}
