/*
 * Holds one shared cache of game assets and location state. Map data, character animations, NPC
 * templates, the player chip, fonts and UI canvas prefabs are loaded from Resources on first
 * request and kept until the matching Release call or AllRelease clears the field. Menu and battle
 * backgrounds and two effect objects come from Addressables instead: the Load or Request call only
 * starts the load, and callers poll the matching Check method, which reports loading while the
 * field is still null, before reading the result. Fixed icons and fonts come from a
 * CacheManagerObject fetched in Awake, and SetMapData with the public fields carries map, escape
 * and encounter state between scenes.
 */
using System;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement;
using CreativeSpore.RpgMapEditor;

/**
 * @brief キャッシュ管理マネージャ
 */
public class CacheManager : SingletonMonoBehaviour<CacheManager>
{
	/// <summary>
	/// Each value is also the slot in m_prefab_canvas, so the values must stay 0 to 12, in step
	/// with PREFAB_CANVAS_LENGTH and the switch in GetPrefabCanvas.
	/// </summary>
	public enum ePrefabCanvas : int
	{
		Chara	= 0,
		Config,
		Equip,
		Item,
		MenuBg,
		MenuTop,
		Party,
		Quest,
		Save,
		Skill,
		Strength,
		Help,
		Shop,
	};

	//--------------------------------------------------------------
	// パス情報
	//--------------------------------------------------------------
	private const string MAP_DATA_PATH = "MapData/";
	private const string CHARA_ANIM_PATH = "CharaAnim";
	private const string NPC_TEMP_PATH = "MapDataTemplate/NpcDataTemplate";
	private const string PLAYER_CHIP_PATH = "Texture/player_chip";
	/// <summary>
	/// Prefix for Addressables keys; LoadMenuBG appends the background number padded to two digits.
	/// </summary>
	private const string MENU_BG_PATH = "Texture_menu_bg_";
	private const string STATUS_FONT_RED_PATH = "Font/status_font_red";
	private const string STATUS_FONT_BLUE_PATH = "Font/status_font_blue";
	/// <summary>
	/// Prefix for battle background keys, padded the same way by LoadBattleBG.
	/// </summary>
	private const string BATTLE_BG_PATH = "Texture_btlbg_";

	private const string PREFAB_CANVAS_PATH = "Prefabs/Canvas/";
	private const string CANVAS_CHARA_PATH = "Prefabs/Canvas/canvas_chara";
	private const string CANVAS_CONFIG_PATH = "Prefabs/Canvas/canvas_config";
	private const string CANVAS_EQUIP_PATH = "Prefabs/Canvas/canvas_equip";
	private const string CANVAS_ITEM_PATH = "Prefabs/Canvas/canvas_item";
	private const string CANVAS_MENU_BG_PATH = "Prefabs/Canvas/canvas_menu_bg";
	private const string CANVAS_MENU_TOP_PATH = "Prefabs/Canvas/canvas_menu_top";
	private const string CANVAS_PARTY_PATH = "Prefabs/Canvas/canvas_party";
	private const string CANVAS_QUEST_PATH = "Prefabs/Canvas/canvas_quest";
	private const string CANVAS_SAVE_PATH = "Prefabs/Canvas/canvas_save";
	private const string CANVAS_SKILL_PATH = "Prefabs/Canvas/canvas_skill";
	private const string CANVAS_STRENGTH_PATH = "Prefabs/Canvas/canvas_strength";
	private const string CANVAS_HELP_PATH = "Prefabs/Canvas/canvas_help";
	private const string CANVAS_SHOP_PATH = "Prefabs/Canvas/canvas_shop";

	/// <summary>
	/// Must equal the number of ePrefabCanvas members, 13, since the array size and both release
	/// loops use it as their bound.
	/// </summary>
	private const int PREFAB_CANVAS_LENGTH = 13;

	//--------------------------------------------------------------
	// マスタ情報
	//--------------------------------------------------------------
	/// セルフ設定
	private CacheManagerObject m_self_data;

	//--------------------------------------------------------------
	// パブリック変数
	//--------------------------------------------------------------
	/// マップデータ名
	public string m_mapDataName = string.Empty;
	/// マップデータのインデックス番号
	public int m_mapDataIndex;
	/// プレイヤーの最後の位置
	public Vector3 m_playerPrevPosition = Vector3.zero;
	/// プレイヤーの最後の向き
	public eAnimDir m_playerPrevDirection;

	/// マップデータの種類
	public MapDataObject.eMapType m_mapType = MapDataObject.eMapType.Field;
	/// 脱出先のマップデータ名
	public string m_escapeMapName = string.Empty;
	/// 脱出先の各マップのNo(-1=使用無し)
	public int m_escapeLocationIndex = -1;
	/// 戦闘から復帰したときにすぐに脱出を使えるかどうか
	public bool m_escapeUse;

	/// 戦闘に入った時のフィールドメニューの背景No
	[NonSerialized]
	public int m_encount_last_menu_bg = -1;

	//--------------------------------------------------------------
	// プライベート変数
	//--------------------------------------------------------------
	/// ロードマップデータ名
	private string m_map_data_load_name = string.Empty;

	/// マップデータ
	private MapDataObject m_map_data;
	/// プレイヤーの各アニメ設定
	private DirectionalAnimationController[] m_character_anims;
	/// NPCのテンプレートデータ
	private MapDataNPCTemplate m_npc_template_data;
	/// プレイヤーのキャラチップ
	private Texture2D m_player_chip;
	/// 直近のメニューBG
	private int m_menu_bg_prev_index = -1;
	/// UIで使用する背景
	private Sprite m_menu_bg;
	/// ステータスで使用するフォント
	private Font m_status_font_red;
	/// ステータスで使用するフォント
	private Font m_status_font_blue;

	/// バトル背景データ
	private Sprite m_battle_bg;
	/// バトル中の背景番号
	private int m_battle_bg_now_number = -1;

	//--------------------------------------------------------------
	// キャンバスプレハブ
	//--------------------------------------------------------------
	/// キャンバスプレハブを取得するために必要なクラス
	private LoadGameObjectOnly[] m_prefab_canvas = new LoadGameObjectOnly[PREFAB_CANVAS_LENGTH];

	//--------------------------------------------------------------
	// エンカウントの外部ロード設定
	//--------------------------------------------------------------
	/// エンカウントテーブルの指定No
	public int m_encountTableIndex;
	/// 指定IDの敵一体
	public int[] m_encount_enemy_ids;

	/// 指定の敵を補充するか
	public bool m_encount_enemy_id_use;
	/// エンカウント中か
	public bool m_now_encount_proc;

	//--------------------------------------------------------------
	// エンカウントの外部ロード設定
	//--------------------------------------------------------------
	/// ボス敵の判定で使用するオブジェクトを取得するための変数
	[NonSerialized]
	public GameObject m_encount_eff_obj;
	/// ユニオンダッシュの判定で使用するオブジェクトを取得するための変数
	[NonSerialized]
	public GameObject m_reward_eff_obj;

	/**
	 * @brief	初期化
	 */
	void Awake()
	{
		CheckInstance();

		// Every icon, white font and menu map getter reads m_self_data, so they only work after
		// this Awake has run.
		ScriptableObjectList oj = Util.GetScriptableObjectList();
		m_self_data = oj.GetData< CacheManagerObject >();
	}

	/**
	 * @brief	データ解放
	 */
	public void AllRelease()
	{
		//----------------------------------------
		// マップ関連
		//----------------------------------------
		m_map_data = null;
		// Clearing these fields drops the cache's references so the UnloadUnusedAssets call at the
		// end can free assets nothing else holds. The battle background, effect objects and the
		// public map and encounter state are left as they are.
		m_character_anims = null;
		m_npc_template_data = null;
		m_player_chip = null;

		//----------------------------------------
		// UI関連
		//----------------------------------------
		m_menu_bg = null;
		m_status_font_red = null;
		m_status_font_blue = null;

		for( int count = 0; count < PREFAB_CANVAS_LENGTH; count++ )
			m_prefab_canvas[count] = null;

		//----------------------------------------
		// その他
		//----------------------------------------
		Resources.UnloadUnusedAssets();
	}

	//--------------------------------------------------------------
	// キャンバス取得
	//
	// @refs	CacheManager.ePrefabCanvas
	// @param	eCanvas	_e
	// @return	キャンバスオブジェクト
	//--------------------------------------------------------------
	public GameObject GetPrefabCanvas( ePrefabCanvas _e )
	{
		// The enum value is used directly as the array slot. A loaded wrapper stays cached until a
		// Release call or AllRelease nulls that slot.
		int index = (int)_e;
		if( m_prefab_canvas[index] == null )
		{
			string path = string.Empty;

			switch( _e )
			{
				case ePrefabCanvas.Chara	: path = CANVAS_CHARA_PATH; break;
				case ePrefabCanvas.Config	: path = CANVAS_CONFIG_PATH; break;
				case ePrefabCanvas.Equip	: path = CANVAS_EQUIP_PATH; break;
				case ePrefabCanvas.Item		: path = CANVAS_ITEM_PATH; break;
				case ePrefabCanvas.MenuBg	: path = CANVAS_MENU_BG_PATH; break;
				case ePrefabCanvas.MenuTop	: path = CANVAS_MENU_TOP_PATH; break;
				case ePrefabCanvas.Party	: path = CANVAS_PARTY_PATH; break;
				case ePrefabCanvas.Quest	: path = CANVAS_QUEST_PATH; break;
				case ePrefabCanvas.Save		: path = CANVAS_SAVE_PATH; break;
				case ePrefabCanvas.Skill	: path = CANVAS_SKILL_PATH; break;
				case ePrefabCanvas.Strength	: path = CANVAS_STRENGTH_PATH; break;
				case ePrefabCanvas.Help		: path = CANVAS_HELP_PATH; break;
				case ePrefabCanvas.Shop		: path = CANVAS_SHOP_PATH; break;
			}

			// Only a value the switch does not handle leaves path empty; null is then returned and
			// nothing is cached.
			if( string.IsNullOrEmpty( path ) )
			{
				return null;
			}

			m_prefab_canvas[index] = Resources.Load< LoadGameObjectOnly >( path );
		}
		// The caller receives the GameObject held by the wrapper, not the wrapper itself, and
		// repeated calls return it from the cached slot.
		return m_prefab_canvas[index].m_obj;
	}

	/**
	 * @brief	プレハブの消去
	 */
	public void ReleasePrefabCanvas()
	{
		// Clears every slot in turn through the int overload, so the next GetPrefabCanvas for any
		// canvas loads it again from Resources.
		for( int count = 0; count < PREFAB_CANVAS_LENGTH; count++ )
			ReleasePrefabCanvas( count );
	}

	public void ReleasePrefabCanvas( ePrefabCanvas _e )
	{
		m_prefab_canvas[(int)_e] = null;
	}

	public void ReleasePrefabCanvas( int _index )
	{
		m_prefab_canvas[_index] = null;
	}

	/**
	 * @brief	引数で指定したマップのデータを取得
	 * @param	_name	マップデータの名前
	 * @return	MapData	指定したマップデータを返す
	 */
	public MapDataObject GetMapData( string _name )
	{
		// Only one map is cached at a time, and the requested name is recorded first whether or
		// not a load follows.
		m_map_data_load_name = _name;
		// A cached map with a different asset name is dropped so it gets replaced. For example,
		// with "town" cached, asking for "cave" clears it and loads "MapData/cave", while asking
		// for "town" again returns the cached object.
		if( m_map_data != null && m_map_data.name.Equals( _name ) == false )
		{
			m_map_data = null;
		}
		if( m_map_data == null )
		{
			// If no asset exists at the path the field stays null, so the next call tries the load
			// again.
			m_map_data = Resources.Load< MapDataObject >( MAP_DATA_PATH + _name );
		}
		return m_map_data;
	}

	/**
	 * @brief	マップデータの解放
	 */
	public void ReleaseMapData()
	{
		m_map_data = null;
	}

	/**
	 * @brief	キャラクターアニメーションデータ取得
	 * @return	DirectionalAnimationController	キャラのアニメーションデータ
	 */
	public DirectionalAnimationController[] GetCharacterAnims()
	{
		if( m_character_anims == null )
		{
			// LoadAll gathers every DirectionalAnimationController under the CharaAnim folder into
			// one array, which is kept until ReleaseCharacterAnims or AllRelease.
			m_character_anims = Resources.LoadAll< DirectionalAnimationController >( CHARA_ANIM_PATH );
		}
		return m_character_anims;
	}

	/**
	 * @brief	キャラクターアニメーションデータの解放
	 */
	public void ReleaseCharacterAnims()
	{
		m_character_anims = null;
	}

	/**
	 * @brief	NPCのテンプレートデータ取得
	 * @return	MapDataNPCTemplate	NPCIDを実データのファイル名に変換したデータを返す
	 */
	public MapDataNPCTemplate GetNPCTemplateData()
	{
		// Lazy load on first request; ReleaseNPCTemplateData or AllRelease makes the next call
		// load it again. The player chip and both status fonts below follow the same pattern.
		if( m_npc_template_data == null )
		{
			m_npc_template_data = Resources.Load< MapDataNPCTemplate >( NPC_TEMP_PATH );
		}
		return m_npc_template_data;
	}

	/**
	 * @brief	NPCのテンプレートデータの解放
	 */
	public void ReleaseNPCTemplateData()
	{
		m_npc_template_data = null;
	}

	/**
	 * @brief	プレイヤーのキャラチップデータ取得
	 * @return	Texture2D	プレイヤーのキャラチップを返す
	 */
	public Texture2D GetPlayerChip()
	{
		if( m_player_chip == null )
		{
			m_player_chip = Resources.Load< Texture2D >( PLAYER_CHIP_PATH );
		}
		return m_player_chip;
	}

	/**
	 * @brief	プレイヤーのキャラチップデータの解放
	 */
	public void ReleasePlayerChip()
	{
		m_player_chip = null;
	}

	/**
	 * @brief	メニューbg
	 */
	public void LoadMenuBG()
	{
		// The background number comes from LoadDataManager's current map setting; -1 there is
		// replaced by 5.
		int bg_index = SingletonMonoBehaviour<LoadDataManager>.Instance.Map_GetMenuBGID();
		if( bg_index == -1 )
			bg_index = 5;

		// The same number with a sprite already present needs nothing more; any other case starts
		// a fresh load.
		if( ( m_menu_bg != null ) && ( bg_index == m_menu_bg_prev_index ) )
		{
			return;
		}

		// The old sprite is dropped before the request so that CheckLoadingMenuBG reports loading
		// and GetMenuBG returns null until the new sprite arrives.
		m_menu_bg = null;
		if( m_menu_bg == null )
		{
			m_menu_bg_prev_index = bg_index;

			// Numbers under 10 get a leading zero: 5 gives "Texture_menu_bg_05", and 12 gives
			// "Texture_menu_bg_12".
			string path = MENU_BG_PATH;
			if( bg_index < 10 )
			{
				path += "0" + bg_index;
			}
			else
			{
				path += bg_index;
			}

			// The load runs asynchronously, and the Completed callback is the only place that sets
			// m_menu_bg to a sprite.
			IAsyncOperation< Sprite > handle = Addressables.LoadAsset< Sprite >( path );
			handle.Completed += ( _e ) =>
			{
				m_menu_bg = _e.Result;
			};
		}
	}

	/**
	 * @brief	メニューbgがまだロード中かどうか
	 * @return	ロード中ならtrue
	 */
	public bool CheckLoadingMenuBG()
	{
		// Loading is inferred from a null sprite, so this is also true when no load has been
		// started or the loaded result was null.
		return m_menu_bg == null;
	}

	/**
	 * @brief	メニュー背景を取得
	 * @return	Sprite	メニュー背景を返す
	 */
	public Sprite GetMenuBG()
	{
		return m_menu_bg;
	}

	/**
	 * @brief	赤カラーのステータスフォント取得
	 * @return	Font	赤カラーのフォントを返す
	 */
	public Font GetStatusFontRed()
	{
		if( m_status_font_red == null )
		{
			m_status_font_red = Resources.Load< Font >( STATUS_FONT_RED_PATH );
		}
		return m_status_font_red;
	}

	/**
	 * @brief	赤カラーのステータスフォントの解放
	 */
	public void ReleaseStatusFontRed()
	{
		m_status_font_red = null;
	}

	/**
	 * @brief	青カラーのステータスフォント取得
	 * @return	Font	青カラーのフォントを返す
	 */
	public Font GetStatusFontBlue()
	{
		if( m_status_font_blue == null )
		{
			m_status_font_blue = Resources.Load< Font >( STATUS_FONT_BLUE_PATH );
		}
		return m_status_font_blue;
	}

	/**
	 * @brief	青カラーのステータスフォントの解放
	 */
	public void ReleaseStatusFontBlue()
	{
		m_status_font_blue = null;
	}



	/**
	 * @brief	戦闘背景ロード
	 * @param	_bg_num	背景のNo
	 */
	public void LoadBattleBG( int _bg_num )
	{
		// A loaded sprite for another number is discarded, while a loaded sprite for the same
		// number is reused through the early return below.
		if( ( m_battle_bg != null ) && ( _bg_num != m_battle_bg_now_number ) )
		{
			m_battle_bg = null;
		}

		if( m_battle_bg != null )
		{
			return;
		}

		// The key is built like the menu background's: 3 gives "Texture_btlbg_03", and 15 gives
		// "Texture_btlbg_15".
		string path = BATTLE_BG_PATH;
		if( _bg_num < 10 )
		{
			path += "0" + _bg_num;
		}
		else
		{
			path += _bg_num;
		}

		// The number is stored right after the request, before the sprite arrives, so the next
		// call compares against the number that was asked for.
		IAsyncOperation< Sprite > handle = Addressables.LoadAsset< Sprite >( path );
		handle.Completed += ( _e ) =>
		{
			m_battle_bg = _e.Result;
		};

		// 背景番号を保存
		m_battle_bg_now_number = _bg_num;
	}

	/**
	 * @brief	戦闘画面の背景がロード中かどうか
	 * @return	ロード中ならtrue
	 */
	public bool CheckLoadingBattleBG()
	{
		return m_battle_bg == null;
	}

	/**
	 * @brief	戦闘画面の背景を取得
	 * @return	Sprite	戦闘画面の背景を返す
	 */
	public Sprite GetBattleBG()
	{
		return m_battle_bg;
	}

	/**
	 * @brief	属性アイコン取得
	 * @param	BattleScene.eElementKind	_e	取得する属性のアイコン
	 * @return	Sprite	属性アイコン
	 */
	public Sprite GetElementIcon( BattleScene.eElementKind _e )
	{
		// None has no icon. Every other value indexes m_elementIcons directly, so the array order
		// must follow the enum values.
		if( _e == BattleScene.eElementKind.None )
		{
			return null;
		}
		return m_self_data.m_elementIcons[(int)_e];
	}

	/**
	 * @brief	種族アイコン取得
	 * @param	BattleScene.eTribeKind	_e	取得する種族のアイコン
	 * @return	Sprite	種族アイコン
	 */
	public Sprite GetTribeIcon( BattleScene.eTribeKind _e )
	{
		if( _e == BattleScene.eTribeKind.None )
		{
			return null;
		}
		// Same rule as the element icons: the array order must follow the eTribeKind values.
		return m_self_data.m_tribeIcons[(int)_e];
	}

	/**
	 * @brief	ステータスUI白用フォント取得
	 * @return	Font	白フォント
	 */
	public Font GetStatusFontWhite()
	{
		return m_self_data.m_statusFontWhite;
	}

	/**
	 * @brief	キャラアイコン取得
	 * @param	_chara_id	表示するキャラクターＩＤ
	 * @return	Sprite	指定IDのアイコン画像
	 */
	public Sprite GetCharaIcon( int _chara_id )
	{
		// The character id is used as the array index, so ids must lie within the length of
		// m_charaIcons set in the asset.
		return m_self_data.m_charaIcons[ _chara_id ];
	}

	/**
	 * @brief	装備アイコン取得
	 * @param	_id	表示するアイコンID
	 * @return	Texture2D	指定IDのアイコン画像
	 */
	public Texture2D GetEquipIcon( int _id )
	{
		int size = m_self_data.m_equipIcons.GetLength(0);
		// Each texture in m_equipIcons covers 64 icon ids: ids 0 to 63 give texture 0, ids 64 to
		// 127 give texture 1, and id 130 gives 130 / 64 = 2. An index at or past the array length
		// returns null.
		int divide_id = _id / 64;
		if( divide_id < 0 || size <= divide_id )
		{
			return null;
		}
		return m_self_data.m_equipIcons[ divide_id ];
	}

	/**
	 * @brief	装備ランク星アイコン取得
	 * @param	_kind	表示する星の種類
	 * @return	Sprite	指定IDの星画像
	 */
	public Sprite GetEquipStar( int _kind )
	{
		// Kind 0 is silver, and every other value gives gold.
		if( _kind == 0 )
		{
			return m_self_data.m_equipIconStarSilver;
		}
		return m_self_data.m_equipIconStarGold;
	}

	/**
	 * @brief	フィールドのメニューで使用するマップデータ取得
	 */
	public AutoTileMapObject GetMapData()
	{
		// This overload takes no name and returns the menu map asset from the settings object; it
		// does not touch the Resources map cache.
		return m_self_data.m_map_data;
	}

	//--------------------------------------------------------------
	// セットアップマップデータ
	//
	// @param	string						_name	マップデータの名前
	// @param	MapDataObject.eMapType		_type	マップデータのタイプ
	// @param	bool						_escape_use	脱出可能かどうか
	// @param	string						_escape_map_name	脱出先のマップ名
	// @param	int							_escape_location_index	脱出先のエリアNo
	//--------------------------------------------------------------
	public void SetMapData( string _name, MapDataObject.eMapType _type
				, bool _escape_use
				, string _escape_map_name
				, int _escape_location_index )
	{
		m_mapDataName		= _name;
		// The map index is looked up by name in LoadDataManager, and the other arguments are
		// stored as given.
		m_mapDataIndex		= SingletonMonoBehaviour<LoadDataManager>.Instance.Map_GetIndex( _name );
		m_mapType			= _type;

		m_escapeUse			= _escape_use;
		m_escapeMapName		= _escape_map_name;
		m_escapeLocationIndex	= _escape_location_index;
	}

	/**
	 * @brief	エンカウエフェクトがまだロード中かどうか
	 * @return	ロード中ならtrue
	 */
	public bool CheckEffLoad()
	{
		// Loading is inferred from the null field, so this stays true until RequestEffLoad has
		// been called and its load has completed.
		return m_encount_eff_obj == null;
	}

	/**
	 * @brief	エンカウエフェクトのロード開始
	 */
	public void RequestEffLoad()
	{
		// The Addressables key is the first column of the EFF_BOSS_JUDGE row in LoadDataManager's
		// effect table. The loaded prefab stays in the field, and this class never clears it.
		IAsyncOperation< GameObject > handle = Addressables.LoadAsset< GameObject >( SingletonMonoBehaviour<LoadDataManager>.Instance.m_effect_s[ (int)EffectManager.EffectID.EFF_BOSS_JUDGE, 0 ] );
		handle.Completed += ( _e ) =>
		{
			m_encount_eff_obj = _e.Result;
		};
	}

	/**
	 * @brief	エンカウエフェクトがまだロード中かどうか
	 * @return	ロード中ならtrue
	 */
	public bool CheckEffLoadWait()
	{
		// Same test as CheckEffLoad; both report whether m_encount_eff_obj is still null.
		return m_encount_eff_obj == null;
	}

	/**
	 * @brief	ユニオンエフェクトがまだロード中かどうか
	 * @return	ロード中ならtrue
	 */
	public bool CheckRewardEffLoad()
	{
		return m_reward_eff_obj == null;
	}

	/**
	 * @brief	ユニオンエフェクトのロード開始
	 */
	public void RequestRewardEffLoad()
	{
		// Loads the EFF_BATTLE_INFO entry the same way into m_reward_eff_obj. Callers poll
		// CheckRewardEffLoad or CheckRewardEffLoadWait, which run the same test.
		IAsyncOperation< GameObject > handle = Addressables.LoadAsset< GameObject >( SingletonMonoBehaviour<LoadDataManager>.Instance.m_effect_s[ (int)EffectManager.EffectID.EFF_BATTLE_INFO, 0 ] );
		handle.Completed += ( _e ) =>
		{
			m_reward_eff_obj = _e.Result;
		};
	}

	/**
	 * @brief	ユニオンエフェクトがまだロード中かどうか
	 * @return	ロード中ならtrue
	 */
	public bool CheckRewardEffLoadWait()
	{
		return m_reward_eff_obj == null;
	}
}
