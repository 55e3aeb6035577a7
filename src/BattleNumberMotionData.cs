/*
 * Settings BattleNumberRoot reads for one motion: play time, X and Y offsets scaled by curves over
 * progress 0 to 1, optional alpha and scale curves, and image size; BattleNumberCreator uses
 * MarginX as digit spacing.
 */
using UnityEngine;

public class BattleNumberMotionData : ScriptableObject
{
    [SerializeField] public float PlayTime;

    [SerializeField] public float MoveXDiff;
    [SerializeField] public AnimationCurve MoveXCurve;

    [SerializeField] public float MoveYDiff;
    [SerializeField] public AnimationCurve MoveYCurve;

    [SerializeField] public float MarginX;

    [SerializeField] public bool IsAlphaUse;
    [SerializeField] public AnimationCurve AlphaCurve;

    [SerializeField] public float SizeWidth;
    [SerializeField] public float SizeHeight;

    [SerializeField] public bool IsScaleUse;
    [SerializeField] public AnimationCurve ScaleXCurve;
    [SerializeField] public AnimationCurve ScaleYCurve;
}
