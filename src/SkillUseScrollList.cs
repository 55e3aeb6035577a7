/*
 * Fills a scroll list with skill or passive entries given by index. ClearIndexs empties the list
 * and stores the player's SP and silence state, and SetIndexs adds indexes one at a time.
 * SetNodeCreateLength stores the list kind (0 means skills, anything else passives) and must run
 * after the indexes are added, since it counts them and inserts a -1 placeholder when there are
 * none. SetNodeUnique then reads m_indexs by node position to fill the name, SP cost and icon,
 * graying a skill the player cannot use when the check is on.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class SkillUseScrollList : ScrollListController
{
    //--------------------------------------------------

    private const string ICON_NAME = "Icon";                        //アイコン
    private const string SKILL_NAME = "Name";                       //技名
    private const string SP_NAME = "SP";                            //SP消費量

    /// <summary>
    /// Set by SetNodeCreateLength from its id; only 0 selects the skill table, SP display and the
    /// use check.
    /// </summary>
    private int m_list_kind;                                        //スキルかパッシブか

    //使用判定用
    private bool m_check_can_use;
    private int m_player_sp_value;
    private bool m_player_silence;

    //パッシブまたは技の番号
    private List<int> m_indexs = new List<int>();

    //--------------------------------------------------
    //基本動作
    //--------------------------------------------------

    /// <summary>
    /// 各要素の固有処理
    /// </summary>
    protected override void SetNodeUnique(int _index, GameObject _obj)
    {
        // Only the use check below clears this, so passives and unchecked lists always show normal
        // colors.
        bool use = true;                                                //使用可能か

        LoadDataManager load_data = SingletonMonoBehaviour<LoadDataManager>.Instance;
        int index = m_indexs[_index];
        // -1 means no SP cost, which keeps the SP text hidden for passives and the placeholder.
        int sp_value = -1;
        // Stays as the text of the -1 placeholder entry.
        string sentence = LocaleTextNames.GetLocaleText(56);           //文章

        if (index != -1)
        {
            if (m_list_kind == 0)                                       //技を使用する時
            {
                sentence = load_data.m_skill_s[index, (int)LoadDataManager.LOAD_SKILL_S.NAME];
                sp_value = load_data.Skill_GetLostSpValue(index);       //SPを消費する量を取得
            }
            else                                                        //パッシブを使用する時
            {
                sentence = load_data.m_passive_s[index, (int)LoadDataManager.LOAD_PASSIVE_S.NAME];
            }

        }

        //----------

        if (m_list_kind == 0 && m_check_can_use == true)                //使用判定を確認する場合
        {
            // Player SP 10 against a cost of 12 grays the skill; silence grays every skill
            // regardless of SP. The placeholder's cost of -1 never fails the SP test.
            if (m_player_sp_value < sp_value || m_player_silence == true)
            {
                use = false;
            }

        }

        //----------

        //アイコン
        GameObject icon = _obj.transform.Find(ICON_NAME).gameObject;
        RawImage icon_t = icon.GetComponent<RawImage>();
        if (icon_t != null)
        {
            int kind;
            if (m_list_kind == 0)
            {
                kind = (int)ItemUIDataView.eIconKind.Skill;
            }
            else
            {
                kind = (int)ItemUIDataView.eIconKind.Passive;
            }
            // The icon receives the list length and the inverse of use, so unusable skills get the
            // grayed form.
            ItemUIDataView.SetIconData(icon_t, false, kind, -1, index, GetListLength(), !use);
        }

        //名前
        Text name = _obj.transform.Find(SKILL_NAME).GetComponent<Text>();
        name.text = sentence;
        name.color = (use == true) ? ConstantName.GetTextColor_Default() : ConstantName.GetTextColor_Gray();

        //SP量
        Text sp = _obj.transform.Find(SP_NAME).GetComponent<Text>();
        // The SP text shows only when a cost was read, i.e. for real skill entries.
        sp.gameObject.SetActive(!(sp_value == -1));
        if (sp_value != -1)
        {
            sp.text = sp_value.ToString();
            sp.color = (use == true) ? ConstantName.GetTextColor_Default() : ConstantName.GetTextColor_Gray();
        }

        //----------

        //選んだ時のイベント発生用
        ButtonScrollList script = _obj.GetComponent<ButtonScrollList>();
        // The placeholder node carries index -1 to its button.
        script.SelectIndex = index;
        SetDragEvent(script);
    }

    /// <summary>
    /// 生成数を取得する
    /// </summary>
    protected override void SetNodeCreateLength(int _id)
    {
        m_list_kind = _id;

        int length = m_indexs.Count;
        if (length == 0)                                                //使える要素が０件だったら
        {
            // The placeholder makes the list show one entry even when the player has none.
            m_indexs.Add(-1);                                           //０件の時用に仮で入れておく
            length = 1;
        }

        //----------

        if (length <= SelfData.NodeLength)
        {
            // With NodeLength 8, 5 entries create 5 nodes; 20 entries create 8 nodes and
            // NodeLimitLength holds all 20.
            CreateLength = length;
            SelfData.ListType = eListType.LimitScroll;
        }
        else
        {
            CreateLength = SelfData.NodeLength;
            NodeLimitLength = length;
            SelfData.ListType = eListType.LimitScroll_NodeLimit;
        }
    }

    //--------------------------------------------------
    //追加処理
    //--------------------------------------------------

    /// <summary>
    /// スキル群をクリア
    /// </summary>
    public void ClearIndexs(bool _check_can_use, int _player_sp_value, bool _player_silence)
    {
        // The use check values are stored here and read by SetNodeUnique when nodes are filled.
        m_indexs.Clear();

        m_check_can_use = _check_can_use;
        m_player_sp_value = _player_sp_value;
        m_player_silence = _player_silence;
    }
    /// <summary>
    /// スキル設定
    /// </summary>
    public void SetIndexs(int _index)
    {
        m_indexs.Add(_index);
    }

    //----------

    /// <summary>
    /// 現在長さを取得する
    /// </summary>
    public int GetListLength()
    {
        int length = 0;
        // Reads element 0, so the list must hold at least one entry, which SetNodeCreateLength
        // ensures; a lone placeholder counts as zero.
        if (m_indexs[0] == -1)
        {
            length = 0;                 //０件
        }
        else
        {
            length = m_indexs.Count;    //１件以上
        }
        return length;
    }

    //最初の番号を取得
    public int GetFirstIndex()
    {
        // Returns -1 both for an empty list and for the placeholder.
        int index = -1;
        if (m_indexs.Count > 0)
        {
            index = m_indexs[0];
        }
        return index;
    }

}
