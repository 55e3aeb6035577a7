/*
 * Same forced CanvasScaler setup as CanvasScalerCustom, with the match choice inverted: a quotient
 * below 16:9 matches height, otherwise width.
 */
using UnityEngine;
using UnityEngine.UI;


////--------------------------------------
/// <summary>
/// Canvas下についていて、UIに合わせた設定をやってくれる
/// </summary>
////--------------------------------------
[DisallowMultipleComponent]
public class CanvasScalerCustom_Reverse : CanvasScaler
{

    /// <summary>
    /// init
    /// </summary>
    protected override void Awake()
    {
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

		// With height matched on a narrow display, the 1080 height fits and part of the 1920-wide
		// layout falls outside the sides.
		if( Util.GetPlayDisplaySizeW() / Util.GetPlayDisplaySizeH() < 16f / 9f ) {
			// 幅に高さを合わせる
			this.m_MatchWidthOrHeight = 1;
        }
		else {
			// 高さに幅を調整
			this.m_MatchWidthOrHeight = 0;
        }
    }
}
