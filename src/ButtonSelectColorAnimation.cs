/*
 * Button that, when pressed, recolors a target Image and widens its own Image from its starting
 * width to a configured width, then fires SelfEvent; a pull does the reverse and fires nothing.
 * Push and pull share one coroutine slot, so starting either one stops the other. Each animation
 * resumes from the current width instead of restarting, which keeps the motion continuous when it
 * is interrupted. The action stored by SetPullAnimation runs before every push, whether animated
 * or instant, and RequestPullAnimation is the entry a group calls to retract this button.
 * InitWidth is recorded in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class ButtonSelectColorAnimation : ButtonController, IButtonGroup
{
    //=========================================================================
    // インスペクタ拡張用
    //=========================================================================
	[SerializeField]
    private ButtonSelectColorSetting	AnimData;			// 調整用データ
	[SerializeField]
	private	Image						ColorChangeTarget;	// 色変更対象
	/// <summary>
	/// When set in the inspector, Start shows the pressed state at once (ChangeColor and
	/// ExtendWidth) without animating and without firing SelfEvent.
	/// </summary>
	[SerializeField]
	private	bool						IsInitPush;			// 初期化後に押されたかどうか

    //=========================================================================
    // Variable
    //=========================================================================
	private	Coroutine	ProcCoroutine;		// コルーチン処理

    private float		InitWidth;			// 初期の横幅
	private Action		PullAnimationMethod;// Pullをかけた時のアニメーション追加関数

    //=========================================================================
    // Method
    //=========================================================================
    /// <summary>
    /// IButtonGroupにてグループ管理されるメソッド。
    /// 戻るボタンが押されたなどでボタンを戻す必要が起きたら使用
    /// </summary>
    public void SetPullAnimation( Action _method ){
        PullAnimationMethod = _method;
    }


    /// <summary>
    /// IButtonGroupにてグループ管理されるメソッド。
    /// 戻るボタンが押されたなどでボタンを戻す必要が起きたら使用
    /// </summary>
    public void RequestPullAnimation(){
		// Without a SelfEvent the button runs no animation at all, and that includes the pull.
		if( SelfEvent == null ){
			return;
		}

		// Stopping a running push here also means that push never reaches its SelfEvent call.
		if( ProcCoroutine != null ){
			StopCoroutine( ProcCoroutine );
			ProcCoroutine = null;
		}

		ProcCoroutine = StartCoroutine( AnimationProcPull() );
    }


    /// <summary>
    /// IButtonGroupにてグループ管理されたときに呼ばれる初期化処理。
    /// すべてのボタンのSetPullAnimationを行った後にまとめて呼ばれる。
    /// </summary>
    public void AllInitialize(){
    }


	/// <summary>
	/// リセット関数
	/// 移動の順番設定
	/// </summary>
	protected void Start()
    {
		base.Start();

		//-----------------------------------
		// 初期値を生成
		//-----------------------------------
        var _cacheImage = this.gameObject.GetComponent<Image>();
        // InitWidth is the collapsed width that both coroutines return to and measure progress
        // from. It is read only once, here.
        InitWidth = _cacheImage.rectTransform.sizeDelta.x;

        // The width is written into this button's own copy, so the shared settings asset and the
        // other buttons using it keep their ExtendWidth.
        if( AnimData.ExtendCancel == true ){
            // 伸ばす処理が不要なら伸ばす幅を合わせる
            AnimData = Instantiate( AnimData );
            // With ExtendWidth equal to InitWidth, the span used by both coroutines is zero, so
            // presses and pulls only swap colors and finish on their first frame.
            AnimData.ExtendWidth = InitWidth;
        }

		if( IsInitPush == true ){
			// 初期化後に押されていたら最大まで広げる
			ColorChangeTarget.color = AnimData.ChangeColor;

            var _cacheSizeDelta = _cacheImage.rectTransform.sizeDelta;
            _cacheSizeDelta.x = AnimData.ExtendWidth;
			_cacheImage.rectTransform.sizeDelta = _cacheSizeDelta;
		}
    }


    /// <summary>
    /// デストラクタ
    /// </summary>
    protected void OnDestroy()
    {
		base.OnDestroy();

		// コルーチン関連の破棄
		if( ProcCoroutine != null ){
			StopCoroutine( ProcCoroutine );
			ProcCoroutine = null;
		}

		PullAnimationMethod = null;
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

		if( ProcCoroutine != null ){
			StopCoroutine( ProcCoroutine );
			ProcCoroutine = null;
		}

		if( PullAnimationMethod != null ){
			// グループ管理されているアニメーションを戻す
			PullAnimationMethod();
		}

        PlaySE();

        // StartCoroutine runs the push up to its first yield straight away. When the width span is
        // zero, the push completes inside this call and SelfEvent fires before ButtonProc returns.
        ProcCoroutine = StartCoroutine( AnimationProcPush( _init:false ) );
    }


	/// <summary>
	/// ボタン処理変わり
	/// 代わりに呼びだして押されたことにする
	/// </summary>
	public void RequestStatePush(){
		if( SelfEvent == null ){
			return;
		}

		if( ProcCoroutine != null ){
			StopCoroutine( ProcCoroutine );
			ProcCoroutine = null;
		}

		if( PullAnimationMethod != null ){
			// グループ管理されているアニメーションを戻す
			PullAnimationMethod();
		}

        //-----------------------------------
        // 即埋め込み実行・・・
        //-----------------------------------
        var _cacheImage = this.gameObject.GetComponent<Image>();
        // The pressed state is set directly: no coroutine, no sound and no SelfEvent call, so a
        // press requested this way changes only the color and the width.
        ColorChangeTarget.color = AnimData.ChangeColor;

        var _cacheSizeDelta = _cacheImage.rectTransform.sizeDelta;
        _cacheSizeDelta.x = AnimData.ExtendWidth;
        _cacheImage.rectTransform.sizeDelta = _cacheSizeDelta;
    }


	//---------------------------------------
	// コルーチン
	//---------------------------------------
    /// <summary>
    /// キーを押した時の処理
    /// </summary>
    private IEnumerator AnimationProcPush( bool _init = false )
    {
		var m_image = this.gameObject.GetComponent<Image>();
		// The color switches at once; only the width is animated.
		ColorChangeTarget.color = AnimData.ChangeColor;

        float m_end_time = Time.time + AnimData.ShowTime;
        float m_sub_time = 0;

        var m_size = m_image.rectTransform.sizeDelta;
        float m_start_width = m_size.x;

        float m_sub_width = AnimData.ExtendWidth - InitWidth;

        // 右に移動した数を計算する
        float m_real_sub = AnimData.ExtendWidth - m_start_width;

        {
            float m_rate;
            // A zero span (ExtendCancel) counts as fully covered, which also avoids dividing by
            // zero; the loop then exits on its first check.
            if( m_sub_width == 0 ){
                m_rate = 1.0f;
            }
            else {
                // The fraction of the span already covered is turned into time already spent.
                // Example: InitWidth 600, ExtendWidth 1086 (span 486), current width 843, ShowTime
                // 0.2. The remaining 243 gives a rate of 0.5 and m_sub_time 0.1, so the first
                // frame draws 843 and the move ends 0.1 s later.
                m_rate = Mathf.Clamp01( 1.0f - m_real_sub / m_sub_width );
            }
            m_sub_time = m_rate * AnimData.ShowTime;

            // 最初に移動処理を行うときは最大の時間移動する
            if( _init == true ){
                // With _init true, the elapsed time is the whole of ShowTime, so the loop exits at
                // once and the width snaps to ExtendWidth.
                m_sub_time = AnimData.ShowTime;
            }


            while( true ){
                // This is the remaining fraction of the move. It reaches 0 once Time.time passes
                // m_end_time minus m_sub_time, so only the unspent part of ShowTime is played.
                m_rate = Mathf.Clamp01( ( m_end_time - m_sub_time - Time.time ) / AnimData.ShowTime );
                if( m_rate == 0.0f ){
                    break;
                }

                // アニメーション処理
                m_rate = 1.0f - m_rate;
                // Width is measured from InitWidth over the full span, not from the start width;
                // this is why the elapsed time was shifted above.
                m_size.x = InitWidth + m_sub_width * m_rate;
                m_image.rectTransform.sizeDelta = m_size;

                yield return null;
            }
        }

        m_size.x = AnimData.ExtendWidth;
        m_image.rectTransform.sizeDelta = m_size;

		// Fires only when the push completes; a push stopped by another press or by a pull never
		// gets here.
		SelfEvent();
	}


	/// <summary>
	/// キーを離した時の処理
	/// キーが押された後に離された場合にはこちらを処理する。
	/// </summary>
	private IEnumerator AnimationProcPull()
	{
		var m_image = this.gameObject.GetComponent<Image>();
		// The color switches at once, while the width shrinks over HideTime.
		ColorChangeTarget.color = AnimData.DefaultColor;

        float m_end_time = Time.time + AnimData.HideTime;
        float m_sub_time = 0;

        var m_size = m_image.rectTransform.sizeDelta;
        float m_start_width = m_size.x;

        float m_sub_width = AnimData.ExtendWidth - InitWidth;

        // 右に移動した数を計算する
        float m_real_sub = m_start_width - InitWidth;

        {
            float m_rate;
            if( m_sub_width == 0 ){
                m_rate = 1.0f;
            }
            else {
                // This is the push's timing in mirror form: m_real_sub is the width still to
                // retract, so a half-extended button retracts in half of HideTime.
                m_rate = Mathf.Clamp01( 1.0f - m_real_sub / m_sub_width );
            }
            m_sub_time = m_rate * AnimData.HideTime;

            while( true ){
                m_rate = Mathf.Clamp01( ( m_end_time - m_sub_time - Time.time ) / AnimData.HideTime );
                if( m_rate == 0.0f ){
                    break;
                }

                // アニメーション処理
                m_size.x = InitWidth + m_sub_width * m_rate;
                m_image.rectTransform.sizeDelta = m_size;
                yield return null;
            }
        }

        // Snaps to InitWidth after the last frame; unlike the push, no event is raised.
        m_size.x = InitWidth;
        m_image.rectTransform.sizeDelta = m_size;
    }
}
