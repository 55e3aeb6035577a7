/*
 * Extension methods on the tribe enum: one maps a tribe to its matching added-damage skill effect,
 * and the other turns it into a localized name through a text ID.
 */
using UnityEngine;

public static class eTribeKindExtension
{
    public static BattleScene.eSkillEff GetAddDamageKind(this BattleScene.eTribeKind _e)
    {
        // Any tribe without a case returns None_0.
        BattleScene.eSkillEff result = BattleScene.eSkillEff.None_0;
        switch (_e)
        {
            default:
                break;

            case BattleScene.eTribeKind.Human: result = BattleScene.eSkillEff.C_AddHuman; break;
            case BattleScene.eTribeKind.Angel: result = BattleScene.eSkillEff.C_AddAngel; break;
            case BattleScene.eTribeKind.Fly: result = BattleScene.eSkillEff.C_AddFly; break;
            case BattleScene.eTribeKind.Monster: result = BattleScene.eSkillEff.C_AddMonster; break;
            case BattleScene.eTribeKind.Beast: result = BattleScene.eSkillEff.C_AddBeast; break;
            case BattleScene.eTribeKind.Bug: result = BattleScene.eSkillEff.C_AddBug; break;
            case BattleScene.eTribeKind.Water: result = BattleScene.eSkillEff.C_AddWater; break;
            case BattleScene.eTribeKind.Machine: result = BattleScene.eSkillEff.C_AddMachine; break;
            case BattleScene.eTribeKind.Mineral: result = BattleScene.eSkillEff.C_AddMineral; break;
            case BattleScene.eTribeKind.God: result = BattleScene.eSkillEff.C_AddGod; break;
            case BattleScene.eTribeKind.Magic: result = BattleScene.eSkillEff.C_AddMagic; break;
        }

        return result;
    }

    public static string GetName(this BattleScene.eTribeKind _e)
    {
        // The listed tribes map to consecutive IDs 175 to 185 in case order, and any other value
        // gets 186.
        int text_id = -1;
        switch (_e)
        {
            case BattleScene.eTribeKind.Human: text_id = 175; break;
            case BattleScene.eTribeKind.Angel: text_id = 176; break;
            case BattleScene.eTribeKind.Fly: text_id = 177; break;
            case BattleScene.eTribeKind.Monster: text_id = 178; break;
            case BattleScene.eTribeKind.Beast: text_id = 179; break;
            case BattleScene.eTribeKind.Bug: text_id = 180; break;
            case BattleScene.eTribeKind.Water: text_id = 181; break;
            case BattleScene.eTribeKind.Machine: text_id = 182; break;
            case BattleScene.eTribeKind.Mineral: text_id = 183; break;
            case BattleScene.eTribeKind.God: text_id = 184; break;
            case BattleScene.eTribeKind.Magic: text_id = 185; break;
            default: text_id = 186; break;
        }

        // The ID is resolved through the locale text table at call time.
        return LocaleTextNames.GetLocaleText(text_id);
    }
}
