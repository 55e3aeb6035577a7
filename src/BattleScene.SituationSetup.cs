/*
 * Builds and refreshes a status overlay placed over the player and enemy UIs in battle.
 * Situation_DataSetting runs once. It collects the child objects of the status and buff canvases
 * into arrays sized by exInt[9] for players and exInt[7] for enemies. Situation_ViewDataSetting
 * then moves those panels onto the current UI positions and fills the attack, guard, tribe and
 * buff readouts. Show and hide run as coroutines, and their handles are kept so that
 * Situation_Destroy can stop them.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class BattleScene
{
	//------------------------------------------------------------
	//【ターン】戦力表示：初期化
	private void Situation_Initialize()
	{
		// Resetting m_situation_data_set lets Situation_DataSetting collect the objects again.
		m_situation_data_set        = false;
		m_situation_now_show        = false;
		m_situation_show_coroutine  = null;
		m_situation_hide_coroutine  = null;
		m_situationStatusCanvas.alpha = 0.0f;
		m_situationBuffCanvas.alpha   = 0.0f;
		this.Situation_SetCanvasActive( false );
	}
	//------------------------------------------------------------
	//【ターン】戦力表示：データ終了
	private void Situation_Destroy()
	{
		this.Situation_ShowCoroutineStop();
		this.Situation_HideCoroutineStop();
	}
	//------------------------------------------------------------
	//【ターン】戦力表示：表示中処理終了
	private void Situation_ShowCoroutineStop()
	{
		// Stops the show coroutine only if it is running and clears its handle, so repeated calls
		// do nothing more.
		if( m_situation_show_coroutine != null )
		{
			StopCoroutine( m_situation_show_coroutine );
			m_situation_show_coroutine = null;
		}
	}
	//------------------------------------------------------------
	//【ターン】戦力表示：非表示中処理終了
	private void Situation_HideCoroutineStop()
	{
		if( m_situation_hide_coroutine != null )
		{
			StopCoroutine( m_situation_hide_coroutine );
			m_situation_hide_coroutine = null;
			// Interrupting a running hide still ends with the canvas inactive.
			this.Situation_SetCanvasActive( false );
		}
	}
	//------------------------------------------------------------
	//【ターン】戦力表示：データ設定
	private void Situation_DataSetting()
	{
		// Collection happens only once. The canvases are switched on for it and off again at the
		// end, because GetComponentsInChildren without includeInactive skips inactive objects.
		if( m_situation_data_set ){ return; }
		m_situation_data_set = true;
		this.Situation_SetCanvasActive( true );

		EntryController[] cs_entry = m_situationStatusCanvas.gameObject.GetComponentsInChildren<EntryController>();
		m_situation_obj_status_players = new Transform[ exInt[ 9 ] ];
		m_situation_obj_buff_players = new Transform[ exInt[ 9 ] ];
		m_situation_obj_buff_enemys = new Transform[ exInt[ 7 ] ];
		m_situation_status_space_players = new GameObject[ exInt[ 9 ] ];
		m_situation_attack_text_players = new Text[ exInt[ 9 ] ];
		m_situation_guard_text_players = new Text[ exInt[ 9 ] ];
		m_situation_buf_page_players = new int[ exInt[ 9 ] ];
		m_situation_buf_page_enemys = new int[ exInt[ 7 ] ];
		m_situation_tribe_page = new int[ exInt[ 7 ] ];
		// Each player and each enemy has 5 buff slots, matching the five slot children looked up
		// below.
		m_situation_buf_icon_players = new Image[ exInt[ 9 ], 5 ];
		m_situation_buf_icon_enemys = new Image[ exInt[ 7 ], 5 ];
		m_situation_buf_name_players = new Text[ exInt[ 9 ], 5 ];
		m_situation_buf_name_enemys = new Text[ exInt[ 7 ], 5 ];
		m_situation_buf_turn_players = new Text[ exInt[ 9 ], 5 ];
		m_situation_buf_turn_enemys = new Text[ exInt[ 7 ], 5 ];
		m_situation_tribe_icons = new Image[ exInt[ 7 ] ];
		m_situation_tribe_texts = new Text[ exInt[ 7 ] ];
		int i, j;
		int _num = cs_entry.Length;
		for( i = 0; i < _num; ++i )
		{
			// Entries are placed by their m_id, not by child order. Kind 0 marks player panels,
			// and a panel whose id is beyond the current count is hidden. The status canvas is
			// searched only for player panels, so other kinds are ignored there.
			int n_id = cs_entry[ i ].m_id;
			switch( cs_entry[ i ].m_kind )
			{
			//--------------
			// 味方
			//--------------
			case 0:
				if( n_id >= exInt[ 9 ] )
				{ cs_entry[ i ].gameObject.SetActive( false ); }
				else
				{
					m_situation_obj_status_players[ n_id ] = cs_entry[ i ].gameObject.transform;
					m_situation_status_space_players[ n_id ] = m_situation_obj_status_players[ n_id ].Find( SITUATION_STATUS_SPACE_PATH ).gameObject;
					m_situation_attack_text_players[ n_id ] = m_situation_obj_status_players[ n_id ].Find( SITUATION_ATTACK_TEXT_PATH ).gameObject.GetComponent<Text>();
					m_situation_guard_text_players[ n_id ] = m_situation_obj_status_players[ n_id ].Find( SITUATION_GUARD_TEXT_PATH ).gameObject.GetComponent<Text>();
				}
				break;

			}
		}

		cs_entry = null;
		cs_entry = m_situationBuffCanvas.gameObject.GetComponentsInChildren<EntryController>();
		_num = cs_entry.Length;
		for( i = 0; i < _num; ++i )
		{
			int n_id = cs_entry[ i ].m_id;
			switch( cs_entry[ i ].m_kind )
			{
			//--------------
			// 味方
			//--------------
			case 0:
				if( n_id >= exInt[ 9 ] )
				{ cs_entry[ i ].gameObject.SetActive( false ); }
				else
				{
					m_situation_obj_buff_players[ n_id ] = cs_entry[ i ].gameObject.transform;
					for( j = 0; j < 5; ++j )
					{
						GameObject obj = null;
						// Slot objects are named SITUATION_BUFF_PATH followed by 1 to 5, and each
						// has icon, turn and name children.
						obj = m_situation_obj_buff_players[ n_id ].Find( SITUATION_BUFF_PATH + (j+1) ).gameObject;
						m_situation_buf_icon_players[ n_id, j ] = obj.transform.Find( "icon" ).gameObject.GetComponent<Image>();
						m_situation_buf_turn_players[ n_id, j ] = obj.transform.Find( SITUATION_BUFF_TURN_PATH ).gameObject.GetComponent<Text>();
						m_situation_buf_name_players[ n_id, j ] = obj.transform.Find( "name" ).gameObject.GetComponent<Text>();
					}
				}
				break;
			//--------------
			// 敵
			//--------------
			default:
				// Any kind other than 0 is treated as an enemy panel, which also carries the tribe
				// icon and tribe name.
				if( n_id >= exInt[ 7 ] )
				{ cs_entry[ i ].gameObject.SetActive( false ); }
				else
				{
					m_situation_obj_buff_enemys[ n_id ] = cs_entry[ i ].gameObject.transform;
					for( j = 0; j < 5; ++j )
					{
						GameObject obj = null;
						obj = m_situation_obj_buff_enemys[ n_id ].Find( SITUATION_BUFF_PATH + (j+1) ).gameObject;
						m_situation_buf_icon_enemys[ n_id, j ] = obj.transform.Find( "icon" ).gameObject.GetComponent<Image>();
						m_situation_buf_turn_enemys[ n_id, j ] = obj.transform.Find( SITUATION_BUFF_TURN_PATH ).gameObject.GetComponent<Text>();
						m_situation_buf_name_enemys[ n_id, j ] = obj.transform.Find( "name" ).gameObject.GetComponent<Text>();
					}
					m_situation_tribe_icons[ n_id ] = m_situation_obj_buff_enemys[ n_id ].Find( SITUATION_TRIBE_ICON_PATH ).gameObject.GetComponent<Image>();
					m_situation_tribe_texts[ n_id ] = m_situation_obj_buff_enemys[ n_id ].Find( SITUATION_TRIBE_NAME_PATH ).gameObject.GetComponent<Text>();
				}
				break;
			}
		}

		this.Situation_SetCanvasActive( false );
	}
	//------------------------------------------------------------
	//【ターン】戦力表示：データ更新処理
	private void Situation_ViewDataSetting()
	{
		//--------------
		int i;
		//--------------
		// 基本ステータス更新
		for( i = 0; i < exInt[ 9 ]; ++i )
		{
			// 座標合わせ
			m_situation_obj_status_players[ i ].position = PlayerUIs[ i ].gameObject.transform.position;
			// Status and buff panels are both moved onto the player's UI position, so they line up
			// with it.
			m_situation_obj_buff_players[ i ].position = PlayerUIs[ i ].gameObject.transform.position;

			// 基礎攻撃力
			CacheManager cs_cache = CacheManager.Instance;
			int n_val = PlayerDatas[ i ].Status_GetAttackValue( this );
			m_situation_attack_text_players[ i ].text = n_val.ToString();
			int n_base = PlayerDatas[ i ].Status_GetDefaultAttack();
			// Font color compares the current value with the default: equal is white, higher is
			// red, lower is blue. For example, attack 120 against a default of 100 shows red.
			if( n_val == n_base ){ m_situation_attack_text_players[ i ].font = cs_cache.GetStatusFontWhite(); }
			else if( n_val > n_base ){ m_situation_attack_text_players[ i ].font = cs_cache.GetStatusFontRed(); }
			else { m_situation_attack_text_players[ i ].font = cs_cache.GetStatusFontBlue(); }

			// 基礎防御力
			n_val = PlayerDatas[ i ].Status_GetGuardValue( this );
			m_situation_guard_text_players[ i ].text = n_val.ToString();
			n_base = PlayerDatas[ i ].Status_GetDefaultGuard();
			if( n_val == n_base ){ m_situation_guard_text_players[ i ].font = cs_cache.GetStatusFontWhite(); }
			else if( n_val > n_base ){ m_situation_guard_text_players[ i ].font = cs_cache.GetStatusFontRed(); }
			else { m_situation_guard_text_players[ i ].font = cs_cache.GetStatusFontBlue(); }
			
			m_situation_status_space_players[ i ].SetActive( false );
		}

		//--------------
		// 位置合わせ
		for( i = 0; i < exInt[ 7 ]; ++i )
		{
			// Enemy buff panels follow each enemy UI position in the same way.
			m_situation_obj_buff_enemys[ i ].position = EnemyUIs[ i ].gameObject.transform.position;
		}

		// 種族表示更新処理
		this.Situation_TribeViewDatasetting( true );

		// バフ更新処理
		this.Situation_BuffViewDataSetting( true );
	}
		//------------------------------------------------------------
		//【ターン】戦力表示：種族データ更新
		private void Situation_TribeViewDatasetting( bool _initialize )
		{
			CacheManager cs_cache = CacheManager.Instance;
			int _count = exInt[ 7 ];
			int n_count;
			for( int i = 0; i < _count; ++i )
			{
				// An enemy with no tribe, or one that is not alive, gets a hidden icon and empty
				// text; any other enemy shows one tribe at a time.
				n_count = EnemyDatas[ i ].Status_GetTribeCount();
				if( n_count == 0 || (EnemyDatas[ i ].CheckAlive() == false) )
				{
					m_situation_tribe_icons[ i ].SetAlpha( 0.0f );
					m_situation_tribe_texts[ i ].text = string.Empty;
				}
				else
				{
					// With _initialize the first tribe is shown. Otherwise each call moves forward
					// one page and wraps, so with 3 tribes page 2 goes back to 0.
					if( _initialize == true ){ m_situation_tribe_page[ i ] = 0; }
					else
					{
						m_situation_tribe_page[ i ]++;
						if( m_situation_tribe_page[ i ] >= n_count ){ m_situation_tribe_page[ i ] = 0; }
					}

					eTribeKind eTribe = EnemyDatas[ i ].Status_GetTribe( m_situation_tribe_page[ i ] );
					m_situation_tribe_icons[ i ].SetAlpha( 1.0f );
					m_situation_tribe_icons[ i ].sprite = cs_cache.GetTribeIcon( eTribe );
					m_situation_tribe_texts[ i ].text = eTribe.GetName();
				}
			}
		}
}
