/*
 * Runs the window that equips the selected item on a party member, reached from the item action
 * panel. Each frame Item_MainProc calls Item_Equ_MainProc first; it returns true while the window
 * is open, so list input is blocked, and it routes to row selection or to confirmation. Opening
 * the window rebuilds its ten character rows only when m_item_equ_update is set, which
 * Item_SetViewData and a confirmed equip do. m_item_equ_sel_index is a 1-based row number, with 0
 * meaning no row.
 */
using UnityEngine;
using UnityEngine.UI;

//---------------------------------
//メニューItem関連>>装備ウインドウ管理
//---------------------------------

partial class MenuScene
{
	void Item_Equ_SetUpdate()
	{
		m_item_equ_update = true;
	}

	void Item_Equ_Initialize()
	{
		m_item_equ_initialize = true;
		Item_Equ_SetUpdate();
		Item_Equ_SetActive(false);
	}

	/// <summary>
	/// Child animations are cancelled when the window is hidden. Opening always closes the
	/// confirmation first, then rebuilds the rows only when flagged, because the rebuild is heavy.
	/// </summary>
	void Item_Equ_SetActive(bool _active)
	{
		Transform TopCanvas = GetNowCanvas().transform;

		m_item_equ_proc = _active;
		TopCanvas.Find(ITEM_EQU_SPACE).gameObject.SetActive(_active);

		ButtonItemListControll cont = TopCanvas.Find(ITEM_EQU_CONTENT).gameObject.GetComponent<ButtonItemListControll>();
		cont.RequestChildAnimationCancel(!_active);

		if (!_active) return;

		Item_Equ_SetCheckActive(false);

		//中で毎回やるとかなり処理が重くなってしまうのでだめじゃ
		if (!m_item_equ_update) return;
		m_item_equ_update = false;

		// The controller's ResetData_2 runs one frame later.
		StartCoroutine(Util.DelayMethodFrame(1, new System.Action(() =>
		{
			cont.ResetData_2();
		})));

		LoadDataManager ld = SingletonMonoBehaviour<LoadDataManager>.Instance;
		SaveDataManager sd = SingletonMonoBehaviour<SaveDataManager>.Instance;
		int i;
		int content_index = 0;
		int dataIndex = sd.Item_GetDataListIndex(m_item_list_kind, exInt[(int)eMenuExDataKind.Item_SelectIndex]);
		int equip_index;
		int equip_index_2 = -1;
		int status_attack = 0;
		int status_attack_next = 0;
		Transform content_trans;
		Text status_text;
		bool content_Active;
		string kind_text = string.Empty;

		// Item kinds 0, 1 and 2 map to a label and an equip slot; any other kind leaves the slot
		// at -1.
		switch (m_item_list_kind)
		{
			case 0:
				kind_text = LocaleTextNames.GetLocaleText((int)eTextNames.Equip_Kind_A);
				equip_index_2 = (int)eEquipSlot.Equip_Weapon;
				break;
			case 1:
				kind_text = LocaleTextNames.GetLocaleText((int)eTextNames.Equip_Kind_D);
				equip_index_2 = (int)eEquipSlot.Equip_Armor;
				break;
			case 2:
				kind_text = LocaleTextNames.GetLocaleText((int)eTextNames.Equip_Kind_H);
				equip_index_2 = (int)eEquipSlot.Equip_Accessory;
				break;
		}

		// Row names are ITEM_EQU_CHARA plus i + 1, so character 0 uses suffix 1.
		for (i = 0; i < 10; i++)
		{
			content_trans = null;
			content_trans = cont.gameObject.transform.Find(ITEM_EQU_CHARA + (i + 1));

			// Character icons are assigned only on the first build after Item_Equ_Initialize.
			if (m_item_equ_initialize)
			{
				content_trans.Find(ITEM_EQU_C_IMG).gameObject.GetComponent<Image>().sprite = SingletonMonoBehaviour<CacheManager>.Instance.GetCharaIcon(i);
			}

			// A row is shown only when this item can be equipped by character i and that character
			// is active.
			content_Active = ld.m_equip_user[m_item_list_kind][dataIndex][i];
			if (content_Active) content_Active = sd.Chara_CheckActive(i);

			content_trans.gameObject.SetActive(content_Active);
			if (!content_Active) continue;

			// content_index keeps the first visible row, 1-based. For example, with characters 0
			// and 1 hidden and 2 shown, it becomes 3.
			if (content_index == 0) content_index = i + 1;

			string equip_name = string.Empty;
			// An empty slot (-1) shows the Item_Drs text instead of an item name.
			equip_index = sd.m_chara_sh[i, equip_index_2];
			if (equip_index != -1)
			{
				equip_name = sd.Item_GetName(m_item_list_kind, equip_index, sd.Item_GetDataListIndex(m_item_list_kind, equip_index), false);
			}
			else
			{
				equip_name = LocaleTextNames.GetLocaleText((int)eTextNames.Item_Drs);
			}
			content_trans.Find("name").gameObject.GetComponent<Text>().text = equip_name;

			content_trans.Find("title").gameObject.GetComponent<Text>().text = kind_text;

			// Each stat is computed twice: as now, and with the selected item passed in the
			// argument position for that stat.
			switch (m_item_list_kind)
			{
				case 0:
					status_attack = sd.Chara_GetAttackAtMenu(i, true);
					status_attack_next = sd.Chara_GetAttackAtMenu(i, true, exInt[(int)eMenuExDataKind.Item_SelectIndex]);
					break;
				case 1:
					status_attack = sd.Chara_GetGuardAtMenu(i, true);
					status_attack_next = sd.Chara_GetGuardAtMenu(i, true, -1, exInt[(int)eMenuExDataKind.Item_SelectIndex]);
					break;
				case 2:
					status_attack = sd.Chara_GetHPAtMenu(i, true);
					status_attack_next = sd.Chara_GetHPAtMenu(i, true, -1, -1, exInt[(int)eMenuExDataKind.Item_SelectIndex]);
					break;
			}

			content_trans.Find(ITEM_EQU_C_NOW).gameObject.GetComponent<Text>().text = status_attack.ToString();

			status_text = null;
			status_text = content_trans.Find(ITEM_EQU_C_NEXT).gameObject.GetComponent<Text>();
			status_text.text = status_attack_next.ToString();
			// The new value is colored up, down or default against the current one, e.g. 120 to
			// 135 gets the up color.
			if (status_attack < status_attack_next)
			{
				status_text.color = ConstantName.GetTextColor_StatusUp();
			}
			else if (status_attack > status_attack_next)
			{
				status_text.color = ConstantName.GetTextColor_StatusDown();
			}
			else
			{
				status_text.color = ConstantName.GetTextColor_Default();
			}
		}

		m_item_equ_initialize = false;

		// Selection starts on the first visible row, or 0 when no row is visible.
		m_item_equ_sel_index = content_index;

		m_item_hard.StartCursor((int)eDataCursorNames.Item_Equ_Close, true);
	}

	/// <summary>
	/// Shows or hides the confirmation. The message replaces its name placeholder with the name in
	/// m_chara_s row m_item_equ_sel_index - 1, so a row must be selected.
	/// </summary>
	void Item_Equ_SetCheckActive(bool _active)
	{
		Transform TopCanvas = GetNowCanvas().transform;

		m_item_equ_check_proc = _active;
		TopCanvas.Find(ITEM_EQU_CHECK_SPACE).gameObject.SetActive(_active);

		if (!_active) return;

		TopCanvas.Find(ITEM_EQU_CHECK_TEXT).gameObject.GetComponent<Text>().text =
		LocaleTextNames.GetLocaleText((int)eTextNames.Textdif_3)
				.Replace("【キャラクター名】", SingletonMonoBehaviour<LoadDataManager>.Instance.m_chara_s[m_item_equ_sel_index - 1, (int)eCharaNames.Name]);
		m_item_hard.StartCursor((int)eDataCursorNames.Item_Equ_Check, false);
	}

	//通常操作制御はtrue
	bool Item_Equ_MainProc()
	{
		if (!m_item_equ_proc) return false;
		if (m_item_equ_check_proc)
		{
			Item_Equ_MainProc_Check();
		}
		else
		{
			Item_Equ_MainProc_Sel();
		}

		return true;
	}

	//選ぶ
	void Item_Equ_MainProc_Sel()
	{
		m_item_hard.RequestProc((int)eDataCursorNames.Item_Equ_Close, (int)eDataCursorNames.Item_Equ_Close, false, true);
		if (GamePadController.PUSH_CROSS_ONE())//戻る
		{
			UIManager.RequestBtnClick(GetNowCanvas().transform.Find("Panel_3/BackButton").gameObject);
		}

		//キャラボタン制御
		int set_index = UI.GetButtonEvent(eButtonActionType.Select, true);
		// Choosing a new row only selects it; choosing the selected row again opens the
		// confirmation.
		if (set_index != -1)
		{
			//どれか選んだ
			SingletonMonoBehaviour<AudioManager>.Instance.SE_Play(AudioName.GetSeFileName(
				ConstantName.GetSE_Cursor(set_index != m_item_equ_sel_index)));
			if (set_index == m_item_equ_sel_index)
			{
				//現在選んでるのを選んだ
				Item_Equ_SetCheckActive(true);
			}
			else
			{
				//選択変更
				m_item_equ_sel_index = set_index;
			}
			UI.ResetButtonData();
			return;
		}

		//常時ボタン制御
		switch ((eButtonUniqueType)UI.GetButtonEvent(eButtonActionType.Unique))
		{
			case eButtonUniqueType.Menu_Back:
				Item_Equ_SetActive(false);
				break;
		}
	}

	//確認
	void Item_Equ_MainProc_Check()
	{
		m_item_hard.RequestProc((int)eDataCursorNames.Item_Equ_Check, (int)eDataCursorNames.Item_Equ_Check, false, false);
		if (GamePadController.PUSH_CROSS_ONE())//戻る
		{
			UIManager.RequestBtnClick(GetNowCanvas().transform.Find("Panel_3/BackButton").gameObject);
		}

		switch ((eButtonUniqueType)UI.GetButtonEvent(eButtonActionType.Unique))
		{
			// The update flag is set before closing. Closing returns early and leaves the flag on,
			// so the next opening rebuilds rows with the new equipment.
			case eButtonUniqueType.Menu_Common_Yse:
				Item_Equ_SetUpdate();
				Item_Equ_SetActive(false);

				int equ_index = -1;
				switch (m_item_list_kind)
				{
					case 0:
						equ_index = (int)eEquipSlot.Equip_Weapon;
						break;
					case 1:
						equ_index = (int)eEquipSlot.Equip_Armor;
						break;
					case 2:
						equ_index = (int)eEquipSlot.Equip_Accessory;
						break;
				}
				// Row number minus one is the character index passed with the slot and the
				// selected item.
				SingletonMonoBehaviour<SaveDataManager>.Instance.Chara_SetEquip(m_item_equ_sel_index - 1, equ_index, exInt[(int)eMenuExDataKind.Item_SelectIndex]);
				SetDataChanged();

				//アイコン再セットイキやで
				ItemScrollList sl = GameObject.FindGameObjectWithTag("Menu/Item/ListContent").GetComponent<ItemScrollList>();
				ButtonScrollList[] bt = sl.gameObject.GetComponentsInChildren<ButtonScrollList>();
				int i;
				int bt_length = 0;
				if (bt != null) bt_length = bt.Length;
				SaveDataManager sd = SingletonMonoBehaviour<SaveDataManager>.Instance;
				// Every list node gets its equip-user icon refreshed. A node whose SelectIndex is
				// -1 gets -1.
				for (i = 0; i < bt_length; i++)
				{
					int index = -1;
					if (bt[i].SelectIndex != -1)
					{
						index = sd.Item_GetEquipUserID(m_item_list_kind, bt[i].SelectIndex);
					}
					sl.SetEquipUserIcon(bt[i].gameObject, index);
				}

				break;
			case eButtonUniqueType.Menu_Back:
			case eButtonUniqueType.Menu_Common_No:
				Item_Equ_SetCheckActive(false);
				break;
		}
	}

}
