/*
 * Each frame reads the mouse or the touches into a fixed array of per-slot records. Each record
 * holds a bit set of eTouch flags plus start, current and previous positions and times. Update
 * first marks slots active last frame for reset, then runs the Began, Hold and Ended checks for
 * each current input. Each check clears the mark when it sets a flag, and slots still marked at
 * the end are reinitialised. The CheckTouch overloads test those flags within a rectangle, can
 * skip slots flagged as over UI, and record the matching slot for GetUseTouchID.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

/// <summary>
/// <para/>基本的にリファレンス資料にある処理を行っているだけですが、処理の簡潔化の為に再利用できるように
/// <para/>スクリプトに分けました。
/// <para/>https://docs.unity3d.com/ja/current/ScriptReference/TouchPhase.html
/// <para/>UIクリック中のマルチタッチの抑制はしていません。制御には工夫が必要になります。
/// <para/>UIのクリックを抑制する場合、自前のUIシステムだと
/// <para/>IPointerDownHandler,IPointerEnterHandler,IDragHandler,IBeginDragHandler,IEndDragHandler
/// <para/>などのハンドラを入れないことで入力を受け取らないように出来ます。
/// </summary>
public class MultiTouchManager : SingletonMonoBehaviour<MultiTouchManager>
{
	/// <summary>
	/// Slot count: at 1, the clamp in Update ignores every touch after the first.
	/// </summary>
	public const int	MULTI_MAX_LENGTH	= 1;

	/// <summary>
	/// A mouse that moves less than this many pixels since its last recorded position counts as
	/// stopped.
	/// </summary>
	private const float MOUSE_MOVED_DISTANCE = 0.00001f;

	/// <summary>
	/// Per-slot record: m_state holds OR-ed eTouch bits, and m_prev_state holds the value from
	/// before the last change.
	/// </summary>
	public struct sTouchTemp
	{
		public int		m_state;
		public int		m_prev_state;

		public Vector2	m_pos;
		public Vector2	m_init_pos;
		public Vector2	m_prev_pos;

		public float	m_timer;
		public float	m_init_timer;
		public float	m_prev_timer;

		public bool		m_active;
		public bool		m_reset;
		public bool		m_ui_touch;
		public bool		m_ui_touch_temp;

		public void Initialize()
		{
			m_state				= (int)eTouch.None;
			m_prev_state		= m_state;

			m_pos				= Vector2.zero;
			m_init_pos			= m_pos;
			m_prev_pos			= m_pos;

			m_timer				= 0f;
			m_init_timer		= m_timer;
			m_prev_timer		= m_timer;

			m_active			= false;
			m_reset				= false;
			m_ui_touch			= false;
			m_ui_touch_temp		= false;
		}

		public void OnState( eTouch _e )
		{
			// None adds no bit and must not activate the slot or cancel its pending reset.
			if( _e == eTouch.None ) {
				return;
			}

			//有効化して再初期化を拒否
			m_active			= true;
			m_reset				= false;

			//最後の状態を保存して、新しく状態を追加
			m_prev_state		= m_state;
			m_state				|= (int)_e;
		}

		public void OffState( eTouch _e )
		{
			if( _e == eTouch.None ) {
				return;
			}

			//最後の状態を保存して、新しく状態を除外
			m_prev_state		= m_state;
			// The mask keeps every bit except _e's, so only that flag is cleared: state 0b0110
			// with _e 0b0100 leaves 0b0010.
			m_state				&= (int)(UInt32.MaxValue ^ (int)_e);
		}

		public void SetBegan( Vector2 _pos )
		{
			OnState( eTouch.Began );

			m_init_pos			= _pos;
			m_pos				= m_init_pos;

			// Real time is used, so timeScale does not affect the click-time test in
			// TouchCheckEnded.
			m_init_timer		= Time.realtimeSinceStartup;
			m_timer				= m_init_timer;
		}

		public void SetMoved( Vector2 _pos )
		{
			OnState( eTouch.Touch_Move );

			m_prev_pos			= m_pos;
			m_prev_timer		= m_timer;

			m_pos				= _pos;
			m_timer				= Time.realtimeSinceStartup;

			//UITouchの無効化の状態は次の判定時まで保持する
			if( !m_ui_touch_temp ) {
				m_ui_touch = m_ui_touch_temp;
			}
		}
	}

	/// <summary>
	/// A release counts as a click only within CLICK_TIME seconds and CLICK_DISTANCE pixels of the
	/// start.
	/// </summary>
	public float	CLICK_TIME = 1.0f;
	public float	CLICK_DISTANCE = 500f;

	private bool	m_input_mouse;
	private sTouchTemp[]	m_touch_temps;
	private Touch	m_now_touch;
	private int		m_now_touch_count;
	private int		m_prev_touch_count;
	private EventSystem	m_event_system;
	private Rect	m_raycast_default_rect;
	private int		m_use_touch_id;

	void Awake()
	{
		CheckInstance();
		m_input_mouse	= false;
		m_event_system	= SingletonMonoBehaviour<UIManager>.Instance.GetEventSystem();

		//初期化
		Initialize();
	}

	void Initialize()
	{
		m_now_touch_count	= 0;
		m_prev_touch_count	= 0;
		m_touch_temps		= new sTouchTemp[ MULTI_MAX_LENGTH ];
		for( int i = 0 ; i < MULTI_MAX_LENGTH ; i ++ ) {
			m_touch_temps[i].Initialize();
		}
		// Spans x from -512 to Screen.width and y from -512 to Screen.height; on 1920x1080 that is
		// -512..1920 by -512..1080.
		m_raycast_default_rect = new Rect( -512f ,-512f ,Screen.width + 512 ,Screen.height + 512 );
	}

	void Update()
	{
		// Slots active last frame are marked; any flag set through OnState this frame clears the
		// mark again.
		m_prev_touch_count = m_now_touch_count;
		for( int i = 0 ; i < m_prev_touch_count ; i ++ ) {
			if( m_touch_temps[i].m_active ) {
				m_touch_temps[i].m_reset = true;
			}
		}

		if( m_input_mouse ) {
			// The mouse always counts as one input.
			m_now_touch_count = 1;
		}
		else {
			//現在のタッチした数を計算
			m_now_touch_count = Mathf.Clamp( Input.touchCount ,0 ,MULTI_MAX_LENGTH );
		}

		//毎tickタッチ数分ループ
		int touch_no;
		// Read once per frame; while the EventSystem is disabled, the UI flags keep their earlier
		// values.
		bool enabled = m_event_system.enabled;
		for( int i = 0 ; i < m_now_touch_count ; i ++ ) {
			if( m_input_mouse ) {
				touch_no = 0;
			}
			else {
				m_now_touch = Input.GetTouch( i );
				// The slot is the touch's place in this frame's list; the finger id stays for the UI check.
				touch_no = i;
			}

			if( enabled ) {
				if( m_input_mouse ) {
					m_touch_temps[i].m_ui_touch_temp = m_event_system.IsPointerOverGameObject();
					if( m_touch_temps[i].m_ui_touch_temp ) {
						m_touch_temps[i].m_ui_touch = true;
					}
				}
				else {
					m_touch_temps[i].m_ui_touch_temp = m_event_system.IsPointerOverGameObject( m_now_touch.fingerId );
					if( m_touch_temps[i].m_ui_touch_temp ) {
						m_touch_temps[i].m_ui_touch = true;
					}
				}
			}

			//チェック
			TouchCheckBegan( touch_no );
			TouchCheckHold( touch_no );
			TouchCheckEnded( touch_no );
		}

		// A slot still marked got no flag this frame because its input ended or vanished, so it is
		// wiped. Only slots below the previous count can be active, so the loop covers them.
		for( int i = 0 ; i < m_prev_touch_count ; i ++ ) {
			if( m_touch_temps[i].m_reset ) {
				m_touch_temps[i].Initialize();
			}
		}
	}

	//================================================================================
	// 状態
	//================================================================================

	private Vector2 GetNowTouchPosition()
	{
		if( m_input_mouse ) {
			return Input.mousePosition;
		}
		return m_now_touch.position;
	}

	/// <summary>
	/// 開始
	/// </summary>
	void TouchCheckBegan( int _id )
	{
		bool active = false;
		if( m_input_mouse ) {
			if( Input.GetMouseButtonDown(0) ) {
				active = true;
			}
		}
		else {
			if( m_now_touch.phase == TouchPhase.Began ) {
				active = true;
			}
		}

		if( active ) {
			m_touch_temps[_id].SetBegan( GetNowTouchPosition() );
		}
		else {
			//開始だけは消しておく
			m_touch_temps[_id].OffState( eTouch.Began );
		}
	}

	/// <summary>
	/// 保持・移動
	/// </summary>
	void TouchCheckHold( int _id )
	{
		bool active = false;
		if( m_input_mouse ) {
			if( Input.GetMouseButton(0) ) {
				active = true;
			}
		}
		else {
			if( m_now_touch.phase == TouchPhase.Moved || m_now_touch.phase == TouchPhase.Stationary ) {
				active = true;
			}
		}

		if( active ) {

			//動いていない場合の判定
			bool moved = true;
			if( m_input_mouse ) {
				// Compares against m_pos, the last position stored by SetBegan or SetMoved, not
				// against last frame's mouse position.
				if( MOUSE_MOVED_DISTANCE > Vector2.Distance( Input.mousePosition ,m_touch_temps[_id].m_pos ) ) {
					moved = false;
				}
			}
			else {
				if( m_now_touch.phase == TouchPhase.Stationary ) {
					moved = false;
				}
			}

			if( moved == false ) {
				//停止
				m_touch_temps[_id].OnState( eTouch.Touch_Stop );
				m_touch_temps[_id].OffState( eTouch.Touch_Move );
			}
			else {
				//移動
				m_touch_temps[_id].SetMoved( GetNowTouchPosition() );
				m_touch_temps[_id].OffState( eTouch.Touch_Stop );
			}
		}
		else {
			//移動して無かったら移動もなしで表示
			m_touch_temps[_id].OffState( eTouch.Touch_Move );
			m_touch_temps[_id].OffState( eTouch.Touch_Stop );
		}
	}

	/// <summary>
	/// 終了
	/// </summary>
	void TouchCheckEnded( int _id )
	{
		bool active = false;
		bool cancel = false;
		if( m_input_mouse ) {
			if( Input.GetMouseButtonUp(0) ) {
				active = true;
			}
		}
		else {
			if( m_now_touch.phase == TouchPhase.Ended ) {
				active = true;
			}
			if( m_now_touch.phase == TouchPhase.Canceled ) {
				active = true;
				cancel = true;
			}
		}

		if( active ) {
			//状態を登録
			m_touch_temps[_id].OnState( eTouch.Ended );
			m_touch_temps[_id].OnState( eTouch.Cancel );

			//クリック状態を登録
			if( !cancel
			&& CLICK_TIME >= Time.realtimeSinceStartup - m_touch_temps[_id].m_init_timer
			&& CLICK_DISTANCE >= Vector2.Distance( GetNowTouchPosition() ,m_touch_temps[_id].m_init_pos ) ) {
				m_touch_temps[_id].OnState( eTouch.Click );
			}
		}
		else {
			//状態を消去
			m_touch_temps[_id].OffState( eTouch.Ended );
			m_touch_temps[_id].OffState( eTouch.Click );
			m_touch_temps[_id].OffState( eTouch.Cancel );
		}
	}

	//================================================================================
	// 情報取得・処理実行
	//================================================================================

	public int GetUseTouchID()
	{
		return m_use_touch_id;
	}

	public bool CheckTouchIDActive( int _id )
	{
		return m_touch_temps[_id].m_active;
	}

	public bool CheckTouch( eTouch _e ,bool _ui_touch_cancel = true )
	{
		return CheckTouch( _e ,m_raycast_default_rect ,_ui_touch_cancel );
	}

	public bool CheckTouch( eTouch _e ,Rect _rect ,bool _ui_touch_cancel = true )
	{
		// The first matching slot wins and its index is kept for GetUseTouchID.
		for( int i = 0 ; i < MULTI_MAX_LENGTH ; i ++ ) {
			if( CheckTouch( _e ,_rect ,i ,_ui_touch_cancel ) ) {

				//チェックできたっていうのを保存しておく
				m_use_touch_id = i;

				return true;
			}
		}
		return false;
	}

	public bool CheckTouch( eTouch _e ,int _id ,bool _ui_touch_cancel = true )
	{
		// The id is stored before the test, even if the check fails.
		m_use_touch_id = _id;
		return CheckTouch( _e ,m_raycast_default_rect ,_id ,_ui_touch_cancel );
	}

	public bool CheckTouch( eTouch _e ,Rect _rect ,int _id ,bool _ui_touch_cancel = true )
	{
		//使われていないタッチは無視
		if( m_touch_temps[_id].m_active == false ) {
			return false;
		}

		//UIタッチの情報判定
		if( _ui_touch_cancel && m_touch_temps[_id].m_ui_touch ) {
			return false;
		}

		//疑似フラグを計算　複数の移動状態を計算する場合
		if( _e == eTouch.Touch ) {
			if( CheckTouch(eTouch.Touch_Move ,_rect ,_id ,_ui_touch_cancel) ) {
				return true;
			}
			if( CheckTouch(eTouch.Touch_Stop ,_rect ,_id ,_ui_touch_cancel) ) {
				return true;
			}
		}
		//疑似フラグを計算　複数の離す状態を計算する場合
		else if( _e == eTouch.Release ) {
			if( CheckTouch(eTouch.Ended ,_rect ,_id ,_ui_touch_cancel) ) {
				return true;
			}
			if( CheckTouch(eTouch.Cancel ,_rect ,_id ,_ui_touch_cancel) ) {
				return true;
			}
		}
		//疑似フラグを計算　それ以外は、
		else {
			//バイナリチェック
			if( (m_touch_temps[_id].m_state & (int)_e) > 0 ) {
				switch( _e ) {
				//初期座標をチェック
				case eTouch.Began:
					if( _rect.Contains(m_touch_temps[_id].m_init_pos) ) {
						return true;
					}
					break;
				default:
					if( _rect.Contains(m_touch_temps[_id].m_pos) ) {
						return true;
					}
					break;
				}
			}
		}
		return false;
	}

	//中心位置
	public Vector2 GetPositon( int _id )
	{
		return m_touch_temps[_id].m_pos;
	}

	public Vector2 GetInitPositon( int _id )
	{
		return m_touch_temps[_id].m_init_pos;
	}

	/// <summary>
	/// Overwriting the start point also changes Began rect tests, the click-distance check and the
	/// distance and vector helpers below.
	/// </summary>
	public void SetInitPosition( int _id ,Vector2 _pos )
	{
		m_touch_temps[_id].m_init_pos = _pos;
	}

	/// <summary>
	/// 初期座標とタッチ中の座標の距離
	/// </summary>
	public float CalcDistanceToInitPosition( int _id )
	{
		return Vector2.Distance( m_touch_temps[_id].m_pos ,m_touch_temps[_id].m_init_pos );
	}

	/// <summary>
	/// Start (100,100) and current (160,20) give (60,-80), a distance of 100.
	/// </summary>
	public Vector2 GetVectorToInitPosition( int _id )
	{
		return this.m_touch_temps[_id].m_pos - this.m_touch_temps[_id].m_init_pos;
	}
}
