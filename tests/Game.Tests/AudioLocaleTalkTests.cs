/*
 * xUnit tests for the audio manager, the locale manager, the text typer and the talk window.
 * W8World builds the smallest set of game objects these need: Begin points persistent data at a
 * new temp folder and registers default settings objects, Root adds the singleton root with a
 * UIManager, and Save and Audio add those managers to it. Private fields are read and written by
 * reflection. Each test calls the managers, advances frames with StandIn.Step, and then checks
 * sources, caches and text. Started and StartIn instead run the full GameHost up to the title
 * screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using RedBlueGames.Tools.TextTyper;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// The plainest objects the music, locale and talk jobs need, built through the game's own classes (what the editor's scene would hold).
internal static class W8World
{
    /// <summary>
    /// Reflection lets a test inject data such as SelfData or m_talk_window into fields that have
    /// no public setter.
    /// </summary>
    public static void Set(object target, string field, object value) => Field(target.GetType(), field).SetValue(target, value);

    public static T Get<T>(object target, string field) => (T)Field(target.GetType(), field).GetValue(target);

    private static FieldInfo Field(Type type, string name)
    {
        // Walks up the base types because Type.GetField does not return private fields declared on
        // a base class, even with NonPublic set.
        for (Type t = type; t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null) return f;
        }
        // A missing field throws rather than returning null, so a renamed field makes the test
        // fail at once.
        throw new MissingFieldException(type.Name, name);
    }

    /// A fresh engine, a temp save folder, and the settings holder filled with default settings objects.
    public static string Begin()
    {
        StandIn.Reset();
        // A GUID-named folder per run keeps save files of different tests apart. Begin creates the
        // folder but never deletes it.
        string dir = Path.Combine(Path.GetTempPath(), "w8-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Application.persistentDataPath = dir;
        var holder = new GameObject("ScriptableObjectList") { tag = TagName.ScriptableObjectList };
        var list = holder.AddComponent<ScriptableObjectList>();
        // The six settings types are written straight into the list's private dictionary, so
        // GetData<T> later returns these default instances.
        var data = Get<Dictionary<Type, ScriptableObject>>(list, "m_data_list");
        foreach (Type t in new[] { typeof(EventManagerObject), typeof(FPSManagerObject), typeof(MessageManagerObject),
                                   typeof(FadeManagerObject), typeof(FlashManagerObject), typeof(CacheManagerObject) })
            data[t] = ScriptableObject.CreateInstance(t);
        return dir;
    }

    public static T Settings<T>() where T : ScriptableObject => Util.GetScriptableObjectList().GetData<T>();

    /// The singleton root with an event system and a UIManager.
    public static GameObject Root()
    {
        var root = new GameObject("SingletonObject") { tag = TagName.SingletonObject };
        var events = new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
        var ui = root.AddComponent<UIManager>();
        Set(ui, "SelfData", ScriptableObject.CreateInstance<UIManagerObject>());
        Set(ui, "MainEventSystem", events);
        return root;
    }

    public static SaveDataManager Save(GameObject root)
    {
        SaveDataManager save = root.AddComponent<SaveDataManager>();
        save.AllReset();
        return save;
    }

    public static AudioManager Audio(GameObject root, int channels)
    {
        // The AudioObject-tagged object is where Sources() looks for AudioSources. The tests treat
        // the first source as the BGM channel and the rest as SE channels.
        new GameObject("AudioObject") { tag = "AudioObject" };
        var data = ScriptableObject.CreateInstance<AudioManagerObject>();
        data.m_se_channelCount = channels;
        AudioManager audio = root.AddComponent<AudioManager>();
        Set(audio, "SelfData", data);
        StandIn.Step(); // Start: the channels
        return audio;
    }

    public static GameObject Tagged(string tag, GameObject parent = null)
    {
        var go = new GameObject(tag) { tag = tag };
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    public static void Steps(int n) { for (int i = 0; i < n; i++) StandIn.Step(); }

    /// <summary>The game started by the host (GameHost, --debug when asked) up to the Title scene, saving into a fresh temp folder.</summary>
    public static void Started(bool debug = false)
    {
        StandIn.Reset();
        string dir = Path.Combine(Path.GetTempPath(), "w8-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Application.persistentDataPath = dir;
        GameHost.Start(debug);
        // The run must reach the title screen within 1000; otherwise the test fails here.
        Assert.True(GameHost.RunUntilTitle(1000));
    }
}

/// Music and sound, locale, talk window (its portraits through the talk opcodes: EventScriptTests).
public class AudioLocaleTalkTests
{
    private static AudioSource[] Sources() => GameObject.FindGameObjectWithTag("AudioObject").GetComponents<AudioSource>();

    private static string[] SeNames(AudioManager audio)
    {
        // Each element of m_se_source_list is read through its m_name field, giving the names of
        // the sound effects currently held on channels.
        var list = W8World.Get<IList>(audio, "m_se_source_list");
        return list.Cast<object>().Select(s => W8World.Get<string>(s, "m_name")).ToArray();
    }

    [Fact]
    public void BgmPlayLoadsTheClipByNameAndPlaysIt()
    {
        // "none" is played first, and only the later BGM01 call is expected to be on the source.
        W8World.Begin();
        AudioManager audio = W8World.Audio(W8World.Root(), 2);
        audio.BGM_Play("none");
        audio.BGM_Play(AudioName.BGM01);
        StandIn.Step();
        AudioSource bgm = Sources()[0];
        Assert.True(bgm.isPlaying);
        Assert.Equal(AudioName.BGM01, bgm.clip.name);
        Assert.True(bgm.loop);
        // After ten frames the volume is strictly between 0 and 1, which shows a fade-in rather
        // than an instant start.
        W8World.Steps(10);
        Assert.InRange(bgm.volume, 0.01f, 0.99f); // fading in
    }

    [Fact]
    public void BgmChangeIsQueuedBehindAFadeOutAndTheSameTrackIsANoOp()
    {
        W8World.Begin();
        AudioManager audio = W8World.Audio(W8World.Root(), 2);
        // Fade-in is turned off so the volume is exactly 1 right after play, which makes the no-op
        // check on a repeated BGM01 exact.
        W8World.Get<AudioManagerObject>(audio, "SelfData").m_bgm_playFadeIn = false;
        audio.BGM_Play(AudioName.BGM01);
        StandIn.Step();
        AudioSource bgm = Sources()[0];
        audio.BGM_Play(AudioName.BGM01);
        StandIn.Step();
        Assert.Equal(1f, bgm.volume);
        audio.BGM_Play(AudioName.BGM02);
        // A different track does not cut in. After 30 frames the old clip is still there at a
        // lower volume, and after 60 more the new track plays at full volume.
        W8World.Steps(30);
        Assert.Equal(AudioName.BGM01, bgm.clip.name); // still fading out
        Assert.True(bgm.volume < 1f);
        W8World.Steps(60);
        Assert.True(bgm.isPlaying);
        Assert.Equal(AudioName.BGM02, bgm.clip.name);
        Assert.Equal(1f, bgm.volume);
        audio.BGM_Play(AudioName.BGM03);
        W8World.Steps(30);
        audio.BGM_Stop(); // a stop during the fade-out drops the queued track
        W8World.Steps(120);
        Assert.False(bgm.isPlaying);
    }

    [Fact]
    public void SePlaysOncePerFrameOnIdleChannelsAndIsDroppedWhenAllAreBusyOrMuted()
    {
        W8World.Begin();
        AudioManager audio = W8World.Audio(W8World.Root(), 2);
        // Two plays of the same effect in one frame take only one channel.
        audio.SE_Play(AudioName.SE05);
        audio.SE_Play(AudioName.SE05);
        StandIn.Step();
        Assert.Equal(1, Sources().Skip(1).Count(s => s.isPlaying));

        // With two SE channels, three different effects in one frame keep the first two, and SE07
        // is dropped.
        audio.SE_Play(AudioName.SE00);
        audio.SE_Play(AudioName.SE06);
        audio.SE_Play(AudioName.SE07);
        StandIn.Step();
        Assert.Equal(new[] { AudioName.SE00, AudioName.SE06 }, SeNames(audio));
        audio.SE_AllStop(); // SE00 is protected
        Assert.Equal(1, Sources().Skip(1).Count(s => s.isPlaying));

        // With the parent muted, a new effect never reaches a channel.
        audio.SE_SetMuteParent(true);
        audio.SE_Play(AudioName.SE08);
        StandIn.Step();
        Assert.DoesNotContain(AudioName.SE08, SeNames(audio));
    }

    [Fact]
    public void ClipCacheEvictsTheOverflowAndRejectsOversizedBatches()
    {
        W8World.Begin();
        AudioManager audio = W8World.Audio(W8World.Root(), 1);
        var cache = W8World.Get<Dictionary<string, AudioKeepData>>(audio, "m_bgm_dic");
        // With the limit at 3, loading a fourth clip evicts the oldest, BGM01. A batch of two
        // evicts two entries. A batch of four, larger than the limit, leaves the count at 3.
        audio.BGM_SetLoadMaxCount(3);
        audio.BGM_Load(new[] { AudioName.BGM01, AudioName.BGM02, AudioName.BGM03 }, false);
        Assert.Equal(3, cache.Count);
        audio.BGM_Load(AudioName.BGM04);
        Assert.Equal(3, cache.Count);
        Assert.False(cache.ContainsKey(AudioName.BGM01));
        audio.BGM_Load(new[] { AudioName.BGM05, AudioName.BGM06 }, false);
        Assert.Equal(3, cache.Count);
        Assert.True(cache.ContainsKey(AudioName.BGM05) && cache.ContainsKey(AudioName.BGM06));
        audio.BGM_Load(new[] { "a", "b", "c", "d" }, false);
        Assert.Equal(3, cache.Count);
    }

    private static LocaleManager Locale(GameObject root, bool useDevice)
    {
        var data = ScriptableObject.CreateInstance<LocaleManagerObject>();
        // The fourth language is disabled, so a device language mapping to it falls back, and JP
        // is the default when the device language is not used.
        data.m_languageEnables = new[] { true, true, true, false };
        data.m_defaultInitLanguage = eLocaleLanguage.JP;
        data.m_useDeviceLanguage = useDevice;
        data.m_initPlayUseDeviceLanguage = useDevice;
        LocaleManager locale = root.AddComponent<LocaleManager>();
        locale.m_selfObject = data;
        return locale;
    }

    [Fact]
    public void LocaleInitializeChoosesTheLanguageOnFirstPlayAndTakesAPendingChange()
    {
        W8World.Begin();
        GameObject root = W8World.Root();
        SaveDataManager save = W8World.Save(root);
        LocaleManager locale = Locale(root, true);
        SystemLanguage device = Application.systemLanguage;

        // First play with the device language on: a Traditional Chinese device gives TW, and the
        // first-play flag is saved as 1.
        Application.systemLanguage = SystemLanguage.ChineseTraditional;
        locale.Initialize();
        Assert.Equal(eLocaleLanguage.TW, locale.m_now_language);
        Assert.Equal(1, save.m_sys_i[SaveDataManager.eSystemData.Language_FirstPlay]);

        Application.systemLanguage = SystemLanguage.Japanese;
        locale.Initialize(); // later plays keep the saved language
        Assert.Equal(eLocaleLanguage.TW, locale.m_now_language);

        // A queued language does not change the running language; only the next Initialize applies
        // it and clears Language_Next back to 0.
        locale.SetNextPlayLanguage(eLocaleLanguage.EN);
        Assert.Equal(eLocaleLanguage.TW, locale.m_now_language);
        locale.Initialize();
        Assert.Equal(eLocaleLanguage.EN, locale.m_now_language);
        Assert.Equal(0, save.m_sys_i[SaveDataManager.eSystemData.Language_Next]);

        Application.systemLanguage = SystemLanguage.ChineseSimplified; // CN is not enabled: English
        Assert.Equal(eLocaleLanguage.EN, locale.GetDeviceLanguage());

        // After a save reset and with the device language off, Initialize falls back to the JP
        // default.
        save.AllReset();
        UnityEngine.Object.DestroyImmediate(locale);
        locale = Locale(root, false);
        locale.Initialize();
        Assert.Equal(eLocaleLanguage.JP, locale.m_now_language);
        Application.systemLanguage = device;
    }

    /// <summary>The camp menu's skill detail window (a passive slot's change screen), opened through the menu's buttons from the map;
    /// header: the character's first skill panel, on the way.</summary>
    private static RectTransform SkillDetailWindow(out Transform header)
    {
        MenuScene menu = TitleMenuTests.OpenMapMenu(out MapScene _);
        // Shown returns the first transform at the path, across all canvases in m_canvas_list,
        // that is active in the hierarchy. Null canvases and hidden copies are skipped.
        Transform Shown(string path) => W8World.Get<GameObject[]>(menu, "m_canvas_list").Select(c => c?.transform.Find(path))
            .FirstOrDefault(t => t != null && t.gameObject.activeInHierarchy);
        TitleMenuTests.MenuTap(menu, "Panel_1/ButtonSpace/Button_0");
        TitleMenuTests.MenuWait(menu);
        TitleMenuTests.MenuTap(menu, "Panel_2/DefaultButtonSpace/GodsButton");
        StandIn.Step(2f);   // the first-visit hint's OK opens after a short wait
        StandIn.Step();
        TitleMenuTests.MenuTap(menu, "tutorial/window/ok");
        header = Shown("Panel_2/ValueWindow/chara_passive/space_1");
        // Picks the first of space_1 to space_4 whose button is showing.
        string slot = Enumerable.Range(1, 4).Select(i => "Panel_2/ValueWindow/chara_passive/space_" + i + "/button").First(p => Shown(p) != null);
        TitleMenuTests.MenuTap(menu, slot);   // the first slot, selected first: one tap opens it
        TitleMenuTests.MenuWait(menu);
        return (RectTransform)Shown("EquipWindow");
    }

    private static void StartIn(string dir)
    {
        StandIn.Reset();
        Application.persistentDataPath = dir;
        GameHost.Start(false);
        Assert.True(GameHost.RunUntilTitle(1000));
    }

    /// <summary>A tag in the shipped help list (the camp menu's help), made as the menu makes it.</summary>
    private static LocaleText HelpTag() =>
        UnityEngine.Object.Instantiate(CacheManager.Instance.GetPrefabCanvas(CacheManager.ePrefabCanvas.Help)).transform
            .Find("window/sel_space/scroll_view/content/btn_0/text").GetComponent<LocaleText>();

    [Fact]
    public void LocaleComponentsTakeTheStartedLanguage_AQueuedChangeAppliesOnTheNextStart()
    {
        // Both starts use the same folder, so the second start reads the language that the first
        // one queued.
        string dir = Path.Combine(Path.GetTempPath(), "w8d-locale-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        SystemLanguage device = Application.systemLanguage;
        Application.systemLanguage = SystemLanguage.Japanese;
        try
        {
            StartIn(dir);
            Assert.Equal(eLocaleLanguage.JP, LocaleManager.Instance.m_now_language);
            Assert.Equal("なし", HelpTag().text);
            Assert.Equal(42, HelpTag().fontSize);
            // Japanese layout values for the detail window and its header; the English start below
            // expects a taller window, a smaller title font and a shifted icon.
            RectTransform window = SkillDetailWindow(out Transform header);
            Assert.Equal(new Vector2(683.8f, 300.6f), window.sizeDelta);
            Assert.Equal(new Vector2(-485.35f, 354.19f), window.anchoredPosition);
            Assert.Equal(34, header.Find("title").GetComponent<Text>().fontSize);
            Assert.Equal(new Vector2(64f, 64f), ((RectTransform)header.Find("Icon")).sizeDelta);
            Assert.Equal(new Vector2(89.6f, -11.6f), ((RectTransform)header.Find("Icon")).anchoredPosition);

            LocaleManager.Instance.SetNextPlayLanguage(eLocaleLanguage.EN);
            Assert.Equal("なし", HelpTag().text); // this play keeps its language

            StartIn(dir);
            Assert.Equal(eLocaleLanguage.EN, LocaleManager.Instance.m_now_language);
            Assert.Equal("None", HelpTag().text);
            Assert.Equal(32, HelpTag().fontSize);
            window = SkillDetailWindow(out header);
            Assert.Equal(new Vector2(683.8f, 345.0f), window.sizeDelta);
            Assert.Equal(new Vector2(-485.35f, 331.99f), window.anchoredPosition);
            Assert.Equal(30, header.Find("title").GetComponent<Text>().fontSize);
            Assert.Equal(new Vector2(64f, 64f), ((RectTransform)header.Find("Icon")).sizeDelta);
            Assert.Equal(new Vector2(125f, -11.6f), ((RectTransform)header.Find("Icon")).anchoredPosition);
        }
        finally
        {
            // Restored in finally so a failing assert does not leave the device language or the
            // temp folder changed for other tests.
            Application.systemLanguage = device;
            StandIn.Reset();
            Directory.Delete(dir, true);
        }
    }

    private static TextTyper Typer(out Text text)
    {
        text = new GameObject("Message").AddComponent<Text>();
        TextTyper typer = new GameObject("Typer").AddComponent<TextTyper>();
        typer.Initialize(text, 3, false, 0f);
        return typer;
    }

    private static int FramesToType(SaveDataManager save, TalkSpeedType speed)
    {
        save.Sys_SetTalkSpeed((int)speed);
        TextTyper typer = Typer(out _);
        typer.TypeText("abcdefghij");
        int frames = 0;
        // Each step advances 0.001 s. The 2000-frame cap makes a typer that never finishes return
        // 2000 instead of hanging the test.
        while (typer.IsTyping && frames < 2000) { StandIn.Step(0.001f); frames++; }
        return frames;
    }

    [Fact]
    public void TyperDelayFollowsTheTalkSpeed()
    {
        W8World.Begin();
        SaveDataManager save = W8World.Save(W8World.Root());
        int fast = FramesToType(save, TalkSpeedType.FAST);
        int normal = FramesToType(save, TalkSpeedType.DEFAULT);
        int late = FramesToType(save, TalkSpeedType.LATE);
        // At 0.001 s per frame the three ranges match roughly 0.01, 0.02 and 0.04 s per wait, so
        // each slower speed about doubles the delay.
        Assert.InRange(fast, 85, 95); // 9 waits of 0.01s after the first character
        Assert.InRange(normal, 172, 188);
        Assert.InRange(late, 345, 375);
    }

    [Fact]
    public void TyperCommandsWaitClearScrollSkipAndFinish()
    {
        W8World.Begin();
        W8World.Save(W8World.Root());
        TextTyper typer = Typer(out Text text);
        var taps = new List<bool>();
        bool? finished = null;
        typer.TapWaitImageSetActive = taps.Add;
        typer.PrintCompleted = c => finished = c;

        // %w stops at "ab" and shows the tap icon. After release, %c clears the text so only "ef"
        // remains, and %F finishes with true. The icon reports true and then false.
        typer.TypeText("ab%wcd%cef%F");
        W8World.Steps(20);
        Assert.True(typer.CheckNowWaiting());
        Assert.Equal("ab", text.text);
        typer.ReleaseWaiting();
        W8World.Steps(20);
        Assert.Equal("ef", text.text);
        Assert.Equal(new[] { true, false }, taps);
        Assert.True(finished);

        finished = null;
        // Each %r starts a new line and the oldest is dropped, leaving the last three; %k ends
        // with finished set to false.
        typer.TypeText("1%r2%r3%r4%k");
        W8World.Steps(30);
        Assert.Equal("2\n3\n4", text.text);
        Assert.False(finished);

        // With %S the whole text up to %w appears after a single step.
        typer.TypeText("%Sabcdefgh%wij");
        StandIn.Step();
        Assert.Equal("abcdefgh", text.text);
    }

    [Fact]
    public void SetMessageTypesIntoTheTalkWindow()
    {
        W8World.Begin();
        GameObject root = W8World.Root();
        W8World.Save(root);
        // The window and its children are found by tag, so each part is created with the tag the
        // talk code looks for, and the window is injected into UIManager through m_talk_window.
        GameObject window = W8World.Tagged("UIs/Talk/Window");
        window.AddComponent<CanvasGroup>();
        W8World.Tagged("UIs/Talk/Text_Title", window).AddComponent<Text>();
        Text message = W8World.Tagged("UIs/Talk/Text_Message", window).AddComponent<Text>();
        W8World.Tagged("UIs/Talk/TapWait", window).AddComponent<Image>();
        W8World.Tagged("UIs/Talk/TextTyper").AddComponent<TextTyper>();
        W8World.Set(UIManager.Instance, "m_talk_window", window);
        window.SetActive(false);
        MessageManager talk = root.AddComponent<MessageManager>();

        talk.SetMessage("Guide", "Hello%w there%F");
        Assert.True(talk.IsTalkStart());
        W8World.Steps(30);
        talk.DrawMessage();
        Assert.True(window.activeSelf);
        Assert.Equal("Guide", GameObject.FindGameObjectWithTag("UIs/Talk/Text_Title").GetComponent<Text>().text);
        Assert.Equal("Hello", message.text);
        Assert.True(talk.CheckNowWaiting());
        // After the release the talk ends: the message text is emptied and the window is hidden
        // again.
        talk.RequestNextMessage();
        W8World.Steps(30);
        Assert.False(talk.CheckTalkingNow());
        Assert.False(talk.CheckActive());
        Assert.Equal(string.Empty, message.text);
        Assert.False(window.activeSelf);
    }
}
