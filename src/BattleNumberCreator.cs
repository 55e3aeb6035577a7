/*
 * Shows an integer as a row of digit sprites, one BattleNumberRoot per digit, grouped under pooled
 * view objects. Create reuses the first view whose IsView is false or instantiates one, and leaves
 * it waiting. PlayWaitingAnimation then starts each digit, at once or after its delay. Update
 * drives PlayAnimation on started views every frame. The last digit's end callback clears IsView,
 * freeing the view for reuse and letting CheckPlayEnd report completion.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

public class BattleNumberCreator : MonoBehaviour
{
    public const int MOTION_KIND_DEFAULT = 0;
    public const int MOTION_KIND_MISS = 1;
    public const int MOTION_KIND_CRITICAL = 2;
    public const int MOTION_KIND_BIG = 3;
    public const int MOTION_KIND_SP = 4;

    /// <summary>
    /// Passing either value to Create shows a single miss or critical sprite instead of digits, and
    /// these values skip the absolute-value step.
    /// </summary>
    public const int NUMBER_KIND_MISS = -999;
    public const int NUMBER_KIND_CRITICAL = -998;

    private const int OTHER_SPRITE_KIND_MISS = 0;
    private const int OTHER_SPRITE_KIND_CRITICAL = 1;

    [SerializeField] private BattleNumberCreaterObject SelfData;

    private List<BattleNumberViewCtrl> ViewList = new List<BattleNumberViewCtrl>();
    private List<int> NumberDivList = new List<int>();

    /// <summary>
    /// 2D数値表示コントローラ
    /// </summary>
    public class BattleNumberViewCtrl : IDisposable
    {
        public GameObject ViewObject;
        public bool IsView;
        /// <summary>
        /// A waiting view has been prepared by Create but is skipped by Update until
        /// PlayWaitingAnimation starts it.
        /// </summary>
        public bool IsWaiting;
        public int MotioCtrlIndex;
        public List<RectTransform> RootList = new List<RectTransform>() ;
        public List<Action> PlayFunctions = new List<Action>();
        public List<Action> InitializeFunctions = new List<Action>();
        public List<float> DelayTimeList = new List<float>();

        public BattleNumberViewCtrl(GameObject _obj, bool _isView = false, bool _isWait = false)
        {
            ViewObject = _obj;
            IsView = _isView;
            IsWaiting = _isWait;
        }

        public void Dispose()
        {
            PlayFunctions = null;
            InitializeFunctions = null;
        }
    }

    void OnDestroy()
    {
        for (int i = 0, Max = ViewList.Count; i < Max; i++)
        {
            ViewList[i].Dispose();
        }
    }

    /// <summary>
    /// Roots whose delayed Initialize has not run yet return early inside PlayAnimation, so calling
    /// every root here is harmless.
    /// </summary>
    private void Update()
    {
        {
            int vMax = ViewList.Count;
            for (int j = 0; j < vMax; j++)
            {
                if (!ViewList[j].IsView || ViewList[j].IsWaiting) { continue; }
                {
                    int pMax = ViewList[j].PlayFunctions.Count;
                    for (int i = 0; i < pMax; i++)
                    {
                        ViewList[j].PlayFunctions[i]();
                    }
                }
            }
        }
    }

    public int Create(Sprite[] _sprites, int _value, int _motion_kind,
        Vector3 _pos, float _delay, float _time_rate, Vector2 _add_pos)
    {
        if (_value != NUMBER_KIND_MISS && _value != NUMBER_KIND_CRITICAL)
        {
            _value = Mathf.Abs(_value);
        }

        DivisionNumber(_value);
        int numMax = NumberDivList.Count;

        if (numMax <= 0) { return -1; }

        int viewIndex = -1;
        {
            int viewMax = ViewList.Count;
            for (int i = 0; i < viewMax; i++)
            {
                if (!ViewList[i].IsView) { viewIndex = i; break; }
            }
        }

        if (viewIndex == -1)
        {
            // Views are only ever appended and never removed, so a returned index stays valid for
            // this component's lifetime.
            var newViewObj = Instantiate(SelfData.NumberView, gameObject.transform, false);
            ViewList.Add(new BattleNumberViewCtrl(newViewObj));
            viewIndex = ViewList.Count - 1;
        }

        ViewList[viewIndex].IsView = true;
        ViewList[viewIndex].IsWaiting = true;
        ViewList[viewIndex].MotioCtrlIndex = _motion_kind;
        ViewList[viewIndex].PlayFunctions.Clear();
        ViewList[viewIndex].InitializeFunctions.Clear();
        ViewList[viewIndex].DelayTimeList.Clear();

        // Digit i sits at baseHarfX - i * interval, centring the group on _pos: with 3 digits and
        // MarginX 20, baseHarfX is 20 and the offsets are 20, 0 and -20, so the ones digit (i = 0)
        // is rightmost.
        float interval = SelfData.MotionList[_motion_kind].MarginX;
        float baseHarfX = (numMax - 1) * (interval / 2f);

        int rootIndex = ViewList[viewIndex].RootList.Count;

        for (int i = 0; i < numMax; i++)
        {
            RectTransform newRoot = null;
            if (i >= rootIndex)
            {
                newRoot = Instantiate(SelfData.NumberRoot, ViewList[viewIndex].ViewObject.transform, false).transform
                    as RectTransform;
                ViewList[viewIndex].RootList.Add(newRoot);
            }
            else
            {
                newRoot = ViewList[viewIndex].RootList[i];
            }

            // Setting the world position first resets a reused root, so offsets from an earlier
            // use do not pile up.
            newRoot.position = _pos;
            newRoot.anchoredPosition += new Vector2(baseHarfX - (i * interval), 0);
            newRoot.anchoredPosition += _add_pos;

            var obj = newRoot.gameObject.GetComponent<BattleNumberRoot>();
            obj.Create(SelfData.MotionList[_motion_kind], _sprites[NumberDivList[i]], viewIndex, _time_rate);

            // Only the last digit gets the end callback; all digits share one motion and time rate
            // and it has the largest delay, so it finishes last.
            if (i == (numMax - 1))
            {
                obj.SetPlayEndFunction(EndProc);
            }

            ViewList[viewIndex].PlayFunctions.Add(obj.PlayAnimation);
            ViewList[viewIndex].InitializeFunctions.Add(obj.Initialize);
            // With DigitDelayTime 0.1, _time_rate 1 and _delay 0, digits 0, 1 and 2 start after 0,
            // 0.1 and 0.2 seconds, right to left.
            ViewList[viewIndex].DelayTimeList.Add((i * SelfData.DigitDelayTime) * _time_rate + _delay);
        }

        return viewIndex;
    }

    /// <summary>
    /// Fills NumberDivList with sprite indices, least significant digit first: 305 gives 5, 0, 3. A
    /// miss or critical value gives one entry, 0 or 1. Zero gets its own case because the loop
    /// below adds nothing for it.
    /// </summary>
    private void DivisionNumber(int _value)
    {
        NumberDivList.Clear();

        if (_value == NUMBER_KIND_MISS)
        {
            NumberDivList.Add(OTHER_SPRITE_KIND_MISS);
            return;
        }

        if (_value == NUMBER_KIND_CRITICAL)
        {
            NumberDivList.Add(OTHER_SPRITE_KIND_CRITICAL);
            return;
        }

        if (_value == 0)
        {
            NumberDivList.Add(0);
            return;
        }

        for (int i = _value; i != 0; i /= 10)
        {
            NumberDivList.Add(i % 10);
        }
    }

    private void EndProc(BattleNumberRoot _root)
    {
        ViewList[_root.GetListIndex()].IsView = false;
    }

    public void PlayWaitingAllAnimation()
    {
        for (int i = 0, Max = ViewList.Count; i < Max; i++)
        {
            PlayWaitingAnimation(i);
        }
    }

    /// <summary>
    /// Does nothing unless the view is waiting, so repeated calls start it once. Each root's
    /// Initialize runs now, or is passed with its delay to Util.DelayMethodTime as a coroutine when
    /// the delay is positive and _wait_cancel is false.
    /// </summary>
    public void PlayWaitingAnimation(int _index, bool _wait_cancel=false)
    {
        if (!ViewList[_index].IsWaiting) { return; }
        ViewList[_index].IsWaiting = false;
        {
            int Max = ViewList[_index].InitializeFunctions.Count;
            for (int j = 0; j < Max; j++)
            {
                if (!_wait_cancel && ViewList[_index].DelayTimeList[j] > 0f)
                {
                    StartCoroutine(Util.DelayMethodTime(ViewList[_index].DelayTimeList[j],
                        false, ViewList[_index].InitializeFunctions[j]));
                }
                else
                {
                    ViewList[_index].InitializeFunctions[j]();
                }
            }
        }
    }

    public int GetMotionIndex(int _index) { return ViewList[_index].MotioCtrlIndex; }

    /// <summary>
    /// Also true when no view has been created yet.
    /// </summary>
    public bool CheckPlayEnd()
    {
        for (int i = 0, Max = ViewList.Count; i < Max; i++)
        {
            if (!CheckPlayEndAtIndex(i)) { return false; }
        }
        return true;
    }

    public bool CheckPlayEndAtIndex(int _index)
    {
        return !ViewList[_index].IsView;
    }
}
