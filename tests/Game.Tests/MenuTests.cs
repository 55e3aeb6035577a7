using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The camp menu: opened from the map as the player does, through MenuScene's own turns and its canvases.</summary>
public class MenuTests
{
	//------------------------------------------------------------------ world

	/// <summary>The game started to the title, the Map scene loaded from its prefab with TestTown (or _map), in its main turn.</summary>
	static MapScene StartMap(string _tag, string _map = "TestTown")
	{
		Application.persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "menu-tests-" + _tag + "-" + Guid.NewGuid().ToString("N"));
		GameHost.Start(false);
		Assert.True(GameHost.RunUntilTitle(1000));
		SaveDataManager.Instance.Private_AllInitialize(false);
		UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(eUserSceneKind.Map.GetPath());
		MapScene scene = null;
		for (int i = 0; i < 20 && scene == null; i++)
		{
			StandIn.Step();
			scene = UnityEngine.Object.FindObjectOfType<MapScene>();
		}
		Assert.NotNull(scene);
		StandIn.Step();
		SaveDataManager.Instance.Private_FirstPlaySetting();
		IEnumerator<float> load = scene.Load_MapData(_map, -1, false, false);
		for (int frames = 0; load.MoveNext(); frames++)
		{
			StandIn.Step();
			Assert.True(frames < 600, "the map load stalled");
		}
		for (int i = 0; i < 30; i++) StandIn.Step();
		return scene;
	}

	static object Get(object o, string name)
	{
		for (Type t = o.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
			if (f != null) return f.GetValue(o);
		}
		throw new MissingFieldException(o.GetType().Name, name);
	}

	/// <summary>The map's menu button, then frames until the menu takes input on its top screen.</summary>
	static MenuScene OpenMenu(MapScene _scene)
	{
		_scene.transform.Find("MapUI/CanvasMapUI/Panel/menu_btn").GetComponent<ButtonController>().ButtonProc();
		MenuScene menu = _scene.GetComponent<MenuScene>();
		Assert.True(WaitMain(menu), "the menu did not reach its main turn");
		return menu;
	}

	static bool WaitMain(MenuScene _menu)
	{
		for (int i = 0; i < 200; i++)
		{
			StandIn.Step();
			if (Get(_menu, "exInt") != null && (int)Get(_menu, "m_turn_state") == 2)
			{
				StandIn.Step();   // what the screen sets one frame after it shows
				return true;
			}
		}
		return false;
	}

	/// <summary>The canvas of the screen the menu shows now.</summary>
	static Transform Screen(MenuScene _menu)
	{
		GameObject[] list = (GameObject[])Get(_menu, "m_canvas_list");
		int layer = (int)typeof(MenuScene).GetMethod("GetCanvasLayer", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_menu, new object[] { (int)Get(_menu, "m_menu_state") });
		return list[layer].transform;
	}

	/// <summary>A click on a button of the current screen (its Button calls ButtonProc), then frames for the menu to take it.</summary>
	static void Tap(MenuScene _menu, string _path, int _frames = 3)
	{
		Transform target = Screen(_menu).Find(_path);
		Assert.True(target != null, _path);
		UIManager.RequestBtnClick(target.gameObject);
		for (int i = 0; i < _frames; i++) StandIn.Step();
	}

	static string TagText(string _tag) { return GameObject.FindGameObjectWithTag(_tag).GetComponent<Text>().text; }

	/// <summary>Removes the files written so far, so a test sees what closing the menu writes.</summary>
	static void ClearSaves()
	{
		foreach (string f in Directory.GetFiles(Application.persistentDataPath, "*", SearchOption.AllDirectories)) File.Delete(f);
	}

	static bool MenuOpen(MapScene _scene) { return Get(_scene, "m_menu_ctrl") != null; }

	/// <summary>A key pressed for a frame and let go, _times over.</summary>
	/// <summary>Where the hard-key cursor _cursor of the current screen is: its button's index.</summary>
	static int CursorAt(MenuScene _menu, int _cursor = 0) { return Screen(_menu).GetComponent<HardkeyCursolEntry>().GetCursorNo(_cursor); }

	//------------------------------------------------------------------ camp menu

	[Fact]
	public void CampMenuFromTheMapShowsTimeGoldPlaceAndLevels_BackReturnsToTheMap()
	{
		var log = new List<string>();
		StandIn.LogSink = log.Add;
		MapScene scene = StartMap("top");
		SaveDataManager save = SaveDataManager.Instance;
		save.User_SetGold(1234);
		save.m_user_i[SaveDataManager.USER_PLAY_TIME] = 3725;
		save.Chara_SetActive(1);                                  // Lia has joined, at level 7
		save.m_chara_sh[1, SaveDataManager.CHARA_KIND_SH_LEVEL] = 7;

		MenuScene menu = OpenMenu(scene);
		Assert.True(MenuOpen(scene));
		Assert.Equal(save.User_GetPlayTimeString(3725), TagText("Menu/Top/Time"));
		Assert.Contains("1,234", TagText("Menu/Top/Gold"));
		Assert.Equal(LoadDataManager.Instance.MapText_GetText("TestTown"), TagText("Menu/Top/Place"));
		Assert.NotEqual(string.Empty, TagText("Menu/Top/Place"));
		// Each joined character's level over its camp figure; one not joined (Gard) is hidden.
		Transform charas = GameObject.FindGameObjectWithTag("Menu/Top/CharaDataSpace").transform;
		string level = LocaleTextNames.GetLocaleText(255);
		Assert.Equal(level.Replace("【レベル】", "7"), charas.Find("chara_1/level").GetComponent<Text>().text);
		Assert.Equal(level.Replace("【レベル】", "1"), charas.Find("chara_0/level").GetComponent<Text>().text);
		Assert.False(charas.Find("chara_2").gameObject.activeSelf);

		// Back: the menu closes, the map runs again; nothing changed, so nothing is saved.
		ClearSaves();
		Tap(menu, "Panel_3/BackButton");
		Assert.False(MenuOpen(scene));
		Assert.Equal(1, (int)Get(scene, "m_turn_state"));
		Assert.Empty(Directory.GetFiles(Application.persistentDataPath, "*", SearchOption.AllDirectories));

		// By keys: V opens the menu on Status; the arrows go down and up the column of top buttons and wrap round;
		// Z opens the page under the cursor (items).
		TitleMenuTests.Pad(KeyCode.V);
		Assert.True(WaitMain(menu));
		Assert.Equal(0, CursorAt(menu));
		TitleMenuTests.Pad(KeyCode.DownArrow, 2);
		Assert.Equal(2, CursorAt(menu));
		TitleMenuTests.Pad(KeyCode.UpArrow);
		Assert.Equal(1, CursorAt(menu));
		TitleMenuTests.Pad(KeyCode.UpArrow, 2);
		Assert.Equal(7, CursorAt(menu));
		TitleMenuTests.Pad(KeyCode.DownArrow, 2);
		Assert.Equal(1, CursorAt(menu));
		TitleMenuTests.Pad(KeyCode.Z);
		Assert.True(WaitMain(menu));
		Assert.Equal(6, (int)Get(menu, "m_menu_state"));
		Assert.DoesNotContain(log, l => l.StartsWith("[Exception]") || l.StartsWith("[Error]"));
	}

	[Fact]
	public void OptionsChangedInTheMenuAreAutosavedWhenItCloses()
	{
		var log = new List<string>();
		StandIn.LogSink = log.Add;
		MapScene scene = StartMap("config");
		SaveDataManager save = SaveDataManager.Instance;
		MenuScene menu = OpenMenu(scene);

		// System, then options: the options screen over the top menu.
		Tap(menu, "Panel_1/ButtonSpace/Button_3");
		Assert.True(GameObject.FindGameObjectWithTag("Menu/Top/SystemSelect").activeSelf);
		Tap(menu, "Panel_1/SystemSelect/Config");
		Assert.True(WaitMain(menu));
		var cfg = UnityEngine.Object.FindObjectOfType<ConfigController>();
		for (int i = 0; i < 120 && (bool)Get(cfg, "m_fade_proc"); i++) StandIn.Step();
		// By keys: from the music's mute "on", left to its volume's +10, which Z presses; right past "on" to its "off",
		// down the rows to the input kind's second choice; Z picks it.
		Assert.Equal(0, CursorAt(menu));
		int bgm = save.Sys_GetBgmVolume();
		TitleMenuTests.Pad(KeyCode.LeftArrow);
		Assert.Equal(12, CursorAt(menu));
		TitleMenuTests.Pad(KeyCode.Z);
		Assert.Equal(Math.Min(bgm + 10, 100), save.Sys_GetBgmVolume());
		TitleMenuTests.Pad(KeyCode.RightArrow, 2);
		Assert.Equal(1, CursorAt(menu));
		TitleMenuTests.Pad(KeyCode.DownArrow, 2);
		Assert.Equal(5, CursorAt(menu));
		TitleMenuTests.Pad(KeyCode.Z);
		Assert.Equal(1, save.Sys_GetInputKind());
		Tap(menu, "Panel_BackBtn/BacKButton", 30);
		Assert.True(WaitMain(menu));
		Assert.Equal(0, (int)Get(menu, "m_menu_state"));

		// Back closes the system buttons first, then the menu, which saves the changed data.
		Tap(menu, "Panel_3/BackButton");
		Assert.False(Screen(menu).Find("Panel_1/SystemSelect").gameObject.activeSelf);
		Assert.True(MenuOpen(scene));
		ClearSaves();
		Tap(menu, "Panel_3/BackButton");
		Assert.False(MenuOpen(scene));
		Assert.NotEmpty(Directory.GetFiles(Application.persistentDataPath, "*", SearchOption.AllDirectories));
		Assert.DoesNotContain(log, l => l.StartsWith("[Exception]") || l.StartsWith("[Error]"));
	}

	[Fact]
	public void EscapeIsOfferedOnlyWhenAllowed_YesLeavesTheMenuForTheSavePoint()
	{
		var log = new List<string>();
		StandIn.LogSink = log.Add;
		MapScene scene = StartMap("escape");
		CacheManager cache = CacheManager.Instance;
		Button Escape(MenuScene _menu) { return Screen(_menu).Find("Panel_1/ButtonSpace/Button_5").GetComponent<Button>(); }

		// TestTown is a town: escape, not warp; it can be pressed only with an escape point and while flag 261 is off.
		Assert.True(cache.m_escapeUse);
		cache.m_escapeUse = false;
		MenuScene menu = OpenMenu(scene);
		Assert.True(Screen(menu).Find("Panel_1/ButtonSpace/Button_5/escape").gameObject.activeSelf);
		Assert.Equal(LocaleTextNames.GetLocaleText(LocaleTextNames.MENU_TOP_BTN_ESCAPE_ID), Screen(menu).Find("Panel_1/ButtonSpace/Button_5/escape").GetComponent<Text>().text);
		Assert.False(Screen(menu).Find("Panel_1/ButtonSpace/Button_5/warp").gameObject.activeSelf);
		Assert.False(Escape(menu).interactable);
		Tap(menu, "Panel_3/BackButton");
		cache.m_escapeUse = true;
		EventManager.Instance.ms_EV_EF_ON(261);
		menu = OpenMenu(scene);
		Assert.False(Escape(menu).interactable);
		Tap(menu, "Panel_3/BackButton");
		EventManager.Instance.ms_EV_EF_OFF(261);
		menu = OpenMenu(scene);
		Assert.True(Escape(menu).interactable);

		// Asked first (No keeps the menu), Yes closes the menu and loads the escape point: the grassland, a field map.
		Tap(menu, "Panel_1/ButtonSpace/Button_5");
		Assert.True(Screen(menu).Find("escape_space").gameObject.activeSelf);
		Tap(menu, "escape_space/window/no");
		Assert.False(Screen(menu).Find("escape_space").gameObject.activeSelf);
		Tap(menu, "Panel_1/ButtonSpace/Button_5");
		Tap(menu, "escape_space/window/yes");
		Assert.False(MenuOpen(scene));
		Assert.True((bool)Get(scene, "m_load_proc"));
		Assert.True(WaitMapLoaded(scene), "the escape point did not load");
		Assert.Equal("F01_草原", cache.m_mapDataName);
		Assert.Equal(MapDataObject.eMapType.Field, cache.m_mapType);
		Assert.DoesNotContain(log, l => l.StartsWith("[Exception]") || l.StartsWith("[Error]"));
	}

	[Fact]
	public void StatusPageShowsTheCharactersValues_EquipmentChangeShowsBeforeAndAfterAndEquips()
	{
		var log = new List<string>();
		StandIn.LogSink = log.Add;
		MapScene scene = StartMap("chara");
		SaveDataManager save = SaveDataManager.Instance;
		LoadDataManager data = LoadDataManager.Instance;
		int own = save.Item_GetID(SaveDataManager.ITEM_KIND_WEAPON, save.m_chara_sh[0, SaveDataManager.CHARA_KIND_SH_WEAPON]);
		int row_no = 0;   // another weapon Allen can wear
		while (!data.m_equip_user[0][row_no][0] || data.m_equip_i[0][row_no][0] == own) row_no++;
		int sword = save.Item_NewAdd(SaveDataManager.ITEM_KIND_WEAPON, data.m_equip_i[0][row_no][0]);
		MenuScene menu = OpenMenu(scene);

		// Status: Allen's own values, nothing changed by equipment.
		Tap(menu, "Panel_1/ButtonSpace/Button_0");
		Assert.True(WaitMain(menu));
		Assert.Equal(1, (int)Get(menu, "m_menu_state"));
		Transform page = Screen(menu).Find("Panel_2/PageStatus");
		Assert.Equal(LoadDataManager.Instance.m_chara_s[0, 0], page.Find("name_bg/name").GetComponent<Text>().text);
		Assert.Equal(save.Chara_GetHPAtMenu(0, true, -1, -1, -1, false, -1).ToString(), page.Find("hp").GetComponent<Text>().text);
		Assert.Equal(save.Chara_GetAttackAtMenu(0, true, -1, -1, -1, false, -1).ToString(), page.Find("attack").GetComponent<Text>().text);
		int bonus = save.Chara_GetAttackAtMenu(0, true, -1, -1, -1, false, -1) - save.Chara_GetAttackAtMenu(0, false, -1, -1, -1, false, -1);
		Assert.Equal(LocaleTextNames.GetLocaleText(288).Replace("【上昇値】", bonus.ToString()), page.Find("attack_change").GetComponent<Text>().text);
		Assert.Equal("1/3", TagText("Menu/Char/PageCount"));

		// Equipment change, weapon slot: the list of weapons, the sword's attack before and after.
		int before = save.Chara_GetAttackAtMenu(0, true, -1, -1, -1);
		int after = save.Chara_GetAttackAtMenu(0, true, sword, -1, -1);
		Assert.NotEqual(before, after);
		Tap(menu, "Panel_2/ChangeButton");
		Assert.True(Screen(menu).Find("Panel_2/EquipButtonSpace").gameObject.activeSelf);   // the slot choice's decide and back
		Tap(menu, "Panel_2/ValueWindowButton/EquipButton_0");   // the weapon slot, selected first: one tap opens it
		Assert.True(WaitMain(menu));
		Assert.Equal(3, (int)Get(menu, "m_menu_state"));
		Transform attack = Screen(menu).Find("StatusWindow/StatusSpace/status_4");
		Assert.Equal(before.ToString(), attack.Find("prev").GetComponent<Text>().text);
		Transform content = GameObject.FindGameObjectWithTag("Menu/Equip/ListContent").transform;
		ButtonScrollList row = null;
		foreach (ButtonScrollList r in content.GetComponentsInChildren<ButtonScrollList>())
			if (r.gameObject.activeInHierarchy && r.transform.Find("Name").GetComponent<Text>().text == save.Item_GetName(SaveDataManager.ITEM_KIND_WEAPON, sword)) row = r;
		Assert.NotNull(row);
		UIManager.RequestBtnClick(row.gameObject);
		for (int i = 0; i < 3; i++) StandIn.Step();
		Assert.Equal(after.ToString(), attack.Find("after").GetComponent<Text>().text);
		Assert.Equal(after > before ? Color.red : Color.blue, attack.Find("after").GetComponent<Text>().color);   // a rise red, a fall blue (the battle's status fonts)
		Assert.NotEqual(sword, save.m_chara_sh[0, SaveDataManager.CHARA_KIND_SH_WEAPON]);

		// The second tap equips it and goes back to the character's equipment page, which shows it.
		UIManager.RequestBtnClick(row.gameObject);
		Assert.True(WaitMain(menu));
		Assert.Equal(1, (int)Get(menu, "m_menu_state"));
		Assert.Equal(sword, save.m_chara_sh[0, SaveDataManager.CHARA_KIND_SH_WEAPON]);
		Assert.Equal(save.Item_GetName(SaveDataManager.ITEM_KIND_WEAPON, sword), Screen(menu).Find("Panel_2/PageEquip/space_1/equip_icon/name").GetComponent<Text>().text);
		Tap(menu, "Panel_3/BacKButton");                          // leaves the slot choice
		Assert.True(Screen(menu).Find("Panel_2/DefaultButtonSpace").gameObject.activeSelf);
		Assert.False(Screen(menu).Find("Panel_2/EquipButtonSpace").gameObject.activeSelf);
		Tap(menu, "Panel_3/BacKButton");
		Assert.True(WaitMain(menu));
		Assert.Equal(0, (int)Get(menu, "m_menu_state"));
		Assert.DoesNotContain(log, l => l.StartsWith("[Exception]") || l.StartsWith("[Error]"));
	}

	[Fact]
	public void ClearedQuestRewardIsRefusedWhileTheBagIsFull_ThenClaimedAndMovesToTheRewardedTab()
	{
		var log = new List<string>();
		StandIn.LogSink = log.Add;
		MapScene scene = StartMap("quest");
		SaveDataManager save = SaveDataManager.Instance;
		LoadDataManager data = LoadDataManager.Instance;
		int q = 0, slot = 0;   // a quest with a weapon among its rewards
		while (!(data.m_quset_reward[q, slot, 0] == 1 && data.m_quset_reward[q, slot, 1] < 100))
			if (++slot == 3) { slot = 0; q++; }
		int weapon = data.m_quset_reward[q, slot, 1];
		int gold = save.User_GetGold();
		save.Quest_SetReleaseActive(q, true);
		save.Quest_SetClearActive(q, true);
		var kept = new List<int>();
		while (save.Item_CheckEquipFreeSpace(0, 1)) kept.Add(save.Item_NewAdd(0, 1, 1, true));
		MenuScene menu = OpenMenu(scene);

		Tap(menu, "Panel_1/ButtonSpace/Button_4");
		Assert.True(WaitMain(menu));
		Assert.Equal(7, (int)Get(menu, "m_menu_state"));
		for (int n = 3; n < SaveDataManager.QUEST_LENGTH; n++)                   // the rows that hold no quest stay shut
			Assert.Equal(0, save.m_quest_by[n, SaveDataManager.QUEST_KIND_BY_RELEASE] + save.m_quest_by[n, SaveDataManager.QUEST_KIND_BY_CLEAR]);
		Assert.False(Screen(menu).Find("Panel_2/GetButton").gameObject.activeSelf);          // the claim button is on the cleared tab only
		RectTransform right = (RectTransform)Screen(menu).Find("Panel_1/DataListSpace/ArrowSpace/Right");
		var places = new HashSet<Vector2>();
		for (int i = 0; i < 12; i++) { StandIn.Step(); places.Add(right.anchoredPosition); }
		Assert.True(places.Count > 3);                                          // the tab arrows bob
		Tap(menu, "Panel_1/DataListSpace/ArrowSpace/Right", 30);               // to the cleared tab
		Assert.Equal(1, (int)Get(menu, "m_quest_tab_kind"));
		Assert.Equal(data.Quest_GetName(q), Screen(menu).Find("Panel_1/ViewSpace/Title").GetComponent<Text>().text);
		ButtonScrollList qrow = Array.Find(GameObject.FindGameObjectWithTag("Menu/Quest/ListContent").GetComponentsInChildren<ButtonScrollList>(),
			r => r.gameObject.activeInHierarchy && r.SelectIndex == q);
		Assert.Equal(90 % 8 * 0.125f, qrow.transform.Find("quest_icon").GetComponent<RawImage>().uvRect.x);   // an enemy quest: the enemy icon, cell 90
		int now = 0, target = 0;
		save.Quest_CheckClearProgress(q, ref now, ref target);
		Assert.Equal(LocaleTextNames.GetLocaleText(289).Replace("【現在の経験値】", Math.Max(now, 0).ToString()).Replace("【必要経験値】", Math.Max(target, 1).ToString()),
			Screen(menu).Find("Panel_1/ViewSpace/quest_data/flag_title/flag_text/gauge_bg/frame/text").GetComponent<Text>().text);

		// The weapon bag is full: refused with the notice, nothing is given.
		Tap(menu, "Panel_2/GetButton");
		Assert.True(Screen(menu).Find("check_space").gameObject.activeSelf);
		Assert.Equal(0, save.m_quest_by[q, SaveDataManager.QUEST_KIND_BY_REWARD]);
		Assert.Equal(gold, save.User_GetGold());
		Tap(menu, "check_space/window/ok");
		Assert.False(Screen(menu).Find("check_space").gameObject.activeSelf);

		// Room made, Z claims: the reward window shows, the weapon is in the bag and the quest is on the rewarded tab.
		save.Item_Release(0, kept[kept.Count - 1]);
		TitleMenuTests.Pad(KeyCode.Z);
		StandIn.Step();
		Assert.True(Screen(menu).Find("GetWindow").gameObject.activeSelf);
		Assert.Equal(1, save.m_quest_by[q, SaveDataManager.QUEST_KIND_BY_REWARD]);
		Assert.Equal(weapon, save.Item_GetID(0, kept[kept.Count - 1]));
		Assert.NotEqual(gold, save.User_GetGold());
		Tap(menu, "GetWindow/Window/close");
		Assert.False(Screen(menu).Find("GetWindow").gameObject.activeSelf);
		Assert.Equal(QuestScrollList.GetListEmptyWhenText(1), Screen(menu).Find("Panel_1/ViewSpace/Title").GetComponent<Text>().text);   // off the cleared tab: no second claim
		Assert.False(Screen(menu).Find("Panel_2/GetButton").gameObject.activeSelf);                     // nor a claim button over the empty tab
		Tap(menu, "Panel_1/DataListSpace/ArrowSpace/Right", 30);
		Assert.Equal(2, (int)Get(menu, "m_quest_tab_kind"));
		Assert.Equal(data.Quest_GetName(q), Screen(menu).Find("Panel_1/ViewSpace/Title").GetComponent<Text>().text);
		Tap(menu, "Panel_BackBtn/BackButton");
		Assert.True(WaitMain(menu));
		Assert.Equal(0, (int)Get(menu, "m_menu_state"));
		Assert.DoesNotContain(log, l => l.StartsWith("[Exception]") || l.StartsWith("[Error]"));
	}

	//------------------------------------------------------------------ camp menu: party, save/load, help, warp

	static bool WaitMapLoaded(MapScene _scene)
	{
		for (int i = 0; i < 900; i++)
		{
			StandIn.Step();
			if (!(bool)Get(_scene, "m_load_proc")) return true;
		}
		return false;
	}

	[Fact]
	public void PartyFormationAssignsSwapsAndRemoves_RefusesLockedLastAndOtherLayoutMembers_ClosedWhileFlag279IsOn()
	{
		var log = new List<string>();
		StandIn.LogSink = log.Add;
		MapScene scene = StartMap("party");
		SaveDataManager save = SaveDataManager.Instance;
		string allen = LoadDataManager.Instance.m_chara_s[0, 0], lia = LoadDataManager.Instance.m_chara_s[1, 0];
		save.Chara_NewEntry(1);                                   // Lia has joined, outside the party
		save.Chara_SetActive(1);
		int[] Party() { return new[] { save.Party_GetID(0, -1), save.Party_GetID(1, -1), save.Party_GetID(2, -1), save.Party_GetID(3, -1) }; }

		// While flag 279 is on the party screen is refused with the notice.
		EventManager.Instance.ms_EV_EF_ON(279);
		MenuScene menu = OpenMenu(scene);
		Tap(menu, "Panel_1/ButtonSpace/Button_2");
		Assert.True(Screen(menu).Find("check_space").gameObject.activeSelf);
		Assert.Equal(LocaleTextNames.GetLocaleText(455), Screen(menu).Find("check_space/window/text").GetComponent<Text>().text);
		Tap(menu, "check_space/window/yes");
		Assert.False(Screen(menu).Find("check_space").gameObject.activeSelf);
		Assert.Equal(0, (int)Get(menu, "m_menu_state"));
		EventManager.Instance.ms_EV_EF_OFF(279);

		Tap(menu, "Panel_1/ButtonSpace/Button_2");
		Assert.True(WaitMain(menu));
		Assert.Equal(9, (int)Get(menu, "m_menu_state"));
		Transform main = Screen(menu).Find("MainSpace/window/CharacterSpace");
		string Name(int _slot) { return main.Find("chara_" + _slot + "/name").GetComponent<Text>().text; }
		void Main(int _slot, int _frames = 3) { Tap(menu, "MainSpace/window/ButtonSpace/chara_" + _slot, _frames); }
		void Backup(int _slot, int _frames = 3) { Tap(menu, "BackupSpace/window/ButtonSpace/chara_" + _slot, _frames); }
		string Dialog() { return Screen(menu).Find("CheckSpace").gameObject.activeSelf ? Screen(menu).Find("CheckSpace/window/text").GetComponent<Text>().text : null; }
		Assert.Equal(allen, Name(1));
		Assert.Equal(LocaleTextNames.GetLocaleText(74), Name(2));

		// Assign: the empty second slot, chosen twice, opens the backup row; Lia, chosen twice, fills it.
		Main(2); Main(2, 30);
		Backup(2); Backup(2, 30);
		Assert.Equal(new[] { 0, 1, -1, -1 }, Party());
		Assert.Equal(lia, Name(2));

		// A member locked in the party can't be changed.
		save.Chara_SetPartyLock(0);
		Main(1); Main(1, 30);
		Assert.Equal(LocaleTextNames.GetLocaleText(80).Replace("【キャラクター名】", allen), Dialog());
		Tap(menu, "CheckSpace/window/single/ok");
		Assert.Null(Dialog());
		save.Chara_SetPartyLock(0, false);

		// Swap: Allen's slot, then Lia (already in slot 2): the two change places.
		Main(1, 30);
		Backup(2, 30);
		Assert.Equal(new[] { 1, 0, -1, -1 }, Party());
		Assert.Equal(lia, Name(1));
		Assert.Equal(allen, Name(2));

		// Remove: Lia's slot, then Lia herself: the slot empties.
		Main(1, 30);
		Backup(2, 30);
		Assert.Equal(new[] { -1, 0, -1, -1 }, Party());
		Assert.Equal(LocaleTextNames.GetLocaleText(74), Name(1));

		// The last member can't be removed.
		Main(2); Main(2, 30);
		Backup(1); Backup(1, 30);
		Assert.Equal(LocaleTextNames.GetLocaleText(81).Replace("【キャラクター名】", allen), Dialog());
		Tap(menu, "CheckSpace/window/single/ok");
		Assert.Equal(new[] { -1, 0, -1, -1 }, Party());

		// Back leaves the backup row, then the screen; closing the menu saves the changed party.
		Tap(menu, "BackSpace/BacKButton", 30);
		Tap(menu, "BackSpace/BacKButton");
		Assert.True(WaitMain(menu));
		Assert.Equal(0, (int)Get(menu, "m_menu_state"));
		ClearSaves();
		Tap(menu, "Panel_3/BackButton");
		Assert.False(MenuOpen(scene));
		Assert.NotEmpty(Directory.GetFiles(Application.persistentDataPath, "*", SearchOption.AllDirectories));

		// Layout A, edited on the map as an event does: Lia, set in layout B, is refused there.
		save.Party_TempInitialize(SaveDataManager.PARTY_KIND_SH_ID_TEMP_B, 1);
		scene.PartyEdit_SetEnable(SaveDataManager.PARTY_KIND_SH_ID_TEMP_A);
		Transform edit = UnityEngine.Object.FindObjectOfType<PartyUIController>().transform;
		void Edit(string _path, int _frames = 3)
		{
			UIManager.RequestBtnClick(edit.Find(_path).gameObject);
			for (int i = 0; i < _frames; i++) { Assert.True(scene.PartyEdit_MainProc()); StandIn.Step(); }
		}
		Assert.Equal(LocaleTextNames.GetLocaleText(72), edit.Find("BackupSpace/window/CharacterSpace/chara_2/header/text").GetComponent<Text>().text);
		StandIn.Step();                                           // its buttons start
		Edit("MainSpace/window/ButtonSpace/chara_1", 30);
		Edit("BackupSpace/window/ButtonSpace/chara_2");
		Edit("BackupSpace/window/ButtonSpace/chara_2");
		Assert.Equal(LocaleTextNames.GetLocaleText(80).Replace("【キャラクター名】", lia), edit.Find("CheckSpace/window/text").GetComponent<Text>().text);
		Assert.Equal(-1, save.Party_GetID(0, SaveDataManager.PARTY_KIND_SH_ID_TEMP_A));
		Assert.DoesNotContain(log, l => l.StartsWith("[Exception]") || l.StartsWith("[Error]"));
	}

	[Fact]
	public void SaveFromTheMenuToAnEmptySlot_LoadItBackFromTheMenuRestoresItOnTheMap()
	{
		var log = new List<string>();
		StandIn.LogSink = log.Add;
		MapScene scene = StartMap("save");
		SaveDataManager save = SaveDataManager.Instance;
		save.User_SetGold(4321);
		MenuScene menu = OpenMenu(scene);
		const string SLOT = "Canvas/ScrollView/Content/Slot_2";

		// System, save: slot 2 is empty; chosen twice it asks, yes writes it and the slot shows it.
		Tap(menu, "Panel_1/ButtonSpace/Button_3");
		Tap(menu, "Panel_1/SystemSelect/Save");
		Assert.True(WaitMain(menu));
		Assert.Equal(8, (int)Get(menu, "m_menu_state"));
		Assert.Equal(LocaleTextNames.GetLocaleText(239), Screen(menu).Find("Canvas/HeaderSpace/Text").GetComponent<Text>().text);
		Assert.Equal(string.Empty, Screen(menu).Find(SLOT + "/ValueSpace/GoldIcon/Value").GetComponent<Text>().text);
		Tap(menu, SLOT);
		Tap(menu, SLOT);
		Assert.True(Screen(menu).Find("Canvas/CheckSpace/Panel_2/dialog_space/Window/save_space").gameObject.activeSelf);
		Tap(menu, "Canvas/CheckSpace/Panel_2/dialog_space/Window/save_space/yes");
		Assert.Contains("4,321", Screen(menu).Find(SLOT + "/ValueSpace/GoldIcon/Value").GetComponent<Text>().text);
		Tap(menu, "Canvas/Panel_3/BacKButton");
		Assert.True(WaitMain(menu));
		Assert.Equal(0, (int)Get(menu, "m_menu_state"));

		// System, load: slot 2, chosen twice, asks; yes closes the menu, the slot is read and the map loads from it.
		save.User_SetGold(5);
		Tap(menu, "Panel_1/ButtonSpace/Button_3");
		Tap(menu, "Panel_1/SystemSelect/Load");
		Assert.True(WaitMain(menu));
		Assert.Equal(LocaleTextNames.GetLocaleText(240), Screen(menu).Find("Canvas/HeaderSpace/Text").GetComponent<Text>().text);
		Tap(menu, SLOT);
		Tap(menu, SLOT);
		Assert.True(Screen(menu).Find("Canvas/CheckSpace/Panel_2/slot_space").gameObject.activeSelf);
		Tap(menu, "Canvas/CheckSpace/Panel_2/slot_space/ButtonSpace/overwrite");
		Assert.False(MenuOpen(scene));
		Assert.Equal(4321, save.User_GetGold());
		Assert.True(WaitMapLoaded(scene), "the map did not load from the slot");
		Assert.Equal(1, CacheManager.Instance.m_mapDataIndex);
		Assert.DoesNotContain(log, l => l.StartsWith("[Exception]") || l.StartsWith("[Error]"));
	}

	[Fact]
	public void HelpListOpensTheChosenPageWithItsTitleAndText_BackReturnsToTheListThenTheTop()
	{
		var log = new List<string>();
		StandIn.LogSink = log.Add;
		MapScene scene = StartMap("help");
		MenuScene menu = OpenMenu(scene);
		Tap(menu, "Panel_1/ButtonSpace/Button_6");
		Assert.True(WaitMain(menu));
		Assert.Equal(11, (int)Get(menu, "m_menu_state"));
		const string LIST = "window/sel_space/scroll_view/content/";
		string Squeeze(string _s) { return string.Concat(_s.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)); }
		string Page() { return Squeeze(Screen(menu).Find("window/main_space/scroll_view/content").GetComponentInChildren<Text>().text); }

		// Status help, by keys: the arrows down the list only select it; Z shows its page with its title and text.
		TitleMenuTests.Pad(KeyCode.DownArrow, 3);
		Assert.Equal(3, CursorAt(menu));
		Assert.False(Screen(menu).Find("window/main_space").gameObject.activeSelf);
		TitleMenuTests.Pad(KeyCode.Z);
		Assert.True(Screen(menu).Find("window/main_space").gameObject.activeSelf);
		Assert.False(Screen(menu).Find("window/sel_space").gameObject.activeSelf);
		Assert.Equal(LocaleTextNames.GetLocaleText(166), Screen(menu).Find("window/main_space/title").GetComponent<Text>().text);
		Assert.Equal(Squeeze(LocaleTextNames.GetLocaleText(167)), Page());

		// Back to the list; the menu help page has the additional content text put into its own.
		Tap(menu, "back_space/back_btn");
		Assert.True(Screen(menu).Find("window/sel_space").gameObject.activeSelf);
		Tap(menu, LIST + "btn_2");
		Tap(menu, LIST + "btn_2");
		Assert.Equal(LocaleTextNames.GetLocaleText(454), Screen(menu).Find("window/main_space/title").GetComponent<Text>().text);
		Assert.Equal(Squeeze(LocaleTextNames.GetLocaleText(165).Replace("【追加コンテンツ置換】", LocaleTextNames.GetLocaleText(546))), Page());
		Assert.Equal(1, Screen(menu).Find("window/main_space/scroll_view/content").childCount);

		Tap(menu, "back_space/back_btn");
		Tap(menu, "back_space/back_btn");
		Assert.True(WaitMain(menu));
		Assert.Equal(0, (int)Get(menu, "m_menu_state"));
		Assert.DoesNotContain(log, l => l.StartsWith("[Exception]") || l.StartsWith("[Error]"));
	}

	[Fact]
	public void WarpOnTheFieldListsTheOpenedWarps_TheChosenOneConfirmedLoadsItsMap()
	{
		var log = new List<string>();
		StandIn.LogSink = log.Add;
		MapScene scene = StartMap("warp", "F01_草原");                       // the grassland, a field map
		EventManager ev = EventManager.Instance;
		LoadDataManager data = LoadDataManager.Instance;
		ev.ms_EV_EF_ON(874);                                                // the warp tutorial was seen
		ev.ms_EV_EF_ON(20);                                                 // E00's start event was gone through
		Button Warp(MenuScene _menu) { return Screen(_menu).Find("Panel_1/ButtonSpace/Button_5").GetComponent<Button>(); }

		// On the field the button warps; it can't be pressed while flag 262 is on (as at the first play).
		MenuScene menu = OpenMenu(scene);
		Assert.True(Screen(menu).Find("Panel_1/ButtonSpace/Button_5/warp").gameObject.activeSelf);
		Assert.False(Screen(menu).Find("Panel_1/ButtonSpace/Button_5/escape").gameObject.activeSelf);
		Assert.False(Warp(menu).interactable);
		Tap(menu, "Panel_3/BackButton");

		// Warps 0 and 1 opened (their flags off): the list shows them, in sort order.
		ev.ms_EV_EF_OFF(262);
		ev.ms_EV_EF_OFF(data.m_warp_i[0, LoadDataManager.WARP_I_FLAG]);
		ev.ms_EV_EF_OFF(data.m_warp_i[1, LoadDataManager.WARP_I_FLAG]);
		menu = OpenMenu(scene);
		Assert.True(Warp(menu).interactable);
		Tap(menu, "Panel_1/ButtonSpace/Button_5");
		Assert.True(Screen(menu).Find("warp_space/warp_window").gameObject.activeSelf);
		var rows = new List<ButtonScrollList>();
		foreach (ButtonScrollList r in Screen(menu).Find("warp_space/warp_window/Scroll View/Content").GetComponentsInChildren<ButtonScrollList>())
			if (r.gameObject.activeInHierarchy) rows.Add(r);
		Assert.Equal(new[] { data.m_warp_text[0], data.m_warp_text[1] }, rows.ConvertAll(r => r.transform.Find("text").GetComponent<Text>().text));
		void Row(int _warp) { UIManager.RequestBtnClick(rows.Find(r => r.SelectIndex == _warp).gameObject); for (int i = 0; i < 3; i++) StandIn.Step(); }

		// The first is selected: another one only moves the choice; chosen again it asks (No goes back to the list).
		Row(1);
		Assert.False(Screen(menu).Find("warp_space/check_window").gameObject.activeSelf);
		Row(1);
		Assert.True(Screen(menu).Find("warp_space/check_window").gameObject.activeSelf);
		Assert.Equal(LocaleTextNames.GetLocaleText(430).Replace("【マップ名】", data.m_warp_text[1]),
			Screen(menu).Find("warp_space/check_window/text").GetComponent<Text>().text);
		Tap(menu, "warp_space/check_window/no");
		Assert.True(Screen(menu).Find("warp_space/warp_window").gameObject.activeSelf);

		// Back to the first, confirmed: the menu closes and its map loads.
		Row(0);
		Row(0);
		Tap(menu, "warp_space/check_window/yes");
		Assert.False(MenuOpen(scene));
		Assert.True(WaitMapLoaded(scene), "the warp's map did not load");
		Assert.Equal(data.m_warp_i[0, LoadDataManager.WARP_I_MAP_ID], CacheManager.Instance.m_mapDataIndex);
		Assert.Equal("E00_闇の霊廟_聖櫃の間", CacheManager.Instance.m_mapDataName);

		// The mausoleum (a dungeon) offers escape while flag 261 is off: Yes loads its escape point, Test Town.
		for (int i = 0; i < 60; i++) StandIn.Step();
		ev.ms_EV_EF_OFF(261);
		menu = OpenMenu(scene);
		Assert.True(Screen(menu).Find("Panel_1/ButtonSpace/Button_5/escape").gameObject.activeSelf);
		Tap(menu, "Panel_1/ButtonSpace/Button_5");
		Tap(menu, "escape_space/window/yes");
		Assert.True(WaitMapLoaded(scene), "the escape point did not load");
		Assert.Equal("TestTown", CacheManager.Instance.m_mapDataName);
		Assert.DoesNotContain(log, l => l.StartsWith("[Exception]") || l.StartsWith("[Error]"));
	}

	//------------------------------------------------------------------ camp menu: strengthen, items, skills

	/// <summary>The list row of the current screen that stands for _select (a save slot, a skill or passive number).</summary>
	static ButtonScrollList Row(MenuScene _menu, int _select)
	{
		foreach (ButtonScrollList r in Screen(_menu).GetComponentsInChildren<ButtonScrollList>())
			if (r.gameObject.activeInHierarchy && r.SelectIndex == _select) return r;
		return null;
	}

	static void TapRow(MenuScene _menu, int _select)
	{
		UIManager.RequestBtnClick(Row(_menu, _select).gameObject);
		for (int i = 0; i < 3; i++) StandIn.Step();
	}

	static string TextAt(MenuScene _menu, string _path) { return Screen(_menu).Find(_path).GetComponent<Text>().text; }
	static bool Shown(MenuScene _menu, string _path) { return Screen(_menu).Find(_path).gameObject.activeSelf; }

	/// <summary>The first-visit hint: its OK opens after a short wait.</summary>
	static void CloseTutorial(MenuScene _menu)
	{
		Assert.True(Shown(_menu, "tutorial"));
		StandIn.Step(2f);
		StandIn.Step();
		Tap(_menu, "tutorial/window/ok");
		Assert.False(Shown(_menu, "tutorial"));
	}

	[Fact]
	public void StrengthenTakesTheCostFromTheGold_RefusedWhenShort_AtLevelFiveItLeavesTheList()
	{
		var log = new List<string>();
		StandIn.LogSink = log.Add;
		MapScene scene = StartMap("strength");
		SaveDataManager save = SaveDataManager.Instance;
		LoadDataManager data = LoadDataManager.Instance;
		int sword = save.m_chara_sh[0, SaveDataManager.CHARA_KIND_SH_WEAPON];
		int row_no = save.Item_GetDataListIndex(SaveDataManager.ITEM_KIND_WEAPON, sword);
		int cost = data.Equip_GetNeedStrengthGold(0, row_no, 0);
		save.User_SetGold(cost - 1);
		MenuScene menu = OpenMenu(scene);

		// Status, then strengthen: Allen's sword first in the weapons list, its cost and the gold owned.
		Tap(menu, "Panel_1/ButtonSpace/Button_0");
		Assert.True(WaitMain(menu));
		Tap(menu, "Panel_2/DefaultButtonSpace/StrengthButton");
		Assert.True(WaitMain(menu));
		Assert.Equal(2, (int)Get(menu, "m_menu_state"));
		CloseTutorial(menu);
		string gold = LocaleTextNames.GetLocaleText(423);
		Assert.Equal(gold.Replace("【金額】", Util.ConvertSeparator_1000(cost)), TextAt(menu, "TopSpace/Panel_2/ViewSpace/equip_space/cost_space/cost_gold"));
		Assert.Equal(gold.Replace("【金額】", Util.ConvertSeparator_1000(cost - 1)), TextAt(menu, "TopSpace/Panel_2/ViewSpace/equip_space/cost_space/have_gold"));

		// One gold short: the check shows now and next, yes is refused with the notice, nothing changes.
		TapRow(menu, sword);
		Assert.True(Shown(menu, "AlreadySpace"));
		Assert.Equal(save.Item_GetName(0, sword, row_no, true), TextAt(menu, "AlreadySpace/Panel_3/DiscriptionWindow/NextSpace/equip_icon/name"));
		Tap(menu, "AlreadySpace/Panel_3/yes");
		Assert.True(Shown(menu, "CheckWindow"));
		Assert.Equal(cost - 1, save.User_GetGold());
		Assert.Equal(-1, save.Item_GetStrengthLevel(0, sword));
		Tap(menu, "CheckWindow/window/ok");
		Tap(menu, "AlreadySpace/Panel_3/no");
		Assert.True(Shown(menu, "TopSpace"));

		// Just the cost is enough: it is taken, level 1, the result, and the list row shows the new name.
		save.User_SetGold(cost);
		TapRow(menu, sword);
		Tap(menu, "AlreadySpace/Panel_3/yes");
		Assert.True(Shown(menu, "ResultSpace"));
		Assert.Equal(0, save.User_GetGold());
		Assert.Equal(1, save.Item_GetStrengthLevel(0, sword));
		TitleMenuTests.Pad(KeyCode.DownArrow);                                                 // the first arrow finds the result's OK; Z presses it
		TitleMenuTests.Pad(KeyCode.Z);
		for (int i = 0; i < 20; i++) StandIn.Step();
		Assert.False(Shown(menu, "ResultSpace"));
		Assert.Equal(save.Item_GetName(0, sword), Row(menu, sword).transform.Find("Name").GetComponent<Text>().text);

		// From level 4 to 5 costs the fifth step; at 5 the sword is no longer offered.
		save.Item_AddStrengthLevel(0, sword, 3);
		save.User_SetGold(100000);
		TapRow(menu, sword);
		Tap(menu, "AlreadySpace/Panel_3/yes");
		Assert.Equal(5, save.Item_GetStrengthLevel(0, sword));
		Assert.Equal(100000 - data.Equip_GetNeedStrengthGold(0, row_no, 4), save.User_GetGold());
		Tap(menu, "ResultSpace/Panel_4/OK");
		Assert.Null(Row(menu, sword));

		// The rings' tab (weapons wrap left to it): a worn ring's first step costs its gold and raises the HP it gives.
		int ring = save.Item_NewAdd(SaveDataManager.ITEM_KIND_RING, data.m_equip_i[2][0][0]);
		save.Chara_SetEquip(0, SaveDataManager.CHARA_KIND_SH_RING, ring);
		int hp = save.Chara_GetHPAtMenu(0, true), gold_now = save.User_GetGold();
		Tap(menu, "TopSpace/Panel_1/DataListSpace/ArrowSpace/Left", 30);
		TapRow(menu, ring);
		Tap(menu, "AlreadySpace/Panel_3/yes");
		Assert.Equal(1, save.Item_GetStrengthLevel(2, ring));
		Assert.Equal(gold_now - data.Equip_GetNeedStrengthGold(2, 0, 0), save.User_GetGold());
		Assert.True(save.User_GetGold() < gold_now && save.Chara_GetHPAtMenu(0, true) > hp);
		Tap(menu, "ResultSpace/Panel_4/OK");
		Tap(menu, "Panel_BackBtn/BackButton");
		Assert.True(WaitMain(menu));
		Assert.Equal(1, (int)Get(menu, "m_menu_state"));
		Assert.DoesNotContain(log, l => l.StartsWith("[Exception]") || l.StartsWith("[Error]"));
	}

	[Fact]
	public void ItemsSortEquippedFirst_DiscardRefusedWhileEquipped_EquipOnACharacter_MaterialBonusList()
	{
		var log = new List<string>();
		StandIn.LogSink = log.Add;
		MapScene scene = StartMap("items");
		SaveDataManager save = SaveDataManager.Instance;
		LoadDataManager data = LoadDataManager.Instance;
		int own = save.m_chara_sh[0, SaveDataManager.CHARA_KIND_SH_WEAPON];
		int OwnedRow(Func<int, bool> _pick) { int r = 0; while (!_pick(r) || data.m_equip_i[0][r][0] == save.Item_GetID(0, own)) r++; return r; }
		int wear = OwnedRow(r => data.m_equip_user[0][r][0]);           // a second weapon Allen can wear
		int other = OwnedRow(r => !data.m_equip_user[0][r][0]);         // one he cannot
		Assert.True(data.m_equip_i[0][other][1] < data.m_equip_i[0][wear][1]);
		int sword = save.Item_NewAdd(0, data.m_equip_i[0][wear][0]);
		int staff = save.Item_NewAdd(0, data.m_equip_i[0][other][0]);
		int mat = 0;                                                      // a material that adds attack
		while ((ItemEffData.eItemEffKind)data.m_material_i[mat, 6] != ItemEffData.eItemEffKind.Attack) mat++;
		save.Item_NewAdd(SaveDataManager.ITEM_KIND_MATERIAL, mat, 3);
		MenuScene menu = OpenMenu(scene);
		void Choose(int _slot) { TapRow(menu, _slot); if ((int)Get(menu, "m_item_proc") != 1) TapRow(menu, _slot); }

		// Weapons: the one in use first, then the others by their data order.
		Tap(menu, "Panel_1/ButtonSpace/Button_1");
		Assert.True(WaitMain(menu));
		Assert.Equal(6, (int)Get(menu, "m_menu_state"));
		var order = new List<int>();
		foreach (ButtonScrollList r in Screen(menu).GetComponentsInChildren<ButtonScrollList>()) order.Add(r.SelectIndex);
		Assert.Equal(new[] { own, staff, sword }, order);

		// The weapon in use can't be discarded.
		Choose(own);
		Tap(menu, "SelectSpace/ButtonSpace/dump");
		Assert.Equal(LocaleTextNames.GetLocaleText(LocaleTextNames.MENU_ITEM_NOT_DUMP_TEXT_1_ID), TextAt(menu, "CheckWindow/window/text"));
		Tap(menu, "CheckWindow/window/ok");
		Tap(menu, "Panel_3/BackButton");
		Assert.Equal(own, save.m_chara_sh[0, SaveDataManager.CHARA_KIND_SH_WEAPON]);

		// Equip: only who can wear it is offered, with the attack now and with it; asked, then worn.
		Choose(sword);
		Tap(menu, "SelectSpace/ButtonSpace/equip");
		string E = "equ_space/sel_space/chara_space/chara_";
		Assert.True(Shown(menu, E + "1"));
		Assert.False(Shown(menu, E + "3"));                              // Gard has not joined
		Assert.Equal(save.Chara_GetAttackAtMenu(0, true).ToString(), TextAt(menu, E + "1/now"));
		Assert.Equal(save.Chara_GetAttackAtMenu(0, true, sword).ToString(), TextAt(menu, E + "1/next"));
		Tap(menu, E + "1");
		Assert.True(Shown(menu, "equ_space/check_space"));
		Tap(menu, "equ_space/check_space/window/yes");
		Assert.Equal(sword, save.m_chara_sh[0, SaveDataManager.CHARA_KIND_SH_WEAPON]);
		Assert.False(Row(menu, own).transform.Find("chara_icon").gameObject.activeSelf);
		Tap(menu, "Panel_3/BackButton");

		// Lia joins: the staff is hers alone, so by keys the cursor stands on her row; Z asks, Z (yes) puts it on her.
		Assert.True(data.m_equip_user[0][other][1]);
		save.Chara_SetActive(1);
		Choose(staff);
		Tap(menu, "SelectSpace/ButtonSpace/equip");
		Assert.False(Shown(menu, E + "1"));
		TitleMenuTests.Pad(KeyCode.Z);
		Assert.True(Shown(menu, "equ_space/check_space"));
		TitleMenuTests.Pad(KeyCode.Z);
		Assert.Equal(staff, save.m_chara_sh[1, SaveDataManager.CHARA_KIND_SH_WEAPON]);
		Tap(menu, "Panel_3/BackButton");

		// Now free, the old weapon is discarded after the question; at level 5 strengthening is refused.
		Choose(own);
		Tap(menu, "SelectSpace/ButtonSpace/dump");
		Assert.True(Shown(menu, "dump_space"));
		Tap(menu, "dump_space/window/yes");
		Assert.Equal(-1, save.Item_GetID(0, own));
		Assert.Null(Row(menu, own));
		save.Item_AddStrengthLevel(0, sword, 5);
		Choose(sword);
		Tap(menu, "SelectSpace/ButtonSpace/strength");
		Assert.Equal(LocaleTextNames.GetLocaleText(LocaleTextNames.MENU_ITEM_NOT_STR_TEXT_ID), TextAt(menu, "CheckWindow/window/text"));
		Assert.Equal(6, (int)Get(menu, "m_menu_state"));
		Tap(menu, "CheckWindow/window/ok");
		Tap(menu, "Panel_3/BackButton");

		// The tabs wrap (weapons <- passives <- materials); the materials' bonus list counts the three held.
		Tap(menu, "Panel_1/DataListSpace/ArrowSpace/Left", 30);
		Assert.Equal(4, ((int[])Get(menu, "exInt"))[10]);
		Tap(menu, "Panel_1/DataListSpace/ArrowSpace/Left", 30);
		Assert.Equal(3, ((int[])Get(menu, "exInt"))[10]);
		CloseTutorial(menu);
		Tap(menu, "Panel_1/change_btn");
		Assert.Equal(ItemEffData.eItemEffKind.Attack.GetEquipText(-1, 3 * data.m_material_i[mat, 8]),
			TextAt(menu, "mat_space/window/eff_space/scroll_view/content/obj_3"));
		Tap(menu, "Panel_3/BackButton");
		Assert.False(Shown(menu, "mat_space"));
		Tap(menu, "Panel_3/BackButton");
		Assert.True(WaitMain(menu));
		Assert.Equal(0, (int)Get(menu, "m_menu_state"));
		Assert.DoesNotContain(log, l => l.StartsWith("[Exception]") || l.StartsWith("[Error]"));
	}

	[Fact]
	public void SkillsListWhatTheChosenCharacterHasLearnt_PassivesTabAddsTheEquippedOnes()
	{
		var log = new List<string>();
		StandIn.LogSink = log.Add;
		MapScene scene = StartMap("skills");
		SaveDataManager save = SaveDataManager.Instance;
		LoadDataManager data = LoadDataManager.Instance;
		save.Chara_NewEntry(1);                                   // Lia joins at level 2
		save.Chara_SetActive(1);
		save.m_chara_sh[1, SaveDataManager.CHARA_KIND_SH_LEVEL] = 2;
		var learnt = new List<int>();
		var later = new List<int>();
		for (int r = 0; r < data.m_learn_skill.GetLength(0); r++)
			if (data.m_learn_skill[r, 0] == 1) (data.m_learn_skill[r, 3] <= 2 ? learnt : later).Add(data.m_learn_skill[r, 2]);
		Assert.NotEmpty(later);
		MenuScene menu = OpenMenu(scene);
		List<int> Rows() { var l = new List<int>(); foreach (ButtonScrollList r in Screen(menu).GetComponentsInChildren<ButtonScrollList>()) l.Add(r.SelectIndex); return l; }

		// Status, the next character (Lia), her skills: only those learnt by level 2, with their SP.
		Tap(menu, "Panel_1/ButtonSpace/Button_0");
		Assert.True(WaitMain(menu));
		Tap(menu, "Panel_1/chara_icon_space/arrow_space/right", 10);
		Tap(menu, "Panel_2/DefaultButtonSpace/SkillButton");
		Assert.True(WaitMain(menu));
		Assert.Equal(4, (int)Get(menu, "m_menu_state"));
		Assert.Equal(learnt, Rows());
		Assert.Equal(data.Skill_GetLostSpValue(learnt[0]).ToString(), Row(menu, learnt[0]).transform.Find("SP").GetComponent<Text>().text);
		Assert.Equal(data.m_skill_s[learnt[0], 0], TextAt(menu, "Panel/ViewSpace/equip_icon/name"));
		Assert.True(Shown(menu, "Panel/ViewSpace/skill_space"));

		// The tab wraps to the passives: her equipped passive, its text in the passive view.
		Tap(menu, "Panel/DataListSpace/ArrowSpace/Left", 30);
		int passive = save.Chara_GetEquipID(1, SaveDataManager.CHARA_KIND_SH_SKILL_0);
		Assert.Equal(new List<int> { passive }, Rows());
		Assert.Equal(data.m_passive_s[passive, 0], TextAt(menu, "Panel/ViewSpace/equip_icon/name"));
		Assert.True(Shown(menu, "Panel/ViewSpace/passive_space"));
		Assert.False(Row(menu, passive).transform.Find("SP").gameObject.activeSelf);
		Tap(menu, "Panel/BackButton");
		Assert.True(WaitMain(menu));
		Assert.Equal(1, (int)Get(menu, "m_menu_state"));
		Assert.DoesNotContain(log, l => l.StartsWith("[Exception]") || l.StartsWith("[Error]"));
	}
}
