/*
 * Tests scripts that sit on scene objects. Each test builds the objects and child names a script
 * looks up, sets its fields, then steps the engine. Checks are on positions, mesh vertices, text
 * dumps and light intensities after fixed waits. One frame is 0.02 s, so Wait(0.02f) is a single
 * Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// 场景里的脚本：按场景的样子搭出物体、设好面板字段，再跑帧
public class SceneScriptTests
{
    static GameObject Make(string name, Transform parent, params Type[] comps)
    {
        var go = new GameObject(name, comps);
        // worldPositionStays is false, so the child keeps its local values under the new parent.
        go.transform.SetParent(parent, false);
        return go;
    }

    [Fact]
    public void FeedBackSubmitToastsEmptiesAndHidesAndCloseEmptiesAndHides()
    {
        Fresh.Start();
        var panel = new GameObject("FeedBack");
        var bg = Make("bg", panel.transform).transform;
        Make("submitBtn", bg, typeof(Button));
        Make("closeBtn", bg, typeof(Button));
        var f1 = Make("InputField", Make("biaoti", bg).transform, typeof(InputField)).GetComponent<InputField>();
        var f2 = Make("InputField", Make("miaoshu", bg).transform, typeof(InputField)).GetComponent<InputField>();
        // The script is added only after the whole hierarchy exists.
        panel.AddComponent<FeedBackPanel>();
        Fresh.Wait(0.1f);
        f1.text = "标题"; f2.text = "描述";
        Fresh.Click("submitBtn");
        Assert.Contains("showToast 提交成功", Fresh.Out.ToString());
        // A hidden panel dumps as empty text. With both fields also cleared, the joined string is
        // "".
        Assert.Equal("", EngineHost.Dump(panel.transform) + f1.text + f2.text);
        // The panel is shown again so the close path starts from the same filled state.
        panel.SetActive(true);
        f1.text = "标题"; f2.text = "描述";
        // Clearing the captured output means the no-toast check only sees what the close did.
        Fresh.Out.GetStringBuilder().Clear();
        Fresh.Click("closeBtn");
        Assert.DoesNotContain("showToast", Fresh.Out.ToString());
        Assert.Equal("", EngineHost.Dump(panel.transform) + f1.text + f2.text);
    }

    [Fact]
    public void EnemyTipPinsToTopCentreAheadAndToASideEdgeWithTheRivalsCountAndColour()
    {
        Fresh.Start();
        var rival = new GameObject("Rival", typeof(PlayerBase)).GetComponent<PlayerBase>();
        rival.SkinId = 1;
        rival.peopleList.AddRange(new[] { new GameObject("p"), new GameObject("p"), new GameObject("p") });
        // The rival is straight ahead of the camera, so the tip pins to the top centre at y 950.
        rival.transform.position = new Vector3(0, 3, 10);
        GameCtrl.Instance.AllPlayerList.AddRange(new[] { new GameObject("Self"), rival.gameObject });
        var tip = new GameObject("Tip");
        // The object stays inactive until index is set, so the script first runs with its target
        // chosen.
        tip.SetActive(false);
        Make("arrow", tip.transform, typeof(Image));
        var count = Make("count", tip.transform, typeof(Text)).GetComponent<Text>();
        tip.AddComponent<EnemyDirectTipCol>().index = 1;
        tip.SetActive(true);
        Fresh.Wait(0.1f);
        // The count text shows the rival's three people.
        Assert.Equal(new Vector3(0, 950, 0), tip.transform.localPosition);
        Assert.Contains("count \"3\"", EngineHost.Dump(tip.transform));
        // The colour comes from GameCtrl.colors at 1.
        Assert.Equal(GameCtrl.Instance.colors[1], count.color);
        // With the rival off to the left, x pins to the side edge at -420 and y stays inside the
        // top and bottom band.
        rival.transform.position = new Vector3(-10, 0, 3);
        Fresh.Wait(0.1f);
        Assert.Equal(-420, tip.transform.localPosition.x, 3);
        Assert.InRange(tip.transform.localPosition.y, -949f, 949f);
    }

    [Fact]
    public void UITipShowsItsLineRises300InASecondWhilePausedAndGoesBackToThePool()
    {
        Fresh.Start();
        // timeScale 0 shows the rise runs on unscaled time.
        Time.timeScale = 0;
        var tip = new GameObject("Tip", typeof(Text), typeof(UITipCol));
        tip.GetComponent<UITipCol>().TxtInfo(1);
        Fresh.Wait(0.5f);
        Assert.Equal("Tip \"今日次数已用完\"\n", EngineHost.Dump(tip.transform));
        Assert.InRange(tip.transform.localPosition.y, -399f, -101f);
        Fresh.Wait(0.6f);
        // Rising 300 ends at -100 after about a second, and the tip then deactivates itself for
        // reuse.
        Assert.Equal(-100, tip.transform.localPosition.y, 3);
        Assert.False(tip.activeSelf);
    }

    [Fact]
    public void TextSpacingKeepsTheFirstGlyphAndMovesGlyphNByNTimesSpacing()
    {
        Fresh.Start();
        var text = new GameObject("Txt", typeof(Text)).GetComponent<Text>();
        text.text = "abc";
        text.gameObject.AddComponent<TextSpacing>()._textSpacing = 5;
        Fresh.Wait(0.02f);
        // Each glyph is 7 wide, and glyph n shifts by n times 5. Glyph 0 spans 0 to 7, glyph 1
        // spans 12 to 19 (7+5), and glyph 2 spans 24 to 31 (14+10).
        Assert.Equal(new float[] { 0, 7, 7, 0, 12, 19, 19, 12, 24, 31, 31, 24 }, text.meshVertices.Select(v => v.position.x));
    }

    // 场景里的事件触发器：按下、拖动、松开时调用滚动条的方法
    class DragTrigger : MonoBehaviour
    {
        /// <summary>
        /// Checks the button states in order (down, then held, then up) and calls the matching bar
        /// method once per frame.
        /// </summary>
        public InfinityScrollbar bar;
        void Update()
        {
            if (Input.GetMouseButtonDown(0)) bar.OnPointDown();
            else if (Input.GetMouseButton(0)) bar.OnDrag();
            else if (Input.GetMouseButtonUp(0)) bar.EndDrag();
        }
    }

    [Fact]
    public void ScrollbarHandleTakesTheViewportShareAndMovesWithTheGridBothWays()
    {
        Fresh.Start();
        var grid = new GameObject("Grid", typeof(GridLayoutGroup));
        grid.GetComponent<GridLayoutGroup>().cellSize = new Vector2(100, 135);
        var go = new GameObject("Scrollbar");
        go.SetActive(false);
        go.transform.position = new Vector3(1000, 960, 0);
        ((RectTransform)go.transform).sizeDelta = new Vector2(20, 270);
        var handle = (RectTransform)Make("Handle", go.transform).transform;
        handle.anchorMin = handle.anchorMax = new Vector2(0.5f, 1);
        var bar = go.AddComponent<InfinityScrollbar>();
        bar.Grid_rect = (RectTransform)grid.transform;
        go.AddComponent<DragTrigger>().bar = bar;
        go.SetActive(true);
        bar.Init(2);
        // Two 135-high cells fit the 270 bar, so nothing scrolls and the handle is hidden.
        Assert.False(handle.gameObject.activeSelf);
        // Four cells need 540, so the handle takes the 270/540 share: 135.
        bar.Init(4);
        Assert.True(handle.gameObject.activeSelf);
        Assert.Equal(135, handle.sizeDelta.y);
        // The handle starts at the top, so its centre is 960 + 135 - 67.5 = 1027.5.
        Assert.Equal(1027.5f, handle.position.y);
        // Dragging the handle down 67.5 moves the grid 135, twice the handle's distance, because
        // the content is twice the bar's height.
        EngineHost.Drag(new Vector2(1000, 1027.5f), new Vector2(1000, 960));
        Assert.Equal(135, grid.transform.localPosition.y, 1.01f);
        // Going the other way, a grid move of 67.5 moves the handle 33.75 below its top position
        // of -67.5, so it ends at -101.25.
        bar.OnInfinityGridMove(67.5f);
        Assert.Equal(-101.25f, handle.anchoredPosition.y, 3);
    }

    [Fact]
    public void SafeAreaShrinksTheRectByTheSdkInsets()
    {
        Fresh.Start();
        // Set after Fresh.Start, because Start clears this variable.
        Environment.SetEnvironmentVariable("LY_SAFE_INSETS", "10,80,0,40");
        var rect = (RectTransform)new GameObject("Safe", typeof(FitSafeArea)).transform;
        rect.sizeDelta = new Vector2(1080, 1920);
        Fresh.Wait(0.02f);
        // Unpadded, the 1080x1920 rect spans ±540 and ±960. The result shows insets of 10 on the
        // left, 80 at the top, 0 on the right and 40 at the bottom.
        Assert.Equal(new Vector2(-530, -920), rect.offsetMin);
        Assert.Equal(new Vector2(540, 880), rect.offsetMax);
    }

    [Fact]
    public void RotateColTurnsAboutItsAxisEachFrame()
    {
        Fresh.Start();
        var rot = new GameObject("Fan").AddComponent<RotateCol>();
        rot.zhou = Zhou.y;
        rot.rotateSpeed = 30;
        Fresh.Wait(0.06f);
        // Three 0.02 s frames turn 30 degrees each, 90 about y in all, so forward becomes right.
        Assert.True(rot.transform.forward == Vector3.right);
    }

    [Fact]
    public void FlickerLightsSetIntensitiesFrom0To3()
    {
        Fresh.Start();
        foreach (var f in new MonoBehaviour[] { new GameObject("Red").AddComponent<RedLightFlicker>(), new GameObject("Blue").AddComponent<BlueLightFlicker>() })
        {
            // Repeats every 0.02 s, so each Step below fires ChangeIntensity once.
            f.InvokeRepeating("ChangeIntensity", 0, 0.02f);
            var seen = new HashSet<float>();
            for (int i = 0; i < 10; i++)
            {
                EngineHost.Step();
                seen.Add(f.GetComponent<Light>().intensity);
            }
            Assert.All(seen, v => Assert.InRange(v, 0f, 3f));
            // More than five distinct values in ten steps shows the intensity keeps changing.
            Assert.True(seen.Count > 5);
        }
    }

    [Fact]
    public void TimersListFiresItsTimersThroughTheTimersManager()
    {
        Fresh.Start();
        int once = 0, often = 0;
        var list = new GameObject("Timers").AddComponent<GUI_TimersList>();
        list.Timers.Add(new Timers.Timer { seconds = 0.5f });
        list.Timers.Add(new Timers.Timer { seconds = 0.2f, repeat = true });
        list.Timers[0].onTimer.AddListener(() => once++);
        list.Timers[1].onTimer.AddListener(() => often++);
        // In 1.05 s the 0.5 s one-shot fires once. The repeating 0.2 s timer fires at 0.2, 0.4,
        // 0.6, 0.8 and 1.0, five times in all.
        Fresh.Wait(1.05f);
        Assert.Equal((1, 5), (once, often));
    }
}
