// Stand-in for AutoTileset (CreativeSpore RpgMapEditor): the tile set's size and the collision kind of each tile id (no images).
using UnityEngine;

namespace CreativeSpore.RpgMapEditor
{
	public class AutoTileset : ScriptableObject
	{
		/// <summary>Pixels per world unit of the tile sprites.</summary>
		public const float PixelToUnits = 100f;
		/// <summary>
		/// The game places tiles 0.24 units apart (chests, map icons and event rects use 0.24), so a
		/// tile is 24 pixels.
		/// </summary>
		public const int DefaultTileSize = 24;

		public int TileWidth = DefaultTileSize;
		public int TileHeight = DefaultTileSize;

		/// <summary>Collision kind by tile id; ids past the end are passable.</summary>
		public eTileCollisionType[] AutotileCollType = new eTileCollisionType[0];

		public eTileCollisionType GetCollisionType(int _tile_id)
		{
			if (_tile_id < 0) { return eTileCollisionType.EMPTY; }
			if (AutotileCollType == null || _tile_id >= AutotileCollType.Length) { return eTileCollisionType.PASSABLE; }
			return AutotileCollType[_tile_id];
		}
	}
}
