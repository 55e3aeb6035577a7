/*
 * Exercises the game's UI services by building GameObjects directly, advancing frames with
 * StandIn.Step or W8World.Steps, and asserting on what those services report: button events queued
 * in UIManager, animated and colour buttons, child UI in/out effects, the loading screen,
 * nearest-button search, touch clicks, play time, recycled scroll-list nodes, the virtual pad, the
 * title cursor, dialogs, fades and flashes. Every test starts from W8World.Begin or
 * W8World.Started. Several tests reach private fields by string name through W8World.Set and
 * W8World.Get, so those strings must keep matching the fields. The private helpers build the
 * shared fixtures and input that the tests reuse.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// UI services; frame rate and play time.
public class UiServiceTests
{
    /// <summary>
    /// Makes a new GameObject carrying an Image and a button of type T, with the given action,
    /// unique type and select index. SeCancel is set true on every button made here. The Image is
    /// added first, so it is already present when T is added.
    /// </summary>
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
        // Before any press, the Yes query gives -1, the value meaning no event.
        Assert.Equal(-1, ui.GetButtonEvent(eButtonActionType.Yes));

        yes.ButtonProc();
        // A No query, even with the true flag, does not touch the pending Yes event. The Yes query
        // then returns 1 once, and the repeat returns -1, so reading an event without the flag
        // consumes it.
        Assert.Equal(-1, ui.GetButtonEvent(eButtonActionType.No, true));
        Assert.Equal(1, ui.GetButtonEvent(eButtonActionType.Yes));
        Assert.Equal(-1, ui.GetButtonEvent(eButtonActionType.Yes));

        pick.ButtonProc();
        // With true, the Select event stays queued, since the List query after it still sees
        // select index 3. That plain List read consumes it, so Select then returns -1.
        Assert.Equal(3, ui.GetButtonEvent(eButtonActionType.Select, true));
        Assert.Equal(3, ui.GetButtonEvent(eButtonActionType.List));
        Assert.Equal(-1, ui.GetButtonEvent(eButtonActionType.Select));

        unique.ButtonProc();
        // With no arguments, GetButtonEvent returns the pressed button's unique type as an int.
        Assert.Equal((int)eButtonUniqueType.Menu_Common_Yse, ui.GetButtonEvent());
        plain.ButtonProc(); // no unique type: nothing registered
        // A Unique button with no unique type is turned into a Default button by ButtonProc, and
        // no event is queued.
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
        // AnimData is a private field and is set by name. A ButtonDownSetting fresh from
        // CreateInstance carries its default values.
        W8World.Set(btn, "AnimData", anim);
        StandIn.Step();
        UIManager ui = UIManager.Instance;
        btn.ButtonProc();
        btn.ButtonProc(); // ignored while animating
        StandIn.Step();
        // One frame after the press, the animation is still running, so no Yes event exists yet.
        Assert.Equal(-1, ui.GetButtonEvent(eButtonActionType.Yes, true));
        W8World.Steps(120);
        // After the animation ends, exactly one Yes event arrives. The second press was dropped,
        // not queued.
        Assert.Equal(1, ui.GetButtonEvent(eButtonActionType.Yes));
        Assert.Equal(-1, ui.GetButtonEvent(eButtonActionType.Yes));

        // Colour buttons sharing one settings asset that keeps their widths: each keeps its own.
        var shared = ScriptableObject.CreateInstance<ButtonSelectColorSetting>();
        // ExtendCancel on the shared asset is what RequestStatePush reads below.
        shared.ExtendCancel = true;
        var narrow = Button<ButtonSelectColorAnimation>(eButtonActionType.Yes);
        var wide = Button<ButtonSelectColorAnimation>(eButtonActionType.Yes);
        foreach (var (b, width) in new[] { (narrow, 300f), (wide, 500f) })
        {
            // AnimData and ColorChangeTarget are private fields set by name. Both buttons point at
            // the same asset, and each colours its own Image.
            W8World.Set(b, "AnimData", shared);
            W8World.Set(b, "ColorChangeTarget", b.GetComponent<Image>());
            b.GetComponent<Image>().rectTransform.sizeDelta = new Vector2(width, 80f);
        }
        StandIn.Step();
        narrow.RequestStatePush();
        Assert.Equal(300f, narrow.GetComponent<Image>().rectTransform.sizeDelta.x);
        // The shared asset's ExtendWidth is 1086 rather than either button's 300 or 500, so no
        // button has written its width into it.
        Assert.Equal(1086f, shared.ExtendWidth);
    }

    [Fact]
    public void AChildUIGroupPlaysItsOwnOutEffectsAndNotItsInOnes()
    {
        W8World.Begin();
        var panel = new GameObject("Panel").AddComponent<Image>();
        panel.rectTransform.sizeDelta = new Vector2(200f, 100f);
        // Fading and Scaling play on the way in. Only Fading plays on the way out, which is why
        // the size survives OutProc below.
        var group = new ChildUIGroup { UIs = new[] { panel.rectTransform }, UIsProcIndex = new[] { 0 }, Images = new[] { panel }, SelfIndex = 0,
            UseInBit = (int)(eChildUIProcType.Fading | eChildUIProcType.Scaling), InProcTime = 0.1f,
            UseOutBit = (int)eChildUIProcType.Fading, OutProcTime = 0.1f };
        var effects = new GameObject("Effects").AddComponent<ChildUIController>();
        effects.UIList = new[] { group };
        // With automatic processing on Awake turned off, nothing starts until RequestInitialize
        // and InProc are called in that order.
        effects.IsAwakeProcAuto = false;
        effects.RequestInitialize();
        // Initialising sets the in-start state. For Scaling, that means the panel's size is zero.
        Assert.Equal(Vector2.zero, panel.rectTransform.sizeDelta);
        effects.InProc();
        W8World.Steps(30);
        Assert.Equal(new Vector2(200f, 100f), panel.rectTransform.sizeDelta);
        Assert.Equal(1f, panel.color.a);
        effects.OutProc(); // fades out only: the size stays
        W8World.Steps(30);
        // CheckNowOutProc is false once the out effect has finished. The alpha is 0, while the
        // size, which OutProc does not scale, stays 200x100.
        Assert.False(effects.CheckNowOutProc());
        Assert.Equal(0f, panel.color.a);
        Assert.Equal(new Vector2(200f, 100f), panel.rectTransform.sizeDelta);
    }

    [Fact]
    public void LoadingRunsItsActionsAndTheBarReachesTheEnd()
    {
        W8World.Begin();
        GameObject root = W8World.Root();
        root.AddComponent<LocaleManager>();
        var canvas = new GameObject("LoadingCanvas");
        LoadingCanvas view = canvas.AddComponent<LoadingCanvas>();
        // Each part that LoadingCanvas uses is given a real object here. All of them are parented
        // under the canvas below, so copying the canvas copies them too.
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
        // SelfData and CanvasPrefab are private fields set by name. The canvas built above serves
        // as the prefab, and CanvasData later holds the copy made from it.
        W8World.Set(loading, "SelfData", ScriptableObject.CreateInstance<LoadingManagerObject>());
        W8World.Set(loading, "CanvasPrefab", canvas);

        var seen = new List<string>();
        // The loading work is an iterator that calls AddProgress three times against the two steps
        // declared in SetAction. The third call checks that progress is clamped at the end.
        IEnumerator<float> Work()
        {
            loading.AddProgress();
            yield return 0f;
            loading.AddProgress();
            loading.AddProgress(); // one too many: clamped
            yield return 0.5f;
        }
        // InitAction is called before SetAction, and LoadStart comes last, after the action is
        // registered.
        loading.InitAction();
        loading.SetAction(Work, 2);
        loading.LoadStart();
        Assert.True(loading.IsNowLoadingProc());
        // While loading runs, the event system is switched off, and it is back on once loading
        // ends.
        Assert.False(UIManager.Instance.GetEventSystemEnable());
        int frames = 0;
        // The 200-frame cap stops a loading run that never ends from hanging the test.
        while (loading.IsNowLoadingProc() && frames++ < 200)
        {
            LoadingCanvas live = W8World.Get<LoadingCanvas>(loading, "CanvasData"); // the instantiated copy
            // A gauge text is recorded only when it differs from the last one recorded, so seen
            // lists each distinct value in order.
            if (live != null && (seen.Count == 0 || seen[seen.Count - 1] != live.GaugeText.text)) seen.Add(live.GaugeText.text);
            StandIn.Step();
        }
        Assert.False(loading.IsNowLoadingProc());
        Assert.True(UIManager.Instance.GetEventSystemEnable());
        // The gauge shows 1, then 50, then 100. It never passes 100, despite the extra AddProgress
        // call.
        Assert.Equal(new[] { "1", "50", "100" }, seen);
    }

    /// <summary>
    /// Builds one button per y value, all at x 0 and named "B" plus the y. With the values given
    /// here, the column runs top to bottom in array order.
    /// </summary>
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
        // Moving down from index 1, the next button is index 2. Because it is not interactable,
        // the search moves on to index 3.
        Assert.Equal(3, NearPointSearchScript.ButtonNearPoint(buttons, 1, buttons[1], 1, null, true)); // skips the disabled one
        // Down from the last button, a null cursor setting allows looping, so the search wraps to
        // index 0.
        Assert.Equal(0, NearPointSearchScript.ButtonNearPoint(buttons, 3, buttons[3], 1, null, true)); // wraps to the far end
        // Up from the first button also wraps, landing on the last one, index 3.
        Assert.Equal(3, NearPointSearchScript.ButtonNearPoint(buttons, 0, buttons[0], 0, null, true));
        var noLoop = ScriptableObject.CreateInstance<Hardkey_CursorSC>();
        noLoop.m_loop_enable = false;
        // With m_loop_enable false, there is no wrap, and the search stays on the starting index
        // 3.
        Assert.Equal(3, NearPointSearchScript.ButtonNearPoint(buttons, 3, buttons[3], 1, noLoop, true));
    }

    /// <summary>
    /// Replaces the whole touch list with a single touch of finger 0, in the given phase and at the
    /// given position.
    /// </summary>
    private static void Touch(TouchPhase phase, Vector2 pos) => Input.SetTouches(new UnityEngine.Touch { fingerId = 0, phase = phase, position = pos });

    [Fact]
    public void TouchReleaseIsAClickOnlyNearItsStartAndSoonEnough()
    {
        W8World.Begin();
        GameObject root = W8World.Root();
        MultiTouchManager touch = root.AddComponent<MultiTouchManager>();
        // Clicks are allowed to drift up to 50 px. The first case moves 10 px, and the second
        // moves 200 px.
        touch.CLICK_DISTANCE = 50f;

        Touch(TouchPhase.Began, new Vector2(100, 100)); StandIn.Step();
        Assert.True(touch.CheckTouch(eTouch.Began));
        Touch(TouchPhase.Moved, new Vector2(110, 100)); StandIn.Step();
        Assert.True(touch.CheckTouch(eTouch.Touch));
        Touch(TouchPhase.Ended, new Vector2(110, 100)); StandIn.Step();
        Assert.True(touch.CheckTouch(eTouch.Click));
        // With no touches, the next frame no longer reports Click, so a click lasts one frame.
        Input.SetTouches(); StandIn.Step();
        Assert.False(touch.CheckTouch(eTouch.Click));

        Touch(TouchPhase.Began, new Vector2(100, 100)); StandIn.Step();
        Touch(TouchPhase.Moved, new Vector2(300, 100)); StandIn.Step();
        Touch(TouchPhase.Ended, new Vector2(300, 100)); StandIn.Step();
        Assert.True(touch.CheckTouch(eTouch.Release));
        Assert.False(touch.CheckTouch(eTouch.Click)); // a drag

        Touch(TouchPhase.Began, new Vector2(100, 100)); StandIn.Step();
        // The finger rests for a single 2-second frame. Even though it never moved, the release is
        // not a click.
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
        // Only the standalone and generic settings apply here. Free sync leaves vSyncCount at 0,
        // and the target rate of 30 goes to Application.targetFrameRate.
        W8World.Settings<FPSManagerObject>().SyncTypeAndroid = eFpsSyncType.Sync_Double; // another platform's
        W8World.Settings<FPSManagerObject>().SyncTypeStandalone = eFpsSyncType.Free;
        W8World.Settings<FPSManagerObject>().TargetFrameRate = 30;
        root.AddComponent<FPSManager>();
        // After 0.7 s, no whole second has passed, so play time is 0.
        StandIn.Step(0.7f); // Start, then the first 0.7
        Assert.Equal(30, Application.targetFrameRate);
        Assert.Equal(0, QualitySettings.vSyncCount);
        Assert.Equal(0, save.User_GetPlayTime());
        // 0.7 + 0.7 = 1.4: one whole second is added, and 0.4 carries over.
        StandIn.Step(0.7f); // 1.4: one second, 0.4 carried
        Assert.Equal(1, save.User_GetPlayTime());
        // The carry plus the new frame gives 0.4 + 0.7 = 1.1, which adds one second and leaves
        // 0.1.
        StandIn.Step(0.7f); // 1.1
        Assert.Equal(2, save.User_GetPlayTime());
        // A resume makes the next frame uncounted, so even a 5-second frame adds nothing.
        StandIn.SendApplicationPause(false); // the frame after a resume is not counted
        StandIn.Step(5f);
        Assert.Equal(2, save.User_GetPlayTime());

        // 2 + 3599999 goes past the top of the range. After one more second, the value still reads
        // 3599999, so both adding and counting are clamped there.
        save.User_AddPlayTime(3599999);
        StandIn.Step(1f);
        Assert.Equal(3599999, save.User_GetPlayTime());
    }

    /// A skill list in a 400x200 scroll view: rows of 50, a pool of 4 nodes, the given number of skills named "Skill<id>".
    private static SkillScrollList SkillList(int count, out ScrollRectCustom scroll)
    {
        // Each skill's row holds its name in column 0 of m_skill_s and 10 + id in column 0 of
        // m_skill_i. The latter is what a node's SP text shows, for example "19" for skill 9.
        GameObject root = W8World.Root();
        LoadDataManager load = root.AddComponent<LoadDataManager>();
        load.m_skill_s = new string[count, LoadDataManager.SKILL_S_LENGTH];
        load.m_skill_i = new int[count, LoadDataManager.SKILL_I_LENGTH];
        for (int i = 0; i < count; i++) { load.m_skill_s[i, 0] = "Skill" + i; load.m_skill_i[i, 0] = 10 + i; }
        var canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<GraphicRaycaster>();
        var view = new GameObject("Scroll");
        view.transform.SetParent(canvas.transform, false);
        view.AddComponent<RectTransform>().sizeDelta = new Vector2(400f, 200f);
        scroll = view.AddComponent<ScrollRectCustom>();
        var content = new GameObject("Content");
        content.SetActive(false); // wakes once its settings are in
        content.transform.SetParent(view.transform, false);
        RectTransform rect = content.AddComponent<RectTransform>();
        // The content is anchored and pivoted at its top-left corner, so a positive
        // anchoredPosition.y scrolls the list upwards. Its height starts at 0 and is set by the
        // list.
        rect.anchorMin = rect.anchorMax = rect.pivot = new Vector2(0f, 1f);
        rect.sizeDelta = new Vector2(400f, 0f);
        content.AddComponent<GridLayoutGroup>();
        SkillScrollList list = content.AddComponent<SkillScrollList>();
        var setting = ScriptableObject.CreateInstance<ScrollListSetting>();
        // The view is 200 high and rows are 50, so four rows fit exactly. That is why a pool of 4
        // nodes is enough to fill the view.
        setting.NodeLength = 4;
        setting.NodeHideCount = 1;
        setting.LayoutCellSize = new Vector2(400f, 50f);
        W8World.Set(list, "SelfData", setting);
        // Node is a private field set by name, from the SkillListNode prefab under Resources.
        W8World.Set(list, "Node", Resources.Load<GameObject>("Views/UIs/SkillListNode").GetComponent<RectTransform>());
        content.SetActive(true);
        // Holds one slot beyond the skills, filled with -1, to check that empty ids are dropped.
        // For 10 skills, the list therefore ends up 500 high, not 550.
        var ids = new int[count + 1];
        for (int i = 0; i < count; i++) ids[i] = i;
        ids[count] = -1; // an empty slot: dropped
        list.SetSkillIDs(ids, 100, false);
        InFrame(() => list.CreateList()); // as a screen's Update makes it
        W8World.Steps(2); // the grid placed the nodes at the end of that frame and is switched off in the next
        return list;
    }

    /// Runs the action inside the next frame, before its Updates (where the game's screens call it).
    private static void InFrame(System.Action action)
    {
        // The wrapper is a fresh delegate, so the later removal takes out only this subscription.
        // The finally block unhooks it even if the frame throws.
        System.Action once = () => action();
        StandIn.BeforeUpdate += once;
        try { StandIn.Step(); }
        finally { StandIn.BeforeUpdate -= once; }
    }

    /// The names the nodes show from the top of the list down, and how many nodes there are.
    private static string[] Rows(SkillScrollList list) =>
        list.GetComponentsInChildren<ButtonScrollList>().OrderByDescending(b => ((RectTransform)b.transform).anchoredPosition.y)
            .Select(b => b.transform.Find("Name").GetComponent<Text>().text).ToArray();

    /// <summary>
    /// Sends the same sequence of calls that the event system makes for one drag, in a single move
    /// from one point to another, then runs a frame so the list can update its nodes.
    /// </summary>
    private static void Drag(ScrollRectCustom scroll, Vector2 from, Vector2 to)
    {
        var data = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) { position = from, pressPosition = from };
        scroll.OnInitializePotentialDrag(data);
        scroll.OnBeginDrag(data);
        data.position = to;
        scroll.OnDrag(data);
        scroll.OnEndDrag(data);
        StandIn.Step();
    }

    [Fact]
    public void ListNodesAreReusedAsTheListScrollsEachShowingItsOwnItem()
    {
        W8World.Begin();
        SkillScrollList list = SkillList(10, out ScrollRectCustom scroll);
        RectTransform content = (RectTransform)list.transform;
        // Ten skills at 50 each gives 10 × 50 = 500, and the -1 slot adds nothing.
        Assert.Equal(500f, content.sizeDelta.y); // sized for all ten skills
        Assert.Equal(new[] { "Skill0", "Skill1", "Skill2", "Skill3" }, Rows(list));
        var nodes = list.GetComponentsInChildren<ButtonScrollList>().ToList();

        // Scrolled by 120, the view's top sits at row 120 / 50 = 2.4. Rows 2 to 5 are now the four
        // that touch the view, so the two top nodes moved to the bottom.
        Drag(scroll, new Vector2(0f, 0f), new Vector2(0f, 120f)); // up by 120: two rows pass out of view
        Assert.Equal(120f, content.anchoredPosition.y, 3);
        Assert.Equal(new[] { "Skill2", "Skill3", "Skill4", "Skill5" }, Rows(list));
        // A further 180 brings the scroll to 300 = 500 − 200, the end, which shows rows 6 to 9.
        Drag(scroll, new Vector2(0f, 0f), new Vector2(0f, 180f)); // to the end of the list
        Assert.Equal(new[] { "Skill6", "Skill7", "Skill8", "Skill9" }, Rows(list));
        // No node was created or destroyed while scrolling. The same four objects now show other
        // skills.
        Assert.True(list.GetComponentsInChildren<ButtonScrollList>().All(nodes.Contains)); // the same four nodes
        ButtonScrollList last = nodes.OrderBy(b => ((RectTransform)b.transform).anchoredPosition.y).First();
        Assert.Equal("19", last.transform.Find("SP").GetComponent<Text>().text);
        last.ButtonProc();
        // The node showing Skill9 answers a List query with its skill id, 9, not with its pool
        // position.
        Assert.Equal(9, UIManager.Instance.GetButtonEvent(eButtonActionType.List)); // the node answers with its skill

        // Dragging down by 300 returns the content to 0, so the top rows come back.
        Drag(scroll, new Vector2(0f, 300f), new Vector2(0f, 0f)); // back to the top
        Assert.Equal(new[] { "Skill0", "Skill1", "Skill2", "Skill3" }, Rows(list));
    }

    /// A finger pressed on a list node, moved by the given travel and lifted, sent as the event system's input module sends it.
    private static void DragOnNode(GameObject node, Vector2 travel)
    {
        // The node's world position is used as the screen point, and the press starts from it.
        Vector2 from = node.transform.position;
        var data = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) { position = from, pressPosition = from };
        UnityEngine.EventSystems.ExecuteEvents.Execute(node, data, UnityEngine.EventSystems.ExecuteEvents.pointerDownHandler); // selects the button
        // GetEventHandler finds the nearest IDragHandler on the node or its parents. The drag
        // therefore goes to the scroll view even though the press landed on a node.
        data.pointerDrag = UnityEngine.EventSystems.ExecuteEvents.GetEventHandler<UnityEngine.EventSystems.IDragHandler>(node);
        UnityEngine.EventSystems.ExecuteEvents.Execute(data.pointerDrag, data, UnityEngine.EventSystems.ExecuteEvents.initializePotentialDrag);
        UnityEngine.EventSystems.ExecuteEvents.Execute(data.pointerDrag, data, UnityEngine.EventSystems.ExecuteEvents.beginDragHandler);
        data.position = from + travel;
        UnityEngine.EventSystems.ExecuteEvents.Execute(data.pointerDrag, data, UnityEngine.EventSystems.ExecuteEvents.dragHandler);
        UnityEngine.EventSystems.ExecuteEvents.Execute(data.pointerDrag, data, UnityEngine.EventSystems.ExecuteEvents.endDragHandler);
        StandIn.Step();
    }

    [Fact]
    public void ADragOnAListClicksItsNodeOnlyWhenItEndsNearItsStart()
    {
        W8World.Begin();
        SkillScrollList list = SkillList(10, out ScrollRectCustom scroll);
        UIManager ui = UIManager.Instance;
        // The node currently showing the second skill is found by SelectIndex, not by its place in
        // the hierarchy.
        GameObject second = list.GetComponentsInChildren<ButtonScrollList>().First(b => b.SelectIndex == 1).gameObject;

        DragOnNode(second, new Vector2(0f, 30f)); // a short slide: still a click on the node
        Assert.Equal(1, ui.GetButtonEvent(eButtonActionType.List));
        // A 30 px slide both moves the content by 30 and still counts as a click on the node.
        Assert.Equal(30f, list.GetComponent<RectTransform>().anchoredPosition.y, 3); // and the list followed the finger

        DragOnNode(second, new Vector2(0f, 60f)); // a drag: the list scrolls, nothing is chosen
        Assert.Equal(-1, ui.GetButtonEvent(eButtonActionType.List));
        // 60 px is treated as a drag: nothing is chosen, and the content moves from 30 to 30 + 60
        // = 90.
        Assert.Equal(90f, list.GetComponent<RectTransform>().anchoredPosition.y, 3);
    }

    [Fact]
    public void VirtualPadDragGivesThePlayerADirectionAndReleaseStopsIt()
    {
        W8World.Started();
        // Per the comment, the false argument selects pad input with the pad following the touch,
        // which is what the drag below depends on.
        SaveDataManager.Instance.Private_AllInitialize(false); // pad input, the pad following the touch
        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(eUserSceneKind.Map.GetPath());
        PadController pad = null;
        // The map scene loads over several frames. Up to 300 frames are stepped until a
        // PadController exists.
        for (int i = 0; i < 300 && pad == null; i++) { StandIn.Step(); pad = Object.FindObjectOfType<PadController>(); }
        Assert.NotNull(pad); // made by the map's first turn
        W8World.Steps(120);
        CharacterManager chara = CharacterManager.Instance;
        // Reads the character manager's private move vector by name, so the pad's effect on the
        // player can be checked.
        Vector2 Move() => W8World.Get<Vector2>(chara, "m_playerMoveVector");

        var at = new Vector2(400f, 300f);
        Touch(TouchPhase.Began, at); StandIn.Step();
        // The finger is held 300 px straight below the touch point for ten frames. The lever then
        // points exactly down, and a pull that long turns on dash.
        for (int i = 0; i < 10; i++) { Touch(TouchPhase.Moved, at + new Vector2(0f, -300f)); StandIn.Step(); }
        Assert.Equal(Vector2.down, pad.GetLeverVector());
        Assert.Equal(Vector2.down, Move()); // MapScene hands the lever to the player's move
        Assert.True(pad.GetDash());
        float shown = pad.SelfGroup.alpha; // faded in at the touch

        Touch(TouchPhase.Ended, at + new Vector2(0f, -300f)); StandIn.Step();
        Input.SetTouches(); StandIn.Step();
        // Once the touch ends and the touch list is empty, the player's move vector drops back to
        // zero.
        Assert.Equal(Vector2.zero, Move());
        W8World.Steps(30);
        // Thirty frames after release, the pad's alpha has fallen below 60% of the value it had
        // while held.
        Assert.True(pad.SelfGroup.alpha < shown * 0.6f); // faded back out
    }

    [Fact]
    public void PadKeysMoveTheTitleCursorBetweenItsButtonsAndCirclePressesIt()
    {
        W8World.Started();
        TitleScene title = Object.FindObjectOfType<TitleScene>();
        // Steps up to 600 frames until the title's private m_turn_state reaches 2. Per the
        // comment, that is the touch prompt.
        for (int i = 0; i < 600 && W8World.Get<int>(title, "m_turn_state") != 2; i++) StandIn.Step(); // the touch prompt
        W8World.Steps(60);
        // A tap at the prompt moves the title on to its menu. The 30 frames afterwards let the
        // menu settle before pad input starts.
        Touch(TouchPhase.Began, new Vector2(100f, 100f)); StandIn.Step();
        Touch(TouchPhase.Ended, new Vector2(100f, 100f)); StandIn.Step();
        Input.SetTouches();
        W8World.Steps(30);
        HardkeyCursolEntry hard = title.GetComponent<HardkeyCursolEntry>();
        Transform cursor = title.transform.Find("CanvasMain/cursor");
        var seen = new List<string>();
        for (int i = 0; i < 4; i++)
        {
            TitleMenuTests.Pad(KeyCode.DownArrow);
            int no = hard.m_cur_list[0].m_cur_no;
            Button at = hard.m_btn_list[0].m_btns[no];
            // After each Down press, the cursor object sits exactly on the button chosen by
            // m_cur_no in the first list.
            Assert.Equal(at.transform.position, cursor.position);
            seen.Add(at.name);
        }
        Assert.Equal(new[] { "option", "newgame", "option", "newgame" }, seen); // hidden ones skipped, wrapping at the end
        Assert.False(title.transform.Find("CanvasEula").gameObject.activeSelf);
        // The Z key acts as circle. Sixteen frames cover the button's press-down animation before
        // its action opens the consent canvas.
        TitleMenuTests.Pad(KeyCode.Z); // circle: presses the button under the cursor, which dips, then acts
        W8World.Steps(16);
        Assert.True(title.transform.Find("CanvasEula").gameObject.activeSelf); // new game asks for the privacy consent
    }

    /// <summary>
    /// Counts the ButtonController objects under area that are active in the hierarchy, meaning the
    /// buttons actually shown.
    /// </summary>
    private static int ActiveButtons(GameObject area) =>
        area.GetComponentsInChildren<ButtonController>().Count(b => b.gameObject.activeInHierarchy);

    /// <summary>
    /// Runs a button's press directly through ButtonProc, the code a click on it runs.
    /// </summary>
    private static void Press(GameObject area, string path) => area.transform.Find(path).GetComponent<ButtonController>().ButtonProc();

    [Fact]
    public void ChoicesAndSystemMessagesShowTheirButtonCountsAndAnswerTheirButtons()
    {
        W8World.Started();
        // The dialogs look for a MainPlayerController to stop, so one is made before they are
        // opened.
        new GameObject("Hero").AddComponent<MainPlayerController>(); // the map's hero, whom dialogs stop
        StandIn.Step();
        UIManager ui = UIManager.Instance;
        GameObject select = GameObject.FindGameObjectWithTag("UIs/Canvas").transform.Find("Select").gameObject;
        // Three choices, with the second disabled. All three buttons show, but Button_1 is not
        // interactable.
        ui.Select_Setting(3, new[] { "a", "b", "c" }, new[] { true, false, true }, 0);
        Assert.True(ui.Select_CheckProc());
        Assert.Equal(3, ActiveButtons(select));
        Assert.Equal("b", select.transform.Find("Button_1/text").GetComponent<Text>().text);
        Assert.False(select.transform.Find("Button_1").GetComponent<Button>().interactable);
        StandIn.Step();
        Press(select, "Button_2"); // what the button's click runs
        // A press during the fade-in is not taken, so Select_Proc still returns -1.
        Assert.Equal(-1, ui.Select_Proc()); // still fading in
        W8World.Steps(60);
        Press(select, "Button_2"); // (the title scene behind reads and drops presses each frame)
        // After the fade-in, the press is taken: Select_Proc returns the pressed index, 2, and the
        // choice stops processing.
        Assert.Equal(2, ui.Select_Proc());
        Assert.False(ui.Select_CheckProc());
        W8World.Steps(30);
        Assert.False(select.activeSelf);

        GameObject sysMes = GameObject.FindGameObjectWithTag("UIs/Canvas").transform.Find("SysMes").gameObject;
        var answers = new List<string>();
        foreach (int count in new[] { 2, 1 })
        {
            // The foreach variable is fresh on each pass, so each lambda records the count of its
            // own pass: "no2" first, then "yes1".
            ui.SysMes_Show(false, "Save?", count, "Yes", "No", () => answers.Add("yes" + count), () => answers.Add("no" + count));
            Assert.Equal(count, ActiveButtons(sysMes));
            W8World.Steps(60);
            Assert.False(ui.SysMes_Proc());
            // Two buttons use the double layout, and one button uses the single layout. Only the
            // layout for the given count is active.
            Press(sysMes, count == 2 ? "button_space/double/no" : "button_space/single/yes");
            Assert.True(ui.SysMes_Proc());
            W8World.Steps(30);
            Assert.False(sysMes.activeSelf);
        }
        Assert.Equal(new[] { "no2", "yes1" }, answers);

        // With zero buttons, no button is shown, and a touch that begins and ends closes the
        // message.
        ui.SysMes_Show(true, "Got it", 0); // no buttons: a tap closes it
        Assert.Equal(0, ActiveButtons(sysMes));
        W8World.Steps(60);
        Input.SetTouches(new UnityEngine.Touch { fingerId = 0, phase = TouchPhase.Began }); StandIn.Step();
        Input.SetTouches(new UnityEngine.Touch { fingerId = 0, phase = TouchPhase.Ended }); StandIn.Step();
        Input.SetTouches();
        Assert.True(ui.SysMes_Proc());

        ui.Telop_Show("Chapter 1", 0f, 0f, 0.5f, 0.2f);
        GameObject telop = GameObject.FindGameObjectWithTag("UIs/Telop/Window");
        // Once the hide time is set, the telop closes by itself. The loop counts frames until
        // Telop_Proc reports it done, capped at 200.
        ui.Telop_SetHideTime(1f); // closes by itself, taps ignored
        Assert.Equal("Chapter 1", telop.GetComponentInChildren<Text>().text);
        int frames = 0;
        while (!ui.Telop_Proc() && frames++ < 200) StandIn.Step();
        // The telop closes between 55 and 75 frames after it starts.
        Assert.InRange(frames, 55, 75);
        W8World.Steps(30);
        Assert.False(telop.activeSelf);
    }

    /// <summary>
    /// Steps in 0.02 s frames until t is reached. The 0.001 margin stops an accumulated value such
    /// as 0.49999997 from adding an extra frame, so Seconds(0.5) runs 25 frames, while
    /// Seconds(0.25) runs 13 (0.26 s).
    /// </summary>
    private static void Seconds(float t) { for (float f = 0f; f < t - 0.001f; f += 0.02f) StandIn.Step(0.02f); }

    [Fact]
    public void FadesRunTheirCallbackOnceAndFlashingImagesBlinkInStep()
    {
        W8World.Begin();
        GameObject root = W8World.Root();
        W8World.Settings<FadeManagerObject>().FadeCanvas = Resources.Load<GameObject>("Views/FadeCanvas");
        // One flash setting: black to white and back, with red as the colour for items that cannot
        // flash, and 0.5 s per leg.
        var blink = new FlashSetting { MinColor = Color.black, MaxColor = Color.white, DefaultColor = Color.red, ProcTime = 0.5f };
        W8World.Settings<FlashManagerObject>().SettingList = new[] { blink };
        FadeManager fade = root.AddComponent<FadeManager>();
        FlashManager flash = root.AddComponent<FlashManager>();
        StandIn.Step();
        FadeSetting view = UnityEngine.Object.FindObjectOfType<FadeSetting>();
        var done = new List<string>();
        fade.FadeIn(0.5f, () => done.Add("in"));
        // A second fade requested while one is running is dropped, and its callback never runs.
        fade.FadeIn(0.1f, () => done.Add("ignored")); // one at a time
        Seconds(0.25f);
        Assert.True(fade.CheckNowFadeProc());
        // After 0.26 of the 0.5 s fade, the range is strictly between its ends, and no callback
        // has run yet.
        Assert.InRange(view.Range, 0.01f, 0.99f);
        Assert.Empty(done);
        Seconds(0.5f);
        Assert.False(fade.CheckNowFadeProc());
        Assert.Equal(1f, view.Range);
        // The fade-out stops at 0.25 instead of going all the way. Its callback runs once, after
        // the fade-in's.
        fade.FadeOut(0.2f, () => done.Add("out"), null, 0.25f);
        Seconds(0.5f);
        Assert.Equal(0.25f, view.Range);
        Assert.Equal(new[] { "in", "out" }, done);

        var image = new GameObject("Blink").AddComponent<Image>();
        image.gameObject.AddComponent<ImageFlashEntry>();
        var off = Button<ButtonController>(eButtonActionType.Default);
        // The helper's object gets a UI Button that is not interactable. This is what makes the
        // flash manager give it the default colour below.
        off.gameObject.AddComponent<Button>().interactable = false;
        flash.AddButton(off.gameObject, 0);
        StandIn.Step(); // the image registers
        var reds = new List<float>();
        // 51 frames of 0.02 s cover just over one second, that is two 0.5 s legs. The red channel
        // should therefore reach both extremes and pass through the middle.
        for (int i = 0; i < 51; i++) { StandIn.Step(0.02f); reds.Add(image.color.r); } // one second: a full cycle of two legs
        Assert.True(reds.Min() < 0.05f && reds.Max() > 0.95f);
        Assert.Contains(reds, r => r > 0.4f && r < 0.6f);
        Assert.Equal(Color.red, off.GetComponent<Image>().color); // not clickable: the default colour
    }
}
