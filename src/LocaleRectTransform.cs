/*
 * Swaps a UI element's RectTransform size and anchored position for a language, using ids looked
 * up in LocaleRectNames. Awake applies this once, calling the overload without a language when a
 * LocaleManager exists and passing JP otherwise. The other overload lets callers apply a named
 * language later.
 */
using UnityEngine;
using UnityEngine.UI;
using CreativeSpore.RpgMapEditor;

public class LocaleRectTransform : MonoBehaviour, LocaleUIInterface
{

	//###############################################################################
	//	データ
	//###############################################################################

	[SerializeField]
	public	int	m_size_delta_id		= -1;
	/// <summary>
	/// A -1 in either id skips that lookup and leaves the property as laid out in the editor.
	/// </summary>
	[SerializeField]
	public	int	m_anchored_pos_id	= -1;

	//###############################################################################
	//	MonoBehaviour
	//###############################################################################

	//--------------------------------------------------------------
	//!	@brief	Awake.
	//--------------------------------------------------------------
	void Awake()
	{
		// 実行中の言語に切り替え
		if(LocaleManager.Instance != null)
		{
			// Without a language argument, LocaleRectNames alone decides which language's values
			// come back.
			UpdateLocale();
		}
		else
		{
			UpdateLocale(eLocaleLanguage.JP);
		}
		return;
	}


	//###############################################################################
	//	メソッド
	//###############################################################################

	//--------------------------------------------------------------
	//!	@brief	言語変更
	//--------------------------------------------------------------
	public void	UpdateLocale()
	{
		// The cast needs the object to carry a RectTransform, as UI elements do; on a plain
		// Transform it throws InvalidCastException.
		RectTransform	l_trans	= (RectTransform)transform;
		if(m_size_delta_id != -1)
		{
			l_trans.sizeDelta = LocaleRectNames.GetLocaleRect_Size(m_size_delta_id);
		}
		if(m_anchored_pos_id != -1)
		{
			l_trans.anchoredPosition = LocaleRectNames.GetLocaleRect_Pos(m_anchored_pos_id);
		}
		return;
	}

	//--------------------------------------------------------------
	//!	@brief	言語変更
	//--------------------------------------------------------------
	public void UpdateLocale(eLocaleLanguage _e)
	{
		RectTransform	l_trans	= (RectTransform)transform;
		if(m_size_delta_id != -1)
		{
			l_trans.sizeDelta = LocaleRectNames.GetLocaleRect_Size(m_size_delta_id, _e);
		}

		if(m_anchored_pos_id != -1)
		{
			l_trans.anchoredPosition = LocaleRectNames.GetLocaleRect_Pos(m_anchored_pos_id, _e);
		}
		return;
	}
}
