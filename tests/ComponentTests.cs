/*
 * Tests single components in isolation. Each test builds its own objects on the started game,
 * wires their public fields by hand and drives them with method calls, active-state switches,
 * touches and input axes set through Host, gesture events or frames run by Host. The asserts read
 * the resulting active flags, transforms, camera settings, label texts and console output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class ComponentTests : GameTest
{
    /// <summary>
    /// A fresh named object at a world position, the origin by default, carrying a new T.
    /// </summary>
    static T Make<T>(string name, Vector3 position = default(Vector3)) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        return go.AddComponent<T>();
    }

    [Fact]
    public void ActiveSwitchTurnsItsListsOnAndOffOnToggleOrOnEnable()
    {
        GameObject on = new GameObject("on");
        GameObject off = new GameObject("off");
        on.SetActive(false);
        GameObject holder = new GameObject("switch");
        holder.SetActive(false);
        ActiveSwitch sw = holder.AddComponent<ActiveSwitch>();
        sw.activate = new List<GameObject> { on };
        sw.deactivate = new List<GameObject> { off };
        sw.Toggle();
        Assert.True(on.activeSelf && !off.activeSelf);

        on.SetActive(false);
        off.SetActive(true);
        sw.runOnEnable = true;
        holder.SetActive(true);
        Assert.True(on.activeSelf && !off.activeSelf);
    }

    [Fact]
    public void TweenReplayerReplaysOnlyTheStoppedTweens()
    {
        GameObject go = new GameObject("tweens");
        TweenAlpha stopped = go.AddComponent<TweenAlpha>();
        TweenScale running = go.AddComponent<TweenScale>();
        // Just over a second of frames lets both tweens finish and turn themselves off.
        Host.Run(1.1f);
        Assert.False(stopped.enabled || running.enabled);
        running.factor = 0.5f;
        running.enabled = true;
        // The replayer is added while the object is inactive, so it acts when the object turns
        // active again. The finished alpha tween restarts from factor 0, while the scale tween,
        // already re-enabled at 0.5, keeps its progress.
        go.SetActive(false);
        go.AddComponent<TweenReplayer>();
        go.SetActive(true);
        Assert.True(stopped.enabled && running.enabled);
        Assert.Equal(0f, stopped.factor);
        Assert.Equal(0.5f, running.factor);
    }

    [Fact]
    public void RotateUIObjectCirclesItsTargetWhileATouchDrags()
    {
        Transform target = new GameObject("model").transform;
        RotateUIObject rotate = Make<RotateUIObject>("camera", new Vector3(0, 0, -5));
        rotate.lookTarget = target;
        Host.Frame();
        // The camera starts 5 units from the target at the origin. A moving touch with Mouse X at
        // 1 turns it around the target at that same distance, and with no touches it stays where
        // it is.
        Vector3 start = rotate.transform.position;
        Host.SetTouches(new Touch { phase = TouchPhase.Moved });
        Host.SetAxis("Mouse X", 1f);
        Host.Run(1f);
        Vector3 turned = rotate.transform.position;
        Assert.NotEqual(start, turned);
        Assert.Equal(5f, Vector3.Distance(turned, target.position), 3);
        Host.SetTouches();
        Host.Run(0.5f);
        Assert.Equal(turned, rotate.transform.position);
    }

    [Fact]
    public void ZoomInOutPinchesWithinItsBoundsAndSpringsBackFromADrag()
    {
        ZoomInOut zoom = Make<ZoomInOut>("map");
        zoom.gameObject.SetActive(false);
        zoom.target = new GameObject("picture").transform;
        zoom.allowZoom = zoom.allowMove = true;
        zoom.zoomMin = 1;
        zoom.zoomMax = 2;
        zoom.zoomSpeed = 1;
        zoom.moveMin = new Vector3(-10, -10, -10);
        zoom.moveMax = new Vector3(10, 10, 10);
        zoom.gameObject.SetActive(true);
        // With zoomSpeed 1 and the start scale of 1, a pinch of 0.5 gives 1.5. The next pinch of 5
        // would give 6.5 and is clamped to zoomMax 2.
        FingerGestures.RaisePinchMove(new Vector2(), new Vector2(), 0.5f);
        Assert.Equal(1.5f, zoom.target.localScale.x);
        FingerGestures.RaisePinchMove(new Vector2(), new Vector2(), 5f);
        Assert.Equal(2f, zoom.target.localScale.x);

        FingerGestures.RaiseDragBegin(new Vector2(), new Vector2());
        // The drag's screen x and y move the target along x and z, unbounded while dragging: (30,
        // 5) gives (30, 0, 5).
        FingerGestures.RaiseDragMove(new Vector2(), new Vector2(30, 5));
        Assert.Equal(new Vector3(30, 0, 5), zoom.target.localPosition);
        FingerGestures.RaiseDragEnd(new Vector2());
        // After release, a second of frames pulls x from 30 back to 20 toward moveMax 10, while z
        // = 5 inside the bounds stays. Once the object is inactive, a pinch of -5 is ignored.
        Host.Run(1f);
        Assert.Equal(new Vector3(20, 0, 5), zoom.target.localPosition);
        zoom.gameObject.SetActive(false);
        FingerGestures.RaisePinchMove(new Vector2(), new Vector2(), -5f);
        Assert.Equal(2f, zoom.target.localScale.x);
    }

    [Fact]
    public void UIViewportFitsItsCameraToTheTwoCorners()
    {
        // On the host's 1280x720 screen.
        Camera source = Make<Camera>("source");
        Camera cam = Make<Camera>("viewport");
        UIViewport viewport = cam.gameObject.AddComponent<UIViewport>();
        viewport.sourceCamera = source;
        viewport.topLeft = new GameObject("TL").transform;
        viewport.topLeft.position = new Vector3(128, 576, 0);
        viewport.bottomRight = new GameObject("BR").transform;
        viewport.bottomRight.position = new Vector3(768, 144, 0);
        viewport.fullSize = 2;
        Host.Frame();
        // Reading the corners as pixels gives x = 128/1280 = 0.1 and y = 144/720 = 0.2. The width
        // is (768 - 128)/1280 = 0.5 and the height (576 - 144)/720 = 0.6. The orthographic size is
        // fullSize times that height, 2 × 0.6 = 1.2.
        Assert.Equal(new[] { 0.1f, 0.2f, 0.5f, 0.6f }, new[] { cam.rect.x, cam.rect.y, cam.rect.width, cam.rect.height }, (a, b) => System.Math.Abs(a - b) < 1e-4);
        Assert.Equal(1.2f, cam.orthographicSize, 4);
        viewport.topLeft.gameObject.SetActive(false);
        Host.Frame();
        Assert.False(cam.enabled);
    }

    [Fact]
    public void LevelAndRewardRendersShowWhatTheyAreGiven()
    {
        LevelRender level = Make<LevelRender>("level");
        level.num = level.gameObject.AddComponent<UILabel>();
        level.stars = new[] { new GameObject("s1"), new GameObject("s2"), new GameObject("s3") };
        level.openPanel = new GameObject("open");
        // The level at index 2 of group B shows number 3, and two stars light the first two of
        // three.
        level.SetVO(Managers.Data.levelsDic["B"][2]);
        level.SetStar(2);
        level.SetOpen(false);
        Assert.Equal("3", level.num.text);
        Assert.Equal(new[] { true, true, false }, Array.ConvertAll(level.stars, s => s.activeSelf));
        Assert.False(level.isOpen || level.openPanel.activeSelf);

        LevelItem item = Make<LevelItem>("item");
        item.reward = new GameObject("reward");
        item.reward.SetActive(false);
        item.SetCurrentLevel();
        Assert.True(item.reward.activeSelf);

        WinRewardController win = Make<WinRewardController>("rewards");
        win.m_RewardIcon = new[] { Make<UISprite>("i1"), Make<UISprite>("i2") };
        win.m_RewardNum = new[] { Make<UILabel>("n1"), Make<UILabel>("n2") };
        // Item 3006 with 4 pieces fills the first slot with the grenade icon and its count; the
        // empty DailyVo hides the second slot.
        win.Init(new List<DailyVo> { new DailyVo { id = 3006, itemNum = 4 }, new DailyVo() });
        Assert.Equal("icon_grenade", win.m_RewardIcon[0].spriteName);
        Assert.Equal("4", win.m_RewardNum[0].text);
        Assert.False(win.m_RewardIcon[1].gameObject.activeSelf || win.m_RewardNum[1].gameObject.activeSelf);
        win.HideSelf();
        Assert.False(win.gameObject.activeSelf);
    }

    [Fact]
    public void TheLoggingComponentsLogWhatTheyAreAbout()
    {
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        // The console is captured to read what the components log, and restored in finally so that
        // a failing step leaves later tests writing to the real console.
        Console.SetOut(log);
        try
        {
            Make<Camera>("Main Camera").gameObject.tag = "MainCamera";
            Make<LauguageSelectionByClick>("languages").LauguageClicked(new GameObject("EN"));
            Make<DesployPosition>("marker", new Vector3(3, 4, 0));
            Host.Frame();
        }
        finally
        {
            Console.SetOut(console);
        }
        // The language click logs the clicked object's name; the marker logs its position (3, 4,
        // 0).
        Assert.Contains("EN", log.ToString());
        Assert.Contains("(3.0, 4.0, 0.0)", log.ToString());
    }
}
