/*
 * Serializable description of one effect placed in a map: which effect file and action to play,
 * where, at what scale and layer, and when it starts or repeats. MapDataObject holds these in its
 * EffectDatas array. CreateIndex is runtime state kept beside the saved settings.
 */
using UnityEngine;

[System.Serializable]
public class MapDataEffect
{

	[System.Serializable]
	public enum eEffectCreateKind
	{
		Player,
		Map
	}
	//###############################################################################
	//	メンバ変数
	//###############################################################################
	[SerializeField]
	public	eEffectCreateKind	CreateKind					= eEffectCreateKind.Map;			//!< 生成種別
	[SerializeField]
	public	string				FileName					= string.Empty;			//!< エフェクトファイル名
	[SerializeField]
	public	int					ActionIndex					= 0;					//!< アクションインデックス
	[SerializeField]
	public	bool				RandomActionPlay			= false;				//!< ランダムにアクション変更再生
	[SerializeField]
	public	Vector2				Position					= Vector2.zero;			//!< 位置
	[SerializeField]
	public	bool				CameraTraking				= false;				//!< カメラトラッキング
	/// <summary>
	/// Defaults to zero, unlike MapDataNPC.Scale, which starts at one on both axes.
	/// </summary>
	[SerializeField]
	public	Vector2				Scale						= Vector2.zero;			//!< 拡縮
	[SerializeField]
	public	eObjectLayerKind	LayerType					= eObjectLayerKind.Default;		//!< レイヤータイプ
	[SerializeField]
	public	bool				LoopPlay					= false;				//!< ループ再生
	[SerializeField]
	public	bool				PlayEnd_NewPlay				= false;				//!< 再生終了後、新規作成
	[SerializeField]
	public	bool				MapLoadPlayStart			= false;				//!< マップ読込と同時に開始
	[SerializeField]
	public	bool				RandomPlayStart				= false;				//!< ランダムな時間を見て再生開始
	[SerializeField]
	public	float				RandomPlayTimeMin			= 0.0f;					//!< ランダムな時間を見て再生開始の時間最小
	[SerializeField]
	public	float				RandomPlayTimeMax			= 0.0f;					//!< ランダムな時間を見て再生開始の時間最大
	[SerializeField]
	public	bool				EntryLayerList				= false;				//!< レイヤー管理リスト登録
	[SerializeField]
	public	float				LayerFixZ					= 0.0f;					//!< レイヤー管理リストから登録解除した時点のZ値
	[SerializeField]
	public	int					LayerLevel					= 0;					//!< レイヤー管理リストから登録解除した時点の優先度
	
	//###############################################################################
	//	生成時メンバ変数
	//###############################################################################
	private	int					_create_index				= -1;		//!< 生成インデックス


	/// <summary>
	/// Backed by a private field without SerializeField, so Unity does not save it; it is -1 on
	/// each new instance until code sets it at runtime.
	/// </summary>
	public	int					CreateIndex
	{
		get{ return _create_index; }
		set{ _create_index = value; }
	}
}
