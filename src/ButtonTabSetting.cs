/*
 * Asset that drives ButtonTabAnimation: slide-up time, slide-down time, and the height of the
 * slide, which both moves also divide by.
 */
using UnityEngine;
public class ButtonTabSetting : ScriptableObject
{
    [SerializeField]
    public float ShowTime = 0.2f;    // 動かすのにかかる時間
    [SerializeField]
    public float HideTime = 0.2f;    // 戻すのにかかる時間
    [SerializeField]
    public float ShowDistance = 33.3f;    // 動く量
}
