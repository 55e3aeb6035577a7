/*
 * Serializable set of switches, one per NPC property, telling MapDataNPCTemplate.CopyTemplateData
 * which fields of a template to copy onto an NPC. Every switch defaults to false, so a new entry
 * copies nothing until fields are switched on. Entries are read by the same index as
 * MapDataNPCTemplate.Datas.
 */
using UnityEngine;
using CreativeSpore.RpgMapEditor;

[System.Serializable]
public class MapDataNpcUseData
{

	//###############################################################################
	//	メンバ変数
	//###############################################################################

	[SerializeField]	public	bool						Use_ViewKind			= false;				//!< 表示アニメーション種別
	[SerializeField]	public	bool						Use_Position			= false;				//!< 位置
	[SerializeField]	public	bool						Use_Scale				= false;				//!< 拡縮
	[SerializeField]	public	bool						Use_IdlePlaying			= false;				//!< アイドル再生
	[SerializeField]	public	bool						Use_CollisionPlayer		= false;				//!< プレイヤー衝突判定
	[SerializeField]	public	bool						Use_CollisionMap		= false;				//!< マップ衝突判定
	[SerializeField]	public	bool						Use_CollisionRect		= false;				//!< 衝突判定領域
	[SerializeField]	public	bool						Use_LayerFixedZ			= false;				//!< Z値固定
	[SerializeField]	public	bool						Use_LayerKind			= false;				//!< レイヤー種別
	[SerializeField]	public	bool						Use_LayerPriorityLevel	= false;				//!< レイヤー優先度レベル
	[SerializeField]	public	bool						Use_IsAutoMoving		= false;				//!< 自動移動
	[SerializeField]	public	bool						Use_AutoMoveKind		= false;				//!< 移動方法種別
	[SerializeField]	public	bool						Use_AutoMovingSpeed		= false;				//!< 移動速度
	/// <summary>
	/// Copies both AutoMovingIntervalMin and AutoMovingIntervalMax together, not only the minimum.
	/// </summary>
	[SerializeField]	public	bool						Use_AutoMovingInterval	= false;				//!< 移動間隔最小秒数
	/// <summary>
	/// When set and the template's array is null, the NPC's array is cleared too; the other array
	/// switches behave the same way.
	/// </summary>
	[SerializeField]	public	bool						Use_CanAutoMoveRects	= false;				//!< 移動可能範囲
	/// <summary>
	/// Likewise copies both the minimum and the maximum distance.
	/// </summary>
	[SerializeField]	public	bool						Use_AutoMovingDistance	= false;				//!< 移動可能範囲指定時の、移動距離最小値
	[SerializeField]	public	bool						Use_AutoMovingDirection	= false;				//!< 移動方向種別
	[SerializeField]	public	bool						Use_AutoMovingLines		= false;				//!< 移動折れ線
	[SerializeField]	public	bool						Use_AnimCtrlNames		= false;				//!< アニメーションコントローラ名
	[SerializeField]	public	bool						Use_AnimIndexs			= false;				//!< アニメーションコントローラのインデックス付け用
	[SerializeField]	public	bool						Use_AnimSpeeds			= false;				//!< アニメーションの速度
	[SerializeField]	public	bool						Use_AnimDirection		= false;				//!< アニメーション方向
	[SerializeField]	public	bool						Use_AnimPlayMode		= false;				//!< アニメーション再生方法
	[SerializeField]	public	bool						Use_AnimDirectionFixed	= false;				//!< アニメーション方向固定
	[SerializeField]	public	bool						Use_IsAnimPlaying		= false;				//!< アニメーション再生フラグ
	[SerializeField]	public	bool						Use_EffFileName			= false;				//!< エフェクトファイル名
	[SerializeField]	public	bool						Use_EffActionIndex		= false;				//!< エフェクトアクションインデックス
	[SerializeField]	public	bool						Use_EffTimeScale		= false;				//!< エフェクト速度

}
