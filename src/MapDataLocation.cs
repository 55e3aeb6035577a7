/*
 * Serializable player start point for a map, giving a facing direction and a position, with
 * SelfNumber defaulting to -1.
 */
using UnityEngine;
using CreativeSpore.RpgMapEditor;

[System.Serializable]
public class MapDataLocation
{
	//###############################################################################
	//	メンバ変数
	//###############################################################################
	[SerializeField]
	public	eAnimDir		Direction;								//!< 初期プレイヤー方向
	[SerializeField]
	public	Vector2			Position		= Vector2.zero;			//!< 初期プレイヤー位置
	[SerializeField]
	public	int				SelfNumber		= -1;

}
