using System;
using System.Reflection;
using UnityEngine;
using Xunit;

// Battle: the turn, the damage and order rules, buffs, passives, auto-battle, escape,
// the result and the game-over menu, through BattleScene and its BaseData/PlayerData/EnemyData.
public class BattleTests
{
    const BindingFlags ANY = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

    // ---- the plainest world: the managers the battle reads, tables with the rows a case needs ----

    LoadDataManager m_load;
    SaveDataManager m_save;
    BattleScene m_scene;

    static int K(string _name) => (int)typeof(LoadDataManager).GetField(_name, ANY).GetValue(null);

    void World(int _enemies = 1)
    {
        StandIn.Reset();
        var root = new GameObject("SingletonObject");
        var list = root.AddComponent<ScriptableObjectList>();
        var mats = ScriptableObject.CreateInstance<MaterialManagerObject>();
        mats.MaterialList = new[] { new Material(null), new Material(null) };
        Setting(list, mats);
        root.AddComponent<MaterialManager>();
        m_load = root.AddComponent<LoadDataManager>();
        m_save = root.AddComponent<SaveDataManager>();
        Setting(list, Resources.Load<EventManagerObject>(ScriptableObjectList.RESOURCE_PATH + "EventManagerObject"));
        Setting(list, Resources.Load<MessageManagerObject>(ScriptableObjectList.RESOURCE_PATH + "MessageManagerObject"));
        root.AddComponent<BelraLor_System>();
        root.AddComponent<EventManager>();
        root.AddComponent<MessageManager>();
        root.AddComponent<AudioManager>();
        root.AddComponent<UIManager>();
        root.AddComponent<LocaleManager>();

        const int rows = 8;
        var l = m_load;
        l.m_chara_i = new int[rows, K("CHARA_I_LENGTH")];
        l.m_chara_s = new string[rows, K("CHARA_S_LENGTH")];
        l.m_grow_i = new int[K("GROW_TYPE_LENGTH"), K("GROW_LEVEL_LENGTH"), K("GROW_KIND_LENGTH")];
        l.m_skill_s = new string[rows, K("SKILL_S_LENGTH")];
        l.m_skill_i = new int[rows, K("SKILL_I_LENGTH")];
        l.m_skill_eff = new int[rows, K("SKILL_EFF_LENGTH"), K("SKILL_I_LENGTH_2")];
        l.m_skill_eff_f = new float[rows, K("SKILL_EFF_LENGTH"), K("SKILL_EFF_F_LENGTH")];
        l.m_skill_eff_b = new bool[rows, K("SKILL_EFF_LENGTH"), K("SKILL_EFF_B_LENGTH")];
        l.m_skill_b = new bool[rows, K("SKILL_B_LENGTH")];
        l.m_passive_s = new string[rows, K("PASSIVE_S_LENGTH")];
        l.m_passive_sh = new int[rows, K("PASSIVE_SH_LENGTH")];
        l.m_passive_i = new int[rows, K("PASSIVE_DATA_LENGTH"), K("PASSIVE_I_LENGTH")];
        l.m_passive_eff_b = new bool[rows, K("PASSIVE_DATA_LENGTH"), K("PASSIVE_EFF_B_LENGTH")];
        l.m_passive_b = new bool[rows, K("PASSIVE_B_LENGTH")];
        l.m_enemy_s = new string[rows, K("ENEMY_S_LENGTH")];
        l.m_enemy_i = new int[rows, K("ENEMY_I_LENGTH")];
        l.m_enemy_b = new bool[rows, K("ENEMY_B_LENGTH")];
        l.m_enemy_resist = new int[rows, K("ENEMY_RESIST_LENGTH")];
        l.m_enemy_skill = new int[rows, K("PASSIVE_DATA_LENGTH") * 2, K("ENEMY_SKILL_LENGTH")];
        l.m_enemy_passive = new int[rows, K("ENEMY_PASSIVE_LENGTH")];
        l.m_enemy_drop = new int[rows, K("ENEMY_DROP_LENGTH"), K("ENEMY_DROP_KIND_LENGTH")];
        l.m_encount_i = new int[rows, K("ENCOUNT_I_LENGTH")];
        l.m_encount_enemy = new int[rows, K("ENCOUNT_ENEMY_LENGTH"), K("ENCOUNT_ENEMY_KIND_LENGTH")];
        l.m_exp_i = new int[100];
        l.m_learn_skill = new int[rows, K("LEARN_LENGTH")];
        l.m_learn_passive = new int[rows, K("LEARN_LENGTH")];
        for (int i = 0; i < rows; i++)
        {
            l.m_chara_s[i, 0] = "P" + i;
            l.m_chara_i[i, LoadDataManager.CHARA_I_ELEMENT] = -1;
            l.m_enemy_i[i, LoadDataManager.ENEMY_I_ELEMENT] = -1;
            for (int c = 16; c <= 20; c++) l.m_chara_i[i, c] = -1;   // no starting equipment or skills
            l.m_enemy_s[i, 0] = "E" + i;
            for (int j = 0; j < l.m_enemy_skill.GetLength(1); j++) l.m_enemy_skill[i, j, 0] = -1;
            for (int j = 0; j < l.m_enemy_passive.GetLength(1); j++) l.m_enemy_passive[i, j] = -1;
            for (int j = 0; j < 2; j++) l.m_enemy_drop[i, j, 0] = -1;
            for (int j = 0; j < l.m_learn_skill.GetLength(1); j++) { l.m_learn_skill[i, j] = -1; l.m_learn_passive[i, j] = -1; }
            l.m_skill_i[i, 11] = -1;
        }
        m_save.Private_AllInitialize(false);

        var go = new GameObject("Battle");
        m_scene = go.AddComponent<BattleScene>();
        Call("BaseInitialize", 11, 2, 0, 3);
        const int icons = 10;
        var guides = new RectTransform[icons];
        for (int i = 0; i < icons; i++) guides[i] = new GameObject("guide" + i).AddComponent<RectTransform>();
        View<OrderUIController>("Battle/Order/Parent", ("m_guides", guides), ("m_players", Many<UnityEngine.UI.Image>(4)),
            ("m_enemys", Many<UnityEngine.UI.Image>(5)), ("m_canvas", new GameObject("c").AddComponent<CanvasGroup>()));
        var data = ScriptableObject.CreateInstance<BattleSceneObject>();
        var av = StandIn.CreatePrefab("ActionView");
        var avc = av.AddComponent<ActionViewController>();
        avc.m_selfText = av.AddComponent<UnityEngine.UI.Text>();
        avc.m_selfIcon = new GameObject("icon").AddComponent<UnityEngine.UI.RawImage>();
        avc.m_selfIcon.transform.SetParent(av.transform);
        data.m_actionViewPrefab = av;
        m_scene.SelfData = data;
        new GameObject("ActionViewSpace") { tag = "Battle/Option/ActionViewSpace" };
        Set("m_option_ui_situation", new GameObject("situation").AddComponent<CanvasGroup>());
    }

    // A plain view object: built inactive, its serialized fields given, then switched on.
    static T View<T>(string _tag, params (string, object)[] _fields) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        if (_tag != null) go.tag = _tag;
        var c = go.AddComponent<T>();
        foreach (var (n, v) in _fields) typeof(T).GetField(n, ANY).SetValue(c, v);
        go.SetActive(true);
        return c;
    }
    static T[] Many<T>(int _count) where T : Component
    {
        var a = new T[_count];
        for (int i = 0; i < _count; i++) a[i] = new GameObject(typeof(T).Name + i).AddComponent<T>();
        return a;
    }
    static void Setting<T>(ScriptableObjectList _list, T _data) where T : ScriptableObject
    {
        var d = (System.Collections.Generic.Dictionary<Type, ScriptableObject>)typeof(ScriptableObjectList).GetField("m_data_list", ANY).GetValue(_list);
        d[typeof(T)] = _data;
    }

    object Call(string _name, params object[] _args)
    {
        foreach (var m in typeof(BattleScene).GetMethods(ANY))
            if (m.Name == _name && m.GetParameters().Length == _args.Length) return m.Invoke(m.IsStatic ? null : m_scene, _args);
        foreach (var m in typeof(BaseScene).GetMethods(ANY))
            if (m.Name == _name && m.GetParameters().Length == _args.Length) return m.Invoke(m_scene, _args);
        throw new MissingMethodException(_name);
    }
    T Get<T>(string _name) => (T)Field(_name).GetValue(m_scene);
    void Set(string _name, object _v) => Field(_name).SetValue(m_scene, _v);
    static FieldInfo Field(string _name) => typeof(BattleScene).GetField(_name, ANY) ?? typeof(BaseScene).GetField(_name, ANY);

    BattleScene.PlayerData[] m_players;
    BattleScene.EnemyData[] m_enemies;

    // A party of _players (character ids 0..) against enemies of the given table ids, as
    // TurnCreateUI joins them (without the views).
    void Fighters(int _players, params int[] _enemy_ids)
    {
        var ids = new[] { -1, -1, -1, -1, -1 };
        Array.Copy(_enemy_ids, ids, _enemy_ids.Length);
        m_players = new BattleScene.PlayerData[_players];
        for (int i = 0; i < _players; i++)
        {
            m_save.Chara_NewEntry(i);
            m_save.Party_Entry(i, i, -1);
            m_players[i] = new BattleScene.PlayerData(true, i, i);
        }
        m_enemies = new BattleScene.EnemyData[_enemy_ids.Length];
        for (int i = 0; i < _enemy_ids.Length; i++) m_enemies[i] = new BattleScene.EnemyData(false, i, _enemy_ids[i], ids, i);
        var ex = Get<int[]>("exInt");
        ex[9] = _players;
        ex[7] = _enemy_ids.Length;
        Set("PlayerDatas", m_players);
        Set("EnemyDatas", m_enemies);
        Set("ActionOrders", Array.CreateInstance(Field("ActionOrders").FieldType.GetElementType(), _players + _enemy_ids.Length));
    }

    // An attack-kind skill row (kind 0 Attack, calc Damage, count 1, element None).
    void AttackSkill(int _id, int _power = 100, int _sp = 0)
    {
        m_load.m_skill_s[_id, 0] = "S" + _id;
        m_load.m_skill_i[_id, 0] = _sp;
        m_load.m_skill_i[_id, 1] = (int)BattleScene.eSkillType.Attack;
        m_load.m_skill_i[_id, 2] = (int)BattleScene.eSkillCalcType.Damage;
        m_load.m_skill_i[_id, 3] = _power;
        m_load.m_skill_i[_id, 4] = 1;
        m_load.m_skill_i[_id, 5] = (int)BattleScene.eElementKind.None;
        m_load.m_skill_i[_id, 6] = 2;
    }

    // One hit of the player on the enemy (no miss: avoid 0), as CalcSkill_Damage calls it.
    int Hit(BattleScene.BaseData _self, BattleScene.BaseData _target, BattleScene.eElementKind _element = BattleScene.eElementKind.None)
    {
        bool critical = false, avoid = false, good = false;
        return BattleScene.BaseData.Calc_AttackDamage(m_scene, _self, _target, true, false, BattleScene.eSkillCalcType.Damage,
            100, _element, 0, true, false, ref critical, ref avoid, ref good);
    }

    [Fact]
    public void DamageFollowsGuardElementResistHalvingAndTheBoughtBonus()
    {
        World();
        m_load.m_enemy_i[1, LoadDataManager.ENEMY_I_HP] = 9999;
        m_load.m_enemy_i[1, LoadDataManager.ENEMY_I_GUARD] = 400;
        m_load.m_enemy_i[2, LoadDataManager.ENEMY_I_HP] = 9999;
        m_load.m_enemy_i[2, LoadDataManager.ENEMY_I_ELEMENT] = (int)BattleScene.eElementKind.Earth;
        m_load.m_enemy_resist[2, 1] = 50;      // water resist 50%
        Fighters(1, 1, 2);
        var p = m_players[0];
        p.Status_AddDefaultAttack(300);
        var guarded = m_enemies[0];
        var earth = m_enemies[1];

        // Guard 400: (300 - 400/3) * 800/1200, then a 90..100% roll.
        int d = Hit(p, guarded);
        Assert.InRange(d, 99, 111);
        // No guard: 270..300; good element +30%, the enemy's table resist takes its share.
        Assert.InRange(Hit(p, earth), 270, 300);
        Assert.InRange(Hit(p, earth, BattleScene.eElementKind.Fire), 351, 390);
        Assert.InRange(Hit(p, earth, BattleScene.eElementKind.Water), 94, 105);   // bad -30%, resist 50%
        // Critical: rate 100 always, +50% damage.
        p.Status_AddDefaultCriticalRate(100);
        p.Status_AddDefaultCriticalDamage(50);
        Assert.InRange(Hit(p, earth), 405, 450);
        p.Status_AddDefaultCriticalRate(-100);
        // Guarding halves, Protect halves again.
        earth.SetGuard();
        Assert.InRange(Hit(p, earth), 135, 150);
        earth.Buff_SetActive(m_scene, BattleScene.eBuffKind.Protect, 3, 1);
        Assert.InRange(Hit(p, earth), 67, 75);
        earth.Buff_Release(BattleScene.eBuffKind.Protect);
        // The damage purchase doubles only when bought and switched on, and only player on enemy.
        m_save.Sys_SetBillActive(0, SaveDataManager.SYS_BILL_DAMAGE);
        Assert.InRange(Hit(p, earth), 135, 150);
        m_save.Sys_SetBill(true, SaveDataManager.SYS_BILL_DAMAGE);
        Assert.InRange(Hit(p, earth), 270, 300);
        m_save.Sys_SetBillActive(1, SaveDataManager.SYS_BILL_DAMAGE);
        Assert.InRange(Hit(p, earth), 135, 150);
        m_save.Sys_SetBillActive(0, SaveDataManager.SYS_BILL_DAMAGE);
        m_load.m_enemy_i[2, LoadDataManager.ENEMY_I_ATTACK] = 300;
        var back = new BattleScene.EnemyData(false, 1, 2, new[] { 1, 2, -1, -1, -1 }, 1);
        Assert.InRange(Hit(back, p), 270, 300);
    }

    [Fact]
    public void TurnOrderGoesToGuardThenFirstTimingThenSpeedWithPlayersWinningTies()
    {
        World();
        AttackSkill(0);
        AttackSkill(1);
        m_load.m_skill_i[1, LoadDataManager.SKILL_I_TIMING] = LoadDataManager.SKILL_I_TIMING_FIRST;
        m_load.m_enemy_i[1, LoadDataManager.ENEMY_I_HP] = 100;
        m_load.m_enemy_i[1, LoadDataManager.ENEMY_I_SPEED] = 10;
        Fighters(2, 1);
        m_players[0].Status_AddDefaultSpeed(10);
        m_players[1].Status_AddDefaultSpeed(5);
        var attack = new BattleScene.sBattleActionData(0, 0, true, false, false, false, 0, 100, BattleScene.eSkillCalcType.Damage, false);
        var orders = (Array)Get<object>("ActionOrders");

        int Next()
        {
            Call("TurnCalcOrder");
            return Get<int[]>("exInt")[6];
        }
        void Round()
        {
            Call("TurnCalcInitialize");
            // The enemy attacks with its normal skill 0 (timing default).
            m_enemies[0].Action_Set(attack);
            var o = orders.GetValue(2);
            o.GetType().GetField("m_actionKind").SetValue(o, 0);
            orders.SetValue(o, 2);
        }

        m_players[0].Action_Set(attack);
        m_players[1].Action_Set(attack);
        Round();
        Assert.Equal(0, Next());    // speed 10 ties the enemy's 10: the player slot wins
        Assert.Equal(2, Next());
        Assert.Equal(1, Next());

        m_players[1].Action_Set(new BattleScene.sBattleActionData(0, 1, false, false, false, false, 0, 100, BattleScene.eSkillCalcType.Damage, false));
        Round();
        Assert.Equal(1, Next());    // a first-timing skill goes before speed

        m_players[1].Action_Set(new BattleScene.sBattleActionData(2));
        m_players[0].Action_Set(new BattleScene.sBattleActionData(0, 1, false, false, false, false, 0, 100, BattleScene.eSkillCalcType.Damage, false));
        Round();
        Assert.Equal(1, Next());    // guarding goes before everything
        Assert.Equal(0, Next());
    }

    [Fact]
    public void BuffsSetStackResistAndRunOut()
    {
        World();
        m_load.m_enemy_i[1, LoadDataManager.ENEMY_I_HP] = 100;
        Fighters(1, 1);
        var p = m_players[0];
        var e = m_enemies[0];

        Assert.True(p.Buff_SetActive(m_scene, BattleScene.eBuffKind.Attack_Buff, 2, 1));
        p.Status_AddDefaultAttack(100);
        Assert.Equal(140, p.Status_GetAttackValue(m_scene));
        p.Buff_TurnUpdate();
        Assert.True(p.Buff_CheckActive(BattleScene.eBuffKind.Attack_Buff));
        p.Buff_TurnUpdate();
        Assert.False(p.Buff_CheckActive(BattleScene.eBuffKind.Attack_Buff));

        // A self-buff given with the skip flag keeps its turn through the end of the turn it was cast.
        p.Buff_SetActive(m_scene, BattleScene.eBuffKind.Attack_Buff, 1, 1, true, true, 0);
        p.Buff_TurnUpdate();
        Assert.True(p.Buff_CheckActive(BattleScene.eBuffKind.Attack_Buff));
        p.Buff_Release(BattleScene.eBuffKind.Attack_Buff);
        Assert.False(p.Buff_CheckActive(BattleScene.eBuffKind.Attack_Buff));

        // Stacks: a value of 3 takes three slots.
        p.Buff_SetActive(m_scene, BattleScene.eBuffKind.MindEye, 5, 3);
        Assert.Equal(3, p.Buff_GetStackCount(BattleScene.eBuffKind.MindEye));

        // A release of strengthening takes the Protect barrier like the other barriers.
        p.Buff_SetActive(m_scene, BattleScene.eBuffKind.Protect, 3, 1);
        p.Buff_ReleaseStrength(1);
        Assert.False(p.Buff_CheckActive(BattleScene.eBuffKind.Protect));

        // Weakening: split 100 always resists, Immune blocks, otherwise it lands.
        Assert.True(e.Buff_SetActive(m_scene, BattleScene.eBuffKind.Attack_Debuff, 2, 1));
        e.Buff_Release(BattleScene.eBuffKind.Attack_Debuff);
        e.Status_AddDefaultSplit(100);
        Assert.False(e.Buff_SetActive(m_scene, BattleScene.eBuffKind.Attack_Debuff, 2, 1));
        e.Status_AddDefaultSplit(-100);
        e.Buff_SetActive(m_scene, BattleScene.eBuffKind.Immune, 2, 1);
        Assert.False(e.Buff_SetActive(m_scene, BattleScene.eBuffKind.Attack_Debuff, 2, 1));
    }

    [Fact]
    public void SkillsNeedSpAndNoSilenceButTheNormalAttackNeither()
    {
        World();
        AttackSkill(0);
        AttackSkill(1, 100, 200);
        m_load.m_chara_i[0, LoadDataManager.CHARA_I_NORMAL_ATTACK] = 0;
        m_load.m_enemy_i[1, LoadDataManager.ENEMY_I_HP] = 9999;
        Fighters(1, 1);
        var p = m_players[0];
        p.Status_AddDefaultAttack(100);
        var e = m_enemies[0];

        int Act(int _skill)
        {
            int before = e.Status_GetHP();
            p.Action_Set(new BattleScene.sBattleActionData(0, _skill, _skill == 0, false, false, false, 0, 100, BattleScene.eSkillCalcType.Damage, false));
            Call("TurnCalcInitialize");
            Call("TurnCalcOrder");
            Call("TurnCalc_Proc_Main");
            return before - e.Status_GetHP();
        }

        int sp = p.Status_GetSP();
        Assert.True(sp < 200);
        // The popup queued last names what stopped the skill.
        string Popup() => System.Linq.Enumerable.Last(Get<System.Collections.Generic.List<BattleScene.sTurnViewData>>("m_turn_view_list"),
            v => v.m_view_kind == (int)BattleScene.sTurnViewData.eKind.ACTION_VIEW).m_text;
        Assert.Equal(0, Act(1));             // too little SP: nothing happens
        Assert.Equal(sp, p.Status_GetSP());
        Assert.Equal(LocaleTextNames.GetLocaleText(LocaleTextNames.BATTLE_VIEW_SP_SHORT_ID), Popup());
        p.Status_AddSP(200 - sp);
        Assert.True(Act(1) > 0);             // paid
        Assert.Equal(0, p.Status_GetSP());
        p.Status_AddSP(200);
        p.Buff_SetActive(m_scene, BattleScene.eBuffKind.Silence, 3, 1);
        Assert.Equal(0, Act(1));             // silenced
        Assert.Equal(LocaleTextNames.GetLocaleText(LocaleTextNames.BATTLE_VIEW_SILENCE_ID), Popup());
        Assert.Equal(200, p.Status_GetSP());
        Assert.True(Act(0) > 0);             // the normal attack still lands
    }

    [Fact]
    public void AutoTargetSkipsTheDeadAndWeighsTheSleeping()
    {
        World();
        m_load.m_enemy_i[1, LoadDataManager.ENEMY_I_HP] = 100;
        Fighters(2, 1);
        Call("TurnCalcInitialize");
        int[] Draw()
        {
            var n = new int[2];
            for (int i = 0; i < 400; i++) { Call("Auto_SelectTarget", 2); n[Call<int>("Auto_GetTarget")]++; }
            return n;
        }
        // Equal weights: both are picked.
        var even = Draw();
        Assert.True(even[0] > 100 && even[1] > 100);
        // Sleeping (-3) gives 1 and -2, shifted to 4 and 1: the sleeper is picked far less.
        m_players[1].Buff_SetActive(m_scene, BattleScene.eBuffKind.Sleep, 3, 1);
        var sleep = Draw();
        Assert.True(sleep[0] > 2 * sleep[1] && sleep[1] > 0);
        // The dead are never picked.
        m_players[0].CalcDamage(m_scene, 99999, false, ref m_dummy, false);
        Assert.False(m_players[0].CheckAlive());
        Assert.Equal(0, Draw()[0]);
    }
    bool m_dummy;
    T Call<T>(string _name, params object[] _args) => (T)Call(_name, _args);

    [Fact]
    public void PassivesFireOnTheirTimingWhileTheirConditionHoldsUpToTheirLimit()
    {
        World();
        m_load.m_enemy_i[1, LoadDataManager.ENEMY_I_HP] = 100;
        m_load.m_enemy_passive[1, 0] = 0;
        // Passive 0: while its own HP is 50% or more, it gives itself an attack buff (3 turns); no second effect.
        var sh = m_load.m_passive_sh;
        sh[0, 1] = (int)BattleScene.ePassiveTiming.BattleStart;
        sh[0, 3] = (int)BattleScene.ePassiveFlagTarget.Self;
        sh[0, 4] = (int)BattleScene.ePassiveFlagKind.Hp_Up;
        sh[0, 5] = 50;
        var pi = m_load.m_passive_i;
        pi[0, 0, 0] = (int)BattleScene.eSkillEff.A_Attack_Buff;
        pi[0, 0, 1] = (int)BattleScene.ePassiveFlagTarget.Self;
        pi[0, 0, 2] = 100;
        pi[0, 0, 3] = 3;
        pi[0, 0, 4] = 1;
        pi[0, 0, 6] = pi[0, 1, 6] = -1;
        m_load.m_effect_s = new string[299, K("EFFECT_S_LENGTH")];
        m_load.m_effect_s[298, 0] = "eff_passive";     // the activation effect
        Fighters(1, 1);
        var e = m_enemies[0];
        bool Fires(BattleScene.ePassiveTiming _timing, int _value)
        {
            e.Buff_Release(BattleScene.eBuffKind.Attack_Buff);
            e.Passive_CommandInitialize();
            for (int i = 0; i < 5 && !Call<bool>("Passive_Check_All", _timing, _value); i++) { }
            return e.Buff_CheckActive(BattleScene.eBuffKind.Attack_Buff);
        }

        Assert.True(Fires(BattleScene.ePassiveTiming.BattleStart, 0));
        Assert.False(Fires(BattleScene.ePassiveTiming.Turn_0, 0));
        Assert.False(Fires(BattleScene.ePassiveTiming.Always, 0));
        // The condition: below half HP it stays off.
        bool dead = false;
        e.CalcDamage(m_scene, 60, false, ref dead, false);
        Assert.False(Fires(BattleScene.ePassiveTiming.BattleStart, 0));
        e.CalcRecovary(m_scene, 60);
        // Turn timings with value 2: only turn 2, up to 2, from 2, every 2nd.
        foreach (var (timing, turns) in new[] {
            (BattleScene.ePassiveTiming.Turn_0, "-+--"), (BattleScene.ePassiveTiming.Turn_1, "++--"),
            (BattleScene.ePassiveTiming.Turn_2, "-+++"), (BattleScene.ePassiveTiming.Turn_3, "-+-+") })
        {
            sh[0, 1] = (int)timing;
            sh[0, 2] = 2;
            for (int t = 1; t <= 4; t++) Assert.True(turns[t - 1] == '+' == Fires(BattleScene.ePassiveTiming.Turn_0, t), timing + " turn " + t);
        }
        // A use limit of 1: once per battle; a rate of 0: never.
        sh[0, 1] = (int)BattleScene.ePassiveTiming.BattleStart;
        pi[0, 0, 5] = 1;
        Assert.True(Fires(BattleScene.ePassiveTiming.BattleStart, 0));
        Assert.False(Fires(BattleScene.ePassiveTiming.BattleStart, 0));
        pi[0, 0, 5] = 0;
        pi[0, 0, 2] = 0;
        Assert.False(Fires(BattleScene.ePassiveTiming.BattleStart, 0));

        // The shipped passives 0-2 (Bin/ev_data) do what their texts say, always on.
        LocaleManager.Instance.m_now_language = eLocaleLanguage.EN;
        m_load.LoadDataEvent("PASSIVE");
        for (int i = 0; i < 3; i++) m_load.m_enemy_passive[1, i] = i;
        Fighters(1, 1);
        e = m_enemies[0];
        e.Status_AddDefaultAttack(100 - e.Status_GetDefaultAttack());
        m_players[0].Status_AddDefaultAttack(200 - m_players[0].Status_GetDefaultAttack());
        UnityEngine.Random.InitState(1);
        int damage = Hit(m_players[0], e);
        for (int i = 0; i < 5 && !Call<bool>("Passive_Check_All", BattleScene.ePassiveTiming.Always, 0); i++) { }
        UnityEngine.Random.InitState(1);
        Assert.InRange(Hit(m_players[0], e), damage * 9 / 10 - 1, damage * 9 / 10 + 1);
        e.Status_AddDefaultGuard(100 - e.Status_GetDefaultGuard());
        Assert.Equal(new[] { "Damage taken -10%", "Attack +" + (e.Status_GetAttackValue(m_scene) - 100) + "%", "Guard +" + (e.Status_GetGuardValue(m_scene) - 100) + "%" },
            new[] { m_load.Passive_GetText(0), m_load.Passive_GetText(1), m_load.Passive_GetText(2) });
    }

    [Fact]
    public void EnemyAiUsesASkillOnlyWhileItsConditionHoldsTheLastOneFirst()
    {
        World();
        AttackSkill(0);
        AttackSkill(1);
        AttackSkill(2);
        m_load.m_enemy_i[1, LoadDataManager.ENEMY_I_HP] = 100;
        m_load.m_enemy_i[1, LoadDataManager.ENEMY_I_NORMAL_SKILL_ID] = 0;
        void EnemySkill(int _slot, int _skill, BattleScene.eSkillUseFlagType _flag, int _value)
        {
            m_load.m_enemy_skill[1, _slot, LoadDataManager.ENEMY_SKILL_ID] = _skill;
            m_load.m_enemy_skill[1, _slot, LoadDataManager.ENEMY_SKILL_FLAG] = (int)_flag;
            m_load.m_enemy_skill[1, _slot, LoadDataManager.ENEMY_SKILL_FLAG_VALUE] = _value;
        }
        EnemySkill(0, 1, BattleScene.eSkillUseFlagType.HpUnder, 50);   // skill 1 at half HP or less
        EnemySkill(1, 2, BattleScene.eSkillUseFlagType.Turn_2, 3);     // skill 2 from turn 3
        Fighters(1, 1);
        var e = m_enemies[0];
        Call("TurnCalcInitialize");
        int Pick(int _turn, bool _at_action = false)
        {
            Get<int[]>("exInt")[10] = _turn;
            Call("Auto_CalcAction", 1, _at_action, false);
            return Call<int>("Auto_GetSkillID");
        }

        Assert.Equal(0, Pick(1));           // no condition holds: the normal attack
        bool dead = false;
        e.CalcDamage(m_scene, 60, false, ref dead, false);
        Assert.Equal(1, Pick(1));           // HP 40%
        Assert.Equal(2, Pick(3));           // both hold: the later one in the table
        // Picked again at its action's time (TurnCalc_Proc_Prev), a first-timing skill is left out.
        m_load.m_skill_i[2, LoadDataManager.SKILL_I_TIMING] = LoadDataManager.SKILL_I_TIMING_FIRST;
        Assert.Equal(1, Pick(3, true));
        m_load.m_skill_i[2, LoadDataManager.SKILL_I_TIMING] = LoadDataManager.SKILL_I_TIMING_DEFAULT;
        e.CalcRecovary(m_scene, 60);
        Assert.Equal(2, Pick(4));
        Assert.Equal(0, Pick(2));
        // A buff condition; silence stops every skill.
        EnemySkill(0, 1, BattleScene.eSkillUseFlagType.Buff, (int)BattleScene.eBuffKind.Attack_Buff);
        e.Buff_SetActive(m_scene, BattleScene.eBuffKind.Attack_Buff, 3, 1);
        Assert.Equal(1, Pick(2));
        e.Buff_SetActive(m_scene, BattleScene.eBuffKind.Silence, 3, 1);
        Assert.Equal(0, Pick(3));
    }

    // ---- the battle scene from its prefab (src/Resources/Views/Battle), after the start ----

    const string BATTLE_SCENE_PATH = "Views/Battle/BattleScene";

    // Starts the game to the title, gives the party _party (character ids) and the encounter row, then loads the
    // Battle scene (its objects from the prefab) as MapScene's battle change does.
    void StartBattle(System.Collections.Generic.List<string> _log, int _encount, params int[] _party)
    {
        Application.persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "battle-tests-" + Guid.NewGuid().ToString("N"));
        StandIn.LogSink = _log.Add;
        GameHost.Start(false);
        Assert.True(GameHost.RunUntilTitle(1000));
        UnityEngine.SceneManagement.SceneManager.Registry[eUserSceneKind.Battle.GetPath()] =
            () => UnityEngine.Object.Instantiate(Resources.Load<GameObject>(BATTLE_SCENE_PATH));
        m_save = SaveDataManager.Instance;
        m_load = LoadDataManager.Instance;
        m_save.Private_AllInitialize(false);
        EventManager.Instance.ms_EV_EF_ON((int)EventManager.eEV_FR_OPEN.戦闘);   // past the first battle's and the first quest's tutorials
        EventManager.Instance.ms_EV_EF_ON((int)EventManager.eEV_FR_OPEN.outorg_quest_tutorial_f);
        for (int i = 0; i < _party.Length; i++)
        {
            m_save.Chara_NewEntry(_party[i]);
            m_save.Party_Entry(i, _party[i], -1);
        }
        CacheManager.Instance.m_encountTableIndex = _encount;
        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(eUserSceneKind.Battle.GetPath());
        for (int i = 0; i < 10 && m_scene == null; i++)
        {
            StandIn.Step();
            m_scene = UnityEngine.Object.FindObjectOfType<BattleScene>();
        }
        Assert.NotNull(m_scene);
    }

    // A tap on a view's button (the prefab joins each Button's onClick to its ButtonController.ButtonProc).
    static void Click(GameObject _button) => UIManager.RequestBtnClick(_button);

    // A tap on the screen (down one frame, up the next), as MultiTouchManager reads it.
    static void Tap()
    {
        Input.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Began, position = new Vector2(100, 100) });
        StandIn.Step();
        Input.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Ended, position = new Vector2(100, 100) });
        StandIn.Step();
        Input.SetTouches();
    }

    // Steps frames as a player would: Attack, then the first living enemy (twice: pick, confirm); taps through
    // the result. Returns the turn states passed, stopping at the battle end (10) or the game-over menu (13).
    System.Collections.Generic.List<int> PlayByAttacking(int _frames)
    {
        var states = new System.Collections.Generic.List<int>();
        for (int i = 0; i < _frames; i++)
        {
            int now = Get<int>("m_turn_state");
            if (states.Count == 0 || states[states.Count - 1] != now) states.Add(now);
            if (now == 10 || now == 13) break;
            if (now == 4) Click(Call<GameObject>("Cmd_GetAttackBtn"));
            if (now == 61 && i % 30 == 0) Tap();
            if (now == 5)
                for (int e = 0; e < m_scene.GetEnemyCount(); e++)
                    if (m_scene.GetEnemyData(e).CheckAlive()) { Click(Get<EnemyUIController[]>("EnemyUIs")[e].GetBtn()); break; }
            if (now == 12 && Get<int>("m_result_proc") == 2 && i % 30 == 0) Tap();
            if (now == 12 && Get<int>("m_result_proc") == 5 && !Get<bool>("m_result_dialog_wait") && i % 30 == 0)   // a learning dialog
                Click(Get<CanvasGroup>("m_result_dialog_group").transform.Find("window/confirm").gameObject);
            StandIn.Step();
        }
        return states;
    }

    [Fact]
    public void BattlePlaysThroughUpdateFromThePartyToTheResultInTheSave()
    {
        var log = new System.Collections.Generic.List<string>();
        StartBattle(log, 0, 0, 1);   // Allen and Lia against encounter row 0: one or two slimes
        int gold = m_save.User_GetGold();
        int exp0 = m_save.m_chara_i[0, 0], exp1 = m_save.m_chara_i[1, 0];

        var states = PlayByAttacking(20000);
        Assert.True(states.Contains(10), string.Join(",", states) + "\n" + string.Join("\n", log.FindAll(l => l.StartsWith("[Exception]"))));
        Assert.Empty(log.FindAll(l => l.StartsWith("[Exception]") || l.StartsWith("[Error]")));
        // set-up, command, target, order, the turn steps, the dead check, the result, the end
        foreach (int st in new[] { 0, 14, 1, 2, 3, 4, 5, 6, 50, 51, 52, 53, 9, 12, 10 }) Assert.Contains(st, states);
        Assert.Equal(2, m_scene.GetPlayerCount());
        int kills = m_scene.GetEnemyDeadCount();
        Assert.Equal(m_scene.GetEnemyCount(), kills);
        // Slime: 3 gold, 5 exp each, no purchase bonus; exp goes to both members and is written to the save.
        Assert.Equal(gold + 3 * kills, m_save.User_GetGold());
        Assert.Equal(exp0 + 5 * kills, m_save.m_chara_i[0, 0]);
        Assert.Equal(exp1 + 5 * kills, m_save.m_chara_i[1, 0]);
    }

    [Fact]
    public void ResultGoldAndExpGrowOnlyWhileTheirPurchaseIsBoughtAndOn()
    {
        foreach (bool on in new[] { true, false })
        {
            var log = new System.Collections.Generic.List<string>();
            m_scene = null;
            StartBattle(log, 0, 0);
            // Only the test's own call sets a purchase (the billing stand-in answers unpaid).
            m_save.Sys_SetBill(true, SaveDataManager.SYS_BILL_GOLD);
            m_save.Sys_SetBill(true, SaveDataManager.SYS_BILL_EXP);
            m_save.Sys_SetBillActive(on ? 0 : 1, SaveDataManager.SYS_BILL_GOLD);
            m_save.Sys_SetBillActive(on ? 0 : 1, SaveDataManager.SYS_BILL_EXP);
            int gold = m_save.User_GetGold();
            int exp = m_save.m_chara_i[0, 0];
            Assert.Contains(10, PlayByAttacking(20000));
            int kills = m_scene.GetEnemyDeadCount();
            Assert.Equal(gold + (on ? 6 : 3) * kills, m_save.User_GetGold());
            // The save keeps the level and the exp into it: level-ups take the table's need off.
            int left = exp + (on ? 15 : 5) * kills, level = 1;
            while (left >= m_load.Exp_GetNextNeedValue(level)) left -= m_load.Exp_GetNextNeedValue(level++);
            Assert.Equal(on ? 2 : 1, level);
            Assert.Equal(level, m_save.Chara_GetLevel(0));
            Assert.Equal(left, m_save.m_chara_i[0, 0]);
        }
    }

    [Fact]
    public void LevelUpsStopAtTheCapAndACappedMemberTakesNoExp()
    {
        // Allen one exp short of level 99, Lia already at 99, against the slimes.
        var log = new System.Collections.Generic.List<string>();
        StartBattle(log, 0, 0, 1);
        m_save.m_chara_sh[0, 0] = 98;
        m_save.m_chara_i[0, 0] = m_load.Exp_GetNextNeedValue(98) - 1;
        m_save.m_chara_sh[1, 0] = 99;
        m_save.m_chara_i[1, 0] = 7;
        int exp0 = m_save.m_chara_i[0, 0];
        Assert.Contains(10, PlayByAttacking(20000));
        int kills = m_scene.GetEnemyDeadCount();
        Assert.Equal(99, m_save.Chara_GetLevel(0));
        Assert.InRange(m_save.m_chara_i[0, 0], exp0 + 1, exp0 + 5 * kills);   // exp after reaching the cap is not added
        Assert.Equal(99, m_save.Chara_GetLevel(1));
        Assert.Equal(7, m_save.m_chara_i[1, 0]);
        Assert.Empty(log.FindAll(l => l.StartsWith("[Exception]") || l.StartsWith("[Error]")));
    }

    [Fact]
    public void StartEventsFightStartsTheDragonsBattleThenTestTownsZoneEncountersAndTheMapKeepsItsObjects()
    {
        // A new game from the title to its first map.
        var log = new System.Collections.Generic.List<string>();
        Application.persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "battle-tests-" + Guid.NewGuid().ToString("N"));
        StandIn.LogSink = log.Add;
        GameHost.Start(false);
        Assert.True(GameHost.RunUntilTitle(1000));
        var title = UnityEngine.Object.FindObjectOfType<TitleScene>();
        Assert.True(StepUntil(() => (int)typeof(TitleScene).GetField("m_turn_state", ANY).GetValue(title) == 2, 600));
        for (int i = 0; i < 60; i++) StandIn.Step();
        Tap();
        for (int i = 0; i < 30; i++) StandIn.Step();
        Click(title.transform.Find("CanvasMain/MainGroup/btn_space/newgame").gameObject);
        for (int i = 0; i < 16; i++) StandIn.Step();   // it dips, then asks
        Click(title.transform.Find("CanvasEula/window/yes").gameObject);
        Assert.True(StepUntil(() => GameHost.OpenScene == eUserSceneKind.Map, 600));

        // E00's start event asks (after Lia's line, tapped through); "Fight" starts the dragon's event battle (encounter row 2).
        Transform select = GameObject.FindGameObjectWithTag("UIs/Canvas").transform.Find("Select");
        Assert.True(StepUntil(() => MessageManager.Instance.CheckActive() && MessageManager.Instance.CheckNowWaiting(), 600));
        string mapName = CacheManager.Instance.m_mapDataName;
        Assert.NotEmpty(mapName);
        Tap();
        Assert.True(StepUntil(() => select.gameObject.activeSelf, 120));
        Click(select.Find("Button_0").gameObject);
        Assert.True(StepUntil(() => (m_scene = UnityEngine.Object.FindObjectOfType<BattleScene>()) != null, 600));
        Assert.Equal(2, CacheManager.Instance.m_encountTableIndex);
        Assert.True(StepUntil(() => Get<int>("m_turn_state") == 61));                   // the dragon's talk (its passive)
        Assert.Equal("Dark Dragon", GameObject.FindGameObjectWithTag("Battle/Talk/Title").GetComponent<UnityEngine.UI.Text>().text);

        // The first battle shows its tutorial: each window's OK, once it unlocks, until the commands; then its flag is set.
        Assert.True(StepUntil(() => Get<int>("m_turn_state") == 19));
        var ok = Get<GameObject>("m_tuto_canvas").transform.Find("window/ok").GetComponent<UnityEngine.UI.Button>();
        Assert.False(EventManager.Instance.CheckFlag((int)EventManager.eEV_FR_OPEN.戦闘));
        Assert.True(StepUntil(() => { if (ok.gameObject.activeInHierarchy && ok.interactable) Click(ok.gameObject); return Get<int>("m_turn_state") == 4; }));
        Assert.True(EventManager.Instance.CheckFlag((int)EventManager.eEV_FR_OPEN.戦闘));
        // The turn order's icons stand at their own guides, Allen's apart from the dragon's.
        Transform icons = GameObject.FindGameObjectWithTag("Battle/Order/Parent").transform.Find("ImageSpace");
        Assert.NotEqual(icons.Find("player0").position, icons.Find("enemy0").position);

        // Won (the dragon weakened), the battle's end returns to the map it started from, where the event asks again.
        m_save = SaveDataManager.Instance;
        int gold = m_save.User_GetGold();
        m_scene.GetEnemyData(0).Status_SetHp(1);
        Assert.Contains(10, PlayByAttacking(20000));
        Assert.Equal(gold + 200, m_save.User_GetGold());
        Assert.True(StepUntil(() => GameHost.OpenScene == eUserSceneKind.Map && UnityEngine.Object.FindObjectOfType<BattleScene>() == null, 600));
        Assert.Equal(mapName, CacheManager.Instance.m_mapDataName);
        Assert.True(StepUntil(() => MessageManager.Instance.CheckActive() && MessageManager.Instance.CheckNowWaiting(), 600));
        Tap();
        Assert.True(StepUntil(() => select.gameObject.activeSelf, 120));

        // "Go on" (Lia joins; her two pages tapped, the review prompt declined) takes the party to TestTown, whose shop
        // opens; left, walking its zone (cells 6..8 of rows 1..2) brings an encounter with the quests' enemies: their
        // zoom, then the first quest's tutorial, once; the party of two fights it.
        Click(select.Find("Button_1").gameObject);
        for (int page = 0; page < 2; page++)
        {
            Assert.True(StepUntil(() => MessageManager.Instance.CheckActive() && MessageManager.Instance.CheckNowWaiting(), 600));
            Tap();
        }
        Transform sysMes = GameObject.FindGameObjectWithTag("UIs/Canvas").transform.Find("SysMes");
        Assert.True(StepUntil(() => sysMes.gameObject.activeSelf, 600));
        for (int i = 0; i < 60; i++) StandIn.Step();
        Click(sysMes.Find("button_space/double/no").gameObject);
        var map = UnityEngine.Object.FindObjectOfType<MapScene>();
        Assert.True(StepUntil(() => (bool)typeof(MapScene).GetField("m_shop_proc", ANY).GetValue(map), 600));
        Assert.Equal("TestTown", CacheManager.Instance.m_mapDataName);
        for (int i = 0; i < 120; i++) StandIn.Step();
        Click(map.transform.Find("CanvasShop/back_button_space/BackButton").gameObject);
        Assert.True(StepUntil(() => (int)typeof(MapScene).GetField("m_turn_state", ANY).GetValue(map) == 1, 600));
        void WalkUntilBattle()
        {
            Transform player = CharacterManager.Instance.MainPlayer_GetCtrl().transform;
            KeyCode key = KeyCode.RightArrow;
            m_scene = null;
            Assert.True(StepUntil(() =>
            {
                if (player.position.x > 1.9f) key = KeyCode.LeftArrow;
                if (player.position.x < 1.0f) key = KeyCode.RightArrow;
                Input.SetKey(KeyCode.LeftArrow, key == KeyCode.LeftArrow);
                Input.SetKey(KeyCode.RightArrow, key == KeyCode.RightArrow);
                return (m_scene = UnityEngine.Object.FindObjectOfType<BattleScene>()) != null;
            }, 6000));
            Input.SetKey(key, false);
        }
        WalkUntilBattle();
        m_states.Clear();
        Assert.False(EventManager.Instance.CheckFlag((int)EventManager.eEV_FR_OPEN.outorg_quest_tutorial_f));
        ok = Get<GameObject>("m_tuto_canvas").transform.Find("window/ok").GetComponent<UnityEngine.UI.Button>();
        Assert.True(StepUntil(() => { if (ok.gameObject.activeInHierarchy && ok.interactable) Click(ok.gameObject); return Get<int>("m_turn_state") == 4; }));
        Assert.Contains(16, m_states);
        Assert.Contains(19, m_states);
        Assert.True(EventManager.Instance.CheckFlag((int)EventManager.eEV_FR_OPEN.outorg_quest_tutorial_f));
        gold = m_save.User_GetGold();
        Assert.Contains(10, PlayByAttacking(20000));
        Assert.True(m_save.User_GetGold() > gold);
        int kills = 0, target = 0;
        m_save.Quest_CheckClearProgress(2, ref kills, ref target);              // "Seasoned Fighter" counts the kills
        Assert.Equal(m_scene.GetEnemyDeadCount(), kills);
        Assert.True(StepUntil(() => GameHost.OpenScene == eUserSceneKind.Map && UnityEngine.Object.FindObjectOfType<BattleScene>() == null, 600));
        map = UnityEngine.Object.FindObjectOfType<MapScene>();
        Assert.True(StepUntil(() => (int)typeof(MapScene).GetField("m_turn_state", ANY).GetValue(map) == 1, 600));
        Assert.Equal("TestTown", CacheManager.Instance.m_mapDataName);     // back on the map the battle started from

        // The map's warp, chest, NPCs and encounter zone came through the battle; walking the zone brings the next one.
        int Under<T>(string _tag) where T : Component => GameObject.FindGameObjectWithTag(_tag).GetComponentsInChildren<T>(true).Length;
        Assert.Equal(1, Under<WarpContlloer>("Map/WarpData"));
        Assert.Equal(1, Under<TreasureController>("Map/TreasureData"));
        Assert.Equal(2, Under<NPCController>("Map/NpcData"));
        Assert.Equal(1, Under<EncountController>("Map/EncountData"));
        WalkUntilBattle();
        Assert.Empty(log.FindAll(l => l.StartsWith("[Exception]") || l.StartsWith("[Error]")));
    }

    [Fact]
    public void EscapeRollsOnBattlePowerIsRefusedInEventBattlesAndAFailureHoldsForTheTurn()
    {
        // Allen and Lia against one or two slimes: their power is more than twice the slimes', a sure escape,
        // back to the map through the battle end, with no result.
        var log = new System.Collections.Generic.List<string>();
        StartBattle(log, 0, 0, 1);
        OpenEscape();
        Assert.True(Power(true) >= 2 * Power(false));
        Assert.Equal(LocaleTextNames.GetLocaleText(257), EscText("CheckSpace/Text"));
        int gold = m_save.User_GetGold();
        var hard = Get<GameObject>("m_esc_window").GetComponent<HardkeyCursolEntry>();   // the cursor on Yes, No beside it
        TitleMenuTests.Pad(KeyCode.RightArrow);
        Assert.Equal(1, hard.GetCursorNo(0));
        TitleMenuTests.Pad(KeyCode.LeftArrow);
        Assert.Equal(0, hard.GetCursorNo(0));
        TitleMenuTests.Pad(KeyCode.Z);
        Assert.Equal(LocaleTextNames.GetLocaleText(260), EscText("ResultSpace/Text"));
        Click(Esc("ResultSpace/ok"));
        Assert.True(StepUntil(() => UnityEngine.Object.FindObjectOfType<MapScene>() != null && m_scene == null));
        Assert.DoesNotContain(12, m_states);
        Assert.Equal(gold, m_save.User_GetGold());
        Assert.Empty(log.FindAll(l => l.StartsWith("[Exception]") || l.StartsWith("[Error]")));

        // The dragon's event battle (encounter row 2) refuses: its question is the give-up one, and Yes loses the battle.
        m_scene = null;
        StartBattle(log, 2, 0);
        OpenEscape();
        Assert.Equal(LocaleTextNames.GetLocaleText(486), EscText("CheckSpace/Text"));
        Click(Esc("CheckSpace/yes"));
        Assert.True(StepUntil(() => Get<int>("m_turn_state") == 13));
        Assert.Contains(8, m_states);

        // Escape allowed against the dragon: Allen alone has a small chance (power ratio x 50%); the roll fails,
        // a second try this turn only shows the failure, and the next turn offers the roll again.
        m_scene = null;
        StartBattle(log, 2, 0);
        m_load.m_encount_i[2, 10] = 0;     // ENCOUNT_I_ESC_KIND: the normal roll
        OpenEscape();
        Assert.True(Power(true) * 50 < Power(false) * 30);
        UnityEngine.Random.InitState(1);   // a roll of 30 or more
        Click(Esc("CheckSpace/yes"));
        StandIn.Step();
        Assert.Equal(LocaleTextNames.GetLocaleText(261), EscText("ResultSpace/Text"));
        Click(Esc("ResultSpace/ok"));
        StandIn.Step();
        Assert.Equal(4, Get<int>("m_turn_state"));
        Assert.False(Get<GameObject>("m_esc_window").activeSelf);
        Click(GameObject.FindGameObjectWithTag("Battle/Option/Escape/Button"));
        StandIn.Step();
        Assert.False(Esc("CheckSpace").activeSelf);
        Assert.Equal(LocaleTextNames.GetLocaleText(264), EscText("ResultSpace/Text"));
        Click(Esc("ResultSpace/ok"));
        StandIn.Step();
        Assert.Equal(4, Get<int>("m_turn_state"));
        // Attack for the turn, then escape is offered again.
        Click(Call<GameObject>("Cmd_GetAttackBtn"));
        Assert.True(StepUntil(() => { if (Get<int>("m_turn_state") == 5) Click(Get<EnemyUIController[]>("EnemyUIs")[0].GetBtn()); return m_states.Contains(6) && Get<int>("m_turn_state") == 4; }));
        OpenEscape();
        Assert.Equal(LocaleTextNames.GetLocaleText(257), EscText("CheckSpace/Text"));
    }

    [Fact]
    public void GameOverMenuRevivesRetriesTheSameEnemiesOrGoesToTitle()
    {
        var log = new System.Collections.Generic.List<string>();
        foreach (int choice in new[] { 2, 1, 0 })
        {
            // Allen alone falls to the dragon (encounter row 2); the menu: 0 title, 1 retry, 2 revive.
            m_scene = null;
            StartBattle(log, 2, 0);
            Assert.Contains(13, PlayByAttacking(20000));
            Assert.False(m_scene.GetPlayerData(0).CheckAlive());
            var menu = Get<GameObject>("m_gameover_space");
            Assert.True(StepUntil(() => Get<int>("m_gameover_proc") == 3));
            for (int i = 0; i < choice; i++) TitleMenuTests.Pad(KeyCode.DownArrow);              // the cursor starts on the top one
            Assert.Equal(choice, menu.GetComponent<HardkeyCursolEntry>().GetCursorNo(0));
            TitleMenuTests.Pad(KeyCode.Z);
            Assert.True(StepUntil(() => Get<int>("m_gameover_proc") == 5));
            Assert.Equal(LocaleTextNames.GetLocaleText(294 + 2 * choice), GameObject.FindGameObjectWithTag("Battle/Option/Lose/WindowText").GetComponent<UnityEngine.UI.Text>().text);
            if (choice == 2)
            {
                // Back closes the question and returns to the choices.
                Click(GameObject.FindGameObjectWithTag("Battle/Option/BackButton"));
                Assert.True(StepUntil(() => Get<int>("m_gameover_proc") == 3));
                Click(menu.transform.Find("BtnSpace/revive").gameObject);
                Assert.True(StepUntil(() => Get<int>("m_gameover_proc") == 5));
            }
            var old = m_scene;
            var ids = (int[])CacheManager.Instance.m_encount_enemy_ids.Clone();
            Click(menu.transform.Find("Window/yes").gameObject);
            switch (choice)
            {
            case 2:     // revived at full HP, back to the commands of the same battle
                Assert.True(StepUntil(() => Get<int>("m_turn_state") == 4));
                var allen = m_scene.GetPlayerData(0);
                Assert.True(allen.CheckAlive());
                Assert.Equal(allen.Status_GetHPMax(), allen.Status_GetHP());
                break;
            case 1:     // the Battle scene again, against the same enemies
                Assert.True(StepUntil(() => (m_scene = UnityEngine.Object.FindObjectOfType<BattleScene>()) != null && m_scene != old
                    && Get<int>("m_turn_state") == 4));
                Assert.Equal(ids, CacheManager.Instance.m_encount_enemy_ids);
                Assert.False(CacheManager.Instance.m_encount_enemy_id_use);
                Assert.True(m_scene.GetPlayerData(0).CheckAlive());
                break;
            case 0:     // the Title scene
                Assert.True(StepUntil(() => UnityEngine.Object.FindObjectOfType<TitleScene>() != null));
                Assert.Null(UnityEngine.Object.FindObjectOfType<BattleScene>());
                break;
            }
        }
        Assert.Empty(log.FindAll(l => l.StartsWith("[Exception]") || l.StartsWith("[Error]")));
    }

    // Steps frames until _done (or _frames run out), keeping the turn states passed in m_states; true when it came.
    readonly System.Collections.Generic.List<int> m_states = new System.Collections.Generic.List<int>();
    bool StepUntil(Func<bool> _done, int _frames = 3000)
    {
        for (int i = 0; i <= _frames; i++)
        {
            if (m_scene != null)
            {
                int st = Get<int>("m_turn_state");
                if (m_states.Count == 0 || m_states[m_states.Count - 1] != st) m_states.Add(st);
                if (st == 61 && i % 30 == 29 && !_done()) Tap();   // a battle talk (the dragon's) waits for a tap
            }
            if (_done()) return true;
            StandIn.Step();
        }
        return false;
    }
    // Waits for the command input, then taps Escape.
    void OpenEscape()
    {
        m_states.Clear();
        Assert.True(StepUntil(() => Get<int>("m_turn_state") == 4));
        StandIn.Step();
        Click(GameObject.FindGameObjectWithTag("Battle/Option/Escape/Button"));
        StandIn.Step();
        Assert.True(Get<GameObject>("m_esc_window").activeSelf);
    }
    GameObject Esc(string _path) => Get<GameObject>("m_esc_window").transform.Find(_path).gameObject;
    string EscText(string _path) => Esc(_path).GetComponent<UnityEngine.UI.Text>().text;
    int Power(bool _players)
    {
        int sum = 0;
        if (_players) for (int i = 0; i < m_scene.GetPlayerCount(); i++) sum += m_scene.GetPlayerData(i).GetBattlePower();
        else for (int i = 0; i < m_scene.GetEnemyCount(); i++) sum += m_scene.GetEnemyData(i).GetBattlePower();
        return sum;
    }

    // ---- the last parts: drops, the situation panel, battle talk, the skill list, auto-battle ----

    [Fact]
    public void DropsAreRolledAddedToTheSaveAndAnEquipmentDropNeedsBagSpace()
    {
        foreach (bool full in new[] { false, true })
        {
            // Every slime drops 2 slime jellies (material 1) and an iron sword (weapon 2), both 100%.
            var log = new System.Collections.Generic.List<string>();
            m_scene = null;
            StartBattle(log, 0, 0);
            int[,] drop = { { 301, 100, 2, 2 }, { 2, 100, 1, 1 } };
            for (int j = 0; j < 2; j++) for (int c = 0; c < 4; c++) m_load.m_enemy_drop[0, j, c] = drop[j, c];
            for (int i = 0; i < 100; i++) if (full && m_save.m_weapon_sh[i, 0] == -1) m_save.m_weapon_sh[i, 0] = 0;
            int jelly = m_save.m_material_sh[1, SaveDataManager.MATERIAL_SH_COUNT];
            Assert.Contains(10, PlayByAttacking(20000));
            int kills = m_scene.GetEnemyDeadCount(), swords = 0;
            for (int i = 0; i < 100; i++) if (m_save.m_weapon_sh[i, 0] == 2) swords++;
            Assert.Equal(jelly + 2 * kills, m_save.m_material_sh[1, SaveDataManager.MATERIAL_SH_COUNT]);
            Assert.Equal(full ? 0 : kills, swords);
            Assert.Empty(log.FindAll(l => l.StartsWith("[Exception]") || l.StartsWith("[Error]")));
        }
    }

    [Fact]
    public void SituationPanelShowsStatusBuffsAndTribesUntilTheNextCommand()
    {
        // Allen and Lia against the dragon (encounter row 2: one dark dragon, a beast).
        var log = new System.Collections.Generic.List<string>();
        StartBattle(log, 2, 0, 1);
        Assert.True(StepUntil(() => Get<int>("m_turn_state") == 1));
        var allen = m_scene.GetPlayerData(0);
        allen.Buff_SetActive(m_scene, BattleScene.eBuffKind.Attack_Buff, 3, 1);
        Assert.True(StepUntil(() => Get<int>("m_turn_state") == 4));
        StandIn.Step();
        // Shown while the situation key (the pad's square: C) is held, as a held press on its button.
        Input.SetKey(KeyCode.C, true);
        for (int i = 0; i < 30; i++) StandIn.Step();
        var status = Get<CanvasGroup>("m_situationStatusCanvas");
        var buffs = status.transform.parent.Find("SituationBuffCanvas");
        Assert.True(status.GetComponent<Canvas>().enabled);
        Assert.Equal(1f, status.alpha);
        Text(status.transform, "player0/status_space/attack_text", allen.Status_GetAttackValue(m_scene).ToString());
        Text(status.transform, "player1/status_space/guard_text", m_scene.GetPlayerData(1).Status_GetGuardValue(m_scene).ToString());
        Text(buffs, "player0/buff_space/buff_1/name", BattleScene.eBuffKind.Attack_Buff.GetName());
        Text(buffs, "player0/buff_space/buff_1/icon/turn", "3");
        Text(buffs, "enemy0/tribe/name", BattleScene.eTribeKind.Beast.GetName());
        Assert.False(buffs.Find("player2").gameObject.activeSelf);     // no third member
        Assert.Equal(4, Get<int>("m_turn_state"));

        // Let go: the panel fades out, and the commands take input again.
        Input.SetKey(KeyCode.C, false);
        for (int i = 0; i < 30; i++) StandIn.Step();
        Assert.False(status.GetComponent<Canvas>().enabled);
        Click(Call<GameObject>("Cmd_GetAttackBtn"));
        StandIn.Step();
        Assert.Equal(5, Get<int>("m_turn_state"));
        Assert.Empty(log.FindAll(l => l.StartsWith("[Exception]") || l.StartsWith("[Error]")));
    }
    static void Text(Transform _root, string _path, string _text) => Assert.Equal(_text, _root.Find(_path).GetComponent<UnityEngine.UI.Text>().text);

    [Fact]
    public void BattleTalkFromAPassiveEventShowsBeforeTheCommandsAndWaitsForATap()
    {
        // The dragon's passive 3, at the battle's start, runs the event "Battle_dragon_talk" of Bin/ev_battle (its talk).
        var log = new System.Collections.Generic.List<string>();
        StartBattle(log, 2, 0);
        m_states.Clear();
        Assert.True(StepUntil(() => Get<int>("m_turn_state") == 61 || Get<int>("m_turn_state") == 4));
        Assert.Equal(61, Get<int>("m_turn_state"));
        var talk = Get<GameObject>("m_talk_canvas");
        Assert.True(talk.activeSelf);
        Assert.Equal("Dark Dragon", GameObject.FindGameObjectWithTag("Battle/Talk/Title").GetComponent<UnityEngine.UI.Text>().text);
        // The text types out and waits for a tap (or the pad's circle, Z); it clears the talk and the battle goes on to
        // the commands.
        for (int i = 0; i < 120; i++) StandIn.Step();
        Assert.Equal(61, Get<int>("m_turn_state"));
        Assert.Equal("Begone, child of man.", GameObject.FindGameObjectWithTag("Battle/Talk/Text").GetComponent<UnityEngine.UI.Text>().text);
        TitleMenuTests.Pad(KeyCode.Z);
        Assert.True(StepUntil(() => Get<int>("m_turn_state") != 61, 20));
        Assert.True(StepUntil(() => Get<int>("m_turn_state") == 4));
        Assert.False(talk.activeSelf);
        Assert.Empty(log.FindAll(l => l.StartsWith("[Exception]") || l.StartsWith("[Error]")));
    }

    [Fact]
    public void AutoBattleFightsThroughUpdateWithoutCommandsToTheResult()
    {
        var log = new System.Collections.Generic.List<string>();
        StartBattle(log, 0, 0, 1);
        m_save.m_chara_sh[1, 0] = 3;            // Lia knows Heal
        int gold = m_save.User_GetGold();
        m_states.Clear();
        Assert.True(StepUntil(() => Get<int>("m_turn_state") == 4));
        StandIn.Step();
        var allen = m_scene.GetPlayerData(0);
        bool dead = false;
        allen.CalcDamage(m_scene, allen.Status_GetHP() - 40, false, ref dead, false);
        Click(GameObject.FindGameObjectWithTag("Battle/Button/Option/Auto_2"));
        int frame = 0;
        var shook = new System.Collections.Generic.HashSet<Vector2>();   // a hit member's picture shakes (the shipped player UI shake)
        Assert.True(StepUntil(() =>
        {
            foreach (var ui in Get<PlayerUIController[]>("PlayerUIs"))   // its offset from its rest place, sideways only
            {
                Vector2 d = ((UnityEngine.UI.Image)typeof(PlayerUIController).GetField("PlayerImage", ANY).GetValue(ui)).rectTransform.anchoredPosition - (Vector2)typeof(PlayerUIController).GetField("InitCharaPosition", ANY).GetValue(ui);
                if (d.y == 0f) shook.Add(d);
            }
            if (Get<int>("m_turn_state") == 12 && Get<int>("m_result_proc") == 2 && ++frame % 30 == 0) Tap();
            return Get<int>("m_turn_state") == 10;
        }, 20000), string.Join(",", m_states));
        Assert.DoesNotContain(5, m_states);     // no target was chosen by hand
        Assert.True(shook.Count > 4);
        Assert.True(allen.Status_GetHP() > 40);  // below half HP, Lia (recovery intent 2) healed him
        Assert.Equal(m_scene.GetEnemyCount(), m_scene.GetEnemyDeadCount());
        Assert.Equal(gold + 3 * m_scene.GetEnemyDeadCount(), m_save.User_GetGold());
        Assert.Empty(log.FindAll(l => l.StartsWith("[Exception]") || l.StartsWith("[Error]")));
    }

    [Fact]
    public void SkillCommandOpensTheListWhereASkillIsChosenThenItsTarget()
    {
        // Lia (Fire: 5 SP, power 150) against the slimes.
        var log = new System.Collections.Generic.List<string>();
        StartBattle(log, 0, 1);
        m_states.Clear();
        Assert.True(StepUntil(() => Get<int>("m_turn_state") == 4));
        StandIn.Step();
        // Each row's arrow animation holds its members' cursors, which it bobs while a skill targets them all.
        foreach (var (space, count) in new[] { ("Battle/Player/Space", Get<PlayerUIController[]>("PlayerUIs").Length), ("Battle/EnemyUI/Space", Get<EnemyUIController[]>("EnemyUIs").Length) })
        {
            var arrows = GameObject.FindGameObjectWithTag(space).GetComponent<ButtonArrowAnimation>();
            Assert.Equal(count, Array.FindAll((UnityEngine.UI.Image[])typeof(ButtonArrowAnimation).GetField("m_images", ANY).GetValue(arrows), i => i.name == "Cursol").Length);
        }
        var lia = m_scene.GetPlayerData(0);
        int sp = lia.Status_GetSP(), hp = m_scene.GetEnemyData(0).Status_GetHP();
        // The first tap moves the highlight to Skill (once its button has grown), the second opens the list.
        Click(Call<GameObject>("Cmd_GetSkillBtn"));
        Assert.True(StepUntil(() => Get<int[]>("exInt")[0] == 1, 60));
        Assert.False(Get<bool>("m_skill_list_active"));
        var blink = new System.Collections.Generic.HashSet<Color>();   // the highlighted command blinks (the shipped flash settings)
        for (int i = 0; i < 20; i++) { StandIn.Step(); blink.Add(Call<GameObject>("Cmd_GetSkillBtn").GetComponent<UnityEngine.UI.Image>().color); }
        Assert.True(blink.Count > 5);
        Assert.Equal(Color.white, Call<GameObject>("Cmd_GetAttackBtn").GetComponent<UnityEngine.UI.Image>().color);   // the one left, as it was
        Assert.Equal(new Vector2(1f, 1f), (Vector2)Call<GameObject>("Cmd_GetAttackBtn").transform.localScale);   // and pulled back to its rest size
        Click(Call<GameObject>("Cmd_GetSkillBtn"));
        Assert.True(StepUntil(() => Get<GameObject>("m_skillCanvas").activeSelf, 60));
        StandIn.Step();
        var content = GameObject.FindGameObjectWithTag("Battle/Option/Skill/ListContent");
        var fire = Array.Find(content.GetComponentsInChildren<ButtonScrollList>(), b => b.SelectIndex == 1);
        Assert.NotNull(fire);
        Text(fire.transform, "Name", "Fire");
        Text(fire.transform, "SP", "5");
        // The first row is chosen already, its description shown; tapping the chosen row uses it: the list closes
        // and the enemy target is chosen.
        Text(GameObject.FindGameObjectWithTag("Battle/Skill/ViewSpace").transform, "equip_icon/name", "Fire");
        Click(fire.gameObject);
        Assert.True(StepUntil(() => Get<int>("m_turn_state") == 5, 30));
        Assert.False(Get<GameObject>("m_skillCanvas").activeSelf);
        Click(Get<EnemyUIController[]>("EnemyUIs")[0].GetBtn());
        float shown = 0f;   // the skill's caption pops up (the shipped action view alpha curve)
        var rose = new System.Collections.Generic.HashSet<float>();   // rising as it shows (the shipped action view move curve)
        var spShown = new System.Collections.Generic.HashSet<string>();   // and Lia's SP runs down (the shipped SP gauge curve)
        var spText = (UnityEngine.UI.Text)typeof(PlayerUIController).GetField("m_spText", ANY).GetValue(Get<PlayerUIController[]>("PlayerUIs")[0]);
        Assert.True(StepUntil(() => { foreach (var v in Get<System.Collections.Generic.List<ActionViewController>>("m_action_view_obj_list")) if (v.m_selfText.text != "") { shown = Math.Max(shown, v.m_selfText.color.a); rose.Add(((RectTransform)v.transform).anchoredPosition.y); } spShown.Add(spText.text); return m_states.Contains(52); }));
        Assert.True(shown > 0.9f);
        Assert.True(rose.Count > 5);
        Assert.True(spShown.Count > 3, string.Join(",", spShown));
        Assert.Equal(sp - 5, lia.Status_GetSP());
        Assert.True(m_scene.GetEnemyData(0).Status_GetHP() < hp);
        Assert.Empty(log.FindAll(l => l.StartsWith("[Exception]") || l.StartsWith("[Error]")));
    }
}
