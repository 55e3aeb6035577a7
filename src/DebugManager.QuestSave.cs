/*
 * Debug pages for the debug manager's immediate-mode GUI: a quest flag editor, collision rectangle
 * toggles, save/load/delete tools for save slots, on-screen info toggles, and effect playback with
 * tuning. Each page has an init method that returns a bool and a GUI method that redraws every GUI
 * pass. Each GUI method draws a "戻る" button at x 1700 in its own area, sets a local back flag in
 * the click handler, and skips the rest of the page for that pass. Sub-pages are chosen by
 * m_quest_proc and m_save_proc. Flags set here, such as m_rect_*, m_view_* and the effect scale
 * fields, are read by Rect_Draw, DebugView_FpsShow and the effect play methods.
 */
using UnityEngine;
using CreativeSpore.RpgMapEditor;
using UnityEngine.AddressableAssets;

/// <summary>
/// デバッグ管理クラス
/// </summary>
public partial class DebugManager : MonoBehaviour
{
    ////////////////////////////////////////////////////////////////////////////
    // デバッグクエスト
    private bool Quest_Initialize()
    {
        // Reopening the quest page always starts from the four-button category menu.
        m_quest_proc = 0;
        return true;
    }
    private void Quest_GUI()
    {
        UseArea(10f,10f,FRAME_MAIN_W,1060f,true,() =>
        {
            bool back = false;
            UseArea(1700,0,BTN_MIN_W,BTN_MIN_H,false,() =>
            {
                UseButton("戻る",32,GetOptionsRect(BTN_MIN_W,BTN_MIN_H),() =>
                {
                    back = true;
                    // At proc 0 the back button leaves the page by setting TurnState to 2. At proc
                    // 1 it returns to the category menu; m_quest_quest_kind keeps its value until
                    // another category is picked.
                    switch(m_quest_proc)
                    {
                    case 0: TurnState = 2; break;
                    case 1: m_quest_proc = 0; break;
                    }
                },Util.eColorList.Gray);
            });

            // On the pass where back is clicked, the body is not drawn, so nothing is drawn for
            // the proc value that was just changed.
            if(back){ return; }

            // proc 0 is the category menu and proc 1 is the per-quest grid; any other value draws
            // only the back button.
            switch(m_quest_proc)
            {
            case 0: Quest_Top_GUI(); break;
            case 1: Quest_Quest_GUI(); break;
            }
        });
    }
    private void Quest_Top_GUI()
    {
        UseArea(10.0f,10.0f,SCROLL_W,SCROLL_H,true,() =>
        {
            UseScrollView(0,GetOptionsRect(SCROLL_W, SCROLL_H),() =>
            {
                UseHorizontalScope(null,() =>      // 次から横並び
                {
                    // All four buttons open the same grid page. m_quest_quest_kind 0 to 3 chooses
                    // the release, clear, reward or check column in Quest_Quest_GUI.
                    UseButton("クエスト解放状況",32,GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H),() =>
                    {
                        m_quest_proc = 1;
                        m_quest_quest_kind = 0;

                    },Util.eColorList.Gray);

                    UseButton("クエスト達成状況",32,GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H),() =>
                    {
                        m_quest_proc = 1;
                        m_quest_quest_kind = 1;

                    },Util.eColorList.Gray);
                });

                UseHorizontalScope(null,() =>      // 次から横並び
                {
                    UseButton("クエスト報酬状況",32,GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H),() =>
                    {
                        m_quest_proc = 1;
                        m_quest_quest_kind = 2;

                    },Util.eColorList.Gray);

                    UseButton("クエスト新規判定",32,GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H),() =>
                    {
                        m_quest_proc = 1;
                        m_quest_quest_kind = 3;

                    },Util.eColorList.Gray);
                });
            });
        });
    }

    private void Quest_Quest_GUI()
    {
        UseArea(10.0f,10.0f,SCROLL_W,SCROLL_H,true,() =>
        {
            UseScrollView(0,GetOptionsRect(SCROLL_W, SCROLL_H),() =>
            {
                // m_quest_by is indexed [quest, column], so the first dimension's length is the
                // number of quests listed.
                SaveDataManager save = SingletonMonoBehaviour<SaveDataManager>.Instance;
                int length = save.m_quest_by.GetLength(0);

                int kind = 0;
                // If m_quest_quest_kind is outside 0 to 3, kind stays 0 and the grid shows column
                // 0.
                switch(m_quest_quest_kind)
                {
                case 0: kind = (int)SaveDataManager.EQuest.QuestRelease; break;
                case 1: kind = (int)SaveDataManager.EQuest.QuestClear; break;
                case 2: kind = (int)SaveDataManager.EQuest.QuestReward; break;
                case 3: kind = (int)SaveDataManager.EQuest.QuestCheck; break;
                }

                bool back = false;
                // Starts at -2 so the first two buttons are the bulk "all on" (-2) and "all off"
                // (-1) entries. Each outer pass draws one row, and i moves only inside the row's
                // action. For length 25 the rows are [-2,-1], [0..9], [10..19] and [20..24]. For
                // length 0 only the two bulk buttons appear.
                for(int i=-2; i<length; )
                {
                    // A click sets back, which stops drawing the remaining rows on that pass;
                    // return leaves the scroll-view action.
                    if(back){ return; }

                    UseHorizontalScope(null,() =>      // 次から横並び
                    {
                        for(int j=0; j<10 && i<length; j++)
                        {
                            // Same stop inside a row; returning here ends the row, and the outer
                            // check above then ends the grid.
                            if(back){ return; }

                            string text;
                            Util.eColorList color;
                            if(i == -2)
                            {
                                text = "全て有効";
                                color = Util.eColorList.Red;
                            }
                            else if(i == -1)
                            {
                                text = "全部無効";
                                color = Util.eColorList.Gray;
                            }
                            else
                            {
                                text = i.ToString();
                                // A quest button is red when its cell equals EQuestStatus.Clear
                                // and gray otherwise.
                                if(save.m_quest_by[i, kind] == (int)SaveDataManager.EQuestStatus.Clear){ color = Util.eColorList.Red; }
                                else{ color = Util.eColorList.Gray; }
                            }

                            // The handler runs later than this loop, and i keeps changing. Without
                            // this copy every button would see the final value of i.
                            int temp = i;
                            UseButton(text,32,GetOptionsRect(BTN_MAIN_W * 0.2f, 91.0f),() =>
                            {
                                back = true;
                                // The bulk buttons walk every quest: -2 turns each one on and -1
                                // turns each one off. Columns 0 to 2 go through the
                                // SaveDataManager setters. Column 3 has no setter here, so the
                                // byte is written directly as 1 or 0.
                                if(temp < 0)
                                {
                                    for(int a=0; a<length; a++)
                                    {
                                        switch(m_quest_quest_kind)
                                        {
                                        case 0: save.Quest_SetReleaseActive(a, temp == -2); break;
                                        case 1: save.Quest_SetClearActive(a, temp == -2); break;
                                        case 2: save.Quest_SetRewardActive(a, temp == -2);  break;
                                        case 3: save.m_quest_by[a, kind] = (temp == -2)? (byte)1 : (byte)0; break;
                                        }
                                    }
                                }
                                else if(save.m_quest_by[temp, kind] == (int)SaveDataManager.EQuestStatus.Clear)
                                {
                                    // A single quest button toggles that quest: a Clear cell is
                                    // turned off, and any other value is turned on.
                                    switch(m_quest_quest_kind)
                                    {
                                    case 0: save.Quest_SetReleaseActive(temp, false); break;
                                    case 1: save.Quest_SetClearActive(temp, false); break;
                                    case 2: save.Quest_SetRewardActive(temp, false);  break;
                                    // The check column is written with Non here and with Clear
                                    // below, not through a setter.
                                    case 3: save.m_quest_by[temp, kind] = (byte)SaveDataManager.EQuestStatus.Non; break;
                                    }
                                }
                                else
                                {
                                    switch(m_quest_quest_kind)
                                    {
                                    case 0: save.Quest_SetReleaseActive(temp, true); break;
                                    case 1: save.Quest_SetClearActive(temp, true); break;
                                    case 2: save.Quest_SetRewardActive(temp, true);  break;
                                    case 3: save.m_quest_by[temp, kind] = (byte)SaveDataManager.EQuestStatus.Clear; break;
                                    }
                                }
                            },color);

                            // Breaking right after -1 ends the first row, so quest buttons start
                            // on a new row. i is incremented before the break so that row begins
                            // at 0.
                            if(i == -1){ i++; break; }
                            else{ i++; }
                        }
                    });
                }
            });
        });
    }
    ////////////////////////////////////////////////////////////////////////////
    // デバッグ矩形表示
    private bool DebugRect_Initialize()
    {
        // Returns false when the scene has no AutoTileMap to draw collisions from.
        TileMap = GameObject.FindObjectOfType<AutoTileMap>();
        if(TileMap == null){ return false; }
        return true;
    }
    private void DebugRect_GUI()
    {
        UseArea(10f,10f,FRAME_MAIN_W,1060f,true,() =>
        {
            bool back = false;
            UseArea(1700,0,BTN_MIN_W,BTN_MIN_H,false,() =>
            {
                UseButton("戻る",32,GetOptionsRect(BTN_MIN_W,BTN_MIN_H),() =>
                {
                    back = true; TurnState = 2;
                    // TileMap is kept on exit only if map rectangles stay on, because Rect_Draw
                    // uses it only for m_rect_map. Rect_Draw also skips a null TileMap.
                    if(!m_rect_map){ TileMap = null; }
                },Util.eColorList.Gray);
            });

            if(back){ return; }

            UseArea(10.0f,10.0f,SCROLL_W,SCROLL_H,true,() =>
            {
                UseScrollView(0,GetOptionsRect(SCROLL_W, SCROLL_H),() =>
                {
                    {
                        // text and color are shared by all the buttons below. Each pair is
                        // assigned right before its button, so each button shows its own flag.
                        string text; Util.eColorList color;
                        UseHorizontalScope(null,() =>      // 次から横並び
                        {
                            text = (m_rect_map)? "マップ 矩形ON" : "マップ 矩形OFF";
                            color = (m_rect_map)? Util.eColorList.Red : Util.eColorList.Gray;
                            UseButton(text,32,GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H),() =>
                            {
                                bool temp = true;
                                // XOR with true flips the flag. The new label and color appear on
                                // the next GUI pass.
                                m_rect_map ^= temp;
                            },color);

                            text = (m_rect_player)? "プレイヤー 矩形ON" : "プレイヤー 矩形OFF";
                            color = (m_rect_player)? Util.eColorList.Red : Util.eColorList.Gray;
                            UseButton(text,32,GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H),() =>
                            {
                                bool temp = true;
                                m_rect_player ^= temp;
                            },color);
                        });

                        UseHorizontalScope(null,() =>      // 次から横並び
                        {
                            text = (m_rect_warp)? "ワープ 矩形ON" : "ワープ 矩形OFF";
                            color = (m_rect_warp)? Util.eColorList.Red : Util.eColorList.Gray;
                            UseButton(text,32,GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H),() =>
                            {
                                bool temp = true;
                                m_rect_warp ^= temp;
                            },color);
                        });

                        UseHorizontalScope(null,() =>      // 次から横並び
                        {
                            text = (m_rect_event)? "イベント 矩形ON" : "イベント 矩形OFF";
                            color = (m_rect_event)? Util.eColorList.Red : Util.eColorList.Gray;
                            UseButton(text,32,GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H),() =>
                            {
                                bool temp = true;
                                m_rect_event ^= temp;
                            },color);
                        });
                    }
                });
            });
        });
    }
    // 矩形を表示
    private void Rect_Draw()
    {
        // Draws each enabled overlay in its own color: map collisions red, player gray, warps sky
        // blue and events orange. The character manager is fetched even when no character overlay
        // is on.
        CharacterManager chara = SingletonMonoBehaviour<CharacterManager>.Instance;
        if(m_rect_map && TileMap != null)
        {
            // TileMap can be null after leaving the rect page with map rectangles off, so the map
            // overlay also needs a non-null TileMap.
            TileMap.DebugDrawCollisions(GetTextureAtColor(Util.eColorList.Red));
        }
        if(m_rect_player)
        {
            chara.DebugDrawRect(eCharacterKind.Main, GetTextureAtColor(Util.eColorList.Gray));
        }
        if(m_rect_warp)
        {
            chara.Debug_Warp_DrawRect(GetTextureAtColor(Util.eColorList.SkyBlue));
        }
        if(m_rect_event)
        {
            chara.Debug_Event_DrawRect(GetTextureAtColor(Util.eColorList.Orange));
        }
    }
    ////////////////////////////////////////////////////////////////////////////
    // デバッグセーブデータ系
    private bool DebugSave_Init()
    {
        // Reopening the save page always starts at the top menu.
        m_save_proc = 0;
        return true;
    }
    private void DebugSave_GUI()
    {
        UseArea(10f,10f,FRAME_MAIN_W,1060f,true,() =>
        {
            bool back = false;
            UseArea(1700,0,BTN_MIN_W,BTN_MIN_H,false,() =>
            {
                UseButton("戻る",32,GetOptionsRect(BTN_MIN_W,BTN_MIN_H),() =>
                {
                    back = true;
                    // Both the slot list (1) and the auto-save page (2) return to the top menu;
                    // only proc 0 leaves the page.
                    switch(m_save_proc)
                    {
                    case 0: TurnState = 2; break;
                    case 1: m_save_proc = 0; break;
                    case 2: m_save_proc = 0; break;
                    }
                },Util.eColorList.Gray);
            });

            if(back){ return; }

            UseArea(10.0f,10.0f,SCROLL_W,SCROLL_H,true,() =>
            {
                // 0 is the top menu, 1 the slot list and 2 the auto-save page. Each sub-page opens
                // its own scroll view inside this area.
                switch(m_save_proc)
                {
                case 0: DebugSave_Top(); break;
                case 1: DebugSave_Main(); break;
                case 2: DebugSave_AutoSave(); break;
                }
            });
        });
    }
    private void DebugSave_Top()
    {
        UseScrollView(0,GetOptionsRect(SCROLL_W, SCROLL_H),() =>
        {
            UseHorizontalScope(null,() =>      // 次から横並び
            {
                // Save, load and delete share one slot-list page, and m_save_kind 0, 1 or 2 picks
                // what a slot click does. The auto-save button goes straight to proc 2.
                UseButton("セーブ -マップ以外で使用不可-",32,GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H),() =>
                {
                    m_save_proc = 1;
                    m_save_kind = 0;
                },Util.eColorList.Gray);

                UseButton("ロード -マップ以外で使用不可-",32,GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H),() =>
                {
                    m_save_proc = 1;
                    m_save_kind = 1;
                },Util.eColorList.Gray);
            });

            UseHorizontalScope(null,() =>      // 次から横並び
            {
                UseButton("削除",32,GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H),() =>
                {
                    m_save_proc = 1;
                    m_save_kind = 2;
                },Util.eColorList.Gray);

                UseButton("オートセーブ設定",32,GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H),() =>
                {
                    m_save_proc = 2;
                },Util.eColorList.Gray);
            });
        });
    }
    private void DebugSave_Main()
    {
        UseScrollView(0,GetOptionsRect(SCROLL_W, SCROLL_H),() =>
        {
            // The list is not drawn while a save or load handler has the cancel flag set.
            if(m_save_proc_cancel){ return; }
            SaveDataManager save = SingletonMonoBehaviour<SaveDataManager>.Instance;

            // Draws 20 slot buttons, and the slot number is i + 1. The first is labeled as the
            // auto save, and "手動セーブ_n" maps to slot n + 1; for example, i = 3 shows "手動セーブ_3" and
            // uses slot 4.
            for(int i=0; i<20; i++)
            {
                int save_index = i + 1;
                // Read when the button is drawn and captured by the handler. It colors the button
                // red when data exists and is the only check delete uses.
                bool active = save.CheckSaveDataExists(save_index);

                string text;
                if(i == 0){ text = "オートセーブ"; }
                else{ text = "手動セーブ_" + i; }

                // Copies so the handler uses this button's slot and the action kind that was
                // current when it was drawn.
                int temp_index = save_index;
                int temp_kind = m_save_kind;
                UseButton(text,32,GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H),() =>
                {
                    switch(temp_kind)
                    {
                    case 0: // 強制的に保存
                    {
                        m_save_proc_cancel = true;  // 開始
                        // Saving needs a MapScene; on other scenes the click does nothing but set
                        // and clear the cancel flag.
                        MapScene map = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<MapScene>();
                        if(map != null)
                        {
                            // The map builds its save data first, then that data is written to the
                            // chosen slot and again to slot 0, and the menu save sound plays.
                            map.SaveDataCreate();
                            save.SaveLoadProc(true, temp_index, false);
                            save.SaveLoadProc(true, 0, false);
                            SingletonMonoBehaviour<AudioManager>.Instance.SE_Play(AudioName.GetSeFileName((int)eSE.SE_MENU_SAVE));
                        }
                        m_save_proc_cancel = false; // 完了後に解除
                    }   break;
                    case 1: // 強制的に読込
                    {
                        m_save_proc_cancel = true;  // 開始
                        MapScene map = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<MapScene>();
                        // Loading needs both a MapScene and existing data in the slot; otherwise
                        // nothing happens and TurnState is unchanged.
                        if(map != null && save.CheckSaveDataExists(temp_index))     // マップ限定
                        {
                            if(map.CheckMenuActive())   // メニューが開いている場合
                            {
                                // With the menu open, the load is handed to the map as a request
                                // and the menu is closed. The fade is set to black with FadeIn(0).
                                map.RequestLoadProc(true, temp_index, string.Empty, -1, false);
                                map.RequestMenuEnd();
                                SingletonMonoBehaviour<FadeManager>.Instance.SetFadeColor(Color.black);
                                SingletonMonoBehaviour<FadeManager>.Instance.FadeIn(0f);
                            }
                            else    // 閉じている場合
                            {
                                // With the menu closed, the save data is reset and the slot is
                                // read in place. The map id used for the next map name therefore
                                // comes from the loaded slot, and then the map change is set up
                                // and its load coroutine started.
                                save.Private_AllInitialize(false);
                                save.SaveLoadProc(false, temp_index, false);
                                string next_map_name = SingletonMonoBehaviour<LoadDataManager>.Instance.Map_GetResName(save.m_user_i[(int)SaveDataManager.EUser.MapId]);
                                map.Load_MapChangeSetup();
                                StartCoroutine(map.Load_MapData(next_map_name, -1, false, true));
                            }

                            // Set only when a load was started, so a failed load stays on the slot
                            // list.
                            TurnState = 2;  // 抜ける
                        }
                        m_save_proc_cancel = false; // 完了後に解除
                    }   break;
                    case 2: // 強制的に削除
                    {
                        // Delete acts only on slots that showed data when the list was drawn.
                        if(active)
                        {
                            save.DeleteSaveData(temp_index);
                        }
                    }   break;
                    }
                },(active)? Util.eColorList.Red : Util.eColorList.Gray);
            }
        });
    }
    /// <summary>
    /// Draws nothing, so under proc 2 only the back button is shown.
    /// </summary>
    private void DebugSave_AutoSave()
    {
    }
    ////////////////////////////////////////////////////////////////////////////
    // デバッグ情報表示
    private bool DebugView_Init()
    {
        // This page has nothing to prepare.
        return true;
    }
    private void DebugView_GUI()
    {
        UseArea(10.0f,10.0f,FRAME_MAIN_W,1060.0f,true,() =>
        {
            bool back = false;
            UseArea(1700f,0f,BTN_MIN_W,BTN_MIN_H,false,() =>
            {
                UseButton("戻る",32,GetOptionsRect(BTN_MIN_W,BTN_MIN_H),() =>
                {
                    TurnState = 2;  // デバッグトップへ戻る
                    back = true;
                },Util.eColorList.Gray);
            });
            if(back){ return; } // 先に抜けるように

            UseArea(10f,10f,SCROLL_W,SCROLL_H,true,() =>
            {
                UseScrollView(0,GetOptionsRect(SCROLL_W, SCROLL_H),() =>
                {
                    UseHorizontalScope(null,() =>      // 次から横並び
                    {
                        // m_btn_show_cancel is stored inverted: the button is red while debug
                        // buttons are shown, that is, while the flag is false.
                        UseButton((m_btn_show_cancel)? "デバッグボタン：非表示" : "デバッグボタン：表示", BTN_MAIN_FONT, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H),() =>
                        {
                            bool temp = true;
                            m_btn_show_cancel ^= temp;
                        },(m_btn_show_cancel)? Util.eColorList.Gray : Util.eColorList.Red);

                        UseButton((m_view_fps)? "FPS 表示" : "FPS 非表示", BTN_MAIN_FONT, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H),() =>
                        {
                            bool temp = true;
                            m_view_fps ^= temp;
                            // Each toggle also turns its bottom label on or off. The FPS
                            // controller is fetched from the singleton object only when turned on,
                            // and dropped when turned off. While it is null, DebugView_FpsShow
                            // draws nothing.
                            SetLabelData(m_view_fps, (int)eBottomLabel.DebugOnFps);

                            if(m_view_fps)
                            {
                                if(m_view_fps_ctrl == null){ m_view_fps_ctrl = Util.GetSingletonObjectComponent<FPSManager>(); }
                            }
                            else{ m_view_fps_ctrl = null; }
                        },(m_view_fps)? Util.eColorList.Red : Util.eColorList.Gray);
                    });

                    UseHorizontalScope(null,() =>
                    {
                        UseButton((m_view_map_data)? "マップデータ 表示" : "マップデータ 非表示", BTN_MAIN_FONT, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H),() =>
                        {
                            bool temp = true;
                            m_view_map_data ^= temp;
                            // One map-data flag drives two bottom labels, time and info.
                            SetLabelData(m_view_map_data, (int)eBottomLabel.DebugOnTime);
                            SetLabelData(m_view_map_data, (int)eBottomLabel.DebugOnInfo);
                        },(m_view_map_data)? Util.eColorList.Red : Util.eColorList.Gray);

                        UseButton((m_view_memory)? "メモリ 表示" : "メモリ 非表示", BTN_MAIN_FONT, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H),() =>
                        {
                            bool temp = true;
                            m_view_memory ^= temp;
                            SetLabelData(m_view_memory, (int)eBottomLabel.DebugOnMemory);

                            if(m_view_memory)
                            {
                                // The memory view component is added to the singleton root only
                                // when none is held, so repeated toggles do not stack components.
                                // Turning it off destroys the component found on the singleton
                                // object and clears the reference.
                                if(m_view_memory_ctrl == null){ m_view_memory_ctrl = Util.GetSingletonObjectRoot().AddComponent<UIViewUsedMemory>(); }
                            }
                            else
                            {
                                if(m_view_memory_ctrl != null)
                                {
                                    Destroy(Util.GetSingletonObjectComponent<UIViewUsedMemory>());
                                    m_view_memory_ctrl = null;
                                }
                            }
                        },(m_view_memory)? Util.eColorList.Red : Util.eColorList.Gray);
                    });

                    UseHorizontalScope(null,() =>      // 次から横並び
                    {
                        UseButton((m_view_key)? "キーデータ 表示" : "キーデータ 非表示", BTN_MAIN_FONT, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H),() =>
                        {
                            bool temp = true;
                            m_view_key ^= temp;
                            // Each toggle clears the key log. The label index is KEY_LEN rather
                            // than an eBottomLabel value.
                            m_view_key_log = string.Empty;
                            SetLabelData(m_view_key, KEY_LEN);
                        },(m_view_key)? Util.eColorList.Red : Util.eColorList.Gray);
                    });
                });
            });

        });
    }
    // FPS処理
    private int DebugView_FpsShow()
    {
        // Returns the width used by the FPS label, 196, or 0 when nothing is drawn, because the
        // flag is off or no controller is held.
        if(!m_view_fps){ return 0; }
        if(m_view_fps_ctrl == null){ return 0; }
        GUILayout.Label("FPS : " + m_view_fps_ctrl.GetFPS(), LabelBaseStyle, GetOptionsRect(196,35));
        return 196;
    }
    ////////////////////////////////////////////////////////////////////////////
    // デバッグエフェクト
    private void DebugOther_EffectPlay()
    {
        // Plays the effect at m_other_effect_index at the camera center and draws the tuning
        // buttons. The index is read once per GUI pass, so the play button uses the value current
        // when it was drawn.
        SS6_EffectManager eff = SingletonMonoBehaviour<SS6_EffectManager>.Instance;
        LoadDataManager data = SingletonMonoBehaviour<LoadDataManager>.Instance;
        int index = m_other_effect_index;
        UseHorizontalScope(null,() =>      // 次から横並び
        {
            UseButton("再生", 32, GetOptionsRect(220.32F *2, 45.5f *2),() =>
            {
                MapScene map = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<MapScene>();
                // The map scene is tried first, then the battle scene. Map effects use the map
                // scale and battle effects use the battle scale.
                if(map != null)
                {
                    // Viewport (0.5, 0.5) is the screen center, converted to world space. z is
                    // forced to -1.
                    Vector3 pos = Camera.main.ViewportToWorldPoint(new Vector2(0.5F, 0.5F));
                    pos.z = -1.0F;
                    // The prefab address comes from m_effect_s. When it finishes loading, a copy
                    // is instantiated and handed to eff.Create in the DEBUG_EXTRA slot. Create's
                    // callback stores the returned play index and starts it with PlayWaiting.
                    Addressables.LoadAsset<GameObject>(data.m_effect_s[index,(int)LoadDataManager.EEffectS.DATA]).Completed += (_e) =>
                    {
                        // エフェクトを生成し、再生
                        eff.Create((int _eff_result) =>
                        {
                            m_other_effect_play_index = _eff_result;
                            eff.PlayWaiting(m_other_effect_play_index,(int)SS6_EffectManager.EffectObj.DEBUG_EXTRA);
                        }
                        ,(int)SS6_EffectManager.EffectObj.DEBUG_EXTRA,GameObject.Instantiate(_e.Result)
                        ,GameObject.FindGameObjectWithTag("Map/EffectData").transform
                        ,false,pos, new Vector3(m_other_effect_show_map_scale, m_other_effect_show_map_scale ,1f)
                        ,0,data.m_effect_i[index,(int)LoadDataManager.EEffectI.DATA],m_other_effect_play_scale,0f
                        ,data.m_effect_b[index,(int)LoadDataManager.EEffectB.DATA]);
                    };
                }
                else
                {
                    BattleScene battle = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<BattleScene>();
                    // Outside both scenes, or with no object tagged Battle/View/EffectSpace, the
                    // play button does nothing.
                    if(battle == null){ return; }
                    GameObject create_parent = GameObject.FindGameObjectWithTag("Battle/View/EffectSpace");
                    if(create_parent == null){ return; }
                    Vector3 pos = Camera.main.ViewportToWorldPoint(new Vector2(0.5F, 0.5F));
                    pos.z = -1.0F;
                    Addressables.LoadAsset<GameObject>(data.m_effect_s[index,(int)LoadDataManager.EEffectS.DATA]).Completed += (_e) =>
                    {
                        // エフェクトを生成し、再生
                        eff.Create((int _eff_result) =>
                        {
                            m_other_effect_play_index = _eff_result;
                            eff.PlayWaiting(m_other_effect_play_index, (int)SS6_EffectManager.EffectObj.DEBUG_EXTRA);
                        }
                        ,(int)SS6_EffectManager.EffectObj.DEBUG_EXTRA,GameObject.Instantiate(_e.Result)
                        ,create_parent.transform
                        ,false,pos, new Vector3(m_other_effect_show_battle_scale, m_other_effect_show_battle_scale ,1f)
                        ,0,data.m_effect_i[index,(int)LoadDataManager.EEffectI.DATA],m_other_effect_play_scale,0f
                        ,data.m_effect_b[index,(int)LoadDataManager.EEffectB.DATA]);
                    };
                }
            },Util.eColorList.Gray);

            UseSpace(BTN_MAIN_W * 0.1f, 45.5f *2);

            UseButton("停止", 32, GetOptionsRect(220.32F *2, 45.5f *2),() =>
            {
                // Stop clears everything held in the DEBUG_EXTRA slot, which covers whatever
                // either play path created.
                eff.DataClear((int)SS6_EffectManager.EffectObj.DEBUG_EXTRA);
            },Util.eColorList.Gray);

            UseSpace(BTN_MAIN_W * 0.2f, 45.5f *2);

            UseButton((m_other_effect_ctrl_show)? "データ調整 表示" : "データ調整 非表示", 32, GetOptionsRect(220.32F *2, 45.5f *2),() =>
            {
                bool temp = true;
                m_other_effect_ctrl_show ^= temp;
            },(m_other_effect_ctrl_show)? Util.eColorList.Red : Util.eColorList.Gray);
        });
        // The tuning panel has three rows, each with a decrease button, a label drawn as a button
        // that does nothing on click, and an increase button.
        if(m_other_effect_ctrl_show)
        {
            UseSpace(BTN_MAIN_W * 0.1f, 104f);
            UseHorizontalScope(null,() =>      // 次から横並び
            {
                UseButton("減速", 32, GetOptionsRect(BTN_MAIN_W * 0.25f, 45.5f *2),() =>
                {
                    // Speed moves in steps of 0.05 within 0 to 10; for example, 1.0 becomes 0.95,
                    // and at 0 it stays 0. New values apply only to effects played afterward.
                    m_other_effect_play_scale = Mathf.Clamp(m_other_effect_play_scale - 0.05f, 0f, 10f);
                },Util.eColorList.Gray);

                UseButton("現在の再生速度：" + m_other_effect_play_scale, 32, GetOptionsRect(BTN_MAIN_W, 45.5f *2),() =>
                {
                    // だみっこ
                },Util.eColorList.Gray);

                UseButton("加速", 32, GetOptionsRect(BTN_MAIN_W * 0.25f, 45.5f *2),() =>
                {
                    m_other_effect_play_scale = Mathf.Clamp(m_other_effect_play_scale + 0.05f, 0f, 10f);
                },Util.eColorList.Gray);
            });

            UseHorizontalScope(null,() =>      // 次から横並び
            {
                UseButton("縮小", 32, GetOptionsRect(BTN_MAIN_W * 0.25f, 45.5f *2),() =>
                {
                    // Map display scale moves in steps of 0.0005 within 0 to 0.5, a much finer
                    // range than the battle scale.
                    m_other_effect_show_map_scale = Mathf.Clamp(m_other_effect_show_map_scale - 0.0005f, 0f, 0.5f);
                },Util.eColorList.Gray);

                UseButton("マップでの現在の表示倍率：" + m_other_effect_show_map_scale, 32, GetOptionsRect(BTN_MAIN_W, 45.5f *2),() =>
                {
                    // だみっこ
                },Util.eColorList.Gray);

                UseButton("拡大", 32, GetOptionsRect(BTN_MAIN_W * 0.25f, 45.5f *2),() =>
                {
                    m_other_effect_show_map_scale = Mathf.Clamp(m_other_effect_show_map_scale + 0.0005f, 0f, 0.5f);
                },Util.eColorList.Gray);
            });

            UseHorizontalScope(null,() =>      // 次から横並び
            {
                UseButton("縮小", 32, GetOptionsRect(BTN_MAIN_W * 0.25f, 45.5f *2),() =>
                {
                    // Battle display scale moves in steps of 0.25 within 0 to 50.
                    m_other_effect_show_battle_scale = Mathf.Clamp(m_other_effect_show_battle_scale - 0.25f, 0f, 50f);
                },Util.eColorList.Gray);

                UseButton("戦闘での現在の表示倍率：" + m_other_effect_show_battle_scale, 32, GetOptionsRect(BTN_MAIN_W, 45.5f *2),() =>
                {
                    // だみっこ
                },Util.eColorList.Gray);

                UseButton("拡大", 32, GetOptionsRect(BTN_MAIN_W * 0.25f, 45.5f *2),() =>
                {
                    m_other_effect_show_battle_scale = Mathf.Clamp(m_other_effect_show_battle_scale + 0.25f, 0f, 50f);
                },Util.eColorList.Gray);
            });
        }
    }
    // エフェクトだけ再生する
    private void DebugOther_EffectPlayOnly()
    {
        // Same playback as the play button, with no GUI. It uses the current index, speed and
        // scales.
        SS6_EffectManager eff = SingletonMonoBehaviour<SS6_EffectManager>.Instance;
        LoadDataManager data = SingletonMonoBehaviour<LoadDataManager>.Instance;
        int index = m_other_effect_index;
        MapScene map = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<MapScene>();
        if(map != null)
        {
            Vector3 pos = Camera.main.ViewportToWorldPoint(new Vector2(0.5F, 0.5F));
            pos.z = -1.0F;
            Addressables.LoadAsset<GameObject>(data.m_effect_s[index,(int)LoadDataManager.EEffectS.DATA]).Completed += (_e) =>
            {
                // エフェクトを生成し、再生
                Transform create_parent_map = null;
                // If no object has the Map/EffectData tag, the effect is parented to this object's
                // parent instead.
                if(GameObject.FindGameObjectWithTag("Map/EffectData") != null)
                {
                    create_parent_map = GameObject.FindGameObjectWithTag("Map/EffectData").transform;
                }
                else
                {
                    create_parent_map = this.gameObject.transform.parent;
                }
                eff.Create((int _eff_result) =>
                {
                    m_other_effect_play_index = _eff_result;
                    eff.PlayWaiting(m_other_effect_play_index,(int)SS6_EffectManager.EffectObj.DEBUG_EXTRA);
                }
                ,(int)SS6_EffectManager.EffectObj.DEBUG_EXTRA,GameObject.Instantiate(_e.Result)
                ,create_parent_map
                ,false,pos, new Vector3(m_other_effect_show_map_scale, m_other_effect_show_map_scale ,1f)
                ,0,data.m_effect_i[index,(int)LoadDataManager.EEffectI.DATA],m_other_effect_play_scale,0f
                ,data.m_effect_b[index,(int)LoadDataManager.EEffectB.DATA]);
            };
        }
        else
        {
            BattleScene battle = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<BattleScene>();
            // With neither a map nor a battle scene, or with no effect space object, it returns
            // without loading anything.
            if(battle == null){ return; }
            GameObject create_parent = GameObject.FindGameObjectWithTag("Battle/View/EffectSpace");
            if(create_parent == null){ return; }
            Vector3 pos = Camera.main.ViewportToWorldPoint(new Vector2(0.5F, 0.5F));
            pos.z = -1.0F;
            // As in the map path, creation and playback happen only in the load's Completed
            // callback, after this method has returned.
            Addressables.LoadAsset<GameObject>(data.m_effect_s[index,(int)LoadDataManager.EEffectS.DATA]).Completed += (_e) =>
            {
                // エフェクトを生成し、再生
                eff.Create((int _eff_result) =>
                {
                    m_other_effect_play_index = _eff_result;
                    eff.PlayWaiting(m_other_effect_play_index, (int)SS6_EffectManager.EffectObj.DEBUG_EXTRA);
                }
                ,(int)SS6_EffectManager.EffectObj.DEBUG_EXTRA,GameObject.Instantiate(_e.Result)
                ,create_parent.transform
                ,false,pos, new Vector3(m_other_effect_show_battle_scale, m_other_effect_show_battle_scale ,1f)
                ,0,data.m_effect_i[index,(int)LoadDataManager.EEffectI.DATA],m_other_effect_play_scale,0f
                ,data.m_effect_b[index,(int)LoadDataManager.EEffectB.DATA]);
            };
        }
    }
}
