/*
 * Drives one character's on-screen buff row and supplies world positions for action views and
 * effects. Buff_Initialize must run first: it binds the slot Images and Texts under m_buffSpace
 * and sizes m_buff_turns to one entry per eBuffKind. Buff_Update rebuilds that table from the
 * battle data and draws the current page through Buff_SpriteUpdate. When more effects are active
 * than there are slots, each Buff_SpriteProc call steps to the next page and wraps after the last.
 * Buff_GetViewData and Buff_CheckPageLimit read the same table and count for callers that page the
 * data themselves.
 */
using UnityEngine;
using UnityEngine.UI;


public class CharacterUIController : MonoBehaviour {
	/// <summary>
	/// Name of the child under each buff slot that carries the slot's Text; Buff_Initialize finds
	/// it with Transform.Find.
	/// </summary>
	protected const string BUFF_TEXT_PATH = "turn";		// バフ文字列のテキストパス
	// バフスペース
	[SerializeField]
	protected GameObject m_buffSpace			= null;
	// バフのスプライト
	protected Image[] m_buff_icons				= null;
	protected Text[] m_buff_texts				= null;
	/// <summary>
	/// Number of slots found under m_buffSpace. It is both the page size and a divisor in
	/// Buff_SpriteUpdate, so at least one slot must exist.
	/// </summary>
	private int m_buff_length					= 0;
	// バフのターン表示情報
	protected int[] m_buff_turns				= null;
	/// <summary>
	/// Active entries counted by the last Buff_Update. It is reset to 0 when everything fits on one
	/// page, which makes Buff_SpriteProc do nothing.
	/// </summary>
	protected int m_buff_count					= 0;
	// バフ表示用
	protected int m_buff_page_count				= 0;

	[SerializeField]
	public GameObject m_actionViewCreateGuide	= null;
	[SerializeField]
	public GameObject m_effectCreateGuide		= null;
	[SerializeField]
	public Image m_elementIcon					= null;

	protected bool m_self_player				= false;
	/// <summary>
	/// These two fields only narrow the random box in GetEffectCreatePosition; -1 matches none of
	/// the indices checked there.
	/// </summary>
	protected int m_self_index					= -1;
	
	/// <summary>
	/// アクションビューの生成位置を取得
	/// </summary>
	/// <returns></returns>
	public Vector3 ActionView_GetCreatePosition() {
		// Read fresh on each call, so moving the guide object moves where action views appear.
		return m_actionViewCreateGuide.transform.position;
	}

	//-----------------------------------------------------.
	/// <summary>状態異常を初期化</summary>
	//-----------------------------------------------------'
	protected void Buff_Initialize() {
		int				l_i;
		int				l_id;
		int				l_index;
		EntryController[] l_bufficons;
		// Slots are stored by EntryController.m_id, not by the order GetComponentsInChildren
		// returns them. The ids must therefore cover 0 to slot count minus one exactly once.
		// Inactive children are not returned, because includeInactive defaults to false.
		l_bufficons = m_buffSpace.GetComponentsInChildren<EntryController>();
		l_index = l_bufficons.Length;
		m_buff_length = l_index;
		m_buff_icons	= new Image[l_index];
		m_buff_texts	= new Text[l_index];
		for( l_i = 0; l_i < l_index; l_i++ ){
			l_id = l_bufficons[ l_i ].m_id;
			m_buff_icons[ l_id ] = l_bufficons[ l_i ].GetComponent< Image >();
			m_buff_texts[ l_id ] = l_bufficons[ l_i ].gameObject.transform.Find( BUFF_TEXT_PATH ).gameObject.GetComponent< Text >();
		}
		// Hides every slot before any data arrives.
		Buff_SpriteAllClear();
		// One entry per eBuffKind, indexed by the enum's int value. -1 means the kind is absent;
		// otherwise the entry holds remaining turns or, for stacking kinds, an occurrence count.
		l_index = Util.GetEnumLength< BattleScene.eBuffKind >();
		m_buff_turns = new int[ l_index ];
		for( l_i = 0; l_i < l_index; l_i++ ){
			m_buff_turns[ l_i ] = -1;
		}
		m_buff_count = 0;
		m_buff_page_count = 0;
	}

	//------------------------------------------------.
	/// <summary>バフの全てのスプライトを消去</summary>
	//------------------------------------------------'
	protected void Buff_SpriteAllClear(){
		for( int l_i = 0; l_i < m_buff_length; l_i++ ){
			m_buff_icons[ l_i ].SetAlpha( 0.0f );
			m_buff_texts[ l_i ].text = string.Empty;
		}
	}

	//--------------------------------------------------.
	/// <summary>状態異常表示の更新</summary>
	//--------------------------------------------------'
	public void Buff_Update( BattleScene _scene, BattleScene.BaseData _data ){
		int						l_i;
		int						l_j;
		int						l_length;
		int						l_index;
		BattleScene.eBuffKind[][]	l_buffTypes;
		// Buff_Get returns a jagged array; every kind in every row is merged into one table here.
		l_buffTypes = _data.Buff_Get();

		l_length = l_buffTypes.GetLength( 0 );
		m_buff_count = 0;
		l_index = m_buff_turns.Length;
		// The table is rebuilt from scratch, so kinds no longer present drop out.
		for( l_i = 0; l_i < l_index; l_i++ ){
			m_buff_turns[ l_i ] = -1;
		}
		for( l_i = 0; l_i < l_length; l_i++ ){
			l_index = l_buffTypes[ l_i ].Length;
			for( l_j = 0; l_j < l_index; l_j++ ){
				// A kind whose GetArrayIndex is -1 is never shown; only the sign is used, and the
				// table index is the enum value taken on the next line.
				int l_k = l_buffTypes[ l_i ][ l_j ].GetArrayIndex();
				if( 0 > l_k ){
					continue;
				}
				l_k = (int)l_buffTypes[ l_i ][ l_j ];
				// A stacking kind counts repeats: its first occurrence moves the entry from -1 to
				// 0 and adds one to m_buff_count, then each occurrence adds one, so Miasma listed
				// three times shows 3. Other kinds take their turns from Buff_GetTurn and add to
				// m_buff_count for each occurrence.
				if( l_buffTypes[ l_i ][ l_j ].CheckStack() == true ){
					if( m_buff_turns[ l_k ] == -1 ){
						m_buff_turns[ l_k ] = 0;
						m_buff_count++;
					}
					m_buff_turns[ l_k ]++;
				}
				else{
					m_buff_turns[ l_k ] = _data.Buff_GetTurn( l_k );
					m_buff_count++;
				}
			}
		}
		Buff_SpriteUpdate( _scene );
		// ここで描画し切ったと確認できたら０に戻す。
		if( m_buff_count <= m_buff_length ){
			m_buff_count = 0;
			m_buff_page_count = 0;
		}
	}

	//--------------------------------------------------.
	/// <summary>スプライトを更新</summary>
	//--------------------------------------------------'
	protected void Buff_SpriteUpdate( BattleScene _scene ){
		// The last page index comes from integer division: 6 entries over 4 slots gives 5 / 4 = 1,
		// so pages 0 and 1. A count of 0 gives -1 / 4, which C# truncates to 0. A page past the
		// last wraps to 0.
		int		l_page	= ( m_buff_count - 1 ) / m_buff_length;
		if( m_buff_page_count > l_page ){
			m_buff_page_count = 0;
		}
		Buff_SpriteAllClear();
		int		l_i, l_j, l_k;
		int		l_info	= m_buff_turns.Length;
		// The first page * slots active entries are skipped, in enum order, so page contents stay
		// stable between calls. For page 1 with 4 slots, filling starts at the 5th active kind and
		// stops once every slot is used.
		int		l_sprite = m_buff_page_count * m_buff_length;
		l_k = 0;
		l_j = 0;
		for( l_i = 0; l_i < l_info; l_i++ ){
			if( 0 > m_buff_turns[ l_i ] ){
				continue;
			}
			l_k++;
			if( l_k <= l_sprite ){
				continue;
			}
			Buff_SpriteUpdate( _scene, l_j, l_i );
			l_j++;
			if( l_j >= m_buff_length ){
				break;
			}
		}
	}

	//--------------------------------------------------.
	/// <summary>スプライトを更新(引数判定のみ)</summary>
	//--------------------------------------------------'
	protected void Buff_SpriteUpdate( BattleScene _scene, int _index, int _buff_count ){
		// _buff_count is the eBuffKind value of the entry. It picks the sprite through
		// GetIconSpriteIndex and supplies the number shown under the icon, while _index is the
		// slot.
		m_buff_icons[ _index ].SetAlpha( 1.0f );
		m_buff_icons[ _index ].sprite = _scene.SelfData.m_buffSprites[ ((BattleScene.eBuffKind)_buff_count).GetIconSpriteIndex() ];
		m_buff_texts[ _index ].text = m_buff_turns[ _buff_count ].ToString();
	}

	//--------------------------------------------------.
	/// <summary>スプライトを処理する</summary>
	//--------------------------------------------------'
	public void Buff_SpriteProc( BattleScene _scene ){
		// Nothing to page when Buff_Update found everything fit and reset the count.
		if( m_buff_count <= 0 ){
			return;
		}
		// Buff_SpriteUpdate wraps past the last page, so repeated calls cycle.
		m_buff_page_count++;
		Buff_SpriteUpdate( _scene );
	}

	//--------------------------------------------------.
	/// <summary>アクティブ化</summary>
	//--------------------------------------------------'
	public void Buff_SetActive( bool _active ){
		m_buffSpace.SetActive( _active );
	}

	//--------------------------------------------------.
	/// <summary>バフの表示の最大値が、表示数の最大値を超えているか</summary>
	//--------------------------------------------------'
	public bool Buff_CheckPageLimit( int _count, int _length ){
		// True when page _count lies past the last page for page size _length. With 6 entries and
		// _length 4 the last page is 1, so 2 gives true and 1 gives false; after a one-page reset
		// any page above 0 gives true.
		return ( _count > ( m_buff_count - 1 ) / _length );
	}

	/// <summary>
	/// バフの表示情報を取得
	/// </summary>
	/// <param name="_page_count">表示しているページ番号</param>
	/// <param name="_view_length">一画面に表示できるバフの数</param>
	/// <param name="_proc_index">配列の何番目まで処理したか。Buff_GetViewData()時は何番目の配列から取得するか、Buff_GetViewData()後は何番目まで探索したか</param>
	/// <param name="_add_count">何回バフが溜まっているか</param>
	/// <param name="_buff_kind">バフ種別</param>
	/// <param name="_buff_turn">バフを掛けたターン数</param>
	public void Buff_GetViewData( int _page_count, int _view_length, ref int _proc_index, ref int _add_count, ref int _buff_kind, ref int _buff_turn ) {
		// A resumable scan: the caller keeps _proc_index and _add_count between calls. The first
		// _page_count * _view_length active entries are skipped, then the next active kind and its
		// value are returned, and _proc_index moves just past it. For page 1, view 4, with both
		// refs at 0, the 5th active kind comes back and _add_count is 5.
		int		l_information	= m_buff_turns.Length;
		int		l_view			= _page_count * _view_length;
		for( var l_i = _proc_index; l_i < l_information; l_i++ ) {
			if( m_buff_turns[ l_i ] < 0 ) {
				continue;
			}
			_add_count++;
			if( _add_count <= l_view ) {
				continue;
			}
			_buff_kind = l_i;
			_buff_turn = m_buff_turns[ l_i ];
			_proc_index = l_i + 1;
			return;
		}
		// No further active entry: _proc_index becomes the table length while _buff_kind and
		// _buff_turn keep their incoming values.
		_proc_index = l_information;
	}

	//------------------------------------------------------------------.
	/// <summary>エフェクトの生成位置取得</summary>
	/// <param name='_get_random'>ランダム位置取得をするかどうか</param>
	/// <param name='_range_cor'>生成幅</param>
	//------------------------------------------------------------------'
	public Vector3 GetEffectCreatePosition( bool _get_random = false, float _range_cor = 1.0f, bool _num_create = false ){
		if( _get_random == false ){
			return m_effectCreateGuide.transform.position;
		}
		// Offsets are drawn from a square of side 180 * _range_cor centred on the guide; with 1.0
		// both axes span -90 to 90 in anchored units.
		float		l_range		= 180.0f * _range_cor;
		Vector3		l_copy_position	= m_effectCreateGuide.transform.position;
		RectTransform l_rect		= (RectTransform)m_effectCreateGuide.transform;
		float		l_xmin		= -( l_range / 2.0f );
		float		l_xmax		= ( l_range / 2.0f );
		float		l_ymin		= -( l_range / 2.0f );
		float		l_ymax		= ( l_range / 2.0f );
		// For the self player, index 3 caps x at 20 and every index raises the y floor to -50;
		// otherwise index 0 raises the x floor to -30 and index 4 caps x at 30. For example, self
		// index 3 with range 1.0 gives x in -90..20 and y in -50..90.
		if( _num_create ){
			if( m_self_player ){
				if( m_self_index == 3 ){
					l_xmax = 20.0f;
				}
				l_ymin = -50;
			}
			else{
				if( m_self_index == 0 ){
					l_xmin = -30.0f;
				}
				if( m_self_index == 4 ){
					l_xmax = 30.0f;
				}
			}
		}
		float	l_rand_x = Random.Range( l_xmin, l_xmax );
		float	l_rand_y = Random.Range( l_ymin, l_ymax );
		// The guide is shifted only to read the offset's world position, then moved back to its
		// saved position. Its transform must be a RectTransform, or the cast above throws.
		l_rect.anchoredPosition = new Vector2( l_rect.anchoredPosition.x + l_rand_x, l_rect.anchoredPosition.y + l_rand_y );
		Vector3 l_position = l_rect.position;
		m_effectCreateGuide.transform.position = l_copy_position;
		return l_position;
	}

	//-------------------------------------.
	/// <summary>属性アイコン更新</summary>
	//-------------------------------------'
	public void Element_UpdateIcon( BattleScene.eElementKind _e ){
		// The icon comes from the CacheManager singleton's lookup for the element.
		m_elementIcon.sprite = SingletonMonoBehaviour< CacheManager >.Instance.GetElementIcon( _e );
	}
}
