/*
 * Holds the motion table, the view and digit-root prefabs, and the per-digit start delay that
 * BattleNumberCreator reads.
 */
using UnityEngine;

public class BattleNumberCreaterObject : ScriptableObject
{
    [SerializeField] public BattleNumberMotionData[] MotionList;
    [SerializeField] public GameObject NumberView;
    [SerializeField] public GameObject NumberRoot;
    [SerializeField] public float DigitDelayTime = 0.1f;

}
