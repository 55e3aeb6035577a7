using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Title, camp menu, in-app shop and options.</summary>
public class TitleMenuTests
{
	//------------------------------------------------------------------ world

	/// <summary>The first scene's singleton root with the managers these screens reach, and a fresh save folder.</summary>
	static GameObject NewWorld()
	{
		StandIn.Reset();
		PriritecLicence.Initialize();                             // as start-up leaves it: the check refuses this copy
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "w7_" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Application.persistentDataPath);
		var audio = new GameObject("AudioObject");
		audio.tag = "AudioObject";
		var root = new GameObject("SingletonObject");
		root.tag = TagName.SingletonObject;
		root.SetActive(false);
		var list = root.AddComponent<ScriptableObjectList>();
		var data = (Dictionary<Type, ScriptableObject>)Get(list, "m_data_list");
		foreach (Type t in new[] { typeof(EventManagerObject), typeof(LoadDataManagerObject) })
			data[t] = ScriptableObject.CreateInstance(t);
		Set(root.AddComponent<AudioManager>(), "SelfData", ScriptableObject.CreateInstance<AudioManagerObject>());
		Set(root.AddComponent<UIManager>(), "SelfData", ScriptableObject.CreateInstance<UIManagerObject>());
		root.AddComponent<EventManager>();
		root.AddComponent<LoadDataManager>();
		root.AddComponent<SaveDataManager>();
		root.AddComponent<UserSceneManager>();
		root.AddComponent<LocaleManager>();
		root.SetActive(true);
		StandIn.Step();
		SaveDataManager.Instance.Share_AllInitialize();           // as the logo scene does before loading
		return root;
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

	static void Set(object o, string name, object value)
	{
		for (Type t = o.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
			if (f != null) { f.SetValue(o, value); return; }
		}
		throw new MissingFieldException(o.GetType().Name, name);
	}

	static object Call(object o, string name, params object[] args)
	{
		for (Type t = o.GetType(); t != null; t = t.BaseType)
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
				if (m.Name == name && m.GetParameters().Length == args.Length)
				{
					try { return m.Invoke(o, args); }
					catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
				}
		throw new MissingMethodException(o.GetType().Name, name);
	}

	/// <summary>A list without its scroll view (a prefab not written): it is not woken; the tests call its steps.</summary>
	static GameObject Inactive(string name)
	{
		var go = new GameObject(name, typeof(RectTransform));
		go.SetActive(false);
		return go;
	}

	/// <summary>The plainest game tables: ten characters without starting equipment, two weapons, quests without rewards.</summary>
	static void FillTables()
	{
		LoadDataManager load = LoadDataManager.Instance;
		load.m_chara_i = new int[10, LoadDataManager.CHARA_I_LENGTH];
		for (int c = 0; c < 10; c++) for (int col = 16; col <= 20; col++) load.m_chara_i[c, col] = -1;
		load.m_chara_s = new string[10, LoadDataManager.CHARA_S_LENGTH];
		for (int c = 0; c < 10; c++) load.m_chara_s[c, 0] = "chara" + c;
		load.m_warp_i = new int[0, 8];
		int quests = SaveDataManager.Instance.m_quest_by.GetLength(0);
		load.m_quset_i = new int[quests, 8];
		load.m_quset_s = new string[quests, 2];
		load.m_quset_reward = new int[quests, LoadDataManager.QUEST_REWARD_LENGTH, 2];
		load.m_equip_i = new int[3][][];
		load.m_equip_user = new bool[3][][];
		for (int k = 0; k < 3; k++)
		{
			load.m_equip_i[k] = new int[2][];
			load.m_equip_user[k] = new bool[2][];
			for (int i = 0; i < 2; i++)
			{
				load.m_equip_i[k][i] = new int[LoadDataManager.EQUIP_I_LENGTH];
				load.m_equip_i[k][i][LoadDataManager.EQUIP_I_ID] = k * 100 + i;
				load.m_equip_i[k][i][LoadDataManager.EQUIP_I_ALBUM_ID] = 10 - i;   // sort column: row 1 first
				load.m_equip_user[k][i] = new bool[10];
				for (int c = 0; c < 10; c++) load.m_equip_user[k][i][c] = (i == 0 || c == 0);   // row 1 only for chara 0
			}
		}
	}

	//------------------------------------------------------------------ title screen

	static TitleScene NewTitle()
	{
		var title = new GameObject("title");
		title.SetActive(false);                                   // the scene's own Start needs its canvases; the tests call its steps
		return title.AddComponent<TitleScene>();
	}

	/// <summary>Runs the map load up to the point where it needs the map data (not part of the title's choice).</summary>
	static int RunMapLoad(TitleScene title, int cmd)
	{
		Set(title, "m_cmd_select", cmd);
		var routine = (IEnumerator<float>)Call(title, "Load_MapLoadAsync");
		try { routine.MoveNext(); } catch (NullReferenceException) { }   // no CacheManager: stops at the map data
		return (int)Get(title, "m_cmd_select");
	}

	[Fact]
	public void Title_ChoosesNewContinueOrNewGamePlus()
	{
		NewWorld();
		FillTables();
		SaveDataManager save = SaveDataManager.Instance;
		TitleScene title = NewTitle();

		// Continue on a first play falls back to a new game: character 0 joins the party.
		Assert.Equal(2, RunMapLoad(title, 1));
		Assert.Equal(0, save.Party_GetID(0, -1));
		Assert.True(save.Chara_CheckActive(0));

		// Continue with a stored map keeps the game as it is.
		save.m_user_i[SaveDataManager.USER_MAP_ID] = 3;
		save.User_AddGold(500);
		Assert.Equal(1, RunMapLoad(title, 1));
		Assert.Equal(500, save.User_GetGold());

		// New Game+ (transfer) starts over but keeps play time; a new game starts over.
		save.m_user_i[SaveDataManager.USER_PLAY_TIME] = 1234;
		Assert.Equal(6, RunMapLoad(title, 6));
		Assert.Equal(0, save.User_GetGold());
		Assert.Equal(1234, save.m_user_i[SaveDataManager.USER_PLAY_TIME]);
		Assert.Equal(2, RunMapLoad(title, 2));
		Assert.Equal(0, save.m_user_i[SaveDataManager.USER_PLAY_TIME]);
	}

	//------------------------------------------------------------------ camp menu

	static List<int> ItemList(int kind, bool strengthMaxCancel, int wearer, bool equippedCancel, bool changeList)
	{
		var list = Inactive("list").AddComponent<ItemScrollList>();
		list.SetInitialize(strengthMaxCancel, -1, wearer, -1, equippedCancel, false, changeList);
		Set(list, "m_item_kind", kind);
		Call(list, "SetListLength");
		return new List<int>((List<int>)Get(list, "m_item_indexs"));
	}

	[Fact]
	public void Menu_ItemListFiltersForTheEquipPages_NoPriceCannotBeDiscarded()
	{
		NewWorld();
		FillTables();
		SaveDataManager save = SaveDataManager.Instance;
		save.Private_FirstPlayCheck();
		int a = save.Item_NewAdd(0, 0, 1, true);                  // data row 0 (sorts after row 1)
		int b = save.Item_NewAdd(0, 1, 1, true);                  // data row 1, wearable by character 0 only
		int c = save.Item_NewAdd(0, 0, 1, true);
		save.Chara_NewEntry(0);
		save.Chara_NewEntry(1);
		save.Chara_SetEquip(1, SaveDataManager.CHARA_KIND_SH_WEAPON, c);

		Assert.Equal(new List<int> { b, a }, ItemList(0, false, -1, true, false));          // equipped left out
		Assert.Equal(new List<int> { 9999, c, a }, ItemList(0, false, 1, false, true));     // "remove" first; only what chara 1 can wear
		var kinds = Inactive("kinds").AddComponent<ItemScrollList>();                    // the equip page in skill mode lists passives
		Assert.Equal(SaveDataManager.ITEM_KIND_SKILL, kinds.GetItemKindNumber((int)ConstantName.ItemKind.ItemKindCount));

		load_price(0, 0, 10); load_price(0, 1, -1);
		Assert.False(save.Item_CheckCanDumpOrSell(0, b));                                  // no price: cannot be discarded
		Assert.True(save.Item_CheckCanDumpOrSell(0, c));
	}

	static void load_price(int kind, int row, int price) => LoadDataManager.Instance.m_equip_i[kind][row][LoadDataManager.EQUIP_I_SELL] = price;

	static List<int> QuestList(int tab)
	{
		var go = Inactive("quests");
		var list = go.AddComponent<QuestScrollList>();
		var setting = ScriptableObject.CreateInstance<ScrollListSetting>();
		setting.NodeLength = 20;
		Set(list, "SelfData", setting);
		Call(list, "SetNodeCreateLength", tab);
		return new List<int>((List<int>)Get(list, "m_index_list"));
	}

	[Fact]
	public void Menu_QuestTabsAndNewFlags()
	{
		NewWorld();
		FillTables();
		SaveDataManager save = SaveDataManager.Instance;
		save.Private_FirstPlayCheck();
		save.Quest_SetReleaseActive(2, true);                     // released, in progress
		save.Quest_SetReleaseActive(5, true);
		save.Quest_SetClearActive(5, true);                       // cleared, reward waiting
		save.Quest_SetReleaseActive(7, true);
		save.Quest_SetClearActive(7, true);
		save.Quest_SetRewardActive(7, true);                      // reward taken
		Assert.Equal(new List<int> { 2 }, QuestList(0));
		Assert.Equal(new List<int> { 5 }, QuestList(1));
		Assert.Equal(new List<int> { 7 }, QuestList(2));

		Assert.Equal(1, save.Quest_GetNewCount(0));
		QuestScrollList any = Inactive("q").AddComponent<QuestScrollList>();
		any.ClearNewFlag(2);                                      // seeing it clears the tab's bubble
		Assert.Equal(0, save.Quest_GetNewCount(0));
	}

	//------------------------------------------------------------------ title screen through the program

	/// <summary>The program's start (GameHost) up to the title's prompt, in a fresh or given save folder; logs gathered.</summary>
	static TitleScene StartToTitle(string folder, List<string> log)
	{
		StandIn.Reset();
		Application.persistentDataPath = folder;
		StandIn.LogSink = log.Add;
		GameHost.Start(false);
		Assert.True(GameHost.RunUntilTitle(1000));
		var title = UnityEngine.Object.FindObjectOfType<TitleScene>();
		for (int i = 0; i < 600 && (int)Get(title, "m_turn_state") != 2; i++) StandIn.Step();   // the touch prompt
		for (int i = 0; i < 60; i++) StandIn.Step();                                          // which waits 0.6 s for input
		return title;
	}

	/// <summary>Touch to start, then let the title's menu fade in.</summary>
	static void TouchToStart()
	{
		Tap(TouchPhase.Began); StandIn.Step(); Tap(TouchPhase.Ended); StandIn.Step(); Input.SetTouches();
		for (int i = 0; i < 30; i++) StandIn.Step();
	}
	static void Tap(TouchPhase phase) => Input.SetTouches(new Touch { fingerId = 0, phase = phase, position = new Vector2(100, 100) });

	/// <summary>A click on a title button (its Button calls ButtonProc), then the frames a command's dip takes (0.2 s) and
	/// two more: the screen reacts and the next shows.</summary>
	static void Press(TitleScene title, string path)
	{
		UIManager.RequestBtnClick(title.transform.Find(path).gameObject);
		for (int i = 0; i < 16; i++) StandIn.Step();
	}

	/// <summary>One press and release of a pad key (its keyboard key).</summary>
	/// <summary>A key pressed one frame and let go the next, times over.</summary>
	internal static void Pad(KeyCode key, int times = 1)
	{
		for (int i = 0; i < times; i++)
		{
			Input.SetKey(key, true); StandIn.Step();
			Input.SetKey(key, false); StandIn.Step();
		}
	}

	static bool RunUntilMap()
	{
		for (int i = 0; i < 600 && GameHost.OpenScene != eUserSceneKind.Map; i++) StandIn.Step();
		return GameHost.OpenScene == eUserSceneKind.Map;
	}

	[Fact]
	public void Title_TouchNewGameConsentThenContinue_ReachTheMap()
	{
		string folder = Path.Combine(Path.GetTempPath(), "w7b_" + Guid.NewGuid().ToString("N"));
		var log = new List<string>();
		try
		{
			// First start: touch, the buttons without an auto slot, New Game, the privacy consent, Yes, the first map.
			// The touch is made with two fingers: 0 down, 1 down, 0 up while 1 stays, then 1 up; one slot follows them.
			TitleScene title = StartToTitle(folder, log);
			Touch Finger(int _id, TouchPhase _phase) => new Touch { fingerId = _id, phase = _phase, position = new Vector2(100, 100) };
			Input.SetTouches(Finger(0, TouchPhase.Began)); StandIn.Step();
			Input.SetTouches(Finger(0, TouchPhase.Stationary), Finger(1, TouchPhase.Began)); StandIn.Step();
			Input.SetTouches(Finger(0, TouchPhase.Ended), Finger(1, TouchPhase.Stationary)); StandIn.Step();
			Input.SetTouches(Finger(1, TouchPhase.Stationary)); StandIn.Step();
			Input.SetTouches(Finger(1, TouchPhase.Ended)); StandIn.Step();
			Input.SetTouches();
			for (int i = 0; i < 30; i++) StandIn.Step();
			Assert.Empty(log.FindAll(l => l.StartsWith("[Exception]")));
			Transform buttons = title.transform.Find("CanvasMain/MainGroup/btn_space");
			Assert.True(buttons.gameObject.activeInHierarchy);
			Assert.False(buttons.Find("continue").gameObject.activeSelf);
			Assert.False(buttons.Find("loadgame").gameObject.activeSelf);
			Assert.Equal(LocaleTextNames.GetLocaleText(LocaleTextNames.TITLE_NEW_GAME_ID), buttons.Find("newgame").GetComponentInChildren<Text>().text);   // its caption, from the view's LocaleText
			RectTransform newGame = buttons.Find("newgame").GetComponent<RectTransform>();   // a command dips, then acts
			float rest = newGame.anchoredPosition.y;
			UIManager.RequestBtnClick(newGame.gameObject); StandIn.Step(); StandIn.Step();
			Assert.True(newGame.anchoredPosition.y < rest && !title.transform.Find("CanvasEula").gameObject.activeSelf);
			for (int i = 0; i < 14; i++) StandIn.Step();
			Assert.True(newGame.anchoredPosition.y == rest && title.transform.Find("CanvasEula").gameObject.activeSelf);
			// The consent's cursor starts on the policy (check) above Yes, beside which No sits; arrows move it, Z presses Yes.
			var hard = title.GetComponent<HardkeyCursolEntry>();
			foreach (var (key, at) in new[] { (KeyCode.DownArrow, 1), (KeyCode.RightArrow, 2), (KeyCode.LeftArrow, 1), (KeyCode.UpArrow, 0), (KeyCode.DownArrow, 1) })
			{
				Pad(key);
				Assert.Equal(at, hard.GetCursorNo(1));
			}
			Pad(KeyCode.Z);
			Assert.True(RunUntilMap());
			SaveDataManager save = SaveDataManager.Instance;
			Assert.Equal(0, save.Party_GetID(0, -1));                                  // the new game's party

			// E00's start event: Lia's line types out and waits for a tap, then the choice; "Go on" (the other answer
			// fights: BattleTests) gives the flag, 500 gold and three herbs, opens the escape and warp locks and the warps,
			// adds Lia to the party, talks two pages under a looped sound, asks for a review and takes the party to Test
			// Town, where the weapon shop opens.
			EventManager ev = EventManager.Instance;
			MessageManager talk = MessageManager.Instance;
			for (int i = 0; i < 600 && !(talk.CheckActive() && talk.CheckNowWaiting()); i++) StandIn.Step();
			Assert.Equal(LoadDataManager.Instance.m_talk_s[1, 0], GameObject.FindGameObjectWithTag("UIs/Talk/Text_Title").GetComponent<Text>().text);
			Assert.StartsWith("The dark dragon sleeps beyond", GameObject.FindGameObjectWithTag("UIs/Talk/Text_Message").GetComponent<Text>().text);
			Assert.False(ev.CheckFlag(20));
			Tap(TouchPhase.Began); StandIn.Step(); Tap(TouchPhase.Ended); StandIn.Step(); Input.SetTouches();
			Transform select = GameObject.FindGameObjectWithTag("UIs/Canvas").transform.Find("Select");
			for (int i = 0; i < 120 && !select.gameObject.activeSelf; i++) StandIn.Step();
			Assert.Equal("Go on", select.Find("Button_1").GetComponentInChildren<Text>().text);
			UIManager.RequestBtnClick(select.Find("Button_1").gameObject);
			for (int i = 0; i < 600 && !(talk.CheckActive() && talk.CheckNowWaiting()); i++) StandIn.Step();
			Assert.True(ev.CheckFlag(20) && !ev.CheckFlag(261) && !ev.CheckFlag(262) && !ev.CheckFlag(11) && !ev.CheckFlag(13));
			Assert.Equal(500, save.User_GetGold());
			Assert.Equal(3, save.m_material_sh[0, SaveDataManager.MATERIAL_SH_COUNT]);
			Assert.Equal(1, save.Party_GetID(1, -1));                                  // Lia, the second member
			bool Looping() => Array.Exists(GameObject.FindGameObjectWithTag("AudioObject").GetComponents<AudioSource>(),
				s => s.loop && s.isPlaying && s.clip.name == AudioName.SE47);
			Assert.True(Looping());
			Text message = GameObject.FindGameObjectWithTag("UIs/Talk/Text_Message").GetComponent<Text>();
			Assert.Equal("Take this gold and these herbs.", message.text.TrimEnd());      // English reflow ends a sentence with a space
			Tap(TouchPhase.Began); StandIn.Step(); Tap(TouchPhase.Ended); StandIn.Step(); Input.SetTouches();
			for (int i = 0; i < 600 && !talk.CheckNowWaiting(); i++) StandIn.Step();
			Assert.Equal("I'll come with you. Let's get armed in town.", message.text);   // %c: the second page alone
			Tap(TouchPhase.Began); StandIn.Step(); Tap(TouchPhase.Ended); StandIn.Step(); Input.SetTouches();
			// The loop stops; the review prompt's two buttons: No closes it (Yes asks no store while the licence refuses).
			GameObject sysMes = GameObject.FindGameObjectWithTag("UIs/Canvas").transform.Find("SysMes").gameObject;
			for (int i = 0; i < 600 && !sysMes.activeSelf; i++) StandIn.Step();
			Assert.True(sysMes.activeSelf && !Looping());
			Assert.Equal(LocaleTextNames.GetLocaleText(520), sysMes.GetComponentInChildren<Text>().text);
			for (int i = 0; i < 60; i++) StandIn.Step();
			UIManager.RequestBtnClick(sysMes.transform.Find("button_space/double/no").gameObject);
			var map = UnityEngine.Object.FindObjectOfType<MapScene>();
			for (int i = 0; i < 600 && !(bool)Get(map, "m_shop_proc"); i++) StandIn.Step();
			Assert.Equal("TestTown", CacheManager.Instance.m_mapDataName);
			for (int i = 0; i < 120; i++) StandIn.Step();

			// The shop: buy the oak staff (80 gold), then leave it for the map.
			Transform shop = map.transform.Find("CanvasShop");
			void Shop(string _path) { UIManager.RequestBtnClick(shop.Find(_path).gameObject); for (int i = 0; i < 20; i++) StandIn.Step(); }
			// Its cursors start on no button: Down takes the one nearest below the screen's centre (Buy), then Sell, Up
			// goes back; Z presses Buy.
			var shopHard = shop.GetComponent<HardkeyCursolEntry>();
			void Keys(int _cursor, params (KeyCode, int)[] _moves)
			{
				foreach (var (key, at) in _moves) { Pad(key); Assert.Equal(at, shopHard.GetCursorNo(_cursor)); }
				Pad(KeyCode.Z);
				for (int i = 0; i < 20; i++) StandIn.Step();
			}
			Keys(0, (KeyCode.DownArrow, 0), (KeyCode.DownArrow, 1), (KeyCode.UpArrow, 0));
			Assert.Equal(LocaleTextNames.GetLocaleText(90),                            // the sword has no effect
				shop.Find("List/Panel/ViewSpace/ItemDataSpace/equip_space/tab_area/tab_1/name").GetComponent<Text>().text);
			// The list's cursor starts on its first row; Down walks its rows (they stand in a column, each pivoting at its
			// top, as the list's scroll reads them), Up goes back to the second; Z chooses it, Z again buys it.
			Keys(2, (KeyCode.DownArrow, 1), (KeyCode.DownArrow, 2), (KeyCode.UpArrow, 1));
			Pad(KeyCode.Z);
			for (int i = 0; i < 20; i++) StandIn.Step();
			Keys(4, (KeyCode.DownArrow, 0));                                            // the check window's Yes
			Assert.Equal(420, save.User_GetGold());
			// Its materials tab: herbs (10 gold) bought by count, two.
			Shop("List/Panel/DataListSpace/TabSpace/Tab_3");
			Shop("List/Panel/Data/Yes");
			RectTransform up = shop.Find("Count/window/ButtonSpace/Button_0/ArrowSpace/Up").GetComponent<RectTransform>();
			var places = new HashSet<Vector2>();
			for (int i = 0; i < 12; i++) { StandIn.Step(); places.Add(up.anchoredPosition); }
			Assert.True(places.Count > 3);                                             // the count's arrows bob
			Shop("Count/window/ButtonSpace/Button_0/ArrowSpace/Up");
			Shop("Count/window/Yes");
			Shop("Check/window/Yes");
			Assert.Equal(5, save.m_material_sh[0, SaveDataManager.MATERIAL_SH_COUNT]);
			Assert.Equal(400, save.User_GetGold());
			Shop("back_button_space/BackButton");
			Shop("back_button_space/BackButton");
			Assert.False((bool)Get(map, "m_shop_proc"));
			Assert.True(GameObject.FindGameObjectWithTag("UIs/Canvas").transform.Find("SaveWriteIcon").gameObject.activeSelf);   // leaving auto-saves: the icon plays
			for (int i = 0; i < 60; i++) StandIn.Step();
			Assert.Equal(1, (int)Get(map, "m_turn_state"));                          // the map's main turn

			// The game is left with its auto slot (the file Auto_All writes) on Test Town holding 400 gold.
			Assert.True(save.SaveLoadProc(true, 1) && save.SaveLoadProc(true, 0));

			// Next start: Continue shows, asks no consent again and takes the saved game to the map.
			title = StartToTitle(folder, log);
			TouchToStart();
			Assert.True(title.transform.Find("CanvasMain/MainGroup/btn_space/continue").gameObject.activeSelf);
			Press(title, "CanvasMain/MainGroup/btn_space/newgame");                    // an auto slot exists: New Game asks first
			Assert.True(title.transform.Find("CheckWindow").gameObject.activeSelf);
			Pad(KeyCode.RightArrow);                                                    // from Yes to the cancel beside it
			Assert.Equal(1, title.GetComponent<HardkeyCursolEntry>().GetCursorNo(3));
			Pad(KeyCode.Z);
			Assert.False(title.transform.Find("CheckWindow").gameObject.activeSelf);
			Press(title, "CanvasMain/MainGroup/btn_space/continue");
			Assert.False(title.transform.Find("CanvasEula").gameObject.activeSelf);
			Assert.True(RunUntilMap());
			Assert.Equal(400, SaveDataManager.Instance.User_GetGold());
			Assert.True(EventManager.Instance.CheckFlag(20));
			Assert.Empty(log.FindAll(l => l.StartsWith("[Exception]") || l.StartsWith("[Error]")));
		}
		finally
		{
			StandIn.LogSink = Console.WriteLine;
			StandIn.Reset();
			if (Directory.Exists(folder)) Directory.Delete(folder, true);
		}
	}

	//------------------------------------------------------------------ options through the program

	/// <summary>A click on a button under the given object, then two frames.</summary>
	static void Click(Component under, string path)
	{
		UIManager.RequestBtnClick(under.transform.Find(path).gameObject);
		StandIn.Step();
		StandIn.Step();
	}

	[Fact]
	public void Options_FromTheTitle_ClicksSetEachOption_LanguageAskedThenQueued()
	{
		string folder = Path.Combine(Path.GetTempPath(), "w7c_" + Guid.NewGuid().ToString("N"));
		var log = new List<string>();
		try
		{
			TitleScene title = StartToTitle(folder, log);
			TouchToStart();
			Press(title, "CanvasMain/MainGroup/btn_space/option");
			var cfg = UnityEngine.Object.FindObjectOfType<ConfigController>();
			Assert.NotNull(cfg);
			for (int i = 0; i < 120 && (bool)Get(cfg, "m_fade_proc"); i++) StandIn.Step();
			Assert.False((bool)Get(cfg, "m_fade_proc"));

			int se = SaveDataManager.Instance.Sys_GetSeVolume();
			Click(cfg, "GameSpace/Content/audio_space/bgm/mute/on");
			Click(cfg, "GameSpace/Content/audio_space/se/space/down");
			Click(cfg, "GameSpace/Content/input_space/input_type/btn1");
			Click(cfg, "GameSpace/Content/talk_space/talk_speed/btn2");
			Click(cfg, "GameSpace/Content/ui_space/minimap_size/btn0");
			Click(cfg, "GameSpace/Content/ui_space/pad_size/btn_space/btn3");
			Click(cfg, "GameSpace/Content/view_space/low_mode/btn_space/btn1");
			// Back writes them to the shared save: the next start keeps them.
			Click(cfg, "Panel_BackBtn/BacKButton");
			title = StartToTitle(folder, log);
			TouchToStart();
			Press(title, "CanvasMain/MainGroup/btn_space/option");
			cfg = UnityEngine.Object.FindObjectOfType<ConfigController>();
			for (int i = 0; i < 120 && (bool)Get(cfg, "m_fade_proc"); i++) StandIn.Step();
			SaveDataManager save = SaveDataManager.Instance;
			Assert.True(save.Sys_GetBgmMute());
			Assert.Equal(Math.Max(0, se - 10), save.Sys_GetSeVolume());
			Assert.Equal(1, save.Sys_GetInputKind());
			Assert.Equal(2, save.Sys_GetTalkSpeed());
			Assert.Equal(0, save.Sys_GetMinimapSize());
			Assert.Equal(3, save.Sys_GetPadSize());
			Assert.Equal(1, save.Sys_GetLowMode());

			// The other tab (its tab button's push plays first); from the title there is no way back to the title.
			Click(cfg, "TabSpace/tab_other");
			for (int i = 0; i < 30; i++) StandIn.Step();
			Assert.True(cfg.transform.Find("OtherSpace").gameObject.activeSelf);
			Assert.False(cfg.transform.Find("GameSpace").gameObject.activeSelf);
			Assert.False(cfg.transform.Find("OtherSpace/Content/title_back").gameObject.activeSelf);

			// Language: asked first, No leaves it, Yes queues it for the next play in the shared save.
			int next = save.m_sys_i[SaveDataManager.eSystemData.Language_Next];
			Click(cfg, "OtherSpace/Content/language/en");
			Assert.True(cfg.transform.Find("CheckSpace").gameObject.activeSelf);
			Click(cfg, "CheckSpace/no");
			Assert.False(cfg.transform.Find("CheckSpace").gameObject.activeSelf);
			Assert.Equal(next, save.m_sys_i[SaveDataManager.eSystemData.Language_Next]);
			Click(cfg, "OtherSpace/Content/language/en");
			Click(cfg, "CheckSpace/yes");
			Assert.False(cfg.transform.Find("CheckSpace").gameObject.activeSelf);
			Assert.Equal((int)eLocaleLanguage.EN + 1, save.m_sys_i[SaveDataManager.eSystemData.Language_Next]);

			// Back closes the screen; the title takes input again.
			Click(cfg, "Panel_BackBtn/BacKButton");
			Assert.True(cfg == null);
			Assert.False((bool)Get(title, "m_config_proc"));
			Assert.Empty(log.FindAll(l => l.StartsWith("[Exception]") || l.StartsWith("[Error]")));
		}
		finally
		{
			StandIn.LogSink = Console.WriteLine;
			StandIn.Reset();
			if (Directory.Exists(folder)) Directory.Delete(folder, true);
		}
	}

	[Fact]
	public void Title_LoadOpensTheSlotScreen_TheChosenSlotReachesTheMap()
	{
		string folder = Path.Combine(Path.GetTempPath(), "w7c_" + Guid.NewGuid().ToString("N"));
		var log = new List<string>();
		try
		{
			// A played game: slot 1 holds 700 gold, the auto slot 500.
			TitleScene title = StartToTitle(folder, log);
			TouchToStart();
			Press(title, "CanvasMain/MainGroup/btn_space/newgame");
			Press(title, "CanvasEula/window/yes");
			Assert.True(RunUntilMap());
			SaveDataManager save = SaveDataManager.Instance;
			save.m_user_i[SaveDataManager.USER_MAP_ID] = 1;
			save.User_AddGold(700);
			Assert.True(save.SaveLoadProc(true, 2));
			save.User_SetGold(500);
			Assert.True(save.SaveLoadProc(true, 1) && save.SaveLoadProc(true, 0));

			// Load: the slot screen lists the slots; a second press on slot 1 asks, Yes loads it and goes to the map.
			title = StartToTitle(folder, log);
			TouchToStart();
			Press(title, "CanvasMain/MainGroup/btn_space/loadgame");
			var slots = UnityEngine.Object.FindObjectOfType<SaveUIController>();
			Assert.NotNull(slots);
			Transform list = slots.transform.Find("Canvas/ScrollView/Content");
			Assert.Contains("700", list.Find("Slot_1/ValueSpace/GoldIcon/Value").GetComponent<Text>().text);
			Assert.Contains("500", list.Find("AutoButton/ValueSpace/GoldIcon/Value").GetComponent<Text>().text);
			Click(list, "Slot_1");
			Assert.False(slots.transform.Find("Canvas/CheckSpace").gameObject.activeSelf);
			Click(list, "Slot_1");
			Assert.True(slots.transform.Find("Canvas/CheckSpace/Panel_2/slot_space").gameObject.activeSelf);
			Click(slots, "Canvas/CheckSpace/Panel_2/slot_space/ButtonSpace/overwrite");
			Assert.True(RunUntilMap());
			Assert.Equal(700, SaveDataManager.Instance.User_GetGold());
			Assert.Empty(log.FindAll(l => l.StartsWith("[Exception]") || l.StartsWith("[Error]")));
		}
		finally
		{
			StandIn.LogSink = Console.WriteLine;
			StandIn.Reset();
			if (Directory.Exists(folder)) Directory.Delete(folder, true);
		}
	}

	static bool NewsShown(TitleScene title) => (bool)Get(title.GetComponent<PriritecNews>(), "m_show");

	static void PushEscape()
	{
		Input.SetKey(KeyCode.Escape, true); StandIn.Step();
		Input.SetKey(KeyCode.Escape, false); StandIn.Step();
	}

	[Fact]
	public void Title_NewsHidesUnderOptions_EscapeAsksToQuit_YesQuits()
	{
		string folder = Path.Combine(Path.GetTempPath(), "w8d_" + Guid.NewGuid().ToString("N"));
		var log = new List<string>();
		try
		{
			TitleScene title = StartToTitle(folder, log);
			TouchToStart();
			Assert.True(NewsShown(title));                                  // the empty news is up and the title takes input
			Press(title, "CanvasMain/MainGroup/btn_space/option");
			Assert.False(NewsShown(title));
			var cfg = UnityEngine.Object.FindObjectOfType<ConfigController>();
			for (int i = 0; i < 120 && (bool)Get(cfg, "m_fade_proc"); i++) StandIn.Step();
			Click(cfg, "Panel_BackBtn/BacKButton");
			Assert.True(NewsShown(title));

			GameObject quit = title.transform.Find("CanvasQuit").gameObject;
			Assert.False(quit.activeSelf);
			PushEscape();
			Assert.True(quit.activeSelf);
			Press(title, "CanvasQuit/window/cancel");
			Assert.False(quit.activeSelf);
			Assert.False(StandIn.QuitRequested);
			PushEscape();
			Press(title, "CanvasQuit/window/yes");
			Assert.True(StandIn.QuitRequested);
			Assert.Empty(log.FindAll(l => l.StartsWith("[Exception]") || l.StartsWith("[Error]")));
		}
		finally
		{
			StandIn.LogSink = Console.WriteLine;
			StandIn.Reset();
			if (Directory.Exists(folder)) Directory.Delete(folder, true);
		}
	}

	[Fact]
	public void Options_OtherTab_PrivacyAndContactAsked_ReviewStoppedByTheRefusedLicence()
	{
		string folder = Path.Combine(Path.GetTempPath(), "w8d_" + Guid.NewGuid().ToString("N"));
		var log = new List<string>();
		try
		{
			TitleScene title = StartToTitle(folder, log);
			TouchToStart();
			Press(title, "CanvasMain/MainGroup/btn_space/option");
			var cfg = UnityEngine.Object.FindObjectOfType<ConfigController>();
			for (int i = 0; i < 120 && (bool)Get(cfg, "m_fade_proc"); i++) StandIn.Step();
			Click(cfg, "TabSpace/tab_other");
			for (int i = 0; i < 30; i++) StandIn.Step();
			log.Clear();

			Click(cfg, "OtherSpace/Content/eula");
			Assert.Single(log.FindAll(l => l.Contains("PriritecEula: privacy policy")));
			Click(cfg, "OtherSpace/Content/otoiawase");
			Click(cfg, "OtherSpace/Content/otoiawase");                     // a second tap within a second is ignored
			Assert.Single(log.FindAll(l => l.Contains("PriritecOtoiawase")));
			for (int i = 0; i < 70; i++) StandIn.Step();
			Click(cfg, "OtherSpace/Content/otoiawase");
			Assert.Equal(2, log.FindAll(l => l.Contains("PriritecOtoiawase")).Count);

			Assert.True(PriritecLicence.m_licence_crack);
			Click(cfg, "OtherSpace/Content/review");
			Assert.Empty(log.FindAll(l => l.Contains("OpenURL")));
			Assert.False(SaveDataManager.Instance.Sys_GetReviewUsed());
			Assert.True(cfg.transform.Find("OtherSpace").gameObject.activeSelf);   // the screen goes on
			Assert.Empty(log.FindAll(l => l.StartsWith("[Exception]") || l.StartsWith("[Error]")));
		}
		finally
		{
			StandIn.LogSink = Console.WriteLine;
			StandIn.Reset();
			if (Directory.Exists(folder)) Directory.Delete(folder, true);
		}
	}

	/// <summary>The Map scene on TestTown after a start to the title, as the camp-menu tests open it; then its camp menu.</summary>
	internal static MenuScene OpenMapMenu(out MapScene scene)
	{
		SaveDataManager.Instance.Private_AllInitialize(false);
		UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(eUserSceneKind.Map.GetPath());
		scene = null;
		for (int i = 0; i < 20 && scene == null; i++) { StandIn.Step(); scene = UnityEngine.Object.FindObjectOfType<MapScene>(); }
		StandIn.Step();
		SaveDataManager.Instance.Private_FirstPlaySetting();
		IEnumerator<float> load = scene.Load_MapData("TestTown", -1, false, false);
		for (int frames = 0; load.MoveNext() && frames < 600; frames++) StandIn.Step();
		for (int i = 0; i < 30; i++) StandIn.Step();
		scene.transform.Find("MapUI/CanvasMapUI/Panel/menu_btn").GetComponent<ButtonController>().ButtonProc();
		MenuScene menu = scene.GetComponent<MenuScene>();
		MenuWait(menu);
		return menu;
	}

	internal static void MenuWait(MenuScene menu)
	{
		for (int i = 0; i < 200 && (Get(menu, "exInt") == null || (int)Get(menu, "m_turn_state") != 2); i++) StandIn.Step();
		StandIn.Step();
	}

	internal static void MenuTap(MenuScene menu, string path)
	{
		var list = (GameObject[])Get(menu, "m_canvas_list");
		foreach (GameObject canvas in list)
		{
			Transform at = canvas == null ? null : canvas.transform.Find(path);
			if (at == null || !at.gameObject.activeInHierarchy) continue;
			UIManager.RequestBtnClick(at.gameObject);
			for (int i = 0; i < 3; i++) StandIn.Step();
			return;
		}
		Assert.Fail(path);
	}

	[Fact]
	public void Options_FromTheCampMenu_BackToTitleAsksThenSavesAndOpensTheTitle()
	{
		string folder = Path.Combine(Path.GetTempPath(), "w8d_" + Guid.NewGuid().ToString("N"));
		var log = new List<string>();
		try
		{
			StartToTitle(folder, log);
			MenuScene menu = OpenMapMenu(out MapScene map);
			MenuTap(menu, "Panel_1/ButtonSpace/Button_3");
			MenuTap(menu, "Panel_1/SystemSelect/Config");
			MenuWait(menu);
			var cfg = UnityEngine.Object.FindObjectOfType<ConfigController>();
			for (int i = 0; i < 120 && (bool)Get(cfg, "m_fade_proc"); i++) StandIn.Step();
			MenuTap(menu, "TabSpace/tab_other");
			for (int i = 0; i < 30; i++) StandIn.Step();
			Assert.True(cfg.transform.Find("OtherSpace/Content/title_back").gameObject.activeSelf);

			MenuTap(menu, "OtherSpace/Content/title_back");
			Assert.True(cfg.transform.Find("CheckSpace").gameObject.activeSelf);
			MenuTap(menu, "CheckSpace/no");
			Assert.False(cfg.transform.Find("CheckSpace").gameObject.activeSelf);
			Assert.Equal(eUserSceneKind.Map, GameHost.OpenScene);

			foreach (string f in Directory.GetFiles(folder, "*", SearchOption.AllDirectories)) File.Delete(f);
			MenuTap(menu, "OtherSpace/Content/title_back");
			MenuTap(menu, "CheckSpace/yes");
			for (int i = 0; i < 600 && GameHost.OpenScene != eUserSceneKind.Title; i++) StandIn.Step();
			Assert.Equal(eUserSceneKind.Title, GameHost.OpenScene);
			Assert.NotEmpty(Directory.GetFiles(folder, "*", SearchOption.AllDirectories));   // the autosave on leaving
			Assert.Empty(log.FindAll(l => l.StartsWith("[Exception]") || l.StartsWith("[Error]")));
		}
		finally
		{
			StandIn.LogSink = Console.WriteLine;
			StandIn.Reset();
			if (Directory.Exists(folder)) Directory.Delete(folder, true);
		}
	}

	//------------------------------------------------------------------ in-app shop through the program

	[Fact]
	public void Shop_OnOffShowOnlyWhenBought_TheRefusedLicenceStopsRequests()
	{
		string folder = Path.Combine(Path.GetTempPath(), "w7c_" + Guid.NewGuid().ToString("N"));
		var log = new List<string>();
		try
		{
			StartToTitle(folder, log);                                // the managers of a started game (InitScene adds PriritecBilling)
			SaveDataManager save = SaveDataManager.Instance;
			var go = new GameObject("menu");
			go.SetActive(false);                                      // the rest of the camp menu is not opened: state 12 alone
			MenuScene menu = go.AddComponent<MenuScene>();
			Set(menu, "UI", UIManager.Instance);
			Set(menu, "m_canvas_list", new GameObject[3]);
			Set(menu, "m_menu_state", 12);
			Assert.True((bool)Call(menu, "CreateCanvas", 12));
			Call(menu, "InitializeCanvas", 12);
			GameObject shop = ((GameObject[])Get(menu, "m_canvas_list"))[1];
			Transform funcs = shop.transform.Find("window/scroll_view/content/func_space");
			for (int i = 0; i < 120 && (bool)Get(menu, "m_shop_fade_proc"); i++) { StandIn.Step(); Call(menu, "ProcCanvas", 12); }
			Assert.False((bool)Get(menu, "m_shop_fade_proc"));
			void Click(string path) { UIManager.RequestBtnClick(shop.transform.Find(path).gameObject); Call(menu, "ProcCanvas", 12); StandIn.Step(); }
			bool Shown(string path) => funcs.Find(path).gameObject.activeSelf;

			// Nothing bought: every row offers only its buy button.
			foreach (string f in new[] { "exp", "gold", "encount", "damage" })
				Assert.True(!Shown(f + "/on") && !Shown(f + "/off") && Shown(f + "/non"));

			// The test's own purchase of the gold bonus: its switch shows, and only "on" makes it work.
			save.Sys_SetBill(true, SaveDataManager.SYS_BILL_GOLD);
			menu.Shop_RequestBtnAllUpdate();
			StandIn.Step();                                           // the shown buttons start (register) on the next frame
			Assert.True(Shown("gold/on") && Shown("gold/off") && !Shown("gold/non"));
			Assert.True(Shown("exp/non") && !Shown("exp/on"));
			Assert.False(save.Sys_CheckCanUseBill(SaveDataManager.SYS_BILL_GOLD));
			Click("window/scroll_view/content/func_space/gold/on");
			Assert.True(save.Sys_CheckCanUseBill(SaveDataManager.SYS_BILL_GOLD));
			Assert.True((bool)Get(menu, "m_data_changed"));
			Click("window/scroll_view/content/func_space/gold/off");
			Assert.False(save.Sys_CheckCanUseBill(SaveDataManager.SYS_BILL_GOLD));

			// Buy and restore: the licence check refuses this copy, so nothing reaches the store, and the bonus
			// bought in the store (the test's own purchase) is not taken when the focus comes back.
			int bills = AndroidJavaStandIn.BillingRequestCount, restores = AndroidJavaStandIn.RestoreRequestCount;
			var ids = (string[])typeof(PriritecBilling).GetField("ITEM_IDS", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
			AndroidJavaStandIn.SetBought(ids[0]);
			Click("window/scroll_view/content/func_space/exp/non");
			Click("window/scroll_view/content/lib_space/restore");
			StandIn.SendApplicationFocus(true);
			Assert.True((bool)Get(menu, "m_shop_entitled_check"));
			Assert.Equal(bills, AndroidJavaStandIn.BillingRequestCount);
			Assert.Equal(restores, AndroidJavaStandIn.RestoreRequestCount);
			Assert.False(save.Sys_GetBill(SaveDataManager.SYS_BILL_EXP));

			Click("back_area/back_btn");                               // back asks for the top menu
			Assert.Equal(3, (int)Get(menu, "m_turn_state"));
			Assert.Equal(0, (int)Get(menu, "m_menu_next_state"));
			Assert.Empty(log.FindAll(l => l.StartsWith("[Exception]") || l.StartsWith("[Error]")));
		}
		finally
		{
			StandIn.LogSink = Console.WriteLine;
			StandIn.Reset();
			if (Directory.Exists(folder)) Directory.Delete(folder, true);
		}
	}
}
