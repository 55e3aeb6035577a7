/*
 * Holds the state of a menu scene component: a turn state and a current, next and previous menu
 * state taken from the TURN_* and MENU_* constants, plus per-screen flags, counters, cached UI
 * references and hard-key cursor entries for the character, equipment, help, item, quest, save,
 * shop, skill, strengthen, top (with its escape and warp windows) and tutorial screens. Most other
 * declarations are constants: small integer kinds numbered from zero, slot indices grouped with a
 * length constant, and slash-separated child paths, several built at compile time from other path
 * constants. Every HardkeyCursolEntry field except the quest one is created by a field initializer
 * when the component instance is constructed.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class MenuScene : MonoBehaviour
{
    private bool m_request_title_back = false;

    /// <summary>
    /// Assigned in the Unity inspector; the null initializer is only the default until the
    /// serialized reference is loaded.
    /// </summary>
    [SerializeField]
    private GameObject m_effectSpace = null;
    [SerializeField]
    private SpriteRenderer m_bgSprite = null;
    /// <summary>
    /// Plain private fields from here on are not serialized, so they keep their initializers (null,
    /// zero or false) until code assigns them.
    /// </summary>
    MapScene m_map_scene = null;
    GameObject m_bg_canvas = null;
    GameObject[] m_canvas_list = null;
    ChildUIController[] m_ui_effect_list = null;
    /// <summary>
    /// The outer array starts null, and an array of lists created with new has every element null,
    /// so each list must also be created before it is indexed.
    /// </summary>
    System.Collections.Generic.List<GameObject>[] m_game_object_list = null;
    /// <summary>
    /// Jagged array: the outer array and each inner int array have to be allocated separately
    /// before use.
    /// </summary>
    int[][] m_game_object_index_list = null;
    /// <summary>
    /// Starts at TURN_INIT (0); the TURN_* values run 0 to 5 with no gaps.
    /// </summary>
    int m_turn_state = TURN_INIT;
    /// <summary>
    /// The current, next and previous menu states all start at MENU_TOP (0), so before any change
    /// all three compare equal.
    /// </summary>
    int m_menu_state = MENU_TOP;
    int m_menu_next_state = MENU_TOP;
    int m_menu_prev_state = MENU_TOP;
    UIManager UI = null;
    int[] exInt = null;
    bool[] exBool = null;
    /// <summary>
    /// One instance is created by the field initializer with the argument 64 and stays with this
    /// component.
    /// </summary>
    FastString StringBuf = new FastString(64);
    bool m_init_eff_prev_proc = false;
    bool m_data_changed = false;
    bool m_quest_update = false;
    /// <summary>
    /// Both fade durations are 0.1, so fade-in and fade-out take the same time; change both to keep
    /// them matched.
    /// </summary>
    const float FADE_IN_TIME = 0.1f;
    const float FADE_OUT_TIME = 0.1f;
    /// <summary>
    /// The value 3 matches the count of GAME_OBJECT_LEN_* constants (0, 1 and 2) declared below.
    /// </summary>
    const int LAYER_MAX_COUNT = 3;
    const int CAMP_EFFECT_START_INDEX = 1;
    const int CAMP_EFFECT_TENT_INDEX = 11;
    /// <summary>
    /// Turn states are consecutive integers from TURN_INIT 0 to TURN_FADE_WAIT 5.
    /// </summary>
    const int TURN_INIT = 0;
    const int TURN_INIT_EFFECT = 1;
    const int TURN_MAIN = 2;
    const int TURN_END = 3;
    const int TURN_END_EFFECT = 4;
    const int TURN_FADE_WAIT = 5;
    /// <summary>
    /// Menu state values run 0 to 12 but skip 5: MENU_SKILL is 4 and MENU_ITEM is 6, so no MENU_*
    /// constant has the value 5.
    /// </summary>
    const int MENU_TOP = 0;
    const int MENU_CHAR = 1;
    const int MENU_STR = 2;
    const int MENU_CHANGE_EQUIP = 3;
    const int MENU_SKILL = 4;
    const int MENU_ITEM = 6;
    const int MENU_QUEST = 7;
    const int MENU_SAVE = 8;
    const int MENU_PARTY = 9;
    const int MENU_CONFIG = 10;
    const int MENU_HELP = 11;
    const int MENU_SHOP = 12;

    /// <summary>
    /// PAGE_MAX_COUNT equals the number of PAGE_KIND_* values below, which run 0 to 2.
    /// </summary>
    const int PAGE_MAX_COUNT = 3;
    const int PAGE_KIND_STATUS = 0;
    const int PAGE_KIND_EQUIP = 1;
    const int PAGE_KIND_PASSIVE = 2;

    /// <summary>
    /// Three selection slots numbered 0 to 2.
    /// </summary>
    const int EQUIP_SEL_0 = 0;
    const int EQUIP_SEL_1 = 1;
    const int EQUIP_SEL_2 = 2;

    /// <summary>
    /// Two selection kinds, 0 and 1; the skill list tabs below use the same two values.
    /// </summary>
    const int EQUIP_SEL_KIND_WEAPON = 0;
    const int EQUIP_SEL_KIND_GODS = 1;

    const int SKILL_LIST_TAB_SKILL = 0;
    const int SKILL_LIST_TAB_GODS = 1;

    /// <summary>
    /// Five item list tabs numbered 0 to 4 with no gaps.
    /// </summary>
    const int ITEM_LIST_TAB_0 = 0;
    const int ITEM_LIST_TAB_1 = 1;
    const int ITEM_LIST_TAB_2 = 2;
    const int ITEM_LIST_TAB_3 = 3;
    const int ITEM_LIST_TAB_4 = 4;

    /// <summary>
    /// The I_* indices run 0 to 11 with no gaps and INT_LEN is 12, one past the last, so an int
    /// array of length INT_LEN has exactly one slot per index; a new index must take 12 and INT_LEN
    /// must become 13.
    /// </summary>
    const int I_PAGE_COUNT = 0;
    const int I_STR_TAB_COUNT = 1;
    const int I_STR_PROC_KIND = 2;
    const int I_STR_LIST_INDEX = 3;
    const int I_STR_PROC_PREV = 4;
    const int I_CHAR_EQUIP_SEL_INDEX = 5;
    const int I_EQUIP_LIST_INDEX = 6;
    const int I_SKILL_TAB_COUNT = 7;
    const int I_SKILL_LIST_INDEX = 8;
    const int I_EQUIP_PROC_KIND = 9;
    const int I_ITEM_TAB_COUNT = 10;
    const int I_ITEM_LIST_INDEX = 11;
    const int INT_LEN = 12;

    /// <summary>
    /// The B_* indices run 0 to 5 and BOOL_LEN is 6, so a bool array of length BOOL_LEN has one
    /// slot per index; adding a flag means raising BOOL_LEN with it.
    /// </summary>
    const int B_CHAR_EQUIP = 0;
    const int B_CHAR_EQUIP_SEL = 1;
    const int B_EQUIP_DATA_WINDOW = 2;
    const int B_CHAR_GODS_SEL = 3;
    const int B_TOP_SYS_SELECT = 4;
    const int B_MENU_PROC_END = 5;
    const int BOOL_LEN = 6;

    /// <summary>
    /// O_TOP_SYS_SELECT and O_CHAR_PAGE_STATUS are both 0, so these two cannot address distinct
    /// slots of one list; the O_CHAR_* run 0 to 11 and GAME_OBJECT_LEN_0 is 12, one past the last.
    /// </summary>
    const int O_TOP_SYS_SELECT = 0;
    const int O_CHAR_PAGE_STATUS = 0;
    const int O_CHAR_PAGE_EQUIP = 1;
    const int O_CHAR_PAGE_COUNT = 2;
    const int O_CHAR_PAGE_CURSOL = 3;
    const int O_CHAR_UNDER_BAND = 4;
    const int O_CHAR_BACK_HIDE = 5;
    const int O_CHAR_DEF_BUTTON = 6;
    const int O_CHAR_EQUIP_BUTTON = 7;
    const int O_CHAR_CHANGE_BUTTON = 8;
    const int O_CHAR_VALUE_WINDOW = 9;
    const int O_CHAR_VALUE_BUTTON = 10;
    const int O_CHARA_CHECK_WINDOW = 11;
    const int GAME_OBJECT_LEN_0 = 12;

    /// <summary>
    /// The groups sharing GAME_OBJECT_LEN_1 all restart at 0: equip 0 to 2, item 0 to 4, save 0 to
    /// 4, quest 0 to 1, party 0 to 3 and config 0 to 2, so its value 5 equals the size of the
    /// largest groups (item and save).
    /// </summary>
    const int O_EQUIP_STATUS_WINDOW = 0;
    const int O_EQUIP_DATA_WINDOW = 1;
    const int O_EQUIP_CHECK_WINDOW = 2;

    const int O_ITEM_SELECT_SPACE = 0;
    const int O_ITEM_BUTTON_SPACE = 1;
    const int O_ITEM_BUTTON_SPACE_EQU_ONLY = 2;
    const int O_ITEM_LIST_VIEW_CHARA_ICON = 3;
    const int O_ITEM_CHECK_WINDOW = 4;

    const int O_SAVE_CHECK_SPACE = 0;
    const int O_SAVE_SLOT_SPACE = 1;
    const int O_SAVE_DIALOG_SPAXE = 2;
    const int O_SAVE_DIALOG_SAVE_BUTTON = 3;
    const int O_SAVE_DIALOG_LOAD_BUTTON = 4;
    const int O_QUEST_GET_WINDOW = 0;
    const int O_QUEST_GET_BUTTON = 1;
    const int O_PARTY_MAIN_SPACE = 0;
    const int O_PARTY_BACKUP_SPACE = 1;
    const int O_PARTY_CHECK_SPACE = 2;
    const int O_PARTY_STATUS_SPACE = 3;
    const int O_CONFIG_GAME_SPACE = 0;
    const int O_CONFIG_OTHER_SPACE = 1;
    const int O_CONFIG_CHECK_SPACE = 2;
    /// <summary>
    /// Raising any group above five entries would need this length raised too.
    /// </summary>
    const int GAME_OBJECT_LEN_1 = 5;

    /// <summary>
    /// Strengthen indices run 0 to 3 and GAME_OBJECT_LEN_2 is 4, one past the last.
    /// </summary>
    const int O_STR_TOP_SPACE = 0;
    const int O_STR_ALREADT_SPACE = 1;
    const int O_STR_RESULT_SPACE = 2;
    const int O_STR_ALREADY_CHECK_SPACE = 3;

    const int GAME_OBJECT_LEN_2 = 4;

    /// <summary>
    /// Cursor kinds and button kinds share the values 0, 2, 3 and 4; the value 1 is not used by
    /// either set.
    /// </summary>
    private const int CHARA_CUR_KIND_TOP = 0;
    private const int CHARA_CUR_KIND_CHECK = 2;
    private const int CHARA_CUR_KIND_LIST = 3;
    private const int CHARA_CUR_KIND_TUTO = 4;

    private const int CHARA_BTN_KIND_TOP = 0;
    private const int CHARA_BTN_KIND_CHECK = 2;
    private const int CHARA_BTN_KIND_LIST = 3;
    private const int CHARA_BTN_KIND_TUTO = 4;

    /// <summary>
    /// Name strings, compared or looked up as given, so the exact spelling and case matter.
    /// </summary>
    private const string CHARA_TOP_ICON_CHAR = "Char";
    private const string CHARA_TOP_ICON_FRAME = "Frame";

    /// <summary>
    /// Status text kinds run 0 to 12 with no gaps, thirteen in all.
    /// </summary>
    private const int CHARA_STATUS_TEXT_KIND_NAME = 0;
    private const int CHARA_STATUS_TEXT_KIND_LEVEL = 1;
    private const int CHARA_STATUS_TEXT_KIND_HP = 2;
    private const int CHARA_STATUS_TEXT_KIND_SP = 3;
    private const int CHARA_STATUS_TEXT_KIND_PHYSICAL = 4;
    private const int CHARA_STATUS_TEXT_KIND_ATTACK = 5;
    private const int CHARA_STATUS_TEXT_KIND_GUARD = 6;
    private const int CHARA_STATUS_TEXT_KIND_SPEED = 7;
    private const int CHARA_STATUS_TEXT_KIND_SPLIT = 8;
    private const int CHARA_STATUS_TEXT_KIND_CRITICAL_RATE = 9;
    private const int CHARA_STATUS_TEXT_KIND_CRITICAL_DAMAGE = 10;
    private const int CHARA_STATUS_TEXT_KIND_STAMINA = 11;
    private const int CHARA_STATUS_TEXT_KIND_AUTO = 12;

    /// <summary>
    /// Four equip text kinds numbered 0 to 3.
    /// </summary>
    private const int CHARA_EQUIP_KIND_ICON = 0;
    private const int CHARA_EQUIP_KIND_TITLE = 1;
    private const int CHARA_EQUIP_KIND_NAME = 2;
    private const int CHARA_EQUIP_KIND_EFFECT = 3;

    private const string CHARA_BACK_BTN_PATH = "Panel_3/BacKButton";

    private const string CHARA_CHANGE_L_BTN_PATH = "Panel_1/chara_icon_space/arrow_space/left";
    private const string CHARA_CHANGE_R_BTN_PATH = "Panel_1/chara_icon_space/arrow_space/right";

    /// <summary>
    /// Ends with an underscore, ready for a number to be appended to form a full child name.
    /// </summary>
    private const string CHARA_EQU_WINDOW_BTN_PATH = "EquipButton_";

    private const string CHARA_CHECK_WINDOW_BTN_PATH = "window/confirm";

    private bool m_chara_check_window_proc = false;
    /// <summary>
    /// The size passed at construction is two CHARA_LEN terms plus two CHARA_PASSIVE_LEN terms;
    /// changing either constant changes it.
    /// </summary>
    private HardkeyCursolEntry m_chara_hard = new HardkeyCursolEntry(CHARA_LEN + CHARA_LEN + CHARA_PASSIVE_LEN + CHARA_PASSIVE_LEN);

    private const string CHAR_RES_PATH = "Texture_menu_chara_";
    private const string CHARA_LOAD_IMG_PATH = "chara_space/chara_img";
    private const string CHARA_LOAD_PROC_BAR_PATH = "chara_space/loading_space/loading";
    private const string CHARA_LOAD_PROC_TEXT_PATH = "chara_space/loading_space/text";
    /// <summary>
    /// Character loading timings: a 0.1 fade, a 1.0 bar phase and a 0.3 text phase, with a count of
    /// 3 for the text period.
    /// </summary>
    private const float CHARA_LOAD_FADE_TIME = 0.1F;
    private const float CHARA_LOAD_BAR_PROC_TIME = 1.0F;
    private const float CHARA_LOAD_TEXT_PROC_TIME = 0.3F;
    private const int CHARA_LOAD_TEXT_PERIOD_COUNT = 3;

    /// <summary>
    /// Holds a running coroutine handle, or null while none is stored.
    /// </summary>
    private Coroutine m_chara_stop_coroutine = null;

    /// <summary>
    /// Both start cleared: loading not complete and load index 0.
    /// </summary>
    private bool m_chara_load_complated = false;
    private int m_chara_load_index = 0;

    private const string CHARA_ICON_SAPCE_PATH = "Panel_1/chara_icon_space";
    private const string CHARA_ICON_IMG_PATH = "chara";
    private const string CHARA_ICON_FRAME_PATH = "frame";
    private const string CHARA_ICON_ARROW_PATH = "arrow_space";

    /// <summary>
    /// Like the passive space prefix below, this ends with an underscore so an index can be
    /// appended to build a child name.
    /// </summary>
    private const string CHARA_EQUIP_PATH = "space_";
    private const string CHARA_EQUIP_TITLE_PATH = "title";
    private const string CHARA_EQUIP_LINE_PATH = "line";

    private const string CHARA_PASSIVE_PATH = "chara_passive";
    private const string CHARA_PASSIVE_SPACE_PATH = "space_";
    private const string CHARA_PASSIVE_TITLE_PATH = "title";
    private const string CHARA_PASSIVE_ICON_PATH = "Icon";
    private const string CHARA_PASSIVE_NAME_PATH = "name";
    private const string CHARA_PASSIVE_TEXT_PATH = "text";
    private const string CHARA_PASSIVE_TEXT_EMPTY_PATH = "text_empty";
    private const string CHARA_PASSIVE_LINE_PATH = "line";
    private const string CHARA_PASSIVE_BTN_PATH = "button";
    /// <summary>
    /// Selection index and entry count both start at 0.
    /// </summary>
    private int m_chara_select_index = 0;
    private int m_chara_entry_count = 0;

    private ConfigController m_config_ctrl = null;

    private Coroutine m_eff_coroutine = null;
    /// <summary>
    /// Two-element array whose entries start at 0; the explicit initializer gives the same zeros a
    /// bare new int[2] would.
    /// </summary>
    private int[] m_eff_indexs = new int[2] {0, 0};

    /// <summary>
    /// List and check kinds are 0 and 1 for both cursors and buttons.
    /// </summary>
    private const int EQU_CUR_KIND_LIST = 0;
    private const int EQU_CUR_KIND_CHECK = 1;

    private const int EQU_BTN_KIND_LIST = 0;
    private const int EQU_BTN_KIND_CHECK = 1;

    /// <summary>
    /// Equip data window text kinds numbered 0 to 3.
    /// </summary>
    private const int EQUIP_DATA_WINDOW_TEXT_KIND_TITLE = 0;
    private const int EQUIP_DATA_WINDOW_TEXT_KIND_ICON = 1;
    private const int EQUIP_DATA_WINDOW_TEXT_KIND_EFF = 2;
    private const int EQUIP_DATA_WINDOW_TEXT_KIND_FLAVOR = 3;

    private const string EQU_BACK_BTN_PATH = "Panel_BackBtn/BacKButton";
    private const string EQU_CHANGE_BTN_PATH = "Panel/ChangeButton";
    private const string EQU_EQUIP_WINDOW_PATH = "EquipWindow";
    /// <summary>
    /// Child paths under the equip window; EQU_EQUIP_WINDOW_NAME_PATH nests name below equip_icon,
    /// so it resolves one level deeper than the icon path.
    /// </summary>
    private const string EQU_EQUIP_WINDOW_PASSIVE_PATH = "passive_text";
    private const string EQU_EQUIP_WINDOW_ICON_PATH = "equip_icon";
    private const string EQU_EQUIP_WINDOW_NAME_PATH = "equip_icon/name";
    private const string EQU_EQUIP_WINDOW_EQUIP_PATH = "equip_space";
    /// <summary>
    /// Holds the same string as EQU_EQUIP_WINDOW_PATH, EquipWindow, as a separate constant, so
    /// editing one does not change the other.
    /// </summary>
    private const string EQU_EQUIP_DELTA_WINDOW_PATH = "EquipWindow";
    private const string EQU_STA_SPACE_PATH = "StatusSpace";
    private const string EQU_STA_PATH = "status_";
    private const string EQU_STA_TITLE_PATH = "title";
    private const string EQU_STA_PREV_PATH = "prev";
    private const string EQU_STA_AFTER_PATH = "after";
    private const string EQU_STA_CURSOR_PATH = "cursol";

    /// <summary>
    /// Status kinds run 1 to 10 while EQU_STA_LENGTH is 10: a zero-based array of that length has
    /// indices 0 to 9, so kind 10 used directly as an index would be out of range and needs kind
    /// minus 1.
    /// </summary>
    private const int EQU_STA_KIND_HP = 1;
    private const int EQU_STA_KIND_SP = 2;
    private const int EQU_STA_KIND_STAMINA = 3;
    private const int EQU_STA_KIND_ATTACK = 4;
    private const int EQU_STA_KIND_GUARD = 5;
    private const int EQU_STA_KIND_SPEED = 6;
    private const int EQU_STA_KIND_CR_RATE = 7;
    private const int EQU_STA_KIND_CR_DAMAGE = 8;
    private const int EQU_STA_KIND_SPLIT = 9;
    private const int EQU_STA_KIND_AVOID = 10;

    private const int EQU_STA_LENGTH = 10;

    private int m_equip_chara_index = 0;
    private int m_equip_list_kind = 0;
    private int m_equip_chara_kind = 0;
    private bool m_equip_is_skill = false;
    private bool m_equip_check_window = false;

    /// <summary>
    /// Per-status value, text and cursor arrays, all null until created.
    /// </summary>
    private int[] m_equip_status_values = null;
    private Text[] m_equip_status_texts = null;
    private Image[] m_equip_status_cursors = null;

    /// <summary>
    /// The size passed is BattleScene.PlayerData.MAX_EQUIP_TYPE_COUNT plus two extra entries.
    /// </summary>
    private HardkeyCursolEntry m_equ_hard = new HardkeyCursolEntry(BattleScene.PlayerData.MAX_EQUIP_TYPE_COUNT + 1 + 1); 

    private const int HELP_CUR_KIND_SEL = 0;

    private const int HELP_BTN_KIND_SEL = 0;

    private const string HELP_BTN_SEL_PATH = "window/sel_space";
    private const string HELP_BTN_SEL_SCROLL_PATH = "window/sel_space/scroll_view";
    /// <summary>
    /// Built by compile-time concatenation, so it reads window/sel_space/scroll_view/content; the
    /// main title and content paths below are composed the same way from HELP_BTN_MAIN_PATH.
    /// </summary>
    private const string HELP_BTN_SEL_CONTENT_PATH = HELP_BTN_SEL_SCROLL_PATH + "/content";
    private const string HELP_BTN_MAIN_PATH = "window/main_space";
    private const string HELP_BTN_MAIN_TITLE_PATH = HELP_BTN_MAIN_PATH + "/title";
    private const string HELP_BTN_MAIN_CONTENT_PATH = HELP_BTN_MAIN_PATH + "/scroll_view/content";
    private const string HELP_BACK_BTN_PATH = "back_space/back_btn";

    private const string HELP_MAIN_RES_PATH = "Prefabs/Help/";

    /// <summary>
    /// Paired header children, one per language suffix (ja and en).
    /// </summary>
    private const string HELP_MAIN_HEADER_JA = "header/img_ja";
    private const string HELP_MAIN_HEADER_EN = "header/img_en";

    /// <summary>
    /// A fixed size amount of 80.
    /// </summary>
    private const float HEADER_ADD_SIZE = 80.0F;

    /// <summary>
    /// Help kinds run 0 to 13 with no gaps, fourteen in all.
    /// </summary>
    private const int HELP_KIND_WORLD = 0;
    private const int HELP_KIND_FIELD = 1;
    private const int HELP_KIND_MENU = 2;
    private const int HELP_KIND_STATUS = 3;
    private const int HELP_KIND_BTL_1 = 4;
    private const int HELP_KIND_BTL_2 = 5;
    private const int HELP_KIND_BUFF = 6;
    private const int HELP_KIND_EQUIP = 7;
    private const int HELP_KIND_PASSIVE = 8;
    private const int HELP_KIND_EFF = 9;
    private const int HELP_KIND_MATERIAL = 10;
    private const int HELP_KIND_GOLD = 11;
    private const int HELP_KIND_HINT_1 = 12;
    private const int HELP_KIND_HINT_2 = 13;

    /// <summary>
    /// Help selection state starts with no selection flag, index 0, previous selection 0 and no
    /// pending size update.
    /// </summary>
    private bool m_help_btn_sel = false;
    private int m_help_btn_sel_index = 0;
    private int m_help_btn_prev_sel = 0;
    private bool m_help_size_update = false;

    /// <summary>
    /// Created with the size 2.
    /// </summary>
    private HardkeyCursolEntry m_help_hard = new HardkeyCursolEntry(2);
    private ScrollRectCustom m_help_scroll = null;

    /// <summary>
    /// Item cursor kinds and button kinds both run 0 to 6 and pair up by value.
    /// </summary>
    private const int ITEM_CUR_KIND_LIST = 0;
    private const int ITEM_CUR_KIND_SEL = 1;
    private const int ITEM_CUR_KIND_CHECK = 2;
    private const int ITEM_CUR_KIND_DUMP = 3;
    private const int ITEM_CUR_KIND_EQU_CHECK = 4;
    private const int ITEM_CUR_KIND_EQU_SEL = 5;
    private const int ITEM_CUR_KIND_TUTO = 6;

    private const int ITEM_BTN_KIND_LIST = 0;
    private const int ITEM_BTN_KIND_SEL = 1;
    private const int ITEM_BTN_KIND_CHECK = 2;
    private const int ITEM_BTN_KIND_DUMP = 3;
    private const int ITEM_BTN_KIND_EQU_CHECK = 4;
    private const int ITEM_BTN_KIND_EQU_SEL = 5;
    private const int ITEM_BTN_KIND_TUTO = 6;

    /// <summary>
    /// Three item process kinds, 0 to 2; m_item_proc starts at 0, which is ITEM_PROC_LIST.
    /// </summary>
    private const int ITEM_PROC_LIST = 0;
    private const int ITEM_PROC_SEL = 1;
    private const int ITEM_PROC_DUMP = 2;

    private const string ITEM_VIEW_ICON_CHAR = "chara";
    private const string ITEM_VIEW_ICON_FRAME = "frame";

    /// <summary>
    /// Two item button kinds, 0 and 1.
    /// </summary>
    private const int ITEM_BUTTON_KIND_DUMP = 0;
    private const int ITEM_BUTTON_KIND_STRENGTH = 1;

    /// <summary>
    /// Three check text kinds, 0 to 2.
    /// </summary>
    private const int ITEM_CHECK_TEXT_KIND_STRENGTH_MAX = 0;
    private const int ITEM_CHECK_TEXT_KIND_DUMP_NOT = 1;
    private const int ITEM_CHECK_TEXT_KIND_DUMP_EQUIP = 2;

    private const string ITEM_BACK_BTN_PATH = "Panel_3/BackButton";

    private const string ITEM_TAB_L_BTN_PATH = "Panel_1/DataListSpace/ArrowSpace/Left";
    private const string ITEM_TAB_R_BTN_PATH = "Panel_1/DataListSpace/ArrowSpace/Right";
    private const string ITEM_MAT_BTN_PATH = "Panel_1/change_btn";

    private const string ITEM_DUMP_SPACE = "dump_space";
    /// <summary>
    /// Resolves to dump_space/window.
    /// </summary>
    private const string ITEM_DUMP_WINDOW_SPACE = ITEM_DUMP_SPACE + "/window";

    private int m_item_proc = 0;
    private int m_item_prev_proc = 0;
    /// <summary>
    /// Two-dimensional array of images, null until allocated.
    /// </summary>
    private Image[,] m_item_view_icons = null;
    private int m_item_chara_entry_count = 0;
    /// <summary>
    /// Starts at ItemDataManager.LIST_KIND_NODE_0.
    /// </summary>
    private int m_item_list_kind = ItemDataManager.LIST_KIND_NODE_0;
    private int m_item_list_length = 0;
    private int m_item_select_have_length = 0;
    private bool m_item_show_check_window = false;
    /// <summary>
    /// The size passed is CHARA_LEN plus ItemDataManager.GEM_LEN plus LIST_WINDOW_BTN_MAX.
    /// </summary>
    private HardkeyCursolEntry m_item_hard = new HardkeyCursolEntry(CHARA_LEN + ItemDataManager.GEM_LEN + LIST_WINDOW_BTN_MAX);
    private int m_item_hard_cur_index = 0;
    private int m_item_hard_btn_index = 0;

    private bool m_item_dump_proc = false;

    private const string ITEM_EQU_SPACE = "equ_space";
    /// <summary>
    /// Resolves to equ_space/sel_space/chara_space.
    /// </summary>
    private const string ITEM_EQU_CONTENT = ITEM_EQU_SPACE + "/sel_space/chara_space";

    private const string ITEM_EQU_CHARA = "chara_";
    private const string ITEM_EQU_C_IMG = "icon/chara";
    private const string ITEM_EQU_C_NAME = "name";
    private const string ITEM_EQU_C_TITLE = "title";
    private const string ITEM_EQU_C_NOW = "now";
    private const string ITEM_EQU_C_NEXT = "next";

    private const string ITEM_EQU_CHECK_SPACE = "equ_space/check_space";
    /// <summary>
    /// Resolves to equ_space/check_space/window/text, one level below ITEM_EQU_CHECK_SPACE.
    /// </summary>
    private const string ITEM_EQU_CHECK_TEXT = ITEM_EQU_CHECK_SPACE + "/window/text";

    private bool m_item_equ_update = false;
    private bool m_item_equ_initialize = false;
    private bool m_item_equ_proc = false;
    private int m_item_equ_sel_index = 0;
    private bool m_item_equ_check_proc = false;

    private const string ITEM_MAT_PATH = "mat_space";
    /// <summary>
    /// Resolves to mat_space/window/eff_space/scroll_view/content.
    /// </summary>
    private const string ITEM_MAT_CONTENT_PATH = ITEM_MAT_PATH + "/window/eff_space" + "/scroll_view/content";
    private const string ITEM_MAT_NODE_PATH = "obj_";
    /// <summary>
    /// The parenthesized sum is a compile-time constant equal to 39.
    /// </summary>
    private const int ITEM_MAT_LENGTH = (15 + 22 + 1 + 1);

    private bool m_item_mat_proc = false;
    private bool m_item_mat_update = false;
    private ScrollRectCustom m_item_mat_scroll = null;
    private PartyUIController m_party_ctrl = null;

    /// <summary>
    /// Quest cursor and button kinds both run 0 to 3 and pair up by value.
    /// </summary>
    private const int QUEST_CUR_KIND_LIST = 0;
    private const int QUEST_CUR_KIND_REWARD_GET = 1;
    private const int QUEST_CUR_KIND_REWARD_CLOSE = 2;
    private const int QUEST_CUR_KIND_CHECK = 3;

    private const int QUEST_BTN_KIND_LIST = 0;
    private const int QUEST_BTN_KIND_REWARD_GET = 1;
    private const int QUEST_BTN_KIND_REWARD_CLOSE = 2;
    private const int QUEST_BTN_KIND_CHECK = 3;

    private const string QUEST_LIST_PATH = "Panel_1";
    private const string QUEST_TAB_PATH = "Panel_1/DataListSpace/TabSpace";
    /// <summary>
    /// Resolves to Panel_1/DataListSpace/TabSpace/tab_0/hukidasi; the tab_0 and tab_1 suffixes line
    /// up with QUEST_TAB_RELEASE (0) and QUEST_TAB_CLEAR (1), and QUEST_TAB_REWARD (2) has no
    /// matching path here.
    /// </summary>
    private const string QUEST_HUKIDASI_RELEASE_PATH = QUEST_TAB_PATH + "/tab_0/hukidasi";
    private const string QUEST_HUKIDASI_CLEAR_PATH = QUEST_TAB_PATH + "/tab_1/hukidasi";

    private const string QUEST_BACK_BTN_PATH = "Panel_BackBtn/BackButton";
    private const string QUEST_TAB_L_BTN_PATH = "Panel_1/DataListSpace/ArrowSpace/Left";
    private const string QUEST_TAB_R_BTN_PATH = "Panel_1/DataListSpace/ArrowSpace/Right";

    private const string QUEST_VIEW_SPACE = "Panel_1/ViewSpace";
    private const string QUEST_VIEW_TITLE = "Title";
    private const string QUEST_VIEW_DATA_SPACE = "quest_data";
    private const string QUEST_FLAG_TEXT = "flag_title/flag_text";
    private const string QUEST_REWARD_SPACE = "reward_space";
    private const string QUEST_REWARD_ICON = "icon_";
    private const string QUEST_REWARD_NAME = "name";
    private const string QUEST_GEW_REWARD_SPACE = "Window/reward_space";

    private const string QUEST_CHECK_SPACE = "check_space";
    private const string QUEST_CHECK_TEXT = "check_space/window/text";

    private const string QUEST_GAUGE_BG = "gauge_bg";
    private const string QUEST_GAUGE = QUEST_GAUGE_BG + "/gauge";
    private const string QUEST_GAUGE_TEXT = QUEST_GAUGE_BG + "/frame/text";

    /// <summary>
    /// Public, so these tab values can be read from outside the class.
    /// </summary>
    public const int QUEST_TAB_RELEASE = 0;
    public const int QUEST_TAB_CLEAR = 1;
    public const int QUEST_TAB_REWARD = 2;

    /// <summary>
    /// The tab starts at QUEST_TAB_RELEASE and the list index at 0.
    /// </summary>
    private int m_quest_tab_kind = QUEST_TAB_RELEASE;
    private int m_quest_list_index = 0;
    /// <summary>
    /// Unlike the other hard-key cursor entries this one has no initializer, so it stays null until
    /// created.
    /// </summary>
    private HardkeyCursolEntry m_quest_hard = null;
    private int m_quest_list_length = 0;
    private bool m_quest_reward_proc = false;
    private bool m_quest_check_proc = false;

    private SaveUIController m_save_ctrl = null;
    private bool m_save_proc_load = false;

    /// <summary>
    /// Shop kinds run 0 to 4 with no gaps.
    /// </summary>
    private const int SHOP_KIND_LIB     = 0;
    private const int SHOP_KIND_EXP     = 1;
    private const int SHOP_KIND_GOLD    = 2;
    private const int SHOP_KIND_ENC     = 3;
    private const int SHOP_KIND_DMG     = 4;

    private const int SHOP_LIB_KIND_BUY = 0;
    private const int SHOP_LIB_KIND_UPDATE = 1;
    /// <summary>
    /// The function kinds 0 to 2 come in the same order as the on, off and non button names below.
    /// </summary>
    private const int SHOP_FUNC_KIND_ON = 0;
    private const int SHOP_FUNC_KIND_OFF = 1;
    private const int SHOP_FUNC_KIND_NON = 2;

    private const int SHOP_CUR_KIND = 0;

    private const int SHOP_BTN_KIND = 0;

    private const float SHOP_FADE_OUT_TIME = 0.15f;

    private const float SHOP_FADE_IN_TIME = 0.15f;

    private const string SHOP_SCROLL = "window/scroll_view";                                    //  スクロールリスト
    private const string SHOP_CONTENT = SHOP_SCROLL + "/content";                               //  要素

    /// <summary>
    /// Resolves to window/scroll_view/content/lib_space; SHOP_FUNC_SPACE and SHOP_UPDATE_GUIDE are
    /// built on SHOP_CONTENT in the same way.
    /// </summary>
    private const string SHOP_LIB_SPACE = SHOP_CONTENT + "/lib_space";                          //  ライブラリ購入要素

    private const string SHOP_FUNC_SPACE = SHOP_CONTENT + "/func_space";                        //  機能解放要素
    private const string SHOP_FUNC_BTN_ON = "on";                                               //  機能解放前
    private const string SHOP_FUNC_BTN_OFF = "off";                                             //  機能解放後
    private const string SHOP_FUNC_BTN_NON = "non";                                             //  課金済み


    private const string SHOP_FUNC_EXP = "exp";                                                 //  経験値増
    private const string SHOP_FUNC_GOLD = "gold";                                               //  獲得ゴールド増
    private const string SHOP_FUNC_ENCOUNT = "encount";                                         //  エンカウント率改善
    private const string SHOP_FUNC_DMG = "damage";                                              //  ダメージ増

    private const string SHOP_UPDATE_GUIDE = SHOP_CONTENT + "/update_guide";                    //  アップデート案内

    /// <summary>
    /// Written out in full rather than as SHOP_SCROLL plus /guide; the result is the same today,
    /// but editing SHOP_SCROLL does not update it.
    /// </summary>
    private const string SHOP_SCROLL_GUIDE = "window/scroll_view/guide";                       //  スクロールガイド
    private const string SHOP_GUIDE = "guide";                                                  //  ガイド
    private const string SHOP_GUIDE_T = "top";                                                  //  上
    private const string SHOP_GUIDE_B = "bottom";                                               //  下

    private const string SHOP_BACK_BTN = "back_area/back_btn";                                  //  戻るボタン

    private const string SHOP_DEBUG_TEXT = "debug_text";                                       //  テスト用テキスト

    /// <summary>
    /// The size passed is ShopCanvas.SHOP_LIB_MAX plus ShopCanvas.SHOP_FUNC_MAX plus
    /// LIST_WINDOW_BTN_MAX.
    /// </summary>
    private HardkeyCursolEntry m_shop_hard = new HardkeyCursolEntry(ShopCanvas.SHOP_LIB_MAX + ShopCanvas.SHOP_FUNC_MAX + LIST_WINDOW_BTN_MAX);

    /// <summary>
    /// Fade flag and counter both start cleared.
    /// </summary>
    private bool m_shop_fade_proc = false;
    private int m_shop_fade_count = 0;

    /// <summary>
    /// Two guides, each with a top and a bottom rect, matching the SHOP_GUIDE_T and SHOP_GUIDE_B
    /// names; all four start null.
    /// </summary>
    private RectTransform m_shop_guide_1_t = null;
    private RectTransform m_shop_guide_1_b = null;
    private RectTransform m_shop_guide_2_t = null;
    private RectTransform m_shop_guide_2_b = null;

    private bool m_shop_entitled_check = false;

    /// <summary>
    /// The wait starts at 0 and SHOP_TAP_NEXT_TIME is 0.1.
    /// </summary>
    private bool m_shop_tap_update_allow = false;
    private float m_shop_tap_next_wait = 0.0f;
    private const float SHOP_TAP_NEXT_TIME = 0.1f;

    private const int SKILL_CUR_KIND_LIST = 0;

    private const int SKILL_BTN_KIND_LIST = 0;
    /// <summary>
    /// Skill view kinds are 0 and 1; the passive view has one kind, 0.
    /// </summary>
    private const int SKILL_VIEW_KIND_SP = 0;
    private const int SKILL_VIEW_KIND_EFF = 1;

    private const int PASSIVE_VIEW_KIND_EFF = 0;


    private const string SKILL_BACK_BTN_PATH = "Panel/BackButton";

    private const string SKILL_TAB_L_BTN_PATH = "Panel/DataListSpace/ArrowSpace/Left";
    private const string SKILL_TAB_R_BTN_PATH = "Panel/DataListSpace/ArrowSpace/Right";

    /// <summary>
    /// Starts at Character.ID.NONE rather than 0.
    /// </summary>
    private int m_skill_chara_id = Character.ID.NONE;
    private int m_skill_list_length = 0;

    /// <summary>
    /// The size passed is CHARA_LEN plus CHARA_SKILL_WIDTH plus twice CHARA_PASSIVE_LEN.
    /// </summary>
    private HardkeyCursolEntry m_skill_hard = new HardkeyCursolEntry((CHARA_LEN + CHARA_SKILL_WIDTH) + (CHARA_PASSIVE_LEN + CHARA_PASSIVE_LEN));

    /// <summary>
    /// Strengthen cursor and button kinds both run 0 to 4 and pair up by value.
    /// </summary>
    private const int STR_CUR_KIND_CHECK = 0;
    private const int STR_CUR_KIND_SHORT = 1;
    private const int STR_CUR_KIND_RESULT = 2;
    private const int STR_CUR_KIND_LIST = 3;
    private const int STR_CUR_KIND_TUTO = 4;

    private const int STR_BTN_KIND_CHECK = 0;
    private const int STR_BTN_KIND_SHORT = 1;
    private const int STR_BTN_KIND_RESULT = 2;
    private const int STR_BTN_KIND_LIST = 3;
    private const int STR_BTN_KIND_TUTO = 4;

    private const string STR_LIST_ICON_CHAR = "Char";
    private const string STR_LIST_ICON_FRAME = "Frame";

    /// <summary>
    /// Material view kinds numbered 0 to 2.
    /// </summary>
    private const int STR_VIEW_MATERIAL_KIND_ICON = 0;
    private const int STR_VIEW_MATERIAL_KIND_NAME = 1;
    private const int STR_VIEW_MATERIAL_KIND_COUNT = 2;

    private const string RE_STR_VIEW_MATERIAL_COUNT_0 = "素材個数_1";
    private const string RE_STR_VIEW_MATERIAL_COUNT_1 = "素材個数_2";
    /// <summary>
    /// Built at compile time from a full-width opening parenthesis, RE_STR_VIEW_MATERIAL_COUNT_0, a
    /// slash and space, RE_STR_VIEW_MATERIAL_COUNT_1 and a full-width closing parenthesis, so
    /// editing either RE_ constant also changes this text.
    /// </summary>
    private const string STR_VIEW_MATERIAL_COUNT_TEXT = "（" + RE_STR_VIEW_MATERIAL_COUNT_0 + "/ " + RE_STR_VIEW_MATERIAL_COUNT_1 + "）";

    /// <summary>
    /// Strengthen kinds are 0, 2 and 3; no STR_KIND_* constant has the value 1.
    /// </summary>
    private const int STR_KIND_LIST = 0;
    private const int STR_KIND_CHECK = 2;
    private const int STR_KIND_RESULT = 3;

    private const string STR_BACK_BTN_PATH = "Panel_BackBtn/BackButton";

    private const string STR_CHECK_HEADER_PATH = "Panel_3/HeaderSpace";
    private const string STR_CHECK_PREV_PATH = "Panel_3/DiscriptionWindow/PrevSpace";
    private const string STR_CHECK_NEXT_PATH = "Panel_3/DiscriptionWindow/NextSpace";
    private const string STR_CHECK_COST_PATH = "Panel_3/DiscriptionWindow/cost_space";

    private const string STR_RESULT_WINDOW_PATH = "Panel_4/DescriptionWindow";
    private const string STR_RESULT_OK_BTN = "Panel_4/OK";


    /// <summary>
    /// No initializer, so the field defaults to null.
    /// </summary>
    private Image[,] m_str_chara_icons;

    private int m_str_chara_entry_count = 0;
    /// <summary>
    /// Starts at EQUIP_KIND_WEAPON; the list node length starts at 0 and the three flags below
    /// start false.
    /// </summary>
    private int m_str_select_equip_kind = EQUIP_KIND_WEAPON;
    private int m_str_list_node_length = 0;
    private bool m_str_result_max = false;
    private bool m_str_can_strength = false;
    private bool m_str_check_window_proc = false;


    /// <summary>
    /// The size 5 equals the number of STR_CUR_KIND_* values, 0 to 4.
    /// </summary>
    private HardkeyCursolEntry m_str_hard = new HardkeyCursolEntry(5);

    private const string STR_LIST_L_BTN_PATH = "Panel_1/DataListSpace/ArrowSpace/Left";
    private const string STR_LIST_R_BTN_PATH = "Panel_1/DataListSpace/ArrowSpace/Right";

    /// <summary>
    /// Top cursor kinds and button kinds both run 0 to 6 and pair up by value.
    /// </summary>
    private const int TOP_CUR_KIND_MENU = 0;
    private const int TOP_CUR_KIND_SYS = 1;
    private const int TOP_CUR_KIND_ESCAPE = 2;
    private const int TOP_CUR_KIND_WARP_LIST = 3;
    private const int TOP_CUR_KIND_WARP_CHECK = 4;
    private const int TOP_CUR_KIND_CHECK = 5;
    private const int TOP_CUR_KIND_TUTO = 6;
    private const int TOP_BTN_KIND_MENU = 0;
    private const int TOP_BTN_KIND_SYS = 1;
    private const int TOP_BTN_KIND_ESCAPE = 2;
    private const int TOP_BTN_KIND_WARP_LIST = 3;
    private const int TOP_BTN_KIND_WARP_CHECK = 4;
    private const int TOP_BTN_KIND_CHECK = 5;
    private const int TOP_BTN_KIND_TUTO = 6;

    private const string TOP_CHARA_LEVEL_PATH = "level";
    private const string TOP_CHARA_BAR_PATH = "exp_bg/exp_gauge";

    /// <summary>
    /// The escape and warp paths both sit under Button_5, and the hukidasi path sits under
    /// Button_4.
    /// </summary>
    private const string TOP_BTN_ESCAPE_PATH = "Panel_1/ButtonSpace/Button_5/escape";
    private const string TOP_BTN_WARP_PATH = "Panel_1/ButtonSpace/Button_5/warp";
    private const string TOP_BTN_HUKIDASI_PATH = "Panel_1/ButtonSpace/Button_4/hukidasi";
    private const string TOP_BACK_BTN_PATH = "Panel_3/BackButton";

    private const string TOP_CHECK_PATH = "check_space";
    private const string TOP_CHECK_TEXT_PATH = "check_space/window/text";
    /// <summary>
    /// Resolves one level below the window, to the text child of the yes button.
    /// </summary>
    private const string TOP_CHECK_BTN_PATH = "check_space/window/yes/text";

    /// <summary>
    /// The three phase kinds 0 to 2 follow the order of these times; run back to back, the phases
    /// take 0.25 + 1.8 + 0.5 = 2.55.
    /// </summary>
    private const float TOP_CHARA_FADE_IN_TIME = 0.25f;
    private const float TOP_CHARA_SHOW_TIME = 1.8f;
    private const float TOP_CHARA_FADE_OUT_TIME = 0.5f;
    private const int TOP_CHARA_FADE_IN_KIND = 0;
    private const int TOP_CHARA_SHOW_KIND = 1;
    private const int TOP_CHARA_FADE_OUT_KIND = 2;


    private const int TOP_CHECK_KIND_PARTY_DISABLE = 0;     //  直前までパーティにいたキャラが解放されたので能力をリフレッシュする必要あり

    /// <summary>
    /// Starts at 0 with no text, canvas group or coroutine cached.
    /// </summary>
    private int m_top_play_time_prev = 0;
    private Text m_top_play_time_text = null;
    private CanvasGroup m_top_chara_data_group = null;
    private bool m_top_chara_data_setting = false;
    private bool m_top_cahra_data_proc_cancel = false;
    private Coroutine m_top_chara_data_coroutine = null;

    private bool m_unset_bg = false;
    private bool m_top_use_escape = false;
    private bool m_top_check_proc = false;
    /// <summary>
    /// Created with the size 9.
    /// </summary>
    private HardkeyCursolEntry m_top_hard = new HardkeyCursolEntry(9);
    private bool m_top_hard_initialize = false;

    private const string TOP_ESCAPE_PATH = "escape_space";
    private const string TOP_ESCAPE_TEXT_PATH = TOP_ESCAPE_PATH + "/window/text";
    private bool m_top_escape_proc = false;

    private const string TOP_WARP_PATH = "warp_space";
    private const string TOP_WARP_LIST_WINDOW_PATH = TOP_WARP_PATH + "/warp_window";
    /// <summary>
    /// Resolves to warp_space/warp_window/Scroll View/Content; unlike the other paths its last two
    /// names contain a space and capitals, and they must be kept exactly as written.
    /// </summary>
    private const string TOP_WARP_CONTENT_PATH = TOP_WARP_LIST_WINDOW_PATH + "/Scroll View/Content";
    private const string TOP_WARP_CHECK_WINDOW_PATH = TOP_WARP_PATH + "/check_window";
    /// <summary>
    /// Built from TOP_WARP_PATH plus /check_window/text rather than from
    /// TOP_WARP_CHECK_WINDOW_PATH; the result is the same, but editing the check window constant
    /// does not update it.
    /// </summary>
    private const string TOP_WARP_CHECK_TEXT_PATH = TOP_WARP_PATH + "/check_window/text";
    private bool m_top_warp_proc = false;
    private bool m_top_warp_create = false;
    private int m_top_warpo_sel_temp = 0;
    private bool m_top_warp_check_proc = false;

    private const string TUTO_SPACE = "tutorial";
    private const string TUTO_BTN = "window/ok";
    private const string TUTO_SCROLL = "window/scroll_view";

    /// <summary>
    /// Resolves to window/scroll_view/content/text.
    /// </summary>
    private const string TUTO_TEXT = TUTO_SCROLL + "/content/text";


    /// <summary>
    /// Tutorial kinds run 0 to 3.
    /// </summary>
    private const int TUTO_KIND_PASSIVE = 0;
    private const int TUTO_KIND_STR = 1;
    private const int TUTO_KIND_ITEM = 2;
    private const int TUTO_KIND_WARP = 3;

    /// <summary>
    /// A wait of 1.5 and a scroll speed of 15.0; the wait counter below starts at 0.
    /// </summary>
    private const float TUTO_WAIT_TIME = 1.5F;
    private const float TUTO_SCROLL_SPEED = 15.0F;


    /// <summary>
    /// Tutorial state starts inactive, with a zero wait and no scroll view cached.
    /// </summary>
    private bool m_tuto_proc = false;
    private float m_tuto_wait_time = 0.0F;
    private ScrollRectCustom m_tuto_scroll = null;
}
