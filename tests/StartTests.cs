/*
 * Covers the agreement screen. Fresh.Start gives a first launch, StartScene.Build makes the
 * screen, and Fresh.Wait runs for 0.1 seconds before any click.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void AgreementScreenAsksForTheTickThenStartsTheGame()
    {
        Fresh.Start();
        StartScene.Build();
        Fresh.Wait(0.1f);
        Assert.Contains("choose [off]", Fresh.Screen());
        Fresh.Click("agreeBtn");
        Assert.Contains("showToast 请勾选同意并阅读用户协议和隐私政策", Fresh.Out.ToString());
        Assert.DoesNotContain("PanelMain", Fresh.Screen());
        // agreeBtn only starts the game after choose is ticked. Without the tick it shows a toast
        // and PanelMain stays hidden.
        Fresh.Click("choose");
        Fresh.Click("agreeBtn");
        Assert.Contains("PanelMain", Fresh.Screen());
        Assert.DoesNotContain("LoadGame", Fresh.Screen());
        Assert.Equal("true", PlayerPrefs.GetString("IsAgreeProtocol"));
    }

    [Fact]
    public void SecondStartWithTheSameSavesGoesStraightToTheMainPanel()
    {
        Fresh.Game();
        // Restart keeps the saves made by Fresh.Game, so the next start skips both the agreement
        // and loading screens.
        Fresh.Restart();
        Assert.Contains("PanelMain", Fresh.Screen());
        Assert.DoesNotContain("LoadGame", Fresh.Screen());
    }

    [Fact]
    public void RefusingEndsTheRunWithTheRefusalSaved()
    {
        Fresh.Start();
        StartScene.Build();
        Fresh.Wait(0.1f);
        Fresh.Click("refuseBtn");
        Assert.True(EngineHost.QuitRequested);
        // Reset comes after the quit check. The refusal stays stored as the string "false".
        EngineHost.Reset();
        Assert.Equal("false", PlayerPrefs.GetString("IsAgreeProtocol"));
    }
}
