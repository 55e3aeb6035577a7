using UnityEngine;

/// <summary>
/// メッセージウィンドウのデータ保持用.
/// </summary>
public class MessageManagerObject : ScriptableObject
{
    /// <summary>
    /// 次行へ送り状態に遷移するまでの待ちフレーム数.
    /// </summary>
    [SerializeField]
    public int m_keyWaitFrame = 5;

    /// <summary>
    /// 表示行数.
    /// </summary>
    [SerializeField]
    public int m_lineCount = 3;

    /// <summary>
    /// タップイメージのフェード時間.
    /// </summary>
    [SerializeField]
    public float m_tapImageFadeTime = 0.5f;

    /// <summary>
    /// キャラクター全体を暗転させる色味.
    /// </summary>
    [SerializeField]
    public Color m_charaDarkColor = Color.white;

    /// <summary>
    /// キャラクターのフェード時間.
    /// </summary>
    [SerializeField]
    public float m_charaFadeTime = 0.1f;

    /// <summary>
    /// キャラクターの揺れの大きさ.
    /// </summary>
    [SerializeField]
    public AnimationCurve m_charaShakeCurve = new AnimationCurve();
}
