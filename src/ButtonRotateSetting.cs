/*
 * Asset of tuning values: scale-up time and rate, scale-down time, and a rotation duration.
 */
using UnityEngine;
public class ButtonRotateSetting : ScriptableObject
{
    // 拡大時間
    [SerializeField]
    public float ExtendTime = 0.2f;

    // 拡大率
    [SerializeField]
    public Vector2 ExtendRate = new Vector2( 1.3f, 1.3f );

    // 縮小時間
    [SerializeField]
    public float ReduceTime = 0.2f;

    // 回転処理
    [SerializeField]
    public float RotateFrontTime = 1.0f;
}
