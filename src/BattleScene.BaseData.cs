/*
 * Holds the battle screen's option-panel and player-cursor helpers, plus the per-combatant
 * BaseData record and the battle math that runs on it. The option panel's parts are found by tag
 * and cached in fields, OptionButtons and exCanvas[6], so UI_Option_Initialize and
 * Option_Initialize must run before the setters that use them. Pressing auto or speed flips a flag
 * or steps a counter, then redraws the button by moving its RawImage UV; speed also rescales enemy
 * effect playback. BaseData keeps HP, SP, action choice and target bitmasks. Static Calc_ methods
 * work out hit, death and heal amounts from an attacker and a target, and instance methods such as
 * CalcDamage and CalcRevival apply them and queue TurnView updates on the scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class BattleScene : BaseScene
{
    /// <summary>
    /// Maps a slot index to an order value. The mapping depends on exInt[7], which
    /// EnemyUI_ChangePlayScale also uses as the loop bound over EnemyEffs. Any exInt[7] outside
    /// 1..5, or an index outside the listed cases, falls through and yields 0.
    /// </summary>
    private int EnemyUI_GetOrderCount(int _index)
    {
        int order = 0;
        // For 1 or 2 the index maps to itself. For 3, indexes 0 and 1 swap (0→1, 1→0, 2→2). For 5,
        // index 0→2, 1→0, 2→4, 3→1 and 4→3.
        switch (this.exInt[7])
        {
            case 1:
            case 2:
                order = _index;
                break;
            case 3:
                switch (_index)
                {
                    case 0:
                        order = 1;
                        break;
                    case 1:
                        order = 0;
                        break;
                    case 2:
                        order = 2;
                        break;
                }
                break;
            case 4:
                switch (_index)
                {
                    case 0:
                        order = 0;
                        break;
                    case 1:
                        order = 2;
                        break;
                    case 2:
                        order = 1;
                        break;
                    case 3:
                        order = 3;
                        break;
                }
                break;
            case 5:
                switch (_index)
                {
                    case 0:
                        order = 2;
                        break;
                    case 1:
                        order = 0;
                        break;
                    case 2:
                        order = 4;
                        break;
                    case 3:
                        order = 1;
                        break;
                    case 4:
                        order = 3;
                        break;
                }
                break;
        }
        return order;
    }

    private void EnemyUI_ChangePlayScale()
    {
        // The scale is the reciprocal of the enemy speed rate, so effects slow as the rate grows.
        // For example, a rate of 2 gives a scale of 0.5.
        float scale = 1f / this.GetBattleSpeedRate_AtEnemy();
        // Covers the first exInt[7] entries of EnemyEffs, so that array must hold at least that
        // many effects.
        for (int i = 0; i < this.exInt[7]; i++)
        {
            this.Effect_SetPlayScale(this.EnemyEffs[i], scale);
        }
    }

    /// <summary>
    /// Every lookup here is by tag. If no object carries a tag, FindGameObjectWithTag returns null
    /// and the chained call throws, so each tag must exist in the scene when this runs.
    /// </summary>
    private void UI_Option_Initialize()
    {
        this.m_option_back_hide = GameObject.FindGameObjectWithTag("Battle/Option/BackHide").gameObject.GetComponent<Image>();
        this.m_option_back_btn = GameObject.FindGameObjectWithTag("Battle/Option/BackButton").gameObject.GetComponent<Image>();
        this.m_option_ui_auto = GameObject.FindGameObjectWithTag("Battle/Button/Option/Auto_2").GetComponent<RawImage>();
        this.m_option_ui_escape = GameObject.FindGameObjectWithTag("Battle/Option/Escape/Button").GetComponent<CanvasGroup>();
        this.m_option_ui_situation = GameObject.FindGameObjectWithTag("Battle/Button/Option/Situation").GetComponent<CanvasGroup>();
        this.m_option_back_hide.gameObject.SetActive(false);
        this.m_option_back_btn.gameObject.SetActive(false);
        // The situation button starts invisible. Its alpha is later driven together with the panel
        // by Option_SetAlpha.
        this.m_option_ui_situation.alpha = 0f;
    }

    public void UI_Option_SetEscapeButtonAlpha(float _alpha)
    {
        this.m_option_ui_escape.alpha = _alpha;
    }

    public void UI_Option_SetSituationButtonAlpha(float _alpha)
    {
        this.m_option_ui_situation.alpha = _alpha;
    }

    public void UI_Option_SetBackHideActive(bool _active)
    {
        this.m_option_back_hide.gameObject.SetActive(_active);
        // The alpha is applied only when showing. Hiding just deactivates the object and leaves
        // its alpha as it was.
        if (_active)
        {
            UtilExtension.SetAlpha(this.m_option_back_hide, OPTION_BACK_HIDE_ALPHA_RATE);
        }
    }

    private void UI_Option_SetBackBtnActive(bool _active)
    {
        this.m_option_back_btn.gameObject.SetActive(_active);
        if (_active)
        {
            UtilExtension.SetAlpha(this.m_option_back_btn, 1f);
        }
    }

    private void Option_Auto_SetSprite()
    {
        // Rect is a struct, so the code edits a copy and writes it back. Changing only x slides
        // the texture window across the sheet: 0 when auto is off, 0.5 when auto (exBool[2]) is
        // on.
        Rect uvRect = this.m_option_ui_auto.uvRect;
        if (!this.exBool[2])
        {
            uvRect.x = 0f;
        }
        else
        {
            uvRect.x = 0.5f;
        }
        this.m_option_ui_auto.uvRect = uvRect;
    }

    private void Option_CheckAlive()
    {
        // Builds the button cache lazily on first use and never rebuilds it. Buttons added under
        // exObj[9] later are not picked up.
        if (this.OptionButtons == null)
        {
            ButtonController[] buttons = this.exObj[9].GetComponentsInChildren<ButtonController>();
            int count = buttons.Length;
            this.OptionButtons = new ButtonController[count];
            for (int i = 0; i < count; i++)
            {
                this.OptionButtons[i] = buttons[i];
            }
        }
    }

    /// <summary>
    /// Redrawing both sprites on activation keeps the buttons in step with exBool[2] and
    /// m_battle_speed if those changed while the panel was hidden.
    /// </summary>
    public void Option_SetActive(bool _active)
    {
        this.exObj[9].SetActive(_active);
        if (_active)
        {
            this.Option_Auto_SetSprite();
            this.Option_Speed_SetSprite();
        }
    }

    public void Option_SetActive_2(bool _active)
    {
    }

    /// <summary>
    /// Fetches and caches the panel's CanvasGroup once. Option_SetAlpha and Option_SetDarkState
    /// dereference exCanvas[6], so this must run first.
    /// </summary>
    public void Option_Initialize()
    {
        if (this.exCanvas[6] == null)
        {
            this.exCanvas[6] = this.exObj[9].GetComponent<CanvasGroup>();
        }
        this.Option_SetAlpha(0f);
    }

    /// <summary>
    /// Keeps the situation button's alpha tied to the whole panel, since that button is hidden
    /// separately at startup.
    /// </summary>
    public void Option_SetAlpha(float _alpha)
    {
        this.exCanvas[6].alpha = _alpha;
        this.m_option_ui_situation.alpha = _alpha;
    }

    /// <summary>
    /// Applies a dark state to every cached option button except one. When _skip_index is -1 no
    /// button is skipped.
    /// </summary>
    public void Option_SetDarkState(int _state, int _skip_index)
    {
        this.Option_CheckAlive();
        // The skipped button is found by offsetting _skip_index into the eButtonUniqueType range.
        // This value is only compared when _skip_index is not -1.
        eButtonUniqueType skipType = (eButtonUniqueType)(_skip_index + 4010);
        int count = this.OptionButtons.Length;
        for (int i = 0; i < count; i++)
        {
            if (_skip_index != -1 && this.OptionButtons[i].UniqueType == skipType)
            {
                continue;
            }
            this.OptionButtons[i].gameObject.GetComponent<ButtonDarkState>().RequestChangeState(_state, true);
            // Interactability is written inside the loop, so it follows _state only if at least
            // one button is processed; with no buttons it stays as it was. Only state 0 leaves the
            // panel interactive.
            this.exCanvas[6].interactable = _state == 0;
        }
    }

    private bool Option_CheckCoroutine()
    {
        return false;
    }

    private void Option_Auto_Push()
    {
        // Toggles auto, updates its sprite, then plays one sound effect when auto turns on and
        // another when it turns off.
        this.exBool[2] = !this.exBool[2];
        this.Option_Auto_SetSprite();
        if (this.exBool[2])
        {
            SingletonMonoBehaviour<AudioManager>.Instance.SE_Play(AudioName.GetSeFileName(72));
        }
        else
        {
            SingletonMonoBehaviour<AudioManager>.Instance.SE_Play(AudioName.GetSeFileName(1));
        }
    }

    private void Option_Speed_Push()
    {
        // Cycles through the speeds 0, 1, 2 and back to 0.
        this.m_battle_speed++;
        if (this.m_battle_speed >= 3)
        {
            this.m_battle_speed = 0;
        }
        this.Option_Speed_SetSprite();
    }

    private void Option_Speed_SetSprite()
    {
        // The sprite is looked up only while the panel is visible in the hierarchy, because the
        // tag lookup fails for inactive objects.
        if (this.exObj[9].activeInHierarchy)
        {
            RawImage speedImage = GameObject.FindGameObjectWithTag("Battle/Button/Option/Speed_2").GetComponent<RawImage>();
            Rect uvRect = speedImage.uvRect;
            // Each speed moves the UV window by a quarter of the texture: 0→0, 1→0.25, 2→0.5.
            uvRect.x = this.m_battle_speed * 0.25f;
            speedImage.uvRect = uvRect;
        }
        // Runs even when the panel is hidden, so enemy effect speed always follows m_battle_speed.
        this.EnemyUI_ChangePlayScale();
    }

    private GameObject Option_GetSpeedBtn()
    {
        return this.exObj[9].transform.Find(UI_SPEED_BTN_PATH).gameObject;
    }

    /// <summary>
    /// Finds and hides the cursor object, and turns off both the per-item and the arrow animations
    /// so no cursor animates before a target selection begins.
    /// </summary>
    private void UI_Player_Initialize()
    {
        this.m_ui_player_cursol = GameObject.FindGameObjectWithTag("Battle/Player/Cursol");
        this.m_ui_player_cursol.SetActive(false);
        this.UI_Player_SetCursolAnimActive(false);
        this.UI_Player_SetAllCursolAnimActive(false);
    }

    private void UI_Player_SetCursolActive(bool _active)
    {
        this.UI_Player_SetCursolAnimActive(_active);
        this.m_ui_player_cursol.SetActive(_active);
    }

    private void UI_Player_SetCursolAnimActive(bool _active)
    {
        // The flag is inverted because the called method takes a cancel flag: activating the
        // animation means passing false.
        GameObject.FindGameObjectWithTag("Battle/Player/Space").GetComponent<ButtonItemListControll>().RequestChildAnimationCancel(!_active);
    }

    /// <summary>
    /// Shows or hides one cursor per player across the first exInt[9] entries. Hiding (_active
    /// false) turns every cursor off.
    /// </summary>
    private void UI_Player_SetAllCursolActive(bool _active, bool _dead_only)
    {
        bool anyActive = false;
        for (int i = 0; i < this.exInt[9]; i++)
        {
            // Normally a cursor shows only for a player that can be selected, which in BaseData
            // means an alive one.
            bool cursolActive = _active && this.PlayerDatas[i].CheckSelectTargetEnable();
            // When it is dead_only, only the cursors of dead allies are shown, so dead allies can
            // be picked as targets.
            if (_active && _dead_only)
            {
                cursolActive = !this.PlayerDatas[i].CheckAlive();
            }
            this.PlayerUIs[i].SetCursolActive(cursolActive);
            if (cursolActive)
            {
                anyActive = true;
            }
        }
        // The shared arrow animation runs only when at least one cursor ended up visible.
        this.UI_Player_SetAllCursolAnimActive(anyActive);
    }

    private void UI_Player_SetAllCursolAnimActive(bool _active)
    {
        GameObject.FindGameObjectWithTag("Battle/Player/Space").GetComponent<ButtonArrowAnimation>().SetProcCancelActive(!_active);
    }

    public float PlayerUI_GetAlpha()
    {
        return this.exCanvas[0].alpha;
    }

    public void PlayerUI_SetAlpha(float _alpha)
    {
        this.exCanvas[0].alpha = _alpha;
    }

    public PlayerUIController PlayerUI_GetController(int _index)
    {
        return this.PlayerUIs[_index];
    }

    /// <summary>
    /// Draws the selected player's portrait over the others, the same way a selected (enlarged)
    /// player UI does. _sel_end is true when no player is left to choose a command.
    /// </summary>
    private void PlayerUI_SelectPlayerFrontOrder(int _index, bool _sel_end)
    {
        // QUESTION: what the order should become once selection has ended can't be worked out;
        // the order is left as it is then.
        if (_sel_end)
        {
            return;
        }
        this.PlayerUIs[_index].RequestCharaImageDrawOrderLast();
    }

    /// <summary>
    /// The count comes from exInt[9], the same bound the cursor loop uses over PlayerDatas and
    /// PlayerUIs.
    /// </summary>
    public int PlayerUI_GetLength()
    {
        return this.exInt[9];
    }

    public partial class BaseData
    {
        /// <summary>
        /// Resets every per-battle flag and the three target slots, and reads a display name only
        /// for player units. Enemies keep the empty default name here. The subsystem initializers
        /// run last, after the identity fields they may read are set.
        /// </summary>
        public BaseData(bool _self_player, int _self_index, int _id)
        {
            this.m_self_player = _self_player;
            this.m_ctrl_index = _self_index;
            this.m_self_id = _id;
            this.m_now_alive = true;
            this.m_alive_cancel = false;
            this.m_first_dead = true;
            this.m_action_fix = false;
            this.m_summon_active = false;
            this.m_critical = false;
            for (int i = 0; i < 3; i++)
            {
                this.m_action_target_fix[i] = false;
                this.m_action_target_player[i] = false;
                this.m_action_target_index[i] = 0;
            }
            // A zero re-count means CheckActionReCount reports done on its first call.
            this.m_action_re_count = 0;
            this.m_action_re_proc = false;
            this.m_buff_add_list.Clear();
            if (_self_player)
            {
                // The name comes from the character table row for this id, column 0.
                this.m_self_name = SingletonMonoBehaviour<LoadDataManager>.Instance.m_chara_s[this.m_self_id, 0];
            }
            this.Status_Initialize();
            this.Skill_Initialize();
            this.Passive_Initialize();
            this.Action_Initialize();
            this.Buff_Initialize();
        }

        private void AddBuffActiveList(int _buff)
        {
            // Entries accumulate until ResetBuffActiveList clears them. The getter returns the
            // live list, not a copy.
            this.m_buff_add_list.Add(_buff);
        }

        public List<int> GetBuffActiveList()
        {
            return this.m_buff_add_list;
        }

        public void ResetBuffActiveList()
        {
            this.m_buff_add_list.Clear();
        }

        public bool GetSelfPlayer()
        {
            return this.m_self_player;
        }

        public int GetSelfIndex()
        {
            return this.m_ctrl_index;
        }

        public int GetSelfID()
        {
            return this.m_self_id;
        }

        public string GetName()
        {
            return this.m_self_name;
        }

        public bool CheckAlive()
        {
            return this.m_now_alive;
        }

        public bool CheckSummon()
        {
            return this.m_summon_active;
        }

        public bool CheckBoss()
        {
            return this.m_selfBoss;
        }

        /// <summary>
        /// Selectability is the same as being alive.
        /// </summary>
        public bool CheckSelectTargetEnable()
        {
            return this.m_now_alive;
        }

        public bool CheckActionFix()
        {
            return this.m_action_fix;
        }

        public void ActionFixReset()
        {
            this.m_action_fix = false;
        }

        public int GetActionFixType()
        {
            return this.m_action_fix_type;
        }

        public int GetActionFixID()
        {
            return this.m_action_fix_id;
        }

        /// <summary>
        /// Records a forced action type and id. The flag stays set until ActionFixReset is called.
        /// </summary>
        public void SetActionFix(int _type, int _id)
        {
            this.m_action_fix = true;
            this.m_action_fix_type = _type;
            this.m_action_fix_id = _id;
        }

        /// <summary>
        /// Target ids accumulate as bits in the slot's mask, and the player flag is overwritten on
        /// each call. For example, ids 0 then 2 leave the mask at 0b101 = 5. C# masks an int shift
        /// count to its low 5 bits, so ids must be 0..31, and _index must be 0..2 for the three
        /// slots.
        /// </summary>
        public void SetActionFixTarget(int _index, bool _player, int _id)
        {
            this.m_action_target_fix[_index] = true;
            this.m_action_target_player[_index] = _player;
            this.m_action_target_index[_index] |= 1 << _id;
        }

        public bool CheckActionFixTarget(int _index)
        {
            return this.m_action_target_fix[_index];
        }

        public bool GetActionFixTargetPlayer(int _index)
        {
            return this.m_action_target_player[_index];
        }

        public int GetActionFixTargetIndex(int _index)
        {
            return this.m_action_target_index[_index];
        }

        /// <summary>
        /// Clears the fixed flag and the bitmask but leaves the player flag. The next
        /// SetActionFixTarget overwrites that flag anyway.
        /// </summary>
        public void ResetActionFixTarget(int _index)
        {
            this.m_action_target_fix[_index] = false;
            this.m_action_target_index[_index] = 0;
        }

        public void SetActionReCount(int _count)
        {
            this.m_action_re_count = _count;
        }

        /// <summary>
        /// Consumes one repeat per call. A count of 2 gives false, false, then true, and
        /// m_action_re_proc is true after each consumed repeat.
        /// </summary>
        public bool CheckActionReCount()
        {
            if (this.m_action_re_count <= 0)
            {
                this.m_action_re_proc = false;
                return true;
            }
            this.m_action_re_count--;
            this.m_action_re_proc = true;
            return false;
        }

        public bool CheckActionReProc()
        {
            return this.m_action_re_proc;
        }

        private BattleScene.sBattleActionData m_action_data = default(BattleScene.sBattleActionData);

        private BattleScene.sBattleActionData m_action_prev = default(BattleScene.sBattleActionData);

        /// <summary>
        /// Clears the per-turn guard and critical marks before the new turn's actions run.
        /// </summary>
        public void TurnInitialize()
        {
            this.m_guard = false;
            this.m_critical = false;
            this.Passive_TurnInitialize();
        }

        public void SetGuard()
        {
            this.m_guard = true;
        }

        public bool GetGuard()
        {
            return this.m_guard;
        }

        public void SetCritical()
        {
            this.m_critical = true;
        }

        public bool GetCritical()
        {
            return this.m_critical;
        }

        /// <summary>
        /// Scores how attractive this unit is as a target for an attack of element _element,
        /// starting from 1. For example, a unit at 25% HP with no buffs and a neutral element
        /// scores 1 + 1 + 1 = 3. A sleeping unit with a bad element match scores 1 - 3 - 2 = -4.
        /// Provoke's +15 outweighs every other term combined.
        /// </summary>
        public int CalcAttackTargetValue(BattleScene _scene, BattleScene.eElementKind _element)
        {
            int num = 1;
            float num2 = this.Status_GetHpRate();
            BattleScene.eElementKind eElementKind = this.Status_GetElement();
            if (this.Buff_CheckActive(BattleScene.eBuffKind.Sleep))
            {
                num -= 3;
            }
            // The attacker's element is passed first and this unit's element second, so "good"
            // means the attack is effective against this unit.
            if (_scene.Element_CheckGood(_element, eElementKind))
            {
                num += 2;
            }
            if (_scene.Element_CheckBad(_element, eElementKind))
            {
                num -= 2;
            }
            if (this.Buff_CheckActive(BattleScene.eBuffKind.Guard_Debuff))
            {
                num++;
            }
            // Both HP thresholds can add: below 30% also counts as below 50%, for +2 in total.
            if (num2 < 0.5f)
            {
                num++;
            }
            if (num2 < 0.3f)
            {
                num++;
            }
            if (this.Buff_CheckActive(BattleScene.eBuffKind.Provoke))
            {
                num += 15;
            }
            return num;
        }

        public int GetBattlePower()
        {
            // Combines the default stats with fixed weights. For example, HP 500, attack 40, guard
            // 30 and speed 10 give 500 + 400 + 300 + 200 = 1400.
            int num = this.Status_GetHPMax() + this.Status_GetDefaultAttack() * 10 + this.Status_GetDefaultGuard() * 10 + this.Status_GetDefaultSpeed() * 20;
            int num2 = this.Status_GetItemEffValue(ItemEffData.eItemEffKind.BattlePower, -1);
            if (num2 > 0)
            {
                // Item bonuses are a percentage of the total. A value of 10 on 1400 adds 140,
                // giving 1540. Zero or negative item values are ignored.
                num += (int)((float)num * num2 / 100f);
            }
            return num;
        }

        public static bool Calc_Death(BattleScene _scene, BattleScene.BaseData _self, BattleScene.BaseData _target)
        {
            bool flag = false;
            int battlePower = _self.GetBattlePower();
            int battlePower2 = _target.GetBattlePower();
            // The base chance in percent is the power ratio times 50. Equal power gives 50, and
            // double power gives 100, which always hits because Random.Range(0, 100) tops out at
            // 99.
            float num = (float)battlePower / battlePower2 * 50f;
            if (battlePower < battlePower2)
            {
                // A weaker attacker has its chance halved. For example, 1000 against 2000 gives
                // 25, then 12.5, which truncates to 12 for a 12% roll.
                num /= 2f;
            }
            if (UnityEngine.Random.Range(0, 100) < (int)num)
            {
                flag = true;
            }
            if (flag)
            {
                // Immune or Runaway on the target cancels a successful roll outright, before any
                // resist roll.
                if (_target.Buff_CheckActive(BattleScene.eBuffKind.Immune))
                {
                    flag = false;
                }

                if (_target.Buff_CheckActive(BattleScene.eBuffKind.Runaway))
                {
                    flag = false;
                }
            }
            if (flag)
            {
                // Resistance adds passive effects to, for enemies only, the per-enemy table value.
                // A second roll under this total cancels the death.
                int num2 = _scene.Passive_ActiveList_CheckEffValue(BattleScene.eSkillEff.C_ResistDeath, _target.GetSelfPlayer(), _target.GetSelfIndex());
                if (!_target.GetSelfPlayer())
                {
                    num2 += SingletonMonoBehaviour<LoadDataManager>.Instance.Enemy_GetDeathResist(_target.GetSelfID());
                }
                if (num2 > 0 && UnityEngine.Random.Range(0, 100) < num2)
                {
                    flag = false;
                }
            }
            return flag;
        }

        /// <summary>
        /// Works out one hit's damage and writes the critical, avoid and good-element results into
        /// the ref flags. The caller must initialize those flags, because this method only ever
        /// sets them to true. Unless it misses, it also notifies passives and buffs on both sides.
        /// </summary>
        public static int Calc_AttackDamage(BattleScene _scene, BattleScene.BaseData _self, BattleScene.BaseData _target, bool _normal_attack, bool _skill_attack, BattleScene.eSkillCalcType _calc, int _power, BattleScene.eElementKind _attack_element, int _add_critical, bool _passive_attack_flag, bool _avoid_cancel, ref bool _critical, ref bool _avoid, ref bool _good_element)
        {
            float num = 0f;
            bool flag = false;
            if (_skill_attack)
            {
                _self.Passive_SetUseSkillElement(_attack_element);
            }
            // The dodge chance is the target's avoid value plus the attacker's miss rate from
            // Blind or Jam. _avoid_cancel skips the roll entirely.
            int num2 = _target.Status_GetAvoidValue(_scene);
            num2 += _self.GetMissRate();
            if (!_avoid_cancel && UnityEngine.Random.Range(0, 100) < num2)
            {
                _avoid = true;
                // Passive notifications use bit 1 for a normal attack and bit 2 for a skill. The
                // same encoding is used for the critical and attack bits below.
                int num3 = 0;
                if (_normal_attack)
                {
                    num3 |= 1;
                }
                if (_skill_attack)
                {
                    num3 |= 2;
                }
                _target.Passive_SetAvoid_Set(num3);
                _self.Passive_SetAvoid_Get(num3);
                return MISS_DAMAGE;
            }
            bool flag2 = false;
            bool flag3 = true;
            // DamageRate takes a percent of the target's max HP and clears flag3, which skips the
            // whole element and buff modifier chain below but still allows the bill doubling,
            // shield and reflect steps.
            if (_calc == BattleScene.eSkillCalcType.DamageRate)
            {
                num = (_target.Status_GetHPMax() * _power) / 100f;
                flag3 = false;
            }
            else if (_calc == BattleScene.eSkillCalcType.Damage_FixHP)
            {
                // Damage_FixHP leaves the target at exactly 1 HP. flag2 then skips every later
                // modifier, including shield, reflect and the bill doubling.
                num = (_target.Status_GetHP() - 1);
                flag2 = true;
            }
            else
            {
                int num4 = _target.Status_GetGuardValue(_scene);
                if (_calc == BattleScene.eSkillCalcType.DamageTransfix)
                {
                    // Transfix ignores guard. With guard 0, num8 becomes 1000 and num9 becomes 0,
                    // so damage is the full attack value times the random spread.
                    num4 = 0;
                }
                if (_calc == BattleScene.eSkillCalcType.DamageMindEye)
                {
                    // MindEye scales power by its stack count, so zero stacks means zero damage.
                    _power *= _self.Buff_GetStackCount(BattleScene.eBuffKind.MindEye);
                }
                float num5 = 800f;
                float num6 = 3f;
                float num7 = (_self.Status_GetAttackValue(_scene) * _power) / 100f;
                // Worked example: attack 200, power 100 and guard 100 give num7 = 200, num8 =
                // 800/900*1000 ≈ 888.9 and num9 ≈ 33.3. That makes num10 = (200 - 33.3) * 888.9 /
                // 1000 ≈ 148.1, and the 90..100% spread yields about 133 to 148.
                float num8 = num5 / (float)(num4 + num5) * 1000f;
                float num9 = num4 / num6;
                float num10 = (num7 - num9) * num8 / 1000f;
                num = num10 * UnityEngine.Random.Range(90, 101) / 100f;
                // Guard can exceed the attack value and make the raw damage negative, so it is
                // floored at 0 before critical is applied.
                if (num < 0f)
                {
                    num = 0f;
                }
                // Critical is rolled only in the stat-formula branch. DamageRate and Damage_FixHP
                // hits can never crit.
                if (UnityEngine.Random.Range(0, 100) < _self.Status_GetCriticalRateValue(_scene) + _add_critical)
                {
                    flag = true;
                    _critical = true;
                    num += num * _self.Status_GetCriticalDamageValue(_scene) / 100f;
                }
            }
            BattleScene.eElementKind eElementKind = _attack_element;
            BattleScene.eElementKind eElementKind2 = _target.Status_GetElement();
            bool flag4 = false;
            bool flag5 = false;
            if (!flag2)
            {
                if (flag3)
                {
                    flag4 = _scene.Element_CheckGood(eElementKind, eElementKind2);
                    if (flag4)
                    {
                        // A good element adds 30% and a bad one removes 30%. If both checks pass,
                        // they apply in turn: 100 → 130 → 91.
                        num += num * 30f / 100f;
                        _good_element = true;
                    }
                    flag5 = _scene.Element_CheckBad(eElementKind, eElementKind2);
                    if (flag5)
                    {
                        num -= num * 30f / 100f;
                    }
                    BattleScene.eSkillEff resistKind = eElementKindExtension.GetResistKind(eElementKind);
                    if (resistKind != BattleScene.eSkillEff.None_0)
                    {
                        int num11 = _scene.Passive_ActiveList_CheckEffValue(resistKind, _target.GetSelfPlayer(), _target.GetSelfIndex());
                        if (num11 > 0)
                        {
                            // Passive element resistance is clamped to 0..100, so it can at most
                            // cancel the damage.
                            num -= num * Mathf.Clamp(num11, 0, 100) / 100f;
                        }
                    }
                    if (eElementKind2 != BattleScene.eElementKind.None)
                    {
                        // ElementUp is looked up by the target's element, not the attack's.
                        int num12 = _self.Status_GetItemEffValue(ItemEffData.eItemEffKind.ElementUp, (int)eElementKind2);
                        if (num12 > 0)
                        {
                            num += num * num12 / 100f;
                        }
                    }
                    if (!_target.GetSelfPlayer())
                    {
                        int num13 = SingletonMonoBehaviour<LoadDataManager>.Instance.Enemy_GetElementResist(_target.GetSelfID(), eElementKind);
                        // The enemy table value is only checked for nonzero. A negative value
                        // raises damage, and a value over 100 is floored to 0 by the check below.
                        if (num13 != 0)
                        {
                            num -= num * num13 / 100f;
                            if (num < 0f)
                            {
                                num = 0f;
                            }
                        }
                    }
                    // Checks both tribe slots. Each tribe the target has can add a passive bonus
                    // and an item bonus on top of each other.
                    for (int i = 0; i < 2; i++)
                    {
                        BattleScene.eTribeKind eTribeKind = _target.Status_GetTribe(i);
                        if (eTribeKind != BattleScene.eTribeKind.None)
                        {
                            BattleScene.eSkillEff addDamageKind = eTribeKindExtension.GetAddDamageKind(eTribeKind);
                            if (addDamageKind != BattleScene.eSkillEff.None_0)
                            {
                                int num14 = _scene.Passive_ActiveList_CheckEffValue(addDamageKind, _self.GetSelfPlayer(), _self.GetSelfIndex());
                                if (num14 > 0)
                                {
                                    num += num * num14 / 100f;
                                }
                            }
                            int num15 = _self.Status_GetItemEffValue(ItemEffData.eItemEffKind.TribeUp, (int)eTribeKind);
                            if (num15 > 0)
                            {
                                num += num * num15 / 100f;
                            }
                        }
                    }
                    int num16 = _self.Status_GetItemEffValue(ItemEffData.eItemEffKind.BossUp, -1);
                    // The BossUp item applies only against enemies flagged in the enemy table,
                    // column 0.
                    if (num16 > 0 && !_target.GetSelfPlayer() && SingletonMonoBehaviour<LoadDataManager>.Instance.m_enemy_b[_target.GetSelfID(), 0])
                    {
                        num += num * num16 / 100f;
                    }
                    // Guard and Protect each halve the damage, so together they leave a quarter.
                    if (_target.GetGuard())
                    {
                        num /= 2f;
                    }
                    if (_target.Buff_CheckActive(BattleScene.eBuffKind.Protect))
                    {
                        num /= 2f;
                    }
                    if (_target.Buff_CheckActive(BattleScene.eBuffKind.Veil))
                    {
                        // Veil blocks the whole hit and spends one of its turns. The Freeze and
                        // AntiBody terms below then multiply zero.
                        num = 0f;
                        _target.Buff_TurnAdd(BattleScene.eBuffKind.Veil, -1);
                    }
                    if (_target.Buff_CheckActive(BattleScene.eBuffKind.Freeze))
                    {
                        // Freeze raises damage by AUTO_TARGET_ICON_ANIM_RANGE percent.
                        num += num * AUTO_TARGET_ICON_ANIM_RANGE / 100f;
                    }
                    int num17 = _target.Buff_GetStackCount(BattleScene.eBuffKind.AntiBody);
                    if (num17 > 0)
                    {
                        // Each AntiBody stack adds 10%; three stacks add 30%.
                        num += num * (10 * num17) / 100f;
                    }
                    int num18 = _scene.Passive_ActiveList_CheckEffValue(BattleScene.eSkillEff.C_DamageCut, _target.GetSelfPlayer(), _target.GetSelfIndex());
                    if (num18 > 0)
                    {
                        num -= num * Mathf.Clamp(num18, 0, 100) / 100f;
                    }
                }
                // This doubling applies only to player hits on enemies, and only while bill 23 is
                // usable. It also covers DamageRate hits.
                if (_self.GetSelfPlayer() && !_target.GetSelfPlayer() && SingletonMonoBehaviour<SaveDataManager>.Instance.Sys_CheckCanUseBill(23))
                {
                    num *= 2f;
                }
                // Damage is truncated to an int here, then Invincible, Runaway or Shield may
                // reduce it.
                num = _target.CalcDamageBuff((int)num);
                bool flag6 = false;
                // A unit hitting itself (same side and same index) skips reflect and rage, so it
                // cannot feed damage back to itself.
                if (_self.GetSelfPlayer() == _target.GetSelfPlayer() && _self.GetSelfIndex() == _target.GetSelfIndex())
                {
                    flag6 = true;
                }
                if (!flag6)
                {
                    int num19 = _target.Status_GetItemEffValue(ItemEffData.eItemEffKind.Reflect, -1);
                    if (num19 > 0)
                    {
                        // Item reflect sends a share to the attacker without reducing the damage
                        // the target takes.
                        _self.Buff_ReflectSet((int)(num * num19 / 100f));
                    }
                    if (_target.Buff_CheckActive(BattleScene.eBuffKind.Reflect))
                    {
                        // The Reflect buff turns back 30%. That share is subtracted from the
                        // target's damage only for non-DamageRate hits; for DamageRate the target
                        // takes full damage and the attacker still gets the 30%.
                        int num20 = (int)(num * 30f / 100f);
                        if (flag3)
                        {
                            num -= num20;
                        }
                        _self.Buff_ReflectSet(num20);
                    }
                    if (_target.Buff_CheckActive(BattleScene.eBuffKind.Rage))
                    {
                        // Rage passes the full post-shield damage to the attacker's rage handling.
                        _self.Buff_RageSet((int)num);
                    }
                }
            }
            if (_passive_attack_flag)
            {
                int num21 = 0;
                if (_normal_attack)
                {
                    num21 |= 1;
                }
                if (_skill_attack)
                {
                    num21 |= 2;
                }
                // Bits 4 and 8 mark good and bad element matches. They stay clear for DamageRate
                // and Damage_FixHP, which skip the element checks.
                if (flag4)
                {
                    num21 |= 4;
                }
                if (flag5)
                {
                    num21 |= 8;
                }
                _self.Passive_SetAttack_Set(num21);
                _target.Passive_SetAttack_Get(num21);
            }
            if (flag)
            {
                int num22 = 0;
                if (_normal_attack)
                {
                    num22 |= 1;
                }
                if (_skill_attack)
                {
                    num22 |= 2;
                }
                _self.Passive_SetCritical_Set(num22);
                _target.Passive_SetCritical_Get(num22);
                _self.SetCritical();
            }
            // Runs on every non-miss path, Damage_FixHP included, giving the target's passives the
            // attacker's buffs.
            _target.Passive_SetAttackGetBuffs(_self.Buff_Get());
            return (int)num;
        }

        public static int Calc_HpRecovaryValue(BattleScene _scene, BattleScene.BaseData _self, BattleScene.BaseData _target, int _power, bool _passive_use)
        {
            // Heals a percent of the target's max HP, truncated at the end. For example, max 400
            // and power 25 give 100, and a cursed target gets 25.
            float num = (_target.Status_GetHPMax() * _power) / 100f;
            float num2 = num;
            if (_target.Buff_CheckActive(BattleScene.eBuffKind.Curse))
            {
                num2 -= num2 * 75f / 100f;
            }
            // The HP-recovery passive hook fires only for heals that did not come from a passive,
            // so passive heals do not trigger passives in turn.
            if (!_passive_use)
            {
                _target.Passive_SetHpRevovary();
            }
            return (int)num2;
        }

        public int CheckActionOrder(BattleScene _scene)
        {
            // Builds a sort key from speed plus large bands. Action 2 adds 1,000,000, and skill
            // action 0 adds or subtracts 500,000 depending on the skill table's column 9. As long
            // as speed stays below 500,000, the bands always decide before speed does.
            float num = this.Status_GetSpeedValue(_scene);
            if (this.GetAction() == 2)
            {
                num += 1000000f;
            }
            if (this.GetAction() == 0)
            {
                int num2 = this.Action_GetSkillID();
                int num3 = SingletonMonoBehaviour<LoadDataManager>.Instance.m_skill_i[num2, 9];
                if (num3 == 1)
                {
                    num += 500000f;
                }
                if (num3 == 2)
                {
                    num += -500000f;
                }
            }
            return (int)num;
        }

        /// <summary>
        /// Absorb is checked with key 8 regardless of attack type, key 6 only for normal attacks,
        /// key 7 only for skills, and otherwise with the element's own value. The first match
        /// returns true.
        /// </summary>
        public bool CheckDamageAbsorb(BattleScene _scene, bool _normal_attack, bool _skill_attack, BattleScene.eElementKind _attack_element)
        {
            if (_scene.Passive_ActiveList_CheckEffActive(BattleScene.eSkillEff.C_DamageAbsorb, 8, this.m_self_player, this.m_ctrl_index))
            {
                return true;
            }
            if (_normal_attack && _scene.Passive_ActiveList_CheckEffActive(BattleScene.eSkillEff.C_DamageAbsorb, 6, this.m_self_player, this.m_ctrl_index))
            {
                return true;
            }
            if (_skill_attack && _scene.Passive_ActiveList_CheckEffActive(BattleScene.eSkillEff.C_DamageAbsorb, 7, this.m_self_player, this.m_ctrl_index))
            {
                return true;
            }
            if (_attack_element != BattleScene.eElementKind.None && _scene.Passive_ActiveList_CheckEffActive(BattleScene.eSkillEff.C_DamageAbsorb, (int)_attack_element, this.m_self_player, this.m_ctrl_index))
            {
                return true;
            }
            return false;
        }

        public bool CalcDamage(BattleScene _scene, int _damage, bool _avoid, ref bool _revival, bool _sleep_skip)
        {
            // A hit that lands wakes a sleeping unit, unless the caller asks to skip that.
            if (this.Buff_CheckActive(BattleScene.eBuffKind.Sleep) && !_avoid && !_sleep_skip)
            {
                this.Buff_Release(BattleScene.eBuffKind.Sleep);
            }
            // Damage is stored unclamped for display, while HP is clamped to 0..max. Negative
            // damage therefore heals, but never above max.
            this.recive_damage = _damage;
            this.m_hp_prev = this.m_hp;
            this.m_hp = Mathf.Clamp(this.m_hp - _damage, 0, this.m_hp_max);
            if (this.m_hp == 0)
            {
                // An enemy's first fall adds to the scene's dead count once. m_first_dead blocks
                // double counting until CalcRevival sets it back.
                if (!this.m_self_player && this.m_first_dead)
                {
                    this.m_first_dead = false;
                    _scene.AddEnemyDeadCount(this.m_self_id);
                }
                this.m_now_alive = false;
            }
            // Also runs when the unit was already down before this hit. AutoRevival is read before
            // Buff_AllRelease clears it, and _revival is only ever set here, never cleared.
            if (!this.m_now_alive)
            {
                if (this.Buff_CheckActive(BattleScene.eBuffKind.AutoRevival))
                {
                    _revival = true;
                }
                this.Buff_AllRelease();
            }
            // The damage view is queued before the HP bar update, with the revival flag attached.
            _scene.TurnView_Add_CharaDamage(this.GetSelfPlayer(), this.GetSelfIndex(), _revival);
            _scene.TurnView_Add_HpUI(this.GetSelfPlayer(), this.GetSelfIndex());
            return this.m_now_alive;
        }

        /// <summary>
        /// Clamps HP to 0..max and leaves m_now_alive as it is. Bringing a unit back goes through
        /// CalcRevival or CalcSummon.
        /// </summary>
        public void CalcRecovary(BattleScene _scene, int _recovary)
        {
            this.recive_recovery = _recovary;
            this.m_hp_prev = this.m_hp;
            this.m_hp = Mathf.Clamp(this.m_hp + _recovary, 0, this.m_hp_max);
            _scene.TurnView_Add_HpUI(this.GetSelfPlayer(), this.GetSelfIndex());
        }

        public void CalcRevival_Buff(BattleScene _scene)
        {
            // Revives using the rate stored with the AutoRevival buff.
            this.CalcRevival(_scene, this.m_buff_revivalRate);
        }

        /// <summary>
        /// Works only on a downed unit that is not a summon, and returns 0 otherwise. HP is set
        /// straight to a percent of max without the clamp used elsewhere, so _value is expected to
        /// be 0..100. For example, 50 on max 300 gives 150.
        /// </summary>
        public int CalcRevival(BattleScene _scene, int _value)
        {
            if (this.CheckAlive() || this.CheckSummon())
            {
                return 0;
            }
            int num = (int)((float)this.Status_GetHPMax() * _value / 100f);
            this.recive_recovery = num;
            this.m_hp_prev = this.m_hp;
            this.m_hp = num;
            this.m_now_alive = true;
            // Undoes the dead-count increment made by CalcDamage and re-arms m_first_dead for the
            // next fall.
            if (!this.m_self_player && !this.m_first_dead)
            {
                this.m_first_dead = true;
                _scene.RemoveEnemyDeadCount(this.m_self_id);
            }
            _scene.TurnView_Add_HpUI(this.GetSelfPlayer(), this.GetSelfIndex());
            _scene.TurnView_Add_Revival(this.GetSelfPlayer(), this.GetSelfIndex());
            this.Passive_SetRevival();
            return num;
        }

        /// <summary>
        /// The summon path applies only to downed summons. It skips the enemy dead-count adjustment
        /// and the revival passive hook that CalcRevival performs.
        /// </summary>
        public int CalcSummon(BattleScene _scene, int _value)
        {
            if (this.CheckAlive() || !this.CheckSummon())
            {
                return 0;
            }
            int num = (int)((float)this.Status_GetHPMax() * _value / 100f);
            this.recive_recovery = num;
            this.m_hp_prev = this.m_hp;
            this.m_hp = num;
            this.m_now_alive = true;
            _scene.TurnView_Add_HpUI(this.GetSelfPlayer(), this.GetSelfIndex());
            _scene.TurnView_Add_Revival(this.GetSelfPlayer(), this.GetSelfIndex());
            return num;
        }

        public int Calc_SpRecovaryTurnEnd(BattleScene _scene)
        {
            // Turn-end recovery uses the stamina value. It applies the Fight and Freeze modifiers
            // and never fires the recovery passive.
            return this.Calc_SpRecovary(this.Status_GetStaminaValue(_scene), true, true);
        }

        /// <summary>
        /// Turn-end modifiers stack in order: Fight adds 30%, then Freeze halves. For example, 20 →
        /// 26 → 13. The return value is this adjusted amount, not the SP actually gained after
        /// clamping to 0..max. A negative value drains SP.
        /// </summary>
        public int Calc_SpRecovary(int _value, bool _turn_end_recovary, bool _recovary = true)
        {
            float num = _value;
            if (_turn_end_recovary && this.Buff_CheckActive(BattleScene.eBuffKind.Fight))
            {
                num += num * 30f / 100f;
            }
            if (_turn_end_recovary && this.Buff_CheckActive(BattleScene.eBuffKind.Freeze))
            {
                num -= num * 50f / 100f;
            }
            this.m_sp_prev = this.m_sp;
            this.m_sp = Mathf.Clamp(this.m_sp + (int)num, 0, this.m_sp_max);
            // The passive hook fires only for recovery outside turn end, and only when _recovary
            // is true.
            if (!_turn_end_recovary && _recovary)
            {
                this.Passive_SetSpRevovary();
            }
            return (int)num;
        }

        public int GetMissRate()
        {
            float num = 0f;
            // Blind adds TUTO_ARROW_RANGE and Jam adds 50. Both can stack, and the result is added
            // to the target's avoid chance.
            if (this.Buff_CheckActive(BattleScene.eBuffKind.Blind))
            {
                num += TUTO_ARROW_RANGE;
            }
            if (this.Buff_CheckActive(BattleScene.eBuffKind.Jam))
            {
                num += 50f;
            }
            return (int)num;
        }

        public int CalcDamageBuff(int _damage)
        {
            // Invincible or Runaway zeroes the damage before the shield is touched, so the shield
            // is not consumed.
            if (this.Buff_CheckActive(BattleScene.eBuffKind.Invincible) || this.Buff_CheckActive(BattleScene.eBuffKind.Runaway))
            {
                return 0;
            }
            // The shield absorbs positive damage first, and any overflow passes through once it
            // breaks. For example, shield 50 and damage 80 leave the shield at -30, so it is
            // released and 30 gets through; damage 30 leaves the shield at 20 and 0 gets through.
            if (_damage > 0 && this.Buff_CheckActive(BattleScene.eBuffKind.Shield))
            {
                this.m_buff_shieldValue -= _damage;
                _damage = 0;
                if (this.m_buff_shieldValue <= 0)
                {
                    this.Buff_Release(BattleScene.eBuffKind.Shield);
                    _damage = -this.m_buff_shieldValue;
                }
            }
            return _damage;
        }

        public int GetPoisonDamage()
        {
            // Poison deals 90% of default guard (guard 50 gives 45), then goes through the same
            // invincible and shield handling as hits.
            int num = (int)((this.Status_GetDefaultGuard() * 90) / 100f);
            num = this.CalcDamageBuff(num);
            return num;
        }

        public int GetCurseDamage()
        {
            // Curse deals 70% of default guard (guard 50 gives 35), with the same shield handling
            // as poison.
            int num = (int)((this.Status_GetDefaultGuard() * 70) / 100f);
            num = this.CalcDamageBuff(num);
            return num;
        }

        /// <summary>
        /// True for player-side units. Paired with m_ctrl_index, this identifies a unit in passive
        /// lookups and TurnView calls.
        /// </summary>
        protected bool m_self_player;

        protected int m_ctrl_index;

        protected int m_self_id;

        protected bool m_now_alive;

        protected bool m_alive_cancel;

        /// <summary>
        /// True while an enemy's fall has not yet been counted. Cleared on death and set again on
        /// revival.
        /// </summary>
        protected bool m_first_dead;

        protected string m_self_name = string.Empty;

        protected bool m_selfBoss;

        protected int m_hp;

        protected int m_hp_max;

        /// <summary>
        /// HP before the most recent change, set by damage, recovery, revival and summon.
        /// </summary>
        protected int m_hp_prev;

        protected int m_sp;

        protected int m_sp_max;

        protected int m_sp_prev;

        protected int m_attack_default;

        protected int m_guard_default;

        protected int m_speed_default;

        protected int m_split_default;

        protected int m_avoid_default;

        protected int m_critical_rate_default;

        protected int m_critical_damage_default;

        protected int m_stamina_default;

        protected BattleScene.eElementKind m_element_default;

        /// <summary>
        /// Two tribe slots, matching the two-slot loop in Calc_AttackDamage.
        /// </summary>
        protected BattleScene.eTribeKind[] m_tribe_defaults = new BattleScene.eTribeKind[2];

        /// <summary>
        /// The last raw damage and recovery amounts, stored before clamping.
        /// </summary>
        protected int recive_damage;

        protected int recive_recovery;

        protected bool m_guard;

        protected bool m_critical;

        protected BattleScene.eBuffKind[][] m_buffs = new BattleScene.eBuffKind[6][];

        protected bool m_action_fix;

        protected int m_action_fix_type;

        protected int m_action_fix_id;

        protected bool[] m_action_target_fix = new bool[3];

        protected bool[] m_action_target_player = new bool[3];

        /// <summary>
        /// Per-slot bitmasks of fixed target ids, one bit per id, built by SetActionFixTarget.
        /// </summary>
        protected int[] m_action_target_index = new int[3];

        protected int m_action_re_count;

        protected bool m_action_re_proc;

        protected bool m_summon_active;

        protected bool m_buff_active;

        protected bool m_buff_turnActive;

        protected bool[] m_buff_actives;

        protected int[] m_buff_turns;

        protected bool[] m_buff_turn_update_skip;

        /// <summary>
        /// Buff ids added since the last ResetBuffActiveList. Capacity 15 is only a starting size.
        /// </summary>
        protected List<int> m_buff_add_list = new List<int>(15);

        protected int m_buff_revivalRate;

        /// <summary>
        /// Remaining shield points. CalcDamageBuff can drive this negative, and the negative part
        /// becomes overflow damage.
        /// </summary>
        protected int m_buff_shieldValue;

        protected bool m_buff_runawayLost;

        protected bool m_buff_reflectActive;

        protected bool m_buff_rageActive;

        protected int m_buff_reflectDamage;

        protected int m_buff_rageDamage;

        protected int[] m_passiveIDs = new int[5];

        protected int[] m_passive_acieves = new int[5];

        /// <summary>
        /// Per-passive counters with two entries for each of the five passive slots.
        /// </summary>
        protected int[,] m_passiveCounts = new int[5, 2];

        protected bool[,] m_passive_now_turn_use = new bool[5, 2];

        protected BattleScene.sBattlePassiveFlagData[,] m_passiveFlags;

        /// <summary>
        /// -1 marks no normal attack id assigned yet.
        /// </summary>
        protected int m_normal_id = -1;

        protected int[] m_skill_ids = new int[7];

        protected int[] m_skill_achieves = new int[7];

        protected List<int> m_skill_use_ids = new List<int>(8);
    }
}
