using System;
using UnityEngine;

/// <summary>
/// カメラ追跡設定.
/// </summary>
[Serializable]
public class CameraTracking
{
    /// <summary>
    /// 追跡対象.
    /// </summary>
    [SerializeField] public Transform TargetObject;

    /// <summary>
    /// 追跡速度.
    /// </summary>
    [SerializeField] public float LateSpeed;

    /// <summary>
    /// 移動可能.
    /// </summary>
    [SerializeField] public bool IsMove = true;

    /// <summary>
    /// 画面内に収める.
    /// </summary>
    [SerializeField] public bool IsKeepInside = true;
}
