/*
 * Decides whether a skill's activation condition holds for one BaseData. CheckFlag dispatches on
 * the flag type. Element, tribe and buff conditions first translate the flag through GetElement,
 * GetTribe or GetBuff, then compare the result with the data's status. Boss, battle power, MindEye
 * stack, sample and critical conditions query the data object or the SaveDataManager singleton
 * directly. Every case that does not return true breaks to the shared false at the end, so failed
 * tests and unlisted flag types both give false.
 */
using static BattleScene;
using UnityEngine;

public static class eSkillFlagTypeExtension
{
    /// <summary>
    /// The other branches call methods on _data, so it must be non-null for every case except
    /// None_0 and None_1. _battle_power is read only by the two BattlePower cases.
    /// </summary>
    public static bool CheckFlag(this eSkillFlagType _e, BaseData _data, int _battle_power)
    {
        switch(_e)
        {
            // 特に条件無し
            case eSkillFlagType.None_0:
            case eSkillFlagType.None_1:
            {
                return true;
            }
            // 属性テーマ
            case eSkillFlagType.Element_Fire:
            case eSkillFlagType.Element_Water:
            case eSkillFlagType.Element_Earth:
            case eSkillFlagType.Element_Light:
            case eSkillFlagType.Element_Dark:
            case eSkillFlagType.Element_Normal:
            {
                // The match is plain equality on the mapped element, so Element_Normal needs a
                // Normal element and a None element never satisfies any of these flags.
                if (_data.Status_GetElement() == _e.GetElement())
                {
                    return true;
                }
            }
            break;
            // 種族テーマ
            case eSkillFlagType.Tribe_Human:
            case eSkillFlagType.Tribe_Angel:
            case eSkillFlagType.Tribe_Fly:
            case eSkillFlagType.Tribe_Monster:
            case eSkillFlagType.Tribe_Beast:
            case eSkillFlagType.Tribe_Bug:
            case eSkillFlagType.Tribe_Water:
            case eSkillFlagType.Tribe_Machine:
            case eSkillFlagType.Tribe_Mineral:
            case eSkillFlagType.Tribe_God:
            case eSkillFlagType.Tribe_Magic:
            {
                eTribeKind temp = _e.GetTribe();

                // Reads tribe slots 0 and 1, so a data object with Human in either slot satisfies
                // Tribe_Human. The sample cases below read the same two slots.
                for(int i = 0; i < 2; i++)
                {
                    if(temp == _data.Status_GetTribe(i))
                    {
                        return true;
                    }
                }
            }
            break;
            // バフテーマ
            case eSkillFlagType.Buff_Attack_Buff:
            case eSkillFlagType.Buff_Guard_Buff:
            case eSkillFlagType.Buff_Speed_Buff:
            case eSkillFlagType.Buff_Critical_Buff:
            case eSkillFlagType.Buff_Attack_Debuff:
            case eSkillFlagType.Buff_Guard_Debuff:
            case eSkillFlagType.Buff_Speed_Debuff:
            case eSkillFlagType.Buff_Faint:
            case eSkillFlagType.Buff_Sleep:
            case eSkillFlagType.Buff_Freeze:
            case eSkillFlagType.Buff_Blind:
            case eSkillFlagType.Buff_Silence:
            case eSkillFlagType.Buff_Poison:
            case eSkillFlagType.Buff_MindEye:
            case eSkillFlagType.Buff_Jam:
            case eSkillFlagType.Buff_Miasma:
            case eSkillFlagType.Buff_Curse:
            case eSkillFlagType.Buff_Vanish:
            case eSkillFlagType.Buff_Brand:
            case eSkillFlagType.Buff_AutoCure:
            case eSkillFlagType.Buff_AutoRevival:
            case eSkillFlagType.Buff_Runaway:
            case eSkillFlagType.Buff_Immune:
            case eSkillFlagType.Buff_Shield:
            case eSkillFlagType.Buff_Invincible:
            case eSkillFlagType.Buff_Fight:
            case eSkillFlagType.Buff_Reflect:
            case eSkillFlagType.Buff_Secret:
            case eSkillFlagType.Buff_Protect:
            case eSkillFlagType.Buff_Rage:
            case eSkillFlagType.Buff_Veil:
            case eSkillFlagType.Buff_AntiBody:
            case eSkillFlagType.Buff_Provoke:
            {
                // GetBuff maps each of these flags to its eBuffKind. Buff_MindEye only checks that
                // the buff is active, while MindEyeMax below checks its stack count.
                if(_data.Buff_CheckActive(_e.GetBuff()))
                {
                    return true;
                }
            }
            break;
            // ボステーマ
            case eSkillFlagType.Boss:
            {
                if (_data.CheckBoss())
                {
                    return true;
                }
            }
            break;

            // 強者 戦闘力比較
            case eSkillFlagType.BattlePower_Strong:
            {
                // True when the data's battle power is at least _battle_power. With _battle_power
                // 100, a value of 120 or 100 passes and 80 fails. An equal value satisfies both
                // this case and BattlePower_Weak.
                if (_battle_power <= _data.GetBattlePower())
                {
                    return true;
                }
            }
            break;
            // 弱者 戦闘力比較
            case eSkillFlagType.BattlePower_Weak:
            {
                // True when the data's battle power is at most _battle_power. With _battle_power
                // 100, a value of 80 or 100 passes and 120 fails.
                if (_battle_power >= _data.GetBattlePower())
                {
                    return true;
                }
            }
            break;

            // Stackが最大か判定
            case eSkillFlagType.MindEyeMax:
            {
                // Requires the MindEye stack count to equal 5 exactly, so a count of 4 gives
                // false.
                if (_data.Buff_GetStackCount(eBuffKind.MindEye) == 5)
                {
                    return true;
                }
            }
            break;

            // サンプルが一致しているか比較
            case eSkillFlagType.Sample_Equal:
            {
                // All three sample cases pass tribe slots 0 and 1 to the same SaveDataManager call
                // and differ only in the two booleans. They pass false/false here, true/false for
                // the Mob case and true/true for the Boss case.
                if (SingletonMonoBehaviour<SaveDataManager>.Instance.User_CheckSampleDataEqual(_data.Status_GetTribe(0), _data.Status_GetTribe(1), false, false))
                {
                    return true;
                }
            }
            break;
            // Mobと一致しているか比較
            case eSkillFlagType.Sample_EqualMob:
            {
                if (SingletonMonoBehaviour<SaveDataManager>.Instance.User_CheckSampleDataEqual(_data.Status_GetTribe(0), _data.Status_GetTribe(1), true, false))
                {
                    return true;
                }
            }
            break;
            // Bossと一致しているか比較
            case eSkillFlagType.Sample_EqualBoss:
            {
                if (SingletonMonoBehaviour<SaveDataManager>.Instance.User_CheckSampleDataEqual(_data.Status_GetTribe(0), _data.Status_GetTribe(1), true, true))
                {
                    return true;
                }
            }
            break;

            // 決定クリティカルID
            case eSkillFlagType.Critical:
            {
                // The result comes straight from the data object's GetCritical. _battle_power
                // plays no part.
                if(_data.GetCritical())
                {
                    return true;
                }
            }
            break;
        }

        // Reached by every failed test and by any flag type not listed above.
        return false;
    }

    /// <summary>
    /// Maps only the six Element_ flags and returns eElementKind.None for any other flag. CheckFlag
    /// calls it only from the element cases, so that None never reaches the comparison there.
    /// </summary>
    public static eElementKind GetElement(this eSkillFlagType _e)
    {
        eElementKind res = eElementKind.None;

        switch(_e)
        {
            case eSkillFlagType.Element_Fire: res = eElementKind.Fire; break;
            case eSkillFlagType.Element_Water: res = eElementKind.Water; break;
            case eSkillFlagType.Element_Earth: res = eElementKind.Earth; break;
            case eSkillFlagType.Element_Light: res = eElementKind.Light; break;
            case eSkillFlagType.Element_Dark: res = eElementKind.Dark; break;
            case eSkillFlagType.Element_Normal: res = eElementKind.Normal; break;
        }

        return res;
    }

    /// <summary>
    /// Maps the eleven Tribe_ flags to tribe kinds. Any other flag gives eTribeKind.None.
    /// </summary>
    public static eTribeKind GetTribe(this eSkillFlagType _e)
    {
        eTribeKind res = eTribeKind.None;

        switch (_e)
        {
            case eSkillFlagType.Tribe_Human: res = eTribeKind.Human; break;
            case eSkillFlagType.Tribe_Angel: res = eTribeKind.Angel; break;
            case eSkillFlagType.Tribe_Fly: res = eTribeKind.Fly; break;
            case eSkillFlagType.Tribe_Monster: res = eTribeKind.Monster; break;
            case eSkillFlagType.Tribe_Beast: res = eTribeKind.Beast; break;
            case eSkillFlagType.Tribe_Bug: res = eTribeKind.Bug; break;
            case eSkillFlagType.Tribe_Water: res = eTribeKind.Water; break;
            case eSkillFlagType.Tribe_Machine: res = eTribeKind.Machine; break;
            case eSkillFlagType.Tribe_Mineral: res = eTribeKind.Mineral; break;
            case eSkillFlagType.Tribe_God: res = eTribeKind.God; break;
            case eSkillFlagType.Tribe_Magic: res = eTribeKind.Magic; break;
        }

        return res;
    }

    /// <summary>
    /// Maps the Buff_ flags to buff kinds and returns None for everything else. Its case set
    /// matches the Buff_ labels in CheckFlag one for one.
    /// </summary>
    public static eBuffKind GetBuff(this eSkillFlagType _e)
    {
        eBuffKind res = eBuffKind.None;

        switch (_e)
        {
            case eSkillFlagType.Buff_Attack_Buff: res = eBuffKind.Attack_Buff; break;
            case eSkillFlagType.Buff_Guard_Buff: res = eBuffKind.Guard_Buff; break;
            case eSkillFlagType.Buff_Speed_Buff: res = eBuffKind.Speed_Buff; break;
            case eSkillFlagType.Buff_Critical_Buff: res = eBuffKind.Critical_Buff; break;
            case eSkillFlagType.Buff_Attack_Debuff: res = eBuffKind.Attack_Debuff; break;
            case eSkillFlagType.Buff_Guard_Debuff: res = eBuffKind.Guard_Debuff; break;
            case eSkillFlagType.Buff_Speed_Debuff: res = eBuffKind.Speed_Debuff; break;
            case eSkillFlagType.Buff_Faint: res = eBuffKind.Faint; break;
            case eSkillFlagType.Buff_Sleep: res = eBuffKind.Sleep; break;
            case eSkillFlagType.Buff_Freeze: res = eBuffKind.Freeze; break;
            case eSkillFlagType.Buff_Blind: res = eBuffKind.Blind; break;
            case eSkillFlagType.Buff_Silence: res = eBuffKind.Silence; break;
            case eSkillFlagType.Buff_Poison: res = eBuffKind.Poison; break;
            case eSkillFlagType.Buff_MindEye: res = eBuffKind.MindEye; break;
            case eSkillFlagType.Buff_Jam: res = eBuffKind.Jam; break;
            case eSkillFlagType.Buff_Miasma: res = eBuffKind.Miasma; break;
            case eSkillFlagType.Buff_Curse: res = eBuffKind.Curse; break;
            case eSkillFlagType.Buff_Vanish: res = eBuffKind.Vanish; break;
            case eSkillFlagType.Buff_Brand: res = eBuffKind.Brand; break;
            case eSkillFlagType.Buff_AutoCure: res = eBuffKind.AutoCure; break;
            case eSkillFlagType.Buff_AutoRevival: res = eBuffKind.AutoRevival; break;
            case eSkillFlagType.Buff_Runaway: res = eBuffKind.Runaway; break;
            case eSkillFlagType.Buff_Immune: res = eBuffKind.Immune; break;
            case eSkillFlagType.Buff_Shield: res = eBuffKind.Shield; break;
            case eSkillFlagType.Buff_Invincible: res = eBuffKind.Invincible; break;
            case eSkillFlagType.Buff_Fight: res = eBuffKind.Fight; break;
            case eSkillFlagType.Buff_Reflect: res = eBuffKind.Reflect; break;
            case eSkillFlagType.Buff_Secret: res = eBuffKind.Secret; break;
            case eSkillFlagType.Buff_Protect: res = eBuffKind.Protect; break;
            case eSkillFlagType.Buff_Rage: res = eBuffKind.Rage; break;
            case eSkillFlagType.Buff_Veil: res = eBuffKind.Veil; break;
            case eSkillFlagType.Buff_AntiBody: res = eBuffKind.AntiBody; break;
            case eSkillFlagType.Buff_Provoke: res = eBuffKind.Provoke; break;
        }

        return res;
    }
}
