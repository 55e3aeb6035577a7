/*
 * On Awake, turns a display-sized rect into normalised anchors and writes them to every target
 * panel. GetSafeArea and ApplySafeArea both read the play display size from Util, and
 * UppdateTargetPanels divides the rect by that size; subclasses override only this last step.
 */
using UnityEngine;

/// <summary>
/// SetCanvasBoundsクラス
/// </summary>
public class SetCanvasBounds : MonoBehaviour {
    [SerializeField] private RectTransform   m_TargetCanvas;
    [SerializeField] protected RectTransform[] m_TargetPanels;

    private Rect m_last_safe_area = new Rect( 0.0f, 0.0f, 0.0f, 0.0f );

    void Awake()
    {
        ApplySafeArea( GetSafeArea() );
    }

    /// <summary>
    /// CanvasBoundsで変更するArea取得
    /// </summary>
    private Rect GetSafeArea()
    {
        float X = 0.0f;
        float Y = 0.0f;
        float Width  = Util.GetPlayDisplaySizeW();
        float Height = Util.GetPlayDisplaySizeH();

        return new Rect( X, Y, Width, Height );
    }

    /// <summary>
    /// CanvasBounds実行
    /// </summary>
    private void ApplySafeArea( Rect _area )
    {
        float scale_w = Util.GetPlayDisplaySizeW();
        float scale_h = Util.GetPlayDisplaySizeH();

        UppdateTargetPanels( _area, scale_w, scale_h );

        m_last_safe_area = _area;
    }

    /// <summary>
    /// CanvasBoundsのTargetPanel反映処理
    /// </summary>
    protected virtual void UppdateTargetPanels( Rect _area, float _w, float _h )
    {
        if( m_TargetPanels == null || m_TargetPanels.Length <= 0 ) { return; }

        // Example: a 1000 x 2000 area at (0, 0) divided by the same size gives anchorMin (0, 0)
        // and anchorMax (1, 1), spanning the whole parent.
        Vector2 anchorMin = _area.position;
        Vector2 anchorMax = _area.position + _area.size;

        anchorMin.x /= _w;
        anchorMin.y /= _h;
        anchorMax.x /= _w;
        anchorMax.y /= _h;
        int max = m_TargetPanels.Length;
        for( int no = 0; no < max; no++ )
        {
            m_TargetPanels[no].anchorMin = anchorMin;
            m_TargetPanels[no].anchorMax = anchorMax;
        }
    }
}
