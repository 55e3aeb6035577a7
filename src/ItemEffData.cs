/*
 * Defines integer-coded item effect kinds and turns an effect kind plus two numbers into localized
 * text, for equipment and for materials, and decides whether two effects count as the same one.
 * Both text methods pick a locale text key from the kind and put the second value into the 【値】
 * placeholder. For the eight Buf_ kinds, TribeUp and ElementUp, they also cast the first value to
 * a BattleScene enum and insert its name. The first value therefore acts as a sub-kind only for
 * those ten kinds, and CheckEqual compares it only for them too.
 */
using System;
using System.Xml.Serialization;

//エフェクトマスタ
public class ItemEffData
{
	// パラメータの種類
	public enum eItemEffKind :int
	{
		/// <summary>
		/// None is -1 rather than 0, yet both text methods still give it its own key (90 and 91),
		/// while CheckEqual returns false for it.
		/// </summary>
		None		= -1,
		HpMax		=	0,		//最大HP
		HpMaxRate	=	1,
		Attack		=	2,		//攻撃力
		AttackRate	=	3,
		Guard		=	4,		//防御力
		GuardRate	=	5,
		Speed		=	6,		//俊敏性
		Split		=	7,		//分裂
		Avoid		=	8,		//回避率
		/// <summary>
		/// The Buf_ members come as four base kinds and four _2 variants; each variant shares its
		/// base kind's text keys but still counts as a separate kind in CheckEqual.
		/// </summary>
		Critical	=	9,		//クリティカル率
		CriticalDamage=	10,		//クリティカル率への補正
		Sp			=	11,		//開始時SP
		Stamina		=	12,		//スタミナ回復
		Exp			=	13,		//経験値獲得量
		Gold		=	14,		//ゴールド獲得量
		Drop		=	15,		//ドロップ率
		RecovaryUp	=	16,		//回復量
		Dispel		=	17,		//デバフ解除
		Blood		=	18,		//吸収
		AutoRecovary=	19,		//自動回復
		Reflect		=	20,		//反射
		Buf_Attack_Self=21,		//バフカテゴリの数値(攻)
		Buf_Attack_Enemy=22,
		Buf_Damage_Self=23,		//バフカテゴリの数値(被)
		Buf_Damage_Enemy=24,
		Buf_Attack_Self_2=25,	//バフカテゴリの数値(攻)[ブースト]
		Buf_Attack_Enemy_2=26,
		Buf_Damage_Self_2=27,	//バフカテゴリの数値(被)[ブースト]
		Buf_Damage_Enemy_2=28,
		BattlePower	=	29,		//戦闘力
		TribeUp		=	30,
		ElementUp	=	31,
		BossUp		=	32,

	}

	/// <summary>
	/// Eight matches the count of Buf_ members, 21 through 28; none of these three lengths is read
	/// in this file.
	/// </summary>
	public const int BUFF_KIND_LENGTH = 8;
	public const int TRIBE_KIND_LENGTH = 1;
	public const int ELEMENT_KIND_LENGTH = 1;
}

public static class eItemEffKindExtension
{
    /// <summary>
	/// 装備テキスト
	/// </summary>
	public static string GetEquipText(this ItemEffData.eItemEffKind _e, int _value_1, int _value_2)
	{
		// -1 marks kinds with no single template here: the eight Buf_ kinds, TribeUp, ElementUp
		// and any value outside the enum.
		int match_key = -1;
		string ret_text = string.Empty;
		switch (_e)
		{
			// Keys mostly pair up, even here and the next odd number in GetMaterialText; Speed is
			// the exception, with 105 here and 104 there.
			case ItemEffData.eItemEffKind.None: match_key = 90; break;
			case ItemEffData.eItemEffKind.HpMax: match_key = 92; break;
			case ItemEffData.eItemEffKind.HpMaxRate: match_key = 94; break;
			case ItemEffData.eItemEffKind.Attack: match_key = 96; break;
			case ItemEffData.eItemEffKind.AttackRate: match_key = 98; break;
			case ItemEffData.eItemEffKind.Guard: match_key = 100; break;
			case ItemEffData.eItemEffKind.GuardRate: match_key = 102; break;
			case ItemEffData.eItemEffKind.Speed: match_key = 105; break;
			case ItemEffData.eItemEffKind.Split: match_key = 106; break;
			case ItemEffData.eItemEffKind.Avoid: match_key = 108; break;
			case ItemEffData.eItemEffKind.Critical: match_key = 110; break;
			case ItemEffData.eItemEffKind.CriticalDamage: match_key = 112; break;
			case ItemEffData.eItemEffKind.Sp: match_key = 114; break;
			case ItemEffData.eItemEffKind.Stamina: match_key = 116; break;
			case ItemEffData.eItemEffKind.Exp: match_key = 118; break;
			case ItemEffData.eItemEffKind.Gold: match_key = 120; break;
			case ItemEffData.eItemEffKind.Drop: match_key = 122; break;
			case ItemEffData.eItemEffKind.RecovaryUp: match_key = 124; break;
			case ItemEffData.eItemEffKind.Dispel: match_key = 126; break;
			case ItemEffData.eItemEffKind.Blood: match_key = 128; break;
			case ItemEffData.eItemEffKind.AutoRecovary: match_key = 130; break;
			case ItemEffData.eItemEffKind.Reflect: match_key = 132; break;
			case ItemEffData.eItemEffKind.BattlePower: match_key = 142; break;
			case ItemEffData.eItemEffKind.BossUp: match_key = 148; break;
		}
		// Plain kinds fill only 【値】, so _value_1 has no effect on their text.
		if (match_key != -1)
		{
			ret_text = LocaleTextNames.GetLocaleText(match_key).Replace("【値】", _value_2.ToString());
		}

		// Runs after the first switch, but none of its cases overlap with it, so text built above
		// is kept and the ten compound kinds start from an empty string.
		switch (_e)
		{
			case ItemEffData.eItemEffKind.Buf_Attack_Self:
			case ItemEffData.eItemEffKind.Buf_Attack_Enemy:
			case ItemEffData.eItemEffKind.Buf_Damage_Self:
			case ItemEffData.eItemEffKind.Buf_Damage_Enemy:
			case ItemEffData.eItemEffKind.Buf_Attack_Self_2:
			case ItemEffData.eItemEffKind.Buf_Attack_Enemy_2:
			case ItemEffData.eItemEffKind.Buf_Damage_Self_2:
			case ItemEffData.eItemEffKind.Buf_Damage_Enemy_2:
				// The key depends only on whether the kind is Attack or Damage and Self or Enemy,
				// so a boost variant gets the same text as its base; for example
				// Buf_Damage_Enemy_2 gives 140.
				switch (_e)
				{
					case ItemEffData.eItemEffKind.Buf_Attack_Self:
					case ItemEffData.eItemEffKind.Buf_Attack_Self_2:
						match_key = 134;
						break;
					case ItemEffData.eItemEffKind.Buf_Attack_Enemy:
					case ItemEffData.eItemEffKind.Buf_Attack_Enemy_2:
						match_key = 138;
						break;
					case ItemEffData.eItemEffKind.Buf_Damage_Self:
					case ItemEffData.eItemEffKind.Buf_Damage_Self_2:
						match_key = 136;
						break;
					case ItemEffData.eItemEffKind.Buf_Damage_Enemy:
					case ItemEffData.eItemEffKind.Buf_Damage_Enemy_2:
						match_key = 140;
						break;
				}
				// _value_1 is taken as a BattleScene.eBuffKind and its GetName result replaces
				// 【バフ】.
				ret_text = LocaleTextNames.GetLocaleText(match_key).Replace("【値】", _value_2.ToString()).Replace("【バフ】", ((BattleScene.eBuffKind)_value_1).GetName());
				break;
			case ItemEffData.eItemEffKind.TribeUp:
				// Same pattern with key 144, where _value_1 is read as a tribe kind for 【種族】.
				ret_text = LocaleTextNames.GetLocaleText(144).Replace("【値】", _value_2.ToString()).Replace("【種族】", ((BattleScene.eTribeKind)_value_1).GetName());
				break;
			case ItemEffData.eItemEffKind.ElementUp:
				// Key 146, with _value_1 read as an element kind for 【属性】.
				ret_text = LocaleTextNames.GetLocaleText(146).Replace("【値】", _value_2.ToString()).Replace("【属性】", ((BattleScene.eElementKind)_value_1).GetName());
				break;
		}
		// マイナス表記
		if (_value_2 < 0)
		{
			// ToString already supplies the minus sign, so every '+' in the text is removed; if a
			// template read "+【値】", -5 would first give "+-5" and then "-5".
			ret_text = ret_text.Replace("+", string.Empty);
		}
		// Every defined kind is caught by one of the two switches, so the result is empty only for
		// values outside the enum.
		return ret_text;
	}

	/// <summary>
	/// 素材テキスト
	/// </summary>
	public static string GetMaterialText(this ItemEffData.eItemEffKind _e, int _value_1, int _value_2)
	{
		int match_key = -1;
		// The note from key 150 is appended to every non-empty result.
		string note_text = LocaleTextNames.GetLocaleText(150);
		switch (_e)
		{
			case ItemEffData.eItemEffKind.None: match_key = 91; break;
			case ItemEffData.eItemEffKind.HpMax: match_key = 93; break;
			case ItemEffData.eItemEffKind.HpMaxRate: match_key = 95; break;
			case ItemEffData.eItemEffKind.Attack: match_key = 97; break;
			case ItemEffData.eItemEffKind.AttackRate: match_key = 99; break;
			case ItemEffData.eItemEffKind.Guard: match_key = 101; break;
			case ItemEffData.eItemEffKind.GuardRate: match_key = 103; break;
			case ItemEffData.eItemEffKind.Speed: match_key = 104; break;
			case ItemEffData.eItemEffKind.Split: match_key = 107; break;
			case ItemEffData.eItemEffKind.Avoid: match_key = 109; break;
			case ItemEffData.eItemEffKind.Critical: match_key = 111; break;
			case ItemEffData.eItemEffKind.CriticalDamage: match_key = 113; break;
			case ItemEffData.eItemEffKind.Sp: match_key = 115; break;
			case ItemEffData.eItemEffKind.Stamina: match_key = 117; break;
			case ItemEffData.eItemEffKind.Exp: match_key = 119; break;
			case ItemEffData.eItemEffKind.Gold: match_key = 121; break;
			case ItemEffData.eItemEffKind.Drop: match_key = 123; break;
			case ItemEffData.eItemEffKind.RecovaryUp: match_key = 125; break;
			case ItemEffData.eItemEffKind.Dispel: match_key = 127; break;
			case ItemEffData.eItemEffKind.Blood: match_key = 129; break;
			case ItemEffData.eItemEffKind.AutoRecovary: match_key = 131; break;
			case ItemEffData.eItemEffKind.Reflect: match_key = 133; break;
			case ItemEffData.eItemEffKind.BattlePower: match_key = 143; break;
			case ItemEffData.eItemEffKind.BossUp: match_key = 149; break;
		}
		if (match_key != -1)
		{
			// Returns at once, so plain kinds never reach the second switch; unlike GetEquipText,
			// no '+' is removed for negative values.
			return LocaleTextNames.GetLocaleText(match_key).Replace("【値】", _value_2.ToString()) + note_text;
		}

		switch (_e)
		{
			case ItemEffData.eItemEffKind.Buf_Attack_Self:
			case ItemEffData.eItemEffKind.Buf_Attack_Enemy:
			case ItemEffData.eItemEffKind.Buf_Damage_Self:
			case ItemEffData.eItemEffKind.Buf_Damage_Enemy:
			case ItemEffData.eItemEffKind.Buf_Attack_Self_2:
			case ItemEffData.eItemEffKind.Buf_Attack_Enemy_2:
			case ItemEffData.eItemEffKind.Buf_Damage_Self_2:
			case ItemEffData.eItemEffKind.Buf_Damage_Enemy_2:
				switch (_e)
				{
					case ItemEffData.eItemEffKind.Buf_Attack_Self:
					case ItemEffData.eItemEffKind.Buf_Attack_Self_2:
						match_key = 135;
						break;
					case ItemEffData.eItemEffKind.Buf_Attack_Enemy:
					case ItemEffData.eItemEffKind.Buf_Attack_Enemy_2:
						match_key = 139;
						break;
					case ItemEffData.eItemEffKind.Buf_Damage_Self:
					case ItemEffData.eItemEffKind.Buf_Damage_Self_2:
						match_key = 137;
						break;
					case ItemEffData.eItemEffKind.Buf_Damage_Enemy:
					case ItemEffData.eItemEffKind.Buf_Damage_Enemy_2:
						match_key = 141;
						break;
				}
				// The keys follow the equipment keys plus one (135, 139, 137, 141), and the buff
				// name is filled in the same way.
				return LocaleTextNames.GetLocaleText(match_key).Replace("【値】", _value_2.ToString()).Replace("【バフ】", ((BattleScene.eBuffKind)_value_1).GetName()) + note_text;
			case ItemEffData.eItemEffKind.TribeUp:
				return LocaleTextNames.GetLocaleText(145).Replace("【値】", _value_2.ToString()).Replace("【種族】", ((BattleScene.eTribeKind)_value_1).GetName()) + note_text;
			case ItemEffData.eItemEffKind.ElementUp:
				return LocaleTextNames.GetLocaleText(147).Replace("【値】", _value_2.ToString()).Replace("【属性】", ((BattleScene.eElementKind)_value_1).GetName()) + note_text;
		}
		// Reached only for values outside the enum, and here the note is not appended.
		return string.Empty;
	}

	/// <summary>
	/// 同一効果か判定
	/// </summary>
	public static bool CheckEqual(this ItemEffData.eItemEffKind _e, int _e_kind, ItemEffData.eItemEffKind _e_2, int _e_kind_2)
	{
		// For plain kinds only the kinds have to match, so _e_kind and _e_kind_2 are ignored.
		switch (_e)
		{
			case ItemEffData.eItemEffKind.HpMax:
			case ItemEffData.eItemEffKind.HpMaxRate:
			case ItemEffData.eItemEffKind.Attack:
			case ItemEffData.eItemEffKind.AttackRate:
			case ItemEffData.eItemEffKind.Guard:
			case ItemEffData.eItemEffKind.GuardRate:
			case ItemEffData.eItemEffKind.Speed:
			case ItemEffData.eItemEffKind.Split:
			case ItemEffData.eItemEffKind.Avoid:
			case ItemEffData.eItemEffKind.Critical:
			case ItemEffData.eItemEffKind.CriticalDamage:
			case ItemEffData.eItemEffKind.Sp:
			case ItemEffData.eItemEffKind.Stamina:
			case ItemEffData.eItemEffKind.Exp:
			case ItemEffData.eItemEffKind.Gold:
			case ItemEffData.eItemEffKind.Drop:
			case ItemEffData.eItemEffKind.RecovaryUp:
			case ItemEffData.eItemEffKind.Dispel:
			case ItemEffData.eItemEffKind.Blood:
			case ItemEffData.eItemEffKind.AutoRecovary:
			case ItemEffData.eItemEffKind.Reflect:
			case ItemEffData.eItemEffKind.BattlePower:
			case ItemEffData.eItemEffKind.BossUp:
				// For example, Attack and AttackRate are different, and Attack with any sub-kinds
				// equals Attack.
				return _e == _e_2;
		}

		switch (_e)
		{
			case ItemEffData.eItemEffKind.Buf_Attack_Self:
			case ItemEffData.eItemEffKind.Buf_Attack_Enemy:
			case ItemEffData.eItemEffKind.Buf_Damage_Self:
			case ItemEffData.eItemEffKind.Buf_Damage_Enemy:
			case ItemEffData.eItemEffKind.Buf_Attack_Self_2:
			case ItemEffData.eItemEffKind.Buf_Attack_Enemy_2:
			case ItemEffData.eItemEffKind.Buf_Damage_Self_2:
			case ItemEffData.eItemEffKind.Buf_Damage_Enemy_2:
			case ItemEffData.eItemEffKind.TribeUp:
			case ItemEffData.eItemEffKind.ElementUp:
				// Compound kinds must also share a sub-kind: TribeUp with 2 and TribeUp with 3
				// differ, and Buf_Attack_Self never equals Buf_Attack_Self_2.
				return _e == _e_2 && _e_kind == _e_kind_2;
		}
		// None and values outside the enum return false, even when they are compared with
		// themselves.
		return false;
	}
}
