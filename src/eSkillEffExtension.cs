/*
 * Derives secondary classifications from a skill effect: a numeric group, the matching buff kind,
 * whether the effect raises a clear flag, and the calculation type that eSkillCalcTypeExtension
 * tests. Each method is a stateless switch, so they can be called in any order. Their case lists
 * overlap but are not identical. For example, B_ElementChange is in group 1 but absent from the
 * clear-flag list, and B_Death is in group 1 yet listed among the A_ states in CheckFlagClear.
 * Unlisted values fall to each method's starting value: -1, None, false or None.
 */
using static BattleScene;
using UnityEngine;

public static class eSkillEffExtension
{
    /// <summary>
    /// Returns 0 for the A_ status kinds, 1 for the B_ effect kinds and 2 for the C_ passive kinds.
    /// None_0, and any kind not named in the three lists, leaves res at -1, so a negative result
    /// means the effect belongs to no group.
    /// </summary>
    public static int GetEffType(this eSkillEff _e)
    {
        int res = -1;

        switch (_e)
        {
            case eSkillEff.A_Attack_Buff:
            case eSkillEff.A_Guard_Buff:
            case eSkillEff.A_Speed_Buff:
            case eSkillEff.A_Critical_Buff:

            case eSkillEff.A_Attack_Debuff:
            case eSkillEff.A_Guard_Debuff:
            case eSkillEff.A_Speed_Debuff:


            case eSkillEff.A_Faint:
            case eSkillEff.A_Sleep:
            case eSkillEff.A_Freeze:
            case eSkillEff.A_Blind:
            case eSkillEff.A_Silence:
            case eSkillEff.A_Poison:
            case eSkillEff.A_Jam:
            case eSkillEff.A_Miasma:
            case eSkillEff.A_Curse:
            case eSkillEff.A_Vanish:
            case eSkillEff.A_Brand:

            case eSkillEff.A_AutoCure:
            case eSkillEff.A_AutoRevival:
            case eSkillEff.A_Runaway:
            case eSkillEff.A_Immune:
            case eSkillEff.A_Shield:
            case eSkillEff.A_Invincible:
            case eSkillEff.A_Fight:
            case eSkillEff.A_Reflect:
            case eSkillEff.A_Secret:

            case eSkillEff.A_Protect:
            case eSkillEff.A_Rage:
            case eSkillEff.A_Veil:
            case eSkillEff.A_AntiBody:

            case eSkillEff.A_MindEye:
            case eSkillEff.A_Provoke:
            // 状態
            {
                // In group 0, every A_ kind listed here also has its own eBuffKind in GetBuffKind.
                // So for the shown cases a 0 here corresponds exactly to a non-None result there.
                res = 0;
            }
            break;




            // B_Death takes the group 1 branch here, while CheckFlagClear places it beside the A_
            // states. Both methods still give it their positive result.
            case eSkillEff.B_Death:
            case eSkillEff.B_Recovary:
            case eSkillEff.B_Damage:
            case eSkillEff.B_DamageEx:
            case eSkillEff.B_DamageRate:

            case eSkillEff.B_Cure:
            case eSkillEff.B_Dispel:

            case eSkillEff.B_Revival:

            case eSkillEff.B_SpRecovary:
            case eSkillEff.B_SpRecovaryAlive:
            case eSkillEff.B_SpRecovaryBuf:
            case eSkillEff.B_DamageMindEye:

            case eSkillEff.B_ElementChange:
            // 【EV_属性いずれか】属性の指定無し(無属性)はランダム
            case eSkillEff.B_Event:
            case eSkillEff.B_Sample:
            // 【EV_サンプルデータ式】
            case eSkillEff.B_DamageFixHp:
            case eSkillEff.B_Event_NonView:
            case eSkillEff.B_DamageFixSp:
            //【SP固定ダメージ】
            {
                // In group 1, several of these effects map to eSkillCalcType.None in GetCalcKind:
                // B_Revival, B_Death, B_Event, B_Event_NonView, B_Sample, B_ElementChange, B_Cure
                // and B_Dispel. Being in this group therefore does not imply a damage or recovery
                // calculation.
                res = 1;
            }
            break;


            // The C_Add, C_Resist, C_Plus, rate, absorb and cut kinds below all share the group 2
            // body. The C_Resist values returned by eElementKindExtension.GetResistKind always
            // fall in this group.
            case eSkillEff.C_AddHuman:
            case eSkillEff.C_AddAngel:
            case eSkillEff.C_AddFly:
            case eSkillEff.C_AddMonster:
            case eSkillEff.C_AddBeast:
            case eSkillEff.C_AddBug:
            case eSkillEff.C_AddWater:

            case eSkillEff.C_AddMachine:
            case eSkillEff.C_AddMineral:
            case eSkillEff.C_AddGod:
            case eSkillEff.C_AddMagic:


            //　炎属性に対して ※パッシブ用　弐
            case eSkillEff.C_ResistFire:
            //　水属性に対して
            case eSkillEff.C_ResistWater:
            //　地属性に対して
            case eSkillEff.C_ResistEarth:
            //　光属性に対して
            case eSkillEff.C_ResistLight:
            //　闇属性に対して
            case eSkillEff.C_ResistDark:
            //　無属性に対して
            case eSkillEff.C_ResistNormal:
            //　弱点属性に対して
            case eSkillEff.C_ResistWeak:

            case eSkillEff.C_ResistFaint:
            //　気絶 対して
            case eSkillEff.C_ResistSleep:           //　睡眠 対して
            case eSkillEff.C_ResistFreeze:          //　凍結 対して
            case eSkillEff.C_ResistBlind:           //　暗闇 対して
            case eSkillEff.C_ResistSilence:     //　沈黙 対して
            case eSkillEff.C_ResistPoison:          //毒 対して
            case eSkillEff.C_ResistMindEye:         //MindEye
            case eSkillEff.C_ResistJam:             //　威圧 対して
            case eSkillEff.C_ResistMiasma:              //　瘴気 対して
            case eSkillEff.C_ResistCurse:           //呪い 対して
            case eSkillEff.C_ResistVanish:              //　影浸 対して
            case eSkillEff.C_ResistBrand:           //　烙印 対して
            case eSkillEff.C_ResistDeath:           //　死 対して

            case eSkillEff.C_PlusHp:
            //※パッシブ ・HP増大
            case eSkillEff.C_PlusSp:
            //・SP増大
            case eSkillEff.C_PlusAttack:
            //・攻撃力増大
            case eSkillEff.C_PlusGuard:
            //・防御力増大
            case eSkillEff.C_PlusSpeed:
            //・素早さ増大
            case eSkillEff.C_PlusSplit:
            //・分裂回復量増大
            case eSkillEff.C_PlusAvoid:
            //・回避力増大
            case eSkillEff.C_PlusCritical:
            //・クリティカル発動率
            case eSkillEff.C_PlusCriticalDamage:
            //・クリティカル追加ダメージ
            case eSkillEff.C_PlusStamina:
            //スタミナ消費軽減　効果値は5固定
            case eSkillEff.C_OneRateUp:
            //誰か一人 割合UP
            case eSkillEff.C_FiveRateUp:
            //パーティ全体HP割合UP
            case eSkillEff.C_DamageAbsorb:
            //ダメージ吸収の割合
            case eSkillEff.C_DamageCut:
            //ダメージカットの割合
            {
                // In group 2, none of these kinds appears in GetBuffKind, CheckFlagClear or
                // GetCalcKind. They get None, false and None there.
                res = 2;
            }
            break;
        }

        return res;
    }
    /// <summary>
    /// Translates an A_ status effect into the buff kind used to track it. B_ and C_ effects and
    /// None_0 return eBuffKind.None, so testing for None separates state effects from all others.
    /// </summary>
    public static eBuffKind GetBuffKind(this eSkillEff _e)
    {
        eBuffKind res = eBuffKind.None;

        switch (_e)
        {
            case eSkillEff.A_Attack_Buff: res = eBuffKind.Attack_Buff; break;
            case eSkillEff.A_Guard_Buff: res = eBuffKind.Guard_Buff; break;
            case eSkillEff.A_Speed_Buff: res = eBuffKind.Speed_Buff; break;
            case eSkillEff.A_Critical_Buff: res = eBuffKind.Critical_Buff; break;
            case eSkillEff.A_Attack_Debuff: res = eBuffKind.Attack_Debuff; break;
            case eSkillEff.A_Guard_Debuff: res = eBuffKind.Guard_Debuff; break;
            case eSkillEff.A_Speed_Debuff: res = eBuffKind.Speed_Debuff; break;
            case eSkillEff.A_Faint: res = eBuffKind.Faint; break;
            case eSkillEff.A_Sleep: res = eBuffKind.Sleep; break;
            case eSkillEff.A_Freeze: res = eBuffKind.Freeze; break;
            case eSkillEff.A_Blind: res = eBuffKind.Blind; break;
            case eSkillEff.A_Silence: res = eBuffKind.Silence; break;
            case eSkillEff.A_Poison: res = eBuffKind.Poison; break;
            case eSkillEff.A_Jam: res = eBuffKind.Jam; break;
            case eSkillEff.A_Miasma: res = eBuffKind.Miasma; break;
            case eSkillEff.A_Curse: res = eBuffKind.Curse; break;
            case eSkillEff.A_Vanish: res = eBuffKind.Vanish; break;
            case eSkillEff.A_Brand: res = eBuffKind.Brand; break;
            case eSkillEff.A_AutoCure: res = eBuffKind.AutoCure; break;
            case eSkillEff.A_AutoRevival: res = eBuffKind.AutoRevival; break;
            case eSkillEff.A_Runaway: res = eBuffKind.Runaway; break;
            case eSkillEff.A_Immune: res = eBuffKind.Immune; break;
            case eSkillEff.A_Shield: res = eBuffKind.Shield; break;
            case eSkillEff.A_Invincible: res = eBuffKind.Invincible; break;
            case eSkillEff.A_Fight: res = eBuffKind.Fight; break;
            case eSkillEff.A_Reflect: res = eBuffKind.Reflect; break;
            case eSkillEff.A_Secret: res = eBuffKind.Secret; break;
            case eSkillEff.A_Protect: res = eBuffKind.Protect; break;
            case eSkillEff.A_Rage: res = eBuffKind.Rage; break;
            case eSkillEff.A_Veil: res = eBuffKind.Veil; break;
            case eSkillEff.A_AntiBody: res = eBuffKind.AntiBody; break;
            case eSkillEff.A_MindEye: res = eBuffKind.MindEye; break;
            case eSkillEff.A_Provoke: res = eBuffKind.Provoke; break;
        }

        return res;
    }

    public static bool CheckFlagClear(this eSkillEff _e)
    {
        // Starts false and becomes true for every A_ state and every listed B_ effect, since all
        // these labels share one body. C_ passives, B_ElementChange and None_0 keep false.
        bool flag = false;

        switch (_e)
        {
            // 全てのStack系効果を無効にするフラグが立つ
            case eSkillEff.A_Attack_Buff:
            case eSkillEff.A_Guard_Buff:
            case eSkillEff.A_Speed_Buff:
            case eSkillEff.A_Critical_Buff:
            case eSkillEff.A_Attack_Debuff:
            case eSkillEff.A_Guard_Debuff:
            case eSkillEff.A_Speed_Debuff:
            case eSkillEff.A_Faint:
            case eSkillEff.A_Sleep:
            case eSkillEff.A_Freeze:
            case eSkillEff.A_Blind:
            case eSkillEff.A_Silence:
            case eSkillEff.A_Poison:
            case eSkillEff.A_Jam:
            case eSkillEff.A_Miasma:
            case eSkillEff.A_Curse:
            case eSkillEff.A_Vanish:
            case eSkillEff.A_Brand:
            // B_Death sits inside the block of A_ states but reaches the same true branch, so
            // moving it between the two commented blocks changes nothing.
            case eSkillEff.B_Death:
            case eSkillEff.A_AutoCure:
            case eSkillEff.A_AutoRevival:
            case eSkillEff.A_Runaway:
            case eSkillEff.A_Immune:
            case eSkillEff.A_Shield:
            case eSkillEff.A_Invincible:
            case eSkillEff.A_Fight:
            case eSkillEff.A_Reflect:
            case eSkillEff.A_Secret:
            case eSkillEff.A_Protect:
            case eSkillEff.A_Rage:
            case eSkillEff.A_Veil:
            case eSkillEff.A_AntiBody:
            case eSkillEff.A_MindEye:
            case eSkillEff.A_Provoke:
            // 全てのDamage系効果を無効にするフラグが立つ
            case eSkillEff.B_Recovary:
            case eSkillEff.B_Damage:
            case eSkillEff.B_DamageEx:
            case eSkillEff.B_DamageRate:
            case eSkillEff.B_Cure:
            case eSkillEff.B_Dispel:
            case eSkillEff.B_Revival:
            case eSkillEff.B_SpRecovary:
            case eSkillEff.B_SpRecovaryAlive:
            case eSkillEff.B_SpRecovaryBuf:
            case eSkillEff.B_DamageMindEye:
            case eSkillEff.B_Event:
            case eSkillEff.B_Sample:
            case eSkillEff.B_DamageFixHp:
            case eSkillEff.B_Event_NonView:
            case eSkillEff.B_DamageFixSp:
            {
                flag = true;
            }
            break;
        }

        return flag;
    }

    public static eSkillCalcType GetCalcKind(this eSkillEff _e)
    {
        // Starts at None and overwrites it only for the damage, recovery and fixed-damage effects.
        // For example, B_DamageEx yields DamageTransfix, which CheckDamage counts as damage.
        // B_DamageFixHp yields Damage_FixHP, which CheckDamage does not include.
        eSkillCalcType res = eSkillCalcType.None;

        switch (_e)
        {
            // 【通常ダメージ】範囲
            case eSkillEff.B_Damage: res = eSkillCalcType.Damage; break;
            // 【通常ダメージ・複】範囲
            case eSkillEff.B_DamageEx: res = eSkillCalcType.DamageTransfix; break;
            // 【通常ダメージ・割】割合
            case eSkillEff.B_DamageRate: res = eSkillCalcType.DamageRate; break;
            // 【MindEyeダメージ】
            case eSkillEff.B_DamageMindEye: res = eSkillCalcType.DamageMindEye; break;
            // 【HP固定ダメージ】固定値
            case eSkillEff.B_DamageFixHp: res = eSkillCalcType.Damage_FixHP; break;




            // 【HP回復】
            case eSkillEff.B_Recovary: res = eSkillCalcType.HpRecovary; break;
            // 【SP回復】
            case eSkillEff.B_SpRecovary: res = eSkillCalcType.SpRecovary; break;
            // 【SP回復分散】
            case eSkillEff.B_SpRecovaryAlive: res = eSkillCalcType.SpRecovaryAlive; break;
            // 【SP回復(BUF有効時)】
            case eSkillEff.B_SpRecovaryBuf: res = eSkillCalcType.SpRecovaryBuff; break;
            // 【SP固定ダメージ】固定値
            case eSkillEff.B_DamageFixSp: res = eSkillCalcType.Damage_FixSP; break;













            // 蘇生
            case eSkillEff.B_Revival:
            // 覚醒スキル用
            case eSkillEff.B_Event_NonView:
            // These labels, together with B_Revival and B_Event_NonView above, only break and
            // leave res at None. CheckOther therefore returns true for them, and none of them
            // produces eSkillCalcType.Revival here.
            case eSkillEff.B_Death:
            case eSkillEff.B_Event:
            {

            }
            break;

            // B_Sample also exits with None, the same result as the block above. B_ElementChange,
            // B_Cure and B_Dispel have no label and also end with None.
            case eSkillEff.B_Sample:
            // サンプルデータによる分岐効果
            break;
        }

        return res;
    }
}
