/*
 * Plays one background track and a pool of sound effects through AudioSource components that Start
 * adds to a GameObject tagged AudioObject: source 0 carries background music and the others act as
 * effect channels. Clips are requested by name through two size-limited dictionaries of
 * AudioKeepData, and playback runs in a callback handed the clip. A background change is a
 * fade-out that Update advances each frame, followed by starting the queued name with the fade-in
 * speed saved for it. Effects take the first idle channel, and SE_Play refuses a repeated name
 * until Update reopens its window. AudioName maps enum or integer indexes to the name strings.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Debug = UnityEngine.Debug;

//=============================================================
//オーディオ
//=============================================================
[DisallowMultipleComponent]
public class AudioManager : SingletonMonoBehaviour<AudioManager>
{
  /// <summary>
  /// 自身のデータ
  /// </summary>
  [SerializeField]
  private AudioManagerObject SelfData = null;  

  /// <summary>
  /// BGMのソース
  /// </summary>
  private AudioSource m_bgm_source = null;

  /// <summary>
  /// SEのソースのリスト
  /// </summary>
  private List<cSeSource> m_se_source_list = null;

  /// <summary>
  /// SEのソースの要素データ
  /// </summary>
  private class cSeSource
  {
    /// <summary>
    /// The AudioSource this channel plays through; it is one of the sources Start adds to the
    /// tagged object.
    /// </summary>
    public AudioSource m_source = null;     //ソース参照
    /// <summary>
    /// Name of the clip last started on this channel, taken from the clip itself rather than the
    /// requested key. It is not cleared when a one-shot ends, only by SE_StopLoop and SE_AllStop,
    /// so an idle channel can still hold an old name.
    /// </summary>
    public string      m_name = string.Empty;   //ソース名

    /// <summary>
    /// Starts with an empty name; SE_Play and SE_PlayLoop set it once they start a clip here.
    /// </summary>
    public cSeSource( AudioSource _source )
    {
      m_source = _source;
      m_name = string.Empty;
    }
  }

  /// <summary>
  /// BGMの辞書リスト
  /// </summary>
  private Dictionary<string, AudioKeepData> m_bgm_dic = null;

  /// <summary>
  /// SEの辞書リスト
  /// </summary>
  private Dictionary<string, AudioKeepData> m_se_dic = null;

  /// <summary>
  /// BGM現在再生中の名前
  /// </summary>
  private string m_bgm_now_play_name = string.Empty;

  /// <summary>
  /// BGM次の再生予定の名前
  /// </summary>
  private string m_bgm_next_play_name = string.Empty;

  /// <summary>
  /// BGM現在フェードイン中か
  /// </summary>
  private bool m_bgm_now_fade_in = false;

  /// <summary>
  /// BGM現在フェードアウト中か
  /// </summary>
  private bool m_bgm_now_fade_out = false;

  /// <summary>
  /// BGM現在のフェードイン速度
  /// </summary>
  private float m_bgm_now_fade_in_speed = 0.0f;

  /// <summary>
  /// BGM現在のフェードアウト速度
  /// </summary>
  private float m_bgm_now_fade_out_speed = 0.0f;

  /// <summary>
  /// SE今再生するもの
  /// </summary>
  private string m_se_next_play_name = string.Empty;

  /// <summary>
  /// SEの再生登録リスト
  /// </summary>
  private List<string> m_se_entry_list = new List<string>( 20 );

  /// <summary>
  /// SEのループ再生最大数
  /// </summary>
  private const int SE_LOOP_MAX_COUNT = 5;

  /// <summary>
  /// 更新して良いか
  /// </summary>
  private bool m_se_update = false;
  
  /// <summary>
  /// SE親が鳴っているかで鳴らさないようにする
  /// </summary>
  private bool m_se_mute_parent = false;

  /// <summary>
  /// SEキャンセルのエントリー
  /// </summary>
  private readonly string[] SE_CANCEL_ENTRY = new string[]
  {
    AudioName.SE00,
    AudioName.SE01,
    "se72_コミカル3",     //コミカル3
    "se97_セーブ確定",     //セーブ確定
  };


  //------------------------------------------------------------
  //---更新監視、基本
  //------------------------------------------------------------

  private void Awake()
  {
    // Awake only runs the base-class instance check. Sources and dictionaries are created in
    // Start, so public methods called before Start has run reach null fields.
    CheckInstance();
  }

  /// <summary>
  /// The sources and the listener live on this tagged object, not on the GameObject that holds this
  /// component.
  /// </summary>
  private GameObject GetAudioObject()
  {
    // A GameObject with this tag must exist when Start runs, because Start calls AddComponent on
    // the result straight away.
    return GameObject.FindGameObjectWithTag( "AudioObject" );
  }

  private void Start()
  {
    int index;

    //オーディオオブジェクトを取得する
    GameObject audio_object = GetAudioObject();
    // Every AudioSource created below sits on the same object as this listener.
    audio_object.AddComponent<AudioListener>();

    //BGMとSEのオーディオソースを全て追加
    int max_count = SelfData.m_se_channelCount + 1;
    // One extra source serves the background track; with m_se_channelCount set to 4, five sources
    // are made, index 0 for music and indexes 1 to 4 for effects.
    AudioSource[] source_array = new AudioSource[max_count];
    for( index = 0; index < max_count; index++ )
    {
      source_array[index] = audio_object.AddComponent<AudioSource>();
    }

    //SEのソースリスト
    m_se_source_list = new List<cSeSource>();

    //ソース情報の変更
    for( index = 0; index < max_count; index++ )
    {
      //同時に鳴らさないようにしておく
      source_array[index].playOnAwake = false;

      // Only the first source becomes m_bgm_source; the order of m_se_source_list follows the
      // order of the rest, and the effect methods search it in that order for an idle channel.
      if( index == 0 )
      {
        //BGM用のソースを記録
        source_array[index].loop = true;
        m_bgm_source = source_array[index];
        // Effective level is the user volume times the rate, so a volume of 0.8 with a rate of 0.5
        // gives 0.4.
        m_bgm_source.volume = SelfData.m_bgm_volume * SelfData.m_bgmVolumeRate;
      }
      else
      {
        //SE用のソースを記録
        m_se_source_list.Add( new cSeSource( source_array[index] ) );
        source_array[index].loop = false;
        // Every effect channel shares one level, and SE_UpdateVolume later applies the same
        // product.
        source_array[index].volume = SelfData.m_se_volume * SelfData.m_seVolumeRate;
      }
    }

    //BGM
    BGM_SetMute( SelfData.m_bgm_mute );

    //SE
    SE_SetMute( SelfData.m_se_mute );

    //BGM、SE記録用
    m_bgm_dic = new Dictionary<string, AudioKeepData>();
    // The mute calls above only touch the sources, so these dictionaries can be created after
    // them; any load or play call needs them to exist.
    m_se_dic = new Dictionary<string, AudioKeepData>();

    //SE初期化
    SE_Initialize();
  }

  /// <summary>
  /// Fades are advanced before SE_Update reopens the effect repeat window, once per frame.
  /// </summary>
  private void Update()
  {
    //BGMの更新処理
    BGM_Update();

    //SEの更新処理
    SE_Update();
  }


  /// <summary>
  /// 音量の再調整
  /// </summary>
  public void UpdateVolume()
  {
    //BGMの音量を再読込する
    BGM_UpdateVolume();

    //SEの音量を再読込する
    SE_UpdateVolume();
  }


  /// <summary>
  /// ログ出力
  /// </summary>
  [System.Diagnostics.Conditional( "BUILD_TYPE_DEBUG" )]
  private void Log( object _message )
  {
    // Because of the Conditional attribute, calls to Log are removed with their arguments unless
    // BUILD_TYPE_DEBUG is defined.
    Debug.Log( _message );
  }


  //------------------------------------------------------------
  //---BGM
  //------------------------------------------------------------

  /// <summary>
  /// BGMの更新処理
  /// </summary>
  private void BGM_Update()
  {
    //BGMがフェードイン中ならフェードインさせる
    if( m_bgm_now_fade_in == true )
    {
      // The level rises by speed per second. Starting from 0 with speed 0.5 and a target of 0.8,
      // the fade takes 1.6 seconds, and the check below clamps any overshoot on the last frame.
      m_bgm_source.volume += Time.deltaTime * m_bgm_now_fade_in_speed;

      //フェードイン終了
      if( m_bgm_source.volume >= SelfData.m_bgm_volume * SelfData.m_bgmVolumeRate )
      {
        //BGM
        m_bgm_source.volume = SelfData.m_bgm_volume * SelfData.m_bgmVolumeRate;
        // If BGM_SetVolume or BGM_UpdateVolume runs during a fade-in, the volume jumps to the
        // target, and this check ends the fade on the next frame.
        m_bgm_now_fade_in = false;
      }
    }

    //BGMがフェードアウト中ならフェードアウトさせる
    if( m_bgm_now_fade_out == true )
    {
      // Fading out from 0.8 at speed 2 reaches 0 after 0.4 seconds.
      m_bgm_source.volume -= Time.deltaTime * m_bgm_now_fade_out_speed;

      //フェードアウト終了
      if( m_bgm_source.volume <= 0.0f )
      {
        // The queued name is copied first, because BGM_Stop clears m_bgm_next_play_name.
        string next_play_name = m_bgm_next_play_name;
        BGM_Stop();
        m_bgm_now_fade_out = false;

        // The queued track starts with the fade-in speed that BGM_FadeOut stored, and its fade-out
        // speed falls back to the default.
        if( string.IsNullOrEmpty( next_play_name ) == false )
        {
          //フェードアウト後に再生するものがあれば再生する
          BGM_Play( next_play_name, m_bgm_now_fade_in_speed );
        }
      }
    }
  }


  /// <summary>
  /// BGMの再生
  /// </summary>
  public void BGM_Play( string _bgmName, float _fadeInSpeed = -1.0f, float _fadeOutSpeed = -1.0f )
  {
    //引数がない時はしない
    if( _bgmName.Equals( "none" ) == true || string.IsNullOrEmpty( _bgmName ) == true ) { return; }

    //BGMが再生中でないなら
    if( m_bgm_source.isPlaying == false )
    {
      //BGMの名前を登録
      m_bgm_now_play_name = _bgmName;
      // This branch runs only while the source is idle, so the track being started replaces any
      // queued name.
      m_bgm_next_play_name = string.Empty;

      //BGMって読み込む
      BGM_Load( _bgmName, ( AudioClip _e )=>
      {
        m_bgm_source.clip = _e;

        // Only names containing the lowercase substring "bgm" loop, so the jingle names in
        // AudioName play once.
        if( _bgmName.IndexOf( "bgm" ) >= 0 )
        {
          m_bgm_source.loop = true;
        }
        else
        {
          m_bgm_source.loop = false;
        }
      
        // This callback runs straight away for a cached clip; for a new name it is handed to
        // AudioKeepData, which decides when it runs.
        m_bgm_source.Play();
        
        //フェードイン有効
        bool flag_fade = false;
        // A negative speed means "use the default fade-in speed". A speed of exactly 0 falls
        // through, and the track starts without a fade.
        if( SelfData.m_bgm_playFadeIn == true )
        {
          if( _fadeInSpeed < 0.0f )
          {
            //速度が不正である時は一般の値
            _fadeInSpeed = SelfData.m_bgm_playFadeInSpeed;
          }

          if( _fadeInSpeed > 0.0f )
          {
            flag_fade = true;
            m_bgm_now_fade_in = true;
            m_bgm_now_fade_in_speed = _fadeInSpeed;
            // The fade starts from silence, and BGM_Update raises the level toward volume × rate.
            m_bgm_source.volume = 0.0f;
          }
        }

        if( flag_fade == false )
        {
          // When no fade-in starts, BGM_UpdateVolume sets the level to volume × rate if it differs
          // from the raw volume setting.
          if( m_bgm_source.volume != SelfData.m_bgm_volume )
          {
            //フェードイン開始しないなら音量値を更新する
            BGM_UpdateVolume();
          }
        }
      } );
    }
    //現在再生中のBGM名と違うBGMを再生しようとしているとき
    else if( m_bgm_now_play_name != _bgmName )
    {
      // This runs only while a different track is playing; a request for the name already playing
      // passes both branches and does nothing. The name waits here until the fade-out ends in
      // BGM_Update or BGM_FadeOut stops the track at once.
      m_bgm_next_play_name = _bgmName;

      //速度が不正である時は一般の値
      if( _fadeOutSpeed < 0.0f ){ _fadeOutSpeed = SelfData.m_bgm_playFadeOutSpeedOld; }

      //一旦フェードアウトさせて、終わってから次のを再生する
      BGM_FadeOut( _fadeOutSpeed, _fadeInSpeed );
    }
  }


  /// <summary>
  /// BGMのフェードアウト
  /// </summary>
  public void BGM_FadeOut( float _fadeOutSpeed = -1.0f, float _fadeInSpeed = -1.0f )
  {
    //フェードアウト有効
    bool flag_fade = false;
    // When fading out is disabled in SelfData, or the resolved speed is 0, the track stops at once
    // below instead.
    if( SelfData.m_bgm_playFadeOut == true )
    {
      //速度が不正である時は一般の値
      if( _fadeOutSpeed < 0.0f ){ _fadeOutSpeed = SelfData.m_bgm_playFadeOutSpeedNow; }

      // A negative argument falls back to m_bgm_playFadeOutSpeedNow here, while BGM_Play fills in
      // m_bgm_playFadeOutSpeedOld before calling, so the two callers use different defaults.
      if( _fadeOutSpeed > 0.0f )
      {
        flag_fade = true;
        m_bgm_now_fade_out = true;
        // The fade-in speed is stored for the track BGM_Update starts once the level reaches 0.
        m_bgm_now_fade_in_speed = _fadeInSpeed;
        m_bgm_now_fade_out_speed = _fadeOutSpeed;
      }
    }

    //フェードアウトしない
    if( flag_fade == false )
    {
      //即座に停止
      string next_play_name = m_bgm_next_play_name;
      // The next name is copied first because this call clears it. It is then played at once with
      // the same speeds, and since the source is now idle it takes the first branch of BGM_Play.
      BGM_Stop();

      if( string.IsNullOrEmpty( next_play_name ) == false )
      {
        //終了後の次のBGMを再生する
        BGM_Play( next_play_name, _fadeInSpeed, _fadeOutSpeed );
      }
    }
  }


  /// <summary>
  /// BGMの停止
  /// </summary>
  public void BGM_Stop()
  {
    //BGMを止める
    m_bgm_now_play_name = string.Empty;
    // Stopping also drops any queued track and ends a fade-out, so nothing starts after a manual
    // stop.
    m_bgm_next_play_name = string.Empty;
    m_bgm_now_fade_out = false;
    // The level is restored to volume × rate afterward, so the next track starts at full level
    // unless its fade-in sets it to 0.
    m_bgm_source.Stop();

    //音量を再調整しておく
    BGM_UpdateVolume();
  }


  /// <summary>
  /// BGMの個別読み込み
  /// </summary>
  public void BGM_Load( string _bgmName, Action<AudioClip> _play_method = null )
  {
    //データが存在するなら
    if( m_bgm_dic.ContainsKey( _bgmName ) == true )
    {
      // For a cached name the callback runs at once with the stored clip, without touching the
      // dictionary order.
      if( _play_method != null )
      {
        //再生させる
        _play_method( m_bgm_dic[_bgmName].m_clip );
      }
      // For a new name, BGM_Delete first frees room for one entry, and then a new AudioKeepData is
      // stored under the name with the callback.
      return;
    }
    
    //長さのチェックと空けのため削除しておく
    BGM_Delete();

    //Resourcesから読み込む
    m_bgm_dic.Add( _bgmName, new AudioKeepData( _bgmName, _bgmName, _play_method ) );
  }


  /// <summary>
  /// BGMの一括読み込み
  /// </summary>
  public void BGM_Load( string[] _bgmNames, bool _isReset )
  {
    //最大数を超えていたら
    if( _bgmNames.Length > SelfData.m_bgm_loadMaxCount )
    {
      // A batch larger than the limit is ignored whole; with a maximum of 5, six names load
      // nothing and do not reset the dictionary.
      return;
    }

    //リセットする
    if( _isReset == true )
    {
      // Without a reset, a name that is already cached, or one repeated in the array, makes
      // Dictionary.Add below throw an ArgumentException.
      BGM_Reset();
    }

    //長さのチェックと空けのため削除しておく
    BGM_Delete( _bgmNames.Length );
    
    //Resourcesから読み込む
    for( int index = 0; index < _bgmNames.Length; index++ )
    {
      // Batch entries get no callback, so they are only cached for later BGM_Load or BGM_Play
      // calls.
      m_bgm_dic.Add( _bgmNames[index], new AudioKeepData( _bgmNames[index], _bgmNames[index] ) );
    }
  }


  /// <summary>
  /// BGMのリセット
  /// </summary>
  public void BGM_Reset()
  {
    //BGMの辞書を空にして、データを削除する
    m_bgm_dic.Clear();
  }


  /// <summary>
  /// BGMの登録の削除
  /// </summary>
  public void BGM_Delete( int _delete_count = 1 )
  {
    //現在登録されているBGM数が0なら処理しない
    if( _delete_count <= 0 || m_bgm_dic.Count == 0 ) { return; }

    //指定数が超えたらリセット
    if( _delete_count > m_bgm_dic.Count ) { BGM_Reset(); return; }
    
    //現在の数+追加したい数-最大登録数
    int delete_number = m_bgm_dic.Count - SelfData.m_bgm_loadMaxCount + _delete_count;
    // With 5 entries, a maximum of 5 and room needed for 1, one entry is removed; with 3 entries
    // and 2 to add, the result is 0 and nothing is removed. A request larger than the current
    // count clears everything above, even when the maximum has room.
    if( delete_number > 0 )
    {
      //古いのから削除して行く
      int index = 0;
      // A copy of the keys is iterated so entries can be removed inside the loop, and removal
      // follows the dictionary's enumeration order.
      foreach( string key in new List<string>( m_bgm_dic.Keys ) )
      {
        //削除
        m_bgm_dic.Remove( key );

        //数を数える
        ++index;

        //削除数が指定値を超えたら終了する
        if( index >= delete_number ) { break; }
      }
    }
  }


  /// <summary>
  /// BGM最大読み込み数の設定
  /// </summary>
  public void BGM_SetLoadMaxCount( int _value )
  {
    // Entries already cached are not trimmed to the new limit; trimming happens on the next load
    // through BGM_Delete.
    SelfData.m_bgm_loadMaxCount = _value;
  }


  /// <summary>
  /// BGMのミュートの設定
  /// </summary>
  public void BGM_SetMute( bool _active )
  {
    //ミュートを設定する
    SelfData.m_bgm_mute = _active;
    // The setting is stored in SelfData and applied to the source, so Start must have created
    // m_bgm_source first.
    m_bgm_source.mute = SelfData.m_bgm_mute;
  }


  /// <summary>
  /// BGMのミュートのチェック
  /// </summary>
  public bool BGM_CheckMute()
  {
    //ミュートの値を返す
    return SelfData.m_bgm_mute;
  }


  /// <summary>
  /// BGMの音量設定
  /// </summary>
  public void BGM_SetVolume( float _volume )
  {
    //値を設定して、同時に音量を反映
    SelfData.m_bgm_volume = _volume;
    // Setting the volume during a fade jumps straight to the new level; see BGM_Update.
    BGM_UpdateVolume();
  }


  /// <summary>
  /// BGMの音量取得
  /// </summary>
  public float BGM_GetVolume()
  {
    //値の取得
    return SelfData.m_bgm_volume;
  }


  /// <summary>
  /// BGMの音量再調整
  /// </summary>
  public void BGM_UpdateVolume()
  {
    //音量を調整する
    m_bgm_source.volume = SelfData.m_bgm_volume * SelfData.m_bgmVolumeRate;
  }


  //------------------------------------------------------------
  //---SE
  //------------------------------------------------------------

  /// <summary>
  /// SEの初期化
  /// </summary>
  private void SE_Initialize()
  {
    //登録リストの更新を有効にする
    m_se_update = true;

    // Clears the parent mute, so SE_Play works again until SE_SetMuteParent(true) is called.
    m_se_mute_parent = false;
  }

  /// <summary>
  /// SEの更新処理
  /// </summary>
  private void SE_Update()
  {
    //登録リストの更新を有効にする
    m_se_update = true;
  }


  /// <summary>
  /// SEの親のミュート設定
  /// </summary>
  public void SE_SetMuteParent( bool _active )
  {
    // Only SE_Play checks this flag; SE_PlayLoop and SE_Play_UnLoadData still play while it is
    // set.
    m_se_mute_parent = _active;
  }


  /// <summary>
  /// SEのループ再生
  /// </summary>
  public void SE_PlayLoop( string _se_name )
  {
    //引数がない時はしない
    if( _se_name.Equals( "none" ) == true || string.IsNullOrEmpty( _se_name ) == true ) { return; }

    // Looped effects skip the repeat check and the parent mute, so each call can take another idle
    // channel.
    m_se_next_play_name = _se_name;
    SE_Load( m_se_next_play_name, ( AudioClip _e )=>
    {
      //SEのソース情報のリスト
      foreach( cSeSource source in m_se_source_list )
      {
        // The loop takes the first channel that is not playing; when every channel is busy the
        // request is dropped.
        if( source.m_source.isPlaying == true ) { continue; }

        //再生
        source.m_source.clip = _e;
        // The clip is assigned and looped, unlike SE_Play's one-shot, so SE_StopLoop and
        // SE_AllStop can find this channel by its loop flag.
        source.m_source.loop = true;
        source.m_source.Play();

        //ソースの名前を記録しておく
        source.m_name = _e.name;

        // return rather than break, so only one channel is taken per call.
        return;
      }
    } );
  }


  /// <summary>
  /// SEのループの停止
  /// </summary>
  public void SE_StopLoop()
  {
    //SEのソース情報のリスト
    foreach( cSeSource source in m_se_source_list )
    {
      // Channels are picked by their loop flag, so one-shot effects keep playing.
      if( source.m_source.loop == false ) { continue; }

      //ループしないように
      source.m_source.Stop();
      source.m_source.loop = false;
      // Clearing the clip and name frees the channel for the next search by SE_Play or
      // SE_PlayLoop.
      source.m_source.clip = null;
      source.m_name = string.Empty;
    }
  }


  /// <summary>
  /// SEの全停止
  /// </summary>
  public void SE_AllStop( bool _entry_se_cancel = true )
  {
    // The flag marks a playing channel whose recorded name is in SE_CANCEL_ENTRY.
    bool flag;
    foreach( cSeSource source in m_se_source_list )
    {
      // Looping is switched off on every looped channel, whether or not its name is spared below.
      if( source.m_source.loop == true )
      {
        //ループしないように
        source.m_source.loop = false;
        source.m_source.clip = null;
      }

      // Only playing channels are stopped; an idle channel keeps its stale name.
      if( source.m_source.isPlaying == true )
      {
        //キャンセル設定なら指定のものはキャンセルしないようにする
        if( _entry_se_cancel == true )
        {
          //登録されているか
          flag = false;
          // With _entry_se_cancel true, a channel is spared when its recorded clip name equals one
          // of the four entries in SE_CANCEL_ENTRY exactly. An empty name is never spared.
          if( string.IsNullOrEmpty( source.m_name ) == false )
          {
            foreach( string entry_name in SE_CANCEL_ENTRY )
            {
              if( source.m_name == entry_name )
              {
                flag = true;
                break;
              }
            }
          }

          // A spared channel keeps both its sound and its name.
          if( flag == true ) { continue; }
        }

        //Stopする
        source.m_source.Stop();
        // The name is cleared only for channels actually stopped.
        source.m_name = string.Empty;
      }
    }
  }


  /// <summary>
  /// SEの再生
  /// </summary>
  public void SE_Play( string _seName )
  {
    // While the parent mute is set, the call returns before the name is recorded, so it does not
    // block the same name later.
    if( m_se_mute_parent == true ) { return; }

    //引数がない時はしない
    if( _seName.Equals( "none" ) == true || string.IsNullOrEmpty( _seName ) == true ) { return; }
    
    // m_se_update is set by SE_Update each frame, so the first SE_Play after it empties
    // m_se_entry_list. Two SE_Play("se05") calls between two SE_Update runs play once.
    if( m_se_update == true )
    {
      //登録を初期化する
      m_se_update = false;
      // The list keeps requested names, not clip names. A name counts as played even when its clip
      // is null or no channel is free.
      m_se_entry_list.Clear();
    }

    //登録されていたら再生を拒否する
    if( m_se_entry_list.Contains( _seName ) == true ){ return; }

    //登録する
    m_se_entry_list.Add( _seName );
    
    //このSEを再生する
    m_se_next_play_name = _seName;
    // For an uncached name, SE_Load frees one slot and hands this callback to AudioKeepData; for a
    // cached one it runs now.
    SE_Load( m_se_next_play_name, ( AudioClip _e )=>
    {
      //SEの再生
      if( _e == null ) { return; }

      foreach( cSeSource source in m_se_source_list )
      {
        // The first idle channel plays the clip with PlayOneShot, which leaves the channel's
        // assigned clip and loop flag as they were.
        if( source.m_source.isPlaying == true ) { continue; }

        //再生
        source.m_source.PlayOneShot( _e );

        //ソースの名前を記録しておく
        source.m_name = _e.name;

        //一個だけしか取らないように
        break;
      }
    } );
  }

  /// <summary>
  /// SEの再生（Unityのフレームワークで取得する場合、アンロードされないので）
  /// </summary>
  public void SE_Play_UnLoadData( AudioClip _clip )
  {
    // The clip is played directly, with no dictionary, repeat check or parent mute, and m_name is
    // left as it was on the channel.
    foreach( cSeSource source in m_se_source_list )
    {
      if( source.m_source.isPlaying == true ) { continue; }
      
      //再生
      source.m_source.PlayOneShot( _clip );
      // Only the first idle channel is used; if none is idle, nothing plays.
      break;
    }
  }


  /// <summary>
  /// SEの個別読み込み
  /// </summary>
  public void SE_Load( string _seName, Action<AudioClip> _play_method = null )
  {
    //データが存在するなら
    if( m_se_dic.ContainsKey( _seName ) == true )
    {
      // Cached names run the callback at once with the stored clip; see BGM_Load for the same
      // flow.
      if( _play_method != null )
      {
        //再生させる
        _play_method( m_se_dic[_seName].m_clip );
      }
      // New names go through SE_Delete to free one slot and are then stored as a new AudioKeepData
      // with the callback.
      return;
    }
    
    //長さのチェックと空けのため削除しておく
    SE_Delete();

    //Resourcesから読み込む
    m_se_dic.Add( _seName, new AudioKeepData( _seName, _seName, _play_method ) );
  }


  /// <summary>
  /// SEの一括読み込み
  /// </summary>
  public void SE_Load( string[] _seNames, bool _isReset )
  {
    //最大数を超えていたら
    if( _seNames.Length > SelfData.m_se_loadMaxCount )
    {
      // A batch larger than m_se_loadMaxCount is ignored whole, and no reset happens.
      return;
    }
    
    //リセットする
    if( _isReset == true )
    {
      // Without a reset, a name that is already present, or one repeated in the array, makes
      // Dictionary.Add below throw.
      SE_Reset();
    }

    //長さのチェックと空けのため削除しておく
    SE_Delete( _seNames.Length );

    //Resourcesから読み込む
    for( int index = 0; index < _seNames.Length; index++ )
    {
      // Entries are stored without a callback, so nothing plays until SE_Play or SE_PlayLoop asks
      // for the name.
      m_se_dic.Add( _seNames[index], new AudioKeepData( _seNames[index], _seNames[index] ) );
    }
  }


  /// <summary>
  /// SEのリセット
  /// </summary>
  public void SE_Reset()
  {
    //SEの辞書を空にして、データを削除する
    m_se_dic.Clear();
  }


  /// <summary>
  /// SEの登録の削除
  /// </summary>
  public void SE_Delete( int _delete_count = 1 )
  {
    //現在登録されているSE数が0なら処理しない
    if( _delete_count <= 0 || m_se_dic.Count == 0 ) { return; }

    //指定数が超えたらリセット
    if( _delete_count > m_se_dic.Count ) { SE_Reset(); return; }

    //現在の数+追加したい数-最大登録数
    int delete_number = m_se_dic.Count - SelfData.m_se_loadMaxCount + _delete_count;
    // Same rule as BGM_Delete: 8 entries, a maximum of 8 and 3 to add give 3 removals.
    if( delete_number > 0 )
    {
      //古いのから削除して行く
      int index = 0;
      // Keys are copied so entries can be removed while looping; removal follows enumeration
      // order.
      foreach( string key in new List<string>( m_se_dic.Keys ) )
      {
        //削除
        m_se_dic.Remove( key );

        //数を数える
        ++index;

        //削除数が指定値を超えたら終了する
        if( index >= delete_number ) { break; }
      }
    }
  }


  /// <summary>
  /// SE最大読み込み数の設定
  /// </summary>
  public void SE_SetLoadMaxCount( int _value )
  {
    // The new limit applies on the next load; existing entries stay.
    SelfData.m_se_loadMaxCount = _value;
  }


  /// <summary>
  /// SEのミュートの設定
  /// </summary>
  public void SE_SetMute( bool _active )
  {
    //ミュートを設定する
    SelfData.m_se_mute = _active;
    // The flag is stored in SelfData first, so SE_CheckMute returns it even though each channel is
    // updated separately.
    bool flag = SelfData.m_se_mute;

    // Every channel, looped or one-shot, gets the same mute state.
    foreach( cSeSource source in m_se_source_list )
    {
      //フラグの反映
      source.m_source.mute = flag;
    }
  }


  /// <summary>
  /// SEのミュートのチェック
  /// </summary>
  public bool SE_CheckMute()
  {
    //ミュートの値を返す
    return SelfData.m_se_mute;
  }


  /// <summary>
  /// SEの音量設定
  /// </summary>
  public void SE_SetVolume( float _volume )
  {
    //値を設定して、同時に音量を反映
    SelfData.m_se_volume = _volume;
    // The new level is applied to all channels at once, including those playing now.
    SE_UpdateVolume();
  }


  /// <summary>
  /// SEの音量取得
  /// </summary>
  public float SE_GetVolume()
  {
    //値の取得
    return SelfData.m_se_volume;
  }


  /// <summary>
  /// SEの音量再調整
  /// </summary>
  public void SE_UpdateVolume()
  {
    //音量の取得
    float volume = SelfData.m_se_volume * SelfData.m_seVolumeRate;

    // All effect channels share volume × rate, for example 1.0 × 0.7 = 0.7.
    foreach( cSeSource source in m_se_source_list )
    {
      //音量の反映
      source.m_source.volume = volume;
    }
  }
}


/// <summary>
/// 再生するサウンド名を保存する変数
/// </summary>
public static class AudioName
{
  /// <summary>
  /// BGMの名称
  /// </summary>
  public const string BGM00 = "bgm00";
  public const string BGM01 = "bgm01";
  public const string BGM02 = "bgm02";
  public const string BGM03 = "bgm03";
  public const string BGM04 = "bgm04";
  public const string BGM05 = "bgm05";
  public const string BGM06 = "bgm06";
  public const string BGM07 = "bgm07";
  public const string BGM08 = "bgm08";
  public const string BGM09 = "bgm09";
  public const string BGM10 = "bgm10";
  public const string BGM11 = "bgm11";
  public const string BGM12 = "bgm12";
  public const string BGM13 = "bgm13";
  public const string BGM14 = "bgm14";
  public const string BGM15 = "bgm15";
  public const string BGM16 = "bgm16";
  public const string BGM17 = "bgm17";
  public const string BGM18 = "bgm18";
  public const string BGM19 = "bgm19";
  public const string BGM20 = "bgm20";
  public const string BGM21 = "bgm21";
  public const string BGM22 = "bgm22";
  public const string BGM23 = "bgm23";
  public const string BGM24 = "bgm24";

  /// <summary>
  /// Jingle names do not contain "bgm", so BGM_Play starts them with looping off.
  /// </summary>
  public const string JINGLE01  = "jingle01";
  public const string JINGLE02  = "jingle02";
  public const string JINGLE03  = "jingle03";
  public const string JINGLE04  = "jingle04";
  public const string JINGLE05  = "jingle05";

  /// <summary>
  /// SEの名称
  /// </summary>
  public const string SE00 = "se00";
  /// <summary>
  /// SE00 and SE01 are two of the names SE_CANCEL_ENTRY spares in SE_AllStop.
  /// </summary>
  public const string SE01 = "se01";
  public const string SE02 = "se02";
  public const string SE03 = "se03";
  public const string SE04 = "se04";
  public const string SE05 = "se05";
  public const string SE06 = "se06";
  public const string SE07 = "se07";
  public const string SE08 = "se08";
  public const string SE09 = "se09";
  public const string SE10 = "se10";
  public const string SE11 = "se11";
  public const string SE12 = "se12";
  public const string SE13 = "se13";
  public const string SE14 = "se14";
  public const string SE15 = "se15";
  public const string SE16 = "se16";
  public const string SE17 = "se17";
  public const string SE18 = "se18";
  public const string SE19 = "se19";
  public const string SE20 = "se20";
  public const string SE21 = "se21";
  public const string SE22 = "se22";
  public const string SE23 = "se23";
  public const string SE24 = "se24";
  public const string SE25 = "se25";
  public const string SE26 = "se26";
  public const string SE27 = "se27";
  public const string SE28 = "se28";
  public const string SE29 = "se29";
  public const string SE30 = "se30";
  public const string SE31 = "se31";
  public const string SE32 = "se32";
  public const string SE33 = "se33";
  public const string SE34 = "se34";
  public const string SE35 = "se35";
  public const string SE36 = "se36";
  public const string SE37 = "se37";
  public const string SE38 = "se38";
  public const string SE39 = "se39";
  public const string SE40 = "se40";
  public const string SE41 = "se41";
  public const string SE42 = "se42";
  public const string SE43 = "se43";
  public const string SE44 = "se44";
  public const string SE45 = "se45";
  public const string SE46 = "se46";
  public const string SE47 = "se47";
  public const string SE48 = "se48";
  public const string SE49 = "se49";
  public const string SE50 = "se50";
  public const string SE51 = "se51";
  public const string SE52 = "se52";
  public const string SE53 = "se53";
  public const string SE54 = "se54";
  public const string SE55 = "se55";
  public const string SE56 = "se56";
  public const string SE57 = "se57";
  public const string SE58 = "se58";
  public const string SE59 = "se59";
  public const string SE60 = "se60";
  public const string SE61 = "se61";
  public const string SE62 = "se62";
  public const string SE63 = "se63";
  public const string SE64 = "se64";
  public const string SE65 = "se65";
  public const string SE66 = "se66";
  public const string SE67 = "se67";
  public const string SE68 = "se68";
  public const string SE69 = "se69";
  public const string SE70 = "se70";
  public const string SE71 = "se71";
  public const string SE72 = "se72";
  public const string SE73 = "se73";
  public const string SE74 = "se74";
  public const string SE75 = "se75";
  public const string SE76 = "se76";
  public const string SE77 = "se77";
  public const string SE78 = "se78";
  public const string SE79 = "se79";
  public const string SE80 = "se80";
  public const string SE81 = "se81";
  public const string SE82 = "se82";
  public const string SE83 = "se83";
  public const string SE84 = "se84";
  public const string SE85 = "se85";
  public const string SE86 = "se86";
  public const string SE87 = "se87";
  public const string SE88 = "se88";
  public const string SE89 = "se89";
  public const string SE90 = "se90";
  public const string SE91 = "se91";
  public const string SE92 = "se92";
  public const string SE93 = "se93";
  public const string SE94 = "se94";
  public const string SE95 = "se95";
  public const string SE96 = "se96";
  public const string SE97 = "se97";
  public const string SE98 = "se98";

  /// <summary>
  /// Enum values equal the integers GetBgmFileName switches on, so (int)eBgmName.BGM05 gives
  /// "bgm05".
  /// </summary>
  public enum eBgmName
  {
    /// <summary>
    /// -1 has no case in GetBgmFileName, so None maps to an empty string, which BGM_Play ignores.
    /// </summary>
    None = -1,
    BGM00 = 0,
    BGM01,
    BGM02,
    BGM03,
    BGM04,
    BGM05,
    BGM06,
    BGM07,
    BGM08,
    BGM09,
    BGM10,
    BGM11,
    BGM12,
    BGM13,
    BGM14,
    BGM15,
    BGM16,
    BGM17,
    BGM18,
    BGM19,
    BGM20,
    BGM21,
    BGM22,
    BGM23,
    BGM24,

    /// <summary>
    /// Jingles start at 1000, leaving a gap after BGM24 = 24; JINGLE03 is 1002.
    /// </summary>
    JINGLE01  = 1000,
    JINGLE02,
    JINGLE03,
    JINGLE04,
    JINGLE05,
  }

  /// <summary>
  /// Values run from 0 to 98 and match the cases in GetSeFileName.
  /// </summary>
  public enum eSeName
  {
    /// <summary>
    /// None is -1 and maps to an empty string, which SE_Play ignores.
    /// </summary>
    None = -1,
    SE00 = 0,
    SE01,
    SE02,
    SE03,
    SE04,
    SE05,
    SE06,
    SE07,
    SE08,
    SE09,
    SE10,
    SE11,
    SE12,
    SE13,
    SE14,
    SE15,
    SE16,
    SE17,
    SE18,
    SE19,
    SE20,
    SE21,
    SE22,
    SE23,
    SE24,
    SE25,
    SE26,
    SE27,
    SE28,
    SE29,
    SE30,
    SE31,
    SE32,
    SE33,
    SE34,
    SE35,
    SE36,
    SE37,
    SE38,
    SE39,
    SE40,
    SE41,
    SE42,
    SE43,
    SE44,
    SE45,
    SE46,
    SE47,
    SE48,
    SE49,
    SE50,
    SE51,
    SE52,
    SE53,
    SE54,
    SE55,
    SE56,
    SE57,
    SE58,
    SE59,
    SE60,
    SE61,
    SE62,
    SE63,
    SE64,
    SE65,
    SE66,
    SE67,
    SE68,
    SE69,
    SE70,
    SE71,
    SE72,
    SE73,
    SE74,
    SE75,
    SE76,
    SE77,
    SE78,
    SE79,
    SE80,
    SE81,
    SE82,
    SE83,
    SE84,
    SE85,
    SE86,
    SE87,
    SE88,
    SE89,
    SE90,
    SE91,
    SE92,
    SE93,
    SE94,
    SE95,
    SE96,
    SE97,
    SE98,
  }


  /// <summary>
  /// BGMのファイル名の取得
  /// </summary>
  public static string GetBgmFileName( int _index )
  {
    // An index is converted to its name, for example 1004 to "jingle05"; indexes 25 to 999 have no
    // case.
    switch( _index )
    {
      case 0:  return BGM00;
      case 1:  return BGM01;
      case 2:  return BGM02;
      case 3:  return BGM03;
      case 4:  return BGM04;
      case 5:  return BGM05;
      case 6:  return BGM06;
      case 7:  return BGM07;
      case 8:  return BGM08;
      case 9:  return BGM09;
      case 10: return BGM10;
      case 11: return BGM11;
      case 12: return BGM12;
      case 13: return BGM13;
      case 14: return BGM14;
      case 15: return BGM15;
      case 16: return BGM16;
      case 17: return BGM17;
      case 18: return BGM18;
      case 19: return BGM19;
      case 20: return BGM20;
      case 21: return BGM21;
      case 22: return BGM22;
      case 23: return BGM23;
      case 24: return BGM24;
      case 1000: return JINGLE01;
      case 1001: return JINGLE02;
      case 1002: return JINGLE03;
      case 1003: return JINGLE04;
      case 1004: return JINGLE05;
    }

    // Unmatched indexes return an empty string, and BGM_Play returns early on it.
    return string.Empty;
  }


  /// <summary>
  /// SEのファイル名の取得
  /// </summary>
  public static string GetSeFileName( int _index )
  {
    // An index is converted to its name, for example 72 to "se72"; any value outside 0 to 98 has
    // no case.
    switch( _index )
    {
      case 0:  return SE00;
      case 1:  return SE01;
      case 2:  return SE02;
      case 3:  return SE03;
      case 4:  return SE04;
      case 5:  return SE05;
      case 6:  return SE06;
      case 7:  return SE07;
      case 8:  return SE08;
      case 9:  return SE09;
      case 10: return SE10;
      case 11: return SE11;
      case 12: return SE12;
      case 13: return SE13;
      case 14: return SE14;
      case 15: return SE15;
      case 16: return SE16;
      case 17: return SE17;
      case 18: return SE18;
      case 19: return SE19;
      case 20: return SE20;
      case 21: return SE21;
      case 22: return SE22;
      case 23: return SE23;
      case 24: return SE24;
      case 25: return SE25;
      case 26: return SE26;
      case 27: return SE27;
      case 28: return SE28;
      case 29: return SE29;
      case 30: return SE30;
      case 31: return SE31;
      case 32: return SE32;
      case 33: return SE33;
      case 34: return SE34;
      case 35: return SE35;
      case 36: return SE36;
      case 37: return SE37;
      case 38: return SE38;
      case 39: return SE39;
      case 40: return SE40;
      case 41: return SE41;
      case 42: return SE42;
      case 43: return SE43;
      case 44: return SE44;
      case 45: return SE45;
      case 46: return SE46;
      case 47: return SE47;
      case 48: return SE48;
      case 49: return SE49;
      case 50: return SE50;
      case 51: return SE51;
      case 52: return SE52;
      case 53: return SE53;
      case 54: return SE54;
      case 55: return SE55;
      case 56: return SE56;
      case 57: return SE57;
      case 58: return SE58;
      case 59: return SE59;
      case 60: return SE60;
      case 61: return SE61;
      case 62: return SE62;
      case 63: return SE63;
      case 64: return SE64;
      case 65: return SE65;
      case 66: return SE66;
      case 67: return SE67;
      case 68: return SE68;
      case 69: return SE69;
      case 70: return SE70;
      case 71: return SE71;
      case 72: return SE72;
      case 73: return SE73;
      case 74: return SE74;
      case 75: return SE75;
      case 76: return SE76;
      case 77: return SE77;
      case 78: return SE78;
      case 79: return SE79;
      case 80: return SE80;
      case 81: return SE81;
      case 82: return SE82;
      case 83: return SE83;
      case 84: return SE84;
      case 85: return SE85;
      case 86: return SE86;
      case 87: return SE87;
      case 88: return SE88;
      case 89: return SE89;
      case 90: return SE90;
      case 91: return SE91;
      case 92: return SE92;
      case 93: return SE93;
      case 94: return SE94;
      case 95: return SE95;
      case 96: return SE96;
      case 97: return SE97;
      case 98: return SE98;
    }

    // An unmatched index gives an empty string, which SE_Play and SE_PlayLoop both ignore.
    return string.Empty;
  }
}
