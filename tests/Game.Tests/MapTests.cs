using System.Collections.Generic;
using System.Reflection;
using CreativeSpore.RpgMapEditor;
using UnityEngine;
using Xunit;

/// <summary>Map exploration, encounter to battle: the map TestTown (src/Resources/MapData) and the game's own controllers.</summary>
public class MapTests
{
	// ---- set-up: the plainest objects the jobs use, made through the game's classes ----------------------------------

	private sealed class World
	{
		public CharacterManager Chara;
		public CacheManager Cache;
		public LoadDataManager Load;
		public MapScene Scene;
		public MainPlayerController Player;
		public AutoTileMap Map;
	}

	private static World MakeWorld(float _x, float _y)
	{
		StandIn.Reset();
		var w = new World();

		var root = new GameObject("SingletonObject");
		root.tag = TagName.SingletonObject;
		var list = root.AddComponent<ScriptableObjectList>();
		list.LoadData();
		// Settings assets not (yet) shipped: the plainest ones, as their classes default them.
		var data = (Dictionary<System.Type, ScriptableObject>)typeof(ScriptableObjectList)
			.GetField("m_data_list", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(list);
		if (data[typeof(CharacterManagerObject)] == null) data[typeof(CharacterManagerObject)] = ScriptableObject.CreateInstance<CharacterManagerObject>();
		if (data[typeof(CacheManagerObject)] == null) data[typeof(CacheManagerObject)] = ScriptableObject.CreateInstance<CacheManagerObject>();
		if (data[typeof(LoadDataManagerObject)] == null) data[typeof(LoadDataManagerObject)] = ScriptableObject.CreateInstance<LoadDataManagerObject>();
		w.Chara = root.AddComponent<CharacterManager>();
		w.Cache = root.AddComponent<CacheManager>();
		w.Load = root.AddComponent<LoadDataManager>();
		root.AddComponent<SaveDataManager>().AllReset();
		root.AddComponent<EventManager>();

		// The map, as Load_MapData_MapData hands it to the tile map.
		MapDataObject map_data = w.Cache.GetMapData("TestTown");
		Assert.NotNull(map_data);
		w.Map = new GameObject("AutoTileMap").AddComponent<AutoTileMap>();
		w.Map.MapData = map_data.TileMap;
		w.Map.Tileset = map_data.TileSet;
		w.Map.LoadMap();

		var player = new GameObject("Player");
		var anim = player.AddComponent<DirectionalAnimation>();
		anim.DirectionalAnimController = player.AddComponent<DirectionalAnimationController>();
		anim.TargetSpriteRenderer = player.AddComponent<SpriteRenderer>();
		player.AddComponent<CharacterMoveCustom>();
		w.Player = player.AddComponent<MainPlayerController>();
		w.Player.SetPosition(new Vector3(_x, _y, 0f));

		// The scene object only answers the character manager here (its own Start needs the map canvases).
		var scene_obj = new GameObject("MapScene");
		scene_obj.SetActive(false);
		w.Scene = scene_obj.AddComponent<MapScene>();

		StandIn.Step(0f);   // Start: the player registers with the character manager
		Assert.Same(w.Player, w.Chara.MainPlayer_GetCtrl());
		return w;
	}

	/// <summary>Frames of MapScene.Update's character part: CharacterManager.DoUpdate with nothing stopped.</summary>
	private static void Frames(World _w, int _count)
	{
		for (int i = 0; i < _count; i++)
		{
			StandIn.Step();
			_w.Chara.DoUpdate(_w.Scene, false, false);
		}
	}

	private static Vector3 Pos(World _w) { return _w.Player.transform.position; }

	private static void Near(Vector2 _expected, Vector3 _actual)
	{
		Assert.True(Vector2.Distance(_expected, _actual) < 0.001f, "expected " + _expected + ", was " + _actual);
	}

	private static int TurnState(MapScene _scene)
	{
		return (int)typeof(BaseScene).GetField("m_turn_state", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(_scene);
	}

	// ---- map exploration -------------------------------------------------------------------------------------------

	[Fact]
	public void PlayerWalksTheLoadedMapUntilItsWall()
	{
		// Cell (2,1) of TestTown; the border wall starts at x = 2.16.
		World w = MakeWorld(0.60f, -0.48f);
		Assert.Equal(10, w.Map.MapTileWidth);
		Assert.Equal(eTileCollisionType.BLOCK, w.Map.GetAutotileCollisionAtPosition(new Vector3(0.1f, -0.1f, 0f)));

		w.Chara.SetMainPlayerMoveDirection(Vector2.right);
		Frames(w, 30);
		Assert.True(Pos(w).x > 0.8f);
		Frames(w, 200);
		Assert.InRange(Pos(w).x, 1.95f, 2.05f);     // stopped with its rect against the wall
		Assert.Equal(-0.48f, Pos(w).y, 3);
	}

	[Fact]
	public void WallsSlideThePlayerAlongThemAndRoundCorners()
	{
		// Diagonal into the top wall: the blocked axis is kept, the other moves on.
		World w = MakeWorld(0.60f, -0.48f);
		w.Chara.SetMainPlayerMoveDirection(new Vector2(1f, 1f));
		Frames(w, 40);
		Assert.True(Pos(w).x > 0.85f);
		Assert.True(Pos(w).y + 0.2304f <= -0.2399f, "y = " + Pos(w).y);   // the (96 %) rect's top stays under the wall row

		// Straight up with the rect's right edge 0.05 over the wall block (cells 4..5, 3..4): bent round its corner.
		w = MakeWorld(0.90f, -1.44f);
		w.Chara.SetMainPlayerMoveDirection(Vector2.up);
		Frames(w, 90);
		Assert.True(Pos(w).y > -1.0f, "slid past the block, y = " + Pos(w).y);
		Assert.True(Pos(w).x < 0.86f);
	}

	[Fact]
	public void PlayerPlacedOverlappingAWallWalksOutOfIt()
	{
		// Placed as a map load places it, 0.1 into the border wall: the wall is ignored until the player is clear of it.
		World w = MakeWorld(2.10f, -0.96f);
		w.Player.CheckStartContain();
		w.Chara.SetMainPlayerMoveDirection(Vector2.left);
		Frames(w, 60);
		Assert.True(Pos(w).x < 1.8f, "x = " + Pos(w).x);
	}

	[Fact]
	public void PlayerCountsOneChipOfWalkingAndKeepsTheRest()
	{
		World w = MakeWorld(0.60f, -0.48f);
		MainPlayerController p = w.Player;
		// 0.30 units: one chip counted, 0.06 kept.
		for (int i = 0; i < 60 && Pos(w).x < 0.90f; i++)
		{
			StandIn.Step();
			p.UpdateDirectionUseDash(Vector2.right);
			p.UpdateMovement();
		}
		Assert.True(p.CheckMoveDistanceOverOneChipSize());
		Assert.False(p.CheckMoveDistanceOverOneChipSize());
	}

	[Fact]
	public void WarpsStayShutWhileTheLicenceIsRefused()
	{
		World w = MakeWorld(1.92f + 0.12f, -1.68f);   // standing on TestTown's warp rect (map events: EventScriptTests)
		PriritecLicence.Initialize();   // the stand-in refuses, as at start-up

		MapDataObject map_data = w.Cache.GetMapData("TestTown");
		var warp = new GameObject("Warp").AddComponent<WarpContlloer>();
		warp.SetWrapData(map_data.WarpDatas[0]);
		Assert.True(map_data.WarpDatas[0].CollisionData.Overlaps(w.Chara.GetMainCollRect()));
		Assert.False(warp.CheckCollision(w.Chara.GetMainCollRect()));

		// A frame of the map: no map change is asked for, the player keeps its place.
		Frames(w, 1);
		Assert.Equal(2.04f, Pos(w).x, 3);
		Assert.False((bool)typeof(MapScene).GetField("m_load_proc", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(w.Scene));
	}

	[Fact]
	public void CameraFollowsThePlayerButStaysInsideTheMap()
	{
		// The map scene's own camera on TestTown (map 2.40 x 1.92 from 0,0): the map's zoom shows more than the map, centred on it.
		MapScene scene = StartMapScene("camera");
		LoadMap(scene, "TestTown", -1);
		for (int i = 0; i < 30; i++) StandIn.Step();
		MoveCamera move = Camera.main.GetComponent<MoveCamera>();
		Transform player = CharacterManager.Instance.MainPlayer_GetCtrl().transform;
		Near(new Vector2(1.2f, -0.96f), move.transform.position);

		// A view smaller than the map follows the player walking left, and is pushed back inside at the left edge.
		move.ZoomRate = 8f;
		Input.SetKey(KeyCode.LeftArrow, true);
		for (int i = 0; i < 120; i++) StandIn.Step();
		Input.SetKey(KeyCode.LeftArrow, false);
		Rect view = move.GetCameraRect();
		Assert.True(view.width < 2.4f && view.height < 1.92f, "view " + view);
		Assert.Equal(0f, view.xMin, 2);
		Assert.InRange(view.center.y, player.position.y - 0.05f, player.position.y + 0.05f);   // follows on the free axis
		// Walking right to the wall, it follows to the map's right edge.
		Input.SetKey(KeyCode.RightArrow, true);
		for (int i = 0; i < 240; i++) StandIn.Step();
		Input.SetKey(KeyCode.RightArrow, false);
		Assert.True(player.position.x > 1.9f, "player at " + player.position);
		Assert.Equal(2.4f, move.GetCameraRect().xMax, 2);

		// The grassland F01 is wider than the field zoom's view: walking right, the camera's x follows the player's.
		LoadMap(scene, "F01_草原", -1);
		for (int i = 0; i < 30; i++) StandIn.Step();
		float start_x = move.transform.position.x;
		Input.SetKey(KeyCode.RightArrow, true);
		for (int i = 0; i < 180; i++) StandIn.Step();
		Input.SetKey(KeyCode.RightArrow, false);
		for (int i = 0; i < 60; i++) StandIn.Step();   // the camera's short lag
		Assert.True(move.transform.position.x > start_x + 0.5f, "camera at " + move.transform.position);
		Assert.InRange(move.transform.position.x, player.position.x - 0.05f, player.position.x + 0.05f);
	}

	// ---- encounter to battle ---------------------------------------------------------------------------------------

	/// <summary>ENCOUNT rows: ctrl (table number), id, weight, appear flag, nonappear flag, ..., menu bg (8), rate kind (9).</summary>
	private static void EncountRows(LoadDataManager _load, params int[][] _rows)
	{
		_load.m_encount_i = new int[_rows.Length, 11];
		_load.m_encount_enemy = new int[_rows.Length, LoadDataManager.ENCOUNT_ENEMY_LENGTH, 3];
		for (int i = 0; i < _rows.Length; i++)
		{
			for (int c = 0; c < _rows[i].Length; c++) _load.m_encount_i[i, c] = _rows[i][c];
			for (int e = 0; e < LoadDataManager.ENCOUNT_ENEMY_LENGTH; e++)
			{
				_load.m_encount_enemy[i, e, 0] = (e < 2) ? 10 + i * 10 + e : -1;   // two enemies a row
				_load.m_encount_enemy[i, e, 1] = 100;
			}
		}
	}

	[Fact]
	public void WalkingInAnEncounterZoneStartsTheBattleTurn()
	{
		World w = MakeWorld(0.60f, -0.48f);
		// table 0, weight 100, rate kind 4 (15..25 chips), menu bg 7
		EncountRows(w.Load, new[] { 0, 0, 100, 0, 0, 0, 0, 0, 7, 4, 0 });
		var zone = new MapDataEncount { m_all_map_collision = true, m_encountTableNumber = 0 };
		new GameObject("Encount").AddComponent<EncountController>().SetEncountData(zone);

		// Walk right and back along row 1 until the battle turn is asked for.
		int frames = 0;
		Vector2 dir = Vector2.right;
		while (TurnState(w.Scene) != 4 && frames < 3000)
		{
			if (Pos(w).x > 1.9f) dir = Vector2.left;
			if (Pos(w).x < 0.5f) dir = Vector2.right;
			w.Chara.SetMainPlayerMoveDirection(dir);
			Frames(w, 1);
			frames++;
		}
		Assert.Equal(4, TurnState(w.Scene));   // TURN_BATTLE_INIT
		Assert.Equal(0, w.Cache.m_encountTableIndex);
		Assert.Equal(7, w.Cache.m_encount_last_menu_bg);
		Assert.False(w.Player.TargetMove_CheckProc());

		// The battle side rolls the enemy ids of the picked row.
		w.Load.Encount_GetEnemyIDs(w.Cache.m_encountTableIndex);
		Assert.Equal(new[] { 10, 11, -1, -1, -1 }, w.Cache.m_encount_enemy_ids);
	}

	[Fact]
	public void EncounterCountdownFollowsTheRateKind()
	{
		World w = MakeWorld(0.60f, -0.48f);
		var zone = new MapDataEncount { m_all_map_collision = false, m_collsionData = new Rect(0f, -1f, 1f, 1f), m_encountTableNumber = 3 };
		int[] min = { 40, 35, 30, 20, 15 };
		int[] max = { 70, 60, 55, 35, 25 };
		Random.InitState(8);
		for (int kind = 0; kind < 5; kind++)
		{
			EncountRows(w.Load, new[] { 3, 0, 100, 0, 0, 0, 0, 0, 1, kind, 0 });
			var ctrl = new GameObject("Encount").AddComponent<EncountController>();
			ctrl.SetEncountData(zone);
			for (int run = 0; run < 5; run++)
			{
				int steps = 1;
				while (!ctrl.CheckEncount(new Rect(0.2f, -0.5f, 0.2f, 0.2f))) steps++;
				Assert.InRange(steps, min[kind] + 1, max[kind] + 1);   // the rolling step counts too
			}
			// Outside the zone no step counts.
			for (int i = 0; i < 100; i++) Assert.False(ctrl.CheckEncount(new Rect(5f, 5f, 0.2f, 0.2f)));
		}
	}

	[Fact]
	public void EncounterRowIsPickedByWeightAmongTheZoneRowsItsFlagsAllow()
	{
		World w = MakeWorld(0.60f, -0.48f);
		EventManager evt = EventManager.Instance;
		EncountRows(w.Load,
			new[] { 1, 0, 500, 0, 0, 0, 0, 0, 0, 0, 0 },    // another table
			new[] { 2, 0, 30, 0, 0, 0, 0, 0, 0, 0, 0 },     // weight 30
			new[] { 2, 1, 500, 901, 0, 0, 0, 0, 0, 0, 0 },  // needs flag 901 (unset)
			new[] { 2, 2, 70, 0, 0, 0, 0, 0, 0, 0, 0 },     // weight 70
			new[] { 2, 3, 0, 0, 0, 0, 0, 0, 0, 0, 0 });     // weight 0
		var ctrl = new GameObject("Encount").AddComponent<EncountController>();
		ctrl.SetEncountData(new MapDataEncount { m_encountTableNumber = 2 });

		Random.InitState(3);
		var counts = new int[5];
		for (int i = 0; i < 2000; i++) counts[ctrl.GetEncountTableIndex()]++;
		Assert.Equal(0, counts[0]);
		Assert.Equal(0, counts[2]);
		Assert.Equal(0, counts[4]);
		Assert.InRange(counts[1], 450, 750);    // about 30 %
		Assert.InRange(counts[3], 1250, 1550);  // about 70 %
	}

	// ---- the whole map load (MapScene.Load_MapData as the title starts it) -------------------------------------------

	/// <summary>Runs the map load as TitleScene's new game does (first-play save: the party), one frame for each step it yields.</summary>
	private static void LoadMap(MapScene _scene, string _map_name, int _location)
	{
		SaveDataManager.Instance.Private_FirstPlaySetting();
		IEnumerator<float> load = _scene.Load_MapData(_map_name, _location, false, false);
		int frames = 0;
		while (load.MoveNext())
		{
			StandIn.Step();
			Assert.True(++frames < 600, "the map load stalled");
		}
	}

	[Fact]
	public void MapLoadsWithItsWarpChestZoneEventAndNpc()
	{
		var log = new List<string>();
		StandIn.LogSink = log.Add;
		MapScene scene = StartMapScene("load");
		LoadMap(scene, "TestTown", -1);
		for (int i = 0; i < 30; i++) StandIn.Step();   // the init event, the fade-out, the main turn
		Assert.DoesNotContain(log, l => l.StartsWith("[Exception]") || l.StartsWith("[Error]"));
		Assert.Equal(1, TurnState(scene));

		// Each kind of map object under its tagged parent, set from TestTown's data (warp, chest row 0 at 5,5, zone, sign, NPCs).
		T[] Under<T>(string _tag) where T : Component { return GameObject.FindGameObjectWithTag(_tag).GetComponentsInChildren<T>(true); }
		Assert.Equal("TestTown", Assert.Single(Under<WarpContlloer>("Map/WarpData")).GetChangeMapName());
		Near(new Vector2(1.32f, -1.44f), Assert.Single(Under<TreasureController>("Map/TreasureData")).transform.position);
		Assert.Single(Under<EncountController>("Map/EncountData"));
		Near(new Vector2(0.36f, -1.68f), Assert.Single(Under<EventController>("Map/EventData")).transform.position);
		NPCController[] npcs = Under<NPCController>("Map/NpcData");
		Assert.Equal(2, npcs.Length);
		Assert.All(npcs, n => Assert.True(n.gameObject.activeSelf));   // shown again by the map's init event

		// The player at location 0, the chest's icon on the minimap (beside the MAP_ICON marks), the map's data cached.
		Near(new Vector2(0.60f, -0.72f), CharacterManager.Instance.MainPlayer_GetCtrl().transform.position);
		Assert.Equal(1, CacheManager.Instance.m_mapDataIndex);
		Transform icons = scene.transform.Find("MapUI/CanvasMapUI/Panel/minimap_area/small/mask/map_image/other_icon_area");
		Assert.NotNull(icons.Find("treasure"));
	}

	/// <summary>The loaded map's NPC with the given id.</summary>
	private static NPCController Npc(int _id)
	{
		foreach (NPCController n in GameObject.FindGameObjectWithTag("Map/NpcData").GetComponentsInChildren<NPCController>())
		{
			if (n.GetSelfID() == _id) { return n; }
		}
		return null;
	}

	[Fact]
	public void NpcsWalkAtRandomInTheirAreaOrAlongTheirRouteAndBlockThePlayer()
	{
		MapScene scene = StartMapScene("npc");
		LoadMap(scene, "TestTown", -1);
		for (int i = 0; i < 30; i++) StandIn.Step();
		Random.InitState(11);
		NPCController walker = Npc(0), route = Npc(1);

		// 12 s: the route NPC stops at its waypoints in order and wraps; the walker takes steps of up to 0.24 in four
		// directions (less when something blocks it) and stays in its area (cells 2,3..2,5: the centre of its rect).
		var stops = new List<Vector2>();
		Vector2 walker_prev = walker.transform.position;
		int walker_steps = 0;
		for (int i = 0; i < 720; i++)
		{
			StandIn.Step();
			Vector2 r = route.transform.position;
			if (!route.Move_CheckMoving() && (stops.Count == 0 || Vector2.Distance(stops[stops.Count - 1], r) > 0.01f)) stops.Add(r);
			Vector2 w = walker.transform.position;
			Assert.True(new Rect(0.48f, -1.44f, 0.24f, 0.72f).Contains(w + new Vector2(0f, 0.12f)), "walker left its area: " + w);
			if (!walker.Move_CheckMoving() && Vector2.Distance(w, walker_prev) > 0.01f)
			{
				Vector2 d = w - walker_prev;
				Assert.True(Mathf.Abs(d.x) < 0.001f && Mathf.Abs(d.y) < 0.25f, "step " + d.x + "," + d.y);
				walker_prev = w;
				walker_steps++;
			}
		}
		Assert.True(walker_steps >= 2, "walker steps " + walker_steps);
		var route_points = new[] { new Vector2(1.80f, -1.44f), new Vector2(1.80f, -1.20f), new Vector2(1.80f, -0.96f) };
		Assert.True(stops.Count >= 5, "stops " + stops.Count);
		int first = 0;
		while (Vector2.Distance(route_points[first], stops[0]) > 0.01f) first++;   // where it was when watching began
		for (int i = 0; i < 5; i++) Near(route_points[(first + i) % 3], stops[i]);

		// The walker held where it stands: the player walking down its column stops against the walker's rect.
		while (walker.Move_CheckMoving()) StandIn.Step();
		walker.Move_SetAutoCancel(true);
		Vector3 held = walker.transform.position;
		Input.SetKey(KeyCode.DownArrow, true);
		for (int i = 0; i < 120; i++) StandIn.Step();
		Input.SetKey(KeyCode.DownArrow, false);
		float y = CharacterManager.Instance.MainPlayer_GetCtrl().transform.position.y;
		Assert.InRange(y, held.y + 0.23f, held.y + 0.28f);   // within a step above its rect; free, it would walk on to -1.68
		Near(held, walker.transform.position);
	}

	[Fact]
	public void ChestRefusesToOpenWhileItsBagIsFullThenGivesItsReward()
	{
		MapScene scene = StartMapScene("chest");
		LoadMap(scene, "TestTown", -1);
		for (int i = 0; i < 30; i++) StandIn.Step();
		SaveDataManager save = SaveDataManager.Instance;
		LoadDataManager data = LoadDataManager.Instance;
		CharacterManager chara = CharacterManager.Instance;
		// Chest 0 (cell 5,5) holds one item of id 1 here (a bag 0 reward); bag 0 is full.
		data.m_treasure_item[0, 0, 0] = 1;
		data.m_treasure_item[0, 0, 1] = 1;
		data.m_treasure_item[0, 0, 2] = 1;
		while (save.Item_CheckEquipFreeSpace(0, 1)) save.Item_NewAdd(0, 1, 1, true);
		GameObject sys_mes = GameObject.FindGameObjectWithTag("UIs/Canvas").transform.Find("SysMes").gameObject;

		// Below the chest facing up, the check button (circle) opens it.
		chara.MainPlayer_GetCtrl().SetPosition(new Vector3(1.32f, -1.68f, 0f));   // cell (5,6), as the map load places the player
		Input.SetKey(KeyCode.UpArrow, true);
		StandIn.Step();
		Input.SetKey(KeyCode.UpArrow, false);
		SpriteRenderer hint = GameObject.FindGameObjectWithTag("Map/TreasureData").GetComponentInChildren<EmotionController>().GetComponent<SpriteRenderer>();
		Assert.NotNull(hint.sprite);   // the chest's hint icon has its picture (the shipped emotion sprites)
		Assert.Equal(1f, hint.color.a);
		void Check()
		{
			Input.SetKey(KeyCode.Z, true);
			StandIn.Step();
			Input.SetKey(KeyCode.Z, false);
			for (int i = 0; i < 5; i++) StandIn.Step();
		}
		Check();
		Assert.True(sys_mes.activeSelf);
		Assert.Equal(LocaleTextNames.GetLocaleText(477).Replace("【アイテム】", LocaleTextNames.GetLocaleText(18)), sys_mes.GetComponentInChildren<UnityEngine.UI.Text>().text);
		Assert.False(save.Treasure_CheckOpen(0));

		// The message's OK, tapped (its Button's own click wiring), closes it.
		void Ok()
		{
			UIManager.RequestBtnClick(sys_mes.transform.Find("button_space/single/yes").gameObject);
			for (int i = 0; i < 40; i++) StandIn.Step();
			Assert.False(sys_mes.activeSelf);
		}
		// Closed, a slot freed: the chest opens, gives the item and says so.
		Ok();
		save.Item_Release(0, 0);
		Check();
		Assert.True(save.Treasure_CheckOpen(0));
		Assert.True(sys_mes.activeSelf);
		Assert.Contains(data.Item_GetName(1), sys_mes.GetComponentInChildren<UnityEngine.UI.Text>().text);

		// OK closes the reward's message too.
		Ok();
	}

	[Fact]
	public void PlayerSentToACellRoundAWallWalksThroughARelayCorner()
	{
		// From cell (3,5) to cell (7,2): the straight line crosses the wall block (cells 4..5, 3..4).
		World w = MakeWorld(0.84f, -1.44f);
		w.Chara.MainPlayer_GotoMapIndex(7, 2);
		float corner = 99f;
		for (int i = 0; i < 600 && w.Chara.MainPlayer_MoveWait(); i++)
		{
			Frames(w, 1);
			Rect rect = w.Chara.GetMainCollRect();
			Assert.False(rect.Overlaps(new Rect(0.96f, -1.20f, 0.48f, 0.48f)), "walked into the wall at " + Pos(w));
			corner = Mathf.Min(corner, Vector2.Distance(Pos(w), new Vector2(1.80f, -1.44f)));
		}
		Assert.False(w.Chara.MainPlayer_MoveWait());
		Near(new Vector2(1.80f, -0.72f), Pos(w));   // standing in the cell, as Player_SetPosition(7, 2) places it
		Assert.True(corner < 0.03f, "passed the corner at " + corner);   // along row 5 first, then up column 7
	}

	// ---- field shop (the Map scene from its prefab, src/Resources/Views/Map) ---------------------------------------

	/// <summary>Starts the game to the title, loads the Map scene as the host registers it, and returns it.</summary>
	private static MapScene StartMapScene(string _tag)
	{
		Application.persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "map-tests-" + _tag + "-" + System.Guid.NewGuid().ToString("N"));
		GameHost.Start(false);
		Assert.True(GameHost.RunUntilTitle(1000));
		SaveDataManager.Instance.Private_AllInitialize(false);
		UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(eUserSceneKind.Map.GetPath());
		MapScene scene = null;
		for (int i = 0; i < 20 && scene == null; i++)
		{
			StandIn.Step();
			scene = Object.FindObjectOfType<MapScene>();
		}
		Assert.NotNull(scene);
		StandIn.Step();
		return scene;
	}

	private static T Field<T>(MapScene _scene, string _name)
	{
		return (T)typeof(MapScene).GetField(_name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_scene);
	}

	/// <summary>Taps a shop button (path under the shop canvas) through its Button's click wiring and lets the scene take it.</summary>
	private static void Tap(string _path)
	{
		GameObject canvas = GameObject.Find("MapScene").transform.Find("CanvasShop").gameObject;
		Transform target = canvas.transform.Find(_path);
		Assert.True(target != null, _path);
		UIManager.RequestBtnClick(target.gameObject);
		for (int i = 0; i < 20; i++) StandIn.Step();   // a tab moves up for 0.2 s before its event
	}

	private static string ShopText(string _tag) { return GameObject.FindGameObjectWithTag(_tag).GetComponent<UnityEngine.UI.Text>().text; }

	[Fact]
	public void FieldShopSellsMaterialsForGoldThroughItsScreens()
	{
		var log = new List<string>();
		StandIn.LogSink = log.Add;
		MapScene scene = StartMapScene("shop");
		SaveDataManager save = SaveDataManager.Instance;
		save.User_AddGold(100 - save.User_GetGold());

		scene.Shop_RequestProcStart(1);   // as the event script's shop command does: the item shop
		StandIn.Step();
		Assert.True(Field<bool>(scene, "m_shop_proc"));
		Tap("Choise/Buy");
		Tap("List/Panel/DataListSpace/TabSpace/Tab_3");                       // materials: herb (10 G), slime jelly
		Assert.Equal(300, Field<int>(scene, "m_shop_select_index"));
		// The tab row is one group: the pressed tab stands raised, the one pressed before is pulled back down.
		Transform tabs = GameObject.Find("MapScene").transform.Find("CanvasShop/List/Panel/DataListSpace/TabSpace");
		Assert.True(tabs.Find("Tab_3").GetComponent<UnityEngine.UI.Image>().rectTransform.anchoredPosition.y > 0f);
		Assert.Equal(0f, tabs.Find("Tab_0").GetComponent<UnityEngine.UI.Image>().rectTransform.anchoredPosition.y);
		// A quick change of mind: Tab_0, then Tab_3 again while both still move; the last one pressed wins.
		UIManager.RequestBtnClick(tabs.Find("Tab_0").gameObject);
		for (int i = 0; i < 4; i++) StandIn.Step();
		Tap("List/Panel/DataListSpace/TabSpace/Tab_3");
		Assert.Equal(300, Field<int>(scene, "m_shop_select_index"));
		Assert.True(tabs.Find("Tab_3").GetComponent<UnityEngine.UI.Image>().rectTransform.anchoredPosition.y > 0f);
		Assert.Equal(0f, tabs.Find("Tab_0").GetComponent<UnityEngine.UI.Image>().rectTransform.anchoredPosition.y);
		Transform content = GameObject.FindGameObjectWithTag("Map/Shop/List/List/Content").transform;
		Assert.Equal(2, content.childCount);                                   // the tab's list, made anew, stands from the top
		Assert.Equal(0f, ((RectTransform)content.GetChild(0)).anchoredPosition.y);
		Assert.True(((RectTransform)content.GetChild(1)).anchoredPosition.y < 0f);
		void Row(int _index)
		{
			UIManager.RequestBtnClick(GameObject.FindGameObjectWithTag("Map/Shop/List/List/Content").transform.GetChild(_index).gameObject);
			for (int i = 0; i < 20; i++) StandIn.Step();
		}
		Row(1);                                                                // a tap on the second row chooses it
		Assert.Equal(301, Field<int>(scene, "m_shop_select_index"));
		Row(0);
		Assert.Equal(300, Field<int>(scene, "m_shop_select_index"));
		Tap("List/Panel/Data/Yes");
		Assert.Equal(2, Field<int>(scene, "m_shop_proc_kind"));                // count editor
		Tap("Count/window/ButtonSpace/Button_0/ArrowSpace/Up");
		Tap("Count/window/ButtonSpace/Button_0/ArrowSpace/Up");
		Assert.Equal("3", ShopText("Map/Shop/Count/DigitText_1"));
		Tap("Count/window/Yes");
		Tap("Check/window/Yes");
		Assert.Equal(70, save.User_GetGold());
		Assert.Equal(3, save.m_material_sh[0, 0]);
		Assert.Equal(1, Field<int>(scene, "m_shop_proc_kind"));                // back in the list

		// Selling two of them back at 5 G each.
		Tap("back_button_space/BackButton");
		Tap("Choise/Sell");
		Tap("List/Panel/DataListSpace/TabSpace/Tab_3");
		Tap("List/Panel/Data/Yes");
		Tap("Count/window/ButtonSpace/Button_0/ArrowSpace/Up");
		Tap("Count/window/Yes");
		Tap("Check/window/Yes");
		Assert.Equal(80, save.User_GetGold());
		Assert.Equal(1, save.m_material_sh[0, 0]);

		Tap("back_button_space/BackButton");
		Tap("back_button_space/BackButton");
		Assert.False(Field<bool>(scene, "m_shop_proc"));
		Assert.DoesNotContain(log, l => l.StartsWith("[Exception]"));
	}

	/// <summary>Opens shop _shop, buys from tab _tab and asks for the first row.</summary>
	private static void AskFirstRow(MapScene _scene, int _shop, int _tab)
	{
		_scene.Shop_RequestProcStart(_shop);
		StandIn.Step();
		Tap("Choise/Buy");
		if (_tab != 0) Tap("List/Panel/DataListSpace/TabSpace/Tab_" + _tab);
		Tap("List/Panel/Data/Yes");
	}

	[Fact]
	public void FieldShopRefusesWithTheReasonWhenGoldBagOrMaterialLimitIsShort()
	{
		MapScene scene = StartMapScene("shop-refuse");
		SaveDataManager save = SaveDataManager.Instance;
		int list = 1;

		// Gold: the bronze sword costs 100.
		save.Chara_NewEntry(0);
		save.User_AddGold(99 - save.User_GetGold());
		AskFirstRow(scene, 0, 0);
		Assert.Equal(list, Field<int>(scene, "m_shop_proc_kind"));
		Assert.True(Field<bool>(scene, "m_shop_list_window_proc"));
		Assert.Equal(LocaleTextNames.GetLocaleText(277), ShopText("Map/Shop/List/Cancel/Text"));
		Tap("List/Panel/Cancel/Space/Close");
		Assert.False(Field<bool>(scene, "m_shop_list_window_proc"));
		// Its change button: the sword's attack against Allen's, in his space of the status window.
		Tap("List/Panel/ChangeButton");
		Transform space = GameObject.Find("MapScene").transform.Find("CanvasShop/Status/window/space/space_1");
		Assert.True(space != null && space.gameObject.activeInHierarchy);
		Assert.Equal(save.Chara_GetAttackAtMenu(0).ToString(), space.Find("prev").GetComponent<UnityEngine.UI.Text>().text);
		Tap("back_button_space/BackButton");
		Assert.False(space.gameObject.activeInHierarchy);
		Tap("back_button_space/BackButton");
		Tap("back_button_space/BackButton");

		// Bag: no free weapon slot (gold is enough now).
		save.User_AddGold(1000);
		while (save.Item_CheckEquipFreeSpace(0, 1)) save.Item_NewAdd(0, 1, 1, true);
		AskFirstRow(scene, 0, 0);
		Assert.Equal(LocaleTextNames.GetLocaleText(278).Replace("【装備】", LocaleTextNames.GetLocaleText(18)), ShopText("Map/Shop/List/Cancel/Text"));
		Tap("List/Panel/Cancel/Space/Close");
		Tap("back_button_space/BackButton");
		Tap("back_button_space/BackButton");

		// Material limit: 99 herbs held.
		save.Item_NewAdd(4, 0, 99);
		AskFirstRow(scene, 1, 3);
		Assert.Equal(LocaleTextNames.GetLocaleText(279), ShopText("Map/Shop/List/Cancel/Text"));
		Assert.Equal(1099, save.User_GetGold());   // nothing was bought
	}

	[Fact]
	public void ShopCountEditorWrapsDownToWhatGoldAndLimitAllow()
	{
		MapScene scene = StartMapScene("shop-count");
		SaveDataManager save = SaveDataManager.Instance;
		save.User_AddGold(1000 - save.User_GetGold());
		save.Item_NewAdd(4, 0, 9);                      // herbs: limit 99, 9 held -> at most 90
		AskFirstRow(scene, 1, 3);
		Assert.Equal(2, Field<int>(scene, "m_shop_proc_kind"));
		Assert.Equal(1, Field<int>(scene, "m_shop_proc_count"));

		Tap("Count/window/ButtonSpace/Button_0/ArrowSpace/Down");    // below 1: the most that can be bought
		Assert.Equal(90, Field<int>(scene, "m_shop_proc_count"));
		Assert.Equal("0", ShopText("Map/Shop/Count/DigitText_1"));
		Assert.Equal("9", ShopText("Map/Shop/Count/DigitText_2"));
		Tap("Count/window/ButtonSpace/Button_1/ArrowSpace/Up");      // +10 over the top stays at the top
		Assert.Equal(90, Field<int>(scene, "m_shop_proc_count"));
		Tap("Count/window/ButtonSpace/Button_1/ArrowSpace/Down");    // -10
		Assert.Equal(80, Field<int>(scene, "m_shop_proc_count"));

		// With 500 G (10 G each) the wrap lands on what the gold pays for.
		save.User_AddGold(-500);
		Tap("Count/window/ButtonSpace/Button_2/ArrowSpace/Down");    // -100: clamped to 1
		Assert.Equal(1, Field<int>(scene, "m_shop_proc_count"));
		Tap("Count/window/ButtonSpace/Button_0/ArrowSpace/Down");
		Assert.Equal(50, Field<int>(scene, "m_shop_proc_count"));
		Tap("Count/window/Yes");
		Tap("Check/window/Yes");
		Assert.Equal(0, save.User_GetGold());
		Assert.Equal(59, save.m_material_sh[0, 0]);
	}
}
