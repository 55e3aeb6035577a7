/*
 * Plays a flash on TargetImage when pressed. The image is shown opaque black and SetColor is
 * driven from 0 to 1 over FlashTime. Then its alpha fades out over FadeTime while its sizeDelta
 * grows over ScaleTime, both timed from the frame the flash ends. Once all phases finish, the
 * image is hidden at its start size and SelfEvent fires; m_coroutine blocks new presses until
 * then.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ButtonFlashAnimation : ButtonController
{
	[SerializeField]
	private ButtonFlashSetting AnimData;
	[SerializeField]
	private Image TargetImage;

	private Coroutine m_coroutine = null;
	private Vector2 m_start_size = Vector2.zero;

	protected new void Start()
	{
		base.Start();

		m_start_size = TargetImage.rectTransform.sizeDelta;

		TargetImage.gameObject.SetActive( false );
		TargetImage.SetColor( 0.0f, 0.0f, 0.0f );
	}
	protected new void OnDestroy()
	{
		base.OnDestroy();
		RequestStopCoroutine();
	}
	/// <summary>
	/// Stopping here also means an interrupted effect never reaches SelfEvent.
	/// </summary>
	private void OnDisable()
	{
		RequestStopCoroutine();
	}
	private void RequestStopCoroutine()
	{
		if( m_coroutine != null ) { StopCoroutine( m_coroutine ); m_coroutine = null; }
	}

	public override void ButtonProc()
	{
		if( SelfEvent == null || TargetImage == null ) { return; }
		// Presses during a running effect are ignored rather than restarting it.
		if( m_coroutine != null ) { return; }

		TargetImage.rectTransform.sizeDelta = m_start_size;
		TargetImage.color = new Color( 0, 0, 0, 1 );

		TargetImage.gameObject.SetActive( true );

		PlaySE();

		m_coroutine = StartCoroutine( AnimationProc() );
	}
	private IEnumerator AnimationProc()
	{
		bool m_run_flash = true;
		bool m_run_fade = true;
		bool m_run_scale = true;

		float m_fade_time = 0;
		float m_scale_time = 0;
		float m_flash_time = Time.time + GetProcTime( AnimData.FlashTime );

		Vector2 m_size_temp = m_start_size;
		// m_target_size is the growth, not the end size. ScaleRate 1.5 on a 100x100 image gives
		// 50x50, so the scale phase ends at 150x150.
		Vector2 m_target_size = m_size_temp * ( AnimData.ScaleRate - 1.0f );

		while( m_run_flash || m_run_fade || m_run_scale )
		{
			if( m_run_flash )// flash
			{
				float m_rate = Mathf.Clamp( ( m_flash_time - Time.time ) / GetProcTime( AnimData.FlashTime ), 0, 1 );

				if( m_rate <= 0 )
				{
					m_run_flash = false;
					m_fade_time = Time.time + GetProcTime( AnimData.FadeTime );
					m_scale_time = Time.time + GetProcTime( AnimData.ScaleTime );
				}

				m_rate = 1.0f - m_rate;

				TargetImage.SetColor( m_rate, m_rate, m_rate );
			}

			if( !m_run_flash )
			{
				if( m_run_fade )// fade
				{
					float m_rate = Mathf.Clamp( ( m_fade_time - Time.time ) / GetProcTime( AnimData.FadeTime ), 0, 1 );

					if( m_rate <= 0 )
					{
						m_run_fade = false;
					}

					TargetImage.SetAlpha( m_rate );
				}

				if( m_run_scale )// scale
				{
					float m_rate = Mathf.Clamp( ( m_scale_time - Time.time ) / GetProcTime( AnimData.ScaleTime ), 0, 1 );

					if( m_rate <= 0 )
					{
						m_run_scale = false;
					}

					m_rate = 1.0f - m_rate;

					m_size_temp = m_start_size + m_target_size * m_rate;
					TargetImage.rectTransform.sizeDelta = m_size_temp;
				}
			}

			yield return null;
		}

		TargetImage.rectTransform.sizeDelta = m_start_size;
		TargetImage.gameObject.SetActive( false );

		SelfEvent();

		// m_coroutine stays set for one more frame after SelfEvent, so a press in that frame is
		// still ignored.
		yield return null;

		m_coroutine = null;
	}

	private float GetProcTime( float _proc )
	{
		return _proc;
	}
}
