/*
 * Slides this RectTransform onto one of m_targetRects when the selection index changes.
 * RequestMove clamps or wraps the requested index and returns it. It starts a new AnimationProc
 * only if the index really changed, stopping any running one first so just one coroutine moves the
 * object. The coroutine interpolates linearly in world space over AnimData.MoveTime and applies
 * m_correctAnchor after each step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ImageSelectAnimation : MonoBehaviour {
	[SerializeField] private ImageSelectSetting AnimData;
	
	[SerializeField] private RectTransform[] m_targetRects;

	[SerializeField] private Vector2 m_correctAnchor = Vector2.zero;

	private int m_now_select_number;

	private Coroutine m_stop_coroutine;

	void Awake()
	{
		m_now_select_number = 0;
		m_stop_coroutine    = null;
	}
	void OnDestroy()
	{
		RequestStopCoroutine();
	}

	private void RequestStopCoroutine()
	{
		if( m_stop_coroutine != null )
		{
			StopCoroutine( m_stop_coroutine );
			m_stop_coroutine = null;
		}
	}

	public int RequestMoveNext( int _add, bool _over, int _set_max = -1 )
	{
		return RequestMove( m_now_select_number + _add, _over, _set_max );
	}

	public int RequestMovePrev( int _sub, bool _over )
	{
		return RequestMove( m_now_select_number - _sub, _over );
	}

	public int RequestMove( int _number, bool _over, int _set_max = -1 )
	{
		if( m_targetRects == null ) { return m_now_select_number; }

		int MaxCount = m_targetRects.Length;
		// _set_max replaces m_targetRects.Length as the size of the selectable range.
		if( _set_max != -1 )
		{
			MaxCount = _set_max;
		}

		int prev_number = m_now_select_number;
		m_now_select_number = _number;
		// Example with MaxCount 5: with _over, 6 wraps to (6 - 5) % 5 = 1 and -1 to |5 - 1| % 5 =
		// 4; without it they clamp to 4 and 0.
		if( MaxCount <= m_now_select_number )
		{
			if( _over )
			{
				m_now_select_number = (m_now_select_number - MaxCount) % MaxCount;
			}
			else
			{
				m_now_select_number = MaxCount - 1;
			}
		}
		else if( m_now_select_number < 0 )
		{
			if( _over )
			{
				m_now_select_number = Mathf.Abs( MaxCount + m_now_select_number ) % MaxCount;
			}
			else
			{
				m_now_select_number = 0;
			}
		}

		if( prev_number == m_now_select_number ) { return m_now_select_number; }

		RequestStopCoroutine();
		m_stop_coroutine = StartCoroutine( AnimationProc() );

		return m_now_select_number;
	}

	private IEnumerator AnimationProc()
	{
		RectTransform self_rect = (RectTransform)this.gameObject.transform;
		Vector3 start_pos = self_rect.position;
		Vector3 targt_pos = m_targetRects[m_now_select_number].position;
		Vector3 sub_pos   = targt_pos - start_pos;
		float end_time    = Time.time + AnimData.MoveTime;
		float rate        = 0;
		while( true )
		{
			// rate falls from 1 to 0 as MoveTime elapses, so 1 - rate is the fraction travelled.
			rate = Mathf.Clamp01( (end_time - Time.time) / AnimData.MoveTime );
			if( rate <= 0 ) { break; }

			self_rect.position = start_pos + sub_pos * (1.0f - rate);
			// The offset is added on top of a freshly set world position each frame, so it does
			// not accumulate.
			self_rect.anchoredPosition = new Vector2( self_rect.anchoredPosition.x + m_correctAnchor.x
													, self_rect.anchoredPosition.y + m_correctAnchor.y );
			yield return null;
		}

		self_rect.position = targt_pos;
		self_rect.anchoredPosition = new Vector2( self_rect.anchoredPosition.x + m_correctAnchor.x
												, self_rect.anchoredPosition.y + m_correctAnchor.y );
		m_stop_coroutine = null;
	}
}
