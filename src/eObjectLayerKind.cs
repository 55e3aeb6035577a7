/// <summary>
/// レイヤー番号
/// </summary>
[System.Serializable]
public enum eObjectLayerKind {
	/// <summary>
	/// None is 0 and the later members count up, so GroundUnderMap is 9.
	/// </summary>
	None = 0,
	Default,
	OverlayTopOverMap,
	OverlayTopUnderMap,
	OverlayOverMap,
	OverlayUnderMap,
	GroundOverlayOverMap,
	GroundOverlayUnderMap,
	GroundOverMap,
	GroundUnderMap,
}
