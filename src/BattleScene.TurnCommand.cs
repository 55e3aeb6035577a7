/*
 * Runs the player command phase of a battle, and the one-time battle setup that comes before it.
 * TurnCreateUI finds the scene objects by tag and builds player and enemy data and UI from the
 * party and the encounter. It then starts async loads for the enemy effects and the background and
 * requests state 14, where Turn_EnemyEffLoadWait polls until everything has arrived and then
 * requests state 1. TurnCommandInit picks the acting player, queues camera and UI animations into
 * ViewList, and moves to state 15 on the first turn or to state 4 after that. TurnCommand runs
 * each frame in state 4 and turns pad and button input into attack, skill, guard or auto commands,
 * while ButtonOptionCommandProc_2 handles the auto and speed toggles and enemy targeting during
 * auto play. Shared state lives in the exInt, exBool and exObj slots and in the m_cmd_ fields.
 */
using UnityEngine;

public partial class BattleScene : BaseScene
{
    #region フレーム

    // ※ここからが常駐処理のみ
    #region TurnCommand
    /// <summary>
    /// プレイヤーコマンド入力（始まり）。
    /// また、作用を及ぼす側、つまり発動側プレイヤー表示行動番号の進行もこちらで。加算は既にされた状態とする。
    /// </summary>
    private void TurnCommandInit()
    {
        // exBool[1] marks the first command turn of the battle; it is cleared at once, so every
        // later call takes the non-first path.
        bool first = exBool[1];

        // On the first turn the flag and m_cmd_other_btn_skip are reset and the dead check is
        // skipped; on later turns a true result from TurnCalc_DeadCheck ends the method before any
        // view is queued or any turn change is requested.
        if (first)
        {
            exBool[1] = false;
            m_cmd_other_btn_skip = false;
        }
        else
        {
            if (TurnCalc_DeadCheck(false))
            {
                // trueは死んでる場合
                return;
            }
        }
        
        // Esc_NextTurnReset runs on every path that gets past the dead check, before the acting
        // player is chosen.
        Esc_NextTurnReset();

        // コマンド受付番号切り替え
        // 死亡してるとこは飛ばして～
        exInt[10]++;
        // exInt[10] is counted up once per call, then the scan takes the lowest party index whose
        // CheckCommandSeletcEnable is true as exInt[1]; with three members where index 0 cannot
        // select, exInt[1] becomes 1. If no member qualifies, exInt[1] keeps its previous value.
        for (int i = 0; i < exInt[9]; i++)
        {
            if (PlayerDatas[i].CheckCommandSeletcEnable())
            {
                exInt[1] = i;
                break;
            }
        }

        // When exBool[2] (auto) is set, the command UI is never shown: TurnTarget_PlayerChange is
        // called with command 3, and the method returns before any ViewList entry is added and
        // before the event system is re-enabled.
        if (exBool[2])
        {
            // 自動だったら飛ばすに決まってるじゃないですか。
            TurnTarget_PlayerChange(true, 3, -1, true);
            return;
        }


        OrderUI_AlineSpeed();

        // 変更があったので、初期化
        exInt[0] = 0;
        // The highlighted command goes back to 0; TurnCommand reads exInt[0] as 0 attack, 1 skill
        // and 2 guard, and a second press on the highlighted command confirms it.
        exBool[0] = true;   // 有効無効の切り替えを要求

        // exInt[4] and exInt[5] both start at the acting player index for this command turn.
        exInt[4] = exInt[1];    // ターゲット決定までのターンですべて同じ
        exInt[5] = exInt[1];    // ターゲット決定までのターンですべて同じ

        int view_index;
        // Every duration queued below is the configured time multiplied by GetBattleSpeedRate, so
        // a rate of 0.5 turns a 0.4 slide into 0.2.
        float speed_rate = GetBattleSpeedRate();
        float slide_time = SelfData.CommandMoveShowRightTime;
        float slide_delay = SelfData.CommandMoveShowRightDelay;
        
        // The first turn uses the init slide time and delay in place of the show-right values.
        if (first)
        {
            slide_time = SelfData.CommandMoveShowInitTime;
            slide_delay = SelfData.CommandMoveShowInitDelay;
        }

        // ViewList
        view_index = ViewList.Count;
        // Each entry is added and then set up through view_index, which is read as ViewList.Count
        // before the Add and so points at the new entry; entries sit in ViewList in the order they
        // are added.
        ViewList.Add(new BattleViewData(1500, true, true)); // ピンチアップ
        // The zoom center is passed as a world-space offset: the main camera's world point for
        // UpZoomCenterViewPort minus its world point for DefaultZoomCenterViewPort.
        ViewList[view_index].PinchiUpdate_Setting(
            SelfData.UpZoomTime * speed_rate                    // t
            ,false                                              // bExclusiveReset
            ,Vector3.zero                                       // exclusiveResetCenter
            ,false                                              // bExclusiveMove
            ,0                                                  // exclusiveMovePower
            ,true,                                              // center_apply
            UnityEngine.Camera.main.ViewportToWorldPoint(SelfData.UpZoomCenterViewPort)    // center
            - UnityEngine.Camera.main.ViewportToWorldPoint(SelfData.DefaultZoomCenterViewPort)
            ); // exints[0]=追加倍率（実際の倍率は0.1f＃プラスで追加倍率、マイナスで減少、現在倍率が1.0fから引く形）

        view_index = ViewList.Count;
        ViewList.Add(new BattleViewData(1004, true, true)); // コマンドのスライドイン
        // The slide-in is set up with exInt[0], which was just reset to 0.
        ViewList[view_index].CommandShowMoveX_Setting(exInt[0],  // exInt[0]=現在の強調（0=通常、1=上...
            slide_time * speed_rate,
            slide_delay * speed_rate);

        // 初回は少し演出を変える
        if (first)
        {
            // The first turn adds the option show, the OrderUI fade-in and the player UI show
            // move; later turns instead add option show 2 and the player UI small-off, and bring
            // the acting player to the front.
            view_index = ViewList.Count;
            ViewList.Add(new BattleViewData(1100, false, true));   // オプションの表示
            ViewList[view_index].OptionShow_Setting(SelfData.OptionShowTime * speed_rate);

            // OrderUIのフェードイン
            view_index = ViewList.Count;
            ViewList.Add(new BattleViewData(1600, true, true));
            ViewList[view_index].OrderUIFadeIn_Setting(SelfData.m_order_ui_fadeInTime * speed_rate);

            view_index = ViewList.Count;
            ViewList.Add(new BattleViewData(VIEW_KIND_PLAYER_UI_SHOW_MOVE, false, true));
            ViewList[view_index].PlayerUIShowMove_Setting(
                SelfData.PlayerUIShowMoveTime * speed_rate
                , SelfData.PlayerUIShowMoveDelay * speed_rate
                );
        }
        else
        {
            view_index = ViewList.Count;
            ViewList.Add(new BattleViewData(VIEW_KIND_OPTION_SHOW_2, false, true));
            ViewList[view_index].OptionShow2_Setting(SelfData.OptionShowTime * speed_rate);
            
            view_index = ViewList.Count;
            ViewList.Add(new BattleViewData(VIEW_KIND_PLAYER_UI_TURN_SMALL_OFF, false, true));
            ViewList[view_index].PlayerUITurnSmallOff_Setting(SelfData.PlayerUITurnSmallOffTime * speed_rate);

            PlayerUI_SelectPlayerFrontOrder(exInt[1], false);
        }

        view_index = ViewList.Count;
        // On both paths the select-on view for the acting player is queued last.
        ViewList.Add(new BattleViewData(VIEW_KIND_PLAYER_UI_SELECT_ON, true, true));
        ViewList[view_index].PlayerUISelectOn_Setting(exInt[1]);

        // 動かせる状態に戻す
        UIManager.Instance.SetEventSystemEnable(true);

        // 初回は規制をかける
        if (first)
        {
            // 全インタラクタブルを解除
            Cmd_SetAllInteractable(false);

            // On the first turn every command and option button is disabled and state 15 is
            // requested; the first frame TurnCommand runs switches them back on, because
            // m_cmd_all_interactable is then false. Later turns go straight to state 4.
            RequestTurnChange(15);
        }
        else
        {
            RequestTurnChange(4);   // プレイヤーコマンド入力
        }
    }

    /// <summary>
    /// Sets the three command buttons and the four option buttons (auto, speed, escape, situation)
    /// together, and records the value in m_cmd_all_interactable so TurnCommand re-enables them
    /// once rather than every frame.
    /// </summary>
    private void Cmd_SetAllInteractable(bool _active)
    {
        m_cmd_all_interactable = _active;

        // コマンド部分
        Cmd_GetAttackBtn().GetComponent<UnityEngine.UI.Button>().interactable = _active;
        Cmd_GetGuardBtn().GetComponent<UnityEngine.UI.Button>().interactable = _active;
        Cmd_GetSkillBtn().GetComponent<UnityEngine.UI.Button>().interactable = _active;
       
        // オプション部分
        m_option_ui_auto.gameObject.GetComponent<UnityEngine.UI.Button>().interactable = _active;
        Option_GetSpeedBtn().GetComponent<UnityEngine.UI.Button>().interactable = _active;
        m_option_ui_escape.gameObject.GetComponent<UnityEngine.UI.Button>().interactable = _active;
        m_option_ui_situation.gameObject.GetComponent<UnityEngine.UI.Button>().interactable = _active;
    }

    /// <summary>
    /// Processes the queued views, then requests state 19 when Tuto_CheckNeed is true and state 4
    /// otherwise.
    /// </summary>
    private void Turn_Cmd_Prev()
    {
        TurnView_ViewProc();

        if (Tuto_CheckNeed())
        {
            RequestTurnChange(19);
        }
        else
        {
            RequestTurnChange(4);   // プレイヤーコマンド入力
        }
    }

    /// <summary>
    /// Per-frame handler for state 4. An open skill list or an active escape dialog takes the whole
    /// frame; the situation view only blocks pad input and the option toggles, while button events
    /// are still read.
    /// </summary>
    private void TurnCommand()
    {
        if (!m_cmd_all_interactable)
        {
            Cmd_SetAllInteractable(true);
        }

        if (Skill_CheckListActive())
        {
            // スキルリスト表示
            Skill_MainProc();
            return;
        }

        // update内に書いてる注意で、常に最初に呼ばないとダメなもの
        if (Esc_MainProc())
        {
            return;
        }

        // When Situation_ButtonProc returns true, pad input and ButtonOptionCommandProc_2 are
        // skipped, but the button event switch below still runs.
        bool bProc = Situation_ButtonProc(true);

        int req_cmd = -1;   // 要求のあったコマンド

        if (!bProc)
        {
            // 味方側のオプション
            ButtonOptionCommandProc_2(false);

            // The pad maps onto the same three commands. Up and down move from exInt[0] and wrap
            // within 0 to 2, and circle re-requests the highlighted one. From 0, up gives -1,
            // which wraps to 2 (guard); from 2, down wraps to 0.
            int gamePadCmd = -1;
            
            // コマンド入力
            if (GamePadController.PUSH_UP_ONE())
            {
                // 上を押した
                gamePadCmd = exInt[0] - 1;

                if (gamePadCmd < 0)
                {
                    gamePadCmd = 2; // 一番下へ
                }
            }
            else if (GamePadController.PUSH_DOWN_ONE())
            {
                // 下を押した
                gamePadCmd = exInt[0] + 1;

                if (gamePadCmd > 2)
                {
                    gamePadCmd = 0; // 一番上へ
                }
            }
            else if (GamePadController.PUSH_CIRCLE_ONE())
            {
                // ○を押した
                gamePadCmd = exInt[0];
            }

            // Pad choices go through UIManager.RequestBtnClick, so they arrive as the same button
            // events as taps; a gamePadCmd of -1 matches no case.
            switch (gamePadCmd)
            {
                case 0:
                    UIManager.RequestBtnClick(Cmd_GetAttackBtn());
                    break;

                case 1:
                    UIManager.RequestBtnClick(Cmd_GetSkillBtn());
                    break;

                case 2:
                    UIManager.RequestBtnClick(Cmd_GetGuardBtn());
                    break;
            }
        
            // 次のまだ対象がいないとこに行く？
            if (GamePadController.PUSH_CROSS_ONE())
            {
                // キャンセル
                UIManager.RequestBtnClick(exObj[3]);
            }

            // R1=逃げる
            if (GamePadController.PUSH_R1_ONE())
            {
                // The escape click comes back as Battle_Option_Escape in the switch below; cross
                // clicks exObj[3], the back button.
                UIManager.RequestBtnClick(m_option_ui_escape.gameObject);
            }
        }

        // ここからはボタンのイベント
        switch ((eButtonUniqueType)UIManager.Instance.GetButtonEvent(eButtonActionType.Unique))
        {
            // Button events map to the same codes as the pad. Menu_Back returns to the previous
            // player through TurnTarget_PlayerChange(false) and ends the frame.
            case eButtonUniqueType.Battle_Command_Attack: req_cmd = 0; break;
            case eButtonUniqueType.Battle_Command_Skill: req_cmd = 1; break;
            case eButtonUniqueType.Battle_Command_Guard: req_cmd = 2; break;
            case eButtonUniqueType.Menu_Back:
                TurnTarget_PlayerChange(false);
                return;
            
            case eButtonUniqueType.Battle_Option_Escape:
                // Escape only activates the escape UI; req_cmd stays -1, so no command is
                // processed this frame.
                Esc_SetActive(true);
                break;
        }

        // Auto mode overrides any choice with 3. When exInt[0] is not already 3, the first such
        // frame only stores 3 in exInt[0]; on the next frame req_cmd equals exInt[0] and case 3
        // runs.
        if (exBool[2])
        {
            // 自動
            req_cmd = 3;
        }

        if (req_cmd != -1)
        {
            // The flash is triggered for every request, including the auto code 3.
            Command_EntryFlashManager(req_cmd);     // キー入力かボタン入力、ボタンが決まれば光らせる

            // The cursor sound plays only when the highlight moves; a confirming second press and
            // auto requests are silent here.
            if (req_cmd != 3 && req_cmd != exInt[0])
            {
                AudioManager.Instance.SE_Play(AudioName.GetSeFileName(ConstantName.GetSE_Cursor(true)));     // 選択音（SEをここだけ変えるか･･･）
            }

            // Selection takes two steps: a request for a command other than the highlighted one
            // only moves the highlight, and a request equal to it confirms. Example: with exInt[0]
            // at 0 the skill button arrives, so exInt[0] becomes 1; pressing skill again opens the
            // list.
            if (req_cmd == exInt[0])
            {
                // コマンドを考える段階からターゲット指定段階へ
                switch (req_cmd)
                {
                    case 0:
                        // 通常攻撃

                        // ここで衝突種類を指定しといて、対象セレクトになったら表示を切り替える
                        int use_pi = exInt[1];
                        // The acting player's normal-attack skill ID goes into exInt[8]. Its
                        // target flags from LoadDataManager configure the target-select UI before
                        // state 5 is requested.
                        exInt[8] = PlayerDatas[use_pi].Skill_GetNormalID();
                        
                        LoadDataManager lm = LoadDataManager.Instance;
                        TargetSelect_UISetting(false, true, lm.Skill_CheckTargetEnemy(exInt[8])
                            , lm.Skill_CheckTargetSelfOnly(exInt[8]), lm.m_skill_b[exInt[8], 0]
                            , lm.Skill_CheckTargetDeadOnly(exInt[8]), 0, -1);
                        RequestTurnChange(5);
                        AudioManager.Instance.SE_Play(AudioName.GetSeFileName(ConstantName.GetSE_Cursor(false)));  // 決定音（SEをここだけ変えるか･･･）

                        break;

                    case 1:
                        // スキル（ここでリストを表示する）
                        Skill_SetActive(true, true);
                        AudioManager.Instance.SE_Play(AudioName.GetSeFileName(ConstantName.GetSE_Cursor(false)));  // 決定音（SEをここだけ変えるか･･･）
                        break;

                    case 2:
                        // 防御
                        TurnTarget_PlayerChange(true, req_cmd);
                        // Guard and auto pass the command straight to TurnTarget_PlayerChange with
                        // no target step; guard plays SE 72, and auto plays no sound here.
                        AudioManager.Instance.SE_Play(AudioName.GetSeFileName(72));
                        break;
                        
                    case 3:
                        // 自動
                        TurnTarget_PlayerChange(true, req_cmd);
                        break;
                }
            }
            else
            {
                // コマンドの切り替え
                exInt[0] = req_cmd;
            }
        }
    }
    #endregion

    #region TurnCommand

    /// <summary>並び順状態を加味しつつ力を入れたパッシブターンを判断する（被擊は無し）</summary>
    private bool Cmd_CheckNowCalcTurn(int _value)
    {
        // Returns true only for 50, 51, 52, 53 and 6, the values ButtonOptionCommandProc_2 treats
        // as another turn in progress; every other value gives false.
        switch (_value)
        {
            // いわゆる念のため。Okボタンとかと違ってアニメーション演出の可能性などがあるので。
            // それ以外は特に追加しないで自動死亡判断のパターンで通るようにしよう
            case 50:    // 敵ターゲットに対し、被擊
                return true;
            case 51:    // スキルのパッシブ表示中
                return true;
            case 52:    // 状態異常のパッシブ表示中
                return true;
            case 53:    // 行動続行のパッシブ表示中
                return true;
            case 6:     // プレイヤー優先
                return true;

            default:
                return false;
        }
    }

    /// <summary>
    /// 味方用のオプション（コマンドで使うやつ。トグル式。敵とは別）
    /// </summary>
    private void ButtonOptionCommandProc_2(bool _update_req)
    {
        // loopCheck stays true, so each XOR with it below flips a direction flag.
        bool loopCheck = true;

        #region 除外条件
        // Option input is ignored in states 5, 8, 9, 10, 12 and 13. With _update_req set, state 4
        // is ignored too, leaving it to the call TurnCommand makes with false.
        switch (m_turn_state)
        {
            // ※プレイヤーコマンドからの入出力だけに反応させる
            // 戦闘演出中はボタン反応させない
            case 5: return; // ターゲット指定（このパターンはまだ無い）
            case 8: return; // 攻撃演出
            case 9: return; // 戦闘演出（動きだけ）
            case 10: return; // 戦闘演出（ＨＰ減少）
            case 12: return; // スキル使用待
            case 13: return; // はたく


            default:
                if (_update_req)
                {
                    if (m_turn_state == 4 /* プレイヤーコマンド入力 */)
                    {
                        return;
                    }
                }

                // While m_cmd_other_btn_skip is set the method does nothing; TurnCommandInit
                // clears it on the first turn.
                if (m_cmd_other_btn_skip)
                {
                    // コマンドから推移出来る全てを排除した際は、直接このメソッドを呼ばない限りボタン効力が発動しない
                    return;
                }

                // other_turn is true when the previous state, the current state or
                // m_passive_next_turn is one of Cmd_CheckNowCalcTurn's values, or when
                // m_passive_next_turn is 3. Pad targeting during auto, and enemy taps, only act
                // while it is true.
                bool other_turn = Cmd_CheckNowCalcTurn(m_turn_prev_state);

                if (!other_turn)
                {
                    other_turn = Cmd_CheckNowCalcTurn(m_turn_state);

                    if (!other_turn)
                    {
                        other_turn = Cmd_CheckNowCalcTurn(m_passive_next_turn);

                        if (!other_turn)
                        {
                            // 計算待（Calc_Wait_Request）
                            other_turn = m_passive_next_turn == 3;
                        }
                    }
                }

                // L2 and L1 click the auto and speed buttons, so those presses are handled by the
                // event switch further down.
                if (GamePadController.PUSH_L2_ONE())
                {
                    UIManager.RequestBtnClick(m_option_ui_auto.gameObject);
                }

                if (GamePadController.PUSH_L1_ONE())
                {
                    UIManager.RequestBtnClick(Option_GetSpeedBtn());
                }

                // In auto mode while another turn runs, left and right move a highlighted enemy
                // held in m_cmd_auto_target_enemy_index_select.
                if (exBool[2] && other_turn)
                {
                    // 敵対象の切り替え
                    int key_push = 0;

                    if (GamePadController.PUSH_LEFT_ONE())
                    {
                        key_push = -1;
                    }

                    if (GamePadController.PUSH_RIGHT_ONE())
                    {
                        key_push = 1;
                    }

                    if (key_push != 0)
                    {
                        // ありね
                        for (int tei = 0; tei < exInt[7]; tei++)
                        {
                            EnemyUIs[tei].SetAutoTargetIconActive(false);
                        }

                        // With no highlight, a pad move starts from the tapped target if there is
                        // one; if there is neither, the direction is forced to right from -1,
                        // which lands on enemy 0.
                        if (m_cmd_auto_target_enemy_index_select == -1)
                        {
                            if (m_cmd_auto_target_enemy_index == -1)
                            {
                                // どっちも当初デフォルトだから、右から
                                key_push = 1;
                                m_cmd_auto_target_enemy_index_select = -1;
                            }
                            else
                            {
                                // パッドで指定するのは被りなしでもある方
                                m_cmd_auto_target_enemy_index_select = m_cmd_auto_target_enemy_index;
                            }
                        }

                        // The tapped target is cleared whenever the pad moves, so from then on
                        // only the highlight drives the icon.
                        m_cmd_auto_target_enemy_index = -1;

                        int break_paternCount = 0;
                        // Steps in the pressed direction with wrap-around and skips dead enemies.
                        // Example with three enemies, highlight 2 and right pressed: 3 wraps to 0,
                        // and if enemy 0 is dead the step moves on to 1. After 51 failed steps, as
                        // when no enemy is alive, the method returns without showing an icon.
                        while (key_push != 0)
                        {
                            m_cmd_auto_target_enemy_index_select += key_push;

                            if (m_cmd_auto_target_enemy_index_select < 0)
                            {
                                m_cmd_auto_target_enemy_index_select = exInt[7] - 1;
                            }

                            if (m_cmd_auto_target_enemy_index_select >= exInt[7])
                            {
                                m_cmd_auto_target_enemy_index_select = 0;
                            }

                            if (EnemyDatas[m_cmd_auto_target_enemy_index_select].CheckAlive())
                            {
                                // パッド指定は生きてる奴だけ
                                key_push = 0;
                                break;
                            }

                            break_paternCount++;

                            if (break_paternCount > 50)
                            {
                                // しーん。。。
                                return;
                            }
                        }

                        // 見せてみな
                        EnemyUIs[m_cmd_auto_target_enemy_index_select].SetAutoTargetIconActive(true);
                        AudioManager.Instance.SE_Play(AudioName.GetSeFileName(ConstantName.GetSE_Cursor(true)));     // 選択音（SEをここだけ変えるか･･･）
                    }

                    // ICON制御：インデックスが選択されている状態なら点滅
                    if (m_cmd_auto_target_enemy_index_select != -1)
                    {
                        // The highlighted icon's alpha runs as a triangle wave between 0 and 1 at
                        // AUTO_TARGET_ICON_FLASH_SPEED per second, and any overshoot is reflected.
                        // Example: rising from 0.9 with a step of 0.3 gives 1.2, which is clamped
                        // to 1; the direction flips and the leftover 0.2 is subtracted, giving
                        // 0.8.
                        float flash_alpha = EnemyUIs[m_cmd_auto_target_enemy_index_select].GetAutoTargetIconGetAlpha();
                        float flash_speed = Time.deltaTime * AUTO_TARGET_ICON_FLASH_SPEED;  // 点滅速度

                        while (true)
                        {
                            if (m_cmd_auto_target_enemy_icon_flash_sign)
                            {
                                // 足し算
                                flash_alpha += flash_speed;

                                if (flash_alpha >= 1.0f)
                                {
                                    // 引く
                                    m_cmd_auto_target_enemy_icon_flash_sign ^= loopCheck;
                                    flash_speed = flash_alpha - 1.0f;
                                    flash_alpha = 1.0f;
                                }
                                else
                                {
                                    break;
                                }
                            }
                            else
                            {
                                // 引き算
                                flash_alpha -= flash_speed;

                                if (flash_alpha <= 0.0f)
                                {
                                    // 足す
                                    m_cmd_auto_target_enemy_icon_flash_sign ^= loopCheck;
                                    flash_speed = 0.0f - flash_alpha;
                                    flash_alpha = 0.0f;
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }

                        EnemyUIs[m_cmd_auto_target_enemy_index_select].SetAutoTargetIconSetAlpha(flash_alpha);

                        // キー操作：　キーで明示したい
                        if (GamePadController.PUSH_CIRCLE_ONE())
                        {
                            // 攻撃
                            EnemyUIs[m_cmd_auto_target_enemy_index_select].RequestButtonPush(false);
                            // Circle presses the highlighted enemy's button and clears the
                            // highlight, so a cross press in the same frame has nothing to cancel.
                            m_cmd_auto_target_enemy_index_select = -1;
                        }

                        // Cross needs a highlight still present; a cancel hides the icon, clears
                        // the highlight and plays SE 1.
                        if (GamePadController.PUSH_CROSS_ONE() && m_cmd_auto_target_enemy_index_select != -1)
                        {
                            // キャンセル
                            EnemyUIs[m_cmd_auto_target_enemy_index_select].SetAutoTargetIconActive(false);
                            m_cmd_auto_target_enemy_index_select = -1;
                            AudioManager.Instance.SE_Play(AudioName.GetSeFileName(1));
                        }
                    }

                    // ICON固定位置制御処理
                    if (m_cmd_auto_target_enemy_index != -1 ||  m_cmd_auto_target_enemy_index_select != -1)
                    {
                        // 次の当て眼鏡は誰や→アンビルかな
                        int pos_index = m_cmd_auto_target_enemy_index;

                        // The bobbing icon follows the tapped target first and falls back to the
                        // pad highlight.
                        if (pos_index == -1)
                        {
                            pos_index = m_cmd_auto_target_enemy_index_select;
                        }

                        if (pos_index != -1)
                        {
                            // The rest position is captured only while
                            // m_cmd_auto_target_enemy_icon_anim_init is set, so later frames bob
                            // around that first Y value, even after the target changes.
                            if (m_cmd_auto_target_enemy_icon_anim_init)
                            {
                                m_cmd_auto_target_enemy_icon_anim_init = false;
                                m_cmd_auto_target_enemy_icon_anim_init_pos = EnemyUIs[pos_index].GetAutoTargetIconPosY();
                                m_cmd_auto_target_enemy_icon_anim_prev_pos = m_cmd_auto_target_enemy_icon_anim_init_pos; // prevの初期場所をセット
                            }

                            // 初期場所付近を往復
                            float mover_max = m_cmd_auto_target_enemy_icon_anim_init_pos + AUTO_TARGET_ICON_ANIM_RANGE;
                            float mover_min = m_cmd_auto_target_enemy_icon_anim_init_pos;

                            float pos = m_cmd_auto_target_enemy_icon_anim_prev_pos;

                            // The icon moves between the rest Y and the rest Y plus
                            // AUTO_TARGET_ICON_ANIM_RANGE at 110 units per second, using the same
                            // reflect-on-overshoot loop as the flash; at 60 frames per second each
                            // step is about 1.83.
                            float power = Time.deltaTime * 110;
                            while (true)
                            {
                                if (m_cmd_auto_target_enemy_icon_anim_sign)
                                {
                                    pos += power;

                                    if (pos >= mover_max)
                                    {
                                        // 引く
                                        m_cmd_auto_target_enemy_icon_anim_sign ^= loopCheck;

                                        power = pos - mover_max;
                                        pos = mover_max;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                                else
                                {
                                    pos -= power;

                                    if (pos <= mover_min)
                                    {
                                        // 足す
                                        m_cmd_auto_target_enemy_icon_anim_sign ^= loopCheck;

                                        power = mover_min - pos;
                                        pos = mover_min;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }

                            // アニメーションさせる
                            EnemyUIs[pos_index].SetAutoTargetIconPosY(pos);
                            // The position is stored as the starting point for the next frame.
                            m_cmd_auto_target_enemy_icon_anim_prev_pos = pos;
                        }
                    }
                }
                #endregion

                #region 行動可能状態
                // The event is read with a second argument of true, and each handled case below
                // resets the button data itself.
                eButtonUniqueType event_type = (eButtonUniqueType)UIManager.Instance.GetButtonEvent(eButtonActionType.Unique, true);
                switch (event_type)
                {
                    case eButtonUniqueType.Battle_Option_Auto:
                        // 自動ボタン
                        UIManager.Instance.ResetButtonData();

                        // exBool[2] is read after Option_Auto_Push, so the branches below see the
                        // mode it leaves behind.
                        Option_Auto_Push();

                        // With auto off, both target indices are cleared; outside target
                        // selection, every enemy button and icon is also switched off.
                        if (!exBool[2])
                        {
                            // 手動へ矯正
                            m_cmd_auto_target_enemy_index = -1;   // 安全策
                            m_cmd_auto_target_enemy_index_select = -1;

                            if (m_turn_state != 5)
                            {
                                // ターゲット選択にならない間はコレ
                                for (int tei = 0; tei < exInt[7]; tei++)
                                {
                                    EnemyUIs[tei].SetEnemyButtonActive(false);
                                    EnemyUIs[tei].SetAutoTargetIconActive(false);
                                }
                            }
                        }

                        // With auto on while another turn runs, the targets are cleared as well
                        // and, outside state 5, every enemy button is switched on so a target can
                        // be tapped.
                        if (other_turn && exBool[2])
                        {
                            // コマンド移行期間中はターゲット情報リセット
                            m_cmd_auto_target_enemy_index = -1;   // 安全策
                            m_cmd_auto_target_enemy_index_select = -1;

                            if (m_turn_state != 5)
                            {
                                // ターゲット選択にならない間はコレ
                                Cmd_SetAllEnemyBtnActive();
                            }
                        }

                        break;

                    case eButtonUniqueType.Battle_Option_Speed:
                        // 倍速ボタン
                        Option_Speed_Push();
                        // The speed case resets button data after Option_Speed_Push, while the
                        // auto case resets before its push.
                        UIManager.Instance.ResetButtonData();
                        break;
                }

                // Enemy button events occupy 9000 to 9009, one per enemy index, so 9003 means
                // enemy 3. A tap on a dead enemy becomes -1 and is ignored.
                if (9000 <= (int)event_type && (int)event_type <= 9009)
                {
                    int ibtnEnemyIndex = (int)event_type - 9000;

                    if (!EnemyDatas[ibtnEnemyIndex].CheckAlive())
                    {
                        ibtnEnemyIndex = -1;
                    }

                    if (exBool[2] /*自動 */&& other_turn && ibtnEnemyIndex >= 0)
                    {
                        // 自動時かつ移行期間中
                        AudioManager.Instance.SE_Play(AudioName.GetSeFileName(72));

                        // Tapping the current target again clears it; tapping another enemy makes
                        // it the only one with its icon shown.
                        if (m_cmd_auto_target_enemy_index == ibtnEnemyIndex)
                        {
                            // 同じもの
                            EnemyUIs[m_cmd_auto_target_enemy_index].SetAutoTargetIconActive(false);
                            m_cmd_auto_target_enemy_index = -1;
                            m_cmd_auto_target_enemy_index_select = -1;
                        }
                        else
                        {
                            m_cmd_auto_target_enemy_index = ibtnEnemyIndex;

                            for (int tei = 0; tei < exInt[7]; tei++)
                            {
                                if (tei != m_cmd_auto_target_enemy_index)
                                {
                                    EnemyUIs[tei].SetAutoTargetIconActive(false);
                                }
                            }

                            EnemyUIs[m_cmd_auto_target_enemy_index].SetAutoTargetIconActive(true);
                        }
                    }


                    // Enemy button data is reset whether or not the tap was used.
                    UIManager.Instance.ResetButtonData();
                }
                #endregion
                break;
        }
    }

    /// <summary>
    /// Switches on the button of every enemy below exInt[7], dead or alive.
    /// </summary>
    private void Cmd_SetAllEnemyBtnActive()
    {
        // 演出が終わるまでは（制御下では）つかないように
        for (int tei = 0; tei < exInt[7]; tei++)
        {
            EnemyUIs[tei].SetEnemyButtonActive(true);
        }
    }

    // コマンドボタン取得 Attack
    private GameObject Cmd_GetAttackBtn()
    {
        // Each getter searches under exObj[1] on every call, so it only works after TurnCreateUI
        // has set exObj[1].
        return exObj[1].transform.Find(CMD_ATTACK_BTN_PATH).gameObject;
    }
    // コマンドボタン取得 Skill
    private GameObject Cmd_GetSkillBtn()
    {
        return exObj[1].transform.Find(CMD_SKILL_BTN_PATH).gameObject;
    }
    // コマンドボタン取得 Guard
    private GameObject Cmd_GetGuardBtn()
    {
        return exObj[1].transform.Find(CMD_GUARD_BTN_PATH).gameObject;
    }

    // =-------------------
    // →Initialize系（これは常駐チェックしか使わない）
    #endregion

    #region TurnCreateUI
    /// <summary>
    /// 戦闘UIの生成と必要なリソースのロード開始
    /// </summary>
    private void TurnCreateUI()
    {
        // 初期化
        int ix;

        // よく使うやつ、デフォルトでまとめておく
        SaveDataManager sm = SaveDataManager.Instance;
        LoadDataManager lm = LoadDataManager.Instance;
        CacheManager cm = CacheManager.Instance;

        // 全ボタンを飛べないようにします（コマンド入力開始前にオンにしてください）
        UIManager.Instance.SetEventSystemEnable(false);

        // 倍速確認
        m_battle_speed = sm.Sys_GetBattleSpeed();

        // 抽選結果を取ってくる
        m_encount_id = cm.m_encountTableIndex;

        // m_unset_bg stays true until Turn_EnemyEffLoadWait sees the background load finish and
        // assigns the sprite.
        m_unset_bg = true;
        cm.LoadBattleBG(lm.m_encount_i[m_encount_id, 5]);

        // 個別配置
        exObj[2] = GameObject.FindGameObjectWithTag("Battle/BG/BackHide");
        // Later code reaches these objects only by slot number, for example exObj[1] for the
        // command buttons and exObj[3] for the back button.
        exObj[0] = GameObject.FindGameObjectWithTag("Battle/Button/Canvas");
        exObj[1] = GameObject.FindGameObjectWithTag("Battle/Button/Command");   // コマンド
        exObj[3] = GameObject.FindGameObjectWithTag("Battle/Button/Back");   // 戻る戻る
        exObj[4] = GameObject.FindGameObjectWithTag("Battle/Button/BackHide");   // ターゲット防具専用の戻る
        exObj[5] = GameObject.FindGameObjectWithTag("Battle/EnemyUI/Canvas");    // 敵UIのキャンバス
        exObj[7] = GameObject.FindGameObjectWithTag("Battle/HeaderMessage/Parent");    // ヘッダーメッセージ制御するやつ
        exObj[8] = GameObject.FindGameObjectWithTag("Battle/Button/Command/Cursol");    // コマンドのカーソル
        exObj[9] = GameObject.FindGameObjectWithTag("Battle/Button/Option_2");  // オプション表示
        exObj[10] = GameObject.FindGameObjectWithTag("Battle/Result/Canvas");    // リザルト

        // ViewListの初期化
        TurnView_Initialize();

        // まずはチュートリアル待ってたらしっておく
        Tuto_Initialize();

        // プレイヤー初期化
        UI_Player_Initialize();

        // 敵UIの初期化
        UI_Enemy_Initialize();

        // オプションUIの初期化
        UI_Option_Initialize();

        // 逃げるUI
        Esc_Initialize();

        // プレイヤー死亡チェック機構
        PlayerDead_Initialize();

        // 戦況
        Situation_Initialize();

        // 会話
        Talk_Initialize();

        // スキルボタン系初期化
        Skill_Initialize();

        // These objects are switched off only after every Initialize call above has run.
        exObj[2].SetActive(false);
        exObj[1].SetActive(false);
        exObj[3].SetActive(false);
        exObj[4].SetActive(false);
        exObj[7].SetActive(false);
        exObj[9].SetActive(false);
        exObj[10].SetActive(false);

        #region プレイヤー
        // PlayerUIの作成   --------------------------------------------------
        // 社内パーティの数
        exInt[9] = sm.Party_GetCount(-1);

        // The party size from Party_GetCount(-1) becomes exInt[9], the length of PlayerDatas and
        // PlayerUIs; each PlayerData gets its order index and the character ID at that order.
        PlayerDatas = new PlayerData[exInt[9]];
        int[] cwp = new int[] { -1, -1, -1, -1 };
        for (ix = 0; ix < exInt[9]; ix++)
        {
            int chara_index = sm.Party_GetCharacterIDAtOrder(ix, -1);

            cwp[ix] = chara_index;

            // プレイヤークラスのデータを作成。これ
            PlayerDatas[ix] = new PlayerData(true, ix, chara_index);    // pc_flag, order_index, chara_index
        }

        exCanvas[0] = GameObject.FindGameObjectWithTag("Battle/Player/Canvas").GetComponent<CanvasGroup>();

        // プレイヤーUIを作成
        GameObject player_parent = GameObject.FindGameObjectWithTag("Battle/Player/Space");
        PlayerUIs = new PlayerUIController[exInt[9]];

        for (ix = 0; ix < exInt[9]; ix++)
        {
            // チェックは途中でキャッシュから生成するようになった
            PlayerUIs[ix] = Instantiate(SelfData.PlayerPrefab, player_parent.transform).GetComponent<PlayerUIController>();
            // Each UI receives the scene, the images for the character's self ID, its data and its
            // order index.
            PlayerUIs[ix].Initialize(this, GetPlayerImages(PlayerDatas[ix].GetSelfID()), PlayerDatas[ix], ix);
        }

        // カーソルだけは一斉フルアクセス即時全適用してくれるならしてくれると思ったので実験する処理
        for (ix = 0; ix < exInt[9]; ix++)
        {
            // Every cursor is switched on only around RequestChildDataReset and switched off again
            // right after it.
            PlayerUIs[ix].SetCursolActive(true);
        }

        GameObject.FindGameObjectWithTag("Battle/Player/Space").GetComponent<ButtonArrowAnimation>().RequestChildDataReset();

        // カーソルを非表示に戻す処理
        for (ix = 0; ix < exInt[9]; ix++)
        {
            PlayerUIs[ix].SetCursolActive(false);
        }

        #endregion

        #region 敵生成
        // 敵 -----------------------------
        m_dead_enemy_ids.Clear();
        lm.Encount_GetEnemyIDs(m_encount_id);
        int loop_max = 0;
        // Counts the used slots among the first five encounter entries, where -1 marks an empty
        // slot.
        for (ix = 0; ix < 5; ix++)
        {
            if (cm.m_encount_enemy_ids[ix] != -1)
            {
                loop_max++;
            }
        }

        exInt[7] = loop_max;


        // シーン上には配置しないので、こちらですべて始末する
        EnemyDatas = new EnemyData[loop_max];
        int loop_max_enemy_only = 0;

        // Enemies are packed without gaps, and the original slot position ix is passed along as
        // well. Example: IDs {4, -1, 7, -1, -1} give exInt[7] = 2, with enemy 0 from slot 0 and
        // enemy 1 from slot 2.
        for (ix = 0; ix < 5; ix++)
        {
            if (cm.m_encount_enemy_ids[ix] == -1)
            {
                continue;
            }

            EnemyDatas[loop_max_enemy_only] = new EnemyData(false
                , loop_max_enemy_only
                , cm.m_encount_enemy_ids[ix]
                , cm.m_encount_enemy_ids
                , ix);   // _enemy_iならEncountリストをそのまま入れればいい

            loop_max_enemy_only++;
        }



        #endregion


        #region 敵のエフェクトロード

        m_enemy_eff_objs = null;
        // There is one effect slot per enemy, in the same order; each slot starts null and is
        // filled by its load callback.
        m_enemy_eff_objs = new GameObject[exInt[7]];
        for (ix = 0; ix < exInt[7]; ix++)
        {
            EnemyEffLoad(ix, EnemyDatas[ix].GetSelfID());
        }

        #endregion

        exCanvas[1] = GameObject.FindGameObjectWithTag("Battle/EnemyUI/Canvas").GetComponent<CanvasGroup>();

        // 敵UIを作成
        GameObject enemi_parent = GameObject.FindGameObjectWithTag("Battle/EnemyUI/Space");
        EnemyUIs = new EnemyUIController[exInt[7]];
        for (ix = 0; ix < exInt[7]; ix++)
        {
            EnemyUIs[ix] = Instantiate(SelfData.EnemyPrefab, enemi_parent.transform).GetComponent<EnemyUIController>();
            EnemyUIs[ix].Initialize(EnemyDatas[ix], ix);
        }

        // カーソルだけは一斉フルアクセス即時全適用してくれるならしてくれると思ったので実験する処理
        for (ix = 0; ix < exInt[7]; ix++)
        {
            EnemyUIs[ix].SetCursolActive(true);
        }

        GameObject.FindGameObjectWithTag("Battle/EnemyUI/Space").GetComponent<ButtonArrowAnimation>().RequestChildDataReset();

        // カーソルを非表示に戻す処理
        for (ix = 0; ix < exInt[7]; ix++)
        {
            EnemyUIs[ix].SetCursolActive(false);
        }

        // 行動順決定（引数は味方と敵の配列化したパラメータ）
        ActionOrders = new sActionOrder[exInt[9] + exInt[7]];

        // 数値表示用
        BattleNumberCtrl = GameObject.FindGameObjectWithTag("Battle/BattleNumber/Space").GetComponent<BattleNumberCreator>();
        // ピンチ用
        PinchiCtrl = gameObject.GetComponent<RectPinchi>();

        #endregion

        // 並び順のUI生成（敵の生成が終わっていないとだめ）
        OrderUI_CheckCtrl();
        // Runs after both data arrays exist, because it takes both.
        m_order_ui_ctrl.SetCharacterIcon(PlayerDatas, EnemyDatas);


        // パソコン版デバッグ再生で遅延時間足りないので一旦ここで待機して、しかも一回だけロード前（状態切り替え前）にウェイトを飛ばしてみる
        RequestTurnChange(14);     // ロード待ち
    }

    /// <summary>
    /// 指定した敵のエフェクトをロード
    /// </summary>
    /// <param name="_index">インデックス</param>
    /// <param name="_id">dbid</param>
    private void EnemyEffLoad(int _index, int _id)
    {
        m_enemy_eff_objs[_index] = null;
        // The load is asynchronous: the slot is nulled first, and the Completed callback stores
        // the result at the captured _index, so the polling in Turn_EnemyEffLoadWait sees it only
        // once loading ends.
        UnityEngine.AddressableAssets.Addressables.LoadAsset<GameObject>(Effect_GetPath(LoadDataManager.Instance.m_enemy_s[_id, 1])).Completed += (_e) =>
        {
            m_enemy_eff_objs[_index] = _e.Result;
        };
    }

    /// <summary>全部ロードが終わったら敵にはもう他の処理ないので</summary>
    private void Turn_EnemyEffLoadWait()
    {
        // Returns early while any enemy effect slot is still null, so the state stays the same and
        // the check repeats on the next call.
        for (int cnt_eff_idx = 0; cnt_eff_idx < exInt[7]; cnt_eff_idx++)
        {
            if (m_enemy_eff_objs[cnt_eff_idx] == null)
            {
                return;
            }
        }

        // The background sprite is assigned once, after CacheManager reports that loading has
        // finished; only after that is state 1 requested.
        if (m_unset_bg)
        {
            if (CacheManager.Instance.CheckLoadingBattleBG())
            {
                return;
            }
            else
            {
                m_unset_bg = false;
                UnityEngine.GameObject.FindGameObjectWithTag("Battle/BG/Main").GetComponent<UnityEngine.UI.Image>().sprite = CacheManager.Instance.GetBattleBG();
            }
        }

        // 再生可能
        RequestTurnChange(1);
    }
    #endregion
}
