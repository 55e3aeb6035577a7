/*
 * Counts down to random encounters for one map area. SetEncountData binds the area data and looks
 * up its menu background id and rate kind in the loaded encounter table. Each CheckEncount call
 * with a rect inside the area draws a countdown from the rate kind on the first hit, decrements it
 * on later hits, and returns true when it reaches zero. GetEncountTableIndex then picks a weighted
 * table row, and Awake and OnDestroy add and remove the controller in CharacterManager.
 */
using UnityEngine;

public class EncountController : MonoBehaviour {

	// -----------------------------------------------

	private MapDataEncount	SelfData;
	private int				m_menu_bg_id;
	private int				m_encount_rate_kind;
	/// <summary>
	/// -1 means no countdown is running, and CheckEncount starts one on its next in-range call.
	/// </summary>
	private int				m_encount_count = -1;

	// -----------------------------------------------
	// public member functions

	// -----------------------------------------------
	public void SetEncountData( MapDataEncount _data, bool _new_entry = false ){

		SelfData = null;
		SelfData = _data;

		if( _new_entry ){
			CharacterManager		char_mgr = CharacterManager.Instance;
			char_mgr.Encount_Entry( this );
		}

		m_menu_bg_id		= -1;
		m_encount_rate_kind = 0;

		LoadDataManager	load_data = LoadDataManager.Instance;
		if( load_data == null ){
			return;
		}

		// Rows of m_encount_i are matched on column 0 against the table number. The first match
		// supplies columns 8 and 9, and if no row matches, the -1 and 0 defaults stay.
		int	encount_table_length = load_data.m_encount_i.GetLength(0);
		for( int i = 0; i < encount_table_length; ++i ){
			if( SelfData.m_encountTableNumber != load_data.m_encount_i[i,0] ){
				continue;
			}

			m_menu_bg_id		= load_data.m_encount_i[i,8];
			m_encount_rate_kind = load_data.m_encount_i[i,9];
			break;
		}

	}

	// -----------------------------------------------
	// MonoBehaviour Functions

	// -----------------------------------------------
	void Awake() {

		CharacterManager		char_mgr = CharacterManager.Instance;
		char_mgr.Encount_Entry( this );
	}
	// -----------------------------------------------

	// -----------------------------------------------
	void OnDestroy(){

		CharacterManager		char_mgr = CharacterManager.Instance;
		if( char_mgr != null ){
			char_mgr.Encount_Remove( this );
		}
	}
	// -----------------------------------------------

	public void EncountReset(){

		m_encount_count = -1;
	}

	public int GetTableNumber(){

		return SelfData.m_encountTableNumber;
	}

	public bool CheckEncount( Rect _other_rect ){

		if( SelfData == null ){
			return false;
		}

		if( SelfData.m_encountEnableFlag != 0
			&& !EventManager.Instance.CheckFlag( SelfData.m_encountEnableFlag ) ){

			return false;
		}

		if( !SelfData.m_all_map_collision
			&& !SelfData.m_collsionData.Overlaps( _other_rect, true ) ){
			// 領域外
			return false;
		}

		CacheManager.Instance.m_encount_last_menu_bg = m_menu_bg_id;

		// The call that draws the count does not decrement it, so a draw of 40 fires on the 41st
		// in-range call.
		if( m_encount_count == -1 ){

			m_encount_count = GetEncountCount();
		}else{
			--m_encount_count;
		}

		if( m_encount_count == 0 ){

			EncountReset();
			return true;
		}

		return false;
	}

	public void UpdateMenuBGID( Rect _other_rect, ref float _min_dis ){

		if( SelfData == null ){
			return;
		}

		// Among bounded areas, the one whose center lies nearest the rect writes its id. A
		// whole-map area writes only while _min_dis is still 10000 or more, so a bounded area that
		// has lowered it keeps its id.
		if( !SelfData.m_all_map_collision ){

			float	dis = ( _other_rect.center - SelfData.m_collsionData.center ).magnitude;
			if( dis >= _min_dis ){
				return;
			}

			_min_dis = dis;
		}else{
			if( _min_dis < 10000.0f ){
				return;
			}
		}

		CacheManager.Instance.m_encount_last_menu_bg = m_menu_bg_id;
	}

	public int	GetEncountTableIndex(){

		LoadDataManager	load_data = LoadDataManager.Instance;
		EventManager	event_mgr = EventManager.Instance;

		int		len		= load_data.m_encount_i.GetLength(0);
		int		lottery	= 0;

		for( int i = 0; i < len; ++i ){
			if( load_data.m_encount_i[i,0] != SelfData.m_encountTableNumber ){
				continue;
			}

			int		flag;

			flag = load_data.m_encount_i[i,3];	// rseq_appear
			if( flag != 0 && !event_mgr.CheckFlag( flag ) ){
				// 指定したフラグが立っていない
				continue;
			}

			flag = load_data.m_encount_i[i,4];	// rseq_nonappear
			if( flag != 0 && event_mgr.CheckFlag( flag ) ){
				// 指定したフラグが立っている
				continue;
			}

			lottery += load_data.m_encount_i[i,2];
		}

		// With weights 30 and 70 on the eligible rows, rand 0-29 selects the first row and 30-99
		// the second. If lottery is 0, Random.Range(0,0) returns 0, no row matches, and the result
		// is -1.
		int	rand	= UnityEngine.Random.Range( 0, lottery );
		int	start	= 0;
		int	end		= 0;
		int	result	= -1;

		for( int i = 0; i < len; ++i ){
			if( load_data.m_encount_i[i,0] != SelfData.m_encountTableNumber ){
				continue;
			}

			int		parcent = load_data.m_encount_i[i,2];
			int		flag;

			flag = load_data.m_encount_i[i,3];	// rseq_appear
			if( flag != 0 && !event_mgr.CheckFlag( flag ) ){
				// 指定したフラグが立っていない
				parcent = 0;
			}

			flag = load_data.m_encount_i[i,4];	// rseq_nonappear
			if( flag != 0 && event_mgr.CheckFlag( flag ) ){
				// 指定したフラグが立っている
				parcent = 0;
			}

			if( parcent <= 0 ){
				continue;
			}

			end = parcent + start;

 			if( start <= rand && rand < end ){
				result = i;
				break;
			}

			start = end;
		}

		return result;
	}

	private int GetEncountCount(){

		int		count	= 0;
		int		min		= 0;
		int		max		= 0;

		switch( m_encount_rate_kind ){
			case 0:
				min = 40;
				max = 70;
				break;

			case 1:
				min = 35;
				max = 60;
				break;

			case 2:
				min = 30;
				max = 55;
				break;

			case 3:
				min = 20;
				max = 35;
				break;

			case 4:
				min = 15;
				max = 25;
				break;
		}

		count = Random.Range( min, max + 1 );

		return count;
	}
}
