/*
 * Builds the post-battle results screen: it totals gold, experience and item drops from the
 * defeated enemies, applies bonuses, writes the gold and items into the save data, and fills the
 * gold, item and character panels. TurnResult_Initialize does this setup and ends by moving to
 * state 1. TurnResult_DataAdd then runs each frame, driving the count-up and level-up animations.
 * On a click it either opens the skill/slot dialog (state 3) or ends the battle.
 * TurnResult_CheckDialogProc keeps a search cursor in the m_result_check_dialog_* fields, so each
 * call resumes where the last one stopped. TurnResult_SetDialogProc reads that cursor to fill the
 * dialog.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class BattleScene
{
	//データ加算
	//リザルト
	private void TurnResult_Initialize()
	{
		// The cursor entry component is looked up once and cached; later calls reuse it and only
		// run Initialize again.
		if (m_result_hard == null)
		{
			m_result_hard		= exObj[10].GetComponent<HardkeyCursolEntry>();
		}

		m_result_hard.Initialize();

		m_result_item_scroll_cancel				= false;
		// Zero means no click-suppression window is open, since the realtime clock is already past
		// it.
		m_result_itme_scroll_touch_after_click_cancel = 0.0f;

		// BGM変更
		SingletonMonoBehaviour<AudioManager>.Instance.BGM_Stop();
		SingletonMonoBehaviour<AudioManager>.Instance.BGM_Play(AudioName.GetBgmFileName(1001), -1.0f, -1.0f);

		//親オブジェ表示
		exObj[10].SetActive(true);
		m_result_group			= exObj[10].GetComponent<CanvasGroup>();
		// The result group starts fully transparent.
		m_result_group.alpha	= 0.0f;

		int i, j, k;
		int cnt						= m_dead_enemy_ids.Count;

		LoadDataManager load	= SingletonMonoBehaviour<LoadDataManager>.Instance;
		SaveDataManager save	= SingletonMonoBehaviour<SaveDataManager>.Instance;

		//ゴールド&取得アイテム
		m_result_get_gold		= 0;
		m_result_get_exp		= 0;
		// Capacity of two per enemy matches the two drop slots checked per enemy, the most
		// distinct entries this loop can add.
		m_result_get_item_ids	= new List<int>(cnt * 2);
		m_result_get_item_counts= new List<int>(cnt * 2);
		{
			//アイテムドロップ値増加
			int drop_eff = save.ItemEff_GetValue(ItemEffData.eItemEffKind.Drop, -1);

			for (i = 0; i < cnt; i++)
			{
				int enemy_id = m_dead_enemy_ids[i];

				// Every defeated enemy counts toward the kill total, but the per-enemy update only
				// runs when flag column 1 of that enemy is set.
				save.Achieve_UpdateEnemyKill(1);
				if (load.m_enemy_b[enemy_id, 1])
				{
					save.Achieve_UpdateEnemy(enemy_id, 1);
				}

				//ゴールド
				m_result_get_gold	+= load.m_enemy_i[enemy_id, 10];
				//経験値
				m_result_get_exp	+= load.m_enemy_i[enemy_id, 9];


				//アイテムドロップ
				for (j = 0; j < 2; j++)
				{
					int id = load.m_enemy_drop[enemy_id, j, 0];
					// An id of -1 marks an empty drop slot.
					if (id == -1) { continue; }

					int percent		= load.m_enemy_drop[enemy_id, j, 1];
					if (percent <= 0) { continue; }

					// A rate of 100 or more skips the roll and always drops. Lower rates get the
					// drop bonus and a roll: 40 with drop_eff 50 becomes 40 + (int)(40*50/100f) =
					// 60, and Random.Range(0,100) returns 0..99, so 60 of 100 rolls drop.
					if (percent < 100)
					{
						if (0 < drop_eff)
						{
							percent		+= (int)(percent * drop_eff / 100.0f);
						}

						if (percent <= Random.Range(0, 100))
						{
							continue;
						}
					}

					int dp_cnt_a	= load.m_enemy_drop[enemy_id, j, 2];
					int dp_cnt_b	= load.m_enemy_drop[enemy_id, j, 3];
					// If the first count column exceeds the second, the upper bound is raised to
					// match, fixing the count. Example a=1, b=3 gives Range(1,4), which returns
					// 1..3 because the integer upper bound is exclusive.
					if (dp_cnt_a > dp_cnt_b) { dp_cnt_b = dp_cnt_a; }
					int dp_cnt		= (dp_cnt_a == dp_cnt_b) ? dp_cnt_a : UnityEngine.Random.Range(dp_cnt_a, dp_cnt_b + 1);

					if (dp_cnt <= 0) { continue; }

					int kind		= save.Item_GetKindAtID(id);

					//空きがないならドロップしない
					if (id < 300 && false == save.Item_CheckEquipFreeSpace(kind, dp_cnt))
					{
						continue;
					}

					//重複時は加算
					if (m_result_get_item_ids.Contains(id))
					{
						m_result_get_item_counts[m_result_get_item_ids.IndexOf(id)]	+= dp_cnt;
					}
					else
					{
						m_result_get_item_ids.Add(id);
						m_result_get_item_counts.Add(dp_cnt);
					}
				}
			}
		}

		//フラグが立っているなら獲得なし
		if (SingletonMonoBehaviour<EventManager>.Instance.CheckFlag(280))
		{
			m_result_get_gold	= 0;
			m_result_get_exp	= 0;
			m_result_get_item_ids.Clear();
			m_result_get_item_counts.Clear();
		}


		//獲得ゴールド増加
		int item_gold_eff	= 0;
		int item_exp_eff	= 0;

		// exInt[9] serves as the party size here; equipment bonuses of every member are summed as
		// percentages.
		for (i = 0; i < exInt[9]; i++)
		{
			//装備
			item_gold_eff	+= PlayerDatas[i].Status_GetItemEffValue(ItemEffData.eItemEffKind.Gold, -1);
			item_exp_eff	+= PlayerDatas[i].Status_GetItemEffValue(ItemEffData.eItemEffKind.Exp, -1);
		}
		//アイテム
		item_gold_eff	+= save.ItemEff_GetValue(ItemEffData.eItemEffKind.Gold, -1);
		if (0 < item_gold_eff)
		{
			// The bonus is a percentage added on top, and only when positive: 200 gold with 25
			// gives 200 + 50 = 250.
			m_result_get_gold	+= (int)(m_result_get_gold * item_gold_eff / 100.0f);
		}

		//gold double
		if (save.Sys_CheckCanUseBill(19))
		{
			// Doubling comes after the percentage bonus, so 250 becomes 500.
			m_result_get_gold *= 2;
		}

		//アイテム
		item_exp_eff	+= save.ItemEff_GetValue(ItemEffData.eItemEffKind.Exp, -1);
		if (0 < item_exp_eff)
		{
			m_result_get_exp	+= (int)(m_result_get_exp * item_exp_eff / 100.0f);
		}

		if (save.Sys_CheckCanUseBill(17))
		{
			// Tripling also follows the percentage: 100 exp with 20 gives 120, then 360.
			m_result_get_exp *= 3;
		}

		// Snapshot of the final experience; sub characters are given this value while main
		// characters read m_result_get_exp.
		m_result_get_backup_exp	= (int)(m_result_get_exp * 1.0f);

		//ゴールド加算
		save.User_AddGold(m_result_get_gold);


		//ゴールドテキスト
		{
			// The text is first filled with the final amount so the preferred size and icon
			// alignment are laid out for the widest value, then reset to "0" for the count-up.
			m_result_gold_text			= GameObject.FindGameObjectWithTag("Battle/Result/GoldText").GetComponent<Text>();
			m_result_gold_text.text 	= LocaleTextNames.GetLocaleText(252)
																	.Replace("【金額】", m_result_get_gold.ToString());

			m_result_gold_text.UpdatePreferredSize(true, false);
			//ゴールドの位置調整
			ItemUIDataView.SetIconAlign(m_result_gold_text.transform.parent as RectTransform, m_result_gold_text.transform.parent.parent as RectTransform);
			m_result_gold_text.text 	= LocaleTextNames.GetLocaleText(252)
																	.Replace("【金額】", "0");
		}


		//表示するキャラ設定
		TurnResult_CharacterUISetting();
		//最初の見た目
		TurnResult_SetUIsAtRate(0.0f);


		//入手アイテムをコンテンツに反映
		{
			//コンテンツ
			GameObject c_cont		= GameObject.FindGameObjectWithTag("Battle/Result/ItemContent");
			m_result_scroll			= c_cont.transform.parent.GetComponent<ScrollRectCustom>();

			//エントリー
			var scr			= c_cont.GetComponentsInChildren<EntryController>();
			cnt			= scr.Length;
			int get_cnt		= m_result_get_item_ids.Count;
			int max			= -1;
			int kind;
			int id;
			float ent_y		= -1.0f;
			for (i = 0; i < cnt; i++)
			{
				int sid = scr[i].m_id;

				if (sid < get_cnt)
				{
					id	= -1;
					// The highest shown index is kept to decide below whether the list needs
					// scrolling.
					max	= Mathf.Max(max, sid);


					//コンテンツ実外判定用
					if (ent_y < 0.0f)
					{
						// The row height is taken from the first used entry only, so all entries
						// are treated as the same height.
						ent_y	= (scr[i].gameObject.transform as RectTransform).sizeDelta.y;
					}


					j	= m_result_get_item_ids[sid];

					kind = save.Item_GetKindAtID(j);
					id = load.Item_GetID(j);

					//セーブデータ登録
					//分割
					if (300 <= j)
					{
						save.Item_NewAdd(kind, id, m_result_get_item_counts[sid], false);
					}
					else for (k = 0; k < m_result_get_item_counts[sid]; k++)
					{
						save.Item_NewAdd(kind, j, 1, false);
					}

					//表示
					ItemUIDataView.SetIconData(scr[i].gameObject.transform.Find("icon").gameObject.GetComponent<RawImage>(), true, kind, -1, id, 1, false, false);
					scr[i].gameObject.transform.Find(RESULT_ITEM_NAME_PATH).GetComponent<Text>().text	= load.Item_GetName(j);
					scr[i].gameObject.transform.Find(RESULT_ITEM_COUNT_PATH).GetComponent<Text>().text	= LocaleTextNames.GetLocaleText(254)
																		.Replace("【個数】", m_result_get_item_counts[sid].ToString());
				}
				else
				{
					scr[i].gameObject.SetActive(false);
				}
			}
			//アイテム最大数を満たさない場合、スクロールしない
			if (-1 != max)
			{
				RectTransform cont_tra	= c_cont.transform.parent as RectTransform;
				// Items sit two per row, so rows = max/2 + 1: max 4 (five items) gives 3 rows, and
				// scrolling is off when the viewport is at least 3 rows tall.
				m_result_item_scroll_cancel	= (cont_tra.sizeDelta.y >= (max / 2 + 1) * ent_y);
				//スクロール移行判定
				cont_tra.gameObject.GetComponent<ScrollRectCustom>().vertical	= !m_result_item_scroll_cancel;
			}
			else
			{
				// With no items the list never scrolls.
				m_result_item_scroll_cancel = true;
				c_cont.transform.parent.gameObject.GetComponent<ScrollRectCustom>().vertical	= false;
			}

			//コンテンツサイズ
			var cnt_glg			= c_cont.GetComponent<GridLayoutGroup>();
			RectTransform rt	= c_cont.transform as RectTransform;
			// Hidden rows are cut from the content height using integer division: 10 entries and 3
			// items remove (10-3)/2 = 3 rows of cell height plus spacing.
			rt.sizeDelta		= new Vector2(rt.sizeDelta.x, rt.sizeDelta.y - ((cnt - get_cnt) / 2 * (cnt_glg.cellSize.y + cnt_glg.spacing.y)));

			// The grid is switched off after sizing so it no longer rearranges the children.
			cnt_glg.enabled	= false;
		}


		//ダイアログ
		{
			m_result_dialog_group			= GameObject.FindGameObjectWithTag("Battle/Result/Dialog/Space").GetComponent<CanvasGroup>();
			m_result_dialog_slot_space		= GameObject.FindGameObjectWithTag("Battle/Result/Dialog/SlotSpace");
			m_result_dialog_skill_space		= GameObject.FindGameObjectWithTag("Battle/Result/Dialog/SkillSpace");
			// The dialog stays hidden until TurnResult_DataAdd finds something to announce.
			m_result_dialog_group.gameObject.SetActive(false);
		}


		//初回演出
		TurnResult_SetProcTime(0.2f);
		// Sets a 0.2 second timer and hands control to state 1.
		m_result_proc	= 1;
	}
	//加算プロセス
	private void TurnResult_DataAdd()
	{
		MultiTouchManager touch_manager = SingletonMonoBehaviour<MultiTouchManager>.Instance;
		float rate;
		// A screen click or the gamepad circle button both count as the advance input.
		bool scene_flag	= touch_manager.CheckTouch(eTouch.Click, false) || GamePadController.PUSH_CIRCLE_ONE();
		bool finish		= true;

		//アイテムスクロール
		//アウトゲーム判定はリザルトへの入り時に行う
		if(false == m_result_item_scroll_cancel)
		{
			//ボタンタップ時にボタンデータが残ってしまうため強制リセット
			if (SingletonMonoBehaviour<UIManager>.Instance.GetButtonEvent(eButtonActionType.Unique, true) == 9998)
			{
				m_result_itme_scroll_touch_after_click_cancel	= Time.realtimeSinceStartup + 0.5f;

				SingletonMonoBehaviour<UIManager>.Instance.ResetButtonData();
			}

			// Scrolling by hardware keys runs every frame while the item list is scrollable.
			m_result_scroll.HardkeyScroll(true, 2.0f, false, TUTO_SCROLL_SPEED);
		}

		//ボタンタップ直後のクリック処理を0.5秒間無効化
		if(scene_flag && Time.realtimeSinceStartup <= m_result_itme_scroll_touch_after_click_cancel)
		{
			scene_flag = false;
		}

		//加算中にタップなら加算を終了させ即反映
		if (m_result_data_add_proc)
		{
			finish = false;
			// The proc-time rate falls toward 0, so drawing at 1 - rate counts the numbers up to
			// their totals. scene_flag is passed in, and finish stays false this frame so the same
			// click does not also advance the screen.
			rate = TurnResult_GetProcTimeRate(scene_flag);
			TurnResult_SetUIsAtRate(1.0f - rate);

			if (rate <= 0.0f)
			{
				m_result_data_add_proc = false;
			}
		}

		//レベルアップアニメーション
		TurnResult_CharacterLevelUpAtRate(true);
		TurnResult_CharacterLevelUpAtRate(false);

		//一旦ここまで
		if (finish)
		{
			// Once the count-up is over, nothing more happens until a click.
			if (false == scene_flag) { return; }

			exObj[10].transform.Find(RESULT_TOUCH_CANCEL_BTN).gameObject.SetActive(false);

			//ダイアログ判定
			m_result_check_dialog_chara_id	= 0;
			m_result_check_dialog_index		= 0;
			m_result_check_dialog_id		= -1;
			m_result_check_dialog_kind		= 0;
			if (TurnResult_CheckDialogProc())
			{
				m_result_dialog_group.gameObject.SetActive(true);
				m_result_dialog_group.alpha	= 0.0f;
				// State 3 shows the dialog; with nothing to announce the battle ends directly.
				m_result_proc	= 3;
			}
			else
			{
				TurnResult_ChangeBattleEnd();
			}
		}
	}
	//ダイアログを挟むか判定、常にキャラクター,スキル順で走査
	private bool TurnResult_CheckDialogProc()
	{
		// Each call checks one character and then recurses to the next, so the recursion stops at
		// character 10 and is at most ten levels deep.
		int c_num = m_result_check_dialog_chara_id;
		if (c_num >= 10)
		{
			return false;
		}

		SaveDataManager save = SingletonMonoBehaviour<SaveDataManager>.Instance;
		if (save.Chara_CheckEntry(c_num))
		{
			// Compares the saved level with the level reached in the result animation, searching
			// main members before sub members; -1 means the character was in neither list.
			int before_level	= save.Chara_GetLevel(c_num);
			int after_level		= -1;
			if (m_result_chara_main_id.Contains(c_num))
			{
				after_level	= m_result_now_level_main[m_result_chara_main_id.IndexOf(c_num)];
			}
			if (after_level == -1 && m_result_chara_sub_id.Contains(c_num))
			{
				after_level	= m_result_now_level_sub[m_result_chara_sub_id.IndexOf(c_num)];
			}

			if (before_level < after_level && after_level != -1)
			{
				LoadDataManager load = SingletonMonoBehaviour<LoadDataManager>.Instance;

				while (true)
				{
					// Kind 0 checks slot indices 0 and 1, kind 1 skills, and kind 2 passives (the
					// flag passed is kind == 2). The slot index is raised before returning so the
					// next call resumes after the slot it found.
					if (m_result_check_dialog_kind == 0)//slot
					{
						if (m_result_check_dialog_index >= 2)
						{
							m_result_check_dialog_index = 0;
							m_result_check_dialog_kind = 1;
							continue;
						}

						if (load.Chara_CheckSlotLearn(c_num, m_result_check_dialog_index, before_level, after_level))
						{
							m_result_check_dialog_index++;
							return true;
						}

						m_result_check_dialog_index++;
					}
					else
					{
						// The index is passed by ref, so the lookup itself advances the cursor for
						// the next call; when it returns -1, kind 1 moves on to 2, and kind 2
						// leaves the loop.
						m_result_check_dialog_id	= load.Learn_GetLearnID(c_num, (m_result_check_dialog_kind == 2), before_level, ref m_result_check_dialog_index, after_level);
						if (m_result_check_dialog_id != -1)
						{
							return true;
						}
						if (m_result_check_dialog_kind == 1)
						{
							m_result_check_dialog_index = 0;
							m_result_check_dialog_kind = 2;
						}
						else
						{
							break;
						}
					}
				}
			}
		}

		// Moves to the next character with a fresh cursor.
		m_result_check_dialog_chara_id++;
		m_result_check_dialog_index = 0;
		m_result_check_dialog_id = -1;
		m_result_check_dialog_kind = 0;
		return TurnResult_CheckDialogProc();
	}
	//ダイアログ表示プロセス
	private void TurnResult_SetDialogProc()
	{
		int c_num = m_result_check_dialog_chara_id;
		// Reads the cursor left by TurnResult_CheckDialogProc, so that check must run first.
		bool slot_flag = (m_result_check_dialog_kind == 0);

		m_result_dialog_slot_space.SetActive(slot_flag);
		m_result_dialog_skill_space.SetActive(!slot_flag);

		LoadDataManager load = SingletonMonoBehaviour<LoadDataManager>.Instance;

		if (slot_flag)
		{
            GameObject.FindGameObjectWithTag("Battle/Result/Dialog/SlotText").GetComponent<Text>().text	= LocaleTextNames.GetLocaleText(251).Replace("【キャラクター名】", load.m_chara_s[c_num, 0]);
		}
		else
		{
			// Kind 2 means a passive, and kind 1 a skill.
			bool passive_flag = (m_result_check_dialog_kind != 1);
			int arr_num	= load.Learn_GetArrayIndex(passive_flag, c_num, m_result_check_dialog_id);
			if(arr_num < 0)
			{
				// A negative array index is clamped to 0 before lookup.
				arr_num = 0;
			}
			int learn_kind = load.Learn_GetKind(passive_flag, arr_num);
			string test;
			int icon_kind;
			int param = -1;

			if (!passive_flag)
			{
				test = load.m_skill_s[m_result_check_dialog_id, 0];
				icon_kind = 99;
			}
			else
			{
				test = load.m_passive_s[m_result_check_dialog_id, 0];
				icon_kind = 3;
			}

			// Learn kind 1 shows a replacement layout with both new and old icons and text 530 or
			// 531; any other kind shows the single learn layout with text 250 or 409.
			if (learn_kind == 1)
			{
				m_result_dialog_skill_space.transform.Find("learn_space").gameObject.SetActive(false);
				Transform str = m_result_dialog_skill_space.transform.Find("str_space");
				str.gameObject.SetActive(true);
				if (!passive_flag)
				{
					param = 530;
				}
				else
				{
					param = 531;
				}
				int old_skill_id = load.Learn_GetOldID(passive_flag, arr_num);

				RawImage icon_new = str.Find("icon_new").gameObject.GetComponent<RawImage>();
				icon_new.transform.Find("name").gameObject.GetComponent<Text>().text = test;
                ItemUIDataView.SetIconData(icon_new, false, icon_kind, -1, m_result_check_dialog_id, 1, false, false);
				ItemUIDataView.SetIconAlign(icon_new.rectTransform, icon_new.transform.parent.parent as RectTransform);

				icon_new = null;
				// The same variable is reused for the old icon.
				icon_new = str.Find("icon_old").gameObject.GetComponent<RawImage>();

				if (!passive_flag)
				{
					test = load.m_skill_s[old_skill_id, 0];
				}
				else
				{
					test = load.m_passive_s[old_skill_id, 0];
				}

				icon_new.transform.Find("name").gameObject.GetComponent<Text>().text	= test;
				ItemUIDataView.SetIconData(icon_new, false, icon_kind, -1, old_skill_id, 1, false, false);
				ItemUIDataView.SetIconAlign(icon_new.rectTransform, icon_new.transform.parent.parent as RectTransform);
			}
			else
			{
				m_result_dialog_skill_space.transform.Find("str_space").gameObject.SetActive(false);
				Transform str	= m_result_dialog_skill_space.transform.Find("learn_space");
				str.gameObject.SetActive(true);
				if (!passive_flag)
				{
					param	= 250;
				}
				else
				{
					param	= 409;
				}

                GameObject.FindGameObjectWithTag("Battle/Result/Dialog/SkillName").GetComponent<Text>().text = test;
                RawImage out_dialog_skill_icon = GameObject.FindGameObjectWithTag("Battle/Result/Dialog/SkillIcon").GetComponent<RawImage>();
                ItemUIDataView.SetIconData(out_dialog_skill_icon, false, icon_kind, -1, m_result_check_dialog_id, 1, false, false);
                ItemUIDataView.SetIconAlign(out_dialog_skill_icon.rectTransform, out_dialog_skill_icon.transform.parent.parent as RectTransform);
			}
            GameObject.FindGameObjectWithTag("Battle/Result/Dialog/SkillText").GetComponent<Text>().text	= LocaleTextNames.GetLocaleText(param).Replace("【キャラクター名】", load.m_chara_s[c_num, 0]);
		}

		// Moves to state 4 with a 0.2 second timer, and the hardkey cursor starts at index 0.
		m_result_proc	= 4;
		TurnResult_SetProcTime(0.2f);
		
		Result_SetDialogBtnActive(false);//アニメーション中にボタンを押されるのを防ぐ
		m_result_hard.StartCursor(0, false);
	}
	//リザルト、ダイアログボタン有効化フラグ
	private void Result_SetDialogBtnActive(bool _active)
	{
		// Also clears stored button data so a press from before the change is not acted on.
		m_result_dialog_group.gameObject.transform.Find("window/confirm").gameObject.GetComponent<Button>().interactable = _active;
		SingletonMonoBehaviour<UIManager>.Instance.ResetButtonData();
	}
	//キャラ表示
	private void TurnResult_CharacterUISetting()
	{
		int i;

		SaveDataManager save = SingletonMonoBehaviour<SaveDataManager>.Instance;
		// Main ids follow party order; sub ids are the active characters 0..9 not in the party.
		// Both lists are appended to, not cleared, here.
		for (i = 0; i < exInt[9]; i++)
		{
			m_result_chara_main_id.Add(PlayerDatas[i].GetSelfID());
		}

		for (i = 0; i < 10; ++i)
		{
			if (m_result_chara_main_id.Contains(i)) { continue; }

			if (save.Chara_CheckActive(i))
			{
				m_result_chara_sub_id.Add(i);
			}
		}

		int cnt_main				= m_result_chara_main_id.Count;
		int cnt_back				= m_result_chara_sub_id.Count;

		// Every array is sized from the list counts and indexed by the entry's m_kind value.
		m_result_exp_texts			= new Text[cnt_main];
		m_result_level_main_texts	= new Text[cnt_main];
		m_result_level_sub_texts	= new Text[cnt_back];
		m_result_bar_main_images	= new Image[cnt_main];
		m_result_bar_sub_images		= new Image[cnt_back];

		m_result_up_arrow_main_images	= new Image[cnt_main];
		m_result_up_arrow_sub_images	= new Image[cnt_back];

		m_result_up_text_images		= new Image[cnt_main];

		m_result_now_level_main		= new int[cnt_main];
		m_result_now_level_sub		= new int[cnt_back];
		m_result_now_exp_main		= new int[cnt_main];
		m_result_now_exp_sub		= new int[cnt_back];

		m_result_level_up_proc_main	= new bool[cnt_main];
		m_result_level_up_proc_sub	= new bool[cnt_back];
		m_result_level_up_time_main	= new float[cnt_main];
		m_result_level_up_time_sub	= new float[cnt_back];

		m_result_level_up_end_time_main	= new float[cnt_main];
		m_result_level_up_end_time_sub	= new float[cnt_back];

		m_result_prev_rate_main		= new int[cnt_main];
		m_result_prev_rate_sub		= new int[cnt_back];
		m_result_total_exp_main		= new int[cnt_main];
		m_result_total_exp_sub		= new int[cnt_back];


		TurnResult_CharacterUISetting(true);
		TurnResult_CharacterUISetting(false);
	}
	private void TurnResult_CharacterUISetting(bool _main)
	{
		const int LEVEL_MAX	= 99;
		EntryController[] scr		= GameObject.FindGameObjectWithTag(_main ? "Battle/Result/MainCharacter" : "Battle/Result/SubCharacter").GetComponentsInChildren<EntryController>();
		SaveDataManager save		= SingletonMonoBehaviour<SaveDataManager>.Instance;
		int i;
		int cnt						= scr.Length;
		// Entries whose m_kind is at or beyond this count are hidden.
		int get_cnt					= (_main ? m_result_chara_main_id.Count : m_result_chara_sub_id.Count);
		int chara_id;
		LoadDataManager load		= SingletonMonoBehaviour<LoadDataManager>.Instance;
		CacheManager cache			= SingletonMonoBehaviour<CacheManager>.Instance;

		float ptn_width				= 1 / 6.0f;
		float ptn_height			= 0.1f;

		for (i = 0; i < cnt; i++)
		{
			int sid = scr[i].m_kind;

			if (sid < get_cnt)
			{
				chara_id	= (_main ? m_result_chara_main_id[sid] : m_result_chara_sub_id[sid]);

				//多重に制御されるので見やすいように分けた
				if(_main)
				{
					m_result_prev_rate_main[sid]		= 0;
					m_result_level_up_proc_main[sid]	= false;

					m_result_now_level_main[sid]		= save.Chara_GetLevel(chara_id);
					m_result_now_exp_main[sid]			= save.m_chara_i[chara_id, 0];
					// Main and sub read separate experience fields, which hold the same value when
					// set up.
					m_result_total_exp_main[sid]		= m_result_get_exp;
				}
				else
				{
					m_result_prev_rate_sub[sid]			= 0;
					m_result_level_up_proc_sub[sid]		= false;

					m_result_now_level_sub[sid]			= save.Chara_GetLevel(chara_id);
					m_result_now_exp_sub[sid]			= save.m_chara_i[chara_id, 0];
					m_result_total_exp_sub[sid]			= m_result_get_backup_exp;
				}


				if(_main)
				{
					//名前
					scr[i].gameObject.transform.Find("name").GetComponent<Text>().text				= load.m_chara_s[chara_id, 0];
					
					scr[i].gameObject.transform.Find(RESULT_CHARA_ELEMENT_PATH).GetComponent<Image>().sprite	= cache.GetElementIcon(save.Chara_GetElementAtMenu(chara_id, true, -1, -1, -1));

					m_result_exp_texts[sid]			= scr[i].gameObject.transform.Find(RESULT_CHARA_EXP_PATH).GetComponent<Text>();

					//レベルアップ
					m_result_up_text_images[sid]	= scr[i].gameObject.transform.Find(RESULT_CHARA_UP_TEXT_PATH).GetComponent<Image>();
					m_result_up_text_images[sid].SetAlpha(0.0f);
					// One shared field keeps the anchor height, so the last filled entry's value
					// is the one kept.
					m_result_up_text_image_pos_y	= m_result_up_text_images[sid].rectTransform.anchoredPosition.y;
				}

				//チップ
				RawImage c_chp					= scr[i].gameObject.transform.Find(_main ? RESULT_CHARA_MAIN_CHIP_PATH : RESULT_CHARA_SUB_CHIP_PATH).GetComponent<RawImage>();
				c_chp.texture					= cache.GetPlayerChip();
				// The chip sheet is read as 6 columns by 10 rows, using column 2 and a row counted
				// from the top: animation index 0 gives y = 0.9, and index 3 gives 0.6.
				c_chp.uvRect					= new Rect(ptn_width * 2.0f, 1.0f - ptn_height - ptn_height * save.Chara_GetAnimationIndex(chara_id), ptn_width, ptn_height);


				//レベル
				{
					string lv_text				= LocaleTextNames.GetLocaleText(255).Replace("【レベル】", save.Chara_GetLevel(chara_id).ToString());
					if(_main)
					{
						m_result_level_main_texts[sid]				= scr[i].gameObject.transform.Find(RESULT_CHARA_LEVEL_PATH).GetComponent<Text>();
						m_result_level_main_texts[sid].text			= lv_text;
						m_result_level_main_text_pos_y				= m_result_level_main_texts[sid].rectTransform.anchoredPosition.y;
					}
					else
					{
						m_result_level_sub_texts[sid]				= scr[i].gameObject.transform.Find(RESULT_CHARA_LEVEL_PATH).GetComponent<Text>();
						m_result_level_sub_texts[sid].text			= lv_text;
						m_result_level_sub_text_pos_y				= m_result_level_sub_texts[sid].rectTransform.anchoredPosition.y;
					}
				}
				if(_main)
				{
					//矢印
					m_result_up_arrow_main_images[sid]				= scr[i].gameObject.transform.Find(RESULT_CHARA_UP_ARROW_PATH).GetComponent<Image>();
					m_result_up_arrow_main_images[sid].SetAlpha(0.0f);
					m_result_up_arrow_main_image_pos_y				= m_result_up_arrow_main_images[sid].rectTransform.anchoredPosition.y;
				}
				else
				{
					//矢印
					m_result_up_arrow_sub_images[sid]				= scr[i].gameObject.transform.Find(RESULT_CHARA_UP_ARROW_PATH).GetComponent<Image>();
					m_result_up_arrow_sub_images[sid].SetAlpha(0.0f);
					m_result_up_arrow_sub_image_pos_y				= m_result_up_arrow_sub_images[sid].rectTransform.anchoredPosition.y;
				}

				//バー
				if(_main)
				{
					m_result_bar_main_images[sid]		= scr[i].gameObject.transform.Find(RESULT_CHARA_BAR_PATH).GetComponent<Image>();
					m_result_bar_main_image_width		= m_result_bar_main_images[sid].rectTransform.sizeDelta.x;

					// Characters at level 99 or above get the pale yellow bar color.
					if(LEVEL_MAX <= save.Chara_GetLevel(chara_id))
					{
						m_result_bar_main_images[sid].SetColor(TurnResult_GetLevelMaxGuageColor());
					}
				}
				else
				{
					m_result_bar_sub_images[sid]		= scr[i].gameObject.transform.Find(RESULT_CHARA_BAR_PATH).GetComponent<Image>();
					m_result_bar_sub_image_width		= m_result_bar_sub_images[sid].rectTransform.sizeDelta.x;

					if(LEVEL_MAX <= save.Chara_GetLevel(chara_id))
					{
						m_result_bar_sub_images[sid].SetColor(TurnResult_GetLevelMaxGuageColor());
					}
				}
			}
			else
			{
				scr[i].gameObject.SetActive(false);
			}
		}
	}
	private Color TurnResult_GetLevelMaxGuageColor()
	{
		return new Color(1.0f, 1.0f, 0.5f, 1.0f);
	}
	private void TurnResult_SetUIsAtRate(float _rate)
	{
		int i, j;
		int num;

		//ゴールド
		num = Mathf.Clamp((int)(m_result_get_gold * _rate), 0, m_result_get_gold);
		m_result_gold_text.text = LocaleTextNames.GetLocaleText(252)
																.Replace("【金額】", num.ToString());

		//経験値
		num = Mathf.Clamp((int)(m_result_get_exp * _rate), 0, m_result_get_exp);
		string msg = LocaleTextNames.GetLocaleText(256).Replace("【経験値】", num.ToString());
		// Every main member shows the same experience text.
		for (i = m_result_chara_main_id.Count, j = 0; j < i; ++j)
		{
			m_result_exp_texts[j].text	= msg;
		}

		//キャラ
		TurnResult_CharacterUIAtRate(true, _rate);
		TurnResult_CharacterUIAtRate(false, _rate);
	}
}
