// イベント名
public static class EventNames
{
	/// <summary>
	/// Every group below spans a start value S up to an end value E, and each code is S plus a
	/// fixed offset, so a code's group can be read off its integer range.
	/// </summary>
	public const int EV_DEF_S = 0;									// 定義始まり
	/// <summary>
	/// Equals EV_BGM_S (100). Each group's end value is the next group's start, so a code belongs
	/// to a group only when S &lt;= code &lt; E, with E excluded.
	/// </summary>
	public const int EV_DEF_E = 100;								// 定義終わり
	/// <summary>
	/// Shares the value 0 with EV_DEF_S. C# rejects two case labels with the same constant value,
	/// so a single switch can list only one of these two names.
	/// </summary>
	public const int EV_NULL = 0;									// ヌル
	/// <summary>
	/// Codes 1 through 10 are the block-level flow codes. The party effect codes take 11 to 14, and
	/// 15 to 99 are unassigned.
	/// </summary>
	public const int EV_FINISH = 1;									// イベント終了
	public const int EV_JUMP = 2;									// 指定ブロックにジャンプ
	public const int EV_CALL_BLOCK = 3;								// 指定ブロックをコール
	public const int EV_BACK_BLOCK = 4;								// 呼び出し元に戻る
	public const int EV_CHECK_NUMBER = 5;							// 数値チェック（指定数以上でジャンプ）
	public const int EV_START_EVENT = 6;							// 新規イベント処理（指定ブロックにジャンプ）
	public const int EV_CHANGE_EVENT = 7;							// 指定ブロックに移動（現在処理イベントをCLEARで停止）
	public const int EV_START_SUB_EVENT = 8;						// サブイベント処理を再生
	public const int EV_WAIT = 9;									// 無条件で待機
	/// <summary>
	/// These values are public const, so C# copies them into every assembly that references them at
	/// compile time. Changing a number means rebuilding those assemblies.
	/// </summary>
	public const int EV_WAIT_TIME = 10;								// フレーム数間処理を停止

	/// <summary>
	/// The party effect codes are the last used values before EV_DEF_E. New general codes must stay
	/// below 100 to remain in this group.
	/// </summary>
	public const int EV_EF_ON = 11;									// パーティエフェクトON
	public const int EV_EF_OFF = 12;								// パーティエフェクトOFF
	public const int EV_EF_ON_RANGE = 13;							// パーティエフェクトRANGEON
	public const int EV_EF_OFF_RANGE = 14;							// パーティエフェクトRANGEOFF

	//----------------------------------------------------------------------
	// BGM

	public const int EV_BGM_S = 100;								// 開始
	/// <summary>
	/// BGM codes run from 100 to 111, which leaves offsets 12 to 99 free before EV_BGM_E.
	/// </summary>
	public const int EV_BGM_E = 200;								// 終了
	/// <summary>
	/// The parenthesized sums are constant expressions evaluated at compile time. EV_BGM_PLAY is
	/// 100 + 0 = 100, the same value as EV_BGM_S and EV_DEF_E.
	/// </summary>
	public const int EV_BGM_PLAY = ( EV_BGM_S + 0 );				// 再生
	public const int EV_BGM_PLAY_FADE = ( EV_BGM_S + 1 );			// フェードイン再生
	public const int EV_BGM_VOL = ( EV_BGM_S + 2 );					// 再生中BGMの音量
	public const int EV_BGM_MUTE_ON = ( EV_BGM_S + 3 );				// 再生中BGMのミュートON
	public const int EV_BGM_MUTE_OFF = ( EV_BGM_S + 4 );			// 再生中BGMのミュートOFF
	public const int EV_BGM_STOP = ( EV_BGM_S + 5 );				// 再生中BGMを停止
	/// <summary>
	/// Evaluates to 100 + 6 = 106. Each line writes its offset explicitly, so reordering lines
	/// never renumbers a code, but reusing an offset makes two names collide.
	/// </summary>
	public const int EV_BGM_STOP_FADE = ( EV_BGM_S + 6 );			// 再生中BGMをフェードアウト
	public const int EV_BGM_LOAD = ( EV_BGM_S + 7 );				// 再生中BGMをアンロード
	public const int EV_BGM_LOAD_MULTI = ( EV_BGM_S + 8 );			// 指定BGMをロード
	public const int EV_BGM_LOAD_COUNT = ( EV_BGM_S + 9 );			// ロードBGM数を指定
	public const int EV_BGM_DELETE = ( EV_BGM_S + 10 );				// 指定BGMを破棄
	/// <summary>
	/// The largest BGM offset is 11, which gives 111.
	/// </summary>
	public const int EV_BGM_DELETE_ALL = ( EV_BGM_S + 11 );			// 指定BGMを全て破棄

	//----------------------------------------------------------------------
	// SE

	public const int EV_SE_S = 200;									// 開始
	/// <summary>
	/// SE codes occupy 200 to 211, a 100-wide group that starts where BGM ends.
	/// </summary>
	public const int EV_SE_E = 300;									// 終了
	/// <summary>
	/// EV_SE_PLAY is 200 + 0 = 200, equal to both EV_SE_S and EV_BGM_E.
	/// </summary>
	public const int EV_SE_PLAY = ( EV_SE_S + 0 );					// SE再生
	public const int EV_SE_PLAY_DELAY = ( EV_SE_S + 1 );			// ディレイ付きSE再生
	public const int EV_SE_VOL = ( EV_SE_S + 2 );					// SE音量を設定
	public const int EV_SE_MUTE_ON = ( EV_SE_S + 3 );				// SEのミュートON
	public const int EV_SE_MUTE_OFF = ( EV_SE_S + 4 );				// SEのミュートOFF
	public const int EV_SE_LOAD = ( EV_SE_S + 5 );					// 指定SEをロード
	public const int EV_SE_LOAD_MULTI = ( EV_SE_S + 6 );			// 同時ロード用SEをロード
	public const int EV_SE_LOAD_COUNT = ( EV_SE_S + 7 );			// 同時ロード用、ロードSEの読み込み可能数を設定
	public const int EV_SE_DELETE = ( EV_SE_S + 8 );				// ロードSEをアンロード
	public const int EV_SE_DELETE_ALL = ( EV_SE_S + 9 );			// ロードSEを全てアンロード
	/// <summary>
	/// The loop pair takes offsets 10 and 11, giving values 210 and 211.
	/// </summary>
	public const int EV_SE_PLAY_LOOP = ( EV_SE_S + 10 );			// SEをループ再生
	public const int EV_SE_STOP_LOOP = ( EV_SE_S + 11 );			// SEをループ停止

	//----------------------------------------------------------------------
	// 会話

	public const int EV_TALK_S = 300;								// 開始
	/// <summary>
	/// The talk group is 200 wide, from 300 up to 500, though only offsets 0 to 7 (300 to 307) are
	/// assigned.
	/// </summary>
	public const int EV_TALK_E = 500;								// 終了
	public const int EV_TALK = ( EV_TALK_S + 0 );					// テキスト表示
	public const int EV_TALK_2 = ( EV_TALK_S + 1 );					// 名前テキスト表示
	public const int EV_TALK_3 = ( EV_TALK_S + 2 );					// フルボイス再生
	public const int EV_TALK_C_FAD_IN = ( EV_TALK_S + 3 );			// キャラクター画像フェードイン
	public const int EV_TALK_C_FAD_OUT = ( EV_TALK_S + 4 );			// キャラクター画像フェードアウト
	public const int EV_TALK_C_SHAKE = ( EV_TALK_S + 5 );			// キャラクター画像シェイク

	/// <summary>
	/// The window pair is 306 and 307. The next free talk code would be EV_TALK_S + 8 = 308.
	/// </summary>
	public const int EV_TALK_WINDOW_ON = ( EV_TALK_S + 6 );			// メッセージウィンドウ表示
	public const int EV_TALK_WINDOW_OFF = ( EV_TALK_S + 7 );		// メッセージウィンドウ非表示

	//----------------------------------------------------------------------
	// プリロード

	public const int EV_LOAD_S = 500;								// 開始
	/// <summary>
	/// Preload codes span 500 to 700 and use 23 offsets, 0 through 22.
	/// </summary>
	public const int EV_LOAD_E = 700;								// 終了
	/// <summary>
	/// EV_LOAD_TALK is 500, the same value as EV_TALK_E.
	/// </summary>
	public const int EV_LOAD_TALK = ( EV_LOAD_S + 0 );				// 会話データ
	public const int EV_LOAD_STATUS = ( EV_LOAD_S + 1 );			// ステータスデータ
	public const int EV_LOAD_GROW = ( EV_LOAD_S + 2 );				// 成長データ
	public const int EV_LOAD_EXP = ( EV_LOAD_S + 3 );				// 経験値データ
	public const int EV_LOAD_WEAPON = ( EV_LOAD_S + 4 );			// 武器データ
	public const int EV_LOAD_ARMOR = ( EV_LOAD_S + 5 );				// 防具データ
	public const int EV_LOAD_RING = ( EV_LOAD_S + 6 );				// 指輪データ
	public const int EV_LOAD_MATERIAL = ( EV_LOAD_S + 7 );			// 素材データ
	public const int EV_LOAD_SHOP = ( EV_LOAD_S + 8 );				// ショップデータ
	public const int EV_LOAD_ENEMY = ( EV_LOAD_S + 9 );				// 敵データ
	public const int EV_LOAD_SKILL = ( EV_LOAD_S + 10 );			// スキルデータ
	public const int EV_LOAD_PASSIVE = ( EV_LOAD_S + 11 );			// パッシブデータ
	public const int EV_LOAD_QUEST = ( EV_LOAD_S + 12 );			// クエストデータ
	public const int EV_LOAD_ENCOUNT = ( EV_LOAD_S + 13 );			// エンカウントデータ
	public const int EV_LOAD_EFFECT = ( EV_LOAD_S + 14 );			// エフェクトデータ
	public const int EV_LOAD_MAP_TEXT = ( EV_LOAD_S + 15 );			// マップテキストデータ
	public const int EV_LOAD_MAP_DATA = ( EV_LOAD_S + 16 );			// マップデータ
	public const int EV_LOAD_TREASURE = ( EV_LOAD_S + 17 );			// 宝箱データ
	public const int EV_LOAD_LEARN_SKILL = ( EV_LOAD_S + 18 );		// スキル習得データ
	public const int EV_LOAD_LEARN_PASSIVE = ( EV_LOAD_S + 19 );	// パッシブ習得データ
	public const int EV_LOAD_MAP_EFF = ( EV_LOAD_S + 20 );			// マップエフェクトデータ
	public const int EV_LOAD_WARP = ( EV_LOAD_S + 21 );				// ワープデータ
	/// <summary>
	/// Evaluates to 500 + 22 = 522, the highest preload code.
	/// </summary>
	public const int EV_LOAD_MAP_ICON = ( EV_LOAD_S + 22 );			// マップアイコンデータ

	//----------------------------------------------------------------------
	// 選択肢

	public const int EV_SELECT_S = 700;								// 開始
	/// <summary>
	/// The selection and system-message groups are each 100 wide, and each uses only its first two
	/// offsets.
	/// </summary>
	public const int EV_SELECT_E = 800;								// 終了	
	public const int EV_SELECT_SET = ( EV_SELECT_S + 0 );			// 選択肢表示
	/// <summary>
	/// Evaluates to 701. Values 702 to 799 are unassigned.
	/// </summary>
	public const int EV_SELECT_WAIT = ( EV_SELECT_S + 1 );			// 選択終了待機

	//----------------------------------------------------------------------
	// システムメッセージ
	
	public const int EV_SYS_MES_S = 800;							// 開始
	public const int EV_SYS_MES_E = 900;							// 終了
	public const int EV_SYS_MES = ( EV_SYS_MES_S + 0 );				// システムメッセージ表示
	/// <summary>
	/// Evaluates to 801, which leaves 802 to 899 free.
	/// </summary>
	public const int EV_SYS_MES_WAIT = ( EV_SYS_MES_S + 1 );		// システムメッセージ表示終了待機

	//----------------------------------------------------------------------
	// テロップ

	public const int EV_TELOP_S = 900;								// 開始
	/// <summary>
	/// Telop codes run from 900 to 905. The group ends where the fade group starts, at 1000.
	/// </summary>
	public const int EV_TELOP_E = 1000;								// 終了
	public const int EV_TELOP = ( EV_TELOP_S + 0 );					// テロップ表示
	public const int EV_TELOP_2 = ( EV_TELOP_S + 1 );				// テロップを指定位置に表示
	public const int EV_TELOP_3 = ( EV_TELOP_S + 2 );				// テロップをフェード
	public const int EV_TELOP_WAIT = ( EV_TELOP_S + 3 );			// テロップ表示終了待機
	public const int EV_TELOP_COLOR = ( EV_TELOP_S + 4 );			// テロップの色を設定
	/// <summary>
	/// Evaluates to 905, the last telop code.
	/// </summary>
	public const int EV_TELOP_HIDE_TIME = ( EV_TELOP_S + 5 );		// テロップ消滅までの時間を設定

	//----------------------------------------------------------------------
	// フェード

	public const int EV_FADE_S = 1000;								// 開始
	/// <summary>
	/// Fade codes use offsets 0 to 4 (1000 to 1004). Each _2 variant sits right after the base code
	/// it pairs with: 1001/1002 and 1003/1004.
	/// </summary>
	public const int EV_FADE_E = 1100;								// 終了	
	public const int EV_FAD_COLOR = ( EV_FADE_S + 0 );				// フェードで使用するカラーを設定
	public const int EV_FAD_IN = ( EV_FADE_S + 1 );					// 定義したフェードを実行
	public const int EV_FAD_IN_2 = ( EV_FADE_S + 2 );				// 指定した画像を使用してフェード
	public const int EV_FAD_OUT = ( EV_FADE_S + 3 );				// 定義したフェードを実行(逆再生)
	public const int EV_FAD_OUT_2 = ( EV_FADE_S + 4 );				// 指定した画像を使用してフェード(逆再生)

	//----------------------------------------------------------------------
	// カメラ

	public const int EV_CAM_S = 1100;								// 開始
	/// <summary>
	/// Camera codes run from 1100 to 1106.
	/// </summary>
	public const int EV_CAM_E = 1200;								// 終了

	public const int EV_CAM_ZOOM = ( EV_CAM_S + 0 );				// カメラズーム
	public const int EV_CAM_TRAKING_ON = ( EV_CAM_S + 1 );			// カメラトラッキングON
	public const int EV_CAM_TRAKING_OFF = ( EV_CAM_S + 2 );			// カメラトラッキングOFF	
	public const int EV_CAM_TRAKING_TARGET = ( EV_CAM_S + 3 );		// カメラのトラッキングターゲットを変更
	/// <summary>
	/// Evaluates to 1104. The two move codes that follow are 1105 and 1106.
	/// </summary>
	public const int EV_CAM_TRAKING_LATE = ( EV_CAM_S + 4 );		// カメラの配置速度を変更
	
	public const int EV_CAM_MOVE_POSITION = ( EV_CAM_S + 5 );		// カメラ移動量を設定
	public const int EV_CAM_MOVE_POSITION_2 = ( EV_CAM_S + 6 );		// カメラを移動
	
	//----------------------------------------------------------------------
	// キャラクター	
	
	public const int EV_C_S = 1200;									// 開始
	/// <summary>
	/// The character group is the widest at 1000 values, from 1200 up to 2200, and only offsets 0
	/// to 49 are used.
	/// </summary>
	public const int EV_C_E = 2200;									// 終了

	/// <summary>
	/// Evaluates to 1200, also the value of EV_C_S and EV_CAM_E.
	/// </summary>
	public const int EV_C_INPUT_ENABLE = ( EV_C_S + 0 );			// プレイヤー入力を有効に
	public const int EV_C_INPUT_DISABLE = ( EV_C_S + 1 );			// プレイヤー入力を無効に
	public const int EV_C_PLAYER_MOVE = ( EV_C_S + 2 );				// プレイヤー移動（方向指定、距離補正無し）
	public const int EV_C_PLAYER_MOVE_2 = ( EV_C_S + 3 );			// プレイヤー移動（方向指定、距離補正有り）
	public const int EV_C_PLAYER_MOVE_3 = ( EV_C_S + 4 );			// プレイヤー移動（座標指定）
	public const int EV_C_PLAYER_MOVE_4 = ( EV_C_S + 5 );			// プレイヤー移動（ブロック指定）
	public const int EV_C_PLAYER_STOP = ( EV_C_S + 6 );				// プレイヤー移動を停止（現在移動中の移動が終了するまで処理停止）
	/// <summary>
	/// Player movement codes take 1202 to 1207, with this wait code last at 1207.
	/// </summary>
	public const int EV_C_PLAYER_MOVE_WAIT = ( EV_C_S + 7 );		// プレイヤー移動終了待機（全キャラクターが移動終了を検知するまで処理停止）
	/// <summary>
	/// Each request code has an even offset (8, 10, 12, 14), and its wait code takes the next odd
	/// offset (9, 11, 13, 15).
	/// </summary>
	public const int EV_C_EV_INIT = ( EV_C_S + 8 );					// 初期動作（モデル削除など）を指定したキャラクターに実行を依頼
	public const int EV_C_EV_INIT_WAIT = ( EV_C_S + 9 );			// 全キャラクターの初期動作（モデル削除など）完了待機
	public const int EV_C_EV_START = ( EV_C_S + 10 );				// 演出前動作を指定したキャラクターに実行を依頼
	public const int EV_C_EV_START_WAIT = ( EV_C_S + 11 );			// 全キャラクターの演出前動作完了待機
	public const int EV_C_EV_AFTER = ( EV_C_S + 12 );				// 演出後動作を指定したキャラクターに実行を依頼
	public const int EV_C_EV_AFTER_WAIT = ( EV_C_S + 13 );			// 全キャラクターの演出後動作完了待機
	public const int EV_C_EV_END = ( EV_C_S + 14 );					// 演出終了動作を指定したキャラクターに実行を依頼
	public const int EV_C_EV_END_WAIT = ( EV_C_S + 15 );			// 全キャラクターの演出終了動作完了待機
	/// <summary>
	/// Evaluates to 1216, directly after the end-wait code.
	/// </summary>
	public const int EV_C_EV_END_FADOUT_SKIP = ( EV_C_S + 16 );		// 演出終了のフェードアウト中に処理する内容（モデル削除など）を指定したキャラクターに依頼
	/// <summary>
	/// The show/hide codes come in base and _2 pairs: ACTIVE is 1217 to 1220, IMAGE is 1221 to
	/// 1224, and POS is 1225 and 1226.
	/// </summary>
	public const int EV_C_ACTIVE_ON = ( EV_C_S + 17 );				// キャラクター表示
	public const int EV_C_ACTIVE_ON_2 = ( EV_C_S + 18 );			// キャラクター表示（フェード時間指定）
	public const int EV_C_ACTIVE_OFF = ( EV_C_S + 19 );				// キャラクター非表示
	public const int EV_C_ACTIVE_OFF_2 = ( EV_C_S + 20 );			// キャラクター非表示（フェード時間指定）
	public const int EV_C_IMAGE_ON = ( EV_C_S + 21 );				// キャラクター画像表示
	public const int EV_C_IMAGE_ON_2 = ( EV_C_S + 22 );				// キャラクター画像表示（フェード時間指定）
	public const int EV_C_IMAGE_OFF = ( EV_C_S + 23 );				// キャラクター画像非表示
	public const int EV_C_IMAGE_OFF_2 = ( EV_C_S + 24 );			// キャラクター画像非表示（フェード時間指定）
	public const int EV_C_POS = ( EV_C_S + 25 );					// キャラクター画像ポジション
	public const int EV_C_POS_2 = ( EV_C_S + 26 );					// キャラクター画像ポジション（フェード時間指定）
	/// <summary>
	/// MOVE codes 1227 to 1230 follow the same order as the four PLAYER_MOVE variants at 1202 to
	/// 1205. The wait code comes next at 1231.
	/// </summary>
	public const int EV_C_MOVE = ( EV_C_S + 27 );					// キャラクター移動（方向指定、距離補正無し）
	public const int EV_C_MOVE_2 = ( EV_C_S + 28 );					// キャラクター移動（方向指定、距離補正有り）
	public const int EV_C_MOVE_3 = ( EV_C_S + 29 );					// キャラクター移動（座標指定）
	public const int EV_C_MOVE_4 = ( EV_C_S + 30 );					// キャラクター移動（ブロック指定）
	public const int EV_C_MOVE_WAIT = ( EV_C_S + 31 );				// キャラクター移動終了待機
	/// <summary>
	/// Direction codes span offsets 32 to 37, which is 1232 to 1237.
	/// </summary>
	public const int EV_C_DIR = ( EV_C_S + 32 );					// キャラクター向きを変更（向き指定）
	public const int EV_C_DIR_2 = ( EV_C_S + 33 );					// キャラクター向きを変更（近いパーティが居る方へ）
	public const int EV_C_DIR_NPC = ( EV_C_S + 34 );				// キャラクター向きを変更（近いNPCが居る方へ）
	public const int EV_C_DIR_2_NPC = ( EV_C_S + 35 );				// 全てのキャラクター向きを変更（近いパーティが居る方へ）
	public const int EV_C_DIR_PLAYER = ( EV_C_S + 36 );				// プレイヤー向きを変更（向き指定）
	public const int EV_C_DIR_2_PLAYER = ( EV_C_S + 37 );			// 全てのキャラクター向きを変更（向き指定）
	public const int EV_C_STOP = ( EV_C_S + 38 );					// キャラクター移動を停止（現在移動中の移動が終了するまで処理停止）
	public const int EV_C_AUTO_MOVE_ON = ( EV_C_S + 39 );			// キャラクター自動移動ON
	public const int EV_C_AUTO_MOVE_OFF = ( EV_C_S + 40 );			// キャラクター自動移動OFF
	public const int EV_C_MOVE_SPEED = ( EV_C_S + 41 );				// キャラクター移動速度変更
	/// <summary>
	/// The collision pair is 1242 and 1243.
	/// </summary>
	public const int EV_C_COLL_ON = ( EV_C_S + 42 );				// キャラクターコリジョンON
	public const int EV_C_COLL_OFF = ( EV_C_S + 43 );				// キャラクターコリジョンOFF
	
	/// <summary>
	/// Evaluates to 1244 and lies inside the character range. Unlike EV_C_S, no other code in this
	/// class is built on it.
	/// </summary>
	public const int EV_C_CREATE_S = ( EV_C_S + 44 );				// キャラクターを生成
	public const int EV_C_CREATE_M = ( EV_C_S + 45 );				// キャラクターモデルを生成
	public const int EV_C_PARTY_POS_TO_NPC = ( EV_C_S + 46 );		// キャラクター位置をパーティの位置に合わせる（いつものやつ）
	public const int EV_C_SET_ANIM_SPEED = ( EV_C_S + 47 );			// アニメーションスピードの調整
	public const int EV_C_SHIFT_SPRITE = ( EV_C_S + 48 );			// キャラクターのスプライト（画像）切り替え
	/// <summary>
	/// Evaluates to 1249, the last character code. Values 1250 to 2199 are free.
	/// </summary>
	public const int EV_C_PLAYER_POS = ( EV_C_S + 49 );				// プレイヤーのキャラクター位置の調整
	
	//----------------------------------------------------------------------
	// マップ
	
	public const int EV_MAP_S = 2200;								// 開始
	/// <summary>
	/// Map codes span 800 values, from 2200 to 3000, and use offsets 0 to 24.
	/// </summary>
	public const int EV_MAP_E = 3000;								// 終了
	
	/// <summary>
	/// Evaluates to 2200, equal to EV_MAP_S and EV_C_E.
	/// </summary>
	public const int EV_MAP_CHANGE = ( EV_MAP_S + 0 );				// マップ変更
	public const int EV_MAP_CHANGE_2 = ( EV_MAP_S + 1 );			// マップ変更（フェード時間指定）
	public const int EV_MAP_SHOP_ON = ( EV_MAP_S + 2 );				// ショップ画面表示
	/// <summary>
	/// The effect load variants take 2203, 2204 and 2205, in the order plain, _2, _3.
	/// </summary>
	public const int EV_MAP_EFF_LOAD = ( EV_MAP_S + 3 );			// エフェクトロード
	public const int EV_MAP_EFF_LOAD_2 = ( EV_MAP_S + 4 );			// エフェクトロード（ローカル座標指定）
	public const int EV_MAP_EFF_LOAD_3 = ( EV_MAP_S + 5 );			// エフェクトロード（ローカル座標・回転指定）
	public const int EV_MAP_EFF_PLAY = ( EV_MAP_S + 6 );			// エフェクト再生
	public const int EV_MAP_EFF_PAUSE_ON = ( EV_MAP_S + 7 );		// エフェクト一時停止ON
	public const int EV_MAP_EFF_PAUSE_OFF = ( EV_MAP_S + 8 );		// エフェクト一時停止OFF
	public const int EV_MAP_EFF_MOVE = ( EV_MAP_S + 9 );			// エフェクトを移動
	public const int EV_MAP_EFF_END_WAIT = ( EV_MAP_S + 10 );		// エフェクト終了待機
	public const int EV_MAP_EFF_CHANGE = ( EV_MAP_S + 11 );			// エフェクトを再ロードして差し替える
	public const int EV_MAP_BGM_PLAY = ( EV_MAP_S + 12 );			// マップBGMを再生
	public const int EV_MAP_EFF_SHIFT_POS = ( EV_MAP_S + 13 );		// エフェクトを座標シフト
	public const int EV_MAP_GOTO_TITLE = ( EV_MAP_S + 14 );			// マップ画面遷移で強制的にタイトルへ
	/// <summary>
	/// The save UI codes are 2215 and 2216. The background alpha code for the same UI is 2219.
	/// </summary>
	public const int EV_MAP_SAVE_UI_ON = ( EV_MAP_S + 15 );			// セーブデータ選択UI
	public const int EV_MAP_SAVE_UI_WAIT = ( EV_MAP_S + 16 );		// セーブデータ選択UI待機
	public const int EV_MAP_QUEST_UPDATE = ( EV_MAP_S + 17 );		// クエストの情報を更新
	public const int EV_MAP_QUEST_SHOW_LABEL = ( EV_MAP_S + 18 );	// クエストの表示対象ラベルを設定
	public const int EV_MAP_SAVE_BACK_ALPHA = ( EV_MAP_S + 19 );	// セーブデータ選択UI背景の透過度を設定
	/// <summary>
	/// The review pair is 2220 and 2221.
	/// </summary>
	public const int EV_MAP_REVIEW_ON = ( EV_MAP_S + 20 );			// レビューシステムオン
	public const int EV_MAP_REVIEW_WAIT = ( EV_MAP_S + 21 );		// レビュー待機
	public const int EV_MAP_EFF_ALL_SHOW = ( EV_MAP_S + 22 );		// マップエフェクトを全て表示
	public const int EV_MAP_EFF_ALL_HIDE = ( EV_MAP_S + 23 );		// マップエフェクトを全て非表示
	/// <summary>
	/// Evaluates to 2224, the highest map code.
	/// </summary>
	public const int EV_MAP_CHECK_SKIP_REVIEW = ( EV_MAP_S + 24 );	// スキップ実行時のフェード完了時に評価ポイントチェック後レビュー実行

	//----------------------------------------------------------------------
	// パーティ
	
	public const int EV_PARTY_S = 3000;								// 開始
	/// <summary>
	/// Party codes use offsets 0 to 28 (3000 to 3028) of a 100-wide group.
	/// </summary>
	public const int EV_PARTY_E = 3100;								// 終了

	/// <summary>
	/// The add variants are 3000, 3001 and 3002. The release variants are 3004 and 3005, with
	/// EV_PARTY_CHANGE (3003) between them.
	/// </summary>
	public const int EV_PARTY_ADD = ( EV_PARTY_S + 0 );				// キャラクターを名前で指定して加入
	public const int EV_PARTY_ADD_2 = ( EV_PARTY_S + 1 );			// キャラクターをIDで指定して加入
	public const int EV_PARTY_ADD_3 = ( EV_PARTY_S + 2 );			// キャラクターをローカル変数の値を使用して加入
	public const int EV_PARTY_CHANGE = ( EV_PARTY_S + 3 );			// キャラクター変更
	public const int EV_PARTY_RELEASE = ( EV_PARTY_S + 4 );			// キャラクターを名前で指定して解除
	public const int EV_PARTY_RELEASE_2 = ( EV_PARTY_S + 5 );		// キャラクターをIDで指定して解除
	public const int EV_PARTY_CHARA_ENTRY = ( EV_PARTY_S + 6 );		// キャラクター編成（加入）
	public const int EV_PARTY_CHARA_REMOVE = ( EV_PARTY_S + 7 );	// キャラクター編成（解除）
	public const int EV_PARTY_CHARA_ON = ( EV_PARTY_S + 8 );		// キャラクターの死にオフ
	public const int EV_PARTY_CHARA_OFF = ( EV_PARTY_S + 9 );		// キャラクターの死にオン
	/// <summary>
	/// The four lock codes take 3010 to 3013, and each _2 follows its base.
	/// </summary>
	public const int EV_PARTY_CHARA_LOCK_ON = ( EV_PARTY_S + 10 );	// キャラクターのロックオン
	public const int EV_PARTY_CHARA_LOCK_ON_2 = ( EV_PARTY_S + 11 );	// キャラクターのロックオン
	public const int EV_PARTY_CHARA_LOCK_OFF = ( EV_PARTY_S + 12 );	// キャラクターのロックオフ
	public const int EV_PARTY_CHARA_LOCK_OFF_2 = ( EV_PARTY_S + 13 );	// キャラクターのロックオフ
	public const int EV_PARTY_CHARA_CHECK = ( EV_PARTY_S + 14 );	// キャラクターの加入チェック（ローカルT0～T3にチェック結果、いなければ-1）
	public const int EV_PARTY_CHARA_CHECK_2 = ( EV_PARTY_S + 15 );	// キャラクターのロックチェック（ローカルT0～T3にチェック結果、いなければ-1）
	/// <summary>
	/// EV_PARTY_EDIT_ON is 3016, and its _A, _B and _C siblings follow at 3017 to 3019.
	/// </summary>
	public const int EV_PARTY_EDIT_ON = ( EV_PARTY_S + 16 );		// 編成画面オン
	public const int EV_PARTY_EDIT_ON_A = ( EV_PARTY_S + 17 );		// 編成画面オン
	public const int EV_PARTY_EDIT_ON_B = ( EV_PARTY_S + 18 );		// 編成画面オン
	public const int EV_PARTY_EDIT_ON_C = ( EV_PARTY_S + 19 );		// 編成画面オン
	public const int EV_PARTY_EDIT_WAIT = ( EV_PARTY_S + 20 );		// 編成画面終了待機
	public const int EV_PARTY_EDIT_WAIT_2 = ( EV_PARTY_S + 21 );	// 編成画面終了待機
	public const int EV_PARTY_TEMP_CLAER = ( EV_PARTY_S + 22 );		// 編成画面テンポラリーのデータを初期化
	/// <summary>
	/// Init and copy each come in _A, _B and _C forms: init is 3023 to 3025 and copy is 3026 to
	/// 3028.
	/// </summary>
	public const int EV_PARTY_INIT_A = ( EV_PARTY_S + 23 );			// パーティ初期化
	public const int EV_PARTY_INIT_B = ( EV_PARTY_S + 24 );			// パーティ初期化
	public const int EV_PARTY_INIT_C = ( EV_PARTY_S + 25 );			// パーティ初期化
	public const int EV_PARTY_COPY_A = ( EV_PARTY_S + 26 );			// パーティ情報をコピー
	public const int EV_PARTY_COPY_B = ( EV_PARTY_S + 27 );			// パーティ情報をコピー
	public const int EV_PARTY_COPY_C = ( EV_PARTY_S + 28 );			// パーティ情報をコピー
	
	//----------------------------------------------------------------------
	// 戦闘
	
	public const int EV_BATTLE_S = 3100;							// 開始
	/// <summary>
	/// Battle codes span 3100 to 3500, but only 3100 to 3109 are assigned.
	/// </summary>
	public const int EV_BATTLE_E = 3500;							// 終了

	public const int EV_BATTLE_ENCOUNT = ( EV_BATTLE_S + 0 );		// 戦闘開始
	public const int EV_BATTLE_SET_DATA = ( EV_BATTLE_S + 1 );		// 戦闘データ設定
	public const int EV_BATTLE_WIN = ( EV_BATTLE_S + 2 );			// 戦闘に勝った時
	public const int EV_BATTLE_LOSE = ( EV_BATTLE_S + 3 );			// 戦闘に負けた時
	public const int EV_BATTLE_TALK = ( EV_BATTLE_S + 4 );			// 戦闘中に会話
	public const int EV_BATTLE_SET_ONLY = ( EV_BATTLE_S + 5 );		// 戦闘準備のみ行う
	public const int EV_BATTLE_SHOW_ENC_EFF = ( EV_BATTLE_S + 6 );	// エンカウント効果表示
	public const int EV_BATTLE_WAIT_ENC_EFF = ( EV_BATTLE_S + 7 );	// エンカウント効果の演出終了待ち
	/// <summary>
	/// Evaluates to 3108. EV_BATTLE_SET_WAIT follows at 3109.
	/// </summary>
	public const int EV_BATTLE_ENC_USE_PREV_SET = ( EV_BATTLE_S + 8 );	// 前に使ったエンカウントセットを使って戦闘開始
	public const int EV_BATTLE_SET_WAIT = ( EV_BATTLE_S + 9 );		// 戦闘準備待ち

	//----------------------------------------------------------------------
	// データ

	public const int EV_DATA_S = 3500;								// 開始
	/// <summary>
	/// Evaluates to 4500, the highest end value in this class, so every data code must stay below
	/// 4500.
	/// </summary>
	public const int EV_DATA_E = 4500;								// 終了

	/// <summary>
	/// These names have no EV_DATA_ prefix, but their values are still EV_DATA_S plus an offset,
	/// 3500 to 3504.
	/// </summary>
	public const int EV_MONEY_CHECK = ( EV_DATA_S + 0 );			// 金額チェック
	public const int EV_MONEY_LOST = ( EV_DATA_S + 1 );				// 金額を失う
	public const int EV_ADD_ITEM = ( EV_DATA_S + 2 );				// アイテム追加
	public const int EV_LEVEL_SET = ( EV_DATA_S + 3 );				// レベル設定
	/// <summary>
	/// Evaluates to 3504, the last data code.
	/// </summary>
	public const int EV_LEVEL_ADD = ( EV_DATA_S + 4 );				// レベル加算
}
