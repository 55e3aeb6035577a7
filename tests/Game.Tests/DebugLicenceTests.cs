/*
 * Drives the debug menu end to end by queuing button labels and stepping the world a frame after
 * each, so the page drawn that frame can take the press. It then checks the save, event, audio,
 * battle, map and uGui state each page changes. Helpers build the scene first: OpenDebugMenu on a
 * bare singleton root, OpenOnTitle after a full start to the title, and ToFirstMap through a new
 * game to the first map. Labels must be pressed in the order their pages are reached, and several
 * tests poll frame by frame, with an upper bound, for a private m_turn_state value.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// Debug menu; licence, review and notification.
public class DebugLicenceTests
{
    /// <summary>
    /// Queues the label on GUI and steps one frame; unlike Tap, a label the current page did not
    /// draw just stays queued and nothing fails here.
    /// </summary>
    private static void Press(string label)
    {
        GUI.PressButton(label);
        StandIn.Step();
    }

    /// The debug overlay on the singleton root, opened to its main menu.
    private static SaveDataManager OpenDebugMenu()
    {
        W8World.Begin();
        GameObject root = W8World.Root();
        root.AddComponent<EventManager>();
        SaveDataManager save = W8World.Save(root);
        // DebugManager goes on last, after EventManager and the save that its pages act on, all on
        // the one root.
        root.AddComponent<DebugManager>();
        StandIn.Step(); // styles built, overlay closed
        Press("デバッグ");
        // An open overlay turns the UI event system off; the flag test checks it comes back on
        // after closing.
        Assert.False(UIManager.Instance.GetEventSystemEnable());
        return save;
    }

    [Fact]
    public void FlagPageTogglesAnEventFlagAndPagesWrap()
    {
        OpenDebugMenu();
        EventManager ev = EventManager.Instance;
        // The flag page draws its buttons on the frame after it is chosen, hence the extra Step
        // before the first flag press.
        Press("フラグ管理");
        StandIn.Step();
        Assert.False(ev.CheckFlag(5));
        // Pressing a flag's number toggles it, so flag 5 goes on here and off again on the second
        // press.
        Press("5");
        Assert.True(ev.CheckFlag(5));
        Press("5");
        Assert.False(ev.CheckFlag(5));
        Press("前のページ"); // page 0 wraps to the last page
        StandIn.Step();
        // Flag 959 is drawn only on the last page, so this press succeeding shows that the
        // previous page press wrapped from page 0.
        Press("959");
        Assert.True(ev.CheckFlag(959));
        // Back to the main menu, then close; closing gives the event system back.
        Press("戻る");
        Press("閉じる");
        Assert.True(UIManager.Instance.GetEventSystemEnable());
    }

    [Fact]
    public void SavePageDeletesAnExistingSlot()
    {
        SaveDataManager save = OpenDebugMenu();
        // Slot 4 is written directly through SaveLoadProc first, so the delete page has an
        // existing slot to remove.
        int slot = 4;
        save.SaveLoadProc(true, slot, false);
        Assert.True(save.CheckSaveDataExists(4));
        Press("セーブデバッグ");
        // The delete mode lists the manual slots a frame later, and choosing one removes its data
        // at once.
        Press("削除");
        StandIn.Step();
        Press("手動セーブ_3"); // shown as 3, stored as slot 4
        Assert.False(save.CheckSaveDataExists(4));
    }

    [Fact]
    public void ItemPageDiscardsEveryUnequippedItem()
    {
        SaveDataManager save = OpenDebugMenu();
        // Each add must succeed (not -1); the first lands at index 0 of list 0 with ID 3.
        Assert.NotEqual(-1, save.Item_NewAdd(0, 3));
        Assert.NotEqual(-1, save.Item_NewAdd(0, 4));
        Assert.Equal(3, save.Item_GetID(0, 0));
        Press("アイテムデバッグ");
        Press("武器");
        StandIn.Step();
        // Both list slots then read -1, since neither item was equipped.
        Press("全て捨てる（装備中以外）");
        Assert.Equal(-1, save.Item_GetID(0, 0));
        Assert.Equal(-1, save.Item_GetID(0, 1));
    }

    [Fact]
    public void SavePageWritesASlotOnTheMapAndLoadPageReadsItBack()
    {
        // Starts a fresh game on its first map, then walks through the opening event so the save
        // and load below run with no event in progress.
        ToFirstMap();
        // Through E00's start event ("Go on": two pages, the review prompt declined, to Test Town, where the shop opens;
        // left), so no event runs over the load.
        void TapTalk()
        {
            // TapTalk waits up to 600 frames for a message that is active and waiting, then sends
            // a touch that begins and ends over two frames and clears touches, which advances the
            // message by one.
            for (int i = 0; i < 600 && !(MessageManager.Instance.CheckActive() && MessageManager.Instance.CheckNowWaiting()); i++) StandIn.Step();
            Input.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Began }); StandIn.Step();
            Input.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Ended }); StandIn.Step();
            Input.SetTouches();
        }
        TapTalk();
        Transform select = GameObject.FindGameObjectWithTag("UIs/Canvas").transform.Find("Select");
        // Waits up to 120 frames for the choice window, then clicks its Button_1.
        for (int i = 0; i < 120 && !select.gameObject.activeSelf; i++) StandIn.Step();
        UIManager.RequestBtnClick(select.Find("Button_1").gameObject);
        TapTalk();
        TapTalk();
        Transform sysMes = GameObject.FindGameObjectWithTag("UIs/Canvas").transform.Find("SysMes");
        // The system message's no button is clicked only after the window has shown and 60 more
        // frames have run.
        for (int i = 0; i < 600 && !sysMes.gameObject.activeSelf; i++) StandIn.Step();
        W8World.Steps(60);
        UIManager.RequestBtnClick(sysMes.Find("button_space/double/no").gameObject);
        W8World.Steps(300);
        // The shop's back button is clicked twice, 20 frames apart, to leave it.
        for (int i = 0; i < 2; i++) { UIManager.RequestBtnClick(GameObject.Find("MapScene/CanvasShop/back_button_space/BackButton")); W8World.Steps(20); }
        SaveDataManager save = SaveDataManager.Instance;
        string mapName = CacheManager.Instance.m_mapDataName;
        // The map name is kept here and compared after the load, so it must be a real, non-empty
        // name.
        Assert.Equal("TestTown", mapName);
        Assert.NotEqual("", mapName);
        var log = new List<string>();
        // Log lines are captured so the end can check that nothing logged an exception; finally
        // restores console output even when an assert fails.
        StandIn.LogSink = log.Add;
        try
        {
            GameObject.FindGameObjectWithTag(TagName.SingletonObject).AddComponent<DebugManager>();
            StandIn.Step();
            // Adding 700 before saving lets the load be told apart: gold is 500 after taking the
            // 700 back, and 1200 once the slot's gold returns.
            save.User_AddGold(700);
            Assert.False(save.CheckSaveDataExists(4));

            Press("デバッグ");
            Press("セーブデバッグ");
            // The save entry lists the slots on the following frame, hence the Step before
            // choosing one.
            Press("セーブ -マップ以外で使用不可-");
            StandIn.Step();
            Press("手動セーブ_3"); // shown as 3, stored as slot 4
            Assert.True(save.CheckSaveDataExists(4));
            Press("戻る");

            save.User_AddGold(-700);
            Assert.Equal(500, save.User_GetGold());
            Press("ロード -マップ以外で使用不可-");
            StandIn.Step();
            // The cached map name is blanked before the load, so the final assert proves the load
            // set it again.
            CacheManager.Instance.m_mapDataName = "";
            Press("手動セーブ_3");
            Assert.Equal(1200, save.User_GetGold());
            // Frames for the loaded map to come up before its name is checked.
            W8World.Steps(120);
        }
        finally { StandIn.LogSink = System.Console.WriteLine; }
        Assert.Equal(mapName, CacheManager.Instance.m_mapDataName); // the slot's map loaded again
        Assert.DoesNotContain(log, l => l.StartsWith("[Exception]"));
    }

    /// A press the page drawn this frame must take (a label not drawn would wait for a later page).
    private static void Tap(string label)
    {
        GUI.PressButton(label);
        StandIn.Step();
        // Tap fails the test when the label was not consumed: after one frame, GUI's private
        // static s_pressed list, read by reflection, must be empty.
        var queued = (List<string>)typeof(GUI).GetField("s_pressed", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        Assert.True(queued.Count == 0, "not drawn: " + label);
    }

    /// The game started to the title, the debug overlay on its singleton root, opened.
    private static DebugManager OpenOnTitle()
    {
        // Unlike OpenDebugMenu, the game is fully started first, and DebugManager is added and
        // given one frame before the menu is opened.
        W8World.Started();
        DebugManager debug = GameObject.FindGameObjectWithTag(TagName.SingletonObject).AddComponent<DebugManager>();
        StandIn.Step();
        Tap("デバッグ");
        return debug;
    }

    [Fact]
    public void CharaPartyQuestAndGoldPagesChangeTheSave()
    {
        DebugManager debug = OpenOnTitle();
        SaveDataManager save = SaveDataManager.Instance;
        LoadDataManager data = LoadDataManager.Instance;
        // The save is reset and character 0 entered and placed in the party, so character 2 starts
        // outside both and the party count is later 1.
        save.Private_AllInitialize(false);
        save.Chara_NewEntry(0);
        save.Party_Entry(0, 0, -1);
        // Character 2's name from the loaded data builds the button labels, so the labels follow
        // the data.
        string name2 = data.m_chara_s[2, 0];

        Tap("キャラクターデバッグ");
        Tap("　2 : " + name2);
        // Adding makes character 2 both entered and active.
        Tap("追加　※初期データが設定されます");
        Assert.True(save.Chara_CheckEntry(2) && save.Chara_CheckActive(2));
        int level = save.Chara_GetLevel(2);
        Tap("+ 10");
        Assert.Equal(level + 10, save.Chara_GetLevel(2));
        Tap("- 10");
        // From level L, +10 gives L+10, and two -10 steps end at 1, so the level stops at its
        // floor rather than going below it.
        Tap("- 10"); // held at 1
        Assert.Equal(1, save.Chara_GetLevel(2));
        Tap("戻る");
        Tap("戻る");

        Tap("パーティーデバッグ");
        Tap("追加・解放");
        Tap("設定なし"); // slot 1
        Tap("　2 : " + name2);
        // m_party_sh[1, 0] holds party slot 1's character, which is now 2.
        Assert.Equal(2, save.m_party_sh[1, 0]);
        Tap("戻る");
        Tap("固定");
        Tap("2 : " + name2);
        Assert.True(save.Chara_CheckPartyLock(2));
        Tap("戻る");
        Tap("追加・解放");
        Tap("2 : " + name2); // a locked member is not offered
        // A locked member's label does nothing on this page, so m_party_proc stays 1; after
        // unlocking, the same label acts.
        Assert.Equal(1, W8World.Get<int>(debug, "m_party_proc"));
        save.Chara_SetPartyLock(2, false);
        Tap("2 : " + name2);
        // Removing character 2 leaves only character 0, so the party count is 1.
        Tap("パーティーから外す");
        Assert.Equal(1, save.Party_GetCount());
        Tap("戻る");
        Tap("戻る");

        Tap("クエスト・実績 デバッグ");
        Tap("クエスト達成状況");
        // Quest state sits in m_quest_by by quest row, with QuestClear as the column checked.
        int clear = (int)SaveDataManager.EQuest.QuestClear;
        Tap("3");
        Assert.Equal(1, save.m_quest_by[3, clear]);
        Tap("全て有効");
        // Enable-all then disable-all must leave every quest's clear column at 0.
        Tap("全部無効");
        for (int i = 0; i < save.m_quest_by.GetLength(0); i++) Assert.Equal(0, save.m_quest_by[i, clear]);
        Tap("戻る");
        Tap("戻る");

        Tap("その他のデータ");
        Tap("お金");
        int gold = save.User_GetGold();
        Tap("+1000");
        // +1000 then -100 nets 900.
        Tap("-100");
        Assert.Equal(gold + 900, save.User_GetGold());
    }

    [Fact]
    public void AudioPageMutesAndPlaysBgmAndSeThroughTheAudioManager()
    {
        OpenOnTitle();
        AudioManager audio = AudioManager.Instance;
        // These are the AudioObject's sources; index 0 is the one checked for BGM.
        AudioSource[] sources = GameObject.FindGameObjectWithTag("AudioObject").GetComponents<AudioSource>();
        Tap("Audio デバッグ");
        // Each mute label shows the state before the press, so pressing the OFF label mutes and
        // the ON label unmutes.
        Tap("BGM ミュート OFF");
        Assert.True(audio.BGM_CheckMute());
        Tap("BGM ミュート ON");
        Assert.False(audio.BGM_CheckMute());
        Tap("SE ミュート OFF");
        Assert.True(audio.SE_CheckMute());
        Tap("SE ミュート ON");

        Tap("BGM再生");
        Tap(AudioName.BGM05);
        // 180 frames let BGM05 start on source 0 before the clip and playing checks.
        W8World.Steps(180);
        Assert.Equal(AudioName.BGM05, sources[0].clip.name);
        Assert.True(sources[0].isPlaying);
        Tap("戻る");
        Tap("SE再生");
        Tap(AudioName.SE05);
        StandIn.Step();
        // SE channels are read from AudioManager's private m_se_source_list, and one must carry
        // SE05's name.
        var channels = W8World.Get<System.Collections.IList>(audio, "m_se_source_list");
        Assert.Contains(channels.Cast<object>(), c => W8World.Get<string>(c, "m_name") == AudioName.SE05);
    }

    [Fact]
    public void BattlePagesSetBuffElementTribeAndStatusOnTheRunningBattleAndEndIt()
    {
        W8World.Started();
        // Registers a loader so that loading the battle scene path instantiates the BattleScene
        // prefab from Resources.
        UnityEngine.SceneManagement.SceneManager.Registry[eUserSceneKind.Battle.GetPath()] =
            () => Object.Instantiate(Resources.Load<GameObject>("Views/Battle/BattleScene"));
        SaveDataManager save = SaveDataManager.Instance;
        save.Private_AllInitialize(false);
        save.Chara_NewEntry(0);
        save.Party_Entry(0, 0, -1);
        // The battle is built from encounter table 0.
        CacheManager.Instance.m_encountTableIndex = 0;
        GameObject.FindGameObjectWithTag(TagName.SingletonObject).AddComponent<DebugManager>();
        StandIn.Step();
        Tap("デバッグ");
        Tap("戦闘デバッグ"); // no battle: the menu stays
        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(eUserSceneKind.Battle.GetPath());
        BattleScene scene = null;
        // Waits up to 600 frames for the scene to exist and its m_turn_state to reach 4, before
        // player 0 and enemy 0 are taken.
        for (int i = 0; i < 600 && (scene == null || W8World.Get<int>(scene, "m_turn_state") != 4); i++)
        {
            StandIn.Step();
            scene = Object.FindObjectOfType<BattleScene>();
        }
        BattleScene.BaseData player = scene.GetPlayerData(0), enemy = scene.GetEnemyData(0);

        Tap("状態効果デバッグ");
        // Poison is given to player 0 by name, then cleared for all players at once.
        Tap(BattleScene.eBuffKind.Poison.GetName());
        Tap("1 : " + player.GetName());
        Assert.True(player.Buff_CheckActive(BattleScene.eBuffKind.Poison));
        Tap("戻る");
        Tap("状態異常を解除");
        Tap("プレイヤー全員");
        Assert.False(player.Buff_CheckActive(BattleScene.eBuffKind.Poison));
        Tap("戻る");
        Tap("戻る");

        Tap("戦闘デバッグ");
        Tap("属性設定");
        // The element button's label is name : current element, so it is built from the enemy's
        // state at that moment.
        Tap(enemy.GetName() + " : " + enemy.Status_GetElement().GetName());
        Tap(BattleScene.eElementKind.Water.GetName());
        Assert.Equal(BattleScene.eElementKind.Water, enemy.Status_GetElement());
        Tap("戻る");
        Tap("種族設定");
        Tap(enemy.Status_GetTribe(1).GetName()); // the enemy's second slot
        Tap(BattleScene.eTribeKind.Angel.GetName());
        Assert.Equal(BattleScene.eTribeKind.Angel, enemy.Status_GetTribe(1));
        Tap("戻る");
        Tap("ステータス設定");
        Tap(player.GetName());
        int max = player.Status_GetHPMax();
        // Row 1 is chosen, then +10 and 50% act on it: with max M = 100, HP max and HP both become
        // 110, then HP becomes 110 / 2 = 55 by integer division.
        Tap("1");
        Tap("+10"); // the HP row: the maximum grows and HP is refilled
        Assert.Equal(max + 10, player.Status_GetHPMax());
        Assert.Equal(max + 10, player.Status_GetHP());
        Tap("50%");
        Assert.Equal((max + 10) / 2, player.Status_GetHP());
        Tap("戻る");
        Tap("戻る");
        Tap("戦闘終了");
        // Ending the battle is waited on for up to 300 frames, until m_turn_state becomes 10.
        for (int i = 0; i < 300 && W8World.Get<int>(scene, "m_turn_state") != 10; i++) StandIn.Step();
        Assert.Equal(10, W8World.Get<int>(scene, "m_turn_state")); // the battle's end turn
    }

    /// A new game from the title, as a player starts it (--debug when asked), to its first map.
    private static void ToFirstMap(bool debug = false)
    {
        W8World.Started(debug);
        TitleScene title = Object.FindObjectOfType<TitleScene>();
        // Waits for the title's m_turn_state 2, touches once, presses new game and accepts the
        // EULA, then waits up to 600 frames for the map scene.
        for (int i = 0; i < 600 && W8World.Get<int>(title, "m_turn_state") != 2; i++) StandIn.Step();
        W8World.Steps(60);
        Input.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Began }); StandIn.Step();
        Input.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Ended }); StandIn.Step();
        Input.SetTouches();
        W8World.Steps(30);
        UIManager.RequestBtnClick(title.transform.Find("CanvasMain/MainGroup/btn_space/newgame").gameObject); W8World.Steps(16);
        UIManager.RequestBtnClick(title.transform.Find("CanvasEula/window/yes").gameObject);
        for (int i = 0; i < 600 && GameHost.OpenScene != eUserSceneKind.Map; i++) StandIn.Step();
        W8World.Steps(120);
    }

    [Fact]
    public void MapPagesSwitchMoveCameraPadViewAndEncounterAndOpenTheEffectPreview()
    {
        ToFirstMap(true);
        GameObject root = GameObject.FindGameObjectWithTag(TagName.SingletonObject);
        DebugManager debug = root.GetComponent<DebugManager>(); // added by the debug start's scene
        Tap("デバッグ");

        CharacterManager chara = CharacterManager.Instance;
        bool eight = chara.GetSelfData().IsMoveDirectionEight;
        bool coll = chara.MainPlayer_GetCtrl().GetIsCollision();
        Tap("プレイヤー移動設定");
        Tap(eight ? "８方向移動" : "３６０度移動"); // the switch goes to the other side and back
        Assert.Equal(!eight, chara.GetSelfData().IsMoveDirectionEight);
        Tap(eight ? "３６０度移動" : "８方向移動");
        Assert.Equal(eight, chara.GetSelfData().IsMoveDirectionEight);
        // The collision label also names the current state, and pressing it flips the state.
        Tap(coll ? "衝突判定 有効" : "衝突判定 無効");
        Assert.Equal(!coll, chara.MainPlayer_GetCtrl().GetIsCollision());
        Tap("戻る");

        Tap("データ表示");
        // Pressing the hidden-state label adds UIViewUsedMemory to the root; the shown-state label
        // removes it a frame later.
        Tap("メモリ 非表示");
        Assert.NotNull(root.GetComponent<UIViewUsedMemory>());
        Tap("メモリ 表示");
        StandIn.Step();
        Assert.Null(root.GetComponent<UIViewUsedMemory>());
        Tap("戻る");

        Tap("フィールドデバッグ");
        Tap("カメラ設定");
        MoveCamera camera = Object.FindObjectOfType<MoveCamera>();
        bool track = camera.TrakingSetting.IsMove;
        Tap(track ? "追尾 有効" : "追尾 無効");
        Assert.Equal(!track, camera.TrakingSetting.IsMove);
        Tap("戻る");
        Tap("パッド設定");
        PadController pad = Object.FindObjectOfType<PadController>();
        bool fixd = pad.GetFiexdMode();
        Tap(fixd ? "位置 固定" : "位置 非固定");
        Assert.Equal(!fixd, pad.GetFiexdMode());
        Tap("戻る");
        LoadDataManager data = LoadDataManager.Instance;
        foreach (int map in new[] { 1, 0 }) // the map page's switch, chosen twice: two maps load
        {
            // Map 1 loads first; the field page is opened again only for map 0, as the map change
            // leaves the field page.
            if (map == 0) Tap("フィールドデバッグ");
            Tap("マップデバッグ");
            Tap("マップ変更");
            Tap(data.m_map_data_s[map, LoadDataManager.MAP_DATA_S_RES]);
            W8World.Steps(120);
            Assert.Equal(data.m_map_data_s[map, LoadDataManager.MAP_DATA_S_RES], CacheManager.Instance.m_mapDataName);
            Assert.Equal(map, CacheManager.Instance.m_mapDataIndex);
        }

        int row = 0; // an encounter zone of the first table, as a map's data places it
        // The zone takes its table number from encounter row 0; the loop then moves row to the
        // last consecutive row sharing that table number.
        new GameObject("zone").AddComponent<EncountController>().SetEncountData(new MapDataEncount { m_encountTableNumber = data.m_encount_i[row, 0] });
        while (data.m_encount_i[row + 1, 0] == data.m_encount_i[0, 0]) row++; // its last row
        Tap("エンカウント デバッグ");
        Tap("エンカウント選択");
        // The index is reset to -1, so the assert shows the choice set it to that row.
        CacheManager.Instance.m_encountTableIndex = -1;
        Tap(data.m_encount_i[row, 0] + " : " + data.m_encount_i[row, 1]);
        Assert.Equal(row, CacheManager.Instance.m_encountTableIndex);
        Tap("戻る");

        Tap("その他のデータ");
        Tap("エフェクトリスト確認");
        Tap("0"); // plays it and opens its page
        Tap("データ調整 非表示");
        float speed = W8World.Get<float>(debug, "m_other_effect_play_scale");
        Tap("加速");
        // One speed-up adds 0.05 to m_other_effect_play_scale, compared to 4 decimal places.
        Assert.Equal(speed + 0.05f, W8World.Get<float>(debug, "m_other_effect_play_scale"), 4);
        Tap("戻る");
        Tap("次のページ"); // back on the list
    }

    private static UnityEngine.UI.Button UguiButton(Transform layer, string label) =>
        layer.GetComponentsInChildren<UnityEngine.UI.Button>().First(b => b.transform.Find("text").GetComponent<UnityEngine.UI.Text>().text == label);

    [Fact]
    public void UguiFlagPageTogglesAnEventFlagAndItsButtonAndPagesWrap()
    {
        W8World.Started(true); // the debug start's scene holds the uGui menu
        EventManager ev = EventManager.Instance;
        DebugController_uGui ctrl = Object.FindObjectOfType<DebugController_uGui>();
        foreach (KeyCode key in new[] { KeyCode.Q, KeyCode.W, KeyCode.V }) Input.SetKey(key, true); // L1 + R1 + triangle
        // The keys are held for two frames to open the menu, then released.
        W8World.Steps(2);
        foreach (KeyCode key in new[] { KeyCode.Q, KeyCode.W, KeyCode.V }) Input.SetKey(key, false);
        StandIn.Step();
        UIManager.RequestBtnClick(UguiButton(ctrl.transform.GetChild(0), "フラグ管理").gameObject);
        StandIn.Step();
        // Choosing the flag page adds a second child layer, and closing returns to one.
        Assert.Equal(2, ctrl.transform.childCount);

        UnityEngine.UI.Button five = UguiButton(ctrl.transform.GetChild(1), "5");
        UIManager.RequestBtnClick(five.gameObject);
        StandIn.Step();
        Assert.True(ev.CheckFlag(5));
        // The button colour tracks the flag: red while it is on, grey once it is off.
        Assert.Equal(new Color(1f, 0f, 0f), five.image.color);
        UIManager.RequestBtnClick(five.gameObject);
        StandIn.Step();
        Assert.False(ev.CheckFlag(5));
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), five.image.color);

        UIManager.RequestBtnClick(UguiButton(ctrl.transform.GetChild(1), "前のページ").gameObject); // page 0 wraps to 9
        StandIn.Step();
        UIManager.RequestBtnClick(UguiButton(ctrl.transform.GetChild(1), "959").gameObject);
        StandIn.Step();
        Assert.True(ev.CheckFlag(959));
        UIManager.RequestBtnClick(UguiButton(ctrl.transform.GetChild(1), "閉じる").gameObject);
        StandIn.Step();
        Assert.Equal(1, ctrl.transform.childCount);
    }

    /// Chosen with the pad, a button acts on its own index in the next Update.
    [Fact]
    public void PadActsOnTheChosenQuestAndGoldStep()
    {
        W8World.Started();
        GameObject.FindGameObjectWithTag(TagName.SingletonObject).AddComponent<DebugManager>();
        StandIn.Step();
        SaveDataManager save = SaveDataManager.Instance;
        int clear = (int)SaveDataManager.EQuest.QuestClear;
        Tap("デバッグ");
        Tap("クエスト・実績 デバッグ"); // a new page: the cursor starts on button 1
        Tap("クエスト達成状況");          // buttons: back, all on, all off, quest 0, quest 1, ...
        // From button 1, three right presses reach button 4, quest 1, so Z sets quest 1 only and
        // its neighbours stay 0.
        TitleMenuTests.Pad(KeyCode.RightArrow, 3);
        TitleMenuTests.Pad(KeyCode.Z);
        Assert.Equal(1, save.m_quest_by[1, clear]);
        Assert.Equal(0, save.m_quest_by[0, clear]);
        Assert.Equal(0, save.m_quest_by[2, clear]);
        Tap("戻る");
        Tap("戻る");

        Tap("その他のデータ");
        Tap("お金");
        int gold = save.User_GetGold();
        // Down moves to the next row and two right presses land on the step that adds 1000.
        TitleMenuTests.Pad(KeyCode.DownArrow); // the next row: the gold line, then the "+" steps
        TitleMenuTests.Pad(KeyCode.RightArrow, 2);
        TitleMenuTests.Pad(KeyCode.Z);
        Assert.Equal(gold + 1000, save.User_GetGold());
    }
}
