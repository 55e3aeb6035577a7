/*
 * Finds the item a cursor should move to when a direction is pressed. Directions 0 to 3 keep only
 * items with larger y, smaller y, smaller x or larger x than the start point, and 4 applies no
 * direction filter. Candidates are ranked by a weighted Manhattan distance in which the offset
 * across the movement axis counts pushDicScale + 1 times, so items straight ahead win. The static
 * methods search Buttons, skip non-interactable or inactive ones, and add a side-band limit and a
 * wrap-around pass.
 */
using UnityEngine;
using UnityEngine.UI;

public class NearPointSearchScript
{
    /// <summary>
    /// Per-direction signs: an item survives the filter only if its offset times dicX or times dicY
    /// is negative, e.g. direction 0 has dicY -1, so only items with larger y survive.
    /// </summary>
    private static short[] dicX    = new short[4] { 0, 0, 1, -1 };
    private static short[] dicY    = new short[4] { -1, 1, 0, 0 };
    /// <summary>
    /// dicHWY is 1 for the vertical directions 0 and 1 and weights the x offset, dicHWX is 1 for 2
    /// and 3 and weights the y offset; dicTurn maps 0 to 1, 2 to 3 and back, leaving 4.
    /// </summary>
    private static short[] dicHWX  = new short[5] { 0, 0, 1, 1, 0 };
    private static short[] dicHWY  = new short[5] { 1, 1, 0, 0, 0 };
    private static short[] dicTurn = new short[5] { 1, 0, 3, 2, 4 };
    private static float pushDicScale = 2f;

    private int layoutPosMax;
    public int[]  posXList;			//それぞれの位置情報
    public int[]  posYList;
    public bool[] dispList;

    /// <summary>
    /// Must be called before SettingDataNearPoint; the caller then fills posXList, posYList and
    /// dispList for each of the _max items, and items whose dispList entry is false are ignored.
    /// </summary>
    public void CreateListData( int _max )
    {
        layoutPosMax = _max;

        posXList = new int[layoutPosMax];
        posYList = new int[layoutPosMax];
        dispList = new bool[layoutPosMax];
    }

    //★そもそもの現在位置の受け取り
    //　指定した方向にリンクされている現在位置の設定先を探す
    public int SettingDataNearPoint( int _no, int h_x, int h_y, int h_dic ) {
		int i;
		int baseX, baseY, nearX, nearY;
        int nearNo = -1;
        baseX = h_x;
        baseY = h_y;
        // Sentinel far from the start point, replaced by the first nearby surviving item; ties go
        // to the later index because of <=, and _no is returned when nothing survives.
        nearX = 65535;
        nearY = 65535;
        int nearDist = 0;
        int targetDist = 0;
        int times = (int)pushDicScale;

        for( i = 0; i < layoutPosMax; i++ ) {
            if( !dispList[i] ) { continue; }
            int t_x = posXList[i];     //チェック対象の座標
            int t_y = posYList[i];
			if( h_dic < 4 && i == _no) {
				continue;
			}
            if( h_dic < 4 ) {
                // Items lying on the wrong side of the start point, or level with it, are skipped.
                // For direction 2 (left), an item whose x is not smaller than baseX is skipped.
                if( (t_x - baseX) * dicX[h_dic] >= 0 && (t_y - baseY) * dicY[h_dic] >= 0 ) {
                    continue;
                }
            }
            // Example for direction 0 with times 2: an item 10 right and 5 up scores 10 * 3 + 5 *
            // 1 = 35, while one straight up at 20 scores 20, so the straight one wins.
            targetDist = Mathf.Abs( t_x - baseX ) * ( dicHWY[h_dic] * times + 1 ) + Mathf.Abs( t_y - baseY ) * ( dicHWX[h_dic] * times + 1 );
            nearDist = Mathf.Abs( nearX - baseX ) * ( dicHWY[h_dic] * times + 1 ) + Mathf.Abs( nearY - baseY ) * ( dicHWX[h_dic] * times + 1 );
            if( targetDist <= nearDist ) {
                nearNo = i;
                nearX = t_x;
                nearY = t_y;
            }
        }
        if( nearNo < 0 ) {
            nearNo = _no;
        }

        return nearNo;
    }

    /// <summary>
    /// 配置されているボタンから指定したボタン情報をもとに近くのボタンを検索する
    /// </summary>
	public static int ButtonNearPoint( Button[] _buttonList, int _no, Button _selectButton, int h_dic, Hardkey_CursorSC _cur_sc, bool _use_anchoerd_pos, bool _loop_on_fix = false )
    {
        Vector3 now_pos;
        if( _use_anchoerd_pos )
        {
            now_pos = _selectButton.transform.GetComponent<RectTransform>().anchoredPosition;
        }
		else
        {
            now_pos = _selectButton.transform.position;
        }
        return ButtonNearPoint( _buttonList, _no, now_pos.x, now_pos.y, h_dic, _cur_sc, _use_anchoerd_pos, _loop_on_fix );
	}

    /// <summary>
    /// 配置されているボタンから指定した座標をもとに近くのボタンを検索する
    /// </summary>
    public static int ButtonNearPoint( Button[] _buttonList, int _no, float h_x, float h_y, int h_dic, Hardkey_CursorSC _cur_sc, bool _use_anchoerd_pos, bool _loop_on_fix = false )
    {
        int ret = 0;
        int check_area_x = 0;
        int check_area_y = 0;
        // Wrap-around is on by default when no cursor settings are given, follows
        // _cur_sc.m_loop_enable otherwise, and _loop_on_fix forces it on.
        bool loop_enable = true;
        if( _cur_sc != null )
        {
            loop_enable = _cur_sc.m_loop_enable;
        }
        if( _loop_on_fix )
        {
            loop_enable = true;
        }
        // With wrap-around on, items more than 200 across the movement axis are rejected, and 0
        // disables that check; the _cur_sc overrides below replace both limits for horizontal or
        // vertical moves.
        if( loop_enable )
        {
            check_area_x = 200;
            check_area_y = 200;
        }
        if( _cur_sc != null )
        {
            if( _cur_sc.m_x_axis_check_cor )
            {
                if( h_dic == 2 || h_dic == 3 )
                {
                    check_area_x = _cur_sc.m_x_axis_check_w;
                    check_area_y = _cur_sc.m_x_axis_check_h;
                }
            }
            if( _cur_sc.m_y_axis_check_cor )
            {
                if( h_dic == 0 || h_dic == 1 )
                {
                    check_area_x = _cur_sc.m_y_axis_check_w;
                    check_area_y = _cur_sc.m_y_axis_check_h;
                }
            }
        }

        // Search order: a normal search; if it finds nothing (the result equals _no) and
        // wrap-around is on, a reversed search; if still nothing, the same pair again with both
        // limits set to 300.
        ret = ButtonNearPointCalc( _buttonList, _no, h_x, h_y, h_dic, false, check_area_x, check_area_y, _use_anchoerd_pos );
        if( loop_enable && ret == _no )
        {
            ret = ButtonNearPointCalc( _buttonList, _no, h_x, h_y, h_dic, true, check_area_x, check_area_y, _use_anchoerd_pos );
        }
        if( ret == _no )
        {
            check_area_x = 300;
            check_area_y = 300;
            ret = ButtonNearPointCalc( _buttonList, _no, h_x, h_y, h_dic, false, check_area_x, check_area_y, _use_anchoerd_pos );
            if( loop_enable && ret == _no )
            {
                ret = ButtonNearPointCalc( _buttonList, _no, h_x, h_y, h_dic, true, check_area_x, check_area_y, _use_anchoerd_pos );
            }
        }
        return ret;
    }

    private static int ButtonNearPointCalc( Button[] _buttonList, int _no, float h_x, float h_y, int h_dic, bool reverseFlg, int _check_area_x, int _check_area_y, bool _use_anchoerd_pos )
    {
        int i;
        int ret = -1;
        int baseX = (int)h_x;
        int baseY = (int)h_y;
        int t_x, t_y;
        int cross_dist = 0;
        int nearX = 214748364;
        int nearY = 214748364;
        int distA = 0;
        int distB = 0;
        int times = (int)pushDicScale;

        // A reversed search looks the opposite way for the farthest item, the one to wrap to: the
        // sentinel starts at the start point and the along-axis weight is 201, so distance along
        // the axis dominates.
        if( reverseFlg )
        {
            times *= 100;
            h_dic = dicTurn[h_dic];
            nearX = baseX;
            nearY = baseY;
        }
        else
        {
            nearX /= times + 1;
            nearY /= times + 1;
        }

        if( _buttonList.Length <= 0 ) { return _no; }
        for( i = 0; i < _buttonList.Length; i++ ) {
            if( !_buttonList[i].interactable ) continue;
            if( !_buttonList[i].gameObject.activeInHierarchy ) continue;
            Vector3 pos;
            if( _use_anchoerd_pos )
            {
                pos = _buttonList[i].transform.GetComponent<RectTransform>().anchoredPosition;
            }
            else
            {
                pos = _buttonList[i].transform.position;
            }
            t_x = (int)pos.x;
            t_y = (int)pos.y;
            if( h_dic < 4 && i == _no ) { continue; }
            if( h_dic < 4 ) {
                if( (t_x - baseX) * dicX[h_dic] >= 0 && (t_y - baseY) * dicY[h_dic] >= 0 ) {
                    continue;
                }

                // Side-band limit: vertical moves compare the x offset with _check_area_x and
                // horizontal moves the y offset with _check_area_y, the other product being zero;
                // moving up with limit 200 rejects an item 250 to the side.
                if( 0 < _check_area_x )
                {
                    cross_dist = System.Math.Abs( ( t_x - baseX ) * dicHWY[h_dic] );
                    if( _check_area_x < cross_dist )
                    {
                        continue;
                    }
                }
                if( 0 < _check_area_y )
                {
                    cross_dist = System.Math.Abs( ( t_y - baseY ) * dicHWX[h_dic] );
                    if( _check_area_y < cross_dist )
                    {
                        continue;
                    }
                }
            }
			if( reverseFlg )
            {
                distA = Mathf.Abs( t_x - baseX ) * ( dicHWX[h_dic] * times + 1 ) + Mathf.Abs( t_y - baseY ) * ( dicHWY[h_dic] * times + 1 );
                distB = Mathf.Abs( nearX - baseX ) * ( dicHWX[h_dic] * times + 1 ) + Mathf.Abs( nearY - baseY ) * ( dicHWY[h_dic] * times + 1 );
            }
            else
            {
                distB = Mathf.Abs( t_x - baseX ) * ( dicHWY[h_dic] * times + 1 ) + Mathf.Abs( t_y - baseY ) * ( dicHWX[h_dic] * times + 1 );
                distA = Mathf.Abs( nearX - baseX ) * ( dicHWY[h_dic] * times + 1 ) + Mathf.Abs( nearY - baseY ) * ( dicHWX[h_dic] * times + 1 );
            }
            // Keeps the smaller score in a normal search and the larger one in a reversed search,
            // since distA and distB swap roles; ties go to the later index.
            if( distB <= distA ) {
                ret = i;
                nearX = t_x;
                nearY = t_y;
            }
        }
        if( ret < 0 ) {
            ret = _no;
        }
        return ret;
    }

    /// <summary>
    /// もっとも最後尾のアイテムを返す
    /// </summary>
    public static int SerachLastPoint( Button[] _buttonList, bool _max )
    {
        int ret = -1;
        float tmp = 0.0f;
        
        // Returns the interactable, active button with the highest world y when _max is true, or
        // the lowest otherwise; buttons beyond ±9999 are never chosen, and -1 means none
        // qualified.
        if( _max )
        {
            tmp = -9999.0f;
        }
        else
        {
            tmp = 9999.0f;
        }
        
        int max = _buttonList.Length;
        for( int no = 0; no < max; no++ )
        {
            if( !_buttonList[no].interactable ) { continue; }
            if( !_buttonList[no].gameObject.activeInHierarchy ) { continue; }
            if( _max )
            {
                if( tmp < _buttonList[no].gameObject.transform.position.y )
                {
                    tmp = _buttonList[no].gameObject.transform.position.y;
                    ret = no;
                }
            }
            else
            {
                if( _buttonList[no].gameObject.transform.position.y < tmp )
                {
                    tmp = _buttonList[no].gameObject.transform.position.y;
                    ret = no;
                }
            }
        }
        return ret;
    }
}
