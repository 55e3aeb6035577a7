/// <summary>
/// Maps each BattleScene.eBuffKind value to how battle code and the buff row treat it. This covers
/// its display group, positive or negative side, stacking, turn-start effect, damage and recovery
/// flags, icon index, locale text ids, resistance and a debug colour. Each method is a standalone
/// switch with no shared state; a kind a switch does not list gets that method's default of -1,
/// false, an empty string, None_0 or Gray. CharacterUIController combines three of them:
/// GetArrayIndex decides which kinds appear, CheckStack decides whether the number shown is a count
/// or turns, and GetIconSpriteIndex picks the sprite.
/// </summary>
public static class eBuffKindExtension {
	/// <summary>
	/// バフタイプの
	/// </summary>
	/// <param name="_e"></param>
	/// <returns></returns>
	public static int GetArrayIndex( this BattleScene.eBuffKind _e ) {
		// Groups are 0 for the seven stat raises and drops, 1 for eleven ailments including
		// Provoke, 2 for twelve lasting positive effects, and 3, 4 and 5 for one stacking kind
		// each. Buff_Update only checks whether the result is negative, so giving a kind a case
		// here is what makes it appear in the buff row.
		int ret = -1;
		switch( _e ) {
			case BattleScene.eBuffKind.Attack_Buff:
			case BattleScene.eBuffKind.Guard_Buff:
			case BattleScene.eBuffKind.Speed_Buff:
			case BattleScene.eBuffKind.Critical_Buff:		// クリティカルアップ
			case BattleScene.eBuffKind.Attack_Debuff:
			case BattleScene.eBuffKind.Guard_Debuff:
			case BattleScene.eBuffKind.Speed_Debuff:
				ret = 0;
				break;
			case BattleScene.eBuffKind.Faint:				// 気絶
			case BattleScene.eBuffKind.Sleep:				// 睡眠
			case BattleScene.eBuffKind.Freeze:				// 凍結
			case BattleScene.eBuffKind.Blind:				// 目くらまし
			case BattleScene.eBuffKind.Silence:				// 沈黙
			case BattleScene.eBuffKind.Poison:				// 毒
			case BattleScene.eBuffKind.Provoke:				// 詠唱妨害
			case BattleScene.eBuffKind.Jam:					// ジャム
			case BattleScene.eBuffKind.Curse:				// 呪い
			case BattleScene.eBuffKind.Vanish:				// 追放
			case BattleScene.eBuffKind.Brand:				// 焼印
				ret = 1;
				break;
			case BattleScene.eBuffKind.AutoCure:			// オートキュア
			case BattleScene.eBuffKind.AutoRevival:			// オートリザレクション
			case BattleScene.eBuffKind.Runaway:				// 逃走
			case BattleScene.eBuffKind.Immune:				// デバフ無効
			case BattleScene.eBuffKind.Shield:				// 障壁
			case BattleScene.eBuffKind.Invincible:			// 絶対無敵
			case BattleScene.eBuffKind.Fight:				// 闘魂
			case BattleScene.eBuffKind.Reflect:				// 反射
			case BattleScene.eBuffKind.Secret:				// シークレット
			case BattleScene.eBuffKind.Protect:				// プロテクト
			case BattleScene.eBuffKind.Rage:				// 激怒状態
			case BattleScene.eBuffKind.Veil:				// ベール
				ret = 2;
				break;
			case BattleScene.eBuffKind.AntiBody:
				ret = 3;
				break;
			case BattleScene.eBuffKind.MindEye:
				ret = 4;
				break;
			case BattleScene.eBuffKind.Miasma:
				ret = 5;
				break;
		}
		// Any kind without a case leaves -1, which the display treats as never shown.
		return ret;
	}

	/// <summary>
	/// ポジティブな効果かどうか判定
	/// </summary>
	/// <param name="_e"></param>
	/// <returns></returns>
	public static bool CheckStrength( this BattleScene.eBuffKind _e ) {
		// True for the four stat raises, every group-2 kind and Provoke, even though GetArrayIndex
		// groups Provoke with the ailments. AntiBody, MindEye and Miasma are in neither this list
		// nor CheckWeak.
		switch( _e ) {
			case BattleScene.eBuffKind.Attack_Buff:			// 攻撃
			case BattleScene.eBuffKind.Guard_Buff:			// 防御
			case BattleScene.eBuffKind.Speed_Buff:			// 素早さ
			case BattleScene.eBuffKind.Critical_Buff:		// クリティカルアップ
			case BattleScene.eBuffKind.AutoCure:			// オートキュア
			case BattleScene.eBuffKind.AutoRevival:			// オートリザレクション
			case BattleScene.eBuffKind.Runaway:				// 逃走
			case BattleScene.eBuffKind.Immune:				// デバフ無効
			case BattleScene.eBuffKind.Shield:				// 障壁
			case BattleScene.eBuffKind.Invincible:			// 絶対無敵
			case BattleScene.eBuffKind.Fight:				// 闘魂
			case BattleScene.eBuffKind.Reflect:				// 反射
			case BattleScene.eBuffKind.Secret:				// シークレット
			case BattleScene.eBuffKind.Protect:				// プロテクト
			case BattleScene.eBuffKind.Rage:				// 激怒状態
			case BattleScene.eBuffKind.Veil:				// ベール
			case BattleScene.eBuffKind.Provoke:				// 詠唱妨害
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// ネガティブな効果があるときにtrue
	/// </summary>
	/// <param name="_e"></param>
	/// <returns></returns>
	public static bool CheckWeak( this BattleScene.eBuffKind _e ) {
		// True for the three stat drops and every group-1 ailment except Provoke; no kind is true
		// in both this and CheckStrength.
		switch( _e ) {
			case BattleScene.eBuffKind.Attack_Debuff:		// 攻撃
			case BattleScene.eBuffKind.Guard_Debuff:		// 防御
			case BattleScene.eBuffKind.Speed_Debuff:		// 素早さ
			case BattleScene.eBuffKind.Faint:				// 気絶
			case BattleScene.eBuffKind.Sleep:				// 睡眠
			case BattleScene.eBuffKind.Freeze:				// 凍結
			case BattleScene.eBuffKind.Blind:				// 目くらまし
			case BattleScene.eBuffKind.Silence:				// 沈黙
			case BattleScene.eBuffKind.Poison:				// 毒
			case BattleScene.eBuffKind.Jam:					// ジャム
			case BattleScene.eBuffKind.Curse:				// 呪い
			case BattleScene.eBuffKind.Vanish:				// 追放
			case BattleScene.eBuffKind.Brand:				// 焼印
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// 重複して表示するタイプの状態異常かどうかチェックする
	/// </summary>
	/// <param name="_e"></param>
	/// <returns></returns>
	public static bool CheckStack( this BattleScene.eBuffKind _e ) {
		// These are exactly the kinds with their own GetArrayIndex groups 3 to 5. In Buff_Update
		// such a kind shows how many times it occurs instead of a turn count.
		switch( _e ) {
			case BattleScene.eBuffKind.AntiBody:
			case BattleScene.eBuffKind.MindEye:
			case BattleScene.eBuffKind.Miasma:
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// チェックしたターンが来たらターン経過による効果を消去する
	/// </summary>
	/// <param name="_e"></param>
	/// <returns></returns>
	public static bool CheckTurnCancel( this BattleScene.eBuffKind _e ) {
		// The three stacking kinds plus Veil.
		switch( _e ) {
			case BattleScene.eBuffKind.Veil:
			case BattleScene.eBuffKind.AntiBody:
			case BattleScene.eBuffKind.MindEye:
			case BattleScene.eBuffKind.Miasma:
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// アイコンのスプライトの配列番号取得
	/// </summary>
	/// <param name="_e"></param>
	/// <returns></returns>
	public static int GetIconSpriteIndex( this BattleScene.eBuffKind _e ) {
		// Index into SelfData.m_buffSprites. Each of the 33 kinds with a GetArrayIndex group gets
		// a distinct value from 0 to 32, in an order that differs from the grouping: Miasma sits
		// at 14 and Provoke at 32. Because Buff_SpriteUpdate uses the result directly as an array
		// index, any kind given a display group needs a case here too; an unlisted kind returns
		// -1.
		int ret = -1;
		switch( _e ) {
			case BattleScene.eBuffKind.Attack_Buff:		// 攻撃
				ret = 0;
				break;
			case BattleScene.eBuffKind.Guard_Buff:		// 防御
				ret = 1;
				break;
			case BattleScene.eBuffKind.Speed_Buff:		// 素早さ
				ret = 2;
				break;
			case BattleScene.eBuffKind.Critical_Buff:	// クリティカルアップ
				ret = 3;
				break;
			case BattleScene.eBuffKind.Attack_Debuff:	// 攻撃
				ret = 4;
				break;
			case BattleScene.eBuffKind.Guard_Debuff:	// 防御
				ret = 5;
				break;
			case BattleScene.eBuffKind.Speed_Debuff:	// 素早さ
				ret = 6;
				break;
			case BattleScene.eBuffKind.Faint:			// 気絶
				ret = 7;
				break;
			case BattleScene.eBuffKind.Sleep:			// 睡眠
				ret = 8;
				break;
			case BattleScene.eBuffKind.Freeze:			// 凍結
				ret = 9;
				break;
			case BattleScene.eBuffKind.Blind:			// 目くらまし
				ret = 10;
				break;
			case BattleScene.eBuffKind.Silence:			// 沈黙
				ret = 11;
				break;
			case BattleScene.eBuffKind.Poison:			// 毒
				ret = 12;
				break;
			case BattleScene.eBuffKind.Jam:				// ジャム
				ret = 13;
				break;
			case BattleScene.eBuffKind.Miasma:			// 瘴気
				ret = 14;
				break;
			case BattleScene.eBuffKind.Curse:			// 呪い
				ret = 15;
				break;
			case BattleScene.eBuffKind.Vanish:			// 追放
				ret = 16;
				break;
			case BattleScene.eBuffKind.Brand:			// 焼印
				ret = 17;
				break;
			case BattleScene.eBuffKind.AutoCure:		// オートキュア
				ret = 18;
				break;
			case BattleScene.eBuffKind.AutoRevival:		// オートリザレクション
				ret = 19;
				break;
			case BattleScene.eBuffKind.Runaway:			// 逃走
				ret = 20;
				break;
			case BattleScene.eBuffKind.Immune:			// デバフ無効
				ret = 21;
				break;
			case BattleScene.eBuffKind.Shield:			// 障壁
				ret = 22;
				break;
			case BattleScene.eBuffKind.Invincible:		// 絶対無敵
				ret = 23;
				break;
			case BattleScene.eBuffKind.Fight:			// 闘魂
				ret = 24;
				break;
			case BattleScene.eBuffKind.Reflect:			// 反射
				ret = 25;
				break;
			case BattleScene.eBuffKind.Secret:			// シークレット
				ret = 26;
				break;
			case BattleScene.eBuffKind.Protect:			// プロテクト
				ret = 27;
				break;
			case BattleScene.eBuffKind.Rage:			// 激怒状態
				ret = 28;
				break;
			case BattleScene.eBuffKind.Veil:			// ベール
				ret = 29;
				break;
			case BattleScene.eBuffKind.AntiBody:		// アンチボディ
				ret = 30;
				break;
			case BattleScene.eBuffKind.MindEye:			// マインドアイ
				ret = 31;
				break;
			case BattleScene.eBuffKind.Provoke:			// 詠唱妨害
				ret = 32;
				break;
		}
		return ret;
	}

	/// <summary>
	/// False only for Vanish; every other kind returns true, including kinds that no other method
	/// lists.
	/// </summary>
	public static bool GetTurnOverSign( this BattleScene.eBuffKind _e ) {
		if( _e == BattleScene.eBuffKind.Vanish ) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// 交代時に消去するかどうかチェック
	/// </summary>
	/// <param name="_e"></param>
	/// <returns></returns>
	public static bool CheckTurnSkipCancel( this BattleScene.eBuffKind _e ) {
		// Only AutoCure, Poison and Curse return true.
		switch( _e ) {
			case BattleScene.eBuffKind.AutoCure:			// オートキュア
			case BattleScene.eBuffKind.Poison:				// 毒
			case BattleScene.eBuffKind.Curse:				// 呪い
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// バトルのコマンド処理が行われないタイプの状態かどうか
	/// </summary>
	/// <param name="_e"></param>
	/// <returns></returns>
	public static bool CheckStop( this BattleScene.eBuffKind _e ) {
		// Only Faint and Sleep return true.
		switch( _e ) {
			case BattleScene.eBuffKind.Faint:
			case BattleScene.eBuffKind.Sleep:
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// ターン開始時のエフェクト実行をチェック
	/// </summary>
	/// <param name="_e"></param>
	/// <returns></returns>
	public static bool CheckUseTurnEffect( this BattleScene.eBuffKind _e ) {
		// These ten kinds are exactly the CheckUseTurnDamage kinds, the CheckUseTurnRecovery
		// kinds, and Faint and Sleep. The same ten are the only kinds GetTurnText gives a text
		// for.
		switch( _e ) {
			case BattleScene.eBuffKind.Curse:
			case BattleScene.eBuffKind.Vanish:
			case BattleScene.eBuffKind.AutoCure:
			case BattleScene.eBuffKind.AutoRevival:
			case BattleScene.eBuffKind.Runaway:
			case BattleScene.eBuffKind.Reflect:
			case BattleScene.eBuffKind.Rage:
			case BattleScene.eBuffKind.Faint:
			case BattleScene.eBuffKind.Sleep:
			case BattleScene.eBuffKind.Poison:
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// ターン開始時にダメージを受けるかどうかチェック
	/// </summary>
	/// <param name="_e"></param>
	/// <returns></returns>
	public static bool CheckUseTurnDamage( this BattleScene.eBuffKind _e ) {
		// Six kinds return true. Faint and Sleep are listed to make their false explicit, and they
		// give the same result as any unlisted kind.
		switch( _e ) {
			case BattleScene.eBuffKind.Poison:
			case BattleScene.eBuffKind.Curse:
			case BattleScene.eBuffKind.Vanish:
			case BattleScene.eBuffKind.Runaway:
			case BattleScene.eBuffKind.Reflect:
			case BattleScene.eBuffKind.Rage:
				return true;
			// ダメージを発生させないが、エフェクトは発生させるもの
			case BattleScene.eBuffKind.Faint:
			case BattleScene.eBuffKind.Sleep:
				return false;
		}
		// Reached by Faint, Sleep and every unlisted kind alike.
		return false;
	}

	/// <summary>
	/// ターン開始時に発動するエフェクトIDを取得
	/// </summary>
	/// <param name="_e"></param>
	/// <returns></returns>
	public static int GetTurnEffectID( this BattleScene.eBuffKind _e ) {
		// Only Poison, Curse and AutoCure have an id. Every other kind gets -1, including the
		// other kinds for which CheckUseTurnEffect returns true.
		switch( _e ) {
			case BattleScene.eBuffKind.Poison:		return 299;
			case BattleScene.eBuffKind.Curse:		return 300;
			case BattleScene.eBuffKind.AutoCure:	return 309;
		}
		return -1;
	}

	/// <summary>
	/// ターン開始時に回復が発生するかチェック
	/// </summary>
	/// <param name="_e"></param>
	/// <returns></returns>
	public static bool CheckUseTurnRecovery( this BattleScene.eBuffKind _e ) {
		// Only AutoCure and AutoRevival return true.
		switch( _e ) {
			case BattleScene.eBuffKind.AutoCure:
			case BattleScene.eBuffKind.AutoRevival:
				return true;
		}
		return false;
	}

	/// <summary>
	/// ターン経過文を取得
	/// </summary>
	/// <param name="_e"></param>
	/// <returns></returns>
	public static string GetTurnText( this BattleScene.eBuffKind _e ) {
		// Each listed kind gets its own id, and the ids run consecutively in the listed order. The
		// id is passed to LocaleTextNames.GetLocaleText.
		int text_id = -1;
		switch( _e ) {
			case BattleScene.eBuffKind.Poison:		text_id = 220;	break;	// 毒
			case BattleScene.eBuffKind.Curse:		text_id = 221;	break;	// 呪い（不幸）
			case BattleScene.eBuffKind.Vanish:		text_id = 222;	break;
			case BattleScene.eBuffKind.AutoCure:	text_id = 223;	break;	// オートキュア
			case BattleScene.eBuffKind.AutoRevival:	text_id = 224;	break;
			case BattleScene.eBuffKind.Runaway:		text_id = 225;	break;
			case BattleScene.eBuffKind.Reflect:		text_id = 226;	break;	// 反射
			case BattleScene.eBuffKind.Rage:		text_id = 227;	break;	// 激怒
			case BattleScene.eBuffKind.Faint:		text_id = 228;	break;	// 気絶
			case BattleScene.eBuffKind.Sleep:		text_id = 229;	break;	// 睡眠
		}
		// -1 marks a kind with no case; no locale lookup happens and an empty string is returned.
		if( text_id == -1 ) {
			return string.Empty;
		}
		return LocaleTextNames.GetLocaleText( text_id );
	}


	/// <summary>
	/// 名前を取得する
	/// </summary>
	/// <param name="_e"></param>
	/// <returns></returns>
	public static string GetName( this BattleScene.eBuffKind _e ) {
		// Each of the 33 kinds with a GetArrayIndex group has a name id, and the ids run
		// consecutively in the listed order. Any other kind returns an empty string without
		// reaching LocaleTextNames.
		int text_id = -1;
		switch( _e ) {
			case BattleScene.eBuffKind.Attack_Buff:			text_id = 187;	break;		// 攻撃上昇
			case BattleScene.eBuffKind.Guard_Buff:			text_id = 188;	break;		// 防御上昇
			case BattleScene.eBuffKind.Speed_Buff:			text_id = 189;	break;		// 速度上昇
			case BattleScene.eBuffKind.Critical_Buff:		text_id = 190;	break;		// クリティカルアップ
			case BattleScene.eBuffKind.Attack_Debuff:		text_id = 191;	break;		// 攻撃低下
			case BattleScene.eBuffKind.Guard_Debuff:		text_id = 192;	break;		// 防御低下
			case BattleScene.eBuffKind.Speed_Debuff:		text_id = 193;	break;		// 素早さ低下
			case BattleScene.eBuffKind.Faint:				text_id = 194;	break;		// 気絶
			case BattleScene.eBuffKind.Sleep:				text_id = 195;	break;		// 睡眠
			case BattleScene.eBuffKind.Freeze:				text_id = 196;	break;		// 凍結
			case BattleScene.eBuffKind.Blind:				text_id = 197;	break;		// 目くらまし
			case BattleScene.eBuffKind.Silence:				text_id = 198;	break;		// 沈黙
			case BattleScene.eBuffKind.Poison:				text_id = 199;	break;		// 毒
			case BattleScene.eBuffKind.Provoke:				text_id = 200;	break;		// 詠唱妨害
			case BattleScene.eBuffKind.Jam:					text_id = 201;	break;		// ジャム
			case BattleScene.eBuffKind.Curse:				text_id = 202;	break;		// 呪い
			case BattleScene.eBuffKind.Vanish:				text_id = 203;	break;		// 追放
			case BattleScene.eBuffKind.Brand:				text_id = 204;	break;		// 焼印
			case BattleScene.eBuffKind.AutoCure:			text_id = 205;	break;		// オートキュア
			case BattleScene.eBuffKind.AutoRevival:			text_id = 206;	break;		// オートリザレクション
			case BattleScene.eBuffKind.Runaway:				text_id = 207;	break;		// 逃走
			case BattleScene.eBuffKind.Immune:				text_id = 208;	break;		// デバフ無効
			case BattleScene.eBuffKind.Shield:				text_id = 209;	break;		// 障壁
			case BattleScene.eBuffKind.Invincible:			text_id = 210;	break;		// 絶対無敵
			case BattleScene.eBuffKind.Fight:				text_id = 211;	break;		// 闘魂
			case BattleScene.eBuffKind.Reflect:				text_id = 212;	break;		// 反射
			case BattleScene.eBuffKind.Secret:				text_id = 213;	break;		// シークレット
			case BattleScene.eBuffKind.Protect:				text_id = 214;	break;		// プロテクト
			case BattleScene.eBuffKind.Rage:				text_id = 215;	break;		// 激怒状態
			case BattleScene.eBuffKind.Veil:				text_id = 216;	break;		// ベール
			case BattleScene.eBuffKind.AntiBody:			text_id = 217;	break;		// アンチボディ
			case BattleScene.eBuffKind.MindEye:				text_id = 218;	break;		// マインドアイ
			case BattleScene.eBuffKind.Miasma:				text_id = 219;	break;		// 瘴気
		}
		if( text_id == -1 ) {
			return string.Empty;
		}
		return LocaleTextNames.GetLocaleText( text_id );
	}

	/// <summary>
	/// Pairs each resistible ailment with its resist skill effect. The list has eleven kinds, with
	/// Miasma included and Provoke not; every other kind gives None_0.
	/// </summary>
	public static BattleScene.eSkillEff GetResistKind( this BattleScene.eBuffKind _e ) {
		BattleScene.eSkillEff ret = BattleScene.eSkillEff.None_0;
		switch( _e ) {
			case BattleScene.eBuffKind.Faint:		ret = BattleScene.eSkillEff.C_ResistFaint;		break;		// 気絶
			case BattleScene.eBuffKind.Sleep:		ret = BattleScene.eSkillEff.C_ResistSleep;		break;		// 睡眠
			case BattleScene.eBuffKind.Freeze:		ret = BattleScene.eSkillEff.C_ResistFreeze;		break;		// 凍結
			case BattleScene.eBuffKind.Blind:		ret = BattleScene.eSkillEff.C_ResistBlind;		break;		// 目くらまし
			case BattleScene.eBuffKind.Silence:		ret = BattleScene.eSkillEff.C_ResistSilence;	break;		// 沈黙
			case BattleScene.eBuffKind.Poison:		ret = BattleScene.eSkillEff.C_ResistPoison;		break;		// 毒
			case BattleScene.eBuffKind.Jam:			ret = BattleScene.eSkillEff.C_ResistJam;		break;		// ジャム
			case BattleScene.eBuffKind.Miasma:		ret = BattleScene.eSkillEff.C_ResistMiasma;		break;		// 瘴気
			case BattleScene.eBuffKind.Curse:		ret = BattleScene.eSkillEff.C_ResistCurse;		break;		// 呪い
			case BattleScene.eBuffKind.Vanish:		ret = BattleScene.eSkillEff.C_ResistVanish;		break;		// 追放
			case BattleScene.eBuffKind.Brand:		ret = BattleScene.eSkillEff.C_ResistBrand;		break;		// 焼印
		}
		return ret;
	}

	/// <summary>
	/// デバッグ用に状態異常のボタンの色を取得
	/// </summary>
	/// <param name="_e"></param>
	/// <returns></returns>
	public static Util.eColorList Debug_GetGUIButtonColor( this BattleScene.eBuffKind _e ) {
		// Button colour by kind: Blue for stat raises, Red for stat drops, Pink for Provoke,
		// Purple for ailments including Miasma, and Green for positive effects including AntiBody
		// and MindEye. Any unlisted kind stays Gray.
		Util.eColorList ret = Util.eColorList.Gray;
		switch( _e ) {
			case BattleScene.eBuffKind.Attack_Buff:
			case BattleScene.eBuffKind.Guard_Buff:
			case BattleScene.eBuffKind.Speed_Buff:
			case BattleScene.eBuffKind.Critical_Buff:
				ret = Util.eColorList.Blue;
				break;
			case BattleScene.eBuffKind.Attack_Debuff:
			case BattleScene.eBuffKind.Guard_Debuff:
			case BattleScene.eBuffKind.Speed_Debuff:
				ret = Util.eColorList.Red;
				break;
			case BattleScene.eBuffKind.Provoke:
				ret = Util.eColorList.Pink;
				break;
			case BattleScene.eBuffKind.Faint:
			case BattleScene.eBuffKind.Sleep:
			case BattleScene.eBuffKind.Freeze:
			case BattleScene.eBuffKind.Blind:
			case BattleScene.eBuffKind.Silence:
			case BattleScene.eBuffKind.Poison:
			case BattleScene.eBuffKind.Jam:
			case BattleScene.eBuffKind.Miasma:
			case BattleScene.eBuffKind.Curse:
			case BattleScene.eBuffKind.Vanish:
			case BattleScene.eBuffKind.Brand:
				ret = Util.eColorList.Purple;
				break;
			case BattleScene.eBuffKind.AutoCure:
			case BattleScene.eBuffKind.AutoRevival:
			case BattleScene.eBuffKind.Runaway:
			case BattleScene.eBuffKind.Immune:
			case BattleScene.eBuffKind.Shield:
			case BattleScene.eBuffKind.Invincible:
			case BattleScene.eBuffKind.Fight:
			case BattleScene.eBuffKind.Reflect:
			case BattleScene.eBuffKind.Secret:
			case BattleScene.eBuffKind.Protect:
			case BattleScene.eBuffKind.Rage:
			case BattleScene.eBuffKind.Veil:
			case BattleScene.eBuffKind.AntiBody:
			case BattleScene.eBuffKind.MindEye:
				ret = Util.eColorList.Green;
				break;
		}
		return ret;
	}
}
