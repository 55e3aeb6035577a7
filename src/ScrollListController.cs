/*
 * Drives a recycling list inside a ScrollRect: CreateList clones a template row CreateLength times
 * under this RectTransform, lets a GridLayoutGroup place the clones, and one frame later disables
 * the group so positions can be moved by hand. Each Update compares the scroll position with
 * PrevPosition and, once the content has moved far enough, rotates a whole line of RowCount nodes
 * from one end of NodeList to the other, shifts them across the span of all nodes, and raises
 * OnUpdateItem with the item index they now show. Subclasses set the node count in
 * SetNodeCreateLength and fill nodes in SetNodeUnique. Awake must run before CreateList, and
 * RemoveList must run before a rebuild.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// ListScroll用コントローラー
/// </summary>
public class ScrollListController : UIBehaviour
{
	#region Structure
	/// <summary>
	/// 描画方向
	/// </summary>
	public enum eScrollDirection
	{
		Vertical,   // 縦スクロール
		Horizontal  // 横スクロール
	}
	/// <summary>
	/// LimitScroll keeps every item in its own node and never recycles; InfiniteScroll recycles
	/// nodes with unrestricted movement; LimitScroll_NodeLimit recycles too but sizes the content
	/// for NodeLimitLength items and hides nodes whose item index falls outside that range.
	/// </summary>
	public enum eListType
	{
		InfiniteScroll,     // 無限スクロール
		LimitScroll,        // リミットビタビタスクロール
		LimitScroll_NodeLimit,  // リミットスクロールノード数制限付
	}

	/// <summary>
	/// 位置変更イベント用データ構造体
	/// </summary>
	[System.Serializable] public class OnItemPositionChange : UnityEvent<int, GameObject> {}

	/// <summary>
	/// 対象ノードデータ
	/// </summary>
	public class NodeCtrl
	{
		/*
		 * メンバー変数
		 */
		public RectTransform rect;//!< ノード
		public int id = -1;//!< ID
			
		/*
		 * 公開メソッド
		 */
		/**
		 * コンストラクタ
		 */
		public NodeCtrl(RectTransform _rect, int _id)
		{
			rect = _rect;
			id = _id;
		}
	}
	#endregion
	//================================================================
	#region PrivateVariable
	[SerializeField] protected ScrollListSetting SelfData;
	/// <summary>
	/// Template row; it stays a hidden child of this object and is cloned for each node.
	/// </summary>
	[SerializeField] RectTransform Node;	// 生成ノード
	RectTransform SelfRect;
	RectTransform ParentRect;
	ScrollRect SelfScrollRect;
	/// <summary>
	/// Item index shown by the first node in NodeList; it rises by one per node moved to the end
	/// and falls by one per node moved to the front.
	/// </summary>
	int CurrentItemNo;
	/// <summary>
	/// Scroll position at which the current node arrangement was last aligned; each recycled line
	/// moves it by one NodeScale.
	/// </summary>
	float PrevPosition;
	int NowSelectID = -1;
	/// <summary>
	/// Content position taken at the first CreateList and restored on later builds and by
	/// RemoveList.
	/// </summary>
	Vector2 InitAnchoredPosition = Vector2.zero;
	/// <summary>
	/// Total item count in NodeLimit mode, set by a subclass; it bounds the item indexes that may
	/// be shown.
	/// </summary>
	protected int NodeLimitLength;
	/// <summary>
	/// CreateLength last checked by UpdateListData; -1 makes the next check re-evaluate the list
	/// type.
	/// </summary>
	int PrevNodeLength = -1;
	/// <summary>
	/// Number of node clones; starts as SelfData.NodeLength and may be changed in
	/// SetNodeCreateLength.
	/// </summary>
	protected int CreateLength;
	/// <summary>
	/// -1 marks the lazily computed pitches below as not yet computed.
	/// </summary>
	float nodeScale = -1.0f;
	float nodeScaleReverse = -1.0f;
	bool IsStart;
	/// <summary>
	/// True until the first CreateList has captured InitAnchoredPosition.
	/// </summary>
	bool IsInitCreateList;
	bool IsCreateList;
	/// <summary>
	/// Set one frame after CreateList when the grid is disabled; Update waits for it so it only
	/// moves nodes that already have their grid positions.
	/// </summary>
	bool IsGridDisable;
	/// <summary>
	/// ListType as configured at Initialize; UpdateListData reads this rather than
	/// SelfData.ListType, which it may switch between InfiniteScroll and LimitScroll at run time.
	/// </summary>
	eListType UserSettingListType = eListType.LimitScroll;
	OnItemPositionChange onUpdateItem = new OnItemPositionChange();
	#endregion
	//================================================================
	#region Properties
	public LinkedList<RectTransform> NodeList{ get; set; }
	// 移動アイテム数
	public OnItemPositionChange OnUpdateItem{ get { return onUpdateItem; } set { onUpdateItem = value; } }
	/// <summary>
	/// スクロール位置
	/// </summary>
	/// <value></value>
	public float AnchoredPosition
	{ 
		// Vertical content y grows as the list is scrolled forward, so it is negated; in both
		// directions this value falls as the list advances, which the recycling loops in Update
		// rely on.
		get { return (eScrollDirection.Vertical == SelfData.ScrollDirection)? (-SelfRect.anchoredPosition.y):(SelfRect.anchoredPosition.x); }
		set
		{
			if(eScrollDirection.Vertical == SelfData.ScrollDirection)
			{
				SelfRect.anchoredPosition = new Vector2(SelfRect.anchoredPosition.x, value);
			}
			else
			{
				SelfRect.anchoredPosition = new Vector2(value, SelfRect.anchoredPosition.y);
			}
			
		}
	}
	public float AnchoredPositionReverse
	{ 
		get { return (eScrollDirection.Horizontal == SelfData.ScrollDirection)? (-SelfRect.anchoredPosition.y):(SelfRect.anchoredPosition.x); }
	}
	/// <summary>
	/// ノードを描画開始する位置
	/// </summary>
	/// <value></value>
	public float GetPadding
	{
		get { return (eScrollDirection.Vertical == SelfData.ScrollDirection)? SelfData.LayoutPadding.top:SelfData.LayoutPadding.left; }
	}
	/// <summary>
	/// ノードの幅
	/// </summary>
	/// <value></value>
	public float NodeScale
	{
		get
		{
			// Row pitch along the scroll axis, cell size plus spacing, computed once and cached
			// until CreateList resets it to -1; e.g. cell height 100 and spacing 10 give 110.
			// While Node is unassigned it stays -1.
			if(null != Node && -1.0f == nodeScale)
			{
				nodeScale = (eScrollDirection.Vertical == SelfData.ScrollDirection)? (SelfData.LayoutCellSize.y+SelfData.LayoutSpacing.y):(SelfData.LayoutCellSize.x+SelfData.LayoutSpacing.x);
			}
			return nodeScale;
		}
		set { nodeScale = value; }
	}

	public float NodeScaleReverse
	{
		get
		{
			if(null != Node && -1.0f == nodeScaleReverse)
			{
				// Pitch across the scroll axis, the distance between neighbouring nodes within one
				// line.
				nodeScaleReverse = (eScrollDirection.Horizontal == SelfData.ScrollDirection)? (SelfData.LayoutCellSize.y+SelfData.LayoutSpacing.y):(SelfData.LayoutCellSize.x+SelfData.LayoutSpacing.x);
			}
			return nodeScaleReverse;
		}
		set { nodeScaleReverse = value; }
	}
	#endregion
	//================================================================
	#region PublicMethod
	protected override void Awake()
	{
		base.Awake();
		// Runs at Awake so the references and counters exist before any caller reaches CreateList.
		Initialize();
	}

	/// <summary>
	/// Hook called by CreateList before any node is made; an override can set CreateLength,
	/// NodeLimitLength and SelfData.ListType. The base leaves CreateLength at SelfData.NodeLength.
	/// </summary>
	protected virtual void SetNodeCreateLength(int _id)
	{
		
	}

	/// <summary>
	/// 初期化
	/// </summary>
	protected void Initialize(bool _isInit = true)
	{
		// 各パラメータの設定
		NodeList = new LinkedList<RectTransform>();
		// This object and its parent must be RectTransforms; the parent's ScrollRect is the one
		// this controller configures.
		SelfRect = (RectTransform)gameObject.transform;
		ParentRect = (RectTransform)gameObject.transform.parent;
		SelfScrollRect = ParentRect.gameObject.GetComponent<ScrollRect>();
		CurrentItemNo = 0;
		NowSelectID = -1;
		InitAnchoredPosition = Vector2.zero;
		PrevPosition = 0;
		CreateLength = SelfData.NodeLength;
		PrevNodeLength = -1;
		IsStart = false;
		IsInitCreateList = true;
		IsCreateList = false;
		IsGridDisable = false;

		UserSettingListType = SelfData.ListType;
	}

	// 処理始動
	protected override void Start()
	{
		base.Start();
		IsStart = true;
	}

	/// <summary>
	/// リスト表示
	/// </summary>
	public void CreateList(int _id = -1)
	{
		// A second call before RemoveList does nothing, so nodes are never cloned twice.
		if(IsCreateList)	{ return; }
		IsCreateList = true;
		// スクロール位置を最上部に初期化
		if(null != SelfScrollRect && null != SelfScrollRect.content)
		{
			// Only y is reset, and this happens before SetScrollRect points content at this
			// object.
			SelfScrollRect.content.anchoredPosition = new Vector2(SelfScrollRect.content.anchoredPosition.x, 0.0f);
		}
		// Runs before SetScrollRect because the list type it may choose decides the ScrollRect
		// movement type.
		SetNodeCreateLength(_id);
		// Pitches are recomputed from the current settings on every build.
		NodeScale = -1.0f;
		NodeScaleReverse = -1.0f;
		NowSelectID = -1;
		SetScrollRect();
		// The grid must be configured and enabled before the clones are made so that it lays them
		// out.
		SetGridLayoutGroup();
		// The template is hidden so only clones count as visible rows; it is a child of this
		// transform, but RemoveList keeps it for the next build.
		Node.gameObject.SetActive(false);
        {
            RectTransform node;
            for(int i = 0; i < CreateLength; i++)
            {
                node = null;
                node = Instantiate(Node, gameObject.transform, false);
                node.gameObject.SetActive(true);
                NodeList.AddLast(node);
                // Node i starts out showing item i; in NodeLimit mode nodes at or past
                // NodeLimitLength are hidden.
                SetUpdateNode(i, node.gameObject);
            }
        }
		// Registers the refill listener and sizes the content for the node or item count.
		SetPostNode();
		if(IsInitCreateList)
		{
			// The first build records where the content starts; later builds return to that spot.
			InitAnchoredPosition = SelfRect.anchoredPosition;
			IsInitCreateList = false;
		}
		else
		{
			SelfRect.anchoredPosition = InitAnchoredPosition;
		}
		// PrevPosition and CurrentItemNo are reset together so the first node again maps to item 0
		// at the current position.
		PrevPosition = AnchoredPosition;
		CurrentItemNo = 0;
		IsGridDisable = false;
		// フレームを1つ挟まないとGridLayOutGroupを外しても正常に動かない
		StartCoroutine(Util.DelayMethodFrame(1, () =>
		{
			GridLayOutGroupActive(false);
			IsGridDisable = true;
		}));
	}

	/// <summary>
	/// ScrollRectの設定をする
	/// </summary>
	private void SetScrollRect()
	{
		// The ScrollRect always scrolls this object and only along the configured axis.
		SelfScrollRect.content = SelfRect;
		SelfScrollRect.horizontal = eScrollDirection.Horizontal == SelfData.ScrollDirection;
		SelfScrollRect.vertical = eScrollDirection.Vertical == SelfData.ScrollDirection;
		switch(SelfData.ListType)
		{
		case eListType.LimitScroll:
		case eListType.LimitScroll_NodeLimit:
			// Limited lists bounce back at the ends; infinite lists have no bounds.
			SelfScrollRect.movementType = ScrollRect.MovementType.Elastic;
			break;
		case eListType.InfiniteScroll:
			SelfScrollRect.movementType = ScrollRect.MovementType.Unrestricted;
			break;
		}
		SelfScrollRect.decelerationRate = SelfData.ScrollSpeed;
		// A ScrollSpeed of 0 or less turns inertia off, so the list stops as soon as it is
		// released.
		if(0.0f < SelfData.ScrollSpeed)	{ SelfScrollRect.inertia = true; }
		else								{ SelfScrollRect.inertia = false; }
	}

	/// <summary>
	/// GridLayoutGroupの設定
	/// </summary>
	private void SetGridLayoutGroup()
	{
		// A GridLayoutGroup on this object is required.
		GridLayoutGroup group = GetComponent<GridLayoutGroup>();
		group.padding = SelfData.LayoutPadding;
		group.cellSize = SelfData.LayoutCellSize;
		group.spacing = SelfData.LayoutSpacing;

		group.startCorner = GridLayoutGroup.Corner.UpperLeft;
		// Vertical lists fill each row of RowCount columns before the next row, horizontal lists
		// fill each column of RowCount rows; either way one line of RowCount nodes lies across the
		// scroll axis, which is the unit Update recycles.
		group.startAxis = eScrollDirection.Vertical == SelfData.ScrollDirection ? GridLayoutGroup.Axis.Horizontal : GridLayoutGroup.Axis.Vertical;
		group.childAlignment = SelfData.LayoutChildAlignment;
		group.constraint = eScrollDirection.Vertical == SelfData.ScrollDirection ? GridLayoutGroup.Constraint.FixedColumnCount : GridLayoutGroup.Constraint.FixedRowCount;
		group.constraintCount = SelfData.RowCount;
	}

	/// <summary>
	/// ノードの設定
	/// </summary>
	/// <param name="_index">ノードINDEX</param>
	/// <param name="_obj">対象</param>
	private void SetUpdateNode(int _index, GameObject _obj)
	{
		// Also the OnUpdateItem listener. In NodeLimit mode an item index below 0 or at or past
		// NodeLimitLength hides the node and skips the fill, e.g. with 23 items index 23 is
		// hidden; a later valid index shows it again.
		if(eListType.LimitScroll_NodeLimit == SelfData.ListType)
		{
			if(0 > _index || NodeLimitLength <= _index)
			{
				_obj.gameObject.SetActive(false);
				return;
			}else{
				_obj.gameObject.SetActive(true);
			}
		}
		SetNodeUnique(_index, _obj);
	}

    protected virtual void SetNodeUnique(int _index, GameObject _obj)
	{
	}

	private void SetPostNode()
	{
		// Added once per build; RemoveList removes all listeners, so rebuilding does not double
		// the refill calls.
		OnUpdateItem.AddListener(SetUpdateNode);
        if(eListType.LimitScroll_NodeLimit == SelfData.ListType)
		{
			// NodeLimit content is sized for all items so the ScrollRect can reach the last one;
			// the other types are sized for the created nodes.
			Vector2 scroll_size = SelfRect.sizeDelta;
			int remainder = NodeLimitLength % SelfData.RowCount;
			// Clamping the remainder to 1 turns it into a partial-line flag, so the line count
			// rounds up: 23 items in 2 columns give 11 + 1 = 12 lines, and with pitch 110, spacing
			// 10 and padding 5 and 5 the height is 110 * 12 - 10 + 10 = 1320.
			if(1 < remainder)									{ remainder = 1; }
			if(eScrollDirection.Vertical == SelfData.ScrollDirection)	{ scroll_size.y = (NodeScale * ((NodeLimitLength/SelfData.RowCount) + remainder)) - SelfData.LayoutSpacing.y + SelfData.LayoutPadding.top + SelfData.LayoutPadding.bottom; }
			else								{ scroll_size.x = (NodeScale * ((NodeLimitLength/SelfData.RowCount) + remainder)) - SelfData.LayoutSpacing.x + SelfData.LayoutPadding.left + SelfData.LayoutPadding.right; }
			SelfRect.sizeDelta = scroll_size;
		}
		else
		{
			Vector2 scroll_size = SelfRect.sizeDelta;
			int remainder = CreateLength % SelfData.RowCount;
			if(1 < remainder)									{ remainder = 1; }
			if(eScrollDirection.Vertical == SelfData.ScrollDirection)	{ scroll_size.y = (NodeScale * ((CreateLength/SelfData.RowCount) + remainder)) - SelfData.LayoutSpacing.y + SelfData.LayoutPadding.top + SelfData.LayoutPadding.bottom; }
			else								{ scroll_size.x = (NodeScale * ((CreateLength/SelfData.RowCount) + remainder)) - SelfData.LayoutSpacing.x + SelfData.LayoutPadding.left + SelfData.LayoutPadding.right; }
			SelfRect.sizeDelta = scroll_size;
		}
	}

	private void GridLayOutGroupActive(bool _isActive)
	{
		gameObject.GetComponent<GridLayoutGroup>().enabled = _isActive;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		OnUpdateItem.RemoveAllListeners();
		OnUpdateItem = null;
	}

	/// <summary>
	/// リストの初期化
	/// </summary>
	public void RemoveList()
	{
		if(!IsCreateList)	{ return; }
		IsCreateList = false;
		OnUpdateItem.RemoveAllListeners();
		NodeList.Clear();
		// 削除
		foreach(Transform obj in gameObject.transform)
		{
			// Every child except the template is destroyed; Destroy takes effect at the end of the
			// frame, so the loop still walks every child.
			if(obj == Node)	{ continue; }
			Destroy(obj.gameObject);
		}
		SelfRect.anchoredPosition = InitAnchoredPosition;
		PrevPosition = AnchoredPosition;
		// -1 makes UpdateListData re-evaluate the list type after the next build, and re-enabling
		// the grid lets it place the next build's clones.
		PrevNodeLength = -1;
		GridLayOutGroupActive(true);
	}

	void Update()
	{
		// Nothing moves until a built list exists, the grid has been disabled and the content has
		// a size.
		if(!IsCreateList)				{ return; }
		if(null == NodeList)			{ return; }
		if(0 == NodeList.Count)			{ return; }
		if(!IsGridDisable)				{ return; }
		if(!UpdateListData())			{ return; }
		// LimitScroll has one node per item, so no recycling is needed.
		if(eListType.LimitScroll == SelfData.ListType)	{ return; }

		// [nodeScale]は上下に別れるので、それを前提とする
		while(PrevPosition - AnchoredPosition >= NodeScale * SelfData.NodeHideCount)
		{
			// 下方向には移動できなくなった時
			if(SelfData.ListType == eListType.LimitScroll_NodeLimit)
			{
				// In NodeLimit mode recycling stops at the far end of the content; the vertical
				// test compares PrevPosition plus content height with the initial position plus
				// viewport height, the horizontal one compares the position with content width
				// less viewport width and LimitScrollDownRate lines.
				if(eScrollDirection.Vertical == SelfData.ScrollDirection)
				{
					if(PrevPosition + SelfRect.sizeDelta.y < InitAnchoredPosition.y + ParentRect.sizeDelta.y)	{ break; }
				}
				else
				{
					if(AnchoredPosition < -SelfRect.sizeDelta.x + (ParentRect.sizeDelta.x + (NodeScale * SelfData.LimitScrollDownRate)))	{ break; }
				}
			}

			// Forward scrolling: the loop runs while the list is at least NodeHideCount lines past
			// PrevPosition, and each pass moves PrevPosition one line forward. With pitch 110 and
			// NodeHideCount 2 it starts at 220 and stops once less than 220 remains.
			PrevPosition -= NodeScale;
			for(int i = 0; i < SelfData.RowCount; i++)
			{
				// [NOTE] PrevPositionはずらす前の座標なので、アイテムをずらした分だけ移動量を増やす
				RectTransform node = NodeList.First.Value;
				// 入れ替え
				NodeList.RemoveFirst();
				// The front node becomes the last node, so NodeList stays in visual order.
				NodeList.AddLast(node);
				int remainder = CreateLength % SelfData.RowCount;
				// limitFlag is 1 for nodes at or past RowCount - remainder in the line, which jump
				// one extra line when the node count is not a multiple of RowCount.
				int limitFlag = i / (SelfData.RowCount - remainder);
				if(1 < limitFlag)																							{ limitFlag = 1; }
				int sign = eScrollDirection.Horizontal == SelfData.ScrollDirection? 1:-1;
				float addscroll_position = eScrollDirection.Horizontal == SelfData.ScrollDirection? node.anchoredPosition.x:node.anchoredPosition.y;
				// Along the scroll axis the node jumps over all node lines, (CreateLength /
				// RowCount + limitFlag) of them, downward for vertical lists and rightward for
				// horizontal ones; e.g. 10 nodes in 1 column with pitch 110 move 1100.
				addscroll_position += (CreateLength / SelfData.RowCount + limitFlag) * NodeScale * sign;
				float addsline_position = eScrollDirection.Horizontal == SelfData.ScrollDirection? node.anchoredPosition.y:node.anchoredPosition.x;
				int sign2 = eScrollDirection.Horizontal == SelfData.ScrollDirection? (-1):(1);
				// Across the axis the shift is (remainder - RowCount * limitFlag) columns. In a
				// vertical list of 7 nodes in 3 columns (remainder 1), nodes 0 and 1 move 2 lines
				// and one column right, node 2 moves 3 lines and two columns left, keeping the
				// wrapped grid pattern; with no remainder there is no cross shift.
				addsline_position += (SelfData.RowCount - (SelfData.RowCount - remainder) - SelfData.RowCount * limitFlag) * NodeScaleReverse * sign2;
				node.anchoredPosition = (eScrollDirection.Vertical == SelfData.ScrollDirection) ? new Vector2(addsline_position, addscroll_position) : new Vector2(addscroll_position, addsline_position);
				// The node moved to the end shows the item CreateLength places after the current
				// front item; with 10 nodes and front item 0 it shows item 10, then the front
				// becomes item 1.
				OnUpdateItem.Invoke(CurrentItemNo + CreateLength, node.gameObject);
				CurrentItemNo++;
			}
		}

		// [nodeScale]は上下に別れるので、それを前提とする
		while(AnchoredPosition - PrevPosition > 0)
		{
			// Backward scrolling recycles as soon as the list is behind PrevPosition at all, with
			// no NodeHideCount margin; in NodeLimit mode it stops once PrevPosition has passed the
			// initial content y.
			if( eListType.LimitScroll_NodeLimit == SelfData.ListType && PrevPosition > InitAnchoredPosition.y)	{ break; }

			PrevPosition += NodeScale;
			// The line is taken from the end in reverse order so that, prepended one by one, the
			// nodes keep their order at the front.
			for(int i = SelfData.RowCount-1; 0 <= i; i--)
			{
				// [NOTE] PrevPositionはずらす前の座標なので、アイテムをずらした分だけ移動量を増やす
				RectTransform node = NodeList.Last.Value;
				NodeList.RemoveLast();
				NodeList.AddFirst(node);
				int remainder = CreateLength % SelfData.RowCount;
				int limitFlag = i / (SelfData.RowCount - remainder);
				if(1 < limitFlag)																							{ limitFlag = 1; }
				int sign = eScrollDirection.Horizontal == SelfData.ScrollDirection? 1:-1;
				float addscroll_position = eScrollDirection.Horizontal == SelfData.ScrollDirection? node.anchoredPosition.x:node.anchoredPosition.y;
				// Same jump as the forward case in the opposite direction, with the cross-axis
				// sign flipped as well.
				addscroll_position -= (CreateLength / SelfData.RowCount + limitFlag) * NodeScale * sign;
				float addsline_position = eScrollDirection.Horizontal == SelfData.ScrollDirection? node.anchoredPosition.y:node.anchoredPosition.x;
				int sign2 = eScrollDirection.Horizontal == SelfData.ScrollDirection? 1:-1;
				addsline_position += (SelfData.RowCount - (SelfData.RowCount - remainder) - SelfData.RowCount * limitFlag) * NodeScaleReverse * sign2;
				node.anchoredPosition = (eScrollDirection.Vertical == SelfData.ScrollDirection) ? new Vector2(addsline_position, addscroll_position) : new Vector2(addscroll_position, addsline_position);
				CurrentItemNo--;
				// Decrementing first gives the node the item just before the old front item.
				OnUpdateItem.Invoke(CurrentItemNo, node.gameObject);
			}
		}
	}

    /// <summary>
    /// Performs the same recycling pass as Update on demand, so HardkeyScroll can bring nodes in
    /// line in the same call that moves the content.
    /// </summary>
    void UpdateProc()
	{
		if(!IsCreateList)				{ return; }
		if(null == NodeList)			{ return; }
		if(0 == NodeList.Count)			{ return; }
		if(!IsGridDisable)				{ return; }
		if(!UpdateListData())			{ return; }
		if(eListType.LimitScroll == SelfData.ListType)	{ return; }
		
		// [nodeScale]は上下に別れるので、それを前提とする
		while(PrevPosition - AnchoredPosition >= NodeScale * SelfData.NodeHideCount)
		{
			// 下方向には移動できなくなった時
			if(SelfData.ListType == eListType.LimitScroll_NodeLimit)
			{
				if(eScrollDirection.Vertical == SelfData.ScrollDirection)
				{
					if(PrevPosition + SelfRect.sizeDelta.y < InitAnchoredPosition.y + ParentRect.sizeDelta.y)	{ break; }
				}
				else
				{
					if(AnchoredPosition < -SelfRect.sizeDelta.x + (ParentRect.sizeDelta.x + (NodeScale * SelfData.LimitScrollDownRate)))	{ break; }
				}
			}
			
			PrevPosition -= NodeScale;
			for(int i = 0; i < SelfData.RowCount; i++)
			{
				// [NOTE] PrevPositionはずらす前の座標なので、アイテムをずらした分だけ移動量を増やす
				RectTransform node = NodeList.First.Value;
				// 入れ替え
				NodeList.RemoveFirst();
				NodeList.AddLast(node);
				int remainder = CreateLength % SelfData.RowCount;
				int limitFlag = i / (SelfData.RowCount - remainder);
				if(1 < limitFlag)																							{ limitFlag = 1; }
				int sign = eScrollDirection.Horizontal == SelfData.ScrollDirection? 1:-1;
				float addscroll_position = eScrollDirection.Horizontal == SelfData.ScrollDirection? node.anchoredPosition.x:node.anchoredPosition.y;
				addscroll_position += (CreateLength / SelfData.RowCount + limitFlag) * NodeScale * sign;
				float addsline_position = eScrollDirection.Horizontal == SelfData.ScrollDirection? node.anchoredPosition.y:node.anchoredPosition.x;
				int sign2 = eScrollDirection.Horizontal == SelfData.ScrollDirection? (-1):(1);
				addsline_position += (SelfData.RowCount - (SelfData.RowCount - remainder) - SelfData.RowCount * limitFlag) * NodeScaleReverse * sign2;
				node.anchoredPosition = (eScrollDirection.Vertical == SelfData.ScrollDirection) ? new Vector2(addsline_position, addscroll_position) : new Vector2(addscroll_position, addsline_position);
				OnUpdateItem.Invoke(CurrentItemNo + CreateLength, node.gameObject);
				CurrentItemNo++;
			}
		}
		
		// [nodeScale]は上下に別れるので、それを前提とする
		while(AnchoredPosition - PrevPosition > 0)
		{
			if( eListType.LimitScroll_NodeLimit == SelfData.ListType && PrevPosition > InitAnchoredPosition.y)	{ break; }
			
			PrevPosition += NodeScale;
			for(int i = SelfData.RowCount-1; 0 <= i; i--)
			{
				// [NOTE] PrevPositionはずらす前の座標なので、アイテムをずらした分だけ移動量を増やす
				RectTransform node = NodeList.Last.Value;
				NodeList.RemoveLast();
				NodeList.AddFirst(node);
				int remainder = CreateLength % SelfData.RowCount;
				int limitFlag = i / (SelfData.RowCount - remainder);
				if(1 < limitFlag)																							{ limitFlag = 1; }
				int sign = eScrollDirection.Horizontal == SelfData.ScrollDirection? 1:-1;
				float addscroll_position = eScrollDirection.Horizontal == SelfData.ScrollDirection? node.anchoredPosition.x:node.anchoredPosition.y;
				addscroll_position -= (CreateLength / SelfData.RowCount + limitFlag) * NodeScale * sign;
				float addsline_position = eScrollDirection.Horizontal == SelfData.ScrollDirection? node.anchoredPosition.y:node.anchoredPosition.x;
				int sign2 = eScrollDirection.Horizontal == SelfData.ScrollDirection? 1:-1;
				addsline_position += (SelfData.RowCount - (SelfData.RowCount - remainder) - SelfData.RowCount * limitFlag) * NodeScaleReverse * sign2;
				node.anchoredPosition = (eScrollDirection.Vertical == SelfData.ScrollDirection) ? new Vector2(addsline_position, addscroll_position) : new Vector2(addscroll_position, addsline_position);
				CurrentItemNo--;
				OnUpdateItem.Invoke(CurrentItemNo, node.gameObject);
			}
		}
	}

	/// <summary>
	/// 内包するデータの中に変更があるかを確認する
	/// </summary>
	/// <returns>処理を継続しても良い場合はTrue</returns>
	private bool UpdateListData()
	{
		if(eScrollDirection.Vertical == SelfData.ScrollDirection)
		{
			// Returns false while the content has no size on the scroll axis, which holds back
			// recycling until layout has run.
			if(0 >= SelfRect.sizeDelta.y)	{ return false; }
		}
		else
		{
			if(0 >= SelfRect.sizeDelta.x)	{ return false; }
		}
		// ノード数の変更
		if(PrevNodeLength == CreateLength)
		{
			// After the first check the list type is only re-evaluated when CreateLength changes.
			return true;
		}
		
		PrevNodeLength = CreateLength;
		
		switch(UserSettingListType)
		{
		case eListType.InfiniteScroll:
			Vector2 parentRectSize = transform.parent.GetComponent<RectTransform>().sizeDelta;
			// スクロールが固定になる条件と無限になる条件が異なる
			if(SelfData.ListType == eListType.InfiniteScroll)
			{
				if(eScrollDirection.Vertical == SelfData.ScrollDirection)
				{
					// Lists configured as InfiniteScroll fall back to LimitScroll with elastic
					// bounds when the content, less one line, fits in the viewport, and switch
					// back when it no longer fits. With pitch 110, no padding and a 600 viewport,
					// 5 nodes give 540 - 110 = 430, which fits; 10 nodes give 1090 - 110 = 980, so
					// the list stays infinite.
					if(parentRectSize.y >= SelfRect.sizeDelta.y - NodeScale)
					{
						SelfData.ListType = eListType.LimitScroll;
						SelfScrollRect.movementType = ScrollRect.MovementType.Elastic;
					}
				}
				else
				{
					if(parentRectSize.x >= SelfRect.sizeDelta.x - NodeScale)
					{
						SelfData.ListType = eListType.LimitScroll;
						SelfScrollRect.movementType = ScrollRect.MovementType.Elastic;
					}
				}
			}
			else if(SelfData.ListType == eListType.LimitScroll)
			{
				if(eScrollDirection.Vertical == SelfData.ScrollDirection)
				{
					if(parentRectSize.y < SelfRect.sizeDelta.y - NodeScale)
					{
						SelfData.ListType = eListType.InfiniteScroll;
						SelfScrollRect.movementType = ScrollRect.MovementType.Unrestricted;
					}
				}
				else
				{
					if(parentRectSize.x < SelfRect.sizeDelta.x - NodeScale)
					{
						SelfData.ListType = eListType.InfiniteScroll;
						SelfScrollRect.movementType = ScrollRect.MovementType.Unrestricted;
					}
				}
			}
			
			break;
		
		case eListType.LimitScroll_NodeLimit:
			// NodeLimit lists keep their type.
			break;

		default:
	
			break;
		}

		
		return true;
	}


	/// <summary>
	/// 一番上にあるノードオブジェクトを返す
	/// </summary>
	/// <returns>ボタン中違えばnull</returns>
	public GameObject GetStartNodeObject()
	{
		// Looks up children named by their position as a decimal string, from 0 upward, and
		// returns the first whose Button is interactable, or null if none is.
		int i, child_count = base.transform.childCount;
		GameObject obj = null;
		for(i = 0; i < child_count; i++)
		{
			obj = base.transform.Find(i.ToString()).gameObject;
			if(obj.GetComponent<Button>().IsInteractable())
			{
				return obj;
			}
		}
		return null;
	}

	/// <summary>
	/// ドラッグ用のイベント登録する
	/// </summary>
	/// <param name="_button">ボタン</param>
	protected void SetDragEvent(ButtonScrollList _button)
	{
		if(null == _button.GetInitializeDragAction())
		{
			// Registered only when the button has none yet, so refilling a recycled node keeps the
			// first registration; SelfScrollRect is cast to ScrollRectCustom for the handler.
			_button.SetInitializeDragAction((SelfScrollRect as ScrollRectCustom).ChangeDragObject);
		}
	}

	/// <summary>
	/// 対象ノードからButtonコンポーネントを取得。
	/// </summary>
	public Button[] GetAllButtons()
	{
		int count = NodeList.Count;
		// Returns null, not an empty array, when there are no nodes.
		if( count == 0 )
			return null;

		Button[] ret_buttons = new Button[ count ];
		count = 0;
		// Buttons come in NodeList order, which after recycling is the current visual order rather
		// than creation order.
		foreach( RectTransform rect in NodeList )
		{
			ret_buttons[count] = rect.gameObject.GetComponent<Button>();
			count += 1;
		}
		return ret_buttons;
	}

	/// <summary>
	/// 指定のノードが見切れたら自動的にスクロールさせる
	/// </summary>
	/// <param name="_node">ノード</param>
	/// <param name="_sign_x">移動方向</param>
	/// <param name="_sign_y">移動方向</param>
	/// <param name="_prev_moved">前回移動した</param>
	/// <returns>リストの端に移動している場合はTrue</returns>
	public bool HardkeyScroll(GameObject _node, int _sign_x, int _sign_y, bool _prev_moved)
	{
		// Only vertical lists with a nonzero vertical step are handled; otherwise false is
		// returned with nothing moved. The result is true only when the selection wrapped from one
		// end of the list to the other.
		bool is_end = false; // 端にいる場合のみ使用
		if(0 != _sign_y && eScrollDirection.Vertical == SelfData.ScrollDirection)
		{
			GridLayoutGroup grid = gameObject.GetComponent<GridLayoutGroup>();
			float cell_height = grid.cellSize.y + grid.spacing.y;
			float scroll_size = ParentRect.sizeDelta.y;
			// スクロールにならない場合はスルー
			if(SelfRect.sizeDelta.y < scroll_size)	{ return is_end; }
			RectTransform node_rect = (RectTransform)_node.transform;
			// Node position relative to the viewport top: node y plus content y.
			float node_position = node_rect.anchoredPosition.y + SelfRect.anchoredPosition.y;
			// 上下が入れ替わる為、これらで上下に対応している
			cell_height += (1 - node_rect.pivot.y) * node_rect.sizeDelta.y;
			if(0 < _sign_y)		{ node_position += cell_height; }
			else				{ node_position -= cell_height; }
			float node_bottom_position = node_position - node_rect.sizeDelta.y;
			// A tenth of the node height is tolerated past the bottom edge before scrolling.
			float shadow = node_rect.sizeDelta.y * 0.1f;
			bool is_moved = false;
			float prev_pos = SelfRect.anchoredPosition.y;
			// 上に超えた
			if(0 < node_position)
			{
				is_moved = true;
				// A target above the viewport top scrolls the content so that node_position lands
				// on the top edge.
				SelfRect.anchoredPosition = new Vector2(SelfRect.anchoredPosition.x, SelfRect.anchoredPosition.y - node_position);
				// 一番上の補正
				if(SelfRect.anchoredPosition.y < 0)
				{
					// Scrolling past the start clamps to 0; if this is a fresh press or the list
					// was already at 0, the selection wraps and the content jumps to its last
					// page, e.g. content 1090 and viewport 600 give 490.
					SelfRect.anchoredPosition = new Vector2(SelfRect.anchoredPosition.x, 0);
					if(!_prev_moved || 0.0f == prev_pos)
					{
						SelfRect.anchoredPosition = new Vector2(SelfRect.anchoredPosition.x, SelfRect.sizeDelta.y - scroll_size);
						is_end = true;
					}
				}
			}
			float scroll_end_position = 0 - scroll_size;
			// 下に超えた
			if(!is_end && node_bottom_position + shadow < scroll_end_position)
			{
				is_moved = true;
				// A target below the viewport bottom scrolls the content just far enough to show
				// its bottom edge.
				SelfRect.anchoredPosition = new Vector2(SelfRect.anchoredPosition.x, SelfRect.anchoredPosition.y + (scroll_end_position - node_bottom_position));
				// 一番下の補正
				float scroll_position = SelfRect.sizeDelta.y - SelfRect.anchoredPosition.y;
				// scroll_position is the content left below the current top; less than one
				// viewport means the scroll went past the end, so it clamps to the last page.
				if(scroll_size > scroll_position)
				{
					SelfRect.anchoredPosition = new Vector2(SelfRect.anchoredPosition.x, SelfRect.sizeDelta.y - scroll_size);
					// A fresh press, or one made when the list was already at its last page within
					// the tolerance, wraps to the top.
					if(!_prev_moved || prev_pos + shadow >= SelfRect.sizeDelta.y - scroll_size)
					{
						SelfRect.anchoredPosition = new Vector2(SelfRect.anchoredPosition.x, 0);
						is_end = true;
					}
				}
			}
			
			if(is_moved)
			{
				// Recycles nodes right away for the new position instead of waiting for the next
				// Update.
				UpdateProc();
			}
		}
		return is_end;
	}

	/// <summary>
	/// スクロールを使うかどうかを判定する
	/// </summary>
	/// <returns>使う場合はTrue</returns>
	public bool CheckNeedScroll()
	{
		// Only vertical lists are checked; horizontal lists always report true.
		if(eScrollDirection.Vertical == SelfData.ScrollDirection)
		{
			// スクロールにならない場合はスルー
			if(SelfRect.sizeDelta.y < ParentRect.sizeDelta.y)	{ return false; }
		}
		return true;
	}
	#endregion

}
