// Stand-in for AutoTileMap (CreativeSpore RpgMapEditor): holds the loaded map's size and per-cell collision, and answers collision queries; draws no tiles.
using UnityEngine;

namespace CreativeSpore.RpgMapEditor
{
	/// <summary>
	/// The map lies right and down from this object's position: cell (x, y) covers
	/// [x * CellSize.x, (x + 1) * CellSize.x) to the right and [y * CellSize.y, (y + 1) * CellSize.y) downward.
	/// </summary>
	public class AutoTileMap : MonoBehaviour
	{
		public static AutoTileMap Instance { get; private set; }

		/// <summary>Map and tile set shown; LoadMap takes them from the game's map asset (CacheManager) when there is one.</summary>
		public AutoTileMapData MapData;
		public AutoTileset Tileset;

		/// <summary>Low mode: animated tiles stay on their first frame.</summary>
		public bool m_chip_anim_cancel;

		/// <summary>Shows the whole map in small (a blank texture of one pixel per tile).</summary>
		public SpriteRenderer EditorMinimapRender;

		public bool IsLoading { get; private set; }
		public int MapTileWidth { get; private set; }
		public int MapTileHeight { get; private set; }

		public Vector2 CellSize
		{
			get
			{
				float w = (Tileset != null) ? Tileset.TileWidth : AutoTileset.DefaultTileSize;
				float h = (Tileset != null) ? Tileset.TileHeight : AutoTileset.DefaultTileSize;
				return new Vector2(w / AutoTileset.PixelToUnits, h / AutoTileset.PixelToUnits);
			}
		}

		// QUESTION: the seam correction the real tile chunks start with is unknown; 0 = none.
		private float m_chunk_correct_u0;
		private float m_chunk_correct_u1;
		private float m_chunk_correct_v0;
		private float m_chunk_correct_v1;

		private eTileCollisionType[] m_collisions = new eTileCollisionType[0];
		private GameObject m_tile_chunk_pool;
		private bool m_loaded;

		void Awake()
		{
			if (Instance == null)
			{
				Instance = this;
			}
		}

		void Start()
		{
			if (!m_loaded)
			{
				LoadMap();
			}
		}

		void OnDestroy()
		{
			if (Instance == this)
			{
				Instance = null;
			}
		}

		/// <summary>Loads the map the game has chosen (its map asset) and builds the cells.</summary>
		public void LoadMap()
		{
			IsLoading = true;
			CacheManager cache = FindObjectOfType<CacheManager>();
			AutoTileMapObject map_obj = (cache != null) ? cache.GetMapData() : null;
			if (map_obj != null && map_obj.MapData != null)
			{
				MapData = map_obj.MapData;
				Tileset = map_obj.TileSet;
			}
			RefreshAllTiles();
			MinimapCreate();
			m_loaded = true;
			IsLoading = false;
		}

		/// <summary>Rebuilds every cell from the map data.</summary>
		public void RefreshAllTiles()
		{
			AutoTileMapSerializeData data = (MapData != null) ? MapData.Data : null;
			MapTileWidth = (data != null) ? Mathf.Max(0, data.TileMapWidth) : 0;
			MapTileHeight = (data != null) ? Mathf.Max(0, data.TileMapHeight) : 0;
			m_collisions = new eTileCollisionType[MapTileWidth * MapTileHeight];
			for (int i = 0; i < m_collisions.Length; ++i)
			{
				m_collisions[i] = CellCollision(data, i);
			}
		}

		/// <summary>
		/// From the top layer down, the first tile that is neither empty nor overlay decides; a cell
		/// with only overlay tiles is OVERLAY, one with no tile EMPTY. Overlay and fog layers don't collide.
		/// </summary>
		private eTileCollisionType CellCollision(AutoTileMapSerializeData _data, int _cell)
		{
			eTileCollisionType result = eTileCollisionType.EMPTY;
			if (_data == null || _data.TileData == null) { return result; }
			for (int i = _data.TileData.Count - 1; i >= 0; --i)
			{
				AutoTileMapSerializeData.TileLayer layer = _data.TileData[i];
				if (layer == null || layer.Tiles == null || _cell >= layer.Tiles.Length) { continue; }
				if (layer.LayerType == eLayerType.Overlay || layer.LayerType == eLayerType.FogOfWar) { continue; }
				int id = layer.Tiles[_cell];
				if (id < 0) { continue; }
				eTileCollisionType type = (Tileset != null) ? Tileset.GetCollisionType(id) : eTileCollisionType.PASSABLE;
				if (type == eTileCollisionType.OVERLAY) { result = type; continue; }
				if (type != eTileCollisionType.EMPTY) { return type; }
			}
			return result;
		}

		/// <summary>Collision of the cell under a world position; EMPTY outside the map.</summary>
		public eTileCollisionType GetAutotileCollisionAtPosition(Vector3 vPos)
		{
			Vector2 cell = CellSize;
			Vector3 origin = transform.position;
			int x = Mathf.FloorToInt((vPos.x - origin.x) / cell.x);
			int y = Mathf.FloorToInt((origin.y - vPos.y) / cell.y);
			if (x < 0 || y < 0 || x >= MapTileWidth || y >= MapTileHeight) { return eTileCollisionType.EMPTY; }
			return m_collisions[y * MapTileWidth + x];
		}

		/// <summary>Draws (through the debug GUI) a rectangle over every cell that blocks.</summary>
		public void DebugDrawCollisions(Texture2D _tex)
		{
			Vector2 cell = CellSize;
			Vector3 origin = transform.position;
			for (int y = 0; y < MapTileHeight; ++y)
			{
				for (int x = 0; x < MapTileWidth; ++x)
				{
					eTileCollisionType type = m_collisions[y * MapTileWidth + x];
					if (type == eTileCollisionType.NONE || type == eTileCollisionType.OVERLAY) { continue; }
					Util.WorldPositionToScreenDrawGUIRect(
						new Vector2(origin.x + x * cell.x, origin.y - (y + 1) * cell.y),
						new Vector2(origin.x + (x + 1) * cell.x, origin.y - y * cell.y),
						_tex);
				}
			}
		}

		/// <summary>Turns the tile meshes (a holder object here) on or off.</summary>
		public void SetTileChunkPoolActive(bool _active)
		{
			if (m_tile_chunk_pool == null)
			{
				m_tile_chunk_pool = new GameObject("TileChunkPool");
				m_tile_chunk_pool.transform.SetParent(transform, false);
			}
			m_tile_chunk_pool.SetActive(_active);
		}

		// Texture-coordinate insets of the tile chunks against seams; kept only, as no tile is drawn.
		public float GetTileChunkCorrect_u0() { return m_chunk_correct_u0; }
		public float GetTileChunkCorrect_u1() { return m_chunk_correct_u1; }
		public float GetTileChunkCorrect_v0() { return m_chunk_correct_v0; }
		public float GetTileChunkCorrect_v1() { return m_chunk_correct_v1; }
		public void SetTileChunkCorrect_u0(float _value) { m_chunk_correct_u0 = _value; }
		public void SetTileChunkCorrect_u1(float _value) { m_chunk_correct_u1 = _value; }
		public void SetTileChunkCorrect_v0(float _value) { m_chunk_correct_v0 = _value; }
		public void SetTileChunkCorrect_v1(float _value) { m_chunk_correct_v1 = _value; }

		private void MinimapCreate()
		{
			if (EditorMinimapRender == null)
			{
				GameObject obj = new GameObject("EditorMinimap");
				obj.transform.SetParent(transform, false);
				EditorMinimapRender = obj.AddComponent<SpriteRenderer>();
			}
			int w = Mathf.Max(1, MapTileWidth);
			int h = Mathf.Max(1, MapTileHeight);
			Texture2D tex = new Texture2D(w, h);
			EditorMinimapRender.sprite = Sprite.Create(tex, new Rect(0, 0, w, h), new Vector2(0f, 1f));
		}
	}
}
