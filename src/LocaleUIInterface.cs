/// <summary>
/// 言語対応させるUIのインターフェース
/// </summary>
public interface LocaleUIInterface {

	/// <summary>
	/// ローカル情報で上書き
	/// </summary>
	void UpdateLocale();

	/// <summary>
	/// 新規言語で上書き
	/// </summary>
	void UpdateLocale(eLocaleLanguage _e);
}
