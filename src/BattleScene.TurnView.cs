/*
 * Chooses automatic battle actions and turns per-turn presentation entries into a sequence of view
 * steps. The Auto_ methods read ActionOrders to find the acting character and pick a target,
 * either by a weighted random draw or by a fixed rule. They pass the choice to Auto_SetAutoAction,
 * or set m_auto_action directly. During a turn, the TurnView_Add_ methods append entries to
 * m_turn_view_list and start Addressables loads for effect prefabs. TurnView_ViewProc then claims
 * a coroutine slot and runs TurnView_ViewProc_Async, which waits for those prefabs, appends
 * BattleViewData items to ViewList in a fixed order by entry kind, clears the list and frees the
 * slot; effects created there are grouped in m_turn_view_eff_dic so EffectView_EnemyMotionPlay can
 * start them later.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class BattleScene : BaseScene
{

/// <summary>
/// Sets m_auto_target for the character at ActionOrders[_index] by a weighted random draw over the
/// opposing side. An enemy actor picks among exInt[9] players, and a player actor picks among
/// exInt[7] enemies. Each alive target's weight comes from CalcAttackTargetValue with the actor's
/// element, and dead targets get weight 0 so they are never drawn. m_auto_attackTargets is rebuilt
/// on every call and stays indexed by target slot.
/// </summary>
private void Auto_SelectTarget( int _index )
{
    m_auto_attackTargets.Clear();

    BattleScene.eElementKind element;
    if ( this.ActionOrders[_index].m_player )element = this.PlayerDatas[this.ActionOrders[_index].m_index].Status_GetElement();
    else element = this.EnemyDatas[this.ActionOrders[_index].m_index].Status_GetElement();

    int i, a;
    int total = 0;
    // Tracks the most negative weight seen; it stays 0 when no weight is negative, and that skips
    // the shift below.
    int value_min = 0;

    if ( !this.ActionOrders[_index].m_player )
    {
        for ( i = 0; i < this.exInt[9]; i++ )
        {
            if ( !this.PlayerDatas[i].CheckAlive() ){
                m_auto_attackTargets.Add( 0 );
                continue;
            }
            else
            {
                a = PlayerDatas[i].CalcAttackTargetValue( this, element );
                total += a;
                m_auto_attackTargets.Add( a );
                if ( a < 0 && value_min > a ) value_min = a;
            }
        }
    }
    else
    {
        for ( i = 0; i < this.exInt[7]; i++ )
        {
            if ( !this.EnemyDatas[i].CheckAlive() ){
                m_auto_attackTargets.Add( 0 );
                continue;
            }
            else
            {
                a = EnemyDatas[i].CalcAttackTargetValue( this, element );
                total += a;
                m_auto_attackTargets.Add( a );
                if ( a < 0 && value_min > a ) value_min = a;
            }
        }
    }

    // max counts every slot on the opposing side, dead ones included, so the indexes in the walk
    // below are target slots.
    int max = m_auto_attackTargets.Count;

    
    // A negative weight could never be drawn, so every nonzero weight is raised by |min|+1, which
    // makes the smallest one equal to 1. Example: weights 5, -3 and a dead 0 give a shift of 4, so
    // they become 9, 1, 0 and total becomes 2+8 = 10. A live target whose weight is exactly 0 is
    // treated like a dead one and is not shifted.
    if ( value_min < 0 ){
        value_min = Mathf.Abs(value_min) + 1;
        for( i = 0; i < max; i++ ){
            if( m_auto_attackTargets[i] == 0 ) continue;
            total += value_min;
            m_auto_attackTargets[i] += value_min;
            
        }
    }


    /*---リフレクションで再度攻撃を若干優先する---*/
    if ( this.ActionOrders[_index].m_player && this.m_cmd_auto_target_enemy_index != -1 )
    {
        // A player actor with a remembered enemy index targets that enemy outright and skips the
        // draw. The index is dropped once that enemy is dead, so later calls fall back to the
        // draw.
        if ( !this.EnemyDatas[this.m_cmd_auto_target_enemy_index].CheckAlive() )
        {
            this.m_cmd_auto_target_enemy_index = -1;
        }

        if ( this.m_cmd_auto_target_enemy_index != -1 )
        {
            this.m_auto_target = this.m_cmd_auto_target_enemy_index;
            return;
        }
    }
    /*---リフレクションで再度攻撃を若干優先する---*/

    a = UnityEngine.Random.Range( 0, total );
    // Random.Range with int arguments excludes the upper bound, so a lies in 0..total-1. total is
    // reused as the running sum of the cumulative walk. With weights 9 and 1, a value of 0 to 8
    // picks slot 0 and a value of 9 picks slot 1.
    total = 0;

    for ( i = 0; i < max; i++ )
    {
        if( m_auto_attackTargets[i] == 0 ) continue;

        if ( a < m_auto_attackTargets[i] + total )
        {
            m_auto_target = i;
            return;
        }
        total += m_auto_attackTargets[i];
    }

    // 上で抜けなかった場合
    if ( !this.ActionOrders[_index].m_player )
    {
        // Reached only when no weight matched, for example when every weight is 0, so total is 0
        // and Random.Range returned 0. The first alive target is taken instead.
        for ( i = 0; i < this.exInt[9]; i++ )
        {
            if ( this.PlayerDatas[i].CheckAlive() )
            {
                m_auto_target = i;
                return;
            }
        }
    }
    else
    {
        for ( i = 0; i < this.exInt[7]; i++ )
        {
            if( this.EnemyDatas[i].CheckAlive() )
            {
                m_auto_target = i;
                return;
            }
        }
    }


    // With no alive target on the opposing side, the result defaults to slot 0.
    m_auto_target = 0;
}

/*--------------------------------------------------------------------------------
  オート攻撃スキルの利用
--------------------------------------------------------------------------------*/
private bool Auto_UseAttackSkill( int _index )
{
    // Returns true only when an attack-type skill other than the actor's normal attack was queued
    // as auto action 1. A skill id of -1 means none was chosen.
    int id = this.Auto_GetUseSkillID( _index, eSkillType.Attack );

    if ( id == -1 )
    {
        return false;
    }

    int normal_id = -1;

    if ( this.ActionOrders[_index].m_player )
    {
        normal_id = this.PlayerDatas[this.ActionOrders[_index].m_index].Skill_GetNormalID();
    }
    else
    {
        normal_id = this.EnemyDatas[this.ActionOrders[_index].m_index].Skill_GetNormalID();
    }

    // Choosing the normal attack id also returns false, so only real skills are queued from here.
    if( normal_id == id )
    {
        return false;
    }

    // A self-only skill targets the actor's own slot. Any other skill keeps whatever m_auto_target
    // already holds, so the target has to be chosen before this call.
    if ( SingletonMonoBehaviour<LoadDataManager>.Instance.Skill_CheckTargetSelfOnly( id ) )
    {
        m_auto_target = this.ActionOrders[_index].m_index;
    }

    this.Auto_SetAutoAction( 1, m_auto_target, id );

    return true;
}

/*--------------------------------------------------------------------------------
  スキル行動固定

  @params
    _index:       対象キャラクター
    _reset:       終了後リセット
--------------------------------------------------------------------------------*/
private bool Auto_ActionFix( int _index, bool _reset )
{
    // Applies a forced action when the actor's action-fix flag is set, and returns false when it
    // is not. Type 0 is a normal attack on a randomly drawn target, type 1 sets m_auto_action to
    // 2, and type 2 uses the skill from GetActionFixID. A type value outside 0-2 sets nothing but
    // still returns true.
    int idx = this.ActionOrders[_index].m_index;
    int type;

    //action fixチェック
    switch ( this.ActionOrders[_index].m_player )
    {
        case true:
        if ( !this.PlayerDatas[idx].CheckActionFix() )return false;
        type = this.PlayerDatas[idx].GetActionFixType();
        break;
        default:
        if ( !this.EnemyDatas[idx].CheckActionFix() )return false;
        type = this.EnemyDatas[idx].GetActionFixType();
        break;
    }

    switch( type )
    {
        case 0:
        this.Auto_SelectTarget( _index );

        int id = -1;
        
        if ( this.ActionOrders[_index].m_player )
        {
            id = this.PlayerDatas[idx].Skill_GetNormalID();
        }
        else
        {
            id = this.EnemyDatas[idx].Skill_GetNormalID();
        }
        
        this.Auto_SetAutoAction( 0, this.m_auto_target, id );
        break;

        case 1://防御
        this.m_auto_action = 2;
        break;

        case 2://スキル
        int skillID = -1;

        if ( this.ActionOrders[_index].m_player )
        {
            skillID = this.PlayerDatas[idx].GetActionFixID();
        }
        else
        {
            skillID = this.EnemyDatas[idx].GetActionFixID();
        }
        
        // スキルタイプ取得
        var ld_mgr = SingletonMonoBehaviour<LoadDataManager>.Instance;
        eSkillType skill_type = (eSkillType)ld_mgr.m_skill_i[skillID, 1];
        

        // スキルタイプごとに分岐
        switch( (eSkillType)ld_mgr.m_skill_i[ skillID, 1 ] )
        {
        // Offensive and miscellaneous skill types reuse the weighted opposing-side draw from
        // Auto_SelectTarget. Skill types not listed here set no action but still reach the reset
        // and return true.
        case eSkillType.Attack:
        case eSkillType.Jamning:
        case eSkillType.Dispel:
        case eSkillType.Other:
            // 誰に使用するかをランダムで選出
            this.Auto_SelectTarget(_index);

            // オート時の行動をセット
            this.Auto_SetAutoAction( 1, this.m_auto_target, skillID );
            break;

        case eSkillType.Recovary:
            // When a helper returns false, this method returns false before the reset below, so
            // the action fix stays set.
            if ( !this.Auto_UseRecoverySkill( _index, skillID ) ){
                return false;
            }
            break;

        case eSkillType.Revival:
            if ( !this.Auto_UseRevivalSkill( _index, skillID ) ){
                return false;
            }
            break;

        case eSkillType.Cure:
            if ( !this.Auto_UseCureSkill( _index, skillID ) ){
                return false;
            }
            break;

        case eSkillType.Buff:
            if ( !this.Auto_UseBufSkill( _index, skillID ) ){
                return false;
            }
            break;
        }
        break;
    }

    // The fix is cleared only on the paths that reach here, so a failed helper above never uses it
    // up.
    if ( _reset )
    {
        if ( this.ActionOrders[_index].m_player )
        {
            this.PlayerDatas[idx].ActionFixReset();
        }
        else
        {
            this.EnemyDatas[idx].ActionFixReset();
        }
    }

    return true;
}

/*--------------------------------------------------------------------------------
  スキル行動固定解除

  @params
    _index:       解除対象解除
--------------------------------------------------------------------------------*/
private void Auto_ActionFixReset( int _index )
{
    // Clears the action fix of the character at ActionOrders[_index] on whichever side it belongs
    // to, without checking whether one was set.
    int idx = this.ActionOrders[_index].m_index;

    if ( this.ActionOrders[_index].m_player )
    {
        this.PlayerDatas[idx].ActionFixReset();
    }
    else
    {
        this.EnemyDatas[idx].ActionFixReset();
    }
}

/*--------------------------------------------------------------------------------
  リセット
--------------------------------------------------------------------------------*/
private void TurnView_Reset()
{
    // Clears only the queued entries. The prefab cache m_turn_view_eff_obj_dic and the coroutine
    // slot flags are left as they are.
    m_turn_view_list.Clear();
}

/*--------------------------------------------------------------------------------
  初期化
--------------------------------------------------------------------------------*/
private void TurnView_Initialize()
{
    // Marks every coroutine slot free, so TurnView_CheckNowWait reports false until
    // TurnView_ViewProc claims a slot.
    for( int i=0; i<TURN_VIEW_COROUTINE_COUNT; i++ )
    {
        m_turn_view_wait_coroutine[i] = false;
    }
}

/*--------------------------------------------------------------------------------
  空いているインデックスを渡す
--------------------------------------------------------------------------------*/
private int TurnView_GetFreeIndex()
{
    // Returns the first slot whose coroutine is not running. When all TURN_VIEW_COROUTINE_COUNT
    // slots are busy it returns 0, so two coroutines then share slot 0, and whichever finishes
    // first clears that flag while the other may still be running.
    for( int i=0; i<TURN_VIEW_COROUTINE_COUNT; i++ )
    {
        if( !m_turn_view_wait_coroutine[i] ) return i;
    }

    // 空いているの無かったので、代わりに・・ (※実装するまでに空いてるのいらんから大丈夫やとは思ってるけど一応)
    return 0;
}

/*--------------------------------------------------------------------------------
  現在コルーチン待ち状態かを確認する
--------------------------------------------------------------------------------*/
private bool TurnView_CheckNowWait()
{
    // True while any slot's coroutine is running, that is, between TurnView_ViewProc claiming the
    // slot and the end of TurnView_ViewProc_Async.
    for( int i=0; i<TURN_VIEW_COROUTINE_COUNT; i++ )
    {
        if( m_turn_view_wait_coroutine[i] ) return true;
    }
    return false;
}

/*--------------------------------------------------------------------------------
  実行
--------------------------------------------------------------------------------*/
private void TurnView_ViewProc()
{
    // Does nothing when the queue is empty. Otherwise the slot is marked busy before the coroutine
    // starts, so a TurnView_CheckNowWait call in the same frame already sees the wait.
    int num = m_turn_view_list.Count;

    if ( num <= 0 )
    {
        return;
    }

    int free_index = this.TurnView_GetFreeIndex();
    m_turn_view_wait_coroutine[free_index] = true;
    this.StartCoroutine( this.TurnView_ViewProc_Async(free_index) );
}

/*--------------------------------------------------------------------------------
  実行
--------------------------------------------------------------------------------*/
private System.Collections.IEnumerator TurnView_ViewProc_Async( int _index )
{
    // Builds the view steps for everything queued in m_turn_view_list. It yields only in the load
    // wait at the start; after that, every ViewList item is appended in one frame. The order is:
    // action text (kind 0), selection and enemy step-forward (1), effects (2), damage reactions
    // (3) and their waits, damage numbers (4), HP bars (5), SP gauges (6), revivals (7), element
    // display (9), death fades (3 again), number waits, undoing the selection (1 again), and a
    // final interval. Durations are multiplied by the battle rate; enemy motion calls get 1
    // divided by the enemy rate.
    int i, col;
    UnityEngine.Vector3 pos;
    int length, count;
    bool next_wait = false;

    //----------------------------
    // アセット読み込みが終わったら次へ
    #region LoadWait
    length = m_turn_view_eff_obj_dic.Count;
    // TurnView_Add_Effect stores null as a placeholder for each prefab name while its load is
    // pending. This loop yields one frame at a time while any value is still null, so the prefabs
    // looked up below are already loaded.
    if( length > 0 )
    {
        for( ;; )
        {
            bool loop_break = true;

            foreach( var obj in m_turn_view_eff_obj_dic.Values )
            {
                if( obj == null )
                {
                    loop_break = false;
                    break;
                }
            }

            if( loop_break ) break;

            yield return null;
        }
    }
    
    #endregion


    //----------------------------
    // タイムスケール保存
    #region save_timescale

    float time_scale        = this.GetBattleSpeedRate();
    // The rates are read once, after loading, and most durations below use these copies.
    float enemy_time_scale  = this.GetBattleSpeedRate_AtEnemy();
    float eff_time_scale    = this.GetEffectSpeedRate();
    #endregion


    //----------------------------
    // 予約
    #region reserve
    LoadDataManager data = SingletonMonoBehaviour<LoadDataManager>.Instance;

    // The count is read after the load wait, so entries queued while the wait was yielding are
    // included too.
    length = m_turn_view_list.Count;

    {
        //--------------------------
        // 行動表示
        for( i=0; i<length; i++ )
        {
            // 行動表示以外をスキップ
            if( m_turn_view_list[i].m_view_kind != 0 ) continue;

            next_wait = true;

            // 座標取得
            if( m_turn_view_list[i].m_target_player )
            {
                pos = this.PlayerUIs[m_turn_view_list[i].m_target_index].ActionView_GetCreatePosition();
            }
            else
            {
                pos = this.EnemyUIs[m_turn_view_list[i].m_target_index].ActionView_GetCreatePosition();
            }

            count = this.ViewList.Count;
            // Each kind-0 entry shows its text at the character's action-view position for 1.5
            // seconds scaled by the battle rate, starting after the entry's own delay.
            this.ViewList.Add( new BattleViewData( 1620, true, true ) );

            this.ViewList[count].ActionViewShow_Setting( m_turn_view_list[i].m_i_temp_3, pos, 1.5f * time_scale, m_turn_view_list[i].m_delay_time * time_scale, m_turn_view_list[i].m_text, m_turn_view_list[i].m_i_temp_4 );
        }


        //----------------
        // プレイヤーキャラの選択表示
        foreach( var trn in this.m_turn_view_list.Where( e => e.m_view_kind == 1 ) )
        {
            next_wait = true;
            // A player is highlighted and followed by a 0.5-second pause. An enemy moves forward
            // by EnemyMovePosition; when m_i_temp_1 is not -1, it also plays that motion with
            // m_i_temp_2 as user entry id, followed by a wait for the motion to end. The highlight
            // and the move are undone near the end of this pass.
            if( trn.m_target_player )
            {
                // プレイヤーキャラ選択表示
                count = this.ViewList.Count;
                this.ViewList.Add( new BattleViewData( VIEW_KIND_PLAYER_UI_SELECT_ON, true, true ) );
                this.ViewList[count].PlayerUISelectOn_Setting( trn.m_target_index );

                // コマンド選択表示するには少し時間がかかるぽいので、それの為に適当に待つ
                count = this.ViewList.Count;
                this.ViewList.Add( new BattleViewData( 0, false, true ) );
                this.ViewList[count].Wait_Setting(0.5f * time_scale);
            }
            else
            {
                // ポジション順定
                count = this.ViewList.Count;
                this.ViewList.Add( new BattleViewData( VIEW_KIND_EFF_ORDER_SET, true, true ) );
                this.ViewList[count].EffectOrderSet_Setting( this.EnemyEffs[trn.m_target_index], 0 );

                // 移動
                count = this.ViewList.Count;
                this.ViewList.Add( new BattleViewData( VIEW_KIND_EFF_MOVE_POS, false, true ) );
                this.ViewList[count].EffectMovePos_Setting( this.EnemyEffs[trn.m_target_index], this.SelfData.EnemyMovePosition, this.SelfData.EnemyMovePositionTime * time_scale );

                // モーションセット
                if( trn.m_i_temp_1 != -1 )
                {
                    count = this.ViewList.Count;
                    this.ViewList.Add( new BattleViewData( 51, true, true ) );
                    this.ViewList[count].EffectChange_Setting( this.EnemyEffs[trn.m_target_index], trn.m_i_temp_1, 1f / enemy_time_scale, false, true );
                    SingletonMonoBehaviour<SS6_EffectManager>.Instance.SetUserEntryID( this.EnemyEffs[trn.m_target_index], 2, 5, trn.m_i_temp_2 );

                    count = this.ViewList.Count;
                    this.ViewList.Add( new BattleViewData( 52, false, true ) );
                    this.ViewList[count].EffectEndWaitAtAction_Setting( this.EnemyEffs[trn.m_target_index], trn.m_i_temp_1, false );
                }
            }
        }

        //----------------
        // パッシブエフェクトの再生
        bool passive_eff_wait_skip = false;
        // m_turn_view_eff_dic is rebuilt on each pass, so EffectView_EnemyMotionPlay only reaches
        // effects from the most recent pass.
        m_turn_view_eff_dic.Clear();

        foreach( var trn in this.m_turn_view_list.Where( e => e.m_view_kind == 2 ) )
        {
            next_wait = true;

            var eff_id = trn.m_i_temp_1;
            // Once any queued effect has id 298, the per-effect end waits further down are
            // replaced by one short wait.
            if( !passive_eff_wait_skip ) passive_eff_wait_skip = ( eff_id == 298 );

            // Entries added with _one_draw store 1 here. Their position is centered horizontally
            // in the main camera's view, keeping only the height and depth from the character's
            // UI. m_i_temp_3 holds how many effects the same target already had, and any value
            // above 0 is passed as a flag to the position lookup.
            if( trn.m_i_temp_2 == 1 ) // 補正有りの場合
            {
                pos = trn.m_target_player ? this.PlayerUIs[trn.m_target_index].GetEffectCreatePosition( trn.m_i_temp_3 > 0 ) : this.EnemyUIs[trn.m_target_index].GetEffectCreatePosition( trn.m_i_temp_3 > 0 );
                pos.x = Camera.main.ViewportToWorldPoint( new Vector2( 0.5f, 0.5f ) ).x;
            }
            else
            {
                pos = trn.m_target_player ? this.PlayerUIs[trn.m_target_index].GetEffectCreatePosition( trn.m_i_temp_3 > 0 ) : this.EnemyUIs[trn.m_target_index].GetEffectCreatePosition( trn.m_i_temp_3 > 0 );
            }
            
            // The prefab is taken from the cache by the effect's name. The scale comes from
            // m_effect_f[eff_id,2], and further table values are multiplied by the effect rate and
            // the battle rate.
            var eff_index = this.Effect_Create
            ( 
              this.m_turn_view_eff_obj_dic[data.m_effect_s[eff_id,0]]
              , GameObject.FindGameObjectWithTag("Battle/View/EffectSpace").transform
              , true
              , pos
              , new Vector3( data.m_effect_f[eff_id,2], data.m_effect_f[eff_id,2], 1f )
              , 613405993
              , data.m_effect_i[ eff_id, 0 ]
              , data.m_effect_f[eff_id,0] * eff_time_scale
              , trn.m_delay_time * time_scale
              , false
              , true
            );

            SingletonMonoBehaviour<SS6_EffectManager>.Instance.SetUserEntryID( eff_index, 2, 0, trn.m_i_temp_5 );

            count = this.ViewList.Count;
            this.ViewList.Add( new BattleViewData( 50, true, true ) );
            this.ViewList[count].EffectPlay_Setting( eff_index );

            // Effects are grouped by m_i_temp_4, the entry id given to TurnView_Add_Effect, so
            // EffectView_EnemyMotionPlay can start a whole group at once.
            if( !m_turn_view_eff_dic.ContainsKey( trn.m_i_temp_4 ) ){
                m_turn_view_eff_dic.Add( trn.m_i_temp_4, new List<int>() );
            }
            m_turn_view_eff_dic[trn.m_i_temp_4].Add( eff_index );
        }

        //----------------
        // ダメージ表示
        bool dead_last_target_player = true;
        // Remembers the last target, in list order, that dies in this damage batch, and the death
        // pass below gives that one target's dark or hide step a different second argument. A
        // player counts only when m_i_temp_1 is 0.
        int dead_last_target_index = -1;
        foreach( var trn in this.m_turn_view_list.Where( e => e.m_view_kind == 3 ) )
        {
            next_wait = true;

            if( trn.m_target_player )
            {
                count = this.ViewList.Count;
                // A damaged player's UI shakes whether or not the player survived.
                this.ViewList.Add( new BattleViewData( VIEW_KIND_PLAYER_UI_SHAKE, true, true ) );
                this.ViewList[count].PlayerUIShake_Setting( trn.m_target_index, 0, this.SelfData.PlayerUIShakeTime * time_scale );

                if ( !this.PlayerDatas[trn.m_target_index].CheckAlive() )
                {
                    if ( trn.m_i_temp_1 == 0 )
                    {
                        dead_last_target_player = true;
                        dead_last_target_index = trn.m_target_index;
                    }
                }
            }
            else
            {
                // An enemy that is still alive, or flagged with m_i_temp_1 equal to 1, plays
                // motion 1. Otherwise it plays motion 2 and becomes the recorded last dead target.
                if ( this.EnemyDatas[trn.m_target_index].CheckAlive() || trn.m_i_temp_1 == 1 )
                {
                    count = this.ViewList.Count;
                    this.ViewList.Add( new BattleViewData( 51, true, true ) );
                    this.ViewList[count].EffectChange_Setting( this.EnemyEffs[trn.m_target_index], 1, 1f / enemy_time_scale, false, true );
                }
                else
                {
                    count = this.ViewList.Count;
                    this.ViewList.Add( new BattleViewData( 51, true, true ) );
                    this.ViewList[count].EffectChange_Setting( this.EnemyEffs[trn.m_target_index], 2, 1f / enemy_time_scale, false, false );
                    dead_last_target_player = false;
                    dead_last_target_index = trn.m_target_index;
                }
            }
        }

        // ダメージモーションの終了待ち
        foreach( var trn in this.m_turn_view_list.Where( e => e.m_view_kind == 3 ) )
        {
            // Only enemies that played motion 1 above get an end-of-motion wait; players and dying
            // enemies add nothing here.
            if( trn.m_target_player == true )
            {
                continue;
            }
            else
            {
                if ( this.EnemyDatas[trn.m_target_index].CheckAlive() || trn.m_i_temp_1 == 1 )
                {
                    next_wait = true;

                    count = this.ViewList.Count;
                    this.ViewList.Add( new BattleViewData( 52, false, true ) );
                    this.ViewList[count].EffectEndWaitAtAction_Setting( this.EnemyEffs[trn.m_target_index], 1, true ); //子供のアニメまで待つ
                }

                continue;
            }
        }

        // エフェクト中に消えないように、ここでヒットストップ
        if( !passive_eff_wait_skip )
        {
            // Adds one end wait for each effect created above, across all entry groups.
            foreach( var int_list in m_turn_view_eff_dic.Values )
            {
                foreach( var int_value in int_list )
                {
                    next_wait = true; count = this.ViewList.Count;
                    this.ViewList.Add( new BattleViewData( 52, false, true ) );
                    this.ViewList[count].EffectEndWaitAtAction_Setting( int_value, 0, false );
                }
            }
        }
        else
        {
            // ちょっと待つ
            count = this.ViewList.Count;
            this.ViewList.Add( new BattleViewData( 0, false, true ) );
            this.ViewList[count].Wait_Setting(0.2f / eff_time_scale);
        }

        //----------------
        // ダメージ数値表示
        this.m_turn_view_num_dic.Clear();

        foreach( var trn in this.m_turn_view_list.Where( e => e.m_view_kind == 4 ) )
        {
            next_wait = true;
            int type = 0;
            float plus = 1f;
            bool create_sp = false;

            // m_i_temp_2 picks the number style. A value of 3 gives type 1. A value of 5 gives
            // type 3, raised by 1.25, with an extra sprite-4 number placed 80 units above it. A
            // value of 2 gives type 4 at the SP number position, and any other value gives type 0.
            switch( trn.m_i_temp_2 )
            {
            case 3:
                type = 1;
                break;

            case 5:
                type = 3;
                plus = 1.25f;
                create_sp = true;
                break;

            case 2:
                type = 4;
                break;
            }

            if( trn.m_target_player )
            {
                if( trn.m_i_temp_2 == 2 ) // SP量の場合
                {
                    pos = this.PlayerUIs[trn.m_target_index].GetSpNumberCreatePosition( trn.m_i_temp_3 > 0 );
                }
                else
                {
                    pos = this.PlayerUIs[trn.m_target_index].GetEffectCreatePosition( trn.m_i_temp_3 > 0, plus, true );
                }
            }
            else
            {
                // For enemies, the third flag is true when exInt[7], the bound used for enemy
                // loops in this file, is 5 or more.
                pos = this.EnemyUIs[trn.m_target_index].GetEffectCreatePosition( trn.m_i_temp_3 > 0, plus, (exInt[7]>=5) );
            }

            col = -1;
            if( create_sp )
            {
                col = BattleNumberCtrl.Create( this.TurnView_GetNumberSprite(4), -998, 2, pos, trn.m_delay_time*time_scale, time_scale, new Vector2( 0f, 80f ) );
                count = this.ViewList.Count;
                this.ViewList.Add( new BattleViewData(1300,true,true) );
                this.ViewList[count].BattleNumberPlayAtIndex_Setting( col );

                // dictionaryに登録
                if( !m_turn_view_num_dic.ContainsKey( trn.m_i_temp_4 ) )
                {
                    m_turn_view_num_dic.Add( trn.m_i_temp_4, new List<sTurnViewDmgNum>() );
                }
                m_turn_view_num_dic[trn.m_i_temp_4].Add( new sTurnViewDmgNum( col, trn.m_i_temp_5 ) );
            }

            // The main number shows m_i_temp_1 in the style chosen above and starts after the
            // entry's scaled delay.
            col = BattleNumberCtrl.Create( this.TurnView_GetNumberSprite(trn.m_i_temp_2), trn.m_i_temp_1, type, pos, trn.m_delay_time*time_scale, time_scale, Vector2.zero );
            count = this.ViewList.Count;
            this.ViewList.Add( new BattleViewData(1300,true,true) );
            this.ViewList[count].BattleNumberPlayAtIndex_Setting( col );

            // dictionaryに登録
            if( !m_turn_view_num_dic.ContainsKey( trn.m_i_temp_4 ) )
            {
                m_turn_view_num_dic.Add( trn.m_i_temp_4, new List<sTurnViewDmgNum>() );
            }
            // Every number, the extra one included, is registered under its entry id so the waits
            // near the end of this pass cover each of them.
            m_turn_view_num_dic[trn.m_i_temp_4].Add( new sTurnViewDmgNum( col, trn.m_i_temp_5 ) );
        }


        //----------------
        // 衝撃
        foreach( var trn in this.m_turn_view_list.Where( e => e.m_view_kind == 5 ) )
        {
            next_wait = true;
            // 敵業はHP増減バーも叩く

            if( trn.m_target_player )
            {
                // Players and enemies each refresh their HP display over their own configured
                // time.
                count = this.ViewList.Count;
                this.ViewList.Add( new BattleViewData( VIEW_KIND_PLAYER_UI_HP_UPDATE, true, true ) );
                this.ViewList[count].PlayerUIHpUpdate_Setting( trn.m_target_index, this.SelfData.PlayerHitPointProcTime * time_scale );
            }
            else
            {
                count = this.ViewList.Count;
                this.ViewList.Add( new BattleViewData( VIEW_KIND_ENEMY_UI_HP_UPDATE, true, true ) );
                this.ViewList[count].EnemyUIHPUpdate_Setting( trn.m_target_index, this.SelfData.EnemyHitPointProcTime * time_scale );
            }
        }

        // Only player targets get an SP gauge step, animated from the previous SP to the current
        // SP. Its duration reads GetBattleSpeedRate again instead of using the copy taken at the
        // start.
        foreach( var trn in this.m_turn_view_list.Where( e => e.m_view_kind == 6 ) )
        {
            next_wait = true;
            if( trn.m_target_player )
            {
                // gradation バー
                count = this.ViewList.Count;
                this.ViewList.Add( new BattleViewData( VIEW_KIND_PLAYER_UI_SP_GAUGE, false, true ) );
                this.ViewList[count].PlayerUISpGuage_Setting( 
                    trn.m_target_index, 
                    this.PlayerDatas[trn.m_target_index].Status_GetSPPrev(), 
                    this.PlayerDatas[trn.m_target_index].Status_GetSP(), 
                    this.PlayerDatas[trn.m_target_index].Status_GetSPMax(), 
                    this.SelfData.m_sp_gaugeProcTime * this.GetBattleSpeedRate()
                );
            }
        }

        //----------------
        // 復活
        foreach( var trn in this.m_turn_view_list.Where( e => e.m_view_kind == 7 ) )
        {
            // Revival steps are queued only for targets that are alive by now. A target that is
            // still dead is skipped without setting next_wait.
            if( trn.m_target_player )
            {
                if( !this.PlayerDatas[trn.m_target_index].CheckAlive() )
                {
                    continue;
                }

                next_wait = true;

                count = this.ViewList.Count;
                this.ViewList.Add( new BattleViewData( VIEW_KIND_PLAYER_UI_DARK_OFF, true, true ) );
                this.ViewList[count].PlayerUIDarkCancel_Setting( trn.m_target_index );
            }
            else
            {
                if( !this.EnemyDatas[trn.m_target_index].CheckAlive() )
                {
                    continue;
                }

                next_wait = true;

                // 敵色カラーをもとに戻す
                count = this.ViewList.Count;
                // The enemy's color is restored, its effect and UI fade back in over
                // EnemyDeadFadeTime, and motion 0 is set.
                this.ViewList.Add( new BattleViewData( VIEW_KIND_EFF_COLOR_OFF, true, true ) );
                this.ViewList[count].EffectColorOff_Setting( this.EnemyEffs[trn.m_target_index] );

                // 透明化して表示
                count = this.ViewList.Count;
                this.ViewList.Add( new BattleViewData( VIEW_KIND_EFF_SHOW_ALPHA, true, true ) );
                this.ViewList[count].EffectShowAlpha_Setting( this.EnemyEffs[trn.m_target_index], this.SelfData.EnemyDeadFadeTime * time_scale );

                count = this.ViewList.Count;
                this.ViewList.Add( new BattleViewData( VIEW_KIND_ENEMY_UI_SHOW_AT_INDEX, true, true ) );
                this.ViewList[count].EnemyUIShowAtIndex_Setting( trn.m_target_index, this.SelfData.EnemyDeadFadeTime * time_scale );
                

                count = this.ViewList.Count;
                this.ViewList.Add( new BattleViewData( 51, true, true ) );
                this.ViewList[count].EffectChange_Setting( this.EnemyEffs[trn.m_target_index], 0, 1f/enemy_time_scale, true, false );
            }
        }

        //----------------
        // 属性表示
        foreach( var trn in this.m_turn_view_list.Where( e => e.m_view_kind == 9 ) )
        {
            next_wait = true;
            count = this.ViewList.Count;
            this.ViewList.Add( new BattleViewData( 900, true, true ) );
            // Each kind-9 entry queues an element display for its character.
            this.ViewList[count].CharaUIElement_Setting( trn.m_target_player, trn.m_target_index );
        }


        //----------------
        // 赤くして消す
        foreach( var trn in this.m_turn_view_list.Where( e => e.m_view_kind == 3 ) )
        {
            // Second pass over the damage entries. Entries with m_i_temp_1 equal to 1, and targets
            // that are still alive, are skipped. Dead players are darkened; dead enemies turn red,
            // fade out, play the sound at index 47 and hide their UI.
            if( trn.m_i_temp_1 == 1 )
            {
                continue;
            }
            else
            {
                next_wait = true;

                if( trn.m_target_player )
                {
                    if( this.PlayerDatas[trn.m_target_index].CheckAlive() )
                    {
                        continue;
                    }



                    count = this.ViewList.Count;
                    // The second argument is false only when this player is the recorded last dead
                    // target. The initial values, true and -1, match no slot, so the argument is
                    // true when nothing was recorded.
                    this.ViewList.Add( new BattleViewData( VIEW_KIND_PLAYER_UI_DARK_ON, !dead_last_target_player || !(dead_last_target_index==trn.m_target_index), true ) );
                    this.ViewList[count].PlayerUIDark_Setting( trn.m_target_index );
                }
                else
                {
                    if( this.EnemyDatas[trn.m_target_index].CheckAlive() )
                    {
                        continue;
                    }
                    else
                    {
                        count = this.ViewList.Count;
                        this.ViewList.Add( new BattleViewData( VIEW_KIND_EFF_RED_ON, true, true ) );
                        this.ViewList[count].EffectRedOn_Setting( this.EnemyEffs[trn.m_target_index] );

                        count = this.ViewList.Count;
                        this.ViewList.Add( new BattleViewData( 53, true, true ) );
                        this.ViewList[count].EffectHideAlpha_Setting( this.EnemyEffs[trn.m_target_index], this.SelfData.EnemyDeadFadeTime * time_scale );

                        // 死亡SEを垂れ流し
                        count = this.ViewList.Count;
                        this.ViewList.Add( new BattleViewData( 1400, true, true ) );
                        this.ViewList[count].AudioPlaySE_Setting( AudioName.GetSeFileName( 47 ) );

                        count = this.ViewList.Count;
                        // Likewise, the second argument is false only when this enemy is the
                        // recorded last dead target.
                        this.ViewList.Add( new BattleViewData( VIEW_KIND_ENEMY_UI_HIDE_AT_INDEX, dead_last_target_player || !(dead_last_target_index==trn.m_target_index), true ) );
                        this.ViewList[count].EnemyUIHideAtIndex_Setting( trn.m_target_index, (this.SelfData.EnemyDeadFadeTime * time_scale) );
                    }
                }
            }

        }

        //-----------
        // ちょっと待つ
        foreach( var list in m_turn_view_num_dic.Values )
        {
            // Waits for every damage number registered above to finish.
            foreach( var dmg in list )
            {
                next_wait = true;
                count = this.ViewList.Count;
                this.ViewList.Add( new BattleViewData(VIEW_KIND_BT_NUM_WAIT_AT_INDEX,false,true) );
                this.ViewList[count].BattleNumberWaitAtIndex_Setting( dmg.m_ctrl_index );
            }
        }

        //-----------
        // 行動表示解除
        foreach( var trn in this.m_turn_view_list.Where( e => e.m_view_kind == 1 ) )
        {
            next_wait = true;

            if( trn.m_target_player )
            {
                // プレイヤーキャラ選択表示
                count = this.ViewList.Count;
                this.ViewList.Add( new BattleViewData( VIEW_KIND_PLAYER_UI_SELECT_OFF, false, true ) );
                this.ViewList[count].PlayerUISelectOff_Setting( trn.m_target_index );
            }
            else
            {
                // ポジションを元に戻す
                for( i=0; i<exInt[7]; i++ ){
                // Every enemy effect gets its draw order set again. The enemy at order position i,
                // from EnemyUI_GetOrderCount, gets exInt[7]-i, so with 3 enemies the values are 3,
                // 2 and 1.
                count = this.ViewList.Count;
                this.ViewList.Add( new BattleViewData( VIEW_KIND_EFF_ORDER_SET, true, true ) );
                this.ViewList[count].EffectOrderSet_Setting( this.EnemyEffs[this.EnemyUI_GetOrderCount(i)], exInt[7]-i );
                }

                // 移動
                count = this.ViewList.Count;
                this.ViewList.Add( new BattleViewData( VIEW_KIND_EFF_MOVE_POS, true, true ) );
                // Moves the enemy back by the same distance it stepped forward at the start of
                // this pass.
                this.ViewList[count].EffectMovePos_Setting( this.EnemyEffs[trn.m_target_index], this.SelfData.EnemyMovePosition*-1f, this.SelfData.EnemyMovePositionTime * time_scale );
            }
        }

        // next_wait is set whenever any step was queued. An empty pass ends without the interval
        // wait.
        if ( next_wait )
        {
            count = this.ViewList.Count;
            this.ViewList.Add( new BattleViewData( 0, false, true ) );
            this.ViewList[count].Wait_Setting(this.SelfData.IntervalTime*time_scale);
        }
    }
    #endregion

    // The queue is cleared and the slot freed only after every step has been appended, so entries
    // queued after this point start a new pass.
    this.TurnView_Reset();

    m_turn_view_wait_coroutine[_index] = false;
}



//----------------------------------

private int TurnView_Add_CharaAction( bool _target_player, int _target_index, int _action_eff )
{
    // Queues a kind-1 selection entry for one character and returns its sequence number, or -1
    // when that character already has one queued. The number is one past the largest m_i_temp_2
    // among queued kind-1 entries, and 0 for the first: with 0 and 2 queued, the next is 3. The
    // async pass uses it as the user entry id for the enemy motion.
    int i = 0;

    foreach( var e in m_turn_view_list.Where( e => e.m_view_kind == 1 ) )
    {
        if( e.m_target_player == _target_player && e.m_target_index == _target_index )
        {
            return -1;
        }

        if( i <= e.m_i_temp_2 ) i = e.m_i_temp_2 + 1;
    }

    m_turn_view_list.Add( new sTurnViewData( 1, _target_player, _target_index, 0f, string.Empty, _action_eff, i, -1, -1, -1 ) );
    
    return i;
}

/// <summary>
/// Queues a kind-2 effect entry and returns its id. It returns -1 for effect id -1, or when
/// _one_draw is set and the same effect is already queued. The delay grows by 0.5 seconds for each
/// effect already queued on the same target, plus _add_delay, so the third effect on one target
/// starts at 1.0 + _add_delay. The id is one past the largest queued id, and 0 for the first.
/// </summary>
public int TurnView_Add_Effect( bool _target_player, int _target_index, int _eff_id, bool _one_draw, int _ac_entry_id, float _add_delay=0f )
{
    if( _eff_id == -1 )
    {
        return -1;
    }

    int id = 0;
    int same_count = 0;

    foreach( var e in m_turn_view_list.Where( e => e.m_view_kind == 2 ) )
    {
        if( _one_draw && e.m_i_temp_1 == _eff_id )
        {
            return -1; // 複数表示しないエフェクトが既に登録された場合、他は無視
        }

        if( e.m_target_player == _target_player && e.m_target_index == _target_index ) same_count++;
        if( id <= e.m_i_temp_5 ) id = e.m_i_temp_5 + 1;
    }

    m_turn_view_list.Add( new sTurnViewData( 2, _target_player, _target_index, (same_count*.5f)+_add_delay, string.Empty, _eff_id, ( _one_draw?1:0 ), same_count, _ac_entry_id, id ) );

    // オブジェクトをハンドル
    string eff_name = SingletonMonoBehaviour<LoadDataManager>.Instance.m_effect_s[_eff_id,0];

    // Each prefab name is requested at most once. The null placeholder marks the load as pending,
    // and the completion callback replaces it with the loaded object. Nothing in this file removes
    // names from this cache, so later turns reuse loaded prefabs.
    if( m_turn_view_eff_obj_dic.ContainsKey( eff_name ) )
    {
        return id;
    }
    else
    {
        m_turn_view_eff_obj_dic.Add( eff_name, null );

        UnityEngine.AddressableAssets.Addressables.LoadAsset<UnityEngine.GameObject>(eff_name).Completed +=
        ( UnityEngine.ResourceManagement.IAsyncOperation<UnityEngine.GameObject> _e ) =>
        {
            m_turn_view_eff_obj_dic[eff_name] = _e.Result;
        };
    }

    return id;
}

/********************************************************************
EffectView_EnemyMotionPlay
********************************************************************/
public void EffectView_EnemyMotionPlay( int _id )
{
    // Starts every effect created under entry id _id in the latest view pass, using PlayWaiting
    // with 2. It then empties that group so the same effects are not started twice. An id of -1 or
    // an unknown id is ignored.
    if( _id == -1 ) return;
    if( !m_turn_view_eff_dic.ContainsKey( _id ) ) return;

    var ss6_eff_mgr = SingletonMonoBehaviour<SS6_EffectManager>.Instance;

    foreach( int eff_index in m_turn_view_eff_dic[_id] )
    {
        ss6_eff_mgr.PlayWaiting( eff_index, 2 );
    }

    m_turn_view_eff_dic[_id].Clear();
}

}
