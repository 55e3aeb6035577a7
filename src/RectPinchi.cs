/*
 * Zooms and pans a set of RectTransforms around a centre point. Start records each target's world
 * position and scale, and the setters store a target zoom or offset beside the previous one.
 * UpdatePinchi(_rate) blends from previous to target, with ZoomCurve shaping the zoom and the
 * offset blended linearly. It rebuilds every target from the recorded state, so repeated calls
 * never compound.
 */
using UnityEngine;

/// <summary>
/// 倍率を調整するクラス
/// </summary>
public class RectPinchi : MonoBehaviour {

	[SerializeField] private RectTransform[] TargetRects;
    private Vector2[] m_initPositions;
    private Vector2[] m_initScales;

    [SerializeField] private AnimationCurve ZoomCurve = new AnimationCurve();

    private Vector2 m_centerPosition = Vector2.zero;
    private float m_zoomRate         = 1.0f;
    private float m_prevZoomRate     = 1.0f;

    private bool    m_isAddPosition     = false;
    private Vector2 m_addPosition       = Vector2.zero;
    private Vector2 m_prevAddPosition   = Vector2.zero;
    private Vector3 m_AddTotalPosition  = Vector2.zero;

    
	// Use this for initialization
	void Start () {
        int TargetCount = TargetRects.Length;
        m_initPositions = new Vector2[TargetCount];
        m_initScales    = new Vector2[TargetCount];
        for( int n = 0; n < TargetCount; n++ )
        {
            m_initPositions[n] = TargetRects[n].position;
            m_initScales[n]    = TargetRects[n].localScale;
        }
    }
	
    public void SetCenterPositoonAtScreen( Vector3 _pos )
    {
        SetCenterPositoonAtWorld( Camera.main.ScreenToWorldPoint( _pos ) );
    }

    public void SetCenterPositoonAtView( Vector3 _pos )
    {
        SetCenterPositoonAtWorld( Camera.main.ViewportToWorldPoint( _pos ) );
	}
	
    public void SetCenterPositoonAtWorld( Vector3 _pos )
    {
        m_centerPosition = _pos;
	}

    public void SetAddPositionAtScreen( Vector2 _pos )
    {
        SetAddPositionAtWorld( Camera.main.ScreenToWorldPoint( _pos ) );
    }

    public void SetAddPositionAtView( Vector2 _pos )
    {
        SetAddPositionAtWorld( Camera.main.ViewportToWorldPoint( _pos ) );
    }

	public void SetAddPositionAtWorld(Vector2 _pos)
    {
        m_prevAddPosition   = m_addPosition;
        m_addPosition       = _pos;
        m_isAddPosition     = true;
    }

    public void SetZoomRate( float _zoom )
    {
        m_prevZoomRate = m_zoomRate;
        m_zoomRate     = _zoom;
    }

    /// <summary>
    /// Makes the previous zoom equal the current one, so later UpdatePinchi calls hold that zoom
    /// instead of blending.
    /// </summary>
    public void ResetZoomRate()
    {
        m_prevZoomRate = m_zoomRate;
    }
	
    public void UpdatePinchi( float _rate )
    {
        int TargetCount = TargetRects.Length;
        float _zoomRate = Mathf.Lerp( m_prevZoomRate, m_zoomRate, ZoomCurve.Evaluate( _rate ) );

        if( m_isAddPosition )
        {
            m_AddTotalPosition = Vector2.Lerp( m_prevAddPosition, m_addPosition, _rate );
        }

        for( int n = 0; n < TargetCount; n++ )
        {
            Vector3 addScale = m_initScales[n] * _zoomRate;
            // The stored scales are Vector2, so z is copied from the current scale rather than
            // becoming 0.
            addScale.z = TargetRects[n].localScale.z;
            TargetRects[n].localScale = addScale;

            // Example: recorded at (10, 0) with centre (0, 0) and zoom 2, the target moves to (20,
            // 0) before the offset is added.
            Vector2 addPos = m_initPositions[n] - m_centerPosition;
            Vector3 totalPosition = m_centerPosition + (addPos * _zoomRate);
            totalPosition.z = TargetRects[n].position.z;
            TargetRects[n].position = totalPosition + m_AddTotalPosition;
        }

        // Once the blend completes the offset stops being recomputed, but its final value stays in
        // m_AddTotalPosition and is still added on later calls.
        if( _rate >= 1.0f )
        {
            m_isAddPosition = false;
        }
    }
}
