/*
 * Like SetCanvasBounds, but the left and right margins left by the horizontal anchors are then
 * scaled by m_rateX.
 */
using UnityEngine;

/// <summary>
/// SetCanvasBounds_RateXクラス
/// </summary>
public class SetCanvasBounds_RateX : SetCanvasBounds
{
    [SerializeField] private float m_rateX = 1.0f;

    /// <summary>
    /// CanvasBoundsのTargetPanel反映処理
    /// Override
    /// </summary>
    protected override void UppdateTargetPanels( Rect _area, float _w, float _h )
    {
        if( m_TargetPanels == null || m_TargetPanels.Length <= 0 ) { return; }

        Vector2 anchorMin = _area.position;
        Vector2 anchorMax = _area.position + _area.size;

        anchorMin.x /= _w;
        anchorMin.y /= _h;
        anchorMax.x /= _w;
        anchorMax.y /= _h;

        // Example with m_rateX 0.5: anchors 0.05 and 0.95 become 0.025 and 1 - 0.05 * 0.5 = 0.975,
        // halving both side margins.
        anchorMin.x *= m_rateX;
        anchorMax.x  = 1.0f - ( ( 1.0f - anchorMax.x ) * m_rateX );

        int max = m_TargetPanels.Length;
        for( int no = 0; no < max; no++ )
        {
            m_TargetPanels[no].anchorMin = anchorMin;
            m_TargetPanels[no].anchorMax = anchorMax;
        }
    }
}
