/*
 * Drives several menu screens of one scene: a summary of equipped item effects, the party screen,
 * a quest list with reward claiming, save and load, and shop feature toggles. Each screen has an
 * initialiser that caches its controller or cursor helper, and a per-frame proc that reads events
 * from UI.GetButtonEvent. Pad presses are turned into clicks on the matching on-screen buttons
 * through UIManager.RequestBtnClick, so pad and touch input reach the same event switch. The quest
 * code shares its state through fields: the current tab, the selected index, the list length and
 * the reward and check window flags. It also relies on objects 0 and 1 being registered by
 * Quest_Initialize.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MenuScene : UnityEngine.MonoBehaviour {

	//--------
	private void Item_Mat_Update() {
		// Runs only when m_item_mat_update is set, and clears it so the text is rebuilt once per
		// request rather than every frame.
		if(!m_item_mat_update) { return; }
		m_item_mat_update = false;

		Transform content_tr = GetNowCanvas().transform.Find(ITEM_MAT_CONTENT_PATH);

		SaveDataManager save_data = SingletonMonoBehaviour<SaveDataManager>.Instance;
		int i, j = -1;
		ItemEffData.eItemEffKind eff_kind = ItemEffData.eItemEffKind.None;
		bool active;
		GameObject text_obj;
		// Each index i fills node ITEM_MAT_NODE_PATH + (i+1). Indices 0-20 map to fixed effect
		// kinds, 21-31 to a tribe bonus, 32-37 to an element bonus and 38 to BossUp. j stays -1
		// except on tribe and element rows, where it carries the sub-kind to GetEquipText and
		// ItemEff_GetValue.
		for(i = 0; i < ITEM_MAT_LENGTH; i++) {
			j = -1;
			active = true;

			switch(i) {
			case 0: eff_kind = ItemEffData.eItemEffKind.HpMax; break;
			case 1: eff_kind = ItemEffData.eItemEffKind.HpMaxRate; break;
			case 2: eff_kind = ItemEffData.eItemEffKind.Attack; break;
			case 3: eff_kind = ItemEffData.eItemEffKind.AttackRate; break;
			case 4: eff_kind = ItemEffData.eItemEffKind.Guard; break;
			case 5: eff_kind = ItemEffData.eItemEffKind.GuardRate; break;
			case 6: eff_kind = ItemEffData.eItemEffKind.Speed; break;
			case 7: eff_kind = ItemEffData.eItemEffKind.Split; break;
			case 8: eff_kind = ItemEffData.eItemEffKind.Avoid; break;
			case 9: eff_kind = ItemEffData.eItemEffKind.Critical; break;
			case 10: eff_kind = ItemEffData.eItemEffKind.CriticalDamage; break;
			case 11: eff_kind = ItemEffData.eItemEffKind.Sp; break;
			case 12: eff_kind = ItemEffData.eItemEffKind.Stamina; break;
			case 13: eff_kind = ItemEffData.eItemEffKind.Exp; break;
			case 14: eff_kind = ItemEffData.eItemEffKind.Gold; break;
			case 15: eff_kind = ItemEffData.eItemEffKind.Drop; break;
			// Rows 16 through 20 keep their kind but are always hidden.
			case 16: eff_kind = ItemEffData.eItemEffKind.RecovaryUp; active = false; break;
			case 17: eff_kind = ItemEffData.eItemEffKind.Dispel; active = false; break;
			case 18: eff_kind = ItemEffData.eItemEffKind.Blood; active = false; break;
			case 19: eff_kind = ItemEffData.eItemEffKind.AutoRecovary; active = false; break;
			case 20: eff_kind = ItemEffData.eItemEffKind.Reflect; active = false; break;
			case 38: eff_kind = ItemEffData.eItemEffKind.BossUp; break;
			}
			
			//--------

			if(21 <= i && i < 32) {
				// Example: i = 24 gives j = 3, which is cast to eTribeKind. The four tribes listed
				// below have their rows hidden.
				eff_kind = ItemEffData.eItemEffKind.TribeUp;
				j = i - 21;
				switch((BattleScene.eTribeKind)j) {
				case BattleScene.eTribeKind.Bug:
				case BattleScene.eTribeKind.Water:
				case BattleScene.eTribeKind.God:
				case BattleScene.eTribeKind.Angel:
					active = false;
					break; }}

			if(32 <= i && i < 38) {
				eff_kind = ItemEffData.eItemEffKind.ElementUp;
				// Example: i = 32 gives j = 0. Only the Normal element row is hidden.
				j = i - 32;
				switch((BattleScene.eElementKind)j) {
				case BattleScene.eElementKind.Normal:	
					active = false;
					break;
				}
			}
			
			//--------

			text_obj = null;
			text_obj = content_tr.Find(ITEM_MAT_NODE_PATH + (i+1)).gameObject;
			// A hidden row is switched off before the continue, so its text is left unchanged but
			// not shown.
			text_obj.SetActive(active);
			if(!active) { continue; }

			text_obj.GetComponent<Text>().text = eff_kind.GetEquipText(j, save_data.ItemEff_GetValue(eff_kind,j));
		}

		//--------

		if(m_item_mat_scroll == null) {
			// The scroll component is cached from the content's parent on the first update.
			// Item_Mat_MainProc scrolls it, so this update must have run before that proc.
			m_item_mat_scroll = content_tr.parent.gameObject.GetComponent<ScrollRectCustom>();
		}
	}

	//--------
	private bool Item_Mat_MainProc() {
		// Returns false while this screen is inactive so the caller can handle other screens; true
		// means this screen used the frame.
		if(!m_item_mat_proc) { return false; }

		//--------

		m_item_mat_scroll.HardkeyScroll(false, 0f, true, TUTO_SCROLL_SPEED);

		//--------

		if(GamePadController.PUSH_CROSS_ONE()) {
			// The pad's cross button becomes a click on the back button, so it reaches the same
			// Menu_Back event as a touch.
			UIManager.RequestBtnClick(GetNowCanvas().transform.Find("Panel_3/BackButton").gameObject);
		}

		//--------

		switch((eButtonUniqueType)UI.GetButtonEvent(eButtonActionType.Unique, false)) {
		case eButtonUniqueType.Menu_Back:
			Item_Mat_SetActive(false);
			break;
		}
		
		//--------

		return true;
	}






	//--------
	private void Party_Initialize() {
		// The party controller is looked up once on the canvas at layer 9 and then reused. It
		// receives SetDataChanged for edits and a callback that returns to menu 0.
		if(m_party_ctrl == null) { m_party_ctrl = m_canvas_list[GetCanvasLayer(9)].GetComponent<PartyUIController>(); }
		if(m_party_ctrl != null) {
			m_party_ctrl.Initialize(-1, true, false, SetDataChanged, () => RequestChangeMenu(0), true);
		}
	}

	private void Party_Destroy() {
		// Destroy and Main do nothing until Party_Initialize has found the controller.
		if(m_party_ctrl != null) {
			m_party_ctrl.RequestDestroy();
		}
	}

	//--------
	private void Party_Main() {
		if(m_party_ctrl != null) {
			m_party_ctrl.MainProc();
		}
	}
	
	//--------
	private void Quest_Initialize() {
		// The cursor helper is cached on first entry but initialised again on every entry.
		if(m_quest_hard == null) {
			m_quest_hard = GetNowCanvas().GetComponent<HardkeyCursolEntry>();
		}
		m_quest_hard.Initialize();

		// Slot 0 becomes the reward window and slot 1 the claim button. All later
		// GetGameObjectToIndex(0) and (1) calls in the quest code depend on this registration.
		SetGameObjectToIndex("Menu/Quest/GetWindow", 0);
		SetGameObjectToIndex("Menu/Quest/GetButton", 1);

		// Passing _init as true stops the reward window from touching the list or the map effects
		// on entry.
		Quest_SetRewardWindowActive(false, true);
		Quest_SetCheckWindowActive(false);
		
		GetGameObjectToIndex(1).SetActive(false);

		// Opens on tab 0 without removing a previous list; _init as true refreshes both count
		// bubbles.
		Quest_SetList(0, false, true);
	}

	// ふきだし
	private void Quest_SetHukidash(int _kind) {
		GameObject _canvas = GetNowCanvas();
		// Kind 0 uses the release bubble and any other kind the clear bubble. A new-count of zero
		// hides the bubble; otherwise it shows the count.
		GameObject _hukidasi = _canvas.transform.Find(_kind == 0 ? QUEST_HUKIDASI_RELEASE_PATH : QUEST_HUKIDASI_CLEAR_PATH).gameObject;
		
		int _count = SingletonMonoBehaviour<SaveDataManager>.Instance.Quest_GetNewCount(_kind);
		if(_count == 0) {
			_hukidasi.SetActive(false);
			return;
		}

		_hukidasi.SetActive(true);
		_hukidasi.GetComponentInChildren<Text>().text = _count.ToString();
	}

	private void Quest_SetList(int _tab, bool _remove, bool _init) {
		
		// 引数など
		if(_init) {
			Quest_SetHukidash(0);
			Quest_SetHukidash(1);
		}
		else {
			// Refreshes the bubble of the tab being left, read before m_quest_tab_kind is
			// replaced; tab 2 is skipped.
			if(m_quest_tab_kind != 2) {
				Quest_SetHukidash(m_quest_tab_kind);
			}
		}
		m_quest_tab_kind = _tab;

		//--------

		GameObject list_obj = GameObject.FindGameObjectWithTag("Menu/Quest/ListContent");
		QuestScrollList ctrl = list_obj.GetComponent<QuestScrollList>();
		// On a tab change the old list and its running coroutine are removed before the new list
		// is built.
		if(_remove) {
			ctrl.RemoveList();
			list_obj.GetComponent<ButtonItemListControll>().RequestStopCoroutine();
		}
		ctrl.CreateList(m_quest_tab_kind);
		
		// 一フレーム遅らせて初期化する
		base.StartCoroutine(Util.DelayMethodFrame(1, () => {
			list_obj.GetComponent<ButtonItemListControll>().ResetData();
		}));

		// Selects the list's first entry, and clears that entry's new flag only when the list is
		// not empty.
		m_quest_list_index = ctrl.GetFirstIndex();
		if(ctrl.GetListLength() > 0) {
			ctrl.ClearNewFlag(m_quest_list_index);
		}

		// The rebuilt buttons replace cursor group 0, so hardkey navigation matches the new list.
		m_quest_hard.SetBtns(0, 0, ctrl.GetAllButtons());

		//--------

		Quest_SetViewData(m_quest_list_index, true, ctrl.GetListLength());
		list_obj.transform.parent.gameObject.GetComponent<ScrollRectCustom>().SetVerticalScrollBarActive();
	}

	private void Quest_SetViewData(int _index, bool _init, int _length) {

		//--------
		
		m_quest_list_length = _length;

		string name_text;
		LoadDataManager load_data = SingletonMonoBehaviour<LoadDataManager>.Instance;
		Transform view_tr = GetNowCanvas().transform.Find(QUEST_VIEW_SPACE);
		// An empty list shows a per-tab placeholder title instead of a quest name.
		if(_length == 0) {
			name_text = QuestScrollList.GetListEmptyWhenText(m_quest_tab_kind);
		}
		else {
			name_text = load_data.Quest_GetName(_index);
		}
		view_tr.Find(QUEST_VIEW_TITLE).gameObject.GetComponent<Text>().text = name_text;

		//--------

		// 空白なら詳細を消してすぐ終了
		Transform data_tr = view_tr.Find(QUEST_VIEW_DATA_SPACE);
		data_tr.gameObject.SetActive(_length > 0);
		if(_length == 0) {
			GetGameObjectToIndex(1).SetActive(false);	// nothing to claim
			return;
		}

		//--------

		// 項目決定

		Text text_tmp = data_tr.Find(QUEST_FLAG_TEXT).gameObject.GetComponent<Text>();
		// Column 1 of the quest table holds the condition text, where each %r marks a line break.
		// The text's preferred size is then applied.
		text_tmp.text = load_data.m_quset_s[_index, 1].Replace("%r", "\n");
		text_tmp.UpdatePreferredSize(false, true);

		//--------

		// 現在値取得
		
		SaveDataManager save_data = SingletonMonoBehaviour<SaveDataManager>.Instance;
		int pre = 0;
		int max = 0;
		// Progress is read by reference. pre is clamped to at least 0 and max to at least 1, so
		// the division below never divides by zero.
		save_data.Quest_CheckClearProgress(_index, ref pre, ref max);
		if(pre < 0) { pre = 0; }
		if(max < 1) { max = 1; }

		//--------

		RectTransform gauge_bg_rt = (RectTransform)text_tmp.transform.Find(QUEST_GAUGE_BG);
		RectTransform gauge_rt = (RectTransform)text_tmp.transform.Find(QUEST_GAUGE);
		Text read_text = text_tmp.transform.Find(QUEST_GAUGE_TEXT).gameObject.GetComponent<Text>();

		//--------

		// 値計算
		
		float rate = Mathf.Clamp01(pre / (float)max);
		float calc = gauge_bg_rt.sizeDelta.x * rate;
		if(pre > 0 && calc < 5f) { calc = 5f; }
		if(max > pre) {
			if(calc > gauge_bg_rt.sizeDelta.x - 5f) { calc = gauge_bg_rt.sizeDelta.x - 5f; }
		}

		//--------

		// 反映
		
		gauge_rt.sizeDelta = new Vector2(calc, gauge_rt.sizeDelta.y);
		// Locale text 289 holds two placeholders, replaced by the current and the required values.
		read_text.text = LocaleTextNames.GetLocaleText(289).Replace(
			"【現在の経験値】", pre.ToString()).Replace(
			"【必要経験値】", max.ToString());
		
		//--------

		Quest_SetRewardIcon(data_tr.Find(QUEST_REWARD_SPACE), _index);

		//--------

		// baseボタンは初期だけ更新

		if(!_init) {
			return;
		}
		
		// Only a full refresh reaches this point. The claim button appears only on tab 1, where
		// the cursor moves to group 1; other tabs hide it.
		if(m_quest_tab_kind == 1) {
			GetGameObjectToIndex(1).SetActive(true);
			m_quest_hard.StartCursor(1, false);
		}
		else {
			GetGameObjectToIndex(1).SetActive(false);
		}
	}

	private void Quest_SetRewardIcon(Transform _parent, int _index) {
		
		//--------
	
		LoadDataManager load_data = SingletonMonoBehaviour<LoadDataManager>.Instance;

		//--------
		
		SaveDataManager save_data = SingletonMonoBehaviour<SaveDataManager>.Instance;

		//--------

		string name_text = string.Empty;

		//--------

		for(int i = 0; i < 3; i++) {
			// Each quest has three reward slots, named QUEST_REWARD_ICON1 to 3. In the reward
			// table, column 0 is the reward type and column 1 its index or amount.
			GameObject reward_obj = _parent.Find(QUEST_REWARD_ICON + (i+1)).gameObject;

			int list_index = load_data.m_quset_reward[_index, i, 1];
			int get_index = -1;
			// Item rewards at index 300 or above are materials, whose icon is column 9 of row
			// index-300 in the material table. Lower indices use the equipment table by kind and
			// ID, with the icon in column 26.
			switch(load_data.m_quset_reward[_index, i, 0]) {
			case 1:	// アイテム
				if(list_index >= 300) {	// 素材

					//--------

					get_index = load_data.m_material_i[list_index - 300, 9];	// アイコン
					name_text = load_data.Item_GetName(list_index);				// 名前

				}
				else {

					//--------

					get_index = load_data.m_equip_i[save_data.Item_GetKindAtID(list_index)][load_data.Item_GetID(list_index)][26];	// アイコン
					name_text = load_data.Item_GetName(list_index);					// 名前
				}
				break;
			case 2:	// お金
				// Gold and gems use fixed icon indices and show the amount in place of a name.
				get_index = 84;
				name_text = list_index.ToString();
				break;
			case 3:	// 宝石
				get_index = 85;
				name_text = list_index.ToString();
				break;
			case 4:	// パッシブ
				get_index = load_data.m_passive_sh[list_index, 6];	// アイコン
				name_text = load_data.m_passive_s[list_index, 0];	// 名前
				break;
			default:
				// Any other type hides the slot, so an unused reward slot shows nothing.
				reward_obj.SetActive(false);
				continue;
			}

			// 解釈できたとき
			reward_obj.SetActive(true);
			RawImage image_ctrl = reward_obj.gameObject.GetComponent<RawImage>();
			// The icon is set with the image's current color kept, then aligned inside the slot's
			// parent.
			ItemUIDataView.SetIconDataAtTexture(image_ctrl, get_index, image_ctrl.color);
			reward_obj.transform.Find("name").gameObject.GetComponent<Text>().text = name_text;
			ItemUIDataView.SetIconAlign(image_ctrl.rectTransform, (RectTransform)reward_obj.transform.parent);
		}
	}

	private void Quest_MainProc() {
		// An open window takes the whole frame: when either proc returns true, the list and the
		// tabs get no input.
		if(Quest_RewardWindowProc()) { return; }
		if(Quest_CheckWindowProc()) { return; }

		//--------

		if(GamePadController.PUSH_CIRCLE_ONE()) {
			// Circle becomes a click on the claim button.
			UIManager.RequestBtnClick(GetGameObjectToIndex(1));
		}

		//--------

		// Z with the claim button shown is the claim's: the list's own Z click would cancel it below.
		m_quest_hard.RequestListPorc(0, 0, () => { return GameObject.FindGameObjectWithTag("Menu/Quest/ListContent").GetComponent<QuestScrollList>(); },
			GamePadController.PUSH_CIRCLE_ONE() && GetGameObjectToIndex(1).activeSelf);

		//--------

		int ret;

		// A list event gives the index of the pressed entry. Its new flag is cleared even when
		// that entry is already selected, while the sound and the view refresh happen only on a
		// real change.
		ret = UI.GetButtonEvent(eButtonActionType.List);
		if(ret != -1) {	// リストを変更

			// 送ってきたボタンのceateからindexを持ってくる

			QuestScrollList ctrl = GameObject.FindGameObjectWithTag("Menu/Quest/ListContent").GetComponent<QuestScrollList>();
			ctrl.ClearNewFlag(ret);
			if(m_quest_list_index != ret) {
				SingletonMonoBehaviour<AudioManager>.Instance.SE_Play(AudioName.GetSeFileName(ConstantName.GetSE_Cursor(true)));
			}
			if(m_quest_list_index != ret) {
				m_quest_list_index = ret;
				Quest_SetViewData(m_quest_list_index, false, m_quest_list_length);
			}
			UI.ResetButtonData();
			// After a list event the frame ends here, so the pad shortcuts and unique buttons
			// below are not handled on the same frame.
			return;
		}

		if(GamePadController.PUSH_CROSS_ONE()) {
			UIManager.RequestBtnClick(GetNowCanvas().transform.Find("Panel_BackBtn/BackButton").gameObject);
		}
		// L1 and R1 click the list's left and right arrow buttons.
		if(GamePadController.PUSH_L1_ONE()) {
			UIManager.RequestBtnClick(GetNowCanvas().transform.Find("Panel_1/DataListSpace/ArrowSpace/Left").gameObject);
		}
		if(GamePadController.PUSH_R1_ONE()) {
			UIManager.RequestBtnClick(GetNowCanvas().transform.Find("Panel_1/DataListSpace/ArrowSpace/Right").gameObject);
		}
		int tab_val = -1;

		//--------

		switch((eButtonUniqueType)UI.GetButtonEvent(eButtonActionType.Unique, false)) {
		case eButtonUniqueType.Menu_Back:
		case eButtonUniqueType.Menu_Common_Yse:
			RequestChangeMenu(0);
			break;
		case eButtonUniqueType.Menu_Quest_Get:
			// A result of -1 means every reward fit and was granted, so the reward window opens.
			// Any other value is the kind that had no room, and it is shown in the check window.
			int ret_bool = Quest_CheckGetReward(false);
			if(ret_bool == -1) {
				Quest_SetRewardWindowActive(true);
			}
			else {
				Quest_SetCheckWindowActive(true, ret_bool);
			}
			break;
		case eButtonUniqueType.Menu_Common_Next:
			// Next and Prev step the tab by one within tabs 0 to 2 through RequestChangeTab.
			RequestChangeTab("Menu/Quest/TabSpace", m_quest_tab_kind, 1, 0, 2);
			break;
		case eButtonUniqueType.Menu_Common_Prev:
			RequestChangeTab("Menu/Quest/TabSpace", m_quest_tab_kind, -1, 0, 2);
			break;
		case eButtonUniqueType.Menu_Common_Tab_0: tab_val = 0; break;
		case eButtonUniqueType.Menu_Common_Tab_1: tab_val = 1; break;
		case eButtonUniqueType.Menu_Common_Tab_2: tab_val = 2; break;
		}

		//--------

		if(tab_val != -1) {	// タブ変更がある場合
			if(tab_val == m_quest_tab_kind) {
				// 変更が無ければ無視
				return;
			}
			
			// A different tab rebuilds the list, removing the old one first.
			Quest_SetList(tab_val, true, false);

		}
	}

	/// <summary>
	/// Checks all three rewards in one pass before granting them in a second pass, so a quest
	/// grants either all its rewards or none. With _free_check_only set, it returns after the check
	/// pass.
	/// </summary>
	private int Quest_CheckGetReward(bool _free_check_only = false) {

		//--------

		LoadDataManager load_data = SingletonMonoBehaviour<LoadDataManager>.Instance;
		SaveDataManager save_data = SingletonMonoBehaviour<SaveDataManager>.Instance;

		//--------

		int i, id = m_quest_list_index;
		int list_index;
		int read_max = 3;
		int read_min = 0;
		// Running counts per group (passives, indices below 100, below 200 and below 300) are
		// passed as the number of items that must fit. For example, a second weapon reward asks
		// for room for 2.
		int key_count = 1;
		int arms_count = 1;
		int shield_count = 1;
		int acce_count = 1;

		//--------

		// チェック

		for(i = read_min; i < read_max; i++) {

			//--------

			list_index = load_data.m_quset_reward[id, i, 1];

			//--------

			switch(load_data.m_quset_reward[id, i, 0]) {
			case 4: // パッシブ
				// A full passive store returns 3, which the check window maps to its own message.
				if(!save_data.Item_CheckEquipFreeSpace(3, key_count)) { return 3; }
				key_count++;
				break;
			case 1: // アイテム
				if(list_index >= 300) {	// 素材は数えない
					break;
				}

				if(list_index < 100) {	// 武器
					// Equipment that has no room returns its own kind from Item_GetKindAtID for
					// the check window.
					if(!save_data.Item_CheckEquipFreeSpace(save_data.Item_GetKindAtID(list_index), arms_count)) {
						return save_data.Item_GetKindAtID(list_index);
					}
					arms_count++;
				}
				else if(list_index < 200) {	// 防具
					if(!save_data.Item_CheckEquipFreeSpace(save_data.Item_GetKindAtID(list_index), shield_count)) {
						return save_data.Item_GetKindAtID(list_index);
					}
					shield_count++;
				}
				else {	// アクセ
					if(!save_data.Item_CheckEquipFreeSpace(save_data.Item_GetKindAtID(list_index), acce_count)) {
						return save_data.Item_GetKindAtID(list_index);
					}
					acce_count++;
				}
				break;
			}
		}

		//--------

		if(_free_check_only) { return -1; }

		//--------

		// 結果

		for(i = read_min; i < read_max; i++) {
			
			//--------

			list_index = load_data.m_quset_reward[id, i, 1];

			//--------

			switch(load_data.m_quset_reward[id, i, 0]) {
			case 4:
				// Granting a passive also sets m_quest_update.
				m_quest_update = true;
				save_data.Item_NewAdd(3, list_index, 1, false);
				break;
			case 1:
				if(list_index >= 300) {	// 素材
					// Materials are stored as kind 4 with the 300 offset removed.
					save_data.Item_NewAdd(4, list_index - 300, 1, false);
				}
				else {
					save_data.Item_NewAdd(save_data.Item_GetKindAtID(list_index), list_index, 1, false);
				}
				break;
			case 2:	// お金
				save_data.User_AddGold(list_index);
				break;
			case 3:	// 宝石
				save_data.Sys_AddGem(list_index);
				break;
			}
		}

		//--------

		save_data.Quest_SetRewardActive(id, true);

		//--------
		
		SetDataChanged();
		// By this point the quest has been marked as rewarded and SetDataChanged has been called.
		// The -1 tells the caller that the grant succeeded.
		return -1;
	}

	//--------
	
	// 獲得ウィンドウ
	private void Quest_SetRewardWindowActive(bool _active, bool _init = false) {

		//--------

		bool none = true;

		//--------

		m_quest_reward_proc = _active;

		//--------

		GetGameObjectToIndex(0).SetActive(_active);

		if(!_init) {
			// With none fixed at true, the quest list is shown exactly when the reward window is
			// hidden.
			GetNowCanvas().transform.Find(QUEST_LIST_PATH).gameObject.SetActive(_active ^ none);

			// Closing the window rebuilds the current tab, so the claimed quest's state is read
			// again.
			if(!_active) { Quest_SetList(m_quest_tab_kind, true, false); }

			if(!_active) {
				// If the map scene exists, its reward effect is hidden on close and shown with
				// argument 1 on open.
				MapScene map = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<MapScene>();
				if(map != null) {
					map.Reward_RequestEffHide();
				}
			}
			else {
				MapScene map = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<MapScene>();
				if(map != null) {
					map.Reward_RequestEffShow(1);
				}
			}
		}

		//--------

		if(!_active) { return; }

		//--------

		Quest_SetRewardIcon(GetGameObjectToIndex(0).transform.Find(QUEST_GEW_REWARD_SPACE), m_quest_list_index);
		
		//--------

		m_quest_hard.StartCursor(2, false);
	}

	private bool Quest_RewardWindowProc() {
		// Returns true while the window is open, so Quest_MainProc skips all list input.
		if(!m_quest_reward_proc) { return false; }

		//--------

		m_quest_hard.RequestProc(2, 2, false, false);
		
		//--------

		if(GamePadController.PUSH_CROSS_ONE()) {	// 決定
			UIManager.RequestBtnClick(GetNowCanvas().transform.Find("Panel_BackBtn/BackButton").gameObject);
		}

		//--------

		switch((eButtonUniqueType)UI.GetButtonEvent(eButtonActionType.Unique, false)) {
		case eButtonUniqueType.Menu_Back:
		case eButtonUniqueType.Menu_Common_Yse:
			// Back and Yes both close the window, which also rebuilds the list.
			Quest_SetRewardWindowActive(false);
			break;
		}

		//--------

		return true;
	}

	// 報酬があふれていた時に表示する
	// okで戻る
	private void Quest_SetCheckWindowActive(bool _active, int type = -1) {

		//--------
		
		Transform window_tr = GetNowCanvas().transform;

		//--------

		m_quest_check_proc = _active;

		// The check window is the child check_space of the current canvas.
		window_tr.Find("check_space").gameObject.SetActive(_active);

		if(!_active) { return; }

		//--------

		string get_item_name = string.Empty;
		// Any type other than the four listed leaves the item name empty in text 474.
		switch(type) {
		case 3:
			get_item_name = LocaleTextNames.GetLocaleText(21/*おくりもの*/);
			break;
		case 0:
			get_item_name = LocaleTextNames.GetLocaleText(18/*ぶき*/);
			break;
		case 1:
			get_item_name = LocaleTextNames.GetLocaleText(19/*ぼうぐ*/);
			break;
		case 2:
			get_item_name = LocaleTextNames.GetLocaleText(20/*アクセサリ*/);
			break;
		}

		window_tr.Find("check_space/window/text").gameObject.GetComponent<Text>().text = LocaleTextNames.GetLocaleText(474).Replace("【アイテム】", get_item_name);

		//--------

		m_quest_hard.StartCursor(3, false);
	}

	private bool Quest_CheckWindowProc() {
		// Like the reward window, it takes the whole frame while open and drives cursor group 3.
		if(!m_quest_check_proc) { return false; }
		
		//--------
		
		m_quest_hard.RequestProc(3, 3, false, false);
		
		//--------
		
		if(GamePadController.PUSH_CROSS_ONE()) {
			UIManager.RequestBtnClick(GetNowCanvas().transform.Find("Panel_BackBtn/BackButton").gameObject);
		}

		//--------
		
		switch((eButtonUniqueType)UI.GetButtonEvent(eButtonActionType.Unique, false)) {
		case eButtonUniqueType.Menu_Back:
		case eButtonUniqueType.Menu_Common_Yse:
			Quest_SetCheckWindowActive(false);
			break;
		}
		
		return true;
	}





	//--------
	private void Save_Initialize() {
		// The save controller is cached from the current canvas. m_save_proc_load is passed
		// through as its first setting, along with a callback that returns to menu 0.
		if(m_save_ctrl == null) { m_save_ctrl = GetNowCanvas().GetComponent<SaveUIController>(); }
		if(m_save_ctrl != null) {
			m_save_ctrl.Initialize(m_save_proc_load, 0, () => RequestChangeMenu(0),
				(int _e) => {
					// Both load callbacks need the map scene and do nothing without it. Otherwise
					// the map starts loading entry _e, the menu is asked to end, and the screen is
					// set to black with a zero-length fade.
					MapScene map = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<MapScene>();
					if(map == null) { return; }
					map.RequestLoadProc(true, _e, string.Empty);

					RequestMenuEnd();
					SingletonMonoBehaviour<FadeManager>.Instance.SetFadeColor(UnityEngine.Color.black);
					SingletonMonoBehaviour<FadeManager>.Instance.FadeIn(0f);
				},
				(int _e) => {
					MapScene map = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<MapScene>();
					if(map == null) { return; }
					// This variant passes -1 and true as extra arguments to RequestLoadProc; the
					// rest matches the first callback.
					map.RequestLoadProc(true, _e, string.Empty, -1, true);
					
					RequestMenuEnd();
					SingletonMonoBehaviour<FadeManager>.Instance.SetFadeColor(UnityEngine.Color.black);
					SingletonMonoBehaviour<FadeManager>.Instance.FadeIn(0f);
				});
			m_save_ctrl.SetBackHideFilterAlhpa(0f);
        }
	}

	private void Save_Destroy() {
		if(m_save_ctrl != null) {
			m_save_ctrl.RequestDestroy();
		}
	}

	//--------
	private void Save_Main() {
		if(m_save_ctrl != null) {
			m_save_ctrl.MainProc();
		}
	}

	//--------
	private void Shop_Initialize() {

		//--------

		GameObject canvas = GetNowCanvas();

		//--------

		m_shop_entitled_check = false;
		// The shop's tap and entitlement state is cleared on every entry.
		m_shop_tap_update_allow = false;
		m_shop_tap_next_wait = 0f;

		//--------

		if(m_shop_hard == null) {
			m_shop_hard = canvas.GetComponent<HardkeyCursolEntry>();
		}
		m_shop_hard.Initialize();

		//--------

		// カーソルスペースとスクロールガイドを仮に消す
		canvas.GetComponent<CanvasGroup>().alpha = 0f;

		//--------

		// fadeinフラグを立てる
		m_shop_fade_proc = true;
		// The canvas starts fully transparent and input is off while the screen fades in from
		// black over 0.15. m_shop_fade_proc and m_shop_fade_count, set to 2, hold that fade state.
		m_shop_fade_count = 2;
		SingletonMonoBehaviour<FadeManager>.Instance.SetFadeColor(Color.black);
		SingletonMonoBehaviour<FadeManager>.Instance.FadeIn(0.15f);
		SingletonMonoBehaviour<UIManager>.Instance.SetEventSystemEnable(false);

		//--------

		// ガイドの反映
		Transform gt_tmp = canvas.transform.Find(SHOP_SCROLL_GUIDE);
		// Top and bottom guide rects are cached from two places: the scroll guide, and the object
		// of cursor 0.
		m_shop_guide_1_t = (RectTransform)gt_tmp.Find(SHOP_GUIDE_T);
		m_shop_guide_1_b = (RectTransform)gt_tmp.Find(SHOP_GUIDE_B);
		gt_tmp = null;
		gt_tmp = m_shop_hard.GetCursorObj(0).transform.Find(SHOP_GUIDE);
		m_shop_guide_2_t = (RectTransform)gt_tmp.Find(SHOP_GUIDE_T);
		m_shop_guide_2_b = (RectTransform)gt_tmp.Find(SHOP_GUIDE_B);
		
		//--------

		// 機能ボタンの更新
		Shop_FuncBtnAllUpdate();

		//--------
		
		m_shop_hard.StartCursor(0, true);
	}

	public void Shop_RequestBtnAllUpdate() {
		// Acts only while the shop is the open menu, because the update searches the current
		// canvas.
		if(m_menu_state != eMenuState.SHOP) { return; }
		Shop_FuncBtnAllUpdate();
	}

	public void Shop_RequestDebugTextUpdate(int _true, int _false, int _focus_entitle, int _count, string _text) {
	}

	//--------

	private void Shop_FuncBtnAllUpdate() {
		//--------

		// 表示するコードのみ
		bool none = true;

		//--------

		// 本体
		Transform gt_tmp = GetNowCanvas().transform.Find(SHOP_LIB_SPACE);

		//--------

		gt_tmp = null;
		gt_tmp = GetNowCanvas().transform.Find(SHOP_FUNC_SPACE);
		SaveDataManager save_data = SingletonMonoBehaviour<SaveDataManager>.Instance;

		//--------

		// 経験値
		Transform item_tmp = gt_tmp.Find(SHOP_FUNC_EXP);
		// Each of the four features shows its on and off buttons only when its bill flag is set,
		// and its NON button otherwise. A feature whose flag is set then has its buttons tinted by
		// its stored state.
		bool active = save_data.Sys_GetBill((int)eSaveParamKind.BILL_EXP_ON_OFF);

		item_tmp.Find(SHOP_FUNC_BTN_ON).gameObject.SetActive(active);
		item_tmp.Find(SHOP_FUNC_BTN_OFF).gameObject.SetActive(active);
		item_tmp.Find(SHOP_FUNC_BTN_NON).gameObject.SetActive(active ^ none);

		if(active) {
			// Init mode reads the state through Sys_GetBillActive instead of writing one.
			Shop_ButtonSwitch(item_tmp.gameObject, true, 0, (int)eSaveParamKind.BILL_EXP_ON_OFF,
				save_data.Sys_SetBillActive, save_data.Sys_GetBillActive);
		}

		//--------

		// ゴールド
		item_tmp = null;
		item_tmp = gt_tmp.Find(SHOP_FUNC_GOLD);
		active = save_data.Sys_GetBill((int)eSaveParamKind.BILL_GOLD_ON_OFF);

		item_tmp.Find(SHOP_FUNC_BTN_ON).gameObject.SetActive(active);
		item_tmp.Find(SHOP_FUNC_BTN_OFF).gameObject.SetActive(active);
		item_tmp.Find(SHOP_FUNC_BTN_NON).gameObject.SetActive(active ^ none);

		if(active) {
			Shop_ButtonSwitch(item_tmp.gameObject, true, 0, (int)eSaveParamKind.BILL_GOLD_ON_OFF,
				save_data.Sys_SetBillActive, save_data.Sys_GetBillActive);
		}
		
		//--------

		// エンカウント
		item_tmp = null;
		item_tmp = gt_tmp.Find(SHOP_FUNC_ENCOUNT);
		active = save_data.Sys_GetBill((int)eSaveParamKind.BILL_ENCOUNT_ON_OFF);

		item_tmp.Find(SHOP_FUNC_BTN_ON).gameObject.SetActive(active);
		item_tmp.Find(SHOP_FUNC_BTN_OFF).gameObject.SetActive(active);
		item_tmp.Find(SHOP_FUNC_BTN_NON).gameObject.SetActive(active ^ none);
		
		if(active) {
			Shop_ButtonSwitch(item_tmp.gameObject, true, 0, (int)eSaveParamKind.BILL_ENCOUNT_ON_OFF,
				save_data.Sys_SetBillActive, save_data.Sys_GetBillActive);
		}

		//--------

		// ダメージ
		item_tmp = null;
		item_tmp = gt_tmp.Find(SHOP_FUNC_DMG);
		active = save_data.Sys_GetBill((int)eSaveParamKind.BILL_DAMAGE_KIND);
		
		item_tmp.Find(SHOP_FUNC_BTN_ON).gameObject.SetActive(active);
		item_tmp.Find(SHOP_FUNC_BTN_OFF).gameObject.SetActive(active);
		item_tmp.Find(SHOP_FUNC_BTN_NON).gameObject.SetActive(active ^ none);

		if(active) {
			Shop_ButtonSwitch(item_tmp.gameObject, true, 0, (int)eSaveParamKind.BILL_DAMAGE_KIND,
				save_data.Sys_SetBillActive, save_data.Sys_GetBillActive);
		}
	}

	private void Shop_ButtonSwitch(GameObject _obj, bool _init, int _state, int _kind, Action<int,int> _set_func, Func<int,int> _get_func) {
		if(!_init) {	// 初期化ではないとき
			// Outside init, an unchanged state returns without redrawing. A change is written with
			// the state as the first argument and the kind as the second.
			if(_get_func(_kind) == _state) { return; }
			_set_func(_state, _kind);
		}
		else {			// 初期化時
			_state = _get_func(_kind);
		}
		Shop_ButtonSwitch(_obj, _state);
	}
	
	private void Shop_ButtonSwitch(GameObject _obj, int _state) {
		
		//--------

		ButtonController[] sel_ctrls = _obj.GetComponentsInChildren<ButtonController>();
		if(sel_ctrls == null) { return; }

		//--------

		int i, j, max;
		Graphic[] graph;
		Color col;
		max = sel_ctrls.Length;
		// Controllers named SHOP_FUNC_BTN_NON are left alone. The controller whose SelectIndex
		// equals the state turns white and the others turn mid grey, and the color is applied to
		// every Graphic below each one.
		for(i = 0; i < max; i++) {
			if(sel_ctrls[i].name == SHOP_FUNC_BTN_NON) { continue; }
			if(sel_ctrls[i].SelectIndex == _state) {
				col = Color.white;
			}
			else {
				col = new Color(.5f, .5f, .5f);
			}
			graph = null;
			graph = sel_ctrls[i].GetComponentsInChildren<Graphic>();
			if(graph == null) { continue; }
			int j_max = graph.Length;
			for(j = 0; j < j_max; j++) {
				graph[j].color = col;
			}
		}
	}
}
