/*
 * Press feedback that shrinks the button's Image from its starting scale to MinScale over
 * SmallTime, grows it back over ReverseTime, and only then calls SelfEvent. A press is ignored
 * while the coroutine is running. The coroutine slot is cleared one frame after SelfEvent, so
 * rapid taps within that window are dropped. Disabling or destroying the object stops the
 * coroutine and frees the slot for the next press.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ButtonSmallAnimation : ButtonController
{
	//=========================================================================
	// インスペクタ拡張用
	//=========================================================================
	[SerializeField]
	private ButtonSmallSetting		AnimData;		// 汎用演出ファイル

	//=========================================================================
	// Variable
	//=========================================================================
	private Vector2					m_start_scale = Vector2.zero;

	private Coroutine m_coroutine;


	//=========================================================================
	// Method
	//=========================================================================
	/// <summary>
	/// リセット関数
	/// 移動の順番設定
	/// </summary>
	protected void Start()
	{
		base.Start();
		// The scale read at Start is the resting scale that every press restores and shrinks from;
		// it is read only once.
		m_start_scale = this.gameObject.GetComponent<Image>().rectTransform.localScale;
	}


    /// <summary>
    /// デストラクタ
    /// </summary>
    protected void OnDestroy()
    {
		base.OnDestroy();

        // RequestStopCoroutine()関数はOnDisable()関数内で呼び出される。
        RequestStopCoroutine();
	}


    //---------------------------------------
    // 停止処理
    //---------------------------------------
    /// <summary>
    ///	オブジェクトが押されながら非アクティブになった場合に処理を止める
    /// </summary>
    private void OnDisable()
    {
        RequestStopCoroutine();
    }


    //---------------------------------------
    // 停止処理
    //---------------------------------------
    /// <summary>
    ///	コルーチンが走っていれば止める
    /// </summary>
    private void RequestStopCoroutine()
    {
        if( m_coroutine != null ){
            StopCoroutine( m_coroutine );
            m_coroutine = null;
        }
    }


    //---------------------------------------
    // ボタン処理
    //---------------------------------------
    /// <summary>
    /// ボタン処理
    /// </summary>
    public override void ButtonProc(){
		if( SelfEvent == null ){
			return;
		}
		if( m_coroutine != null ){
			return;
		}

        Image m_image = this.gameObject.GetComponent<Image>();
		// The resting scale is restored first, in case OnDisable stopped an earlier run partway
		// through a shrink.
		m_image.rectTransform.localScale = m_start_scale;

        PlaySE();

        m_coroutine = StartCoroutine( AnimationProc( m_image ) );
    }
    //---------------------------------------
    // コルーチン関連
    //---------------------------------------
    /// <summary>
    /// 処理
    /// </summary>
    private IEnumerator AnimationProc( Image _img )
    {
		bool run_small = true;
		bool run_reverse = true;

		float proc_time = AnimData.SmallTime;
		float end_time = Time.time + proc_time;

		// Total shrink per axis. Example: a start scale of (1,1) and MinScale (0.8,0.8) give
		// (0.2,0.2), so halfway through SmallTime the scale is (0.9,0.9).
		var sub_scale = m_start_scale - AnimData.MinScale;
		while( run_small || run_reverse ){
			// 縮小処理
			if( run_small == true ){
				float rate = Mathf.Clamp01( ( end_time - Time.time ) / proc_time );
				// On the frame the shrink ends, the reverse timer starts and the reverse branch
				// below also runs in that same frame. Both branches draw MinScale, because the
				// reverse rate is still 1.
				if( rate <= 0.0f ){
					run_small = false;

					proc_time = AnimData.ReverseTime;
					end_time = Time.time + proc_time;
				}

				// 処理
				rate = 1.0f - rate;
				_img.rectTransform.localScale = m_start_scale - ( sub_scale * rate );
			}

			// 戻し処理
			if( run_small == false && run_reverse == true ){
				// The reverse rate runs from 1 down to 0, so the scale goes from MinScale back to
				// the starting scale.
				float rate = Mathf.Clamp01( ( end_time - Time.time ) / proc_time );
				if( rate <= 0.0f ){
					run_reverse = false;
				}

				// 処理
				_img.rectTransform.localScale = m_start_scale - ( sub_scale * rate );
			}


            yield return null;
        }

		// 演出が終わった時に入力が終了できるように値を戻しておく
		_img.rectTransform.localScale = m_start_scale;

        // 処理を起こさせる
		SelfEvent();

        //ボタンの連打をガードする
        yield return null;

		// Until this line, m_coroutine stays set, and presses hit the check in ButtonProc and are
		// ignored.
		m_coroutine = null;
	}
}
