/*
 * Runs the per-frame logic for four menu screens of the partial MenuScene: the shop, the skill
 * list, equipment strengthening and the menu top. Each screen has an initialize step that caches a
 * HardkeyCursolEntry and builds its lists. Each also has a main step, called every frame, that
 * reads UIManager button events, turns gamepad presses into clicks on on-screen buttons, and
 * leaves through RequestChangeMenu. The screens share state through the exInt array. Slots 1 and 3
 * hold the strengthening tab and selection, slot 2 its sub-state, slot 4 the previous sub-state,
 * and slots 7 and 8 the skill tab and selection. Strengthening moves from list (0) to check (2) to
 * result (3) and back to list, and the gold is taken before the level is raised.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MenuScene : MonoBehaviour
{
    /// <summary>
    /// Per-frame shop update. While the opening fade runs, only the scroll setup is done. After
    /// that it handles pending entitlement results, cursor movement, select buttons, the back
    /// button and tap-driven entitlement checks, and it returns early once a select event has been
    /// handled.
    /// </summary>
    void Shop_MainProc()
    {
        // Shop_UpdateScroll clears this flag only after the fade has finished and UI input has
        // been re-enabled.
        if (m_shop_fade_proc)
        {
            Shop_UpdateScroll();
            return;
        }

        //ライセンス確認
        if (m_shop_entitled_check)
        {
            // Shop_RequestBilling and Shop_RequestRestore arm this check and reset the
            // use-entitled state. The flag is cleared before EntitledItemProc runs, so one request
            // is processed at most once.
            PriritecBilling priritec_billing = SingletonMonoBehaviour<PriritecBilling>.Instance;
            if (priritec_billing != null && priritec_billing.GetUseEntitled())
            {
                m_shop_entitled_check = false;
                priritec_billing.EntitledItemProc();
            }
        }
        // Only return values 0 through 3 from the cursor step move the scroll so the focused node
        // stays inside the guide bounds. Any other value leaves the scroll alone.
        int _ret_cursol = m_shop_hard.RequestProc(0, 0, false, false);
        if (0 <= _ret_cursol && _ret_cursol <= 3)
        {
            Shop_GetScroll().NodeShowPosMove_UseGuide(m_shop_guide_1_t, m_shop_guide_1_b, m_shop_guide_2_t, m_shop_guide_2_b);
        }

        UIManager ui_manager = SingletonMonoBehaviour<UIManager>.Instance;

        //ボタン確認
        int _index = SingletonMonoBehaviour<UIManager>.Instance.GetButtonEvent(eButtonActionType.Select, true);
        // -1 means no Select button event arrived this frame.
        if (_index != -1)
        {
            var _group = ui_manager.GetButtonGroup();
            switch (_group)
            {
                // In group 0, index 0 starts a purchase and index 1 starts a restore. Other
                // indices in this group do nothing.
                case 0:
                    switch (_index)
                    {
                        case 0: Shop_RequestBilling(); break;
                        case 1: Shop_RequestRestore(); break;
                    }
                    break;
                default:
                    // In groups 1 to 4, index 2 also starts a purchase. Any other index toggles a
                    // bill-active setting through Shop_ButtonSwitch. Each group uses its own child
                    // panel under SHOP_FUNC_SPACE and passes 17, 19, 21 or 23 respectively.
                    // SetDataChanged runs first, so the toggle is recorded as a save-data change.
                    if (_index == 2) Shop_RequestBilling();
                    else
                    {
                        var _save = SingletonMonoBehaviour<SaveDataManager>.Instance;
                        var _parent = GetNowCanvas().transform.Find(SHOP_FUNC_SPACE);
                        SetDataChanged();
                        switch (_group)
                        {
                            case 1: Shop_ButtonSwitch(_parent.Find(SHOP_FUNC_EXP).gameObject, false, _index, 17, _save.Sys_SetBillActive, _save.Sys_GetBillActive); break;
                            case 2: Shop_ButtonSwitch(_parent.Find(SHOP_FUNC_GOLD).gameObject, false, _index, 19, _save.Sys_SetBillActive, _save.Sys_GetBillActive); break;
                            case 3: Shop_ButtonSwitch(_parent.Find(SHOP_FUNC_ENCOUNT).gameObject, false, _index, 21, _save.Sys_SetBillActive, _save.Sys_GetBillActive); break;
                            case 4: Shop_ButtonSwitch(_parent.Find(SHOP_FUNC_DMG).gameObject, false, _index, 23, _save.Sys_SetBillActive, _save.Sys_GetBillActive); break;
                        }
                    }
                    break;
            }
            // After a select event, the button data is reset. Shop_TapUpdateTime then pushes the
            // tap gate 0.1 s ahead, so the same touch does not also pass the tap check below on
            // this frame.
            ui_manager.ResetButtonData();

            Shop_TapUpdateTime();
            return;
        }

        //コントローラ確認
        if (GamePadController.PUSH_CROSS_ONE())
        {
            // The cross button is routed as a click on the on-screen back button, so it reaches
            // the Unique-event switch below like a touch would.
            UIManager.RequestBtnClick(GetNowCanvas().transform.Find(SHOP_BACK_BTN).gameObject);
        }

        //ユニークボタン
        var _unique = (eButtonUniqueType)ui_manager.GetButtonEvent(eButtonActionType.Unique, false);
        switch (_unique)
        {
            case eButtonUniqueType.Menu_Back: RequestChangeMenu(0); return;
        }

        //画面タップ確認
        if (m_shop_tap_update_allow)
        {
            if (Time.time > m_shop_tap_next_wait)
            {
                if (SingletonMonoBehaviour<MultiTouchManager>.Instance.CheckTouch(eTouch.Click, false))
                {
                    Shop_TapUpdateTime();

                    if (SingletonMonoBehaviour<PriritecBilling>.Instance != null)
                    {
                        SingletonMonoBehaviour<PriritecBilling>.Instance.CheckEntitledItem();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets the earliest time the next tap is accepted. For example, at Time.time 12.0 a tap is
    /// accepted only once the time is past 12.1.
    /// </summary>
    void Shop_TapUpdateTime()
    {
        m_shop_tap_next_wait = Time.time + 0.1f;
    }

    /// <summary>
    /// Does nothing if there is no billing instance. Otherwise it arms tap polling and the
    /// entitlement check, then sets use-entitled to false before requesting. As a result,
    /// Shop_MainProc acts only after the billing object reports use-entitled as true again.
    /// </summary>
    void Shop_RequestBilling()
    {
        PriritecBilling _priritec = SingletonMonoBehaviour<PriritecBilling>.Instance;
        if (_priritec == null) return;
        m_shop_tap_update_allow = true;
        Shop_TapUpdateTime();

        m_shop_entitled_check = true;
        _priritec.SetUseEntitled(false);
        _priritec.RequestBilling();
    }

    /// <summary>
    /// Follows the same steps as Shop_RequestBilling but starts a restore instead of a purchase.
    /// </summary>
    void Shop_RequestRestore()
    {
        PriritecBilling _priritec = SingletonMonoBehaviour<PriritecBilling>.Instance;
        if (_priritec == null) return;
        m_shop_tap_update_allow = true;
        Shop_TapUpdateTime();

        m_shop_entitled_check = true;
        _priritec.SetUseEntitled(false);
        _priritec.RequestRestore();
    }

    /// <summary>
    /// Steps through the shop's opening sequence one frame at a time. m_shop_fade_count counts
    /// down: at 2 the update guide's active state is flipped, and at 1 scrolling is set up once the
    /// content has a size. After the countdown, it waits for any fade still running, then reveals
    /// the canvas with a fade from black. On a later pass, when the alpha is 0.5 or more, it ends
    /// the fade phase.
    /// </summary>
    void Shop_UpdateScroll()
    {
        if (m_shop_fade_count > 0)
        {
            switch (m_shop_fade_count)
            {
                case 2:
                    {
                        var _child_obj = GetNowCanvas().transform.Find(SHOP_UPDATE_GUIDE);
                        if (_child_obj != null) _child_obj.gameObject.SetActive(!_child_obj.gameObject.activeInHierarchy);
                    }
                    break;

                case 1:
                    {
                        //リストサイズの更新に時間がかかるので、サイズが確定していない場合は処理を終了する
                        ScrollRectCustom _scroll = Shop_GetScroll();
                        // Returning here skips the decrement, so the count stays at 1. The check
                        // then repeats every frame until layout gives the content a height of at
                        // least 1.
                        if (_scroll.content.sizeDelta.y < 1.0f ||
                            _scroll.content.sizeDelta.y < 1.0f)
                        { return; }

                        // Vertical scrolling is turned on only when the content is taller than the
                        // viewport. For example, a viewport of 600 with content of 900 scrolls,
                        // while content of 400 does not.
                        _scroll.vertical = (_scroll.gameObject.transform as RectTransform).sizeDelta.y < _scroll.content.sizeDelta.y;
                    }
                    break;
            }

            m_shop_fade_count--;
            return;
        }

        // While the fade manager is busy, nothing else happens, so the branch below runs only
        // after the black fade-out has completed.
        if (SingletonMonoBehaviour<FadeManager>.Instance.CheckNowFadeProc()) return;

        CanvasGroup _canvas = GetNowCanvas().GetComponent<CanvasGroup>();
        // An alpha below 0.5 means the canvas has not been revealed yet. It is set fully opaque
        // and covered by a 0.15 s fade from black. The next pass after that fade sees alpha 1.0
        // and goes to the else branch.
        if (_canvas.alpha < 0.5f)
        {
            _canvas.alpha = 1.0f;
            SingletonMonoBehaviour<FadeManager>.Instance.SetFadeColor(Color.black);
            SingletonMonoBehaviour<FadeManager>.Instance.FadeOut(0.15f, null, null, 0.0f, 1.0f);
        }
        else
        {
            m_shop_fade_proc = false;
            SingletonMonoBehaviour<UIManager>.Instance.SetEventSystemEnable(true);
        }
    }

    /// <summary>
    /// Looks up the scroll view by path every time it is called. It is not cached.
    /// </summary>
    ScrollRectCustom Shop_GetScroll()
    {
        return GetNowCanvas().transform.Find("window/scroll_view").gameObject.GetComponent<ScrollRectCustom>();
    }

    /// <summary>
    /// Caches the cursor component the first time, resolves the selected character's ID from
    /// m_chara_select_index, and builds tab 0 without removing an existing list.
    /// </summary>
    void Skill_Initialize()
    {
        if (m_skill_hard == null) m_skill_hard = GetNowCanvas().GetComponent<HardkeyCursolEntry>();
        m_skill_hard.Initialize();

        m_skill_chara_id = SingletonMonoBehaviour<SaveDataManager>.Instance.Chara_GetEntryIDAtIndex(m_chara_select_index, true);
        Skill_SetList(0, false);
    }

    /// <summary>
    /// Builds the skill list for a tab and stores the tab in exInt[7]. When _remove is true, the
    /// old list is removed and its coroutine stopped first. Tab 0 gathers learn IDs with the flag
    /// false. Tab 1 gathers them with the flag true and then adds equip slots 6 and 7. The list is
    /// created, ResetData is deferred one frame, and the first index becomes the selection in
    /// exInt[8]. Finally the list's buttons are registered with cursor group 0.
    /// </summary>
    void Skill_SetList(int _tab, bool _remove)
    {
        LoadDataManager _load = SingletonMonoBehaviour<LoadDataManager>.Instance;
        SaveDataManager _save = SingletonMonoBehaviour<SaveDataManager>.Instance;

        exInt[7] = _tab;

        GameObject list_obj = GameObject.FindGameObjectWithTag("Menu/Skill/ListContent");
        SkillUseScrollList _list = list_obj.GetComponent<SkillUseScrollList>();
        if (_remove)
        {
            _list.RemoveList();
            list_obj.GetComponent<ButtonItemListControll>().RequestStopCoroutine();
        }

        _list.ClearIndexs(false, -1, false);

        //identification
        int _id;
        int _equip;
        //データ作成
        int _pos = 0;
        int _level = _save.Chara_GetLevel(m_skill_chara_id);
        switch (exInt[7])
        {
            case 0:
                while (true)
                {
                    // _pos is passed by ref, so each call can carry on from the previous one. The
                    // loop ends at the first -1.
                    _id = _load.Learn_GetLearnID(m_skill_chara_id, false, _level, ref _pos, -1);
                    if (_id == -1) { break; }
                    _list.SetIndexs(_id);
                }
                break;

            case 1:
                while (true)
                {
                    _id = _load.Learn_GetLearnID(m_skill_chara_id, true, _level, ref _pos, -1);
                    if (_id == -1) { break; }
                    _list.SetIndexs(_id);
                }
                // Only equip slots 6 and 7 are read, and an empty slot (-1) is skipped. For
                // example, if only slot 7 holds an ID, one entry is added.
                for (_equip = 0; _equip < 2; _equip++)
                {
                    _id = _save.Chara_GetEquipID(m_skill_chara_id, 6 + _equip);
                    if (_id == -1) continue;
                    _list.SetIndexs(_id);
                }
                break;
        }
        _list.CreateList(exInt[7]);
        // The list control's ResetData runs one frame after CreateList rather than right away.
        StartCoroutine(Util.DelayMethodFrame(1, () =>
          {
              list_obj.GetComponent<ButtonItemListControll>().ResetData();
          }));

        //初回カーソル設定
        exInt[8] = _list.GetFirstIndex();
        Skill_SetListViewData(exInt[8], _list.GetListLength(), true);
        m_skill_hard.SetBtns(0, 0, _list.GetAllButtons());
        list_obj.transform.parent.GetComponent<ScrollRectCustom>().SetVerticalScrollBarActive();
    }

    /// <summary>
    /// Stores the list length so later selection changes in Skill_Main can reuse it. The view is
    /// told whether tab 1 is showing by comparing exInt[7] to 1.
    /// </summary>
    void Skill_SetListViewData(int _id, int _list_length, bool _initialize)
    {
        m_skill_list_length = _list_length;
        SkillUIDataView.SetViewData(_initialize, GameObject.FindGameObjectWithTag("Menu/Skill/ViewSpace"), exInt[7] == 1, _id, _list_length);
    }

    /// <summary>
    /// Per-frame skill screen. It updates the list cursor, handles row selection, maps gamepad
    /// buttons to on-screen buttons, and handles back and tab changes.
    /// </summary>
    void Skill_Main()
    {
        m_skill_hard.RequestListPorc(0, 0, () =>
        {
            return GameObject.FindGameObjectWithTag("Menu/Skill/ListContent").GetComponent<SkillUseScrollList>();
        }, false);

        int _index = UI.GetButtonEvent(eButtonActionType.List, true);
        if (_index != -1)
        {
            // Tapping the row that is already selected only uses up the event. A different row
            // plays the cursor sound and refreshes the detail view with the stored list length.
            if (exInt[8] != _index)
            {
                exInt[8] = _index;
                SingletonMonoBehaviour<AudioManager>.Instance.SE_Play(AudioName.GetSeFileName(ConstantName.GetSE_Cursor(true)));
                Skill_SetListViewData(exInt[8], m_skill_list_length, false);
            }
            UI.ResetButtonData();
            return;
        }

        //コントローラ確認
        if (GamePadController.PUSH_CROSS_ONE())
        {
            UIManager.RequestBtnClick(GetNowCanvas().transform.Find(SKILL_BACK_BTN_PATH).gameObject);
        }
        // L1 and R1 click the left and right tab buttons. The resulting tab change then arrives as
        // a Unique event below.
        if (GamePadController.PUSH_L1_ONE())
        {
            UIManager.RequestBtnClick(GetNowCanvas().transform.Find(SKILL_TAB_L_BTN_PATH).gameObject);
        }
        if (GamePadController.PUSH_R1_ONE())
        {
            UIManager.RequestBtnClick(GetNowCanvas().transform.Find(SKILL_TAB_R_BTN_PATH).gameObject);
        }

        //ユニークボタン
        int _ret_tab_id = -1;
        var _unique = (eButtonUniqueType)UI.GetButtonEvent(eButtonActionType.Unique, false);
        switch (_unique)
        {
            case eButtonUniqueType.Menu_Back: RequestChangeMenu(1); return;
            // Next and Prev step the tab by +1 or -1 from exInt[7] through RequestChangeTab and
            // return straight away.
            case eButtonUniqueType.Menu_Common_Next: RequestChangeTab("Menu/Skill/TabSpace", exInt[7], 1, 0, 1); return;
            case eButtonUniqueType.Menu_Common_Prev: RequestChangeTab("Menu/Skill/TabSpace", exInt[7], -1, 0, 1); return;

            case eButtonUniqueType.Menu_Common_Tab_0: _ret_tab_id = 0; break;
            case eButtonUniqueType.Menu_Common_Tab_1: _ret_tab_id = 1; break;
        }
        // Picking the tab that is already shown does nothing. Any other tab rebuilds the list with
        // removal.
        if (_ret_tab_id != -1)
        {
            if (_ret_tab_id == exInt[7]) return;
            Skill_SetList(_ret_tab_id, true);
            return;
        }
    }

    /// <summary>
    /// Hidden while the strengthening result is showing and shown again when it is dismissed.
    /// </summary>
    void STR_SetBackBtnActive(bool _active)
    {
        GetNowCanvas().transform.Find("Panel_BackBtn/BackButton").gameObject.SetActive(_active);
    }

    GameObject STR_GetBackBtn()
    {
        return GetNowCanvas().transform.Find("Panel_BackBtn/BackButton").gameObject;
    }

    /// <summary>
    /// Registers four panels under indices 0 to 3: top list, check, result and the shortage window.
    /// These are what GetGameObjectToIndex returns in the methods below. Character icons are
    /// rebuilt only when the previous menu state is not 6. After this, the check and result panels
    /// are hidden and tutorial 1 is shown if it is needed.
    /// </summary>
    void STR_Initialize()
    {
        if (m_str_hard == null) m_str_hard = GetNowCanvas().GetComponent<HardkeyCursolEntry>();
        m_str_hard.Initialize();

        SetGameObjectToIndex("Menu/Strength/TopSpace", 0);
        SetGameObjectToIndex("Menu/Strength/AlreadySpace", 1);
        SetGameObjectToIndex("Menu/Strength/ResultSpace", 2);
        SetGameObjectToIndex("Menu/Strength/Already/CheckWindow", 3);

        if (m_menu_prev_state != 6)
        {
            m_str_chara_entry_count = SingletonMonoBehaviour<SaveDataManager>.Instance.Chara_GetEntryCount(false);
            m_str_chara_icons = new Image[10, 2];
            ItemUIDataView.EntryCharaIcons(GameObject.FindGameObjectWithTag("Menu/Strength/TopSpace/ViewSpace"), m_str_chara_icons, m_str_chara_entry_count);
        }

        GetGameObjectToIndex(1).SetActive(false);
        GetGameObjectToIndex(2).SetActive(false);
        Tuto_SetActive(false, -1, null, -1);
        if (Tuto_CheckNeed(1))
        {
            Tuto_SetActive(true, 1, m_str_hard, 4);
        }

        // When coming back from state 6, this jumps straight into the check screen for the item
        // passed in. exInt[4] is then forced to 0 after STR_ChangeProc set it. That way, Back or
        // No on the check screen calls STR_ChangeProc(0), which sends the menu back to state 6.
        if (m_menu_prev_state == 6) { STR_CheckOptionRoot(m_item_list_kind, exInt[11]); exInt[4] = 0; }
        else
        {
            STR_SetList(0, false);
            exInt[2] = 0;
            exInt[4] = 0;
        }
    }

    void STR_Destroy()
    {
        m_str_chara_icons = null;
    }

    /// <summary>
    /// While the tutorial is active it takes all input. Otherwise the sub-state in exInt[2] picks
    /// the handler, and values other than 0, 2 and 3 do nothing.
    /// </summary>
    void STR_MainProc()
    {
        if (Tuto_Proc(m_str_hard, 4, 4)) return;

        switch (exInt[2])
        {
            case 0: STR_ListProc(); break;
            case 2: MenuSTR_Check_MainProc(); break;
            case 3: STR_Result_MainProc(); break;
        }
    }

    /// <summary>
    /// Switches the strengthening sub-state and shows or hides panels based on the state being
    /// left. It records the previous state in exInt[4] so Back or No on the check screen can return
    /// to it.
    /// </summary>
    void STR_ChangeProc(int _kind)
    {
        int _bef = exInt[2];
        exInt[2] = _kind;

        switch (exInt[2])
        {
            case 0:
                {
                    // Here exInt[2] has already been set to 0, and the early return skips the
                    // update of exInt[4].
                    if (m_menu_prev_state == 6) { RequestChangeMenu(m_menu_prev_state); return; }

                    switch (_bef)
                    {
                        case 2: GetGameObjectToIndex(1).SetActive(false); break;
                        case 3: GetGameObjectToIndex(2).SetActive(false); break;
                    }
                    GetGameObjectToIndex(0).SetActive(true);

                    // m_str_result_max holds the return value of Item_AddStrengthLevel. If it is
                    // false, only the selected node and the detail view are refreshed. If it is
                    // true, the whole list for tab exInt[1] is rebuilt and the flag is cleared.
                    if (!m_str_result_max && _bef == 3)
                    {
                        GameObject.FindGameObjectWithTag("Menu/Strength/ScrollContent").GetComponent<ItemScrollList>().SetNodeReSetting(exInt[3]);
                        STR_SetListViewData(m_str_select_equip_kind, exInt[3], true, m_str_list_node_length);
                    }
                    if (m_str_result_max)
                    {
                        m_str_result_max = false;
                        STR_SetList(exInt[1], true);
                    }
                }
                break;

            case 2:
                {
                    // Only coming from the list hides the list panel and restarts cursor group 0.
                    // The check panel is filled in only when not coming back from the result
                    // state.
                    if (_bef == 0) { GetGameObjectToIndex(0).SetActive(false); m_str_hard.StartCursor(0, false); }
                    GetGameObjectToIndex(1).SetActive(true);

                    if (_bef != 3) MenuSTR_Check_DataSetting();
                }
                break;

            case 3:
                {
                    GetGameObjectToIndex(1).SetActive(false);
                    GetGameObjectToIndex(2).SetActive(true);
                    STR_Result_DataSetting();
                }
                break;
        }

        exInt[4] = _bef;
    }

    /// <summary>
    /// 素材データ設定
    /// </summary>
    bool MenuSTR_SetMaterialData(GameObject _obj, int _kind, int _index)
    {
        LoadDataManager _load = SingletonMonoBehaviour<LoadDataManager>.Instance;
        SaveDataManager _save = SingletonMonoBehaviour<SaveDataManager>.Instance;

        int _level = Mathf.Clamp(_save.Item_GetStrengthLevel(_kind, _index, false), 0, 5);

        string _str;
        int _num = _load.Equip_GetNeedStrengthGold(_kind, _load.Equip_GetIndex(_kind, _save.Item_GetID(_kind, _index)), _level);
        int _own = _save.User_GetGold();
        _obj.transform.Find("cost").gameObject.GetComponent<Text>().text = (_str = ("金額\u3000" + _num + " / " + _own + " G"));
        return _num <= _own;
    }

    /// <summary>
    /// 消費素材設定(足りない場合)
    /// </summary>
    void MenuSTR_LostStrengthMaterial(int _kind, int _index)
    {
        LoadDataManager _load = SingletonMonoBehaviour<LoadDataManager>.Instance;
        SaveDataManager _save = SingletonMonoBehaviour<SaveDataManager>.Instance;

        int _level = Mathf.Clamp(_save.Item_GetStrengthLevel(_kind, _index, false), 0, 5);
        int _num = _load.Equip_GetNeedStrengthGold(_kind, _load.Equip_GetIndex(_kind, _save.Item_GetID(_kind, _index)), _level);
        _save.User_AddGold(-_num);
    }

    /// <summary>
    /// Keeps the window flag and the panel's visibility in step. MenuSTR_Check_MainProc looks at
    /// the flag to decide whether the dialog owns input.
    /// </summary>
    void MenuSTR_ShortageDialogSetActive(bool _active, int _tag_id)
    {
        m_str_check_window_proc = _active;
        GetGameObjectToIndex(_tag_id).SetActive(_active);
    }

    /// <summary>
    /// Runs the shortage dialog with cursor group 1. Back or Yes closes it, and control goes back
    /// to the check screen on the next frame.
    /// </summary>
    void MenuSTR_ShortageDialogProc(int _tag_id)
    {
        m_str_hard.RequestProc(1, 1, false, false);

        if (GamePadController.PUSH_CROSS_ONE())
        {
            UIManager.RequestBtnClick(STR_GetBackBtn());
        }

        int _ret = UI.GetButtonEvent(eButtonActionType.Unique, false);
        switch ((eButtonUniqueType)_ret)
        {
            case eButtonUniqueType.Menu_Back:
            case eButtonUniqueType.Menu_Common_Yse: MenuSTR_ShortageDialogSetActive(false, _tag_id); break;
        }
    }

    /// <summary>
    /// Hides any open shortage window and fills the check panel's header, before and after views,
    /// and cost. It then stores in m_str_can_strength whether the gold owned covers the cost at the
    /// clamped current level.
    /// </summary>
    void MenuSTR_Check_DataSetting()
    {
        SaveDataManager _save = SingletonMonoBehaviour<SaveDataManager>.Instance;

        MenuSTR_ShortageDialogSetActive(false, 3);
        int _list_index = exInt[3];
        int _use_save_index = SingletonMonoBehaviour<SaveDataManager>.Instance.Item_GetDataListIndex(m_str_select_equip_kind, exInt[3]);
        ItemUIDataView.SetViewData(false, GetGameObjectToIndex(1).transform.Find(STR_CHECK_HEADER_PATH).gameObject, m_str_select_equip_kind, 8, _list_index, _use_save_index, 1, null, 0, false, 34);
        ItemUIDataView.SetViewData(false, GetGameObjectToIndex(1).transform.Find(STR_CHECK_PREV_PATH).gameObject, m_str_select_equip_kind, 7, _list_index, _use_save_index, 1, null, 0, false, 34);
        ItemUIDataView.SetViewData(false, GetGameObjectToIndex(1).transform.Find(STR_CHECK_NEXT_PATH).gameObject, m_str_select_equip_kind, 7, _list_index, _use_save_index, 1, null, 0, true, 34);
        ItemUIDataView.SetStrengthGold(GetGameObjectToIndex(1).transform.Find(STR_CHECK_COST_PATH), m_str_select_equip_kind, _list_index, _use_save_index);

        int _level = Mathf.Clamp(_save.Item_GetStrengthLevel(m_str_select_equip_kind, _list_index, false), 0, 5);
        int _num = SingletonMonoBehaviour<LoadDataManager>.Instance.Equip_GetNeedStrengthGold(m_str_select_equip_kind, _use_save_index, _level);
        int _own = _save.User_GetGold();
        m_str_can_strength = _num <= _own;
    }
    /// <summary>
    /// Per-frame check screen. While the shortage window is open, it handles only that window.
    /// </summary>
    void MenuSTR_Check_MainProc()
    {
        //確認選択中の場合は確認処理へ
        if (m_str_check_window_proc)
        {
            MenuSTR_ShortageDialogProc(3);
            return;
        }

        m_str_hard.RequestProc(0, 0, false, false);

        //コントローラ確認
        if (GamePadController.PUSH_CROSS_ONE())
        {
            UIManager.RequestBtnClick(STR_GetBackBtn());
        }

        switch ((eButtonUniqueType)UI.GetButtonEvent(eButtonActionType.Unique, false))
        {
            case eButtonUniqueType.Menu_Back:
            // Back and No both return to the sub-state recorded in exInt[4].
            case eButtonUniqueType.Menu_Common_No: STR_ChangeProc(exInt[4]); break;

            case eButtonUniqueType.Menu_Common_Yse:
                // Yes with enough gold charges the gold, then raises the level by 1. If
                // Item_AddStrengthLevel reports the maximum, achievement bit 2 is set for the
                // item's ID, and m_quest_update is set only when that call reports a change. The
                // result screen is then shown. Without enough gold, the shortage window opens
                // instead.
                if (m_str_can_strength)
                {
                    SaveDataManager _save = SingletonMonoBehaviour<SaveDataManager>.Instance;
                    MenuSTR_LostStrengthMaterial(m_str_select_equip_kind, exInt[3]);
                    m_str_result_max = _save.Item_AddStrengthLevel(m_str_select_equip_kind, exInt[3], 1);
                    if (m_str_result_max)
                    {
                        bool isChange = _save.Achieve_UpdateBitOn(2, _save.Item_GetID(m_str_select_equip_kind, exInt[3]));
                        if (isChange)
                            m_quest_update = true;
                    }
                    STR_ChangeProc(3);
                    SetDataChanged();
                }
                else
                {
                    MenuSTR_ShortageDialogSetActive(true, 3);
                }
                break;
        }
    }

    /// <summary>
    /// Fills the result window using view mode 9 and hides the back button, so only the OK button
    /// leaves this screen. If a MapScene is loaded, its reward effect is requested.
    /// </summary>
    void STR_Result_DataSetting()
    {
        int _list_index = exInt[3];
        int _use_save_index = SingletonMonoBehaviour<SaveDataManager>.Instance.Item_GetDataListIndex(m_str_select_equip_kind, exInt[3]);
        ItemUIDataView.SetViewData(false, GetGameObjectToIndex(2).transform.Find(STR_RESULT_WINDOW_PATH).gameObject, m_str_select_equip_kind, 9, _list_index, _use_save_index, 1, null, 0, false, 34);
        STR_SetBackBtnActive(false);
        MapScene mapScene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<MapScene>();
        if (mapScene != null)
            mapScene.Reward_RequestEffShow(0);
    }

    /// <summary>
    /// Per-frame result screen using cursor group 2. The cross button clicks OK, and Yes returns to
    /// the list, restores the back button and hides the map reward effect.
    /// </summary>
    void STR_Result_MainProc()
    {
        m_str_hard.RequestProc(2, 2, false, false);

        //コントローラ確認
        if (GamePadController.PUSH_CROSS_ONE())
        {
            UIManager.RequestBtnClick(GetGameObjectToIndex(2).transform.Find(STR_RESULT_OK_BTN).gameObject);
        }

        switch ((eButtonUniqueType)UI.GetButtonEvent(eButtonActionType.Unique, false))
        {
            case eButtonUniqueType.Menu_Common_Yse:
                STR_ChangeProc(0);
                STR_SetBackBtnActive(true);
                MapScene mapScene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<MapScene>();
                if (mapScene != null)
                    mapScene.Reward_RequestEffHide();
                break;
        }
    }

    /// <summary>
    /// Stores the strengthening tab in exInt[1] and optionally removes the previous list. It then
    /// builds the list and defers ResetData by one frame. The first index becomes the selection in
    /// exInt[3], with the item kind taken from the tab, and the buttons are registered with cursor
    /// group 3.
    /// </summary>
    void STR_SetList(int _tab, bool _remove)
    {
        exInt[1] = _tab;

        GameObject list_obj = GameObject.FindGameObjectWithTag("Menu/Strength/ScrollContent");
        ItemScrollList _list = list_obj.GetComponent<ItemScrollList>();
        if (_remove)
        {
            _list.RemoveList();
            list_obj.GetComponent<ButtonItemListControll>().RequestStopCoroutine();
        }

        _list.SetInitialize(true, -1, -1, -1, false, false, false);
        _list.CreateList(exInt[1]);
        StartCoroutine(Util.DelayMethodFrame(1, () =>
        {
            list_obj.GetComponent<ButtonItemListControll>().ResetData();
        }));
        //初回カーソル設定
        exInt[3] = _list.GetFirstIndex();
        STR_SetListViewData(_list.GetItemKindNumber(exInt[1]), exInt[3], true, _list.GetListLength());
        m_str_hard.SetBtns(3, 3, _list.GetAllButtons());
        list_obj.transform.parent.GetComponent<ScrollRectCustom>().SetVerticalScrollBarActive();
    }

    /// <summary>
    /// Caches the kind and list length. The list's selection handling and the return from a
    /// non-maximum result reuse them without querying again.
    /// </summary>
    void STR_SetListViewData(int _kind, int _index, bool _init, int _length)
    {
        m_str_select_equip_kind = _kind;
        m_str_list_node_length = _length;

        SaveDataManager _save = SingletonMonoBehaviour<SaveDataManager>.Instance;
        int _list_index = _index;
        int _save_index = _save.Item_GetDataListIndex(_kind, _index);
        ItemUIDataView.SetViewData(_init, GameObject.FindGameObjectWithTag("Menu/Strength/TopSpace/ViewSpace"),
   _kind, 1, _list_index, _save_index, _length,
   m_str_chara_icons, m_str_chara_entry_count, false, 34);
    }

    /// <summary>
    /// Per-frame strengthening list. Tapping the selected row again opens the check screen, while
    /// tapping a different row only moves the selection. The cursor sound is chosen by whether the
    /// selection changed.
    /// </summary>
    void STR_ListProc()
    {
        m_str_hard.RequestListPorc(3, 3, () =>
        {
            return GameObject.FindGameObjectWithTag("Menu/Strength/ScrollContent").GetComponent<ItemScrollList>();
        }, false);

        int _index = UI.GetButtonEvent(eButtonActionType.List, true);
        if (_index != -1)
        {
            ItemScrollList _list = GameObject.FindGameObjectWithTag("Menu/Strength/ScrollContent").GetComponent<ItemScrollList>();
            _list.ClearNewFlag(_index);
            SingletonMonoBehaviour<AudioManager>.Instance.SE_Play(AudioName.GetSeFileName(ConstantName.GetSE_Cursor(exInt[3] != _index)));
            if (exInt[3] == _index)
                STR_CheckOptionRoot(m_str_select_equip_kind, exInt[3]);
            else
            {
                exInt[3] = _index;
                STR_SetListViewData(m_str_select_equip_kind, exInt[3], false, _list.GetListLength());
            }
            UI.ResetButtonData();
            return;
        }

        //コントローラ確認
        if (GamePadController.PUSH_L1_ONE())
        {
            UIManager.RequestBtnClick(GetGameObjectToIndex(0).transform.Find("Panel_1/DataListSpace/ArrowSpace/Left").gameObject);
        }
        if (GamePadController.PUSH_R1_ONE())
        {
            UIManager.RequestBtnClick(GetGameObjectToIndex(0).transform.Find("Panel_1/DataListSpace/ArrowSpace/Right").gameObject);
        }
        if (GamePadController.PUSH_CROSS_ONE())
        {
            UIManager.RequestBtnClick(STR_GetBackBtn());
        }

        int _ret_tab_id = -1;
        var _unique = (eButtonUniqueType)UI.GetButtonEvent(eButtonActionType.Unique, false);
        switch (_unique)
        {
            // Back uses break instead of return. _ret_tab_id stays -1, so the tab block below is
            // skipped.
            case eButtonUniqueType.Menu_Back: RequestChangeMenu(m_menu_prev_state); break;
            case eButtonUniqueType.Menu_Common_Next: RequestChangeTab("Menu/Strength/TabSpace", exInt[1], 1, 0, 2); return;
            case eButtonUniqueType.Menu_Common_Prev: RequestChangeTab("Menu/Strength/TabSpace", exInt[1], -1, 0, 2); return;

            case eButtonUniqueType.Menu_Common_Tab_0: _ret_tab_id = 0; break;
            case eButtonUniqueType.Menu_Common_Tab_1: _ret_tab_id = 1; break;
            case eButtonUniqueType.Menu_Common_Tab_2: _ret_tab_id = 2; break;
        }
        // Re-selecting the current tab does nothing. Any other tab rebuilds the list with removal.
        if (_ret_tab_id >= 0)
        {
            if (_ret_tab_id == exInt[1]) return;
            STR_SetList(_ret_tab_id, true);
            return;
        }
    }

    /// <summary>
    /// Sets the item kind and selection, then enters the check sub-state. It is used both from the
    /// list and when coming back from menu state 6.
    /// </summary>
    void STR_CheckOptionRoot(int _equip_kind, int _select_index)
    {
        m_str_select_equip_kind = _equip_kind;
        exInt[3] = _select_index;
        STR_ChangeProc(2);
    }

    /// <summary>
    /// Prepares the menu top screen and sets m_top_hard_initialize so that Top_InitEffectAfter
    /// starts the cursor once. It hides the system select panel, the escape, warp and check
    /// windows, and the tutorial. It also clears the cached play time before MenuTop_UpdatePlayTime
    /// writes the text, and fills in the gold and place texts.
    /// </summary>
    void MenuTop_Initialize()
    {
        if (m_top_hard == null) m_top_hard = GetNowCanvas().GetComponent<HardkeyCursolEntry>();
        m_top_hard.Initialize();
        m_top_hard_initialize = true;

        SaveDataManager _save = SingletonMonoBehaviour<SaveDataManager>.Instance;
        LoadDataManager _load = SingletonMonoBehaviour<LoadDataManager>.Instance;

        SetGameObjectToIndex("Menu/Top/SystemSelect", 0);
        GetGameObjectToIndex(0).SetActive(false);
        exBool[4] = false;
        Top_Escape_SetActive(false);
        Top_Warp_SetActive(false);
        Top_SetCheckWindowActive(false, -1);

        Tuto_SetActive(false, -1, null, -1);

        m_effectSpace.gameObject.SetActive(true);
        m_top_play_time_prev = -1;
        m_top_play_time_text = null;
        MenuTop_UpdatePlayTime();
        GameObject.FindGameObjectWithTag("Menu/Top/Gold").GetComponent<Text>().text = _save.User_GetGoldString();
        GameObject.FindGameObjectWithTag("Menu/Top/Place").GetComponent<Text>().text = _load.MapText_GetText(SingletonMonoBehaviour<CacheManager>.Instance.m_mapDataName);

        MenuTop_CharacterDataInitialize();
        Top_Warp_Initialize();
        GameObject _canvas = GetNowCanvas();
        // Maps of type Field show the warp button, and all other maps show the escape button. Only
        // the visible button has its parent Button's interactable state set, using its own check.
        m_top_use_escape = SingletonMonoBehaviour<CacheManager>.Instance.m_mapType != MapDataObject.eMapType.Field;
        _canvas.transform.Find(TOP_BTN_ESCAPE_PATH).gameObject.SetActive(m_top_use_escape);
        _canvas.transform.Find(TOP_BTN_WARP_PATH).gameObject.SetActive(!m_top_use_escape);
        if (m_top_use_escape)
        {
            _canvas.transform.Find(TOP_BTN_ESCAPE_PATH).parent.gameObject.GetComponent<Button>().interactable = Top_Escape_CheckUse();
        }
        else
        {
            _canvas.transform.Find(TOP_BTN_WARP_PATH).parent.gameObject.GetComponent<Button>().interactable = Top_Warp_CheckUse();
        }
        Top_SetQuestHukidash();
    }

    /// <summary>
    /// Delays MenuTop_CharacterDataSetiing by one frame through a coroutine.
    /// </summary>
    void MenuTop_InitEffectPrev()
    {
        StartCoroutine(Util.DelayMethodFrame(1, () =>
        {
            MenuTop_CharacterDataSetiing();
        }));
    }

    /// <summary>
    /// Starts cursor group 0 only on the first call after MenuTop_Initialize. The flag is cleared,
    /// so later calls do nothing until the next initialize.
    /// </summary>
    void Top_InitEffectAfter()
    {
        if (m_top_hard_initialize)
        {
            m_top_hard_initialize = false;
            m_top_hard.StartCursor(0, false);
        }
    }
}
