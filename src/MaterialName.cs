/// <summary>
/// マテリアル一覧
/// </summary>
public static class MaterialName {

	/// <summary>
	/// Integer indices, not names. Each must line up with the position of its material in whatever
	/// list they select from, so 0 and 1 cannot be swapped.
	/// </summary>
	public const int UIDefaultCustom = 0;
	public const int UIDefaultCustomGray = 1;
}
