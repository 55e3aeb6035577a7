/*
 * Runs the party-wipe flow of a battle. Turn_PartyDead queues the defeat message. If event flag
 * 249 is set, it then queues a pinch effect, a black fade and a BGM fade and requests turn 10;
 * otherwise it resets m_gameover_proc and requests turn 13. Turn_GameOver_MainProc is a per-frame
 * state machine on m_gameover_proc: it fades in a three-option lose menu, opens a confirm window
 * for the chosen option and fades that window out on cancel. Each fade state measures progress
 * against m_gameover_proc_end_time, set by the step before it.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class BattleScene
{
	//------------------------------------------------------------------------------
	//【ターン】戦闘終了：全滅処理開始
	private void PlayerDead_Initialize()
	{
		GameOver_Initialize();
	}
	//------------------------------------------------------------------------------
	//【ターン】戦闘終了：全滅処理
	private void Turn_PartyDead()
	{
		// The in, show and out times of the defeat header are all scaled by the same rate from
		// GetBattleSpeedRate.
		float f_rate = GetBattleSpeedRate();

		//--------------
		// 予約追加
		int _n = ViewList.Count;
		ViewList.Add( new BattleViewData( 800, false, true ) );
		ViewList[ _n ].HeaderMessage_Setting( LocaleTextNames.GetLocaleText( 161 ), SelfData.MessageInTime * f_rate, SelfData.MessageShowTime * f_rate, SelfData.MessageOutTime * f_rate );
		//--------------
		if( SingletonMonoBehaviour<EventManager>.Instance.CheckFlag( 249 ) == true )
		{
			// 予約追加
			_n = ViewList.Count;
			ViewList.Add( new BattleViewData(1500, true, true) );
			ViewList[ _n ].PinchiUpdate_Setting( 2.0f, false, Vector3.zero, true, GAMEOVER_SKIP_PINCHI, false, Vector3.zero );
			// 予約追加
			_n = ViewList.Count;
			ViewList.Add( new BattleViewData(10, true, true) );
			ViewList[ _n ].FadeIn_Setting( 2.0f, Color.black );
			// BGM停止
			SingletonMonoBehaviour<AudioManager>.Instance.BGM_FadeOut( 0.5f );
			// 予約追加
			RequestTurnChange( 10 );
		}
		else
		{
			// Resetting to 0 makes the lose-menu state machine begin with GameOver_Proc_Initialize
			// the next time it runs.
			m_gameover_proc = 0;
			// 予約追加
			RequestTurnChange( 13 );
		}
	}
	//------------------------------------------------------------
	//【ターン】UI処理："負け"の処理初期化
	private void GameOver_Initialize()
	{
		m_gameover_space      = GameObject.FindGameObjectWithTag( "Battle/Option/Lose/Space");
		m_gameover_btn_grop   = GameObject.FindGameObjectWithTag( "Battle/Option/Lose/BtnSpace" ).GetComponent<CanvasGroup>();
		m_gameover_check_window = GameObject.FindGameObjectWithTag( "Battle/Option/Lose/Window" ).GetComponent<CanvasGroup>();

		// The cursor component is looked up once and reused, but Initialize runs on every call.
		if( m_gameover_hard == null )
		{ m_gameover_hard = m_gameover_space.GetComponent<HardkeyCursolEntry>(); }
		m_gameover_hard.Initialize();

		// Both panels start hidden; GameOver_Proc_Initialize shows the menu space when the state
		// machine starts.
		m_gameover_space.SetActive( false );
		m_gameover_check_window.gameObject.SetActive( false );
	}
	//------------------------------------------------------------
	//【ターン】"負け"の処理メイン
	private void Turn_GameOver_MainProc()
	{
		switch( m_gameover_proc )
		{
		case 0:
			this.GameOver_Proc_Initialize();
			break;

		case 1:
			// Progress counts down from 1 to 0 over one second while the dimming image fades in.
			// Example: 0.25 s after start, f_alph is 0.75 and the image alpha is 0.25 ×
			// OPTION_BACK_HIDE_ALPHA_RATE.
			float f_alph = Mathf.Clamp01((m_gameover_proc_end_time - Time.time) / 1.0f);
			m_option_back_hide.SetAlpha( (1.0f - f_alph) * OPTION_BACK_HIDE_ALPHA_RATE );
			if( f_alph <= 0.0f )
			{
				m_gameover_proc = 2;
				m_gameover_proc_end_time = 0.25f + Time.time;
				// Cursor group 0, the menu, starts as the buttons begin their 0.25 s fade-in; the
				// buttons stay non-interactable until state 3.
				m_gameover_hard.StartCursor( 0 );
			}
			break;

		case 2:
			float f_btn_alph = Mathf.Clamp01( (m_gameover_proc_end_time - Time.time) / 0.25f );
			m_gameover_btn_grop.alpha = 1.0f - f_btn_alph;
			if( f_btn_alph <= 0.0f )
			{
				m_gameover_proc = 3;
				m_gameover_btn_grop.interactable = true;
			}
			break;

		case 3:
			this.GameOver_Proc_RootSelect();
			break;

		case 4:
			// The check window and back button fade in while the menu buttons fade out, all over
			// GAMEOVER_CHECK_SHOW_TIME.
			float f_check_alph = Mathf.Clamp01( (m_gameover_proc_end_time - Time.time) / GAMEOVER_CHECK_SHOW_TIME );
			m_gameover_check_window.alpha = 1.0f - f_check_alph;
			m_gameover_btn_grop.alpha = f_check_alph;
			m_option_back_btn.SetAlpha( 1.0f - f_check_alph );
			if( f_check_alph <= 0.0f )
			{
				m_gameover_proc = 5;
				// The dimming image starts catching raycasts only once the window is fully shown;
				// GameOver_Proc_ConfirmCheck clears this again when the window closes.
				m_option_back_hide.raycastTarget = true;
			}
			break;

		case 5:
			this.GameOver_Proc_ConfirmCheck();
			break;

		case 6:
			// This mirrors state 4: the window fades out, the menu comes back, and at the end the
			// flow returns to menu selection in state 3.
			float f_check_alph2 = Mathf.Clamp01( (m_gameover_proc_end_time - Time.time) / GAMEOVER_CHECK_HIDE_TIME );
			m_gameover_check_window.alpha = f_check_alph2;
			m_gameover_btn_grop.alpha = 1.0f - f_check_alph2;
			m_option_back_btn.SetAlpha( f_check_alph2 );
			if( f_check_alph2 <= 0.0f )
			{
				m_gameover_proc = 3;
				m_gameover_check_window.gameObject.SetActive( false );
				m_option_back_btn.gameObject.SetActive( false );
				m_gameover_btn_grop.interactable = true;
			}
			break;

		case 7:
			this.GameOver_Proc_RevivalFade();
			break;
		}
	}
	//------------------------------------------------------------
	//【ターン】"負け"の処理：初期化
	private void GameOver_Proc_Initialize()
	{
		m_option_back_hide.gameObject.SetActive( true );
		m_option_back_hide.SetAlpha( 0.0f );
		m_option_back_hide.raycastTarget = false;
		m_option_back_btn.gameObject.SetActive( false );

		m_gameover_space.SetActive( true );
		m_gameover_btn_grop.gameObject.SetActive( true );
		m_gameover_btn_grop.alpha = 0.0f;
		m_gameover_check_window.gameObject.SetActive( false );

		m_gameover_proc = 1;
		// Times the one-second dimming fade of state 1.
		m_gameover_proc_end_time = 1.0f + Time.time;
	}
		//------------------------------------------------------------
		//【ターン】"負け"の処理：メニュー選択
		private void GameOver_Proc_RootSelect()
		{
			// 操作
			int n_cursol = m_gameover_hard.RequestProc( 0, 0 );

			UIManager cs_ui = SingletonMonoBehaviour<UIManager>.Instance;

			// A value of -1 means there was no select event this frame, so the method waits for
			// the next frame.
			int n_sel = cs_ui.GetButtonEvent( eButtonActionType.Select );  // 確定
			if( n_sel == -1 ){ return; }

			bool b_next = false;
			int n_window_text = -1;
			int n_button_text = -1;
			// Each option maps to two locale text ids: the confirm window's message and its
			// confirm button label. Any other value leaves b_next false and is ignored.
			switch( n_sel )
			{
			// 0
			case 0:
				b_next = true;
				n_window_text = 294;
				n_button_text = 295;
				break;
			// 1
			case 1:
				b_next = true;
				n_window_text = 296;
				n_button_text = 297;
				break;
			// 2
			case 2:
				b_next = true;
				n_window_text = 298;
				n_button_text = 299;
				break;
			}
			if( b_next == false ){ return; }
		
			// 決定項目が「確認」の対象だったので、チェックウィンドウを表示させる
			m_gameover_btn_select = n_sel;

			// The window opens at alpha 0 and the menu buttons stop reacting; state 4 then fades
			// the window in, and cursor group 1 takes over input.
			m_gameover_check_window.gameObject.SetActive( true );
			m_gameover_check_window.alpha = 0.0f;
			GameObject.FindGameObjectWithTag( "Battle/Option/Lose/WindowText" ).GetComponent<Text>().text = LocaleTextNames.GetLocaleText( n_window_text );
			GameObject.FindGameObjectWithTag( "Battle/Option/Lose/ConfirmButton" ).GetComponent<Text>().text = LocaleTextNames.GetLocaleText( n_button_text );
			m_option_back_btn.gameObject.SetActive( true );
			m_option_back_btn.SetAlpha( 0.0f );
			m_gameover_btn_grop.interactable = false;
			m_gameover_proc = 4;
			m_gameover_proc_end_time = GAMEOVER_CHECK_SHOW_TIME + Time.time;
			m_gameover_hard.StartCursor( 1 );
		}
		//------------------------------------------------------------
		//【ターン】"負け"の処理：確認
		private void GameOver_Proc_ConfirmCheck()
		{
			// 操作
			m_gameover_hard.RequestProc( 1, 1 );
			// Bボタン押し
			if( GamePadController.PUSH_CROSS_ONE() ){ UIManager.RequestBtnClick( m_option_back_btn.gameObject ); }

			// The B button is turned into a click on the back button just above, so it arrives
			// here as Menu_Back, like a pointer click. Back and No both close the window through
			// state 6; Yes acts on the option stored by GameOver_Proc_RootSelect.
			switch( SingletonMonoBehaviour<UIManager>.Instance.GetButtonEvent( eButtonActionType.Unique ) )
			{
			case (int)eButtonUniqueType.Menu_Back://-- Bボタン
			case (int)eButtonUniqueType.Menu_Common_No://-- いいえボタン
				m_option_back_hide.raycastTarget = false;
				m_gameover_proc = 6;
				m_gameover_proc_end_time = GAMEOVER_CHECK_HIDE_TIME + Time.time;
				break;

			case (int)eButtonUniqueType.Menu_Common_Yse:
				switch( m_gameover_btn_select )
				{
				// 0:タイトルへ戻る
				case 0:
					this.TurnGotoTitle();
					break;
				// 1:戦闘を続ける
				case 1:
					// The flag is set on the shared CacheManager before the battle restart is
					// requested.
					SingletonMonoBehaviour<CacheManager>.Instance.m_encount_enemy_id_use = true;
					this.TurnGotoBattle();
					break;
				// 2:諦めずに戦う
				case 2:
					m_gameover_proc = 7;
					// Times the 0.1 s fade run by GameOver_Proc_RevivalFade.
					m_gameover_proc_end_time = 0.1f + Time.time;
					break;
				}
				break;
			}
		}
	//------------------------------------------------------------
	//【ターン】"負け"の処理：復活フェードアウト
	private void GameOver_Proc_RevivalFade()
	{
		// Fades the confirm window, dimming image and back button out over 0.1 s; the party is
		// changed only once the rate has reached 0.
		float f_rate = Mathf.Clamp01( (m_gameover_proc_end_time - Time.time) / 0.1f );
		m_gameover_check_window.alpha = f_rate;
		m_option_back_hide.SetAlpha( f_rate * OPTION_BACK_HIDE_ALPHA_RATE );
		m_option_back_btn.SetAlpha( f_rate );
		if( f_rate > 0.0f ){ return; }

		//--------------
		// オートバトルの状況を保持
		if( exBool[ 2 ] == true ){ this.Option_Auto_Push(); }
		//--------------
		// バフを切る
		for( int i = 0; i < exInt[ 9 ]; ++i )
		{ PlayerDatas[ i ].Buff_AllRelease(); }
		//--------------
		// 位置を正常な位置に戻す
		for( int i = 0; i < exInt[ 9 ]; ++i )
		{ PlayerDatas[ i ].CalcRevival( this, 100 ); }
		//--------------
		// 見た目を明るく
		int _n;
		// Two views are queued for each member: one that undarkens its UI and one that updates its
		// HP display. The second argument of the HP entry is true for every member except the
		// last.
		float f_rate_val = GetBattleSpeedRate();
		for( int i = 0; i < exInt[ 9 ]; ++i )
		{
			_n = ViewList.Count;
			ViewList.Add( new BattleViewData(VIEW_KIND_PLAYER_UI_DARK_OFF, true, true) );
			ViewList[ _n ].PlayerUIDarkCancel_Setting( i );
			_n = ViewList.Count;
			ViewList.Add( new BattleViewData(VIEW_KIND_PLAYER_UI_HP_UPDATE, (i < (exInt[ 9 ]-1)), true) );
			ViewList[ _n ].PlayerUIHpUpdate_Setting( i, SelfData.PlayerHitPointProcTime * f_rate_val );
		}
		//--------------
		UI_Option_SetBackHideActive( false );
		//--------------
		m_option_back_btn.gameObject.SetActive( false );
		// All lose-menu objects are hidden before turn 2 is requested.
		m_gameover_space.SetActive( false );
		m_gameover_check_window.gameObject.SetActive( false );
		m_gameover_btn_grop.gameObject.SetActive( false );
		//--------------
		this.RequestTurnChange( 2 );
	}
}
