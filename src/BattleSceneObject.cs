/*
 * Holds battle presentation settings as a ScriptableObject asset: prefabs, sprite sets, animation
 * curves, colors, offsets and durations, all as public serialized fields with no methods. The
 * initializers are only defaults. Values saved in an asset made from this type replace them when
 * it loads. Array and prefab fields stay null, and curves start with no keys, until an asset
 * assigns them.
 */
using UnityEngine;


public class BattleSceneObject : ScriptableObject
{

    // キャラのプレハブ
    [SerializeField] public GameObject PlayerPrefab = null;
    [SerializeField] public GameObject EnemyPrefab = null;

    // バフ系エフェクトの画像
    [SerializeField] public Sprite[] m_buffSprites = null;

    // シェイク系の指定が必要なシーンが使用するデータ @Scene
    [SerializeField] public float[] m_shakeTimes = null;
    /// <summary>
    /// m_shakeTimes, m_shakeLevels and m_shakeCurveRepeatScales are three independent arrays.
    /// Nothing here links their lengths, so an asset can give each a different size.
    /// </summary>
    [SerializeField] public float[] m_shakeLevels = null;
    [SerializeField] public float[] m_shakeCurveRepeatScales = null;
    /// <summary>
    /// This starts as an empty curve with no keys, so it has no shape until keys are added in the
    /// asset.
    /// </summary>
    [SerializeField] public AnimationCurve m_shakeCurve = new AnimationCurve();

    // キャラを文字で拡大エフェクト
    [SerializeField] public float[] m_zoomTimes = null;
    /// <summary>
    /// m_zoomTimes and m_zoomValues are separate arrays whose lengths are set independently in the
    /// asset.
    /// </summary>
    [SerializeField] public float[] m_zoomValues = null;

    // プレイヤーのイメージ画像
    [SerializeField] public Sprite[] m_player_images = null;

    // 行動内容として表示するPrefab
    [SerializeField] public GameObject m_actionViewPrefab = null;

    // ダメージ一覧をPrefab化してるのでSpriteだけ用意
    [SerializeField] public Sprite[] m_numberSprites_Default = null;
    /// <summary>
    /// Each number style has its own sprite array, and each one is null until assigned. A style
    /// left empty in the asset has no digit sprites.
    /// </summary>
    [SerializeField] public Sprite[] m_numberSprites_HpRecovary = null;
    [SerializeField] public Sprite[] m_numberSprites_SpRecovary = null;
    [SerializeField] public Sprite[] m_numberSprites_Other = null;

    // 戦闘開始時のフェードアウト時間
    [SerializeField] public float InitFadeOutTime = 0.2f;

    // 戦闘の終了時のフェードアウト時間
    [SerializeField] public float BattleEndFadeOutTime = 0.5f;

    // プレイヤーの行動の流れ
    [SerializeField] public float PlayerUIInTime = 0.2f;
    /// <summary>
    /// Enemy UI entry has its own duration, separate from PlayerUIInTime, though both default to
    /// 0.2.
    /// </summary>
    [SerializeField] public float EnemyUIInTime = 0.2f;

    // 処理内容の列挙
    [SerializeField] public float MessageInTime = 0.3f;
    /// <summary>
    /// Message in, show and out default to 0.3 + 1.5 + 0.3, which is 2.1 in total if played back to
    /// back.
    /// </summary>
    [SerializeField] public float MessageShowTime = 1.5f;
    [SerializeField] public float MessageOutTime = 0.3f;

    // キャラクター個人の文字入れ
    [SerializeField] public float TalkInTime = 0.3f;
    /// <summary>
    /// The talk timings use the same defaults as the message timings, 2.1 in total if played in
    /// sequence, but they can be tuned separately.
    /// </summary>
    [SerializeField] public float TalkShowTime = 1.5f;
    [SerializeField] public float TalkOutTime = 0.3f;

    // コマンド関連
    [SerializeField] public float CommandShowTime = 0.2f;
    [SerializeField] public float CommandHideTime = 0.2f;
    /// <summary>
    /// Show and hide durations come in pairs, for commands and for options, and every one defaults
    /// to 0.2.
    /// </summary>
    [SerializeField] public float OptionShowTime = 0.2f;
    [SerializeField] public float OptionHideTime = 0.2f;

    // プレールＵＩの選択時の拡大率
    [SerializeField] public Vector2 PlayerUISelectScale = new Vector2(1.2f, 1.2f);

    // プレーヤーUIを暗くする場合の色
    [SerializeField] public Color PlayerUIDarkColor = new Color(0.0f, 0.0f, 0.0f, 0.71f);

    // 敵以外が暗くする場合の色
    [SerializeField] public Color EffectDarkColor = new Color(0.0f, 0.0f, 0.0f, 0.80f);

    // 処理全体で繰り返し発生する間隔
    [SerializeField] public float IntervalTime = 0.25f;

    // 見えない処理をしばしまつ時間
    [SerializeField] public float NonViewWaitTime = 1.5f;

    // 敵のＨＰの表示の時間
    [SerializeField] public float EnemyHitPointProcTime = 0.25f;

    // プレイヤーのＨＰの表示の時間
    [SerializeField] public float PlayerHitPointProcTime = 0.5f;

    // プレールＵＩを揺らす時間
    [SerializeField] public float PlayerUIShakeTime = 0.5f;

    // プレールＵＩを揺らすカーブ
    [SerializeField] public AnimationCurve PlayerUIShakeCurve = new AnimationCurve();

    // プレールＵＩを揺らすレベル
    [SerializeField] public Vector2 PlayerUIShakeLevel_1 = Vector2.zero;
    /// <summary>
    /// PlayerUIShakeLevel_1 through _3 all default to Vector2.zero, so a shake using them moves
    /// nothing until the asset sets non-zero values.
    /// </summary>
    [SerializeField] public Vector2 PlayerUIShakeLevel_2 = Vector2.zero;
    [SerializeField] public Vector2 PlayerUIShakeLevel_3 = Vector2.zero;

    // 敵の死亡時のフェード時間
    [SerializeField] public float EnemyDeadFadeTime = 0.5f;

    // 敵ＵＩの位置調整
    [SerializeField] public float EnemyUIPositionCorrectX = 40.0f;
    /// <summary>
    /// These two values form one offset pair for the enemy UI, defaulting to (40, 74).
    /// </summary>
    [SerializeField] public float EnemyUIPositionCorrectY = 74.0f;

    // コマンドのまとまりの処理の内容
    [SerializeField] public float CommandMoveShowInitTime = 0.25f;
    /// <summary>
    /// Each command move Time here has a matching Delay. Only PlayerUIMoveTime and CommandAfterWait
    /// stand alone.
    /// </summary>
    [SerializeField] public float CommandMoveShowInitDelay = 0.1f;
    [SerializeField] public float CommandMoveHideDownTime = 0.1f;
    [SerializeField] public float CommandMoveHideDownDelay = 0.05f;
    [SerializeField] public float CommandMoveShowRightTime = 0.1f;
    [SerializeField] public float CommandMoveShowRightDelay = 0.05f;
    [SerializeField] public float PlayerUIShowMoveTime = 0.25f;
    [SerializeField] public float PlayerUIShowMoveDelay = 0.1f;
    [SerializeField] public float PlayerUIMoveTime = 0.1f;
    /// <summary>
    /// CommandAfterWait has no delay partner and defaults to 0.25.
    /// </summary>
    [SerializeField] public float CommandAfterWait = 0.25f;

    // ターン終了時のプレイヤーUIの状態
    [SerializeField] public float PlayerUITurnSmallOnTime = 0.2f;
    /// <summary>
    /// The off transition defaults to 0.15, shorter than the 0.2 on transition.
    /// </summary>
    [SerializeField] public float PlayerUITurnSmallOffTime = 0.15f;


    // 全体拡大始め
    [SerializeField] public float InitZoomRate = 0.87f;
    /// <summary>
    /// InitZoomRate defaults below 1 (0.87). InitZoomTime, 0.25, is set beside it.
    /// </summary>
    [SerializeField] public float InitZoomTime = 0.25f;

    // 全体拡大 通常同時に拡大する中心
    [SerializeField] public Vector2 DefaultZoomCenterViewPort = new Vector2(0.5f, 0.5f);

    // 全体拡大 実光線用の特殊な拡大を行う中心
    [SerializeField] public Vector2 UpZoomCenterViewPort = new Vector2(0.5f, 0.6f);
    /// <summary>
    /// UpZoomCenterViewPort defaults to (0.5, 0.6), which is 0.1 higher on y than
    /// DefaultZoomCenterViewPort at (0.5, 0.5). UpZoomTime is kept with it.
    /// </summary>
    [SerializeField] public float UpZoomTime = 0.2f;

    /// <summary>
    /// The default offset (0, -50) is paired with EnemyMovePositionTime just below.
    /// </summary>
    [SerializeField] public Vector2 EnemyMovePosition = new Vector2(0.0f, -50.0f);
    [SerializeField] public float EnemyMovePositionTime = 0.05f;

    // SP関係
    [SerializeField] public float m_sp_gaugeProcTime = 0.2f;
    /// <summary>
    /// The SP gauge curve starts with no keys and needs them set in the asset.
    /// </summary>
    [SerializeField] public AnimationCurve m_sp_gaugeProcCurve = new AnimationCurve();

    // 拡大終了する時のカーブ時間
    [SerializeField] public float m_zoomOffTime = 0.5f;

    // 注意のＵＩの時間
    [SerializeField] public float m_order_ui_fadeInTime = 0.3f;


    // 行動内容　演出の時間
    [SerializeField] public AnimationCurve m_actionViewAlphaCurve = new AnimationCurve();
    /// <summary>
    /// Both action-view curves start with no keys, like every curve field in this type.
    /// </summary>
    [SerializeField] public AnimationCurve m_actionViewMoveCurve = new AnimationCurve();

}
