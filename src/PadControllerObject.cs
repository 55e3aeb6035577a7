/*
 * Holds the tuning values PadController reads: alpha range and start value, visibility and fade
 * behaviour, anchor placement and edge offsets, pad size, on-screen margin, lever dead zone and
 * travel, and dash threshold.
 */
using UnityEngine;

public class PadControllerObject : ScriptableObject
{
    [SerializeField] public float InitAlpha;
    [SerializeField] public float MinAlpha;

    [SerializeField] public bool IsNonHide;

    [SerializeField] public float FixedAnchorX;
    [SerializeField] public float FixedAnchorY;

    [SerializeField] public bool UseFadeIn = true;
    [SerializeField] public bool UseFadeOut = true;
    [SerializeField] public float FadeInTime = 1.0f;
    [SerializeField] public float FadeOutTime = 1.0f;

    [SerializeField] public float MaxAlpha = 1.0f;

    [SerializeField] public float TargetSize = 20.0f;
    [SerializeField] public float ShowLimitRate = 1.5f;

    [SerializeField] public float FixedEdgeTargetDistanceW = 5.0f;
    [SerializeField] public float FixedEdgeTargetDistanceH = 2.5f;

    [SerializeField] public float LeverProcMinDistance = 0.1f;
    [SerializeField] public float LeverProcMaxDistance = 10.0f;

    /// <summary>
    /// Fraction of LeverProcMaxDistance at or beyond which the lever reports dash; 0.5 means half
    /// the travel.
    /// </summary>
    [SerializeField] public float DashDistanceRate = 0.5f;
}
