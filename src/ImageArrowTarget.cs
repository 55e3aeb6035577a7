/*
 * Implements IButtonAnimation for an arrow target, reporting no running animation and exposing its
 * own Image.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ImageArrow用ターゲットクラス
/// </summary>
public class ImageArrowTarget : MonoBehaviour, IButtonAnimation {
    public bool CheckNowAnimationProc()
    {
        return false;
    }

    public Image GetImageComponent()
    {
        return this.gameObject.GetComponent<Image>();
    }
}
