using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public partial class BattleScene : BaseScene
{

    /// <summary>
    /// Records a unit as an (index, side) pair in two parallel lists, where the same position in
    /// both lists identifies one unit. Both lists must therefore be appended and cleared together,
    /// as CalcSkill_CheckEff does at the start of each effect slot.
    /// </summary>
    private void CalcSkill_EntryTempList(BaseData _data)
    {
        m_temp_index_list.Add(_data.GetSelfIndex());
        m_temp_player_list.Add(_data.GetSelfPlayer());
    }
    /// <summary>
    /// Answers true when the unit was already entered in the current slot. Empty lists give false.
    /// Otherwise it finds the first position holding the unit's index and gives true only if the
    /// side stored at that same position matches the unit's side.
    /// </summary>
    private bool CalcSkill_CheckEntryTempList(BaseData _data)
    {
        if(m_temp_index_list.Count <= 0) return false;
        int player_length =     m_temp_player_list.Count;
        if(player_length <= 0)  return false;

        if(!m_temp_index_list.Contains(_data.GetSelfIndex())) return false;
        if(!m_temp_player_list.Contains(_data.GetSelfPlayer())) return false;

        int check_index = m_temp_index_list.IndexOf(_data.GetSelfIndex());
        if(check_index < 0) return false;
        if(check_index >= player_length) return false;

        if(m_temp_player_list[check_index] == _data.GetSelfPlayer()) return true;

        return false;
    }

    /// <summary>
    /// Processes the two effect slots of the skill the acting unit is using. When _all_miss is
    /// true, a slot runs only if its all-miss flag in m_skill_eff_b is set. _ac_entry_id and each
    /// slot's delay are passed through to CalcSkill_EffProc for the turn view.
    /// </summary>
    private void CalcSkill_CheckEff(bool _self_player, int _self_index, int _ac_entry_id, bool _all_miss)
    {
        BaseData self_data;
        if (_self_player) self_data = PlayerDatas[_self_index];
        else self_data = EnemyDatas[_self_index];

        int i, j, k;
        int skill_id = self_data.Action_GetSkillID();

        // 効果
        int eff_type_kind, eff_num;
        int eff_tar_num;
        int eff_id;

        int power = self_data.GetBattlePower();

        int target_type;
        BaseData[] datas;
        bool eff_once;
        eSkillEff ef;
        eSkillFlagType eff_flag_type;

        LoadDataManager pInstance = SingletonMonoBehaviour<LoadDataManager>.Instance;

        // i selects effect slot 0 or 1, and the acting unit's fixed-target data for that slot is
        // addressed as 1 + i.
        for (i = 0; i < 2; i++)
        {
            if (_all_miss)
            {
                // ミスすべてでの効果なしチェック
                if(!pInstance.m_skill_eff_b[skill_id, i, 1]) continue;
            }

            // Column 0 of the slot holds the effect kind. A negative effect type from GetEffType
            // skips the slot.
            ef = (eSkillEff)pInstance.m_skill_eff[skill_id, i, 0];
            eff_type_kind = ef.GetEffType();

            // 効果の範囲チェック
            if( eff_type_kind < 0) continue;

            // 効果の発動率チェック
            eff_num = pInstance.m_skill_eff[skill_id, i, 4];
            // Column 4 is the activation rate in percent. A rate of 0 or less skips the slot, and
            // a rate of 100 or more fires without a roll further down.
            if (eff_num <= 0) continue;

            datas = null;
            // The scratch lists are cleared per slot, so a unit can be taken once in each slot but
            // never twice within the same slot.
            m_temp_index_list.Clear();
            m_temp_player_list.Clear();

            // Column 2 selects the flag condition that each candidate target must pass against the
            // acting unit's battle power.
            eff_flag_type = (eSkillFlagType)pInstance.m_skill_eff[skill_id, i, 2];

            // Column 1 is the target type used by the switch below. The fixed-target branch
            // overrides it with 0.
            target_type = pInstance.m_skill_eff[skill_id, i, 1];
            // A fixed target set on the acting unit for this slot takes priority. The target type
            // is forced to 0 so the list built here is used as is, and the fixed target is reset
            // so it is consumed by this one use.
            if (self_data.CheckActionFixTarget(1 + i))
            {
                target_type = 0;

                // flag is a bitmask over unit indices 0 to 7, on the side given by tmp_player. For
                // example, 0b00000101 selects indices 0 and 2.
                int flag = self_data.GetActionFixTargetIndex(1 + i);
                bool tmp_player = self_data.GetActionFixTargetPlayer(1 + i);
                self_data.ResetActionFixTarget(1 + i);

                int fix_num = 0;
                List<int> fix_list = new List<int>(8);

                for (k = 0; k < 8; k++)
                {
                    if ((flag & (1 << k)) > 0)
                    {
                        fix_num++;
                        fix_list.Add(k);
                    }
                }

                if(fix_num == 0) continue;

                for(k = 0; k < fix_num; k++)
                {
                    if(tmp_player)
                    {
                        // Units that fail the flag condition are marked -1 instead of being
                        // removed, so the remaining entries keep their positions for the counting
                        // pass.
                        if(!eff_flag_type.CheckFlag(PlayerDatas[fix_list[k]], power))
                        {
                            // フラグ条件が合わなかった
                            fix_list[k] = -1;
                        }
                    }
                    else
                    {
                        if(!eff_flag_type.CheckFlag(EnemyDatas[fix_list[k]], power))
                        {
                            // フラグ条件が合わなかった
                            fix_list[k] = -1;
                        }
                    }
                }

                int fix_per_num = 0;
                for(k = 0; k < fix_num; k++)
                {
                    if(fix_list[k] != -1) fix_per_num++;
                }

                if(fix_per_num == 0) continue;

                // The array is sized by the units that passed. A duplicate skipped by
                // CalcSkill_CheckEntryTempList leaves a trailing null slot, which the compaction
                // step below removes.
                datas = new BaseData[fix_per_num];
                k = 0;
                int ip = 0;
                for(; k < fix_num; k++)
                {
                    if(fix_list[k] == -1) continue;

                    if(tmp_player)
                    {
                        if(CalcSkill_CheckEntryTempList(PlayerDatas[fix_list[k]])) continue;
                        datas[ip] = PlayerDatas[fix_list[k]];
                    }
                    else
                    {
                        if(CalcSkill_CheckEntryTempList(EnemyDatas[fix_list[k]])) continue;
                        datas[ip] = EnemyDatas[fix_list[k]];
                    }

                    CalcSkill_EntryTempList(datas[ip]);

                    ip++;
                }
            }
            else if (pInstance.m_skill_eff[skill_id, i, 3] == 1)
            {
                // Rコマンドでのターゲット条件チェック
                if (!eff_flag_type.CheckFlag(self_data, power)) continue;

                // Rコマンドでのターゲットを使うか
                if (pInstance.m_skill_eff[skill_id, i, 1] == 0)
                {
                    // In this branch the flag condition was checked once against the acting unit,
                    // not against each target. When column 1 is 0, the slot reuses every target in
                    // m_calc_temp.m_list. For any other value, datas stays null unless the
                    // target-type switch fills it.
                    k = 0;
                    eff_tar_num = m_calc_temp.m_list.Count;
                    datas = null;
                    // Sized to the full list, so any skipped duplicate leaves a null at the end of
                    // the array.
                    datas = new BaseData[eff_tar_num];

                    foreach (var r_target in m_calc_temp.m_list)
                    {
                        if(r_target.m_targetPlayer)
                        {
                            if(CalcSkill_CheckEntryTempList(PlayerDatas[r_target.m_targetIndex])) continue;
                            datas[k] = PlayerDatas[r_target.m_targetIndex];
                        }
                        else
                        {
                            if(CalcSkill_CheckEntryTempList(EnemyDatas[r_target.m_targetIndex])) continue;
                            datas[k] = EnemyDatas[r_target.m_targetIndex];
                        }

                        CalcSkill_EntryTempList(datas[k]);
                        k++;
                    }
                }
            }
            else
            {
                // Each entry of m_calc_temp.m_list is tested against the flag condition on its
                // own. r_list_int keeps the list position of each passing entry and -1 for each
                // failure.
                eff_tar_num = m_calc_temp.m_list.Count;
                int[] r_list_int = new int[eff_tar_num];

                // チェック条件
                for (j = 0; j < eff_tar_num; j++)
                {
                    r_list_int[j] = -1;
                    if (m_calc_temp.m_list[j].m_targetPlayer)
                    {
                        if (!eff_flag_type.CheckFlag(PlayerDatas[m_calc_temp.m_list[j].m_targetIndex], power)) continue;
                    }
                    else
                    {
                        if (!eff_flag_type.CheckFlag(EnemyDatas[m_calc_temp.m_list[j].m_targetIndex], power)) continue;
                    }

                    r_list_int[j] = j;
                }

                int new_tar_num = 0;
                for (j = 0; j < eff_tar_num; j++)
                {
                    if (r_list_int[j] != -1) new_tar_num++;
                }

                // If no entry passes, the slot is skipped.
                if (new_tar_num == 0) continue;

                datas = new BaseData[new_tar_num];
                k = 0;
                int ia = 0;
                for (; k < eff_tar_num; k++)
                {
                    if (r_list_int[k] == -1) continue;

                    if (m_calc_temp.m_list[r_list_int[k]].m_targetPlayer)
                    {
                        if(CalcSkill_CheckEntryTempList(PlayerDatas[m_calc_temp.m_list[r_list_int[k]].m_targetIndex])) continue;
                        datas[ia] = PlayerDatas[m_calc_temp.m_list[r_list_int[k]].m_targetIndex];
                    }
                    else
                    {
                        if(CalcSkill_CheckEntryTempList(EnemyDatas[m_calc_temp.m_list[r_list_int[k]].m_targetIndex])) continue;
                        datas[ia] = EnemyDatas[m_calc_temp.m_list[r_list_int[k]].m_targetIndex];
                    }

                    CalcSkill_EntryTempList(datas[ia]);
                    ia++;
                }
            }

            // 求めた対象たちからさらに、一人に絞ったりするための処理
            switch (target_type)
            {
                // Type 0 keeps the target list built above unchanged.
                case 0:
                    break;
                // Type 1 replaces the built list with the whole array of the acting unit's own
                // side.
                case 1:
                    // 味方対象
                    datas = null;
                    if (_self_player)
                    {
                        datas = PlayerDatas;
                    }
                    else
                    {
                        datas = EnemyDatas;
                    }
                    break;
                // Type 2 replaces the built list with the whole array of the opposing side.
                case 2:
                    // 敵対象
                    datas = null;
                    if (_self_player)
                    {
                        datas = EnemyDatas;
                    }
                    else
                    {
                        datas = PlayerDatas;
                    }
                    break;
                // Type 3 targets only the acting unit.
                case 3:
                    // 自分対象
                    datas = new BaseData[1];
                    datas[0] = self_data;
                    break;
                // Type 4 takes the side of the first built target, scans up to PlayerNum or
                // EnemyNum units on that side for living ones, and keeps exactly one of them.
                // Random.Range with int arguments excludes the upper bound, so the pick is a
                // position from 0 to count minus one.
                case 4:
                    // ランダム対象
                    if (datas == null || datas.Length == 0) continue;
                    bool player_target = datas[0].GetSelfPlayer();
                    int tmp_r_num = player_target ? exInt[(int)eExValuesInt.PlayerNum] : exInt[(int)eExValuesInt.EnemyNum];
                    List<int> unit_list = new List<int>(tmp_r_num);

                    for (k = 0; k < tmp_r_num; k++)
                    {
                        if (player_target)
                        {
                            if (PlayerDatas[k].CheckAlive()) unit_list.Add(k);
                        }
                        else
                        {
                            if (EnemyDatas[k].CheckAlive()) unit_list.Add(k);
                        }
                    }

                    tmp_r_num = unit_list.Count;
                    if (tmp_r_num <= 0) continue;
                    datas = null;
                    datas = new BaseData[1];

                    if (player_target)
                    {
                        datas[0] = PlayerDatas[unit_list[Random.Range(0, tmp_r_num)]];
                    }
                    else
                    {
                        datas[0] = EnemyDatas[unit_list[Random.Range(0, tmp_r_num)]];
                    }
                    break;
            }

            // A null array means no target was produced, so the slot does nothing.
            if (datas == null) continue;


            // ここまでの処理でnullの要素が発生する可能性がある
            // よって、それを除去する処理を入れる
            int length = datas.Length;
            // Counts the null slots and, if there are any, copies the remaining entries in order
            // into a shorter array. For example, [A, null, B] becomes [A, B].
            int null_count = 0;
            k = 0;
            for(; k < length; k++)
            {
                if(datas[k] == null) null_count++;
            }

            if(null_count > 0)
            {
                var old_datas = datas;
                datas = null;
                datas = new BaseData[length - null_count];

                int im = 0;
                k = 0;
                for(; k < length; k++)
                {
                    if(old_datas[k] == null) continue;
                    datas[im] = old_datas[k];

                    im++;
                }
            }

            // 正規化された状態を、処理しやすくする
            length = datas.Length;
            // An empty array after compaction skips the slot.
            if(length == 0) continue;

            // Final guard: if any null is still present, the whole slot is dropped.
            null_count = 0;
            k = 0;
            for(; k < length; k++)
            {
                if(datas[k] == null)
                {
                    null_count++;
                    break;
                }
            }

            if(null_count > 0) continue;


            // 効果つきのエントリー
            eff_id = pInstance.m_skill_eff[skill_id, i, 7];

            // Column 7 holds the visual effect id. eff_once limits that visual to the first
            // eligible target, and delay postpones its display.
            eff_once = pInstance.m_skill_eff_b[skill_id, i, 0];

            var delay = pInstance.m_skill_eff_f[skill_id, i, 0];

            // The activation rule works as follows. A rate of 100 or more always applies to every
            // target. A single target rolls once: Random.Range(0, 100) yields 0 to 99, so a rate
            // of 30 passes on 30 of the 100 values. Column 6 feeds the effect value and column 5
            // feeds the turn count.
            if (eff_num >= 100)
            {
                // 確定発動
                CalcSkill_EffProc(_self_player, _self_index, datas, false, ef, eff_type_kind, pInstance.m_skill_eff[skill_id, i, 6], pInstance.m_skill_eff[skill_id, i, 5], skill_id, eff_id, eff_once, _ac_entry_id, delay);
            }
            else if(length == 1)
            {
                // 確率判定の結果、発動の場合に入る
                if (Random.Range(0, 100) < eff_num)
                {
                    CalcSkill_EffProc(_self_player, _self_index, datas, false, ef, eff_type_kind, pInstance.m_skill_eff[skill_id, i, 6], pInstance.m_skill_eff[skill_id, i, 5], skill_id, eff_id, eff_once, _ac_entry_id, delay);
                }
            }
            else
            {
                // With several targets, each one rolls independently. For example, a rate of 40
                // over three targets may give true_list [0, 2], and only those two are passed on.
                // If every target passes, the original array is passed unchanged.
                List<int> true_list = new List<int>(length);
                k = 0;
                for (; k < length; k++)
                {
                    // 確率判定の結果、発動の場合に入る
                    if (Random.Range(0, 100) < eff_num) true_list.Add(k);
                }

                eff_tar_num = true_list.Count;
                if (eff_tar_num == 0) continue;

                if(eff_tar_num == length)
                {
                    CalcSkill_EffProc(_self_player, _self_index, datas, false, ef, eff_type_kind, pInstance.m_skill_eff[skill_id, i, 6], pInstance.m_skill_eff[skill_id, i, 5], skill_id, eff_id, eff_once, _ac_entry_id, delay);
                }
                else
                {
                    BaseData[] temp_datas = new BaseData[eff_tar_num];
                    k = 0;
                    for (; k < eff_tar_num; k++)
                    {
                        temp_datas[k] = datas[true_list[k]];
                    }

                    CalcSkill_EffProc(_self_player, _self_index, temp_datas, false, ef, eff_type_kind, pInstance.m_skill_eff[skill_id, i, 6], pInstance.m_skill_eff[skill_id, i, 5], skill_id, eff_id, eff_once, _ac_entry_id, delay);

                }
            }
        }
    }

    /// <summary>
    /// Applies one effect to the given targets. When _eff_id is not -1, it first registers a visual
    /// per eligible target through TurnView_Add_Effect and keeps the returned ids in tu_list,
    /// aligned by target position, with -1 where none was registered, so later number displays can
    /// link to them. It then branches on _eff_type_kind: 0 applies buffs, 1 applies immediate
    /// effects, and 2 does nothing.
    /// </summary>
    private void CalcSkill_EffProc(bool _self_player, int _self_index, BaseData[] _targets, bool _passive, eSkillEff _eff, int _eff_type_kind, int _eff_value, int _eff_turn, int _skill_id, int _eff_id = -1, bool _eff_once = false, int _ac_entry_id = -1, float _eff_delay = 0f, float _num_delay_add = 0f)
    {
        bool is_self_player = true;
        int i;
        int max = _targets.Length;
        int[] tu_list = null;
        if(_eff_id != -1)
        {
            tu_list = new int[max];
            i = 0;
            for(; i < max; i++)
            {
                tu_list[i] = -1;
                if(_eff_id == -1) continue;

                // The revival visual is registered only on dead targets, and every other visual
                // only on living targets.
                if(_eff == eSkillEff.B_Revival)
                {
                    if(_targets[i].CheckAlive()) continue;
                }
                else
                {
                    if(!_targets[i].CheckAlive()) continue;
                }

                tu_list[i] = TurnView_Add_Effect(_targets[i].GetSelfPlayer(), _targets[i].GetSelfIndex(), _eff_id, _eff_once, _ac_entry_id, _eff_delay);

                // For a once-only visual, _eff_id becomes -1 after the first registration, so the
                // check above leaves all later targets at -1.
                if(_eff_once) _eff_id = -1;
            }
        }

        switch (_eff_type_kind)
        {
            case 0:
                // Counts how many targets accepted the buff. CalcSkill_SpRecovary with
                // SpRecovaryBuff multiplies by this count, so it reflects whichever buff effect
                // ran most recently before it.
                m_buff_success_count = 0;
                i = 0;
                for (; i < max; i++)
                {
                    // With is_self_player fixed at true, the XOR evaluates to !_passive.
                    if (_targets[i].Buff_SetActive(this, _eff.GetBuffKind(), _eff_turn, _eff_value, _passive ^ is_self_player, _self_player, _self_index))
                    {
                        m_buff_success_count++;
                    }
                }
                break;
            case 2:
                    break;
            case 1:
                switch (_eff)
                {
                    case eSkillEff.B_ElementChange:
                        // The effect value is reused here as the new element.
                        eElementKind new_element = (eElementKind)_eff_value;
                        i = 0;
                        for (; i < max; i++)
                        {
                            if (!_targets[i].CheckAlive()) continue;
                            var tmp = _targets[i].Status_GetElement();
                            _targets[i].Status_SetElement(new_element);
                            // The element display is added only when the element actually changed.
                            // Dead targets are skipped entirely.
                            if (tmp != new_element)
                            {
                                TurnView_Add_Element(_targets[i].GetSelfPlayer(), _targets[i].GetSelfIndex());
                            }
                        }
                        break;
                    case eSkillEff.B_Cure:
                        i = 0;
                        for (; i < max; i++)
                        {
                            // The effect value is passed to Buff_ReleaseWeak for every target,
                            // with no alive check.
                            _targets[i].Buff_ReleaseWeak(_eff_value);
                        }
                        break;
                    case eSkillEff.B_Dispel:
                        i = 0;
                        for (; i < max; i++)
                        {
                            // The effect value is passed to Buff_ReleaseStrength for every target,
                            // with no alive check.
                            _targets[i].Buff_ReleaseStrength(_eff_value);
                        }
                        break;
                    case eSkillEff.B_Sample:
                        SaveDataManager pInstance = SingletonMonoBehaviour<SaveDataManager>.Instance;

                        i = 0;
                        for (; i < max; i++)
                        {
                            // Stores both tribe values and the boss flag of each target in save
                            // data, with no alive check.
                            pInstance.User_SetSampleData(_targets[i].Status_GetTribe(0), _targets[i].Status_GetTribe(1), _targets[i].CheckBoss());
                        }
                        break;
                    case eSkillEff.B_Recovary:
                    case eSkillEff.B_Damage:
                    case eSkillEff.B_DamageEx:
                    case eSkillEff.B_DamageRate:
                    case eSkillEff.B_Revival:
                    case eSkillEff.B_SpRecovary:
                    case eSkillEff.B_SpRecovaryAlive:
                    case eSkillEff.B_SpRecovaryBuf:
                    case eSkillEff.B_DamageMindEye:
                    case eSkillEff.B_DamageFixHp:
                    case eSkillEff.B_DamageFixSp:
                    case eSkillEff.B_Death:
                        // For these kinds the attacker is looked up from _self_player and
                        // _self_index, not taken from the targets.
                        LoadDataManager pInstance2 = SingletonMonoBehaviour<LoadDataManager>.Instance;

                        BaseData self_data;
                        if (_self_player) self_data = PlayerDatas[_self_index];
                        else self_data = EnemyDatas[_self_index];

                        // 心眼ダメージだけは、心眼がない時に飛ばす
                        if (_eff == eSkillEff.B_DamageMindEye && 0 >=  self_data.Buff_GetStackCount(eBuffKind.MindEye))
                        {
                            // skip
                        }
                        else
                        {
                            // For a passive effect, m_calc_temp is reinitialized first, so it
                            // holds only this effect's results.
                            if (_passive) m_calc_temp.Initialize();

                            i = 0;
                            for (; i < max; i++)
                            {
                                int tmp_target_id = -1;
                                if(tu_list != null) tmp_target_id = tu_list[i];

                                switch (_eff)
                                {
                                    case eSkillEff.B_Damage:
                                    case eSkillEff.B_DamageEx:
                                    case eSkillEff.B_DamageRate:
                                    case eSkillEff.B_DamageMindEye:
                                    case eSkillEff.B_DamageFixHp:
                                        bool temp_a = false;
                                        // _skill_main is false, so the damage uses one hit and no
                                        // table true-damage value. The miss flag returned in
                                        // temp_a is discarded.
                                        CalcSkill_Damage(self_data, _targets[i], ref temp_a, _passive, false, _skill_id, _eff.GetCalcKind(), _eff_value, pInstance2, tmp_target_id, _eff_delay + _num_delay_add);
                                        break;
                                    case eSkillEff.B_Recovary:
                                        CalcSkill_HpRecovary(self_data, _targets[i], _passive, false, _skill_id, _eff_value, pInstance2, tmp_target_id, _eff_delay + _num_delay_add);
                                        break;
                                    case eSkillEff.B_SpRecovary:
                                    case eSkillEff.B_SpRecovaryAlive:
                                    case eSkillEff.B_SpRecovaryBuf:
                                    case eSkillEff.B_DamageFixSp:
                                        CalcSkill_SpRecovary(self_data, _targets[i], _passive, _eff.GetCalcKind(), _eff_value, tmp_target_id, _eff_delay + _num_delay_add);
                                        break;
                                    case eSkillEff.B_Revival:
                                        CalcSkill_Revival(self_data, _targets[i], _passive, _eff_value);
                                        break;
                                    case eSkillEff.B_Death:
                                        CalcSkill_Death(self_data, _targets[i], _passive, tmp_target_id, _eff_delay + _num_delay_add);
                                        break;
                                }
                            }
                        }
                    break;
                }
            break;
        }
    }

    /// <summary>
    /// スタック系の消費処理
    /// </summary>
    private void CalcSkill_StackLost(BaseData _self_data)
    {
        // Returns early when column 2 of m_skill_b is false. Otherwise it releases every buff kind
        // listed by the sSkillStackLost stored in m_skill_i column 15, and a null list releases
        // nothing.
        int i, j;
        int skill_id = _self_data.Action_GetSkillID();
        LoadDataManager pInstance = SingletonMonoBehaviour<LoadDataManager>.Instance;

        // スタック消費がないスキルはスキップ
        if (!pInstance.m_skill_b[skill_id, 2]) return;

        // スタックの消費
        eBuffKind[] stack_kind = ((sSkillStackLost)pInstance.m_skill_i[skill_id, 15]).GetStackKind();

        if (stack_kind != null)
        {
            j = stack_kind.Length;
            for (i = 0; i < j; i++)
            {
                _self_data.Buff_Release(stack_kind[i]);
            }
        }
    }


    /// <summary>
    /// CalcSkillから、ダメージ系を抜き出した
    /// </summary>
    private void CalcSkill_Damage(BaseData _self_data,  BaseData _target_data, ref bool _all_miss, bool _passive, bool _skill_main, int _skill_id, eSkillCalcType _calc, int _power, LoadDataManager _data, int _eff_entry_id = -1, float _add_delay = 0f)
    {
        // Dead targets are ignored, so nothing is displayed or recorded for them.
        if (!_target_data.CheckAlive()) return;

        int i;

        bool critical = false;
        bool death = false;

        bool after_death = false;
        bool damage_enable = true;

        // True only for an active skill use, meaning not passive and the skill id is not -1. It
        // gates every read of the skill-table columns below.
        bool action_true = !_passive && !(_skill_id == -1);

        // 特攻処理の結果、敵のフラグがなかった場合はDamage計算に変更する
        if(_skill_main && _calc == eSkillCalcType.DamageTransfix)
        {
            // For a main hit using DamageTransfix, the FlagOption condition is checked on the
            // attacker when Target_Option is 1 and on the target otherwise. If the condition
            // fails, the calculation falls back to plain Damage.
            var tmp_hou = (eSkillFlagType)_data.m_skill_i[_skill_id, (int)eSkillColumnI.FlagOption];
            // 条件対象が 自分(1) とあっているか
            if(_data.m_skill_i[_skill_id, (int)eSkillColumnI.Target_Option] == 1)
            {
                if(!tmp_hou.CheckFlag(_self_data, _self_data.GetBattlePower()))_calc = eSkillCalcType.Damage;
            }
            else
            {
                if(!tmp_hou.CheckFlag(_target_data, _self_data.GetBattlePower())) _calc = eSkillCalcType.Damage;
            }
        }

        // Uses the skill's element column for an active skill. If the result is None, it falls
        // back to the attacker's current element.
        eElementKind use_element = eElementKind.None;
        if(action_true)
        {
            use_element = (eElementKind)_data.m_skill_i[_skill_id, (int)eSkillColumnI.Element];
        }
        if(use_element == eElementKind.None)
        {
            use_element = _self_data.Status_GetElement();
        }

        bool true_damage = false;
        if(action_true)
        {
            true_damage = _data.m_skill_b[_skill_id, (int)eSkillColumnB.TrueDamage];
        }
        // DamageRate and Damage_FixHP force true damage whatever the table says.
        if (_calc == eSkillCalcType.DamageRate)true_damage = true;
        if (_calc == eSkillCalcType.Damage_FixHP) true_damage = true;

        int true_damage_value = 0;
        if (_skill_main)
        {
            true_damage_value = _data.m_skill_i[_skill_id, (int)eSkillColumnI.TrueDamageValue];
        }

        // 攻撃を何回するか(2回以上のスキルは今のところなし)
        int hit_num = 1;
        // The hit count comes from ActionNum only for a main hit. For example, a value of 3 runs
        // three damage rolls. A value of 0 runs none, so damage stays 0 and _all_miss stays true.
        if (_skill_main)
        {
            hit_num = _data.m_skill_i[_skill_id, (int)eSkillColumnI.ActionNum];
        }

        int damage = 0;
        int[] tmp_damage = new int[hit_num];
        bool[] damage_cri = new bool[hit_num];

        bool tmp_avoid = false;
        bool tmp_cri = false;
        bool tmp_def = false;

        bool tmp_normalAttack = false;
        bool tmp_skill = false;
        bool tmp_limit_break = false;
        if(action_true)
        {
            tmp_normalAttack = _self_data.Action_CheckNormalAttack();
            tmp_skill = _self_data.Action_CheckSkill();
            tmp_limit_break = _data.m_skill_i[_skill_id, (int)eSkillColumnI.ElementChange] == 0;
        }

        bool avoid = tmp_avoid;
        bool cri = tmp_cri;

        // _all_miss starts true and is set false by any hit whose returned tmp_cri is false.
        _all_miss = true;
        for (i = 0; i < hit_num; i++)
        {
            tmp_damage[i] = BaseData.Calc_AttackDamage(this, _self_data, _target_data, tmp_normalAttack, tmp_skill,
            _calc, _power, use_element, true_damage_value, tmp_limit_break, true_damage, ref tmp_avoid, ref tmp_cri,
            ref tmp_def);

            // MISS_DAMAGE is a sentinel and is left out of the total. For example, hits [120,
            // MISS, 80] give a damage total of 200.
            if(tmp_damage[i] != MISS_DAMAGE) damage += tmp_damage[i];

            damage_cri[i] = tmp_avoid;
            // tmp_avoid and tmp_cri are passed by ref, so they are reset after each hit to keep
            // one hit's result from carrying into the next, while avoid and cri record whether any
            // hit set them.
            if (tmp_avoid)
            {
                avoid = true;
                tmp_avoid = false;
            }
            if (tmp_cri)
            {
                cri = true;
                tmp_cri = false;
            }
            else
            {
                _all_miss = false;
            }
        }
        tmp_avoid = avoid;
        tmp_cri = cri;

        // 攻撃吸収判定
        if(!_target_data.CheckDamageAbsorb(this, tmp_normalAttack, tmp_skill, use_element))
        {
            // ダメージ
            {
                // CalcDamage applies the total once. A false return means the target was not left
                // able to take damage, and that case is handled by the kill step below. Numbers
                // are then queued per hit: kind 3 with value 0 for a miss, kind 0 for a hit.
                after_death = true;
                death = false;
                damage_enable = _target_data.CalcDamage(this, damage, cri, ref critical, death);

                for (i = 0; i < hit_num; i++)
                {
                    if(tmp_damage[i] == MISS_DAMAGE)
                    {
                        TurnView_Add_Number(_target_data.GetSelfPlayer(), _target_data.GetSelfIndex(), 0, 3, _eff_entry_id, i, false, _add_delay);
                    }
                    else
                    {
                        TurnView_Add_Number(_target_data.GetSelfPlayer(), _target_data.GetSelfIndex(), tmp_damage[i], 0, _eff_entry_id, i, damage_cri[i], _add_delay);
                    }
                }

                // The max-damage achievement is updated only for player attackers, and it is
                // checked per hit, not against the total.
                if(_self_data.GetSelfPlayer())
                {
                    SaveDataManager s_pInstance = SingletonMonoBehaviour<SaveDataManager>.Instance;
                    // マックスダメージ更新
                    for (i = 0; i < hit_num; i++)
                    {
                        if(tmp_damage[i] == MISS_DAMAGE) continue;
                        s_pInstance.Achieve_UpdateMaxDamage(tmp_damage[i]);
                    }
                }
            }
        }
        else
        {
            // 回復
            {
                // An absorbed attack heals the target by the total, and each hit is shown as kind
                // 1. damage_enable stays true on this path.
                after_death = false;
                death = true;
                _target_data.CalcRecovary(this, damage);
                for (i = 0; i < hit_num; i++)
                {
                    if(tmp_damage[i] == MISS_DAMAGE)
                    {
                        TurnView_Add_Number(_target_data.GetSelfPlayer(), _target_data.GetSelfIndex(), 0, 3, _eff_entry_id, i, false, _add_delay);
                    }
                    else
                    {
                        TurnView_Add_Number(_target_data.GetSelfPlayer(), _target_data.GetSelfIndex(), tmp_damage[i], 1, _eff_entry_id, i, damage_cri[i], _add_delay);
                    }
                }
            }
        }


        // A normal attack triggers the attacker's on-attack effects against this target, whatever
        // the damage result.
        if(tmp_normalAttack)
        {
            // 通常攻撃した場合、効果を付与する
            _self_data.Status_AttackRunEffProc(this, _self_data, _target_data);
        }

        // The target's on-damage abilities run only while damage_enable is true.
        if(damage_enable)
        {
            // ダメージアビリティ起動
            _target_data.Status_DamageRunEffProc(this, _target_data, _self_data);
        }
        

        // Marks the target dead and passes kill flags to the attacker. 0x01 is set for cri, 0x02
        // for the critical value returned by CalcDamage, and 0x04 for both, so both together give
        // 0x07.
        if(!damage_enable)
        {
            _target_data.Passive_SetDead();

            int tmp_death = 0;

            if(cri) tmp_death |= 0x01;
            if(critical) tmp_death |= 0x02;
            if(cri && critical) tmp_death |= 0x04;

            _self_data.Passive_SetKillTarget(_target_data.GetSelfIndex(), tmp_death);
        }

        // after_death and death describe which branch ran: the damage branch passes true and
        // false, and the absorb branch passes false and true.
        CalcSkill_TempEntry(_passive, _self_data, _target_data, tmp_damage, after_death, false, false, tmp_avoid, false, death);


        // 吸血計算
        int blood_rate = _self_data.Status_GetItemEffValue(ItemEffData.eItemEffKind.Blood);
        // Drain recovers blood_rate percent of the total, truncated by the int cast. For example,
        // 250 damage at a rate of 20 recovers 50. It is shown as kind 1 on hit index 0.
        if(!_all_miss && blood_rate > 0)
        {
            damage = (int)(damage * blood_rate / 100.0f);

            _self_data.CalcRecovary(this, damage);
            TurnView_Add_Number(_self_data.GetSelfPlayer(), _self_data.GetSelfIndex(), damage, 1, _eff_entry_id, 0, false, _add_delay);
        }
    }

    private void CalcSkill_Death(BaseData _self_data, BaseData _target_data, bool _passive, int _eff_entry_id = -1, float _add_delay = 0f)
    {
        // Dead targets are ignored. A successful Calc_Death deals damage equal to max HP;
        // otherwise 0 is dealt and still displayed.
        if (!_target_data.CheckAlive()) return;

        int[] tmp_damage = new int[1];

        bool damage_enable;
        bool critical = false;
        bool calc_death = BaseData.Calc_Death(this, _self_data, _target_data);
        if(calc_death)
        {
            tmp_damage[0] = _target_data.Status_GetHPMax();
        }
        else
        {
            tmp_damage[0] = 0;
        }
        damage_enable = _target_data.CalcDamage(this, tmp_damage[0], false, ref critical, false);

        TurnView_Add_Number(_target_data.GetSelfPlayer(), _target_data.GetSelfIndex(), tmp_damage[0], 0, _eff_entry_id, 0, false, _add_delay);

        if(!damage_enable)
        {
            _target_data.Passive_SetDead();
            
            // A kill by this path always reports kill flags of 0.
            int tmp_death = 0;
            _self_data.Passive_SetKillTarget(_target_data.GetSelfIndex(), tmp_death);
        }

        // The critical value returned by CalcDamage is passed as the last argument.
        CalcSkill_TempEntry(_passive, _self_data, _target_data, tmp_damage, true, false, false, false, false, critical);
    }



    private void CalcSkill_HpRecovary(BaseData _self_data, BaseData _target_data, bool _passive, bool _skill_main, int _skill_id, int _power, LoadDataManager _data, int _eff_entry_id = -1, float _add_delay = 0f)
    {
        // Dead targets are ignored, and the number of recovery rolls comes from ActionNum only for
        // a main hit.
        if (!_target_data.CheckAlive()) return;

        int i;

        // 回復する回数
        int random_num = 1;
        if (_skill_main)
        {
            random_num = _data.m_skill_i[_skill_id, (int)eSkillColumnI.ActionNum];
        }


        // 回復アビリティの効果を参照する(回復効果アップ)
        int up_heal = _target_data.Status_GetItemEffValue(ItemEffData.eItemEffKind.RecovaryUp);

        int true_damage = 0;

        int[] tmp_damage = new int[random_num];
        for (i = 0; i < random_num; i++)
        {
            tmp_damage[i] = BaseData.Calc_HpRecovaryValue(this, _self_data, _target_data, _power, _passive);
            // The target's RecovaryUp percent is added to each roll. For example, a roll of 100
            // with 25 applies 125, while the displayed number stays 100.
            true_damage += tmp_damage[i] + (int)(tmp_damage[i] * up_heal / 100.0f);
        }

        // The summed recovery is applied in a single call, and the numbers are then shown per
        // roll.
        _target_data.CalcRecovary(this, true_damage);

        for (i = 0; i < random_num; i++)
        {
            TurnView_Add_Number(_target_data.GetSelfPlayer(), _target_data.GetSelfIndex(), tmp_damage[i], 1, _eff_entry_id, i, false, _add_delay);
        }

        CalcSkill_TempEntry(_passive, _self_data, _target_data, tmp_damage, false, true, false, false, false, false);
    }

    private void CalcSkill_SpRecovary(BaseData _self_data, BaseData _target_data, bool _passive, eSkillCalcType _calc, int _power, int _eff_entry_id = -1, float _add_delay = 0f)
    {
        // Dead targets are ignored, and the power is adjusted according to the calculation kind
        // before SP is applied.
        if (!_target_data.CheckAlive()) return;

        int[] tmp_damage = new int[1];
        bool is_plus  = true;

        switch(_calc)
        {
            // Multiplies the power by the number of living units on the target's side. For
            // example, power 10 with 3 alive gives 30.
            case eSkillCalcType.SpRecovaryAlive:
                int i;
                int up_max = 0;
                int alive = 0;
                bool flag_player = _target_data.GetSelfPlayer();

                if(flag_player) up_max = exInt[(int)eExValuesInt.PlayerNum];
                else up_max = exInt[(int)eExValuesInt.EnemyNum];

                // 対象陣営のキャラのみチェック
                for(i = 0; i < up_max; i++)
                {
                    if(flag_player)
                    {
                        if(PlayerDatas[i].CheckAlive()) alive++;
                    }
                    else
                    {
                        if(EnemyDatas[i].CheckAlive()) alive++;
                    }
                }

                _power *= alive;

                break;
            case eSkillCalcType.SpRecovaryBuff:
                // Multiplies the power by the count left by the last buff effect. If that count is
                // 0, the result is 0.
                _power *= m_buff_success_count;
                break;
            case eSkillCalcType.Damage_FixSP:
                is_plus = false;
                // Builds a negative amount of SP minus one, floored at 0 before negation. For
                // example, SP 40 gives -39 and SP 0 gives 0.
                _power = _target_data.Status_GetSP() - 1;
                if(_power < 0) _power = 0;
                // マイナス値を渡す
                _power = -_power;
                break;
        }

        // Any negative power, whatever its source, is applied as a reduction.
        if(_power < 0) is_plus = false;
        tmp_damage[0] = _target_data.Calc_SpRecovary(_power, false, is_plus);

        CalcSkill_TempEntry(_passive, _self_data, _target_data, tmp_damage, false, false, true, false, false, false);

        // 敵ならば、TurnViewに登録しない
        if(_target_data.GetSelfPlayer())
        {
            // The SP UI and number are queued only for player-side targets, but the result is
            // recorded for either side.
            TurnView_Add_SpUI(_target_data.GetSelfIndex());
            TurnView_Add_Number(_target_data.GetSelfPlayer(), _target_data.GetSelfIndex(), tmp_damage[0], 2, _eff_entry_id, 0, false, _add_delay);
        }    
    }


    /// <summary>
    /// Applies revival through CalcRevival and records it. The revival flag is set only when the
    /// returned amount is above 0, and no alive check is done here.
    /// </summary>
    private void CalcSkill_Revival(BaseData _self_data, BaseData _target_data, bool _passive, int _power)
    {
        int[] tmp_damage = new int[1];

        tmp_damage[0] = _target_data.CalcRevival(this, _power);

        CalcSkill_TempEntry(_passive, _self_data, _target_data, tmp_damage, false, true, false, false, (tmp_damage[0] > 0), false);
    }




    /// <summary>
    /// 技効果
    /// </summary>
    private void CalcSkill_TempEntry(bool _passive, BaseData _self_data, BaseData _target_data, int[] _values, bool _damage, bool _hp_recovary, bool _sp_recovary, bool _avoid, bool _revival, bool _after_revival)
    {
        // Passive results are tagged with the PassiveSkill id, and all others with 0, in the entry
        // added to m_calc_temp.
        int passive_player_id = 0;
        if(_passive) passive_player_id = (int)eCommonTempPlayerID.PassiveSkill;
        m_calc_temp.AddData(_self_data.GetSelfPlayer(), _self_data.GetSelfIndex(), passive_player_id, new sBattleCalcTempTarget(_target_data.GetSelfPlayer(), _target_data.GetSelfIndex(), _avoid, _damage, _hp_recovary, _sp_recovary, _revival, _after_revival));
    }




    // ゲーム進行に関するメソッドたち
    #region BattleProgress

    private void TurnCommandInitPrev()
    {
        // Every unit's passive command state is reset before any check is queued. The queue then
        // holds BattleStart on the first turn, or Turn_0 with Threshold_0 otherwise, followed by
        // Always and Flag, and processing then starts toward TurnEntry. The lambdas read exInt
        // when they run, not when they are queued.
        int i;

        // パッシブエントリーは、エントリー前に全て終わらせておく
        i = 0;
        for(; i < exInt[(int)eExValuesInt.PlayerNum]; i++)
        {
            PlayerDatas[i].Passive_CommandInitialize();
        }
        i = 0;
        for(; i < exInt[(int)eExValuesInt.EnemyNum]; i++)
        {
            EnemyDatas[i].Passive_CommandInitialize();
        }
        if(exBool[(int)eExValuesBool.FirstFlag])
        {
            Passive_Add_Proc(() => { return Passive_Check_All(ePassiveTiming.BattleStart, 0); });
        }
        else
        {
            Passive_Add_Proc(() => { return Passive_Check_All(ePassiveTiming.Turn_0, exInt[(int)eExValuesInt.Threshold_0]); });
        }
        Passive_Add_Proc(() => { return Passive_Check_All(ePassiveTiming.Always, 0); });
        Passive_Add_Proc(() => { return Passive_Check_All(ePassiveTiming.Flag, 0); });
        Passive_Proc_Start((int)eProceedID.TurnEntry);
    }

    #endregion
}
