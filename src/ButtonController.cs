/*
 * Base for buttons whose action is supplied from outside. Start registers the button with
 * UIManager, and a caller passes the action through SetButtonEvent. ButtonProc then runs that
 * action and plays the configured sound effect. Subclasses override ButtonProc to animate first,
 * using SelfEvent as the readiness check.
 */
using System;
using UnityEngine;
//----------------------------------------------------------------

public class ButtonController : MonoBehaviour
{
	//ボタンコントローラー

	[SerializeField]
	public eButtonActionType    ActionType;                         /*アクションタイプ*/
	[SerializeField]
	public eButtonUniqueType UniqueType = eButtonUniqueType.None; /*ユニークボタンタイプ*/
	[SerializeField]
	public AudioName.eSeName    SeName      = AudioName.eSeName.None; /*SE番号*/
	[SerializeField]
	public int       GroupIndex  = 0;                              /*グループ用インデックス*/
	[SerializeField]
	public int       SelectIndex = 0;                              /*選択用インデックス*/
	[SerializeField]
	public bool      SeCancel    = false;                          /*SE再生しないか*/

	/// <summary>
	/// Null until SetButtonEvent is called and again after OnDestroy; ButtonProc does nothing while
	/// it is null.
	/// </summary>
	protected Action SelfEvent   = null;  /*呼び出し実行処理*/

	//--------------------------------------------------

	/// <summary>
	/// 初期化処理(継承先用)
	/// </summary>
	protected virtual void Start()
	{
		SingletonMonoBehaviour<UIManager>.Instance.EntryButtonEvent(this);
	}

	/// <summary>
	/// 自身が破棄される際の処理(継承先用)
	/// </summary>
	protected virtual void OnDestroy()
	{
		SelfEvent = null;
	}

	/// <summary>
	/// ボタンによる処理呼び出し用のインターフェイス処理
	/// </summary>
	/// <param name="_event">Event.</param>
	public void SetButtonEvent(Action _event)
	{
		SelfEvent = _event;
	}

	/// <summary>
	/// ボタン押下時の処理
	/// </summary>
	public virtual void ButtonProc()
	{
		//起動できるタイミングなのか確認
		if ( SelfEvent == null )
		{
			return;
		}

		//処理呼出
		SelfEvent();

		//SE再生
		PlaySE();
	}

	/// <summary>
	/// SE再生処理
	/// </summary>
	public void PlaySE()
	{
		// When SeCancel is set, every path that calls PlaySE stays silent.
		if ( SeCancel == true )
		{
			return;
		}
		// SeName is cast to int to look up the sound file name.
		SingletonMonoBehaviour<AudioManager>.Instance.SE_Play( AudioName.GetSeFileName( (int) SeName ) );
	}
}
