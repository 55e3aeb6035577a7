/*
 * Drives the title screen as a turn-state machine that Update advances once per frame. It waits
 * for the background sprite and effect prefab to load, fades in, blinks a touch prompt, fades in
 * the main buttons, then routes button and gamepad input until a map change starts. In the
 * main-menu state it polls, in fixed order, the EULA prompt, the save-slot list, the options menu,
 * the new-game confirmation and the quit confirmation, and the first one whose flag is set
 * consumes the frame. Each route into the game goes through Main_RequestChangeMap, which may first
 * insert the EULA prompt and otherwise fades out and hands Load_MapLoadAsync to the
 * LoadingManager. m_cmd_select carries the chosen command across that hand-off, and m_end_time
 * holds the deadline of whichever timed state is current.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.AddressableAssets;
using UnityEngine.SceneManagement;

/// <summary>
/// タイトルシーンを管理するクラス.
/// </summary>
public class TitleScene : BaseScene
{
	//==============================
	// Config(設定)関連.
	//==============================
	//========================================
	/// <summary>現在表示している設定Objectへの参照.</summary>
	private GameObject m_config_obj;
	/// <summary>現在動作している設定Controllerへの参照.</summary>
	private ConfigController m_config_ctrl;
	/// <summary>設定メニューが動いているかフラグ.</summary>
	private bool m_config_proc;
	//========================================
	/// <summary>データロード待ち.</summary>
	private const int TURN_LOAD_WAIT = 0;
	/// <summary>フェードアニメーション終了待ち.</summary>
	private const int TURN_FADE_IN_WAIT = 1;
	/// <summary>画面をタッチして.</summary>
	private const int TURN_TOUCH_SCREEN = 2;
	/// <summary>メイン操作画面フェード待ち.</summary>
	private const int TURN_MAIN_FADE_IN_WAIT = 3;
	/// <summary>メイン操作画面.</summary>
	private const int TURN_MAIN = 4;
	/// <summary>ロード画面フェード待ち.</summary>
	private const int TURN_LOAD_FADE_OUT_WAIT = 5;
	/// <summary>マップロード後.</summary>
	private const int TURN_MAP_LOAD_AFTER = 99;

	//==============================
	// Eula(ライセンス)関連.
	//==============================
	//========================================
	/// <summary>プライバシーポリシーバージョンを表示用名前.</summary>
	private const string EULA_VERSION = "window/version/text";
	/// <summary>バックボタン.</summary>
	private const string EULA_CANCEL_BTN = "window/cancel";
	//========================================
	/// <summary>現在表示しているプライバシーポリシー機能参照.</summary>
	private PriritecEula m_priritec_eula;
	/// <summary>プライバシーポリシーメニューが動いているかフラグ.</summary>
	private bool m_eula_proc;

	//==============================
	// Main(メイン操作画面)関連.
	//==============================
	//========================================
	/// <summary>ロードシーンフェードアウト時間.</summary>
	private const float LOAD_FADE_OUT_TIME = 1.0f;
	/// <summary>メインボタン親オブジェクト名.</summary>
	private const string MAIN_BTN_SPACE = "btn_space";
	/// <summary>続きからボタン名.</summary>
	private const string CMD_CONTINUE = "continue";
	/// <summary>ロードボタン名.</summary>
	private const string CMD_LOADGME = "loadgame";
	/// <summary>デバックボタン名.</summary>
	private const string CMD_DEBUG = "debug_space";
	//========================================
	/// <summary>コマンド種類:続きから.</summary>
	private const int CMD_KIND_CONTINUE = 1;
	/// <summary>コマンド種類:はじめから.</summary>
	private const int CMD_KIND_NEW = 2;
	/// <summary>コマンド種類:ロード.</summary>
	private const int CMD_KIND_LOAD = 3;
	/// <summary>コマンド種類:オプションメニュー.</summary>
	private const int CMD_KIND_OPTION = 4;
	/// <summary>コマンド種類:デバッグメニュー.</summary>
	private const int CMD_KIND_DEBUG = 5;
	/// <summary>コマンド種類:引継ぎ.</summary>
	private const int CMD_KIND_TRANSFOR = 6;
	//========================================
	/// <summary>MAIN_FADE_IN時間.</summary>
	private const float MAIN_FADE_IN_TIME = 0.3f;
	//========================================
	/// <summary>押されたコマンドの種類.</summary>
	private int m_cmd_select;
	/// <summary>自動セーブスロットが存在するかフラグ.</summary>
	private bool m_auto_slot_exsist;

	//==============================
	// Save(データ選択)関連.
	//==============================
	//========================================
	/// <summary>現在表示している設定Objectへの参照.</summary>
	private GameObject m_save_obj;
	/// <summary>現在動作している設定Controllerへの参照.</summary>
	private SaveUIController m_save_ctrl;
	/// <summary>設定メニューが動いているかフラグ.</summary>
	private bool m_save_proc;

	//==============================
	// Quit(終了確認)関連.
	//==============================
	//========================================
	/// <summary>カーソル種類:メインメニュー.</summary>
	private const int CUR_KIND_CMD = 0;
	/// <summary>カーソル種類:ライセンスメニュー.</summary>
	private const int CUR_KIND_EULA = 1;
	/// <summary>カーソル種類:終了確認メニュー.</summary>
	private const int CUR_KIND_QUIT = 2;
	/// <summary>カーソル種類:データ消去確認メニュー.</summary>
	private const int CUR_KIND_CHECK = 3;
	//========================================
	/// <summary>ボタン種類:メインメニュー.</summary>
	private const int BTN_KIND_CMD = 0;
	/// <summary>ボタン種類:ライセンスメニュー.</summary>
	private const int BTN_KIND_EULA = 1;
	/// <summary>ボタン種類:終了確認メニュー.</summary>
	private const int BTN_KIND_QUIT = 2;
	/// <summary>ボタン種類:データ消去確認メニュー.</summary>
	private const int BTN_KIND_CHECK = 3;
	//========================================
	/// <summary>終了確認メニュー バックボタン.</summary>
	private const string QUIT_CANCEL_BTN = "window/cancel";
	/// <summary>新データ確認メニュー バックボタン.</summary>
	private const string CHECK_CANCEL_BTN = "window/cancel";
	//========================================
	/// <summary>終了確認メニュー.</summary>
	[SerializeField] private GameObject m_canvas_quit;
	/// <summary>終了確認メニュー 処理中フラグ.</summary>
	private bool m_quit_proc;

	//==============================
	// Quit(新データ確認)関連.
	//==============================
	//========================================
	/// <summary>新データ確認メニュー.</summary>
	[SerializeField] private GameObject m_check_window;
	/// <summary>新データ確認メニュー 処理中フラグ.</summary>
	private bool m_check_proc;

	//==============================
	// 共通動作
	//==============================
	/// <summary>アセット名：背景画像.</summary>
	private const string ASSET_BG = "Texture_title_bg";
	/// <summary>アセット名：グラフィック.</summary>
	private const string ASSET_EFF = "Effects_Title_title_Control";
	/// <summary>アセット名(EN)：グラフィック.</summary>
	private const string ASSET_EFF_EN = "Effects_Title_title_EN_Control";
	/// <summary>attach名：背景.</summary>
	private const string BG_IMG = "bg";
	/// <summary>attach名：ロゴ.</summary>
	private const string EFF_LOGO = "logo";
	/// <summary>attach名：ランダム.</summary>
	private const string EFF_LEN = "len";
	/// <summary>attach名：ロイ(裏).</summary>
	private const string EFF_ROID = "roid";
	/// <summary>エフェクトID 1：ロゴ.</summary>
	private const int EFF_KIND_LOGO = 1;
	/// <summary>エフェクトID 4：ロイ(裏).</summary>
	private const int EFF_KIND_ROID_2 = 4;
	/// <summary>エフェクトID 2：ロイ(表).</summary>
	private const int EFF_KIND_ROID_1 = 2;
	/// <summary>エフェクトID 3：ランダム.</summary>
	private const int EFF_KIND_LEN = 3;
	//========================================
	/// <summary>コピーライトボタン背景名.</summary>
	private const string COPY_RIGHT = "copy_right_back";
	/// <summary>コピーライトボタン背景横幅増加.</summary>
	private const float COPY_RIGHT_ADD_W = 50.0f;
	/// <summary>コピーライトボタン背景高さ増加.</summary>
	private const float COPY_RIGHT_ADD_H = 15.0f;
	//========================================
	/// <summary>TouchScreenボタン サイズアップ.</summary>
	private const float TOUCH_SCREEN_ADD_SIZE = 50.0f;
	/// <summary>TouchScreenボタン 点滅速度.</summary>
	private const float TOUCH_SCREEN_FLASH_SPEED = 1.5f;
	/// <summary>FADE_IN_TIME.</summary>
	private const float FADE_IN_TIME = 1.5f;
	/// <summary>TOUCH_SCREEN_WAIT_TIME.</summary>
	private const float TOUCH_SCREEN_WAIT_TIME = 0.6f;
	/// <summary>カーソル制御機能参照.</summary>
	private HardkeyCursolEntry m_hard;
	/// <summary>Canvas(背景画像)へのリンク.</summary>
	[SerializeField] private GameObject m_canvas_bg;
	/// <summary>背景画像.</summary>
	private Sprite m_bg;
	/// <summary>Canvas(エフェクト)へのリンク.</summary>
	[SerializeField] private GameObject m_canvas_eff;
	/// <summary>エフェクトの元データ.</summary>
	private GameObject m_eff_obj;
	/// <summary>Canvas(メイン操作画面)へのリンク.</summary>
	[SerializeField] private GameObject m_canvas_main;
	/// <summary>メインボタン親オブジェクト.</summary>
	[SerializeField] private CanvasGroup m_main_group;
	/// <summary>TouchScreenオブジェクト.</summary>
	[SerializeField] private CanvasGroup m_touch_screen;
	/// <summary>TouchScreenが点滅している途中かフラグ.</summary>
	private bool m_touch_screen_sign;
	/// <summary>Canvas(プライバシーポリシー)へのリンク.</summary>
	[SerializeField] private GameObject m_canvas_eula;

	/// <summary>待ち終了時間.</summary>
	private float m_end_time;
	/// <summary>ニュース処理.</summary>
	private PriritecNews m_priritec_news;
	#region 共通動作
	//==============================
	// 共通動作
	//==============================
	//========================================
	/// <summary>
	/// 機能初期化.
	/// </summary>
	private void Config_Initialize()
	{
		// Resets the options-menu state to closed. Start calls this once and Config_Destroy calls
		// it after teardown, and these null fields are what tell Config_SetEnable to build a fresh
		// instance.
		m_config_obj = null;
		m_config_ctrl = null;
		m_config_proc = false;
	}
	//========================================
	/// <summary>
	/// 機能破棄.
	/// </summary>
	private void Config_Destroy()
	{
		// The controller gets its own destroy request before its GameObject is removed with
		// DestroyImmediate. Both null checks let this run when nothing was ever opened, as it does
		// from OnDestroy.
		if (m_config_ctrl != null) { m_config_ctrl.RequestDestroy(); }
		if (m_config_obj != null)
		{
			//===========================
			// Prefab化による破棄.
			//===========================
			DestroyImmediate(m_config_obj);
		}
		// Clearing the fields last also drops m_config_proc, so Update_ConfigProc stops claiming
		// frames.
		Config_Initialize();
	}
	//========================================
	/// <summary>
	/// 機能有効設定.
	/// </summary>
	private void Config_SetEnable()
	{
		// The flag is raised before the instance is built. If the prefab has no ConfigController,
		// the Config_Destroy call below lowers it again, so Update_Main does not keep returning
		// into an empty menu.
		m_config_proc = true;
		// An existing instance is reused. The close callback normally nulls it through
		// Config_Destroy, so each opening instantiates the cached Config canvas prefab anew.
		if (m_config_obj == null)
		{
			//===========================
			// Prefab化.
			//===========================
			m_config_obj = Instantiate(	SingletonMonoBehaviour<CacheManager>.Instance.GetPrefabCanvas(CacheManager.ePrefabCanvas.Config));
		}
		if (m_config_ctrl == null)
		{
			m_config_ctrl = m_config_obj.GetComponent<ConfigController>();
		}
		if (m_config_ctrl == null)
		{
			Config_Destroy();
			return;
		}

		//===========================
		// コールバック設定.
		//===========================
		m_config_ctrl.Initialize(() =>
		{
			// This close callback clears the flag, frees the instance and shows the news again,
			// undoing what Config_SetEnable did; the options chosen are written to the shared save.
			m_config_proc = false;
			SingletonMonoBehaviour<SaveDataManager>.Instance.SaveLoadProc(true, 0);
			Config_Destroy();
			NewsShow();
		});
		// The news panel stays hidden while the menu is up. The close callback above shows it
		// again, and OnApplicationPause hides it again after a resume while m_config_proc is set.
		NewsHide();
	}
	//========================================
	/// <summary>
	/// 設定メニュー処理中かを調べる.
	/// </summary>
	/// <returns>TRUE = 設定メニュー処理中.</returns>
	private bool Update_ConfigProc()
	{
		// Returns true for as long as the flag is set, whatever MainProc reports, so Update_Main
		// handles no other input until the close callback clears the flag.
		if (m_config_proc == true)
		{
			if (m_config_ctrl != null)
			{
				if (m_config_ctrl.MainProc() == true)
				{
					//===========================
					// 設定メニュー処理中.
					//===========================
				}
			}
			return true;
		}
		return false;
	}

	#endregion
	#region 動作
	//==============================
	// 動作
	//==============================
	//========================================
	/// <summary>
	/// プライバシーポリシー初期化.
	/// </summary>
	private void Eula_Initialize()
	{
		// The PriritecEula component is added to this GameObject and created only on the first
		// call.
		if (m_priritec_eula == null)
		{
			m_priritec_eula = this.gameObject.AddComponent<PriritecEula>();
			m_priritec_eula.Create();
		}
		// The EULA window always starts hidden; only Main_RequestChangeMap opens it.
		Eula_SetActive(false);
	}
	//========================================
	/// <summary>
	/// プライバシーポリシーの確認が必要か調べる.
	/// </summary>
	/// <returns>TRUE = 確認が必要.</returns>
	private bool Eula_CheckNeed()
	{
		//===========================
		// 一度でも起動できたら
		// プライバシーポリシーを挟まない.
		//===========================
		return (m_priritec_eula.CheckUpCheck() == true);
	}
	//========================================
	/// <summary>
	/// プライバシーポリシー有効化設定.
	/// </summary>
	/// <param name="_active">有効化フラグ.</param>
	private void Eula_SetActive(bool _active)
	{
		// The flag drives Update_EulaProc. The Canvas component and the GameObject are toggled
		// together, so a hidden window is both undrawn and inactive.
		m_eula_proc = _active;
		m_canvas_eula.GetComponent<Canvas>().enabled = _active;
		m_canvas_eula.SetActive(_active);
		// Hiding needs nothing more; the text and cursor setup below runs only when the window
		// opens.
		if (_active == false) return;
		GameObject version = m_canvas_eula.transform.Find(EULA_VERSION).gameObject;
		Text version_txt = version.GetComponent<Text>();
		// The version line is locale text 397 with its placeholder token replaced by
		// PriritecEula.GetVersion(). It is resized to its preferred width before the EULA cursor
		// group takes over.
		version_txt.text = LocaleTextNames.GetLocaleText(397).Replace("【数値】", PriritecEula.GetVersion().ToString());
		version_txt.UpdatePreferredSize(true, false);
		m_hard.StartCursor(TitleScene.CUR_KIND_EULA);
	}
	//========================================
	/// <summary>
	/// プライバシーポリシーメニュー処理.
	/// </summary>
	/// <returns>TRUE = EULAメニュー処理中.</returns>
	private bool Update_EulaProc()
	{
		if (m_eula_proc == true)
		{
			//===========================
			// カーソル管理.
			//===========================
			m_hard.RequestProc(CUR_KIND_EULA, CUR_KIND_EULA, false, false);
			//===========================
			// 十字(キャンセル).
			//===========================
			if (GamePadController.PUSH_CROSS_ONE() == true)
			{
				// A gamepad cancel is turned into a click on the window's cancel button, so
				// cancelling goes through the same button path as a tap.
				UIManager.RequestBtnClick(m_canvas_eula.transform.Find(EULA_CANCEL_BTN).gameObject);
			}

			// Title_Eula_Check opens the privacy policy and leaves the window open. Yes, No and
			// Back all close it, but only Yes records the check and starts the game.
			eButtonUniqueType ui = (eButtonUniqueType)SingletonMonoBehaviour<UIManager>.Instance.GetButtonEvent(eButtonActionType.Unique);
			switch (ui)
			{
				case eButtonUniqueType.Title_Eula_Check:
					PriritecEula.ShowPrivacy();
					break;
				case eButtonUniqueType.Menu_Common_Yse:
				case eButtonUniqueType.Menu_Common_No:
				case eButtonUniqueType.Menu_Back:
					//===========================
					// プライバシーポリシーメニュー終了.
					//===========================
					Eula_SetActive(false);
					// Here Main_RequestChangeMap gets _eula_cancel = true, so it does not consult
					// Eula_CheckNeed again, and m_cmd_select still holds the command that raised
					// the prompt. After No or Back the title menu simply resumes.
					if (ui == eButtonUniqueType.Menu_Common_Yse)
					{
						//===========================
						// 初回起動チェック終了.
						//===========================
						m_priritec_eula.UpCheckOK();
						//===========================
						// ゲーム開始.
						//===========================
						Main_RequestChangeMap(m_cmd_select, true);
					}
					break;
			}
			// Returning true while the window is open keeps Update_Main from handling any other
			// menu this frame.
			return true;
		}
		return false;
	}

	#endregion
	#region es_LoadFadeWait
	//==============================
	// es_LoadFadeWait
	//==============================
	//========================================
	/// <summary>
	/// ロードシーンフェードアウト待ち.
	/// </summary>
	private void Update_Load_FadeOutWait()
	{
		// Main_RequestChangeMap set m_end_time to LOAD_FADE_OUT_TIME (1.0 s) after the fade began,
		// so the loading screen starts only once that fade has run its course.
		if (Time.realtimeSinceStartup < m_end_time) return;
		//================================================
		// ロード画面.
		//================================================
		LoadingManager load = Util.GetSingletonObjectComponent<LoadingManager>();
		//===========================
		// ロードマネージャー初期化
		//===========================
		load.InitAction(true, false);
		//===========================
		// 最初は必ずあるプロセス
		//===========================
		load.SetAction(Load_MapLoadAsync, Load_GetProcLength());
		//===========================
		// ロード開始
		//===========================
		load.LoadStart();
		// From here the title screen has nothing left to do. TURN_MAP_LOAD_AFTER has an empty case
		// in Update, and the LoadingManager drives Load_MapLoadAsync.
		m_turn_state = TURN_MAP_LOAD_AFTER;
	}
	//========================================
	/// <summary>
	/// フレーム分プロセスの長さを取得.
	/// </summary>
	/// <returns>ロード画面で切り替えを行うプロセスの長さを取得.</returns>
	private int Load_GetProcLength()
	{
		// One step for the scene change plus nine for the map load gives 1 + 9 = 10, which is
		// handed to the LoadingManager together with Load_MapLoadAsync.
		int ret = 0;
		//===========================
		// 最初は必ずあるプロセス
		//===========================
		ret++;
		//===========================
		// マップロード処理.
		//===========================
		ret += 9;
		return ret;
	}
	//========================================
	/// <summary>
	/// マップロード.
	/// </summary>
	/// <returns>ロード進行度.</returns>
	private IEnumerator<float> Load_MapLoadAsync()
	{
		//===========================
		// ニュース削除.
		//===========================
		NewsDestroy();
		//===========================
		// BGM 止める.
		//===========================
		SingletonMonoBehaviour<AudioManager>.Instance.BGM_Stop();

		//===========================
		// ロード
		//===========================
		LoadingManager load = Util.GetSingletonObjectComponent<LoadingManager>();
		//================================================
		// データ初期化.
		//================================================
		SaveDataManager save = SingletonMonoBehaviour<SaveDataManager>.Instance;
		// This map name is used as it stands for the new-game and transfer paths; the continue and
		// debug paths replace it below.
		string map_name = "E00_闇の霊廟_聖櫃の間";
		bool use_save_data = false;
		// A first play, or -1 at m_user_i[6] (the value the continue path passes to
		// Map_GetResName), means there is nothing to continue from.
		bool play_first = save.Private_FirstPlayCheck();
		bool map_disable = save.m_user_i[6] == -1;

		//===========================
		// 初回プレイか調べる.
		//===========================
		if (m_cmd_select == CMD_KIND_CONTINUE)
		{
			// Continue with nothing to continue from is turned into a new game, so the switch
			// below initializes the save data instead of reading it.
			if (play_first == true || map_disable == true)
			{
				//===========================
				// 続きからで初回の場合
				//===========================
				m_cmd_select = CMD_KIND_NEW;
			}
		}
		// Only continue reads the save (use_save_data = true). New game and transfer both reset
		// the data with Private_AllInitialize, differing only in the flag passed to it, and then
		// run Private_FirstPlaySetting.
		switch (m_cmd_select)
		{
			case CMD_KIND_CONTINUE:
				//===========================
				// 続きから.
				//===========================
				map_name = SingletonMonoBehaviour<LoadDataManager>.Instance.Map_GetResName(save.m_user_i[6]);
				use_save_data = true;
				break;
			case CMD_KIND_NEW:
				//===========================
				// 新規.
				//===========================
				save.Private_AllInitialize(false);
				save.Private_FirstPlaySetting();
				break;
			case CMD_KIND_TRANSFOR:
				//===========================
				// 引継ぎ.
				//===========================
				save.Private_AllInitialize(true);
				save.Private_FirstPlaySetting();
				break;
			case CMD_KIND_DEBUG:
				//===========================
				// デバッグ.
				//===========================
				map_name = "TestTown";
				// Debug always goes to TestTown and resets the data only when there is nothing to
				// continue from.
				if (play_first == true || map_disable == true)
				{
					save.Private_AllInitialize(false);
					save.Private_FirstPlaySetting();
				}
				break;
		}
		//===========================
		// ロード.
		//===========================
		AutoTileMapObject temp_map = SingletonMonoBehaviour<CacheManager>.Instance.GetMapData();
		// The cached map object is given the tile map and tile set of the chosen map before the
		// Map scene is loaded.
		MapDataObject map_data = SingletonMonoBehaviour<CacheManager>.Instance.GetMapData(map_name);
		temp_map.MapData = map_data.TileMap;
		temp_map.TileSet = map_data.TileSet;
		//===========================
		// マップシーンを呼び出し.
		//===========================

		UserSceneManager scene_ctrl = SingletonMonoBehaviour<UserSceneManager>.Instance;
		// Each progress value of the scene change is passed on to the LoadingManager.
		// _isAfterEndCancel is false, so UserSceneManager clears its change flag once activation
		// is allowed.
		IEnumerator<float> pg_scene = scene_ctrl.ChangeSceneAsync(eUserSceneKind.Map, false);
		while (pg_scene.MoveNext() == true)
		{
			yield return pg_scene.Current;
		}
		//================================================
		// プロセス進行
		//================================================
		load.AddProgress();
		//================================================
		// シーンが切り替わるまで待つ.
		MapScene scene = null;
		// The scene is only allowed to activate as the inner coroutine ends. GetScene<MapScene>
		// therefore returns null until a MapScene is current in UserSceneManager's list, and -1 is
		// yielded each frame meanwhile.
		while (scene == null)
		{
			scene = scene_ctrl.GetScene<MapScene>();
			yield return -1;
		}
		//================================================
		// マップデータ読み込み
		//================================================
		IEnumerator<float> pg_map = scene.Load_MapData(map_name, -1, false, use_save_data);
		while (pg_map.MoveNext() == true)
		{
			yield return pg_map.Current;
		}
	}
	#endregion
	#region es_MainWindow
	//==============================
	// es_MainWindow
	//==============================
	//========================================
	/// <summary>
	/// メイン操作画面用Canvasの有効化設定.
	/// </summary>
	/// <param name="_active">有効化フラグ.</param>
	private void Main_SetCanvasActive(bool _active)
	{
		// Canvas.enabled and the GameObject's active state are set together, as in Eula_SetActive.
		m_canvas_main.GetComponent<Canvas>().enabled = _active;
		m_canvas_main.SetActive(_active);
	}
	//========================================
	/// <summary>
	/// 選択できないボタンを見えないように.
	/// </summary>
	private void Main_CheckCantUseBtnDisable()
	{
		//===========================
		// セーブデータを持っているかデータの存在を確認
		//===========================
		SaveDataManager save = SingletonMonoBehaviour<SaveDataManager>.Instance;
		Transform btn_space = m_main_group.transform.Find(MAIN_BTN_SPACE);
		//===========================
		// 自動セーブスロットが存在するか調べる.
		//===========================
		m_auto_slot_exsist = save.Slot_CheckExsist(0, true);
		// Without that slot the continue button is hidden, and the load button is hidden by the
		// next check.
		if (m_auto_slot_exsist == false)
		{
			//===========================
			// 自動セーブデータがない.
			//===========================
			btn_space.Find(CMD_CONTINUE).gameObject.SetActive(false);
		}
		if (m_auto_slot_exsist == false)
		{
			//===========================
			// セーブファイルなし.
			//===========================
			btn_space.Find(CMD_LOADGME).gameObject.SetActive(false);
		}
		//===========================
		// デバック機能.
		//===========================
		btn_space.Find(CMD_DEBUG).gameObject.SetActive(false);
	}
	//========================================
	/// <summary>
	/// メイン操作画面PushEnterAnyMB更新.
	/// </summary>
	private void Update_Main_FadeIn()
	{
		// time is the fraction of the 0.3 s fade still remaining, clamped to 0..1. With 0.15 s
		// left it is 0.5, so the buttons are drawn at alpha 0.5.
		float time = (Mathf.Clamp01((m_end_time - Time.realtimeSinceStartup) / MAIN_FADE_IN_TIME));
		bool end = (time <= 0.0f);
		m_main_group.alpha = 1.0f - time;

		// Until the remaining time reaches 0, only the alpha changes.
		if (end == false) return;
		//===========================
		// ボタンの項目有効設定.
		//===========================
		m_main_group.alpha = 1.0f;
		// The buttons become interactable only after the fade, and UIManager's button data is
		// reset before TURN_MAIN starts reading button events.
		m_main_group.interactable = true;
		SingletonMonoBehaviour<UIManager>.Instance.ResetButtonData();
		GameObject btn_space = m_main_group.transform.Find(MAIN_BTN_SPACE).gameObject;
		// With the vertical layout turned off, the layout no longer repositions the buttons. Each
		// ButtonDownAnimation then records its start data from the settled positions.
		btn_space.GetComponent<VerticalLayoutGroup>().enabled = false;
		//===========================
		// ボタンアニメーション.
		//===========================
		ButtonDownAnimation[] bda = btn_space.GetComponentsInChildren<ButtonDownAnimation>();
		if (bda != null)
		{
			for (int ct = 0; ct < bda.Length; ct++)
			{
				bda[ct].SetStartData();
			}
		}

		//===========================
		// ターン移行.
		//===========================
		m_turn_state = TURN_MAIN;

		// The main cursor group is started with its second argument set to true; the other menus
		// call StartCursor without it.
		m_hard.StartCursor(CUR_KIND_CMD, true);
	}
	//========================================
	/// <summary>
	/// メイン操作画面更新.
	/// </summary>
	private void Update_Main()
	{
		//===========================
		// ライセンスリンク表示プロセス.
		//===========================
		if (Update_EulaProc() == true) return;
		//===========================
		// データ選択画面プロセス.
		//===========================
		if (Update_SaveProc() == true) return;
		//===========================
		// 設定処理場処理.
		//===========================
		if (Update_ConfigProc() == true) return;
		//===========================
		// データ消去確認プロセス.
		//===========================
		if (CheckProc() == true) return;
		//===========================
		// 終了確認プロセス.
		//===========================
		if (QuitProc() == true) return;
		//===========================
		// ホームキー.
		//===========================
		if (GamePadController.PUSH_CROSS_ONE() == true)
		{
			// The cross button opens the quit confirmation. The button data is reset and the
			// method returns before any cursor or button handling this frame.
			SetQuitActive(true);
			SingletonMonoBehaviour<UIManager>.Instance.ResetButtonData();
			return;
		}
		//===========================
		// カーソル管理.
		//===========================
		m_hard.RequestProc(CUR_KIND_CMD, 0, false, false);
		//===========================
		// ボタン管理.
		//===========================
		switch (SingletonMonoBehaviour<UIManager>.Instance.GetButtonEvent(eButtonActionType.Select))
		{
			// GetButtonEvent(Select) returns the selected button's number, which is matched
			// against the CMD_KIND values.
			case CMD_KIND_CONTINUE:
				Main_RequestChangeMap(CMD_KIND_CONTINUE);
				break;
			case CMD_KIND_NEW:
				// With an auto-save slot present, a new game first asks for confirmation through
				// CheckProc; without one it starts straight away.
				if (m_auto_slot_exsist == true)
				{
					//===========================
					// 新規はじめから.
					//===========================
					SetCheckActive(true);
				}
				else
				{
					//===========================
					// とりあえずセーブスロットにデータがない場合は確認無しで進む.
					//===========================
					Main_RequestChangeMap(CMD_KIND_NEW);
				}
				break;
			case CMD_KIND_LOAD:
				// Load and options open sub-menus that Update_Main then polls through
				// Update_SaveProc and Update_ConfigProc.
				Save_SetEnable();
				break;
			case CMD_KIND_OPTION:
				Config_SetEnable();
				break;
			case CMD_KIND_DEBUG:
				Main_RequestChangeMap(CMD_KIND_DEBUG);
				break;
		}
	}
	/// <summary>
	/// マップの変更準備.
	/// </summary>
	/// <param name="_cmd">コマンド番号(ゲームスタート=123_,オプション=4,デバッグ=5,引継ぎ=6).</param>
	/// <param name="_eula_cancel">プライバシーポリシー確認を挟まないか.</param>
	private void Main_RequestChangeMap(int _cmd, bool _eula_cancel = false)
	{
		// The command is stored before either branch. If the EULA prompt is shown, Update_EulaProc
		// starts the same command once it is accepted, and Load_MapLoadAsync reads it later.
		m_cmd_select = _cmd;

		if (_eula_cancel == false && Eula_CheckNeed() == true)
		{
			//===========================
			// プライバシーポリシー確認.
			//===========================
			Eula_SetActive(true);
		}
		else
		{
			//===========================
			// 移動準備.
			//===========================
			SingletonMonoBehaviour<UIManager>.Instance.SetEventSystemEnable(false);
			// The UI event system is turned off so no more buttons are taken during the fade.
			// m_end_time and the FadeManager fade both use the same 1.0 s, which
			// Update_Load_FadeOutWait waits out.
			m_turn_state = TURN_LOAD_FADE_OUT_WAIT;
			m_end_time = Time.realtimeSinceStartup + LOAD_FADE_OUT_TIME;
			SingletonMonoBehaviour<FadeManager>.Instance.FadeIn(LOAD_FADE_OUT_TIME);
		}
	}
	#endregion
	#region 終了確認
	//==============================
	// 終了確認
	//==============================
	//========================================
	/// <summary>
	/// 機能終了確認メニュー有効設定.
	/// </summary>
	/// <param name="_active">有効フラグ.</param>
	private void SetQuitActive(bool _active)
	{
		// Hiding only clears the flag and the window; opening also moves the cursor to the quit
		// group.
		m_quit_proc = _active;
		m_canvas_quit.SetActive(_active);
		if (_active == false) return;
		m_hard.StartCursor(CUR_KIND_QUIT);
	}
	//========================================
	/// <summary>
	/// 機能終了確認メニュー.
	/// </summary>
	/// <returns>TRUE = 終了確認メニュー処理中.</returns>
	private bool QuitProc()
	{
		if (m_quit_proc == true)
		{
			//===========================
			// カーソル管理.
			//===========================
			m_hard.RequestProc(CUR_KIND_QUIT, BTN_KIND_QUIT, false, false);
			//===========================
			// 十字(キャンセル).
			//===========================
			if (GamePadController.PUSH_CROSS_ONE() == true)
			{
				UIManager.RequestBtnClick(m_canvas_quit.transform.Find(QUIT_CANCEL_BTN).gameObject);
			}

			// Yes exits through Application.Quit. No and Back close the window, and the main menu
			// takes input again from the next frame.
			eButtonUniqueType ui = (eButtonUniqueType)SingletonMonoBehaviour<UIManager>.Instance.GetButtonEvent(eButtonActionType.Unique);
			switch (ui)
			{
				case eButtonUniqueType.Menu_Common_Yse:
					Application.Quit();
					break;
				case eButtonUniqueType.Menu_Common_No:
				case eButtonUniqueType.Menu_Back:
					SetQuitActive(false);
					break;
			}
			// While the window is open this returns true every frame, so Update_Main handles
			// nothing else.
			return true;
		}
		return false;
	}
	#endregion
	#region 新規確認
	//==============================
	// 新規確認
	//==============================
	//========================================
	/// <summary>
	/// 機能新規確認メニュー有効設定.
	/// </summary>
	/// <param name="_active">有効フラグ.</param>
	private void SetCheckActive(bool _active)
	{
		// Same pattern as SetQuitActive: the cursor moves to the confirmation group only when the
		// window opens.
		m_check_proc = _active;
		m_check_window.SetActive(_active);
		if (_active == false) return;
		m_hard.StartCursor(CUR_KIND_CHECK);
	}
	//========================================
	/// <summary>
	/// 機能新規確認メニュー.
	/// </summary>
	/// <returns>TRUE = 新規確認メニュー処理中.</returns>
	private bool CheckProc()
	{
		if (m_check_proc == true)
		{
			//===========================
			// カーソル管理.
			//===========================
			m_hard.RequestProc(CUR_KIND_CHECK, BTN_KIND_CHECK, false, false);
			//===========================
			// ボタン管理.
			//===========================
			if (GamePadController.PUSH_CROSS_ONE() == true)
			{
				UIManager.RequestBtnClick(m_check_window.transform.Find(CHECK_CANCEL_BTN).gameObject);
			}

			// Yes goes on to Main_RequestChangeMap with a new game. Update_Main polls the EULA
			// before this menu, so an EULA prompt raised here takes over the frames that follow.
			// No and Back just close the window.
			eButtonUniqueType ui = (eButtonUniqueType)SingletonMonoBehaviour<UIManager>.Instance.GetButtonEvent(eButtonActionType.Unique);
			switch (ui)
			{
				case eButtonUniqueType.Menu_Common_Yse:
					Main_RequestChangeMap(CMD_KIND_NEW);
					break;
				case eButtonUniqueType.Menu_Common_No:
				case eButtonUniqueType.Menu_Back:
					SetCheckActive(false);
					break;
			}
			return true;
		}
		return false;
	}
	#endregion
	#region 冒険書一覧
	//==============================
	// 冒険書一覧
	//==============================
	//========================================
	/// <summary>
	/// 機能初期化.
	/// </summary>
	private void Save_Initialize()
	{
		// Same pattern as Config_Initialize: null fields make Save_SetEnable instantiate a fresh
		// list.
		m_save_obj = null;
		m_save_ctrl = null;
		m_save_proc = false;
	}
	//========================================
	/// <summary>
	/// 機能破棄.
	/// </summary>
	private void Save_Destroy()
	{
		// The controller's RequestDestroy comes before DestroyImmediate on its object. OnDestroy
		// calls this whether or not the list was ever opened, which the null checks allow.
		if (m_save_ctrl != null) { m_save_ctrl.RequestDestroy(); }
		if (m_save_obj != null)
		{
			//===========================
			// Prefab化による破棄.
			//===========================
			DestroyImmediate(m_save_obj);
		}
		Save_Initialize();
	}
	//========================================
	/// <summary>
	/// 機能有効設定.
	/// </summary>
	private void Save_SetEnable()
	{
		// As in Config_SetEnable, the flag is set first, and a missing SaveUIController makes
		// Save_Destroy clear it again.
		m_save_proc = true;
		if (m_save_obj == null)
		{
			//===========================
			// Prefab化.
			//===========================
			m_save_obj = Instantiate(SingletonMonoBehaviour<CacheManager>.Instance.GetPrefabCanvas(CacheManager.ePrefabCanvas.Save));
		}
		if (m_save_ctrl == null)
		{
			m_save_ctrl = m_save_obj.GetComponent<SaveUIController>();
		}
		if (m_save_ctrl == null)
		{
			Save_Destroy();
			return;
		}

		//===========================
		// コールバック設定.
		//===========================
		m_save_ctrl.Initialize(true, 0, () =>
		{
			// The first callback closes the list: it clears the flag, frees the instance and shows
			// the news again.
			m_save_proc = false;
			Save_Destroy();
			NewsShow();
		},
		(int _e) =>
		{
			// The second callback passes its number _e, with false, to
			// SaveDataManager.SaveLoadProc and then starts a continue. The third does the same but
			// starts a transfer instead.
			SingletonMonoBehaviour<SaveDataManager>.Instance.SaveLoadProc(false, _e);
			Main_RequestChangeMap(CMD_KIND_CONTINUE);
		},
		(int _e) =>
		{
			SingletonMonoBehaviour<SaveDataManager>.Instance.SaveLoadProc(false, _e);
			Main_RequestChangeMap(CMD_KIND_TRANSFOR);
		});
		// The news panel stays hidden while the list is open.
		NewsHide();
	}
	//========================================
	/// <summary>
	/// データ選択メニュー処理中かを調べる.
	/// </summary>
	/// <returns>TRUE = データ選択メニュー処理中.</returns>
	private bool Update_SaveProc()
	{
		if (m_save_proc == true)
		{
			if (m_save_ctrl != null)
			{
				// MainProc's result is ignored; the list counts as open until its close callback
				// clears m_save_proc.
				m_save_ctrl.MainProc();
			}
			return true;
		}
		return false;
	}
	#endregion
	#region 初期化/更新/破棄
	//==============================
	// 初期化/更新/破棄
	//==============================
	//========================================
	/// <summary>
	/// 初期化.
	/// </summary>
	private void Start()
	{
		// Start resets every sub-feature and hides all windows first, so the first Update sees
		// TURN_LOAD_WAIT with no menu flag set.
		m_turn_state = TURN_LOAD_WAIT;
		//================================================
		// 機能初期化.
		//================================================
		Save_Initialize();		// 冒険書一覧機能.
		Config_Initialize();	// 設定メニュー機能.
		Eula_Initialize();		// プライバシーポリシー機能.
		//================================================
		// Canvas(メイン操作画面).
		//================================================
		m_main_group.gameObject.SetActive(false);
		Main_SetCanvasActive(false);
		//================================================
		// Canvas(終了確認画面).
		//================================================
		SetQuitActive(false);
		//================================================
		// Canvas(新データ確認画面).
		//================================================
		SetCheckActive(false);
		//================================================
		// サウンド再生.
		//================================================
		SingletonMonoBehaviour<AudioManager>.Instance.BGM_Play(AudioName.GetBgmFileName(1));
		//================================================
		// タイトル背景.
		//================================================
		m_bg = null;
		// The background sprite and the effect prefab load asynchronously. Update_LoadWait polls
		// until both fields are non-null, so the order in which the loads finish does not matter.
		Addressables.LoadAsset<Sprite>(ASSET_BG).Completed += _e =>
		{
			m_bg = _e.Result;
		};
		//================================================
		// エフェクト.
		//================================================
		m_eff_obj = null;
		// The EN effect prefab is used only when the current language is EN; every other language
		// gets the default one.
		if (SingletonMonoBehaviour<LocaleManager>.Instance.m_now_language == eLocaleLanguage.EN)
		{
			Addressables.LoadAsset<GameObject>(ASSET_EFF_EN).Completed += _e =>
			{
				m_eff_obj = _e.Result;
			};
		}
		else
		{
			Addressables.LoadAsset<GameObject>(ASSET_EFF).Completed += _e =>
			{
				m_eff_obj = _e.Result;
			};
		}
		//================================================
		//	カーソル制御.
		//================================================
		if (m_hard == null)
		{
			// The cursor controller is fetched after the windows were hidden. That works because
			// each SetActive-style call made with false returns before touching m_hard.
			m_hard = this.gameObject.GetComponent<HardkeyCursolEntry>();
		}
		m_hard.Initialize();
		//================================================
		// ニュース機能.
		//================================================
		if (m_priritec_news == null)
		{
			// The news component is added and created only once, then NewsShow displays it while
			// the title is still loading.
			m_priritec_news = this.gameObject.AddComponent<PriritecNews>();
			// Japanese maps to "ja", and every other language to "en".
			m_priritec_news.Create(SingletonMonoBehaviour<LocaleManager>.Instance.m_now_language == eLocaleLanguage.JP ? "ja" : "en");
		}
		NewsShow();
	}
	//========================================
	/// <summary>
	/// 機能終了.
	/// </summary>
	protected override void OnDestroy()
	{
		// After the base clean-up, the references to the loaded assets are dropped. Only the
		// effect registered under EFF_KIND_ROID_2 is cleared through SS6_EffectManager, and only
		// if that manager still exists.
		base.OnDestroy();

		m_bg = null;
		m_eff_obj = null;
		SS6_EffectManager ss = SingletonMonoBehaviour<SS6_EffectManager>.Instance;
		if (ss != null)
		{
			ss.DataClear(EFF_KIND_ROID_2);
		}

		// NewsDestroy may already have run from Load_MapLoadAsync; its null check makes this
		// second call do nothing.
		NewsDestroy();

		//================================================
		// 機能初期化.
		//================================================
		Save_Destroy();		// 冒険書一覧機能.
		Config_Destroy();	// 設定メニュー機能.
	}
	//========================================
	/// <summary>
	/// アプリのサスペンド状態が変わった場合の処理.
	/// </summary>
	/// <param name="isPause">サスペンドならTRUE.</param>
	private void OnApplicationPause(bool isPause)
	{
		// On resume, if the save list or options menu is open, NewsHide runs one frame later
		// through Util.DelayMethodFrame.
		if (isPause == false)
		{
			if (m_save_proc == true || m_config_proc == true)
			{
				StartCoroutine(Util.DelayMethodFrame(1, () => { NewsHide(); }));
			}
		}
	}
	/// <summary>
	/// NewsShow, NewsHide and NewsDestroy all check m_priritec_news for null, so they are harmless
	/// after the news was destroyed for the map load.
	/// </summary>
	private void NewsShow()
	{
		if(m_priritec_news != null)
		{
			m_priritec_news.Show();
		}
	}
	private void NewsHide()
	{
		if (m_priritec_news != null)
		{
			m_priritec_news.Hide();
		}
	}
	private void NewsDestroy()
	{
		if (m_priritec_news == null) return;
		m_priritec_news.RequestDestroy();
		// Clearing the field is what makes later calls to the three news helpers do nothing.
		m_priritec_news = null;
	}

	//========================================
	/// <summary>
	/// 更新.
	/// </summary>
	private void Update()
	{
		// No turn is processed while a scene change is in progress.
		if (IsNowSceneChange() == true) return;

		// m_turn_state only moves forward: load wait, fade in, touch prompt, button fade, main
		// menu, load fade-out, then the idle TURN_MAP_LOAD_AFTER.
		switch (m_turn_state)
		{
			case TURN_LOAD_WAIT:		Update_LoadWait();			break;
			case TURN_FADE_IN_WAIT:		Update_FadeInWait();		break;
			case TURN_TOUCH_SCREEN:		Update_TouchScreen();		break;
			case TURN_MAIN_FADE_IN_WAIT:Update_Main_FadeIn();		break;
			case TURN_MAIN:				Update_Main();				break;
			case TURN_LOAD_FADE_OUT_WAIT:Update_Load_FadeOutWait();	break;
			case TURN_MAP_LOAD_AFTER:	/* 処理なし */				break;
		}
	}
	/// <summary>
	/// データロード待ち.
	/// </summary>
	private void Update_LoadWait()
	{
		//===========================
		// 背景データが準備無しだったら.
		//===========================
		if (m_bg == null || m_eff_obj == null) return;
		// Runs in the first frame in which both async loads have completed; the sprite goes onto
		// the bg child of the background canvas.
		m_canvas_bg.transform.Find(BG_IMG).gameObject.GetComponent<Image>().sprite = m_bg;
		//===========================
		// エフェクトを生成.
		//===========================
		SS6_EffectManager ss = SingletonMonoBehaviour<SS6_EffectManager>.Instance;
		Transform parent = m_canvas_eff.transform;
		Vector3 scale = new Vector3(1.0f, 1.0f, 1.0f);
		// All four effects share this seed and kind value. Each is created from its own copy of
		// the effect prefab at an attach point under the effect canvas, and both roid effects use
		// the same roid point.
		int seed = 1495904773;
		int kind = 4;
		//========================================
		int logo_index = ss.Create(kind, Instantiate(m_eff_obj), parent, false, parent.Find(EFF_LOGO).position, scale, seed, EFF_KIND_LOGO);
		ss.PlayWaiting(logo_index, kind);
		int len_index = ss.Create(kind, Instantiate(m_eff_obj), parent, false, parent.Find(EFF_LEN).position, scale, seed, EFF_KIND_LEN);
		ss.PlayWaiting(len_index, kind);
		int roid_1 = ss.Create(kind, Instantiate(m_eff_obj), parent, false, parent.Find(EFF_ROID).position, scale, seed, EFF_KIND_ROID_1);
		ss.PlayWaiting(roid_1, kind);
		int roid_2 = ss.Create(kind, Instantiate(m_eff_obj), parent, false, parent.Find(EFF_ROID).position, scale, seed, EFF_KIND_ROID_2);
		ss.PlayWaiting(roid_2, kind);
		//===========================
		// 表示順設定.
		//===========================
		ss.OrderSet(logo_index, kind, 1);
		// Together with the logo at 1, this sets the order from 1 to 4 as logo, roid_1, len,
		// roid_2.
		ss.OrderSet(roid_1, kind, 2);
		ss.OrderSet(len_index, kind, 3);
		ss.OrderSet(roid_2, kind, 4);
		//===========================
		// フェード再生.
		//===========================
		SingletonMonoBehaviour<FadeManager>.Instance.FadeOut(FADE_IN_TIME);
		// m_end_time marks the end of the 1.5 s fade; Update_FadeInWait shows the touch prompt
		// only after it.
		m_end_time = Time.realtimeSinceStartup + FADE_IN_TIME;
		m_turn_state = TURN_FADE_IN_WAIT;
	}
	/// <summary>
	/// フェードアニメーション終了待ち.
	/// </summary>
	private void Update_FadeInWait()
	{
		if (Time.realtimeSinceStartup < m_end_time) return;
		//===========================
		// メイン操作画面用Canvasの有効化設定.
		//===========================
		Main_SetCanvasActive(true);
		m_touch_screen.gameObject.SetActive(true);

		{
			Text touch_txt = m_touch_screen.GetComponentInChildren<Text>();
			touch_txt.UpdatePreferredSize(true, true);
			RectTransform child = (RectTransform)m_touch_screen.transform;
			// The prompt's rect is its text's preferred size plus 50 in each direction, so a 300
			// by 40 text gives 350 by 90.
			child.sizeDelta = new Vector2(touch_txt.preferredWidth + TOUCH_SCREEN_ADD_SIZE, touch_txt.preferredHeight + TOUCH_SCREEN_ADD_SIZE);
		}
		// The prompt starts invisible and rising, and input is ignored for the first 0.6 s
		// (TOUCH_SCREEN_WAIT_TIME).
		m_touch_screen.alpha = 0.0f;
		m_touch_screen_sign = true;
		m_turn_state = TURN_TOUCH_SCREEN;
		m_end_time = Time.realtimeSinceStartup + TOUCH_SCREEN_WAIT_TIME;
	}
	/// <summary>
	/// タッチスクリーン更新.
	/// </summary>
	private void Update_TouchScreen()
	{
		const bool f = true;
		// flag is sampled before the blink update. While it is true the blink still runs but
		// presses are ignored.
		bool flag = (Time.realtimeSinceStartup < m_end_time);
		// The blink is a triangle wave: alpha moves by deltaTime times 1.5 each frame, so one ramp
		// from 0 to 1 takes about 0.67 s.
		float time = Time.deltaTime * TOUCH_SCREEN_FLASH_SPEED;
		float alpha = m_touch_screen.alpha;
		// The loop carries any overshoot into the reversed direction. Rising from 0.9 with a step
		// of 0.15 reaches 1.05, turns to falling with 0.05 left over and ends at 0.95. A step
		// longer than a whole ramp bounces again.
		while (true)
		{
			if (m_touch_screen_sign == true)
			{
				alpha += time;
				if (alpha >= 1.0f)
				{
					m_touch_screen_sign ^= f;
					time = (alpha - 1.0f);
					alpha = 1.0f;
				}
				else
				{
					break;
				}
			}
			else
			{
				alpha -= time;
				if (alpha <= 0.0f)
				{
					m_touch_screen_sign ^= f;
					time = (0.0f - alpha);
					alpha = 0.0f;
				}
				else
				{
					break;
				}
			}
		}
		// Only the final alpha is written back to the CanvasGroup, once per frame.
		m_touch_screen.alpha = alpha;

		//===========================
		// 待ち時間終了まではキーに反応しない.
		//===========================
		if (flag == true) return;
		// A click anywhere, through MultiTouchManager, or the circle button continues; otherwise
		// the method returns and the prompt keeps blinking.
		if (SingletonMonoBehaviour<MultiTouchManager>.Instance.CheckTouch(eTouch.Click, true) == false &&
			GamePadController.PUSH_CIRCLE_ONE() == false) return;
		//===========================
		// どこか押されたら.
		//===========================
		SingletonMonoBehaviour<AudioManager>.Instance.SE_Play(AudioName.GetSeFileName(72));
		// The prompt is replaced by the button group at alpha 0 and not interactable;
		// Update_Main_FadeIn brings it in over 0.3 s from m_end_time.
		m_touch_screen.gameObject.SetActive(false);
		m_main_group.gameObject.SetActive(true);
		m_main_group.alpha = 0.0f;
		m_main_group.interactable = false;

		CopyRightUpdate();

		// Unavailable buttons are hidden before the fade starts, and this call also sets
		// m_auto_slot_exsist for Update_Main.
		Main_CheckCantUseBtnDisable();
		m_turn_state = TURN_MAIN_FADE_IN_WAIT;
		m_end_time = Time.realtimeSinceStartup + MAIN_FADE_IN_TIME;
	}

	/// <summary>
	/// コピーライトボタンの更新.
	/// </summary>
	private void CopyRightUpdate()
	{
		RectTransform copy_back = (RectTransform)m_main_group.transform.Find(COPY_RIGHT);

		Text copy_text = copy_back.gameObject.GetComponentInChildren<Text>();
		copy_text.UpdatePreferredSize(true, true);
		copy_back.sizeDelta = new Vector2(copy_text.preferredWidth + COPY_RIGHT_ADD_W, copy_text.preferredHeight + COPY_RIGHT_ADD_H);
	}
	#endregion
}
