/*
 * Fits an orthographic camera to the screen around a 640 by 960 virtual area, widening whichever
 * axis has spare room, and scales the orthographic size by ZoomRate. Awake and Start compute the
 * virtual size, Update reapplies the size and origin values only when ZoomRate changes, and the
 * coroutines animate zoom and z rotation frame by frame. cameraObject is cached in Start, so
 * SetZoom and the coroutines need Start to have run.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// カメラの基底クラス。
/// </summary>
[DisallowMultipleComponent]
public class BaseCamera : MonoBehaviour
{
    /// <summary>
    /// 内接する仮想幅.
    /// </summary>
    public const float INSCRIBED_VIRTUAL_WIDTH = 640.0f;
    /// <summary>
    /// 内接する仮想高さ.
    /// </summary>
    public const float INSCRIBED_VIRTUAL_HEIGHT = 960.0f;
    /// <summary>
    /// 1ユニット = 100ドット.
    /// </summary>
    public const float PIXELS_PER_UNIT = 100.0f;

    /// <summary>
    /// カメラ格納用.
    /// </summary>
    protected Camera cameraObject;

    /// <summary>
    /// 仮想幅.
    /// </summary>
    protected float VirtualWidth;
    /// <summary>
    /// 仮想高さ.
    /// </summary>
    protected float VirtualHeight;

    /// <summary>
    /// Set only by Update when ZoomRate changes, so they stay 0 until the first Update;
    /// PrevFrameZoom starting at 0 makes that first Update run.
    /// </summary>
    protected float HalfWidth;
    protected float HalfHeight;
    protected float PadW;
    protected float PadH;

    protected float WidthRatio;
    protected float HeightRatio;

    /// <summary>
    /// 初期値ズーム率.
    /// </summary>
    private float BaseOrthographicSize;

    /// <summary>
    /// 現在のズーム率.
    /// </summary>
    private float NowOrthographicSize;

    /// <summary>
    /// 前フレームズーム率.
    /// フレーム毎の演算無駄を省く処理に使用.
    /// </summary>
    private float PrevFrameZoom;

    /// <summary>
    /// ズーム率.
    /// SerializeField修飾済み.
    /// </summary>
    [SerializeField] public float ZoomRate = 1.0f;

    private void Awake()
    {
        SetVirtualSize();

        // Base is the size at zoom 1 and Now is the size at the current ZoomRate; GetZoomRate
        // divides the two.
        BaseOrthographicSize = VirtualHeight / 2f / PIXELS_PER_UNIT;

        NowOrthographicSize = VirtualHeight / (2f * ZoomRate) / PIXELS_PER_UNIT;
    }

    protected virtual void Start()
    {
        cameraObject = GetComponent<Camera>();

        SetVirtualSize();
    }

    protected virtual void Update()
    {
        //前フレームと値が等しければ処理しない
        if (ZoomRate == PrevFrameZoom)
        {
            return;
        }
        PrevFrameZoom = ZoomRate;

        NowOrthographicSize = VirtualHeight / (2 * ZoomRate) / PIXELS_PER_UNIT;

        cameraObject.orthographicSize = NowOrthographicSize;

        HalfWidth = VirtualWidth / 2;
        HalfHeight = VirtualHeight / 2;
        PadW = (VirtualWidth - INSCRIBED_VIRTUAL_WIDTH) / 2;
        PadH = (VirtualHeight - INSCRIBED_VIRTUAL_HEIGHT) / 2;
    }

    /// <summary>
    ///    仮想サイズを更新する.
    /// </summary>
    private void SetVirtualSize()
    {
        // The axis with the smaller ratio is pinned to its inscribed size and the other grows,
        // keeping the whole 640 by 960 area visible. For a 1080 by 1920 screen, WidthRatio 1.6875
        // is below HeightRatio 2, giving VirtualWidth 640, VirtualHeight about 1137.8, and an
        // orthographic size of about 5.69 at zoom 1.
        WidthRatio = Screen.width / INSCRIBED_VIRTUAL_WIDTH;
        HeightRatio = Screen.height / INSCRIBED_VIRTUAL_HEIGHT;

        if (WidthRatio < HeightRatio)
        {
            VirtualWidth = INSCRIBED_VIRTUAL_WIDTH;
            VirtualHeight = Screen.height / WidthRatio;
        }
        else if (HeightRatio < WidthRatio)
        {
            VirtualWidth = Screen.width / HeightRatio;
            VirtualHeight = INSCRIBED_VIRTUAL_HEIGHT;
        }
        else
        {
            VirtualWidth = INSCRIBED_VIRTUAL_WIDTH;
            VirtualHeight = INSCRIBED_VIRTUAL_HEIGHT;
        }
    }

    /// <summary>
    /// 原点X.
    /// </summary>
    /// <returns>原点X.</returns>
    public int GetOrgX()
    {
        // -HalfWidth + PadW works out to -320, the left edge of the inscribed area, once Update
        // has set both; the int cast truncates toward zero.
        return (int)(-HalfWidth + PadW);
    }

    /// <summary>
    /// 原点Y.
    /// </summary>
    /// <returns>原点Y.</returns>
    public int GetOrgY()
    {
        // Works out in the same way to -480, the bottom edge of the inscribed area.
        return (int)(-HalfHeight + PadH);
    }

    /// <summary>
    /// ズーム率.
    /// </summary>
    /// <returns>ズーム率.</returns>
    public float GetZoomRate()
    {
        // Equals 1 / ZoomRate while VirtualHeight is unchanged since Awake; a ZoomRate of 2 gives
        // 0.5.
        return NowOrthographicSize / BaseOrthographicSize;
    }

    /// <summary>
    /// ズーム率をセット.
    /// </summary>
    /// <param name="_zoom">ズーム率.</param>
    public void SetZoom(float _zoom)
    {
        ZoomRate = _zoom;
        // Applies the size to the camera at once rather than waiting for Update; a ZoomRate of 0
        // makes the float division give infinity.
        NowOrthographicSize = VirtualHeight / (2f * ZoomRate) / PIXELS_PER_UNIT;

        cameraObject.orthographicSize = NowOrthographicSize;
    }

    /// <summary>
    /// ズーム率をセット(フェードアニメ).
    /// </summary>
    /// <param name="_zoom">ズーム率.</param>
    /// <param name="_time">かかる時間.</param>
    /// <param name="_action">オプションとして渡すアクションリスト.</param>
    public IEnumerator SetZoomFade(float _zoom, float _time, System.Action _action = null)
    {
        var end_time = Time.time + _time;
        var start_zoom = ZoomRate;

        while (_time > 0)
        {
            // rate falls from 1 to 0 over _time, so 1 - rate drives the lerp. With _time 2 and 0.5
            // s elapsed, a zoom from 1 to 2 gives 1.25. A _time of 0 or less skips the loop.
            var rate = Mathf.Clamp01((end_time - Time.time) / _time);
            if (rate <= 0)
            {
                break;
            }

            SetZoom(Mathf.Lerp(start_zoom, _zoom, 1 - rate));

            yield return null;
        }

        // Lands exactly on the target, since the last frame can stop short of it, and only then
        // runs the callback.
        SetZoom(_zoom);

        _action?.Invoke();
    }

    /// <summary>
    /// カメラ回転.
    /// </summary>
    /// <param name="_count">回転数.</param>
    /// <param name="_time">かかる時間.</param>
    /// <returns>執行.</returns>
    public IEnumerator SetRotation(int _count, float _time)
    {
        if (_count == 0)
        {
            yield break;
        }

        float m_endTime = Time.timeSinceLevelLoad + _time;
        Vector3 m_init = transform.localEulerAngles;
        Vector3 m_target = m_init;
        // Adds whole turns on z. The fraction passed to Slerp is elapsed / _time, and the angles
        // are reset to m_init afterwards.
        m_target.z += (360f * _count);

        while (Time.timeSinceLevelLoad <= m_endTime)
        {
            transform.localEulerAngles =
                Vector3.Slerp(m_init, m_target, (_time - (m_endTime - Time.timeSinceLevelLoad)) / _time);

            yield return null;
        }

        transform.localEulerAngles = m_init;
    }

    public Camera GetCameraObject()
    {
        return cameraObject;
    }
}
