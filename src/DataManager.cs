/// <summary>
/// Field sizes of the data tables read from the event data file (LoadDataManager.Load_*).
/// </summary>
public static class DataManager
{
	/// 通常値のバイト数: every short field (read as (short)ReadEvent) is 2 bytes; the same number is
	/// the decimal count of the fixed-point floats (GetReadEventFloatToShort(2) elsewhere).
	public const int EVENT_VALUE_LENGTH = 2;

	/// 大きい値のバイト数: int fields kept without the short cast.
	public const int EVENT_VALUE_LENGTH_LONG = 4;

	/// データロード完了: the id that ends a table. The inner lists of the same tables end with -999
	/// (LoadDataManager: map effects, shop items) while -1 there means "skip", so the tables use the
	/// same end marker.
	public const int LOAD_END_VALUE = -999;
}
