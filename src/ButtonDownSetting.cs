/*
 * Asset of tuning values for a press-down effect: how long it takes to sink, how long to return,
 * and how far it sinks.
 */
using UnityEngine;
public class ButtonDownSetting : ScriptableObject
{
	[SerializeField]
	public float DownTime = 0.1f;			// 下に下がっていく時間
	[SerializeField]
	public float UpTime = 0.1f;				// 元に戻る処理にかかる時間
	[SerializeField]
	public float DownDistance = 50f;		// ボタンが下に下がる距離
}
