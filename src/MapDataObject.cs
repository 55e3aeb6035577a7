/*
 * Asset holding everything for one map: its tileset and tile data, its map type, and arrays of
 * player start points, warps, effects, NPCs, events and encounter areas. It also names the script
 * file and entry point to run on the first visit and on start, and where to return after escaping
 * from battle. The arrays default to null, so readers must allow for a map with none of a kind.
 */
using UnityEngine;
using CreativeSpore.RpgMapEditor;

public class MapDataObject : ScriptableObject
{
	public enum eMapType
	{
		Town,
		Dungeon,
		Field
	}

	//###############################################################################
	//	メンバ変数
	//###############################################################################
	[SerializeField]
	public	AutoTileset				TileSet						= null;					//!< タイルセットオブジェクト
	[SerializeField]
	public	AutoTileMapData			TileMap						= null;					//!< マップデータオブジェクト
	[SerializeField]
	public	eMapType				m_mapType					= eMapType.Town;		//!< マップ種別
	[SerializeField]
	public	bool					m_escapeUse					= false;				//!< 戦闘離脱を使用する
	[SerializeField]
	public	MapDataLocation[]		LocationDatas				= null;					//!< プレイヤー配置情報配列
	[SerializeField]
	public	MapDataWarp[]			WarpDatas					= null;					//!< ワープ情報配列
	[SerializeField]
	public	MapDataEffect[]			EffectDatas					= null;					//!< エフェクト配置情報配列
	[SerializeField]
	public	MapDataNPC[]			NPCDatas					= null;					//!< NPC配置情報配列
	[SerializeField]
	public	MapDataEvent[]			EventDatas					= null;					//!< イベント配列
	[SerializeField]
	public	MapDataEncount[]		m_encountDatas				= null;					//!< エンカウントデータ配列
	/// <summary>
	/// Each script is named by a placement point plus a file name, so the pairs below go together.
	/// </summary>
	[SerializeField]
	public	string					m_initEventData				= string.Empty;			//!< 初回スクリプト配置点
	[SerializeField]
	public	string					m_initEventFile				= string.Empty;			//!< 初回スクリプトファイル名
	[SerializeField]
	public	string					m_startEventData			= string.Empty;			//!< スクリプト配置点
	[SerializeField]
	public	string					m_startEventFile			= string.Empty;			//!< スクリプトファイル名
	[SerializeField]
	public	string					m_escapeMapName				= string.Empty;			//!< 戦闘離脱時、戻るマップ名
	/// <summary>
	/// Defaults to -1, and pairs with m_escapeMapName to name a placement number in the return map.
	/// </summary>
	[SerializeField]
	public	int						m_escapeLocationNumber		= -1;					//!< マップ配置のナンバー
}
