namespace Use_SaveDataHeader {
	/// <summary>
	/// セーブ種
	/// </summary>
	public static class SaveDataHeader {

		//-------------------------------------------
		/// <summary>
		/// 共通セーブ
		/// </summary>
		public const int FILE_SHARE			= 0;
		/// <summary>
		/// 個別セーブ
		/// </summary>
		public const int FILE_PRIVATE		= 1;

		/// <summary>
		/// オート
		/// </summary>
		public const int FILE_PRIVATE_AUTO	= 0;
		/// <summary>
		/// マニュアル
		/// </summary>
		public const int FILE_PRIVATE_MANUAL= 1;
		/// <summary>
		/// マニュアル最大数
		/// </summary>
		public const int FILE_PRIVATE_MANUAL_COUNT	= 3;

		//-------------------------------------------
		/// <summary>
		/// ファイル名（共通）
		/// </summary>
		public const string FILE_NAME_SHARE		= "SD_SHARE";
		/// <summary>
		/// ファイル名（個別）
		/// </summary>
		public const string FILE_NAME_PRIVATE	= "SD_PRIVATE_";

		/// <summary>
		/// ファイル名加算用
		/// </summary>
		public const int SLOT_LENGTH		= 4;

		//-------------------------------------------
		/// <summary>
		/// バージョン
		/// </summary>
		public const int SHARE_KIND_VERSION		= 0;
		/// <summary>
		/// セーブ用Size確保
		/// </summary>
		public const int SHARE_KIND_SIZE_TEMP	= 1;

		/// <summary>
		/// システム情報
		/// </summary>
		public const int SHARE_KIND_SYS			= 2;
		/// <summary>
		/// userSaveData.csで使用
		/// </summary>
		public const int SHARE_MAX_LENGTH		= 3;

		//-------------------------------------------
		/// <summary>
		/// バージョン
		/// </summary>
		public const int PRIVATE_KIND_VERSION	= 0;
		/// <summary>
		/// セーブ用Size確保
		/// </summary>
		public const int PRIVATE_KIND_SIZE_TEMP = 1;

		/// <summary>
		/// ## ひとまずの番号順
		/// ユーザー基礎情報
		/// </summary>
		public const int PRIVATE_KIND_USER		= 2;
		/// <summary>
		/// フラグ情報
		/// </summary>
		public const int PRIVATE_KIND_FLAG		= 3;
		/// <summary>
		/// もって武器情報
		/// </summary>
		public const int PRIVATE_KIND_WEAPON	= 4;
		/// <summary>
		/// 持ってる防具情報
		/// </summary>
		public const int PRIVATE_KIND_ARMOR		= 5;
		/// <summary>
		/// 持ってる装飾品
		/// </summary>
		public const int PRIVATE_KIND_RING		= 6;
		/// <summary>
		/// 持ってるスキル情報
		/// </summary>
		public const int PRIVATE_KIND_SKILL		= 7;
		/// <summary>
		/// 持ってる素材情報
		/// </summary>
		public const int PRIVATE_KIND_MATERIAL	= 8;
		/// <summary>
		/// キャラステータス
		/// </summary>
		public const int PRIVATE_KIND_CHARA		= 9;
		/// <summary>
		/// 編成パーティー情報
		/// </summary>
		public const int PRIVATE_KIND_PARTY		= 10;
		/// <summary>
		/// クエスト情報
		/// </summary>
		public const int PRIVATE_KIND_QUEST		= 11;


		/// <summary>
		/// userSaveData.csで使用
		/// </summary>
		public const int PRIVATE_MAX_LENGTH		= 12;
	}
}
