/*
 * Tab button that, when pressed, brings itself to the top of the sibling order and slides its
 * Image up by ShowDistance from the position captured at Start, then calls SelfEvent; a pull
 * slides it back down. Push and pull have separate coroutine slots. A press is ignored while a
 * push is running and stops any pull, while a pull request is ignored while a pull is running.
 * Both moves resume from the current height, so an interrupted move continues instead of
 * restarting. SetPullAnimation stores the group's action, which each press runs first, and
 * SetTimeCancel makes either move finish instantly.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class ButtonTabAnimation : ButtonController, IButtonGroup
{
	//=========================================================================
	// インスペクタ拡張用
	//=========================================================================
	[SerializeField]
	private ButtonTabSetting		AnimData;			// 個別アニメーションデータ
	[SerializeField]
	private bool					IsInitPush;			// 初期化後に押されているかどうか

	//=========================================================================
	// Variable
	//=========================================================================
	private Coroutine				m_push_coroutine;
	private Coroutine				m_pull_coroutine;

	private Action					m_pull_anim_func;

    private bool					m_time_cancel;

	/// <summary>
	/// These are the resting and raised anchored positions. Both are fixed in Start, so the raised
	/// one is ShowDistance above the resting one.
	/// </summary>
	private Vector2					m_start_position = Vector2.zero;
	private Vector2					m_target_position = Vector2.zero;		// ボタンが押された時の目的地


	//=========================================================================
	// Method
	//=========================================================================
    /// <summary>
    /// IButtonGroupにてグループ管理されるメソッド。
    /// 戻るボタンが押されたなどでボタンを戻す必要が起きたら使用
    /// </summary>
    public void SetPullAnimation( Action _method ){
        m_pull_anim_func = _method;
    }


    /// <summary>
    /// IButtonGroupにてグループ管理されるメソッド。
    /// 戻るボタンが押されたなどでボタンを戻す必要が起きたら使用
    /// </summary>
    public void RequestPullAnimation(){
		if( SelfEvent == null ){
			return;
		}

		// A running push is not stopped here; see the check inside AnimationProcPush.
		if( m_pull_coroutine != null ){
			return;
		}

		// 戻る演出を行う
		m_pull_coroutine = StartCoroutine( AnimationProcPull() );
    }


	/// <summary>
	/// IButtonGroupにてグループ管理されたときに呼ばれる初期化処理。
	/// すべてのボタンのSetPullAnimationを行った後にまとめて呼ばれる。
	/// </summary>
	public void AllInitialize()
    {
    }


	/// <summary>
	/// リセット関数
	/// タブ専用
	/// </summary>
	protected void Start()
	{
		base.Start();

		var m_image = base.gameObject.GetComponent<Image>();
		{
			//-----------------------------------
			// 位置の設定
			//-----------------------------------

			// 基礎となるPos情報
			m_start_position = m_image.rectTransform.anchoredPosition;

			// 目標の移動地
			m_target_position = m_start_position;
			m_target_position.y += AnimData.ShowDistance;		// 移動後の位置

			// 初期化後に押されていたらアニメーション距離だけ移動しておく
			if( IsInitPush == true ){
				// The tab starts in the raised state without animating and without calling
				// SelfEvent, and SetAlign puts it above the other tabs.
				var temp_position = m_start_position;
				temp_position.y += AnimData.ShowDistance;
				m_image.rectTransform.anchoredPosition = temp_position;

				// 配置設定
				SetAlign();
			}
		}
	}


    /// <summary>
    /// デストラクタ
    /// </summary>
    protected void OnDestroy()
    {
		base.OnDestroy();

        // RequestStopCoroutine()関数はOnDisable()関数内で呼び出される。
        RequestStopPushCoroutine();
		RequestStopPullCoroutine();

		m_pull_anim_func = null;
	}


    //---------------------------------------
    // 停止処理
    //---------------------------------------
    /// <summary>
    ///	オブジェクトが押されながら非アクティブになった場合に処理を止める
    /// </summary>
    private void OnDisable()
    {
        RequestStopPushCoroutine();
		RequestStopPullCoroutine();
    }


    //---------------------------------------
    // 停止処理
    //---------------------------------------
    /// <summary>
    ///	コルーチンが走っていれば止める
    /// </summary>
    private void RequestStopPushCoroutine()
    {
        if( m_push_coroutine != null ){
            StopCoroutine( m_push_coroutine );
            m_push_coroutine = null;
        }
    }


    //---------------------------------------
    // 停止処理
    //---------------------------------------
    /// <summary>
    ///	コルーチンが走っていれば止める
    /// </summary>
    private void RequestStopPullCoroutine()
    {
        if( m_pull_coroutine != null ){
            StopCoroutine( m_pull_coroutine );
            m_pull_coroutine = null;
        }
    }


    // ----------------------------------------------
    /// <summary>
    /// ボタン処理
    /// </summary>
    public override void ButtonProc(){
		if( SelfEvent == null ){
			return;
		}
		// A second press is ignored during a push, and also during the frame after that push's
		// SelfEvent.
		if( m_push_coroutine != null ){
			return;
		}

		if( m_pull_anim_func != null ){
			// グループ管理されているアニメーションを戻す
			m_pull_anim_func();
		}

        PlaySE();

		// The pull is stopped after the group action runs. So if that action started a pull on
		// this button, the pull is cancelled before the push begins.
		RequestStopPullCoroutine();
		m_push_coroutine = StartCoroutine( AnimationProcPush() );
    }


    // ----------------------------------------------
    /// <summary>
    /// ボタン処理、SEを再生しない処理
    /// </summary>
    public void ButtonProcPlaySECancel()
    {
		// Same checks and order as ButtonProc, only without PlaySE.
		if( SelfEvent == null ){
			return;
		}
		if( m_push_coroutine != null ){
			return;
		}

		if( m_pull_anim_func != null ){
			// グループ管理されているアニメーションを戻す
			m_pull_anim_func();
		}

		RequestStopPullCoroutine();
		m_push_coroutine = StartCoroutine( AnimationProcPush() );
    }


	//---------------------------------------
	// コルーチン処理
	//---------------------------------------
	/// <summary>
	/// キーを押した時の処理
	/// </summary>
	private IEnumerator AnimationProcPush()
	{
		// Reordering happens before the first move, so the tab is drawn above its siblings for the
		// whole slide.
		var img = this.gameObject.GetComponent<Image>();
	
		// ボタンの配置設定
		SetAlign();

		// 移動処理
		float proc_time = AnimData.ShowTime;
		float end_time = Time.time + proc_time;
		float sub_time = 0.0f;
		{
			// Example with ShowDistance 33.3, ShowTime 0.2 and the tab 11.1 below the target:
			// sub_y 11.1 gives a rate of about 0.67 and sub_time about 0.13. The slide therefore
			// resumes two thirds of the way up and takes the last 0.07 s.
			var start_pos = img.rectTransform.anchoredPosition;

			// 上に移動した数を計算する
			float sub_y = m_target_position.y - start_pos.y;

			// 係数計算
			float rate = Mathf.Clamp01( 1.0f - sub_y / AnimData.ShowDistance );

			// 移動にかかった時間を計算
			sub_time = rate * proc_time;

			// 時間キャンセル
			if( m_time_cancel == true ){
				// An end_time of 0 puts the numerator far below zero, so the first rate is 0 and
				// the loop exits before drawing a frame.
				end_time = 0.0f;
			}
			while( true ){
				// A running pull is stopped before a push starts; a pull requested during a push
				// takes the transform over, so only one coroutine moves it at a time.
				rate = Mathf.Clamp01( ( end_time - sub_time - Time.time ) / proc_time );
				if( rate == 0.0f || m_pull_coroutine != null ){
					break;
				}

				// アニメーション処理
				rate = 1.0f - rate;
				var temp_pos = m_start_position;
				temp_pos.y += AnimData.ShowDistance * rate;
				img.rectTransform.anchoredPosition = temp_pos;

				yield return null;
			}

			// 指定した場所へ移動しておく
			if( m_pull_coroutine == null ){
				// Snaps to the raised position only when no pull has taken over; otherwise the
				// pull controls the position from here.
				var temp_pos = m_start_position;
				temp_pos.y += AnimData.ShowDistance;
				img.rectTransform.anchoredPosition = temp_pos;
			}
		}


		// 呼びだされたメソッドを呼ぶ
		SelfEvent();

		//ボタンの連打をガードする
		yield return null;

		// The slot stays set for one frame after SelfEvent, and that is what makes ButtonProc drop
		// repeated presses. SelfEvent is reached whether the loop ended on time or because a pull
		// started.
		m_push_coroutine = null;
	}


	/// <summary>
	/// キーを離した時の処理
	/// キーが押された後に離された場合にはこちらを処理する。
	/// </summary>
	private IEnumerator AnimationProcPull()
	{
		var img = this.gameObject.GetComponent<Image>();

		// 移動処理
		float proc_time = AnimData.HideTime;
		float end_time = Time.time + proc_time;
		float sub_time = 0.0f;
		{
			// sub_y is how far the tab is still raised, measured against ShowDistance even though
			// the timing uses HideTime. A tab halfway up therefore takes half of HideTime to come
			// down.
			var start_pos = img.rectTransform.anchoredPosition;

			// 上に移動した数を計算する
			float sub_y = start_pos.y - m_start_position.y;

			// 係数計算
			float rate = Mathf.Clamp01( 1.0f - sub_y / AnimData.ShowDistance );

			// 移動にかかった時間を計算
			sub_time = rate * proc_time;

			// 時間キャンセル
			if( m_time_cancel == true ){
				end_time = 0.0f;
			}
			while( true ){
				rate = Mathf.Clamp01( ( end_time - sub_time - Time.time ) / proc_time );
				if( rate <= 0.0f ){
					break;
				}

				// アニメーション処理
				var temp_pos = m_start_position;
				temp_pos.y += AnimData.ShowDistance * rate;
				img.rectTransform.anchoredPosition = temp_pos;
				yield return null;
			}
		}


		// 初期値に戻しておく
		img.rectTransform.anchoredPosition = m_start_position;

		//ボタンの連打をガードする
		yield return null;

		// Cleared one frame after the tab reaches rest, so RequestPullAnimation ignores pulls
		// until then.
		m_pull_coroutine = null;
	}


	/// <summary>
	/// キーを押した時に移動する時間が0にする
	/// </summary>
	public void SetTimeCancel( bool _active ){
		// While this is true, every push and pull started afterwards completes in the frame it
		// starts; for a push, that includes its SelfEvent call.
		m_time_cancel = _active;
	}


	/// <summary>
	/// 配置設定
	/// </summary>
	private void SetAlign()
	{
		// 配置の順番を変える
		var _siblings = gameObject.transform.parent.gameObject.GetComponentsInChildren<ButtonTabAnimation>();
		// The search covers the parent and all of its active descendants, so this tab is in the
		// list too.
		if( _siblings != null ){
			int siblings_num = _siblings.Length;
			// Reordering runs only when there are three or more tabs; with fewer, only the
			// SetAsLastSibling below applies.
			if( siblings_num > 2 ){
				for( int i = 0 ; i < siblings_num ; i ++ ){
					// Each match is moved to the front, which pushes earlier matches back. Tabs
					// with UniqueType 3100, 3101 and 3102 end up ordered 3102, 3101, 3100, and
					// tabs with no matching value keep their relative order.
					int set_num = 3100 + i;
					for( int j = 0 ; j < siblings_num ; j ++ ){
						if( (int)_siblings[ j ].UniqueType == set_num ){
							// SetAsFirstSibling()で順番を入れ替える
							_siblings[ j ].gameObject.transform.SetAsFirstSibling();
							break;
						}
					}
				}
			}
		}

		// アニメーション可能のボタンで基礎設定を行う
		var _setAlign = base.gameObject;
		// In a UI canvas a later sibling is drawn over earlier ones, so the pressed tab ends up
		// above all the reordered tabs.
		_setAlign.transform.SetAsLastSibling();			// 先頭に移動させる
	}
}
