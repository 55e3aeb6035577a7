/*
 * Runs the event-script interpreter end to end. Each test writes small big-endian bytecode scripts
 * and their string tables into its own temp asset folder, then plays them frame by frame. The
 * constructor points Resources.Root at that folder and routes StandIn's log into a list; Dispose
 * undoes both and deletes the folder, so tests share no state. Eventer and ScriptFile assemble the
 * commands, the header table and the string table, and Write puts them where SetEventer looks them
 * up. Early tests drive EventManager directly through Frame on a bare or host root, later ones run
 * the loaded Map scene through StandIn.Step, and most end by asserting that no exception line was
 * logged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Event scripts run by EventManager from Resources "Bin/&lt;file&gt;" with the string table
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

    /// <summary>
    /// Per-test asset folder under the system temp path. The Guid suffix keeps separate runs apart,
    /// and Dispose deletes the folder with everything the test wrote into it.
    /// </summary>
    readonly string m_dir;
    /// <summary>
    /// Asset root in force before the test. The constructor, GameData and CopyAssets read the
    /// shipped files from it, and Dispose restores it so the next test starts from the same root.
    /// </summary>
    readonly string m_oldRoot;
    /// <summary>
    /// Log sink found at construction. It is put back in Dispose so later tests do not keep writing
    /// into this instance's list.
    /// </summary>
    readonly Action<string> m_oldLog;
    /// <summary>
    /// Captured by the field initializer, before any constructor body runs. MapRoot later redirects
    /// persistentDataPath into the temp folder, and Dispose restores this value.
    /// </summary>
    readonly string m_oldDataPath = Application.persistentDataPath;
    /// <summary>
    /// Every line logged during the test. Most tests end by asserting that no line starts with
    /// "[Exception]", so a handler that throws fails the test even when its script still reaches
    /// its flags.
    /// </summary>
    readonly List<string> m_log = new List<string>();

    public EventScriptTests()
    {
        // Reset comes before the root is read, so nothing from an earlier test carries over into
        // this one.
        StandIn.Reset();
        m_oldRoot = Resources.Root;
        // The "N" format gives 32 hex digits with no dashes, so the folder name is a single plain
        // segment.
        m_dir = Path.Combine(Path.GetTempPath(), "w3_evscript_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(m_dir, "Bin"));
        // The settings and views beside the program, so the host's root finds them in this folder too.
        foreach (string dir in new[] { "ScriptableObject", "Views" })
        {
            // Copies every file below each folder at any depth, keeping its path relative to the
            // old root. A lookup under the new root then finds the same relative path it found
            // before.
            foreach (string f in Directory.GetFiles(Path.Combine(m_oldRoot, dir), "*", SearchOption.AllDirectories))
            {
                string dst = Path.Combine(m_dir, Path.GetRelativePath(m_oldRoot, f));
                Directory.CreateDirectory(Path.GetDirectoryName(dst));
                File.Copy(f, dst);
            }
        }
        // Root is switched only after the copies, which still read through m_oldRoot.
        Resources.Root = m_dir;
        m_oldLog = StandIn.LogSink;
        // m_log.Add is a method group that fits Action<string>, so every logged line lands in this
        // test's list.
        StandIn.LogSink = m_log.Add;
    }

    /// <summary>The singleton root with only the managers a script without views reaches.</summary>
    static void PlainRoot()
    {
        // Tagged SingletonObject so lookups by tag, such as the one in GameData, find this root.
        var root = new GameObject("SingletonObject");
        root.tag = TagName.SingletonObject;
        var list = new GameObject("ScriptableObjectList");
        list.tag = TagName.ScriptableObjectList;
        // The scriptable list is its own tagged object, and its data is loaded at once, before any
        // manager is attached to the root.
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
        // CreateSingletonRoot gives the host's root and UI. The scriptable list it holds is then
        // found through Util and loaded before the managers are attached.
        GameObject root = GameHost.CreateSingletonRoot();
        Util.GetScriptableObjectList().LoadData();
        root.AddComponent<BelraLor_System>();
        root.AddComponent<EventManager>();
        root.AddComponent<MessageManager>();
        // MultiTouchManager is what turns Tap's touches into the tap that ends a talk, a system
        // message or a waiting telop.
        root.AddComponent<MultiTouchManager>();
        root.AddComponent<CharacterManager>();
        // The talk window fades through its CanvasGroup; the typer is looked up while the window is hidden.
        GameObject window = GameObject.FindGameObjectWithTag("UIs/Talk/Window");
        // Added only when missing, so a window that already carries a CanvasGroup keeps its own.
        if (window.GetComponent<CanvasGroup>() == null) window.AddComponent<CanvasGroup>();
        // Created only when no object carries the typer's tag. It is parented under the tagged
        // canvas with worldPositionStays false, so it takes the canvas's local space.
        if (GameObject.FindGameObjectWithTag("UIs/Talk/TextTyper") == null)
        {
            var typer = new GameObject("TextTyper");
            typer.transform.SetParent(GameObject.FindGameObjectWithTag("UIs/Canvas").transform, false);
            typer.tag = "UIs/Talk/TextTyper";
            typer.AddComponent<RedBlueGames.Tools.TextTyper.TextTyper>();
        }
        // UtilUI_Initialize runs after the window's CanvasGroup and the typer are in place.
        UIManager.Instance.UtilUI_Initialize();
        new GameObject("Hero").AddComponent<MainPlayerController>();
        // One step after everything is added, so the new components have had a frame before the
        // first script command runs.
        StandIn.Step();
    }

    /// <summary>A tap as MultiTouchManager sees it: a touch that begins and ends at once.</summary>
    static void Tap()
    {
        // Each touch phase is held for a whole Frame, so the Began and the Ended arrive in
        // separate frames. The final empty SetTouches leaves no touch behind for the frames that
        // follow.
        Input.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Began });
        Frame();
        Input.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Ended });
        Frame();
        Input.SetTouches();
    }

    /// <summary>
    /// Resets first, then restores the root, log sink and data path. A delete that fails with an
    /// IOException is swallowed, leaving the temp folder behind instead of failing the test.
    /// </summary>
    public void Dispose()
    {
        StandIn.Reset();
        Resources.Root = m_oldRoot;
        StandIn.LogSink = m_oldLog;
        Application.persistentDataPath = m_oldDataPath;
        try { Directory.Delete(m_dir, true); } catch (IOException) { }
    }

    /// <summary>
    /// Expression-bodied, so it reads EventManager.Instance on every use and follows whichever root
    /// the test built.
    /// </summary>
    static EventManager Ev => EventManager.Instance;

    /// <summary>One frame as MapScene.Update drives events.</summary>
    static void Frame(float deltaTime = 1f / 60f)
    {
        // Events play before the step: a command's effect is visible to asserts right after Frame
        // returns, and the frame's deltaTime only passes once the scripts have run.
        Ev.MainProc();
        Ev.PlayEventAll();
        StandIn.Step(deltaTime);
    }

    /// <summary>One press and release of a pad key (its keyboard key), a frame each (on the map its scene runs the scripts).</summary>
    static void Pad(KeyCode key, bool onMap = false)
    {
        // With onMap the Map scene's own update plays the scripts, so only StandIn.Step is called.
        // Calling Frame there as well would run MainProc and PlayEventAll a second time in the
        // same step.
        Input.SetKey(key, true);
        if (onMap) StandIn.Step(); else Frame();
        Input.SetKey(key, false);
        if (onMap) StandIn.Step(); else Frame();
    }

    // ---- script builder -------------------------------------------------------------------------

    /// <summary>One eventer: command bytes (big-endian) and block starts.</summary>
    sealed class Eventer
    {
        /// <summary>
        /// Written into the header as UTF-8, followed by byte 10.
        /// </summary>
        public readonly string Name;
        /// <summary>
        /// Command stream built by Op, U8, S16, S32 and Str. It carries no length of its own;
        /// ScriptFile's size field covers it.
        /// </summary>
        public readonly List<byte> Code = new List<byte>();
        /// <summary>
        /// Offsets into Code, not into the body, because Block records Code.Count. The first
        /// Block() is therefore 0. After Op(JUMP).U8(2).S16(0), which is 2 + 1 + 2 = 5 bytes, the
        /// next Block() records 5.
        /// </summary>
        public readonly List<int> Blocks = new List<int>();
        /// <summary>
        /// Owning file, whose string table Str appends to.
        /// </summary>
        readonly ScriptFile m_file;
        public Eventer(ScriptFile file, string name) { m_file = file; Name = name; }

        public Eventer Block() { Blocks.Add(Code.Count); return this; }
        public Eventer Op(short code) => S16(code);
        /// <summary>
        /// The byte cast keeps only the low 8 bits: 0x12C would be written as 0x2C.
        /// </summary>
        public Eventer U8(int v) { Code.Add((byte)v); return this; }
        /// <summary>
        /// High byte first, then low byte, each cast truncating. -10 gives FF F6, 300 gives 01 2C,
        /// and bits above 16 are lost.
        /// </summary>
        public Eventer S16(int v) { Code.Add((byte)(v >> 8)); Code.Add((byte)v); return this; }
        /// <summary>
        /// Upper half, then lower half, both through S16. -100 &gt;&gt; 16 is -1 by arithmetic
        /// shift, so -100 is written as FF FF FF 9C.
        /// </summary>
        public Eventer S32(int v) { S16(v >> 16); return S16(v); }
        /// <summary>
        /// Writes the 1-based index that AddString returns. Every Str adds a new table entry, even
        /// for a text already in the table.
        /// </summary>
        public Eventer Str(string text) => S16(m_file.AddString(text));
    }

    /// <summary>An event file and its string table, laid out as SetEventer and SetEventStringData read them.</summary>
    sealed class ScriptFile
    {
        /// <summary>
        /// Eventers stay in Add order. That order is the header order, and CreateEventNameList
        /// reports the names in it.
        /// </summary>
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
            // Count is read after the add, so indices start at 1 and a repeated text gets a second
            // index.
            m_strings.Add(text);
            return m_strings.Count;
        }

        /// <summary>
        /// Count byte, names ended by byte 10, then a 6-byte entry each (offset, size). An eventer's data starts at
        /// (end of names) - 1 + offset: its block count, block offsets, then the commands; size covers all three.
        /// </summary>
        public byte[] Bytes()
        {
            // The eventer count takes one byte, so Bytes can describe at most 255 eventers.
            var names = new List<byte> { (byte)m_eventers.Count };
            foreach (var e in m_eventers) { names.AddRange(Encoding.UTF8.GetBytes(e.Name)); names.Add(10); }
            // namesEnd is where the 6-byte entries begin, and dataStart is where the first body
            // begins. For a single eventer named main, the names take 1 + 4 + 1 = 6 bytes, so
            // namesEnd is 6 and dataStart is 12.
            int namesEnd = names.Count;
            int dataStart = namesEnd + 6 * m_eventers.Count;
            var table = new List<byte>();
            var data = new List<byte>();
            foreach (var e in m_eventers)
            {
                var body = new List<byte>();
                // Each body is its block count, then each block's 2-byte offset, then the code: 2
                // + 2 × blocks + code bytes in all.
                Put(body, e.Blocks.Count, 2);
                foreach (int b in e.Blocks) Put(body, b, 2);
                body.AddRange(e.Code);
                // The stored offset is chosen so that (namesEnd - 1) + offset lands on the body.
                // For main: 12 + 0 - 6 + 1 = 7, and 6 - 1 + 7 = 12.
                Put(table, dataStart + data.Count - namesEnd + 1, 4);
                // Size counts the whole body. A file cut short of it is what the malformed-file
                // test uses to get -1.
                Put(table, body.Count, 2);
                data.AddRange(body);
            }
            // Entries follow the names, and the bodies follow the entries, in the same order as
            // the running data.Count used for the offsets.
            names.AddRange(table);
            names.AddRange(data);
            return names.ToArray();
        }

        /// <summary>11 header bytes, a 4-byte count, then per string a 2-byte length and the UTF-8 bytes plus one end byte.</summary>
        public byte[] StringBytes()
        {
            // Eleven zero bytes come before the count.
            var s = new List<byte>(new byte[11]);
            Put(s, m_strings.Count, 4);
            foreach (string text in m_strings)
            {
                byte[] b = Encoding.UTF8.GetBytes(text);
                // The length counts the end byte: "Guide" is 5 UTF-8 bytes, so it is stored as
                // length 6, the 5 bytes and a 0.
                Put(s, b.Length + 1, 2);
                s.AddRange(b);
                s.Add(0);
            }
            return s.ToArray();
        }

        /// <summary>
        /// Writes the low width bytes of v, most significant first. Put(dst, 7, 4) gives 00 00 00
        /// 07, and bits above width × 8 are dropped.
        /// </summary>
        static void Put(List<byte> dst, int v, int width)
        {
            for (int i = width - 1; i >= 0; i--) dst.Add((byte)(v >> (8 * i)));
        }
    }

    /// <summary>
    /// Writes only the jp string table, which is all the tests on a bare or host root use.
    /// WriteAllLanguages adds the other languages for the started game.
    /// </summary>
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
        // With no Block(), the body's block count is 0 and reading starts at these bytes: 01 2C,
        // FF F6, FF FF FF 9C, 00 96, FF F6, 01, 02, 7F.
        file.Add("r").U8(0x01).U8(0x2C).S16(-10).S32(-100).S16(150).S16(-10).U8(1).U8(2).U8(0x7F);
        Write("ev_read", file);

        // SetEventer takes slot 0 and places the read position at the start of the commands.
        Assert.Equal(0, Ev.SetEventer("ev_read", "r"));
        // Two single bytes read back as one 2-byte value: 0x012C is 300.
        Assert.Equal(300, Ev.ReadEvent(2));
        Assert.Equal(0xFFF6, Ev.ReadEvent(2));                  // unsigned: the caller casts to short
        // A 4-byte read comes back signed, unlike the 2-byte read before it.
        Assert.Equal(-100, Ev.ReadEvent(4));
        // 150 read with 2 gives 1.5, and -10 read with 1 gives -1.0, so the argument is the number
        // of decimal places the stored integer carries.
        Assert.Equal(1.5f, Ev.GetReadEventFloatToShort(2));
        Assert.Equal(-1.0f, Ev.GetReadEventFloatToShort(1));
        // U8(1) reads as true, and the following U8(2) reads as false.
        Assert.True(Ev.GetReadEventBool());
        Assert.False(Ev.GetReadEventBool());                    // only 1 is true
        Assert.Equal(0x7F, Ev.ReadEvent(1));
    }

    [Fact]
    public void SetEventerTakesTheNamedEventersBlockTableAndTheFirstFreeSlot()
    {
        PlainRoot();
        var file = new ScriptFile();
        // first is never started. Flag 1 staying off shows that SetEventer picks the eventer by
        // name, not the first one in the file.
        file.Add("first").Block().Op(EF_ON).S16(1).Op(FINISH);
        // second's blocks start at 0, 5 and 9. JUMP takes a block and a flag, and flag 0 always
        // reads as on, so this jump is always taken.
        file.Add("second")
            .Block().Op(JUMP).U8(2).S16(0)
            .Block().Op(EF_ON).S16(2)
            .Block().Op(EF_ON).S16(3).Op(FINISH);
        // third jumps forward into block 1 once it has set flag 4.
        file.Add("third").Block().Op(EF_ON).S16(4).Op(JUMP).U8(1).S16(0)
            .Block().Op(EF_ON).S16(5).Op(FINISH);
        Write("ev_hdr", file);

        // second takes slot 0, and third takes the next free slot, 1.
        Assert.Equal(0, Ev.SetEventer("ev_hdr", "second"));
        Assert.Equal(1, Ev.SetEventer("ev_hdr", "third"));
        Assert.True(Ev.IsPlayingEventer("ev_hdr", "third"));
        // One frame runs both slots to FINISH. second jumps over block 1, so flag 2 stays off, and
        // sets 3 in block 2. third sets 4, then jumps into block 1 and sets 5.
        Frame();
        Assert.Equal(new[] { false, false, true, true, true }, new[] { Ev.CheckFlag(1), Ev.CheckFlag(2), Ev.CheckFlag(3), Ev.CheckFlag(4), Ev.CheckFlag(5) });
        // FINISH frees each slot, so nothing is playing after the frame.
        Assert.Equal(0, Ev.GetPlayingCount());
        var names = new List<string>();
        // Appends the names of every eventer in the file, in header order, including first, which
        // was never started.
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
        // The last 6 code bytes are EF_ON, 7 and FINISH. Cutting 3 removes FINISH and the low byte
        // of 7, while the header's size still counts them, so the body runs past the end of the
        // file.
        byte[] good = file.Bytes();
        File.WriteAllBytes(Path.Combine(m_dir, "Bin", "ev_cut.bytes"), good[..(good.Length - 3)]);
        // The good string table is copied under the cut name, so only the event file differs.
        File.Copy(Path.Combine(m_dir, "Bin", "ev_str_ev_ok_jp.bytes"), Path.Combine(m_dir, "Bin", "ev_str_ev_cut_jp.bytes"));

        // A file that does not exist gives -1.
        Assert.Equal(-1, Ev.SetEventer("ev_none", "main"));
        Assert.Equal(-1, Ev.SetEventer("ev_cut", "main"));
        // Neither failed call left a slot taken or playing.
        Assert.Equal(0, Ev.GetPlayingCount());
        // A well-formed file still takes slot 0 afterwards.
        Assert.Equal(0, Ev.SetEventer("ev_ok", "main"));
        Frame();
        Assert.True(Ev.CheckFlag(7));
    }

    [Fact]
    public void FlagsTurnOnAndOffAndNegativeNumbersTestTheClearBit()
    {
        PlainRoot();
        var file = new ScriptFile();
        // EF_ON_RANGE 70..74 sets both ends. EF_OFF then clears 72, and EF_OFF_RANGE with equal
        // bounds clears only 74.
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
        // Flags are 32 to a word: 37 = 32 + 5. Only 37 lies in 32..63, so word 1 is exactly that
        // bit; 70..74 fall in word 2.
        Assert.Equal(1 << 5, Ev.m_ef[1]);                           // flag 37 is word 1, bit 5
        // Flag 0 reads as on although it was never set, and a negative number reads as the
        // opposite of its positive flag.
        Assert.True(Ev.CheckFlag(0) && Ev.CheckFlag(37) && !Ev.CheckFlag(-37) && !Ev.CheckFlag(38) && Ev.CheckFlag(-38));
        Assert.True(Ev.CheckFlag(70) && Ev.CheckFlag(73) && !Ev.CheckFlag(72) && !Ev.CheckFlag(74) && Ev.CheckFlag(-72));
        Assert.True(Ev.CheckFlag(90) && !Ev.CheckFlag(91));
    }

    [Fact]
    public void CallsNestAndReturnInOrderAndAReturnWithNothingCalledRestarts()
    {
        PlainRoot();
        // Starts at 100 so the loop's losses can be counted.
        SaveDataManager.Instance.User_SetGold(100);
        var file = new ScriptFile();
        // Block 0 calls block 1 on flag 0, which is always on. Block 1 calls block 2 on -5, taken
        // because flag 5 is off. Block 2 sets character 0's first value to 50, then waits one
        // frame.
        file.Add("nest")
            .Block().Op(CALL).U8(1).S16(0).Op(LEVEL_SET).S16(0).S16(1).Op(FINISH)
            .Block().Op(CALL).U8(2).S16(-5).Op(LEVEL_ADD).S16(0).S16(10).Op(BACK)
            .Block().Op(LEVEL_SET).S16(0).S16(50).Op(WAIT).S16(1).Op(BACK);
        // loop has no CALL, so its BACK has nothing to return to and goes back to the start of the
        // eventer.
        file.Add("loop").Block().Op(MONEY_LOST).S32(10).Op(WAIT).S16(1).Op(BACK);
        Write("ev_call", file);
        // The save's own array, so reads after each Frame see what the script wrote.
        short[,] chara = SaveDataManager.Instance.m_chara_sh;

        Assert.Equal(0, Ev.SetEventer("ev_call", "nest"));
        Frame();
        // Two calls deep, held in block 2's wait.
        Assert.Equal(2, Ev.GetDeep(0));
        Assert.Equal(50, chara[0, 0]);
        // Frame 2 counts the wait down. Frame 3 runs block 2's BACK, block 1's add and BACK, then
        // block 0's set and FINISH.
        Frame();
        Frame();
        // Block 2 returns into block 1 (50 + 10), block 1 into block 0 (set to 1).
        Assert.Equal(0, Ev.GetDeep(0));
        Assert.Equal(1, chara[0, 0]);
        Assert.Equal(0, Ev.GetPlayingCount());

        Assert.Equal(0, Ev.SetEventer("ev_call", "loop"));
        // Frame 1 loses 10 and reads the wait, frame 2 waits, and frame 3 goes back to the start
        // and loses 10 again: 100 - 20 = 80.
        for (int i = 0; i < 3; i++) Frame();
        Assert.Equal(80, SaveDataManager.Instance.User_GetGold());
    }

    [Fact]
    public void EventsStartChangeAndHoldOnARunningSubEvent()
    {
        PlainRoot();
        var file = new ScriptFile();
        var main = file.Add("main").Block();
        // START_EVENT takes file, eventer and flag, and starts only if the flag test passes.
        // START_SUB_EVENT starts sub beside this slot. CHANGE_EVENT then swaps this slot's eventer
        // for after, which is why main no longer plays once the frame ends.
        main.Op(START_EVENT).Str("ev_sub").Str("side").S16(0)
            .Op(START_EVENT).Str("ev_sub").Str("never").S16(99)       // flag 99 is off: not started
            .Op(START_SUB_EVENT).Str("ev_sub").Str("sub").S16(0)
            .Op(EF_ON).S16(1)
            .Op(CHANGE_EVENT).Str("").Str("after").S16(0);             // "" is this slot's file
        // side is also what after starts as its sub event.
        file.Add("side").Block().Op(EF_ON).S16(2).Op(FINISH);
        file.Add("never").Block().Op(EF_ON).S16(9).Op(FINISH);
        // sub waits 2 frames after the frame it starts in, then sets 3.
        file.Add("sub").Block().Op(WAIT).S16(2).Op(EF_ON).S16(3).Op(FINISH);
        // after starts another sub event. The asserts below show it holds there while sub still
        // runs, and only then sets 4.
        file.Add("after").Block().Op(START_SUB_EVENT).Str("ev_sub").Str("side").S16(0).Op(EF_ON).S16(4).Op(FINISH);
        Write("ev_sub", file);

        Assert.Equal(0, Ev.SetEventer("ev_sub", "main"));
        // side has already run to FINISH within the first frame, and never was not started.
        Frame();
        Assert.True(Ev.CheckFlag(1) && Ev.CheckFlag(2) && !Ev.CheckFlag(9));
        Assert.False(Ev.IsPlayingEventer("ev_sub", "main"));
        Assert.True(Ev.IsPlayingEventer("ev_sub", "after") && Ev.IsPlayingEventer("ev_sub", "sub"));
        Frame();
        Frame();
        Assert.False(Ev.CheckFlag(3) || Ev.CheckFlag(4));            // "after" holds while the sub event runs
        // Frame 4: sub's wait ends and it sets 3. after goes on in the same frame and sets 4.
        Frame();
        Assert.True(Ev.CheckFlag(3) && Ev.CheckFlag(4));
        Assert.Equal(0, Ev.GetPlayingCount());
    }

    [Fact]
    public void FrameAndTimeWaitsHoldTheSlotAndReadAFreshCountEachTime()
    {
        PlainRoot();
        var file = new ScriptFile();
        // WAIT takes a frame count. WAIT_TIME takes hundredths of a second: 50 is 0.5 s and 25 is
        // 0.25 s.
        file.Add("frames").Block().Op(WAIT).S16(3).Op(EF_ON).S16(1).Op(WAIT).S16(1).Op(EF_ON).S16(2).Op(FINISH);
        file.Add("time").Block().Op(WAIT_TIME).S16(50).Op(EF_ON).S16(3).Op(WAIT_TIME).S16(25).Op(EF_ON).S16(4).Op(FINISH);
        Write("ev_wait", file);

        // time runs first, with 0.25 s per Frame so that each wait spans whole frames.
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

        // time has finished, so frames takes slot 0 again.
        Assert.Equal(0, Ev.SetEventer("ev_wait", "frames"));
        for (int i = 0; i < 4; i++) Frame();                        // the first frame reads 3, then 3 more
        Assert.False(Ev.CheckFlag(1));
        // Frame 5 goes past the first wait, sets 1 and reads the second wait.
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
        // Slots 0, 1 and 2 hold a, b and c, in the order they were set.
        Ev.SetEventer("ev_mask", "a");
        Ev.SetEventer("ev_mask", "b");
        Ev.SetEventer("ev_mask", "c");

        // Mask bits are slot numbers. Skipping 0 and 2 leaves only b, and PlayAll returns how many
        // slots it ran.
        Assert.Equal(1, Ev.PlayAll((1 << 0) | (1 << 2)));
        Assert.Equal(new[] { false, true, false }, new[] { Ev.CheckFlag(1), Ev.CheckFlag(2), Ev.CheckFlag(3) });
        // b has finished, so only a and c run, giving 2.
        Assert.Equal(2, Ev.PlayAll(0));
        Assert.True(Ev.CheckFlag(1) && Ev.CheckFlag(3));
    }

    // ---- event scripts --------------------------------------------------------------------------------------

    [Fact]
    public void ScriptSetsFlagsJumpsCallsTalksPlaysASoundAndSpendsGoldThenEnds()
    {
        HostRoot();
        // With 500 gold, MONEY_CHECK 300 passes and block 4 takes 200, leaving 300.
        SaveDataManager.Instance.User_SetGold(500);
        var file = new ScriptFile();
        // MONEY_CHECK takes an amount and a block, and jumps when the gold covers the amount. JUMP
        // and CALL take a block and a flag; flag 40 is set just before the call, so block 3 runs.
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

        // EventManager.Instance is the same object that Ev reads.
        Assert.Equal(0, EventManager.Instance.SetEventer("ev_j4", "main"));
        Frame();
        // Flag 40 on, block 1 skipped, block 3 called and returned; a sound ends the frame.
        Assert.True(Ev.CheckFlag(40) && Ev.CheckFlag(42) && !Ev.CheckFlag(41));
        // No talk yet: the delayed sound ended frame 1 before TALK was read.
        Assert.False(MessageManager.Instance.CheckActive());
        Frame();
        Assert.True(MessageManager.Instance.CheckActive());            // the talk holds the script
        // The first AudioSource on the audio object is the BGM channel, as the sound test checks;
        // the rest are the SE channels.
        AudioSource[] se = GameObject.FindGameObjectWithTag(TagName.AudioObject).GetComponents<AudioSource>().Skip(1).ToArray();
        Assert.DoesNotContain(se, a => a.isPlaying);
        bool played = false;
        // 20 frames at 1/60 s are about 0.33 s, well past the 0.1 s delay from SE_PLAY_DELAY's 10
        // hundredths.
        for (int i = 0; i < 20; i++)
        {
            Frame();
            played |= se.Any(a => a.isPlaying);                          // the delayed sound, 0.1 s after its command
        }
        Assert.True(played);
        // Title and message come from the string table through Str indices 1 and 2.
        Assert.Equal("Guide", GameObject.FindGameObjectWithTag("UIs/Talk/Text_Title").GetComponent<Text>().text);
        Assert.Equal("Hello", GameObject.FindGameObjectWithTag("UIs/Talk/Text_Message").GetComponent<Text>().text);
        // Gold is untouched while the talk holds the script ahead of MONEY_CHECK.
        Assert.Equal(500, SaveDataManager.Instance.User_GetGold());
        // The talking slot still counts as playing, even though PlayAll passes over it.
        Assert.Equal(1, Ev.GetPlayingCount());
        Assert.False(Ev.CheckNowEventPlaying());                      // PlayAll skips the talking slot

        // After the tap the talk closes, MONEY_CHECK jumps to block 4, 200 is spent, and FINISH
        // frees the slot.
        Tap();                                                        // the talk ends; the script goes on
        for (int i = 0; i < 3; i++) Frame();
        Assert.False(MessageManager.Instance.CheckActive());
        Assert.Equal(300, SaveDataManager.Instance.User_GetGold());
        Assert.False(Ev.CheckFlag(43));
        Assert.Equal(0, Ev.GetPlayingCount());
        // One more frame with no slot left shows that no event is playing.
        Frame();
        Assert.False(Ev.CheckNowEventPlaying());
        Assert.DoesNotContain(m_log, line => line.StartsWith("[Exception]"));
    }

    // ---- the other opcode families ----------------------------------------------------------------

    /// <summary>Loads game data tables (Bin/ev_data, beside the program) into a LoadDataManager on the root, as InitScene does.</summary>
    LoadDataManager GameData(params string[] tables)
    {
        // Copies only the ev_*data* tables, overwriting any copy already in Bin, so LoadDataEvent
        // finds them under the temp root.
        foreach (string f in Directory.GetFiles(Path.Combine(m_oldRoot, "Bin"), "ev_*data*.bytes"))
            File.Copy(f, Path.Combine(m_dir, "Bin", Path.GetFileName(f)), true);
        // Added to whichever root carries the SingletonObject tag, so this works with both
        // PlainRoot and HostRoot. The named tables are then loaded one by one.
        var data = GameObject.FindGameObjectWithTag(TagName.SingletonObject).AddComponent<LoadDataManager>();
        foreach (string table in tables) data.LoadDataEvent(table);
        // One PlayEventAll runs right after the tables load, before the test sets its own script.
        Ev.PlayEventAll();
        return data;
    }

    [Fact]
    public void PartyCommandsJoinLockReleaseAndCheckMembers()
    {
        PlainRoot();
        GameData("PASSIVE", "WEAPON", "ARMOR", "RING", "CHARA_STATUS");
        SaveDataManager save = SaveDataManager.Instance;
        // AllReset clears the save, so party, entry, lock and active state start empty.
        save.AllReset();
        var file = new ScriptFile();
        // The S16 after the entry, add, lock and on/off commands is a character id, and
        // PARTY_RELEASE's is a slot. PARTY_CHARA_CHECK takes a block, then a character.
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
        // Chara 0 left through PARTY_CHARA_OFF and came back through PARTY_ADD_3, and PARTY_CHANGE
        // then leaves it alone in slot 1. Chara 1 left through block 1's release, and chara 2
        // through PARTY_RELEASE_2.
        Assert.Equal(new short[] { -1, 0, -1, -1 }, Enumerable.Range(0, 4).Select(i => save.m_party_sh[i, SaveDataManager.PARTY_KIND_SH_ID]).ToArray());
        // Leaving the party keeps a character's entry, and PARTY_CHARA_ON made 0 active again.
        Assert.True(save.Chara_CheckEntry(2) && save.Chara_CheckActive(0));
        // PARTY_CHARA_LOCK_ON_2, with no operand, leaves 0 locked, while chara 1's lock was lifted
        // in block 1.
        Assert.True(save.Chara_CheckPartyLock(0) && !save.Chara_CheckPartyLock(1));
        // The first check jumped over flag 9. The second fell through to flag 10 and FINISH, so
        // block 2's flag 11 was never reached.
        Assert.True(Ev.CheckFlag(10) && !Ev.CheckFlag(9) && !Ev.CheckFlag(11));
        Assert.Equal(0, Ev.GetPlayingCount());
    }

    [Fact]
    public void DataCommandsAddItemsAndCapTheLevel()
    {
        PlainRoot();
        // The MATERIAL table holds the item ids and caps that ADD_ITEM uses.
        GameData("MATERIAL");
        SaveDataManager save = SaveDataManager.Instance;
        save.AllReset();
        save.User_SetGold(50);
        var file = new ScriptFile();
        // ADD_ITEM takes an id and a count. LEVEL_SET and LEVEL_ADD take a character and a value,
        // capped at 99: setting 120 gives 99, and adding 5 then 98 reaches 103 and is held at 99.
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
        // FadeManager goes on the host root, and the step lets it create the FadeSetting found
        // next.
        GameObject.FindGameObjectWithTag(TagName.SingletonObject).AddComponent<FadeManager>();
        StandIn.Step();
        FadeSetting fade = UnityEngine.Object.FindObjectOfType<FadeSetting>();
        var file = new ScriptFile();
        // FAD_COLOR takes a Util.eColorList entry, and FAD_IN 20 fades in over 0.2 s. TELOP takes
        // text, then four placement values, the same shape as the telop test's x, y, w, h.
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
        // 20 frames of 1/60 s cover the 0.2 s, so the fade is complete.
        Assert.Equal(1f, fade.Range);
        Assert.True(sysMes.activeSelf);
        // %r in the stored string comes out as a line break.
        Assert.Equal("Saved.\nThanks", sysMes.GetComponentInChildren<Text>().text);
        // The telop has not opened, because SYS_MES_WAIT still holds the script.
        Assert.False(telop.activeSelf);

        Tap();
        // The tap ends the message, and within five frames the telop is shown.
        for (int i = 0; i < 5; i++) Frame();
        Assert.True(telop.activeSelf);
        Assert.Equal("Chapter 1", telop.GetComponentInChildren<Text>().text);
        Assert.False(Ev.CheckFlag(1));
        // Within these 60 frames the telop hides after HIDE_TIME's 0.3 s, TELOP_WAIT lets go,
        // FAD_OUT_2 with time 0 sets 0.25 at once, and flag 1 is set.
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
        // BGM_PLAY takes a bgm number, BGM_VOL a percent, and SE_PLAY_LOOP an SE number. The mute
        // and stop commands take no operands.
        file.Add("sound")
            .Block().Op(EventNames.EV_BGM_PLAY).S16(1)
            .Op(EventNames.EV_BGM_VOL).S16(50).Op(EventNames.EV_BGM_MUTE_ON).Op(EventNames.EV_BGM_MUTE_OFF).Op(EventNames.EV_BGM_STOP)
            .Op(EventNames.EV_SE_PLAY_LOOP).S16((int)AudioName.eSeName.SE05).Op(EventNames.EV_SE_MUTE_ON)
            .Op(EventNames.EV_SE_STOP_LOOP).Op(EventNames.EV_SE_MUTE_OFF).Op(FINISH);
        Write("ev_sound", file);

        Assert.Equal(0, Ev.SetEventer("ev_sound", "sound"));
        Frame();                                                                // each command ends the frame
        Assert.True(bgm.isPlaying && bgm.loop);
        // The clip's name is the file name AudioName gives for bgm 1.
        Assert.Equal(AudioName.GetBgmFileName(1), bgm.clip.name);
        Frame();
        // 50 percent is 0.5.
        Assert.Equal(0.5f, AudioManager.Instance.BGM_GetVolume());
        Frame();
        Assert.True(bgm.mute);
        Frame();
        Assert.False(bgm.mute);
        Frame();
        Assert.False(bgm.isPlaying);
        Frame();
        // One SE channel plays the sound in a loop.
        Assert.Contains(se, a => a.isPlaying && a.loop);
        Frame();
        // Mute reaches every SE channel, playing or not.
        Assert.All(se, a => Assert.True(a.mute));
        Frame();
        // Stopping the loop also clears the loop setting on every channel.
        Assert.DoesNotContain(se, a => a.isPlaying || a.loop);
        Frame();
        Assert.All(se, a => Assert.False(a.mute));
        Frame();
        Assert.Equal(0, Ev.GetPlayingCount());
    }

    [Fact]
    public void BgmAndSeLoadCommandsFillAndTrimTheClipCachesAndFadeCommandsFade()
    {
        HostRoot();
        AudioManager audio = AudioManager.Instance;
        // The private caches, read once through reflection. They are the manager's own
        // dictionaries, so later reads see the effect of each command.
        var bgmCache = Field<Dictionary<string, AudioKeepData>>(typeof(AudioManager), audio, "m_bgm_dic");
        var seCache = Field<Dictionary<string, AudioKeepData>>(typeof(AudioManager), audio, "m_se_dic");
        AudioSource[] sources = GameObject.FindGameObjectWithTag(TagName.AudioObject).GetComponents<AudioSource>();
        // bgm: room for 3, load 1 and 2, load 3, load 4, delete 2, load 5, delete all.
        var file = new ScriptFile();
        // As the handlers read them: a count, then 108/206 a count and that many ids, 107/205 one id, 110/208 a count.
        file.Add("bgm").Block().Op(EventNames.EV_BGM_LOAD_COUNT).S16(3).Op(EventNames.EV_BGM_LOAD_MULTI).S16(2).S16(1).S16(2)
            .Op(EventNames.EV_BGM_LOAD).S16(3).Op(EventNames.EV_BGM_LOAD).S16(4).Op(EventNames.EV_BGM_DELETE).S16(2)
            .Op(EventNames.EV_BGM_LOAD).S16(5).Op(EventNames.EV_BGM_DELETE_ALL).Op(FINISH);
        // se runs a DELETE_ALL on the still-empty cache right after its count, so its loop below
        // needs one extra Frame before the first check.
        file.Add("se").Block().Op(EventNames.EV_SE_LOAD_COUNT).S16(3).Op(EventNames.EV_SE_DELETE_ALL).Op(EventNames.EV_SE_LOAD_MULTI).S16(2).S16(1).S16(2)
            .Op(EventNames.EV_SE_LOAD).S16(3).Op(EventNames.EV_SE_LOAD).S16(4).Op(EventNames.EV_SE_DELETE).S16(2)
            .Op(EventNames.EV_SE_LOAD).S16(5).Op(EventNames.EV_SE_DELETE_ALL).Op(FINISH);
        // 101: id, fade-in and fade-out speeds; 106: fade-out speed; 202: volume; 200: id (hundredths where a float).
        file.Add("fade").Block().Op(EventNames.EV_BGM_PLAY_FADE).S16(6).S16(200).S16(100).Op(EventNames.EV_SE_VOL).S16(40)
            .Op(EventNames.EV_SE_PLAY).S16(7).Op(WAIT).S16(60).Op(EventNames.EV_BGM_STOP_FADE).S16(400).Op(WAIT).S16(30).Op(EF_ON).S16(1).Op(FINISH);
        Write("ev_cache", file);

        // Sorted so the asserts do not depend on dictionary order.
        string[] Keys(Dictionary<string, AudioKeepData> _cache) => _cache.Keys.OrderBy(k => k).ToArray();
        // Both kinds run the same eventer shape. n turns a number into the clip name the cache is
        // keyed by.
        foreach (var (name, cache, n) in new[] { ("bgm", bgmCache, (Func<int, string>)AudioName.GetBgmFileName), ("se", seCache, AudioName.GetSeFileName) })
        {
            Assert.Equal(0, Ev.SetEventer("ev_cache", name));
            Frame();                                                            // each command ends the frame
            // se's extra DELETE_ALL frame.
            if (name == "se") Frame();
            Frame();
            Assert.Equal(new[] { n(1), n(2) }, Keys(cache));
            Frame();
            Assert.Equal(new[] { n(1), n(2), n(3) }, Keys(cache));             // room for a third
            Frame();
            // Loading 4 into a full room of three drops 1, the first one loaded.
            Assert.Equal(new[] { n(2), n(3), n(4) }, Keys(cache));             // the oldest makes room
            Frame();
            // DELETE's count of 2 removes 2 and 3 and leaves 4; loading 5 then makes two.
            Assert.Single(cache);                                               // two more than the room left go
            Frame();
            Assert.Equal(2, cache.Count);
            Assert.Contains(n(5), cache.Keys);
            Frame();
            Assert.Empty(cache);
            Frame();
            Assert.Equal(0, Ev.GetPlayingCount());
        }

        // fade: PLAY_FADE 6 fades in at 2.0 a second (200), SE_VOL 40 sets 0.4, SE_PLAY 7, a
        // 60-frame wait, then STOP_FADE 400 fades out at 4.0 a second.
        Assert.Equal(0, Ev.SetEventer("ev_cache", "fade"));
        Frame();
        Frame();
        Assert.True(sources[0].isPlaying);
        Assert.Equal(AudioName.GetBgmFileName(6), sources[0].clip.name);
        // Each 1/60 s frame at 2 a second adds about 0.033, so after a frame or two the volume
        // sits between 0.01 and 0.1.
        Assert.InRange(sources[0].volume, 0.01f, 0.1f);                         // fading in at 2 a second
        // SE_VOL sets both the manager's volume and every SE channel's.
        Assert.Equal(0.4f, audio.SE_GetVolume());
        Assert.All(sources.Skip(1), a => Assert.Equal(0.4f, a.volume));
        Frame();
        Assert.Contains(sources.Skip(1), a => a.isPlaying);
        // At 2 a second the fade-in reaches 1 in half a second, 30 frames, well inside these 60.
        for (int i = 0; i < 60; i++) Frame();
        Assert.Equal(1f, sources[0].volume);
        Frame();
        Frame();
        Assert.True(sources[0].isPlaying && sources[0].volume < 1f);           // fading out at 4 a second
        // These 35 frames cover the rest of the 30-frame wait. At 4 a second the fade-out lasts 15
        // frames, so the BGM has stopped by the time flag 1 is set.
        for (int i = 0; i < 35; i++) Frame();
        Assert.True(Ev.CheckFlag(1));
        Assert.False(sources[0].isPlaying);
        Assert.DoesNotContain(m_log, line => line.StartsWith("[Exception]"));
    }

    [Fact]
    public void ChoicesWaitForAButtonAndCheckNumberJumpsToTheChosenBlock()
    {
        HostRoot();
        var file = new ScriptFile();
        // SELECT_SET takes a count, a second operand (0 here), then one string per choice.
        // CHECK_NUMBER takes an entry count, then one block per entry.
        file.Add("ask")
            .Block().Op(EventNames.EV_SELECT_SET).S16(3).S16(0).Str("Fight").Str("Talk").Str("Leave")
            .Op(EventNames.EV_SELECT_WAIT).Op(CHECK_NUMBER).S16(3).U8(1).U8(3).U8(2)   // choice n: the block of entry n
            .Block().Op(EF_ON).S16(1).Op(FINISH)
            .Block().Op(EF_ON).S16(2).Op(FINISH)
            .Block().Op(EF_ON).S16(3).Op(FINISH);
        Write("ev_ask", file);
        Transform area = GameObject.FindGameObjectWithTag("UIs/Canvas").transform.Find("Select");
        // Four buttons exist, but only as many as SELECT_SET's count are shown.
        Button[] buttons = Enumerable.Range(0, 4).Select(i => area.Find("Button_" + i).GetComponent<Button>()).ToArray();

        Assert.Equal(0, Ev.SetEventer("ev_ask", "ask"));
        Frame();
        Assert.True(area.gameObject.activeSelf);
        Assert.Equal(new[] { true, true, true, false }, buttons.Select(b => b.gameObject.activeSelf).ToArray());
        Assert.Equal(new[] { "Fight", "Talk", "Leave" }, buttons.Take(3).Select(b => b.GetComponentInChildren<Text>().text).ToArray());
        // With no choice made, the wait repeats each frame and the slot stays playing.
        for (int i = 0; i < 60; i++) Frame();                                   // no choice yet: the wait repeats
        Assert.Equal(1, Ev.GetPlayingCount());

        // The hard-key cursor starts on the first choice; the arrows move it down and up the column, Z takes the third.
        HardkeyCursolEntry hard = area.parent.GetComponent<HardkeyCursolEntry>();
        // GetCursorNo(0) reads group 0, the choice column. Each Pad takes two Frames, one for the
        // press and one for the release.
        foreach (var (key, at) in new[] { (KeyCode.DownArrow, 1), (KeyCode.DownArrow, 2), (KeyCode.UpArrow, 1), (KeyCode.DownArrow, 2) })
        {
            Pad(key);
            Assert.Equal(at, hard.GetCursorNo(0));
        }
        // Z takes the choice under the cursor, the third one (index 2). CHECK_NUMBER's third entry
        // is block 2, which sets flag 2.
        Pad(KeyCode.Z);
        Frame();
        Assert.True(Ev.CheckFlag(2) && !Ev.CheckFlag(1) && !Ev.CheckFlag(3));   // the third entry: block 2
        Assert.Equal(0, Ev.GetPlayingCount());
        // After FINISH the select area fades away within 60 frames.
        for (int i = 0; i < 60; i++) Frame();
        Assert.False(area.gameObject.activeSelf);                               // faded out
        Assert.DoesNotContain(m_log, line => line.StartsWith("[Exception]"));
    }

    [Fact]
    public void BattleStartFindsTheEventBattleAndAsksTheMapSceneForTheBattleTurn()
    {
        HostRoot();
        GameObject root = GameObject.FindGameObjectWithTag(TagName.SingletonObject);
        // CacheManager holds the ENCOUNT row that the battle commands choose.
        root.AddComponent<CacheManager>();
        // Loads the ENCOUNT table that the event battles are looked up in.
        GameData("ENCOUNT");
        // The map scene registers itself on Awake; its Start (the map's views) is kept from running.
        var sceneObj = new GameObject("MapScene");
        MapScene scene = sceneObj.AddComponent<MapScene>();
        sceneObj.SetActive(false);
        // Private fields read through reflection: the scene's turn state and whether the encounter
        // effect is skipped.
        System.Reflection.FieldInfo turn = typeof(BaseScene).GetField("m_turn_state", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        System.Reflection.FieldInfo skip = typeof(MapScene).GetField("encount_eff_skip", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        var file = new ScriptFile();
        file.Add("none").Block().Op(EventNames.EV_BATTLE_ENCOUNT).S16(2).S16(5).Op(FINISH);          // no such event battle
        // EV_BATTLE_ENCOUNT takes the ENCOUNT key and the event battle's id. 2 and 0 match a row;
        // 2 and 5 match none.
        file.Add("boss").Block().Op(EventNames.EV_BATTLE_ENCOUNT).S16(2).S16(0).Op(FINISH);
        file.Add("again").Block().Op(EventNames.EV_BATTLE_ENC_USE_PREV_SET).Op(EF_ON).S16(1).Op(FINISH);
        Write("ev_btl", file);

        Assert.Equal(0, Ev.SetEventer("ev_btl", "none"));
        Frame();
        // With no match, the row index stays -1 and the scene's turn stays 0.
        Assert.Equal(-1, CacheManager.Instance.m_encountTableIndex);
        Assert.Equal(0, (int)turn.GetValue(scene));
        // The extra frame lets none reach FINISH, so slot 0 is free for boss.
        Frame();

        Assert.Equal(0, Ev.SetEventer("ev_btl", "boss"));
        Frame();
        Assert.Equal(2, CacheManager.Instance.m_encountTableIndex);        // ENCOUNT row "2 id=0"
        Assert.Equal(4, (int)turn.GetValue(scene));                        // TURN_BATTLE_INIT
        Assert.False((bool)skip.GetValue(scene));

        // The frame lets boss finish. The turn is then put back to 0, so the next assert shows
        // that again sets 4 itself.
        Frame();
        turn.SetValue(scene, 0);
        Assert.Equal(0, Ev.SetEventer("ev_btl", "again"));
        Frame();
        Assert.Equal(4, (int)turn.GetValue(scene));
        Assert.True((bool)skip.GetValue(scene) && Ev.CheckFlag(1));       // no encounter effect; the script goes on
        Assert.DoesNotContain(m_log, line => line.StartsWith("[Exception]"));
    }

    // ---- scripts on the loaded map: map change, shop, camera, NPCs, map events (with the map) ---------

    const System.Reflection.BindingFlags NonPublic = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;

    /// <summary>
    /// Reads a private instance field by name on the given type. A wrong name makes GetField return
    /// null, and the call then throws.
    /// </summary>
    static T Field<T>(Type _type, object _obj, string _name) => (T)_type.GetField(_name, NonPublic).GetValue(_obj);

    /// <summary>Every asset beside the program, copied into this test's folder (files the test wrote itself are kept).</summary>
    void CopyAssets()
    {
        // Copies every shipped file at any depth, but skips paths that already exist, so files a
        // test wrote before MapRoot win over the shipped ones.
        foreach (string f in Directory.GetFiles(m_oldRoot, "*", SearchOption.AllDirectories))
        {
            string dst = Path.Combine(m_dir, Path.GetRelativePath(m_oldRoot, f));
            Directory.CreateDirectory(Path.GetDirectoryName(dst));
            if (!File.Exists(dst)) File.Copy(f, dst);
        }
    }

    /// <summary>
    /// The game started through the title, the Map scene loaded as the host registers it, and TestTown loaded into it as
    /// a new game's map load runs (its init event shows the NPCs); then the main turn.
    /// </summary>
    MapScene MapRoot()
    {
        CopyAssets();
        // Save files go into the temp folder, and Dispose restores the path.
        Application.persistentDataPath = Path.Combine(m_dir, "save");
        // The game must reach the title within 1000 steps, or the test fails here.
        GameHost.Start(false);
        Assert.True(GameHost.RunUntilTitle(1000));
        SaveDataManager.Instance.Private_AllInitialize(false);
        // Loads the Map scene by the path its eUserSceneKind gives, then waits up to 20 steps for
        // its MapScene to appear.
        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(eUserSceneKind.Map.GetPath());
        MapScene scene = null;
        for (int i = 0; i < 20 && scene == null; i++)
        {
            StandIn.Step();
            scene = UnityEngine.Object.FindObjectOfType<MapScene>();
        }
        StandIn.Step();
        SaveDataManager.Instance.Private_FirstPlaySetting();
        // Load_MapData is an IEnumerator<float> driven by hand: each MoveNext is one stage,
        // followed by one step. More than 600 stages fail the test as a stall.
        IEnumerator<float> load = scene.Load_MapData("TestTown", -1, false, false);
        for (int i = 0; load.MoveNext(); i++)
        {
            StandIn.Step();
            Assert.True(i < 600, "the map load stalled");
        }
        // These 30 steps let the map's init event run and show the NPCs.
        Steps(30);
        return scene;
    }

    /// <summary>Frames of the running game: MapScene.Update plays the events.</summary>
    static void Steps(int _count)
    {
        for (int i = 0; i < _count; i++) StandIn.Step();
    }

    /// <summary>The script and its string table for every language (the started game picks one from the device).</summary>
    void WriteAllLanguages(string fileName, ScriptFile file)
    {
        // jp is written through Write. The same string bytes then go out under en, tw and cn, so
        // whichever language the game picks finds its table.
        Write(fileName, file);
        foreach (string lang in new[] { "en", "tw", "cn" })
            File.WriteAllBytes(Path.Combine(m_dir, "Bin", "ev_str_" + fileName + "_" + lang + ".bytes"), file.StringBytes());
    }

    /// <summary>
    /// m_turn_state is declared on BaseScene, so the field is looked up on that type.
    /// </summary>
    static int TurnState(MapScene _scene) => Field<int>(typeof(BaseScene), _scene, "m_turn_state");

    /// <summary>
    /// Read again on every use, so it follows the hero as it moves.
    /// </summary>
    static Vector3 PlayerPos => CharacterManager.Instance.MainPlayer_GetCtrl().transform.position;

    static void Near(Vector2 _expected, Vector2 _actual)
    {
        // The distance must be under 0.005, a small fraction of a 0.24 cell; both values go into
        // the failure message.
        Assert.True(Vector2.Distance(_expected, _actual) < 0.005f, "expected " + _expected.ToString("F3") + ", was " + _actual.ToString("F3"));
    }

    [Fact]
    public void MapChangeCommandsLoadTheNamedMapAtTheGivenLocation()
    {
        // This test's own copy of the first map, with a second location (number 3).
        CopyAssets();
        // Written before MapRoot, whose CopyAssets skips files that already exist, so this copy is
        // the one loaded. Location 3 faces left at (1.80, -1.68), and NPCDatas is empty.
        File.WriteAllText(Path.Combine(m_dir, "MapData", "E00_闇の霊廟_聖櫃の間.asset"),
            "{ \"TileSet\": \"MapData/Tile/TestTown_tileset\", \"TileMap\": \"MapData/Tile/TestTown_tilemap\", \"m_mapType\": \"Dungeon\","
            + " \"LocationDatas\": [ { \"SelfNumber\": 0, \"Direction\": \"Down\", \"Position\": { \"x\": 0.60, \"y\": -0.72 } },"
            + " { \"SelfNumber\": 3, \"Direction\": \"Left\", \"Position\": { \"x\": 1.80, \"y\": -1.68 } } ],"
            + " \"WarpDatas\": [], \"EffectDatas\": [], \"m_encountDatas\": [], \"EventDatas\": [], \"NPCDatas\": [] }");
        var file = new ScriptFile();
        // 2201 as its handler reads it: map name, location number.
        file.Add("go").Block().Op(EventNames.EV_MAP_CHANGE_2).Str("E00_闇の霊廟_聖櫃の間").S16(3).Op(EF_ON).S16(901).Op(FINISH);
        // MAP_CHANGE takes only a map name.
        file.Add("back").Block().Op(EventNames.EV_MAP_CHANGE).Str("TestTown").Op(FINISH);
        WriteAllLanguages("ev_go", file);
        MapScene scene = MapRoot();
        Transform npcs = GameObject.FindGameObjectWithTag("Map/NpcData").transform;
        // TestTown has two NPCs.
        Assert.Equal(2, npcs.GetComponentsInChildren<NPCController>().Length);

        Assert.Equal(0, Ev.SetEventer("ev_go", "go"));
        // One step after the command, the scene has stopped for the load and the script has not
        // yet gone on.
        StandIn.Step();
        Assert.True(Field<bool>(typeof(MapScene), scene, "m_load_proc"));       // the map scene stops for the load
        Assert.False(Ev.CheckFlag(901));
        Steps(120);
        Assert.False(Field<bool>(typeof(MapScene), scene, "m_load_proc"));
        Assert.Equal("E00_闇の霊廟_聖櫃の間", CacheManager.Instance.m_mapDataName);
        // The map data rows: 0 for this map and, as checked later, 1 for TestTown.
        Assert.Equal(0, CacheManager.Instance.m_mapDataIndex);
        Near(new Vector2(1.80f, -1.68f), PlayerPos);
        Assert.Equal(CreativeSpore.RpgMapEditor.eAnimDir.Left, CharacterManager.Instance.MainPlayer_GetCtrl().GetComponent<CreativeSpore.RpgMapEditor.DirectionalAnimationInterface>().AnimDirection);
        // The new map's empty NPCDatas leaves no NPCs under the NPC parent.
        Assert.Empty(npcs.GetComponentsInChildren<NPCController>());
        Assert.True(Ev.CheckFlag(901));                                           // the script went on after the load
        // Back in turn state 1, the map's main turn.
        Assert.Equal(1, TurnState(scene));

        // Without a location: the map's first one.
        Assert.Equal(0, Ev.SetEventer("ev_go", "back"));
        Steps(120);
        Assert.Equal(1, CacheManager.Instance.m_mapDataIndex);
        Near(new Vector2(0.60f, -0.72f), PlayerPos);
        Assert.Equal(2, npcs.GetComponentsInChildren<NPCController>().Length);
        Assert.Equal(0, Ev.GetPlayingCount());
        Assert.DoesNotContain(m_log, line => line.StartsWith("[Exception]"));
    }

    [Fact]
    public void ShopCommandOpensTheFieldShopOfItsNumberAndHoldsTheMapTurn()
    {
        var file = new ScriptFile();
        file.Add("shop").Block().Op(EventNames.EV_MAP_SHOP_ON).S16(1).Op(EF_ON).S16(901).Op(FINISH);
        WriteAllLanguages("ev_shop", file);
        MapScene scene = MapRoot();
        // The shop canvas is a child of the scene object, hidden until a shop opens.
        GameObject canvas = scene.transform.Find("CanvasShop").gameObject;
        Assert.False(canvas.activeSelf);

        Assert.Equal(0, Ev.SetEventer("ev_shop", "shop"));
        // Two steps are enough for the command to run and the scene to open shop 1.
        Steps(2);
        Assert.True(Field<bool>(typeof(MapScene), scene, "m_shop_proc"));
        Assert.Equal(1, Field<int>(typeof(MapScene), scene, "m_shop_data_index"));   // the item shop
        Assert.True(canvas.activeSelf);
        Assert.True(Ev.CheckFlag(901));                                           // the script goes on beside the shop
        Assert.Equal(0, Ev.GetPlayingCount());

        // While the shop is open the map turn holds: the pad does not move the player.
        Vector3 before = PlayerPos;
        Input.SetKey(KeyCode.RightArrow, true);
        Steps(30);
        Input.SetKey(KeyCode.RightArrow, false);
        Near(before, PlayerPos);
        Assert.DoesNotContain(m_log, line => line.StartsWith("[Exception]"));
    }

    [Fact]
    public void CameraCommandsZoomMoveInsideTheMapAndSwitchTracking()
    {
        // Zoom 10 on the 1920 x 1080 screen: a 1.71 x 0.96 view inside TestTown's 2.40 x 1.92.
        var file = new ScriptFile();
        // CAM_ZOOM takes a zoom in hundredths and a time in hundredths of a second: 500 with 0
        // sets 5 at once, and 1000 with 20 moves to 10 over 0.2 s.
        file.Add("zoom").Block().Op(EventNames.EV_CAM_ZOOM).S16(500).S16(0).Op(EventNames.EV_CAM_ZOOM).S16(1000).S16(20).Op(FINISH);
        file.Add("move").Block().Op(EventNames.EV_CAM_MOVE_POSITION_2).S16(0).S16(0).S16(0)     // cell (0,0) at once
            .Op(EventNames.EV_CAM_MOVE_POSITION).S16(9).S16(7).S16(30).Op(FINISH);             // cell (9,7) over 0.3 s
        // TRAKING_TARGET's 1, 1 is the same pair GetCharacterObject(1, 1) uses for NPC 1.
        file.Add("track").Block().Op(EventNames.EV_CAM_TRAKING_TARGET).S16(1).S16(1)            // NPC 1
            .Op(EventNames.EV_CAM_TRAKING_LATE).S16(1).Op(EventNames.EV_CAM_TRAKING_ON).Op(FINISH);
        file.Add("off").Block().Op(EventNames.EV_CAM_TRAKING_OFF).Op(FINISH);
        file.Add("slow").Block().Op(EventNames.EV_CAM_MOVE_POSITION_2).S16(0).S16(0).S16(30).Op(FINISH);   // back to (0,0), slowing, over 0.3 s
        WriteAllLanguages("ev_cam", file);
        MapRoot();
        MoveCamera cam = Camera.main.GetComponent<MoveCamera>();
        Assert.Equal(3.5f, cam.ZoomRate);                                       // the town's zoom, set by the map load

        Assert.Equal(0, Ev.SetEventer("ev_cam", "zoom"));
        StandIn.Step();
        Assert.Equal(5f, cam.ZoomRate);                                         // at once
        Steps(10);
        // Part way through the 0.2 s change: above 5 and not yet 10.
        Assert.InRange(cam.ZoomRate, 5.5f, 9.5f);                               // fading over 0.2 s
        Steps(20);
        Assert.Equal(10f, cam.ZoomRate);

        Assert.Equal(0, Ev.SetEventer("ev_cam", "move"));
        Steps(2);
        // The view has not followed the hero since the move began.
        Assert.False(cam.TrakingSetting.IsMove);                                // a move turns tracking off
        Rect view = cam.GetCameraRect();
        Assert.Equal(0f, view.xMin, 3);                                         // cell (0,0) pushed back inside the map
        Assert.Equal(0f, view.yMax, 3);
        Steps(8);
        // Between the view's starting centre and the furthest right its centre can go, which is
        // 2.40 minus half the view's width.
        Assert.InRange(cam.transform.position.x, view.center.x + 0.01f, 2.40f - view.width / 2 - 0.01f);   // on its way
        Steps(30);
        view = cam.GetCameraRect();
        // Cell (9,7) is TestTown's bottom-right cell, so the view ends flush with the map's right
        // edge, 2.40, and its bottom, -1.92.
        Assert.Equal(2.40f, view.xMax, 3);
        Assert.Equal(-1.92f, view.yMin, 3);
        Assert.Equal(0, Ev.SetEventer("ev_cam", "slow"));
        Steps(6);
        Assert.InRange(cam.transform.position.x, view.width / 2 + 0.01f, view.center.x - 0.01f);   // on its way (the shipped slow-down curve)
        Steps(30);
        Assert.Equal(0f, cam.GetCameraRect().xMin, 3);

        // Tracking off: the player walks, the camera stays.
        Vector3 held = cam.transform.position;
        // The hero is placed inside the map first, so a camera that still followed it would have
        // to move.
        CharacterManager.Instance.MainPlayer_GetCtrl().SetPosition(new Vector3(1.20f, -1.68f, 0f));
        Input.SetKey(KeyCode.LeftArrow, true);
        Steps(20);
        Input.SetKey(KeyCode.LeftArrow, false);
        Assert.Equal(held, cam.transform.position);

        // Tracking on NPC 1 (walking its route at x 1.80; the view's centre can go no further right than 1.55).
        Assert.Equal(0, Ev.SetEventer("ev_cam", "track"));
        Steps(30);
        Transform npc = CharacterManager.Instance.GetCharacterObject(1, 1).transform;
        Assert.Same(npc, cam.TrakingSetting.TargetObject);
        // TRAKING_LATE's 1 is read in hundredths: 0.01.
        Assert.Equal(0.01f, cam.TrakingSetting.LateSpeed);
        Assert.True(cam.TrakingSetting.IsMove);
        // NPC 1 at x 1.80 is right of the 1.545 limit (2.40 - 1.71 / 2), so the view rests against
        // the right edge while following the NPC's y.
        Assert.Equal(2.40f, cam.GetCameraRect().xMax, 3);
        Assert.Equal(npc.position.y, cam.transform.position.y, 1);
        Assert.Equal(0, Ev.SetEventer("ev_cam", "off"));
        StandIn.Step();
        Assert.False(cam.TrakingSetting.IsMove);
        Assert.DoesNotContain(m_log, line => line.StartsWith("[Exception]"));
    }

    [Fact]
    public void NpcCommandsWalkToACellOrAlongADirectionWaitAndTurnToCharacters()
    {
        // As the handlers read them: 1227 (EV_C_MOVE) NPC, cell x, y; 1228 (EV_C_MOVE_2) NPC, direction, cells.
        const int DOWN = 0;
        var file = new ScriptFile();
        // AUTO_MOVE_OFF takes both NPCs off their own routes first, so only the script moves them.
        file.Add("npc").Block()
            .Op(EventNames.EV_C_AUTO_MOVE_OFF).S16(0).Op(EventNames.EV_C_AUTO_MOVE_OFF).S16(1)
            .Op(EventNames.EV_C_STOP).S16(0).Op(EventNames.EV_C_POS).S16(0).S16(2).S16(3)   // NPC 0 put on cell (2,3)
            .Op(EventNames.EV_C_MOVE).S16(1).S16(7).S16(2)                      // NPC 1 walks to cell (7,2)
            .Op(EventNames.EV_C_MOVE_WAIT).S16(1).Op(EF_ON).S16(901).Op(WAIT).S16(10)
            .Op(EventNames.EV_C_MOVE_2).S16(1).S16(DOWN).S16(1)                 // one cell down
            .Op(EventNames.EV_C_MOVE_WAIT).S16(1).Op(EF_ON).S16(902)
            .Op(EventNames.EV_C_DIR).S16(0).S16(DOWN).Op(EventNames.EV_C_DIR).S16(1).S16(DOWN)
            .Op(EventNames.EV_C_DIR_PLAYER).S16(0)                              // NPC 0 turns to the player (above it)
            .Op(EventNames.EV_C_DIR_NPC).S16(1).S16(0)                          // NPC 1 turns to NPC 0 (left of it)
            .Op(EF_ON).S16(903).Op(FINISH);
        WriteAllLanguages("ev_npc", file);
        MapRoot();
        CharacterManager chara = CharacterManager.Instance;
        NPCController npc0 = chara.GetCharacterObject(1, 0).GetComponent<NPCController>();
        NPCController npc1 = chara.GetCharacterObject(1, 1).GetComponent<NPCController>();

        Assert.Equal(0, Ev.SetEventer("ev_npc", "npc"));
        Steps(10);
        // Cell (2,3) at 0.24 a cell: x is 2 × 0.24 + 0.12 = 0.60, and y is -(3 + 1) × 0.24 =
        // -0.96.
        Near(new Vector2(0.60f, -0.96f), npc0.transform.position);
        Assert.True(npc1.Move_CheckMoving());
        Assert.False(Ev.CheckFlag(901));                                        // still walking: the wait holds the script
        // One counter caps both loops below together at 600 steps.
        int frames = 0;
        while (!Ev.CheckFlag(901) && frames++ < 600) StandIn.Step();
        // Cell (7,2): 7 × 0.24 + 0.12 = 1.80, and -3 × 0.24 = -0.72.
        Near(new Vector2(1.80f, -0.72f), npc1.transform.position);
        while (!Ev.CheckFlag(903) && frames++ < 600) StandIn.Step();
        // One cell down from (7,2) is (7,3), at y -0.96.
        Near(new Vector2(1.80f, -0.96f), npc1.transform.position);
        Assert.Equal(CreativeSpore.RpgMapEditor.eAnimDir.Up, npc0.GetAnimDirection());
        Assert.Equal(CreativeSpore.RpgMapEditor.eAnimDir.Left, npc1.GetAnimDirection());

        // Auto moves stay off: the NPCs keep their places.
        Steps(300);
        Near(new Vector2(0.60f, -0.96f), npc0.transform.position);
        Near(new Vector2(1.80f, -0.96f), npc1.transform.position);
        Assert.DoesNotContain(m_log, line => line.StartsWith("[Exception]"));
    }

    [Fact]
    public void PartyEditCommandsOpenTheScreenOnATempLayoutHoldTheScriptUntilClosedAndCopyItToTheParty()
    {
        // The two temp layout kinds. Layout(-1) reads the party itself.
        const int A = SaveDataManager.PARTY_KIND_SH_ID_TEMP_A, B = SaveDataManager.PARTY_KIND_SH_ID_TEMP_B;
        var file = new ScriptFile();
        // 3023/3024: character ids ended by -1; 3017 opens layout A, 3020 waits and closes, 3026 copies A to the party.
        file.Add("temp").Block().Op(EventNames.EV_PARTY_CHARA_ENTRY).S16(1).Op(EventNames.EV_PARTY_CHARA_ENTRY).S16(2)
            .Op(EventNames.EV_PARTY_TEMP_CLAER)
            .Op(EventNames.EV_PARTY_INIT_A).S16(1).S16(0).S16(1).S16(-1).Op(EventNames.EV_PARTY_INIT_B).S16(2).S16(-1)
            .Op(EventNames.EV_PARTY_EDIT_ON_A).Op(EventNames.EV_PARTY_EDIT_WAIT).Op(EventNames.EV_PARTY_COPY_A).Op(EF_ON).S16(901).Op(FINISH);
        // 3016 opens the party itself; 3021 waits and leaves the screen standing.
        file.Add("live").Block().Op(EventNames.EV_PARTY_EDIT_ON).Op(EventNames.EV_PARTY_EDIT_WAIT_2).Op(EF_ON).S16(902).Op(FINISH);
        WriteAllLanguages("ev_edit", file);
        MapScene scene = MapRoot();
        SaveDataManager save = SaveDataManager.Instance;
        // Set after MapRoot and before the script, so only TEMP_CLAER can remove it.
        save.m_party_sh[3, A] = 2;                                              // left over: the clear drops it
        // The test locks chara 0; after the script's init, 1 and 2 are locked too, as asserted
        // below.
        save.Chara_SetPartyLock(0, true);
        // Party_GetID for slots 0 to 3 of one layout kind.
        int[] Layout(int _kind) => Enumerable.Range(0, 4).Select(i => save.Party_GetID(i, _kind)).ToArray();
        // Chara 1's name from the chara table, which the edit screen's chara_1 name is compared
        // with.
        string lia = LoadDataManager.Instance.m_chara_s[1, 0];

        Assert.Equal(0, Ev.SetEventer("ev_edit", "temp"));
        Steps(3);
        Assert.Equal(new[] { 1, 0, -1, -1 }, Layout(A));                       // 1 listed once
        Assert.Equal(new[] { 2, -1, -1, -1 }, Layout(B));
        Assert.True(save.Chara_CheckPartyLock(0) && save.Chara_CheckPartyLock(1) && save.Chara_CheckPartyLock(2));
        PartyUIController edit = UnityEngine.Object.FindObjectOfType<PartyUIController>();
        Assert.NotNull(edit);
        Assert.True(scene.PartyEdit_CheckProc());
        Assert.Equal(lia, edit.transform.Find("MainSpace/window/CharacterSpace/chara_1/name").GetComponent<Text>().text);
        Steps(30);
        Assert.False(Ev.CheckFlag(901));                                          // the wait holds the script
        // The party itself is untouched while the temp layout is being edited.
        Assert.Equal(new[] { 0, -1, -1, -1 }, Layout(-1));

        // Back asks first (the event's screen ends through its dialog); yes closes it and the script goes on.
        UIManager.RequestBtnClick(edit.transform.Find("BackSpace/BacKButton").gameObject);
        Steps(3);
        Assert.True(edit.transform.Find("CheckSpace/window/double").gameObject.activeSelf);
        UIManager.RequestBtnClick(edit.transform.Find("CheckSpace/window/double/yes").gameObject);
        Steps(3);
        Assert.True(Ev.CheckFlag(901));
        Assert.Null(UnityEngine.Object.FindObjectOfType<PartyUIController>());
        Assert.False(scene.PartyEdit_CheckProc());
        // COPY_A wrote layout A into the party.
        Assert.Equal(new[] { 1, 0, -1, -1 }, Layout(-1));

        // EDIT_ON opens the party itself, now [1, 0], so the chara_1 row again shows chara 1's
        // name.
        Assert.Equal(0, Ev.SetEventer("ev_edit", "live"));
        Steps(3);
        edit = UnityEngine.Object.FindObjectOfType<PartyUIController>();
        Assert.Equal(lia, edit.transform.Find("MainSpace/window/CharacterSpace/chara_1/name").GetComponent<Text>().text);
        UIManager.RequestBtnClick(edit.transform.Find("BackSpace/BacKButton").gameObject);
        Steps(3);
        UIManager.RequestBtnClick(edit.transform.Find("CheckSpace/window/double/yes").gameObject);
        Steps(3);
        Assert.True(Ev.CheckFlag(902));
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<PartyUIController>());   // 3021 leaves it standing
        Assert.False(scene.PartyEdit_CheckProc());
        Assert.Equal(0, Ev.GetPlayingCount());
        Assert.DoesNotContain(m_log, line => line.StartsWith("[Exception]"));
    }

    [Fact]
    public void EffectCommandsLoadPlacePlayPauseMoveAndWaitOnAMapEffectAndTheCutsceneEndClearsTheirKind()
    {
        // As the handlers read them: 2203-2205 slot, EFFECT row, cell x, y; 2206-2208 and 2210 slot; 2209 slot, time,
        // cell x, y; 2211 slot, action; 2213 slot, shift x, y (hundredths of a cell).
        var file = new ScriptFile();
        // Every effect command names one of the manager's slots, starting at 0. The comment above
        // gives each command's operands.
        file.Add("eff").Block()
            .Op(EventNames.EV_MAP_EFF_LOAD).S16(0).S16(11).S16(2).S16(3)               // the camp fire (loops) at cell (2,3)
            .Op(EventNames.EV_MAP_EFF_PLAY).S16(0).Op(EventNames.EV_MAP_EFF_PAUSE_ON).S16(0).Op(WAIT).S16(10)
            .Op(EventNames.EV_MAP_EFF_PAUSE_OFF).S16(0).Op(EventNames.EV_MAP_EFF_SHIFT_POS).S16(0).S16(100).S16(-50)
            .Op(EventNames.EV_MAP_EFF_ALL_HIDE).Op(WAIT).S16(10)
            .Op(EventNames.EV_MAP_EFF_ALL_SHOW).Op(EventNames.EV_MAP_EFF_MOVE).S16(0).S16(20).S16(5).S16(1).Op(WAIT).S16(30)
            .Op(EventNames.EV_MAP_EFF_CHANGE).S16(0).S16(2)
            .Op(EventNames.EV_MAP_EFF_LOAD_3).S16(1).S16(20).S16(0).S16(0)            // a one-shot fire
            .Op(EventNames.EV_MAP_EFF_LOAD_2).S16(2).S16(21).S16(1).S16(1)            // kind 21: outlives the cutscene end
            .Op(EventNames.EV_MAP_EFF_PLAY).S16(1).Op(EventNames.EV_MAP_EFF_END_WAIT).S16(1).Op(EF_ON).S16(901)
            .Op(WAIT).S16(10).Op(EventNames.EV_C_EV_END_FADOUT_SKIP).Op(EF_ON).S16(902).Op(FINISH);
        WriteAllLanguages("ev_eff", file);
        MapRoot();
        SS6_EffectManager effects = SS6_EffectManager.Instance;
        // The manager's own index array, so the lambdas below see the slots fill; -1 marks an
        // empty slot.
        int[] slots = Field<int[]>(typeof(EventManager), Ev, "m_map_eff_indexs");
        // Looks up the effect's object by the slot's stored index and a kind: 20 for the effects
        // loaded here, 21 for the LOAD_2 one.
        GameObject Slot(int _slot, int _kind) => effects.GetGameObject(slots[_slot], _kind);
        Script_SpriteStudio6_Root Ctrl(int _slot, int _kind) => Slot(_slot, _kind).GetComponentInChildren<Script_SpriteStudio6_Root>();
        // One of the map's own effects, entered as the map load enters them, for 2222/2223.
        GameObject own = new GameObject("own");
        own.AddComponent<Script_SpriteStudio6_Root>();
        // Created as a map-kind effect under the tagged Map/EffectData parent and entered into
        // CharacterManager, so ALL_HIDE and ALL_SHOW reach it.
        var ownData = new CharacterManager.cMapEffData { m_create_index = effects.Create(SS6_EffectManager.SCENE_KIND_MAP, own, GameObject.FindGameObjectWithTag("Map/EffectData").transform, false, Vector3.zero, Vector3.one, 0, 0) };
        CharacterManager.Instance.Effect_Entry(ownData);

        Assert.Equal(0, Ev.SetEventer("ev_eff", "eff"));
        // Local Until that fails after 120 steps; it hides the member Until, whose default is 300.
        void Until(Func<bool> _state, string _what)
        {
            for (int i = 0; !_state(); i++) { Assert.True(i < 120, _what); StandIn.Step(); }
        }
        Until(() => slots[0] != -1, "made after its prefab loads");
        Assert.Equal("Map/EffectData", Slot(0, 20).transform.parent.tag);
        // Effects sit at a cell's centre: cell (2,3) is x 2 × 0.24 + 0.12 = 0.60 and y -(3 × 0.24
        // + 0.12) = -0.84.
        Near(new Vector2(0.60f, -0.84f), Slot(0, 20).transform.position);
        Assert.True(Ctrl(0, 20).FlagHideForce);                                 // hidden until played
        Until(() => !Ctrl(0, 20).FlagHideForce, "played");
        Until(() => Ctrl(0, 20).FlagHideForce, "paused");
        Steps(5);
        // While paused, the effect stays where it was placed.
        Near(new Vector2(0.60f, -0.84f), Slot(0, 20).transform.position);
        Until(() => !Ctrl(0, 20).FlagHideForce, "resumed");
        Until(() => !own.activeSelf, "the map's effects hidden");
        Near(new Vector2(0.84f, -0.96f), Slot(0, 20).transform.position);      // shifted a cell right, half a cell down
        Until(() => own.activeSelf, "the map's effects shown");
        Until(() => Ctrl(0, 20).IndexAnimation == 2, "its action changed");
        // Cell (5,1): 5 × 0.24 + 0.12 = 1.32, and -(0.24 + 0.12) = -0.36.
        Near(new Vector2(1.32f, -0.36f), Slot(0, 20).transform.position);      // moved to cell (5,1) before
        Until(() => slots[1] != -1 && slots[2] != -1, "two more made");
        Assert.False(Ev.CheckFlag(901));
        Until(() => Ev.CheckFlag(901), "the one-shot ended");
        GameObject kept = Slot(2, 21);
        // LOAD_2 put it on cell (1,1): 0.36 and -0.36.
        Near(new Vector2(0.36f, -0.36f), kept.transform.position);
        Until(() => Ev.CheckFlag(902), "the cutscene end");
        Assert.Equal(new[] { -1, -1 }, new[] { slots[0], slots[1] });          // kind 20 cleared, kind 21 kept
        Assert.Same(kept, Slot(2, 21));
        Assert.DoesNotContain(m_log, line => line.StartsWith("[Exception]"));
    }

    [Fact]
    public void MapCommandsPlayTheMapBgmUpdateQuestsAskForAReviewHoldOnTheSaveScreenAndGoToTheTitle()
    {
        var file = new ScriptFile();
        // MAP_CHECK_SKIP_REVIEW takes a block and jumps to it once a review has been asked.
        // SAVE_UI_ON takes one operand, and SAVE_BACK_ALPHA takes a percent.
        file.Add("misc").Block().Op(EventNames.EV_MAP_BGM_PLAY).Op(EventNames.EV_MAP_QUEST_UPDATE).Op(EventNames.EV_MAP_QUEST_SHOW_LABEL)
            .Op(EventNames.EV_MAP_CHECK_SKIP_REVIEW).U8(1)                      // a review can be asked: not taken
            .Op(EventNames.EV_MAP_REVIEW_ON).Op(EventNames.EV_MAP_REVIEW_WAIT).Op(EF_ON).S16(901)
            .Op(EventNames.EV_MAP_SAVE_UI_ON).S16(0).Op(EventNames.EV_MAP_SAVE_BACK_ALPHA).S16(50).Op(EventNames.EV_MAP_SAVE_UI_WAIT)
            .Op(EF_ON).S16(902).Op(FINISH)
            .Block().Op(EF_ON).S16(903).Op(FINISH);
        file.Add("asked").Block().Op(EventNames.EV_MAP_CHECK_SKIP_REVIEW).U8(1).Op(EF_ON).S16(904).Op(FINISH)
            .Block().Op(EventNames.EV_MAP_REVIEW_ON).Op(EventNames.EV_MAP_REVIEW_WAIT).Op(EventNames.EV_MAP_GOTO_TITLE).Op(FINISH);
        WriteAllLanguages("ev_misc", file);
        MapScene scene = MapRoot();
        SaveDataManager save = SaveDataManager.Instance;
        // The BGM is stopped first, so the playing check shows that MAP_BGM_PLAY started it.
        AudioManager.Instance.BGM_Stop();
        // All quest bytes are cleared, so the release values read below come from the script.
        Array.Clear(save.m_quest_by);
        Transform canvas = GameObject.FindGameObjectWithTag("UIs/Canvas").transform;
        GameObject sysMes = canvas.Find("SysMes").gameObject;
        CanvasGroup banner = Field<CanvasGroup>(typeof(MapScene), scene, "m_mapTextGroup");
        // 300 steps let the load's own banner fade away before the script runs, so a banner seen
        // later is the quest notice.
        Steps(300);
        Assert.False(banner.gameObject.activeSelf);

        Assert.Equal(0, Ev.SetEventer("ev_misc", "misc"));
        Steps(4);
        AudioSource bgm = GameObject.FindGameObjectWithTag(TagName.AudioObject).GetComponent<AudioSource>();
        Assert.True(bgm.isPlaying);
        Assert.Equal(AudioName.BGM00, bgm.clip.name);                          // TestTown's row: bgm=0
        // MAP_QUEST_UPDATE marked quests 0 to 2 as released.
        Assert.Equal(new[] { 1, 1, 1 }, Enumerable.Range(0, 3).Select(q => (int)save.m_quest_by[q, SaveDataManager.QUEST_KIND_BY_RELEASE]).ToArray());
        int frames = 0;
        while (!sysMes.activeSelf && frames++ < 120) StandIn.Step();
        // The review question is the system message that carries locale text 520.
        Assert.Equal(LocaleTextNames.GetLocaleText(520), sysMes.GetComponentInChildren<Text>().text);
        Steps(60);
        Assert.False(Ev.CheckFlag(901) || Ev.CheckFlag(903));                  // the wait holds while it asks
        HardkeyCursolEntry hard = canvas.GetComponent<HardkeyCursolEntry>();     // the cursor on Yes, No beside it; Z takes Yes
        Pad(KeyCode.RightArrow, true);
        // In group 2, right moves the cursor to 1 (No), and left brings it back to 0 (Yes).
        Assert.Equal(1, hard.GetCursorNo(2));
        Pad(KeyCode.LeftArrow, true);
        Assert.Equal(0, hard.GetCursorNo(2));
        Pad(KeyCode.Z, true);
        while (!Ev.CheckFlag(901) && frames++ < 300) StandIn.Step();
        Assert.True(Ev.CheckFlag(901));
        Assert.False(save.Sys_GetReviewUsed());                                 // the refused licence asks no store

        while (!scene.Save_CheckProc() && frames++ < 300) StandIn.Step();
        // The frames counter carries over from the review loop, so the whole test shares one step
        // budget.
        Steps(2);
        SaveUIController saveUi = UnityEngine.Object.FindObjectOfType<SaveUIController>();
        // SAVE_BACK_ALPHA 50 percent gives the back filter an alpha of 0.5.
        Assert.Equal(0.5f, saveUi.transform.Find("BackHideFilter").GetComponent<Image>().color.a);
        Steps(30);
        Assert.False(Ev.CheckFlag(902));
        UIManager.RequestBtnClick(saveUi.transform.Find("Canvas/Panel_3/BacKButton").gameObject);
        Steps(3);
        // Closing with the back button lets SAVE_UI_WAIT finish; block 1's flag 903 is never
        // reached.
        Assert.True(Ev.CheckFlag(902) && !Ev.CheckFlag(903));
        Assert.Null(UnityEngine.Object.FindObjectOfType<SaveUIController>());
        Assert.False(scene.Save_CheckProc());
        while (!banner.gameObject.activeSelf && frames++ < 300) StandIn.Step();
        Assert.True(banner.transform.Find("obj_2").gameObject.activeSelf);      // after the script: the new quests' notice
        Assert.False(banner.transform.Find("obj_1").gameObject.activeSelf);     // without the map's name

        // Once asked, 2224 jumps; the jumped-to block asks nothing more and goes to the title.
        save.Sys_SetReviewUsed(true);
        // With the review marked used, CHECK_SKIP_REVIEW jumps to block 1, so flag 904 stays off
        // and no message opens.
        Assert.Equal(0, Ev.SetEventer("ev_misc", "asked"));
        Steps(3);
        Assert.False(Ev.CheckFlag(904));
        Assert.False(sysMes.activeSelf);
        for (frames = 0; UnityEngine.Object.FindObjectOfType<TitleScene>() == null; frames++)
        {
            Assert.True(frames < 600, "the title did not load");
            StandIn.Step();
        }
        Assert.DoesNotContain(m_log, line => line.StartsWith("[Exception]"));
    }

    [Fact]
    public void CutsceneCommandsFadeHideTheCharactersShowTheNamedNpcsAndRestoreAllAtTheEnd()
    {
        // 1218-1224 list NPC numbers ended by -1.
        var file = new ScriptFile();
        // INPUT_DISABLE stops input, and C_EV_INIT with its wait fades in. ACTIVE_ON_2 and
        // IMAGE_OFF_2 take NPC lists ended by -1.
        file.Add("cut").Block().Op(EventNames.EV_C_INPUT_DISABLE).Op(EventNames.EV_C_EV_INIT).Op(EventNames.EV_C_EV_INIT_WAIT).Op(EF_ON).S16(901)
            .Op(EventNames.EV_C_ACTIVE_ON_2).S16(0).S16(1).S16(-1).Op(EventNames.EV_C_ACTIVE_OFF).S16(1)
            .Op(EventNames.EV_C_IMAGE_OFF_2).S16(0).S16(-1).Op(WAIT).S16(5).Op(EventNames.EV_C_IMAGE_ON).S16(0)
            .Op(EventNames.EV_C_EV_START).Op(EventNames.EV_C_EV_START_WAIT).Op(EF_ON).S16(902)
            .Op(EventNames.EV_C_EV_END).Op(EventNames.EV_C_EV_END_WAIT).Op(EF_ON).S16(903).Op(EventNames.EV_C_INPUT_ENABLE).Op(FINISH);
        WriteAllLanguages("ev_cut", file);
        MapRoot();
        CharacterManager chara = CharacterManager.Instance;
        NPCController npc0 = chara.GetCharacterObject(1, 0).GetComponent<NPCController>();
        NPCController npc1 = chara.GetCharacterObject(1, 1).GetComponent<NPCController>();
        // The sprite renderers of the hero and NPC 0, which the hide and image commands switch.
        SpriteRenderer hero = chara.MainPlayer_GetCtrl().GetComponent<CreativeSpore.RpgMapEditor.DirectionalAnimationInterface>().TargetSpriteRenderer;
        SpriteRenderer image0 = npc0.GetComponent<CreativeSpore.RpgMapEditor.DirectionalAnimationInterface>().TargetSpriteRenderer;
        FadeSetting fade = UnityEngine.Object.FindObjectOfType<FadeSetting>();
        // Local Until capped at 120 steps, hiding the member with its 300.
        void Until(Func<bool> _state, string _what)
        {
            for (int i = 0; !_state(); i++) { Assert.True(i < 120, _what); StandIn.Step(); }
        }

        Assert.Equal(0, Ev.SetEventer("ev_cut", "cut"));
        StandIn.Step();
        // One step in, input is stopped and the cutscene counts as running.
        Assert.True(Ev.CheckInputStop() && Ev.Chara_CheckCharaEventNowProc());
        Assert.True(npc1.gameObject.activeSelf);                               // still fading in
        Until(() => Ev.CheckFlag(901), "the fade in");
        Assert.Equal(1f, fade.Range);
        Assert.False(hero.enabled);                                             // all hidden by the fade's end ...
        Assert.True(npc0.gameObject.activeSelf && npc1.gameObject.activeSelf);   // ... and the listed NPCs shown in that frame
        Steps(2);
        Assert.True(npc0.gameObject.activeSelf);
        Assert.False(npc1.gameObject.activeSelf);                              // shown, then hidden again
        // IMAGE_OFF_2 leaves NPC 0 active but its image fully transparent.
        Assert.Equal(0f, image0.color.a);
        Until(() => image0.color.a == 1f, "the image shown");
        Until(() => Ev.CheckFlag(902), "the fade out");
        // C_EV_START faded out to 0, and the cutscene still counts as running until C_EV_END.
        Assert.Equal(0f, fade.Range);
        Assert.True(Ev.Chara_CheckCharaEventNowProc());
        Until(() => Ev.CheckFlag(903), "the end");
        Assert.True(hero.enabled && npc0.gameObject.activeSelf && npc1.gameObject.activeSelf);   // as before the cutscene
        Assert.False(Ev.CheckInputStop() || Ev.Chara_CheckCharaEventNowProc());
        Assert.Equal(0, Ev.GetPlayingCount());
        Assert.DoesNotContain(m_log, line => line.StartsWith("[Exception]"));
    }

    [Fact]
    public void MapEventsStayShutToTheCheckButtonWhileTheLicenceRefusesButStartOnTheirFlags()
    {
        var file = new ScriptFile();
        file.Add("set").Block().Op(EF_ON).S16(60).Op(FINISH);
        WriteAllLanguages("ev_set", file);
        MapRoot();
        Assert.True(PriritecLicence.m_licence_crack);                           // start-up's check refused this copy
        CharacterManager chara = CharacterManager.Instance;
        MessageManager talk = MessageManager.Instance;

        // Beside the sign (cell 1,6) facing it, the check button: the touch check is refused.
        chara.MainPlayer_GetCtrl().SetPosition(new Vector3(0.60f, -1.68f, 0f));
        // (0.60, -1.68) is the foot of cell (2,6), to the sign's right. One step on the left arrow
        // turns the hero to face it.
        Input.SetKey(KeyCode.LeftArrow, true);
        StandIn.Step();
        Input.SetKey(KeyCode.LeftArrow, false);
        // The sign's cell (1,6) as a rect: x from 0.24 to 0.48, y from -1.68 to -1.44.
        Assert.True(chara.GetMainPlayerFrontCheckRect().Overlaps(new Rect(0.24f, -1.68f, 0.24f, 0.24f)));
        // Z is the check button. Five steps later the sign's eventer has not started and no talk
        // is open.
        Input.SetKey(KeyCode.Z, true);
        StandIn.Step();
        Input.SetKey(KeyCode.Z, false);
        Steps(5);
        Assert.False(Ev.IsPlayingEventer("ev_map", "TestTown_sign"));
        Assert.False(talk.CheckActive());

        // The same event started by its flags (no touch check): it starts when a script sets flag 60, and stops the player.
        EventController sign = GameObject.FindGameObjectWithTag("Map/EventData").GetComponentInChildren<EventController>();
        // The same sign, now started by flag 60 alone (And over a single flag) and stopping the
        // player; Initialize(null) then puts the new data to use.
        sign.SetEventData(new MapDataEvent
        {
            m_dataName = "ev_map", m_fileName = "TestTown_sign", m_position = new Vector2(0.36f, -1.68f), m_playerStop = true,
            m_useFlag = true, m_flagData = new FlagCheck { m_flags = new[] { 60 }, m_checkKind = FlagCheck.eFlagCheckKind.And },
        });
        sign.Initialize(null);
        Steps(10);
        Assert.False(Ev.IsPlayingEventer("ev_map", "TestTown_sign"));
        // ev_set turns flag 60 on, and within three steps the sign's eventer is playing.
        Assert.Equal(0, Ev.SetEventer("ev_set", "set"));
        Steps(3);
        Assert.True(Ev.IsPlayingEventer("ev_map", "TestTown_sign"));
        Steps(10);
        Assert.True(talk.CheckActive());
        // The title is in whichever language the running game picked.
        Assert.Contains(GameObject.FindGameObjectWithTag("UIs/Talk/Text_Title").GetComponent<Text>().text, new[] { "看板", "Sign", "告示牌" });
        Assert.DoesNotContain(m_log, line => line.StartsWith("[Exception]"));
    }

    [Fact]
    public void AreaBannerShowsTheMapNameAfterTheLoadAndTheBigMapOpensAndClosesOnL1()
    {
        MapScene scene = MapRoot();
        string name = LoadDataManager.Instance.m_map_data_s[1, 0];              // TestTown's row
        CanvasGroup banner = Field<CanvasGroup>(typeof(MapScene), scene, "m_mapTextGroup");
        int frames = 0;
        while (!banner.gameObject.activeSelf && frames++ < 300) StandIn.Step();
        Assert.True(banner.gameObject.activeSelf);
        Assert.Equal(name, banner.transform.Find("obj_1/text").GetComponent<Text>().text);
        Steps(200);
        Assert.False(banner.gameObject.activeSelf);                              // faded in, shown and faded out

        // The big map is a private GameObject on the scene, and its Canvas is what opens and
        // closes.
        Canvas big = Field<GameObject>(typeof(MapScene), scene, "m_bigmapCanvas").GetComponent<Canvas>();
        // Q is the keyboard key for L1. It is held for one step, then three steps let the toggle
        // show.
        void L1()
        {
            Input.SetKey(KeyCode.Q, true);
            StandIn.Step();
            Input.SetKey(KeyCode.Q, false);
            Steps(3);
        }
        L1();
        Assert.True(big.enabled);
        Assert.Equal(name, big.transform.Find("Panel/big/frame/label").GetComponentInChildren<Text>().text);
        Vector3 before = PlayerPos;
        Input.SetKey(KeyCode.RightArrow, true);
        Steps(20);
        Input.SetKey(KeyCode.RightArrow, false);
        Near(before, PlayerPos);                                                // the big map holds the player
        L1();
        Assert.False(big.enabled);
        // The scene's private show flag drops together with the canvas.
        Assert.False(Field<bool>(typeof(MapScene), scene, "m_bigmap_show"));
        Assert.DoesNotContain(m_log, line => line.StartsWith("[Exception]"));
    }
    // ---- the last named opcodes: talk portraits, telops and fades, character, battle and party commands ----

    static Script_SpriteStudio6_Root Portrait(string _guide)
    {
        // The portrait is the first child of the tagged guide. With no child it returns null,
        // which is how the talk test sees portraits removed.
        Transform parent = GameObject.FindGameObjectWithTag(_guide).transform;
        return parent.childCount == 0 ? null : parent.GetChild(0).GetComponent<Script_SpriteStudio6_Root>();
    }

    /// <summary>
    /// Steps the game until the condition holds. It fails with _what after _frames steps, 300
    /// unless another count is given.
    /// </summary>
    void Until(Func<bool> _state, string _what, int _frames = 300)
    {
        for (int i = 0; !_state(); i++) { Assert.True(i < _frames, _what); StandIn.Step(); }
    }

    [Fact]
    public void TalkCommandsEnterPortraitsByTheTableDimShakeFadeAndHideThemWithTheWindow()
    {
        // 301: portrait id, action, side, text (the name from the talk table); 302: id, title, action, side, text;
        // 303/304: side, time; 305: side, time; 306/307: time (hundredths of a second).
        var file = new ScriptFile();
        // The first two lines go on without any tap; only the last TALK's line holds the script
        // until the tap below.
        file.Add("talk").Block()
            .Op(EventNames.EV_TALK_2).S16(0).S16(0).S16(0).Str("Hi%k").Op(EF_ON).S16(901)
            .Op(EventNames.EV_TALK_3).S16(1).Str("Stranger").S16(0).S16(1).Str("Hello%k").Op(EF_ON).S16(902)
            .Op(EventNames.EV_TALK_C_SHAKE).S16(1).S16(50)
            .Op(EventNames.EV_TALK_C_FAD_OUT).S16(0).S16(20).Op(EventNames.EV_TALK_C_FAD_IN).S16(0).S16(20).Op(WAIT).S16(20).Op(EF_ON).S16(903).Op(WAIT).S16(10)
            .Op(EventNames.EV_TALK_WINDOW_OFF).S16(20).Op(WAIT).S16(30).Op(EF_ON).S16(904).Op(WAIT).S16(5)
            .Op(EventNames.EV_TALK_WINDOW_ON).S16(20).Op(WAIT).S16(30).Op(EF_ON).S16(905).Op(WAIT).S16(5)
            .Op(TALK).Str("Guide").Str("Bye%F").Op(EF_ON).S16(906).Op(FINISH);
        WriteAllLanguages("ev_face", file);
        MapRoot();
        // The message manager's private SelfData, whose dark colour the listener's dim is compared
        // with.
        MessageManagerObject data = Field<MessageManagerObject>(typeof(MessageManager), MessageManager.Instance, "SelfData");

        Assert.Equal(0, Ev.SetEventer("ev_face", "talk"));
        Until(() => Ev.CheckFlag(901), "the first line");
        Text title = GameObject.FindGameObjectWithTag("UIs/Talk/Text_Title").GetComponent<Text>();
        GameObject window = GameObject.FindGameObjectWithTag("UIs/Talk/Window");
        Script_SpriteStudio6_Root left = Portrait("UIs/Talk/Guid_Left");
        Assert.NotNull(left);
        Assert.True(left.transform.localScale.x < 0f);                         // the left one is mirrored
        // TALK_2 takes its title from the talk table's row 0, for portrait id 0.
        Assert.Equal(LoadDataManager.Instance.m_talk_s[0, 0], title.text);
        Until(() => Ev.CheckFlag(902), "the second line");
        Script_SpriteStudio6_Root right = Portrait("UIs/Talk/Guid_Right");
        Assert.NotNull(right);
        Assert.Equal("Stranger", title.text);
        Assert.Equal(Library_SpriteStudio6.KindOperationBlend.MIX, left.AdditionalColorCreate().Operation);   // the listener dims
        Color dim = left.AdditionalColorCreate().ColorOverall;
        Assert.Equal(data.m_charaDarkColor, dim);
        Assert.True(dim.a > 0f && dim.r + dim.g + dim.b < 1.5f);                 // laid over it half and dark (the shipped dark colour)
        Assert.Same(left, Portrait("UIs/Talk/Guid_Left"));

        // far records the right portrait's largest x during the shake, and hidden records whether
        // the left one was force-hidden at any point in its fade.
        var rect = (RectTransform)right.transform;
        float far = rect.anchoredPosition.x;
        bool hidden = false;
        while (!Ev.CheckFlag(903))
        {
            StandIn.Step();
            far = Mathf.Max(far, rect.anchoredPosition.x);
            hidden |= left.FlagHideForce;
        }
        Assert.True(hidden);                                                    // faded out, then in again: 303 waits for 304
        Assert.Equal(1f, left.AlphaCorrect);
        Assert.False(left.FlagHideForce);
        Assert.Same(left, Portrait("UIs/Talk/Guid_Left"));                      // a forced fade keeps the portrait

        Until(() => Ev.CheckFlag(904), "the window off");
        Assert.Equal(0.05f, far - rect.anchoredPosition.x, 2);                  // shaken (the shipped shake curve), and back in place
        Assert.False(window.activeSelf);
        Assert.True(left.FlagHideForce && right.FlagHideForce);
        Until(() => Ev.CheckFlag(905), "the window on");
        Assert.True(window.activeSelf);
        Assert.False(left.FlagHideForce || right.FlagHideForce);

        Until(() => MessageManager.Instance.CheckNowWaiting(), "the last line");
        Assert.False(Ev.CheckFlag(906));
        // The tap goes through StandIn.Step rather than Frame, because on the loaded map the scene
        // plays the events.
        Input.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Began });
        StandIn.Step();
        Input.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Ended });
        StandIn.Step();
        Input.SetTouches();
        Until(() => Ev.CheckFlag(906), "the tap");
        Steps(30);
        // After the last line, both guides have lost their portraits and the window is closed.
        Assert.Null(Portrait("UIs/Talk/Guid_Left"));
        Assert.Null(Portrait("UIs/Talk/Guid_Right"));
        Assert.False(window.activeSelf);
        Assert.Equal(0, Ev.GetPlayingCount());
        Assert.DoesNotContain(m_log, line => line.StartsWith("[Exception]"));
    }

    [Fact]
    public void TelopCommandsPlaceColourAndFadeTheWindowAndFadeCommandsFadeBetweenTheirBounds()
    {
        HostRoot();
        GameObject.FindGameObjectWithTag(TagName.SingletonObject).AddComponent<FadeManager>();
        StandIn.Step();
        FadeSetting fade = UnityEngine.Object.FindObjectOfType<FadeSetting>();
        // 901: text, x, y, w, h (hundredths of the screen), colour; 902 adds an alpha; 1002: time, from, to (percent).
        var file = new ScriptFile();
        // FAD_IN_2 20, 10, 60 fades over 0.2 s from 0.1 to 0.6. TELOP_3's last operand, 50, is the
        // alpha 0.5.
        file.Add("show").Block()
            .Op(EventNames.EV_FAD_IN_2).S16(20).S16(10).S16(60)
            .Op(EventNames.EV_TELOP_2).Str("Left%rside").S16(10).S16(20).S16(50).S16(30).S16((int)Util.eColorList.Green)
            .Op(EventNames.EV_TELOP_WAIT)
            .Op(EventNames.EV_TELOP_3).Str("Faint").S16(0).S16(0).S16(50).S16(20).S16((int)Util.eColorList.Red).S16(50)
            .Op(EventNames.EV_TELOP_HIDE_TIME).S16(30).Op(EventNames.EV_TELOP_WAIT)
            .Op(EventNames.EV_FAD_OUT).S16(20).Op(WAIT).S16(20).Op(EF_ON).S16(1).Op(FINISH);
        Write("ev_telop", file);
        GameObject telop = GameObject.FindGameObjectWithTag("UIs/Canvas").transform.Find("Panel_Telop").gameObject;
        var rect = telop.GetComponent<RectTransform>();

        Assert.Equal(0, Ev.SetEventer("ev_telop", "show"));
        Frame();
        Assert.InRange(fade.Range, 0.1f, 0.59f);                                // from 0.1 ...
        Frame();
        Assert.True(telop.activeSelf);
        Assert.Equal("Left\nside", telop.GetComponentInChildren<Text>().text);
        Assert.Equal(Color.green, telop.GetComponent<Image>().color);
        // Only ratios are compared, so the screen size cancels: width 0.5 over x 0.1 is 5, and y
        // 0.2 over height 0.3 is 2/3.
        Assert.Equal(5f, rect.sizeDelta.x / rect.anchoredPosition.x, 3);       // x 0.1, width 0.5
        Assert.Equal(2f / 3f, rect.anchoredPosition.y / rect.sizeDelta.y, 3);  // y 0.2, height 0.3
        for (int i = 0; i < 60; i++) Frame();
        Assert.Equal(0.6f, fade.Range);                                         // ... to 0.6
        Assert.Equal("Left\nside", telop.GetComponentInChildren<Text>().text); // the first telop waits for a tap

        Tap();
        for (int i = 0; i < 3; i++) Frame();
        Assert.Equal("Faint", telop.GetComponentInChildren<Text>().text);
        // Red with TELOP_3's alpha of 0.5.
        Assert.Equal(new Color(1f, 0f, 0f, 0.5f), telop.GetComponent<Image>().color);
        Assert.Equal(0f, rect.anchoredPosition.x);
        Assert.Equal(0.6f, fade.Range);
        for (int i = 0; i < 17; i++) Frame();                                   // hides itself after 0.3 s
        Assert.True(telop.activeSelf);
        Assert.Equal(0.6f, fade.Range);
        for (int i = 0; i < 8; i++) Frame();
        Assert.InRange(fade.Range, 0.01f, 0.59f);                               // then fades out over 0.2 s
        Assert.False(Ev.CheckFlag(1));
        for (int i = 0; i < 20; i++) Frame();
        Assert.True(Ev.CheckFlag(1));
        Assert.Equal(0f, fade.Range);
        Assert.False(telop.activeSelf);
        Assert.DoesNotContain(m_log, line => line.StartsWith("[Exception]"));
    }

    [Fact]
    public void CharacterCommandsWalkTheHeroAndNpcsWithAndWithoutFixedFacingsAndSetSpeedsSpritesCollisionAndPlaces()
    {
        // Directions as eAnimDir: 0 down, 2 right, 4 up, 6 left. Cells as in TestTown (wall block on 4..5, 3..4).
        const int DOWN = 0, RIGHT = 2, UP = 4, LEFT = 6;
        var file = new ScriptFile();
        // 1202/1204: cell x, y; 1203/1205: direction, cells; 1204/1205 add a facing held while walking; 1249: cell x, y.
        file.Add("hero").Block()
            .Op(EventNames.EV_C_AUTO_MOVE_OFF).S16(0).Op(EventNames.EV_C_STOP).S16(0).Op(EventNames.EV_C_POS).S16(0).S16(8).S16(6)
            .Op(EventNames.EV_C_PLAYER_POS).S16(1).S16(1).Op(EF_ON).S16(900).Op(WAIT).S16(2)
            .Op(EventNames.EV_C_PLAYER_MOVE_2).S16(RIGHT).S16(3).Op(EventNames.EV_C_PLAYER_MOVE_WAIT).Op(EF_ON).S16(901).Op(WAIT).S16(2)
            .Op(EventNames.EV_C_PLAYER_MOVE_4).S16(LEFT).S16(1).S16(UP).Op(EventNames.EV_C_PLAYER_MOVE_WAIT).Op(EF_ON).S16(902).Op(WAIT).S16(2)
            .Op(EventNames.EV_C_PLAYER_MOVE_3).S16(3).S16(5).S16(LEFT).Op(EventNames.EV_C_PLAYER_MOVE_WAIT).Op(EF_ON).S16(903).Op(WAIT).S16(2)
            .Op(EventNames.EV_C_PLAYER_MOVE).S16(3).S16(1).Op(WAIT).S16(10).Op(EventNames.EV_C_PLAYER_STOP)
            .Op(EventNames.EV_C_PLAYER_MOVE_WAIT).Op(EF_ON).S16(904).Op(FINISH);
        // 1229/1230 as 1227/1228 with a facing (-1: none); 1233/1235/1237 turn with a motion; 1241/1247 speeds in
        // hundredths; 1248 NPC, x, y (hundredths of a cell); 1244/1245 only pass their operands by.
        file.Add("npc").Block()
            .Op(EventNames.EV_C_AUTO_MOVE_OFF).S16(1).Op(EventNames.EV_C_STOP).S16(1)
            .Op(EventNames.EV_C_POS_2).S16(1).S16(0).Op(EF_ON).S16(911)
            .Op(EventNames.EV_C_POS).S16(0).S16(2).S16(4).Op(EventNames.EV_C_PLAYER_POS).S16(1).S16(1)
            .Op(EventNames.EV_C_POS).S16(1).S16(7).S16(5).Op(EventNames.EV_C_MOVE_SPEED).S16(1).S16(100)
            .Op(EventNames.EV_C_MOVE_3).S16(1).S16(7).S16(2).S16(DOWN).Op(EventNames.EV_C_MOVE_WAIT).S16(1).Op(EF_ON).S16(912).Op(WAIT).S16(2)
            .Op(EventNames.EV_C_MOVE_4).S16(1).S16(LEFT).S16(2).S16(RIGHT).Op(EventNames.EV_C_MOVE_WAIT).S16(1).Op(EF_ON).S16(913).Op(WAIT).S16(2)
            .Op(EventNames.EV_C_COLL_OFF).S16(1).Op(EventNames.EV_C_MOVE_3).S16(1).S16(5).S16(2).S16(-1)
            .Op(EventNames.EV_C_MOVE_WAIT).S16(1).Op(EF_ON).S16(914).Op(WAIT).S16(2)
            .Op(EventNames.EV_C_COLL_ON).S16(1).Op(EventNames.EV_C_DIR).S16(1).S16(UP)
            .Op(EventNames.EV_C_DIR_2).S16(0).S16(DOWN).S16(0).Op(EF_ON).S16(916).Op(WAIT).S16(2)
            .Op(EventNames.EV_C_DIR_2_NPC).S16(1).S16(0).S16(0).Op(EventNames.EV_C_DIR_2_PLAYER).S16(0).S16(0)
            .Op(EventNames.EV_C_SET_ANIM_SPEED).S16(0).S16(150)
            .Op(EventNames.EV_C_SHIFT_SPRITE).S16(0).S16(50).S16(-100).Op(EventNames.EV_C_SHIFT_SPRITE).S16(0).S16(50).S16(50)
            .Op(EventNames.EV_C_CREATE_S).S16(0).Str("npc").S16(0).Op(EventNames.EV_C_CREATE_M).S16(0).Str("a").S16(0).Str("b").S16(0)
            .Op(EF_ON).S16(917)
            .Op(EventNames.EV_C_PARTY_POS_TO_NPC).S16(1).Op(EF_ON).S16(918)
            .Op(EventNames.EV_C_EV_AFTER).Op(EventNames.EV_C_EV_AFTER_WAIT).Op(EF_ON).S16(919)
            .Op(EventNames.EV_C_POS).S16(1).S16(7).S16(4).Op(EventNames.EV_C_AUTO_MOVE_ON).S16(1).Op(FINISH);
        WriteAllLanguages("ev_walk", file);
        MapRoot();
        CharacterManager chara = CharacterManager.Instance;
        MainPlayerController hero = chara.MainPlayer_GetCtrl();
        var heroAnim = hero.GetComponent<CreativeSpore.RpgMapEditor.DirectionalAnimationInterface>();
        NPCController npc0 = chara.GetCharacterObject(1, 0).GetComponent<NPCController>();
        NPCController npc1 = chara.GetCharacterObject(1, 1).GetComponent<NPCController>();
        var anim0 = npc0.GetComponent<CreativeSpore.RpgMapEditor.DirectionalAnimationInterface>();
        FadeSetting fade = UnityEngine.Object.FindObjectOfType<FadeSetting>();
        // 0.24 a cell, with x at the cell's centre and y at its bottom edge: Cell(1,1) is (0.36,
        // -0.48), and Cell(4,1) is (1.08, -0.48).
        Vector2 Cell(int _x, int _y) => new Vector2(_x * 0.24f + 0.12f, -(_y + 1) * 0.24f);

        // hero: NPC 0 is moved out of the way to (8,6), then the hero goes to (1,1). It walks 3
        // right, 1 left facing up, to (3,5) facing left, then toward (3,1) until STOP.
        Assert.Equal(0, Ev.SetEventer("ev_walk", "hero"));
        Until(() => Ev.CheckFlag(900), "placed");
        Near(Cell(1, 1), PlayerPos);
        Until(() => Ev.CheckFlag(901), "walked right");
        // Three cells right of (1,1).
        Near(Cell(4, 1), PlayerPos);
        Assert.Equal(CreativeSpore.RpgMapEditor.eAnimDir.Right, heroAnim.AnimDirection);
        // While walking with a facing given, the hero keeps it; the arrival turns it to its way.
        Until(() => hero.TargetMove_CheckProc(), "stepping left");
        Assert.Equal(CreativeSpore.RpgMapEditor.eAnimDir.Up, heroAnim.AnimDirection);
        Until(() => Ev.CheckFlag(902), "stepped left");
        // One cell left of (4,1).
        Near(Cell(3, 1), PlayerPos);
        // Waits until the walk to (3,5) has passed below row 2, so the facing is read mid-walk.
        Until(() => hero.TargetMove_CheckProc() && PlayerPos.y < Cell(3, 2).y, "walking down");
        Assert.Equal(CreativeSpore.RpgMapEditor.eAnimDir.Left, heroAnim.AnimDirection);
        Until(() => Ev.CheckFlag(903), "walked to the cell");
        Near(Cell(3, 5), PlayerPos);
        Until(() => Ev.CheckFlag(904), "stopped");
        // The walk from (3,5) toward (3,1) runs for 10 frames before STOP, leaving the hero
        // between rows 4 and 2.
        Assert.InRange(PlayerPos.y, Cell(3, 4).y + 0.01f, Cell(3, 2).y - 0.01f);              // stopped on its way up
        Vector3 held = PlayerPos;
        Steps(10);
        Near(held, PlayerPos);

        // npc: NPC 1 goes onto NPC 0, then both NPCs and the hero are placed. NPC 1 walks at speed
        // 100 (1.0 a second) to (7,2) facing down, then 2 left facing right, then to (5,2) with
        // collision off, then turns, and the sprite commands follow.
        Assert.Equal(0, Ev.SetEventer("ev_walk", "npc"));
        // POS_2 1, 0 puts NPC 1 where NPC 0 stood, cell (8,6).
        Until(() => Ev.CheckFlag(911), "placed on NPC 0");
        Near(Cell(8, 6), npc1.transform.position);
        int frames = 0;
        for (; !Ev.CheckFlag(912); frames++) { Assert.True(frames < 120); StandIn.Step(); }
        Assert.InRange(frames, 40, 55);                                        // 0.72 at 1.0 a second (0.5 by the map)
        Near(Cell(7, 2), npc1.transform.position);
        Assert.Equal(CreativeSpore.RpgMapEditor.eAnimDir.Down, npc1.GetAnimDirection());   // walked up facing down
        Until(() => Ev.CheckFlag(913), "walked left");
        Assert.Equal(CreativeSpore.RpgMapEditor.eAnimDir.Right, npc1.GetAnimDirection());
        Assert.InRange(npc1.transform.position.x, Cell(5, 2).x + 0.1f, Cell(7, 2).x - 0.1f);    // stopped at the wall block
        Until(() => Ev.CheckFlag(914), "walked on without collision");
        Near(Cell(5, 2), npc1.transform.position);
        Until(() => Ev.CheckFlag(916), "turned");
        Assert.Equal(CreativeSpore.RpgMapEditor.eAnimDir.Up, npc1.GetAnimDirection());
        Assert.Equal(CreativeSpore.RpgMapEditor.eAnimDir.Down, npc0.GetAnimDirection());
        Vector3 sprite0 = anim0.TargetSpriteRenderer.transform.localPosition;
        Until(() => Ev.CheckFlag(917), "turned, sped and shifted");
        Assert.Equal(CreativeSpore.RpgMapEditor.eAnimDir.Left, npc1.GetAnimDirection());     // to NPC 0 (left and below)
        Assert.Equal(CreativeSpore.RpgMapEditor.eAnimDir.Up, npc0.GetAnimDirection());       // to the hero on 1,1
        Assert.Equal(1.5f, anim0.AnimSpeed);
        // Only the first shift shows: 50 and -100 hundredths of 0.24 are 0.12 and -0.24, and the
        // second shift leaves the sprite where the first one put it.
        Near((Vector2)sprite0 + new Vector2(0.12f, -0.24f), anim0.TargetSpriteRenderer.transform.localPosition);   // once only
        Until(() => Ev.CheckFlag(918), "the party on NPC 1");
        Near(npc1.transform.position, PlayerPos);
        Assert.Equal(CreativeSpore.RpgMapEditor.eAnimDir.Left, heroAnim.AnimDirection);
        // PARTY_POS_TO_NPC left the fade below 1, and EV_AFTER_WAIT brings it back up.
        Assert.True(fade.Range < 1f);
        Until(() => Ev.CheckFlag(919), "faded in");
        Assert.Equal(1f, fade.Range);
        Until(() => Ev.GetPlayingCount() == 0, "the end");
        // The last POS put NPC 1 on (7,4), and AUTO_MOVE_ON restarted its route.
        Near(Cell(7, 4), npc1.transform.position);
        Until(() => npc1.Move_CheckMoving(), "walking its route again");
        Assert.DoesNotContain(m_log, line => line.StartsWith("[Exception]"));
    }

    [Fact]
    public void PartyLockReleaseFreesEveryMemberAndTheSlotCheckJumpsOnlyForTheCharacterInThatSlot()
    {
        PlainRoot();
        GameData("PASSIVE", "WEAPON", "ARMOR", "RING", "CHARA_STATUS");
        SaveDataManager save = SaveDataManager.Instance;
        save.AllReset();
        // 3015: block, character id, party slot.
        var file = new ScriptFile();
        // LOCK_OFF_2 takes no operand and frees both locks. The first check falls through and the
        // second jumps to block 2, past flags 9 and 10.
        file.Add("slot")
            .Block().Op(EventNames.EV_PARTY_CHARA_ENTRY).S16(0).Op(EventNames.EV_PARTY_CHARA_ENTRY).S16(1)
            .Op(EventNames.EV_PARTY_ADD).S16(0).Op(EventNames.EV_PARTY_ADD).S16(1)
            .Op(EventNames.EV_PARTY_CHARA_LOCK_ON).S16(0).Op(EventNames.EV_PARTY_CHARA_LOCK_ON).S16(1)
            .Op(EventNames.EV_PARTY_CHARA_LOCK_OFF_2)
            .Op(EventNames.EV_PARTY_CHARA_CHECK_2).U8(1).S16(1).S16(0)          // chara 1 is not in slot 0: not taken
            .Op(EventNames.EV_PARTY_CHARA_CHECK_2).U8(2).S16(1).S16(1)          // it is in slot 1: taken
            .Op(EF_ON).S16(9).Op(FINISH)
            .Block().Op(EF_ON).S16(10).Op(FINISH)
            .Block().Op(EF_ON).S16(11).Op(FINISH);
        Write("ev_slot", file);

        Assert.Equal(0, Ev.SetEventer("ev_slot", "slot"));
        Frame();
        Assert.True(Ev.CheckFlag(11));
        Assert.False(Ev.CheckFlag(9) || Ev.CheckFlag(10));
        Assert.False(save.Chara_CheckPartyLock(0) || save.Chara_CheckPartyLock(1));
        Assert.Equal(new short[] { 0, 1 }, new[] { save.m_party_sh[0, SaveDataManager.PARTY_KIND_SH_ID], save.m_party_sh[1, SaveDataManager.PARTY_KIND_SH_ID] });
        Assert.Equal(0, Ev.GetPlayingCount());
    }

    [Fact]
    public void BattleCommandsSetTheEventBattleShowTheEncounterEffectStartItAndInTheBattleSetStatusAndWait()
    {
        // On the map: 3105 the event battle's keys (as 3100) without starting it; 3106/3107 the encounter effect and its
        // end; 3108 starts the battle set before. In the battle, the dragon's passive 2 runs "set" of Bin/ev_battle.
        var file = new ScriptFile();
        // BATTLE_SET_ONLY takes the same two keys as EV_BATTLE_ENCOUNT, here the matching row 2,
        // id 0.
        file.Add("fight").Block().Op(EventNames.EV_BATTLE_SET_ONLY).S16(2).S16(0).Op(EF_ON).S16(901).Op(WAIT).S16(5)
            .Op(EventNames.EV_BATTLE_SHOW_ENC_EFF).Op(EventNames.EV_BATTLE_WAIT_ENC_EFF).Op(EF_ON).S16(902)
            .Op(EventNames.EV_BATTLE_ENC_USE_PREV_SET).Op(FINISH);
        WriteAllLanguages("ev_fight", file);
        // 3101: target kind (0 player id, 1 player slot, 2 enemy), key (-1: the whole side), status (0 HP, 2 attack,
        // 10 HP in percent of max), mode (0 set, else add), value (4 bytes); 3109: time (hundredths of a second).
        var battle = new ScriptFile();
        // Targets in order: player slot 0's HP set to 5, player id 0's HP plus 3, a missing id,
        // all players' attack set to 77, and the enemy side's HP set to 50 percent of its maximum.
        battle.Add("set").Block()
            .Op(EventNames.EV_BATTLE_SET_DATA).S16(1).S16(0).S16(0).S16(0).S32(5)
            .Op(EventNames.EV_BATTLE_SET_DATA).S16(0).S16(0).S16(0).S16(1).S32(3)
            .Op(EventNames.EV_BATTLE_SET_DATA).S16(0).S16(5).S16(0).S16(0).S32(1)          // no player with id 5
            .Op(EventNames.EV_BATTLE_SET_DATA).S16(0).S16(-1).S16(2).S16(0).S32(77)
            .Op(EventNames.EV_BATTLE_SET_DATA).S16(2).S16(-1).S16(10).S16(0).S32(50)
            .Op(EventNames.EV_BATTLE_SET_WAIT).S16(100).Op(FINISH);
        WriteAllLanguages("ev_battle", battle);
        MapScene map = MapRoot();
        LoadDataManager data = LoadDataManager.Instance;
        // Enemy row 2 gets passive 2: timed at battle start, always active, with effect
        // B_Event_NonView and the eventer name "set" in its string field.
        data.m_enemy_passive[2, 0] = 2;
        data.m_passive_sh[2, 1] = (int)BattleScene.ePassiveTiming.BattleStart;
        data.m_passive_sh[2, 4] = (int)BattleScene.ePassiveFlagKind.Always;
        data.m_passive_i[2, 0, 0] = (int)BattleScene.eSkillEff.B_Event_NonView;
        data.m_passive_i[2, 0, 2] = 100;
        data.m_passive_s[2, 1] = "set";
        Ev.ms_EV_EF_ON((int)EventManager.eEV_FR_OPEN.戦闘);                     // past the first battle's tutorial
        SaveDataManager.Instance.Sys_SetBattleSpeed(2);                         // the fastest: effects play at twice the speed
        int[] slots = Field<int[]>(typeof(EventManager), Ev, "m_map_eff_indexs");
        // Turn state of either scene, read through the field declared on BaseScene.
        int State(BaseScene _scene) => Field<int>(typeof(BaseScene), _scene, "m_turn_state");

        // Cleared to -1 first, so the 2 read later comes from BATTLE_SET_ONLY.
        CacheManager.Instance.m_encountTableIndex = -1;
        Assert.Equal(0, Ev.SetEventer("ev_fight", "fight"));
        Until(() => Ev.CheckFlag(901), "set");
        Assert.Equal(2, CacheManager.Instance.m_encountTableIndex);            // ENCOUNT row "2 id=0"
        Steps(3);
        // SET_ONLY did not start the battle, so the map is still in turn 1.
        Assert.Equal(1, State(map));                                            // no battle yet
        Until(() => slots[0] != -1, "the encounter effect");
        GameObject effect = SS6_EffectManager.Instance.GetGameObject(slots[0], 20);
        Near(Camera.main.transform.position, effect.transform.position);        // at the view's centre
        Assert.False(Ev.CheckFlag(902));
        Until(() => Ev.CheckFlag(902), "its end");
        BattleScene scene = null;
        // Waits up to 600 steps for the battle scene to appear after the encounter effect.
        Until(() => (scene = UnityEngine.Object.FindObjectOfType<BattleScene>()) != null, "the battle", 600);

        Until(() => scene.GetEnemyCount() > 0 && scene.GetEnemyData(0).Status_GetHP() != scene.GetEnemyData(0).Status_GetHPMax(), "the set-up");
        // Status 10 at 50 percent of the dragon's 600 maximum leaves 300.
        Assert.Equal(600 / 2, scene.GetEnemyData(0).Status_GetHP());            // the dragon, at half its HP
        Assert.Equal(8, scene.GetPlayerData(0).Status_GetHP());                 // set to 5, then 3 added
        Assert.Equal(77, scene.GetPlayerData(0).Status_GetDefaultAttack());
        int held = 0;
        // SET_WAIT holds the battle in turn state 99, and this loop counts the steps it lasts.
        for (; State(scene) == 99; held++) { Assert.True(held < 600); StandIn.Step(); }
        Assert.InRange(held, 28, 32);                                           // the battle view holds for the 1 s wait, halved
        Until(() => State(scene) == 4, "the commands", 600);
        Assert.DoesNotContain(m_log, line => line.StartsWith("[Exception]"));
    }
}
