/*
 * Runs the top screen of the menu and starts the menu's turn cycle. Each frame MenuTop_Main lets
 * at most one active overlay take input, in a fixed priority: tutorial, then confirmation window,
 * then escape, then warp. Only when none of them claims the frame does it turn top-screen button
 * events into submenu requests or sub-panel toggles. The same part loads the background sprite,
 * shows play time, and lays out and fades a per-character level and experience overlay. Initialize
 * must run before TurnProc. TurnProc walks Init, then InitEffect, then Main. Free tears everything
 * down and triggers any pending auto-save.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MenuScene : MonoBehaviour
{
    /// <summary>
    /// Per-frame handler for the top screen. Any overlay that returns true has consumed the frame,
    /// so no top-screen buttons are processed while it is open. exBool[4] marks the system
    /// sub-panel as open and selects hardkey cursor group 1 instead of 0.
    /// </summary>
    private void MenuTop_Main()
    {
        // Runs before every early return, so the play-time clock keeps updating while an overlay
        // is open.
        MenuTop_UpdatePlayTime();

        if (Tuto_Proc(m_top_hard, 6, 6))
        {
            return;
        }

        if (Top_CheckWindowProc())
        {
            return;
        }

        if (Top_Escape_MainProc())
        {
            return;
        }

        if (Top_Warp_MainProc())
        {
            return;
        }

        // The gamepad cross button is turned into a click on the back button, so gamepad and
        // pointer input both arrive as Menu_Back.
        if (GamePadController.PUSH_CROSS_ONE())
        {
            UIManager.RequestBtnClick(GetNowCanvas().transform.Find("Panel_3/BackButton").gameObject);
        }

        if (!exBool[4])
        {
            m_top_hard.RequestProc(0, 0);
        }
        else
        {
            m_top_hard.RequestProc(1, 1);
        }

        switch ((eButtonUniqueType)UI.GetButtonEvent(eButtonActionType.Unique))
        {
            case eButtonUniqueType.Menu_Back:
                // Back first closes the system sub-panel (object index 0) and refreshes cursor
                // group 1. Only when that panel is already closed does it set exBool[5]; the top
                // screen takes no further action itself.
                if (exBool[4])
                {
                    GetGameObjectToIndex(0).SetActive(false);
                    exBool[4] = false;
                    m_top_hard.RequestRefresh(1, 1);
                }
                else
                {
                    exBool[5] = true;
                }
                break;

            case eButtonUniqueType.Menu_Top_Chara:
                RequestChangeMenu(1);
                break;

            case eButtonUniqueType.Menu_Top_Item:
                RequestChangeMenu(6);
                break;

            case eButtonUniqueType.Menu_Top_Party:
                // With event flag 279 set, the party button shows confirmation window kind 0
                // instead of requesting menu 9.
                if (SingletonMonoBehaviour<EventManager>.Instance.CheckFlag(279))
                {
                    Top_SetCheckWindowActive(true, 0);
                }
                else
                {
                    RequestChangeMenu(9);
                }
                break;

            case eButtonUniqueType.Menu_Top_System:
                {
                    // Opening the system sub-panel moves the hardkey cursor to group 1, matching
                    // the RequestProc(1, 1) chosen at the top of the next frame.
                    GetGameObjectToIndex(0).SetActive(true);
                    exBool[4] = true;
                    m_top_hard.StartCursor(1);
                }
                break;

            case eButtonUniqueType.Menu_Top_Quest:
                RequestChangeMenu(7);
                break;

            case eButtonUniqueType.Menu_Top_Sys_Config:
                RequestChangeMenu(10);
                break;

            case eButtonUniqueType.Menu_Top_Sys_Save:
                // Save and load share menu 8, and m_save_proc_load tells them apart: false for
                // save, true for load.
                RequestChangeMenu(8);
                m_save_proc_load = false;
                break;

            case eButtonUniqueType.Menu_Top_Sys_Load:
                RequestChangeMenu(8);
                m_save_proc_load = true;
                break;

            case eButtonUniqueType.Menu_Top_EffecrRestart:
                // Replays the character overlay fade from the start.
                // MenuTop_CharacterDataProcSetting does nothing until the one-time layout has run.
                MenuTop_CharacterDataProcSetting();
                break;

            case eButtonUniqueType.Menu_Top_TitleBack:
                {
                    // Title-back opens the escape dialog when m_top_use_escape is set, otherwise
                    // the warp list. The first time the warp list opens, tutorial kind 3 is shown
                    // over it, driven by cursor group 6.
                    if (m_top_use_escape)
                    {
                        Top_Escape_SetActive(true);
                    }
                    else
                    {
                        Top_Warp_SetActive(true);

                        if (Tuto_CheckNeed(3))
                        {
                            Tuto_SetActive(true, 3, m_top_hard, 6);
                        }
                    }
                }
                break;

            case eButtonUniqueType.Menu_Top_NULL:
                RequestChangeMenu(11);
                break;

            case eButtonUniqueType.Menu_Top_Shop:
                RequestChangeMenu(12);
                break;
        }
    }

    /// <summary>
    /// Shows the count of new quests on the badge found at TOP_BTN_HUKIDASI_PATH. A count of 0
    /// hides the badge; a count of 3 shows it with the text "3".
    /// </summary>
    private void Top_SetQuestHukidash()
    {
        GameObject canvas = GetNowCanvas();
        GameObject hukidash = canvas.transform.Find(TOP_BTN_HUKIDASI_PATH).gameObject;

        int count = SingletonMonoBehaviour<SaveDataManager>.Instance.Quest_GetNewCount();
        if(count == 0)
        {
            hukidash.SetActive(false);
            return;
        }

        hukidash.SetActive(true);
        hukidash.GetComponentInChildren<Text>().text = count.ToString();
    }

    /// <summary>
    /// Leaving the top screen hides the effect space and stops any running overlay fade. Stopping
    /// the fade also resets the overlay alpha to 0.
    /// </summary>
    private void MenuTop_Remove(int _state)
    {
        m_effectSpace.SetActive(false);
        MenuTop_CharacterDataStopCoroutine();
    }

    /// <summary>
    /// Returning to the top screen refreshes the gold text and shows the effect space again. Only
    /// when _state is 7, the same number the quest button passes to RequestChangeMenu, is the quest
    /// badge recounted.
    /// </summary>
    private void Top_ComeBack(int _state)
    {
        GameObject goldObj = GameObject.FindGameObjectWithTag("Menu/Top/Gold");
        goldObj.GetComponent<Text>().text = SingletonMonoBehaviour<SaveDataManager>.Instance.User_GetGoldString();
        m_effectSpace.SetActive(true);
        switch (_state)
        {
            case 7:
                {
                    Top_SetQuestHukidash();
                }
                break;
        }
    }

    //----------------------------------------------
    // 背景設定
    private void Top_LoadBG()
    {
        // Sets m_unset_bg so that Top_CheckBGProc keeps polling the cache until the background has
        // loaded.
        SingletonMonoBehaviour<CacheManager>.Instance.LoadMenuBG();
        m_unset_bg = true;
    }

    /// <summary>
    /// Returns true while the background is still loading, and TurnInit waits on that. When loading
    /// finishes it clears the flag and builds the sprite exactly once. It returns false when
    /// nothing is pending.
    /// </summary>
    private bool Top_CheckBGProc()
    {
        if(!m_unset_bg)
        {
            return false;
        }
        if(SingletonMonoBehaviour<CacheManager>.Instance.CheckLoadingMenuBG())
        {
            return true;
        }
        m_unset_bg = false;
        MenuTop_CreateBGSprite();
        return false;
    }
    
    private void MenuTop_CreateBGSprite()
    {
        m_bgSprite.gameObject.SetActive(true);
        m_bgSprite.SetAlpha(1f);
        m_bgSprite.sprite = SingletonMonoBehaviour<CacheManager>.Instance.GetMenuBG();
        // Viewport point (0.5, 0.5) is the screen centre. z is forced to 0 so the sprite lies on
        // the z = 0 plane whatever the camera depth.
        Vector3 position = Camera.main.ViewportToWorldPoint(new Vector2(0.5f, 0.5f));
        position.z = 0.0f;
        m_bgSprite.transform.position = position;
    }

    /// <summary>
    /// Makes the sprite transparent, drops its sprite reference and deactivates it; used by Free.
    /// </summary>
    private void MenuTop_DestroyBGSprite()
    {
        m_bgSprite.SetAlpha(0f);
        m_bgSprite.sprite = null;
        m_bgSprite.gameObject.SetActive(false);
    }

    //----------------------------------------------
    // プレイ時間の更新
    private void MenuTop_UpdatePlayTime()
    {
        SaveDataManager save = SingletonMonoBehaviour<SaveDataManager>.Instance;
        int time = save.User_GetPlayTime();
        // The text is rebuilt only when the integer play time changes. The Text component is
        // looked up by tag the first time a change is seen, then cached.
        if(time == m_top_play_time_prev)
        {
            return;
        }
        m_top_play_time_prev = time;

        if (m_top_play_time_text == null)
        {
            m_top_play_time_text = GameObject.FindGameObjectWithTag("Menu/Top/Time").GetComponent<Text>();
        }
        m_top_play_time_text.text = save.User_GetPlayTimeString();
    }

    //----------------------------------------------
    // キャラクターの情報表示
    private void MenuTop_CharacterDataInitialize()
    {
        // Leaves the overlay hidden (alpha 0). The cancel flag blocks fade playback until the
        // one-time layout in MenuTop_CharacterDataSetiing clears it.
        m_top_cahra_data_proc_cancel = true;
        m_top_chara_data_coroutine = null;
        m_top_chara_data_setting = true;
        m_top_chara_data_group = GameObject.FindGameObjectWithTag("Menu/Top/CharaDataSpace").GetComponent<CanvasGroup>();
        m_top_chara_data_group.alpha = 0.0f;
    }

    // 一度だけ
    private void MenuTop_CharacterDataSetiing()
    {
        // One-time layout, guarded by m_top_chara_data_setting. The guard matters because each
        // bar's width is scaled from its current sizeDelta, so a second pass would shrink it
        // again. Entries whose character has effect index -1 are hidden.
        if(!m_top_chara_data_setting)
        {
            return;
        }

        m_top_chara_data_setting = false;
        EntryController[] entrys = m_top_chara_data_group.gameObject.GetComponentsInChildren<EntryController>();
        SS6_EffectManager effMana = SingletonMonoBehaviour<SS6_EffectManager>.Instance;
        SaveDataManager save = SingletonMonoBehaviour<SaveDataManager>.Instance;
        LoadDataManager load = SingletonMonoBehaviour<LoadDataManager>.Instance;
        int len = entrys.Length;
        for(int i = 0; i < len; ++i)
        {
            int chara_id = entrys[i].m_id;
            if (m_eff_indexs[chara_id] == -1)
            {
                entrys[i].gameObject.SetActive(false);
            }
            else
            {
                // Places the entry at the screen-space point of the centre of the character
                // effect's mesh bounds, so the label sits over that character.
                Vector3 position = effMana.GetGameObject(m_eff_indexs[chara_id], 3).GetComponentInChildren<MeshRenderer>().bounds.center;
                entrys[i].gameObject.transform.position = RectTransformUtility.WorldToScreenPoint(Camera.main, position);

                // レベルアイコン
                int level = save.Chara_GetLevel(chara_id);
                // Locale text 255 has its 【レベル】 placeholder replaced by the level number.
                entrys[i].transform.Find(TOP_CHARA_LEVEL_PATH).GetComponent<Text>().text = LocaleTextNames.GetLocaleText(255).Replace("【レベル】", level.ToString());

                // 経験値ゲージ計算
                Image barImg = null;
                barImg = entrys[i].transform.Find(TOP_CHARA_BAR_PATH).GetComponent<Image>();
                // At level 99 or above the bar is tinted and keeps its full designed width.
                if(level >= 99)
                {
                    barImg.SetColor(new Color(1.0f, 1.0f, 0.5f, 1.0f));
                }
                else
                {
                    // Fill ratio is current experience divided by the amount needed for this
                    // level, clamped to 0..1.
                    float per = Mathf.Clamp01((float)save.m_chara_i[chara_id, (int)eCharaParam.Exp] / load.Exp_GetNextNeedValue(level));
                    float width = barImg.rectTransform.sizeDelta.x * per;
                    // Keeps a 5-unit margin at both ends. On a 100-wide bar, 1 of 1000 exp gives
                    // 0.1, which is raised to 5. 999 of 1000 gives 99.9, which is capped at 95.
                    // Any progress therefore stays visible, and a bar that is not full never looks
                    // full.
                    if(per > 0.0f)
                    {
                        if(width < 5.0f)
                        {
                            width = 5.0f;
                        }
                    }
                    if(per < 1.0f)
                    {
                        if(width > barImg.rectTransform.sizeDelta.x - 5.0f)
                        {
                            width = barImg.rectTransform.sizeDelta.x - 5.0f;
                        }
                    }
                    barImg.rectTransform.sizeDelta = new Vector2(width, barImg.rectTransform.sizeDelta.y);
                }
            }
        }

        // Cleared only after every entry is laid out, so fades never show a half-built overlay.
        m_top_cahra_data_proc_cancel = false;
    }

    /// <summary>
    /// Stops the running fade and hides the overlay. Does nothing when no fade is running.
    /// </summary>
    private void MenuTop_CharacterDataStopCoroutine()
    {
        if (m_top_chara_data_coroutine != null)
        {
            StopCoroutine(m_top_chara_data_coroutine);
            m_top_chara_data_coroutine = null;
            m_top_chara_data_group.alpha = 0.0f;
        }
    }

    private void MenuTop_CharacterDataProcSetting()
    {
        // 一度だけ呼び出す系
        if (m_top_chara_data_setting)
        {
            return;
        }

        // Any fade already running is stopped first, so repeated requests restart the sequence
        // instead of stacking coroutines.
        MenuTop_CharacterDataStopCoroutine();
        if(m_top_cahra_data_proc_cancel)
        {
            return;
        }
        m_top_chara_data_coroutine = StartCoroutine(MenuTop_CharacterDataProc());
    }

    /// <summary>
    /// Three phases, one step per frame. Phase 0 fades in over TOP_CHARA_FADE_IN_TIME, phase 1
    /// holds for TOP_CHARA_SHOW_TIME, phase 2 fades out over 0.5 s. Afterwards it clears its own
    /// handle so MenuTop_CharacterDataStopCoroutine sees nothing running.
    /// </summary>
    private IEnumerator MenuTop_CharacterDataProc()
    {
        int proc = 0;
        float end_time = Time.time + TOP_CHARA_FADE_IN_TIME;
        bool end = false;
        while(true)
        {
            switch(proc)
            {
                case 0:
                    {
                        // rate counts down from 1 to 0. With a 1 s fade, 0.25 s in gives rate 0.75
                        // and alpha 0.25.
                        float rate = Mathf.Clamp01((end_time - Time.time) / TOP_CHARA_FADE_IN_TIME);
                        m_top_chara_data_group.alpha = 1.0f - rate;
                        if(rate <= 0.0f)
                        {
                            proc = 1;
                            end_time = Time.time + TOP_CHARA_SHOW_TIME;
                        }
                    }
                    break;
                case 1:
                    {
                        if(end_time < Time.time)
                        {
                            proc = 2;
                            end_time = Time.time + 0.5f;
                        }
                    }
                    break;
                case 2:
                    {
                        // The fade-out mirrors phase 0. Alpha equals rate and reaches 0 after 0.5
                        // s.
                        float rate = Mathf.Clamp01((end_time - Time.time) / 0.5f);
                        m_top_chara_data_group.alpha = rate;
                        if(rate <= 0.0f)
                        {
                            end = true;
                        }
                    }
                    break;
            }

            if (end)
            {
                break;
            }

            yield return null;
        }

        m_top_chara_data_group.alpha = 0.0f;
        m_top_chara_data_coroutine = null;
    }

    //----------------------------------------------
    private void Top_SetCheckWindowActive(bool _active, int _kind)
    {
        Transform canvasTrans = GetNowCanvas().transform;
        m_top_check_proc = _active;
        canvasTrans.Find("check_space").gameObject.SetActive(_active);
        if(!_active)
        {
            return;
        }

        int text_locale_id = -1;
        int btn_locale_id = -1;
        switch(_kind)
        {
            case 0:
                text_locale_id = 455;
                btn_locale_id = 456;
                break;
        }
        canvasTrans.Find("check_space/window/text").gameObject.GetComponent<Text>().text = LocaleTextNames.GetLocaleText(text_locale_id);
        canvasTrans.Find(TOP_CHECK_BTN_PATH).gameObject.GetComponent<Text>().text = LocaleTextNames.GetLocaleText(btn_locale_id);

        // Cursor group 5 matches the RequestProc(5, 5) that Top_CheckWindowProc issues every
        // frame.
        m_top_hard.StartCursor(5);
    }

    /// <summary>
    /// Returns true every frame the window is open, so MenuTop_Main skips everything below it. Yes
    /// and Back both just close the window.
    /// </summary>
    private bool Top_CheckWindowProc()
    {
        if(!m_top_check_proc)
        {
            return false;
        }
        m_top_hard.RequestProc(5,5);

        if (GamePadController.PUSH_CROSS_ONE())
        {
            UIManager.RequestBtnClick(GetNowCanvas().transform.Find("Panel_3/BackButton").gameObject);
        }

        switch((eButtonUniqueType)UI.GetButtonEvent(eButtonActionType.Unique))
        {
            case eButtonUniqueType.Menu_Common_Yse:
            case eButtonUniqueType.Menu_Back:
                Top_SetCheckWindowActive(false, -1);
                break;
        }

        return true;
    }

    //////////////////////////////////////////////
    // 記録地点での脱出
    private void Top_Escape_SetActive(bool _active)
    {
        m_top_escape_proc = _active;
        GetNowCanvas().transform.Find(TOP_ESCAPE_PATH).gameObject.SetActive(_active);
        if(!_active)
        {
            return;
        }

        Text text = GetNowCanvas().transform.Find(TOP_ESCAPE_TEXT_PATH).gameObject.GetComponent<Text>();
        text.text = LocaleTextNames.GetLocaleText(426).Replace("【マップ名】", SingletonMonoBehaviour<LoadDataManager>.Instance.m_map_data_s[SingletonMonoBehaviour<CacheManager>.Instance.m_mapDataIndex, (int)eMapDataParamS.ResName]);

        m_top_hard.StartCursor(2);
    }

    /// <summary>
    /// While the escape dialog is open it owns input and always returns true. Yes requests a load
    /// of the cached escape map and location, ends the menu, and starts a black FadeIn with zero
    /// duration. Back and No close the dialog.
    /// </summary>
    private bool Top_Escape_MainProc()
    {
        if(!m_top_escape_proc)
        {
            return m_top_escape_proc;
        }

        m_top_hard.RequestProc(2, 2);

        if (GamePadController.PUSH_CROSS_ONE())
        {
            UIManager.RequestBtnClick(GetNowCanvas().transform.Find("Panel_3/BackButton").gameObject);
        }

        switch ((eButtonUniqueType)UI.GetButtonEvent(eButtonActionType.Unique))
        {
            case eButtonUniqueType.Menu_Common_Yse:
                {
                    CacheManager cache = SingletonMonoBehaviour<CacheManager>.Instance;
                    m_map_scene.RequestLoadProc(false, 0, cache.m_escapeMapName, cache.m_escapeLocationIndex);
                    RequestMenuEnd();
                    SingletonMonoBehaviour<FadeManager>.Instance.SetFadeColor(Color.black);
                    SingletonMonoBehaviour<FadeManager>.Instance.FadeIn(0f);
                }
                break;

            case eButtonUniqueType.Menu_Back:
            case eButtonUniqueType.Menu_Common_No:
                Top_Escape_SetActive(false);
                break;
        }

        return true;
    }

    /// <summary>
    /// Escape is offered only when the cache allows it and event flag 261 is not set.
    /// </summary>
    private bool Top_Escape_CheckUse()
    {
        return (SingletonMonoBehaviour<CacheManager>.Instance.m_escapeUse && !SingletonMonoBehaviour<EventManager>.Instance.CheckFlag(261));
    }

    //////////////////////////////////////////////
    // ワープ画面
    private void Top_Warp_Initialize()
    {
        // Clearing m_top_warp_create makes the first opening of the warp screen build the list.
        m_top_warp_create = false;
    }

    private void Top_Warp_SetActive(bool _active)
    {
        // XOR with the constant true inverts _active. Child animation cancel is therefore
        // requested when the warp screen closes, and turned off when it opens.
        const bool is_back = true;

        m_top_warp_proc = _active;
        m_top_warp_check_proc = false;
        Transform canvasTrans = GetNowCanvas().transform;
        canvasTrans.Find(TOP_WARP_PATH).gameObject.SetActive(_active);

        // コンテンツの子のキャラのアニメーションをキャンセル
        ButtonItemListControll controll = canvasTrans.Find(TOP_WARP_CONTENT_PATH).gameObject.GetComponent<ButtonItemListControll>();
        controll.RequestChildAnimationCancel(_active ^ is_back);

        if (!_active)
        {
            return;
        }

        // Every opening starts on the list window with the confirmation hidden. Top_Warp_SetList
        // returns early after the first build, so the list keeps its previous selection.
        canvasTrans.Find(TOP_WARP_LIST_WINDOW_PATH).gameObject.SetActive(true);
        canvasTrans.Find(TOP_WARP_CHECK_WINDOW_PATH).gameObject.SetActive(false);

        Top_Warp_SetList();
    }

    private void Top_Warp_SetCheckActive(bool _active)
    {
        const bool is_back = true;
        m_top_warp_check_proc = _active;
        Transform canvasTrans = GetNowCanvas().transform;
        // The list window and the confirmation window are never shown together; the list gets the
        // inverse of _active.
        canvasTrans.Find(TOP_WARP_LIST_WINDOW_PATH).gameObject.SetActive(_active ^ is_back);
        canvasTrans.Find(TOP_WARP_CHECK_WINDOW_PATH).gameObject.SetActive(_active);

        if (!_active)
        {
            return;
        }

        GameObject obj = canvasTrans.Find(TOP_WARP_CHECK_TEXT_PATH).gameObject;
        // Locale text 430 has 【マップ名】 replaced by the warp name at the current selection. The
        // cursor then moves to group 4, which Top_Warp_CheckProc drives.
        obj.GetComponent<Text>().text = LocaleTextNames.GetLocaleText(430).Replace("【マップ名】", SingletonMonoBehaviour<LoadDataManager>.Instance.m_warp_text[m_top_warpo_sel_temp]);

        m_top_hard.StartCursor(4);
    }

    /// <summary>
    /// Returns false only when the warp screen is closed. The confirmation step is checked first
    /// and takes priority. Otherwise the list is driven with cursor group 3, and the lambda lets
    /// the cursor code fetch the WarpScrollList on demand.
    /// </summary>
    private bool Top_Warp_MainProc()
    {
        if(!m_top_warp_proc)
        {
            return false;
        }

        if(Top_Warp_CheckProc())
        {
            return true;
        }

        m_top_hard.RequestListPorc(3, 3, 
            () => 
            { 
                return GetNowCanvas().transform.Find(TOP_WARP_CONTENT_PATH).gameObject.GetComponent<WarpScrollList>();
            });

        if (GamePadController.PUSH_CROSS_ONE())
        {
            UIManager.RequestBtnClick(GetNowCanvas().transform.Find("Panel_3/BackButton").gameObject);
        }
        
        int event_data = UI.GetButtonEvent(eButtonActionType.List, true);
        if (event_data != -1)
        {
            // Two-step selection. If the selection is 2, clicking entry 5 only moves it to 5.
            // Clicking 5 again opens the confirmation. The sound effect differs between the two
            // cases.
            bool is_check = (m_top_warpo_sel_temp == event_data);
            SingletonMonoBehaviour<AudioManager>.Instance.SE_Play(AudioName.GetSeFileName(ConstantName.GetSE_Cursor(!is_check)));
            if (is_check)
            {
                Top_Warp_SetCheckActive(true);
            }
            else
            {
                m_top_warpo_sel_temp = event_data;
            }
            // Resetting button data consumes the event, so the Unique check below cannot also act
            // on the same click this frame.
            UI.ResetButtonData();
            return true;
        }

        eButtonUniqueType uniqueType = (eButtonUniqueType)UI.GetButtonEvent(eButtonActionType.Unique);

        switch (uniqueType)
        {
            case eButtonUniqueType.Menu_Back:
                Top_Warp_SetActive(false);
                break;
        }

        return true;
    }

    /// <summary>
    /// Confirmation step. Yes looks up the selected warp's map index and location index in the warp
    /// table, converts the map index to a resource name, requests the load, ends the menu and fades
    /// from black. Back and No return to the list.
    /// </summary>
    private bool Top_Warp_CheckProc()
    {
        if (!m_top_warp_check_proc)
        {
            return false;
        }

        m_top_hard.RequestProc(4, 4);

        if (GamePadController.PUSH_CROSS_ONE())
        {
            UIManager.RequestBtnClick(GetNowCanvas().transform.Find("Panel_3/BackButton").gameObject);
        }

        switch ((eButtonUniqueType)UI.GetButtonEvent(eButtonActionType.Unique))
        {
            case eButtonUniqueType.Menu_Common_Yse:
                {
                    LoadDataManager load = SingletonMonoBehaviour<LoadDataManager>.Instance;
                    m_map_scene.RequestLoadProc(false, 0, load.Map_GetResName(load.m_warp_i[m_top_warpo_sel_temp, (int)eMapWarpList.MapIndex]), load.m_warp_i[m_top_warpo_sel_temp, (int)eMapWarpList.LocationIndex]);
                    RequestMenuEnd();
                    SingletonMonoBehaviour<FadeManager>.Instance.SetFadeColor(Color.black);
                    SingletonMonoBehaviour<FadeManager>.Instance.FadeIn(0f);
                }
                break;

            case eButtonUniqueType.Menu_Back:
            case eButtonUniqueType.Menu_Common_No:
                Top_Warp_SetCheckActive(false);
                break;
        }

        return true;
    }

    /// <summary>
    /// Warp is usable only when event flag 262 is unset and at least one warp entry exists.
    /// </summary>
    private bool Top_Warp_CheckUse()
    {
        EventManager evManager = SingletonMonoBehaviour<EventManager>.Instance;
        if(evManager.CheckFlag(262))
        {
            return false;
        }
        return SingletonMonoBehaviour<LoadDataManager>.Instance.Warp_GetLength() > 0;
    }

    /// <summary>
    /// Builds the warp list once per Initialize. It defaults the selection to the list's first
    /// index and registers every list button with cursor group 3. The button-list reset is deferred
    /// by one frame through Util.DelayMethodFrame.
    /// </summary>
    private void Top_Warp_SetList()
    {
        if(m_top_warp_create)
        {
            return;
        }
        m_top_warp_create = true;
        GameObject content = GetNowCanvas().transform.Find(TOP_WARP_CONTENT_PATH).gameObject;
        WarpScrollList warpObj = content.GetComponent<WarpScrollList>();
        warpObj.CreateList();
        m_top_warpo_sel_temp = warpObj.GetFirstIndex();

        StartCoroutine(Util.DelayMethodFrame(1, () =>
        {
            content.GetComponent<ButtonItemListControll>().ResetData();
        }));
            
        m_top_hard.SetBtns(3, 3, warpObj.GetAllButtons());
        content.transform.parent.gameObject.GetComponent<ScrollRectCustom>().SetVerticalScrollBarActive();
    }

    //----------
    // チュートリアル
    private void Tuto_SetActive(bool _active, int _kind = -1, HardkeyCursolEntry _hard = null, int _cur_kind = -1)
    {
        Transform proc = GetNowCanvas().transform;
        Transform tuto_space = proc.Find(TUTO_SPACE);
        tuto_space.gameObject.SetActive(_active);
        m_tuto_proc = _active;
        if(!_active)
        {
            return;
        }

        GameObject btn = tuto_space.Find(TUTO_BTN).gameObject;
        // The confirm button starts disabled. Tuto_Proc enables it once TUTO_WAIT_TIME has passed,
        // which stops a held button from closing the tutorial immediately.
        btn.GetComponent<Button>().interactable = false;

        {
            Text text = tuto_space.Find(TUTO_TEXT).gameObject.GetComponent<Text>();
            switch(_kind)
            {
                case 0:
                    text.text = LocaleTextNames.GetLocaleText(505);
                    break;

                case 1:
                    text.text = LocaleTextNames.GetLocaleText(506);
                    break;

                case 2:
                    text.text = LocaleTextNames.GetLocaleText(507);
                    break;
                case 3:
                    text.text = LocaleTextNames.GetLocaleText(508);
                    break;
            }
            text.gameObject.GetComponent<JpnHyphenation>().SetText(text.text);
            text.UpdatePreferredSize();

            m_tuto_scroll = null;

            GameObject scroll = tuto_space.Find("window/scroll_view").gameObject;
            m_tuto_scroll = scroll.GetComponent<ScrollRectCustom>();
            // Scrolls back to the top and sizes the content to the text height. Vertical scrolling
            // is enabled only when the text is taller than the viewport.
            m_tuto_scroll.content.anchoredPosition = new Vector2(m_tuto_scroll.content.anchoredPosition.x, 0.0f);
            m_tuto_scroll.content.sizeDelta = new Vector2(m_tuto_scroll.content.sizeDelta.x, text.rectTransform.sizeDelta.y);
            m_tuto_scroll.vertical = (((RectTransform)m_tuto_scroll.gameObject.transform).sizeDelta.y) < (text.rectTransform.sizeDelta.y);
        }

        _hard.StartCursor(_cur_kind);
        m_tuto_wait_time = Time.time + TUTO_WAIT_TIME;
    }

    /// <summary>
    /// Maps kinds 0 to 3 to event flags 871 to 874. It returns true when the flag was not yet set
    /// and sets it in the same call, so each tutorial is reported as needed only once. Other kinds
    /// return false without touching any flag.
    /// </summary>
    private bool Tuto_CheckNeed(int _kind)
    {
        const bool result_invert = true;
        int event_no = 0;
        switch (_kind)
        {
            case 0:
                event_no = 871;
                break;

            case 1:
                event_no = 872;
                break;

            case 2:
                event_no = 873;
                break;

            case 3:
                event_no = 874;
                break;
        }

        if (event_no == 0)
        {
            return false;
        }

        EventManager ev_manager = SingletonMonoBehaviour<EventManager>.Instance;
        bool ret = ev_manager.CheckFlag(event_no) ^ result_invert;
        ev_manager.ms_EV_EF_ON(event_no);
        return ret;
    }

    /// <summary>
    /// While the tutorial is open it owns input and returns true. Until the wait time passes, only
    /// scrolling runs. At the first frame after the wait, the button is enabled and button data is
    /// reset once; the -1 value marks that this has already happened. Yes closes the tutorial.
    /// </summary>
    private bool Tuto_Proc(HardkeyCursolEntry _hard, int _cur_kind, int _btn_kind)
    {
        if (!m_tuto_proc)
        {
            return false;
        }

        // ボタン押されるまでのスクロール用
        m_tuto_scroll.HardkeyScroll(false, 0.0f, true, TUTO_SCROLL_SPEED);
        if (m_tuto_wait_time > 0.0f)
        {
            if (m_tuto_wait_time > Time.time)
            {
                return true;
            }

            m_tuto_wait_time = -1.0f;
            GameObject btn = GetNowCanvas().transform.Find(TUTO_SPACE).Find(TUTO_BTN).gameObject;
            btn.GetComponent<Button>().interactable = true;
            SingletonMonoBehaviour<UIManager>.Instance.ResetButtonData();
        }

        _hard.RequestProc(_cur_kind, _btn_kind);

        if (GamePadController.PUSH_CROSS_ONE())
        {
            UIManager.RequestBtnClick(GetNowCanvas().transform.Find(TUTO_SPACE).Find(TUTO_BTN).gameObject);
        }

        switch ((eButtonUniqueType)SingletonMonoBehaviour<UIManager>.Instance.GetButtonEvent(eButtonActionType.Unique))
        {
            case eButtonUniqueType.Menu_Common_Yse:
                Tuto_SetActive(false);
                m_tuto_scroll = null;
                break;
        }

        return true;
    }

    //----------
    // メニュー
    public void Initialize(MapScene _scene)
    {
        m_map_scene = _scene;
        m_data_changed = false;
        m_request_title_back = false;
        m_quest_update = false;

        UI = SingletonMonoBehaviour<UIManager>.Instance;
        UI.SetEventSystemEnable(false);

        //----------------------
        // UIのキャンバス
        // 画面キャンバス
        m_bg_canvas = GameObject.Instantiate(SingletonMonoBehaviour<CacheManager>.Instance.GetPrefabCanvas(CacheManager.ePrefabCanvas.MenuBg));
        Canvas canvas = m_bg_canvas.GetComponent<Canvas>();
        if (canvas != null)
        {
            canvas.worldCamera = Camera.main;
        }

        // 背景：演出：トップでエフェクトを生成します
        Eff_Initialize();
        Eff_CreateCampEffect();
        Top_LoadBG();

        //-----------------
        // メニューを開くときにキャンバスを増減させます
        m_canvas_list = new GameObject[(int)eCanvasLayer.Num];
        m_ui_effect_list = new ChildUIController[(int)eCanvasLayer.Num];
        m_game_object_list = new List<GameObject>[(int)eCanvasLayer.Num];
        for(int i = 0; i < (int)eCanvasLayer.Num; ++i)
        {
            m_game_object_list[i] = new List<GameObject>();
        }
        m_game_object_index_list = new int[(int)eCanvasLayer.Num][];
        // Only the Norm, Equip and Skill layers get index arrays, with 12, 5 and 4 slots.
        // Set/GetGameObjectToIndex work only on these layers, and _index must be below the slot
        // count.
        m_game_object_index_list[(int)eCanvasLayer.Norm] = new int[12];
        m_game_object_index_list[(int)eCanvasLayer.Equip] = new int[5];
        m_game_object_index_list[(int)eCanvasLayer.Skill] = new int[4];

        //-----------------
        // 文字列
        StringBuf = new FastString(512);

        //-----------------
        // 毎フレーム初期化
        exInt = new int[(int)eExInt.Num];
        exBool = new bool[(int)eExBool.Num];

        // The menu starts at the top screen with previous and next state equal, so the first
        // TurnInit sees no layer change.
        m_turn_state = (int)eTurnState.Init;
        m_menu_state = (int)eState.MenuTop_Main;
        m_menu_prev_state = m_menu_state;
        m_menu_next_state = m_menu_state;
    }

    /// <summary>
    /// Re-enables the event system and destroys the canvases, the camp effect and the background
    /// sprite. It then auto-saves if a title return was requested or data changed, and refreshes
    /// quests and map text if requested. m_map_scene is cleared last because the quest step still
    /// uses it.
    /// </summary>
    public void Free()
    {
        UI.SetEventSystemEnable(true);
        // UI
        if (m_bg_canvas != null)
        {
            Destroy(m_bg_canvas);
            m_bg_canvas = null;
        }
        if (m_canvas_list != null)
        {
            for (int i = 0; i < (int)eCanvasLayer.Num; ++i)
            {
                if (m_canvas_list[i] != null)
                {
                    Destroy(m_canvas_list[i]);
                    m_canvas_list[i] = null;
                }
            }
            m_canvas_list = null;
        }
        Eff_DestroyCampEffect();
        MenuTop_DestroyBGSprite();

        m_ui_effect_list = null;
        m_game_object_list = null;
        m_game_object_index_list = null;

        // 文字列
        StringBuf = null;

        // 毎フレーム初期化
        exInt = null;
        exBool = null;

        // UIの子のデータを持ってるので
        UI = null;

        Item_Destroy();
        STR_Destroy();
        MenuEquip_Destroy();

        //------------
        // データ更新リクエスト
        if (m_request_title_back || m_data_changed)
        {
            bool title = m_request_title_back;
            bool save = m_data_changed;
            if (title || save)
            {
                SingletonMonoBehaviour<SaveDataManager>.Instance.Auto_All(true);
            }
        }

        if(m_quest_update)
        {
            m_quest_update = false;
            SingletonMonoBehaviour<SaveDataManager>.Instance.Quest_AllUpdate();
            m_map_scene.MapText_RequestProc(SingletonMonoBehaviour<CacheManager>.Instance.m_mapDataIndex, true);
            m_map_scene.MenuText_ProcCheck();
        }    

        m_map_scene = null;
    }

    private void SetDataChanged()
    {
        // Marks that Free must call the auto-save.
        m_data_changed = true;
    }

    /// <summary>
    /// Appends the object found by tag to the current layer's list and stores its position in slot
    /// _index. If the list holds 2 objects, calling with index 0 stores 2 and appends at position
    /// 2. Both this and GetGameObjectToIndex use the layer of m_menu_state, so they must be called
    /// while the same state is current.
    /// </summary>
    private void SetGameObjectToIndex(string _tag, int _index)
    {
        int canvasLayer = GetCanvasLayer(m_menu_state);
        m_game_object_index_list[canvasLayer][_index] = m_game_object_list[canvasLayer].Count;
        m_game_object_list[canvasLayer].Add(GameObject.FindGameObjectWithTag(_tag));
    }

    private GameObject GetGameObjectToIndex(int _index)
    {
        int canvasLayer = GetCanvasLayer(m_menu_state);
        return m_game_object_list[canvasLayer][m_game_object_index_list[canvasLayer][_index]];
    }

    /// <summary>
    /// Advances the menu by one step of its turn state per call. The return value is
    /// exBool[Turn_End], which the caller uses to know the menu has finished.
    /// </summary>
    public bool TurnProc()
    {
        switch (m_turn_state)
        {
            case (int)eTurnState.Init:
                {
                    TurnInit();
                }
                break;
                
            case (int)eTurnState.InitEffect:
                {
                    TurnInitEffect();
                }
                break;

            case (int)eTurnState.Main:
                {
                    TurnMain();
                }
                break;

            case (int)eTurnState.End:
                {
                    TurnEnd();
                }
                break;

            case (int)eTurnState.EndEffect:
                {
                    TurnEndEffect();
                }
                break;

            case (int)eTurnState.FadeWait:
                {
                    TurnFadeWait();
                }
                break;
        }

        return exBool[(int)eExBool.Turn_End];
    }

    private void TurnInit()
    {
        // On the top screen, canvas setup waits until the camp effect and the background load are
        // done.
        if (m_menu_state == (int)eState.MenuTop_Main)
        {
            if(Eff_CheckProc())
            {
                return;
            }

            if(Top_CheckBGProc())
            {
                return;
            }
        }

        int curCanvasLayer = GetCanvasLayer(m_menu_prev_state);
        int nextCanvasLayer = GetCanvasLayer(m_menu_state);

        // 下がるキャンバスの戻る場合
        if (nextCanvasLayer < curCanvasLayer)
        {
            // 今回のキャンバスを消す
            DestoryCanvas(m_menu_prev_state);
        }
        else
        {
            // Swaps the two state fields so that RemoveCanvas receives the outgoing state first
            // and the incoming state second. Anything it reads from the fields during the call
            // sees the outgoing state as current. Both fields are restored right after.
            int swap = m_menu_state;
            m_menu_state = m_menu_prev_state;
            m_menu_prev_state = swap;

            RemoveCanvas(m_menu_state, m_menu_prev_state);
            
            m_menu_prev_state = m_menu_state;
            m_menu_state = swap;
        }

        if(curCanvasLayer >= nextCanvasLayer)
        {
            DestoryCanvas(m_menu_prev_state);
        }
        // 最後に背景を非表示にします
        if(nextCanvasLayer > curCanvasLayer)
        {
            if(m_canvas_list[curCanvasLayer] != null)
            {
                m_canvas_list[curCanvasLayer].GetComponent<Canvas>().enabled = false;
            }
        }

        // 新しいキャンバスを作る or 古いキャンバスを戻す
        bool createCanvas = CreateCanvas(m_menu_state);
        // A freshly created canvas is initialised and plays its in-animation, except when entering
        // the top screen from state 1. When CreateCanvas returns false, the existing canvas is
        // restored through ComeBackCanvas.
        if (createCanvas)
        {
            // キャンバスができたら情報をセットする
            InitializeCanvas(m_menu_state);
            m_ui_effect_list[nextCanvasLayer] = null;
            if(m_menu_state == (int)eState.MenuTop_Main && m_menu_prev_state == 1)
            {
            }
            else
            {
                m_ui_effect_list[nextCanvasLayer] = m_canvas_list[nextCanvasLayer].GetComponentInChildren<ChildUIController>();
                if(m_ui_effect_list[nextCanvasLayer] != null)
                {
                    m_ui_effect_list[nextCanvasLayer].RequestInitialize();
                    m_ui_effect_list[nextCanvasLayer].InProc();
                }
            }
            if(!StartFadeProcCancel(m_menu_state))
            {
                SingletonMonoBehaviour<FadeManager>.Instance.FadeOut(0.1f);
            }
        }
        else
        {
            ComeBackCanvas(m_menu_state, m_menu_prev_state);
        }

        // Makes TurnInitEffect call InitEffectPrevCanvas exactly once for this transition.
        m_init_eff_prev_proc = true;
        m_turn_state = (int)eTurnState.InitEffect;
    }

    /// <summary>
    /// Waits for the new layer's in-animation, if any. Then it enables the event system, switches
    /// to Main and runs InitEffectAfterCanvas.
    /// </summary>
    private void TurnInitEffect()
    {
        if(m_init_eff_prev_proc)
        {
            m_init_eff_prev_proc = false;
            InitEffectPrevCanvas(m_menu_state);
        }

        int canvasLayer = GetCanvasLayer(m_menu_state);
        if(m_ui_effect_list[canvasLayer] != null)
        {
            if (m_ui_effect_list[canvasLayer].CheckNowInProc())
            {
                return;
            }
        }

        UI.SetEventSystemEnable(true);
        m_turn_state = (int)eTurnState.Main;
        InitEffectAfterCanvas(m_menu_state);
    }

    /// <summary>
    /// Each frame in Main is handed to the current state's ProcCanvas, which for the top screen is
    /// where MenuTop_Main is reached.
    /// </summary>
    private void TurnMain()
    {
        ProcCanvas(m_menu_state);
    }
}
