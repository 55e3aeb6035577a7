/*
 * Handles four parts of a battle turn: choosing targets for passive skills, deciding when passive
 * skills fire, applying buff effects at the end of a turn, and running the escape dialog, the
 * quest-enemy highlight and the target-selection UI. Passive targets are appended to
 * m_passive_Targets and m_passive_TargetIDs, kept parallel so entry i of each names the same unit.
 * Buff processing is a small state machine: CalcBuff_RequestStart resets m_calcbuf_proc_count,
 * then each CalcBuff_Proc pass shows at most one active buff and re-requests the same turn state
 * until every buff kind has been tried. The escape and target-select code keep their modes in
 * m_esc_* and m_target_sel_* fields between frames, so the calls must come in order.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class BattleScene : BaseScene {

    // Passive Action フラグのターゲットを取得
    private bool PassiveFlag_GetTargetData( ePassiveFlagTarget _target, int _index, bool _player, bool _eff_correct )
    {
        // ret stays true for every handled kind; only None sets it false, and the other failure
        // paths return false early.
        bool ret = true;
        switch( _target )
        {
        case ePassiveFlagTarget.None:
            ret = false;
            break;

        // Self adds the caller's own unit by _index, with no alive check.
        case ePassiveFlagTarget.Self:
            if( _player )
                m_passive_Targets.Add( PlayerDatas[_index] );
            else
                m_passive_Targets.Add( EnemyDatas[_index] );
            m_passive_TargetIDs.Add( _index );
            break;

        // These four kinds share one member scan. Which side is scanned is decided by the XOR
        // below, not by the kind alone.
        case ePassiveFlagTarget.Friend:
        case ePassiveFlagTarget.FriendAll:
        case ePassiveFlagTarget.Enemy:
        case ePassiveFlagTarget.EnemyAll:
        {	// ブロック作成して 変数番号のスコープを狭める

            int num;

            bool ene = false;
            if( _target == ePassiveFlagTarget.Enemy || _target == ePassiveFlagTarget.EnemyAll )
                ene = true;
            int mem_count = 0;
            // XOR of caller side and enemy flag picks the side. For example, a player asking for
            // Friend gives true^false, so players; an enemy asking for Enemy gives false^true, so
            // players as well.
            if( _player ^ ene )
                mem_count = exInt[9];
            else
                mem_count = exInt[7];

            // When _eff_correct is false, dead members are kept, and Friend/Enemy keep the whole
            // side instead of one random member.
            for( num = 0; num < mem_count; num++ )
            {
                if( _player ^ ene )
                {
                    if( _eff_correct && ! PlayerDatas[num].CheckAlive() ) continue;
                    m_passive_Targets.Add( PlayerDatas[num] );
                }
                else
                {
                    if( _eff_correct && ! EnemyDatas[num].CheckAlive() ) continue;
                    m_passive_Targets.Add( EnemyDatas[num] );
                }
                m_passive_TargetIDs.Add( num );
            }

            // The count covers the whole list, so the lists are expected to be empty on entry.
            if( m_passive_TargetIDs.Count == 0 )
                return false;

            if( _eff_correct )
            {
                switch( _target )
                {
                case ePassiveFlagTarget.Friend:
                case ePassiveFlagTarget.Enemy:

                    // Random.Range on ints excludes the upper bound, so any collected alive id can
                    // be chosen. Both lists are then rebuilt to hold only that one unit.
                    int target_index = m_passive_TargetIDs[ UnityEngine.Random.Range( 0, m_passive_TargetIDs.Count ) ];
                    
                    m_passive_Targets.Clear();
                    m_passive_TargetIDs.Clear();

                    m_passive_TargetIDs.Add( target_index );

                    if( _player ^ ene )
                        m_passive_Targets.Add( PlayerDatas[target_index] );
                    else
                        m_passive_Targets.Add( EnemyDatas[target_index] );

                    break;
                }
            }
            break;
        }   // end of ブロック

        // These kinds look only at the caller's own side, chosen by _player without XOR. At most
        // one unit ends up in m_passive_Targets.
        case ePassiveFlagTarget.FriendDead:
        case ePassiveFlagTarget.FriendHpMin:
        {   // ブロック作成して 変数番号のスコープを狭める
            int num;

            int size = 0;

            if( _player )
                size = exInt[9];
            else
                size = exInt[7];

            bool add;
            float hp_rate;
            // The large start value lets the first alive member always set the minimum.
            float hp_rate_prev = 99999.0f;

            for( num = 0; num < size; num++ )
            {
                add = false;

                switch( _target )
                {
                case ePassiveFlagTarget.FriendDead:
                    if( _player )
                    {
                        if( ! PlayerDatas[num].CheckAlive() )
                            add = true;
                    }
                    else
                    {
                        // On the enemy side, dead summons are not counted as fallen friends.
                        if( ! EnemyDatas[num].CheckAlive() && ! EnemyDatas[num].CheckSummon() )
                            add = true;
                    }
                    break;

                case ePassiveFlagTarget.FriendHpMin:
                    
                    if( _player )
                    {
                        if( ! PlayerDatas[num].CheckAlive() )
                            continue;
                        hp_rate = PlayerDatas[num].Status_GetHpRate();
                    }
                    else
                    {
                        if( ! EnemyDatas[num].CheckAlive() )
                            continue;
                        hp_rate = EnemyDatas[num].Status_GetHpRate();
                    }

                    // A new lower rate clears earlier candidates, and an equal rate joins them.
                    // For example, rates 0.5, 0.3, 0.3 leave ids [1, 2], then one is drawn at
                    // random.
                    if( hp_rate < hp_rate_prev )
                    {
                        hp_rate_prev = hp_rate;
                        m_passive_TargetIDs.Clear();
                        add = true;
                    }
                    else if( hp_rate == hp_rate_prev )
                        add = true;
                    break;
                }

                if( add )
                    m_passive_TargetIDs.Add( num );
            }

            // size is reused here to hold the candidate count instead of the side size.
            size = m_passive_TargetIDs.Count;

            if( size == 0 )
                return false;

            // With one candidate the random draw is skipped. With several, each has an equal
            // chance.
            int target_index = m_passive_TargetIDs[0];

            if( size > 1 )
                target_index = m_passive_TargetIDs[ UnityEngine.Random.Range( 0, size ) ];

            m_passive_TargetIDs.Clear();
            m_passive_TargetIDs.Add( target_index );

            if( _player )
                m_passive_Targets.Add( PlayerDatas[target_index] );
            else
                m_passive_Targets.Add( EnemyDatas[target_index] );

            break;
        }   // end of ブロック

        // Target follows the acting unit's current action: its target side, whether it hits all,
        // and its single target index.
        case ePassiveFlagTarget.Target:
        {   // ブロック作成して 変数番号のスコープを狭める

            int num;

            bool player_target;
            bool target_all;
            
            if( _player )
            {
                player_target = PlayerDatas[_index].Action_CheckTargetPlayer();
                target_all = PlayerDatas[_index].Action_CheckTargetAll();
            }
            else
            {
                player_target = EnemyDatas[_index].Action_CheckTargetPlayer();
                target_all = EnemyDatas[_index].Action_CheckTargetAll();
            }

            if( ! target_all )
            {
                int target_index = 0;
                if( _player )
                    target_index = PlayerDatas[_index].Action_GetTargetIndex();
                else
                    target_index = EnemyDatas[_index].Action_GetTargetIndex();

                // A single target that is already dead makes the lookup fail, and nothing is
                // added.
                if( player_target )
                {
                    if( PlayerDatas[target_index].CheckAlive() )
                        m_passive_Targets.Add( PlayerDatas[target_index] );
                    else
                        return false;
                }
                else
                {
                    if( EnemyDatas[target_index].CheckAlive() )
                        m_passive_Targets.Add( EnemyDatas[target_index] );
                    else
                        return false;
                }
                m_passive_TargetIDs.Add( target_index );
            }
            else
            {
                // For an all-target action, every alive unit on the targeted side is collected. If
                // none is alive, the lookup fails.
                int mem_count = 0;
                if( player_target )
                    mem_count = exInt[9];
                else
                    mem_count = exInt[7];

                for( num = 0; num < mem_count; num++ )
                {
                    if( player_target )
                    {
                        if( PlayerDatas[num].CheckAlive() )
                            m_passive_Targets.Add( PlayerDatas[num] );
                        else
                            continue;
                    }
                    else
                    {
                        if( EnemyDatas[num].CheckAlive() )
                            m_passive_Targets.Add( EnemyDatas[num] );
                        else
                            continue;
                    }
                    m_passive_TargetIDs.Add( num );
                }

                if( m_passive_TargetIDs.Count == 0 )
                    return false;
            }
            break;
        }   // end of ブロック
        }

        return ret;
    }

    private bool PassiveTiming_Check(
        ePassiveTiming _self, int _value, int _id, LoadDataManager _data )
    {
        // このパッシブスキルの判断内容
        ePassiveTiming acv_timing = (ePassiveTiming)( _data.m_passive_sh[_id,1 ] );
        // Column 1 of the passive table row holds the timing kind and column 2 its parameter,
        // which is a flag id, an action value or a turn number, depending on the kind.
        int timing_value = _data.m_passive_sh[_id,2];

        switch( acv_timing )
        {
        case ePassiveTiming.Flag:
            // フラグ
            if( _self == acv_timing )
            {
                // Flag passives fire only when the caller asks for Flag timing and the event flag
                // numbered by the parameter is set.
                if( SingletonMonoBehaviour<EventManager>.Instance.CheckFlag( timing_value ) )
                    return true;
            }
            break;

        case ePassiveTiming.Always:
        case ePassiveTiming.BattleStart:
            if( _self == acv_timing )
                return true;
            break;

        case ePassiveTiming.Action:
        case ePassiveTiming.NormalAttack:
        case ePassiveTiming.Attack:
        case ePassiveTiming.Guard:
        case ePassiveTiming.Escape:
            if( _self == acv_timing && _value == timing_value )
                return true;
            // An Attack passive also fires on a NormalAttack event with the same value, but not
            // the other way round.
            if( acv_timing == ePassiveTiming.Attack
             && _self == ePassiveTiming.NormalAttack
             && _value == timing_value )
                return true;
            break;

        case ePassiveTiming.Turn_0:
        case ePassiveTiming.Turn_1:
        case ePassiveTiming.Turn_2:
        case ePassiveTiming.Turn_3:
            // Any turn kind in _self matches any turn kind in the table. The table kind alone
            // decides how _value is compared.
            switch( _self )
            {
            case ePassiveTiming.Turn_0:
            case ePassiveTiming.Turn_1:
            case ePassiveTiming.Turn_2:
            case ePassiveTiming.Turn_3:
                break;
            default:
                return false;
            }

            switch( acv_timing )
            {
            case ePassiveTiming.Turn_0:
                // 　指定したターンだけ
                if( _value == timing_value )
                    return true;
                break;
            
            // For example, with parameter 3 this fires on turns 1, 2 and 3.
            case ePassiveTiming.Turn_1:
                // 　指定したターン以下
                if( _value <= timing_value )
                    return true;
                break;

            case ePassiveTiming.Turn_2:
                // 　指定したターン以上
                if( _value >= timing_value )
                    return true;
                break;

            // For example, with parameter 3 this fires on turns 3, 6, 9 and so on, since the
            // remainder is then zero.
            case ePassiveTiming.Turn_3:
                // 　指定した毎に
                if( _value % timing_value == 0 )
                    return true;
                break;
            }
            break;
        }

        return false;
    }

    private void CalcBuff_RequestStart()
    {
        // The flag makes the next CalcBuff_Proc run the dispel roll once before any buff is shown,
        // and the count restarts from Poison.
        m_calcbuf_initialize = true;
        m_calcbuf_proc_count = 0;
        RequestTurnChange( 52 );
    }

    private void CalcBuff_Proc()
    {
        // If the dead check reports true, buff processing is cut short and the flow moves straight
        // on to the following state.
        if( TurnCalc_DeadCheck( true ) )
        {
            RequestTurnChange( 53 );
            return;
        }

        // exInt[6] indexes ActionOrders to pick the unit whose buffs are processed.
        int num = exInt[6];
        int index = ActionOrders[num].m_index;

        bool pro = CalcBuff_Proc(
            ActionOrders[num].m_player,
            index );
                    
        // false means another buff may still follow, so the same state is requested again and this
        // method runs once more.
        if( ! pro )
        {
            RequestTurnChange( 52 );
            return;
        }

        // Buff turn counters are advanced only after every buff kind has been tried for this unit.
        if( ActionOrders[num].m_player )
            PlayerDatas[index].Buff_TurnUpdate();
        else
            EnemyDatas[index].Buff_TurnUpdate();
        
        RequestTurnChange( 53 );
    }

    private bool CalcBuff_Proc( bool _self_player, int _self_index )
    {
        // Runs once per unit: the item Dispel value is a percent chance. For example, 30 succeeds
        // when Random.Range(0,100) gives 0 to 29, which is 30 of 100 values.
        if( m_calcbuf_initialize )
        {
            // バフ解除

            m_calcbuf_initialize = false;

            int per = 0;
            if( _self_player )
                per = PlayerDatas[_self_index].Status_GetItemEffValue( ItemEffData.eItemEffKind.Dispel, -1 );
            else
                per = EnemyDatas[_self_index].Status_GetItemEffValue( ItemEffData.eItemEffKind.Dispel, -1 );

            if( per > 0 )
            {
                if( Random.Range( 0, 100 ) < per )
                {
                    if( _self_player )
                        PlayerDatas[_self_index].Buff_ReleaseWeak( 100 );
                    else
                        EnemyDatas[_self_index].Buff_ReleaseWeak( 100 );
                }
            }
        }

        bool active = false;

        // Buff kinds are tried in a fixed order, one index per step: Poison, Curse, Reflect, Rage,
        // AutoCure, Vanish, then Runaway.
        switch( m_calcbuf_proc_count )
        {
        case 0:
            active = CalcBuff_Proc( eBuffKind.Poison, _self_player, _self_index );
            break;

        case 1:
            active = CalcBuff_Proc( eBuffKind.Curse, _self_player, _self_index );
            break;

        case 2:
            active = CalcBuff_Proc( eBuffKind.Reflect, _self_player, _self_index );
            break;

        case 3:
            active = CalcBuff_Proc( eBuffKind.Rage, _self_player, _self_index );
            break;

        case 4:
            active = CalcBuff_Proc( eBuffKind.AutoCure, _self_player, _self_index );
            break;

        case 5:
            active = CalcBuff_Proc( eBuffKind.Vanish, _self_player, _self_index );
            break;

        case 6:
            active = CalcBuff_Proc( eBuffKind.Runaway, _self_player, _self_index );
            break;

        // Index 7 returns without incrementing, so the counter stays at 7 and every later call
        // reports that all buffs are done.
        case 7:
            return true;
        }

        m_calcbuf_proc_count ++;

        // An inactive buff shows nothing, so the next kind is tried at once by recursion. The
        // result is still reported as false, so the caller always makes one more pass, and that
        // pass returns true at index 7.
        if( ! active )
        {
            CalcBuff_Proc( _self_player, _self_index );
            return false;
        }
        
        return false;
    }

    private bool CalcBuff_Proc( eBuffKind _buff, bool _player, int _self_index )
    {
        // このターンで発動するバフか
        bool active;
        switch( _buff )
        {
        case eBuffKind.Reflect:
            // リフレクトは　特殊なので　先に選別する
            if( _player )
                active = PlayerDatas[_self_index].Buff_GetReflectActive();
            else
                active = EnemyDatas[_self_index].Buff_GetReflectActive();
            break;

        case eBuffKind.Rage:
            // レイジ
            if( _player )
                active = PlayerDatas[_self_index].Buff_GetRageActive();
            else
                active = EnemyDatas[_self_index].Buff_GetRageActive();
            break;

        // Vanish and Runaway only strike on their last remaining turn (turn_max of 1). A set
        // Runaway lost flag forces that case. Otherwise nothing is shown, so the finish comes a
        // turn later.
        case eBuffKind.Vanish:
        case eBuffKind.Runaway:
        {
            int turn_max = TURN_VIEW;

            if( _player )
            {
                active = PlayerDatas[_self_index].Buff_CheckActive( _buff );
                if( active )
                    turn_max = PlayerDatas[_self_index].Buff_GetTurn( (int)_buff );
                
                if( _buff == eBuffKind.Runaway )
                {
                    if( PlayerDatas[_self_index].Buff_GetRunawayLost() )
                    {
                        active = true;
                        turn_max = 1;
                    }
                }
            }
            else
            {
                active = EnemyDatas[_self_index].Buff_CheckActive( _buff );
                if( active )
                    turn_max = EnemyDatas[_self_index].Buff_GetTurn( (int)_buff );

                if( _buff == eBuffKind.Runaway )
                {
                    if( EnemyDatas[_self_index].Buff_GetRunawayLost() )
                    {
                        active = true;
                        turn_max = 1;
                    }
                }
            }

            // 次のターンにバニッシュの解除を入れるため
            if( ! active || turn_max != 1 )
                return false;

            break;
        }
        
        case eBuffKind.AutoCure:
            // オートキュアは冒険アイテムの効果でも発動する

            if( _player )
                active = PlayerDatas[_self_index].Buff_CheckActive( _buff );
            else
                active = EnemyDatas[_self_index].Buff_CheckActive( _buff );

            // Without the buff, AutoCure still counts as active when the AutoRecovary item effect
            // is above zero.
            if( ! active )
            {
                int per = 0;
                if( _player )
                    per = PlayerDatas[_self_index].Status_GetItemEffValue( ItemEffData.eItemEffKind.AutoRecovary, -1 );
                else
                    per = EnemyDatas[_self_index].Status_GetItemEffValue( ItemEffData.eItemEffKind.AutoRecovary, -1 );

                active = per > 0;
            }
            break;
        
        default:
            // それ以外は普通に取得
            if( _player )
                active = PlayerDatas[_self_index].Buff_CheckActive( _buff );
            else
                active = EnemyDatas[_self_index].Buff_CheckActive( _buff );
            break;
        }

        // An inactive buff returns before m_calc_temp is reset and before any view is queued.
        if( ! active )
            return false;

        BaseData self_base;
        if( _player )
            self_base = PlayerDatas[_self_index];
        else
            self_base = EnemyDatas[_self_index];

        // バフの発動のときに使うデータ
        int changes = 0;
        int damage = 0;
        int recover = 0;
        bool guard = false;
        bool damage_buff = false;

        // m_calc_temp is reset per shown buff, so it holds only this buff's result when
        // TurnCalc_ViewProc reads it.
        m_calc_temp.Initialize();
        switch( _buff )
        {
        case eBuffKind.Poison:
            // ポイズンはダメージ
            damage = self_base.GetPoisonDamage();
            damage_buff = true;
            break;

        case eBuffKind.Curse:
            // カースもダメージ
            damage = self_base.GetCurseDamage();
            damage_buff = true;
            break;

        // Damage equal to max HP makes these two finish the unit, subject to whatever CalcDamage
        // applies.
        case eBuffKind.Vanish:
        case eBuffKind.Runaway:
            // バニッシュはとどめの一撃
            // ランナウェイはステータスの失敗フラグが立っているのでこれも致命傷を入れる
            damage = self_base.Status_GetHPMax();
            break;

        case eBuffKind.Reflect:
            // リフレクトはダメージ
            damage = self_base.Buff_GetReflectDamage();
            damage_buff = true;
            // Reflect and Rage read their stored damage first and then reset, so the stored amount
            // is dealt only once.
            self_base.Buff_ReflectInitialize();
            break;

        case eBuffKind.Rage:
            // レイジはダメージ
            damage = self_base.Buff_GetRageDamage();
            damage_buff = true;
            self_base.Buff_RageInitialize();
            break;

        case eBuffKind.AutoCure:
            // オートキュアは回復
            recover = self_base.GetAutoCureRecovary();
            // AutoCure also marks the passive HP-recovery state on the unit.
            self_base.Passive_SetHpRevovary();
            break;
        }

        // 発動するバフを表示
        TurnView_Add_ActionView( _player, _self_index, 6, (int)_buff );

        // バフのエフェクト
        int idx = TurnView_Add_Effect( _player, _self_index,
            _buff.GetTurnEffectID(), false, -1 );

        // バフの効果を適用
        if( _buff.CheckUseTurnDamage() )
        {
            // guard is passed by ref and later copied into the view target, so the display
            // reflects any guarding done during damage.
            bool alive = self_base.CalcDamage( this, damage, false, ref guard, damage_buff );
            changes = self_base.GetReciveDamage();
            TurnView_Add_Number( _player, _self_index, damage, 0, idx );

            // A lethal buff tick also sets the unit's passive dead state.
            if( ! alive )
                self_base.Passive_SetDead();
        }

        // Both checks come from the buff kind, so one buff can apply damage, recovery, or both.
        // changes holds the last one applied.
        if( _buff.CheckUseTurnRecovery() )
        {
            self_base.CalcRecovary( this, recover );
            changes = self_base.GetReciveRecovary();
            TurnView_Add_Number( _player, _self_index, recover, 1, idx );
        }

        // 上記効果の　ターン計算データ（エフェクト、ＨＰ値、演出後の対象のフラグは後から追加する）

        m_calc_temp.AddData(
            _player,
            _self_index,
            eActionCalcTiming.View,
            new sBattleCalcTempTarget( _player, _self_index, false,
                    _buff.CheckUseTurnDamage(), _buff.CheckUseTurnRecovery(), false, false, guard ) );

        // The buff kind is stored with the temp data after the target is added, just before the
        // view is processed.
        m_calc_temp.SetBuff( _buff );

        // 表示を反映
        TurnCalc_ViewProc();

        return true;
    }

    private void Esc_Initialize()
    {
        // The HardkeyCursolEntry component is looked up only once and cached. Each call resets it
        // and closes the window.
        if( m_esc_hard == null )
            m_esc_hard = m_esc_window.GetComponent<HardkeyCursolEntry>();
        m_esc_hard.Initialize();

        m_esc_proc = false;
        m_esc_next_turn = false;
        m_esc_window.SetActive( false );
    }

    /// <summary>
    /// These helpers find fixed child paths under m_esc_window each time they are called, so they
    /// need the window hierarchy to keep those names.
    /// </summary>
    private void Esc_SetCheckSpaceActive( bool _active )
    {
        m_esc_window.transform.Find( ESC_CHECK_SPACE ).gameObject.SetActive( _active );
    }

    private void Esc_SetResultSpaceActive( bool _active )
    {
        m_esc_window.transform.Find( ESC_RESULT_SPACE ).gameObject.SetActive( _active );
    }

    private void Esc_SetResultText( string _text )
    {
        m_esc_window.transform.Find( ESC_RESULT_TEXT ).gameObject.GetComponent<Text>().text = _text;
    }

    /// <summary>
    /// Closing only hides the window and back controls. Opening also chooses between confirm mode
    /// and result mode.
    /// </summary>
    private void Esc_SetActive( bool _active )
    {
        m_esc_proc = _active;
        m_esc_window.SetActive( _active );
        UI_Option_SetBackBtnActive( _active );
        UI_Option_SetBackHideActive( _active );
        if( ! _active )
            return;

        // m_esc_next_turn is set by a failed escape, so reopening in the same turn goes straight
        // to the failure message.
        bool turn_no_disable = m_esc_next_turn;
        int text_id = 264;
        int check_text = 1;

        // このエンカウントIDが逃走不可なら
        if( SingletonMonoBehaviour<LoadDataManager>.Instance.Encount_CheckEscDisable( m_encount_id ) )
        {
            // Escape-disabled encounters always ask again and use check_text 2.
            turn_no_disable = false;
            check_text = 2;
        }

        // このエンカウントIDが逃走成功確定なら
        if( SingletonMonoBehaviour<LoadDataManager>.Instance.Encount_CheckEscSuccess( m_encount_id ) )
        {
            // This check runs after the disabled one, so a guaranteed-success encounter uses
            // check_text 3 even if both are set.
            turn_no_disable = false;
            check_text = 3;
        }

        // Result mode uses cursor and button kind 1 with check_proc 0, so the next Yes or No
        // closes the dialog.
        if( turn_no_disable )
        {
            m_esc_success = false;
            m_esc_check_proc = 0;
            Esc_SetCheckSpaceActive( false );
            Esc_SetResultSpaceActive( true );
            m_esc_cur_kind = 1;
            m_esc_btn_kind = 1;
            Esc_SetResultText( LocaleTextNames.GetLocaleText( text_id ) );
        }
        else
        {
            // 下記テキスト列は　check_text をそのままIDに出来るようにしており、変更の際は注意すること
            m_esc_check_proc = check_text;
            // Confirm mode uses kind 0, and the nonzero m_esc_check_proc tells Esc_MainProc what
            // Yes should do.
            Esc_SetCheckSpaceActive( true );
            Esc_SetResultSpaceActive( false );
            m_esc_cur_kind = 0;
            m_esc_btn_kind = 0;

            int yes_text = -1;
            int no_text = -1;
            // Cases 1 and 3 share the Yes/No labels and differ only in the question text. Case 2
            // has its own three texts.
            switch( m_esc_check_proc )
            {
            case 1:
                text_id = 257;
                yes_text = 258;
                no_text = 259;
                break;

            case 2:
                text_id = 486;
                yes_text = 487;
                no_text = 488;
                break;

            case 3:
                text_id = 489;
                yes_text = 258;
                no_text = 259;
                break;
            }

            m_esc_window.transform.Find( ESC_CHECK_TEXT ).gameObject.GetComponent<Text>()
                .text = LocaleTextNames.GetLocaleText( text_id );
            m_esc_window.transform.Find( ESC_CHECK_BTN_YES_TEXT ).gameObject.GetComponent<Text>()
                .text = LocaleTextNames.GetLocaleText( yes_text );
            m_esc_window.transform.Find( ESC_CHECK_BTN_NO_TEXT ).gameObject.GetComponent<Text>()
                .text = LocaleTextNames.GetLocaleText( no_text );
        }
        
        // The cursor is restarted on whichever kind was chosen above.
        m_esc_hard.StartCursor( m_esc_cur_kind, false );
    }

    /// <summary>
    /// Clears the failed-escape state so the next opening asks again.
    /// </summary>
    private void Esc_NextTurnReset()
    {
        m_esc_next_turn = false;
    }

    private bool Esc_MainProc()
    {
        // false tells the caller that no escape dialog is running this frame. Every other path
        // returns true.
        if( ! m_esc_proc )
            return false;

        bool end = false;

        // The hardkey cursor must be updated each frame with the current mode kinds before the
        // button events are read.
        m_esc_hard.RequestProc( m_esc_cur_kind, m_esc_btn_kind, false, false );

        // パッド
        if( GamePadController.PUSH_CROSS_ONE() )
        {
            // The pad cross button is routed through a click on the back button, so it ends up in
            // the Menu_Back case.
            UIManager.RequestBtnClick( m_option_back_btn.gameObject );
        }

        switch( (eButtonUniqueType)SingletonMonoBehaviour<UIManager>.Instance.GetButtonEvent( eButtonActionType.Unique, false ) )
        {
        case eButtonUniqueType.Menu_Common_Yse:
            // In confirm mode, Yes either rolls the escape (1, 3) or, when escape is disabled (2),
            // ends the battle as a player loss.
            if( m_esc_check_proc != 0 )
            {
                switch( m_esc_check_proc )
                {
                case 1:
                case 3:
                    Esc_CalcProc();
                    break;

                // Turn-start target settings are restored before the player-dead request, and the
                // dialog is then closed.
                case 2:
                    // 石化などに対応するためあえて直接返すようにする
                    Target_TurnStartPrevSetting();
                    RequestPlayerDead();

                    Esc_SetActive( false );
                    break;
                }
            }
            else
            {
                Esc_SetActive( false );
                end = true;
            }
            break;

        // Back or No always closes the dialog. In confirm mode check_proc is nonzero, so no result
        // is applied below.
        case eButtonUniqueType.Menu_Back:
        case eButtonUniqueType.Menu_Common_No:
            Esc_SetActive( false );
            end = true;
            break;
        }

        // Only a Yes or No in result mode acts here: success queues a fade-out and a state change,
        // and failure marks the rest of the turn.
        if( end && m_esc_check_proc == 0 )
        {
            if( m_esc_success )
            {
                int num = ViewList.Count;
                ViewList.Add( new BattleViewData( 10, false, true ) );
                ViewList[num].FadeOut_Setting( SelfData.BattleEndFadeOutTime * GetBattleSpeedRate(), Color.black );
                RequestTurnChange( 10 );
            }
            else // 逃走失敗
            {
                // The failure is kept until Esc_NextTurnReset, so reopening the dialog shows the
                // failure result again.
                m_esc_next_turn = true;
            }
        }

        return true;
    }

    private void Esc_CalcProc()
    {
        int text_id = -1;

        // パワー計算
        int player_power = 0;
        int enemy_power = 0;
        // Each side's GetBattlePower values are summed. The chance in percent is player_power /
        // enemy_power * 50, checked against Random.Range(0,100). For example, 300 against 200
        // gives 75, which is a 75% chance, and twice the enemy power or more always succeeds.
        int num;

        // 味方側合計
        for( num = 0; num < exInt[9]; num++ )
            player_power += PlayerDatas[num].GetBattlePower();

        // 敵側合計
        for( num = 0; num < exInt[7]; num++ )
            enemy_power += EnemyDatas[num].GetBattlePower();

        // パワーからランダム成功値
        // 味方側が同じパワーなら 50% で成功
        m_esc_success = Random.Range( 0, 100 ) < (float)player_power / enemy_power * 50;

        // クエスト逃げ成功指定なら
        if( SingletonMonoBehaviour<LoadDataManager>.Instance.Encount_CheckEscSuccess( m_encount_id ) )
            m_esc_success = true;

        // m_esc_success already includes the guaranteed-escape override, so only the message
        // choice is left.
        if( m_esc_success )
            text_id = 260;
        else
            text_id = 261;

        // Setting check_proc to 0 switches the dialog into result mode, so the next button press
        // goes through the end handling in Esc_MainProc.
        m_esc_check_proc = 0;
        Esc_SetCheckSpaceActive( false );
        Esc_SetResultSpaceActive( true );
        Esc_SetResultText( LocaleTextNames.GetLocaleText( text_id ) );
        m_esc_cur_kind = 1;
        m_esc_btn_kind = 1;
        m_esc_hard.StartCursor( m_esc_cur_kind, false );
    }

    // クエスト敵を強調表示する演出開始処理
    private void QuestEff_Proc_Init()
    {
        // The quest enemy is the first one, in EnemyDatas order, whose column 1 flag is set in
        // m_enemy_b for its self ID.
        m_quest_eff_proc = true;

        int num;
        int num2;

        // ストリーミングデータ
        LoadDataManager ld = SingletonMonoBehaviour<LoadDataManager>.Instance;

        // クエスト敵を探す
        m_quest_eff_enemy_index = -1;
        for( num = 0; num < exInt[7]; num++ )
        {
            if( ld.m_enemy_b[EnemyDatas[num].GetSelfID(),1] )
            {
                m_quest_eff_enemy_index = num;
                break;
            }
        }

        // With no quest enemy, or no effect object for it, the highlight is skipped and the flow
        // goes straight to state 2.
        if( m_quest_eff_enemy_index == -1 )
        {
            RequestTurnChange( 2 );
            return;
        }
        
        // エネミーのエフェクトを取得 大きさを参照して　ズームインのサイズを決める
        GameObject eff_obj = SingletonMonoBehaviour<SS6_EffectManager>.Instance
            .GetGameObject( EnemyEffs[ m_quest_eff_enemy_index ], 2 );

        if( eff_obj == null )
        {
            RequestTurnChange( 2 );
            return;
        }

        // Two views are queued: a zoom toward the centre of the enemy effect's mesh bounds using
        // QUEST_EFF_ZOOM_IN_RATE, and a background colour fade. m_quest_eff_enemy_index is kept
        // for QuestEff_Proc_After.
        num2 = ViewList.Count;
        ViewList.Add( new BattleViewData( 1500, true, true ) );
        ViewList[num2].PinchiUpdate_Setting( 0.5f, true, eff_obj.GetComponentInChildren<MeshRenderer>().bounds.center, true, QUEST_EFF_ZOOM_IN_RATE, false, Vector3.zero );
        num2 = ViewList.Count;
        ViewList.Add( new BattleViewData( VIEW_KIND_BG_COLOR_FADE, true, true ) );
        ViewList[num2].BG_ColorFade_Setting( 0.5f, 0.5f );
        
        // QuestEff_Proc_After reads m_quest_eff_enemy_index, so it must run only after this found
        // an enemy.
        RequestTurnChange( 17 );
    }

    // クエスト敵を強調表示する演出の後半処理
    private void QuestEff_Proc_After()
    {
        // The enemy UI effect runs for 3 seconds, matching the wait view queued next.
        EnemyUIs[ m_quest_eff_enemy_index ].RequestStartQuestEff( 3.0f );

        int num = ViewList.Count;
        ViewList.Add( new BattleViewData( 0, false, true ) );
        ViewList[num].Wait_Setting( 3.0f );

        num = ViewList.Count;
        ViewList.Add( new BattleViewData( 1500, true, true ) );
        // Zooms back at rate 1.0 toward the world point at the viewport centre, undoing the
        // zoom-in from QuestEff_Proc_Init.
        ViewList[num].PinchiUpdate_Setting( 0.3f, true, Camera.main.ViewportToWorldPoint( new Vector2( 0.5f, 0.5f ) ), true,
                1.0f, false, Vector3.zero );
        num = ViewList.Count;
        ViewList.Add( new BattleViewData( VIEW_KIND_BG_COLOR_FADE, true, true ) );
        ViewList[num].BG_ColorFade_Setting( 1.0f, 0.3f );

        // A sound effect plays as the closing zoom and fade are queued, then the flow returns to
        // state 2.
        SingletonMonoBehaviour<AudioManager>.Instance.SE_Play( AudioName.GetSeFileName( 98 ) );
        
        RequestTurnChange( 2 );
    }

    // ターゲット選択状態の時の UI 設定
    private void TargetSelect_UISetting(
        bool _end,
        bool _active,
        bool _target_enemy,
        bool _target_self_only, // ターゲットが味方の場合、自分だけが対象か
        bool _target_all,
        bool _target_dead_only,
        int _command_skip_index,
        int _option_skip_index )
    {
        // 本来は記述に従えば　true 固定だが、そうもいかないので定数にしている
        bool cur_dark_reverse = true;

        // The selection mode is stored only when activating. Deactivation reuses the stored mode
        // to undo the same UI.
        if( _active )
        {
            m_target_sel_enemy = _target_enemy;
            m_target_sel_self_only = _target_self_only;
            m_target_sel_all = _target_all;
            m_target_sel_dead_only = _target_dead_only;
            TargetSelect_SetFirstIndex();
        }

        int num;

        // exInt[0] picks which command label is swapped: 0 relabels the attack text, 1 the skill
        // text. Other values leave both.
        if( exInt[0] == 0 )
        {
            int target_text_id = _active ? TURN_EVENT_TALK_MAIN : 58;
            GameObject.FindGameObjectWithTag( "Battle/Button/Command/AttackText" ).GetComponent<Text>().text
                = LocaleTextNames.GetLocaleText( target_text_id );
        }
        else if( exInt[0] == 1 )
        {
            int target_text_id = _active ? TURN_EVENT_TALK_MAIN : 59;
            GameObject.FindGameObjectWithTag( "Battle/Button/Command/SkillText" ).GetComponent<Text>().text
                = LocaleTextNames.GetLocaleText( target_text_id );
        }

        TargetSelect_SetCursolActive( _active );

        BG_BackHide_SetActive( _active );

        exInt[2] = _command_skip_index;
        Command_SetDarkState( _active ? 1 : 0, _command_skip_index );
        Command_CursolAnimationCancel( _active );

        // exInt[2] and exInt[3] keep the skip indexes. The back button set below stays usable only
        // when not ending and either selecting or exBool[0] is false.
        exInt[3] = _option_skip_index;
        Option_SetDarkState( _active ? 1 : 0, _option_skip_index );

        // 戻るボタンが無効状態なら　ターゲット選択状態でも無効のまま
        BackButton_SetActive( ! _end && ( _active || ! exBool[0] ) );

        if( m_target_sel_enemy )
        {
            // キャラ画像演出なくすので
            EnemyUI_RequestOrder();
        }

        // time_rate scales the select animations by the battle speed.
        float time_rate = GetBattleSpeedRate();

        // On end, alive players are restored, and dead ones get the select-off with its first
        // argument set to true and are darkened.
        if( _end )
        {
            for( num = 0; num < exInt[9]; num++ )
            {
                if( PlayerDatas[num].CheckAlive() )
                {
                    // 死亡でなければスケール戻す
                    PlayerUIs[num].RequestSelectOff( false, time_rate );
                }
                else
                {
                    // 死亡してたら即暗くする 演出キャンセルも
                    PlayerUIs[num].RequestSelectOff( true, time_rate );
                    PlayerUIs[num].RequestDark( SelfData.PlayerUIDarkColor );
                }
            }
        }
        else
        {
            // On deactivation, if the highlighted player (exInt[4]) differs from exInt[1], the
            // highlight moves to exInt[1], and exInt[4] records it.
            if( ! _active && exInt[1] != exInt[4] )
            {
                PlayerUIs[ exInt[4] ].RequestSelectOff( false, time_rate );
                PlayerUIs[ exInt[1] ].RequestSelectOn( SelfData.PlayerUISelectScale, time_rate );

                exInt[4] = exInt[1];
            }

            // 暗演出開始
            for( num = 0; num < exInt[9]; num++ )
            {
                // The player in exInt[1] is skipped here, so it keeps its own selection state.
                if( num == exInt[1] ) continue;

                if( _active )
                {
                    // When enemies are the targets, all other players are darkened. When players
                    // are targets, the units that cannot be picked are darkened: the dead, or in
                    // dead-only mode the living.
                    if( m_target_sel_enemy )
                    {
                        PlayerUIs[ num ].RequestDark( SelfData.PlayerUIDarkColor );
                    }
                    else if( ! m_target_sel_dead_only )
                    {
                        if( ! PlayerDatas[num].CheckAlive() )
                        {
                            PlayerUIs[ num ].RequestDark( SelfData.PlayerUIDarkColor );
                        }
                    }
                    else
                    {
                        if( PlayerDatas[num].CheckAlive() )
                        {
                            PlayerUIs[ num ].RequestDark( SelfData.PlayerUIDarkColor );
                        }
                        else
                        {
                            PlayerUIs[ num ].RequestDarkCancel();
                        }
                    }
                }
                else
                {
                    // Because cur_dark_reverse is true, the XOR passes true for dead players and
                    // false for living ones.
                    PlayerUIs[ num ].RequestSelectOff( PlayerDatas[num].CheckAlive() ^ cur_dark_reverse, time_rate );

                    if( ! PlayerDatas[num].CheckAlive() )
                        PlayerUIs[ num ].RequestDark( SelfData.PlayerUIDarkColor );
                }
            }
        }

        // ボタンの有効化
        if( m_target_sel_enemy )
        {
            // Only enemies that pass CheckSelectTargetEnable get their buttons set, so the others
            // keep their current state.
            for( num = 0; num < exInt[7]; ++num )
            {
                if( ! EnemyDatas[num].CheckSelectTargetEnable() )
                    continue;
                EnemyUIs[ num ].SetEnemyButtonActive( _active && m_target_sel_enemy );
            }
        }
        else
        {
            // Player buttons follow the same alive or dead rule used for darkening.
            for( num = 0; num < exInt[9]; ++num )
            {
                if( ! m_target_sel_dead_only )
                {
                    // 通常の場合　死亡個所ターゲットは制限
                    if( ! PlayerDatas[num].CheckAlive() )
                        continue;
                }
                else
                {
                    // 死亡対象のみの場合　生存個所ターゲットは制限
                    if( PlayerDatas[num].CheckAlive() )
                        continue;
                }

                // In self-only mode, every player except exInt[1] gets the button disabled.
                bool end = false;
                // 選択指定者だけの場合は 指定者以外エラー
                if( m_target_sel_self_only && num != exInt[1] )
                    end = true;

                PlayerUIs[ num ].SetPlayerButtonActive( _active && ! m_target_sel_enemy && ! end );
            }
        }

        // ターゲットの敵演出開始
        for( num = 0; num < exInt[7]; num++ )
        {
            if( _active )
            {
                // While selecting, every enemy is darkened except the current single target, or
                // all enemies when targeting every enemy. When players are targeted, all enemies
                // are darkened.
                if( ! ( m_target_sel_enemy && ( m_target_sel_all || m_target_sel_index == num ) ) )
                {
                    // 暗くする
                    Effect_DarkOn( EnemyEffs[num], ENEMY_SELECT_OTHER_DARK_ALPHA );
                    continue;
                }
            }

            // 元に戻す
            Effect_ColorOff( EnemyEffs[num] );
            // Only a single selected enemy is brought to order 0 and shown pressed.
            if( _active && ! m_target_sel_all )
            {
                Effect_OrderSet( EnemyEffs[num], 0 );
                EnemyUIs[ num ].RequestButtonPush( true );
            }
        }


    }

    // ターゲット選択時の最初のインデックスを設定する
    private void TargetSelect_SetFirstIndex()
    {
        // All-target mode keeps m_target_sel_index unchanged, since no cursor points at one unit.
        if( m_target_sel_all )
            return;

        int i;

        // In dead-only mode the first dead unit is chosen. On the enemy side, summons are skipped.
        // If no unit matches, the index keeps its previous value.
        if( m_target_sel_dead_only )
        {
            // 死亡者をとる

            if( ! m_target_sel_enemy )
            {
                // 味方

                for( i = 0; i < exInt[9]; i ++ )
                {
                    if( PlayerDatas[i].CheckAlive() )
                        continue;

                    m_target_sel_index = i;
                    PlayerUIs[ m_target_sel_index ].RequestButtonPush( true );
                    break;
                }
            }
            else
            {
                // 敵

                for( i = 0; i < exInt[7]; i ++ )
                {
                    // On the enemy side no button push is requested, unlike the player branch.
                    if( EnemyDatas[i].CheckAlive() || EnemyDatas[i].CheckSummon() )
                        continue;

                    m_target_sel_index = i;
                    break;
                }
            }
            
            return;
        }

        // 味方だったら　自分にカーソル
        if( ! m_target_sel_enemy )
        {
            // Friendly targeting starts on exInt[1], the same player that self-only mode limits
            // selection to.
            m_target_sel_index = exInt[1];
            PlayerUIs[ m_target_sel_index ].RequestButtonPush( true );
        }
        else
        {
            // 敵だったら　生存者にカーソル
            for( i = 0; i < exInt[7]; i ++ )
            {
                // Enemy targeting starts on the first enemy that can be selected. If none exists,
                // the index keeps its previous value.
                if( ! EnemyDatas[i].CheckSelectTargetEnable() )
                    continue;

                m_target_sel_index = i;
                break;
            }
        }
    }

    private void TargetSelect_SetCursolActive( bool _active )
    {
        // The four cursors cover every mix of enemy or player and single or all, so while active
        // exactly one is shown, and none when inactive.
        UI_Enemy_SetCursolActive( _active && m_target_sel_enemy && ! m_target_sel_all );
        UI_Enemy_SetAllCursolActive( _active && m_target_sel_enemy && m_target_sel_all );
        UI_Player_SetCursolActive( _active && ! m_target_sel_enemy && ! m_target_sel_all );
        UI_Player_SetAllCursolActive( _active && ! m_target_sel_enemy && m_target_sel_all, m_target_sel_dead_only );
    }
}
