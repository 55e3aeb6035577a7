/*
 * Two button variants that, when pressed, fire SelfEvent, ask the nearest ancestor
 * ButtonItemListControll to slide its highlight onto this button's Image, and then play the sound.
 * One builds on ButtonScrollList, the other on ButtonController.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonItemList : ButtonScrollList
{
	private ButtonItemListControll ListCtrl = null;

	protected new void Start()
	{
		base.Start();

		// The walk starts at the parent and needs some ancestor with a ButtonItemListControll in
		// order to stop.
		Transform m_search = gameObject.transform.parent;
		ListCtrl = null;
		while( ListCtrl == null )
		{
			ListCtrl = m_search.gameObject.GetComponent<ButtonItemListControll>();
			m_search = m_search.parent;
		}
	}

	public override void ButtonProc()
	{
		if( SelfEvent == null ) { return; }
		SelfEvent();
		ListCtrl.RequestMove( gameObject.GetComponent<Image>() );
		PlaySE();
	}
}
public class ButtonItemList_NonList : ButtonController
{
	private ButtonItemListControll ListCtrl = null;

	protected new void Start()
	{
		base.Start();

		Transform m_search = gameObject.transform.parent;
		ListCtrl = null;
		while( ListCtrl == null )
		{
			ListCtrl = m_search.gameObject.GetComponent<ButtonItemListControll>();
			m_search = m_search.parent;
		}
	}

	public override void ButtonProc()
	{
		if( SelfEvent == null ) { return; }
		SelfEvent();
		ListCtrl.RequestMove( gameObject.GetComponent<Image>() );
		PlaySE();
	}

	/// <summary>
	/// Selects without sound. Passing _anim_cancel as true makes the highlight jump instead of
	/// slide.
	/// </summary>
	public void RequestStatePush( bool _anim_cancel = false )
	{
		if( SelfEvent == null ) { return; }

		SelfEvent();

		ListCtrl.RequestMove( gameObject.GetComponent<Image>(), _anim_cancel );
	}
}
