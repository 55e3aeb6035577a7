/*
 * At Start, hands every IButtonGroup below this object a callback that calls RequestPullAnimation
 * on all the other members. It also gathers their AllInitialize methods to run when this object is
 * disabled.
 */
using System;
using UnityEngine;

public class ButtonGroupEntry : MonoBehaviour
{
	private Action AllInitializeMethod = null;

	private void Start()
	{
		IButtonGroup[] m_buttons = gameObject.GetComponentsInChildren<IButtonGroup>();
		Action m_method = null;

		for( int a = 0; a < m_buttons.Length ; a++ )
		{
			m_method = null;

			for( int b = 0; b < m_buttons.Length; b++ )
			{
				if( a == b ) { continue; }

				if( m_method == null )
				{
					m_method = new Action( m_buttons[b].RequestPullAnimation );
				}
				else
				{
					m_method += new Action( m_buttons[b].RequestPullAnimation );
				}

				// This sits in the inner loop, so each member's AllInitialize is added once per
				// other member. A lone member is never added and gets a null pull callback.
				if( AllInitializeMethod == null )
				{
					AllInitializeMethod = new Action( m_buttons[a].AllInitialize );
				}
				else
				{
					AllInitializeMethod += new Action( m_buttons[a].AllInitialize );
				}
			}

			m_buttons[a].SetPullAnimation( m_method );
		}

		m_method = null;
	}

	private void OnDestroy()
	{
		AllInitializeMethod = null;
	}
	private void OnDisable()
	{
		if( AllInitializeMethod != null ) { AllInitializeMethod(); }
	}
}
