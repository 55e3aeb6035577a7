/*
 * Like SetCanvasBounds, but after anchoring each panel it also shrinks the panel's x and y scale
 * by the total vertical margin its anchors leave.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// SetCanvasBounds_ScallYクラス
/// </summary>
public class SetCanvasBounds_ScallY : SetCanvasBounds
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
        anchorMin.y /= _h;
        anchorMax.x /= _w;
        anchorMax.y /= _h;

        int max = m_TargetPanels.Length;
        for( int no = 0; no < max; no++ )
        {
            m_TargetPanels[no].anchorMin  = anchorMin;
            m_TargetPanels[no].anchorMax  = anchorMax;

            Vector3 tmp_scale      = m_TargetPanels[no].transform.localScale;
            // The margin is subtracted, not multiplied: anchors 0.05 and 0.95 leave 0.1, so a
            // scale of 1 becomes 0.9, and each call subtracts again from the current scale.
            tmp_scale.x -= anchorMin.y + ( 1 - anchorMax.y );
            tmp_scale.y -= anchorMin.y + ( 1 - anchorMax.y );
            m_TargetPanels[no].transform.localScale = tmp_scale;
        }
    }
}
