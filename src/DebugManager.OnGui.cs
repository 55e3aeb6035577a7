/*
 * Runs the in-game debug menu as an immediate-mode GUI driven by a numeric screen state. Menu
 * buttons write TurnState, and Update copies it into GUIState on the next frame. Update also turns
 * gamepad presses into a cursor position and a set of flags, and runs any queued button or slider
 * callback. OnGUI resets the per-pass counters, then draws the screen that matches GUIState,
 * mostly inside try/catch. Each screen button runs that screen's init method first and switches
 * only if init returns true; the back handlers reset the sub-step fields, first to the character
 * list and then out to the parent menu.
 */
using UnityEngine;

/// <summary>
/// デバッグ管理クラス
/// </summary>
public partial class DebugManager : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Enters the menu-effect tool: sets m_other_proc to 8 and starts at sub-step 0, the character
    /// list. Always returns true, so the caller's state switch always happens.
    /// </summary>
    private bool MenuEff_Initialize()
    {
        m_other_proc = 8;
        m_menu_eff_proc = 0;
        return true;
    }
    /// <summary>
    /// Steps back one level. From the character list (step 0) it clears m_other_proc to leave the
    /// tool. From the edit page (step 1) it returns to the list. Any other step is ignored.
    /// </summary>
    private void MenuEff_BackProc()
    {
        switch (m_menu_eff_proc)
        {
            case 0:
                m_other_proc = 0;
                break;
            case 1:
                m_menu_eff_proc = 0;
                break;
        }
    }
    /// <summary>
    /// Draws the page for the current sub-step. Step 0 shows the character list and step 1 the edit
    /// page; any other value draws nothing.
    /// </summary>
    private void MenuEff_GUI()
    {
        switch (m_menu_eff_proc)
        {
            case 0: MenuEff_GUI_CharaSel(); break;
            case 1: MenuEff_GUI_Main(); break;
        }
    }
    private void MenuEff_GUI_CharaSel()
    {
        // Lays out 10 character buttons two per row, which gives 5 rows. Labels come from column 0
        // of m_chara_s, so that table needs at least 10 rows.
        UseScrollView(0, GetOptionsRect(SCROLL_W, SCROLL_H), () => 
        {
            var data = SingletonMonoBehaviour<LoadDataManager>.Instance;
            int range = 10;
            bool back = false;
            // The outer loop has no increment, because i advances only in the inner loop. This
            // relies on UseHorizontalScope running its callback at once; otherwise i would never
            // change.
            for (int i = 0; i < range && false == back;)
            {
                UseHorizontalScope(null, () => 
                {
                    // Each row takes up to two entries. The check on back stops further buttons
                    // once one has been pressed in this pass.
                    for (int j = 0; j < 2 && i < range && false == back; ++j, ++i)
                    {
                        // The loop variable is copied so that each button's closure keeps its own
                        // index, not the final value of i.
                        int temp = i;
                        UseButton(data.m_chara_s[temp, 0], 32, GetOptionsRect(BTN_MAIN_W, 117f), () => 
                        {
                            // Setting back ends both loops for the rest of this pass, since the
                            // sub-step has just changed to the edit page.
                            back = true;
                            m_menu_eff_chara_index = temp;
                            m_menu_eff_proc = 1;
                        }, Util.eColorList.Gray);
                    }
                });
            }
        });
    }
    private void MenuEff_GUI_Main()
    {
    }

    /// <summary>
    /// Enters the talk-effect tool: sets m_other_proc to 7 and starts on the character list. Always
    /// returns true.
    /// </summary>
    private bool TalkEff_Initialize()
    {
        m_other_proc = 7;
        m_talk_eff_proc = 0;
        return true;
    }
    /// <summary>
    /// Same two-level back behaviour as the menu-effect tool. Step 1 returns to the list, and step
    /// 0 clears m_other_proc.
    /// </summary>
    private void TalkEff_BackProc()
    {
        switch (m_talk_eff_proc)
        {
            case 0:
                m_other_proc = 0;
                break;
            case 1:
                m_talk_eff_proc = 0;
                break;
        }
    }
    /// <summary>
    /// Picks the list or the edit page from m_talk_eff_proc; other values draw nothing.
    /// </summary>
    private void TalkEff_GUI()
    {
        switch (m_talk_eff_proc)
        {
            case 0: TalkEff_GUI_CharaSel(); break;
            case 1: TalkEff_GUI_Main(); break;
        }
    }
    private void TalkEff_GUI_CharaSel()
    {
        UseScrollView(0, GetOptionsRect(SCROLL_W, SCROLL_H), () =>
        {
            var data = SingletonMonoBehaviour<LoadDataManager>.Instance;
            // The number of buttons follows the first dimension of m_talk_f, so every row of that
            // table gets a button. Labels are read from m_talk_s with the same index, so m_talk_s
            // needs at least as many rows. For example, 5 rows lay out as 2, 2 and 1 buttons.
            int range = data.m_talk_f.GetLength(0);
            bool back = false;
            for (int i = 0; i < range && false == back;)
            {
                UseHorizontalScope(null, () =>
                {
                    for (int j = 0; j < 2 && i < range && false == back; ++j, ++i)
                    {
                        // The index is copied per iteration for the closure, as in the menu-effect
                        // list.
                        int temp = i;
                        UseButton(data.m_talk_s[temp, 0], 32, GetOptionsRect(BTN_MAIN_W, 117f), () =>
                        {
                            back = true;
                            m_talk_eff_chara_index = temp;
                            m_talk_eff_proc = 1;
                        }, Util.eColorList.Gray);
                    }
                });
            }
        });
    }
    private void TalkEff_GUI_Main()
    {
        // The selected row is read once, so all three sliders edit the same character.
        int id = m_talk_eff_chara_index;
        var data = SingletonMonoBehaviour<LoadDataManager>.Instance;
        UseScrollView(0, GetOptionsRect(SCROLL_W, SCROLL_H), () => 
        {
            UseHorizontalScope(null, ()=> 
            {
                // Each slider writes its value straight back into the shared table on every pass,
                // so changes apply at once and the callbacks are left empty. Column 0 is a scale
                // limited to 0.1–3.
                data.m_talk_f[id, 0] = UseSlider("スケール値：" + data.m_talk_f[id, 0], 32, data.m_talk_f[id, 0], 0.1f, 3f, BTN_MAIN_W * 2, BTN_MAIN_H, (_a) => { });
            });
            UseHorizontalScope(null, () =>
            {
                // Column 1 is an X offset limited to -300..300.
                data.m_talk_f[id, 1] = UseSlider("X座標補正：" + data.m_talk_f[id, 1], 32, data.m_talk_f[id, 1], -300f, 300, BTN_MAIN_W * 2, BTN_MAIN_H, (_a) => { });
            });
            UseHorizontalScope(null, () =>
            {
                // Column 2 is a Y offset with the same -300..300 limit.
                data.m_talk_f[id, 2] = UseSlider("Y座標補正：" + data.m_talk_f[id, 2], 32, data.m_talk_f[id, 2], -300f, 300, BTN_MAIN_W * 2, BTN_MAIN_H, (_a) => { });
            });
        });
    }
    
    /// <summary>
    /// Starts in DEBUG_PREPARE. The first Update copies this into GUIState, so the first OnGUI runs
    /// GUI_Init. GUI_Init has to run there because GUI.skin can only be read during OnGUI.
    /// </summary>
    void Awake()
    {
        TurnState = (int)eTurnCategory.DEBUG_PREPARE;
    }
    /// <summary>
    /// Hard-key navigation. m_hard_cursor indexes the selectable items. m_hard_count_list holds the
    /// indices that are valid targets, and m_hard_count holds how many items were drawn, both
    /// filled during drawing.
    /// </summary>
    void Update()
    {
        // GUI 遷移時にカーソルを快活状態にする
        if (GUIState != TurnState)
        {
            // A new screen puts the cursor on item 1. This frame's copy of TurnState into GUIState
            // comes right after this check.
            m_hard_cursor = 1;
        }
        GUIState = TurnState;

        // 通常状態で実施不能判定
        if ((int)eTurnCategory.GUI_DEACTIVE == GUIState) return;

        // Left moves to the previous entry in the list. If the cursor is not in the list, it
        // simply decrements. Example: list [0,3,5] with cursor 3 gives 0, while cursor 4 (not
        // listed) gives 3. The result is then clamped at 0.
        if (GamePadController.PUSH_LEFT())
        {
            int index = m_hard_count_list.IndexOf(m_hard_cursor);
            if (index > 0)
            {
                m_hard_cursor = m_hard_count_list[index - 1];
            }
            else
            {
                m_hard_cursor--;
            }
            if (m_hard_cursor < 0) { m_hard_cursor = 0; }
        }
        if (GamePadController.PUSH_UP())
        {
            // Up jumps back one row of FLAG_DRAW_MAX_COUNT items and clamps at 0. It does not snap
            // to a listed entry.
            m_hard_cursor -= FLAG_DRAW_MAX_COUNT;
            if (m_hard_cursor < 0) { m_hard_cursor = 0; }
        }
        // Right moves to the next listed entry, or increments when the cursor is last or unlisted.
        // It is then clamped to the item count and snapped to the last listed entry when the
        // result is not in the list. Example: list [0,3,5] and count 10 with cursor 5 gives 6,
        // which is unlisted, so the cursor becomes 5.
        if (GamePadController.PUSH_RIGHT())
        {
            int index = m_hard_count_list.IndexOf(m_hard_cursor);
            if (index >= 0 && index < m_hard_count_list.Count - 1)
            {
                m_hard_cursor = m_hard_count_list[index + 1];
            }
            else
            {
                m_hard_cursor++;
            }

            // With a count of 0, the clamp makes the cursor -1. That value is not found in the
            // list, so the last list entry is read.
            if (m_hard_count >= 0)
            {
                if (m_hard_cursor >= m_hard_count) { m_hard_cursor = m_hard_count - 1; }
                index = m_hard_count_list.IndexOf(m_hard_cursor);
                if (index == -1)
                {
                    m_hard_cursor = m_hard_count_list[m_hard_count_list.Count - 1];
                }
            }
        }
        if (GamePadController.PUSH_DOWN())
        {
            // Down jumps forward one row, then uses the same clamp and snap to the last listed
            // entry as Right.
            m_hard_cursor += FLAG_DRAW_MAX_COUNT;
            if (m_hard_count >= 0)
            {
                if (m_hard_cursor >= m_hard_count) { m_hard_cursor = m_hard_count - 1; }
                int index = m_hard_count_list.IndexOf(m_hard_cursor);
                if (index == -1)
                {
                    m_hard_cursor = m_hard_count_list[m_hard_count_list.Count - 1];
                }
            }
        }

        // A single press of circle sets the push flag. Holding circle sets the repeat flag. Both
        // flags are only set here; nothing in this method clears them.
        if (GamePadController.PUSH_CIRCLE_ONE())
        {
            m_hard_push_flag = true;
        }
        if (GamePadController.PUSH_CIRCLE())
        {
            m_hard_repaet_flag = true;
        }
        // Cross acts as a press only when the cursor is already on item 0. Otherwise it just moves
        // the cursor to item 0.
        if (GamePadController.PUSH_CROSS_ONE()) 
        {
            if(m_hard_cursor == 0) { m_hard_push_flag = true; }
            m_hard_cursor = 0;
        }
        // L1 and R1 set a left/right step of -1 or +1. L2, R2 or the right stick held up or down
        // set a scroll direction.
        if (GamePadController.PUSH_L1_ONE()) { m_hard_lr_flag = -1; }
        if (GamePadController.PUSH_R1_ONE()) { m_hard_lr_flag = 1; }
        if (GamePadController.PRESS_L2() || GamePadController.PRESS_StickR_UP()) { m_hard_sc_flag = -1; }
        if (GamePadController.PRESS_R2() || GamePadController.PRESS_StickR_DOWN()) { m_hard_sc_flag = 1; }

        // A queued button action runs at most once: any exception is swallowed, and the field is
        // cleared either way.
        if (null != m_hard_action)
        {
            try
            {
                m_hard_action();
            }
            catch { }
            m_hard_action = null;
        }
        // A queued slider callback receives the stored slider value, then is cleared in the same
        // way.
        if (null != m_hard_slider)
        {
            try
            {
                m_hard_slider(m_hard_slider_val);
            }
            catch { }
            m_hard_slider = null;
        }
    }
    /// <summary>
    /// Unity calls OnGUI more than once per frame, once for each GUI event such as layout and
    /// repaint. Resetting the counters here stops entries from piling up across those passes.
    /// </summary>
    void OnGUI()
    {
        // ２重描画除去
        m_hard_count = 0;
        // While the menu is closed, the list from the last active screen is kept. On open screens
        // it is rebuilt on every pass.
        if ((int)eTurnCategory.GUI_DEACTIVE != GUIState) 
        {
            m_hard_count_list.Clear();
        }

        try
        {
            Rect_Draw();
        }
        catch { }

        // The overlay of info labels is drawn in every state, before the current screen.
        GUI_Label_Show();
        // Each tool screen is wrapped so that an exception only cuts that screen short for this
        // pass. GUI_Init, GUI_DebugOff and GUI_DebugOn run unguarded.
        switch (GUIState)
        {
            case (int)eTurnCategory.DEBUG_PREPARE: GUI_Init(); break;
            case (int)eTurnCategory.GUI_DEACTIVE: GUI_DebugOff(); break;
            case (int)eTurnCategory.DEBUG_ON: GUI_DebugOn(); break;
            case (int)eTurnCategory.DEBUG_RECT: { try { DebugRect_GUI(); } catch { } break; }
            case TURN_DEBUG_VIEW: { try { DebugView_GUI(); } catch { } break; }
            case (int)eTurnCategory.DEBUG_CHARAMOVE: { try { GUI_DebugCharaMove(); } catch { } break; }
            case (int)eTurnCategory.DEBUG_AUDIO: { try { DebugAudio_GUI(); } catch { } break; }
            case (int)eTurnCategory.DEBUG_MAP: { try { Map_GUI(); } catch { } break; }
            case (int)eTurnCategory.DEBUG_BUFF: { try { DebugBuff_GUI(); } catch { } break; }
            case (int)eTurnCategory.DEBUG_BUFF_SET: { try { DebugBuffSet_GUI(); } catch { } break; }
            case (int)eTurnCategory.DEBUG_BATTLE: { try { DebugBattle_GUI(); } catch { } break; }
            case (int)eTurnCategory.DEBUG_SKILL: { try { DebugSkill_GUI(); } catch { } break; }
            case (int)eTurnCategory.DEBUG_STATUS_ADD: { try { DebugStatus_GUI(); } catch { } break; }
            case (int)eTurnCategory.DEBUG_PASSIVE: { try { DebugPassive_GUI(); } catch { } break; }
            case (int)eTurnCategory.DEBUG_ELEMENT: { try { DebugElement_GUI(); } catch { } break; }
            case (int)eTurnCategory.DEBUG_TRIBE: { try { DebugTribe_GUI(); } catch { } break; }
            case TURN_DEBUG_FLAG: { try { DebugFlag_GUI(); } catch { } break; }
            case TURN_DEBUG_ITEM: { try { DebugItem_GUI(); } catch { } break; }
            case (int)eTurnCategory.DEBUG_CHARACTER: { try { DebugChara_GUI(); } catch { } break; }
            case TURN_DEBUG_SAVE: { try { DebugSave_GUI(); } catch { } break; }
            case TURN_DEBUG_FIELD: { try { DebugField_GUI(); } catch { } break; }
            case TURN_DEBUG_ENCOUNT: { try { Encount_GUI(); } catch { } break; }
            case TURN_DEBUG_PARTY: { try { DebugParty_GUI(); } catch { } break; }
            case TURN_DEBUG_OTHER: { try { DebugOther_GUI(); } catch { } break; }
            case TURN_DEBUG_QUEST: { try { Quest_GUI(); } catch { } break; }
            case (int)eTurnCategory.DEBUG_HARDKEY: { try { Hardkey_GUI(); } catch { } break; }
        };
    }

    private void GUI_Init()
    {
        // Runs once. It moves straight to the closed state, so the styles are not rebuilt on later
        // passes.
        TurnState = (int)eTurnCategory.GUI_DEACTIVE;
        // Scale factors against a 1920x1080 reference. For example, a 1280x720 screen gives about
        // 0.667 on both axes.
        ShowRateW = UnityEngine.Screen.width / 1920f;
        ShowRateH = UnityEngine.Screen.height / 1080f;
        FontColor = new GUIStyleState();
        FontColor.textColor = new Color(0.9f, 0.9f, 0.9f);
        CursorStyle = new GUIStyle(GUI.skin.button);
        ButtonBaseStyle = new GUIStyle(GUI.skin.button);
        AreaBaseStyle = new GUIStyle(GUI.skin.box);
        LabelBaseStyle = new GUIStyle();
        LabelBaseStyle.normal = FontColor;
        LabelBaseStyle.fontSize = 28;
        SliderBaseStyle = new GUIStyle(GUI.skin.horizontalSlider);
        SliderThumbStyle = new GUIStyle(GUI.skin.horizontalSliderThumb);
        SliderFontStyle = new GUIStyle();
        SliderFontStyle.normal = FontColor;
        ScrollHorizontalStyle = new GUIStyle(GUI.skin.horizontalScrollbar);
        ScrollVerticalStyle = new GUIStyle(GUI.skin.verticalScrollbar);

        // memory
        for (int i = 0; i < 2; ++i) { exInt[i] = 0; }
        // Clears the shared scratch memory: 2 counters, 16 switch flags and 1 position.
        for (int i = 0; i < 16; ++i) { exBool[i] = false; }
        for (int i = 0; i < 1; ++i) { exPos[i] = Vector2.zero; }

        // style
        Color color;
        // Builds two 1x1 textures per colour in the colour enum, one row per enum value. Column 0
        // holds the base colour and column 1 the colour divided by 1.5. For example, a channel of
        // 0.6 becomes 0.4. Alpha is then fixed at 0.8 in both columns.
        int length = Util.GetEnumLength<Util.eColorList>();
        m_util_texs = new Texture2D[length, 2];
        for (int i = 0; i < length; i++)
        {
            for (int j = 0; j < 2; j++)
            {
                m_util_texs[i, j] = new Texture2D(1, 1);
                color = ((Util.eColorList)i).GetColor();
                color /= (j == 0 ? 1f : 1.5f);
                color.a = 0.8f;
                m_util_texs[i, j].SetPixel(0, 0, color);
                m_util_texs[i, j].Apply();
            }
        }
        {
            m_button_use_tex_color = Util.eColorList.Gray;
            int i = (int)m_button_use_tex_color;
            // Buttons use the base texture normally and the darker one when hovered or pressed.
            ButtonBaseStyle.normal.background = m_util_texs[i, 0];
            ButtonBaseStyle.active.background = m_util_texs[i, 1];
            ButtonBaseStyle.hover.background = m_util_texs[i, 1];
        }
        {
            // Sliders take enum entry 1 with the same normal/darker split.
            int i = 1;
            SliderBaseStyle.normal.background = m_util_texs[i, 0];
            SliderBaseStyle.active.background = m_util_texs[i, 1];
            SliderBaseStyle.hover.background = m_util_texs[i, 1];
        }
        {
            // The cursor style takes enum entry 10 in the same way.
            int i = 10;
            CursorStyle.normal.background = m_util_texs[i, 0];
            CursorStyle.active.background = m_util_texs[i, 1];
            CursorStyle.hover.background = m_util_texs[i, 1];
        }
    }

    private void GUI_DebugOff()
    {
        // Small launcher shown while the menu is closed. Holding R1 and square together opens the
        // menu without clicking the button.
        UseArea(400f, 10f, BTN_MIN_W, BTN_MIN_H * 5, false, () =>
        {
            if (GamePadController.PRESS_R1() && GamePadController.PRESS_SQUARE())
            {
                RequestDebugON();
            }
            UseButton("デバッグ", 32, GetOptionsRect(BTN_MIN_W, BTN_MIN_H), () =>
            {
                RequestDebugON();
            }, Util.eColorList.Gray, TextAnchor.MiddleCenter, m_btn_show_cancel);
            UseSpace(BTN_MIN_W, BTN_MIN_H);
            // Accumulates Time.deltaTime each time this area is drawn.
            m_skip_repeat_time += Time.deltaTime;
        });
    }

    /// <summary>
    /// Opens the main menu and turns off the UIManager event system, so the game's own UI stops
    /// taking input while the debug menu is up.
    /// </summary>
    private void RequestDebugON()
    {
        TurnState = (int)eTurnCategory.DEBUG_ON;
        UIManager.Instance.SetEventSystemEnable(false);
    }

    /// <summary>
    /// Main menu: a close button in the top-right corner plus a scrolling grid of tool buttons, two
    /// per row.
    /// </summary>
    private void GUI_DebugOn()
    {
        UseArea(10f, 10f, FRAME_MAIN_W, 1060f, true, () =>
        {
            UseArea(FRAME_MAIN_W - BTN_MIN_W, 0f, BTN_MIN_W, BTN_MIN_H, false, () =>
            {
                UseButton("閉じる", 32, GetOptionsRect(BTN_MIN_W, BTN_MIN_H), () =>
                {
                    // Closing returns to the launcher state and turns the game's UI event system
                    // back on, undoing RequestDebugON.
                    TurnState = (int)eTurnCategory.GUI_DEACTIVE;
                    UIManager.Instance.SetEventSystemEnable(true);
                }, Util.eColorList.Gray);
            });
            UseArea(10f, 10f, SCROLL_W, SCROLL_H, true, () =>
            {
                UseScrollView(0, GetOptionsRect(SCROLL_W, SCROLL_H), () =>
                {
                    UseHorizontalScope(null, () =>
                    {
                        UseButton("データ表示", BTN_MAIN_FONT, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
                        {
                            // Each tool button runs its init first and switches screen only on
                            // success. A failed init leaves the main menu showing.
                            if (DebugView_Init()) { TurnState = TURN_DEBUG_VIEW; }
                        }, Util.eColorList.Gray);
                        UseButton("フラグ管理", BTN_MAIN_FONT, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
                        {
                            if (DebugFlag_Init()) { TurnState = TURN_DEBUG_FLAG; }
                        }, Util.eColorList.Gray);
                    });
                    UseHorizontalScope(null, () =>
                    {
                        UseButton("Audio デバッグ", BTN_MAIN_FONT, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
                        {
                            if (DebugAudio_Init()) { TurnState = (int)eTurnCategory.DEBUG_AUDIO; }
                        }, Util.eColorList.Gray);
                        UseButton("セーブデバッグ", BTN_MAIN_FONT, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
                        {
                            if (DebugSave_Init()) { TurnState = TURN_DEBUG_SAVE; }
                        }, Util.eColorList.Gray);
                    });
                    UseHorizontalScope(null, () =>
                    {
                        UseButton("キャラクターデバッグ", BTN_MAIN_FONT, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
                        {
                            if (DebugChara_Init()) { TurnState = (int)eTurnCategory.DEBUG_CHARACTER; }
                        }, Util.eColorList.Gray);
                        UseButton("パーティーデバッグ", BTN_MAIN_FONT, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
                        {
                            if (DebugParty_Init()) { TurnState = TURN_DEBUG_PARTY; }
                        }, Util.eColorList.Gray);
                    });
                    UseHorizontalScope(null, () =>
                    {
                        UseButton("アイテムデバッグ", BTN_MAIN_FONT, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
                        {
                            if (DebugItem_Init()) { TurnState = TURN_DEBUG_ITEM; }
                        }, Util.eColorList.Gray);
                        UseButton("その他のデータ", BTN_MAIN_FONT, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
                        {
                            if (DebugOther_Init()) { TurnState = TURN_DEBUG_OTHER; }
                        }, Util.eColorList.Gray);
                    });
                    UseHorizontalScope(null, () =>
                    {
                        UseButton("フィールドデバッグ", BTN_MAIN_FONT, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
                        {
                            if (DebugField_Init()) { TurnState = TURN_DEBUG_FIELD; }
                        }, Util.eColorList.Gray);
                        UseButton("エンカウント デバッグ", BTN_MAIN_FONT, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
                        {
                            if (Encount_Initialize()) { TurnState = TURN_DEBUG_ENCOUNT; }
                        }, Util.eColorList.Gray);
                    });
                    UseHorizontalScope(null, () =>
                    {
                        UseButton("戦闘デバッグ", BTN_MAIN_FONT, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
                        {
                            if (DebugBattle_Init()) { TurnState = (int)eTurnCategory.DEBUG_BATTLE; }
                        }, Util.eColorList.Gray);
                        UseButton("状態効果デバッグ", BTN_MAIN_FONT, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
                        {
                            if (DebugBuff_Init()) { TurnState = (int)eTurnCategory.DEBUG_BUFF; }
                        }, Util.eColorList.Gray);
                    });
                    UseHorizontalScope(null, () =>
                    {
                        UseButton("矩形・衝突デバッグ", BTN_MAIN_FONT, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
                        {
                            if (DebugRect_Initialize()) { TurnState = (int)eTurnCategory.DEBUG_RECT; }
                        }, Util.eColorList.Gray);
                        UseButton("プレイヤー移動設定", BTN_MAIN_FONT, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
                        {
                            if (DebugCharaMove_Init()) { TurnState = (int)eTurnCategory.DEBUG_CHARAMOVE; }
                        }, Util.eColorList.Gray);
                    });
                    UseHorizontalScope(null, () =>
                    {
                        UseButton("クエスト・実績 デバッグ", BTN_MAIN_FONT, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
                        {
                            if (Quest_Initialize()) { TurnState = TURN_DEBUG_QUEST; }
                        }, Util.eColorList.Gray);
                        UseButton("ハードキー デバッグ", BTN_MAIN_FONT, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
                        {
                            if (Hardkey_Initialize()) { TurnState = (int)eTurnCategory.DEBUG_HARDKEY; }
                        }, Util.eColorList.Gray);
                    });
                });
            });
        });
    }
    /// <summary>
    /// The red button with the on label is shown while exBool[_bool_index] is true. A press
    /// switches the flag and runs the action of the other side.
    /// </summary>
    private void GUI_Button_Switch(int _bool_index, string _on_mes, System.Action _on_method, string _off_mes, System.Action _off_method)
    {
        // on:off
        if (false == exBool[_bool_index])
        {
            UseButton(_off_mes, BTN_MAIN_FONT, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
            {
                exBool[_bool_index] = true;
                _on_method();
            }, Util.eColorList.Gray);
        }
        else
        {
            UseButton(_on_mes, BTN_MAIN_FONT, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
            {
                exBool[_bool_index] = false;
                _off_method();
            }, Util.eColorList.Red);
        }
    }
    /// <summary>
    /// Draws the info label panel only while the label counter is positive.
    /// </summary>
    private void GUI_Label_Show()
    {
        // label
        if (exInt[0] <= 0)
        {
            return;
        }
        float w = 560f;
        // The panel grows 33.6 units per active label. For example, 3 labels give 100.8. It is
        // aligned to the right edge of the main frame.
        float h = 33.6f * exInt[0];
        UseArea(FRAME_MAIN_W + 10f - w, 10f, w, h, true, () =>
        {
            DebugView_FpsShow();
            DebugView_MemoryShow();
            DebugView_MapData();
            DebugView_KeyShow();
        });
    }
    /// <summary>
    /// Adjusts the label counter by one, and exInt[1] by (_size + 1) * 28. For example, _size 2
    /// moves exInt[1] by 84. Pairs of add and remove calls must match, or the panel height drifts.
    /// </summary>
    private void SetLabelData(bool _add, int _size)
    {
        _size += 1;
        _size *= 28;
        if (_add)
        {
            exInt[0] += 1;
            exInt[1] += _size;
        }
        else
        {
            exInt[0] -= 1;
            exInt[1] -= _size;
        }
    }


    /// <summary>
    /// Resolves the character manager, the main player and its move component, returning false at
    /// the first one missing. It then seeds the switch flags from current settings so each toggle
    /// opens showing the live state.
    /// </summary>
    private bool DebugCharaMove_Init()
    {
        CharaCtrl = SingletonMonoBehaviour<CharacterManager>.Instance;
        if (null == CharaCtrl) return false;
        MainPlayer = CharaCtrl.MainPlayer_GetCtrl();
        if (null == MainPlayer) return false;
        MainPlayerMove = MainPlayer.gameObject.GetComponent<CharacterMoveCustom>();
        if (null == MainPlayerMove) return false;
        SaveDataManager save = SingletonMonoBehaviour<SaveDataManager>.Instance;

        // Flags 7 to 12 map to: eight-direction movement, collision, acceleration, braking, pad
        // input and touch-press mode.
        exBool[7] = CharaCtrl.GetSelfData().IsMoveDirectionEight;
        exBool[8] = MainPlayer.GetIsCollision();
        exBool[9] = MainPlayerMove.IsAxel;
        exBool[10] = MainPlayerMove.IsBrake;
        exBool[11] = save.Sys_CheckInputKind((int)Util.eInputType.Pad);
        exBool[12] = save.Sys_CheckTouchKind((int)Util.eTouchType.Press);
        return true;
    }
    /// <summary>
    /// Character movement settings screen. Every control edits the live player or save settings
    /// directly.
    /// </summary>
    private void GUI_DebugCharaMove()
    {
        UseArea(10f, 10f, FRAME_MAIN_W, 1060f, true, () =>
        {
            bool back = false;
            UseArea(FRAME_MAIN_W - BTN_MIN_W, 0f, BTN_MIN_W, BTN_MIN_H, false, () =>
            {
                UseButton("戻る", 32, GetOptionsRect(BTN_MIN_W, BTN_MIN_H), () =>
                {
                    // After back is pressed the rest of the screen is skipped for this pass,
                    // because the state has already changed.
                    back = true;
                    TurnState = (int)eTurnCategory.DEBUG_ON;
                }, Util.eColorList.Gray);
            });
            if (back) return;
            UseArea(10f, 10f, SCROLL_W, SCROLL_H, true, () =>
            {
                var save = SingletonMonoBehaviour<SaveDataManager>.Instance;
                UseScrollView(0, GetOptionsRect(SCROLL_W, SCROLL_H), () =>
                {
                    UseHorizontalScope(null, () =>
                    {
                    });
                    UseHorizontalScope(null, () =>
                    {
                        // Switching between pad and touch input reinitialises the PadController
                        // found in the scene. It also zeroes the move direction and stops target
                        // movement, so the player does not keep moving on the old input.
                        GUI_Button_Switch(11, "Pad 移動", () =>
                        {
                            save.Sys_SetInputKind((int)Util.eInputType.Pad);
                            GameObject.FindObjectOfType<PadController>().Initialize();
                            CharaCtrl.SetMainPlayerMoveDirection(Vector2.zero);
                            CharaCtrl.StopMainPlayerTargetMoving();
                        }, "Touch 移動", () =>
                        {
                            save.Sys_SetInputKind((int)Util.eInputType.Touch);
                            GameObject.FindObjectOfType<PadController>().Initialize();
                            CharaCtrl.SetMainPlayerMoveDirection(Vector2.zero);
                            CharaCtrl.StopMainPlayerTargetMoving();
                        });
                        GUI_Button_Switch(12, "Touch移動：押しっぱなし", () =>
                        {
                            save.Sys_SetTouchKind((int)Util.eTouchType.Press);
                        }, "Touch移動：クリック", () =>
                        {
                            save.Sys_SetTouchKind((int)Util.eTouchType.Click);
                        });
                    });
                    UseHorizontalScope(null, () =>
                    {
                        GUI_Button_Switch(7, "８方向移動", () =>
                        {
                            CharaCtrl.GetSelfData().IsMoveDirectionEight = true;
                        }, "３６０度移動", () =>
                        {
                            CharaCtrl.GetSelfData().IsMoveDirectionEight = false;
                        });
                        GUI_Button_Switch(8, "衝突判定 有効", () =>
                        {
                            MainPlayer.SetIsCollision(true);
                        }, "衝突判定 無効", () =>
                        {
                            MainPlayer.SetIsCollision(false);
                        });
                    });
                    UseHorizontalScope(null, () =>
                    {
                        // The minimum speed slider is capped by the current maximum, and the
                        // maximum slider starts at the current minimum. This keeps min ≤ max
                        // within the 0.5–3 range.
                        MainPlayerMove.SpeedMin = UseSlider("移動速度 最小値：" + MainPlayerMove.SpeedMin, 32, MainPlayerMove.SpeedMin, 0.5f, MainPlayerMove.SpeedMax, BTN_MAIN_W, BTN_MAIN_H, (_a) => { });
                        MainPlayerMove.SpeedMax = UseSlider("移動速度 最大値：" + MainPlayerMove.SpeedMax, 32, MainPlayerMove.SpeedMax, MainPlayerMove.SpeedMin, 3f, BTN_MAIN_W, BTN_MAIN_H, (_a) => { });
                    });
                    UseHorizontalScope(null, () =>
                    {
                        CharaCtrl.GetSelfData().DashSpeedRate = UseSlider("ダッシュ補正値：" + CharaCtrl.GetSelfData().DashSpeedRate, 32, CharaCtrl.GetSelfData().DashSpeedRate, 1f, 3f, BTN_MAIN_W, BTN_MAIN_H, (_a) => { });
                    });
                    UseHorizontalScope(null, () =>
                    {
                        // Acceleration stays above 1 (1.01–3) and braking below 1 (0–0.99).
                        MainPlayerMove.AxelRate = UseSlider("加速値：" + MainPlayerMove.AxelRate, 32, MainPlayerMove.AxelRate, 1.01f, 3f, BTN_MAIN_W, BTN_MAIN_H, (_a) => { });
                        MainPlayerMove.BrakeRate = UseSlider("減速値：" + MainPlayerMove.BrakeRate, 32, MainPlayerMove.BrakeRate, 0f, 0.99f, BTN_MAIN_W, BTN_MAIN_H, (_a) => { });
                    });
                    UseHorizontalScope(null, () =>
                    {
                        GUI_Button_Switch(9, "加速処理 有効", () =>
                        {
                            MainPlayerMove.IsAxel = true;
                        }, "加速処理 無効", () =>
                        {
                            MainPlayerMove.IsAxel = false;
                        });
                        GUI_Button_Switch(10, "減速処理 有効", () =>
                        {
                            MainPlayerMove.IsBrake = true;
                        }, "減速処理 無効", () =>
                        {
                            MainPlayerMove.IsBrake = false;
                        });
                    });
                    UseHorizontalScope(null, () =>
                    {
                        // Animation speeds are stored as integers, so the float from the slider is
                        // truncated. For example, 5.7 becomes 5.
                        CharaCtrl.GetSelfData().NormalAnimSpeed = (int)UseSlider("通常時のアニメーション速度：" + CharaCtrl.GetSelfData().NormalAnimSpeed, 32, CharaCtrl.GetSelfData().NormalAnimSpeed, 1f, 20f, BTN_MAIN_W, BTN_MAIN_H, (_a) => { });
                        CharaCtrl.GetSelfData().DashAnimSpeed = (int)UseSlider("ダッシュ時のアニメーション速度：" + CharaCtrl.GetSelfData().DashAnimSpeed, 32, CharaCtrl.GetSelfData().DashAnimSpeed, 1f, 20f, BTN_MAIN_W, BTN_MAIN_H, (_a) => { });
                    });
                });
            });
        });
    }

}
