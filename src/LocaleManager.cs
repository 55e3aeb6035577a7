/*
 * Chooses and applies the game's display language, keeping the choice in SaveDataManager's system
 * integer slots. Initialize runs the startup path: on first play it picks the device language or a
 * configured default, otherwise it applies any language queued by SetNextPlayLanguage, then hands
 * the stored value to SetLocaleLanguage. Every language passes through CheckCanUseLanguage against
 * the LocaleManagerObject settings before it becomes m_now_language and, when device language is
 * enabled, before it is pushed to the Android side. The extension class maps a language to an
 * event-name suffix and an Android locale code.
 */
using UnityEngine;
using CreativeSpore.RpgMapEditor;

public class LocaleManager : SingletonMonoBehaviour<LocaleManager>
{
	//###############################################################################
	//	データ
	//###############################################################################

	[SerializeField]
	public	LocaleManagerObject	m_selfObject	= null;

	/// <summary>
	/// Language in effect after the usability check; it is not serialized, so it starts as JP each
	/// run until SetLocaleLanguage assigns it.
	/// </summary>
	[System.NonSerialized] public	eLocaleLanguage		m_now_language	= eLocaleLanguage.JP;

	//###############################################################################
	//	MonoBehaviour
	//###############################################################################

	void Awake()
	{
		CheckInstance();
	}


	//###############################################################################
	//	言語毎プロシージャ
	//###############################################################################

	public void Initialize()
	{
		// Reads and rewrites the system slots as they stand in SaveDataManager but saves nothing
		// here, because SetLocaleLanguage is called below with _isSave false.
		SaveDataManager	l_data_elem = SaveDataManager.Instance;

		// A zero Language_FirstPlay marks the first run; it is set to 1 at once, so this branch
		// runs only once per save data.
		if(l_data_elem.m_sys_i[SaveDataManager.eSystemData.Language_FirstPlay] == 0)
		{
			l_data_elem.m_sys_i[SaveDataManager.eSystemData.Language_FirstPlay] = 1;

			// The device language is used only when both flags are on; otherwise the configured
			// default is stored.
			if(m_selfObject.m_useDeviceLanguage && m_selfObject.m_initPlayUseDeviceLanguage)
			{
				l_data_elem.m_sys_i[SaveDataManager.eSystemData.Language] = (int)GetDeviceLanguage();
			}
			else
			{
				l_data_elem.m_sys_i[SaveDataManager.eSystemData.Language] = (int)m_selfObject.m_defaultInitLanguage;
			}
		}
		else if(l_data_elem.m_sys_i[SaveDataManager.eSystemData.Language_Next] > 0)
		{
			// Language_Next holds the queued language plus one, so zero means nothing is queued;
			// e.g. a stored 3 becomes Language 2, and the slot is cleared so the request applies
			// only once.
			l_data_elem.m_sys_i[SaveDataManager.eSystemData.Language] = l_data_elem.m_sys_i[SaveDataManager.eSystemData.Language_Next] - 1;
			l_data_elem.m_sys_i[SaveDataManager.eSystemData.Language_Next] = 0;
		}
		// Applies whatever Language now holds, whichever branch above ran or none.
		SetLocaleLanguage((eLocaleLanguage)l_data_elem.m_sys_i[SaveDataManager.eSystemData.Language], true, false);

		return;
	}

	public eLocaleLanguage GetDeviceLanguage()
	{
		// Any system language not listed below falls back to EN before the usability check.
		eLocaleLanguage	l_lang	= eLocaleLanguage.EN;

		switch(Application.systemLanguage)
		{
		case SystemLanguage.Japanese:
			l_lang	= eLocaleLanguage.JP;
			break;
		case SystemLanguage.English:
			l_lang	= eLocaleLanguage.EN;
			break;

		//台湾
		case SystemLanguage.ChineseTraditional:
			l_lang	= eLocaleLanguage.TW;
			break;
		//中国
		case SystemLanguage.ChineseSimplified:
		case SystemLanguage.Chinese:
			l_lang	= eLocaleLanguage.CN;
			break;

		default:
			break;
		}

		// With localisation enabled, a device language missing from the switch gives EN, and a
		// Japanese device gives JP only if JP is enabled, else EN.
		return CheckCanUseLanguage(l_lang);
	}

	private eLocaleLanguage CheckCanUseLanguage(eLocaleLanguage _e)
	{
		// With localisation switched off, every request resolves to JP whatever was asked.
		if(!m_selfObject.m_localeEnable)
		{
			return eLocaleLanguage.JP;
		}
		// m_languageEnables is indexed by the enum value, so it needs one entry per language; a
		// disabled language falls back to EN, which is not itself checked.
		if(!m_selfObject.m_languageEnables[(int)_e])
		{
			return eLocaleLanguage.EN;
		}
		return _e;
	}

	//--------------------------------------------------------------
	// セーブデータ以外からの呼び出しは通さない。
	//--------------------------------------------------------------
	public void SetNextPlayLanguage(eLocaleLanguage _e)
	{
		// Queues a language for the next Initialize instead of switching now: it stores the value
		// plus one so that a zero slot can mean empty, then saves at once so the request survives
		// a restart.
		SaveDataManager	l_data_elem = SaveDataManager.Instance;
		l_data_elem.m_sys_i[SaveDataManager.eSystemData.Language_Next] = (int)_e + 1;
		l_data_elem.SaveLoadProc(true, 0, false);
	}

	public void SetLocaleLanguage(eLocaleLanguage _e, bool _isChangeRequest = true, bool _isSave = true)
	{
		// The checked language drives m_now_language and the device locale, while the requested _e
		// is what gets stored, so the check is repeated each time Initialize reapplies it.
		m_now_language = CheckCanUseLanguage(_e);
		SaveDataManager	l_data_elem = SaveDataManager.Instance;
		l_data_elem.m_sys_i[SaveDataManager.eSystemData.Language] = (int)(_e);


		//---------------------------------------------------------------
		//	日本語ハイフネーション用フラグ
		//---------------------------------------------------------------
		JpnHyphenation.CURRENT_ENGLISH = (_e == eLocaleLanguage.EN) ;



		// Initialize passes false here because it only restores a value already in the save data.
		if(_isSave)
		{
			l_data_elem.SaveLoadProc(true, 0, false);
		}
		if(_isChangeRequest)
		{
		}

		// Runs last so the device locale follows the checked language rather than the requested
		// one.
		ChangeDeviceLanguage(m_now_language);

		return;
	}

	//--------------------------------------------------------------
	// デバイスの言語を変更
	// ※androidで必要らしい
	//--------------------------------------------------------------
	private void ChangeDeviceLanguage(eLocaleLanguage _e)
	{
		// Nothing reaches the Java side unless the device-language setting is on.
		if(!m_selfObject.m_useDeviceLanguage)
		{
			return;
		}
		// Creates a Java object through Unity's Android bridge only to call its static SetLocale
		// with the code from GetAndroidLanguage, then disposes it to release the Java reference.
		AndroidJavaObject	deviceObj = new AndroidJavaObject("priritec.hitpoint.locale_lib.LocaleManager");
		deviceObj.CallStatic("SetLocale", _e.GetAndroidLanguage());
		deviceObj.Dispose();

		return;
	}
}


public static class eLocaleLanguageExtension
{
	/// <summary>
	/// Maps each language to a suffix for event names; a value not listed yields no suffix.
	/// </summary>
	public static string	GetEventName(this eLocaleLanguage _e)
	{
		switch(_e)
		{
		case eLocaleLanguage.JP:
			return "_jp";
		case eLocaleLanguage.EN:
			return "_en";
		case eLocaleLanguage.TW:
			return "_tw";
		case eLocaleLanguage.CN:
			return "_cn";
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Android locale codes, with Chinese split by region; an unlisted value gives an empty string.
	/// </summary>
	public static string	GetAndroidLanguage(this eLocaleLanguage _e)
	{
		switch(_e)
		{
		case eLocaleLanguage.JP:
			return "ja";
		case eLocaleLanguage.EN:
			return "en";
		case eLocaleLanguage.CN:
			return "zh_CN";
		case eLocaleLanguage.TW:
			return "zh_TW";
		default:
			return string.Empty;
		}
	}
}
