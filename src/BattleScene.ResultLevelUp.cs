/*
 * Animates the experience and level readouts of the battle result screen for two member groups,
 * main and sub, chosen by a bool on each call. TurnResult_CharacterUIAtRate takes an overall
 * progress value. It gives each member the share of gained experience that matches the progress
 * added since its last call, resolves level-ups, resizes the experience bar and starts a 0.3 s
 * level-up animation. TurnResult_CharacterLevelUpAtRate then plays those animations from the
 * per-member flags and end times. TurnResult_SetProcTime and TurnResult_GetProcTimeRate keep a
 * timer whose rate runs from 1 down to 0.
 */
using UnityEngine;
using UnityEngine.UI;
public partial class BattleScene
{
	//------------------------------------------------------------
	//【ターン】結果表示：レベルアップ
	private void TurnResult_CharacterLevelUpAtRate( bool _main )
	{
		// Only members whose level-up flag was set by TurnResult_CharacterUIAtRate are animated;
		// the flag clears itself when the animation ends.
		int _count = _main ? m_result_chara_main_id.Count : m_result_chara_sub_id.Count;
		for( int i = 0; i < _count; ++i )
		{
			float f_rate;
			if( _main == true )
			{
				if( m_result_level_up_proc_main[ i ] == false ){ continue; }
			
				// This is the elapsed share of the animation, from 0 at the start to 1 at the end.
				// The level text rises 6 units over the first half and sinks back over the second,
				// so at f_rate 0.25 or 0.75 it sits 3 units above its base.
				f_rate = Mathf.Clamp01( (m_result_level_up_end_time_main[i] - Time.time ) / m_result_level_up_time_main[ i ] );
				f_rate = 1.0f - f_rate;
				if( f_rate < 0.5f )
				{ m_result_level_main_texts[ i ].rectTransform.anchoredPosition = new Vector2(m_result_level_main_texts[ i ].rectTransform.anchoredPosition.x, m_result_level_main_text_pos_y + (6.0f * (f_rate*2.0f))); }
				else
				{ m_result_level_main_texts[ i ].rectTransform.anchoredPosition = new Vector2(m_result_level_main_texts[ i ].rectTransform.anchoredPosition.x, m_result_level_main_text_pos_y + (6.0f * (1.0f - ((f_rate-0.5f)*2.0f)) )); }
				// The arrow and the up text rise steadily, reaching 12 units at the end.
				m_result_up_arrow_main_images[ i ].rectTransform.anchoredPosition = new Vector2(m_result_up_arrow_main_images[ i ].rectTransform.anchoredPosition.x, m_result_up_arrow_main_image_pos_y + (12.0f * f_rate) );
				m_result_up_text_images[ i ].rectTransform.anchoredPosition = new Vector2(m_result_up_text_images[ i ].rectTransform.anchoredPosition.x, m_result_up_text_image_pos_y + (12.0f * f_rate) );

				// Alpha fades in over the first 20 % of the animation, holds at 1, then fades out
				// from RESULT_UP_FADE_OUT_RATE to the end; for example, f_rate 0.1 gives alpha
				// 0.5.
				float f_alpha = 1.0f;
				if( f_rate <= 0.2f ){ f_alpha = f_rate / 0.2f; }
				else if( f_rate >= RESULT_UP_FADE_OUT_RATE )
				{
					f_alpha = (f_rate - RESULT_UP_FADE_OUT_RATE) / (1.0f - RESULT_UP_FADE_OUT_RATE);
					f_alpha = 1.0f - f_alpha;
				}
				// At the end the flag is cleared and the images are hidden outright.
				if( f_rate >= 1.0f )
				{
					m_result_level_up_proc_main[ i ] = false;
					f_alpha = 0.0f;
				}
				m_result_up_arrow_main_images[ i ].SetAlpha( f_alpha );

				m_result_up_text_images[ i ].SetAlpha( f_alpha );
			}
			else
			{
				if( m_result_level_up_proc_sub[ i ] == false ){ continue; }

				// Sub members get the same animation as the main group, except that they have no
				// up-text image.
				f_rate = Mathf.Clamp01( (m_result_level_up_end_time_sub[i] - Time.time) / m_result_level_up_time_sub[ i ] );
				f_rate = 1.0f - f_rate;
				if( f_rate < 0.5f )
				{ m_result_level_sub_texts[ i ].rectTransform.anchoredPosition = new Vector2(m_result_level_sub_texts[ i ].rectTransform.anchoredPosition.x, m_result_level_sub_text_pos_y + (6.0f * (f_rate*2.0f))); }
				else
				{ m_result_level_sub_texts[ i ].rectTransform.anchoredPosition = new Vector2(m_result_level_sub_texts[ i ].rectTransform.anchoredPosition.x, m_result_level_sub_text_pos_y + (6.0f * (1.0f - ((f_rate-0.5f)*2.0f)) )); }
				m_result_up_arrow_sub_images[ i ].rectTransform.anchoredPosition = new Vector2(m_result_up_arrow_sub_images[ i ].rectTransform.anchoredPosition.x, m_result_up_arrow_sub_image_pos_y + (12.0f * f_rate) );

				float f_alpha = 1.0f;
				if( f_rate <= 0.2f ){ f_alpha = f_rate / 0.2f; }
				else if( f_rate >= RESULT_UP_FADE_OUT_RATE )
				{
					f_alpha = (f_rate - RESULT_UP_FADE_OUT_RATE) / (1.0f - RESULT_UP_FADE_OUT_RATE);
					f_alpha = 1.0f - f_alpha;
				}
				if( f_rate >= 1.0f )
				{
					m_result_level_up_proc_sub[ i ] = false;
					f_alpha = 0.0f;
				}
				m_result_up_arrow_sub_images[ i ].SetAlpha( f_alpha );
			}
		}
	}
	//------------------------------------------------------------
	//【ターン】結果表示：全体UI更新
	private void TurnResult_CharacterUIAtRate( bool _main, float _rate )
	{
		SaveDataManager   cs_save = SaveDataManager.Instance;
		LoadDataManager   cs_load = LoadDataManager.Instance;
		int _count = _main ? m_result_chara_main_id.Count : m_result_chara_sub_id.Count;
		int i;
		int n_id;
		int n_now_exp;
		int n_need_exp;
		int n_get_exp;
		int n_new_level;
		int n_rest;
		// Members at the level cap (99, as LEVEL_MAX in TurnResult_CharacterUISetting) are skipped,
		// so their bar is not touched again.
		int n_level_max = 99;
		// Progress is turned into a whole percent from 0 to 100. Gains are worked out from the
		// percent added since the member's last call, so successive calls add up to the whole
		// gain.
		int n_rate = Mathf.Clamp( (int)(_rate * 100), 0, 100 );
		int n_rate_diff;
		bool b_level_up = false;
		for( i = 0; i < _count; ++i )
		{
			n_new_level   = _main ? m_result_now_level_main[ i ] : m_result_now_level_sub[ i ];
			if( n_new_level >= n_level_max ){ continue; }

			n_id         = _main ? m_result_chara_main_id[ i ]    : m_result_chara_sub_id[ i ];
			n_now_exp    = _main ? m_result_now_exp_main[ i ]     : m_result_now_exp_sub[ i ];
			n_need_exp   = cs_load.Exp_GetNextNeedValue( n_new_level );

			// 獲得経験値の更新
			n_rate_diff  = n_rate - (_main ? m_result_prev_rate_main[ i ] : m_result_prev_rate_sub[ i ]);
			// Example: with 250 experience to hand out and progress moving from 40 to 50 %, the
			// member gets 25. The gain is capped at what the member still has to receive. While
			// anything is left, every call grants at least 1, so rounding down to 0 cannot hold
			// the bar still.
			n_get_exp    = (int)((_main ? m_result_get_exp : m_result_get_backup_exp) * (n_rate_diff / 100.0f));
			n_get_exp    = Mathf.Clamp( n_get_exp, 0, _main ? m_result_total_exp_main[ i ] : m_result_total_exp_sub[ i ] );
			if( (_main ? m_result_total_exp_main[ i ] : m_result_total_exp_sub[ i ]) > 0 && n_get_exp == 0 ){ n_get_exp = 1; }

			// 現在経験値の更新
			n_rest = 0;
			n_now_exp += n_get_exp;
			if( n_now_exp >= n_need_exp )
			{
				b_level_up = true;
				// Each pass moves up one level and carries the surplus over. The loop stops when
				// the remainder no longer fills the next level's need, or at level 99. Example: 30
				// + 100 = 130 against a need of 100 gives the next level with 30 carried; if that
				// level needs 120, the loop stops. Reaching 99 leaves the experience uncarried,
				// and the bar below is then drawn full.
				while( ++n_new_level < n_level_max )
				{
					n_rest = n_now_exp - n_need_exp;
					
					n_now_exp = n_rest;
					n_need_exp = cs_load.Exp_GetNextNeedValue( n_new_level );
					if( n_rest < n_need_exp ){ break; }
				}

				if( _main )
				{
					// The 【レベル】 placeholder of the locale text is replaced by the new level. The
					// animation is reset to its base positions and hidden, with a 0.3 s duration.
					m_result_level_main_texts[ i ].text = LocaleTextNames.GetLocaleText( 255 ).Replace("【レベル】", n_new_level.ToString());
					//--------------
					m_result_level_up_proc_main[ i ] = true;
					m_result_level_main_texts[ i ].rectTransform.anchoredPosition = new Vector2(m_result_level_main_texts[ i ].rectTransform.anchoredPosition.x, m_result_level_main_text_pos_y);
					m_result_up_arrow_main_images[ i ].rectTransform.anchoredPosition = new Vector2(m_result_up_arrow_main_images[ i ].rectTransform.anchoredPosition.x, m_result_up_arrow_main_image_pos_y);
					m_result_up_arrow_main_images[ i ].SetAlpha( 0.0f );
					m_result_up_text_images[ i ].rectTransform.anchoredPosition = new Vector2(m_result_up_text_images[ i ].rectTransform.anchoredPosition.x, m_result_up_text_image_pos_y);
					m_result_up_text_images[ i ].SetAlpha( 0.0f );
					m_result_level_up_time_main[ i ] = 0.3f;
					m_result_level_up_end_time_main[ i ] = 0.3f + Time.time;
				}
				else
				{
					m_result_level_sub_texts[ i ].text = LocaleTextNames.GetLocaleText( 255 ).Replace("【レベル】", n_new_level.ToString());
					//--------------
					m_result_level_up_proc_sub[ i ] = true;
					m_result_level_sub_texts[ i ].rectTransform.anchoredPosition = new Vector2(m_result_level_sub_texts[ i ].rectTransform.anchoredPosition.x, m_result_level_sub_text_pos_y);
					m_result_up_arrow_sub_images[ i ].rectTransform.anchoredPosition = new Vector2(m_result_up_arrow_sub_images[ i ].rectTransform.anchoredPosition.x, m_result_up_arrow_sub_image_pos_y);
					m_result_up_arrow_sub_images[ i ].SetAlpha( 0.0f );
					m_result_level_up_time_sub[ i ] = 0.3f;
					m_result_level_up_end_time_sub[ i ] = 0.3f + Time.time;
				}
			}

			// ゲージの更新
			if( _main )
			{
				// Bar width is the filled share of the current level. It stays at least 5 units
				// while any experience shows and at most the full width minus 5 until it is full,
				// so a partial bar never looks empty or complete. At the level cap the bar is full
				// width and recolored.
				float f_rate = Mathf.Clamp01( (float)n_now_exp / n_need_exp );
				float f_width = m_result_bar_main_image_width * f_rate;
				if( f_rate > 0 && f_width < 5.0f ){ f_width = 5.0f; }
				if( f_rate < 1.0f && f_width > (m_result_bar_main_image_width-5.0f) ){ f_width = m_result_bar_main_image_width - 5.0f; }
				if( n_new_level >= n_level_max ){ f_width = m_result_bar_main_image_width; }
				m_result_bar_main_images[ i ].rectTransform.sizeDelta = new Vector2(f_width, m_result_bar_main_images[ i ].rectTransform.sizeDelta.y);
				if( n_new_level >= n_level_max ){ m_result_bar_main_images[ i ].SetColor( TurnResult_GetLevelMaxGuageColor() ); }
			}
			else
			{
				float f_rate = Mathf.Clamp01( (float)n_now_exp / n_need_exp );
				float f_width = m_result_bar_sub_image_width * f_rate;
				if( f_rate > 0 && f_width < 5.0f ){ f_width = 5.0f; }
				if( f_rate < 1.0f && f_width > (m_result_bar_sub_image_width-5.0f) ){ f_width = m_result_bar_sub_image_width - 5.0f; }
				if( n_new_level >= n_level_max ){ f_width = m_result_bar_sub_image_width; }
				m_result_bar_sub_images[ i ].rectTransform.sizeDelta = new Vector2(f_width, m_result_bar_sub_images[ i ].rectTransform.sizeDelta.y);
				if( n_new_level >= n_level_max ){ m_result_bar_sub_images[ i ].SetColor( TurnResult_GetLevelMaxGuageColor() ); }
			}

			// 情報を保存
			if( _main )
			{
				// Progress and the remaining gain are stored so that the next call adds only the
				// difference.
				m_result_now_level_main[ i ]    = n_new_level;
				m_result_now_exp_main[ i ]      = n_now_exp;
				m_result_prev_rate_main[ i ]    = n_rate;
				m_result_total_exp_main[ i ]   -= n_get_exp;
			}
			else
			{
				m_result_now_level_sub[ i ]     = n_new_level;
				m_result_now_exp_sub[ i ]       = n_now_exp;
				m_result_prev_rate_sub[ i ]     = n_rate;
				m_result_total_exp_sub[ i ]    -= n_get_exp;
			}
		}
		// The level-up sound plays once per call, however many members leveled up.
		if( b_level_up == true ){ SingletonMonoBehaviour<AudioManager>.Instance.SE_Play( AudioName.GetSeFileName( 94 ) ); }
	}
	//------------------------------------------------------------
	//【ターン】結果表示：処理時間
	private void TurnResult_SetProcTime( float _time )
	{
		// Duration and end time are stored together; TurnResult_GetProcTimeRate divides the
		// remaining time by this duration.
		m_result_proc_time      = _time;
		m_result_proc_end_time  = Time.time + _time;
	}
	//------------------------------------------------------------
	//【ターン】結果表示：処理時間
	private float TurnResult_GetProcTimeRate( bool _click = false )
	{
		// A click zeroes the end time, so the returned rate is 0 at once instead of counting down.
		if( _click == true ){ m_result_proc_end_time = 0.0f; }
		return Mathf.Clamp01( (m_result_proc_end_time - Time.time) / m_result_proc_time );
	}
    }
