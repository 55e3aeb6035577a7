/*
 * Makes a button sink and rise before running its action. ButtonProc resets the image to the rest
 * position captured by SetStartData, plays the sound and starts AnimationProc. AnimationProc
 * lowers the image by DownDistance over DownTime, raises it back over UpTime, then invokes
 * SelfEvent. m_coroutine blocks further presses meanwhile, and the animation is stopped on disable
 * or destroy.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ButtonDownAnimation : ButtonController
{
	//ボタンダウンアニメーションクラス

	[SerializeField] private ButtonDownSetting AnimData = null;    /*アニメパラメータ*/

	Coroutine m_coroutine = null;

	//--------------------------------------------------

	private Vector2 start_position = Vector2.zero;

	//--------------------------------------------------

	protected new void Start()
	{
		base.Start();
		SetStartData();
	}

	/// <summary>
	/// Captures the rest position that ButtonProc and the animation return to; calling this again
	/// replaces it.
	/// </summary>
	public void SetStartData()
	{
		start_position = gameObject.GetComponent<Image>().rectTransform.anchoredPosition;
	}

	/// <summary>
	/// 自身が破棄される際の処理
	/// </summary>
	protected new void OnDestroy()
	{
		base.OnDestroy();
		// Stopping the animation early means SelfEvent is not invoked for that press.
		RequestStopCoroutine();
	}

	private void OnDisable()
	{
		RequestStopCoroutine();
	}

	private void RequestStopCoroutine()
	{
		if ( m_coroutine != null )
		{
			StopCoroutine( m_coroutine );
			m_coroutine = null;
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
		if ( m_coroutine != null )
		{
			return;
		}

		//自身の取得
		var self_image = gameObject.GetComponent<Image>();

		//座標リセット

		self_image.rectTransform.anchoredPosition = start_position;


		//クリック音
		PlaySE();

		m_coroutine = StartCoroutine( AnimationProc( self_image ) );
	}

	//================================================= コルーチン内処理

	private IEnumerator AnimationProc( Image _image )
	{
		bool run_small = true;
		bool run_reverse = true;
		float proc_time  = AnimData.DownTime;
		float end_time   = Time.time + proc_time;
		Vector2 temp_pos  = start_position;

		while ( run_small || run_reverse )
		{
			float rate;

			if ( run_small )
			{
				rate = Mathf.Clamp01( ( end_time - Time.time ) / proc_time );
				// When the down phase ends, rate becomes 0 and, once inverted, leaves the image
				// fully down; the up phase then starts in that same frame.
				if ( rate <= 0.0f )
				{
					run_small = false;
					proc_time = AnimData.UpTime;
					end_time  = Time.time + proc_time;
				}
				//rate反転
				rate = 1.0f - rate;
				//S→L
				temp_pos = start_position;
				temp_pos.y -= ( AnimData.DownDistance * rate );
				_image.rectTransform.anchoredPosition = temp_pos;
			}

			if ( !run_small && run_reverse )
			{
				// The up phase uses remaining time directly, so the offset starts at the full
				// DownDistance and shrinks to 0.
				rate = Mathf.Clamp01( ((end_time - Time.time)) / proc_time );
				if ( rate <= 0.0f )
				{
					run_reverse = false;
				}

				temp_pos = start_position;
				temp_pos.y -= ( AnimData.DownDistance * rate );
				_image.rectTransform.anchoredPosition = temp_pos;
			}

			yield return null;
		}

		_image.rectTransform.anchoredPosition = start_position;

		//ボタン処理
		SelfEvent();

		// The handle is cleared only one frame after the action, so a press in that frame is still
		// ignored.
		yield return null;

		m_coroutine = null;
    }
}
