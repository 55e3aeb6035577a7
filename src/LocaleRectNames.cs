/*
 * Gives per-language Rect size and position vectors for menu UI elements, selected by an integer
 * ID constant. Each getter has a one-argument form that reads the current language from the
 * LocaleManager singleton and passes it to the two-argument form. That form switches first on the
 * ID and then on the language. Japanese has its own branch, and every other language takes the
 * default branch.
 */
using UnityEngine;

/// <summary>
/// ロケール毎でRectの位置を個別で指定できるように設定
/// </summary>
public static class LocaleRectNames
{
    /// <summary>
    /// ロケールで位置情報を編集できる各種名称
    /// </summary>
    public const int MENU_CHARA_EQU_HEADER_ID = 0;      //メニュー画面: キャラスキルパネルのサイズ位置
    /// <summary>
    /// A new ID needs a case in both the size and position switches, or it yields Vector2.zero.
    /// </summary>
    public const int MENU_EQU_PASSIVE_WINDOW_ID = 1;    //メニュー画面: スキル詳細ウィンドウのサイズ位置

    /// <summary>
    /// サイズ情報を元にRectのX,Y情報を編集
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    public static Vector2 GetLocaleRect_Size(int _id)
    {
        /// 使用するローカライズ
        var lang = SingletonMonoBehaviour<LocaleManager>.Instance.m_now_language;
        return GetLocaleRect_Size(_id, lang);
    }
    /// <summary>
    /// サイズ情報を元にRectのX,Y情報を編集
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    public static Vector2 GetLocaleRect_Size(int _id, eLocaleLanguage _e)
    {
        // An ID that matches no case returns Vector2.zero.
        var res = Vector2.zero;

        switch (_id)
        {
        case MENU_CHARA_EQU_HEADER_ID: //メニュー画面: キャラスキルパネルの位置
            switch (_e)
            {
            default:
                res = new Vector2(64.0f, 64.0f); break;
            case eLocaleLanguage.e_Japanese:
                // The Japanese size equals the default, so this panel's size does not vary by
                // language.
                res = new Vector2(64.0f, 64.0f); break;
            }
            break;

        case MENU_EQU_PASSIVE_WINDOW_ID: //メニュー画面: スキル詳細ウィンドウの位置
            switch (_e)
            {
            default:
                res = new Vector2(683.8f, 345.0f); break;
            case eLocaleLanguage.e_Japanese:
                // Only the height differs: 300.6 for Japanese against 345.0 for other languages.
                res = new Vector2(683.8f, 300.6f); break;
            }
            break;
        }

        return res;
    }

    /// <summary>
    /// ロケール情報を元にRectのX,Y情報を取る
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    public static Vector2 GetLocaleRect_Pos(int _id)
    {
        /// 使用するローカライズ
        var lang = SingletonMonoBehaviour<LocaleManager>.Instance.m_now_language;
        return GetLocaleRect_Pos(_id, lang);
    }
    public static Vector2 GetLocaleRect_Pos(int _id, eLocaleLanguage _e)
    {
        var res = Vector2.zero;

        switch (_id)
        {
        case MENU_CHARA_EQU_HEADER_ID: //メニュー画面: キャラスキルパネルの位置
            switch (_e)
            {
            default:
                res = new Vector2(125.0f, -11.6f); break;
            case eLocaleLanguage.e_Japanese:
                // Only X differs here: 89.6 for Japanese against 125.0 otherwise, while Y stays at
                // -11.6.
                res = new Vector2(89.6f, -11.6f); break;
            }
            break;

        case MENU_EQU_PASSIVE_WINDOW_ID: //メニュー画面: スキル詳細ウィンドウの位置
            switch (_e)
            {
            default:
                res = new Vector2(-485.35f, 331.99f); break;
            case eLocaleLanguage.e_Japanese:
                // Japanese sits 22.2 higher (354.19 against 331.99), and X is unchanged.
                res = new Vector2(-485.35f, 354.19f); break;
            }
            break;
        }

        return res;
    }
}
