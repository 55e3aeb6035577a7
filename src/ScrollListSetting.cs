using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// スクロールリストの設定データ
/// </summary>
public class ScrollListSetting : ScriptableObject
{
	/// <summary>
	/// Direction picks both the ScrollRect axis and which cell-size component counts as a row's
	/// length.
	/// </summary>
	[SerializeField]
	public ScrollListController.eScrollDirection ScrollDirection;

	/// <summary>+
	/// 表示方向
	/// </summary>
	[SerializeField]
	public TextAnchor LayoutChildAlignment;

	[SerializeField]
	public ScrollListController.eListType ListType = ScrollListController.eListType.LimitScroll;

	/// <summary>
	/// Number of row objects in the pool, and the item count at which a list stops fitting without
	/// recycling.
	/// </summary>
	[SerializeField]
	public int NodeLength = 10;

	/// <summary>+
	/// 列数
	/// </summary>
	[SerializeField]
	public int RowCount = 1;

	/// <summary>
	/// スクロール速度
	/// </summary>
	[SerializeField]
	public float ScrollSpeed = 0.0001f;

	/// <summary>
	/// 上部制限スクロール時に補正される割合
	/// </summary>
	[SerializeField]
	public float LimitScrollUpRate = 0.5f;
	
	/// <summary>
	/// 下部制限スクロール時に補正される割合
	/// </summary>
	[SerializeField]
	public float LimitScrollDownRate = 0.5f;

	/// <summary>
	/// ノードがスクロールで上下に移動する時に隠すライン数 値を大きくしたほうが高速でスクロールする
	/// </summary>
	[SerializeField]
	public int NodeHideCount = 2;

	/// <summary>
	/// パディング
	/// </summary>
	[SerializeField]
	public RectOffset LayoutPadding = new RectOffset();

	/// <summary>
	/// 横サイズ
	/// </summary>
	[SerializeField]
	public Vector2 LayoutCellSize;

	/// <summary>
	/// 間隔
	/// </summary>
	[SerializeField]
	public Vector2 LayoutSpacing;
}
