/*
 * Reads gamepad direction and confirm keys and turns them into cursor moves over arrays of UI
 * buttons. Awake sets up GamePadController before registering the singleton, and Update advances
 * its key state so that the static PUSH_ checks see current input. HardKeyProc and
 * HardKeyProcAtScrollList both read the pressed direction through GetPushKey. They pick the next
 * button through NearPointSearchScript and then place the cursor with EtcRefreshCursol. The
 * scroll-list variant first lets the list scroll and keeps a static flag saying whether the
 * previous press changed anything. Both return 0 up, 1 down, 2 left, 3 right, 4 confirm or -1 for
 * no key.
 */
using UnityEngine;
using System;
using System.Diagnostics;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// ゲームパッド（ハードキー）管理クラス
/// 本クラスはInitialieが実行されている前提の元に動作します
/// すなわち、ハードキー対応のUIクラスを使っていない場合、正常に動かない可能性があります
public class GamePadManager : SingletonMonoBehaviour<GamePadManager> {
	//! ハードキー判定から除外するデバイス名
	private static readonly string[] SKIP_DEVICE_NAME = {
		"uinput-fpc",
		"Virtual",
	};
	/// <summary>
	/// Shared by every HardKeyProcAtScrollList call: true when the last direction press scrolled
	/// the list or moved the cursor, and handed to HardkeyScroll on the next press.
	/// </summary>
	private static bool prev_moved = true;

	//-----------------------------------------------------------
	// デフォルト関数
	//-----------------------------------------------------------
	void Awake () {
		GamePadController.CreateInitialize();
		this.CheckInstance();
	}

	/// <summary>
	/// ハードキー状態の更新
	/// </summary>
	void Update () {
		GamePadController.KeyStateProcLast();
		// Unscaled delta keeps key timing advancing even while Time.timeScale is zero.
		GamePadController.KeyStateUpdate(Time.unscaledDeltaTime);
	}

	/// ジョイスティックが使用されているかの確認
	public bool CheckHardKeyEnable()
	{
		string[] joystick_names = Input.GetJoystickNames();
		// A null name array or no joysticks at all means no hard keys.
		if (null == joystick_names || joystick_names.Length <= 0)
		{
			return false;
		}

		int num = joystick_names.Length;

		bool ret = false;
		bool skipFlag = false;

		// The first name that is neither empty nor an exact match for an excluded device makes the
		// result true; e.g. {"", "Virtual", "Pad"} returns true on "Pad", while {"Virtual"}
		// returns false.
		for (int i = 0; i < num; i++) {
			if (string.IsNullOrEmpty(joystick_names[i]))
			{
				continue;
			}

			skipFlag = false;
			foreach (string item in SKIP_DEVICE_NAME) {
				if (joystick_names[i].Equals(item))
				{
					skipFlag = true;
					break;
				}
			}

			if (skipFlag)
			{
				continue;
			}

			ret = true;
			break;
		}


		return ret;
	}

	//! ハードキー処理
	//! 1番上のボタンをデフォルト値に設定可能
	public static int HardKeyProc(Button[] _buttons, ref int _cur_no, GameObject _cursol_obj=null, bool _dic_key_cancel=false, Hardkey_CursorSC _cur_sc=null, bool _use_anchored_pos = false)
	{

		int retKey = GetPushKey();
		if (retKey >= 0 && !_dic_key_cancel)
		{
			// With no current selection, the nearest button is searched from the screen centre in
			// the pressed direction.
			if (_cur_no < 0)
			{
				// CIRCLEボタンのみの場合、強制的に選択状態に持っていく
				_cur_no		   = NearPointSearchScript.ButtonNearPoint( _buttons, _cur_no, Screen.width / 2f, Screen.height / 2f, retKey, _cur_sc, _use_anchored_pos );
			}
			else
			{
				_cur_no = NearPointSearchScript.ButtonNearPoint( _buttons, _cur_no, _buttons[_cur_no], retKey, _cur_sc, _use_anchored_pos );
			}

			// Cursor layout flags come from the settings asset when one is given; otherwise the
			// cursor is only moved and shown.
			if( _cur_sc != null )
			{
				EtcRefreshCursol(_buttons, _cur_no, _cursol_obj, _cur_sc.m_parent_update, _cur_sc.m_size_update, _cur_sc.m_size_w_rate, _cur_sc.m_size_h_rate, _cur_sc.m_scale_update);
			}
			else
			{
				EtcRefreshCursol(_buttons, _cur_no, _cursol_obj, false, false, 1.0f, 1.0f, false );
			}
		}
		// CIRCLEボタンを押したら、現在選択されているボタンを押した扱いにする
		else if (GamePadController.PUSH_CIRCLE_ONE() && !_dic_key_cancel && _cur_no >= 0)
		{
			UIManager.RequestBtnClick(_buttons[_cur_no].gameObject);
		// Confirm is reported as 4 so callers can tell it apart from the direction codes 0 to 3.
		retKey = 4;
		}

		return retKey;

	}

	//! カーソルなど、設定したボタンに勘合させる処理
	public static void EtcRefreshCursol(Button[] _buttons, int _cur_no, GameObject _cursol_obj=null, bool _parent_update=false, bool _size_update=false, float _size_w_rate=1.0f, float _size_h_rate=1.0f, bool _scale_update = false)
	{
		// With a cursor image, the cursor is laid over the selected button; without one, the
		// buttons' own select and deselect visuals show the choice.
		if (_cursol_obj != null)
		{
			if( _cur_no >= 0 )
			{
				Image cursor_img = _cursol_obj.GetComponent<Image>();
				cursor_img.enabled = true;

				if (_parent_update)
				{
					cursor_img.transform.parent = _buttons[_cur_no].transform;
				}


				if( _size_update )
				{
					//キャストして受け取る（キャストないと、値渡しされない）
					Vector2 v = ((RectTransform)_buttons[_cur_no].transform).sizeDelta;

					//間隔の設定
					if (_size_w_rate > 0.0f)
					{
						// A rate of zero or below leaves that axis at the button's own size; e.g.
						// width 200 with rate 1.1 gives 220.
						v.x *= _size_w_rate;
					}
					if (_size_h_rate > 0.0f)
					{
						v.y *= _size_h_rate;
					}

					cursor_img.rectTransform.sizeDelta = v;
				}

				if( _scale_update )
				{
					cursor_img.rectTransform.localScale = ((RectTransform)_buttons[_cur_no].transform).localScale;
				}

				// 親子関係を作ったボタン評価の場合、0から開始してあげると上手くいく
				if ( _parent_update )
				{
					cursor_img.transform.localPosition = Vector3.zero;
				}

				RectTransform cur_rect = (RectTransform)_buttons[_cur_no].transform;
				cursor_img.rectTransform.position = cur_rect.position;

				//カーソル位置補正を実装
				Vector2 cor = cursor_img.rectTransform.pivot - cur_rect.pivot;
				// Pivot difference times button size lines up the cursor's pivot with the
				// button's; e.g. cursor pivot (0.5,0.5), button pivot (0,0) and size (200,80)
				// shift the cursor by (100,40).
				if (cor != Vector2.zero) {
					cursor_img.rectTransform.anchoredPosition = new Vector2(cursor_img.rectTransform.anchoredPosition.x + cor.x * cur_rect.sizeDelta.x,
						cursor_img.rectTransform.anchoredPosition.y + cor.y * cur_rect.sizeDelta.y);
				}


			}
			else
			{
				// A negative index hides the cursor, detaching it from its button first if it was
				// parented.
				if( _parent_update )
				{
					_cursol_obj.transform.parent = null;
				}
				_cursol_obj.GetComponent<Image>().enabled = false;
			}

		}
		//対象オブジェクトが無い場合、ボタンのOnSelectEventを使用して動かす
		else
		{
			// Every button is deselected first so only the current one stays highlighted.
			foreach (Button btn in _buttons)
			{
				btn.OnDeselect(null);
			}

			if (_cur_no >= 0)
			{
				_buttons[_cur_no].OnSelect(null);
			}
		}
	}


	//! ハードキーのどれかが押されたかをチェックする
	public static int GetPushKey()
	{
		//! キー押されたかチェック
		int retKey = -1;
		// Later checks overwrite earlier ones, so when several directions are held, right wins
		// over left, left over down and down over up; e.g. up plus right returns 3.
		if (GamePadController.PUSH_UP())
		{ 
			retKey = 0;
		}
		if (GamePadController.PUSH_DOWN())
		{ 
			retKey = 1;
		}
		if (GamePadController.PUSH_LEFT())
		{ 
			retKey = 2;
		}
		if (GamePadController.PUSH_RIGHT())
		{ 
			retKey = 3;
		}

		return retKey;
	}





	//---------------------------------------------------------
	// リストスクロールがある場合。
	//---------------------------------------------------------

	// ハードキー選択中
	public static int HardKeyProcAtScrollList(Func<ScrollListController> _list_func, Button[] _buttons, ref int _cur_no, GameObject _cursol_obj = null, bool _dic_key_cancel = false, Hardkey_CursorSC _cur_sc = null, bool _use_anchored_pos = false) {

		bool need_re_search = true;

		int retKey = GetPushKey();
		if (retKey >= 0 && !_dic_key_cancel) {
			bool is_list_update = false;
			bool is_active = false;
			if( _list_func != null ) {
				int h_move = 0;
				int v_move = 0;
				// Up and down become vertical steps of +1 and -1, left and right horizontal steps
				// of -1 and +1.
				switch( retKey ) {
					case 0:
					v_move = 1;
					break;

					case 1:
					v_move = -1;
					break;

					case 2:
					h_move = -1;
					break;

					case 3:
					h_move = 1;
					break;
				}

				is_list_update = _list_func().HardkeyScroll(_buttons[_cur_no].gameObject, h_move, v_move, prev_moved);
				// need_re_search is always true, so is_active is the negation of CheckNeedScroll.
				is_active = _list_func().CheckNeedScroll() ^ need_re_search;
			}

			int prev = _cur_no;

			if( !is_list_update ) {
				if (_cur_no < 0) {
					_cur_no		   = NearPointSearchScript.ButtonNearPoint( _buttons, _cur_no, Screen.width / 2f, Screen.height / 2f, retKey, _cur_sc, _use_anchored_pos, is_active );
				} else {
					_cur_no = NearPointSearchScript.ButtonNearPoint( _buttons, _cur_no, _buttons[_cur_no], retKey, _cur_sc, _use_anchored_pos, is_active );
				}
			}
			else {
				// After a scroll the cursor moves to the button SerachLastPoint finds; the flag
				// passed is true for down and left presses.
				_cur_no = NearPointSearchScript.SerachLastPoint(_buttons, retKey == 1 || retKey == 2);
			}

			if( _cur_sc != null ) {
				EtcRefreshCursol(_buttons, _cur_no, _cursol_obj, _cur_sc.m_parent_update, _cur_sc.m_size_update, _cur_sc.m_size_w_rate, _cur_sc.m_size_h_rate, _cur_sc.m_scale_update);
			}
			else {
				EtcRefreshCursol(_buttons, _cur_no, _cursol_obj, false, false, 1.0f, 1.0f, false);
			}

			// A scroll or a changed index clicks the newly selected button and sets prev_moved; a
			// press that changed nothing clears it.
			if( is_list_update || _cur_no != prev ) {

			    UIManager.RequestBtnClick(_buttons[_cur_no].gameObject);
				prev_moved = true;
			}
			else {
				prev_moved = false;
			}
		}
		// CIRCLEボタンを押したら、現在選択されているボタンを押した扱いにする
		else if (GamePadController.PUSH_CIRCLE_ONE() && !_dic_key_cancel && _cur_no >= 0) {
			UIManager.RequestBtnClick(_buttons[_cur_no].gameObject);
		retKey = 4;
		}

		return retKey;

	}



	//-----------------------------------------------------------
	// その他、汎用関数
	//-----------------------------------------------------------
	
	/// Log出力メソッド
	[Conditional("BUILD_TYPE_DEBUG")]
	private void Log(object _message){ UnityEngine.Debug.Log(_message); }

}
