/*
 * Holds the shared state and the numeric vocabulary of the battle scene. The fields cover party
 * and enemy data, UI controllers and per-screen progress, and the integer codes cover turn states,
 * commands, buff kinds, the tutorial, result, game-over, escape and situation steps, auto-battle
 * decisions and delayed view actions. Most progress fields start at int.MaxValue or
 * float.MaxValue, which matches none of the step codes, so a screen reads as not started until a
 * real step is assigned. Index constants such as I_*, B_*, OBJ_* and CANVAS_* address slots in
 * shared arrays, and each *_LEN constant is one past the last slot. The nested classes and enums
 * at the end are readable aliases that resolve to the same numbers, so either name reaches the
 * same value.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;
using RedBlueGames.Tools.TextTyper;

/// <summary>バトルシーン</summary>
public partial class BattleScene : BaseScene
{
    /// <summary>シミュレート用シーン情報</summary>
    [SerializeField]
    public BattleSceneObject SelfData;

    /// <summary>
    /// Per-player UI controllers. Like the other array fields here, this starts null, so it has to
    /// be filled before any element is read.
    /// </summary>
    private PlayerUIController[] PlayerUIs = null;               // プレイヤーUIコントローラー
    /// <summary>
    /// Integer array of per-enemy values; it starts null and is separate from m_enemy_eff_objs,
    /// which holds GameObjects rather than ints.
    /// </summary>
    private int[] EnemyEffs = null;
    /// <summary>
    /// Enemy counterpart of PlayerUIs; it also starts null until the controllers are assigned.
    /// </summary>
    private EnemyUIController[] EnemyUIs = null;                // 敵UIコントローラー

    // 内部データ
    private PlayerData[] PlayerDatas = null;                    // プレイヤー情報
    /// <summary>
    /// Enemy state array, kept apart from EnemyUIs so the data and its controllers are held in
    /// separate arrays; starts null.
    /// </summary>
    private EnemyData[] EnemyDatas = null;                      // 敵情報

    /// <summary>
    /// Indexed by the OBJ_* constants 0 to 10, and eObject aliases five of those slots. OBJ_LEN of
    /// 11 is the matching length, so a new OBJ_* entry needs OBJ_LEN raised with it.
    /// </summary>
    private GameObject[] exObj;                                 // オブジェクト
    /// <summary>
    /// Indexed by the CANVAS_* constants. Slot 5 has no name, and CANVAS_LEN of 7 is one past
    /// CANVAS_OPTION_2 at 6; eCanvas aliases slots 1, 2 and 4.
    /// </summary>
    private CanvasGroup[] exCanvas;                             // オブジェクト(Canvases)
    /// <summary>
    /// Command buttons. COMMAND_ATTACK, COMMAND_SKILL and COMMAND_GUARD (0, 1, 2) name the three
    /// player commands, and the CMD_*_BTN_PATH strings give the child paths of the matching
    /// buttons.
    /// </summary>
    private ButtonExtendHoldAnimation[] CommandButtons = null;  // コマンドボタン
    /// <summary>
    /// A single parent option button, held apart from the OptionButtons array declared next.
    /// </summary>
    private ButtonBtlOptAnimation OptionParentButton = null;    // オプションボタン
    private ButtonController[] OptionButtons = null;            // オプションボタン
    /// <summary>
    /// Action order entries. The int state slot I_ACTION_ORDER_INDEX (6) is documented as the index
    /// into this array.
    /// </summary>
    private sActionOrder[] ActionOrders = null;                 // 行動順
    /// <summary>
    /// Number display controller; the NUMBER_VIEW_KIND_* values 0 to 5 name the kinds of number it
    /// can be asked to show.
    /// </summary>
    private BattleNumberCreator BattleNumberCtrl = null;        // ダメージなどの数字表示
    /// <summary>
    /// Pinch effect controller. The PINCHI_TARGET_KIND_* values 0 to 3 name placements, and 4 means
    /// the display is off.
    /// </summary>
    private RectPinchi PinchiCtrl = null;                       // ピンチ演出

    /// <summary>バトルの速度</summary>
    private int m_battle_speed;

    /// <summary>エンカウントID</summary>
    private int m_encount_id;

    /// <summary>敵エフェクトのオブジェクト</summary>
    private GameObject[] m_enemy_eff_objs;

    /// <summary>行動登録待ちかどうか</summary>
    private bool m_action_entry_wait;

    /// <summary>行動登録待ちの後に進むターン</summary>
    private int m_action_entry_wait_after_turn;

    /// <summary>バフの種類</summary>
    public const int BUFF_KIND_NORMAL = 0;
    /// <summary>
    /// BUFF_KIND_BAD through BUFF_KIND_MIASMA are public so other classes can name these kinds. The
    /// values run consecutively from BUFF_KIND_NORMAL at 0, so each one can serve directly as an
    /// index.
    /// </summary>
    public const int BUFF_KIND_BAD = 1;
    public const int BUFF_KIND_GOOD = 2;
    public const int BUFF_KIND_ANTI = 3;
    /// <summary>
    /// BUFF_KIND_MIND_EYE pairs with BUFF_MIND_EYE_LENGTH, the only per-kind count declared public.
    /// </summary>
    public const int BUFF_KIND_MIND_EYE = 4;
    public const int BUFF_KIND_MIASMA = 5;
    /// <summary>
    /// Count of buff kinds, one past BUFF_KIND_MIASMA at 5. A new kind has to take the value 6 and
    /// raise this to 7, or the range of kinds stops being contiguous.
    /// </summary>
    private const int BUFF_KIND_LENGTH = 6;

    /// <summary>バフの種類ごとの数</summary>
    private const int BUFF_NORMAL_LENGTH = 7;
    /// <summary>
    /// Slot counts per buff kind: normal 7, bad 11, good 5, anti 3, mind eye 5 and miasma 5, which
    /// total 36.
    /// </summary>
    private const int BUFF_BAD_LENGTH = 11;
    private const int BUFF_GOOD_LENGTH = 5;
    private const int BUFF_ANTI_LENGTH = 3;
    public const int BUFF_MIND_EYE_LENGTH = 5;
    private const int BUFF_MIASMA_LENGTH = 5;

    /// <summary>テスト用の敵情報</summary>
    private const int TEST_ENEMY_MIN_COUNT = 5;
    /// <summary>
    /// The test enemy count bounds differ by exactly one, 5 and 6, and TEST_ENEMY_KIND is 4.
    /// </summary>
    private const int TEST_ENEMY_MAX_COUNT = 6;
    private const int TEST_ENEMY_KIND = 4;
    /// <summary>
    /// Four float offsets in which only TEST_ENEMY_COR_03 is nonzero (-75f), so adding any of the
    /// other three changes nothing.
    /// </summary>
    private const float TEST_ENEMY_COR_00 = 0f;
    private const float TEST_ENEMY_COR_01 = 0f;
    private const float TEST_ENEMY_COR_02 = 0f;
    private const float TEST_ENEMY_COR_03 = -75f;
    /// <summary>
    /// The name TES_ENEMY_IDLE_ACTION is written as it stands; both it and TEST_BTN_FLASH_KIND are
    /// 0.
    /// </summary>
    private const int TES_ENEMY_IDLE_ACTION = 0;
    private const int TEST_BTN_FLASH_KIND = 0;

    /// <summary>コマンドの種類</summary>
    private const int COMMAND_ATTACK = 0;
    private const int COMMAND_SKILL = 1;
    private const int COMMAND_GUARD = 2;
    /// <summary>
    /// COMMAND_FIRST equals COMMAND_ATTACK at 0, so a selection that starts at COMMAND_FIRST starts
    /// on the attack command.
    /// </summary>
    private const int COMMAND_FIRST = 0;
    /// <summary>
    /// COMMAND_AUTO (3) and COMMAND_BUFF (4) come after the three player commands.
    /// eTurnTargetAction.All aliases 3, and eActionCalcTiming.View aliases 4.
    /// </summary>
    private const int COMMAND_AUTO = 3;
    private const int COMMAND_BUFF = 4;

    /// <summary>オートボタンのスプライト</summary>
    private const int AUTO_SPRITE_ON = 1;
    /// <summary>
    /// Auto button sprite numbers: 1 when auto is on, 0 when off.
    /// </summary>
    private const int AUTO_SPRITE_OFF = 0;

    /// <summary>スピードボタンのスプライト数</summary>
    private const int SPEED_SPRITE_MAX_COUNT = 3;

    /// <summary>パッシブの発動タイミング</summary>
    private const int PASSIVE_TIM_ACTION_PREV = 0;
    /// <summary>
    /// Passive trigger timings: 0 before an action and 1 after it.
    /// </summary>
    private const int PASSIVE_TIM_ACTION_NEXT = 1;

    /// <summary>
    /// CHECK_HALF_MAX_LENGTH is half of CHECK_MAX_LENGTH (5 of 10). The two are separate literals,
    /// so changing one leaves the other as it is.
    /// </summary>
    private const int CHECK_MAX_LENGTH = 10;
    private const int CHECK_HALF_MAX_LENGTH = 5;
    /// <summary>
    /// Length of a temporary calculation buffer, 15 entries, independent of the check lengths
    /// above.
    /// </summary>
    private const int TEMP_CALC_VALUE_LENGTH = 15;

    /// <summary>撃破の種類</summary>
    private const int KILL_KIND_ALL = 0;
    /// <summary>
    /// Kill kinds use 0 for all and 1, 2 and 4 for the rest. KILL_KIND_CR_EL is 4 and not 1|2 (3),
    /// so it is a separate value rather than the union of KILL_KIND_CR and KILL_KIND_EL.
    /// </summary>
    private const int KILL_KIND_CR = 1;
    private const int KILL_KIND_EL = 2;
    private const int KILL_KIND_CR_EL = 4;

    /// <summary>攻撃の種類</summary>
    private const int ATTACK_KIND_ALL = 0;
    /// <summary>
    /// Attack kinds use 0 for all and the distinct bits 1, 2, 4 and 8, so any of them can be
    /// combined without overlap. For example, ATTACK_KIND_SKILL | ATTACK_KIND_EL_GOOD gives 2|4 =
    /// 6.
    /// </summary>
    private const int ATTACK_KIND_NORMAL = 1;
    private const int ATTACK_KIND_SKILL = 2;
    private const int ATTACK_KIND_EL_GOOD = 4;
    private const int ATTACK_KIND_EL_BAD = 8;

    /// <summary>クリティカルの種類</summary>
    private const int CRITICAL_KIND_ALL = 0;
    /// <summary>
    /// Critical kinds and the avoid kinds below follow one pattern: 0 for all, 1 for normal attacks
    /// and 2 for skills.
    /// </summary>
    private const int CRITICAL_KIND_NORMAL = 1;
    private const int CRITICAL_KIND_SKILL = 2;

    /// <summary>回避の種類</summary>
    private const int AVOID_KIND_ALL = 0;
    private const int AVOID_KIND_NORMAL = 1;
    private const int AVOID_KIND_SKILL = 2;

    /// <summary>バフアイコンを切り替える時間</summary>
    private const float BUFF_ICON_CHANGE_TIME = 3f;

    /// <summary>上昇させる能力の種類</summary>
    private const int RATE_UP_KIND_ATTACK = 0;
    /// <summary>
    /// Eight stat kinds, numbered 0 to 7 in the order attack, guard, speed, split, stamina,
    /// critical rate, critical damage and avoid. Because they are consecutive from 0, they work as
    /// array indexes.
    /// </summary>
    private const int RATE_UP_KIND_GUARD = 1;
    private const int RATE_UP_KIND_SPEED = 2;
    private const int RATE_UP_KIND_SPLIT = 3;
    private const int RATE_UP_KIND_STAMINA = 4;
    private const int RATE_UP_KIND_CRITICAL_RATE = 5;
    private const int RATE_UP_KIND_CRITICAL_DAMAGE = 6;
    private const int RATE_UP_KIND_AVOID = 7;

    /// <summary>スキルの最大数</summary>
    public const int SKILL_MAX_LENGTH = 7;

    /// <summary>ターンの処理段階</summary>
    private const int TURN_CREATE_UI = 0;
    /// <summary>
    /// Turn states 0 to 6 are numbered in source order from UI creation through command setup and
    /// target selection to order calculation. No constant takes the value 7, so a state of 7
    /// matches none of these names.
    /// </summary>
    private const int TURN_INITIALIZE = 1;
    /// <summary>
    /// TURN_COMMAND_INIT_PREV (2) is aliased by TURN_TYPE.TURN_LOOP, and TURN_COMMAND_INIT (3) by
    /// eProceedID.TurnEntry.
    /// </summary>
    private const int TURN_COMMAND_INIT_PREV = 2;
    private const int TURN_COMMAND_INIT = 3;
    /// <summary>
    /// TURN_COMMAND (4) is VIEW_COURSE.本戦_行動選択, and TURN_TARGET_SELECT (5) is
    /// TURN_TYPE.SEL_ORDER_START.
    /// </summary>
    private const int TURN_COMMAND = 4;
    private const int TURN_TARGET_SELECT = 5;
    /// <summary>
    /// TURN_CALC_ORDER (6) is also VIEW_COURSE.リアクション.
    /// </summary>
    private const int TURN_CALC_ORDER = 6;
    /// <summary>
    /// End states 8 to 13 cover party wipe, enemy wipe, battle end, the step after it, result and
    /// game over. VIEW_COURSE aliases 10, 11 and 12 of them.
    /// </summary>
    private const int TURN_PARTY_DEAD = 8;
    private const int TURN_ENEMY_DEAD = 9;
    private const int TURN_BATTLE_END = 10;
    private const int TURN_BATTLE_END_AFTER = 11;
    private const int TURN_RESULT = 12;
    private const int TURN_GAMEOVER = 13;
    /// <summary>
    /// Values 14 to 19 are numbered after the end states even though some of them name steps of the
    /// running battle. Turn values only need to be distinct, not ordered.
    /// </summary>
    private const int TURN_ENEMY_EFF_LOAD_WAIT = 14;
    private const int TURN_CMD_PREV = 15;
    /// <summary>
    /// TURN_QUEST_EFF_INIT (16) is TURN_TYPE.TURN_WAIT.
    /// </summary>
    private const int TURN_QUEST_EFF_INIT = 16;
    private const int TURN_QUEST_EFF_AFTER = 17;
    private const int TURN_PASSIVE_PROC = 18;
    private const int TURN_TUTORIAL = 19;
    /// <summary>
    /// TURN_VIEW stands apart at 99, above every other turn value.
    /// </summary>
    private const int TURN_VIEW = 99;
    /// <summary>
    /// Event talk uses 60 and 61, and the calculation steps use 50 to 53. Both groups are declared
    /// after 99 but are numerically below it.
    /// </summary>
    private const int TURN_EVENT_TALK_INIT = 60;
    private const int TURN_EVENT_TALK_MAIN = 61;
    /// <summary>
    /// Calculation steps: 50 prev, 51 main, 52 buff and 53 after.
    /// </summary>
    private const int TURN_CALC_PROC_PREV = 50;
    private const int TURN_CALC_PROC_MAIN = 51;
    private const int TURN_CALC_PROC_BUFF = 52;
    private const int TURN_CALC_PROC_AFTER = 53;

    /// <summary>文字数カウンター</summary>
    private const int STR_LEN = 0;

    // int系内部変数のインデックス
    ///<summary>選択しているコマンドの種類(1.攻撃,2.防御,3.スキル)</summary>
    private const int I_SELECT_COMMAND_KIND = 0;

    ///<summary>コマンド選択時の選択プレーヤー</summary>
    private const int I_SELECT_COMMAND_PLAYER = 1;

    ///<summary>プレイヤー選択時の直前コマンド</summary>
    private const int I_PREV_SELECT_COMMAND = 2;

    ///<summary>プレイヤー選択時の直前オプション</summary>
    private const int I_PREC_SELECT_OPTION = 3;

    ///<summary>プレイヤー選択時の直前プレイヤー</summary>
    private const int I_PREV_SELECT_PLAYER = 4;

    ///<summary>コマンド入力の最初のプレイヤー番号(特定の演出をスキップさせるために)</summary>
    private const int I_COMMAND_PLAYER_FIRST = 5;

    ///<summary>行動順配列の参照インデックス</summary>
    private const int I_ACTION_ORDER_INDEX = 6;

    ///<summary>敵の数</summary>
    private const int I_ENEMY_COUNT = 7;

    ///<summary>使用スキルの一覧ウィンドウのインデックス</summary>
    private const int I_SKILL_LIST_INDEX = 8;

    ///<summary>パーティーの数</summary>
    private const int I_PLAYER_COUNT = 9;

    ///<summary>現在のターン数</summary>
    private const int I_TURN_COUNT = 10;

    ///<summary>Int配列の長さを知らせるためのmember</summary>
    private const int INT_LEN = 11;

    // float系内部変数のインデックス
    ///<summary>バフアイコンを変更させる時間</summary>
    private const int F_BUFF_UPDATE_TIME = 0;

    ///<summary>バフアイコン変更が終わており、次のターンが動くまでの時間</summary>
    private const int F_BUFF_UPDATE_NEXT_TIME = 1;

    ///<summary>Float配列の長さを知らせるためのmember</summary>
    private const int FLOAT_LEN = 2;

    // bool系内部変数のインデックス
    ///<summary>選択場所がコマンドならtrue、オプションならfalse</summary>
    private const int B_SELECT_FIRST = 0;

    ///<summary>コマンド決定後の最初の処理かどうか</summary>
    private const int B_COMMAND_FIRST_PROC = 1;

    ///<summary>オート状態かどうか</summary>
    private const int B_AUTO_MODE = 2;

    ///<summary>Bool配列の長さを知らせるためのmember</summary>
    private const int BOOL_LEN = 3;

    // ゲームオブジェクトのインデックス
    ///<summary>ボタンのキャンバスグループ</summary>
    private const int OBJ_BUTTON_CANVAS = 0;

    ///<summary>コマンドボタンのスペース</summary>
    private const int OBJ_BUTTON_COMMAND = 1;

    /// <summary>バトル画面の完全な背景を隠すのに使うオブジェクト</summary>
    private const int OBJ_BG_BACK_HIDE = 2;

    ///<summary>プレイヤー&オプションボタンのスペース</summary>
    private const int OBJ_BUTTON_BACK = 3;

    /// <summary>ボタンイベント発生時の画面薄暗くするのに使うオブジェクト</summary>
    private const int OBJ_BUTTON_BACK_HIDE = 4;

    /// <summary>敵UIのキャンバス</summary>
    private const int OBJ_E_UI_CANVAS = 5;

    ///<summary>プレイヤーUIのキャンバス</summary>
    private const int OBJ_P_UI_CANVAS = 6;

    ///<summary>ヘッダーメッセージの親</summary>
    private const int OBJ_HEADER_MESSAGE_PARENT = 7;

    ///<summary>コマンド選択カーソルのキャンバス</summary>
    private const int OBJ_BUTTON_COMMAND_CURSOL = 8;

    /// <summary>オート、スピード倍速、バフ情報ボタンの親</summary>
    private const int OBJ_BUTTON_OPTIPN_2 = 9;

    ///<summary>リザルトキャンバスの</summary>
    private const int OBJ_RESULT_CANVAS = 10;

    ///<summary>採用するオブジェクト配列の最大数を知らせるためのmember</summary>
    private const int OBJ_LEN = 11;

    // キャンバスのインデックス
    ///<summary>プレイヤーのUI</summary>
    private const int CANVAS_PLAYER_UI = 0;

    ///<summary>敵のUI</summary>
    private const int CANVAS_ENEMY_UI = 1;

    ///<summary>ヘッダーのメッセージ</summary>
    private const int CANVAS_HEADER_MESSAGE = 2;

    ///<summary>トークスペース</summary>
    private const int CANVAS_TALK = 3;

    ///<summary>コマンドボタン</summary>
    private const int CANVAS_COMMAND = 4;

    ///<summary>右側のボタンのスペースのキャンバス</summary>
    private const int CANVAS_OPTION_2 = 6;

    ///<summary>キャンバスの長さを知らせるためのmember</summary>
    private const int CANVAS_LEN = 7;

    /// <summary>採用するイベント会話文の上限数(LDシーンと条件を合わせるため)</summary>
    private const int EVENT_TALK_LIMIT_COUNT = 20;

    /// <summary>ミスの時に代入するダメージの数値</summary>
    private const int MISS_DAMAGE = -9999;

    /// <summary>オプション画面の時の、バトル画面を薄暗くさせる部分のデフォルトアルファ値</summary>
    private const float OPTION_BACK_HIDE_ALPHA_RATE = 0.78f;

    /// <summary>バトル終了時にスキップしてもいいかどうか</summary>
    private bool m_passive_eff_show_skip = false;

    /// <summary>パッシブスキル発生後に指定したいターン</summary>
    private int m_passive_next_turn = -1;

    /// <summary>演出再生のリクエストがされたかどうか</summary>
    private bool m_passive_view_request = false;

    /// <summary>効果時間有効なパッシブ対象か</summary>
    private bool m_passive_temp_success = false;

    /// <summary>プレイヤー、エネミー両方のパーティー配列から使用するインデックスを取得する</summary>
    private int m_passive_temp_array_index = 0;

    /// <summary>プレイヤーパーティー配列から使用するインデックスを取得する</summary>
    private int m_passive_temp_array_index_player = 0;

    /// <summary>エネミーパーティー配列から使用するインデックスを取得する</summary>
    private int m_passive_temp_array_index_enemy = 0;

    /// <summary>スキルの効果種類 掛ける、かかる、かかっている</summary>
    public const int SKILL_EFF_KIND_BUFF = 0;
    /// <summary>
    /// Skill effect kinds 0 to 2. Going by the order of the summary's three readings (applies, is
    /// applied, is under), these are BUFF, PROC and FLAG.
    /// </summary>
    public const int SKILL_EFF_KIND_PROC = 1;
    public const int SKILL_EFF_KIND_FLAG = 2;

    /// <summary>吸収属性</summary>
    private const int ABSORB_KIND_ELMENT_FIRE = 0;     // ともし火
    /// <summary>
    /// Absorb kinds: 0 to 5 are the six elements, 6 and 7 are the normal and skill attack kinds,
    /// and 8 is all.
    /// </summary>
    private const int ABSORB_KIND_ELMENT_WATER = 1;    // たまり水
    private const int ABSORB_KIND_ELMENT_EARTH = 2;    // 盛り砂
    private const int ABSORB_KIND_ELMENT_LIGHT = 3;    // 宿月晨
    private const int ABSORB_KIND_ELMENT_DARK = 4;     // 堕流黒
    private const int ABSORB_KIND_ELMENT_NORMAL = 5;   // 混溟
    private const int ABSORB_KIND_NORMAL_ATTACK = 6;   // 普通攻撃
    private const int ABSORB_KIND_SKILL_ATTACK = 7;    // スキル攻撃
    /// <summary>
    /// ABSORB_KIND_ALL is 8, one past the skill attack kind, so the nine values 0 to 8 cover every
    /// absorb entry.
    /// </summary>
    private const int ABSORB_KIND_ALL = 8;             // 全部

    /// <summary>種族の最大数</summary>
    public const int TRIBE_MAX_LENGTH = 2;

    /// <summary>被疑が上書きかどうかの情報が代入された</summary>
    private bool m_calcbuf_initialize = false;

    /// <summary> CalculateBufferAnalyzeを行った回数。4回行ったらCalculateBufferを完全初期化する </summary>
    private int m_calcbuf_proc_count = 0;

    /// <summary>エスケープカーソルの種類</summary>
    private const int ESC_CUR_KIND_SEL = 0;     // 選択中
    /// <summary>
    /// Cursor kinds and button kinds both use 0 for the selecting step and 1 for the confirm step,
    /// so the same number reads the same way in either field.
    /// </summary>
    private const int ESC_CUR_KIND_CHECK = 1;   // エスケープ選択中

    /// <summary>エスケープボタンの種類</summary>
    private const int ESC_BTN_KIND_SEL = 0;     // 選択
    private const int ESC_BTN_KIND_CHECK = 1;   // 確認

    /// <summary>エスケープ確認部分のオブジェクトのパス</summary>
    private const string ESC_CHECK_SPACE = "CheckSpace";
    /// <summary>エスケープ確認文字のテキストコンポーネントのパス</summary>
    private const string ESC_CHECK_TEXT = "CheckSpace/Text";
    /// <summary>エスケープ確認のYESボタンのテキストコンポーネントのパス</summary>
    private const string ESC_CHECK_BTN_YES_TEXT = "CheckSpace/yes/Text";
    /// <summary>エスケープ確認のNOボタンのテキストコンポーネントのパス</summary>
    private const string ESC_CHECK_BTN_NO_TEXT = "CheckSpace/no/Text";
    /// <summary>エスケープ選択肢を選んだ後の結果を表示するオブジェクトのパス</summary>
    private const string ESC_RESULT_SPACE = "ResultSpace";
    /// <summary>エスケープ選択肢を選んだ後の結果を表示するテキストコンポーネントのパス</summary>
    private const string ESC_RESULT_TEXT = "ResultSpace/Text";
    /// <summary>エスケープの種類</summary>
    private const int ESC_CEHCK_KIND_NONE = 0;          // 非確認中
    /// <summary>
    /// ESC_CHECK_KIND_ESC (1) and ESC_CHECK_KIND_ESC_SUCCESS (3) carry the same note but are
    /// different values. A comparison has to name the exact constant rather than treat the two as
    /// one.
    /// </summary>
    private const int ESC_CHECK_KIND_ESC = 1;           // 逃げて次のシーンへ進む
    private const int ESC_CHECK_KIND_GIVEUP = 2;        // 死ぬ
    private const int ESC_CHECK_KIND_ESC_SUCCESS = 3;   // 逃げて次のシーンへ進む

    /// <summary>オプション画面のオブジェクト</summary>
    [SerializeField]
    private GameObject m_esc_window;

    /// <summary>
    /// Escape flags all start false; m_esc_proc marks the escape flow as active.
    /// </summary>
    private bool m_esc_proc = false;    // エスケープ処理中か？
    /// <summary>
    /// Starts at int.MaxValue, which equals none of the escape check kinds 0 to 3. It therefore
    /// reads as no choice made yet, distinct even from ESC_CEHCK_KIND_NONE at 0.
    /// </summary>
    private int m_esc_check_proc = int.MaxValue;   // 選択中の行動
    private bool m_esc_success = false;     // 逃げられるかどうか
    /// <summary>
    /// Starts false, so no turn advance is pending when the escape flow begins.
    /// </summary>
    private bool m_esc_next_turn = false;   // 次のターンに行くかどうか
    /// <summary>ハードキーのカーソル移動用のエントリー情報</summary>
    private HardkeyCursolEntry m_esc_hard = null;
    /// <summary>エスケープの選択肢カーソル（OKを選択しているか、NOを選択しているか</summary>
    private int m_esc_cur_kind = ESC_CUR_KIND_SEL;
    /// <summary>エスケープ選択肢のどちらのボタンが選ばれたか</summary>
    private int m_esc_btn_kind = ESC_BTN_KIND_SEL;

    /// <summary>クエストインフォ時のエフェクト再生中処理番号</summary>
    private int m_quest_eff_enemy_index = int.MaxValue;

    /// <summary>クエストインフォ時のエフェクト再生中状態</summary>
    private bool m_quest_eff_proc = false;

    /// <summary>クエストインフォ時のズームインにかかる時間</summary>
    private const float QUEST_EFF_ZOOM_IN_TIME = 0.5f;
    /// <summary>クエストインフォ時のズームイン時の移動後スケール</summary>
    private const float QUEST_EFF_ZOOM_IN_RATE = 1.3f;
    /// <summary>クエストインフォ時の他キャラクターの徐々に黒くなってUIが置き換わることにかかる時間</summary>
    private const float QUEST_EFF_BF_COLOR_INT = 0.5f;
    /// <summary>クエストインフォ時のズームアウトにかかる時間</summary>
    private const float QUEST_EFF_ZOOM_OUT_TIME = 0.3f;
    /// <summary>クエストインフォ時のズームアウト時の移動後スケール</summary>
    private const float QUEST_EFF_ZOOM_OUT_RATE = 1f;
    /// <summary>クエストインフォ時の他キャラクターの徐々に明るくなって敵UIが置き換わることにかかる時間</summary>
    private const float QUEST_EFF_BF_COLOR_OUT = 1f;

    /// <summary>クエストインフォ時の、選択敵の名前と別プレイヤー以外のUIが暗くなった画面で待機している時間</summary>
    private const float QUEST_EFF_WAIT_TIME = 3.0f;

    /// <summary>敵選択時に他を暗くするアルファ値</summary>
    private const float ENEMY_SELECT_OTHER_DARK_ALPHA = 0.4f;

    /// <summary>
    /// Four target-selection flags, all false at start; m_target_sel_index below starts at 0, the
    /// first candidate.
    /// </summary>
    private bool m_target_sel_enemy = false;        // 選択は味方が可能か
    private bool m_target_sel_self_only = false;    // 自身のみ選択可能か
    private bool m_target_sel_all = false;          // 選択は全員が可能か
    private bool m_target_sel_dead_only = false;    // 選択は死亡者のみ可能か
    /// <summary>ターゲット選択中のインデックス番号</summary>
    private int m_target_sel_index = 0;             // ターゲット番号

    /// <summary>
    /// SerializeField exposes the private tutorial canvas to the Unity inspector, so it is set in
    /// the scene rather than by code here.
    /// </summary>
    [SerializeField]
    private GameObject m_tuto_canvas;
    /// <summary>処理ごとのステップ</summary>
    private const int TUTO_PROC_INIT = 0;           // 処理初期化
    /// <summary>
    /// Tutorial steps 0 to 6, in the order of their notes: init, back fade, arrow move, wait before
    /// the button, button, short wait after it is pressed, and end.
    /// </summary>
    private const int TUTO_PROC_BACK_FADE = 1;      // バックのフェードイン
    private const int TUTO_PROC_ARROW_MOVE = 2;     // 矢印が点滅し移動する矢印移動
    private const int TUTO_PROC_BTN_WAIT = 3;       // ボタン表示前の待機
    private const int TUTO_PROC_BTN = 4;            // OKボタンが最前面に移動
    private const int TUTO_PROC_BTN_AFTER = 5;      // OKボタンを押した後の短い待機時間
    private const int TUTO_PROC_END = 6;            // 点滅終了
    /// <summary>
    /// Starts at int.MaxValue, outside 0 to 6, so no tutorial step is active until one is assigned.
    /// </summary>
    private int m_tuto_proc = int.MaxValue;          // 処理番号

    /// <summary>バックのフェードにかかる時間</summary>
    private const float TUTO_BACK_FADE_TIME = 0.15f;
    /// <summary>バックのフェードの最大アルファ値</summary>
    private const float TUTO_BACK_FADE_MAX = 0.7058824f;

    /// <summary>終了フェードにかかる時間</summary>
    private float m_turo_end_time = float.MaxValue;  // 終了フェード終了時間

    /// <summary>説明の対象の種類</summary>
    private int m_tuto_target;

    /// <summary>耐性でない部分を説明する場合、キャラクターやボタンを強調することになるがその先の対象の種類</summary>
    private const int TUTO_TARGET_QUEST = 0;    // クエスト情報
    /// <summary>
    /// Tutorial targets 0 to 3. The trailing notes on eLocaleTextNames pair each target with one
    /// text entry.
    /// </summary>
    private const int TUTO_TARGET_SITUATION = 1; // シチュエーション情報
    private const int TUTO_TARGET_ORDER = 2;     // オーダーボード
    private const int TUTO_TARGET_SP = 3;       // スキル使用者特定のためのSP画像上のボタン

    /// <summary>強調する部分を選択する時のターゲット数（選択肢の範囲を表現するLengthに使う）</summary>
    private const int TURO_TARGET_LENGTH = 3;   // ターゲットの最大数

    /// <summary>対象を示す選択肢をハードキーで移動させるときにつかうカーソル情報</summary>
    private const int TURO_CUR_KIND = 0;        // カーソル状態　選択
    /// <summary>
    /// TURO_CUR_KIND and TURO_BTN_KIND are both 0, a single cursor group and a single button group
    /// for the tutorial.
    /// </summary>
    private const int TURO_BTN_KIND = 0;

    /// <summary>説明画面のオブジェクトのパス</summary>
    private const string TUTO_BACK_FILTER = "back_filter";
    /// <summary>
    /// Child names under the tutorial canvas. TUTO_WINDOW_TEXT is a slash-separated path that
    /// reaches two levels below scroll_view.
    /// </summary>
    private const string TURO_CREATE_SPACE = "create_space";
    private const string TUTO_ARROW = "arrow";
    private const string TUTO_WINDOW = "window";
    private const string TUTO_WINDOW_BTN = "ok";
    private const string TUTO_WINDOW_SCROLL = "scroll_view";
    private const string TUTO_WINDOW_TEXT = "scroll_view/content/text";
    private const string TUTO_ORDER_FRAME_PATH = "frame";
    private const string TUTO_ORDER_CHARA_PATH = "ImageSpace";

    /// <summary>レバーナビ説明中の後ろを黒塗りにするイメージのコンポーネント</summary>
    private UnityEngine.UI.Image m_tuto_filter = null;  // ターゲットがキャラの時使用

    /// <summary>複数のターゲットを指示するときに使われる矢印でUICanvasのトランスフォームコンポーネント</summary>
    private RectTransform m_tuto_arrow = null;      // ターゲットが複数時使用
    /// <summary>矢印がターゲット時間の座標から動ける幅</summary>
    private const float TUTO_ARROW_SPEED = 110f;    // 上下に動く速度
    /// <summary>矢印がターゲットは座標を中心にどれくらいの幅を動くか</summary>
    private const float TUTO_ARROW_RANGE = 25f;     // 矢印が動ける幅
    /// <summary>複数の指示対象にどの程度近づいてほしいかの回数</summary>
    private const float TUTO_ARROW_MOVE_COUNT = 6f; // 上下に動いていい回数

    /// <summary>ボタン表示前の待機時間</summary>
    private const float TUTO_BTN_WAIT_TIME = 1.5f;
    /// <summary>OKボタンを押した後の待機時間</summary>
    private const float TUTO_BTN_AFTER_WAIT = 0.15f;
    /// <summary>終了までの時間</summary>
    private const float TUTO_END_TIME = 0.25f;
    /// <summary>説明のスクロール速度</summary>
    private const float TUTO_SCROLL_SPEED = 15f;

    /// <summary>対象の指示が最大に動いた座標</summary>
    private float m_tuto_arrow_max = float.MaxValue;    // 上下に動ける終端
    /// <summary>対象の指示が最小に動いた座標</summary>
    private float m_tuto_arrow_min = float.MaxValue;    // 上下に動ける終端
    /// <summary>対象の指示が動いた方向（正が上、負が下</summary>
    private bool m_tuto_arrow_sign = false;     // 初期位置からの方向（上か下か）
    /// <summary>移動回数カウント（指定回数になったら動く処理を終了する</summary>
    private int m_tuto_move_count = int.MaxValue;   // 動いた回数

    /// <summary>説明を表示させるスクロールビューのスクリプト</summary>
    private ScrollRectCustom m_tuto_scroll = null;

    /// <summary>説明が終了したことを報告するハードキー情報</summary>
    private HardkeyCursolEntry m_tuto_hard = null;

    /// <summary>BTN_KINDのResult部分</summary>
    private const int RESULT_CUR_KIND_DIALOG = 0;
    /// <summary>
    /// RESULT_CUR_KIND_DIALOG and RESULT_BTN_KIND_DIALOG are both 0, one cursor group and one
    /// button group for the result dialog.
    /// </summary>
    private const int RESULT_BTN_KIND_DIALOG = 0;

    /// <summary>リザルト画面の獲得物、取り出したいデータをパスによって変えるため使うパス</summary>
    private const string RESULT_ITEM_ICON_PATH = "icon";
    /// <summary>
    /// The item name sits under the icon, so this path repeats RESULT_ITEM_ICON_PATH as its prefix.
    /// Renaming the icon child means changing both strings.
    /// </summary>
    private const string RESULT_ITEM_NAME_PATH = "icon/name";
    private const string RESULT_ITEM_COUNT_PATH = "count";

    /// <summary>リザルト画面の進行部分</summary>
    private const int RESULT_PROC_INIT = 0;         // 進行初期化
    /// <summary>
    /// Result steps 0 to 6 run from init and fade-in to the dialog fade-out. m_result_proc starts
    /// at int.MaxValue, so no step is active until one is set.
    /// </summary>
    private const int RESULT_PROC_FADE_IN = 1;      // リザルトフェードイン
    private const int RESULT_PROC_DATA_ADD = 2;     // キャラクターのEXPが増えれていく処理
    private const int RESULT_PROC_DIALOG_INIT = 3;  // 獲得スキル発動の確認画面設定
    private const int RESULT_PROC_DIALOG_FADE_IN = 4;   // 確認画面フェードイン
    private const int RESULT_PROC_DIALOG = 5;       // 確認画面
    private const int RESULT_PROC_DIALOG_FADE_OUT = 6;  // 確認画面フェードアウト

    /// <summary>リザルト画面の種類のセットする値:テキスト</summary>
    private UnityEngine.UI.Text m_result_gold_text = null;
    /// <summary>リザルト画面の各フェードインが終わるまでにかかる時間</summary>
    private const float RESULT_FADE_INT_TIME = 0.2f;
    /// <summary>リザルト画面のデータ追加にかかる時間</summary>
    private const float RESULT_DATA_ADD_TIME = 1.5f;
    /// <summary>リザルト画面のレベルアップにかかる時間</summary>
    private const float RESULT_LEVEL_UP_TIME = 0.3f;
    /// <summary>リザルト画面の獲得スキルの確認画面のフェードインにかかる時間</summary>
    private const float RESULT_DIALOG_FADE_IN_TIME = 0.2f;
    /// <summary>リザルト画面の獲得スキルの確認画面のフェードアウトにかかる時間</summary>
    private const float RESULT_DIALOG_FADE_OUT_TIME = 0.1f;
    /// <summary>確認画面の表示完了後に操作されるまで待つ時間</summary>
    private const float RESULT_DIALOG_WAIT_TIME = 0.7f;

    /// <summary>リザルト画面の必要情報表示用アイテムスクロールのキャンセルに使うオブジェクトのパス</summary>
    private const string RESULT_TOUCH_CANCEL_BTN = "Panel/window/ItemSpace/touch_cancel_area";
    /// <summary>リザルト画面の必要情報表示用アイテムスクロールをクリックしてから、クリック検知可能な状態になるまでの時間</summary>
    private const float RESULT_ITEM_SCROLL_TOUCH_AFTER_CLICK_CANCEL = 0.5f;

    /// <summary>リザルト画面のメインキャラのパス</summary>
    private const string RESULT_CHARA_MAIN_CHIP_PATH = "chip";
    /// <summary>リザルト画面のサブキャラのパス</summary>
    private const string RESULT_CHARA_SUB_CHIP_PATH = "chip_mask/chip";
    /// <summary>リザルト画面の名前(連続使用箇所あるため)のパス</summary>
    private const string RESULT_CHARA_NAME_PATH = "name";
    /// <summary>リザルト画面のレベル(連続使用箇所あるため)のパス</summary>
    private const string RESULT_CHARA_LEVEL_PATH = "level";
    /// <summary>リザルト画面の属性(連続使用箇所あるため)のパス</summary>
    private const string RESULT_CHARA_ELEMENT_PATH = "element";
    /// <summary>リザルト画面のレベルアップ矢印のパス</summary>
    private const string RESULT_CHARA_UP_ARROW_PATH = "up_arrow";
    /// <summary>リザルト画面のレベルアップテキストのパス</summary>
    private const string RESULT_CHARA_UP_TEXT_PATH = "levelup";
    /// <summary>リザルト画面のバーのパス</summary>
    private const string RESULT_CHARA_BAR_PATH = "exp_bg/exp_gauge";
    /// <summary>リザルト画面の経験値テキストのパス</summary>
    private const string RESULT_CHARA_EXP_PATH = "exp_value";

    /// <summary>リザルト画面のレベルアップテキストのメインのキャラの座標が連続のため座標の基準にも使う</summary>
    private const float RESULT_UP_ARROW_DISTANCE_MAIN = 12;
    /// <summary>リザルト画面のレベルアップテキストのサブのキャラの座標が連続のため座標の基準にも使う</summary>
    private const float RESULT_UP_ARROW_DISTANCE_SUB = 12;
    /// <summary>リザルト画面のレベルアップ矢印のメインのキャラの座標が連続のため座標の基準にも使う</summary>
    private const float RESULT_UP_TEXT_DISTANCE_MAIN = 12;
    /// <summary>リザルト画面のレベルのメインのキャラの座標が連続のため座標の基準にも使う</summary>
    private const float RESULT_LEVEL_TEXT_DISTANCE_MAIN = 6;
    /// <summary>リザルト画面のレベルのサブのキャラの座標が連続のため座標の基準にも使う</summary>
    private const float RESULT_LEVEL_TEXT_DISTANCE_SUB = 6;

    /// <summary>リザルト画面のレベルアップ矢印の状態が表示状態になるまでに経過させる割合（多いほど待機時間が長くなる</summary>
    private const float RESULT_UP_FADE_IN_RATE = 0.2f;
    /// <summary>リザルト画面のレベルアップ矢印の状態が非表示状態になるまでに経過させる割合（多いほど待機時間が長くなる</summary>
    private const float RESULT_UP_FADE_OUT_RATE = 0.9f;

    /// <summary>確認画面をリザルト画面から出すためのボタンのパス</summary>
    private const string RESULT_DIALOG_BTN = "window/confirm";

    /// <summary>確認画面のOKボタンのパス</summary>
    private const string RESULT_DIALOG_OK_PATH = "window/confirm";

    /// <summary>リザルトの処理進行段階番号</summary>
    private int m_result_proc = int.MaxValue;

    /// <summary>リザルト各フェードインが終わるまでに経過した時間</summary>
    private float m_result_proc_time = float.MaxValue;
    /// <summary>獲得スキル発動確認画面を表示してから閉じるまでのスキップできない時間</summary>
    private float m_result_proc_end_time = float.MaxValue;

    /// <summary>リザルト画面の表示/非表示を設定するCanvasGroup</summary>
    private CanvasGroup m_result_group = null;

    /// <summary>獲得できたゴールドの数（即時表示用
    /// </summary>
    private int m_result_get_gold = int.MaxValue;

    /// <summary>獲得できた経験値の数（即時表示用</summary>
    private int m_result_get_exp = int.MaxValue;

    /// <summary>獲得できた経験値の数（経験値が増えていく時用</summary>
    private int m_result_get_backup_exp = int.MaxValue;

    /// <summary>獲得したアイテムのidリスト</summary>
    private List<int> m_result_get_item_ids = null;

    /// <summary>獲得したアイテムの数のリスト</summary>
    private List<int> m_result_get_item_counts = null;

    /// <summary>リザルト画面の経験値テキスト</summary>
    private UnityEngine.UI.Text[] m_result_exp_texts = null;

    /// <summary>リザルト画面のメインのレベルテキスト</summary>
    private UnityEngine.UI.Text[] m_result_level_main_texts = null;

    /// <summary>リザルト画面のサブのレベルテキスト</summary>
    private UnityEngine.UI.Text[] m_result_level_sub_texts = null;

    /// <summary>リザルト画面のメインのレベルテキストのy座標
    /// </summary>
    private float m_result_level_main_text_pos_y = float.MaxValue;

    /// <summary>リザルト画面のサブのレベルテキストのy座標</summary>
    private float m_result_level_sub_text_pos_y = float.MaxValue;

    /// <summary>リザルト画面のメインの未処理経験値ゲージ</summary>
    private UnityEngine.UI.Image[] m_result_bar_main_images = null;

    /// <summary>リザルト画面のサブの未処理経験値ゲージ</summary>
    private UnityEngine.UI.Image[] m_result_bar_sub_images = null;

    /// <summary>リザルト画面のメインの未処理経験値ゲージの横サイズ</summary>
    private float m_result_bar_main_image_width = float.MaxValue;

    /// <summary>リザルト画面のサブの未処理経験値ゲージの横サイズ</summary>
    private float m_result_bar_sub_image_width = float.MaxValue;

    /// <summary>リザルト画面のメインのレベルアップ矢印</summary>
    private UnityEngine.UI.Image[] m_result_up_arrow_main_images = null;

    /// <summary>リザルト画面のサブのレベルアップ矢印</summary>
    private UnityEngine.UI.Image[] m_result_up_arrow_sub_images = null;

    /// <summary>リザルト画面のメインのレベルアップ矢印のy座標</summary>
    private float m_result_up_arrow_main_image_pos_y = float.MaxValue;

    /// <summary>リザルト画面のサブのレベルアップ矢印のy座標</summary>
    private float m_result_up_arrow_sub_image_pos_y = float.MaxValue;

    /// <summary>リザルト画面のメインのレベルアップテキスト</summary>
    private UnityEngine.UI.Image[] m_result_up_text_images = null;

    /// <summary>リザルト画面のレベルアップテキストのy座標</summary>
    private float m_result_up_text_image_pos_y = float.MaxValue;

    /// <summary>獲得した経験値増加処理で現在のレベル表示バッファ（メイン用</summary>
    private int[] m_result_now_level_main = null;

    /// <summary>獲得した経験値増加処理で現在のレベル表示バッファ（サブ用</summary>
    private int[] m_result_now_level_sub = null;

    /// <summary>獲得した経験値増加処理で現在の経験値量バッファ（メイン用</summary>
    private int[] m_result_now_exp_main = null;

    /// <summary>獲得した経験値増加処理で現在の経験値量バッファ（サブ用</summary>
    private int[] m_result_now_exp_sub = null;

    /// <summary>獲得した経験値増加処理でレベルアップ処理を完了したかどうかの判定で使うバッファ（メイン用</summary>
    private bool[] m_result_level_up_proc_main = null;

    /// <summary>獲得した経験値増加処理でレベルアップ処理を完了したかどうかの判定で使うバッファ（サブ用</summary>
    private bool[] m_result_level_up_proc_sub = null;

    /// <summary>レベルアップ処理に使ったバッファ（メイン用</summary>
    private float[] m_result_level_up_time_main = null;

    /// <summary>レベルアップ処理に使ったバッファ（サブ用</summary>
    private float[] m_result_level_up_time_sub = null;

    /// <summary>レベル表示中の経過時間バッファ（メイン用</summary>
    private float[] m_result_level_up_end_time_main = null;

    /// <summary>レベル表示中の経過時間バッファ（サブ用</summary>
    private float[] m_result_level_up_end_time_sub = null;

    /// <summary>経験値ゲージバーのリザルト処理開始前の割合バッファ（メイン用</summary>
    private int[] m_result_prev_rate_main = null;

    /// <summary>経験値ゲージバーのリザルト処理開始前の割合バッファ（サブ用</summary>
    private int[] m_result_prev_rate_sub = null;

    /// <summary>リザルト計算で実際に増加させる経験値量のバッファ（メイン用</summary>
    private int[] m_result_total_exp_main = null;

    /// <summary>リザルト計算で実際に増加させる経験値量のバッファ（サブ用</summary>
    private int[] m_result_total_exp_sub = null;

    /// <summary>経験値をためていく処理を計算中かどうか</summary>
    private bool m_result_data_add_proc = false;

    /// <summary>獲得スキルの確認画面の表示を制御するCanvasGroup</summary>
    private CanvasGroup m_result_dialog_group = null;

    /// <summary>獲得スキルの確認画面アタッチスロット系を表示させたいときに調整する親オブジェクト</summary>
    private UnityEngine.GameObject m_result_dialog_slot_space = null;

    /// <summary>獲得スキルの確認画面スキル系を表示させたいときに調整する親オブジェクト</summary>
    private UnityEngine.GameObject m_result_dialog_skill_space = null;

    /// <summary>獲得したスキル発動の確認画面を表示した時に確認するキャラクターのインデックス番号</summary>
    private int m_result_check_dialog_chara_id = int.MaxValue;

    /// <summary>獲得したスキル発動の確認画面を表示した時に確認する情報（MasterデータのUniqueIdまたはm_result_skillsのインデックス番号）</summary>
    private int m_result_check_dialog_index = int.MaxValue;

    /// <summary>獲得したスキル発動の確認画面で表示させるスキル確認時に使用するスキルUIを検索するためのID</summary>
    private int m_result_check_dialog_id = int.MaxValue;

    /// <summary>獲得したスキル発動の確認画面で使っている処理の状態（確認中はDialog_In_Check以外の値になる
    /// </summary>
    private int m_result_check_dialog_kind = 0;

    /// <summary>抜けられるまでのクリック間隔をつけるためのフラグ</summary>
    private bool m_result_item_scroll_cancel = false;

    /// <summary>クリック可能になるまで待機するための経過時間</summary>
    private float m_result_itme_scroll_touch_after_click_cancel = int.MaxValue;

    /// <summary>リザルト画面のキーバインドして確認画面を閉じるのに使う情報</summary>
    private HardkeyCursolEntry m_result_hard = null;

    /// <summary>ModelingItemの多列表示のスクロールのスクリプト</summary>
    private ScrollRectCustom m_result_scroll = null;

    /// <summary>Update時に描写させる処理が完了しているかのflag</summary>
    private bool m_result_dialog_wait = false;

    /// <summary>BattleSceneのパーティー壊滅部分が使ういくつかのバターンパス用インデックス</summary>
    private const int GAMEOVER_CUR_KIND_SEL = 0;
    /// <summary>
    /// Game-over cursor kinds and button kinds both use 0 for the select step and 1 for the confirm
    /// step.
    /// </summary>
    private const int GAMEOVER_CUR_KIND_CHECK = 1;
    private const int GAMEOVER_BTN_KIND_SEL = 0;
    private const int GAMEOVER_BTN_KIND_CHECK = 1;

    /// <summary>BattleSceneのパーティー壊滅部分の表示非表示を制御させるモデルオブジェクト</summary>
    private GameObject m_gameover_space = null;

    /// <summary>BattleSceneのパーティー壊滅部分の表示非表示を制御させるCanvasGroup</summary>
    private CanvasGroup m_gameover_btn_grop = null;

    /// <summary>BattleSceneのパーティー壊滅部分の表示非表示を制御させるCanvasGroup（確認画面
    /// </summary>
    private CanvasGroup m_gameover_check_window = null;

    /// <summary>BattleSceneのパーティー壊滅部分の実際に動いている処理を見分ける情報</summary>
    private const int GAMEOVER_PROC_KIND_INITIALIZE = 0;            // 処理初期化
    /// <summary>
    /// Game-over steps 0 to 7, in flow order per their notes: init, background hidden, buttons
    /// fade, choosing, confirm shown, confirm choice, confirm hidden, and revival fade.
    /// </summary>
    private const int GAMEOVER_PROC_KIND_BACK_HIDE = 1;             // 見えなくなった
    private const int GAMEOVER_PROC_KIND_BTN_FADE = 2;              // ボタンフェード
    private const int GAMEOVER_PROC_KIND_BTN_SELECT = 3;            // ボタン選択中
    private const int GAMEOVER_PROC_KIND_CHECK_SHOW = 4;            // 確認メッセージ表示
    private const int GAMEOVER_PROC_KIND_CHECK = 5;                 // 確認メッセージ選択中
    private const int GAMEOVER_PROC_KIND_CHECK_HIDE = 6;            // 確認メッセージ非表示
    private const int GAMEOVER_PROC_KIND_REVIVAL_FADE = 7;          // 画面フェード
    /// <summary>
    /// Unlike most step fields here, this starts at GAMEOVER_PROC_KIND_INITIALIZE (0) rather than
    /// int.MaxValue, so it already sits on the first step.
    /// </summary>
    private int m_gameover_proc = GAMEOVER_PROC_KIND_INITIALIZE;    // 処理ステップ

    /// <summary>BattleSceneのパーティー壊滅の選択種類</summary>
    private const int GAMEOVER_BTN_KIND_TITLE_BACK = 0;     // タイトルに戻る
    /// <summary>
    /// Choices are 0 for title, 1 for retry and 2 for revival.
    /// </summary>
    private const int GAMEOVER_BTN_KIND_RETRY = 1;          // リトライ
    private const int GAMEOVER_BTN_KIND_REVIVAL = 2;        // 復活
    /// <summary>
    /// Defaults to GAMEOVER_BTN_KIND_TITLE_BACK (0), the first choice.
    /// </summary>
    private int m_gameover_btn_select = GAMEOVER_BTN_KIND_TITLE_BACK;   // 選択ボタンインデックス番号

    /// <summary>BattleSceneのパーティー壊滅の背景ガードの不透明度変化間隔</summary>
    private const float GAMEOVER_BACKHIDE_FADE_TIME = 1.0f;

    /// <summary>BattleSceneのパーティー壊滅の選択肢のフェード時間</summary>
    private const float GAMEOVER_BTN_FADE_TIME = 0.25f;

    /// <summary>BattleSceneのパーティー壊滅の確認ダイアログを表示させるための連続時間</summary>
    private const float GAMEOVER_CHECK_SHOW_TIME = 0.05f;

    /// <summary>BattleSceneのパーティー壊滅の確認ダイアログが選ばれたときに使われる非表示の時間</summary>
    private const float GAMEOVER_CHECK_HIDE_TIME = 0.025f;

    /// <summary>BattleSceneのパーティー壊滅の画面フェードの連続時間</summary>
    private const float GAMEOVER_REVIVAL_FADE_TIME = 0.1f;

    /// <summary>BattleSceneのパーティー壊滅の選択肢をスキップできない時間</summary>
    private const float GAMEOVER_SKIP_TIME = 2.0f;

    /// <summary>BattleSceneのパーティー壊滅のピンチの状態</summary>
    private const float GAMEOVER_SKIP_PINCHI = 0.87f;

    /// <summary>BattleSceneのパーティー壊滅処理の進行状態</summary>
    private float m_gameover_proc_end_time = 0f;

    /// <summary>ゲームオーバー選択肢のハードキー情報</summary>
    private HardkeyCursolEntry m_gameover_hard = null;

    /// <summary>シチュエーション画面のバフ表示の数</summary>
    private const int SITUATION_BUF_LENGTH = 5;

    /// <summary>シチュエーション画面のオブジェクトのパス</summary>
    private const string SITUATION_STATUS_SPACE_PATH = "status_space";
    /// <summary>
    /// The attack and guard text paths sit under SITUATION_STATUS_SPACE_PATH and repeat it as their
    /// prefix.
    /// </summary>
    private const string SITUATION_ATTACK_TEXT_PATH = "status_space/attack_text";
    private const string SITUATION_GUARD_TEXT_PATH = "status_space/guard_text";
    /// <summary>
    /// Ends with an underscore, so on its own it is a prefix for a buff row name rather than a
    /// whole child name.
    /// </summary>
    private const string SITUATION_BUFF_PATH = "buff_space/buff_";
    /// <summary>
    /// The icon, turn and name paths are relative to one buff row, and the turn text sits under the
    /// icon.
    /// </summary>
    private const string SITUATION_BUFF_ICON_PATH = "icon";
    private const string SITUATION_BUFF_TURN_PATH = "icon/turn";
    private const string SITUATION_BUFF_NAME_PATH = "name";
    /// <summary>
    /// The tribe icon and tribe name paths share the tribe parent.
    /// </summary>
    private const string SITUATION_TRIBE_ICON_PATH = "tribe/icon";
    private const string SITUATION_TRIBE_NAME_PATH = "tribe/name";

    /// <summary>シチュエーション画面を表示させる処理の種類</summary>
    private const int SITUATION_SHOW_PROC_KIND_FADE_IN = 0;
    /// <summary>
    /// Two show steps: 0 while fading in and 1 once fully shown.
    /// </summary>
    private const int SITUATION_SHOW_PROC_KIND_SHOW = 1;

    /// <summary>シチュエーション画面の表示内容が変わるのにかかる時間</summary>
    private const float SITUATION_FADE_IN_TIME = 0.12f;

    /// <summary>シチュエーション画面を閉じるときの表示消すのにかかる時間</summary>
    private const float SITUATION_FADE_OUT_TIME = 0.07f;

    /// <summary>シチュエーション画面の戦闘状態表示の内容変更ごとに行われる無害な待機時間</summary>
    private const float SITUATION_STATUS_CHANGE_INTERVAL = 1.5f;

    /// <summary>シチュエーション画面のバフデバフ変更ごとに行われる無害な待機時間</summary>
    private const float SITUATION_BUFF_CHANGE_INTERVAL = 1.5f;

    /// <summary>シチュエーション画面の戦況表示の表示状態コンポーネント</summary>
    [SerializeField]
    private UnityEngine.CanvasGroup m_situationStatusCanvas;

    /// <summary>シチュエーション画面のバフ表示の表示状態コンポーネント</summary>
    [SerializeField]
    private UnityEngine.CanvasGroup m_situationBuffCanvas;

    /// <summary>シチュエーション画面の背景の黒く押さえる部分</summary>
    [SerializeField]
    private UnityEngine.GameObject m_situationBackHide;

    /// <summary>シチュエーション画面を1度でも開いていたら、次に開いたときは非表示にしておくのに使う情報
    /// </summary>
    private bool m_situation_data_set = false;

    /// <summary>シチュエーション画面の戦況表示の親オブジェクトトランスフォームコンポーネント</summary>
    private UnityEngine.Transform[] m_situation_obj_status_players = null;

    /// <summary>シチュエーション画面のバフ表示のプレイヤーの親オブジェクトトランスフォームコンポーネント</summary>
    private UnityEngine.Transform[] m_situation_obj_buff_players = null;

    /// <summary>シチュエーション画面のバフ表示のエネミーの親オブジェクトトランスフォームコンポーネント</summary>
    private UnityEngine.Transform[] m_situation_obj_buff_enemys = null;

    /// <summary>シチュエーション画面の戦況表示の攻撃行為を行う状態かどうかを切り替えるオブジェクト（プレイヤー</summary>
    private UnityEngine.GameObject[] m_situation_status_space_players = null;

    /// <summary>シチュエーション画面の戦況表示の攻撃の表示を差し替えるコンポーネント（プレイヤー）</summary>
    private UnityEngine.UI.Text[] m_situation_attack_text_players = null;

    /// <summary>シチュエーション画面の戦況表示の防御の表示を差し替えるコンポーネント（プレイヤー）</summary>
    private UnityEngine.UI.Text[] m_situation_guard_text_players = null;

    /// <summary>シチュエーション画面のバフ表示のプレイヤーのアイコン</summary>
    private UnityEngine.UI.Image[,] m_situation_buf_icon_players = null;

    /// <summary>シチュエーション画面のバフ表示のエネミーのアイコン</summary>
    private UnityEngine.UI.Image[,] m_situation_buf_icon_enemys = null;

    /// <summary>シチュエーション画面のバフ表示の今表示しているページ</summary>
    private int[] m_situation_buf_page_players = null;
    /// <summary>
    /// Current buff page for each enemy, the enemy counterpart of m_situation_buf_page_players.
    /// </summary>
    private int[] m_situation_buf_page_enemys = null;

    // バフの名前表示変数
    private UnityEngine.UI.Text[,] m_situation_buf_name_players = null;
    /// <summary>
    /// Two-dimensional Text arrays shaped like the icon arrays above, so each buff entry has its
    /// own name field.
    /// </summary>
    private UnityEngine.UI.Text[,] m_situation_buf_name_enemys = null;

    // バフの残りターン数表示変数
    private UnityEngine.UI.Text[,] m_situation_buf_turn_players = null;
    /// <summary>
    /// Remaining-turn texts, two-dimensional like the name arrays.
    /// </summary>
    private UnityEngine.UI.Text[,] m_situation_buf_turn_enemys = null;

    /// <summary>シチュエーション画面のバフ表示に向けさせるプレイヤーの種類</summary>
    private int[] m_situation_tribe_page;

    /// <summary>シチュエーション画面のバフ表示の情報表示スペースで使われるイメージ変数</summary>
    private UnityEngine.UI.Image[] m_situation_tribe_icons;

    /// <summary>シチュエーション画面のバフ表示の情報表示スペースで使われるテキスト変数</summary>
    private UnityEngine.UI.Text[] m_situation_tribe_texts;

    /// <summary>シチュエーション画面のバフ表示の今表示されているかどうか</summary>
    private bool m_situation_now_show = false;

    /// <summary>シチュエーション画面を表示させる処理の終了待ち</summary>
    private UnityEngine.Coroutine m_situation_show_coroutine = null;
    /// <summary>シチュエーション画面を非表示にする処理の終了待ち</summary>
    private UnityEngine.Coroutine m_situation_hide_coroutine = null;

    /// <summary>会話に使うパスが切られてある場所を検知するのに使う情報</summary>
    private const string TALK_SEPARATOR = "_";

    /// <summary>会話画面のオブジェクト</summary>
    [SerializeField]
    private UnityEngine.GameObject m_talk_canvas;

    /// <summary>会話文を制御するテキストタイプ情報</summary>
    private RedBlueGames.Tools.TextTyper.TextTyper m_text_typer;

    private bool m_enemy_eff_play = false;

    /// <summary>今のバトルシーンでバフを使用することに成功した数</summary>
    private int m_buff_success_count = 0;

    /// <summary>コマンドボタンの攻撃ボタンのパス</summary>
    private const string CMD_ATTACK_BTN_PATH = "ButtonSpace/Attack";

    /// <summary>コマンドボタンの魔法ボタンのパス</summary>
    private const string CMD_SKILL_BTN_PATH = "ButtonSpace/Skill";

    /// <summary>コマンドボタンの防御ボタンのパス</summary>
    private const string CMD_GUARD_BTN_PATH = "ButtonSpace/Guard";

    /// <summary>ターゲット点滅処理が使用する時間に関する定数</summary>
    private const float AUTO_TARGET_ICON_FLASH_SPEED = 1.9f;    // 透明度変える速度
    /// <summary>
    /// The icon moves at speed 110 within a range of 20. That is the same speed as TUTO_ARROW_SPEED
    /// but a narrower range than TUTO_ARROW_RANGE, which is 25.
    /// </summary>
    private const float AUTO_TARGET_ICON_ANIM_SPEED = 110f;     // 上下に動く速度
    private const float AUTO_TARGET_ICON_ANIM_RANGE = 20f;      // 動ける幅

    /// <summary>全てのコマンドボタンの切り替えによる介入保護フラグ</summary>
    private bool m_cmd_all_interactable = false;

    /// <summary>ターゲットアイコンが動く基準の座標に関する情報</summary>
    private float m_cmd_auto_target_enemy_icon_anim_init_pos = float.MaxValue;  // 初期位置
    /// <summary>
    /// Both anchor positions start at float.MaxValue, meaning no anchor has been recorded yet.
    /// </summary>
    private float m_cmd_auto_target_enemy_icon_anim_prev_pos = float.MaxValue;  // 直前位置

    /// <summary>レバーナビの説明中かどうか</summary>
    private bool m_unset_bg = false;

    /// <summary>スキル一覧画面のカーソルのインデックス</summary>
    private const int SKILL_CUR_KIND_LIST = 0;

    /// <summary>スキル一覧画面のボタンのインデックス</summary>
    private const int SKILL_BTN_KIND_LIST = 0;
    /// <summary>
    /// Two tabs: 0 for skills and 1 for passives.
    /// </summary>
    private const int SKILL_TAB_SKILL = 0;
    private const int SKILL_TAB_PASSIVE = 1;

    /// <summary>スキル一覧画面の戻るボタンのパス</summary>
    private const string SKILL_BACK_BTN_PATH = "Panel/BackButton";

    /// <summary>スキル一覧画面のスキルパッシブパスの切り替え左ボタンのパス</summary>
    private const string SKILL_TAB_L_BTN_PATH = "Panel/DataListSpace/ArrowSpace/Left";

    /// <summary>スキル一覧画面のスキルパッシブパスの切り替え右ボタンのパス</summary>
    private const string SKILL_TAB_R_BTN_PATH = "Panel/DataListSpace/ArrowSpace/Right";

    /// <summary> スキル一覧画面のオブジェクト</summary>
    [SerializeField]
    private UnityEngine.GameObject m_skillCanvas;

    /// <summary>スキル一覧画面のスキル一覧の要素数</summary>
    private int m_skill_list_length;

    /// <summary>スキル一覧画面の表示切り替えが行われたかどうか</summary>
    private bool m_skill_list_active;

    /// <summary>スキル一覧画面のスキル/パッシブの切り替えが行われた</summary>
    private int m_skill_tab_kind;

    /// <summary>スキル一覧画面のハードキー情報</summary>
    private HardkeyCursolEntry m_skill_hard;

    /// <summary>ターゲット情報を見ずにジャッジする</summary>
    private const int AUTO_PROC_BTL_SITUATION = 0;

    /// <summary>死んでいる状態 かつ 中身のいいスキル なら ターゲット情報見る</summary>
    private const int AUTO_PROC_REVIVAL_CHECK_DEAD = 1;
    /// <summary>
    /// The revival steps run check dead (1), have skill (2), use skill (3).
    /// </summary>
    private const int AUTO_PROC_REVIVAL_HAVE_SKILL = 2;
    private const int AUTO_PROC_REVIVAL_USE_SKILL = 3;

    /// <summary>体力が減っている時 HP1/2以下R4以上 ターゲット情報みる</summary>
    private const int AUTO_PROC_RECOVARY_HAVE_SKILL = 4;
    /// <summary>
    /// Recovery orders its steps as have skill (4), check intent (5), use skill (6), whereas
    /// revival and cure put their check step first.
    /// </summary>
    private const int AUTO_PROC_RECOVARY_CHECK_INTEND = 5;
    private const int AUTO_PROC_RECOVARY_USE_SKILL = 6;

    /// <summary>状態異常 R3以上 ターゲット情報見る</summary>
    private const int AUTO_PROC_CURE_CHECK_BAD = 7;
    /// <summary>
    /// Cure steps: check bad status (7), have skill (8), use skill (9).
    /// </summary>
    private const int AUTO_PROC_CURE_HAVE_SKILL = 8;
    private const int AUTO_PROC_CURE_USE_SKILL = 9;

    /// <summary>ガードコマンド</summary>
    private const int AUTO_PROC_GUARD = 10;

    /// <summary>自分以外のキャラにバフ</summary>
    private const int AUTO_PROC_BUF_INTEND = 11;
    /// <summary>
    /// Buff steps: intent (11), have skill (12), use skill (13). AUTO_PROC_GUARD (10) sits alone
    /// between the cure and buff groups.
    /// </summary>
    private const int AUTO_PROC_BUF_HAVE_SKILL = 12;
    private const int AUTO_PROC_BUF_USE_SKILL = 13;

    /// <summary>ターゲット情報を見てジャッジ</summary>
    private const int AUTO_PROC_TARGET = 14;

    /// <summary>バフの解除</summary>
    private const int AUTO_PROC_DISPEL_CHECK_BUF = 15;
    /// <summary>
    /// Dispel steps 15 to 17 follow AUTO_PROC_TARGET (14).
    /// </summary>
    private const int AUTO_PROC_DISPEL_HAVE_SKILL = 16;
    private const int AUTO_PROC_DISPEL_USE_SKILL = 17;

    /// <summary>敵デバフ ターゲット情報見る</summary>
    private const int AUTO_PROC_DISTURB_INTEND = 18;
    /// <summary>
    /// Disturb steps run 18 to 20, and then AUTO_PROC_ATTACK (21) and AUTO_PROC_OTHER (22) close
    /// the list.
    /// </summary>
    private const int AUTO_PROC_DISTURB_HAVE_SKILL = 19;
    private const int AUTO_PROC_DISTURB_USE_SKILL = 20;

    /// <summary>攻撃</summary>
    private const int AUTO_PROC_ATTACK = 21;

    /// <summary>どこにも当てはまらない時は攻撃</summary>
    private const int AUTO_PROC_OTHER = 22;

    /// <summary>オート処理を切り替えた</summary>
    private int m_auto_battleSituation = int.MaxValue;

    /// <summary>オート処理を行っているもの（プレイヤーならplayer, 敵ならenemy</summary>
    private int m_auto_action = int.MaxValue;
    /// <summary>オート処理で区分けされた対象の番号</summary>
    private int m_auto_target = int.MaxValue;
    /// <summary>敵の件数カウントで誰かを倒しているフラグをオンにする</summary>
    private bool m_auto_normal_attack = false;

    /// <summary>バトル早送りの最大にしている数字が解除された</summary>
    private bool m_speed_add_ac_cancel = false;

    /// <summary>バトル画面の遅延演出の指定に使われる種類の番号</summary>
    private const int TURN_VIEW_KIND_ACTION_VIEW = 0;   // 表示
    /// <summary>
    /// Delayed view kinds 0 to 10. TURN_VIEW_COROUTINE_COUNT of 30 is documented as the size of the
    /// array that holds such delayed requests.
    /// </summary>
    private const int TURN_VIEW_KIND_CHARA_ACTION = 1;  // キャラクターアクション起動
    private const int TURN_VIEW_KIND_EFFECT_VIEW = 2;   // エフェクト表示
    private const int TURN_VIEW_KIND_CHARA_DAMAGE = 3;  // キャラクターダメージ演出起動
    private const int TURN_VIEW_KIND_NUMBER_VIEW = 4;   // ナンバー表示
    private const int TURN_VIEW_KIND_HPUI = 5;          // hp変化
    private const int TURN_VIEW_KIND_SPUI = 6;          // sp変化
    private const int TURN_VIEW_KIND_REVIVAL = 7;       // 復活
    private const int TURN_VIEW_KIND_DEAD = 8;          // 死亡
    private const int TURN_VIEW_KIND_ELEMENT = 9;       // 敵属性表示
    private const int TURN_VIEW_KIND_MOTION = 10;       // モーション状態変化

    /// <summary>エフェクトの表示までの遅延時間</summary>
    private const float EFFECT_VIEW_DELAY = 0.5f;

    /// <summary>ナンバーの表示（ダメージなど）までの遅延時間</summary>
    private const float NUMBER_VIEW_DELAY = 0.5f;

    /// <summary>ナンバー表示の種類</summary>
    private const int NUMBER_VIEW_KIND_DAMAGE = 0;
    /// <summary>
    /// Number kinds 0 to 5. BattleNumberController.eKind aliases 0 to 2 and gives its own names to
    /// 3 to 5.
    /// </summary>
    private const int NUMBER_VIEW_KIND_HP_RECOVARY = 1;
    private const int NUMBER_VIEW_KIND_SP_RECOVARY = 2;
    private const int NUMBER_VIEW_KIND_MISS = 3;
    private const int NUMBER_VIEW_KIND_CRITICAL = 4;
    private const int NUMBER_VIEW_KIND_DAMAGE_BIG = 5;

    /// <summary>遅延した演出の再生を指定する構造体を管理する配列の長さ</summary>
    private const int TURN_VIEW_COROUTINE_COUNT = 30;

    /// <summary>演出で使うスキル発動表示の種類</summary>
    private const int ACTION_VIEW_KIND_ATTACK = 0;
    /// <summary>
    /// Action view kinds 0 to 9. sActionViewController.eKind aliases seven of them (0, 1, 2, 3, 6,
    /// 7, 8), and TurnViewGroup.ePhase.Passive aliases 3.
    /// </summary>
    private const int ACTION_VIEW_KIND_GUARD = 1;
    private const int ACTION_VIEW_KIND_SKILL = 2;
    private const int ACTION_VIEW_KIND_PASSIVE = 3;
    private const int ACTION_VIEW_KIND_CRITICAL = 4;
    private const int ACTION_VIEW_KIND_MISS = 5;
    private const int ACTION_VIEW_KIND_BUFF = 6;
    private const int ACTION_VIEW_KIND_SP_SHORT = 7;
    private const int ACTION_VIEW_KIND_SILENCE = 8;
    private const int ACTION_VIEW_KIND_RESIST = 9;

    /// <summary>スキル/基本行動が発生したときの、演出のタイミングの遅延秒数定義</summary>
    private const float ACTION_VIEW_DELAY = 0.7f;

    /// <summary>スキル名表示ビューの表示時間</summary>
    private const float ACTION_VIEW_PROC_TIME = 1.5f;

    /// <summary>スキル演出でプレイヤーを表示するy座標</summary>
    private const float ACTION_VIEW_DISTANCE_Y = 133f;

    /// <summary>属性変更を行うのに使う遅延時間</summary>
    private const float ACTION_RESIST_DELAY = 0.5f;

    /// <summary>スキル演出で使うスキルIconのスキルId値の範囲の限界値</summary>
    private const int ACTION_VIEW_ICON_BUFF_KIND = 10000;

    /// <summary>管理していたCommandの情報を引数経由でとってくる情報</summary>
    public const int _COMMAND_ALPHA = 0;
    /// <summary>
    /// Indexes 0, 1 and 2 into an alpha, x and y value triple for the command view; they are public
    /// so other classes can use them.
    /// </summary>
    public const int _COMMAND_X = 1;
    public const int _COMMAND_Y = 2;

    /// <summary>ピンチを表現するためのエフェクトの表現方式</summary>
    private const int PINCHI_TARGET_KIND_SELECT = 0; // 通常
    /// <summary>
    /// Pinch placement kinds 0 to 3 are private; only PINCHI_TARGET_KIND_OFF (4) is public.
    /// </summary>
    private const int PINCHI_TARGET_KIND_CENTER = 1; // 中央
    private const int PINCHI_TARGET_KIND_CENTER_TOP = 2; // 上部中央
    private const int PINCHI_TARGET_KIND_CENTER_BOTTOM = 3; // 下部中央
    public const int PINCHI_TARGET_KIND_OFF = 4; // 表示OFF

    /// <summary>ピンチを表現するエフェクトが動作している処理</summary>
    private UnityEngine.Coroutine m_pinchi_coroutine = null;

    /// <summary>揺らすUIのキャラの部分</summary>
    [SerializeField]
    private UnityEngine.RectTransform[] m_shake_targets;

    /// <summary>現在揺れているかどうかを知らせる処理</summary>
    private UnityEngine.Coroutine m_shake_coroutine;

    /// <summary>オーダーボードのUIコントローラー</summary>
    private OrderUIController m_order_ui_ctrl = null;

    /// <summary>敵のカーソル</summary>
    private GameObject m_ui_enemy_cursol = null;

    /// <summary>速度変更に使われるボタン名</summary>
    private const string UI_SPEED_BTN_PATH = "spd_btn";

    /// <summary>メニュー画面の黒く不透明度を上げてオプション画面の背景になるイメージ</summary>
    private Image m_option_back_hide;

    /// <summary>メニュー画面の背景に表示される文字の色変更部分</summary>
    private Image m_option_back_btn;

    //=========================================================================

    /// <summary>オートボタンのイメージ</summary>
    private RawImage m_option_ui_auto;

    /// <summary>エスケープボタンの表示非表示を制御するCanvasGroup</summary>
    private CanvasGroup m_option_ui_escape;

    /// <summary>シチュエーションボタンの表示非表示を制御するCanvasGroup</summary>
    private CanvasGroup m_option_ui_situation;

    /// <summary>UIBattleCharaCursolのオブジェクト</summary>
    private GameObject m_ui_player_cursol = null;

    // ------------------------------------------------------------
    //	共通部分
    // ------------------------------------------------------------
    /// <summary>中身のない値です</summary>
    private const int VIEW_KIND_WAIT = 0;

    // ------------------------------------------------------------
    //	フェード部分
    // ------------------------------------------------------------
    /// <summary>フェードビューの始まり番号</summary>
    private const int _S_FADE = 10;

    /// <summary>フェードイン</summary>
    private const int VIEW_KIND_FADE_IN = _S_FADE;

    /// <summary>フェードアウト</summary>
    private const int VIEW_KIND_FADE_OUT = _S_FADE + 1;

    // ------------------------------------------------------------
    //	エフェクト部分
    // ------------------------------------------------------------
    /// <summary>EffectViewでEffectManagerを制御する部分の始まり番号</summary>
    private const int _S_EFF = 50;

    /// <summary>エフェクト再生（バトル演出を担うビューでエフェクトを呼び出すことの連携</summary>
    private const int VIEW_KIND_EFF_PLAY = _S_EFF;

    /// <summary>エフェクトの再生開始位置を変更する（エフェクトを再生する場所を変える</summary>
    private const int VIEW_KIND_EFF_CHANGE = _S_EFF + 1;

    /// <summary>バトルビュー（バトルアクション）（遅延再生）データの削除待ちが発生したときに消えるまで待つNEWのEffObj</summary>
    private const int VIEW_KIND_EFF_END_WAIT_AT_ACTION = _S_EFF + 2;

    /// <summary>エフェクト非表示の（不透明度を0にするバージョンのエフェクト）呼び出し</summary>
    private const int VIEW_KIND_EFF_HIDE_ALPHA = _S_EFF + 3;

    /// <summary>エフェクトの座標を移動</summary>
    private const int VIEW_KIND_EFF_MOVE_POS = _S_EFF + 4;

    /// <summary>オーダーボードないの向きを傾けるビューを発動させる、今はスキルないではなく何箇所かから呼べるのでEff系</summary>
    private const int VIEW_KIND_EFF_ORDER_SET = _S_EFF + 5;

    /// <summary>遅らせているモデルのエフェクトを表示する状態にする</summary>
    private const int VIEW_KIND_EFF_SHOW_ALPHA = _S_EFF + 6;

    /// <summary>エフェクトをキャラクターのモデルの色に合わせて再生する</summary>
    private const int VIEW_KIND_EFF_RED_ON = _S_EFF + 7;

    /// <summary>↑の逆でならさない</summary>
    private const int VIEW_KIND_EFF_COLOR_OFF = _S_EFF + 8;

    // ------------------------------------------------------------
    //	プレイヤー情報部分
    // ------------------------------------------------------------
    /// <summary>プレイヤー情報ビューの始まり番号</summary>
    private const int _S_PLAYER_UI = 200;

    /// <summary>プレイヤー情報ビューの表示</summary>
    private const int VIEW_KIND_PLAYER_UI_SHOW = _S_PLAYER_UI;

    /// <summary>プレイヤー情報ビューの非表示</summary>
    private const int VIEW_KIND_PLAYER_UI_HIDE = _S_PLAYER_UI + 1;

    /// <summary>プレイヤー情報ビューの選択ON（自分が行動することを示したい時</summary>
    private const int VIEW_KIND_PLAYER_UI_SELECT_ON = _S_PLAYER_UI + 2;

    /// <summary>プレイヤー情報ビューの選択OFF</summary>
    private const int VIEW_KIND_PLAYER_UI_SELECT_OFF = _S_PLAYER_UI + 3;

    /// <summary>プレイヤー情報ビューを暗くする</summary>
    private const int VIEW_KIND_PLAYER_UI_DARK_ON = _S_PLAYER_UI + 4;

    /// <summary>プレイヤー情報ビューを明るさを元に戻す</summary>
    private const int VIEW_KIND_PLAYER_UI_DARK_OFF = _S_PLAYER_UI + 5;

    /// <summary>プレイヤー情報ビューをグレーにする（戦闘不能</summary>
    private const int VIEW_KIND_PLAYER_UI_GRAY = _S_PLAYER_UI + 7;

    /// <summary>プレイヤー情報ビューを揺らす（ダメージ演出みたいなもの</summary>
    private const int VIEW_KIND_PLAYER_UI_SHAKE = _S_PLAYER_UI + 8;

    /// <summary>プレイヤー情報ビューを表示する際に動く移動</summary>
    private const int VIEW_KIND_PLAYER_UI_SHOW_MOVE = _S_PLAYER_UI + 9;

    /// <summary>プレイヤー情報ビューを隠すときに動く移動</summary>
    private const int VIEW_KIND_PLAYER_UI_HIDE_MOVE = _S_PLAYER_UI + 10;

    /// <summary>プレイヤー情報ビューを移動</summary>
    private const int VIEW_KIND_PLAYER_UI_MOVE = _S_PLAYER_UI + 11;

    /// <summary>プレイヤー情報ビューを強制的に非表示にする</summary>
    private const int VIEW_KIND_PLAYER_UI_AC_WINDOW_HIDE = _S_PLAYER_UI + 12;

    /// <summary>プレイヤー情報ビューでグレー状態を解除する</summary>
    private const int VIEW_KIND_PLAYER_UI_ALL_GRAY_OFF = _S_PLAYER_UI + 13;

    /// <summary>ターン数を表示するスペースを小さくする</summary>
    private const int VIEW_KIND_PLAYER_UI_TURN_SMALL_ON = _S_PLAYER_UI + 14;

    /// <summary>ターン数を表示するスペースを元に戻す</summary>
    private const int VIEW_KIND_PLAYER_UI_TURN_SMALL_OFF = _S_PLAYER_UI + 15;

    /// <summary>プレイヤー情報ビューのバフ情報を更新する</summary>
    private const int VIEW_KIND_PLAYER_UI_BUFF_UPDATE = _S_PLAYER_UI + 16;

    /// <summary>プレイヤー情報ビューのスキルゲージを変化させる</summary>
    private const int VIEW_KIND_PLAYER_UI_SP_GAUGE = _S_PLAYER_UI + 17;

    /// <summary>プレイヤー情報ビューのHP(Viewでつかうので</summary>
    private const int VIEW_KIND_PLAYER_UI_HP_UPDATE = _S_PLAYER_UI + 19;
    // ------------------------------------------------------------
    //	エネミー情報部分
    // ------------------------------------------------------------
    /// <summary>エネミー情報ビューの始まり番号</summary>
    private const int _S_ENEMY_UI = 500;

    /// <summary>エネミー情報ビューの表示</summary>
    private const int VIEW_KIND_ENEMY_UI_SHOW = _S_ENEMY_UI;

    /// <summary>エネミー情報ビューの非表示</summary>
    private const int VIEW_KIND_ENEMY_UI_HIDE = _S_ENEMY_UI + 1;

    /// <summary>エネミー情報ビューの引数で指定した場所
    /// 番のパーティーだけを表示</summary>
    private const int VIEW_KIND_ENEMY_UI_SHOW_AT_INDEX = _S_ENEMY_UI + 3;

    /// <summary>エネミー情報ビューの引数で指定した場所
    /// 番のパーティーだけを非表示にする</summary>
    private const int VIEW_KIND_ENEMY_UI_HIDE_AT_INDEX = _S_ENEMY_UI + 4;

    /// <summary>エネミー情報ビューのバフ情報を更新する</summary>
    private const int VIEW_KIND_ENEMY_UI_BUFF_UPDATE = _S_ENEMY_UI + 5;

    /// <summary>エネミー情報ビューのHP表示ゲージ</summary>
    private const int VIEW_KIND_ENEMY_UI_HP_UPDATE = _S_ENEMY_UI + 7;

    // ------------------------------------------------------------
    //	オーダーボード部分
    // ------------------------------------------------------------
    /// <summary>オーダーボードビューの始め番号</summary>
    private const int _S_ORDER_UI = 1600;

    /// <summary>オーダーボードのUIを表示する</summary>
    private const int VIEW_KIND_ORDER_UI_FADE_IN = _S_ORDER_UI;

    // ------------------------------------------------------------
    //	スキル名表示ビュー部分
    // ------------------------------------------------------------
    /// <summary>スキル演出ビューの始め番号</summary>
    private const int _S_ACTION_VIEW = 1620;

    /// <summary>スキル演出ビューのスキル演出を始める</summary>
    private const int VIEW_KIND_ACTION_VIEW_SHOW = _S_ACTION_VIEW;

    /// <summary>ピンチ（バックのイメージが出たり消えたりする</summary>
    private const int _S_PINCHI = 1500;

    /// <summary>ピンチ演出を発動させる（ピンチ時間の伝達</summary>
    private const int VIEW_KIND_PINCHI_UPDATE = _S_PINCHI;

    // ------------------------------------------------------------
    //	ヘッダーメッセージ部分
    // ------------------------------------------------------------
    /// <summary>ヘッダーメッセージビューの始まり番号</summary>
    private const int _S_HEADER_MESSAGE = 800;

    /// <summary>ヘッダーメッセージビューのデータセットのみ</summary>
    private const int VIEW_KIND_HEADER_MESSAGE = _S_HEADER_MESSAGE;

    /// <summary>ヘッダーメッセージビューのUI表示</summary>
    private const int VIEW_KIND_HEADER_MESSAGE_SHOW = _S_HEADER_MESSAGE + 1;

    /// <summary>ヘッダーメッセージビューのUI表示を消す</summary>
    private const int VIEW_KIND_HEADER_MESSAGE_HIDE = _S_HEADER_MESSAGE + 2;

    // ------------------------------------------------------------
    //	キャラ表示部分
    // ------------------------------------------------------------
    /// <summary>キャラ表示ビューの始まり番号</summary>
    private const int _S_CHARA_UI = 900;

    /// <summary>キャラ表示属性切り替えビューの敵の属性を変化させる演出</summary>
    private const int VIEW_KIND_CHARA_UI_ELEMENT = _S_CHARA_UI;

    // ------------------------------------------------------------
    //	コマンド部分
    // ------------------------------------------------------------
    /// <summary>コマンドビューの始まり番号</summary>
    private const int _S_COMMAND = 1000;

    /// <summary>コマンドビューの表示</summary>
    private const int VIEW_KIND_COMMAND_SHOW = _S_COMMAND;

    /// <summary>コマンドビューの非表示</summary>
    private const int VIEW_KIND_COMMAND_HIDE = _S_COMMAND + 1;

    /// <summary>コマンドビューを暗くする</summary>
    private const int VIEW_KIND_COMMAND_DARK_ON = _S_COMMAND + 2;

    /// <summary>コマンドビューの明るさを戻す</summary>
    private const int VIEW_KIND_COMMAND_DARK_OFF = _S_COMMAND + 3;

    /// <summary>コマンドビューの表示を横に移動させる</summary>
    private const int VIEW_KIND_COMMAND_SHOW_MOVE_X = _S_COMMAND + 4;

    /// <summary>コマンドビューの表示を消すときに横に動く</summary>
    private const int VIEW_KIND_COMMAND_HIDE_MOVE_X = _S_COMMAND + 5;

    /// <summary>コマンドビューの表示を縦に移動させる</summary>
    private const int VIEW_KIND_COMMAND_SHOW_MOVE_Y = _S_COMMAND + 6;

    /// <summary>コマンドビューの表示を消すときに縦に動く</summary>
    private const int VIEW_KIND_COMMAND_HIDE_MOVE_Y = _S_COMMAND + 7;

    // ------------------------------------------------------------
    //	オプション部分
    // ------------------------------------------------------------
    /// <summary>オプションビューの始まり番号</summary>
    private const int _S_OPTION = 1100;

    /// <summary>オプション画面の表示</summary>
    private const int VIEW_KIND_OPTION_SHOW = _S_OPTION;

    /// <summary>オプション画面の非表示</summary>
    private const int VIEW_KIND_OPTION_HIDE = _S_OPTION + 1;

    /// <summary>オプション画面を暗くする</summary>
    private const int VIEW_KIND_OPTION_DARK_ON = _S_OPTION + 2;

    /// <summary>オプション画面の明るさを戻す</summary>
    private const int VIEW_KIND_OPTION_DARK_OFF = _S_OPTION + 3;

    /// <summary>オートボタンの表示切替</summary>
    private const int VIEW_KIND_OPTION_AUTO_SHOW = _S_OPTION + 4;

    // ------------------------------------------------------------
    //	オプション_2部分
    // ------------------------------------------------------------
    /// <summary>オートボタンやバフ表示ボタンの親空間を表示</summary>
    private const int VIEW_KIND_OPTION_SHOW_2 = _S_OPTION + 5;

    /// <summary>オートボタンやバフ表示ボタンの親空間を非表示</summary>
    private const int VIEW_KIND_OPTION_HIDE_2 = _S_OPTION + 6;

    // ------------------------------------------------------------
    //	背景部分
    // ------------------------------------------------------------
    /// <summary>バックビューの始まり番号</summary>
    private const int _S_BG = 1200;

    /// <summary>バックビューを暗くする</summary>
    private const int VIEW_KIND_BG_DARK_ON = _S_BG;

    /// <summary>バックビューの明るさ戻す</summary>
    private const int VIEW_KIND_BG_DARK_OFF = _S_BG + 1;

    /// <summary>バックビューの色フェード</summary>
    private const int VIEW_KIND_BG_COLOR_FADE = _S_BG + 2;

    // ------------------------------------------------------------
    //	戻るボタン部分
    // ------------------------------------------------------------
    /// <summary>バックボタンビューの始まり番号</summary>
    private const int _S_BACK_BUTTON = 1250;

    /// <summary>バックボタンビューの表示</summary>
    private const int VIEW_KIND_BACK_BUTTON_SHOW = _S_BACK_BUTTON;

    /// <summary>バックボタンビューの非表示</summary>
    private const int VIEW_KIND_BACK_BUTTON_HIDE = _S_BACK_BUTTON + 1;

    // ------------------------------------------------------------
    //	戦闘演出数字部分
    // ------------------------------------------------------------
    /// <summary>ナンバー表示ビューの初めの番号</summary>
    private const int _S_BT_NUM = 1300;

    /// <summary>ナンバー表示ビューの指定した番号の表示を開始させる</summary>
    private const int VIEW_KIND_BT_NUM_PLAY_AT_INDEX = _S_BT_NUM;

    /// <summary>ナンバー表示ビューが登録したナンバー表示を開始させる</summary>
    private const int VIEW_KIND_BT_NUM_PLAY = _S_BT_NUM + 1;

    /// <summary>ナンバー表示ビューが終わるのを見守る処理</summary>
    private const int VIEW_KIND_BT_NUM_WAIT_AT_INDEX = _S_BT_NUM + 2;

    /// <summary>ナンバー表示ビューが終わるのを見守る処理</summary>
    private const int VIEW_KIND_BT_NUM_WAIT = _S_BT_NUM + 3;

    // ------------------------------------------------------------
    //	オーディオ部分
    // ------------------------------------------------------------
    /// <summary>オーディオビューの始まり番号</summary>
    private const int _S_AUDIO = 1400;

    /// <summary>オーディオビューのバトル時のSE再生</summary>
    private const int VIEW_KIND_AUDIO_PLAY_SE = _S_AUDIO;

    // ------------------------------------------------------------
    //	上の定数の別名（同じ値を名前付きで参照する部分から使われる）
    // ------------------------------------------------------------
    /// <summary>BattleViewDataの演出種類（VIEW_KIND_*の別名）</summary>
    private static class eTurnViewKind
    {
        /// <summary>
        /// Each alias equals its VIEW_KIND_* constant. For example, Wait is 0, FadeIn 10, FadeOut
        /// 11 and EffectPlay 50.
        /// </summary>
        public const int Wait = VIEW_KIND_WAIT;
        public const int FadeIn = VIEW_KIND_FADE_IN;
        public const int FadeOut = VIEW_KIND_FADE_OUT;
        /// <summary>
        /// The effect aliases span 50 to 58.
        /// </summary>
        public const int EffectPlay = VIEW_KIND_EFF_PLAY;
        public const int EffectChange = VIEW_KIND_EFF_CHANGE;
        public const int EffectEndWaitAtAction = VIEW_KIND_EFF_END_WAIT_AT_ACTION;
        public const int EffectHideAlpha = VIEW_KIND_EFF_HIDE_ALPHA;
        public const int EffectMovePos = VIEW_KIND_EFF_MOVE_POS;
        public const int EffectOrderSet = VIEW_KIND_EFF_ORDER_SET;
        public const int EffectShowAlpha = VIEW_KIND_EFF_SHOW_ALPHA;
        public const int EffectRedOn = VIEW_KIND_EFF_RED_ON;
        public const int EffectColorOff = VIEW_KIND_EFF_COLOR_OFF;
        /// <summary>
        /// The player UI aliases span 200 to 219; 206 and 218 have no name.
        /// </summary>
        public const int PlayerUIShow = VIEW_KIND_PLAYER_UI_SHOW;
        public const int PlayerUIHide = VIEW_KIND_PLAYER_UI_HIDE;
        public const int PlayerUISelectOn = VIEW_KIND_PLAYER_UI_SELECT_ON;
        public const int PlayerUISelectOff = VIEW_KIND_PLAYER_UI_SELECT_OFF;
        /// <summary>
        /// PlayerUIDark and PlayerUIDarkCancel resolve to the DARK_ON (204) and DARK_OFF (205)
        /// kinds.
        /// </summary>
        public const int PlayerUIDark = VIEW_KIND_PLAYER_UI_DARK_ON;
        public const int PlayerUIDarkCancel = VIEW_KIND_PLAYER_UI_DARK_OFF;
        public const int PlayerUIGray = VIEW_KIND_PLAYER_UI_GRAY;
        public const int PlayerUIShake = VIEW_KIND_PLAYER_UI_SHAKE;
        public const int PlayerUIShowMove = VIEW_KIND_PLAYER_UI_SHOW_MOVE;
        public const int PlayerUIHideMove = VIEW_KIND_PLAYER_UI_HIDE_MOVE;
        public const int PlayerUIMove = VIEW_KIND_PLAYER_UI_MOVE;
        public const int PlayerUIAcWindowHide = VIEW_KIND_PLAYER_UI_AC_WINDOW_HIDE;
        public const int PlayerUIAllGrayOff = VIEW_KIND_PLAYER_UI_ALL_GRAY_OFF;
        public const int PlayerUITurnSmallOn = VIEW_KIND_PLAYER_UI_TURN_SMALL_ON;
        public const int PlayerUITurnSmallOff = VIEW_KIND_PLAYER_UI_TURN_SMALL_OFF;
        public const int PlayerUIBuffUpdate = VIEW_KIND_PLAYER_UI_BUFF_UPDATE;
        /// <summary>
        /// PlayerUISpGuage is 217 and PlayerUIHPUpdate is 219.
        /// </summary>
        public const int PlayerUISpGuage = VIEW_KIND_PLAYER_UI_SP_GAUGE;
        public const int PlayerUIHPUpdate = VIEW_KIND_PLAYER_UI_HP_UPDATE;
        /// <summary>
        /// Enemy UI aliases: show 500, hide 501, per-index show 503, per-index hide 504, buff 505
        /// and HP 507.
        /// </summary>
        public const int EnemyUIShow = VIEW_KIND_ENEMY_UI_SHOW;
        public const int EnemyUIHide = VIEW_KIND_ENEMY_UI_HIDE;
        public const int EnemyUIShowAtIndex = VIEW_KIND_ENEMY_UI_SHOW_AT_INDEX;
        public const int EnemyUIHideAtIndex = VIEW_KIND_ENEMY_UI_HIDE_AT_INDEX;
        public const int EnemyUIBuffUpdate = VIEW_KIND_ENEMY_UI_BUFF_UPDATE;
        public const int EnemyUIHPUpdate = VIEW_KIND_ENEMY_UI_HP_UPDATE;
        /// <summary>
        /// OrderUIFadeIn is 1600, ActionViewShow 1620 and PinchiUpdate 1500. Each comes from a
        /// group that holds a single kind.
        /// </summary>
        public const int OrderUIFadeIn = VIEW_KIND_ORDER_UI_FADE_IN;
        public const int ActionViewShow = VIEW_KIND_ACTION_VIEW_SHOW;
        public const int PinchiUpdate = VIEW_KIND_PINCHI_UPDATE;
        /// <summary>
        /// Header message kinds run 800 to 802. Per its constant's note, HeaderMessage only sets
        /// the data, while Show and Hide change the display.
        /// </summary>
        public const int HeaderMessage = VIEW_KIND_HEADER_MESSAGE;
        public const int HeaderMessageShow = VIEW_KIND_HEADER_MESSAGE_SHOW;
        public const int HeaderMessageHide = VIEW_KIND_HEADER_MESSAGE_HIDE;
        public const int CharaUIElement = VIEW_KIND_CHARA_UI_ELEMENT;
        /// <summary>
        /// Command kinds run 1000 to 1003, and the four moves below are 1004 to 1007.
        /// </summary>
        public const int CommandShow = VIEW_KIND_COMMAND_SHOW;
        public const int CommandHide = VIEW_KIND_COMMAND_HIDE;
        public const int CommandDarkOn = VIEW_KIND_COMMAND_DARK_ON;
        public const int CommandDarkOff = VIEW_KIND_COMMAND_DARK_OFF;
        // The four command moves share one handler; X (kind 1, slides in from outside) is taken
        // as the long move and Y as the short one.
        public const int CommandMove_Show_Long = VIEW_KIND_COMMAND_SHOW_MOVE_X;
        public const int CommandMove_Hide_Long = VIEW_KIND_COMMAND_HIDE_MOVE_X;
        public const int CommandMove_Show_Short = VIEW_KIND_COMMAND_SHOW_MOVE_Y;
        public const int CommandMove_Hide_Short = VIEW_KIND_COMMAND_HIDE_MOVE_Y;
        /// <summary>
        /// Option kinds run 1100 to 1106. OptionShow2 and OptionHide2 (1105, 1106) act on the
        /// parent of the auto, speed and buff buttons.
        /// </summary>
        public const int OptionShow = VIEW_KIND_OPTION_SHOW;
        public const int OptionHide = VIEW_KIND_OPTION_HIDE;
        public const int OptionDarkOn = VIEW_KIND_OPTION_DARK_ON;
        public const int OptionDarkOff = VIEW_KIND_OPTION_DARK_OFF;
        public const int OptionAutoButtonShow = VIEW_KIND_OPTION_AUTO_SHOW;
        public const int OptionShow2 = VIEW_KIND_OPTION_SHOW_2;
        public const int OptionHide2 = VIEW_KIND_OPTION_HIDE_2;
        /// <summary>
        /// Background kinds are 1200 to 1202, and the back button kinds are 1250 and 1251.
        /// </summary>
        public const int BGDarkOn = VIEW_KIND_BG_DARK_ON;
        public const int BGDarkOff = VIEW_KIND_BG_DARK_OFF;
        public const int BG_ColorFade = VIEW_KIND_BG_COLOR_FADE;
        public const int BackButtonShow = VIEW_KIND_BACK_BUTTON_SHOW;
        public const int BackButtonHide = VIEW_KIND_BACK_BUTTON_HIDE;
        /// <summary>
        /// Battle number kinds 1300 to 1303 are: play at an index, play all registered, wait at an
        /// index, and wait for all.
        /// </summary>
        public const int BattleNumberPlayAtIndex = VIEW_KIND_BT_NUM_PLAY_AT_INDEX;
        public const int BattleNumberPlay = VIEW_KIND_BT_NUM_PLAY;
        public const int BattleNumberWaitAtIndex = VIEW_KIND_BT_NUM_WAIT_AT_INDEX;
        public const int BattleNumberWait = VIEW_KIND_BT_NUM_WAIT;
        /// <summary>
        /// AudioPlaySE resolves to 1400, the only audio kind.
        /// </summary>
        public const int AudioPlaySE = VIEW_KIND_AUDIO_PLAY_SE;
    }

    /// <summary>ターン番号（TURN_*の別名）</summary>
    private static class TURN_TYPE
    {
        /// <summary>
        /// SEL_ORDER_START resolves to TURN_TARGET_SELECT, which is 5.
        /// </summary>
        public const int SEL_ORDER_START = TURN_TARGET_SELECT;
        // TurnInitialize: with an enemy flagged in m_enemy_b[,1] (the quest-enemy column that
        // QuestEff_Proc_Init searches) the quest zoom runs first, else command input begins.
        public const int TURN_WAIT = TURN_QUEST_EFF_INIT;
        /// <summary>
        /// TURN_LOOP resolves to TURN_COMMAND_INIT_PREV, which is 2, the first command-setup state.
        /// </summary>
        public const int TURN_LOOP = TURN_COMMAND_INIT_PREV;
    }

    /// <summary>ターン番号（RequestTurnChangeに渡す）</summary>
    private enum VIEW_COURSE
    {
        /// <summary>
        /// The members resolve to 4, 6, 11, 12 and 10. Enum members with explicit values need not
        /// be in numeric order, and 終了待ち終了 at 10 is lower than the two members before it.
        /// </summary>
        本戦_行動選択 = TURN_COMMAND,
        リアクション = TURN_CALC_ORDER,
        終了_バトル終了 = TURN_BATTLE_END_AFTER,
        終了_リザルト = TURN_RESULT,
        終了待ち終了 = TURN_BATTLE_END,
    }

    /// <summary>Passive_Proc_Startの次ターン</summary>
    private enum eProceedID
    {
        /// <summary>
        /// TurnEntry resolves to TURN_COMMAND_INIT, which is 3.
        /// </summary>
        TurnEntry = TURN_COMMAND_INIT,
    }

    /// <summary>exIntのインデックス（I_*の別名）</summary>
    private enum eExIntType
    {
        /// <summary>
        /// Aliases into the int state slots: SelectIndex 0, ControllPlayerIndex 1, TargetSelect 2,
        /// TargetIndex 3, TurnBackLimitPlayerIndex 5, TargetComTotal 7, TargetSkill 8 and
        /// PlayerComTotal 9.
        /// </summary>
        SelectIndex = I_SELECT_COMMAND_KIND,
        ControllPlayerIndex = I_SELECT_COMMAND_PLAYER,
        /// <summary>
        /// TargetSelect and TargetIndex resolve to the slots documented as the previous command and
        /// the previous option at player selection.
        /// </summary>
        TargetSelect = I_PREV_SELECT_COMMAND,
        TargetIndex = I_PREC_SELECT_OPTION,
        TurnBackLimitPlayerIndex = I_COMMAND_PLAYER_FIRST,
        /// <summary>
        /// Slot 7 is also eExValuesInt.EnemyNum and eInt.ENEMY_NUMBER, so all three names read and
        /// write the same count.
        /// </summary>
        TargetComTotal = I_ENEMY_COUNT,
        TargetSkill = I_SKILL_LIST_INDEX,
        /// <summary>
        /// Slot 9 is also eExValuesInt.PlayerNum.
        /// </summary>
        PlayerComTotal = I_PLAYER_COUNT,
    }
    /// <summary>
    /// Repeats slots that eExIntType already names, under a second set of names.
    /// </summary>
    private enum eExValuesInt
    {
        EnemyNum = I_ENEMY_COUNT,
        PlayerNum = I_PLAYER_COUNT,
        // The turn number passed to the Turn_0 passive check; I_TURN_COUNT is the only turn value
        // kept in exInt.
        Threshold_0 = I_TURN_COUNT,
    }
    private enum eInt
    {
        ENEMY_NUMBER = I_ENEMY_COUNT,
    }

    /// <summary>exBoolのインデックス（B_*の別名）</summary>
    private enum eExBoolType
    {
        /// <summary>
        /// TurnBackEnable is bool slot 0, documented as true while the cursor is on the commands
        /// and false while it is on the options.
        /// </summary>
        TurnBackEnable = B_SELECT_FIRST,
    }
    private enum eExValuesBool
    {
        /// <summary>
        /// FirstFlag is bool slot 1, documented as marking the first step after a command is
        /// decided.
        /// </summary>
        FirstFlag = B_COMMAND_FIRST_PROC,
    }

    /// <summary>exObjのインデックス（OBJ_*の別名）</summary>
    private enum eObject
    {
        /// <summary>
        /// Aliases exObj slots 1, 2, 3, 7 and 8.
        /// </summary>
        COMMAND = OBJ_BUTTON_COMMAND,
        BG_BG_DARK = OBJ_BG_BACK_HIDE,
        BACK_BUTTON = OBJ_BUTTON_BACK,
        HEADER_MESSAGE = OBJ_HEADER_MESSAGE_PARENT,
        COMMAND_CUROSOR = OBJ_BUTTON_COMMAND_CURSOL,
    }

    /// <summary>exCanvasのインデックス（CANVAS_*の別名）</summary>
    private enum eCanvas
    {
        /// <summary>
        /// Aliases exCanvas slots 1, 2 and 4.
        /// </summary>
        ENEMY_UI = CANVAS_ENEMY_UI,
        HEADER_MESSAGE = CANVAS_HEADER_MESSAGE,
        COMMAND = CANVAS_COMMAND,
    }

    /// <summary>コマンド（COMMAND_*の別名）。行動データの種類にもそのまま使う</summary>
    private enum eTurnTargetAction
    {
        /// <summary>
        /// Attack is 0, Skill 1, Wait 2 (COMMAND_GUARD) and All 3 (COMMAND_AUTO). The member names
        /// differ from the constants they alias, so Wait is the guard command.
        /// </summary>
        Attack = COMMAND_ATTACK,
        Skill = COMMAND_SKILL,
        Wait = COMMAND_GUARD,
        All = COMMAND_AUTO,
    }

    /// <summary>SS6_EffectManagerに渡すシーン種類</summary>
    private enum eEffect_Kind
    {
        /// <summary>
        /// Resolves to the effect manager's battle scene kind, so its value follows that class's
        /// constant.
        /// </summary>
        NORMAL = SS6_EffectManager.SCENE_KIND_BATTLE,
    }

    /// <summary>BattleCalcTemp.AddDataの行動タイプ</summary>
    private enum eCommonTempPlayerID
    {
        // QUESTION: the action-type value recorded for passive-skill effects can't be worked out
        // (the callers pass 0, 4 or this; BattleCalcTemp.m_selfActionKind is never read).
        PassiveSkill,
    }
    /// <summary>
    /// A static class of constants rather than an enum, so View is a plain int that can be passed
    /// without a cast.
    /// </summary>
    private static class eActionCalcTiming
    {
        // A buff's turn effect: the other buff entries (buff action, AutoRevival) record 4, COMMAND_BUFF.
        public const int View = COMMAND_BUFF;
    }

    /// <summary>TurnView_Add_ActionViewの表示種類（ACTION_VIEW_KIND_*の別名）</summary>
    private static class TurnViewGroup
    {
        /// <summary>
        /// The nested static classes make the alias read as TurnViewGroup.ePhase.Passive, which is
        /// 3.
        /// </summary>
        public static class ePhase
        {
            public const int Passive = ACTION_VIEW_KIND_PASSIVE;
        }
    }
    /// <summary>
    /// The enum is nested in a static class so that it reads as sActionViewController.eKind.
    /// </summary>
    private static class sActionViewController
    {
        public enum eKind
        {
            NONE = ACTION_VIEW_KIND_ATTACK,     // 通常攻撃（_idはスキル番号）
            SKILL = ACTION_VIEW_KIND_SKILL,
            PASSIVE = ACTION_VIEW_KIND_PASSIVE,
            BUFF = ACTION_VIEW_KIND_BUFF,
            GUARD = ACTION_VIEW_KIND_GUARD,
            SP_SHORT = ACTION_VIEW_KIND_SP_SHORT,
            SILENCE = ACTION_VIEW_KIND_SILENCE,
            // QUESTION: no caller passes these kinds, so their numbers can't be worked out; they
            // are only kept apart from the ACTION_VIEW_KIND_* values (0 to 9).
            CHECK = 10,
            CHANGE = 11,
            ELEMENT = 12,
            RATIO = 13,
            COMBO = 14,
            ATTACK = 15,
        }
    }

    /// <summary>TurnView_Add_Numberの数字種類</summary>
    private static class BattleNumberController
    {
        public enum eKind
        {
            // The numbers TurnView_Add_Number documents and tests: 0 damage, 1 HP, 2 SP,
            // 3 reverse (-999), 4 delete (-998), 5 critical.
            Damage = NUMBER_VIEW_KIND_DAMAGE,
            HpRecovary = NUMBER_VIEW_KIND_HP_RECOVARY,
            SpRecovary = NUMBER_VIEW_KIND_SP_RECOVARY,
            /// <summary>
            /// Reverse, Delete and Critical are the literals 3, 4 and 5. Numerically these equal
            /// NUMBER_VIEW_KIND_MISS, NUMBER_VIEW_KIND_CRITICAL and NUMBER_VIEW_KIND_DAMAGE_BIG.
            /// </summary>
            Reverse = 3,
            Delete = 4,
            Critical = 5,
        }
    }

    /// <summary>LoadingManager.SetActionの処理数（各Change*SceneのAddProgress回数）</summary>
    private static class SceneManagement
    {
        public enum eSceneIndex
        {
            /// <summary>
            /// FIELD takes its count from MapScene.LOAD_COUNT_BATTLE_BACK, while TITLE and BATTLE
            /// are the literals 2 and 1.
            /// </summary>
            FIELD = MapScene.LOAD_COUNT_BATTLE_BACK,
            TITLE = 2,
            BATTLE = 1,
        }
    }

    /// <summary>スキル表の列（LoadDataManager.SKILL_*の別名）</summary>
    private enum eLoadSkillDB_int
    {
        /// <summary>
        /// Single-column alias: 場所 reads the SKILL_I_POWER column, and eLoadSkillDB_txt.名前 reads
        /// SKILL_S_NAME.
        /// </summary>
        場所 = LoadDataManager.SKILL_I_POWER,
    }
    private enum eLoadSkillDB_txt
    {
        名前 = LoadDataManager.SKILL_S_NAME,
    }
    private enum eSkillColumnI
    {
        /// <summary>
        /// Each member is a LoadDataManager column number, so its value follows that constant.
        /// FlagOption and Target_Option are the transfix kind and transfix target columns, and
        /// TrueDamageValue is SKILL_I_ADD_CRITICAL.
        /// </summary>
        Element = LoadDataManager.SKILL_I_ELEMENT,
        ActionNum = LoadDataManager.SKILL_I_COUNT,
        FlagOption = LoadDataManager.SKILL_I_TRANSFIX_KIND,
        Target_Option = LoadDataManager.SKILL_I_TRANSFIX_TARGET,
        TrueDamageValue = LoadDataManager.SKILL_I_ADD_CRITICAL,
        // Kind 0 is eSkillType.Attack: attack-kind skills turn on the attack passives
        // (_passive_attack_flag of Calc_AttackDamage).
        ElementChange = LoadDataManager.SKILL_I_KIND,
    }
    private enum eSkillColumnB
    {
        /// <summary>
        /// TrueDamage is the boolean column SKILL_B_AVOID_DISABLE.
        /// </summary>
        TrueDamage = LoadDataManager.SKILL_B_AVOID_DISABLE,
    }
    private enum eSkillLoadInt
    {
        /// <summary>
        /// Range resolves to the SKILL_I_TIMING column, and eSkillRangeType.Self to that column's
        /// default value, SKILL_I_TIMING_DEFAULT.
        /// </summary>
        Range = LoadDataManager.SKILL_I_TIMING,
    }
    private enum eSkillRangeType
    {
        Self = LoadDataManager.SKILL_I_TIMING_DEFAULT,
    }

    /// <summary>敵スキル表の列（LoadDataManager.ENEMY_SKILL_*の別名）</summary>
    private enum eEnemySkillData
    {
        /// <summary>
        /// Enemy skill columns: the skill id, a use flag and that flag's value, using
        /// LoadDataManager's column numbers.
        /// </summary>
        SkillID = LoadDataManager.ENEMY_SKILL_ID,
        UseType = LoadDataManager.ENEMY_SKILL_FLAG,
        Value = LoadDataManager.ENEMY_SKILL_FLAG_VALUE,
    }

    /// <summary>LocaleTextNamesのテキスト番号</summary>
    private enum eLocaleTextNames
    {
        /// <summary>
        /// Explicit text numbers that are not in numeric order: the entry paired with
        /// TUTO_TARGET_QUEST is 526, while the other three tutorial entries run 502 to 504.
        /// </summary>
        通常攻撃 = 58,
        待機 = 60,
        敵全滅 = 160,
        ウィンドウリナックス初開放説明 = 526,  // TUTO_TARGET_QUEST
        情勢_時計気温説明 = 502,              // TUTO_TARGET_SITUATION
        本戦_ターンオーダー説明 = 503,        // TUTO_TARGET_ORDER
        本戦_支持値発生把握特殊政策説明 = 504,  // TUTO_TARGET_SP
    }

    /// <summary>効果音番号</summary>
    private static class eSE_Name
    {
        /// <summary>
        /// This is a property, so every read calls ConstantName.GetSE_Cursor(false) again instead
        /// of reading a stored value. It also cannot be used where a constant is required, such as
        /// a case label.
        /// </summary>
        public static int 決定 { get { return ConstantName.GetSE_Cursor(false); } }
        // QUESTION: the number of the result dialog's pop sound can't be worked out; -1 plays
        // nothing (AudioName gives an empty name).
        public const int ポップ = -1;
    }
}
