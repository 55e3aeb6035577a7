/*
 * Runs the game's modal UI panels: a choice list, a system message dialog with zero, one or two
 * buttons, a talk window and a telop caption. It also keeps one shared record of the last button
 * press. Buttons registered through EntryButtonEvent write their press into ButtonData, and the
 * polling methods read and consume it through GetButtonEvent. UtilUI_Initialize must run before
 * any panel is used, because it finds the tagged panel objects and the HardkeyCursolEntry cursor
 * helper. After that, a Setting or Show call opens a panel, starts its fade coroutine and sets an
 * input wait deadline, and the matching Proc method is polled each frame until it reports the
 * close and starts the fade-out. Each panel keeps its own coroutine handle, so starting a new fade
 * first stops the running one.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

//----------------------------------------------------
//
//		UI画面の管理クラス
//
//----------------------------------------------------
public class UIManager : SingletonMonoBehaviour<UIManager> {
	//エディタ編集項目
	[SerializeField] private UIManagerObject SelfData = null;
	/// <summary>
	/// SetEventSystemEnable toggles this, and every toggle also clears the stored button press.
	/// </summary>
	[SerializeField] private EventSystem     MainEventSystem = null;

	//セーブ書き込みサークル表示
	public SaveWriteIconController m_save_write_icon = null;

	//UI実行関連
	private sButtonData ButtonData = new sButtonData();

	#region UIの処理フェーズ管理(選択肢)
	/// <summary>
	/// Found by tag in Select_Initialize and null until UtilUI_Initialize has run.
	/// </summary>
	private GameObject m_select_area = null;
	/// <summary>
	/// Absolute Time.time deadline; Select_Proc ignores input until it passes.
	/// </summary>
	private float m_select_waitTime = 0f;
	/// <summary>
	/// True from Select_Setting until Select_Proc returns a choice.
	/// </summary>
	private bool m_select_proc = false;
	private Coroutine m_select_coroutine = null;
	#endregion

	#region UIの処理フェーズ管理(システムメッセージ表示)
	/// <summary>
	/// Upward offset of the message text when buttons are shown, so the text clears the button row.
	/// </summary>
	private readonly float SYSMES_BTN_TEXT_ADD_Y = 60;
	/// <summary>
	/// Minimum window height when buttons are shown; the two widths below are the minimums for one
	/// and for two buttons.
	/// </summary>
	private readonly float SYSMES_BTN_WIN_MIN_H = 550;
	private readonly float SYSMES_BTN_SINGLE_WIN_MIN_W = 800;
	private readonly float SYSMES_BTN_DOUBLE_WIN_MIN_W = 850;
	/// <summary>
	/// Paths are relative to the system message window and are resolved with Transform.Find on
	/// every show.
	/// </summary>
	private readonly string SYSMES_BTN_PATH = "button_space";
	private readonly string SYSMES_BTN_SINGLE_PATH = "button_space/single";
	private readonly string SYSMES_BTN_DOUBLE_PATH = "button_space/double";
	/// <summary>
	/// Gamepad cross clicks this button: the "yes" button when there is one button, the "no" button
	/// when there are two.
	/// </summary>
	private readonly string SYSMES_BTN_SINGLE_CANCEL = "button_space/single/yes";
	private readonly string SYSMES_BTN_DOUBLE_CANCEL = "button_space/double/no";
	private readonly string SYSMES_BTN_YES_TEXT_PATH = "yes/text";
	private readonly string SYSMES_BTN_NO_TEXT_PATH = "no/text";
	/// <summary>
	/// Found by tag in SysMes_Initialize.
	/// </summary>
	private GameObject m_sys_mes_window = null;
	private float m_sys_mes_waitTime = 0f;
	private bool m_sys_mes_proc = false;
	/// <summary>
	/// Set from SysMes_Show's _evt and true after SysMes_Initialize; closing the message does not
	/// clear it, so it keeps its value until the next show or initialize.
	/// </summary>
	private bool m_sys_mes_proc_evt = false;
	private Coroutine m_sys_mes_coroutine = null;
	/// <summary>
	/// True only when the current message has one or two buttons; it switches SysMes_Proc between
	/// "tap anywhere" and button handling.
	/// </summary>
	private bool m_sys_mes_btn_proc = false;
	private int m_sys_mes_btn_count = 0;
	/// <summary>
	/// Cursor and button kinds passed to m_hard, chosen in SysMes_Show from the button count.
	/// </summary>
	private int m_sys_mes_btn_cur_kind = 0;
	private int m_sys_mes_btn_btn_kind = 0;
	/// <summary>
	/// Callbacks for the current message; cleared on each show and on close.
	/// </summary>
	private System.Action m_sys_mes_btn_yes_func = null;
	private System.Action m_sys_mes_btn_no_func = null;
	/// <summary>
	/// Kind identifiers passed to HardkeyCursolEntry; the CUR_ values go to StartCursor and
	/// RequestProc, the BTN_ values only to RequestProc.
	/// </summary>
	private const int CUR_KIND_SEL = 0;
	private const int CUR_KIND_SYSMES_SINGLE = 1;
	private const int CUR_KIND_SYSMES_DOUBLE = 2;
	private const int BTN_KIND_SEL = 0;
	private const int BTN_KIND_SYSMES_SINGLE = 1;
	private const int BTN_KIND_SYSMES_DOUBLE = 2;
	#endregion

	#region サブ画面の処理制御補助
	/// <summary>
	/// Taken from the tagged canvas on the first UtilUI_Initialize only, and reinitialized on every
	/// call.
	/// </summary>
	private HardkeyCursolEntry m_hard = null;
	#endregion

	#region 会話UI
	private Coroutine m_talk_coroutine = null;		//会話用コルーチン
	private GameObject m_talk_window = null;		//ウィンドウのオブジェクト参照
	/// <summary>
	/// Direction of the current or last talk fade, true for fading in; Talk_WindowSetActive reads
	/// it to ignore a repeat request while a fade runs.
	/// </summary>
	private bool m_talk_fadeProcInOut = false;	//フェード処理中の明暗
	#endregion

	#region テロップUI
	private const    string TELOP_SPACE               = "Panel_Telop";

	/// <summary>
	/// Relative to the tagged canvas, not to the telop window.
	/// </summary>
	private readonly string TELOP_TAP_IMG			 = TELOP_SPACE + "/tap_img_area/tap_img";	//テロップタップ画像
	/// <summary>
	/// Alpha change per second of the blinking tap image; at 1.9 one swing from 0 to 1 takes about
	/// 0.53 s.
	/// </summary>
	private const    float  TELOP_TAP_IMG_FLASH_SPEED = 1.9f;	//テロップタップ画像の点滅速度

	private Coroutine m_telop_coroutine = null;		//テロップ用のコルーチン
	private GameObject m_telop_window = null;		//ウィンドウのオブジェクト参照
	/// <summary>
	/// Absolute deadline before Telop_Proc accepts input.
	/// </summary>
	private float m_telop_waitTime = 0f;			//ウィンドウの表示待機時間

	/// <summary>
	/// Absolute Time.time at which an auto-hiding telop closes; read only while m_telop_auto_hide
	/// is true.
	/// </summary>
	private float     m_telop_auto_hide_time = 0f;	//テロップの自動消去までの時間
	private bool      m_telop_auto_hide      = false;

	// タップ用のアイコン表示オブジェクト
	private Image m_telop_tap_img = null;			//テロップタップ画像の参照
	/// <summary>
	/// True while the tap image alpha is rising, false while it is falling.
	/// </summary>
	private bool  m_telop_tap_fade_sign = false;	//テロップタップ画像の表示切り替え用

	// テロップ左詰め処理用文字列
	private readonly string[] TELOP_CONV_LEFT_WORD = {
												" %r",
												"　%r",
												" ,",
												"　,",
											};
	#endregion

	///////////////////////////
	// 初期化、片付け
	///////////////////////////
	void Awake () {
		// インスタンス登録
		CheckInstance ();
	}

	/// <summary>
	/// Stops every panel coroutine and drops the message callbacks.
	/// </summary>
	void OnDestroy () {
		// 片付け
		UtilUI_OnDestroy ();
	}

	//初期化
	void Start () {
		// Only clears the button record; the panels are set up by UtilUI_Initialize.
		Initialize ();
	}
	//初期化
	private void Initialize () {
		//リセット
		ResetButtonData ();
	}

	///////////////////////////
	// UIの動作関連
	///////////////////////////
	//オブジェクトの処理フラグ
	public void SetEventSystemEnable ( bool _enable ) {
		// The reset drops any press recorded before the toggle, so a stale press is not read after
		// input is turned back on.
		MainEventSystem.enabled = _enable;
		ResetButtonData ();
	}

	//処理フラグの取得
	public bool GetEventSystemEnable () {
		return MainEventSystem.enabled;
	}

	//メインイベントシステム取得
	public EventSystem GetEventSystem () {
		return MainEventSystem;
	}

	///////////////////////////
	// UIのボタン関連
	///////////////////////////
	//ボタンの反応リクエスト(処理関連イベントが動くかも知れないので注意)
	public static void RequestBtnClick ( GameObject _target ) {
		// ExecuteEvents.Execute runs the target's click handlers at once, so a handler set by
		// EntryButtonEvent has updated ButtonData before this returns.
		var pointer = new PointerEventData( EventSystem.current );
		ExecuteEvents.Execute( _target, pointer, ExecuteEvents.pointerClickHandler );
	}
	//ボタンの反応リクエスト(処理関連イベントが動くかも知れないので注意)
	public static void RequestBtnDown ( GameObject _target ) {
		var pointer = new PointerEventData( EventSystem.current );
		// Same as RequestBtnClick, but sends a pointer-down event.
		ExecuteEvents.Execute( _target, pointer, ExecuteEvents.pointerDownHandler );
	}
	//ボタンの反応リクエスト(処理関連イベントが動くかも知れないので注意)
	public static void RequestBtnUp ( GameObject _target ) {
		var pointer = new PointerEventData( EventSystem.current );
		// Same as RequestBtnClick, but sends a pointer-up event.
		ExecuteEvents.Execute( _target, pointer, ExecuteEvents.pointerUpHandler );
	}
	//ボタンの動作をリセット
	public void ResetButtonData () {
		ButtonData.Initialize ();
	}
	//ボタンの情報をセット
	public void EntryButtonEvent ( ButtonController _btn ) {
		// Replaces the button's event with a closure that records the press in ButtonData. The
		// closure reads _btn's GroupIndex and SelectIndex when the button is pressed, not when it
		// is registered.
		switch ( _btn.ActionType ) {
			case eButtonActionType.Yes:
				//YESの処理
				_btn.SetButtonEvent (() => {
										ButtonData.GroupIndex = _btn.GroupIndex;
										ButtonData.InputYesNo = true;
										ButtonData.InputResultYesNo = true;
									} );
				break;
			case eButtonActionType.No:
				//NOの処理
				_btn.SetButtonEvent (() => {
										ButtonData.GroupIndex = _btn.GroupIndex;
										ButtonData.InputYesNo = true;
										ButtonData.InputResultYesNo = false;
									} );
				break;
			case eButtonActionType.Select:
				//選択肢の処理
				if ( _btn.SelectIndex < 0 ) {
					// A negative index turns the button into Default and sets no event, so
					// pressing it records nothing.
					_btn.ActionType = eButtonActionType.Default;
				} else {
					_btn.SetButtonEvent (() => {
											ButtonData.GroupIndex = _btn.GroupIndex;
											ButtonData.InputSelect = true;
											ButtonData.SelectIndex = _btn.SelectIndex;
										} );
				}
				break;
			case eButtonActionType.List:
				//リスト候補の処理
				if ( _btn.SelectIndex < 0 ) {
					_btn.ActionType = eButtonActionType.Default;
				} else {
					_btn.SetButtonEvent (() => {
											ButtonData.GroupIndex = _btn.GroupIndex;
											ButtonData.InputSelect = true;
											ButtonData.SelectIndex = _btn.SelectIndex;
										} );
				}
				break;
			case eButtonActionType.Unique:
				//ユニーク処理
				if ( _btn.UniqueType == eButtonUniqueType.None ) {
					_btn.ActionType = eButtonActionType.Default;
				} else {
					_btn.SetButtonEvent (() => {
											ButtonData.GroupIndex = _btn.GroupIndex;
											ButtonData.InputUnique = true;
											ButtonData.UniqueType = _btn.UniqueType;
										} );
				}
				break;
		}
	}

	//動作対象から実際のボタンイベントを取得
	public int GetButtonEvent ( eButtonActionType _action = eButtonActionType.Unique, bool _isAfterResetCancel = false ) {
		// -1 means no press. For Yes the result is 1 after a yes press and -1 after a no press or
		// no press at all; No is the mirror, so after a no press GetButtonEvent(No) returns 1 and
		// GetButtonEvent(Yes) returns -1. Select and List return the stored SelectIndex, and
		// Unique returns the enum value as an int.
		int result = -1;
		switch ( _action ) {
			case eButtonActionType.Yes:
				if ( ButtonData.InputYesNo ) {
					result = ButtonData.InputResultYesNo ? 1 : -1;
				}
				break;
			case eButtonActionType.No:
				if ( ButtonData.InputYesNo ) {
					result = ButtonData.InputResultYesNo ? -1 : 1;
				}
				break;
			case eButtonActionType.Select:
			case eButtonActionType.List:
				if ( ButtonData.InputSelect ) {
					result = ButtonData.SelectIndex;
				}
				break;
			case eButtonActionType.Unique:
				if ( ButtonData.InputUnique ) {
					result = (int)ButtonData.UniqueType;
				}
				break;
		}

		//結果取得後リセットするか
		if ( !_isAfterResetCancel ) {
			// Clears only the flag for the queried category, which consumes the press. Yes and No
			// share InputYesNo, so reading one clears both. GroupIndex and the stored values stay
			// until ResetButtonData.
			switch ( _action ) {
				case eButtonActionType.Yes:
				case eButtonActionType.No:
					ButtonData.InputYesNo = false;
					break;
				case eButtonActionType.Select:
				case eButtonActionType.List:
					ButtonData.InputSelect = false;
					break;
				case eButtonActionType.Unique:
					ButtonData.InputUnique = false;
					break;
			}
		}
		return result;
	}

	//ボタングループ
	public int GetButtonGroup () {
		// Group of the most recent press; -1 after a reset.
		return ButtonData.GroupIndex;
	}

	///////////////////////////
	// 選択肢画面
	///////////////////////////
	//初期化
	private void Select_Initialize () {
		// FindGameObjectWithTag only finds active objects, so this must run while the area is
		// active; it then hides the area.
		m_select_area = GameObject.FindGameObjectWithTag ("UIs/Select/Area");
		m_select_area.SetActive (false);
		m_select_proc = false;
	}

	//コルーチン停止
	private void Select_StopCoroutine () {
		if ( m_select_coroutine != null ) {
			StopCoroutine (m_select_coroutine);
			m_select_coroutine = null;
		}
	}

	//セット
	public void Select_Setting ( int _count, string[] _texts, bool[] _interactables, int _default ) {
		//マップシーンであるなら
		MapScene map_scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<MapScene> ();
		// _texts and _interactables need at least _count entries. On a map scene its UI is hidden
		// here and shown again when Select_Proc returns a choice.
		if ( map_scene != null ) {
			//UIを消して、バックグラウンド動作禁止を促す
			map_scene.UI_RequestHideProc ( false, true );
		}

		//コルーチンを止める
		Select_StopCoroutine ();

		//表示
		m_select_area.SetActive ( true );
		//プレイヤーとキャラクターを停止させる
		CharacterManager.Instance.Player_Stop ();

		//とりあえず全部非表示
		var buttons = m_select_area.GetComponentsInChildren<ButtonController>();
		// Every collected button is hidden first, so only the first _count choices end up visible.
		for (int i = 0, max = buttons.Length; i < max; i++) {
			buttons[i].gameObject.SetActive( false );
		}
		//工程に
		int[] index = new int[_count];
		//Indexと並び順の照合を取る
		for (int i = 0; i < _count; i++) {
			// Maps choice i to the first button whose SelectIndex is i. For example, buttons in
			// hierarchy order with SelectIndex 2, 0, 1 give index {1, 2, 0}. If no button matches,
			// index[i] stays 0.
			for (int j = 0, max = buttons.Length; j < max; j++) {
				if ( i == buttons[j].SelectIndex ) {
					index[i] = j;
					break;
				}
			}
		}
		for (int i = 0; i < _count; i++) {
			int j = index[i];
			buttons[j].gameObject.SetActive( true );
			//ここでボタンを出したり
			buttons[j].gameObject.GetComponent<Button>().interactable = _interactables[i];
			buttons[j].gameObject.GetComponentInChildren<Text>().text = _texts[i];
		}

		//切り替え効果
		StartCoroutine (Util.DelayMethodFrame (1, () => {
			// The hardware-key cursor is started one frame later through Util.DelayMethodFrame.
			m_hard.StartCursor (CUR_KIND_SEL, true);
		}));
		float time = SelfData.m_select_fadeTime;
		m_select_coroutine = StartCoroutine ( Seleft_FadeProc ( true, time ) );
		//待機時間設定
		m_select_waitTime = Time.time + ( SelfData.m_select_waitTime + time );

		//処理フラグ立てる
		m_select_proc = true;
	}

	//選択肢処理
	public int Select_Proc () {
		//待機チェック
		if ( m_select_waitTime > Time.time ) {
			// Polled each frame. It returns -1 while waiting or when nothing is chosen, otherwise
			// the chosen SelectIndex, and then starts the fade-out.
			return -1;
		}

		//ハードウェアキーでのタッチ動作をリクエスト
		m_hard.RequestProc ( CUR_KIND_SEL, BTN_KIND_SEL, false, false );

		//結果を受け取る
		int result = GetButtonEvent (eButtonActionType.Select, false);
		//入力が無い場合は終了
		if ( result == -1 ) {
			return -1;
		}

		//マップシーンであるなら
		MapScene map_scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<MapScene> ();
		if ( map_scene != null ) {
			//UIを出して、バックグラウンド動作を解禁を促す
			map_scene.UI_RequestShowProc ( false, true );
		}

		//コルーチンを止める
		Select_StopCoroutine ();

		//切り替え効果
		m_select_coroutine = StartCoroutine ( Seleft_FadeProc ( false, SelfData.m_select_fadeTime ) );
		//処理フラグ折る
		m_select_proc = false;

		return result;
	}

	//選択肢の処理フラグ確認
	public bool Select_CheckProc () {
		return m_select_proc;
	}

	//選択肢設定のフェード
	private IEnumerator Seleft_FadeProc ( bool _active, float _time ) {
		// rate is the remaining fraction of _time. With _time 0.5 and 0.2 s elapsed, rate is 0.6,
		// so a fade-in targets alpha 0.4.
		CanvasGroup group = m_select_area.GetComponent<CanvasGroup>();
		if ( _time > 0.0f ) {
			float endTime = Time.time + _time;

			for ( ; ; ) {
				float rate = Mathf.Clamp01 ( (endTime - Time.time) / _time );
				if ( rate <= 0.0f ) {
					break;
				}

				if ( _active ) {
					//Activeするは加算
					rate = 1.0f - rate;
					// Alpha only moves toward the target direction, so a fade-in started on a
					// partly visible area continues from its current alpha instead of dropping
					// back.
					if ( group.alpha < rate ) {
						group.alpha = rate;
					}
				} else {
					//非Activeするは減算
					if ( group.alpha > rate ) {
						group.alpha = rate;
					}
				}

				yield return null;
			}
		}

		//念のため
		if ( _active ) {
			// Sets the exact end value, because the loop leaves on a frame before it reaches 1 or
			// 0; with _time at 0 or below, this is the only effect.
			group.alpha = 1.0f;
		} else {
			group.alpha = 0.0f;
			m_select_area.SetActive ( false );
		}

		// Clears the handle so the stop method knows nothing is running.
		m_select_coroutine = null;
	}

	///////////////////////////
	// システムメッセージ表示画面
	///////////////////////////
	//初期化
	private void SysMes_Initialize () {
		m_sys_mes_window = GameObject.FindGameObjectWithTag ("UIs/SysMes/Window");
		m_sys_mes_window.SetActive (false);
		m_sys_mes_proc = false;
		// Starts as true and is overwritten by each SysMes_Show.
		m_sys_mes_proc_evt = true;
	}

	//コルーチン停止
	private void SysMes_StopCoroutine () {
		if ( m_sys_mes_coroutine != null ) {
			StopCoroutine (m_sys_mes_coroutine);
			m_sys_mes_coroutine = null;
		}
	}

	//システムメッセージ毎のコールバックを解除
	private void SysMes_ResetFunction () {
		m_sys_mes_btn_yes_func = null;
		m_sys_mes_btn_no_func = null;
	}

	//システムメッセージ表示処理
	public void SysMes_Show ( bool _evt,
							  string _text,
							  int _btn_count = 0,
							  string _yes_text = "",
							  string _no_text = "",
							  System.Action _yes_func = null,
							  System.Action _no_func = null ) {
		//マップシーンであるなら
		MapScene map_scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<MapScene> ();
		// On a map scene the map UI is hidden while the message is up and shown again when
		// SysMes_Proc closes it.
		if ( map_scene != null ) {
			//UIを消して、バックグラウンド動作禁止を促す
			map_scene.UI_RequestHideProc ( false, true );
		}

		//イベント中かどうかの情報
		m_sys_mes_proc_evt = _evt;
		//コルーチンを止める
		SysMes_StopCoroutine ();
		//各処理の中身をリセット
		SysMes_ResetFunction ();

		//プレイヤーとキャラクターを停止させる
		CharacterManager.Instance.Player_Stop ();
		//表示
		m_sys_mes_window.SetActive ( true );

		//ボタンの処理切り替え
		GameObject btn_cont = null;
		m_sys_mes_btn_proc = true;
		// A count of 1 shows the single-button group and 2 the double group; any other count (0,
		// negative or 3 and up) hides the buttons, and the message then closes on any tap.
		switch ( _btn_count ) {
			case 1:
				m_sys_mes_window.transform.Find ( SYSMES_BTN_PATH ).gameObject.SetActive ( true );
				m_sys_mes_window.transform.Find ( SYSMES_BTN_DOUBLE_PATH ).gameObject.SetActive ( false );
				btn_cont = m_sys_mes_window.transform.Find ( SYSMES_BTN_SINGLE_PATH ).gameObject;
				btn_cont.SetActive ( true );
				break;
			case 2:
				m_sys_mes_window.transform.Find ( SYSMES_BTN_PATH ).gameObject.SetActive ( true );
				m_sys_mes_window.transform.Find ( SYSMES_BTN_SINGLE_PATH ).gameObject.SetActive ( false );
				btn_cont = m_sys_mes_window.transform.Find ( SYSMES_BTN_DOUBLE_PATH ).gameObject;
				btn_cont.SetActive ( true );
				break;
			default:
				m_sys_mes_btn_proc = false;
				m_sys_mes_window.transform.Find ( SYSMES_BTN_PATH ).gameObject.SetActive ( false );
				break;
		}

		//文字設定
		Text text = m_sys_mes_window.GetComponentInChildren<Text>();
		// "%r" in the message becomes a line break.
		text.text = _text.Replace ( "%r", "\n" );
		text.color = ConstantName.GetTextColor_Default ();
		{
			RectTransform text_rect = text.transform as RectTransform;
			// With buttons the text moves up by SYSMES_BTN_TEXT_ADD_Y; without them it stays at
			// the centre.
			text_rect.anchoredPosition = new Vector2 ( 0, m_sys_mes_btn_proc ? SYSMES_BTN_TEXT_ADD_Y : 0 );
		}

		//ウィンドウのサイズを作った文字から調整
		float x = text.preferredWidth + SelfData.m_sys_mes_addSize.x;
		float y = text.preferredHeight + SelfData.m_sys_mes_addSize.y;
		if ( m_sys_mes_btn_proc ) {
			x = Mathf.Max ( x, _btn_count == 1 ? SYSMES_BTN_SINGLE_WIN_MIN_W : SYSMES_BTN_DOUBLE_WIN_MIN_W );
			y = Mathf.Max ( y, SYSMES_BTN_WIN_MIN_H );
		}
		m_sys_mes_window.GetComponent<Image>().rectTransform.sizeDelta = new Vector2 ( x, y );

		//ボタンの情報を設定
		if ( m_sys_mes_btn_proc ) {
			//各情報を格納
			m_sys_mes_btn_count = _btn_count;
			// The yes label and callback apply for one or two buttons; the no label and callback
			// only for two.
			btn_cont.transform.Find ( SYSMES_BTN_YES_TEXT_PATH ).gameObject.GetComponent<Text>().text = _yes_text;
			m_sys_mes_btn_yes_func = _yes_func;

			//ボタンの数でさらに分岐
			if ( _btn_count == 2 ) {
				btn_cont.transform.Find ( SYSMES_BTN_NO_TEXT_PATH ).gameObject.GetComponent<Text>().text = _no_text;
				m_sys_mes_btn_no_func = _no_func;
			}

			//カーソルの種類を設定に忘れないようにする
			if ( _btn_count == 1 ) {
				// The else branch can only be the two-button case, because button mode is set only
				// for counts 1 and 2.
				m_sys_mes_btn_cur_kind = CUR_KIND_SYSMES_SINGLE;
				m_sys_mes_btn_btn_kind = BTN_KIND_SYSMES_SINGLE;
			} else {
				m_sys_mes_btn_cur_kind = CUR_KIND_SYSMES_DOUBLE;
				m_sys_mes_btn_btn_kind = BTN_KIND_SYSMES_DOUBLE;
			}

			//ポインタの表示
			m_hard.StartCursor ( m_sys_mes_btn_cur_kind, false );
		}

		//切り替え効果
		float time = SelfData.m_sys_mes_fadeTime;
		m_sys_mes_coroutine = StartCoroutine ( SysMes_Proc_Active ( true, time ) );
		//待機時間設定
		m_sys_mes_waitTime = Time.time + ( SelfData.m_sys_mes_waitTime + time );

		//処理フラグ立てる
		m_sys_mes_proc = true;
	}

	//システムメッセージ処理
	public bool SysMes_Proc () {
		//処理中
		if ( m_sys_mes_waitTime > Time.time ) {
			// Polled each frame. It returns true only on the frame the message closes.
			return false;
		}

		//結果
		bool res = false;
		System.Action func = null;

		// Without buttons, a touch click or gamepad circle closes the message.
		if ( !m_sys_mes_btn_proc ) {
			//タッチチェック
			res = MultiTouchManager.Instance.CheckTouch ( eTouch.Click, true );

			//ゲームパッドチェック
			if ( !res ) {
				res = GamePadController.PUSH_CIRCLE_ONE ();
			}
		} else {
			//ハードウェアキーでのタッチ動作をリクエスト
			m_hard.RequestProc ( m_sys_mes_btn_cur_kind, m_sys_mes_btn_btn_kind, false, false );

			//ポインタでは無いボタン解除も入れる
			if ( GamePadController.PUSH_CROSS_ONE () ) {
				// Cross clicks the cancel button through RequestBtnClick, which records the press
				// at once, so the GetButtonEvent read below sees it in the same frame.
				if ( m_sys_mes_btn_count == 1 ) {
					UIManager.RequestBtnClick ( m_sys_mes_window.transform.Find ( SYSMES_BTN_SINGLE_CANCEL ).gameObject );
				} else {
					UIManager.RequestBtnClick ( m_sys_mes_window.transform.Find ( SYSMES_BTN_DOUBLE_CANCEL ).gameObject );
				}
			}

			//結果出力
			switch ( (eButtonUniqueType)UIManager.Instance.GetButtonEvent ( eButtonActionType.Unique, false ) ) {
				case eButtonUniqueType.Menu_Common_Yse:
					res = true;
					// The callback is kept here and run after the close below, so a callback that
					// opens a new message is not closed by it.
					if ( m_sys_mes_btn_yes_func != null ) {
						func = m_sys_mes_btn_yes_func;
					}
					break;
				case eButtonUniqueType.Menu_Common_No:
					res = true;
					if ( m_sys_mes_btn_no_func != null ) {
						func = m_sys_mes_btn_no_func;
					}
					break;
			}
		}

		//カチッ
		if ( res ) {
			//マップシーンであるなら
			MapScene map_scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<MapScene> ();
			if ( map_scene != null ) {
				//UIを出して、バックグラウンド動作を解禁を促す
				map_scene.UI_RequestShowProc ( false, true );
			}

			//コルーチンを止める
			SysMes_StopCoroutine ();
			//各処理の中身をリセット
			SysMes_ResetFunction ();

			//アルファ値の変化とゲームオブジェクトのOFF
			m_sys_mes_coroutine = StartCoroutine ( SysMes_Proc_Active ( false, SelfData.m_sys_mes_fadeTime ) );
			//処理フラグ折る
			m_sys_mes_proc = false;

			if ( func != null ) {
				// Runs after m_sys_mes_proc is cleared, so SysMes_CheckProc reports no message
				// inside the callback.
				func ();
			}

			return true;
		}

		return false;
	}

	//システムメッセージ表示中かどうか確認(戻り値が真の時はなにかしらのシステムメッセージ系が表示中)
	public bool SysMes_CheckProc () {
		return m_sys_mes_proc;
	}

	//システムメッセージ表示中かどうかの確認(戻り値が真の時のみイベント関連のシステムメッセージ？が表示中)
	public bool SysMes_CheckProcEvt () {
		// Returns the _evt flag from the latest show, even after that message has closed.
		return m_sys_mes_proc_evt;
	}

	//システムメッセージの切り替え用
	private IEnumerator SysMes_Proc_Active ( bool _active, float _time ) {
		// Same fade rule as the choice list: alpha only moves toward its target, and the end value
		// is set exactly.
		CanvasGroup group = m_sys_mes_window.GetComponent<CanvasGroup>();
		if ( _time > 0.0f ) {
			float endTime = Time.time + _time;
		
			for ( ; ; ) {
				float rate = Mathf.Clamp01 ( (endTime - Time.time) / _time );
				if ( rate <= 0.0f ) {
					break;
				}

				if ( _active ) {
					//Activeするは加算
					rate = 1.0f - rate;
					if ( group.alpha < rate ) {
						group.alpha = rate;
					}
				} else {
					//非Activeするは減算
					if ( group.alpha > rate ) {
						group.alpha = rate;
					}
				}
				
				yield return null;
			}
		}

		//念のため
		if ( _active ) {
			group.alpha = 1.0f;
		} else {
			group.alpha = 0.0f;
			m_sys_mes_window.SetActive ( false );
		}

		m_sys_mes_coroutine = null;
	}

	#region // システムメッセージ関連で同時に呼び出すもの
	///////////////////////////
	// 会話関連
	///////////////////////////
	//初期化
	private void Talk_Initialize () {
		// Needs the window active for the tag lookup and then hides it.
		m_talk_window = GameObject.FindGameObjectWithTag ( "UIs/Talk/Window" );
		m_talk_window.SetActive ( false );
	}

	//コルーチン停止
	private void Talk_StopCoroutine () {
		//コルーチンを止める
		if ( m_talk_coroutine != null ) {
			StopCoroutine ( m_talk_coroutine );
			m_talk_coroutine = null;
		}
	}

	//テキストコンポーネントを作成
	public void Talk_GetTextCtrl ( ref Text _title, ref Text _message, ref Image _tap ) {
		bool m_flag = false;
		// The tag lookups below only find active objects, so a hidden window is shown for the
		// lookup and hidden again.
		if ( !m_talk_window.activeInHierarchy ) {
			m_flag = true;
			m_talk_window.SetActive ( true );
		}

		//テキストの専用コンポーネントを取得
		_title = GameObject.FindGameObjectWithTag ( "UIs/Talk/Text_Title" ).GetComponent<Text> ();
		_message = GameObject.FindGameObjectWithTag ( "UIs/Talk/Text_Message" ).GetComponent<Text> ();
		_tap = GameObject.FindGameObjectWithTag ( "UIs/Talk/TapWait" ).GetComponent<Image> ();

		if ( m_flag ) {
			m_talk_window.SetActive ( false );
		}
	}

	//ウィンドウのオンオフ
	public void Talk_WindowSetActive ( bool _active, bool _skip_coroutine, float _proc_time ) {
		// While a fade runs, a request in the same direction is ignored; while idle, a request
		// matching the current active state is ignored. A reverse request stops the running fade
		// and starts a new one.
		if ( m_talk_coroutine != null ) {
			//処理速度への干渉防止
			if ( _active == m_talk_fadeProcInOut ) {
				return;
			}
		} else {
			//無駄な効果処理の回避
			if ( _active == m_talk_window.activeInHierarchy ) {
				return;
			}
		}

		//コルーチンを止める
		Talk_StopCoroutine ();

		//切り替え効果
		float time = _skip_coroutine ? 0.0f : SelfData.m_talk_fadeTime;
		if ( _proc_time >= 0.0f ) {
			time = _proc_time;
		} 
		m_talk_coroutine = StartCoroutine ( Talk_Proc_Active ( _active, time ) );
	}

	//内部処理用
	private IEnumerator Talk_Proc_Active ( bool _active, float _time ) {
		//処理中の状態のみ先に変更
		m_talk_fadeProcInOut = _active;

		// The window is activated even for a fade-out, so the CanvasGroup can animate.
		m_talk_window.SetActive ( true );

		//フェードイン、フェードアウト用のオブジェクトを取得
		CanvasGroup m_image = m_talk_window.GetComponent<CanvasGroup> ();

		if ( _time > 0.0f ) {
			float endTime = Time.time + _time;

			for ( ;; ) {
				float rate = Mathf.Clamp01 ( ( endTime - Time.time ) / _time );

				if ( rate <= 0.0f ) {
					break;
				}

				if ( _active ) {
					rate = 1.0f - rate;
				}

				// Unlike the choice and message fades, alpha is set directly every frame, so a
				// reversed fade jumps to the new curve instead of continuing from the current
				// alpha.
				m_image.alpha = rate;
				yield return null;
			}
		}
		//念のため
		if ( _active ) {
			m_image.alpha = 1.0f;
		} else {
			m_image.alpha = 0.0f;
			m_talk_window.SetActive ( false );
		}

		m_talk_coroutine = null;
	}
	#endregion // システムメッセージ関連で同時に呼び出すもの

	#region // テロップ関連
	///////////////////////////
	// テロップ関連
	///////////////////////////

	//初期化
	private void Telop_Initialize () {
		// The tap image is found from the canvas by path and starts invisible and inactive.
		Transform canvas = GameObject.FindGameObjectWithTag ( "UIs/Canvas" ).transform;

		m_telop_window = GameObject.FindGameObjectWithTag ( "UIs/Telop/Window" );
		m_telop_window.SetActive ( false );

		m_telop_tap_img = canvas.Find ( TELOP_TAP_IMG ).gameObject.GetComponent<Image>();
		m_telop_tap_img.SetAlpha ( 0.0f );
		m_telop_tap_img.gameObject.SetActive ( false );
	}

	//コルーチン停止
	private void Telop_StopCoroutine () {
		// The tap image is hidden only when a running fade was stopped.
		if ( m_telop_coroutine != null ) {
			StopCoroutine ( m_telop_coroutine );
			m_telop_coroutine = null;

			m_telop_tap_img.gameObject.SetActive ( false );
		}
	}

	//ウィンドウの色設定
	public void Telop_SetColor ( Color _color ) {
		m_telop_window.GetComponent<Image> ().color = _color;
	}

	//テロップ表示
	public void Telop_Show ( string _text, float _x, float _y, float _w, float _h, Color? _color = null ) {
		//コルーチンを止める
		Telop_StopCoroutine ();

		//表示
		m_telop_window.SetActive ( true );

		//ウィンドウの色設定
		if ( _color.HasValue ) {
			Telop_SetColor ( _color.Value );
		}

		//特殊タグ用処理
		foreach ( string code in TELOP_CONV_LEFT_WORD ) {
			// Each code in TELOP_CONV_LEFT_WORD is handled in turn, which removes the space run
			// before every "%r" and ",".
			_text = Telop_ConvertToLeftAline ( _text, code );
		}

		//文字設定
		Text text = m_telop_window.GetComponentInChildren<Text>();
		text.text = _text.Replace ( "%r", "\n" );
		text.alignment = TextAnchor.MiddleLeft;
		text.UpdatePreferredSize ( true, true );

		//ウィンドウのサイズを作った文字から調整
		RectTransform rect = m_telop_window.GetComponent<RectTransform>();

		// _x, _y, _w and _h are fractions of a 1920x1080 layout. When
		// Util.GetCanvasScalerWidthOrHeight is true, the vertical values are scaled by display
		// height / 1080 / canvas scale. For example, with display height 540 and canvas scale 0.5,
		// the factor is 0.5 / 0.5 = 1, so _y 0.1 gives 108.
		float canvasScale = Util.GetCanvasScalerScreenRate ();
		//横固定か縦固定か
		if ( Util.GetCanvasScalerWidthOrHeight () ) {
			//縦固定
			float displayScale = Util.GetPlayDisplaySizeH () / 1080.0f;
			rect.anchoredPosition = new Vector2 ( 1920.0f * _x, 1080.0f * _y * displayScale / canvasScale );
			rect.sizeDelta = new Vector2 ( 1920.0f * _w, 1080.0f * _h * displayScale / canvasScale );
		} else {
			//横固定
			float displayScale = Util.GetPlayDisplaySizeW () / 1920.0f;
			rect.anchoredPosition = new Vector2 ( 1920.0f * _x * displayScale / canvasScale, 1080.0f * _y );
			rect.sizeDelta = new Vector2 ( 1920.0f * _w * displayScale / canvasScale, 1080.0f * _h );
		}

		//切り替え効果
		float time = SelfData.m_telop_fadeTime;
		m_telop_coroutine = StartCoroutine ( Telop_Proc_Active ( true, time ) );
		//待機時間設定
		m_telop_waitTime = Time.time + (SelfData.m_telop_waitTime + time);

		// Every show clears auto-hide, so Telop_SetHideTime must be called after Telop_Show.
		m_telop_auto_hide_time = 0.0f;
		m_telop_auto_hide      = false;

		//タップ画像
		m_telop_tap_img.gameObject.SetActive ( true );
		m_telop_tap_img.SetAlpha ( 0.0f );
		// The tap image starts invisible and blinks upward from alpha 0.
		m_telop_tap_fade_sign = true;
	}

	//自動消去までの時間
	public void Telop_SetHideTime ( float _time ) {
		m_telop_auto_hide = true;
		// Turns on auto-hide, with a deadline measured from now.
		m_telop_auto_hide_time = Time.time + _time;
	}

	//テロップ表示の処理
	public bool Telop_Proc () {
		//処理中
		if ( m_telop_waitTime > Time.time ) {
			return false;
		}

		//タッチチェック
		bool res = MultiTouchManager.Instance.CheckTouch ( eTouch.Click, true );

		//ゲームパッドチェック
		if ( !res ) {
			res = GamePadController.PUSH_CIRCLE_ONE ();
		}

		// While auto-hiding, touch and circle are ignored and the telop closes only once the
		// deadline has passed.
		if ( m_telop_auto_hide ) {
			//自動消去の場合は操作させない
			res = false;
			if ( m_telop_auto_hide_time < Time.time ) {
				//一定時間経過後に自動で消す
				res = true;
			}
		}
		if ( !m_telop_auto_hide ) {
			//タップ画像の表示制御
			float now_alpha = m_telop_tap_img.color.a;
			// Moves alpha along a triangle wave and carries any overshoot into the reverse
			// direction. For example, at 0.98 rising with a step of 0.05 it reaches 1.03, flips,
			// and ends at 0.97 falling. The loop repeats only when a step is larger than a full
			// swing.
			float alpha = Time.deltaTime * TELOP_TAP_IMG_FLASH_SPEED;
			for ( ; ; ) {
				if ( m_telop_tap_fade_sign ) {
					now_alpha += alpha;
					if ( now_alpha >= 1.0f ) {
						m_telop_tap_fade_sign = !m_telop_tap_fade_sign;
						alpha = now_alpha - 1.0f;
						now_alpha = 1.0f;
					} else {
						break;
					}
				} else {
					now_alpha -= alpha;
					if ( now_alpha <= 0.0f ) {
						m_telop_tap_fade_sign = !m_telop_tap_fade_sign;
						alpha = 0.0f - now_alpha;
						now_alpha = 0.0f;
					} else {
						break;
					}
				}
			}
			m_telop_tap_img.SetAlpha ( now_alpha );
		}

		//カチッ
		if ( res ) {
			// During auto-hide the blink is skipped, so the tap image stays at its alpha until it
			// is hidden here.
			m_telop_tap_img.gameObject.SetActive ( false );

			//コルーチンを止める
			Telop_StopCoroutine ();

			//切り替え効果
			m_telop_coroutine = StartCoroutine ( Telop_Proc_Active ( false, SelfData.m_telop_fadeTime ) );

			return true;
		}

		return false;
	}

	//内部処理用
	private IEnumerator Telop_Proc_Active ( bool _active, float _time ) {
		// Same direct alpha fade as the talk window; a fade-out deactivates the telop window at
		// the end.
		CanvasGroup m_image = m_telop_window.GetComponent<CanvasGroup>();

		if ( _time > 0.0f ) {
			float endTime = Time.time + _time;

			for ( ; ; ) {
				float rate = Mathf.Clamp01 ( (endTime - Time.time) / _time );

				if ( rate <= 0.0f ) {
					break;
				}

				if ( _active ) {
					rate = 1.0f - rate;
				}

				m_image.alpha = rate;
				yield return null;
			}
		}

		//念のため
		if ( _active ) {
			m_image.alpha = 1.0f;
		} else {
			m_image.alpha = 0.0f;
			m_telop_window.SetActive ( false );
		}

		m_telop_coroutine = null;
	}

	//テキストを左詰め
	private string Telop_ConvertToLeftAline ( string _text, string _code ) {
		if ( string.IsNullOrEmpty ( _text ) ) {
			return _text;
		}

		try {
			int index = _text.IndexOf ( _code );
			int first = -1;

			while ( index >= 0 ) {
				if ( first == -1 ) {
					first = index;
				}

				//空白文字なら減らしていく
				string code = _text.Substring ( index, 1 );
				if ( code == " " || code == "　" ) {
					index -= 1;

					if ( index >= 0 ) {
						continue;
					}
				}

				//消去
				_text = _text.Remove ( index + 1, first - index );

				index = _text.IndexOf ( _code );
				first = -1;
			}
		} catch {
			//失敗時に元の文字列を返す
			return _text;
		}

		return _text;
	}
	#endregion // テロップ関連
	///////////////////////////
	// 未分類
	///////////////////////////
	//全UIに関する制御の初期化
	public void UtilUI_Initialize () {
		// Each call looks up every panel again; the tagged objects must be active at that moment,
		// and each panel initializer hides them.
		if ( m_hard == null ) {
			m_hard = GameObject.FindGameObjectWithTag ( "UIs/Canvas" ).GetComponent<HardkeyCursolEntry>();
		}
		//ハードウェアキー周りの初期化
		m_hard.Initialize ();

		//会話関連
		Talk_Initialize ();

		//選択肢
		Select_Initialize ();

		//システムメッセージ
		SysMes_Initialize ();

		//テロップ
		Telop_Initialize ();
	}

	//片付け 但しInitializeでは呼ばない
	private void UtilUI_OnDestroy () {
		//会話関連の停止
		Talk_StopCoroutine ();

		//システムメッセージの停止
		SysMes_StopCoroutine ();

		//テロップの停止と消去
		Telop_StopCoroutine ();

		//選択肢の停止と消去
		Select_StopCoroutine ();

		//システムメッセージのコールバック解除
		SysMes_ResetFunction ();
	}
}


//----------------------------------------------------
//
//		構造体：UIの操作動作
//
//----------------------------------------------------
public struct sButtonData {
	/// <summary>
	/// UIManager keeps this struct by value in a field, and the button closures change that field,
	/// so a copy taken earlier would not show later presses. GroupIndex is -1 until a press is
	/// recorded.
	/// </summary>
	public int GroupIndex;					//ボタングループ識別用(GroupName直叩きは減速速度低下につながるので数字化)
	public bool InputYesNo;					//YesOrNoのボタンが押された
	public bool InputResultYesNo;			//YesOrNoのボタンの選択結果
	public bool InputSelect;				//何かしらの選択肢が押された
	public int SelectIndex;					//基本ボタン以外の選択した物のインデックス
	public bool InputUnique;				//ユニークボタンが押された
	public eButtonUniqueType UniqueType;	//ユニークボタンの種類

	//リセット
	public void Initialize () {
		// -1 indexes and None mark "no press" for GetButtonGroup and GetButtonEvent.
		GroupIndex = -1;
		InputYesNo = false;
		InputResultYesNo = false;
		InputSelect = false;
		SelectIndex = -1;
		InputUnique = false;
		UniqueType = eButtonUniqueType.None;
	}
}
