using UnityEngine;

/// <summary>
/// 管理できるスクリプタブルオブジェクト
/// </summary>
public class EventManagerObject : ScriptableObject {
	// -----------------------------------
	// Inspecterで調整するメンバ

	/// <summary>
	/// 同時実行数
	/// </summary>
	[SerializeField]
	public int EventMaxNumber = 5;
	/// <summary>
	/// テキスト用record数
	/// </summary>
	[SerializeField]
	public int m_talk_analyzeCount = 1;
	/// <summary>
	/// 1record解析ごとのウェイト
	/// </summary>
	[SerializeField]
	public float m_talk_analyzeWaitTime = 0.1f;
	/// <summary>
	/// テキスト開始時の音再生
	/// </summary>
	[SerializeField]
	public bool m_talk_playStartSe = false;
	/// <summary>
	/// テキスト表示音再生
	/// </summary>
	[SerializeField]
	public bool m_talk_playSe = false;
	/// <summary>
	/// テキスト開始時の音の名前
	/// </summary>
	[SerializeField]
	public AudioName.eSeName m_talk_playSartSeName = AudioName.eSeName.None;
	/// <summary>
	/// テキスト表示の音の名前
	/// </summary>
	[SerializeField]
	public AudioName.eSeName m_talk_playSeName = AudioName.eSeName.None;
	/// <summary>
	/// テキスト表示音再生するまでのウェイト
	/// </summary>
	[SerializeField]
	public float m_talk_seWaitTime = 0.1f;
	/// <summary>
	/// テキスト自動送りのウェイト
	/// </summary>
	[SerializeField]
	public float m_talk_autoNextTime = 0;

	/// <summary>
	/// 減速カーブ
	/// </summary>
	[SerializeField]
	public AnimationCurve m_util_slowDonwCurve = new AnimationCurve();
}
