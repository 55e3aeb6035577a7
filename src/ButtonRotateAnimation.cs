/*
 * Grouped button that fires SelfEvent and plays the sound on every press. Unless it is already
 * active, it then shrinks its siblings, grows its Image toward ExtendRate over ExtendTime, and
 * spins RotateTargets about z, one turn per RotateFrontTime, without end. A sibling's press
 * replaces the spin with a shrink back to InitScale that also turns the targets and leaves them at
 * z 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ButtonRotateAnimation : ButtonController, IButtonGroup
{
	[SerializeField]
	private ButtonRotateSetting AnimData;
	[SerializeField]
	private bool IsInitPush = false;
	[SerializeField]
	private RectTransform[] RotateTargets;

	private Coroutine ProcCoroutine = null;
	private Coroutine ProcCoroutinePull = null;
	private Action PullAnimationMethod = null;
	private Vector2 InitScale = Vector2.zero;

	public void SetPullAnimation( Action _method ) { PullAnimationMethod = _method; }
	public void RequestPullAnimation()
	{
		if( SelfEvent == null ) { return; }

		// Acts only on the active button, the one whose grow-and-spin coroutine is running. A
		// shrink already in progress is left alone.
		if( ProcCoroutine == null ) { return; }

		if( ProcCoroutine != null ) { StopCoroutine( ProcCoroutine ); ProcCoroutine = null; }
		if( ProcCoroutinePull != null ) { return; }
		ProcCoroutinePull = StartCoroutine( AnimationProcPull() );
	}
	/// <summary>
	/// Stops both coroutines and snaps to rest scale and z 0 with no animation. A ButtonGroupEntry
	/// calls this on disable.
	/// </summary>
	public void AllInitialize()
	{
		if( ProcCoroutine != null ) { StopCoroutine( ProcCoroutine ); ProcCoroutine = null; }
		if( ProcCoroutinePull != null ) { StopCoroutine( ProcCoroutinePull ); ProcCoroutinePull = null; }

		{
			Image m_image = gameObject.GetComponent<Image>();
			m_image.rectTransform.localScale = InitScale;

			Vector3 m_angel = GetEulerAngles();
			m_angel.z = 0;
			SetEulerAngles( m_angel );
		}
	}
	protected new void Start()
	{
		base.Start();

		Image m_image = gameObject.GetComponent<Image>();
		InitScale = m_image.rectTransform.localScale;
	}
	protected new void OnDestroy()
	{
		base.OnDestroy();
		if( ProcCoroutine != null ) { StopCoroutine( ProcCoroutine ); ProcCoroutine = null; }
		if( ProcCoroutinePull != null ) { StopCoroutine( ProcCoroutinePull ); ProcCoroutinePull = null; }
		PullAnimationMethod = null;
	}

	public override void ButtonProc()
	{
		if( SelfEvent == null ) { return; }

		SelfEvent();

		PlaySE();

		if( ProcCoroutinePull != null ) { StopCoroutine( ProcCoroutinePull ); ProcCoroutinePull = null; }

		// A second press of the active button keeps its spin instead of restarting it; the event
		// and sound above have already fired.
		if( ProcCoroutine != null ) { return; }
		if( PullAnimationMethod != null ) { PullAnimationMethod(); }
		ProcCoroutine = StartCoroutine( AnimationProcPush() );
	}

	private IEnumerator AnimationProcPush( bool _isInit = false )
	{
		Image m_image = gameObject.GetComponent<Image>();

		float m_end_time = Time.time + AnimData.ExtendTime;

		float m_sub_time = 0;
		{
			Vector2 m_sub_scale = AnimData.ExtendRate - InitScale;
			Vector2 m_start_scale = m_image.rectTransform.localScale;
			float m_real_sub_scale = AnimData.ExtendRate.x - m_start_scale.x;

			// Resumes from the current scale. InitScale.x 1, ExtendRate.x 1.2 and a current 1.1
			// give 1 - 0.1/0.2 = 0.5, so half of ExtendTime is skipped.
			float m_rate = Mathf.Clamp( 1.0f - ( m_real_sub_scale / m_sub_scale.x ), 0, 1 );

			m_sub_time = m_rate * AnimData.ExtendTime;

			if( _isInit )
			{
				m_sub_time = AnimData.ExtendTime;
			}

			while( true )
			{
				m_rate = Mathf.Clamp( ( m_end_time - m_sub_time - Time.time ) / AnimData.ExtendTime, 0, 1 );

				if( m_rate == 0 ) { break; }

				m_rate = 1.0f - m_rate;

				m_image.rectTransform.localScale = ( InitScale + m_sub_scale * m_rate );

				yield return null;
			}
		}

		m_image.rectTransform.localScale = AnimData.ExtendRate;

		Vector3 m_angel = GetEulerAngles();
		// This loop never breaks, so the coroutine ends only through StopCoroutine. ProcCoroutine
		// staying set while it spins is what RequestPullAnimation checks.
		while( true )
		{
			m_end_time = Time.time + AnimData.RotateFrontTime;

			// The first turn resumes from the current angle, so z 90 counts as a quarter turn
			// already done. m_angel.z is then 0, so later turns start fresh.
			float m_rate = Mathf.Clamp( ( ( m_angel.z ) / 360 ), 0, 1 );

			m_sub_time = m_rate * AnimData.RotateFrontTime;

			while( true )
			{
				m_rate = Mathf.Clamp( ( m_end_time - m_sub_time - Time.time ) / AnimData.RotateFrontTime, 0, 1 );

				if( m_rate == 0 ) { break; }

				m_rate = 1.0f - m_rate;

				float m_angle_z = ( 360 ) * m_rate;

				m_angel.z = m_angle_z;
				SetEulerAngles( m_angel );

				yield return null;
			}

			m_angel.z = 0;
			SetEulerAngles( m_angel );
		}
	}
	private IEnumerator AnimationProcPull( bool _isInit = false )
	{
		Image m_image = gameObject.GetComponent<Image>();

		float m_end_time = Time.time + AnimData.ReduceTime;

		Vector2 m_sub_scale = AnimData.ExtendRate - InitScale;
		// Measured against ExtendRate.x alone. A scale at ExtendRate gives 0 and the full
		// ReduceTime.
		float m_rate = Mathf.Clamp( 1.0f - ( m_image.rectTransform.localScale.x / AnimData.ExtendRate.x ), 0, 1 );

		float m_sub_time = m_rate * AnimData.ReduceTime;
		{
			Vector3 m_angel = GetEulerAngles();
			float m_ini_z = m_angel.z;
			float m_target_z = 360 + m_angel.z;

			while( true )
			{
				m_rate = Mathf.Clamp( ( m_end_time - m_sub_time - Time.time ) / AnimData.ReduceTime, 0, 1 );

				if( m_rate == 0 ) { break; }

				// The scale uses the remaining fraction before it is inverted, so it shrinks. The
				// angle uses the inverted value, so it grows from m_ini_z.
				m_image.rectTransform.localScale = InitScale + m_sub_scale * m_rate;
				m_rate = 1.0f - m_rate;

				float m_angle_z = ( m_target_z ) * m_rate;

				m_angel.z = m_angle_z + m_ini_z;
				SetEulerAngles( m_angel );

				yield return null;
			}

			m_angel.z = 0;
			SetEulerAngles( m_angel );
		}

		m_image.rectTransform.localScale = InitScale;
	}

	private void SetEulerAngles( Vector3 _rotate )
	{
		if( RotateTargets == null ) { return; }

		foreach( RectTransform m_target in RotateTargets )
		{
			m_target.localEulerAngles = _rotate;
		}
	}
	/// <summary>
	/// Reads only the first non-null target; SetEulerAngles writes the same angles to all of them.
	/// </summary>
	private Vector3 GetEulerAngles()
	{
		if( RotateTargets == null ) { return Vector3.zero; }

		foreach( RectTransform m_target in RotateTargets )
		{
			if( m_target != null ) { return m_target.localEulerAngles; }
		}

		return Vector3.zero;
	}
}
