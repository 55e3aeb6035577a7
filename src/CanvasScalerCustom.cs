/*
 * CanvasScaler that forces its scaling setup in Awake: it scales with screen size against a
 * 1920×1080 reference at 100 pixels per unit. It picks width or height matching from the quotient
 * of Util's play display width and height.
 */
using UnityEngine;
using UnityEngine.UI;

////--------------------------------------
/// <summary>
/// Canvas下についていて、UIに合わせた設定をやってくれる
/// </summary>
////--------------------------------------
[DisallowMultipleComponent]
public class CanvasScalerCustom : CanvasScaler
{

    /// <summary>
    /// init
    /// </summary>
    protected override void Awake()
    {
        // This runs before base.Awake, and on every Awake it overwrites whatever these fields were
        // set to in the inspector.
        this.SetScalerData();
        base.Awake();
    }


    /// <summary>
    /// Scaler内の値を設定
    /// </summary>
    private void SetScalerData()
    {
        this.uiScaleMode = ScaleMode.ScaleWithScreenSize;
        this.m_ReferenceResolution.x = 1920;
        this.m_ReferenceResolution.y = 1080;
        this.m_ReferencePixelsPerUnit = 100;
        this.m_ScreenMatchMode = ScreenMatchMode.MatchWidthOrHeight;

        // Narrower than 16:9 (for example 1440/1080 ≈ 1.33 < 1.78) matches width, so the full 1920
        // width fits and extra height shows; otherwise height is matched.
        if( Util.GetPlayDisplaySizeW() / Util.GetPlayDisplaySizeH() < 16f / 9f ) {
            // 高さに幅を調整
            this.m_MatchWidthOrHeight = 0;
        }
        else {
            // 幅に高さを合わせる
            this.m_MatchWidthOrHeight = 1;
        }
    }
}
