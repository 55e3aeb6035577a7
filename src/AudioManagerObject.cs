using UnityEngine;

/// <summary>
/// Asset that holds the audio settings edited in the inspector. The Range attributes clamp values
/// only in the inspector. Values assigned from code are not limited.
/// </summary>
public class AudioManagerObject : ScriptableObject
{
    /// <summary>
    /// The two volume rates are separate from the user volumes and share the same 0 to 1 range.
    /// </summary>
    [Header("VolumeSettings")]
    [Space]
    /// <summary>
    /// BGM音量の有効状態
    /// </summary>
    [SerializeField]    public bool m_bgm_mute;
    /// <summary>
    /// SE音量の有効状態
    /// </summary>
    [SerializeField]    public bool m_se_mute;
    /// <summary>
    /// The lower bound of 1 keeps at least one sound-effect channel when the value is set in the
    /// inspector.
    /// </summary>
    [Header("ChannelSettings")]
    [Space]
    /// <summary>
    /// SE最大生成数
    /// </summary>
    [SerializeField, Range(1, 20)] public int m_se_channelCount = 10;


    /// <summary>
    /// bgm音量
    /// </summary>
    [SerializeField,Range(0f,1f)]   public float m_bgm_volume = 1f;
    /// <summary>
    /// se音量
    /// </summary>
    [SerializeField,Range(0f,1f)]   public float m_se_volume = 1f;
    /// <summary>
    /// BGM補正値
    /// </summary>
    [SerializeField,Range(0f,1f)]   public float m_bgmVolumeRate = 1f;
    /// <summary>
    /// SE補正値
    /// </summary>
    [SerializeField,Range(0f,1f)]   public float m_seVolumeRate = 1f;


    /// <summary>
    /// Two fade-out speeds exist: one for the current track and one for the track being replaced.
    /// </summary>
    [Header("FadeSettings")]
    [Space]
    /// <summary>
    /// BGMFadeIn再生状態
    /// </summary>
    [SerializeField] public bool m_bgm_playFadeIn = true;
    /// <summary>
    /// BGMFadeIn再生速度
    /// </summary>
    [SerializeField,Range(0,1f)]    public float m_bgm_playFadeInSpeed = 0.5f;
    /// <summary>
    /// BGMFadeOut再生状態
    /// </summary>
    [SerializeField] public bool m_bgm_playFadeOut = true;
    /// <summary>
    /// BGMFadeOut(現在音)再生速度
    /// </summary>
    [SerializeField,Range(0,1f)]    public float m_bgm_playFadeOutSpeedNow = 0.5f;
    /// <summary>
    /// BGMFadeOut(遷移音)再生速度
    /// </summary>
    [SerializeField,Range(0,1f)]    public float m_bgm_playFadeOutSpeedOld = 0.9f;


    /// <summary>
    /// A preload count of 0 is allowed.
    /// </summary>
    [Header("LoadSettings")]
    [Space]
    /// <summary>
    /// BGMプリロード数
    /// </summary>
    [SerializeField, Range(0, 100)]  public int m_bgm_loadMaxCount = 1;
    /// <summary>
    /// SEプリロード数
    /// </summary>
    [SerializeField, Range(0, 100)]  public int m_se_loadMaxCount = 1;
}
