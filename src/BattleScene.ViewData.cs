/*
 * Loads a party member's item effect values from save data, and on each attack or hit rolls them
 * into random buffs on itself or its opponent. It also collects one action's per-target results,
 * so that repeated HP or SP UI updates on the same target show only once, and defines small
 * records for the turn timeline. BattleViewData is one presentation step: a *_Setting call stores
 * parameters in shared ex* fields, PlayPermitOn runs the kind's one-time initializer, and Play is
 * then called each frame until SetPlayEnd marks the step done. Status_SetItemEffValue must run
 * before the other PlayerData methods, because it allocates the arrays they index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using SS6PlayerForUnity;

// *************************************************************************
// 戦闘画面クラス.
// *************************************************************************
public partial class BattleScene : BaseScene {
	// ===============================================================================
	/**
	 * パーティごとのデータクラス.
	 */
	// ===============================================================================
	public partial class PlayerData : BaseData {
		// -------------------------------------
		// 状態アイテム効果値設定.
		// -------------------------------------
		public override void Status_SetItemEffValue( SaveDataManager _save ) {
			// 回復アイテムアップ.
			m_item_eff_recovary_up = _save.ItemEff_GetValue( ItemEffData.eItemEffKind.RecovaryUp );
			// 状態異常回復率.
			m_item_eff_dispel = _save.ItemEff_GetValue( ItemEffData.eItemEffKind.Dispel );
			// 戦闘開始時ダメージ.
			m_item_eff_blood = _save.ItemEff_GetValue( ItemEffData.eItemEffKind.Blood );
			// 戦闘終了時回復.
			m_item_eff_auto_recovary = _save.ItemEff_GetValue( ItemEffData.eItemEffKind.AutoRecovary );
			// 被弾時ダメージ反射.
			m_item_eff_reflect = _save.ItemEff_GetValue( ItemEffData.eItemEffKind.Reflect );

			// 戦闘力アップ率.
			m_item_eff_btl_power = _save.ItemEff_GetValue( ItemEffData.eItemEffKind.BattlePower );
			// ボスキラー.
			m_item_eff_boss_up = _save.ItemEff_GetValue( ItemEffData.eItemEffKind.BossUp );

			// 戦闘後経験値.
			m_item_eff_exp = 0;
			// 戦闘後お金.
			m_item_eff_gold = 0;

			int i;
			// Each buff table gets one slot per eBuffKind value, so slot i later becomes the buff
			// kind by casting i back to eBuffKind. Reallocating here discards any values added
			// earlier by Status_AddItemEffValue.
			int max = Util.GetEnumLength<BattleScene.eBuffKind>();
			// 攻撃後自身にバフ.
			m_item_eff_buf_attack_self = new int[max];
			// 攻撃後相手にバフ.
			m_item_eff_buf_attack_enemy = new int[max];
			// 被弾後自身にバフ.
			m_item_eff_buf_damage_self = new int[max];
			// 被弾後相手にバフ.
			m_item_eff_buf_damage_enemy = new int[max];
			// 攻撃後自身にバフ(2).
			m_item_eff_buf_attack_self_2 = new int[max];
			// 攻撃後相手にバフ(2).
			m_item_eff_buf_attack_enemy_2 = new int[max];
			// 被弾後自身にバフ(2).
			m_item_eff_buf_damage_self_2 = new int[max];
			// 被弾後相手にバフ(2).
			m_item_eff_buf_damage_enemy_2 = new int[max];
			// All eight tables are filled in one pass with the same slot index. For each slot,
			// ItemEff_GetValue is asked for the matching effect kind with i as the sub-kind.
			for( i=0; i<max; i++ ) {
				// 攻撃後自身にバフ.
				m_item_eff_buf_attack_self[ i ] = _save.ItemEff_GetValue( ItemEffData.eItemEffKind.Buf_Attack_Self, i );
				// 攻撃後相手にバフ.
				m_item_eff_buf_attack_enemy[ i ] = _save.ItemEff_GetValue( ItemEffData.eItemEffKind.Buf_Attack_Enemy, i );
				// 被弾後自身にバフ.
				m_item_eff_buf_damage_self[ i ] = _save.ItemEff_GetValue( ItemEffData.eItemEffKind.Buf_Damage_Self, i );
				// 被弾後相手にバフ.
				m_item_eff_buf_damage_enemy[ i ] = _save.ItemEff_GetValue( ItemEffData.eItemEffKind.Buf_Damage_Enemy, i );
				// 攻撃後自身にバフ.
				m_item_eff_buf_attack_self_2[ i ] = _save.ItemEff_GetValue( ItemEffData.eItemEffKind.Buf_Attack_Self_2, i );
				// 攻撃後相手にバフ.
				m_item_eff_buf_attack_enemy_2[ i ] = _save.ItemEff_GetValue( ItemEffData.eItemEffKind.Buf_Attack_Enemy_2, i );
				// 被弾後自身にバフ.
				m_item_eff_buf_damage_self_2[ i ] = _save.ItemEff_GetValue( ItemEffData.eItemEffKind.Buf_Damage_Self_2, i );
				// 被弾後相手にバフ.
				m_item_eff_buf_damage_enemy_2[ i ] = _save.ItemEff_GetValue( ItemEffData.eItemEffKind.Buf_Damage_Enemy_2, i );
			}

			// 種族値アップ.
			max = Util.GetEnumLength<BattleScene.eTribeKind>()-1;
			// Holds one entry fewer than the eTribeKind count, so valid _kind indexes for TribeUp
			// run from 0 to count minus 2.
			m_item_eff_tribe_up = new int[max];
			for( i=0; i<max; i++ ) {
				m_item_eff_tribe_up[ i ] = _save.ItemEff_GetValue( ItemEffData.eItemEffKind.TribeUp, i );
			}

			// 属性値アップ.
			max = Util.GetEnumLength<BattleScene.eTribeKind>()-1;
			// This table is also sized from eTribeKind minus one, so ElementUp lookups take the
			// same index range as TribeUp.
			m_item_eff_element_up = new int[max];
			for( i=0; i<max; i++ ) {
				m_item_eff_element_up[ i ] = _save.ItemEff_GetValue( ItemEffData.eItemEffKind.ElementUp, i );
			}

			// 変身アイテム装備.
			_save.ItemEff_SetEquipData( this, GetSelfID() );
		}

		// -------------------------------------
		// 状態アイテム効果値取得.
		// -------------------------------------
		public override int Status_GetItemEffValue( ItemEffData.eItemEffKind _e, int _kind = -1 ) {
			// Scalar kinds return the stored value and ignore _kind. TribeUp and ElementUp use
			// _kind as an array index, so callers must pass an index within the table, because the
			// default of -1 would be out of range.
			switch( _e ) {
			case ItemEffData.eItemEffKind.RecovaryUp:		return( m_item_eff_recovary_up );			// 回復アイテムアップ.
			case ItemEffData.eItemEffKind.Dispel:			return( m_item_eff_dispel );				// 状態異常回復率.
			case ItemEffData.eItemEffKind.Blood:			return( m_item_eff_blood );					// 戦闘開始時ダメージ.
			case ItemEffData.eItemEffKind.AutoRecovary:		return( m_item_eff_auto_recovary );			// 戦闘終了時回復.
			case ItemEffData.eItemEffKind.Reflect:			return( m_item_eff_reflect );				// 被弾時ダメージ反射.

			case ItemEffData.eItemEffKind.BattlePower:		return( m_item_eff_btl_power );				// 戦闘力アップ率.
			case ItemEffData.eItemEffKind.BossUp:			return( m_item_eff_boss_up );				// ボスキラー.

			// For example, with a tribe table of {0, 15, 0}, TribeUp with _kind 1 returns 15.
			case ItemEffData.eItemEffKind.TribeUp:			return( m_item_eff_tribe_up[ _kind ] );		// 種族値アップ.
			case ItemEffData.eItemEffKind.ElementUp:		return( m_item_eff_element_up[ _kind ] );	// 属性値アップ.

			// Gold and Exp start at 0 after Status_SetItemEffValue and only change through
			// Status_AddItemEffValue.
			case ItemEffData.eItemEffKind.Gold:				return( m_item_eff_gold );					// 戦闘結果お金.
			case ItemEffData.eItemEffKind.Exp:				return( m_item_eff_exp );					// 戦闘結果経験値.

			default: break;
			}
			// Reached for every kind not listed above, including all the Buf_* kinds, so the buff
			// tables cannot be read through this method.
			return( 0 );
		}

		// -------------------------------------
		// 状態アイテム効果値加算.
		// -------------------------------------
		public void Status_AddItemEffValue( ItemEffData.eItemEffKind _e, int _kind, int _value ) {
			// Adds to the value Status_SetItemEffValue loaded rather than replacing it. The buff,
			// TribeUp and ElementUp cases index their array with _kind, so _kind must be inside
			// the table for those kinds. A negative _value lowers the stored value.
			switch( _e ) {
			case ItemEffData.eItemEffKind.RecovaryUp:       m_item_eff_recovary_up += _value;	break;		// 回復アイテムアップ.
			case ItemEffData.eItemEffKind.Dispel:           m_item_eff_dispel += _value;		break;		// 状態異常回復率.
			case ItemEffData.eItemEffKind.Blood:            m_item_eff_blood += _value;			break;		// 戦闘開始時ダメージ.
			case ItemEffData.eItemEffKind.AutoRecovary:     m_item_eff_auto_recovary += _value;	break;		// 戦闘終了時回復.
			case ItemEffData.eItemEffKind.Reflect:          m_item_eff_reflect += _value;		break;		// 被弾時ダメージ反射.

			// Buff tables are indexed by eBuffKind as an int, so adding 30 at slot k raises that
			// buff's trigger chance by 30 percentage points in the attack and damage procs.
			case ItemEffData.eItemEffKind.Buf_Attack_Self:	m_item_eff_buf_attack_self[ _kind ] += _value;	break;	// 攻撃後自身にバフ.
			case ItemEffData.eItemEffKind.Buf_Attack_Enemy:	m_item_eff_buf_attack_enemy[ _kind ] += _value;	break;	// 攻撃後相手にバフ.
			case ItemEffData.eItemEffKind.Buf_Damage_Self:	m_item_eff_buf_damage_self[ _kind ] += _value;	break;	// 被弾後自身にバフ.
			case ItemEffData.eItemEffKind.Buf_Damage_Enemy:	m_item_eff_buf_damage_enemy[ _kind ] += _value;	break;	// 被弾後相手にバフ.

			case ItemEffData.eItemEffKind.Buf_Attack_Self_2:	m_item_eff_buf_attack_self_2[ _kind ] += _value;break;	// 攻撃後自身にバフ.
			case ItemEffData.eItemEffKind.Buf_Attack_Enemy_2:	m_item_eff_buf_attack_enemy_2[ _kind ] += _value;break;	// 攻撃後相手にバフ.
			case ItemEffData.eItemEffKind.Buf_Damage_Self_2:	m_item_eff_buf_damage_self_2[ _kind ] += _value;break;	// 被弾後自身にバフ.
			case ItemEffData.eItemEffKind.Buf_Damage_Enemy_2:	m_item_eff_buf_damage_enemy_2[ _kind ] += _value;break;	// 被弾後相手にバフ.

			case ItemEffData.eItemEffKind.BattlePower:      m_item_eff_btl_power += _value;		break;		// 戦闘力アップ率.
			case ItemEffData.eItemEffKind.BossUp:           m_item_eff_boss_up += _value;		break;		// ボスキラー.

			// Uses the same indexing as Status_GetItemEffValue, so a value added here at index k
			// is what TribeUp with _kind k later returns.
			case ItemEffData.eItemEffKind.TribeUp:           m_item_eff_tribe_up[ _kind ] += _value;	break;	// 種族値アップ.
			case ItemEffData.eItemEffKind.ElementUp:         m_item_eff_element_up[ _kind ] += _value;	break;	// 属性値アップ.

			case ItemEffData.eItemEffKind.Gold:				m_item_eff_gold += _value;			break;		// 戦闘結果お金.
			case ItemEffData.eItemEffKind.Exp:				m_item_eff_exp += _value;			break;		// 戦闘結果経験値.

			// Kinds not listed, such as any other eItemEffKind value, are ignored without error.
			default: break;
			}
		}

		// -------------------------------------
		// 攻撃後追加効果.
		// -------------------------------------
		public override void Status_AttackRunEffProc( BattleScene _scene, BaseData _self, BaseData _target )
		{
			int ver;
			// The loop length comes from the attack-self table, and the other three tables are
			// indexed with the same i. This relies on Status_SetItemEffValue having allocated all
			// of them with the same length.
			int max = m_item_eff_buf_attack_self.GetLength(0);
			for( int i=0; i<max; i++ ) {
				// 攻撃後自身にバフ.
				ver = m_item_eff_buf_attack_self[ i ];
				// A value of 0 or less means this buff never fires, and the check comes before the
				// roll so no random number is drawn.
				if( ver > 0 ) {
					// The value is a percent chance. Random.Range(0, 100) on ints returns 0 to 99,
					// so for 30 the buff fires when the roll is 0 to 29, a 30 in 100 chance.
					// Values of 100 or more skip the roll and always fire.
					if(( ver >= 100 )||
						( ver > UnityEngine.Random.Range( 0, 100 )))
					{
						// The attack-self case passes true together with this member's own player
						// flag and index, while the three other cases below pass false, false and
						// -1. The strength comes from Status_GetBuffValue for the same kind.
						_self.Buff_SetActive(
							_scene,
							( BattleScene.eBuffKind )i, 1,
							Status_GetBuffValue( ( BattleScene.eBuffKind )i ),
							true, GetSelfPlayer(), GetSelfIndex() );
					}
				}

				// 攻撃後自身にバフ.
				ver = m_item_eff_buf_attack_self_2[ i ];
				// Same roll as the table above, but the second table passes 2 instead of 1 as the
				// integer right after the buff kind. Each table rolls separately, so both can fire
				// on one attack.
				if( ver > 0 ) {
					if(( ver >= 100 )||
						( ver > UnityEngine.Random.Range( 0, 100 )))
					{
						_self.Buff_SetActive(
							_scene,
							( BattleScene.eBuffKind )i, 2,
							Status_GetBuffValue( ( BattleScene.eBuffKind )i ),
							true, GetSelfPlayer(), GetSelfIndex() );
					}
				}
				
				// 攻撃後相手にバフ.
				ver = m_item_eff_buf_attack_enemy[ i ];
				// Buffs from the enemy tables go on _target, not _self, after their own
				// independent roll.
				if( ver > 0 ) {
					if(( ver >= 100 )||
						( ver > UnityEngine.Random.Range( 0, 100 )))
					{
						_target.Buff_SetActive(
							_scene,
							( BattleScene.eBuffKind )i, 1,
							Status_GetBuffValue( ( BattleScene.eBuffKind )i ),
							false, false, -1 );
					}
				}

				// 攻撃後相手にバフ.
				ver = m_item_eff_buf_attack_enemy_2[ i ];
				if( ver > 0 ) {
					if(( ver >= 100 )||
						( ver > UnityEngine.Random.Range( 0, 100 )))
					{
						_target.Buff_SetActive(
							_scene,
							( BattleScene.eBuffKind )i, 2,
							Status_GetBuffValue( ( BattleScene.eBuffKind )i ),
							false, false, -1 );
					}
				}
			}
		}

		// -------------------------------------
		// 被弾後追加効果.
		// -------------------------------------
		public override void Status_DamageRunEffProc( BattleScene _scene, BaseData _self, BaseData _target )
		{
			// Mirrors Status_DamageRunEffProc's sibling for attacks: four independent percent
			// rolls per buff kind, looping over the length of the damage-self table. Here every
			// one of the four Buff_SetActive calls passes false, false and -1.
			int max = m_item_eff_buf_damage_self.GetLength(0);
			for( int i=0; i<max; i++ ) {
		    int ver;
				// 被弾後自身にバフ.
				ver = m_item_eff_buf_damage_self[ i ];
				// Same rule as on attack: 0 or less skips, 100 or more always fires, otherwise the
				// buff fires when ver is greater than a roll of 0 to 99.
				if( ver > 0 ) {
					if(( ver >= 100 )||
						( ver > UnityEngine.Random.Range( 0, 100 )))
					{
						// The self buff goes onto _self, which the caller supplies as the unit
						// that was hit.
						_self.Buff_SetActive(
							_scene,
							( BattleScene.eBuffKind )i, 1,
							Status_GetBuffValue( ( BattleScene.eBuffKind )i ),
							false, false, -1 );
					}
				}

				// 被弾後自身にバフ.
				ver = m_item_eff_buf_damage_self_2[ i ];
				if( ver > 0 ) {
					if(( ver >= 100 )||
						( ver > UnityEngine.Random.Range( 0, 100 )))
					{
						_self.Buff_SetActive(
							_scene,
							( BattleScene.eBuffKind )i, 2,
							Status_GetBuffValue( ( BattleScene.eBuffKind )i ),
							false, false, -1 );
					}
				}

				// 被弾後相手にバフ.
				ver = m_item_eff_buf_damage_enemy[ i ];
				// The enemy tables put the buff on _target, which the caller supplies as the other
				// unit in the hit.
				if( ver > 0 ) {
					if(( ver >= 100 )||
						( ver > UnityEngine.Random.Range( 0, 100 )))
					{
						_target.Buff_SetActive(
							_scene,
							( BattleScene.eBuffKind )i, 1,
							Status_GetBuffValue( ( BattleScene.eBuffKind )i ),
							false, false, -1 );
					}
				}

				// 被弾後相手にバフ.
				ver = m_item_eff_buf_damage_enemy_2[ i ];
				if( ver > 0 ) {
					if(( ver >= 100 )||
						( ver > UnityEngine.Random.Range( 0, 100 )))
					{
						_target.Buff_SetActive(
							_scene,
							( BattleScene.eBuffKind )i, 2,
							Status_GetBuffValue( ( BattleScene.eBuffKind )i ),
							false, false, -1 );
					}
				}
			}
		}

		//バフ効果値取得.
		private int Status_GetBuffValue( BattleScene.eBuffKind _e ) {
			// Shield buffs get a strength of 20, and every other buff kind gets 100. Both attack
			// and damage procs use this value for all four tables.
			if( _e == BattleScene.eBuffKind.Shield ) {
				return( 20 );
			}
			return( 100 );
		}
	}

	// ===============================================================================
	/**
	 * バトル計算用一時クラス.
	 */
	// ===============================================================================
	public struct sBattleCalcTempTarget {
		/// <summary>
		/// Party side and slot of the unit this result applies to. ViewProcPrev uses the pair to
		/// find entries on the same target.
		/// </summary>
		public bool				m_targetPlayer;	// ターゲットパーティフラグ.
		public int				m_targetIndex;	// ターゲット配置.
		public bool				m_miss;			// ミスフラグ.
		public bool				m_damage;		// ダメージフラグ.
		public bool				m_hp_recovary;	// HP回復フラグ.
		public bool				m_sp_recovary;	// SP回復フラグ.
		public bool				m_revival;		// 蘇生フラグ.
		public bool				m_after_revival;// 蘇生後継続フラグ.
		/// <summary>
		/// Starts false in the constructor and is only set through HpUI_ProcCancel. When set, the
		/// entry's HP or SP UI step is skipped.
		/// </summary>
		public bool				m_hp_ui_proc_cencel;// HPUI処理飛ばしフラグ.

		// ----------------------------------------
		// コンストラクタ.
		// ----------------------------------------
		public sBattleCalcTempTarget(
			bool	_target_player,
			int		_target_index,
			bool	_miss,
			bool	_damage,
			bool	_hp_recovary,
			bool	_sp_recovary,
			bool	_revival,
			bool	_after_revival )
		{
			m_targetPlayer = _target_player;
			m_targetIndex = _target_index;
			m_miss = _miss;
			m_damage = _damage;
			m_hp_recovary = _hp_recovary;
			m_sp_recovary = _sp_recovary;
			m_revival = _revival;
			m_after_revival = _after_revival;
			// Always false on construction, so a fresh result starts with its UI step enabled.
			m_hp_ui_proc_cencel = false;
		}

		// 演出用HPUI処理を飛ばす.
		public void	HpUI_ProcCancel() {
			// Because this is a struct method, the change only lasts if the caller writes the
			// modified copy back, as ViewProcPrev does.
			m_hp_ui_proc_cencel = true;
		}
	}
	/// <summary>
	/// Collects the target results of one action together with who acted, so ViewProcPrev can
	/// remove repeated UI steps before playback. Call Initialize before reusing an instance for a
	/// new action.
	/// </summary>
	public class BattleCalcTemp {
		/// <summary>
		/// Only sets the list's starting capacity, so the list can still grow past 20 entries.
		/// </summary>
		private const int		_TEMP_MAX_LENGTH = 20;

		public bool				m_selfPlayer;	// 行動者パーティフラグ.
		public int				m_selfIndex;	// 行動者配置.
		public int				m_selfActionKind;	// 行動タイプ.
		public eBuffKind		m_buff;			// バフのタイプ.

		/// <summary>
		/// Created once and cleared by Initialize instead of reallocated, so one instance can be
		/// reused across actions.
		/// </summary>
		public List<sBattleCalcTempTarget>	m_list = new List<sBattleCalcTempTarget>( _TEMP_MAX_LENGTH );

		// --------------------------------------------------------------------------
		// 初期化.
		// --------------------------------------------------------------------------
		public BattleCalcTemp() {
		}
		public void	Initialize() {
			// Resets to no actor: player side, index -1, action -1 and no buff, and empties the
			// target list.
			m_selfPlayer = true;
			m_selfIndex = -1;
			m_selfActionKind = -1;
			m_buff = eBuffKind.None;
			m_list.Clear();
		}
		public void	SetData( bool _player, int _index, int _action ) {
			m_selfPlayer = _player;
			m_selfIndex = _index;
			m_selfActionKind = _action;
		}
		public void SetBuff(eBuffKind _e)
		{
			m_buff = _e;
		}
		public void	AddData( bool _player, int _index, int _action, sBattleCalcTempTarget _data ) {
			// Each AddData also overwrites the actor fields, so after several calls the last actor
			// and action passed are the ones kept.
			SetData( _player, _index, _action );
			m_list.Add( _data );
		}

		// 演出前処理.
		public void	ViewProcPrev() {
			// Scans in list order. For each entry not already cancelled, it cancels the UI step of
			// every later entry that has the same kind of flag and the same target. As a result,
			// only the first damage, HP recovery or SP recovery entry per target keeps its UI
			// step.
			int i, j;
			int max = m_list.Count;

			// Example: entries [damage on enemy 0, damage on enemy 1, damage on enemy 0] leave
			// only the third entry cancelled. The work grows with the square of the list length.
			for( i=0; i<max; i++ ) {
				// An entry cancelled earlier does not cancel later ones, and it was already
				// covered by the entry that cancelled it. It can still be marked again as a later
				// j, which changes nothing.
				if( m_list[ i ].m_hp_ui_proc_cencel ) {
					continue;
				}
				// Only entries that also carry the damage flag count as repeats here, so a
				// recovery entry on the same target is not affected by this block.
				if( m_list[ i ].m_damage ) {		// ダメージフラグ.
					for( j=i+1; j<max; j++ ) {
						if( m_list[ j ].m_damage ) {
							if( m_list[ i ].m_targetPlayer == m_list[ j ].m_targetPlayer ) {
								if( m_list[ i ].m_targetIndex == m_list[ j ].m_targetIndex ) {
									// HPUI処理を飛ばす.
									sBattleCalcTempTarget target = m_list[ j ];
									// The List indexer returns a copy of the struct, so the copy
									// is changed and stored back at index j. Without the
									// write-back the cancel would be lost.
									target.HpUI_ProcCancel();
									m_list[ j ] = target;
								}
							}
						}
					}
				}
				// Same rule for HP recovery. All three checks set one shared cancel flag, so a
				// later entry cancelled as a repeated recovery also loses its UI step for any
				// damage it carries.
				if( m_list[ i ].m_hp_recovary ) {	// HP回復フラグ.
					for( j=i+1; j<max; j++ ) {
						if( m_list[ j ].m_hp_recovary ) {
							if( m_list[ i ].m_targetPlayer == m_list[ j ].m_targetPlayer ) {
								if( m_list[ i ].m_targetIndex == m_list[ j ].m_targetIndex ) {
									// HPUI処理を飛ばす.
									sBattleCalcTempTarget target = m_list[ j ];
									target.HpUI_ProcCancel();
									m_list[ j ] = target;
								}
							}
						}
					}
				}
				// Same rule for SP recovery, again setting the single shared HP UI cancel flag.
				if( m_list[ i ].m_sp_recovary ) {	// SP回復フラグ.
					for( j=i+1; j<max; j++ ) {
						if( m_list[ j ].m_sp_recovary ) {
							if( m_list[ i ].m_targetPlayer == m_list[ j ].m_targetPlayer ) {
								if( m_list[ i ].m_targetIndex == m_list[ j ].m_targetIndex ) {
									// HPUI処理を飛ばす.
									sBattleCalcTempTarget target = m_list[ j ];
									target.HpUI_ProcCancel();
									m_list[ j ] = target;
								}
							}
						}
					}
				}
			}
		}
	}

	// ===============================================================================
	/**
	 * アクション順序保存.
	 */
	// ===============================================================================
	public struct sActionOrder {
		/// <summary>
		/// Slot of the acting unit within its side. Initialize sets it to -1 as an empty value.
		/// </summary>
		public int		m_index;	// 指定インデックス.
		public bool		m_player;	// 味方かどうか.
		public int		m_actionKind;	// 行動タイプ.
		public bool		m_actionEnd;	// 行動終了フラグ.

		// -------------------------------------
		// 初期化.
		// -------------------------------------
		public void Initialize() {
			// Resets index, action and end flag only. m_player keeps whatever value it had.
			m_index = -1;
			m_actionKind = -1;
			m_actionEnd = false;
		}
	}

	// ===============================================================================
	/**
	 * ターンタイムラインデータ.
	 */
	// ===============================================================================
	public struct sTurnViewData {
		/// <summary>
		/// Holds a TURN_VIEW_KIND_* value. The eKind enum below gives the same numbers under
		/// shorter names, so a cast between them keeps the value.
		/// </summary>
		public int		m_view_kind;			// 演出種類.
		public bool		m_target_player;		// 行動者陣営フラグ.
		public int		m_target_index;			// 行動者配置.
		public float	m_delay_time;			// 待機時間.
		public string	m_text;					// 表示テキスト.
		/// <summary>
		/// The five m_i_temp fields default to -1 in the constructor, and their meaning depends on
		/// m_view_kind.
		/// </summary>
		public int		m_i_temp_1;				// 演出種類毎にデータが変わる共有変数０.
		public int		m_i_temp_2;				// 演出種類毎にデータが変わる共有変数１.
		public int		m_i_temp_3;				// 演出種類毎にデータが変わる共有変数２.
		public int		m_i_temp_4;				// 演出種類毎にデータが変わる共有変数３.
		public int		m_i_temp_5;				// 演出種類毎にデータが変わる共有変数４.

		// 演出種類（TURN_VIEW_KIND_*の別名）.
		public enum eKind {
			/// <summary>
			/// Each member equals a TURN_VIEW_KIND_* constant, so (int)eKind.HP_UI can be stored in
			/// m_view_kind directly.
			/// </summary>
			ACTION_VIEW	= TURN_VIEW_KIND_ACTION_VIEW,
			CHARA_DAMAGE	= TURN_VIEW_KIND_CHARA_DAMAGE,
			NUMBER		= TURN_VIEW_KIND_NUMBER_VIEW,
			HP_UI		= TURN_VIEW_KIND_HPUI,
			SP_UI		= TURN_VIEW_KIND_SPUI,
			REVIVAL		= TURN_VIEW_KIND_REVIVAL,
			ELEMENT		= TURN_VIEW_KIND_ELEMENT,
		}

		// -------------------------------------
		// コンストラクタ.
		// -------------------------------------
		public sTurnViewData(
			int _view_kind,
			bool _target_player,
			int _target_index,
			float _delay_time = 0.0f,
			string _text = "",
			int _i_temp_1 = -1,
			int _i_temp_2 = -1,
			int _i_temp_3 = -1,
			int _i_temp_4 = -1,
			int _i_temp_5 = -1 )
		{
			// Only the kind, side and slot are required. The other fields fall back to a zero
			// delay, an empty text and -1 temps.
			m_view_kind = _view_kind;
			m_target_player = _target_player;
			m_target_index = _target_index;
			m_delay_time = _delay_time;
			m_text = _text;
			m_i_temp_1 = _i_temp_1;
			m_i_temp_2 = _i_temp_2;
			m_i_temp_3 = _i_temp_3;
			m_i_temp_4 = _i_temp_4;
			m_i_temp_5 = _i_temp_5;
		}
	}

	// ===============================================================================
	/**
	 * バトル数値表示テクスチャの設定.
	 */
	// ===============================================================================
	// -------------------------------------
	// ダメージ数値用テクスチャ設定値.
	// -------------------------------------
	public struct sTurnViewDmgNum {
		/// <summary>
		/// Pairs a control index with the number of digits to show for one number display.
		/// </summary>
		public int			m_ctrl_index;		// オブジェクト生成番地.
		public int			m_digit_count;		// 桁数.

		public sTurnViewDmgNum( int _ctrl_index, int _digit_count ) {
			m_ctrl_index = _ctrl_index;
			m_digit_count = _digit_count;
		}
	}

	// ===============================================================================
	// バトル用演出クラス.
	// ===============================================================================
	public partial class BattleViewData {
		/// <summary>
		/// Becomes true on the first Play after permission, and SetPlayEnd also sets it.
		/// </summary>
		private bool			Playing;				// 稼働フラグ.
		/// <summary>
		/// Set once by PlayPermitOn, which is also the only place the kind's initializer runs from.
		/// Play does nothing until it is set.
		/// </summary>
		private bool			PlayPermit;				// 稼働許可フラグ.
		private bool			PlayEnd;				// 正常終了フラグ.
		/// <summary>
		/// When true, Play returns true even before the step ends, so the caller can move on while
		/// this step keeps running.
		/// </summary>
		private bool			NextDataPlay;			// 終了後にPlayerに制御を戻さず、続けてシーケンスを実行するかどうかのフラグ.

		/// <summary>
		/// Picks the branch in both Initialize and MainProc, and must match the *_Setting method
		/// used, since every kind shares the ex* fields.
		/// </summary>
		private int				SelfKind = -1;			// 演出種類.

		// ------------------------------------------
		// 要素/メソッド.
		// ------------------------------------------
		private int				exInt_0;
		/// <summary>
		/// The ex* fields are reused by every kind. For example Wait uses exFloat_0 as its duration
		/// and exFloat_1 as its deadline, while EffectChange uses exFloat_0 as a play scale.
		/// </summary>
		private int				exInt_1;
		private int				exInt_2;
		private int				exInt_3;
		private int				exInt_4;
		private float			exFloat_0;
		private float			exFloat_1;
		private float			exFloat_2;
		private float			exFloat_3;
		private string			exStr_0 = string.Empty;
		private Color			exColor_0 = Color.white;
		private Vector3			exVec3_0 = Vector3.zero;
		private Vector3			exVec3_1 = Vector3.zero;
		private bool			exBool_0;
		private bool			exBool_1;
		private bool			exBool_2;
		/// <summary>
		/// When true, CheckTurnBackEnable stays false until the step ends. When false, going back
		/// is allowed as soon as the step has started.
		/// </summary>
		private bool			PlayEndWait = true;				// 演出終了待ちフラグ.

		// ---------------------------------------------
		// コンストラクタ.
		// ---------------------------------------------
		public BattleViewData( int _kind = VIEW_KIND_WAIT, bool _next_play = false, bool _end_wait = true ) {
			// All state flags start false. The kind and the two behaviour flags come from the
			// arguments, and parameters are supplied afterwards through a *_Setting call.
			SelfKind = _kind;
			Playing = false;
			PlayPermit = false;
			PlayEnd = false;
			NextDataPlay = _next_play;
			PlayEndWait = _end_wait;
		}

		// -----------------------------------
		// 戻る禁止チェック.
		// -----------------------------------
		public bool CheckTurnBackEnable() {
			// Returns false before the first Play. After that it returns true once the step has
			// ended, or at once if PlayEndWait is false.
			if( !Playing ) {
				return( false );
			}
			if( !PlayEnd ) {
				if( PlayEndWait ) {
					return( false );
				}
			}
			return( true );
		}

		// -------------------------------
		// UI再生許可.
		// -------------------------------
		public void PlayPermitOn( BattleScene _battle ) {
			// Guards against running the initializer twice, because Initialize can start fades,
			// set deadlines or end the step right away.
			if( PlayPermit ) {
				return;
			}
			PlayPermit = true;
			// The initializer runs at permit time, so time-based kinds such as Wait measure their
			// duration from this call, not from the *_Setting call or the first Play.
			Initialize( _battle );
		}

		// ----------------------------------
		// 再生.
		// ----------------------------------
		public bool Play( BattleScene _battle ) {	// falseの場合Playerで連打してる.
			// A finished step returns true without running MainProc again, so per-frame procs
			// never run after SetPlayEnd.
			if( PlayEnd ) {
				return( true );
			}
			// Returning false before permission tells the caller this step is not active yet.
			if( !PlayPermit ) {
				return( false );
			}
			// Set before MainProc runs, so a step ended during its first frame still counts as
			// played for CheckSelfDestroy.
			Playing = true;

			bool active_ret = false;

			// 実行.
			MainProc( _battle );

			// The result is true when the step has ended or when NextDataPlay lets the caller go
			// ahead without waiting. Otherwise it is false while the step is still running.
			if( NextDataPlay ) {
				active_ret = true;
			} else {
				if( PlayEnd ) {
					active_ret = true;
				}
			}
			return( active_ret );
		}

		// -----------------------------------
		// 自己破棄チェック.
		// -----------------------------------
		public bool CheckSelfDestroy() {
			// True only after permission, at least one Play or SetPlayEnd, and the end. SetPlayEnd
			// sets all three, so an ended step is always ready for disposal.
			if( !PlayPermit || !Playing || !PlayEnd ) {
				return( false );
			}
			return( true );
		}

		// -----------------------------------
		// 演出終了スイッチ.
		// -----------------------------------
		private void SetPlayEnd() {
			// Also sets Playing and PlayPermit, so a step ended from a callback or initializer is
			// fully marked as done whatever its earlier state.
			PlayEnd = true;
			Playing = true;
			PlayPermit = true;
		}

		// ------------------------------------------
		// 内部系メソッド.
		// ------------------------------------------
		// ------------------------------------------
		// 初期化.
		// ------------------------------------------
		private void Initialize( BattleScene _scene ) {
			// Runs once per step from PlayPermitOn. Some kinds only record start times here, while
			// others act right away and may end the step, as EffectPlay does.
			switch( SelfKind ) {
			case eTurnViewKind.Wait:
				Wait_Initialize();
				break;

			case eTurnViewKind.FadeIn:
				FadeIn_Initialize();
				break;

			case eTurnViewKind.FadeOut:
				FadeOut_Initialize();
				break;

			case eTurnViewKind.EffectPlay:
				EffectPlay_Initialize();
				break;

			case eTurnViewKind.EffectChange:
				EffectChange_Initialize();
				break;

			case eTurnViewKind.EffectEndWaitAtAction:
				EffectEndWaitAtAction_Initialize();
				break;

			case eTurnViewKind.EffectHideAlpha:
				EffectHideAlpha_Initialize();
				break;

			case eTurnViewKind.EffectMovePos:
				EffectMovePos_Initialize();
				break;

			case eTurnViewKind.EffectOrderSet:
				EffectOrderSet_Initialize();
				break;

			case eTurnViewKind.EffectShowAlpha:
				EffectShowAlpha_Initialize();
				break;

			case eTurnViewKind.EffectRedOn:
				EffectRedOn_Initialize();
				break;

			case eTurnViewKind.EffectColorOff:
				EffectColorOff_Initialize();
				break;
						// ----------------------
			case eTurnViewKind.PlayerUIShow:
				PlayerUIShow_Initialize( _scene );
				break;

			case eTurnViewKind.PlayerUIHide:
				PlayerUIHide_Initialize( _scene );
				break;

			case eTurnViewKind.PlayerUISelectOn:
				PlayerUISelectOn_Initialize( _scene );
				break;

			case eTurnViewKind.PlayerUISelectOff:
				PlayerUISelectOff_Initialize( _scene );
				break;

			case eTurnViewKind.PlayerUIDark:
				PlayerUIDark_Initialize( _scene );
				break;

			case eTurnViewKind.PlayerUIDarkCancel:
				PlayerUIDarkCancel_Initialize( _scene );
				break;

			case eTurnViewKind.PlayerUIGray:
				PlayerUIGray_Initialize( _scene );
				break;

			case eTurnViewKind.PlayerUIShake:
				PlayerUIShake_Initialize();
				break;

			case eTurnViewKind.PlayerUIShowMove:
				PlayerUIShowMove_Initialize( _scene );
				break;

			case eTurnViewKind.PlayerUIHideMove:
				PlayerUIHideMove_Initialize( _scene );
				break;

			case eTurnViewKind.PlayerUIMove:
				PlayerUIMove_Initialize( _scene );
				break;

			case eTurnViewKind.PlayerUIAcWindowHide:
				PlayerUIAcWindowHide_Initialize( _scene );
				break;

			case eTurnViewKind.PlayerUIAllGrayOff:
				PlayerUIAllGrayOff_Initialize( _scene );
				break;

			case eTurnViewKind.PlayerUITurnSmallOn:
				PlayerUITurnSmallOn_Initialize( _scene );
				break;

			case eTurnViewKind.PlayerUITurnSmallOff:
				PlayerUITurnSmallOff_Initialize( _scene );
				break;

			case eTurnViewKind.PlayerUIBuffUpdate:
				PlayerUIBuffUpdate_Initialize( _scene );
				break;

			case eTurnViewKind.PlayerUISpGuage:
				PlayerUISpGuage_Initialize();
				break;

			case eTurnViewKind.PlayerUIHPUpdate:
				PlayerUIHPUpdate_Initialize( _scene );
				break;
				// ----------------------
			case eTurnViewKind.EnemyUIShow:
				EnemyUIShow_Initialize( _scene );
				break;

			case eTurnViewKind.EnemyUIHide:
				EnemyUIHide_Initialize( _scene );
				break;

			case eTurnViewKind.EnemyUIShowAtIndex:
				EnemyUIShowAtIndex_Initialize( _scene );
				break;

			case eTurnViewKind.EnemyUIHideAtIndex:
				EnemyUIHideAtIndex_Initialize( _scene );
				break;

			case eTurnViewKind.EnemyUIBuffUpdate:
				EnemyUIBuffUpdate_Initialize( _scene );
				break;

			case eTurnViewKind.EnemyUIHPUpdate:
				EnemyUIHPUpdate_Initialize( _scene );
				break;
				// ----------------------
			case eTurnViewKind.HeaderMessage:
				HeaderMessage_Initialize( _scene );
				break;

			case eTurnViewKind.HeaderMessageShow:
				HeaderMessageShow_Initialize( _scene );
				break;

			case eTurnViewKind.HeaderMessageHide:
				HeaderMessageHide_Initialize( _scene );
				break;
				// ----------------------
			case eTurnViewKind.CharaUIElement:
				CharaUIElement_Initialize( _scene );
				break;
				// ----------------------
			case eTurnViewKind.CommandShow:
				CommandShow_Initialize( _scene );
				break;
				
			case eTurnViewKind.CommandHide:
				CommandHide_Initialize();
				break;

			case eTurnViewKind.CommandDarkOn:
				CommandDarkOn_Initialize( _scene );
				break;

			case eTurnViewKind.CommandDarkOff:
				CommandDarkOff_Initialize( _scene );
				break;

			case eTurnViewKind.CommandMove_Show_Long:
			case eTurnViewKind.CommandMove_Show_Short:
			case eTurnViewKind.CommandMove_Hide_Long:
			case eTurnViewKind.CommandMove_Hide_Short:
				// All four CommandMove kinds share one initializer, which can tell them apart
				// through SelfKind.
				CommandMove_Initialize_Common( _scene );
				break;
				// ----------------------
			case eTurnViewKind.OptionShow:
				OptionShow_Initialize( _scene );
				break;

			case eTurnViewKind.OptionHide:
				OptionHide_Initialize( _scene );
				break;

			case eTurnViewKind.OptionDarkOn:
				OptionDarkOn_Initialize( _scene );
				break;

			case eTurnViewKind.OptionDarkOff:
				OptionDarkOff_Initialize( _scene );
				break;

			case eTurnViewKind.OptionAutoButtonShow:
				OptionAutoButtonShow_Initialize();
				break;

			case eTurnViewKind.OptionShow2:
				OptionShow2_Initialize();
				break;

			case eTurnViewKind.OptionHide2:
				OptionHide2_Initialize();
				break;

				// ------------------------------------
			case eTurnViewKind.BGDarkOn:
				BGDarkOn_Initialize( _scene );
				break;

			case eTurnViewKind.BGDarkOff:
				BGDarkOff_Initialize( _scene );
				break;
			
			case eTurnViewKind.BG_ColorFade:
				BG_ColorFade_Initialize();
				break;
				// ------------------------------------
			case eTurnViewKind.BackButtonShow:
				BackButtonShow_Initialize( _scene );
				break;

			case eTurnViewKind.BackButtonHide:
				BackButtonHide_Initialize( _scene );
				break;

				// ------------------------------------
			case eTurnViewKind.BattleNumberPlayAtIndex:
				BattleNumberPlayAtIndex_Initialize( _scene );
				break;

			case eTurnViewKind.BattleNumberPlay:
				BattleNumberPlay_Initialize( _scene );
				break;

			case eTurnViewKind.BattleNumberWaitAtIndex:
				BattleNumberWaitAtIndex_Initialize();
				break;

			case eTurnViewKind.BattleNumberWait:
				BattleNumberWait_Initialize();
				break;

				// ------------------------------------
			case eTurnViewKind.AudioPlaySE:
				AudioPlaySE_Initialize();
				break;

				// ------------------------------------
			case eTurnViewKind.PinchiUpdate:
				PinchiUpdate_Initialize( _scene );
				break;

				// ------------------------------------
			case eTurnViewKind.OrderUIFadeIn:
				OrderUIFadeIn_Initialize();
				break;

			case eTurnViewKind.ActionViewShow:
				ActionViewShow_Initialize( _scene );
				break;

			default:break;
			}
		}

		// ------------------------------------------
		// 演出main.
		// ------------------------------------------
		private void MainProc( BattleScene _scene ) {
			// Runs on every Play call until the step ends. A kind's proc either checks for its end
			// condition each frame or is empty when a callback or the initializer ends the step.
			switch( SelfKind ) {
			case eTurnViewKind.Wait:
				Wait_Proc();
				break;

			case eTurnViewKind.FadeIn:
				FadeIn_Porc();
				break;

			case eTurnViewKind.FadeOut:
				FadeOut_Porc();
				break;

			case eTurnViewKind.EffectPlay:
				EffectPlay_Proc();
				break;

			case eTurnViewKind.EffectChange:
				EffectChange_Proc();
				break;

			case eTurnViewKind.EffectEndWaitAtAction:
				EffectEndWaitAtAction_Proc();
				break;

			case eTurnViewKind.EffectHideAlpha:
				EffectHideAlpha_Proc();
				break;

			case eTurnViewKind.EffectMovePos:
				EffectMovePos_Proc();
				break;

			case eTurnViewKind.EffectOrderSet:
				EffectOrderSet_Proc();
				break;

			case eTurnViewKind.EffectShowAlpha:
				EffectShowAlpha_Proc();
				break;

			case eTurnViewKind.EffectRedOn:
				EffectRedOn_Proc();
				break;

			case eTurnViewKind.EffectColorOff:
				EffectColorOff_Proc();
				break;
						// ----------------------
			case eTurnViewKind.PlayerUIShow:
				PlayerUIShow_Proc( _scene );
				break;

			case eTurnViewKind.PlayerUIHide:
				PlayerUIHide_Proc( _scene );
				break;

			case eTurnViewKind.PlayerUISelectOn:
				PlayerUISelectOn_Proc();
				break;

			case eTurnViewKind.PlayerUISelectOff:
				PlayerUISelectOff_Proc();
				break;

			case eTurnViewKind.PlayerUIDark:
				PlayerUIDark_Proc();
				break;

			case eTurnViewKind.PlayerUIDarkCancel:
				PlayerUIDarkCancel_Proc();
				break;

			case eTurnViewKind.PlayerUIGray:
				PlayerUIGray_Proc();
				break;

			case eTurnViewKind.PlayerUIShake:
				PlayerUIShake_Proc( _scene );
				break;

			case eTurnViewKind.PlayerUIShowMove:
				PlayerUIShowMove_Proc( _scene );
				break;

			case eTurnViewKind.PlayerUIHideMove:
				PlayerUIHideMove_Proc( _scene );
				break;

			case eTurnViewKind.PlayerUIMove:
				PlayerUIMove_Proc( _scene );
				break;

			case eTurnViewKind.PlayerUIAcWindowHide:
				PlayerUIAcWindowHide_Proc();
				break;

			case eTurnViewKind.PlayerUIAllGrayOff:
				PlayerUIAllGrayOff_Proc();
				break;

			case eTurnViewKind.PlayerUITurnSmallOn:
				PlayerUITurnSmallOn_Proc( _scene );
				break;

			case eTurnViewKind.PlayerUITurnSmallOff:
				PlayerUITurnSmallOff_Proc( _scene );
				break;

			case eTurnViewKind.PlayerUIBuffUpdate:
				PlayerUIBuffUpdate_Proc();
				break;

			case eTurnViewKind.PlayerUISpGuage:
				PlayerUISpGuage_Proc( _scene );
				break;

			case eTurnViewKind.PlayerUIHPUpdate:
				PlayerUIHPUpdate_Proc( _scene );
				break;
				// ----------------------
			case eTurnViewKind.EnemyUIShow:
				EnemyUIShow_Proc( _scene );
				break;

			case eTurnViewKind.EnemyUIHide:
				EnemyUIHide_Proc( _scene );
				break;

			case eTurnViewKind.EnemyUIShowAtIndex:
				EnemyUIShowAtIndex_Proc( _scene );
				break;

			case eTurnViewKind.EnemyUIHideAtIndex:
				EnemyUIHideAtIndex_Proc( _scene );
				break;

			case eTurnViewKind.EnemyUIBuffUpdate:
				EnemyUIBuffUpdate_Proc();
				break;

			case eTurnViewKind.EnemyUIHPUpdate:
				EnemyUIHPUpdate_Proc( _scene );
				break;
				// ----------------------
			case eTurnViewKind.HeaderMessage:
				HeaderMessage_Proc( _scene );
				break;

			case eTurnViewKind.HeaderMessageShow:
				HeaderMessageShow_Proc( _scene );
				break;

			case eTurnViewKind.HeaderMessageHide:
				HeaderMessageHide_Proc( _scene );
				break;
				// ----------------------
			case eTurnViewKind.CharaUIElement:
				CharaUIElement_Proc();
				break;
				// ----------------------
			case eTurnViewKind.CommandShow:
				CommandShow_Proc( _scene );
				break;
				
			case eTurnViewKind.CommandHide:
				CommandHide_Proc( _scene );
				break;

			case eTurnViewKind.CommandDarkOn:
				CommandDarkOn_Proc();
				break;

			case eTurnViewKind.CommandDarkOff:
				CommandDarkOff_Proc();
				break;

			case eTurnViewKind.CommandMove_Show_Long:
			case eTurnViewKind.CommandMove_Show_Short:
			case eTurnViewKind.CommandMove_Hide_Long:
			case eTurnViewKind.CommandMove_Hide_Short:
				// The four CommandMove kinds also share one per-frame proc.
				CommandMove_Proc_Common( _scene );
				break;
				// ----------------------
			case eTurnViewKind.OptionShow:
				OptionShow_Proc( _scene );
				break;

			case eTurnViewKind.OptionHide:
				OptionHide_Proc( _scene );
				break;

			case eTurnViewKind.OptionDarkOn:
				OptionDarkOn_Proc();
				break;

			case eTurnViewKind.OptionDarkOff:
				OptionDarkOff_Proc();
				break;

			case eTurnViewKind.OptionAutoButtonShow:
				OptionAutoButtonShow_Proc( _scene );
				break;

			case eTurnViewKind.OptionShow2:
				OptionShow2_Proc( _scene );
				break;

			case eTurnViewKind.OptionHide2:
				OptionHide2_Proc( _scene );
				break;

				// ------------------------------------
			case eTurnViewKind.BGDarkOn:
				BGDarkOn_Proc();
				break;

			case eTurnViewKind.BGDarkOff:
				BGDarkOff_Proc();
				break;

			case eTurnViewKind.BG_ColorFade:
				BG_ColorFade_Proc();
				break;
				// ------------------------------------
			case eTurnViewKind.BackButtonShow:
				BackButtonShow_Proc();
				break;

			case eTurnViewKind.BackButtonHide:
				BackButtonHide_Proc();
				break;

				// ------------------------------------
			case eTurnViewKind.BattleNumberPlayAtIndex:
				BattleNumberPlayAtIndex_Proc();
				break;

			case eTurnViewKind.BattleNumberPlay:
				BattleNumberPlay_Proc();
				break;

			case eTurnViewKind.BattleNumberWaitAtIndex:
				BattleNumberWaitAtIndex_Proc( _scene );
				break;

			case eTurnViewKind.BattleNumberWait:
				BattleNumberWait_Proc( _scene );
				break;

				// ------------------------------------
			case eTurnViewKind.AudioPlaySE:
				AudioPlaySE_Proc();
				break;

				// ------------------------------------
			case eTurnViewKind.PinchiUpdate:
				PinchiUpdate_Proc( _scene );
				break;

				// ------------------------------------
			case eTurnViewKind.OrderUIFadeIn:
				OrderUIFadeIn_Proc( _scene );
				break;

			case eTurnViewKind.ActionViewShow:
				ActionViewShow_Proc( _scene );
				break;

			default:break;
			}
		}


		// ----------------------------------------
		// 関数系メソッド.
		// ----------------------------------------
		// -----------------------------------
		// 待機.
		// -----------------------------------
		public void Wait_Setting(
			float _time )
		{
			// Duration in seconds. The deadline is only fixed when Wait_Initialize runs at permit
			// time.
			this.exFloat_0 = _time;
		}
		private void Wait_Initialize() {
			// Example: 1.5 seconds permitted at Time.time 10 gives a deadline of 11.5.
			this.exFloat_1 = Time.time + this.exFloat_0;
		}
		private void Wait_Proc() {
			// The step ends on the first Play at or after the deadline. A duration of 0 or less
			// ends it on the first Play.
			if( this.exFloat_1 > Time.time ) {
				return;
			}
			SetPlayEnd();
		}

		// -----------------------------------
		// フェードイン.
		// -----------------------------------
		public void FadeIn_Setting(
			float _time,
			Color _color )
		{
			this.exFloat_0 = _time;
			this.exColor_0 = _color;
		}
		private void FadeIn_Initialize() {
			FadeManager fade_m = SingletonMonoBehaviour<FadeManager>.Instance;
			// The color is set before the fade starts, so the fade uses this step's color.
			fade_m.SetFadeColor( this.exColor_0 );
			// The step ends only when FadeManager calls this callback, because FadeIn_Porc does
			// nothing each frame.
			fade_m.FadeIn( this.exFloat_0,
							() =>
							{
								SetPlayEnd();
								return;
							}
							);
		}
		/// <summary>
		/// Left empty because the fade callback set in FadeIn_Initialize ends the step.
		/// </summary>
		private void FadeIn_Porc() {

		}

		// -----------------------------------
		// フェードアウト.
		// -----------------------------------
		public void FadeOut_Setting(
			float _time,
			Color _color )
		{
			this.exFloat_0 = _time;
			this.exColor_0 = _color;
		}
		private void FadeOut_Initialize() {
			FadeManager fade_m = SingletonMonoBehaviour<FadeManager>.Instance;
			fade_m.SetFadeColor( this.exColor_0 );
			// As with fade-in, SetPlayEnd runs from the callback, and FadeOut_Porc stays empty.
			fade_m.FadeOut( this.exFloat_0,
							() =>
						  	{
								SetPlayEnd();
							  	return;
						  	}
						  );
		}
		private void FadeOut_Porc() {

		}

		// -----------------------------------
		// エフェクト再生.
		// -----------------------------------
		public void EffectPlay_Setting(
			int _index )
		{
			this.exInt_0 = _index;
		}
		private void EffectPlay_Initialize() {
			// エフェクト再生.
			SingletonMonoBehaviour<SS6_EffectManager>.Instance.PlayWaiting( this.exInt_0, 2 );
			// Ends the step at permit time, so the first Play returns true and the effect keeps
			// playing without the timeline waiting for it.
			SetPlayEnd();
		}
		private void EffectPlay_Proc() {
		}

		// -----------------------------------
		// エフェクト変更.
		// -----------------------------------
		public void EffectChange_Setting(
			int _index,
			int _aciton,
			float _play_scale,
			bool _loop,
			bool _after_restore )
		{
			this.exInt_0 = _index;
			this.exInt_1 = _aciton;
			this.exFloat_0 = _play_scale;
			this.exBool_0 = _loop;
			this.exBool_1 = _after_restore;
		}
		private void EffectChange_Initialize() {
			// エフェクト変更.
			SingletonMonoBehaviour<SS6_EffectManager>.Instance.ChangeAction(
				this.exInt_0, 2, this.exInt_1, this.exFloat_0, this.exBool_0, this.exBool_1 );
			// The change is applied once at permit time and the step ends at once. Every
			// SS6_EffectManager call in this class passes the same fixed 2 after the index.
			SetPlayEnd();
		}
		private void EffectChange_Proc() {
		}

		// -----------------------------------
		// エフェクトの最終フレームで待機.
		// -----------------------------------
		public void EffectEndWaitAtAction_Setting(
			int _index,
			int _aciton,
			bool _one_frame_wait )
		{
			this.exInt_0 = _index;
			this.exInt_1 = _aciton;
			this.exBool_0 = _one_frame_wait;
		}
		private void EffectEndWaitAtAction_Initialize() {
		}
		private void EffectEndWaitAtAction_Proc() {
			// With the one-frame flag set, the first Play only clears it and returns, so the end
			// check starts one frame later.
			if( this.exBool_0 ) {
				this.exBool_0 = false;	// 1フレーム待ち.
				return;
			}
			// The step ends on the first frame EndWaitAtAction returns false for this index and
			// action. While it returns true, the step keeps waiting.
			if( !SingletonMonoBehaviour<SS6_EffectManager>.Instance.EndWaitAtAction( this.exInt_0, 2, this.exInt_1 ) ) {
				SetPlayEnd();
			}
		}

		// -----------------------------------
		// エフェクトをフェードで消す.
		// -----------------------------------
		public void EffectHideAlpha_Setting(
			int _index,
			float _time )
		{
			this.exInt_0 = _index;
			this.exFloat_0 = _time;
		}
		private void EffectHideAlpha_Initialize() {
			// The deadline is fixed at permit time, like Wait's.
			this.exFloat_1 = Time.time + this.exFloat_0;
		}
		private void EffectHideAlpha_Proc() {
		    bool end_check=true;

			// 消すのにかかる時間.
			if( this.exFloat_0 > 0f ) {
				// Alpha is the fraction of the fade time still left, clamped to 0 through 1. With
				// 2 seconds and 1.5 seconds gone, (0.5) / 2 gives an alpha of 0.25.
				float time = Mathf.Clamp01( (this.exFloat_1 - Time.time) / this.exFloat_0 );
				if( time > 0f ) {
					end_check = false;
				}

				// The alpha is set every frame while the fade runs, including the last frame where
				// it reaches 0.
				SingletonMonoBehaviour<SS6_EffectManager>.Instance.SetAlpha( this.exInt_0, 2, time );
			}

			// A fade time of 0 or less skips the block above and ends on the first Play. Alpha is
			// then forced to 0 so the effect is hidden either way.
			if( end_check ) {
				SetPlayEnd();
				// 念のため.
				SingletonMonoBehaviour<SS6_EffectManager>.Instance.SetAlpha( this.exInt_0, 2, 0f );
			}

		}

		// -----------------------------------
		// エフェクトをフェードで表示.
		// -----------------------------------
		public void EffectShowAlpha_Setting(
			int _index,
			float _time )
		{
			this.exInt_0 = _index;
			this.exFloat_0 = _time;
		}
		private void EffectShowAlpha_Initialize() {
			this.exFloat_1 = Time.time + this.exFloat_0;
		}
		private void EffectShowAlpha_Proc() {
			bool end_check = true;

			// 表示にかかる時間.
			if( this.exFloat_0 > 0f ) {
				// Uses the same remaining fraction as the hide fade, counting down from 1 to 0.
				float time = Mathf.Clamp01( (this.exFloat_1 - Time.time) / this.exFloat_0 );
				if( time > 0f ) {
					end_check = false;
				}

				// Inverting the fraction makes alpha rise. With 2 seconds and 0.5 seconds gone, 1
				// - 0.75 gives 0.25.
				time = 1f - time;
				SingletonMonoBehaviour<SS6_EffectManager>.Instance.SetAlpha( this.exInt_0, 2, time );
			}

			// Also reached at once when the time is 0 or less. Alpha is then set to 1, so the
			// effect ends up fully shown.
			if( end_check ) {
				SetPlayEnd();
				// 念のため.
				SingletonMonoBehaviour<SS6_EffectManager>.Instance.SetAlpha( this.exInt_0, 2, 1f );
			}
		}
	}
}
