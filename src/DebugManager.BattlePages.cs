/*
 * Builds debug pages for a battle: a sound-effect test list, a battle menu, and per-character
 * editors for status, skills, passives and element. The menu and each editor draw a full page on
 * every call and switch sub-pages through small integer fields such as m_battle_proc or
 * m_status_proc_kind, where 0 is the character list and 1 is the editor. List buttons store the
 * chosen side, index and slot in fields that the editor pass reads next. Each Init method must
 * succeed before TurnState switches, so an editor always opens on its character list. Flags set
 * inside button callbacks are read right after the button call, so the pages rely on those
 * callbacks running during drawing.
 */
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using System.Collections.Generic;


/// <summary>
/// デバッグ用のクラス
/// </summary>
public partial class DebugManager : MonoBehaviour
{
    /// <summary>
    /// Lays out one button per non-empty sound-effect file name, three to a row, and plays the
    /// clicked one through the AudioManager singleton.
    /// </summary>
    void DebugAudio_SePlay()
    {
        UseScrollView(0, GetOptionsRect(SCROLL_W, SCROLL_H), () =>
        {
            // SEのリストを作成
            List<string> file_names = new List<string>();
            {
                string file_name;
                // Iterates the enum's values cast to int, so any gaps or custom numbers in eSeName
                // are passed to GetSeFileName exactly as declared.
                foreach (int i in System.Enum.GetValues(typeof(AudioName.eSeName)))
                {
                    file_name = AudioName.GetSeFileName(i);
                    // Values with no file name are dropped, so the button count can be smaller
                    // than the enum's member count.
                    if (string.IsNullOrEmpty(file_name))
                    {
                        continue;
                    }
                    file_names.Add(file_name);
                }
            }

            // 描画
            int count = file_names.Count;
            // Set by a button callback; once a sound has been played, the rest of the grid is
            // skipped for this pass.
            bool back = false;
            // There is no increment here; i advances only inside the row callback, so this loop
            // ends only if UseHorizontalScope runs its callback at once. With 7 names the rows
            // hold 3, 3 and 1 buttons.
            for (int i = 0; i < count;)
            {
                if (back)
                {
                    break;
                }
                UseHorizontalScope(null, () =>
                {
                    // Each row takes up to three names and stops early when the list runs out, so
                    // the last row may be short.
                    for (int j = 0; j < 3 && i < count; ++j)
                    {
                        if (back)
                        {
                            break;
                        }
                        // The lambda would otherwise see i as it stands when clicked, after later
                        // increments; temp pins this button's own index.
                        int temp = i;
                        UseButton(file_names[i], 32, GetOptionsRect(BTN_MAIN_W * 0.65f, 117f), () =>
                        {
                            back = true;
                            SingletonMonoBehaviour<AudioManager>.Instance.SE_Play(file_names[temp]);
                            
                        }, Util.eColorList.Gray, TextAnchor.MiddleCenter, false);
                        ++i;
                    }
                });
            }
        });
    }



    /// <summary>
    /// Opens the battle menu only while a BattleScene exists, and returns false otherwise so the
    /// caller keeps its current TurnState; on success it resets the menu to its top page.
    /// </summary>
    bool DebugBattle_Init()
    {
        BattleScene scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<BattleScene>();
        if (scene == null)
        {
            return false;
        }
        m_battle_proc = 0;
        return true;
    }

    /// <summary>
    /// Draws the battle menu frame with a back button, then dispatches on m_battle_proc, where 0 is
    /// the top page and 1 to 5 are the sub-pages chosen from it.
    /// </summary>
    void DebugBattle_GUI()
    {
        UseArea(10f, 10f, FRAME_MAIN_W, 1060f, true, () =>
        {
            // From the top page (0) back sets TurnState to 2 and leaves this menu; from any
            // sub-page (1 to 5) it only returns to the top page.
            bool back = UtilBackBtn(() =>
            {
                switch (m_battle_proc)
                {
                    case 0: TurnState = 2; break;
                    case 1: m_battle_proc = 0; break;
                    case 2: m_battle_proc = 0; break;
                    case 3: m_battle_proc = 0; break;
                    case 4: m_battle_proc = 0; break;
                    case 5: m_battle_proc = 0; break;
                }
            });
            // When back was pressed this pass, the page for the old or new state is not drawn
            // until the next call.
            if (back) return;
            // Values outside 0 to 5 draw nothing but the back button.
            switch (m_battle_proc)
            {
                case 0:
                    DebugBattle_Top();
                    break;

                case 1:
                    DebugBattle_Select();
                    break;

                case 2:
                    DebugBattle_Calc();
                    break;

                case 3:
                    DebugBattle_EnemyPos();
                    break;

                case 4:
                    DebugBattle_Drop();
                    break;

                case 5:
                    Battle_GUI_AutoIntend();
                    break;


            }
        });
    }

    /// <summary>
    /// The top page of the battle menu. Some buttons leave through TurnState after the matching
    /// Init succeeds; others only set m_battle_proc and stay inside this menu.
    /// </summary>
    void DebugBattle_Top()
    {
        UseArea(10, 10, SCROLL_W, SCROLL_H, true, () =>
        {
            UseScrollView(0, GetOptionsRect(SCROLL_W, SCROLL_H), () =>
            {
                UseHorizontalScope(null, () =>
                {
                    UseButton("戦闘終了", 32, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
                    {
                        // The scene is fetched again on click rather than captured, so ending the
                        // battle works only if a BattleScene still exists at that moment.
                        BattleScene scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<BattleScene>();
                        if (scene != null)
                        {
                            scene.Debug_BattleEnd();
                        }
                    }, Util.eColorList.Brown, TextAnchor.MiddleCenter, false);
                });

                UseHorizontalScope(null, () =>
                {
                    UseButton("ステータス設定", 32, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
                    {
                        // TurnState changes only when Init finds a battle scene, so a failed check
                        // leaves the user on this page.
                        if (DebugStatus_Init())
                        {
                            TurnState = TURN_DEBUG_STATUS;
                        }
                    }, Util.eColorList.Gray, TextAnchor.MiddleCenter, false);
                });
                UseHorizontalScope(null, () =>
                {
                    UseButton("スキル設定", 32, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
                    {
                        if (DebugSkill_Init())
                        {
                            TurnState = 13;
                        }
                    }, Util.eColorList.Gray, TextAnchor.MiddleCenter, false);
                    UseButton("パッシブ設定", 32, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
                    {
                        if (DebugPassive_Init())
                        {
                            TurnState = 14;
                        }
                    }, Util.eColorList.Gray, TextAnchor.MiddleCenter, false);
                });
                UseHorizontalScope(null, () =>
                {
                    UseButton("属性設定", 32, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
                    {
                        if (DebugElement_Init())
                        {
                            TurnState = 15;
                        }
                    }, Util.eColorList.Gray, TextAnchor.MiddleCenter, false);
                    UseButton("種族設定", 32, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
                    {
                        if (DebugTribe_Init())
                        {
                            TurnState = 16;
                        }
                    }, Util.eColorList.Gray, TextAnchor.MiddleCenter, false);
                });
                UseHorizontalScope(null, () =>
                {
                    UseButton("無敵設定", 32, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
                    {
                        // Both invincibility and instant-kill open the same selection sub-page
                        // (proc 1), told apart only by m_battle_select_type 0 or 1.
                        m_battle_proc = 1;
                        m_battle_select_type = 0;
                    }, Util.eColorList.Gray, TextAnchor.MiddleCenter, false);
                    UseButton("即死攻撃設定", 32, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
                    {
                        m_battle_proc = 1;
                        m_battle_select_type = 1;
                    }, Util.eColorList.Gray, TextAnchor.MiddleCenter, false);
                });
                UseHorizontalScope(null, () =>
                {
                    UseButton("ダメージ計算式設定", 32, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
                    {
                        m_battle_proc = 2;

                    }, Util.eColorList.Gray, TextAnchor.MiddleCenter, false);
                    UseButton("ドロップデータ設定", 32, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
                    {
                        m_battle_proc = 4;

                    }, Util.eColorList.Gray, TextAnchor.MiddleCenter, false);
                });
                UseHorizontalScope(null, () =>
                {
                    UseButton("敵エフェクト座標調整", 32, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
                    {
                        m_battle_proc = 3;

                    }, Util.eColorList.Gray, TextAnchor.MiddleCenter, false);
                });
                UseHorizontalScope(null, () =>
                {
                    UseButton("オート思考設定", 32, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
                    {
                        m_battle_proc = 5;

                    }, Util.eColorList.Gray, TextAnchor.MiddleCenter, false);
                });
                UseHorizontalScope(null, () =>
                {
                });

                UseHorizontalScope(null, () =>
                {
                    // Looks up the background and enemy UI by tag on each click; if a tag matches
                    // no object, that step is skipped.
                    UseButton("戦闘背景を緑にする", 32, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
                    {
                        // BG処理
                        GameObject obj = GameObject.FindGameObjectWithTag("Battle/BG/Main");
                        if (obj != null)
                        {
                            var image = obj.GetComponent<Image>();
                            // The sprite is cleared first so that the Image shows only its tint
                            // colour, which turns a plain green fill.
                            image.sprite = null;
                            image.color = Color.green;
                        }

                        // エネミー UI を消す
                        var enemy_ui = GameObject.FindGameObjectWithTag("Battle/EnemyUI/Canvas");
                        if (enemy_ui != null)
                        {
                            // Setting CanvasGroup alpha to 0 hides the whole enemy canvas and its
                            // children without deactivating the object.
                            enemy_ui.GetComponent<CanvasGroup>().alpha = 0f;
                        }

                    }, Util.eColorList.Gray, TextAnchor.MiddleCenter, false);
                });
            });
        });
    }

    void DebugBattle_Select()
    {
    }

    void DebugBattle_Calc()
    {

        UseArea(10f, 10f, SCROLL_W, SCROLL_H, true, () =>
        {
            UseScrollView(0, GetOptionsRect(SCROLL_W, SCROLL_H), () =>
            {
            });
        });
    }



    /// <summary>
    /// Draws nothing when no BattleScene exists, leaving only the back button from DebugBattle_GUI.
    /// </summary>
    void DebugBattle_EnemyPos()
    {
        var scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<BattleScene>();
        if (scene == null)
        {
            return;
        }

        UseArea(10, 10, SCROLL_W, SCROLL_H, true, () =>
        {
            // The note says values entered here are used divided by 100; the button's callback
            // does nothing, so it serves only as a label.
            UseButton("※ 補正値は 100分の1 の値が使用されます（ここの数値はﾃﾞｰﾀﾘｽﾄで使う値です）", 32, GetOptionsRect(BTN_MAIN_W * 2f, BTN_MAIN_H), () =>
            {

            }, Util.eColorList.Gray, TextAnchor.MiddleCenter, false);

            UseSpace(BTN_MAIN_W, BTN_MAIN_H);
        });
    }

    void DebugBattle_Drop()
    {
        UseArea(10, 10, SCROLL_W, SCROLL_H, true, () =>
        {
            UseScrollView(0, GetOptionsRect(SCROLL_W, SCROLL_H), () =>
            {
            });
        });
    }

    void Battle_GUI_AutoIntend()
    {
        UseArea(10, 10, SCROLL_W, SCROLL_H, true, () =>
        {
            UseScrollView(0, GetOptionsRect(SCROLL_W, SCROLL_H), () =>
            {

            });
        });
    }



    #region ステータス表示用処理
    /// <summary>
    /// ステータス設定画面を開けるかを確認し、開けるタイミングなら開く。
    /// 開けるタイミングかを確認する。
    /// </summary>
    bool DebugStatus_Init()
    {
        {
            BattleScene scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<BattleScene>();
            if (scene == null)
            {
                return false;
            }
            m_status_proc_kind = 0;
            return true;
        }
    }

    /// <summary>
    /// Status editor page: a back button at the right edge, then either the character list
    /// (m_status_proc_kind 0) or the value editor for the chosen character (1).
    /// </summary>
    void DebugStatus_GUI()
    {
        UseArea(10, 10, FRAME_MAIN_W, 1060, true, () =>
        {
            bool back = false;
            // The area's x of 1900 minus the button width puts the back button against the right
            // side of the frame.
            UseArea(1900f - BTN_MIN_W, 0, BTN_MIN_W, BTN_MIN_H, false, () =>
            {
                UseButton("戻る", 32, GetOptionsRect(BTN_MIN_W, BTN_MIN_H), () =>
                {
                    switch (m_status_proc_kind)
                    {
                        case 0:
                            {
                                // キャラ選択画面で戻ったらバトル画面に戻る
                                TurnState = 12;
                                break;
                            }
                        case 1:
                            m_status_proc_kind = 0;
                            break;
                    }
                    // Set for either case, so nothing below is drawn in the pass where back was
                    // pressed.
                    back = true;
                }, Util.eColorList.Gray, TextAnchor.MiddleCenter, false);
            });
            if (back)
            {
                return;
            }
            // Fetched on every pass, because the battle scene can disappear while this page is
            // open; without one, only the back button is drawn.
            BattleScene scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<BattleScene>();
            if (scene == null)
            {
                return;
            }
            UseArea(10, 10, SCROLL_W, SCROLL_H, true, () =>
            {
                UseScrollView(0, GetOptionsRect(SCROLL_W, SCROLL_H), () =>
                {
                    // Kinds other than 0 and 1 leave the scroll view empty.
                    switch (m_status_proc_kind)
                    {
                        case 0:
                            DebugStatus_CharacterSelect(scene);
                            break;

                        case 1:
                            DebugStatus_SetStatus(scene);
                            break;
                    }
                });
            });
        });
    }

    /// <summary>
    /// プレイヤーや敵の選択画面を表示する。
    /// </summary>
    /// <param name="_scene"></param>
    void DebugStatus_CharacterSelect(BattleScene _scene)
    {
        // プレイヤー選択画面
        {
            // Players are listed first (orange), then enemies (blue); drawing stops at the first
            // button that reports a click, so the editor takes over on the next pass.
            int count = _scene.GetPlayerCount();
            for (int i = 0; i < count; ++i)
            {
                // The loop index is passed as the character's index within its own side, so player
                // 0 and enemy 0 are told apart only by the bool.
                if (DebugStatus_CharacterSelect(_scene, _scene.GetPlayerData(i), true, i))
                {
                    return;
                }
            }
        }

        // エネミー選択画面
        {
            int count = _scene.GetEnemyCount();
            for (int i = 0; i < count; ++i)
            {
                if (DebugStatus_CharacterSelect(_scene, _scene.GetEnemyData(i), false, i))
                {
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Draws one name button for a character and returns true if it was clicked during this call.
    /// The click stores the side and index that DebugStatus_SetStatus reads, and switches to kind
    /// 1.
    /// </summary>
    bool DebugStatus_CharacterSelect(BattleScene _scene, BattleScene.BaseData _player_data, bool _self_player, int _self_index)
    {
        bool result = false;
        UseHorizontalScope(null, () =>
        {
            // The colour marks the side: orange for players, blue for enemies.
            UseButton(_player_data.GetName(), 32, GetOptionsRect(BTN_MAIN_W, 117f), () =>
            {
                result = true;
                m_status_proc_kind = 1;
                m_status_select_player = _self_player;
                m_status_select_player_index = _self_index;
            }, _self_player ? Util.eColorList.Orange : Util.eColorList.Blue, TextAnchor.MiddleCenter, false);
        });
        // result can be true only if UseButton ran the click callback before this line.
        return result;
    }


    /// <summary>
    /// Editor for one character chosen in the list. It shows a row of minus and plus buttons per
    /// stat that add a signed amount through the character's own Status_Add method, with extra
    /// handling for HP and SP.
    /// </summary>
    void DebugStatus_SetStatus(BattleScene _scene)
    {
        BattleScene.BaseData data;
        // Selects the same side and index that the list button stored; index range is not checked
        // here.
        if (m_status_select_player)
        {
            data = _scene.GetPlayerData(m_status_select_player_index);
        }
        else
        {
            data = _scene.GetEnemyData(m_status_select_player_index);
        }

        // 種族名表示
        UseButton(data.GetName(), 32, GetOptionsRect(BTN_MAIN_W, 104f), () =>
        {
        }, Util.eColorList.Gray, TextAnchor.MiddleCenter, false);

        // 以下ステータス設定
        if (DebugStatus_ValueChange("HP：　" + data.Status_GetHPMax(), 4, 10000, 10, data.Status_AddHPMax))
        {
            // After any change to max HP, current HP is refilled to the new maximum, so the gauge
            // and the value agree.
            data.Status_SetHp(data.Status_GetHPMax());

            // UI 更新
            if (m_status_select_player)
            {
                // The same max value is passed for all three now-HP arguments, and the max image
                // is then updated to match.
                _scene.PlayerUI_GetController(m_status_select_player_index).Hp_SetNowImage(data.Status_GetHPMax(), data.Status_GetHPMax(), data.Status_GetHPMax());
                _scene.PlayerUI_GetController(m_status_select_player_index).Hp_SetMaxImage(data.Status_GetHPMax());
            }
            else
            {
                _scene.EnemyUI_GetController(m_status_select_player_index).Hp_SetNowImage(data.Status_GetHPMax(), data.Status_GetHPMax(), data.Status_GetHPMax());
                _scene.EnemyUI_GetController(m_status_select_player_index).Hp_SetMaxImage(data.Status_GetHPMax());
            }
        }
        // SP can be changed only for players, and its step sizes are 10 and 1; the SP gauge is
        // redrawn from the new SP and SP max.
        if (m_status_select_player)
        {
            if (DebugStatus_ValueChange("SP：　" + data.Status_GetSP(), 2, 10, 1, data.Status_AddSP))
            {
                // UI 更新
                _scene.PlayerUI_GetController(m_status_select_player_index).Sp_SetUI(_scene, data.Status_GetSP(), data.Status_GetSPMax());
            }
        }
        // Return values are ignored for these stats because no UI other than this label depends on
        // them.
        DebugStatus_ValueChange("攻撃力：　" + data.Status_GetDefaultAttack(), 4, 1000, 1, data.Status_AddDefaultAttack);
        DebugStatus_ValueChange("防御力：　" + data.Status_GetDefaultGuard(), 4, 1000, 1, data.Status_AddDefaultGuard);
        DebugStatus_ValueChange("敏捷力：　" + data.Status_GetDefaultSpeed(), 4, 1000, 1, data.Status_AddDefaultSpeed);
        // These stats use three digits with FLAG_DRAW_MAX_COUNT as the largest minus step, so the
        // minus steps are that value divided by 1, 10 and 100 in integer division.
        DebugStatus_ValueChange("精神力：　" + data.Status_GetDefaultSplit(), 3, FLAG_DRAW_MAX_COUNT, 1, data.Status_AddDefaultSplit);
        DebugStatus_ValueChange("回避率：　" + data.Status_GetDefaultAvoid(), 3, FLAG_DRAW_MAX_COUNT, 1, data.Status_AddDefaultAvoid);
        DebugStatus_ValueChange("クリティカル率：　" + data.Status_GetDefaultCriticalRate(), 3, FLAG_DRAW_MAX_COUNT, 1, data.Status_AddDefaultCriticalRate);
        DebugStatus_ValueChange("クリティカルダメージ：　" + data.Status_GetDefaultCriticalDamage(), 4, 1000, 1, data.Status_AddDefaultCriticalDamage);
        // Stamina, like SP, is edited only for players.
        if (m_status_select_player)
        {
            DebugStatus_ValueChange("スタミナ：　" + data.Status_GetDefaultStamina(), 3, FLAG_DRAW_MAX_COUNT, 1, data.Status_AddDefaultStamina);
        }
        UseSpace(BTN_MAIN_W, 65);
        UseButton("HP を選択した割合に設定", 32, GetOptionsRect(BTN_MAIN_W, 104f), () =>
        {
        }, Util.eColorList.Gray, TextAnchor.MiddleCenter, false);

        // Quick HP presets set current HP without touching max HP: one button sets HP to exactly
        // 1, and ten buttons set it to 10% to 100% of max.
        UseHorizontalScope(null, () =>
        {
            // Set by a preset click, so that the remaining buttons in the row are not drawn in the
            // same pass.
            bool back = false;
            UseButton("1", 32, GetOptionsRect(132.192f, 104f), () =>
            {
                back = true;
                int hpdmi = data.Status_GetHPMax();
                // Preset 1 sets HP to 1, not 0, so the character stays alive; the gauge is given
                // the same value for all three arguments.
                int now_hp = 1;
                data.Status_SetHp(now_hp);
                // UI 更新
                if (m_status_select_player)
                {
                    _scene.PlayerUI_GetController(m_status_select_player_index).Hp_SetNowImage(now_hp, now_hp, now_hp);
                }
                else
                {
                    _scene.EnemyUI_GetController(m_status_select_player_index).Hp_SetNowImage(now_hp, now_hp, now_hp);
                }
            }, Util.eColorList.Gray, TextAnchor.MiddleCenter, false);
            if (back)
            {
                return;
            }
            // i runs from 1 to 10, labelled i*10 percent.
            for (int i = 1; i <= 10; ++i)
            {
                // temp holds this button's step, since the lambda would otherwise read i after the
                // loop had moved on.
                int temp = i;
                UseButton(i * 10 + "%", 32, GetOptionsRect(132.192f, 104f), () =>
                {
                    back = true;
                    int hpdmi = data.Status_GetHPMax();
                    // Truncates toward zero and keeps the result within 0 to max. With max 1000
                    // and temp 5 this gives 500; with max 999 and temp 5, 499.5 truncates to 499.
                    int now_hp = Mathf.Clamp((int)(hpdmi * (temp / 10f)), 0, hpdmi);
                    data.Status_SetHp(now_hp);
                    // UI 更新
                    if (m_status_select_player)
                    {
                        _scene.PlayerUI_GetController(m_status_select_player_index).Hp_SetNowImage(now_hp, now_hp, now_hp);
                    }
                    else
                    {
                        _scene.EnemyUI_GetController(m_status_select_player_index).Hp_SetNowImage(now_hp, now_hp, now_hp);
                    }
                }, Util.eColorList.Gray, TextAnchor.MiddleCenter, false);
                // Stops drawing the rest of the preset row once one has been applied.
                if (back)
                {
                    return;
                }
            }
        });

    }


    /// <summary>
    /// 引数を元に押したもので値を＋−する。
    /// </summary>
    /// <param name="_text">結果表示を行う文字列。</param>
    /// <param name="_length">表示する桁数。</param>
    /// <param name="_value_1">−の最大値(_lengthの桁数に従う)。10,100,1000のように入れる。足りない桁数は-1で減算する。</param>
    /// <param name="_value_2">＋の最大値(_lengthの桁数に従う)。10,100,1000のように入れる。足りない桁数は1で加算する。</param>
    /// <param name="_method">結果受け渡し先メソッド。</param>
    /// <returns>何か一回でも処理が入ったら true に。</returns>
    bool DebugStatus_ValueChange(string _text, int _length, int _value_1, int _value_2, System.Action<int> _method)
    {
        // Draws a label and a row of minus and plus buttons; each click passes a signed amount to
        // _method. The minus steps fall from _value_1 by tenfold and the plus steps rise from
        // _value_2 by tenfold, _length of each.
        bool result = false;
        UseSpace(BTN_MAIN_W, 65);
        // The label button has an empty callback; it only shows the caller's text, such as the
        // current value.
        UseButton(_text, 32, GetOptionsRect(BTN_MAIN_W, 104f), () =>
        {
        }, Util.eColorList.Gray, TextAnchor.MiddleCenter, false);

        UseHorizontalScope(null, () =>
        {
            int value;

            // Minus steps use integer division. With _value_1 10000 and _length 4 the buttons are
            // -10000, -1000, -100 and -10; a too-small start value produces steps of 0.
            value = _value_1;
            for (int i = 0; i < _length; ++i)
            {
                int temp = value;
                UseButton("-" + value, 32, GetOptionsRect(BTN_MAIN_W / 5f, 104f), () =>
                {
                    _method.Invoke(-temp);
                    result = true;
                }, Util.eColorList.Gray, TextAnchor.MiddleCenter, false);
                // Divides after the button is drawn, so the first button always uses the full
                // _value_1.
                value /= 10;
            }

            UseSpace(BTN_MAIN_W * 0.35f, 65);

            // Plus steps grow from _value_2. With _value_2 10 and _length 4 they are +10, +100,
            // +1000 and +10000, so the two sides need not be symmetric.
            value = _value_2;
            for (int i = 0; i < _length; ++i)
            {
                int temp = value;
                UseButton("+" + value, 32, GetOptionsRect(BTN_MAIN_W / 5f, 104f), () =>
                {
                    _method.Invoke(+temp);
                    result = true;
                }, Util.eColorList.Gray, TextAnchor.MiddleCenter, false);
                // Multiplying by 10 each step can overflow int for large starts or long lengths.
                value *= 10;
            }
        });
        // True when any step button fired during this call; callers use it to refresh UI that
        // depends on the edited value.
        return result;
    }

    #endregion

    #region スキル表示用処理
    /// <summary>
    /// スキル設定画面を開けるかを確認し、開けるタイミングなら開く。
    /// 開けるタイミングかを確認する。
    /// </summary>
    bool DebugSkill_Init()
    {
        {
            // Like the status Init: it succeeds only while a BattleScene exists and resets the
            // skill page to its character list (skill_proc_kind 0).
            BattleScene scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<BattleScene>();
            if (scene == null)
            {
                return false;
            }
            skill_proc_kind = 0;
            return true;
        }
    }

    /// <summary>
    /// Skill editor page with the same back-button and scene checks as the status page, dispatching
    /// on skill_proc_kind to the slot list (0) or the skill picker (1).
    /// </summary>
    void DebugSkill_GUI()
    {
        UseArea(10, 10, FRAME_MAIN_W, 1060, true, () =>
        {
            bool back = false;
            UseArea(1900f - BTN_MIN_W, 0, BTN_MIN_W, BTN_MIN_H, false, () =>
            {
                UseButton("戻る", 32, GetOptionsRect(BTN_MIN_W, BTN_MIN_H), () =>
                {
                    switch (skill_proc_kind)
                    {
                        case 0:
                            {
                                // キャラ選択画面で戻ったらバトル画面に戻る
                                TurnState = 12;
                                break;
                            }
                        case 1:
                            skill_proc_kind = 0;
                            break;
                    }
                    back = true;
                }, Util.eColorList.Gray, TextAnchor.MiddleCenter, false);
            });
            if (back)
            {
                return;
            }
            // Re-fetched each pass; with no scene, only the back button remains.
            BattleScene scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<BattleScene>();
            if (scene == null)
            {
                return;
            }
            UseArea(10, 10, SCROLL_W, SCROLL_H, true, () =>
            {
                UseScrollView(0, GetOptionsRect(SCROLL_W, SCROLL_H), () =>
                {
                    switch (skill_proc_kind)
                    {
                        case 0:
                            DebugSkill_CharacterSelect(scene);
                            break;

                        case 1:
                            DebugSkill_SetSkill(scene);
                            break;
                    }
                });
            });
        });
    }

    /// <summary>
    /// プレイヤーの選択画面を表示する。
    /// </summary>
    /// <param name="_scene"></param>
    void DebugSkill_CharacterSelect(BattleScene _scene)
    {
        // プレイヤー選択画面
        {
            // Only players are listed here, so skill_select_player is always set to true by this
            // path.
            int count = _scene.GetPlayerCount();
            for (int i = 0; i < count; ++i)
            {
                if (DebugSkill_CharacterSelect(_scene, _scene.GetPlayerData(i), true, i))
                {
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Draws a row with the character's name and one button per skill slot showing its current ID.
    /// Clicking a slot records side, character and slot index, then switches to the picker.
    /// </summary>
    bool DebugSkill_CharacterSelect(BattleScene _scene, BattleScene.BaseData _player_data, bool _self_player, int _self_index)
    {
        bool result = false;
        UseHorizontalScope(null, () =>
        {
            UseButton(_player_data.GetName(), 32, GetOptionsRect(BTN_MAIN_W / 2f, 117f), () =>
            {

            }, _self_player ? Util.eColorList.Orange : Util.eColorList.Blue, TextAnchor.MiddleCenter, false);


            // スキル設定
            int[] skill_ids = _player_data.Skill_GetIDs();
            // Seven slots are drawn from the array returned by Skill_GetIDs, so it needs at least
            // seven entries.
            for (int i = 0; i < 7; ++i)
            {
                int temp = i;
                // Each slot's label is the raw ID number it currently holds.
                UseButton(skill_ids[i].ToString(), 32, GetOptionsRect(BTN_MAIN_W / 5f, 117f), () =>
                {
                    result = true;
                    skill_proc_kind = 1;
                    skill_select_player = _self_player;
                    skill_select_player_index = _self_index;
                    skill_select_array_index = temp;
                }, Util.eColorList.Gray, TextAnchor.MiddleCenter, false);
            }
        });
        return result;
    }

    /// <summary>
    /// Skill picker: one button for -1, then one per row of m_skill_s labelled "index_name", five
    /// to a row. Clicking writes that index into the slot chosen earlier.
    /// </summary>
    void DebugSkill_SetSkill(BattleScene _scene)
    {
        // スキル設定画面
        LoadDataManager _data = SingletonMonoBehaviour<LoadDataManager>.Instance;
        // The row count of the two-dimensional table sets how many skills are offered; column 0
        // supplies the label text.
        int count = _data.m_skill_s.GetLength(0);
        // Starts at -1 so the first choice is -1, and advances only inside the row callback; with
        // 8 skills this gives 9 buttons, in rows of 5 and 4.
        for (int i = -1; i < count;)
        {
            UseHorizontalScope(null, () =>
            {
                // The i check ends the final row early once every entry has a button.
                for (int j = 0; j < 5; ++j)
                {
                    if (i >= count)
                    {
                        break;
                    }
                    string skill_text;
                    // Index -1 has no row in the table, so it gets a fixed label instead of a
                    // table lookup.
                    if (i == -1)
                    {
                        skill_text = "-1";
                    }
                    else
                    {
                        skill_text = i + "_" + _data.m_skill_s[i, 0];
                    }

                    // temp fixes the skill index this button writes, since i keeps changing as
                    // later buttons are drawn.
                    int temp = i;
                    UseButton(skill_text, 32, GetOptionsRect(BTN_MAIN_W * 0.4f, 117f), () =>
                    {
                        // Going back to kind 0 first means the next pass shows the slot list again
                        // with the new ID.
                        skill_proc_kind = 0;

                        BattleScene.BaseData data;
                        if (skill_select_player)
                        {
                            data = _scene.GetPlayerData(skill_select_player_index);
                        }
                        else
                        {
                            data = _scene.GetEnemyData(skill_select_player_index);
                        }

                        bool success = true;
                        if (success)
                        {
                            // Stores the chosen index, -1 included, into the slot picked on the
                            // previous page.
                            data.Skill_SetID(skill_select_array_index, temp);
                        }
                    }, Util.eColorList.Gray, TextAnchor.MiddleCenter, false);
                    ++i;
                }
            });
        }
    }



    #endregion

    #region パッシブ表示用処理
    /// <summary>
    /// パッシブ設定画面を開けるかを確認し、開けるタイミングなら開く。
    /// 開けるタイミングかを確認する。
    /// </summary>
    bool DebugPassive_Init()
    {
        {
            // Succeeds only while a BattleScene exists and resets the passive page to its
            // character list (passive_proc_kind 0).
            BattleScene scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<BattleScene>();
            if (scene == null)
            {
                return false;
            }
            passive_proc_kind = 0;
            return true;
        }
    }

    /// <summary>
    /// Passive editor page, built like the skill page but listing both players and enemies and
    /// dispatching on passive_proc_kind.
    /// </summary>
    void DebugPassive_GUI()
    {
        UseArea(10, 10, FRAME_MAIN_W, 1060, true, () =>
        {
            bool back = false;
            UseArea(1900f - BTN_MIN_W, 0, BTN_MIN_W, BTN_MIN_H, false, () =>
            {
                UseButton("戻る", 32, GetOptionsRect(BTN_MIN_W, BTN_MIN_H), () =>
                {
                    switch (passive_proc_kind)
                    {
                        case 0:
                            {
                                // キャラ選択画面で戻ったらバトル画面に戻る
                                TurnState = 12;
                                break;
                            }
                        case 1:
                            passive_proc_kind = 0;
                            break;
                    }
                    back = true;
                }, Util.eColorList.Gray, TextAnchor.MiddleCenter, false);
            });
            if (back)
            {
                return;
            }
            BattleScene scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<BattleScene>();
            if (scene == null)
            {
                return;
            }
            UseArea(10, 10, SCROLL_W, SCROLL_H, true, () =>
            {
                UseScrollView(0, GetOptionsRect(SCROLL_W, SCROLL_H), () =>
                {
                    switch (passive_proc_kind)
                    {
                        case 0:
                            DebugPassive_CharacterSelect(scene);
                            break;

                        case 1:
                            DebugPassive_SetPassive(scene);
                            break;
                    }
                });
            });
        });
    }

    /// <summary>
    /// プレイヤーや敵の選択画面を表示する。
    /// </summary>
    /// <param name="_scene"></param>
    void DebugPassive_CharacterSelect(BattleScene _scene)
    {
        // プレイヤー選択画面
        {
            // Players first, then enemies; drawing stops when a row reports a click.
            int count = _scene.GetPlayerCount();
            for (int i = 0; i < count; ++i)
            {
                if (DebugPassive_CharacterSelect(_scene, _scene.GetPlayerData(i), true, i))
                {
                    return;
                }
            }
        }

        // エネミー選択画面
        {
            // Enemy rows store false as the side, so the picker reads the enemy's data.
            int count = _scene.GetEnemyCount();
            for (int i = 0; i < count; ++i)
            {
                if (DebugPassive_CharacterSelect(_scene, _scene.GetEnemyData(i), false, i))
                {
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Draws a row with the character's name and five passive slot buttons showing current IDs; a
    /// slot click records side, index and slot, then switches to the picker.
    /// </summary>
    bool DebugPassive_CharacterSelect(BattleScene _scene, BattleScene.BaseData _player_data, bool _self_player, int _self_index)
    {
        bool result = false;
        UseHorizontalScope(null, () =>
        {
            UseButton(_player_data.GetName(), 32, GetOptionsRect(BTN_MAIN_W / 2f, 117f), () =>
            {

            }, _self_player ? Util.eColorList.Orange : Util.eColorList.Blue, TextAnchor.MiddleCenter, false);


            // パッシブ設定
            int[] passive_ids = _player_data.Passive_GetIDs();
            // Five slots are read from Passive_GetIDs, so the array needs at least five entries.
            for (int i = 0; i < 5; ++i)
            {
                int temp = i;
                UseButton(passive_ids[i].ToString(), 32, GetOptionsRect(BTN_MAIN_W / 5f, 117f), () =>
                {
                    result = true;
                    passive_proc_kind = 1;
                    passive_select_player = _self_player;
                    passive_select_player_index = _self_index;
                    passive_select_array_index = temp;
                }, Util.eColorList.Gray, TextAnchor.MiddleCenter, false);
            }
        });
        return result;
    }


    /// <summary>
    /// Passive picker: the same grid as the skill picker, with -1 first and then one button per row
    /// of m_passive_s, five to a row.
    /// </summary>
    void DebugPassive_SetPassive(BattleScene _scene)
    {
        // パッシブ設定画面
        LoadDataManager _data = SingletonMonoBehaviour<LoadDataManager>.Instance;
        int count = _data.m_passive_s.GetLength(0);
        // No increment; i advances inside the row callback, exactly as in DebugSkill_SetSkill.
        for (int i = -1; i < count;)
        {
            UseHorizontalScope(null, () =>
            {
                for (int j = 0; j < 5; ++j)
                {
                    if (i >= count)
                    {
                        break;
                    }

                    string passive_text;
                    if (i == -1)
                    {
                        passive_text = "-1";
                    }
                    else
                    {
                        passive_text = i + "_" + _data.m_passive_s[i, 0];
                    }

                    int temp = i;
                    UseButton(passive_text, 32, GetOptionsRect(BTN_MAIN_W * 0.4f, 117f), () =>
                    {
                        // Returning to kind 0 before writing makes the next pass show the updated
                        // slot list.
                        passive_proc_kind = 0;
                        BattleScene.BaseData data;
                        if (passive_select_player)
                        {
                            data = _scene.GetPlayerData(passive_select_player_index);
                        }
                        else
                        {
                            data = _scene.GetEnemyData(passive_select_player_index);
                        }

                        // Writes the chosen index, including -1, into the slot recorded on the
                        // previous page.
                        data.Passive_SetID(passive_select_array_index, temp);
                    }, Util.eColorList.Gray, TextAnchor.MiddleCenter, false);
                    ++i;
                }
            });
        }
    }
    #endregion


    #region 属性表示用処理
    /// <summary>
    /// 属性設定画面を開けるかを確認し、開けるタイミングなら開く。
    /// 開けるタイミングかを確認する。
    /// </summary>
    bool DebugElement_Init()
    {
        {
            // Succeeds only while a BattleScene exists and resets the element page to its
            // character list (element_proc_kind 0).
            BattleScene scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<BattleScene>();
            if (scene == null)
            {
                return false;
            }
            element_proc_kind = 0;
            return true;
        }
    }

    /// <summary>
    /// Element editor page, with the same back-button and scene checks as the other editors,
    /// dispatching on element_proc_kind to the list (0) or DebugElement_SetElement (1).
    /// </summary>
    void DebugElement_GUI()
    {
        UseArea(10f, 10f, FRAME_MAIN_W, 1060, true, () =>
        {
            bool back = false;


            UseArea(1900f - BTN_MIN_W, 0, BTN_MIN_W, BTN_MIN_H, false, () =>
            {
                UseButton("戻る", 32, GetOptionsRect(BTN_MIN_W, BTN_MIN_H), () =>
                {
                    switch (element_proc_kind)
                    {
                        case 0:
                            {
                                // キャラ選択画面で戻ったらバトル画面に戻る
                                TurnState = 12;
                                break;
                            }
                        case 1:
                            element_proc_kind = 0;
                            break;
                    }
                    back = true;
                }, Util.eColorList.Gray, TextAnchor.MiddleCenter, false);
            });
            if (back)
            {
                return;
            }
            BattleScene scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<BattleScene>();
            if (scene == null)
            {
                return;
            }
            UseArea(10f, 10f, SCROLL_W, SCROLL_H, true, () =>
            {
                UseScrollView(0, GetOptionsRect(SCROLL_W, SCROLL_H), () =>
                {
                    switch (element_proc_kind)
                    {
                        case 0:
                            DebugElement_CharacterSelect(scene);
                            break;

                        case 1:
                            DebugElement_SetElement(scene);
                            break;
                    }
                });
            });
        });
    }
    /// <summary>
    /// プレイヤーや敵の選択画面を表示する。
    /// </summary>
    /// <param name="_scene"></param>
    void DebugElement_CharacterSelect(BattleScene _scene)
    {
        // プレイヤー選択画面
        {
            // Players first, then enemies, each button showing the character's current element
            // next to the name.
            int count = _scene.GetPlayerCount();
            for (int i = 0; i < count; ++i)
            {
                if (DebugElement_CharacterSelect(_scene.GetPlayerData(i), true, i))
                {
                    return;
                }
            }
        }

        // エネミー選択画面
        {
            int count = _scene.GetEnemyCount();
            for (int i = 0; i < count; ++i)
            {
                if (DebugElement_CharacterSelect(_scene.GetEnemyData(i), false, i))
                {
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Unlike its siblings it takes no scene, since only the character's own data is needed for the
    /// label and selection.
    /// </summary>
    bool DebugElement_CharacterSelect(BattleScene.BaseData _player_data, bool _self_player, int _self_index)
    {
        bool result = false;
        UseHorizontalScope(null, () =>
        {
            // The label joins the name and the name that eElementKindExtension gives for the
            // element, so the current value can be seen before editing.
            UseButton(_player_data.GetName() + " : " + eElementKindExtension.GetName(_player_data.Status_GetElement()), 32, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
            {
                result = true;
                element_proc_kind = 1;
                element_select_player = _self_player;
                element_select_player_index = _self_index;
            }, _self_player ? Util.eColorList.Orange : Util.eColorList.Blue, TextAnchor.MiddleCenter, false);
        });
        // True only if the click callback ran within this call; the caller then stops drawing the
        // list.
        return result;
    }
    #endregion
}
