/*
 * Animates one number image. Create binds the motion, sprite and view index, records the start
 * position and hides the image. Initialize starts the clock and applies the curves at 0.
 * PlayAnimation, called every frame, maps elapsed time to progress and applies position, alpha and
 * scale. At the end it hides the image and fires PlayEnd once.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleNumberRoot : MonoBehaviour {
    private bool IsPlaying;
    private bool IsEnded;
    private float EndTime;
    private int ListIndex = -1;
    private Vector2 InitPosition;
    private float m_time_rate = 1f;
    private BattleNumberMotionData MotionData;
    private System.Action<BattleNumberRoot> PlayEnd;

    private Image SelfImage;

    private void Awake()
    {
        IsPlaying = false;
        IsEnded = false;
        ListIndex = -1;
    }

    private void OnDestroy()
    {
        PlayEnd = null;
    }

    public void Create(BattleNumberMotionData _motion, Sprite _sprite, int _index, float _time_rate)
    {
        if (SelfImage == null) { SelfImage = gameObject.GetComponent<Image>(); }

        MotionData = _motion;
        IsPlaying = false;
        IsEnded = false;
        ListIndex = _index;
        m_time_rate = _time_rate;
        // The curve offsets are added to this position, which is read after BattleNumberCreator
        // has placed the root.
        InitPosition = SelfImage.rectTransform.anchoredPosition;
        SelfImage.sprite = _sprite;
        SelfImage.SetAlpha(0f);
    }

    public void Initialize()
    {
        // A repeated call while playing does not restart the clock.
        if (IsPlaying) { return; }
        IsPlaying = true;
        EndTime = Time.time + (MotionData.PlayTime * m_time_rate);

        SelfImage.SetAlpha(MotionData.IsAlphaUse ? MotionData.AlphaCurve.Evaluate(0f) : 1f);
        SelfImage.rectTransform.sizeDelta = new Vector2(MotionData.SizeWidth, MotionData.SizeHeight);

        if (MotionData.IsScaleUse)
        {
            SelfImage.rectTransform.localScale = new Vector3(MotionData.ScaleXCurve.Evaluate(0f),
                MotionData.ScaleYCurve.Evaluate(0f), 1f);
        }
        else
        {
            SelfImage.rectTransform.localScale = new Vector3(1f, 1f, 1f);
        }
    }

    public void PlayAnimation()
    {
        if (!IsPlaying || IsEnded) { return; }
        // Remaining time over duration is the fraction left, and 1 minus it is progress: with
        // PlayTime 1 and m_time_rate 2, 0.5 seconds after Initialize the fraction left is 1.5 / 2
        // = 0.75, giving progress 0.25.
        float rate = Mathf.Clamp01((EndTime - Time.time) / (MotionData.PlayTime * m_time_rate));
        rate = 1f - rate;

        SelfImage.rectTransform.anchoredPosition = new Vector2(
            InitPosition.x + (MotionData.MoveXDiff * MotionData.MoveXCurve.Evaluate(rate)),
            InitPosition.y + (MotionData.MoveYDiff * MotionData.MoveYCurve.Evaluate(rate))
        );

        if (MotionData.IsAlphaUse)
        {
            SelfImage.SetAlpha(MotionData.AlphaCurve.Evaluate(rate));
        }

        if (MotionData.IsScaleUse)
        {
            SelfImage.rectTransform.localScale = new Vector3(MotionData.ScaleXCurve.Evaluate(rate),
                MotionData.ScaleYCurve.Evaluate(rate), 1f);
        }

        // Once EndTime has passed, the clamp gives exactly 1 and this branch runs. IsEnded then
        // keeps later calls inert until Create resets it.
        if (rate > 0.9999f)
        {
            IsPlaying = false;
            IsEnded = true;
            SelfImage.SetAlpha(0f);
            if (PlayEnd != null)
            {
                PlayEnd(this);
                // Cleared so the callback fires only once per assignment.
                PlayEnd = null;
            }
        }
    }

    /// <summary>
    /// Halts updates without firing PlayEnd.
    /// </summary>
    public void Stop()
    {
        IsPlaying = false;
    }

    public void SetPlayEndFunction(System.Action<BattleNumberRoot> _method)
    {
        PlayEnd = _method;
    }

    public int GetListIndex()
    {
        return ListIndex;
    }
}
