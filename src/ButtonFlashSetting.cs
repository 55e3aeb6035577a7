/*
 * Asset of tuning values for a flash effect: a switch time, a fade time, and a scale-up time and
 * rate.
 */
using UnityEngine;
public class ButtonFlashSetting : ScriptableObject
{
	[SerializeField]
	public float FlashTime		= 0.1f;		// テクスチャが切り替わるまでのフレーム数
											// テキストチェンジとして使用を想定し、切り替わるまでの時間計算をしていない
	[SerializeField]
	public float FadeTime		= 0.1f;		// テキストが切り替わった後消えるまでにかける時間

	[SerializeField]
	public float ScaleTime		= 0.1f;		// 拡大にかかる時間
	[SerializeField]
	public float ScaleRate		= 1.2f;		// 拡大率
}
