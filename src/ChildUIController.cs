/*
 * Runs staged intro and outro animations over a serialized array of ChildUIGroup entries that form
 * parent/child trees through their indices. RequestInitialize hides every group and allocates two
 * shared arrays. These are a per-group start-bit array and a per-group remaining-child count.
 * InProc and OutProc seed those arrays and then start one coroutine per group. Every group waits
 * on its own bit. In the intro, roots start first and each finished group sets its children's
 * bits. In the outro, leaves start first and a parent's bit is set once its count of unfinished
 * children reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 子どものUIグループ達を制御するクラス
/// 指定したUIに演出を行える
/// リサイズすると演出に乱れが出るため注意してください
/// </summary>
public class ChildUIController : MonoBehaviour
{
    /// <summary>
    /// UIグループ配列
    /// </summary>
    [SerializeField]
    public ChildUIGroup[] UIList;

    /// <summary>
    /// 開始しただけで演出開始するかどうか
    /// </summary>
    [SerializeField]
    public bool IsAwakeProcAuto = true;

    /// <summary>
    /// 演出の開始が可能かどうか保存しているビットフラグ配列
    /// </summary>
    int[] UIsProcCanBits;

    /// <summary>
    /// それぞれのUIグループの、指定した子どもの数を保存している配列
    /// </summary>
    int[] UIsChildLength;

    /// <summary>
    /// InProc and OutProc read the arrays built here, so this must run before either of them.
    /// </summary>
    public void RequestInitialize()
    {
        int length = this.UIList.Length;
        for (int i = 0; i < length; i++)
        {
            this.UIList[i].UIsInitIalizeToInProc();
        }

        if (length > 0)
        {
            // One int per 32 groups: 1 to 32 groups need 1 int, and 33 groups need 2. With no
            // groups the bit array is not allocated.
            this.UIsProcCanBits = new int[(length - 1) / 32 + 1];
        }

        this.UIsChildLength = new int[length];
    }

    /// <summary>
    /// 演出の開始が可能かどうかを保存しているビットフラグの値を初期化する
    /// </summary>
    void ProcEndBitInitialize(bool _in)
    {
        int length = this.UIsProcCanBits.Length;

        for(int i = 0 ; i < length ; i++)
        {
            // Clearing every word first removes flags left over from an earlier run.
            this.UIsProcCanBits[i] = 0;
        }

        length = this.UIList.Length;

        if(_in == true)
        {
            for (int i = 0; i < length; i++)
            {
                // For the intro, only groups with no parent (ParentIndex below 0) may start right
                // away. Every other group waits for its parent to set its bit.
                if (this.UIList[i].ParentIndex < 0)
                {
                    Util.BitOn(this.UIsProcCanBits, i);
                }
            }
        }
        else
        {
            for (int i = 0; i < length; i++)
            {
                // For the outro, groups with no children start right away. Every other group
                // records how many children must finish before its own bit is set.
                if (this.UIList[i].ChildIndexs == null)
                {
                    Util.BitOn(this.UIsProcCanBits, i);
                    this.UIsChildLength[i] = 0;
                }
                else
                {
                    this.UIsChildLength[i] = this.UIList[i].ChildIndexs.Length;
                }
            }
        }
    }

    void Start()
    {
        if (this.IsAwakeProcAuto == true)
        {
            this.InProc();
        }
    }

    /// <summary>
    /// インの演出をリクエストする
    /// </summary>
    public void InProc()
    {
        this.ProcEndBitInitialize(true);

        int length = this.UIList.Length;
        for (int i = 0; i < length; i++)
        {
            // All coroutines start in the same frame and are passed the same array instance. A bit
            // set by one group's coroutine is therefore seen by its children's coroutines on their
            // next check.
            StartCoroutine(this.UIList[i].InProcControll(this.UIsProcCanBits, false));
        }
    }

    /// <summary>
    /// アウトの演出をリクエストする
    /// </summary>
    public void OutProc()
    {
        this.ProcEndBitInitialize(false);

        int length = this.UIList.Length;
        for (int i = 0; i < length; i++)
        {
            // The count array is shared as well. Each finishing child decrements its parent's
            // entry in this array.
            StartCoroutine(this.UIList[i].OutProcControll(this.UIsProcCanBits, this.UIsChildLength, false));
        }
    }

    /// <summary>
    /// 現在インの演出中かどうかを確認する
    /// </summary>
    /// <returns>演出中かどうか</returns>
    public bool CheckNowInProc()
    {
        int length = this.UIList.Length;

        for (int i = 0; i < length; i++)
        {
            // Returns true as soon as any one group reports that its intro is running.
            if(this.UIList[i].IsNowPorcIn == true)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 現在アウトの演出中かどうかを確認する
    /// </summary>
    /// <returns>演出中かどうか</returns>
    public bool CheckNowOutProc()
    {
        int length = this.UIList.Length;

        for (int i = 0; i < length; i++)
        {
            // Returns true as soon as any one group reports that its outro is running.
            if (this.UIList[i].IsNowPorcOut == true)
            {
                return true;
            }
        }

        return false;
    }
}
