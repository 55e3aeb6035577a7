/*
 * Drives several pages of the menu scene: the character passive page, the config page, the camp
 * character effects, the equipment change page and the help page. Each page has an initialize
 * method and a per-frame main method that reads button events from UI and gamepad presses and
 * answers them. On the equip page, Equip_Initialize stores baseline stats and builds the item
 * list, and Equip_MainProc equips an item when the same entry is selected twice.
 * MenuEquip_SetListViewData shows the selected item's stat changes against that baseline. Pages
 * share state through the exInt and exBool slots; m_eff_coroutine doubles as the flag for camp
 * effects still being built.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AddressableAssets;
public partial class MenuScene : MonoBehaviour
{
    /// <summary>
    /// キャラステータス：パッシブページの設定
    /// </summary>
    /// <param name="_select"></param>
    /// <param name="_come_back"></param>
    private void Chara_SetPage_Passive(bool _select = false, bool _come_back = false)
    {
        // Page 2 is the passive page; _select decides whether the page opens in its selectable
        // state.
        Chara_SetPage_UIActive(2, _select);
        var save = SaveDataManager.Instance;
        var chara_id = save.Chara_GetEntryIDAtIndex(m_chara_select_index, true);
        // Runs before the loop below reads each slot's release state with Chara_CheckSlotRelese
        // for the same character.
        save.Chara_AllCheckSlotRelease(chara_id);
        var load = LoadDataManager.Instance;
        var level = save.Chara_GetLevel(chara_id);
        int learn_cursor = 0;
        var learn_ids = new List<int>();
        // Collects the passive IDs learned by the current level. Learn_GetLearnID moves
        // learn_cursor forward through the ref argument, and the loop ends at the first -1, so
        // learn_ids keeps the order the data returns.
        while (true)
        {
            var learn_id = load.Learn_GetLearnID(chara_id, true, level, ref learn_cursor, -1);
            if (learn_id == -1) break;
            learn_ids.Add(learn_id);
        }
        // Index 0 and 1 are the two equip slots whose enum values start at ST_WEAPON_A; equip_ids
        // holds the passive equipped in each, or -1 for none.
        var equip_ids = new int[2];
        for (int i = 0; i < 2; i++)
        {
            equip_ids[i] = save.Chara_GetEquipID(chara_id, (int)ConstantName.CharaEquip.ST_WEAPON_A + i);
        }
        var passive_space = GetGameObjectToIndex(9).transform.Find(CHARA_PASSIVE_PATH);
        // slot is reused as a counter, first into learn_ids and then, after it is reset to 0, into
        // the equip slots.
        int slot = 0;
        int learn_count = learn_ids.Count;
        bool learn_done = learn_count == 0;   // 習得パッシブの表示完了
        bool equip_done = false;              // 装備パッシブの表示完了
        var buttons = new List<Button>(4);
        // Four UI spaces are filled in order: all learned passives first, then the two equip
        // slots. Example with one learned passive: space 1 shows it, spaces 2 and 3 show equip
        // slots 1 and 2, and on space 4 slot reaches 2, passive_id is -1, equip_done becomes true
        // and the space is hidden. With no learned passives, spaces 3 and 4 are both hidden. With
        // four or more learned passives, no equip slot is shown.
        for (int i = 0; i < 4; i++)
        {
            int passive_id = -1;
            bool is_learn = false;
            bool is_released = false;
            if (!learn_done)
            {
                is_learn = true;
                passive_id = learn_ids[slot];
                slot++;
                if (learn_count <= slot)
                {
                    slot = 0;
                    learn_done = true;
                }
            }
            else if (!equip_done)
            {
                // The third step past the two slots only sets equip_done; after the increment,
                // slot is 3 and the test 2 < slot passes.
                if (slot < 2)
                {
                    is_released = save.Chara_CheckSlotRelese(chara_id, slot);
                    passive_id = equip_ids[slot];
                }
                else
                {
                    passive_id = -1;
                }
                slot++;
                if (2 < slot) equip_done = true;
            }
            var space = passive_space.Find("space_" + (i + 1));
            // An empty equip slot stays visible while equip_done is false and shows the empty
            // text. A space is hidden only once both phases are finished.
            if (passive_id == -1 && learn_done && equip_done)
            {
                space.gameObject.SetActive(false);
                continue;
            }
            space.gameObject.SetActive(true);
            var title = space.Find("title").gameObject.GetComponent<Text>();
            if (is_learn)
            {
                title.text = LocaleTextNames.GetLocaleText(407);
                title.color = ConstantName.GetTextColor_Red();
            }
            else
            {
                // slot has already been incremented, so the number shown is 1-based: equip slot 0
                // is labelled 1.
                title.text = LocaleTextNames.GetLocaleText(408).Replace("【番号】", slot.ToString());
                title.color = ConstantName.GetTextColor_Blue();
            }
            var icon = space.Find(CHARA_PASSIVE_ICON_PATH).gameObject.GetComponent<RawImage>();
            if (icon != null)
            {
                // With no passive, list kind 0 is passed instead of Info, so the icon gets no item
                // info.
                ItemUIDataView.SetIconData(icon, false, (int)ConstantName.ItemKind.Passive, -1, passive_id, passive_id != -1 ? (int)ConstantName.ItemListKind.Info : 0);
            }
            var name = space.Find("name").gameObject.GetComponent<Text>();
            if (passive_id != -1)
            {
                name.text = load.m_passive_s[passive_id, 0];
            }
            else
            {
                name.text = string.Empty;
            }
            var text = space.Find(CHARA_PASSIVE_TEXT_PATH).gameObject.GetComponent<Text>();
            var text_empty = space.Find(CHARA_PASSIVE_TEXT_EMPTY_PATH).gameObject.GetComponent<Text>();
            if (passive_id != -1)
            {
                text_empty.text = string.Empty;
                text.text = load.Passive_GetText(passive_id);
                text.gameObject.GetComponent<JpnHyphenation>().SetText(text.text);
            }
            else
            {
                text.text = string.Empty;
                // An empty slot shows text 54 in the default color if the slot is released, and
                // text 55 in gray if it is not.
                if (is_released)
                {
                    text_empty.text = LocaleTextNames.GetLocaleText(54);
                    text_empty.color = ConstantName.GetTextColor_Default();
                }
                else
                {
                    text_empty.text = LocaleTextNames.GetLocaleText(55);
                    text_empty.color = ConstantName.GetTextColor_Gray();
                }
            }
            // When coming back to the page, only the texts and icons are refreshed. The separator
            // lines, buttons and cursor registration keep their earlier state.
            if (_come_back) continue;

            // The separator is hidden under the last visible space. slot is reset to 0 when the
            // learned phase ends, so slot >= 2 after learning only happens once the second equip
            // slot has just been drawn. Space 4 (i == 3) is always treated as last.
            var is_last = (learn_done && slot >= 2) || !(i < 3);
            space.Find("line").gameObject.SetActive(!is_last);
            var btn_obj = space.Find(CHARA_PASSIVE_BTN_PATH).gameObject;
            // Only equip slots get a button; learned passives cannot be changed.
            btn_obj.SetActive(!is_learn);
            if (!is_learn)
            {
                var btn = btn_obj.GetComponent<Button>();
                // A button can be pressed only when its slot is released and the page was opened
                // in select mode.
                btn.interactable = is_released && _select;
                buttons.Add(btn);
                // slot is 1 for the first equip slot and 2 for the second, so the buttons get
                // unique types 3250 and 3251.
                btn_obj.GetComponent<ButtonController>().UniqueType = (eButtonUniqueType)(3250 + (slot - 1));
            }
        }
        // The hardkey buttons are registered and EquipValue is reset only on a fresh entry in
        // select mode. ResetData_2 is delayed by one frame so it runs after this frame's layout
        // changes.
        if (!_come_back && _select)
        {
            StartCoroutine(Util.DelayMethodFrame(1, () =>
            {
                passive_space.gameObject.GetComponent<ButtonItemListControll>().ResetData_2();
            }));
            m_chara_hard.SetBtns(3, 3, buttons.ToArray());
            exInt[(int)MenuData.EquipValue] = 0;
        }
    }

    // ------------ ------------ ------------
    // コンフィグ
    // ------------ ------------ ------------

    /// <summary>
    /// コンフィグの初期化
    /// </summary>
    private void Config_Initialize()
    {
        // The ConfigController on the current canvas is fetched once and cached until Config_Main
        // clears it.
        if (m_config_ctrl == null)
        {
            m_config_ctrl = GetNowCanvas().GetComponent<ConfigController>();
        }
        // The three callbacks return to the menu top, mark the save data as changed, and request a
        // return to title. The title return runs only when a MapScene is loaded; it sets
        // m_request_title_back and then ends the menu.
        m_config_ctrl.Initialize(() =>
        {
            RequestChangeMenu((int)SuperSceneDefine.MenuPageKind.MenuTop);
        }, () =>
        {
            SetDataChanged();
        }, () =>
        {
            var mapScene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<MapScene>();
            if (mapScene != null)
            {
                m_request_title_back = true;
                mapScene.RequestTitleBack();
                RequestMenuEnd();
            }
        });
    }
    /// <summary>
    /// コンフィグのメイン
    /// </summary>
    private void Config_Main()
    {
        if (m_config_ctrl != null)
        {
            // A false result from MainProc means the config page has finished. The controller is
            // destroyed and the field nulled, so later calls do nothing until Config_Initialize
            // runs again.
            if (!m_config_ctrl.MainProc())
            {
                m_config_ctrl.RequestDestroy();
                m_config_ctrl = null;
            }
        }
    }

    /// <summary>
    /// エフェクトの初期化
    /// </summary>
    private void Eff_Initialize()
    {
        m_eff_coroutine = null;
        m_eff_indexs = null;
    }
    /// <summary>
    /// エフェクトコルーチンの停止
    /// </summary>
    private void Eff_StopCoroutine()
    {
        // The handle is nulled after stopping, so Eff_CheckProc then reports that no creation is
        // running.
        if (m_eff_coroutine != null)
        {
            StopCoroutine(m_eff_coroutine);
            m_eff_coroutine = null;
        }
    }
    /// <summary>
    /// エフェクト作成体制に入ってるか
    /// </summary>
    /// <returns></returns>
    private bool Eff_CheckProc()
    {
        // True while Eff_CreateCampEffect_Async is still running. The coroutine nulls the handle
        // itself when it finishes.
        return m_eff_coroutine != null;
    }
    /// <summary>
    /// エフェクト生成
    /// </summary>
    private void Eff_CreateCampEffect()
    {
        // Any creation still running is stopped first, so two coroutines never write m_eff_indexs
        // at the same time.
        Eff_StopCoroutine();

        m_eff_coroutine = StartCoroutine(Eff_CreateCampEffect_Async());
    }
    /// <summary>
    /// エフェクト作成コルーチン
    /// </summary>
    /// <returns></returns>
    private IEnumerator Eff_CreateCampEffect_Async()
    {
        m_eff_indexs = null;
        // One entry per character index 0 to 9. Each holds the effect index from
        // SS6_EffectManager, or -1 when the character is inactive or not yet created.
        m_eff_indexs = new int[10];

        m_effectSpace.SetActive(true);

        var save = SaveDataManager.Instance;
        var data = LoadDataManager.Instance;
        var eff = SS6_EffectManager.Instance;
        GameObject eff_obj = null;
        // Every effect starts at the centre of the main camera's viewport; only z is overwritten
        // for each data row.
        var create_pos = Camera.main.ViewportToWorldPoint(new Vector2(0.5f, 0.5f));
        // The pass with i == -1 creates one extra effect from data row 11 that is not stored in
        // m_eff_indexs. Characters 0 to 9 use rows 1 to 10, so i == 3 reads row 4.
        for (int i = -1; i < 10; i++)
        {
            if (i != -1)
            {
                m_eff_indexs[i] = -1;
                if (!save.Chara_CheckActive(i)) continue;
            }

            var data_index = i != -1 ? 1 + i : 11;

            create_pos.z = data.m_effect_f[data_index, 3];

            // The asset is loaded once, on the first pass, and the same GameObject is instantiated
            // on every later pass.
            if (eff_obj == null)
            {
                var progress = Addressables.LoadAsset<GameObject>(data.m_effect_s[data_index, 0]);
                progress.Completed += (_e) => { eff_obj = _e.Result; };

                // Waits a frame at a time until the load has completed and the Completed callback
                // has set eff_obj.
                while (true)
                {
                    if (progress.IsDone && eff_obj != null)
                    {
                        break;
                    }
                    yield return null;
                }
            }

            // Scale uses column 1 of m_effect_f for both x and y, with z fixed at 1. The other row
            // values fill the manager's parameters unchanged.
            var eff_index = eff.Create(
                (int)EffectLogicManager.LogicDefine.MenuCampCharacter,
                Instantiate(eff_obj),
                m_effectSpace.gameObject.transform,
                false,
                create_pos,
                new Vector3(data.m_effect_f[data_index, 1], data.m_effect_f[data_index, 1], 1.0f),
                0,
                data.m_effect_i[data_index, 0],
                data.m_effect_f[data_index, 0],
                0.0f,
                data.m_effect_b[data_index, 0],
                true,
                false
                );
            eff.PlayWaiting(eff_index, (int)EffectLogicManager.LogicDefine.MenuCampCharacter);

            // Only character effects are recorded, indexed by character.
            if (i != -1) m_eff_indexs[i] = eff_index;
        }
        // Clearing the handle marks creation as finished for Eff_CheckProc.
        m_eff_coroutine = null;
    }
    /// <summary>
    /// エフェクト削除
    /// </summary>
    private void Eff_DestroyCampEffect()
    {
        // Clears every effect of the MenuCampCharacter logic kind, including the extra i == -1
        // effect, then stops the character data coroutine and any creation still running.
        SS6_EffectManager.Instance.DataClear((int)EffectLogicManager.LogicDefine.MenuCampCharacter);
        m_effectSpace.SetActive(false);
        m_eff_indexs = null;

        MenuTop_CharacterDataStopCoroutine();

        Eff_StopCoroutine();
    }

    /// <summary>
    /// 装備:画面の初期化
    /// </summary>
    private void Equip_Initialize()
    {
        // The cursor controller is cached from the canvas on first use and reinitialized on every
        // entry.
        if (m_equ_hard == null)
        {
            m_equ_hard = GetNowCanvas().GetComponent<HardkeyCursolEntry>();
        }
        m_equ_hard.Initialize();

        var save = SaveDataManager.Instance;
        // Skill mode (SchoolSkill == 1) edits a passive slot. Otherwise the page edits weapon,
        // armor or ring.
        m_equip_is_skill = exInt[(int)MenuData.SchoolSkill] == 1;
        m_equip_chara_index = save.Chara_GetEntryIDAtIndex(m_chara_select_index, true);
        m_equip_check_window = false;
        SetGameObjectToIndex("Menu/Equip/DataWindow", (int)PageWindow.DataWindow);
        SetGameObjectToIndex("Menu/Equip/StatusWindow", (int)PageWindow.StatusWindow);
        SetGameObjectToIndex("Menu/Equip/CheckWindow/Space", (int)PageWindow.Window);
        if (!m_equip_is_skill)
        {
            var parent = GetGameObjectToIndex(0).transform.Find(EQU_STA_SPACE_PATH);
            // Baseline stats for status kinds 1 to 10 are taken with -1 for all three item
            // overrides. MenuEquip_SetListViewData compares its previews against these values, and
            // these arrays are only built in non-skill mode.
            m_equip_status_values  = new int[10];
            m_equip_status_texts   = new Text[10];
            m_equip_status_cursors = new Image[10];
            // Row 0 of the status window shows the character's name instead of a stat.
            parent.Find(EQU_STA_PATH + 0).Find("title").gameObject.GetComponent<Text>().text = LoadDataManager.Instance.m_chara_s[m_equip_chara_index, 0];
            for (int i = 0; i < 10; i++)
            {
                var val = Equip_GetStatusValue(i + 1, save, -1, -1, -1);
                m_equip_status_values[i] = val;
                Transform trans = null;
                trans = parent.Find(EQU_STA_PATH + (i + 1));
                trans.Find(EQU_STA_PREV_PATH).gameObject.GetComponent<Text>().text    = val.ToString();
                m_equip_status_texts[i]   = trans.Find(EQU_STA_AFTER_PATH) .gameObject.GetComponent<Text>();
                m_equip_status_cursors[i] = trans.Find(EQU_STA_CURSOR_PATH).gameObject.GetComponent<Image>();
            }
        }
        GetGameObjectToIndex((int)PageWindow.DataWindow).SetActive(false);
        GetGameObjectToIndex((int)PageWindow.Window).SetActive(false);
        if (m_equip_is_skill) GetGameObjectToIndex((int)PageWindow.StatusWindow).SetActive(false);
        // exBool[2] records whether the item data window is open; it starts closed.
        exBool[2] = false;
        var list_obj = GameObject.FindGameObjectWithTag("Menu/Equip/ListContent");
        var list = list_obj.GetComponent<ItemScrollList>();
        if (m_equip_is_skill)
        {
            // Skill mode uses the ItemKindCount list kind and hides the equip info area; normal
            // mode hides the passive text area instead.
            m_equip_list_kind = (int)ConstantName.ItemKind.ItemKindCount;
            GetNowCanvas().transform.Find("EquipWindow").Find(EQU_EQUIP_WINDOW_EQUIP_PATH).gameObject.SetActive(false);
        }
        else
        {
            m_equip_list_kind = exInt[(int)MenuData.EquipValue];
            GetNowCanvas().transform.Find("EquipWindow").Find(EQU_EQUIP_WINDOW_PASSIVE_PATH).gameObject.SetActive(false);
        }
        GetNowCanvas().transform.Find(EQU_CHANGE_BTN_PATH).gameObject.SetActive(!m_equip_is_skill);//武器・防具・装飾品のみ
        if (m_equip_is_skill)
        {
            // In skill mode the target slot is ST_WEAPON_A plus the slot offset stored in
            // EquipValue.
            m_equip_chara_kind = (int)ConstantName.CharaEquip.ST_WEAPON_A + exInt[(int)MenuData.EquipValue];
        }
        else
        {
            // Maps the list's item kind to the character's equip slot. Any other kind leaves
            // m_equip_chara_kind unchanged.
            switch (list.GetItemKindNumber(m_equip_list_kind))
            {
                case (int)ConstantName.ItemKind.Weapon: { m_equip_chara_kind = (int)ConstantName.CharaEquip.CE_WEAPON; } break;
                case (int)ConstantName.ItemKind.Armor: { m_equip_chara_kind = (int)ConstantName.CharaEquip.CE_ARMOR; } break;
                case (int)ConstantName.ItemKind.Ring: { m_equip_chara_kind = (int)ConstantName.CharaEquip.CE_RING; } break;
            }
        }
        var eqFlag = save.Chara_CheckEquip(m_equip_chara_index, m_equip_chara_kind);
        // The list is built around the item the character has equipped in that slot, which is read
        // from m_chara_sh.
        list.SetInitialize(false, save.m_chara_sh[m_equip_chara_index, m_equip_chara_kind], m_equip_chara_index, -1, false, false, eqFlag);
        list.CreateList(m_equip_list_kind);
        // The list controller is reset one frame later, after CreateList's buttons exist.
        StartCoroutine(Util.DelayMethodFrame(1, () =>
        {
            list_obj.GetComponent<ButtonItemListControll>().ResetData();
        }));

        // ItemNumberIndex holds the highlighted entry. Equip_MainProc equips only when the entry
        // pressed matches this value.
        exInt[(int)MenuData.ItemNumberIndex] = list.GetFirstIndex();
        MenuEquip_SetListViewData(list.GetItemKindNumber(m_equip_list_kind), exInt[(int)MenuData.ItemNumberIndex], list.GetListLength(), true);

        m_equ_hard.SetBtns((int)PageEquip.PageEquip_List, (int)PageEquip.PageEquip_List, list.GetAllButtons());
        list_obj.transform.parent.GetComponent<ScrollRectCustom>().SetVerticalScrollBarActive();
    }
    /// <summary>
    /// 装備 破棄
    /// </summary>
    private void MenuEquip_Destroy()
    {
        // Releases the status arrays built by Equip_Initialize; MenuEquip_SetListViewData must not
        // run in non-skill mode after this.
        m_equip_status_values = null;
        m_equip_status_texts = null;
        m_equip_status_cursors = null;
    }
    /// <summary>
    /// 装備ページ：リスト変更時の詳細欄表記変更
    /// </summary>
    /// <param name="_kind"></param>
    /// <param name="_index"></param>
    /// <param name="_length"></param>
    /// <param name="_init"></param>
    private void MenuEquip_SetListViewData(int _kind, int _index, int _length, bool _init)
    {
        // _index is an item number, 9999 for the "no equipment" entry, or -1 for nothing selected.
        // Only real numbers are turned into a data list index with Info display.
        var save = SaveDataManager.Instance;
        int status_index;
        int status_value = 0;
        int list_index = -1;
        int list_kind = 0;
        if (m_equip_is_skill)
        {
            var load = LoadDataManager.Instance;
            var eqwin = GetNowCanvas().transform.Find("EquipWindow");
            // The equip window's size and position come from the locale rect table, applied only
            // on the first call.
            if (_init)
            {
                RectTransform rect1 = (RectTransform)eqwin;
                rect1.sizeDelta = LocaleRectNames.GetLocaleRect_Size((int)LocaleRect.EquipmentItemWindowPosSize);
                rect1.anchoredPosition = LocaleRectNames.GetLocaleRect_Pos((int)LocaleRect.EquipmentItemWindowPosSize);
            }
            var icon_param = eqwin.Find(EQU_EQUIP_WINDOW_ICON_PATH).gameObject;
            var icon = icon_param.GetComponent<RawImage>();
            if (icon != null)
            {
                if (_index != -1 && _index != 9999)
                {
                    list_index = save.Item_GetDataListIndex(_kind, _index);
                    list_kind = (int)ConstantName.ItemListKind.Info;
                }
                ItemUIDataView.SetIconData(icon, false, (int)(ConstantName.ItemKind.Passive), _index, list_index, list_kind);
            }
            var name = eqwin.Find(EQU_EQUIP_WINDOW_NAME_PATH).gameObject.GetComponent<Text>();
            // 9999 shows the "no equipment" text; -1 and unresolved entries leave the name blank.
            if (_index == 9999)
            {
                name.text = LocaleTextNames.GetLocaleText((int)TEXTID.Chara_PassiveIDNone); // 装備なし
            }
            else if (list_index != -1)
            {
                name.text = load.m_passive_s[list_index, 0];
            }
            else
            {
                name.text = string.Empty;
            }
            var text2 = eqwin.Find(EQU_EQUIP_WINDOW_PASSIVE_PATH).gameObject.GetComponent<Text>();
            if(list_index != -1)
            {
                text2.text = load.Passive_GetText(list_index);
                text2.gameObject.GetComponent<JpnHyphenation>().SetText(text2.text);
            }
            else
            {
                text2.text = string.Empty;
            }
        }
        else
        {
            if (_index != -1 && _index != 9999)
            {
                list_index = save.Item_GetDataListIndex(_kind, _index);
                list_kind = (int)ConstantName.ItemListKind.Info;
            }
            ItemUIDataView.SetViewData(true, GetNowCanvas().transform.Find("EquipWindow").gameObject, _kind, (int)ConstantName.ItemListOwnedKind.Equip, _index, list_index, list_kind);
            // The change button, which opens the detail window, is shown only for a real item.
            GetNowCanvas().transform.Find(EQU_CHANGE_BTN_PATH).gameObject.SetActive(_index != -1 && _index != 9999);
        }
        if (!m_equip_is_skill)
        {
            ItemUIDataView.SetViewData(true, GetGameObjectToIndex((int)PageWindow.DataWindow).transform.Find("EquipWindow").gameObject, _kind, (int)ConstantName.ItemListOwnedKind.EquipDetail, _index, list_index, list_kind);
            int weapon_index = -1;
            int armor_index = -1;
            int ring_index = -1;
            // Only the slot of the browsed kind is replaced by the previewed item; the other two
            // stay at -1, as in the baseline.
            switch (_kind)
            {
                case (int)ConstantName.ItemKind.Weapon: { weapon_index = _index; } break;
                case (int)ConstantName.ItemKind.Armor: { armor_index = _index; } break;
                case (int)ConstantName.ItemKind.Ring: { ring_index = _index; } break;
            }
            for (status_index = 0; status_index < 10; status_index++)
            {
                status_value = Equip_GetStatusValue(status_index+1, save, weapon_index, armor_index, ring_index);
                // An unchanged stat hides its arrow and new value. A changed stat shows the new
                // value in the up color if it rose and in the down color if it fell. For example,
                // a baseline of 120 against a preview of 135 shows "135" in the up color.
                if (m_equip_status_values[status_index] == status_value)
                {
                    m_equip_status_cursors[status_index].SetAlpha(0.0f);
                    m_equip_status_texts[status_index].text = string.Empty;
                }
                else
                {
                    m_equip_status_cursors[status_index].SetAlpha(1.0f);
                    m_equip_status_texts[status_index].text = status_value.ToString();
                    if (m_equip_status_values[status_index] < status_value)
                    {
                        m_equip_status_texts[status_index].color = ConstantName.GetTextColor_StatusUp();
                    }
                    else if (m_equip_status_values[status_index] > status_value)
                    {
                        m_equip_status_texts[status_index].color = ConstantName.GetTextColor_StatusDown();
                    }
                }
            }
        }
    }
    /// <summary>
    /// 装備中ステータス取得
    /// </summary>
    /// <param name="_kind"></param>
    /// <param name="_save"></param>
    /// <param name="_weapon_index"></param>
    /// <param name="_armor_index"></param>
    /// <param name="_ring_index"></param>
    /// <returns></returns>
    private int Equip_GetStatusValue(int _kind, SaveDataManager _save, int _weapon_index, int _armor_index, int _ring_index)
    {
        // Returns 0 for any _kind outside the ten handled status kinds. The other arguments are
        // passed on to SaveDataManager unchanged.
        var result = 0;
        switch (_kind)
        {
            case (int)ConstantName.CaraBattleStatus.CaraStatusHP: { result = _save.Chara_GetHPAtMenu(m_equip_chara_index, true, _weapon_index, _armor_index, _ring_index); } break;
            case (int)ConstantName.CaraBattleStatus.CaraStatusSP: { result = _save.Chara_GetSPAtMenu(m_equip_chara_index, true, _weapon_index, _armor_index, _ring_index); } break;
            case (int)ConstantName.CaraBattleStatus.CaraStatusAVOID: { result = _save.Chara_GetAvoidAtMenu(m_equip_chara_index, true, _weapon_index, _armor_index, _ring_index); } break;
            case (int)ConstantName.CaraBattleStatus.CaraStatusSTRENGTH: { result = _save.Chara_GetAttackAtMenu(m_equip_chara_index, true, _weapon_index, _armor_index, _ring_index); } break;
            case (int)ConstantName.CaraBattleStatus.CaraStatusDEXTERITY: { result = _save.Chara_GetGuardAtMenu(m_equip_chara_index, true, _weapon_index, _armor_index, _ring_index); } break;
            case (int)ConstantName.CaraBattleStatus.CaraStatusSPEED: { result = _save.Chara_GetSpeedAtMenu(m_equip_chara_index, true, _weapon_index, _armor_index, _ring_index); } break;
            case (int)ConstantName.CaraBattleStatus.CaraStatusSPLIT: { result = _save.Chara_GetSplitAtMenu(m_equip_chara_index, true, _weapon_index, _armor_index, _ring_index); } break;
            case (int)ConstantName.CaraBattleStatus.CaraStatusCRITICAL: { result = _save.Chara_GetCriticalRateAtMenu(m_equip_chara_index, true, _weapon_index, _armor_index, _ring_index); } break;
            case (int)ConstantName.CaraBattleStatus.CaraStatusCRITICALDAMAGE: { result = _save.Chara_GetCriticalDamageAtMenu(m_equip_chara_index, true, _weapon_index, _armor_index, _ring_index); } break;
            case (int)ConstantName.CaraBattleStatus.CaraStatusSTAMINA: { result = _save.Chara_GetStaminaAtMenu(m_equip_chara_index, true, _weapon_index, _armor_index, _ring_index); } break;
        }
        return result;
    }

    /// <summary>
    /// 装備ページ：メイン処理
    /// </summary>
    private void Equip_MainProc()
    {
        // While the "equipped by another character" window is open, only that window's cursor and
        // its yes, no and back answers are processed.
        if (m_equip_check_window)
        {
            m_equ_hard.RequestProc((int)PageEquip.PageEquip_CheckWindow, (int)PageEquip.PageEquip_CheckWindow, false, false);
            if (GamePadController.PUSH_CROSS_ONE())
            {
                UIManager.RequestBtnClick(GetNowCanvas().transform.Find(EQU_BACK_BTN_PATH).gameObject);
            }
            switch ((eButtonUniqueType)UI.GetButtonEvent(eButtonActionType.Unique, false))
            {
                case eButtonUniqueType.Menu_Common_Yse: // 装備する
                    // Yes equips the highlighted entry, taking it from the other character.
                    Equip_ChangeProc(exInt[(int)MenuData.ItemNumberIndex]);
                    break;
                case eButtonUniqueType.Menu_Common_No:  // 装備しない
                case eButtonUniqueType.Menu_Back:       // 戻る
                    Equip_SetCheckWindow(false, -1, -1);
                    break;
            }
        }
        else
        {
            // List cursor movement is paused while the data window is open. The list is looked up
            // again by tag every frame.
            if(!exBool[2]) m_equ_hard.RequestListPorc((int)PageEquip.PageEquip_List, (int)PageEquip.PageEquip_List, () => { return GameObject.FindGameObjectWithTag("Menu/Equip/ListContent").GetComponent<ItemScrollList>(); }, false);

            var button_select_value = UI.GetButtonEvent(eButtonActionType.List, true);
            if (button_select_value != -1)
            {
                var list = GameObject.FindGameObjectWithTag("Menu/Equip/ListContent").GetComponent<ItemScrollList>();
                var save = SaveDataManager.Instance;
                // 9999 is the "no equipment" entry, which has no new flag to clear.
                if (button_select_value != 9999) list.ClearNewFlag(button_select_value);
                if (exInt[(int)MenuData.ItemNumberIndex] != button_select_value)
                {
                    SingletonMonoBehaviour<AudioManager>.Instance.SE_Play(AudioName.GetSeFileName(ConstantName.GetSE_Cursor(true)));
                }
                // The first press on an entry only highlights it and refreshes the preview. A
                // second press on the same entry equips it, or opens the check window if another
                // character already has it. 9999 never opens the check window.
                if (exInt[(int)MenuData.ItemNumberIndex] == button_select_value)
                {
                    int other_chara = -1;
                    if (button_select_value != 9999) other_chara = save.Chara_CheckOtherCharacterEquip(m_equip_chara_index, m_equip_chara_kind, button_select_value);
                    if (other_chara == -1)
                    {
                        SingletonMonoBehaviour<AudioManager>.Instance.SE_Play(AudioName.GetSeFileName((int)ConstantName.SE.Decide_Attack));
                        Equip_ChangeProc(button_select_value);
                    }
                    else
                    {
                        SingletonMonoBehaviour<AudioManager>.Instance.SE_Play(AudioName.GetSeFileName(ConstantName.GetSE_Cursor(false)));
                        Equip_SetCheckWindow(true, m_equip_chara_index, other_chara);
                    }
                }
                else
                {
                    exInt[(int)MenuData.ItemNumberIndex] = button_select_value;
                    MenuEquip_SetListViewData(list.GetItemKindNumber(m_equip_list_kind), exInt[(int)MenuData.ItemNumberIndex], list.GetListLength(), false);
                }
                // The list event is consumed so it is not handled again next frame.
                UI.ResetButtonData();
            }
            else
            {
                if (GamePadController.PUSH_CROSS_ONE())
                {
                    UIManager.RequestBtnClick(GetNowCanvas().transform.Find(EQU_BACK_BTN_PATH).gameObject);
                }
                if (GamePadController.PUSH_TRIANGLE_ONE())
                {
                    UIManager.RequestBtnClick(GetNowCanvas().transform.Find(EQU_CHANGE_BTN_PATH).gameObject);
                }

                switch ((eButtonUniqueType)UI.GetButtonEvent(eButtonActionType.Unique, false))
                {
                    case eButtonUniqueType.Menu_Back:
                        // Back first closes an open data window, and only returns to the character
                        // page when none is open.
                        if (exBool[2])
                        {
                            exBool[2] = false;
                            GetGameObjectToIndex((int)PageWindow.DataWindow).SetActive(false);
                        }
                        else {
                            RequestChangeMenu((int)SuperSceneDefine.MenuPageKind.Chara);
                        }
                        break;

                    case eButtonUniqueType.Menu_Common_Change:
                        // The data window toggles only for a real item, never for the "no
                        // equipment" entry.
                        if (exInt[(int)MenuData.ItemNumberIndex] != 9999)
                        {
                            exBool[2] = !exBool[2];
                            GetGameObjectToIndex((int)PageWindow.DataWindow).SetActive(exBool[2]);
                        }
                        break;
                }
            }            
        }
    }
    /// <summary>
    /// アイテム変更
    /// </summary>
    /// <param name="_equip_index"></param>
    private void Equip_ChangeProc(int _equip_index)
    {
        // 9999 becomes -1 so that Chara_SetEquip empties the slot.
        if (_equip_index == 9999) _equip_index = -1;
        SaveDataManager.Instance.Chara_SetEquip(m_equip_chara_index, m_equip_chara_kind, _equip_index);
        // The equip page closes immediately after the change, and the save data is marked as
        // changed.
        RequestChangeMenu((int)SuperSceneDefine.MenuPageKind.Chara);
        SetDataChanged();
    }

    /// <summary>
    /// 確認ウィンドウ表記変更
    /// </summary>
    /// <param name="_active"></param>
    /// <param name="_self_index"></param>
    /// <param name="_other_index"></param>
    private void Equip_SetCheckWindow(bool _active, int _self_index, int _other_index)
    {
        m_equip_check_window = _active;
        GetGameObjectToIndex((int)PageWindow.Window).SetActive(_active);
        // Closing only hides the window; the text is filled in and the cursor started only when
        // opening.
        if (!_active) return;
        var data = LoadDataManager.Instance;

        // Text 34 has two placeholders, which are replaced by this character's name and the other
        // owner's name.
        GameObject.FindGameObjectWithTag("Menu/Equip/CheckWindow/Text").GetComponent<Text>().text =
            LocaleTextNames.GetLocaleText(34)
            .Replace("【自分のキャラクター名】", data.m_chara_s[_self_index, 0])
            .Replace("【他のキャラクター名】", data.m_chara_s[_other_index, 0]);

        m_equ_hard.StartCursor((int)PageEquip.PageEquip_CheckWindow, false);
    }

    /// <summary>
    /// ヘルプ画面の初期化
    /// </summary>
    private void Help_Initialize()
    {
        var canvas = GetNowCanvas().transform;
        // m_help_size_update blocks both help procs while true; it starts false here.
        m_help_size_update = false;
        if (m_help_hard == null)
        {
            m_help_hard = canvas.gameObject.GetComponent<HardkeyCursolEntry>();
        }
        m_help_hard.Initialize();
        m_help_btn_sel = true;
        m_help_btn_sel_index = 0;
        m_help_btn_prev_sel = -1;
        // The button list is reset one frame later, after the canvas is laid out.
        StartCoroutine(Util.DelayMethodFrame(1, () =>
        {
            canvas.Find(HELP_BTN_SEL_CONTENT_PATH).GetComponent<ButtonItemListControll>().ResetData_2();           
        }));
        
        m_help_hard.StartCursor((int)PageHelp.PageHelp_Button, true);
        // The stored selection is synced with the cursor position that StartCursor chose.
        m_help_btn_sel_index = m_help_hard.GetCursorNo((int)HardkeyCursolKindCat.MenuHelp_Button);
    }
    /// <summary>
    /// ヘルプのセレクト選択状態
    /// </summary>
    private void Help_MainProc()
    {
        // m_help_btn_sel switches between the topic selection list and an open help page.
        if (m_help_btn_sel)
        {
            Help_BtnSelProc();
        }
        else
        {
            Help_PageProc();
        }
    }
    private GameObject Help_GetBackBtn() {
        return GetNowCanvas().transform.Find(HELP_BACK_BTN_PATH).gameObject;
    }
    private void Help_BtnSelProc()
    {
        if (m_help_size_update) return;
        // RequestProc returns the cursor index. Indices 0 to 3 make the scroll view move that
        // button into view, with a top-left pivot.
        var index = m_help_hard.RequestProc((int)PageHelp.PageHelp_Button, (int)PageHelp.PageHelp_Button, false, true);
        if (0 <= index && index <= 3)
        {
            Vector2 pivot = new Vector2(0f, 1f);
            GetNowCanvas().transform.Find(HELP_BTN_SEL_SCROLL_PATH).gameObject.GetComponent<ScrollRectCustom>()
                .SelectNodeShowPosMove(m_help_hard.GetCursorObj((int)HardkeyCursolKindCat.MenuHelp_Button).transform.parent.gameObject, 0f, true, pivot);
        }
        var help_select = UI.GetButtonEvent(eButtonActionType.Select, true);
        if(help_select != -1) {
            // Pressing a different topic plays the move sound and only changes the selection.
            // Pressing the selected topic again plays the other sound and opens its page.
            SingletonMonoBehaviour<AudioManager>.Instance.SE_Play(AudioName.GetSeFileName(ConstantName.GetSE_Cursor(m_help_btn_sel_index != help_select)));
            if (m_help_btn_sel_index == help_select)
            {    // 同じインデックスの場合はページの更新を行う
                Help_ChangeMainPage();
            } else {
                m_help_btn_sel_index = help_select;
            }
            UI.ResetButtonData();
        } else {
            if (GamePadController.PUSH_CROSS_ONE()) {
                UIManager.RequestBtnClick(Help_GetBackBtn());
            }
            switch ((eButtonUniqueType)UI.GetButtonEvent(eButtonActionType.Unique, false))
            {
                case eButtonUniqueType.Menu_Back: RequestChangeMenu((int)SuperSceneDefine.MenuPageKind.MenuTop); break;
            }
        }
    }
    /// <summary>
    /// ヘルプの詳細ページ見る系
    /// </summary>
    private void Help_PageProc()
    {
        // 文章構成に時間がかかっている場合は処理を通さない
        if (m_help_size_update) return;

        // Scrolls the open page with the hardkeys before checking for back.
        m_help_scroll.HardkeyScroll();

        if (GamePadController.PUSH_CROSS_ONE())
        {
            UIManager.RequestBtnClick(Help_GetBackBtn());
        }
        switch ((eButtonUniqueType)UI.GetButtonEvent(eButtonActionType.Unique, false))
        {
            case eButtonUniqueType.Menu_Back:
                Hele_ChangeSelPage();
                break;
        }
    }
    /// <summary>
    /// ヘルプを選択状態に戻す
    /// </summary>
    private void Hele_ChangeSelPage()
    {
        // Shows the selection list again and hides the page. m_help_btn_sel_index is kept, so
        // pressing the same topic reopens it.
        m_help_btn_sel = true;
        var canvas = GetNowCanvas().transform;
        canvas.Find(HELP_BTN_SEL_PATH).gameObject.SetActive(true);
        canvas.Find(HELP_BTN_MAIN_PATH).gameObject.SetActive(false);
    }
}
