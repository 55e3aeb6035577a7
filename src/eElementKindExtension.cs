/*
 * Maps an element kind to its matching resistance effect and to a localized display name, using
 * two independent switches with no shared state.
 */
using static BattleScene;
using UnityEngine;

public static class eElementKindExtension
{
    /// <summary>
    /// Returns the C_Resist effect for each of the six listed elements. Any other value, such as
    /// None, leaves res at None_0, so the caller gets a no-effect value rather than an exception.
    /// </summary>
    public static eSkillEff GetResistKind(this eElementKind _e)
    {
        eSkillEff res = eSkillEff.None_0;

        switch (_e)
        {
            case eElementKind.Fire: res = eSkillEff.C_ResistFire; break;
            case eElementKind.Water: res = eSkillEff.C_ResistWater; break;
            case eElementKind.Earth: res = eSkillEff.C_ResistEarth; break;
            case eElementKind.Light: res = eSkillEff.C_ResistLight; break;
            case eElementKind.Dark: res = eSkillEff.C_ResistDark; break;
            case eElementKind.Normal: res = eSkillEff.C_ResistNormal; break;
        }

        return res;
    }

    public static string GetName(this eElementKind _e)
    {
        int text_id = -1;

        switch (_e)
        {
            case eElementKind.Fire: text_id = 168; break;
            case eElementKind.Water: text_id = 169; break;
            case eElementKind.Earth: text_id = 170; break;
            case eElementKind.Light: text_id = 171; break;
            case eElementKind.Dark: text_id = 172; break;
            case eElementKind.Normal: text_id = 173; break;

            // Any unlisted kind, including None, still gets text id 174, so GetLocaleText is
            // called on every path.
            default: text_id = 174; break;
        }

        return LocaleTextNames.GetLocaleText(text_id);
    }
}
