/*
 * Animates one set of RectTransforms into view and back out. Each bit i of UseInBit or UseOutBit
 * selects the effect (eChildUIProcType)(1 << i): fading, scaling, or moving by one screen width or
 * height. UIsInitIalizeToInProc stores each UI's visible value for every IN effect into PrevData
 * and puts the UIs into their hidden state. AllocProcData fixes the order of the UIs in
 * ProcIndexs, and ResetProcData sets the per-slot start flags and delays. InProcControll and
 * OutProcControll wait on this group's bit in an array shared by the controller, then interpolate
 * each slot between the hidden values and PrevData. When they finish, they pass control to child
 * groups or to the parent group.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 子どものUIインデックスとそれを制御するグループクラス
/// 指定したUIに演出を行える
/// リサイズすると演出に乱れが出るため注意してください
/// </summary>
[System.Serializable]
public class ChildUIGroup
{
    /// <summary>
    /// このグループが操作するするUI達
    /// </summary>
    [SerializeField]
    public RectTransform[] UIs;

    /// <summary>
    /// UIの演出時のインデックス
    /// 基本的に0始まりの普通のインデックスで問題ない
    /// </summary>
    [SerializeField]
    public int[] UIsProcIndex;

    /// <summary>
    /// 変化したいアルファのイメージ達
    /// </summary>
    [SerializeField]
    public Image[] Images;

    /// <summary>
    /// 変化したいアルファのキャンバスグループ達(UseCanvasGroupがtrueの時だけ有効)
    /// </summary>
    [SerializeField]
    public CanvasGroup[] CanvasGroups;

    /// <summary>
    /// アルファを変化するのにキャンバスグループを使用するかどうか
    /// </summary>
    [SerializeField]
    public bool UseCanvasGroup;

    /// <summary>
    /// 変化が終わったら次に変化する子UIのグループのインデックス
    /// （このグループ基準で言う子であって絶対的なものではない）
    /// </summary>
    [SerializeField]
    public int[] ChildIndexs;

    /// <summary>
    /// InProc時に使用する各種演出をビットフラグで指定する
    /// 演出がない場合変化させたい値を入れずに直接初期化してください
    /// </summary>
    [SerializeField]
    public int UseInBit;

    /// <summary>
    /// InProcにかかる時間
    /// </summary>
    [SerializeField]
    public float InProcTime;

    /// <summary>
    /// OutProc時に使用する各種演出をビットフラグで指定する
    /// 演出がない場合変化させたい値を入れずに直接初期化してください
    /// </summary>
    [SerializeField]
    public int UseOutBit;

    /// <summary>
    /// OutProcにかかる時間
    /// </summary>
    [SerializeField]
    public float OutProcTime;

    /// <summary>
    /// 順序の指定
    /// </summary>
    [SerializeField]
    public eChildUIOrderType OrderType;

    /// <summary>
    /// ディレイのタイプ
    /// </summary>
    [SerializeField]
    public eChildUIDelayType DelayType;

    /// <summary>
    /// OrderTypeを変更したらここを設定してください
    /// </summary>
    [SerializeField]
    public float DelayTime;

    /// <summary>
    /// 編集はしないでください
    /// このクラスのインデックスを特定するために用いられます。
    /// </summary>
    [SerializeField]
    public int SelfIndex = -1;

    /// <summary>
    /// 編集はしないでください
    /// このクラスの親インデックスを特定するために用いられます。
    /// </summary>
    [SerializeField]
    public int ParentIndex = -1;

    /// <summary>
    /// 編集はしないでください
    /// このクラスの処理をさせるか
    /// </summary>
    [SerializeField]
    public bool IsProc = true;

    /// <summary>
    /// UIの初期化が完了したかどうかのフラグ
    /// </summary>
    bool IsUIsInitialize;

    /// <summary>
    /// UIの初期化のデータを確保したかのチェックフラグ
    /// </summary>
    bool IsAllocUIsInitializeData;

    /// <summary>
    /// 変化する前の状態のデータを格納する二次元配列
    /// [演出の数][UIの数]
    /// </summary>
    float[,] PrevData;

    /// <summary>
    /// 現在変化後のステータスであるかどうか
    /// </summary>
    bool NowStateIn;

    /// <summary>
    /// 現在変化前のステータスであるかどうか
    /// </summary>
    bool NowStateOut;

    /// <summary>
    /// 演出のデータを格納する配列のデータを確保したかどうか
    /// </summary>
    bool IsAllocProcData;

    /// <summary>
    /// IN演出が行われているかのフラグ
    /// </summary>
    public bool IsNowPorcIn;

    /// <summary>
    /// OUT演出が行われているかのフラグ
    /// </summary>
    public bool IsNowPorcOut;

    /// <summary>
    /// IN,OUT演出が開始する時間を格納している配列
    /// </summary>
    float[] ProcStartTime;

    /// <summary>
    /// IN,OUT演出が終了する時間を格納している配列
    /// </summary>
    float[] ProcEndTime;

    /// <summary>
    /// IN,OUT演出の順序を格納している配列
    /// </summary>
    int[] ProcIndexs;

    /// <summary>
    /// 演出の開始が可能かどうか保存しているビットフラグ配列
    /// </summary>
    int[] ProcCanStartBits;

    /// <summary>
    /// 今演出開始を所得したかどうか保存しているビットフラグ配列
    /// </summary>
    int[] ProcNowStartBits;

    /// <summary>
    /// IN,OUTの演出が終了したかどうか保存しているビットフラグ配列
    /// </summary>
    int[] ProcEndBits;

    #region 初期化

    /// <summary>
    /// UIの状態を初期状態に設定する
    /// そもそもInProcの各演出の値が0にすること
    /// </summary>
    public void UIsInitIalizeToInProc()
    {
        // This returns when IsProc is false.
        if(!this.IsProc == true)
        {
            return;
        }

        // A group with no IN effects is left untouched and allocates no PrevData.
        if(this.UseInBit == 0)
        {
            return;
        }

        // The stored values are the visible ones. Running this a second time would record the
        // hidden state as the original, so it runs only once.
        if(this.IsUIsInitialize == true)
        {
            return;
        }

        int enum_length = Util.GetEnumLength<eChildUIProcType>();
        int alloc_data_count = 0;
        int target_enum = 0;

        // First pass: this counts PrevData rows, one block per selected effect, in ascending bit
        // order. That is the same order the IN and OUT loops walk.
        for(int i = 0 ; i < enum_length ; i++)
        {
            target_enum = 1 << i;
            if ((this.UseInBit & target_enum) > 0)
            {
                alloc_data_count += ((eChildUIProcType)target_enum).GetProcArrayCount();
            }
        }

        this.AllocInitializeData(alloc_data_count);

        // alloc_data_count is reused as the row cursor for this second pass.
        alloc_data_count = 0;
        int ui_length = this.UIs.Length;

        for(int i = 0 ; i < enum_length ; i++)
        {
            target_enum = 1 << i;
            if ((this.UseInBit & target_enum) == 0)
            {
                continue;
            }

            eChildUIProcType tmp_enum = (eChildUIProcType)target_enum;

            switch(tmp_enum)
            {
                case eChildUIProcType.Fading:
                    {
                        // CanvasGroups and Images are indexed by the same k as UIs, so the chosen
                        // array must have at least UIs.Length entries.
                        if(this.UseCanvasGroup == true)
                        {
                            for(int k = 0 ; k < ui_length ; k++)
                            {
                                this.PrevData[alloc_data_count, k] = this.CanvasGroups[k].alpha;
                                this.CanvasGroups[k].alpha = 0;
                            }
                        }
                        else
                        {
                            // Only the alpha is zeroed; the image keeps its own RGB.
                            Color tmp_prev_color = new Color();
                            tmp_prev_color.a = 0;
                            for(int k = 0 ; k < ui_length ; k++)
                            {
                                this.PrevData[alloc_data_count, k] = this.Images[k].color.a;
                                tmp_prev_color.r = this.Images[k].color.r;
                                tmp_prev_color.g = this.Images[k].color.g;
                                tmp_prev_color.b = this.Images[k].color.b;
                                this.Images[k].color = tmp_prev_color;
                            }
                        }
                    }
                    break;
                case eChildUIProcType.Scaling:
                    {
                        Vector2 tmp_zero_vec = Vector2.zero;
                        for(int k = 0 ; k < ui_length ; k++)
                        {
                            // Scaling uses two rows, width in the cursor row and height in the
                            // next, and then collapses sizeDelta to zero.
                            this.PrevData[alloc_data_count, k] = this.UIs[k].sizeDelta.x;
                            this.PrevData[alloc_data_count + 1, k] = this.UIs[k].sizeDelta.y;

                            this.UIs[k].sizeDelta = tmp_zero_vec;
                        }
                    }
                    break;
                default:
                    {
                        bool use_x_vec_bool = true;
                        float move_value = 0.0f;
                        Vector2 tmp_vec = Vector2.zero;

                        // Moving_Up moves the UI one screen height down and Moving_Down one screen
                        // height up. Moving_Right moves it one screen width left and Moving_Left
                        // one screen width right. Later animation brings it back to the stored
                        // value.
                        switch(tmp_enum)
                        {
                            case eChildUIProcType.Moving_Up:
                                use_x_vec_bool = true;
                                move_value = -Screen.height;
                                break;
                            case eChildUIProcType.Moving_Down:
                                use_x_vec_bool = true;
                                move_value = Screen.height;
                                break;
                            case eChildUIProcType.Moving_Right:
                                use_x_vec_bool = false;
                                move_value = -Screen.width;
                                break;
                            case eChildUIProcType.Moving_Left:
                                use_x_vec_bool = false;
                                move_value = Screen.width;
                                break;
                        }

                        for (int k = 0; k < ui_length; k++)
                        {
                            // When use_x_vec_bool is true, the movement is vertical, so the stored
                            // value is the y coordinate. Otherwise the x coordinate is stored.
                            this.PrevData[alloc_data_count, k] = (use_x_vec_bool) ?  this.UIs[k].anchoredPosition.y :  this.UIs[k].anchoredPosition.x;

                            if(use_x_vec_bool == true)
                            {
                                tmp_vec.x = this.UIs[k].anchoredPosition.x;
                                tmp_vec.y = this.UIs[k].anchoredPosition.y + move_value;
                                this.UIs[k].anchoredPosition = tmp_vec;
                            }
                            else
                            {
                                tmp_vec.x = this.UIs[k].anchoredPosition.x + move_value;
                                tmp_vec.y = this.UIs[k].anchoredPosition.y;
                                this.UIs[k].anchoredPosition = tmp_vec;
                            }
                        }
                    }
                    break;
            }

            alloc_data_count += tmp_enum.GetProcArrayCount();
        }

        // The group now counts as hidden, and InProcControll only plays from this state.
        this.NowStateIn = false;
        this.NowStateOut = true;
        this.IsUIsInitialize = true;
    }

    /// <summary>
    /// 初期化のデータのデータの確保を行わせる
    /// </summary>
    /// <param name="_count">データのカウント</param>
    void AllocInitializeData(int _count)
    {
        // Allocation happens once. Later calls keep the existing PrevData even if the count
        // differs.
        if(this.IsAllocUIsInitializeData == true)
        {
            return;
        }

        this.IsAllocUIsInitializeData = true;

        int total_length = this.UIs.Length;
        // PrevData has one row per effect value and one column per UI, indexed by the UI's
        // position in UIs.
        this.PrevData = new float[_count, total_length];
    }

    /// <summary>
    /// 初期化のデータのデータの解放を行わせる
    /// </summary>
    void FreeInitializeData()
    {
        this.IsAllocUIsInitializeData = false;
        this.PrevData = null;
    }

    /// <summary>
    /// IN,OUT処理のデータのデータの確保を行わせる
    /// </summary>
    void AllocProcData()
    {
        if(this.IsAllocProcData == true)
        {
            return;
        }

        // Timing and order arrays are sized per UI and reused across IN and OUT runs until
        // FreeProcData clears them.
        this.IsAllocProcData = true;
        
        int total_length = this.UIs.Length;
        this.ProcStartTime = new float[total_length];
        this.ProcEndTime = new float[total_length];
        this.ProcIndexs = new int[total_length];

        // Bit arrays hold 32 flags per int, for example 40 UIs need 2 ints.
        int alloc_bit_count = (total_length - 1) / 32 + 1;
        this.ProcCanStartBits = new int[total_length];
        this.ProcNowStartBits = new int[total_length];
        this.ProcEndBits = new int[alloc_bit_count];

        // ProcIndexs maps a playback slot to a UI index. Slot 0 plays first on IN and the last
        // slot plays first on OUT.
        switch (this.OrderType)
        {
            case eChildUIOrderType.All:
                {
                    for (int i = 0; i < total_length; i++)
                    {
                        this.ProcIndexs[i] = i;
                    }
                }
                break;
            case eChildUIOrderType.Normal:
                {
                    int j = 0;
                    for (; j < total_length; j++)
                    {
                        for (int i = 0; i < total_length; i++)
                        {
                            // Normal: slot j gets the UI whose UIsProcIndex is j. For UIsProcIndex
                            // {2,0,1} this gives ProcIndexs {1,2,0}.
                            if (j == this.UIsProcIndex[i])
                            {
                                this.ProcIndexs[j] = i;
                                break;
                            }
                        }
                    }
                }
                break;
            case eChildUIOrderType.Reverse:
                {
                    // Reverse: proc index 0 goes to the last slot, 1 to the one before it, and so
                    // on. For UIsProcIndex {2,0,1} this gives ProcIndexs {0,2,1}.
                    int j = total_length - 1;
                    int counter = 0;

                    while (j >= 0)
                    {
                        for (int i = 0; i < total_length; i++)
                        {
                            if (counter == this.UIsProcIndex[i])
                            {
                                this.ProcIndexs[j] = i;
                                break;
                            }
                        }
                        j--;
                        counter++;
                    }
                }
                break;
            case eChildUIOrderType.Center:
                {
                    int half_count = total_length / 2;
                    int counter = 0;

                    // Center fills slots from the middle outward in pairs. With 4 UIs, proc
                    // indices 2 and 1 take slots 0 and 1, then 3 and 0 take slots 2 and 3.
                    if ((total_length % 2) == 0)
                    {
                        int num = 0;
                        while (num < total_length)
                        {
                            for (int i = 0; i < total_length; i++)
                            {
                                if (half_count + counter == this.UIsProcIndex[i])
                                {
                                    this.ProcIndexs[num] = i;
                                }

                                if (half_count - 1 - counter == this.UIsProcIndex[i])
                                {
                                    this.ProcIndexs[num + 1] = i;
                                }
                            }
                            num += 2;
                            counter++;
                        }
                    }
                    else
                    {
                        // For an odd count, the middle proc index takes slot 0 alone. With 5 UIs,
                        // index 2 goes to slot 0, then 3 and 1 go to slots 1 and 2, then 4 and 0
                        // go to slots 3 and 4.
                        int i;
                        for (i = 0; i < total_length; i++)
                        {
                            if (half_count == this.UIsProcIndex[i])
                            {
                                this.ProcIndexs[0] = i;
                                break;
                            }
                        }

                        int num = 1;

                        while (num < total_length)
                        {
                            for (i = 0; i < total_length; i++)
                            {
                                if (half_count + 1 + counter == this.UIsProcIndex[i])
                                {
                                    this.ProcIndexs[num] = i;
                                }

                                if (half_count - 1 - counter == this.UIsProcIndex[i])
                                {
                                    this.ProcIndexs[num + 1] = i;
                                }
                            }
                            num += 2;
                            counter++;
                        }
                    }
                }
                break;
            case eChildUIOrderType.BothEnds:
                {
                    int half_count = total_length / 2;
                    int counter = 0;

                    // BothEnds fills from the last slot backward with the same middle-out pairs,
                    // so the outer UIs play first. With 4 UIs, the slots hold proc indices 0, 3,
                    // 1, 2.
                    if ((total_length % 2) == 0)
                    {
                        int num = total_length - 1;
                        while (num >= 0)
                        {
                            for (int i = 0; i < total_length; i++)
                            {
                                if (half_count + counter == this.UIsProcIndex[i])
                                {
                                    this.ProcIndexs[num] = i;
                                }

                                if (half_count - 1 - counter == this.UIsProcIndex[i])
                                {
                                    this.ProcIndexs[num - 1] = i;
                                }
                            }
                            num -= 2;
                            counter++;
                        }
                    }
                    else
                    {
                        // For an odd count, the middle UI takes the last slot. With 5 UIs, the
                        // slots hold proc indices 0, 4, 1, 3, 2.
                        int i;
                        for (i = 0; i < total_length; i++)
                        {
                            if (half_count == this.UIsProcIndex[i])
                            {
                                this.ProcIndexs[total_length - 1] = i;
                                break;
                            }
                        }

                        int num = total_length - 2;

                        while (num >= 0)
                        {
                            for (i = 0; i < total_length; i++)
                            {
                                if (half_count + 1 + counter == this.UIsProcIndex[i])
                                {
                                    this.ProcIndexs[num] = i;
                                }

                                if (half_count - 1 - counter == this.UIsProcIndex[i])
                                {
                                    this.ProcIndexs[num - 1] = i;
                                }
                            }
                            num -= 2;
                            counter++;
                        }
                    }
                }
                break;
            case eChildUIOrderType.Random:
                {
                    List<int> tmp_index_list = new List<int>(total_length);

                    for (int i = 0; i < total_length; i++)
                    {
                        tmp_index_list.Add(i);
                    }

                    // Random draws from the remaining UI indices, with the integer upper bound
                    // exclusive, and removes each drawn value. Each UI therefore appears exactly
                    // once.
                    for (int i = 0; i < total_length; i++)
                    {
                        this.ProcIndexs[i] = tmp_index_list[Random.Range(0, total_length - i)];
                        tmp_index_list.Remove(this.ProcIndexs[i]);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// IN,OUT処理のデータのデータの解放を行わせる
    /// </summary>
    void FreeProcData()
    {
        this.IsAllocProcData = false;
        this.ProcStartTime = null;
        this.ProcEndTime = null;
        this.ProcIndexs = null;
        this.ProcCanStartBits = null;
        this.ProcNowStartBits = null;
        this.ProcEndBits = null;
    }

    /// <summary>
    /// IN,OUT処理のデータのデータの値を初期化する
    /// </summary>
    void ResetProcData(bool _in)
    {
        // Called at the start of every IN or OUT run, so flags and delays from the previous run
        // are overwritten.
        int total_length = this.UIs.Length;

        int alloc_bit_count = (total_length - 1) / 32 + 1;
        
        for (int i = 0; i < alloc_bit_count; i++)
        {
            // Setting all bits means each slot, on its first active frame, clears its bit and
            // fixes its end time as that frame's time plus the duration.
            this.ProcNowStartBits[i] = -1;
            this.ProcEndBits[i] = 0;
        }

        switch (this.OrderType)
        {
            case eChildUIOrderType.All:
                {
                    for (int i = 0; i < alloc_bit_count; i++)
                    {
                        // All: every slot may start immediately, so all UIs animate together.
                        this.ProcCanStartBits[i] = -1;
                    }
                }
                break;
            case eChildUIOrderType.Normal:
            case eChildUIOrderType.Reverse:
            case eChildUIOrderType.Random:
                {
                    for (int i = 0; i < alloc_bit_count; i++)
                    {
                        this.ProcCanStartBits[i] = 0;
                    }

                    // Sequential orders open with one slot: the first slot for IN, and the last
                    // slot for OUT, because the OUT loop walks backward.
                    if(_in == true)
                    {
                        Util.BitOn(this.ProcCanStartBits, 0);
                    }
                    else
                    {
                        Util.BitOn(this.ProcCanStartBits, total_length - 1);
                    }
                }
                break;
            case eChildUIOrderType.Center:
            case eChildUIOrderType.BothEnds:
                {
                    for (int i = 0; i < alloc_bit_count; i++)
                    {
                        this.ProcCanStartBits[i] = 0;
                    }

                    if ((total_length % 2) == 0)
                    {
                        // Center and BothEnds fill slots in pairs, so an even count opens with the
                        // first two slots (IN) or the last two slots (OUT).
                        if (_in == true)
                        {
                            Util.BitOn(this.ProcCanStartBits, 0);
                            Util.BitOn(this.ProcCanStartBits, 1);
                        }
                        else
                        {
                            Util.BitOn(this.ProcCanStartBits, total_length - 1);
                            Util.BitOn(this.ProcCanStartBits, total_length - 2);
                        }
                    }
                    else
                    {
                        if (_in == true)
                        {
                            Util.BitOn(this.ProcCanStartBits, 0);
                        }
                        else
                        {
                            Util.BitOn(this.ProcCanStartBits, total_length - 1);
                        }
                    }
                }
                break;
        }

        // FrontProcEnd sets no times here. Its slots are enabled one by one as the previous slot
        // ends.
        switch (this.DelayType)
        {
            case eChildUIDelayType.Time:
                {
                    if(_in == true)
                    {
                        // Slot i starts DelayTime * i after now. For example, with DelayTime 0.1,
                        // slot 3 starts 0.3 s later. Slot 0 already has its start bit.
                        for(int i = 1 ; i < total_length ; i++)
                        {
                            this.ProcStartTime[i] = Time.time + this.DelayTime * i;
                        }
                    }
                    else
                    {
                        int counter = 1;

                        // For OUT the delays count backward from the second-to-last slot, because
                        // the last slot starts immediately.
                        for(int i = total_length - 2 ; i >= 0 ; i--)
                        {
                            this.ProcStartTime[i] = Time.time + this.DelayTime * counter;
                            counter++;
                        }
                    }
                }
                break;
            case eChildUIDelayType.TimeRandom:
                {
                    if (_in == true)
                    {
                        for (int i = 1; i < total_length; i++)
                        {
                            // Each slot gets its own random delay factor in the range 0 to
                            // DelayTime, multiplied by its position. The random factor means a
                            // later slot can start before an earlier one.
                            this.ProcStartTime[i] = Time.time + Random.Range(0.0f, this.DelayTime) * i;
                        }
                    }
                    else
                    {
                        int counter = 1;

                        for (int i = total_length - 2; i >= 0; i--)
                        {
                            this.ProcStartTime[i] = Time.time + Random.Range(0.0f, this.DelayTime) * counter;
                            counter++;
                        }
                    }
                }
                break;
        }
    }

    #endregion 初期化

    #region 演出制御
    
    /// <summary>
    /// インの演出制御
    /// </summary>
    /// <param name="_self_proc_can_bits">各グループの演出開始フラグの配列</param>
    /// <param name="_proc_end_data_free">演出終了時にデータを解放するかどうか</param>
    public IEnumerator InProcControll(int[] _self_proc_can_bits, bool _proc_end_data_free)
    {
        while (true)
        {
            // This waits, one frame at a time, until the controller or a parent group sets this
            // group's bit in the shared array.
            if (Util.BitCheck(_self_proc_can_bits, this.SelfIndex) == true)
            {
                break;
            }
            yield return null;
        }

        // If IN cannot play (disabled, no IN effects, not hidden, or already animating), the
        // group's children are still released. Without that, descendants would wait forever.
        if (this.IsProc == false || this.UseInBit == 0 || this.NowStateOut == false || this.IsNowPorcIn == true || this.IsNowPorcOut == true)
        {
            this.ChildNextProcStart(_self_proc_can_bits);
            yield break;
        }

        this.AllocProcData();
        this.ResetProcData(true);

        this.IsNowPorcIn = true;

        int length = this.UIs.Length;
        int enum_length = Util.GetEnumLength<eChildUIProcType>();
        bool m_check_delay = (this.DelayType != eChildUIDelayType.FrontProcEnd);

        float m_time = this.InProcTime;
        Vector2 m_vec = Vector2.zero;

        // A non-positive duration is raised to 0.01 s, so the division below always has a positive
        // divisor and the animation ends in about one frame.
        if(m_time <= 0.0f)
        {
            m_time = 0.01f;
        }

        while (true)
        {
            bool m_once_proc_check = false;

            for (int i = 0; i < length; i++)
            {
                // A slot that has ended is skipped. The outer loop ends once no slot is left
                // unfinished.
                if (Util.BitCheck(this.ProcEndBits, i) == true)
                {
                    continue;
                }

                m_once_proc_check = true;

                if (Util.BitCheck(this.ProcCanStartBits, i) == false)
                {
                    if(m_check_delay == true)
                    {
                        // With a time-based delay, the slot becomes startable once its start time
                        // has passed. With FrontProcEnd it waits for the previous slot to end.
                        if (this.ProcStartTime[i] < Time.time)
                        {
                            Util.BitOn(this.ProcCanStartBits, i);
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else
                    {
                        continue;
                    }
                }

                if (Util.BitCheck(this.ProcNowStartBits, i) == true)
                {
                    Util.BitOff(this.ProcNowStartBits, i);
                    this.ProcEndTime[i] = Time.time + m_time;
                }

                int index = this.ProcIndexs[i];
                // m_rate here is the time left in seconds. It is turned into progress below.
                float m_rate = this.ProcEndTime[i] - Time.time;

                // A slot that reaches its end time is flagged as ended but is still drawn this
                // frame at full progress, so it lands exactly on its stored values.
                if (m_rate <= 0.0f)
                {
                    m_rate = 0.0f;
                    Util.BitOn(this.ProcEndBits, i);
                }

                // This gives progress from 0 to 1. With a duration of 0.5 and 0.3 s left, progress
                // is 1 - 0.6 = 0.4, so a stored alpha of 1 becomes 0.4.
                m_rate = 1 - (m_rate / m_time);

                // count follows the PrevData row layout built during initialization, advancing by
                // each effect's row count.
                int count = 0;
                for (int j = 0; j < enum_length; j++)
                {
                    int target_enum = 1 << j;
                    if ((this.UseInBit & target_enum) == 0)
                    {
                        continue;
                    }

                    eChildUIProcType tmp_enum = (eChildUIProcType)target_enum;

                    switch (tmp_enum)
                    {
                        case eChildUIProcType.Fading:
                            {
                                if(this.UseCanvasGroup == true)
                                {
                                    this.CanvasGroups[index].alpha = this.PrevData[count, index] * m_rate;
                                }
                                else
                                {
                                    Color m_color = this.Images[index].color;
                                    m_color.a = this.PrevData[count, index] * m_rate;
                                    this.Images[index].color = m_color;
                                }
                            }
                            break;
                        case eChildUIProcType.Scaling:
                            {
                                m_vec.x = this.PrevData[count, index] * m_rate;
                                m_vec.y = this.PrevData[count + 1, index] * m_rate;
                                this.UIs[index].sizeDelta = m_vec;
                            }
                            break;
                        case eChildUIProcType.Moving_Up:
                            {
                                m_vec.x = this.UIs[index].anchoredPosition.x;
                                // At progress 0 the UI is one screen height below its stored y. At
                                // progress 1 it is exactly at the stored y.
                                m_vec.y = this.PrevData[count, index] - Screen.height * (1.0f - m_rate);
                                this.UIs[index].anchoredPosition = m_vec;
                            }
                            break;
                        case eChildUIProcType.Moving_Down:
                            {
                                m_vec.x = this.UIs[index].anchoredPosition.x;
                                m_vec.y = this.PrevData[count, index] + Screen.height * (1.0f - m_rate);
                                this.UIs[index].anchoredPosition = m_vec;
                            }
                            break;
                        case eChildUIProcType.Moving_Right:
                            {
                                m_vec.x = this.PrevData[count, index] - Screen.width * (1.0f - m_rate);
                                m_vec.y = this.UIs[index].anchoredPosition.y;
                                this.UIs[index].anchoredPosition = m_vec;
                            }
                            break;
                        case eChildUIProcType.Moving_Left:
                            {
                                m_vec.x = this.PrevData[count, index] + Screen.width * (1.0f - m_rate);
                                m_vec.y = this.UIs[index].anchoredPosition.y;
                                this.UIs[index].anchoredPosition = m_vec;
                            }
                            break;
                    }
                    count += tmp_enum.GetProcArrayCount();
                }

                if (Util.BitCheck(this.ProcEndBits, i) == true)
                {
                    // Under FrontProcEnd, finishing slot i enables slot i + 1, which chains the
                    // slots in order.
                    if (i < length - 1 && this.DelayType == eChildUIDelayType.FrontProcEnd)
                    {
                        Util.BitOn(this.ProcCanStartBits, i + 1);
                    }
                }
            }

            if (m_once_proc_check == false)
            {
                break;
            }

            yield return null;
        }

        this.IsNowPorcIn = false;
        this.NowStateIn = true;
        this.NowStateOut = false;

        this.ChildNextProcStart(_self_proc_can_bits);

        // The stored values are released only when no OUT effect will need them again and the
        // caller asked for release.
        if (_proc_end_data_free == true && this.UseOutBit == 0)
        {
            this.FreeInitializeData();
            this.FreeProcData();
        }
    }

    /// <summary>
    /// アウトの演出制御
    /// </summary>
    /// <param name="_self_proc_can_bits">各グループの演出開始フラグの配列</param>
    /// <param name="_child_count">各グループの残りの子どもの数の配列</param>
    /// <param name="_proc_end_data_free">演出終了時にデータを解放するかどうか</param>
    public IEnumerator OutProcControll(int[] _self_proc_can_bits, int[] _child_count, bool _proc_end_data_free)
    {
        while (true)
        {
            // OUT waits on the same shared bit array as IN. The bits are seeded for leaves first
            // by the controller.
            if (Util.BitCheck(_self_proc_can_bits, this.SelfIndex) == true)
            {
                break;
            }
            yield return null;
        }

        // If OUT cannot play, the parent's child count is still decremented so the parent is not
        // blocked.
        if (this.IsProc == false || this.UseOutBit == 0 || this.NowStateIn == false || this.IsNowPorcIn == true || this.IsNowPorcOut == true)
        {
            this.ParentNextProcStart(_self_proc_can_bits, _child_count);
            yield break;
        }

        this.AllocProcData();
        this.ResetProcData(false);

        this.IsNowPorcOut = true;

        int m_length = this.UIs.Length;
        int m_enum_length = Util.GetEnumLength<eChildUIProcType>();
        bool m_check_delay = (this.DelayType != eChildUIDelayType.FrontProcEnd);

        float m_time = this.OutProcTime;
        Vector2 m_vec = Vector2.zero;

        if (m_time <= 0.0f)
        {
            m_time = 0.01f;
        }

        while (true)
        {
            bool m_once_proc_check = false;

            // Slots are walked from last to first, matching the OUT start flags seeded at the last
            // slot.
            for (int i = m_length - 1; i >= 0; i--)
            {
                if (Util.BitCheck(this.ProcEndBits, i) == true)
                {
                    continue;
                }

                m_once_proc_check = true;

                if (Util.BitCheck(this.ProcCanStartBits, i) == false)
                {
                    if(m_check_delay == true)
                    {
                        if (this.ProcStartTime[i] < Time.time)
                        {
                            Util.BitOn(this.ProcCanStartBits, i);
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else
                    {
                        continue;
                    }
                }

                if (Util.BitCheck(this.ProcNowStartBits, i) == true)
                {
                    Util.BitOff(this.ProcNowStartBits, i);
                    this.ProcEndTime[i] = Time.time + m_time;
                }

                int m_index = this.ProcIndexs[i];
                float m_rate = this.ProcEndTime[i] - Time.time;
                
                if (m_rate <= 0.0f)
                {
                    m_rate = 0.0f;
                    Util.BitOn(this.ProcEndBits, i);
                }

                // Progress is computed as in IN. Here it drives each value from its stored value
                // toward the hidden state.
                m_rate = 1 - (m_rate / m_time);
                
                int m_count = 0;
                for (int j = 0; j < m_enum_length; j++)
                {
                    int m_target_enum = 1 << j;
                    if ((this.UseInBit & m_target_enum) == 0)
                    {
                        continue;
                    }

                    eChildUIProcType m_tmp_enum = (eChildUIProcType)m_target_enum;
                    // PrevData's rows follow the IN bits; only the effects in UseOutBit are played.
                    if ((this.UseOutBit & m_target_enum) == 0)
                    {
                        m_count += m_tmp_enum.GetProcArrayCount();
                        continue;
                    }
                    switch (m_tmp_enum)
                    {
                        case eChildUIProcType.Fading:
                            {
                                if (this.UseCanvasGroup == true)
                                {
                                    // Alpha becomes stored × (1 − progress). For example, a stored
                                    // 0.8 at progress 0.25 gives 0.6.
                                    this.CanvasGroups[m_index].alpha = this.PrevData[m_count, m_index] - this.PrevData[m_count, m_index] * m_rate;
                                }
                                else
                                {
                                    Color m_color = this.Images[m_index].color;
                                    m_color.a = this.PrevData[m_count, m_index] - this.PrevData[m_count, m_index] * m_rate;
                                    this.Images[m_index].color = m_color;
                                }
                            }
                            break;
                        case eChildUIProcType.Scaling:
                            {
                                m_vec.x = this.PrevData[m_count, m_index] - this.PrevData[m_count, m_index] * m_rate;
                                m_vec.y = this.PrevData[m_count + 1, m_index] - this.PrevData[m_count + 1, m_index] * m_rate;
                                this.UIs[m_index].sizeDelta = m_vec;
                            }
                            break;
                        case eChildUIProcType.Moving_Up:
                            {
                                m_vec.x = this.UIs[m_index].anchoredPosition.x;
                                // At progress 1 the UI is one screen height below its stored y,
                                // which is the same position UIsInitIalizeToInProc gave it.
                                m_vec.y = this.PrevData[m_count, m_index] - Screen.height * m_rate;
                                this.UIs[m_index].anchoredPosition = m_vec;
                            }
                            break;
                        case eChildUIProcType.Moving_Down:
                            {
                                m_vec.x = this.UIs[m_index].anchoredPosition.x;
                                m_vec.y = this.PrevData[m_count, m_index] + Screen.height * m_rate;
                                this.UIs[m_index].anchoredPosition = m_vec;
                            }
                            break;
                        case eChildUIProcType.Moving_Right:
                            {
                                m_vec.x = this.PrevData[m_count, m_index] - Screen.width * m_rate;
                                m_vec.y = this.UIs[m_index].anchoredPosition.y;
                                this.UIs[m_index].anchoredPosition = m_vec;
                            }
                            break;
                        case eChildUIProcType.Moving_Left:
                            {
                                m_vec.x = this.PrevData[m_count, m_index] + Screen.width * m_rate;
                                m_vec.y = this.UIs[m_index].anchoredPosition.y;
                                this.UIs[m_index].anchoredPosition = m_vec;
                            }
                            break;
                    }
                    m_count += m_tmp_enum.GetProcArrayCount();
                }

                if (Util.BitCheck(this.ProcEndBits, i) == true)
                {
                    // Under FrontProcEnd, finishing slot i enables slot i − 1, walking toward slot
                    // 0.
                    if (i > 0 && this.DelayType == eChildUIDelayType.FrontProcEnd)
                    {
                        Util.BitOn(this.ProcCanStartBits, i - 1);
                    }
                }
            }

            if (m_once_proc_check == false)
            {
                break;
            }
            
            yield return null;
        }

        this.IsNowPorcOut = false;
        this.NowStateIn = false;
        this.NowStateOut = true;

        this.ParentNextProcStart(_self_proc_can_bits, _child_count);

        // Unlike IN, OUT releases its data whenever asked, because a new IN needs a fresh
        // initialization.
        if (_proc_end_data_free == true)
        {
            this.FreeInitializeData();
            this.FreeProcData();
        }
    }

    /// <summary>
    /// このグループの変化が終了したさいに次に指定した子にフラグを立たせる
    /// </summary>
    /// <param name="_self_proc_can_bits">演出開始フラグの配列</param>
    void ChildNextProcStart(int[] _self_proc_can_bits)
    {
        // A group without children just ends the chain.
        if (this.ChildIndexs == null)
        {
            return;
        }

        int length = this.ChildIndexs.Length;

        for (int i = 0; i < length; i++)
        {
            // Every listed child is released at once, so sibling groups start in the same frame.
            Util.BitOn(_self_proc_can_bits, this.ChildIndexs[i]);
        }
    }

    /// <summary>
    /// このグループが消えたりしたら次に指定した親にフラグを立たせる
    /// </summary>
    /// <param name="_self_proc_can_bit">演出開始フラグの配列</param>
    /// <param name="_child_count">子の数カウントの配列</param>
    void ParentNextProcStart(int[] _self_proc_can_bit, int[] _child_count)
    {
        if (this.ParentIndex < 0)
        {
            return;
        }

        // The parent's remaining-child count drops by one. For a parent with 2 children, it goes
        // from 2 to 1 to 0, and only the last child sets the parent's bit.
        _child_count[this.ParentIndex]--;
        if (_child_count[this.ParentIndex] <= 0)
        {
            Util.BitOn(_self_proc_can_bit, this.ParentIndex);
        }
    }

    #endregion 演出制御

    /// <summary>
    /// ログをだすときのコンパイル制御
    /// </summary>
    /// <param name="_message">ログの内容</param>
    [System.Diagnostics.Conditional("BUILD_TYPE_DEBUG")]
    void Log(object _message)
    {
        // Because of the Conditional attribute, calls to Log are removed from builds that do not
        // define BUILD_TYPE_DEBUG.
        UnityEngine.Debug.Log(_message);
    }
}
