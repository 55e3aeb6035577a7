/*
 * Defines fixed numeric codes for buffs, elements, passive triggers and targets, skill effects,
 * skill flags and tribes, plus timed view steps for BattleViewData. Each step has three parts.
 * _Setting stores parameters in shared slots (exFloat_n, exInt_n, exBool_n, exVec3_n, exStr_0).
 * _Initialize acts once and turns a duration into a deadline on Time.time. _Proc, called
 * repeatedly, derives a 0-to-1 rate from the time left and calls SetPlayEnd when done. Setting
 * must precede Initialize, which reads its values, and Initialize must precede Proc, which reads
 * the deadline; steps with nothing to animate end inside Initialize.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

//========================================
//   BattleSceneクラス.
//========================================
public partial class BattleScene : BaseScene
{
	#region 列挙型
	/// <summary>
	/// Attack_Buff through MindEye run from 0 to 32, so None, placed after the fixed region, is 33
	/// and moves if a buff is added. The order differs from eSkillEff, where Provoke sits near the
	/// end and B_Death is inserted. The +1 offset between them (Attack_Buff 0 to A_Attack_Buff 1)
	/// holds only up to Poison (12 to 13); Jam is 14 in both, so converting between them needs a
	/// per-value mapping.
	/// </summary>
	public enum eBuffKind
	{
		#region 以下変更禁止
		Attack_Buff = 0,
		Guard_Buff,
		Speed_Buff,
		Critical_Buff,
		Attack_Debuff,
		Guard_Debuff,
		Speed_Debuff,
		Faint,									// 気絶.
		Sleep,									// 眠り.
		Freeze,									// 凍結.
		Blind,									// 盲目.
		Silence,								// 沈黙.
		Poison,									// 毒.
		Provoke,								// 挑発.
		Jam,									// 麻痺.
		Miasma,									// 猛毒.
		Curse,									// 呪い.
		Vanish,									// 消失.
		Brand,									// 烙印.
		AutoCure,								// 治癒魔法.
		AutoRevival,							// 復活魔法.
		Runaway,								// 逃走.
		Immune,									// ガードバリア.
		Shield,									// 護りの盾.
		Invincible,								// 無敵.
		Fight,									// ファイトバリア.
		Reflect,								// カウンターバリア.Reflection
		Secret,									// シークレットバリア.
		Protect,								// プロテクトバリア.
		Rage,									// 激奔.
		Veil,									// ベールバリア.
		AntiBody,								// 抗体.
		MindEye,								// 心眼.
		#endregion
		None,
	};

	/// <summary>
	/// Fire to Normal run 0 to 5, and None is -1, outside that range. The same six-element order
	/// reappears in eSkillFlagType's Element_ values (Fire 0 to Element_Fire 1, an offset of +1)
	/// and in eSkillEff's C_Resist block.
	/// </summary>
	public enum eElementKind
	{
		#region 以下変更禁止
		None	=	-1,
		Fire	=	0,
		Water,
		Earth,
		Light,
		Dark,
		Normal,
		#endregion
	};

	/// <summary>
	/// Always through Status_Weak take 0 to 24, so the trailing None is 25.
	/// </summary>
	public enum ePassiveFlagKind
	{
		#region 以下変更禁止
		Always		= 0,	// 常設.
		Hp_Up,				// HP上昇, ターゲット, 属性, 種族
		Hp_Down,			// HP減少, ターゲット, 属性, 種族
		Sp_Up,				// SP上昇, ターゲット, 属性, 種族
		Sp_Down,			// SP減少, ターゲット, 属性, 種族
		Satus,				// 状態変化[追加], ターゲット.
		Kill,				// 撃破時.
		Attack_Set,			// 攻撃力設定, ターゲット, 属性, 種族
		Attack_Get,			// 攻撃力取得, ターゲット, 属性, 種族
		Dead,				// 死亡時, ターゲット
		Guard,				// ガード時
		Critical_Set,		// 防御力設定, ターゲット, 属性, 種族
		Critical_Get,		// 防御力取得, ターゲット, 属性, 種族
		Avoid_Set,			// 回避率設定, ターゲット, 属性, 種族
		Avoid_Get,			// 回避率取得, ターゲット, 属性, 種族
		Element,			// 属性再設定, ターゲット, 属性
		Tribe,				// 種族再設定, ターゲット, 種族
		ElementSkill_Use,	// 属性の技を使用時, 属性, ターゲット.
		State_Attack_Get,	// 属性変化状態で攻撃されたとき, 属性, ターゲット.
		Hp_Recovary,		// HP回復した.
		Sp_Recovary,		// SP回復した.
		Revival,			// 死亡時かつ復活
		Flag,				// 条件フラグ
		Status_Str,			// STR状態なら設定
		Status_Weak,		// WEAK状態なら設定
		#endregion

		None
	}
	
	/// <summary>
	/// Unlike the other enums here, None is 0 rather than -1 or a trailing value, so Self through
	/// FlagTarget take 1 to 9.
	/// </summary>
	public enum ePassiveFlagTarget
	{
		#region 以下Assetと対応
		None		= 0,
		Self,			// 自分.
		Friend,			// 味方.
		FriendAll,		// 自軍全体.
		FriendDead,		// 自軍の死んでいる味方全体.
		FriendHpMin,	// 自軍でHP現在値が最も少ない対象.
		Enemy,			// 敵.
		EnemyAll,		// 敵全体.
		Target,			// 攻撃対象全て
		FlagTarget,		// 指定対象
		#endregion
	}
	
	/// <summary>
	/// Turn_0 to Turn_3 are 7 to 10, one value per action slot within a turn.
	/// </summary>
	public enum ePassiveTiming
	{
		#region 以下変更禁止
		Always		= 0,	// 常時.
		BattleStart,		// 戦闘開始前.
		Action,				// 行動前.
		NormalAttack,		// 通常攻撃.
		Attack,				// 攻撃系技使用時.
		Guard,				// ガード時.
		Escape,				// 逃走時.
		Turn_0,				// ターン中0番目行動前.
		Turn_1,				// ターン中1番目行動前.
		Turn_2,				// ターン中2番目行動前.
		Turn_3,				// ターン中3番目行動前.
		Flag,				// フラグから.
		#endregion
	}
	
	/// <summary>
	/// None is 4, in the middle of the list rather than at its end, so DamageTransfix through
	/// Damage_FixSP take 5 to 12 and None cannot serve as a count.
	/// </summary>
	public enum eSkillCalcType
	{
		#region 以下変更禁止
		Damage = 0,
		DamageRate,
		HpRecovary,
		SpRecovary,
		None,
		DamageTransfix,			// 防御貫通ダメージ.
		DamageMindEye,			// 心眼でのダメージ.
		SpRecovaryAlive,		// 生存者のSP回復.
		SpRecovaryBuff,			// BUFF効果が増減付きで命中した場合SP回復.
		Revival,				// 復活計算.
		Death,					// 死亡計算.
		Damage_FixHP,			// ダメージ計算、HP固定
		Damage_FixSP,			// ダメージ計算、SP固定
		#endregion
	};

	/// <summary>
	/// Two "none" values exist, -1 and 0, so real effects start at A_Attack_Buff = 1. None_2 (46)
	/// stays in the middle so that every later value keeps its number. The A_, B_ and C_ prefixes
	/// are interleaved (B_Event and the later B_ values follow the C_ block), so the prefix cannot
	/// be told from a numeric range.
	/// </summary>
	public enum eSkillEff
	{
		#region 以下変更禁止
		None_0	=	-1,
		None_1	=	0,
		A_Attack_Buff,
		A_Guard_Buff,
		A_Speed_Buff,
		A_Critical_Buff,
		A_Attack_Debuff,
		A_Guard_Debuff,
		A_Speed_Debuff,
		A_Faint,									// 気絶.
		A_Sleep,									// 眠り.
		A_Freeze,									// 凍結.
		A_Blind,									// 盲目.
		A_Silence,									// 沈黙.
		A_Poison,									// 毒.
		A_Jam,										// 麻痺.
		A_Miasma,									// 猛毒.
		A_Curse,									// 呪い.
		A_Vanish,									// 消失.
		A_Brand,									// 烙印.
		B_Death,									// 即死.	
		A_AutoCure,									// 治癒魔法.	
		A_AutoRevival,								// 復活魔法.
		A_Runaway,									// 逃走.
		A_Immune,									// ガードバリア.
		A_Shield,									// 護りの盾.
		A_Invincible,								// 無敵.
		A_Fight,									// ファイトバリア.
		A_Reflect,									// カウンターバリア.
		A_Secret,									// シークレットバリア.
		A_Protect,									// プロテクトバリア.
		A_Rage,										// 激奔.
		A_Veil,										// ベールバリア.
		A_AntiBody,									// 抗体.
		A_MindEye,									// 心眼.
		A_Provoke,									// 挑発.
		B_Recovary,									// HP回復.	
		B_Damage,									// ダメージ.
		B_DamageEx,									// ダメージ(防御低下).
		B_DamageRate,								// ％ダメージ.
		B_Cure,										// 回復魔法.
		B_Dispel,									// バリア消去.	
		B_Revival,									// 復活魔法.
		B_SpRecovary,								// SP回復.
		B_SpRecovaryAlive,							// SP回復(全体・生存者).
		B_SpRecovaryBuf,							// SP回復(ブースト).
		B_DamageMindEye,							// ダメージ(心眼)
		None_2,										// 未設定.		// 未使用(変更後GroupAssetに変換).
		B_ElementChange,							// 属性変化付与.
		C_AddHuman,									// 種族指定(人).
		C_AddAngel,									// 種族指定(天使).
		C_AddFly,									// 種族指定(虫).
		C_AddMonster,								// 種族指定(魔獣).
		C_AddBeast,									// 種族指定(獣).
		C_AddBug,									// 種族指定(昆虫).
		C_AddWater,									// 種族指定(水棲).
		C_AddMachine,								// 種族指定(人工).
		C_AddMineral,								// 種族指定(鉱物).
		C_AddGod,									// 種族指定(神).
		C_AddMagic,									// 種族指定(幻).
		C_ResistFire,								// 特性耐性(炎).
		C_ResistWater,								// 特性耐性(水).
		C_ResistEarth,								// 特性耐性(土).
		C_ResistLight,								// 特性耐性(光).
		C_ResistDark,								// 特性耐性(闇).
		C_ResistNormal,								// 特性耐性(無).
		C_ResistWeak,								// 状態変化耐性(脱力).
		C_ResistFaint,								// 状態変化耐性(気絶).
		C_ResistSleep,								// 状態変化耐性(睡眠).
		C_ResistFreeze,								// 状態変化耐性(凍結).
		C_ResistBlind,								// 状態変化耐性(盲目).
		C_ResistSilence,							// 状態変化耐性(沈黙).
		C_ResistPoison,								// 状態変化耐性(毒).
		C_ResistMindEye,							// 状態変化無効(心眼).
		C_ResistJam,								// 状態変化耐性(麻痺).
		C_ResistMiasma,								// 状態変化耐性(猛毒).
		C_ResistCurse,								// 状態変化耐性(呪い).
		C_ResistVanish,								// 状態変化耐性(消失).
		C_ResistBrand,								// 状態変化耐性(烙印).
		C_ResistDeath,								// 状態変化無効(即死).
		C_PlusHp,									// 特性付与(HP).
		C_PlusSp,									// 特性付与(SP).
		C_PlusAttack,								// 特性付与(攻撃).
		C_PlusGuard,								// 特性付与(防御).
		C_PlusSpeed,								// 特性付与(素早さ).
		C_PlusSplit,								// 特性付与(分散).
		C_PlusAvoid,								// 特性付与(回避).
		C_PlusCritical,								// 特性付与(クリティカル率).
		C_PlusCriticalDamage,						// 特性付与(クリティカルダメージ).
		C_PlusStamina,								// 特性付与(スタミナ).
		B_Event,									// イベント条件.
		C_OneRateUp,								// 単体攻撃時ダメージ増加(1%ごと).
		C_FiveRateUp,								// 単体攻撃時ダメージ増加(5%ごと).
		C_DamageAbsorb,								// ダメージ吸収.
		C_DamageCut,								// カットダメージ.
		B_Sample,									// 確認用.
		B_DamageFixHp,								// ダメージ単体(HP固定).
		B_Event_NonView,							// イベント条件(非ビュー).
		B_DamageFixSp,								// ダメージ単体(SP固定).
		#endregion

	};

	/// <summary>
	/// Element_Fire to Element_Normal are 1 to 6 (eElementKind + 1) and Tribe_Human to Tribe_Magic
	/// are 7 to 17 (eTribeKind + 7). The Buff_ block starts at 22 but lists MindEye after Poison
	/// and Provoke last, so it does not follow eBuffKind's order.
	/// </summary>
	public enum eSkillFlagType
	{
		#region 以下変更禁止
		None_0	=	-1,
		None_1	=	0,
		Element_Fire,
		Element_Water,
		Element_Earth,
		Element_Light,
		Element_Dark,
		Element_Normal,
		Tribe_Human,
		Tribe_Angel,
		Tribe_Fly,
		Tribe_Monster,
		Tribe_Beast,
		Tribe_Bug,
		Tribe_Water,
		Tribe_Machine,
		Tribe_Mineral,
		Tribe_God,
		Tribe_Magic,
		Boss,
		Sample_Equal,					// 味方と同一数時.
		Sample_EqualMob,				// 味方雑魚と同一数時.
		Sample_EqualBoss,				// 味方ボスと同一数時.
		Buff_Attack_Buff,
		Buff_Guard_Buff,
		Buff_Speed_Buff,
		Buff_Critical_Buff,
		Buff_Attack_Debuff,
		Buff_Guard_Debuff,
		Buff_Speed_Debuff,
		Buff_Faint,
		Buff_Sleep,
		Buff_Freeze,
		Buff_Blind,
		Buff_Silence,
		Buff_Poison,
		Buff_MindEye,
		Buff_Jam,
		Buff_Miasma,
		Buff_Curse,
		Buff_Vanish,
		Buff_Brand,
		Buff_AutoCure,
		Buff_AutoRevival,
		Buff_Runaway,
		Buff_Immune,
		Buff_Shield,
		Buff_Invincible,
		Buff_Fight,
		Buff_Reflect,
		Buff_Secret,
		Buff_Protect,
		Buff_Rage,
		Buff_Veil,
		Buff_AntiBody,
		Buff_Provoke,
		BattlePower_Strong,				// 勢力差優カウンター
		BattlePower_Weak,				// 勢力差劣カウンター
		MindEyeMax,						// 実力スキルだけ心眼のとき.
		Critical,						// 全員クリティカル.
		#endregion
	};

	/// <summary>
	/// None is -1 and sits outside the fixed region; Attack through Other take 0 to 7.
	/// </summary>
	public enum eSkillType
	{
		None		= -1,					// 種類指定なし.
		#region 以下変更禁止
		Attack		= 0,
		Recovary,
		Revival,
		Cure,
		Jamning,
		Dispel,
		Buff,
		Other,
		#endregion
	};

	/// <summary>
	/// Turn_0 to Turn_3 are 7 to 10, the same numbers as ePassiveTiming's Turn values.
	/// </summary>
	public enum eSkillUseFlagType
	{
		#region 以下変更禁止
		Always		= 0,
		HpOver,							// HpOver : フラグ上でのHPが以上(%)
		HpUnder,						// HpOver : フラグ上でのHPが以下(%)
		Buff,							// Buff : バフが付いている
		Flag,							// Flag : パッシブから設定されたフラグ.
		DeadOver,						// Buff : フラグ上での死亡人数が以上
		DeadUnder,						// Buff : フラグ上での死亡人数が以下
		Turn_0,
		Turn_1,
		Turn_2,
		Turn_3,
		#endregion
	};

	
	/// <summary>
	/// Human to Magic take 0 to 10, and eSkillEff's C_Add block and eSkillFlagType's Tribe_ block
	/// list the same eleven tribes in the same order.
	/// </summary>
	public enum eTribeKind
	{
		#region 以下変更禁止
		None	=	-1,
		Human	=	0,
		Angel,
		Fly,
		Monster,
		Beast,
		Bug,
		Water,
		Machine,
		Mineral,
		God,
		Magic,
		#endregion
	};

	/// <summary>
	/// All is 0 and drops every stack; each other value names one kind whose level 3 is skipped.
	/// </summary>
	public enum sSkillStackLost
	{
		All		= 0,	// スキルスタックをすべて失う.
		MindEye,		// 心眼スキルレベル3をスキップ.
		Anti,			// 抗体スキルレベル3をスキップ.
		Miasma,			// 猛毒スキルレベル3をスキップ.
	};
	#endregion

	//========================================
	//   BattleViewDataクラス.
	//========================================
	public partial class BattleViewData
	{
		//--------------------------------------------------.
		// 共通移動処理.
		//--------------------------------------------------.
		private void CommandMove_Proc_Common( BattleScene _scene )
		{
			// Staggers commands into place. exFloat_2 is the start time, exFloat_1 the delay per
			// command index, exFloat_0 the move length and exInt_3 the number already finished, so
			// each call resumes from the first unfinished command. The rate divides elapsed time
			// by delay plus length, both measured from the common start. For example, with length
			// 0.3 and delay 0.1, command 2 ends at 0.5 s and at 0.25 s already has rate 0.5.
			bool	is_end		= true;
			float	wait_time;
			float	end_time;
			float	rate;
			float	move_time	= Time.time - exFloat_2;
			{										//コマンドが降りてくる間隔を取る
				int		player_max = _scene.Command_GetLength();
				for( int i = exInt_3; i < player_max; i++ )	//コマンドが降りてくる処理
				{
					is_end		= true;
					// Command 0 never waits, because the i > 0 test below lets it move from the
					// first call.
					wait_time	= exFloat_1 * i;
					if( wait_time > 0.0f &&
						i        >  0    &&
						move_time < wait_time )
					{
						is_end = false;
					}
					else
					{
						// A length of zero or less skips the interpolation and places the command
						// at rate 1 at once.
						end_time = exFloat_0 + wait_time;
						if( exFloat_0 > 0f &&
							move_time < end_time )
						{
							rate = Mathf.Clamp01(move_time / end_time);
							if( rate < 1.0f )
							{
								is_end = false;
							}
						}
						else
						{
							rate = 1.0f;
						}
						// Only indices 0 to 2 map to stored ids (exInt_0 to exInt_2); any higher
						// index passes id 0.
						int id = 0;
						switch( i )
						{
							case 0:	// 1番目.
							{
								id = exInt_0;
							}
							break;
							case 1:	// 2番目.
							{
								id = exInt_1;
							}
							break;
							case 2:	// 3番目.
							{
								id = exInt_2;
							}
							break;
						}
						_scene.Command_ShowMovePositionX( id, rate, exBool_0, exBool_1 );	// 初期化かどうか、入力待ちかどうか
						if( is_end )
						{
							// Counting finished commands relies on them ending in index order,
							// which the rising end times give when the delay is positive.
							exInt_3++;							//何体分処理が終わったか更新
							if( exInt_3 == player_max )			//if 最後のキャラクターまで処理完了したら
							{
								SetPlayEnd();					//終了
								if( exBool_1 )
								{
									// exInt_4 is handed on only when exBool_1 is set, and only
									// once all commands have arrived.
									_scene.Command_SelectState( exInt_4 );
								}
							}
						}
					}
				}
			}
		}

		// オプションを表示(設定).
		public void OptionShow_Setting( float _show_time )
		{
			exFloat_0 = _show_time;
		}
		// オプションを表示(処理初期化).
		private void OptionShow_Initialize( BattleScene _scene )
		{
			_scene.Option_SetActive( true );
			_scene.Option_Initialize();
			// Stores the absolute end time so that Proc can get the time left without keeping a
			// start time.
			exFloat_1 = Time.time + exFloat_0;
		}
		// オプションを表示(処理実行).
		private void OptionShow_Proc( BattleScene _scene )
		{
			bool	is_end	= true;
			if( exFloat_0 > 0.0f )
			{
				// The rate is the fraction of time remaining, then inverted into alpha. For a 0.5
				// s show with 0.2 s gone, 0.3 / 0.5 = 0.6 remaining gives alpha 0.4.
				float	rate	= Mathf.Clamp01( ( exFloat_1 - Time.time ) / exFloat_0 );
				if( rate > 0.0f )
				{
					is_end = false;
				}
				rate	= 1.0f - rate;

				_scene.Option_SetAlpha( rate );
			}
			// While the option coroutine reports running, the step cannot end even if the fade is
			// complete; the alpha keeps updating meanwhile.
			if( _scene.Option_CheckCoroutine() )
			{
				return;
			}
			if( is_end )
			{
				// Forces alpha to exactly 1, since the last interpolated frame may stop short of
				// it. A show time of zero or less skips the fade and lands here directly.
				_scene.Option_SetAlpha( 1.0f );
				SetPlayEnd();
				_scene.Option_SetActive_2( false );
			}
		}

		// オプションを非表示(設定).
		public void OptionHide_Setting( float _hide_time )
		{
			exFloat_0 = _hide_time;
		}
		// オプションを非表示(処理初期化).
		private void OptionHide_Initialize( BattleScene _scene )
		{
			// Hide switches on the _2 object that Show switched off at its end, and at its own end
			// switches off what Show switched on.
			_scene.Option_SetActive_2( true );
			exFloat_1 = Time.time + exFloat_0;
		}
		// オプションを非表示(処理実行).
		private void OptionHide_Proc( BattleScene _scene )
		{
			bool	is_end	= true;
			if( exFloat_0 > 0.0f )
			{
				// Unlike Show, the remaining fraction is used directly as alpha, so it fades from
				// 1 to 0.
				float	rate	= Mathf.Clamp01( ( exFloat_1 - Time.time ) / exFloat_0 );
				if( rate > 0.0f )
				{
					is_end = false;
				}

				_scene.Option_SetAlpha( rate );
			}
			if( _scene.Option_CheckCoroutine() )
			{
				return;
			}
			if( is_end )
			{
				_scene.Option_SetAlpha( 0.0f );
				SetPlayEnd();
				_scene.Option_SetActive( false );
			}
		}

		// オプションダーク状態ONを設定する(設定).
		public void OptionDarkOn_Setting( int _skip_index )
		{
			exInt_0 = _skip_index;
		}
		// オプションダーク状態ONを設定する(処理初期化).
		private void OptionDarkOn_Initialize( BattleScene _scene )
		{
			// Option_SetDarkState takes 1 here and 0 in the Off step, together with the index
			// stored by Setting; the step ends at once, so Proc has nothing to do.
			_scene.Option_SetDarkState( 1, exInt_0 );
			SetPlayEnd();
		}
		// オプションダーク状態ONを設定する(処理実行).
		private void OptionDarkOn_Proc()
		{

		}

		// オプションダーク状態OFFを設定する(設定).
		public void OptionDarkOff_Setting( int _skip_index )
		{
			exInt_0 = _skip_index;
		}
		// オプションダーク状態OFFを設定する(処理初期化).
		private void OptionDarkOff_Initialize( BattleScene _scene )
		{
			_scene.Option_SetDarkState( 0, exInt_0 );
			SetPlayEnd();
		}
		// オプションダーク状態OFFを設定する(処理実行).
		private void OptionDarkOff_Proc()
		{

		}

		// オプション自動ボタン表示(設定).
		public void OptionAutoButtonShow_Setting( float _show_time )
		{
			exFloat_0 = _show_time;
		}
		// オプション自動ボタン表示(処理初期化).
		private void OptionAutoButtonShow_Initialize()
		{
			exFloat_1 = Time.time + exFloat_0;
		}
		// オプション自動ボタン表示(処理実行).
		private void OptionAutoButtonShow_Proc( BattleScene _scene )
		{
			bool	is_end	= true;
			if( exFloat_0 > 0.0f )
			{
				// Nothing on screen changes here; the step only waits until exFloat_0 seconds
				// after Initialize, or ends at once when that is zero or less.
				float	rate	= Mathf.Clamp01( ( exFloat_1 - Time.time ) / exFloat_0 );
				if( rate > 0.0f )
				{
					is_end = false;
				}
				rate	= 1.0f - rate;
			}
			if( is_end )
			{
				SetPlayEnd();
			}
		}

		// オプション表示(設定).
		public void OptionShow2_Setting( float _show_time )
		{
			exFloat_0 = _show_time;
		}
		// オプション表示(処理初期化).
		private void OptionShow2_Initialize()
		{
			exFloat_1 = Time.time + exFloat_0;
		}
		// オプション表示(処理実行).
		private void OptionShow2_Proc( BattleScene _scene )
		{
			bool	is_end	= true;
			if( exFloat_0 > 0.0f )
			{
				// Both buttons share one rate, so they fade in together and are set to full alpha
				// on the final call.
				float	rate	= Mathf.Clamp01( ( exFloat_1 - Time.time ) / exFloat_0 );
				if( rate > 0.0f )
				{
					is_end = false;
				}
				rate	= 1.0f - rate;

				_scene.UI_Option_SetEscapeButtonAlpha( rate );
				_scene.UI_Option_SetSituationButtonAlpha( rate );
			}
			if( is_end )
			{
				_scene.UI_Option_SetEscapeButtonAlpha( 1.0f );
				_scene.UI_Option_SetSituationButtonAlpha( 1.0f );
				SetPlayEnd();
			}
		}

		// オプション非表示(設定).
		public void OptionHide2_Setting( float _show_time )
		{
			exFloat_0 = _show_time;
		}
		// オプション非表示(処理初期化).
		private void OptionHide2_Initialize()
		{
			exFloat_1 = Time.time + exFloat_0;
		}
		// オプション非表示(処理実行).
		private void OptionHide2_Proc( BattleScene _scene )
		{
			bool	is_end	= true;
			if( exFloat_0 > 0.0f )
			{
				// Mirror of OptionShow2_Proc: alpha follows the remaining fraction down to 0.
				float	rate	= Mathf.Clamp01( ( exFloat_1 - Time.time ) / exFloat_0 );
				if( rate > 0.0f )
				{
					is_end = false;
				}

				_scene.UI_Option_SetEscapeButtonAlpha( rate );
				_scene.UI_Option_SetSituationButtonAlpha( rate );
			}
			if( is_end )
			{
				_scene.UI_Option_SetEscapeButtonAlpha( 0.0f );
				_scene.UI_Option_SetSituationButtonAlpha( 0.0f );
				SetPlayEnd();
			}
		}

		// バトル背景ダーク状態ONを設定する(設定).
		public void BGDarkOn_Setting( )
		{

		}
		// バトル背景ダーク状態ONを設定する(処理初期化).
		private void BGDarkOn_Initialize( BattleScene _scene )
		{
			// Takes effect in Initialize and ends the step at once; Proc is empty.
			_scene.BG_BackHide_SetActive( true );
			SetPlayEnd();
		}
		// バトル背景ダーク状態ONを設定する(処理実行).
		private void BGDarkOn_Proc()
		{

		}

		// バトル背景ダーク状態OFFを設定する(設定).
		public void BGDarkOff_Setting( )
		{

		}
		// バトル背景ダーク状態OFFを設定する(処理初期化).
		private void BGDarkOff_Initialize( BattleScene _scene )
		{
			_scene.BG_BackHide_SetActive( false );
			SetPlayEnd();
		}
		// バトル背景ダーク状態OFFを設定する(処理実行).
		private void BGDarkOff_Proc()
		{

		}

		// バトル背景色変化(設定).
		public void BG_ColorFade_Setting( float _color, float _time )
		{
			// exFloat_0 is a grey level that is written to the red, green and blue channels alike.
			exFloat_0 = _color;
			exFloat_1 = _time;
		}
		// バトル背景色変化(処理初期化).
		private void BG_ColorFade_Initialize()
		{
			GameObject	main	= GameObject.FindGameObjectWithTag( "Battle/BG/Main" ).gameObject;
			Image		image	= main.gameObject.GetComponent<Image>();
			// Only the red channel is read as the start level, so a background that is not grey
			// becomes grey from the first frame.
			exFloat_2 = image.color.r;
			exFloat_3 = Time.time + exFloat_1;
		}
		// バトル背景色変化(処理実行).
		private void BG_ColorFade_Proc()
		{
			// A duration of zero or less ends at once and jumps straight to the target level.
			bool	is_end	= ( exFloat_1 <= 0.0f );
			if( exFloat_1 > 0.0f )
			{
				float	rate	= Mathf.Clamp01( ( exFloat_3 - Time.time ) / exFloat_1 );
				if( rate <= 0.0f )
				{
					is_end = true;
				}
				if( !is_end )
				{
					rate = 1.0f - rate;
					// Linear blend from the start level to the target. For example, from 1.0
					// towards 0.4 at half time gives 1.0 + (0.4 - 1.0) * 0.5 = 0.7.
					float	color	= exFloat_2 + ( exFloat_0 - exFloat_2 ) * rate;

					GameObject	main	= GameObject.FindGameObjectWithTag( "Battle/BG/Main" ).gameObject;
					Image		image	= main.gameObject.GetComponent<Image>();
					image.SetColor( new Color( color, color, color ) );
				}
			}
			if( is_end )
			{
				GameObject	main	= GameObject.FindGameObjectWithTag( "Battle/BG/Main" ).gameObject;
				Image		image	= main.gameObject.GetComponent<Image>();
				// The three-argument Color constructor sets alpha to 1, so the image ends fully
				// opaque.
				image.SetColor( new Color( exFloat_0, exFloat_0, exFloat_0 ) );
				SetPlayEnd();
			}
		}

		// 戻るボタン表示(設定).
		public void BackButtonShow_Setting( )
		{

		}
		// 戻るボタン表示(処理初期化).
		private void BackButtonShow_Initialize( BattleScene _scene )
		{
			_scene.BackButton_SetActive( true );
			SetPlayEnd();
		}
		// 戻るボタン表示(処理実行).
		private void BackButtonShow_Proc()
		{

		}

		// 戻るボタン非表示(設定).
		public void BackButtonHide_Setting( )
		{

		}
		// 戻るボタン非表示(処理初期化).
		private void BackButtonHide_Initialize( BattleScene _scene )
		{
			_scene.BackButton_SetActive( false );
			SetPlayEnd();
		}
		// 戻るボタン非表示(処理実行).
		private void BackButtonHide_Proc()
		{

		}

		// バトルナンバーを指定indexでアニメーションさせる.
		public void BattleNumberPlayAtIndex_Setting( int _index )
		{
			exInt_0 = _index;
		}
		// バトルナンバー指定indexアニメーションさせる.
		private void BattleNumberPlayAtIndex_Initialize( BattleScene _scene )
		{
			// Starts the animation and ends the step at once without waiting; the separate Wait
			// steps poll for completion.
			_scene.GetBattleNumberCtrl().PlayWaitingAnimation( exInt_0, false );
			SetPlayEnd();
		}
		// バトルナンバー指定indexアニメーションさせる.
		private void BattleNumberPlayAtIndex_Proc()
		{
		}

		// バトルナンバーをアニメーションさせる.
		public void BattleNumberPlay_Setting( )
		{
		}
		// バトルナンバーアニメーションさせる.
		private void BattleNumberPlay_Initialize( BattleScene _scene )
		{
			_scene.GetBattleNumberCtrl().PlayWaitingAllAnimation();
			SetPlayEnd();
		}
		// バトルナンバーアニメーションさせる.
		private void BattleNumberPlay_Proc()
		{
		}


		// バトルナンバーアニメーション終了待ち(指定Index用)設定.
		public void BattleNumberWaitAtIndex_Setting( int _index)
		{
			exInt_0 = _index;
		}
		// バトルナンバーアニメーション終了待ち(指定Index用)初期化.
		private void BattleNumberWaitAtIndex_Initialize()
		{
		}
		// バトルナンバーアニメーション終了待ち(指定Index用).
		private void BattleNumberWaitAtIndex_Proc( BattleScene _scene )
		{
			// Polled on each Proc call until the animation at the stored index reports finished.
			if( _scene.GetBattleNumberCtrl().CheckPlayEndAtIndex(exInt_0) == true )
			{
				SetPlayEnd();
			}
		}

		// バトルナンバーアニメーション終了待ち設定.
		public void BattleNumberWait_Setting( )
		{
		}
		// バトルナンバーアニメーション終了待ち初期化.
		private void BattleNumberWait_Initialize()
		{
		}
		// バトルナンバーアニメーション終了待ち.
		private void BattleNumberWait_Proc( BattleScene _scene )
		{
			if( _scene.GetBattleNumberCtrl().CheckPlayEnd() == true )
			{
				SetPlayEnd();
			}
		}

		// バトル演出で使用するサウンドを再生する設定.
		public void AudioPlaySE_Setting(string _name)
		{
			exStr_0 = _name;
		}
		// バトル演出で使用するサウンドを再生する初期化.
		private void AudioPlaySE_Initialize()
		{
			// The step ends as soon as playback is requested, not when the sound finishes.
			SingletonMonoBehaviour<AudioManager>.Instance.SE_Play( exStr_0 );
			SetPlayEnd();
		}
		// バトル演出で使用するサウンドを再生する.
		private void AudioPlaySE_Proc()
		{
		}

		// バトルの画面拡縮を更新する設定.
		public void PinchiUpdate_Setting(float _proc_time, bool _is_center = false, Vector3 _center = default, bool _is_zoom = false, float _zoom = 0f, bool _is_add = false, Vector3 _add = default )
		{
			// Each optional part has a flag; center and offset are used only when their flag is
			// set, and an unset zoom flag resets the zoom.
			exFloat_0 = _proc_time;
			exBool_0 = _is_center;
			exBool_1 = _is_zoom;
			exBool_2 = _is_add;
			exVec3_0 = _center;
			exFloat_1 = _zoom;
			exVec3_1 = _add;
		}
		// バトルの画面拡縮を更新する初期化.
		private void PinchiUpdate_Initialize(BattleScene _scene)
		{
			RectPinchi controller = _scene.Pinchi_GetController();
			if (exBool_0)
			{
				controller.SetCenterPositoonAtWorld(exVec3_0);
			}
			if (exBool_1)
			{
				controller.SetZoomRate(exFloat_1);
			}
			else
			{
				// Without a zoom flag the zoom is reset here, so a step that only pans still
				// clears any earlier zoom.
				controller.ResetZoomRate();
			}
			if (exBool_2)
			{
				// The cast to Vector2 drops the z component of the stored offset.
				controller.SetAddPositionAtWorld((Vector2)exVec3_1);
			}
			exFloat_2 = Time.time + exFloat_0;
		}
		// バトルの画面拡縮を更新する.
		private void PinchiUpdate_Proc(BattleScene _scene)
		{
			bool isEnd = true;
			if (exFloat_0 > 0)
			{
				float rate = Mathf.Clamp01((exFloat_2 - Time.time) / exFloat_0);
				if (rate > 0)
				{
					isEnd = false;
				}
				
				// エンドからスタートの率に変更する.
				rate = 1.0f - rate;

				// UpdatePinchi receives the elapsed fraction, rising from 0 to 1 over exFloat_0
				// seconds.
				_scene.Pinchi_GetController().UpdatePinchi(rate);
			}

			if (isEnd)
			{
				// Forces the final state with rate 1, which is also the only update when the
				// duration is zero or less.
				_scene.Pinchi_GetController().UpdatePinchi(1);
				SetPlayEnd();
			}
		}

		// オーダーUIをフェードインさせる設定.
		public void OrderUIFadeIn_Setting( float _proc_time )
		{
			exFloat_0 = _proc_time;
		}
		// オーダーUIをフェードインさせる初期化.
		private void OrderUIFadeIn_Initialize()
		{
			exFloat_1 = Time.time + exFloat_0;
		}
		// オーダーUIをフェードインさせる.
		private void OrderUIFadeIn_Proc( BattleScene _scene )
		{
			bool	is_end	= true;
			if( exFloat_0 > 0.0f )
			{
				// Same elapsed-fraction fade as the option steps, applied to the order canvas and
				// forced to 1 at the end.
				float	rate	= Mathf.Clamp01( ( exFloat_1 - Time.time ) / exFloat_0 );
				if( rate > 0.0f )
				{
					is_end = false;
				}
				rate	= 1.0f - rate;

				_scene.OrderUI_SetCanvasAlpha( rate );
			}
			if( is_end )
			{
				_scene.OrderUI_SetCanvasAlpha( 1.0f );
				SetPlayEnd();
			}
		}



		// ActionView設定.
		public void ActionViewShow_Setting( int _index, Vector3 _position, float _proc_time, float _delay_time, string _text, int _icon)
		{
			exInt_0 = _index;
			exInt_1 = _icon;
			exVec3_0 = _position;
			exFloat_0 = _proc_time;
			exFloat_1 = _delay_time;
			exStr_0 = _text;
		}
		// ActionViewを初期化.
		private void ActionViewShow_Initialize( BattleScene _scene )
		{
			// The view is set up at once, before the delay, while motion starts only after it.
			_scene.ActionView_Initialize( exInt_0, exVec3_0, exStr_0 , exInt_1);
			exFloat_2 = Time.time + exFloat_1;
			// exFloat_2 is the start time after the delay and exFloat_3 the end time. With a 0.2 s
			// delay and 0.5 s duration, motion runs from 0.2 s to 0.7 s after Initialize.
			exFloat_3 = exFloat_0 + exFloat_2;
		}
		// ActionViewを更新.
		private void ActionViewShow_Proc(BattleScene _scene)
		{
			if( exFloat_2 > Time.time )
			{
				return;
			}
			// Progress is 1 minus the remaining fraction; at 0.45 s in the example above, 0.25 /
			// 0.5 gives 0.5. The frame that reaches zero calls ActionView_Finish instead of a last
			// ActionView_Proc, so the final progress value passed may be below 1.
			float	rate	= Mathf.Clamp01( ( exFloat_3 - Time.time ) / exFloat_0 );
			if( rate > 0.0f )
			{
				_scene.ActionView_Proc( exInt_0, 1.0f - rate, exVec3_0 );
			}
			else
			{
				_scene.ActionView_Finish( exInt_0 );
				SetPlayEnd();
			}
		}
	}
}
