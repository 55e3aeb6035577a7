/*
 * Asset pairing a tileset with its tile map data, both null by default, with no other data or
 * logic.
 */
using UnityEngine;
using CreativeSpore.RpgMapEditor;

public class AutoTileMapObject : ScriptableObject
{
	//###############################################################################
	//	メンバ変数
	//###############################################################################
	[SerializeField]
	public	AutoTileset			TileSet					= null;			//!< タイルセットオブジェクト
	[SerializeField]
	public	AutoTileMapData		MapData					= null;			//!< マップデータオブジェクト
}
