/*
 * Runs the item menu: a tabbed list of owned items (weapon, armor, accessory, material, goods), a
 * detail view, an action panel for the chosen item, a dump confirmation and a one-button alert.
 * Item_Initialize must run first to set up the cursor controller, the indexed panels and the icon
 * array. Each frame Item_MainProc gives the tutorial and then the equip window the first chance to
 * take input. Otherwise it dispatches on m_item_proc: 0 list, 1 action panel, 2 dump window. The
 * current tab and selected index live in exInt, which Item_ComeBack uses to restore the view on
 * return from another menu.
 */
using UnityEngine;
using UnityEngine.UI;

//---------------------------------
//メニューItem関連
//---------------------------------

partial class MenuScene
{
	void Item_Initialize()
	{
		if (m_item_hard == null)
		{
			// The cursor controller is fetched once and reused across later initializations.
			m_item_hard = GetNowCanvas().GetComponent<HardkeyCursolEntry>();
		}
		m_item_hard.Initialize();
		// These slots are what GetGameObjectToIndex returns later: 0 action panel, 1 and 2 its two
		// button sets, 4 the alert window.
		SetGameObjectToIndex("Menu/Item/SelectSpace", 0);
		SetGameObjectToIndex("Menu/Item/ButtonSpace", 1);
		SetGameObjectToIndex("Menu/Item/ButtonSpace_2", 2);
		SetGameObjectToIndex("Menu/Item/Check/Window", 4);

		Item_SetDumpActive(false);
		Tuto_SetActive(false, -1, null, -1);

		m_item_chara_entry_count = SingletonMonoBehaviour<SaveDataManager>.Instance.Chara_GetEntryCount(false);

		// Ten rows by two images, filled by EntryCharaIcons for the current party size.
		m_item_view_icons = new Image[10, 2];
		ItemUIDataView.EntryCharaIcons(GameObject.FindGameObjectWithTag("Menu/Item/ViewSpace"), m_item_view_icons, m_item_chara_entry_count);

		Item_Mat_Initialize();

		Item_Equ_Initialize();

		GetGameObjectToIndex(0).SetActive(false);
		GetGameObjectToIndex(4).SetActive(false);
		m_item_show_check_window = false;
		m_item_proc = 0;
		m_item_prev_proc = 0;
		// The first build starts on tab 0 without removal, since no list exists yet.
		Item_SetList(0, false);
	}

	void Item_Destroy()
	{
		m_item_view_icons = null;
	}

	/// <summary>
	/// Only state 2 is handled. It re-marks the saved selection in the list and redraws the view
	/// from the kind and length kept by Item_SetViewData.
	/// </summary>
	void Item_ComeBack(int _state)
	{
		switch (_state)
		{
			case 2:
				GameObject list_obj = GameObject.FindGameObjectWithTag("Menu/Item/ListContent");
				ItemScrollList sl = list_obj.GetComponent<ItemScrollList>();
				sl.SetNodeReSetting(exInt[(int)eMenuExDataKind.Item_SelectIndex]);

				Item_SetViewData(m_item_list_kind, exInt[(int)eMenuExDataKind.Item_SelectIndex], false, m_item_list_length);

				break;
		}
	}

	void Item_MainProc()
	{
		// The tutorial and then the equip window take the frame when active, so the list and
		// panels never see that input.
		if (Tuto_Proc(m_item_hard, (int)eDataCursorNames.Item_Tuto, (int)eDataCursorNames.Item_Tuto)) return;
		if (Item_Equ_MainProc()) return;

		switch (m_item_proc)
		{
			case 0://リスト上
				MenuItem_Main_List();
				break;
			case 1://選んだ装備への操作
				Item_SelProc();
				break;
			case 2://破棄ウインドウへの操作
				Item_DumpProc();
				break;
		}
	}

	/// <summary>
	/// Switches the item sub-state and shows the matching panels; m_item_prev_proc records it for
	/// the next switch.
	/// </summary>
	void Item_ChangeProc(int _kind)
	{
		m_item_proc = _kind;
		switch (m_item_proc)
		{
			case 0:
				GetGameObjectToIndex(0).SetActive(false);
				break;
			case 1:
				GetGameObjectToIndex(0).SetActive(true);
				GetGameObjectToIndex(1).SetActive(true);
				GetGameObjectToIndex(2).SetActive(false);
				// The action panel opens with the cursor on the Strength button.
				m_item_hard_cur_index = 1;
				m_item_hard_btn_index = (int)eDataCursorNames.Item_Select_Strength;
				// Returning from the dump window (state 2) leaves the cursor where it was instead
				// of restarting it.
				if (m_item_prev_proc != 2)
					m_item_hard.StartCursor(m_item_hard_cur_index, false);
				break;
			case 2:
				GetGameObjectToIndex(0).SetActive(false);
				Item_SetDumpActive(true);
				break;
		}

		m_item_prev_proc = _kind;
	}

	/// <summary>
	/// Rebuilds the list for a tab and stores the tab in exInt. With _remove, the old nodes are
	/// removed and the list controller's coroutine stopped before the new list is created.
	/// </summary>
	void Item_SetList(int _tab, bool _remove)
	{
		exInt[(int)eMenuExDataKind.Item_Tab] = _tab;
		GameObject list_obj = GameObject.FindGameObjectWithTag("Menu/Item/ListContent");
		ItemScrollList sl = list_obj.GetComponent<ItemScrollList>();
		if (_remove)
		{
			sl.RemoveList();
			list_obj.GetComponent<ButtonItemListControll>().RequestStopCoroutine();
		}
		sl.SetInitialize(false, -1, -1, -1, false, false, false);
		sl.CreateList(exInt[(int)eMenuExDataKind.Item_Tab]);
		// The controller's ResetData runs one frame after the list is created.
		StartCoroutine(Util.DelayMethodFrame(1, new System.Action(() =>
		{
			list_obj.GetComponent<ButtonItemListControll>().ResetData();
		})));

		// A rebuilt list always selects its first index, so dumping an item or changing tab drops
		// the previous selection.
		exInt[(int)eMenuExDataKind.Item_SelectIndex] =
			sl.GetFirstIndex();

		Item_SetViewData(sl.GetItemKindNumber(exInt[(int)eMenuExDataKind.Item_Tab]),
						 exInt[(int)eMenuExDataKind.Item_SelectIndex],
						 true,
						 sl.GetListLength());

		m_item_hard.SetBtns(0, 0, sl.GetAllButtons());

		// The material-management button is shown only on the Material tab.
		GetNowCanvas().transform.Find(ITEM_MAT_BTN_PATH).gameObject.SetActive(exInt[(int)eMenuExDataKind.Item_Tab] == (int)eMaterialKind.Material);
		list_obj.transform.parent.gameObject.GetComponent<ScrollRectCustom>().SetVerticalScrollBarActive();
	}

	/// <summary>
	/// Redraws the detail view for an entry. It stores kind and length for the dump, equip and
	/// come-back paths, and flags the equip window to rebuild its rows next time it opens.
	/// </summary>
	void Item_SetViewData(int _kind, int _index, bool _init, int _length)
	{
		Item_Equ_SetUpdate();

		m_item_list_kind = _kind;
		m_item_list_length = _length;

		SaveDataManager sd = SingletonMonoBehaviour<SaveDataManager>.Instance;
		int kind = 0;
		int index = _index;
		int dataIndex = sd.Item_GetDataListIndex(_kind, _index);

		// Maps the stored tab to an eItemM_Kind for the view. Viewing the Material tab also starts
		// its tutorial when Tuto_CheckNeed asks for it.
		switch ((eMaterialKind)exInt[(int)eMenuExDataKind.Item_Tab])
		{
			case eMaterialKind.Weapon:
				kind = (int)eItemM_Kind.Weapon;
				break;
			case eMaterialKind.Armor:
				kind = (int)eItemM_Kind.Armor;
				break;
			case eMaterialKind.Accessory:
				kind = (int)eItemM_Kind.Accessory;
				break;
			case eMaterialKind.Material:
				kind = (int)eItemM_Kind.Material;
				if (Tuto_CheckNeed((int)eTutorialKind.Tuto_Effect_Item))
					Tuto_SetActive(true, (int)eTutorialKind.Tuto_Effect_Item, m_item_hard, (int)eDataCursorNames.Item_Tuto);
				break;
			case eMaterialKind.Goods:
				kind = (int)eItemM_Kind.Goods;
				break;
		}

		ItemUIDataView.SetViewData(_init,
								   GameObject.FindGameObjectWithTag("Menu/Item/ViewSpace"),
								   kind,
								   (int)eItemViewKind.List,
								   index,
								   dataIndex,
								   _length,
								   m_item_view_icons,
								   m_item_chara_entry_count,
								   false,
								   (int)eViewWindowData.Text_Negative);

		// Held count defaults to 1. For a non-empty Material list it is read from
		// m_material_sh[_index, 0], so a material held 0 times gives 0.
		m_item_select_have_length = 1;
		if (_kind == (int)eItemM_Kind.Material)
		{
			if (_length > 0)
			{
				m_item_select_have_length = sd.m_material_sh[_index, 0];
			}
		}
	}

	void MenuItem_Main_List()
	{
		//リスト>>素材管理
		if (Item_Mat_MainProc()) return;

		//リスト>>リストコマンド制御
		m_item_hard.RequestListPorc(0, 0,
			() => GameObject.FindGameObjectWithTag("Menu/Item/ListContent").GetComponent<ItemScrollList>(),
			false);

		//リスト>>リスト選択制御
		{
			// Choosing a new entry only selects it; choosing the selected entry again opens the
			// action panel. That needs a held count above 0 and a tab other than Material or
			// Goods, which never open the panel.
			int set_index = UI.GetButtonEvent(eButtonActionType.List, true);
			if (set_index != -1)
			{
				//押した
				ItemScrollList sl = GameObject.FindGameObjectWithTag("Menu/Item/ListContent").GetComponent<ItemScrollList>();
				sl.ClearNewFlag(set_index);

				bool select_others = false;
				switch ((eMaterialKind)exInt[(int)eMenuExDataKind.Item_Tab])
				{
					case eMaterialKind.Material:
					case eMaterialKind.Goods:
						select_others = true;
						break;
				}

				if (exInt[(int)eMenuExDataKind.Item_SelectIndex] != set_index)
				{
					// A changed selection plays the cursor sound with true; pressing the selected
					// entry plays it with false only when the panel will open.
					SingletonMonoBehaviour<AudioManager>.Instance.SE_Play(AudioName.GetSeFileName(ConstantName.GetSE_Cursor(true)));
				}
				else if (m_item_select_have_length > 0 && !select_others)
				{
					SingletonMonoBehaviour<AudioManager>.Instance.SE_Play(AudioName.GetSeFileName(ConstantName.GetSE_Cursor(false)));
				}

				if (exInt[(int)eMenuExDataKind.Item_SelectIndex] == set_index)
				{
					//既に選んでいるものを選んだ
					if (m_item_select_have_length > 0 && !select_others)
					{
						Item_ChangeProc(1);
					}
				}
				else
				{
					//選択変更
					exInt[(int)eMenuExDataKind.Item_SelectIndex] = set_index;
					Item_SetViewData(sl.GetItemKindNumber(exInt[(int)eMenuExDataKind.Item_Tab]),
									 exInt[(int)eMenuExDataKind.Item_SelectIndex],
									 false,
									 sl.GetListLength());
				}
				// Button data is reset and the frame ends, so no pad or tab handling runs after a
				// list press.
				UI.ResetButtonData();
				return;
			}
		}
		//リスト>>プッシュ制御全般
		if (GamePadController.PUSH_CROSS_ONE())//戻る
		{
			UIManager.RequestBtnClick(GetNowCanvas().transform.Find("Panel_3/BackButton").gameObject);
		}

		if (GamePadController.PUSH_TRIANGLE_ONE())//素材管理
		{
			Transform TopCanvas = GetNowCanvas().transform;
			UIManager.RequestBtnClick(TopCanvas.Find(ITEM_MAT_BTN_PATH).gameObject);
		}

		if (GamePadController.PUSH_L1_ONE())//左送り
		{
			UIManager.RequestBtnClick(GetNowCanvas().transform.Find("Panel_1/DataListSpace/ArrowSpace/Left").gameObject);
		}

		if (GamePadController.PUSH_R1_ONE())//右送り
		{
			UIManager.RequestBtnClick(GetNowCanvas().transform.Find("Panel_1/DataListSpace/ArrowSpace/Right").gameObject);
		}

		//リスト>>ボタン制御
		int set_tab = -1;
		switch ((eButtonUniqueType)UI.GetButtonEvent(eButtonActionType.Unique))
		{
			case eButtonUniqueType.Menu_Back:
				RequestChangeMenu((int)eMenuSceneKind.Top);
				break;
			case eButtonUniqueType.Menu_Common_Change:
				Item_Mat_SetActive(true);
				break;
			case eButtonUniqueType.Menu_Common_Next:
				// Next and Prev cycle tabs within the Weapon to Goods range and end the frame.
				RequestChangeTab("Menu/Item/ListTabSpace", exInt[(int)eMenuExDataKind.Item_Tab], 1, (int)eMaterialKind.Weapon, (int)eMaterialKind.Goods);
				return;
			case eButtonUniqueType.Menu_Common_Prev:
				RequestChangeTab("Menu/Item/ListTabSpace", exInt[(int)eMenuExDataKind.Item_Tab], -1, (int)eMaterialKind.Weapon, (int)eMaterialKind.Goods);
				return;
			case eButtonUniqueType.Menu_Common_Tab_0:
				set_tab = (int)eMaterialKind.Weapon;
				break;
			case eButtonUniqueType.Menu_Common_Tab_1:
				set_tab = (int)eMaterialKind.Armor;
				break;
			case eButtonUniqueType.Menu_Common_Tab_2:
				set_tab = (int)eMaterialKind.Accessory;
				break;
			case eButtonUniqueType.Menu_Common_Tab_3:
				set_tab = (int)eMaterialKind.Material;
				break;
			case eButtonUniqueType.Menu_Common_Tab_4:
				set_tab = (int)eMaterialKind.Goods;
				break;
		}

		// A tab button for the tab already shown does nothing; any other rebuilds the list with
		// removal.
		if (set_tab != -1)
		{
			//タブ選択
			if (set_tab == exInt[(int)eMenuExDataKind.Item_Tab]) return;
			Item_SetList(set_tab, true);
		}
	}

	/// <summary>
	/// Runs the action panel. While the alert is open, only its close path is processed and the
	/// rest of the frame is skipped.
	/// </summary>
	void Item_SelProc()
	{
		//装備制御>>その他操作（ウインドウヘッダーを押してとか）
		if (m_item_show_check_window)
		{
			m_item_hard.RequestProc((int)eDataCursorNames.Item_Select_Close, (int)eDataCursorNames.Item_Select_Close, false, false);
			if (GamePadController.PUSH_CROSS_ONE())//戻る
			{
				UIManager.RequestBtnClick(GetNowCanvas().transform.Find("Panel_3/BackButton").gameObject);
			}
			switch ((eButtonUniqueType)UI.GetButtonEvent(eButtonActionType.Unique))
			{
				case eButtonUniqueType.Menu_Back:
				case eButtonUniqueType.Menu_Common_Yse:
					Item_SetCheckWindowActive(false, -1);
					break;
			}
			return;
		}

		//装備制御>>カーソル制御
		m_item_hard.RequestProc(m_item_hard_cur_index, m_item_hard_btn_index, false, false);

		//装備制御>>プッシュ全般
		if (GamePadController.PUSH_CROSS_ONE())//戻る
		{
			UIManager.RequestBtnClick(GetNowCanvas().transform.Find("Panel_3/BackButton").gameObject);
		}

		//装備制御>>ボタン制御
		switch ((eButtonUniqueType)UI.GetButtonEvent(eButtonActionType.Unique))
		{
			case eButtonUniqueType.Menu_Back:
				Item_ChangeProc(0);
				break;
			case eButtonUniqueType.Menu_Item_Use:
				break;
			// Checks run in order: an item that cannot be dumped shows alert 1, an item equipped
			// by anyone (user ID not -1) shows alert 2, and only then does the dump window open.
			case eButtonUniqueType.Menu_Item_Dump:
				SaveDataManager sd = SingletonMonoBehaviour<SaveDataManager>.Instance;
				if (!sd.Item_CheckCanDumpOrSell(m_item_list_kind, exInt[(int)eMenuExDataKind.Item_SelectIndex]))
				{
					//破棄不可能な状態である
					Item_SetCheckWindowActive(true, 1);
				}
				else if (sd.Item_GetEquipUserID(m_item_list_kind, exInt[(int)eMenuExDataKind.Item_SelectIndex]) != -1)
				{
					//装備してる
					Item_SetCheckWindowActive(true, 2);
				}
				else
				{
					//問題なくゴミ箱行き
					Item_ChangeProc(2);
				}
				break;
			case eButtonUniqueType.Menu_Item_Strength:
				// An item already at its strengthening limit shows alert 0 instead of moving to
				// the Smith menu.
				if (SingletonMonoBehaviour<SaveDataManager>.Instance.Item_CheckStrengthMax(m_item_list_kind, exInt[(int)eMenuExDataKind.Item_SelectIndex]))
				{
					//強化上限に達している（+制御含む）
					Item_SetCheckWindowActive(true, 0);
				}
				else
				{
					RequestChangeMenu((int)eMenuSceneKind.Smith);
				}
				break;
			case eButtonUniqueType.Menu_Item_Equip:
				Item_Equ_SetActive(true);
				break;
		}
	}

	/// <summary>
	/// Shows or hides the alert window. Kinds 0, 1 and 2 pick the message; any other kind leaves it
	/// empty.
	/// </summary>
	void Item_SetCheckWindowActive(bool _active, int _kind)
	{
		m_item_show_check_window = _active;

		GetGameObjectToIndex(4).SetActive(_active);
		if (!_active)
		{
			return;
		}

		string message = string.Empty;
		switch (_kind)
		{
			case 0:
				message = LocaleTextNames.GetLocaleText((int)eTextNames.Alert_Plus_Limit);
				break;
			case 1:
				message = LocaleTextNames.GetLocaleText((int)eTextNames.Alert_Dump_1);
				break;
			case 2:
				message = LocaleTextNames.GetLocaleText((int)eTextNames.Alert_Dump_2);
				break;
		}

		GameObject.FindGameObjectWithTag("Menu/Item/Check/Text").GetComponent<Text>().text = message;
		// Cursor index 2 matches the ButtonSpace_2 slot registered at setup.
		m_item_hard.StartCursor(2, false);
	}

	/// <summary>
	/// Shows or hides the dump confirmation and fills its view with the selected entry; no
	/// character icon array is passed.
	/// </summary>
	void Item_SetDumpActive(bool _active)
	{
		m_item_dump_proc = _active;
		GetNowCanvas().transform.Find(ITEM_DUMP_SPACE).gameObject.SetActive(_active);
		if (!_active)
		{
			return;
		}

		ItemUIDataView.SetViewData(false,
								   GetNowCanvas().transform.Find(ITEM_DUMP_WINDOW_SPACE).gameObject,
								   exInt[(int)eMenuExDataKind.Item_Tab],
								   (int)eItemViewKind.Dump,
								   exInt[(int)eMenuExDataKind.Item_SelectIndex],
								   SingletonMonoBehaviour<SaveDataManager>.Instance.Item_GetDataListIndex(m_item_list_kind, exInt[(int)eMenuExDataKind.Item_SelectIndex]),
								   m_item_list_length,
								   null,
								   m_item_chara_entry_count,
								   false,
								   (int)eViewWindowData.Text_Negative);
		m_item_hard.StartCursor((int)eDataCursorNames.Item_Dump_Close, false);
	}

	void Item_DumpProc()
	{
		m_item_hard.RequestProc((int)eDataCursorNames.Item_Dump_Close, (int)eDataCursorNames.Item_Dump_Close, false, false);
		if (GamePadController.PUSH_CROSS_ONE())//戻る
		{
			UIManager.RequestBtnClick(GetNowCanvas().transform.Find("Panel_3/BackButton").gameObject);
		}

		bool dump_end = false;
		switch ((eButtonUniqueType)UI.GetButtonEvent(eButtonActionType.Unique))
		{
			case eButtonUniqueType.Menu_Common_Yse:
				dump_end = true;
				// Confirming releases one of the selected item, marks data changed and rebuilds
				// the current tab, which reselects its first entry. It returns to the list and
				// flags the material window for refresh.
				SingletonMonoBehaviour<SaveDataManager>.Instance.Item_Release(m_item_list_kind, exInt[(int)eMenuExDataKind.Item_SelectIndex], 1, false);
				SetDataChanged();
				Item_SetList(exInt[(int)eMenuExDataKind.Item_Tab], true);
				Item_ChangeProc(0);
				Item_Map_SetUpdateOn();
				break;
			case eButtonUniqueType.Menu_Common_No:
			case eButtonUniqueType.Menu_Back:
				dump_end = true;
				// Cancelling goes back to the action panel without restarting its cursor, because
				// the previous state was 2.
				Item_ChangeProc(1);
				break;
		}

		// The dump window is hidden after either choice, after the state change above.
		if (dump_end)
		{
			Item_SetDumpActive(false);
		}
	}
}
