/*
 * Sets up the opening of a battle turn, drives the in-battle skill list, and picks an action for
 * characters that fight on their own. TurnInitialize positions the enemy UI and player portraits,
 * then appends timed entries to ViewList in the order they should play. It finishes by choosing
 * the first turn type. The Skill_ methods share m_skill_tab_kind, m_skill_list_active and the
 * exInt slots: Skill_SetList fills the list for the character at exInt[1], and Skill_MainProc
 * reads input once per frame. Auto_CalcAction walks numbered steps through the Auto_ helpers and
 * leaves its choice in m_auto_action, m_auto_target and m_auto_skill_id for the public getters.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class BattleScene : BaseScene {

	/// <summary>
	/// Runs once when a battle begins. exInt[7] is used throughout as the enemy count, for
	/// EnemyUIs, EnemyDatas and EnemyEffs, and exInt[9] as the player count. Most visible changes
	/// are not made here but queued as ViewList entries, which take effect later in the order they
	/// were added.
	/// </summary>
	private void TurnInitialize() {
		SingletonMonoBehaviour<AudioManager>.Instance.SE_SetMuteParent(false);
		exBool[1] = true;	//矢印を見えるようにする
		exInt[10] = 0;	//ターンカウンタリセット

		LoadDataManager ldm = SingletonMonoBehaviour<LoadDataManager>.Instance;

		// Every duration queued below is multiplied by this rate, so zoom, fade, message and UI
		// timings all scale together.
		float battle_speed_rate = GetBattleSpeedRate();

		//GridLayoutGroupを一旦センターにするために無効にする
		GameObject.FindGameObjectWithTag("Battle/Player/Space").GetComponent<UnityEngine.UI.GridLayoutGroup>().enabled = false;
		// A GridLayoutGroup sets its children's positions while it is enabled, so both groups are
		// turned off first to keep the anchoredPosition offsets applied below.
		GameObject.FindGameObjectWithTag("Battle/EnemyUI/Space").GetComponent<UnityEngine.UI.GridLayoutGroup>().enabled = false;

		//表示位置調整　2体または3体
		if(exInt[7]==2 || exInt[7]==3) {
			// With 2 or 3 enemies only the first and last UI are moved, outward by twice the
			// correction; the middle one of three stays put. Example: with a correction of 10,
			// index 0 moves to x−20 and the last index to x+20.
			for(int i=0; i<exInt[7]; i++) {
				if(i!=0 && i!=exInt[7]-1) {continue;}

				RectTransform trans = (RectTransform)EnemyUIs[i].gameObject.transform;
				Vector2 pos =  trans.anchoredPosition;
				if(i==0) {
					pos.x -= SelfData.EnemyUIPositionCorrectX*2;
				} else {
					pos.x += SelfData.EnemyUIPositionCorrectX*2;
				}
				trans.anchoredPosition = pos;
			}
		}
		//表示位置調整　4体または5体
		if(exInt[7]>=4) {
			// With 4 or more enemies the even indices 0, 2 and 4 are raised by the Y correction.
			// With 5, indices 0, 1, 3 and 4 are also pulled toward the centre by X, X/2, X/2 and
			// X, and index 2 keeps its x. With exactly 4 enemies only the vertical shift applies.
			for(int i=0; i<exInt[7]; i++) {
				RectTransform trans = null;
				Vector2 pos;

				//1と3は共通移動
				if(i%2==0) {
					trans = (RectTransform)EnemyUIs[i].gameObject.transform;
					pos =  trans.anchoredPosition;
					pos.y += SelfData.EnemyUIPositionCorrectY;
					trans.anchoredPosition = pos;
				}

				//5体
				if(exInt[7]>=5 && i!=2) {
					trans = null;
					trans = (RectTransform)EnemyUIs[i].gameObject.transform;
					pos =  trans.anchoredPosition;

					switch(i) {
					case 0:
						pos.x += SelfData.EnemyUIPositionCorrectX;
						break;
					case 1:
						pos.x += SelfData.EnemyUIPositionCorrectX/2;
						break;
					case 3:
						pos.x -= SelfData.EnemyUIPositionCorrectX/2;
						break;
					case 4:
						pos.x -= SelfData.EnemyUIPositionCorrectX;
						break;
					}
					trans.anchoredPosition = pos;
				}
			}
		}

		//Player画像非表示先なので、ここで取得
		Vector3 set_pos = GameObject.FindGameObjectWithTag("Battle/Player/HideGuide").transform.position;
		// The target point is read once before the loop, so every player UI moves to the same
		// HideGuide position.
		for(int i = 0; i < exInt[9]; i++) {
			//チェンジした時いきなり大きさが変わる件
			PlayerUIs[i].RequestCharaImageChangeParent();
			PlayerUIs[i].RequestMoveUIToTarget( set_pos, 1f, true, true );
		}

		//敵の登場エフェクト表示
		GameObject enemy_space = UnityEngine.GameObject.FindGameObjectWithTag("Battle/Enemy/Space");
		// One slot per enemy. Each holds the handle returned by Effect_Create, and later ViewList
		// entries use that handle to play or fade the effect.
		EnemyEffs = new int[exInt[7]];
		for(int i = 0; i < exInt[7]; i++) {
			//エフェクトオブジェクトを敵の位置に作る　エンカウントの数だけ
			int id = EnemyDatas[i].GetSelfID();	//敵のid番号
			// The scale is column 11 of the enemy's m_enemy_i row divided by 100 on both x and y.
			// For example, a value of 150 gives a scale of 1.5 and 100 keeps the prefab's size.
			EnemyEffs[i] = Effect_Create(m_enemy_eff_objs[i],		//どの画像か
										 enemy_space.transform,		//親
										 true,
										 EnemyUIs[i].GetEnemyCreatePosition(),	//座標
										 new Vector3(ldm.m_enemy_i[id,11] /100f, ldm.m_enemy_i[id,11] /100f, 1f),
										 0, 0,
										 1f, 0f,
										 true, false);

			//エフェクト再生
			int time = ViewList.Count;
			ViewList.Add(new BattleViewData( 50,
											true,
											true));
			ViewList[time].EffectPlay_Setting(EnemyEffs[i]);
		}
		// The entry effects are already created, so the prefab references can be released.
		m_enemy_eff_objs = null;	//敵の登場エフェクト用Prefab保持を手放す

		//カメラ移動
		PinchiCtrl.SetCenterPositoonAtView(SelfData.DefaultZoomCenterViewPort);
		PinchiCtrl.SetZoomRate(SelfData.InitZoomRate);
		PinchiCtrl.UpdatePinchi(1f);

		//出現時に存在しない敵を隠す　エンカウントの数だけ
		for(int i = 0; i < exInt[7]; i++) {
			// The encounter index chooses the row of m_encount_enemy for the current m_encount_id.
			// Column 2 of that row is compared with 1 to decide whether the enemy is present from
			// the start.
			int id = EnemyDatas[i].GetEncountIndex();	//出現位置番号
			// An enemy that is present at the start keeps its effect and UI; any other is hidden
			// at once and set up as not yet summoned.
			if(ldm.m_encount_enemy[m_encount_id, id, 2] == 1) {continue;}	//出現時にすでに存在するか

			//敵のエフェクトを透明にして隠す
			int time = ViewList.Count;
			ViewList.Add(new BattleViewData( 53,
											true,
											true));
			// Both the alpha and the time are 0, so the effect becomes transparent at once rather
			// than fading.
			ViewList[time].EffectHideAlpha_Setting(EnemyEffs[i], 0f);

			//敵UI隠す
			time = ViewList.Count;
			ViewList.Add(new BattleViewData( VIEW_KIND_ENEMY_UI_HIDE_AT_INDEX,
											true,
											true));
			ViewList[time].EnemyUIHideAtIndex_Setting(i, 0f);

			//召喚モンスター用 出現時に存在しない場合は呼出してない状態から行う
			EnemyDatas[i].SummonSetup();
		}

		EnemyUI_RequestOrder();

		//敵初期非表示
		int t_time = ViewList.Count;
		// The whole enemy UI starts hidden; the EnemyUIShow entry queued last brings it back in.
		ViewList.Add(new BattleViewData( VIEW_KIND_ENEMY_UI_HIDE,
										true,
										true));
		ViewList[t_time].EnemyUIHide_Setting(0f);

		//カメラを少しズームさせる
		t_time = ViewList.Count;
		ViewList.Add(new BattleViewData( 1500,
										true,
										true));
		// Only the zoom part of this entry is active, with target rate 1 and a time scaled by the
		// battle speed; the two position options are off.
		ViewList[t_time].PinchiUpdate_Setting(SelfData.InitZoomTime*battle_speed_rate,
											false, Vector3.zero,
											true, 1f,
											false, Vector3.zero);

		//フェードインしていくように動きだす
		t_time = ViewList.Count;
		ViewList.Add(new BattleViewData( 11,
										false,
										true));
		ViewList[t_time].FadeOut_Setting(SelfData.InitFadeOutTime*battle_speed_rate,
					Color.black);

		//敵出現メッセージ
		t_time = ViewList.Count;
		ViewList.Add(new BattleViewData( 800,
										true,
										true));
		// The three message times are all scaled by the battle speed, so a faster battle also
		// shortens the time the header stays on screen.
		ViewList[t_time].HeaderMessage_Setting(LocaleTextNames.GetLocaleText(156),	//敵が現れた
											SelfData.MessageInTime*battle_speed_rate,
											SelfData.MessageShowTime*battle_speed_rate,
											SelfData.MessageOutTime*battle_speed_rate);

		//敵UI全体の表示
		t_time = ViewList.Count;
		ViewList.Add(new BattleViewData( 500,
										true,
										true));
		ViewList[t_time].EnemyUIShow_Setting(SelfData.EnemyUIInTime*battle_speed_rate);

		//----------------

		Situation_DataSetting();

		//ターン開始
		bool turn_change = false;
		// One pre-emptive enemy is enough to start with the wait turn instead of the normal loop.
		for(int i = 0; i < exInt[7]; i++) {
			// The loop stops at the first enemy whose m_enemy_b column 1 is true; the enemies
			// after it are not checked.
			if(ldm.m_enemy_b[EnemyDatas[i].GetSelfID(), 1] == true) {	//敵先制攻撃するエネミーか
				turn_change = true;
				break;
			}
		}
		if(turn_change == true) {
			RequestTurnChange(TURN_TYPE.TURN_WAIT, false);
		}
		else {
			RequestTurnChange(TURN_TYPE.TURN_LOOP, false);
		}
	}	

	/// <summary>
	/// Fetches the HardkeyCursolEntry from the canvas only the first time and resets it on every
	/// call. The canvas is hidden and the tab is set back to 0, so a later Skill_SetActive(true,
	/// true) opens fresh.
	/// </summary>
	private void Skill_Initialize() {
		if(m_skill_hard == null) {
			m_skill_hard = m_skillCanvas.GetComponent<HardkeyCursolEntry>();
		}
		m_skill_hard.Initialize();

		m_skillCanvas.SetActive(false);
		m_skill_list_active = false;
		m_skill_tab_kind = 0;
	}

	private bool Skill_CheckListActive() {
		return m_skill_list_active;
	}

	/// <summary>
	/// Closing, or opening with _new_create false, only toggles the canvas and leaves the current
	/// list as it is. A full rebuild happens only when opening with _new_create true.
	/// </summary>
	private void Skill_SetActive(bool _active, bool _new_create) {
		m_skill_list_active = _active;
		m_skillCanvas.SetActive(_active);

		//初期開始は真っ新の状態から描画しなおす
		if(_active == false || _new_create == false) {return;}
		//所持能力タブのままなら使用能力タブに戻す
		if(m_skill_tab_kind == 1) {
			// Called with the time skip on, so the tab-0 button animation finishes at once before
			// the list is rebuilt.
			Skill_ChangeTab(0, true);
		}

		// This call is only reached when _new_create is true, so the old list is always removed
		// before the new one is built.
		Skill_SetList(0, _new_create);
	}

	/// <summary>
	/// タブを変更する 0:使用能力 1:所持能力
	/// </summary>
	private void Skill_ChangeTab(int _tab, bool _time_skip) {
		//範囲調整
		if(_tab > 1) {_tab = 0;}
		// Values wrap around, so the Next/Prev handlers in Skill_MainProc cycle the tabs: 2
		// becomes 0 and −1 becomes 1. This method never changes m_skill_tab_kind or the list
		// itself.
		if(_tab < 0) {_tab = 1;}

		//処理
		eButtonUniqueType uty = (eButtonUniqueType)(3100 + _tab);
		// The tab button is found by unique type 3100 + _tab among the ButtonTabAnimation
		// components under the TabSpace object.
		GameObject go = GameObject.FindGameObjectWithTag("Battle/Option/Skill/TabSpace");
		ButtonTabAnimation[] anims = go.GetComponentsInChildren<ButtonTabAnimation>();
		int i;
		int len = anims.Length;

		//リセット段階でタイムスキップ
		if(_time_skip) {
			// Time cancel is turned on for every tab animation before the play and off again after
			// it, so a reset jumps straight to the end state.
			for(i = 0; i < len; i++) {
				anims[i].SetTimeCancel(true);
			}
		}

		//エフェクト再生
		for(i = 0; i < len; i++) {
			// Only the first animation whose UniqueType matches is played.
			if(anims[i].UniqueType != uty) {continue;}
			anims[i].ButtonProcPlaySECancel();
			break;
		}

		if(_time_skip) {
			for(i = 0; i < len; i++) {
				anims[i].SetTimeCancel(false);
			}
		}
	}

	/// <summary>
	/// Rebuilds the scroll list for the character at exInt[1]. ClearIndexs receives that
	/// character's SP and Silence state so each entry can be marked usable or not. _tab decides
	/// whether the active skill slots or the passive slots are read.
	/// </summary>
	private void Skill_SetList(int _tab, bool _remove) {
		LoadDataManager ldm = SingletonMonoBehaviour<LoadDataManager>.Instance;
		SaveDataManager svdm = SingletonMonoBehaviour<SaveDataManager>.Instance;
		int i;
		int id;

		m_skill_tab_kind = _tab;
		GameObject list_obj = GameObject.FindGameObjectWithTag("Battle/Option/Skill/ListContent");
		SkillUseScrollList scroll = list_obj.GetComponent<SkillUseScrollList>();
		if(_remove) {
			scroll.RemoveList();

			//エントリー切る
			list_obj.GetComponent<ButtonItemListControll>().RequestStopCoroutine();
		}
		// Stays −1 when every slot is empty, and that −1 is what the description view then
		// receives.
		int start_buddhy_id = -1;


		//リストに入れるスキルを登録　クリア時にスキル情報も渡し、使用可不可を設定させる
		scroll.ClearIndexs(true, PlayerDatas[exInt[1]].Status_GetSP(),
					PlayerDatas[exInt[1]].Buff_CheckActive(eBuffKind.Silence));
		switch(_tab) {
		//使用能力
		case 0:
			// Up to 7 active skill slots and 5 passive slots are read; -1 marks an empty slot, and
			// the first filled slot decides which description is shown first.
			for(i = 0; i < 7; i++) {
				id = PlayerDatas[exInt[1]].Skill_GetID( i );
				if(id == -1) {continue;}

				if(start_buddhy_id == -1) {start_buddhy_id = id;}
				scroll.SetIndexs( id );	//リストに入れるスキルを登録
			}
			break;
		//所持能力
		case 1:
			for(i = 0; i < 5; i++) {
				id = PlayerDatas[exInt[1]].Passive_GetID( i );
				if(id == -1) {continue;}

				if(start_buddhy_id == -1) {start_buddhy_id = id;}
				scroll.SetIndexs( id );	//リストに入れるスキルを登録
			}
			break;
		}
		// The selection is seeded with the first list entry. Because Skill_MainProc uses a skill
		// when the pressed entry equals exInt[8], one press on the first entry right after opening
		// uses it.
		exInt[8] = scroll.GetFirstIndex();
		//リスト描画
		scroll.CreateList(m_skill_tab_kind);

		//ハードキー登録処理
		StartCoroutine(Util.DelayMethodFrame(1, ()=>{
			list_obj.GetComponent<ButtonItemListControll>().ResetData();
		}));
		// The hard-key cursor gets the button set immediately, without the one-frame delay.
		m_skill_hard.SetBtns(0, 0, scroll.GetAllButtons());

		//テキスト系描画 開始時だけidはここで指定する
		Skill_SetListViewData(start_buddhy_id, scroll.GetListLength(), true);

		//スクロールバーの表示設定
		(list_obj.transform.parent.gameObject.GetComponent<ScrollRectCustom>()).SetVerticalScrollBarActive();
	}

	/// <summary>
	/// The length is stored so that later description updates from Skill_MainProc can pass it back
	/// without rebuilding the list.
	/// </summary>
	private void Skill_SetListViewData(int _id, int _list_length, bool _initialize) {
		m_skill_list_length = _list_length;
		SkillUIDataView.SetViewData(_initialize,
									GameObject.FindGameObjectWithTag("Battle/Skill/ViewSpace"),
									(m_skill_tab_kind == 1),
									_id, _list_length);
	}

	/// <summary>
	/// Called every frame while the skill list is open. A list press either selects an entry and
	/// shows its description, or uses it when it is pressed again. If there is no list press,
	/// gamepad buttons are turned into clicks and the unique button events switch tabs or close the
	/// list.
	/// </summary>
	private void Skill_MainProc() {
		LoadDataManager ldm = SingletonMonoBehaviour<LoadDataManager>.Instance;

		//ゲームパッドの全方位入力
		m_skill_hard.RequestListPorc(0, 0, ()=>{
				return GameObject.FindGameObjectWithTag("Battle/Option/Skill/ListContent").GetComponent<SkillUseScrollList>();
			}, false);

		//ボタンイベント(リスト)
		int button_event = SingletonMonoBehaviour<UIManager>.Instance.GetButtonEvent(eButtonActionType.List, true);
		if(button_event != -1) {

			//SP不足・沈黙時は使用不可
			int value_lost = ldm.Skill_GetLostSpValue(button_event);
			int index = exInt[1];
			bool use_skill = true;
			if(PlayerDatas[index].Status_GetSP() < value_lost
			   || PlayerDatas[index].Buff_CheckActive(eBuffKind.Silence) == true) {
				use_skill = false;
			}


			//生存チェック
			bool check_survival = ldm.Skill_CheckTargetDeadOnly(button_event);
			// For a skill that targets only the dead, use stays allowed only if at least one of
			// the exInt[9] players is not alive. Example: with all players alive, the skill cannot
			// be used.
			if(use_skill == true && check_survival == true) {
				use_skill = false;
				for(int i = 0; i < exInt[9]; i++) {
					if(PlayerDatas[i].CheckAlive() == false) {
						use_skill = true;
						break;
					}
				}
			}


			//最初に選んだときは別の音が鳴る
			if(exInt[8] != button_event) {
				//効果音再生
				SingletonMonoBehaviour<AudioManager>.Instance.SE_Play(AudioName.GetSeFileName(ConstantName.GetSE_Cursor(true)));
			}
			else if(m_skill_tab_kind == 0) {
				//効果音再生
				SingletonMonoBehaviour<AudioManager>.Instance.SE_Play(AudioName.GetSeFileName(ConstantName.GetSE_Cursor(false)));
			}

			//選択中の項目をもう一度押したら使用する
			if(use_skill == true && exInt[8] == button_event) {
				// Only tab 0 can use a skill; a repeat press on tab 1 does nothing after the
				// sound. A repeat press that is not allowed falls to the else branch and shows the
				// description again.
				if(m_skill_tab_kind == 0) {	//使用能力
					//ターゲットセレクトUI
					TargetSelect_UISetting(false, true,
										   ldm.Skill_CheckTargetEnemy(button_event),
										   ldm.Skill_CheckTargetSelfOnly(button_event),
										   ldm.m_skill_b[button_event, 0],
										   check_survival,
										   1, -1);
					//切り替え
					RequestTurnChange(TURN_TYPE.SEL_ORDER_START, false);
					// The list is closed with _new_create false, so it keeps its contents for when
					// it is reopened.
					Skill_SetActive(false, false);
				}
			}else {
				//選択項目の説明を表示
				exInt[8] = button_event;
				Skill_SetListViewData(button_event, m_skill_list_length, false);
			}

			// Button data is cleared before returning so the same press is not handled again next
			// frame.
			SingletonMonoBehaviour<UIManager>.Instance.ResetButtonData();
			return;
		}//button_event_end

		//Cross(×)ボタンで閉じれるようにする
		if(GamePadController.PUSH_CROSS_ONE()) {
			// Gamepad buttons do not act directly. They simulate a click on the canvas button, and
			// that click then comes back through the unique button event switch below.
			UIManager.RequestBtnClick(m_skillCanvas.transform.Find(SKILL_BACK_BTN_PATH).gameObject);
		}
		//L1,R1ボタンでタブ変更
		if(GamePadController.PUSH_L1_ONE()) {
			UIManager.RequestBtnClick(m_skillCanvas.transform.Find(SKILL_TAB_L_BTN_PATH).gameObject);
		}
		if(GamePadController.PUSH_R1_ONE()) {
			UIManager.RequestBtnClick(m_skillCanvas.transform.Find(SKILL_TAB_R_BTN_PATH).gameObject);
		}

		// ----------------------------------------------------------------

		//ボタンイベント(ボタン)
		int tab_num = -1;	//0:使用能力 1:所持能力
		// Next and Prev only pass a new tab to Skill_ChangeTab. The list is rebuilt by
		// Skill_SetList only through the Tab_0 and Tab_1 events.
		switch((eButtonUniqueType)SingletonMonoBehaviour<UIManager>.Instance.GetButtonEvent(eButtonActionType.Unique, false)) {
		case eButtonUniqueType.Menu_Back:	//戻る
			//リストコマンドを閉じる
			Skill_SetActive(false, false);
			break;
		case eButtonUniqueType.Menu_Common_Next:	//右へ切り替え
			Skill_ChangeTab(m_skill_tab_kind + 1, false);
			break;
		case eButtonUniqueType.Menu_Common_Prev:	//左へ切り替え
			Skill_ChangeTab(m_skill_tab_kind -1, false);
			break;
		case eButtonUniqueType.Menu_Common_Tab_0:	//タブ移動(0:使用能力 1:所持能力)
			tab_num = 0;
			break;
		case eButtonUniqueType.Menu_Common_Tab_1:	//タブ移動(0:使用能力 1:所持能力)
			tab_num = 1;
			break;
		default:
			break;
		}
		//判定 タブ移動(0:使用能力 1:所持能力)
		if(tab_num != -1) {
			//現在のタブと移動先のタブが一緒の場合は何もしない
			if(tab_num == m_skill_tab_kind) {return;}
			//リスト描画
			Skill_SetList(tab_num, true);
		}
	}

	/// <summary>
	/// _proc is the step number from Auto_CalcAction (11 to 13). Any other value returns false,
	/// which moves the search on to the next group.
	/// </summary>
	private bool Auto_BuffProc(int _proc, int _index) {
		switch(_proc) {
		case 11:	//使うかどうかのチェック
			return Auto_CheckUseBuf(_index);
		case 12:	//バフ持ってるか確認
			return Auto_CheckHaveSkill(_index, eSkillType.Buff);
		case 13:	//バフ使おうとしている
			return Auto_UseBufSkill(_index);
		}

		return false;
	}
	/// <summary>
	/// Reads the buff tendency of the actor in ActionOrders[_index]; m_player decides whether
	/// m_index points into PlayerDatas or EnemyDatas.
	/// </summary>
	private bool Auto_CheckUseBuf(int _index) {
		//確率検索
		int rate = 1;
		if(ActionOrders[_index].m_player == true){
			rate = PlayerDatas[ActionOrders[_index].m_index].GetBufIntend();
		}else {
			rate = EnemyDatas[ActionOrders[_index].m_index].GetBufIntend();
		}
		// A value of 0 is treated as 1, never use. Values 2 and 3 roll against constants whose
		// inline notes give 30 and 60 percent; values above 4 fall through to false.
		if(rate == 0) {rate = 1;}

		//いつ使うか
		switch(rate) {
		case 1:	//常に使わない
			return false;
		case 2:	//30%
			if(UnityEngine.Random.Range(0, 100) < TURN_VIEW_COROUTINE_COUNT) {	//30
				return true;
			}
			break;
		case 3:	//60%
			if(UnityEngine.Random.Range(0, 100) < TURN_EVENT_TALK_INIT) {	//60
				return true;
			}
			break;
		case 4:	//常に使う
			return true;
		}
		return false;
	}
	/// <summary>
	/// Targets the member of the actor's own side with the highest GetBattlePower, or the actor
	/// itself when the skill is self-only. A member wins only with power strictly above the current
	/// best, so ties keep the lower index. If no one exceeds MISS_DAMAGE, the result is false.
	/// </summary>
	private bool Auto_UseBufSkill(int _index, int _use_id = -1) {
		int skill_id = _use_id;
		if(skill_id == -1) {
			skill_id = Auto_GetUseSkillID(_index, eSkillType.Buff);
		}
		if(skill_id == -1) {
			return false;
		}

		//バフは戦闘力の一番高い相手に使う
		int value = MISS_DAMAGE;
		int target_index = -1;

		//味方敵分岐
		if(ActionOrders[_index].m_player == true){
			//自分単体なら自分を対象にする
			if(SingletonMonoBehaviour<LoadDataManager>.Instance.Skill_CheckTargetSelfOnly(skill_id) == true) {
				target_index = ActionOrders[_index].m_index;
			}
			//味方戦闘力確認
			else {
				for(int i = 0; i < exInt[9]; i++) {
					int power = PlayerDatas[i].GetBattlePower();
					if(value < power) {
						value = power;
						target_index = i;
					}
				}
			}
		}//if_end
		else {
			//自分単体なら自分を対象にする
			if(SingletonMonoBehaviour<LoadDataManager>.Instance.Skill_CheckTargetSelfOnly(skill_id) == true) {
				target_index = ActionOrders[_index].m_index;
			}
			//敵戦闘力確認
			else {
				for(int i = 0; i < exInt[7]; i++) {
					int power = EnemyDatas[i].GetBattlePower();
					if(value < power) {
						value = power;
						target_index = i;
					}
				}
			}
		}//else_end

		//ターゲット対象がいない場合
		if(target_index == -1) {
			return false;
		}


		//バフスキル
		Auto_SetAutoAction(1, target_index, skill_id);
		return true;
	}



	/// <summary>
	/// Handles steps 7 to 9: first whether any ally has a weakening buff, then whether a cure skill
	/// is held, then choosing a target.
	/// </summary>
	private bool Auto_CureProc(int _proc, int _index) {
		switch(_proc) {
		case 7:	//味方に状態異常
			return Auto_CheckBadStatus(_index);
		case 8:	//状態回復持ってるか
			return Auto_CheckHaveSkill(_index, eSkillType.Cure);
		case 9:	//状態回復使おうとしている
			return Auto_UseCureSkill(_index);
		}

		return false;
	}
	/// <summary>
	/// Returns true as soon as any member up to the side's count has a weakening buff; the members
	/// are not checked for being alive.
	/// </summary>
	private bool Auto_CheckBadStatus(int _index) {
		//味方敵分岐
		if(ActionOrders[_index].m_player == true){
			for(int i = 0; i < exInt[9]; i++) {
				if(PlayerDatas[i].Buff_CheckActiveWeak() == true) {
					return true;
				}
			}
		}//if_end
		else {
			for(int i = 0; i < exInt[7]; i++) {
				if(EnemyDatas[i].Buff_CheckActiveWeak() == true) {
					return true;
				}
			}
		}//else_end

		return false;
	}
	/// <summary>
	/// Targets the member of the actor's side with the most weakening buffs. Because value starts
	/// at −1, even a count of 0 beats it, so index 0 is chosen when nobody is weakened. Example:
	/// counts 0, 2, 2 give index 1.
	/// </summary>
	private bool Auto_UseCureSkill(int _index, int _use_id = -1) {
		int skill_id = _use_id;
		if(skill_id == -1) {
			skill_id = Auto_GetUseSkillID(_index, eSkillType.Cure);
		}
		if(skill_id == -1) {
			return false;
		}

		//デバフ状態を見て調べる
		int value = -1;
		int target_index = -1;

		//味方敵分岐
		if(ActionOrders[_index].m_player == true){
			//デバフ数確認
			for(int i = 0; i < exInt[9]; i++) {
				int count = PlayerDatas[i].Buff_GetWeakCount();
				if(value < count) {
					value = count;
					target_index = i;
				}
			}
		}//if_end
		else {
			//デバフ数確認
			for(int i = 0; i < exInt[7]; i++) {
				int count = EnemyDatas[i].Buff_GetWeakCount();
				if(value < count) {
					value = count;
					target_index = i;
				}
			}
		}//else_end

		//ターゲット対象がいない場合
		if(target_index == -1) {
			return false;
		}


		//デバフ回復をスキル
		Auto_SetAutoAction(1, target_index, skill_id);
		return true;
	}


	/// <summary>
	/// Steps 15 to 17 rely on m_auto_target, which step 14 of Auto_CalcAction has already set
	/// through Auto_SelectTarget.
	/// </summary>
	private bool Auto_DispelProc(int _proc, int _index) {
		switch(_proc) {
		case 15:	//ターゲットが強化されているか
			return Auto_CheckTargetBuf(_index);
		case 16:	//所持能力チェック
			return Auto_CheckHaveSkill(_index, eSkillType.Dispel);
		case 17:	//判定
			return Auto_UseDispelSkill(_index);
		}

		return false;
	}
	private bool Auto_CheckTargetBuf(int _index) {
		int target = m_auto_target;
		// The target belongs to the opposite side from the actor, so a player actor checks an
		// enemy and an enemy actor checks a player.
		if(ActionOrders[_index].m_player == false){
			return PlayerDatas[target].Buff_CheckActiveStrength();
		}else {
			return EnemyDatas[target].Buff_CheckActiveStrength();
		}
	}
	/// <summary>
	/// No skill id can be passed in here, and no target is searched for; the stored m_auto_target
	/// is used as it is.
	/// </summary>
	private bool Auto_UseDispelSkill(int _index) {
		int skill_id = Auto_GetUseSkillID(_index, eSkillType.Dispel);
		if(skill_id == -1) {
			return false;
		}

		Auto_SetAutoAction(1, m_auto_target, skill_id);
		return true;
	}


	/// <summary>
	/// Steps 18 to 20 follow the same check, have and use order as the other groups and aim at the
	/// stored m_auto_target.
	/// </summary>
	private bool Auto_DisturbProc(int _proc, int _index) {
		switch(_proc) {
		case 18:	//状態異常使うかどうか
			return Auto_CheckUseDisturb(_index);
		case 19:	//状態異常持ってるか
			return Auto_CheckHaveSkill(_index, eSkillType.Jamning);
		case 20:	//状態異常使おうとしている
			return Auto_UseDisturbSkill(_index);
		}

		return false;
	}
	/// <summary>
	/// Same tendency table as the buff check: 0 counts as 1 (never), 2 and 3 roll against the same
	/// two constants, and 4 always uses.
	/// </summary>
	private bool Auto_CheckUseDisturb(int _index) {
		//確率検索
		int rate = 1;
		if(ActionOrders[_index].m_player == true){
			rate = PlayerDatas[ActionOrders[_index].m_index].GetDisturbIntend();
		}else {
			rate = EnemyDatas[ActionOrders[_index].m_index].GetDisturbIntend();
		}
		if(rate == 0) {rate = 1;}

		//いつ使うか
		switch(rate) {
		case 1:	//常に使わない
			return false;
		case 2:	//30%
			if(UnityEngine.Random.Range(0, 100) < TURN_VIEW_COROUTINE_COUNT) {	//30
				return true;
			}
			break;
		case 3:	//60%
			if(UnityEngine.Random.Range(0, 100) < TURN_EVENT_TALK_INIT) {	//60
				return true;
			}
			break;
		case 4:	//常に使う
			return true;
		}
		return false;
	}
	private bool Auto_UseDisturbSkill(int _index) {
		int skill_id = Auto_GetUseSkillID(_index, eSkillType.Jamning);
		if(skill_id == -1) {
			return false;
		}

		Auto_SetAutoAction(1, m_auto_target, skill_id);
		return true;
	}



	/// <summary>
	/// Here the skill ownership check (step 4) comes before the tendency check (step 5), the
	/// reverse of the buff and disturb groups.
	/// </summary>
	private bool Auto_RecovaryProc(int _proc, int _index) {
		switch(_proc) {
		case 4:	//回復スキル保持しているか
			return Auto_CheckHaveSkill(_index, eSkillType.Recovary);
		case 5:	//体力確認
			return Auto_CheckRecovaryIntend(_index);
		case 6:	//使った時の判定
			return Auto_UseRecoverySkill(_index);
		}

		return false;
	}
	/// <summary>
	/// Compares the tendency with m_auto_battleSituation, which step 0 of Auto_CalcAction computed
	/// earlier in the same search.
	/// </summary>
	private bool Auto_CheckRecovaryIntend(int _index) {
		//フラグ確認
		int rate = 1;
		if(ActionOrders[_index].m_player == true){
			rate = PlayerDatas[ActionOrders[_index].m_index].GetRecovaryIntend();
		}else {
			rate = EnemyDatas[ActionOrders[_index].m_index].GetRecovaryIntend();
		}
		if(rate == 0) {rate = 1;}

		//状況から判断
		switch(rate) {
		case 1:
			// Higher intend values heal sooner: 1 needs situation 3 (someone at 30% or less), 2
			// needs 50% or less, 3 needs 70% or less; any other value never heals.
			return (m_auto_battleSituation >= 3);
		case 2:
			return (m_auto_battleSituation >= 2);
		case 3:
			return (m_auto_battleSituation >= 1);
		}

		return false;
	}
	/// <summary>
	/// A self-only skill targets the actor whatever its HP. Otherwise only living members are
	/// compared. Example: rates 0.6, 0.4 and 0.8 give index 1, and all rates above 0.7 give false.
	/// </summary>
	private bool Auto_UseRecoverySkill(int _index, int _use_id = -1) {
		int skill_id = _use_id;
		if(skill_id == -1) {
			skill_id = Auto_GetUseSkillID(_index, eSkillType.Recovary);
		}
		if(skill_id == -1) {
			return false;
		}

		//体力確認
		int target_index = -1;
		float rate = 100f;

		//味方敵分岐
		if(ActionOrders[_index].m_player == true){
			//自分単体なら自分を対象にする
			if(SingletonMonoBehaviour<LoadDataManager>.Instance.Skill_CheckTargetSelfOnly(skill_id) == true) {
				target_index = ActionOrders[_index].m_index;
			}
			//味方体力確認
			else {
				for(int i = 0; i < exInt[9]; i++) {
					if(PlayerDatas[i].CheckAlive() == false) {continue;}

					float r = PlayerDatas[i].Status_GetHpRate();
					// Allies above 70% HP are never healing targets; among the rest the lowest
					// rate wins, and the start value of 100 lets the first eligible member always
					// be taken.
					if(r > 0.7f) {continue;}
					if(r < rate) {
						rate = r;
						target_index = i;
					}
				}
			}
		}//if_end
		else {
			//自分単体なら自分を対象にする
			if(SingletonMonoBehaviour<LoadDataManager>.Instance.Skill_CheckTargetSelfOnly(skill_id) == true) {
				target_index = ActionOrders[_index].m_index;
			}
			//敵体力確認
			else {
				for(int i = 0; i < exInt[7]; i++) {
					if(EnemyDatas[i].CheckAlive() == false) {continue;}

					float r = EnemyDatas[i].Status_GetHpRate();
					//割合が七割を切っていないと使わない
					if(r > 0.7f) {continue;}
					if(r < rate) {
						rate = r;
						target_index = i;
					}
				}
			}
		}//else_end

		//ターゲット対象がいない場合
		if(target_index == -1) {
			return false;
		}


		//回復スキル
		Auto_SetAutoAction(1, target_index, skill_id);
		return true;
	}


	/// <summary>
	/// Steps 1 to 3 make revival the first priority after the situation has been assessed.
	/// </summary>
	private bool Auto_RevivalProc(int _proc, int _index) {
		switch(_proc) {
		case 1:	//生存していないか
			return Auto_CheckDead(_index);
		case 2:	//蘇生スキル修得しているか
			return Auto_CheckHaveSkill(_index, eSkillType.Revival);
		case 3:	//使おうとしている
			return Auto_UseRevivalSkill(_index);
		}

		return false;
	}
	//死んだ奴がいるか確認
	private bool Auto_CheckDead(int _index) {
		//自分のIndexを控えておく
		int my_index = ActionOrders[_index].m_index;

		//味方敵分岐
		if(ActionOrders[_index].m_player == true){
			// On the player side only the actor itself is skipped; the summon exclusion applies to
			// enemies only.
			for(int i = 0; i < exInt[9]; i++){
				if(my_index == i) {continue;}
				if(PlayerDatas[i].CheckAlive() == false) {
					return true;
				}
			}
		}//if_end
		else {
			for(int i = 0; i < exInt[7]; i++){
				// The actor itself and summoned monsters are never counted as revive candidates.
				if(my_index == i) {continue;}
				//召喚モンスターは対象外
				if(EnemyDatas[i].CheckAlive() == false && EnemyDatas[i].CheckSummon() == false) {
					return true;
				}
			}
		}//else_end

		return false;
	}
	//蘇生させる相手を選ぶ
	private bool Auto_UseRevivalSkill(int _index, int _use_id = -1) {
		//所持能力確認
		int skill_id = _use_id;
		if(skill_id == -1) {
			skill_id = Auto_GetUseSkillID(_index, eSkillType.Revival);
		}
		if(skill_id == -1) {
			return false;
		}


		int my_index = ActionOrders[_index].m_index;
		//戦闘力
		int value = -99999;
		int target_index = -1;

		//味方敵分岐
		if(ActionOrders[_index].m_player == true){
			for(int i = 0; i < exInt[9]; i++) {
				if(my_index == i) {continue;}
				if(PlayerDatas[i].CheckAlive() == false) {
					int power = PlayerDatas[i].GetBattlePower();
					//現在最大より大きいか
					if(value < power) {
						value = power;
						target_index = i;
					}
				}
			}
		}//if_end
		else {
			for(int i = 0; i < exInt[7]; i++) {
				if(my_index == i) {continue;}
				//召喚モンスターは対象外
				if(EnemyDatas[i].CheckAlive() == false && EnemyDatas[i].CheckSummon() == false) {
					int power = EnemyDatas[i].GetBattlePower();
					//現在最大より大きいか
					if(value < power) {
						value = power;
						target_index = i;
					}
				}
			}
		}//else_end

		//ターゲット対象がいない場合
		if(target_index == -1) {
			return false;
		}

		//蘇生スキル
		Auto_SetAutoAction(1, target_index, skill_id);
		return true;
	}

	//指定スキルを持っているか確認
	private bool Auto_CheckHaveSkill(int _index, eSkillType _e) {
		// Both lookups pass m_speed_add_ac_cancel, which Auto_CalcAction sets at its start, so
		// these helpers reflect the flag of the current search.
		if(ActionOrders[_index].m_player == true){
			return PlayerDatas[ActionOrders[_index].m_index].Skill_CheckHaveType(this, _e, m_speed_add_ac_cancel);
		}
		return EnemyDatas[ActionOrders[_index].m_index].Skill_CheckHaveType(this, _e, m_speed_add_ac_cancel);
	}
	//持っている指定種類のスキルを取得
	private int Auto_GetUseSkillID(int _index, eSkillType _e) {
		if(ActionOrders[_index].m_player == true){
			return PlayerDatas[ActionOrders[_index].m_index].Skill_GetUseSkillID(this, _e, m_speed_add_ac_cancel);
		}
		return EnemyDatas[ActionOrders[_index].m_index].Skill_GetUseSkillID(this, _e, m_speed_add_ac_cancel);
	}
	/// <summary>
	/// The three getters return what the last Auto_CalcAction left behind, so they are meaningful
	/// only after it has run for the current actor.
	/// </summary>
	public int Auto_GetAction() {
		return m_auto_action;
	}
	public int Auto_GetTarget() {
		return m_auto_target;
	}
	public int Auto_GetSkillID() {
		return m_auto_skill_id;
	}
	/// <summary>
	/// Action 1 is stored as 0 and only the normal-attack flag tells the two apart: 0 means normal
	/// attack, 1 means skill use.
	/// </summary>
	private void Auto_SetAutoAction(int _action, int _target_index, int _skill_id) {
		// The flag is true only for action 0. When the guard step sets m_auto_action to 2
		// directly, this method is not called, and the flag, target and skill id keep their
		// earlier values.
		m_auto_normal_attack = (_action == 0);
		if(_action == 1) {_action = 0;}
		m_auto_action = _action;
		m_auto_target = _target_index;
		m_auto_skill_id = _skill_id;
	}
	public bool Auto_GetNormalAttack() {
		return m_auto_normal_attack;
	}

	/// <summary>
	/// Runs a numbered step machine: i is the current step, and within a group each true result
	/// moves to the next step. The third step ends the search, and any false result jumps to the
	/// first step of the next group. The normal-attack case always ends the loop, so it cannot run
	/// forever.
	/// </summary>
	private void Auto_CalcAction(int _index, bool _speed_add_ac_cancel, bool _fix_reset = false) {
		int i = 0;
		bool check = false;

		// Stored before anything else so that Auto_ActionFix and the skill lookups both see this
		// call's value.
		m_speed_add_ac_cancel = _speed_add_ac_cancel;
		// A fixed action, when present, replaces the whole priority search.
		if(Auto_ActionFix(_index, _fix_reset) == true) {
			return;
		}

		// Reset so the situation steps below start from the calmest grade.
		m_auto_battleSituation = 0;

		//上から順に入っていく
		while(check == false) {
			switch(i) {
			//状況把握
			case 0:
				// Situation is graded from worst to mildest: 3 when any living ally is at or below
				// 30% HP, else 2 at 50%, else 1 at 70%, else it stays 0. Example: allies at 65%
				// and 90% give 1.
				Auto_CalcSituation(_index, 0.3f, 3);
				// Each finer check runs only while the situation is still 0, so the first
				// threshold that matches decides the grade.
				if (m_auto_battleSituation == 0 ) {
					Auto_CalcSituation(_index, 0.5f, 2);
				}
				if (m_auto_battleSituation == 0 ) {
					Auto_CalcSituation(_index, 0.7f, 1);
				}
				i = 1;
				break;
			//蘇生
			case 1:
			case 2:
			case 3:
				if(Auto_RevivalProc(i, _index) == true) {
					switch(i) {
					case 1:
						i = 2;
						break;
					case 2:
						i = 3;
						break;
					case 3:
						check = true;
						break;
					}
				}
				else {i = 4;}
				break;
			//回復
			case 4:
			case 5:
			case 6:
				if(Auto_RecovaryProc(i, _index) == true) {
					switch(i) {
					case 4:
						i = 5;
						break;
					case 5:
						i = 6;
						break;
					case 6:
						check = true;
						break;
					}
				}
				else {i = 7;}
				break;
			//弱体回復
			case 7:
			case 8:
			case 9:
				if(Auto_CureProc(i, _index) == true) {
					switch(i) {
					case 7:
						i = 8;
						break;
					case 8:
						i = 9;
						break;
					case 9:
						check = true;
						break;
					}
				}
				else {i = 10;}
				break;
			//防御
			case 10:
				// Guarding is skipped when m_speed_add_ac_cancel is set.
				if(m_speed_add_ac_cancel == false && Auto_CheckGuard(_index) == true) {
					// Only m_auto_action changes here; see the note on Auto_SetAutoAction for the
					// values left over.
					m_auto_action = 2;
					check = true;
				}
				else {i = 11;}
				break;
			//強化
			case 11:
			case 12:
			case 13:
				if(Auto_BuffProc(i, _index) == true) {
					switch(i) {
					case 11:
						i = 12;
						break;
					case 12:
						i = 13;
						break;
					case 13:
						check = true;
						break;
					}
				}
				else {i = 14;}
				break;
			//ターゲット選択
			case 14:
				// The target chosen here is reused by the dispel and disturb groups, which read
				// m_auto_target, so it must be picked before case 15.
				Auto_SelectTarget(_index);
				// Runs every time the search gets this far, even when the following groups end up
				// not being used.
				i = 15;
				break;
			//強化解除
			case 15:
			case 16:
			case 17:
				if(Auto_DispelProc(i, _index) == true) {
					switch(i) {
					case 15:
						i = 16;
						break;
					case 16:
						i = 17;
						break;
					case 17:
						check = true;
						break;
					}
				}
				else {i = 18;}
				break;
			//状態異常
			case 18:
			case 19:
			case 20:
				if(Auto_DisturbProc(i, _index) == true) {
					switch(i) {
					case 18:
						i = 19;
						break;
					case 19:
						i = 20;
						break;
					case 20:
						check = true;
						break;
					}
				}
				else {i = AUTO_PROC_ATTACK;}
				break;
			//攻撃スキル使用
			case AUTO_PROC_ATTACK:
				if(Auto_UseAttackSkill(_index) == true) {
					check = true;
				}
				else {i = AUTO_PROC_OTHER;}
				break;
			//通常攻撃
			case AUTO_PROC_OTHER:
				// Stays −1 if the getter returns it; the call below then stores that as the skill
				// id with action 0.
				int normal_id = -1;
				if(ActionOrders[_index].m_player == true){
					normal_id = PlayerDatas[ActionOrders[_index].m_index].Skill_GetNormalID();
				}
				else {
					normal_id = EnemyDatas[ActionOrders[_index].m_index].Skill_GetNormalID();
				}
				// The normal attack reuses whatever target case 14 stored, since this case is only
				// reached after it.
				Auto_SetAutoAction(0, m_auto_target, normal_id);
				check = true;
				break;
			}
		}	//while_end
	}

	/// <summary>
	/// Scans the actor's own side. The first living member at or below _rate sets the grade and
	/// returns. Dead members are skipped, so a fallen ally never raises the grade.
	/// </summary>
	private void Auto_CalcSituation(int _index, float _rate, int _situation_count) {
		if(ActionOrders[_index].m_player == true){
			for(int j = 0; j < exInt[9]; j++) {
				if(PlayerDatas[j].CheckAlive() == false) {continue;}
				if(PlayerDatas[j].Status_GetHpRate() <= _rate) {
					m_auto_battleSituation = _situation_count;
					return;
				}
			}
		}
		else {
			for(int j = 0; j < exInt[7]; j++) {
				if(EnemyDatas[j].CheckAlive() == false) {continue;}
				if(EnemyDatas[j].Status_GetHpRate() <= _rate) {
					m_auto_battleSituation = _situation_count;
					return;
				}
			}
		}
	}

	/// <summary>
	/// 0 counts as 1 (never), 2 guards on a 20% roll, and 3 guards on a 50% roll only at 15% HP or
	/// less. There is no case 4, so 4 and any higher value never guard.
	/// </summary>
	private bool Auto_CheckGuard(int _index) {
		//確率検索
		int rate = 1;
		if(ActionOrders[_index].m_player == true){
			rate = PlayerDatas[ActionOrders[_index].m_index].GetGuardIntend();
		}else {
			rate = EnemyDatas[ActionOrders[_index].m_index].GetGuardIntend();
		}
		// A value of 0 is treated as 1, never guard; 3 guards half the time only at 15% HP or
		// less.
		if(rate == 0) {rate = 1;}

		//いつ使うか
		switch(rate) {
		case 1:	//常に使わない
			return false;
		case 2:	//20%
			if(UnityEngine.Random.Range(0, 100) < 20) {
				return true;
			}
			break;
		case 3:	//体力15%以下で50%
			float hp;
			if(ActionOrders[_index].m_player == true){
				hp = PlayerDatas[ActionOrders[_index].m_index].Status_GetHpRate();
			}else {
				hp = EnemyDatas[ActionOrders[_index].m_index].Status_GetHpRate();
			}
			// The HP check comes first, so no roll is made while the actor is above 15% HP.
			if(hp <= 0.15f && UnityEngine.Random.Range(0, 100) < 50) {
				return true;
			}
			break;
		}
		return false;
	}
}
