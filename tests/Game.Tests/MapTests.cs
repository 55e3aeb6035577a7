using System.Collections.Generic;
using System.Reflection;
using CreativeSpore.RpgMapEditor;
using UnityEngine;
using Xunit;

/// <summary>Map exploration (J7), encounter to battle (J8): the map TestTown (src/Resources/MapData) and the game's own controllers.</summary>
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

	private static int TurnState(MapScene _scene)
	{
		return (int)typeof(BaseScene).GetField("m_turn_state", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(_scene);
	}

	// ---- J7: map exploration -------------------------------------------------------------------------------------------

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
	public void WarpsAndMapEventsStayShutWhileTheLicenceIsRefused()
	{
		World w = MakeWorld(1.92f + 0.12f, -1.68f);   // standing on TestTown's warp and event rects
		PriritecLicence.Initialize();   // the stand-in refuses, as at start-up

		MapDataObject map_data = w.Cache.GetMapData("TestTown");
		var warp = new GameObject("Warp").AddComponent<WarpContlloer>();
		warp.SetWrapData(map_data.WarpDatas[0]);
		Assert.True(map_data.WarpDatas[0].CollisionData.Overlaps(w.Chara.GetMainCollRect()));
		Assert.False(warp.CheckCollision(w.Chara.GetMainCollRect()));

		var ev_data = map_data.EventDatas[0];
		ev_data.m_collTrigger = MapDataEvent.eCollTriggerKind.Player;
		ev_data.m_position = new Vector2(2.04f, -1.68f);
		var ev = new GameObject("Event").AddComponent<EventController>();
		ev.SetEventData(ev_data);
		ev.Initialize(null);
		Assert.False(ev.CheckEventer(EventManager.Instance));

		// A frame of the map: no map change is asked for, the player keeps its place.
		Frames(w, 1);
		Assert.Equal(2.04f, Pos(w).x, 3);
		Assert.False((bool)typeof(MapScene).GetField("m_load_proc", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(w.Scene));
	}

	[Fact]
	public void CameraFollowsThePlayerButStaysInsideTheMap()
	{
		World w = MakeWorld(0.36f, -0.96f);   // near TestTown's left edge (map 2.40 x 1.92 from 0,0)
		var cam_obj = new GameObject("Main Camera");
		cam_obj.tag = "MainCamera";
		cam_obj.transform.position = new Vector3(1.2f, -0.96f, -10f);
		var cam = cam_obj.AddComponent<Camera>();
		cam.orthographic = true;
		var move = cam_obj.AddComponent<MoveCamera>();
		move.ZoomRate = 8f;   // a view smaller than the map
		move.SetTrakingTarget(w.Player.transform);
		Frames(w, 120);

		Rect view = move.GetCameraRect();
		Assert.True(view.width < 2.4f && view.height < 1.92f, "view " + view);
		Assert.Equal(0f, view.xMin, 2);                 // pushed back inside at the left edge
		Assert.InRange(view.center.y, -0.96f - 0.05f, -0.96f + 0.05f);   // follows on the free axis

		// A view wider than the map is centred on it.
		move.ZoomRate = 1f;
		Frames(w, 5);
		Assert.Equal(1.2f, move.GetCameraRect().center.x, 2);
	}

	// ---- J8: encounter to battle ---------------------------------------------------------------------------------------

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
}
