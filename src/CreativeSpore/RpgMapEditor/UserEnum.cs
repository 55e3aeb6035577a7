using UnityEngine;

using System;
using System.Collections.Generic;

/// <summary>
/// ゲームシーンの遷移.
/// 番号による個別処理ではない.
/// </summary>
public enum eUserSceneKind {
	/// <summary>
	/// Only Logo is pinned to 0; the rest count up in order, so inserting a member shifts every
	/// later value.
	/// </summary>
	Logo = 0,
	Debug,
	Init,
	Map,
	Battle,
	Title,
	DownLoad
}

/// <summary>
/// eButton.csで使用しているEnum
/// </summary>
public enum eButtonActionType {
	Default,
	Yes,
	No,
	Select,
	Unique,
	List,
}

/// <summary>
/// 独自処理を行うボタンのID（Enum）
/// </summary>
public enum eButtonUniqueType {
	/// <summary>
	/// None is -1 so it cannot clash with any real ID, all of which are 1000 or more.
	/// </summary>
	None = -1,
	/// <summary>
	/// マップ
	/// </summary>
	Map_PadChange			= 1000,
	/// <summary>
	/// IDs are grouped by thousands per scene: 1000 map, 1500 shop, 2000 menu, 3000 shared menu,
	/// 4000 battle, 5000 title, 6000 save, 8000 and 9000 battle targets.
	/// </summary>
	Map_GotoMenu			= 1001,
	Map_FrontCheck			= 1002,
	Map_Minimap				= 1003,

	Shop_Buy				= 1500,
	Shop_Sell				= 1501,

	/// <summary>
	/// メニューシステム
	/// </summary>
	Menu_Back				= 2000,

	Menu_Top_Chara			= 2001,
	Menu_Top_Item			= 2002,
	Menu_Top_Party			= 2003,
	Menu_Top_Quest			= 2004,
	Menu_Top_TitleBack		= 2005,
	Menu_Top_System			= 2006,
	Menu_Top_Shop			= 2007,
	Menu_Top_NULL			= 2008,
	Menu_Top_Sys_Config		= 2009,
	Menu_Top_Sys_Save		= 2010,
	Menu_Top_Sys_Load		= 2011,
	Menu_Top_EffecrRestart	= 2012,

	Menu_Char_Change		= 2030,
	Menu_Char_Equip			= 2031,
	Menu_Char_Strength		= 2032,
	Menu_Char_ChangeEquip	= 2033,
	Menu_Char_Auto			= 2034,
	Menu_Char_Next			= 2035,
	Menu_Char_Prev			= 2036,
	Menu_Char_Equip_Strength= 2037,
	Menu_Char_Equip_Change	= 2038,
	Menu_Char_Skill			= 2039,
	Menu_Char_Gods			= 2040,

	Menu_Item_Use			= 2100,
	Menu_Item_Dump			= 2101,
	Menu_Item_Strength		= 2102,
	Menu_Item_Equip			= 2103,

	Menu_Quest_Get			= 2150,

	Menu_Common_Next		= 3000,
	Menu_Common_Prev		= 3001,
	Menu_Common_Change		= 3002,
	Menu_Common_Next_1		= 3003,
	Menu_Common_Prev_1		= 3004,
	Menu_Common_Next_2		= 3005,
	Menu_Common_Prev_2		= 3006,

	Menu_Common_Tab_0		= 3100,
	Menu_Common_Tab_1		= 3101,
	Menu_Common_Tab_2		= 3102,
	Menu_Common_Tab_3		= 3103,
	Menu_Common_Tab_4		= 3104,

	Menu_Common_Yse			= 3150,
	Menu_Common_No			= 3151,

	Menu_Common_Rot_0		= 3200,
	Menu_Common_Rot_1		= 3201,
	Menu_Common_Rot_2		= 3202,

	/// <summary>
	/// The slot IDs run contiguously, so a slot index is value - 3250; Menu_Common_Slot_3 = 3253
	/// gives index 3.
	/// </summary>
	Menu_Common_Slot_0		= 3250,
	Menu_Common_Slot_1		= 3251,
	Menu_Common_Slot_2		= 3252,
	Menu_Common_Slot_3		= 3253,
	Menu_Common_Slot_4		= 3254,
	Menu_Common_Slot_5		= 3255,
	Menu_Common_Slot_6		= 3256,
	Menu_Common_Slot_7		= 3257,
	Menu_Common_Slot_8		= 3258,
	Menu_Common_Slot_9		= 3259,

	/// <summary>
	/// バトルシーン
	/// </summary>
	Battle_Command_Attack	= 4000,
	Battle_Command_Skill	= 4001,
	Battle_Command_Guard	= 4002,
	/// <summary>
	/// Other names used by the battle command and target code for the same ids.
	/// </summary>
	BATTLE_COMMAND_NORMAL_ATTACK	= Battle_Command_Attack,

	Battle_Option_Config	= 4010,
	Battle_Option_Speed		= 4011,
	Battle_Option_Auto		= 4012,
	Battle_Option_Escape	= 4013,

	Battle_Option_Parent	= 4020,

	Battle_Situation		= 4030,

	Title_Eula_Check		= 5000,

	Save_NewGame_Load		= 6000,
	Save_NewGame_Try=6001,

	/// <summary>
	/// Player index = value - 8000, so Battle_Player_2 is 2. Only indices 0..3 exist.
	/// </summary>
	Battle_Player_0			= 8000,
	Battle_Player_1			= 8001,
	Battle_Player_2			= 8002,
	Battle_Player_3			= 8003,
	My_02Mybox_00			= Battle_Player_0,


	/// <summary>
	/// Enemy index = value - 9000, so indices run 0..9; Battle_Enemy_9 = 9009 stays clear of the
	/// 9997..9999 entries below.
	/// </summary>
	Battle_Enemy_0			= 9000,
	Battle_Enemy_1			= 9001,
	Battle_Enemy_2			= 9002,
	Battle_Enemy_3			= 9003,
	Battle_Enemy_4			= 9004,
	Battle_Enemy_5			= 9005,
	Battle_Enemy_6			= 9006,
	Battle_Enemy_7			= 9007,
	Battle_Enemy_8			= 9008,
	Battle_Enemy_9			= 9009,
	Battle_Friend_No0		= Battle_Enemy_0,

	/// <summary>
	/// These values count down from 9999, and each is set explicitly, so their listed order does
	/// not matter.
	/// </summary>
	Test_Battle				= 9999,
	Battle_ItemScroll		= 9998,
	Debug_On				= 9997,
}

/// <summary>
/// Panelがフリックする際の挙動
/// </summary>
public enum eFlashProcKind {
	Default,
	Fast
}

#if UNBUILT_REPEAT // repeat of eFpsSyncType: the build uses FPSManagerObject.cs's, whose Free its callers use
/// <summary>
/// FPSの挙動設定
/// </summary>
public enum eFpsSyncType {
	NonSync,
	Sync,
	HalfSync,
};
#endif

/// <summary>
/// Members count up from 0 in this order; JP is 0. Any stored int value changes meaning if the
/// order changes.
/// </summary>
public enum eLocaleLanguage {
	JP,
	EN,
	TW,
	CN,

	/// <summary>
	/// Other names for Japanese used by the locale tables (same value as JP); UNKNOWN = no language chosen yet.
	/// </summary>
	JA = JP,
	e_Japanese = JP,
	UNKNOWN = -1,
}

/// <summary>
/// ボタンタッチ時の挙動判定用変数
/// </summary>
[Flags]
public enum eTouch {
	/// <summary>
	/// Flags enum: each value is its own power of two, so states combine with |. For example, Began
	/// | Touch = 65. Test a state with HasFlag or a bitwise &amp;.
	/// </summary>
	None		= 0,
	Began		= 1,
	Touch_Move	= 2,
	Touch_Stop	= 4,
	Ended		= 8,
	Click		= 16,
	Cancel		= 32,
	Touch		= 64,
	Release		= 128,
}

/// <summary>
/// 識別名
/// </summary>
public enum eCharacterKind {
	/// <summary>
	/// Main = 0, and the others follow in order.
	/// </summary>
	Main = 0,
	Sub,
	Non,
	Object,

	MainPlayer = Main,
}

/// <summary>
/// キャラクターアニメーション
/// </summary>
public enum ePlayerAnimationKind {
	Idle = 0,
	Walk,
	Run,
}

namespace CreativeSpore.RpgMapEditor {
	/// <summary>
	/// Tile種
	/// </summary>
	public enum eTileType {
		ANIMATED,
		GROUND,
		BUILDINGS,
		WALLS,
		NORMAL,
		OBJECTS
	};


	[System.ObsoleteAttribute("This has been deprecated after adding multiple layer support!")]
	public enum eTileLayer {
		GROUND = 0,
		GROUND_OVERLAY,
		OVERLAY
	};

	/// <summary>
	/// Tileレイヤー種
	/// </summary>
	public enum eLayerType {
		Ground,
		Overlay,
		Objects,
		FogOfWar,
	}

	/// <summary>
	/// Tileの形状ごとに個別でラインを引く際に使用
	/// </summary>
	public enum eTilePartType
	{
		INT_CORNER,
		EXT_CORNER,
		INTERIOR,
		H_SIDE,
		V_SIDE
	};

	/// <summary>
	/// タイル画像の描画パターン
	/// </summary>
	public enum eDirectionalAnimType {
		Single		= 0,
		Two				,
		Four			,
		Eight			,
	}

	/// <summary>
	/// タイル画像描画時のアニメーション方向
	/// </summary>
	public enum eAnimDir
	{
		Down = 0,
		Down_Right,
		Right,
		Up_Right,
		Up,
		Up_Left,
		Left,
		Down_Left
	}
}
