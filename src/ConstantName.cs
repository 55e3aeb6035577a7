using UnityEngine;

/// <summary>
/// 共通の定数・名称
/// Numbers shared by the menu, shop and battle screens. Each enum value is the number the code
/// already uses for the same thing (SaveDataManager columns, ItemUIDataView kinds, AudioName SE
/// numbers), so the two can be mixed freely.
/// </summary>
public static class ConstantName
{
	/// <summary>
	/// キャラクターのステータス種類（装備画面のステータス行）
	/// Row n of the equip status window (status_1 .. status_10) shows kind n; row 0 is the name.
	/// </summary>
	public enum CaraBattleStatus
	{
		CaraStatusHP = 1,			// HP
		CaraStatusSP,				// SP
		CaraStatusAVOID,			// 回避
		CaraStatusSTRENGTH,			// 攻撃
		CaraStatusDEXTERITY,		// 防御
		CaraStatusSPEED,			// 速度
		CaraStatusSPLIT,			// 分割
		CaraStatusCRITICAL,			// クリティカル率
		CaraStatusCRITICALDAMAGE,	// クリティカルダメージ
		CaraStatusSTAMINA,			// スタミナ
	}

	/// <summary>
	/// キャラクターの装備枠（SaveDataManager.m_chara_sh の列）
	/// </summary>
	public enum CharaEquip
	{
		CE_WEAPON = SaveDataManager.CHARA_KIND_SH_WEAPON,	// 武器
		CE_ARMOR = SaveDataManager.CHARA_KIND_SH_ARMOR,		// 防具
		CE_RING = SaveDataManager.CHARA_KIND_SH_RING,		// 装飾品
		// The first passive slot; the second one is ST_WEAPON_A + 1.
		ST_WEAPON_A = SaveDataManager.CHARA_KIND_SH_SKILL_0,	// パッシブ枠
	}

	/// <summary>
	/// アイテム種類（ItemUIDataView.ITEM_KIND_*）
	/// </summary>
	public enum ItemKind
	{
		Weapon = ItemUIDataView.ITEM_KIND_WEAPON,		// 武器
		Armor = ItemUIDataView.ITEM_KIND_ARMOR,			// 防具
		Ring = ItemUIDataView.ITEM_KIND_RING,			// 装飾品
		Passive = ItemUIDataView.ITEM_KIND_PASSIVE,		// パッシブ
		// The number of kinds above (weapon, armour, ring, passive). The equip page passes it as
		// ItemScrollList's list kind in skill mode, where 4 is the passive list.
		ItemKindCount = 4,
	}

	/// <summary>
	/// アイテム表示の要素数（ItemUIDataView の _list_length に渡す値）
	/// </summary>
	public enum ItemListKind
	{
		// One entry to show; 0 would hide the icon and the data.
		Info = 1,
	}

	/// <summary>
	/// 装備画面のアイテム表示種類（ItemUIDataView.LIST_KIND_*）
	/// </summary>
	public enum ItemListOwnedKind
	{
		Equip = ItemUIDataView.LIST_KIND_EQUIP_CHANGE_SMALL,			// 装備変更（小窓）
		EquipDetail = ItemUIDataView.LIST_KIND_EQUIP_CHANGE_DELTA,	// 装備変更（詳細）
	}

	/// <summary>
	/// 効果音番号（AudioName.eSeName の番号）
	/// </summary>
	public enum SE
	{
		// QUESTION: the number of the sound played when an equipment change is confirmed can't be
		// worked out from the code; -1 plays nothing (AudioName gives an empty name).
		Decide_Attack = -1,
	}

	//! カーソル移動音
	// QUESTION: inferred, not proven: SE00 is one of the four UI sounds AudioManager keeps playing
	// through a stop (with se01 cancel, se72, se97 save), and se01 and se72 are used elsewhere for
	// cancel and decide, which leaves se00 for the cursor.
	private const int SE_CURSOR_MOVE = 0;

	//! 決定音
	// se72 is what the code plays directly where a repeated press commits (party slot, guard
	// command, title touch), the same place other screens call GetSE_Cursor(false).
	private const int SE_CURSOR_DECIDE = 72;

	/// <summary>
	/// カーソル音の番号を取得
	/// True (the default) when the selection moved to another entry: the cursor sound. False when
	/// the entry already chosen was pressed again: the decide sound.
	/// </summary>
	public static int GetSE_Cursor(bool _move = true)
	{
		return _move ? SE_CURSOR_MOVE : SE_CURSOR_DECIDE;
	}

	//---------------------------------------------------------
	// テキストの色
	//---------------------------------------------------------

	/// <summary>
	/// 通常の文字色
	/// </summary>
	public static Color GetTextColor_Default()
	{
		// White, as the battle's status font for a value equal to its base (BattleScene.SituationSetup.cs),
		// where the equip and shop previews use this colour.
		return Color.white;
	}

	/// <summary>
	/// 使用不可などの灰色（ボタン・アイコンの非選択色と同じ半分の明るさ）
	/// </summary>
	public static Color GetTextColor_Gray()
	{
		return new Color(0.5f, 0.5f, 0.5f);
	}

	/// <summary>
	/// 警告などの赤色（所持金不足、宝箱の名前強調）
	/// </summary>
	public static Color GetTextColor_Red()
	{
		return new Color(1f, 0.0f, 0.0f);
	}

	/// <summary>
	/// 強調の青色（解放済みパッシブ枠の見出し）
	/// </summary>
	public static Color GetTextColor_Blue()
	{
		// QUESTION: no blue is used anywhere else in the code; plain blue is a stand-in value.
		return new Color(0.0f, 0.0f, 1f);
	}

	/// <summary>
	/// ステータス上昇の色
	/// </summary>
	public static Color GetTextColor_StatusUp()
	{
		// Red, as the battle's status font for a value above its base (BattleScene.SituationSetup.cs).
		return GetTextColor_Red();
	}

	/// <summary>
	/// ステータス下降の色
	/// </summary>
	public static Color GetTextColor_StatusDown()
	{
		// Blue, as the battle's status font for a value below its base (BattleScene.SituationSetup.cs).
		return GetTextColor_Blue();
	}
}
