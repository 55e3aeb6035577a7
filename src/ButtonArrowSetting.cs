/*
 * Asset of tuning values: a move distance, plus the durations of the outward move and the return
 * move.
 */
using UnityEngine;
public class ButtonArrowSetting : ScriptableObject
{
	[SerializeField]
	public float		MoveDistance = 20f;		// 移動する距離
	[SerializeField]
	public float		MoveFrontTime = 0.1f;	// 移動が完了するまでの時間
	[SerializeField]
	public float		MoveBackTime = 0.1f;	// 移動が完了するまでの時間
}
