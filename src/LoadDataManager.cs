/*
 * Holds the game's master data tables in memory and answers lookups against them. Each Load_
 * method reads one table from an EventManager stream. A table starts with a record count and is
 * followed by records that each begin with an id; the table ends when that id equals
 * DataManager.LOAD_END_VALUE. Fields are read in a fixed order that must match the stream exactly.
 * The public arrays are indexed with the column constants declared below. The helper methods turn
 * item ids, levels, event flags and CacheManager state into names, prices, growth totals,
 * learnable skills, BGM choices and minimap icons, and each one that reads a table needs that
 * table loaded first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;



/// <summary>
/// Derives from SingletonMonoBehaviour, so other code reaches the loaded tables through
/// LoadDataManager.Instance. Chara_CheckSlotLearn and Quest_GetName also go through Instance rather
/// than this.
/// </summary>
public class LoadDataManager : SingletonMonoBehaviour<LoadDataManager>
{
	// Script 参照
	LoadDataManagerObject	SelfData;


	////////////////////////////////////////////////////////////////
	//
	//		変数
	//
	////////////////////////////////////////////////////////////////
	// データ格納用
	[System.NonSerialized] public string[,] m_talk_s;
	/// <summary>
	/// Holds the scale and X/Y position for each talk entry, in columns TALK_F_*. The row index is
	/// the talk id itself, the same row used in m_talk_s.
	/// </summary>
	[System.NonSerialized] public float[,] m_talk_f;

	/// <summary>
	/// The passive tables share the passive id as their first index. m_passive_i and
	/// m_passive_eff_b add a second index, 0 or 1, for the two effect slots (PASSIVE_DATA_LENGTH).
	/// </summary>
	[System.NonSerialized] public string[,] m_passive_s;
	/// <summary>
	/// Every column of this table is read from the stream with a short cast, which the _sh suffix
	/// reflects. The column indices are PASSIVE_SH_*.
	/// </summary>
	[System.NonSerialized] public int[,] m_passive_sh;
	[System.NonSerialized] public int[,,] m_passive_i;
	[System.NonSerialized] public bool[,,] m_passive_eff_b;
	[System.NonSerialized] public bool[,] m_passive_b;

	/// <summary>
	/// The skill tables share the skill id as their first index. m_skill_eff, m_skill_eff_f and
	/// m_skill_eff_b add a second index, 0 or 1, for the skill's two effects (SKILL_EFF_LENGTH).
	/// </summary>
	[System.NonSerialized] public string[,] m_skill_s;
	[System.NonSerialized] public int[,] m_skill_i;
	[System.NonSerialized] public int[,,] m_skill_eff;
	[System.NonSerialized] public float[,,] m_skill_eff_f;
	[System.NonSerialized] public bool[,,] m_skill_eff_b;
	[System.NonSerialized] public bool[,] m_skill_b;

	/// <summary>
	/// Holds the experience value for each level, stored at index level-1. Load_ExpData and
	/// Exp_GetNextNeedValue both apply that offset.
	/// </summary>
	[System.NonSerialized] public int[] m_exp_i;

	/// <summary>
	/// Jagged tables indexed [equipment kind][index][column], where the kind is EQUIP_KIND_* and
	/// the index is the item id minus that kind's offset (0, 100 or 200). The outer arrays are
	/// created only when the weapon kind is loaded.
	/// </summary>
	[System.NonSerialized] public int[][][] m_equip_i;
	[System.NonSerialized] public string[][][] m_equip_s;
	/// <summary>
	/// Holds ten bools per item (EQUIP_USER_LENGTH), read in stream order. The table stores them
	/// without interpreting them.
	/// </summary>
	[System.NonSerialized] public bool[][][] m_equip_user;

	/// <summary>
	/// The material row is the item id minus MATERIAL_ID_SUB, so material id 305 sits in row 5.
	/// </summary>
	[System.NonSerialized] public int[,] m_material_i;
	[System.NonSerialized] public string[,] m_material_s;

	[System.NonSerialized] public int[,] m_chara_i;
	[System.NonSerialized] public string[,] m_chara_s;
	/// <summary>
	/// Indexed [growth type 0..8, level band 0..5, stat kind GROW_KIND_*]. Grow_CalcData sums these
	/// per-level gains across the bands.
	/// </summary>
	[System.NonSerialized] public int[,,] m_grow_i;

	/// <summary>
	/// Quest rows are indexed by quest id. m_quset_reward holds three reward slots per quest, each
	/// with a kind and a value column.
	/// </summary>
	[System.NonSerialized] public int[,] m_quset_i;
	[System.NonSerialized] public string[,] m_quset_s;
	[System.NonSerialized] public int[,,] m_quset_reward;

	/// <summary>
	/// Encounter rows are packed in load order, not placed by id. The id read first goes into
	/// ENCOUNT_I_CTRL. m_encount_enemy is [row, 5 enemy slots, id/rate/alive].
	/// </summary>
	[System.NonSerialized] public int[,] m_encount_i;
	[System.NonSerialized] public int[,,] m_encount_enemy;

	/// <summary>
	/// Effect rows are indexed by effect id, and the four tables share that row.
	/// </summary>
	[System.NonSerialized] public string[,] m_effect_s;
	[System.NonSerialized] public int[,] m_effect_i;
	[System.NonSerialized] public bool[,] m_effect_b;
	[System.NonSerialized] public float[,] m_effect_f;

	/// <summary>
	/// Enemy rows are indexed by enemy id. m_enemy_skill holds 4 skill rows per enemy, m_enemy_drop
	/// holds 2 drop rows of 4 columns, and m_enemy_resist holds 19 resistance columns.
	/// </summary>
	[System.NonSerialized] public string[,] m_enemy_s;
	[System.NonSerialized] public int[,] m_enemy_i;
	[System.NonSerialized] public bool[,] m_enemy_b;
	[System.NonSerialized] public int[,] m_enemy_resist;
	[System.NonSerialized] public int[,,] m_enemy_skill;
	[System.NonSerialized] public int[,] m_enemy_passive;
	[System.NonSerialized] public int[,,] m_enemy_drop;

	/// <summary>
	/// Map rows are packed in load order. m_map_data_eff[row] is either null or an array of {effect
	/// id, flag} pairs for that map.
	/// </summary>
	[System.NonSerialized] public string[,] m_map_data_s;
	[System.NonSerialized] public int[,] m_map_data_i;
	[System.NonSerialized] public int[][][] m_map_data_eff;

	/// <summary>
	/// Map text rows are packed in load order. The string array and the int table share the row
	/// index.
	/// </summary>
	[System.NonSerialized] public string[] m_map_text_s;
	[System.NonSerialized] public int[,] m_map_text_i;

	/// <summary>
	/// Map effect rows are indexed by the map effect id stored in the map data pairs.
	/// </summary>
	[System.NonSerialized] public string[] m_map_eff_s;
	[System.NonSerialized] public int[,] m_map_eff_i;
	[System.NonSerialized] public bool[,] m_map_eff_b;

	/// <summary>
	/// Shop rows are packed in load order, with m_shop_id holding each row's shop id. A row's item
	/// id array and flag array always have the same length, and entries at the same position belong
	/// together.
	/// </summary>
	[System.NonSerialized] public string[] m_shop_text;
	[System.NonSerialized] public int[] m_shop_id;
	[System.NonSerialized] public int[][] m_shop_item_id;
	[System.NonSerialized] public int[][] m_shop_item_flag;

	/// <summary>
	/// Treasure rows are indexed by treasure id. m_treasure_item holds two item slots per treasure,
	/// each with kind, id and count columns.
	/// </summary>
	[System.NonSerialized] public string[,] m_treasure_s;
	[System.NonSerialized] public int[,] m_treasure_i;
	[System.NonSerialized] public int[,,] m_treasure_item;


	/// <summary>
	/// Skill and passive learning rows are packed in load order, with nine LEARN_* columns each.
	/// The character id is in column 0.
	/// </summary>
	[System.NonSerialized] public int[,] m_learn_skill;
	[System.NonSerialized] public int[,] m_learn_passive;

	/// <summary>
	/// Warp rows are indexed by warp id. m_warp_text holds the display text for the same row.
	/// </summary>
	[System.NonSerialized] public int[,] m_warp_i;
	[System.NonSerialized] public string[] m_warp_text;

	/// <summary>
	/// Minimap icon rows are stored as shorts, in stream order. m_map_icon_name holds the label for
	/// the same row.
	/// </summary>
	[System.NonSerialized] public short[,] m_map_icon;
	[System.NonSerialized] public string[] m_map_icon_name;



	////////////////////////////////////////////////////////////////
	//
	//		固定値
	//
	////////////////////////////////////////////////////////////////
	public const int LOAD_DATA_LENGTH = 23;


	// イベントトーク
	public const int TALK_S_NAME = 0;
	public const int TALK_S_EFF = 1;
	public const int TALK_S_LENGTH = 2;

	public const int TALK_F_SCALE = 0;
	public const int TALK_F_POS_X = 1;
	public const int TALK_F_POS_Y = 2;
	public const int TALK_F_LENGTH = 3;


	// スキル
	public const int SKILL_S_NAME = 0;
	public const int SKILL_S_TEXT = 1;
	public const int SKILL_S_LENGTH = 2;

	/// <summary>
	/// Column 0 of m_skill_i. Other classes can only read it through Skill_GetLostSpValue.
	/// </summary>
	private const int SKILL_I_SP = 0;
	public const int SKILL_I_KIND = 1;
	public const int SKILL_I_CALC = 2;
	public const int SKILL_I_POWER = 3;
	public const int SKILL_I_COUNT = 4;
	public const int SKILL_I_ELEMENT = 5;
	public const int SKILL_I_TARGET_KIND = 6;
	public const int SKILL_I_TRANSFIX_KIND = 7;
	public const int SKILL_I_TRANSFIX_TARGET = 8;
	public const int SKILL_I_TIMING = 9;
	public const int SKILL_I_ADD_CRITICAL = 10;
	public const int SKILL_I_EFF_ID = 11;
	public const int SKILL_I_ICON_ID = 12;
	public const int SKILL_I_ICON_COUNT = 13;
	public const int SKILL_I_ICON_KIND = 14;
	public const int SKILL_I_STACK_LOST_KIND = 15;
	/// <summary>
	/// m_skill_i has columns 0 to 15.
	/// </summary>
	public const int SKILL_I_LENGTH = 16;

	/// <summary>
	/// These are the columns of the third dimension of m_skill_eff, and both effect slots use them.
	/// EFF_SUB_ID is filled in the second effect pass of Load_SkillData; the others are filled in
	/// the first pass.
	/// </summary>
	public const int SKILL_I_EFF_KIND = 0;
	public const int SKILL_I_EFF_TARGET = 1;
	public const int SKILL_I_EFF_FLAG = 2;
	public const int SKILL_I_FLAG_TARGET = 3;
	public const int SKILL_I_FLAG_RATE = 4;
	public const int SKILL_I_EFF_TURN = 5;
	public const int SKILL_I_EFF_VALUE = 6;
	public const int SKILL_I_EFF_SUB_ID = 7;
	public const int SKILL_I_LENGTH_2 = 8;

	/// <summary>
	/// Each skill carries exactly two effect slots, and both effect loops in Load_SkillData iterate
	/// over this count.
	/// </summary>
	public const int SKILL_EFF_LENGTH = 2;


	public const int SKILL_B_TARGET_ALL = 0;
	public const int SKILL_B_TRANSFIX = 1;
	public const int SKILL_B_STACK_LOST = 2;
	public const int SKILL_B_ONE_DRAW = 3;
	public const int SKILL_B_AVOID_DISABLE = 4;
	public const int SKILL_B_LENGTH = 5;

	public const int SKILL_EFF_B_EFF_ONCE = 0;
	public const int SKILL_EFF_B_MISS_SHOT = 1;
	private const int SKILL_EFF_B_LENGTH = 2;

	public const int SKILL_EFF_F_EFF_DELAY = 0;
	private const int SKILL_EFF_F_LENGTH = 1;

	/// <summary>
	/// These are values of the SKILL_I_TARGET_KIND column. Skill_CheckTargetEnemy and
	/// Skill_CheckTargetSelfOnly compare against them.
	/// </summary>
	private const int SKILL_I_TARGET_SELF = 0;
	private const int SKILL_I_TARGET_FRIEND = 1;
	private const int SKILL_I_TARGET_ENEMY = 2;

	public const int SKILL_I_FLG_TARGET_SELECT = 0;
	public const int SKILL_I_FLG_TARGET_SELF = 1;

	/// <summary>
	/// Skill_GetSkillTargetName switches the same SKILL_I_TARGET_KIND column on these values 0 to
	/// 2.
	/// </summary>
	public const int SKILL_I_EFF_TARGET_SELECT = 0;
	public const int SKILL_I_EFF_TARGET_FRIEND = 1;
	public const int SKILL_I_EFF_TARGET_ENEMY = 2;
	public const int SKILL_I_EFF_TARGET_SELF = 3;
	public const int SKILL_I_EFF_TARGET_RANDOM = 4;

	public const int SKILL_I_TIMING_DEFAULT = 0;
	public const int SKILL_I_TIMING_FIRST = 1;
	public const int SKILL_I_TIMING_LAST = 2;


	// パッシブ
	public const int PASSIVE_S_NAME = 0;
	public const int PASSIVE_S_EV_0 = 1;
	public const int PASSIVE_S_EV_1 = 2;
	public const int PASSIVE_S_TEXT = 3;
	public const int PASSIVE_S_LENGTH = 4;

	/// <summary>
	/// These are the columns of m_passive_sh. ALBUM_ID through FLG_VALUE are read before the effect
	/// slots, and the three ICON columns are read after the text.
	/// </summary>
	public const int PASSIVE_SH_ALBUM_ID = 0;
	public const int PASSIVE_SH_TIMING = 1;
	public const int PASSIVE_SH_VALUE = 2;
	public const int PASSIVE_SH_FLG_TARGET = 3;
	public const int PASSIVE_SH_FLG_KIND = 4;
	public const int PASSIVE_SH_FLG_VALUE = 5;
	public const int PASSIVE_SH_ICON_ID = 6;
	public const int PASSIVE_SH_ICON_COUNT = 7;
	public const int PASSIVE_SH_ICON_KIND = 8;
	public const int PASSIVE_SH_LENGTH = 9;

	public const int PASSIVE_I_EFF_KIND = 0;
	public const int PASSIVE_I_EFF_TARGET = 1;
	public const int PASSIVE_I_EFF_RATE = 2;
	public const int PASSIVE_I_EFF_TURN = 3;
	public const int PASSIVE_I_EFF_VALUE = 4;
	public const int PASSIVE_I_EFF_COUNT = 5;
	public const int PASSIVE_I_EFF_ID = 6;
	public const int PASSIVE_I_DELAY = 7;
	public const int PASSIVE_I_LENGTH = 8;

	/// <summary>
	/// These are the per-effect-slot flags in m_passive_eff_b. They are read interleaved with the
	/// int fields of the same slot.
	/// </summary>
	public const int PASSIVE_EFF_B_DUPLICATE = 0;
	public const int PASSIVE_EFF_B_REMOVE = 1;
	public const int PASSIVE_EFF_B_EFF_ONCE = 2;
	public const int PASSIVE_EFF_B_LENGTH = 3;

	public const int PASSIVE_B_VIEW_ONCE = 0;
	private const int PASSIVE_B_STOP_BUFF_PROC = 1;
	private const int PASSIVE_B_LENGTH = 2;

	/// <summary>
	/// A passive has two effect slots. Load_EnemyData also uses this value doubled (4) as the
	/// number of skill rows per enemy.
	/// </summary>
	public const int PASSIVE_DATA_LENGTH = 2;


	// 武器・防具（リング）共通
	public const int EQUIP_I_ID = 0;
	public const int EQUIP_I_ALBUM_ID = 1;
	private const int EQUIP_I_VALUE = 2;
	public const int EQUIP_I_KIND = 3;
	public const int EQUIP_I_BUY = 4;
	public const int EQUIP_I_SELL = 5;
	private const int EQUIP_I_STR_NEED_GOLD_1 = 6;
	private const int EQUIP_I_STR_NEED_GOLD_2 = 7;
	private const int EQUIP_I_STR_NEED_GOLD_3 = 8;
	private const int EQUIP_I_STR_NEED_GOLD_4 = 9;
	private const int EQUIP_I_STR_NEED_GOLD_5 = 10;
	public const int EQUIP_I_STR_EFF_KIND = 11;
	public const int EQUIP_I_STR_EFF_VALUE_TYPE = 12;
	public const int EQUIP_I_STR_EFF_VALUE_1 = 13;
	private const int EQUIP_I_STR_EFF_VALUE_2 = 14;
	private const int EQUIP_I_STR_EFF_VALUE_3 = 15;
	private const int EQUIP_I_STR_EFF_VALUE_4 = 16;
	private const int EQUIP_I_STR_EFF_VALUE_5 = 17;
	public const int EQUIP_I_EFF = 18;
	public const int EQUIP_I_EFF_VALUE_1 = 19;
	public const int EQUIP_I_EFF_VALUE_2 = 20;
	private const int EQUIP_I_VALUE_STR_PLUS_1 = 21;
	private const int EQUIP_I_VALUE_STR_PLUS_2 = 22;
	private const int EQUIP_I_VALUE_STR_PLUS_3 = 23;
	private const int EQUIP_I_VALUE_STR_PLUS_4 = 24;
	private const int EQUIP_I_VALUE_STR_PLUS_5 = 25;
	public const int EQUIP_I_ICON_ID = 26;
	public const int EQUIP_I_LENGTH = 27;

	public const int EQUIP_S_NAME = 0;
	public const int EQUIP_S_TEXT = 1;
	public const int EQUIP_S_LENGTH = 2;

	public const int EQUIP_USER_LENGTH = 10;

	/// <summary>
	/// There are five strength levels, one per column in each of the five-column groups above.
	/// </summary>
	public const int EQUIP_STR_LEVEL = 5;


	public const int EQUIP_KIND_WEAPON = 0;
	public const int EQUIP_KIND_ARMOR = 1;
	public const int EQUIP_KIND_RING = 2;
	public const int EQUIP_KIND_LENGTH = 3;

	/// <summary>
	/// Item ids are split into ranges: 0–99 are weapons, 100–199 are armor, 200–299 are rings, and
	/// MATERIAL_ID_SUB (300) and above are materials. Item_*, Equip_GetIndex, Load_EquipData and
	/// Shop_GetItemIDs all branch on these bounds.
	/// </summary>
	public const int WEAPON_ID_SUB = 0;
	public const int ARMOR_ID_SUB = 100;
	public const int RING_ID_SUB = 200;


	// 素材
	public const int MATERIAL_I_ID = 0;
	public const int MATERIAL_I_ALBUM_ID = 1;
	private const int MATERIAL_I_KIND = 2;
	public const int MATERIAL_I_BUY = 3;
	public const int MATERIAL_I_SELL = 4;
	private const int MATERIAL_I_HAVE_LIMIT = 5;
	public const int MATERIAL_I_EFF_TYPE = 6;
	public const int MATERIAL_I_EFF_VALUE_1 = 7;
	public const int MATERIAL_I_EFF_VALUE_2 = 8;
	public const int MATERIAL_I_ICON_ID = 9;
	public const int MATERIAL_I_LENGTH = 10;

	public const int MATERIAL_S_NAME = 0;
	public const int MATERIAL_S_TEXT = 1;
	public const int MATERIAL_S_LENGTH = 2;

	public const int MATERIAL_ID_SUB = 300;

	/// <summary>
	/// These are the values of the MATERIAL_I_KIND column. Material_GetKindName switches on the
	/// same values 0 to 3, written as literals.
	/// </summary>
	private const int MATERIAL_KIND_DROPITEM = 0;
	private const int MATERIAL_KIND_SPECIAL = 1;
	private const int MATERIAL_KIND_TREASURE = 2;
	private const int MATERIAL_KIND_QUEST = 3;


	// キャラデータ
	public const int CHARA_I_ELEMENT = 0;
	public const int CHARA_I_LEVEL = 1;
	public const int CHARA_I_CRITICAL_RATE = 2;
	public const int CHARA_I_CRITICAL_DAMAGE = 3;
	public const int CHARA_I_SPLIT = 4;
	public const int CHARA_I_AVOID_RATE = 5;
	public const int CHARA_I_STAMINA = 6;
	public const int CHARA_I_SP = 7;
	public const int CHARA_I_GROW_HP = 8;
	public const int CHARA_I_GROW_ATTACK = 9;
	public const int CHARA_I_GROW_GUARD = 10;
	public const int CHARA_I_GROW_SPEED = 11;
	public const int CHARA_I_INTEND_GUARD = 12;
	public const int CHARA_I_INTEND_RECOVARY = 13;
	public const int CHARA_I_INTEND_BUF = 14;
	public const int CHARA_I_INTEND_JAMMING = 15;
	public const int CHARA_I_WEAPON = 16;
	public const int CHARA_I_ARMOR = 17;
	public const int CHARA_I_RING = 18;
	public const int CHARA_I_SKILL_0 = 19;
	public const int CHARA_I_SKILL_1 = 20;
	public const int CHARA_I_NORMAL_ATTACK = 21;
	/// <summary>
	/// CHARA_I_SLOT_1 and CHARA_I_SLOT_2 are adjacent columns. Chara_CheckSlotLearn adds a slot
	/// number 0 or 1 to the first to reach either one.
	/// </summary>
	public const int CHARA_I_SLOT_1 = 22;
	private const int CHARA_I_SLOT_2 = 23;
	public const int CHARA_SLOT_LENGTH = 2;
	public const int CHARA_I_LENGTH = 24;

	public const int CHARA_S_NAME = 0;
	public const int CHARA_S_LENGTH = 1;

	public const int GROW_KIND_HP = 0;
	public const int GROW_KIND_ATTACK = 1;
	public const int GROW_KIND_GUARD = 2;
	public const int GROW_KIND_SPEED = 3;
	private const int GROW_KIND_LENGTH = 4;
	/// <summary>
	/// Each GROW_LEVEL_n is the first level of a 10-level band. Grow_CalcData subtracts them from
	/// the level to count how many levels fall in each band.
	/// </summary>
	private const int GROW_LEVEL_1 = 1;
	private const int GROW_LEVEL_2 = 11;
	private const int GROW_LEVEL_3 = 21;
	private const int GROW_LEVEL_4 = 31;
	private const int GROW_LEVEL_5 = 41;
	private const int GROW_LEVEL_6 = 51;
	private const int GROW_LEVEL_LENGTH = 6;
	/// <summary>
	/// There are nine growth types. Grow_CalcData takes the type 1-based and subtracts one before
	/// indexing.
	/// </summary>
	private const int GROW_TYPE_LENGTH = 9;

	// クエストデータ
	private const int QUEST_I_SORT_ID = 0;
	public const int QUEST_I_RELEASE_1 = 1;
	public const int QUEST_I_RELEASE_2 = 2;
	public const int QUEST_I_CLEAR_KIND = 3;
	public const int QUEST_I_CLEAR_VALUE_1 = 4;
	public const int QUEST_I_CLEAR_VALUE_2 = 5;
	public const int QUEST_I_REWARD_FLAG = 6;
	public const int QUEST_I_ACCEPT_FLAG = 7;
	private const int QUEST_I_LENGTH = 8;

	private const int QUEST_S_NAME = 0;
	public const int QUEST_S_TEXT = 1;
	private const int QUEST_S_LENGTH = 2;

	/// <summary>
	/// Each quest has three reward slots, each holding a kind column and a value column.
	/// </summary>
	public const int QUEST_REWARD_KIND = 0;
	public const int QUEST_REWARD_VALUE = 1;
	private const int QUEST_REWARD_KIND_LENGTH = 2;
	public const int QUEST_REWARD_LENGTH = 3;

	private const int QUEST_CLEAR_KIND_NONE = 0;
	public const int QUEST_CLEAR_KIND_FLAG = 1;
	public const int QUEST_CLEAR_KIND_STRENGTH = 2;
	public const int QUEST_CLEAR_KIND_USE_SKILL = 3;
	public const int QUEST_CLEAR_KIND_USE_PASSIVE = 4;
	public const int QUEST_CLEAR_KIND_TOTAL_KILL = 5;
	public const int QUEST_CLEAR_KIND_MAX_DAMAGE = 6;
	public const int QUEST_CLEAR_KIND_ENEMY_KILL = 7;
	public const int QUEST_CLEAR_KIND_GET_PASSIVE = 8;
	public const int QUEST_CLEAR_KIND_BUY_ITEM = 9;

	private const int QUEST_REWARD_KIND_NONE = 0;
	public const int QUEST_REWARD_KIND_ITEM = 1;
	public const int QUEST_REWARD_KIND_GOLD = 2;
	public const int QUEST_REWARD_KIND_GEM = 3;
	public const int QUEST_REWARD_KIND_PASSIVE = 4;
	private const int QUEST_REWARD_KIND_FLAG = 5;

	// エンカウントデータ
	public const int ENCOUNT_I_CTRL = 0;
	public const int ENCOUNT_I_ID = 1;
	public const int ENCOUNT_I_RATE = 2;
	public const int ENCOUNT_I_FLAG = 3;
	public const int ENCOUNT_I_SKIP_FLAG = 4;
	public const int ENCOUNT_I_BACK_IMAGE = 5;
	private const int ENCOUNT_I_BGM = 6;
	private const int ENCOUNT_I_SE = 7;
	public const int ENCOUNT_I_MENU_BG = 8;
	public const int ENCOUNT_I_RATE_KIND = 9;
	private const int ENCOUNT_I_ESC_KIND = 10;
	private const int ENCOUNT_I_LENGTH = 11;

	/// <summary>
	/// These are the columns for each of the five enemy slots of an encounter. ALIVE is stored as 1
	/// or 0.
	/// </summary>
	private const int ENCOUNT_ENEMY_ID = 0;
	private const int ENCOUNT_ENEMY_RATE = 1;
	public const int ENCOUNT_ENEMY_ALIVE = 2;
	private const int ENCOUNT_ENEMY_KIND_LENGTH = 3;
	public const int ENCOUNT_ENEMY_LENGTH = 5;

	/// <summary>
	/// These are the values of ENCOUNT_I_ESC_KIND. The two Encount_CheckEsc methods test for
	/// DISABLE and SUCCESS, and DEF (0) matches neither.
	/// </summary>
	private const int ENCOUNT_ESC_KIND_DEF = 0;
	private const int ENCOUNT_ESC_KIND_DISABLE = 1;
	private const int ENCOUNT_ESC_KIND_SUCCESS = 2;

	// エフェクトデータ
	public const int EFFECT_S_PREFAB = 0;
	private const int EFFECT_S_LENGTH = 1;

	public const int EFFECT_I_ACTION = 0;
	public const int EFFECT_I_LAYER_KIND = 1;
	public const int EFFECT_I_LAYER_PRIORITY = 2;
	private const int EFFECT_I_LENGTH = 3;

	public const int EFFECT_B_LOOP = 0;
	public const int EFFECT_B_LAYER_ENTRY = 1;
	private const int EFFECT_B_LENGTH = 2;

	public const int EFFECT_F_SPEED = 0;
	public const int EFFECT_F_FIELD_SCALE = 1;
	public const int EFFECT_F_BATTLE_SCALE = 2;
	public const int EFFECT_F_FIXED_Z = 3;
	private const int EFFECT_F_LENGTH = 4;

	// 敵データ
	public const int ENEMY_S_NAME = 0;
	public const int ENEMY_S_EFFECT = 1;
	private const int ENEMY_S_LENGTH = 2;

	public const int ENEMY_I_ELEMENT = 0;
	public const int ENEMY_I_HP = 1;
	public const int ENEMY_I_ATTACK = 2;
	public const int ENEMY_I_GUARD = 3;
	public const int ENEMY_I_SPEED = 4;
	public const int ENEMY_I_SPILT = 5;
	public const int ENEMY_I_AVOID = 6;
	public const int ENEMY_I_CRITICAL = 7;
	public const int ENEMY_I_CRITICAL_DAMAGE = 8;
	public const int ENEMY_I_EXP = 9;
	public const int ENEMY_I_GOLD = 10;
	public const int ENEMY_I_SCALE = 11;
	public const int ENEMY_I_INTEND_GUARD = 12;
	public const int ENEMY_I_INTEND_RECOVARY = 13;
	public const int ENEMY_I_INTEND_SUPPORT = 14;
	public const int ENEMY_I_INTEND_JAMMING = 15;
	public const int ENEMY_I_TRIBE_0 = 16;
	public const int ENEMY_I_TRIBE_1 = 17;
	public const int ENEMY_I_NORMAL_SKILL_ID = 18;
	public const int ENEMY_I_NORMAL_MOTION = 19;
	public const int ENEMY_I_Y_COR_POS = 20;
	private const int ENEMY_I_LENGTH = 21;

	public const int ENEMY_B_BOSS = 0;
	public const int ENEMY_B_QUEST = 1;
	private const int ENEMY_B_LENGTH = 2;

	/// <summary>
	/// These are the columns of each enemy drop row. Each enemy has ENEMY_DROP_LENGTH (2) drop
	/// rows.
	/// </summary>
	public const int ENEMY_DROP_ID = 0;
	public const int ENEMY_DROP_RATE = 1;
	public const int ENEMY_DROP_MIN = 2;
	public const int ENEMY_DROP_MAX = 3;
	private const int ENEMY_DROP_KIND_LENGTH = 4;
	public const int ENEMY_DROP_LENGTH = 2;

	/// <summary>
	/// These are the resistance columns, in the order the stream supplies them.
	/// Enemy_GetElementResist uses FIRE through NORMAL, Enemy_GetWeakResist uses WEAK through
	/// BRAND, and Enemy_GetDeathResist uses DEATH.
	/// </summary>
	private const int ENEMY_RESIST_FIRE = 0;
	private const int ENEMY_RESIST_WATER = 1;
	private const int ENEMY_RESIST_EARTH = 2;
	private const int ENEMY_RESIST_LIGHT = 3;
	private const int ENEMY_RESIST_DARK = 4;
	private const int ENEMY_RESIST_NORMAL = 5;
	private const int ENEMY_RESIST_WEAK = 6;
	private const int ENEMY_RESIST_FAINT = 7;
	private const int ENEMY_RESIST_SLEEP = 8;
	private const int ENEMY_RESIST_FREEZE = 9;
	private const int ENEMY_RESIST_BLIND = 10;
	private const int ENEMY_RESIST_SILENCE = 11;
	private const int ENEMY_RESIST_POISON = 12;
	private const int ENEMY_RESIST_JAMMING = 13;
	private const int ENEMY_RESIST_MIASMA = 14;
	private const int ENEMY_RESIST_CURSE = 15;
	private const int ENEMY_RESIST_VANISH = 16;
	private const int ENEMY_RESIST_BRAND = 17;
	private const int ENEMY_RESIST_DEATH = 18;
	private const int ENEMY_RESIST_LENGTH = 19;

	/// <summary>
	/// These are the columns of each enemy skill row. Enemy_GetSkillMotion matches on ID and
	/// returns MOTION.
	/// </summary>
	public const int ENEMY_SKILL_ID = 0;
	public const int ENEMY_SKILL_FLAG = 1;
	public const int ENEMY_SKILL_FLAG_VALUE = 2;
	private const int ENEMY_SKILL_MOTION = 3;
	private const int ENEMY_SKILL_KIND_LENGTH = 4;
	public const int ENEMY_SKILL_LENGTH = 4;

	/// <summary>
	/// Each enemy holds five passive ids in m_enemy_passive.
	/// </summary>
	public const int ENEMY_PASSIVE_ID = 0;
	public const int ENEMY_PASSIVE_LENGTH = 5;

	// マップデータ
	private const int MAP_DATA_I_ID = 0;
	private const int MAP_DATA_I_BGM = 1;
	private const int MAP_DATA_I_BGM_EV_FLAG_1 = 2;
	private const int MAP_DATA_I_BGM_EV_1 = 3;
	private const int MAP_DATA_I_BGM_EV_FLAG_2 = 4;
	private const int MAP_DATA_I_BGM_EV_2 = 5;
	private const int MAP_MENU_BG = 6;
	private const int MAP_DATA_I_LENGTH = 7;
	public const int MAP_DATA_S_NAME = 0;
	public const int MAP_DATA_S_RES = 1;
	private const int MAP_DATA_S_LENGTH = 2;
	/// <summary>
	/// MAP_DATA_EFF_ID and MAP_DATA_EFF_FLAG name positions 0 and 1 of each stored pair.
	/// Load_MapData and Map_GetEffID index those positions with the literals 0 and 1.
	/// </summary>
	private const int MAP_DATA_EFF_ID = 0;
	private const int MAP_DATA_EFF_FLAG = 1;
	private const int MAP_DATA_EFF_LENGTH = 2;

	// マップテキストデータ
	private const int MAP_TEXT_I_ID = 0;
	private const int MAP_TEXT_I_FLAG = 1;
	private const int MAP_TEXT_I_LENGTH = 2;

	// マップエフェクト
	public const int MAP_EFF_AC = 0;
	private const int MAP_EFF_TIME_MIN = 1;
	private const int MAP_EFF_TIME_MAX = 2;
	public const int MAP_EFF_POS_KIND = 3;
	public const int MAP_EFF_POS_X = 4;
	public const int MAP_EFF_POS_Y = 5;
	public const int MAP_EFF_SCALE_X = 6;
	public const int MAP_EFF_SCALE_Y = 7;
	private const int MAP_EFF_LAYER_KIND = 8;
	private const int MAP_EFF_LAYER_LEVEL = 9;
	public const int MAP_EFF_LAYER_Z = 10;
	private const int MAP_EFF_LENGTH = 11;
	public const int MAP_EFF_B_TRAKING = 0;
	public const int MAP_EFF_B_LOOP = 1;
	public const int MAP_EFF_B_RESTART = 2;
	private const int MAP_EFF_B_RANDOM_PLAY = 3;
	private const int MAP_EFF_B_LAYER_ENTRY = 4;
	private const int MAP_EFF_B_LENGTH = 5;

	// 宝箱データ
	public const int TREASURE_I_ID = 0;
	public const int TREASURE_I_MAP_ID = 1;
	public const int TREASURE_I_MAP_X = 2;
	public const int TREASURE_I_MAP_Y = 3;
	public const int TREASURE_I_ANIM_CLOSE_ID = 4;
	public const int TREASURE_I_ANIM_OPEN_ID = 5;
	public const int TREASURE_I_ANIM_CLOSE_SPEED = 6;
	public const int TREASURE_I_ANIM_OPEN_SPEED = 7;
	public const int TREASURE_I_ICON_KIND = 8;
	private const int TREASURE_I_LENGTH = 9;
	public const int TREASURE_ITEM_KIND = 0;
	public const int TREASURE_ITEM_ID = 1;
	public const int TREASURE_ITEM_COUNT = 2;
	private const int TREASURE_ITEM_KIND_LENGTH = 3;
	/// <summary>
	/// Each treasure has two item slots. Load_TreasureData loops over them using the literal 2.
	/// </summary>
	public const int TREASURE_ITEM_LENGTH = 2;
	/// <summary>
	/// These are the values of the TREASURE_ITEM_KIND column. NONE is 4, not 3.
	/// </summary>
	public const int TREASURE_ITEM_KIND_GOLD = 0;
	public const int TREASURE_ITEM_KIND_ITEM = 1;
	public const int TREASURE_ITEM_KIND_PASSIVE = 2;
	public const int TREASURE_ITEM_KIND_NONE = 4;
	public const int TREASURE_S_ANIM_NAME = 0;
	private const int TREASURE_S_LENGTH = 1;

	// 習得データ
	private const int LEARN_CHARA_ID = 0;
	private const int LEARN_QUEST_ID = 1;
	private const int LEARN_ID = 2;
	private const int LEARN_LEVEL = 3;
	private const int LEARN_LOST_LEVEL = 4;
	private const int LEARN_FLAG = 5;
	private const int LEARN_LOST_FLAG = 6;
	private const int LEARN_KIND = 7;
	private const int LEARN_PREV_ID = 8;
	private const int LEARN_LENGTH = 9;
	/// <summary>
	/// These are the values returned by Learn_GetKind.
	/// </summary>
	public const int LEARN_KIND_DEF = 0;
	public const int LEARN_KIND_STR = 1;


	// 移動データ
	public const int WARP_I_SORT_ID = 0;
	public const int WARP_I_FLAG = 1;
	public const int WARP_I_MAP_ID = 2;
	public const int WARP_I_LOCALE_ID = 3;
	public const int WARP_I_ICON_ID = 4;
	private const int WARP_I_LENGTH = 5;

	// マップアイコン
	private const int MAP_ICON_ID = 0;
	private const int MAP_ICON_IMG = 1;
	private const int MAP_ICON_FLAG = 2;
	private const int MAP_ICON_X = 3;
	private const int MAP_ICON_Y = 4;
	private const int MAP_ICON_TEXT_X = 5;
	private const int MAP_ICON_TEXT_Y = 6;
	private const int MAP_ICON_LENGTH = 7;


	// 列番号の名前（上の定数と同じ値）
	public enum LOAD_SKILL_S { NAME = SKILL_S_NAME }
	public enum LOAD_PASSIVE_S { NAME = PASSIVE_S_NAME }
	public enum sSkillInfoNo { Detail = SKILL_S_TEXT }
	public enum sPassiveInfoNo { Detail = PASSIVE_S_TEXT }
	public enum iSkillInfoNo { Type = SKILL_I_KIND, Power = SKILL_I_POWER, Num = SKILL_I_COUNT, Attribute = SKILL_I_ELEMENT }
	public enum LOAD_WARP { SORT_GROUP = WARP_I_SORT_ID, FLAG = WARP_I_FLAG, ICON = WARP_I_ICON_ID }
	public enum EEffectS { DATA = EFFECT_S_PREFAB }
	public enum EEffectI { DATA = EFFECT_I_ACTION }
	public enum EEffectB { DATA = EFFECT_B_LOOP }
	public enum eCharaLoadInt { AutoProcAttack = CHARA_I_NORMAL_ATTACK }
	/// <summary>
	/// Each member equals a column constant, so casting a member to int indexes m_enemy_i. Split
	/// takes its value from ENEMY_I_SPILT, and Tribe1 takes its value from ENEMY_I_TRIBE_0 (column
	/// 16).
	/// </summary>
	public enum eEnemyLoadInt
	{
		Element = ENEMY_I_ELEMENT,
		Hp = ENEMY_I_HP,
		Attack = ENEMY_I_ATTACK,
		Guard = ENEMY_I_GUARD,
		Speed = ENEMY_I_SPEED,
		Split = ENEMY_I_SPILT,
		Avoid = ENEMY_I_AVOID,
		CriticalRate = ENEMY_I_CRITICAL,
		CriticalDamage = ENEMY_I_CRITICAL_DAMAGE,
		Tribe1 = ENEMY_I_TRIBE_0,
		AutoProcAttack = ENEMY_I_NORMAL_SKILL_ID,
	}




	////////////////////////////////////////////////////////////////
	//
	//		初期処理
	//
	////////////////////////////////////////////////////////////////
	void Awake()
	{
		// CheckInstance is called before the ScriptableObject lookup runs.
		CheckInstance();

		// ScriptableObject 参照
		ScriptableObjectList	plist = Util.GetScriptableObjectList();
		// Caches this manager's LoadDataManagerObject from the shared ScriptableObject list that
		// Util returns.
		SelfData = plist.GetData<LoadDataManagerObject>();
	}



	////////////////////////////////////////////////////////////////
	//
	//		データロード
	//
	////////////////////////////////////////////////////////////////
	public void LoadDataEvent( string _file_name )
	{
		// Works through the EventManager singleton. The Load_ methods below instead read from
		// whichever EventManager is passed to them.
		EventManager	manager = SingletonMonoBehaviour<EventManager>.Instance;

		// 汎用イベントファイルを読み込み
		manager.SetEventer( "ev_data", _file_name );

		// 全てのイベントを一回ずつ実行
		manager.PlayEventAll();
	}




	////////////////////////////////////////////////////////////////
	//
	//		アイテム
	//
	////////////////////////////////////////////////////////////////
	public int Item_GetID( int _id )
	{
		// Strips the range offset to get a table index. For example, 150 gives 50, 250 gives 50
		// and 305 gives 5. Different ranges can yield the same index, so the result alone does not
		// identify the kind.
		if( _id < ARMOR_ID_SUB ){ return _id; }
		else if( _id < RING_ID_SUB ){ return _id - ARMOR_ID_SUB; }
		else if( _id < MATERIAL_ID_SUB ){ return _id - RING_ID_SUB; }
		return _id - MATERIAL_ID_SUB;
	}

	/// <summary>
	/// Uses the same range checks as Item_GetID. Equipment names come from the jagged m_equip_s,
	/// and material names come from the 2D m_material_s.
	/// </summary>
	public string Item_GetName( int _id )
	{
		if( _id < ARMOR_ID_SUB ){ return m_equip_s[EQUIP_KIND_WEAPON][_id][EQUIP_S_NAME]; }
		else if( _id < RING_ID_SUB ){ return m_equip_s[EQUIP_KIND_ARMOR][_id-ARMOR_ID_SUB][EQUIP_S_NAME]; }
		else if( _id < MATERIAL_ID_SUB ){ return m_equip_s[EQUIP_KIND_RING][_id-RING_ID_SUB][EQUIP_S_NAME]; }
		return m_material_s[_id-MATERIAL_ID_SUB,MATERIAL_S_NAME];
	}

	/// <summary>
	/// Uses the same id ranges. Buy prices are read from the stream at the long width, so they are
	/// not limited to 16 bits.
	/// </summary>
	public int Item_GetBuyPrice( int _id )
	{
		if( _id < ARMOR_ID_SUB ){ return m_equip_i[EQUIP_KIND_WEAPON][_id][EQUIP_I_BUY]; }
		else if( _id < RING_ID_SUB ){ return m_equip_i[EQUIP_KIND_ARMOR][_id-ARMOR_ID_SUB][EQUIP_I_BUY]; }
		else if( _id < MATERIAL_ID_SUB ){ return m_equip_i[EQUIP_KIND_RING][_id-RING_ID_SUB][EQUIP_I_BUY]; }
		return m_material_i[_id-MATERIAL_ID_SUB,MATERIAL_I_BUY];
	}

	/// <summary>
	/// Uses the same id ranges, returning the EQUIP_I_SELL or MATERIAL_I_SELL column.
	/// </summary>
	public int Item_GetSellPrice( int _id )
	{
		if( _id < ARMOR_ID_SUB ){ return m_equip_i[EQUIP_KIND_WEAPON][_id][EQUIP_I_SELL]; }
		else if( _id < RING_ID_SUB ){ return m_equip_i[EQUIP_KIND_ARMOR][_id-ARMOR_ID_SUB][EQUIP_I_SELL]; }
		else if( _id < MATERIAL_ID_SUB ){ return m_equip_i[EQUIP_KIND_RING][_id-RING_ID_SUB][EQUIP_I_SELL]; }
		return m_material_i[_id-MATERIAL_ID_SUB,MATERIAL_I_SELL];
	}

	public string Item_GetText( int _id )
	{
		int		kind = 0;
		int		index = _id;

		if( _id < ARMOR_ID_SUB )
		{
			index -= 0;
			kind = EQUIP_KIND_WEAPON;
			Util.UtilFS.Set( LocaleTextNames.GetLocaleText( LocaleTextNames.UTIL_WEAPON_ID ) );
		}
		else if( _id < RING_ID_SUB )
		{
			index -= ARMOR_ID_SUB;
			kind = EQUIP_KIND_ARMOR;
			Util.UtilFS.Set( LocaleTextNames.GetLocaleText( LocaleTextNames.UTIL_ARMOR_ID ) );
		}
		else if( _id < MATERIAL_ID_SUB )
		{
			index -= RING_ID_SUB;
			kind = EQUIP_KIND_RING;
			Util.UtilFS.Set( LocaleTextNames.GetLocaleText( LocaleTextNames.UTIL_RING_ID ) );
		}
		else
		{
			// Returns the material description with each "%r" turned into a newline, without
			// touching Util.UtilFS.
			return m_material_s[_id-MATERIAL_ID_SUB,MATERIAL_S_TEXT].Replace( "%r" , "\n" );
		}

		Util.UtilFS.Append( "　+" );
		Util.UtilFS.Append( m_equip_i[kind][index][EQUIP_I_VALUE] );

		// An EFF value of 0 means no effect, so no second line is added. Any other value is cast
		// to ItemEffData.eItemEffKind and formatted together with the two effect values.
		int eff = m_equip_i[kind][index][EQUIP_I_EFF];
		if( eff != 0 )
		{
			Util.UtilFS.Append( "\n" );
			Util.UtilFS.Append( eItemEffKindExtension.GetEquipText( (ItemEffData.eItemEffKind)eff , m_equip_i[kind][index][EQUIP_I_EFF_VALUE_1] , m_equip_i[kind][index][EQUIP_I_EFF_VALUE_2] ) );
		}
		return Util.UtilFS.ToString();
	}




	////////////////////////////////////////////////////////////////
	//
	//		トークデータ(EventID : 10011 - 10012)
	//
	////////////////////////////////////////////////////////////////
	public void Load_TalkData( EventManager _evt )
	{
		int		id;

		// Every loader begins the same way: it reads the record count and sizes its arrays with
		// it. The short cast makes each short-width value a signed 16-bit number, so markers such
		// as -1 survive as negatives.
		int		length = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
		m_talk_s = new string[ length , TALK_S_LENGTH ];
		m_talk_f = new float[ length , TALK_F_LENGTH ];

		while( true )
		{
			id = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			// Talk records are stored at row id, so every id must lie in 0..length-1 or the
			// assignment throws. Rows with no record keep their default null or 0.
			if( id == DataManager.LOAD_END_VALUE ){ break; }	// データロード完了

			// The name and EFF strings come first, then three floats. This read order is the
			// record layout in the stream.
			m_talk_s[ id , TALK_S_NAME ] = _evt.ReadEventString();
			m_talk_s[ id , TALK_S_EFF ] = _evt.ReadEventString();
			m_talk_f[ id , TALK_F_SCALE ] = _evt.GetReadEventFloatToShort( DataManager.EVENT_VALUE_LENGTH );
			m_talk_f[ id , TALK_F_POS_X ] = _evt.GetReadEventFloatToShort( DataManager.EVENT_VALUE_LENGTH );
			m_talk_f[ id , TALK_F_POS_Y ] = _evt.GetReadEventFloatToShort( DataManager.EVENT_VALUE_LENGTH );
		}
	}



	////////////////////////////////////////////////////////////////
	//
	//		パッシブデータ(EventID : 20005)
	//
	////////////////////////////////////////////////////////////////
	public void Load_PassiveData( EventManager _evt )
	{
		int		j;
		int		id;

		// Records are stored at row id, as in the talk loader. The read order below interleaves
		// the string, short, long and bool fields, and it must stay in this order.
		int		length = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
		m_passive_s = new string[ length , PASSIVE_S_LENGTH ];	// 名前、テキスト
		m_passive_sh = new int[ length , PASSIVE_SH_LENGTH ];
		m_passive_i = new int[ length , PASSIVE_DATA_LENGTH , PASSIVE_I_LENGTH ];
		m_passive_eff_b = new bool[ length , PASSIVE_DATA_LENGTH , PASSIVE_EFF_B_LENGTH ];
		m_passive_b = new bool[ length , PASSIVE_B_LENGTH ];

		while( true )
		{
			id = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			if( id == DataManager.LOAD_END_VALUE ){ break; }	// データロード完了

			// The album id is read before the name, even though the name's column is 0.
			m_passive_sh[ id , PASSIVE_SH_ALBUM_ID ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_passive_s[ id , PASSIVE_S_NAME ] = _evt.ReadEventString();
			m_passive_sh[ id , PASSIVE_SH_TIMING ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_passive_sh[ id , PASSIVE_SH_VALUE ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_passive_sh[ id , PASSIVE_SH_FLG_TARGET ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_passive_sh[ id , PASSIVE_SH_FLG_KIND ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_passive_sh[ id , PASSIVE_SH_FLG_VALUE ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );

			// Both effect slots are read in full one after the other. Each slot takes five ints, a
			// string, one int, two bools, an int, a bool and a final int.
			for( j=0; j<PASSIVE_DATA_LENGTH; j++ )
			{
				m_passive_i[ id , j , PASSIVE_I_EFF_KIND ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				m_passive_i[ id , j , PASSIVE_I_EFF_TARGET ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				m_passive_i[ id , j , PASSIVE_I_EFF_RATE ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				m_passive_i[ id , j , PASSIVE_I_EFF_TURN ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				// The effect value is the only per-slot field read at the long width.
				m_passive_i[ id , j , PASSIVE_I_EFF_VALUE ] = _evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH_LONG );

				// The slot's string sits in the middle of the slot. Slot 0's string goes to
				// PASSIVE_S_EV_0 and slot 1's goes to PASSIVE_S_EV_1.
				switch( j )
				{
					case 0:
						m_passive_s[ id , PASSIVE_S_EV_0 ] = _evt.ReadEventString();
						break;
					case 1:
						m_passive_s[ id , PASSIVE_S_EV_1 ] = _evt.ReadEventString();
						break;
				}

				m_passive_i[ id , j , PASSIVE_I_EFF_COUNT ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				m_passive_eff_b[ id , j , PASSIVE_EFF_B_DUPLICATE ]	= _evt.GetReadEventBool();
				m_passive_eff_b[ id , j , PASSIVE_EFF_B_REMOVE ]	= _evt.GetReadEventBool();
				m_passive_i[ id , j , PASSIVE_I_EFF_ID ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				m_passive_eff_b[ id , j , PASSIVE_EFF_B_EFF_ONCE ]	= _evt.GetReadEventBool();
				m_passive_i[ id , j , PASSIVE_I_DELAY ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			}

			// After both slots come the description, three icon shorts and two flags.
			m_passive_s[ id , PASSIVE_S_TEXT ] = _evt.ReadEventString();
			m_passive_sh[ id , PASSIVE_SH_ICON_ID ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_passive_sh[ id , PASSIVE_SH_ICON_COUNT ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_passive_sh[ id , PASSIVE_SH_ICON_KIND ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_passive_b[ id , PASSIVE_B_VIEW_ONCE ] = _evt.GetReadEventBool();
			m_passive_b[ id , PASSIVE_B_STOP_BUFF_PROC ] = _evt.GetReadEventBool();
		}
	}


	// 死亡使用
	public bool Passive_CheckDeadUse( int _id )
	{
		bool		b;

		// Returns true only when both FLG_KIND equals 9 and FLG_TARGET equals 1. Any other
		// combination returns false.
		b = ( m_passive_sh[_id,PASSIVE_SH_FLG_KIND] == 9 );
		if( !b )
		{
			return false;
		}

		b = ( m_passive_sh[_id,PASSIVE_SH_FLG_TARGET] == 1 );
		if( !b )
		{
			return false;
		}
		return true;
	}

	// バフ発動停止
	public bool Passive_StopBuffProc( int _id )
	{
		// Reads the private STOP_BUFF_PROC flag, which this method exposes to other classes.
		return m_passive_b[_id,PASSIVE_B_STOP_BUFF_PROC];
	}

	// 説明文取得
	public string Passive_GetText( int _id )
	{
		// First turns each "%r" into a newline, then drops everything up to and including the
		// first "$". For example, "A$B%rC" becomes "B\nC". Text without "$" is returned after only
		// the newline step.
		string	t = m_passive_s[_id,PASSIVE_S_TEXT].Replace( "%r" , "\n" );

		int	s = t.IndexOf( "$" );
		if( s >= 0 )
		{
			t = t.Substring( s+1 );
		}
		return t;
	}


	////////////////////////////////////////////////////////////////
	//
	//		スキルデータ(EventID : 20002)
	//
	////////////////////////////////////////////////////////////////
	public void Load_SkillData( EventManager _evt )
	{
		int		j;
		int		id;

		// Skill records are stored at row id. The fields are read in stream order, not in column
		// order: the bools and the ints interleave, and the effect data is split across two loops.
		int		length = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
		m_skill_s = new string[ length , SKILL_S_LENGTH ];	// 名前・テキスト
		m_skill_i = new int[ length , SKILL_I_LENGTH ];
		m_skill_eff = new int[ length , SKILL_EFF_LENGTH , SKILL_I_LENGTH_2 ];
		m_skill_eff_f = new float[ length , SKILL_EFF_LENGTH , SKILL_EFF_F_LENGTH ];
		m_skill_eff_b = new bool[ length , SKILL_EFF_LENGTH , SKILL_EFF_B_LENGTH ];
		m_skill_b = new bool[ length , SKILL_B_LENGTH ];

		while( true )
		{
			id = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			if( id == DataManager.LOAD_END_VALUE ){ break; }	// データロード完了

			m_skill_s[ id , SKILL_S_NAME ] = _evt.ReadEventString();
			m_skill_i[ id , SKILL_I_SP ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_skill_i[ id , SKILL_I_KIND ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_skill_i[ id , SKILL_I_CALC ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_skill_i[ id , SKILL_I_POWER ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_skill_i[ id , SKILL_I_COUNT ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_skill_i[ id , SKILL_I_ELEMENT ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_skill_i[ id , SKILL_I_TARGET_KIND ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );

			// TARGET_ALL and TRANSFIX are bools placed between TARGET_KIND and TRANSFIX_KIND in
			// the stream.
			m_skill_b[ id , SKILL_B_TARGET_ALL ] = _evt.GetReadEventBool();
			m_skill_b[ id , SKILL_B_TRANSFIX ] = _evt.GetReadEventBool();
			m_skill_i[ id , SKILL_I_TRANSFIX_KIND ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_skill_i[ id , SKILL_I_TRANSFIX_TARGET ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_skill_i[ id , SKILL_I_TIMING ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_skill_i[ id , SKILL_I_ADD_CRITICAL ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_skill_b[ id , SKILL_B_STACK_LOST ] = _evt.GetReadEventBool();

			m_skill_i[ id , SKILL_I_STACK_LOST_KIND ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_skill_b[ id , SKILL_B_AVOID_DISABLE ] = _evt.GetReadEventBool();

			// The first pass reads the targeting and value fields of both effects. Their remaining
			// fields come only after EFF_ID and ONE_DRAW.
			for( j=0; j<SKILL_EFF_LENGTH; j++ )
			{
				m_skill_eff[ id , j , SKILL_I_EFF_KIND ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				m_skill_eff[ id , j , SKILL_I_EFF_TARGET ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				m_skill_eff[ id , j , SKILL_I_EFF_FLAG ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				m_skill_eff[ id , j , SKILL_I_FLAG_TARGET ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				m_skill_eff[ id , j , SKILL_I_FLAG_RATE ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				m_skill_eff[ id , j , SKILL_I_EFF_TURN ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				// The effect value is read at the long width. Every other effect int is read as a
				// short.
				m_skill_eff[ id , j , SKILL_I_EFF_VALUE ] = _evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH_LONG );
			}

			m_skill_i[ id , SKILL_I_EFF_ID ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );

			m_skill_b[ id , SKILL_B_ONE_DRAW ] = _evt.GetReadEventBool();

			// The second pass reads each effect's sub id, once flag, delay and miss flag, again
			// for slot 0 and then slot 1.
			for( j=0; j<SKILL_EFF_LENGTH; j++ )
			{
				m_skill_eff[ id , j , SKILL_I_EFF_SUB_ID ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				m_skill_eff_b[ id , j , SKILL_EFF_B_EFF_ONCE ] = _evt.GetReadEventBool();
				m_skill_eff_f[ id , j , SKILL_EFF_F_EFF_DELAY ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				// The delay arrives as a whole number in hundredths and is scaled only when
				// positive. For example, 150 becomes 1.5, while 0 and negative values are kept as
				// read.
				if( m_skill_eff_f[id,j,SKILL_EFF_F_EFF_DELAY] > 0.0f )
				{
					m_skill_eff_f[id,j,SKILL_EFF_F_EFF_DELAY] /= 100.0f;
				}
				m_skill_eff_b[ id , j , SKILL_EFF_B_MISS_SHOT ] = _evt.GetReadEventBool();
			}

			// The icon fields and the description close the record.
			m_skill_i[ id , SKILL_I_ICON_ID ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_skill_i[ id , SKILL_I_ICON_COUNT ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_skill_i[ id , SKILL_I_ICON_KIND ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_skill_s[ id , SKILL_S_TEXT ] = _evt.ReadEventString();
		}
	}


	// 失うSPの値を取得
	public int Skill_GetLostSpValue( int _id )
	{
		return m_skill_i[_id,SKILL_I_SP];
	}

	// ターゲット情報
	public bool Skill_CheckTargetEnemy( int _id )
	{
		// Compares against the private target kind SKILL_I_TARGET_ENEMY (2). The next method uses
		// SKILL_I_TARGET_SELF (0).
		return ( m_skill_i[_id,SKILL_I_TARGET_KIND] == SKILL_I_TARGET_ENEMY );
	}

	public bool Skill_CheckTargetSelfOnly( int _id )
	{
		return ( m_skill_i[_id,SKILL_I_TARGET_KIND] == SKILL_I_TARGET_SELF );
	}

	public bool Skill_CheckTargetDeadOnly( int _id )
	{
		// Compares SKILL_I_KIND with the literal 2 rather than with a named constant.
		return ( m_skill_i[_id,SKILL_I_KIND] == 2 );
	}

	// 計算タイプを取得
	public BattleScene.eSkillCalcType Skill_GetCalcType( int _id )
	{
		// Chooses the calculation from both the skill type and the stored calc column. Attack
		// gives DamageRate if stored so, otherwise DamageTransfix when the TRANSFIX flag is set,
		// otherwise Damage. Recovary and Buff pass through only HpRecovary or SpRecovary, and give
		// None for anything else. Revival always gives Revival. Every other type gives None.
		BattleScene.eSkillCalcType	calc = BattleScene.eSkillCalcType.None;
		BattleScene.eSkillType		type = (BattleScene.eSkillType)m_skill_i[_id,SKILL_I_KIND];
		BattleScene.eSkillCalcType	org = (BattleScene.eSkillCalcType)m_skill_i[_id,SKILL_I_CALC];

		switch( type )
		{
			default:
				return calc;
			case BattleScene.eSkillType.Attack:
				if( org == BattleScene.eSkillCalcType.DamageRate )
				{
					calc = BattleScene.eSkillCalcType.DamageRate;
				}
				else if( m_skill_b[_id,SKILL_B_TRANSFIX] )
				{
					calc = BattleScene.eSkillCalcType.DamageTransfix;
				}
				else
				{
					calc = BattleScene.eSkillCalcType.Damage;
				}
				break;

			case BattleScene.eSkillType.Recovary:
			case BattleScene.eSkillType.Buff:
				if( org == BattleScene.eSkillCalcType.HpRecovary )
				{
					calc = BattleScene.eSkillCalcType.HpRecovary;
				}
				else if( org == BattleScene.eSkillCalcType.SpRecovary )
				{
					calc = BattleScene.eSkillCalcType.SpRecovary;
				}
				break;

			case BattleScene.eSkillType.Revival:
				calc = BattleScene.eSkillCalcType.Revival;
				break;
		}
		return calc;
	}

	// テキスト関連
	public string Skill_GetSkillTypeName( int _id )
	{
		// A text id of -1 stands for "no name". Skill types that no case lists keep it, and the
		// method returns string.Empty for them.
		int		text_id = -1;

		switch( (BattleScene.eSkillType)m_skill_i[_id,SKILL_I_KIND] )
		{
			case BattleScene.eSkillType.Attack:
				text_id = LocaleTextNames.SKILL_TYPE_ATTACK_ID;
				break;
			case BattleScene.eSkillType.Recovary:
				text_id = LocaleTextNames.SKILL_TYPE_RECOVARY_ID;
				break;
			case BattleScene.eSkillType.Revival:
				text_id = LocaleTextNames.SKILL_TYPE_REVIVAL_ID;
				break;
			case BattleScene.eSkillType.Cure:
				text_id = LocaleTextNames.SKILL_TYPE_CURE_ID;
				break;
			case BattleScene.eSkillType.Jamning:
				text_id = LocaleTextNames.SKILL_TYPE_JAM_ID;
				break;
			case BattleScene.eSkillType.Buff:
				text_id = LocaleTextNames.SKILL_TYPE_SUPPORT_ID;
				break;
			case BattleScene.eSkillType.Dispel:
				text_id = LocaleTextNames.SKILL_TYPE_DISPEL_ID;
				break;
			case BattleScene.eSkillType.Other:
				text_id = LocaleTextNames.SKILL_TYPE_OTHER_ID;
				break;
		}

		if( text_id == -1 )
		{
			return string.Empty;
		}
		return LocaleTextNames.GetLocaleText( text_id );
	}

	public string Skill_GetSkillTargetName( int _id )
	{
		// Switches on SKILL_I_TARGET_KIND using the SKILL_I_EFF_TARGET_* values 0 to 2. A kind
		// outside those values gives an empty string.
		int		text_id = -1;

		switch( m_skill_i[_id,SKILL_I_TARGET_KIND] )
		{
			case SKILL_I_EFF_TARGET_SELECT:
				text_id = LocaleTextNames.SKILL_TARGET_SELF_ID;
				break;
			case SKILL_I_EFF_TARGET_FRIEND:
				text_id = LocaleTextNames.SKILL_TARGET_FRIEND_ID;
				break;
			case SKILL_I_EFF_TARGET_ENEMY:
				text_id = LocaleTextNames.SKILL_TARGET_ENEMY_ID;
				break;
		}

		if( text_id == -1 )
		{
			return string.Empty;
		}
		return LocaleTextNames.GetLocaleText( text_id );
	}

	public string Skill_GetSkillRangeName( int _id )
	{
		int		text_id;

		// A skill with TARGET_ALL set gets the all-range text, and every other skill gets the
		// single-target text.
		if( m_skill_b[_id,SKILL_B_TARGET_ALL] )
		{
			text_id = LocaleTextNames.SKILL_RANGE_ALL_ID;
		}
		else
		{
			text_id = LocaleTextNames.SKILL_RANGE_SINGLE_ID;
		}

		if( text_id == -1 )
		{
			return string.Empty;
		}
		return LocaleTextNames.GetLocaleText( text_id );
	}



	////////////////////////////////////////////////////////////////
	//
	//		経験値データ(EventID : 30001)
	//
	////////////////////////////////////////////////////////////////
	public void Load_ExpData( EventManager _evt )
	{
		int		id;

		// The array holds exactly length entries. Ids are treated as 1-based levels, so they must
		// run from 1 to length.
		int		length = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
		m_exp_i = new int[ length ];

		while( true )
		{
			id = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			if( id == DataManager.LOAD_END_VALUE ){ break; }		// データロード完了

			// Level id 1 goes to index 0. Experience values are read at the long width.
			m_exp_i[ id-1 ] = _evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH_LONG );
		}
	}


	// 次の必要経験値の取得
	public int Exp_GetNextNeedValue( int _level )
	{
		// Returns the entry loaded under id == _level. _level must be between 1 and the number of
		// levels loaded.
		return m_exp_i[ _level-1 ];
	}




	////////////////////////////////////////////////////////////////
	//
	//		装備品データ(EventID : 30002 - 30004)
	//
	////////////////////////////////////////////////////////////////
	public void Load_EquipData( EventManager _evt , int _kind )
	{
		int		i , id;

		// Each call loads one kind's table. The weapon call must come first, because only that
		// call creates the three outer kind arrays that the armor and ring calls then fill.
		int		length = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );

		// Loading weapons again replaces the outer arrays. Any armor or ring rows loaded earlier
		// are dropped with them.
		if( _kind == EQUIP_KIND_WEAPON )
		{
			m_equip_i = new int[EQUIP_KIND_LENGTH][][];
			m_equip_s = new string[EQUIP_KIND_LENGTH][][];
			m_equip_user = new bool[EQUIP_KIND_LENGTH][][];
		}

		// Every row is allocated before any records are read. A row with no record keeps zeroed
		// ints, null strings and false flags instead of being null.
		m_equip_i[ _kind ] = new int[length][];
		m_equip_s[ _kind ] = new string[length][];
		m_equip_user[ _kind ] = new bool[length][];

		for( i=0; i<length; i++ )
		{
			m_equip_i[_kind][i] = new int[EQUIP_I_LENGTH];
			m_equip_s[_kind][i] = new string[EQUIP_S_LENGTH];
			m_equip_user[_kind][i] = new bool[EQUIP_USER_LENGTH];
		}

		while( true )
		{
			id = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			if( id == DataManager.LOAD_END_VALUE ){ break; }		// データロード完了
			// Converts the global item id into a row index with the same offsets as
			// Equip_GetIndex. For example, armor id 105 lands in row 5. EQUIP_I_ID still keeps the
			// original 105.
			i = id;

			switch( _kind )
			{
				case EQUIP_KIND_WEAPON:
					// The weapon offset is 0, so the row index equals the id.
					i = i;
					break;

				case EQUIP_KIND_ARMOR:
					i -= ARMOR_ID_SUB;
					break;

				case EQUIP_KIND_RING:
					i -= RING_ID_SUB;
					break;
			}

			m_equip_i[_kind][ i ][ EQUIP_I_ID ] = id;
			m_equip_i[_kind][ i ][ EQUIP_I_ALBUM_ID ]		= (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_equip_s[_kind][ i ][ EQUIP_S_NAME ]			= _evt.ReadEventString();
			m_equip_i[_kind][ i ][ EQUIP_I_VALUE ]			= (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_equip_i[_kind][ i ][ EQUIP_I_KIND ]			= (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			// Buy and sell prices are read at the long width.
			m_equip_i[_kind][ i ][ EQUIP_I_BUY ]			= _evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH_LONG );
			m_equip_i[_kind][ i ][ EQUIP_I_SELL ]			= _evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH_LONG );
			// The five strength values come first in the stream. They fill VALUE_STR_PLUS_1..5
			// (columns 21–25).
			for( int j=0; j<5; j++ )
			{
				m_equip_i[_kind][ i ][ EQUIP_I_VALUE_STR_PLUS_1+j ] = _evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH_LONG );
			}

			// The five gold costs follow, filling STR_NEED_GOLD_1..5 (columns 6–10). The stream
			// order is the reverse of the column order.
			for( int j=0; j<5; j++ )
			{
				m_equip_i[_kind][ i ][ EQUIP_I_STR_NEED_GOLD_1+j ] = _evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH_LONG );
			}

			m_equip_i[_kind][ i ][ EQUIP_I_STR_EFF_KIND ]	= (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_equip_i[_kind][ i ][ EQUIP_I_STR_EFF_VALUE_TYPE ]	= (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			// Five short strength-effect values follow the effect kind and the value type, filling
			// columns 13–17.
			for( int j=0; j<5; j++ )
			{
				m_equip_i[_kind][ i ][ EQUIP_I_STR_EFF_VALUE_1+j ]	= (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			}

			m_equip_i[_kind][ i ][ EQUIP_I_EFF ]			= (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_equip_i[_kind][ i ][ EQUIP_I_EFF_VALUE_1 ]	= (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_equip_i[_kind][ i ][ EQUIP_I_EFF_VALUE_2 ]	= (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			// Ten user flags are read as the last block before the description and the icon id.
			for( int j=0; j<EQUIP_USER_LENGTH; j++ )
			{
				m_equip_user[_kind][ i ][ j ]				= _evt.GetReadEventBool();
			}

			m_equip_s[_kind][ i ][ EQUIP_S_TEXT ] = _evt.ReadEventString();
			m_equip_i[_kind][ i ][ EQUIP_I_ICON_ID ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
		}
	}


	// id_indexへの変換
	public int Equip_GetIndex( int _kind , int _id )
	{
		// Maps an id to its row within the given kind: armor subtracts 100 and rings subtract 200.
		// Weapons, and any unrecognized kind, return the id unchanged.
		switch( _kind )
		{
			case EQUIP_KIND_WEAPON:
				_id = _id;
				break;

			case EQUIP_KIND_ARMOR:
				_id -= ARMOR_ID_SUB;
				break;

			case EQUIP_KIND_RING:
				_id -= RING_ID_SUB;
				break;
		}
		return _id;
	}

	public int Equip_GetValueAtStrength( int _kind , int _index , int _str_level )
	{
		// A level of 0 or below returns the base value. Level n from 1 to 5 reads
		// VALUE_STR_PLUS_n. For example, level 3 reads column 21+2 = 23.
		if( _str_level <= 0 ){ return m_equip_i[_kind][_index][EQUIP_I_VALUE]; }
		return m_equip_i[_kind][_index][EQUIP_I_VALUE_STR_PLUS_1+(_str_level-1)];
	}


	public string Equip_GetValueText( int _kind , int _data_index )
	{
		// Substitutes the base value into the locale format's "【値】" placeholder.
		return LocaleTextNames.GetLocaleText( LocaleTextNames.UTIL_EQUIP_VALUE_FORMAT_ID ).Replace( "【値】" , m_equip_i[_kind][_data_index][EQUIP_I_VALUE].ToString() );
	}

	public string Equip_GetOriginalEffText( int _kind , int _index )
	{
		// Passes the effect kind and both stored effect values to the shared equipment text
		// formatter.
		ItemEffData.eItemEffKind	eff = (ItemEffData.eItemEffKind)m_equip_i[_kind][_index][EQUIP_I_EFF];
		int							value = m_equip_i[_kind][_index][EQUIP_I_EFF_VALUE_2];
		return eItemEffKindExtension.GetEquipText( eff , m_equip_i[_kind][_index][EQUIP_I_EFF_VALUE_1] , value );
	}

	public string Equip_GetStrengthEffText( int _kind , int _index , int _level )
	{
		// The _level here is 1-based. Level 0 formats the effect with value 0, and level n reads
		// STR_EFF_VALUE_n. The value type column is passed as the formatter's first value.
		ItemEffData.eItemEffKind	eff = (ItemEffData.eItemEffKind)m_equip_i[_kind][_index][EQUIP_I_STR_EFF_KIND];
		int							value = 0;
		if( _level > 0 )
		{
			value = m_equip_i[_kind][_index][EQUIP_I_STR_EFF_VALUE_1+(_level-1)];
		}
		return eItemEffKindExtension.GetEquipText( eff , m_equip_i[_kind][_index][EQUIP_I_STR_EFF_VALUE_TYPE] , value );
	}

	public int Equip_GetNeedStrengthGold( int _kind , int _index , int _level )
	{
		// Unlike Equip_GetValueAtStrength, _level here is a 0-based offset. Level 0 reads
		// STR_NEED_GOLD_1 (column 6), and level 4 reads STR_NEED_GOLD_5 (column 10).
		return m_equip_i[_kind][_index][EQUIP_I_STR_NEED_GOLD_1+_level];
	}

	public int Equip_GetStrengthEffKind( int _kind , int _index )
	{
		return m_equip_i[_kind][_index][EQUIP_I_STR_EFF_KIND];
	}

	public int Equip_GetStrengthEffValue( int _kind , int _index , int _level )
	{
		// _level is a 0-based offset here too. Level 0 reads STR_EFF_VALUE_1 (column 13). This
		// differs from the 1-based level that Equip_GetStrengthEffText takes.
		return m_equip_i[_kind][_index][EQUIP_I_STR_EFF_VALUE_1+_level];
	}




	////////////////////////////////////////////////////////////////
	//
	//		素材データ(EventID : 30005)
	//
	////////////////////////////////////////////////////////////////
	public void Load_MaterialData( EventManager _evt )
	{
		int		id , i;

		// The arrays hold length rows. Ids must run from 300 to 299+length, because each record
		// lands at id minus MATERIAL_ID_SUB.
		int		length = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
		m_material_i = new int[ length , MATERIAL_I_LENGTH ];
		m_material_s = new string[ length , MATERIAL_S_LENGTH ];

		while( true )
		{
			id = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			if( id == DataManager.LOAD_END_VALUE ){ break; }		// データロード完了
			// For example, id 305 is stored in row 5. MATERIAL_I_ID keeps the original 305.
			i = id - MATERIAL_ID_SUB;

			m_material_i[ i , MATERIAL_I_ID ] = id;
			m_material_i[ i , MATERIAL_I_ALBUM_ID ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_material_i[ i , MATERIAL_I_KIND ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_material_s[ i , MATERIAL_S_NAME ] = _evt.ReadEventString();
			// Prices are read at the long width. Every other int field is read as a short.
			m_material_i[ i , MATERIAL_I_BUY ] = _evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH_LONG );
			m_material_i[ i , MATERIAL_I_SELL ] = _evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH_LONG );
			m_material_i[ i , MATERIAL_I_HAVE_LIMIT ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_material_i[ i , MATERIAL_I_EFF_TYPE ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_material_i[ i , MATERIAL_I_EFF_VALUE_1 ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_material_i[ i , MATERIAL_I_EFF_VALUE_2 ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );

			m_material_s[ i , MATERIAL_S_TEXT ] = _evt.ReadEventString();
			m_material_i[ i , MATERIAL_I_ICON_ID ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
		}
	}



	// id_indexへの変換
	public int Material_GetIndex( int _id )
	{
		// Does the same subtraction the loader applies, so its result indexes the material tables.
		return _id-MATERIAL_ID_SUB;
	}


	public string Material_GetEffText( int _index )
	{
		return eItemEffKindExtension.GetMaterialText( (ItemEffData.eItemEffKind)m_material_i[_index,MATERIAL_I_EFF_TYPE] , m_material_i[_index,MATERIAL_I_EFF_VALUE_1] , m_material_i[_index,MATERIAL_I_EFF_VALUE_2] );
	}


	public string Material_GetKindName( int _index )
	{
		int			text_id = -1;

		// The cases use the values 0 to 3, matching the MATERIAL_KIND_* constants. Any other kind
		// gives an empty string.
		switch( m_material_i[_index,MATERIAL_I_KIND] )
		{
			case 0:
				text_id = LocaleTextNames.MAT_KIND_DROP_ITEM_ID;
				break;
			case 1:
				text_id = LocaleTextNames.MAT_KIND_SPECIAL_ID;
				break;
			case 2:
				text_id = LocaleTextNames.MAT_KIND_TREASURE_ID;
				break;
			case 3:
				text_id = LocaleTextNames.MAT_KIND_QUEST_ID;
				break;
		}

		if( text_id == -1 )
		{
			return string.Empty;
		}
		return LocaleTextNames.GetLocaleText( text_id );
	}


	public int Material_GetLimitCount( int _index )
	{
		// Reads the private HAVE_LIMIT column, which this method exposes to other classes.
		return m_material_i[_index,MATERIAL_I_HAVE_LIMIT];
	}




	////////////////////////////////////////////////////////////////
	//
	//		キャラクターデータ(EventID : 30006)
	//
	////////////////////////////////////////////////////////////////
	public void Load_CharaData( EventManager _evt )
	{
		int		id;

		// Character records are stored at row id. The 23 ints follow the name in stream order.
		int		length = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
		m_chara_i = new int[ length , CHARA_I_LENGTH ];
		m_chara_s = new string[ length , CHARA_S_LENGTH ];

		while( true )
		{
			id = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			if( id == DataManager.LOAD_END_VALUE ){ break; }		// データロード完了

			m_chara_s[ id , CHARA_S_NAME ] = _evt.ReadEventString();
			m_chara_i[ id , CHARA_I_ELEMENT ]				= (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_chara_i[ id , CHARA_I_LEVEL ]					= (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_chara_i[ id , CHARA_I_CRITICAL_RATE ]			= (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_chara_i[ id , CHARA_I_CRITICAL_DAMAGE ]		= (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_chara_i[ id , CHARA_I_SPLIT ]					= (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_chara_i[ id , CHARA_I_AVOID_RATE ]			= (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_chara_i[ id , CHARA_I_STAMINA ]				= (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_chara_i[ id , CHARA_I_SP ]					= (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_chara_i[ id , CHARA_I_GROW_HP ]				= (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_chara_i[ id , CHARA_I_GROW_ATTACK ]			= (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_chara_i[ id , CHARA_I_GROW_GUARD ]			= (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_chara_i[ id , CHARA_I_GROW_SPEED ]			= (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_chara_i[ id , CHARA_I_INTEND_GUARD ]			= (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_chara_i[ id , CHARA_I_INTEND_RECOVARY ]		= (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_chara_i[ id , CHARA_I_INTEND_BUF ]			= (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_chara_i[ id , CHARA_I_INTEND_JAMMING ]		= (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_chara_i[ id , CHARA_I_WEAPON ]				= (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_chara_i[ id , CHARA_I_ARMOR ]					= (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_chara_i[ id , CHARA_I_RING ]					= (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_chara_i[ id , CHARA_I_SKILL_0 ]				= (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_chara_i[ id , CHARA_I_SKILL_1 ]				= (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			// Both slot columns are read before NORMAL_ATTACK, even though NORMAL_ATTACK's column
			// index (21) is lower.
			m_chara_i[ id , CHARA_I_SLOT_1 ]				= (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_chara_i[ id , CHARA_I_SLOT_2 ]				= (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_chara_i[ id , CHARA_I_NORMAL_ATTACK ]			= (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
		}
	}


	// スロットに覚えさせるか
	public bool Chara_CheckSlotLearn( int _chara_id , int _slot_number , int _start_level , int _end_level )
	{
		// Slot 0 reads CHARA_I_SLOT_1 (column 22), and slot 1 reads column 23. The stored value is
		// compared as a level.
		int		id = LoadDataManager.Instance.m_chara_i[_chara_id,CHARA_I_SLOT_1+_slot_number];

		// スキル習得レベルチェック
		if( id <= _start_level )
		{
			return false;
		}
		// True only when _start_level < value <= _end_level. For example, with start 10 and end
		// 20, a slot value of 15 passes, while 10 and 21 fail.
		return ( id <= _end_level );
	}




	////////////////////////////////////////////////////////////////
	//
	//		成長データ(EventID : 30008)
	//
	////////////////////////////////////////////////////////////////
	public void Load_GrowData( EventManager _evt )
	{
		int		j , k , i;

		int		end;

		int		length = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
		// The length read just before this is not used for sizing. The table is fixed at 9 × 6 × 4
		// = 216 cells.
		m_grow_i = new int[ GROW_TYPE_LENGTH , GROW_LEVEL_LENGTH , GROW_KIND_LENGTH ];

		while( true )
		{
			// Each pass fills all 216 cells in type, band, kind order and then reads one extra
			// value. Only LOAD_END_VALUE stops the loop; any other value starts another full pass
			// that overwrites the table.
			for( i=0; i<GROW_TYPE_LENGTH; i++ )
			{
				for( j=0; j<GROW_LEVEL_LENGTH; j++ )
				{
					for( k=0; k<GROW_KIND_LENGTH; k++ )
					{
						m_grow_i[i,j,k] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
					}
				}
			}
			end = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			if( end == DataManager.LOAD_END_VALUE ){ break; }		// データロード完了
		}
	}


	// グロースデータ計算
	public int Grow_CalcData( int _level , int _type , int _kind )
	{
		int		value = 0;
		int		sub;

		// Callers pass the growth type 1-based, so type 1 reads index 0.
		_type--;

		// Each band adds its per-level gain times the number of levels that fall in it, capped at
		// 10. The method stops at the first band the level has not reached. For example, level 15
		// counts 10 levels in band 0 and 5 in band 1, giving 10×g0 + 5×g1. Level 1 gives g0, and
		// level 0 or below gives 0.
		sub = Mathf.Clamp( _level-GROW_LEVEL_1+1 , 0 , 10 );
		if( sub > 0 )
		{
			value += m_grow_i[_type,0,_kind]*sub;
		}
		else
		{
			return value;
		}

		sub = Mathf.Clamp( _level-GROW_LEVEL_2+1 , 0 , 10 );
		if( sub > 0 )
		{
			value += m_grow_i[_type,1,_kind]*sub;
		}
		else
		{
			return value;
		}

		sub = Mathf.Clamp( _level-GROW_LEVEL_3+1 , 0 , 10 );
		if( sub > 0 )
		{
			value += m_grow_i[_type,2,_kind]*sub;
		}
		else
		{
			return value;
		}

		sub = Mathf.Clamp( _level-GROW_LEVEL_4+1 , 0 , 10 );
		if( sub > 0 )
		{
			value += m_grow_i[_type,3,_kind]*sub;
		}
		else
		{
			return value;
		}

		sub = Mathf.Clamp( _level-GROW_LEVEL_5+1 , 0 , 10 );
		if( sub > 0 )
		{
			value += m_grow_i[_type,4,_kind]*sub;
		}
		else
		{
			return value;
		}

		// The last band has no cap. Level 60 counts 10 levels in it and level 70 counts 20.
		sub = _level-GROW_LEVEL_6+1;
		if( sub > 0 )
		{
			value += m_grow_i[_type,5,_kind]*sub;
		}

		return value;
	}




	////////////////////////////////////////////////////////////////
	//
	//		クエストデータ(EventID : 30009)
	//
	////////////////////////////////////////////////////////////////
	public void Load_QuestData( EventManager _evt )
	{
		int		i , j , id;

		// Quest records are stored at row id. Two of the clear values, and each reward value, are
		// read at the long width.
		int		length = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
		m_quset_i = new int[ length , QUEST_I_LENGTH ];
		m_quset_s = new string[ length , QUEST_S_LENGTH ];
		m_quset_reward = new int[ length , QUEST_REWARD_LENGTH , QUEST_REWARD_KIND_LENGTH ];

		while( true )
		{
			id = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			if( id == DataManager.LOAD_END_VALUE ){ break; }		// データロード完了

			m_quset_i[ id , QUEST_I_SORT_ID ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_quset_s[ id , QUEST_S_NAME ] = _evt.ReadEventString();
			m_quset_s[ id , QUEST_S_TEXT ] = _evt.ReadEventString();
			m_quset_i[ id , QUEST_I_RELEASE_1 ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_quset_i[ id , QUEST_I_RELEASE_2 ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_quset_i[ id , QUEST_I_CLEAR_KIND ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_quset_i[ id , QUEST_I_CLEAR_VALUE_1 ] = _evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH_LONG );
			m_quset_i[ id , QUEST_I_CLEAR_VALUE_2 ] = _evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH_LONG );
			m_quset_i[ id , QUEST_I_REWARD_FLAG ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_quset_i[ id , QUEST_I_ACCEPT_FLAG ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );

			// Reads three reward slots, each as a short kind followed by a long value.
			for( i=0; i<QUEST_REWARD_LENGTH; i++ )
			{
				m_quset_reward[ id , i , QUEST_REWARD_KIND ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				m_quset_reward[ id , i , QUEST_REWARD_VALUE ] = _evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH_LONG );
			}
		}
	}


	// クエスト名を取得
	public string Quest_GetName( int _id )
	{
		string	n;

		// Shows the quest number 1-based and padded to three digits. The second bound is
		// ARMOR_ID_SUB, whose value is 100. For example, id 0 gives "001", 9 gives "010", 98 gives
		// "099" and 99 gives "100".
		if( _id+1 < 10 )
		{
			n = "00" + ( _id+1 ).ToString();
		}
		else if( _id+1 < ARMOR_ID_SUB )
		{
			n = "0" + ( _id+1 ).ToString();
		}
		else
		{
			n = ( _id+1 ).ToString();
		}
		// Fills the "【番号】" and "【クエスト名】" placeholders of the locale list format with the number
		// and the quest name.
		return LocaleTextNames.GetLocaleText( LocaleTextNames.QUEST_LIST_FORMAT_ID ).Replace( "【番号】" , n ).Replace( "【クエスト名】" , LoadDataManager.Instance.m_quset_s[_id,QUEST_S_NAME] );
	}



	////////////////////////////////////////////////////////////////
	//
	//		エンカウントデータ(EventID : 30010)
	//
	////////////////////////////////////////////////////////////////
	public void Load_EncountData( EventManager _evt )
	{
		int		i , id , j;

		int		length = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
		int		width = 0;
		m_encount_i = new int[ length , ENCOUNT_I_LENGTH ];
		m_encount_enemy = new int[ length , ENCOUNT_ENEMY_LENGTH , ENCOUNT_ENEMY_KIND_LENGTH ];

		while( true )
		{
			id = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			if( id == DataManager.LOAD_END_VALUE ){ break; }		// データロード完了

			// Records are packed by arrival order into row width. The id read from the stream
			// becomes the CTRL key, not the row index.
			m_encount_i[ width , ENCOUNT_I_CTRL ] = id;
			m_encount_i[ width , ENCOUNT_I_ID ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_encount_i[ width , ENCOUNT_I_RATE ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_encount_i[ width , ENCOUNT_I_FLAG ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_encount_i[ width , ENCOUNT_I_SKIP_FLAG ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );

			for( i=0; i<ENCOUNT_ENEMY_LENGTH; i++ )
			{
				m_encount_enemy[ width , i , ENCOUNT_ENEMY_ID ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				m_encount_enemy[ width , i , ENCOUNT_ENEMY_RATE ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				// Each slot's alive flag is stored as 1 or 0 in this int table.
				m_encount_enemy[ width , i , ENCOUNT_ENEMY_ALIVE ] = _evt.GetReadEventBool() ? 1 : 0;
			}

			m_encount_i[ width , ENCOUNT_I_BACK_IMAGE ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_encount_i[ width , ENCOUNT_I_BGM ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_encount_i[ width , ENCOUNT_I_SE ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			// ESC_KIND is read before MENU_BG and RATE_KIND, so the stream order here also differs
			// from the column order.
			m_encount_i[ width , ENCOUNT_I_ESC_KIND ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_encount_i[ width , ENCOUNT_I_MENU_BG ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_encount_i[ width , ENCOUNT_I_RATE_KIND ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );

			width++;
		}
	}


	// エンカウント敵グループID抽出
	public void Encount_GetEnemyIDs( int _index )
	{
		int			id_use;
		int			id;
		int			id_index;
		CacheManager	cache = CacheManager.Instance;

		// 再計算
		if( cache.m_encount_enemy_id_use )
		{
			// When CacheManager has flagged a reuse, the flag is consumed and the IDs from the
			// previous call are kept. In that case no new roll happens.
			cache.m_encount_enemy_id_use = false;
			return;
		}

		// Builds exactly five entries, one per enemy slot. -1 marks an empty or skipped slot.
		List<int>	list = new List<int>( ENCOUNT_ENEMY_LENGTH );

		id_index = -1;

		for( int i=0; i<ENCOUNT_ENEMY_LENGTH; i++ )
		{
			id = m_encount_enemy[_index,i,ENCOUNT_ENEMY_ID];

			if( id != -1 )
			{
				// The slot rate decides whether the enemy appears. A rate of 0 drops it, a rate
				// below 100 rolls for it, and 100 or above always keeps it.
				id_use = m_encount_enemy[_index,i,ENCOUNT_ENEMY_RATE];

				if( id_use == 0 )
				{
					id = -1;
				}
				else if( id_use < 100 )
				{
					// The integer Random.Range(0, 100) returns 0 to 99, so the enemy survives when
					// the roll is below the rate. For example, a rate of 30 keeps the enemy on
					// rolls 0 to 29, which is a 30% chance.
					if( id_use <= UnityEngine.Random.Range( 0 , 100 ) )
					{
						id = -1;
					}
					// Records the first slot that rolled, whether or not that slot survived its
					// roll.
					if( id_index == -1 )
					{
						id_index = i;
					}
				}
			}
			list.Add( id );
		}

		// If every slot ended as -1 and at least one slot had rolled, the first rolled slot's
		// enemy is restored. For example, ids [5, 7, -1, -1, -1] with rates 50 and 30 that both
		// fail become [5, -1, -1, -1, -1].
		if( id_index != -1 )
		{
			for( int i=0; i<ENCOUNT_ENEMY_LENGTH; i++ )
			{
				if( list[i] != -1 )
				{
					break;
				}
				else if( i == ENCOUNT_ENEMY_LENGTH-1 )
				{
					list[id_index] = m_encount_enemy[_index,id_index,ENCOUNT_ENEMY_ID];
				}
			}
		}

		// ID取得
		if( cache.m_encount_enemy_ids == null )
		{
			// The cache array is created on first use and then overwritten in place on later
			// calls.
			cache.m_encount_enemy_ids = new int[ENCOUNT_ENEMY_LENGTH];
		}

		for( int i=0; i<ENCOUNT_ENEMY_LENGTH; i++ )
		{
			cache.m_encount_enemy_ids[i] = list[i];
		}
	}


	// 戦闘ID取得
	public int Encount_GetEventBattleIndex( int _ctrl , int _id )
	{
		// Does a linear search on the CTRL and ID pair and returns the packed row index, or -1
		// when no row matches.
		int	num = m_encount_i.GetLength( 0 );

		for( int i=0; i<num; i++ )
		{
			if( m_encount_i[i,ENCOUNT_I_CTRL] == _ctrl )
			{
				if( m_encount_i[i,ENCOUNT_I_ID] == _id )
				{
					return i;
				}
			}
		}
		return -1;
	}

	// 戦闘BGM再生
	public void Encount_PlayBattleBGM()
	{
		int		battle_id = CacheManager.Instance.m_encountTableIndex;
		// Treats CacheManager's m_encountTableIndex as a row of m_encount_i and plays that row's
		// BGM.
		AudioManager.Instance.BGM_Play( AudioName.GetBgmFileName( m_encount_i[battle_id,ENCOUNT_I_BGM] ) , -1f , -1f );
	}

	// 逃げれない判定
	public bool Encount_CheckEscDisable( int _index )
	{
		// ESC_KIND value 1 forbids escape. The next method checks for value 2, and the default
		// value 0 matches neither.
		return ( m_encount_i[_index,ENCOUNT_I_ESC_KIND] == ENCOUNT_ESC_KIND_DISABLE );
	}

	// 自動成功判定
	public bool Encount_CheckEscSuccess( int _index )
	{
		return ( m_encount_i[_index,ENCOUNT_I_ESC_KIND] == ENCOUNT_ESC_KIND_SUCCESS );
	}


	////////////////////////////////////////////////////////////////
	//
	//		エフェクトデータ(EventID : 30011)
	//
	////////////////////////////////////////////////////////////////
	public void Load_EffectData( EventManager _evt )
	{
		int		id;

		int		length = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
		m_effect_s = new string[ length , EFFECT_S_LENGTH ];
		m_effect_i = new int[ length , EFFECT_I_LENGTH ];
		m_effect_b = new bool[ length , EFFECT_B_LENGTH ];
		m_effect_f = new float[ length , EFFECT_F_LENGTH ];

		while( true )
		{
			id = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			if( id == DataManager.LOAD_END_VALUE ){ break; }		// データロード完了

			// Any "/" in the prefab path is replaced with "_" before the path is stored.
			m_effect_s[ id , EFFECT_S_PREFAB ] = _evt.ReadEventString().Replace( "/" , "_" );
			m_effect_i[ id , EFFECT_I_ACTION ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_effect_f[ id , EFFECT_F_SPEED ] = _evt.GetReadEventFloatToShort( DataManager.EVENT_VALUE_LENGTH );
			m_effect_b[ id , EFFECT_B_LOOP ] = _evt.GetReadEventBool();
			// The field scale is the stored value divided by 100, while the battle scale is the
			// stored value times 4. For example, a read of 50 gives 0.5 field scale, and a read of
			// 2 gives 8 battle scale.
			m_effect_f[ id , EFFECT_F_FIELD_SCALE ] = _evt.GetReadEventFloatToShort( DataManager.EVENT_VALUE_LENGTH ) / 100.0f;
			m_effect_f[ id , EFFECT_F_BATTLE_SCALE ] = _evt.GetReadEventFloatToShort( DataManager.EVENT_VALUE_LENGTH ) * 4.0f;
			m_effect_b[ id , EFFECT_B_LAYER_ENTRY ] = _evt.GetReadEventBool();
			m_effect_i[ id , EFFECT_I_LAYER_KIND ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_effect_i[ id , EFFECT_I_LAYER_PRIORITY ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_effect_f[ id , EFFECT_F_FIXED_Z ] = _evt.GetReadEventFloatToShort( DataManager.EVENT_VALUE_LENGTH );
		}
	}



	////////////////////////////////////////////////////////////////
	//
	//		敵データ(EventID : 30012)
	//
	////////////////////////////////////////////////////////////////
	public void Load_EnemyData( EventManager _evt )
	{
		int		j , id;

		int		length = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
		m_enemy_s = new string[ length , ENEMY_S_LENGTH ];
		m_enemy_i = new int[ length , ENEMY_I_LENGTH ];
		m_enemy_b = new bool[ length , ENEMY_B_LENGTH ];
		m_enemy_resist = new int[ length , ENEMY_RESIST_LENGTH ];
		// Each enemy gets PASSIVE_DATA_LENGTH*2 = 4 skill rows. The skill loop below uses the same
		// expression.
		m_enemy_skill = new int[ length , PASSIVE_DATA_LENGTH*2 , ENEMY_SKILL_LENGTH ];
		m_enemy_passive = new int[ length , ENEMY_PASSIVE_LENGTH ];
		m_enemy_drop = new int[ length , ENEMY_DROP_LENGTH , ENEMY_DROP_KIND_LENGTH ];

		while( true )
		{
			id = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			if( id == DataManager.LOAD_END_VALUE ){ break; }		// データロード完了

			m_enemy_s[ id , ENEMY_S_NAME ] = _evt.ReadEventString();
			m_enemy_i[ id , ENEMY_I_ELEMENT ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			// HP, attack, guard and speed are read at the long width. The smaller stats are read
			// as shorts.
			m_enemy_i[ id , ENEMY_I_HP ] = _evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH_LONG );
			m_enemy_i[ id , ENEMY_I_ATTACK ] = _evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH_LONG );
			m_enemy_i[ id , ENEMY_I_GUARD ] = _evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH_LONG );
			m_enemy_i[ id , ENEMY_I_SPEED ] = _evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH_LONG );
			m_enemy_i[ id , ENEMY_I_SPILT ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_enemy_i[ id , ENEMY_I_AVOID ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_enemy_i[ id , ENEMY_I_CRITICAL ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_enemy_i[ id , ENEMY_I_CRITICAL_DAMAGE ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );

			// Two drop rows follow the critical damage value, each holding id, rate, min and max.
			for( j=0; j<ENEMY_DROP_LENGTH; j++ )
			{
				m_enemy_drop[id,j,ENEMY_DROP_ID] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				m_enemy_drop[id,j,ENEMY_DROP_RATE] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				m_enemy_drop[id,j,ENEMY_DROP_MIN] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				m_enemy_drop[id,j,ENEMY_DROP_MAX] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			}

			m_enemy_i[ id , ENEMY_I_EXP ] = _evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH_LONG );
			m_enemy_i[ id , ENEMY_I_GOLD ] = _evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH_LONG );

			// The 19 resistance values arrive in ENEMY_RESIST_* column order.
			for( j=0; j<ENEMY_RESIST_LENGTH; j++ )
			{
				m_enemy_resist[ id , j ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			}

			m_enemy_i[ id , ENEMY_I_NORMAL_SKILL_ID ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_enemy_i[ id , ENEMY_I_NORMAL_MOTION ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );

			for( j=0; j<(PASSIVE_DATA_LENGTH*2); j++ )
			{
				m_enemy_skill[ id , j , ENEMY_SKILL_ID ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				m_enemy_skill[ id , j , ENEMY_SKILL_FLAG ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				m_enemy_skill[ id , j , ENEMY_SKILL_FLAG_VALUE ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				m_enemy_skill[ id , j , ENEMY_SKILL_MOTION ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			}

			for( j=0; j<ENEMY_PASSIVE_LENGTH; j++ )
			{
				m_enemy_passive[ id , j ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			}

			m_enemy_s[ id , ENEMY_S_EFFECT ] = _evt.ReadEventString();

			// The Y correction is read at the long width, after the effect string. The stream ends
			// with the scale, the intent values, the tribes and two flags.
			m_enemy_i[ id , ENEMY_I_Y_COR_POS ] = _evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH_LONG );

			m_enemy_i[ id , ENEMY_I_SCALE ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_enemy_i[ id , ENEMY_I_INTEND_GUARD ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_enemy_i[ id , ENEMY_I_INTEND_RECOVARY ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_enemy_i[ id , ENEMY_I_INTEND_SUPPORT ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_enemy_i[ id , ENEMY_I_INTEND_JAMMING ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_enemy_i[ id , ENEMY_I_TRIBE_0 ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_enemy_i[ id , ENEMY_I_TRIBE_1 ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );

			m_enemy_b[ id , ENEMY_B_BOSS ] = _evt.GetReadEventBool();
			m_enemy_b[ id , ENEMY_B_QUEST ] = _evt.GetReadEventBool();
		}
	}

	// 戦技の行動モーションを取得
	public int Enemy_GetSkillMotion( int _id , int _skill_id )
	{
		// Returns the motion of the first skill row whose id matches _skill_id, or -1 when the
		// enemy has no such skill.
		for( int i=0; i<(PASSIVE_DATA_LENGTH*2); i++ )
		{
			if( _skill_id == m_enemy_skill[_id,i,ENEMY_SKILL_ID] )
			{
				return m_enemy_skill[_id,i,ENEMY_SKILL_MOTION];
			}
		}
		return -1;
	}

	// 属性抵抗
	public int Enemy_GetElementResist( int _id , BattleScene.eElementKind _element )
	{
		int		resist_index = -1;

		// Only the six listed elements have a resistance column. Any other element returns 0
		// without reading the table.
		switch( _element )
		{
			case BattleScene.eElementKind.Fire:
				resist_index = ENEMY_RESIST_FIRE;
				break;
			case BattleScene.eElementKind.Water:
				resist_index = ENEMY_RESIST_WATER;
				break;
			case BattleScene.eElementKind.Earth:
				resist_index = ENEMY_RESIST_EARTH;
				break;
			case BattleScene.eElementKind.Light:
				resist_index = ENEMY_RESIST_LIGHT;
				break;
			case BattleScene.eElementKind.Dark:
				resist_index = ENEMY_RESIST_DARK;
				break;
			case BattleScene.eElementKind.Normal:
				resist_index = ENEMY_RESIST_NORMAL;
				break;
			default:
				return 0;
		}

		return m_enemy_resist[_id,resist_index];
	}

	// 弱体抵抗
	public int Enemy_GetWeakResist( int _id , BattleScene.eBuffKind _weak )
	{
		int		value = 0;
		int		index = -1;

		// 弱体である
		if( eBuffKindExtension.CheckWeak( _weak ) )
		{
			// Every kind that eBuffKindExtension.CheckWeak accepts starts from the general WEAK
			// resistance. Other kinds start from 0.
			value = m_enemy_resist[_id,ENEMY_RESIST_WEAK];
		}

		// The kinds listed here add their own column on top of that starting value. For example, a
		// kind accepted by CheckWeak with WEAK 10 and POISON 20 gives 30. A kind not listed
		// returns only the starting value.
		switch( _weak )
		{
			case BattleScene.eBuffKind.Faint:
				index = ENEMY_RESIST_FAINT;
				break;
			case BattleScene.eBuffKind.Sleep:
				index = ENEMY_RESIST_SLEEP;
				break;
			case BattleScene.eBuffKind.Freeze:
				index = ENEMY_RESIST_FREEZE;
				break;
			case BattleScene.eBuffKind.Blind:
				index = ENEMY_RESIST_BLIND;
				break;
			case BattleScene.eBuffKind.Silence:
				index = ENEMY_RESIST_SILENCE;
				break;
			case BattleScene.eBuffKind.Poison:
				index = ENEMY_RESIST_POISON;
				break;
			case BattleScene.eBuffKind.Jam:
				index = ENEMY_RESIST_JAMMING;
				break;
			case BattleScene.eBuffKind.Miasma:
				index = ENEMY_RESIST_MIASMA;
				break;
			case BattleScene.eBuffKind.Curse:
				index = ENEMY_RESIST_CURSE;
				break;
			case BattleScene.eBuffKind.Vanish:
				index = ENEMY_RESIST_VANISH;
				break;
			case BattleScene.eBuffKind.Brand:
				index = ENEMY_RESIST_BRAND;
				break;
			default:
				return value;
		}
		return ( value + m_enemy_resist[_id,index] );
	}

	// 即死抵抗
	public int Enemy_GetDeathResist( int _id )
	{
		return m_enemy_resist[ _id , ENEMY_RESIST_DEATH ];
	}



	////////////////////////////////////////////////////////////////
	//
	//		マップデータ(EventID : 30013)
	//
	////////////////////////////////////////////////////////////////
	public void Load_MapData( EventManager _evt )
	{
		int		width = 0;
		int		id;

		int		length = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
		m_map_data_s = new string[ length , MAP_DATA_S_LENGTH ];
		m_map_data_i = new int[ length , MAP_DATA_I_LENGTH ];
		// Map effects are stored per row as a jagged array. The array stays null for maps without
		// effects.
		m_map_data_eff = new int[length][][];

		int			i , j , num;
		// This list is reused for every map. It collects flattened id and flag pairs and is
		// cleared at the start of each record.
		List<int>	list = new List<int>(20);

		while( true )
		{
			id = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			if( id == DataManager.LOAD_END_VALUE ){ break; }		// データロード完了

			m_map_data_i[ width , MAP_DATA_I_ID ] = id;
			m_map_data_s[ width , MAP_DATA_S_NAME ] = _evt.ReadEventString();
			m_map_data_s[ width , MAP_DATA_S_RES ] = _evt.ReadEventString();
			m_map_data_i[ width , MAP_DATA_I_BGM ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_map_data_i[ width , MAP_DATA_I_BGM_EV_FLAG_1 ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_map_data_i[ width , MAP_DATA_I_BGM_EV_1 ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_map_data_i[ width , MAP_DATA_I_BGM_EV_FLAG_2 ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_map_data_i[ width , MAP_DATA_I_BGM_EV_2 ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_map_data_i[ width , MAP_MENU_BG ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );

			list.Clear();
			// Each map carries a variable-length list of pairs, terminated by -999 rather than by
			// LOAD_END_VALUE.
			while( true )
			{
				i = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				if( i == -999 ){ break; }		// マップエフェクト情報ロード完了

				j = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );

				// Both values of a pair are always read, even when the pair is skipped. This keeps
				// the stream aligned, and a pair whose id is -1 is then dropped.
				if( i == -1 ){ continue; }
				list.Add( i );
				list.Add( j );
			}

			// マップエフェクト格納
			num = list.Count;
			// A map whose kept pairs are all gone gets null instead of an empty array.
			// Map_CheckEff, Map_GetEffLength and Map_GetEffID each test for that null.
			if( num <= 0 )
			{
				m_map_data_eff[width] = null;
			}
			else
			{
				// The list holds the pair values flattened in order, so halving the count gives
				// the number of pairs. For example, [4, 10, 7, 0] becomes {4,10} and {7,0}.
				num /= 2;
				m_map_data_eff[width] = new int[num][];

				for( int k=0; k<num; k++ )
				{
					m_map_data_eff[width][k] = new int[2];
					m_map_data_eff[width][k][0] = list[k*2];
					m_map_data_eff[width][k][1] = list[(k*2)+1];
				}
			}
			width++;
		}
	}


	// リソース名を取得
	public string Map_GetResName( int _id )
	{
		// Does a linear search from map id to resource name and returns string.Empty when no row
		// matches.
		int		length = m_map_data_i.GetLength( 0 );

		for( int i=0; i<length; i++ )
		{
			if( m_map_data_i[i,MAP_DATA_I_ID] == _id )
			{
				return m_map_data_s[i,MAP_DATA_S_RES];
			}
		}
		return string.Empty;
	}

	// idを取得
	public int Map_GetID( string _res_name )
	{
		// Does the reverse search, from resource name to map id, and returns -1 when no row
		// matches. MapText_GetText depends on this method.
		int		length = m_map_data_i.GetLength( 0 );

		for( int i=0; i<length; i++ )
		{
			if( m_map_data_s[i,MAP_DATA_S_RES] == _res_name )
			{
				return m_map_data_i[i,MAP_DATA_I_ID];
			}
		}
		return -1;
	}

	// indexを取得
	public int Map_GetIndex( string _res_name )
	{
		// Returns the packed row index rather than the map id. The Map_ methods that take _index
		// expect this kind of row index.
		int		length = m_map_data_i.GetLength( 0 );

		for( int i=0; i<length; i++ )
		{
			if( m_map_data_s[i,MAP_DATA_S_RES] == _res_name )
			{
				return i;
			}
		}
		return -1;
	}

	// メニューIDを取得
	public int Map_GetMenuBGID()
	{
		// Reads the current map row from CacheManager.m_mapDataIndex. A stored -1 falls back to
		// the last encounter menu background kept in the cache.
		int		id = m_map_data_i[CacheManager.Instance.m_mapDataIndex,MAP_MENU_BG];
		if( id == -1 )
		{
			id = CacheManager.Instance.m_encount_last_menu_bg;
		}
		return id;
	}


	// イベントによるBGM変更チェック
	public void Map_PlayBGM( int _index )
	{
		EventManager	manager = SingletonMonoBehaviour<EventManager>.Instance;

		// The two event overrides are checked in order and the first one whose flag is set wins. A
		// flag of 0 means that override is unused. In every branch, a BGM of -1 means stop the
		// music instead of playing.
		int		flag = m_map_data_i[_index,MAP_DATA_I_BGM_EV_FLAG_1];
		int		bgm = m_map_data_i[_index,MAP_DATA_I_BGM_EV_1];

		// イベントによって再生
		if( flag != 0 && manager.CheckFlag( flag ) )
		{
			if( bgm != -1 )
			{
				AudioManager.Instance.BGM_Play( AudioName.GetBgmFileName( bgm ) );
			}
			else
			{
				AudioManager.Instance.BGM_Stop();
			}
			return;
		}

		// The second override is reached only when the first one did not apply.
		flag = m_map_data_i[_index,MAP_DATA_I_BGM_EV_FLAG_2];
		bgm = m_map_data_i[_index,MAP_DATA_I_BGM_EV_2];

		// イベントによって再生
		if( flag != 0 && manager.CheckFlag( flag ) )
		{
			if( bgm != -1 )
			{
				AudioManager.Instance.BGM_Play( AudioName.GetBgmFileName( bgm ) );
			}
			else
			{
				AudioManager.Instance.BGM_Stop();
			}
			return;
		}

		// Falls back to the map's base BGM when neither override applies.
		bgm = m_map_data_i[_index,MAP_DATA_I_BGM];
		if( bgm != -1 )
		{
			AudioManager.Instance.BGM_Play( AudioName.GetBgmFileName( bgm ) );
		}
		else
		{
			AudioManager.Instance.BGM_Stop();
		}
	}


	// マップエフェクト情報チェック
	public bool Map_CheckEff( int _index )
	{
		// Returns true only when the map has at least one stored effect pair.
		if( m_map_data_eff[_index] == null )
		{
			return false;
		}

		int	length = m_map_data_eff[_index].GetLength( 0 );
		if( length <= 0 )
		{
			return false;
		}
		return true;
	}

	// マップエフェクト数を取得
	public int Map_GetEffLength( int _index )
	{
		// Returns 0 for maps whose effect array is null, so callers can loop from 0 to the result.
		if( m_map_data_eff[_index] == null )
		{
			return 0;
		}
		return m_map_data_eff[_index].GetLength( 0 );
	}

	// マップエフェクトIDを取得
	public int Map_GetEffID( int _index_1 , int _index_2 )
	{
		if( m_map_data_eff[_index_1] == null )
		{
			return -1;
		}

		int	length = m_map_data_eff[_index_1].GetLength( 0 );
		if( length <= 0 )
		{
			return -1;
		}

		// Position 1 of the pair is the event flag. The effect id at position 0 is returned only
		// while that flag is set; otherwise the method returns -1.
		int	flag = m_map_data_eff[_index_1][_index_2][1];

		if( !SingletonMonoBehaviour<EventManager>.Instance.CheckFlag( flag ) )
		{
			return -1;
		}
		return m_map_data_eff[_index_1][_index_2][0];
	}




	////////////////////////////////////////////////////////////////
	//
	//		マップテキストデータ(EventID : 30014)
	//
	////////////////////////////////////////////////////////////////
	public void Load_MapTextData( EventManager _evt )
	{
		int		width = 0;
		int		id;

		// Text records are packed in load order, each holding the map id, a flag and the string.
		int		length = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
		m_map_text_s = new string[ length ];
		m_map_text_i = new int[ length , MAP_TEXT_I_LENGTH ];

		while( true )
		{
			id = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			if( id == DataManager.LOAD_END_VALUE ){ break; }		// データロード完了

			m_map_text_i[ width , MAP_TEXT_I_ID ] = id;
			m_map_text_i[ width , MAP_TEXT_I_FLAG ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_map_text_s[ width ] = _evt.ReadEventString();
			width++;
		}
	}


	// 文章を取得
	public string MapText_GetText( string _map_name )
	{
		int			length = m_map_text_s.Length;
		// Converts the resource name into a map id. It then returns the first text for that map
		// whose flag is set through EventManager, or string.Empty when none matches.
		int			id = Map_GetID( _map_name );
		EventManager	manager = SingletonMonoBehaviour<EventManager>.Instance;

		for( int i=0; i<length; i++ )
		{
			if( m_map_text_i[i,MAP_TEXT_I_ID] != id ){ continue; }
			if( !manager.CheckFlag( m_map_text_i[i,MAP_TEXT_I_FLAG] ) ){ continue; }

			return m_map_text_s[i];
		}
		return string.Empty;
	}


	// 文章インデックスを取得
	public int MapText_GetIndex( int _id , int[] _flags )
	{
		// Does the same search as MapText_GetText, but checks the flag against the caller's _flags
		// array through Util.CheckFlag and returns the row instead of the text.
		int			length = m_map_text_s.Length;

		for( int i=0; i<length; i++ )
		{
			if( m_map_text_i[i,MAP_TEXT_I_ID] != _id ){ continue; }
			if( !Util.CheckFlag( m_map_text_i[i,MAP_TEXT_I_FLAG] , _flags ) ){ continue; }

			return i;
		}
		// When nothing matches, the method returns 0, which is the same value a match on the first
		// row returns.
		return 0;
	}




	////////////////////////////////////////////////////////////////
	//
	//		マップエフェクトデータ(EventID : 30015)
	//
	////////////////////////////////////////////////////////////////
	public void Load_MapEffData( EventManager _evt )
	{
		int		id;

		// Map effect records are stored at row id, and the fields are read in stream order. The
		// bools TRAKING through RANDOM_PLAY come before the timing ints.
		int		length = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
		m_map_eff_s = new string[ length ];
		m_map_eff_i = new int[ length , MAP_EFF_LENGTH ];
		m_map_eff_b = new bool[ length , MAP_EFF_B_LENGTH ];

		while( true )
		{
			id = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			if( id == DataManager.LOAD_END_VALUE ){ break; }		// データロード完了

			m_map_eff_s[ id ] = _evt.ReadEventString();
			m_map_eff_i[ id , MAP_EFF_AC ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_map_eff_b[ id , MAP_EFF_B_TRAKING ] = _evt.GetReadEventBool();
			m_map_eff_b[ id , MAP_EFF_B_LOOP ] = _evt.GetReadEventBool();
			m_map_eff_b[ id , MAP_EFF_B_RESTART ] = _evt.GetReadEventBool();
			m_map_eff_b[ id , MAP_EFF_B_RANDOM_PLAY ] = _evt.GetReadEventBool();
			m_map_eff_i[ id , MAP_EFF_TIME_MIN ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_map_eff_i[ id , MAP_EFF_TIME_MAX ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_map_eff_i[ id , MAP_EFF_POS_KIND ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_map_eff_i[ id , MAP_EFF_POS_X ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_map_eff_i[ id , MAP_EFF_POS_Y ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_map_eff_i[ id , MAP_EFF_SCALE_X ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_map_eff_i[ id , MAP_EFF_SCALE_Y ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_map_eff_b[ id , MAP_EFF_B_LAYER_ENTRY ] = _evt.GetReadEventBool();
			m_map_eff_i[ id , MAP_EFF_LAYER_KIND ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_map_eff_i[ id , MAP_EFF_LAYER_LEVEL ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_map_eff_i[ id , MAP_EFF_LAYER_Z ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
		}
	}




	////////////////////////////////////////////////////////////////
	//
	//		商店データロード(EventID : 30016)
	//
	////////////////////////////////////////////////////////////////
	// 本体はリスト化する関係でindex側に入れ替え。id_indexの構造。
	public void Load_ShopData( EventManager _evt )
	{
		int			i;

		int			width = 0;
		int			id;

		int			length = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
		m_shop_text = new string[ length ];
		m_shop_id = new int[ length ];
		m_shop_item_id = new int[ length ][];
		m_shop_item_flag = new int[ length ][];

		int			j , num;
		List<int>	list_id = new List<int>();
		List<int>	list_flag = new List<int>();

		while( true )
		{
			id = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			if( id == DataManager.LOAD_END_VALUE ){ break; }		// データロード完了

			m_shop_id[ width ] = id;
			m_shop_text[ width ] = _evt.ReadEventString();

			list_id.Clear();
			list_flag.Clear();
			// Reads the item list the same way as the map effect pairs: each id and flag pair is
			// read in full, -999 ends the list, and an id of -1 is skipped.
			while( true )
			{
				i = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				if( i == -999 ){ break; }

				j = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );

				if( i == -1 ){ continue; }
				list_id.Add( i );
				list_flag.Add( j );
			}

			// A shop with no items gets empty arrays, not null. The loops in Shop_GetItemIDs
			// therefore simply run zero times.
			num = list_id.Count;
			m_shop_item_id[ width ] = new int[ num ];
			m_shop_item_flag[ width ] = new int[ num ];

			for( i=0; i<num; i++ )
			{
				m_shop_item_id[ width ][ i ] = list_id[ i ];
				m_shop_item_flag[ width ][ i ] = list_flag[ i ];
			}
			width++;
		}
	}


	// 検索
	private int Shop_GetIndexAtID( int _id )
	{
		// Does a linear search from shop id to packed row, returning -1 when no shop has that id.
		int		length = m_shop_id.Length;

		for( int i=0; i<length; i++ )
		{
			if( m_shop_id[i] == _id )
			{
				return i;
			}
		}
		return -1;
	}


	// 商品データを取得
	public void Shop_GetItemIDs( int _id , int _kind , ref List<int> _list )
	{
		// An unknown shop id leaves the caller's list untouched. Matching ids are appended without
		// clearing the list first.
		int		index = Shop_GetIndexAtID( _id );
		if( index == -1 )
		{
			return;
		}

		// ID探索
		int		length = m_shop_item_id[index].Length;
		EventManager	manager = SingletonMonoBehaviour<EventManager>.Instance;

		for( int i=0; i<length; i++ )
		{
			// 種類チェック
			switch( _kind )
			{
				// Kind 0 keeps weapon ids, which are those below 100.
				case EQUIP_KIND_WEAPON:
					if( m_shop_item_id[index][i] >= ARMOR_ID_SUB ){ continue; }
					break;

				// Kind 1 keeps armor ids, from 100 to 199.
				case EQUIP_KIND_ARMOR:
					if( !( ARMOR_ID_SUB <= m_shop_item_id[index][i] && m_shop_item_id[index][i] < RING_ID_SUB ) ){ continue; }
					break;

				// Kind 2 keeps ring ids, from 200 to 299.
				case EQUIP_KIND_RING:
					if( !( RING_ID_SUB <= m_shop_item_id[index][i] && m_shop_item_id[index][i] < MATERIAL_ID_SUB ) ){ continue; }
					break;

				// Kind 4 keeps material ids, which are 300 and up.
				case 4:
					if( m_shop_item_id[index][i] < MATERIAL_ID_SUB ){ continue; }
					break;

				// Any other kind, including 3, adds nothing.
				default:
					continue;
			}

			// フラグチェック
			if( m_shop_item_flag[index][i] != 0 )
			{
				// A flag of 0 means the item is always stocked. Any other flag must be set in
				// EventManager for the item to be added.
				if( !manager.CheckFlag( m_shop_item_flag[index][i] ) )
				{
					continue;
				}
			}
			_list.Add( m_shop_item_id[index][i] );
		}
	}




	////////////////////////////////////////////////////////////////
	//
	//		宝箱データロード(EventID : 30017)
	//
	////////////////////////////////////////////////////////////////
	public void Load_TreasureData( EventManager _evt )
	{
		int		id;

		int		j;

		int		length = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
		m_treasure_s = new string[ length , TREASURE_S_LENGTH ];
		m_treasure_i = new int[ length , TREASURE_I_LENGTH ];
		m_treasure_item = new int[ length , TREASURE_ITEM_LENGTH , TREASURE_ITEM_KIND_LENGTH ];

		while( true )
		{
			id = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			if( id == DataManager.LOAD_END_VALUE ){ break; }		// データロード完了

			// Treasure records are stored at row id, and the id is also copied into TREASURE_I_ID.
			m_treasure_i[ id , TREASURE_I_ID ] = id;
			m_treasure_i[ id , TREASURE_I_MAP_ID ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_treasure_i[ id , TREASURE_I_MAP_X ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_treasure_i[ id , TREASURE_I_MAP_Y ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_treasure_s[ id , TREASURE_S_ANIM_NAME ] = _evt.ReadEventString();
			m_treasure_i[ id , TREASURE_I_ANIM_CLOSE_ID ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_treasure_i[ id , TREASURE_I_ANIM_OPEN_ID ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			// The open speed is read before the close speed, which is the reverse of their column
			// order.
			m_treasure_i[ id , TREASURE_I_ANIM_OPEN_SPEED ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_treasure_i[ id , TREASURE_I_ANIM_CLOSE_SPEED ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );

			// Two item slots follow, each holding a short kind, a short id and a long count.
			for( j=0; j<2; j++ )
			{
				m_treasure_item[ id , j , TREASURE_ITEM_KIND ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				m_treasure_item[ id , j , TREASURE_ITEM_ID ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				m_treasure_item[ id , j , TREASURE_ITEM_COUNT ] = _evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH_LONG );
			}
			m_treasure_i[ id , TREASURE_I_ICON_KIND ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
		}
	}




	////////////////////////////////////////////////////////////////
	//
	//		スキル・特技習得データ(EventID : 30018 - 30019)
	//
	////////////////////////////////////////////////////////////////
	public void Load_LearnData( EventManager _evt , bool _passive )
	{
		int		id;

		int		width = 0;

		int		length = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
		// Both branches read the same nine-field layout. The flag only chooses which table is
		// replaced, and the other table is left as it was.
		if( !_passive )
		{
			m_learn_skill = new int[ length , LEARN_LENGTH ];

			while( true )
			{
				id = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				if( id == DataManager.LOAD_END_VALUE ){ break; }		// データロード完了

				m_learn_skill[ width , LEARN_CHARA_ID ] = id;
				m_learn_skill[ width , LEARN_QUEST_ID ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				m_learn_skill[ width , LEARN_ID ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				m_learn_skill[ width , LEARN_LEVEL ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				m_learn_skill[ width , LEARN_LOST_LEVEL ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				m_learn_skill[ width , LEARN_FLAG  ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				m_learn_skill[ width , LEARN_LOST_FLAG  ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				m_learn_skill[ width , LEARN_KIND  ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				m_learn_skill[ width , LEARN_PREV_ID  ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				width++;
			}
		}
		else
		{
			m_learn_passive = new int[ length , LEARN_LENGTH ];

			while( true )
			{
				id = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				if( id == DataManager.LOAD_END_VALUE ){ break; }		// データロード完了

				m_learn_passive[ width , LEARN_CHARA_ID ] = id;
				m_learn_passive[ width , LEARN_QUEST_ID ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				m_learn_passive[ width , LEARN_ID ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				m_learn_passive[ width , LEARN_LEVEL ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				m_learn_passive[ width , LEARN_LOST_LEVEL ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				m_learn_passive[ width , LEARN_FLAG  ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				m_learn_passive[ width , LEARN_LOST_FLAG  ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				m_learn_passive[ width , LEARN_KIND  ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				m_learn_passive[ width , LEARN_PREV_ID  ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
				width++;
			}
		}
	}


	// 習得取得
	public int Learn_GetLearnID( int _chara_id , bool _passive , int _now_level , ref int _start_index , int _end_level=-1 )
	{
		// Scans from _start_index and returns the first matching learn id, or -1 when none is
		// found. _start_index is set just past the row where the scan stopped, so repeated calls
		// walk through every match for the character.
		int		i;
		int		id = -1;

		if( !_passive )
		{
			int	num = m_learn_skill.GetLength( 0 );
			for( i=_start_index; i<num; i++ )
			{
				if( m_learn_skill[i,LEARN_CHARA_ID] != _chara_id ){ continue; }
				// With no end level, the method finds entries already held at _now_level. LEVEL
				// must be at most _now_level, and a LOST_LEVEL above 0 must still be above
				// _now_level. For example, at level 5 an entry with LEVEL 3 and LOST_LEVEL 0
				// matches, but one with LOST_LEVEL 5 does not.
				if( _end_level == -1 )
				{
					if( m_learn_skill[i,LEARN_LEVEL] > _now_level ){ continue; }
					if( m_learn_skill[i,LEARN_LOST_LEVEL] > 0 && m_learn_skill[i,LEARN_LOST_LEVEL] <= _now_level ){ continue; }
				}
				else
				{
					// With an end level, the method finds entries gained after _now_level up to
					// _end_level and not lost by _end_level. For example, with now 10 and end 20,
					// LEVEL 15 matches, but LEVEL 10 does not, and neither does LOST_LEVEL 18.
					if( m_learn_skill[i,LEARN_LEVEL] <= _now_level ){ continue; }
					if( m_learn_skill[i,LEARN_LEVEL] > _end_level ){ continue; }
					if( m_learn_skill[i,LEARN_LOST_LEVEL] > 0 && m_learn_skill[i,LEARN_LOST_LEVEL] <= _end_level ){ continue; }
				}

				// A LEARN_FLAG of -1 means no requirement; any other value must be set. A
				// LOST_FLAG of -1 means it never blocks; otherwise a set flag removes the entry.
				if( m_learn_skill[i,LEARN_FLAG] != -1 && !EventManager.Instance.CheckFlag( m_learn_skill[i,LEARN_FLAG] ) ){ continue; }
				if( m_learn_skill[i,LEARN_LOST_FLAG] != -1 && EventManager.Instance.CheckFlag( m_learn_skill[i,LEARN_LOST_FLAG] ) ){ continue; }
				id = m_learn_skill[i,LEARN_ID];
				break;
			}
		}
		else
		{
			int	num = m_learn_passive.GetLength( 0 );
			for( i=_start_index; i<num; i++ )
			{
				if( m_learn_passive[i,LEARN_CHARA_ID] != _chara_id ){ continue; }
				if( _end_level == -1 )
				{
					if( m_learn_passive[i,LEARN_LEVEL] > _now_level ){ continue; }
					if( m_learn_passive[i,LEARN_LOST_LEVEL] > 0 && m_learn_passive[i,LEARN_LOST_LEVEL] <= _now_level ){ continue; }
				}
				else
				{
					if( m_learn_passive[i,LEARN_LEVEL] <= _now_level ){ continue; }
					if( m_learn_passive[i,LEARN_LEVEL] > _end_level ){ continue; }
					if( m_learn_passive[i,LEARN_LOST_LEVEL] > 0 && m_learn_passive[i,LEARN_LOST_LEVEL] <= _end_level ){ continue; }
				}
				if( m_learn_passive[i,LEARN_FLAG] != -1 && !EventManager.Instance.CheckFlag( m_learn_passive[i,LEARN_FLAG] ) ){ continue; }
				if( m_learn_passive[i,LEARN_LOST_FLAG] != -1 && EventManager.Instance.CheckFlag( m_learn_passive[i,LEARN_LOST_FLAG] ) ){ continue; }
				id = m_learn_passive[i,LEARN_ID];
				break;
			}
		}
		// When no row matches, i equals the row count, so _start_index becomes count+1. The next
		// call's loop then does not run and also returns -1.
		_start_index = ( i+1 );
		return id;
	}


	// データの配列を取得
	public int Learn_GetArrayIndex( bool _passive , int _chara_id , int _id )
	{
		// Returns the row of the first entry matching both the character and the learn id, or -1
		// when none matches. Learn_GetKind and Learn_GetOldID take that row.
		int		result = -1;

		if( !_passive )
		{
			int	num = m_learn_skill.GetLength( 0 );
			for( int i=0; i<num; i++ )
			{
				if( m_learn_skill[i,LEARN_CHARA_ID] == _chara_id )
				{
					if( m_learn_skill[i,LEARN_ID] == _id )
					{
						result = i;
						break;
					}
				}
			}
		}
		else
		{
			int	num = m_learn_passive.GetLength( 0 );
			for( int i=0; i<num; i++ )
			{
				if( m_learn_passive[i,LEARN_CHARA_ID] == _chara_id )
				{
					if( m_learn_passive[i,LEARN_ID] == _id )
					{
						result = i;
						break;
					}
				}
			}
		}
		return result;
	}


	// 種類を取得
	public int Learn_GetKind( bool _passive , int _index )
	{
		if( !_passive )
		{
			return m_learn_skill[_index,LEARN_KIND];
		}
		return m_learn_passive[_index,LEARN_KIND];
	}

	public int Learn_GetOldID( bool _passive , int _index )
	{
		if( !_passive )
		{
			return m_learn_skill[_index,LEARN_PREV_ID];
		}
		return m_learn_passive[_index,LEARN_PREV_ID];
	}


	// 習得クエストIDを取得
	public int Learn_GetQuestID( int _chara_id , bool _passive , int _id )
	{
		// Returns the quest id of the first row matching the character and the learn id, or -1
		// when none matches.
		if( !_passive )
		{
			int	num = m_learn_skill.GetLength( 0 );
			for( int i=0; i<num; i++ )
			{
				if( m_learn_skill[i,LEARN_CHARA_ID] != _chara_id ){ continue; }
				if( m_learn_skill[i,LEARN_ID] != _id ){ continue; }

				return m_learn_skill[i,LEARN_QUEST_ID];
			}
		}
		else
		{
			int	num = m_learn_passive.GetLength( 0 );
			for( int i=0; i<num; i++ )
			{
				if( m_learn_passive[i,LEARN_CHARA_ID] != _chara_id ){ continue; }
				if( m_learn_passive[i,LEARN_ID] != _id ){ continue; }
				return m_learn_passive[i,LEARN_QUEST_ID];
			}
		}
		return -1;
	}



	////////////////////////////////////////////////////////////////
	//
	//		移動データロード(EventID : 30020)
	//
	////////////////////////////////////////////////////////////////
	public void Load_WarpData( EventManager _evt )
	{
		int		id;

		int		length = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
		m_warp_i = new int[ length , WARP_I_LENGTH ];
		m_warp_text = new string[ length ];

		while( true )
		{
			id = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			if( id == DataManager.LOAD_END_VALUE ){ break; }		// データロード完了

			m_warp_i[ id , WARP_I_SORT_ID ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_warp_text[ id ] = _evt.ReadEventString();

			// The flag is stored as an absolute value, so a negative value in the stream is kept
			// as its positive counterpart.
			m_warp_i[ id , WARP_I_FLAG ] = Mathf.Abs( (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH ) );
			m_warp_i[ id , WARP_I_MAP_ID ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_warp_i[ id , WARP_I_LOCALE_ID ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_warp_i[ id , WARP_I_ICON_ID ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
		}
	}


	// 全てのフラグを操作
	public void Warp_SetAllFlag( bool _active )
	{
		EventManager	manager = SingletonMonoBehaviour<EventManager>.Instance;

		// Every warp row with a nonzero flag has that flag switched on or off through
		// EventManager. Rows with flag 0 are skipped.
		int		length = m_warp_i.GetLength( 0 );
		for( int i=0; i<length; i++ )
		{
			int		flag = m_warp_i[i,WARP_I_FLAG];
			if( flag == 0 ){ continue; }

			if( _active )
			{
				manager.ms_EV_EF_ON( flag );
			}
			else
			{
				manager.ms_EV_EF_OFF( flag );
			}
		}
	}

	// 表示数を取得
	public int Warp_GetLength()
	{
		EventManager	manager = SingletonMonoBehaviour<EventManager>.Instance;

		int		length = m_warp_i.GetLength( 0 );
		int		count = 0;

		for( int i=0; i<length; i++ )
		{
			// Counts only the rows whose flag check returns false. Rows whose flag is set are not
			// counted.
			if( manager.CheckFlag( m_warp_i[i,WARP_I_FLAG] ) ){ continue; }
			count++;
		}
		return count;
	}




	////////////////////////////////////////////////////////////////
	//
	//		マップアイコンデータロード(EventID : 30021)
	//
	////////////////////////////////////////////////////////////////
	public void Load_MapIconData( EventManager _evt )
	{
		int		i;

		// This table has no ids and no end marker. Exactly length records are read in sequence.
		int		length = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
		m_map_icon = new short[ length , MAP_ICON_LENGTH ];
		m_map_icon_name = new string[ length ];

		for( i=0; i<length; i++ )
		{
			m_map_icon[ i , MAP_ICON_ID ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_map_icon[ i , MAP_ICON_IMG ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_map_icon[ i , MAP_ICON_FLAG ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_map_icon[ i , MAP_ICON_X ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_map_icon[ i , MAP_ICON_Y ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_map_icon_name[i] = _evt.ReadEventString();
			m_map_icon[ i , MAP_ICON_TEXT_X ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
			m_map_icon[ i , MAP_ICON_TEXT_Y ] = (short)_evt.ReadEvent( DataManager.EVENT_VALUE_LENGTH );
		}
	}


	// アイコン作成
	public void MapIcon_Create( MapScene _map , int _map_id , bool _update_only=false )
	{
		// Walks every icon row that belongs to _map_id. Each row either creates its minimap icon
		// or updates an icon created earlier under the same name.
		int		length = m_map_icon.GetLength( 0 );
		EventManager	manager = SingletonMonoBehaviour<EventManager>.Instance;
		Vector3	icon = Vector3.zero;

		for( int i=0; i<length; i++ )
		{
			if( m_map_icon[i,MAP_ICON_ID] != _map_id ){ continue; }

			int		flag = m_map_icon[i,MAP_ICON_FLAG];
			// A flag of 0 always shows the icon. Any other flag must be set in EventManager.
			if( flag != 0 && !manager.CheckFlag( flag ) ){ continue; }

			// Grid cells are 0.24 units apart, and each position is offset by 0.12 to the cell's
			// centre, with Y growing downward. For example, X=2 and Y=3 give (0.60, -0.84).
			icon.x = m_map_icon[i,MAP_ICON_X]*0.24f + 0.12f;
			icon.y = ( m_map_icon[i,MAP_ICON_Y]*0.24f*-1f ) - 0.12f;

			// The name combines the map id and the table row. The update path finds icons by this
			// same name, so both paths must build it identically.
			string	name = "map_icon_" + _map_id + "_" + i;

			if( !_update_only )
			{
				_map.Minimap_OtherIconCreate
				(
					icon ,
					m_map_icon[i,MAP_ICON_IMG] ,
					name ,
					m_map_icon_name[i] ,
					m_map_icon[i,MAP_ICON_TEXT_X] ,
					m_map_icon[i,MAP_ICON_TEXT_Y]
				);
			}
			else
			{
				// In update mode, an icon that was never created is skipped instead of being
				// created.
				RectTransform rect = _map.Minimap_GetOtherIcon_AtName( name );
				if( rect == null ){ continue; }

				_map.Minimap_OtherIconUpdate( rect , icon , m_map_icon[i,MAP_ICON_IMG] );
			}
		}
	}




}
