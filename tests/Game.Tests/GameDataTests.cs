/*
 * Checks that the game data tables reach LoadDataManager through the event path. StartManagers
 * builds the singleton root and its managers. The first test queues the shipped load event for
 * every table, runs them all and reads values back through the lookups. The second writes its own
 * big-endian event file and string table to a temporary folder with the nested Ev writer, points
 * Resources at it, runs each eventer in turn and checks where each record layout lands in the
 * arrays. Both tests read data only after GetPlayingCount shows every queued event has finished.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>The game data tables, loaded from Bin/ev_data through EventManager into LoadDataManager.</summary>
public class GameDataTests
{
    /// <summary>
    /// Table names passed to LoadDataEvent in this order; several lookups below read more than one
    /// table, so all are queued before any is played.
    /// </summary>
    private static readonly string[] TABLES =
    {
        "TALK_ID", "PASSIVE", "SKILL", "EXP", "WEAPON", "ARMOR", "RING", "MATERIAL", "CHARA_STATUS", "GROW", "QUEST",
        "ENCOUNT", "EFFECT", "ENEMY", "MAP_DATA", "MAP_TEXT", "MAP_EFF", "SHOP", "TREASURE", "LEARN_SKILL",
        "LEARN_PASSIVE", "WARP", "MAP_ICON",
    };

    /// <summary>The singleton root with the managers the data path uses, added as InitScene adds them.</summary>
    private static LoadDataManager StartManagers(eLocaleLanguage language)
    {
        StandIn.Reset();
        var root = new GameObject("SingletonObject");
        root.tag = TagName.SingletonObject;
        var list = new GameObject("ScriptableObjectList");
        list.tag = TagName.ScriptableObjectList;
        list.transform.SetParent(root.transform);
        // ScriptableObjectList sits under the root and loads its data before the managers below
        // are added.
        list.AddComponent<ScriptableObjectList>().LoadData();
        // The language set here goes with the string file the second test writes, ev_str_t_en, for
        // EN.
        root.AddComponent<LocaleManager>().m_now_language = language;
        root.AddComponent<BelraLor_System>();
        root.AddComponent<EventManager>();
        root.AddComponent<MessageManager>();
        // Only LoadDataManager is returned; the tests reach the event manager through
        // EventManager.Instance.
        return root.AddComponent<LoadDataManager>();
    }

    [Fact]
    public void InitSceneLoadsTheTablesThatTheLookupsAnswerFrom()
    {
        LoadDataManager data = StartManagers(eLocaleLanguage.EN);
        foreach (string name in TABLES)
        {
            // Only queues a load event; nothing is read until PlayEventAll runs the queue.
            data.LoadDataEvent(name);
        }
        EventManager.Instance.PlayEventAll();
        Assert.Equal(0, EventManager.Instance.GetPlayingCount());

        Assert.Equal("Allen", data.m_talk_s[0, LoadDataManager.TALK_S_NAME]);
        Assert.Equal("Iron Wall", data.m_passive_s[2, LoadDataManager.PASSIVE_S_NAME]);
        Assert.Equal(5, data.Skill_GetLostSpValue(1));
        Assert.True(data.Skill_CheckTargetEnemy(1));
        Assert.Equal(15, data.Exp_GetNextNeedValue(1));
        Assert.Equal(49995, data.Exp_GetNextNeedValue(99));
        Assert.Equal("Bronze Sword", data.Item_GetName(0));
        Assert.Equal("Leather Armor", data.Item_GetName(101));
        Assert.Equal(600, data.Item_GetBuyPrice(202));
        Assert.Equal(8, data.Item_GetSellPrice(301));
        // Each id band picks its own table: weapons, armor from 100, rings from 200, materials from 300.
        Assert.Equal(new[] { 2, 0, 1, 2 }, new[] { data.Item_GetID(2), data.Item_GetID(100), data.Item_GetID(201), data.Item_GetID(302) });
        Assert.Equal(new[] { "Copper Ring", "Herb" }, new[] { data.Item_GetName(200), data.Item_GetName(300) });
        // Sell prices follow the same id bands: 2 is a weapon, 100 armor, 201 a ring, 300 a
        // material.
        Assert.Equal(new[] { 150, 40, 100, 5 }, new[] { data.Item_GetSellPrice(2), data.Item_GetSellPrice(100), data.Item_GetSellPrice(201), data.Item_GetSellPrice(300) });
        Assert.Equal(12, data.Equip_GetValueAtStrength(LoadDataManager.EQUIP_KIND_WEAPON, 2, 1));
        // Material_GetIndex turns the material id 302 into a row index before the limit lookup.
        Assert.Equal(50, data.Material_GetLimitCount(data.Material_GetIndex(302)));
        Assert.Equal("Lia", data.m_chara_s[1, LoadDataManager.CHARA_S_NAME]);
        // Takes level 12, the grow value from row 0's CHARA_I_GROW_HP and the HP kind; the
        // expected HP is 30*10 + 25*2 = 350.
        Assert.Equal(30 * 10 + 25 * 2, data.Grow_CalcData(12, data.m_chara_i[0, LoadDataManager.CHARA_I_GROW_HP], LoadDataManager.GROW_KIND_HP));
        Assert.Equal("Slime Hunt", data.m_quset_s[0, 0]);
        Assert.Equal(2, data.Encount_GetEventBattleIndex(2, 0));
        Assert.True(data.Encount_CheckEscDisable(2));
        Assert.Equal("eff_battle_info", data.m_effect_s[(int)EffectManager.EffectID.EFF_BATTLE_INFO, LoadDataManager.EFFECT_S_PREFAB]);
        Assert.Equal("Dark Dragon", data.m_enemy_s[2, LoadDataManager.ENEMY_S_NAME]);
        Assert.Equal(-1, data.Enemy_GetSkillMotion(2, 1));
        Assert.Equal("TestTown", data.Map_GetResName(1));
        Assert.Equal(0, data.Map_GetID("E00_闇の霊廟_聖櫃の間"));
        Assert.Equal("Welcome to Test Town", data.MapText_GetText("TestTown"));
        Assert.Equal("mapeff_wind", data.m_map_eff_s[0]);
        var armor = new List<int>();
        // The list is passed by ref and filled with the ids of the given kind that shop 0 sells.
        data.Shop_GetItemIDs(0, LoadDataManager.EQUIP_KIND_ARMOR, ref armor);
        Assert.Equal(new[] { 100, 101, 102 }, armor);
        var rings = new List<int>();
        var materials = new List<int>();
        var weapons = new List<int>();
        data.Shop_GetItemIDs(1, LoadDataManager.EQUIP_KIND_RING, ref rings);
        // Kind 4 is given as a plain number and yields the material band from 300.
        data.Shop_GetItemIDs(1, 4, ref materials);
        data.Shop_GetItemIDs(1, LoadDataManager.EQUIP_KIND_WEAPON, ref weapons);
        Assert.Equal(new[] { 200, 201 }, rings);
        Assert.Equal(new[] { 300, 301 }, materials);
        // Shop 1 sells no weapons, so the list made above stays empty.
        Assert.Empty(weapons);
        Assert.Equal("treasure_box", data.m_treasure_s[2, LoadDataManager.TREASURE_S_ANIM_NAME]);
        // start is passed by ref and moved on by each call, so the same arguments return 1 and
        // then 2.
        int start = 0;
        Assert.Equal(1, data.Learn_GetLearnID(1, false, 3, ref start));
        Assert.Equal(2, data.Learn_GetLearnID(1, false, 3, ref start));
        Assert.Equal(-1, data.Learn_GetQuestID(0, true, 1));
        Assert.Equal(3, data.Warp_GetLength());
        Assert.Equal(2, data.m_warp_i[2, LoadDataManager.WARP_I_MAP_ID]);
        // GetLength(0) counts the rows, one per map icon.
        Assert.Equal(3, data.m_map_icon.GetLength(0));
    }

    [Fact]
    public void LoadReadersReadTheirRecordLayoutUpToTheEndMarker()
    {
        LoadDataManager data = StartManagers(eLocaleLanguage.EN);
        // S takes a 1-based position in this list: 1 is "Mail", 2 "mail text", 6 "Spot".
        var strings = new List<string> { "Mail", "mail text", "Cave", "cave_res", "Shop", "Spot" };
        var file = new List<(string, byte[])>();
        // WEAPON makes the three equipment tables (an empty one here); then ARMOR: the file id keeps its band base; the five strength values come before the five gold costs.
        file.Add(("W", Ev.Op(504).H(0).H(-999).H(1).Bytes()));
        file.Add(("A", Ev.Op(505).H(2).H(101).H(7).S(1).H(9).H(0).I(70000).I(35000)
            .I(11).I(12).I(13).I(14).I(15).I(100).I(200).I(300).I(400).I(500)
            .H(2).H(0).H(1).H(2).H(3).H(4).H(5).H(-1).H(0).H(0)
            .B(1).B(2).B(0).B(0).B(0).B(0).B(0).B(0).B(0).B(1).S(2).H(4).H(-999).H(1).Bytes()));
        // EXP: level n at index n-1, 4-byte values.
        file.Add(("E", Ev.Op(503).H(2).H(1).I(100).H(2).I(65536).H(-999).H(1).Bytes()));
        // MAP_DATA: an effect id of -1 still takes its flag and is skipped; -999 ends the list; no effects = null.
        file.Add(("M", Ev.Op(516).H(2)
            .H(5).S(3).S(4).H(1).H(0).H(-1).H(0).H(-1).H(-1).H(-1).H(9).H(3).H(40).H(-999)
            .H(6).S(3).S(4).H(1).H(0).H(-1).H(0).H(-1).H(-1).H(-999)
            .H(-999).H(1).Bytes()));
        // SHOP: the same inner list of item id and flag.
        file.Add(("S", Ev.Op(508).H(1).H(7).S(5).H(300).H(0).H(-1).H(12).H(301).H(0).H(-999).H(-999).H(1).Bytes()));
        // ENCOUNT: rows packed in file order; only the byte 1 is true; escape kind before the menu background.
        file.Add(("C", Ev.Op(513).H(1).H(4).H(2).H(50).H(0).H(0)
            .H(0).H(100).B(1).H(1).H(50).B(2).H(-1).H(0).B(0).H(-1).H(0).B(0).H(-1).H(0).B(0)
            .H(3).H(1).H(-1).H(2).H(6).H(0).H(-999).H(1).Bytes()));
        // MAP_ICON: exactly length records, no id and no end marker.
        file.Add(("I", Ev.Op(522).H(1).H(5).H(1).H(0).H(2).H(3).S(6).H(0).H(-20).H(1).Bytes()));

        // The "N" format gives a hyphen-free unique folder name, so test runs don't share files.
        string dir = Path.Combine(Path.GetTempPath(), "gamedata-" + Guid.NewGuid().ToString("N"));
        // Saved so the finally block can restore it.
        string root = Resources.Root;
        try
        {
            Directory.CreateDirectory(Path.Combine(dir, "Bin"));
            // The file name t is the one SetEventer asks for below.
            File.WriteAllBytes(Path.Combine(dir, "Bin", "t.bytes"), Ev.File(file));
            File.WriteAllBytes(Path.Combine(dir, "Bin", "ev_str_t_en.bytes"), Ev.Strings(strings));
            // Switched only after both files are written.
            Resources.Root = dir;
            foreach (var (name, _) in file)
            {
                // The test treats -1 as a failed start; playing each eventer at once keeps list
                // order, so WEAPON makes the equipment tables before ARMOR fills them.
                Assert.NotEqual(-1, EventManager.Instance.SetEventer("t", name));
                EventManager.Instance.PlayEventAll();
            }
            EventManager.Instance.PlayEventAll();
            Assert.Equal(0, EventManager.Instance.GetPlayingCount());
        }
        finally
        {
            // Runs even when an assertion fails; the checks below run after the folder is gone, so
            // they read only what the load kept in LoadDataManager.
            Resources.Root = root;
            Directory.Delete(dir, true);
        }

        // ARMOR declared length 2 but held one record before -999; id 101 is looked up with its
        // band base.
        int armor = data.Equip_GetIndex(LoadDataManager.EQUIP_KIND_ARMOR, 101);
        int[] a = data.m_equip_i[LoadDataManager.EQUIP_KIND_ARMOR][armor];
        // The value at strength 0 is the H(9) written before the prices; 70000 and 35000 need all
        // four bytes of I.
        Assert.Equal(new[] { 101, 7, 9, 70000, 35000 }, new[] { a[LoadDataManager.EQUIP_I_ID], a[LoadDataManager.EQUIP_I_ALBUM_ID], data.Equip_GetValueAtStrength(1, armor, 0), a[LoadDataManager.EQUIP_I_BUY], a[LoadDataManager.EQUIP_I_SELL] });
        // Strengths 1 to 5 read 11 to 15, and gold costs 0 to 4 read 100 to 500.
        Assert.Equal(new[] { 11, 15, 100, 500 }, new[] { data.Equip_GetValueAtStrength(1, armor, 1), data.Equip_GetValueAtStrength(1, armor, 5), data.Equip_GetNeedStrengthGold(1, armor, 0), data.Equip_GetNeedStrengthGold(1, armor, 4) });
        // After kind 2 come the six values 0 to 5, from which index 0 is expected to read 1 and
        // index 4 to read 5.
        Assert.Equal(new[] { 2, 1, 5, -1 }, new[] { a[LoadDataManager.EQUIP_I_STR_EFF_KIND], data.Equip_GetStrengthEffValue(1, armor, 0), data.Equip_GetStrengthEffValue(1, armor, 4), a[LoadDataManager.EQUIP_I_EFF] });
        // Ten flag bytes 1,2,0,...,0,1: the byte 2 at [1] reads false because only 1 counts as
        // true.
        Assert.Equal(new[] { true, false, false, true }, new[] { data.m_equip_user[1][armor][0], data.m_equip_user[1][armor][1], data.m_equip_user[1][armor][8], data.m_equip_user[1][armor][9] });
        Assert.Equal("mail text", data.m_equip_s[1][armor][LoadDataManager.EQUIP_S_TEXT]);
        Assert.Equal(4, a[LoadDataManager.EQUIP_I_ICON_ID]);
        // 65536 is written as 00 01 00 00, so it is right only if all four bytes are read.
        Assert.Equal(new[] { 100, 65536 }, new[] { data.Exp_GetNextNeedValue(1), data.Exp_GetNextNeedValue(2) });
        Assert.Equal("cave_res", data.Map_GetResName(5));
        // The pair (-1, 9) is skipped and (3, 40) kept, so row 0 has one effect.
        Assert.Equal(1, data.Map_GetEffLength(0));
        Assert.Equal(new[] { 3, 40 }, data.m_map_data_eff[0][0]);
        // Row 1, map id 6, met -999 at once, so its list stays null.
        Assert.False(data.Map_CheckEff(1));
        var items = new List<int>();
        // Shop 7 listed (300,0), (-1,12) and (301,0); the -1 entry is dropped.
        data.Shop_GetItemIDs(7, 4, ref items);
        Assert.Equal(new[] { 300, 301 }, items);
        // Row 0 holds encounter id 2, since rows follow file order and not id.
        Assert.Equal(new[] { 4, 2, 50 }, new[] { data.m_encount_i[0, LoadDataManager.ENCOUNT_I_CTRL], data.m_encount_i[0, LoadDataManager.ENCOUNT_I_ID], data.m_encount_i[0, LoadDataManager.ENCOUNT_I_RATE] });
        // Alive bytes were 1 and 2; only the 1 reads as alive.
        Assert.Equal(new[] { 1, 0 }, new[] { data.m_encount_enemy[0, 0, LoadDataManager.ENCOUNT_ENEMY_ALIVE], data.m_encount_enemy[0, 1, LoadDataManager.ENCOUNT_ENEMY_ALIVE] });
        Assert.True(data.Encount_CheckEscSuccess(0));
        Assert.Equal(new[] { 3, 6 }, new[] { data.m_encount_i[0, LoadDataManager.ENCOUNT_I_BACK_IMAGE], data.m_encount_i[0, LoadDataManager.ENCOUNT_I_MENU_BG] });
        // S(6) is "Spot"; -20 was the seventh number written, and the test expects it in column 6.
        Assert.Equal("Spot", data.m_map_icon_name[0]);
        Assert.Equal(-20, data.m_map_icon[0, 6]);
    }

    /// <summary>A tiny writer of event data in the layout EventManager reads (big-endian).</summary>
    private sealed class Ev
    {
        /// <summary>
        /// Bytes pile up in call order; every writer returns this so calls chain.
        /// </summary>
        private readonly List<byte> m_bytes = new List<byte>();

        /// <summary>
        /// Every command starts with its 2-byte code.
        /// </summary>
        public static Ev Op(int code) => new Ev().H(code);
        /// <summary>
        /// High byte first; the casts keep the low 8 bits, so -999 becomes FC 19 and -1 becomes FF
        /// FF.
        /// </summary>
        public Ev H(int v) { m_bytes.Add((byte)(v >> 8)); m_bytes.Add((byte)v); return this; }
        /// <summary>
        /// Two halves, high first: 70000 is written as H(1) then H(4464), giving 00 01 11 70.
        /// </summary>
        public Ev I(int v) { H(v >> 16); return H(v & 0xFFFF); }
        public Ev B(int v) { m_bytes.Add((byte)v); return this; }
        /// <summary>
        /// A string reference is a plain 2-byte index into the string file.
        /// </summary>
        public Ev S(int index) => H(index);
        public byte[] Bytes() => m_bytes.ToArray();

        /// <summary>Count, names ending with byte 10, offset and size per eventer, then each eventer with one block.</summary>
        public static byte[] File(List<(string name, byte[] commands)> eventers)
        {
            var names = new List<byte>();
            // Byte 10 closes each name.
            foreach (var (name, _) in eventers) { names.AddRange(Encoding.UTF8.GetBytes(name)); names.Add(10); }
            var table = new Ev();
            var bodies = new Ev();
            // Offsets count the count byte and the 6-byte table entries but not the names; with
            // seven eventers the first body is at 43.
            int offset = 1 + 6 * eventers.Count;
            foreach (var (_, commands) in eventers)
            {
                // The 4 covers the H(1).H(0) prefix written before each body.
                int size = 4 + commands.Length;
                table.I(offset).H(size);
                bodies.H(1).H(0);
                bodies.m_bytes.AddRange(commands);
                offset += size;
            }
            // The count is a single byte, so it holds 0 to 255 eventers.
            var all = new List<byte> { (byte)eventers.Count };
            all.AddRange(names);
            all.AddRange(table.m_bytes);
            all.AddRange(bodies.m_bytes);
            return all.ToArray();
        }

        /// <summary>11 header bytes, a 4-byte count, then a 2-byte length and the UTF-8 text with a closing 0 each.</summary>
        public static byte[] Strings(List<string> strings)
        {
            var ev = new Ev();
            // Eleven zero bytes fill the header.
            ev.m_bytes.AddRange(new byte[11]);
            ev.I(strings.Count);
            foreach (string s in strings)
            {
                byte[] text = Encoding.UTF8.GetBytes(s);
                // The length counts the closing 0: "Mail" is written as 00 05, four text bytes,
                // then 00.
                ev.H(text.Length + 1);
                ev.m_bytes.AddRange(text);
                ev.m_bytes.Add(0);
            }
            return ev.Bytes();
        }
    }
}
