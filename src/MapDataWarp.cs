/*
 * Serializable record for one map warp: an enable flag, a collision rectangle, a destination map
 * name and a location number that defaults to -1.
 */
using UnityEngine;


/// <summary>
/// マップ移動情報.
/// </summary>
[System.Serializable]
public class MapDataWarp
{
    [SerializeField] public int  m_warpEnbaleFlag = 0;
    [SerializeField] public Rect CollisionData    = new Rect();
    [SerializeField] public string GotoMapName        = string.Empty;
    [SerializeField] public int    GotoLocationNumber = -1;
}
