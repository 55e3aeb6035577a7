/*
 * Gives every listed transform a Z depth each frame from its layer kind, its vertical place on the
 * AutoTileMap and its priority level. PositionList and LayerList are parallel lists, kept in step
 * by EntryList and RemoveList, so index i in one matches index i in the other. NowMaxPriorityLevel
 * tracks the largest priority among entries. Objects further down the map and with higher priority
 * get smaller Z.
 */
using System.Collections.Generic;
using UnityEngine;
using CreativeSpore.RpgMapEditor;

/// <summary>
/// レイヤー種類
/// </summary>
public enum eObjectLayerKind
{
	OverlayTopOverMap = 0,	//!< オーバーレイ(オーバーマップに重ねる)
	OverlayTopUnderMap,		//!< オーバーレイ(アンダーマップに重ねる)
	OverlayOverMap,			//!< オーバーレイ(オーバーマップ)
	OverlayUnderMap,		//!< オーバーレイ(アンダーマップ)
	GroundOverlayOverMap,	//!< グランドオーバーレイ(キャラクターの前に表示,オーバーマップ)
	GroundOverlayUnderMap,	//!< グランドオーバーレイ(キャラクターの前に表示,アンダーマップ)
	GroundOverMap,			//!< グランド(キャラクターより後ろに表示,オーバーマップ)
	GroundUnderMap,			//!< グランド(キャラクターより後ろに表示,アンダーマップ)
	Default,				//!< オブジェクト共通レイヤー

	Num						//!< レイヤー数
}

/// <summary>
/// オブジェクトのレイヤー情報
/// </summary>
[System.Serializable]
public struct eObjectLayerData
{
	//! レイヤー種類
	[SerializeField]
	public eObjectLayerKind SelfKind;
	//! レイヤー優先レベル(デフォルトレイヤー = 1)
	[SerializeField]
	public int PriorityLevel;

	public eObjectLayerData(eObjectLayerKind _e, int _priority)
	{
		SelfKind = _e;
		PriorityLevel = _priority;
	}
};
public class ObjectLayerManager : SingletonMonoBehaviour<ObjectLayerManager>
{
	// Z設定
	private const float Z_OVERRAY_TOP = -1.1f;		// オーバーレイ(オーバーマップに重ねる)
	private const float Z_OVERRAY = -1.0f;			// オーバーレイ(オーバーマップ, アンダーマップ)
	private const float Z_GROUND_OVERRAY = 0.5f;	// グランドオーバーレイ(キャラクターの前に表示, オーバーマップ, アンダーマップ)
	private const float Z_GROUND = 1.0f;			// グランド(キャラクターより後ろに表示,オーバーマップ,アンダーマップ)
	private const float Z_DEFAULT = 0.3f;			// オブジェクト
	private const float Z_RANGE_DEFAULT = 1.1f;		//!< Zの範囲	Default
	/// <summary>
	/// Depth span for every kind except Default; Default spans 1.1 instead.
	/// </summary>
	private const float Z_RANGE_FIXED = 0.1f;		//!< Zの範囲	OverTop.Under, OverTop.Over, Overlay.Over, Overlay.Under
	private const float PRIORITY_ADD_Z = 0.00001f;	//!< 優先値を増加させた時のZ値

	//-----------------------------------------------------

	List<Transform> PositionList = new List<Transform>();
	/// <summary>
	/// Same index as PositionList.
	/// </summary>
	List<eObjectLayerData> LayerList = new List<eObjectLayerData>();
	int NowMaxPriorityLevel = 0;

	//-----------------------------------------------------

	#region unity_methods

	void Awake()
	{
		CheckInstance();
	}

	#endregion

	#region public_methods

	//! 参照リストに登録
	public void EntryList(Transform _transform, eObjectLayerData _data)
	{
		// Duplicates are ignored and the first layer data is kept.
		if(PositionList.Contains(_transform))
		{
			return;
		}

		PositionList.Add(_transform);
		LayerList.Add(_data);

		// 優先レベルが現在最大値以上ならば登録
		if (NowMaxPriorityLevel < _data.PriorityLevel)
		{
			NowMaxPriorityLevel = _data.PriorityLevel;
		}
	}
	//! 参照リストから除外
	public void RemoveList(Transform _transform)
	{
		// The transform must be listed, since its index is used directly below.
		int idx = PositionList.IndexOf(_transform);
		// 削除前に, 最大優先レベル取得
		bool flag_cal_priority = false;
		// The maximum is rebuilt only when the removed entry held it; the rebuild starts at 0, so
		// negative priorities count as 0.
		if (NowMaxPriorityLevel <= LayerList[idx].PriorityLevel)
		{
			flag_cal_priority = true;
		}
		// 参照リストから削除
		PositionList.RemoveAt(idx);
		LayerList.RemoveAt(idx);
		// 削除した参照リストに最大優先レベルを持つものが存在するため, 再計算を行う
		if (flag_cal_priority)
		{
			NowMaxPriorityLevel = 0;
			int num = LayerList.Count;
			for (int i = 0; i < num; ++i)
			{
				if (NowMaxPriorityLevel < LayerList[i].PriorityLevel)
				{
					NowMaxPriorityLevel = LayerList[i].PriorityLevel;
				}
			}
		}
	}
	//! 参照リストのクリア
	public void ClearList()
	{
		PositionList.Clear();
		LayerList.Clear();
		NowMaxPriorityLevel = 0;
	}
	#endregion

	#region 処理

	private void Update()
	{
		int num = LayerList.Count;
		if (0 >= num) { return; }

		var inst_map = AutoTileMap.Instance;
		if (null == inst_map) { return; }

		int height = inst_map.MapTileHeight;
		if (height <= 0) { return; }
		float per;			// 画面の位置割合(0.0f〜1.0f
		float range_z = 1.1f;
		float map_base_z = 0f;
		float map_height = height * inst_map.CellSize.y;	// ロウ数 * マップのロウサイズ
		float map_basepos_y = inst_map.gameObject.transform.position.y;

		// Zのソート
		var eKind = eObjectLayerKind.Default;
		var pos = Vector3.zero;
		for (int i = 0; i < num; ++i)
		{
			var layer = LayerList[i];
			eKind = layer.SelfKind;
			// OverlayTopOverMap entries are skipped, so their Z is never changed here.
			if (eKind == eObjectLayerKind.OverlayTopOverMap) { continue; }
			// Destroyed transforms are skipped but stay listed until removed.
			if (null == PositionList[i]) { continue; }
			pos = PositionList[i].position;

			// 画面の位置割合(Y座標とマップの差を正規化)
			per = Mathf.Abs(map_basepos_y - pos.y) / map_height;
			// 固定範囲
			range_z = Z_RANGE_FIXED;

			// レイヤー別設定
			switch (LayerList[i].SelfKind)
			{
				case eObjectLayerKind.OverlayTopOverMap: map_base_z = Z_OVERRAY_TOP; break;
				case eObjectLayerKind.OverlayTopUnderMap: map_base_z = Z_OVERRAY; break;
				case eObjectLayerKind.OverlayOverMap: map_base_z = Z_OVERRAY; break;
				case eObjectLayerKind.OverlayUnderMap: map_base_z = Z_OVERRAY + 0.1f; break;
				case eObjectLayerKind.GroundOverlayOverMap: map_base_z = Z_GROUND_OVERRAY; break;
				case eObjectLayerKind.GroundOverlayUnderMap: map_base_z = Z_GROUND_OVERRAY + 0.1f; break;
				case eObjectLayerKind.GroundOverMap: map_base_z = Z_GROUND + 0.0f; break;
				case eObjectLayerKind.GroundUnderMap: map_base_z = Z_GROUND + 0.1f; break;
				// オブジェクト
				case eObjectLayerKind.Default:
					map_base_z = Z_DEFAULT;
					range_z = Z_RANGE_DEFAULT;
					break;
			}

			// 座標のZ設定
			pos.z = map_base_z - range_z * per - (LayerList[i].PriorityLevel * PRIORITY_ADD_Z);
			PositionList[i].position = pos;
		}
	}

	#endregion
}
