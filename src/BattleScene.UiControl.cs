/*
 * Queues and drives the battle scene's on-screen effects. Turn-view entries (numbers, HP and SP UI
 * markers, revivals, elements, action labels) are added to m_turn_view_list with staggered delays,
 * and the per-element setup and per-frame methods here consume them. Action labels come from a
 * pool of ActionViewController objects in m_action_view_obj_list, which grows by instantiating a
 * prefab when no free one is found. Command buttons are gathered lazily into CommandButtons, and
 * several CanvasGroups are cached in exCanvas on first use, so initialize-style calls should come
 * before the alpha and selection calls that read those caches. Pinch zoom and shake each run as at
 * most one coroutine, tracked in m_pinchi_coroutine and m_shake_coroutine, while effect calls pass
 * an effect index on to SS6_EffectManager.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// BattleScene/シーンベース実装(SceneBase)
/// </summary>
public partial class BattleScene : BaseScene {
	// 振動演出のモーション番号
	private const int NUMBER_MOTION_VIBRATION = 2;
	// ピンチ演出の解除種類
	private const int PINCHI_KIND_RESTORE = 4;

	// ダメージ数字表示処理
	/// <summary>
	/// 少ないほうのダメージ数字表示リクエスト
	/// </summary>
	/// <param name="_id">ターンビュー要素ID</param>
	public void NumberView_Request(int _id) {
		// -1 is treated as no entry and returns before the dictionary lookup.
		if (_id == -1) {
			return;
		}
		if (!m_turn_view_num_dic.ContainsKey(_id)) {
			return;
		}

		// Start value for the minimum search; any smaller digit count in the list replaces it.
		int _low_digit_count = 99999;
		// 枚数比較
		foreach (sTurnViewDmgNum e in m_turn_view_num_dic[_id]) {
			if (_low_digit_count > e.m_digit_count) {
				_low_digit_count = e.m_digit_count;
			}
		}

		// Each call plays every entry that shares the smallest digit count, so entries with more
		// digits stay queued for a later call with the same id. Example: counts 3, 5, 3 give a
		// minimum of 3, so entries 0 and 2 play and entry 1 waits.
		int nlength = m_turn_view_num_dic[_id].Count;
		for (int i = 0; i < nlength; ++i) {
			// 要素数が規定値に満たない、またはすでに表示されているならスキップ
			if (m_turn_view_num_dic[_id][i].m_digit_count != _low_digit_count) {
				continue;
			}
			// Entries whose controller index is -1 have nothing to play and are skipped.
			if (m_turn_view_num_dic[_id][i].m_ctrl_index == -1) {
				continue;
			}
			// 表示開始
			GetBattleNumberCtrl().PlayWaitingAnimation(m_turn_view_num_dic[_id][i].m_ctrl_index, true);
			// 振動演出検出チェック
			if (GetBattleNumberCtrl().GetMotionIndex(m_turn_view_num_dic[_id][i].m_ctrl_index) == NUMBER_MOTION_VIBRATION) {
				// Shake level 0. Shake_Proc drops requests while a shake is running, so several
				// vibrating numbers in one call start a single shake.
				Shake_Proc(0);
			}
			// 表示済みマーク
			m_turn_view_num_dic[_id][i] = new sTurnViewDmgNum(-1, 1000000);
		}
	}

	// ターンビュー：キャラクターの攻撃時ダメージ演出
	/// <param name="_target_player">味方かどうか</param>
	/// <param name="_target_index">配列番号</param>
	/// <param name="_after_revival">復帰したかどうか</param>
	public void TurnView_Add_CharaDamage(bool _target_player, int _target_index, bool _after_revival) {
		// 攻撃時のダメージ表示が追加されているかチェック
		int _list_count = m_turn_view_list.Count;
		// Looks for a queued CHARA_DAMAGE entry for the same side and index. m_i_temp_1 is
		// compared with the value the Add below stores from _after_revival, which is 1 after a
		// revival and 0 otherwise.
		for (int i = 0; i < _list_count; ++i) {
			sTurnViewData e = m_turn_view_list[i];
			if (e.m_view_kind == (int)sTurnViewData.eKind.CHARA_DAMAGE) {
				if (e.m_target_player == _target_player) {
					if (e.m_target_index == _target_index) {
						// Only a pre-revival entry is replaced by a post-revival request; any
						// other duplicate keeps the first entry. Example: a call with false and
						// then true leaves one entry holding 1, while true and then false keeps
						// the first entry and ignores the second.
						if (e.m_i_temp_1 == 0 && _after_revival) {
							// The break right after RemoveAt is needed because _list_count was
							// cached before the loop, and continuing would index past the
							// shortened list.
							m_turn_view_list.RemoveAt(i);
							break;
						} else {
							// このターンビューは追加済み
							return;
						}
					}
				}
			}
		}

		// This line is reached only when no entry for this target was found, or after the
		// pre-revival one was removed, so calls through this method do not stack CHARA_DAMAGE
		// entries for one target.
		m_turn_view_list.Add(new sTurnViewData((int)sTurnViewData.eKind.CHARA_DAMAGE, _target_player, _target_index, 0.0f, string.Empty, _after_revival ? 1 : 0));
	}

	/// TurnView要素追加(ナンバー)
	/// <param name="_number_kind">(0:ダメージ 1:回復HP 2:回復SP)</param>
	/// <param name="_add_delay">ターン毎に時差で表示するが、ターン内全体の時差完了で表示するなど、ターンビュー要素時間を自由に指定する</param>
	private void TurnView_Add_Number(
		bool _target_player,
		int _target_index,
		int _value,
		int _number_kind,
		int _eff_entry = -1,
		int _digit = 0,
		bool _crtical = false,
		float _add_delay = 0.0f
	) {
		// 演出を被せて表示する場合の対処
		int _extra_number = 0;
		// Counts the NUMBER entries already queued for this target. Each one pushes this entry's
		// start 0.5 later, so overlapping numbers appear one after another. Example: two queued
		// entries and _add_delay 0.2 give a delay of 1.2.
		foreach (sTurnViewData e in m_turn_view_list.Where<sTurnViewData>(e => e.m_view_kind == (int)sTurnViewData.eKind.NUMBER && e.m_target_player == _target_player && e.m_target_index == _target_index)) {
			++_extra_number;
		}

		// 反転演出なら値を変更する
		if (_number_kind == 3) {
			// Kinds 3 and 4 do not show the passed amount; the value is replaced by fixed negative
			// values that the number display receives instead.
			_value = -999;
		}
		// 消滅演出なら値を変更する
		if (_number_kind == 4) {
			_value = -998;
		}
		// 必殺技演出
		if (_crtical) {
			// Critical overrides whatever kind was passed, including 3 and 4, but a value already
			// replaced above stays replaced.
			_number_kind = 5;
		}

		// _extra_number is stored in the entry as well as being used for the delay.
		m_turn_view_list.Add(new sTurnViewData((int)sTurnViewData.eKind.NUMBER, _target_player, _target_index, 0.5f * _extra_number + _add_delay, string.Empty, _value, _number_kind, _extra_number, _eff_entry, _digit));

	}

	/// <summary>
	/// 数字種類別スプライトを返す
	/// </summary>
	/// <param name="_kind">種類</param>
	/// <returns></returns>
	private Sprite[] TurnView_GetNumberSprite(int _kind) {
		// Kinds not listed, including out-of-range values, fall through to the default sprite set.
		switch (_kind) {
		case (int)BattleNumberController.eKind.HpRecovary:
			return SelfData.m_numberSprites_HpRecovary;
		case (int)BattleNumberController.eKind.SpRecovary:
			return SelfData.m_numberSprites_SpRecovary;
		case (int)BattleNumberController.eKind.Reverse:
		case (int)BattleNumberController.eKind.Delete:
			return SelfData.m_numberSprites_Other;
		case (int)BattleNumberController.eKind.Damage:
		case (int)BattleNumberController.eKind.Critical:
		default:
			return SelfData.m_numberSprites_Default;
		}
	}

	// ターンビュー要素追加(HPUIがあるかどうか)
	/// <summary>
	/// UIは敵が体力バーの表示をしているかどうか
	/// </summary>
	/// <param name="_target_player">プレイヤーならtrue</param>
	/// <param name="_target_index">プレイヤーインデックス</param>
	public void TurnView_Add_HpUI(bool _target_player, int _target_index) {
		// 表示しているかどうか
		foreach (sTurnViewData e in m_turn_view_list.Where<sTurnViewData>(e => e.m_view_kind == (int)sTurnViewData.eKind.HP_UI && e.m_target_player == _target_player && e.m_target_index == _target_index)) {
			// Returning from inside the foreach turns the filter into an existence test. A second
			// HP_UI request for the same side and index is dropped while one is queued.
			return;
		}

		m_turn_view_list.Add(new sTurnViewData((int)sTurnViewData.eKind.HP_UI, _target_player, _target_index));
	}
	// ターンビュー要素追加(SPUIがあるかどうか)
	/// <summary>
	/// プレイヤーキャラUIの表示が更新されたかどうか
	/// </summary>
	/// <param name="_target_index">プレイヤーインデックス</param>
	private void TurnView_Add_SpUI(int _target_index) {
		// 表示しているかどうか
		foreach (sTurnViewData e in m_turn_view_list.Where<sTurnViewData>(e => e.m_view_kind == (int)sTurnViewData.eKind.SP_UI && e.m_target_index == _target_index)) {
			// The filter ignores the side, and the entry is always stored as the player's, so SP
			// entries are keyed by index alone.
			return;
		}

		m_turn_view_list.Add(new sTurnViewData((int)sTurnViewData.eKind.SP_UI, true, _target_index));
	}

	// ターンビュー要素追加(復活演出をしているかどうか)
	/// <summary>
	/// 復活演出をしているかどうか
	/// </summary>
	/// <param name="_target_player">プレイヤーならtrue</param>
	/// <param name="_target_index">キャラクター配列番号</param>
	public void TurnView_Add_Revival(bool _target_player, int _target_index) {
		foreach (sTurnViewData e in m_turn_view_list.Where<sTurnViewData>(e => e.m_view_kind == (int)sTurnViewData.eKind.REVIVAL && e.m_target_player == _target_player && e.m_target_index == _target_index)) {
			// Uses the same existence test, giving one REVIVAL entry per side and index.
			return;
		}

		m_turn_view_list.Add(new sTurnViewData((int)sTurnViewData.eKind.REVIVAL, _target_player, _target_index));
	}

	// ターンビュー要素追加(属性利用演出をしているかどうか)
	/// <summary>
	/// 属性演出が複数被っているかどうか
	/// </summary>
	/// <param name="_target_player">敵味方判断フラグ</param>
	/// <param name="_target_index">キャラクター配列番号</param>
	public void TurnView_Add_Element(bool _target_player, int _target_index) {
		// Allows one ELEMENT entry per side and index; repeated requests return here.
		foreach (sTurnViewData e in m_turn_view_list.Where<sTurnViewData>(e => e.m_view_kind == (int)sTurnViewData.eKind.ELEMENT && e.m_target_player == _target_player && e.m_target_index == _target_index)) {
			return;
		}
		m_turn_view_list.Add(new sTurnViewData((int)sTurnViewData.eKind.ELEMENT, _target_player, _target_index));
	}
	/// <summary>
	/// アクション演出表示リクエスト
	/// </summary>
	/// <param name="_target_player">プレイヤーならtrue</param>
	/// <param name="_target_index">キャラクター配列番号</param>
	/// <param name="_kind">表示内容種類</param>
	/// <param name="_id">表示IDかステータスエフェクト種類</param>
	/// <param name="_add_delay">表示ディレイ指定</param>
	private void TurnView_Add_ActionView(bool _target_player, int _target_index, int _kind, int _id = -1, float _add_delay = 0.0f) {
		// 演出を被せて表示する場合の対処
		int _extra_number = 0;
		// Walks the action entries already queued for this target. It rejects duplicates and
		// counts how many entries this one must wait behind.
		foreach (sTurnViewData e in m_turn_view_list.Where<sTurnViewData>(e => e.m_view_kind == (int)sTurnViewData.eKind.ACTION_VIEW && e.m_target_player == _target_player && e.m_target_index == _target_index)) {
			switch (_kind) {
			// 一部特殊条件
			case (int)sActionViewController.eKind.SKILL:
			case (int)sActionViewController.eKind.PASSIVE:
				// Skill and passive labels are dropped only when the same kind with the same id is
				// already queued, so two different skills on one target both show, staggered.
				if (e.m_i_temp_1 == _kind && e.m_i_temp_2 == _id) {
					return;
				}
				break;
			// These kinds never reject and always stack, each adding to the stagger count.
			case (int)sActionViewController.eKind.CHECK:
			case (int)sActionViewController.eKind.CHANGE:
			case (int)sActionViewController.eKind.BUFF:
			case (int)sActionViewController.eKind.ELEMENT:
				break;
			default:
				// Any other kind appears once per target, whatever its id.
				if (e.m_i_temp_1 == _kind) {
					return;
				}
				break;
			}
			// Reached only for entries that did not cause a return. Example: a BUFF request with
			// two queued entries of any kinds gets _extra_number 2, so its delay is 1.4 plus
			// _add_delay.
			++_extra_number;
		}

		// -1 means no icon; ActionView_Initialize collapses the icon to zero size for it.
		int _icon = -1;

		// 表示名と演出に必要なデータの追加
		string view_name = string.Empty;
		switch (_kind) {
		case (int)sActionViewController.eKind.NONE:
			view_name = LocaleTextNames.GetLocaleText((int)LocaleTextNames.eKind.NormalAttack);
			// _id is used as a row of the skill table here, so a normal-attack request needs a
			// valid skill id rather than the -1 default.
			_icon = SingletonMonoBehaviour<LoadDataManager>.Instance.m_skill_i[_id, 12];
			break;
		case (int)sActionViewController.eKind.RATIO:
			view_name = LocaleTextNames.GetLocaleText((int)LocaleTextNames.eKind.Ratio);
			_icon = 83;
			break;
		case (int)sActionViewController.eKind.SKILL:
			view_name = SingletonMonoBehaviour<LoadDataManager>.Instance.m_skill_s[_id, 0];
			_icon = SingletonMonoBehaviour<LoadDataManager>.Instance.m_skill_i[_id, 12];
			break;
		case (int)sActionViewController.eKind.PASSIVE:
			view_name = SingletonMonoBehaviour<LoadDataManager>.Instance.m_passive_s[_id, 0];
			_icon = SingletonMonoBehaviour<LoadDataManager>.Instance.m_passive_sh[_id, 6];
			break;
		case (int)sActionViewController.eKind.CHECK:
			view_name = LocaleTextNames.GetLocaleText((int)LocaleTextNames.eKind.Identify);
			break;
		case (int)sActionViewController.eKind.CHANGE:
			view_name = LocaleTextNames.GetLocaleText((int)LocaleTextNames.eKind.Change);
			break;
		case (int)sActionViewController.eKind.BUFF:
			view_name = ((eBuffKind)_id).GetName();
			// Buff icons are encoded by adding ACTION_VIEW_ICON_BUFF_KIND. ActionView_Initialize
			// treats any icon at or above that offset as a buff and subtracts the offset, so other
			// icon ids must stay below it. Example: buff kind 3 is stored as offset plus 3 and
			// decoded back to 3.
			_icon = _id + ACTION_VIEW_ICON_BUFF_KIND;
			break;
		case (int)sActionViewController.eKind.COMBO:
			view_name = LocaleTextNames.GetLocaleText((int)LocaleTextNames.eKind.Continuous);
			break;
		case (int)sActionViewController.eKind.GUARD:
			view_name = LocaleTextNames.GetLocaleText(LocaleTextNames.BATTLE_VIEW_GUARD_ID);
			break;
		case (int)sActionViewController.eKind.SP_SHORT:
			view_name = LocaleTextNames.GetLocaleText(LocaleTextNames.BATTLE_VIEW_SP_SHORT_ID);
			break;
		case (int)sActionViewController.eKind.SILENCE:
			view_name = LocaleTextNames.GetLocaleText(LocaleTextNames.BATTLE_VIEW_SILENCE_ID);
			break;
		case (int)sActionViewController.eKind.ATTACK:
			view_name = LocaleTextNames.GetLocaleText((int)LocaleTextNames.eKind.Attack);
			break;
		case (int)sActionViewController.eKind.ELEMENT:
			// ELEMENT always uses a delay of 0.5 in place of the caller's _add_delay, on top of
			// the stagger.
			view_name = LocaleTextNames.GetLocaleText((int)LocaleTextNames.eKind.Element);
			// 数値反映演出と被るため、ディレイを設定する
			_add_delay = 0.5f;
			break;
		}

		// 使用可能な要素があるかどうか探索
		int find_index = -1;
		// Pool search: the first controller whose CheckPlaying is false is reused, so the list
		// grows only when every existing label reports playing.
		int alength = m_action_view_obj_list.Count;
		for (int i = 0; i < alength; ++i) {
			if (!m_action_view_obj_list[i].CheckPlaying()) {
				find_index = i;
				break;
			}
		}
		// 存在しないなら追加
		if (find_index == -1) {
			// 要素生成
			GameObject create = Object.Instantiate(SelfData.m_actionViewPrefab, GameObject.FindGameObjectWithTag("Battle/Option/ActionViewSpace").transform);
			// 追加
			m_action_view_obj_list.Add(create.gameObject.GetComponent<ActionViewController>());
			// A new controller sits under the object tagged Battle/Option/ActionViewSpace and is
			// appended, so its index is the last one. It gets RequestFinish before the
			// RequestPlaying at the end, and the queued entry stores this index.
			find_index = m_action_view_obj_list.Count - 1;

			// 初期化
			m_action_view_obj_list[find_index].RequestFinish();
		}

		// ターンビュー要素追加
		m_turn_view_list.Add(new sTurnViewData(
			(int)sTurnViewData.eKind.ACTION_VIEW,
			_target_player,
			_target_index,
			0.7f * _extra_number + _add_delay,
			view_name,
			_kind,
			_id,
			find_index,
			_icon,
			-1
		));

		// 演出リクエスト
		m_action_view_obj_list[find_index].RequestPlaying();
	}

	/// <summary>
	/// Uses the same pool search and growth as TurnView_Add_ActionView but queues no turn-view
	/// entry. The returned index has already been asked to play, and it is the index that
	/// ActionView_Initialize, ActionView_Proc and ActionView_Finish take.
	/// </summary>
	private int ActionView_GetCreateIndex() {
		// 使用可能な要素があるかどうか探索
		int find_index = -1;
		int alength = m_action_view_obj_list.Count;
		for (int i = 0; i < alength; ++i) {
			if (!m_action_view_obj_list[i].CheckPlaying()) {
				find_index = i;
				break;
			}
		}
		// 存在しないなら追加
		if (find_index == -1) {
			// 要素生成
			GameObject create = Object.Instantiate(SelfData.m_actionViewPrefab, GameObject.FindGameObjectWithTag("Battle/Option/ActionViewSpace").transform);
			// 追加
			m_action_view_obj_list.Add(create.gameObject.GetComponent<ActionViewController>());
			find_index = m_action_view_obj_list.Count - 1;

			// 初期化
			m_action_view_obj_list[find_index].RequestFinish();
		}
		// 演出リクエスト
		m_action_view_obj_list[find_index].RequestPlaying();

		return find_index;
	}

	/// <summary>
	/// ActionViewに追加する描画情報を更新する
	/// </summary>
	/// <param name="_index">描画要素のインデックス</param>
	/// <param name="_position">座標</param>
	/// <param name="_text">追加情報テキスト</param>
	/// <param name="_icon">追加情報アイコンID</param>
	public void ActionView_Initialize(int _index, Vector3 _position, string _text, int _icon) {
		// 表示開始
		m_action_view_obj_list[_index].gameObject.SetActive(true);
		// ポジション更新
		m_action_view_obj_list[_index].transform.position = _position;
		// テキスト更新
		m_action_view_obj_list[_index].m_selfText.text = _text;
		// The width follows the text's preferred width while the height is kept, so the label box
		// fits the new string before the icon is aligned against it.
		m_action_view_obj_list[_index].m_selfText.rectTransform.sizeDelta = new Vector2(m_action_view_obj_list[_index].m_selfText.preferredWidth, m_action_view_obj_list[_index].m_selfText.rectTransform.sizeDelta.y);
		// アイコン更新
		if (_icon == -1) {
			// No icon: a zero size leaves only the text visible.
			m_action_view_obj_list[_index].m_selfIcon.rectTransform.sizeDelta = new Vector2(0.0f, 0.0f);
		} else if (_icon >= ACTION_VIEW_ICON_BUFF_KIND) {
			// Removes the buff offset added in TurnView_Add_ActionView to get the buff kind back.
			_icon -= ACTION_VIEW_ICON_BUFF_KIND;
			// アイコンの大きさを復元
			m_action_view_obj_list[_index].m_selfIcon.rectTransform.sizeDelta = new Vector2(64.0f, 64.0f);
			
#region ItemIconSelfShaderPattern更新
			// The buff sprite may be one region of a larger texture, so the whole texture is
			// assigned and the region is picked through uvRect.
			Sprite _buff_sprite = SelfData.m_buffSprites[((eBuffKind)_icon).GetIconSpriteIndex()];
			m_action_view_obj_list[_index].m_selfIcon.texture = _buff_sprite.texture;

			// textureRect is in pixels while uvRect takes 0 to 1 fractions, so each part is
			// divided by the texture size and clamped. Example: a 64 by 64 region at x 128, y 0 in
			// a 256 by 256 texture becomes 0.5, 0, 0.25, 0.25.
			Vector2 tex_size = new Vector2(_buff_sprite.texture.width, _buff_sprite.texture.height);
			Rect _rect = _buff_sprite.textureRect;
			_rect.Set(
				Mathf.Clamp01(_rect.x / tex_size.x),
				Mathf.Clamp01(_rect.y / tex_size.y),
				Mathf.Clamp01(_rect.width / tex_size.x),
				Mathf.Clamp01(_rect.height / tex_size.y)
			);
			m_action_view_obj_list[_index].m_selfIcon.uvRect = _rect;

			m_action_view_obj_list[_index].m_selfIcon.color = Color.white;
#endregion
		} else {
			// アイコンの大きさを復元
			m_action_view_obj_list[_index].m_selfIcon.rectTransform.sizeDelta = new Vector2(64.0f, 64.0f);
			// Other icon ids are drawn through ItemUIDataView. The size is reset to 64 because an
			// earlier use of the same pooled object may have set it to zero.
			ItemUIDataView.SetIconDataAtTexture(m_action_view_obj_list[_index].m_selfIcon, _icon, Color.white);
		}
		// Alignment runs in every branch, including the zero-size icon. The label is then left
		// fully transparent, and ActionView_Proc raises its alpha through the curve.
		ItemUIDataView.SetIconAlign(m_action_view_obj_list[_index].m_selfIcon.rectTransform, m_action_view_obj_list[_index].transform as RectTransform);

		// 透明化
		m_action_view_obj_list[_index].SetAlpha(0.0f);
	}

	/// <summary>
	/// ActionViewに追加する描画情報を更新する(経過時)
	/// </summary>
	/// <param name="_index">描画要素のインデックス</param>
	/// <param name="_rate">経過時間</param>
	/// <param name="_position">座標</param>
	public void ActionView_Proc(int _index, float _rate, Vector3 _position) {
		// _rate is the progress fed to both curves, and alpha and vertical rise are evaluated from
		// it on each call.
		m_action_view_obj_list[_index].SetAlpha(SelfData.m_actionViewAlphaCurve.Evaluate(_rate));
		RectTransform trans = m_action_view_obj_list[_index].transform as RectTransform;
		// Setting the position first and then offsetting anchoredPosition recomputes the rise from
		// the target point each frame instead of accumulating it.
		trans.position = _position;
		trans.anchoredPosition = new Vector2(trans.anchoredPosition.x, trans.anchoredPosition.y + ACTION_VIEW_DISTANCE_Y * SelfData.m_actionViewMoveCurve.Evaluate(_rate));
	}

	public void ActionView_Finish(int _index) {
		// 非表示にする
		m_action_view_obj_list[_index].RequestFinish();
	}

#region ヘッダーメッセージ
	// ヘッダーメッセージの表示状態
	public void HeaderMessage_SetActive(bool _active) {
		exObj[(int)eObject.HEADER_MESSAGE].SetActive(_active);
	}
	public bool HeaderMessage_GetActive() {
		return exObj[(int)eObject.HEADER_MESSAGE].activeInHierarchy;
	}

	// ヘッダーメッセージのアルファ値
	public void HeaderMessage_SetAlpha(float _alpha) {
		exCanvas[(int)eCanvas.HEADER_MESSAGE].alpha = _alpha;
	}
	public float HeaderMessage_GetAlpha() {
		return exCanvas[(int)eCanvas.HEADER_MESSAGE].alpha;
	}

	// 表示情報の設定
	public void HeaderMessage_Initialize(string _text, bool _alpha_reset) {
		// The CanvasGroup is fetched on first use and cached. HeaderMessage_SetAlpha and
		// HeaderMessage_GetAlpha read exCanvas directly, so they rely on this cache being filled
		// first.
		if (exCanvas[(int)eCanvas.HEADER_MESSAGE] == null) {
			exCanvas[(int)eCanvas.HEADER_MESSAGE] = exObj[(int)eObject.HEADER_MESSAGE].GetComponent<CanvasGroup>();
		}
		// The text object is found by tag on every call.
		GameObject.FindGameObjectWithTag("Battle/HeaderMessage/Text").GetComponent<Text>().text = _text;
		// アルファ値の設定
		if (_alpha_reset) {
			// With _alpha_reset false the current alpha is kept, so the text can change while the
			// message stays visible.
			HeaderMessage_SetAlpha(0.0f);
		}
	}
#endregion
#region コマンド
	// ボタンのnullチェック
	private void Command_CheckAlive() {
		// 必要なら、ボタン取得検索を行う
		if (CommandButtons == null) {
			// Runs only while CommandButtons is null, so the buttons under the command object are
			// gathered once, and buttons added later are not picked up.
			ButtonExtendHoldAnimation[] _input = exObj[(int)eObject.COMMAND].GetComponentsInChildren<ButtonExtendHoldAnimation>();
			int _input_length = _input.Length;
			CommandButtons = new ButtonExtendHoldAnimation[_input_length];
			for (int i = 0; i < _input_length; ++i) {
				CommandButtons[i] = _input[i];
			}
		}
	}

	// コマンドの表示状態
	public void Command_SetActive(bool _active) {
		exObj[(int)eObject.COMMAND].SetActive(_active);
	}
	// カーソルの表示状態
	public void Command_CursolSetActive(bool _active) {
		exObj[(int)eObject.COMMAND_CUROSOR].SetActive(_active);
	}

	// 初期表示情報の設定
	/// <param name="_first_select">初期選択肢</param>
	/// <param name="_kind">初期表示方法(0:状態リセットアニメーション 1:移動アニメーションのみ 2:移動アニメーションなし)</param>
	public void Command_Initialize(int _first_select, int _kind) {
		// Caches the command CanvasGroup that Command_SetAlpha and Command_GetAlpha use. Kinds
		// other than 0, 1 and 2 only fill the caches.
		if (exCanvas[(int)eCanvas.COMMAND] == null) {
			exCanvas[(int)eCanvas.COMMAND] = exObj[(int)eObject.COMMAND].GetComponent<CanvasGroup>();
		}
		// ボタンのnullチェック
		Command_CheckAlive();
		// 初期選択肢の設定
		if (_kind == 0) {
			// Only kind 0 sets a selection; kinds 1 and 2 clear the flash entries instead.
			Command_SelectState(_first_select);
		}
		// カーソルの設定
		switch (_kind) {
		case 0:
			// 透明化
			Command_SetAlpha(0.0f);
			break;
		case 1:
		case 2:
			// -1 maps to no button, so every command button is removed from the flash manager.
			Command_EntryFlashManager(-1);
			exObj[(int)eObject.COMMAND_CUROSOR].SetActive(false);
			// 位置の設定
			int _command_button_size = CommandButtons.Length;
			// Each button gets a pull animation request. Kind 1 then places it at its X move
			// position and kind 2 at its initial position, and the group is made opaque.
			for (int c = 0; c < _command_button_size; ++c) {
				CommandButtons[c].RequestPullAnimation();
				switch (_kind) {
				case 1:
					CommandButtons[c].SetPosition(CommandButtons[c].GetXMovePosition());
					break;
				case 2:
					CommandButtons[c].SetPosition(CommandButtons[c].GetInitPosition());
					break;
				}
			}
			// 透明度リセット
			Command_SetAlpha(1.0f);
			break;
		}
	}

	/// コマンドの選択表示状態
	/// <param name="_select">選択肢</param>
	public void Command_SelectState(int _select) {
		// With _inactive set to true, _is_active ^ _inactive is the negation of _is_active, so
		// RequestStatePush receives true only when the cursor was hidden before this call.
		bool _inactive = true;
		// The cursor state is read before the cursor is switched on, so the push request reflects
		// its state on entry.
		bool _is_active = exObj[(int)eObject.COMMAND_CUROSOR].activeInHierarchy;
		// カーソル非表示ならアニメーションは行わない
		if (!_is_active) {
			exObj[(int)eObject.COMMAND_CUROSOR].SetActive(true);
		}

		int e = CommandButtons.Length;
		// Selection numbers map to button types as an offset from BATTLE_COMMAND_NORMAL_ATTACK: 0
		// is that type, and each higher number is the next enum value. CommandButtons must already
		// be filled, because this method does not call Command_CheckAlive.
		eButtonUniqueType _select_type = (eButtonUniqueType)(_select + (int)eButtonUniqueType.BATTLE_COMMAND_NORMAL_ATTACK);
		for (int c = 0; c < e; ++c) {
			if (CommandButtons[c].UniqueType == _select_type) {
				// 状態のリクエスト
				CommandButtons[c].RequestStatePush(_is_active ^ _inactive);
				// Only the first button of that type gets the push request.
				break;
			}
		}

		// 点滅演出の収集
		Command_EntryFlashManager(_select);
		// キャンセルリクエスト解除
		Command_CursolAnimationCancel(false);
	}

	// コマンドボタンの数
	public int Command_GetLength() {
		// Fills the cache first, so the count is valid even before Command_Initialize has run.
		Command_CheckAlive();
		return CommandButtons.Length;
	}
	// コマンドボタンのインデックスを取得
	public int Command_GetIndex(int _type) {
		// ボタンのnullチェック
		Command_CheckAlive();
		eButtonUniqueType _compare_type = (eButtonUniqueType)(_type + (int)eButtonUniqueType.BATTLE_COMMAND_NORMAL_ATTACK);
		for (int i = 0, size = CommandButtons.Length; i < size; ++i) {
			if (CommandButtons[i].UniqueType == _compare_type) {
				return i;
			}
		}

		// Returns -1 when no button has the mapped type.
		return -1;
	}

	/// コマンドボタンの移動位置設定
	/// <param name="_index">インデックス</param>
	/// <param name="_rate">進行度</param>
	/// <param name="_isX">横移動か否か</param>
	/// <param name="_isShow">表示か否か</param>
	public void Command_ShowMovePositionX(int _index, float _rate, bool _isX, bool _isShow) {
		// Moves linearly from calc_basis by calc_add scaled by _rate: showing goes from the move
		// position to the initial one, and hiding goes the other way. Example: hiding on X at
		// _rate 0.25 puts the button a quarter of the way from its initial position to its X move
		// position. _rate is not clamped, and CommandButtons must already be filled.
		Vector2 calc_basis, calc_add;
		if (_isX) {
			if (_isShow) {
				calc_basis = CommandButtons[_index].GetXMovePosition();
				calc_add = CommandButtons[_index].GetInitPosition() - calc_basis;
			} else {
				calc_basis = CommandButtons[_index].GetInitPosition();
				calc_add = CommandButtons[_index].GetXMovePosition() - calc_basis;
			}
		} else {
			if (_isShow) {
				calc_basis = CommandButtons[_index].GetYMovePosition();
				calc_add = CommandButtons[_index].GetInitPosition() - calc_basis;
			} else {
				calc_basis = CommandButtons[_index].GetInitPosition();
				calc_add = CommandButtons[_index].GetYMovePosition() - calc_basis;
			}

		}
		CommandButtons[_index].SetPosition(calc_basis + calc_add * _rate);
	}

	/// コマンド全体のアルファ値設定
	/// <param name="_alpha">透明度</param>
	public void Command_SetAlpha(float _alpha) {
		exCanvas[(int)eCanvas.COMMAND].alpha = _alpha;
	}
	// コマンド全体のアルファ値の取得
	public float Command_GetAlpha() {
		return exCanvas[(int)eCanvas.COMMAND].alpha;
	}

	/// ボタンの暗転状態リクエスト
	/// <param name="_state">状態</param>
	/// <param name="_skip_index">スキップしたいインデックス</param>
	public void Command_SetDarkState(int _state, int _skip_index) {
		// ボタンのnullチェック
		Command_CheckAlive();
		// With _skip_index -1 the skip test is off and every button gets the state. Otherwise,
		// buttons of the mapped type are left as they are.
		eButtonUniqueType _skip_button_id = (eButtonUniqueType)(_skip_index + (int)eButtonUniqueType.BATTLE_COMMAND_NORMAL_ATTACK);
		int _length = Command_GetLength();
		for (int i = 0; i < _length; ++i) {
			if (_skip_index != -1 && CommandButtons[i].UniqueType == _skip_button_id) {
				continue;
			}
			GameObject selfOb = CommandButtons[i].gameObject;
			// Every command button needs a ButtonDarkState component for this lookup.
			ButtonDarkState _state_ctrl = selfOb.GetComponent<ButtonDarkState>();
			_state_ctrl.RequestChangeState(_state, false);
		}
	}

	// コマンドカーソルのキャンセルリクエスト
	private void Command_CursolAnimationCancel(bool _cancel) {
		// Uses the same lazy cache as Command_Initialize. The list controller is then searched for
		// under that canvas on each call.
		if (exCanvas[(int)eCanvas.COMMAND] == null) {
			exCanvas[(int)eCanvas.COMMAND] = exObj[(int)eObject.COMMAND].GetComponent<CanvasGroup>();
		}
		exCanvas[(int)eCanvas.COMMAND].GetComponentInChildren<ButtonItemListControll>().RequestChildAnimationCancel(_cancel);
	}

	// コマンドの点滅ボタンを登録する
	private void Command_EntryFlashManager(int _entry_index) {
		FlashManager _flash_ctrl = SingletonMonoBehaviour<FlashManager>.Instance;

		// 登録予定のボタンのみ登録
		int _button_length = CommandButtons.Length;
		eButtonUniqueType _command_index = (eButtonUniqueType)(_entry_index + (int)eButtonUniqueType.BATTLE_COMMAND_NORMAL_ATTACK);
		for (int i = 0; i < _button_length; ++i) {
			// Only buttons of the mapped type are added with the default flash kind, and every
			// other button is removed. A negative index therefore clears all command buttons from
			// the flash manager.
			if (_entry_index >= 0 && CommandButtons[i].UniqueType == _command_index) {
				_flash_ctrl.AddButton(CommandButtons[i].gameObject, (int)FlashManager.eKind.DEFAULT);
			} else {
				_flash_ctrl.RemoveButton(CommandButtons[i].gameObject, false);
			}
		}
	}
#endregion
#region 他の表示制御
	// バックボタン
	public void BackButton_SetActive(bool _active) {
		exObj[(int)eObject.BACK_BUTTON].SetActive(_active);
	}
	
	// 背面の暗転
	public void BG_BackHide_SetActive(bool _active) {
		exObj[(int)eObject.BG_BG_DARK].SetActive(_active);
	}
#endregion

#region ディレイ付きエフェクト制御
	/// <summary>
	/// エフェクトの生成から表示までをコールバック(戻り値をローカル変数に格納できないので、別関数で受け取り、引数を使いまわすことでローカル変数からのロードのように見せる)
	/// </summary>
	/// <param name="_result_method">ロード結果コールバック(引数は受け取りたい変数)</param>
	/// <param name="_name">エフェクトファイル名</param>
	/// <param name="_parent">親オブジェクト</param>
	/// <param name="_gui">UI用ならtrue</param>
	/// <param name="_pos">座標(UIの場合はアンカー)</param>
	/// <param name="_scale">スケール値</param>
	/// <param name="_layer_id">レイヤーID(呼び出し前に指定しているのでデフォルトで良い)</param>
	/// <param name="_aciton_id">アクションID(0がデフォルト)</param>
	/// <param name="_play_scale">再生スピード</param>
	/// <param name="_delay_time">合成する際のディレイ時間</param>
	/// <param name="_loop">ループかどうか</param>
	/// <param name="_play_after_destroy">消滅時に再生を行うかどうか</param>
	private void Effect_Create(
		System.Action<int> _result_method,
		string _name,
		Transform _parent,
		bool _gui,
		Vector3 _pos,
		Vector3 _scale,
		int _layer_id,
		int _aciton_id,
		float _play_scale,
		float _delay_time,
		bool _loop,
		bool _play_after_destroy //スキップされた時のため,基本消滅時にも再生する
		) {
		// Names starting with enemy_ go to the manager's enemy resource loader and all others to
		// the general one; Effect_GetPath applies the same test. The created effect's index comes
		// back through _result_method rather than as a return value.
		if (_name.StartsWith("enemy_")) {
			SingletonMonoBehaviour<SS6_EffectManager>.Instance.CreateEffectAtResourceEnemy(_result_method, (int)eEffect_Kind.NORMAL, _name, _parent, _gui, _pos, _scale, _layer_id, _aciton_id, _play_scale, _delay_time, _loop, _play_after_destroy);
		} else {
			SingletonMonoBehaviour<SS6_EffectManager>.Instance.CreateEffectAtResource(_result_method, (int)eEffect_Kind.NORMAL, _name, _parent, _gui, _pos, _scale, _layer_id, _aciton_id, _play_scale, _delay_time, _loop, _play_after_destroy);
		}
	}

	/// エフェクトの生成から表示までをイメージリソースから
	/// <param name="_eff_obj">エフェクト参照</param>
	/// <param name="_parent">親オブジェクト</param>
	/// <param name="_gui">UI用ならtrue</param>
	/// <param name="_pos">座標(UIの場合はアンカー)</param>
	/// <param name="_scale">スケール値</param>
	/// <param name="_layer_id">レイヤーID(呼び出し前に指定されているのでデフォルトで良い)</param>
	/// <param name="_aciton_id">アクションID(0がデフォルト)</param>
	/// <param name="_play_scale">再生スピード</param>
	/// <param name="_delay_time">合成する際のディレイ時間</param>
	/// <param name="_loop">ループかどうか</param>
	/// <param name="_play_after_destroy">消滅時に再生を行うかどうか</param>
	private int Effect_Create(
		GameObject _eff_obj,
		Transform _parent,
		bool _gui,
		Vector3 _pos,
		Vector3 _scale,
		int _layer_id,
		int _aciton_id,
		float _play_scale,
		float _delay_time,
		bool _loop,
		bool _play_after_destroy //スキップされた時のため,基本消滅時にも再生する
		) {
		// Instantiates a copy of the passed object for the manager and returns the manager's index
		// for it. That index is what the Effect_ methods below take.
		return SingletonMonoBehaviour<SS6_EffectManager>.Instance.Create((int)eEffect_Kind.NORMAL, Object.Instantiate(_eff_obj), _parent, _gui, _pos, _scale, _layer_id, _aciton_id, _play_scale, _delay_time, _loop, _play_after_destroy, false);
	}
	
	/// エフェクトの読み込み先を返す
	/// <param name="_name">エフェクト名</param>
	private string Effect_GetPath(string _name) {
		if (_name.StartsWith("enemy_")) {
			return SingletonMonoBehaviour<SS6_EffectManager>.Instance.GetLoadPath_AtEnemy(_name);
		}

		return SingletonMonoBehaviour<SS6_EffectManager>.Instance.GetLoadPath(_name);
	}

	/// カラー演出(暗色)のオンリクエスト
	/// <param name="_set_alpha">アルファ値を指定する場合は値を格納する</param>
	public void Effect_DarkOn(int _index, float _set_alpha = 0.8f) {
		Color dark_color = SelfData.EffectDarkColor;
		// Only the alpha of the configured dark color is replaced, and the default 0.8 applies
		// when no alpha is given.
		dark_color.a = _set_alpha;
		SingletonMonoBehaviour<SS6_EffectManager>.Instance.ColorOn(_index, (int)eEffect_Kind.NORMAL, Library_SpriteStudio6.KindOperationBlend.MIX, dark_color);
	}

	/// カラー演出(暗色)のオフリクエスト
	public void Effect_ColorOff(int _index) {
		SingletonMonoBehaviour<SS6_EffectManager>.Instance.ColorOff(_index, (int)eEffect_Kind.NORMAL);
	}

	/// レイヤーの使用順をリクエスト
	/// <param name="_order_count">上から何番目のオーダーか</param>
	public void Effect_OrderSet(int _index, int _order_count) {
		SingletonMonoBehaviour<SS6_EffectManager>.Instance.OrderSet(_index, (int)eEffect_Kind.NORMAL, _order_count);
	}

	/// アニメーションの変更
	/// <param name="_animation">再生するアニメーションの番号</param>
	/// <param name="_play_scale">再生するスピード</param>
	/// <param name="_loop">ループするかどうか</param>
	/// <param name="_after_restore">演出戻しの状態にするかどうか</param>
	public void Effect_Change(int _index, int _animation, float _play_scale, bool _loop, bool _after_restore) {
		SingletonMonoBehaviour<SS6_EffectManager>.Instance.ChangeAction(_index, (int)eEffect_Kind.NORMAL, _animation, _play_scale, _loop, _after_restore);
	}

	/// 透過度の変更
	/// <param name="_alpha">透過度</param>
	public void Effect_SetAlpha(int _index, float _alpha) {
		SingletonMonoBehaviour<SS6_EffectManager>.Instance.SetAlpha(_index, (int)eEffect_Kind.NORMAL, _alpha);
	}

	/// 再生スピードの変更
	/// <param name="_play_scale">再生スピード</param>
	public void Effect_SetPlayScale(int _index, float _play_scale) {
		SingletonMonoBehaviour<SS6_EffectManager>.Instance.SetPlayScale(_index, (int)eEffect_Kind.NORMAL, _play_scale);
	}
#endregion

#region ピンチ演出
	/// <summary>
	/// ピンチ演出コントローラの取得
	/// </summary>
	public RectPinchi Pinchi_GetController() {
		return PinchiCtrl;
	}

	/// ピンチ状態制御コルーチンの中止
	private void Pinchi_StopProc() {
		// コルーチン起動中でないなら中止をしない
		if (m_pinchi_coroutine == null) {
			return;
		}
		// 実行停止
		StopCoroutine(m_pinchi_coroutine);
		// Clearing the handle matters: Pinchi_ProcEndWait reports running from it alone, and a
		// coroutine stopped this way never reaches its own clearing at the end.
		m_pinchi_coroutine = null;
	}
	/// ピンチ演出の終了待機を行う
	private bool Pinchi_ProcEndWait() {
		return (m_pinchi_coroutine != null);
	}

	/// ピンチ状態制御リクエスト
	/// <param name="_level">表示レベル</param>
	/// <param name="_kind">発生元</param>
	/// <param name="_self_world_pos">実際の座標</param>
	public void Pinchi_RequestProc(int _level, int _kind, Vector3 _self_world_pos) {
		// 進行終了待機
		Pinchi_StopProc();
		// 開始
		m_pinchi_coroutine = StartCoroutine(Pinchi_ProcAsync(_level, _kind, _self_world_pos));
	}
	/// ピンチ状態制御
	private IEnumerator Pinchi_ProcAsync(int _level, int _kind, Vector3 _self_world_pos) {
		// スキルショット中断からの戻りだと座標が飛ぶため、座標情報を依存して計算する
		int pos_kind = _kind;
		// A restore request reuses the kind and world position of the previous zoom, so the
		// zoom-out centers where the zoom-in did. With no saved zoom (-1), kind 4 falls to the
		// screen center.
		if (m_pinchi_prevKind != -1 && _kind == PINCHI_KIND_RESTORE) {
			pos_kind = m_pinchi_prevKind;
			_self_world_pos = m_pinchi_prevPos;
		}

		// 中心点を設定
		switch (pos_kind) {
		case 0:
			// The world position becomes a viewport point, 0 to 1 on each axis, through the main
			// camera. Kinds outside 0 to 4 leave the current center unchanged.
			PinchiCtrl.SetCenterPositoonAtView(Camera.main.WorldToViewportPoint(_self_world_pos));
			break;
		case 1:
		case PINCHI_KIND_RESTORE:
			PinchiCtrl.SetCenterPositoonAtView(new Vector2(0.5f, 0.5f));
			break;
		case 2:
			PinchiCtrl.SetCenterPositoonAtView(new Vector2(0.5f, RESULT_UP_FADE_OUT_RATE));
			break;
		case 3:
			PinchiCtrl.SetCenterPositoonAtView(new Vector2(0.5f, 0.1f));
			break;
		}
		// The requested kind is saved rather than pos_kind, so during a restore the saved kind is
		// 4 until it is reset to -1 at the end.
		m_pinchi_prevKind = _kind;
		m_pinchi_prevPos = _self_world_pos;

		// 演出内容決定
		float proc_time = 0.0f;
		if (_kind == PINCHI_KIND_RESTORE) {
			// 元の値に戻す
			PinchiCtrl.SetZoomRate(1.0f);
			// Both durations scale with GetBattleSpeedRate. A zero or negative time skips the loop
			// and jumps straight to the final state.
			proc_time = SelfData.m_zoomOffTime * GetBattleSpeedRate();
		} else {
			// _level indexes both m_zoomValues and m_zoomTimes, so it must lie within both arrays.
			PinchiCtrl.SetZoomRate(SelfData.m_zoomValues[_level]);
			proc_time = SelfData.m_zoomTimes[_level] * GetBattleSpeedRate();
		}

		if (proc_time > 0.0f) {
			float end_time = proc_time + Time.time;
			float rate;

			// ピンチ状態制御
			while (true) {
				// rate counts up from 0 to 1 over proc_time. Example: with proc_time 0.5 and 0.2
				// elapsed, 0.3 remains, giving 0.6 and then 0.4 after the flip.
				rate = Mathf.Clamp01((end_time - Time.time) / proc_time);
				// The loop ends only once the remaining time reaches zero. The UpdatePinchi(1.0f)
				// after it then forces the end state, since the last frame's rate was below 1.
				if (rate <= 0.0f) {
					break;
				}
				rate = 1.0f - rate;
				PinchiCtrl.UpdatePinchi(rate);
				yield return null;
			}
		}

		// 状態修復
		PinchiCtrl.UpdatePinchi(1.0f);

		// 解除演出の場合は初期状態に戻す
		if (_kind == PINCHI_KIND_RESTORE) {
			// 座標状態保存を解除
			m_pinchi_prevKind = -1;

			// At the end of a restore the center returns to the default viewport point and the
			// zoom to 1, and the -1 set above stops the next restore from reusing this position.
			PinchiCtrl.SetCenterPositoonAtView(SelfData.DefaultZoomCenterViewPort);
			PinchiCtrl.SetZoomRate(1.0f);
			PinchiCtrl.UpdatePinchi(1.0f);
		}

		// Cleared only when the coroutine completes; an early stop relies on Pinchi_StopProc to
		// clear it.
		m_pinchi_coroutine = null;
	}
#endregion

#region 揺らし演出
	// 揺れを中止する
	private void Shake_StopProc() {
		// コルーチン起動中でないなら中止をしない
		if (m_shake_coroutine == null) {
			return;
		}
		// 実行停止
		StopCoroutine(m_shake_coroutine);
		m_shake_coroutine = null;
	}

	/// 揺れ演出の終了待機を行う
	private bool Shake_ProcEndWait() {
		return (m_shake_coroutine != null);
	}

	/// 揺らし演出リクエスト
	/// <param name="_shake_level">演出レベル</param>
	public void Shake_Proc(int _shake_level) {
		// 揺れ中の場合はスキップ
		if (Shake_ProcEndWait()) {
			// Unlike pinch requests, a shake request made while one is running is dropped instead
			// of restarting it.
			return;
		}
		// 開始
		m_shake_coroutine = StartCoroutine(Shake_ProcAsync(_shake_level));
	}
	/// 揺らし演出
	/// <param name="_shake_level">演出レベル</param>
	private IEnumerator Shake_ProcAsync(int _shake_level) {
		// バトルスピードによる処理の軽減を行う
		float proc_time = SelfData.m_shakeTimes[_shake_level] * GetBattleSpeedRate();
		// _shake_level indexes m_shakeTimes, m_shakeLevels and m_shakeCurveRepeatScales, and a
		// non-positive time skips the shake entirely.
		if (proc_time > 0.0f) {
			float end_time = proc_time + Time.time;
			int length = m_shake_targets.Length;
			float value = SelfData.m_shakeLevels[_shake_level];
			float scale = SelfData.m_shakeCurveRepeatScales[_shake_level];

			// 途中で移動される可能性があるので、現在の場所保持
			Vector3 vec = Vector3.zero;
			Vector3 add_vec = Vector3.zero;
			Vector3[] temp_positions = new Vector3[length];
			for (int i = 0; i < length; ++i) {
				// Base positions are captured once, so each frame sets base plus offset instead of
				// adding onto the previous frame's offset.
				temp_positions[i] = m_shake_targets[i].position;
			}

			float rate;
			while (true) {
				rate = Mathf.Clamp01((end_time - Time.time) / proc_time);
				if (rate <= 0.0f) {
					break;
				}
				// Only X moves: the offset is the level's amplitude times m_shakeCurve evaluated
				// through EvaluateRepeatCorrect with the level's repeat scale.
				rate = 1.0f - rate;
				// Xの移動値を設定
				add_vec.x = value * SelfData.m_shakeCurve.EvaluateRepeatCorrect(rate, scale);
				for (int i = 0; i < length; ++i) {
					vec = temp_positions[i] + add_vec;
					m_shake_targets[i].position = vec;
				}
				yield return null;
			}
			// When time runs out, targets return to the captured positions, so any move made to a
			// target by other code during the shake is overwritten.
			for (int i = 0; i < length; ++i) {
				m_shake_targets[i].position = temp_positions[i];
			}
		}
		m_shake_coroutine = null;
	}
#endregion
#region オーダーUI
	/// <summary>
	/// 行動順UI制御の状態確認
	/// </summary>
	private void OrderUI_CheckCtrl() {
		// Finds the order controller by tag once and keeps it for later calls.
		if (m_order_ui_ctrl != null) {
			return;
		}
		m_order_ui_ctrl = GameObject.FindGameObjectWithTag("Battle/Order/Parent").GetComponent<OrderUIController>();
	}

	/// <summary>
	/// UI位置の整列(速度)
	/// </summary>
	private void OrderUI_AlineSpeed() {
		OrderUI_CheckCtrl();
		// Speed alignment uses both sides' data; the order variant below also passes ActionOrders.
		m_order_ui_ctrl.AlineRequest_AllSpeed(this, PlayerDatas, EnemyDatas);
	}

	/// <summary>
	/// UI位置の整列(行動リスト)
	/// </summary>
	private void OrderUI_AlineOrder() {
		OrderUI_CheckCtrl();
		m_order_ui_ctrl.AlineRequest_AllOrder(this, PlayerDatas, EnemyDatas, ActionOrders);
	}
	
	// アルファ値設定
	public void OrderUI_SetCanvasAlpha(float _alpha) {
		OrderUI_CheckCtrl();
		m_order_ui_ctrl.SetCanvasAlpha(_alpha);
	}
#endregion

#region 敵選択UI
	/// <summary>
	/// 敵選択UI制御の初期化
	/// </summary>
	private void UI_Enemy_Initialize() {
		// カーソルオブジェクト検索
		m_ui_enemy_cursol = GameObject.FindGameObjectWithTag("Battle/EnemyUI/Cursol");
		// The cursor starts hidden, and both animation cancel states are set as for inactive.
		m_ui_enemy_cursol.SetActive(false);
		UI_Enemy_SetCursolAnimActive(false);
		UI_Enemy_SetAllCursolAnimActive(false);
	}

	// 敵選択UIの表示状態
	private void UI_Enemy_SetCursolActive(bool _active) {
		UI_Enemy_SetCursolAnimActive(_active);
		m_ui_enemy_cursol.SetActive(_active);
	}
	// 敵選択UIのアニメーション状態
	private void UI_Enemy_SetCursolAnimActive(bool _active) {
		bool _inactive = true;
		// _active ^ true is !_active, so switching the cursor animation on sends false to
		// RequestChildAnimationCancel and switching it off sends true.
		GameObject.FindGameObjectWithTag("Battle/EnemyUI/Space").GetComponent<ButtonItemListControll>().RequestChildAnimationCancel(_active ^ _inactive);
	}

	// 全体の敵カーソル表示状態
	private void UI_Enemy_SetAllCursolActive(bool _active) {
		bool _set;
		bool _is_active = false;
		for (int i = 0; i < exInt[(int)eInt.ENEMY_NUMBER]; ++i) {
			// A cursor is shown only for enemies that pass CheckSelectTargetEnable, and only when
			// _active is true. The loop bound is the enemy count in exInt, so EnemyDatas and
			// EnemyUIs must hold at least that many entries.
			_set = (_active && EnemyDatas[i].CheckSelectTargetEnable());
			EnemyUIs[i].SetCursolActive(_set);
			if (_set) {
				_is_active = true;
			}
		}
		// 枠内範囲全体のキャンセル表示状態切り替え
		UI_Enemy_SetAllCursolAnimActive(_is_active);
	}
	// 枠内範囲全体のアニメーションキャンセル表示状態切り替え
	private void UI_Enemy_SetAllCursolAnimActive(bool _active) {
		bool _inactive = true;
		// Applies the same negation, sent to ButtonArrowAnimation. The whole-area state is on only
		// when at least one enemy cursor was shown.
		GameObject.FindGameObjectWithTag("Battle/EnemyUI/Space").GetComponent<ButtonArrowAnimation>().SetProcCancelActive(_active ^ _inactive);
	}

	// 敵選択UIのアルファ値設定
	public void EnemyUI_SetAlpha(float _alpha) {
		exCanvas[(int)eCanvas.ENEMY_UI].alpha = _alpha;
	}
	public float EnemyUI_GetAlpha() {
		return exCanvas[(int)eCanvas.ENEMY_UI].alpha;
	}

	// 敵選択UIの参照番号
	public EnemyUIController EnemyUI_GetController(int _index) {
		return EnemyUIs[_index];
	}

	/// オーダー情報のリクエスト
	private void EnemyUI_RequestOrder() {
		for (int i = 0; i < exInt[(int)eInt.ENEMY_NUMBER]; ++i) {
			int _order = EnemyUI_GetOrderCount(i);
			// The order count runs in reverse of the loop position: with 3 enemies, i 0, 1 and 2
			// get 3, 2 and 1. The effect index is taken from EnemyEffs at the slot that
			// EnemyUI_GetOrderCount returns for i.
			Effect_OrderSet(EnemyEffs[_order], exInt[(int)eInt.ENEMY_NUMBER] - i);
		}
	}
#endregion
}
