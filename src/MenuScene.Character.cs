/*
 * Runs the character management screen of the menu: a three-page view (status, equipment, passive)
 * for one selected party member, two slot-selection modes for equipment and passive changes, a
 * blocking check window, and a portrait loaded asynchronously through Addressables.
 * Chara_Initialize registers the UI objects by index, places the icon row, hides the selection
 * widgets and starts the first portrait load. Each call of Chara_MainProc then routes input
 * through layers in order: tutorial, check window, character switching, then either slot selection
 * or the normal page buttons, and it returns as soon as one layer handles the call. State is
 * shared through exInt and exBool: exInt[0] is the current page, exInt[5] the highlighted slot,
 * exInt[9] the mode handed to menu 3, and exBool[1] and exBool[3] flag equipment and passive
 * selection. The portrait coroutine's handle is kept so that a new selection, Chara_Remove or
 * Chara_Destroy can stop it before another starts.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using UnityEngine.AddressableAssets;

/// <summary>
/// メニュー:キャラ管理
/// </summary>
public partial class MenuScene : MonoBehaviour
{
	//================================================================================
	// 変数(private)
	//================================================================================

	// アイコンサイズ変更
	private float	m_chara_icon_def_pos	= -1;

	//================================================================================
	// 関数(private)
	//================================================================================
	/// <summary>
	/// 初期化(キャラ)
	/// </summary>
	private void Chara_Initialize()
	{
		// ハードキー
		if(m_chara_hard == null)
		{
			// The HardkeyCursolEntry is looked up once and then cached, but Initialize still runs
			// on every entry to reset it.
			m_chara_hard = GetNowCanvas().GetComponent<HardkeyCursolEntry>();
		}
		m_chara_hard.Initialize();

		// GameObject取得
		SetGameObjectToIndex(	"Menu/Char/PageStatus"		,  0);
		// Every later GetGameObjectToIndex call in this file relies on these indices: 3, 4 and 5
		// are shown and hidden together by both selection modes, 8 and 6 are their opposites, 10
		// holds the slot buttons, 9 holds the passive panel and 11 is the check window.
		SetGameObjectToIndex(	"Menu/Char/PageEquip"		,  1);
		SetGameObjectToIndex(	"Menu/Char/PageCount"		,  2);
		SetGameObjectToIndex(	"Menu/Char/PageCursol"		,  3);
		SetGameObjectToIndex(	"Menu/Char/UnderBand"		,  4);
		SetGameObjectToIndex(	"Menu/Char/BackHide"		,  5);
		SetGameObjectToIndex(	"Menu/Char/DefaultButtonSpace",6);
		SetGameObjectToIndex(	"Menu/Char/EquipButtonSpace",  7);
		SetGameObjectToIndex(	"Menu/Char/ChangeButton"	,  8);
		SetGameObjectToIndex(	"Menu/Char/ValueWindow"		,  9);
		SetGameObjectToIndex(	"Menu/Char/ValueWindowButton",10);
		SetGameObjectToIndex(	"Menu/Char/CheckWindow"		,11);

		// キャラアイコン配置
		Chara_SetCharaIcon();

		// ウインドウ非表示
		GetGameObjectToIndex(10).SetActive(false);
		// Selection widgets start hidden and the check window and tutorial start closed, so the
		// screen opens in browsing state.
		GetGameObjectToIndex( 7).SetActive(false);
		GetGameObjectToIndex( 3).SetActive(false);
		GetGameObjectToIndex( 5).SetActive(false);
		GetGameObjectToIndex( 4).SetActive(false);
		Chara_CheckWindowActive(false);
		Tuto_SetActive(false);

		// PageView初期化
		exInt[0] = 0;
		// This must run after Chara_SetCharaIcon, which resets m_chara_select_index to 0 and reads
		// the party count that the status page depends on.
		Chara_SetPage(exInt[0]);

		// ウィンドウ非選択初期化表示
		exBool[1] = false;
		// Both selection modes start off; Chara_MainProc reads these two flags to decide whether
		// slot input is handled.
		exBool[3] = false;

		// ロード初期処理
		Chara_LoadInitialize();

		// 画像リクエスト
		Chara_RequestLoad();
	}
	
	/// <summary>
	/// メイン(キャラ)
	/// </summary>
	private void Chara_MainProc()
	{
		// チュートリアルポップ
		if(Tuto_Proc(m_chara_hard, 4, 4))
		{
			// A true result means the tutorial popup consumed this call, so no other input is
			// read.
			return;
		}

		// チェックウィンドウ更新
		if(Chara_CheckWindowProc() == true)
		{
			// While the check window is open it consumes all input, including the call that closes
			// it.
			return;
		}

		// キャラスキップ
		bool change_menu = (exBool[1])||(exBool[3]);
		// Switching characters works in browsing and in selection modes; the flag lets the
		// re-rendered page keep its selection state.
		if(Chara_ChangeCharaProc(change_menu))
		{
			// A switch clears the button data, so no other button event is handled in the same
			// call.
			return;
		}

		// 装備解説・ゴッド効果時
		if(change_menu)
		{
			// [Xbox]戻るボタンの階層
			if(GamePadController.PUSH_CROSS_ONE())
			{
				// Gamepad cancel becomes a click on the back button, so it arrives below as an
				// ordinary Menu_Back event.
				UIManager.RequestBtnClick(GetNowCanvas().transform.Find(CHARA_BACK_BTN_PATH).gameObject);
			}

			if (exBool[3])
			{
				// In passive mode the cursor entry is driven with 3,3 here, and the up, down and
				// confirm slot handling below is not used.
				m_chara_hard.RequestProc(3,3,false,true);

			}
			else
			{
				// [Xbox]装備欄選択階層
				int zoneChange = -1;
				// Slots wrap from 0 to 2: up from 0 gives 2 and down from 2 gives 0. Confirm
				// re-clicks the highlighted slot. The chosen slot is clicked through its
				// EquipButton object, so it comes back as a Menu_Common_Slot event.
				if(GamePadController.PUSH_UP_ONE())
				{
					zoneChange = exInt[5] -1;
					if(zoneChange < 0) zoneChange = 2;
				}
				else if(GamePadController.PUSH_DOWN_ONE())
				{
					zoneChange = exInt[5] +1;
					if(zoneChange > 2) zoneChange = 0;
				}
				else if(GamePadController.PUSH_CIRCLE_ONE())
				{
					zoneChange = exInt[5];
				}
				// With no input, zoneChange stays -1, which matches no case.
				switch(zoneChange)
				{
					case 0: UIManager.RequestBtnClick(GetGameObjectToIndex(10).transform.Find("EquipButton_0").gameObject); break;
					case 1: UIManager.RequestBtnClick(GetGameObjectToIndex(10).transform.Find("EquipButton_1").gameObject); break;
					case 2: UIManager.RequestBtnClick(GetGameObjectToIndex(10).transform.Find("EquipButton_2").gameObject); break;
				}
			}


			// 戻る
			const int EQUIP_BUTTON_NONE = -1;
			const int EQUIP_BUTTON_0 = 0;
			const int EQUIP_BUTTON_1 = 1;
			const int EQUIP_BUTTON_2 = 2;
			int select_index = EQUIP_BUTTON_NONE;

			// Back leaves whichever selection mode is active; the three slot events set
			// select_index.
			switch((eButtonUniqueType)UI.GetButtonEvent(eButtonActionType.Unique))
			{
				// 戻る
				case eButtonUniqueType.Menu_Back:
				{
					// 装備変更モード戻る
					if(exBool[1])
					{
						MenuCharChangEquipSelectButton(false);
					}
					// ゴッドパッシブ変更モード戻る
					if(exBool[3])
					{
						Chara_ChangePassiveSelect(false);
					}
					// Returning here means leaving a mode never triggers the slot handling or a
					// menu change.
					return;
				}

				// 共通
				case eButtonUniqueType.Menu_Common_Slot_0: select_index = EQUIP_BUTTON_0; break;
				case eButtonUniqueType.Menu_Common_Slot_1: select_index = EQUIP_BUTTON_1; break;
				case eButtonUniqueType.Menu_Common_Slot_2: select_index = EQUIP_BUTTON_2; break;
			}

			// 装備・ゴッドパットボタン
			if(select_index != EQUIP_BUTTON_NONE)
			{
				const int CHANGE_BUTTON_0 = 0;
				const int CHANGE_BUTTON_1 = 1;
				// A click on a different slot only moves the highlight, and a click on the
				// highlighted slot confirms. For example, with exInt[5] = 0, clicking slot 1
				// highlights it, and clicking slot 1 again opens menu 3.
				if(exInt[5] != select_index)
				{
					// Moving the highlight uses GetSE_Cursor(true), while confirming uses the call
					// without an argument.
					SingletonMonoBehaviour<AudioManager>.Instance.SE_Play(AudioName.GetSeFileName(ConstantName.GetSE_Cursor(true)));
	
					exInt[5] = select_index;
				}
				else
				{
					SingletonMonoBehaviour<AudioManager>.Instance.SE_Play(AudioName.GetSeFileName(ConstantName.GetSE_Cursor()));
					// 装備・ゴッド効果変更
					if(exBool[1])exInt[9] = CHANGE_BUTTON_0;
					// exInt[9] tells menu 3 which mode opened it: 0 for equipment and 1 for
					// passive.
					if(exBool[3])exInt[9] = CHANGE_BUTTON_1;

					RequestChangeMenu(3);
				}
			}
			// In selection mode the browsing buttons below are never handled.
			return;
		}

		// カーソル初期化表示
		if(exBool[0] == false)
		{
			// Cursor group 0 is driven only while exBool[0] is false; the same flag decides below
			// whether Back leaves the menu.
			m_chara_hard.RequestProc(0,0);
		}

		// [Xbox]戻るボタンの階層
		if(GamePadController.PUSH_CROSS_ONE())
		{
			UIManager.RequestBtnClick(GetNowCanvas().transform.Find(CHARA_BACK_BTN_PATH).gameObject);
		}

		// [Xbox]装備変更＞ゴッド効果
		if(GamePadController.PUSH_TRIANGLE_ONE())
		{
			// Gamepad triangle clicks the change button (index 8), which both selection modes
			// hide.
			UIManager.RequestBtnClick(GetGameObjectToIndex(8));
		}

	
		switch((eButtonUniqueType)UI.GetButtonEvent(eButtonActionType.Unique))
		{
			// 戻る
			case eButtonUniqueType.Menu_Back:
			{
				// With exBool[0] false, Back goes to menu 0. Otherwise it leaves equipment
				// selection and stays on this screen.
				if(exBool[0] == false)
				{
					RequestChangeMenu(0);
					return;
				}
				MenuCharChangEquipSelectButton(false);
				return;
			}

			// ページ変更
			case eButtonUniqueType.Menu_Char_Change:
			{
				exInt[0]++;
				// Pages cycle 0→1→2→0, so from page 2 the counter returns to "1/3".
				if(exInt[0] >= 3)
				{
					exInt[0] = 0;
				}

				Chara_SetPage(exInt[0]);
				break;
			}

			// スキル一覧
			case eButtonUniqueType.Menu_Char_Skill:
			{
				RequestChangeMenu(4);
				break;
			}

			// ゴッド効果
			case eButtonUniqueType.Menu_Char_Gods:
			{
				// When G000_CHOICE_BUTTON_JUDGE is set, the check window opens instead of passive
				// selection; the equipment change case below follows the same rule.
				if(SingletonMonoBehaviour<EventManager>.Instance.CheckFlag((int)ADV_FLAGS.G000_CHOICE_BUTTON_JUDGE))
				{
					Chara_CheckWindowActive(true);
				}
				else
				{
					Chara_ChangePassiveSelect(true);

					if(Tuto_CheckNeed(0))
					{
						// チュートリアル発生
						Tuto_SetActive(true, 0, m_chara_hard, 4);
					}
				}
				break;
			}

			// 装備一覧
			case eButtonUniqueType.Menu_Char_Equip_Strength:
			{
				RequestChangeMenu(2);
				return;
			}

			// 装備変更
			case eButtonUniqueType.Menu_Char_Equip_Change:
			{
				if(SingletonMonoBehaviour<EventManager>.Instance.CheckFlag((int)ADV_FLAGS.G000_CHOICE_BUTTON_JUDGE))
				{
					Chara_CheckWindowActive(true);
				}
				else
				{
					MenuCharChangEquipSelectButton(true);
				}
				return;
			}
		}
	}

	/// <summary>
	/// キャラ切り替え操作
	/// </summary>
	private bool Chara_ChangeCharaProc(bool _now_equip_change)
	{
		// [Xbox]キャラスキップ
		if(GamePadController.PUSH_L1_ONE())
		{
			// L1 and R1 become clicks on the arrow buttons, so gamepad and pointer share the
			// Menu_Char_Prev and Menu_Char_Next path below.
			UIManager.RequestBtnClick(GetNowCanvas().transform.Find(CHARA_CHANGE_L_BTN_PATH).gameObject);
		}
		if(GamePadController.PUSH_R1_ONE())
		{
			UIManager.RequestBtnClick(GetNowCanvas().transform.Find(CHARA_CHANGE_R_BTN_PATH).gameObject);
		}

		// This read happens before the other event switches in Chara_MainProc, so a switch event
		// is consumed here first.
		switch((eButtonUniqueType)UI.GetButtonEvent(eButtonActionType.Unique, true)) // チュートリアル無視
		{
			// キャラ切り替え
			case eButtonUniqueType.Menu_Char_Next:
			{
				Chara_ChangeChara(+1, _now_equip_change);
				// Resetting the button data keeps the switch event from also reaching the later
				// switches in the same call.
				SingletonMonoBehaviour<UIManager>.Instance.ResetButtonData();
				return true;
			}
			case eButtonUniqueType.Menu_Char_Prev:
			{
				Chara_ChangeChara(-1, _now_equip_change);
				SingletonMonoBehaviour<UIManager>.Instance.ResetButtonData();
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 削除(キャラ)
	/// </summary>
	private void Chara_Remove(int _state)
	{
		// コルーチン
		Chara_LoadStopCoroutine();
		// Any portrait load is stopped and the load state is cleared, but the images' alpha is
		// left untouched because _hide_cancel is true.
		Chara_LoadInitialize(true);
		
		switch(_state)
		{
			case 2:
			case 4:
			{
				break;
			}
		}
	}

	/// <summary>
	/// 消滅(キャラ)
	/// </summary>
	private void Chara_Destroy()
	{
		// コルーチン
		Chara_LoadStopCoroutine();
	}

	/// <summary>
	/// 戻る
	/// </summary>
	private void MenuChara_ComeBack(int _state)
	{
		switch(_state)
		{
			case 2:
			case 4:
			{
				// Coming back from menu 2 re-renders the current page; coming back from menu 4
				// leaves it as it is.
				if(_state == 2)
				{
					Chara_SetPage(exInt[0]);
				}
				break;
			}

			// ゴッドパッシブから戻る
			case (3):
			{
				// Coming back from menu 3 rebuilds the page with _select and _come_back both true,
				// which only the passive page uses.
				Chara_SetPage(exInt[0], true, true);
				break;
			}
		}
	}
	
	/// <summary>
	/// 装備変更選択
	/// </summary>
	private void MenuCharChangEquipSelectButton(bool _select)
	{
		// x ^ true equals !x, so the change button and the default button space are visible
		// exactly when selection is off.
		const bool NOT_FLAG = true;
		//左右キー選択_Xbox対応
		GetGameObjectToIndex(8).SetActive(_select ^ NOT_FLAG);
		GetGameObjectToIndex(6).SetActive(_select ^ NOT_FLAG);

		// 装備変更時は自動的に装備で装備品変更可能状態
		if(_select)
		{
			// Entering equipment selection forces page 1 so that the equipment slots are on
			// screen.
			exInt[0] = 1;
			Chara_SetPage(exInt[0]);
		}

		// 変更ボタン
		GetGameObjectToIndex(3).SetActive(_select);
		GetGameObjectToIndex(5).SetActive(_select);
		GetGameObjectToIndex(4).SetActive(_select);

		// 変更ボタンボタン
		GameObject m_btn = GetGameObjectToIndex(10);
		// m_btn is captured by the delayed callback below, so it is read into a local first.
		m_btn.SetActive(_select);

		// 決定・戻るボタン
		GetGameObjectToIndex(7).SetActive(_select);

		// 設定
		exBool[1] = _select;

		// 初期化
		if(_select)
		{
			// The highlight starts at slot 0 on every entry into the mode.
			exInt[5] = 0;

			// ResetData is deferred by one frame through Util.DelayMethodFrame instead of being
			// called right after SetActive.
			StartCoroutine(
				Util.DelayMethodFrame(
					1,
					() =>
					{
						m_btn.GetComponent<ButtonItemListControll>().ResetData();
					}
				)
			);

			//装備可能ボタン描画
			bool[] btn_use_line = new bool[3]{true, true, true};
			// Each array element enables one slot button by position; here all three are enabled.
			MenuChara_SetChangeButtonInteractables(btn_use_line);
		}
		// Cursor group 0, the left and right keys, is disabled while a slot is being chosen and
		// enabled again on leaving.
		if( _select )
        {
			//装備中なので左右キー消しておく
			m_chara_hard.SetCursolActive(0,false);
		}else
        {
			//装備してないので左右キー付ける
			m_chara_hard.SetCursolActive(0,true);
		}
    }

	/// <summary>
	/// ゴッド効果変更選択
	/// </summary>
	private void Chara_ChangePassiveSelect(bool _select)
	{
		// Unlike equipment selection, this mode never shows window 10 or space 7;
		// Chara_SetPage_UIActive also keeps 10 hidden on page 2.
		const bool NOT_FLAG = true;
	
		// ウィンドウ
		GetGameObjectToIndex(3).SetActive(_select);
		GetGameObjectToIndex(5).SetActive(_select);
		GetGameObjectToIndex(4).SetActive(_select);

		// 決定・戻るボタン
		GetGameObjectToIndex(8).SetActive(_select ^ NOT_FLAG);
		GetGameObjectToIndex(6).SetActive(_select ^ NOT_FLAG);

		// 設定
		exBool[3] = _select;

		// ゴッドパッシブ変更時は自動的にゴッドパッシブで変更可能状態
		if(_select)
		{
			// Passive selection forces page 2 with the highlight on slot 0, and passes _select so
			// the page is built in select state.
			exInt[0] = 2;
			exInt[5] = 0;
			Chara_SetPage(exInt[0], _select);
		}
		
		if( _select )
        {
			//装備中なので左右キー消しておく
			m_chara_hard.SetCursolActive(0,false);
		}else
        {
			//装備してないので左右キー付ける
			m_chara_hard.SetCursolActive(0,true);
		}
	}

	/// <summary>
	/// 変更ボタンの描画制限(bool型配列で返す順番は0から)
	/// </summary>
	private void MenuChara_SetChangeButtonInteractables(bool[] _actives)
	{
		ButtonController[] m_changeButtons=GetGameObjectToIndex(10).GetComponentsInChildren<ButtonController>();
		foreach(var button in m_changeButtons)
		{
			// The slot position is the button's UniqueType minus 3250, so each ButtonController
			// under object 10 needs a type whose offset is a valid index into _actives (0 to 2 for
			// the array built above).
			int id =(int)button.UniqueType-3250;
			button.gameObject.GetComponent<Button>().interactable=_actives[id];
		}
	}
	
	/// <summary>
	/// チェックウィンドウ有効
	/// </summary>
	private void Chara_CheckWindowActive(bool _active)
	{
		// Chara_CheckWindowProc tests this flag, and window 11 is shown or hidden with it.
		m_chara_check_window_proc	= _active;
		GetGameObjectToIndex(11).SetActive(_active);
		if(_active)
		{
			// Opening the window moves the hardkey cursor to group 2, the group that
			// Chara_CheckWindowProc drives.
			m_chara_hard.StartCursor(2,false);
		}
	}

	/// <summary>
	/// チェックウィンドウ更新 (true:実行中)
	/// </summary>
	private bool Chara_CheckWindowProc()
	{
		if(m_chara_check_window_proc == false)
		{
			return false;
		}

		// [Xbox]戻るボタンの階層
		if(GamePadController.PUSH_CROSS_ONE())
		{
			UIManager.RequestBtnClick(GetNowCanvas().transform.Find(CHARA_BACK_BTN_PATH).gameObject);
		}

		m_chara_hard.RequestProc(2,2);
		switch((eButtonUniqueType)UI.GetButtonEvent(eButtonActionType.Unique))
		{
			case eButtonUniqueType.Menu_Back:
			// Back and Yes both just close the window; nothing else happens on Yes.
			case eButtonUniqueType.Menu_Common_Yse:
			{
				// 戻る
				Chara_CheckWindowActive(false);
				break;
			}
		}

		// The result is true even on the closing call, so the caller skips the rest of that call.
		return true;
	}

	/// <summary>
	/// ロード初期化
	/// </summary>
	private void Chara_LoadInitialize(bool _hide_cancel=false)
	{
		// Clearing these makes Chara_RequestLoad treat the next request as new; index -1 matches
		// no character.
		m_chara_stop_coroutine	= null;
		m_chara_load_complated	= false;
		m_chara_load_index		= -1;

		// Chara_Remove passes true to reset only the state and leave the images' alpha as it is.
		if(_hide_cancel)
		{
			return;
		}

		// アルファ初期化
		Chara_GetLoadCharaImage().SetAlpha(0f);
		// Portrait, spinner bar and dot text start invisible, and the load coroutine fades them.
		Chara_GetLoadBar().SetAlpha(0f);
		Chara_GetLoadText().SetAlpha(0f);
	}
	
	/// <summary>
	/// ロードコルーチン停止
	/// </summary>
	private void Chara_LoadStopCoroutine()
	{
		// Stopping the coroutine does not cancel the Addressables operation, so its Completed
		// handler checks the index itself before it writes the sprite.
		if(m_chara_stop_coroutine != null)
		{
			StopCoroutine(m_chara_stop_coroutine);
			m_chara_stop_coroutine = null;
		}
	}
	
	/// <summary>
	/// 画像ロードリクエスト
	/// </summary>
	private void Chara_RequestLoad()
	{
		// ロード済み
		if(m_chara_load_complated == true)
		{
			// 同じキャラリクエスト
			if(m_chara_load_index == m_chara_select_index)
			{
				// If the same character is already fully loaded there is nothing to do. Otherwise
				// any running load is stopped first, so only one coroutine animates the images.
				return;
			}
		}
		
		Chara_LoadStopCoroutine();
		m_chara_stop_coroutine = StartCoroutine(Chara_LoadProc());
	}
	
	/// <summary>
	/// ロードコルーチン
	/// </summary>
	private IEnumerator Chara_LoadProc()
	{
		// 初期化
		{
			m_chara_load_complated	= false;
			// Chara_RequestLoad compares this with the selection to skip repeated requests.
			m_chara_load_index		= m_chara_select_index;
		}

		// ロード
		Image	chara_img	= Chara_GetLoadCharaImage();
		Image	load_bar	= Chara_GetLoadBar();
		Text	load_text	= Chara_GetLoadText();
		{
			bool	initialize = true;
			
			bool	fade_proc			= true;
			int		text_period_count	= 0;

			Vector3 bar_angle	= load_bar.rectTransform.localEulerAngles;

			// Timers: fade over 0.1 s, one bar turn per 1 s, and one dot per
			// CHARA_LOAD_TEXT_PROC_TIME.
			float	fade_time = Time.time + 0.1f;
			float	bar_time = Time.time + 1f;
			float	text_time = Time.time + CHARA_LOAD_TEXT_PROC_TIME;

            var progress = Addressables.LoadAsset<Sprite>(
                CHAR_RES_PATH + SingletonMonoBehaviour<SaveDataManager>.Instance.Chara_GetEntryIDAtIndex(m_chara_load_index));
            // load_index is captured so a late completion can be checked against
            // m_chara_load_index. For example, a load for index 2 that finishes after a newer run
            // has set 3 is discarded.
            int load_index = m_chara_load_index;
            progress.Completed += _e =>
            {
                if(load_index == m_chara_load_index)
                {
                    chara_img.sprite = _e.Result;
                }
            };

            // If the operation is already done, the loop body never runs and the images jump
            // straight to their final alphas.
            while (progress.IsDone == false)
			{
				// 初期化
				if(initialize)
				{
					// The first pass only sets the bar to 0° and writes the base text; the
					// animation starts on the next pass.
					initialize = false;

					bar_angle.z = 0f;
					load_bar.rectTransform.localEulerAngles = bar_angle;

					// ドット
					load_text.text = LocaleTextNames.GetLocaleText(0);
				}
				else
				{
					float	rate	= 0f;

					// アルファ
					if(fade_proc)
					{
						// rate falls from 1 to 0 over 0.1 s, so 0.05 s in it is 0.5.
						rate = Mathf.Clamp01((fade_time-Time.time)/0.1f);
						if(rate <= 0f)
						{
							// The pass that reaches 0 still applies alpha 0 to the portrait and 1
							// to the bar and text before the fade stops.
							fade_proc = false;
						}

						// アイコン
						if(rate < chara_img.color.a)
						{
							// The portrait alpha is only ever lowered and the bar and text alpha
							// (1 - rate) only ever raised, so a value already past its target is
							// not pulled back.
							chara_img.SetAlpha(rate);
						}
						// バー
						rate = 1f - rate;
						if(rate > load_bar.color.a)
						{
							load_bar.SetAlpha(rate);
							load_text.SetAlpha(rate);
						}
					}

					// バー
					rate = Mathf.Clamp01((bar_time-Time.time)/1f);
					if(rate > 0f)
					{
						// The angle counts down from 360 to 0 each second, so 0.25 s into a turn
						// gives 270. At 0 the timer restarts for the next turn.
						bar_angle.z = 360f * rate;
					}
					else
					{
						bar_angle.z = 0f;
						bar_time = Time.time + 1f;
					}
					load_bar.rectTransform.localEulerAngles = bar_angle;


					// ドット
					rate = Mathf.Clamp01((text_time-Time.time)/CHARA_LOAD_TEXT_PROC_TIME);
					if(rate <= 0f)
					{
						text_period_count++;
						// Ticks 1 to 3 each append locale text 1; tick 4 resets to locale text 0
						// and the count, so the text cycles through the base plus 0, 1, 2 and 3
						// dots.
						if(text_period_count <= 3)
						{
							load_text.text += LocaleTextNames.GetLocaleText(1);
						}
						else
						{
							load_text.text = LocaleTextNames.GetLocaleText(0);
							text_period_count = 0;
						}
						text_time = Time.time + CHARA_LOAD_TEXT_PROC_TIME;
					}
				}

				// コルーチン
				yield return null;
			}
		}

		// アルファ
		chara_img.SetAlpha(1f);
		// Final state: portrait opaque, spinner and text hidden, text cleared.
		load_bar.SetAlpha(0f);
		load_text.SetAlpha(0f);

		// ドット
		load_text.text = string.Empty;

		// 正常終了
		m_chara_load_complated	= true;
		// The cleared handle tells Chara_LoadStopCoroutine that nothing is running, so a finished
		// run is not stopped.
		m_chara_stop_coroutine	= null;
		yield break;
	}

	/// <summary>
	/// ロード
	/// </summary>
	private Image Chara_GetLoadCharaImage()
	{
        // These getters look up their object by path under the current canvas on every call;
        // nothing is cached.
        return GetNowCanvas().transform.Find(CHARA_LOAD_IMG_PATH).gameObject.GetComponent<Image>();
	}

	private Image Chara_GetLoadBar()
	{
		return GetNowCanvas().transform.Find(CHARA_LOAD_PROC_BAR_PATH).gameObject.GetComponent<Image>();
	}

	private Text Chara_GetLoadText()
	{
		return GetNowCanvas().transform.Find(CHARA_LOAD_PROC_TEXT_PATH).gameObject.GetComponent<Text>();
	}

	/// <summary>
	/// キャラアイコン有効
	/// </summary>
	private void Chara_SetIconSpaceActive(bool _active)
	{
		GetNowCanvas().transform.Find(CHARA_ICON_SAPCE_PATH).gameObject.SetActive(_active);
	}

	//================================================================================
	// キャラアイコン配置
	//================================================================================
	/// <summary>
	/// キャラアイコン配置
	/// </summary>
	private void Chara_SetCharaIcon()
	{
		SaveDataManager s_mgr = SingletonMonoBehaviour<SaveDataManager>.Instance;

		// The selection goes back to the first party member every time the icons are placed.
		m_chara_select_index = 0;
		m_chara_entry_count = s_mgr.Chara_GetEntryCount();

		// 配列
		GameObject	m_GameObject	= GetNowCanvas();
		RectTransform	m_RectTransform	= (RectTransform)m_GameObject.transform.Find(CHARA_ICON_SAPCE_PATH);
		EntryController[]	m_Entry			= m_RectTransform.gameObject.GetComponentsInChildren<EntryController>();
		if(m_Entry == null)
		{
			return;
		}

		int				i			= 0;
		int				j			= 0;
		int				i_count		= 0;
		Image			m_Image_Icon		= null;
		Image			m_Image_Frame		= null;

		// ゲージ正常化
		CacheManager c_mgr = SingletonMonoBehaviour<CacheManager>.Instance;
		// For each slot number 0 to 9 the loop finds the entry whose m_id matches, reading
		// m_Entry[0] to m_Entry[9], so the row needs at least ten EntryControllers. Slots at or
		// beyond the party count are hidden; the others show the cached icon for that party
		// position.
		for(i = 0; i < 10; ++i)
		{
			for(j = 0; j < 10; ++j)
			{
				if(i != m_Entry[j].m_id)
				{
					continue;
				}

				m_Image_Icon	= null;
				m_Image_Frame	= null;

				// 枠
				m_Image_Frame	= m_Entry[j].gameObject.transform.Find("frame").GetComponent<Image>();
				// 顔
				m_Image_Icon	= m_Entry[j].gameObject.transform.Find("chara").GetComponent<Image>();

				// キャラ描画
				if(m_chara_entry_count <= i)
				{
					m_Image_Frame.SetAlpha(0.0f);
					m_Image_Icon.SetAlpha(0.0f);
					// i_count counts hidden slots. The right arrow stays visible while fewer than
					// nine are hidden: with ten matched slots, one member hides nine and turns it
					// off, while two members hide eight and keep it on.
					i_count++;
				}
				else
				{
					m_Image_Icon.sprite = c_mgr.GetCharaIcon(s_mgr.Chara_GetEntryIDAtIndex(i));
				}
				// Only the first entry matching this slot number is used.
				break;
			}
		}

		// 右矢印
		m_RectTransform.Find(CHARA_ICON_ARROW_PATH).gameObject.SetActive(i_count < 9);
	}

	/// <summary>
	/// キャラ切替
	/// </summary>
	private void Chara_ChangeChara(int _move_number, bool _now_equip_change)
	{
		int old_index = m_chara_select_index;
		// The icon cursor is found by tag on every call, and its RequestMoveNext returns the new
		// index from the step and the party count.
		m_chara_select_index = GameObject.FindGameObjectWithTag("Menu/Char/IconCursol").GetComponent<ImageSelectAnimation>()
			.RequestMoveNext(_move_number, true, m_chara_entry_count);
		
		// If the returned index equals the old one, the page and portrait are left as they are;
		// otherwise the page is rebuilt with _come_back false and a new portrait is requested.
		if(old_index != m_chara_select_index)
		{
			// ページ判定
			Chara_SetPage(exInt[0], _now_equip_change, false);

			// ローディング開始
			Chara_RequestLoad();
		}
	}

	/// <summary>
	/// PageView切替更新
	/// </summary>
	private void Chara_SetPage(int _page, bool _select=false, bool _come_back=false)
	{
		// ページ数
		StringBuf.Set(_page+1);
		// The counter shows the 1-based page out of 3, so page 1 gives "2/3".
		StringBuf.Append("/");
		StringBuf.Append(3);
		GetGameObjectToIndex(2).GetComponent<Text>().text = StringBuf.ToString();

		// コールバック
		switch(_page)
		{
			// ステータス
			case 0:
			{
				Chara_SetPage_Status(_select);
				break;
			}
			// 装備
			case 1:
			{
				Chara_SetPage_Equip(_select);
				break;
			}
			// ゴッドパッシブ
			case 2:
			{
				// Only the passive page takes _come_back.
				Chara_SetPage_Passive(_select, _come_back);
				break;
			}
		}
	}

	/// <summary>
	/// 画面切り替え
	/// </summary>
	private void Chara_SetPage_UIActive(int _page, bool _select)
	{
		// 共通
		GetGameObjectToIndex(10).SetActive((_select)&&(_page != 2));

		// 各ステータスメニュー
		GetGameObjectToIndex(0).SetActive(_page == 0);
		// Slot window 10, set just above, shows only when _select is true and the page is not 2.
		// Page 2 has no root of its own, so the passive panel inside value window 9 is toggled
		// instead.
		GetGameObjectToIndex(1).SetActive(_page == 1);
		GetGameObjectToIndex(9).transform.Find(CHARA_PASSIVE_PATH).gameObject.SetActive(_page == 2);
	}

	/// <summary>
	/// ステータスのページ設定
	/// </summary>
	private void Chara_SetPage_Status(bool _select=false)
	{
		// UIの切替
		Chara_SetPage_UIActive(0, _select);

		// データ
		LoadDataManager l_mgr = SingletonMonoBehaviour<LoadDataManager>.Instance;
		SaveDataManager s_mgr = SingletonMonoBehaviour<SaveDataManager>.Instance;
	
		// リストから取得
		EntryController[] m_Entry = GetGameObjectToIndex(0).GetComponentsInChildren<EntryController>();

		int			k			= 0;
		int			i			= 0;
		// Each entry's m_id picks the stat, and m_kind picks what to show: 0 is the current value,
		// 1 the difference, and other kinds are used by the level row.
		int			i_entry_count = m_Entry.Length;
		// 今見ているキャラID
		int			id    = s_mgr.Chara_GetEntryIDAtIndex(m_chara_select_index);
		string		label = string.Empty;
		// These placeholders are replaced in the up and down templates, locale texts 288 and 416.
		const string CAHNGE_TEXT_REPLACE_CODE = "【上昇値】";
		const string CAHNGE_TEXT_REPLACE_CODE2 = "【減少値】";
		string up   = LocaleTextNames.GetLocaleText(288);
		string down = LocaleTextNames.GetLocaleText(416);
		
		for(i = 0; i < i_entry_count; ++i)
		{
			// k is reset for every entry; only kind 1 entries set it.
			k = 0;
			switch(m_Entry[i].m_id)
			{

				case 0:
				{
					label = l_mgr.m_chara_s[id, 0];
					// Row 0 also sets the element icon on the Image of the entry's parent.
					m_Entry[i].gameObject.transform.parent.gameObject.GetComponent<Image>().sprite = SingletonMonoBehaviour<CacheManager>.Instance.GetElementIcon(s_mgr.Chara_GetElementAtMenu(id));
					break;
				}
				case 1:
				{
					int level = s_mgr.Chara_GetLevel(id);
					int exp = s_mgr.m_chara_i[id, (int)ConstantIntCharaDataType.EXP];
					int need_exp = l_mgr.Exp_GetNextNeedValue(level);

					switch(m_Entry[i].m_kind)
					{
						// レベル
						case 0:
						{
							label = LocaleTextNames.GetLocaleText(255).Replace("【レベル】", level.ToString());
							break;
						}

						// 経験値
						case 2:
						{
							// At level 99 or above, need_exp fills both placeholders, so the text
							// shows a full amount.
							if(level >= 99)
							{
								label = LocaleTextNames.GetLocaleText(289).Replace("【現在の経験値】", need_exp.ToString() ).Replace("【必要経験値】", need_exp.ToString() );
							}
							else
							{
								label = LocaleTextNames.GetLocaleText(289).Replace("【現在の経験値】", exp.ToString() ).Replace("【必要経験値】", need_exp.ToString() );
							}
							break;
						}
	
						// 経験値ゲージ
						case 3:
						{
							Image		i_obj	= m_Entry[i].gameObject.GetComponent<Image>();
							RectTransform	p_rect	= m_Entry[i].gameObject.transform.parent.GetComponent<RectTransform>();
	
							// レベルマックス=ゲージは全開
							if(level >= 99)
							{
								i_obj.rectTransform.sizeDelta = p_rect.sizeDelta;
							}
							else
							{
								// Gauge width is the parent width times exp/need_exp clamped to
								// 0–1, raised to at least 7 when exp > 0 and capped at the parent
								// width minus 5. With width 200 and need_exp 1000, exp 10 gives 2,
								// raised to 7, and exp 999 gives 199.8, capped to 195.
								float	f	= p_rect.sizeDelta.x * Mathf.Clamp01((float)exp / need_exp);
								if((exp > 0)&&(f < 7f))
								{
									f = 7f;
								}

								if(f > p_rect.sizeDelta.x - 5f)
								{
									f = p_rect.sizeDelta.x - 5f;
								}

								i_obj.rectTransform.sizeDelta = new Vector2(f, p_rect.sizeDelta.y); 
							}
							// continue skips the text write below, because the gauge entry has no
							// text.
							continue;
						}
					}
					break;
				}

				// HP
				case 2:
				{
					if(m_Entry[i].m_kind == 0)
					{
						// Kind 0 shows the value with the first argument true; kind 1 stores the
						// true variant minus the false variant in k. Every stat row below follows
						// this pattern.
						label = s_mgr.Chara_GetHPAtMenu(id, true, -1, -1, -1, false, -1).ToString();
					}
					else
					{
						// For example, 120 and 100 give k = 20, which is shown through the up
						// template.
						k = s_mgr.Chara_GetHPAtMenu(id, true, -1, -1, -1, false, -1) - s_mgr.Chara_GetHPAtMenu(id, false, -1, -1, -1, false, -1);
					}
					break;
				}
				// SP
				case 3:
				{
					if(m_Entry[i].m_kind == 0)
					{
						label = s_mgr.Chara_GetSPAtMenu(id, true, -1, -1, -1).ToString();
					}
					else
					{
						k = s_mgr.Chara_GetSPAtMenu(id, true, -1, -1, -1) - s_mgr.Chara_GetSPAtMenu(id, false, -1, -1, -1);
					}
					break;
				}
				// 回避
				case 4:
				{
					if(m_Entry[i].m_kind == 0)
					{
						label = s_mgr.Chara_GetAvoidAtMenu(id, true, -1, -1, -1).ToString();
					}
					else
					{
						k = s_mgr.Chara_GetAvoidAtMenu(id, true, -1, -1, -1) - s_mgr.Chara_GetAvoidAtMenu(id, false, -1, -1, -1);
					}
					break;
				}
				// 攻撃力
				case 5:
				{
					if(m_Entry[i].m_kind == 0)
					{
						label = s_mgr.Chara_GetAttackAtMenu(id, true, -1, -1, -1, false, -1).ToString();
					}
					else
					{
						k = s_mgr.Chara_GetAttackAtMenu(id, true, -1, -1, -1, false, -1) - s_mgr.Chara_GetAttackAtMenu(id, false, -1, -1, -1, false, -1);
					}
					break;
				}
				// 防御力
				case 6:
				{
					if(m_Entry[i].m_kind == 0)
					{
						label = s_mgr.Chara_GetGuardAtMenu(id, true, -1, -1, -1, false, -1).ToString();
					}
					else
					{
						k = s_mgr.Chara_GetGuardAtMenu(id, true, -1, -1, -1, false, -1) - s_mgr.Chara_GetGuardAtMenu(id, false, -1, -1, -1, false, -1);
					}
					break;
				}
				// 素早さ
				case 7:
				{
					if(m_Entry[i].m_kind == 0)
					{
						label = s_mgr.Chara_GetSpeedAtMenu(id, true, -1, -1, -1).ToString();
					}
					else
					{
						k = s_mgr.Chara_GetSpeedAtMenu(id, true, -1, -1, -1) - s_mgr.Chara_GetSpeedAtMenu(id, false, -1, -1, -1);
					}
					break;
				}
				// 分身数
				case 8:
				{
					if(m_Entry[i].m_kind == 0)
					{
						label = s_mgr.Chara_GetSplitAtMenu(id, true, -1, -1, -1).ToString();
					}
					else
					{
						k = s_mgr.Chara_GetSplitAtMenu(id, true, -1, -1, -1) - s_mgr.Chara_GetSplitAtMenu(id, false, -1, -1, -1);
					}
					break;
				}
				// クリティカル率
				case 9:
				{
					if(m_Entry[i].m_kind == 0)
					{
						label = s_mgr.Chara_GetCriticalRateAtMenu(id, true, -1, -1, -1).ToString();
					}
					else
					{
						k = s_mgr.Chara_GetCriticalRateAtMenu(id, true, -1, -1, -1) - s_mgr.Chara_GetCriticalRateAtMenu(id, false, -1, -1, -1);
					}
					break;
				}
				// クリティカルダメージ
				case 10:
				{
					if(m_Entry[i].m_kind == 0)
					{
						label = s_mgr.Chara_GetCriticalDamageAtMenu(id, true, -1, -1, -1).ToString();
					}
					else
					{
						k = s_mgr.Chara_GetCriticalDamageAtMenu(id, true, -1, -1, -1) - s_mgr.Chara_GetCriticalDamageAtMenu(id, false, -1, -1, -1);
					}
					break;
				}

				// スタミナ
				case 11:
				{
					if(m_Entry[i].m_kind == 0)
					{
						label = s_mgr.Chara_GetStaminaAtMenu(id, true, -1, -1, -1).ToString();
					}
					else
					{
						k = s_mgr.Chara_GetStaminaAtMenu(id, true, -1, -1, -1) - s_mgr.Chara_GetStaminaAtMenu(id, false, -1, -1, -1);
					}
					break;
				}
			}

			// 変化値取得
			if(m_Entry[i].m_kind == 1)
			{
				// 変化なし
				if(k == 0)
				{
					// A zero difference shows empty text and leaves the colour unchanged.
					label = string.Empty;
				}
				// 減少
				else if(k < 0)
				{
					// k.ToString() keeps the minus sign, so -15 goes into the down template as
					// "-15".
					label = down.Replace(CAHNGE_TEXT_REPLACE_CODE2, k.ToString());
					
					m_Entry[i].gameObject.GetComponent<Text>().color=ConstantName.GetTextColor_StatusDown();
				}
				// 増大
				else
				{
					label = up.Replace(CAHNGE_TEXT_REPLACE_CODE, k.ToString());
					m_Entry[i].gameObject.GetComponent<Text>().color = ConstantName.GetTextColor_StatusUp();
				}
			}
			m_Entry[i].gameObject.GetComponent<Text>().text = label;
		}
	}



	/// <summary>
	/// 装備リストのページ設定
	/// </summary>
	private void Chara_SetPage_Equip(bool _select = false)
	{
		// UIの切替
		Chara_SetPage_UIActive(1, _select);

		// データ
		SaveDataManager s_mgr = SingletonMonoBehaviour<SaveDataManager>.Instance;
		RectTransform m_Rect;
		int i = 0;
		int l_index = -1;
		int i_index = -1;
		int u_ct = -1;
		int k = -1;
		// All three slots read the currently selected character.
		int id = s_mgr.Chara_GetEntryIDAtIndex(m_chara_select_index);

		// 全スペース分更新
		for(i = 0; i < 3; ++i)
		{
			// スペース
			Transform m_Space = GetGameObjectToIndex(1).transform.Find("space_" + (i + 1));

			// アイテム名・説明
			l_index	= -1;
			i_index	= -1;
			u_ct	= -1;   // 利用数
			k		= -1;

			// セット
			switch (i)
			{
				case 0:
					// Each slot sets a title locale index (18, 19, 20), an item type and its
					// m_chara_sh value; -1 means the slot is empty.
					l_index = 18;
					i_index = (int)ConstantIntItemDataType.WEAPON_HEAD;
					u_ct = s_mgr.m_chara_sh[id, (int)ConstantIntCharaSHType.ITEM_1];
					break;
				case 1:
					l_index = 19;
					i_index = (int)ConstantIntItemDataType.ARMO_BODY;
					u_ct = s_mgr.m_chara_sh[id, (int)ConstantIntCharaSHType.ITEM_2];
					break;
				case 2:
					l_index = 20;
					i_index = (int)ConstantIntItemDataType.ACCESSORY_0;
					u_ct = s_mgr.m_chara_sh[id, (int)ConstantIntCharaSHType.ITEM_3];
					// The last slot hides its "line" object.
					m_Space.Find("line").gameObject.SetActive(false);
					break;
			}

			if (u_ct != -1)
			{
				// k is looked up only for an equipped slot; for an empty one it stays -1.
				k = s_mgr.Item_GetDataListIndex(i_index, u_ct);
			}

			m_Space.Find("title").gameObject.GetComponent<Text>().text = LocaleTextNames.GetLocaleText(l_index);

			// The final argument is 1 when the slot is equipped and 0 when it is empty.
			ItemUIDataView.SetViewData(
				true,
				m_Space.gameObject,
				i_index,
				4,
				u_ct,
				k,
				((u_ct != -1) ? 1 : 0)
			);

			// 装備解説アイコン
			m_Rect = (RectTransform)m_Space.Find(EQU_EQUIP_WINDOW_ICON_PATH);

			// 装備品無し
			if(u_ct == -1)
			{
				// [Note]空欄領域の場合は下2つに固定という仕様
				if(m_Rect.pivot.y > 0.9f)
				{
					// オリジナル値
					if(m_chara_icon_def_pos < 0f)
					{
						// m_chara_icon_def_pos starts at -1, so a negative value means unsaved;
						// the icon's original y is saved while it still has top anchoring (pivot y
						// > 0.9), then it is anchored to the vertical centre at y 0.
						m_chara_icon_def_pos = m_Rect.anchoredPosition.y;
					}

					// 下2つ分真ん中に表示(サイズ変更せず)
					m_Rect.anchorMin = new Vector2(m_Rect.anchorMin.x, 0.5f);
					m_Rect.anchorMax = new Vector2(m_Rect.anchorMax.x, 0.5f);
					m_Rect.pivot = new Vector2(m_Rect.pivot.x, 0.5f);
					m_Rect.anchoredPosition = new Vector2(m_Rect.anchoredPosition.x, 0.0f);
				}
			}

			// 元に戻す
			if(u_ct != -1)
			{
				// An equipped slot whose icon is centred (pivot y < 0.9) gets its top anchors and
				// saved y back. Because of the pivot checks, each move happens only when the slot
				// changes state.
				if(m_Rect.pivot.y < 0.9f)
				{
					// 下辺一杯で本来の設定に戻す
					m_Rect.anchorMin = new Vector2(m_Rect.anchorMin.x, 1.0f);
					m_Rect.anchorMax = new Vector2(m_Rect.anchorMax.x, 1.0f);
					m_Rect.pivot = new Vector2(m_Rect.pivot.x, 1.0f);
					m_Rect.anchoredPosition = new Vector2(m_Rect.anchoredPosition.x, m_chara_icon_def_pos);
				}
			}
		}
    }

}
