using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// J17 UI services and J19 frame rate and play time.
public class UiServiceTests
{
    private static T Button<T>(eButtonActionType action, eButtonUniqueType unique = eButtonUniqueType.None, int select = 0) where T : ButtonController
    {
        var go = new GameObject("Button");
        go.AddComponent<Image>();
        T btn = go.AddComponent<T>();
        btn.ActionType = action;
        btn.UniqueType = unique;
        btn.SelectIndex = select;
        btn.SeCancel = true;
        return btn;
    }

    [Fact]
    public void ButtonPressReachesTheEventBusAndIsConsumedOnce()
    {
        W8World.Begin();
        W8World.Root();
        var yes = Button<ButtonController>(eButtonActionType.Yes);
        var pick = Button<ButtonController>(eButtonActionType.Select, select: 3);
        var unique = Button<ButtonController>(eButtonActionType.Unique, eButtonUniqueType.Menu_Common_Yse);
        var plain = Button<ButtonController>(eButtonActionType.Unique);
        StandIn.Step(); // Start registers each button
        UIManager ui = UIManager.Instance;
        Assert.Equal(-1, ui.GetButtonEvent(eButtonActionType.Yes));

        yes.ButtonProc();
        Assert.Equal(-1, ui.GetButtonEvent(eButtonActionType.No, true));
        Assert.Equal(1, ui.GetButtonEvent(eButtonActionType.Yes));
        Assert.Equal(-1, ui.GetButtonEvent(eButtonActionType.Yes));

        pick.ButtonProc();
        Assert.Equal(3, ui.GetButtonEvent(eButtonActionType.Select, true));
        Assert.Equal(3, ui.GetButtonEvent(eButtonActionType.List));
        Assert.Equal(-1, ui.GetButtonEvent(eButtonActionType.Select));

        unique.ButtonProc();
        Assert.Equal((int)eButtonUniqueType.Menu_Common_Yse, ui.GetButtonEvent());
        plain.ButtonProc(); // no unique type: nothing registered
        Assert.Equal(eButtonActionType.Default, plain.ActionType);
        Assert.Equal(-1, ui.GetButtonEvent());
    }

    [Fact]
    public void AnimatedButtonRunsItsEventWhenTheAnimationEnds()
    {
        W8World.Begin();
        W8World.Root();
        var btn = Button<ButtonDownAnimation>(eButtonActionType.Yes);
        var anim = ScriptableObject.CreateInstance<ButtonDownSetting>();
        W8World.Set(btn, "AnimData", anim);
        StandIn.Step();
        UIManager ui = UIManager.Instance;
        btn.ButtonProc();
        btn.ButtonProc(); // ignored while animating
        StandIn.Step();
        Assert.Equal(-1, ui.GetButtonEvent(eButtonActionType.Yes, true));
        W8World.Steps(120);
        Assert.Equal(1, ui.GetButtonEvent(eButtonActionType.Yes));
        Assert.Equal(-1, ui.GetButtonEvent(eButtonActionType.Yes));
    }

    [Fact]
    public void LoadingRunsItsActionsAndTheBarReachesTheEnd()
    {
        W8World.Begin();
        GameObject root = W8World.Root();
        root.AddComponent<LocaleManager>();
        var canvas = new GameObject("LoadingCanvas");
        LoadingCanvas view = canvas.AddComponent<LoadingCanvas>();
        view.SelfCanvasGroup = canvas.AddComponent<CanvasGroup>();
        view.GaugeSpace = new GameObject("Gauge");
        view.GaugeSpace.transform.SetParent(canvas.transform, false);
        view.GaugeFront = new GameObject("Front").AddComponent<RectTransform>();
        view.GaugeMask = new GameObject("Mask").AddComponent<RectTransform>();
        view.GaugeMask.sizeDelta = new Vector2(200f, 10f);
        view.GaugeText = new GameObject("GaugeText").AddComponent<Text>();
        view.LoadText = new GameObject("LoadText").AddComponent<Text>();
        view.m_chip_anim = new GameObject("Chip").AddComponent<RawImage>();
        foreach (var part in new Component[] { view.GaugeFront, view.GaugeMask, view.GaugeText, view.LoadText, view.m_chip_anim })
            part.transform.SetParent(canvas.transform, false);
        LoadingManager loading = root.AddComponent<LoadingManager>();
        W8World.Set(loading, "SelfData", ScriptableObject.CreateInstance<LoadingManagerObject>());
        W8World.Set(loading, "CanvasPrefab", canvas);

        var seen = new List<string>();
        IEnumerator<float> Work()
        {
            loading.AddProgress();
            yield return 0f;
            loading.AddProgress();
            loading.AddProgress(); // one too many: clamped
            yield return 0.5f;
        }
        loading.InitAction();
        loading.SetAction(Work, 2);
        loading.LoadStart();
        Assert.True(loading.IsNowLoadingProc());
        Assert.False(UIManager.Instance.GetEventSystemEnable());
        int frames = 0;
        while (loading.IsNowLoadingProc() && frames++ < 200)
        {
            LoadingCanvas live = W8World.Get<LoadingCanvas>(loading, "CanvasData"); // the instantiated copy
            if (live != null && (seen.Count == 0 || seen[seen.Count - 1] != live.GaugeText.text)) seen.Add(live.GaugeText.text);
            StandIn.Step();
        }
        Assert.False(loading.IsNowLoadingProc());
        Assert.True(UIManager.Instance.GetEventSystemEnable());
        Assert.Equal(new[] { "1", "50", "100" }, seen);
    }

    private static Button[] Column(params float[] ys)
    {
        var list = new List<Button>();
        foreach (float y in ys)
        {
            var go = new GameObject("B" + y);
            go.AddComponent<Image>();
            Button b = go.AddComponent<Button>();
            go.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, y);
            list.Add(b);
        }
        return list.ToArray();
    }

    [Fact]
    public void NearestButtonSearchStepsAlongTheDirectionAndWrapsAtTheEnd()
    {
        W8World.Begin();
        Button[] buttons = Column(0f, -100f, -200f, -300f);
        buttons[2].interactable = false;
        // direction 1: downwards (y falls); 0: upwards
        Assert.Equal(1, NearPointSearchScript.ButtonNearPoint(buttons, 0, buttons[0], 1, null, true));
        Assert.Equal(3, NearPointSearchScript.ButtonNearPoint(buttons, 1, buttons[1], 1, null, true)); // skips the disabled one
        Assert.Equal(0, NearPointSearchScript.ButtonNearPoint(buttons, 3, buttons[3], 1, null, true)); // wraps to the far end
        Assert.Equal(3, NearPointSearchScript.ButtonNearPoint(buttons, 0, buttons[0], 0, null, true));
        var noLoop = ScriptableObject.CreateInstance<Hardkey_CursorSC>();
        noLoop.m_loop_enable = false;
        Assert.Equal(3, NearPointSearchScript.ButtonNearPoint(buttons, 3, buttons[3], 1, noLoop, true));
    }

    private static void Touch(TouchPhase phase, Vector2 pos) => Input.SetTouches(new UnityEngine.Touch { fingerId = 0, phase = phase, position = pos });

    [Fact]
    public void TouchReleaseIsAClickOnlyNearItsStartAndSoonEnough()
    {
        W8World.Begin();
        GameObject root = W8World.Root();
        MultiTouchManager touch = root.AddComponent<MultiTouchManager>();
        touch.CLICK_DISTANCE = 50f;

        Touch(TouchPhase.Began, new Vector2(100, 100)); StandIn.Step();
        Assert.True(touch.CheckTouch(eTouch.Began));
        Touch(TouchPhase.Moved, new Vector2(110, 100)); StandIn.Step();
        Assert.True(touch.CheckTouch(eTouch.Touch));
        Touch(TouchPhase.Ended, new Vector2(110, 100)); StandIn.Step();
        Assert.True(touch.CheckTouch(eTouch.Click));
        Input.SetTouches(); StandIn.Step();
        Assert.False(touch.CheckTouch(eTouch.Click));

        Touch(TouchPhase.Began, new Vector2(100, 100)); StandIn.Step();
        Touch(TouchPhase.Moved, new Vector2(300, 100)); StandIn.Step();
        Touch(TouchPhase.Ended, new Vector2(300, 100)); StandIn.Step();
        Assert.True(touch.CheckTouch(eTouch.Release));
        Assert.False(touch.CheckTouch(eTouch.Click)); // a drag

        Touch(TouchPhase.Began, new Vector2(100, 100)); StandIn.Step();
        Touch(TouchPhase.Stationary, new Vector2(100, 100)); StandIn.Step(2f);
        Touch(TouchPhase.Ended, new Vector2(100, 100)); StandIn.Step();
        Assert.False(touch.CheckTouch(eTouch.Click)); // held too long
    }

    [Fact]
    public void PlayTimeAddsWholeSecondsCarriesTheRestAndIsClamped()
    {
        W8World.Begin();
        GameObject root = W8World.Root();
        SaveDataManager save = W8World.Save(root);
        W8World.Settings<FPSManagerObject>().SyncTypeAndroid = eFpsSyncType.Free;
        W8World.Settings<FPSManagerObject>().TargetFrameRate = 30;
        root.AddComponent<FPSManager>();
        StandIn.Step(0.7f); // Start, then the first 0.7
        Assert.Equal(30, Application.targetFrameRate);
        Assert.Equal(0, QualitySettings.vSyncCount);
        Assert.Equal(0, save.User_GetPlayTime());
        StandIn.Step(0.7f); // 1.4: one second, 0.4 carried
        Assert.Equal(1, save.User_GetPlayTime());
        StandIn.Step(0.7f); // 1.1
        Assert.Equal(2, save.User_GetPlayTime());
        StandIn.SendApplicationPause(false); // the frame after a resume is not counted
        StandIn.Step(5f);
        Assert.Equal(2, save.User_GetPlayTime());

        save.User_AddPlayTime(3599999);
        StandIn.Step(1f);
        Assert.Equal(3599999, save.User_GetPlayTime());
    }
}
