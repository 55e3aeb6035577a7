/*
 * Drives an on-screen virtual joystick: each frame MainProc reads touches from MultiTouchManager
 * and claims one touch ID. It places the pad base either at a configured anchor or at that touch's
 * start point, then moves the lever toward the touch to produce a direction and a dash flag.
 * Visibility is a CanvasGroup alpha faded by a single coroutine whose direction is kept in
 * m_fade_in_out, so fade requests check and stop it before starting another. Sizes, alphas and
 * timings come from a PadControllerObject asset, scaled by pad size and alpha settings read from
 * SaveDataManager.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
public class PadController : MonoBehaviour
{
    [SerializeField] private PadControllerObject SelfData;
    [SerializeField] public CanvasGroup SelfGroup;
    [SerializeField] private RectTransform SelfRect;
    [SerializeField] private RectTransform LeverRect;

    /// <summary>
    /// Assigned in Start; MainProc and the touch helpers dereference it, so they must not run
    /// before Start.
    /// </summary>
    private MultiTouchManager m_touch_ctrl;
    /// <summary>
    /// Display-pixel distances from CalcLeverProcDistance: the lever dead zone and the lever's
    /// maximum travel.
    /// </summary>
    private float m_lever_proc_min_distance;
    private float m_lever_proc_max_distance;
    private bool m_now_dash;
    private Coroutine m_fade_coroutine;
    /// <summary>
    /// True when the running fade is a fade-in; only meaningful while m_fade_coroutine is non-null.
    /// </summary>
    private bool m_fade_in_out;
    /// <summary>
    /// -1 means no touch is owned; CheckTouch overwrites it whenever a touch query succeeds.
    /// </summary>
    private int m_use_touch_id = -1;
    private Vector2 m_lever_vector = Vector2.zero;

    private void Awake()
    {
        gameObject.GetComponent<CanvasScaler>().referenceResolution = new Vector2(Screen.width, Screen.height);
        SetAlpha(SelfData.InitAlpha);
    }

    private void OnDestroy()
    {
        StopFadeCoroutine();
    }

    private void StopFadeCoroutine()
    {
        // Nulling the handle is what CheckNowFadeIn and CheckNowFadeOut read as "no fade running".
        if (m_fade_coroutine != null)
        {
            StopCoroutine(m_fade_coroutine);
            m_fade_coroutine = null;
        }
    }

    private void Start()
    {
        m_touch_ctrl = SingletonMonoBehaviour<MultiTouchManager>.Instance;
        Initialize();
    }

    /// <summary>
    /// ChangePadScale runs before positioning because GetFixedPostion clamps and offsets using the
    /// resized SelfRect.sizeDelta.
    /// </summary>
    public void Initialize()
    {
        m_use_touch_id = -1;
        m_lever_vector = Vector2.zero;
        m_now_dash = false;
        SetAlpha(SelfData.InitAlpha);
        ChangePadScale();
        CalcLeverProcDistance();
        if (CheckNowNonHideMode())
        {
            SelfRect.anchoredPosition = GetFixedPostion(true);
        }
    }

    /// <summary>
    /// Every branch fades with zero duration, so the pad shows or hides at once; a forced hide wins
    /// over IsNonHide and the fixed pad kind, as in CheckNowNonHideMode.
    /// </summary>
    public void SettingChange()
    {
        ChangePadScale();
        SaveDataManager saveData = SingletonMonoBehaviour<SaveDataManager>.Instance;
        if (saveData.Sys_CheckInputKind(1))
        {
            RequeseFadeProc(false, true);
            return;
        }
        if (SelfData.IsNonHide || saveData.Sys_CheckPadKind(0))
        {
            RequeseFadeProc(true, true);
            SelfRect.anchoredPosition = GetFixedPostion(true);
            return;
        }
        RequeseFadeProc(false, true);
    }

    private bool CheckNowNonHideMode()
    {
        SaveDataManager saveData = SingletonMonoBehaviour<SaveDataManager>.Instance;
        if (saveData.Sys_CheckInputKind(1))
        {
            return false;
        }
        if (SelfData.IsNonHide)
        {
            return true;
        }
        return saveData.Sys_CheckPadKind(0);
    }

    /// <summary>
    /// While hidden or fading out, only a new touch beginning anywhere brings the pad back;
    /// otherwise the owned touch drives the lever until it is released.
    /// </summary>
    public void MainProc()
    {
        bool isHidden = false;
        bool isFadingOut = false;
        if (SelfGroup.alpha <= 0f)
        {
            isHidden = true;
        }
        else if (CheckNowFadeOut())
        {
            isFadingOut = true;
        }

        if (isHidden || isFadingOut)
        {
            if (CheckTouch(eTouch.Began, -1))
            {
                FirstSetting(true);
            }
            return;
        }

        // Captured before CheckTouch, because that call replaces m_use_touch_id with the ID it
        // matched.
        bool isNewTouch = m_use_touch_id < 0;
        if (CheckTouch(eTouch.Touch, m_use_touch_id))
        {
            if (isNewTouch)
            {
                FirstSetting(true);
            }
            // Dead zone: the lever only follows once the touch is more than
            // m_lever_proc_min_distance from its start point; inside it the lever keeps its
            // previous placement.
            if (CheckInitPositionDistance())
            {
                SetLeverPosition(false);
            }
        }

        bool isReleased = CheckTouch(eTouch.Release, m_use_touch_id);
        if (!isReleased && m_use_touch_id >= 0)
        {
            // Also treats the owned touch as released when the manager no longer reports its ID
            // active, even without a Release event.
            isReleased = !m_touch_ctrl.CheckTouchIDActive(m_use_touch_id);
        }
        if (isReleased)
        {
            // A fade-out request also recentres the lever and drops touch ownership.
            RequeseFadeProc(false, false);
        }
    }

    /// <summary>
    /// A negative index asks about any touch, a non-negative one about that ID; on success the
    /// manager's current ID is stored, so a negative query claims a new touch.
    /// </summary>
    private bool CheckTouch(eTouch _e, int _index = -1)
    {
        if (_index < 0)
        {
            if (m_touch_ctrl.CheckTouch(_e, true))
            {
                m_use_touch_id = m_touch_ctrl.GetUseTouchID();
                return true;
            }
        }
        else if (m_touch_ctrl.CheckTouch(_e, _index, true))
        {
            m_use_touch_id = m_touch_ctrl.GetUseTouchID();
            return true;
        }
        return false;
    }

    private void FirstSetting(bool _isUpdatePosition)
    {
        SelfRect.anchoredPosition = GetFixedPostion(_isUpdatePosition);
        RequeseFadeProc(true, false);
    }

    /// <summary>
    /// Example: TargetSize 20 with pad size setting 0 gives 10, setting 1 gives 20, setting 3 gives
    /// 40; one scale from the base sprite's width is applied to both sprites so the lever keeps its
    /// proportion to the base.
    /// </summary>
    public void ChangePadScale()
    {
        float targetSize = SelfData.TargetSize;
        SaveDataManager saveData = SingletonMonoBehaviour<SaveDataManager>.Instance;
        // Without a save manager the configured TargetSize is used unchanged.
        if (saveData != null)
        {
            targetSize /= 2f;
            targetSize *= saveData.Sys_GetPadSize() + 1;
        }
        Vector2 requiredSize = Util.GetDisplayPixelRequiredTargetVector(targetSize);
        Rect textureRect = SelfRect.gameObject.GetComponent<Image>().sprite.textureRect;
        float scale = requiredSize.x / textureRect.width;
        SelfRect.sizeDelta = new Vector2(textureRect.width * scale, textureRect.height * scale);
        textureRect = LeverRect.gameObject.GetComponent<Image>().sprite.textureRect;
        LeverRect.sizeDelta = new Vector2(textureRect.width * scale, textureRect.height * scale);
    }

    /// <summary>
    /// Returns an anchoredPosition relative to the screen centre, either from the owned touch's
    /// start point (pad kind 1) or from the configured anchor.
    /// </summary>
    private Vector2 GetFixedPostion(bool _isPositionUpdate)
    {
        if (SingletonMonoBehaviour<SaveDataManager>.Instance.Sys_CheckPadKind(1))
        {
            Vector2 position = Vector2.zero;
            if (m_use_touch_id >= 0)
            {
                position = m_touch_ctrl.GetInitPositon(m_use_touch_id);
            }
            // Example: on 1920x1080 with a 200-wide pad and ShowLimitRate 1.5, halfSize.x is 150;
            // a touch starting at x 50 becomes -910 and is clamped to -960 + 150 = -810.
            Vector2 halfSize = SelfRect.sizeDelta * SelfData.ShowLimitRate * 0.5f;
            int halfWidth = Screen.width / 2;
            int halfHeight = Screen.height / 2;
            position.x -= halfWidth;
            position.y -= halfHeight;
            if (position.x - halfSize.x < -halfWidth)
            {
                position.x = -halfWidth + halfSize.x;
            }
            else if (position.x + halfSize.x > halfWidth)
            {
                position.x = halfWidth - halfSize.x;
            }
            if (position.y - halfSize.y < -halfHeight)
            {
                position.y = -halfHeight + halfSize.y;
            }
            else if (position.y + halfSize.y > halfHeight)
            {
                position.y = halfHeight - halfSize.y;
            }
            // The pad is centred on the touch's start point, so the lever starts at the centre.
            SetLeverPosition(true);
            return position;
        }

        // Anchor fractions of the screen plus an edge offset converted to display pixels.
        float anchorX = SelfData.FixedAnchorX * Screen.width;
        float anchorY = SelfData.FixedAnchorY * Screen.height;
        Vector2 fixedPosition = new Vector2(
            anchorX + Util.GetDisplayPixelRequiredTargetSizeW(SelfData.FixedEdgeTargetDistanceW),
            anchorY + Util.GetDisplayPixelRequiredTargetSizeH(SelfData.FixedEdgeTargetDistanceH));
        int centerX = Screen.width / 2;
        int centerY = Screen.height / 2;
        fixedPosition.x -= centerX;
        fixedPosition.y -= centerY;
        Vector2 limitHalfSize = SelfRect.sizeDelta * SelfData.ShowLimitRate * 0.5f;
        // Shifts by halfSize times (2 * anchor - 1): anchor 0 moves inward by halfSize, 1 moves
        // back by halfSize, 0.5 adds no shift.
        fixedPosition.x -= limitHalfSize.x * (SelfData.FixedAnchorX - (1f - SelfData.FixedAnchorX));
        fixedPosition.y -= limitHalfSize.y * (SelfData.FixedAnchorY - (1f - SelfData.FixedAnchorY));
        // Writes the pad centre back in screen coordinates as the touch's start point, so lever
        // distance and direction are measured from the pad rather than where the finger landed;
        // then it converts back to centre-relative.
        if (_isPositionUpdate)
        {
            fixedPosition.x += centerX;
            fixedPosition.y += centerY;
            if (m_use_touch_id >= 0)
            {
                m_touch_ctrl.SetInitPosition(m_use_touch_id, fixedPosition);
            }
            fixedPosition.x -= centerX;
            fixedPosition.y -= centerY;
        }
        SetLeverPosition(false);
        return fixedPosition;
    }

    private bool CheckInitPositionDistance()
    {
        if (m_use_touch_id < 0)
        {
            return false;
        }
        // Strictly greater: a touch exactly at the minimum distance stays in the dead zone.
        return m_touch_ctrl.CalcDistanceToInitPosition(m_use_touch_id) > m_lever_proc_min_distance;
    }

    public void CalcLeverProcDistance()
    {
        m_lever_proc_min_distance = Util.GetDisplayPixelRequiredTargetSize(SelfData.LeverProcMinDistance);
        m_lever_proc_max_distance = Util.GetDisplayPixelRequiredTargetSize(SelfData.LeverProcMaxDistance);
    }

    /// <summary>
    /// Example: max 100 and DashDistanceRate 0.5; a touch 130 away clamps to 100 and dashes, one 40
    /// away sets the lever 40 along the direction without dashing, since dash needs 50 or more.
    /// </summary>
    private void SetLeverPosition(bool _isInit)
    {
        if (_isInit || m_use_touch_id < 0)
        {
            LeverRect.anchoredPosition = Vector2.zero;
            m_lever_vector = Vector2.zero;
            m_now_dash = false;
            return;
        }
        float distance = Mathf.Clamp(m_touch_ctrl.CalcDistanceToInitPosition(m_use_touch_id), 0f, m_lever_proc_max_distance);
        Vector2 direction = m_touch_ctrl.GetVectorToInitPosition(m_use_touch_id).normalized;
        LeverRect.anchoredPosition = direction * distance;
        // Stores only the unit direction, so the reported vector does not grow with distance.
        m_lever_vector = direction;
        m_now_dash = distance >= m_lever_proc_max_distance * SelfData.DashDistanceRate;
    }

    /// <summary>
    /// In non-hide mode the requested value is ignored and the scaled MaxAlpha is used; otherwise
    /// the value is clamped to the scaled MinAlpha..MaxAlpha range.
    /// </summary>
    public void SetAlpha(float _alpha)
    {
        float alphaRate = GetAlphaRate();
        if (CheckNowNonHideMode())
        {
            SelfGroup.alpha = SelfData.MaxAlpha * alphaRate;
        }
        else
        {
            SelfGroup.alpha = Mathf.Clamp(_alpha, SelfData.MinAlpha * alphaRate, SelfData.MaxAlpha * alphaRate);
        }
    }

    /// <summary>
    /// A repeat of the direction already fading is ignored, and a fade in the other direction is
    /// stopped so the new one starts from the current alpha; _time_cancel makes the duration zero.
    /// </summary>
    public void RequeseFadeProc(bool _in_proc, bool _time_cancel = false)
    {
        if (_in_proc)
        {
            if (CheckNowFadeIn())
            {
                return;
            }
        }
        else if (CheckNowFadeOut())
        {
            return;
        }

        if (!_in_proc)
        {
            SetLeverPosition(true);
            m_use_touch_id = -1;
            if (CheckNowNonHideMode())
            {
                // In non-hide mode a fade-out still releases the lever and the touch but leaves
                // the pad visible.
                return;
            }
        }

        if (_in_proc)
        {
            if (CheckNowFadeOut())
            {
                StopFadeCoroutine();
            }
        }
        else if (CheckNowFadeIn())
        {
            StopFadeCoroutine();
        }

        m_fade_coroutine = StartCoroutine(FadeProc(_in_proc, _time_cancel ? 0f : GetFadeTime(_in_proc), SelfData.MinAlpha, SelfData.MaxAlpha));
    }

    /// <summary>
    /// Duration is scaled by the remaining distance. Example: with scaled range 0..0.5 and start
    /// alpha 0.2, now_rate is 0.4, so a 1-second fade-in takes 0.6s covering 0.3, and a fade-out
    /// takes 0.4s covering 0.2.
    /// </summary>
    private IEnumerator FadeProc(bool _in_proc, float _time, float _min, float _max)
    {
        m_fade_in_out = _in_proc;
        float alpha_rate = GetAlphaRate();
        _min *= alpha_rate;
        _max *= alpha_rate;
        float start_alpha = SelfGroup.alpha;
        float sub_alpha = _max - _min;
        float now_rate = (start_alpha - _min) / sub_alpha;
        if (_in_proc)
        {
            _time *= 1f - now_rate;
            sub_alpha = _max - start_alpha;
        }
        else
        {
            _time *= now_rate;
            sub_alpha = start_alpha - _min;
        }

        float end_time = Time.time + _time;
        while (_time > 0f)
        {
            // Fraction of the duration still remaining; flipped to elapsed fraction below.
            float rate = Mathf.Clamp01((end_time - Time.time) / _time);
            if (rate <= 0f)
            {
                break;
            }
            rate = 1f - rate;
            if (_in_proc)
            {
                SelfGroup.alpha = start_alpha + sub_alpha * rate;
            }
            else
            {
                SelfGroup.alpha = start_alpha - sub_alpha * rate;
            }
            yield return null;
        }

        // Snaps to the exact target however the frame timing fell; a zero-time fade lands here
        // immediately.
        if (_in_proc)
        {
            SelfGroup.alpha = _max;
        }
        else
        {
            SelfGroup.alpha = _min;
        }
        m_fade_coroutine = null;
    }

    /// <summary>
    /// Zero when the matching UseFadeIn or UseFadeOut flag is off.
    /// </summary>
    private float GetFadeTime(bool _in_proc)
    {
        if (_in_proc)
        {
            if (SelfData.UseFadeIn)
            {
                return SelfData.FadeInTime;
            }
        }
        else if (SelfData.UseFadeOut)
        {
            return SelfData.FadeOutTime;
        }
        return 0f;
    }

    private float GetAlphaRate()
    {
        // Example: a pad alpha setting of 50 gives 0.51, 0 gives 0.01, and 100 or more gives 1.01.
        return Mathf.Clamp01(SingletonMonoBehaviour<SaveDataManager>.Instance.Sys_GetPadAlpha() / 100f) + 0.01f;
    }

    private bool CheckNowFadeIn()
    {
        return m_fade_coroutine != null && m_fade_in_out;
    }

    private bool CheckNowFadeOut()
    {
        return m_fade_coroutine != null && !m_fade_in_out;
    }

    public PadControllerObject GetSelfData()
    {
        return SelfData;
    }

    /// <summary>
    /// True when the saved pad kind is 0, the kind SetFiexdMode stores for true.
    /// </summary>
    public bool GetFiexdMode()
    {
        return SingletonMonoBehaviour<SaveDataManager>.Instance.Sys_CheckPadKind(0);
    }

    public void SetFiexdMode(bool _isFiexd)
    {
        SaveDataManager saveData = SingletonMonoBehaviour<SaveDataManager>.Instance;
        if (saveData.Sys_CheckPadKind(0) == _isFiexd)
        {
            return;
        }
        // Maps true to kind 0 and false to kind 1, then repositions and reapplies alpha through
        // SetAlpha's clamp.
        saveData.Sys_SetPadKind(_isFiexd ? 0 : 1);
        SelfRect.anchoredPosition = GetFixedPostion(true);
        SetAlpha(SelfGroup.alpha);
    }

    public void UpdatePadPosition()
    {
        // Only the fixed kind has a stored position to refresh; kind 1 is placed when a touch
        // starts.
        if (SingletonMonoBehaviour<SaveDataManager>.Instance.Sys_CheckPadKind(0))
        {
            SelfRect.anchoredPosition = GetFixedPostion(true);
        }
    }

    public Vector2 GetLeverVector()
    {
        // Unit direction of the lever, or zero when it is centred.
        return m_lever_vector;
    }

    public bool GetDash()
    {
        return m_now_dash;
    }
}
