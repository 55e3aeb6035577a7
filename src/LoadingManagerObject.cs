/*
 * Tuning asset for the loading screen; LoadingManager reads the fade times and the text animation
 * interval, all in real-time seconds.
 */
using UnityEngine;

/**
 * @brief	ローディング管理用設定クラス
 */
public class LoadingManagerObject : ScriptableObject
{
	[SerializeField]
	/// キャンバスのプレハブ
	public GameObject CanvasPrefab;

	[SerializeField]
	/// キャンバス
	public LoadingCanvas CanvasData;

	[SerializeField]
	/// フェードインの時間
	public float FadeInTime = 0.1f;

	[SerializeField]
	/// フェードアウトの時間
	public float FadeOutTime = 0.1f;

	[SerializeField]
	/// ロード中のテキストのアニメーション速度
	public float LoadTextAnimetionSpeed = 0.25f;
}
