/*
 * Sorts skill calculation types into groups: damage, HP recovery, SP recovery, revival and other.
 * Each check is a standalone predicate on the enum value and touches no state.
 */
using static BattleScene;
using UnityEngine;

public static class eSkillCalcTypeExtension
{
    /// <summary>
    /// The four damage variants share one true branch. Every other value returns false, including
    /// Damage_FixHP and Damage_FixSP, which GetCalcKind can produce.
    /// </summary>
    public static bool CheckDamage(this eSkillCalcType _e)
    {
        switch (_e)
        {
            case eSkillCalcType.Damage:
            case eSkillCalcType.DamageRate:
            case eSkillCalcType.DamageTransfix:
            case eSkillCalcType.DamageMindEye:
            {
                return true;
            }

            default: return false;
        }
    }
    public static bool CheckHpRecovary(this eSkillCalcType _e)
    {
        if (_e == eSkillCalcType.HpRecovary)
        {
            return true;
        }

        return false;
    }
    public static bool CheckSpRecovary(this eSkillCalcType _e)
    {
        switch (_e)
        {
            case eSkillCalcType.SpRecovary:
            case eSkillCalcType.SpRecovaryAlive:
            case eSkillCalcType.SpRecovaryBuff:
            {
                return true;
            }

            default: return false;
        }
    }
    public static bool CheckRevival(this eSkillCalcType _e)
    {
        if (_e == eSkillCalcType.Revival)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only None counts as other. GetCalcKind returns None for B_Revival, B_Death, B_Event,
    /// B_Event_NonView and B_Sample, so those effects all test true here.
    /// </summary>
    public static bool CheckOther(this eSkillCalcType _e)
    {
        if (_e == eSkillCalcType.None)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Performs the same test as CheckRevival and returns true only for Revival.
    /// </summary>
    public static bool CheckSelectDeadCharacter(this eSkillCalcType _e)
    {
        if (_e == eSkillCalcType.Revival)
        {
            return true;
        }

        return false;
    }
}
