/*
 * Runs the battle scene's per-frame turn state machine and the scene exits out of battle. Update
 * first drives the queued BattleViewData entries through ViewDataProc, then dispatches on
 * m_turn_state to one handler per state. RequestTurnChange is the gate for moving between states:
 * it parks the request while a turn view is waiting, diverts to TURN_VIEW when a queued view
 * refuses a turn change, or diverts to a talk step. Passive effects shown off-screen are queued as
 * Func<bool> steps and run one at a time while in state 18, resuming through shared cursor fields
 * when a step pauses for a view. Leaving the battle for the map, the title or another battle is a
 * coroutine that forwards the scene loader's float progress values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class BattleScene : BaseScene
{
  //ビュー変更
  private List<BattleViewData> ViewList = new List<BattleViewData>();
  /// <summary>
  /// Indices into ViewList gathered in ascending order during one ViewDataProc pass; they are
  /// removed in reverse and then cleared.
  /// </summary>
  private List<int> ViewRemoveList = new List<int>();

  //敵の死亡カウント
  private List<int> m_dead_enemy_ids = new List<int>();

  //パッシブ効果一覧
  private List<sBattlePassiveData> m_passive_activeList = new List<sBattlePassiveData>(100);
  /// <summary>
  /// Queue of off-screen passive steps. Each Func returns true once it has finished;
  /// Passive_Proc_ListOrder calls only the head, once per frame while in state 18, until it returns
  /// true. The list above it, m_passive_activeList, is the store for the Passive_*ActiveList
  /// lookups further down.
  /// </summary>
  private List<Func<bool>> m_passive_proc_list = new List<Func<bool>>(10);

  //計算結果一覧
  private List<int> m_result_chara_main_id = new List<int>(4);
  private List<int> m_result_chara_sub_id = new List<int>(9);

  //会話による一時記憶領域
  private List<int> m_talk_image_list = new List<int>(20);
  private List<string> m_talk_text_list = new List<string>(20);

  //計算一時記憶領域
  private BattleCalcTemp m_calc_temp = new BattleCalcTemp();
  private List<BaseData> m_passive_Targets = new List<BaseData>(10);
  private List<int> m_passive_TargetIDs = new List<int>(10);
  private int[] m_enemy_eff_play_indexs = new int[10];

  //計算一時記憶領域（コマンド側）
  private bool m_cmd_other_btn_skip = true;
  private int m_cmd_auto_target_enemy_index = -1;
  private int m_cmd_auto_target_enemy_index_select = -1;
  private bool m_cmd_auto_target_enemy_icon_flash_sign = true;
  private bool m_cmd_auto_target_enemy_icon_anim_init = true;
  private bool m_cmd_auto_target_enemy_icon_anim_sign = true;
  private List<int> m_temp_index_list = new List<int>(15);
  private List<bool> m_temp_player_list = new List<bool>(15);

  //自動戦闘時
  private List<int> m_auto_attackTargets = new List<int>(10);
  private int m_auto_skill_id = -1;

  //ターンビュー
  private List<sTurnViewData> m_turn_view_list = new List<sTurnViewData>();
  private Dictionary<int, List<int>> m_turn_view_eff_dic = new Dictionary<int, List<int>>();
  private Dictionary<int, List<sTurnViewDmgNum>> m_turn_view_num_dic = new Dictionary<int, List<sTurnViewDmgNum>>();
  private bool[] m_turn_view_wait_coroutine = new bool[30];
  private Dictionary<string, GameObject> m_turn_view_eff_obj_dic = new Dictionary<string, GameObject>();

  //行動演出
  private List<ActionViewController> m_action_view_obj_list = new List<ActionViewController>();

  //秘技演出
  private int m_pinchi_prevKind     = -1;
  private Vector3 m_pinchi_prevPos  = Vector3.zero;

  /// <summary>
  /// Disables the EventSystem, sizes the shared ex arrays, and starts at state 0 so the first
  /// Update runs TurnCreateUI. It then switches off event flags 900 to 949 and switches on 940 plus
  /// the character id for each filled party slot. The off sweep runs first, so within that range
  /// only flags for the current party end up on.
  /// </summary>
  private void Start()
  {
    //シーンの初期化処理
    UIManager m_ui = SingletonMonoBehaviour<UIManager>.Instance;
    m_ui.SetEventSystemEnable( false );

    BaseInitialize( 11, 2, 0, 3 );
    exObj = new GameObject[ 11 ];
    exCanvas = new CanvasGroup[ 7 ];

    //バトル開始するのでターン0からスタートです
    m_turn_state = 0;
    m_action_entry_wait = false;
    // -1 here means no turn change is parked yet.
    m_action_entry_wait_after_turn = -1;

    int i;

    //全カードEVOFF
    EventManager m_ev = SingletonMonoBehaviour<EventManager>.Instance;
    if( m_ev != null )
    {
      // Covers 50 flags, 900 through 949 inclusive.
      for( i = 900; i < 950; i++ )
      {
        m_ev.ms_EV_EF_OFF( i );
      }
    }

    //編成してるのをEVON
    SaveDataManager m_save = SingletonMonoBehaviour<SaveDataManager>.Instance;
    int m_party_count = m_save.Party_GetCount();
    for( i = 0; i < m_party_count; i++ )
    {
      int m_id = m_save.Party_GetCharacterIDAtOrder( i );
      // A slot that returns -1 is empty and sets no flag.
      if( m_id == -1 )
      {
        continue;
      }
      m_ev.ms_EV_EF_ON( 940 + m_id );
    }
  }

  /// <summary>
  /// Calls base first, then clears effect data group 2 and force-stops shake and pinchi effects.
  /// Clearing the passive queue last means none of its closures can be called after the scene is
  /// gone.
  /// </summary>
  protected override void OnDestroy()
  {
    base.OnDestroy();

    SS6_EffectManager m_ss6 = SingletonMonoBehaviour<SS6_EffectManager>.Instance;
    if( m_ss6 != null )
    {
      m_ss6.DataClear(2);
    }

    //念のために演出系の強制解除処理入れておきましょう
    Shake_StopProc();
    Pinchi_StopProc();

    //シチュエーション攻撃演出
    Situation_Destroy();

    //画面外パッシブ演出
    Passve_ProcListClear();
  }

  /// <summary>
  /// フィールドに戻る
  /// </summary>
  /// <returns>The field scene.</returns>
  public IEnumerator<float> ChangeFieldScene()
  {
    // Sets the fade to black and stores the battle speed before the scene switch starts. It then
    // forwards the scene change progress, polls each frame until a MapScene can be fetched, and
    // forwards the map data load progress.
    LoadingManager m_load = Util.GetSingletonObjectComponent<LoadingManager>();
    SaveDataManager m_save = SingletonMonoBehaviour<SaveDataManager>.Instance;

    //フェードを黒にしてフェードインしておく
    SingletonMonoBehaviour<FadeManager>.Instance.SetFadeColor(Color.black);
    SingletonMonoBehaviour<FadeManager>.Instance.FadeIn(0.0f);
    SingletonMonoBehaviour<AudioManager>.Instance.BGM_Stop();
    Command_EntryFlashManager(-1);

    //バトルスピードを保存しておく
    m_save.Sys_SetBattleSpeed( m_battle_speed );

    //マップシーンに切り替えちゃいます
    UserSceneManager m_scene = SingletonMonoBehaviour<UserSceneManager>.Instance;
    IEnumerator<float> m_progress = m_scene.ChangeSceneAsync(eUserSceneKind.Map);

    // Each inner value is yielded unchanged, so whoever drives this enumerator sees the loader's
    // own progress values.
    while( m_progress.MoveNext() )
    {
      yield return m_progress.Current;
    }
    m_load.AddProgress();

    //戦闘したマップに戻ります
    MapScene m_map_scene = null;

    // The MapScene may not be fetchable right after the async change, so this yields -1.0f on each
    // poll until GetScene returns it.
    while( m_map_scene == null )
    {
      m_map_scene = m_scene.GetScene<MapScene>();
      yield return -1.0f;
    }

    //マップデータなどのロード開始
    IEnumerator<float> m_progress_map = m_map_scene.Load_MapData(
      SingletonMonoBehaviour<CacheManager>.Instance.m_mapDataName,
      -1,
      true,
      false
    );

    // The map load runs only after the MapScene exists, because Load_MapData is called on that
    // instance.
    while( m_progress_map.MoveNext() )
    {
       yield return m_progress_map.Current;
    }
  }

  /// <summary>
  /// タイトルに戻る
  /// </summary>
  /// <returns>The title scene.</returns>
  private IEnumerator<float> ChangeTitleScene()
  {
    // Unlike the field path, this one requests destruction of every character create space and
    // calls SaveLoadProc before switching to the Title scene.
    LoadingManager m_load = Util.GetSingletonObjectComponent<LoadingManager>();
    SaveDataManager m_save = SingletonMonoBehaviour<SaveDataManager>.Instance;
    UserSceneManager m_scene = SingletonMonoBehaviour<UserSceneManager>.Instance;

    SingletonMonoBehaviour<AudioManager>.Instance.BGM_Stop();

    //フェードを黒にしてフェードインしておく
    SingletonMonoBehaviour<FadeManager>.Instance.SetFadeColor(Color.black);
    SingletonMonoBehaviour<FadeManager>.Instance.FadeIn(0.1f);
    Command_EntryFlashManager(-1);
    SingletonMonoBehaviour<CharacterManager>.Instance.RequestAllCreateSpaceDestroy();
    m_load.AddProgress();
    // Yields one step between the destroy request and the save/load call.
    yield return -1.0f;

    m_save.SaveLoadProc(
      false,
      1,
      false
    );

    //スクリーンを初期化して次のシーンへ
    IEnumerator<float> m_progress = m_scene.ChangeSceneAsync(eUserSceneKind.Title);

    while( m_progress.MoveNext() )
    {
      yield return m_progress.Current;
    }
    m_load.AddProgress();
  }

  /// <summary>
  /// Mutes the SE parent and stops BGM before switching to a fresh Battle scene. The battle BGM is
  /// started only after the scene change enumerator has finished.
  /// </summary>
  private IEnumerator<float> ChangeBattleScene()
  {
    LoadingManager m_load = Util.GetSingletonObjectComponent<LoadingManager>();
    CharacterManager m_chara = SingletonMonoBehaviour<CharacterManager>.Instance;

    SingletonMonoBehaviour<AudioManager>.Instance.SE_SetMuteParent(true);
    SingletonMonoBehaviour<AudioManager>.Instance.BGM_Stop();

    //フェードを黒にしてフェードインしておく
    SingletonMonoBehaviour<FadeManager>.Instance.SetFadeColor(Color.black);
    SingletonMonoBehaviour<FadeManager>.Instance.FadeIn(0.1f);
    Command_EntryFlashManager(-1);

    //スクリーンを初期化して次のシーンへ
    UserSceneManager m_scene = SingletonMonoBehaviour<UserSceneManager>.Instance;

    IEnumerator<float> m_progress = m_scene.ChangeSceneAsync(eUserSceneKind.Battle);

    while( m_progress.MoveNext() )
    {
      yield return m_progress.Current;
    }
    m_load.AddProgress();
    SingletonMonoBehaviour<LoadDataManager>.Instance.Encount_PlayBattleBGM();
  }

  /// <summary>
  /// Nothing runs while a scene change is in progress. While a turn change is parked, ViewDataProc
  /// and the state dispatch are both skipped, and only the button option step and the wait check
  /// run.
  /// </summary>
  private void Update()
  {
    if( IsNowSceneChange() )
    {
      return;
    }

    //ボタンオプションコマンド処理2
    ButtonOptionCommandProc_2( true );

    if( m_action_entry_wait )
    {
      //エントリー処理でちょっと待機中なので処理抜けます
      if( TurnView_CheckNowWait() )
      {
        return;
      }

      //処理握っててビューエフェクトやイベント回ったのでターン処理開始させます
      RequestTurnChange( m_action_entry_wait_after_turn );
      return;
    }

    //ビュー系は回し続ける必要があるので他と分離しよう
    ViewDataProc();

    //ターン処理
    switch( m_turn_state )
    {
      case 0:   TurnCreateUI();         break;
      case 14:  Turn_EnemyEffLoadWait();break;
      case 1:   TurnInitialize();       break;
      case 2:   TurnCommandInitPrev();  break;
      case 3:   TurnCommandInit();      break;
      case 15:  Turn_Cmd_Prev();         break;
      case 4:   TurnCommand();          break;
      case 5:   TurnTargetSelect();     break;

      case 6:   TurnCalcOrder();        break;
      case 50:  TurnCalc_Proc_Prev();   break;
      case 51:  TurnCalc_Proc_Main();   break;
      case 52:  CalcBuff_Proc();        break;
      case 53:  TurnCalc_Proc_After();  break;

      //16, 17に処理を分けております。
      case 16:  QuestEff_Proc_Init();   break;
      case 17:  QuestEff_Proc_After();  break;

      // Passive_Proc_Start moves here whenever the passive queue is not empty.
      case 18:  Passive_Proc_ListOrder();break;

      case 19:  Update_Tuto();          break;

      case 8:   Turn_PartyDead();    break;
      case 9:   TurnEnemyDead();  break;
      case 10:  TurnBattleEnd();         break;
      case 12:  TurnResult_MainProc();          break;
      case 13:  Turn_GameOver_MainProc(); break;

      case TURN_VIEW: TurnView();           break;

      //会話系
      case 60:  Turn_Talk_Initialize();   break;
      case 61:  Turn_Talk_Main();         break;
    }
  }

  /// <summary>
  /// ビューデータの回転＆削除チェック
  /// </summary>
  private void ViewDataProc()
  {
    int i;
    int m_count = ViewList.Count;
    bool m_turn_change = false;

    //エフェクトビューを回す
    for( i = 0; i < m_count; i++ )
    {
      // Example: with views A, B and C, if A.Play returns true then B is permitted and played; if
      // B.Play returns false, C gets no permit this frame.
      if( m_turn_change )
      {
        ViewList[ i ].PlayPermitOn( this );
      }

      m_turn_change = ViewList[ i ].Play( this );

      //破棄必要なら処理しちゃう
      if( ViewList[ i ].CheckSelfDestroy() )
      {
        ViewRemoveList.Add( i );
      }
    }

    //削除対象があれば削除処理しちゃいます
    m_count = ViewRemoveList.Count;
    if( m_count > 0 )
    {
      // Reverse order keeps the stored indices valid. For [1, 3], index 3 is removed before index
      // 1, so it still points at the intended view.
      for( i = m_count - 1; i >= 0; i-- )
      {
        ViewList.RemoveAt( ViewRemoveList[ i ] );
      }
      ViewRemoveList.Clear();
    }

    //状態異常アイコン
    float m_rate = 1.0f / GetBattleSpeedRate();
    exFloat[ 0 ] += Time.deltaTime * m_rate;
    if( exFloat[ 1 ] < exFloat[ 0 ] )
    {
      //更新
      if( PlayerUIs != null )
      {
        m_count = PlayerUIs.Length;
        for( i = 0; i < m_count; i++ )
        {
          PlayerUIs[ i ].Buff_SpriteProc( this );
        }
      }
      if( EnemyUIs != null )
      {
        m_count = EnemyUIs.Length;
        for( i = 0; i < m_count; i++ )
        {
          EnemyUIs[ i ].Buff_SpriteProc( this );
        }
      }

      //タイマー
      exFloat[ 0 ] = Time.time;
      exFloat[ 1 ] = exFloat[ 0 ] + 3.0f;
    }

  }

  /// <summary>
  /// ターン変更をリクエストします
  /// </summary>
  private void RequestTurnChange( int _turn, bool _buff_cancel = false )
  {
    Situation_ResetBtn();
    m_action_entry_wait = false;

    //ターン変更演出中にターン変更の許可が出た場合は処理握っておきます
    if( TurnView_CheckNowWait() )
    {
      m_action_entry_wait = true;
      m_action_entry_wait_after_turn = _turn;
      return;
    }

    //バフのアップデート
    if( !_buff_cancel )
    {
      Buff_Update();
    }

    // Stored so that RequestTurnChangePrev can apply this turn later, once the view or talk step
    // is done.
    m_turn_next_state = _turn;
    m_turn_prev_state = m_turn_state;

    //次の処理がどれかのビューを見ていないか
    bool m_view_permit = false;
    int i;
    int m_count = ViewList.Count;
    for( i = 0 ; i < m_count; i++ )
    {
      if( !ViewList[ i ].CheckTurnBackEnable() )
      {
        m_view_permit  = true;
        break;
      }
    }

    //次のターンに移る場界にビューを中断するか見る
    if( m_view_permit )
    {
      m_turn_state = TURN_VIEW;
      ViewList[ 0 ].PlayPermitOn( this );
    }
    else
    {
      //会話させる
      if( Talk_CheckEntry() )
      {
        Talk_GotoTurn();
      }
      else
      {
        //ターンを変える
        m_turn_state = _turn;

        //ボタン情報はターンとちょっとずれてるので変更
        UIManager m_ui = SingletonMonoBehaviour<UIManager>.Instance;
        m_ui.ResetButtonData();
      }
    }
  }

  /// <summary>
  /// Requests the turn change prev.
  /// </summary>
  private void RequestTurnChangePrev()
  {
    //会話させる
    if( Talk_CheckEntry() )
    {
      Talk_GotoTurn();
    }
    else
    {
      //ターンを変える
      m_turn_state = m_turn_next_state;

      //ボタン情報はターンとちょっとずれてるので変更
      UIManager m_ui = SingletonMonoBehaviour<UIManager>.Instance;
      m_ui.ResetButtonData();
    }
  }

  /// <summary>
  /// プレイヤーデータを取得します
  /// </summary>
  public PlayerData GetPlayerData( int _index )
  {
    return PlayerDatas[ _index ];
  }

  /// <summary>
  /// エネミーデータを取得します
  /// </summary>
  public EnemyData GetEnemyData( int _index )
  {
    return EnemyDatas[ _index ];
  }

  /// <summary>
  /// バトル番号クリエイターを取得します
  /// </summary>
  public BattleNumberCreator GetBattleNumberCtrl()
  {
    return BattleNumberCtrl;
  }

  /// <summary>
  /// プレイヤーの人数を取得します
  /// </summary>
  public int GetPlayerCount()
  {
    // exInt[9] holds the player count that the buff and passive loops use as the PlayerDatas
    // bound.
    return exInt[ 9 ];
  }

  /// <summary>
  /// 敵の人数を取得します
  /// </summary>
  public int GetEnemyCount()
  {
    // exInt[7] is the enemy count, the bound for EnemyDatas in those loops.
    return exInt[ 7 ];
  }

  /// <summary>
  /// ターン数を取得します
  /// </summary>
  public int GetTurnCount()
  {
    return exInt[ 10 ];
  }

  /// <summary>
  /// バトルスピードレートを取得します
  /// </summary>
  public float GetBattleSpeedRate()
  {
    // Speed 0 gives 0.5, 1 gives about 0.333, 2 gives 0.25; durations multiplied by it get shorter
    // as speed rises.
    return ( 1.0f / ( m_battle_speed + 2 ) );
  }

  /// <summary>
  /// 敵に行動させるためのスピードレート
  /// </summary>
  /// <returns>The battle speed rate at enemy.</returns>
  public float GetBattleSpeedRate_AtEnemy()
  {
    // One step slower than GetBattleSpeedRate: speed 0 gives 1.0, 1 gives 0.5, 2 gives about
    // 0.333.
    return ( 1.0f / ( m_battle_speed + 1 ) );
  }

  /// <summary>
  /// エフェクトの再生速度レート
  /// </summary>
  public float GetEffectSpeedRate()
  {
    // Speeds 1 and 2 map to 1.5 and 2.0; any other value, including 0, falls through to 1.0.
    switch( m_battle_speed )
    {
    case 1: return 1.5f;
    case 2: return 2.0f;

    default: 
    break;
    }
    return 1.0f;
  }

  /// <summary>
  /// 敵の死亡数を取得します
  /// </summary>
  /// <returns>The enemy dead count.</returns>
  public int GetEnemyDeadCount()
  {
    return m_dead_enemy_ids.Count;
  }
  public void AddEnemyDeadCount( int _id )
  {
    m_dead_enemy_ids.Add( _id );
  }
  public void RemoveEnemyDeadCount( int _id )
  {
    // An id that is not in the list is ignored.
    int m_index = m_dead_enemy_ids.IndexOf( _id );
    if( m_index >= 0 )
    {
      m_dead_enemy_ids.RemoveAt( m_index );
    }
  }

  /// <summary>
  /// 画像取得（行動演出用)
  /// </summary>
  public Sprite GetPlayerImages( int _id )
  {
    return SelfData.m_player_images[ _id ];
  }

  /// <summary>
  /// パーティー全滅のリクエスト
  /// </summary>
  public void RequestPlayerDead()
  {
    // Goes through RequestTurnChange, so the move to state 8 can still be parked or diverted by
    // views or talk.
    RequestTurnChange( 8 );
  }
  /// <summary>
  /// 敵全滅のリクエスト
  /// </summary>
  public void RequestEnemyDead()
  {
    RequestTurnChange( 9 );
  }

  /// <summary>
  /// ウェイトを設定し次の処理に移らないようにする
  /// </summary>
  public void SetWaitEvent( float _time )
  {
    // The wait is scaled by the effect rate. A 1.0 second wait at speed 2 becomes 0.5.
    int m_index = ViewList.Count;
    // The index is read before Add, so it addresses the wait view just appended.
    ViewList.Add( new BattleViewData( 0, false, true ) );
    ViewList[ m_index ].Wait_Setting( _time / GetEffectSpeedRate() );
  }

  /// <summary>
  /// 君のみに強制終了の権限を与えよう
  /// </summary>
  public void Debug_BattleEnd()
  {
    // State 10 runs TurnBattleEnd, through the same deferral rules as any other request.
    RequestTurnChange( 10 );
  }


  #region バトルで便利に使うメソッド

  /// <summary>
  /// 画面に情報なげるよ
  /// </summary>
  /// <param name="message">Message.</param>
  [System.Diagnostics.Conditional("BUILD_TYPE_DEBUG")]
  private void Log(object _message)
  {
    // Because of the Conditional attribute, calls to Log and the evaluation of their arguments are
    // left out of builds without BUILD_TYPE_DEBUG.
    Debug.Log( _message );
  }

  /// <summary>
  /// パッシブなどのテンポラリバッファ使用時の配列個数を返します
  /// </summary>
  /// <returns>The array length.</returns>
  /// <param name="_index">Index.</param>
  private static int Buf_GetArrayLength( int _index )
  {
    // A fixed table for indices 0 to 5; any other index returns 0.
    int m_ret = 0;

    switch( _index )
    {
      //パッシブスキル系
    case 0: m_ret = 7;
      break;
    case 1: m_ret = 11;
      break;
    case 2: m_ret = 5;
      break;
    case 3: m_ret = 3;
      break;
    case 4: m_ret = 5;
      break;
    case 5: m_ret = 5;
      break;
    }
    return m_ret;
  }

  #endregion

  #region バフ関係

  /// <summary>
  /// 敵味方のバフ状況を確認してビュー、演出系ビヘイビアを発動する
  /// </summary>
  private void Buff_Update()
  {
    // For each player and then each enemy, queues a UI buff refresh view when one is needed and
    // shows the pending buff messages. If at least one refresh was queued, every character's buff
    // state is cleared afterwards, not only the flagged ones.
    int i;
    int m_index;
    bool m_sign = false;

    //味方
    for( i = 0 ; i < exInt[ 9 ]; i++ )
    {
      if( PlayerDatas[ i ].Buff_CheckNeedUpdateSprite() )
      {
        m_sign = true;
        m_index = ViewList.Count;
        ViewList.Add( new BattleViewData( VIEW_KIND_PLAYER_UI_BUFF_UPDATE, false, true ) );
        ViewList[ m_index ].PlayerUIBuffUpdate_Setting( i );
      }

      Buff_Update_ViewProc( PlayerDatas[ i ] );
    }

    //敵
    for( i = 0 ; i < exInt[ 7 ]; i++ )
    {
      if( EnemyDatas[ i ].Buff_CheckNeedUpdateSprite() )
      {
        m_sign = true;
        m_index = ViewList.Count;
        ViewList.Add( new BattleViewData( VIEW_KIND_ENEMY_UI_BUFF_UPDATE, false, true ) );
        ViewList[ m_index ].EnemyUIBuffUpdate_Setting( i );
      }

      Buff_Update_ViewProc( EnemyDatas[ i ] );
    }

    //バッファのクリア
    if( m_sign )
    {
      for( i = 0 ; i < exInt[ 9 ]; i++ )
      {
        PlayerDatas[ i ].Buff_Clear();
      }
      for( i = 0 ; i < exInt[ 7 ]; i++ )
      {
        EnemyDatas[ i ].Buff_Clear();
      }
    }
  }

  /// <summary>
  /// 味方からセットアップされた強化弱体が対象者に作用した時の演出を発動する
  /// </summary>
  private void Buff_Update_ViewProc( BaseData _data )
  {
    //バフの取得
    List<int> m_buff_list = _data.GetBuffActiveList();
    if( m_buff_list == null )
    {
      return;
    }

    //バフの個数分メッセージ発生
    int m_count = m_buff_list.Count;
    if( m_count <= 0 )
    {
      return;
    }

    Vector3 m_pos = Vector3.zero;
    // The messages spawn at the UI of the character's own side, looked up by its self index.
    if( _data.GetSelfPlayer() )
    {
      m_pos = PlayerUIs[ _data.GetSelfIndex() ].ActionView_GetCreatePosition();
    }
    else
    {
      m_pos = EnemyUIs[ _data.GetSelfIndex() ].ActionView_GetCreatePosition();
    }

    int i, m_view_id;
    float m_rate = GetBattleSpeedRate();
    // Each entry becomes a view of kind 1620. The third and fourth arguments both scale by the
    // speed rate, and the fourth grows with i, which staggers the entries: at speed 0, entry 2
    // gets RESULT_UP_FADE_OUT_RATE times 1.0 and a 0.75 length. An entry of -1 uses locale text 25
    // with icon -1; any other entry uses its eBuffKind name and an icon offset by
    // ACTION_VIEW_ICON_BUFF_KIND.
    for( i = 0; i < m_count; i++ )
    {
      m_view_id = ViewList.Count;
      ViewList.Add( new BattleViewData( 1620, true, true ) );
      ViewList[ m_view_id ].ActionViewShow_Setting(
        ActionView_GetCreateIndex(),
        m_pos,
        1.5f * m_rate,
        RESULT_UP_FADE_OUT_RATE * i * m_rate,
        ( m_buff_list[ i ] == -1 ) ? LocaleTextNames.GetLocaleText( 25 ) : eBuffKindExtension.GetName( (eBuffKind)m_buff_list[ i ] ),
        ( m_buff_list[ i ] == -1 ) ? -1 : ( m_buff_list[ i ] + ACTION_VIEW_ICON_BUFF_KIND )
      );
    }

    //もう処理かんりょーしたので消しちゃいます
    _data.ResetBuffActiveList();
  }

  #endregion

  #region パッシブスキル効果関係

  /// <summary>
  /// パッシブとして読み込んだものを記憶しておく
  /// </summary>
  private void Passive_AddActiveList( sBattlePassiveData _data )
  {
    // Adds without a duplicate check; merging into an existing entry goes through
    // Passive_CheckActiveList and Passive_Duplicate.
    m_passive_activeList.Add( _data );
  }

  /// <summary>
  /// 引数のパラメーターが同じもののあるかチェック、あればIDを返す
  /// </summary>
  private int Passive_CheckActiveList( bool _self_player, int _self_index, int _data_index_0, int _data_index_1 )
  {
    // Matches on owner side, owner index and both data indices, and returns the first hit's list
    // index, or -1.
    int i, m_count = m_passive_activeList.Count;
    for( i = 0; i < m_count; i++ )
    {
      if( m_passive_activeList[ i ].m_self_player != _self_player ){ continue; }
      if( m_passive_activeList[ i ].m_self_index != _self_index ){ continue; }
      if( m_passive_activeList[ i ].m_data_index_0 != _data_index_0 ){ continue; }
      if( m_passive_activeList[ i ].m_data_index_1 != _data_index_1 ){ continue; }

      //引数から受け取ったのと同じデータのため
      //重複させるためにIDを返す
      return i;
    }

    return -1;
  }

  /// <summary>
  /// 値を重複させる
  /// </summary>
  private void Passive_Duplicate( int _index, int _value )
  {
    // The entry is read, changed and written back; this write-back is required if
    // sBattlePassiveData is a value type, since the List indexer returns a copy. Example: 10 plus
    // 5 stores 15.
    sBattlePassiveData m_data = m_passive_activeList[ _index ];
    m_data.m_value += _value;
    m_passive_activeList[ _index ] = m_data;
  }

  /// <summary>
  /// リストから指定したデータを削除する
  /// </summary>
  private void Passive_RemoveActiveList( int _index )
  {
    // RemoveAt shifts later entries down, so indices returned earlier by Passive_CheckActiveList
    // are stale afterwards.
    m_passive_activeList.RemoveAt( _index );
  }

  /// <summary>
  /// データ引数で渡したやつが有効かどうかチェック
  /// </summary>
  private bool Passive_ActiveList_CheckEffActive( eSkillEff _e, int _value, bool _self_player, int _self_index )
  {
    // Matches the effect, the exact value and the target side. An entry with m_target_all matches
    // any index; otherwise the target index must match too.
    int i, m_count = m_passive_activeList.Count;
    for( i = 0; i < m_count; i++ )
    {
      if( m_passive_activeList[ i ].m_eff != _e ){ continue; }
      if( m_passive_activeList[ i ].m_value != _value ){ continue; }
      if( m_passive_activeList[ i ].m_target_player != _self_player ){ continue; }
      if( !m_passive_activeList[ i ].m_target_all )
      {
        if( m_passive_activeList[ i ].m_target_index != _self_index ){ continue; }
      }
      return true;
    }
    return false;
  }

  /// <summary>
  /// データ引数で渡したやつの有効回数を取得します
  /// </summary>
  private int Passive_ActiveList_CheckEffCount( eSkillEff _e, int _value, bool _self_player, int _self_index )
  {
    // Same filter as Passive_ActiveList_CheckEffActive, but counts every match instead of stopping
    // at the first.
    int i, m_ret = 0, m_count = m_passive_activeList.Count;
    for( i = 0; i < m_count; i++ )
    {
      if( m_passive_activeList[ i ].m_eff != _e ){ continue; }
      if( m_passive_activeList[ i ].m_value != _value ){ continue; }
      if( m_passive_activeList[ i ].m_target_player != _self_player ){ continue; }
      if( !m_passive_activeList[ i ].m_target_all )
      {
        if( m_passive_activeList[ i ].m_target_index != _self_index ){ continue; }
      }
      m_ret++;
    }
    return m_ret;
  }

  /// <summary>
  /// データ引数で渡したやつの数値の合計を取得します
  /// </summary>
  private int Passive_ActiveList_CheckEffValue( eSkillEff _e, bool _self_player, int _self_index )
  {
    // Has no value filter and sums m_value over matches. Example: a target-all entry of 10 and an
    // entry of 5 for index 1 give 15 for index 1 and 10 for index 0.
    int i, m_ret = 0, m_count = m_passive_activeList.Count;
    for( i = 0; i < m_count; i++ )
    {
      if( m_passive_activeList[ i ].m_eff != _e ){ continue; }
      if( m_passive_activeList[ i ].m_target_player != _self_player ){ continue; }
      if( !m_passive_activeList[ i ].m_target_all )
      {
        if( m_passive_activeList[ i ].m_target_index != _self_index ){ continue; }
      }
      m_ret += m_passive_activeList[ i ].m_value;
    }
    return m_ret;
  }

  /// <summary>
  /// 有利属性かチェック
  /// </summary>
  public bool Element_CheckGood( eElementKind _self, eElementKind _target )
  {
    // Fire beats Earth, Earth beats Water and Water beats Fire; Light and Dark each beat the
    // other. Any other pair is false.
    bool m_ret = false;
    switch( _self )
    {
      case eElementKind.Fire: if( _target == eElementKind.Earth ){ m_ret = true; }
      break;
      case eElementKind.Water: if( _target == eElementKind.Fire ){ m_ret = true; }
      break;
      case eElementKind.Earth: if( _target == eElementKind.Water ){ m_ret = true; }
      break;

      case eElementKind.Light: if( _target == eElementKind.Dark ){ m_ret = true; }
      break;
      case eElementKind.Dark: if( _target == eElementKind.Light ){ m_ret = true; }
      break;
    }

    return m_ret;
  }

  /// <summary>
  /// 不利属性かチェック
  /// </summary>
  public bool Element_CheckBad( eElementKind _self, eElementKind _target )
  {
    // Only the three-element cycle, reversed. Light and Dark are never bad, so each is good
    // against the other and bad against neither.
    bool m_ret = false;
    switch( _self )
    {
      case eElementKind.Fire: if( _target == eElementKind.Water ){ m_ret = true; }
      break;
      case eElementKind.Water: if( _target == eElementKind.Earth ){ m_ret = true; }
      break;
      case eElementKind.Earth: if( _target == eElementKind.Fire ){ m_ret = true; }
      break;
    }

    return m_ret;
  }

  /// <summary>
  /// 画面外パッシブ演出のリストを全て破棄します
  /// </summary>
  private void Passve_ProcListClear()
  {
    int m_count = m_passive_proc_list.Count;
    if( m_count > 0 )
    {
      for( int i = 0; i < m_count; i++ )
      {
        m_passive_proc_list[ i ] = null;
      }
    }
    m_passive_proc_list.Clear();
  }

  /// <summary>
  /// 画面外パッシブ演出のリストに追加します
  /// </summary>
  /// <param name="_func">Func.</param>
  private void Passive_Add_Proc( Func<bool> _func )
  {
    m_passive_proc_list.Add( _func );
  }

  /// <summary>
  /// 画面外パッシブ演出の起動
  /// </summary>
  private void Passive_Proc_Start( int _next_turn )
  {
    // Resets the resume cursors and stores the target turn. An empty queue goes straight to that
    // turn; otherwise it goes to state 18 to drain the queue.
    m_passive_temp_success = true;
    m_passive_temp_array_index = 0;
    m_passive_temp_array_index_player = 0;
    m_passive_temp_array_index_enemy = 0;

    m_passive_next_turn = _next_turn;

    if( m_passive_proc_list.Count <= 0 )
    {
      RequestTurnChange( _next_turn );
    }
    else
    {
      RequestTurnChange( 18 );
    }
  }

  /// <summary>
  /// パッシブ演出の起動順管理
  /// </summary>
  private void Passive_Proc_ListOrder()
  {
    // An empty queue moves to the stored turn and resets it to -1. A finished head is removed and
    // the method recurses, so several steps can finish in one frame. An unfinished head stays
    // queued and is called again next frame.
    int m_count = m_passive_proc_list.Count;
    if( m_count <= 0 )
    {
      RequestTurnChange( m_passive_next_turn );
      m_passive_next_turn = -1;
      return;
    }

    bool m_success = m_passive_proc_list[ 0 ]();
    if( m_success )
    {
      m_passive_temp_success            = true;
      m_passive_temp_array_index        = 0;
      m_passive_temp_array_index_player = 0;
      m_passive_temp_array_index_enemy  = 0;

      //すでに処理は終わっているので消しちゃいます
      m_passive_proc_list[ 0 ] = null;
      m_passive_proc_list.RemoveAt( 0 );

      //まだリストに登録されたのが残っていたらまわしましょう
      Passive_Proc_ListOrder();
    }
    else
    {
      m_passive_temp_success =  m_success;
    }
  }

  /// <summary>
  /// ステータスパッシブの起動チェック
  /// </summary>
  private bool Passive_Check_All( ePassiveTiming _tim, int _value )
  {
    // Resumable over all characters: a false from Passive_Check stores the current player or enemy
    // index and returns false. The next call resumes at that same character, and Passive_Check
    // resumes at its own saved slot. Example: if player 1 pauses at slot 2, the next call restarts
    // at player 1, slot 3.
    int i;
    LoadDataManager m_load = SingletonMonoBehaviour<LoadDataManager>.Instance;

    //プレイヤーパッシブ
    for( i = m_passive_temp_array_index_player; i < exInt[ 9 ]; i++ )
    {
      if( Passive_Check( _tim, _value, true, i, m_load ) == false )
      {
        m_passive_temp_array_index_player = i;
        return false;
      }
    }
    // Set to the count so a resumed call skips the player loop and goes straight to the enemies.
    m_passive_temp_array_index_player = exInt[ 9 ];

    //敵パッシブ
    for( i = m_passive_temp_array_index_enemy; i < exInt[ 7 ]; i++ )
    {
      if( Passive_Check( _tim, _value, false, i, m_load ) == false )
      {
        m_passive_temp_array_index_enemy = i;
        return false;
      }
    }

    //ループ終了
    m_passive_temp_array_index_player = 0;
    m_passive_temp_array_index_enemy = 0;

    return true;
  }

  /// <summary>
  /// ステータスパッシブの起動チェック
  /// </summary>
  private bool Passive_Check( ePassiveTiming _tim, int _value, bool _player, int _index, LoadDataManager _data )
  {
    #region 再定義

    //現在死亡しているかどうか
    bool m_alive;
    //全体攻撃
    bool m_ALL;
    //パッシブ用テーブル＆IDを調べるぞ
    int i, m_count, m_passive_id;
    //今生きているか判定用
    bool m_alive_perm = true;
    //バフでストップされてるかどうか
    bool m_bad_buff;

    #endregion

    if( _player )
    {
      // m_alive ends up true when CheckAlive() returns false. m_bad_buff is true when
      // Buff_GetActiveStop returns any kind other than None.
      m_alive = !( PlayerDatas[ _index ].CheckAlive() == m_alive_perm );
      m_bad_buff = !( PlayerDatas[ _index ].Buff_GetActiveStop() == eBuffKind.None );
    }
    else
    {
      m_alive = !( EnemyDatas[ _index ].CheckAlive() == m_alive_perm );
      m_bad_buff = !( EnemyDatas[ _index ].Buff_GetActiveStop() == eBuffKind.None );
    }

    // Five passive slots per character, starting at the saved slot cursor.
    m_count = 5;
    for( i = m_passive_temp_array_index; i < m_count; i++ )
    {
      if( _player )
      {
        m_passive_id = PlayerDatas[ _index ].Passive_GetID( i );
      }
      else
      {
        m_passive_id = EnemyDatas[ _index ].Passive_GetID( i );
      }

      //未セットならだめ
      if( m_passive_id < 0 )
      {
        continue;
      }

      //必要なのにこのキャラ死んだらダメー
      if( m_alive )
      {
        if( !_data.Passive_CheckDeadUse( m_passive_id ) )
        {
          continue;
        }
      }

      //必要なのにバフによりストップされていたらダメー
      if( m_bad_buff )
      {
        // A stopped character keeps only passives that Passive_StopBuffProc allows.
        if( !_data.Passive_StopBuffProc( m_passive_id ) )
        {
          continue;
        }
      }

      if( !PassiveTiming_Check( _tim, _value, m_passive_id, _data ) )
      {
        continue;
      }

      //条件チェック
      if( !PassiveFlag_Check( m_passive_id, _data, _player, _index, i ) )
      {
        //条件未達なやつで無効にすべき汚れたやつを削除する
        for( int b = 0; b < 2; b++ )
        {
          Passive_ProcSetDisable( m_passive_id, b, _data, i, _player, _index );
        }
      }
      else
      {
        //集団パッシブの判定
        m_passive_view_request = false;
        //全体効果をスキルの場合の判定済みになるように調整
        m_passive_eff_show_skip = false;

        //全体スキルのパッシブフォースで起動するとき
        //2つ目のパッシブはスキップした方がいいフラグがあるものについて伝えておく
        m_ALL = ( 9 == _data.m_passive_i[ m_passive_id, 1, 1 ] );

        for( int b = 0; b < 2; b++ )
        {
          if( !Passive_Proc( m_passive_id, b, _data, i, _player, _index, m_ALL ) )
          {
            //さっきセットした対象はここで判定取り消しとする(権力が弱々)
            Passive_ProcSetDisable( m_passive_id, b, _data, i, _player, _index );

            //一つ目の効果がだめな場合は二つ目の効果は調査しないのです
            if( b == 0 && m_ALL )
            {
              Passive_ProcSetDisable( m_passive_id, 1, _data, i, _player, _index );
              break;
            }
          }
        }

        //演出リクエストがあったので
        //演出処理を起動し、次にこの関数に回らないようにする
        if( m_passive_view_request )
        {
          TurnCalc_ViewProc();
          m_passive_temp_array_index = i + 1;
          RequestTurnChange( 18, true );
          return false;
        }
      }
    }

    // Reset only after all five slots have been checked without a pause.
    m_passive_temp_array_index = 0;

    return true;
  }

  /// <summary>
  /// パッシブスキル起動判定・ターゲットの便利チェッカーにセットできるように起動条件を伝えておきます
  /// </summary>
  private void Passive_ProcSetDisable( int _id, int _index, LoadDataManager _data, int _passive_count, bool _player, int _player_index )
  {
    // Slot 0 of the effect data holds the effect kind; only type 2 kinds get the call with the
    // trailing true.
    eSkillEff m_eff = (eSkillEff)( _data.m_passive_i[ _id, _index, 0 ] );

    if( eSkillEffExtension.GetEffType( m_eff ) == 2 )
    {
      Passive_ProcSetEffect( _id, _index, _data, _passive_count, _player, _player_index, true );
    }
  }

  /// <summary>
  /// パッシブ起動判定・パッシブを起動処理して効果をビヘイビア化、スタックを消費します
  /// </summary>
  private bool Passive_Proc( int _id, int _index, LoadDataManager _data, int _passive_count, bool _player, int _player_index, bool _eff_2_flag_target )
  {
    //全体効果用の二つ目の効果ならこういう
    if( _index == 1 && _eff_2_flag_target )
    {
      return true;
    }

    //発動率
    int m_rate = _data.m_passive_i[ _id, _index, 2 ];
    if( m_rate <= 0 )
    {
      return false;
    }
    //発動率が100未満の時は抽選をいれよう
    if( m_rate < 100 )
    {
      if( UnityEngine.Random.Range( 0, 100 ) >= m_rate )
      {
        return false;
      }
    }

    //使用回数制限
    int m_limit = _data.m_passive_i[ _id, _index, 5 ];
    if( m_limit > 0 )
    {
      if( _player )
      {
        if( PlayerDatas[ _player_index ].Passive_GetCount( _passive_count, _index ) >= m_limit )
        {
          return false;
        }
        //回数を記録しちゃいましょう
        PlayerDatas[ _player_index ].Passive_AddCount( _passive_count, _index );
      }
      else
      {
        if( EnemyDatas[ _player_index ].Passive_GetCount( _passive_count, _index ) >= m_limit )
        {
          return false;
        }
        //回数を記録しちゃいましょう
        EnemyDatas[ _player_index ].Passive_AddCount( _passive_count, _index );
      }
    }

    //効果を決定する処理へ
    Passive_ProcSetEffect( _id, _index, _data, _passive_count, _player, _player_index );

    //全体効果用の一つ目の効果または単体効果ならこういう
    if( _index == 0 && _eff_2_flag_target )
    {
      Passive_ProcSetEffect( _id, 1, _data, _passive_count, _player, _player_index );
    }

    return true;
  }

  #endregion
}
