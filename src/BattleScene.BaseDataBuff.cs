/*
 * Tracks one battle unit's buffs and status ailments, the action it is taking, and the event flags
 * its passive skills read. Buff kinds sit in a jagged slot grid grouped by GetArrayIndex,
 * alongside per-kind arrays (indexed by the eBuffKind value) for remaining turns, grant marks and
 * a one-update skip. Buff_SetActive is the entry point for granting: it checks death, resistance
 * and blocking, then stacks, adds or refreshes the kind. Buff_TurnUpdate ages held kinds, and the
 * Release methods remove them. The private initializers must run first, since every other method
 * indexes the arrays they allocate. Set methods in the passive section broadcast an event to all
 * entries of a 10x5 flag grid, and each entry is then read and cleared on its own.
 */
using System;
using UnityEngine;

public partial class BattleScene : BaseScene
{
    public partial class BaseData
    {
        /////////////////////////////////
        /////////////////////////////////

        //自動回復量
        public int GetAutoCureRecovary()
        {
            //回復量
            float r = 0f;

            //最大ＨＰ
            int hp_max = Status_GetHPMax();

            //キュアが有効か
            if (Buff_CheckActive(eBuffKind.AutoCure))
            {
                // AutoCure adds a flat 15% of max HP to the total, so a unit with 200 max HP gets
                // 30 here.
                r += (hp_max * 0.15f); //15％
            }

            //アイテム効果
            int item_auto_rec_id = Status_GetItemEffValue(ItemEffData.eItemEffKind.AutoRecovary);
            // The item effect value is read as a percentage of max HP: with 200 max HP, a value of
            // 10 adds 20, taking the total from 30 to 50. Zero or negative values add nothing.
            if (item_auto_rec_id > 0)
            {
                // hp_max is cast to float before multiplying, so fractions survive until the
                // single truncation at the return.
                r += ((float)hp_max * item_auto_rec_id / 100);
            }

            //回復量が減少するバフ
            if (r > 0 && Buff_CheckActive(eBuffKind.Curse))
            {
                // Curse keeps only a quarter of the total, so 50 becomes 12.5 and the return
                // truncates it to 12. The r > 0 guard skips this step when nothing is recovered.
                r -= (r * 0.75f); //75%
            }

            //小数点切り捨てでintへ
            return (int)r;
        }

        //ダメージ被ダメージ系計算結果取得
        public int GetReciveDamage()
        {
            // Returns the stored damage result as it stands; nothing is recalculated here.
            return recive_damage;
        }

        //回復被回復系計算結果取得
        public int GetReciveRecovary()
        {
            // Returns the stored recovery result without recalculating it.
            return recive_recovery;
        }

        //回復意図取得
        public int GetRecovaryIntend()
        {
            // Player units read row m_self_id of m_chara_i and enemies read the same row of
            // m_enemy_i, both at column 13. The three getters that follow differ only in the
            // column they read.
            if (m_self_player)
            {
                return LoadDataManager.Instance.m_chara_i[m_self_id, 13];
            }
            else
            {
                return LoadDataManager.Instance.m_enemy_i[m_self_id, 13];
            }
        }

        //防御意図取得
        public int GetGuardIntend()
        {
            // Same row choice as GetRecovaryIntend, reading column 12.
            if (m_self_player)
            {
                return LoadDataManager.Instance.m_chara_i[m_self_id, 12];
            }
            else
            {
                return LoadDataManager.Instance.m_enemy_i[m_self_id, 12];
            }
        }

        //バフ意図取得
        public int GetBufIntend()
        {
            // Same row choice, reading column 14.
            if (m_self_player)
            {
                return LoadDataManager.Instance.m_chara_i[m_self_id, 14];
            }
            else
            {
                return LoadDataManager.Instance.m_enemy_i[m_self_id, 14];
            }
        }

        //散らし意図取得
        public int GetDisturbIntend()
        {
            // Same row choice, reading column 15.
            if (m_self_player)
            {
                return LoadDataManager.Instance.m_chara_i[m_self_id, 15];
            }
            else
            {
                return LoadDataManager.Instance.m_enemy_i[m_self_id, 15];
            }
        }

        /////////////////////////////////
        // アクション情報（行動中のスキル名及びスキルに伴う攻撃順）
        /////////////////////////////////
        private void Action_Initialize()
        {
        }

        /// <summary>
        /// A passive action saves the current m_action_data as the previous action before
        /// overwriting it, so Action_Prev can restore the action it interrupted. Any other action
        /// records itself as the previous one, which makes a later Action_Prev a no-op.
        /// </summary>
        public void Action_Set(sBattleActionData _data)
        {
            if (_data.m_action_passvive)
            {
                m_action_prev = m_action_data;
            }
            else
            {
                m_action_prev = _data;
            }
            m_action_data = _data;
        }

        /// <summary>
        /// Restores the action saved by Action_Set. A second call in a row has the same effect as
        /// the first, because m_action_prev is not changed here.
        /// </summary>
        public void Action_Prev()
        {
            m_action_data = m_action_prev;
        }

        //モード取得
        public int GetAction()
        {
            // This getter and the ones below all read fields of the single stored m_action_data,
            // so they reflect the latest Action_Set or Action_Prev.
            return m_action_data.m_action_kind;
        }

        //ターゲット番号取得
        public int Action_GetTargetIndex()
        {
            return m_action_data.m_action_targetIndex;
        }

        //ターゲット全員チェック
        public bool Action_CheckTargetAll()
        {
            return m_action_data.m_action_targetAll;
        }

        //ターゲット種類チェック
        public bool Action_CheckTargetPlayer()
        {
            return m_action_data.m_action_targetPlayer;
        }

        //通常攻撃かどうか
        public bool Action_CheckNormalAttack()
        {
            return m_action_data.m_action_attack_normal;
        }

        //バフ散らしスキル？
        public bool Action_CheckSkill()
        {
            bool r = true;

            // XOR with true negates the passive flag, so this returns true exactly when the stored
            // action is not passive.
            return m_action_data.m_action_passvive ^ r;
        }

        //スキル番号取得
        public int Action_GetSkillID()
        {
            return m_action_data.m_action_id;
        }

        //計算タイプ取得
        public eSkillCalcType Action_GetCalcType()
        {
            return m_action_data.m_action_calcType;
        }

        //計算基礎値
        public int Action_GetSkillValue()
        {
            return m_action_data.m_action_value;
        }

        //戦闘不能者の選択かどうか
        public bool Action_CheckDeadSelect()
        {
            return m_action_data.m_dead_select;
        }

        /////////////////////////////////
        // BUFFとかステータス異常
        /////////////////////////////////

        private void Buff_Initialize()
        {
            //buffに使用する値
            int i = 0;
            // Six slot groups are built, each sized by Buf_GetArrayLength and filled with None. A
            // buff kind only ever occupies the group its GetArrayIndex returns.
            int j, l;
            for (; i < 6; ++i)
            {
                l = Buf_GetArrayLength(i);
                m_buffs[i] = new eBuffKind[l];

                for (j = 0; j < l; ++j)
                {
                    m_buffs[i][j] = eBuffKind.None;
                }
            }

            // The per-kind arrays are indexed by the eBuffKind value cast to int, so their size is
            // the enum's member count, independent of the slot layout.
            l = Util.GetEnumLength<eBuffKind>();
            m_buff_actives = new bool[l];
            m_buff_turns = new int[l];
            m_buff_turn_update_skip = new bool[l];

            // The arrays were just allocated, so this loop only sets the values they already hold
            // by default.
            i = 0;
            for (; i < l; ++i)
            {
                m_buff_actives[i] = false;
                m_buff_turns[i] = 0;
                m_buff_turn_update_skip[i] = false;
            }
        }

        //バフ取得
        public eBuffKind[][] Buff_Get()
        {
            // Returns the live grid rather than a copy, so any write a caller makes changes this
            // unit's buffs directly.
            return m_buffs;
        }

        //バフ発動情報取得
        public bool Buff_CheckActive(eBuffKind _e)
        {
            // A negative group index means the kind has no slot group, and such a kind never
            // counts as active. Otherwise only that one group is scanned.
            int i = _e.GetArrayIndex();
            if (i < 0)
            {
                return false;
            }

            int j, length;
            length = m_buffs[i].Length;
            for (j = 0; j < length; ++j)
            {
                if (m_buffs[i][j] == _e)
                {
                    return true;
                }
            }

            return false;
        }

        //バフを付与
        private bool Buff_Add(eBuffKind _e)
        {
            // Puts the kind into the first None slot of its group. It returns false when the group
            // is full or the kind has no group. There is no duplicate check, which is how stacks
            // are built from repeated calls.
            int i = _e.GetArrayIndex();
            if (i < 0)
            {
                return false;
            }

            int j, length;
            length = m_buffs[i].Length;
            for (j = 0; j < length; ++j)
            {
                if (m_buffs[i][j] == eBuffKind.None)
                {
                    m_buffs[i][j] = _e;
                    return true;
                }
            }

            return false;
        }

        //バフ付与
        //_next_update_skipがオンで付与者自身への付与なら、次回のターン更新を１回スキップする
        public bool Buff_SetActive(
            BattleScene _scene,
            eBuffKind _e,
            int _turn,
            int _value,
            bool _next_update_skip = false,
            bool _user_player = false,
            int _user_index = -1
        )
        {
            //既に倒されている場合は付与を抑止
            if (!CheckAlive())
            {
                // A dead unit gets nothing: false comes back before any resistance roll or flag
                // change.
                return false;
            }

            int i = _e.GetArrayIndex();
            if (i < 0)
            {
                return false;
            }

            //弱体系だったら跳ね返し判定
            if (_e.CheckWeak())
            {
                // Here success means the debuff is blocked. Immune blocks every weakening kind
                // outright, and Jam is blocked on any unit not of the Machine tribe. Only when
                // neither applies is the random resistance roll made.
                bool success = false;

                //ブロック
                if (Buff_CheckActive(eBuffKind.Immune))
                {
                    success = true;
                }
                //メカ属性のみジャム効果発動
                if (success == false && _e == eBuffKind.Jam && !Status_CheckTribe(eTribeKind.Machine))
                {
                    success = true;
                }

                if (!success)
                {
                    // The resistance chance, in percent, is summed from four parts: the unit's
                    // split value, the passive general weak resistance, the enemy table entry for
                    // this kind (enemies only), and any passive resistance mapped to this kind by
                    // GetResistKind.
                    int split_pow = Status_GetSplitValue(_scene);

                    //パッシブ：弱体耐性
                    int pass_eff = _scene.Passive_ActiveList_CheckEffValue(
                        eSkillEff.C_ResistWeak,
                        m_self_player,
                        m_ctrl_index);

                    split_pow += pass_eff;

                    //敵：弱体耐性
                    if (!GetSelfPlayer())
                    {
                        split_pow += LoadDataManager.Instance.Enemy_GetWeakResist(GetSelfID(), _e);
                    }

                    //スキル耐性
                    eSkillEff e_resist = _e.GetResistKind();
                    if (e_resist != eSkillEff.None_0)
                    {
                        int pass_kind = _scene.Passive_ActiveList_CheckEffValue(
                            e_resist,
                            m_self_player,
                            m_ctrl_index);
                        split_pow += pass_kind;
                    }

                    // Random.Range with int arguments returns 0 to 99, so split_pow works as a
                    // direct percentage. A value of 30 resists about 30 of every 100 tries, 100 or
                    // more always resists, and 0 or less never does.
                    if (UnityEngine.Random.Range(0, 100) < split_pow)   //跳ね返し判定
                    {
                        success = true;
                    }
                }

                if (success)
                {
                    // A blocked debuff is logged in the active list as -1, and the grant fails
                    // with slots, turns and flags left untouched.
                    AddBuffActiveList(-1);
                    return false;
                }
            }

            //強化系だったら効果阻害
            if (_e.CheckStrength())
            {
                //ブランド
                if (Buff_CheckActive(eBuffKind.Brand))
                {
                    // While Brand or Runaway is active, no strengthening kind can be granted.
                    return false;
                }

                //退却の遂行
                if (Buff_CheckActive(eBuffKind.Runaway))
                {
                    return false;
                }
            }

            bool l_active = false;

            // kind indexes the per-kind arrays, while i above is the slot group.
            int kind = (int)_e;

            if (_e.CheckStack())
            {
                // Stackable kinds take one slot per stack, so a _value of 3 calls Buff_Add three
                // times in all. Only the first call decides whether the grant counts; later calls
                // stop quietly once the group is full.
                l_active = Buff_Add(_e);

                //ばふ効果が２以上だった場合はスタック重複で付与
                if (_value > 1)
                {
                    for (int i2 = 0; i2 < _value - 1; ++i2)
                    {
                        Buff_Add(_e);
                    }
                }
            }
            else
            {
                // A non-stacking kind that is already held is never added twice; it is only
                // refreshed when the turn rule allows. With GetTurnOverSign set, a stored 2 and a
                // new 3 refresh (2 <= 3), but a stored 4 does not. Without the sign the comparison
                // flips, so a stored 4 and a new 3 refresh.
                if (Buff_CheckActive(_e))
                {
                    if (_e.GetTurnOverSign())
                    {
                        if (m_buff_turns[kind] <= _turn)
                        {
                            l_active = true;
                        }
                    }
                    else
                    {
                        if (m_buff_turns[kind] >= _turn)
                        {
                            l_active = true;
                        }
                    }
                }
                else
                {
                    l_active = Buff_Add(_e);
                }
            }

            if (l_active)
            {
                // On success the kind is logged and its turn counter is overwritten with _turn,
                // not added to. The skip flag is cleared first, so an older skip does not carry
                // into the new grant.
                AddBuffActiveList((int)_e);

                m_buff_active = true;           //バフ付与が有ったフラグ
                m_buff_actives[kind] = true;    //この状態異常が付与されたフラグ
                m_buff_turns[kind] = _turn;     //付与ターン管理
                m_buff_turn_update_skip[kind] = false; //次ターン更新回避判定管理（trueなら次ターン更新を回避する意味になる）

                //付与時にターン更新スキップ
                if (_next_update_skip)
                {
                    // The one-update skip applies only when the kind allows it and this unit is
                    // the caster, matched by side and index. Granting to any other unit leaves the
                    // flag false.
                    if (!_e.CheckTurnSkipCancel())
                    {
                        if (GetSelfPlayer() == _user_player && GetSelfIndex() == _user_index)
                        {
                            m_buff_turn_update_skip[kind] = true;
                        }
                    }
                }

                //付与時の個別処理
                switch (_e)
                {
                    case eBuffKind.AutoRevival:
                        // The raw _value is kept as the revival rate; no conversion is applied.
                        m_buff_revivalRate = _value; //自動復活率管理
                        break;
                    case eBuffKind.Shield:
                        // The shield is a percentage of max HP at the moment of granting. With 300
                        // max HP and a _value of 20 it is 60, and later changes to max HP do not
                        // alter it.
                        m_buff_shieldValue = (int)((float)Status_GetHPMax() * _value / 100); //自動シールド生成
                        break;
                    case eBuffKind.Runaway:
                        if (_e == eBuffKind.Runaway)
                        {
                            // This clears any earlier failure mark, so a new Runaway starts with
                            // nothing pending for Buff_GetRunawayLost.
                            m_buff_runawayLost = false; //失敗管理フラグリセット
                        }

                        // Granting Runaway walks every enum value and calls Buff_Release on each
                        // strengthening kind except Runaway itself. Other strength buffs are
                        // stripped along with their turns, and each call also sets
                        // m_buff_turnActive.
                        int len = Util.GetEnumLength<eBuffKind>();
                        eBuffKind e_2;
                        for (int i2 = 0; i2 < len; i2++) //全強化バフ分解除
                        {
						    e_2 = (eBuffKind)i2;
						    if (!e_2.CheckStrength()) //強化バフじゃなければ飛ばす
						    {
							    continue;
						    }

                            //退却自身は解除しない
						    if (_e == eBuffKind.Runaway && e_2 == eBuffKind.Runaway)
						    {
							    continue;
						    }
						    Buff_Release(e_2);
					    }
					    break;
                }
            }
            // Returns true only when a slot was taken or a held kind was refreshed. Blocked,
            // resisted, full and dead cases all return false.
            return l_active;
        }

        //バフターン取得
        public int Buff_GetTurn(int _index)
        {
            // _index is an eBuffKind value cast to int. The counter is kept per kind, not per
            // slot.
            return m_buff_turns[_index];
        }

        //更新取得
        public bool Buff_CheckNeedUpdateSprite()
        {
            // True when a grant or a turn change has happened since the last Buff_Clear.
            return m_buff_active || m_buff_turnActive;
        }

        //ステータス変化取得
        public bool Buff_CheckNeedMessage()
        {
            // Only grants request a message; turn changes or releases on their own do not.
            return m_buff_active;
        }

        //ステータス解除
        public void Buff_Clear()
        {
            // Resets only the change flags. Held slots, turn counters and skip flags stay, so this
            // opens a new reporting window rather than removing any buff.
            m_buff_active = false;
            m_buff_turnActive = false;

            int length = m_buff_actives.Length;
            for (int i = 0; i < length; ++i)
            {
                m_buff_actives[i] = false;
            }
        }

        //バフ解除
        public void Buff_Release(eBuffKind _e)
        {
            // The turn-change flag and the zeroed counter are set even when the kind is not held.
            int kind = (int)_e;

            m_buff_turnActive = true;   //ターン変化が有ったフラグ
            m_buff_turns[kind] = 0;     //指定したバフの残りターンを０に初期化

            // Every slot holding the kind in its group is cleared, so a stacked kind loses all of
            // its stacks in one call.
            int ci = _e.GetArrayIndex();    //１次元目
            int j, length;
            length = m_buffs[ci].Length;
            for (j = 0; j < length; ++j)    //上記で指定された次元の二次元目をループし
            {
                if (_e == m_buffs[ci][j])   //二次元目の中身と指定した状態異常と一致する場合
                {
                    if (_e == eBuffKind.Runaway) //解除対象が退却だった場合は退却失敗フラグをオンにする
                    {
                        // Removing Runaway this way marks it as failed. Buff_GetRunawayLost
                        // reports that mark once and then clears it.
                        m_buff_runawayLost = true;
                    }
                    m_buffs[ci][j] = eBuffKind.None; //指定した状態異常を消す
                }
            }
        }

        //全バフ解除
        public void Buff_AllRelease()
        {
            int i, j, length;
            // Buff_Release clears every slot of a kind, so later copies of the same kind are
            // already None when the loop reaches them and get skipped.
            length = m_buffs.GetLength(0);
            int length2;
            for (i = 0; i < length; ++i)
            {
                length2 = m_buffs[i].Length;
                for (j = 0; j < length2; ++j)
                {
                    //なにも無ければ
                    if (m_buffs[i][j] == eBuffKind.None)
                    {
                        continue;
                    }

                    Buff_Release(m_buffs[i][j]);
                }
            }
        }

        //弱体解除
        public void Buff_ReleaseWeak(int _release_count)
        {
            int i, j, length;
            length = m_buffs.GetLength(0);
            int length2;
            for (i = 0; i < length; ++i)
            {
                length2 = m_buffs[i].Length;
                for (j = 0; j < length2; ++j)
                {
                    // The count is checked before each slot, so a count of 0 or less removes
                    // nothing. Each release removes one kind with all its stacks but lowers the
                    // count by only one. With a count of 2, the first two weakening kinds found in
                    // group and slot order are removed.
                    if (_release_count <= 0)
                    {
                        return;
                    }

                    //なにも無ければ
                    if (m_buffs[i][j] == eBuffKind.None)
                    {
                        continue;
                    }

                    //弱体じゃなければ
                    if (!m_buffs[i][j].CheckWeak())
                    {
                        continue;
                    }

                    Buff_Release(m_buffs[i][j]);
                    --_release_count;
                }
            }
        }

        //強化解除
        public void Buff_ReleaseStrength(int _release_count)
        {
            // Same walk and counting as Buff_ReleaseWeak, but it selects strengthening kinds.
            int i, j, length;
            length = m_buffs.GetLength(0);
            int length2;
            for (i = 0; i < length; ++i)
            {
                length2 = m_buffs[i].Length;
                for (j = 0; j < length2; ++j)
                {
                    if (_release_count <= 0)
                    {
                        return;
                    }

                    //なにも無ければ
                    if (m_buffs[i][j] == eBuffKind.None)
                    {
                        continue;
                    }

                    //強化じゃなければ
                    if (!m_buffs[i][j].CheckStrength())
                    {
                        continue;
                    }

                    Buff_Release(m_buffs[i][j]);
                    --_release_count;
                }
            }
        }

        //ターン更新
        public void Buff_TurnUpdate()
        {
            int i, j, length;
            length = m_buffs.GetLength(0);
            int length2;
            for (i = 0; i < length; ++i)
            {
                length2 = m_buffs[i].Length;
                for (j = 0; j < length2; ++j)
                {
                    if (m_buffs[i][j] == eBuffKind.None)
                    {
                        continue;
                    }

                    //ターン減算に関係ないタイプ
                    if (m_buffs[i][j].CheckTurnCancel())
                    {
                        // Kinds for which CheckTurnCancel is true never age here; they leave only
                        // through release or Buff_TurnAdd.
                        continue;
                    }

                    int k = (int)m_buffs[i][j];

                    //スルーならスルー解除
                    if (m_buff_turn_update_skip[k])
                    {
                        // The skip flag set by Buff_SetActive absorbs exactly one update: it is
                        // cleared here without touching the counter. A self-cast buff granted for
                        // 3 turns therefore still shows 3 after the first update.
                        m_buff_turn_update_skip[k] = false;
                        continue;
                    }

                    // This flag is set only when a counter actually moves.
                    m_buff_turnActive = true;   //ターン変化が有ったフラグ

                    // ターン経過
                    m_buff_turns[k]--;
                    // The counter belongs to the kind, so every occupied slot of that kind
                    // decrements the same counter during a pass. A slot is freed only when the
                    // counter reaches exactly zero.
                    if (m_buff_turns[k] == 0)
                    {
                        m_buffs[i][j] = eBuffKind.None;
                    }
                }
            }
        }

        //ターン増減
        public void Buff_TurnAdd(eBuffKind _e, int _count)
        {
            int kind = (int)_e;

            m_buff_turnActive = true;
            // _count may be negative. With 2 turns left, -3 gives -1 and every slot of the kind is
            // removed; +2 gives 4 and the slots stay. The counter changes even when the kind is
            // not held.
            m_buff_turns[kind] += _count;

            //増減した結果０以下なら解除
            if (m_buff_turns[kind] <= 0)
            {
                //解除
                int i = _e.GetArrayIndex();
                int length = m_buffs[i].Length;
                for (int j = 0; j < length; ++j)
                {
                    if (_e == m_buffs[i][j])
                    {
                        m_buffs[i][j] = eBuffKind.None;
                    }
                }
            }
        }

        //バフスタック数取得
        public int Buff_GetStackCount(eBuffKind _e)
        {
            if (!_e.CheckStack())
            {
                // Non-stacking kinds report 0 even when active, so this cannot serve as a presence
                // check for them.
                return 0;
            }

            int count = 0;
            int i = _e.GetArrayIndex();
            int length = m_buffs[i].Length;
            for (int j = 0; j < length; ++j)
            {
                if (_e == m_buffs[i][j])
                {
                    count++;
                }
            }
            return count;
        }

        //行動を停止するバフの取得（行動できない系バフ）
        public eBuffKind Buff_GetActiveStop()
        {
            //ファント、スリープの順に判定
            if (Buff_CheckActive(eBuffKind.Faint))
            {
                // Faint is checked before Sleep, so a unit with both reports Faint. None means
                // neither stopping ailment is present.
                return eBuffKind.Faint;
            }
            if (Buff_CheckActive(eBuffKind.Sleep))
            {
                return eBuffKind.Sleep;
            }
            return eBuffKind.None;
        }

        //退却失敗フラグ取得（取得時にリセットする）
        public bool Buff_GetRunawayLost()
        {
            // Read-and-reset: a second call returns false unless Runaway has been released again
            // in between.
            bool lost = m_buff_runawayLost;
            m_buff_runawayLost = false;
            return lost;
        }

        /// <summary>
        /// Returns at the first weakening slot it finds; Buff_GetWeakCount does the full count.
        /// </summary>
        public bool Buff_CheckActiveWeak()
        {
            int i, j, length;
            length = m_buffs.GetLength(0);
            int length2;
            for (i = 0; i < length; ++i)
            {
                length2 = m_buffs[i].Length;
                for (j = 0; j < length2; ++j)
                {
                    //なにも無ければ
                    if (m_buffs[i][j] == eBuffKind.None)
                    {
                        continue;
                    }

                    //弱体状態なら
                    if (m_buffs[i][j].CheckWeak())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        //弱体化数の取得
        public int Buff_GetWeakCount()
        {
            // Counts slots, not kinds, so a weakening kind stacked three times adds 3.
            // Buff_ReleaseWeak, by contrast, spends one count on that kind.
            int i, j, length;
            length = m_buffs.GetLength(0);
            int length2;
            int count = 0;
            for (i = 0; i < length; ++i)
            {
                length2 = m_buffs[i].Length;
                for (j = 0; j < length2; ++j)
                {
                    //なにも無ければ
                    if (m_buffs[i][j] == eBuffKind.None)
                    {
                        continue;
                    }

                    //弱体状態なら数える
                    if (m_buffs[i][j].CheckWeak())
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Strengthening counterpart of Buff_CheckActiveWeak; it returns at the first strengthening
        /// slot.
        /// </summary>
        public bool Buff_CheckActiveStrength()
        {
            int i, j, length;
            length = m_buffs.GetLength(0);
            int length2;
            for (i = 0; i < length; ++i)
            {
                length2 = m_buffs[i].Length;
                for (j = 0; j < length2; ++j)
                {
                    //なにも無ければ
                    if (m_buffs[i][j] == eBuffKind.None)
                    {
                        continue;
                    }

                    //強化状態なら
                    if (m_buffs[i][j].CheckStrength())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Counts strengthening slots, with every stack counted on its own.
        /// </summary>
        public int Buff_GetStrengthCount()
        {
            int i, j, length;
            length = m_buffs.GetLength(0);
            int length2;
            int count = 0;
            for (i = 0; i < length; ++i)
            {
                length2 = m_buffs[i].Length;
                for (j = 0; j < length2; ++j)
                {
                    //なにも無ければ
                    if (m_buffs[i][j] == eBuffKind.None)
                    {
                        continue;
                    }

                    //強化状態なら数える
                    if (m_buffs[i][j].CheckStrength())
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        //反射状態かどうか
        public bool Buff_GetReflectActive()
        {
            return m_buff_reflectActive;
        }

        //いきり立ち状態かどうか
        public bool Buff_GetRageActive()
        {
            return m_buff_rageActive;
        }

        //反射ダメージ量取得
        public int Buff_GetReflectDamage()
        {
            // The stored total collects every Buff_ReflectSet since the last
            // Buff_ReflectInitialize. Reading it applies CalcDamageBuff to the whole sum without
            // changing what is stored.
            int dmg = m_buff_reflectDamage;

            //反射への威力カット適用
            dmg = CalcDamageBuff(dmg);

            return dmg;
        }

        //いきり立ち攻撃ダメージ量取得
        public int Buff_GetRageDamage()
        {
            // Like the reflect total: the accumulated rage damage passes through CalcDamageBuff on
            // each read, and the stored value stays as it was.
            int dmg = m_buff_rageDamage;

            //威力カット適用
            dmg = CalcDamageBuff(dmg);

            return dmg;
        }

        //反射フラグとダメージ量初期化
        public void Buff_ReflectInitialize()
        {
            // Must run before a new accumulation starts; otherwise Buff_ReflectSet keeps adding to
            // the old total and the active flag stays on.
            m_buff_reflectActive = false;
            m_buff_reflectDamage = 0;
        }

        //いきり立ちフラグとダメージ量初期化
        public void Buff_RageInitialize()
        {
            // Starts a new rage window by clearing both the flag and the stored total.
            m_buff_rageActive = false;
            m_buff_rageDamage = 0;
        }

        //反射フラグをオンにしダメージ量を足す
        public void Buff_ReflectSet(int _damage)
        {
            // Hits within one window add up, so 40 then 25 gives a stored 65.
            m_buff_reflectActive = true;
            m_buff_reflectDamage += _damage;
        }

        //いきり立ちフラグをオンにしダメージ量を足す
        public void Buff_RageSet(int _damage)
        {
            // Same accumulation as Buff_ReflectSet: 30 and then 15 store 45.
            m_buff_rageActive = true;
            m_buff_rageDamage += _damage;
        }

        /////////////////////////////////
        // パッシブ
        /////////////////////////////////

        //初期化
        private void Passive_Initialize()
        {
            // The passive slots are five IDs, each with two counters and two use flags. -1 marks
            // both an empty ID slot and a missing quest ID.
            int i, j, k;
            LoadDataManager l_instance = LoadDataManager.Instance;

            //パッシブ情報を初期化
            for (i = 0; i < 5; i++)
            {
                m_passiveIDs[i] = -1;
                m_passive_acieves[i] = -1;
                for (j = 0; j < 2; j++)
                {
                    m_passiveCounts[i, j] = 0;
                    m_passive_now_turn_use[i, j] = false;
                }
            }

            //パッシブ発動フラグの領域確保
            m_passiveFlags = new sBattlePassiveFlagData[10, 5];
            // Each entry of the 10x5 flag grid gets its arrays allocated once here and is then
            // reset. Set methods below write every entry, while each reader checks and clears only
            // its own entry.
            for (i = 0; i < 10; ++i)
            {
                for (j = 0; j < 5; ++j)
                {
                    m_passiveFlags[i, j].AllocArray(); //配列の割り当て
                    m_passiveFlags[i, j].Initialize(); //配列の中身を初期化
                }
            }

            //ここから各キャラに編成したメインスキルをパッシブのスキルとして割り振る
            //キャラ
            if (m_self_player)
            {
                SaveDataManager l_save_instance = SaveDataManager.Instance;
                int lv = 0; //レベル管理
                // Learn_GetLearnID is called repeatedly with the character's saved level and a ref
                // lv carried between calls, until it returns -1. Each ID it returns fills the next
                // slot along with its quest ID.
                int cur_level = l_save_instance.Chara_GetLevel(m_self_id);
                k = 0;

                while (true)
                {
                    //習得済みスキルの取得
                    j = l_instance.Learn_GetLearnID(m_self_id, true, cur_level, ref lv);
                    if (j == -1)
                    {
                        break;
                    }

                    //使用するスキルをキャラ所持パッシブ配列へ登録
                    m_passiveIDs[k] = j;

                    //スキルに紐付く達成条件のクエストIDを登録
                    m_passive_acieves[k] = l_instance.Learn_GetQuestID(m_self_id, true, j);
                    k++;
                }

                //装備品の特技を配列の後ろに登録する
                for (i = 0; i < 2; i++)
                {
                    // Equipment slots 6 and 7 add their IDs after the learned skills. Their quest
                    // ID is never set, so m_passive_acieves stays -1 for them. Empty equipment
                    // slots are skipped.
                    j = l_save_instance.Chara_GetEquipID(m_self_id, 6 + i);
                    if (j == -1)
                    {
                        continue;
                    }
                    m_passiveIDs[k] = j;
                    k++;
                }
            }
            //エネミー
            else
            {
                // Enemies copy their five table entries and skip -1, so filled IDs are packed to
                // the front. A row of -1, 12, -1, 7, -1 becomes 12 and 7 in slots 0 and 1.
                k = 0;
                for (i = 0; i < 5; i++)
                {
                    //習得済みスキルの取得
                    j = l_instance.m_enemy_passive[m_self_id, i];
                    if (j == -1)
                    {
                        continue;
                    }

                    //使用するスキルをエネミー所持パッシブ配列へ登録
                    m_passiveIDs[k] = j;
                    k++;
                }
            }
        }

        //パッシブ初期化処理（メインコマンド決定中に実行される処理）
        public void Passive_CommandInitialize()
        {
            //このターンにパッシブが使われるかどうか初期化
            Passive_ResetNowTurnUse();
        }

        //ターン演算データ初期化
        private void Passive_TurnInitialize()
        {
            // Resets every flag entry in place, without the AllocArray step that
            // Passive_Initialize performs.
            for (int k = 0; k < 10; ++k)
            {
                for (int i = 0; i < 5; ++i)
                {
                    m_passiveFlags[k, i].Initialize(); //パッシブ用の配列の中身を初期化
                }
            }
        }


        //行動パッシブのIDを配列で取得
        public int[] Passive_GetIDs()
        {
            // Returns the live array, so writes by a caller change this unit's passive IDs.
            return m_passiveIDs;
        }

        //行動パッシブ取得
        public int Passive_GetID(int _index)
        {
            return m_passiveIDs[_index];
        }

        //行動パッシブ設定
        public void Passive_SetID(int _index, int _passive_id)
        {
            // Overwrites the slot; the quest ID stored at the same index is left unchanged.
            m_passiveIDs[_index] = _passive_id;
        }

        //行動パッシブのカウント加算
        public void Passive_AddCount(int _index, int _data_count)
        {
            // _data_count picks one of the two counters, 0 or 1. Counts only rise here, and
            // Passive_Initialize is what zeroes them.
            m_passiveCounts[_index, _data_count]++;
        }

        //行動パッシブのカウント取得
        public int Passive_GetCount(int _index, int _data_count)
        {
            return m_passiveCounts[_index, _data_count];
        }

        //行動パッシブが行動用に選択されているか？の判定を初期化
        private void Passive_ResetNowTurnUse()
        {
            for (int i = 0; i < 5; ++i)
            {
                for (int j = 0; j < 2; ++j)
                {
                    // Clears the use flags. Passive_CommandInitialize calls this once per command
                    // decision, so marks never outlive that phase.
                    m_passive_now_turn_use[i, j] = false;
                }
            }
        }

        //行動パッシブが行動用に選択されているか？の判定セット
        public void Passive_SetNowTurnUse(int _index, int _data_count)
        {
            // Marks one of the two data entries of a passive slot as chosen for the current turn.
            m_passive_now_turn_use[_index, _data_count] = true;
        }

        //行動パッシブが行動用に選択されているか？の判定取得
        public bool Passive_GetNowTurnUse(int _index, int _data_count)
        {
            return m_passive_now_turn_use[_index, _data_count];
        }

        /////////////////////////////////
        // 攻撃セットされる時
        /////////////////////////////////

        //攻撃セットされる時
        //_type:0=指定なし、1=通常攻撃、2=物理攻撃、3=魔法攻撃
        public void Passive_SetAttack_Set(int _type)
        {
            //全部にセット
            for (int i = 0; i < 10; ++i)
            {
                for (int j = 0; j < 5; ++j)
                {
                    // Broadcasts the event to every entry of the grid. The type is ORed into a
                    // mask, so several events in one turn accumulate instead of replacing each
                    // other.
                    m_passiveFlags[i, j].m_attack_set = true;
                    m_passiveFlags[i, j].m_attack_set_type |= _type;
                }
            }
        }

        //攻撃セットされる時チェック
        public bool Passive_GetAttack_Set(int _value, int _index_0, int _index_1)
        {
            //その人が攻撃対象になったかどうか
            if (!m_passiveFlags[_index_0, _index_1].m_attack_set)
            {
                return false;
            }

            //但し書きが無い場合
            if (_value == 0)
            {
                return true;
            }

            //但し書きが有る場合
            if ((m_passiveFlags[_index_0, _index_1].m_attack_set_type & (1 << (_value - 1))) > 0)
            {
                // _value 0 accepts any set flag; otherwise the check tests bit _value-1 of the
                // mask. After Passive_SetAttack_Set(2), a _value of 2 tests 1<<1 = 2 and passes,
                // while a _value of 1 tests 1 and fails.
                return true;
            }

            return false;
        }

        public void Passive_ClearAttack_Set(int _index_0, int _index_1)
        {
            // Clears one entry only; the other entries still see the event until they clear it
            // themselves.
            m_passiveFlags[_index_0, _index_1].m_attack_set = false;
            m_passiveFlags[_index_0, _index_1].m_attack_set_type = 0;
        }

        /////////////////////////////////
        // 攻撃されるか
        /////////////////////////////////

        //攻撃される時
        //_type:0=指定なし、1=通常攻撃、2=物理攻撃、3=魔法攻撃
        public void Passive_SetAttack_Get(int _type)
        {
            //全部にセット
            for (int i = 0; i < 10; ++i)
            {
                for (int j = 0; j < 5; ++j)
                {
                    m_passiveFlags[i, j].m_attack_get = true;
                    // Same broadcast as Passive_SetAttack_Set, but for the being-attacked event
                    // and its own mask.
                    m_passiveFlags[i, j].m_attack_get_type |= _type;
                }
            }
        }

        //攻撃される時チェック
        public bool Passive_GetAttack_Get(int _value, int _index_0, int _index_1)
        {
            //その人が攻撃対象になったかどうか
            if (!m_passiveFlags[_index_0, _index_1].m_attack_get)
            {
                return false;
            }

            //但し書きが無い場合
            if (_value == 0)
            {
                return true;
            }

            //但し書きが有る場合
            if ((m_passiveFlags[_index_0, _index_1].m_attack_get_type & (1 << (_value - 1))) > 0)
            {
                // Same bit test as Passive_GetAttack_Set, applied to the being-attacked mask.
                return true;
            }

            return false;
        }

        public void Passive_ClearAttack_Get(int _index_0, int _index_1)
        {
            // Resets one entry's being-attacked flag and mask; other entries are untouched.
            m_passiveFlags[_index_0, _index_1].m_attack_get = false;
            m_passiveFlags[_index_0, _index_1].m_attack_get_type = 0;
        }

        /////////////////////////////////
        // 倒される目前か？
        /////////////////////////////////

        //倒される目前のセット
        //_type:0=指定なし、1=通常攻撃、2=物理攻撃、3=魔法攻撃
        public void Passive_SetKillTarget(int _index, int _type)
        {
            //全部にセット
            for (int i = 0; i < 10; ++i)
            {
                for (int j = 0; j < 5; ++j)
                {
                    m_passiveFlags[i, j].m_kill_target = true;
                    m_passiveFlags[i, j].m_kill_type |= _type;
                    // Every entry also stores _index in m_kinn_index, and each later call
                    // overwrites it, while the type keeps accumulating in the mask.
                    m_passiveFlags[i, j].m_kinn_index = _index;
                }
            }
        }

        //倒される目前のチェック
        public bool Passive_GetKillTarget(int _value, int _index_0, int _index_1)
        {
            //その人が攻撃対象になったかどうか
            if (!m_passiveFlags[_index_0, _index_1].m_kill_target)
            {
                return false;
            }

            //但し書きが無い場合
            if (_value == 0)
            {
                return true;
            }

            //但し書きが有る場合
            if ((m_passiveFlags[_index_0, _index_1].m_kill_type & (1 << (_value - 1))) > 0)
            {
                // Bit test on the kill mask, with the same rule as the other typed checks.
                return true;
            }

            return false;
        }

        public void Passive_ClearKillTarget(int _index_0, int _index_1)
        {
            m_passiveFlags[_index_0, _index_1].m_kill_target = false;
            // Clears the flag and mask of one entry but leaves its m_kinn_index as it was.
            m_passiveFlags[_index_0, _index_1].m_kill_type = 0;
        }

        /////////////////////////////////
        // 倒されたか
        /////////////////////////////////

        //倒されたかどうかのセット
        public void Passive_SetDead()
        {
            //全部にセット
            for (int i = 0; i < 10; ++i)
            {
                for (int j = 0; j < 5; ++j)
                {
                    // The death event has no type mask; each entry only gets a plain flag.
                    m_passiveFlags[i, j].m_dead = true;
                }
            }
        }

        //倒されたかどうかのチェック
        public bool Passive_GetDead(int _index_0, int _index_1)
        {
            return m_passiveFlags[_index_0, _index_1].m_dead;
        }

        //倒されたかどうかのクリア
        public void Passive_ClearDead(int _index_0, int _index_1)
        {
            // Clears one entry's death flag; other entries still see the event.
            m_passiveFlags[_index_0, _index_1].m_dead = false;
        }

        /////////////////////////////////
        // 復活したか
        /////////////////////////////////

        //復活したかどうかのセット
        public void Passive_SetRevival()
        {
            //全部にセット
            for (int i = 0; i < 10; ++i)
            {
                for (int j = 0; j < 5; ++j)
                {
                    // Plain broadcast flag for the revival event, with no type.
                    m_passiveFlags[i, j].m_revival = true;
                }
            }
        }

        //復活したかどうかのチェック
        public bool Passive_GetRevival(int _index_0, int _index_1)
        {
            return m_passiveFlags[_index_0, _index_1].m_revival;
        }

        //復活したかどうかのクリア
        public void Passive_ClearRevival(int _index_0, int _index_1)
        {
            m_passiveFlags[_index_0, _index_1].m_revival = false;
        }

        /////////////////////////////////
        ///防御した時発動パッシブ用
        /////////////////////////////////

        //防御した時フラグセット
        public void Passive_SetGuard()
        {
            //全部にセット
            for (int i = 0; i < 10; ++i)
            {
                for (int j = 0; j < 5; ++j)
                {
                    // Plain broadcast flag for guarding, set on every entry.
                    m_passiveFlags[i, j].m_guard = true;
                }
            }
        }

        //防御のチェック
        public bool Passive_GetGuard(int _index_0, int _index_1)
        {
            return m_passiveFlags[_index_0, _index_1].m_guard;
        }

        //防御のクリア
        public void Passive_ClearGuard(int _index_0, int _index_1)
        {
            m_passiveFlags[_index_0, _index_1].m_guard = false;
        }

        /////////////////////////////////
        // クリティカルセットされる時
        /////////////////////////////////

        //クリティカルセットされる時
        //_type:0=指定なし、1=通常攻撃、2=物理攻撃、3=魔法攻撃
        public void Passive_SetCritical_Set(int _type)
        {
            //全部にセット
            for (int i = 0; i < 10; ++i)
            {
                for (int j = 0; j < 5; ++j)
                {
                    m_passiveFlags[i, j].m_critical_set = true;
                    // Typed broadcast for the critical-dealt event, accumulating into its own
                    // mask.
                    m_passiveFlags[i, j].m_critical_set_type |= _type;
                }
            }
        }

        //クリティカルセットされる時チェック
        public bool Passive_GetCritical_Set(int _value, int _index_0, int _index_1)
        {
            //その人が攻撃対象になったかどうか
            if (!m_passiveFlags[_index_0, _index_1].m_critical_set)
            {
                return false;
            }

            //但し書きが無い場合
            if (_value == 0)
            {
                return true;
            }

            //但し書きが有る場合
            if ((m_passiveFlags[_index_0, _index_1].m_critical_set_type & (1 << (_value - 1))) > 0)
            {
                // Bit test on the critical-dealt mask: _value 3 tests 1<<2 = 4.
                return true;
            }

            return false;
        }

        public void Passive_ClearCritical_Set(int _index_0, int _index_1)
        {
            m_passiveFlags[_index_0, _index_1].m_critical_set = false;
            m_passiveFlags[_index_0, _index_1].m_critical_set_type = 0;
        }

        /////////////////////////////////
        // クリティカルされるか
        /////////////////////////////////

        //クリティカルされる時
        //_type:0=指定なし、1=通常攻撃、2=物理攻撃、3=魔法攻撃
        public void Passive_SetCritical_Get(int _type)
        {
            //全部にセット
            for (int i = 0; i < 10; ++i)
            {
                for (int j = 0; j < 5; ++j)
                {
                    m_passiveFlags[i, j].m_critical_get = true;
                    // Typed broadcast for the critical-received event, kept apart from the
                    // critical-dealt mask.
                    m_passiveFlags[i, j].m_critical_get_type |= _type;
                }
            }
        }

        //クリティカルされる時チェック
        public bool Passive_GetCritical_Get(int _value, int _index_0, int _index_1)
        {
            //その人が対象になったかどうか
            if (!m_passiveFlags[_index_0, _index_1].m_critical_get)
            {
                return false;
            }

            //但し書きが無い場合
            if (_value == 0)
            {
                return true;
            }

            //但し書きが有る場合
            if ((m_passiveFlags[_index_0, _index_1].m_critical_get_type & (1 << (_value - 1))) > 0)
            {
                return true;
            }

            return false;
        }

        public void Passive_ClearCritical_Get(int _index_0, int _index_1)
        {
            m_passiveFlags[_index_0, _index_1].m_critical_get = false;
            m_passiveFlags[_index_0, _index_1].m_critical_get_type = 0;
        }

        /////////////////////////////////
        // 回避した時発動パッシブ用(回避が発生する状態はミス扱いだが表記は回避として区別する。)
        /////////////////////////////////

        //回避した時フラグセット
        //_type:0=指定なし、1=通常攻撃、2=物理攻撃、3=魔法攻撃
        public void Passive_SetAvoid_Set(int _type)
        {
            //全部にセット
            for (int i = 0; i < 10; ++i)
            {
                for (int j = 0; j < 5; ++j)
                {
                    m_passiveFlags[i, j].m_avoid_set = true;
                    // Typed broadcast for the avoided event.
                    m_passiveFlags[i, j].m_avoid_set_type |= _type;
                }
            }
        }

        //回避した時チェック
        public bool Passive_GetAvoid_Set(int _value, int _index_0, int _index_1)
        {
            //その人が回避したかどうか
            if (!m_passiveFlags[_index_0, _index_1].m_avoid_set)
            {
                return false;
            }

            //但し書きが無い場合
            if (_value == 0)
            {
                return true;
            }

            //但し書きが有る場合
            if ((m_passiveFlags[_index_0, _index_1].m_avoid_set_type & (1 << (_value - 1))) > 0)
            {
                return true;
            }

            return false;
        }

        public void Passive_ClearAvoid_Set(int _index_0, int _index_1)
        {
            m_passiveFlags[_index_0, _index_1].m_avoid_set = false;
            m_passiveFlags[_index_0, _index_1].m_avoid_set_type = 0;
        }

        /////////////////////////////////
        // 回避された時発動パッシブ用(回避が発生する状態はミス扱いだが表記は回避として区別する。)
        /////////////////////////////////

        //回避された時フラグセット
        //_type:0=指定なし、1=通常攻撃、2=物理攻撃、3=魔法攻撃
        public void Passive_SetAvoid_Get(int _type)
        {
            //全部にセット
            for (int i = 0; i < 10; ++i)
            {
                for (int j = 0; j < 5; ++j)
                {
                    m_passiveFlags[i, j].m_avoid_get = true;
                    // Typed broadcast for the got-avoided event, stored apart from the avoided
                    // event above.
                    m_passiveFlags[i, j].m_avoid_get_type |= _type;
                }
            }
        }

        //回避された時チェック
        public bool Passive_GetAvoid_Get(int _value, int _index_0, int _index_1)
        {
            //その人が回避されたかどうか
            if (!m_passiveFlags[_index_0, _index_1].m_avoid_get)
            {
                return false;
            }

            //但し書きが無い場合
            if (_value == 0)
            {
                return true;
            }

            //但し書きが有る場合
            if ((m_passiveFlags[_index_0, _index_1].m_avoid_get_type & (1 << (_value - 1))) > 0)
            {
                return true;
            }

            return false;
        }

        public void Passive_ClearAvoid_Get(int _index_0, int _index_1)
        {
            m_passiveFlags[_index_0, _index_1].m_avoid_get = false;
            m_passiveFlags[_index_0, _index_1].m_avoid_get_type = 0;
        }

        /////////////////////////////////
        // 使用スキル属性の受付
        /////////////////////////////////
        public void Passive_SetUseSkillElement(eElementKind _e)
        {
            //全部にセット
            for (int i = 0; i < 10; ++i)
            {
                for (int j = 0; j < 5; ++j)
                {
                    // The element is overwritten, not combined, so the last skill's element wins
                    // for every entry.
                    m_passiveFlags[i, j].m_use_skill_element = _e;
                }
            }
        }

        public eElementKind Passive_GetUseSkillElement(int _index_0, int _index_1)
        {
            return m_passiveFlags[_index_0, _index_1].m_use_skill_element;
        }

        public void Passive_ClearUseSkillElement(int _index_0, int _index_1)
        {
            // Resets one entry to None, which is also the value its readers see once it has been
            // consumed.
            m_passiveFlags[_index_0, _index_1].m_use_skill_element = eElementKind.None;
        }

        //攻撃を受けたときにかかっているバフの検出イベント用（付与されている状態異常の受付）
        //攻撃を受けたときにかかっているバフの付与処理で用いる
        public void Passive_SetAttackGetBuffs(eBuffKind[][] _buffs)
        {
            //状態異常枠ごとに回す
            for (int i = 0; i < 6; ++i)
            {
                //付与されている状態異常でForで回す
                int j, length;
                // Reads the first six groups of the grid passed in, matching the slot layout from
                // Buff_Initialize. Each held kind raises the flag at its own index for every
                // entry.
                length = _buffs[i].Length;
                for (j = 0; j < length; ++j)
                {
                    //なにも無ければ
                    if (_buffs[i][j] == eBuffKind.None)
                    {
                        continue;
                    }

                    //付与されている状態異常の種類番号
					int kind = (int)_buffs[i][j];
					int k, l;
                    //全部にセット
                    for (k = 0; k < 10; ++k)
                    {
                        // Flags are only ever set to true here. A kind absent from _buffs keeps
                        // any earlier true in an entry until Passive_ClearAttackGetBuffs clears
                        // it.
                        for (l = 0; l < 5; ++l)
                        {
                            //種類番号に対応するフラグを立てる
                            m_passiveFlags[k, l].m_attack_get_buffs[kind] = true;
                        }
                    }
                }
            }
        }

        //攻撃を受けたときにかかっているバフのフラグチェック（そのバフが付与されているかの判定時に使用）
        //攻撃を受けたときにかかっているバフの付与処理で用いる
        public bool Passive_GetAttackGetBuffs(int _value, int _index_0, int _index_1)
        {
            // _value is an eBuffKind value cast to int.
            return m_passiveFlags[_index_0, _index_1].m_attack_get_buffs[_value];
        }

        //攻撃を受けたときにかかっているバフのクリア
        //攻撃を受けたときにかかっているバフの付与処理で用いる
        public void Passive_ClearAttackGetBuffs(int _value, int _index_0, int _index_1)
        {
            m_passiveFlags[_index_0, _index_1].m_attack_get_buffs[_value] = false;
        }

        /////////////////////////////////
        // HP回復の有無
        /////////////////////////////////

        public void Passive_SetHpRevovary()
        {
            //全部にセット
            for (int i = 0; i < 10; ++i)
            {
                for (int j = 0; j < 5; ++j)
                {
                    // Plain broadcast flag noting that HP was recovered.
                    m_passiveFlags[i, j].m_hp_recovary = true;
                }
            }
        }

        public bool Passive_GetHpRevovary(int _index_0, int _index_1)
        {
            return m_passiveFlags[_index_0, _index_1].m_hp_recovary;
        }

        public void Passive_ClearHpRevovary(int _index_0, int _index_1)
        {
            m_passiveFlags[_index_0, _index_1].m_hp_recovary = false;
        }

        /////////////////////////////////
        // SP回復の有無
        /////////////////////////////////

        public void Passive_SetSpRevovary()
        {
            //全部にセット
            for (int i = 0; i < 10; ++i)
            {
                for (int j = 0; j < 5; ++j)
                {
                    // Plain broadcast flag noting that SP was recovered.
                    m_passiveFlags[i, j].m_sp_recovary = true;
                }
            }
        }

        public bool Passive_GetSpRevovary(int _index_0, int _index_1)
        {
            return m_passiveFlags[_index_0, _index_1].m_sp_recovary;
        }

        public void Passive_ClearSpRevovary(int _index_0, int _index_1)
        {
            m_passiveFlags[_index_0, _index_1].m_sp_recovary = false;
        }

        //パッシブの達成条件のクエストデータID取得
        public int Passive_GetAchieveID(int _passive_id)
        {
            // The first matching slot wins. The result is -1 when the ID is not held, and also for
            // IDs that came from equipment.
            for (int i = 0; i < 5; i++)
            {
                if (m_passiveIDs[i] == _passive_id)
                {
                    return m_passive_acieves[i];
                }
            }
            return -1;
        }
    }
}
