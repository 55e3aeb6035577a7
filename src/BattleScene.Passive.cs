/*
 * Decides whether each unit's passive skills trigger during a battle and applies their effects.
 * PassiveFlag_Check tests a passive's trigger condition against a target set and can narrow that
 * set. Passive_ProcSetEffect then plays a button event, applies an effect, or registers a lasting
 * aura, and marks the passive entry as used for the turn. Both methods share the m_passive_Targets
 * and m_passive_TargetIDs lists, which always have to stay index-aligned. A FlagTarget effect
 * reuses those lists as they stand, so the order in which the two methods run decides which units
 * such an effect hits.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public partial class BattleScene : BaseScene
{
	/// <summary>
	/// Applies one effect (_index) of passive _id owned by unit _player_index, on the player side
	/// when _player is true. With _eff_delete it only removes a registered aura. Event effects play
	/// their event to completion and return without marking the passive used. Other effects resolve
	/// targets, queue the passive banner once, and go through CalcSkill_EffProc or the active aura
	/// list. At the end the passive is flagged as used this turn.
	/// </summary>
	void Passive_ProcSetEffect(int _id, int _index, LoadDataManager _data, int _passive_count, bool _player, int _player_index, bool _eff_delete = false)
	{
		// Looked up before the delete branch because both removal and the aura case below need to
		// know whether this passive effect is already registered (negative means not found).
		int active_index = Passive_CheckActiveList(_player, _player_index, _passive_count, _index);
		if (_eff_delete)
		{
			// Removal also needs the second per-effect bool on the passive data; with it false, a
			// registered aura stays in the list even on a delete request.
			if (active_index >= 0 && _data.m_passive_eff_b[_id, _index, 1])
			{
				Passive_RemoveActiveList(active_index);
			}
			return;
		}

		// Column 0 of the per-effect int table holds the effect kind and column 1 the target
		// selector; the calc parameters, duration and percent are read further down from columns
		// 3, 4, 6 and 7.
		eSkillEff effect_kind = (eSkillEff)_data.m_passive_i[_id, _index, 0];
		ePassiveFlagTarget target = (ePassiveFlagTarget)_data.m_passive_i[_id, _index, 1];

		bool already = false;

		if (effect_kind == eSkillEff.B_Event || effect_kind == eSkillEff.B_Event_NonView)
		{
			// ボタンイベント発動

			string event_label;
			// Effect 0 takes its event label from string column 1, and any other effect index
			// takes column 2.
			if (_index == 0)
			{
				event_label = _data.m_passive_s[_id, 1];
			}
			else
			{
				event_label = _data.m_passive_s[_id, 2];
			}

			EventManager event_manager = SingletonMonoBehaviour<EventManager>.Instance;
			// -1 means no eventer could be set for this label, and the whole event branch is then
			// skipped silently.
			int e_id = event_manager.SetEventer("ev_battle", event_label);

			// ラベルが無い場合が考えられるのでチェック
			if (e_id != -1)
			{
				// The used-this-turn lookup is only done when the passive's first bool is set;
				// otherwise already stays false and the banner may be queued each time.
				if (_data.m_passive_b[_id, 0])
				{
					if (_player)
					{
						already = PlayerDatas[_player_index].Passive_GetNowTurnUse(_passive_count, _index);
					}
					else
					{
						already = EnemyDatas[_player_index].Passive_GetNowTurnUse(_passive_count, _index);
					}
				}

				// B_Event_NonView still runs its event and still sets the skip flag, but it never
				// queues the passive banner or effect 298.
				if (!already && !m_passive_eff_show_skip && effect_kind != eSkillEff.B_Event_NonView)
				{
					m_passive_view_request = true;
					TurnView_Add_ActionView(_player, _player_index, TurnViewGroup.ePhase.Passive, _id, 0f);
					TurnView_Add_Effect(_player, _player_index, 298, false, -1, 0f);
				}
				// Set even when nothing was queued, so once any passive has passed here no later
				// call queues the banner while this flag stays true.
				m_passive_eff_show_skip = true;

				//迷惑なのでイベント一連を流しちゃう・・・。
				while (true)
				{
					// Spins in place, calling PlayEventAll until CheckNowEventPlaying reports
					// false, so the event finishes inside this call rather than over later frames.
					event_manager.PlayEventAll();
					if (!event_manager.CheckNowEventPlaying())
					{
						break;
					}
				}
			}

			// This return skips the used-this-turn marking at the end, so an event passive is
			// never flagged by this method.
			return;
		}

		// A false result from target resolution, or an empty list after it, ends the call before
		// any banner, achievement or used flag is set.
		if (!Passive_Proc_GetTarget(target, _player_index, _player))
		{
			return;
		}

		// For a FlagTarget selector this count covers the list left by the last fill, for example
		// the units kept by PassiveFlag_Check.
		int target_count = m_passive_Targets.Count;
		if (target_count <= 0)
		{
			return;
		}

		int effect_type = eSkillEffExtension.GetEffType(effect_kind);

		// The order is deliberate: column 4 becomes the first calc parameter and column 3 the
		// second, and only calc_param1 reaches the aura data.
		int calc_param1 = _data.m_passive_i[_id, _index, 4];
		int calc_param2 = _data.m_passive_i[_id, _index, 3];

		// The same used-this-turn check as in the event branch; it decides both the banner and
		// whether duration and guard cancel are read.
		if (_data.m_passive_b[_id, 0])
		{
			if (_player)
			{
				already = PlayerDatas[_player_index].Passive_GetNowTurnUse(_passive_count, _index);
			}
			else
			{
				already = EnemyDatas[_player_index].Passive_GetNowTurnUse(_passive_count, _index);
			}
		}

		// The banner needs both conditions: this passive entry is unused this turn, and no passive
		// has set the skip flag yet.
		if (!already && !m_passive_eff_show_skip)
		{
			m_passive_view_request = true;
			TurnView_Add_ActionView(_player, _player_index, TurnViewGroup.ePhase.Passive, _id, 0f);
			TurnView_Add_Effect(_player, _player_index, 298, false, -1, 0f);
		}
		// Set even when the banner was not queued, for the same reason as in the event branch.
		m_passive_eff_show_skip = true;

		// Duration and guard cancel keep -1 and false for auras, and also for a passive that has
		// already been used this turn. A repeat use inside the same turn therefore passes duration
		// -1 to CalcSkill_EffProc.
		int effect_duration = -1;
		bool effect_guard_invincible_cancel = false;
		if (!already && effect_type != 2)
		{
			effect_duration = _data.m_passive_i[_id, _index, 6];
			effect_guard_invincible_cancel = _data.m_passive_eff_b[_id, _index, 2];
		}
		// Column 7 is a whole percent turned into a fraction: 50 becomes 0.5f and 100 becomes 1f.
		float effect_percent = _data.m_passive_i[_id, _index, 7] / 100f;

		if (_player)
		{
			// Only player-side passives count toward an achievement; -1 from the lookup means this
			// passive has none.
			int achieve_id = PlayerDatas[_player_index].Passive_GetAchieveID(_id);
			if (achieve_id != -1)
			{
				SingletonMonoBehaviour<SaveDataManager>.Instance.Achieve_UpdateSkill(achieve_id, 1);
			}
		}

		// Types 0 and 1 make identical calls and differ only in the effect_type value they pass
		// on. Type 2 is handled as an aura instead.
		switch (effect_type)
		{
			case 0:
				CalcSkill_EffProc(_player, _player_index
					, m_passive_Targets.ToArray(), true
					, effect_kind, effect_type, calc_param1, calc_param2
					, -1, effect_duration, effect_guard_invincible_cancel, -1, effect_percent, 0f);
				m_passive_view_request = true;
				break;

			case 1:
				CalcSkill_EffProc(_player, _player_index
					, m_passive_Targets.ToArray(), true
					, effect_kind, effect_type, calc_param1, calc_param2
					, -1, effect_duration, effect_guard_invincible_cancel, -1, effect_percent, 0f);
				m_passive_view_request = true;
				break;

			case 2:
				//オーラ
				bool check_target = false;
				bool target_all = false;
				int target_id = -1;
				// Aura side and scope are worked out from the resolved selector, with the
				// flag-check target in short column 3 standing in whenever the effect's own target
				// is FlagTarget.
				ePassiveFlagTarget flag_target = (ePassiveFlagTarget)_data.m_passive_sh[_id, 3];
				check_target = Passive_CheckTargetPlayer(_player, _player_index, target, flag_target);
				target_all = Passive_CheckTargetAll(_player, _player_index, target, flag_target);
				// A single-target aura stores the first resolved ID. This is always present here,
				// because an empty target list returned earlier.
				if (!target_all)
				{
					target_id = m_passive_TargetIDs[0];
				}

				// The aura data records owner, passive slot and effect index, side, single target
				// or all, kind and calc_param1, so it can be found again through
				// Passive_CheckActiveList.
				if (active_index < 0)
				{
					//新規なら追加
					Passive_AddActiveList(new sBattlePassiveData(_player, _player_index,
							_passive_count, _index, check_target, target_id, target_all,
							effect_kind, calc_param1));
				}
				else if (_data.m_passive_eff_b[_id, _index, 0])
				{
					// An aura that is already registered is passed to Passive_Duplicate with the
					// new calc_param1 only when the first per-effect bool allows it; otherwise the
					// repeat call leaves the aura list as it is.
					Passive_Duplicate(active_index, calc_param1);
				}
				break;
		}

		//使用済みON
		if (_player)
		{
			// Reached for every non-event path that had targets, including an aura repeat that
			// changed nothing.
			PlayerDatas[_player_index].Passive_SetNowTurnUse(_passive_count, _index);
		}
		else
		{
			EnemyDatas[_player_index].Passive_SetNowTurnUse(_passive_count, _index);
		}

	}

	/// <summary>
	/// FlagTarget returns true without touching the shared lists, so the targets collected earlier
	/// are used for the effect. Every other selector clears both lists and refills them, with the
	/// last argument true where the flag check passes false.
	/// </summary>
	bool Passive_Proc_GetTarget(ePassiveFlagTarget _target, int _index, bool _player)
	{
		if (_target == ePassiveFlagTarget.FlagTarget)
		{
			return true;
		}
		m_passive_Targets.Clear();
		m_passive_TargetIDs.Clear();
		return PassiveFlag_GetTargetData(_target, _index, _player, true);
	}

	//プレイヤー側を見る時はtrue
	bool Passive_CheckTargetPlayer(bool _self_player, int _self_index, ePassiveFlagTarget _target
						, ePassiveFlagTarget _flag_target)
	{
		// Returns which side the effect applies to: true means the player side and false the enemy
		// side.
		bool ret_value = true;
		if (_target == ePassiveFlagTarget.FlagTarget)
		{
			_target = _flag_target;
		}
		bool is_target = false;
		// is_target marks effects aimed at the opposing side. Enemy and EnemyAll always count. For
		// Target it is the negation of the unit's current action answer, because comparing a bool
		// with != true inverts it.
		switch (_target)
		{
			case ePassiveFlagTarget.Enemy:
			case ePassiveFlagTarget.EnemyAll:
				is_target = true;
				break;
			case ePassiveFlagTarget.Target:
				if (_self_player)
				{
					is_target = PlayerDatas[_self_index].Action_CheckTargetPlayer() != ret_value;
				}
				else
				{
					is_target = EnemyDatas[_self_index].Action_CheckTargetPlayer() != ret_value;
				}
				break;
		}

		// Trace: a player unit with Enemy gives is_target true, so true == false returns false
		// (enemy side). An enemy unit with Enemy returns true. Self and Friend leave is_target
		// false and just return _self_player.
		return _self_player == (!is_target);
	}
	//どっち場合はtrue
	bool Passive_CheckTargetAll(bool _self_player, int _self_index
									, ePassiveFlagTarget _target, ePassiveFlagTarget _flag_target)
	{
		// FlagTarget is resolved through the flag-check target before deciding, the same way as in
		// Passive_CheckTargetPlayer.
		if (_target == ePassiveFlagTarget.FlagTarget)
		{
			_target = _flag_target;
		}
		switch (_target)
		{
			case ePassiveFlagTarget.None:
			case ePassiveFlagTarget.Self:
			case ePassiveFlagTarget.Friend:
			case ePassiveFlagTarget.FriendDead:
			case ePassiveFlagTarget.FriendHpMin:
			case ePassiveFlagTarget.Enemy:
				return false;

			case ePassiveFlagTarget.FriendAll:
			case ePassiveFlagTarget.EnemyAll:
				return true;

			// Target defers to the unit's current action, so the same aura can be single or all
			// depending on what that unit is doing.
			case ePassiveFlagTarget.Target:
				if (_self_player)
				{
					return PlayerDatas[_self_index].Action_CheckTargetAll();
				}
				else
				{
					return EnemyDatas[_self_index].Action_CheckTargetAll();
				}
		}
		// Selectors not listed, including a FlagTarget whose flag target is itself FlagTarget, are
		// treated as single target.
		return false;
	}
//--------------------------------------------

	bool PassiveFlag_Check(int _id, LoadDataManager _data, bool _player, int _player_index, int _passive_count)
	{
		// Short column 4 is the trigger kind, column 5 its numeric parameter, and column 3 the
		// unit set the condition is tested on.
		ePassiveFlagKind kind = (ePassiveFlagKind)_data.m_passive_sh[_id, 4];
		int i;
		int param = _data.m_passive_sh[_id, 5];

		// A passive with no trigger kind never fires, and in that case the shared target lists
		// keep their current contents.
		if (kind == ePassiveFlagKind.None)
		{
			return false;
		}

		//チェック対象取得
		ePassiveFlagTarget target = (ePassiveFlagTarget)_data.m_passive_sh[_id, 3];
		// Cleared here so that after this call the lists hold this passive's trigger targets,
		// which a FlagTarget effect later reuses.
		m_passive_Targets.Clear();
		m_passive_TargetIDs.Clear();
		int target_count = 0;

		bool target_all = false;
		bool target_kill_passive = false;

		if(!PassiveFlag_GetTargetData(target, _player_index, _player, false))
		{
			return false;
		}

		// Scope follows the raw selector only: FriendAll and EnemyAll demand that every target
		// meets the condition, and all others need just one.
		switch (target)
		{
			case ePassiveFlagTarget.FriendAll:
			case ePassiveFlagTarget.EnemyAll:
				target_all = true;
				break;
		}

		// When the first effect's target column holds 9, matching units are collected, and the
		// shared lists are cut down to them instead of the check returning on the first match.
		if (_data.m_passive_i[_id, 0, 1] == 9)
		{
			target_kill_passive = true;
		}

		target_count = m_passive_Targets.Count;
		if (target_count <= 0)
		{
			return false;
		}

		eSkillEff effect_kind = (eSkillEff)_data.m_passive_i[_id, 0, 0];
		bool get_flag = false;
		bool clear_get_flag = true;
		// Combined key for the per-unit trigger records: player unit 2 stays 2 and enemy unit 2
		// becomes 6. Together with _passive_count it tells apart which passive slot of which unit
		// a record belongs to.
		int _self_index = _player_index;
		if (!_player)
		{
			_self_index += 4;
		}

		switch (kind)
		{
			// Returns before any record is read or cleared, once targets were found.
			case ePassiveFlagKind.Always:
				return true;	//常に有効


			// The threshold is a whole percent: param 30 gives 0.3. A target at 0.25 then fails
			// Hp_Up, and in all-target mode that failure ends the check with false.
			case ePassiveFlagKind.Hp_Up:
				float hp_rate;
				float cmp_hp_rate = param / 100f;
				List<int> on_indexs = new List<int>(target_count);
				for (i = 0; i < target_count; i++)
				{
					hp_rate = m_passive_Targets[i].Status_GetHpRate();
					// In all-target mode, a loop that ends without failing falls through to return
					// target_all, which is true. In any-target mode it returns true on the first
					// match, unless collecting.
					if (target_all)
					{
						if (hp_rate < cmp_hp_rate)
						{
							return false;
						}
					}
					else
					{
						if (hp_rate >= cmp_hp_rate)
						{
							if (!target_kill_passive)
							{
								return true;
							}
							else
							{
								on_indexs.Add(i);
							}
						}
					}

				}
				// Reached with entries only when collecting. The shared lists are narrowed to the
				// matching units before reporting success.
				if (on_indexs.Count > 0)
				{
					PassiveFlag_TargetEffCorrect(on_indexs);
					return true;
				}
				return target_all;

			// Mirror of Hp_Up with the comparisons reversed, so a rate equal to the threshold
			// passes both checks.
			case ePassiveFlagKind.Hp_Down:
				hp_rate = 0f;
				cmp_hp_rate = param / 100f;
				on_indexs = new List<int>(target_count);
				for (i = 0; i < target_count; i++)
				{
					hp_rate = m_passive_Targets[i].Status_GetHpRate();
					if (target_all)
					{
						if (hp_rate > cmp_hp_rate)
						{
							return false;
						}
					}
					else
					{
						if (hp_rate <= cmp_hp_rate)
						{
							if (!target_kill_passive)
							{
								return true;
							}
							else
							{
								on_indexs.Add(i);
							}
						}
					}

				}
				if (on_indexs.Count > 0)
				{
					PassiveFlag_TargetEffCorrect(on_indexs);
					return true;
				}
				return target_all;

			// Same pattern as the HP checks, but param is compared directly with the raw SP value
			// instead of as a percentage.
			case ePassiveFlagKind.Sp_Up:
				int sp = 0;
				on_indexs = new List<int>(target_count);
				for (i = 0; i < target_count; i++)
				{
					sp = m_passive_Targets[i].Status_GetSP();
					if (target_all)
					{
						if (sp < param)
						{
							return false;
						}
					}
					else
					{
						if (sp >= param)
						{
							if (!target_kill_passive)
							{
								return true;
							}
							else
							{
								on_indexs.Add(i);
							}
						}
					}

				}
				if (on_indexs.Count > 0)
				{
					PassiveFlag_TargetEffCorrect(on_indexs);
					return true;
				}
				return target_all;

			case ePassiveFlagKind.Sp_Down:
				sp = 0;
				on_indexs = new List<int>(target_count);
				for (i = 0; i < target_count; i++)
				{
					sp = m_passive_Targets[i].Status_GetSP();
					if (target_all)
					{
						if (sp > param)
						{
							return false;
						}
					}
					else
					{
						if (sp <= param)
						{
							if (!target_kill_passive)
							{
								return true;
							}
							else
							{
								on_indexs.Add(i);
							}
						}
					}

				}
				if (on_indexs.Count > 0)
				{
					PassiveFlag_TargetEffCorrect(on_indexs);
					return true;
				}
				return target_all;

			// param is used as a buff kind: all-target mode needs it active on every target, and
			// any-target mode on at least one.
			case ePassiveFlagKind.Satus:
				eBuffKind buff_kind = (eBuffKind)param;
				on_indexs = new List<int>(target_count);
				for (i = 0; i < target_count; i++)
				{
					if (target_all)
					{
						if (!m_passive_Targets[i].Buff_CheckActive(buff_kind))
						{
							return false;
						}
					}
					else
					{
						if (m_passive_Targets[i].Buff_CheckActive(buff_kind))
						{
							if (!target_kill_passive)
							{
								return true;
							}
							else
							{
								on_indexs.Add(i);
							}
						}
					}
				}
				if (on_indexs.Count > 0)
				{
					PassiveFlag_TargetEffCorrect(on_indexs);
					return true;
				}
				return target_all;

			// The record-based kinds below ask each target whether it holds a record for this
			// owner key and passive slot, then consume those records once the condition passes.
			case ePassiveFlagKind.Kill:
				on_indexs = new List<int>(target_count);
				for (i = 0; i < target_count; i++)
				{
					// In all-target mode the first miss breaks out, so get_flag turns true only
					// when the last index is reached without a miss. On a miss no record is
					// cleared.
					if (target_all)
					{
						if (!m_passive_Targets[i].Passive_GetKillTarget(param, _self_index, _passive_count))
						{
							break;
						}
						if (i == target_count - 1)
						{
							get_flag = true;
						}
					}
					else
					{
						// Without collecting, the loop stops at the first hit; with collecting, it
						// keeps scanning and remembers every hit.
						if (m_passive_Targets[i].Passive_GetKillTarget(param, _self_index, _passive_count))
						{
							get_flag = true;
							if (!target_kill_passive)
							{
								break;
							}
							else
							{
								on_indexs.Add(i);
							}
						}
					}

				}
				// Clears the record on every target, not only the matching ones, so one set of
				// records can trigger this passive only once.
				if (get_flag && clear_get_flag)
				{
					for (i = 0; i < target_count; i++)
					{
						m_passive_Targets[i].Passive_ClearKillTarget(_self_index, _passive_count);
					}
				}
				// Narrowing happens only in any-target collecting mode. In all-target mode the
				// full list is kept, since every unit matched.
				if (get_flag && !target_all && target_kill_passive)
				{
					PassiveFlag_TargetEffCorrect(on_indexs);
				}
				return get_flag;

			// Follows the same record pattern as Kill: check per target, clear all on success,
			// narrow when collecting. Only the record getter and clearer change from kind to kind.
			case ePassiveFlagKind.Attack_Set:
				on_indexs = new List<int>(target_count);
				for (i = 0; i < target_count; i++)
				{
					if (target_all)
					{
						if (!m_passive_Targets[i].Passive_GetAttack_Set(param, _self_index, _passive_count))
						{
							break;
						}
						if (i == target_count - 1)
						{
							get_flag = true;
						}
					}
					else
					{
						if (m_passive_Targets[i].Passive_GetAttack_Set(param, _self_index, _passive_count))
						{
							get_flag = true;
							if (!target_kill_passive)
							{
								break;
							}
							else
							{
								on_indexs.Add(i);
							}
						}
					}

				}
				if (get_flag && clear_get_flag)
				{
					for (i = 0; i < target_count; i++)
					{
						m_passive_Targets[i].Passive_ClearAttack_Set(_self_index, _passive_count);
					}
				}
				if (get_flag && !target_all && target_kill_passive)
				{
					PassiveFlag_TargetEffCorrect(on_indexs);
				}
				return get_flag;

			case ePassiveFlagKind.Attack_Get:
				on_indexs = new List<int>(target_count);
				for (i = 0; i < target_count; i++)
				{
					if (target_all)
					{
						if (!m_passive_Targets[i].Passive_GetAttack_Get(param, _self_index, _passive_count))
						{
							break;
						}
						if (i == target_count - 1)
						{
							get_flag = true;
						}
					}
					else
					{
						if (m_passive_Targets[i].Passive_GetAttack_Get(param, _self_index, _passive_count))
						{
							get_flag = true;
							if (!target_kill_passive)
							{
								break;
							}
							else
							{
								on_indexs.Add(i);
							}
						}
					}

				}
				if (get_flag && clear_get_flag)
				{
					for (i = 0; i < target_count; i++)
					{
						m_passive_Targets[i].Passive_ClearAttack_Get(_self_index, _passive_count);
					}
				}
				if (get_flag && !target_all && target_kill_passive)
				{
					PassiveFlag_TargetEffCorrect(on_indexs);
				}
				return get_flag;

			case ePassiveFlagKind.Dead:
				on_indexs = new List<int>(target_count);
				for (i = 0; i < target_count; i++)
				{
					if (target_all)
					{
						if (!m_passive_Targets[i].Passive_GetDead(_self_index, _passive_count))
						{
							break;
						}
						if (i == target_count - 1)
						{
							get_flag = true;
						}
					}
					else
					{
						if (m_passive_Targets[i].Passive_GetDead(_self_index, _passive_count))
						{
							get_flag = true;
							if (!target_kill_passive)
							{
								break;
							}
							else
							{
								on_indexs.Add(i);
							}
						}
					}
				}
				if (get_flag && clear_get_flag)
				{
					for (i = 0; i < target_count; i++)
					{
						m_passive_Targets[i].Passive_ClearDead(_self_index, _passive_count);
					}
				}
				if (get_flag && !target_all && target_kill_passive)
				{
					PassiveFlag_TargetEffCorrect(on_indexs);
				}
				return get_flag;

			case ePassiveFlagKind.Guard:
				on_indexs = new List<int>(target_count);
				for (i = 0; i < target_count; i++)
				{
					if (target_all)
					{
						if (!m_passive_Targets[i].Passive_GetGuard(_self_index, _passive_count))
						{
							break;
						}
						if (i == target_count - 1)
						{
							get_flag = true;
						}
					}
					else
					{
						if (m_passive_Targets[i].Passive_GetGuard(_self_index, _passive_count))
						{
							get_flag = true;
							if (!target_kill_passive)
							{
								break;
							}
							else
							{
								on_indexs.Add(i);
							}
						}
					}

				}
				if (get_flag && clear_get_flag)
				{
					for (i = 0; i < target_count; i++)
					{
						m_passive_Targets[i].Passive_ClearGuard(_self_index, _passive_count);
					}
				}
				if (get_flag && !target_all && target_kill_passive)
				{
					PassiveFlag_TargetEffCorrect(on_indexs);
				}
				return get_flag;

			case ePassiveFlagKind.Critical_Set:
				on_indexs = new List<int>(target_count);
				for (i = 0; i < target_count; i++)
				{
					if (target_all)
					{
						if (!m_passive_Targets[i].Passive_GetCritical_Set(param, _self_index, _passive_count))
						{
							break;
						}
						if (i == target_count - 1)
						{
							get_flag = true;
						}
					}
					else
					{
						if (m_passive_Targets[i].Passive_GetCritical_Set(param, _self_index, _passive_count))
						{
							get_flag = true;
							if (!target_kill_passive)
							{
								break;
							}
							else
							{
								on_indexs.Add(i);
							}
						}
					}

				}
				if (get_flag && clear_get_flag)
				{
					for (i = 0; i < target_count; i++)
					{
						m_passive_Targets[i].Passive_ClearCritical_Set(_self_index, _passive_count);
					}
				}
				if (get_flag && !target_all && target_kill_passive)
				{
					PassiveFlag_TargetEffCorrect(on_indexs);
				}
				return get_flag;

			case ePassiveFlagKind.Critical_Get:
				on_indexs = new List<int>(target_count);
				for (i = 0; i < target_count; i++)
				{
					if (target_all)
					{
						if (!m_passive_Targets[i].Passive_GetCritical_Get(param, _self_index, _passive_count))
						{
							break;
						}
						if (i == target_count - 1)
						{
							get_flag = true;
						}
					}
					else
					{
						if (m_passive_Targets[i].Passive_GetCritical_Get(param, _self_index, _passive_count))
						{
							get_flag = true;
							if (!target_kill_passive)
							{
								break;
							}
							else
							{
								on_indexs.Add(i);
							}
						}
					}

				}
				if (get_flag && clear_get_flag)
				{
					for (i = 0; i < target_count; i++)
					{
						m_passive_Targets[i].Passive_ClearCritical_Get(_self_index, _passive_count);
					}
				}
				if (get_flag && !target_all && target_kill_passive)
				{
					PassiveFlag_TargetEffCorrect(on_indexs);
				}
				return get_flag;

			case ePassiveFlagKind.Avoid_Set:
				on_indexs = new List<int>(target_count);
				for (i = 0; i < target_count; i++)
				{
					if (target_all)
					{
						if (!m_passive_Targets[i].Passive_GetAvoid_Set(param, _self_index, _passive_count))
						{
							break;
						}
						if (i == target_count - 1)
						{
							get_flag = true;
						}
					}
					else
					{
						if (m_passive_Targets[i].Passive_GetAvoid_Set(param, _self_index, _passive_count))
						{
							get_flag = true;
							if (!target_kill_passive)
							{
								break;
							}
							else
							{
								on_indexs.Add(i);
							}
						}
					}

				}
				if (get_flag && clear_get_flag)
				{
					for (i = 0; i < target_count; i++)
					{
						m_passive_Targets[i].Passive_ClearAvoid_Set(_self_index, _passive_count);
					}
				}
				if (get_flag && !target_all && target_kill_passive)
				{
					PassiveFlag_TargetEffCorrect(on_indexs);
				}
				return get_flag;

			case ePassiveFlagKind.Avoid_Get:
				on_indexs = new List<int>(target_count);
				for (i = 0; i < target_count; i++)
				{
					if (target_all)
					{
						if (!m_passive_Targets[i].Passive_GetAvoid_Get(param, _self_index, _passive_count))
						{
							break;
						}
						if (i == target_count - 1)
						{
							get_flag = true;
						}
					}
					else
					{
						if (m_passive_Targets[i].Passive_GetAvoid_Get(param, _self_index, _passive_count))
						{
							get_flag = true;
							if (!target_kill_passive)
							{
								break;
							}
							else
							{
								on_indexs.Add(i);
							}
						}
					}

				}
				if (get_flag && clear_get_flag)
				{
					for (i = 0; i < target_count; i++)
					{
						m_passive_Targets[i].Passive_ClearAvoid_Get(_self_index, _passive_count);
					}
				}
				if (get_flag && !target_all && target_kill_passive)
				{
					PassiveFlag_TargetEffCorrect(on_indexs);
				}
				return get_flag;

			// An element match against each target's own element, using the same all-or-any
			// returns as the HP checks.
			case ePassiveFlagKind.Element:
				eElementKind element = (eElementKind)param;
				on_indexs = new List<int>(target_count);
				for (i = 0; i < target_count; i++)
				{
					if (target_all)
					{
						if (element != m_passive_Targets[i].Status_GetElement())
						{
							return false;
						}
					}
					else
					{
						if (element == m_passive_Targets[i].Status_GetElement())
						{
							if (!target_kill_passive)
							{
								return true;
							}
							else
							{
								on_indexs.Add(i);
							}
						}
					}
				}
				if (on_indexs.Count > 0)
				{
					PassiveFlag_TargetEffCorrect(on_indexs);
					return true;
				}
				return target_all;

			// Tribe splits the two modes into separate loops but returns the same results as the
			// element check.
			case ePassiveFlagKind.Tribe:
				eTribeKind tribe = (eTribeKind)param;
				if (target_all)
				{
					for (i = 0; i < target_count; i++)
					{
						if (!m_passive_Targets[i].Status_CheckTribe(tribe))
						{
							return false;
						}
					}
				}
				else
				{
					on_indexs = new List<int>(target_count);
					for (i = 0; i < target_count; i++)
					{
						if (m_passive_Targets[i].Status_CheckTribe(tribe))
						{
							if (!target_kill_passive)
							{
								return true;
							}
							else
							{
								on_indexs.Add(i);
							}
						}
					}
					if (on_indexs.Count > 0)
					{
						PassiveFlag_TargetEffCorrect(on_indexs);
						return true;
					}
				}
				return target_all;

			// Record-based check where each target's recorded skill element for this owner key
			// must equal param; those records are cleared on success.
			case ePassiveFlagKind.ElementSkill_Use:
				eElementKind use_element = (eElementKind)param;
				on_indexs = new List<int>(target_count);
				for (i = 0; i < target_count; i++)
				{
					if (target_all)
					{
						if (use_element != m_passive_Targets[i].Passive_GetUseSkillElement(_self_index, _passive_count))
						{
							break;
						}
						if (i == target_count - 1)
						{
							get_flag = true;
						}
					}
					else
					{
						if (use_element == m_passive_Targets[i].Passive_GetUseSkillElement(_self_index, _passive_count))
						{
							get_flag = true;
							if (!target_kill_passive)
							{
								break;
							}
							else
							{
								on_indexs.Add(i);
							}
						}
					}

				}
				if (get_flag && clear_get_flag)
				{
					for (i = 0; i < target_count; i++)
					{
						m_passive_Targets[i].Passive_ClearUseSkillElement(_self_index, _passive_count);
					}
				}
				if (get_flag && !target_all && target_kill_passive)
				{
					PassiveFlag_TargetEffCorrect(on_indexs);
				}
				return get_flag;

			case ePassiveFlagKind.State_Attack_Get:
				on_indexs = new List<int>(target_count);
				for (i = 0; i < target_count; i++)
				{
					if (target_all)
					{
						if (!m_passive_Targets[i].Passive_GetAttackGetBuffs(param, _self_index, _passive_count))
						{
							break;
						}
						if (i == target_count - 1)
						{
							get_flag = true;
						}
					}
					else
					{
						if (m_passive_Targets[i].Passive_GetAttackGetBuffs(param, _self_index, _passive_count))
						{
							get_flag = true;
							if (!target_kill_passive)
							{
								break;
							}
							else
							{
								on_indexs.Add(i);
							}
						}
					}

				}
				if (get_flag && clear_get_flag)
				{
					for (i = 0; i < target_count; i++)
					{
						// Unlike the other clearers, this one is also given param, so clearing is
						// tied to the same value the check used.
						m_passive_Targets[i].Passive_ClearAttackGetBuffs(param, _self_index, _passive_count);
					}
				}
				if (get_flag && !target_all && target_kill_passive)
				{
					PassiveFlag_TargetEffCorrect(on_indexs);
				}
				return get_flag;

			// Record-based check on recorded HP recovery; Sp_Recovary and Revival below follow the
			// same pattern.
			case ePassiveFlagKind.Hp_Recovary:
				on_indexs = new List<int>(target_count);
				for (i = 0; i < target_count; i++)
				{
					if (target_all)
					{
						if (!m_passive_Targets[i].Passive_GetHpRevovary(_self_index, _passive_count))
						{
							break;
						}
						if (i == target_count - 1)
						{
							get_flag = true;
						}
					}
					else
					{
						if (m_passive_Targets[i].Passive_GetHpRevovary(_self_index, _passive_count))
						{
							get_flag = true;
							if (!target_kill_passive)
							{
								break;
							}
							else
							{
								on_indexs.Add(i);
							}
						}
					}

				}
				if (get_flag && clear_get_flag)
				{
					for (i = 0; i < target_count; i++)
					{
						m_passive_Targets[i].Passive_ClearHpRevovary(_self_index, _passive_count);
					}
				}
				if (get_flag && !target_all && target_kill_passive)
				{
					PassiveFlag_TargetEffCorrect(on_indexs);
				}
				return get_flag;

			case ePassiveFlagKind.Sp_Recovary:
				on_indexs = new List<int>(target_count);
				for (i = 0; i < target_count; i++)
				{
					if (target_all)
					{
						if (!m_passive_Targets[i].Passive_GetSpRevovary(_self_index, _passive_count))
						{
							break;
						}
						if (i == target_count - 1)
						{
							get_flag = true;
						}
					}
					else
					{
						if (m_passive_Targets[i].Passive_GetSpRevovary(_self_index, _passive_count))
						{
							get_flag = true;
							if (!target_kill_passive)
							{
								break;
							}
							else
							{
								on_indexs.Add(i);
							}
						}
					}

				}
				if (get_flag && clear_get_flag)
				{
					for (i = 0; i < target_count; i++)
					{
						m_passive_Targets[i].Passive_ClearSpRevovary(_self_index, _passive_count);
					}
				}
				if (get_flag && !target_all && target_kill_passive)
				{
					PassiveFlag_TargetEffCorrect(on_indexs);
				}
				return get_flag;

			case ePassiveFlagKind.Revival:
				on_indexs = new List<int>(target_count);
				for (i = 0; i < target_count; i++)
				{
					if (target_all)
					{
						if (!m_passive_Targets[i].Passive_GetRevival(_self_index, _passive_count))
						{
							break;
						}
						if (i == target_count - 1)
						{
							get_flag = true;
						}
					}
					else
					{
						if (m_passive_Targets[i].Passive_GetRevival(_self_index, _passive_count))
						{
							get_flag = true;
							if (!target_kill_passive)
							{
								break;
							}
							else
							{
								on_indexs.Add(i);
							}
						}
					}

				}
				if (get_flag && clear_get_flag)
				{
					for (i = 0; i < target_count; i++)
					{
						m_passive_Targets[i].Passive_ClearRevival(_self_index, _passive_count);
					}
				}
				if (get_flag && !target_all && target_kill_passive)
				{
					PassiveFlag_TargetEffCorrect(on_indexs);
				}
				return get_flag;

			// Depends only on the global event flag numbered by param. It ignores the targets, but
			// still requires at least one to have been found.
			case ePassiveFlagKind.Flag:
				return SingletonMonoBehaviour<EventManager>.Instance.CheckFlag(param);

			case ePassiveFlagKind.Status_Str:
				on_indexs = new List<int>(target_count);
				int str_count;
				// A parameter of zero or less is raised to 1, so Status_Str with param 0 still
				// needs at least one strengthening buff.
				if (param < 1)
				{
					param = 1;
				}
				for (i = 0; i < target_count; i++)
				{
					str_count = m_passive_Targets[i].Buff_GetStrengthCount();
					if (target_all)
					{
						if (str_count < param)
						{
							return false;
						}
					}
					else
					{
						if (str_count >= param)
						{
							if (!target_kill_passive)
							{
								return true;
							}
							else
							{
								on_indexs.Add(i);
							}
						}
					}
				}
				if (on_indexs.Count > 0)
				{
					PassiveFlag_TargetEffCorrect(on_indexs);
					return true;
				}
				return target_all;

			// Counts weakening buffs instead of strengthening ones, with the same minimum of one.
			case ePassiveFlagKind.Status_Weak:
				on_indexs = new List<int>(target_count);
				int weak_count;
				if (param < 1)
				{
					param = 1;
				}
				for (i = 0; i < target_count; i++)
				{
					weak_count = m_passive_Targets[i].Buff_GetWeakCount();
					if (target_all)
					{
						if (weak_count < param)
						{
							return false;
						}
					}
					else
					{
						if (weak_count >= param)
						{
							if (!target_kill_passive)
							{
								return true;
							}
							else
							{
								on_indexs.Add(i);
							}
						}
					}
				}
				if (on_indexs.Count > 0)
				{
					PassiveFlag_TargetEffCorrect(on_indexs);
					return true;
				}
				return target_all;
		}

		// Reached only for trigger kinds with no case above, which never fire.
		return false;
	}
	/// <summary>
	/// Keeps only the listed positions of both shared lists, in the order given: targets [A,B,C]
	/// with indexes [0,2] become [A,C], and the IDs are filtered the same way. Both lists must have
	/// equal length for this to hold.
	/// </summary>
	void PassiveFlag_TargetEffCorrect(List<int> _indexs)
	{
		// Copies are taken first because both lists are cleared before being refilled from the old
		// entries.
		List<BaseData> old_target = new List<BaseData>(m_passive_Targets);
		List<int> old_targetID = new List<int>(m_passive_TargetIDs);

		m_passive_Targets.Clear();
		m_passive_TargetIDs.Clear();

		int i;
		int count = _indexs.Count;
		for (i = 0; i < count; i++)
		{
			// Each index has to be a valid position in the old lists; the indexes collected by
			// PassiveFlag_Check always are.
			m_passive_Targets.Add(old_target[_indexs[i]]);
			m_passive_TargetIDs.Add(old_targetID[_indexs[i]]);
		}
	}
}
