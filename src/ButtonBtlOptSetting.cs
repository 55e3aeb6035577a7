/*
 * Tuning asset of durations for tab transitions and tab effects, plus the scale that the
 * transition starts from.
 */
using UnityEngine;

public class ButtonBtlOptSetting : ScriptableObject
{
	//-----------------------------------
	// 表示遷移
	//-----------------------------------
	[SerializeField]
	public Vector2 MinScale = new Vector2( 0.7f, 0.7f );	// 何倍からスタートするか

	/// <summary>
	/// The center tab and the edge tabs each get their own in and out duration, so the two kinds
	/// can be tuned separately.
	/// </summary>
	[SerializeField]
	public float CenterInTime = 0.05f;			// メインオプションタブ遷移時間
	[SerializeField]
	public float CenterOutTime = 0.05f;			// メインオプションタブ遷移時間
	[SerializeField]
	public float EdgeInTime = 0.05f;			// エッジタブ遷移時間
	[SerializeField]
	public float EdgeOutTime = 0.05f;			// エッジタブ遷移時間


	//-----------------------------------
	// タブ演出
	//-----------------------------------
	[SerializeField]
	public float ScaleBigTime = 0.05f;			// 拡大時間
	[SerializeField]
	public float ScaleMinTime = 0.05f;			// 縮小時間

	[SerializeField]
	public float ObstacleGuideInTime = 0.1f;			// 障害物ガイドイン
	[SerializeField]
	public float ObstacleGuideOutTime = 0.1f;			// 障害物ガイドアウト
}
