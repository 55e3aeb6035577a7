/*
 * Keeps the game's persistent state in fixed-size arrays of ints, shorts and bytes, and serializes
 * it through the base class into two layouts. File 0 holds shared system settings and save-slot
 * summaries. Any other file number holds the private run: user values, event flags, inventory,
 * characters, party, quests, chests and achievements. Each file starts with a version word and a
 * table of section lengths. A save writes the current constants into that table, and a load reads
 * each section back using the stored lengths, so section sizes can change between builds. Prefixed
 * accessors (Chara_, Item_, Party_, Quest_, Sys_, Slot_) keep cross-links consistent, such as
 * character equipment columns holding inventory row indices. Held materials also feed a lazily
 * rebuilt cache of bonuses that the menu stat calculations read.
 */
using UnityEngine;

using CreativeSpore.RpgMapEditor;

public class SaveDataManager : SaveDataManagerInterface< SaveDataManager >
{
	//==================================================
	// プライベート変数宣言(セーブ/ロードの整合性用)
	//==================================================
	[System.NonSerialized]
	public int[ ] m_private_ver = new int[ 1 ];

//[アプリ仕様：前]→[情報なし]
	private const int PRIVATE_SIZE_TEMP_KIND_USER						=  0;
	private const int PRIVATE_SIZE_TEMP_KIND_FLAG						=  1;
	private const int PRIVATE_SIZE_TEMP_KIND_WEAPON						=  2;
	private const int PRIVATE_SIZE_TEMP_KIND_ARMOR						=  3;
	private const int PRIVATE_SIZE_TEMP_KIND_RING						=  4;
	private const int PRIVATE_SIZE_TEMP_KIND_EQUIP_SH					=  5;
	private const int PRIVATE_SIZE_TEMP_KIND_SKILL						=  6;
	private const int PRIVATE_SIZE_TEMP_KIND_SKILL_SH					=  7;
	private const int PRIVATE_SIZE_TEMP_KIND_MATERIAL					=  8;
	private const int PRIVATE_SIZE_TEMP_KIND_MATERIAL_SH				=  9;
	private const int PRIVATE_SIZE_TEMP_KIND_CHARA						= 10;
	private const int PRIVATE_SIZE_TEMP_KIND_CHARA_SH					= 11;
	private const int PRIVATE_SIZE_TEMP_KIND_CHARA_I					= 12;
	private const int PRIVATE_SIZE_TEMP_KIND_PARTY						= 13;
	private const int PRIVATE_SIZE_TEMP_KIND_QUEST						= 14;
	private const int PRIVATE_SIZE_TEMP_KIND_QUEST_BY					= 15;
	private const int PRIVATE_SIZE_TEMP_KIND_TREASURE					= 16;
	private const int PRIVATE_SIZE_TEMP_KIND_ACHIEVE_I					= 17;
	private const int PRIVATE_SIZE_TEMP_KIND_ACHIEVE_BIT				= 18;
	private const int PRIVATE_SIZE_TEMP_KIND_ACHIEVE_BIT_LEN			= 19;
	private const int PRIVATE_SIZE_TEMP_KIND_ACHIEVE_ENEMY				= 20;
	private const int PRIVATE_SIZE_TEMP_KIND_ACHIEVE_ENEMY_LEN			= 21;
	private const int PRIVATE_SIZE_TEMP_KIND_ACHIEVE_SKILL				= 22;
	private const int PRIVATE_SIZE_TEMP_KIND_ACHIEVE_SKILL_LEN			= 23;
	/// <summary>
	/// Only kinds 0 to 23 are assigned, so the last six entries stay 0, yet all 30 are written and
	/// read. Changing this length shifts every later offset in the private file, so files saved
	/// with the old length would be read at the wrong positions.
	/// </summary>
	private const int PRIVATE_SIZE_TEMP_LENGTH							= 30;//<←データ増加に合わせて増やす
	/// <summary>
	/// Per-section element counts, indexed by the PRIVATE_SIZE_TEMP_KIND_ constants.
	/// Private_CreateSizeTemp fills it just before a save writes it. On load it is read from the
	/// file before any section, so Private_DataReadWrite sizes every later section by what was
	/// actually saved.
	/// </summary>
	[System.NonSerialized]
	public int[ ] m_private_size_temp = new int[ PRIVATE_SIZE_TEMP_LENGTH ];
//[アプリ仕様：後]→[情報なし]


	// アチーブ
	private const int ACHIEVE_KIND_I_ENEMY_KILL		= 0;	// 総撃破数
	private const int ACHIEVE_KIND_I_MAX_DAMAGE		= 1;	// 単体最大ダメージ数
	private const int ACHIEVE_KIND_I_LENGTH			= 2;

	/// <summary>
	/// Rows of m_achieve_bit. Each row is a bitset over ids, where id n sits in word n &gt;&gt; 5
	/// at bit n &amp; 31. Item_NewAdd sets row 0 when a skill item with a passive entry is added.
	/// Rows 1 and 2 are public so callers elsewhere can set them through Achieve_UpdateBitOn.
	/// </summary>
	private const int ACHIEVE_KIND_BIT_GET_PASSIVE	= 0;	// 覚醒所持
	public	const int ACHIEVE_KIND_BIT_BUY_ITEM		= 1;	// アイテム購入
	public	const int ACHIEVE_KIND_BIT_STRENGTH		= 2;
	/// <summary>
	/// Three bitset rows, one per kind above. Each row is ACHIEVE_KIND_BIT_LENGTH words wide.
	/// </summary>
	private const int ACHIEVE_KIND_BIT_DATA_SIZE	= ACHIEVE_KIND_BIT_STRENGTH + 1;
	private const int ACHIEVE_KIND_BIT_LENGTH		= 15;	// 32*15=480

	/// <summary>
	/// Columns of m_achieve_enemy, a 30-row table of (enemy id, kill count) pairs. An id of -1
	/// marks a free row, and Achieve_UpdateEnemy claims rows first come, first served.
	/// </summary>
	private const int ACHIEVE_KIND_ENEMY_ID			= 0;	// 敵ID
	private const int ACHIEVE_KIND_ENEMY_KILL		= 1;	// 撃破数
	private const int ACHIEVE_KIND_ENEMY_DATA_SIZE	= ACHIEVE_KIND_ENEMY_KILL + 1;
	private const int ACHIEVE_KIND_ENEMY_LENGTH		= 30;

	/// <summary>
	/// Columns of m_achieve_skill, laid out like the enemy table: a skill id (-1 = free row) and
	/// its use count.
	/// </summary>
	private const int ACHIEVE_KIND_SKILL_ID			= 0;	// 技ID
	private const int ACHIEVE_KIND_SKILL_USE_COUNT	= 1;	// 使用数
	private const int ACHIEVE_KIND_SKILL_DATA_SIZE	= ACHIEVE_KIND_SKILL_USE_COUNT + 1;
	private const int ACHIEVE_KIND_SKILL_LENGTH		= 30;

	/// <summary>
	/// Upper clamps for the counters. The two per-entry caps of 9999 keep counts inside the short
	/// range of m_achieve_enemy and m_achieve_skill, whose maximum is 32767.
	/// </summary>
	private const int ACHIEVE_ENEMY_KILL_MAX_COUNT	= 99999999;		// 最大カウント
	private const int ACHIEVE_MAX_DAMAGE_MAX_COUNT	= 99999999;		// 最大カウント
	private const int ACHIEVE_ENEMY_VALUE_MAX_COUNT	= 9999;			// 最大カウント
	private const int ACHIEVE_SKILL_VALUE_MAX_COUNT	= 9999;			// 最大カウント
	[System.NonSerialized]
	public int[ ] m_achieve_i = new int[ ACHIEVE_KIND_I_LENGTH ];
	/// <summary>
	/// Laid out as [kind row, word]. Achieve_ReleaseBit clears a whole row, and Achieve_GetBitCount
	/// scans all words of one row.
	/// </summary>
	[System.NonSerialized]
	public int[ , ] m_achieve_bit = new int[ ACHIEVE_KIND_BIT_DATA_SIZE , ACHIEVE_KIND_BIT_LENGTH ];
	[System.NonSerialized]
	public short[ , ] m_achieve_enemy = new short[ ACHIEVE_KIND_ENEMY_LENGTH , ACHIEVE_KIND_ENEMY_DATA_SIZE ];
	[System.NonSerialized]
	public short[ , ] m_achieve_skill = new short[ ACHIEVE_KIND_SKILL_LENGTH , ACHIEVE_KIND_SKILL_DATA_SIZE ];


	// ゲームに登場するオブジェクトの種類、最大数等を指定してください
	// ※数の増減=種類の増減になりますので、ロード/セーブに影響が出るはずです

	// キャラ
	public const int CHARA_KIND_SH_LEVEL		= 0;
	public const int CHARA_KIND_SH_ENTRY		= 1;
	public const int CHARA_KIND_SH_ACTIVE		= 2;
	public const int CHARA_KIND_SH_WEAPON		= 3;
	public const int CHARA_KIND_SH_ARMOR		= 4;
	public const int CHARA_KIND_SH_RING			= 5;
	public const int CHARA_KIND_SH_SKILL_0		= 6;
	public const int CHARA_KIND_SH_SKILL_1		= 7;
	private const int CHARA_KIND_SH_PARTY_LOCK	= 8;
	private const int CHARA_KIND_SH_LENGTH		= 10;//<←データ増加に合わせて増やす
	public const int CHARA_KIND_I_EXP			= 0;
	private const int CHARA_KIND_I_LENGTH		= 1;//<←データ増加に合わせて増やす
	/// <summary>
	/// Ten character rows, one per character id 0 to 9, addressed by the CHARA_KIND_SH_ columns.
	/// The weapon, armor, ring and two skill columns hold row indices into the matching inventory
	/// array, with -1 meaning empty. ENTRY, ACTIVE and PARTY_LOCK are 0/1 flags.
	/// </summary>
	[System.NonSerialized]
	public short[ , ] m_chara_sh = new short[ 10 , CHARA_KIND_SH_LENGTH ];
	/// <summary>
	/// Per-character int data. Only EXP (column 0) is defined, and both Chara_Release and
	/// Chara_NewEntry reset it to 0.
	/// </summary>
	[System.NonSerialized]
	public int[ , ] m_chara_i = new int[ 10 , CHARA_KIND_I_LENGTH ];



	// 装備
	public const int ITEM_KIND_WEAPON		= 0;
	public const int ITEM_KIND_ARMOR		= 1;
	public const int ITEM_KIND_RING			= 2;
	public const int ITEM_KIND_SKILL		= 3;
	public const int ITEM_KIND_MATERIAL		= 4;
	private const int ITEM_KIND_LENGTH		= 5;

	/// <summary>
	/// Inventory capacities. Each equipment or skill row is one owned instance, found by scanning
	/// for an ID of -1 in Item_SerachFreeSpace. Material rows are indexed directly by material
	/// index instead.
	/// </summary>
	private const int WEAPON_SIZE			= 100;
	private const int ARMOR_SIZE			= 100;
	private const int RING_SIZE				= 100;
	private const int SKILL_SIZE			= 200;
	private const int MATERIAL_SIZE			= 200;

	/// <summary>
	/// Columns of each equipment inventory row: the master data id (-1 = empty row), the strength
	/// level and a 0/1 new flag. The strength level is -1 after Item_Release and 0 to 5 once
	/// strengthened.
	/// </summary>
	private const int EQUIP_SH_ID			= 0;
	private const int EQUIP_SH_STR_LEVEL	= 1;
	private const int EQUIP_SH_NEW_FLAG		= 2;
	private const int EQUIP_SH_DATA_SIZE	= EQUIP_SH_NEW_FLAG + 1;//<←データ増加に合わせて増やす

	private const int SKILL_SH_ID			= 0;
	private const int SKILL_SH_NEW_FLAG		= 1;
	private const int SKILL_SH_DATA_SIZE	= SKILL_SH_NEW_FLAG + 1;//<←データ増加に合わせて増やす

	/// <summary>
	/// One row per owned weapon. Rows are freed and reused in place, so an inventory index stays
	/// valid only while its ID is not -1.
	/// </summary>
	[System.NonSerialized]
	public short[ , ] m_weapon_sh = new short[ WEAPON_SIZE , EQUIP_SH_DATA_SIZE ];
	[System.NonSerialized]
	public short[ , ] m_armor_sh = new short[ ARMOR_SIZE , EQUIP_SH_DATA_SIZE ];
	[System.NonSerialized]
	public short[ , ] m_ring_sh = new short[ RING_SIZE , EQUIP_SH_DATA_SIZE ];
	/// <summary>
	/// Skill inventory rows have no strength column, which is why Item_GetStrengthLevel returns -1
	/// for skills.
	/// </summary>
	[System.NonSerialized]
	public short[ , ] m_skill_sh = new short[ SKILL_SIZE , SKILL_SH_DATA_SIZE ];

	/// <summary>
	/// Columns of m_material_sh: the held count, clamped by Material_GetLimitCount, and the get
	/// flag.
	/// </summary>
	public const int MATERIAL_SH_COUNT		= 0;
	public const int MATERIAL_SH_GET_FLAG	= 1;
	private const int MATERIAL_SH_DATA_SIZE	= MATERIAL_SH_GET_FLAG + 1;//<←データ増加に合わせて増やす

	/// <summary>
	/// Get-flag states: 0 never obtained, 1 obtained but not yet viewed, 2 viewed. Item_GetID
	/// treats a material as present only in states 1 or 2, and Item_NewAdd never moves state 2 back
	/// to 1.
	/// </summary>
	private const short MAT_SH_GET_FLG_TYPE_NONE	= 0;
	private const short MAT_SH_GET_FLG_TYPE_NEW	= 1;
	private const int MAT_SH_GET_FLG_TYPE_OLD	= 2;
	/// <summary>
	/// Row i is material index i, so there is no free-row search. Item_GetID reports row i as item
	/// id i + 300.
	/// </summary>
	[System.NonSerialized]
	public short[ , ] m_material_sh = new short[ MATERIAL_SIZE , MATERIAL_SH_DATA_SIZE ];



	// パーティ
	public const int PARTY_KIND_SH_ID		= 0;
	public const int PARTY_KIND_SH_ID_TEMP_A		= 1;
	public const int PARTY_KIND_SH_ID_TEMP_B		= 2;
	public const int PARTY_KIND_SH_ID_TEMP_C		= 3;
	private const int PARTY_KIND_SH_LENGTH	= 4;//<←データ増加に合わせて増やす
	/// <summary>
	/// Four party positions by four formation columns. Party_ methods choose the column through
	/// their _kind argument, where -1 means the live column.
	/// </summary>
	[System.NonSerialized]
	public short[ , ] m_party_sh = new short[ 4 , PARTY_KIND_SH_LENGTH ];



	// クエスト
	public const int QUEST_KIND_BY_RELEASE	= 0;
	public const int QUEST_KIND_BY_CLEAR	= 1;
	public const int QUEST_KIND_BY_REWARD	= 2;
	public const int QUEST_KIND_BY_NEW		= 3;

	private const int QUEST_KIND_BY_LENGTH	= 4;//<←データ増加に合わせて増やす

	public const int QUEST_LENGTH			= 100;

	private const int QUEST_BIT_LENGTH		= 4;
	/// <summary>
	/// One row per quest. The row index is also the quest's row in LoadDataManager.m_quset_i.
	/// </summary>
	[System.NonSerialized]
	public byte[ , ] m_quest_by = new byte[ QUEST_LENGTH , QUEST_KIND_BY_LENGTH ];

	/// <summary>
	/// Quest_AllUpdate raises these when any quest is newly released or cleared.
	/// Quest_CheckNewRelease and Quest_CheckNewClear read and reset them, and they are never saved.
	/// </summary>
	private bool m_quest_new_release;
	private bool m_quest_new_clear;



	// 宝箱
	private const int TREASURE_DATA_SIZE	= 20;
	/// <summary>
	/// Twenty ints handed to Util.BitOn, BitOff and BitCheck together with a chest id.
	/// </summary>
	[System.NonSerialized]
	public int[ ] m_treasure_i = new int[ TREASURE_DATA_SIZE ];



	// ユーザ
	private const int USER_FIRST_PLAY		= 0;
	private const int USER_SAMPLE_TRIBE_0	= 1;
	private const int USER_SAMPLE_TRIBE_1	= 2;
	private const int USER_SAMPLE_BOSS		= 3;
	public const int USER_PLAY_TIME			= 4;
	public const int USER_GOLD				= 5;
	public const int USER_MAP_ID			= 6;
	private const int USER_PLAYER_POS_X		= 7;
	private const int USER_PLAYER_POS_Y		= 8;
	private const int USER_PLAYER_DIR		= 9;
	private const int USER_DATA_SIZE		= 10;//<←データ増加に合わせて増やす
	[System.NonSerialized]
	public int[ ] m_user_i = new int[ USER_DATA_SIZE ];



	// スロット
	private const int SLOT_I_ACTIVE		= 0;
	private const int SLOT_I_MAP_ID			= 1;
	private const int SLOT_I_GOLD			= 2;
	private const int SLOT_I_GEM			= 3;
	private const int SLOT_I_TIME			= 4;
	private const int SLOT_I_CLEAR			= 5;
	private const int SLOT_I_DATA_SIZE		= 6;//<←データ増加に合わせて増やす

	/// <summary>
	/// Columns of each m_slot_chara entry: a character id (-1 = none) and that character's level
	/// when the slot was written.
	/// </summary>
	private const int SLOT_CHARA_ID			= 0;
	private const int SLOT_CHARA_LEVEL		= 1;
	private const int SLOT_CHARA_DATA_SIZE	= 2;//<←データ増加に合わせて増やす

	private const int SLOT_CLEAR_KIND_NONE		= 0;
	private const int SLOT_CLEAR_KIND_CLEAR_1	= 1;//:250
	private const int SLOT_CLEAR_KIND_CLEAR_2	= 2;//:240
	/// <summary>
	/// One summary row per slot, for four slots. Slot_CheckExsist and the Slot_Get methods index it
	/// from 0.
	/// </summary>
	[System.NonSerialized]
	public int[ , ] m_slot_i = new int[ 4 , SLOT_I_DATA_SIZE ];
	/// <summary>
	/// Laid out as [slot, order, column]. Each slot holds up to 10 active characters, packed from
	/// order 0.
	/// </summary>
	[System.NonSerialized]
	public short[ , , ] m_slot_chara = new short[ 4 , 10 , SLOT_CHARA_DATA_SIZE ];



	// システム
	public	const int SYS_FIRST_PLAY			= 0;

	/// <summary>
	/// Indices into m_sys_i for options kept in the shared file. Some are private, but Sys_SetBill
	/// and Sys_GetBill take any of these indices directly as _kind.
	/// </summary>
	public	const int SYS_INPUT_TYPE			= 1;
	public	const int SYS_PAD_FIXED				= 2;
	public	const int SYS_TOUCH_HOLD			= 3;
	public	const int SYS_LOCALE				= 4;
	public	const int SYS_POINT					= 5;

	public	const int SYS_BGM_MUTE				= 6;
	public	const int SYS_SE_MUTE				= 7;
	public	const int SYS_BGM_VOLUME			= 8;
	public	const int SYS_SE_VOLUME				= 9;
	private	const int SYS_BATTLE_SPEED			= 10;
	public	const int SYS_TALK_SPEED			= 11;
	public	const int SYS_MINIMAP_SIZE			= 12;
	public	const int SYS_MINIMAP_ALPHA			= 13;
	public	const int SYS_PAD_ALPHA				= 14;
	private	const int SYS_PAD_SIZE				= 15;
	private	const int SYS_LOW_MODE				= 16;
	public	const int SYS_BILL_EXP				= 17;
	private	const int SYS_BILL_EXP_ACTIVE		= 18;
	public	const int SYS_BILL_GOLD				= 19;
	private	const int SYS_BILL_GOLD_ACTIVE		= 20;
	public	const int SYS_BILL_ENCOUNT			= 21;
	private	const int SYS_BILL_ENCOUNT_ACTIVE	= 22;
	public	const int SYS_BILL_DAMAGE			= 23;
	private	const int SYS_BILL_DAMAGE_ACTIVE	= 24;
	private	const int SYS_REVIEW_USED			= 25;
	public	const int SYS_LOCALE_INIT			= 26;
	public	const int SYS_LOCALE_NEXT_PLAY_SET	= 27;
	private const int SYS_DATA_SIZE				= 28;//<←データ増加に合わせて増やす

	/// <summary>
	/// Stored values for input type, pad mode and touch mode. The Sys_Check*Kind methods compare
	/// against them.
	/// </summary>
	public const int SYS_INPUT_KIND_PAD				= 0;
	public const int SYS_INPUT_KIND_TOUCH			= 1;

	public const int SYS_PAD_KIND_FIXED				= 0;
	public const int SYS_PAD_KIND_FLOAT				= 1;

	public const int SYS_TOUCH_KIND_HOLD			= 0;
	public const int SYS_TOUCH_KIND_CLICK			= 1;

	public const int SYS_MINIMAP_SIZE_SMALL	= 0;
	public const int SYS_MINIMAP_SIZE_NORMAL	= 1;
	public const int SYS_MINIMAP_SIZE_BIG		= 2;

	private const int SYS_PAD_SIZE_SMALL				= 0;
	private const int SYS_PAD_SIZE_NORMAL				= 1;
	private const int SYS_PAD_SIZE_BIG				= 2;
	private const int SYS_PAD_SIZE_EX				= 3;

	/// <summary>
	/// Low mode uses an inverted encoding: 0 means on and 1 means off. Sys_CheckLowMode compares
	/// the stored value with SYS_LOW_MODE_ON.
	/// </summary>
	private const int SYS_LOW_MODE_ON				= 0;
	private const int SYS_LOW_MODE_OFF				= 1;

	/// <summary>
	/// Set whenever the minimap size or alpha is written, and consumed by
	/// Sys_CheckMinimapSettingChanged. It is not saved.
	/// </summary>
	private bool m_sys_minimap_set_changed;
	/// <summary>
	/// All shared system values, 28 words in the shared file.
	/// </summary>
	[System.NonSerialized]
	public int[ ] m_sys_i = new int[ SYS_DATA_SIZE ];



	// 共有セーブデータ
	private const int SHARE_TEMP_KIND_SYS		= 0;
	private const int SHARE_TEMP_KIND_SLOT_1	= 1;
	private const int SHARE_TEMP_KIND_SLOT_2	= 2;
	private const int SHARE_TEMP_KIND_SLOT_3	= 3;
	private const int SHARE_TEMP_KIND_SLOT_4	= 4;
	private const int SHARE_TEMP_LENGTH			= 10;//<←データ増加に合わせて増やす
	/// <summary>
	/// Version word, read and written first in the shared file, ahead of the size table.
	/// </summary>
	[System.NonSerialized]
	public int[ ] m_share_ver = new int[ 1 ];

	/// <summary>
	/// Shared-file counterpart of m_private_size_temp. Share_Temp_CreateSize fills it on save, and
	/// a load replaces it from the file.
	/// </summary>
	[System.NonSerialized]
	public int[ ] m_share_size_temp = new int[ SHARE_TEMP_LENGTH ];
//[アプリ仕様：後]→[情報なし]


	// 外部から使う名前（上の定数と同じ値）
	/// <summary>m_sys_i の言語関連の添字</summary>
	public static class eSystemData
	{
		/// <summary>
		/// Aliases for m_sys_i indices, so code outside this class can reach the language entries
		/// without the private constants.
		/// </summary>
		public const int Language				= SYS_LOCALE;
		public const int Language_FirstPlay		= SYS_LOCALE_INIT;
		/// <summary>次回起動時の言語 + 1（0 = 指定なし）</summary>
		public const int Language_Next			= SYS_LOCALE_NEXT_PLAY_SET;
	}
	/// <summary>m_quest_by の2番目の添字</summary>
	public enum EQuest
	{
		/// <summary>
		/// The values equal the QUEST_KIND_BY_ columns, so a cast EQuest value can index the second
		/// dimension of m_quest_by directly.
		/// </summary>
		QuestRelease	= QUEST_KIND_BY_RELEASE,
		QuestClear		= QUEST_KIND_BY_CLEAR,
		QuestReward		= QUEST_KIND_BY_REWARD,
		QuestCheck		= QUEST_KIND_BY_NEW,
	}
	/// <summary>m_quest_by の値（Quest_Set*Active が書く 0 / 1）</summary>
	public enum EQuestStatus
	{
		Non		= 0,
		Clear	= 1,
	}
	/// <summary>m_user_i の添字</summary>
	public enum EUser
	{
		MapId	= USER_MAP_ID,
	}
	/// <summary>SaveLoadProc でまとめて扱うファイル</summary>
	public enum eLoadKindCategory
	{
		/// <summary>共有データ（ファイル番号 0）のみ</summary>
		SHARE,
		/// <summary>共有データとプライベートデータ（Auto_All と同じファイル番号 0 と 1）</summary>
		ALL,
	}






	//=========
	// 開始時
	//=========
	// NOTE:セーブできるタイミング判定
	private bool Auto_CheckCanProc()
	{
		// Event flag 289 being on blocks every autosave. Auto_All then returns before touching the
		// icon or any file.
		if ( SingletonMonoBehaviour< EventManager >.Instance.CheckFlag( 289 ) )
		{
			return false;
		}

		return true;
	}
#region データ保存ロード機能
	//========================
	// オートセーブ
	//========================

	// NOTE:オートセーブ
	public void Auto_All( bool _private = true , bool _share = true )
	{
		if ( !Auto_CheckCanProc() )
		{
			return;
		}



		// NOTE:アイコンON
		SaveWriteIconController auto_save_icon = SingletonMonoBehaviour< UIManager >.Instance.m_save_write_icon;
		// The icon is optional. A missing UI reference only skips the indicator, and the saves
		// below still run.
		if ( null != auto_save_icon )
		{
			auto_save_icon.RequestStart();
		}



		// Passed as the third argument, _writeCanselMode, of both save calls below.
		bool old_bool = false;



		// NOTE:Privateオートセーブ
		if( _private )
		{
			// MapSceneが読み込まれていれば、移動情報を作り直す
			MapScene map_scene = SingletonMonoBehaviour< UserSceneManager >.Instance.GetScene< MapScene >();
			// The map scene exists only while it is loaded. Its SaveDataCreate runs before the
			// private write, so anything it updates is captured by that write.
			if ( null != map_scene )
			{
				map_scene.SaveDataCreate();
			}

			// A literal 1 does not convert to eLoadKindCategory, so this call goes to the base int
			// overload and writes the private file.
			SaveLoadProc( true , 1 , old_bool );
		}



		// NOTE:共有オートセーブ
		if( _share )
		{
			// The shared file is written second. The guard at the top of this method skips the
			// private and shared writes together.
			SaveLoadProc( true , 0 , old_bool );
		}
	}



	// NOTE:種類指定のセーブ/ロード
	// A literal file number 0 also converts to this enum, so calls like SaveLoadProc( true , 0 )
	// on SaveDataManager arrive here as SHARE; SHARE does exactly what file number 0 does.
	public bool SaveLoadProc( bool _is_save , eLoadKindCategory _category , bool _writeCanselMode = false )
	{
		// File 0 is processed first for either category. The result is combined with &=, which
		// always evaluates its right side, so the private pass still runs when the shared pass
		// failed, and ALL reports true only if both succeed.
		bool ret = base.SaveLoadProc( _is_save , 0 , _writeCanselMode );

		if ( _category == eLoadKindCategory.ALL )
		{
			// File number 1 routes to Private_DataReadWrite, the same file Auto_All writes.
			ret &= base.SaveLoadProc( _is_save , 1 , _writeCanselMode );
		}

		return ret;
	}



	// NOTE:オートセーブログ
	[System.Diagnostics.Conditional( "BUILD_TYPE_DEBUG" ) ]
	private void AutoSaveLog( object _message )
	{
		// Because of the Conditional attribute, calls to this method, arguments included,
		// disappear from builds that do not define BUILD_TYPE_DEBUG.
		UnityEngine.Debug.Log( _message );
	}
#endregion
	//========================
	// アイテム効果
	//========================
	private int[ ] m_item_eff_values;
	/// <summary>
	/// Cached bonus totals from held materials. The flat array has one slot per listed effect kind.
	/// The buff table has 8 rows, with columns indexed by eBuffKind. TribeUp and ElementUp each use
	/// a single-row table. ItemEff_AllUpdate fills all of them.
	/// </summary>
	private int[ , ] m_item_eff_buf_values;
	private int[ , ] m_item_eff_tribe_values;
	private int[ , ] m_item_eff_element_values;
	/// <summary>
	/// Starts true so the first read allocates and fills the caches. Item_NewAdd and Item_Release
	/// set it again through ItemEff_SetNeedUpdate whenever a material count changes.
	/// </summary>
	private bool m_item_eff_need_update = true;
	private void ItemEff_SetNeedUpdate()
	{
		m_item_eff_need_update = true;
	}

	/// <summary>
	/// Rebuilds the caches first if they are stale. _kind is used only by the array kinds, where it
	/// picks the buff, tribe or element column. Flat kinds ignore it, and callers pass -1. Kinds
	/// not listed return 0.
	/// </summary>
	public int ItemEff_GetValue( ItemEffData.eItemEffKind _e , int _kind = -1 )
	{
		if( m_item_eff_need_update )
		{
			ItemEff_AllUpdate();
		}



		switch( _e )
		{
		// 固定値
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
			// The enum value is used as the index itself. The flat array is sized to the enum
			// count minus one, so it must cover every kind listed here.
			return m_item_eff_values[ ( int )_e ];
		// 配列
		case ItemEffData.eItemEffKind.Buf_Attack_Self:
			// Rows 0 to 7 of the buff table follow the same order of the eight buff kinds here and
			// in ItemEff_AllUpdate. The two switches must stay in step.
			return m_item_eff_buf_values[ 0 , _kind ];
		case ItemEffData.eItemEffKind.Buf_Attack_Enemy:
			return m_item_eff_buf_values[ 1 , _kind ];
		case ItemEffData.eItemEffKind.Buf_Damage_Self:
			return m_item_eff_buf_values[ 2 , _kind ];
		case ItemEffData.eItemEffKind.Buf_Damage_Enemy:
			return m_item_eff_buf_values[ 3 , _kind ];
		case ItemEffData.eItemEffKind.Buf_Attack_Self_2:
			return m_item_eff_buf_values[ 4 , _kind ];
		case ItemEffData.eItemEffKind.Buf_Attack_Enemy_2:
			return m_item_eff_buf_values[ 5 , _kind ];
		case ItemEffData.eItemEffKind.Buf_Damage_Self_2:
			return m_item_eff_buf_values[ 6 , _kind ];
		case ItemEffData.eItemEffKind.Buf_Damage_Enemy_2:
			return m_item_eff_buf_values[ 7, _kind ];
		case ItemEffData.eItemEffKind.TribeUp:
			return m_item_eff_tribe_values[ 0 , _kind ];
		case ItemEffData.eItemEffKind.ElementUp:
			return m_item_eff_element_values[ 0 , _kind ];
		}



		return 0;
	}
	private void ItemEff_AllUpdate()
	{
		// Cleared before the rebuild, so a read made while it runs does not trigger a second
		// rebuild.
		m_item_eff_need_update = false;



		if( null == m_item_eff_values )
		{
			// Each cache is allocated once, on first use. Later rebuilds only zero and refill it.
			m_item_eff_values = new int[ Util.GetEnumLength< ItemEffData.eItemEffKind >() - 1 ];
		}

		if( null == m_item_eff_buf_values )
		{
			m_item_eff_buf_values = new int[ 8 , Util.GetEnumLength< BattleScene.eBuffKind >() ];
		}

		if( null == m_item_eff_tribe_values )
		{
			m_item_eff_tribe_values = new int[ 1 , Util.GetEnumLength< BattleScene.eTribeKind >() - 1 ];
		}

		if( null == m_item_eff_element_values )
		{
			m_item_eff_element_values = new int[ 1 , Util.GetEnumLength< BattleScene.eTribeKind >() - 1 ];
		}



		// NOTE:初期化
		int item_eff_values_length = m_item_eff_values.GetLength( 0 );
		for( int item_eff_n = 0 ; item_eff_n < item_eff_values_length ; ++item_eff_n )
		{
			m_item_eff_values[ item_eff_n ] = 0;
		}

		int m_item_eff_buf_values_0 = m_item_eff_buf_values.GetLength( 0 );
		int m_item_eff_buf_values_1 = m_item_eff_buf_values.GetLength( 1 );
		for( int item_eff_buf_values_0_n = 0 ; item_eff_buf_values_0_n < m_item_eff_buf_values_0 ; ++item_eff_buf_values_0_n )
		{
			for( int item_eff_buf_values_1_n = 0 ; item_eff_buf_values_1_n < m_item_eff_buf_values_1 ; ++item_eff_buf_values_1_n )
			{
				m_item_eff_buf_values[ item_eff_buf_values_0_n , item_eff_buf_values_1_n ] = 0;
			}
		}

		m_item_eff_buf_values_0 = m_item_eff_tribe_values.GetLength( 0 );
		m_item_eff_buf_values_1 = m_item_eff_tribe_values.GetLength( 1 );
		for( int item_eff_buf_values_0_n = 0 ; item_eff_buf_values_0_n < m_item_eff_buf_values_0 ; ++item_eff_buf_values_0_n )
		{
			for( int item_eff_buf_values_1_n = 0 ; item_eff_buf_values_1_n < m_item_eff_buf_values_1 ; ++item_eff_buf_values_1_n )
			{
				m_item_eff_tribe_values[ item_eff_buf_values_0_n , item_eff_buf_values_1_n ] = 0;
			}
		}

		m_item_eff_buf_values_0 = m_item_eff_element_values.GetLength( 0 );
		m_item_eff_buf_values_1 = m_item_eff_element_values.GetLength( 1 );
		for( int item_eff_buf_values_0_n = 0 ; item_eff_buf_values_0_n < m_item_eff_buf_values_0 ; ++item_eff_buf_values_0_n )
		{
			for( int item_eff_buf_values_1_n = 0 ; item_eff_buf_values_1_n < m_item_eff_buf_values_1 ; ++item_eff_buf_values_1_n )
			{
				m_item_eff_element_values[ item_eff_buf_values_0_n , item_eff_buf_values_1_n ] = 0;
			}
		}
	

		// NOTE:素材
		LoadDataManager load_data = SingletonMonoBehaviour< LoadDataManager >.Instance;
		for( int mate_n = 0 ; mate_n < MATERIAL_SIZE ; ++mate_n )
		{
			// data_id is read from column 0, which is MATERIAL_SH_COUNT, so it holds the number
			// held. Rows holding 0 are skipped.
			int data_id = m_material_sh[ mate_n , 0 ];

			if( 0 >= data_id )
			{
				continue;
			}

			// Material row mate_n of the save is used directly as row mate_n of the master table,
			// so both must list materials in the same order. Column 8 is multiplied by the held
			// count, and column 6 picks the effect kind. For example, 3 held with a column-8 value
			// of 5 adds 15.
			int eff_value	= data_id * load_data.m_material_i[ mate_n , 8 ];
			int eff_kind	= load_data.m_material_i[ mate_n , 6 ];

			// Array kinds read their column index from master column 7. Effect kinds not listed
			// here, including None, add nothing.
			switch( ( ItemEffData.eItemEffKind )eff_kind )
			{
				// 基本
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
					m_item_eff_values[ eff_kind ] += eff_value;
					break;

				// 補助
				case ItemEffData.eItemEffKind.Buf_Attack_Self:
					m_item_eff_buf_values[ 0 , load_data.m_material_i[ mate_n , 7 ] ] += eff_value;
					break;
				case ItemEffData.eItemEffKind.Buf_Attack_Enemy:
					m_item_eff_buf_values[ 1 , load_data.m_material_i[ mate_n , 7 ] ] += eff_value;
					break;
				case ItemEffData.eItemEffKind.Buf_Damage_Self:
					m_item_eff_buf_values[ 2 , load_data.m_material_i[ mate_n , 7 ] ] += eff_value;
					break;
				case ItemEffData.eItemEffKind.Buf_Damage_Enemy:
					m_item_eff_buf_values[ 3 , load_data.m_material_i[ mate_n , 7 ] ] += eff_value;
					break;
				case ItemEffData.eItemEffKind.Buf_Attack_Self_2:
					m_item_eff_buf_values[ 4 , load_data.m_material_i[ mate_n , 7 ] ] += eff_value;
					break;
				case ItemEffData.eItemEffKind.Buf_Attack_Enemy_2:
					m_item_eff_buf_values[ 5 , load_data.m_material_i[ mate_n , 7 ] ] += eff_value;
					break;
				case ItemEffData.eItemEffKind.Buf_Damage_Self_2:
					m_item_eff_buf_values[ 6 , load_data.m_material_i[ mate_n , 7 ] ] += eff_value;
					break;
				case ItemEffData.eItemEffKind.Buf_Damage_Enemy_2:
					m_item_eff_buf_values[ 7, load_data.m_material_i[ mate_n , 7 ] ] += eff_value;
					break;

				// 属性
				case ItemEffData.eItemEffKind.TribeUp:
					m_item_eff_tribe_values[ 0 , load_data.m_material_i[ mate_n , 7 ] ] += eff_value;
					break;

				// 相性
				case ItemEffData.eItemEffKind.ElementUp:
					m_item_eff_element_values[ 0 , load_data.m_material_i[ mate_n , 7 ] ] += eff_value;
					break;
			}
		}
	}
	/// <summary>
	/// Feeds the base and strength effects of a character's equipped weapon, armor and ring into
	/// the battle PlayerData. The two skill slots are not included.
	/// </summary>
	public void ItemEff_SetEquipData( BattleScene.PlayerData _data , int _chara_id )
	{
		ItemEff_SetEquipData( _data , _chara_id , m_chara_sh[ _chara_id , CHARA_KIND_SH_WEAPON ]	, ITEM_KIND_WEAPON );
		ItemEff_SetEquipData( _data , _chara_id , m_chara_sh[ _chara_id , CHARA_KIND_SH_ARMOR ]	, ITEM_KIND_ARMOR );
		ItemEff_SetEquipData( _data , _chara_id , m_chara_sh[ _chara_id , CHARA_KIND_SH_RING ]	, ITEM_KIND_RING );
	}
	private void ItemEff_SetEquipData( BattleScene.PlayerData _data , int _chara_id , int _equip_id , int _kind )
	{
		// -1 is the empty equipment column, so an unequipped slot adds nothing.
		if( -1 == _equip_id )
		{
			return;
		}

		LoadDataManager load_data = SingletonMonoBehaviour< LoadDataManager >.Instance;

		// Resolves the inventory row to its master id through Item_GetID, then to its master row
		// through Equip_GetIndex.
		int id = load_data.Equip_GetIndex( _kind , Item_GetID( _kind , _equip_id ) );

		// Master columns 18, 19 and 20 hold the base effect kind, the value matched against the
		// kind selector, and the amount.
		_data.Status_AddItemEffValue
		(
			( ItemEffData.eItemEffKind )load_data.m_equip_i[ _kind ][ id ][ 18 ] ,
			load_data.m_equip_i[ _kind ][ id ][ 19 ],
			load_data.m_equip_i[ _kind ][ id ][ 20 ]
		 );

		// The strength effect starts at level 1. Level L reads column 13 + (L − 1), so levels 1 to
		// 5 use columns 13 to 17. Both -1 (never strengthened) and 0 skip it.
		int str_lv = Item_GetStrengthLevel( _kind , _equip_id );
		if( 0 < str_lv )
		{
			_data.Status_AddItemEffValue
			(
				( ItemEffData.eItemEffKind )load_data.m_equip_i[ _kind ][ id ][ 11 ] ,
				load_data.m_equip_i[ _kind ][ id ][ 12 ],
				load_data.m_equip_i[ _kind ][ id ][ (13+(str_lv-1)) ]
			 );
		}
	}

	//=========
	// セーブ/ロード
	//=========
	protected override int GetSaveDataSize( bool _isSave , int _fileNumber )
	{
		// File number 0 uses the shared layout and any other number the private one. _isSave does
		// not change the size either method returns.
		int ret = 0;

		if ( _fileNumber == 0 )
		{
			// 共有データセーブ
			ret = Share_GetSaveDataSize( _isSave );
		}
		else
		{
			// パーティ等セーブ
			ret = Private_GetSaveDataSize( _isSave );
		}

		return ret;
	}
	protected override void DataReadWrite( bool _isSave , int _fileNumber , byte[] _buffer )
	{
		// Must split file numbers exactly as GetSaveDataSize does, or the buffer size and the
		// layout written into it would disagree.
		if ( _fileNumber == 0 )
		{
			// 共有データセーブ
			Share_DataReadWrite( _isSave , _buffer );
		}
		else
		{
			// パーティ等セーブ
			Private_DataReadWrite( _isSave , _buffer );
		}
	}

	private void Awake()
	{
		// Registers this component as the singleton instance through the base class.
		CheckInstance();
	}

	public void AllReset()
	{
		// Both resets zero the first-play flags, so the next Share_FirstPlayCheck and
		// Private_FirstPlayCheck run their full initialization.
		Share_AllReset();
		Private_AllReset();
	}



	//========================
	// プライベートデータ
	//========================
	private int Private_GetSaveDataSize( bool _is_save )
	{
		// Full private size in bytes from the current constants. With the present values it is 4 +
		// 120 + 40 + 120 + 1800 + 800 + 800 + 240 + 32 + 400 + 80 + 8 + 180 + 120 + 120 = 4864.
		int ret = 0;

		ret += sizeof( int ) * 1;															// バージョン
		ret += sizeof( int ) * PRIVATE_SIZE_TEMP_LENGTH;
		ret += sizeof( int ) * USER_DATA_SIZE;
		// The 30 event-flag words must equal the 30 used in Private_DataReadWrite,
		// Private_CreateSizeTemp and Private_AllInitialize.
		ret += sizeof( int ) * 30;															// イベントフラグ
		ret += sizeof( short ) * WEAPON_SIZE * EQUIP_SH_DATA_SIZE;
		ret += sizeof( short ) * ARMOR_SIZE * EQUIP_SH_DATA_SIZE;
		ret += sizeof( short ) * RING_SIZE * EQUIP_SH_DATA_SIZE;
		ret += sizeof( short ) * SKILL_SIZE * SKILL_SH_DATA_SIZE;
		ret += sizeof( short ) * MATERIAL_SIZE * MATERIAL_SH_DATA_SIZE;
		ret += sizeof( short ) * 10 * CHARA_KIND_SH_LENGTH + sizeof( int ) * 10 * CHARA_KIND_I_LENGTH;
		ret += sizeof( short ) * 4 * PARTY_KIND_SH_LENGTH;
		ret += sizeof( byte ) * QUEST_LENGTH * QUEST_KIND_BY_LENGTH;
		ret += sizeof( int ) * TREASURE_DATA_SIZE;
		ret += sizeof( int ) * ACHIEVE_KIND_I_LENGTH;
		ret += sizeof( int ) * ACHIEVE_KIND_BIT_DATA_SIZE * ACHIEVE_KIND_BIT_LENGTH;
		ret += sizeof( short ) * ACHIEVE_KIND_ENEMY_LENGTH * ACHIEVE_KIND_ENEMY_DATA_SIZE;
		ret += sizeof( short ) * ACHIEVE_KIND_SKILL_LENGTH * ACHIEVE_KIND_SKILL_DATA_SIZE;

		return ret;
	}
	/// <summary>
	/// On save, returns the current length. On load, returns the smaller of the current and stored
	/// lengths. For example, current 10 with 12 stored gives 10, and current 10 with 8 stored gives
	/// 8.
	/// </summary>
	private int Private_GetSaveDataSize( bool _is_save , int _now_length , int _temp_index )
	{
		if( _is_save )
		{
			return _now_length;
		}

		int save_length = m_private_size_temp[ _temp_index ];
		if( _now_length < save_length )
		{
			return _now_length;
		}

		return save_length;
	}
	private void Private_DataReadWrite( bool _isSave , byte[] _buffer )
	{
		// Each helper returns the next offset. Sections must stay in this exact order for both
		// save and load, and new sections belong at the end.
		int offset = 0;

		offset = SaveDataWriteReadInt( _isSave , m_private_ver , 1 , _buffer , offset );

		// The size table is rebuilt only when saving. When loading it must come from the file, so
		// it is left alone here.
		if( _isSave )
		{
			Private_CreateSizeTemp();
		}
		// On load this overwrites m_private_size_temp from the file, so every ternary below uses
		// the lengths the save was made with.
		offset = SaveDataWriteReadInt( _isSave , m_private_size_temp , PRIVATE_SIZE_TEMP_LENGTH , _buffer , offset );

		// ユーザ
		int length_0 = _isSave ? USER_DATA_SIZE : m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_USER ];
		offset = SaveDataWriteReadInt( _isSave , m_user_i , length_0 , _buffer , offset );

		// イベントフラグ
		length_0 = _isSave ? 30 : m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_FLAG ];
		// Event flags belong to EventManager.m_ef but are stored in this file as 30 int words.
		offset = SaveDataWriteReadInt( _isSave , SingletonMonoBehaviour< EventManager >.Instance.m_ef , length_0 , _buffer , offset );

		// 武器
		length_0 = _isSave ? WEAPON_SIZE : m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_WEAPON ];
		// Weapons, armor and rings share one stored column count, PRIVATE_SIZE_TEMP_KIND_EQUIP_SH.
		int length_1 = _isSave ? EQUIP_SH_DATA_SIZE : m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_EQUIP_SH ];
		// Each call handles one row's first length_1 columns. Weapons are 100 rows of 3 shorts, so
		// 600 bytes.
		for( int weapon_n = 0 ; weapon_n < length_0 ; ++weapon_n )
		{
			offset = SaveDataWriteReadShort( _isSave , m_weapon_sh , weapon_n , length_1 , _buffer , offset );
		}

		// 防具
		length_0 = _isSave ? ARMOR_SIZE : m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_ARMOR ];
		length_1 = _isSave ? EQUIP_SH_DATA_SIZE : m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_EQUIP_SH ];
		for( int armor_n = 0 ; armor_n < length_0 ; ++armor_n )
		{
			offset = SaveDataWriteReadShort( _isSave , m_armor_sh , armor_n , length_1 , _buffer , offset );
		}

		// 装飾品
		length_0 = _isSave ? RING_SIZE : m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_RING ];
		length_1 = _isSave ? EQUIP_SH_DATA_SIZE : m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_EQUIP_SH ];
		for( int ring_n = 0 ; ring_n < length_0 ; ++ring_n )
		{
			offset = SaveDataWriteReadShort( _isSave , m_ring_sh , ring_n , length_1 , _buffer , offset );
		}

		// スキル
		length_0 = _isSave ? SKILL_SIZE : m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_SKILL ];
		length_1 = _isSave ? SKILL_SH_DATA_SIZE : m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_SKILL_SH ];
		for( int skill_n = 0 ; skill_n < length_0 ; ++skill_n )
		{
			offset = SaveDataWriteReadShort( _isSave , m_skill_sh , skill_n , length_1 , _buffer , offset );
		}

		// 素材
		length_0 = _isSave ? MATERIAL_SIZE : m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_MATERIAL ];
		length_1 = _isSave ? MATERIAL_SH_DATA_SIZE : m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_MATERIAL_SH ];
		for( int mate_n = 0 ; mate_n < length_0 ; ++mate_n )
		{
			offset = SaveDataWriteReadShort( _isSave , m_material_sh , mate_n , length_1 , _buffer , offset );
		}

		// キャラ
		length_0 = _isSave ? 10 : m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_CHARA ];
		length_1 = _isSave ? CHARA_KIND_SH_LENGTH : m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_CHARA_SH ];
		for( int chara_n = 0 ; chara_n < length_0 ; ++chara_n )
		{
			offset = SaveDataWriteReadShort( _isSave , m_chara_sh , chara_n , length_1 , _buffer , offset );
		}

		// length_0 still holds the character row count from above, so m_chara_i is read for the
		// same number of characters as m_chara_sh.
		length_1 = _isSave ? CHARA_KIND_I_LENGTH : m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_CHARA_I ];
		for( int chara_n = 0 ; chara_n < length_0 ; ++chara_n )
		{
			offset = SaveDataWriteReadInt( _isSave , m_chara_i , chara_n , length_1 , _buffer , offset );
		}

		// パーティ
		length_0 = _isSave ? PARTY_KIND_SH_LENGTH : m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_PARTY ];
		// The party row count is fixed at 4. PRIVATE_SIZE_TEMP_KIND_PARTY stores the columns per
		// row, not the number of rows.
		for( int party_n = 0 ; party_n < 4 ; ++party_n )
		{
			offset = SaveDataWriteReadShort( _isSave , m_party_sh , party_n , length_0 , _buffer , offset );
		}

		// クエスト
		length_0 = _isSave ? QUEST_LENGTH : m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_QUEST ];
		length_1 = _isSave ? QUEST_KIND_BY_LENGTH : m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_QUEST_BY ];
		for( int quest_n = 0 ; quest_n < length_0 ; ++quest_n )
		{
			offset = SaveDataWriteReadByte( _isSave , m_quest_by , quest_n , length_1 , _buffer , offset );
		}

		// 宝箱
		length_0 = _isSave ? TREASURE_DATA_SIZE : m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_TREASURE ];
		offset = SaveDataWriteReadInt( _isSave , m_treasure_i , length_0 , _buffer , offset );

		// アチーブ
		length_0 = _isSave ? ACHIEVE_KIND_I_LENGTH : m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_ACHIEVE_I ];
		offset = SaveDataWriteReadInt( _isSave , m_achieve_i , length_0 , _buffer , offset );

		// Bit rows and words per row are stored separately, so either dimension can change between
		// builds.
		length_0 = _isSave ? ACHIEVE_KIND_BIT_DATA_SIZE : m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_ACHIEVE_BIT ];
		length_1 = _isSave ? ACHIEVE_KIND_BIT_LENGTH : m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_ACHIEVE_BIT_LEN ];
		for( int bit_n = 0 ; bit_n < length_0 ; ++bit_n )
		{
			offset = SaveDataWriteReadInt( _isSave , m_achieve_bit , bit_n , length_1 , _buffer , offset );
		}

		length_0 = _isSave ? ACHIEVE_KIND_ENEMY_LENGTH : m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_ACHIEVE_ENEMY ];
		length_1 = _isSave ? ACHIEVE_KIND_ENEMY_DATA_SIZE : m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_ACHIEVE_ENEMY_LEN ];
		for( int enemy_n = 0 ; enemy_n < length_0 ; ++enemy_n )
		{
			offset = SaveDataWriteReadShort( _isSave , m_achieve_enemy , enemy_n , length_1 , _buffer , offset );
		}

		length_0 = _isSave ? ACHIEVE_KIND_SKILL_LENGTH : m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_ACHIEVE_SKILL ];
		length_1 = _isSave ? ACHIEVE_KIND_SKILL_DATA_SIZE : m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_ACHIEVE_SKILL_LEN ];
		for( int skill_n = 0 ; skill_n < length_0 ; ++skill_n )
		{
			offset = SaveDataWriteReadShort( _isSave , m_achieve_skill , skill_n , length_1 , _buffer , offset );
		}
	}
	private void Private_AllReset()
	{
		// Zeroing FIRST_PLAY makes the next Private_FirstPlayCheck treat the data as new.
		m_user_i[ USER_FIRST_PLAY ] = 0;

		// Zeroed here. A later load reads the table from the file, and a later save rebuilds it.
		for( int temp_n = 0 ; temp_n < PRIVATE_SIZE_TEMP_LENGTH ; ++temp_n )
		{
			m_private_size_temp[ temp_n ] = 0;
		}

		// Each X_Reset calls the matching X_Initialize with default arguments, so material counts
		// and play time are cleared too.
		User_Reset();
		Item_Reset();
		Chara_Reset();
		Party_Reset();
		Quest_Reset();
		Treasure_Reset();
		Achieve_Reset();
	}
	/// <summary>
	/// Returns true only on the call that performs the initialization. The flag is set afterwards,
	/// so later calls return false until a reset or load brings it back to 0.
	/// </summary>
	public bool Private_FirstPlayCheck()
	{
		bool ret = false;

		if( 0 == m_user_i[ USER_FIRST_PLAY ] )
		{
			ret = true;
			Private_AllInitialize( false );
			m_user_i[ USER_FIRST_PLAY ] = 1;
		}

		return ret;
	}
	/// <summary>
	/// Passing _data_transfor true keeps the play time (through User_Initialize) and keeps material
	/// counts and get flags (as Item_Initialize's _material_reset_cancel). Everything else is
	/// cleared.
	/// </summary>
	public void Private_AllInitialize( bool _data_transfor = false )
	{
		EventManager event_manager = SingletonMonoBehaviour< EventManager >.Instance;
		// The 30 event flags are cleared only when an EventManager exists. The sections below are
		// cleared either way.
		if( null != event_manager )
		{
			for( int flag_n = 0 ; flag_n < 30 ; ++flag_n )
			{
				event_manager.m_ef[ flag_n ] = 0;
			}
		}

		User_Initialize( _data_transfor );
		Item_Initialize( _data_transfor );
		Chara_Initialize();
		Party_Initialize();
		Quest_Initialize();
		Treasure_Initialize();
		Achieve_Initialize();
	}
	/// <summary>
	/// Enters character 0 with its default gear, places it at live party position 0, turns on event
	/// flags 1, 261 and 262, and sets all warp flags. It must follow Private_AllInitialize, because
	/// Party_Entry accepts only an entered, active character.
	/// </summary>
	public void Private_FirstPlaySetting()
	{
		Chara_NewEntry( 0 );
		Party_Entry( 0 , 0 , -1 );

		SingletonMonoBehaviour< EventManager >.Instance.ms_EV_EF_ON( 1 );
		SingletonMonoBehaviour< EventManager >.Instance.ms_EV_EF_ON( 261 );
		SingletonMonoBehaviour< EventManager >.Instance.ms_EV_EF_ON( 262 );

		SingletonMonoBehaviour< LoadDataManager >.Instance.Warp_SetAllFlag( true );
	}
	/// <summary>
	/// Must mirror the ternaries in Private_DataReadWrite and the sums in Private_GetSaveDataSize.
	/// A kind not set here is written with whatever the array holds, which is 0 after a reset.
	/// </summary>
	private void Private_CreateSizeTemp()
	{
		m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_USER ]				= USER_DATA_SIZE;
		m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_FLAG ]				= 30;
		m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_EQUIP_SH ]			= EQUIP_SH_DATA_SIZE;
		m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_WEAPON ]			= WEAPON_SIZE;
		m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_ARMOR ]				= ARMOR_SIZE;
		m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_RING ]				= RING_SIZE;
		m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_SKILL ]				= SKILL_SIZE;
		m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_SKILL_SH ]			= SKILL_SH_DATA_SIZE;
		m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_MATERIAL ]			= MATERIAL_SIZE;
		m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_MATERIAL_SH ]		= MATERIAL_SH_DATA_SIZE;
		m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_CHARA ]				= 10;
		m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_CHARA_SH ]			= CHARA_KIND_SH_LENGTH;
		m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_CHARA_I ]			= CHARA_KIND_I_LENGTH;
		m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_PARTY ]				= PARTY_KIND_SH_LENGTH;
		m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_QUEST ]				= QUEST_LENGTH;
		m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_QUEST_BY ]			= QUEST_KIND_BY_LENGTH;
		m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_TREASURE ]			= TREASURE_DATA_SIZE;
		m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_ACHIEVE_I ]			= ACHIEVE_KIND_I_LENGTH;
		m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_ACHIEVE_BIT ]		= ACHIEVE_KIND_BIT_DATA_SIZE;
		m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_ACHIEVE_BIT_LEN ]	= ACHIEVE_KIND_BIT_LENGTH;
		m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_ACHIEVE_ENEMY ]		= ACHIEVE_KIND_ENEMY_LENGTH;
		m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_ACHIEVE_ENEMY_LEN ]	= ACHIEVE_KIND_ENEMY_DATA_SIZE;
		m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_ACHIEVE_SKILL ]		= ACHIEVE_KIND_SKILL_LENGTH;
		m_private_size_temp[ PRIVATE_SIZE_TEMP_KIND_ACHIEVE_SKILL_LEN ]	= ACHIEVE_KIND_SKILL_DATA_SIZE;
	}



	//========================
	// アチーブ
	//========================
	private void Achieve_Reset()
	{
		Achieve_Initialize();
	}
	/// <summary>
	/// Zeroes the counters and bitsets, and marks every enemy and skill row free with id -1.
	/// </summary>
	private void Achieve_Initialize()
	{
		for( int kind_n = 0 ; kind_n < ACHIEVE_KIND_I_LENGTH ; ++kind_n )
		{
			Achieve_Release( kind_n );
		}

		for( int kind_n = 0 ; kind_n < ACHIEVE_KIND_BIT_DATA_SIZE ; ++kind_n )
		{
			Achieve_ReleaseBit( kind_n );
		}

		Achieve_ReleaseEnemy();
		Achieve_ReleaseSkill();
	}
	private void Achieve_Release( int _kind )
	{
		m_achieve_i[ _kind ] = 0;
	}
	private void Achieve_ReleaseBit( int _kind )
	{
		for( int bit_n = 0 ; bit_n < ACHIEVE_KIND_BIT_LENGTH ; ++bit_n )
		{
			m_achieve_bit[ _kind , bit_n ] = 0;
		}
	}
	private void Achieve_ReleaseEnemy()
	{
		for( int enemy_n = 0 ; enemy_n < ACHIEVE_KIND_ENEMY_LENGTH ; ++enemy_n )
		{
			m_achieve_enemy[ enemy_n , ACHIEVE_KIND_ENEMY_ID ] = -1;
			m_achieve_enemy[ enemy_n , ACHIEVE_KIND_ENEMY_KILL ] = 0;
		}
	}
	private void Achieve_ReleaseSkill()
	{
		for( int skill_n = 0 ; skill_n < ACHIEVE_KIND_SKILL_LENGTH ; ++skill_n )
		{
			m_achieve_skill[ skill_n , ACHIEVE_KIND_SKILL_ID ] = -1;
			m_achieve_skill[ skill_n , ACHIEVE_KIND_SKILL_USE_COUNT ] = 0;
		}
	}
	/// <summary>
	/// Counts only while flag 850 is on. If no EventManager exists the guard passes and counting
	/// happens. The total is clamped to 0 through 99,999,999, so a negative _value can lower it.
	/// </summary>
	public void Achieve_UpdateEnemyKill( int _value )
	{
		EventManager event_manager = SingletonMonoBehaviour< EventManager >.Instance;
		if( null != event_manager && !event_manager.CheckFlag( 850 ) )
		{
			return;
		}

		m_achieve_i[ ACHIEVE_KIND_I_ENEMY_KILL ] = Mathf.Clamp( m_achieve_i[ ACHIEVE_KIND_I_ENEMY_KILL ] + _value , 0 , ACHIEVE_ENEMY_KILL_MAX_COUNT );
	}
	/// <summary>
	/// Keeps only the largest value seen. The flag guard works the same way as in
	/// Achieve_UpdateEnemyKill.
	/// </summary>
	public void Achieve_UpdateMaxDamage( int _value )
	{
		EventManager event_manager = SingletonMonoBehaviour< EventManager >.Instance;
		if( null != event_manager && !event_manager.CheckFlag( 850 ) )
		{
			return;
		}

		if( _value > m_achieve_i[ ACHIEVE_KIND_I_MAX_DAMAGE ] )
		{
			m_achieve_i[ ACHIEVE_KIND_I_MAX_DAMAGE ] = Mathf.Clamp( _value , 0 , ACHIEVE_MAX_DAMAGE_MAX_COUNT );
		}
	}
	/// <summary>
	/// Returns true only when the bit was off before. For example, _id 37 uses word 1 (37 &gt;&gt;
	/// 5) with mask 1 &lt;&lt; 5 = 32, and a second call for 37 returns false. _id must be in the
	/// range 0 to 479.
	/// </summary>
	public bool Achieve_UpdateBitOn( int _kind , int _id )
	{
		int old_value = m_achieve_bit[ _kind , _id >> 5 ];
		m_achieve_bit[ _kind , _id >> 5 ] |= 1 << ( _id & 31 );
		return old_value != m_achieve_bit[ _kind , _id >> 5 ];
	}
	private void Achieve_UpdateBitOff( int _kind , int _id )
	{
		m_achieve_bit[ _kind , _id >> 5 ] &= ~( 1 << ( _id & 31 ) );
	}
	/// <summary>
	/// Uses a signed id. A positive value asks whether the bit is set. Zero or a negative value
	/// asks whether bit |_id| is clear, so 0 asks whether bit 0 is clear.
	/// </summary>
	private bool Achieve_CheckBit( int _kind , int _id )
	{
		if( 0 < _id )
		{
			return 0 != ( m_achieve_bit[ _kind , _id >> 5 ] & 1 << ( _id & 31 ) );
		}

		_id *= -1;
		return 0 == ( m_achieve_bit[ _kind , _id >> 5 ] & 1 << ( _id & 31 ) );
	}
	/// <summary>
	/// Counts set bits across all 480 positions and stops early once _limit is reached. Callers
	/// pass 999, which is above 480, so no early stop happens for them.
	/// </summary>
	private int Achieve_GetBitCount( int _kind , int _limit = 999 )
	{
		int count = 0;

		int bit_length = ACHIEVE_KIND_BIT_LENGTH * 32;
		for( int bit_n = 0 ; bit_n < bit_length ; ++bit_n )
		{
			if( 0 != ( m_achieve_bit[ _kind , bit_n >> 5 ] & 1 << ( bit_n & 31 ) ) )
			{
				++count;
				if( _limit <= count )
				{
					break;
				}
			}
		}

		return count;
	}
	/// <summary>
	/// Adds _value to the row for _id, claiming the first free row for an id not yet seen. When all
	/// 30 rows are taken the new id is not recorded. Counts are clamped to 0 through 9999 before
	/// the cast to short.
	/// </summary>
	public void Achieve_UpdateEnemy( int _id , int _value )
	{
		int index = Achieve_GetEnemyIndex( _id );
		if( -1 == index )
		{
			for( int enemy_n = 0 ; enemy_n < ACHIEVE_KIND_ENEMY_LENGTH ; ++enemy_n )
			{
				if( -1 == m_achieve_enemy[ enemy_n , ACHIEVE_KIND_ENEMY_ID ] )
				{
					m_achieve_enemy[ enemy_n , ACHIEVE_KIND_ENEMY_ID ] = ( short )_id;
					m_achieve_enemy[ enemy_n , ACHIEVE_KIND_ENEMY_KILL ] = ( short )Mathf.Clamp( _value , 0 , ACHIEVE_ENEMY_VALUE_MAX_COUNT );
					break;
				}
			}
		}
		else
		{
			m_achieve_enemy[ index , ACHIEVE_KIND_ENEMY_KILL ] = ( short )Mathf.Clamp( m_achieve_enemy[ index , ACHIEVE_KIND_ENEMY_KILL ] + _value , 0 , ACHIEVE_ENEMY_VALUE_MAX_COUNT );
		}
	}
	/// <summary>
	/// Returns -1 for an id with no row, which is below any nonnegative quest target in
	/// Quest_AllUpdate.
	/// </summary>
	private int Achieve_GetEnemyValue( int _id )
	{
		for( int enemy_n = 0 ; enemy_n < ACHIEVE_KIND_ENEMY_LENGTH ; ++enemy_n )
		{
			if( _id == m_achieve_enemy[ enemy_n , ACHIEVE_KIND_ENEMY_ID ] )
			{
				return m_achieve_enemy[ enemy_n , ACHIEVE_KIND_ENEMY_KILL ];
			}
		}

		return -1;
	}
	/// <summary>
	/// Linear search for the row holding _id. An _id of -1 matches the first free row.
	/// </summary>
	private int Achieve_GetEnemyIndex( int _id )
	{
		for( int enemy_n = 0 ; enemy_n < ACHIEVE_KIND_ENEMY_LENGTH ; ++enemy_n )
		{
			if( _id == m_achieve_enemy[ enemy_n , ACHIEVE_KIND_ENEMY_ID ] )
			{
				return enemy_n;
			}
		}

		return -1;
	}
	/// <summary>
	/// Same row-claiming and clamping scheme as Achieve_UpdateEnemy, applied to skill use counts.
	/// </summary>
	public void Achieve_UpdateSkill( int _id , int _value )
	{
		int index = Achieve_GetSkillIndex( _id );
		if( -1 == index )
		{
			for( int skill_n = 0 ; skill_n < ACHIEVE_KIND_SKILL_LENGTH ; ++skill_n )
			{
				if( -1 == m_achieve_skill[ skill_n , ACHIEVE_KIND_SKILL_ID ] )
				{
					m_achieve_skill[ skill_n , ACHIEVE_KIND_SKILL_ID ] = ( short )_id;
					m_achieve_skill[ skill_n , ACHIEVE_KIND_SKILL_USE_COUNT ] = ( short )Mathf.Clamp( _value , 0 , ACHIEVE_SKILL_VALUE_MAX_COUNT );
					break;
				}
			}
		}
		else
		{
			m_achieve_skill[ index , ACHIEVE_KIND_SKILL_USE_COUNT ] = ( short )Mathf.Clamp( m_achieve_skill[ index , ACHIEVE_KIND_SKILL_USE_COUNT ] + _value , 0 , ACHIEVE_SKILL_VALUE_MAX_COUNT );
		}
	}
	private int Achieve_GetSkillValue( int _id )
	{
		for( int skill_n = 0 ; skill_n < ACHIEVE_KIND_SKILL_LENGTH ; ++skill_n )
		{
			if( _id == m_achieve_skill[ skill_n , ACHIEVE_KIND_SKILL_ID ] )
			{
				return m_achieve_skill[ skill_n , ACHIEVE_KIND_SKILL_USE_COUNT ];
			}
		}

		return -1;
	}
	private int Achieve_GetSkillIndex( int _id )
	{
		for( int skill_n = 0 ; skill_n < ACHIEVE_KIND_SKILL_LENGTH ; ++skill_n )
		{
			if( _id == m_achieve_skill[ skill_n , ACHIEVE_KIND_SKILL_ID ] )
			{
				return skill_n;
			}
		}

		return -1;
	}



	//========================
	// キャラ
	//========================
	private void Chara_Reset()
	{
		Chara_Initialize();
	}
	/// <summary>
	/// Releases all ten characters with _initialize true, so the party table is not touched and no
	/// inventory items are freed.
	/// </summary>
	private void Chara_Initialize()
	{
		for( int chara_n = 0 ; chara_n < 10 ; ++chara_n )
		{
			Chara_Release( chara_n , true , false );
		}
	}
	/// <summary>
	/// With _equip_weapon_remove, equipped items are deleted from inventory first. That must happen
	/// before the columns below are set to -1, because Chara_NowEquipDataRemove reads them. Unless
	/// _initialize is set, the character is also removed from the first live party position holding
	/// it, without checking the party lock.
	/// </summary>
	public void Chara_Release( int _index , bool _initialize = false , bool _equip_weapon_remove = false )
	{
		if( _equip_weapon_remove )
		{
			Chara_NowEquipDataRemove( _index , CHARA_KIND_SH_WEAPON );
			Chara_NowEquipDataRemove( _index , CHARA_KIND_SH_ARMOR );
			Chara_NowEquipDataRemove( _index , CHARA_KIND_SH_RING );
			Chara_NowEquipDataRemove( _index , CHARA_KIND_SH_SKILL_0 );
			Chara_NowEquipDataRemove( _index , CHARA_KIND_SH_SKILL_1 );
		}

		m_chara_sh[ _index , CHARA_KIND_SH_LEVEL ]		= 0;
		m_chara_sh[ _index , CHARA_KIND_SH_ENTRY ]		= 0;
		m_chara_sh[ _index , CHARA_KIND_SH_ACTIVE ]		= 0;
		m_chara_sh[ _index , CHARA_KIND_SH_WEAPON ]		= -1;
		m_chara_sh[ _index , CHARA_KIND_SH_ARMOR ]		= -1;
		m_chara_sh[ _index , CHARA_KIND_SH_RING ]		= -1;
		m_chara_sh[ _index , CHARA_KIND_SH_SKILL_0 ]	= -1;
		m_chara_sh[ _index , CHARA_KIND_SH_SKILL_1 ]	= -1;
		m_chara_sh[ _index , CHARA_KIND_SH_PARTY_LOCK ]	= 0;
		m_chara_i[ _index , CHARA_KIND_I_EXP ]			= 0;

		if( _initialize )
		{
			return;
		}

		for( int party_n = 0 ; party_n < 4 ; ++party_n )
		{
			if( _index == m_party_sh[ party_n , PARTY_KIND_SH_ID ] )
			{
				m_party_sh[ party_n , PARTY_KIND_SH_ID ] = -1;
				break;
			}
		}
	}
	private void Chara_NowEquipDataRemove( int _chara_id , int _equip_kind )
	{
		int equip_index = m_chara_sh[ _chara_id , _equip_kind ];
		if( -1 == equip_index )
		{
			return;
		}

		m_chara_sh[ _chara_id , _equip_kind ] = -1;
		// Frees the item's inventory row. The character column was already set to -1 above, so no
		// character is left pointing at the freed row.
		Item_Release( Chara_GetSaveEquipKind( _equip_kind ) , equip_index , -1 , false );
	}
	/// <summary>
	/// Does nothing if the character is already entered. Otherwise it creates default gear as new
	/// inventory items from master columns 16 to 20 (-1 = none), takes the level from column 1, and
	/// sets the entered and active flags.
	/// </summary>
	public void Chara_NewEntry( int _id )
	{
		if( 0 != m_chara_sh[ _id , CHARA_KIND_SH_ENTRY ] )
		{
			return;
		}

		LoadDataManager load_data = SingletonMonoBehaviour< LoadDataManager >.Instance;

		int equip_id = load_data.m_chara_i[ _id , 16 ];
		if( -1 != equip_id )
		{
			// Item_NewAdd returns -1 when the inventory is full, which leaves this equipment
			// column empty.
			m_chara_sh[ _id , CHARA_KIND_SH_WEAPON ] = ( short )Item_NewAdd( ITEM_KIND_WEAPON , equip_id , 1 , false );
		}

		equip_id = load_data.m_chara_i[ _id , 17 ];
		if( -1 != equip_id )
		{
			m_chara_sh[ _id , CHARA_KIND_SH_ARMOR ] = ( short )Item_NewAdd( ITEM_KIND_ARMOR , equip_id , 1 , false );
		}

		equip_id = load_data.m_chara_i[ _id , 18 ];
		if( -1 != equip_id )
		{
			m_chara_sh[ _id , CHARA_KIND_SH_RING ] = ( short )Item_NewAdd( ITEM_KIND_RING , equip_id , 1 , false );
		}

		equip_id = load_data.m_chara_i[ _id , 19 ];
		if( -1 != equip_id )
		{
			// Skill items are added with _achive_cancel true, so default skills do not set the
			// passive achievement bit.
			m_chara_sh[ _id , CHARA_KIND_SH_SKILL_0 ] = ( short )Item_NewAdd( ITEM_KIND_SKILL , equip_id , 1 , true );
		}

		equip_id = load_data.m_chara_i[ _id , 20 ];
		if( -1 != equip_id )
		{
			m_chara_sh[ _id , CHARA_KIND_SH_SKILL_1 ] = ( short )Item_NewAdd( ITEM_KIND_SKILL , equip_id , 1 , true );
		}

		m_chara_sh[ _id , CHARA_KIND_SH_LEVEL ]			= ( short )load_data.m_chara_i[ _id , 1 ];
		m_chara_sh[ _id , CHARA_KIND_SH_ENTRY ]			= 1;
		m_chara_sh[ _id , CHARA_KIND_SH_ACTIVE ]		= 1;
		m_chara_sh[ _id , CHARA_KIND_SH_PARTY_LOCK ]	= 0;
		m_chara_i[ _id , CHARA_KIND_I_EXP ]				= 0;

		// Skill slots the starting level has not unlocked are emptied again. The skill items
		// created above stay in the skill inventory.
		Chara_AllCheckSlotRelease( _id );
	}
	public bool Chara_CheckEntry( int _id )
	{
		return 1 == m_chara_sh[ _id , CHARA_KIND_SH_ENTRY ];
	}
	/// <summary>
	/// Slot n unlocks when the level is at least master column 22 + n. For example, with unlock
	/// levels 1 and 10, a level-5 character has slot 0 only.
	/// </summary>
	public bool Chara_CheckSlotRelese( int _id , int _slot_number )
	{
		int level = Chara_GetLevel( _id );
		if( level >= SingletonMonoBehaviour< LoadDataManager >.Instance.m_chara_i[ _id , 22 + _slot_number ] )
		{
			return true;
		}

		return false;
	}
	public void Chara_AllCheckSlotRelease( int _id )
	{
		for( int slot_n = 0 ; slot_n < 2 ; ++slot_n )
		{
			if( !Chara_CheckSlotRelese( _id , slot_n ) )
			{
				m_chara_sh[ _id , CHARA_KIND_SH_SKILL_0 + slot_n ] = -1;
			}
		}
	}
	/// <summary>
	/// Refuses when at most one character is entered, and when the live party has exactly one
	/// member who is this character. Entered characters count here even when inactive.
	/// </summary>
	public bool Chara_CheckCanDelete( int _id )
	{
		int count = 0;
		for( int chara_n = 0 ; chara_n < 10 ; ++chara_n )
		{
			if( 1 == m_chara_sh[ chara_n , CHARA_KIND_SH_ENTRY ] )
			{
				++count;
			}
		}

		if( 1 >= count )
		{
			return false;
		}

		count = Party_GetCount( -1 );
		if( 1 == count )
		{
			for( int party_n = 0 ; party_n < 4 ; ++party_n )
			{
				if( _id == m_party_sh[ party_n , PARTY_KIND_SH_ID ] )
				{
					return false;
				}
			}
		}

		return true;
	}
	public bool Chara_CheckActive( int _id )
	{
		return 1 == m_chara_sh[ _id , CHARA_KIND_SH_ACTIVE ];
	}
	/// <summary>
	/// Deactivating clears the party lock before removing the character from the live party. That
	/// lets the lock check in Party_Release allow the removal.
	/// </summary>
	public void Chara_SetActive( int _id , bool _active = true )
	{
		m_chara_sh[ _id , CHARA_KIND_SH_ACTIVE ] = ( short )( _active ? 1 : 0 );

		if( !_active )
		{
			m_chara_sh[ _id , CHARA_KIND_SH_PARTY_LOCK ] = 0;
			Party_RelaseAtCharaID( _id );
		}
	}
	public void Chara_SetPartyLock( int _id , bool _active = true )
	{
		m_chara_sh[ _id , CHARA_KIND_SH_PARTY_LOCK ] = ( short )( _active ? 1 : 0 );
	}
	public bool Chara_CheckPartyLock( int _id )
	{
		return 1 == m_chara_sh[ _id , CHARA_KIND_SH_PARTY_LOCK ];
	}
	public void Chara_LockAllRelease()
	{
		for( int chara_n = 0 ; chara_n < 10 ; ++chara_n )
		{
			m_chara_sh[ chara_n , CHARA_KIND_SH_PARTY_LOCK ] = 0;
		}
	}
	/// <summary>
	/// Counts entered characters. With _active_only, inactive ones are skipped.
	/// </summary>
	public int Chara_GetEntryCount( bool _active_only = false )
	{
		int count = 0;

		for( int chara_n = 0 ; chara_n < 10 ; ++chara_n )
		{
			if( 1 == m_chara_sh[ chara_n , CHARA_KIND_SH_ENTRY ] )
			{
				if( _active_only && !Chara_CheckActive( chara_n ) )
				{
					continue;
				}

				++count;
			}
		}

		return count;
	}
	/// <summary>
	/// ret counts matching characters until the one at position _index, then holds that character's
	/// id. For example, entered ids 1, 4 and 7 with _index 1 give 4. If _index is past the last
	/// match, it returns the number of matches.
	/// </summary>
	public int Chara_GetEntryIDAtIndex( int _index , bool _active_only = false )
	{
		int ret = 0;

		for( int chara_n = 0 ; chara_n < 10 ; ++chara_n )
		{
			if( 1 == m_chara_sh[ chara_n , CHARA_KIND_SH_ENTRY ] )
			{
				if( _active_only && !Chara_CheckActive( chara_n ) )
				{
					continue;
				}

				if( _index == ret )
				{
					ret = chara_n;
					break;
				}

				++ret;
			}
		}

		return ret;
	}
	/// <summary>
	/// Fixed mapping from character id to animation index. Ids outside 0 to 9 give -1.
	/// </summary>
	public int Chara_GetAnimationIndex( int _id )
	{
		int ret = -1;

		switch( _id )
		{
		case 0:	ret = 4;	break;
		case 1:	ret = 5;	break;
		case 2:	ret = 6;	break;
		case 3:	ret = 7;	break;
		case 4:	ret = 8;	break;
		case 5:	ret = 9;	break;
		case 6:	ret = 0;	break;
		case 7:	ret = 3;	break;
		case 8:	ret = 1;	break;
		case 9:	ret = 2;	break;
		}

		return ret;
	}
	/// <summary>
	/// Like Chara_GetEntryIDAtIndex, but it ignores the active flag and returns -1 when _index is
	/// past the last entered character.
	/// </summary>
	public int Chara_GetCharacterIDAtOrder( int _index )
	{
		int ret = -1;
		int order = 0;

		for( int chara_n = 0 ; chara_n < 10 ; ++chara_n )
		{
			if( !Chara_CheckEntry( chara_n ) )
			{
				continue;
			}

			if( _index == order )
			{
				ret = chara_n;
				break;
			}

			++order;
		}

		return ret;
	}
	public int Chara_GetLevel( int _id )
	{
		return m_chara_sh[ _id , CHARA_KIND_SH_LEVEL ];
	}
	/// <summary>
	/// HP starts at physical × level / 5 plus level × 20 + 100. Then come the material flat and
	/// percent bonuses, the ring's main value, and finally the flat and percent options of all
	/// three slots. For example, physical 50 at level 10 gives 100 + 300 = 400, a HpMax bonus of 20
	/// gives 420, and HpMaxRate 10 gives 462. The result is clamped to 0 through 99,999.
	/// </summary>
	public int Chara_GetHPAtMenu( int _index , bool _equip_calc = true , int _calc_weapon_index = -1 , int _calc_armor_index = -1 , int _calc_ring_index = -1 , bool _data_only = false , int _data_id = -1 )
	{
		float hp = 0f;

		int level = Chara_GetLevel( _index );
		int phycical = Chara_GetPhycicalAtMenu( _index , _equip_calc , _calc_weapon_index , _calc_armor_index , _calc_ring_index );
		// phycical * level is integer arithmetic, so the division truncates before the float
		// conversion. For example, 52 × 3 / 5 = 31.
		hp = phycical * level / 5 + ( level * 20 + 100 );

		int eff_value = ItemEff_GetValue( ItemEffData.eItemEffKind.HpMax , -1 );
		// Only positive material bonuses are applied. Zero or negative totals leave HP unchanged.
		if( 0 < eff_value )
		{
			hp += eff_value;
		}

		eff_value = ItemEff_GetValue( ItemEffData.eItemEffKind.HpMaxRate , -1 );
		if( 0 < eff_value )
		{
			hp += hp * eff_value / 100f;
		}

		// For each _calc_*_index: -1 uses the equipped item, 9999 treats the slot as empty, and
		// any other value previews that inventory row. With _data_only, _data_id previews a master
		// row that is not in inventory.
		if( _equip_calc )
		{
			hp += Chara_GetEquipValue( _index , CHARA_KIND_SH_RING , _calc_ring_index , _data_only , _data_id );
		}

		if( _equip_calc )
		{
			int option_value = 0;
			option_value += Chara_GetEquipOptionValue( ItemEffData.eItemEffKind.HpMax , -1 , _index , CHARA_KIND_SH_WEAPON , _calc_weapon_index , false , _data_id );
			option_value += Chara_GetEquipOptionValue( ItemEffData.eItemEffKind.HpMax , -1 , _index , CHARA_KIND_SH_ARMOR , _calc_armor_index , false , _data_id );
			// Here only the ring call passes _data_only, so a data-only preview applies to the
			// ring slot. Weapon and armor keep using their inventory rows.
			option_value += Chara_GetEquipOptionValue( ItemEffData.eItemEffKind.HpMax , -1 , _index , CHARA_KIND_SH_RING , _calc_ring_index , _data_only , _data_id );
			if( 0 < option_value )
			{
				hp += option_value;
			}

			option_value = 0;
			option_value += Chara_GetEquipOptionValue( ItemEffData.eItemEffKind.HpMaxRate , -1 , _index , CHARA_KIND_SH_WEAPON , _calc_weapon_index , false , _data_id );
			option_value += Chara_GetEquipOptionValue( ItemEffData.eItemEffKind.HpMaxRate , -1 , _index , CHARA_KIND_SH_ARMOR , _calc_armor_index , false , _data_id );
			option_value += Chara_GetEquipOptionValue( ItemEffData.eItemEffKind.HpMaxRate , -1 , _index , CHARA_KIND_SH_RING , _calc_ring_index , _data_only , _data_id );
			if( 0 < option_value )
			{
				hp += hp * option_value / 100f;
			}
		}

		return Mathf.Clamp( ( int )hp , 0 , 99999 );
	}
	/// <summary>
	/// SP is master column 7 plus the material Sp bonus, applied even when negative, plus the
	/// option sum when positive. It is clamped to 0 through 999.
	/// </summary>
	public int Chara_GetSPAtMenu( int _index , bool _equip_calc = true , int _calc_weapon_index = -1 , int _calc_armor_index = -1 , int _calc_ring_index = -1 )
	{
		float sp = SingletonMonoBehaviour< LoadDataManager >.Instance.m_chara_i[ _index , 7 ];
		sp += ItemEff_GetValue( ItemEffData.eItemEffKind.Sp , -1 );

		if( _equip_calc )
		{
			int option_value = 0;
			option_value += Chara_GetEquipOptionValue( ItemEffData.eItemEffKind.Sp , -1 , _index , CHARA_KIND_SH_WEAPON , _calc_weapon_index , false , -1 );
			option_value += Chara_GetEquipOptionValue( ItemEffData.eItemEffKind.Sp , -1 , _index , CHARA_KIND_SH_ARMOR , _calc_armor_index , false , -1 );
			option_value += Chara_GetEquipOptionValue( ItemEffData.eItemEffKind.Sp , -1 , _index , CHARA_KIND_SH_RING , _calc_ring_index , false , -1 );
			if( 0 < option_value )
			{
				sp += option_value;
			}
		}

		return Mathf.Clamp( ( int )sp , 0 , 999 );
	}
	/// <summary>
	/// Physical comes from the level growth curve 0 applied to master column 8, clamped to 0
	/// through 9999.
	/// </summary>
	public int Chara_GetPhycicalAtMenu( int _index , bool _equip_calc = true , int _calc_weapon_index = -1 , int _calc_armor_index = -1 , int _calc_ring_index = -1 )
	{
		float phycical = 0f;

		LoadDataManager load_data = SingletonMonoBehaviour< LoadDataManager >.Instance;
		phycical += load_data.Grow_CalcData( Chara_GetLevel( _index ) , load_data.m_chara_i[ _index , 8 ] , 0 );

		return Mathf.Clamp( ( int )phycical , 0 , 9999 );
	}
	/// <summary>
	/// Attack uses growth curve 1 on master column 9, then material bonuses, then the weapon's main
	/// value, then options. The weapon slot is the one that receives _data_only here.
	/// </summary>
	public int Chara_GetAttackAtMenu( int _index , bool _equip_calc = true , int _calc_weapon_index = -1 , int _calc_armor_index = -1 , int _calc_ring_index = -1 , bool _data_only = false , int _data_id = -1 )
	{
		float attack = 0f;

		LoadDataManager load_data = SingletonMonoBehaviour< LoadDataManager >.Instance;
		attack += load_data.Grow_CalcData( Chara_GetLevel( _index ) , load_data.m_chara_i[ _index , 9 ] , 1 );

		int eff_value = ItemEff_GetValue( ItemEffData.eItemEffKind.Attack , -1 );
		if( 0 < eff_value )
		{
			attack += eff_value;
		}

		eff_value = ItemEff_GetValue( ItemEffData.eItemEffKind.AttackRate , -1 );
		if( 0 < eff_value )
		{
			attack += attack * eff_value / 100f;
		}

		if( _equip_calc )
		{
			attack += Chara_GetEquipValue( _index , CHARA_KIND_SH_WEAPON , _calc_weapon_index , _data_only , _data_id );
		}

		if( _equip_calc )
		{
			int option_value = 0;
			option_value += Chara_GetEquipOptionValue( ItemEffData.eItemEffKind.Attack , -1 , _index , CHARA_KIND_SH_WEAPON , _calc_weapon_index , _data_only , _data_id );
			option_value += Chara_GetEquipOptionValue( ItemEffData.eItemEffKind.Attack , -1 , _index , CHARA_KIND_SH_ARMOR , _calc_armor_index , false , _data_id );
			option_value += Chara_GetEquipOptionValue( ItemEffData.eItemEffKind.Attack , -1 , _index , CHARA_KIND_SH_RING , _calc_ring_index , false , _data_id );
			if( 0 < option_value )
			{
				attack += option_value;
			}

			option_value = 0;
			option_value += Chara_GetEquipOptionValue( ItemEffData.eItemEffKind.AttackRate , -1 , _index , CHARA_KIND_SH_WEAPON , _calc_weapon_index , _data_only , _data_id );
			option_value += Chara_GetEquipOptionValue( ItemEffData.eItemEffKind.AttackRate , -1 , _index , CHARA_KIND_SH_ARMOR , _calc_armor_index , false , _data_id );
			option_value += Chara_GetEquipOptionValue( ItemEffData.eItemEffKind.AttackRate , -1 , _index , CHARA_KIND_SH_RING , _calc_ring_index , false , _data_id );
			if( 0 < option_value )
			{
				attack += attack * option_value / 100f;
			}
		}

		return Mathf.Clamp( ( int )attack , 0 , 9999 );
	}
	/// <summary>
	/// Guard mirrors attack, using growth curve 2 on column 10 and the armor's main value. The
	/// armor slot receives _data_only.
	/// </summary>
	public int Chara_GetGuardAtMenu( int _index , bool _equip_calc = true , int _calc_weapon_index = -1 , int _calc_armor_index = -1 , int _calc_ring_index = -1 , bool _data_only = false , int _data_id = -1 )
	{
		float guard = 0f;

		LoadDataManager load_data = SingletonMonoBehaviour< LoadDataManager >.Instance;
		guard += load_data.Grow_CalcData( Chara_GetLevel( _index ) , load_data.m_chara_i[ _index , 10 ] , 2 );

		int eff_value = ItemEff_GetValue( ItemEffData.eItemEffKind.Guard , -1 );
		if( 0 < eff_value )
		{
			guard += eff_value;
		}

		eff_value = ItemEff_GetValue( ItemEffData.eItemEffKind.GuardRate , -1 );
		if( 0 < eff_value )
		{
			guard += guard * eff_value / 100f;
		}

		if( _equip_calc )
		{
			guard += Chara_GetEquipValue( _index , CHARA_KIND_SH_ARMOR , _calc_armor_index , _data_only , _data_id );
		}

		if( _equip_calc )
		{
			int option_value = 0;
			option_value += Chara_GetEquipOptionValue( ItemEffData.eItemEffKind.Guard , -1 , _index , CHARA_KIND_SH_WEAPON , _calc_weapon_index , false , _data_id );
			option_value += Chara_GetEquipOptionValue( ItemEffData.eItemEffKind.Guard , -1 , _index , CHARA_KIND_SH_ARMOR , _calc_armor_index , _data_only , _data_id );
			option_value += Chara_GetEquipOptionValue( ItemEffData.eItemEffKind.Guard , -1 , _index , CHARA_KIND_SH_RING , _calc_ring_index , false , _data_id );
			if( 0 < option_value )
			{
				guard += option_value;
			}

			option_value = 0;
			option_value += Chara_GetEquipOptionValue( ItemEffData.eItemEffKind.GuardRate , -1 , _index , CHARA_KIND_SH_WEAPON , _calc_weapon_index , false , _data_id );
			option_value += Chara_GetEquipOptionValue( ItemEffData.eItemEffKind.GuardRate , -1 , _index , CHARA_KIND_SH_ARMOR , _calc_armor_index , _data_only , _data_id );
			option_value += Chara_GetEquipOptionValue( ItemEffData.eItemEffKind.GuardRate , -1 , _index , CHARA_KIND_SH_RING , _calc_ring_index , false , _data_id );
			if( 0 < option_value )
			{
				guard += guard * option_value / 100f;
			}
		}

		return Mathf.Clamp( ( int )guard , 0 , 9999 );
	}
	/// <summary>
	/// Speed uses growth curve 3 on column 11. Unlike most stats, the material bonus is added
	/// whatever its sign, and the option sum is added whenever it is nonzero, so negative options
	/// lower speed.
	/// </summary>
	public int Chara_GetSpeedAtMenu( int _index , bool _equip_calc = true , int _calc_weapon_index = -1 , int _calc_armor_index = -1 , int _calc_ring_index = -1 )
	{
		float speed = 0f;

		LoadDataManager load_data = SingletonMonoBehaviour< LoadDataManager >.Instance;
		speed += load_data.Grow_CalcData( Chara_GetLevel( _index ) , load_data.m_chara_i[ _index , 11 ] , 3 );
		speed += ItemEff_GetValue( ItemEffData.eItemEffKind.Speed , -1 );

		if( _equip_calc )
		{
			int option_value = 0;
			option_value += Chara_GetEquipOptionValue( ItemEffData.eItemEffKind.Speed , -1 , _index , CHARA_KIND_SH_WEAPON , _calc_weapon_index , false , -1 );
			option_value += Chara_GetEquipOptionValue( ItemEffData.eItemEffKind.Speed , -1 , _index , CHARA_KIND_SH_ARMOR , _calc_armor_index , false , -1 );
			option_value += Chara_GetEquipOptionValue( ItemEffData.eItemEffKind.Speed , -1 , _index , CHARA_KIND_SH_RING , _calc_ring_index , false , -1 );
			if( 0 != option_value )
			{
				speed += option_value;
			}
		}

		return Mathf.Clamp( ( int )speed , 0 , 9999 );
	}
	/// <summary>
	/// Split is master column 4 plus the material bonus and positive options, clamped to 0 through
	/// 100. Avoid, critical rate and stamina below follow the same pattern with columns 5, 2 and 6.
	/// </summary>
	public int Chara_GetSplitAtMenu( int _index , bool _equip_calc = true , int _calc_weapon_index = -1 , int _calc_armor_index = -1 , int _calc_ring_index = -1 )
	{
		float split = SingletonMonoBehaviour< LoadDataManager >.Instance.m_chara_i[ _index , 4 ];
		split += ItemEff_GetValue( ItemEffData.eItemEffKind.Split , -1 );

		if( _equip_calc )
		{
			int option_value = 0;
			option_value += Chara_GetEquipOptionValue( ItemEffData.eItemEffKind.Split , -1 , _index , CHARA_KIND_SH_WEAPON , _calc_weapon_index , false , -1 );
			option_value += Chara_GetEquipOptionValue( ItemEffData.eItemEffKind.Split , -1 , _index , CHARA_KIND_SH_ARMOR , _calc_armor_index , false , -1 );
			option_value += Chara_GetEquipOptionValue( ItemEffData.eItemEffKind.Split , -1 , _index , CHARA_KIND_SH_RING , _calc_ring_index , false , -1 );
			if( 0 < option_value )
			{
				split += option_value;
			}
		}

		return Mathf.Clamp( ( int )split , 0 , 100 );
	}
	public int Chara_GetAvoidAtMenu( int _index , bool _equip_calc = true , int _calc_weapon_index = -1 , int _calc_armor_index = -1 , int _calc_ring_index = -1 )
	{
		float avoid = SingletonMonoBehaviour< LoadDataManager >.Instance.m_chara_i[ _index , 5 ];
		avoid += ItemEff_GetValue( ItemEffData.eItemEffKind.Avoid , -1 );

		if( _equip_calc )
		{
			int option_value = 0;
			option_value += Chara_GetEquipOptionValue( ItemEffData.eItemEffKind.Avoid , -1 , _index , CHARA_KIND_SH_WEAPON , _calc_weapon_index , false , -1 );
			option_value += Chara_GetEquipOptionValue( ItemEffData.eItemEffKind.Avoid , -1 , _index , CHARA_KIND_SH_ARMOR , _calc_armor_index , false , -1 );
			option_value += Chara_GetEquipOptionValue( ItemEffData.eItemEffKind.Avoid , -1 , _index , CHARA_KIND_SH_RING , _calc_ring_index , false , -1 );
			if( 0 < option_value )
			{
				avoid += option_value;
			}
		}

		return Mathf.Clamp( ( int )avoid , 0 , 100 );
	}
	public int Chara_GetCriticalRateAtMenu( int _index , bool _equip_calc = true , int _calc_weapon_index = -1 , int _calc_armor_index = -1 , int _calc_ring_index = -1 )
	{
		float critical = SingletonMonoBehaviour< LoadDataManager >.Instance.m_chara_i[ _index , 2 ];
		critical += ItemEff_GetValue( ItemEffData.eItemEffKind.Critical , -1 );

		if( _equip_calc )
		{
			int option_value = 0;
			option_value += Chara_GetEquipOptionValue( ItemEffData.eItemEffKind.Critical , -1 , _index , CHARA_KIND_SH_WEAPON , _calc_weapon_index , false , -1 );
			option_value += Chara_GetEquipOptionValue( ItemEffData.eItemEffKind.Critical , -1 , _index , CHARA_KIND_SH_ARMOR , _calc_armor_index , false , -1 );
			option_value += Chara_GetEquipOptionValue( ItemEffData.eItemEffKind.Critical , -1 , _index , CHARA_KIND_SH_RING , _calc_ring_index , false , -1 );
			if( 0 < option_value )
			{
				critical += option_value;
			}
		}

		return Mathf.Clamp( ( int )critical , 0 , 100 );
	}
	/// <summary>
	/// Critical damage uses master column 3 and has a wider cap of 999 than the rate stats.
	/// </summary>
	public int Chara_GetCriticalDamageAtMenu( int _index , bool _equip_calc = true , int _calc_weapon_index = -1 , int _calc_armor_index = -1 , int _calc_ring_index = -1 )
	{
		float critical_damage = SingletonMonoBehaviour< LoadDataManager >.Instance.m_chara_i[ _index , 3 ];
		critical_damage += ItemEff_GetValue( ItemEffData.eItemEffKind.CriticalDamage , -1 );

		if( _equip_calc )
		{
			int option_value = 0;
			option_value += Chara_GetEquipOptionValue( ItemEffData.eItemEffKind.CriticalDamage , -1 , _index , CHARA_KIND_SH_WEAPON , _calc_weapon_index , false , -1 );
			option_value += Chara_GetEquipOptionValue( ItemEffData.eItemEffKind.CriticalDamage , -1 , _index , CHARA_KIND_SH_ARMOR , _calc_armor_index , false , -1 );
			option_value += Chara_GetEquipOptionValue( ItemEffData.eItemEffKind.CriticalDamage , -1 , _index , CHARA_KIND_SH_RING , _calc_ring_index , false , -1 );
			if( 0 < option_value )
			{
				critical_damage += option_value;
			}
		}

		return Mathf.Clamp( ( int )critical_damage , 0 , 999 );
	}
	public int Chara_GetStaminaAtMenu( int _index , bool _equip_calc = true , int _calc_weapon_index = -1 , int _calc_armor_index = -1 , int _calc_ring_index = -1 )
	{
		float stamina = SingletonMonoBehaviour< LoadDataManager >.Instance.m_chara_i[ _index , 6 ];
		stamina += ItemEff_GetValue( ItemEffData.eItemEffKind.Stamina , -1 );

		if( _equip_calc )
		{
			int option_value = 0;
			option_value += Chara_GetEquipOptionValue( ItemEffData.eItemEffKind.Stamina , -1 , _index , CHARA_KIND_SH_WEAPON , _calc_weapon_index , false , -1 );
			option_value += Chara_GetEquipOptionValue( ItemEffData.eItemEffKind.Stamina , -1 , _index , CHARA_KIND_SH_ARMOR , _calc_armor_index , false , -1 );
			option_value += Chara_GetEquipOptionValue( ItemEffData.eItemEffKind.Stamina , -1 , _index , CHARA_KIND_SH_RING , _calc_ring_index , false , -1 );
			if( 0 < option_value )
			{
				stamina += option_value;
			}
		}

		return Mathf.Clamp( ( int )stamina , 0 , 100 );
	}
	/// <summary>
	/// The element comes only from master column 0. Equipment does not change it.
	/// </summary>
	public BattleScene.eElementKind Chara_GetElementAtMenu( int _index , bool _equip_calc = true , int _calc_weapon_index = -1 , int _calc_armor_index = -1 , int _calc_ring_index = -1 )
	{
		BattleScene.eElementKind element = BattleScene.eElementKind.None;
		element = ( BattleScene.eElementKind )SingletonMonoBehaviour< LoadDataManager >.Instance.m_chara_i[ _index , 0 ];
		return element;
	}
	/// <summary>
	/// _kind is a CHARA_KIND_SH_ column, and -1 in that column means the slot is empty.
	/// </summary>
	public bool Chara_CheckEquip( int _index , int _kind )
	{
		return -1 != m_chara_sh[ _index , _kind ];
	}
	/// <summary>
	/// Maps a character column to an item kind. Both skill columns give ITEM_KIND_SKILL, and
	/// non-equipment columns give -1.
	/// </summary>
	public int Chara_GetSaveEquipKind( int _kind )
	{
		int ret = -1;

		switch( _kind )
		{
		case CHARA_KIND_SH_WEAPON:
			ret = ITEM_KIND_WEAPON;
			break;
		case CHARA_KIND_SH_ARMOR:
			ret = ITEM_KIND_ARMOR;
			break;
		case CHARA_KIND_SH_RING:
			ret = ITEM_KIND_RING;
			break;
		case CHARA_KIND_SH_SKILL_0:
		case CHARA_KIND_SH_SKILL_1:
			ret = ITEM_KIND_SKILL;
			break;
		}

		return ret;
	}
	/// <summary>
	/// Resolves the equipped inventory row to its master id through Item_GetID, or gives -1 for an
	/// empty slot.
	/// </summary>
	public int Chara_GetEquipID( int _index , int _kind )
	{
		int ret = -1;

		int equip_index = m_chara_sh[ _index , _kind ];
		if( -1 != equip_index )
		{
			ret = Item_GetID( Chara_GetSaveEquipKind( _kind ) , equip_index );
		}

		return ret;
	}
	/// <summary>
	/// Gives the equipped item's name with any strength suffix. For an empty slot it gives locale
	/// text 54, or 55 when the skill slot is not yet unlocked by level.
	/// </summary>
	public string Chara_GetEquipName( int _index , int _kind )
	{
		string ret = string.Empty;

		int equip_id = Chara_GetEquipID( _index , _kind );
		if( -1 != equip_id )
		{
			ret = Item_GetName( Chara_GetSaveEquipKind( _kind ) , m_chara_sh[ _index , _kind ] );
		}
		else
		{
			ret = LocaleTextNames.GetLocaleText( 54 );

			switch( _kind )
			{
			case CHARA_KIND_SH_SKILL_0:
			case CHARA_KIND_SH_SKILL_1:
				// Subtracting CHARA_KIND_SH_SKILL_0 turns column 6 or 7 into skill slot 0 or 1.
				if( !Chara_CheckSlotRelese( _index , _kind - CHARA_KIND_SH_SKILL_0 ) )
				{
					ret = LocaleTextNames.GetLocaleText( 55 );
				}
				break;
			}
		}

		return ret;
	}
	public string Chara_GetEquipEffText( int _index , int _kind )
	{
		string ret = string.Empty;

		int equip_id = Chara_GetEquipID( _index , _kind );
		if( -1 != equip_id )
		{
			ret = Item_GetEffText( Chara_GetSaveEquipKind( _kind ) , m_chara_sh[ _index , _kind ] );
		}

		return ret;
	}
	/// <summary>
	/// Main stat value of a slot. 9999 gives 0. With _use_data_only, _data_id is treated as a
	/// master row. With -1, the equipped item is used. Any other value is treated as an inventory
	/// row. The strength level is read raw, so -1 reaches Equip_GetValueAtStrength for items never
	/// strengthened.
	/// </summary>
	public int Chara_GetEquipValue( int _index , int _kind , int _calc_equip_index = -1 , bool _use_data_only = false , int _data_id = -1 )
	{
		int ret = 0;

		if( 9999 == _calc_equip_index )
		{
			return ret;
		}

		int save_kind = Chara_GetSaveEquipKind( _kind );
		int equip_id = -1;

		if( _use_data_only )
		{
			equip_id = _data_id;
		}
		else if( -1 == _calc_equip_index )
		{
			equip_id = Chara_GetEquipID( _index , _kind );
		}
		else
		{
			equip_id = Item_GetID( save_kind , _calc_equip_index );
		}

		if( -1 != equip_id )
		{
			LoadDataManager load_data = SingletonMonoBehaviour< LoadDataManager >.Instance;

			if( _use_data_only )
			{
				// Data-only mode passes _data_id straight through as the master row at strength 0,
				// skipping Equip_GetIndex, so callers supply a row index rather than an id.
				ret = load_data.Equip_GetValueAtStrength( save_kind , equip_id , 0 );
			}
			else if( -1 == _calc_equip_index )
			{
				ret = load_data.Equip_GetValueAtStrength( save_kind , load_data.Equip_GetIndex( save_kind , equip_id ) , Item_GetStrengthLevel( save_kind , m_chara_sh[ _index , _kind ] , false ) );
			}
			else
			{
				ret = load_data.Equip_GetValueAtStrength( save_kind , load_data.Equip_GetIndex( save_kind , equip_id ) , Item_GetStrengthLevel( save_kind , _calc_equip_index , false ) );
			}
		}

		return ret;
	}
	/// <summary>
	/// Adds the base effect (columns 18 to 20) when eItemEffKindExtension.CheckEqual matches _e and
	/// _e_kind. It adds the strength effect (columns 11, 12 and 13 + L − 1) only for real inventory
	/// items at level 1 or more. 9999 gives 0.
	/// </summary>
	public int Chara_GetEquipOptionValue( ItemEffData.eItemEffKind _e , int _e_kind , int _index , int _kind , int _calc_equip_index , bool _data_only = false , int _data_id = -1 )
	{
		int ret = 0;

		if( 9999 == _calc_equip_index )
		{
			return ret;
		}

		if( !_data_only )
		{
			if( -1 == _calc_equip_index )
			{
				// -1 resolves to the equipped row. If the slot is still -1, nothing is equipped
				// and the result is 0.
				_calc_equip_index = m_chara_sh[ _index , _kind ];
			}

			if( -1 == _calc_equip_index )
			{
				return ret;
			}
		}

		LoadDataManager load_data = SingletonMonoBehaviour< LoadDataManager >.Instance;
		int save_kind = Chara_GetSaveEquipKind( _kind );

		int data_index;
		if( _data_only )
		{
			data_index = _data_id;
		}
		else
		{
			data_index = load_data.Equip_GetIndex( save_kind , Item_GetID( save_kind , _calc_equip_index ) );
		}

		if( eItemEffKindExtension.CheckEqual( _e , _e_kind , ( ItemEffData.eItemEffKind )load_data.m_equip_i[ save_kind ][ data_index ][ 18 ] , load_data.m_equip_i[ save_kind ][ data_index ][ 19 ] ) )
		{
			ret += load_data.m_equip_i[ save_kind ][ data_index ][ 20 ];
		}

		if( !_data_only )
		{
			int str_lv = Item_GetStrengthLevel( save_kind , _calc_equip_index , false );
			if( 0 < str_lv && eItemEffKindExtension.CheckEqual( _e , _e_kind , ( ItemEffData.eItemEffKind )load_data.m_equip_i[ save_kind ][ data_index ][ 11 ] , load_data.m_equip_i[ save_kind ][ data_index ][ 12 ] ) )
			{
				ret += load_data.m_equip_i[ save_kind ][ data_index ][ 13 + ( str_lv - 1 ) ];
			}
		}

		return ret;
	}
	/// <summary>
	/// Keeps each item held by at most one character. It clears this character's slot, then clears
	/// any entered character's slot holding the same inventory index (both skill columns for
	/// skills), then assigns. For example, moving skill row 4 from character 2 slot 1 to character
	/// 0 slot 0 empties character 2 slot 1.
	/// </summary>
	public void Chara_SetEquip( int _index , int _kind , int _equip_index )
	{
		m_chara_sh[ _index , _kind ] = -1;

		int check_kind_0 = _kind;
		int check_kind_1 = -1;

		switch( _kind )
		{
		case CHARA_KIND_SH_SKILL_0:
		case CHARA_KIND_SH_SKILL_1:
			check_kind_0 = CHARA_KIND_SH_SKILL_0;
			check_kind_1 = CHARA_KIND_SH_SKILL_1;
			break;
		}

		for( int chara_n = 0 ; chara_n < 10 ; ++chara_n )
		{
			if( !Chara_CheckEntry( chara_n ) )
			{
				continue;
			}

			if( -1 != check_kind_0 && _equip_index == m_chara_sh[ chara_n , check_kind_0 ] )
			{
				m_chara_sh[ chara_n , check_kind_0 ] = -1;
			}

			if( -1 != check_kind_1 && _equip_index == m_chara_sh[ chara_n , check_kind_1 ] )
			{
				m_chara_sh[ chara_n , check_kind_1 ] = -1;
			}
		}

		m_chara_sh[ _index , _kind ] = ( short )_equip_index;
	}
	/// <summary>
	/// Returns another entered character that holds the same inventory row in this kind (either
	/// skill column for skills), or -1.
	/// </summary>
	public int Chara_CheckOtherCharacterEquip( int _self_index , int _kind , int _equip_index )
	{
		int ret = -1;
		int check_kind_1 = -1;

		switch( _kind )
		{
		case CHARA_KIND_SH_SKILL_0:
		case CHARA_KIND_SH_SKILL_1:
			_kind = CHARA_KIND_SH_SKILL_0;
			check_kind_1 = CHARA_KIND_SH_SKILL_1;
			break;
		}

		for( int chara_n = 0 ; chara_n < 10 ; ++chara_n )
		{
			if( _self_index == chara_n )
			{
				continue;
			}

			if( !Chara_CheckEntry( chara_n ) )
			{
				continue;
			}

			if( _equip_index == m_chara_sh[ chara_n , _kind ] )
			{
				ret = chara_n;
				break;
			}

			if( -1 != check_kind_1 && _equip_index == m_chara_sh[ chara_n , check_kind_1 ] )
			{
				ret = chara_n;
				break;
			}
		}

		return ret;
	}



	//========================
	// アイテム
	//========================
	private void Item_Reset()
	{
		Item_Initialize( false );
	}
	/// <summary>
	/// Releases every row of every kind. When _material_reset_cancel is true, material counts and
	/// get flags are both kept.
	/// </summary>
	private void Item_Initialize( bool _material_reset_cancel = false )
	{
		for( int kind_n = 0 ; kind_n < ITEM_KIND_LENGTH ; ++kind_n )
		{
			int array_size = Item_GetArraySize( kind_n );
			for( int item_n = 0 ; item_n < array_size ; ++item_n )
			{
				Item_Release( kind_n , item_n , -1 , _material_reset_cancel );
			}
		}

		if( !_material_reset_cancel )
		{
			for( int mate_n = 0 ; mate_n < MATERIAL_SIZE ; ++mate_n )
			{
				m_material_sh[ mate_n , MATERIAL_SH_GET_FLAG ] = MAT_SH_GET_FLG_TYPE_NONE;
			}
		}
	}
	/// <summary>
	/// Capacity per kind. Unknown kinds give 0, so loops over them do nothing.
	/// </summary>
	public int Item_GetArraySize( int _kind )
	{
		int ret = 0;

		switch( _kind )
		{
		case ITEM_KIND_WEAPON:
			ret = WEAPON_SIZE;
			break;
		case ITEM_KIND_ARMOR:
			ret = ARMOR_SIZE;
			break;
		case ITEM_KIND_RING:
			ret = RING_SIZE;
			break;
		case ITEM_KIND_SKILL:
			ret = SKILL_SIZE;
			break;
		case ITEM_KIND_MATERIAL:
			ret = MATERIAL_SIZE;
			break;
		}

		return ret;
	}
	/// <summary>
	/// Equipment and skills take the first free row and return its index, or -1 when full. The
	/// strength column is not written here, so a new row keeps the value it had when freed
	/// (Item_Release sets -1). Materials treat _id as the material index, add _count, and return
	/// _id.
	/// </summary>
	public int Item_NewAdd( int _kind , int _id , int _count = 1 , bool _achive_cancel = false )
	{
		int ret = -1;

		switch( _kind )
		{
		case ITEM_KIND_WEAPON:
		case ITEM_KIND_ARMOR:
		case ITEM_KIND_RING:
		case ITEM_KIND_SKILL:
			int free_index = Item_SerachFreeSpace( _kind );
			if( -1 != free_index )
			{
				ret = free_index;

				switch( _kind )
				{
				case ITEM_KIND_WEAPON:
					m_weapon_sh[ free_index , EQUIP_SH_ID ] = ( short )_id;
					m_weapon_sh[ free_index , EQUIP_SH_NEW_FLAG ] = 1;
					break;
				case ITEM_KIND_ARMOR:
					m_armor_sh[ free_index , EQUIP_SH_ID ] = ( short )_id;
					m_armor_sh[ free_index , EQUIP_SH_NEW_FLAG ] = 1;
					break;
				case ITEM_KIND_RING:
					m_ring_sh[ free_index , EQUIP_SH_ID ] = ( short )_id;
					m_ring_sh[ free_index , EQUIP_SH_NEW_FLAG ] = 1;
					break;
				case ITEM_KIND_SKILL:
					m_skill_sh[ free_index , SKILL_SH_ID ] = ( short )_id;
					m_skill_sh[ free_index , SKILL_SH_NEW_FLAG ] = 1;

					// The passive achievement bit is set only when the skill's master entry in
					// column 0 is not -1 and _achive_cancel is false. The skill id is used as the
					// bit index, so it must be below 480.
					if( !_achive_cancel && -1 != SingletonMonoBehaviour< LoadDataManager >.Instance.m_passive_sh[ _id , 0 ] )
					{
						Achieve_UpdateBitOn( ACHIEVE_KIND_BIT_GET_PASSIVE , _id );
					}
					break;
				}
			}
			break;

		case ITEM_KIND_MATERIAL:
			ret = _id;
			// Counts are clamped to the material's limit, so anything added past the limit is
			// lost. A negative _count lowers the count, never below 0.
			m_material_sh[ _id , MATERIAL_SH_COUNT ] = ( short )Mathf.Clamp( m_material_sh[ _id , MATERIAL_SH_COUNT ] + _count , 0 , SingletonMonoBehaviour< LoadDataManager >.Instance.Material_GetLimitCount( _id ) );

			if( MAT_SH_GET_FLG_TYPE_OLD != m_material_sh[ _id , MATERIAL_SH_GET_FLAG ] )
			{
				m_material_sh[ _id , MATERIAL_SH_GET_FLAG ] = MAT_SH_GET_FLG_TYPE_NEW;
			}

			// Any change to a material count invalidates the effect cache that ItemEff_GetValue
			// reads.
			ItemEff_SetNeedUpdate();
			break;
		}

		return ret;
	}
	/// <summary>
	/// Ids below 100 are weapons, 100 to 199 armor, 200 to 299 rings, and everything else material.
	/// Skills are never returned. Item_GetDataListIndex subtracts the same offsets.
	/// </summary>
	public int Item_GetKindAtID( int _id )
	{
		if( 100 > _id )
		{
			return ITEM_KIND_WEAPON;
		}

		if( 200 > _id )
		{
			return ITEM_KIND_ARMOR;
		}

		if( 300 > _id )
		{
			return ITEM_KIND_RING;
		}

		return ITEM_KIND_MATERIAL;
	}
	/// <summary>
	/// Linear first-free search by ID -1. Materials and unknown kinds give -1.
	/// </summary>
	private int Item_SerachFreeSpace( int _kind )
	{
		int ret = -1;
		int array_size = Item_GetArraySize( _kind );

		switch( _kind )
		{
		case ITEM_KIND_WEAPON:
			for( int item_n = 0 ; item_n < array_size ; ++item_n )
			{
				if( -1 == m_weapon_sh[ item_n , EQUIP_SH_ID ] )
				{
					ret = item_n;
					break;
				}
			}
			break;
		case ITEM_KIND_ARMOR:
			for( int item_n = 0 ; item_n < array_size ; ++item_n )
			{
				if( -1 == m_armor_sh[ item_n , EQUIP_SH_ID ] )
				{
					ret = item_n;
					break;
				}
			}
			break;
		case ITEM_KIND_RING:
			for( int item_n = 0 ; item_n < array_size ; ++item_n )
			{
				if( -1 == m_ring_sh[ item_n , EQUIP_SH_ID ] )
				{
					ret = item_n;
					break;
				}
			}
			break;
		case ITEM_KIND_SKILL:
			for( int item_n = 0 ; item_n < array_size ; ++item_n )
			{
				if( -1 == m_skill_sh[ item_n , SKILL_SH_ID ] )
				{
					ret = item_n;
					break;
				}
			}
			break;
		}

		return ret;
	}
	/// <summary>
	/// Equipment rows are reset to ID -1, strength -1 and new 0, and skill rows likewise. Character
	/// columns are not touched; Chara_NowEquipDataRemove clears its own column before calling this.
	/// For materials, _count -1 zeroes the count and other values subtract with a floor of 0. The
	/// get flag is kept, so Item_GetID still reports the material.
	/// </summary>
	public void Item_Release( int _kind , int _index , int _count = -1 , bool _material_reset_cancel = false )
	{
		switch( _kind )
		{
		case ITEM_KIND_WEAPON:
			m_weapon_sh[ _index , EQUIP_SH_ID ]			= -1;
			m_weapon_sh[ _index , EQUIP_SH_STR_LEVEL ]	= -1;
			m_weapon_sh[ _index , EQUIP_SH_NEW_FLAG ]	= 0;
			break;
		case ITEM_KIND_ARMOR:
			m_armor_sh[ _index , EQUIP_SH_ID ]			= -1;
			m_armor_sh[ _index , EQUIP_SH_STR_LEVEL ]	= -1;
			m_armor_sh[ _index , EQUIP_SH_NEW_FLAG ]	= 0;
			break;
		case ITEM_KIND_RING:
			m_ring_sh[ _index , EQUIP_SH_ID ]			= -1;
			m_ring_sh[ _index , EQUIP_SH_STR_LEVEL ]	= -1;
			m_ring_sh[ _index , EQUIP_SH_NEW_FLAG ]		= 0;
			break;
		case ITEM_KIND_SKILL:
			m_skill_sh[ _index , SKILL_SH_ID ]			= -1;
			m_skill_sh[ _index , SKILL_SH_NEW_FLAG ]	= 0;
			break;
		case ITEM_KIND_MATERIAL:
			if( _material_reset_cancel )
			{
				return;
			}

			if( -1 == _count )
			{
				m_material_sh[ _index , MATERIAL_SH_COUNT ] = 0;
			}
			else
			{
				m_material_sh[ _index , MATERIAL_SH_COUNT ] = ( short )Mathf.Clamp( m_material_sh[ _index , MATERIAL_SH_COUNT ] - _count , 0 , SingletonMonoBehaviour< LoadDataManager >.Instance.Material_GetLimitCount( _index ) );
			}

			ItemEff_SetNeedUpdate();
			break;
		}
	}
	public bool Item_CheckNowEquipUser( int _kind , int _index )
	{
		return -1 != Item_GetEquipUserID( _kind , _index );
	}
	/// <summary>
	/// An index of -1 gives -1. A material is reported as index + 300 once it has ever been
	/// obtained (flag 1 or 2), so row 5 gives 305, even when its count is 0.
	/// </summary>
	public int Item_GetID( int _kind , int _index )
	{
		int ret = -1;

		if( -1 == _index )
		{
			return ret;
		}

		switch( _kind )
		{
		case ITEM_KIND_WEAPON:
			ret = m_weapon_sh[ _index , EQUIP_SH_ID ];
			break;
		case ITEM_KIND_ARMOR:
			ret = m_armor_sh[ _index , EQUIP_SH_ID ];
			break;
		case ITEM_KIND_RING:
			ret = m_ring_sh[ _index , EQUIP_SH_ID ];
			break;
		case ITEM_KIND_SKILL:
			ret = m_skill_sh[ _index , SKILL_SH_ID ];
			break;
		case ITEM_KIND_MATERIAL:
			if( MAT_SH_GET_FLG_TYPE_NEW == m_material_sh[ _index , MATERIAL_SH_GET_FLAG ] || MAT_SH_GET_FLG_TYPE_OLD == m_material_sh[ _index , MATERIAL_SH_GET_FLAG ] )
			{
				ret = _index + 300;
			}
			break;
		}

		return ret;
	}
	/// <summary>
	/// Turns an item id into the per-kind master list index. Weapons and skills use the id
	/// directly, and the other kinds subtract their range offset.
	/// </summary>
	public int Item_GetDataListIndex( int _kind , int _index )
	{
		int id = Item_GetID( _kind , _index );

		if( -1 == id )
		{
			return id;
		}

		switch( _kind )
		{
		case ITEM_KIND_SKILL:
			return id;
		case ITEM_KIND_WEAPON:
			return id;
		case ITEM_KIND_ARMOR:
			return id - 100;
		case ITEM_KIND_RING:
			return id - 200;
		case ITEM_KIND_MATERIAL:
			return id - 300;
		}

		return -1;
	}
	/// <summary>
	/// Returns the raw level: -1 if never strengthened, otherwise 0 to 5. Skills and materials give
	/// -1. With _use_next_level it returns the following level capped at 5, so -1 becomes 1, 2
	/// becomes 3 and 5 stays 5.
	/// </summary>
	public int Item_GetStrengthLevel( int _kind , int _index , bool _use_next_level = false )
	{
		int ret = -1;

		switch( _kind )
		{
		case ITEM_KIND_WEAPON:
			ret = m_weapon_sh[ _index , EQUIP_SH_STR_LEVEL ];
			break;
		case ITEM_KIND_ARMOR:
			ret = m_armor_sh[ _index , EQUIP_SH_STR_LEVEL ];
			break;
		case ITEM_KIND_RING:
			ret = m_ring_sh[ _index , EQUIP_SH_STR_LEVEL ];
			break;
		}

		if( _use_next_level )
		{
			if( 0 > ret )
			{
				ret = 0;
			}

			ret = Mathf.Clamp( ret + 1 , 0 , 5 );
		}

		return ret;
	}
	/// <summary>
	/// Raises or lowers the level within 0 to 5 and returns whether it is now at 5. Non-equipment
	/// kinds write nothing and return false.
	/// </summary>
	public bool Item_AddStrengthLevel( int _kind , int _index , int _add_count )
	{
		int str_lv = Item_GetStrengthLevel( _kind , _index , false );
		if( 0 > str_lv )
		{
			str_lv = 0;
		}

		str_lv = Mathf.Clamp( str_lv + _add_count , 0 , 5 );

		switch( _kind )
		{
		case ITEM_KIND_WEAPON:
			m_weapon_sh[ _index , EQUIP_SH_STR_LEVEL ] = ( short )str_lv;
			break;
		case ITEM_KIND_ARMOR:
			m_armor_sh[ _index , EQUIP_SH_STR_LEVEL ] = ( short )str_lv;
			break;
		case ITEM_KIND_RING:
			m_ring_sh[ _index , EQUIP_SH_STR_LEVEL ] = ( short )str_lv;
			break;
		}

		return Item_CheckStrengthMax( _kind , _index );
	}
	/// <summary>
	/// Appends "+L" when the level is above 0. Skills and materials read their names from the
	/// passive and material string tables.
	/// </summary>
	public string Item_GetName( int _kind , int _index )
	{
		string ret = string.Empty;

		int id = Item_GetID( _kind , _index );
		if( -1 != id )
		{
			LoadDataManager load_data = SingletonMonoBehaviour< LoadDataManager >.Instance;

			switch( _kind )
			{
			case ITEM_KIND_WEAPON:
			case ITEM_KIND_ARMOR:
			case ITEM_KIND_RING:
				ret = load_data.m_equip_s[ _kind ][ load_data.Equip_GetIndex( _kind , id ) ][ 0 ];

				int str_lv = Item_GetStrengthLevel( _kind , _index , false );
				if( 0 < str_lv )
				{
					ret = ret + "+" + str_lv.ToString();
				}
				break;
			case ITEM_KIND_SKILL:
				ret = load_data.m_passive_s[ id , 0 ];
				break;
			case ITEM_KIND_MATERIAL:
				ret = load_data.m_material_s[ load_data.Material_GetIndex( id ) , 0 ];
				break;
			}
		}

		return ret;
	}
	/// <summary>
	/// Builds the text in the shared Util.UtilFS builder: the label from locale text 11, 12 or 8, a
	/// full-width space and "+", then the main value at the level. _add_level previews a higher
	/// level, treating -1 as 0, so level -1 with _add_level 2 uses level 2.
	/// </summary>
	public string Item_GetValueString( int _kind , int _index , int _add_level )
	{
		string ret = string.Empty;

		int id = Item_GetID( _kind , _index );
		if( -1 != id )
		{
			switch( _kind )
			{
			case ITEM_KIND_WEAPON:
			case ITEM_KIND_ARMOR:
			case ITEM_KIND_RING:
				LoadDataManager load_data = SingletonMonoBehaviour< LoadDataManager >.Instance;

				switch( _kind )
				{
				case ITEM_KIND_WEAPON:
					Util.UtilFS.Set( LocaleTextNames.GetLocaleText( 11 ) );
					break;
				case ITEM_KIND_ARMOR:
					Util.UtilFS.Set( LocaleTextNames.GetLocaleText( 12 ) );
					break;
				case ITEM_KIND_RING:
					Util.UtilFS.Set( LocaleTextNames.GetLocaleText( 8 ) );
					break;
				}

				Util.UtilFS.Append( "\u3000+" );

				int str_lv = Item_GetStrengthLevel( _kind , _index , false );
				if( 0 < _add_level )
				{
					if( 0 >= str_lv )
					{
						str_lv = 0;
					}

					str_lv += _add_level;
				}

				Util.UtilFS.Append( load_data.Equip_GetValueAtStrength( _kind , load_data.Equip_GetIndex( _kind , id ) , str_lv ) );
				ret = Util.UtilFS.ToString();
				break;
			}
		}

		return ret;
	}
	/// <summary>
	/// Equipment gives a main value line, a base effect line when column 18 is non-zero, and a
	/// strength option line when the level is above 0. Skills and materials use text from column 3
	/// or 1, with "%r" turned into line breaks.
	/// </summary>
	public string Item_GetEffText( int _kind , int _index )
	{
		string ret = string.Empty;

		int id = Item_GetID( _kind , _index );
		if( -1 != id )
		{
			LoadDataManager load_data = SingletonMonoBehaviour< LoadDataManager >.Instance;

			switch( _kind )
			{
			case ITEM_KIND_WEAPON:
			case ITEM_KIND_ARMOR:
			case ITEM_KIND_RING:
				int data_index = load_data.Equip_GetIndex( _kind , id );
				int str_lv = Item_GetStrengthLevel( _kind , _index , false );

				switch( _kind )
				{
				case ITEM_KIND_WEAPON:
					Util.UtilFS.Set( LocaleTextNames.GetLocaleText( 11 ) );
					break;
				case ITEM_KIND_ARMOR:
					Util.UtilFS.Set( LocaleTextNames.GetLocaleText( 12 ) );
					break;
				case ITEM_KIND_RING:
					Util.UtilFS.Set( LocaleTextNames.GetLocaleText( 8 ) );
					break;
				}

				Util.UtilFS.Append( "\u3000+" );
				Util.UtilFS.Append( load_data.Equip_GetValueAtStrength( _kind , data_index , str_lv ) );

				int eff_kind = load_data.m_equip_i[ _kind ][ data_index ][ 18 ];
				if( 0 != eff_kind )
				{
					Util.UtilFS.Append( "\n" );
					Util.UtilFS.Append( eItemEffKindExtension.GetEquipText( ( ItemEffData.eItemEffKind )eff_kind , load_data.m_equip_i[ _kind ][ data_index ][ 19 ] , load_data.m_equip_i[ _kind ][ data_index ][ 20 ] ) );
				}

				if( 0 < str_lv )
				{
					Util.UtilFS.Append( "\n" );
					Util.UtilFS.Append( Item_GetOptionText( _kind , _index , false , false ) );
				}

				ret = Util.UtilFS.ToString();
				break;
			case ITEM_KIND_SKILL:
				ret = load_data.m_passive_s[ id , 3 ].Replace( "%r" , "\n" );
				break;
			case ITEM_KIND_MATERIAL:
				ret = load_data.m_material_s[ load_data.Material_GetIndex( id ) , 1 ].Replace( "%r" , "\n" );
				break;
			}
		}

		return ret;
	}
	/// <summary>
	/// Overload for screens that already know the master row. _use_next_level previews the name
	/// after one more strengthening.
	/// </summary>
	public string Item_GetName( int _kind , int _save_index , int _data_index , bool _use_next_level = false )
	{
		string ret = string.Empty;

		switch( _kind )
		{
		case ITEM_KIND_WEAPON:
		case ITEM_KIND_ARMOR:
		case ITEM_KIND_RING:
			LoadDataManager load_data = SingletonMonoBehaviour< LoadDataManager >.Instance;
			ret = load_data.m_equip_s[ _kind ][ _data_index ][ 0 ];

			int str_lv = Item_GetStrengthLevel( _kind , _save_index , _use_next_level );
			if( 0 < str_lv )
			{
				ret = ret + "+" + str_lv;
			}
			break;
		}

		return ret;
	}
	/// <summary>
	/// Locale text 48, with "【値】" replaced by the main value at the current or next strength level.
	/// </summary>
	public string Item_GetValueText( int _kind , int _save_index , int _data_index , bool _use_next_level = false )
	{
		switch( _kind )
		{
		case ITEM_KIND_WEAPON:
		case ITEM_KIND_ARMOR:
		case ITEM_KIND_RING:
			return LocaleTextNames.GetLocaleText( 48 ).Replace( "【値】" , SingletonMonoBehaviour< LoadDataManager >.Instance.Equip_GetValueAtStrength( _kind , _data_index , Item_GetStrengthLevel( _kind , _save_index , _use_next_level ) ).ToString() );
		}

		return string.Empty;
	}
	public string Item_GetStrengthEffText( int _kind , int _save_index )
	{
		string ret = string.Empty;

		switch( _kind )
		{
		case ITEM_KIND_WEAPON:
		case ITEM_KIND_ARMOR:
		case ITEM_KIND_RING:
			ret = Item_GetOptionText( _kind , _save_index , false , false );
			break;
		}

		return ret;
	}
	/// <summary>
	/// Equipment flavor text comes from m_equip_s column 1, with "%r" turned into line breaks.
	/// Skills and materials have none.
	/// </summary>
	public string Item_GetFlavorText( int _kind , int _index )
	{
		string ret = string.Empty;

		int id = Item_GetID( _kind , _index );
		if( -1 != id )
		{
			LoadDataManager load_data = SingletonMonoBehaviour< LoadDataManager >.Instance;

			switch( _kind )
			{
			case ITEM_KIND_WEAPON:
			case ITEM_KIND_ARMOR:
			case ITEM_KIND_RING:
				ret = load_data.m_equip_s[ _kind ][ load_data.Equip_GetIndex( _kind , id ) ][ 1 ].Replace( "%r" , "\n" );
				break;
			case ITEM_KIND_SKILL:
				ret = string.Empty;
				break;
			case ITEM_KIND_MATERIAL:
				ret = string.Empty;
				break;
			}
		}

		return ret;
	}
	/// <summary>
	/// Finds the character whose column holds this inventory row. Skills are checked in both skill
	/// columns (chara_kind + 0 and + 1). The entered flag is not checked, and materials always give
	/// -1.
	/// </summary>
	public int Item_GetEquipUserID( int _kind , int _index )
	{
		int ret = -1;

		switch( _kind )
		{
		case ITEM_KIND_WEAPON:
		case ITEM_KIND_ARMOR:
		case ITEM_KIND_RING:
		case ITEM_KIND_SKILL:
			int slot_length = 1;
			int chara_kind = -1;

			switch( _kind )
			{
			case ITEM_KIND_WEAPON:
				chara_kind = CHARA_KIND_SH_WEAPON;
				break;
			case ITEM_KIND_ARMOR:
				chara_kind = CHARA_KIND_SH_ARMOR;
				break;
			case ITEM_KIND_RING:
				chara_kind = CHARA_KIND_SH_RING;
				break;
			case ITEM_KIND_SKILL:
				chara_kind = CHARA_KIND_SH_SKILL_0;
				slot_length = 2;
				break;
			}

			if( -1 != _index )
			{
				for( int chara_n = 0 ; chara_n < 10 ; ++chara_n )
				{
					for( int slot_n = 0 ; slot_n < slot_length ; ++slot_n )
					{
						if( _index == m_chara_sh[ chara_n , chara_kind + slot_n ] )
						{
							return chara_n;
						}
					}
				}
			}
			break;
		}

		return ret;
	}
	/// <summary>
	/// The new flag counts only for occupied rows. For materials it is true only in state 1, and
	/// only for an index within range.
	/// </summary>
	public bool Item_GetNewFlag( int _kind , int _index )
	{
		bool ret = false;

		switch( _kind )
		{
		case ITEM_KIND_WEAPON:
			if( -1 != m_weapon_sh[ _index , EQUIP_SH_ID ] )
			{
				ret = 1 == m_weapon_sh[ _index , EQUIP_SH_NEW_FLAG ];
			}
			break;
		case ITEM_KIND_ARMOR:
			if( -1 != m_armor_sh[ _index , EQUIP_SH_ID ] )
			{
				ret = 1 == m_armor_sh[ _index , EQUIP_SH_NEW_FLAG ];
			}
			break;
		case ITEM_KIND_RING:
			if( -1 != m_ring_sh[ _index , EQUIP_SH_ID ] )
			{
				ret = 1 == m_ring_sh[ _index , EQUIP_SH_NEW_FLAG ];
			}
			break;
		case ITEM_KIND_SKILL:
			if( -1 != m_skill_sh[ _index , SKILL_SH_ID ] )
			{
				ret = 1 == m_skill_sh[ _index , SKILL_SH_NEW_FLAG ];
			}
			break;
		case ITEM_KIND_MATERIAL:
			if( 0 <= _index && MATERIAL_SIZE > _index )
			{
				ret = MAT_SH_GET_FLG_TYPE_NEW == m_material_sh[ _index , MATERIAL_SH_GET_FLAG ];
			}
			break;
		}

		return ret;
	}
	/// <summary>
	/// Materials move from state 1 to state 2, so they stay owned but are no longer new. The other
	/// kinds zero their flag.
	/// </summary>
	public void Item_ClearNewFlag( int _kind , int _index )
	{
		switch( _kind )
		{
		case ITEM_KIND_WEAPON:
			m_weapon_sh[ _index , EQUIP_SH_NEW_FLAG ] = 0;
			break;
		case ITEM_KIND_ARMOR:
			m_armor_sh[ _index , EQUIP_SH_NEW_FLAG ] = 0;
			break;
		case ITEM_KIND_RING:
			m_ring_sh[ _index , EQUIP_SH_NEW_FLAG ] = 0;
			break;
		case ITEM_KIND_SKILL:
			m_skill_sh[ _index , SKILL_SH_NEW_FLAG ] = 0;
			break;
		case ITEM_KIND_MATERIAL:
			if( 0 <= _index && MATERIAL_SIZE > _index && MAT_SH_GET_FLG_TYPE_NEW == m_material_sh[ _index , MATERIAL_SH_GET_FLAG ] )
			{
				m_material_sh[ _index , MATERIAL_SH_GET_FLAG ] = MAT_SH_GET_FLG_TYPE_OLD;
			}
			break;
		}
	}
	public bool Item_CheckStrengthMax( int _kind , int _index )
	{
		bool ret = false;

		if( 5 <= Item_GetStrengthLevel( _kind , _index , false ) )
		{
			ret = true;
		}

		return ret;
	}
	/// <summary>
	/// Level -1 and level 0 both count as not strengthened.
	/// </summary>
	public bool Item_CheckNotStrength( int _kind , int _index )
	{
		bool ret = false;

		if( 0 >= Item_GetStrengthLevel( _kind , _index , false ) )
		{
			ret = true;
		}

		return ret;
	}
	/// <summary>
	/// Reads the strength option kind from the master row. An empty row gives None.
	/// </summary>
	public ItemEffData.eItemEffKind Item_GetOptionKind( int _kind , int _index )
	{
		ItemEffData.eItemEffKind ret = ItemEffData.eItemEffKind.None;

		int id = Item_GetID( _kind , _index );
		if( -1 == id )
		{
			return ret;
		}

		LoadDataManager load_data = SingletonMonoBehaviour< LoadDataManager >.Instance;
		ret = ( ItemEffData.eItemEffKind )load_data.Equip_GetStrengthEffKind( _kind , load_data.Equip_GetIndex( _kind , id ) );

		return ret;
	}
	/// <summary>
	/// Describes the strength option at the current or next level. For the next level, -1 or 0
	/// becomes 1 and any other level rises by one. Without strengthening it gives locale text 153
	/// or 90, depending on _non_strength_text_empty.
	/// </summary>
	public string Item_GetOptionText( int _kind , int _index , bool _next_level , bool _non_strength_text_empty )
	{
		string ret = string.Empty;

		int str_lv = Item_GetStrengthLevel( _kind , _index , false );
		if( _next_level )
		{
			if( 0 >= str_lv )
			{
				str_lv = 1;
			}
			else
			{
				++str_lv;
			}
		}

		if( 0 < str_lv )
		{
			LoadDataManager load_data = SingletonMonoBehaviour< LoadDataManager >.Instance;
			int data_index = load_data.Equip_GetIndex( _kind , Item_GetID( _kind , _index ) );
			return eItemEffKindExtension.GetEquipText( ( ItemEffData.eItemEffKind )load_data.m_equip_i[ _kind ][ data_index ][ 11 ] , load_data.m_equip_i[ _kind ][ data_index ][ 12 ] , load_data.m_equip_i[ _kind ][ data_index ][ 13 + ( str_lv - 1 ) ] );
		}

		if( _non_strength_text_empty )
		{
			ret = LocaleTextNames.GetLocaleText( 153 );
		}
		else
		{
			ret = LocaleTextNames.GetLocaleText( 90 );
		}

		return ret;
	}
	/// <summary>
	/// True when the master price is not -1. Skills always pass, and an empty row fails because
	/// price keeps its starting -1.
	/// </summary>
	public bool Item_CheckCanDumpOrSell( int _kind , int _index )
	{
		int price = -1;

		int id = Item_GetID( _kind , _index );
		if( -1 != id )
		{
			LoadDataManager load_data = SingletonMonoBehaviour< LoadDataManager >.Instance;

			switch( _kind )
			{
			case ITEM_KIND_WEAPON:
			case ITEM_KIND_ARMOR:
			case ITEM_KIND_RING:
				price = load_data.m_equip_i[ _kind ][ load_data.Equip_GetIndex( _kind , id ) ][ 5 ];
				break;
			case ITEM_KIND_MATERIAL:
				price = load_data.m_material_i[ load_data.Material_GetIndex( id ) , 4 ];
				break;
			case ITEM_KIND_SKILL:
				price = 0;
				break;
			}
		}

		return -1 != price;
	}
	/// <summary>
	/// True when at least _length free rows exist in the kind's inventory. Materials and unknown
	/// kinds always give true.
	/// </summary>
	public bool Item_CheckEquipFreeSpace( int _kind , int _length = 1 )
	{
		switch( _kind )
		{
		case ITEM_KIND_WEAPON:
			for( int item_n = 0 ; item_n < WEAPON_SIZE ; ++item_n )
			{
				if( -1 == m_weapon_sh[ item_n , EQUIP_SH_ID ] )
				{
					--_length;
					if( 0 >= _length )
					{
						return true;
					}
				}
			}
			break;
		case ITEM_KIND_ARMOR:
			for( int item_n = 0 ; item_n < ARMOR_SIZE ; ++item_n )
			{
				if( -1 == m_armor_sh[ item_n , EQUIP_SH_ID ] )
				{
					--_length;
					if( 0 >= _length )
					{
						return true;
					}
				}
			}
			break;
		case ITEM_KIND_RING:
			for( int item_n = 0 ; item_n < RING_SIZE ; ++item_n )
			{
				if( -1 == m_ring_sh[ item_n , EQUIP_SH_ID ] )
				{
					--_length;
					if( 0 >= _length )
					{
						return true;
					}
				}
			}
			break;
		case ITEM_KIND_SKILL:
			for( int item_n = 0 ; item_n < SKILL_SIZE ; ++item_n )
			{
				if( -1 == m_skill_sh[ item_n , SKILL_SH_ID ] )
				{
					--_length;
					if( 0 >= _length )
					{
						return true;
					}
				}
			}
			break;
		default:
			return true;
		}

		return false;
	}



	//========================
	// パーティ
	//========================
	private void Party_Reset()
	{
		Party_Initialize();
	}
	/// <summary>
	/// Writes -1 into all four columns of all four positions, ignoring locks.
	/// </summary>
	private void Party_Initialize()
	{
		for( int party_n = 0 ; party_n < 4 ; ++party_n )
		{
			Party_Release( party_n , true , -1 );
		}
	}
	/// <summary>
	/// Outside initialization, it clears only one column and only when the character there is not
	/// party-locked.
	/// </summary>
	public void Party_Release( int _index , bool _initialize = false , int _kind = -1 )
	{
		if( _initialize )
		{
			m_party_sh[ _index , PARTY_KIND_SH_ID ]			= -1;
			m_party_sh[ _index , PARTY_KIND_SH_ID_TEMP_A ]	= -1;
			m_party_sh[ _index , PARTY_KIND_SH_ID_TEMP_B ]	= -1;
			m_party_sh[ _index , PARTY_KIND_SH_ID_TEMP_C ]	= -1;
		}
		else
		{
			if( -1 == _kind )
			{
				_kind = PARTY_KIND_SH_ID;
			}

			if( Party_CheckWriteEntry( _index , _kind ) )
			{
				m_party_sh[ _index , _kind ] = -1;
			}
		}
	}
	/// <summary>
	/// Affects the live column only, and only the first position found.
	/// </summary>
	public void Party_RelaseAtCharaID( int _id )
	{
		for( int party_n = 0 ; party_n < 4 ; ++party_n )
		{
			if( _id == m_party_sh[ party_n , PARTY_KIND_SH_ID ] )
			{
				Party_Release( party_n , false , -1 );
				return;
			}
		}
	}
	/// <summary>
	/// A character can join only when it is both entered and active.
	/// </summary>
	private bool Party_CheckCanEntry( int _id )
	{
		if( 0 == m_chara_sh[ _id , CHARA_KIND_SH_ENTRY ] )
		{
			return false;
		}

		if( 0 == m_chara_sh[ _id , CHARA_KIND_SH_ACTIVE ] )
		{
			return false;
		}

		return true;
	}
	/// <summary>
	/// A cell is writable when it is empty or its occupant's lock is 0. The occupant id is used to
	/// index m_chara_sh, so cells must hold -1 or 0 to 9.
	/// </summary>
	private bool Party_CheckWriteEntry( int _index , int _kind = -1 )
	{
		if( -1 == _kind )
		{
			_kind = PARTY_KIND_SH_ID;
		}

		if( -1 != m_party_sh[ _index , _kind ] && 1 == m_chara_sh[ m_party_sh[ _index , _kind ] , CHARA_KIND_SH_PARTY_LOCK ] )
		{
			return false;
		}

		return true;
	}
	/// <summary>
	/// Ignored when the character is ineligible or already in the live party. Otherwise it fills
	/// the first empty position. When the party is full and _overwrite is set, it replaces position
	/// 3 unless that member is locked.
	/// </summary>
	public void Party_Entry( int _id , bool _overwrite = false )
	{
		if( !Party_CheckCanEntry( _id ) )
		{
			return;
		}

		int party_length = 4;

		for( int party_n = 0 ; party_n < party_length ; ++party_n )
		{
			if( _id == m_party_sh[ party_n , PARTY_KIND_SH_ID ] )
			{
				return;
			}
		}

		for( int party_n = 0 ; party_n < party_length ; ++party_n )
		{
			if( -1 == m_party_sh[ party_n , PARTY_KIND_SH_ID ] )
			{
				m_party_sh[ party_n , PARTY_KIND_SH_ID ] = ( short )_id;
				return;
			}
		}

		if( _overwrite && Party_CheckWriteEntry( party_length - 1 , -1 ) )
		{
			m_party_sh[ party_length - 1 , PARTY_KIND_SH_ID ] = ( short )_id;
		}
	}
	/// <summary>
	/// Writes _id at _index in the chosen column if that cell is writable. Other positions are not
	/// checked for the same id.
	/// </summary>
	public void Party_Entry( int _index , int _id , int _kind = -1 )
	{
		if( !Party_CheckCanEntry( _id ) )
		{
			return;
		}

		if( -1 == _kind )
		{
			_kind = PARTY_KIND_SH_ID;
		}

		if( Party_CheckWriteEntry( _index , _kind ) )
		{
			m_party_sh[ _index , _kind ] = ( short )_id;
		}
	}
	/// <summary>
	/// Locks every character currently in the live party.
	/// </summary>
	public void Party_NowEntryCharaLock()
	{
		for( int party_n = 0 ; party_n < 4 ; ++party_n )
		{
			if( -1 != m_party_sh[ party_n , PARTY_KIND_SH_ID ] )
			{
				Chara_SetPartyLock( m_party_sh[ party_n , PARTY_KIND_SH_ID ] , true );
			}
		}
	}
	public int Party_GetCount( int _kind = -1 )
	{
		int count = 0;

		if( -1 == _kind )
		{
			_kind = PARTY_KIND_SH_ID;
		}

		for( int party_n = 0 ; party_n < 4 ; ++party_n )
		{
			if( -1 != m_party_sh[ party_n , _kind ] )
			{
				++count;
			}
		}

		return count;
	}
	/// <summary>
	/// Swaps two cells of one column without checking locks.
	/// </summary>
	public void Party_ChangeNumber( int _index_1 , int _index_2 , int _kind = -1 )
	{
		if( -1 == _kind )
		{
			_kind = PARTY_KIND_SH_ID;
		}

		short temp = m_party_sh[ _index_1 , _kind ];
		m_party_sh[ _index_1 , _kind ] = m_party_sh[ _index_2 , _kind ];
		m_party_sh[ _index_2 , _kind ] = temp;
	}
	/// <summary>
	/// Returns the position of _id in the column, or -1. With _index given, it only tests that one
	/// position.
	/// </summary>
	public int Party_CheckEntryChara( int _id , int _index = -1 , int _kind = -1 )
	{
		int ret = -1;

		if( -1 == _kind )
		{
			_kind = PARTY_KIND_SH_ID;
		}

		if( -1 == _index )
		{
			for( int party_n = 0 ; party_n < 4 ; ++party_n )
			{
				if( _id == m_party_sh[ party_n , _kind ] )
				{
					ret = party_n;
					break;
				}
			}
		}
		else if( _id == m_party_sh[ _index , _kind ] )
		{
			ret = _index;
		}

		return ret;
	}
	/// <summary>
	/// Returns the character at the _index-th occupied position, skipping gaps. For example, [-1,
	/// 3, -1, 5] with _index 1 gives 5.
	/// </summary>
	public int Party_GetCharacterIDAtOrder( int _index , int _kind = -1 )
	{
		int ret = -1;
		int order = 0;

		if( -1 == _kind )
		{
			_kind = PARTY_KIND_SH_ID;
		}

		for( int party_n = 0 ; party_n < 4 ; ++party_n )
		{
			if( -1 == m_party_sh[ party_n , _kind ] )
			{
				continue;
			}

			if( _index == order )
			{
				ret = m_party_sh[ party_n , _kind ];
				break;
			}

			++order;
		}

		return ret;
	}
	/// <summary>
	/// Shifts members forward and keeps their order. For example, [-1, 3, -1, 5] becomes [3, 5, -1,
	/// -1].
	/// </summary>
	public void Party_RequestAlign( int _kind = -1 )
	{
		if( -1 == _kind )
		{
			_kind = PARTY_KIND_SH_ID;
		}

		for( int party_n = 0 ; party_n < 4 ; ++party_n )
		{
			if( -1 == m_party_sh[ party_n , _kind ] )
			{
				for( int next_n = party_n + 1 ; next_n < 4 ; ++next_n )
				{
					if( -1 != m_party_sh[ next_n , _kind ] )
					{
						m_party_sh[ party_n , _kind ] = m_party_sh[ next_n , _kind ];
						m_party_sh[ next_n , _kind ] = -1;
						break;
					}
				}
			}
		}
	}
	/// <summary>
	/// Empties the three alternative columns and clears every character's lock. The live column is
	/// kept.
	/// </summary>
	public void Party_ResetTemp()
	{
		for( int party_n = 0 ; party_n < 4 ; ++party_n )
		{
			m_party_sh[ party_n , PARTY_KIND_SH_ID_TEMP_A ] = -1;
			m_party_sh[ party_n , PARTY_KIND_SH_ID_TEMP_B ] = -1;
			m_party_sh[ party_n , PARTY_KIND_SH_ID_TEMP_C ] = -1;
		}

		Chara_LockAllRelease();
	}
	/// <summary>
	/// Stops at the first position that already holds the character or is empty. At an empty
	/// position it places the character and locks it.
	/// </summary>
	public void Party_TempInitialize( int _kind , int _chara_id )
	{
		for( int party_n = 0 ; party_n < 4 ; ++party_n )
		{
			if( _chara_id == m_party_sh[ party_n , _kind ] )
			{
				return;
			}

			if( -1 == m_party_sh[ party_n , _kind ] )
			{
				m_party_sh[ party_n , _kind ] = ( short )_chara_id;
				Chara_SetPartyLock( _chara_id , true );
				break;
			}
		}
	}
	/// <summary>
	/// Copies a formation column over the live column, ignoring locks, then refreshes the player
	/// animations from the new party.
	/// </summary>
	public void Party_TempCopy( int _kind )
	{
		for( int party_n = 0 ; party_n < 4 ; ++party_n )
		{
			m_party_sh[ party_n , PARTY_KIND_SH_ID ] = m_party_sh[ party_n , _kind ];
		}

		SingletonMonoBehaviour< CharacterManager >.Instance.Player_AllAnimationSetting( false , false );
	}
	/// <summary>
	/// A _kind of -1 reads the live column.
	/// </summary>
	public int Party_GetID( int _index , int _kind )
	{
		if( -1 == _kind )
		{
			return m_party_sh[ _index , PARTY_KIND_SH_ID ];
		}

		return m_party_sh[ _index , _kind ];
	}
	/// <summary>
	/// True when the character appears in an alternative column other than _kind (columns 1 to 3).
	/// A _kind of -1 gives false.
	/// </summary>
	public bool Party_CheckUseOtherTemp( int _chara_id , int _kind )
	{
		if( -1 == _kind )
		{
			return false;
		}

		for( int party_n = 0 ; party_n < 4 ; ++party_n )
		{
			for( int temp_n = PARTY_KIND_SH_ID_TEMP_A ; temp_n < PARTY_KIND_SH_LENGTH ; ++temp_n )
			{
				if( _kind == temp_n )
				{
					continue;
				}

				if( _chara_id == m_party_sh[ party_n , temp_n ] )
				{
					return true;
				}
			}
		}

		return false;
	}



	//========================
	// クエスト
	//========================
	private void Quest_Reset()
	{
		Quest_Initialize();
	}
	private void Quest_Initialize()
	{
		for( int quest_n = 0 ; quest_n < QUEST_LENGTH ; ++quest_n )
		{
			Quest_Release( quest_n );
		}
	}
	private void Quest_Release( int _index )
	{
		m_quest_by[ _index , QUEST_KIND_BY_RELEASE ]	= 0;
		m_quest_by[ _index , QUEST_KIND_BY_CLEAR ]		= 0;
		m_quest_by[ _index , QUEST_KIND_BY_REWARD ]		= 0;
		m_quest_by[ _index , QUEST_KIND_BY_NEW ]		= 0;
	}
	/// <summary>
	/// For each quest not yet cleared, first checks release, then checks clear. A quest released in
	/// this pass can be cleared in the same pass. The counts that need a bitset scan are computed
	/// at most once per call.
	/// </summary>
	public void Quest_AllUpdate()
	{
		EventManager event_manager = SingletonMonoBehaviour< EventManager >.Instance;
		LoadDataManager load_data = SingletonMonoBehaviour< LoadDataManager >.Instance;

		int strength_count = -1;
		int passive_count = -1;
		int buy_count = -1;

		for( int quest_n = 0 ; quest_n < QUEST_LENGTH ; ++quest_n )
		{
			// Cleared quests are skipped entirely, so clearing is never undone here.
			if( 1 == m_quest_by[ quest_n , QUEST_KIND_BY_CLEAR ] )
			{
				continue;
			}

			int value_0;
			int value_1;

			// 解放判定
			if( 0 == m_quest_by[ quest_n , QUEST_KIND_BY_RELEASE ] )
			{
				// Columns 1 and 2 are event flags required for release, where 0 means no
				// requirement. Each continue, including those inside the switch below, moves on to
				// the next quest.
				value_0 = load_data.m_quset_i[ quest_n , 1 ];
				value_1 = load_data.m_quset_i[ quest_n , 2 ];

				if( 0 != value_0 && !event_manager.CheckFlag( value_0 ) )
				{
					continue;
				}

				if( 0 != value_1 && !event_manager.CheckFlag( value_1 ) )
				{
					continue;
				}

				// Release also sets the new flag, through Quest_SetReleaseActive.
				Quest_SetReleaseActive( quest_n , true );
				m_quest_new_release = true;
			}

			// クリア判定
			if( 0 == m_quest_by[ quest_n , QUEST_KIND_BY_CLEAR ] )
			{
				value_0 = load_data.m_quset_i[ quest_n , 4 ];
				value_1 = load_data.m_quset_i[ quest_n , 5 ];

				// Column 3 picks the condition type, and columns 4 and 5 hold its values. A type
				// not listed here skips the switch and clears the quest at once.
				switch( load_data.m_quset_i[ quest_n , 3 ] )
				{
				case 1:
					if( 0 != value_0 && !event_manager.CheckFlag( value_0 ) )
					{
						continue;
					}

					if( 0 != value_1 && !event_manager.CheckFlag( value_1 ) )
					{
						continue;
					}
					break;
				case 2:
					// -1 means not yet computed in this pass.
					if( -1 == strength_count )
					{
						strength_count = Achieve_GetBitCount( ACHIEVE_KIND_BIT_STRENGTH , 999 );
					}

					if( strength_count < value_0 )
					{
						continue;
					}
					break;
				case 3:
				case 4:
					// Types 3 and 4: the use count of skill id column 5 must reach column 4. An
					// untracked skill gives -1 and fails.
					if( Achieve_GetSkillValue( value_1 ) < value_0 )
					{
						continue;
					}
					break;
				case 5:
					if( m_achieve_i[ ACHIEVE_KIND_I_ENEMY_KILL ] < value_0 )
					{
						continue;
					}
					break;
				case 6:
					if( m_achieve_i[ ACHIEVE_KIND_I_MAX_DAMAGE ] < value_0 )
					{
						continue;
					}
					break;
				case 7:
					// Type 7 reverses the roles: column 4 is the enemy id and column 5 the kill
					// target.
					if( Achieve_GetEnemyValue( value_0 ) < value_1 )
					{
						continue;
					}
					break;
				case 8:
					if( -1 == passive_count )
					{
						passive_count = Achieve_GetBitCount( ACHIEVE_KIND_BIT_GET_PASSIVE , 999 );
					}

					if( passive_count < value_0 )
					{
						continue;
					}
					break;
				case 9:
					if( -1 == buy_count )
					{
						buy_count = Achieve_GetBitCount( ACHIEVE_KIND_BIT_BUY_ITEM , 999 );
					}

					if( buy_count < value_0 )
					{
						continue;
					}
					break;
				}

				Quest_SetClearActive( quest_n , true );
				m_quest_new_clear = true;
			}
		}
	}
	/// <summary>
	/// Fills progress for display using the same conditions as Quest_AllUpdate. _now keeps the
	/// caller's value when a type 1 flag is off, and both outputs stay unchanged for unknown types.
	/// </summary>
	public void Quest_CheckClearProgress( int _index , ref int _now , ref int _target )
	{
		LoadDataManager load_data = SingletonMonoBehaviour< LoadDataManager >.Instance;

		int value_0 = load_data.m_quset_i[ _index , 4 ];
		int value_1 = load_data.m_quset_i[ _index , 5 ];

		switch( load_data.m_quset_i[ _index , 3 ] )
		{
		case 1:
			_target = 1;

			EventManager event_manager = SingletonMonoBehaviour< EventManager >.Instance;
			if( 0 != value_0 && !event_manager.CheckFlag( value_0 ) )
			{
				return;
			}

			if( 0 != value_1 && !event_manager.CheckFlag( value_1 ) )
			{
				return;
			}

			_now = 1;
			break;
		case 2:
			_target = value_0;
			_now = Achieve_GetBitCount( ACHIEVE_KIND_BIT_STRENGTH , 999 );
			break;
		case 3:
		case 4:
			_target = value_0;
			_now = Achieve_GetSkillValue( value_1 );
			break;
		case 5:
			_target = value_0;
			_now = m_achieve_i[ ACHIEVE_KIND_I_ENEMY_KILL ];
			break;
		case 6:
			_target = value_0;
			_now = m_achieve_i[ ACHIEVE_KIND_I_MAX_DAMAGE ];
			break;
		case 7:
			_target = value_1;
			_now = Achieve_GetEnemyValue( value_0 );
			break;
		case 8:
			_target = value_0;
			_now = Achieve_GetBitCount( ACHIEVE_KIND_BIT_GET_PASSIVE , 999 );
			break;
		case 9:
			_target = value_0;
			_now = Achieve_GetBitCount( ACHIEVE_KIND_BIT_BUY_ITEM , 999 );
			break;
		}
	}
	/// <summary>
	/// Activating also marks the quest new. Deactivating leaves the new flag alone.
	/// </summary>
	public void Quest_SetReleaseActive( int _id , bool _active )
	{
		m_quest_by[ _id , QUEST_KIND_BY_RELEASE ] = ( byte )( _active ? 1 : 0 );

		if( _active )
		{
			m_quest_by[ _id , QUEST_KIND_BY_NEW ] = 1;
		}
	}
	/// <summary>
	/// Also turns the event flag in master column 6 on or off, where 0 means none. Activating marks
	/// the quest new.
	/// </summary>
	public void Quest_SetClearActive( int _id , bool _active )
	{
		m_quest_by[ _id , QUEST_KIND_BY_CLEAR ] = ( byte )( _active ? 1 : 0 );

		int flag = SingletonMonoBehaviour< LoadDataManager >.Instance.m_quset_i[ _id , 6 ];
		if( 0 != flag )
		{
			if( _active )
			{
				SingletonMonoBehaviour< EventManager >.Instance.ms_EV_EF_ON( flag );
			}
			else
			{
				SingletonMonoBehaviour< EventManager >.Instance.ms_EV_EF_OFF( flag );
			}
		}

		if( _active )
		{
			m_quest_by[ _id , QUEST_KIND_BY_NEW ] = 1;
		}
	}
	/// <summary>
	/// Toggles the event flag in master column 7. Quest_GetNewCount skips rewarded quests, so
	/// rewarding removes the quest from the new counts.
	/// </summary>
	public void Quest_SetRewardActive( int _id , bool _active )
	{
		m_quest_by[ _id , QUEST_KIND_BY_REWARD ] = ( byte )( _active ? 1 : 0 );

		int flag = SingletonMonoBehaviour< LoadDataManager >.Instance.m_quset_i[ _id , 7 ];
		if( 0 != flag )
		{
			if( _active )
			{
				SingletonMonoBehaviour< EventManager >.Instance.ms_EV_EF_ON( flag );
			}
			else
			{
				SingletonMonoBehaviour< EventManager >.Instance.ms_EV_EF_OFF( flag );
			}
		}
	}
	/// <summary>
	/// _kind 0 counts new quests not yet cleared, _kind 1 counts new cleared quests, and any other
	/// value counts all new quests. Rewarded quests are excluded in every case.
	/// </summary>
	public int Quest_GetNewCount( int _kind = -1 )
	{
		int count = 0;

		for( int quest_n = 0 ; quest_n < QUEST_LENGTH ; ++quest_n )
		{
			if( 1 == m_quest_by[ quest_n , QUEST_KIND_BY_REWARD ] )
			{
				continue;
			}

			if( 1 == m_quest_by[ quest_n , QUEST_KIND_BY_NEW ] )
			{
				switch( _kind )
				{
				case 0:
					if( 1 == m_quest_by[ quest_n , QUEST_KIND_BY_CLEAR ] )
					{
						continue;
					}
					break;
				case 1:
					if( 0 == m_quest_by[ quest_n , QUEST_KIND_BY_CLEAR ] )
					{
						continue;
					}
					break;
				}

				++count;
			}
		}

		return count;
	}
	/// <summary>
	/// Read-and-reset, so only the first caller after an update sees true.
	/// </summary>
	public bool Quest_CheckNewRelease()
	{
		bool ret = m_quest_new_release;
		m_quest_new_release = false;
		return ret;
	}
	public bool Quest_CheckNewClear()
	{
		bool ret = m_quest_new_clear;
		m_quest_new_clear = false;
		return ret;
	}



	//========================
	// 宝箱
	//========================
	private void Treasure_Reset()
	{
		Treasure_Initialize();
	}
	private void Treasure_Initialize()
	{
		for( int treasure_n = 0 ; treasure_n < TREASURE_DATA_SIZE ; ++treasure_n )
		{
			m_treasure_i[ treasure_n ] = 0;
		}
	}
	/// <summary>
	/// Chest state is passed through to Util's bit helpers with the chest id, so ids are limited to
	/// what 20 ints can hold.
	/// </summary>
	public bool Treasure_CheckOpen( int _id )
	{
		return Util.BitCheck( m_treasure_i , _id );
	}
	public void Treasure_SetOpen( int _id )
	{
		Util.BitOn( m_treasure_i , _id );
	}
	public void Treasure_SetClose( int _id )
	{
		Util.BitOff( m_treasure_i , _id );
	}



	//========================
	// ユーザ
	//========================
	private void User_Reset()
	{
		User_Initialize( false );
	}
	/// <summary>
	/// Clears the sample data, keeps play time when _data_transfor is true, zeroes gold, sets the
	/// map to -1 and zeroes the position and direction.
	/// </summary>
	private void User_Initialize( bool _data_transfor = false )
	{
		User_SetSampleData( BattleScene.eTribeKind.None , BattleScene.eTribeKind.None , false );

		if( !_data_transfor )
		{
			m_user_i[ USER_PLAY_TIME ] = 0;
		}

		m_user_i[ USER_GOLD ]			= 0;
		m_user_i[ USER_MAP_ID ]			= -1;
		m_user_i[ USER_PLAYER_POS_X ]	= 0;
		m_user_i[ USER_PLAYER_POS_Y ]	= 0;
		m_user_i[ USER_PLAYER_DIR ]		= 0;
	}
	public void User_SetSampleData( BattleScene.eTribeKind _tribe_0 , BattleScene.eTribeKind _tribe_1 , bool _boss )
	{
		m_user_i[ USER_SAMPLE_TRIBE_0 ]	= ( int )_tribe_0;
		m_user_i[ USER_SAMPLE_TRIBE_1 ]	= ( int )_tribe_1;
		m_user_i[ USER_SAMPLE_BOSS ]	= _boss ? 1 : 0;
	}
	/// <summary>
	/// True only when both tribes match, _boss_check is set and the stored boss flag equals _boss.
	/// With _boss_check false it always returns false.
	/// </summary>
	public bool User_CheckSampleDataEqual( BattleScene.eTribeKind _tribe_0 , BattleScene.eTribeKind _tribe_1 , bool _boss_check , bool _boss )
	{
		if( ( int )_tribe_0 != m_user_i[ USER_SAMPLE_TRIBE_0 ] )
		{
			return false;
		}

		if( ( int )_tribe_1 != m_user_i[ USER_SAMPLE_TRIBE_1 ] )
		{
			return false;
		}

		if( _boss_check )
		{
			bool boss = 1 == m_user_i[ USER_SAMPLE_BOSS ];
			if( _boss == boss )
			{
				return true;
			}
		}

		return false;
	}
	public int User_GetGold()
	{
		return m_user_i[ USER_GOLD ];
	}
	/// <summary>
	/// Locale text 89, with "【金額】" replaced by the gold amount with thousands separators.
	/// </summary>
	public string User_GetGoldString()
	{
		return LocaleTextNames.GetLocaleText( 89 ).Replace( "【金額】" , Util.ConvertSeparator_1000( User_GetGold() ) );
	}
	/// <summary>
	/// Gold is capped at 9,999,999, and a negative result becomes 0.
	/// </summary>
	public void User_SetGold( int _value )
	{
		m_user_i[ USER_GOLD ] = Mathf.Clamp( _value , 0 , 9999999 );
	}
	public void User_AddGold( int _value )
	{
		m_user_i[ USER_GOLD ] = Mathf.Clamp( m_user_i[ USER_GOLD ] + _value , 0 , 9999999 );
	}
	public int User_GetPlayTime()
	{
		return m_user_i[ USER_PLAY_TIME ];
	}
	public string User_GetPlayTimeString()
	{
		return User_GetPlayTimeString( User_GetPlayTime() );
	}
	/// <summary>
	/// Splits seconds into hours, minutes and seconds, padding only minutes and seconds. For
	/// example, 3725 gives hour 1, min 62 → 02 and sec 05, filled into locale text 237.
	/// </summary>
	public string User_GetPlayTimeString( int _value )
	{
		string text = string.Empty;

		int sec		= _value % 60;
		int min		= _value / 60;
		int hour	= min / 60;
		min %= 60;

		Util.UtilFS.Set( LocaleTextNames.GetLocaleText( 237 ) );
		Util.UtilFS.Replace( "【時】" , hour.ToString() );

		if( 10 > min )
		{
			text = "0" + min;
		}
		else
		{
			text = min.ToString();
		}
		Util.UtilFS.Replace( "【分】" , text );

		if( 10 > sec )
		{
			text = "0" + sec;
		}
		else
		{
			text = sec.ToString();
		}
		Util.UtilFS.Replace( "【秒】" , text );

		return Util.UtilFS.ToString();
	}
	/// <summary>
	/// The cap of 3,599,999 seconds equals 999:59:59, so hours never exceed three digits.
	/// </summary>
	public void User_SetPlayTime( int _value )
	{
		m_user_i[ USER_PLAY_TIME ] = Mathf.Clamp( _value , 0 , 3599999 );
	}
	public void User_AddPlayTime( int _value )
	{
		m_user_i[ USER_PLAY_TIME ] = Mathf.Clamp( m_user_i[ USER_PLAY_TIME ] + _value , 0 , 3599999 );
	}
	/// <summary>
	/// Stores the map id from the name and the position times 100, truncated. For example, x 12.345
	/// is stored as 1234 and reads back as 12.34. z is dropped.
	/// </summary>
	public void User_SetMainPlayerData( string _map_name , Vector3 _pos , eAnimDir _dir )
	{
		m_user_i[ USER_MAP_ID ] = SingletonMonoBehaviour< LoadDataManager >.Instance.Map_GetID( _map_name );

		_pos *= 100f;
		m_user_i[ USER_PLAYER_POS_X ]	= ( int )_pos.x;
		m_user_i[ USER_PLAYER_POS_Y ]	= ( int )_pos.y;
		m_user_i[ USER_PLAYER_DIR ]		= ( int )_dir;
	}
	/// <summary>
	/// Inverse of User_SetMainPlayerData's scaling, for x and y only.
	/// </summary>
	public Vector2 User_GetMainPlayerPosition()
	{
		return new Vector2( m_user_i[ USER_PLAYER_POS_X ] / 100f , m_user_i[ USER_PLAYER_POS_Y ] / 100f );
	}
	public eAnimDir User_GetMainPlayerDirection()
	{
		return ( eAnimDir )m_user_i[ USER_PLAYER_DIR ];
	}



	//========================
	// 共有データ
	//========================
	private int Share_GetSaveDataSize( bool _is_save )
	{
		// Shared size in bytes: 4 + 40 + 112 + 96 + 160 = 412 with the current constants.
		int ret = 0;

		ret += sizeof( int ) * 1;													// バージョン
		ret += sizeof( int ) * SHARE_TEMP_LENGTH;
		ret += sizeof( int ) * SYS_DATA_SIZE;
		ret += sizeof( int ) * 4 * SLOT_I_DATA_SIZE;
		ret += sizeof( short ) * 4 * 10 * SLOT_CHARA_DATA_SIZE;

		return ret;
	}
	private void Share_DataReadWrite( bool _is_save , byte[] _buffer )
	{
		int offset = 0;

		// Same pattern as Private_DataReadWrite: the version word, then the size table, then
		// sections sized from that table on load.
		offset = SaveDataWriteReadInt( _is_save , m_share_ver , 1 , _buffer , offset );

		if( _is_save )
		{
			Share_Temp_CreateSize();
		}
		offset = SaveDataWriteReadInt( _is_save , m_share_size_temp , SHARE_TEMP_LENGTH , _buffer , offset );

		// システム
		int length_0 = Share_Temp_GetSize( _is_save , SHARE_TEMP_KIND_SYS );
		offset = SaveDataWriteReadInt( _is_save , m_sys_i , length_0 , _buffer , offset );

		// スロット
		length_0 = Share_Temp_GetSize( _is_save , SHARE_TEMP_KIND_SLOT_1 );
		// The slot count comes from SLOT_1 and the int columns per slot from SLOT_2.
		int length_1 = Share_Temp_GetSize( _is_save , SHARE_TEMP_KIND_SLOT_2 );
		for( int slot_n = 0 ; slot_n < length_0 ; ++slot_n )
		{
			offset = SaveDataWriteReadInt( _is_save , m_slot_i , slot_n , length_1 , _buffer , offset );
		}

		length_1 = Share_Temp_GetSize( _is_save , SHARE_TEMP_KIND_SLOT_3 );
		int length_2 = Share_Temp_GetSize( _is_save , SHARE_TEMP_KIND_SLOT_4 );
		// The whole 3-D character block is handled in one call. length_0 is reused as the slot
		// count.
		offset = SaveDataWriteReadShort( _is_save , m_slot_chara , length_0 , length_1 , length_2 , _buffer , offset );
	}
	private void Share_AllReset()
	{
		// Zeroing SYS_FIRST_PLAY makes the next Share_FirstPlayCheck reinitialize the shared data.
		m_sys_i[ SYS_FIRST_PLAY ] = 0;

		for( int temp_n = 0 ; temp_n < SHARE_TEMP_LENGTH ; ++temp_n )
		{
			m_share_size_temp[ temp_n ] = 0;
		}

		Sys_Reset();
		Slot_Reset();
	}
	public bool Share_FirstPlayCheck()
	{
		bool ret = false;

		// Initializes and then sets the flag, so this returns true once per fresh or reset shared
		// data.
		if( 0 == m_sys_i[ SYS_FIRST_PLAY ] )
		{
			ret = true;
			Share_AllInitialize();
			m_sys_i[ SYS_FIRST_PLAY ] = 1;
		}

		return ret;
	}
	public void Share_AllInitialize()
	{
		Sys_Initialize();
		Slot_Initialize();
	}
	public void Share_AllUpdate()
	{
		// Pushes the stored volumes and mute flags to AudioManager, for use after loading the
		// shared file.
		Sys_Update();
	}



	//========================
	// スロット
	//========================
	private void Slot_Reset()
	{
		Slot_Initialize();
	}
	/// <summary>
	/// Only the active flags are cleared. Stale summaries stay in the other columns and are ignored
	/// while inactive.
	/// </summary>
	private void Slot_Initialize()
	{
		for( int slot_n = 0 ; slot_n < 4 ; ++slot_n )
		{
			m_slot_i[ slot_n , SLOT_I_ACTIVE ] = 0;
		}
	}
	public override void SlotDataCreate( int _index )
	{
		// _index is 1-based, so slot_index = _index − 1. Only values of 4 or more are rejected.
		int slot_index = _index - 1;
		if( 4 <= slot_index )
		{
			return;
		}

		m_slot_i[ slot_index , SLOT_I_ACTIVE ]	= 1;
		m_slot_i[ slot_index , SLOT_I_MAP_ID ]	= m_user_i[ USER_MAP_ID ];
		m_slot_i[ slot_index , SLOT_I_GOLD ]	= User_GetGold();
		m_slot_i[ slot_index , SLOT_I_GEM ]		= Sys_GetGem();
		m_slot_i[ slot_index , SLOT_I_TIME ]	= User_GetPlayTime();
		m_slot_i[ slot_index , SLOT_I_CLEAR ]	= SLOT_CLEAR_KIND_NONE;

		EventManager event_manager = SingletonMonoBehaviour< EventManager >.Instance;
		// Flag 240 is checked after flag 250, so with both on the slot records CLEAR_2.
		if( event_manager.CheckFlag( 250 ) )
		{
			m_slot_i[ slot_index , SLOT_I_CLEAR ] = SLOT_CLEAR_KIND_CLEAR_1;
		}

		if( event_manager.CheckFlag( 240 ) )
		{
			m_slot_i[ slot_index , SLOT_I_CLEAR ] = SLOT_CLEAR_KIND_CLEAR_2;
		}

		// All ids are reset to -1 first, so characters from an earlier save in this slot do not
		// linger. Old levels stay but are ignored for rows with id -1.
		for( int chara_n = 0 ; chara_n < 10 ; ++chara_n )
		{
			m_slot_chara[ slot_index , chara_n , SLOT_CHARA_ID ] = -1;
		}

		// Active characters are packed from order 0 in id order. For example, active ids 1 and 4
		// fill orders 0 and 1.
		int count = 0;
		for( int chara_n = 0 ; chara_n < 10 ; ++chara_n )
		{
			if( !Chara_CheckActive( chara_n ) )
			{
				continue;
			}

			m_slot_chara[ slot_index , count , SLOT_CHARA_ID ]		= ( short )chara_n;
			m_slot_chara[ slot_index , count , SLOT_CHARA_LEVEL ]	= ( short )Chara_GetLevel( chara_n );
			++count;
		}
	}
	public override void SlotDataDestroy( int _index )
	{
		int slot_index = _index - 1;
		if( 4 <= slot_index )
		{
			return;
		}

		m_slot_i[ slot_index , SLOT_I_ACTIVE ] = 0;
	}
	public bool Slot_CheckExsist( int _index , bool _check_data_exist )
	{
		// _index is 0-based, and the file number checked is _index + 1. A slot marked active whose
		// file is missing is marked inactive in memory. A file without the active mark still gives
		// false.
		bool ret = 0 != m_slot_i[ _index , SLOT_I_ACTIVE ];

		if( _check_data_exist )
		{
			bool file_exist = CheckSaveDataExists( _index + 1 );
			if( ret != file_exist && ret )
			{
				ret = false;
				m_slot_i[ _index , SLOT_I_ACTIVE ] = 0;
			}
		}

		return ret;
	}
	public int Slot_GetMapID( int _index )
	{
		return m_slot_i[ _index , SLOT_I_MAP_ID ];
	}
	public int Slot_GetGold( int _index )
	{
		return m_slot_i[ _index , SLOT_I_GOLD ];
	}
	public int Slot_GetPlayTime( int _index )
	{
		return m_slot_i[ _index , SLOT_I_TIME ];
	}
	public bool Slot_GetGameClear( int _index )
	{
		return SLOT_CLEAR_KIND_NONE != m_slot_i[ _index , SLOT_I_CLEAR ];
	}
	public int Slot_GetClearStarKind( int _index )
	{
		// Gives 0 for CLEAR_1 and 1 otherwise, including when the game was never cleared.
		if( SLOT_CLEAR_KIND_CLEAR_1 == m_slot_i[ _index , SLOT_I_CLEAR ] )
		{
			return 0;
		}

		return 1;
	}
	public bool Slot_CheckGameClearTransfer( int _index )
	{
		return SLOT_CLEAR_KIND_CLEAR_2 == m_slot_i[ _index , SLOT_I_CLEAR ];
	}
	/// <summary>
	/// Counts non-empty entries across all 10 positions rather than stopping at the first gap.
	/// </summary>
	public int Slot_GetCharaLength( int _index )
	{
		int count = 0;

		for( int chara_n = 0 ; chara_n < 10 ; ++chara_n )
		{
			if( -1 != m_slot_chara[ _index , chara_n , SLOT_CHARA_ID ] )
			{
				++count;
			}
		}

		return count;
	}
	public int Slot_GetCharaID( int _slot_index , int _index )
	{
		return m_slot_chara[ _slot_index , _index , SLOT_CHARA_ID ];
	}
	public int Slot_GetCharaLevel( int _slot_index , int _index )
	{
		return m_slot_chara[ _slot_index , _index , SLOT_CHARA_LEVEL ];
	}



	//========================
	// システム
	//========================
	private void Sys_Reset()
	{
		Sys_Initialize();
	}
	/// <summary>
	/// Defaults: pad input, floating pad, hold touch, talk speed 1, normal minimap at alpha 75, pad
	/// alpha 100, volumes 70, battle speed 0, low mode on (0), bills off with active value 1, and
	/// locale entries 0.
	/// </summary>
	private void Sys_Initialize()
	{
		Sys_SetInputKind( SYS_INPUT_KIND_PAD );
		Sys_SetPadKind( SYS_PAD_KIND_FLOAT );
		Sys_SetTouchKind( SYS_TOUCH_KIND_HOLD );
		Sys_SetTalkSpeed( 1 );
		Sys_SetMinimapSize( SYS_MINIMAP_SIZE_NORMAL );
		Sys_SetMinimapAlpha( 75 );
		Sys_SetPadAlpha( 100 );

		m_sys_i[ SYS_POINT ]		= 0;
		m_sys_i[ SYS_BGM_MUTE ]		= 0;
		m_sys_i[ SYS_SE_MUTE ]		= 0;
		m_sys_i[ SYS_BGM_VOLUME ]	= 70;
		m_sys_i[ SYS_SE_VOLUME ]	= 70;
		m_sys_i[ SYS_BATTLE_SPEED ]	= 0;

		Sys_SetReviewUsed( false );
		// Cleared after Sys_SetMinimapSize and Sys_SetMinimapAlpha raised it, so initialization
		// alone does not report a change.
		m_sys_minimap_set_changed = false;

		m_sys_i[ SYS_PAD_SIZE ] = SYS_PAD_SIZE_NORMAL;
		Sys_SetLowMode( SYS_LOW_MODE_ON );

		Sys_SetBill( false , SYS_BILL_EXP );
		Sys_SetBill( false , SYS_BILL_GOLD );
		Sys_SetBill( false , SYS_BILL_ENCOUNT );
		Sys_SetBill( false , SYS_BILL_DAMAGE );
		Sys_SetBillActive( 1 , SYS_BILL_EXP );
		Sys_SetBillActive( 1 , SYS_BILL_GOLD );
		Sys_SetBillActive( 1 , SYS_BILL_ENCOUNT );
		Sys_SetBillActive( 1 , SYS_BILL_DAMAGE );

		m_sys_i[ SYS_LOCALE ]				= 0;
		m_sys_i[ SYS_LOCALE_INIT ]			= 0;
		m_sys_i[ SYS_LOCALE_NEXT_PLAY_SET ]	= 0;
	}
	private void Sys_Update()
	{
		AudioManager audio_manager = SingletonMonoBehaviour< AudioManager >.Instance;
		// Stored volumes run from 0 to 100 and are scaled to 0 to 1, so 70 becomes 0.7.
		audio_manager.BGM_SetVolume( m_sys_i[ SYS_BGM_VOLUME ] / 100f );
		audio_manager.BGM_SetMute( 1 == m_sys_i[ SYS_BGM_MUTE ] );
		audio_manager.SE_SetVolume( m_sys_i[ SYS_SE_VOLUME ] / 100f );
		audio_manager.SE_SetMute( 1 == m_sys_i[ SYS_SE_MUTE ] );
	}
	public void Sys_SetInputKind( int _input_kind )
	{
		m_sys_i[ SYS_INPUT_TYPE ] = _input_kind;
	}
	public int Sys_GetInputKind()
	{
		return m_sys_i[ SYS_INPUT_TYPE ];
	}
	public bool Sys_CheckInputKind( int _input_kind )
	{
		return _input_kind == m_sys_i[ SYS_INPUT_TYPE ];
	}
	public void Sys_SetPadKind( int _fix_kind )
	{
		m_sys_i[ SYS_PAD_FIXED ] = _fix_kind;
	}
	public int Sys_GetPadKind()
	{
		return m_sys_i[ SYS_PAD_FIXED ];
	}
	public bool Sys_CheckPadKind( int _fix_kind )
	{
		return _fix_kind == m_sys_i[ SYS_PAD_FIXED ];
	}
	public void Sys_SetTouchKind( int _touch_kind )
	{
		m_sys_i[ SYS_TOUCH_HOLD ] = _touch_kind;
	}
	public int Sys_GetTouchKind()
	{
		return m_sys_i[ SYS_TOUCH_HOLD ];
	}
	public bool Sys_CheckTouchKind( int _touch_kind )
	{
		return _touch_kind == m_sys_i[ SYS_TOUCH_HOLD ];
	}
	public int Sys_GetGem()
	{
		return m_sys_i[ SYS_POINT ];
	}
	public string Sys_GetGemString()
	{
		return LocaleTextNames.GetLocaleText( 238 ).Replace( "【ジェム数】" , Util.ConvertSeparator_1000( Sys_GetGem() ) );
	}
	public void Sys_AddGem( int _value )
	{
		m_sys_i[ SYS_POINT ] = Mathf.Clamp( m_sys_i[ SYS_POINT ] + _value , 0 , 9999999 );
	}
	public int Sys_GetBattleSpeed()
	{
		return m_sys_i[ SYS_BATTLE_SPEED ];
	}
	public void Sys_SetBattleSpeed( int _value )
	{
		m_sys_i[ SYS_BATTLE_SPEED ] = _value;
	}
	public void Sys_SetBgmVolume( int _value )
	{
		// The value is always stored, but AudioManager is updated only when it changes. The same
		// holds for SE volume and both mute setters.
		int old_value = m_sys_i[ SYS_BGM_VOLUME ];
		m_sys_i[ SYS_BGM_VOLUME ] = _value;

		if( old_value != _value )
		{
			SingletonMonoBehaviour< AudioManager >.Instance.BGM_SetVolume( _value * 0.01f );
		}
	}
	public int Sys_GetBgmVolume()
	{
		return m_sys_i[ SYS_BGM_VOLUME ];
	}
	public void Sys_SetSeVolume( int _value )
	{
		int old_value = m_sys_i[ SYS_SE_VOLUME ];
		m_sys_i[ SYS_SE_VOLUME ] = _value;

		if( old_value != _value )
		{
			SingletonMonoBehaviour< AudioManager >.Instance.SE_SetVolume( _value * 0.01f );
		}
	}
	public int Sys_GetSeVolume()
	{
		return m_sys_i[ SYS_SE_VOLUME ];
	}
	public void Sys_SetBgmMute( bool _mute )
	{
		int old_value = m_sys_i[ SYS_BGM_MUTE ];
		m_sys_i[ SYS_BGM_MUTE ] = _mute ? 1 : 0;

		if( old_value != m_sys_i[ SYS_BGM_MUTE ] )
		{
			SingletonMonoBehaviour< AudioManager >.Instance.BGM_SetMute( _mute );
		}
	}
	public bool Sys_GetBgmMute()
	{
		return 0 != m_sys_i[ SYS_BGM_MUTE ];
	}
	public void Sys_SetSeMute( bool _mute )
	{
		int old_value = m_sys_i[ SYS_SE_MUTE ];
		m_sys_i[ SYS_SE_MUTE ] = _mute ? 1 : 0;

		if( old_value != m_sys_i[ SYS_SE_MUTE ] )
		{
			SingletonMonoBehaviour< AudioManager >.Instance.SE_SetMute( _mute );
		}
	}
	public bool Sys_GetSeMute()
	{
		return 0 != m_sys_i[ SYS_SE_MUTE ];
	}
	public void Sys_SetTalkSpeed( int _kind )
	{
		m_sys_i[ SYS_TALK_SPEED ] = _kind;
	}
	public int Sys_GetTalkSpeed()
	{
		return m_sys_i[ SYS_TALK_SPEED ];
	}
	public void Sys_SetMinimapSize( int _kind )
	{
		m_sys_i[ SYS_MINIMAP_SIZE ] = _kind;
		m_sys_minimap_set_changed = true;
	}
	public int Sys_GetMinimapSize()
	{
		return m_sys_i[ SYS_MINIMAP_SIZE ];
	}
	public void Sys_SetMinimapAlpha( int _alpha )
	{
		m_sys_i[ SYS_MINIMAP_ALPHA ] = _alpha;
		m_sys_minimap_set_changed = true;
	}
	public int Sys_GetMinimapAlpha()
	{
		return m_sys_i[ SYS_MINIMAP_ALPHA ];
	}
	/// <summary>
	/// Read-and-reset, so each change is reported once.
	/// </summary>
	public bool Sys_CheckMinimapSettingChanged()
	{
		bool ret = m_sys_minimap_set_changed;
		m_sys_minimap_set_changed = false;
		return ret;
	}
	public void Sys_SetPadAlpha( int _alpha )
	{
		m_sys_i[ SYS_PAD_ALPHA ] = _alpha;
	}
	public int Sys_GetPadAlpha()
	{
		return m_sys_i[ SYS_PAD_ALPHA ];
	}
	public void Sys_SetPadSize( int _kind )
	{
		m_sys_i[ SYS_PAD_SIZE ] = _kind;
	}
	public int Sys_GetPadSize()
	{
		return m_sys_i[ SYS_PAD_SIZE ];
	}
	/// <summary>
	/// Stores the raw value, where 0 means low mode on.
	/// </summary>
	public void Sys_SetLowMode( int _value )
	{
		m_sys_i[ SYS_LOW_MODE ] = _value;
	}
	public int Sys_GetLowMode()
	{
		return m_sys_i[ SYS_LOW_MODE ];
	}
	public bool Sys_CheckLowMode()
	{
		return SYS_LOW_MODE_ON == m_sys_i[ SYS_LOW_MODE ];
	}
	/// <summary>
	/// _kind is used directly as an m_sys_i index, so it must be one of the SYS_BILL_ indices.
	/// </summary>
	public void Sys_SetBill( bool _active , int _kind )
	{
		m_sys_i[ _kind ] = _active ? 1 : 0;
	}
	public bool Sys_GetBill( int _kind )
	{
		return 1 == m_sys_i[ _kind ];
	}
	/// <summary>
	/// Maps a bill index to its paired active index, and any other value to -1.
	/// </summary>
	private int Sys_GetBillActiveKind( int _kind )
	{
		switch( _kind )
		{
		case SYS_BILL_EXP:
			return SYS_BILL_EXP_ACTIVE;
		case SYS_BILL_GOLD:
			return SYS_BILL_GOLD_ACTIVE;
		case SYS_BILL_ENCOUNT:
			return SYS_BILL_ENCOUNT_ACTIVE;
		case SYS_BILL_DAMAGE:
			return SYS_BILL_DAMAGE_ACTIVE;
		}

		return -1;
	}
	public void Sys_SetBillActive( int _value , int _kind )
	{
		int active_kind = Sys_GetBillActiveKind( _kind );
		if( -1 == active_kind )
		{
			return;
		}

		m_sys_i[ active_kind ] = _value;
	}
	/// <summary>
	/// An unknown kind gives 1, which makes Sys_CheckCanUseBill false.
	/// </summary>
	public int Sys_GetBillActive( int _kind )
	{
		int active_kind = Sys_GetBillActiveKind( _kind );
		if( -1 == active_kind )
		{
			return 1;
		}

		return m_sys_i[ active_kind ];
	}
	/// <summary>
	/// Usable only when the bill value is 1 and its active value is 0. The defaults (bill 0, active
	/// 1) give false.
	/// </summary>
	public bool Sys_CheckCanUseBill( int _kind )
	{
		if( !Sys_GetBill( _kind ) )
		{
			return false;
		}

		if( 0 != Sys_GetBillActive( _kind ) )
		{
			return false;
		}

		return true;
	}
	public void Sys_SetReviewUsed( bool _active )
	{
		m_sys_i[ SYS_REVIEW_USED ] = _active ? 1 : 0;
	}
	public bool Sys_GetReviewUsed()
	{
		return 1 == m_sys_i[ SYS_REVIEW_USED ];
	}
	private void Share_Temp_CreateSize()
	{
		// Must match the save branch of Share_Temp_GetSize and the sums in Share_GetSaveDataSize,
		// or the stored table would describe a different layout from the one written.
		m_share_size_temp[ SHARE_TEMP_KIND_SYS ]	= SYS_DATA_SIZE;
		m_share_size_temp[ SHARE_TEMP_KIND_SLOT_1 ]	= 4;
		m_share_size_temp[ SHARE_TEMP_KIND_SLOT_2 ]	= SLOT_I_DATA_SIZE;
		m_share_size_temp[ SHARE_TEMP_KIND_SLOT_3 ]	= 10;
		m_share_size_temp[ SHARE_TEMP_KIND_SLOT_4 ]	= SLOT_CHARA_DATA_SIZE;
	}
	private int Share_Temp_GetSize( bool _is_save , int _index )
	{
		// On load, gives the length stored in the file. On save, gives the current constant for
		// the same entry. Unknown entries give 0, so nothing is written for them.
		if( !_is_save )
		{
			return m_share_size_temp[ _index ];
		}

		switch( _index )
		{
		case SHARE_TEMP_KIND_SYS:
			return SYS_DATA_SIZE;
		case SHARE_TEMP_KIND_SLOT_1:
			return 4;
		case SHARE_TEMP_KIND_SLOT_2:
			return SLOT_I_DATA_SIZE;
		case SHARE_TEMP_KIND_SLOT_3:
			return 10;
		case SHARE_TEMP_KIND_SLOT_4:
			return SLOT_CHARA_DATA_SIZE;
		}

		return 0;
	}
}
