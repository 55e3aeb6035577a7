using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// J4: event scripts run by EventManager from Resources "Bin/&lt;file&gt;" with the string table
/// "Bin/ev_str_&lt;file&gt;_&lt;lang&gt;". Each test writes its own script bytes into a temp assets folder.
/// </summary>
public class EventScriptTests : IDisposable
{
    // Opcodes as EventNames names them.
    const short FINISH = EventNames.EV_FINISH, JUMP = EventNames.EV_JUMP, CALL = EventNames.EV_CALL_BLOCK,
        BACK = EventNames.EV_BACK_BLOCK, CHECK_NUMBER = EventNames.EV_CHECK_NUMBER, START_EVENT = EventNames.EV_START_EVENT,
        CHANGE_EVENT = EventNames.EV_CHANGE_EVENT, START_SUB_EVENT = EventNames.EV_START_SUB_EVENT, WAIT = EventNames.EV_WAIT, WAIT_TIME = EventNames.EV_WAIT_TIME,
        EF_ON = EventNames.EV_EF_ON, EF_OFF = EventNames.EV_EF_OFF, EF_ON_RANGE = EventNames.EV_EF_ON_RANGE,
        EF_OFF_RANGE = EventNames.EV_EF_OFF_RANGE, MONEY_CHECK = EventNames.EV_MONEY_CHECK, MONEY_LOST = EventNames.EV_MONEY_LOST,
        LEVEL_SET = EventNames.EV_LEVEL_SET, TALK = EventNames.EV_TALK, SE_PLAY_DELAY = EventNames.EV_SE_PLAY_DELAY, LEVEL_ADD = EventNames.EV_LEVEL_ADD;

    readonly string m_dir;
    readonly string m_oldRoot;
    readonly Action<string> m_oldLog;
    readonly List<string> m_log = new List<string>();

    public EventScriptTests()
    {
        StandIn.Reset();
        m_oldRoot = Resources.Root;
        m_dir = Path.Combine(Path.GetTempPath(), "w3_evscript_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(m_dir, "Bin"));
        // The settings and views beside the program, so the host's root finds them in this folder too.
        foreach (string dir in new[] { "ScriptableObject", "Views" })
        {
            foreach (string f in Directory.GetFiles(Path.Combine(m_oldRoot, dir), "*", SearchOption.AllDirectories))
            {
                string dst = Path.Combine(m_dir, Path.GetRelativePath(m_oldRoot, f));
                Directory.CreateDirectory(Path.GetDirectoryName(dst));
                File.Copy(f, dst);
            }
        }
        Resources.Root = m_dir;
        m_oldLog = StandIn.LogSink;
        StandIn.LogSink = m_log.Add;
    }

    /// <summary>The singleton root with only the managers a script without views reaches.</summary>
    static void PlainRoot()
    {
        var root = new GameObject("SingletonObject");
        root.tag = TagName.SingletonObject;
        var list = new GameObject("ScriptableObjectList");
        list.tag = TagName.ScriptableObjectList;
        list.AddComponent<ScriptableObjectList>().LoadData();
        root.AddComponent<SaveDataManager>();
        root.AddComponent<LocaleManager>();
        root.AddComponent<BelraLor_System>();
        root.AddComponent<EventManager>();
        root.AddComponent<MessageManager>();
    }

    /// <summary>
    /// The host's singleton root (GameHost) with the managers InitScene adds that talk needs, the UI set up as
    /// InitScene does, and a hero on the map for talk to stop.
    /// </summary>
    static void HostRoot()
    {
        GameObject root = GameHost.CreateSingletonRoot();
        Util.GetScriptableObjectList().LoadData();
        root.AddComponent<BelraLor_System>();
        root.AddComponent<EventManager>();
        root.AddComponent<MessageManager>();
        root.AddComponent<MultiTouchManager>();
        root.AddComponent<CharacterManager>();
        // The talk window fades through its CanvasGroup; the typer is looked up while the window is hidden.
        GameObject window = GameObject.FindGameObjectWithTag("UIs/Talk/Window");
        if (window.GetComponent<CanvasGroup>() == null) window.AddComponent<CanvasGroup>();
        if (GameObject.FindGameObjectWithTag("UIs/Talk/TextTyper") == null)
        {
            var typer = new GameObject("TextTyper");
            typer.transform.SetParent(GameObject.FindGameObjectWithTag("UIs/Canvas").transform, false);
            typer.tag = "UIs/Talk/TextTyper";
            typer.AddComponent<RedBlueGames.Tools.TextTyper.TextTyper>();
        }
        UIManager.Instance.UtilUI_Initialize();
        new GameObject("Hero").AddComponent<MainPlayerController>();
        StandIn.Step();
    }

    /// <summary>A tap as MultiTouchManager sees it: a touch that begins and ends at once.</summary>
    static void Tap()
    {
        Input.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Began });
        Frame();
        Input.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Ended });
        Frame();
        Input.SetTouches();
    }

    public void Dispose()
    {
        StandIn.Reset();
        Resources.Root = m_oldRoot;
        StandIn.LogSink = m_oldLog;
        try { Directory.Delete(m_dir, true); } catch (IOException) { }
    }

    static EventManager Ev => EventManager.Instance;

    /// <summary>One frame as MapScene.Update drives events.</summary>
    static void Frame(float deltaTime = 1f / 60f)
    {
        Ev.MainProc();
        Ev.PlayEventAll();
        StandIn.Step(deltaTime);
    }

    // ---- script builder -------------------------------------------------------------------------

    /// <summary>One eventer: command bytes (big-endian) and block starts.</summary>
    sealed class Eventer
    {
        public readonly string Name;
        public readonly List<byte> Code = new List<byte>();
        public readonly List<int> Blocks = new List<int>();
        readonly ScriptFile m_file;
        public Eventer(ScriptFile file, string name) { m_file = file; Name = name; }

        public Eventer Block() { Blocks.Add(Code.Count); return this; }
        public Eventer Op(short code) => S16(code);
        public Eventer U8(int v) { Code.Add((byte)v); return this; }
        public Eventer S16(int v) { Code.Add((byte)(v >> 8)); Code.Add((byte)v); return this; }
        public Eventer S32(int v) { S16(v >> 16); return S16(v); }
        public Eventer Str(string text) => S16(m_file.AddString(text));
    }

    /// <summary>An event file and its string table, laid out as SetEventer and SetEventStringData read them.</summary>
    sealed class ScriptFile
    {
        readonly List<Eventer> m_eventers = new List<Eventer>();
        readonly List<string> m_strings = new List<string>();

        public Eventer Add(string name)
        {
            var e = new Eventer(this, name);
            m_eventers.Add(e);
            return e;
        }

        /// <summary>1-based index into the string table.</summary>
        public int AddString(string text)
        {
            m_strings.Add(text);
            return m_strings.Count;
        }

        /// <summary>
        /// Count byte, names ended by byte 10, then a 6-byte entry each (offset, size). An eventer's data starts at
        /// (end of names) - 1 + offset: its block count, block offsets, then the commands; size covers all three.
        /// </summary>
        public byte[] Bytes()
        {
            var names = new List<byte> { (byte)m_eventers.Count };
            foreach (var e in m_eventers) { names.AddRange(Encoding.UTF8.GetBytes(e.Name)); names.Add(10); }
            int namesEnd = names.Count;
            int dataStart = namesEnd + 6 * m_eventers.Count;
            var table = new List<byte>();
            var data = new List<byte>();
            foreach (var e in m_eventers)
            {
                var body = new List<byte>();
                Put(body, e.Blocks.Count, 2);
                foreach (int b in e.Blocks) Put(body, b, 2);
                body.AddRange(e.Code);
                Put(table, dataStart + data.Count - namesEnd + 1, 4);
                Put(table, body.Count, 2);
                data.AddRange(body);
            }
            names.AddRange(table);
            names.AddRange(data);
            return names.ToArray();
        }

        /// <summary>11 header bytes, a 4-byte count, then per string a 2-byte length and the UTF-8 bytes plus one end byte.</summary>
        public byte[] StringBytes()
        {
            var s = new List<byte>(new byte[11]);
            Put(s, m_strings.Count, 4);
            foreach (string text in m_strings)
            {
                byte[] b = Encoding.UTF8.GetBytes(text);
                Put(s, b.Length + 1, 2);
                s.AddRange(b);
                s.Add(0);
            }
            return s.ToArray();
        }

        static void Put(List<byte> dst, int v, int width)
        {
            for (int i = width - 1; i >= 0; i--) dst.Add((byte)(v >> (8 * i)));
        }
    }

    void Write(string fileName, ScriptFile file)
    {
        File.WriteAllBytes(Path.Combine(m_dir, "Bin", fileName + ".bytes"), file.Bytes());
        File.WriteAllBytes(Path.Combine(m_dir, "Bin", "ev_str_" + fileName + "_jp.bytes"), file.StringBytes());
    }

    // ---- the rules the scripts rest on ------------------------------------------------------------

    [Fact]
    public void ReadEventReadsBigEndianFieldsOfEachWidth()
    {
        PlainRoot();
        var file = new ScriptFile();
        file.Add("r").U8(0x01).U8(0x2C).S16(-10).S32(-100).S16(150).S16(-10).U8(1).U8(2).U8(0x7F);
        Write("ev_read", file);

        Assert.Equal(0, Ev.SetEventer("ev_read", "r"));
        Assert.Equal(300, Ev.ReadEvent(2));
        Assert.Equal(0xFFF6, Ev.ReadEvent(2));                  // unsigned: the caller casts to short
        Assert.Equal(-100, Ev.ReadEvent(4));
        Assert.Equal(1.5f, Ev.GetReadEventFloatToShort(2));
        Assert.Equal(-1.0f, Ev.GetReadEventFloatToShort(1));
        Assert.True(Ev.GetReadEventBool());
        Assert.False(Ev.GetReadEventBool());                    // only 1 is true
        Assert.Equal(0x7F, Ev.ReadEvent(1));
    }

    [Fact]
    public void SetEventerTakesTheNamedEventersBlockTableAndTheFirstFreeSlot()
    {
        PlainRoot();
        var file = new ScriptFile();
        file.Add("first").Block().Op(EF_ON).S16(1).Op(FINISH);
        file.Add("second")
            .Block().Op(JUMP).U8(2).S16(0)
            .Block().Op(EF_ON).S16(2)
            .Block().Op(EF_ON).S16(3).Op(FINISH);
        file.Add("third").Block().Op(EF_ON).S16(4).Op(JUMP).U8(1).S16(0)
            .Block().Op(EF_ON).S16(5).Op(FINISH);
        Write("ev_hdr", file);

        Assert.Equal(0, Ev.SetEventer("ev_hdr", "second"));
        Assert.Equal(1, Ev.SetEventer("ev_hdr", "third"));
        Assert.True(Ev.IsPlayingEventer("ev_hdr", "third"));
        Frame();
        Assert.Equal(new[] { false, false, true, true, true }, new[] { Ev.CheckFlag(1), Ev.CheckFlag(2), Ev.CheckFlag(3), Ev.CheckFlag(4), Ev.CheckFlag(5) });
        Assert.Equal(0, Ev.GetPlayingCount());
        var names = new List<string>();
        Ev.CreateEventNameList("ev_hdr", names);
        Assert.Equal(new[] { "first", "second", "third" }, names);
    }

    [Fact]
    public void MissingOrMalformedFilesStartNothing()
    {
        PlainRoot();
        var file = new ScriptFile();
        file.Add("main").Block().Op(EF_ON).S16(7).Op(FINISH);
        Write("ev_ok", file);
        byte[] good = file.Bytes();
        File.WriteAllBytes(Path.Combine(m_dir, "Bin", "ev_cut.bytes"), good[..(good.Length - 3)]);
        File.Copy(Path.Combine(m_dir, "Bin", "ev_str_ev_ok_jp.bytes"), Path.Combine(m_dir, "Bin", "ev_str_ev_cut_jp.bytes"));

        Assert.Equal(-1, Ev.SetEventer("ev_none", "main"));
        Assert.Equal(-1, Ev.SetEventer("ev_cut", "main"));
        Assert.Equal(0, Ev.GetPlayingCount());
        Assert.Equal(0, Ev.SetEventer("ev_ok", "main"));
        Frame();
        Assert.True(Ev.CheckFlag(7));
    }

    [Fact]
    public void FlagsTurnOnAndOffAndNegativeNumbersTestTheClearBit()
    {
        PlainRoot();
        var file = new ScriptFile();
        file.Add("flags")
            .Block().Op(EF_ON).S16(37).Op(EF_ON_RANGE).S16(70).S16(74).Op(EF_OFF).S16(72).Op(EF_OFF_RANGE).S16(74).S16(74)
            .Op(JUMP).U8(1).S16(-37)                                // flag 37 is on: not taken
            .Op(EF_ON).S16(90)
            .Op(JUMP).U8(2).S16(-38)                                // flag 38 is off: taken
            .Block().Op(EF_ON).S16(91)
            .Block().Op(FINISH);
        Write("ev_flag", file);

        Assert.Equal(0, Ev.SetEventer("ev_flag", "flags"));
        Frame();
        Assert.Equal(1 << 5, Ev.m_ef[1]);                           // flag 37 is word 1, bit 5
        Assert.True(Ev.CheckFlag(0) && Ev.CheckFlag(37) && !Ev.CheckFlag(-37) && !Ev.CheckFlag(38) && Ev.CheckFlag(-38));
        Assert.True(Ev.CheckFlag(70) && Ev.CheckFlag(73) && !Ev.CheckFlag(72) && !Ev.CheckFlag(74) && Ev.CheckFlag(-72));
        Assert.True(Ev.CheckFlag(90) && !Ev.CheckFlag(91));
    }

    [Fact]
    public void CheckNumberJumpsToTheBlockOfTheChosenEntry()
    {
        PlainRoot();
        var file = new ScriptFile();
        file.Add("pick")
            .Block().Op(CHECK_NUMBER).S16(3).U8(1).U8(3).U8(2)
            .Block().Op(EF_ON).S16(1).Op(FINISH)
            .Block().Op(EF_ON).S16(2).Op(FINISH)
            .Block().Op(EF_ON).S16(3).Op(FINISH);
        Write("ev_pick", file);

        Ev.SetJumpNumber(1);
        Assert.Equal(0, Ev.SetEventer("ev_pick", "pick"));
        Frame();
        Assert.Equal(new[] { false, false, true }, new[] { Ev.CheckFlag(1), Ev.CheckFlag(2), Ev.CheckFlag(3) });
    }

    [Fact]
    public void CallsNestAndReturnInOrderAndAReturnWithNothingCalledRestarts()
    {
        PlainRoot();
        SaveDataManager.Instance.User_SetGold(100);
        var file = new ScriptFile();
        file.Add("nest")
            .Block().Op(CALL).U8(1).S16(0).Op(LEVEL_SET).S16(0).S16(1).Op(FINISH)
            .Block().Op(CALL).U8(2).S16(-5).Op(LEVEL_ADD).S16(0).S16(10).Op(BACK)
            .Block().Op(LEVEL_SET).S16(0).S16(50).Op(WAIT).S16(1).Op(BACK);
        file.Add("loop").Block().Op(MONEY_LOST).S32(10).Op(WAIT).S16(1).Op(BACK);
        Write("ev_call", file);
        short[,] chara = SaveDataManager.Instance.m_chara_sh;

        Assert.Equal(0, Ev.SetEventer("ev_call", "nest"));
        Frame();
        Assert.Equal(2, Ev.GetDeep(0));
        Assert.Equal(50, chara[0, 0]);
        Frame();
        Frame();
        // Block 2 returns into block 1 (50 + 10), block 1 into block 0 (set to 1).
        Assert.Equal(0, Ev.GetDeep(0));
        Assert.Equal(1, chara[0, 0]);
        Assert.Equal(0, Ev.GetPlayingCount());

        Assert.Equal(0, Ev.SetEventer("ev_call", "loop"));
        for (int i = 0; i < 3; i++) Frame();
        Assert.Equal(80, SaveDataManager.Instance.User_GetGold());
    }

    [Fact]
    public void EventsStartChangeAndHoldOnARunningSubEvent()
    {
        PlainRoot();
        var file = new ScriptFile();
        var main = file.Add("main").Block();
        main.Op(START_EVENT).Str("ev_sub").Str("side").S16(0)
            .Op(START_EVENT).Str("ev_sub").Str("never").S16(99)       // flag 99 is off: not started
            .Op(START_SUB_EVENT).Str("ev_sub").Str("sub").S16(0)
            .Op(EF_ON).S16(1)
            .Op(CHANGE_EVENT).Str("").Str("after").S16(0);             // "" is this slot's file
        file.Add("side").Block().Op(EF_ON).S16(2).Op(FINISH);
        file.Add("never").Block().Op(EF_ON).S16(9).Op(FINISH);
        file.Add("sub").Block().Op(WAIT).S16(2).Op(EF_ON).S16(3).Op(FINISH);
        file.Add("after").Block().Op(START_SUB_EVENT).Str("ev_sub").Str("side").S16(0).Op(EF_ON).S16(4).Op(FINISH);
        Write("ev_sub", file);

        Assert.Equal(0, Ev.SetEventer("ev_sub", "main"));
        Frame();
        Assert.True(Ev.CheckFlag(1) && Ev.CheckFlag(2) && !Ev.CheckFlag(9));
        Assert.False(Ev.IsPlayingEventer("ev_sub", "main"));
        Assert.True(Ev.IsPlayingEventer("ev_sub", "after") && Ev.IsPlayingEventer("ev_sub", "sub"));
        Frame();
        Frame();
        Assert.False(Ev.CheckFlag(3) || Ev.CheckFlag(4));            // "after" holds while the sub event runs
        Frame();
        Assert.True(Ev.CheckFlag(3) && Ev.CheckFlag(4));
        Assert.Equal(0, Ev.GetPlayingCount());
    }

    [Fact]
    public void FrameAndTimeWaitsHoldTheSlotAndReadAFreshCountEachTime()
    {
        PlainRoot();
        var file = new ScriptFile();
        file.Add("frames").Block().Op(WAIT).S16(3).Op(EF_ON).S16(1).Op(WAIT).S16(1).Op(EF_ON).S16(2).Op(FINISH);
        file.Add("time").Block().Op(WAIT_TIME).S16(50).Op(EF_ON).S16(3).Op(WAIT_TIME).S16(25).Op(EF_ON).S16(4).Op(FINISH);
        Write("ev_wait", file);

        Assert.Equal(0, Ev.SetEventer("ev_wait", "time"));
        Frame(0.25f);                                               // t = 0: waits 0.5 s
        Frame(0.25f);
        Frame(0.25f);                                               // t = 0.5: the wait ends this frame
        Assert.False(Ev.CheckFlag(3));
        Frame(0.25f);
        Assert.True(Ev.CheckFlag(3));                               // then a fresh 0.25 s
        Frame(0.25f);
        Assert.False(Ev.CheckFlag(4));
        Frame(0.25f);
        Frame(0.25f);
        Assert.True(Ev.CheckFlag(4));

        Assert.Equal(0, Ev.SetEventer("ev_wait", "frames"));
        for (int i = 0; i < 4; i++) Frame();                        // the first frame reads 3, then 3 more
        Assert.False(Ev.CheckFlag(1));
        Frame();
        Assert.True(Ev.CheckFlag(1) && !Ev.CheckFlag(2));
        Frame();                                                    // then a fresh count of 1
        Assert.False(Ev.CheckFlag(2));
        Frame();
        Assert.True(Ev.CheckFlag(2));
    }

    [Fact]
    public void PlayAllSkipsTheSlotsInTheStopMask()
    {
        PlainRoot();
        var file = new ScriptFile();
        file.Add("a").Block().Op(EF_ON).S16(1).Op(FINISH);
        file.Add("b").Block().Op(EF_ON).S16(2).Op(FINISH);
        file.Add("c").Block().Op(EF_ON).S16(3).Op(FINISH);
        Write("ev_mask", file);
        Ev.SetEventer("ev_mask", "a");
        Ev.SetEventer("ev_mask", "b");
        Ev.SetEventer("ev_mask", "c");

        Assert.Equal(1, Ev.PlayAll((1 << 0) | (1 << 2)));
        Assert.Equal(new[] { false, true, false }, new[] { Ev.CheckFlag(1), Ev.CheckFlag(2), Ev.CheckFlag(3) });
        Assert.Equal(2, Ev.PlayAll(0));
        Assert.True(Ev.CheckFlag(1) && Ev.CheckFlag(3));
    }

    // ---- J4 --------------------------------------------------------------------------------------

    [Fact]
    public void ScriptSetsFlagsJumpsCallsTalksPlaysASoundAndSpendsGoldThenEnds()
    {
        HostRoot();
        SaveDataManager.Instance.User_SetGold(500);
        var file = new ScriptFile();
        file.Add("main")
            .Block().Op(EF_ON).S16(40).Op(JUMP).U8(2).S16(0)          // block 0
            .Block().Op(EF_ON).S16(41)                                // block 1: jumped over
            .Block().Op(CALL).U8(3).S16(40)                           // block 2
            .Op(SE_PLAY_DELAY).S16((int)AudioName.eSeName.SE05).S16(10)
            .Op(TALK).Str("Guide").Str("Hello%w%F")
            .Op(MONEY_CHECK).S32(300).U8(4)
            .Op(EF_ON).S16(43)                                        // skipped: gold is enough
            .Block().Op(EF_ON).S16(42).Op(BACK)                       // block 3: called
            .Block().Op(MONEY_LOST).S32(200).Op(FINISH);              // block 4
        Write("ev_j4", file);

        Assert.Equal(0, EventManager.Instance.SetEventer("ev_j4", "main"));
        Frame();
        // Flag 40 on, block 1 skipped, block 3 called and returned; a sound ends the frame.
        Assert.True(Ev.CheckFlag(40) && Ev.CheckFlag(42) && !Ev.CheckFlag(41));
        Assert.False(MessageManager.Instance.CheckActive());
        Frame();
        Assert.True(MessageManager.Instance.CheckActive());            // the talk holds the script
        AudioSource[] se = GameObject.FindGameObjectWithTag(TagName.AudioObject).GetComponents<AudioSource>().Skip(1).ToArray();
        Assert.DoesNotContain(se, a => a.isPlaying);
        bool played = false;
        for (int i = 0; i < 20; i++)
        {
            Frame();
            played |= se.Any(a => a.isPlaying);                          // the delayed sound, 0.1 s after its command
        }
        Assert.True(played);
        Assert.Equal("Guide", GameObject.FindGameObjectWithTag("UIs/Talk/Text_Title").GetComponent<Text>().text);
        Assert.Equal("Hello", GameObject.FindGameObjectWithTag("UIs/Talk/Text_Message").GetComponent<Text>().text);
        Assert.Equal(500, SaveDataManager.Instance.User_GetGold());
        Assert.Equal(1, Ev.GetPlayingCount());
        Assert.False(Ev.CheckNowEventPlaying());                      // PlayAll skips the talking slot

        Tap();                                                        // the talk ends; the script goes on
        for (int i = 0; i < 3; i++) Frame();
        Assert.False(MessageManager.Instance.CheckActive());
        Assert.Equal(300, SaveDataManager.Instance.User_GetGold());
        Assert.False(Ev.CheckFlag(43));
        Assert.Equal(0, Ev.GetPlayingCount());
        Frame();
        Assert.False(Ev.CheckNowEventPlaying());
        Assert.DoesNotContain(m_log, line => line.StartsWith("[Exception]"));
    }

    // ---- the other opcode families (J4) -----------------------------------------------------------

    /// <summary>Loads game data tables (Bin/ev_data, beside the program) into a LoadDataManager on the root, as InitScene does.</summary>
    LoadDataManager GameData(params string[] tables)
    {
        foreach (string f in Directory.GetFiles(Path.Combine(m_oldRoot, "Bin"), "ev_*data*.bytes"))
            File.Copy(f, Path.Combine(m_dir, "Bin", Path.GetFileName(f)), true);
        var data = GameObject.FindGameObjectWithTag(TagName.SingletonObject).AddComponent<LoadDataManager>();
        foreach (string table in tables) data.LoadDataEvent(table);
        Ev.PlayEventAll();
        return data;
    }

    [Fact]
    public void PartyCommandsJoinLockReleaseAndCheckMembers()
    {
        PlainRoot();
        GameData("PASSIVE", "WEAPON", "ARMOR", "RING", "CHARA_STATUS");
        SaveDataManager save = SaveDataManager.Instance;
        save.AllReset();
        var file = new ScriptFile();
        file.Add("party")
            .Block().Op(EventNames.EV_PARTY_CHARA_ENTRY).S16(0).Op(EventNames.EV_PARTY_CHARA_ENTRY).S16(1).Op(EventNames.EV_PARTY_CHARA_ENTRY).S16(2)
            .Op(EventNames.EV_PARTY_ADD).S16(0).Op(EventNames.EV_PARTY_ADD_2).S16(1).Op(EventNames.EV_PARTY_ADD).S16(2)
            .Op(EventNames.EV_PARTY_ADD).S16(0)                                 // already in: not added twice
            .Op(EventNames.EV_PARTY_CHARA_LOCK_ON).S16(1)
            .Op(EventNames.EV_PARTY_RELEASE).S16(1)                             // slot 1 holds a locked member: stays
            .Op(EventNames.EV_PARTY_RELEASE_2).S16(2)                           // chara 2 leaves
            .Op(EventNames.EV_PARTY_CHARA_CHECK).U8(1).S16(1)                   // chara 1 is in: taken
            .Op(EF_ON).S16(9)
            .Block().Op(EventNames.EV_PARTY_CHARA_LOCK_OFF).S16(1).Op(EventNames.EV_PARTY_RELEASE).S16(1)
            .Op(EventNames.EV_PARTY_CHARA_OFF).S16(0)                           // inactive: leaves the party and can't join
            .Op(EventNames.EV_PARTY_ADD).S16(0)
            .Op(EventNames.EV_PARTY_CHARA_CHECK).U8(2).S16(0)                   // not in: not taken
            .Op(EventNames.EV_PARTY_CHARA_ON).S16(0).Op(EventNames.EV_PARTY_ADD_3).S16(3).S16(0)
            .Op(EventNames.EV_PARTY_CHANGE).S16(3).S16(1)
            .Op(EventNames.EV_PARTY_CHARA_LOCK_ON_2)
            .Op(EF_ON).S16(10).Op(FINISH)
            .Block().Op(EF_ON).S16(11).Op(FINISH);
        Write("ev_party", file);

        Assert.Equal(0, Ev.SetEventer("ev_party", "party"));
        Frame();
        Assert.Equal(new short[] { -1, 0, -1, -1 }, Enumerable.Range(0, 4).Select(i => save.m_party_sh[i, SaveDataManager.PARTY_KIND_SH_ID]).ToArray());
        Assert.True(save.Chara_CheckEntry(2) && save.Chara_CheckActive(0));
        Assert.True(save.Chara_CheckPartyLock(0) && !save.Chara_CheckPartyLock(1));
        Assert.True(Ev.CheckFlag(10) && !Ev.CheckFlag(9) && !Ev.CheckFlag(11));
        Assert.Equal(0, Ev.GetPlayingCount());
    }

    [Fact]
    public void DataCommandsAddItemsAndCapTheLevel()
    {
        PlainRoot();
        GameData("MATERIAL");
        SaveDataManager save = SaveDataManager.Instance;
        save.AllReset();
        save.User_SetGold(50);
        var file = new ScriptFile();
        file.Add("data")
            .Block().Op(EventNames.EV_ADD_ITEM).S16(301).S16(3).Op(EventNames.EV_ADD_ITEM).S16(302).S16(40).Op(EventNames.EV_ADD_ITEM).S16(302).S16(40)
            .Op(LEVEL_SET).S16(1).S16(120).Op(EF_ON).S16(1)
            .Op(LEVEL_ADD).S16(2).S16(5).Op(LEVEL_ADD).S16(2).S16(98)
            .Op(MONEY_CHECK).S32(51).U8(1)                                      // 50 gold is not enough: not taken
            .Op(EF_ON).S16(2).Op(FINISH)
            .Block().Op(EF_ON).S16(3).Op(FINISH);
        Write("ev_data_ops", file);

        Assert.Equal(0, Ev.SetEventer("ev_data_ops", "data"));
        Frame();
        Assert.Equal(3, save.m_material_sh[1, SaveDataManager.MATERIAL_SH_COUNT]);   // script id 301 is material 1
        Assert.Equal(50, save.m_material_sh[2, SaveDataManager.MATERIAL_SH_COUNT]);  // material 2 holds at most 50
        Assert.Equal(99, save.m_chara_sh[1, 0]);
        Assert.Equal(99, save.m_chara_sh[2, 0]);
        Assert.True(Ev.CheckFlag(1) && !Ev.CheckFlag(2));                          // data commands chain; the check ends the frame
        Frame();
        Assert.True(Ev.CheckFlag(2) && !Ev.CheckFlag(3));
        Assert.Equal(0, Ev.GetPlayingCount());
    }

    [Fact]
    public void FadesSystemMessagesAndTelopsShowAndHoldTheScriptUntilDone()
    {
        HostRoot();
        GameObject.FindGameObjectWithTag(TagName.SingletonObject).AddComponent<FadeManager>();
        StandIn.Step();
        FadeSetting fade = UnityEngine.Object.FindObjectOfType<FadeSetting>();
        var file = new ScriptFile();
        file.Add("show")
            .Block().Op(EventNames.EV_FAD_COLOR).S16((int)Util.eColorList.Red)
            .Op(EventNames.EV_FAD_IN).S16(20)                                   // 0.2 s
            .Op(EventNames.EV_SYS_MES).Str("Saved.%rThanks").Op(EventNames.EV_SYS_MES_WAIT)
            .Op(EventNames.EV_TELOP).Str("Chapter 1").S16(0).S16(10).S16(50).S16(20)
            .Op(EventNames.EV_TELOP_HIDE_TIME).S16(30).Op(EventNames.EV_TELOP_WAIT)
            .Op(EventNames.EV_FAD_OUT_2).S16(0).S16(25).S16(100)                  // at once, down to 0.25
            .Op(EF_ON).S16(1).Op(FINISH);
        Write("ev_show", file);
        Transform canvas = GameObject.FindGameObjectWithTag("UIs/Canvas").transform;
        GameObject sysMes = canvas.Find("SysMes").gameObject, telop = canvas.Find("Panel_Telop").gameObject;

        Assert.Equal(0, Ev.SetEventer("ev_show", "show"));
        Frame();
        Assert.Equal(Color.red, fade.color);
        for (int i = 0; i < 20; i++) Frame();                                   // fade in over 0.2 s; the message waits for a tap
        Assert.Equal(1f, fade.Range);
        Assert.True(sysMes.activeSelf);
        Assert.Equal("Saved.\nThanks", sysMes.GetComponentInChildren<Text>().text);
        Assert.False(telop.activeSelf);

        Tap();
        for (int i = 0; i < 5; i++) Frame();
        Assert.True(telop.activeSelf);
        Assert.Equal("Chapter 1", telop.GetComponentInChildren<Text>().text);
        Assert.False(Ev.CheckFlag(1));
        for (int i = 0; i < 60; i++) Frame();                                   // the telop hides itself after 0.3 s
        Assert.True(Ev.CheckFlag(1));
        Assert.Equal(0.25f, fade.Range);
        Assert.False(sysMes.activeSelf || telop.activeSelf);
        Assert.DoesNotContain(m_log, line => line.StartsWith("[Exception]"));
    }

    [Fact]
    public void BgmAndSeCommandsPlayMuteAndStop()
    {
        HostRoot();
        AudioSource[] sources = GameObject.FindGameObjectWithTag(TagName.AudioObject).GetComponents<AudioSource>();
        AudioSource bgm = sources[0];
        AudioSource[] se = sources.Skip(1).ToArray();
        var file = new ScriptFile();
        file.Add("sound")
            .Block().Op(EventNames.EV_BGM_PLAY).S16(1)
            .Op(EventNames.EV_BGM_VOL).S16(50).Op(EventNames.EV_BGM_MUTE_ON).Op(EventNames.EV_BGM_MUTE_OFF).Op(EventNames.EV_BGM_STOP)
            .Op(EventNames.EV_SE_PLAY_LOOP).S16((int)AudioName.eSeName.SE05).Op(EventNames.EV_SE_MUTE_ON)
            .Op(EventNames.EV_SE_STOP_LOOP).Op(EventNames.EV_SE_MUTE_OFF).Op(FINISH);
        Write("ev_sound", file);

        Assert.Equal(0, Ev.SetEventer("ev_sound", "sound"));
        Frame();                                                                // each command ends the frame
        Assert.True(bgm.isPlaying && bgm.loop);
        Assert.Equal(AudioName.GetBgmFileName(1), bgm.clip.name);
        Frame();
        Assert.Equal(0.5f, AudioManager.Instance.BGM_GetVolume());
        Frame();
        Assert.True(bgm.mute);
        Frame();
        Assert.False(bgm.mute);
        Frame();
        Assert.False(bgm.isPlaying);
        Frame();
        Assert.Contains(se, a => a.isPlaying && a.loop);
        Frame();
        Assert.All(se, a => Assert.True(a.mute));
        Frame();
        Assert.DoesNotContain(se, a => a.isPlaying || a.loop);
        Frame();
        Assert.All(se, a => Assert.False(a.mute));
        Frame();
        Assert.Equal(0, Ev.GetPlayingCount());
    }

    [Fact]
    public void ChoicesWaitForAButtonAndCheckNumberJumpsToTheChosenBlock()
    {
        HostRoot();
        var file = new ScriptFile();
        file.Add("ask")
            .Block().Op(EventNames.EV_SELECT_SET).S16(3).S16(0).Str("Fight").Str("Talk").Str("Leave")
            .Op(EventNames.EV_SELECT_WAIT).Op(CHECK_NUMBER).S16(3).U8(1).U8(2).U8(3)
            .Block().Op(EF_ON).S16(1).Op(FINISH)
            .Block().Op(EF_ON).S16(2).Op(FINISH)
            .Block().Op(EF_ON).S16(3).Op(FINISH);
        Write("ev_ask", file);
        Transform area = GameObject.FindGameObjectWithTag("UIs/Canvas").transform.Find("Select");
        Button[] buttons = Enumerable.Range(0, 4).Select(i => area.Find("Button_" + i).GetComponent<Button>()).ToArray();
        foreach (Button b in buttons) b.onClick.AddListener(b.GetComponent<ButtonController>().ButtonProc);   // as the scene wires them

        Assert.Equal(0, Ev.SetEventer("ev_ask", "ask"));
        Frame();
        Assert.True(area.gameObject.activeSelf);
        Assert.Equal(new[] { true, true, true, false }, buttons.Select(b => b.gameObject.activeSelf).ToArray());
        Assert.Equal(new[] { "Fight", "Talk", "Leave" }, buttons.Take(3).Select(b => b.GetComponentInChildren<Text>().text).ToArray());
        for (int i = 0; i < 60; i++) Frame();                                   // no choice yet: the wait repeats
        Assert.Equal(1, Ev.GetPlayingCount());

        UIManager.RequestBtnClick(buttons[2].gameObject);
        Frame();
        Frame();
        Assert.True(Ev.CheckFlag(3) && !Ev.CheckFlag(1) && !Ev.CheckFlag(2));
        Assert.Equal(0, Ev.GetPlayingCount());
        for (int i = 0; i < 60; i++) Frame();
        Assert.False(area.gameObject.activeSelf);                               // faded out
        Assert.DoesNotContain(m_log, line => line.StartsWith("[Exception]"));
    }

    [Fact]
    public void BattleStartFindsTheEventBattleAndAsksTheMapSceneForTheBattleTurn()
    {
        HostRoot();
        GameObject root = GameObject.FindGameObjectWithTag(TagName.SingletonObject);
        root.AddComponent<CacheManager>();
        GameData("ENCOUNT");
        // The map scene registers itself on Awake; its Start (the map's views) is kept from running.
        var sceneObj = new GameObject("MapScene");
        MapScene scene = sceneObj.AddComponent<MapScene>();
        sceneObj.SetActive(false);
        System.Reflection.FieldInfo turn = typeof(BaseScene).GetField("m_turn_state", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        System.Reflection.FieldInfo skip = typeof(MapScene).GetField("encount_eff_skip", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        var file = new ScriptFile();
        file.Add("none").Block().Op(EventNames.EV_BATTLE_ENCOUNT).S16(2).S16(5).Op(FINISH);          // no such event battle
        file.Add("boss").Block().Op(EventNames.EV_BATTLE_ENCOUNT).S16(2).S16(0).Op(FINISH);
        file.Add("again").Block().Op(EventNames.EV_BATTLE_ENC_USE_PREV_SET).Op(EF_ON).S16(1).Op(FINISH);
        Write("ev_btl", file);

        Assert.Equal(0, Ev.SetEventer("ev_btl", "none"));
        Frame();
        Assert.Equal(-1, CacheManager.Instance.m_encountTableIndex);
        Assert.Equal(0, (int)turn.GetValue(scene));
        Frame();

        Assert.Equal(0, Ev.SetEventer("ev_btl", "boss"));
        Frame();
        Assert.Equal(2, CacheManager.Instance.m_encountTableIndex);        // ENCOUNT row "2 id=0"
        Assert.Equal(4, (int)turn.GetValue(scene));                        // TURN_BATTLE_INIT
        Assert.False((bool)skip.GetValue(scene));

        Frame();
        turn.SetValue(scene, 0);
        Assert.Equal(0, Ev.SetEventer("ev_btl", "again"));
        Frame();
        Assert.Equal(4, (int)turn.GetValue(scene));
        Assert.True((bool)skip.GetValue(scene) && Ev.CheckFlag(1));       // no encounter effect; the script goes on
        Assert.DoesNotContain(m_log, line => line.StartsWith("[Exception]"));
    }
}
