/*
 * Lists the warp destinations whose EventManager flag check returns false, ordered by sort group.
 * SetNodeCreateLength sizes the node pool from Warp_GetLength and rebuilds m_index_list from the
 * warp table. SetNodeUnique then maps each node position to a warp row and sets its button index,
 * name text and icon.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 町にワープするためのスクロールリスト
/// </summary>
public class WarpScrollList : ScrollListController
{
    //--------------------------------------------------

    //名前
    private const string NAME_PATH = "text";

    //アイコン
    private const string ICON_PATH = "icon";

    //----------

    //ワープ番号用
    private List<int> m_index_list;

    //--------------------------------------------------
    //基本動作
    //--------------------------------------------------

    /// <summary>
    /// 各要素の固有処理
    /// </summary>
    protected override void SetNodeUnique(int _index, GameObject _obj)
    {
        // m_index_list is built by SetNodeCreateLength, which must have run before any node is
        // filled.
        int index = m_index_list[_index];

        //----------

        //ボタン選択時のイベント発生用
        ButtonScrollList script = _obj.GetComponent<ButtonScrollList>();
        script.SelectIndex = index;
        SetDragEvent(script);

        //----------

        //名前
        Text name = script.transform.Find(NAME_PATH).GetComponent<Text>();
        name.text = SingletonMonoBehaviour<LoadDataManager>.Instance.m_warp_text[index];
        UtilExtension.UpdatePreferredSize(name);

        //----------

        //アイコンの表示
        RawImage icon = name.transform.Find(ICON_PATH).GetComponent<RawImage>();
        ItemUIDataView.SetIconDataAtTexture(icon, 
            SingletonMonoBehaviour<LoadDataManager>.Instance.m_warp_i[index, (int)LoadDataManager.LOAD_WARP.ICON]
            , Color.white);
    }

    /// <summary>
    /// 生成数を取得する
    /// </summary>
    protected override void SetNodeCreateLength(int _id)
    {
        LoadDataManager load_data = SingletonMonoBehaviour<LoadDataManager>.Instance;

        //----------

        int length = load_data.Warp_GetLength();
        // With NodeLength 8, 5 warps create 5 nodes; 20 warps create 8 nodes and NodeLimitLength
        // holds all 20.
        if (length <= SelfData.NodeLength)
        {
            CreateLength = length;
            SelfData.ListType = eListType.LimitScroll;
        }
        else
        {
            CreateLength = SelfData.NodeLength;
            NodeLimitLength = length;
            SelfData.ListType = eListType.LimitScroll_NodeLimit;
        }

        //----------

        EventManager event_manager = SingletonMonoBehaviour<EventManager>.Instance;

        // 有効な行だけから作る
        List<int> temp_warp_list = new List<int>(length);
        m_index_list = new List<int>(length);

        //一旦全部取ってくる
        {
            int i, count;
            // Walks every row of the warp table; a row is kept only when its flag check returns
            // false.
            count = load_data.m_warp_i.GetLength(0);
            for (i = 0; i < count; i++)
            {
                if (event_manager.CheckFlag(load_data.m_warp_i[i, (int)LoadDataManager.LOAD_WARP.FLAG]) == false)
                {
                    temp_warp_list.Add(i);
                }
            }
        }

        //グループ化して
        //グループ > 番号の順に追加する
        foreach (int index in temp_warp_list.OrderBy(e => load_data.m_warp_i[e, (int)LoadDataManager.LOAD_WARP.SORT_GROUP]))
        {
            // OrderBy is stable, so rows in the same sort group keep their table order, e.g. rows
            // 4 and 2 in group 1 come before row 3 in group 2 only if group 1 sorts first, with 2
            // before 4.
            m_index_list.Add(index);
        }
    }

    /// <summary>
    /// 最初のワープ番号を取得する
    /// </summary>
    public int GetFirstIndex()
    {
        // Needs at least one listed warp; an empty list makes the index throw
        // ArgumentOutOfRangeException.
        return m_index_list[0];
    }
}
