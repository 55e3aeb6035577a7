/*
 * Serializable settings for one map event: flags that disable it, how it controls the player and
 * shows an icon, how its collision is triggered and tested, flags to change when it ends, and its
 * placement data. Fields are grouped into numbered sections, plus a block marked for STG use. Both
 * MapDataObject.EventDatas and each MapDataNPC's m_eventData hold this type.
 */
using UnityEngine;
using UnityEngine.UI;
using CreativeSpore.RpgMapEditor;

[System.Serializable]
public class MapDataEvent
{
	public enum eEventIconKind
	{
		None,
		Talk,			// 会話
		Question,		// ？
		Exclamation		// ！
	}

	public enum eCollTriggerKind
	{
		Player,
		PlayerFront,	// プレイヤーの前に来たら(仮)
		Npc,
	}

	public enum eCollCheckKind
	{
		Collision,
		Contain,
		CollisionReverse,
		ContainReverse,
	}

	//###############################################################################
	//	メンバ変数
	//###############################################################################

	//--------------------------------------------------------------
	//	①フラグ
	//--------------------------------------------------------------
	[SerializeField]
	public	bool						m_useDisableFlags		= false;			//!< 無効にするフラグ登録のフラグ
	/// <summary>
	/// Paired with m_useDisableFlags above, as m_flagData is paired with m_useFlag below: each bool
	/// states whether its FlagCheck applies.
	/// </summary>
	[SerializeField]
	public	FlagCheck					m_disableFlags;								//!< 無効にするフラグ

	//--------------------------------------------------------------
	//	②キャラクター制御
	//--------------------------------------------------------------
	[SerializeField]
	public	bool						m_playerStop			= false;			//!< プレイヤー停止
	[SerializeField]
	public	eEventIconKind				m_iconKind				= eEventIconKind.None;	//!< アイコン

	//--------------------------------------------------------------
	//	③判定
	//--------------------------------------------------------------
	[SerializeField]
	public	bool						m_useColl				= false;			//!< 当たり判定を使う
	[SerializeField]
	public	eCollTriggerKind			m_collTrigger			= eCollTriggerKind.Player;	//!< 衝突判定トリガー
	[SerializeField]
	public	eCollCheckKind				m_collCheck				= eCollCheckKind.Collision;//!< 衝突判定チェック方法

    //--------------------------------------------------------------
    //	④イベント終了時変化
    //--------------------------------------------------------------
    [SerializeField]
	public	bool						m_useFlag				= false;			//!< フラグを使用する
	[SerializeField]
	public	FlagCheck					m_flagData;									//!< イベント終了時変化

	//--------------------------------------------------------------
	//	STG専用
	//--------------------------------------------------------------
	[SerializeField]
	public	int							m_selfID				= -1;				//!< ID
	[SerializeField]
	public	string						m_dataName				= string.Empty;		//!< 表示名
	[SerializeField]
	public	string						m_fileName				= string.Empty;		//!< ファイル名（スクリプトのファイル名になる）
	[SerializeField]
	public	Vector2						m_position				= Vector2.zero;		//!< 位置
	[SerializeField]
	public	Vector2						m_iconPosCor			= Vector2.zero;		//!< アイコン表示座標補正
	/// <summary>
	/// The default 0.24 by 0.24 box matches the default of MapDataNPC.CollisionRect.
	/// </summary>
	[SerializeField]
	public	Rect						m_collRect				= new Rect(0.0f, 0.0f, 0.24f, 0.24f);	//!< 衝突判定領域
	[SerializeField]
	public	bool						m_useSelfCollRect		= true;				//!< 衝突判定領域を使用する
	/// <summary>
	/// Holds a character ID; the default -1 names no character.
	/// </summary>
	[SerializeField]
	public	int							m_collTriggerID			= -1;				//!< 衝突判定を行うキャラクターのID
}
