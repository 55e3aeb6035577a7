/*
 * A UI Text whose string and font size come from locale tables keyed by m_textID and m_fontSizeID.
 * Awake runs the base Text setup first, then fills in values through the overload without a
 * language if a LocaleManager exists, or for JP if not. Either UpdateLocale overload can be called
 * again later to refresh the text.
 */
using UnityEngine;
using UnityEngine.UI;
using CreativeSpore.RpgMapEditor;

public class LocaleText : Text, LocaleUIInterface
{

	//###############################################################################
	//	データ
	//###############################################################################

	[SerializeField]
	public	int	m_textID		= -1;
	/// <summary>
	/// A -1 id skips that lookup and keeps the text or size set in the editor.
	/// </summary>
	[SerializeField]
	public	int	m_fontSizeID	= -1;


	//###############################################################################
	//	MonoBehaviour
	//###############################################################################

	//--------------------------------------------------------------
	//!	@brief	Awake.
	//--------------------------------------------------------------
	protected override void Awake()
	{
		// Base Awake must run first so the Text component is set up before text and fontSize are
		// assigned.
		base.Awake();
		
		// 実行中の言語に切り替え
		if(LocaleManager.Instance != null)
		{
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
		if(m_textID != -1)
		{
			text = LocaleTextNames.GetLocaleText(m_textID);
		}
		if(m_fontSizeID != -1)
		{
			fontSize = LocaleFontSizeNames.GetLocaleFontSize(m_fontSizeID);
		}
		return;
	}

	//--------------------------------------------------------------
	//!	@brief	言語変更
	//--------------------------------------------------------------
	public void UpdateLocale(eLocaleLanguage _e)
	{
		if(m_textID != -1)
		{
			
			text = LocaleTextNames.GetLocaleText(m_textID, _e);
		}
		if(m_fontSizeID != -1)
		{
			fontSize = LocaleFontSizeNames.GetLocaleFontSize(m_fontSizeID, _e);
		}

		return;
	}
}
