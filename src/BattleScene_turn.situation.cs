/*
 * Drives the battle turn loop and the overlays around it: the situation panel, talk lines and each
 * actor's action. TurnCalcInitialize fills ActionOrders with players first and enemies after them
 * and sets up automatic actions. TurnCalcOrder then picks the next actor, stores its slot in
 * exInt[6] and requests a turn change. TurnCalc_Proc_Prev, TurnCalc_Proc_Main and
 * TurnCalc_Proc_After read exInt[6] to queue passives, resolve the action into m_calc_temp and
 * start the view sequence. The situation panel fades in while a button is held, cycles buff pages
 * and HP displays every 1.5 seconds, and fades out when the button is released.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public partial class BattleScene
{
	/*
	================================================================
	戦況管理
	================================================================
	*/
	private void Situation_BuffViewDataSetting(bool _initialize)
	{
		// Refills the five buff slots for every player, then for every enemy. _initialize restarts
		// each character at page 0; otherwise each call moves to the next page, and any page that
		// Buff_CheckPageLimit rejects wraps to 0. For example, a character on page 2 whose page 3
		// is past the limit returns to page 0.
		int i;

		//----------------
		//プレイヤー
		{
			for ( i = 0; i < exInt[9]; i++ )
			{
				if ( _initialize )
				{
					m_situation_buf_page_players[i] = 0;
				}
				else
				{
					m_situation_buf_page_players[i]++;
				}
				if ( PlayerUIs[i].Buff_CheckPageLimit( m_situation_buf_page_players[i], 5 ) )
				{
					m_situation_buf_page_players[i] = 0;
				}

				//非表示
				{
					// All five slots are blanked first, so a page with fewer than five buffs
					// leaves its unused slots empty.
					int j;
					for ( j = 0; j < 5; j++)
					{
						m_situation_buf_icon_players[i,j].SetAlpha(0);
						m_situation_buf_turn_players[i,j].text = string.Empty;
						m_situation_buf_name_players[i,j].text = string.Empty;
					}
				}

				//データ取得
				{
					int dispRemain;
					int countMax;
					int j, kind, remain;
					eBuffKind buf_kind;

					// dispRemain and countMax are set once per character and passed by reference
					// to all five calls, so any value the callee writes carries into the next call
					// for that character.
					dispRemain	= 0;
					countMax	= 0;
					j			= 0;
					for ( j = 0; j < 5; j++ )
					{
						// kind and remain are reset before each call, so a call that writes
						// nothing leaves -1 in them and the slot stays hidden.
						kind			= -1;
						remain			= -1;
						PlayerUIs[i].Buff_GetViewData( m_situation_buf_page_players[i],	//ページ数
													   5,								//最大数
							ref					   dispRemain,
							ref					   countMax,
							ref					   kind,
							ref					   remain								);
						
						//データが存在していなければ、非表示
						if ( ( kind == -1 ) || ( remain == -1 ) )
						{
							continue;
						}

						buf_kind = (eBuffKind)kind;
						m_situation_buf_icon_players[i,j].SetAlpha(1);
						// The buff kind picks both the icon, through GetIconSpriteIndex into
						// SelfData.m_buffSprites, and the label text.
						m_situation_buf_icon_players[i,j].sprite = SelfData.m_buffSprites[buf_kind.GetIconSpriteIndex()];
						m_situation_buf_turn_players[i,j].text = remain.ToString();
						m_situation_buf_name_players[i,j].text = buf_kind.GetName();
					}
				}
			}
		}

		//----------------
		//敵
		{
			// Mirrors the player block above, using exInt[7], EnemyUIs and the enemy page and slot
			// arrays.
			for ( i = 0; i < exInt[7]; i++ )
			{
				if ( _initialize )
				{
					m_situation_buf_page_enemys[i] = 0;
				}
				else
				{
					m_situation_buf_page_enemys[i]++;
				}
				if ( EnemyUIs[i].Buff_CheckPageLimit( m_situation_buf_page_enemys[i], 5 ) )
				{
					m_situation_buf_page_enemys[i] = 0;
				}

				//非表示
				{
					int j;
					for ( j = 0; j < 5; j++)
					{
						m_situation_buf_icon_enemys[i,j].SetAlpha(0);
						m_situation_buf_turn_enemys[i,j].text = string.Empty;
						m_situation_buf_name_enemys[i,j].text = string.Empty;
					}
				}

				//データ取得
				{
					int dispRemain;
					int countMax;
					int j, kind, remain;
					eBuffKind buf_kind;

					dispRemain	= 0;
					countMax	= 0;
					j			= 0;
					for ( j = 0; j < 5; j++ )
					{
						kind			= -1;
						remain			= -1;
						EnemyUIs[i].Buff_GetViewData( m_situation_buf_page_enemys[i],	//ページ数
													  5,								//最大数
							ref					   dispRemain,
							ref					   countMax,
							ref					   kind,
							ref					   remain								);
						
						//データが存在していなければ、非表示
						if ( ( kind == -1 ) || ( remain == -1 ) )
						{
							continue;
						}

						buf_kind = (eBuffKind)kind;
						m_situation_buf_icon_enemys[i,j].SetAlpha(1);
						m_situation_buf_icon_enemys[i,j].sprite = SelfData.m_buffSprites[buf_kind.GetIconSpriteIndex()];
						m_situation_buf_turn_enemys[i,j].text = remain.ToString();
						m_situation_buf_name_enemys[i,j].text = buf_kind.GetName();
					}
				} 
			}
		}
	}

	private void Situation_ResetBtn()
	{
		//強制的にフォーカスを無くし、一から始める為のリセット
		m_option_ui_situation.gameObject.SetActive(false);
		m_option_ui_situation.gameObject.SetActive(true);
	}

	/// <summary>
	/// Runs once per update while the panel may show. The square button is forwarded to the panel
	/// as press and release. The panel is shown only while the unique button event equals 4030; any
	/// other result requests the hide. Returns whether the panel is showing.
	/// </summary>
	private bool Situation_ButtonProc(bool _back_hide_on)
	{
		//ボタン処理
		if ( GamePadController.PRESS_SQUARE() )	UIManager.RequestBtnDown( m_option_ui_situation.gameObject );
		if ( GamePadController.UP_SQUARE() )	UIManager.RequestBtnUp( m_option_ui_situation.gameObject );

		if ( UIManager.Instance.GetButtonEvent( eButtonActionType.Unique, true ) == 4030 )
		{
			Situation_RequestShow(_back_hide_on);
			return true;
		}
		else
		{
			Situation_RequestHide();
			return false;
		}
	}

	private void Situation_RequestShow(bool _back_hide_on)
	{
		// m_situation_now_show makes repeat calls on later frames return at once, so the show
		// coroutine is started only once per display.
		if ( m_situation_now_show ) return;
		m_situation_now_show = true;

		Situation_HideCoroutineStop();

		m_situationBackHide.SetActive( _back_hide_on );

		// The normal buff widgets are hidden while the panel is up; Situation_RequestHide turns
		// them back on.
		for ( int i = 0; i < exInt[9]; ++i ){ PlayerUIs[i].Buff_SetActive( false ); }	//一時的に、非表示に
		for ( int i = 0; i < exInt[7]; ++i ){ EnemyUIs[i].Buff_SetActive ( false ); }	//一時的に、非表示に
		Situation_ViewDataSetting();

		m_situation_show_coroutine = StartCoroutine( Situation_ShowPorc() );
	}

	/// <summary>
	/// Never leaves its loop by itself; Situation_RequestHide stops it before the fade-out starts.
	/// proc 0 fades both canvases in over SITUATION_FADE_IN_TIME, and proc 1 switches pages on two
	/// separate 1.5 second timers.
	/// </summary>
	private IEnumerator Situation_ShowPorc()
	{
		bool			situation_ready		= true;
		int				proc				= 0;
		float			end_time			= Time.time + SITUATION_FADE_IN_TIME;
		float			status_change_interval = 0f;
		float			buff_change_interval = 0f;
		bool			status_now_hp		= true;

		Situation_SetCanvasActive(true);
		while ( true )
		{
			// 切り替え待機
			if ( 0 == proc )
			{
				//戦況表示までの待ち時間
				float time = Mathf.Clamp01( ( end_time - Time.time ) / SITUATION_FADE_IN_TIME );
				// time runs from 1 down to 0, so alpha rises from 0 to 1. With a fade time of 0.5
				// s, at 0.25 s in time is 0.5 and alpha is 0.5.
				m_situationStatusCanvas.alpha	= ( 1 - time );
				m_situationBuffCanvas.alpha	= ( 1 - time );
				// Both timers and the HP toggle restart when the fade-in completes, so the first
				// switch comes a full 1.5 s after the panel is fully visible.
				if ( time <= 0f ){ proc = 1;status_change_interval=0; buff_change_interval = 0; status_now_hp=true; }
			}
			else if ( 1 == proc )
			{
				//切り替えカウント開始
				status_change_interval += Time.deltaTime;
				if(status_change_interval >= 1.5f)
				{
					// Subtracting 1.5 rather than zeroing keeps the overshoot, so a long frame
					// does not push later switches back.
					status_change_interval-=1.5f;	
					for ( int i = 0; i < exInt[9]; ++i )
					{
						// situation_ready is always true, so the HP widget gets the inverse of
						// status_now_hp and the spacer gets status_now_hp. On the first switch the
						// HP is hidden and the spacer shown; on the next switch this reverses.
						PlayerUIs[i].Hp_SetActive(status_now_hp ^ situation_ready);
						m_situation_status_space_players[i].SetActive(status_now_hp);
					}
					status_now_hp^=situation_ready;
				}

				buff_change_interval += Time.deltaTime;
				if(buff_change_interval >= 1.5f)
				{
					buff_change_interval -= 1.5f;
					
					//ページ数調整
					Situation_BuffViewDataSetting(false);
					Situation_TribeViewDatasetting(false);
				}
			}

			yield return null;
		}
	}

	/// <summary>
	/// Puts the HP widgets, spacers and normal buff widgets back at once, then swaps the show
	/// coroutine for the fade-out.
	/// </summary>
	private void Situation_RequestHide()
	{
		if ( !m_situation_now_show ) return;
		m_situation_now_show = false;

		//ステータス戻す
		for ( int i = 0; i < exInt[9]; ++i )
		{
			PlayerUIs[i].Hp_SetActive(true);
			m_situation_status_space_players[i].SetActive(false);
		}

		for ( int i = 0; i < exInt[9]; ++i ){ PlayerUIs[i].Buff_SetActive( true ); }
		for ( int i = 0; i < exInt[7]; ++i ){ EnemyUIs[i].Buff_SetActive ( true ); }

		Situation_ShowCoroutineStop();

		m_situation_hide_coroutine = StartCoroutine( Situation_HidePorc() );
	}

	/// <summary>
	/// Lasts at most SITUATION_FADE_OUT_TIME, then disables both canvases and clears its coroutine
	/// handle.
	/// </summary>
	private IEnumerator Situation_HidePorc()
	{
		float end_time = Time.time + SITUATION_FADE_OUT_TIME; // 完了までたかだか (END_TIME)秒
		Situation_SetCanvasActive(true);
		while ( true )
		{
			// 切り替え待機
			float rate = Mathf.Clamp01( ( end_time - Time.time ) / SITUATION_FADE_OUT_TIME );
			// Alpha is only ever lowered, never raised. If the fade-in was cut off at 0.3, the
			// panel stays at 0.3 until the falling rate drops below it, so it never brightens
			// while fading out.
			if ( m_situationStatusCanvas.alpha > rate ){ m_situationStatusCanvas.alpha	= rate; }
			if ( m_situationBuffCanvas.alpha > rate ){ m_situationBuffCanvas.alpha	= rate; }
			if ( rate <= 0.0f ){ break; }
			yield return null;
		}
		Situation_SetCanvasActive(false);
		m_situation_hide_coroutine = null;

		yield break;
	}

	/// <summary>
	/// Toggles the Canvas components, not the GameObjects, so the CanvasGroup alpha values survive
	/// while the panel is hidden.
	/// </summary>
	private void Situation_SetCanvasActive(bool _active)
	{
		m_situationStatusCanvas.gameObject.GetComponent<Canvas>().enabled = _active;
		m_situationBuffCanvas.gameObject.GetComponent<Canvas>().enabled = _active;

	}

	/*
	================================================================
	台詞・会話
	================================================================
	*/
	private void Talk_Initialize()
	{
		// Empties both queues together; m_talk_image_list and m_talk_text_list are always appended
		// and removed as a pair, so their counts stay equal.
		m_talk_canvas.SetActive( false );
		m_text_typer = null;
		m_talk_image_list.Clear();
		m_talk_text_list.Clear();
	}
	private Text Talk_GetTitle()
	{
		// Looks the object up by tag on every call; the tagged object must exist while talking, or
		// the lookup returns null and GetComponent throws.
		return GameObject.FindGameObjectWithTag( "Battle/Talk/Title" ).GetComponent<Text>();
	}
	private Text Talk_GetText()
	{
		return GameObject.FindGameObjectWithTag( "Battle/Talk/Text" ).GetComponent<Text>();
	}

	/// <summary>
	/// Needs at least one queued entry, which Talk_CheckEntry confirms; on an empty queue the index
	/// [0] throws. Pops one entry, shows it, and hands control to TURN_EVENT_TALK_MAIN.
	/// </summary>
	private void Turn_Talk_Initialize()
	{
		//会話開始
		m_talk_canvas.SetActive( true );
		// The typer component is added once and reused. Its PrintCompleted callback,
		// Talk_AnalyzeFinish, is what moves the turn on after the line finishes.
		if ( m_text_typer == null )
		{
			GameObject talk_typer = GameObject.FindGameObjectWithTag( "Battle/Talk/TextTyper" );
			m_text_typer = talk_typer.AddComponent<RedBlueGames.Tools.TextTyper.TextTyper>();
			m_text_typer.Initialize( Talk_GetText(), 3, false, 0.0f );
			m_text_typer.PrintCompleted = Talk_AnalyzeFinish;
			m_text_typer.TapWaitImageSetActive = null;	//ドラマ会話で出る連続タップマーク無し
		}
		string text = m_talk_text_list[0];
		// Splits at the first underscore, the separator Talk_Entry inserts. A title that itself
		// contains "_" would be cut at its own underscore, with the rest pushed into the body. For
		// "Hero_Go_now" the title is "Hero" and the typed text is "Go_now".
		int idx = text.IndexOf( "_" );
		Talk_GetTitle().text	= text.Substring( 0, idx );;
		m_text_typer.TypeText( text.Substring( idx + 1 ) );

		m_talk_image_list.RemoveAt(0);
		m_talk_text_list.RemoveAt(0);

		m_turn_state = TURN_EVENT_TALK_MAIN;
	}

	private void Turn_Talk_Main()
	{
		//文字送り中でなければ、抜ける
		if( !m_text_typer.IsTyping )
		{
			return;
		}

		//スキップ
		if ( MultiTouchManager.Instance.CheckTouch( eTouch.Click ) || GamePadController.PUSH_CIRCLE_ONE() )
		{
			// A click or circle press only releases the typer's wait; the line ends through
			// PrintCompleted, not here.
			m_text_typer.ReleaseWaiting();
		}
	}

	public void Talk_AnalyzeFinish( bool _clear )
	{
		//非表示にする
		if( _clear )
		{
			m_talk_canvas.SetActive( false );
		}

		// Runs as the typer's completion callback and returns the turn to its previous state,
		// whether or not the canvas was hidden.
		RequestTurnChangePrev();
	}

	//会話用テキストエントリー
	public void Talk_Entry( int _id, string _title, string _text )
	{
		m_talk_image_list.Add( _id );
		// The title and text are joined with "_" so that Turn_Talk_Initialize can split them back
		// apart.
		m_talk_text_list.Add( _title + "_" + _text );
	}

	private bool Talk_CheckEntry()
	{
		return ( m_talk_image_list.Count > 0 );
	}

	//会話開始をリクエスト
	private void Talk_GotoTurn()
	{
		// Only sets the state; the talk starts when the turn loop next runs TURN_EVENT_TALK_INIT.
		m_turn_state = TURN_EVENT_TALK_INIT;
	}

	/*
	================================================================
	ターン制御
	================================================================
	*/
	/*
		行動順算出等の初期化関係
	*/
	private void TurnCalcInitialize()
	{
		//画面演出行動
		for ( int i = 0 ; i < exInt[7] ; ++i )
		{
			//ガード以外で初期化しないとダメ 

			//★アクション初期化
			EnemyDatas[i].Action_Set( new sBattleActionData( 3, -1, false, false, false, false, -1, -1, BattleScene.eSkillCalcType.None, false ) );
		}


		//行動順再算出
		{
			int i;
			int count;
			
			//----------------
			//初期化
			{
				int length;
				// Clears every slot, including any past exInt[9] + exInt[7], so unused slots never
				// carry over old data.
				length = ActionOrders.Length;
				for( i = 0; i < length; ++i )
				{
					ActionOrders[i].Initialize();
				}
			}

			//----------------
			//プレイヤー
			for ( i = 0; i < exInt[9]; ++i )
			{
				PlayerDatas[i].TurnInitialize();


				//ターンエンド用情報登録
				ActionOrders[i].m_index		= i;
				ActionOrders[i].m_player	= true;

				//死亡
				if( !PlayerDatas[i].CheckAlive() )
				{
					// Dead actors are marked as already acted, so TurnCalcOrder skips them this
					// cycle.
					ActionOrders[i].m_actionEnd		= true;
				}
				else
				{
					//自動行動かどうかをチェック
					if( PlayerDatas[i].GetAction() == 3 )
					{
						//行動種類算出
						int kind;
						int skill_id;
						Auto_CalcAction( i, false, false );
						kind = Auto_GetAction();
						// Kind 2 sets a guard. Kind 0 sets a skill only when m_skill_i[skill_id,
						// 9] is non-zero; otherwise the stored action is left as it was.
						if( kind == 2 )
						{
							PlayerDatas[i].Action_Set( new sBattleActionData( 2, -1, false, false, false, false, -1, -1, BattleScene.eSkillCalcType.None, false ) );
						}

						if( kind == 0 )
						{
							skill_id = Auto_GetSkillID();

							if( LoadDataManager.Instance.m_skill_i[skill_id, 9] != 0 )
							{
								ActionOrders[i].m_actionKind	= kind;
								BattleScene.eSkillCalcType calcType;
								calcType = LoadDataManager.Instance.Skill_GetCalcType( skill_id );
								// For players the fifth argument is the inverse of
								// Skill_CheckTargetEnemy, while the enemy path passes it
								// unflipped. TurnCalc_Proc_Prev makes the same split by side.
								PlayerDatas[i].Action_Set( new sBattleActionData( 0, skill_id, Auto_GetNormalAttack(), false, 
																				LoadDataManager.Instance.Skill_CheckTargetEnemy( skill_id ) ^ true, 
																				LoadDataManager.Instance.m_skill_b[skill_id, 0],
																				Auto_GetTarget(),
																				LoadDataManager.Instance.m_skill_i[skill_id, 3],
																				calcType, 
																				calcType.CheckSelectDeadCharacter())); 
							}
						}
					}

					//ターンエンド用情報登録
					ActionOrders[i].m_actionKind = PlayerDatas[i].GetAction();
				}
			}
			
			//----------------
			//敵
			count = exInt[9] + exInt[7];
			// Enemies follow the players. With 3 players and 2 enemies, slots 3 and 4 hold enemies
			// 0 and 1, since enemy_index = i - exInt[9].
			for ( i = exInt[9]; i < count; ++i )
			{
				int player_length = exInt[9];
				int enemy_index =  i - player_length; 
				EnemyDatas[enemy_index].TurnInitialize();


				//ターンエンド用情報登録
				ActionOrders[i].m_index		= enemy_index;
				ActionOrders[i].m_player	= false;

				//死亡
				if( !EnemyDatas[enemy_index].CheckAlive() )
				{
					ActionOrders[i].m_actionEnd		= true;
				}
				else
				{
					Enemy_AutoActionSetting( enemy_index, i );
				}
			}
		}
	}

	//エネミー自動行動設定
	private void Enemy_AutoActionSetting( int _enemy_index, int _index, bool _re_setting = false )
	{
		//再行動する場合は、一度行動初期化
		if( _re_setting )
		{
			//ガード以外で初期化しないとダメ 
			EnemyDatas[_enemy_index].Action_Set( new sBattleActionData( 3, -1, false, false, false, false, -1, -1, BattleScene.eSkillCalcType.None, false ) );
		}

		//行動種類算出
		int kind;
		int skill_id;
		Auto_CalcAction( _index, false, false );
		kind = Auto_GetAction();
		if( kind == 2 )
		{
			EnemyDatas[_enemy_index].Action_Set( new sBattleActionData( 2, -1, false, false, false, false, -1, -1, BattleScene.eSkillCalcType.None, false ) );
		}

		if( kind == 0 )
		{
			skill_id = Auto_GetSkillID();

			if( LoadDataManager.Instance.m_skill_i[skill_id, 9] != 0 )
			{
				ActionOrders[_index].m_actionKind	= kind;
				BattleScene.eSkillCalcType calcType;
				calcType = LoadDataManager.Instance.Skill_GetCalcType( skill_id );
				EnemyDatas[_enemy_index].Action_Set( new sBattleActionData( 0, skill_id, Auto_GetNormalAttack(),
																			false,
																			LoadDataManager.Instance.Skill_CheckTargetEnemy( skill_id ), 
																			LoadDataManager.Instance.m_skill_b[skill_id, 0],
																			Auto_GetTarget(),
																			LoadDataManager.Instance.m_skill_i[skill_id, 3],
																			calcType,
																			calcType.CheckSelectDeadCharacter() ) );

				// Runs only when a skill was actually set.
				Auto_ActionFixReset( _index );	//既に行動算出しているので、適応
			}
		}
		
		//ターンエンド用情報登録
		ActionOrders[_index].m_actionKind = EnemyDatas[_enemy_index].GetAction();
	}

	/*
	行動順算出
	*/
	private void TurnCalcOrder()
	{
		// Called once per pick. It finds the living, not-yet-acted slot with the highest
		// CheckActionOrder value. Because the comparison is strict, a tie keeps the lower slot, so
		// players win ties over enemies. For example, player 0 at 120, player 1 at 90 and enemy 0
		// at 120 gives slot 0.
		OrderUI_AlineOrder();
		int i;
		int count;
		int idx = -1;
		// Starting far below any expected order value means the first eligible actor is always
		// taken.
		int prev_actionOrder = -5000000;
		int actionOrder = -5000000;

		count = ActionOrders.Length;
		for ( i = 0 ; i < count ; ++i )
		{
			if( ActionOrders[i].m_actionEnd )
			{
				continue;
			}

			bool target = false;

			//プレイヤー
			if ( ActionOrders[i].m_player )
			{
				// Uses i as the player index, which matches m_index for player slots.
				if( !PlayerDatas[i].CheckAlive() ){ActionOrders[i].m_actionEnd = true; continue;}
				actionOrder = PlayerDatas[i].CheckActionOrder( this );
				target = true;
			}
			//敵
			else
			{
				int enemy_index =  i - exInt[9];
				if( !EnemyDatas[enemy_index].CheckAlive() ){ActionOrders[i].m_actionEnd = true; continue;}
				actionOrder = EnemyDatas[enemy_index].CheckActionOrder( this );
				target = true;
			}
			if( !target )
			{
				continue;
			}

			if ( prev_actionOrder < actionOrder )
			{	
				idx				= i;
				prev_actionOrder= actionOrder;
			}
		}
		// Checked before acting on idx, so a wiped side ends the battle instead of starting
		// another action.
		if( TurnCalc_DeadCheck() )
		{
			return;
		}


		// idx stays -1 once every slot has acted or died, which closes the cycle.
		if ( idx < 0 )
		{
			//行動サイクル

			//----------------
			// 最後に生きていたプレイヤーを取得
			int last_living_player_idx = -1;
			// Finds the highest-indexed living player, so that player's SP gauge entry is the only
			// one created with false as its second argument.
			for(  i = 0; i < exInt[9];++i )
			{	
				if( !PlayerDatas[i].CheckAlive() ){ continue; }
				last_living_player_idx = i;
			}

			bool view_proc = false;
			for(  i = 0; i < exInt[9];++i )
			{	
				if( !PlayerDatas[i].CheckAlive() ){ continue; }


				// SP is read before and after the turn-end recovery, so the gauge animates from
				// the old value to the new one.
				int sp_before	= PlayerDatas[i].Status_GetSP();	//剰余SP回復演出最適化
				int sp_add		= PlayerDatas[i].Calc_SpRecovaryTurnEnd( this );
				int sp_after	= PlayerDatas[i].Status_GetSP();

				//SPゲージ変更
				int view_count = ViewList.Count;
				ViewList.Add( new BattleViewData( VIEW_KIND_PLAYER_UI_SP_GAUGE, ! (i == last_living_player_idx), true ) );
				ViewList[view_count].PlayerUISpGuage_Setting( i,
														 sp_before,
														 sp_after,
														 PlayerDatas[i].Status_GetSPMax(),
														 SelfData.m_sp_gaugeProcTime * GetBattleSpeedRate() );

				//回復数値表示
				TurnView_Add_Number( true, i,
									 sp_add,
									 2, -1, 0, false );
				
				view_proc = true;
			}

			if( view_proc )
			{
				TurnView_ViewProc();
			}
	
			// Turn 2 goes through the SP-recovery views and turn end, per the original note.
			RequestTurnChange(2, false);	//SP回復オーバー＆ターンエンド経由でターン変更
		}
		else
		{
			if( exBool[2] )
			{
				Cmd_SetAllEnemyBtnActive();
			}


			//行動算出再処理
			if ( !ActionOrders[idx].m_player )
			{
				//エネミー自動行動再設定
				if( EnemyDatas[ActionOrders[idx].m_index].CheckActionReProc() )
				{
					// An enemy may re-decide its action right before acting if CheckActionReProc
					// says so.
					Enemy_AutoActionSetting( ActionOrders[idx].m_index, idx, true );
				}
			}

			ActionOrders[idx].m_actionEnd	= true;
			// exInt[6] is the handoff: TurnCalc_Proc_Prev, TurnCalc_Proc_Main and
			// TurnCalc_Proc_After all read the acting slot from it.
			exInt[6]						= idx;			//一時保存

			RequestTurnChange(50, false);	//現在ターンを行動算出順に変更
			
			 // Overwrites the true set above. If CheckActionReCount returns false, the slot is
			 // picked again on a later call in the same cycle.
			 if ( ActionOrders[idx].m_player )
			 {
				ActionOrders[idx].m_actionEnd = PlayerDatas[ActionOrders[idx].m_index].CheckActionReCount();
			 }
			 else
			 {
				ActionOrders[idx].m_actionEnd = EnemyDatas[ActionOrders[idx].m_index].CheckActionReCount();
			 }
		}
	}

	/*
	演算前共通処理
	*/
	private void TurnCalc_PassiveProc( int _kind, bool _self_player, int _self_index, int _action_kind, LoadDataManager _data )
	{
		// Closures are queued with Passive_Add_Proc, not run here, and capture the arguments.
		// _kind is 0 from TurnCalc_Proc_Prev and 1 from TurnCalc_Proc_After. The queue always
		// holds Action first, then at most one of NormalAttack, Attack or Guard, then Always and
		// Flag. Auto (3) gets no middle entry.
		Passive_Add_Proc( ()=>{ return Passive_Check( ePassiveTiming.Action, 
														 _kind, 
														 _self_player, _self_index,
														 _data ); } );
		
		//_action_kind 0=攻撃・2=防御・3=自動
		if( _action_kind == 0 )
		{
			bool normal;
			normal = false;
			if( _self_player ){ normal = PlayerDatas[_self_index].Action_CheckNormalAttack(); }
			else			  { normal = EnemyDatas[_self_index].Action_CheckNormalAttack(); }

			if( normal )
			{
				//通常攻撃
				Passive_Add_Proc( ()=>{ return Passive_Check( ePassiveTiming.NormalAttack, 
																 _kind, 
																 _self_player, _self_index,
																 _data ); } );
			}
			else
			{
				int skill_id = -1;
				if( _self_player ){ skill_id = PlayerDatas[_self_index].Action_GetSkillID(); }
				else			  { skill_id = EnemyDatas[_self_index].Action_GetSkillID(); }

				// A skill adds the Attack timing only when its type in m_skill_i[skill_id, 1] is
				// Attack; non-attack skills get none.
				if( skill_id != -1 )
				{
					eSkillType type = (eSkillType)LoadDataManager.Instance.m_skill_i[skill_id, 1];
					if( type == eSkillType.Attack )
					{
						//攻撃
						Passive_Add_Proc( ()=>{ return Passive_Check( ePassiveTiming.Attack, 
																		 _kind, 
																		 _self_player, _self_index,
																		 _data ); } );
					}
				}
			}
		}
		else if( _action_kind == 2 )
		{
			//防御
			Passive_Add_Proc( ()=>{ return Passive_Check( ePassiveTiming.Guard, 
															 _kind, 
															 _self_player, _self_index,
															 _data ); } );
		}


		//常時発動
		Passive_Add_Proc( ()=>{ return Passive_Check_All( ePassiveTiming.Always, 0 ); } );

		//ステージ起因発動
		Passive_Add_Proc( ()=>{ return Passive_Check_All( ePassiveTiming.Flag, 0 ); } );
	}

	/*
	演算前処理
	*/
	private void TurnCalc_Proc_Prev()
	{
		// Reads the acting slot stored by TurnCalcOrder.
		int i = exInt[6];
		int index = ActionOrders[i].m_index;
		LoadDataManager data = LoadDataManager.Instance;

		m_calc_temp.Initialize();

		//行動アクション
		BaseData obj;
		if ( ActionOrders[i].m_player )
		{
			obj = PlayerDatas[index];
		}
		else
		{
			obj = EnemyDatas[index];
		}
		
		//行動算出再処理
		if( ActionOrders[i].m_actionKind == 3 )
		{
			//行動種類算出
			int kind;
			int skill_id;
			// Slots still on auto decide their actual action here, and the decided kind is written
			// back into ActionOrders so that TurnCalc_Proc_Main and the passives see it.
			Auto_CalcAction( i, true, true );
			kind = Auto_GetAction();
			ActionOrders[i].m_actionKind = kind;
			// The branches follow m_auto_action rather than the local kind.
			switch( m_auto_action )
			{
				case 0:
				{
					skill_id = Auto_GetSkillID();

					bool target;
					if( ActionOrders[i].m_player )
					{
						target =  data.Skill_CheckTargetEnemy( skill_id ) ^ true; 
					}
					else
					{
						target =  data.Skill_CheckTargetEnemy( skill_id ); 
					}
					BattleScene.eSkillCalcType calcType;
					calcType = data.Skill_GetCalcType( skill_id );
					obj.Action_Set( new sBattleActionData( 0,skill_id, Auto_GetNormalAttack(),
															false,
															target, 
															data.m_skill_b[skill_id, 0],
															Auto_GetTarget(),
															data.m_skill_i[skill_id, 3],
															calcType,
															calcType.CheckSelectDeadCharacter())); 
				}
				break;

				case 2:	obj.Action_Set( new sBattleActionData( 2, -1, false, false, false, false, -1, -1, BattleScene.eSkillCalcType.None, false ) ); break;
			}
		}

		//パッシブ処理
		TurnCalc_PassiveProc( 0, ActionOrders[i].m_player, 
						index, ActionOrders[i].m_actionKind, data );
		
		//行動前処理
		Passive_Proc_Start( 51 );
	}

	/*
	演算メイン処理
	*/
	private void TurnCalc_Proc_Main()
	{
		// Resolves the acting slot's action into m_calc_temp and view entries. Every path ends in
		// CalcBuff_RequestStart, but the view sequence starts only when the skill did not fizzle.
		int i = exInt[6];
		int j;
		int index = ActionOrders[i].m_index;
		bool skill_use_end = false;
		LoadDataManager data = LoadDataManager.Instance;

		m_calc_temp.Initialize();

		//行動アクション
		BaseData obj;
		if ( ActionOrders[i].m_player )
		{
			obj = PlayerDatas[index];
		}
		else
		{
			obj = EnemyDatas[index];
		}

		//戦闘不能によるスキップ
		if( !obj.CheckAlive() )
		{
			// A dead actor skips all view processing and goes straight to the buff step.
			CalcBuff_RequestStart();
			return;
		}

		//行動停止
		eBuffKind buff_kind;
		// An active stop buff replaces the whole action with a type 6 action view and the buff's
		// turn effect.
		buff_kind = obj.Buff_GetActiveStop();
		if( buff_kind != eBuffKind.None )
		{
			m_calc_temp.SetData(ActionOrders[i].m_player, index, 4);
			m_calc_temp.SetBuff( buff_kind );

			TurnView_Add_ActionView( obj.GetSelfPlayer(), obj.GetSelfIndex(),
									 6,
									 (int)(buff_kind),
									 0 );

			//発動エフェクト
			TurnView_Add_Effect( obj.GetSelfPlayer(), obj.GetSelfIndex(),
								 buff_kind.GetTurnEffectID(), false,
								 -1 );	//実行者モーションは無し
		}
		else
		{


			//----------------
			//行動種類実行
			switch( ActionOrders[i].m_actionKind )
			{
				case 0:
				{
					int skill_id;
					skill_id = obj.Action_GetSkillID();

					//プレイヤー計算前処理
					if ( ActionOrders[i].m_player )
					{
						//ノーマル(通常攻撃)を除いた攻撃スキルには、発動前にSPが必要
						int normal;
						normal = obj.Skill_GetNormalID();
						// Players pay SP for every skill except their normal attack.
						if( normal != skill_id )
						{
//恐怖状態はスキルが出ない
							if( obj.Buff_CheckActive( eBuffKind.Silence ) )
							{
								TurnView_Add_ActionView( obj.GetSelfPlayer(), obj.GetSelfIndex(),
														8,
														-1,
														0 );
								// Each break here leaves the switch, not the method, so the view
								// sequence and buff step still run after a Silence or SP failure.
								break;
							}


							int before, after;
							before	= obj.Status_GetSP();
							bool sp_use;
							sp_use	= obj.Status_UseSkillLostSp( skill_id );
							after	= obj.Status_GetSP();
							if( !sp_use )
							{
								//発動失敗時
								TurnView_Add_ActionView( obj.GetSelfPlayer(), obj.GetSelfIndex(),
														7,
														-1,
														0 );
								break;
							}
							
							//SP値が変動した場合のみ
							if( before != after )
							{
								//SPゲージ変更
								int count = ViewList.Count;
								ViewList.Add( new BattleViewData( VIEW_KIND_PLAYER_UI_SP_GAUGE, true, true ) );
								ViewList[count].PlayerUISpGuage_Setting( index, 
																		 before,
																		 after,
																		 obj.Status_GetSPMax(),
																		 SelfData.m_sp_gaugeProcTime * GetBattleSpeedRate() );
							}
						}

						//実績
						int achieve;
						achieve = obj.Skill_GetAchieveID( skill_id );
						if( achieve != -1 )
						{
							SaveDataManager.Instance.Achieve_UpdateSkill( achieve, 1 );//使用数＋１
						}
					}


					//ターゲットプレイヤーか敵か
					bool target_player;
					int target_length;
					target_player = obj.Action_CheckTargetPlayer();
					target_length = ( target_player ? exInt[9] : exInt[7] );

					//死亡指定可
					bool target_deadSelect;
					target_deadSelect = obj.Action_CheckDeadSelect();
					
					//行動アクション
					{
						float wait;
						wait = 0.5f;
						if( !obj.GetSelfPlayer() )
						{
							// Player actions get a 0.5 s wait on the action view; enemies get
							// none.
							wait = 0;
						}

						//メッセージ・サウンド
						if( obj.Action_CheckNormalAttack() )
						{
							TurnView_Add_ActionView( obj.GetSelfPlayer(), obj.GetSelfIndex(),
													0, 
													skill_id,
													wait );
						}
						else
						{
							TurnView_Add_ActionView( obj.GetSelfPlayer(), obj.GetSelfIndex(),
													2, 
													skill_id,
													wait );
						}
					}

					//キャラモーション
					int chara_motion_order;
					chara_motion_order = -1;
					if( obj.GetSelfPlayer() )
					{
						//行動モーション
						TurnView_Add_CharaAction( obj.GetSelfPlayer(), obj.GetSelfIndex(), -1 );	
					}
					else
					{
						//敵キャラIDを取得
						int enemy_id;
						enemy_id = EnemyDatas[obj.GetSelfIndex()].GetSelfID();


						//敵キャラIDをもとにモーションを取得
						int enemy_id_motion;

						//通常
						if( obj.Action_CheckNormalAttack() )
						{
							// Enemy motion comes from m_enemy_i[enemy_id, 19] for a normal attack,
							// or from Enemy_GetSkillMotion for a skill; -1 falls back to motion 3.
							// For players, chara_motion_order stays -1.
							enemy_id_motion = data.m_enemy_i[enemy_id,19];
						}
						//スキル
						else
						{
							enemy_id_motion = data.Enemy_GetSkillMotion( enemy_id, skill_id );
						}

						//設定がなければ、固定の3
						if( enemy_id_motion == -1 )
						{
							enemy_id_motion = 3;
						}

						//行動モーション
						chara_motion_order = TurnView_Add_CharaAction( obj.GetSelfPlayer(), obj.GetSelfIndex(), enemy_id_motion );	
					}

					
					//エフェクト
					int cast_entry_id;
					cast_entry_id = -1;
					bool all_miss;
					all_miss = false;
					{
						int cast_eff;
						cast_eff		= data.m_skill_i[skill_id,11];
						bool cast_view	= data.m_skill_b[skill_id,3];
					
						//全体
						if( obj.Action_CheckTargetAll() )
						{
							// Targets every character on the target side, skipping dead ones
							// unless the action may target the dead.
							for ( j = 0 ; j < target_length ; ++j )
							{
								//戦闘不能を対象にできない行動かどうか
								if( !target_deadSelect )
								{
									if( target_player ){ if( !PlayerDatas[j].CheckAlive() ){ continue; } }
									else			   { if( !EnemyDatas[j].CheckAlive () ){ continue; } } 
								}

								//発動エフェクト
								if( cast_eff != -1 )
								{
									cast_entry_id = TurnView_Add_Effect( obj.Action_CheckTargetPlayer(), j,
																 cast_eff, cast_view,
										 						 chara_motion_order );	
									// With cast_view set, the cast effect is added for the first
									// valid target only; later targets reuse its cast_entry_id.
									if( cast_view )
									{
										//ビューフラグがtrueであるならば、発動エフェクトは一回限り
										cast_eff = -1;
									}
								}


								//行動処理
								CalcSkill_Proc( obj.GetSelfPlayer(), obj.Action_CheckTargetPlayer(), obj.GetSelfIndex(), j, cast_entry_id, ref all_miss ); 
							}
						}

						//単体
						else
						{
							int target_index;
							int btn_target_index;

							target_index = obj.Action_GetTargetIndex();

							//死亡時ターゲット再選択チェック
							btn_target_index = target_index;
							if( !target_deadSelect )
							{
								// A dead target is swapped for the first living character on the
								// same side. Since any replacement is alive and the original is
								// dead, the index stays unchanged only when no one is alive, and
								// then the skill fizzles.
								if(  target_player ? !PlayerDatas[target_index].CheckAlive() : !EnemyDatas[target_index].CheckAlive() )
								{
									//全滅したかチェック
									{
										for( j = 0; j < target_length; ++j )
										{
											if( target_player )
											{
												if( PlayerDatas[j].CheckAlive() )
												{
													target_index = j;
													break;
												}
											}
											else
											{
												if( EnemyDatas[j].CheckAlive() )
												{
													target_index = j;
													break;
												}
											}
										}
									}
									
									//全滅していたら、スキル不発
									if( target_index == btn_target_index )
									{
										skill_use_end = true;
									}
								}
							}
							
							//処理行動が可能であるならば
							if( !skill_use_end )
							{
								//発動エフェクト
								cast_entry_id = TurnView_Add_Effect( obj.Action_CheckTargetPlayer(), target_index,
																 cast_eff, cast_view,
																 chara_motion_order );	
								//行動処理
								CalcSkill_Proc( obj.GetSelfPlayer(), obj.Action_CheckTargetPlayer(), obj.GetSelfIndex(), target_index, cast_entry_id, ref all_miss );
							}
						}
					}	
										
					//再スキル
					CalcSkill_CheckEff( obj.GetSelfPlayer(), obj.GetSelfIndex(), chara_motion_order, all_miss );

					//スタック消費
					CalcSkill_StackLost( obj );
				}
				break;
				
				case 2:
				{
					// Guard sets both the guard state and the passive guard flag, then records
					// m_calc_temp data with kind 2.
					obj.SetGuard();
					obj.Passive_SetGuard();

					//行動内容追加
					m_calc_temp.SetData(ActionOrders[i].m_player, index, 2);

					//行動アクション
					TurnView_Add_ActionView( ActionOrders[i].m_player, index,
											  1, -1,
											  0 );
					TurnView_Add_CharaAction( ActionOrders[i].m_player, index, -1 );
					
				}
				break;
			}
		}

		//処理シーケンス開始順序分けの為、フラグチェック
		if( !skill_use_end )
		{
			TurnCalc_ViewProc();
		}
		CalcBuff_RequestStart();
	}

	/*
	演算処理後処理
	*/
	private void TurnCalc_Proc_After()
	{
		//----------------
		//いろんな共通判定

		int i = exInt[6];
		int index = ActionOrders[i].m_index;
		LoadDataManager data = LoadDataManager.Instance;

		//行動アクション
		BaseData obj;
		if ( ActionOrders[i].m_player )
		{
			obj = PlayerDatas[index];
		}
		else
		{
			obj = EnemyDatas[index];
		}

		//パッシブ処理
		TurnCalc_PassiveProc( 1, ActionOrders[i].m_player, 
						index, ActionOrders[i].m_actionKind, data );
		//行動後処理
		Passive_Proc_Start( 6 );	
	}

	/*
	表示シーケンス開始
	*/
	private void TurnCalc_ViewProc()
	{
		//処理シーケンス開始順序分けの為、フラグチェック
		if( exBool[1] )
		{
			return;
		}

		// The order matters: the queued views run first, then m_calc_temp is prepared, then
		// revival reads m_calc_temp.m_list.
		TurnView_ViewProc();
		m_calc_temp.ViewProcPrev();	//表示リスト前処理
		TurnCalc_RevivalProc();	//自動蘇生処理
	}

	/*
	自動蘇生処理
	*/
	private void TurnCalc_RevivalProc()
	{
		int i;
		int count;
		count = m_calc_temp.m_list.Count;
		bool req;
		req = false;
		// Most calls end here; the lists below are built only when some entry has m_after_revival
		// set.
		for( i = 0; i < count; ++i )
		{
			if( m_calc_temp.m_list[i].m_after_revival )
			{
				req = true;
				break;
			}
		}
		if( !req )
		{
			return;
		}

		//自動蘇生チェック
		System.Collections.Generic.List<bool> player		= new System.Collections.Generic.List<bool>(10);
		System.Collections.Generic.List<int>  target_idx	= new System.Collections.Generic.List<int>(10);
		// The targets are copied out first, because the loop below re-initialises m_calc_temp and
		// adds new data for each target.
		for( i = 0; i < count; ++i )
		{
			if( !m_calc_temp.m_list[i].m_after_revival )
			{
				continue;
			}
			player.Add( m_calc_temp.m_list[i].m_targetPlayer );
			target_idx.Add( m_calc_temp.m_list[i].m_targetIndex );
		}

		//生き返りバフ再挿入
		count = player.Count;
		int value;
		value = 0;

		for( i = 0; i < count; ++i )
		{
			if( player[i] )
			{
				PlayerDatas[target_idx[i]].CalcRevival_Buff( this );
				value = PlayerDatas[target_idx[i]].GetReciveRecovary();
			}
			else
			{
				EnemyDatas[target_idx[i]].CalcRevival_Buff( this );
				value = EnemyDatas[target_idx[i]].GetReciveRecovary();
			}
			
			// Each revived target gets its own fresh m_calc_temp holding one AutoRevival entry
			// (kind 4), shown through its own TurnCalc_ViewProc call. That call runs this method
			// again on the rebuilt m_calc_temp.
			m_calc_temp.Initialize();
			m_calc_temp.AddData( player[i], target_idx[i], 4, 
								new sBattleCalcTempTarget( player[i],
														   target_idx[i],
														   false,
														   eBuffKind.AutoRevival.CheckUseTurnDamage(),
														   eBuffKind.AutoRevival.CheckUseTurnRecovery(),
														   false,
														   false,
														   false ));
			m_calc_temp.SetBuff( eBuffKind.AutoRevival );

			//演出リスト挿入
			TurnCalc_ViewProc();
		}
	}


	/*
	死亡チェック
	*/
	private bool TurnCalc_DeadCheck( bool _turn_change_cnacel = false )
	{
		// The players are checked first, so if both sides are wiped, turn 8 is requested, not 9.
		// With exInt[9] at 0, the player side counts as wiped. _turn_change_cnacel only suppresses
		// the request; the method still returns true.
		int i;
		bool waht = true;

		for( i = 0; i < exInt[9]; ++i )
		{
			if( PlayerDatas[i].CheckAlive() )
			{
				waht = false;
			}
		}
		//プレイヤー全滅
		if( waht )
		{
			if( !_turn_change_cnacel )
			{
				RequestTurnChange( 8, false ); //シーン変更
			}
			return true;
		}

		waht = true;
		for( i = 0; i < exInt[7]; ++i )
		{
			if( EnemyDatas[i].CheckAlive() )
			{
				waht = false;
			}
		}
		//敵全滅
		if( waht )
		{
			if( !_turn_change_cnacel )
			{
				RequestTurnChange( 9, false ); //シーン変更
			}
			return true;
		}

		return false;
	}

	/*
	スキル使用
	*/
	private void CalcSkill_Proc( bool _self_player, bool _target_player, int _self_index, int _target_index, int _eff_entry_id, ref bool _all_miss )
	{
		// Applies one skill from self to one target. The calcType checks are separate ifs, so one
		// calculation type can run damage, HP recovery, SP recovery, revival and the other entry
		// together, in that order.
		LoadDataManager data = LoadDataManager.Instance;
		//実行者/対象
		BaseData self, target;
		if( _self_player )	 { self = PlayerDatas[_self_index]; }
		else				 { self = EnemyDatas[_self_index]; }
		if( _target_player ) { target = PlayerDatas[_target_index]; }
		else				 { target = EnemyDatas[_target_index]; }


		//実行スキルID
		int skill_id = self.Action_GetSkillID();
		eSkillType skill_type = (eSkillType)data.m_skill_i[skill_id, 1];

		//計算種類
		BattleScene.eSkillCalcType calcType;
		calcType = self.Action_GetCalcType();


		//全ミス状態初期化
		_all_miss = false;
		if( calcType.CheckDamage() )
		{
			//ダメージ計算
			CalcSkill_Damage( self, target,
							  ref _all_miss,
							  false, true,
							  skill_id, calcType,
							  self.Action_GetSkillValue(),
							  data,
							  _eff_entry_id );
		}
		//回復計算
		if( calcType.CheckHpRecovary() )
		{
			CalcSkill_HpRecovary( self, target,
								  false, true,
								  skill_id, self.Action_GetSkillValue(),
								  data,
								  _eff_entry_id );
		}
		//SP回復
		if( calcType.CheckSpRecovary() )
		{
			CalcSkill_SpRecovary( self, target,
								  false,
								  calcType, self.Action_GetSkillValue(),
								  _eff_entry_id );
		}
		//蘇生計算
		if( calcType.CheckRevival() )
		{
			CalcSkill_Revival( self, target, false, self.Action_GetSkillValue() );
		}
		//その他救命で必要なもの等あれば、計算ではないがセットしておく
		if( calcType.CheckOther() )
		{
			//まぁ、表示ありきの実装っぽいので、演出だけセット
			m_calc_temp.AddData( _self_player, _self_index, 0, 
				  				 new sBattleCalcTempTarget( _target_player, _target_index, false,
														    false, false, false, false, false) );
		}
	}
}
