/*
 * Opens single popups through UIManager.ShowPanel at window level and runs 0.1 s so their setup
 * runs. It then checks the dumped UI, the saved data and the ad log. Every test starts from
 * PanelTests.Home, so the new-user popup is already closed.
 */
using System.Text.RegularExpressions;
using proCarMaker;
using UnityEngine;
using Xunit;

public class PopupTests
{
    static void Show<T>() where T : class, IBasePanel, new()
    {
        UIManager.Instance.ShowPanel<T>(panelLevel.Window);
        Fresh.Wait(0.1f);
    }

    /// <summary>
    /// The id must be followed by a newline, so an id that is a prefix of another is not counted.
    /// </summary>
    static int Ads(string id) => Regex.Matches(Fresh.Out.ToString(), "openAd " + id + "\n").Count;

    [Fact]
    public void RedEnvelopeOpensByAdOrFreeInTripleModeAndEverySecondCloseBeforeOpeningShowsAnAd()
    {
        var data = PanelTests.Home();
        Show<PanelRedEnvelope>();
        // false means a video-gated open with no triple: one welfare ad, then +5.00% and no triple
        // button.
        UIManager.Instance.SetRedEnvelopeCur(5, false);
        Assert.Equal(0f, Time.timeScale);
        Fresh.Click("obtainUI/openBtn");
        Assert.Equal(1, Ads("welfare"));
        Assert.Contains("Cur \"+5.00%\"", Fresh.Screen());
        Assert.DoesNotContain("BtnTriple", Fresh.Screen());
        // Closing with BtnSure ends the pause the envelope set.
        Fresh.Click("Show/btns/BtnSure");
        Assert.DoesNotContain("PanelRedEnvelope", Fresh.Screen());
        Assert.Equal(1f, Time.timeScale);

        Show<PanelRedEnvelope>();
        // true means triple mode, which opens for free: no video label, and the welfare ad count
        // stays at 1.
        UIManager.Instance.SetRedEnvelopeCur(4, true);
        Assert.DoesNotContain("看视频", Fresh.Screen());
        Fresh.Click("obtainUI/openBtn");
        Assert.Equal(1, Ads("welfare"));
        Assert.Contains("Cur \"+4.00%\"", Fresh.Screen());
        // Tripling 4 gives 12, and a second triple is refused.
        Fresh.Click("Show/btns/BtnTriple");
        Assert.Contains("Cur \"+12.00%\"", Fresh.Screen());
        Assert.False(Fresh.Click("Show/btns/BtnTriple"));
        // 5 from the first envelope plus 12 from the tripled one makes 17.
        Assert.Equal(17, PanelTests.Saved().TotleRedMoney);
        Fresh.Click("Show/btns/BtnExit");

        // Closing an unopened envelope counts up closePageCount. Integer i / 2 gives 0, 1, 1
        // interstitials, one ad for every second close.
        for (int i = 1; i <= 3; i++)
        {
            Show<PanelRedEnvelope>();
            Fresh.Click("obtainUI/closeBtn");
            Assert.DoesNotContain("PanelRedEnvelope", Fresh.Screen());
            Assert.Equal(i, data.closePageCount);
            Assert.Equal(i / 2, Ads("interstitial"));
        }
    }

    [Fact]
    public void NoviceGuideBuyStepMovesOnAndFingerPressHidesTheSecondStep()
    {
        PanelTests.Home();
        Show<PanelNoviceGuide>();
        Assert.Equal(0f, Time.timeScale);
        // The buy step hides the first part, shows the finger and resumes time. It also saves the
        // first guide as done.
        Fresh.Click("first/createBtn");
        Assert.DoesNotContain("first", Fresh.Screen());
        Assert.Contains("fingerImg", Fresh.Screen());
        Assert.Equal(1f, Time.timeScale);
        Assert.True(PanelTests.Saved().isCompleteFirstGuide);
        // Pressing the finger hides the second part and saves the second guide as done.
        Fresh.Click("second/fingerImg");
        Assert.DoesNotContain("second", Fresh.Screen());
        Assert.True(PanelTests.Saved().isCompleteSecondGuide);
        // 15 s later the third step appears and pauses the game again; HideThirdStep resumes it.
        Fresh.Wait(15);
        Assert.Contains("txt \"开始游戏吧\"", Fresh.Screen());
        Assert.Equal(0f, Time.timeScale);
        UIManager.Instance.GetPanel<PanelNoviceGuide>().HideThirdStep();
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void LevelUpPopupPaysCoinRewardIntoCoinsCount()
    {
        PanelTests.Home();
        Show<PanelLvUp>();
        // The level-up reward of 200 is stored in coinsCount as the string "200".
        Assert.Contains("txtCoins \"200\"", Fresh.Screen());
        Fresh.Click("PanelLvUp/bg/btnSure");
        Assert.DoesNotContain("PanelLvUp", Fresh.Screen());
        Assert.Equal("200", PanelTests.SavedGame().coinsCount);
    }

    [Fact]
    public void NewPlantPopupShowsThePlantThenTheRedEnvelope()
    {
        PanelTests.Home();
        Show<PanelGetNewPlant>();
        var screen = Fresh.Screen();
        Assert.Contains("txtName \"植物1\"", screen);
        Assert.Contains("txtInterval \"攻击间隔：2\"", screen);
        Assert.Contains("txtAttack \"攻击力：15\"", screen);
        Assert.Equal(0f, Time.timeScale);
        Fresh.Click("PanelGetNewPlant/bg/btnClose");
        // Closing the plant popup opens the red envelope in its video-gated form.
        Assert.DoesNotContain("PanelGetNewPlant", Fresh.Screen());
        Assert.Contains("obtainUI", Fresh.Screen());
        Assert.Contains("video \"看视频\"", Fresh.Screen());
        Fresh.Click("obtainUI/openBtn");
        // The regex needs a first digit from 1 to 9, so a zero reward would fail.
        Assert.Matches("Cur \"\\+[1-9][0-9.]*%\"", Fresh.Screen());
    }

    [Fact]
    public void TextPanelOpens()
    {
        PanelTests.Home();
        Show<PanelText>();
        Assert.Contains("PanelText \"敬请期待\"", Fresh.Screen());
    }
}
