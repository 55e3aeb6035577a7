/*
 * Keeps a per-scene registry of the map's player party, NPCs, events, treasure chests, warps,
 * encounter zones and looping map effects, and drives them once per frame through DoUpdate.
 * Controllers join through the *_Entry methods and leave through *_Remove or the *_Clear calls.
 * NPCs are addressed by their own ID, which Npc_SerachID resolves to a list index on every call.
 * DoUpdate runs a fixed order: player movement, NPC movement, events or else chest pickup, warps,
 * effect repositioning and the encounter roll, then it clears the one-frame front-check flag. Six
 * create-space objects hold the map's spawned content; RequestAllCreateSpaceEnable instantiates
 * and shows them, RequestAllCreateSpaceDisable hides them, and RequestAllCreateSpaceDestroy
 * destroys them and empties the lists.
 */
using System.Collections.Generic;
using UnityEngine;
using CreativeSpore.RpgMapEditor;

/// <summary>
/// Most public methods dereference m_mainCtrl without a null check, so the main player must have
/// registered through MainPlayer_Entry before they are called.
/// </summary>
public class CharacterManager : SingletonMonoBehaviour<CharacterManager>
{
	/// <summary>
	/// Configuration asset loaded in Awake; it supplies the prefabs, the create-space prefabs, the
	/// movement mode, the dash speed rate and the animation speeds, so every getter that reads it
	/// needs Awake to have run first.
	/// </summary>
	private CharacterManagerObject SelfData;										//!< Myself

	/// <summary>
	/// Root objects for spawned map content, one per category; each stays null until
	/// RequestAllCreateSpaceEnable instantiates it from the matching SelfData prefab, and
	/// RequestAllCreateSpaceDestroy sets it back to null.
	/// </summary>
	private GameObject m_warp_create_space = null;
	private GameObject m_encount_create_space = null;

	private GameObject m_npc_create_space = null;
	private GameObject m_event_create_space = null;
	private GameObject m_effect_create_space = null;
	private GameObject m_treasure_create_space = null;

	public const int DO_COLL_MAP_DIVISION = 6;										//!< 当たり判定を行うマップのチップサイズの分割数
	public const int MAP_CHIP_SIZE = 24;											//!< マップチップのユニットあたりのサイズ

	/// <summary>
	/// 24 / 100.0f gives 0.24 world units per tile, so a tile index converts as index * 0.24; the
	/// float literal matters, because 24 / 100 in integer math would be 0.
	/// </summary>
	public const float MAP_CHIP_SIZE_UNIT = MAP_CHIP_SIZE / 100.0f;			//!< マップチップのユニット単位
	/// <summary>
	/// Half a tile, 0.12; tile-to-world conversions add it to x to put a character on the tile's
	/// horizontal centre.
	/// </summary>
	public const float MAP_CHIP_SIZE_UNIT_HALF = MAP_CHIP_SIZE_UNIT / 2.0f;         //!< マップチップのユニット単位Half

	/// <summary>
	/// An x/y shift of 0.01 combined with a width/height change of -0.02 shrinks a rectangle by
	/// 0.01 on every side while keeping its centre.
	/// </summary>
	public const float COLL_CORRECT_X = 0.01f;                                      //!< 当たり矩形の位置_x補正値
	public const float COLL_CORRECT_Y = 0.01f;										//!< 当たり矩形の位置_y補正値
	public const float COLL_CORRECT_W = -0.02f;										//!< 当たり矩形のサイズ_横 補正値
	public const float COLL_CORRECT_H = -0.02f;										//!< 当たり矩形のサイズ_立

	//====================================
	// Player
	//====================================
	private MainPlayerController		m_mainCtrl;									//!< 主人公
	/// <summary>
	/// Last direction given by SetMainPlayerMoveDirection; MainPlayer_MovePorc feeds it to the main
	/// player each frame, and Player_Stop zeroes it.
	/// </summary>
	private Vector2						m_playerMoveVector;							//!< 主人公の移動方向
	/// <summary>
	/// One-frame flag: MainPlayer_SetFrontCheck sets it and every DoUpdate clears it at the end, so
	/// it only affects the chest check inside the same update.
	/// </summary>
	private bool						m_playerFrontCheck;							//!< 主人公の目の前調査有効
	/// <summary>
	/// Set by SetMainPlayerMoveDirection and forced to true by MainPlayer_MovePorc while a target
	/// move runs; CalcDashMove and GetCharacterAnimationSpeedUseDash read it.
	/// </summary>
	private bool						m_isPlayerDash;								//!< ダッシュ中か

	//====================================
	// キャラクタ
	//====================================
	/* Eff */
	public class cMapEffData
	{
		/// <summary>
		/// Entries holding -1 are skipped by every effect loop in this class.
		/// </summary>
		public int		m_create_index ;											//エフェクト生成時に制御対象として追加された時のリスト内index
		/// <summary>
		/// Only entries with this flag are repositioned by Effect_MainProc, and only after their
		/// effect has finished playing.
		/// </summary>
		public bool		m_restart ;													//再生終了を検知して、自動でリスタートを行うかどうか
		/// <summary>
		/// 0 anchors m_pos to the camera centre, 1 to the main player; any other value uses m_pos
		/// as a world position as it is.
		/// </summary>
		public int		m_pos_kind ;												//位置種類
		public Vector2  m_pos ;														//位置
		/// <summary>
		/// When set, Effect_BattleComeback turns tracking back on for the effect after it restores
		/// the effect's position.
		/// </summary>
		public bool		m_traking ;													//前回の座標から移動量を算出して移動設定を行う
		/// <summary>
		/// Replaces the z of the computed position in both repositioning passes.
		/// </summary>
		public float	m_pos_z;													//ポジションデータのZ
	}
	/// <summary>
	/// Entries are class instances, so Effect_Remove must get the same object that was passed to
	/// Effect_Entry.
	/// </summary>
	private List<cMapEffData> m_eff_list = new List<cMapEffData>();					//!< エフェクトリスト

    /* Encount*/
    private List<EncountController> m_encountList = new List<EncountController>();      //!< エンカウントリスト

	/* Event */
	private List<EventController> m_eventList = new List<EventController>();        //!< イベントリスト

    /* NPC */
	private List<NPCController>			m_npcList = new List<NPCController>();		//!< NPCリスト
	/// <summary>
	/// IDs read by Npc_CreateDataAllDestroy, which maps each one back to an index in the NPC list.
	/// </summary>
	private List<int>					m_createNpcList = new List<int>();			//!< 自分が生成したIDのリスト
	//====================================
	// Scene管理
	//====================================
	private bool						m_subPlayer_show_cancel = false;			//!< サブプレイヤーの見た目を進行時に取得しようとしたキャラクターでクリアしてたら否定する

	/* Sub */
	private List<SubPlayerController>	m_subList = new List<SubPlayerController>();//!< サブプレイヤーのリスト

	/* Treasure */
	private List<TreasureController>	m_treasureList = new List<TreasureController>();//!< 宝箱リスト

	/* Warp */
	private List<WarpContlloer>			m_warpList = new List<WarpContlloer>();		//!< ワープポイントリスト

	//--------------------------------------------------
	//!< 初期化
	//--------------------------------------------------
	void Awake ()
	{
		CheckInstance();

		// SelfData must be loaded here, before any prefab getter or IsMoveDirectionEight is used.
		ScriptableObjectList list = Util.GetScriptableObjectList();
		SelfData = list.GetData<CharacterManagerObject>();

		Initialize();
	}

	//--------------------------------------------------
	//!< 初期化関数
	//--------------------------------------------------
	private void Initialize ()
	{
		// Resets only the player state; the entity lists start empty from their field
		// initialisers.
		Player_Initialize();	
	}
	
	//--------------------------------------------------
	//!< 更新処理
	//!<	式・キャラクター
	//--------------------------------------------------
	public void DoUpdate (MapScene _scene,bool _player_stop,bool _npc_stop)
	{
		// 全開始の状態が不足
		if (!_player_stop)
		{
			// 主人公進行
			MainPlayer_MovePorc();
		}

		// 全開始の状態が不足
		if (!_npc_stop)
		{
			// NPC移動進行
			Npc_MoveProc();
		}

		// 全開始の状態が不足
		if (_scene.CheckMapFirstEventEnd())
		{
			// イベント進行
			bool bEvent = Event_MainProc();

			// イベントが発生しなかった
			if (!bEvent)
			{
				// 宝箱進行
				Treasure_CheckGet();
			}
		}

		// 全開始の状態が不足
		if (!_npc_stop)
		{
			// ワープポイント進行
			Warp_CollCheckPlayer(_scene);
		}

		// エフェクト進行
		Effect_MainProc();

		// エンカウント判定
		Encount_CheckEncount(_scene);

		// Clearing here makes the front check a one-frame request: a
		// MainPlayer_SetFrontCheck(true) issued before this DoUpdate is seen by Treasure_CheckGet
		// within it and then dropped. Chests are checked only on frames where the first map event
		// has ended and no event fired. Warps are checked only while NPCs are not stopped.
		m_playerFrontCheck = false;
	}

	//--------------------------------------------------
	//!< マップに登録されている自身以外の要素との当たりを判定
	//--------------------------------------------------
	public bool CheckCollCharacter(Rect _self_rect, int _self_id, bool _player_check, bool _npc_check, bool _disable_skip = true)
	{
		int i = 0;
		int nListMax;

		// プレイヤー系が対象か、
		if (_player_check)
		{
			// 主人公が判定対象になっている
			if (m_mainCtrl.GetCollRect().Overlaps(_self_rect))
			{
				// 当たっている
				return true;
			}

			// Sub players are tested only when _player_check is set, and the first overlap returns
			// at once, so the main player is checked before any companion.
			nListMax = m_subList.Count;
			for (i = 0; i < nListMax; i++)
			{
				// 同行キャラが判定対象になっている
				if (m_subList[i].GetCollRect().Overlaps(_self_rect))
				{
					// 当たっている
					return true;
				}
			}
		}

		// NPC系が対象か、
		if (_npc_check)
		{
			// With a negative _self_id no index is skipped; otherwise the caller's own NPC is
			// found by ID so it cannot collide with itself. Example: _self_id 7 registered at list
			// index 2 makes the loop skip index 2.
			int nSelfIndex = -1;
			if (_self_id >= 0)
			{
				// 当たりが無効化されていないNPCのリストで自身の番号を取得
				nSelfIndex = Npc_SerachID(_self_id);
			}

			nListMax = m_npcList.Count;
			for (i = 0; i < nListMax; i++)
			{
				// 自己指定と一緒だったらスキップ
				if (i == nSelfIndex) continue;
				// NPCが対策になっており、判定に引っかかっている
				if (m_npcList[i].Coll_CheckCollision(_self_rect, _disable_skip))
				{
					// あたっている
					return true;
				}
			}
		}

		// 当たりが無い
		return false;
	}

	//--------------------------------------------------
	//!< 指定個所に存在しているキャラクターのオブジェクトを取得
	//--------------------------------------------------
	public GameObject GetCharacterObject (int _kind, int _id)
	{
		// Any kind other than PLAYER is treated as an NPC and looked up by _id.
		if (_kind == (int)eP3TownSubEventKind.PLAYER)
		{
			// プレイヤー
			return m_mainCtrl.gameObject;
		}

		// NPCのIDを数値配列の番号を走査
		int nNpcArrayIndex = Npc_SerachID(_id);
		// -1 from Npc_SerachID means that no NPC with that ID is registered.
		if (nNpcArrayIndex < 0)
		{
			// 無かった
			return null;
		}

		// 問題なくIDを割り出せた。
		return m_npcList[nNpcArrayIndex].gameObject;
	}

	//--------------------------------------------------
	//!< 全キャラクターの移動を停止
	//--------------------------------------------------
	public void CharacterAllStopMoving ()
	{
		// プレイヤー
		Player_Stop();

		// NPC
		Npc_Stop(-1);
	}

	//--------------------------------------------------
	//!< 全キャラクターの有効状態の一時保存と反映
	//--------------------------------------------------
	public void CharacterAllSetActive (bool _active)
	{
		// Hiding first saves each character's current active state and then disables all of them.
		// Showing does not call SetActive(true); it hands over to ActiveTempReverse, which works
		// from the saved state. The false call must therefore come first, or true restores
		// whatever state was saved last.
		if (!_active)
		{
			// プレイヤー
			Player_SetActiveTemp();
			Player_SetActive(_active);

			// NPC
			Npc_SetActiveTemp();
			// -1 applies the change to every NPC.
			Npc_SetActive(-1, _active);
		}
		else
		{
			// プレイヤー
			Player_ActiveTempReverse();

			// NPC
			Npc_ActiveTempReverse();
		}
	}

	//--------------------------------------------------
	//!< エモーションがテキストウインドウによって隠れてしまった場合
	//--------------------------------------------------
	public void HideEmotion ()
	{
		// イベント
		Event_HideEmotion();
		// 宝箱
		Treasure_HideEmotion();
	}

    //--------------------------------------------------
    //!< ワーププレハブを取得
    //--------------------------------------------------
    public GameObject GetWarpPrefab()
    {
        // These prefab getters return fields of SelfData directly and are only usable after Awake
        // has loaded it.
        return SelfData.WarpPrefab;
    }
    public GameObject GetTreasureData()
    {
        return SelfData.TreasurePrefab;
    }
    //--------------------------------------------------
    //!< エンカウントプレハブを取得
    //--------------------------------------------------
    public GameObject GetEncountPrefab()
    {
        return SelfData.EncountPrefab;
    }

	//--------------------------------------------------
	//!< NPC(シンプル)を取得
	//--------------------------------------------------
	public GameObject GetNpcSinglePrefab()
	{
		return SelfData.NpcSinglePrefab;
	}

	//--------------------------------------------------
	//!< NPC(複数種類)を取得
	//--------------------------------------------------
	public GameObject GetNpcMultiPrefab()
	{
		return SelfData.NpcMultiPrefab;
	}

	//--------------------------------------------------
	//!< NPC(エフェクト)を取得
	//--------------------------------------------------
	public GameObject GetNpcEffectPrefab()
	{
		return SelfData.NpcEffectPrefab;
	}


    //--------------------------------------------------
    //!< イベントを取得
    //--------------------------------------------------
    public GameObject GetEventPrefab()
    {
        return SelfData.EventPrefab;
    }

	//--------------------------------------------------
	//!< 生成空間の有効状態をリクエスト
	//--------------------------------------------------
	public void RequestAllCreateSpaceEnable(bool _player_include)
	{
		// キャラを含む場合、
		if (_player_include)
		{
			// With _player_include set, at least one sub player must be registered, because
			// m_subList[0] is indexed without a count check and an empty list throws
			// ArgumentOutOfRangeException.
			m_mainCtrl.gameObject.SetActive(true);
			// Activating the parent of the first sub player switches on every object under that
			// same parent.
			m_subList[0].gameObject.transform.parent.gameObject.SetActive(true);
		}

		// 生成空間が存在してない、
		if (m_warp_create_space == null)
		{
			// 生成される
			m_warp_create_space = Instantiate(SelfData.m_warpCreatePrefab);
		}

		// 生成空間が有効化されてない、
		if (!m_warp_create_space.activeInHierarchy)
		{
			// 有効化する
			m_warp_create_space.SetActive(true);
		}


		// 生成空間が存在してない、
		if (m_treasure_create_space == null)
		{
			// 生成される
			m_treasure_create_space = Instantiate(SelfData.m_treasureCreatePrefab);
		}

		// 生成空間が有効化されてない、
		if (!m_treasure_create_space.activeInHierarchy)
		{
			// 有効化する
			m_treasure_create_space.SetActive(true);
		}

		// 生成空間が存在してない、
		if (m_encount_create_space == null)
		{
			// 生成される
			m_encount_create_space = Instantiate(SelfData.m_encountCreatePrefab);
		}

		// 生成空間が有効化されてない、
		if (!m_encount_create_space.activeInHierarchy)
		{
			// 有効化する
			m_encount_create_space.SetActive(true);
		}


		// 生成空間が存在してない、
		if (m_npc_create_space == null)
		{
			// 生成される
			m_npc_create_space = Instantiate(SelfData.m_npcCreatePrefab);
		}

		// 生成空間が有効化されてない、
		if (!m_npc_create_space.activeInHierarchy)
		{
			// 有効化する
			m_npc_create_space.SetActive(true);
		}


		// 生成空間が存在してない、
		if (m_event_create_space == null)
		{
			// 生成される
			m_event_create_space = Instantiate(SelfData.m_eventCreatePrefab);
		}

		// 生成空間が有効化されてない、
		if (!m_event_create_space.activeInHierarchy)
		{
			// 有効化する
			m_event_create_space.SetActive(true);
		}


		// 生成空間が存在してない、
		if (m_effect_create_space == null)
		{
			// 生成される
			m_effect_create_space = Instantiate(SelfData.m_effectCreatePrefab);
		}

		// 生成空間が有効化されてない、
		if (!m_effect_create_space.activeInHierarchy)
		{
			// 有効化する
			m_effect_create_space.SetActive(true);
		}

	}

	//--------------------------------------------------
	//!< 生成空間の無効状態をリクエスト
	//--------------------------------------------------
	public void RequestAllCreateSpaceDisable(bool _player_include)
	{
		// Each space is dereferenced without a null check, so RequestAllCreateSpaceEnable must
		// have run since the last RequestAllCreateSpaceDestroy.
		if (_player_include)
		{
			m_mainCtrl.gameObject.SetActive(false);
			// Needs at least one registered sub player, as in RequestAllCreateSpaceEnable.
			m_subList[0].gameObject.transform.parent.gameObject.SetActive(false);
		}

		// 生成空間が有効化されてない、
		if (m_warp_create_space.activeInHierarchy)
		{
			// 無効化する
			m_warp_create_space.SetActive(false);
		}

		// 生成空間が有効化されてない、
		if (m_treasure_create_space.activeInHierarchy)
		{
			// 無効化する
			m_treasure_create_space.SetActive(false);
		}

		// 生成空間が有効化されてない、
		if (m_encount_create_space.activeInHierarchy)
		{
			// 無効化する
			m_encount_create_space.SetActive(false);
		}

		// 生成空間が有効化されてない、
		if (m_npc_create_space.activeInHierarchy)
		{
			// 無効化する
			m_npc_create_space.SetActive(false);
		}

		// 生成空間が有効化されてない、
		if (m_event_create_space.activeInHierarchy)
		{
			// 無効化する
			m_event_create_space.SetActive(false);
		}

		// 生成空間が有効化されてない、
		if (m_effect_create_space.activeInHierarchy)
		{
			// 無効化する
			m_effect_create_space.SetActive(false);
		}
	}

	//--------------------------------------------------
	//!< 生成空間に存在する全キャラクターの消滅
	//--------------------------------------------------
	public void RequestAllCreateSpaceDestroy()
	{
		// Each space is destroyed and its field nulled so the next RequestAllCreateSpaceEnable
		// instantiates a fresh one. Unity's Destroy takes effect at the end of the frame, but the
		// matching list is cleared right away, so DoUpdate stops touching those controllers at
		// once.
		Destroy(m_warp_create_space);
		m_warp_create_space = null;
		// ワープポイントリストの初期化
		Warp_Clear();

		Destroy(m_treasure_create_space);
		m_treasure_create_space = null;
		// 宝箱リストの初期化
		Treasure_Clear();

		Destroy(m_encount_create_space);
		m_encount_create_space = null;
		// エンカウントリストの初期化
		Encount_Clear();

		Destroy(m_npc_create_space);
		m_npc_create_space = null;
		// NPCリストの初期化
		Npc_Clear();

		Destroy(m_event_create_space);
		m_event_create_space = null;
		// イベントリストの初期化
		Event_Clear();

		Destroy(m_effect_create_space);
		m_effect_create_space = null;
		// エフェクトリストの初期化
		Effect_Clear();

		// After the local lists are emptied, the map effects held by EventManager and the effect
		// data in SS6_EffectManager are released too.
		SingletonMonoBehaviour<EventManager>.Instance.Map_Effect_Destroy(false);

		SingletonMonoBehaviour<SS6_EffectManager>.Instance.DataClear(1);
	}

	//--------------------------------------------------
	//!< 自身が所有するデータの取得
	//--------------------------------------------------
	public CharacterManagerObject GetSelfData ()
	{
		return SelfData;
	}

	//--------------------------------------------------
	//!< 移動方向は8方向かしら
	//--------------------------------------------------
	public bool IsMoveDirectionEight ()
	{
		return SelfData.IsMoveDirectionEight;
	}

	//--------------------------------------------------
	//!< 当たり矩形をテスク用テクスチャに描く
	//--------------------------------------------------
	public void DebugDrawRect (eCharacterKind _e,Texture2D _tex)
	{
		// Only MainPlayer draws; every other eCharacterKind matches no case and draws nothing.
		switch (_e)
		{
		case eCharacterKind.MainPlayer:
			m_mainCtrl.DebugDrawRect(_tex);
			break;
		}
	}

	//--------------------------------------------------
	//!< エフェクトリスト追加
	//--------------------------------------------------
	public void Effect_Entry ( cMapEffData _eff )
	{
		// No duplicate check: an entry added twice is processed twice per frame.
		m_eff_list.Add(_eff);
	}

	//--------------------------------------------------
	//!< エフェクトリスト削除
	//--------------------------------------------------
	public void Effect_Remove( cMapEffData _eff )
	{
		// List.Remove drops only the first matching reference.
		m_eff_list.Remove(_eff);
	}

	//--------------------------------------------------
	//!< エフェクトリストクリア
	//--------------------------------------------------
	public void Effect_Clear()
	{
		// Only the list entries are dropped; the effect instances stay with SS6_EffectManager.
		m_eff_list.Clear();
	}

	//--------------------------------------------------
	//!< メイン処理
	//--------------------------------------------------
	private void Effect_MainProc ()
	{
		// nMax is read once, so entries must not be added or removed while the loop runs.
		int nMax = m_eff_list.Count;
		if (nMax <= 0) return;

		// Every SS6_EffectManager call in this class passes 1 as its second argument.
		SS6_EffectManager NewEffect		= SingletonMonoBehaviour<SS6_EffectManager>.Instance;

		for (int i = 0; i < nMax; i++)
		{
			// Skips come in this order: no instance, not flagged to restart, still playing. Only a
			// finished restart-flagged effect gets a new position.
			cMapEffData eff = m_eff_list[i];

			// 未生成
			if (eff.m_create_index == -1) continue;

			// リスタートしない
			if (!eff.m_restart) continue;

			// 終了してない
			if (!NewEffect.PlayEndCheck(eff.m_create_index, 1)) continue;

			// 再生位置を算出
			Vector3 pos_add = (Vector3)eff.m_pos;
			// 位置種類ごとに足す対象を求める
			switch (eff.m_pos_kind)
			{
			// カメラ基準
			case 0: Vector2 camera_pos = (Vector2)Camera.main.ViewportToWorldPoint(new Vector2(0.5f, 0.5f));
				// Only x and y take the camera centre, read at viewport (0.5, 0.5); z is replaced
				// below. Example: m_pos (0, 1) with the camera centre at (5, -3) gives (5, -2).
				pos_add.x += camera_pos.x; pos_add.y += camera_pos.y;
				break;

			// プレイヤー基準
			case 1:
				// Adds the full player position, z included; z is overwritten just after. Example:
				// m_pos (0, 0.5), player at (2, -3, 0) and m_pos_z -1 give (2, -2.5, -1).
				pos_add += m_mainCtrl.transform.position;
				break;
			}
			pos_add.z = eff.m_pos_z;

			// 位置を更新
			NewEffect.PlayUpdatePosition(eff.m_create_index, 1, pos_add);
		}
	}

	//--------------------------------------------------
	//!< 戦闘帰りの復元
	//--------------------------------------------------
	public void Effect_BattleComeback()
	{
		// Unlike Effect_MainProc, this pass moves every effect that has an instance, restart flag
		// or not, and uses SetPosition instead of PlayUpdatePosition.
		if (m_eff_list.Count <= 0) return;

		SS6_EffectManager NewEffect = SingletonMonoBehaviour<SS6_EffectManager>.Instance;
		foreach (cMapEffData eff in m_eff_list)
		{
			if (eff.m_create_index == -1) continue;

			// 再生位置を算出
			Vector3 pos_add = (Vector3)eff.m_pos;
			// 位置種類ごとに足す対象を求める
			switch (eff.m_pos_kind)
			{
			// カメラ基準
			case 0:	Vector2 camera_pos = (Vector2)Camera.main.ViewportToWorldPoint(new Vector2(0.5f, 0.5f));
						pos_add.x += camera_pos.x; pos_add.y += camera_pos.y;
						break;

			// プレイヤー基準
			case 1:	pos_add += m_mainCtrl.transform.position;
						break;
			}
			pos_add.z = eff.m_pos_z;

			// 位置を更新
			NewEffect.SetPosition(eff.m_create_index, 1, pos_add);
			if (eff.m_traking)
			{
						// Tracking is turned back on only for entries flagged m_traking, passing 0
						// as its last argument.
						NewEffect.TrakingSet(eff.m_create_index, 1, 0);
			}

		}
	}

	//--------------------------------------------------
	//!< エフェクトのアクティヴを設定
	//--------------------------------------------------
	public void Effect_SetAllActive( bool _active )
	{
		if (m_eff_list.Count <= 0) return;

		SS6_EffectManager NewEffect = SingletonMonoBehaviour<SS6_EffectManager>.Instance;
		foreach (cMapEffData eff in m_eff_list)
		{
			// Entries without an instance are skipped; the rest are toggled through the GameObject
			// that the effect manager returns for their index.
			if (eff.m_create_index == -1) continue;
			GameObject eff_obj = NewEffect.GetGameObject( eff.m_create_index, 1 );
			eff_obj.SetActive( _active );
		}
	}

	//--------------------------------------------------
	//!< エンカウントリスト追加
	//--------------------------------------------------
	public void Encount_Entry(EncountController _obj)
    {
        // No duplicate check: a controller added twice is tested twice per encounter check.
        m_encountList.Add(_obj);
    }

    //--------------------------------------------------
    //!< エンカウントリスト削除
    //--------------------------------------------------
    public void Encount_Remove(EncountController _obj)
    {
        m_encountList.Remove(_obj);
    }

    //--------------------------------------------------
    //!< エンカウントリストクリア
    //--------------------------------------------------
    public void Encount_Clear()
    {
        m_encountList.Clear();
    }
    //--------------------------------------------------
    //!< エンカウント判定
    //!<	・ランダムの場合,指定した矩形の中でランダムでエンカウントする
    //!<	・ステップの場合,指定した歩数進行するとエンカウントする
    //--------------------------------------------------
    private void Encount_CheckEncount(MapScene _scene)
    {
		// 一定距離以下の移動は当たり対象外
		if (!m_mainCtrl.CheckMoveDistanceOverOneChipSize()) return;

		// 自身のあたりを取得
		Rect self_rect = m_mainCtrl.GetCollRect();

        // Reached only when CheckMoveDistanceOverOneChipSize returns true. The first controller
        // that reports a hit ends the scan, so at most one encounter starts per frame.
        int i = 0;

        // 同時に一つしか発生しない(.)
        int nMax = m_encountList.Count;
        bool bEncount = false;
        // A hit skipped because Sys_CheckCanUseBill(21) returned true does not end the loop; later
        // controllers are still tested.
        for (i = 0; i < nMax; i++)
        {
            // 遭遇してない
            if (!m_encountList[i].CheckEncount(self_rect)) continue;

			// つり指輪 21
			// 働いている場合はアウトプット！
			if ( SingletonMonoBehaviour< SaveDataManager >.Instance.Sys_CheckCanUseBill( 21 ) ) continue;

			// 遭遇してしまった場合の計算処理
			// 通り過ぎちゃうから
			int table_index = m_encountList[i].GetEncountTableIndex();
			// The chosen table index is stored in the shared CacheManager before the turn-battle
			// request is made.
			SingletonMonoBehaviour<CacheManager>.Instance.m_encountTableIndex = table_index;
            // Once this is set, every controller is reset after the loop, including ones that were
            // not hit, so no pending hit carries over from this frame.
            bEncount = true;

			// ターン制に変更
			_scene.RequestTurnBattleChange(false);

			// 抜ける
			break;
        }

        // エンカウントが発生した場合、
        if (bEncount)
        {
            // 当たってたとしてもリセットしてしまう
            for (i = 0; i < nMax; i++){ m_encountList[i].EncountReset(); } 
        }
    }

	//--------------------------------------------------
	//!< エンカウントリストを配列で取得
	//-------------------------------------------------
	public List<EncountController> Encount_GetList()
	{
		// Returns the live list, not a copy, so a caller that changes it changes the registry.
		return m_encountList;
	}

	//--------------------------------------------------
	//!< ポジションからメニューイベントを探して裏画面を更新
	//--------------------------------------------------
	public void Encount_AllUpdateMenuBGID()
	{
		// エンカウントリスト
		if (null == m_encountList) return;

		// 個数
		int i;
		int nMax = m_encountList.Count;

		// 個数が不足
		if (nMax <= 0) return;

		// 現在のポジションを把握
		Rect rect = m_mainCtrl.GetCollRect();

		// 走査
		float fMinimumDist = 999999.0f;
		for (i = 0; i < nMax; i++)
		{
			// Every controller gets the same player rectangle, and fMinimumDist is passed by
			// reference in list order, so a value lowered by one controller is what the next one
			// compares against. The starting 999999 sits above any normal map distance.
			m_encountList[i].UpdateMenuBGID(rect, ref fMinimumDist);
		}
		
	}

    //--------------------------------------------------
    //!< イベントリストに登録
    //--------------------------------------------------
    public void Event_Entry(EventController _event)
    {
        // No duplicate check is made.
        m_eventList.Add(_event);
    }

    //--------------------------------------------------
    //!< イベントリストから削除
    //--------------------------------------------------
    public void Event_Remove(EventController _event)
    {
        m_eventList.Remove(_event);
    }

	//--------------------------------------------------
	//!< イベントリストをクリア
	//--------------------------------------------------
	public void Event_Clear()
    {
        m_eventList.Clear();
    }

    //--------------------------------------------------
    //!< メイン処理
    //--------------------------------------------------
    private bool Event_MainProc()
    {
        int nMax = m_eventList.Count;
        // An empty list returns false, so DoUpdate goes on to the chest check.
        if (nMax <= 0) return false;

        // イベントマネージャ
        EventManager em = SingletonMonoBehaviour<EventManager>.Instance;

        // 発生条件に適合したものを基準に発生させる
        for (int i = 0; i < nMax; i++)
        {
            // The first event whose CheckEventer returns true stops the scan, so earlier list
            // entries take priority and at most one event fires per frame. A true result makes
            // DoUpdate skip the chest check.
            if (m_eventList[i].CheckEventer(em)) return true;
        }

		return false;
    }

    //--------------------------------------------------
    //!< すべてのイベントのエモーションを非表示
    //--------------------------------------------------
    private void Event_HideEmotion ()
    {
        int nMax = m_eventList.Count;
        for (int i = 0; i < nMax; i++)
        {
            m_eventList[i].RequestEmotionHide();
        }
    }
    //--------------------------------------------------
    //!< イベントの矩形をデバッグ用テクスチャに描画
    //--------------------------------------------------
    public void Debug_Event_DrawRect(Texture2D _tex)
    {
        foreach (EventController ev in m_eventList)
        {
            ev.Debug_DrawRect(_tex);
        }
    }

    //--------------------------------------------------
    //!< NPCリストに登録
    //--------------------------------------------------
    public void Npc_Entry(NPCController _npc)
    {
        // No duplicate check is made; duplicate IDs would make Npc_SerachID return the lower
        // index.
        m_npcList.Add(_npc);
    }

    //--------------------------------------------------
    //!< NPCリストから削除
    //--------------------------------------------------
    public void Npc_Remove(NPCController _npc)
    {
        m_npcList.Remove(_npc);
    }

    //--------------------------------------------------
	//!< NPCリストをクリア
	//--------------------------------------------------
	public void Npc_Clear()
    {
        m_npcList.Clear();
    }

    //--------------------------------------------------
    //!< メイン処理
    //--------------------------------------------------
    private void Npc_MoveProc()
    {
        // Runs only when DoUpdate's _npc_stop is false.
        int nMax = m_npcList.Count;
        // 情報更新
        for (int i = 0; i < nMax; i++)
        {
            m_npcList[i].Move_Update();
        }
    }

    //--------------------------------------------------
    //!< キャラクターの配列番号を探す
    //--------------------------------------------------
    private int Npc_SerachID( int _id )
    {
        // Linear scan on GetSelfID, so each ID-based NPC method costs one pass over the list. With
        // duplicate IDs the lowest index wins, and -1 means not found.
        int nMax = m_npcList.Count;
        for (int i = 0; i < nMax; ++i)
        {
            // IDチェック
            if (_id == m_npcList[i].GetSelfID())
            {
                return i;
            }
        }

        // みつからなかった時
        return -1;
    }

    //--------------------------------------------------
    //!< NPCの矩形を取得
    //--------------------------------------------------
    public Rect Npc_GetCollRect( int _id )
    {
        // 矩形が無効状態
        int nArrayNumber = Npc_SerachID(_id);
        // A missing NPC yields a zero-size rectangle far outside the map, so overlap tests against
        // it find nothing.
        if (nArrayNumber < 0) return new Rect( -99999.0f, 99999.0f, 0.0f, 0.0f );

        // 矩形を取得して返す
        return m_npcList[nArrayNumber].Coll_GetRect();
    }

    //--------------------------------------------------
    //!< NPCを停止
    //--------------------------------------------------
    public void Npc_Stop(int _id)
    {
        // 全員指定の場合、
        if (_id < 0)
        {
            // A negative ID means every NPC; a non-negative ID that is not registered is ignored.
            int nMax = m_npcList.Count;
            for (int i = 0; i < nMax; i++)
            {
                // Every caller of this method gets the same fixed arguments (false, true).
                m_npcList[i].Move_Stop(false, true);
            }
        }
        // 指定キャラのみ
        else
        {
            int nNpcArrayIndex = Npc_SerachID(_id);
            if (nNpcArrayIndex < 0) return;
            m_npcList[nNpcArrayIndex].Move_Stop(false, true);
        }
    }

    //--------------------------------------------------
    //!< NPCの移動状態を規定位置に戻す設定を制御
    //--------------------------------------------------
    public void Npc_SetAutoCancel(int _id, bool _active)
    {
        // 全員指定の場合、
        if (_id < 0)
        {
            int nMax = m_npcList.Count;
            for (int i = 0; i < nMax; i++)
            {
                m_npcList[i].Move_SetAutoCancel(_active);
            }
        }
        // 指定キャラのみ
        else
        {
            int nNpcArrayIndex = Npc_SerachID(_id);
            if (nNpcArrayIndex < 0) return;
            m_npcList[nNpcArrayIndex].Move_SetAutoCancel(_active);
        }
    }

    //--------------------------------------------------
    //!< NPCを表示制御
    //--------------------------------------------------
    public void Npc_SetActive(int _id,bool _active)
    {
        // 全員指定の場合、
        if (_id < 0)
        {
            int nMax = m_npcList.Count;
            for (int i = 0; i < nMax; i++)
            {
                m_npcList[i].SetActive(_active);
            }
        }
        // 指定キャラのみ
        else
        {
            int nNpcArrayIndex = Npc_SerachID(_id);
            if (nNpcArrayIndex < 0) return;
            m_npcList[nNpcArrayIndex].SetActive(_active);
        }
    }

	//--------------------------------------------------
	//!< NPCの一時的なフラグ移動、一時的なフラグの設定
	//--------------------------------------------------
	public void Npc_SetActiveTemp()
	{
		// Saves each NPC's current active state so Npc_ActiveTempReverse can restore it;
		// CharacterAllSetActive calls these two as a pair.
		int nMax = m_npcList.Count;
		for (int i = 0; i < nMax; i++){ m_npcList[i].SetActiveTemp(); }
	}
	public void Npc_ActiveTempReverse()
	{
		int nMax = m_npcList.Count;
		for (int i = 0; i < nMax; i++){ m_npcList[i].ActiveTempReverse(); }
	}

    //--------------------------------------------------
    //!< NPCの画像表示を制御
    //--------------------------------------------------
    public void Npc_SetImageActive(int _id, bool _active)
    {

        // 全員指定の場合、
        if (_id < 0)
        {
            int nMax = m_npcList.Count;
            for (int i = 0; i < nMax; i++)
            {
                m_npcList[i].SetImageActive(_active);
            }
        }
        // 指定キャラのみ
        else
        {
            int nNpcArrayIndex = Npc_SerachID(_id);
            if (nNpcArrayIndex < 0) return;
            m_npcList[nNpcArrayIndex].SetImageActive(_active);
        }
    }

    //--------------------------------------------------
    //!< 指定キャラの位置を指定位置に瞬間移動
    //!<	軸補正：タイルの中央のいつもの位置
    //--------------------------------------------------
    public void Npc_SetPosition(int _id, int _x, int _y)
    {
        // An unknown ID is ignored without any error.
        int nNpcArrayIndex = Npc_SerachID(_id);
        if(nNpcArrayIndex < 0) return;

        // 一時変数
        Vector3 mov;

        // 設定したい位置を設定
        mov = m_npcList[nNpcArrayIndex].gameObject.transform.position;

        // タイル補正位置設定
        mov.x = _x * MAP_CHIP_SIZE_UNIT + MAP_CHIP_SIZE_UNIT_HALF;
        // The tile becomes a world position: x lands on the tile centre and y on the lower edge of
        // the row, because rows run downward as negative y. Example: tile (3, 2) gives x =
        // 3*0.24+0.12 = 0.84 and y = (2+1)*0.24*-1 = -0.72; z keeps the NPC's current value.
        mov.y = (_y + 1) * MAP_CHIP_SIZE_UNIT * -1.0f;

        // 該当NPCを指定位置に移動
        m_npcList[nNpcArrayIndex].gameObject.transform.position = mov;
    }

    //--------------------------------------------------
    //!< 指定キャラの位置を指定キャラの位置に瞬間移動
    //--------------------------------------------------
    public void Npc_SetPositionAtNpcPosition(int _id, int _target_id)
    {
        // Both IDs must resolve, or nothing moves. The NPC takes the target's full position, z
        // included.
        int args_id = Npc_SerachID(_id);
        if (args_id < 0) return;

        int target_id = Npc_SerachID(_target_id);
        if (target_id < 0) return;

        // 一時変数
        Vector3 mov;

        // target_idの場所で設定したい位置を設定
		mov = m_npcList[target_id].gameObject.transform.position;

        // 該当NPCを指定位置に移動
        m_npcList[args_id].gameObject.transform.position = mov;
    }

    //--------------------------------------------------
    //!< 指定キャラの位置を指定位置まで移動
    //--------------------------------------------------
    public void Npc_SetMoveToPosition(int _id, int _x, int _y,int _dir_fix = -1)
    {
        int nNpcArrayIndex = Npc_SerachID(_id);
        if (nNpcArrayIndex < 0) return;

        // 一時変数
        Vector3 mov;

        // 設定したい位置を設定
        mov = m_npcList[nNpcArrayIndex].gameObject.transform.position;

        // タイル補正位置設定
        mov.x = _x * MAP_CHIP_SIZE_UNIT + MAP_CHIP_SIZE_UNIT_HALF;
        // Same tile conversion as Npc_SetPosition, but the NPC walks there through
        // Move_SetTargetPosition instead of jumping; _dir_fix is passed on unchanged and defaults
        // to -1.
        mov.y = (_y+1) * MAP_CHIP_SIZE_UNIT * -1.0f;

        // 該当NPCを指定位置に移動
        m_npcList[nNpcArrayIndex].Move_SetTargetPosition(mov,_dir_fix);
    }

    //--------------------------------------------------
    //!< 指定キャラの位置を指定方向に歩いて移動
    //--------------------------------------------------
    public void Npc_SetMoveToDirection(int _id, int _dir, int _len,int _dir_fix = -1)
    {
        int nNpcArrayIndex = Npc_SerachID(_id);
        if (nNpcArrayIndex < 0) return;

        // 一時変数
        Vector3 mov;
        Vector2 dir;

        // 設定したい位置を設定
        mov = m_npcList[nNpcArrayIndex].gameObject.transform.position;

        // 移動方向を割り出して進めておく
        dir = eAnimDirExtension.GetVector((eAnimDir)_dir);
        // The direction vector is scaled by _len tiles. If GetVector returns (1, 0), a _len of 3
        // puts the target 0.72 to the right; z stays unchanged.
        dir = dir * (_len * MAP_CHIP_SIZE_UNIT);
        mov.x += dir.x;
        mov.y += dir.y;

        // 該当NPCを指定位置に移動
        m_npcList[nNpcArrayIndex].Move_SetTargetPosition(mov,_dir_fix);
    }
    //--------------------------------------------------
    //!< NPCが移動終了したかを取得
    //--------------------------------------------------
    public bool Npc_MoveWait( int _id )
    {
        int nNpcArrayIndex = Npc_SerachID(_id);
        // An unknown ID reports false, so a caller that waits while this is true stops waiting at
        // once.
        if (nNpcArrayIndex < 0) return false;

        // 移動が終わってたらFALSE
        return m_npcList[nNpcArrayIndex].Move_CheckMoving();
    }

    //--------------------------------------------------
    //!< NPCの向きを変更
    //--------------------------------------------------
    public void Npc_SetDirection(int _id,int _dir)
    {
        int nNpcArrayIndex = Npc_SerachID(_id);
        if (nNpcArrayIndex < 0) return;

        // The int is cast to eAnimDir and turned into a vector before the facing is applied.
        m_npcList[nNpcArrayIndex].SetAnimDirectionToSingle(eAnimDirExtension.GetVector((eAnimDir)_dir));
    }

    //--------------------------------------------------
    //!< NPCの向きをMulti用で変更
    //--------------------------------------------------
    public void Npc_SetDirectionMulti(int _id,int _dir, int _motion)
    {
        int nNpcArrayIndex = Npc_SerachID(_id);
        if (nNpcArrayIndex < 0) return;

        m_npcList[nNpcArrayIndex].SetAnimDirectionToMulti(eAnimDirExtension.GetVector((eAnimDir)_dir), _motion);
    }

    //--------------------------------------------------
    //!< NPCの向きを対象キャラの向きに対象キャラの種類で変更
    //--------------------------------------------------
    public void Npc_SetDirectionToChara(int _id, int _target_kind, int _target_id = -1)
    {
        int nNpcArrayIndex = Npc_SerachID(_id);
        if (nNpcArrayIndex < 0) return;

        // The zero start value is overwritten on both paths that reach the facing call.
        Vector3 position = Vector3.zero;  // 指定場所
        // The target is the main player when _target_kind equals MAIN. Any other kind is looked up
        // as an NPC through _target_id, and an unknown target leaves the NPC's facing unchanged.
        if (_target_kind == ADV_COMMAND_STRUCT.ePARAM_TOWN_MOVE_CHARA_KIND.MAIN)
        {
            // 指定位置をMainPlayerに
            position = m_mainCtrl.gameObject.transform.position;
        }
        else
        {
            // 指定場所
            int nTargetArrayIndex = Npc_SerachID(_target_id);
            if (nTargetArrayIndex < 0) return;
            position = m_npcList[nTargetArrayIndex].gameObject.transform.position;
        }

        // The facing vector points from this NPC to the target and is normalised; if both stand at
        // the same spot, Unity's normalized gives a zero vector.
        m_npcList[nNpcArrayIndex].SetAnimDirectionToSingle((position - m_npcList[nNpcArrayIndex].gameObject.transform.position).normalized);
    }
    //--------------------------------------------------
    //!< NPCの向きを対象キャラの向きにMutil用で変更
    //--------------------------------------------------
    public void Npc_SetDirectionMultiToChara(int _id, int _target_kind, int _target_id,int _motion)
    {
        int nNpcArrayIndex = Npc_SerachID(_id);
        if (nNpcArrayIndex < 0) return;

        Vector3 position = Vector3.zero;  // 指定場所
        if (_target_kind == ADV_COMMAND_STRUCT.ePARAM_TOWN_MOVE_CHARA_KIND.MAIN)
        {
            // 指定位置をMainPlayerに
            position = m_mainCtrl.gameObject.transform.position;
        }
        else
        {
            // 指定場所
            int nTargetArrayIndex = Npc_SerachID(_target_id);
            if (nTargetArrayIndex < 0) return;
            position = m_npcList[nTargetArrayIndex].gameObject.transform.position;
        }

        // Same steps as Npc_SetDirectionToChara, but _motion goes to the multi-sprite setter.
        m_npcList[nNpcArrayIndex].SetAnimDirectionToMulti((position - m_npcList[nNpcArrayIndex].gameObject.transform.position).normalized, _motion);
    }

    //--------------------------------------------------
    //!< NPCの移動スピードの変更
    //--------------------------------------------------
    public void Npc_SetMoveSpeed(int _id, float _speed)
    {
        int nNpcArrayIndex = Npc_SerachID(_id);
        if (nNpcArrayIndex < 0) return;
        m_npcList[nNpcArrayIndex].Move_SetSpeed(_speed);
    }

    //--------------------------------------------------
    //!< NPCの当たり判定の有効を制御
    //--------------------------------------------------
    public void Npc_SetCollProc(int _id, bool _active)
    {
        // 全員指定の場合、
        if (_id < 0)
        {
            int nMax = m_npcList.Count;
            for (int i = 0; i < nMax; i++)
            {
                m_npcList[i].Coll_SetProcActive(_active);
            }
        }
        // 指定キャラのみ
        else
        {
            int nNpcArrayIndex = Npc_SerachID(_id);
            if (nNpcArrayIndex < 0) return;
            m_npcList[nNpcArrayIndex].Coll_SetProcActive(_active);
        }
    }

	//--------------------------------------------------
	//!< 全てのNPCの当たりの判定をするか切り替えを行う
	//--------------------------------------------------
	public void Npc_SetAllCollProc(bool _active)
	{
		// Mirrors CharacterAllSetActive: disabling first saves each NPC's collision state and then
		// turns collision off for all; enabling hands over to Coll_ProcTempReverse rather than
		// switching every NPC on.
		if (!_active)
		{
			Npc_SetCollProcTemp();
			Npc_SetCollProc(-1, _active);
		}
		else
		{
			Npc_CollProcTempReverse();
		}
	}

	//--------------------------------------------------
	//!< NPCの当たり判定の有効状態の一時フラグを設定
	//--------------------------------------------------
	private void Npc_SetCollProcTemp()
	{
		int nMax = m_npcList.Count;
		for (int i = 0; i < nMax; i++){ m_npcList[i].Coll_SetProcActiveTemp(); }
	}

	//--------------------------------------------------
	//!< NPCの当たり判定有効を切り替える
	//--------------------------------------------------
	public void Npc_CollProcTempReverse()
	{
		int nMax = m_npcList.Count;
		for (int i = 0; i < nMax; i++){ m_npcList[i].Coll_ProcTempReverse(); }
	}

    //--------------------------------------------------
    //!< NPCのアニメーションスピードを変更
    //--------------------------------------------------
    public void Npc_SetAnimSpeed(int _id, float _speed)
    {
        int nNpcArrayIndex = Npc_SerachID(_id);
        if (nNpcArrayIndex < 0) return;
        m_npcList[nNpcArrayIndex].SetAnimSpeed(_speed);
    }

    //--------------------------------------------------
    //!< スプライトをシフトさせる
    //--------------------------------------------------
    public void Nps_ShiftSprite(int _id,Vector2 _shitf)
    {
        int nNpcArrayIndex = Npc_SerachID(_id);
        if (nNpcArrayIndex < 0) return;
        m_npcList[nNpcArrayIndex].ShiftSprite(_shitf);
    }

    //--------------------------------------------------
    //!< 生成したキャラクターの全消滅
    //--------------------------------------------------
    public void Npc_CreateDataAllDestroy ()
	{
        // 走査
        int nMax = m_createNpcList.Count;
        // Each stored ID is resolved to its current index, because list positions shift whenever
        // Npc_Remove takes an NPC out.
        for (int i = 0; i < nMax; i++)
        {
            int nArrayIndex = Npc_SerachID(m_createNpcList[i]);
            // Destroy is deferred to the end of the frame, and this method does not itself remove
            // the NPC from m_npcList.
            Destroy(m_npcList[nArrayIndex].gameObject);
        }
        m_createNpcList.Clear();

		// 一旦解除
		SingletonMonoBehaviour<CacheManager>.Instance.AllRelease();

	}

	//--------------------------------------------------
	//!< プレイヤー達の初期化
	//--------------------------------------------------
	private void Player_Initialize ()
	{
		// Clearing m_mainCtrl lets the next MainPlayer_Entry be accepted; this runs only from
		// Awake, through Initialize.
		m_mainCtrl = null;
		m_subList.Clear();
		m_playerMoveVector	= Vector2.zero;
		m_isPlayerDash		= false;
	}

	//--------------------------------------------------
	//!< 主人公の取得処理
	//--------------------------------------------------
	public void MainPlayer_Entry (MainPlayerController _obj)
	{
		// The first registration wins; later calls are ignored while a main player is held.
		if (m_mainCtrl != null) return;
		m_mainCtrl = _obj;
	}

	//--------------------------------------------------
	//!< サブプレイヤーのリストに追加
	//--------------------------------------------------
	public void SubPlayer_Entry (SubPlayerController _obj)
	{
		// 既に登録されている
		if (m_subList.Contains(_obj))
		{
			return;
		}

		// Duplicates are rejected, so each companion is handled once per loop.
		m_subList.Add(_obj);
	}

	//--------------------------------------------------
	//!< サブプレイヤーをリストから削除
	//--------------------------------------------------
	public void SubPlayer_Remove (SubPlayerController _obj)
	{
		m_subList.Remove(_obj);
	}

	public MainPlayerController MainPlayer_GetCtrl()
	{
		return m_mainCtrl;
	}
	//--------------------------------------------------
	//!< 主人公の移動管理
	//--------------------------------------------------
	private void MainPlayer_MovePorc ()
	{
		// 座標移動対象になっている
		if (GetMainPlayerTargetMoving())
		{
			// ダッシュ
			m_isPlayerDash = true;
		}

		// 移動方向の向きを設定
		m_mainCtrl.UpdateDirectionUseDash(m_playerMoveVector);
		// 移動処理
		m_mainCtrl.UpdateMovement();
	}

	//--------------------------------------------------
	//!< 主人公の目の前調査の有効を設定
	//--------------------------------------------------
	public void MainPlayer_SetFrontCheck (bool _active)
	{
		m_playerFrontCheck = _active;
	}

	//--------------------------------------------------
	//!< プレイヤー達のフレームを停止する。
	//--------------------------------------------------
	public void Player_Stop ()
	{
		// 目的移動を停止してから移動を停止する
		m_mainCtrl.StopMove();
		// The target move stops at the player's current world position. The stored input vector is
		// then cleared so the next MainPlayer_MovePorc does not resume the old direction; the dash
		// flag is left as it is.
		m_mainCtrl.TargetMove_Stop(m_mainCtrl.gameObject.transform.position);
		m_playerMoveVector	= Vector2.zero;

		int nMax = m_subList.Count;
		for (int i = 0; i < nMax; i++){ m_subList[i].StopMove(); }
	}

	//--------------------------------------------------
	//!< 主人公の位置を指定位置に移動
	//--------------------------------------------------
	public void MainPlayer_GotoMapIndex (int _x, int _y,int _dir_fix = -1)
	{
		// タイルの中央に移動
		m_mainCtrl.TargetMove_SetPosition(new Vector2(_x * MAP_CHIP_SIZE_UNIT + MAP_CHIP_SIZE_UNIT_HALF,
													-1.0f * (_y * MAP_CHIP_SIZE_UNIT)), false);

		// The target y is -(_y * 0.24) with no +1 row, unlike Npc_SetPosition, so tile (3, 2)
		// gives (0.84, -0.48); the second argument is false here and true in
		// MainPlayer_GotoDirection. A negative _dir_fix leaves facing free; otherwise the main and
		// sub players are locked to it.
		if (_dir_fix >= 0)
		{
			// 指定があったら
			Player_AnimDirectionFixed(_dir_fix);
		}
	}

	//--------------------------------------------------
	//!< 主人公の位置を指定方向に直線同進行
	//--------------------------------------------------
	public void MainPlayer_GotoDirection (int _dir,int _length,int _dir_fix = -1)
	{
		// 位置
		Vector2 pos = m_mainCtrl.gameObject.transform.position;

		// 方向を算出してたす
		pos += eAnimDirExtension.GetVector((eAnimDir)_dir) * (_length * MAP_CHIP_SIZE_UNIT);

		// プレイヤーは中心軸に合わせています
		pos.y += MAP_CHIP_SIZE_UNIT_HALF;

		// The half-tile added to y shifts the target up. Example: from (1, -1) with a direction of
		// (0, 1) and length 2, y becomes -1 + 0.48 + 0.12 = -0.40.
		m_mainCtrl.TargetMove_SetPosition(pos, true);

		if (_dir_fix >= 0)
		{
			// 指定があったら
			Player_AnimDirectionFixed(_dir_fix);
		}
	}

	//--------------------------------------------------
	//!< 主人公の移動終了を補足
	//--------------------------------------------------
	public bool MainPlayer_MoveWait ()
	{
		return m_mainCtrl.TargetMove_CheckProc();
	}

	//--------------------------------------------------
	//!< キャラクターの向きを強制的に指定方向に向ける
	//--------------------------------------------------
	private void Player_AnimDirectionFixed (int _dir)
	{
		// メイン
		m_mainCtrl.AnimDirectionFixed(_dir);

		// サブ
		int nMax = m_subList.Count;
		for (int i = 0; i < nMax; i++){ m_subList[i].AnimDirectionFixed(_dir); }
	}

	//--------------------------------------------------
	//!< キャラクターの向きの強制指定を解除
	//--------------------------------------------------
	public void Player_AnimDirectionFixedRelease ()
	{
		// サブ
		int nMax = m_subList.Count;
		// Only sub players are released; this method does not touch the main player's lock from
		// Player_AnimDirectionFixed.
		for (int i = 0; i < nMax; i++){ m_subList[i].AnimDirectionFixedRelease(); }
	}

	//--------------------------------------------------
	//!< キャラクターの表示状態を制御
	//--------------------------------------------------
	public void Player_SetActive(bool _active)
	{
		// メイン
		m_mainCtrl.SetActive(_active);
		// サブ
		int nMax = m_subList.Count;
		for (int i = 0; i < nMax; i++)
		{
			m_subList[i].SetActive(_active);
		}
	}

	//--------------------------------------------------
	//!< キャラクターの表示状態の一時保存
	//--------------------------------------------------
	private void Player_SetActiveTemp()
	{
		// メイン
		m_mainCtrl.SetActiveTemp();

		// 同行
		int nMax = m_subList.Count;
		for (int i = 0; i < nMax; i++)
		{
			m_subList[i].SetActiveTemp();
		}
	}
	//--------------------------------------------------
	//!< キャラクターの表示状態を反転して反映
	//--------------------------------------------------
	private void Player_ActiveTempReverse ()
	{
		// メイン
		m_mainCtrl.ActiveTempReverse();

		// 同行
		int nMax = m_subList.Count;
		for (int i = 0; i < nMax; i++)
		{
			m_subList[i].ActiveTempReverse();
		}
	}

	//--------------------------------------------------
	//!< すべてのキャラクターのアニメ設定
	//--------------------------------------------------
	public void Player_AllAnimationSetting(bool _use_sub_show_flag = false,bool _sub_player_show_cancel = false )
	{
		// Party slots 0 to 3 are read in order: slot 0 drives the main player, and slots 1 to 3
		// drive the sub player whose m_parthNumber equals the slot.
		SaveDataManager SaveMng = SingletonMonoBehaviour<SaveDataManager>.Instance;
		MultiDirectionalAnimation Anim = null;
		int i = 0;
		int j = 0;
		int nSubMax = m_subList.Count;
		bool flag = false;
		// While EventManager reports a character event in progress, visibility is written into the
		// saved temp state through OverwriteActiveTemp instead of being applied, so it takes
		// effect when that temp state is restored.
		bool new_flag = SingletonMonoBehaviour<EventManager>.Instance.Chara_CheckCharaEventNowProc();

		if (_use_sub_show_flag)
		{
			// The hide-subs setting persists between calls and changes only when
			// _use_sub_show_flag is true.
			m_subPlayer_show_cancel = _sub_player_show_cancel;
		}

		//----------------------------------------------------
		// 主人公
		//----------------------------------------------------
		for (i = 0; i < 4; i++)
		{
			int charaId = SaveMng.Party_GetCharacterIDAtOrder(i);
			int nAnimIdx = SaveMng.Chara_GetAnimationIndex(charaId);
			Anim = null;
			if (i == 0)
			{
				Anim = m_mainCtrl.gameObject.GetComponent<MultiDirectionalAnimation>();
				// An animation index of -1 hides that slot's character; any other value shows it.
				flag = (nAnimIdx == -1) ? false : true;
				if (!new_flag) {
					m_mainCtrl.SetActive(flag);
				}
				else
				{
					m_mainCtrl.OverwriteActiveTemp( flag );
				}
			}
			else
			{
				// サブプレイヤーを表示してはいけないと内部に通達されていたら
				if (m_subPlayer_show_cancel) continue;

				// サブのアニメーション格納
				for (j = 0; j < nSubMax; j++)
				{
					// Only the first sub player with a matching m_parthNumber is used; if none
					// matches, Anim stays null and the slot is skipped below.
					if (m_subList[j].m_parthNumber != i) continue;
					Anim = m_subList[j].gameObject.GetComponent<MultiDirectionalAnimation>();
					flag = (nAnimIdx == -1) ? false : true;
					if (!new_flag) {
						m_subList[j].SetActive(flag);
					}
					else
					{
						m_subList[j].OverwriteActiveTemp( flag );
					}
					break;
				}
			}



			// サブに該当したキャラが存在していた場合
			// 存在しなかった場合は、
			// 再生されてないってこと
			if ((Anim != null) && (nAnimIdx != -1))
			{
				// 見た目を格納
				Anim.m_animIdxs[ 0 ] = nAnimIdx;
				// Both m_animIdxs entries get the same index; nothing is written when Anim is null
				// or the index is -1.
				Anim.m_animIdxs[ 1 ] = nAnimIdx;
			}
			else
			{
				// ここで見た目設定が不足したと思われるが
				// 再生はされていない場合は事故想定ではないため見ないふり
			}
		}
	}

	//--------------------------------------------------
	//!< 主人公の矩形を取得
	//--------------------------------------------------
	public Rect GetMainCollRect ()
	{
		return m_mainCtrl.GetCollRect();
	}

	//--------------------------------------------------
	//!< 主人公の矩形を取得
	//--------------------------------------------------
	public Rect GetMainCollRectFront ()
	{
		// With the front check off, the same far zero-size rectangle that Npc_GetCollRect uses for
		// a missing NPC comes back, so overlap tests miss.
		if (!m_playerFrontCheck)
		{
			// すごく遠い場所を渡す
			return new Rect( -99999.0f, 99999.0f, 0.0f, 0.0f );
		}

		// The collision rect moves one tile, 0.24 units, along the facing vector; facing (0, -1)
		// moves its centre 0.24 down.
		Vector2 dir = m_mainCtrl.GetAnimDirection() * MAP_CHIP_SIZE_UNIT;
		Rect rect = m_mainCtrl.GetCollRect();
		rect.center += dir;
		return rect;
	}

	//--------------------------------------------------
	//!<	主人公の目の前調査有効の取得
	//--------------------------------------------------
	public bool GetMainPlayerFrontCheck ()
	{
		return m_playerFrontCheck;
	}

	//--------------------------------------------------
	//!<	主人公の目の前調査の矩形の取得
	//--------------------------------------------------
	public Rect GetMainPlayerFrontCheckRect ()
	{
		// プレイヤーの向いている方向に矩形移動させて取得
		Vector2 dir = m_mainCtrl.GetAnimDirection() * MAP_CHIP_SIZE_UNIT;
		// Same shift as GetMainCollRectFront, but without the m_playerFrontCheck gate.
		Rect rect = m_mainCtrl.GetCollRect();
		// 向いている方向に移動
		rect.center += dir;
		return rect;
	}

	//--------------------------------------------------
	//!<	主人公周囲探索矩形の取得
	//--------------------------------------------------
	public Rect GetMainPlayerSerachAroundRect ()
	{
		// プレイヤー周囲探索矩形の取得
		Rect rect	= m_mainCtrl.GetCollRect();

		Vector2 pos	= rect.center;
		// 周囲探索矩形は半メートル広げれば十分のはず。
		rect.width	+= 0.36f;
		// Both sides grow by 0.36, 1.5 tiles, and the saved centre is put back, which adds 0.18 on
		// every side: a 0.2 × 0.2 rect at (1, 1) becomes 0.56 × 0.56, still centred on (1, 1).
		// Changing only width and height would grow the rect from its min corner.
		rect.height	+= 0.36f;
		rect.center	= pos;
		return rect;
	}

	//--------------------------------------------------
	//!<	主人公に目的移動先を設定
	//--------------------------------------------------
	public void SetMainPlayerTargetMoving (Vector3 _pos)
	{
		// プレイヤーは移動を続けているので入力は不要？
		m_mainCtrl.TargetMove_SetPosition(_pos, false);
	}

	//--------------------------------------------------
	//!<	主人公に目的移動を停止
	//--------------------------------------------------
	public void StopMainPlayerTargetMoving ()
	{
		m_mainCtrl.TargetMove_Stop(m_mainCtrl.gameObject.transform.localPosition);
	}

	//--------------------------------------------------
	//!<	主に目的移動中かフラグを取得
	//--------------------------------------------------
	public bool GetMainPlayerTargetMoving ()
	{
		// MainPlayer_MovePorc reads this every frame to force the dash flag on while a target move
		// runs.
		return m_mainCtrl.TargetMove_CheckProc();
	}

    //--------------------------------------------------
    //!<	主人公に移動方向を設定
    //--------------------------------------------------
    public void SetMainPlayerMoveDirection (Vector2 _dir, bool _isDash = false)
	{
		// 受け取った値をそのまま格納
		m_playerMoveVector	= _dir;
		// Both values are overwritten on each call, so a call without _isDash turns dashing off.
		m_isPlayerDash		= _isDash;
	}

	//--------------------------------------------------
	//!<	ダッシュフラグを取得
	//--------------------------------------------------
	public bool GetNowDash()
	{
		return m_isPlayerDash;
	}

	//--------------------------------------------------
	//!<	ダッシュ時の速度を計算して返す
	//--------------------------------------------------
	public float CalcDashMove (float _speed)
	{
		// The flag is whatever SetMainPlayerMoveDirection stored last, or true if a target move
		// forced it.
		if (!m_isPlayerDash) return _speed;

		// Example: speed 2 with a DashSpeedRate of 1.5 gives 3; without dash the speed comes back
		// unchanged.
		return _speed * SelfData.DashSpeedRate;
	}


	//--------------------------------------------------
	//!<	移動に応じたアニメスピードの取得
	//--------------------------------------------------
	public int GetCharacterAnimationSpeedUseDash ()
	{
		// Follows the same flag as CalcDashMove, so speed and animation rate switch together.
		if (m_isPlayerDash)
		{
			return SelfData.DashAnimSpeed;
		}

		return SelfData.NormalAnimSpeed;
	}

	//--------------------------------------------------
	//!<	指定のキャラに対して主人公と後ろのキャラを位置合わせ
	//--------------------------------------------------
	public void Party_SetPositionToNpc (int _id)
	{
		// IDを調査して座標と向きを移動
		int nArrayIndex = Npc_SerachID(_id);
		if (nArrayIndex < 0)
		{
			// 見つからなかった
			return;
		}

		// 位置と
		Vector3 pos = m_npcList[nArrayIndex].gameObject.transform.position;
		// 向きを合わせる
		eAnimDir anim_dir = m_npcList[nArrayIndex].GetAnimDirection();

		// メインパーティ
		if (m_mainCtrl != null)
		{
			// Each member is stopped, moved, turned to the NPC's facing and has its rect
			// refreshed; follow initialisation runs later in separate loops, once every member
			// already stands at the NPC's position. The main player's steps are skipped when none
			// is registered.
			m_mainCtrl.StopMove();										// 移動の即時停止
			m_mainCtrl.RequestStopCoroutine();							// 目的移動の即時停止
			m_mainCtrl.SetPosition(pos);								// 移動
			m_mainCtrl.GetComponent<DirectionalAnimationInterface>().AnimDirection = anim_dir;	// 向きも同期する
			m_mainCtrl.CheckStartContain();								// 矩形の即時反映
		}

		// サブパーティ
		int nMax = m_subList.Count;
		for (int i = 0; i < nMax; i++)
		{
			// The sub players get the same stop, move, turn and refresh steps, with the NPC's
			// position and direction.
			m_subList[i].StopMove();									// 移動の即時停止
			m_subList[i].RequestStopCoroutine();						// 目的移動の即時停止
			m_subList[i].SetPosition(pos);								// 移動
			m_subList[i].GetComponent<DirectionalAnimationInterface>().AnimDirection = anim_dir;	// 向きも同期する
			m_subList[i].CheckStartContain();							// 矩形の即時反映
		}

		// 主人公の集合
		if (m_mainCtrl != null)
		{
			m_mainCtrl.RequestFollowInitialize();
		}

		// 連鎖
		for (int i = 0; i < nMax; i++)
		{
			m_subList[i].RequestFollowInitialize();
		}

	}

	//--------------------------------------------------
	//!<	指定のIDタイル位置にプレイヤーを移動
	//--------------------------------------------------
	public void Player_SetPosition(int _x, int _y)
	{
		Vector3 mov;

		// 設定したい位置を設定
		mov = m_mainCtrl.gameObject.transform.position;

		// タイル補正位置設定
		mov.x = _x * MAP_CHIP_SIZE_UNIT + MAP_CHIP_SIZE_UNIT_HALF;
		// Same tile-to-world conversion as Npc_SetPosition, applied at once to the main player
		// only; sub players are not moved.
		mov.y = (_y + 1) * MAP_CHIP_SIZE_UNIT * -1.0f;

		// 主人公を指定位置に移動
		m_mainCtrl.gameObject.transform.position = mov;
	}

	//--------------------------------------------------
	//!<	宝箱リストに登録
	//--------------------------------------------------
	public void Treasure_Entry(TreasureController _data)
	{
		m_treasureList.Add(_data);
	}

	//--------------------------------------------------
	//!<	宝箱リストから削除
	//--------------------------------------------------
	public void Treasure_Remove(TreasureController _data)
	{
		m_treasureList.Remove(_data);
	}

	//--------------------------------------------------
	//!<	宝箱リストをクリア
	//--------------------------------------------------
	public void Treasure_Clear()
	{
		m_treasureList.Clear();
	}
	//--------------------------------------------------
	//!<	宝箱との当たり判定
	//!<		移動に関しての当たり判定
	//--------------------------------------------------
	public bool Treasure_CheckCollision(Rect _rect,bool _disable_skip = true)
	{
		int nMax = m_treasureList.Count;
		for (int i = 0; i < nMax; i++)
		{
			// Any single chest hit returns true; _disable_skip goes unchanged to each chest's
			// CheckCollAtMove.
			if (m_treasureList[i].CheckCollAtMove(_rect, _disable_skip)) return true;
		}

		return false;
	}
	//--------------------------------------------------
	//!<	主人公の取得判定を調べて
	//!<		取得できる宝箱を取得する
	//--------------------------------------------------
	private void Treasure_CheckGet ()
	{
		// The front rect is built even when the front-check flag is off, and its size is then
		// halved on both sides, so 0.2 × 0.2 becomes 0.1 × 0.1.
		int nMax = m_treasureList.Count;
		if (nMax <= 0) return;

		// 主人公の目の前矩形の取得
		Rect kill_rect		= GetMainPlayerFrontCheckRect();
		// 主人公に付いてる矩形の取得
		Rect serch			= GetMainPlayerSerachAroundRect();

		// 中心に合わせたい
		kill_rect.size /= 2;

		// 主人公の目の前矩形、取得、
		for (int i = 0; i < nMax; i++)
		{
			// 範囲内に宝箱が存在する
			if (m_treasureList[i].CheckCollAtSerach(kill_rect, serch))
			{
				// 目の前にキャラクターを捉えてない
				if (!GetMainPlayerFrontCheck()) continue;
				// プレイヤーの移動を停止
				Player_Stop();
				// 開放
				m_treasureList[i].SetOpen();

				// Only the first chest in range is opened per frame, and only while this frame's
				// front-check flag is on; the party is stopped before the chest opens.
				break;
			}
		}

	}

	//--------------------------------------------------
	//!<	全ての宝箱の閉鎖
	//--------------------------------------------------
	public void Treasure_AllClose ()
	{
		int nMax = m_treasureList.Count;
		for (int i = 0; i < nMax; i++)
		{
			m_treasureList[i].SetClose();
		}
	}

	//--------------------------------------------------
	//!<	全宝箱のミニマップアイコンを生成
	//--------------------------------------------------
	public void Treature_CreateMinimapIcon(MapScene _scene)
	{
		int nMax = m_treasureList.Count;
		for (int i = 0; i < nMax; i++)
		{
			m_treasureList[i].CreateMinimapIcon(_scene);
		}
	}

	//--------------------------------------------------
	//!<	全宝箱のミニマップアイコンを更新
	//--------------------------------------------------
	public void Treature_UpdateMinimapIcon(MapScene _scene)
	{
		int nMax = m_treasureList.Count;
		for (int i = 0; i < nMax; i++)
		{
			m_treasureList[i].UpdateMinimapIcon(_scene);
		}
	}

	//--------------------------------------------------
	//!<	エモーションを非表示
	//--------------------------------------------------
	private void Treasure_HideEmotion ()
	{
		int nMax = m_treasureList.Count;
		for (int i = 0; i < nMax; i++)
		{
			m_treasureList[i].RequestEmotionHide();
		}
	}




	//--------------------------------------------------
	//!<	ワープリストに登録
	//--------------------------------------------------
	public void Warp_Entry(WarpContlloer _warp)
	{
		m_warpList.Add(_warp);
	}

	//--------------------------------------------------
	//!<	ワープリストから削除
	//--------------------------------------------------
	public void Warp_Remove(WarpContlloer _warp)
	{
		m_warpList.Remove(_warp);
	}

	//--------------------------------------------------
	//!<	ワープリストをクリア
	//--------------------------------------------------
	public void Warp_Clear()
	{
		m_warpList.Clear();
	}
	//--------------------------------------------------
	//!<	主人公が接触しているかを調べて
	//!<		接触しているワープがあれば取得
	//--------------------------------------------------
	private void Warp_CollCheckPlayer(MapScene _scene)
	{
		// 主人公当たり判定
		Rect rect = m_mainCtrl.GetCollRect();
		// Runs only when DoUpdate's _npc_stop is false. The first warp that overlaps the main
		// player's rect requests the map change with that warp's map name and location number and
		// stops the party, so at most one warp fires per frame.
		int nMax = m_warpList.Count;
		for (int i = 0; i < nMax; i++)
		{
			// 範囲内にワープが存在する
			if (!m_warpList[i].CheckCollision(rect)) continue;
			_scene.Load_RequestMapChange(m_warpList[i].GetChangeMapName(), m_warpList[i].GetChangeMapLocationNumber(), true);
			Player_Stop();
			break;
		}
	}
	//--------------------------------------------------
	//!<	ワープポイントをデバッグ描画
	//--------------------------------------------------
	public void Debug_Warp_DrawRect(Texture2D _tex)
	{
		foreach (WarpContlloer warp in m_warpList)
		{
			warp.Debug_DrawRect(_tex);
		}
	}
}
