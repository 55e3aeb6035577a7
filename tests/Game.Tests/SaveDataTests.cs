/*
 * Exercises SaveDataManager against real files in a fresh temporary folder that each test sets as
 * Application.persistentDataPath, so SD_SHARE and the SD_PRIVATE_n files never outlast one test.
 * World builds the singleton root the save code calls into. Each test then drives SaveLoadProc,
 * where true saves and false loads, and the second argument picks the shared block (0) or private
 * file n. It either inspects the written bytes or reloads after AllReset. Later tests check items,
 * party and quests in memory, and the last one builds a minimal slot screen from named nodes and
 * tags and clicks through SaveUIController.MainProc.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// Save and load through SaveDataManager.SaveLoadProc and the slot screen.
public class SaveDataTests : IDisposable
{
    /// <summary>
    /// A GUID-named folder keeps repeated or parallel runs from sharing save files.
    /// </summary>
    private readonly string m_dir = Path.Combine(Path.GetTempPath(), "save-tests-" + Guid.NewGuid().ToString("N"));

    /// <summary>
    /// StandIn.Reset runs before the folder is made and the data path is pointed at it, so every
    /// save in the test lands in this test's folder.
    /// </summary>
    public SaveDataTests()
    {
        StandIn.Reset();
        Directory.CreateDirectory(m_dir);
        Application.persistentDataPath = m_dir;
    }

    public void Dispose()
    {
        StandIn.Reset();
        // Directory.Delete throws IOException (or its subclass DirectoryNotFoundException) when
        // the folder is locked or already gone; swallowing it keeps cleanup from failing a passing
        // test.
        try { Directory.Delete(m_dir, true); } catch (IOException) { }
    }

    /// The singleton root with the managers the save code calls, as InitScene builds it.
    private static SaveDataManager World()
    {
        var list = new GameObject("ScriptableObjectList") { tag = TagName.ScriptableObjectList };
        // LoadData runs before the singleton root and any manager exist.
        list.AddComponent<ScriptableObjectList>().LoadData();
        var root = new GameObject("SingletonObject") { tag = TagName.SingletonObject };
        root.AddComponent<EventManager>();
        root.AddComponent<LoadDataManager>();
        root.AddComponent<UIManager>();
        root.AddComponent<UserSceneManager>();
        // SaveDataManager is added after the managers its save code calls, and AllReset then gives
        // every test the same starting values.
        SaveDataManager save = root.AddComponent<SaveDataManager>();
        save.AllReset();
        return save;
    }

    private string FilePath(string name) => Path.Combine(m_dir, name);

    /// <summary>
    /// Saves private file 2 and the shared block separately, wipes memory, then loads both back and
    /// checks user ints, system ints, gems, an event flag and signed entries in the weapon and
    /// quest tables.
    /// </summary>
    [Fact]
    public void SaveAndLoadBackBothBlocks()
    {
        SaveDataManager save = World();
        EventManager ev = EventManager.Instance;
        save.User_SetGold(12345);
        save.User_SetPlayTime(3600);
        save.Sys_SetTalkSpeed(2);
        save.Sys_AddGem(42);
        ev.ms_EV_EF_ON(250);
        save.m_weapon_sh[3, 0] = -2;
        save.m_quest_by[5, 1] = 1;

        // Saving file 2 writes only SD_PRIVATE_2; the shared file must not exist yet.
        Assert.True(save.SaveLoadProc(true, 2));
        Assert.False(File.Exists(FilePath("SD_SHARE")));
        // a literal 0 takes the eLoadKindCategory overload (SHARE): still the shared file only
        Assert.True(save.SaveLoadProc(true, 0));
        Assert.True(File.Exists(FilePath("SD_SHARE")));
        // The shared save with 0 must not create SD_PRIVATE_1, so 0 never doubles as file 1.
        Assert.False(File.Exists(FilePath("SD_PRIVATE_1")));

        save.AllReset();
        // The event flags are replaced with a fresh 30-int array, so the later CheckFlag(250) can
        // only pass if the load restored the flag.
        ev.m_ef = new int[30];
        Assert.Equal(0, save.User_GetGold());

        // The shared block loads first, then private file 2; both loads must report success.
        Assert.True(save.SaveLoadProc(false, 0));
        Assert.True(save.SaveLoadProc(false, 2));
        Assert.Equal(12345, save.User_GetGold());
        Assert.Equal(3600, save.User_GetPlayTime());
        Assert.Equal(2, save.Sys_GetTalkSpeed());
        Assert.Equal(42, save.Sys_GetGem());
        Assert.True(ev.CheckFlag(250));
        Assert.Equal(-2, save.m_weapon_sh[3, 0]);
        Assert.Equal(1, save.m_quest_by[5, 1]);
        // the slot summary of file 2 (slot 1) came back in the shared block
        Assert.True(save.Slot_CheckExsist(1, true));
        Assert.Equal(12345, save.Slot_GetGold(1));
        Assert.True(save.Slot_GetGameClear(1));
        Assert.False(save.Slot_CheckExsist(0, true));
    }

    /// <summary>
    /// Pins the on-disk layout: ints are stored most significant byte first, negatives in two's
    /// complement, and slot character values as two-byte shorts.
    /// </summary>
    [Fact]
    public void SaveFieldsAreStoredBigEndianAndSignedFieldsComeBack()
    {
        SaveDataManager save = World();
        save.m_share_ver[0] = 0x01020304;
        save.Sys_SetTalkSpeed(-2);
        save.m_slot_chara[0, 0, 0] = -3;
        save.m_slot_chara[0, 0, 1] = 0x0102;
        Assert.True(save.SaveLoadProc(true, 0));

        byte[] file = File.ReadAllBytes(FilePath("SD_SHARE"));
        // [4-byte length][data][4-byte check]; data: version, 10 header ints, 28 system ints, 4x6 slot ints, slot shorts
        Assert.Equal(file.Length - 8, Util.ConnectRead(file, 0, 4));
        // Version 0x01020304 must appear as bytes 1, 2, 3, 4, which proves big-endian order.
        Assert.Equal(new byte[] { 1, 2, 3, 4 }, file[4..8]);
        // The first header int is the system-int count, 28.
        Assert.Equal(new byte[] { 0, 0, 0, 28 }, file[8..12]);
        // System ints start at byte 48: 4 for the length, 4 for the version and 40 for the ten
        // header ints.
        int sys = 4 + 4 + 40;
        // Talk speed is system int 11, at bytes 92 to 95; -2 in two's complement is FF FF FF FE.
        Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF, 0xFE }, file[(sys + 11 * 4)..(sys + 12 * 4)]);
        // Slot shorts start at 48 + 112 system bytes + 96 slot-int bytes = 256.
        int chara = sys + 28 * 4 + 4 * 6 * 4;
        // Slot 0, character 0 stores -3 as the 16-bit FF FD, followed by 0x0102 as 01 02.
        Assert.Equal(new byte[] { 0xFF, 0xFD, 0x01, 0x02 }, file[chara..(chara + 4)]);

        save.AllReset();
        // The reload must turn FF FD back into -3, not 65533, so shorts keep their sign.
        Assert.True(save.SaveLoadProc(false, 0));
        Assert.Equal(0x01020304, save.m_share_ver[0]);
        Assert.Equal(-2, save.Sys_GetTalkSpeed());
        Assert.Equal(-3, save.m_slot_chara[0, 0, 0]);
        Assert.Equal(0x0102, save.m_slot_chara[0, 0, 1]);
    }

    /// <summary>
    /// Private file 1 is saved and then damaged in two ways. Each damaged load must return false
    /// and leave the in-memory gold alone, and only the restored good bytes load.
    /// </summary>
    [Fact]
    public void AChangedOrCutFileIsRefusedAndLeavesTheData()
    {
        SaveDataManager save = World();
        save.User_SetGold(500);
        Assert.True(save.SaveLoadProc(true, 1));
        byte[] good = File.ReadAllBytes(FilePath("SD_PRIVATE_1"));
        // Gold is changed to 7 after saving, so any partial or wrong load would show up.
        save.User_SetGold(7);

        byte[] changed = (byte[])good.Clone();
        // Offset 151 is the lowest byte of the gold int (4 length + 4 version + 30*4 + 5*4, plus 3
        // for big-endian order). Flipping its low bit would turn 500 (0x1F4) into 501 if the load
        // accepted the file.
        changed[4 + 4 + 30 * 4 + 5 * 4 + 3] ^= 0x01; // the gold
        File.WriteAllBytes(FilePath("SD_PRIVATE_1"), changed);
        Assert.False(save.SaveLoadProc(false, 1));
        Assert.Equal(7, save.User_GetGold());

        // Cutting the last 10 bytes leaves a length prefix larger than the data that follows, and
        // no check bytes.
        File.WriteAllBytes(FilePath("SD_PRIVATE_1"), good[..(good.Length - 10)]);
        Assert.False(save.SaveLoadProc(false, 1));
        Assert.Equal(7, save.User_GetGold());

        // The intact bytes load again, so the refused loads left no state that blocks a later good
        // one.
        File.WriteAllBytes(FilePath("SD_PRIVATE_1"), good);
        Assert.True(save.SaveLoadProc(false, 1));
        Assert.Equal(500, save.User_GetGold());
    }

    /// <summary>
    /// Writes a shared block in an older, narrower layout whose header declares its own sizes. The
    /// load must read each section by those sizes, and fields beyond the old widths must keep their
    /// current values.
    /// </summary>
    [Fact]
    public void AnOlderSmallerSharedBlockStillLoads()
    {
        SaveDataManager save = World();
        save.Sys_SetTalkSpeed(1);
        // SYS_LOCALE_INIT is set to 9 and slot 1's int 5 is set to 2; both lie past the old widths
        // of 20 and 5.
        save.m_sys_i[SaveDataManager.SYS_LOCALE_INIT] = 9;
        save.m_slot_i[1, 5] = 2;

        // an older layout: 20 system ints, 4 slots of 5 ints, 4x10x2 slot shorts
        byte[] data = new byte[4 + 40 + 20 * 4 + 4 * 5 * 4 + 4 * 10 * 2 * 2];
        // Header values are 20 system ints, 4 slots, 5 ints per slot, 10 characters per slot and 2
        // shorts per character; the other five header ints stay 0.
        int[] header = { 20, 4, 5, 10, 2 };
        // Offset 4 skips the version, which is left 0.
        for (int i = 0; i < header.Length; i++) Util.ConnectWrite(header[i], data, 4 + i * 4, 4);
        int pos = 44;
        Util.ConnectWrite(3, data, pos + 11 * 4, 4);            // talk speed
        // Moves past the 20 system ints to the slot-int section at byte 124.
        pos += 20 * 4;
        // Slot 1's ints begin 5*4 = 20 bytes in, because each slot has 5 ints in this layout.
        Util.ConnectWrite(1, data, pos + 5 * 4, 4);             // slot 1 active
        Util.ConnectWrite(800, data, pos + 5 * 4 + 2 * 4, 4);   // slot 1 gold
        // Slot shorts begin at 124 + 80 = 204. Each character takes 2 shorts of 2 bytes, so slot
        // 1, character 0 is at 204 + 40.
        pos += 4 * 5 * 4;
        Util.ConnectWrite(6, data, pos + (1 * 10 + 0) * 4, 2);  // slot 1, first character id
        Util.ConnectWrite(33, data, pos + (1 * 10 + 0) * 4 + 2, 2); // and level
        Assert.True(Util.SaveDataFile("SD_SHARE", Util.Save_EncodeProtectBytes(data)));
        // A one-byte SD_PRIVATE_2 sits beside the shared file, and the shared load below must
        // still succeed.
        File.WriteAllBytes(FilePath("SD_PRIVATE_2"), new byte[1]);

        Assert.True(save.SaveLoadProc(false, 0));
        Assert.Equal(3, save.Sys_GetTalkSpeed());
        Assert.Equal(9, save.m_sys_i[SaveDataManager.SYS_LOCALE_INIT]); // beyond the old width: kept
        Assert.True(save.Slot_CheckExsist(1, true));
        Assert.Equal(800, save.Slot_GetGold(1));
        Assert.Equal(2, save.m_slot_i[1, 5]);                            // beyond the old width: kept
        Assert.Equal(6, save.Slot_GetCharaID(1, 0));
        Assert.Equal(33, save.Slot_GetCharaLevel(1, 0));
    }

    /// <summary>
    /// Auto_All writes both the auto file SD_PRIVATE_1 and SD_SHARE, and writes nothing while event
    /// flag 289 is on. DeleteSaveData removes the file and its slot summary.
    /// </summary>
    [Fact]
    public void AutoAllSavesBothFilesUnlessFlag289AndDeleteDropsTheSlot()
    {
        SaveDataManager save = World();
        save.User_SetGold(77);
        EventManager.Instance.ms_EV_EF_ON(289);
        save.Auto_All();
        Assert.False(File.Exists(FilePath("SD_PRIVATE_1")));
        Assert.False(File.Exists(FilePath("SD_SHARE")));

        EventManager.Instance.ms_EV_EF_OFF(289);
        save.Auto_All();
        Assert.True(File.Exists(FilePath("SD_PRIVATE_1")));
        Assert.True(File.Exists(FilePath("SD_SHARE")));
        // The auto save also fills slot 0's summary in memory, so Slot_GetGold(0) reads 77 before
        // any reload.
        Assert.True(save.Slot_CheckExsist(0, true));
        Assert.Equal(77, save.Slot_GetGold(0));
        save.AllReset();
        Assert.True(save.SaveLoadProc(false, SaveDataManager.eLoadKindCategory.ALL)); // InitScene's load: both files
        Assert.Equal(77, save.User_GetGold());
        Assert.Equal(77, save.Slot_GetGold(0));

        // DeleteSaveData takes file number 1, while the slot check uses index 0.
        save.DeleteSaveData(1);
        Assert.False(File.Exists(FilePath("SD_PRIVATE_1")));
        Assert.False(save.Slot_CheckExsist(0, false));
    }

    /// <summary>
    /// A kind holds 100 entries: adds fill indices 0 to 99 in order, the 101st returns -1, and a
    /// released index is reused.
    /// </summary>
    [Fact]
    public void ItemNewAddRefusesAFullBagAndClampsMaterialCounts()
    {
        SaveDataManager save = World();
        for (int i = 0; i < 100; i++) Assert.Equal(i, save.Item_NewAdd(SaveDataManager.ITEM_KIND_WEAPON, 10));
        Assert.Equal(-1, save.Item_NewAdd(SaveDataManager.ITEM_KIND_WEAPON, 11));
        Assert.Equal(10, save.Item_GetID(SaveDataManager.ITEM_KIND_WEAPON, 99));
        save.Item_Release(SaveDataManager.ITEM_KIND_WEAPON, 7);
        // Index 7 is the only free entry after the release, so the new weapon lands there and
        // carries the new flag.
        Assert.Equal(7, save.Item_NewAdd(SaveDataManager.ITEM_KIND_WEAPON, 12));
        Assert.True(save.Item_GetNewFlag(SaveDataManager.ITEM_KIND_WEAPON, 7));

        LoadDataManager data = LoadDataManager.Instance;
        // Material limits come from LoadDataManager, so its table is replaced with three rows, and
        // row 1, column 5 sets the cap to 99.
        data.m_material_i = new int[3, LoadDataManager.MATERIAL_I_LENGTH];
        data.m_material_i[1, 5] = 99; // have limit
        const int MAT = SaveDataManager.ITEM_KIND_MATERIAL;
        // A material never obtained reports -1.
        Assert.Equal(-1, save.Item_GetID(MAT, 1));
        Assert.Equal(1, save.Item_NewAdd(MAT, 1, 90));
        // 90 + 20 = 110 exceeds the cap of 99, so the count is clamped to 99 instead of the add
        // being refused.
        save.Item_NewAdd(MAT, 1, 20);
        Assert.Equal(99, save.m_material_sh[1, SaveDataManager.MATERIAL_SH_COUNT]);
        Assert.Equal(301, save.Item_GetID(MAT, 1));
        // Releasing 150 from a count of 99 floors the count at 0.
        save.Item_Release(MAT, 1, 150);
        Assert.Equal(0, save.m_material_sh[1, SaveDataManager.MATERIAL_SH_COUNT]);
        Assert.Equal(301, save.Item_GetID(MAT, 1)); // once obtained, stays known
    }

    /// <summary>
    /// Characters 0 to 4 are entered and active, and 5 is entered but inactive. Checks the party
    /// rules: no inactive member, no duplicate, four places at most, a locked last place that can't
    /// be replaced or released, and reuse of the first freed place.
    /// </summary>
    [Fact]
    public void PartyEntryAndReleaseKeepTheRules()
    {
        SaveDataManager save = World();
        for (int id = 0; id < 6; id++)
        {
            save.m_chara_sh[id, SaveDataManager.CHARA_KIND_SH_ENTRY] = 1;
            save.m_chara_sh[id, SaveDataManager.CHARA_KIND_SH_ACTIVE] = 1;
        }
        save.m_chara_sh[5, SaveDataManager.CHARA_KIND_SH_ACTIVE] = 0;

        save.Party_Entry(5);                  // not active: refused
        Assert.Equal(0, save.Party_GetCount());
        save.Party_Entry(0);
        save.Party_Entry(0);                  // already in: ignored
        save.Party_Entry(1);
        save.Party_Entry(2);
        save.Party_Entry(3);
        Assert.Equal(4, save.Party_GetCount());
        save.Party_Entry(4);                  // full, no overwrite
        // Party_CheckEntryChara gives a character's party position, or -1 when the character isn't
        // in the party.
        Assert.Equal(-1, save.Party_CheckEntryChara(4));
        save.Chara_SetPartyLock(3);
        // With true, a full party's last place (index 3) is replaced, but only while that member
        // isn't party-locked.
        save.Party_Entry(4, true);            // last member locked
        Assert.Equal(3, save.Party_GetID(3, -1));
        save.Party_Release(3);                // locked: stays
        Assert.Equal(3, save.Party_GetID(3, -1));
        save.Chara_SetPartyLock(3, false);
        save.Party_Entry(4, true);
        Assert.Equal(4, save.Party_GetID(3, -1));
        save.Party_Release(1);
        Assert.Equal(-1, save.Party_GetID(1, -1));
        // Character 3 was pushed out by 4, so it can enter again and takes place 1, the first
        // empty one.
        save.Party_Entry(3);                  // first free slot
        Assert.Equal(1, save.Party_CheckEntryChara(3));
    }

    /// <summary>
    /// Quest_AllUpdate runs twice. It must release quests whose condition is met, clear them in the
    /// same pass, and turn on the flag named for a cleared quest.
    /// </summary>
    [Fact]
    public void QuestAllUpdateReleasesThenClears()
    {
        SaveDataManager save = World();
        EventManager ev = EventManager.Instance;
        LoadDataManager data = LoadDataManager.Instance;
        // The quest table is rebuilt with 8 columns; every quest starts with 900 in column 1, so
        // only quests 0 and 1 are set up to change.
        data.m_quset_i = new int[SaveDataManager.QUEST_LENGTH, 8];
        for (int q = 0; q < SaveDataManager.QUEST_LENGTH; q++) data.m_quset_i[q, 1] = 900; // unreleased
        data.m_quset_i[0, 1] = 0; data.m_quset_i[0, 3] = 1; data.m_quset_i[0, 4] = 40;     // flag 40 clears
        data.m_quset_i[1, 1] = 41; data.m_quset_i[1, 3] = 5; data.m_quset_i[1, 4] = 10;    // flag 41 releases, 10 kills clear
        data.m_quset_i[1, 6] = 42;                                                          // cleared -> flag 42
        // m_achieve_i[0] is set to 10 to meet quest 1's count of 10 once it is released.
        save.m_achieve_i[0] = 10;

        // First pass: quest 0 is released but not cleared while flag 40 is off, and quest 1 stays
        // locked behind flag 41.
        save.Quest_AllUpdate();
        Assert.Equal(1, save.m_quest_by[0, SaveDataManager.QUEST_KIND_BY_RELEASE]);
        Assert.Equal(0, save.m_quest_by[0, SaveDataManager.QUEST_KIND_BY_CLEAR]);
        Assert.Equal(0, save.m_quest_by[1, SaveDataManager.QUEST_KIND_BY_RELEASE]);

        ev.ms_EV_EF_ON(40);
        ev.ms_EV_EF_ON(41);
        // Second pass: quest 1 is released and cleared in the same call, which then turns on flag
        // 42.
        save.Quest_AllUpdate();
        Assert.Equal(1, save.m_quest_by[0, SaveDataManager.QUEST_KIND_BY_CLEAR]);
        Assert.Equal(1, save.m_quest_by[1, SaveDataManager.QUEST_KIND_BY_RELEASE]);
        Assert.Equal(1, save.m_quest_by[1, SaveDataManager.QUEST_KIND_BY_CLEAR]);
        Assert.True(ev.CheckFlag(42));
        Assert.Equal(0, save.m_quest_by[2, SaveDataManager.QUEST_KIND_BY_RELEASE]);
    }

    // ---- the slot screen (SaveUIController) on the plainest view its paths and tags name ----

    private static GameObject Node(GameObject root, string path, params Type[] components)
    {
        // Walks the slash path from root, reusing children found by name and creating missing ones
        // with a RectTransform that keeps local position. Repeated calls share one branch, and
        // components go only on the last node.
        GameObject go = root;
        foreach (string name in path.Split('/'))
        {
            Transform child = go.transform.Find(name);
            if (child == null)
            {
                child = new GameObject(name).AddComponent<RectTransform>();
                child.SetParent(go.transform, false);
            }
            go = child.gameObject;
        }
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    private static GameObject Btn(GameObject go, eButtonUniqueType unique)
    {
        // Wires the button the way a prefab would: a Unique action of the given type, SeCancel
        // set, and the click routed to ButtonController.ButtonProc.
        go.AddComponent<RectTransform>();
        go.AddComponent<Button>();
        ButtonController ctrl = go.AddComponent<ButtonController>();
        ctrl.ActionType = eButtonActionType.Unique;
        ctrl.UniqueType = unique;
        ctrl.SeCancel = true;
        go.GetComponent<Button>().onClick.AddListener(ctrl.ButtonProc);
        return go;
    }

    private static GameObject SlotView(string tag, eButtonUniqueType unique)
    {
        // Only the child paths below are created; a None type leaves the view without a button.
        var go = new GameObject(tag) { tag = tag };
        Node(go, "ValueSpace/PlaceWindow/PlaceName", typeof(Text));
        Node(go, "ValueSpace/GoldIcon/Value", typeof(Text));
        Node(go, "ValueSpace/TimeIcon/Value", typeof(Text));
        Node(go, "Name", typeof(Text));
        Node(go, "Name/star_left", typeof(Image));
        Node(go, "Name/star_right", typeof(Image));
        Node(go, "CharSpace");
        Node(go, "auto_label");
        Node(go, "bg_filter", typeof(Image));
        return unique == eButtonUniqueType.None ? go : Btn(go, unique);
    }

    private static SaveUIController SaveView(out GameObject[] slots, out GameObject yes, out GameObject tryNew)
    {
        // Builds canvas_save with a Canvas child holding the six-cursor hardkey entry and the
        // header, check and back nodes. The tagged texts and slot views are separate root objects.
        var ui = new GameObject("canvas_save");
        GameObject canvas = Node(ui, "Canvas");
        var hard = canvas.AddComponent<HardkeyCursolEntry>();
        hard.m_cur_list = new HardkeyCursolEntry.cCursorEntry[6];
        hard.m_btn_list = new HardkeyCursolEntry.cBtnEntry[6];
        for (int i = 0; i < 6; i++)
        {
            hard.m_cur_list[i] = new HardkeyCursolEntry.cCursorEntry
            {
                m_cur_obj = Node(canvas, "cursor_" + i, typeof(Image)).GetComponent<Image>(),
                m_sc = ScriptableObject.CreateInstance<Hardkey_CursorSC>(),
                m_start_btn_kind = i,
            };
        }
        Node(canvas, "HeaderSpace/Text", typeof(Text));
        Node(canvas, "CheckSpace/Panel_2/slot_space/HeaderSpace/Text", typeof(Text));
        Node(canvas, "CheckSpace/Panel_2/slot_space/ButtonSpace/overwrite/Text", typeof(Text));
        Node(canvas, "CheckSpace/Panel_2/dialog_space/Window/save_space");
        Node(canvas, "CheckSpace/Panel_2/dialog_space/Window/load_space");
        Node(canvas, "Panel_3/BacKButton");
        Node(ui, "BackHideFilter", typeof(Image));
        Node(ui, "back_dialog_space/window/text", typeof(Text));
        Node(ui, "new_game_space/choise_space");
        Node(ui, "new_game_space/window/text", typeof(Text));
        new GameObject("dialog_text") { tag = "Menu/Save/DialogText" }.AddComponent<Text>();
        new GameObject("check_text") { tag = "Menu/Save/CheckTextSlot" }.AddComponent<Text>();
        SlotView("Menu/Save/CheckSlot", eButtonUniqueType.None);
        slots = new[]
        {
            SlotView("Menu/Save/AutoButton", eButtonUniqueType.Menu_Common_Slot_0),
            SlotView("Menu/Save/Slot_1", eButtonUniqueType.Menu_Common_Slot_1),
            SlotView("Menu/Save/Slot_2", eButtonUniqueType.Menu_Common_Slot_2),
            SlotView("Menu/Save/Slot_3", eButtonUniqueType.Menu_Common_Slot_3),
        };
        yes = Btn(new GameObject("yes"), eButtonUniqueType.Menu_Common_Yse);
        tryNew = Btn(new GameObject("try"), eButtonUniqueType.Save_NewGame_Try);
        // Every cursor's button list holds only the yes button.
        for (int i = 0; i < 6; i++) hard.m_btn_list[i] = new HardkeyCursolEntry.cBtnEntry { m_btns = new[] { yes.GetComponent<Button>() } };
        SaveUIController ctrl = ui.AddComponent<SaveUIController>();
        // the prefab's serialized reference
        typeof(SaveUIController).GetField("m_canvas", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ctrl, canvas);
        return ctrl;
    }

    private static void Click(SaveUIController ctrl, GameObject button)
    {
        // Each click is a request to UIManager followed by one MainProc call.
        UIManager.RequestBtnClick(button);
        ctrl.MainProc();
    }

    /// <summary>
    /// activeSelf reads the node's own flag, not whether its parents are shown.
    /// </summary>
    private static bool Shown(GameObject ui, string path) => ui.transform.Find(path).gameObject.activeSelf;

    /// <summary>
    /// Saves the auto file, a cleared file 2 and then the shared block. Then drives the slot screen
    /// first as a load screen and then as a save screen.
    /// </summary>
    [Fact]
    public void SlotScreenSelectsAsksBeforeOverwritingLoadsAndOffersNewGamePlus()
    {
        SaveDataManager save = World();
        GameObject root = save.gameObject;
        root.AddComponent<LocaleManager>();
        root.AddComponent<CacheManager>();
        save.User_SetGold(100);
        Assert.True(save.SaveLoadProc(true, 1));                  // the auto slot
        EventManager.Instance.ms_EV_EF_ON(240);
        Assert.True(save.SaveLoadProc(true, 2));                  // slot 1, cleared: New Game+
        EventManager.Instance.ms_EV_EF_OFF(240);
        // The shared block is saved last, after both private files.
        Assert.True(save.SaveLoadProc(true, 0));
        SaveUIController ctrl = SaveView(out GameObject[] slots, out GameObject yes, out GameObject tryNew);
        GameObject canvas = ctrl.transform.Find("Canvas").gameObject;
        StandIn.Step();                                           // buttons register on Start
        // The audio manager is added after that step, with its sound effects muted.
        root.AddComponent<AudioManager>().SE_SetMuteParent(true);

        // load screen
        int loaded = -1, newgame = -1;
        // In load mode the fourth callback receives the file number picked for loading, and the
        // fifth the file number chosen for New Game+.
        ctrl.Initialize(true, 0, () => { }, n => loaded = n, n => newgame = n);
        // The auto slot already shows the saved gold of 100 right after Initialize.
        Assert.Contains("100", slots[0].transform.Find("ValueSpace/GoldIcon/Value").GetComponent<Text>().text);
        Click(ctrl, slots[2]);                                    // first press selects
        Assert.False(Shown(canvas, "CheckSpace"));
        Click(ctrl, slots[2]);                                    // second press: empty slot, a notice only
        Assert.True(Shown(canvas, "CheckSpace/Panel_2/dialog_space"));
        Click(ctrl, yes);
        Assert.False(Shown(canvas, "CheckSpace"));
        Assert.Equal(-1, loaded);
        Click(ctrl, slots[0]);
        Click(ctrl, slots[0]);                                    // saved slot: the check window
        Assert.True(Shown(canvas, "CheckSpace/Panel_2/slot_space"));
        Click(ctrl, yes);
        // Loading slots[0] reports file 1, the slot index plus one.
        Assert.Equal(1, loaded);
        Click(ctrl, slots[1]);
        Click(ctrl, slots[1]);                                    // cleared slot: New Game+ offered
        Assert.True(Shown(ctrl.gameObject, "new_game_space"));
        Click(ctrl, tryNew);
        Assert.True(Shown(ctrl.gameObject, "new_game_space/window"));
        Click(ctrl, yes);
        // New Game+ from slots[1] reports file 2.
        Assert.Equal(2, newgame);

        // save screen
        ctrl.Initialize(false, 0, () => { });
        save.User_SetGold(300);
        Click(ctrl, slots[3]);
        Click(ctrl, slots[3]);                                    // empty slot: a short confirmation
        Assert.True(Shown(canvas, "CheckSpace/Panel_2/dialog_space"));
        Click(ctrl, yes);
        // slots[3] maps to file 4.
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "SD_PRIVATE_4")));
        Assert.Equal(300, save.Slot_GetGold(3));
        save.User_SetGold(400);
        // slots[3] is still selected, so one press goes straight to the overwrite check, and the
        // summary stays 300 until yes.
        Click(ctrl, slots[3]);                                    // same slot again: saved slot, asks first
        Assert.True(Shown(canvas, "CheckSpace/Panel_2/slot_space"));
        Assert.Equal(300, save.Slot_GetGold(3));
        Click(ctrl, yes);
        Assert.Equal(400, save.Slot_GetGold(3));
        // Reloading the shared block and file 4 confirms the overwrite reached disk.
        save.AllReset();
        Assert.True(save.SaveLoadProc(false, 0));
        Assert.True(save.SaveLoadProc(false, 4));
        Assert.Equal(400, save.User_GetGold());
        Assert.Equal(400, save.Slot_GetGold(3));
    }
}
