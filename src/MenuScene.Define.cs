/// <summary>
/// Names the menu files use for the menu's own constants (MENU_*, TURN_*, INT_LEN, BOOL_LEN ...):
/// each member equals the constant that already holds the value.
/// </summary>
public partial class MenuScene
{
    /// <summary>メニュー画面ID（MENU_* と同じ値）</summary>
    private static class eMenu
    {
        public const int TOP = MENU_TOP;
        public const int CHARA = MENU_CHAR;
        public const int STR = MENU_STR;
        public const int EQUIP = MENU_CHANGE_EQUIP;
        public const int SKILL = MENU_SKILL;
        public const int ITEM = MENU_ITEM;
        public const int QUEST = MENU_QUEST;
        public const int SAVE = MENU_SAVE;
        public const int PARTY = MENU_PARTY;
        public const int CONFIG = MENU_CONFIG;
        public const int HELP = MENU_HELP;
        public const int SHOP = MENU_SHOP;
    }

    /// <summary>m_menu_state と比べる画面ID</summary>
    private static class eMenuState
    {
        public const int SHOP = MENU_SHOP;
    }

    private enum eState
    {
        MenuTop_Main = MENU_TOP,
    }

    /// <summary>m_turn_state の値（TURN_* と同じ値）</summary>
    private enum eTurnState
    {
        Init = TURN_INIT,
        InitEffect = TURN_INIT_EFFECT,
        Main = TURN_MAIN,
        End = TURN_END,
        EndEffect = TURN_END_EFFECT,
        FadeWait = TURN_FADE_WAIT,
    }

    /// <summary>exInt の添字</summary>
    private enum eExInt
    {
        Num = INT_LEN,
    }

    /// <summary>exBool の添字</summary>
    private enum eExBool
    {
        Turn_End = B_MENU_PROC_END,
        Num = BOOL_LEN,
    }

    /// <summary>exInt のアイテム画面用の添字</summary>
    private enum eMenuExDataKind
    {
        Item_Tab = I_ITEM_TAB_COUNT,
        Item_SelectIndex = I_ITEM_LIST_INDEX,
    }

    /// <summary>
    /// Canvas layers as GetCanvasLayer returns them (0 top/chara, 1 sub-screens, 2 strength); each
    /// layer's object list is GAME_OBJECT_LEN_0/1/2 long.
    /// </summary>
    private enum eCanvasLayer
    {
        Norm = 0,
        Equip = 1,
        Skill = 2,
        Num = LAYER_MAX_COUNT,
    }

    /// <summary>SaveDataManager.m_chara_i の列</summary>
    private enum eCharaParam
    {
        Exp = SaveDataManager.CHARA_KIND_I_EXP,
    }

    /// <summary>LoadDataManager.m_map_data_s の列</summary>
    private enum eMapDataParamS
    {
        ResName = LoadDataManager.MAP_DATA_S_RES,
    }

    /// <summary>LoadDataManager.m_warp_i の列</summary>
    private enum eMapWarpList
    {
        MapIndex = LoadDataManager.WARP_I_MAP_ID,
        LocationIndex = LoadDataManager.WARP_I_LOCALE_ID,
    }

    /// <summary>キャラクターID</summary>
    private static class Character
    {
        public static class ID
        {
            /// <summary>キャラ無し（パーティの空き枠と同じ -1）</summary>
            public const int NONE = -1;
        }
    }

    /// <summary>アイテム一覧</summary>
    private static class ItemDataManager
    {
        /// <summary>最初の一覧（武器）: SaveDataManager の種類番号</summary>
        public const int LIST_KIND_NODE_0 = SaveDataManager.ITEM_KIND_WEAPON;
        // QUESTION: gem cursor slot count for m_item_hard is not in the code.
        public const int GEM_LEN = 0;
    }

    /// <summary>ショップ画面</summary>
    private static class ShopCanvas
    {
        // QUESTION: library / feature cursor slot counts for m_shop_hard are not in the code.
        public const int SHOP_LIB_MAX = 0;
        public const int SHOP_FUNC_MAX = 0;
    }

    /// <summary>強化画面で最初に選ぶ装備種類</summary>
    private const int EQUIP_KIND_WEAPON = LoadDataManager.EQUIP_KIND_WEAPON;

    // QUESTION: cursor slot counts given to the HardkeyCursolEntry field initialisers are not in the
    // code (the entries are replaced by the canvas's own HardkeyCursolEntry before use).
    private const int CHARA_LEN = 0;
    private const int CHARA_PASSIVE_LEN = 0;
    private const int CHARA_SKILL_WIDTH = 0;
    private const int LIST_WINDOW_BTN_MAX = 0;
    /// <summary>イベントフラグ番号</summary>
    private enum ADV_FLAGS
    {
        // QUESTION: the event flag number that sends equip/passive changes to the check window is not in
        // the code. 0 (which CheckFlag always reports as set) locked the changes for good; 279, the flag that
        // locks the party screen on the top menu, is used until it is known.
        G000_CHOICE_BUTTON_JUDGE = 279,
    }

    /// <summary>SaveDataManager.m_chara_i の列</summary>
    private enum ConstantIntCharaDataType
    {
        EXP = SaveDataManager.CHARA_KIND_I_EXP,
    }

    /// <summary>SaveDataManager.m_chara_sh の装備欄（武器・防具・装飾品）</summary>
    private enum ConstantIntCharaSHType
    {
        ITEM_1 = SaveDataManager.CHARA_KIND_SH_WEAPON,
        ITEM_2 = SaveDataManager.CHARA_KIND_SH_ARMOR,
        ITEM_3 = SaveDataManager.CHARA_KIND_SH_RING,
    }

    /// <summary>装備欄に対応するアイテム種類（SaveDataManager.ITEM_KIND_*）</summary>
    private enum ConstantIntItemDataType
    {
        WEAPON_HEAD = SaveDataManager.ITEM_KIND_WEAPON,
        ARMO_BODY = SaveDataManager.ITEM_KIND_ARMOR,
        ACCESSORY_0 = SaveDataManager.ITEM_KIND_RING,
    }

    /// <summary>exInt の装備画面用の添字</summary>
    private enum MenuData
    {
        /// <summary>選んだ装備欄 0..2（キャラ画面の exInt[5]）</summary>
        EquipValue = I_CHAR_EQUIP_SEL_INDEX,
        /// <summary>1 ならゴッド効果（パッシブ）の変更（キャラ画面の exInt[9]）</summary>
        SchoolSkill = I_EQUIP_PROC_KIND,
        ItemNumberIndex = I_EQUIP_LIST_INDEX,
    }

    /// <summary>装備画面（レイヤー1）のオブジェクト番号</summary>
    private enum PageWindow
    {
        StatusWindow = O_EQUIP_STATUS_WINDOW,
        DataWindow = O_EQUIP_DATA_WINDOW,
        Window = O_EQUIP_CHECK_WINDOW,
    }

    /// <summary>m_equ_hard のカーソル・ボタン種類</summary>
    private enum PageEquip
    {
        PageEquip_List = EQU_CUR_KIND_LIST,
        PageEquip_CheckWindow = EQU_CUR_KIND_CHECK,
    }

    /// <summary>m_help_hard のカーソル・ボタン種類</summary>
    private enum PageHelp
    {
        PageHelp_Button = HELP_CUR_KIND_SEL,
    }

    /// <summary>m_help_hard のカーソル種類</summary>
    private enum HardkeyCursolKindCat
    {
        MenuHelp_Button = HELP_CUR_KIND_SEL,
    }

    /// <summary>LocaleRectNames の番号</summary>
    private enum LocaleRect
    {
        /// <summary>スキル詳細ウィンドウのサイズ位置</summary>
        EquipmentItemWindowPosSize = LocaleRectNames.MENU_EQU_PASSIVE_WINDOW_ID,
    }

    /// <summary>LocaleTextNames の番号</summary>
    private enum TEXTID
    {
        /// <summary>装備なし（空いた装備欄の名前）</summary>
        Chara_PassiveIDNone = LocaleTextNames.MENU_CHARA_EQUIP_SLOT_NOT_ID,
    }

    /// <summary>SS6_EffectManager のシーン区分</summary>
    private static class EffectLogicManager
    {
        public enum LogicDefine
        {
            MenuCampCharacter = SS6_EffectManager.SCENE_KIND_MENU,
        }
    }

    /// <summary>RequestChangeMenu に渡す画面ID</summary>
    private static class SuperSceneDefine
    {
        public enum MenuPageKind
        {
            MenuTop = MENU_TOP,
            Chara = MENU_CHAR,
        }
    }

    /// <summary>RequestChangeMenu に渡す画面ID（アイテム画面から）</summary>
    private enum eMenuSceneKind
    {
        Top = MENU_TOP,
        Smith = MENU_STR,
    }

    /// <summary>アイテム画面のタブ番号（exInt[I_ITEM_TAB_COUNT]）</summary>
    private enum eMaterialKind
    {
        Weapon = ITEM_LIST_TAB_0,
        Armor = ITEM_LIST_TAB_1,
        Accessory = ITEM_LIST_TAB_2,
        Material = ITEM_LIST_TAB_3,
        Goods = ITEM_LIST_TAB_4,
    }

    /// <summary>アイテム種類（ItemUIDataView.ITEM_KIND_*）</summary>
    private enum eItemM_Kind
    {
        Weapon = ItemUIDataView.ITEM_KIND_WEAPON,
        Armor = ItemUIDataView.ITEM_KIND_ARMOR,
        Accessory = ItemUIDataView.ITEM_KIND_RING,
        Material = ItemUIDataView.ITEM_KIND_MATERIAL,
        /// <summary>タブ4（ゴッド効果）</summary>
        Goods = ItemUIDataView.ITEM_KIND_PASSIVE,
    }

    /// <summary>ItemUIDataView.SetViewData の表示種類</summary>
    private enum eItemViewKind
    {
        List = ItemUIDataView.LIST_KIND_NORMAL,
        Dump = ItemUIDataView.LIST_KIND_DUMP,
    }

    /// <summary>ItemUIDataView.SetViewData の文字サイズ</summary>
    private enum eViewWindowData
    {
        /// <summary>最初の文字サイズ（ほかの呼び出しと既定値と同じ 34）</summary>
        Text_Negative = 34,
    }

    /// <summary>m_item_hard のカーソル・ボタン種類（ITEM_CUR_KIND_* / ITEM_BTN_KIND_*）</summary>
    private enum eDataCursorNames
    {
        Item_Select_Strength = ITEM_BTN_KIND_SEL,
        Item_Select_Close = ITEM_CUR_KIND_CHECK,
        Item_Dump_Close = ITEM_CUR_KIND_DUMP,
        Item_Equ_Check = ITEM_CUR_KIND_EQU_CHECK,
        Item_Equ_Close = ITEM_CUR_KIND_EQU_SEL,
        Item_Tuto = ITEM_CUR_KIND_TUTO,
    }

    /// <summary>Tuto_CheckNeed / Tuto_SetActive の種類</summary>
    private enum eTutorialKind
    {
        /// <summary>アイテム（秘宝）のチュートリアル（イベント873、テキスト507）</summary>
        Tuto_Effect_Item = 2,
    }

    /// <summary>SaveDataManager.m_chara_sh の装備欄</summary>
    private enum eEquipSlot
    {
        Equip_Weapon = SaveDataManager.CHARA_KIND_SH_WEAPON,
        Equip_Armor = SaveDataManager.CHARA_KIND_SH_ARMOR,
        Equip_Accessory = SaveDataManager.CHARA_KIND_SH_RING,
    }

    /// <summary>LoadDataManager.m_chara_s の列</summary>
    private enum eCharaNames
    {
        Name = LoadDataManager.CHARA_S_NAME,
    }

    /// <summary>SaveDataManager.m_sys_i の追加コンテンツ設定の添字</summary>
    private enum eSaveParamKind
    {
        BILL_EXP_ON_OFF = SaveDataManager.SYS_BILL_EXP,
        BILL_GOLD_ON_OFF = SaveDataManager.SYS_BILL_GOLD,
        BILL_ENCOUNT_ON_OFF = SaveDataManager.SYS_BILL_ENCOUNT,
        BILL_DAMAGE_KIND = SaveDataManager.SYS_BILL_DAMAGE,
    }

    /// <summary>メニュー画面で使う LocaleTextNames の番号</summary>
    private enum eTextNames
    {
        // ヘルプ
        /// <summary>【追加コンテンツ置換】に入れる文（既定の文）</summary>
        Help_006 = LocaleTextNames.HELP_MENU_ADD_CONTENT_DEF_ID,
        Help_007_replace_data = LocaleTextNames.HELP_MENU_TEXT_ID,
        Help_txt_8 = LocaleTextNames.HELP_WORLD_TITLE_ID,
        Help_Group_No1 = LocaleTextNames.HELP_FIELD_TITLE_ID,
        Help_Group_No2 = LocaleTextNames.HELP_MENU_TITLE_ID,
        Help_txt_14 = LocaleTextNames.HELP_STA_TITLE_ID,
        Help_Group_No3 = LocaleTextNames.HELP_BTL_1_TITLE_ID,
        Help_Group_No4 = LocaleTextNames.HELP_BTL_2_TITLE_ID,
        Help_Group_No5 = LocaleTextNames.HELP_BUFF_TITLE_ID,
        Help_Group_No6 = LocaleTextNames.HELP_EQU_TITLE_ID,
        Help_Group_No7 = LocaleTextNames.HELP_PASSIVE_TITLE_ID,
        Help_Group_No8 = LocaleTextNames.HELP_EFF_TITLE_ID,
        Help_Group_No9 = LocaleTextNames.HELP_ITEM_TITLE_ID,
        Help_Group_No10 = LocaleTextNames.HELP_GOLD_TITLE_ID,
        Help_Group_No11 = LocaleTextNames.HELP_HINT_1_TITLE_ID,
        Help_Group_No12 = LocaleTextNames.HELP_HINT_2_TITLE_ID,

        // アイテム
        Alert_Plus_Limit = LocaleTextNames.MENU_ITEM_NOT_STR_TEXT_ID,
        Alert_Dump_1 = LocaleTextNames.MENU_ITEM_NOT_DUMP_TEXT_0_ID,
        Alert_Dump_2 = LocaleTextNames.MENU_ITEM_NOT_DUMP_TEXT_1_ID,
        Equip_Kind_A = LocaleTextNames.UTIL_WEAPON_ID,
        Equip_Kind_D = LocaleTextNames.UTIL_ARMOR_ID,
        Equip_Kind_H = LocaleTextNames.UTIL_RING_ID,
        Item_Drs = LocaleTextNames.MENU_CHARA_EQUIP_SLOT_NOT_ID,
        Textdif_3 = LocaleTextNames.MENU_ITEM_EQU_TEXT_ID,
    }
}
