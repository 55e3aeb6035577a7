/*
 * Unity GUILayout helpers and the debug screens built on them for DebugManager. The Use* helpers
 * wrap buttons, sliders, areas, scroll views and layout groups, scale reference sizes by ShowRateW
 * and ShowRateH, and share one ButtonBaseStyle whose backgrounds are swapped only when the
 * requested color changes. Buttons and sliders number themselves through m_hard_count, so a hard
 * cursor can mark the one matching m_hard_cursor and hand it pending push, left-right or scroll
 * input; horizontal scopes jump that counter to a new block per row. The flag, buff, party and
 * audio screens are drawn anew on each call, change page through TurnState or small proc fields,
 * and use closure-captured back flags to stop drawing once a click has changed state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class DebugManager : MonoBehaviour {

	/// <summary>
	/// Draws one styled button and runs _method immediately when GUILayout reports a click, so
	/// captured locals such as back flags are already set when the call returns. The font is
	/// rescaled on every call; backgrounds come from column 0 (normal) and column 1 (pressed and
	/// hover) of the color's row in m_util_texs; each call uses up one hard-cursor number.
	/// </summary>
	void UseButton( string _text, int _fontSize, GUILayoutOption[] _options, Action _method, Util.eColorList _color = Util.eColorList.Gray, TextAnchor _anchor = TextAnchor.MiddleCenter, bool _show_cancel = false )
	{
		GetButtonFontSize( _fontSize );

		// m_button_use_tex_color caches the color currently loaded into the shared style, so the
		// three background assignments run only when consecutive buttons differ in color.
		if( _color != m_button_use_tex_color ) {
			m_button_use_tex_color = _color;
			var ind = (int)m_button_use_tex_color;
			ButtonBaseStyle.normal.background = m_util_texs[ ind,0 ];
			ButtonBaseStyle.active.background = m_util_texs[ ind,1 ];
			ButtonBaseStyle.hover.background = m_util_texs[ ind,1 ];
		}

		if( ButtonBaseStyle.alignment != _anchor ) {
			ButtonBaseStyle.alignment = _anchor;
		}

		// A cancel button is drawn blank with no backgrounds; the cache is set to White, so the
		// next call asking for any other color reloads the textures.
		if( _show_cancel ) {
			m_button_use_tex_color = Util.eColorList.White;
			_text = string.Empty;
			ButtonBaseStyle.normal.background = null;
			ButtonBaseStyle.active.background = null;
			ButtonBaseStyle.hover.background = null;
		}


		#region ハードカーソルの設定
		// When GUIState is not 1, every button records its number in m_hard_count_list, and the
		// one whose number equals m_hard_cursor gets a 10-wide cursor marker drawn just before it.
		if( GUIState != 1 ) {

			m_hard_count_list.Add( m_hard_count );

			if( m_hard_cursor == m_hard_count ) {
				// A pending hard push is not executed here: the button's action is stored in
				// m_hard_action and the flag is cleared, so the press is taken once and run
				// outside this method.
				if( m_hard_push_flag ) {
					m_hard_action = null;
					m_hard_action = _method;
					m_hard_push_flag = false;
				}

				//カーソル用
				_ = GUILayout.Button( string.Empty, CursorStyle, GetOptionsRect( 10f, BTN_MIN_H ) );
			}
		}
		#endregion

		bool method_call_flag = GUILayout.Button( _text, ButtonBaseStyle, _options );


		// _method may be null, giving a button that only shows text or a color.
		if( method_call_flag && _method != null ) {
			_method();
		}


		// Advanced whether or not the cursor branch ran, so numbering follows draw order even when
		// GUIState is 1.
		m_hard_count++;
	}

	/// <summary>
	/// Returns column 0 of the color's row for the normal texture and column 1 when _dark is set,
	/// the same columns UseButton uses for normal and pressed states.
	/// </summary>
	Texture2D GetTextureAtColor( Util.eColorList _color, bool _dark = false )
	{
		if( _dark == false ) {
			//無効色でない場合
			return m_util_texs[ (int)_color, 0 ];
		} else {
			//無効色の場合
			return m_util_texs[ (int)_color, 1 ];
		}
	}

	/// <summary>
	/// Styled like UseButton, but RepeatButton reports true on every pass while held, so _method_on
	/// fires repeatedly during a hold and _method_off fires on every pass it is not held, not only
	/// on release. It neither records nor advances m_hard_count, so the hard cursor never lands on
	/// it.
	/// </summary>
	void UseRepeatButton( string _text, int _fontSize, GUILayoutOption[] _options, Action _method_on, Action _method_off, Util.eColorList _color = Util.eColorList.Gray, TextAnchor _anchor = TextAnchor.MiddleCenter, bool _show_cancel = false )
	{
		GetButtonFontSize( _fontSize );

		if( _color != m_button_use_tex_color ) {
			m_button_use_tex_color = _color;
			var ind = (int)m_button_use_tex_color;
			ButtonBaseStyle.normal.background = m_util_texs[ ind,0 ];
			ButtonBaseStyle.active.background = m_util_texs[ ind,1 ];
			ButtonBaseStyle.hover.background = m_util_texs[ ind,1 ];
		}

		if( ButtonBaseStyle.alignment != _anchor ) {
			ButtonBaseStyle.alignment = _anchor;
		}

		if( _show_cancel ) {
			m_button_use_tex_color = Util.eColorList.White;
			_text = string.Empty;
			ButtonBaseStyle.normal.background = null;
			ButtonBaseStyle.active.background = null;
			ButtonBaseStyle.hover.background = null;

		}

		bool method_call_flag = GUILayout.RepeatButton( _text, ButtonBaseStyle, _options );

		if( method_call_flag ) {
			if( _method_on != null ) {
				_method_on();
			}
		} else {
			if( _method_off != null ) {
				_method_off();
			}
		}
	}


	/// <summary>
	/// Draws a labelled horizontal slider and returns its value, which callers write back. With the
	/// hard cursor on it, pending left/right input moves the value by a tenth of the range: with
	/// _min 0, _max 1, _val 0.95 and m_hard_lr_flag 1 the step gives 1.05, clamped to 1.
	/// </summary>
	float UseSlider(string _text, int _fontSize, float _val, float _min, float _max, float _w, float _h, Action<float> _method)
	{
		float result_val = _val;

		#region ハードカーソルの設定
		if( GUIState != 1 ) {

			m_hard_count_list.Add( m_hard_count );

			if( m_hard_cursor == m_hard_count ) {

				//スライダーの処理
				if( m_hard_lr_flag != 0 ) {
					float now_val = _val + m_hard_lr_flag * ((_max - _min) / 10f );
					now_val = Mathf.Clamp( now_val, _min, _max );
					// _val is overwritten with the stepped value, so the change check below
					// compares against it and does not call _method for a cursor step; that step
					// is left in m_hard_slider and m_hard_slider_val instead.
					_val = now_val;
					result_val = now_val;

					m_hard_slider = null;
					m_hard_slider = _method;
					m_hard_slider_val = now_val;

					// Cleared so that one input moves the slider only once.
					m_hard_lr_flag = 0;
				}

				//カーソル用
				_ = GUILayout.Button( string.Empty, CursorStyle, GetOptionsRect( 10f, BTN_MIN_H ) );
			}
		}
		#endregion

		// Label and slider each take half of _h inside a vertical group of _w by _h.
		UseVerticalScope( GetOptionsRect( _w, _h ), () =>
			{
				GetSliderFontSize( _fontSize );
				GUILayout.Label( _text, SliderFontStyle, GetOptionsRect( _w, ( _h / 2f ) ) );
				// The thumb is a tenth of the slider width and a third of its full height, both
				// scaled.
				GetSliderThumbSize( _w, _h );
				result_val = GUILayout.HorizontalSlider( _val, _min, _max, SliderBaseStyle, SliderThumbStyle, GetOptionsRect( _w, ( _h / 2f ) ) );
			} );

		//メソッドの呼び出し
		if( result_val != _val ) {
			if( _method != null ) {
				_method( result_val );
			}
		}

		m_hard_count++;

		return result_val;
	}


	/// <summary>
	/// Position and size are given in reference units and multiplied by ShowRateW and ShowRateH; x
	/// 1700 with ShowRateW 0.5 places the area at 850. _useSkin decides whether AreaBaseStyle
	/// frames it. EndArea runs even when _method returns early, keeping Begin and End paired.
	/// </summary>
	void UseArea(float _x, float _y, float _w, float _h, bool _useSkin, Action _method)
	{
		// サイズの調整。
		if(_useSkin) {
			GUILayout.BeginArea(new Rect(_x *ShowRateW, _y *ShowRateH, _w *ShowRateW, _h *ShowRateH),AreaBaseStyle);
		} else {
		GUILayout.BeginArea(new Rect(_x *ShowRateW, _y *ShowRateH, _w *ShowRateW, _h *ShowRateH));
		}

		if( _method != null ) {
			_method();
		}

		GUILayout.EndArea();
	}


	/// <summary>
	/// Takes a copy of the skin's box style, so later edits to AreaBaseStyle leave GUI.skin.box
	/// untouched.
	/// </summary>
	void AreaSkinSetBox()
	{
		AreaBaseStyle = new GUIStyle( GUI.skin.box );
	}
	void AreaSkinSetNone()
	{
		AreaBaseStyle = new GUIStyle();
	}


	/// <summary>
	/// An empty label used as a spacer; its height is half of _h, so UseSpace(BTN_MAIN_W, 1)
	/// reserves a full button width but only half a unit of height.
	/// </summary>
	void UseSpace(float _w, float _h)
	{
		GUILayout.Label( string.Empty, GetOptionsRect( _w, ( _h / 2f ) ) );
	}


	/// <summary>
	/// Scrollbars get a fixed thickness of 100 reference units, scaled. exPos holds one offset per
	/// _posIndex; every screen here passes 0, so they share one offset that carries over between
	/// screens.
	/// </summary>
	void UseScrollView(int _posIndex, GUILayoutOption[] _options, Action _method)
	{
		ScrollHorizontalStyle.fixedHeight = 100f * ShowRateH;
		ScrollVerticalStyle.fixedWidth = 100f * ShowRateW;

		#region ハードカーソルの設定
		// A pending hard scroll moves the offset down by 20 per unit of m_hard_sc_flag, then
		// clears it; BeginScrollView returns the possibly updated offset, which is stored back for
		// the next pass.
		if( m_hard_sc_flag != 0 ) {
			exPos[ _posIndex ].y += m_hard_sc_flag * 20;
			m_hard_sc_flag = 0;
		}
		#endregion

		exPos[ _posIndex ] = GUILayout.BeginScrollView( exPos[ _posIndex ], ScrollHorizontalStyle, ScrollVerticalStyle, _options );

		if( _method != null ) {
			_method();
		}

		
		GUILayout.EndScrollView();
	}


	void UseHorizontalScope( GUILayoutOption[] _options, Action _method )
	{
		GUILayout.BeginHorizontal();

		if( _method != null ) {
			_method();
		}

		#region ハードカーソルの設定
		// After the row's controls the counter jumps to one past the next multiple of
		// FLAG_DRAW_MAX_COUNT, so each row's numbers start in a fresh block. If
		// FLAG_DRAW_MAX_COUNT were 50, a count of 57 gives next_row 2 and a new count of 101.
		if( GUIState != 1 ) {
			int next_row = (m_hard_count / FLAG_DRAW_MAX_COUNT ) + 1;
			m_hard_count = next_row * FLAG_DRAW_MAX_COUNT + 1;
		}
		#endregion

		GUILayout.EndHorizontal();
	}

	void UseVerticalScope( GUILayoutOption[] _options, Action _method )
	{
		GUILayout.BeginVertical();

		if( _method != null ) {
			_method();
		}

		GUILayout.EndVertical();
	}


	/// <summary>
	/// These builders turn reference sizes into screen sizes, widths by ShowRateW and heights by
	/// ShowRateH, creating a new array on each call.
	/// </summary>
	GUILayoutOption[] GetOptionsWidth( float _width )
	{
		return new GUILayoutOption[]{
			GUILayout.Width( _width * ShowRateW )
		};
	}
	GUILayoutOption[] GetOptionsHeight( float _height )
	{
		return new GUILayoutOption[]{
			GUILayout.Height( _height * ShowRateH )
		};
	}

	GUILayoutOption[] GetOptionsRect( float _width, float _height )
	{
		return new GUILayoutOption[]{
			GUILayout.Width( _width * ShowRateW ),
			GUILayout.Height( _height * ShowRateH )
		};
	}


	/// <summary>
	/// Font size follows the width ratio and is truncated: 32 at ShowRateW 0.75 gives 24, at 0.6
	/// gives 19.
	/// </summary>
	void GetButtonFontSize(int _size)
	{
		ButtonBaseStyle.fontSize = (int)(_size * ShowRateW);
	}

	void GetSliderFontSize(int _size)
	{
		SliderFontStyle.fontSize = (int)(_size * ShowRateW);
	}

	void GetSliderThumbSize(float _width, float _height)
	{
		SliderThumbStyle.fixedWidth = _width / 10f * ShowRateW;
		SliderThumbStyle.fixedHeight = _height / 3f * ShowRateH;
	}


	/// <summary>
	/// Draws Back at the standard top-right spot and returns true only on the pass in which it was
	/// clicked; _btn_func, if given, runs first.
	/// </summary>
	bool UtilBackBtn(Action _btn_func)
	{
		bool back_flag = false;

		UseArea( 1700f, 0f, BTN_MIN_W, BTN_MIN_H, false, () =>
			{
				UseHorizontalScope( null, () =>
					{
						UseButton( "戻る", 32, GetOptionsRect(BTN_MIN_W, BTN_MIN_H), () =>
							{
								back_flag = true;
								if( _btn_func != null ) {
									_btn_func();
								}
							} );
					} );
			} );

		return back_flag;
	}


	/// <summary>
	/// The flag screen needs no preparation, so this always succeeds.
	/// </summary>
	bool DebugFlag_Init()
	{
		return true;
	}


	void DebugFlag_GUI()
	{
		UseArea( 10f, 10f, FRAME_MAIN_W, 1060f, true, () =>
			{
				bool back_flag = false;
				UseArea( 1700f, 0f, BTN_MIN_W, BTN_MIN_H, false, () =>
					{
						UseButton( "戻る", 32, GetOptionsRect( BTN_MIN_W, BTN_MIN_H ), () =>
							{
								TurnState = 2;
								back_flag = true;
							} );
					} );

				// Back has set TurnState 2, so nothing more of the screen being left is drawn.
				if( back_flag ) {
					return;
				}

				UseArea( 10f, 10f, SCROLL_W, SCROLL_H, true, () =>
					{
						UseHorizontalScope( null, () =>
							{
								UseButton( "前のページ", 32, GetOptionsRect( 660.95996f, 130f * 0.7f ), () =>
									{
										// Page buttons also set back_flag so the grid below is not
										// drawn this pass with the page just changed.
										back_flag = true;
										// Pages wrap through 0 to 9: going back from 0 gives 9,
										// forward from 9 gives 0.
										m_flag_page_count--;
										if(m_flag_page_count < 0 ) {
											m_flag_page_count = 9;
										}
									} );
								UseButton( "次のページ", 32, GetOptionsRect( 660.95996f, 130f * 0.7f ), () =>
										{
											back_flag = true;
											m_flag_page_count++;
											if(m_flag_page_count > 9 ) {
												m_flag_page_count = 0;
											}
										});
							});
						
						if( back_flag ) {
							return;
						}

						UseScrollView( 0, GetOptionsRect( SCROLL_W, SCROLL_H ), () =>
							{
								EventManager evt = SingletonMonoBehaviour<EventManager>.Instance;
								// Flags at 16 * 60 = 960 and above are not shown; the grid ends at
								// the first index past that limit.
								int end_index = 16 * 60;
								// No increment here: i is captured by the row lambda and advanced
								// there, ten buttons per row, until FLAG_DRAW_MAX_COUNT buttons
								// are drawn.
								for( int i = 0 ; i < FLAG_DRAW_MAX_COUNT ; ) {

									if( back_flag ) {
										return;
									}

									UseHorizontalScope( null, () =>
										{
											for( int j = 0 ; j < 10 && i < FLAG_DRAW_MAX_COUNT ; j++ ) {

												// A button's flag number is its position plus page
												// times FLAG_DRAW_MAX_COUNT.
												int index = i + (m_flag_page_count * FLAG_DRAW_MAX_COUNT);

												// Hitting the limit breaks without advancing i;
												// back_flag then makes the outer loop return, and
												// that is what ends it.
												if( index >= end_index ) {
													back_flag = true;
													break;
												}

												int temp = index;
												UseButton( index.ToString(), 32, GetOptionsRect( 146.87999f, 130f * 0.7f ), () =>
													{
														// Toggles the flag: set flags go off and clear ones
														// on, shown red when set and white when clear.
														if(evt.CheckFlag(temp)) {
															evt.ms_EV_EF_OFF( temp );
														} else {
															evt.ms_EV_EF_ON( temp );
														}
													}, evt.CheckFlag(index) ? Util.eColorList.Red: Util.eColorList.White );
												i++;
											}
										} );
								}
							} );
					} );
			} );
	}


	/// <summary>
	/// Returns false when no BattleScene is found, true otherwise.
	/// </summary>
	bool DebugBuff_Init()
	{
		BattleScene scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<BattleScene>();
		if( scene == null ) {
			return false;
		}

		return true;
	}

	void DebugBuff_GUI()
	{
		UseArea( 10f, 10f, FRAME_MAIN_W, 1060f, true, () =>
			{
				bool back_flag = false;
				UseArea( 1700f, 0f, BTN_MIN_W, BTN_MIN_H, false, () =>
					{
						UseButton( "戻る", 32, GetOptionsRect( BTN_MIN_W, BTN_MIN_H ), () =>
							{
								TurnState = 2;
								back_flag = true;
							} );
					} );

				if( back_flag ) {
					return;
				}

				UseArea( 10f, 10f, SCROLL_W, SCROLL_H, true, () =>
					{
						UseScrollView( 0, GetOptionsRect( SCROLL_W, SCROLL_H ), () =>
							{
								// One button per eBuffKind value, five per row; as in the flag
								// grid, i advances inside the row lambda.
								for( int i = 0 , length = Util.GetEnumLength<BattleScene.eBuffKind>() ; i < length ; ) {

									UseHorizontalScope( null, () =>
										{
											for( int j = 0 ; j < 5 && i < length ; j++ ) {
												var buff = (BattleScene.eBuffKind)i;

												string text;
												// The last enum value is labelled as the
												// status-clearing entry instead of by its own name.
												if( i == length - 1 ) {
													text = "状態異常を解除";
												} else {
													text = buff.GetName();
												}

												UseButton( text, 32, GetOptionsRect(293.75998f, 130f * 0.9f), () =>
													{
														// Moves to TurnState 11 only if a BattleScene still
														// exists, keeping the chosen kind in m_buff_kind.
														if( DebugBuffSet_Init() == true ) {
															TurnState = 11;
															m_buff_kind = buff;
														}

													},
													buff.Debug_GetGUIButtonColor()
												);
												i++;
											}
										} );
								}
							} );
					} );
			} );
	}



	bool DebugBuffSet_Init()
	{
		BattleScene scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<BattleScene>();
		if( scene == null ) {
			return false;
		}

		return true;
	}

	void DebugBuffSet_GUI()
	{
		UseArea( 10f, 10f, FRAME_MAIN_W, 1060f, true, () =>
			{
				bool back_flag = false;
				UseArea( 1700f, 0f, BTN_MIN_W, BTN_MIN_H, false, () =>
					{
						UseButton( "戻る", 32, GetOptionsRect( BTN_MIN_W, BTN_MIN_H ), () =>
							{
								// Back goes to the buff list, TurnState 10.
								TurnState = 10;
								back_flag = true;
							} );
					} );

				if( back_flag ) {
					return;
				}

				UseArea( 10f, 10f, SCROLL_W, SCROLL_H, true, () =>
					{
						UseScrollView( 0, GetOptionsRect( SCROLL_W, SCROLL_H ), () =>
							{

								// Checked again on every pass; with no BattleScene the list is
								// left empty.
								BattleScene scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<BattleScene>();
								if( scene == null ) {
									return;
								}

								
								int battle_scene_player_count = scene.GetPlayerCount();
								for( int i = 0 ; i < battle_scene_player_count ; ) {
									UseHorizontalScope( null, () =>
										{
											// Two player buttons per row, labelled from 1 while
											// temp keeps the 0-based index for the click.
											for( int j = 0 ; j < 2 && i < battle_scene_player_count ; j++ ) {
												int temp = i;
												UseButton( (i + 1) + " : " + scene.GetPlayerData(i).GetName(), 32, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
													{
														// m_buff_kind None releases every buff on the
														// target; any other kind is applied through
														// Buff_SetActive with the fixed arguments 3 and 100.
														if( m_buff_kind == BattleScene.eBuffKind.None ) {
															scene.GetPlayerData(temp).Buff_AllRelease();
														} else {
															scene.GetPlayerData(temp).Buff_SetActive(scene, m_buff_kind, 3, 100);
														}
													}, Util.eColorList.Red);
												i++;
											}
									} );
								}


								// Applies the same choice to every player; the enemies below get
								// the same pair of controls in blue.
								UseButton( "プレイヤー全員", 32, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
									{
										for( int i = 0 ; i < battle_scene_player_count ; i++ ) {
											if( m_buff_kind == BattleScene.eBuffKind.None ) {
												scene.GetPlayerData(i).Buff_AllRelease();
											} else {
												scene.GetPlayerData(i).Buff_SetActive(scene, m_buff_kind, 3, 100);
											}
										}
									}, Util.eColorList.Red);
								

								int battle_scene_enemy_count = scene.GetEnemyCount();
								for( int i = 0 ; i < battle_scene_enemy_count ; ) {
									UseHorizontalScope( null, () =>
										{
											for( int j = 0 ; j < 2 && i < battle_scene_enemy_count ; j++ ) {
												int temp = i;
												UseButton( (i + 1) + " : " + scene.GetEnemyData(i).GetName(), 32, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
													{
														if( m_buff_kind == BattleScene.eBuffKind.None ) {
															scene.GetEnemyData(temp).Buff_AllRelease();
														} else {
															scene.GetEnemyData(temp).Buff_SetActive(scene, m_buff_kind, 3, 100);
														}
													}, Util.eColorList.Blue );
												i++;
											}
										} );
								}

								UseButton( "敵全員", 32, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
									{
										for( int i = 0 ; i < battle_scene_enemy_count ; i++ ) {
											if( m_buff_kind == BattleScene.eBuffKind.None ) {
												scene.GetEnemyData(i).Buff_AllRelease();
											} else {
												scene.GetEnemyData(i).Buff_SetActive(scene, m_buff_kind, 3, 100);
											}
										}
									}, Util.eColorList.Blue );
							} );
					} );
			} );
	}


	bool DebugParty_Init()
	{
		// Each visit to the party screen opens at its top menu.
		m_party_proc = 0;
		return true;
	}




	void DebugParty_GUI()
	{
		UseArea( 10f, 10f, FRAME_MAIN_W, 1060f, true, () =>
			{
				bool back_flag = false;
				UseArea( 1700f, 0f, BTN_MIN_W, BTN_MIN_H, false, () =>
					{
						UseButton( "戻る", 32, GetOptionsRect( BTN_MIN_W, BTN_MIN_H ), () =>
							{
								back_flag = true;
								// m_party_proc: 0 top menu, 1 slot list for adding or releasing, 2
								// slot list for locking, 3 character list. Back steps one level
								// up: 3 to 1, 1 or 2 to 0, and from 0 leaves through TurnState 2.
								switch( m_party_proc ) {
									case 0:
										TurnState = 2;
										break;
									case 1:
									case 2:
									
										m_party_proc = 0;
										break;
									case 3:
										m_party_proc = 1;
										break;
								}
							} );
					} );

				if( back_flag ) {
					return;
				}

				UseArea( 10f, 10f, SCROLL_W, SCROLL_H, true, () =>
					{
						switch( m_party_proc ) {
							case 0:
								DebugParty_Top();
								break;
							case 1:
							case 2:
								DebugParty_Select();
								break;
							case 3:
								DebugParty_CharacterSelect();
								break;
						}
					} );
			} );
	}

	void DebugParty_Top()
	{
		UseScrollView( 0, GetOptionsRect( SCROLL_W, SCROLL_H ), () =>
			{
				UseHorizontalScope( null, () =>
					{
						UseButton( "追加・解放", 32, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
							{
								m_party_proc = 1;
							} );
						UseButton( "固定", 32, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
							{
								m_party_proc = 2;
							} );
					} );		
			} );
	}


	/// <summary>
	/// Lists the four party slots from column 0 of m_party_sh, where -1 marks an empty slot; states
	/// 1 and 2 share this list with different colors and clicks.
	/// </summary>
	void DebugParty_Select()
	{
		UseScrollView( 0, GetOptionsRect( SCROLL_W, SCROLL_H ), () =>
			{
				SaveDataManager save = SingletonMonoBehaviour<SaveDataManager>.Instance;
				LoadDataManager data = SingletonMonoBehaviour<LoadDataManager>.Instance;

				bool back_flag = false;

				for( int i = 0 ; i < 4 ; i++ ) {

					if( back_flag ) {
						return;
					}

					int chara_id = save.m_party_sh[i,0];
					int temp = i;

					UseHorizontalScope( null, () =>
						{
							string text;
							TextAnchor anchor;
							if( chara_id == -1 ) {
								text = "設定なし";
								anchor = TextAnchor.MiddleCenter;
							} else {
								text = chara_id + " : " + data.m_chara_s[chara_id,0];
								anchor = TextAnchor.MiddleLeft;
							}


							Util.eColorList color = Util.eColorList.Gray;
							// In state 1 red marks selectable slots (empty or unlocked) and gray
							// locked ones; in state 2 red is locked, blue unlocked and gray empty.
							switch( m_party_proc ) {
								case 1:
									if( chara_id == -1 || save.Chara_CheckPartyLock(chara_id) == false ) {
										color = Util.eColorList.Red;
									} else {
										color = Util.eColorList.Gray;
									}
									break;
								case 2:

									if( chara_id == -1 ) {
										color = Util.eColorList.Gray;
									} else {
										if( save.Chara_CheckPartyLock(chara_id) ) {
											color = Util.eColorList.Red;
										} else {
											color = Util.eColorList.Blue;
										}
									}

									break;
							}
							UseButton( text, 32, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
								{
									bool unlock = true;
									// Any click halts drawing of the remaining slots for this
									// pass, even one that changes nothing.
									back_flag = true;
									switch( m_party_proc ) {
										case 1:

											// Locked filled slots cannot be reassigned; others
											// open the character list with the slot kept in
											// m_party_select_index.
											if( chara_id == -1 || save.Chara_CheckPartyLock(chara_id) == false ) {
												m_party_proc = 3;
												m_party_select_index = temp;
											}

											break;
										case 2:

											// XOR with true inverts the current lock, so each
											// click toggles it.
											save.Chara_SetPartyLock(chara_id, (save.Chara_CheckPartyLock(chara_id) ^ unlock));

											break;
									}
									
								},
								color,
								anchor
							);
						});
					
				}
				
			} );
	}

	/// <summary>
	/// Shows characters 0 to 9, two per row, for the slot held in m_party_select_index.
	/// </summary>
	void DebugParty_CharacterSelect()
	{
		UseScrollView( 0, GetOptionsRect( SCROLL_W, SCROLL_H ), () =>
			{

				SaveDataManager save = SingletonMonoBehaviour<SaveDataManager>.Instance;
				LoadDataManager data = SingletonMonoBehaviour<LoadDataManager>.Instance;

				int chara_count = save.Party_GetCount();

				bool back_flag = false;
				bool party_slot_flag = (save.m_party_sh[m_party_select_index,0] != -1);
				// Starting at -1 adds the remove entry; it appears only when the slot is filled
				// and the party has more than one member, so the last member cannot be removed
				// here.
				int start_i = ( party_slot_flag && chara_count > 1 ) ? -1 : 0;
				for( int i = start_i ; i < 10 ; ) {


					if( back_flag ) {
						return;
					}

					UseHorizontalScope( null, () =>
						{
							for( int j = 0 ; j < 2 && i < 10 ; j++ ) {
								if( back_flag ) {
									return;
								}

								string text;
								TextAnchor anchor;
								Util.eColorList color = Util.eColorList.Gray;

								// -1 is the remove entry, drawn blue; characters are red when
								// Chara_CheckActive is true and gray otherwise.
								if( i == -1 ) {

									text = "パーティーから外す";
									anchor = TextAnchor.MiddleCenter;
									color = Util.eColorList.Blue;
								} else {
									text = "　" + i + " : " + data.m_chara_s[i,0];
									anchor = TextAnchor.MiddleLeft;
									if( save.Chara_CheckActive(i) ) {
										color = Util.eColorList.Red;
									} else {
										color = Util.eColorList.Gray;
									}
								}

								int temp = i;
								UseButton( text, 32, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
									{
										back_flag = true;

										// Inactive characters ignore the click beyond halting
										// drawing; the state stays at 3.
										if( temp != -1 && save.Chara_CheckActive(temp) == false ) {
											return;
										}

										// Any accepted choice returns to the slot list.
										m_party_proc = 1;

										if( temp == -1 ) {
											save.Party_Release( m_party_select_index, false, -1 );
										} else {
											// If the check returns something other than -1, that
											// value and the selected slot go to
											// Party_ChangeNumber; otherwise Party_Entry puts the
											// character in the slot.
											int ent = save.Party_CheckEntryChara( temp, -1, -1 );

											if( ent != -1 ) {
												save.Party_ChangeNumber( m_party_select_index, ent );
											} else {
												save.Party_Entry( m_party_select_index, temp );
											}
										}

										//パーティーの変更時にマップに居れば
										MapScene scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<MapScene>();
										if( scene != null ) {
											SingletonMonoBehaviour<CharacterManager>.Instance.Player_AllAnimationSetting();
										}

									},
									color,
									anchor
								);



								i++;
							}
						} );
				}
			} );
	}


	bool DebugAudio_Init()
	{
		// Each visit to the audio screen opens at its top menu.
		m_audio_proc = 0;
		return true;
	}



	void DebugAudio_GUI()
	{
		UseArea( 10f, 10f, FRAME_MAIN_W, 1060f, true, () =>
			{
				bool back_flag = false;
				UseArea( 1700f, 0f, BTN_MIN_W, BTN_MIN_H, false, () =>
					{
						UseButton( "戻る", 32, GetOptionsRect( BTN_MIN_W, BTN_MIN_H ), () =>
							{
								// m_audio_proc: 0 top menu, 1 BGM list, 2 SE list; Back from a
								// list returns to 0, and from 0 leaves through TurnState 2.
								switch( m_audio_proc ) {
									case 0:
										TurnState = 2;
										break;
									case 1:
									case 2:

										m_audio_proc = 0;
										break;
								}
								back_flag = true;
							} );
					} );

				if( back_flag ) {
					return;
				}

				UseArea( 10f, 10f, SCROLL_W, SCROLL_H, true, () =>
					{
						switch( m_audio_proc ) {
							case 0:
								DebugAudio_Top();
								break;
							case 1:
								DebugAudio_BgmPlay();
								break;
							case 2:
								DebugAudio_SePlay();
								break;
						}
					} );
			} );
	}

	void DebugAudio_Top()
	{
		UseScrollView( 0, GetOptionsRect( SCROLL_W, SCROLL_H ), () =>
			{

				AudioManager audio = SingletonMonoBehaviour<AudioManager>.Instance;

				// Mute states are read once per pass and captured by the buttons below, so a
				// toggle shows on the next pass.
				bool bgm_mute = audio.BGM_CheckMute();
				bool se_mute = audio.SE_CheckMute();

				#region ミュートボタン
				UseHorizontalScope( null, () =>
					{

						UseButton( bgm_mute ? "BGM ミュート ON" : "BGM ミュート OFF", BTN_MAIN_FONT, GetOptionsRect( BTN_MAIN_W, BTN_MAIN_H ), () =>
							{
								bool unmute = true;
								// XOR with true inverts the captured state, turning mute off when
								// on and on when off.
								audio.BGM_SetMute( bgm_mute ^ unmute );
							}, bgm_mute ? Util.eColorList.Red : Util.eColorList.White);
						UseButton( se_mute ? "SE ミュート ON" : "SE ミュート OFF", BTN_MAIN_FONT, GetOptionsRect( BTN_MAIN_W, BTN_MAIN_H ), () =>
							{
								bool unmute = true;
								audio.SE_SetMute( se_mute ^ unmute );
							}, se_mute ? Util.eColorList.Red : Util.eColorList.White );
					} );
				#endregion

				#region 再生ボタン
				UseHorizontalScope( null, () =>
					{

						// When BGM is muted, a spacer of the same width keeps the SE control in
						// the second column; when SE is muted its control is simply left out.
						if( bgm_mute ) {
							UseSpace( BTN_MAIN_W, 1f );
						} else {
							UseButton( "BGM再生", BTN_MAIN_FONT, GetOptionsRect( BTN_MAIN_W, BTN_MAIN_H ), () =>
								{
									m_audio_proc = 1;
								} );
						}
						if( se_mute == false ) {
							UseButton( "SE再生", BTN_MAIN_FONT, GetOptionsRect( BTN_MAIN_W, BTN_MAIN_H ), () =>
								{
									m_audio_proc = 2;
								} );
						}
					} );
				#endregion

				#region ボリューム
				UseHorizontalScope( null, () =>
					{

						if( bgm_mute ) {
							UseSpace( BTN_MAIN_W, 1 );
						} else {
							var vol = audio.BGM_GetVolume();
							// UseSlider's return value is written to the volume on every pass,
							// hard-cursor steps included, so the callback has nothing to do.
							audio.BGM_SetVolume( UseSlider( "BGM音量："+vol, 32, vol, 0f, 1f, BTN_MAIN_W, BTN_MAIN_H, ( _a ) =>
								{
								} ) );
						}
						if( se_mute == false ) {
							var vol = audio.SE_GetVolume();
							audio.SE_SetVolume( UseSlider( "SE音量："+vol, 32, vol, 0f, 1f, BTN_MAIN_W, BTN_MAIN_H, (_a) =>
								{
								} ) );
						}
					} );
				#endregion
			} );
	}

	void DebugAudio_BgmPlay()
	{
		UseScrollView( 0, GetOptionsRect( SCROLL_W, SCROLL_H ), () =>
			{
				// The name list is rebuilt on every pass from each eBgmName value, skipping values
				// that give no file name; names are shown three per row.
				var file_names = new List<string>();
				foreach( var e in Enum.GetValues( typeof( AudioName.eBgmName ) ) ) {
					string file_name = AudioName.GetBgmFileName( (int)e );
					if( string.IsNullOrEmpty( file_name ) == true ) {
						continue;
					}
					file_names.Add( file_name );
				}

				int count = file_names.Count;
				bool back = false;
				for( int i = 0 ; i < count ; ) {
					if( back ) {
						return;
					}

					UseHorizontalScope( null, () =>
						{
							for( int j = 0 ; j < 3 && i < count ; j++ ) {
								if( back ) {
									return;
								}

								int temp = i;
								UseButton( file_names[ i ], 32, GetOptionsRect( 477.35995f, 130f * 0.9f ), () =>
									{
										// A click plays that file and stops drawing the rest of
										// the list for this pass.
										back = true;
										SingletonMonoBehaviour<AudioManager>.Instance.BGM_Play( file_names[ temp ] );
									} );
								i++;
							}
						} );
				}
			} );
	}
}
