/// <summary>
/// ロード画面で使うロケールテキストの番号
/// Both ids are the loading-screen entries at the head of the LocaleTextNames table.
/// </summary>
public static class LocaleTextKind
{
	/// ロード中の文字（"Now Loading"）
	public const int LOADING = LocaleTextNames.LOAD_NOW_LOADING_ID;

	/// ロード中の文字の後ろに付ける点（"."）
	public const int PERIOD = LocaleTextNames.LOAD_NOW_LOADING_PERIOD_ID;
}
