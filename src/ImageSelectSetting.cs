/*
 * Holds tuning values for the selection cursor; of these, ImageSelectAnimation reads only
 * MoveTime, the seconds one move takes.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 選択システムの設定
/// </summary>
public class ImageSelectSetting : ScriptableObject {
    [SerializeField] public bool     CanChildAnimation   = false;   // 子階層の動画も移動するかどうか
    [SerializeField] public float    MoveTime            = 0.25f;   // 移動にかかる時間
    [SerializeField] public Vector2  CorrectPosition     = Vector2.zero; // 補正距離

    [SerializeField] public float    ChildAnimationTime   = 0.5f;        // 移動にかかる時間
    [SerializeField] public Vector2  ChildAnimationVector = Vector2.zero; // 補正距離
}
