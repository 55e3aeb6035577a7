/*
 * Shows a loading canvas while caller-supplied work runs, with a fade, a progress gauge, animated
 * text and a sprite-strip chip. Callers reset state with InitAction, register the work with
 * SetAction or AddAction, then call LoadStart. The work is an enumerator that yields the fraction
 * done of its current step, while AddProgress counts finished steps, so the gauge fills to (steps
 * done + fraction) / total steps. LoadProc drives the work and blocks the EventSystem until it
 * ends, then fades the canvas out and destroys it unless the after-hide flag keeps it shown for
 * the next load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CreativeSpore.RpgMapEditor;

/**
 * @brief 現在のアクション状態
 */
public enum ACTION_TYPE
{
	NONE,			///< わからない
	TITLE,			///< タイトル
	NEW_GAME,		///< ニューゲーム
	CONTINUE,		///< コンティニュー
	COLLECTION,		///< コレクション
	EXIT,			///< ゲーム終了
	MAX				///< 最大値
}

public delegate void ActionCallBackDelegate();

/**
 * @brief ロード画面の表示管理
 */
[DisallowMultipleComponent]
public class LoadingManager : MonoBehaviour
{
	/// テキストの変化回数の最大値
	const int LOAD_TEXT_MAX_COUNT = 2;
	/// テキストの長さ
	const int LOAD_TEXT_LENGTH = 32;
	/// チップ枚数
	const int CHIP_RAW_COUNT = 14;
	/// チップのuvサイズ
	const float CHIP_RAW_W = 0.0703125f;
	/// チップアニメ時間
	const float CHIP_ANIM_TIME = 0.2f;

	/// ローディングマネージャ設定
	[SerializeField]
	private LoadingManagerObject SelfData;
	/// キャンバスのプレハブ
	[SerializeField]
	private GameObject CanvasPrefab;
	/// キャンバス
	private GameObject SelfCanvas;
	/// キャンバスデータ
	private LoadingCanvas CanvasData;

	/// ロード中フラグ
	private bool m_now_loading;
	/// 非表示フラグ
	private bool m_hide_cansel;
	/// 非表示フラグ
	private bool m_after_hide_cancel;

	/// ロード表示文字列
	private FastString m_load_text_string;
	/// ロード表示ベース文字列
	private string m_load_text_base = string.Empty;
	/// ロード文字列変化数
	private int m_load_text_count;
	/// ロード文字列を変化させるか
	private bool m_load_text_proc;

	/// ゲージを表示するか
	private bool m_gauge_show = true;

	/// アクション用デリゲート
	private System.Func<IEnumerator<float>> m_load_action;
	/// 進捗数
	private int m_procCount;
	/// 最大進捗数
	private int m_max_proc_count;

	/**
	 * @brief	---------Unity関数(ビルトイン)---------
	 *          初期化処理
	 */
	private void Awake()
	{
		Initialize();
	}

	/**
	 * @brief	---------Unity関数(ビルトイン)---------
	 *          破棄時処理
	 */
	private void OnDestroy()
	{
		// Dropping the delegate releases whatever the loading work captured once this component is
		// destroyed.
		m_load_action = null;
	}

	/**
	 * @brief	初期化処理
	 */
	private void Initialize()
	{
		m_now_loading = false;
		m_hide_cansel = false;
		m_after_hide_cancel = false;

		m_load_text_count = 0;
		m_load_text_proc = false;
	}

	/**
	 * @brief	解放処理
	 */
	private void Release()
	{
		// Runs only after a fade-out. It destroys the canvas instance and clears the text buffer
		// and the work, so the next LoadStart builds them again.
		if( SelfCanvas != null )
		{
			SelfCanvas.SetActive( false );
			GameObject.DestroyObject( SelfCanvas );
		}
		SelfCanvas = null;
		CanvasData = null;

		m_load_text_string = null;

		m_load_action = null;

	}

	/**
	 * @brief	ロード中かどうか
	 */
	public bool IsNowLoadingProc()
	{
		return m_now_loading;
	}

	/**
	 * @brief	Action無しで表示
	 * @param	_isGaugeShow	ゲージを表示するか
	 */
	// Shown by default, as m_gauge_show starts (MapScene and BattleScene call InitAction() with no arguments).
	public void InitAction( bool _isGaugeShow = true, bool _isAfterHideCansel = false )
	{
		m_load_action = null;
		// Counters restart at zero so progress from an earlier load does not carry over.
		m_procCount = 0;
		m_max_proc_count = 0;
		m_gauge_show = _isGaugeShow;
		m_after_hide_cancel = _isAfterHideCansel;
	}

	/**
	 * @brief	進捗を一つ進める
	 */
	public void AddProgress()
	{
		// The step count never passes the total given to SetAction or AddAction; with 3 steps, a
		// fourth call leaves it at 3.
		m_procCount++;
		if( m_procCount > m_max_proc_count )
		{
			m_procCount = m_max_proc_count;
		}
	}

	/**
	 * @brief	Actionの設定
	 * @param	_action		アクション
	 * @param	_load_count	ロード回数
	 */
	public void SetAction( System.Func<IEnumerator<float>> _action, int _load_count )
	{
		m_load_action = _action;
		m_max_proc_count = _load_count;
	}

	/**
	 * @brief	Actionの追加
	 * @param	_action		アクション
	 * @param	_load_count	ロード回数
	 */
	public void AddAction( System.Func<IEnumerator<float>> _action, int _load_count )
	{
		// Each added action is chained after the previous ones, so LoadProc drives every
		// enumerator in order.
		System.Func<IEnumerator<float>> prev = m_load_action;
		// When there is no earlier work, += simply takes _action, and adding a null action leaves
		// the earlier work as it was.
		if( prev == null || _action == null )
			m_load_action += _action;
		else
			m_load_action = () => ChainAction( prev, _action );
		// Totals add up: SetAction with 2 steps followed by AddAction with 3 gives a gauge
		// denominator of 5.
		m_max_proc_count += _load_count;
	}

	/**
	 * @brief	二つのアクションを順に実行
	 */
	private static IEnumerator<float> ChainAction( System.Func<IEnumerator<float>> _first, System.Func<IEnumerator<float>> _second )
	{
		// The second factory is only invoked after the first enumerator ends, so its setup code
		// also runs late.
		IEnumerator<float> iter = _first();
		while( iter.MoveNext() )
			yield return iter.Current;
		iter = _second();
		while( iter.MoveNext() )
			yield return iter.Current;
	}

	/**
	 * @brief	ロード開始
	 * @param   _now_count  現在ロード中の
	 * @param   _max_count  ロード総数
	 */
	public void LoadStart( int _now_count = -1, int _max_count = -1 )
	{
		// The canvas is created once under the singleton root and starts fully transparent. It
		// lives until Release runs after a fade-out.
		if( SelfCanvas == null )
		{
			SelfCanvas = GameObject.Instantiate( CanvasPrefab, Util.GetSingletonObjectRoot().transform );
			CanvasData = SelfCanvas.GetComponent< LoadingCanvas >();
			CanvasInit();
		}

		if( m_load_text_string == null )
			m_load_text_string = new FastString( LOAD_TEXT_LENGTH );

		// Both counts must be given to show "loading text n/m"; if either is left at -1, only the
		// plain loading text is used.
		if( _now_count != -1 && _max_count != -1 )
			LoadTextCreateToCount( _now_count, _max_count );
		else
			m_load_text_string.Set( LocaleTextNames.GetLocaleText( LocaleTextKind.LOADING ) );

		// The base text is saved so that LoadTextProc can rebuild it with a changing number of
		// periods.
		m_load_text_base = m_load_text_string.ToString();

		CanvasData.LoadText.text = m_load_text_base;
		m_load_text_count = 0;
		m_load_text_proc = true;

		StartCoroutine( LoadProc() );
		// If the previous load left the canvas shown, its text and chip coroutines are still
		// running, so new ones are not started.
		if( m_hide_cansel == false )
		{
			StartCoroutine( LoadTextProc() );
			StartCoroutine( LoadChipProc() );
		}
	}

	/**
	 * @brief	ロードキャンバス初期化
	 * @param   非表示にするかどうか
	 */
	private void CanvasInit( bool _isHide = true )
	{
		if( _isHide )
		{
			CanvasData.SelfCanvasGroup.alpha = 0.0f;
		}

		CanvasData.GaugeFront.sizeDelta = new Vector2( GetGaugeSize( 0.0f ), CanvasData.GaugeFront.sizeDelta.y );
	}

	/**
	 * @brief   指定のカウントからロードテキスト作成
	 * @param   _now_count  現在のロードカウント
	 * @param   _max_count  最大ロードカウント
	 */
	private void LoadTextCreateToCount( int _now_count, int _max_count )
	{
		m_load_text_string.Set( LocaleTextNames.GetLocaleText( LocaleTextKind.LOADING ) );
		m_load_text_string.Append( " " );
		m_load_text_string.Append( _now_count );
		m_load_text_string.Append( "/" );
		m_load_text_string.Append( _max_count );
	}

	/**
	 * @brief	---------コルーチン---------
	 *          実際のローディング処理
	 */
	private IEnumerator LoadProc()
	{
		// Input through the EventSystem stays off for the whole load and is turned back on at the
		// very end.
		SingletonMonoBehaviour<UIManager>.Instance.SetEventSystemEnable( false );
		m_now_loading = true;
		bool is_canvas_init = false;
		if( m_hide_cansel == false )
		{
			CanvasInit();
			is_canvas_init = true;
		}

		CanvasData.GaugeSpace.SetActive( m_gauge_show );
		if( m_gauge_show && is_canvas_init == false )
		{
			CanvasInit( false );
		}

		// フェードイン
		if( m_hide_cansel == false )
		{
			// Real time is used, so the fade keeps its speed whatever Time.timeScale is. Alpha
			// rises linearly; halfway through FadeInTime it is 0.5.
			float time = Time.realtimeSinceStartup + SelfData.FadeInTime;
			while( time > Time.realtimeSinceStartup )
			{
				CanvasData.SelfCanvasGroup.alpha =
					1.0f - ( time - Time.realtimeSinceStartup ) / SelfData.FadeInTime;

				yield return null;
			}

			CanvasData.SelfCanvasGroup.alpha = 1.0f;

		}

		if( m_load_action != null )
		{
			if( CanvasData.SelfCanvasGroup.alpha < 1.0f )
			{
				CanvasData.SelfCanvasGroup.alpha = 1.0f;
			}

			// GaugeSpaceが非表示になっていたら表示
			if( m_gauge_show && CanvasData.GaugeSpace.activeInHierarchy == false )
				CanvasData.GaugeSpace.SetActive( m_gauge_show );

			// The factory is invoked here, so the work begins only after the fade-in.
			IEnumerator<float> _iter = m_load_action();

			int prev_count = m_procCount;
			while( _iter.MoveNext() != false )
			{
				float progress = _iter.Current;
				if( progress < 0.0f )
					progress = 0.0f;

				if( m_gauge_show )
				{
					// The gauge is redrawn only when the step reports some progress or the step
					// count changed since the last frame. With 2 of 4 steps done and 0.5 yielded,
					// 2.5 / 4 = 0.625 of the mask width is filled and the text shows 62.
					if( progress > 0.0f || prev_count != m_procCount )
					{
						CanvasData.GaugeFront.sizeDelta = new Vector2( GetGaugeSize((float)(m_procCount + progress) / m_max_proc_count), CanvasData.GaugeFront.sizeDelta.y );
					}
				}

				prev_count = m_procCount;
				yield return null;
			}
		}

		if( m_gauge_show )
		{
			// Once the work ends, the gauge is forced to full.
			CanvasData.GaugeFront.sizeDelta = new Vector2( GetGaugeSize( 1.0f ), CanvasData.GaugeFront.sizeDelta.y );
		}

		// フラグの切り替え
		m_hide_cansel = m_after_hide_cancel;

		// フェードアウト
		if( m_hide_cansel == false )
		{
			// The after-hide flag chosen in InitAction has just replaced m_hide_cansel, so this
			// decides whether this load fades out or stays on screen for the next one.
			float time = Time.realtimeSinceStartup + SelfData.FadeOutTime;
			while( time > Time.realtimeSinceStartup )
			{
				CanvasData.SelfCanvasGroup.alpha =
					( time - Time.realtimeSinceStartup ) / SelfData.FadeOutTime;

				yield return null;
			}

			CanvasData.SelfCanvasGroup.alpha = 0.0f;

			m_load_text_proc = false;

			// Release runs only on the fade-out path, so with the after-hide flag set, the canvas
			// and the text animation carry over to the next LoadStart.
			Release();
		}

		m_now_loading = false;
		SingletonMonoBehaviour<UIManager>.Instance.SetEventSystemEnable( true );
	}

	private float GetGaugeSize( float _rate )
	{
		// The clamp keeps the bar from shrinking below 1% of the mask width or growing past it.
		// The percent text is set here as a side effect.
		_rate = Mathf.Clamp( _rate, 0.01f, 1.0f );
		float size = CanvasData.GaugeMask.sizeDelta.x;
		size *= _rate;
		SetGaugeText( Mathf.Clamp( (int)(_rate * 100), 0, 100 ) );
		return size;
	}

	private void SetGaugeText( int _val )
	{
		CanvasData.GaugeText.text = _val.ToString();
	}

	/**
	 * @brief	---------コルーチン---------
	 *          ロード中のテキストを動かす
	 */
	private IEnumerator LoadTextProc()
	{
		float time = Time.realtimeSinceStartup + SelfData.LoadTextAnimetionSpeed;

		while( m_load_text_proc == true )
		{
			if( time > Time.realtimeSinceStartup )
			{
				yield return null;
				continue;
			}
			time = Time.realtimeSinceStartup + SelfData.LoadTextAnimetionSpeed;

			// After the first tick the count cycles 1, 2, 0, which appends 2, 3, then 1 period to
			// the base text.
			m_load_text_count++;
			if( m_load_text_count > LOAD_TEXT_MAX_COUNT )
			{
				m_load_text_count = 0;
			}
			m_load_text_string.Set( m_load_text_base );
			for( int i = 0; i < m_load_text_count + 1; i++ )
			{
				m_load_text_string.Append( LocaleTextNames.GetLocaleText( LocaleTextKind.PERIOD ) );
			}
			if( m_load_text_proc == true )
			{
				CanvasData.LoadText.text = m_load_text_string.ToString();
			}
		}
	}

	/**
	 * @brief	---------コルーチン---------
	 *          ロード中のチップを動かす
	 */
	private IEnumerator LoadChipProc()
	{
		float end_time = Time.realtimeSinceStartup + CHIP_ANIM_TIME;
		int anim_count = 0;
		UnityEngine.UI.RawImage chip = CanvasData.m_chip_anim;
		// The UV rect shows one frame of the strip. Every CHIP_ANIM_TIME seconds it slides right
		// by one frame width, and it wraps to the first frame after CHIP_RAW_COUNT frames.
		Rect rect = new Rect( 0.0f, 0.0f, CHIP_RAW_W, 1.0f );
		chip.uvRect = rect;
		while( m_load_text_proc == true )
		{
			if( end_time < Time.realtimeSinceStartup )
			{
				end_time = Time.realtimeSinceStartup + CHIP_ANIM_TIME;
				anim_count++;
				rect.x += CHIP_RAW_W;
				if( anim_count >= CHIP_RAW_COUNT )
				{
					anim_count = 0;
					rect.x = 0.0f;
				}
				chip.uvRect = rect;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Calls to Log are removed at compile time unless BUILD_TYPE_DEBUG is defined.
	/// </summary>
	[System.Diagnostics.Conditional( "BUILD_TYPE_DEBUG" )]
	private void Log( object _message )
	{
		Debug.Log( _message );
	}

}
