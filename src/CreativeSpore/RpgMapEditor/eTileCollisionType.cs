namespace CreativeSpore.RpgMapEditor {
	/// <summary>
	/// Tileが通過出来るか関連の識別名。
	/// Pointerで切り替える
	/// </summary>
	public enum eTileCollisionType {
		/// <summary>
		/// EMPTY is -1 so it falls outside the counted range.
		/// </summary>
		EMPTY = -1,
		PASSABLE,
		BLOCK,
		WALL,
		FENCE,
		OVERLAY,
		/// <summary>
		/// _SIZE is the count of real types: PASSABLE..OVERLAY gives 5. It must stay last; keeping
		/// it there means it updates itself when a member is inserted above it.
		/// </summary>
		_SIZE,

		/// <summary>
		/// No collision: the same as PASSABLE (callers test "not NONE and not OVERLAY" for a hit).
		/// </summary>
		NONE = PASSABLE,
	};
}
