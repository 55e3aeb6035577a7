using UnityEngine;

/// <summary>
/// ロケール毎でフォントサイズを個別で指定できるように設定
//  引用ソース:LocaleRectNames
/// </summary>
public static class LocaleFontSizeNames
{
    /// <summary>
    /// ロケールでフォントサイズを編集できる各種名称
    /// </summary>
    public const int MENU_ITEM_TAG_ID = 0;              //メニュー画面: チュートリアルタグのフォントサイズ
    /// <summary>
    /// Ids are switch keys; a new id needs its own case, otherwise it silently gets the size 32.
    /// </summary>
    public const int MENU_CHARA_EQU_HEADER_ID = 1;      //メニュー画面: キャラスキルパネルのフォントサイズ

    /// <summary>
    /// ロケール情報を元にフォントサイズの値を取る
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    public static int GetLocaleFontSize(int _id)
    {
        /// 使用するローカライズ
        var lang = SingletonMonoBehaviour<LocaleManager>.Instance.m_now_language;
        // Reads the current language on each call, so the size follows a language change at
        // runtime.
        return GetLocaleFontSize(_id, lang);
    }
    /// <summary>
    /// ロケールからフォントサイズを編集
    /// </summary>
    /// <param name="_id"></param>
    /// <param name="_e"></param>
    /// <returns></returns>
    public static int GetLocaleFontSize(int _id, eLocaleLanguage _e)
    {
        // Fallback of 32 is returned for any id not listed below, so an unknown id never fails.
        int font_size = 32;

        switch (_id)
        {
        case MENU_ITEM_TAG_ID: //メニュー画面: チュートリアルタグのフォントサイズ
            switch (_e)
            {
            // Every language other than Japanese shares this size; adding a language means adding
            // a case.
            default:
                font_size = 32; break;
            case eLocaleLanguage.e_Japanese:
                font_size = 42; break;
            }
            break;
        case MENU_CHARA_EQU_HEADER_ID: //メニュー画面: キャラスキルパネルのフォントサイズ
            switch (_e)
            {
            default:
                font_size = 30; break;
            case eLocaleLanguage.e_Japanese:
                font_size = 34; break;
            }
            break;
        }

        return font_size;
    }
}
