/*
 * Moves a highlight, TrakingTarget, onto the selected child button and keeps it there. RequestMove
 * eases it toward an Image plus CorrectPosition over MoveTime, and ResetData snaps it to the
 * topmost active child. LateUpdate then shifts it by however far this object has moved, so it
 * follows scrolling. Separately, ChildAnimationTarget swings between its start and start plus
 * ChildAnimationVector.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ButtonItemListControll : MonoBehaviour
{
	[SerializeField]
	private ImageSelectSetting AnimData;
	[SerializeField]
	public RectTransform TrakingTarget;
	[SerializeField]
	public bool TrakingCancel;
	[SerializeField]
	public RectTransform ChildAnimationTarget;

	private Coroutine ProcCoroutine = null;

	private Vector2 PrevPosition = Vector2.zero;
	private bool IsTraking = false;

	/// <summary>
	/// End time of the current swing leg. The initial -1 makes the first frame see a finished leg
	/// and start a new one.
	/// </summary>
	private float ChildAnimationTime = -1;
	private bool ChildAnimationCancel = false;
	/// <summary>
	/// True while a leg moves outward toward start plus ChildAnimationVector, and false while it
	/// returns.
	/// </summary>
	private bool ChildAnimationSign = true;
	private Vector2 ChildAnimationVector = Vector2.zero;
	private Vector2 ChildTargetInitPosition = Vector2.zero;

	public ImageSelectSetting GetAnimData() { return AnimData; }

	private void Start()
	{
		if( ChildAnimationTarget != null )
		{
			ChildTargetInitPosition = ChildAnimationTarget.anchoredPosition;
		}
	}
	private void OnDestroy()
	{
		RequestStopCoroutine();
	}
	public void RequestStopCoroutine()
	{
		if( ProcCoroutine != null ) { StopCoroutine( ProcCoroutine ); ProcCoroutine = null; }
	}
	/// <summary>
	/// Candidates are the direct children that are active themselves. The highest
	/// anchoredPosition.y wins, but m_top starts at 0, so only a positive y can win. For example, y
	/// values -10, 20 and 5 pick index 1, and all non-positive values leave index 0.
	/// </summary>
	public void ResetData()
	{
		List<RectTransform> m_list = new List<RectTransform>();

		foreach( Transform m_child in gameObject.transform )
		{
			if( !m_child.gameObject.activeSelf ) { continue; }
			m_list.Add( m_child.gameObject.GetComponent<RectTransform>() );
		}

		int m_count = m_list.Count;
		if( m_count == 0 )
		{
			if( TrakingTarget != null ) { TrakingTarget.gameObject.SetActive( false ); }
			return;
		}
		else
		{
			if( TrakingTarget != null ) { TrakingTarget.gameObject.SetActive( true ); }
		}

		int m_push_object = 0;
		float m_top = 0;
		for( int a = 0; a < m_count; a++ )
		{
			if( m_top < m_list[a].anchoredPosition.y )
			{
				m_top = m_list[a].anchoredPosition.y;
				m_push_object = a;
			}
		}

		PrevPosition = gameObject.GetComponent<RectTransform>().anchoredPosition;
		TrakingTarget.position = m_list[m_push_object].position;
		TrakingTarget.anchoredPosition += AnimData.CorrectPosition;

		RequestStopCoroutine();

		IsTraking = true;
	}
	/// <summary>
	/// Same snap, but the candidates are every Button found by GetComponentsInChildren that is
	/// active in the hierarchy, nested ones included.
	/// </summary>
	public void ResetData_2()
	{
		List<RectTransform> m_list = new List<RectTransform>();

		Button[] m_objects = this.gameObject.GetComponentsInChildren<Button>();
		foreach( Button m_child in m_objects )
		{
			if( !m_child.gameObject.activeInHierarchy ) { continue; }
			m_list.Add( m_child.transform as RectTransform );
		}

		int m_count = m_list.Count;
		if( m_count == 0 )
		{
			if( TrakingTarget != null ) { TrakingTarget.gameObject.SetActive( false ); }
			return;
		}
		else
		{
			if( TrakingTarget != null ) { TrakingTarget.gameObject.SetActive( true ); }
		}

		int m_push_object = 0;
		float m_top = 0;
		for( int a = 0; a < m_count; a++ )
		{
			if( m_top < m_list[a].anchoredPosition.y )
			{
				m_top = m_list[a].anchoredPosition.y;
				m_push_object = a;
			}
		}

		PrevPosition = gameObject.GetComponent<RectTransform>().anchoredPosition;
		TrakingTarget.position = m_list[m_push_object].position;
		TrakingTarget.anchoredPosition += AnimData.CorrectPosition;

		RequestStopCoroutine();

		IsTraking = true;
	}

	private void LateUpdate()
	{
		ChildAnimationProc();

		if( TrakingCancel ) { return; }

		if( IsTraking )
		{
			// For example, if this object moved from (0,100) to (0,140) since the last frame, the
			// highlight shifts by (0,40).
			TrakingTarget.anchoredPosition
				+= gameObject.GetComponent<RectTransform>().anchoredPosition
				 - PrevPosition;

			PrevPosition = gameObject.GetComponent<RectTransform>().anchoredPosition;
		}
	}
	public void RequestChildAnimationCancel( bool _cancel )
	{
		bool m_prev = ChildAnimationCancel;
		ChildAnimationCancel = _cancel;

		// Runs only on the switch into cancelled. It finds how far along the dominant axis of
		// ChildAnimationVector the target sits, then sets ChildAnimationTime so that
		// ChildAnimationProc would give that same offset. With vector (0,20) and an offset of 5 on
		// an outward leg, 0.25 becomes 0.75.
		if( !m_prev && ChildAnimationCancel )
		{
			float m_x = Mathf.Abs( AnimData.ChildAnimationVector.x );
			float m_y = Mathf.Abs( AnimData.ChildAnimationVector.y );
			bool m_sign = m_x >= m_y;
			float m_sub = Mathf.Abs( ( m_sign ) ? ( ChildAnimationTarget.anchoredPosition - ChildTargetInitPosition ).x : ( ChildAnimationTarget.anchoredPosition - ChildTargetInitPosition ).y );
			float m_permillage = Mathf.Clamp01( m_sub / ( ( m_sign ) ? m_x : m_y ) );

			if( ChildAnimationSign ) { m_permillage = 1.0f - m_permillage; }

			ChildAnimationTime = Time.time + AnimData.ChildAnimationTime * m_permillage;
		}
	}
	private void ChildAnimationProc()
	{
		if( ChildAnimationCancel || !AnimData.CanChildAnimation ) { return; }
		if( ChildAnimationTarget == null ) { return; }

		// Remaining fraction of the leg. It is inverted on outward legs so the offset grows from 0
		// to the full vector, and when it reaches 0 a new leg starts in the other direction.
		float m_permillage = Mathf.Clamp01( ( ChildAnimationTime - Time.time ) / AnimData.ChildAnimationTime );

		bool m_sign = false;
		if( m_permillage <= 0 ) { m_sign = true; }

		if( ChildAnimationSign ) { m_permillage = 1.0f - m_permillage; }

		ChildAnimationTarget.anchoredPosition = ChildTargetInitPosition + AnimData.ChildAnimationVector * m_permillage;

		if( m_sign )
		{
			ChildAnimationTime = Time.time + AnimData.ChildAnimationTime;
			ChildAnimationSign = !ChildAnimationSign;
		}
	}

	public void RequestMove( Image _image, bool _anim_cancel = false )
	{
		RequestStopCoroutine();
		ProcCoroutine = StartCoroutine( AnimationProc( _image, _anim_cancel ) );
	}

	private IEnumerator AnimationProc( Image _imag, bool _anim_cancel = false )
	{
		float m_end_time = Time.time + AnimData.MoveTime;

		while( !_anim_cancel )
		{
			float m_rate = Mathf.Clamp( ( m_end_time - Time.time ) / AnimData.MoveTime, 0, 1 );
			if( m_rate == 0 ) { break; }
			m_rate = 1 - m_rate;

			// The image is shifted by CorrectPosition only to read the offset world point, then
			// put back. The highlight covers m_rate of the remaining gap, and m_rate rises toward
			// 1 as time runs out.
			RectTransform m_target = _imag.rectTransform;
			Vector3 m_prev = m_target.position;
			m_target.anchoredPosition += AnimData.CorrectPosition;

			Vector3 m_sub = m_target.position - TrakingTarget.position;

			m_sub *= m_rate;

			TrakingTarget.position += m_sub;
			m_target.position = m_prev;

			yield return null;
		}

		// Final snap. When _anim_cancel is true the loop is skipped, so this snap is the whole
		// move.
		TrakingTarget.position = _imag.rectTransform.position;
		TrakingTarget.anchoredPosition += AnimData.CorrectPosition;
		ProcCoroutine = null;
	}
}
