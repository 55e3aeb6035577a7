/*
 * Settings asset read by LocaleManager: the per-language enable flags, the first-play default, and
 * whether localisation and the device language are used.
 */
using UnityEngine;

public class LocaleManagerObject : ScriptableObject
{
	//###############################################################################
	//	データ
	//###############################################################################

	[SerializeField]
	public	bool[]		m_languageEnables;
	/// <summary>
	/// Used on first play whenever the device language is not chosen.
	/// </summary>
	[SerializeField]
	public	eLocaleLanguage	m_defaultInitLanguage;

	[SerializeField]
	public	bool	m_localeEnable				= true;
	[SerializeField]
	public	bool	m_useDeviceLanguage			= true;
	/// <summary>
	/// Takes effect only together with m_useDeviceLanguage, since first play takes the device
	/// language only when both are true.
	/// </summary>
	[SerializeField]
	public	bool	m_initPlayUseDeviceLanguage	= true;
}
