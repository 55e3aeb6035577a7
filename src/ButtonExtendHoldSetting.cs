/*
 * Asset of tuning values: grow and shrink durations, and the scale reached when enlarged.
 */
using UnityEngine;
public class ButtonExtendHoldSetting : ScriptableObject
{
    [SerializeField]
    public float ExtendTime = 0.2f;
    [SerializeField]
    public float ReduceTime = 0.2f;
    [SerializeField]
    public Vector2 ExtendScale = new Vector2(1.2f, 1.2f);	// 拡大時のスケール
}
