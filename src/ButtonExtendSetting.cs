/*
 * Asset with an enlarged scale and the times taken to grow to it and to shrink back.
 */
using UnityEngine;
public class ButtonExtendSetting : ScriptableObject
{
	[SerializeField]
	public Vector2	ExtendScale		= new Vector2 (1.2f, 1.2f);	// 拡大時のスケール
	[SerializeField]
	public float	ExtendTime		= 0.1f;
	[SerializeField]
	public float	ReduceTime		= 0.1f;
}
