/*
 * Asset that drives ButtonSmallAnimation: shrink time, return time, and the scale reached at the
 * bottom of the shrink.
 */
using UnityEngine;

public class ButtonSmallSetting : ScriptableObject
{
	[SerializeField]
	public float SmallTime	= 0.1f;			// 縮小完了にかかる時間
	[SerializeField]
	public float ReverseTime	= 0.1f;		// 縮小から戻るのにかかる時間

	[SerializeField]
	public Vector2	MinScale	= new Vector2( 0.8f, 0.8f );	// 縮小時の大きさ
}
