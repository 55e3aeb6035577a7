/*
 * Makes a button swell and shrink back before running its action. Start records the image's scale
 * and pivot, and ButtonProc resets both, plays the sound and starts AnimationProc. AnimationProc
 * centers the pivot, grows from the start scale to AnimData.ExtendScale over ExtendTime, then
 * returns over ReduceTime. It then restores scale and pivot and invokes SelfEvent. The
 * IButtonAnimation members let other code ask whether an animation is running and fetch the image
 * being animated.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ButtonExtendAnimation : ButtonController, IButtonAnimation
{
	//ボタン拡張アニメーションクラス

	[SerializeField] private ButtonExtendSetting AnimData = null;  /*アニメパラメータ*/

	/// <summary>
	/// Non-null while the animation runs; CheckNowAnimationProc reports this, and ButtonProc
	/// refuses to restart meanwhile.
	/// </summary>
	private Coroutine ProcCoroutine = null;

	private Vector2 m_start_scale = Vector2.zero;
	private Vector2 m_start_pivot = Vector2.zero;

	//--------------------------------------------------

	/// <summary>
	/// IButtonAnimation(継承先実装：コルーチン実行中かチェック）
	/// </summary>
	public bool CheckNowAnimationProc()
	{
		return ( ProcCoroutine != null );
	}

	/// <summary>
	/// IButtonAnimation(継承先実装：所持ImageComponent取得)
	/// </summary>
	public Image GetImageComponent()
	{
		return ( gameObject.GetComponent<Image>() );
	}

	//--------------------------------------------------

	protected new void Start()
	{
		base.Start();

		//初期値確保
		var image = gameObject.GetComponent<Image>();
		m_start_scale = image.rectTransform.localScale;
		m_start_pivot = image.rectTransform.pivot;

	}

	/// <summary>
	/// 自身が破棄される際の処理
	/// </summary>
	protected new void OnDestroy()
	{
		base.OnDestroy();
		// OnDestroy and OnDisable both stop the animation, so SelfEvent is not invoked for that
		// press.
		RequestStopCoroutine();
	}

	private void OnDisable()
	{
		RequestStopCoroutine();
	}

	private void RequestStopCoroutine()
	{
		if ( ProcCoroutine != null )
		{
			StopCoroutine( ProcCoroutine );
			ProcCoroutine = null;
		}
	}

	//================================================= Button.OnClick経由での呼び出し

	/// <summary>
	/// ボタン処理(親クラスから継承)
	/// </summary>
	public override void ButtonProc()
	{
		//起動できるタイミングなのか確認
		if ( SelfEvent == null )
		{
			return;
		}
		if ( ProcCoroutine != null )
		{
			return;	//起動中は二重起動を行わない
		}

		//自身の取得
		var self_image = gameObject.GetComponent<Image>();

		//スケールとピボットを初期状態に戻す
		self_image.rectTransform.localScale   = m_start_scale;
		// Resetting first means a press after an interrupted animation starts from the recorded
		// scale and pivot.
		self_image.rectTransform.SetPivotFixPosition( m_start_pivot );

		//クリック音
		PlaySE();

		ProcCoroutine = StartCoroutine( AnimationProc( self_image ) );
	}

	//================================================= コルーチン内処理

	private IEnumerator AnimationProc( Image _img )
	{
		bool run_extend   = true;
		bool run_reduce   = true;
		float proc_time   = AnimData.ExtendTime;
		float end_time    = Time.time + proc_time;
		// add_scale is the growth to apply. A start of (1, 1) and ExtendScale of (1.2, 1.2) give
		// (0.2, 0.2), so halfway through extending the scale is (1.1, 1.1).
		Vector2 add_scale = AnimData.ExtendScale - m_start_scale;
		// The pivot is centered for the animation and restored to the recorded one afterwards.
		_img.rectTransform.SetPivotFixPosition( new Vector2( 0.5f, 0.5f ) );

		while ( run_extend || run_reduce )
		{
			float rate;

			//拡大処理
			if ( run_extend )
			{
				rate = Mathf.Clamp01( ( end_time - Time.time ) / proc_time );
				// The frame that ends extending also starts the reduce timer, and reduce then runs
				// in that same frame at a rate near 1.
				if ( rate <= 0.0f )
				{
					run_extend = false;
					proc_time = AnimData.ReduceTime;
					end_time = Time.time + proc_time;
				}
				//rate反転
				rate = 1.0f - rate;
				//拡大処理
				_img.rectTransform.localScale = m_start_scale + ( add_scale * rate );
			}

			//縮小処理
			if ( !run_extend && run_reduce )
			{
				rate = Mathf.Clamp01( ( ( end_time - Time.time ) ) / proc_time );
				if ( rate <= 0.0f )
				{
					run_reduce = false;
				}
				//縮小処理
				_img.rectTransform.localScale = m_start_scale + ( add_scale * rate );
			}

			yield return null;
		}

		//アニメ前に戻す
		_img.rectTransform.localScale = m_start_scale;
		_img.rectTransform.SetPivotFixPosition( m_start_pivot );

		//ボタン処理
		SelfEvent();

		yield return null;

		// Cleared one frame after the action, so presses until then are ignored.
		ProcCoroutine = null;
	}
}
