/*
 * Runs the field map scene as a per-frame turn state machine. Update skips the frame during scene
 * changes and map loads, lets post-load events finish, advances the shop and events, then
 * dispatches the current turn: field, menu, or battle transition. After that it updates characters
 * and the minimap. Load_MapData is a coroutine that reuses or rebuilds the warp, treasure,
 * encounter, event, NPC and effect objects under tagged parents. It queues closures in
 * m_load_last_proc so player placement, minimap setup and treasure icons run only once loading
 * ends. The shop, save, party edit and big map screens each raise a flag that TurnMain checks
 * first. Battle and title changes go through LoadingManager actions whose step counts match the
 * AddProgress calls in each coroutine.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using UnityEngine.UI;

using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement;

using CreativeSpore.RpgMapEditor;

/// <summary>
/// マップシーンのコントローラークラス
/// </summary>
public class MapScene : BaseScene
{
	/// <summary>報酬演出)強化)</summary>
	public const int REWARD_KIND_STRENGTH = 0;
	/// <summary>報酬演出)宝箱)</summary>
	public const int REWARD_KIND_TREASURE = 1;

	/// <summary>ショップ)装備の種類(ItemUIDataView.ITEM_KIND_* と同じ値)</summary>
	private enum eItemKind
	{
		/// <summary>
		/// Each member has the same value as an ItemUIDataView kind constant. That lets the int
		/// m_shop_list_item_kind be matched with case (int)eItemKind.Weapon and similar labels in
		/// Shop_Status_SetActive.
		/// </summary>
		Weapon = ItemUIDataView.ITEM_KIND_WEAPON,
		Guard = ItemUIDataView.ITEM_KIND_ARMOR,
		Infare = ItemUIDataView.ITEM_KIND_RING,
	}
	/// <summary>ショップ)ItemUIDataView.SetViewData の表示種類</summary>
	private enum eItemListViewType
	{
		/// <summary>
		/// Passed as the view type to ItemUIDataView.SetViewData. Normal is used for the item list,
		/// Count for the quantity window (Shop_Count_Initialize) and CountCancel for the
		/// confirmation window (Shop_Check_Initialize).
		/// </summary>
		Normal = ItemUIDataView.LIST_KIND_SHOP,
		Count = ItemUIDataView.LIST_KIND_SHOP_COUNT_SEL,
		CountCancel = ItemUIDataView.LIST_KIND_SHOP_CHECK,
	}
	/// <summary>LoadDataManager.m_equip_s の列</summary>
	private enum eEquipItem
	{
		/// <summary>
		/// Column index into m_equip_s[kind][dataIndex]. Shop_Status_SetActive reads the equipment
		/// description string from this column.
		/// </summary>
		Text = LoadDataManager.EQUIP_S_TEXT,
	}

	/// <summary>演出インデックス)報酬演出)</summary>
	private int m_reward_eff_index = -1;

	/// <summary>
	/// 報酬演出の表示リクエスト
	/// </summary>
	/// <param name="_kind">報酬演出のタイプ</param>
	public void Reward_RequestEffShow(int _kind)
	{
		// 初期化と演出インデックスの確保
		EventManager event_mng = EventManager.Instance;
		// When no free control slot is found (-1), slot 0 is used instead, so creating the reward
		// effect is never skipped.
		m_reward_eff_index = event_mng.Map_Effect_SerachFreeCtrlIndex();
		if (m_reward_eff_index == -1) { m_reward_eff_index = 0; }

		// 演出生成
		event_mng.Map_Effect_Create(
			CacheManager.Instance.m_reward_eff_obj,
			31,
			m_reward_eff_index,
			76,
			Camera.main.ViewportToWorldPoint(new Vector2(0.5f, 0.5f)),
			false,
			this.gameObject.transform
		);

		// 生成された演出の再生
		event_mng.Map_Effect_Play(m_reward_eff_index);

		// SE再生
		AudioManager audio = AudioManager.Instance;
		// The kind only chooses the sound; the effect is created and played before this for any
		// kind. Strength plays two SEs in the same frame, treasure plays one, and any other value
		// shows the effect silently.
		switch (_kind)
		{
			case REWARD_KIND_STRENGTH:
			{
				audio.SE_Play(AudioName.GetSeFileName(78));
				audio.SE_Play(AudioName.GetSeFileName(79));
				break;
			}
			case REWARD_KIND_TREASURE:
			{
				audio.SE_Play(AudioName.GetSeFileName(79));
				break;
			}
		}
	}

	/// <summary>
	/// 報酬演出の非表示リクエスト
	/// </summary>
	public void Reward_RequestEffHide()
	{
		// 消去
		SS6_EffectManager.Instance.DataClear(31);
	}

	/// <summary>エリアのコントローラー)</summary>
	[SerializeField]private MapSceneObject SelfData = null;

	/// <summary>CanvasGroup)マップUI)</summary>
	[SerializeField]private CanvasGroup m_map_ui_group = null;
	/// <summary>コントローラークラス)キャラクター)</summary>
	private CharacterManager m_chara_ctrl = null;
	/// <summary>コントローラークラス)メニュー)</summary>
	private MenuScene m_menu_ctrl = null;
	/// <summary>リクエスト)ロード処理)</summary>
	private bool m_request_load = false;
	/// <summary>リクエスト)データロード)</summary>
	private bool m_request_load_save_data = false;
	/// <summary>リクエスト)ロードインデックス)</summary>
	private int m_request_load_index = -1;
	/// <summary>リクエスト)ロードマップ名</summary>
	private string m_request_load_map_name = "";
	/// <summary>リクエスト)ロードロケーション番号)</summary>
	private int m_request_load_location_index = -1;
	/// <summary>リクエスト)ニューゲーム)</summary>
	private bool m_request_load_newgame = false;
	/// <summary>リクエスト)タイトル戻る)</summary>
	private bool m_request_title_back = false;
	/// <summary>UI)処理のキャンセル)</summary>
	private bool m_ui_proc_canceled = false;
	/// <summary>大マップの表示)</summary>
	private bool m_bigmap_show = false;
	/// <summary>演出用)エンカウント)エントリー番号</summary>
	int encount_eff_index = -1;
	/// <summary>演出用)エンカウント)スキップフラグ</summary>
	bool encount_eff_skip = false;

	// ==========================================================================
	// 内部クラス用の定義
	// ==========================================================================
	/// <summary>ターン)初期化)</summary>
	private const int TURN_INIT = 0;
	/// <summary>ターン)メイン)</summary>
	private const int TURN_MAIN = 1;
	/// <summary>ターン)メニュー初期化)</summary>
	private const int TURN_MENU_INIT = 2;
	/// <summary>ターン)メニュー形)</summary>
	private const int TURN_MENU = 3;
	/// <summary>ターン)バトル初期化)</summary>
	private const int TURN_BATTLE_INIT = 4;
	/// <summary>ターン)バトル処理)</summary>
	private const int TURN_BATTLE = 5;
	/// <summary>ターン)バトル処理後)</summary>
	private const int TURN_BATTLE_AFTER = 6;
	/// <summary>ターン)タイトル戻り後)</summary>
	private const int TURN_TITLE_BACK_AFTER = 99;

	/// <summary>内部クラスで利用する数)int)</summary>
	private const int INT_LEN = 0;
	/// <summary>内部クラスで利用する数)float)</summary>
	private const int FLOAT_LEN = 0;
	/// <summary>内部クラスで利用する数)string)</summary>
	private const int STR_LEN = 0;

	/// <summary>BOOL型の引数)フェード終了待ち)メニュー開く)</summary>
	private const int B_MENU_GOTO_FADE_END = 0;
	/// <summary>BOOL型の引数)フェード終了待ち)バトル開始)</summary>
	private const int B_BATTLE_GOTO_FADE_END = 1;
	/// <summary>内部クラスで利用する数)bool)</summary>
	private const int BOOL_LEN = 2;

	/// <summary>
	/// 開始処理
	/// </summary>
	private void Start()
	{
		// BaseInitialize sizes the per-scene work arrays. BOOL_LEN is 2 so that exBool holds
		// B_MENU_GOTO_FADE_END (0) and B_BATTLE_GOTO_FADE_END (1); the int, float and string
		// arrays get length 0.
		BaseInitialize(INT_LEN, FLOAT_LEN, STR_LEN, BOOL_LEN);
		m_turn_state = TURN_INIT;

		// Cached here because Update, the minimap and movement code use it every frame; it must be
		// set before the first Update.
		m_chara_ctrl = CharacterManager.Instance;

		m_request_load = false;
		m_request_load_index = -1;
		m_request_title_back = false;
		m_ui_proc_canceled = false;
		m_bigmap_show = false;

		// Each section resets its own flags. UI_Initialize needs m_dummy_sprite assigned and
		// MapText_Initialize needs m_mapTextGroup assigned in the inspector, or Start throws.
		Shop_Initialize();
		Movement_Initialize();
		UI_Initialize();
		MapText_Initialize();
		Save_Initialize();
		PartyEdit_Initialize();
	}

	/// <summary>
	/// 破棄処理
	/// </summary>
	protected override void OnDestroy()
	{
		// After the base teardown, the UI fade coroutines and the map name coroutine are stopped.
		// Any deferred closures from an unfinished load are then dropped.
		base.OnDestroy();

		UI_ProcStop();
		MapText_ProcStop();
		Load_Destroy();
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	private void Update()
	{
		// While a scene change or a map load runs, the whole map frame is skipped: no events,
		// turns or character updates. m_load_proc is raised by Load_MapData, Load_MapChangeSetup
		// and the faded branch of Load_RequestMapChange, and cleared near the end of Load_MapData.
		if (IsNowSceneChange() || m_load_proc) { return; }

		// Load_AfterEventPlaying runs before everything else. While the map's init event plays it
		// returns true and the rest of the frame, shop included, is skipped.
		EventManager event_mng = EventManager.Instance;

		// ロード後のイベント再生
		if (Load_AfterEventPlaying(event_mng)) { return; }

		// 購入/売却
		Shop_MainProc();

		// イベント処理
		event_mng.MainProc();
		// Events are advanced before the stop flags are read, so the flags reflect this frame's
		// event state.
		event_mng.PlayEventAll();

		// Both flags are sampled before the turn runs. They are used later for DoUpdate and the
		// minimap even if the turn changes state this frame.
		bool player_stop = event_mng.CheckPlayerStop();
		bool npc_stop = event_mng.CheckNpcStop();

		// When events block input, no turn handler runs at all, so menu fades, battle starts and
		// title returns wait too. Characters are still updated below.
		if (!event_mng.CheckInputStop())
		{
			switch (m_turn_state)
			{
				case TURN_INIT:			{ TurnInit();			break; }
				case TURN_MAIN:			{ TurnMain();			break; }
				case TURN_MENU_INIT:	{ TurnMenuInit();		break; }
				case TURN_MENU:			{ TurnMenu();			break; }
				case TURN_BATTLE_INIT:	{ TurnBattleInit();		break; }
				case TURN_BATTLE:		{ TurnBattle();			break; }
				case TURN_BATTLE_AFTER:	{ TurnBattleAfter();	break; }
			}
		}

		// キャラクターの更新
		m_chara_ctrl.DoUpdate(this, player_stop, npc_stop);

		// ミニマップの主人公位置の更新
		if (m_turn_state == TURN_MAIN && !player_stop)
		{
			// The minimap only follows the player in the main turn while the player isn't stopped.
			// Passing false lets Minimap_SetPlayerPosition return early when the position hasn't
			// changed.
			Minimap_SetPlayerPosition(false);
		}

		// Called last, after every event call of the frame, including PlayEventAll in
		// Load_AfterEventPlaying.
		event_mng.UpdateNextID();
	}

	/// <summary>
	/// ターン)初期化)
	/// </summary>
	private void TurnInit()
	{
		// Waits for any load or scene change to finish, then moves to TURN_MAIN and builds the
		// movement pad once per entry into TURN_INIT. Load_MapChangeSetup releases the pad and
		// resets to TURN_INIT, so every map change rebuilds it here.
		if (m_load_proc) { return; }
		if (UserSceneManager.Instance.IsNowSceneChange()) { return; }

		m_turn_state = TURN_MAIN;

		// 移動UIの生成
		Movement_CreateUI();
	}

	/// <summary>
	/// UIの破棄
	/// </summary>
	private void UIRelease()
	{
		// Only the movement pad is released; the rest of the map UI stays in place.
		Movement_ReleaseUI();
	}

	/// <summary>
	/// ターン)メイン)
	/// </summary>
	private void TurnMain()
	{
		// 大マップ
		if (m_bigmap_show)
		{
			// The big map takes every frame while shown. Bigmap_Proc returns false once its back
			// button fires, and the flag is cleared so the next frame resumes normal handling.
			if (!Bigmap_Proc()) { m_bigmap_show = false; }
			return;
		}

		// 各画面の処理中
		if (Shop_CheckProc()) { return; }
		// An open shop, party edit or save screen runs its own input, so the field ignores buttons
		// and movement until its flag drops.
		if (PartyEdit_CheckProc()) { return; }
		if (Save_CheckProc()) { return; }

		UIManager ui_mng = UIManager.Instance;

		// システムメッセージ
		if (ui_mng.SysMes_CheckProc())
		{
			// The flag marks that UI took over, for the reset below. SysMes_Proc is only driven
			// here when the message isn't owned by an event.
			m_ui_proc_canceled = true;
			if (!ui_mng.SysMes_CheckProcEvt()) { ui_mng.SysMes_Proc(); }
			return;
		}

		// 選択肢
		if (ui_mng.Select_CheckProc())
		{
			m_ui_proc_canceled = true;
			return;
		}

		// UI処理の後は入力をリセット
		if (m_ui_proc_canceled)
		{
			// On the first frame after a system message or choice closes, the pending button data
			// is reset and the frame ends. Any button event left over from that UI is therefore
			// discarded rather than read by the switch below.
			m_ui_proc_canceled = false;
			ui_mng.ResetButtonData();
			return;
		}

		// メッセージ表示中
		MessageManager message = MessageManager.Instance;
		if (message.CheckActive() || message.Chara_CheckEffLoading()) { return; }

		bool front_check = false;

		// 疑似的にボタン入力を行う
		if (GamePadController.PUSH_CIRCLE_ONE())
		{
			// Pad buttons are turned into clicks on the on-screen buttons. Pad and touch input
			// then share the single GetButtonEvent switch below.
			UIManager.RequestBtnClick(UI_GetFrontCheckBtn());
		}
		if (GamePadController.PUSH_TRIANGLE_ONE())
		{
			UIManager.RequestBtnClick(UI_GetMenuBtn());
		}
		if (GamePadController.PUSH_L1_ONE())
		{
			UIManager.RequestBtnClick(UI_GetMinimapBtn());
		}

		bool goto_menu = false;
		// Only one unique button event is read per frame. The minimap case stops the player, opens
		// the big map and returns, so no movement is applied that frame.
		switch ((eButtonUniqueType)ui_mng.GetButtonEvent(eButtonActionType.Unique))
		{
			case eButtonUniqueType.Map_GotoMenu:
				goto_menu = true;
				break;

			case eButtonUniqueType.Map_FrontCheck:
				front_check = true;
				break;

			case eButtonUniqueType.Map_Minimap:
				m_chara_ctrl.Player_Stop();
				m_bigmap_show = true;
				Bigmap_SetEnable();
				return;
		}

		// メニューへ
		if (goto_menu)
		{
			// Entering the menu skips Movement_PlayerMove this frame. The front-check flag is not
			// passed on.
			m_turn_state = TURN_MENU_INIT;
			return;
		}

		// 主人公の移動
		Movement_PlayerMove(front_check);
	}

	/// <summary>
	/// ターン)メニュー初期化)
	/// </summary>
	private void TurnMenuInit()
	{
		// Map input is cut off and the player stopped before the fade. The fade callback sets
		// B_MENU_GOTO_FADE_END, which TurnMenu polls each frame.
		UIManager.Instance.SetEventSystemEnable(false);

		m_turn_state = TURN_MENU;
		exBool[B_MENU_GOTO_FADE_END] = false;

		CharacterManager.Instance.Player_Stop();

		FadeManager.Instance.FadeIn(
			SelfData.MenuGotoFadeTime,
			delegate
			{
				exBool[B_MENU_GOTO_FADE_END] = true;
			}
		);
	}

	/// <summary>
	/// ターン)メニュー)
	/// </summary>
	private void TurnMenu()
	{
		// フェード終了待ち
		if (!exBool[B_MENU_GOTO_FADE_END]) { return; }

		// On the first TurnMenu frame after the fade, the MenuScene on this object is set up and
		// the map is suspended: effect group 1 paused, tilemap chunks and component off, character
		// spaces off, map UI hidden. The load request is cleared so only requests made while this
		// menu is open are acted on when it closes.
		if (m_menu_ctrl == null)
		{
			// メニューの開始
			m_menu_ctrl = this.gameObject.GetComponent<MenuScene>();
			m_menu_ctrl.Initialize(this);

			SS6_EffectManager.Instance.PauseOn(1);

			AutoTileMap tile_map =
				GameObject.FindGameObjectWithTag("Map/AutoTileMap").GetComponent<AutoTileMap>();
			tile_map.SetTileChunkPoolActive(false);
			tile_map.enabled = false;

			CharacterManager.Instance.RequestAllCreateSpaceDisable(true);

			m_map_ui_group.gameObject.SetActive(false);

			m_request_load = false;
			m_request_load_index = -1;
		}

		// TurnProc returns true once the menu has finished. The code below then undoes the
		// suspension done above in roughly reverse order.
		bool menu_end = m_menu_ctrl.TurnProc();
		if (menu_end)
		{
			// メニューの終了
			m_menu_ctrl.Free();
			m_menu_ctrl = null;

			m_turn_state = TURN_MAIN;

			// タイトルへ戻る
			if (m_request_title_back)
			{
				// On a title return the map isn't restored. RequestChangeTitleScene sets
				// TURN_TITLE_BACK_AFTER, overwriting the TURN_MAIN set just above, so no turn
				// handler runs afterwards.
				m_request_title_back = false;
				RequestChangeTitleScene();
				return;
			}

			SS6_EffectManager.Instance.PauseOff(1);

			AutoTileMap tile_map =
				GameObject.FindGameObjectWithTag("Map/AutoTileMap").GetComponent<AutoTileMap>();
			tile_map.enabled = true;
			tile_map.SetTileChunkPoolActive(true);

			// Skipped when a load follows, because Load_MapData_MapData calls SetMapChipAnimCancel
			// itself.
			if (!m_request_load) { SetMapChipAnimCancel(); }

			CharacterManager.Instance.RequestAllCreateSpaceEnable(true);

			m_map_ui_group.gameObject.SetActive(true);

			// 設定変更の反映
			Minimap_CheckSystemSettingChanged();
			// Settings changed inside the menu are applied here: minimap size or alpha, and the
			// pad's settings.
			if (m_pad != null) { m_pad.SettingChange(); }

			// ロードのリクエスト
			if (m_request_load)
			{
				// A zero-length FadeIn to black covers the screen at once. Load_AfterEventPlaying
				// calls FadeOut after the load to reveal the new map.
				FadeManager.Instance.SetFadeColor(Color.black);
				FadeManager.Instance.FadeIn(0.0f);

				string map_name = string.Empty;
				// Save data path: private data is reset, the slot is loaded, and the map resource
				// name comes from the saved user value. New game path: m_request_load_save_data is
				// cleared, so Load_MapData places the player from the location list instead of the
				// save, and its final auto-save runs.
				if (m_request_load_save_data)
				{
					SaveDataManager save = SaveDataManager.Instance;
					save.Private_AllInitialize(false);
					save.SaveLoadProc(false, m_request_load_index, false);

					if (!m_request_load_newgame)
					{
						map_name = LoadDataManager.Instance.Map_GetResName(save.m_user_i[6]);
					}
					else
					{
						// ニューゲーム
						map_name = "E00_闇の霊廟_聖櫃の間";
						m_request_load_save_data = false;
						save.Private_AllInitialize(true);
						save.Private_FirstPlaySetting();
					}
				}
				else
				{
					map_name = m_request_load_map_name;
				}

				// Sets m_load_proc, clears map effects and the pad, and resets the turn to
				// TURN_INIT before the load coroutine starts.
				Load_MapChangeSetup();
				StartCoroutine(
					Load_MapData(
						map_name,
						m_request_load_location_index,
						false,
						m_request_load_save_data
					)
				);

				// The request is consumed here; a new one needs another RequestLoadProc call from
				// inside the menu.
				m_request_load = false;
				m_request_load_index = -1;
			}
		}
	}

	/// <summary>
	/// ロードのリクエスト
	/// </summary>
	/// <param name="_save_data">セーブデータを使うか</param>
	/// <param name="_file_index">ファイル番号</param>
	/// <param name="_map_name">マップ名</param>
	/// <param name="_location_index">表示場所</param>
	/// <param name="_newgame">ニューゲーム</param>
	public void RequestLoadProc(
		bool _save_data,
		int _file_index,
		string _map_name = "",
		int _location_index = -1,
		bool _newgame = false
	)
	{
		// Only records the request; nothing loads until TurnMenu sees the menu end. A request made
		// while the menu is closed is cleared when the menu next opens.
		m_request_load = true;
		m_request_load_save_data = _save_data;
		m_request_load_index = _file_index;
		m_request_load_map_name = _map_name;
		m_request_load_location_index = _location_index;
		m_request_load_newgame = _newgame;
	}

	/// <summary>
	/// タイトルへ戻るリクエスト
	/// </summary>
	public void RequestTitleBack()
	{
		// Consumed when the menu closes in TurnMenu. It has no effect while the menu is closed.
		m_request_title_back = true;
	}

	/// <summary>
	/// バトルへの移行リクエスト
	/// </summary>
	/// <param name="_eff_skip">演出スキップ</param>
	public void RequestTurnBattleChange(bool _eff_skip = false)
	{
		// Sets the turn directly, so TurnBattleInit runs on the next Update in which events don't
		// block input. The skip flag decides whether the encounter effect is created and waited
		// for.
		encount_eff_skip = _eff_skip;
		m_turn_state = TURN_BATTLE_INIT;
		CharacterManager.Instance.Player_Stop();
	}

	/// <summary>
	/// ターン)バトル初期化)
	/// </summary>
	private void TurnBattleInit()
	{
		CacheManager cache = CacheManager.Instance;
		// Stays true from here until ChangeBattleScene has finished loading the battle scene.
		cache.m_now_encount_proc = true;

		m_turn_state = TURN_BATTLE;
		exBool[B_BATTLE_GOTO_FADE_END] = false;

		// エンカウント演出
		if (!encount_eff_skip)
		{
			EventManager event_mng = EventManager.Instance;
			encount_eff_index = event_mng.Map_Effect_SerachFreeCtrlIndex();
			// Same fallback as the reward effect: with no free slot, slot 0 is used. The effect is
			// placed at the camera center with no parent.
			if (encount_eff_index == -1) { encount_eff_index = 0; }

			event_mng.Map_Effect_Create(
				cache.m_encount_eff_obj,
				30,
				encount_eff_index,
				63,
				Camera.main.ViewportToWorldPoint(new Vector2(0.5f, 0.5f)),
				false,
				null
			);
			event_mng.Map_Effect_Play(encount_eff_index);
		}

		// UI and character emotions are hidden before the loading screen starts for the battle.
		UI_RequestHideProc();
		CharacterManager.Instance.HideEmotion();
	}

	/// <summary>
	/// ターン)バトル)
	/// </summary>
	private void TurnBattle()
	{
		// 演出終了待ち
		if (!encount_eff_skip &&
			EventManager.Instance.Map_Effect_EndWait(encount_eff_index)) { return; }

		// Map_Effect_EndWait returning true keeps this turn waiting until the encounter effect has
		// finished. After that, ChangeBattleScene is queued with a weight of 1, matching its
		// single AddProgress call.
		LoadingManager load =
			Util.GetSingletonObjectComponent<LoadingManager>();
		load.InitAction();
		load.SetAction(ChangeBattleScene, 1);
		load.LoadStart();

		// TURN_BATTLE_AFTER has an empty handler, so the map idles until the battle scene replaces
		// it.
		m_turn_state = TURN_BATTLE_AFTER;
	}

	/// <summary>
	/// ターン)バトル後)
	/// </summary>
	private void TurnBattleAfter()
	{
	}

	/// <summary>
	/// バトルシーンへの移行
	/// (コルーチン)
	/// </summary>
	public IEnumerator<float> ChangeBattleScene()
	{
		// The player's world position and facing are stored in the cache. Load_MapData_PlayerData
		// reads them back when the map is loaded with _come_back_battle set.
		UIManager.Instance.SetEventSystemEnable(false);

		LoadingManager load = Util.GetSingletonObjectComponent<LoadingManager>();
		CharacterManager chara = CharacterManager.Instance;
		CacheManager cache = CacheManager.Instance;

		chara.RequestAllCreateSpaceDisable(false);

		// 戻り位置の保存
		cache.m_playerPrevPosition =
			chara.MainPlayer_GetCtrl().gameObject.transform.position;
		cache.m_playerPrevDirection =
			chara.MainPlayer_GetCtrl().gameObject.
			GetComponent<DirectionalAnimationInterface>().AnimDirection;

		FadeManager.Instance.SetFadeColor(Color.black);
		FadeManager.Instance.FadeIn(0.0f);

		// Group 30 is the group the encounter effect was created in by TurnBattleInit. It is
		// cleared once the screen is black.
		SS6_EffectManager.Instance.DataClear(30);
		AudioManager.Instance.SE_SetMuteParent(true);

		UserSceneManager scene = UserSceneManager.Instance;
		IEnumerator<float> progress =
			scene.ChangeSceneAsync(eUserSceneKind.Battle, false, LoadSceneMode.Single);
		// The inner scene load's progress values are passed through as this coroutine's own
		// yields.
		while (progress.MoveNext()) { yield return progress.Current; }
		load.AddProgress();

		LoadDataManager.Instance.Encount_PlayBattleBGM();
		// The battle BGM starts and the encounter flag is cleared only after the scene change has
		// completed.
		cache.m_now_encount_proc = false;
	}

	/// <summary>
	/// セーブデータに主人公の状態を設定
	/// </summary>
	public void SaveDataCreate()
	{
		// Records the current map name, the player's local position and facing into the save data.
		MainPlayerController main_ctrl =
			CharacterManager.Instance.MainPlayer_GetCtrl();
		SaveDataManager.Instance.User_SetMainPlayerData(
			CacheManager.Instance.m_mapDataName,
			main_ctrl.gameObject.transform.localPosition,
			main_ctrl.gameObject.GetComponent<DirectionalAnimationInterface>().AnimDirection
		);
	}

	/// <summary>
	/// マップUIの表示切替
	/// </summary>
	/// <param name="_active">表示状態</param>
	public void MapUISetActive(bool _active)
	{
		// Hiding stops both UI fade coroutines first. Stopping a running show coroutine restores
		// input and alpha, and the group is then deactivated. Showing sets input active and alpha
		// to 1.
		if (!_active) { UI_ProcStop(); }

		m_map_ui_group.gameObject.SetActive(_active);

		if (_active) { UI_SetInputActive(_active); }
	}

	/// <summary>
	/// タイトルシーンへの移行リクエスト
	/// </summary>
	public void RequestChangeTitleScene()
	{
		// Weight 2 matches the two AddProgress calls in ChangeTitleScene. The turn is parked at
		// TURN_TITLE_BACK_AFTER, which has no handler.
		LoadingManager load =
			Util.GetSingletonObjectComponent<LoadingManager>();
		load.InitAction();
		load.SetAction(ChangeTitleScene, 2);
		load.LoadStart();

		m_turn_state = TURN_TITLE_BACK_AFTER;
	}

	/// <summary>
	/// タイトルシーンへの移行
	/// (コルーチン)
	/// </summary>
	public IEnumerator<float> ChangeTitleScene()
	{
		LoadingManager load = Util.GetSingletonObjectComponent<LoadingManager>();

		FadeManager.Instance.SetFadeColor(Color.black);
		// A 0.1 s fade to black is started, BGM stopped, effect group 1 cleared and character
		// spaces destroyed. After the first progress step, one frame is yielded before the title
		// scene load starts.
		FadeManager.Instance.FadeIn(0.1f);

		AudioManager.Instance.BGM_Stop();
		SS6_EffectManager.Instance.DataClear(1);
		CharacterManager.Instance.RequestAllCreateSpaceDestroy();

		load.AddProgress();
		yield return -1;

		UserSceneManager scene = UserSceneManager.Instance;
		IEnumerator<float> progress =
			scene.ChangeSceneAsync(eUserSceneKind.Title, false, LoadSceneMode.Single);
		while (progress.MoveNext()) { yield return progress.Current; }
		load.AddProgress();
	}

	/// <summary>
	/// メニューが開いているか
	/// </summary>
	public bool CheckMenuActive()
	{
		// Non-null from the first TurnMenu frame after the fade until the menu ends and is freed.
		return m_menu_ctrl != null;
	}

	/// <summary>
	/// メニューの取得
	/// </summary>
	public MenuScene GetMenuScene()
	{
		return m_menu_ctrl;
	}

	/// <summary>
	/// メニューの終了リクエスト
	/// </summary>
	public void RequestMenuEnd()
	{
		// The menu must be open: m_menu_ctrl is null outside that window, so this call would
		// throw.
		m_menu_ctrl.RequestMenuEnd();
	}

	/// <summary>
	/// ログ出力
	/// </summary>
	[System.Diagnostics.Conditional("BUILD_TYPE_DEBUG")]
	private void Log(object _message)
	{
		// With the Conditional attribute, calls to Log are removed unless BUILD_TYPE_DEBUG is
		// defined.
		Debug.Log(_message);
	}

	// ==========================================================================
	// 読み込み処理
	// ==========================================================================
	/// <summary>ロード用)カウント)マップ切り替え)</summary>
	public const int LOAD_COUNT_MAP_CHANGE = 9;
	/// <summary>ロード用)カウント)戦闘後)</summary>
	public const int LOAD_COUNT_BATTLE_BACK = 2;

	/// <summary>マップの移動時のフェード時間)</summary>
	private const float MAP_CHANGE_FADE_TIME = 0.5f;

	/// <summary>フラグ)ロード処理)</summary>
	private bool m_load_proc = false;
	/// <summary>フラグ)ロード後)メインフェードアウト)</summary>
	private bool m_load_after_fade_out = false;
	/// <summary>フラグ)ロード後)初期イベントリクエスト)</summary>
	private bool m_load_after_event_init = false;
	/// <summary>フラグ)ロード後)初期イベント開始中)</summary>
	private bool m_load_after_event_init_playing = false;
	/// <summary>フラグ)ロード後)開始イベントリクエスト)</summary>
	private bool m_load_after_event_start = false;

	/// <summary>ロード用)主人公の位置)一時)</summary>
	private Vector3 m_load_main_player_pos_temp = Vector3.zero;
	/// <summary>ロード用)マップ名)一時)</summary>
	private string m_load_map_name_temp = "";
	/// <summary>ロード用)表示場所)一時)</summary>
	private int m_load_location_temp = 0;
	/// <summary>ロード用)最後に走る処理)</summary>
	private Action m_load_last_proc = null;

	/// <summary>フラグ)フェードを待つ)</summary>
	private bool m_fade_complate_waiting = false;

    /// <summary>イベントインデックス)開始イベント)ファイル名)</summary>
    private string m_load_after_event_init_file_name = string.Empty;
    /// <summary>イベントインデックス)開始イベント)イベント名)</summary>
    private string m_load_after_event_init_event_name = string.Empty;
    /// <summary>イベントインデックス)開始イベント)ファイル名)</summary>
    private string m_load_after_event_start_file_name = string.Empty;
    /// <summary>イベントインデックス)開始イベント)イベント名)</summary>
    private string m_load_after_event_start_event_name = string.Empty;

	/// <summary>
	/// ロード処理の破棄
	/// </summary>
	private void Load_Destroy()
	{
		// Drops any closures queued by an unfinished Load_MapData so they are not kept after this
		// scene is destroyed.
		m_load_last_proc = null;
	}

    /// <summary>
	/// ロード後のイベント設定
	/// </summary>
	/// <param name="_map_data">マップデータ</param>
	/// <param name="_come_back_battle">バトルからの帰りか</param>
	private void Load_AfterEventSetting(MapDataObject _map_data, bool _come_back_battle)
	{
		// Queues both the init event and the start event for Load_AfterEventPlaying. The init
		// event plays before the screen is revealed; the start event is set when the fade-out
		// begins.
		m_load_after_event_init = true;
		m_load_after_event_init_playing = false;

		m_load_after_event_init_file_name = _map_data.m_initEventData;
		m_load_after_event_init_event_name = _map_data.m_initEventFile;

		m_load_after_event_start = true;

		m_load_after_event_start_file_name = _map_data.m_startEventData;
		m_load_after_event_start_event_name = _map_data.m_startEventFile;
	}

	/// <summary>
	/// ロード後のイベント再生処理
	/// </summary>
	/// <param name="_evt">コントローラークラス)イベント)</param>
	/// <returns>true=>再生中 / false=>再生完了</returns>
	private bool Load_AfterEventPlaying(EventManager _evt)
	{
		// The init event is queued only once per load. If SetEventer returns a negative index,
		// nothing is marked as playing and the flow goes straight to the fade-out step.
		if (m_load_after_event_init)
		{
			m_load_after_event_init = false;
			int index = _evt.SetEventer(
					m_load_after_event_init_file_name,
					m_load_after_event_init_event_name
			);
			if (index >= 0) { m_load_after_event_init_playing = true; }
		}

		if (m_load_after_event_init_playing)
		{
			// While the init event plays, true is returned every frame and Update skips shop,
			// events and turns.
			_evt.PlayEventAll();
			if (_evt.CheckNowEventPlaying())
			{
				return true;
			}
			m_load_after_event_init_playing = false;
		}

		// m_load_after_fade_out is set at the start of Load_MapData. Update returns early while
		// m_load_proc is true, so this block runs on the first free frame after the load, once the
		// init event is done: reveal, queue the start event, start the map name.
		if (m_load_after_fade_out)
		{
			m_load_after_fade_out = false;
			FadeManager.Instance.FadeOut(SelfData.InitEventFadeOutTime);

			if (m_load_after_event_start)
			{
				m_load_after_event_start = false;
				_evt.SetEventer(
					m_load_after_event_start_file_name,
					m_load_after_event_start_event_name
				);
			}

			MenuText_ProcCheck();
		}

		return false;
	}

	/// <summary>
	/// イベント)開始イベント)が再生中かどうかを確認する
	/// </summary>
	/// <returns>
	/// true=>再生済み
	/// false=>再生中
	/// </returns>
	public bool CheckMapFirstEventEnd()
	{
		// Turns true once the start event has been queued in Load_AfterEventPlaying.
		// Movement_PlayerMove reads it to block gamepad movement until then.
		return !m_load_after_event_start;
	}

	/// <summary>
	/// マップファイルのロード
	/// (コルーチン)
	/// </summary>
	/// <param name="_map_name">マップ名</param>
	/// <param name="_location_number">表示場所リストの選択番号</param>
	/// <param name="_come_back_battle">バトルから戻ってきた時のフラグ</param>
	/// <param name="_use_save_data">セーブデータを使った場所設定フララグ</param>
	public IEnumerator<float> Load_MapData(
		string _map_name,
		int _location_number,
		bool _come_back_battle,
		bool _use_save_data
	)
	{
		// ロード処理開始
		m_load_proc = true;
		// A new load discards closures left by an earlier one. It then waits for a fade-driven
		// Load_RequestMapChange to finish its setup before touching anything.
		m_load_last_proc = null;

		// フェード終了待ち(前のフェードが終わるまで待機)
		while (m_fade_complate_waiting) { yield return -1; }

		// オブジェクトの参照を取得
		LoadingManager load = Util.GetSingletonObjectComponent<LoadingManager>();
		// These references are captured once; the queued closures below keep chara alive until
		// they run.
		CacheManager cache = CacheManager.Instance;
		CharacterManager chara = CharacterManager.Instance;

		// 後のフェードアウトオン
		m_load_after_fade_out = true;

		// ロード開始でフェードアウト
		FadeManager.Instance.FadeIn(0.0f, null, Color.black);

		// SE全停止
		AudioManager.Instance.SE_AllStop();

		// マップテキストの破棄
		MapText_ProcStop();

		// エフェクト)ロード要求チェック
		bool check_eff_load = cache.CheckEffLoad();
		// Effect loads are only requested here; the waits near the end let them run alongside the
		// rest of the map load.
		if (check_eff_load)
		{
			cache.RequestEffLoad();
		}

		// エフェクト)報酬)ロード要求チェック
		bool check_reward_eff_load = cache.CheckRewardEffLoad();
		if (check_reward_eff_load)
		{
			cache.RequestRewardEffLoad();
		}

		// マップデータのロード要求
		MapDataObject map_data = cache.GetMapData(_map_name);

		// 前の場所情報の作成
		cache.SetMapData(
			_map_name,
			map_data.m_mapType,
			map_data.m_escapeUse,
			map_data.m_escapeMapName,
			map_data.m_escapeLocationNumber
		);

		// マップ名テキストリクエスト
		MapText_RequestProc(
			cache.m_mapDataIndex,
			_come_back_battle
		);

		//--------------------------
		//データのロードの要求
		//--------------------------
		// イベントのロード要求
		Load_AfterEventSetting(map_data, _come_back_battle);

		//--------------------------
		//物が変わるデータのロードと設定
		//--------------------------
		if (!_come_back_battle)
		{
			// マップ)ロード
			while (true)
			{
				// Load_MapData_MapData returns false until the tilemap object exists, so this
				// retries once per frame.
				if (Load_MapData_MapData(map_data)) { break; }
				yield return -1;
			}
			// Progress step 1 of the 9 counted by LOAD_COUNT_MAP_CHANGE.
			load.AddProgress();
			yield return -1;
		}
		else
		{
			// On a battle return the tile data stays as it was; only the chip animation setting is
			// refreshed.
			SetMapChipAnimCancel();
		}

		// エリア生成を非表示に設定
		chara.RequestAllCreateSpaceEnable(false);

		//--------------------------
		//主人公の設定反映
		//--------------------------
		IEnumerator player_load_progress =
			Load_MapData_PlayerData(
				map_data,
				_location_number,
				_come_back_battle,
				_use_save_data
			);
		// The player routine yields null while waiting for objects; each of those becomes a -1
		// yield here. Battle returns still run it, so their progress count is 2: this step plus
		// the final one.
		while (player_load_progress.MoveNext()) { yield return -1; }
		load.AddProgress();
		yield return -1;

		// ミニマップの更新処理
		m_load_last_proc +=
			delegate
			{
				// Queued after the player placement closure added inside Load_MapData_PlayerData.
				// Minimap_Initialize reads the player position, so it runs on the placed player.
				Minimap_Initialize();
			};

		//--------------------------
		//ワープデータのロードと設定
		//--------------------------
		if (!_come_back_battle)
		{
			// Warps, treasures, encounters, effects, events and NPCs are rebuilt only for a real
			// map change; a battle return keeps the existing objects.
			IEnumerator warp_progress = Load_MapData_WarpData(map_data);
			while (warp_progress.MoveNext()) { yield return -1; }
			load.AddProgress();
			yield return -1;
		}

		//--------------------------
		//宝箱データのロードと設定
		//--------------------------
		if (!_come_back_battle)
		{
			IEnumerator treasure_progress = Load_MapData_TreasureData();
			while (treasure_progress.MoveNext()) { yield return -1; }
			load.AddProgress();
			yield return -1;
		}

		// 宝箱)ミニマップ用)アイコン
		m_load_last_proc +=
			delegate
			{
				// Queued after Minimap_Initialize, so it runs after that method has deleted every
				// icon under the small map's icon area.
				chara.Treature_CreateMinimapIcon(this);
			};

		//--------------------------
		//エンカウントデータのロードと設定
		//--------------------------
		if (!_come_back_battle)
		{
			IEnumerator encount_progress = Load_MapData_EncountData(map_data);
			while (encount_progress.MoveNext()) { yield return -1; }
			load.AddProgress();
			yield return -1;
		}

		//--------------------------
		//演出データのロードと設定
		//--------------------------
		if (!_come_back_battle)
		{
			IEnumerator eff_progress =
				Load_MapData_EffectData(cache.m_mapDataIndex);
			while (eff_progress.MoveNext()) { yield return -1; }
			load.AddProgress();
			yield return -1;
		}
		else
		{
			// On a battle return the map effects are not reloaded; the character manager restores
			// them instead.
			chara.Effect_BattleComeback();
		}

		//--------------------------
		//イベントデータのロードと設定
		//--------------------------
		if (!_come_back_battle)
		{
			IEnumerator event_progress = Load_MapData_EventData(map_data);
			while (event_progress.MoveNext()) { yield return -1; }
			load.AddProgress();
			yield return -1;
		}

		//--------------------------
		//Npcデータのロードと設定
		//--------------------------

		// キャラデータの削除
		if (!_come_back_battle)
		{
			// After the NPCs are rebuilt they are all hidden; making them visible is left to later
			// code.
			IEnumerator npc_progress = Load_MapData_NpcData(map_data);
			while (npc_progress.MoveNext()) { yield return -1; }
			load.AddProgress();
			yield return -1;

			// キャラを全部非表示
			chara.Npc_SetActive(-1, false);
		}
		// Final progress step, reached on every path. Map change: steps for map, player, warp,
		// treasure, encounter, effect, event, NPC and this one make 9. Battle return: player plus
		// this one make 2, matching LOAD_COUNT_BATTLE_BACK.
		load.AddProgress();
		yield return -1;

		//--------------------------
		//ロード待ち
		//--------------------------

		// マップ)確認
		AutoTileMap auto_tile_map =
			GameObject.FindGameObjectWithTag("Map/AutoTileMap").
			GetComponent<AutoTileMap>();
		// Tile loading started by AutoTileMap.LoadMap may still be running, so the load waits
		// until IsLoading clears.
		if (auto_tile_map != null)
		{
			while (auto_tile_map.IsLoading) { yield return -1; }
		}

		// エフェクト)確認
		while (check_eff_load && cache.CheckEffLoadWait()) { yield return -1; }
		while (check_reward_eff_load && cache.CheckRewardEffLoadWait()) { yield return -1; }

		//--------------------------
		//処理終了
		//--------------------------

		// クエストの更新
		SaveDataManager.Instance.Quest_AllUpdate();

		// キャッシュの開放
		cache.AllRelease();

		// ステップSE)再生フラグ
		m_movement_step_se_enable = map_data.m_mapType.GetStepSeEnable();

		// BGM)開始
		LoadDataManager.Instance.Map_PlayBGM(cache.m_mapDataIndex);

		// 最後に走る処理の実行と削除
		if (m_load_last_proc != null)
		{
			// The closures run in the order they were added: player and followers placed, minimap
			// built, treasure icons created. The delegate is then cleared so it can't run twice.
			m_load_last_proc();
			m_load_last_proc = null;
		}

		// Encounter menu background IDs are refreshed only when encounter objects were rebuilt.
		if (!_come_back_battle)
		{
			// キャラクター)エンカウント)更新
			chara.Encount_AllUpdateMenuBGID();
		}

		// ロード処理終了
		m_load_proc = false;

		// m_load_proc is already false here, so the auto-save runs with the map fully active. It
		// is skipped for loads driven by save data, including menu loads, but runs for new games
		// and plain map changes.
		if (!_use_save_data)
		{
			bool enable =
				true;
			if (enable) { SaveDataManager.Instance.Auto_All(); }
		}
	}

	/// <summary>
	/// ロード用)マップデータ)
	/// </summary>
	/// <param name="_map_data">マップ)データ</param>
	/// <returns>true=>ロード完了 / false=>ロード中</returns>
	private bool Load_MapData_MapData(MapDataObject _map_data)
	{
		// タイルマップの確認
		GameObject tile_map_obj =
			GameObject.FindGameObjectWithTag("Map/AutoTileMap");
		// A missing tilemap object returns false; Load_MapData then yields a frame and calls
		// again.
		if (tile_map_obj == null) { return false; }

		SetMapChipAnimCancel();

		// 変更チェック
		AutoTileMapObject now_map =
			CacheManager.Instance.GetMapData();
		// The map data and tile set are compared by reference. When both match the map already
		// shown, LoadMap is skipped and the tiles are reused.
		if (now_map.MapData == _map_data.TileMap &&
			now_map.TileSet == _map_data.TileSet)
		{
			// 変更なし
			return true;
		}
		now_map.MapData = _map_data.TileMap;
		now_map.TileSet = _map_data.TileSet;
		tile_map_obj.GetComponent<AutoTileMap>().LoadMap();

		return true;
	}

	/// <summary>
	/// マップチップのアニメーションLibの状態設定
	/// </summary>
	private void SetMapChipAnimCancel()
	{
		GameObject tile_map_obj =
			GameObject.FindGameObjectWithTag("Map/AutoTileMap");
		// Returns silently when either the tagged object or its AutoTileMap is missing.
		if (tile_map_obj == null) { return; }

		AutoTileMap autotilemap =
			tile_map_obj.GetComponent<AutoTileMap>();
		if (autotilemap == null) { return; }

		// The chip animation is cancelled when the system low mode setting is on, and resumed
		// otherwise.
		autotilemap.m_chip_anim_cancel =
			SaveDataManager.Instance.
			Sys_CheckLowMode();
	}

	/// <summary>
	/// ロード用)主人公データ)
	/// </summary>
	private IEnumerator Load_MapData_PlayerData(
		MapDataObject _map_data, int _location_number,
		bool _come_back_battle, bool _use_save_data)
	{
		// 主人公の取得待ち
		DirectionalAnimationInterface main_player =
			null;
		DirectionalAnimationInterface[] sub_players =
			null;

		MainPlayerController main_player_ctrl =
			null;
		SubPlayerController[] sub_players_ctrl =
			null;

		// Polls each frame until the tagged main player exists. Its movement and coroutines are
		// stopped so nothing moves it before the deferred SetPosition.
		while (true)
		{
			GameObject main_player_obj =
				GameObject.FindGameObjectWithTag(
					"Map/MainPlayer"
				);
			if (main_player_obj != null)
			{
				main_player =
					main_player_obj.GetComponent<
						DirectionalAnimationInterface
					>();

				main_player_ctrl =
					main_player_obj.GetComponent<
						MainPlayerController
					>();
				main_player_ctrl.StopMove();
				main_player_ctrl.RequestStopCoroutine();
				break;
			}
			yield return null;
		}
		// Every DirectionalAnimationInterface under the tagged sub player object counts as a
		// follower, and each must also carry a SubPlayerController. Their movement is stopped as
		// well.
		while (true)
		{
			GameObject sub_player_obj =
				GameObject.FindGameObjectWithTag(
					"Map/SubPlayer"
				);
			if(sub_player_obj != null)
			{
				sub_players =
					sub_player_obj.GetComponentsInChildren<
						DirectionalAnimationInterface
					>();
				int length = sub_players.Length;
				sub_players_ctrl =
					new SubPlayerController[length];

				for (int i = 0; i < length; i++)
				{
					sub_players_ctrl[i] =
						sub_players[i].gameObject.
						GetComponent<SubPlayerController>();
					sub_players_ctrl[i].StopMove();
					sub_players_ctrl[i].RequestStopCoroutine();
				}
				break;
			}
			yield return null;
		}
		// One extra frame passes after both searches before the spawn position is chosen.
		yield return null;

		Vector3 set_pos;
		eAnimDir set_dir;
		// Spawn priority is save data, then battle return position, then a given location number,
		// then location 0. A save-driven load therefore wins even when a location number is also
		// passed.
		if (_use_save_data)
		{
			SaveDataManager save = SaveDataManager.Instance;
			set_pos = save.User_GetMainPlayerPosition();
			set_dir = save.User_GetMainPlayerDirection();
		}
		else if (_come_back_battle)
		{
			CacheManager cache = CacheManager.Instance;
			set_pos = cache.m_playerPrevPosition;
			set_dir = cache.m_playerPrevDirection;
		}
		else if (_location_number != -1)
		{
			// ロケーション番号から設定
			int temp_index = 0;
			// Linear search for the entry whose SelfNumber equals the requested number. With
			// SelfNumbers [1, 3, 5], number 3 picks index 1; an unknown number leaves temp_index
			// at 0, so the first location is used.
			int length = _map_data.LocationDatas.Length;
			for (int i = 0; i < length; i++)
			{
				if (_location_number ==
					_map_data.LocationDatas[i].SelfNumber)
				{
					temp_index = i;
					break;
				}
			}
			// The chosen position is also kept in m_load_main_player_pos_temp.
			// Load_MapData_EffectData uses it for player-relative effects, because the real player
			// is only moved later by the deferred closure.
			set_pos =
				_map_data.LocationDatas[temp_index].Position;
			set_dir =
				_map_data.LocationDatas[temp_index].Direction;
		}
		else
		{
			// 0の位置を設定
			set_pos =
				_map_data.LocationDatas[0].Position;
			set_dir =
				_map_data.LocationDatas[0].Direction;
		}

		// 主人公の座標にカメラが移動できるように
		// 出現位置を一時保存しておく
		m_load_main_player_pos_temp = set_pos;

		// 再設定はクロージャに
		m_load_last_proc +=
			delegate
			{
				// Runs at the end of Load_MapData. The main player and every follower are put on
				// the same spot and facing, then follow tracking is reset so followers start from
				// there.
				main_player_ctrl.SetPosition(set_pos);
				main_player.AnimDirection = set_dir;
				main_player_ctrl.CheckStartContain();

				int length = sub_players.Length;
				for (int i = 0; i < length; i++)
				{
					sub_players_ctrl[i].SetPosition(set_pos);
					sub_players[i].AnimDirection = set_dir;
					sub_players_ctrl[i].CheckStartContain();
				}

				main_player_ctrl.RequestFollowInitialize();
				length = sub_players_ctrl.Length;
				for (int i = 0; i < length; i++)
				{
					sub_players_ctrl[i].RequestFollowInitialize();
				}
			};

		// 値の反映
		Vector3 draw_scale = Vector3.zero;
		// The same map-type scale is applied to X and Y of the main sprite, and later to each
		// follower sprite; Z stays 1.
		draw_scale.x = _map_data.m_mapType.GetPlayerScale();
		draw_scale.y = _map_data.m_mapType.GetPlayerScale();
		draw_scale.z = 1.0f;
		main_player.gameObject.GetComponentInChildren<SpriteRenderer>().
			transform.localScale = draw_scale;

		// 移動の制限を取得
		MainPlayerController main_ctrl =
			main_player.GetComponent<MainPlayerController>();
		// The collision rectangle is scaled by the same factor as the sprite.
		main_ctrl.SetCollRectRate(_map_data.m_mapType.GetPlayerScale());
		bool sub_player_show =
			_map_data.m_mapType.GetSubPlayerShow();
		int length_2 = sub_players.Length;
		for (int i = 0; i < length_2; i++)
		{
			SpriteRenderer sub_sprite =
				sub_players[i].gameObject.GetComponentInChildren<SpriteRenderer>();
			if (sub_sprite != null)
			{
				sub_sprite.gameObject.transform.localScale = draw_scale;
				// Follower sprites and controllers are shown or hidden per map type.
				// Player_AllAnimationSetting below is passed the inverse of the same flag.
				sub_sprite.enabled = sub_player_show;
				sub_players[i].gameObject.GetComponent<BaseCharacterController>().
					SetActive(sub_player_show);
			}
		}

		CharacterMoveCustom move_ctrl =
			main_ctrl.gameObject.GetComponent<CharacterMoveCustom>();
		// Map-type speed limits overwrite the main player's move speeds on every load.
		move_ctrl.SpeedMax =
			_map_data.m_mapType.GetPlayerMoveSpeedMax();
		move_ctrl.SpeedMin =
			_map_data.m_mapType.GetPlayerMoveSpeedMin();

		// 主人公関係の描画設定
		// (サブ主人公を表示しない時に設定を有効にする)
		SingletonMonoBehaviour<CharacterManager>.Instance.
			Player_AllAnimationSetting(
				true,
				!sub_player_show
			);

		// カメラの位置取り
		MoveCamera camera_obj = null;
		while (true)
		{
			// Polls each frame until the main camera has a MoveCamera. Zoom is set before tracking
			// so the tracked position uses the new zoom.
			camera_obj = Camera.main.gameObject.GetComponent<MoveCamera>();
			if (camera_obj != null) { break; }
			yield return null;
		}
		camera_obj.SetZoom(_map_data.m_mapType.GetCameraZoom());
		camera_obj.CameraSetTrakingPosition();
	}

	/// <summary>
	/// ロード用)ワープデータ)
	/// </summary>
	private IEnumerator Load_MapData_WarpData(MapDataObject _map_data)
	{
		CharacterManager chara =
			CharacterManager.Instance;

		// 作成数
		int create_count = 0;

		// 破棄数
		int destroy_count = 0;

		// 親の検索待ち
		GameObject parent = null;
		// Waits for the tagged parent; the existing children under it are the pool that is reused.
		while (true)
		{
			parent = GameObject.FindGameObjectWithTag(
				"Map/WarpData"
			);
			if (parent != null) { break; }
			yield return null;
		}

		// 作成するワープゾーンの数を確認
		if (_map_data.WarpDatas != null)
		{
			create_count = _map_data.WarpDatas.Length;
		}

		// 今あるキャラクターの確認
		WarpContlloer[] warps =
			parent.GetComponentsInChildren<WarpContlloer>(true);
		if(warps != null)
		{
			destroy_count = warps.Length;

			// end_count always equals create_count. Example: 5 existing and 3 needed destroys
			// indices 4 and 3 and keeps 0 to 2. With 2 existing and 4 needed, end_count is 4, the
			// loop doesn't run, and 2 are created below.
			int end_count = destroy_count - (destroy_count -create_count);
			for (int i = destroy_count - 1; i >= end_count; i--)
			{
				GameObject.Destroy(warps[i].gameObject);
			}
			if (destroy_count - create_count > 0)
			{
				// Destroy takes effect at the end of the frame, so this waits until the parent's
				// child count has fallen to create_count. The count covers every child of the
				// parent.
				while (parent.gameObject.transform.childCount > end_count) { yield return null; }
			}
		}

		// キャラクター)管理への登録リストの削除
		chara.Warp_Clear();

		// ワープゾーン)作成リクエストを送る
		if (create_count > 0)
		{
			for (int i = 0; i < create_count; i++)
			{
				// The first min(existing, needed) warps are reset with the new data (flag true);
				// indices past the existing count get new instances (flag false).
				if (i < destroy_count)
				{
					// すでに作成されている場合は設定
					warps[i].SetWrapData(_map_data.WarpDatas[i], true);
				}
				else
				{
					// ワープ・ゾーン)作成)
					GameObject create_obj =
						GameObject.Instantiate(
							chara.GetWarpPrefab(),
							parent.transform
						);

					create_obj.GetComponent<WarpContlloer>().
						SetWrapData(_map_data.WarpDatas[i], false);
				}
			}
		}
	}

	/// <summary>
	/// ロード用)宝箱データ)
	/// </summary>
	private IEnumerator Load_MapData_TreasureData()
	{
		CharacterManager chara =
			CharacterManager.Instance;

		// 作成数
		int create_count = 0;

		// 破棄数
		int destroy_count = 0;

		// 親の検索待ち
		GameObject parent = null;
		while (true)
		{
			parent = GameObject.FindGameObjectWithTag(
				"Map/TreasureData"
			);
			if (parent != null) { break; }
			yield return null;
		}

		// マップ名の確認
		LoadDataManager data =
			LoadDataManager.Instance;
		CacheManager cache =
			CacheManager.Instance;
		// The current map's ID selects which rows of m_treasure_i belong to this map.
		int map_id =
			data.Map_GetID(cache.m_mapDataName);

		// 使用するデータの数を確認
		int length = data.m_treasure_i.GetLength(0);
		for (int i = 0; i < length; i++)
		{
			// Counts rows whose column 1 matches the map ID; column 0 of those rows is passed to
			// SetTreasureData below.
			if (data.m_treasure_i[i, 1] == map_id)
			{
				create_count++;
			}
		}

		// クリア場する事で消えるのであれば非表示
		if (EventManager.Instance.CheckFlag(280))
		{
			// With event flag 280 set the count becomes 0, so every existing treasure object is
			// destroyed and none is created.
			create_count = 0;
		}

		// 今あるキャラクターの確認
		TreasureController[] treasures =
			parent.GetComponentsInChildren<TreasureController>(true);
		if(treasures != null)
		{
			destroy_count = treasures.Length;

			int end_count = destroy_count - (destroy_count -create_count);
			for (int i = destroy_count - 1; i >= end_count; i--)
			{
				GameObject.Destroy(treasures[i].gameObject);
			}
			if (destroy_count - create_count > 0)
			{
				while (parent.gameObject.transform.childCount > end_count) { yield return null; }
			}
		}

		// キャラクター)管理への登録リストの削除
		chara.Treasure_Clear();

		// 宝箱)作成リクエストを送る
		if (create_count > 0)
		{
			// 使用するデータの確認
			int now_index = 0;
			for (int i = 0; i < create_count; i++)
			{
				// 表示すべきマップのインデックスを得る
				for (; now_index < length; now_index++)
				{
					// Advances to the next row for this map. Example: column 1 values [2, 5, 2]
					// with map 2 give rows 0 and 2 for the first and second treasures.
					if (data.m_treasure_i[now_index, 1] == map_id) { break; }
				}

				if (i < destroy_count)
				{
					// すでに作成されている場合は設定
					treasures[i].SetTreasureData(
						data.m_treasure_i[now_index, 0],
						true
					);
					treasures[i].Initialize(
						cache.GetCharacterAnims(),
						true,
						SelfData.m_emotionSprites
					);
				}
				else
				{
					// 宝箱)作成)
					GameObject create_obj =
						GameObject.Instantiate(
							chara.GetTreasureData(),
							parent.transform
						);

					TreasureController creCtrl = create_obj.GetComponent<TreasureController>();
					creCtrl.SetTreasureData(
						data.m_treasure_i[now_index, 0],
						false
					);
					creCtrl.Initialize(
						cache.GetCharacterAnims(),
						false,
						SelfData.m_emotionSprites
					);
				}

				now_index++;
				// now_index moves past the used row; the outer loop also stops if the table runs
				// out.
				if (now_index >= length) { break; }
			}
		}
	}

	/// <summary>
	/// ロード用)エンカウントデータ)
	/// </summary>
	private IEnumerator Load_MapData_EncountData(MapDataObject _map_data)
	{
		CharacterManager chara =
			CharacterManager.Instance;

		// 作成数
		int create_count = 0;

		// 破棄数
		int destroy_count = 0;

		// 親の検索待ち
		GameObject parent = null;
		while (true)
		{
			parent = GameObject.FindGameObjectWithTag(
				"Map/EncountData"
			);
			if (parent != null) { break; }
			yield return null;
		}

		// 作成するエンカウント・エリアの数を確認
		if (_map_data.m_encountDatas != null)
		{
			// A null encounter list means zero areas, so every existing encounter object is
			// destroyed.
			create_count =
				_map_data.m_encountDatas.Length;
		}

		// 今あるキャラクターの確認
		EncountController[] encounts =
			parent.GetComponentsInChildren<EncountController>(true);
		if(encounts != null)
		{
			destroy_count = encounts.Length;

			int end_count = destroy_count - (destroy_count -create_count);
			for (int i = destroy_count - 1; i >= end_count; i--)
			{
				// Same trim-and-wait pattern as warps: destroy from the end down to create_count,
				// then wait for the child count to fall.
				GameObject.Destroy(encounts[i].gameObject);
			}
			if (destroy_count - create_count > 0)
			{
				while (parent.gameObject.transform.childCount > end_count) { yield return null; }
			}
		}

		// キャラクター)管理への登録リストの削除
		chara.Encount_Clear();

		// エンカウント・エリア)作成リクエストを送る
		if (create_count > 0)
		{
			for (int i = 0; i < create_count; i++)
			{
				// Reused encounter areas get the new data with the reuse flag true; new instances
				// get false.
				if (i < destroy_count)
				{
					// すでに作成されている場合は設定
					encounts[i].SetEncountData(_map_data.m_encountDatas[i], true);
				}
				else
				{
					// エンカウント・エリア)作成
					GameObject create_obj =
						GameObject.Instantiate(
							chara.GetEncountPrefab(),
							parent.transform
						);

					create_obj.GetComponent<EncountController>().
						SetEncountData(_map_data.m_encountDatas[i], false);
				}
			}
		}
	}

	/// <summary>
	/// ロード用)イベントデータ)
	/// </summary>
	private IEnumerator Load_MapData_EventData(MapDataObject _map_data)
	{
		CharacterManager chara =
			CharacterManager.Instance;

		// 作成数
		int create_count = 0;

		// 破棄数
		int destroy_count = 0;

		// 親の検索待ち
		GameObject parent = null;
		while (true)
		{
			parent = GameObject.FindGameObjectWithTag(
				"Map/EventData"
			);
			if (parent != null) { break; }
			yield return null;
		}

		// 作成するイベントゾーンの数を確認
		if (_map_data.EventDatas != null)
		{
			create_count =
				_map_data.EventDatas.Length;
		}

		// 今あるキャラクターの確認
		EventController[] events =
			parent.GetComponentsInChildren<EventController>(true);
		if(events != null)
		{
			destroy_count = events.Length;

			int end_count = destroy_count - (destroy_count -create_count);
			for (int i = destroy_count - 1; i >= end_count; i--)
			{
				GameObject.Destroy(events[i].gameObject);
			}
			if (destroy_count - create_count > 0)
			{
				while (parent.gameObject.transform.childCount > end_count) { yield return null; }
			}
		}

		// キャラクター)管理への登録リストの削除
		chara.Event_Clear();

		// イベントゾーン)作成リクエストを送る
		if (create_count > 0)
		{
			for (int i = 0; i < create_count; i++)
			{
				if (i < destroy_count)
				{
					// すでに作成されている場合は設定
					events[i].SetEventData(_map_data.EventDatas[i], true);
					// Events are initialised without an owner NPC. NPC-owned events are attached
					// in Load_MapData_NpcData instead.
					events[i].Initialize(null, SelfData.m_emotionSprites);
				}
				else
				{
					// イベントゾーン)作成
					GameObject create_obj =
						GameObject.Instantiate(
							chara.GetEventPrefab(),
							parent.transform
						);

					EventController event_ctrl =
						create_obj.GetComponent<EventController>();
					event_ctrl.SetEventData(_map_data.EventDatas[i], false);
					event_ctrl.Initialize(null, SelfData.m_emotionSprites);
				}
			}
		}
	}

	/// <summary>
	/// ロード用)非操作NPCデータ)
	/// </summary>
	private IEnumerator Load_MapData_NpcData(MapDataObject _map_data)
	{
		CharacterManager chara =
			CharacterManager.Instance;

		// 作成数
		int create_count = 0;

		// 破棄数
		int destroy_count = 0;

		// 親の検索待ち
		GameObject parent = null;
		while (true)
		{
			parent = GameObject.FindGameObjectWithTag(
				"Map/NpcData"
			);
			if (parent != null) { break; }
			yield return null;
		}

		// 作成するNPCの数を確認
		if (_map_data.NPCDatas != null)
		{
			create_count =
				_map_data.NPCDatas.Length;
		}

		// 今あるキャラクターの確認
		NPCController[] npcs =
			parent.GetComponentsInChildren<NPCController>(true);
		if (npcs != null)
		{
			destroy_count = npcs.Length;
		}

		CacheManager cache = CacheManager.Instance;

		// With no NPCs for this map, every existing one is destroyed and the registry cleared.
		// Nothing is waited for in this branch.
		if (create_count == 0)
		{
			// 全部破棄
			for (int i = 0; i < destroy_count; i++)
			{
				GameObject.Destroy(npcs[i].gameObject);
			}

			// キャラクター)管理への登録リストの削除
			chara.Npc_Clear();
		}
		else
		{
			int[] destroy_indexs = new int[destroy_count];
			int destroy_proc_count = 0;
			for (int i = 0; i < destroy_count; i++)
			{
				// An existing NPC is reused only when its index is within the new list and its
				// view kind is unchanged. Otherwise it is destroyed and marked 0 in
				// destroy_indexs.
				if (i >= create_count)
				{
					// 作成しない対象は破棄
					GameObject.Destroy(npcs[i].gameObject);
					destroy_indexs[i] = 0;
					destroy_proc_count++;
				}
				else if (_map_data.NPCDatas[i].ViewKind !=
					npcs[i].GetViewKind())
				{
					// 表示タイプが変わった場合も破棄
					GameObject.Destroy(npcs[i].gameObject);
					destroy_indexs[i] = 0;
					destroy_proc_count++;
				}
				else
				{
					// 再利用が可能であればフラグを教える
					destroy_indexs[i] = 1;

					// A reused NPC loses its old EventController. A new one is added further down
					// if the new data uses events.
					if (npcs[i].GetUseEventData())
					{
						// イベントの追加がなければ削除
						EventController event_ctrl = null;
						event_ctrl = npcs[i].GetComponent<EventController>();
						if (event_ctrl != null)
						{
							GameObject.Destroy(event_ctrl);
						}
					}
				}
			}
			if (destroy_proc_count > 0)
			{
				// Waits until only the reused NPCs remain as children. Removing EventController
				// components doesn't change the child count, so only whole destroyed objects are
				// counted.
				while (parent.gameObject.transform.childCount >
					destroy_count - destroy_proc_count)
				{
					yield return null;
				}
			}

			// キャラクター)管理への登録リストの削除
			chara.Npc_Clear();

			GameObject obj = null;
			GameObject eff_obj = null;
			for (int i = 0; i < create_count; i++)
			{
				// テンプレートを使用するのであればデータをコピー
				if (_map_data.NPCDatas[i].UseTemplateData)
				{
					// The template is copied into this entry before it is read, so the view kind
					// and other fields below already include the template values.
					cache.GetNPCTemplateData().CopyTemplateData(
						_map_data.NPCDatas[i],
						_map_data.NPCDatas[i].UseTemplateID
					);
				}

				NPCController npc_ctrl = null;
				bool reuse = false;
				// Reuse needs an existing object at the same index marked 1. SetNPCData is given
				// true so the controller knows it is being reset, not newly made.
				if (i < destroy_count && destroy_indexs[i] == 1)
				{
					// 再利用できる場合
					reuse = true;
					obj = npcs[i].gameObject;
					npc_ctrl = npcs[i];
					npc_ctrl.SetNPCData(_map_data.NPCDatas[i], true);
				}
				else
				{
					// 再利用できない場合は新しく作る
					switch (_map_data.NPCDatas[i].ViewKind)
					{
						// The prefab is chosen by view kind: single animation, multi animation or
						// effect.
						case MapDataNPC.eNpcViewkind.SingleAnim:
							obj = GameObject.Instantiate(
									chara.GetNpcSinglePrefab(),
									parent.transform
							);
							break;
						case MapDataNPC.eNpcViewkind.MultiAnim:
							obj = GameObject.Instantiate(
									chara.GetNpcMultiPrefab(),
									parent.transform
							);
							break;
						case MapDataNPC.eNpcViewkind.Effect:
							// 演出止まっては駄目なのでエフェクト)
							obj = GameObject.Instantiate(
									chara.GetNpcEffectPrefab(),
									parent.transform
							);
							break;
					}

					npc_ctrl = obj.GetComponent<NPCController>();
					npc_ctrl.SetNPCData(_map_data.NPCDatas[i], false);
				}

				// 演出のロード待ち
				eff_obj = null;
				if (npc_ctrl.CheckEffLoad())
				{
					// The NPC's effect asset is loaded through Addressables. The coroutine yields
					// until the operation is done and its result is non-null, then passes it to
					// Initialize.
					var eff_progress = Addressables.LoadAsset<GameObject>(npc_ctrl.GetEffName());
					eff_progress.Completed +=
						delegate (IAsyncOperation<GameObject> _e) { eff_obj = _e.Result; };
					while (true)
					{
						if (eff_progress.IsDone && eff_obj != null)
						{
							break;
						}
						yield return null;
					}
				}

				// 初期化
				npc_ctrl.Initialize(cache.GetCharacterAnims(), eff_obj, false, reuse);

				// An NPC with event data gets a fresh EventController on its own object, owned by
				// its NPC controller.
				if (_map_data.NPCDatas[i].m_useEventData)
				{
					// イベントを使用するのであれば追加
					EventController event_ctrl = null;
					event_ctrl = obj.AddComponent<EventController>();
					event_ctrl.SetEventData(
						_map_data.NPCDatas[i].m_eventData, false);
					event_ctrl.Initialize(npc_ctrl, SelfData.m_emotionSprites);
				}

				// 演出は使い回しを求める可能性があるため破棄しない
			}
		}
	}

	/// <summary>
	/// ロード用)演出データ)
	/// </summary>
	private IEnumerator Load_MapData_EffectData(int _map_index)
	{
		// Maps without effects end the coroutine at once; the caller still adds its progress step.
		LoadDataManager data =
			LoadDataManager.Instance;

		// 演出を使用するか判定
		if (!data.Map_CheckEff(_map_index))
		{
			// 演出は使用しない
			yield break;
		}

		// 親の検索待ち
		GameObject parent = null;
		while (true)
		{
			parent = GameObject.FindGameObjectWithTag(
				"Map/EffectData"
			);
			if (parent != null) { break; }
			yield return null;
		}

		// 演出の数を取得
		int length = data.Map_GetEffLength(_map_index);

		CharacterManager chara = CharacterManager.Instance;
		SS6_EffectManager eff = SS6_EffectManager.Instance;
		GameObject eff_obj;
		Vector3 pos = Vector3.zero;
		Vector3 scale = Vector3.zero;

		// The camera center is taken once before the loop, so every camera-relative effect uses
		// the same anchor.
		Vector2 camera_center =
			Camera.main.ViewportToWorldPoint(
				new Vector2(0.5f, 0.5f)
			);

		for (int i = 0; i < length; i++)
		{
			int id = data.Map_GetEffID(_map_index, i);
			// Entries with ID -1 are skipped without loading anything.
			if (id == -1) { continue; }

			// 演出データのロード
			eff_obj = null;

			var eff_progress = Addressables.LoadAsset<GameObject>(
				eff.GetLoadPath(data.m_map_eff_s[id])
			);
			eff_progress.Completed +=
				delegate (IAsyncOperation<GameObject> _e) { eff_obj = _e.Result; };
			while (true)
			{
				if (eff_progress.IsDone && eff_obj != null)
				{
					break;
				}
				yield return null;
			}

			// データのエントリー
			CharacterManager.cMapEffData ctrl =
				new CharacterManager.cMapEffData();
			// The entry is registered before its fields are filled; the same object is then
			// updated below.
			chara.Effect_Entry(ctrl);

			// ループフラグ
			bool loop = data.m_map_eff_b[id, 1];

			// 復元フラグ
			bool restart = data.m_map_eff_b[id, 2];

			// ループであれば復元は無視
			if (loop) { restart = false; }

			// データの設定
			ctrl.m_restart = restart;
			// Table values are hundredths. Column 4 = 150 and column 5 = -50 give x 1.5 and y
			// -0.5; column 10 gives z, which is also kept in m_pos_z.
			pos.Set(
				data.m_map_eff_i[id, 4] / 100.0f,
				data.m_map_eff_i[id, 5] / 100.0f,
				data.m_map_eff_i[id, 10] / 100.0f
			);
			ctrl.m_pos = pos;
			ctrl.m_pos_kind = data.m_map_eff_i[id, 3];
			ctrl.m_pos_z = pos.z;

			// 基準座標の適用
			switch (data.m_map_eff_i[id, 3])
			{
				// Kind 0 offsets from the camera center and kind 1 from the stored player spawn
				// position. Any other kind uses the table position as is; the offset Z stays that
				// of the table.
				case 0:
				{
					pos += new Vector3(
						camera_center.x,
						camera_center.y,
						0.0f
					);
					break;
				}
				case 1:
				{
					pos += m_load_main_player_pos_temp;
					break;
				}
			}

			// Scale columns are also hundredths: 200 gives 2.0. Z scale is fixed at 1.
			scale.Set(
				data.m_map_eff_i[id, 6] / 100.0f,
				data.m_map_eff_i[id, 7] / 100.0f,
				1.0f
			);

			// ループと復元が無効の時には表示終了時に非表示フラグをONにする
			bool after_hide = (!loop && !restart);
			
			// 演出の設定と再生
			ctrl.m_create_index = eff.Create(
				1,
				GameObject.Instantiate(eff_obj),
				parent.transform,
				false,
				pos,
				scale,
				0,
				data.m_map_eff_i[id, 0],
				1.0f,
				0.0f,
				loop,
				false,
				after_hide
			);
			// Effects are created in group 1, the group cleared by Load_MapChangeSetup and
			// ChangeTitleScene and paused by the menu. Tracking is set only when flag column 0 is
			// true.
			eff.PlayWaiting(ctrl.m_create_index, 1);

			// 追従の設定
			ctrl.m_traking = data.m_map_eff_b[id, 0];
			if (data.m_map_eff_b[id, 0])
			{
				eff.TrakingSet(ctrl.m_create_index, 1, 0);
			}
		}
	}

	/// <summary>
	/// マップの指定場所への移動するための処理
	/// </summary>
	/// <param name="_map_name">マップ名</param>
	/// <param name="_location_number">表示場所</param>
	/// <param name="_use_fade">フェード利用判定</param>
	public void Load_RequestMapChange(
		string _map_name,
		int _location_number = -1,
		bool _use_fade = false
	)
	{
		// Clears any earlier wait first, so a non-faded change can't be left waiting on an old
		// fade.
		m_fade_complate_waiting = false;

		// フェードの処理
		if (_use_fade)
		{
			// With a fade, updates are frozen and the turn reset now. Setup runs only when the
			// fade callback fires, and Load_MapData waits on m_fade_complate_waiting before doing
			// anything.
			m_fade_complate_waiting = true;
			m_load_proc = true;
			m_turn_state = TURN_INIT;

			FadeManager.Instance.FadeIn(
				MAP_CHANGE_FADE_TIME,
				delegate
				{
					Load_MapChangeSetup();
					m_fade_complate_waiting = false;
				},
				Color.black
			);
		}
		else
		{
			Load_MapChangeSetup();
		}

		// パラメータの設定
		m_load_map_name_temp = _map_name;
		// Load_MapChangeProc reads these two fields when LoadingManager starts it.
		m_load_location_temp = _location_number;

		// ロードクラスの取得
		LoadingManager load =
			Util.GetSingletonObjectComponent<LoadingManager>();

		// ロードクラスで利用する処理の設定
		load.InitAction();
		// The weight of 9 matches the AddProgress calls in a non-battle Load_MapData: map, player,
		// warp, treasure, encounter, effect, event, NPC and the final step.
		load.SetAction(
			Load_MapChangeProc,
			LOAD_COUNT_MAP_CHANGE
		);

		// ロード処理の開始
		load.LoadStart();
	}

	/// <summary>
	/// マップ移動の前処理を行います
	/// フェードが必要な場合は利用しない
	/// </summary>
	public void Load_MapChangeSetup()
	{
		// ロード中(処理を止めるために利用)
		m_load_proc = true;

		// 演出データの破棄
		EventManager.Instance.Map_Effect_Destroy(false);

		// エフェクトの削除
		SS6_EffectManager.Instance.DataClear(1);

		// キャラクターの演出データの削除
		CharacterManager.Instance.Effect_Clear();

		// UIの破棄
		// (最初にだしたときにあたり判定を消して裏の当たり判定の
		// ボタンが反応しないようにするため)
		UIRelease();

		// ターンの初期化(戻り対策も兼ね用)
		m_turn_state = TURN_INIT;
	}

	/// <summary>
	/// マップ移動する処理
	/// </summary>
	private IEnumerator<float> Load_MapChangeProc()
	{
		// Always loads as a plain map change: not a battle return and not save-driven, so the
		// auto-save at the end of Load_MapData runs.
		IEnumerator<float> progress =
			Load_MapData(
				m_load_map_name_temp,
				m_load_location_temp,
				false,
				false
			);
		while (progress.MoveNext()) { yield return progress.Current; }
	}

	/// <summary>時間)フェードイン)</summary>
	private const float MAP_TEXT_FADE_IN_TIME = 0.3f;
	/// <summary>時間)表示)</summary>
	private const float MAP_TEXT_SHOW_TIME = 1.5f;
	/// <summary>時間)フェードアウト)</summary>
	private const float MAP_TEXT_FADE_OUT_TIME = 0.3f;

	/// <summary>処理する上での状態定数)フェードイン)</summary>
	private const int MAP_TEXT_PROC_FADE_IN = 0;
	/// <summary>処理する上での状態定数)表示)</summary>
	private const int MAP_TEXT_PROC_SHOW = 1;
	/// <summary>処理する上での状態定数)フェードアウト)</summary>
	private const int MAP_TEXT_PROC_FADE_OUT = 2;

	/// <summary>テキストサイズの調整のための定数)右左)</summary>
	private const float MAP_TEXT_RECT_COR_SIZE_W = 60.0f;
	/// <summary>テキストサイズの調整のための定数)右左)</summary>
	private const float MAP_TEXT_RECT_COR_SIZE_W_2 = 100.0f;

	/// <summary>開始チェック)リトライ数)</summary>
	private const int MAP_TEXT_ROOT_CHECK_COUNT =
		15;


	/// <summary>オブジェクトへのパス)マップテキスト全体)</summary>
	private const string MAP_TEXT_OBJ_PATH =
		"obj_1";
	/// <summary>オブジェクトへのパス)クエスト)最初)</summary>
	private const string MAP_TEXT_QUEST_1_PATH =
		"obj_2";
	/// <summary>オブジェクトへのパス)クエスト)最後)</summary>
	private const string MAP_TEXT_QUEST_2_PATH =
		"obj_3";
	/// <summary>オブジェクトへのパス)テキスト)</summary>
	private const string MAP_TEXT_TEXT_PATH =
		"text";

	/// <summary>CanvasGroup)マップテキストエリア)</summary>
	[SerializeField]private CanvasGroup m_mapTextGroup = null;
	/// <summary>コルーチンへの参照)マップテキスト用)</summary>
	private Coroutine m_map_text_proc_coroutine = null;
	/// <summary>リクエスト判定)マップテキスト表示リクエスト)</summary>
	private bool m_map_text_request = false;
	/// <summary>リクエスト判定)マップ名リクエスト)</summary>
	private string m_map_text_request_name = string.Empty;
	/// <summary>リクエスト判定)マップ名リクエスト)バトルからの帰還)</summary>
	private bool m_map_text_come_back_btl = false;

	/// <summary>
	/// マッブテキストの初期化
	/// </summary>
	private void MapText_Initialize()
	{
		// コルーチンへの参照削除
		m_map_text_proc_coroutine = null;

		// No text is pending at start, and the group is transparent and inactive until
		// MapText_MainProc shows it.
		m_map_text_request = false;
		m_map_text_request_name = string.Empty;
		m_map_text_come_back_btl = false;

		m_mapTextGroup.alpha = 0.0f;
		m_mapTextGroup.gameObject.SetActive(false);
	}

	/// <summary>
	/// マップテキストの処理停止
	/// </summary>
	private void MapText_ProcStop()
	{
		// 処理終了
		if(m_map_text_proc_coroutine != null)
		{
			// Stopping a running text coroutine also hides the group. A coroutine that already
			// ended cleared its own reference, so this is then a no-op.
			StopCoroutine(m_map_text_proc_coroutine);
			m_map_text_proc_coroutine = null;

			if (m_mapTextGroup != null)
			{
				m_mapTextGroup.alpha = 0.0f;
				m_mapTextGroup.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// マップ名テキストの処理リクエスト
	/// </summary>
	public void MapText_RequestProc(int _index, bool _come_back_btl)
	{
		// A new request stops text already on screen; the new text waits for MenuText_ProcCheck.
		MapText_ProcStop();

		// フラグだけ保存しておく
		if (m_map_text_request &&
			_come_back_btl &&
			!m_map_text_come_back_btl)
		{
				// If a non-battle request is still pending, a battle-return request keeps the flag
				// false. Example: a map change followed by a battle return before the text starts
				// still shows the map name.
				_come_back_btl = false;
		}
		m_map_text_request = true;
		// The text is column 0 of the map's row in m_map_data_s, read at request time.
		m_map_text_request_name = LoadDataManager.Instance.m_map_data_s[_index, 0];
		m_map_text_come_back_btl = _come_back_btl;
	}

	/// <summary>
	/// メニューテキストのリクエストチェック
	/// </summary>
	public void MenuText_ProcCheck()
	{
		// Does nothing without a pending request; otherwise it consumes the request and restarts
		// the text coroutine.
		if (!m_map_text_request) { return; }

		// リクエスト取得
		m_map_text_request = false;

		// 処理停止
		MapText_ProcStop();

		// 処理開始
		m_map_text_proc_coroutine =
			StartCoroutine(MapText_MainProc(m_map_text_request_name));
	}

	/// <summary>
	/// マッブテキスト用)メイン)
	/// (コルーチン)
	/// </summary>
	/// <param name="_text">テキスト)マップ名)</param>
	private IEnumerator MapText_MainProc(string _text)
	{
		// 処理可能になるまで待機
		int check_count = MAP_TEXT_ROOT_CHECK_COUNT;
		// check_count starts at 15, so the first pass checks at once; later passes check every
		// 16th frame. The text waits while the map UI is inactive or any of character event, map
		// event, fade, scene change or loading screen is active.
		bool proc_waiting = true;
		while (proc_waiting)
		{
			check_count++;
			if (MAP_TEXT_ROOT_CHECK_COUNT < check_count)
			{
				check_count = 0;

				// マップ画面であるか
				proc_waiting =
					!m_map_ui_group.gameObject.activeInHierarchy;

				if (!proc_waiting)
				{
					// 主人公がイベント中になっていないか
					proc_waiting =
						EventManager.Instance.Chara_CheckCharaEventNowProc();
					if (!proc_waiting)
					{
						// マップイベントを再生していないか
						proc_waiting =
							EventManager.Instance.CheckNowEventPlaying();
						if (!proc_waiting)
						{
							// フェード中でないか
							proc_waiting =
								FadeManager.Instance.CheckNowFadeProc();
							if (!proc_waiting)
							{
								// シーン移行中でないか
								proc_waiting =
									UserSceneManager.Instance.IsNowSceneChange();

								if (!proc_waiting)
								{
									// ロード中でないか
									LoadingManager load =
										Util.GetSingletonObjectComponent<LoadingManager>();
									// With no LoadingManager present, loading is treated as
									// finished.
									if (load == null) { proc_waiting = false; }
									else { proc_waiting = load.IsNowLoadingProc(); }
								}
							}
						}
					}
				}

				if (!proc_waiting) { break; }
			}
			yield return null;
		}

		m_mapTextGroup.gameObject.SetActive(true);
		m_mapTextGroup.alpha = 0.0f;

		RectTransform map_text_obj =
			m_mapTextGroup.gameObject.transform.Find(MAP_TEXT_OBJ_PATH).
			gameObject.GetComponent<RectTransform>();
		// On a battle return the map name line is hidden and its text is left as before; the quest
		// lines below are still evaluated.
		map_text_obj.gameObject.SetActive(!m_map_text_come_back_btl);
		Text map_text =
			map_text_obj.gameObject.transform.Find(MAP_TEXT_TEXT_PATH).
			GetComponent<Text>();

		if (!m_map_text_come_back_btl)
		{
			map_text.text = _text;

			// The name box is as wide as the text's preferred width plus 60. For a preferred width
			// of 200 the box becomes 260 wide, keeping its height.
			map_text_obj.sizeDelta = new Vector2(
				map_text.preferredWidth + MAP_TEXT_RECT_COR_SIZE_W,
				map_text_obj.sizeDelta.y
			);
		}

		RectTransform quest_text_obj_1 =
			m_mapTextGroup.gameObject.transform.Find(MAP_TEXT_QUEST_1_PATH).
			gameObject.GetComponent<RectTransform>();
		RectTransform quest_text_obj_2 =
			m_mapTextGroup.gameObject.transform.Find(MAP_TEXT_QUEST_2_PATH).
			gameObject.GetComponent<RectTransform>();
		bool quest_new_release =
			SaveDataManager.Instance.Quest_CheckNewRelease();
		bool quest_new_clear =
			SaveDataManager.Instance.Quest_CheckNewClear();

		quest_text_obj_1.gameObject.SetActive(
			quest_new_release || quest_new_clear
		);
		// The first quest line shows the release text when a quest was newly taken, otherwise the
		// clear text. The second line appears only when both happened, showing the clear text.
		if (quest_new_release || quest_new_clear)
		{
			// 受注と完了がどちらもなければ飛ばす

			map_text =
				quest_text_obj_1.gameObject.transform.Find(MAP_TEXT_TEXT_PATH).
				GetComponent<Text>();
			map_text.text = LocaleTextNames.GetLocaleText(
				quest_new_release ? 390 : 391 // 受注クエスト : 完了クエスト
			);
			// The preferred size is refreshed before it is read, so the box width follows the text
			// just set.
			map_text.UpdatePreferredSize();

			quest_text_obj_1.sizeDelta = new Vector2(
				map_text.preferredWidth + MAP_TEXT_RECT_COR_SIZE_W_2,
				quest_text_obj_1.sizeDelta.y
			);

			// 音
			AudioManager.Instance.SE_Play(AudioName.GetSeFileName(70));
		}

		quest_text_obj_2.gameObject.SetActive(
			(quest_new_release && quest_new_clear)
		);
		if (quest_new_release && quest_new_clear)
		{
			// 受注と完了が両方ともあるときは二つ目のテキストを作成する
			map_text =
				quest_text_obj_2.gameObject.transform.Find(MAP_TEXT_TEXT_PATH).
				GetComponent<Text>();
			map_text.text = LocaleTextNames.GetLocaleText(
				391 // 完了クエスト
			);
			map_text.UpdatePreferredSize();

			quest_text_obj_2.sizeDelta = new Vector2(
				map_text.preferredWidth + MAP_TEXT_RECT_COR_SIZE_W_2,
				quest_text_obj_2.sizeDelta.y
			);
		}


		// 処理状態の初期化
		int proc = MAP_TEXT_PROC_FADE_IN;

		// 時間の設定
		float end_time = Time.time + MAP_TEXT_FADE_IN_TIME;
		// Three timed phases: 0.3 s fade in, 1.5 s hold, then fade out. end_time is moved forward
		// at each phase change.
		bool end = false;

		while (true)
		{
			switch (proc)
			{
				// rate falls from 1 to 0 over the fade-in time. At 0.15 s rate is 0.5 and alpha
				// 0.5; once rate reaches 0 the hold phase starts.
				case MAP_TEXT_PROC_FADE_IN:
					{
						// フェードイン
						float rate = Mathf.Clamp01(
							(end_time - Time.time) / MAP_TEXT_FADE_IN_TIME);
						// 逆転させフェードインさせる
						m_mapTextGroup.alpha = 1.0f - rate;

						// 変化量 1.0 ~ 0.0
						// フェードインが終わった時
						if (rate <= 0)
						{
							// 処理状態の変更
							proc = MAP_TEXT_PROC_SHOW;
							// 終了時間の変更
							end_time = Time.time + MAP_TEXT_SHOW_TIME;
						}
					}
					break;

				case MAP_TEXT_PROC_SHOW:
					{
						// The hold ends once the current time passes end_time.
						if (end_time < Time.time)
						{
							// 処理状態の変更
							proc = MAP_TEXT_PROC_FADE_OUT;
							// 終了時間の変更
							end_time = Time.time + MAP_TEXT_FADE_OUT_TIME;
						}
					}
					break;

				// Here alpha is rate itself, falling from 1 to 0; at 0 the loop ends.
				case MAP_TEXT_PROC_FADE_OUT:
					{
						// フェードアウト
						float rate = Mathf.Clamp01(
							(end_time - Time.time) / MAP_TEXT_FADE_IN_TIME);
						// 変化量 1.0 ~ 0.0
						m_mapTextGroup.alpha = rate;

						// フェードアウトが終わった時
						if (rate <= 0) { end = true; }
					}
					break;
			}

			if (end) { break; }

			yield return null;
		}

		// The group is hidden and the reference cleared so MapText_ProcStop treats the text as
		// finished.
		m_mapTextGroup.alpha = 0.0f;
		m_mapTextGroup.gameObject.SetActive(false);

		m_map_text_proc_coroutine = null;
	}

	/// <summary>TextureのPNGから判定するアイコンの大きさ)固定値)</summary>
	private const int MINIMAP_ICON_SIZE =
		32;

	/// <summary>ミニマップの倍率)小)</summary>
	private const float MINIMAP_SMALL_RATE = 0.75f;
	/// <summary>ミニマップの倍率)大)</summary>
	private const float MINIMAP_BIG_RATE	= 1.5f;

	/// <summary>サイズの調整用の数値)横)</summary>
	private const float MINIMAP_DEF_SIZE_W	= 320.0f;
	/// <summary>サイズの調整用の数値)縦)</summary>
	private const float MINIMAP_DEF_SIZE_H	= 180.0f;

	/// <summary>フレーム)横の追加分)</summary>
	private const float MINIMAP_FRAME_ADD_W = 13.8f;
	/// <summary>フレーム)縦の追加分)</summary>
	private const float MINIMAP_FRAME_ADD_H = 13.8f;

	/// <summary>ミニマップ画像)</summary>
	[SerializeField]private RectTransform m_minimapImage = null;
	/// <summary>プレイヤー位置の表示)</summary>
	[SerializeField]private RectTransform m_minimapPlayerImage = null;
	/// <summary>その他のアイコンをおく位置)</summary>
	[SerializeField]private GameObject m_minimapOtherObj = null;

	/// <summary>マップのサイズ)横)</summary>
	private float m_minimap_map_size_w = 0;
	/// <summary>マップのサイズ)縦)</summary>
	private float m_minimap_map_size_h = 0;

	/// <summary>現在のサイズ)</summary>
	private Vector2 m_minimap_now_size = Vector2.zero;
	/// <summary>マスクのサイズ)</summary>
	private Vector2 m_minimap_mask_size = Vector2.zero;

	/// <summary>表示の真ん中にするために調整する値</summary>
	private Vector2 m_minimap_center_guide = Vector2.zero;

	/// <summary>主人公の移動判定する座標)</summary>
	private Vector2 m_minimap_player_prev_pos = Vector2.zero;

	/// <summary>ミニマップの設定初期化</summary>
	private void Minimap_Initialize()
	{
		// ゴミの削除
		Minimap_OtherIconAllDelete();

		// デフォルトのサイズでスプライトを作成
		AutoTileMap tilemap =
			GameObject.FindGameObjectWithTag("Map/AutoTileMap").GetComponent<AutoTileMap>();
		// The minimap sprite comes from the tilemap's minimap renderer and is also passed to the
		// big map.
		Sprite spr = tilemap.EditorMinimapRender.sprite;

		// マップスプライトの設定
		m_minimapImage.gameObject.GetComponent<Image>().sprite = spr;

		// マップサイズの設定
		RectTransform mask =
			m_map_ui_group.gameObject.transform.Find(MINIMAP_SMALL_MASK_PATH).gameObject.
			GetComponent<RectTransform>();
		RectTransform frame =
			m_map_ui_group.gameObject.transform.Find(MINIMAP_SMALL_FRAME_PATH).gameObject.
			GetComponent<RectTransform>();

		// These products serve as the map extent that world positions are divided by, both here
		// and in the big map and icon conversions.
		m_minimap_map_size_w = AutoTileMap.Instance.MapTileWidth * 0.24f;
		m_minimap_map_size_h = AutoTileMap.Instance.MapTileHeight * 0.24f;

		// Sizes, icons and the big map are built in that order. The icon and big map steps read
		// m_minimap_now_size set by the size step.
		Minimap_SetSystemSetting(mask, frame);

		// アイコンの作成
		Minimap_OtherIconCreate_AtLoadData();

		// 大マップの用意
		Bigmap_Setting(spr);
	}

	/// <summary>
	/// ミニマップの設定をする
	/// </summary>
	private void Minimap_SetSystemSetting(RectTransform _mask = null, RectTransform _frame = null)
	{
		// Null arguments are looked up by path, so the settings-change path can call this without
		// arguments.
		if (_mask == null)
		{
			_mask =
				m_map_ui_group.gameObject.transform.Find(MINIMAP_SMALL_MASK_PATH).gameObject.
					GetComponent<RectTransform>();
		}

		if (_frame == null)
		{
			_frame =
				m_map_ui_group.gameObject.transform.Find(MINIMAP_SMALL_FRAME_PATH).gameObject.
					GetComponent<RectTransform>();
		}

		SaveDataManager save =
			SaveDataManager.Instance;

		// 小中大のサイズの選択
		float x = MINIMAP_DEF_SIZE_W;
		float y = MINIMAP_DEF_SIZE_H;

		// Example: small (rate 0.75) gives a 240x135 mask, medium 320x180 and big 480x270. The
		// frame is 13.8 larger on each axis.
		float size_rate = Minimap_GetTargetSize();
		x *= size_rate;
		y *= size_rate;

		m_minimap_mask_size =
			new Vector2(x, y);
		_mask.sizeDelta = m_minimap_mask_size;

		_frame.sizeDelta = m_minimap_mask_size + new Vector2(MINIMAP_FRAME_ADD_W, MINIMAP_FRAME_ADD_H);

		// Half the mask size with Y negated: the anchor point that puts the player in the middle
		// of the mask. For 320x180 it is (160, -90).
		m_minimap_center_guide = m_minimap_mask_size / 2.0f;
		m_minimap_center_guide.y *= -1.0f;

		// スプライトの大きさ調整
		m_minimapImage.gameObject.GetComponent<Image>().SetNativeSize();

		// スプライトの拡大率
		float rate = Mathf.Max(x / m_minimapImage.sizeDelta.x, y / m_minimapImage.sizeDelta.y);
		// The image is scaled by the larger ratio so it covers the whole mask. Example: native
		// 640x640 into 320x180 gives max(0.5, 0.28) = 0.5, i.e. 320x320.
		m_minimap_now_size = m_minimapImage.sizeDelta * rate;
		m_minimapImage.sizeDelta = m_minimap_now_size;

		// The saved alpha is a percentage: 80 becomes 0.8.
		m_minimapImage.gameObject.GetComponent<CanvasGroup>().alpha =
			save.Sys_GetMinimapAlpha() / 100.0f;

		// Forces a reposition because the image size has just changed.
		Minimap_SetPlayerPosition(true);
	}

	/// <summary>
	/// ミニマップの主人公位置の設置
	/// </summary>
	private void Minimap_SetPlayerPosition(bool _initialize)
	{
		Vector2 now_pos =
			m_chara_ctrl.
				MainPlayer_GetCtrl().gameObject.transform.position;

		// Unless forced, an unchanged world position returns early and nothing is recomputed.
		if (!_initialize &&
			m_minimap_player_prev_pos == now_pos) { return; }

		// 座標の更新
		m_minimap_player_prev_pos = now_pos;

		// World to image coordinates. With an image 320 wide and a map extent of 40, world x 10
		// maps to 320 * 10/40 = 80.
		now_pos.Set(
			m_minimap_now_size.x * (now_pos.x / m_minimap_map_size_w),
			m_minimap_now_size.y * (now_pos.y / m_minimap_map_size_h)
		);

		// 主人公の位置を子座標で設定
		m_minimapPlayerImage.anchoredPosition =
			now_pos;

		// The image is shifted so the player icon sits at the center guide; the clamping below
		// then keeps the image covering the mask.
		m_minimapImage.anchoredPosition =
			m_minimap_center_guide - now_pos;

		// カメラの外にプレイヤーが行かないように位置を調整
		now_pos = m_minimapImage.anchoredPosition;
		// The image's left edge may not move right of 0. If its right edge would fall inside the
		// mask it is pushed back. Example: mask 320, image 400, x -150 gives right edge 250, so x
		// becomes -80.
		if (0.0f < now_pos.x) { now_pos.x = 0.0f; }
		else if (m_minimap_mask_size.x > now_pos.x + m_minimapImage.sizeDelta.x)
		{
			now_pos.x += m_minimap_mask_size.x - (now_pos.x + m_minimapImage.sizeDelta.x);
		}
		// The Y clamp mirrors X with the sign flipped: Y may not go below 0, and the bottom edge
		// may not rise inside the mask height.
		if (0.0f > now_pos.y) { now_pos.y = 0.0f; }
		else if (m_minimap_mask_size.y > m_minimapImage.sizeDelta.y - now_pos.y)
		{
			now_pos.y -= m_minimap_mask_size.y - (m_minimapImage.sizeDelta.y - now_pos.y);
		}
		m_minimapImage.anchoredPosition = now_pos;
	}

	/// <summary>
	/// ミニマップの設定サイズから倍率を取得
	/// </summary>
	/// <returns>倍率</returns>
	private float Minimap_GetTargetSize()
	{
		float rate = 1.0f;
		// Size setting 0 selects small and 2 selects big; any other value keeps rate 1.
		switch (SaveDataManager.Instance.Sys_GetMinimapSize())
		{
			case 0:
				rate = MINIMAP_SMALL_RATE;
				break;
			case 2:
				rate = MINIMAP_BIG_RATE;
				break;
		}
		return rate;
	}

	/// <summary>
	/// ミニマップサイズ調整を監視
	/// ミニマップサイズ調整を変更されていたら、ミニマップの再調整
	/// </summary>
	private void Minimap_CheckSystemSettingChanged()
	{
		// Re-runs only when the saved minimap settings were changed. Treasure icons and map icons
		// are then repositioned with the new sizes.
		if (!SaveDataManager.Instance.Sys_CheckMinimapSettingChanged()) { return; }

		// ミニマップの再セットアップ
		Minimap_SetSystemSetting();

		// 宝箱のミニマップアイコンの再セットアップ
		CharacterManager.Instance.Treature_UpdateMinimapIcon(this);

		// マップに置いたアイコンの再セットアップ
		Minimap_OtherIconUpdate_AtLoadData();
	}

	/// <summary>
	/// ミニマップにおかれたアイコンのデータを削除
	/// </summary>
	private void Minimap_OtherIconAllDelete()
	{
		// オブジェクトへの参照を取得
		Transform child =
			m_map_ui_group.gameObject.transform.Find(MINIMAP_SMALL_OTHER_AREA_PATH);

		// 設置アイコンの検索
		RawImage[] objs = child.gameObject.GetComponentsInChildren<RawImage>();
		// DestroyImmediate removes the icons at once, so icons made later in the same frame don't
		// sit beside the old ones. GetComponentsInChildren without includeInactive skips inactive
		// icons.
		if (objs != null)
		{
			int length = objs.Length;
			for (int i = 0; i < length; i++)
			{
				GameObject.DestroyImmediate(objs[i].gameObject);
			}
		}
	}

	/// <summary>
	/// オブジェクトへのパス)小マップ用)マスク)
	/// </summary>
	private const string MINIMAP_SMALL_MASK_PATH =
		"CanvasMapUI/Panel/minimap_area/small/mask";
	/// <summary>
	/// オブジェクトへのパス)小マップ用)フレーム)
	/// </summary>
	private const string MINIMAP_SMALL_FRAME_PATH =
		"CanvasMapUI/Panel/minimap_area/small/frame";
	/// <summary>
	/// オブジェクトへのパス)小マップ用)マークアイコンエリア)
	/// </summary>
	private const string MINIMAP_SMALL_OTHER_AREA_PATH =
		"CanvasMapUI/Panel/minimap_area/small/mask/map_image/other_icon_area";

	/// <summary>
	/// ミニマップアイコンインスタンス内パス)アイコン名)
	/// </summary>
	private const string MINIMAP_ICON_NAME =
		"name";

	/// <summary>
	/// ミニマップ上におくアイコンの作成
	/// </summary>
	/// <param name="_pos">
	/// 配置座標
	/// </param>
	/// <param name="_kind">アイコンの種類</param>
	/// <param name="_name">最箱オブジェクト内のオブジェクト名)宝箱用)</param>
	/// <param name="_icon_name">アイコン横のテキスト)宝箱用)</param>
	/// <param name="_icon_name_x">アイコン横のテキスト表示場所の調整)X)</param>
	/// <param name="_icon_name_y">アイコン横のテキスト表示場所の調整)Y)</param>
	public RectTransform Minimap_OtherIconCreate(
		Vector3 _pos,
		int _kind,
		string _name,
		string _icon_name,
		int _icon_name_x = 0,
		int _icon_name_y = 0
	)
	{
		// オブジェクトへの参照を取得
		Transform child =
			m_map_ui_group.gameObject.transform.Find(MINIMAP_SMALL_OTHER_AREA_PATH);

		// 設置アイコンの作成
		RectTransform create =
			GameObject.Instantiate(m_minimapOtherObj, child).transform as RectTransform;

		// オブジェクト名の設定
		create.gameObject.name = _name;

		// 名前用オブジェクトへの参照を取得
		Text name =
			create.transform.Find(MINIMAP_ICON_NAME).gameObject.GetComponent<Text>();

		// とりあえず非表示
		name.gameObject.SetActive(false);

		// テキストの設定
		name.text = _icon_name;
		// The label offset is set even though the label stays hidden on the small map;
		// Bigmap_SetEnable copies both the text and this offset.
		name.rectTransform.anchoredPosition =
			new Vector2(_icon_name_x, _icon_name_y);

		// スクリプトの無効
		name.enabled = false;
		// Label text and outline are disabled on the small map; big map copies turn them back on.
		name.gameObject.GetComponent<CircleOutline>().enabled = false;

		// 座標の設定
		Minimap_OtherIconUpdate(create, _pos, _kind);

		// The icon is named _name, so Minimap_GetOtherIcon_AtName can find it later under the same
		// area.
		return create;
	}

	/// <summary>
	/// 名前でミニマップにおかれたアイコンを探す
	/// </summary>
	public RectTransform Minimap_GetOtherIcon_AtName(string _name)
	{
		// オブジェクトへの参照を取得
		Transform child =
			m_map_ui_group.gameObject.transform.Find(MINIMAP_SMALL_OTHER_AREA_PATH);

		// 名前の確認
		Transform get_child = child.Find(_name);
		// Only direct children of the icon area are searched; a missing name returns null.
		if (get_child == null) { return null; }

		return get_child as RectTransform;
	}

	/// <summary>
	/// 指定されたミニマップのアイコンの位置と画像を変更する
	/// </summary>
	/// <param name="_obj">ゲームオブジェクト</param>
	/// <param name="_pos">ミニマップ上の座標</param>
	/// <param name="_kind">アイコンの種類</param>
	public void Minimap_OtherIconUpdate(RectTransform _obj, Vector2 _pos, int _kind)
	{
		// 地図との比率で座標指定
		_pos.Set(
			m_minimap_now_size.x * (_pos.x / m_minimap_map_size_w),
			m_minimap_now_size.y * (_pos.y / m_minimap_map_size_h));

		// 主人公の位置を子座標で設定
		_obj.anchoredPosition = _pos;

		// The icon texture is treated as an atlas of 32x32 cells. kind_x and kind_y are how many
		// cells fit across and down.
		RawImage ui_raw_img =
			_obj.gameObject.GetComponent<RawImage>();
		float img_w = ui_raw_img.texture.width;
		float img_h = ui_raw_img.texture.height;
		int kind_x =
			(int)(img_w) / MINIMAP_ICON_SIZE;
		int kind_y =
			(int)(img_h) / MINIMAP_ICON_SIZE;

		// uvの値の調整
		Rect rect = ui_raw_img.uvRect;
		if (_kind != -1)
		{
			// Example: a 128x64 texture gives 4 columns and 2 rows, so each cell is 0.25 wide and
			// 0.5 high. For _kind 5, x = 0.25 * (5 % 4) = 0.25 and y = 0.5 - 0.5 * (5 / 4) = 0;
			// for _kind 1, y = 0.5.
			rect.width = 1.0f / kind_x;
			rect.height = 1.0f / kind_y;

			// The column comes from _kind % kind_x. The row offset uses _kind / kind_x, the
			// number of icons per row.
			rect.x = rect.width * (_kind % kind_x);
			rect.y = rect.height - (rect.height * (_kind / kind_x));
		}
		else
		{
			// Kind -1 sets an empty UV rectangle, so the icon shows nothing but keeps its
			// position.
			rect.x = 0.0f;
			rect.y = 0.0f;
			rect.width = 0.0f;
			rect.height = 0.0f;
		}

		ui_raw_img.uvRect = rect;
	}

	/// <summary>
	/// ミニマップのアイコン画像の削除
	/// </summary>
	/// <param name="_obj">ミニマップ アイコン画像</param>
	public void Minimap_OtherIconDestroy(RectTransform _obj)
	{
		// Removed immediately, so a search for icons in the same frame no longer finds it.
		GameObject.DestroyImmediate(_obj.gameObject);
		_obj = null;
	}

	/// <summary>
	/// マップロード時のアイコンを作成
	/// </summary>
	private void Minimap_OtherIconCreate_AtLoadData()
	{
		// Creates the map's icons for the current map index. The update version below calls the
		// same method with true after a settings change.
		LoadDataManager.Instance.MapIcon_Create(
			this,
			CacheManager.Instance.m_mapDataIndex,
			false
		);
	}

	/// <summary>
	/// マップ上のアイコンを更新
	/// </summary>
	private void Minimap_OtherIconUpdate_AtLoadData()
	{
		LoadDataManager.Instance.MapIcon_Create(
			this,
			CacheManager.Instance.m_mapDataIndex,
			true
		);
	}

	/// <summary>CanvasGroup)大画面)</summary>
	[SerializeField]private GameObject m_bigmapCanvas = null;

	//==================================
	// UI
	//==================================

	/// <summary>
	/// 大マップのCanvasの表示状態を変更
	/// </summary>
	/// <param name="_active">表示状態</param>
	private void Bigmap_SetActive(bool _active)
	{
		// Only the Canvas component is toggled; the objects and their layout stay in place.
		m_bigmapCanvas.GetComponent<Canvas>().enabled = _active;
	}

	/// <summary>
	/// 大マップの初期化
	/// </summary>
	/// <param name="_sprite">スプライト</param>
	private void Bigmap_Setting(Sprite _sprite)
	{
		// 縮小状態のマップを取得
		Image ui_img =
			m_bigmapCanvas.transform.Find(BIGMAP_IMG_PATH).
			gameObject.GetComponent<Image>();

		// 初期化
		ui_img.sprite = _sprite;
		// The image is first set to the sprite's native size, then scaled uniformly to fit inside
		// 1400x850.
		ui_img.SetNativeSize();

		// 最大でも画面の縦はみ出さない程度には広げる
		const float BIGMAP_LIMIT_W = 1400.0f;
		const float BIGMAP_LIMIT_H = 850.0f;
		const float BIGMAP_MASK_SUB_W = 16.1f;
		const float BIGMAP_MASK_SUB_H = 16.0f;

		// Example: native 200x100 gives rates 7 and 8.5. The smaller, 7, yields 1400x700, so both
		// limits hold and the aspect ratio is kept.
		float rate_size_w =
			BIGMAP_LIMIT_W / ui_img.rectTransform.sizeDelta.x;
		float rate_size_h =
			BIGMAP_LIMIT_H / ui_img.rectTransform.sizeDelta.y;

		Vector2 size =
			ui_img.rectTransform.sizeDelta * Mathf.Min(rate_size_w, rate_size_h);

		ui_img.rectTransform.sizeDelta = size;

		// 枠の調整
		RectTransform frame = m_bigmapCanvas.transform.Find(BIGMAP_FRAME_PATH).
			gameObject.GetComponent<RectTransform>();
		frame.sizeDelta = size;

		// 画像マスクの調整
		RectTransform mask = m_bigmapCanvas.transform.Find(BIGMAP_MASK_PATH).
			gameObject.GetComponent<RectTransform>();
		// The mask is slightly smaller than the frame: 16.1 narrower and 16 shorter.
		mask.sizeDelta = new Vector2(
			size.x - BIGMAP_MASK_SUB_W,
			size.y - BIGMAP_MASK_SUB_H
		);

		Bigmap_SetActive(false);
	}

	/// <summary>
	/// アイコンの拡大率)Bigmap)
	/// </summary>
	private const float BIGMAP_ICON_SCALE = 1.5f;

	/// <summary>
	/// 画像のマスクのノードパス)Bigmap)
	/// </summary>
	private const string BIGMAP_MASK_PATH =
		"Panel/big/mask";

	/// <summary>
	/// 画像のノードパス)Bigmap)
	/// </summary>
	private const string BIGMAP_IMG_PATH =
		"Panel/big/mask/map_image";

	/// <summary>
	/// 枠のノードパス)Bigmap)
	/// </summary>
	private const string BIGMAP_FRAME_PATH =
		"Panel/big/frame";

	/// <summary>
	/// プレイヤーの位置調整のノードパス)Bigmap)
	/// </summary>
	private const string BIGMAP_PLAYER_PATH =
		"Panel/big/mask/map_image/player";

	/// <summary>
	/// 補助アイコンのノードパス)Bigmap)
	/// </summary>
	private const string BIGMAP_SMALL_OTHER_AREA_PATH =
		"Panel/big/mask/map_image/other_icon_area";

	/// <summary>
	/// ラベルのノードパス)Bigmap)
	/// </summary>
	private const string BIGMAP_LABEL =
		"Panel/big/frame/label";

	/// <summary>
	/// ラベルの調整)横幅)
	/// </summary>
	private const float BIGMAP_LABEL_ADD_WIDTH = 65.0f;

	/// <summary>
	/// 大マップを有効にする
	/// </summary>
	private void Bigmap_SetEnable()
	{
		// 表示
		Bigmap_SetActive(true);

		// ラベルの調整
		RectTransform label =
			m_bigmapCanvas.transform.Find(BIGMAP_LABEL).
				gameObject.GetComponent<RectTransform>();
		// The label shows the latest requested map name and is widened to the text's preferred
		// width plus 65.
		Text label_text = label.gameObject.GetComponentInChildren<Text>();
		label_text.text = m_map_text_request_name;

		label_text.UpdatePreferredSize();

		label.sizeDelta = new Vector2(
			label_text.preferredWidth + BIGMAP_LABEL_ADD_WIDTH,
			label.sizeDelta.y
		);

		// UIを隠す
		UI_RequestHideProc(true);

		// 範囲外の物を見せないマスクを表示させない
		RectMask2D ui_mask =
			m_bigmapCanvas.transform.Find(BIGMAP_MASK_PATH).
			gameObject.GetComponent<RectMask2D>();
		// The mask is off while icons are laid out below and turned back on at the end.
		ui_mask.enabled = false;

		// 拡大率の取得
		Vector3 now_scale =
			new Vector3(BIGMAP_ICON_SCALE, BIGMAP_ICON_SCALE, 1.0f);

		// マップ画像の取得
		Image ui_img =
			m_bigmapCanvas.transform.Find(BIGMAP_IMG_PATH).
			gameObject.GetComponent<Image>();

		// プレイヤー位置の調整
		Vector2 now_pos =
			m_chara_ctrl.
				MainPlayer_GetCtrl().gameObject.transform.position;
		// The player's world position is scaled by the big image size and the same map extent as
		// the minimap.
		now_pos.Set(
			ui_img.rectTransform.sizeDelta.x * (now_pos.x / m_minimap_map_size_w),
			ui_img.rectTransform.sizeDelta.y * (now_pos.y / m_minimap_map_size_h)
		);
		RectTransform player =
			m_bigmapCanvas.transform.Find(BIGMAP_PLAYER_PATH).
			gameObject.GetComponent<RectTransform>();
		player.anchoredPosition = now_pos;
		player.localScale = now_scale;

		// 小マップのマップ内の情報を取得
		Transform small_child =
			m_map_ui_group.gameObject.transform.Find(MINIMAP_SMALL_OTHER_AREA_PATH);
		// The big map's icons are rebuilt from the small map's active icons, matched by index.
		RawImage[] small_imgs =
			small_child.gameObject.GetComponentsInChildren<RawImage>();

		// 画像表示とデータ)大画面)アイコンの確認
		Transform big_child =
			m_bigmapCanvas.transform.Find(BIGMAP_SMALL_OTHER_AREA_PATH);
		RawImage[] big_imgs =
			big_child.gameObject.GetComponentsInChildren<RawImage>();

		// 大画面の本数の確認
		int big_img_length = 0;
		if (small_imgs != null) { big_img_length = small_imgs.Length; }

		// 大画面アイコンの情報
		int current_length = 0;
		if (big_imgs != null) { current_length = big_imgs.Length; }

		int i;
		// Extra big icons are destroyed from the end. The array keeps its old length, but only the
		// first big_img_length entries are used below.
		if (current_length > big_img_length)
		{
			// 大画面の情報)アイコン)削除
			i = current_length - 1;
			for (; i >= big_img_length; i--)
			{
				GameObject.DestroyImmediate(big_imgs[i].gameObject);
			}
		}

		// When more icons are needed, existing ones are kept in order and new instances added.
		// Only new instances have their labels' text and outline enabled here.
		if (big_img_length > current_length)
		{
			RawImage[] before = big_imgs;
			big_imgs = null;
			big_imgs = new RawImage[big_img_length];

			// アイコンの作成
			for (i = 0; i < big_img_length; i++)
			{
				if (i < current_length)
				{
					// 既存のアイコンを利用
					big_imgs[i] = before[i];
				}
				else
				{
					// 設置アイコンの作成
					big_imgs[i] = GameObject.Instantiate(
							m_minimapOtherObj, big_child).
							GetComponent<RawImage>();

					// 名前用オブジェクトへの参照を取得
					GameObject name = big_imgs[i].transform.Find(MINIMAP_ICON_NAME).gameObject;

					name.gameObject.GetComponent<Text>().enabled = true;
					name.gameObject.GetComponent<CircleOutline>().enabled = true;
				}
			}
		}

		// 座標を調整した位置を設定する
		for (i = 0; i < big_img_length; i++)
		{
			// 地図との比率で座標指定
			now_pos =
				small_imgs[i].rectTransform.anchoredPosition;
			// Small icon position is converted back to world units, then out to big image units.
			// Example: small x 80 on a 320 image with extent 40 is world 10, which on a 1400 image
			// becomes 350.
			now_pos.Set(
				(now_pos.x / m_minimap_now_size.x) * m_minimap_map_size_w,
				(now_pos.y / m_minimap_now_size.y) * m_minimap_map_size_h
			);

			// 画像の大きさから調整
			now_pos.Set(
				ui_img.rectTransform.sizeDelta.x * (now_pos.x / m_minimap_map_size_w),
				ui_img.rectTransform.sizeDelta.y * (now_pos.y / m_minimap_map_size_h)
			);

			// 主人公の位置を子座標で設定
			big_imgs[i].rectTransform.anchoredPosition = now_pos;
			big_imgs[i].rectTransform.localScale = new Vector3(BIGMAP_ICON_SCALE, BIGMAP_ICON_SCALE, 1.0f);

			// アイコン画像の転送
			big_imgs[i].uvRect =
				small_imgs[i].uvRect;

			// テキスト表示からテキスト画像の作成
			Text src = small_imgs[i].transform.Find(MINIMAP_ICON_NAME).gameObject.GetComponent<Text>();
			Text txt = big_imgs[i].transform.Find(MINIMAP_ICON_NAME).gameObject.GetComponent<Text>();
			// Labels with empty text are hidden; others copy the small icon's text and offset.
			if (src.text == string.Empty)
			{
				txt.gameObject.SetActive(false);
			}
			else
			{
				txt.gameObject.SetActive(true);

				txt.text = src.text;

				txt.rectTransform.anchoredPosition =
					src.rectTransform.anchoredPosition;
			}
		}

		// マスクを戻す
		ui_mask.enabled = true;
	}

	/// <summary>
	/// 大マップの処理
	/// </summary>
	/// <returns>大マップの表示状態</returns>
	private bool Bigmap_Proc()
	{
		// Stays true, keeping the big map open, until the back button fires. L1 or cross is turned
		// into a click on that button.
		bool ret = true;

		// L1か×ボタンで戻る
		if (GamePadController.PUSH_L1_ONE() ||
			GamePadController.PUSH_CROSS_ONE())
		{
			UIManager.RequestBtnClick(UI_GetBigmapBackBtn());
		}

		UIManager ui_mng = UIManager.Instance;
		eButtonUniqueType button_unique =
			(eButtonUniqueType)ui_mng.GetButtonEvent(eButtonActionType.Unique);
		switch (button_unique)
		{
			case eButtonUniqueType.Menu_Back:
				ret = false;
				Bigmap_SetActive(false);
				UI_RequestShowProc(true);
				break;
		}

		return ret;
	}

	/// <summary>CanvasRole)編成)</summary>
	private GameObject m_party_obj = null;
	/// <summary>編成UI)</summary>
	private PartyUIController m_party_ctrl = null;
	/// <summary>フラグ)編成)処理中)</summary>
	private bool m_party_proc = false;

	/// <summary>
	/// @fn		void Party_Initialize()
	/// @brief	編成 初期化
	/// </summary>
	private void PartyEdit_Initialize()
	{
		// Clears the references and the busy flag; TurnMain checks the flag.
		m_party_obj = null;
		m_party_ctrl = null;
		m_party_proc = false;
	}

	/// <summary>
	/// @fn		GameObject Party_GetPrefab()
	/// @brief	編成 プレハブ取得
	/// </summary>
	public GameObject PartyEdit_GetPrefab() { return CacheManager.Instance.GetPrefabCanvas(CacheManager.ePrefabCanvas.Party); }

	/// <summary>
	/// @fn		void Party_SetEnable(int _temp_kind)
	/// @param	_temp_kind	（メニュー上の）表示用途
	/// @brief	編成 有効化
	/// </summary>
	public void PartyEdit_SetEnable(int _temp_kind = -1)
	{
		// The party screen is created from the cached prefab on first use. is_initialize tells the
		// controller whether it was just built. Its end callback clears m_party_proc, which
		// returns the field to TurnMain's normal flow.
		m_party_proc = true;
		bool is_initialize = false;
		if (m_party_obj == null)
		{
			m_party_obj = GameObject.Instantiate(PartyEdit_GetPrefab());
			is_initialize = true;
		}
		if (m_party_ctrl == null)
		{
			m_party_ctrl = m_party_obj.GetComponent<PartyUIController>();
			is_initialize = true;
		}
		m_party_ctrl.Initialize(
									  _temp_kind
									, is_initialize
									, true
                                    , null
									, delegate { m_party_proc = false; }
									, false
									);

		// Map UI is hidden only when the screen was newly built, so re-enabling it doesn't start
		// another hide.
		if (is_initialize) { UI_RequestHideProc(); }
    }

    /// <summary>
    /// @fn		bool Party_MainProc()
    /// @return	編成画面 処理中/ES
    /// @brief	編成 メイン処理
    /// </summary>
    public bool PartyEdit_MainProc()
	{
		// Drives the controller if present and reports whether the screen is still busy.
		if (m_party_ctrl != null) { m_party_ctrl.MainProc(); }
		return m_party_proc;
	}

	/// <summary>
	/// @fn		bool Party_Destroy()
	/// @brief	編成 削除
	/// </summary>
	public void PartyEdit_Destroy()
	{
		// The controller is asked to destroy itself, then the object is destroyed immediately, the
		// fields reset and the map UI shown without a fade.
		if (m_party_ctrl != null) { m_party_ctrl.RequestDestroy(); }
		if (m_party_obj  != null) { GameObject.DestroyImmediate(m_party_obj); }

		PartyEdit_Initialize();

		UI_RequestShowProc(false);
	}

	/// <summary>
	/// @fn		bool Party_CheckProc()
	/// @return	編成画面 処理中/ES
	/// @brief	編成中か
	/// </summary>
	public bool PartyEdit_CheckProc() { return m_party_proc; }

	/// <summary>前回の足音を出した時間)</summary>
	private float m_movement_se_prev_time = -1.0f;
	/// <summary>フラグ)歩行音・ダッシュ歩行音が有効)</summary>
	private bool m_movement_step_se_enable = false;

	/// <summary>
	/// 初期化
	/// </summary>
	private void Movement_Initialize()
	{
		// prev_time -1 makes the first step sound play at once, because Movement_SeProc only
		// checks the interval when prev_time is positive.
		m_movement_se_prev_time = -1.0f;
		m_movement_step_se_enable = true;
	}

	/// <summary>主人公移動用UI)制御クラス)</summary>
	PadController m_pad = null;

	/// <summary>
	/// 移動UIの生成
	/// </summary>
	private void Movement_CreateUI()
	{
		// The pad is created under the map UI group, so hiding or fading that group also affects
		// the pad.
		m_pad = GameObject.Instantiate(SelfData.PadPrefab, m_map_ui_group.gameObject.transform).GetComponent<PadController>();
	}

	/// <summary>
	/// 移動UIの削除
	/// </summary>
	private void Movement_ReleaseUI()
	{
		if(m_pad != null)
		{
			// Destroyed immediately and the reference cleared, so the pad checks elsewhere see
			// null right away.
			DestroyImmediate(m_pad.gameObject, true);
			m_pad = null;
		}
	}

	/// <summary>
	/// 主人公の移動
	/// </summary>
	/// <param name="_front_check">前を調べていいかチェック</param>
	private void Movement_PlayerMove(bool _front_check)
	{
		// dir ends as the direction given to the character manager and decides whether a step
		// sound plays. dash_require is set to true below, so the gamepad branch runs whenever
		// input is allowed.
		Vector2 dir = Vector2.zero;
		bool dash_require = false;
		bool dash_flag = false;

		// ゲームパッドの方向入力の取得
		dash_require = true;

		// モバイルパッドの方向出力取得
		SaveDataManager saveMng = SaveDataManager.Instance;
		// On-screen pad input is used only when input kind 0 is selected and the pad exists;
		// otherwise the touch path further down runs.
		bool pad_able = saveMng.Sys_CheckInputKind(0);
		if (pad_able && m_pad == null) { pad_able = false; }
		if (dash_require || pad_able)
		{
			// Input is accepted only after the map's start event has been queued and while no fade
			// is running.
			bool input_flag = CheckMapFirstEventEnd();
			if (input_flag) { input_flag = !FadeManager.Instance.CheckNowFadeProc(); }
			if (dash_require && input_flag)
			{
				// 上下操作
				// 上
				float horizontal_lever = 0.0f;
				float vertical_lever = 0.0f;

				// Up wins over down and right over left. The run check compares the larger axis
				// value with 0.5: horizontal 0.7 with vertical 0.2 runs, 0.4 and 0.3 walks.
				if (GamePadController.PRESS_UP())
				{
					dir.y = 1.0f;
					vertical_lever = GamePadController.AXIS_UP();
				}
				// 下
				else if (GamePadController.PRESS_DOWN())
				{
					dir.y = -1.0f;
					vertical_lever = GamePadController.AXIS_DOWN();
				}

				// 左右操作
				// 右
				if (GamePadController.PRESS_RIGHT())
				{
					dir.x = 1.0f;
					horizontal_lever = GamePadController.AXIS_RIGHT();
				}
				// 左
				else if (GamePadController.PRESS_LEFT())
				{
					dir.x = -1.0f;
					horizontal_lever = GamePadController.AXIS_LEFT();
				}

				// どちらかの方向の入力があれば
				if (horizontal_lever > 0.0f ||
					vertical_lever > 0.0f)
				{
					// 入力具合だけでダッシュするか
					dash_flag = (0.5f <= Mathf.Max(horizontal_lever, vertical_lever));
				}
			}
			if (pad_able)
			{
				m_pad.MainProc();
				Vector2 lever_vec = m_pad.GetLeverVector();
				bool pad_dash = m_pad.GetDash();

				// The pad lever only fills axes the gamepad left at zero. Dash is on if either
				// source asks for it.
				dir.x = (dir.x != 0) ? dir.x : lever_vec.x;
				dir.y = (dir.y != 0) ? dir.y : lever_vec.y;

				dash_flag = (dash_flag || (pad_dash ? true : false));
			}

			// ゲームパッドの値の更新
			m_chara_ctrl.SetMainPlayerMoveDirection(dir, dash_flag);
		}
		if(!pad_able)
		{
			// Touch control: with touch kind 0 a drag steers toward the finger; otherwise a click
			// toggles between starting and stopping target movement. Dash is set true in both
			// modes.
			MultiTouchManager multiMng =
				MultiTouchManager.Instance;
			bool first_target_move = m_chara_ctrl.GetMainPlayerTargetMoving();
			dash_flag = true;
			if (saveMng.Sys_CheckTouchKind(0))
			{
				// ドラッグ操作
				if (multiMng.CheckTouch(eTouch.Began))
				{
					// On touch start the initial touch point is converted to world space; while
					// held, the current point is used.
					m_chara_ctrl.SetMainPlayerTargetMoving(
						Camera.main.ScreenToWorldPoint(
							multiMng.GetInitPositon(multiMng.GetUseTouchID())
							)
						);
				}
				else if (multiMng.CheckTouch(eTouch.Touch))
				{
					m_chara_ctrl.SetMainPlayerTargetMoving(
						Camera.main.ScreenToWorldPoint(
							multiMng.GetPositon(multiMng.GetUseTouchID())
							)
						);
				}
				else if (
					multiMng.CheckTouch(eTouch.Touch_Stop)
					)
				{

				}
				else
				{
					// 目標地点への移動を停止する
					if (first_target_move)
					{
						m_chara_ctrl.StopMainPlayerTargetMoving();
					}
				}
			}
			else
			{
				// クリック操作
				if (multiMng.CheckTouch(eTouch.Click))
				{
					// A click stops target movement if the player was moving, otherwise it starts
					// moving toward the click.
					if (first_target_move)
					{
						m_chara_ctrl.StopMainPlayerTargetMoving();
					}
					else
					{
						m_chara_ctrl.SetMainPlayerTargetMoving(
						Camera.main.ScreenToWorldPoint(
								multiMng.GetPositon(multiMng.GetUseTouchID())
							)
						);
					}
				}
			}

			// dir is only read by the sound check below. Setting it while target movement was
			// active makes step sounds play during touch movement.
			if (first_target_move) { dir = Vector2.up; }
		}


		// 入力の再設定
		m_chara_ctrl.MainPlayer_SetFrontCheck(_front_check);

		// 移動SEの再生
		if (m_movement_step_se_enable && dir != Vector2.zero)
		{
			// Step sounds play only when the map type allows them (set by Load_MapData) and some
			// direction is active.
			Movement_SeProc(dash_flag);
		}
	}

	/// <summary>
	/// 主人公歩行、ダッシュ歩行時のSE再生処理)定期)
	/// </summary>
	/// <param name="_now_dash">ダッシュ状態</param>
	private void Movement_SeProc(bool _now_dash)
	{
		// Running steps repeat every 0.3 s and walking every 0.7 s. Example: walking with the last
		// step at 2.0 s plays again at 2.7 s or later.
		if (m_movement_se_prev_time > 0.0f)
		{
			float now_time = Time.time;

			// 通常歩行かダッシュかで判断
			float play_time = (_now_dash) ?
				0.3f :
				0.7f;

			// 条件を満たしていなければ処理しない
			if (now_time - m_movement_se_prev_time < play_time) { return; }
		}

		// SE再生
		AudioManager.Instance.SE_Play(
			AudioName.GetSeFileName((_now_dash) ? 10 : 9)
		);
		// The time of the last played step is stored for the interval check.
		m_movement_se_prev_time = Time.time;
	}

	/// <summary>ゲームオブジェクト)セーブUI)</summary>
	private GameObject m_save_ui = null;
	/// <summary>コントローラークラス)セーブUI)</summary>
	private SaveUIController m_save_ctrl = null;

	/// <summary>フラグ)セーブ処理中)</summary>
	private bool m_save_proc = false;
	/// <summary>フラグ)セーブ中タイトルへ帰還予約)</summary>
	private bool m_save_title_bacl = false;

	/// <summary>
	/// セーブの状態を初期化
	/// </summary>
	private void Save_Initialize()
	{
		// Clears the save screen references and both flags; m_save_proc is what TurnMain checks.
		m_save_ui = null;
		m_save_ctrl = null;
		m_save_proc = false;
		m_save_title_bacl = false;
	}

	/// <summary>
	/// セーブUIのPrefabの取得
	/// </summary>
	public GameObject Save_GetPrefab()
	{
		return CacheManager.Instance.GetPrefabCanvas(
					CacheManager.ePrefabCanvas.Save
				);
	}

	/// <summary>
	/// セーブ画面表示中かをチェック
	/// </summary>
	/// <returns>true=>セーブ画面表示中 false=>セーブ画面なし</returns>
	public bool Save_CheckProc() { return m_save_proc; }

	/// <summary>
	/// セーブUIのセットアップ
	/// </summary>
	/// <param name="_back_btn_kind">戻るボタンのタイプ</param>
	public void Save_SetEnable(int _back_btn_kind)
	{
		// フラグチェック
		m_save_proc = true;
		// A new session clears any earlier title return.
		m_save_title_bacl = false;

		bool is_initialize = false;
		if (m_save_ui == null)
		{
			m_save_ui = GameObject.Instantiate(Save_GetPrefab());
			is_initialize = true;
		}
		if (m_save_ctrl == null)
		{
			m_save_ctrl =
				m_save_ui.GetComponent<SaveUIController>();
			is_initialize = true;
		}

		if (m_save_ctrl != null)
		{
			// When the screen ends with back kind 2, the scene returns to the title and
			// m_save_proc stays true. The field therefore never resumes; any other kind clears the
			// flag.
			m_save_ctrl.Initialize(
				false,
				_back_btn_kind,
				delegate
				{
					// タイトルに戻る
					if(_back_btn_kind == 2)
					{
						m_save_title_bacl = true;
						RequestChangeTitleScene();
					}
					else
					{
						m_save_proc = false;
					}
				}
			);
		}

		if(is_initialize) { UI_RequestHideProc(); }
    }

	/// <summary>
	/// セーブの処理
	/// </summary>
	/// <returns>
	/// true=>処理中
	/// false=>処理終了
	/// </returns>
	public bool Save_MainProc()
    {
		// After a title return has been requested the controller is no longer driven, but the busy
		// flag is still reported.
		if (m_save_ctrl != null && !m_save_title_bacl)
		{
			m_save_ctrl.MainProc();
		}

		return m_save_proc;
	}

	/// <summary>
	/// オブジェクトの破棄
	/// </summary>
	public void Save_Destroy()
	{
		if (m_save_ctrl != null) { m_save_ctrl.RequestDestroy(); }
		// The controller is asked to destroy itself, then the object is destroyed immediately.
		// Fields are reset and the map UI shown without a fade.
		if (m_save_ui != null) { GameObject.DestroyImmediate(m_save_ui); }

		// クラスの初期化
		Save_Initialize();

		UI_RequestShowProc(false);
	}

	/// <summary>
	/// セーブ画面後方黒背景透明度の調整
	/// </summary>
	/// <param name="_alpha">アルファ値(0.0f~1.0f)</param>
	public void Save_SetBackHideFilterAlhpa(float _alpha)
	{
		if (m_save_ctrl != null)
		{
			// Does nothing when no save screen exists.
			m_save_ctrl.SetBackHideFilterAlhpa(_alpha);
		}
	}

	/// <summary>フラグ)ステータス表示処理中)</summary>
	private bool m_shop_st_proc = false;
	/// <summary>フラグ)ステータス表示設定)初回表示か)</summary>
	private bool m_shop_st_first = false;
	/// <summary>状態保持用)種類)</summary>
	private int m_shop_st_temp_kind = -1;
	/// <summary>状態保持用)所持装備インデックス)</summary>
	private int m_shop_st_temp_save_index = -1;
	/// <summary>状態保持用)装備リストインデックス)</summary>
	private int m_shop_st_temp_data_index = -1;

	/// <summary>GameObject Path)エリア)タイトル)</summary>
	private const string SHOP_ST_TITLE_PATH					= "window/title";
	/// <summary>GameObject Path)エリア)装備不可)</summary>
	private const string SHOP_ST_NON_EQU_TEXT_PATH			= "window/non_equ_text";
	/// <summary>GameObject Path)エリア)スクロールするエリア)</summary>
	private const string SHOP_ST_SCROLL_PATH				= "window/scroll_view/content/text";
	/// <summary>GameObject Path)エリア)エントリー中のキャラ描画エリア)</summary>
	private const string SHOP_ST_SPACE_PATH					= "window/space";
	/// <summary>GameObject Path)エリア)エントリー中のキャラ描画エリア)上コントロール名</summary>
	private const string SHOP_ST_SPACE_TOP_PATH				= "space_";
	/// <summary>GameObject Path)エリア)エントリー中のキャラ描画エリア)アイコン=>キャラクター</summary>
	private const string SHOP_ST_SPACE_ICON_CHARA_PATH		= "icon/chara";
	/// <summary>GameObject Path)エリア)エントリー中のキャラ描画エリア)ステータス数値=>Prev</summary>
	private const string SHOP_ST_SPACE_PREV_PATH			= "prev";
	/// <summary>GameObject Path)エリア)エントリー中のキャラ描画エリア)ステータス数値=>Next</summary>
	private const string SHOP_ST_SPACE_NEXT_PATH			= "next";

	/// <summary>Ver)初期化)</summary>
	private void Shop_Status_Initialize()
	{
		// m_shop_st_first true makes the next Shop_Status_SetActive(true) show or hide each slot
		// and set each character icon. The -1 values force the first call past the early return.
		m_shop_st_proc			= false;
		m_shop_st_first			= true;
		m_shop_st_temp_kind		= -1;
		m_shop_st_temp_save_index = -1;
		m_shop_st_temp_data_index = -1;
	}

	/// <summary>Ver)メインフロー)</summary>
	private void Shop_Status_MainProc()
	{
		// ×ボタンで戻る
		if (GamePadController.PUSH_CROSS_ONE())
		{
			// Cross is turned into a click on the shop's back button, which closes this window.
			UIManager.RequestBtnClick(Shop_GetBackBtn());
		}

		UIManager ui_mng = UIManager.Instance;
		eButtonUniqueType button_unique =
			(eButtonUniqueType)ui_mng.GetButtonEvent(eButtonActionType.Unique);
		switch (button_unique)
		{
			case eButtonUniqueType.Menu_Back:
				Shop_Status_SetActive(false);
				break;
		}
	}

	/// <summary>Ver)表示処理切替)</summary>
	/// <param name="_active">切替値</param>
	private void Shop_Status_SetActive(bool _active)
	{
		m_shop_st_proc = _active;
		m_shopStatusObject.SetActive(_active);
		// Returns early when the kind, saved item and list entry are the same as last time, so the
		// window isn't rebuilt.
		if (!_active) { return; }

		// 再度表示してもKindが代わらず、内容もかわらなければ早期リターン
		if (m_shop_st_temp_kind == m_shop_list_item_kind &&
			m_shop_st_temp_save_index == m_shop_sel_save_index &&
			m_shop_st_temp_data_index == m_shop_sel_data_index) { return; }

		// タイトル文字列の決定
		string str = string.Empty;
		// The title changes only when the item kind changes, using weapon, armor or ring text.
		if (m_shop_st_temp_kind != m_shop_list_item_kind)
		{
			switch (m_shop_list_item_kind)
			{
				case (int)eItemKind.Weapon:
				{
					str = LocaleTextNames.GetLocaleText(11);
					break;
				}
				case (int)eItemKind.Guard:
				{
					str = LocaleTextNames.GetLocaleText(12);
					break;
				}
				case (int)eItemKind.Infare:
				{
					str = LocaleTextNames.GetLocaleText(8);
					break;
				}
			}
			m_shopStatusObject.transform.Find(SHOP_ST_TITLE_PATH).
				gameObject.GetComponent<Text>().text = str;
		}
		m_shop_st_temp_kind = m_shop_list_item_kind;
		m_shop_st_temp_save_index = m_shop_sel_save_index;
		m_shop_st_temp_data_index = m_shop_sel_data_index;

		LoadDataManager load =
			LoadDataManager.Instance;

		// 装備の説明テキスト
		str = string.Empty;
		if (m_shop_sel_data_index != -1)
		{
			// The description comes from the equipment table with %r replaced by line breaks. With
			// no selection the text is empty.
			str = load.m_equip_s[m_shop_st_temp_kind][m_shop_sel_data_index][(int)eEquipItem.Text].
					Replace("%r", "\n");
		}
		ItemUIDataView.SetScrollText_ScrollHideTextMinimum(
			m_shopStatusObject,
			SHOP_ST_SCROLL_PATH,
			str
		);

		SaveDataManager save = SaveDataManager.Instance;
		CacheManager cache = CacheManager.Instance;


		// キャラのエントリー数だけまわす
		Transform base_space = m_shopStatusObject.transform.Find(SHOP_ST_SPACE_PATH);
		Transform temp_space;
		Text tmp_text;

		// 各キャラ分の値
		int now_val			= 0;
		int equ_val			= 0;

		bool check = false;
		bool return_flg		= true;
		// Up to ten character slots are handled; slot i is the child named space_ plus i + 1.
		for (int i = 0; i < 10; i++)
		{

			// 初期化用 オブジェクトを非表示にする
			temp_space = null;

			check = i < m_shop_list_chara_entry_count;

			if(m_shop_st_first)
			{
				temp_space = base_space.Find(SHOP_ST_SPACE_TOP_PATH + (i + 1));
				temp_space.gameObject.SetActive(check);
			}

			if (!check) { continue; }

			// エントリーされているキャラだけ参照可能とする。
			if (!m_shop_st_first) { temp_space = base_space.Find(SHOP_ST_SPACE_TOP_PATH + (i + 1)); }

			// 変更する可能性があるエントリーキャラのステータスを表示するUI)
			int id = save.Chara_GetEntryIDAtIndex(i);
			// Slot visibility and icons are set only on the first build after
			// Shop_Status_Initialize. Later calls just find the slot again.
			if (m_shop_st_first)
			{
				temp_space.Find(SHOP_ST_SPACE_ICON_CHARA_PATH).gameObject.
					GetComponent<Image>().sprite = cache.GetCharaIcon(id);
			}

			// 何かしらのキャラに使用できるか
			check = load.m_equip_user[m_shop_st_temp_kind][m_shop_st_temp_data_index][id];
			// A slot shows only if the equipment table allows this character to equip the item.
			// return_flg stays true while no shown character can.
			temp_space.gameObject.SetActive(check);
			if (!check) { continue; }

			// 一人以上装備可能
			return_flg = false;

			// ステータスの取得
			bool current_equ = m_shop_st_temp_save_index == -1;
			// For each kind the current value and the value with the item are computed. The saved
			// index goes into the argument for that kind (weapon, armor, ring) and -1 into the
			// others; a -1 saved index is passed as a shop item by data index.
			switch (m_shop_list_item_kind)
			{
				case (int)eItemKind.Weapon:
				{
					now_val = save.Chara_GetAttackAtMenu(id);
					equ_val =
						save.Chara_GetAttackAtMenu(
							id,
							true,
							m_shop_st_temp_save_index,
							-1,
							-1,
							current_equ,
							m_shop_st_temp_data_index
						);
					break;
				}
				case (int)eItemKind.Guard:
				{
					now_val = save.Chara_GetGuardAtMenu(id);
					equ_val =
						save.Chara_GetGuardAtMenu(
							id,
							true,
							-1,
							m_shop_st_temp_save_index,
							-1,
							current_equ,
							m_shop_st_temp_data_index
						);
					break;
				}
				case (int)eItemKind.Infare:
				{
					now_val = save.Chara_GetHPAtMenu(id);
					equ_val =
						save.Chara_GetHPAtMenu(
							id,
							true,
							-1,
							-1,
							m_shop_st_temp_save_index,
							current_equ,
							m_shop_st_temp_data_index
						);
					break;
				}
			}

			// 現在の値を設定
			temp_space.Find(SHOP_ST_SPACE_PREV_PATH).gameObject.GetComponent<Text>().text =
				now_val.ToString();

			// 装備後の値を設定
			tmp_text = temp_space.Find(SHOP_ST_SPACE_NEXT_PATH). gameObject.GetComponent<Text>();
			tmp_text.text = equ_val.ToString();
			// The "after" value is coloured up, down or default by comparing it with the current
			// value.
			if (now_val < equ_val)
			{
				// 上昇
				tmp_text.color = ConstantName.GetTextColor_StatusUp();
			}
			else if (now_val > equ_val)
			{
				// 下降
				tmp_text.color = ConstantName.GetTextColor_StatusDown();
			}
			else
			{
				// 同じ
				tmp_text.color = ConstantName.GetTextColor_Default();
			}
		}

		// If nobody can equip the item, the title is hidden and the cannot-equip message shown,
		// and the reverse otherwise. The first-build flag is then cleared.
		m_shopStatusObject.transform.Find(SHOP_ST_TITLE_PATH).
			gameObject.SetActive(return_flg == false);
		m_shopStatusObject.transform.Find(SHOP_ST_NON_EQU_TEXT_PATH).
			gameObject.SetActive(return_flg);

		m_shop_st_first = false;
	}

	/// <summary>購入/売却)ゲームオブジェクト)CanvasRole)</summary>
	[SerializeField]private Canvas m_shopCanvas = null;
	/// <summary>アイコンアニメーション制御)装備選択ボタン)</summary>
	[SerializeField]private ButtonArrowAnimation m_shopArrowAnimList = null;
	/// <summary>アイコンアニメーション制御)所有数選択ボタン)</summary>
	[SerializeField]private ButtonArrowAnimation m_shopArrowAnimCount = null;
	/// <summary>装備購入/売却の決定ボタンアニメーション)</summary>
	[SerializeField]private ButtonItemListControll m_shopCursolAnimList = null;
	/// <summary>GameObject)購入/売却の選択)</summary>
	[SerializeField]private GameObject m_shopChoiseObject = null;
	/// <summary>GameObject)ステータス表示)</summary>
	[SerializeField]private GameObject m_shopStatusObject = null;

	/// <summary>プロシージャ)購入/売却)</summary>
	private bool m_shop_proc = false;
	/// <summary>プロシージャ種類)</summary>
	private int m_shop_proc_kind = -1;
	/// <summary>プロシージャ)対象の商人)インデックス)</summary>
	private int m_shop_data_index = -1;

	/// <summary>true=>購入 / false=>売却</summary>
	private bool m_shop_proc_buy = false;

	// 選択されたデータ
	/// <summary>選択されたデータの選択リスト位置</summary>
	private int m_shop_select_index = -1;
	/// <summary>選択されたデータの所持数</summary>
	private int m_shop_select_have_count = -1;
	/// <summary>数量選択で選択された数量</summary>
	private int m_shop_proc_count = 1;

	/// <summary>フラグ)購入/売却を行ったか)</summary>
	private bool m_shop_used = false;
	/// <summary>フラグ)実際に実績を解除したか)</summary>
	private bool m_shop_achieve_used = false;
	/// <summary>
	/// 選択されたデータのインデックス(セーブデータ上)
	/// 商品の購入なら-1、材料だけ材料ID
	/// </summary>
	private int m_shop_sel_save_index = -1;
	/// <summary>
	/// 選択されたデータのリストの位置(データ上)
	/// </summary>
	private int m_shop_sel_data_index = -1;
	/// <summary>
	/// 選択された商品の値段
	/// </summary>
	private int m_shop_sel_price = -1;

	/// <summary>キーボード用の制御クラス</summary>
	private HardkeyCursolEntry m_shop_hard = null;

	// 購入・売却数の確認・決定ボタンを作る為の一時保管場所
	/// <summary>選択中の桁</summary>
	private int m_shop_count_select_index = 0;
	/// <summary>数量選択状態の最大桁)0=>1の位 1=>10の位 2=>100の位</summary>
	private int m_shop_count_max_digit = 0;

	// 購入・売却内容の確認
	/// <summary>GameObject)商品を購入・売却する場合の確認画面用の親オブジェクト</summary>
	[SerializeField]private GameObject m_shopCheckWindowObject = null;
	/// <summary>
	/// 確認画面に飛ぶ前の処理状態
	/// </summary>
	private int m_shop_check_prev_kind = 0;

	// 確認ウィンドウ用GameObjectのパス
	/// <summary>GameObject Path 確認画面のウインドウ用GameObject名</summary>
	private const string SHOP_CHECK_WINDOW_PATH 		= "window";

	// 購入・売却の数の決定
	/// <summary>数量選択用の親オブジェクト</summary>
	[SerializeField]private GameObject m_shopCountSelectObject = null;

	// 数の決定)パス
	/// <summary>Count)数量選択用のパス</summary>
	private const string SHOP_COUNT_WINDOW_PATH 		= "window";

	// 数量選択のボタンのパス
	/// <summary>Count)桁ボタンルートパス</summary>
	private const string	SHOP_COUNT_ROOT_PATH 	= "window/ButtonSpace/Button_";
	/// <summary>Count)桁選択ボタンパス</summary>
	private const string	SHOP_COUNT_BTN_PATH		= "/Button";
	/// <summary>Count)上昇ボタンパス</summary>
	private const string	SHOP_COUNT_U_BTN_PATH	= "/ArrowSpace/Up";
	/// <summary>Count)下降ボタンパス</summary>
	private const string	SHOP_COUNT_D_BTN_PATH	= "/ArrowSpace/Down";

	// 購入・売却の一覧
	/// <summary>GameObject 購入・売却の処理のGameObject</summary>
	[SerializeField]private GameObject m_shopListObject = null;
	/// <summary>GameObject)装備一覧)ヘッダー部分</summary>
	[SerializeField]private GameObject m_shopHeaderObject = null;

	// 商品のヘッダー部分
	/// <summary>GameObject Path 装備一覧の左へ切り替え用GameObject名</summary>
	private const string	SHOP_TAB_L_BTN_PATH			= "Panel/DataListSpace/ArrowSpace/Left";
	/// <summary>GameObject Path 装備一覧の右へ切り替え用GameObject名</summary>
	private const string	SHOP_TAB_R_BTN_PATH			= "Panel/DataListSpace/ArrowSpace/Right";

	// 戻るボタンのGameObject名
	/// <summary>GameObject Path 戻るボタン用GameObject名</summary>
	private const string	SHOP_BACK_BTN_PATH			= "back_button_space/BackButton";

	/// <summary>
	/// 購入売却SceneのGameObjectからBackButtonを取得
	/// </summary>
	private GameObject Shop_GetBackBtn()
    {
		return m_shopCanvas.gameObject.transform.Find(SHOP_BACK_BTN_PATH).gameObject;
    }

	/// <summary>
	/// 商品一覧の選択で現在参照しているキャラのアイコンを取得するため
	/// </summary>
	private UnityEngine.UI.Image[,]	m_shop_list_chara_icons	= null;

	//======================================================
	// 処理ver
	//======================================================
	/// <summary>カーソル種類)選択)</summary>
	private const int SHOP_CUR_KIND_CHOISE			= 0;
	/// <summary>カーソル種類)一覧確認)</summary>
	private const int SHOP_CUR_KIND_LIST_CONFIRM	= 1;
	/// <summary>カーソル種類)一覧)</summary>
	private const int SHOP_CUR_KIND_LIST			= 2;
	/// <summary>カーソル種類)一覧のウィンドウ)</summary>
	private const int SHOP_CUR_KIND_LIST_WINDOW		= 3;
	/// <summary>カーソル種類)確認)</summary>
	private const int SHOP_CUR_KIND_CHECK			= 4;
	/// <summary>カーソル種類)数量選択)</summary>
	private const int SHOP_CUR_KIND_COUNT			= 5;

	// ボタンの種類
	/// <summary>ボタンKind)選択メニュー</summary>
	private const int SHOP_BTN_KIND_CHOISE			= 0;
	/// <summary>ボタンKind)一覧確認</summary>
	private const int SHOP_BTN_KIND_LIST_CONFIRM	= 1;
	/// <summary>ボタンKind)アイテムリスト</summary>
	private const int SHOP_BTN_KIND_LIST			= 2;
	/// <summary>ボタンKind)一覧のウィンドウ</summary>
	private const int SHOP_BTN_KIND_LIST_WINDOW		= 3;
	/// <summary>ボタンKind)確認</summary>
	private const int SHOP_BTN_KIND_CHECK			= 4;
	/// <summary>ボタンKind)数量選択</summary>
	private const int SHOP_BTN_KIND_COUNT			= 5;

	// Proc中Kind
	/// <summary>Kind)選択メニュー</summary>
	private const int SHOP_PROC_KIND_CHOISE			= 0;
	/// <summary>Kind)アイテムリスト表示/決定</summary>
	private const int SHOP_PROC_KIND_LIST			= 1;
	/// <summary>Kind)数量選択</summary>
	private const int SHOP_PROC_KIND_COUNT_SELECT	= 2;
	/// <summary>Kind)購入/売却確認</summary>
	private const int SHOP_PROC_KIND_CHECK			= 3;

	/// <summary>
	/// 購入・売却プロシージャの初期化
	/// </summary>
	private void Shop_Initialize()
	{
		// The shop starts hidden, with its animations cancelled.
		m_shop_proc = false;

		Shop_SetActive(false);
		Shop_SetAllAnimActive(false);
	}

	/// <summary>
	/// 購入・売却プロシージャの後始末
	/// </summary>
	private void Shop_Remove()
	{
		// Closing the shop shows the map UI without a fade, hides the canvas, stops animations and
		// drops the character icon cache.
		m_shop_proc = false;

		UI_RequestShowProc(false);

		Shop_SetActive(false);
		Shop_SetAllAnimActive(false);

		Shop_List_Remove();

		// オートセーブ判定
		if (m_shop_used)
		{
			bool enable =
				true;
			if (enable)
			{
				SaveDataManager.Instance.Auto_All();
			}
		}

		// If a purchase unlocked an achievement, quests are updated and the map text restarted
		// with the battle flag true. That hides the map name line, so only the quest lines can
		// appear.
		if (m_shop_achieve_used)
		{
			m_shop_achieve_used = false;

			SaveDataManager.Instance.Quest_AllUpdate();
			MapText_RequestProc(
				CacheManager.Instance.m_mapDataIndex, true);
			MenuText_ProcCheck();
		}
	}

	/// <summary>
	/// 購入・売却プロシージャの処理中かチェック
	/// </summary>
	private bool Shop_CheckProc()
    {
		return m_shop_proc;
	}

	/// <summary>
	/// 購入・売却プロシージャDraw設定用
	/// </summary>
	/// <param name="_active">true:有効 / false:無効</param>
	private void Shop_SetActive(bool _active)
	{
		// Both the Canvas and its object are toggled.
		m_shopCanvas.enabled = _active;
		m_shopCanvas.gameObject.SetActive(_active);
	}

	/// <summary>
	/// 購入・売却プロシージャアニメーションの有効無効切替
	/// </summary>
	/// <param name="_active">true:有効 / false:無効</param>
	private void Shop_SetAllAnimActive(bool _active)
	{
		// Each animation is cancelled when the shop is inactive. On deactivation every list icon
		// animation also has its images and component turned off; activation only lifts the
		// cancels.
		m_shopArrowAnimList.SetProcCancelActive(!_active);
		m_shopArrowAnimCount.SetProcCancelActive(!_active);
		m_shopCursolAnimList.RequestChildAnimationCancel(!_active);

		if (_active) { return; }

		int i;
		int length;
		Shop_IconAnimCtrl[] anim_ctrl =
			m_shopListObject.transform.Find(SHOP_LIST_VIEW_PATH).
				gameObject.GetComponentsInChildren<Shop_IconAnimCtrl>();
		if (anim_ctrl != null)
		{
			length = anim_ctrl.Length;
			for (i = 0; i < length; i++)
			{
				anim_ctrl[i].SetImageActive(_active, _active);
				anim_ctrl[i].enabled = _active;
			}
		}
	}

	/// <summary>
	/// 購入・売却プロシージャの呼び出しリクエスト
	/// </summary>
	/// <param name="_index">商人のインデックス</param>
	public void Shop_RequestProcStart(int _index)
	{
		// The keyboard cursor helper is fetched once and reinitialised for every shop visit.
		if (m_shop_hard == null)
		{
			m_shop_hard =
				m_shopCanvas.gameObject.GetComponent<HardkeyCursolEntry>();
		}
		m_shop_hard.Initialize();

		m_shop_proc = true;
		m_shop_used = false;

		m_shop_achieve_used = false;

		m_shop_data_index = _index;

		CharacterManager.Instance.Player_Stop();

		Shop_SetActive(true);

		UI_RequestHideProc();

		// 初期化
		m_shop_proc_kind = -1;
		// m_shop_proc_kind is set to -1 first, so the choice screen sees a previous kind of -1.
		// The first step runs in the same frame.
		Shop_RequestProcChange(SHOP_PROC_KIND_CHOISE);
		Shop_MainProc();
	}

	/// <summary>
	/// プロセス変更リクエスト
	/// </summary>
	/// <param name="_kind">トップ画面種類</param>
	private void Shop_RequestProcChange(int _kind)
	{
		// The previous kind is handed to the initialiser, which decides what to rebuild. The list
		// is rebuilt only when coming from the choice screen, and the count resets only when
		// coming from the list.
		int prev_kind = m_shop_proc_kind;

		m_shop_proc_kind = _kind;
		switch (m_shop_proc_kind)
		{
			case SHOP_PROC_KIND_CHOISE:		{ Shop_Choise_Initialize();				break; }
			case SHOP_PROC_KIND_LIST:		{ Shop_List_Initialize(prev_kind);		break; }
			case SHOP_PROC_KIND_COUNT_SELECT:{ Shop_Count_Initialize(prev_kind);	break; }
			case SHOP_PROC_KIND_CHECK:		{ Shop_Check_Initialize(prev_kind);		break; }
		}
	}

	/// <summary>
	/// 購入・売却プロシージャメインフロー
	/// </summary>
	private void Shop_MainProc()
	{
		// Runs from Update before the turn state machine, so shop input is handled before
		// TurnMain, which returns early while the shop is open.
		if (!m_shop_proc) { return; }
		switch (m_shop_proc_kind)
		{
			case SHOP_PROC_KIND_CHOISE:		{ Shop_Choise_Proc(); break; }
			case SHOP_PROC_KIND_LIST:		{ Shop_List_Proc(); break; }
			case SHOP_PROC_KIND_COUNT_SELECT:	{ Shop_Count_Proc(); break; }
			case SHOP_PROC_KIND_CHECK:		{ Shop_Check_Proc();	break; }
		}
	}

	/// <summary>
	/// 購入・売却時の所持金表記を更新
	/// </summary>
	private void Shop_UpdateHaveMoney()
	{
		SaveDataManager save =
			SaveDataManager.Instance;

		// The gold text is found by tag, so it must be active when this runs.
		GameObject.FindGameObjectWithTag("Map/Shop/HaveMoneyText").
			GetComponent<UnityEngine.UI.Text>().text = save.User_GetGoldString();
	}

	/// <summary>
	/// 商品名を取得
	/// 商品アイテムの商品名を取得
	/// </summary>
	/// <param name="_index">商品アイテムのインデックス</param>
	/// <param name="_kind">商品の種類</param>
	/// <returns>商品名</returns>
	private string Shop_GetItemName(int _index, int _kind)
	{
		LoadDataManager load =
			LoadDataManager.Instance;
		SaveDataManager save =
			SaveDataManager.Instance;

		// Buying reads the name from master data by index; selling reads it from the player's
		// items by kind and index.
		if (m_shop_proc_buy)
		{
			return load.Item_GetName(_index);
		}
		else
		{
			return save.Item_GetName(_kind, _index);
		}
	}

	/// <summary>
	/// 商品の価値　値段を取得
	/// </summary>
	/// <param name="_id">装備アイテムのID</param>
	/// <returns>値段)int)</returns>
	private int Shop_GetPriceValue(int _id)
	{
		LoadDataManager load =
			LoadDataManager.Instance;

		if (m_shop_proc_buy)
		{
			return load.Item_GetBuyPrice(_id);
		}
		else
		{
			// 売却価格
			return load.Item_GetSellPrice(_id);
		}
	}

	/// <summary>
	/// 数量選択の最大値を取得
	/// </summary>
	/// <returns>最大数量</returns>
	private int Shop_GetCountSelectMaxValue()
	{
		LoadDataManager load =
			LoadDataManager.Instance;

		if (m_shop_proc_buy)
		{
			// For materials (kind 4) the list index is 300 above the material ID, as the purchase
			// code also shows. The buy limit is the material's cap minus what is owned: cap 99
			// with 40 owned allows 59.
			int id = m_shop_select_index-300;
			return
				load.Material_GetLimitCount(id) -
				m_shop_select_have_count;
		}
		else
		{
			return m_shop_select_have_count;
		}
	}

	/// <summary>
	/// CheckWindowの初期化
	/// </summary>
	private void Shop_Check_Initialize(int _prev_kind)
	{
		// 前回の状態を取っておき、戻る時の処理復帰指定に利用する
		m_shop_check_prev_kind = _prev_kind;

		// 確認Windowの作成
		m_shopCheckWindowObject.SetActive(true);

		//===========================================
		// Template View (確認ウィンドウ)
		//===========================================
		// 商品名と装備の統計
		ItemUIDataView.SetViewData(
			false,
			m_shopCheckWindowObject.transform.Find("window").gameObject,
			m_shop_list_item_kind,
			(int)eItemListViewType.CountCancel,
			m_shop_sel_save_index,
			m_shop_sel_data_index,
			1
		);

		// 本当に購入・売却を行うかどうかの確認文
		int id_val;
		string str;
		// For materials the question text includes the chosen quantity; other kinds use a fixed
		// buy or sell question.
		if (m_shop_list_item_kind == 4)
		{
			id_val = m_shop_proc_buy ? 424 : 425; // Buy時 or Sell時
			str = LocaleTextNames.GetLocaleText(id_val).Replace(
					"【数値】",
					m_shop_proc_count.ToString()
				);
		}
		else
		{
			id_val = m_shop_proc_buy ? 284 : 287; // Buy時 or Sell時
			str = LocaleTextNames.GetLocaleText(id_val);
		}
		// Price is quantity times unit price with thousands separators: 3 at 1200 gives 3,600.
		GameObject.FindGameObjectWithTag(
			"Map/Shop/Check/QuestionText").GetComponent<
			UnityEngine.UI.Text>().text = str;

		// 金額の表記
		GameObject.FindGameObjectWithTag(
			"Map/Shop/Check/PriceValue").GetComponent<
			UnityEngine.UI.Text>().text =
			LocaleTextNames.GetLocaleText(89).Replace(
				"【金額】",
				Util.ConvertSeparator_1000(
					m_shop_proc_count * m_shop_sel_price
				)
			);

		// ボタンの表記
		id_val = m_shop_proc_buy ? 285 : 286;
		GameObject.FindGameObjectWithTag(
			"Map/Shop/Check/ConfirmButton").GetComponent<
			UnityEngine.UI.Text>().text =
			LocaleTextNames.GetLocaleText(id_val);

		// キーボード用処理の設定
		m_shop_hard.StartCursor(4);
	}

	/// <summary>
	/// CheckWindowのメイン処理
	/// </summary>
	private void Shop_Check_Proc()
	{
		// 疑似的にボタン入力を行う
		if (GamePadController.PUSH_CROSS_ONE())
		{
			UIManager.RequestBtnClick(Shop_GetBackBtn());
		}

		// キーボード用処理を行う
		m_shop_hard.RequestProc(
			SHOP_CUR_KIND_CHECK,
			SHOP_BTN_KIND_CHECK);

		// Back returns to the screen the window came from; the initialiser restores that screen's
		// state.
		UIManager ui_mng = UIManager.Instance;
		eButtonUniqueType button_unique =
			(eButtonUniqueType)ui_mng.GetButtonEvent(eButtonActionType.Unique);
		switch (button_unique)
		{
			case eButtonUniqueType.Menu_Back:
				// 変更したカーソル位置も元に戻す必要があるので一括で実行
				Shop_RequestProcChange(m_shop_check_prev_kind);
				break;

			// Gold and items are changed, the money text refreshed, the list refreshed in place or
			// rebuilt, and the flow returns to the list. m_shop_used makes Shop_Remove auto-save.
			case eButtonUniqueType.Menu_Common_Yse:
				// オートセーブフラグ
				m_shop_used = true;

				// 値段情報
				int price = m_shop_proc_count * m_shop_sel_price;

				// 購入/売却
				SaveDataManager save = SaveDataManager.Instance;
				if (m_shop_proc_buy)
				{
					// 購入
					// お金は減る
					int data_id = m_shop_select_index;

					// 達成率の更新
					bool temp =
						save.Achieve_UpdateBitOn(1, data_id);
					// Once an achievement update returns true in this visit, the flag stays true.
					if (!m_shop_achieve_used)
					{
						m_shop_achieve_used = temp;
					}

					// 材料の場合はインデックスから材料IDに変換する
					if (m_shop_list_item_kind == 4)
					{
						// Materials are stored by ID, so the 300 list offset is removed before
						// adding the item.
						data_id -= 300;
					}

					// お金を減らす
					save.User_AddGold(price * -1);

					// アイテムの追加
					save.Item_NewAdd(m_shop_list_item_kind, data_id, m_shop_proc_count);

				}
				else
				{
					// 売却
					// お金は増える
					save.User_AddGold(price);

					// 売った分は没収
					save.Item_Release(m_shop_list_item_kind, m_shop_select_index, m_shop_proc_count);
				}

				// 現在の金額の表記
				Shop_UpdateHaveMoney();

				// リストの再生成
				bool active = m_shopListObject.activeInHierarchy;
				// The list object is enabled while it is refreshed so tag lookups find its
				// children, then restored to its earlier state below.
				if (!active)
				{
					m_shopListObject.SetActive(true);
				}

				//===========================================
				// Template View (購入/売却確定)
				//===========================================
				if(m_shop_proc_buy)
				{
					// 商品一覧の画像更新
					Shop_List_SetViewData(
						m_shop_list_item_kind,
						m_shop_select_index,
						false,
						m_shop_list_length);
					if (m_shop_list_item_kind == 4)
					{
						GameObject.FindGameObjectWithTag("Map/Shop/List/List/Content").GetComponent<ItemScrollList>().SetNodeReSetting(m_shop_select_index);
					}
				}
				else if (m_shop_list_item_kind == 4 &&
					save.m_material_sh[m_shop_select_index,0] > 0)
				{
					// When a sold material is still owned, the node and the view are refreshed in
					// place. Other sales rebuild the whole list on the current tab.
					GameObject.FindGameObjectWithTag("Map/Shop/List/List/Content").GetComponent<ItemScrollList>().SetNodeReSetting(m_shop_select_index);
					// 商品一覧の画像更新
					Shop_List_SetViewData(
						m_shop_list_item_kind,
						m_shop_select_index,
						false,
						m_shop_list_length);
				}
				else
				{
					// 商品一覧の再生成
					Shop_List_Create(
						m_shop_list_tab_count,
						true
					);
				}

				// The list object's earlier active state is restored.
				if (!active)
				{
					m_shopListObject.SetActive(false);
				}

				Shop_RequestProcChange(SHOP_PROC_KIND_LIST);
				break;
		}
	}

	/// <summary>
	/// Choiseの初期化
	/// </summary>
	private void Shop_Choise_Initialize()
	{
		// 他のオブジェクトは非表示にしておく
		m_shopListObject.SetActive(false);
		// The choice screen hides every other panel, including the status window.
		m_shopCountSelectObject.SetActive(false);
		m_shopCheckWindowObject.SetActive(false);
		m_shopHeaderObject.SetActive(false);
		m_shopStatusObject.SetActive(false);

		// 自分は表示
		m_shopChoiseObject.SetActive(true);

		// キーボード用処理の設定
		m_shop_hard.StartCursor(SHOP_CUR_KIND_CHOISE);
	}

	/// <summary>
	/// Choiseのメイン処理
	/// </summary>
	private void Shop_Choise_Proc()
	{
		// 疑似的にボタン入力を行う
		if (GamePadController.PUSH_CROSS_ONE())
		{
			UIManager.RequestBtnClick(Shop_GetBackBtn());
		}

		// キーボード用処理の処理を行う
		m_shop_hard.RequestProc(
			SHOP_CUR_KIND_CHOISE,
			SHOP_BTN_KIND_CHOISE);

		UIManager ui_mng = UIManager.Instance;
		switch ((eButtonUniqueType)ui_mng.GetButtonEvent(eButtonActionType.Unique))
		{
			// Buying and selling share the list screen; m_shop_proc_buy decides which data it
			// shows.
			case eButtonUniqueType.Shop_Buy:
				// 商品の購入
				m_shop_proc_buy = true;
				Shop_RequestProcChange(SHOP_PROC_KIND_LIST);
				break;

			case eButtonUniqueType.Shop_Sell:
				// 装備の売却
				m_shop_proc_buy = false;
				Shop_RequestProcChange(SHOP_PROC_KIND_LIST);
				break;

			// Back on the choice screen closes the whole shop.
			case eButtonUniqueType.Menu_Back:
				// 終了
				Shop_Remove();
				break;
		}
	}

	/// <summary>
	/// CountSelectの初期化
	/// </summary>
	private void Shop_Count_Initialize(int _prev_kind)
	{
		LoadDataManager load = LoadDataManager.Instance;
		SaveDataManager save = SaveDataManager.Instance;

		// 他のオブジェクトは非表示にしておく
		m_shopListObject.SetActive(false);
		m_shopCheckWindowObject.SetActive(false);

		// 自分は表示
		m_shopCountSelectObject.SetActive(true);
		// The count arrows animate whenever this window is shown. The text, view and digits are
		// reset only when coming from the list, so returning from the check window keeps the
		// chosen quantity.
		Shop_Count_SetAnimActive(true);

		// 文章の変更
		if (_prev_kind == SHOP_PROC_KIND_LIST)
		{
			// 確認ウィンドウの文章
			int id_val = m_shop_proc_buy ? 280 : 281;
			GameObject.FindGameObjectWithTag(
				"Map/Shop/Count/ConfirmText").GetComponent<
					UnityEngine.UI.Text>().text = LocaleTextNames.GetLocaleText(id_val);

			// 値段に対する文章
			id_val = m_shop_proc_buy ? 86 : 87;
			GameObject.FindGameObjectWithTag(
				"Map/Shop/Count/BandText").GetComponent<
					UnityEngine.UI.Text>().text = LocaleTextNames.GetLocaleText(id_val);

			// 職業と装備一覧の設定
			ItemUIDataView.SetViewData(
				false,
				m_shopCountSelectObject.transform.Find("window").gameObject,
				m_shop_list_item_kind,
				(int)eItemListViewType.Count,
				m_shop_sel_save_index,
				m_shop_sel_data_index,
				1
			);

			// 数の初期化
			Shop_Count_SetDigit(true, 0);

			// キーボード用処理の設定
			m_shop_hard.StartCursor(SHOP_CUR_KIND_COUNT);
		}
	}

	/// <summary>
	/// 数値選択のメイン処理が入っているオブジェクトのアニメーション停止
	/// </summary>
	/// <param name="_active"></param>
	private void Shop_Count_SetAnimActive(bool _active)
	{
		m_shopArrowAnimCount.SetProcCancelActive(!_active);
	}


	/// <summary>
	/// 数の設定
	/// </summary>
	/// <param name="_initialize">初期化かどうか</param>
	/// <param name="_add_count">足される値</param>
	private void Shop_Count_SetDigit(bool _initialize, int _add_count)
	{
		int selMaxVal =
			Shop_GetCountSelectMaxValue();

		// 最初の処理では桁の表示を設定
		if (_initialize)
		{
			// Digit columns fade out when the maximum can't reach them: max 59 hides the hundreds;
			// max 7 hides tens and hundreds. The highest selectable digit index follows.
			GameObject.FindGameObjectWithTag("Map/Shop/Count/DigitArea_3").GetComponent<UnityEngine.CanvasGroup>().alpha = (selMaxVal < 100) ? 0.0f : 1.0f;
			GameObject.FindGameObjectWithTag("Map/Shop/Count/DigitArea_2").GetComponent<UnityEngine.CanvasGroup>().alpha = (selMaxVal < 10) ? 0.0f : 1.0f;

			m_shop_count_max_digit = 2;
			if (selMaxVal < 100) { m_shop_count_max_digit = 1; }
			if (selMaxVal < 10) { m_shop_count_max_digit = 0; }
		}

		// countの決定
		if (m_shop_proc_count == 1 && _add_count < 0)
		{
			// Pressing -1 at 1 wraps to the maximum.
			m_shop_proc_count = selMaxVal;
		}
		else
		{
			// Other changes are clamped to 1..max. Example: count 20 plus 10 with max 25 becomes
			// 25.
			m_shop_proc_count = Mathf.Clamp(m_shop_proc_count + _add_count, 1, selMaxVal);
		}

		// お金計算
		SaveDataManager save = SaveDataManager.Instance;

		int id = m_shop_select_index;
		if (!m_shop_proc_buy)
		{
			// For selling, the price is looked up by the item's ID, not its list index.
			id = save.Item_GetID(m_shop_list_item_kind, m_shop_select_index);
		}
		int value = Shop_GetPriceValue(id);

		if (m_shop_proc_buy)
		{
			int have_gold = save.User_GetGold();
			// When buying, the quantity drops until the total fits the gold. Unit price 100 with
			// 320 gold reduces 5 to 3. Shop_List_NextCheck has already required gold for at least
			// one.
			while (value * m_shop_proc_count > have_gold)
			{
				m_shop_proc_count--;
			}
		}

		GameObject.FindGameObjectWithTag(
			"Map/Shop/Count/PriceText").GetComponent<
			UnityEngine.UI.Text>().text =
			LocaleTextNames.GetLocaleText(89).Replace(
				"【金額】",
				Util.ConvertSeparator_1000(value * m_shop_proc_count)
			);

		// 各桁の値
		int first_val = -1;
		int second_val = -1;
		int third_val = -1;
		// Example: 123 gives units 3, tens 2 and hundreds 1. Tens and hundreds are written only
		// when the maximum reaches them.
		first_val = m_shop_proc_count % 10;
		if (selMaxVal >= 10)
		{
			second_val = (m_shop_proc_count % 100) / 10;
		}
		if (selMaxVal >= 100)
		{
			third_val = m_shop_proc_count / 100;
		}

		if (first_val != -1)
		{
			GameObject.FindGameObjectWithTag(
				"Map/Shop/Count/DigitText_1").
				GetComponent<UnityEngine.UI.Text>().text =
				first_val.ToString();
		}
		if (second_val != -1)
		{
			GameObject.FindGameObjectWithTag(
				"Map/Shop/Count/DigitText_2").
				GetComponent<UnityEngine.UI.Text>().text = 
				second_val.ToString();
		}
		if (third_val != -1)
		{
			GameObject.FindGameObjectWithTag(
				"Map/Shop/Count/DigitText_3").
				GetComponent<UnityEngine.UI.Text>().text =
				third_val.ToString();
		}
	}

	/// <summary>
	/// CountSelectのメイン処理
	/// </summary>
	private void Shop_Count_Proc()
	{
		int add_count = 0;

		// 疑似的にボタン入力を行う
		if (GamePadController.PUSH_CROSS_ONE())
		{
			UIManager.RequestBtnClick(Shop_GetBackBtn());
		}

		// コントローラー操作で方向ボタン入力のおされたものを確認
		int select_change = -1;
		// Right moves to the lower digit and left to the higher, each wrapping. With max digit 2,
		// right from 0 gives 2.
		if (GamePadController.PUSH_RIGHT())
		{
			// 選択されている桁の減少
			select_change = m_shop_count_select_index - 1;
			if (select_change < 0)
			{
				select_change = m_shop_count_max_digit;
			}
		}
		else if (GamePadController.PUSH_LEFT())
		{
			// 選択されている桁の増加
			select_change = m_shop_count_select_index + 1;
			if (select_change > m_shop_count_max_digit)
			{
				select_change = 0;
			}
		}

		if (select_change != -1)
		{
			// 選択状態変更
			m_shop_count_select_index = select_change;
			// The change is sent as a click on that digit's button so the button highlight
			// follows.
			UIManager.RequestBtnClick(
				m_shopCountSelectObject.transform.Find(
					SHOP_COUNT_ROOT_PATH + select_change + SHOP_COUNT_BTN_PATH
				).gameObject
			);
		}


		// Up and down press the selected digit's arrow buttons; those buttons produce the Next or
		// Prev events read below.
		if (GamePadController.PUSH_UP())
		{
			// 選択中の桁の増加

			UIManager.RequestBtnClick(
				m_shopCountSelectObject.transform.Find(
					SHOP_COUNT_ROOT_PATH + m_shop_count_select_index +
					SHOP_COUNT_U_BTN_PATH)
					.gameObject
			);
		}
		if (GamePadController.PUSH_DOWN())
		{
			// 選択中の桁の減少
			UIManager.RequestBtnClick(
				m_shopCountSelectObject.transform.Find(
					SHOP_COUNT_ROOT_PATH + m_shop_count_select_index +
					SHOP_COUNT_D_BTN_PATH)
					.gameObject
			);
		}

		// キーボード用処理の処理を行う
		m_shop_hard.RequestProc(
			SHOP_CUR_KIND_COUNT,
			SHOP_BTN_KIND_COUNT);

		UIManager ui_mng = UIManager.Instance;

		// Each Next/Prev pair adds or removes 1, 10 or 100; yes goes to the check window and back
		// to the list.
		switch ((eButtonUniqueType)ui_mng.GetButtonEvent(eButtonActionType.Unique))
		{
			case eButtonUniqueType.Menu_Common_Yse:
				// 決定
				// 確認用モードに移行
				Shop_Count_SetAnimActive(false);
				Shop_RequestProcChange(SHOP_PROC_KIND_CHECK);
				break;

			case eButtonUniqueType.Menu_Back:
				// 戻る
				Shop_Count_SetAnimActive(false);
				Shop_RequestProcChange(SHOP_PROC_KIND_LIST);
				break;

			case eButtonUniqueType.Menu_Common_Next:
				// + 1
				add_count = 1;
				break;

			case eButtonUniqueType.Menu_Common_Prev:
				// - 1
				add_count = -1;
				break;

			case eButtonUniqueType.Menu_Common_Next_1:
				// + 10
				add_count = 10;
				break;

			case eButtonUniqueType.Menu_Common_Prev_1:
				// - 10
				add_count = -10;
				break;

			case eButtonUniqueType.Menu_Common_Next_2:
				// + 100
				add_count = 100;
				break;

			case eButtonUniqueType.Menu_Common_Prev_2:
				// - 100
				add_count = -100;
				break;
		}

		// 数の更新
		if (add_count != 0)
		{
			// Only non-zero changes recompute the quantity, price and digits.
			Shop_Count_SetDigit(false, add_count);
		}
	}

	/// <summary>
	/// Listの初期化
	/// </summary>
	private void Shop_List_Initialize(int _prev_kind)
	{
		// ステータス画面用
		Shop_Status_Initialize();

		// 他のオブジェクトは非表示にしておく
		m_shopChoiseObject.SetActive(false);
		m_shopCountSelectObject.SetActive(false);
		m_shopCheckWindowObject.SetActive(false);

		// 自分を表示
		m_shopListObject.SetActive(true);
		m_shopHeaderObject.SetActive(true);

		// 所持金の更新
		Shop_UpdateHaveMoney();

		// アニメーションの有効化
		Shop_List_SetAnimActive(true);

		// キャンセル用のメッセージウィンドウ
		if (m_shop_list_window == null)
		{
			// The cancel message window is found by tag once and cached. It must be active the
			// first time the list opens.
			m_shop_list_window = GameObject.FindGameObjectWithTag("Map/Shop/List/Cancel/Space");
		}
		Shop_List_SetCancelWindowActive(false);

		// 文章の変更
		GameObject.FindGameObjectWithTag(
			"Map/Shop/List/Data/Confirm").GetComponent<
				UnityEngine.UI.Text>().text = LocaleTextNames.GetLocaleText(m_shop_proc_buy ? 274 : 275);

		// キャラのアイコンを作成
		if (m_shop_list_chara_icons == null)
		{
			// Character icons are built once per shop visit; Shop_List_Remove clears the cache
			// when the shop closes.
			m_shop_list_chara_entry_count =
				SaveDataManager.Instance.Chara_GetEntryCount(false);

			m_shop_list_chara_icons = new Image[
				10, 2
			];

			ItemUIDataView.EntryCharaIcons(
				m_shopListObject.transform.Find(SHOP_LIST_VIEW_PATH).gameObject,
				m_shop_list_chara_icons,
				m_shop_list_chara_entry_count
			);
		}

		// Choiseから遷移してきたか（開始時はリスト生成）
		if (_prev_kind == SHOP_PROC_KIND_CHOISE)
		{
			// Only when coming from the choice screen is tab 0 selected and the list built.
			// Returning from count or check keeps the current list and selection.
			Shop_List_RequestChangeTab(0, 0, true);

			// 一覧作成。
			Shop_List_Create(0, true);

			// キーボード用処理の設定
			m_shop_hard.StartCursor(SHOP_CUR_KIND_LIST_CONFIRM);
			m_shop_hard.StartCursor(SHOP_CUR_KIND_LIST);
		}
	}

	/// <summary>
	/// キャンセルウィンドウの表示切替
	/// </summary>
	/// <param name="_active">有効かどうか</param>
	private void Shop_List_SetCancelWindowActive(bool _active)
	{
		// Opening the window moves the keyboard cursor into it. While it is open, Shop_List_Proc
		// stops driving the list cursor.
		m_shop_list_window_proc = _active;
		m_shop_list_window.SetActive(_active);

		if (_active)
		{
			// キーボード用処理の設定
			m_shop_hard.StartCursor(
				SHOP_CUR_KIND_LIST_WINDOW
			);
		}
	}

	/// <summary>
	/// List画面表示のアニメーションを有効にする
	/// </summary>
	/// <param name="_active">有効かどうか</param>
	private void Shop_List_SetAnimActive(bool _active)
	{
		// Turns the list arrows, cursor animation and icon animations on or off together.
		m_shopArrowAnimList.SetProcCancelActive(
			!_active);
		m_shopCursolAnimList.RequestChildAnimationCancel(
			!_active);

		int i;
		int length;
		Shop_IconAnimCtrl[] anim_ctrl =
			m_shopListObject.transform.Find(SHOP_LIST_VIEW_PATH).
				gameObject.GetComponentsInChildren<Shop_IconAnimCtrl>();
		if (anim_ctrl != null)
		{
			length = anim_ctrl.Length;
			for (i = 0; i < length; i++)
			{
				anim_ctrl[i].enabled = _active;
			}
		}
	}

	/// <summary>
	/// List使用後の後処理
	/// </summary>
	private void Shop_List_Remove()
	{
		// Clearing the icon cache makes the next visit rebuild it with the current party size.
		m_shop_list_chara_icons		= null;
	}

	/// <summary>`View)装備Tab分類数値`</summary>
	private const int	SHOP_LIST_TAB_MIN_COUNT		= 0;
	/// <summary>`View)装備Tab分類数値`</summary>
	private const int	SHOP_LIST_TAB_MAX_COUNT		= 3;

	/// <summary>`GameObject Path(データ表示エリア)`</summary>
	private const string SHOP_LIST_VIEW_PATH			= "Panel/ViewSpace/ItemDataSpace";

	// 購入確認
	/// <summary>キャンセルウィンドウ表示中</summary>
	private bool m_shop_list_window_proc = false;
	/// <summary>
	/// キャンセルウィンドウの親オブジェクト
	/// </summary>
	private GameObject m_shop_list_window					= null;

	// 装備一覧内でため置いている項目の増減が動的に起こるために可変としておく
	/// <summary>キャラの登録数</summary>
	private int	m_shop_list_chara_entry_count	= 0;
	/// <summary>表示中のタブ</summary>
	private int	m_shop_list_tab_count			= 0;
	/// <summary>今表示しようとしている項目の種類</summary>
	private int	m_shop_list_item_kind			= 0;
	/// <summary>現在の一覧に表示されている項目数</summary>
	private int	m_shop_list_length				= 0;

	/// <summary>
	/// ボタンの再生成
	/// </summary>
	/// <param name="_tab">利用するデータの種類</param>
	/// <param name="_remove">
	/// 削除して生成するかどうか（trueなら入れ替え作業を行う）</param>
	private void Shop_List_Create(int _tab, bool _remove)
	{
		// The tab index is stored before the list is built; later refreshes use this value.
		m_shop_list_tab_count = _tab;

		// 子オブジェクトの生成（ViewSpaceの生成は行わない）
		GameObject list_obj =
			GameObject.FindGameObjectWithTag("Map/Shop/List/List/Content");
		ItemScrollList list = list_obj.GetComponent<ItemScrollList>();

		// スクロールの初期化
		if (_remove)
		{
			// Rebuilding clears the old nodes and stops the icon animation coroutine on the scroll
			// content.
			list.RemoveList();

			// スクロールするオブジェクトに付けた
			// アイコンアニメーション用の処理を強制終了させる
			list_obj.GetComponent<ButtonItemListControll>().RequestStopCoroutine();
		}

		// リストの作成準備
		if (m_shop_proc_buy)
		{
			// Buying lists this merchant's goods; selling uses the player's items with different
			// flags.
			list.SetInitialize(false, -1, -1, m_shop_data_index);
		}
		else
		{
			list.SetInitialize(false, -1, -1, -1, true, true, false);
		}

		// リストの作成
		list.CreateList(m_shop_list_tab_count);

		// リスト作成で作られたボタンを次のフレームでリセット
		StartCoroutine(Util.
			DelayMethodFrame(1,
			delegate {
				// Button data is reset one frame later, after the new buttons exist.
				list_obj.GetComponent<ButtonItemListControll>().ResetData();
			}
		));

		// Hardkey用カーソル設定
		m_shop_hard.SetBtns(
			SHOP_CUR_KIND_LIST,
			SHOP_BTN_KIND_LIST,
			list.GetAllButtons());

		// データ表示の更新と最初の項目を調べる
		m_shop_select_index = list.GetFirstIndex();
		// The first entry is selected and the view rebuilt with init true.
		Shop_List_SetViewData(
			list.GetItemKindNumber(m_shop_list_tab_count),
			m_shop_select_index,
			true,
			list.GetListLength()
		);

		// 横幅調整
		list_obj.transform.parent.gameObject.GetComponent<ScrollRectCustom>().SetVerticalScrollBarActive();
	}

	/// <summary>
	/// 商品の一覧全体の表示を更新
	/// </summary>
	/// <param name="_kind">種類</param>
	/// <param name="_index">インデックス</param>
	/// <param name="_init">初期化かどうか</param>
	/// <param name="_length">リストの長さ</param>
	private void Shop_List_SetViewData(int _kind, int _index, bool _init, int _length)
	{
		// 表示の更新
		m_shop_list_item_kind = _kind;
		// The selected item kind and list length are stored for the status window and the next
		// checks.
		m_shop_list_length = _length;

		SaveDataManager save = SaveDataManager.Instance;
		LoadDataManager load = LoadDataManager.Instance;

		// 所持数の取得
		m_shop_select_have_count = -1;
		m_shop_sel_price = 0;
		m_shop_sel_save_index = -1;
		m_shop_sel_data_index = -1;
		// An empty list leaves price 0 and the indices -1, so later steps see nothing selected.
		if (_length > 0)
		{
			if (m_shop_proc_buy)
			{
				// 値段は、そのデータから取得
				m_shop_sel_price = Shop_GetPriceValue(_index);

				// IDを取得
				m_shop_sel_data_index = load.Item_GetID(_index);

				// When buying a material, the save index is the material ID, used for the owned
				// count below.
				if (_kind == 4)
				{
					// 材料の場合はID
					m_shop_sel_save_index = m_shop_sel_data_index;
				}
			}
			else
			{
				// 値段は、IDからmaster上の値
				m_shop_sel_price = Shop_GetPriceValue(save.Item_GetID(_kind, _index));

				// 売却場合、索引のまま
				m_shop_sel_save_index = _index;

				// IDから一覧の位置を取得
				m_shop_sel_data_index = save.Item_GetDataListIndex(_kind, _index);

			}

			// 材料の場合は所持数を参照する
			if (_kind == 4)
			{
				// Owned count comes from the material table, with negative values treated as 0.
				m_shop_select_have_count =
					save.m_material_sh[m_shop_sel_save_index, 0];
				if (m_shop_select_have_count < 0)
				{
					m_shop_select_have_count = 0;
				}
			}
		}

		// データ表示
		ItemUIDataView.SetViewData(
			_init,
			m_shopListObject.transform.Find(SHOP_LIST_VIEW_PATH).gameObject,
			_kind,
			(int)eItemListViewType.Normal,
			m_shop_sel_save_index,
			m_shop_sel_data_index,
			_length,
			m_shop_list_chara_icons,
			m_shop_list_chara_entry_count
		);

		// 価値（値段表示)
		UnityEngine.UI.Text text =
			GameObject.FindGameObjectWithTag("Map/Shop/List/Data/PriceText").
			GetComponent<UnityEngine.UI.Text>();
		// The price is shown with separators and turns red when buying something the gold can't
		// cover.
		text.text = LocaleTextNames.GetLocaleText(89).Replace(
			"【金額】",
			Util.ConvertSeparator_1000(m_shop_sel_price)
		);

		if (m_shop_proc_buy)
		{
			// 所持金が足りない
			if (save.User_GetGold() < m_shop_sel_price)
			{
				text.color = ConstantName.GetTextColor_Red();
			}
			else
			{
				text.color = ConstantName.GetTextColor_Default();
			}
		}
		else
		{
			text.color = ConstantName.GetTextColor_Default();
		}

		// 変更ボタンの表示切替(材料以外)
		m_shopListObject.transform.Find(SHOP_LIST_DELTA_PATH).
			gameObject.SetActive(!(_kind == 4));
	}

	/// <summary>`GameObject Path(変更ボタン)`</summary>
	private const string SHOP_LIST_DELTA_PATH			= "Panel/ChangeButton";

	/// <summary>
	/// Listのメイン処理
	/// </summary>
	private void Shop_List_Proc()
	{
		// StatusWindows用
		if (m_shop_st_proc) { Shop_Status_MainProc(); return; }

		UIManager ui_mng = UIManager.Instance;

		// キーボード用処理の処理を行う
		// キャンセルウィンドウ表示中は行わない
		if (!m_shop_list_window_proc)
		{
			m_shop_hard.RequestListPorc(
					SHOP_CUR_KIND_LIST,
					SHOP_BTN_KIND_LIST,
					delegate
					{
						return GameObject.FindGameObjectWithTag(
							"Map/Shop/List/List/Content").
							GetComponent<ItemScrollList>();
					}
			);
		}

		// A list tap selects an entry. Tapping the already selected entry proceeds like the
		// confirm button. Button data is then reset and the frame ends.
		int list_ev = ui_mng.GetButtonEvent(eButtonActionType.List, true);
		if (list_ev != -1)
		{
			ItemScrollList list = GameObject.FindGameObjectWithTag(
				"Map/Shop/List/List/Content").
				GetComponent<ItemScrollList>();

			if (!m_shop_proc_buy)
			{
				// 売るために開いた場合は、NewFlagを消す
				list.ClearNewFlag(list_ev);
			}

			// SE 再生
			AudioManager.Instance.SE_Play(AudioName.GetSeFileName(ConstantName.GetSE_Cursor(m_shop_select_index != list_ev)));

			// Same index: move on. Different index: select it and refresh the view without
			// rebuilding.
			if (m_shop_select_index == list_ev)
			{
				// 候補個数の決定
				Shop_List_RequestNextProc();
			}
			else
			{
				m_shop_select_index = list_ev;
				Shop_List_SetViewData(
					list.GetItemKindNumber(m_shop_list_tab_count),
					m_shop_select_index,
					false,
					list.GetListLength()
				);
			}

			ui_mng.ResetButtonData();
			return;
		}

		// 疑似的にボタン入力を行う
		if (GamePadController.PUSH_CROSS_ONE())
		{
			UIManager.RequestBtnClick(Shop_GetBackBtn());
		}

		// コントローラー操作でタブ切り替えと変更ボタン
		if (GamePadController.PUSH_L1_ONE())
		{
			// L1, R1 and triangle are turned into clicks on the left tab, right tab and change
			// buttons.
			UIManager.RequestBtnClick(
				m_shopListObject.transform.Find(SHOP_TAB_L_BTN_PATH).
					gameObject
			);
		}
		if (GamePadController.PUSH_R1_ONE())
		{
			UIManager.RequestBtnClick(
				m_shopListObject.transform.Find(SHOP_TAB_R_BTN_PATH).
					gameObject
			);
		}
		if (GamePadController.PUSH_TRIANGLE_ONE())
		{
			UIManager.RequestBtnClick(
				m_shopListObject.transform.Find(SHOP_LIST_DELTA_PATH).
					gameObject
			);
		}

		// キーボード用処理の処理を行う
		// 親ウィンドウは指定しているので二つ目で指定して
		// 入力キー等は親と被らない用に注意する
		if (m_shop_list_window_proc)
		{
			// While the cancel window is open, keyboard input goes to its cursor.
			m_shop_hard.RequestProc(
				SHOP_CUR_KIND_LIST_WINDOW,
				SHOP_BTN_KIND_LIST_WINDOW);
		}

		// タブ切り替え
		int select_change = -1;

		// Back closes the cancel window if it is open, otherwise returns to the choice screen. The
		// change button opens the status window only for a non-empty, non-material list.
		switch ((eButtonUniqueType)ui_mng.GetButtonEvent(eButtonActionType.Unique))
		{
			case eButtonUniqueType.Menu_Common_Yse:
				// 確認用モードに移行
				Shop_List_RequestNextProc();
				break;

			case eButtonUniqueType.Menu_Back:
				// キャンセルウィンドウを表示させていた時は、ウィンドウを消すだけ
				if (m_shop_list_window_proc)
				{
					Shop_List_SetCancelWindowActive(false);
				}
				else
				{
					// 戻る
					Shop_List_SetAnimActive(false);
					Shop_RequestProcChange(SHOP_PROC_KIND_CHOISE);
				}
				break;

			case eButtonUniqueType.Menu_Common_Change:
				if (m_shop_list_length > 0 && m_shop_list_item_kind !=4)
				{
					// 装備のステータス状態を確認するウィンドウの表示
					Shop_Status_SetActive(true);
				}
				break;

			case eButtonUniqueType.Menu_Common_Next:
				// プラスの移動
				Shop_List_RequestChangeTab(m_shop_list_tab_count, 1);
				// Tab arrows only trigger the target tab button; that button's event arrives later
				// as a Tab case, which rebuilds the list.
				return;

			case eButtonUniqueType.Menu_Common_Prev:
				// マイナスの移動
				Shop_List_RequestChangeTab(m_shop_list_tab_count, -1);
				return;

			case eButtonUniqueType.Menu_Common_Tab_0:
				select_change = 0;
				break;

			case eButtonUniqueType.Menu_Common_Tab_1:
				select_change = 1;
				break;

			case eButtonUniqueType.Menu_Common_Tab_2:
				select_change = 2;
				break;

			case eButtonUniqueType.Menu_Common_Tab_3:
				select_change = 3;
				break;
		}

		if (select_change != -1)
		{
			// Pressing the current tab does nothing; any other tab rebuilds the list.
			if (select_change == m_shop_list_tab_count) { return; }

			// Tab切り替え
			Shop_List_Create(select_change, true);
		}
	}

	/// <summary>
	/// 選択した商品で次の処理に進むリクエスト
	/// </summary>
	private void Shop_List_RequestNextProc()
	{
		// With nothing selected the request is ignored.
		if (m_shop_select_index == -1) { return; }

		int error_id = Shop_List_NextCheck();
		if (error_id == -1)
		{
			// 数量の初期化
			m_shop_proc_count = 1;
			// After the checks pass, the quantity resets to 1. Materials with more than one
			// buyable go to the count screen; everything else goes straight to the check window.
			Shop_List_SetAnimActive(false);

			// 材料で複数選べる時は数量選択へ
			if (m_shop_list_item_kind == 4 && Shop_GetCountSelectMaxValue() > 1)
			{
				Shop_RequestProcChange(SHOP_PROC_KIND_COUNT_SELECT);
			}
			else
			{
				Shop_RequestProcChange(SHOP_PROC_KIND_CHECK);
			}
		}
		else
		{
			// 進めない理由の表示
			Shop_List_SetCancelWindowActive(true);

			// The check result is a locale text ID shown in the cancel window. For 278 the
			// equipment kind name (weapon, armor or ring) fills the placeholder.
			string str = LocaleTextNames.GetLocaleText(error_id);
			if (error_id == 278)
			{
				int equip_text_id = -1;
				switch (m_shop_list_item_kind)
				{
					case 0: { equip_text_id = 18; break; }
					case 1: { equip_text_id = 19; break; }
					case 2: { equip_text_id = 20; break; }
				}
				str = str.Replace("【装備】", LocaleTextNames.GetLocaleText(equip_text_id));
			}
			GameObject.FindGameObjectWithTag(
				"Map/Shop/List/Cancel/Text").GetComponent<
				UnityEngine.UI.Text>().text = str;
		}
	}

	/// <summary>
	/// ListProc中のTAB設定
	/// </summary>
	/// <param name="_now"></param>
	/// <param name="_add"></param>
	private void Shop_List_RequestChangeTab(int _now, int _add, bool _time_proc_cancel = false)
	{
		// Tabs wrap from 3 to 0 and from 0 to 3.
		_now = _now + _add;
		if (_now > SHOP_LIST_TAB_MAX_COUNT) { _now = SHOP_LIST_TAB_MIN_COUNT; }
		if (_now < SHOP_LIST_TAB_MIN_COUNT) { _now = SHOP_LIST_TAB_MAX_COUNT; }

		ButtonTabAnimation[] buttons =
				GameObject.FindGameObjectWithTag("Map/Shop/List/List/TabSpace").
				GetComponentsInChildren<ButtonTabAnimation>();
		int i;
		int length = buttons.Length;

		// Tab unique types are assumed consecutive from Tab_0, so adding the tab number gives the
		// target button's type.
		eButtonUniqueType unique = eButtonUniqueType.Menu_Common_Tab_0 + _now;

		// クールタイム中も反応させたい時はここで呼び出しをしておく
		if (_time_proc_cancel)
		{
			// With the flag set, each tab's cool-down is lifted during the change and restored
			// afterwards.
			for (i = 0; i < buttons.Length; i++) { buttons[i].SetTimeCancel(true); }
		}

		// Tabの値を変える
		for (i = 0; i < buttons.Length; i++)
		{
			if (buttons[i].UniqueType == unique)
			{
				buttons[i].ButtonProcPlaySECancel();
				break;
			}
		}

		// クールタイムの設定を戻す
		if (_time_proc_cancel)
		{
			for (i = 0; i < buttons.Length; i++) { buttons[i].SetTimeCancel(false); }
		}
	}

	/// <summary>
	/// 商品を決定したときに、次のプロシージャに進むことが可能であるか
	/// </summary>
	/// <returns>次に進めないときは、ウィンドウ表示に必要なIDを返す</returns>
	private int Shop_List_NextCheck()
	{
		// Selling always passes. Buying fails when gold is short, when a material is at its cap,
		// or when there is no equipment space.
		if (!m_shop_proc_buy) { return -1; }

		LoadDataManager load = LoadDataManager.Instance;
		SaveDataManager save = SaveDataManager.Instance;

		// 所持金が足りるか
		if (save.User_GetGold() < Shop_GetPriceValue(m_shop_select_index))
		{
			return 277;
		}

		// 材料の場合はさらなる確認が必要
		if (m_shop_list_item_kind == 4)
		{
			if(LoadDataManager.Instance.Material_GetLimitCount(m_shop_select_index - 300) <=
				save.m_material_sh[m_shop_select_index - 300, 0])
			{
				return 279;
			}
		}
		else
		{
			// 空きがあるか
			if (!save.Item_CheckEquipFreeSpace(m_shop_list_item_kind, 1))
			{
				return 278;
			}
		}

		// ここまでエラーに引っかからなかった場合
		return -1;
	}

	/// <summary>GameObject Path)キャラアイコン)キャラ</summary>
	private const string SHOP_LIST_CHARA_ICON_CHARA_PATH	= "Char";
	/// <summary>GameObject Path)キャラアイコン)枠</summary>
	private const string SHOP_LIST_CHARA_ICON_FRAME_PATH	= "Frame";

	//+++++++++++++++++++++++++++++++++++++++++++++++++++++++
	// UI処理
	//+++++++++++++++++++++++++++++++++++++++++++++++++++++++
	/// <summary>時間)UI)隠す)</summary>
	private const float UI_HIDE_TIME = 0.15f;
	/// <summary>時間)UI)表示)</summary>
	private const float UI_SHOW_TIME = 0.25f;

	/// <summary>オブジェクトへのパス)メニューボタン)チェックボタン)</summary>
	private const string UI_FRONT_CHECK_PATH =
		"CanvasMapUI/Panel/check_button";
	/// <summary>オブジェクトへのパス)メニューボタン)メニューボタン)</summary>
	private const string UI_MENU_PATH =
		"CanvasMapUI/Panel/menu_btn";
	/// <summary>オブジェクトへのパス)メニューボタン)小世界地図)</summary>
	private const string UI_MINIMAP_PATH =
		"CanvasMapUI/Panel/minimap_area/small/mask/map_image";
	/// <summary>オブジェクトへのパス)メニューボタン)大世界地図戻る)</summary>
	private const string UI_BIGMAP_BACK_PATH =
		"Panel/BacKButton";

	/// <summary>隠し処理状態)処理の参照)</summary>
	private Coroutine m_ui_hide_coroutine = null;
	/// <summary>表示処理状態)処理の参照)</summary>
	private Coroutine m_ui_show_coroutine = null;

	/// <summary>DEBUG)ダミースプライト)</summary>
	[SerializeField]public SpriteRenderer m_dummy_sprite = null;

	/// <summary>
	/// UIの初期化
	/// </summary>
	private void UI_Initialize()
	{
		// The debug sprite is turned off at start.
		m_ui_hide_coroutine = null;
		m_ui_show_coroutine = null;

		m_dummy_sprite.enabled = false;
		m_dummy_sprite.gameObject.SetActive(false);
	}

	/// <summary>
	/// 画面処理の停止
	/// </summary>
	private void UI_ProcStop()
	{
		// Stops both fade coroutines.
		UI_StopHideProc();
		UI_StopShowProc();
	}

	/// <summary>
	/// UI隠し処理の停止
	/// </summary>
	private void UI_StopHideProc()
	{
		// Only the hide coroutine is stopped; input stays as it was.
		if (m_ui_hide_coroutine != null)
		{
			StopCoroutine(m_ui_hide_coroutine);
			m_ui_hide_coroutine = null;
		}
	}

	/// <summary>
	/// UI表示処理の停止
	/// </summary>
	private void UI_StopShowProc(bool _from_hide_proc = false)
	{
		// Stopping a running show re-enables input and sets alpha to 1, unless a hide called it.
		if (m_ui_show_coroutine != null)
		{
			StopCoroutine(m_ui_show_coroutine);
			m_ui_show_coroutine = null;

			if (!_from_hide_proc)
			{
				UI_SetInputActive(true);
			}
		}
	}

	/// <summary>
	/// 入力有効無効切替
	/// </summary>
	/// <param name="_active">有効切替</param>
	private void UI_SetInputActive(bool _active)
	{
		// Input and raycasts follow the flag; enabling also sets alpha back to 1.
		m_map_ui_group.interactable = _active;
		m_map_ui_group.blocksRaycasts = _active;

		// 有効でFilterがかかる状態になっていたら戻す
		if (_active) { m_map_ui_group.alpha = 1.0f; }
	}

	/// <summary>
	/// UI隠し処理のリクエスト
	/// </summary>
	/// <param name="_fade_skip">フェードスキップフラグ</param>
	/// <param name="_input_active_skip">
	/// UIが無効になっている場合にスキップするフラグ
	/// </param>
	public void UI_RequestHideProc(
		bool _fade_skip = false,
		bool _input_active_skip = false
	)
	{
		// 主人公イベント中
		if (EventManager.Instance.
				Chara_CheckCharaEventNowProc()) { return; }

		// 入力無視フラグに影響を受ける
		if (_input_active_skip)
		{
			// Requests are ignored during a character event and, when asked, while events have
			// input disabled. A hide already in progress wins; a running show is cut without
			// restoring input.
			if (!EventManager.Instance.
					Chara_GetInputEnable()) { return; }
		}

		// 隠す処理中
		if (m_ui_hide_coroutine != null) { return; }

		// 表示処理中なら中止する
		UI_StopShowProc(true);

		// 隠す処理の開始
		m_ui_hide_coroutine = StartCoroutine(
			UI_HideProc(_fade_skip));
	}

	/// <summary>
	/// UI隠し処理
	/// (コルーチン)
	/// </summary>
	/// <param name="_fade_skip">:フェードスキップフラグ</param>
	private IEnumerator UI_HideProc(bool _fade_skip = false)
	{
		// 演出スキップ判定
		float end_time = Time.time + UI_HIDE_TIME;
		// A skipped fade makes rate 0 on the first pass, so alpha drops at once.
		if (_fade_skip) { end_time = Time.time; }

		// 操作できないようにしておく
		UI_SetInputActive(false);

		while (true)
		{
			float rate = Mathf.Clamp01(
				(end_time - Time.time) / UI_HIDE_TIME);
			// Alpha is only lowered, never raised. Halfway through the 0.15 s hide, rate is 0.5,
			// so alpha 0.8 becomes 0.5 while 0.3 stays.
			if (m_map_ui_group.alpha > rate) { m_map_ui_group.alpha = rate; }

			if (rate <= 0) { break; }

			yield return null;
		}

		m_ui_hide_coroutine = null;

		// パットだけ処理を停止させたい
		if(m_pad != null)
		{
			// Once hidden, the pad's own fade handling is told to stop.
			m_pad.RequeseFadeProc(false, false);
		}
	}

	/// <summary>
	/// UI表示処理のリクエスト
	/// </summary>
	/// <param name="_fade_skip">フェードスキップフラグ</param>
	/// <param name="_input_active_skip">
	/// UIが無効になっている場合にスキップするフラグ
	/// </param>
	public void UI_RequestShowProc(
		bool _fade_skip = false,
		bool _input_active_skip = false
	)
	{
		// 主人公イベント中
		if (EventManager.Instance.
				Chara_CheckCharaEventNowProc()) { return; }

		// 入力無視フラグに影響を受ける
		if (_input_active_skip)
		{
			// Same guards as hiding. A show already running wins, and a running hide is stopped
			// first.
			if (!EventManager.Instance.
					Chara_GetInputEnable()) { return; }
		}

		// 表示中
		if (m_ui_show_coroutine != null) { return; }

		// 隠す処理中なら中止する
		UI_StopHideProc();

		// 表示処理の開始
		m_ui_show_coroutine = StartCoroutine(
			UI_ShowProc(_fade_skip));
	}

	/// <summary>
	/// UI表示処理
	/// (コルーチン)
	/// </summary>
	/// <param name="_fade_skip">:フェードスキップフラグ</param>
	private IEnumerator UI_ShowProc(bool _fade_skip = false)
	{
		// 演出スキップ判定
		float end_time = Time.time + UI_SHOW_TIME;
		// Input is turned back on only after the fade ends; alpha is only raised. Halfway through
		// 0.25 s, alpha becomes at least 0.5.
		if (_fade_skip) { end_time = Time.time; }

		while (true)
		{
			float rate = Mathf.Clamp01(
				(end_time - Time.time) / UI_SHOW_TIME);
			if (m_map_ui_group.alpha < 1.0f - rate)
			{
				m_map_ui_group.alpha = 1.0f - rate;
			}

			if (rate <= 0) { break; }

			yield return null;
		}

		// 操作できるように戻す
		UI_SetInputActive(true);

		// 終了
		m_ui_show_coroutine = null;
	}

	/// <summary>
	/// 調べるボタンオブジェクトを取得
	/// </summary>
	private GameObject UI_GetFrontCheckBtn()
	{
		// These buttons are looked up by path each call; the pad code turns them into clicks.
		return
			m_map_ui_group.gameObject.transform.
				Find(UI_FRONT_CHECK_PATH).gameObject;
	}

	/// <summary>
	/// メニューボタンオブジェクトを取得
	/// </summary>
	private GameObject UI_GetMenuBtn()
	{
		return
			m_map_ui_group.gameObject.transform.Find(
				UI_MENU_PATH).gameObject;
	}

	/// <summary>
	/// ミニマップボタンオブジェクトを取得
	/// </summary>
	private GameObject UI_GetMinimapBtn()
	{
		return
			m_map_ui_group.gameObject.transform.Find(
				UI_MINIMAP_PATH).gameObject;
	}

	/// <summary>
	/// 大マップの戻るボタンオブジェクトを取得
	/// </summary>
	private GameObject UI_GetBigmapBackBtn()
	{
		return
			m_bigmapCanvas.transform.Find(UI_BIGMAP_BACK_PATH).gameObject;
	}
}
