/*
 * Grows this button's Image toward AnimData.ExtendScale on a press, and shrinks it back when a
 * grouped sibling is pressed. A press stops the running animation, fires the sibling pull
 * callback, plays the sound, starts the grow, and asks the nearest ancestor ButtonItemListControll
 * to move its highlight here. SelfEvent fires only after the grow completes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ButtonExtendHoldAnimation : ButtonController, IButtonGroup
{
	[SerializeField]
	private ButtonExtendHoldSetting AnimData;
	[SerializeField]
	private RectTransform MoveLeftGuide;
	[SerializeField]
	private RectTransform MoveDownGuide;

	/// <summary>
	/// Holds the one running grow or shrink coroutine. Every path that starts one stops this first,
	/// so two coroutines never write the scale at once.
	/// </summary>
	private Coroutine ProcCoroutine = null;
	private Action PullAnimationMethod = null;
	private Vector2 InitScale = Vector2.zero;
	private Vector2 InitPotision = Vector2.zero;
	private Vector2 XMovePosition = Vector2.zero;
	private Vector2 YMovePosition = Vector2.zero;
	private bool IsGetPosition = false;
	private ButtonItemListControll ListCtrl = null;

	public void SetPullAnimation( Action _method ) { PullAnimationMethod = _method; }
	public void RequestPullAnimation()
	{
		if( SelfEvent == null ) { return; }

		if( ProcCoroutine != null ) { StopCoroutine( ProcCoroutine ); ProcCoroutine = null; }
		ProcCoroutine = StartCoroutine( AnimationProcPull() );
	}
	public void AllInitialize()
	{
	}

	private void Awake()
	{
	}
	/// <summary>
	/// InitScale is the rest scale that both coroutines interpolate from. The parent walk needs
	/// some ancestor to carry a ButtonItemListControll, since the loop has no other exit.
	/// </summary>
	protected new void Start()
	{
		base.Start();

		Image m_image = gameObject.GetComponent<Image>();
		InitScale = m_image.rectTransform.localScale;

		Transform m_search = gameObject.transform.parent;
		ListCtrl = null;
		while( ListCtrl == null )
		{
			ListCtrl = m_search.gameObject.GetComponent<ButtonItemListControll>();
			m_search = m_search.parent;
		}
	}
	protected new void OnDestroy()
	{
		base.OnDestroy();
		if( ProcCoroutine != null ) { StopCoroutine( ProcCoroutine ); ProcCoroutine = null; }
		PullAnimationMethod = null;
	}

	/// <summary>
	/// Takes its snapshot only once. XMovePosition keeps the left guide's x with this button's y,
	/// and YMovePosition keeps the down guide's y with this button's x, giving purely horizontal
	/// and vertical targets. SetPosition calls this before moving, so the initial position is the
	/// pre-move one.
	/// </summary>
	private void CheckGetPosition()
	{
		if( IsGetPosition ) { return; }
		IsGetPosition = true;

		InitPotision = gameObject.transform.position;

		XMovePosition = MoveLeftGuide.position;
		XMovePosition.y = InitPotision.y;

		YMovePosition = MoveDownGuide.position;
		YMovePosition.x = InitPotision.x;
	}
	public Vector2 GetInitPosition()
	{
		CheckGetPosition();
		return InitPotision;
	}
	public Vector2 GetXMovePosition()
	{
		CheckGetPosition();
		return XMovePosition;
	}
	public Vector2 GetYMovePosition()
	{
		CheckGetPosition();
		return YMovePosition;
	}
	public void SetPosition( Vector3 _pos )
	{
		CheckGetPosition();
		gameObject.transform.position = _pos;
	}

	public override void ButtonProc()
	{
		if( SelfEvent == null ) { return; }

		if( ProcCoroutine != null ) { StopCoroutine( ProcCoroutine ); ProcCoroutine = null; }
		if( PullAnimationMethod != null ) { PullAnimationMethod(); }
		PlaySE();
		ProcCoroutine = StartCoroutine( AnimationProcPush() );

		ListCtrl.RequestMove( gameObject.GetComponent<Image>() );
	}
	/// <summary>
	/// Jumps straight to the extended scale with no sound and no SelfEvent, while still shrinking
	/// the siblings. _anim_cancel lets the list control snap its highlight as well.
	/// </summary>
	public void RequestStatePush( bool _anim_cancel = false )
	{
		if( SelfEvent == null ) { return; }

		if( ProcCoroutine != null ) { StopCoroutine( ProcCoroutine ); ProcCoroutine = null; }
		if( PullAnimationMethod != null ) { PullAnimationMethod(); }

		Image m_image = gameObject.GetComponent<Image>();
		m_image.rectTransform.localScale = AnimData.ExtendScale;

		ListCtrl.RequestMove( gameObject.GetComponent<Image>(), _anim_cancel );
	}

	private IEnumerator AnimationProcPush( bool _init = false )
	{
		Image m_image = gameObject.GetComponent<Image>();

		float m_end_time = Time.time + AnimData.ExtendTime;

		float m_sub_time = 0;
		{
			Vector2 m_target_scale = m_image.rectTransform.localScale;
			Vector2 m_sub_scale = AnimData.ExtendScale - InitScale;
			float m_real_sub_x = AnimData.ExtendScale.x - m_image.rectTransform.localScale.x;
			// Resumes from the current scale. With InitScale.x 1, ExtendScale.x 1.5 and a current
			// 1.25, m_rate is 1 - 0.25/0.5 = 0.5, so half of ExtendTime counts as already spent.
			// Equal scales give 1, and the loop ends at once.
			float m_rate = ( m_sub_scale == Vector2.zero ) ? 1f : Mathf.Clamp( 1.0f - ( m_real_sub_x / m_sub_scale.x ), 0, 1 );

			m_sub_time = m_rate * AnimData.ExtendTime;

			if( _init )
			{
				m_sub_time = AnimData.ExtendTime;
			}

			while( true )
			{
				m_rate = Mathf.Clamp( ( m_end_time - m_sub_time - Time.time ) / AnimData.ExtendTime, 0, 1 );

				if( m_rate == 0 ) { break; }

				m_rate = 1.0f - m_rate;

				m_target_scale = InitScale + m_sub_scale * m_rate;

				m_image.rectTransform.localScale = m_target_scale;

				yield return null;
			}
		}

		m_image.rectTransform.localScale = AnimData.ExtendScale;

		SelfEvent();
		ProcCoroutine = null;
	}
	private IEnumerator AnimationProcPull()
	{
		Image m_image = gameObject.GetComponent<Image>();

		float m_end_time = Time.time + AnimData.ReduceTime;

		float m_sub_time = 0;
		{
			Vector2 m_target_scale = m_image.rectTransform.localScale;
			Vector2 m_sub_scale = AnimData.ExtendScale - InitScale;
			float m_real_sub_x = m_image.rectTransform.localScale.x - InitScale.x;
			// Here m_real_sub_x is how far the scale has already grown. A fully extended 1.5 gives
			// rate 0 and the full ReduceTime, while a scale already at InitScale gives 1 and ends
			// at once.
			float m_rate = ( m_sub_scale == Vector2.zero ) ? 1f : Mathf.Clamp( 1.0f - ( m_real_sub_x / m_sub_scale.x ), 0, 1 );

			m_sub_time = m_rate * AnimData.ReduceTime;

			while( true )
			{
				m_rate = Mathf.Clamp( ( m_end_time - m_sub_time - Time.time ) / AnimData.ReduceTime, 0, 1 );

				if( m_rate == 0 ) { break; }

				// Unlike the grow loop, the remaining fraction is used directly, so the scale
				// falls from its current value to InitScale. No SelfEvent is fired.
				m_target_scale = InitScale + m_sub_scale * m_rate;

				m_image.rectTransform.localScale = m_target_scale;

				yield return null;
			}
		}

		m_image.rectTransform.localScale = InitScale;

		ProcCoroutine = null;
	}
}
