/*
 * Like SetCanvasBounds, but only the horizontal anchors come from the area; the vertical anchors
 * are fixed to 0 and 1, so each panel always fills its parent's full height.
 */
using UnityEngine;

/// <summary>
/// SetCanvasBounds_OnlyXクラス
/// </summary>
public class SetCanvasBounds_OnlyX : SetCanvasBounds
{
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
        anchorMin.y  = 0.0f;
        anchorMax.x /= _w;
        anchorMax.y  = 1.0f;
        int max = m_TargetPanels.Length;
        for( int no = 0; no < max; no++ )
        {
            m_TargetPanels[no].anchorMin = anchorMin;
            m_TargetPanels[no].anchorMax = anchorMax;
        }
    }
}
