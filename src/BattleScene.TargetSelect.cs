using UnityEngine.SceneManagement;
using UnityEngine;
using System.Linq;

public partial class BattleScene : BaseScene
{
    /// <summary> exObj インデックス指定 </summary>
    private enum eExObjType { TargetWindow, TargetBtnAttack, TargetBtnSkill, TargetBtnOk, TermWindow, WinSituation }

    /// <summary>
    /// Runs once per call while targets are being chosen. Pad presses are only turned into
    /// RequestBtnClick calls here, and the button event read further down decides what happens, so
    /// a pad press and a tap end up on the same path.
    /// </summary>
    private void TurnTargetSelect()
    {
        // When Situation_ButtonProc returns true, pad handling is skipped for this call, but the
        // button event below is still read.
        var situation = Situation_ButtonProc(false);

        if (!situation)
        {
            // Right gives +1 and left gives -1. Right wins when both are pressed in the same call.
            var index_sp = GamePadController.PUSH_RIGHT_ONE() ? 1 : 0;

            if(index_sp == 0)
            { index_sp = GamePadController.PUSH_LEFT_ONE() ? -1 : 0; }

            // The cursor only moves for single-target selections, because an all-target selection
            // has no single index to move.
            if (!m_target_sel_all && index_sp != 0)
            {
                var index = m_target_sel_index;
                // The wrap limit is the enemy count when enemies are targeted and the player count
                // otherwise.
                var max = m_target_sel_enemy ? exInt[(int)eExIntType.TargetComTotal] : exInt[(int)eExIntType.PlayerComTotal];

                // Steps and wraps until the alive state matches the selection mode: alive targets
                // normally, dead ones when m_target_sel_dead_only is set. Example: max 3, index 2,
                // step +1 gives 3, which wraps to 0; if enemy 0 is dead it goes on to 1.
                while (true)
                {
                    // If m_target_sel_index is -1, a step of -1 gives -2, which wraps to max - 1,
                    // and a step of +1 gives 0.
                    index += index_sp;

                    if (index >= max)
                    { index = 0; }
                    else if (index < 0)
                    { index = max - 1; }

                    var check_alive = (m_target_sel_enemy) ? EnemyDatas[index].CheckAlive() : PlayerDatas[index].CheckAlive();

                    if (!m_target_sel_dead_only)
                    {
                        if (check_alive)
                        { break; }
                    }
                    else
                    {
                        if (!check_alive)
                        { break; }
                    }
                }

                // Clicks the found target's button so that the mapping below treats it exactly
                // like a tap on that target.
                if (m_target_sel_enemy)
                { UIManager.RequestBtnClick(EnemyUIs[index].GetBtn()); }
                else
                {  UIManager.RequestBtnClick(PlayerUIs[index].GetBtn()); }

                // The search returned to the current target, so it is the only candidate.
                // Resetting to -1 makes the simulated click count as a fresh pick instead of a
                // second press, which would confirm the action.
                if(index == m_target_sel_index)
                { m_target_sel_index = -1; }
            }

            // Circle clicks the command button that matches the current action. The Attack/Skill
            // cases below then set push_index to the current target, and that confirms it.
            if (GamePadController.PUSH_CIRCLE_ONE())
            {
                if (exInt[(int)eExIntType.SelectIndex] == (int)eTurnTargetAction.Attack)
                { UIManager.RequestBtnClick(Cmd_GetAttackBtn()); }

                if (exInt[(int)eExIntType.SelectIndex] == (int)eTurnTargetAction.Skill)
                { UIManager.RequestBtnClick(Cmd_GetSkillBtn()); }
            }

            // Cross forwards a click to the TargetBtnOk object held in exObj.
            if (GamePadController.PUSH_CROSS_ONE())
            { UIManager.RequestBtnClick(exObj[(int)eExObjType.TargetBtnOk]); }
        }

        // -1 means no target was pressed this call.
        int push_index = -1;

        var event_btn_i = SingletonMonoBehaviour<UIManager>.Instance.GetButtonEvent();
        var event_btn = (eButtonUniqueType)event_btn_i;
        switch (event_btn)
        {
            case eButtonUniqueType.Menu_Back:
                // Back closes the target UI with the current settings and returns to action
                // selection. For a skill the skill list is shown again so the player can pick
                // another one.
                TargetSelect_UISetting(false, false, m_target_sel_enemy, m_target_sel_self_only, m_target_sel_all, m_target_sel_dead_only, exInt[(int)eExIntType.TargetSelect], exInt[(int)eExIntType.TargetIndex]);
                RequestTurnChange((int)VIEW_COURSE.本戦_行動選択);

                if (exInt[(int)eExIntType.SelectIndex] == (int)eTurnTargetAction.Skill)
                { Skill_SetActive(true, false); }
                return;

            case eButtonUniqueType.Battle_Command_Attack:
                // Pressing the active command button again reports the current target, which leads
                // to the confirm branch. If no target is highlighted yet (-1), nothing happens.
                if (exInt[(int)eExIntType.SelectIndex] == (int)eTurnTargetAction.Attack)
                { push_index = m_target_sel_index; }
                break;

            case eButtonUniqueType.Battle_Command_Skill:
                if (exInt[(int)eExIntType.SelectIndex] == (int)eTurnTargetAction.Skill)
                { push_index = m_target_sel_index; }
                break;
        }

        if (m_target_sel_enemy)
        {
            // Enemy buttons Battle_Friend_No0 through Battle_Friend_No0 + 9 map to enemy indexes
            // 0–9. For example, Battle_Friend_No0 + 3 gives 3.
            if (event_btn >= eButtonUniqueType.Battle_Friend_No0 && event_btn <= eButtonUniqueType.Battle_Friend_No0 + 9)
            { push_index = event_btn_i - (int)eButtonUniqueType.Battle_Friend_No0; }
        }
        else  //プレイヤーの味方対象である
        {
            // Player buttons My_02Mybox_00 through My_02Mybox_00 + 3 map to player indexes 0–3.
            if (event_btn >= eButtonUniqueType.My_02Mybox_00 && event_btn <= eButtonUniqueType.My_02Mybox_00 + 3)
            { push_index = event_btn_i - (int)eButtonUniqueType.My_02Mybox_00; }
        }

        if (push_index != -1)
        {
            // With an all-target action, any target press confirms at once and passes -1 as the
            // target index.
            if (m_target_sel_all)  //全体対象
            {
                SingletonMonoBehaviour<AudioManager>.Instance.SE_Play(AudioName.GetSeFileName(eSE_Name.決定));
                TurnTarget_PlayerChange(true, exInt[(int)eExIntType.TargetSelect], -1);
                return;
            }

            // A new target plays the cursor sound and a repeat press plays the decide sound, which
            // matches the move-or-confirm split just below.
            if (push_index != m_target_sel_index)
            { SingletonMonoBehaviour<AudioManager>.Instance.SE_Play(AudioName.GetSeFileName(ConstantName.GetSE_Cursor())); }
            else  //同一ターゲット
            { SingletonMonoBehaviour<AudioManager>.Instance.SE_Play(AudioName.GetSeFileName(eSE_Name.決定)); }

            // A second press on the highlighted target confirms the action for that target.
            if (push_index == m_target_sel_index)
            {
                TurnTarget_PlayerChange(true, exInt[(int)eExIntType.TargetSelect], m_target_sel_index);
                return;
            }

            // A first press only moves the highlight. Confirming needs another press of the same
            // target or of the command button.
            m_target_sel_index = push_index;

            if (m_target_sel_enemy)
            {
                // The chosen enemy has its colour restored and is given order 0, and every other
                // enemy is darkened with ENEMY_SELECT_OTHER_DARK_ALPHA.
                EnemyUI_RequestOrder();

                for (var i = 0; i < exInt[(int)eExIntType.TargetComTotal]; ++i)
                {
                    if (m_target_sel_index == i)
                    {
                        Effect_ColorOff(EnemyEffs[i]);
                        Effect_OrderSet(EnemyEffs[i], 0);
                    }
                    else
                    { Effect_DarkOn(EnemyEffs[i], ENEMY_SELECT_OTHER_DARK_ALPHA); }
                }
            }
        }
    }
    /// <summary>
    /// With _next true it records _action for the controlled player and moves forward; with _next
    /// false it steps back to an earlier player. _target is a target index or -1 for all targets.
    /// _auto_continue together with All skips every window and UI change (no_window).
    /// </summary>
    private void TurnTarget_PlayerChange(bool _next, int _action = -1, int _target = -1, bool _auto_continue = false)
    {
        // is_self records whether the target side is the player's own party.
        bool is_self = !m_target_sel_enemy;
        int index;

        var speed_rate = GetBattleSpeedRate();

        var loadM = SingletonMonoBehaviour<LoadDataManager>.Instance;
        bool all_action = (_action == (int)eTurnTargetAction.All);
        bool no_window = _auto_continue && all_action;    //事前設定済

        switch (_action)
        {
            case (int)eTurnTargetAction.Attack:
            case (int)eTurnTargetAction.Skill:
                // Attack and Skill are both stored with action kind Attack and told apart by the
                // normal flag. The skill id, its database location column and whether its calc
                // type selects dead characters all come from the TargetSkill slot.
                var normal = (_action == (int)eTurnTargetAction.Attack);    //通常攻撃
                var calc_type = loadM.Skill_GetCalcType(exInt[(int)eExIntType.TargetSkill]);

                PlayerDatas[exInt[(int)eExIntType.ControllPlayerIndex]].Action_Set(
                        new sBattleActionData((int)eTurnTargetAction.Attack,
                                            exInt[(int)eExIntType.TargetSkill],
                                            normal, false, is_self, m_target_sel_all,
                                            _target, loadM.m_skill_i[exInt[(int)eExIntType.TargetSkill], (int)eLoadSkillDB_int.場所],
                                            calc_type,
                                            calc_type.CheckSelectDeadCharacter())
                        );
                break;

            case (int)eTurnTargetAction.Wait:
            // Wait and All store only the action kind. _action values outside these four cases
            // store nothing.
            case (int)eTurnTargetAction.All:
                PlayerDatas[exInt[(int)eExIntType.ControllPlayerIndex]].Action_Set(
                        new sBattleActionData(_action)
                        );
                break;
        }

        if (all_action)
        {
            // An All action copies the same action to every later player. Example: controlled
            // index 1 with PlayerComTotal 4 sets players 2 and 3.
            for (index = exInt[(int)eExIntType.ControllPlayerIndex] + 1; index < exInt[(int)eExIntType.PlayerComTotal]; ++index)
            {
                PlayerDatas[index].Action_Set(
                        new sBattleActionData(_action)
                        );
            }
        }

        // Shows the chosen action's name above the controlled player. All has no case here, so for
        // it only an active stop buff can produce a message.
        if (_next && !no_window)
        {
            string message = string.Empty;
            switch (_action)
            {
                case (int)eTurnTargetAction.Attack:
                    message = LocaleTextNames.GetLocaleText((int)eLocaleTextNames.通常攻撃);
                    break;

                case (int)eTurnTargetAction.Skill:

                    message = loadM.m_skill_s[exInt[(int)eExIntType.TargetSkill],(int)eLoadSkillDB_txt.名前];
                    break;

                case (int)eTurnTargetAction.Wait:
                    message = LocaleTextNames.GetLocaleText((int)eLocaleTextNames.待機);
                    break;
            }

            // An active stop buff replaces the action name with the buff's name.
            var stop = PlayerDatas[exInt[(int)eExIntType.ControllPlayerIndex]].Buff_GetActiveStop();
            if (stop != eBuffKind.None)
            { message = stop.GetName(); }

            if(!string.IsNullOrEmpty(message))
            { PlayerUIs[exInt[(int)eExIntType.ControllPlayerIndex]].ActionWindowShow(message); }
        }

        // After a single player's action is committed, that player's UI turns grayscale to show it
        // is done.
        if (!all_action && _next)
        { PlayerUIs[exInt[(int)eExIntType.ControllPlayerIndex]].RequestGrayScaleOn(); }

        // player_sel_proc true means every player has chosen and the turn starts. False means
        // command selection carries on for another player.
        bool player_sel_proc = true;
        if (!all_action)
        {
            if (_next)
            {
                // Control passes to the next later player whose command selection is enabled.
                // Example: index 0 with player 1 disabled and player 2 enabled moves to 2. If none
                // is found, selection ends.
                for (index = exInt[(int)eExIntType.ControllPlayerIndex] + 1; index < exInt[(int)eExIntType.PlayerComTotal]; ++index)
                {
                    if (PlayerDatas[index].CheckCommandSeletcEnable())
                    {
                        exInt[(int)eExIntType.ControllPlayerIndex] = index;
                        player_sel_proc = false;
                        break;
                    }
                }
            }
            else
            {
                // Going back always stays in selection. The search runs backwards, and the index
                // is left unchanged if no earlier player is selectable.
                player_sel_proc = false;

                for (index = exInt[(int)eExIntType.ControllPlayerIndex] - 1; index >= 0; --index)
                {
                    if (PlayerDatas[index].CheckCommandSeletcEnable())
                    {
                        exInt[(int)eExIntType.ControllPlayerIndex] = index;
                        break;
                    }
                }

                // Removes the action window and grayscale from the player now in control, undoing
                // the display of that player's earlier commit.
                PlayerUIs[exInt[(int)eExIntType.ControllPlayerIndex]].ActionWindowHide();
                PlayerUIs[exInt[(int)eExIntType.ControllPlayerIndex]].RequestGrayScaleOff();
            }
        }

        if(!no_window)
        { PlayerUI_SelectPlayerFrontOrder(exInt[(int)eExIntType.ControllPlayerIndex], player_sel_proc); }

        // Stepping back is allowed only when this was a backwards move that landed on the
        // TurnBackLimitPlayerIndex player.
        exBool[(int)eExBoolType.TurnBackEnable] = !_next && (exInt[(int)eExIntType.ControllPlayerIndex] == exInt[(int)eExIntType.TurnBackLimitPlayerIndex]);

        if (!no_window)
        { TargetSelect_UISetting(player_sel_proc, false, m_target_sel_enemy, m_target_sel_self_only, m_target_sel_all, m_target_sel_dead_only, exInt[(int)eExIntType.TargetSelect], exInt[(int)eExIntType.TargetIndex]); }

        // When selection is finished, views are queued to hide the options and the command panel,
        // a wait is added, the pre-turn views are queued, and the turn is initialised and switched
        // to the reaction course.
        if (player_sel_proc)
        {
            if (!no_window)
            {
                // The index is taken before Add, so ViewList[index] is the entry just added. Every
                // duration is scaled by speed_rate.
                index = ViewList.Count;
                ViewList.Add(new BattleViewData(VIEW_KIND_OPTION_HIDE_2, true));
                ViewList[index].OptionHide2_Setting(SelfData.OptionHideTime * speed_rate);
                //--
                index = ViewList.Count;
                ViewList.Add(new BattleViewData(VIEW_KIND_COMMAND_HIDE_MOVE_Y));
                ViewList[index].CommandHideMoveY_Setting(SelfData.CommandMoveHideDownTime * speed_rate, SelfData.CommandMoveHideDownDelay * speed_rate);
            }

            // This wait is queued even when no_window is set, so an auto-continued All still
            // pauses before the turn.
            index = ViewList.Count;
            ViewList.Add(new BattleViewData());
            ViewList[index].Wait_Setting(SelfData.CommandAfterWait * speed_rate);

            if(!no_window)
            { Target_TurnStartPrevSetting(); }

            Situation_RequestHide();
            TurnCalcInitialize();

            RequestTurnChange((int)VIEW_COURSE.リアクション);
        }
        else
        {
            // Resets the menu cursor to its first entry for the next player, then queues the
            // command panel to drop down and slide back in from the right.
            exInt[(int)eExIntType.SelectIndex] = 0;

            index = ViewList.Count;
            ViewList.Add(new BattleViewData(VIEW_KIND_COMMAND_HIDE_MOVE_Y));
            ViewList[index].CommandHideMoveY_Setting(SelfData.CommandMoveHideDownTime * speed_rate, SelfData.CommandMoveHideDownDelay * speed_rate);

            index = ViewList.Count;
            ViewList.Add(new BattleViewData(VIEW_KIND_COMMAND_SHOW_MOVE_X, true));
            ViewList[index].CommandShowMoveX_Setting(0, SelfData.CommandMoveShowRightTime * speed_rate, SelfData.CommandMoveShowRightDelay * speed_rate);

            RequestTurnChange((int)VIEW_COURSE.本戦_行動選択);
        }
    }
    /// <summary>
    /// Queues, in order, the views that hide the action windows, clear all grayscale, switch the
    /// player UIs to their small turn layout, and move the camera, all timed by speed_rate.
    /// </summary>
    private void Target_TurnStartPrevSetting()
    {
        int index;

        var speed_rate = GetBattleSpeedRate();

        index = ViewList.Count;
        ViewList.Add(new BattleViewData(VIEW_KIND_PLAYER_UI_AC_WINDOW_HIDE, true));
        ViewList[index].PlayerUIAcWindowHide_Setting();

        index = ViewList.Count;
        ViewList.Add(new BattleViewData(VIEW_KIND_PLAYER_UI_ALL_GRAY_OFF, true));
        ViewList[index].PlayerUIAllGrayOff_Setting();

        index = ViewList.Count;
        ViewList.Add(new BattleViewData(VIEW_KIND_PLAYER_UI_TURN_SMALL_ON, true));
        ViewList[index].PlayerUITurnSmallOn_Setting(SelfData.PlayerUITurnSmallOnTime * speed_rate);

        //カメラ寄り
        index = ViewList.Count;
        ViewList.Add(new BattleViewData(1500, true));
        // QUESTION: only the time is given; with the defaults no centre, zoom or offset is set
        // (zoom reset). Which centre/zoom this camera move wants can't be worked out.
        ViewList[index].PinchiUpdate_Setting(SelfData.UpZoomTime * speed_rate);
    }

    /// <summary> チュートリアル処理 </summary>
    private enum eTutoProcKind { Init, InStart, ArrowMove, InBtnEnable, InBtnSelect, OutStart, Reset }
    /// <summary> 製作するターゲット : TURO_TARGET_END == 終了状態 </summary>
    private enum eTutoMakeTarget { Back, TurnArrow, TurnGuard, TurnPlus, TURO_TARGET_END = TurnPlus }

    /// <summary>
    /// Hides the tutorial canvas and clears the cached filter, arrow, hard-key and scroll
    /// references, leaving the proc at Init so the next Update_Tuto call starts from the beginning
    /// again.
    /// </summary>
    private void Tuto_Initialize()
    {
        m_tuto_canvas.GetComponent<Canvas>().enabled = false;
        m_tuto_canvas.SetActive(false);

        m_tuto_proc = (int)eTutoProcKind.Init;
        m_tuto_filter = null;
        m_tuto_arrow = null;
        m_tuto_hard = null;
        m_tuto_scroll = null;
    }
    /// <summary>
    /// The default tutorial is checked first, and the quest check only runs when the default one is
    /// not needed.
    /// </summary>
    private bool Tuto_CheckNeed()
    {
        var tuto_def = Tuto_CheckNeedDef();

        if (tuto_def)
        { return tuto_def; }

        return Tuto_CheckNeedQuest();
    }
    /// <summary>
    /// True while the battle-opened event flag is still unset.
    /// </summary>
    private bool Tuto_CheckNeedDef()
    //開始チュートリアル有か
    { return !SingletonMonoBehaviour<EventManager>.Instance.CheckFlag((int)EventManager.eEV_FR_OPEN.戦闘); }
    /// <summary>
    /// Needs both an unset quest tutorial flag and m_quest_eff_proc being true.
    /// </summary>
    private bool Tuto_CheckNeedQuest()
    //初回クエスト半回復有か
    { return !SingletonMonoBehaviour<EventManager>.Instance.CheckFlag((int)EventManager.eEV_FR_OPEN.outorg_quest_tutorial_f) && m_quest_eff_proc; }

    /// <summary>
    /// Steps the tutorial state machine: Init, InStart (fade-in), then ArrowMove or straight to the
    /// window for Back, InBtnEnable, and InBtnSelect. After that it goes to OutStart, which loops
    /// back to the next target, or to Reset, which fades out and finishes.
    /// </summary>
    private void Update_Tuto()
    {
        switch(m_tuto_proc)
        {
            case (int)eTutoProcKind.Init:
                Update_Tuto_Init();
                break;

            case (int)eTutoProcKind.InStart:
                // The rate falls from 1 to 0 over the last 0.15 s before m_turo_end_time, so the
                // filter alpha rises to TUTO_BACK_FADE_MAX. Example: 0.05 s left gives a rate of
                // 0.333 and an alpha of 0.667 × max.
                var in_rate_1 = Mathf.Clamp01((m_turo_end_time - Time.time) / 0.15f);
                m_tuto_filter.SetAlpha((1f - in_rate_1) * TUTO_BACK_FADE_MAX);

                if (in_rate_1 <= 0)
                {
                    //作成先チュートリアルを判断
                    var first = (int)eTutoMakeTarget.TurnArrow;
                    // The sequence starts at Back only when the quest tutorial is pending;
                    // otherwise it starts at TurnArrow.
                    if (Tuto_CheckNeedQuest())
                    { first = (int)eTutoMakeTarget.Back; }

                    Tuto_CreateTarget(first);
                }
                break;

            case (int)eTutoProcKind.ArrowMove:
                Update_Tuto_ArrowMove();
                break;

            case (int)eTutoProcKind.InBtnEnable:
                // The scroll is driven every call, and the window button stays disabled until 1.5
                // s after the window opened.
                m_tuto_scroll.HardkeyScroll(false, 0, true, TUTO_SCROLL_SPEED);
                var in_rate_2 = Mathf.Clamp01((m_turo_end_time - Time.time) / 1.5f);

                if(in_rate_2 <= 0)
                {
                    Tuto_SetWindowBtnActive(Tuto_GetWindow().transform, true);
                    m_tuto_proc = (int)eTutoProcKind.InBtnSelect;
                    // Button events are reset here, before InBtnSelect first reads them.
                    SingletonMonoBehaviour<UIManager>.Instance.ResetButtonData();
                }
                break;

            case (int)eTutoProcKind.InBtnSelect:
                m_tuto_scroll.HardkeyScroll(false, 0, true, TUTO_SCROLL_SPEED);
                m_tuto_hard.RequestProc(0, 0, false);

                // Cross clicks the window's button, which the event switch below handles the same
                // way as a tap.
                if (GamePadController.PUSH_CROSS_ONE())
                { UIManager.RequestBtnClick(Tuto_GetWindow().transform.Find(TUTO_WINDOW_BTN).gameObject); }

                var event_btn = (eButtonUniqueType)SingletonMonoBehaviour<UIManager>.Instance.GetButtonEvent();
                switch (event_btn)
                {
                    case eButtonUniqueType.Menu_Common_Yse:
                        //↓
                        Tuto_SetWindowActive(false);
                        Tuto_DestroyTarget();

                        //終了状態確認
                        var on_end = m_tuto_target >= (int)eTutoMakeTarget.TURO_TARGET_END;

                        // After the Back page (0), the sequence continues only if the default
                        // tutorial is also needed. A quest-only tutorial therefore shows just the
                        // Back page.
                        if (!on_end && m_tuto_target == 0)
                        {
                            on_end |= !Tuto_CheckNeedDef();
                        }

                        //さらに対象チュートリアルがあれば
                        if (!on_end)
                        {
                            // OutStart waits 0.15 s and then builds the next target. Reset fades
                            // the filter out over 0.25 s.
                            m_tuto_proc = (int)eTutoProcKind.OutStart;
                            m_turo_end_time = Time.time + 0.15f;
                        }
                        else
                        {
                            m_tuto_proc = (int)eTutoProcKind.Reset;
                            m_turo_end_time = Time.time + 0.25f;
                        }
                        break;

                    default:
                        break;
                }
                break;

            case (int)eTutoProcKind.OutStart:
                // OutStart changes no alpha; it only waits before moving on to target
                // m_tuto_target + 1.
                var out_rate_1 = Mathf.Clamp01((m_turo_end_time - Time.time) / 0.15f);

                if(out_rate_1 <= 0)
                { Tuto_CreateTarget(m_tuto_target + 1); }
                break;

            case (int)eTutoProcKind.Reset:
                var out_rate_2 = Mathf.Clamp01((m_turo_end_time - Time.time) / 0.25f);
                // The filter fades from TUTO_BACK_FADE_MAX down to 0 as the rate falls.
                m_tuto_filter.SetAlpha(out_rate_2 * TUTO_BACK_FADE_MAX);

                if(out_rate_2 <= 0)
                {
                    // Tuto_Initialize clears only the tutorial fields, so the checks below still
                    // see the event flags and m_quest_eff_proc. Each pending tutorial has its flag
                    // set, so it will not run again.
                    Tuto_Initialize();

                    //全チュートリアル終了
                    if (Tuto_CheckNeedDef())    //デフォチュートリアルあり
                    { SingletonMonoBehaviour<EventManager>.Instance.ms_EV_EF_ON((int)EventManager.eEV_FR_OPEN.戦闘); }
                    if (Tuto_CheckNeedQuest())  //クエストチュートリアルあり
                    { SingletonMonoBehaviour<EventManager>.Instance.ms_EV_EF_ON((int)EventManager.eEV_FR_OPEN.outorg_quest_tutorial_f); }

                    //制御
                    RequestTurnChange((int)VIEW_COURSE.本戦_行動選択);
                }
                break;
        }
    }
    /// <summary>
    /// Shows the canvas and starts the filter at 0.1 alpha; InStart then takes the alpha over from
    /// 0. The arrow template is hidden, the creation area is shown and the window is hidden. Then
    /// it caches the hard-key component and starts the 0.15 s fade-in.
    /// </summary>
    private void Update_Tuto_Init()
    {
        m_tuto_canvas.GetComponent<Canvas>().enabled = true;
        m_tuto_canvas.SetActive(true);

        Tuto_CacheFilter();
        m_tuto_filter.gameObject.SetActive(true);
        m_tuto_filter.SetAlpha(0.1f);

        Tuto_GetArrow().gameObject.SetActive(false);
        Tuto_GetCreateSpace().gameObject.SetActive(true);
        Tuto_GetWindow().SetActive(false);

        m_tuto_hard = m_tuto_canvas.GetComponent<HardkeyCursolEntry>();

        //↓
        m_tuto_proc = (int)eTutoProcKind.InStart;
        m_turo_end_time = Time.time + 0.15f;
    }
    /// <summary>
    /// Back builds nothing, so there is nothing to destroy. For the other targets every child of
    /// the creation area is destroyed, walking backwards because DestroyImmediate removes each
    /// child at once and shifts the indexes.
    /// </summary>
    private void Tuto_DestroyTarget()
    {
        switch (m_tuto_target)
        {
            case (int)eTutoMakeTarget.Back:
                return;
        }

        var space = Tuto_GetCreateSpace();
        var childCount = space.childCount;

        for (var i = childCount - 1; i >= 0; --i)
        {
            GameObject.DestroyImmediate(space.GetChild(i).gameObject);
        }
    }
    /// <summary>
    /// Records the target page and builds it. Back opens the text window at once, with no cloned UI
    /// and no arrow.
    /// </summary>
    private void Tuto_CreateTarget(int _kind)
    {
        m_tuto_target = _kind;

        switch (m_tuto_target)
        {
            case (int)eTutoMakeTarget.Back:
                Tuto_SetWindowActive(true);
                return;
        }

        GameObject create_obj = null;
        Vector2 pos_arrow = Vector2.zero;
        Vector2 anc_min = Vector2.zero;
        Vector2 anc_max = Vector2.zero;
        Vector2 piv = Vector2.zero;
        Vector3 scale = Vector3.zero;

        switch (m_tuto_target)
        {
            case (int)eTutoMakeTarget.TurnArrow:
                // Clones the situation UI into the creation area with world position kept, then
                // strips its CanvasGroup, Button and ButtonController from the copy so it has no
                // button behaviour.
                create_obj = GameObject.Instantiate(m_option_ui_situation.gameObject, Tuto_GetCreateSpace(), true);
                GameObject.DestroyImmediate(create_obj.GetComponent<CanvasGroup>());
                GameObject.DestroyImmediate(create_obj.GetComponent<UnityEngine.UI.Button>());
                GameObject.DestroyImmediate(create_obj.GetComponent<ButtonController>());

                // The arrow sits below the clone and bounces between y = -5 and -5 -
                // TUTO_ARROW_RANGE, starting downward (sign false).
                anc_min = new Vector2(0.5f, 0);
                anc_max = new Vector2(0.5f, 0);
                piv = new Vector2(0.5f, 1);
                scale = new Vector3(1, 1, 1);
                pos_arrow.x = 0;
                pos_arrow.y = -5;
                m_tuto_arrow_max = pos_arrow.y;
                m_tuto_arrow_min = pos_arrow.y - TUTO_ARROW_RANGE;
                m_tuto_arrow_sign = false;
                break;

            case (int)eTutoMakeTarget.TurnGuard:
                OrderUI_CheckCtrl();
                // Clones the order frame and the order character part. Only the frame becomes
                // create_obj, so the arrow is parented to it. A y scale of -1 flips the arrow,
                // which bounces upward from y = 8 to 8 + TUTO_ARROW_RANGE.
                create_obj = GameObject.Instantiate(m_order_ui_ctrl.gameObject.transform.Find(TUTO_ORDER_FRAME_PATH).gameObject, Tuto_GetCreateSpace(), true);
                GameObject.Instantiate(m_order_ui_ctrl.gameObject.transform.Find(TUTO_ORDER_CHARA_PATH).gameObject, Tuto_GetCreateSpace(), true);

                anc_min = new Vector2(0.5f, 1);
                anc_max = new Vector2(0.5f, 1);
                piv = new Vector2(0.5f, 1);
                scale = new Vector3(1, -1, 1);
                pos_arrow.x = 7;
                pos_arrow.y = 8;
                m_tuto_arrow_max = pos_arrow.y + TUTO_ARROW_RANGE;
                m_tuto_arrow_min = pos_arrow.y;
                m_tuto_arrow_sign = true;
                break;

            case (int)eTutoMakeTarget.TurnPlus:
                // Clones the first player's Sp UI. The arrow setup is the same as TurnGuard's but
                // starts at y = 5.
                create_obj = GameObject.Instantiate(PlayerUIs[0].Sp_GetUI(), Tuto_GetCreateSpace(), true);

                anc_min = new Vector2(0.5f, 1);
                anc_max = new Vector2(0.5f, 1);
                piv = new Vector2(0.5f, 1);
                scale = new Vector3(1, -1, 1);
                pos_arrow.x = 0;
                pos_arrow.y = 5;
                m_tuto_arrow_max = pos_arrow.y + TUTO_ARROW_RANGE;
                m_tuto_arrow_min = pos_arrow.y;
                m_tuto_arrow_sign = true;
                break;
        }

        m_tuto_arrow = null;
        // The arrow is a child of the clone, so Tuto_DestroyTarget removes it along with the
        // clone.
        m_tuto_arrow = GameObject.Instantiate(Tuto_GetArrow().gameObject, create_obj.transform).transform as RectTransform;
        m_tuto_arrow.gameObject.SetActive(true);

        m_tuto_arrow.anchorMin = anc_min;
        m_tuto_arrow.anchorMax = anc_max;
        m_tuto_arrow.pivot = piv;
        m_tuto_arrow.localScale = scale;
        m_tuto_arrow.anchoredPosition = pos_arrow;

        // Resets the bounce count before the arrow starts moving.
        m_tuto_move_count = 0;
        m_tuto_proc = (int)eTutoProcKind.ArrowMove;
    }
    /// <summary>
    /// Moves the arrow at 110 units per second. Distance that overshoots a bound is carried into
    /// the opposite direction within the same call. Example: 1 unit below max with a move of 3
    /// reaches max, flips, and ends 2 units below max. After 6 bounces it stops at the bound and
    /// opens the window.
    /// </summary>
    private void Update_Tuto_ArrowMove()
    {
        var SIGN = true;

        var arrow_pos = m_tuto_arrow.anchoredPosition.y;
        var move_amount = Time.deltaTime * 110f;
        var move_end = false;
        while (true)
        {
            if(m_tuto_arrow_sign)
            {
                arrow_pos += move_amount;

                if (arrow_pos >= m_tuto_arrow_max)
                {
                    // XOR with true flips the direction.
                    m_tuto_arrow_sign ^= SIGN;
                    ++m_tuto_move_count;
                    move_amount = arrow_pos - m_tuto_arrow_max;
                    arrow_pos = m_tuto_arrow_max;

                    if(m_tuto_move_count >= 6)
                    {
                        move_end = true;
                        break;
                    }
                }
                else
                { break; }
            }
            else
            {
                arrow_pos -= move_amount;

                if(arrow_pos <= m_tuto_arrow_min)
                {
                    m_tuto_arrow_sign ^= SIGN;
                    ++m_tuto_move_count;
                    move_amount = m_tuto_arrow_min - arrow_pos;
                    arrow_pos = m_tuto_arrow_min;

                    if(m_tuto_move_count >= 6)
                    {
                        move_end = true;
                        break;
                    }
                }
                else
                { break; }
            }
        }

        m_tuto_arrow.anchoredPosition = new Vector2(m_tuto_arrow.anchoredPosition.x, arrow_pos);

        //↓
        if (!move_end)
        { return; }

        // Opening the window sets the proc to InBtnEnable, so ArrowMove is not run again.
        Tuto_SetWindowActive(true);
    }

    /// <summary>
    /// Passing false only hides the window. Passing true disables its button, fills in the text for
    /// the current page, fits the scroll content to the text and starts the 1.5 s wait before the
    /// button can be used.
    /// </summary>
    private void Tuto_SetWindowActive(bool _active)
    {
        var window = Tuto_GetWindow();
        window.SetActive(_active);

        if (!_active)
        { return; }

        Tuto_SetWindowBtnActive(window.transform, false);

        var scroll_txt = window.transform.Find(TUTO_WINDOW_TEXT).gameObject.GetComponent<UnityEngine.UI.Text>();

        switch (m_tuto_target)
        {
            // 0 is the Back page.
            case 0:
                scroll_txt.text = LocaleTextNames.GetLocaleText((int)eLocaleTextNames.ウィンドウリナックス初開放説明);
                break;

            case (int)eTutoMakeTarget.TurnArrow:
                scroll_txt.text = LocaleTextNames.GetLocaleText((int)eLocaleTextNames.情勢_時計気温説明);
                break;

            case (int)eTutoMakeTarget.TurnGuard:
                scroll_txt.text = LocaleTextNames.GetLocaleText((int)eLocaleTextNames.本戦_ターンオーダー説明);
                break;

            case (int)eTutoMakeTarget.TurnPlus:
                scroll_txt.text = LocaleTextNames.GetLocaleText((int)eLocaleTextNames.本戦_支持値発生把握特殊政策説明);
                break;
        }
        // The hyphenation component is given the text before the preferred size is refreshed, so
        // the height read below comes from the final layout.
        scroll_txt.gameObject.GetComponent<JpnHyphenation>().SetText(scroll_txt.text);
        scroll_txt.UpdatePreferredSize();

        m_tuto_scroll = null;
        m_tuto_scroll = window.transform.Find(TUTO_WINDOW_SCROLL).gameObject.GetComponent<ScrollRectCustom>();
        // Scrolls back to the top and makes the content exactly as tall as the text.
        m_tuto_scroll.content.anchoredPosition = new Vector2(m_tuto_scroll.content.anchoredPosition.x, 0);
        m_tuto_scroll.content.sizeDelta = new Vector2(m_tuto_scroll.content.sizeDelta.x, scroll_txt.rectTransform.sizeDelta.y);
        // Vertical scrolling is on only when the text is taller than the scroll view. Example: a
        // 300-high view with 420-high text scrolls, and with 250-high text it does not.
        m_tuto_scroll.vertical = ((RectTransform)m_tuto_scroll.gameObject.transform).sizeDelta.y < scroll_txt.rectTransform.sizeDelta.y;

        m_tuto_hard.StartCursor(0, false);
        m_tuto_proc = (int)eTutoProcKind.InBtnEnable;
        m_turo_end_time = Time.time + 1.5f;
    }
    private void Tuto_SetWindowBtnActive(Transform _window, bool _active)
    { _window.Find(TUTO_WINDOW_BTN).gameObject.GetComponent<UnityEngine.UI.Button>().interactable = _active; }


    /// <summary>
    /// These helpers look up their child by path on every call. Only the filter image is kept in a
    /// field.
    /// </summary>
    private void Tuto_CacheFilter()
    { m_tuto_filter = m_tuto_canvas.transform.Find(TUTO_BACK_FILTER).gameObject.GetComponent<UnityEngine.UI.Image>(); }
    private Transform Tuto_GetArrow()
    { return m_tuto_canvas.transform.Find(TUTO_ARROW); }
    private GameObject Tuto_GetWindow()
    { return m_tuto_canvas.transform.Find(TUTO_WINDOW).gameObject; }
    private Transform Tuto_GetCreateSpace()
    { return m_tuto_canvas.transform.Find(TURO_CREATE_SPACE); }

    /// <summary>
    /// バトル終了
    /// </summary>
    private void TurnBattleEnd()
    {
        //読み込みを開始したいシーンに応じて、アクション中身を変更
        LoadingManager instanceLM = Util.GetSingletonObjectComponent<LoadingManager>();
        // Clears the loader's actions, registers the field scene change as the only action, starts
        // loading and then enters the battle-end course. The two methods below repeat this with
        // the title and battle scenes.
        instanceLM.InitAction();
        //クエスト画面
        instanceLM.SetAction(ChangeFieldScene, (int)SceneManagement.eSceneIndex.FIELD);
        instanceLM.LoadStart();

        RequestTurnChange((int)VIEW_COURSE.終了_バトル終了);
    }
    /// <summary>
    /// タイトルに戻る
    /// </summary>
    private void TurnGotoTitle()
    {
        //読み込みを開始したいシーンに応じて、アクション中身を変更
        LoadingManager instanceLM = Util.GetSingletonObjectComponent<LoadingManager>();
        instanceLM.InitAction();
        //タイトル画面
        instanceLM.SetAction(ChangeTitleScene, (int)SceneManagement.eSceneIndex.TITLE);
        instanceLM.LoadStart();

        RequestTurnChange((int)VIEW_COURSE.終了_バトル終了);
    }
    /// <summary>
    /// バトル再戦
    /// </summary>
    private void TurnGotoBattle()
    {
        //読み込みを開始したいシーンに応じて、アクション中身を変更
        LoadingManager instanceLM = Util.GetSingletonObjectComponent<LoadingManager>();
        instanceLM.InitAction();
        //バトル画面
        instanceLM.SetAction(ChangeBattleScene, (int)SceneManagement.eSceneIndex.BATTLE);
        instanceLM.LoadStart();

        RequestTurnChange((int)VIEW_COURSE.終了_バトル終了);
    }

    /// <summary>
    /// Allows the first queued view to play, then returns to the previous turn once every entry
    /// reports CheckTurnBackEnable. An empty list returns at once.
    /// </summary>
    private void TurnView()
    {
        var view_too = false;

        var length = ViewList.Count;

        if (length > 0)
        { ViewList[0].PlayPermitOn(this); }

        for(var i = 0; i < length; ++i)
        {
            if(!ViewList[i].CheckTurnBackEnable())
            {
                view_too = true;
                break;
            }
        }

        if(!view_too)
        { RequestTurnChangePrev(); }
    }
    private void TurnEnemyDead()
    {
        int index;   //tempIndex
        var speed_rate = GetBattleSpeedRate();

        //----------------------

        index = ViewList.Count;
        // Queues the all-enemies-defeated header message. m_result_proc is set to 0 so the result
        // sequence starts from its initial step.
        ViewList.Add(new BattleViewData(800));
        ViewList[index].HeaderMessage_Setting(LocaleTextNames.GetLocaleText((int)eLocaleTextNames.敵全滅), SelfData.MessageInTime * speed_rate, SelfData.MessageShowTime * speed_rate, SelfData.MessageOutTime * speed_rate);
        //--
        m_result_proc = 0;
        RequestTurnChange((int)VIEW_COURSE.終了_リザルト);
    }
    /// <summary>
    /// Runs the result steps: 0 sets up, 1 fades the result group in, 2 adds the data, 3 sets up a
    /// dialog, 4 fades the dialog in, 5 waits 0.7 s and then waits for Yes, and 6 fades the dialog
    /// out and moves to the next dialog or the end.
    /// </summary>
    private void TurnResult_MainProc()
    {
        switch (m_result_proc)
        {
            case 0:
                TurnResult_Initialize();
                break;

            case 1:
                // A click or a circle press on this call is passed to the rate function.
                var rate1 = TurnResult_GetProcTimeRate(SingletonMonoBehaviour<MultiTouchManager>.Instance.CheckTouch(eTouch.Click)
                                                        || GamePadController.PUSH_CIRCLE_ONE());
                // Alpha is 1 - rate, so as the rate falls to 0 the group fades in to full alpha.
                m_result_group.alpha = 1f - rate1;

                if (rate1 <= 0)
                {
                    // The data-add flag and a 1.5 s timer are set before moving to step 2.
                    m_result_data_add_proc = true;
                    TurnResult_SetProcTime(1.5f);
                    m_result_proc = 2;
                }
                break;

            case 2:
                TurnResult_DataAdd();
                break;

            case 3:
                TurnResult_SetDialogProc();
                break;

            case 4:
                var rate2 = TurnResult_GetProcTimeRate();
                m_result_dialog_group.alpha = 1f - rate2;

                if (rate2 <= 0)
                {
                    m_result_proc = 5;

                    SingletonMonoBehaviour<AudioManager>.Instance.SE_Play(AudioName.GetSeFileName(eSE_Name.ポップ));
                    // The button is not enabled until the pop sound's 0.7 s wait has passed.
                    m_result_dialog_wait = true;
                    TurnResult_SetProcTime(0.7f);
                }
                break;

            case 5:
                if(m_result_dialog_wait)
                {
                    var rate3 = TurnResult_GetProcTimeRate();

                    if (rate3 <= 0)
                    {
                        m_result_dialog_wait = false;
                        Result_SetDialogBtnActive(true);
                        // Button events are reset just as the dialog button becomes active, before
                        // any Yes press is read.
                        SingletonMonoBehaviour<UIManager>.Instance.ResetButtonData();
                    }
                }
                else
                {
                    m_result_hard.RequestProc(0, 0, false);
                    var event_btn = (eButtonUniqueType)SingletonMonoBehaviour<UIManager>.Instance.GetButtonEvent();
                    switch (event_btn)
                    {
                        case eButtonUniqueType.Menu_Common_Yse:
                            m_result_proc = 6;
                            TurnResult_SetProcTime(0.1f);
                            Result_SetDialogBtnActive(false);
                            break;

                        default:
                            break;
                    }
                }
                break;

            case 6:
                var rate4 = TurnResult_GetProcTimeRate();
                // Here the alpha follows the rate directly, so the dialog fades out over 0.1 s.
                m_result_dialog_group.alpha = rate4;

                if (rate4 <= 0)
                {
                    // While more dialogs remain, the sequence returns to step 3; otherwise the
                    // battle is closed.
                    if (TurnResult_CheckDialogProc())
                    { m_result_proc = 3; }
                    else
                    { TurnResult_ChangeBattleEnd(); }
                }
                break;
        }
    }
    /// <summary>
    /// Writes each main and sub member's experience and level into column 0 of the save arrays. The
    /// level is clamped to 0–99 before the short cast, so 120 is stored as 99. Then a black
    /// fade-out is queued and the course switches to the final wait.
    /// </summary>
    private void TurnResult_ChangeBattleEnd()
    {
        int index, max, id;

        //キャラデータ反映
        var save_s = SingletonMonoBehaviour<SaveDataManager>.Instance;
        max = m_result_chara_main_id.Count;
        for (index = 0; index < max; ++index)
        {
            id = m_result_chara_main_id[index];
            save_s.m_chara_i[id, 0] = m_result_now_exp_main[index];
            save_s.m_chara_sh[id, 0] = (short)Mathf.Clamp(m_result_now_level_main[index], 0, 99);
        }
        max = m_result_chara_sub_id.Count;
        for (index = 0; index < max; ++index)
        {
            id = m_result_chara_sub_id[index];
            save_s.m_chara_i[id, 0] = m_result_now_exp_sub[index];
            save_s.m_chara_sh[id, 0] = (short)Mathf.Clamp(m_result_now_level_sub[index], 0, 99);
        }

        //----------------------

        var speed_rate = GetBattleSpeedRate();

        index = ViewList.Count;
        ViewList.Add(new BattleViewData(10));
        ViewList[index].FadeOut_Setting(SelfData.BattleEndFadeOutTime * speed_rate, Color.black);

        RequestTurnChange((int)VIEW_COURSE.終了待ち終了);
    }
}
