/*
 * Serializable description of one NPC placed on a map: how it is drawn (one or two animation
 * controllers, or an effect), where and at what scale, and how it collides, layers and moves on
 * its own, with an event it can carry. The three Anim arrays run in parallel, one entry per
 * controller. MapDataNPCTemplate.CopyTemplateData can overwrite chosen fields from a template, and
 * CreateEventNpcData builds a ready instance for event use.
 */
using UnityEngine;
using CreativeSpore.RpgMapEditor;

[System.Serializable]
public class MapDataNPC
{
	public enum eNpcViewkind
	{
		SingleAnim,			//!< 単体アニメーション
		MultiAnim,			//!< 複数アニメーション
		Effect,				//!< エフェクト
	};

	public enum eMoveDirectionKind
	{
		Four,
		Eight,
	}

	public enum eAutoMoveKind
	{
		Random,
		Fixed,
	}

	/// <summary>
	/// Number of controller slots that CreateEventNpcData gives a MultiAnim NPC.
	/// </summary>
	private const int		MULTI_ANIM_COUNT = 2;
	//###############################################################################
	//	メンバ変数
	//###############################################################################
	[SerializeField]
	public	int						SelfID							= -1;				//!< NPCインデックス
	[SerializeField]
	public	Vector3					Position						= new Vector3(0, 0, 0.5f);			//!< 位置(zはレイヤー管理で使用)
	[SerializeField]
	public	Vector2					Scale							= new Vector2(1.0f, 1.0f);	//!< 拡縮
	[SerializeField]
	public	bool					IdlePlaying						= true;				//!< アイドル再生
	[SerializeField]
	public	bool					IsCollisionPlayer				= true;				//!< プレイヤー衝突判定
	[SerializeField]
	public	bool					IsCollisionMap					= true;				//!< マップ衝突判定
	[SerializeField]
	public	Rect					CollisionRect					= new Rect(0.0f, 0.0f, 0.24f, 0.24f);		//!< 衝突判定領域
	[SerializeField]
	public	eObjectLayerKind		LayerKind						= eObjectLayerKind.Default;		//!< レイヤー種別
	[SerializeField]
	public	bool					LayerFixedZ						= false;				//!< Z値固定
	[SerializeField]
	public	int						LayerPriorityLevel				= 0;				//!< レイヤー優先度レベル
	[SerializeField]
	public	bool					IsAutoMoving					= false;				//!< 自動移動
	[SerializeField]
	public	float					AutoMovingSpeed					= 1.0f;				//!< 移動速度
	[SerializeField]
	public	float					AutoMovingIntervalMin			= 0.0f;				//!< 移動間隔最小秒数
	[SerializeField]
	public	float					AutoMovingIntervalMax			= 0.0f;				//!< 移動間隔最大秒数
	/// <summary>
	/// Null means no range is set; a template copy may replace it, or clear it if the template's
	/// array is null.
	/// </summary>
	[SerializeField]
	public	Rect[]					CanAutoMoveRects				= null;				//!< 移動可能範囲
	[SerializeField]
	public	float					AutoMovingDistanceMin			= 0.24f;			//!< 移動可能範囲指定時の、移動距離最小値
	[SerializeField]
	public	float					AutoMovingDistanceMax			= 0.24f;			//!< 移動可能範囲指定時の、移動距離最大値
	[SerializeField]
	public	eMoveDirectionKind		AutoMovingDirection				= eMoveDirectionKind.Four;		//!< 移動方向種別
	[SerializeField]
	public	eAutoMoveKind			AutoMoveKind					= eAutoMoveKind.Random;		//!< 移動方法種別
	[SerializeField]
	public	Vector2[]				AutoMovingLines					= null;				//!< 移動折れ線
	/// <summary>
	/// CopyTemplateData looks templates up by SelfID, not array position, so an id meant for it
	/// must be a template's SelfID.
	/// </summary>
	[SerializeField]
	public	int						UseTemplateID					= -1;				//!< 使用するテンプレートのID
	[SerializeField]
	public	bool					UseTemplateData					= false;			//!< テンプレートを使用する
	[SerializeField]
	public	eNpcViewkind			ViewKind						= eNpcViewkind.SingleAnim;	//!< 表示アニメーション種別
	[SerializeField]
	public	bool					m_useEventData					= false;			//!< イベントを利用する

	/// <summary>
	/// Entry i of AnimCtrlNames, AnimIndexs and AnimSpeeds together describes one controller, as
	/// CreateEventNpcData fills them.
	/// </summary>
	[SerializeField]
	public	string[]				AnimCtrlNames					= null;				//!< アニメーションコントローラ名
	[SerializeField]
	public	int[]					AnimIndexs						= null;				//!< アニメーションコントローラのインデックス付け用
	[SerializeField]
	public	float[]					AnimSpeeds						= null;				//!< アニメーションの速度
	[SerializeField]
	public	eAnimDir				AnimDirection;										//!< アニメーション方向
	[SerializeField]
	public	DirectionalAnimationInterface.ePlayMode	AnimPlayMode;						//!< アニメーション再生方法
	[SerializeField]
	public	bool					AnimDirectionFixed				= false;			//!< アニメーション方向固定
	[SerializeField]
	public	bool					IsAnimPlaying					= true;				//!< アニメーション再生フラグ

	//##########################################################
	//	エフェクト系
	//##########################################################
	[SerializeField]
	public	string					EffFileName						= string.Empty;		//!< エフェクトファイル名
	[SerializeField]
	public	float					EffTimeScale					= 1.0f;				//!< エフェクト速度
	[SerializeField]
	public	int						EffActionIndex					= 0;				//!< エフェクトアクションインデックス
	
	//##########################################################
	//	補助データ
	//##########################################################
	// 仮表示用エフェクトスケール
	public const float							EFF_BASE_SCALE						= 0.01f;

	// イベントデータ
	[SerializeField]
	public	MapDataEvent			m_eventData	= new MapDataEvent();


	//###############################################################################
	//	関数
	//###############################################################################

	//--------------------------------------------------------------
	//	イベント用NPC作成
	//--------------------------------------------------------------
	public static MapDataNPC	CreateEventNpcData(int _id, eNpcViewkind _view_kind, string _name_0, int _index_0, float _speed_0 , string _name_1, int _index_1, float _speed_1)
	{
		// Event NPCs get no player or map collision and default layer settings, and every other
		// field keeps its declared default.
		MapDataNPC	l_obj		= new MapDataNPC();
		l_obj.SelfID			= _id;
		l_obj.ViewKind			= _view_kind;
		l_obj.IdlePlaying		= true;
		l_obj.IsCollisionPlayer	= false;
		l_obj.IsCollisionMap	= false;
		l_obj.LayerKind			= eObjectLayerKind.Default;
		l_obj.LayerPriorityLevel= 0;

		// SingleAnim sizes the arrays to 1 and ignores the _1 arguments; MultiAnim sizes them to 2
		// and fills both slots; Effect leaves all three arrays null and uses none of the animation
		// arguments.
		switch(_view_kind)
		{
		case eNpcViewkind.SingleAnim:
			int l_single_anim_count = 1;
			l_obj.AnimCtrlNames	= new string[l_single_anim_count];
			l_obj.AnimIndexs	= new int[l_single_anim_count];
			l_obj.AnimSpeeds	= new float[l_single_anim_count];

			l_obj.AnimCtrlNames[0]	= _name_0;
			l_obj.AnimIndexs[0]		= _index_0;
			l_obj.AnimSpeeds[0]		= _speed_0;
			break;
		
		case eNpcViewkind.MultiAnim:
			l_obj.AnimCtrlNames	= new string[MULTI_ANIM_COUNT];
			l_obj.AnimIndexs	= new int[MULTI_ANIM_COUNT];
			l_obj.AnimSpeeds	= new float[MULTI_ANIM_COUNT];

			l_obj.AnimCtrlNames[0]	= _name_0;
			l_obj.AnimIndexs[0]		= _index_0;
			l_obj.AnimSpeeds[0]		= _speed_0;

			l_obj.AnimCtrlNames[1]	= _name_1;
			l_obj.AnimIndexs[1]		= _index_1;
			l_obj.AnimSpeeds[1]		= _speed_1;
			break;

		case eNpcViewkind.Effect:

			break;
		}

		return l_obj;
	}
}
