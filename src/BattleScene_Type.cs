/*
 * Builds each battle participant from saved party data or enemy tables, then answers the battle's
 * questions about that participant: which skills it may use now and what its stats are once buffs
 * and passives apply. Skill_Initialize and Status_Initialize fill the skill slots and base stats;
 * after that the skill queries filter those slots through Skill_CheckCanUse. Each stat getter
 * starts from a base value and applies, in a fixed order, scene-wide passive effects, buffs and
 * stacks, then bonuses that grow as remaining HP falls. The file also holds the structs that carry
 * one chosen action, one active passive effect and the per-action trigger flags that passives
 * read, plus the enemy and player subclasses.
 */
using System;
using UnityEngine;

public partial class BattleScene
{
	/// <summary>
	/// データベース
	/// </summary>
	public partial class BaseData
	{
		/// <summary>
		/// スキル情報セットアップ。
		/// </summary>
		private void Skill_Initialize()
		{
			// Fills up to seven skill slots. It clears every slot and quest entry to -1 first,
			// because the skill queries skip -1 slots and Skill_GetAchieveID returns -1 when
			// nothing matches.
			int l;
			int skill;
			int index;

			// マネージャ取得
			LoadDataManager lm = SingletonMonoBehaviour<LoadDataManager>.Instance;
			for( l = 0; l < 7; l++ )
			{
				// 有効IDを無効化
				m_skill_ids[l] = -1;
				m_skill_achieves[l] = -1;
			}
			// Players read learned skills and their unlock quests from the learn tables. Enemies
			// read only their own skill table, so for an enemy every m_skill_achieves entry stays
			// -1.
			if( m_self_player == true )
			{
				// 通常攻撃ID取得
				m_normal_id = lm.m_chara_i[m_self_id, (int)LoadDataManager.eCharaLoadInt.AutoProcAttack];
				// キャラ用
				SaveDataManager sm = SingletonMonoBehaviour<SaveDataManager>.Instance;
				// start is passed by ref so each Learn_GetLearnID call resumes where the last one
				// stopped. last_learn caps the search at the character's current level.
				int start = 0;
				int last_learn = sm.Chara_GetLevel(m_self_id);
				index = 0;
				while( true )
				{
					// スキルIDを回して　リミットを超えてたらbreak
					skill = lm.Learn_GetLearnID( m_self_id, false, last_learn, ref start, -1 );
					if( skill == -1 )
						break;
					else
					{
						m_skill_ids[index] = skill;
						m_skill_achieves[ index ] = lm.Learn_GetQuestID(m_self_id, false, skill);
						++ index;
					}
				}
			}
			else
			{
				// 通常攻撃ID取得
				m_normal_id = lm.m_enemy_i[m_self_id, (int)LoadDataManager.eEnemyLoadInt.AutoProcAttack];
				// 敵用
				l = index = 0;
				// Copies the four enemy table rows into the front slots, skipping empty (-1) rows
				// but keeping their order. Skill_GetUseSkillID relies on this order when it
				// prefers the last candidate.
				for( ; l < 4; l++ )
				{
					skill = lm.m_enemy_skill[m_self_id, l, (int)eEnemySkillData.SkillID];
					if( skill != -1 )
					{
						m_skill_ids[index] = skill;
						index++;
					}
				}
			}
		}

		/// <summary>
		/// 通常攻撃ID取得
		/// </summary>
		public int Skill_GetNormalID()
		{
			return m_normal_id;
		}

		/// <summary>
		/// 技スロット番号から技IDを取得
		/// </summary>
		public int Skill_GetID( int _index )
		{
			// _index is a slot number from 0 to 6, not a skill ID. An empty slot returns -1.
			return m_skill_ids[_index];
		}

		/// <summary>
		/// スキルID
		/// </summary>
		public int[] Skill_GetIDs()
		{
			// Returns the live slot array, not a copy, so writes through it change this
			// participant's skills.
			return m_skill_ids;
		}

		/// <summary>
		/// アイテム効果による技IDセット
		/// </summary>
		public void Skill_SetID( int _index, int _skill_id )
		{
			// Overwrites one slot directly with no checks. Passing -1 empties the slot for every
			// later skill query.
			m_skill_ids[_index] = _skill_id;
		}

		/// <summary>
		/// 指定タイプあるかどうか
		/// </summary>
		public bool Skill_CheckHaveType( BattleScene _scene, eSkillType _type, bool _tim_def_dif_cancel )
		{
			// Uses the same filter as Skill_GetUseSkillID (type column plus Skill_CheckCanUse) but
			// stops at the first usable match. It answers whether a choice exists without picking
			// one.
			bool ret = false;
			if( Buff_CheckActive(eBuffKind.Silence) == true )
			{
				// 沈黙状態は確実に技なし
				return ret;
			}

			LoadDataManager lm = SingletonMonoBehaviour<LoadDataManager>.Instance;
			int l;
			// スロット回して該当タイプがあるか
			for( l = 0; l < 7; l++ )
			{
				// Empty slots are skipped before the table lookup, so -1 is never used as a row
				// index into m_skill_i.
				if( m_skill_ids[l] == -1 ) continue;
				// スキルのタイプ情報取得
				if( (int)_type == lm.m_skill_i[m_skill_ids[l],1] 
					&& Skill_CheckCanUse( _scene, m_skill_ids[l], _tim_def_dif_cancel ) == true
				)
				{
					ret = true;
					break;
				}
			}
			return ret;
		}

		/// <summary>
		/// 指定タイプから使用する技IDを返す
		/// </summary>
		public int Skill_GetUseSkillID( BattleScene _scene, eSkillType _type, bool _tim_def_dif_cancel )
		{
			// Picks a skill ID of the given type, or -1 when silenced or when no slot qualifies.
			// Players get a uniform random pick among the candidates. For special and attack types
			// an enemy takes the last candidate in slot order. An enemy's normal-type pick may
			// also fall back to its normal attack.
			if( Buff_CheckActive(eBuffKind.Silence) == true )
			{
				// 沈黙状態は確実に技なし
				return -1;
			}

			// m_skill_use_ids is a shared field holding slot indices, not skill IDs, so it must be
			// cleared on every call.
			LoadDataManager lm = SingletonMonoBehaviour<LoadDataManager>.Instance;
			// リストクリア
			m_skill_use_ids.Clear();
			// スロット回して該当タイプがあるか
			int l;
			for( l = 0; l < 7; l++ )
			{
				if( m_skill_ids[l] == -1 ) continue;
				// スキルのタイプ情報取得
				if( (int)_type == lm.m_skill_i[m_skill_ids[l],1]
					&& Skill_CheckCanUse( _scene ,m_skill_ids[l], _tim_def_dif_cancel ) == true
				)
				{
					m_skill_use_ids.Add( l );
				}
			}
			int num = m_skill_use_ids.Count;
			if( num > 0 )
			{
				// 一つ以上使用候補あり
				if( m_self_player == true )
				{
					// プレイヤー
					if( num > 1 )
					{
						// 複数あっても仮ランダム
						return m_skill_ids[ m_skill_use_ids[UnityEngine.Random.Range(0,num)] ];
					}
					else
					{
						// Random.Range with int arguments excludes the upper bound. On the random
						// branch above, with num = 3 the index is 0, 1 or 2, each with equal
						// chance.
						return m_skill_ids[ m_skill_use_ids[0] ];
					}
				}
				else
				{
					// 敵
					if( _type != eSkillType.None )
					{
						// 特殊・攻撃
						if( num > 1 )
						{
							// リストの最後のもの優先
							return m_skill_ids[ m_skill_use_ids[num - 1] ];
						}
						else
						{
							return m_skill_ids[ m_skill_use_ids[0] ];
						}
					}
					else
					{
						// ノーマルスキルは検索。
						int id;
						// The enemy normal-type path starts from the same last-candidate ID as the
						// other enemy branch, then checks that skill's use condition.
						if( num > 1 )
						{
							id = m_skill_ids[ m_skill_use_ids[num - 1] ];
						}
						else
						{
							id = m_skill_ids[ m_skill_use_ids[0] ];
						}
						// 敵個別IDテーブルから検索
						int enemy_skill_index = -1;
						// Finds that ID's row in the enemy's four-row table to read its condition.
						// If no row matches, -1 is returned.
						for( int l2 = 0; l2 < 4; l2++ )
						{
							// スキルID比較
							if( lm.m_enemy_skill[m_self_id,l2, (int)eEnemySkillData.SkillID] == id )
							{
								enemy_skill_index = l2;
								break;
							}
						}
						// ゴミを返却
						if( enemy_skill_index == -1 )
							return -1;

						int ori_achieve = lm.m_enemy_skill[m_self_id,enemy_skill_index, (int)eEnemySkillData.Value];
						eSkillUseFlagType ori_use_type = (eSkillUseFlagType)lm.m_enemy_skill[m_self_id,enemy_skill_index, (int)eEnemySkillData.UseType];
						// A skill with a condition (HP, buff, flag, kill count, turn) already
						// passed Skill_CheckCanUse, so it is used at once instead of being mixed
						// into the random draw.
						if( ori_use_type != eSkillUseFlagType.Always )
						{
							// 条件付きなら即返却
							return id;
						}

						// 常時使用可
						//この敵用個別IDテーブルに残ったスキルでランダム
						num ++;
						// The -1 sentinel stands for the normal attack. It can never clash with a
						// real slot index, which is always 0 to 6.
						m_skill_use_ids.Add(-1);	// 通常枠追加
						// Example: two usable normal-type slots make num 3 after the sentinel is
						// added. The roll then picks either skill or the normal attack, each with
						// a one-in-three chance.
						int ret_skill_index = m_skill_use_ids[ UnityEngine.Random.Range(0,num)];
						if( ret_skill_index == -1 )
						{
							// 通常攻撃
							return m_normal_id;
						}
						return m_skill_ids[ ret_skill_index ];
					}
				}
			}
			else
			{
				// 選択肢がないので
				return -1;
			}
		}

		/// <summary>
		/// 使用可能かどうか
		/// </summary>
		public bool Skill_CheckCanUse( BattleScene _scene, int _id, bool _tim_def_dif_cancel )
		{
			// Decides whether skill _id may be used now. The timing flag is checked first, then SP
			// cost for players or the enemy table condition for enemies. Unmatched cases leave
			// result false.
			bool result = false;

			// When _tim_def_dif_cancel is true, only skills whose Range column equals
			// eSkillRangeType.Self get past the first check.
			LoadDataManager lm = SingletonMonoBehaviour<LoadDataManager>.Instance;

			// 攻撃選択時間で防御していたらダメ
			if( _tim_def_dif_cancel == true )
			{
				// Re-picked at the action's own time (the order is set), only default-timing skills stay usable.
				if( lm.m_skill_i[_id, (int)eSkillLoadInt.Range] != (int)eSkillRangeType.Self )
					return false;
			}

			if( m_self_player == true )
			{
				// プレイヤー技判定
				int lost = lm.Skill_GetLostSpValue(_id);
				// Uses the same test as Status_UseSkillLostSp (SP at least the cost), so a skill
				// approved here can also be paid for there.
				int sp = Status_GetSP();
				if( sp >= lost )
				{
					result = true;
				}
			}
			else
			{
				// 敵
				// 敵個別IDテーブルから検索
				int enemy_skill_index = -1;
				// A skill ID missing from this enemy's four rows is never usable, whatever its
				// slot says.
				for( int l = 0; l < 4; l++ )
				{
					// スキルID比較
					if( lm.m_enemy_skill[m_self_id,l, (int)eEnemySkillData.SkillID] == _id )
					{
						enemy_skill_index = l;
						break;
					}
				}
				// ゴミを返却
				if( enemy_skill_index == -1 )
					return false;

				// value is read differently for each condition type: a percentage, a buff kind, an
				// event flag number, a kill count or a turn number.
				int value = lm.m_enemy_skill[m_self_id,enemy_skill_index, (int)eEnemySkillData.Value];
				eSkillUseFlagType use_type = (eSkillUseFlagType)lm.m_enemy_skill[m_self_id,enemy_skill_index, (int)eEnemySkillData.UseType];

				switch( use_type )
				{
				case eSkillUseFlagType.Always:
					result = true;
					break;
				// The HP rate is turned into a whole percentage and truncated. With 2/3 HP, hp is
				// 66, so HpUnder with value 66 passes but HpOver with value 67 fails.
				case eSkillUseFlagType.HpOver:
				case eSkillUseFlagType.HpUnder:
					// HP系
					int hp = (int)(Status_GetHpRate() * 100);
					switch( use_type )
					{
					case eSkillUseFlagType.HpOver:
						result = ( hp >= value );
						break;
					case eSkillUseFlagType.HpUnder:
						result = ( hp <= value );
						break;
					}
					break;
				// The table value is cast to eBuffKind, so the row must hold a valid buff index.
				case eSkillUseFlagType.Buff:
					// バフ状態
					result = Buff_CheckActive( (eBuffKind)value );
					break;
				case eSkillUseFlagType.Flag:
					// 条件フラグ制御
					result = SingletonMonoBehaviour<EventManager>.Instance.CheckFlag( value );
					break;
				// Both bounds are inclusive. With 3 enemies defeated, DeadOver 3 and DeadUnder 3
				// both pass.
				case eSkillUseFlagType.DeadOver:
				case eSkillUseFlagType.DeadUnder:
					// 撃破数
					int dead = _scene.GetEnemyDeadCount();
					switch( use_type )
					{
					case eSkillUseFlagType.DeadOver:
						result = ( dead >= value );
						break;
					case eSkillUseFlagType.DeadUnder:
						result = ( dead <= value );
						break;
					}
					break;
				case eSkillUseFlagType.Turn_0:
				case eSkillUseFlagType.Turn_1:
				case eSkillUseFlagType.Turn_2:
				case eSkillUseFlagType.Turn_3:
					int turn = _scene.GetTurnCount();
					switch( use_type )
					{
					// With value 3, turns 3, 6 and 9 pass and turn 7 fails. Turn 0 also gives
					// remainder 0.
					case eSkillUseFlagType.Turn_0:
						// x ターン経過毎
						if( turn % value == 0 )
						{
							result = true;
						}
						break;
					case eSkillUseFlagType.Turn_1:
						// x ターン 以内
						result = ( turn <= value );
						break;
					case eSkillUseFlagType.Turn_2:
						// xターンから
						result = ( turn >= value );
						break;
					case eSkillUseFlagType.Turn_3:
						// xターン
						result = ( turn == value );
						break;
					}
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// 該当する技の開放クエストIDを返す
		/// </summary>
		public int Skill_GetAchieveID( int _skill_id )
		{
			// Returns the unlock quest of the first slot holding _skill_id. Enemies always get -1,
			// because only the player branch fills m_skill_achieves.
			for( int l = 0; l < 7; l++ )
			{
				// 有効
				if( m_skill_ids[l] == _skill_id )
				{
					return m_skill_achieves[l];
				}
			}
			return -1;
		}

		/// <summary>
		/// ステータス情報セットアップ。
		/// </summary>
		private void Status_Initialize()
		{
			int l;
			SaveDataManager sm = SingletonMonoBehaviour<SaveDataManager>.Instance;
			LoadDataManager lm = SingletonMonoBehaviour<LoadDataManager>.Instance;
			if( m_self_player == true )
			{
				// The chained assignment starts previous, maximum and current at the same value,
				// so no change is shown at the start of battle.
				m_hp_prev = m_hp_max = m_hp = sm.Chara_GetHPAtMenu( m_self_id );
				m_sp_prev = m_sp_max = m_sp = sm.Chara_GetSPAtMenu( m_self_id );
				// Raises only the player's maximum SP to a floor of 100. Current SP keeps its
				// saved value.
				if( m_sp_max < 100 )
				{
					m_sp_max = 100;
				}
				m_attack_default	= sm.Chara_GetAttackAtMenu( m_self_id );
				m_guard_default		= sm.Chara_GetGuardAtMenu( m_self_id );
				m_speed_default		= sm.Chara_GetSpeedAtMenu( m_self_id );
				m_split_default		= sm.Chara_GetSplitAtMenu( m_self_id );
				m_avoid_default		= sm.Chara_GetAvoidAtMenu( m_self_id );
				m_critical_rate_default = sm.Chara_GetCriticalRateAtMenu( m_self_id );
				m_critical_damage_default = sm.Chara_GetCriticalDamageAtMenu( m_self_id );
				m_stamina_default	= sm.Chara_GetStaminaAtMenu( m_self_id );
				m_element_default	= sm.Chara_GetElementAtMenu( m_self_id );
				// Players start with no tribes. Enemies read two tribes from consecutive table
				// columns starting at Tribe1.
				for( l = 0; l < 2; l++ )
				{
					m_tribe_defaults[l]	= eTribeKind.None;
				}
				// アイテムによるボーナス加算
				Status_SetItemEffValue(sm);
			}
			else
			{
				// Enemies have no SP or stamina, so the SP-cost and stamina logic has nothing to
				// work with for them.
				m_hp_prev = m_hp_max = m_hp 		= lm.m_enemy_i[m_self_id,(int)LoadDataManager.eEnemyLoadInt.Hp];
				m_sp_prev = m_sp_max = m_sp 		=	0;
				m_attack_default					= lm.m_enemy_i[m_self_id,(int)LoadDataManager.eEnemyLoadInt.Attack];
				m_guard_default						= lm.m_enemy_i[m_self_id,(int)LoadDataManager.eEnemyLoadInt.Guard];
				m_speed_default						= lm.m_enemy_i[m_self_id,(int)LoadDataManager.eEnemyLoadInt.Speed];
				m_split_default						= lm.m_enemy_i[m_self_id,(int)LoadDataManager.eEnemyLoadInt.Split];
				m_avoid_default						= lm.m_enemy_i[m_self_id,(int)LoadDataManager.eEnemyLoadInt.Avoid];
				m_critical_rate_default				= lm.m_enemy_i[m_self_id,(int)LoadDataManager.eEnemyLoadInt.CriticalRate];
				m_critical_damage_default			= lm.m_enemy_i[m_self_id,(int)LoadDataManager.eEnemyLoadInt.CriticalDamage];
				m_stamina_default					= 0;
				m_element_default	= (eElementKind)lm.m_enemy_i[m_self_id, (int)LoadDataManager.eEnemyLoadInt.Element];
				for( l = 0; l < 2; l++ )
				{
					m_tribe_defaults[l]	= (eTribeKind)lm.m_enemy_i[m_self_id, (int)LoadDataManager.eEnemyLoadInt.Tribe1 + l];
				}
			}
		}

		public int Status_GetHP()
		{
			return m_hp;
		}
		public void Status_SetHp( int _value )
		{
			m_hp = _value;
		}
		public int Status_GetHPMax()
		{
			return m_hp_max;
		}
		public void Status_AddHPMax( int _value )
		{
			m_hp_max += _value;
		}
		public int Status_GetHPPrev()
		{
			return m_hp_prev;
		}
		/// <summary>
		/// 残HPレートを返す
		/// </summary>
		public float Status_GetHpRate()
		{
			// Remaining HP as a fraction of maximum, e.g. 30/120 gives 0.25. Float division keeps
			// the fraction that integer division would lose.
			return (float)m_hp / m_hp_max;
		}

		/// <summary>
		/// 残HPレートでのスキル・バフ上昇値
		/// </summary>
		public int Status_GetHpRate_RateUpValue()
		{
			// Missing HP as a whole percent. With 30/100 HP, 1 - 0.3 = 0.7 becomes 70. A full-HP
			// participant gives 0, so the HP-based bonuses in the stat getters add nothing.
			float zan_rate = Status_GetHpRate(); 
			float rate = 1.0f - zan_rate;
			return (int)(rate * 100f);
		}

		public int Status_GetSP()
		{
			return m_sp;
		}
		public void Status_AddSP( int _value )
		{
			// SP may go above its maximum here. The maximum is then raised to match instead of
			// capping the gain.
			m_sp += _value;
			if( m_sp > m_sp_max )
			{
				m_sp_max = m_sp;
			}
		}
		public int Status_GetSPMax()
		{
			return m_sp_max;
		}
		public int Status_GetSPPrev()
		{
			return m_sp_prev;
		}
		/// <summary>
		/// スキルを使用しようとする
		/// </summary>
		public bool Status_UseSkillLostSp( int _skill_id )
		{
			// ロスト値を読んで支払えるか
			int lost = SingletonMonoBehaviour<LoadDataManager>.Instance.Skill_GetLostSpValue(_skill_id);
			// The previous SP is stored only when the cost can be paid. The clamp then keeps the
			// new SP between 0 and the maximum.
			if( m_sp < lost )
			{
				// 確実に足りない
				return false;
			}
			// 支払うのでSP値を保持しておく
			m_sp_prev = m_sp;
			// 減算
			m_sp = Mathf.Clamp( m_sp - lost, 0, Status_GetSPMax() );
			return true;
		}

		public int Status_GetDefaultAttack()
		{
			return m_attack_default;
		}
		public void Status_AddDefaultAttack( int _value )
		{
			m_attack_default += _value;
		}
		/// <summary>
		/// Effective attack. Each step multiplies the running value, so the order changes the
		/// result. Example: base 200, passive +10 gives 220, Attack_Buff gives 308, two MindEye
		/// stacks (+10%) give 338.8, and the int cast returns 338.
		/// </summary>
		public int Status_GetAttackValue( BattleScene _scene )
		{
			// バフ・デバフ加算を処理する
			float value = m_attack_default;

			// アクティブスキル加算
			int act_skill = _scene.Passive_ActiveList_CheckEffValue( eSkillEff.C_PlusAttack,m_self_player, m_ctrl_index);
			if( act_skill != 0 )
			{
				value = value + (value * act_skill / 100f);
			}
			// The buff and debuff are applied in turn, not cancelled out. With both active, 100
			// becomes 140, then 84.
			if( Buff_CheckActive(eBuffKind.Attack_Buff) == true )
			{
				value = value + (value * 40f / 100f);
			}
			if( Buff_CheckActive( eBuffKind.Attack_Debuff ) == true )
			{
				value = value - (value * 40f / 100f);
			}
			// 明鏡止水スタックチェック
			int stuck = Buff_GetStackCount(eBuffKind.MindEye);
			if( stuck > 0 )
			{
				value = value + (value * (5 * stuck) / 100f);
			}

			// 残HPレートでのステアップ
			// LOST＋残HP１０％UPはここで。
			int rate_up_value = Status_GetHpRate_RateUpValue();
			// The second argument to Passive_ActiveList_CheckEffCount picks the stat: 0 attack, 1
			// guard, 2 speed, 3 split, 4 stamina, 5 critical rate, 6 critical damage, 7 avoid.
			act_skill = _scene.Passive_ActiveList_CheckEffCount( eSkillEff.C_OneRateUp, 0, m_self_player, m_ctrl_index );
			if( act_skill > 0 )
			{
				value = value + (value * (act_skill * rate_up_value) / 100f);
			}
			// メガミパッシブ1回5%
			act_skill = _scene.Passive_ActiveList_CheckEffCount( eSkillEff.C_FiveRateUp, 0, m_self_player, m_ctrl_index );
			// Each count adds five times the missing-HP percent. At 70 missing and one count, the
			// value grows by 350%, on top of the earlier steps.
			if( act_skill > 0 )
			{
				value = value + (value * (act_skill * (rate_up_value * 5)) / 100f);
			}

			return (int)value;
		}
		public int Status_GetDefaultGuard()
		{
			return m_guard_default;
		}
		public void Status_AddDefaultGuard( int _value )
		{
			m_guard_default += _value;
		}
		/// <summary>
		/// Same pipeline as attack with a 70% buff and debuff and no MindEye step. Guard_Debuff
		/// alone takes 100 down to 30.
		/// </summary>
		public int Status_GetGuardValue( BattleScene _scene )
		{
			// バフ・デバフ加算を処理する
			float value = m_guard_default;
			int act_skill = _scene.Passive_ActiveList_CheckEffValue( eSkillEff.C_PlusGuard,m_self_player, m_ctrl_index);
			if( act_skill != 0 )
			{
				value = value + (value * act_skill / 100f);
			}

			if( Buff_CheckActive(eBuffKind.Guard_Buff) == true )
			{
				value = value + (value * 70f / 100f);
			}
			if( Buff_CheckActive( eBuffKind.Guard_Debuff ) == true )
			{
				value = value - (value * 70f / 100f);
			}
			// 残HPレートでのステアップ
			// LOST＋残HP１０％UPはここで。
			int rate_up_value = Status_GetHpRate_RateUpValue();

			act_skill = _scene.Passive_ActiveList_CheckEffCount( eSkillEff.C_OneRateUp, 1, m_self_player, m_ctrl_index );
			if( act_skill > 0 )
			{
				value = value + (value * (act_skill * rate_up_value) / 100f);
			}
			// メガミパッシブ1回5%
			act_skill = _scene.Passive_ActiveList_CheckEffCount( eSkillEff.C_FiveRateUp, 1, m_self_player, m_ctrl_index );
			if( act_skill > 0 )
			{
				value = value + (value * (act_skill * (rate_up_value * 5)) / 100f);
			}
			return (int)value;
		}

		public int Status_GetDefaultSpeed()
		{
			return m_speed_default;
		}
		public void Status_AddDefaultSpeed( int _value )
		{
			m_speed_default += _value;
		}
		/// <summary>
		/// Same pipeline as attack with a 50% buff and debuff.
		/// </summary>
		public int Status_GetSpeedValue( BattleScene _scene )
		{
			float value = m_speed_default;
			int act_skill = _scene.Passive_ActiveList_CheckEffValue( eSkillEff.C_PlusSpeed,m_self_player, m_ctrl_index);
			if( act_skill != 0 )
			{
				value = value + (value * act_skill / 100f);
			}
			if( Buff_CheckActive(eBuffKind.Speed_Buff) == true )
			{
				value = value + (value * 50f / 100f);
			}
			if( Buff_CheckActive(eBuffKind.Speed_Debuff) == true )
			{
				value = value - (value * 50f / 100f);
			}

			// 残HPレートでのステアップ
			// LOST＋残HP１０％UPはここで。
			int rate_up_value = Status_GetHpRate_RateUpValue();

			act_skill = _scene.Passive_ActiveList_CheckEffCount( eSkillEff.C_OneRateUp, 2, m_self_player, m_ctrl_index );
			if( act_skill > 0 )
			{
				value = value + (value * (act_skill * rate_up_value) / 100f);
			}
			// メガミパッシブ1回5%
			act_skill = _scene.Passive_ActiveList_CheckEffCount( eSkillEff.C_FiveRateUp, 2, m_self_player, m_ctrl_index );
			if( act_skill > 0 )
			{
				value = value + (value * (act_skill * (rate_up_value * 5)) / 100f);
			}
			return (int)value;
		}

		public int Status_GetDefaultSplit()
		{
			return m_split_default;
		}
		public void Status_AddDefaultSplit( int _value )
		{
			m_split_default += _value;
		}
		public int Status_GetSplitValue( BattleScene _scene )
		{
			float value = m_split_default;
			int act_skill = _scene.Passive_ActiveList_CheckEffValue( eSkillEff.C_PlusSplit,m_self_player, m_ctrl_index);
			// The passive bonus for split is a flat amount. Later steps use multipliers.
			value += act_skill;

			// 瘴気の霧値補正
			int stuck = Buff_GetStackCount(eBuffKind.Miasma);
			// Each Miasma stack removes 20% of the current value. Two stacks give 100 to 60, five
			// stacks give 0, and more stacks go negative because nothing clamps the result.
			if( stuck > 0 )
			{
				value = value - (value * (20 * stuck) / 100f);
			}
			// 残HPレートでのステアップ
			// LOST＋残HP１０％UPはここで。
			int rate_up_value = Status_GetHpRate_RateUpValue();

			act_skill = _scene.Passive_ActiveList_CheckEffCount( eSkillEff.C_OneRateUp, 3, m_self_player, m_ctrl_index );
			if( act_skill > 0 )
			{
				value = value + (value * (act_skill * rate_up_value) / 100f);
			}
			// メガミパッシブ1回5%
			act_skill = _scene.Passive_ActiveList_CheckEffCount( eSkillEff.C_FiveRateUp, 3, m_self_player, m_ctrl_index );
			if( act_skill > 0 )
			{
				value = value + (value * (act_skill * (rate_up_value * 5)) / 100f);
			}
			return (int)value;
		}

		public int Status_GetDefaultAvoid()
		{
			return m_avoid_default;
		}
		public void Status_AddDefaultAvoid( int _value )
		{
			m_avoid_default += _value;
		}
		/// <summary>
		/// Avoid uses flat additions throughout, including the HP-based bonuses. At 70 missing HP,
		/// one C_OneRateUp count adds 70 points, not 70%.
		/// </summary>
		public int Status_GetAvoidValue( BattleScene _scene )
		{
			float value = m_avoid_default;
			int act_skill = _scene.Passive_ActiveList_CheckEffValue( eSkillEff.C_PlusAvoid,m_self_player, m_ctrl_index);
			value += act_skill;
			if( Buff_CheckActive(eBuffKind.Secret) == true )
			{
				value += 15f;
			}

			// 残HPレートでのステアップ
			// LOST＋残HP１０％UPはここで。
			int rate_up_value = Status_GetHpRate_RateUpValue();

			act_skill = _scene.Passive_ActiveList_CheckEffCount( eSkillEff.C_OneRateUp, 7, m_self_player, m_ctrl_index );
			if( act_skill > 0 )
			{
				value = value + (act_skill * rate_up_value);
			}
			// メガミパッシブ1回5%
			act_skill = _scene.Passive_ActiveList_CheckEffCount( eSkillEff.C_FiveRateUp, 7, m_self_player, m_ctrl_index );
			if( act_skill > 0 )
			{
				value = value + (act_skill * (rate_up_value * 5));
			}

			// Freeze is checked last, so it sets avoid to 0 over every earlier bonus.
			if( Buff_CheckActive(eBuffKind.Freeze) == true )
			{
				value = 0f;
			}
			return (int)value;
		}

		public int Status_GetDefaultCriticalRate()
		{
			return m_critical_rate_default;
		}

		public int Status_GetDefaultCriticalDamage()
		{
			return m_critical_damage_default;
		}
		public void Status_AddDefaultCriticalRate( int _value )
		{
			m_critical_rate_default += _value;
		}
		public void Status_AddDefaultCriticalDamage( int _value )
		{
			m_critical_damage_default += _value;
		}
		/// <summary>
		/// Critical rate also adds flat points: +30 for Critical_Buff, +5 per MindEye stack, and
		/// the HP-based bonuses as whole points.
		/// </summary>
		public int Status_GetCriticalRateValue( BattleScene _scene )
		{
			float value = m_critical_rate_default;
			int act_skill = _scene.Passive_ActiveList_CheckEffValue( eSkillEff.C_PlusCritical,m_self_player, m_ctrl_index);
			value += act_skill;

			if( Buff_CheckActive(eBuffKind.Critical_Buff) == true )
			{
				value += 30f;
			}

			// 明鏡止水スタックチェック
			int stuck = Buff_GetStackCount(eBuffKind.MindEye);
			if( stuck > 0 )
			{
				value = value + (5 * stuck);
			}
			// 残HPレートでのステアップ
			// LOST＋残HP１０％UPはここで。
			int rate_up_value = Status_GetHpRate_RateUpValue();

			act_skill = _scene.Passive_ActiveList_CheckEffCount( eSkillEff.C_OneRateUp, 5, m_self_player, m_ctrl_index );
			if( act_skill > 0 )
			{
				value = value + (act_skill * rate_up_value);
			}
			// メガミパッシブ1回5%
			act_skill = _scene.Passive_ActiveList_CheckEffCount( eSkillEff.C_FiveRateUp, 5, m_self_player, m_ctrl_index );
			if( act_skill > 0 )
			{
				value = value + (act_skill * (rate_up_value * 5));
			}

			return (int)value;
		}
		/// <summary>
		/// Critical damage adds its passive as flat points, then applies the HP-based bonuses as
		/// percentages of the running value.
		/// </summary>
		public int Status_GetCriticalDamageValue( BattleScene _scene )
		{
			float value = m_critical_damage_default;
			int act_skill = _scene.Passive_ActiveList_CheckEffValue( eSkillEff.C_PlusCriticalDamage,m_self_player, m_ctrl_index);
			value += act_skill;
			// 残HPレートでのステアップ
			// LOST＋残HP１０％UPはここで。
			int rate_up_value = Status_GetHpRate_RateUpValue();

			act_skill = _scene.Passive_ActiveList_CheckEffCount( eSkillEff.C_OneRateUp, 6, m_self_player, m_ctrl_index );
			if( act_skill > 0 )
			{
				value = value + (value * (act_skill * rate_up_value) / 100f);
			}
			// メガミパッシブ1回5%
			act_skill = _scene.Passive_ActiveList_CheckEffCount( eSkillEff.C_FiveRateUp, 6, m_self_player, m_ctrl_index );
			if( act_skill > 0 )
			{
				value = value + (value * (act_skill * (rate_up_value * 5)) / 100f);
			}

			return (int)value;
		}

		public int Status_GetDefaultStamina()
		{
			return m_stamina_default;
		}

		public void Status_AddDefaultStamina( int _value )
		{
			m_stamina_default += _value;
		}

		/// <summary>
		/// Stamina follows the percentage pipeline, then is clamped at 0. This is the only getter
		/// here with a floor.
		/// </summary>
		public int Status_GetStaminaValue( BattleScene _scene )
		{
			float value = m_stamina_default;
			int act_skill = _scene.Passive_ActiveList_CheckEffValue( eSkillEff.C_PlusStamina,m_self_player, m_ctrl_index);
			value += act_skill;
			// 残HPレートでのステアップ
			// LOST＋残HP１０％UPはここで。
			int rate_up_value = Status_GetHpRate_RateUpValue();

			act_skill = _scene.Passive_ActiveList_CheckEffCount( eSkillEff.C_OneRateUp, 4, m_self_player, m_ctrl_index );
			if( act_skill > 0 )
			{
				value = value + (value * (act_skill * rate_up_value) / 100f);
			}
			// メガミパッシブ1回5%
			act_skill = _scene.Passive_ActiveList_CheckEffCount( eSkillEff.C_FiveRateUp, 4, m_self_player, m_ctrl_index );
			if( act_skill > 0 )
			{
				value = value + (value * (act_skill * (rate_up_value * 5)) / 100f);
			}
			// 下限値処理
			if( value < 0f )
			{
				value = 0f;
			}
			return (int)value;
		}

		public void Status_SetElement( eElementKind _element )
		{
			m_element_default = _element;
		}
		public eElementKind Status_GetElement()
		{
			return m_element_default;
		}

		/// <summary>
		/// _index is 0 or 1. Both tribe slots are scanned by the two methods below.
		/// </summary>
		public void Status_SetTribe( int _index, eTribeKind _tribe )
		{
			m_tribe_defaults[_index] = _tribe;
		}
		public eTribeKind Status_GetTribe( int _index )
		{
			return m_tribe_defaults[_index];
		}
		/// <summary>
		/// A tribe of None matches any empty slot, so checking None returns true unless both slots
		/// are filled.
		/// </summary>
		public bool Status_CheckTribe( eTribeKind _e )
		{
			for( int l = 0; l < 2; l++ )
			{
				if( m_tribe_defaults[l] == _e )
					return true;
			}
			return false;
		}
		/// <summary>
		/// 部族数返却。
		/// </summary>
		public int Status_GetTribeCount()
		{
			// Counts only the slots that are not None.
			int num = 0;
			for( int l = 0; l < 2; l++ )
			{
				if( m_tribe_defaults[l] != eTribeKind.None )
					num++;
			}
			return num;
		}

		/// <summary>
		/// アイテム効果値セットアップ
		/// </summary>
		public virtual void Status_SetItemEffValue( SaveDataManager _save )
		{}

		/// <summary>
		/// アイテム効果値から取得
		/// </summary>
		public virtual int Status_GetItemEffValue( ItemEffData.eItemEffKind _e, int _kind = -1 )
		{
			// These item-effect methods are empty hooks in BaseData. A subclass that does not
			// override them adds no item effects, and every item lookup returns 0.
			return 0;
		}

		/// <summary>
		/// 攻撃した側の効果
		/// シールドや自殺などの自身値に影響があるもの
		/// </summary>
		public virtual void Status_AttackRunEffProc( BattleScene _scene, BaseData _self, BaseData _target )
		{}
		/// <summary>
		/// ダメージを受けた側の効果
		/// リフレクションなどのキャラ自身に影響があるもの
		/// </summary>
		public virtual void Status_DamageRunEffProc( BattleScene _scene, BaseData _self, BaseData _target )
		{}
	}

	/// <summary>
	/// 戦闘コマンドの行動データ
	/// </summary>
	public struct sBattleActionData
	{
		/// <summary>
		/// Plain value carrier for one chosen command. The constructor defaults mark an unset ID,
		/// target index and value with -1.
		/// </summary>
		public int m_action_kind;
		public int m_action_id;
		public bool m_action_attack_normal;
		public bool m_action_passvive;
		public bool m_action_targetPlayer;
		public bool m_action_targetAll;
		public int m_action_targetIndex;
		public int m_action_value;
		public eSkillCalcType m_action_calcType;
		public bool m_dead_select;
		/// <summary>
		/// Only _kind is required. Optional arguments left out take the defaults shown, so a caller
		/// can set just the leading fields.
		/// </summary>
		public sBattleActionData( int _kind, int _id = -1, bool _attack_normal = false, bool _passive = false, bool _target_player = false, bool _target_all = false, int _targe_index = -1, int _value = -1, eSkillCalcType _calc_type = eSkillCalcType.None, bool _dead_select = false )
		{
			m_action_kind = _kind;
			m_action_id = _id;
			m_action_attack_normal = _attack_normal;
			m_action_passvive = _passive;
			m_action_targetPlayer = _target_player;
			m_action_targetAll = _target_all;
			m_action_targetIndex = _targe_index;
			m_action_value = _value;
			m_action_calcType = _calc_type;
			m_dead_select = _dead_select;
		}
	}

	/// <summary>
	/// 戦闘のパッシブスキルの有効データ
	/// </summary>
	public struct sBattlePassiveData
	{
		/// <summary>
		/// プレイヤー側かどうか
		/// </summary>
		public bool m_self_player;
		/// <summary>
		/// 保有者の管理番号
		/// 暴発防止で、能力ある人間が死亡していたらスキップ処理で利用
		/// </summary>
		public int m_self_index;
		/// <summary>
		/// 保有者の枠番
		/// 0～6
		/// </summary>
		public int m_data_index_0;
		/// <summary>
		/// パッシブだった場合、0～3
		/// </summary>
		public int m_data_index_1;
		/// <summary>
		/// 対象となるプレイヤー側かどうか
		/// </summary>
		public bool m_target_player;
		/// <summary>
		/// 対象の管理番号
		/// m_target_all = true; は -1；
		/// </summary>
		public int m_target_index;
		/// <summary>
		/// 単体対象か全体対象
		/// </summary>
		public bool m_target_all;
		/// <summary>
		/// 効果
		/// </summary>
		public eSkillEff m_eff;
		/// <summary>
		/// 効果値
		/// </summary>
		public int m_value;
		/// <summary>
		/// m_target_index should be -1 when m_target_all is true, as the field comments state.
		/// </summary>
		public sBattlePassiveData( bool _self_player, int _self_index, int _data_index_0, int _data_index_1, bool _target_player, int _target_index, bool _target_all, eSkillEff _eff, int _value )
		{
			m_self_player	= _self_player;
			m_self_index	= _self_index;
			m_data_index_0	= _data_index_0;
			m_data_index_1	= _data_index_1;
			m_target_player	= _target_player;
			m_target_index	= _target_index;
			m_target_all	= _target_all;
			m_eff			= _eff;
			m_value			= _value;
		}
		/// <summary>
		/// Because this is a struct, SetValue changes only the instance it is called on. A copy
		/// read out of a collection must be stored back for the change to last.
		/// </summary>
		public void SetValue( int _value )
		{
			m_value = _value;
		}
	}

	/// <summary>
	/// パッシブ発動用蓄積データ
	/// コマンドを実行するプレイヤーが、どのようなバトル状況にあったかを蓄積する
	/// </summary>
	public struct sBattlePassiveFlagData
	{
		/// <summary>
		/// 自身が受ける攻撃を代わりに受けるどうか
		/// </summary>
		public bool				m_guard;
		
		/// <summary>
		/// 自身変動タイプ発動したか？
		/// 相手HP参照可能性がある
		/// </summary>
		public bool				m_attack_set;
		/// <summary>
		/// Each bool flag here is paired with a type int. Initialize resets both members of every
		/// pair together.
		/// </summary>
		public int				m_attack_set_type;

		/// <summary>
		/// 相手変動タイプ発動したか？
		/// 自身HP参照可能性がある
		/// </summary>
		public bool				m_attack_get;
		public int				m_attack_get_type;

		/// <summary>
		/// ターゲットのキルデータ
		/// 
		/// 対象の部族・属性。
		/// ボスまたはネームドの撃破。
		/// </summary>
		public bool				m_kill_target;
		/// <summary>
		/// The flag and m_kill_type are reset by Initialize, but m_kinn_index is not.
		/// </summary>
		public int				m_kill_type;
		public int				m_kinn_index;

		/// <summary>
		/// 自分が倒されたかどうか
		/// </summary>
		public bool				m_dead;

		/// <summary>
		/// 自分が回復したかどうか
		/// </summary>
		public bool				m_revival;

		/// <summary>
		/// 会心・クリティカル。
		/// </summary>
		public bool				m_critical_set;
		public int				m_critical_set_type;
		/// <summary>
		/// 被会心・クリティカル。
		/// </summary>
		public bool				m_critical_get;
		public int				m_critical_get_type;
		/// <summary>
		/// 攻撃成功
		/// </summary>
		public bool				m_avoid_set;
		public int				m_avoid_set_type;
		/// <summary>
		/// 攻撃失敗
		/// </summary>
		public bool				m_avoid_get;
		public int				m_avoid_get_type;

		/// <summary>
		/// プレイヤー特化。技の発動属性。
		/// </summary>
		public eElementKind		m_use_skill_element;

		/// <summary>
		/// バフ種別ごとの被付与フラグ
		/// </summary>
		public bool[]			m_attack_get_buffs;

		/// <summary>
		/// HP消費スキル
		/// </summary>
		public bool				m_hp_recovary;

		/// <summary>
		/// SP消費スキル
		/// </summary>
		public bool				m_sp_recovary;

		/// <summary>
		/// スキル発動チェック用配列生成
		/// </summary>
		public void AllocArray()
		{
			// Sizes the flag array to one entry per eBuffKind member. It must run before
			// Initialize, which reads the array's Length.
			int num = Util.GetEnumLength<eBuffKind>();
			m_attack_get_buffs = new bool[num];
			for( int l = 0; l < num; l++ )
			{
				m_attack_get_buffs[l] = false;
			}
		}
			
		/// <summary>
		/// リセット。
		/// </summary>
		public void Initialize()
		{
			// Clears the trigger flags so the next action starts from nothing. Since the array is
			// a reference type, struct copies share it, and this loop clears it for all of them.
			m_guard = false;

			m_attack_set = false;
			m_attack_set_type = 0;
			m_attack_get = false;
			m_attack_get_type = 0;

			m_kill_target = false;
			m_kill_type = 0;

			m_dead = false;
			m_revival = false;

			m_critical_set = false;
			m_critical_set_type = 0;
			m_critical_get = false;
			m_critical_get_type = 0;
			
			m_avoid_set = false;
			m_avoid_set_type = 0;
			m_avoid_get = false;
			m_avoid_get_type = 0;

			m_use_skill_element = eElementKind.None;
			
			int num = m_attack_get_buffs.Length;
			for( int l = 0; l < num; l++ )
			{
				m_attack_get_buffs[l] = false;
			}
			m_hp_recovary = false;
			m_sp_recovary = false;
		}
	}

	/// <summary>
	/// Enemy participant that gets its display name at construction and adds a letter suffix when
	/// the same enemy ID appears more than once in the encounter.
	/// </summary>
	public class EnemyData : BaseData
	{
		/// <summary>
		/// このキャラクターが都合上、何レギュラー目に出現したか
		/// </summary>
		private int m_encount_index;
	
		/// <summary>
		/// 初期化。
		/// </summary>
		public EnemyData( bool _self_player, int _self_index, int _id, int[] _all_ids, int _encount_index ) : base( _self_player, _self_index, _id )
		{
			// The name and boss flag come from column 0 of the enemy string and bool tables.
			LoadDataManager lm = SingletonMonoBehaviour<LoadDataManager>.Instance;
			m_encount_index = _encount_index;
			m_self_name = lm.m_enemy_s[m_self_id,0];
			m_selfBoss = lm.m_enemy_b[m_self_id,0];

			// 名称変化を考慮する
			bool swap = false;

			// _all_ids must hold at least five entries. A suffix is added only if another position
			// has the same ID, so a lone enemy keeps its plain name.
			for( int l = 0; l < 5; l++ )
			{
				if( l == _encount_index )
					continue;

				// 同じキャラ同士の確認をする
				if( _all_ids[l] == _id )
				{
					swap = true;
					break;
				}
			}

			// 同じキャラが他にいるなら
			// ~A ~Bの状態にする
			if( swap == true )
			{
				// どの位置から見て何人目の追加キャラか
				int count = 0;
				// Counts matching IDs before this enemy's own position. Example: IDs {3,5,3,3,...}
				// with _encount_index 3 gives count 2, so the suffix is C.
				for( int l = 0; l < 5; l++ )
				{
					// 同じIDを検索
					if( _all_ids[l] == _id )
					{
						// 自身を見つけたら終了する
						if( l == _encount_index )
							break;

						// 自分より先にあったのでカウントする
						count++;
					}
				}
				// 数から文字列を取る
				string strs = string.Empty;
				// Counts above 4 leave the suffix empty. The English branch skips appending in
				// that case, while the other branch appends an empty string.
				switch( count )
				{
					case 0: strs = "A";break;
					case 1: strs = "B";break;
					case 2: strs = "C";break;
					case 3: strs = "D";break;
					case 4: strs = "E";break;
				}
				// English inserts a space before the letter. Other languages join it directly to
				// the name.
				if( SingletonMonoBehaviour<LocaleManager>.Instance.m_now_language == eLocaleLanguage.EN )
				{
					// 英語の場合はスペースを空けて番号表記を出力。
					if( string.IsNullOrEmpty( strs ) == false )
					{
						m_self_name = m_self_name + " " + strs;
					}
				}
				else
				{
					m_self_name += strs;
				}
			}
		}

		/// <summary>
		/// エンカウント番号
		/// </summary>
		public int GetEncountIndex()
		{
			return m_encount_index;
		}

		/// <summary>
		/// Leaves a summoned enemy marked active as a summon but not alive and at 0 HP.
		/// </summary>
		public void SummonSetup()
		{
			m_summon_active = true;
			m_now_alive = false;
			m_hp = 0;
		}
	}

	public partial class PlayerData : BaseData
	{
		/// <summary>装備の種類数(武器・防具・装飾品).</summary>
		public const int MAX_EQUIP_TYPE_COUNT = SaveDataManager.CHARA_KIND_SH_RING - SaveDataManager.CHARA_KIND_SH_WEAPON + 1;
		/// <summary>
		/// HP回復率アップ効果
		/// </summary>
		private int		m_item_eff_recovary_up;
		/// <summary>
		/// 状態異常回復
		/// </summary>
		private int		m_item_eff_dispel;
		/// <summary>
		/// HPを吸収する。
		/// </summary>
		private int		m_item_eff_blood;
		/// <summary>
		/// HP自動回復
		/// </summary>
		private int		m_item_eff_auto_recovary;
		/// <summary>
		/// The reflect, life-drain, recovery and rate fields are set only through the item-effect
		/// hooks. Their base constructor leaves them at 0.
		/// </summary>
		private int		m_item_eff_reflect;


		/// <summary>
		/// 攻撃ステバフ増減アイテム効果
		/// </summary>
		private int[]	m_item_eff_buf_attack_self;
		/// <summary>
		/// Each effect has self and enemy arrays for attack and damage, plus a second set of the
		/// same four.
		/// </summary>
		private int[]	m_item_eff_buf_attack_enemy;
		/// <summary>
		/// 攻撃ステバフ増減アイテム効果
		/// </summary>
		private int[]	m_item_eff_buf_damage_self;
		private int[]	m_item_eff_buf_damage_enemy;

		/// <summary>
		/// 攻撃ステバフ増減アイテム効果(追加枠1)
		/// </summary>
		private int[]	m_item_eff_buf_attack_self_2;
		private int[]	m_item_eff_buf_attack_enemy_2;
		/// <summary>
		/// 攻撃ステバフ増減アイテム効果(追加枠1)
		/// </summary>
		private int[]	m_item_eff_buf_damage_self_2;
		private int[]	m_item_eff_buf_damage_enemy_2;

		/// <summary>
		/// リンクスキル増効果
		/// </summary>
		private int				m_item_eff_btl_power;

		/// <summary>
		/// 種族攻撃時攻撃力アップ
		/// </summary>
		private int[]			m_item_eff_tribe_up;
		/// <summary>
		/// 属性攻撃時攻撃力アップ
		/// </summary>
		private int[]			m_item_eff_element_up;
		/// <summary>
		/// ボス攻撃時攻撃アップ
		/// </summary>
		private int				m_item_eff_boss_up;
		/// <summary>
		/// 獲得経験値
		/// </summary>
		private int				m_item_eff_exp;
		/// <summary>
		/// 獲得ゴールド
		/// </summary>
		private int				m_item_eff_gold;

		/// <summary>
		/// Passes straight to BaseData. Item bonuses enter during status setup through the
		/// Status_SetItemEffValue hook.
		/// </summary>
		public PlayerData( bool _self_player, int _self_index, int _id ) : base( _self_player, _self_index, _id )
		{
		}

		/// <summary>
		/// コマンド選択可能かどうか。
		/// </summary>
		public bool CheckCommandSeletcEnable()
		{
			// Only being alive is checked, so any living player may be chosen for a command.
			return m_now_alive;
		}
	}
}
