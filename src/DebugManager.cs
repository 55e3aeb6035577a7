/*
 * Runs an in-game debug overlay drawn with Unity's immediate-mode GUI. TurnState picks the open
 * page, and most pages keep their own *_proc field for the sub-screen inside it. The pages shown
 * pair an _Initialize method, which resets that sub-state and may refuse by returning false, with
 * a _GUI method that is called on every GUI pass and lays out buttons through the UseArea,
 * UseButton and UseScrollView helpers. Button callbacks only change these fields or call helpers,
 * so the next pass draws the new screen. The hard-key page polls raw joystick and game-pad input
 * on each pass. The map page filters and loads map data, and tunes the tile map's UV gap
 * correction through a two-row value table that remembers the values first read from the map.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.Text;
using CreativeSpore.RpgMapEditor;
using UnityEngine;

[DisallowMultipleComponent]
public partial class DebugManager : MonoBehaviour
{
#region HARDKEY
    /// <summary>
    /// Sub-screen codes for the hard-key page, held in m_hardkey_proc. TOP shows the two choice
    /// buttons, and the other two codes show live input readouts.
    /// </summary>
    private const int HARDKEY_PROC_TOP = 0;
    private const int HARDKEY_PROC_CHECK_CODE = 1;
    private const int HARDKEY_PROC_CHECK_KEY = 2;
    private int m_hardkey_proc;
#endregion

#region MAP
    /// <summary>
    /// Sub-screen codes for the map page, kept in m_map_proc. Map_GUI's back button returns any
    /// code other than TOP to MAP_PROC_TOP.
    /// </summary>
    private const int MAP_PROC_TOP = 0;
    private const int MAP_PROC_CHANGE = 1;
    private const int MAP_PROC_CHIP = 2;
    private const int MAP_PROC_MINIMAP = 3;
    private int m_map_proc;

    /// <summary>
    /// Folder prefix for map loads: a map named in column 1 of the map data table is loaded from
    /// "MapData/&lt;name&gt;".
    /// </summary>
    private const string MAP_RES_PATH = "MapData";
    /// <summary>
    /// Row indices into LoadDataManager's map table for the maps that pass the current name
    /// filters, ordered by map name. Map_SetIndexList rebuilds it.
    /// </summary>
    private List<int> m_map_res_indexs;

    /// <summary>
    /// Indices into m_map_cancels, one per name-prefix filter on the map list. MAP_CANCEL_LENGTH is
    /// the array size and the bound of the filter loop.
    /// </summary>
    private const int MAP_CANCEL_D = 0;
    private const int MAP_CANCEL_F = 1;
    private const int MAP_CANCEL_T = 2;
    private const int MAP_CANCEL_OTHER = 3;
    private const int MAP_CANCEL_LENGTH = 4;
    /// <summary>
    /// A true entry hides the maps its filter matches. All flags start false, so at first every map
    /// in the table is listed.
    /// </summary>
    private bool[] m_map_cancels = new bool[MAP_CANCEL_LENGTH];

    /// <summary>
    /// Column indices of m_map_cor_uv for the four correction components, in the order u0, u1, v0,
    /// v1 that the rows of the chip screen also use.
    /// </summary>
    private const int MAP_COR_U_0 = 0;
    private const int MAP_COR_U_1 = 1;
    private const int MAP_COR_V_0 = 2;
    private const int MAP_COR_V_1 = 3;
    private const int MAP_COR_UV_LENGTH = 4;

    /// <summary>
    /// Row indices of m_map_cor_uv. NOW holds the values last applied to the tile map, and INIT
    /// holds the values read from it the first time the chip screen found a map.
    /// </summary>
    private const int MAP_COR_UV_NOW = 0;
    private const int MAP_COR_UV_INIT = 1;
    private const int MAP_COR_UV_KIND = 2;
    /// <summary>
    /// A [row, component] table. Both rows stay at their default values until Map_Chip_Initialize
    /// finds an AutoTileMap.
    /// </summary>
    private float[,] m_map_cor_uv = new float[MAP_COR_UV_KIND, MAP_COR_UV_LENGTH];
    /// <summary>
    /// Sets the step of the +/- correction buttons as 1 / 10^count. At the start value 4, one press
    /// changes a component by 0.0001.
    /// </summary>
    private int m_map_cor_digit_count = 4;

    /// <summary>
    /// When true, each applied correction is followed by a rebuild of all tiles in
    /// Map_SetChipCorrect.
    /// </summary>
    private bool m_map_auto_setting = false;
    /// <summary>
    /// Set once the initial correction values have been read. While it is false, the reset button
    /// does nothing and Map_Chip_Initialize tries the read again.
    /// </summary>
    private bool m_map_cor_init_get = false;
#endregion

#region MENU_EFF
    private const int MENU_EFF_PROC_CHARA_SEL = 0;
    private const int MENU_EFF_PROC_MAIN = 1;
    private int m_menu_eff_proc = 0;

    private int m_menu_eff_chara_index = 0;
#endregion

#region TALK_EFF
    private const int TALK_EFF_PROC_CHARA_SEL = 0;
    private const int TALK_EFF_PROC_MAIN = 1;
    private int m_talk_eff_proc = 0;

    private int m_talk_eff_chara_index = 0;
#endregion
    private bool m_btn_show_cancel = false;

#region HARDKEY
    private int m_hard_cursor;
    private int m_hard_count;
    private bool m_hard_push_flag;
    private bool m_hard_repaet_flag;
    private int m_hard_lr_flag;
    private int m_hard_sc_flag;
    private List<int> m_hard_count_list = new List<int>(300);
    private Action m_hard_action;
    private Action<float> m_hard_slider;
    private float m_hard_slider_val;
    private float m_skip_repeat_time = 0f;
#endregion

#region TURN
    private const int TURN_INIT = 0;
    private const int TURN_DEBUG_OFF = 1;
    private const int TURN_DEBUG_ON = 2;
    private const int TURN_DEBUG_RECT = 3;
    private const int TURN_DEBUG_CHARA_MOVE = 5;
    private const int TURN_DEBUG_AUDIO = 7;
    private const int TURN_DEBUG_MAP = 8;
    private const int TURN_DEBUG_BUFF = 10;
    private const int TURN_DEBUG_BUFF_SET = 11;
    private const int TURN_DEBUG_BATTLE = 12;
    private const int TURN_DEBUG_SKILL = 13;
    private const int TURN_DEBUG_PASSIVE = 14;
    private const int TURN_DEBUG_ELEMENT = 15;
    private const int TURN_DEBUG_TRIBE = 16;
    private const int TURN_DEBUG_FLAG = 17;
    private const int TURN_DEBUG_ITEM = 18;
    private const int TURN_DEBUG_SAVE = 19;
    private const int TURN_DEBUG_CHARA = 20;
    private const int TURN_DEBUG_VIEW = 21;
    private const int TURN_DEBUG_FIELD = 22;
    private const int TURN_DEBUG_PARTY = 23;
    private const int TURN_DEBUG_OTHER = 24;
    private const int TURN_DEBUG_STATUS = 25;
    private const int TURN_DEBUG_ENCOUNT = 26;
    private const int TURN_DEBUG_QUEST = 27;
    private const int TURN_DEBUG_HARDKEY = 28;
    /// <summary>
    /// Code of the open debug page, taken from the TURN_* constants. The pages here write
    /// TURN_DEBUG_ON to leave, except the map top screen, which writes TURN_DEBUG_FIELD.
    /// </summary>
    private int TurnState;
#endregion

#region GUI
    private int GUIState;

    /// <summary>
    /// exInt, exBool and exPos are indexed by the constant group that follows each array, and each
    /// group's *_LENGTH value equals that array's size.
    /// </summary>
    private int[] exInt = new int[2];
    private const int I_LABEL_COUNT = 0;
    private const int I_LABEL_WIDTH = 1;
    private const int INT_LENGTH = 2;

    private bool[] exBool = new bool[16];
    private const int B_FPS = 0;
    private const int B_MEMORY = 1;
    private const int B_RECT_S = 2;
    private const int B_PAD_S = 4;
    private const int B_PAD_FIXED = 4;
    private const int B_PAD_FADE_IN = 5;
    private const int B_PAD_FADE_OUT = 6;
    private const int B_C_MOVE_S = 7;
    private const int B_C_MOVE_EIGHT = 7;
    private const int B_C_MOVE_COLL = 8;
    private const int B_C_MOVE_AXEL = 9;
    private const int B_C_MOVE_BRAKE = 10;
    private const int B_C_MOVE_INPUT_TYPE = 11;
    private const int B_C_MOVE_TOUCH_TYPE = 12;
    private const int B_C_MOVE_HARD_LEY = 13;
    private const int B_CAM_S = 14;
    private const int B_CAM_MOVE = 14;
    private const int B_CAM_KEEP = 15;
    private const int BOOL_LENGTH = 16;

    private Vector2[] exPos = new Vector2[1];
    private const int POS_MAIN = 0;
    private const int POS_LENGTH = 1;

    // メイン
    private const float FRAME_MAIN_X = 10.0f;
    private const float FRAME_MAIN_Y = 10.0f;
    private const float FRAME_MAIN_W = 1900.0f;
    private const float FRAME_MAIN_H = 1060.0f;

    /// <summary>
    /// The scroll area starts at the main frame's corner but is only 1632 wide. This leaves a strip
    /// on the right, where Hardkey_GUI puts its back button at x = 1900 - 200 = 1700.
    /// </summary>
    private const float SCROLL_X = FRAME_MAIN_X;
    private const float SCROLL_Y = FRAME_MAIN_Y;
    private const float SCROLL_W = 1632.0f;
    private const float SCROLL_H = 1040.0f;

    private const float BTN_MAIN_W  = 734.4f;
    private const float BTN_MAIN_H  = 130.0f;
    private const int BTN_MAIN_FONT  = 42;

    private const float BTN_MIN_W = 200.0f;
    private const float BTN_MIN_H = 50.0f;
    private const int BTN_MIN_FONT  = 32;

    private const int LABEL_FONT  = 28;
    private const float LABEL_X= FRAME_MAIN_X;
    private const float LABEL_Y= FRAME_MAIN_Y;
    private const float LABEL_W= 1516.0f;
    private const float LABEL_H= FRAME_MAIN_H;

    private const int SLI_MAIN_FONT  = 32;

    private GUIStyle CursorStyle;

    private GUIStyle ButtonBaseStyle;
    private GUIStyle AreaBaseStyle;
    private GUIStyle LabelBaseStyle;
    private GUIStyle SliderBaseStyle;
    private GUIStyle SliderThumbStyle;
    private GUIStyle SliderFontStyle;
    private GUIStyle ScrollHorizontalStyle;
    private GUIStyle ScrollVerticalStyle;

    private GUIStyleState FontColor;

    private float ShowRateW = 1.0f;
    private float ShowRateH = 1.0f;

    private const int UTIL_TEX_KIND_LENGTH = 2;
    private Texture2D[,] m_util_texs;
    private Util.eColorList m_button_use_tex_color;

    private AutoTileMap TileMap;
    private CharacterManager CharaCtrl;
    private MainPlayerController MainPlayer;
    private CharacterMoveCustom MainPlayerMove;
#endregion

#region VIEW
    private const int FPS_STR_LEN = 7;
    private const int MEMORY_STR_LEN = 16;
    private const int MAPDATA_LEN_1 = 20;
    private const int MAPDATA_LEN_2 = 15;
    private const int MAP_LOAD_LEN = 20;
    private const int KEY_LEN = 30;
    private const float LABEL_H_RATE = 1.25f;
    private bool m_view_fps;
    private FPSManager m_view_fps_ctrl;
    private bool m_view_memory;
    private UIViewUsedMemory m_view_memory_ctrl;
    private bool m_view_map_data;
    private bool m_view_key;
    private string m_view_key_log = string.Empty;
#endregion

#region FLAG
    private int m_flag_page_count;
    private const int FLAG_DRAW_LINE_COUNT = 10;
    private const int FLAG_DRAW_MAX_COUNT = 100;
    private const int FLAG_PAGE_MAX_LENGTH = 9;
#endregion

#region PARTY
    private const int PARTY_PROC_TOP = 0;
    private const int PARTY_PROC_ENTRY = 1;
    private const int PARTY_PROC_HOLD = 2;
    private const int PARTY_PROC_CHARA_SELECT = 3;
    private int m_party_proc;
    private int m_party_select_index;
#endregion

#region AUDIO
    private const int AUDIO_PROC_TOP = 0;
    private const int AUDIO_PROC_BGM_PLAY = 1;
    private const int AUDIO_PROC_SE_PLAY = 2;
    private int m_audio_proc;
#endregion

#region BATTLE
    private const int BATTLE_PROC_TOP = 0;
    private const int BATTLE_PROC_SELECT = 1;
    private const int BATTLE_PROC_CALC = 2;
    private const int BATTLE_ENEMY_POS = 3;
    private const int BATTLE_DROP = 4;
    private const int BATTLE_AUTO_INTEND = 5;
    private int m_battle_proc;

    private const int BATTLE_SELECT_INVINCIBLE = 0;
    private const int BATTLE_SELECT_DEATH_ATTACK = 1;
    private int m_battle_select_type;

    private BattleScene.eBuffKind m_buff_kind = BattleScene.eBuffKind.None;
#endregion

#region STATUS
    private int m_status_proc_kind;
    private bool m_status_select_player = false;
    private int m_status_select_player_index = 0;
#endregion

#region SKILL
    private int skill_proc_kind;
    private bool skill_select_player = false;
    private int skill_select_player_index = -1;
    private int skill_select_array_index = -1;
#endregion

#region PASSIVE
    private int passive_proc_kind;
    private bool passive_select_player = false;
    private int passive_select_player_index = -1;
    private int passive_select_array_index = -1;
#endregion

#region ELEMENT
    private int element_proc_kind;
    private bool element_select_player = false;
    private int element_select_player_index = -1;
#endregion

#region TRIBE
    private int tribe_proc_kind;
    private bool tribe_select_player = false;
    private int tribe_select_player_index = -1;
    private int tribe_select_array_index = -1;
#endregion

#region CHARA
    private const int CHARA_PROC_TOP = 0;
    private const int CHARA_PROC_ACTION_SELECT = 1;
    private int m_chara_proc;
    private int m_chara_index;
#endregion

#region ENCOUNT
    private const int ENCOUNT_PROC_TOP = 0;
    private const int ENCOUNT_PROC_SELECT = 1;
    private const int ENCOUNT_PROC_EDIT = 2;
    private const int ENCOUNT_PROC_RATE = 3;
    private int m_encount_proc;
    private bool m_encount_enemy_select;
    private int m_encount_edit_index;
#endregion

#region FIELD
    private const int FIELD_PROC_TOP = 0;
    private const int FIELD_PROC_CAMERA = 1;
    private const int FIELD_PROC_PAD = 2;
    private int m_field_proc;

    private MoveCamera m_field_camera;
    private PadController m_field_pad;
#endregion

#region ITEM
    private const int ITEM_PROC_TOP = 0;
    private const int ITEM_PROC_ACTION_SELECT = 1;
    private const int ITEM_PROC_EQUIP_DUMP = 2;
    private const int ITEM_PROC_EQUIP_ADD = 3;
    private const int ITEM_PROC_MATERIAL = 4;
    private int m_item_proc;
    private int m_item_kind;
#endregion

#region EQUIP
    private bool m_item_material_add = false;
    private int m_item_material_count = 1;
    private bool m_passive_all_show = false;
#endregion

#region OTHER
    private const int OTHER_PROC_TOP = 0;
    private const int OTHER_PROC_GOLD = 1;
    private const int OTHER_PROC_TIME = 2;
    private const int OTHER_PROC_EFFECT_LIST = 3;
    private const int OTHER_PROC_EFFECT_PLAY = 4;
    private const int OTHER_PROC_NOTIFICATION = 5;
    private const int OTHER_PROC_BTN_ANIM = 6;
    private const int OTHER_PROC_TALK_EFF = 7;
    private const int OTHER_PROC_MENU_EFF = 8;
    private const int OTHER_PROC_BILL = 9;
    private int m_other_proc;

    private const int EFFECT_DRAW_LINE_COUNT = 10;
    private const int EFFECT_DRAW_MAX_COUNT = 20;
    private int m_other_effect_page_count;
    private int m_other_effect_index;
    private bool m_other_effect_ctrl_show = false;
    private int m_other_effect_play_index;
    private float m_other_effect_play_scale;

    private float m_other_effect_show_map_scale;
    private float m_other_effect_show_battle_scale;
#endregion

#region QUEST
    private const int QUEST_PROC_TOP = 0;
    private const int QUEST_PROC_QUEST = 1;
    private int m_quest_proc;

    private const int QUEST_QUEST_KIND_RELEASE = 0;
    private const int QUEST_QUEST_KIND_CLEAR = 1;
    private const int QUEST_QUEST_KIND_REWARD = 2;
    private const int QUEST_QUEST_KIND_NEW = 3;
    private int m_quest_quest_kind;
#endregion

#region RECT
    private bool m_rect_map = false;
    private bool m_rect_player = false;
    private bool m_rect_warp = false;
    private  bool m_rect_event = false;
#endregion

#region SAVE
    private const int SAVE_PROC_TOP = 0;
    private const int SAVE_PROC_MAIN = 1;
    private const int SAVE_PROC_AUTO = 2;
    private const int SAVE_MAX_LENGTH = 20;
    private int m_save_proc;
    private int m_save_kind;
    private bool m_save_proc_cancel = false;
#endregion

#region BUTTON_ANIM
    /// <summary>
    /// Always succeeds. It only points the Other page's sub-state at the button-animation entry.
    /// </summary>
    private bool BtnAnim_Initialize()
    {
        m_other_proc = OTHER_PROC_BTN_ANIM;
        return true;
    }
    private void BtnAnim_GUI()
    {
    }
#endregion

#region HARDKEY
    /// <summary>
    /// Always succeeds and resets the page to its top screen, so reopening the page never lands on
    /// a readout that was left open.
    /// </summary>
    private bool Hardkey_Initialize()
    {
        m_hardkey_proc = HARDKEY_PROC_TOP;
        return true;
    }
    /// <summary>
    /// The back button sits in its own small area at the top right of the frame. From TOP it sets
    /// TurnState to TURN_DEBUG_ON, and from either readout it returns to TOP.
    /// </summary>
    private void Hardkey_GUI()
    {
        UseArea(FRAME_MAIN_X, FRAME_MAIN_Y, FRAME_MAIN_W, FRAME_MAIN_H, true, () =>
        {
            bool back = false;
            UseArea(FRAME_MAIN_W - BTN_MIN_W, 0, BTN_MIN_W, BTN_MIN_H, false, () =>
            {
                UseButton("戻る", BTN_MIN_FONT, GetOptionsRect(BTN_MIN_W, BTN_MIN_H), () =>
                {
                    back = true;
                    switch(m_hardkey_proc)
                    {
                        case HARDKEY_PROC_TOP:
                            TurnState = TURN_DEBUG_ON;
                            break;
                        case HARDKEY_PROC_CHECK_CODE:
                        case HARDKEY_PROC_CHECK_KEY:
                            m_hardkey_proc = HARDKEY_PROC_TOP;
                            break;
                    }
                });
            });
            // back is set inside the back button's callback. Returning here skips drawing the
            // scroll body in the same pass in which the state was changed.
            if(back)
            {
                return;
            }
            UseArea(SCROLL_X, SCROLL_Y, SCROLL_W, SCROLL_H, true, () =>
            {
                UseScrollView(0, GetOptionsRect(SCROLL_W, SCROLL_H), () =>
                {
                    switch(m_hardkey_proc)
                    {
                        case HARDKEY_PROC_TOP:
                            UseHorizontalScope(null, () =>
                            {
                                UseButton("コード確認", BTN_MIN_FONT, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
                                {
                                    m_hardkey_proc = HARDKEY_PROC_CHECK_CODE;
                                });
                                UseButton("キー確認", BTN_MIN_FONT, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
                                {
                                    m_hardkey_proc = HARDKEY_PROC_CHECK_KEY;
                                });
                            });
                            break; 
                        case HARDKEY_PROC_CHECK_CODE:
                            Hardkey_GUI_CodeCheck();
                            break;
                        case HARDKEY_PROC_CHECK_KEY:
                            Hardkey_GUI_KeyCheck();
                            break;
                    }
                });
            });
            
        });
    }
    /// <summary>
    /// Rebuilt on every pass, so the label shows live state: 1 or 0 for joystick buttons 0 to 9,
    /// then the raw values of eight named input axes.
    /// </summary>
    private void Hardkey_GUI_CodeCheck()
    {
        StringBuilder sb = new StringBuilder();

        sb.Append("Btn 0　：　");
        sb.AppendLine((Input.GetKey(KeyCode.JoystickButton0) ? '1' : '0').ToString());
        sb.Append("Btn 1　：　");
        sb.AppendLine((Input.GetKey(KeyCode.JoystickButton1) ? '1' : '0').ToString());
        sb.Append("Btn 2　：　");
        sb.AppendLine((Input.GetKey(KeyCode.JoystickButton2) ? '1' : '0').ToString());
        sb.Append("Btn 3　：　");
        sb.AppendLine((Input.GetKey(KeyCode.JoystickButton3) ? '1' : '0').ToString());
        sb.Append("Btn 4　：　");
        sb.AppendLine((Input.GetKey(KeyCode.JoystickButton4) ? '1' : '0').ToString());
        sb.Append("Btn 5　：　");
        sb.AppendLine((Input.GetKey(KeyCode.JoystickButton5) ? '1' : '0').ToString());
        sb.Append("Btn 6　：　");
        sb.AppendLine((Input.GetKey(KeyCode.JoystickButton6) ? '1' : '0').ToString());
        sb.Append("Btn 7　：　");
        sb.AppendLine((Input.GetKey(KeyCode.JoystickButton7) ? '1' : '0').ToString());
        sb.Append("Btn 8　：　");
        sb.AppendLine((Input.GetKey(KeyCode.JoystickButton8) ? '1' : '0').ToString());
        sb.Append("Btn 9　：　");
        sb.AppendLine((Input.GetKey(KeyCode.JoystickButton9) ? '1' : '0').ToString());
        sb.AppendLine();
        sb.Append("Axis X　：　");
        // Input.GetAxis throws when the named axis is not set up in the Input Manager, so all
        // eight axis names read here must exist in the project's input settings.
        sb.AppendLine(Input.GetAxis("Xaxis").ToString());
        sb.Append("Axis Y　：　");
        sb.AppendLine(Input.GetAxis("Yaxis").ToString());
        sb.Append("Axis 3　：　");
        sb.AppendLine(Input.GetAxis("3rdAxis").ToString());
        sb.Append("Axis 4　：　");
        sb.AppendLine(Input.GetAxis("4thAxis").ToString());
        sb.Append("Axis 5　：　");
        sb.AppendLine(Input.GetAxis("5thAxis").ToString());
        sb.Append("Axis 6　：　");
        sb.AppendLine(Input.GetAxis("6thAxis").ToString());
        sb.Append("Axis 7　：　");
        sb.AppendLine(Input.GetAxis("7thAxis").ToString());
        sb.Append("Axis 8　：　");
        sb.AppendLine(Input.GetAxis("8thAxis").ToString());

        GUILayout.Label(sb.ToString(), LabelBaseStyle, GetOptionsRect(SCROLL_W, SCROLL_H));
    }
    /// <summary>
    /// Prints one line per entry of GamePadController.defKeyConfigList. Each line shows 1 while
    /// PRESS_KEY reports that key as held and 0 otherwise, refreshed on every pass.
    /// </summary>
    private void Hardkey_GUI_KeyCheck()
    {
        StringBuilder sb = new StringBuilder();

        foreach(GamePadController.Key key in GamePadController.defKeyConfigList)
        {
            sb.Append(key.ToString() + "　：　");
            sb.AppendLine((GamePadController.PRESS_KEY(key) ? '1' : '0').ToString());
        }

        GUILayout.Label(sb.ToString(), LabelBaseStyle, GetOptionsRect(SCROLL_W, SCROLL_H));
    }
#endregion

#region MAP
    /// <summary>
    /// Returns false, leaving m_map_proc as it was, when no MapScene is loaded. Otherwise it starts
    /// the page at its top screen.
    /// </summary>
    private bool Map_Initialize()
    {
        if(UserSceneManager.Instance.GetScene<MapScene>() == null)
        {
            return false;
        }

        m_map_proc = MAP_PROC_TOP;
        return true;
    }
    /// <summary>
    /// Back works on two levels: from the top screen it returns to the field page, and from the
    /// change, chip or minimap screen it returns to the map top screen.
    /// </summary>
    private void Map_GUI()
    {
        UseArea(FRAME_MAIN_X, FRAME_MAIN_Y, FRAME_MAIN_W, FRAME_MAIN_H, true, () =>
        {
            bool back = UtilBackBtn(() =>
            {
                switch(m_map_proc)
                {
                    case MAP_PROC_TOP:
                        TurnState = TURN_DEBUG_FIELD;
                        break;
                    case MAP_PROC_CHANGE:
                    case MAP_PROC_CHIP:
                    case MAP_PROC_MINIMAP:
                        m_map_proc = MAP_PROC_TOP;
                        break;
                }
            });
            // Same early exit as on the hard-key page: nothing below is drawn in the pass in which
            // back was pressed.
            if(back)
            {
                return;
            }
            UseArea(SCROLL_X, SCROLL_Y, SCROLL_W, SCROLL_H, true, () =>
            {
                switch(m_map_proc)
                {
                    case MAP_PROC_TOP:
                        Map_GUI_Top();
                        break;
                    case MAP_PROC_CHANGE:
                        Map_GUI_Change();
                        break;
                    case MAP_PROC_CHIP:
                        Map_GUI_Chip();
                        break;
                    case MAP_PROC_MINIMAP:
                        Map_GUI_Minimap();
                        break;
                }
            });
        });
    }
    /// <summary>
    /// The change button rebuilds the filtered map list before the list screen is shown. The chip
    /// button leaves the switch of m_map_proc to Map_Chip_Initialize.
    /// </summary>
    private void Map_GUI_Top()
    {
        UseScrollView(0, GetOptionsRect(SCROLL_W, SCROLL_H), () =>
        {
            UseHorizontalScope(null, () =>
            {
                UseButton("マップ変更", BTN_MIN_FONT, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
                {
                    m_map_proc = MAP_PROC_CHANGE;
                    Map_SetIndexList();
                });
                UseButton("チップ隙間補正", BTN_MIN_FONT, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
                {
                    Map_Chip_Initialize();
                });
            });
            UseHorizontalScope(null, () =>
            {
                UseButton("ミニマップ設定", BTN_MIN_FONT, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
                {
                    m_map_proc = MAP_PROC_MINIMAP;
                });
            });
        });
    }

    /// <summary>
    /// Reads map names from column 1 of LoadDataManager's map table, drops rows hidden by an
    /// enabled filter, and stores the remaining row indices sorted by name.
    /// </summary>
    private void Map_SetIndexList()
    {
        LoadDataManager load = LoadDataManager.Instance;
        int i, j;
        int max = load.m_map_data_s.GetLength(0);

        // The list is rebuilt on every call, so the filters that are on at that time decide what it
        // contains.
        m_map_res_indexs = new List<int>(max);
        // Keyed by map name so the rows can be sorted by name. Dictionary.Add throws on a name
        // that appears twice, so the names in the table must be unique.
        Dictionary<string, int> dicts = new Dictionary<string, int>(max);
        for(i = 0; i < max; i++)
        {
            string str;
            // Reset for each row, so a match on an earlier row never hides a later one.
            bool cansel = false;

            // Column 1 holds the name used both for filtering and, in Map_GUI_Change, as the
            // resource file name.
            str = load.m_map_data_s[i, 1];
            // Only enabled filters are tested, and the first match ends the loop. A row is
            // therefore hidden if any enabled filter matches it.
            for(j = 0; j < MAP_CANCEL_LENGTH; j++)
            {
                if(!m_map_cancels[j])
                {
                    continue;
                }

                switch(j)
                {
                    // The D filter also hides names starting with E. With only the T filter on,
                    // "Town" is hidden but "Test" is kept because of the Test exception; turning
                    // the other filter on as well hides "Test" too.
                    case MAP_CANCEL_D:
                        cansel = str.StartsWith("D") || str.StartsWith("E");
                        break;
                    case MAP_CANCEL_F:
                        cansel = str.StartsWith("F");
                        break;
                    case MAP_CANCEL_T:
                        cansel = str.StartsWith("T") && !str.StartsWith("Test");
                        break;
                    case MAP_CANCEL_OTHER:
                        cansel = str.StartsWith("Test");
                        break;
                }

                if(cansel)
                {
                    break;
                }
            }
            if(cansel)
            {
                continue;
            }

            dicts.Add(str ,i);
        }

        // OrderBy sorts by name, while m_map_res_indexs keeps the table row. The map buttons and
        // SetSceneLoadMapID both use that row.
        foreach(KeyValuePair<string, int> pair in dicts.OrderBy(e => e.Key))
        {
            m_map_res_indexs.Add(pair.Value);
        }
    }
    private void Map_GUI_Change()
    {
        bool back = false;
        string text = string.Empty;

        UseHorizontalScope(null, () =>
        {
            UseButton("戻る", BTN_MAIN_FONT, GetOptionsRect(BTN_MAIN_W, BTN_MAIN_H), () =>
            {
                back = true;
                m_map_proc = MAP_PROC_CHANGE;
            });
            // XOR with true flips the filter, and the list is rebuilt at once. The last argument
            // picks colour index 2 while the filter is on and 11 while it is off.
            UseButton("Dx", BTN_MAIN_FONT, GetOptionsRect(245.733f, BTN_MAIN_H), () =>
            {
                bool push = true;
                m_map_cancels[MAP_CANCEL_D] ^= push;
                Map_SetIndexList();
            }, (Util.eColorList)(m_map_cancels[MAP_CANCEL_D] ? 2 : 11));
            UseButton("Fx", BTN_MAIN_FONT, GetOptionsRect(245.733f, BTN_MAIN_H), () =>
            {
                bool push = true;
                m_map_cancels[MAP_CANCEL_F] ^= push;
                Map_SetIndexList();
            }, (Util.eColorList)(m_map_cancels[MAP_CANCEL_F] ? 2 : 11));
            UseButton("Tx", BTN_MAIN_FONT, GetOptionsRect(245.733f, BTN_MAIN_H), () =>
            {
                bool push = true;
                m_map_cancels[MAP_CANCEL_T] ^= push;
                Map_SetIndexList();
            }, (Util.eColorList)(m_map_cancels[MAP_CANCEL_T] ? 2 : 11));
            UseButton("他x", BTN_MAIN_FONT, GetOptionsRect(245.733f, BTN_MAIN_H), () =>
            {
                bool push = true;
                m_map_cancels[MAP_CANCEL_OTHER] ^= push;
                Map_SetIndexList();
            }, (Util.eColorList)(m_map_cancels[MAP_CANCEL_OTHER] ? 2 : 11));
        });
        if(back)
        {
            return;
        }
        // Shorter than the full scroll height by 0.7 of a button height, to make room for the
        // filter row above it.
        UseScrollView(0, GetOptionsRect(SCROLL_W, SCROLL_H - BTN_MAIN_H * 0.7f), () =>
        {
            LoadDataManager load = LoadDataManager.Instance;
            // A foreach variable is a fresh variable on each iteration, so each button's callback
            // keeps its own row index.
            foreach(int index in m_map_res_indexs)
            {
                // The button text is the map's name from the same table column used for filtering
                // and loading.
                text = load.m_map_data_s[index, 1];
                UseButton(text, BTN_MAIN_FONT, GetOptionsRect(1469.12f, BTN_MAIN_H), () =>
                {
                    // The map data is loaded first, and the scene's map ID is set only after the
                    // load reports success. A null result only logs and leaves the current map in
                    // place.
                    Util.ResourceLoadNoCache resLoad = gameObject.GetComponent<Util.ResourceLoadNoCache>();
                    List<Util.ResourceLoadData> loads = new List<Util.ResourceLoadData>();
                    loads.Add(new Util.ResourceLoadData(MAP_RES_PATH + "/" + load.m_map_data_s[index, 1], Util.ResourcesLoad.eType.MapData));

                    resLoad.Load(loads.ToArray(), (UnityEngine.Object[] objs) =>
                    {
                        if(objs == null)
                        {
                            Debug.Log("失敗");
                            return;
                        }
                        SubSceneManager.Instance.SetSceneLoadMapID(index);
                        // Only a successful load leaves the map page and sends the overlay back to
                        // the debug top menu.
                        TurnState = TURN_DEBUG_ON;
                    });
                });
            }
        });
    }
    private void Map_GUI_Minimap()
    {
    }

    /// <summary>
    /// Switches to the chip screen first, so the screen opens even without a tile map. The values
    /// are read from a map only once, on the first open that finds one.
    /// </summary>
    private void Map_Chip_Initialize()
    {
        m_map_proc = MAP_PROC_CHIP;

        if(m_map_cor_init_get)
        {
            return;
        }

        // When no AutoTileMap is found, the flag stays false, so a later open tries again and both
        // rows keep their values.
        AutoTileMap map = Map_GetAutoTileMap();
        if(map == null)
        {
            return; 
        }
        m_map_cor_init_get = true;
        
        // Both rows get the same values. NOW is then changed by the buttons, while INIT keeps the
        // first-read values for the reset button.
        for(int j = 0; j < MAP_COR_UV_KIND; j++)
        {
            m_map_cor_uv[j, 0] = map.GetTileChunkCorrect_u0();
            m_map_cor_uv[j, 1] = map.GetTileChunkCorrect_u1();
            m_map_cor_uv[j, 2] = map.GetTileChunkCorrect_v0();
            m_map_cor_uv[j, 3] = map.GetTileChunkCorrect_v1();
        }
    }
    /// <summary>
    /// FindObjectOfType searches the scene on every call and returns null when no AutoTileMap is
    /// present, so each caller checks for null.
    /// </summary>
    private AutoTileMap Map_GetAutoTileMap()
    {
        return FindObjectOfType<AutoTileMap>();
    }
    /// <summary>
    /// The first row holds three buttons: refresh the tiles, toggle automatic refresh, and reset to
    /// the initial values. Then comes the step-size row, then one row per correction component.
    /// </summary>
    private void Map_GUI_Chip()
    {
        UseHorizontalScope(null, () =>
        {
            UseButton("マップ再設定", BTN_MIN_FONT, GetOptionsRect(BTN_MAIN_W * 0.75f, BTN_MAIN_H * 0.8f), () =>
            {
                Map_MapDataSetting();
            });
            // The label and colour follow m_map_auto_setting, and a press flips the setting with
            // XOR.
            UseButton(m_map_auto_setting ? "自動的に再設定を行う" : "自動的に再設定を行わない", BTN_MIN_FONT, GetOptionsRect(BTN_MAIN_W * 0.7f, BTN_MAIN_H * 0.8f), () =>
            {
                bool check = true;
                m_map_auto_setting ^= check;
            }, (Util.eColorList)(m_map_auto_setting ? 2 : 11));
            UseButton("補正値を初期値に戻す", BTN_MIN_FONT, GetOptionsRect(BTN_MAIN_W * 0.75f, BTN_MAIN_H * 0.8f), () =>
            {
                // Until the initial values have been read, the INIT row holds nothing taken from a
                // map, so the reset is skipped.
                if(!m_map_cor_init_get)
                {
                    return;
                }
                Map_SetChipCorrect(m_map_cor_uv[MAP_COR_UV_INIT, 0], m_map_cor_uv[MAP_COR_UV_INIT, 1], m_map_cor_uv[MAP_COR_UV_INIT, 2], m_map_cor_uv[MAP_COR_UV_INIT, 3]);
            });
        });
        UseSpace(0, BTN_MAIN_H * 0.5f);
        UseHorizontalScope(null, () =>
        {
            UseButton("-", BTN_MIN_FONT, GetOptionsRect(BTN_MAIN_W * 0.3f, BTN_MAIN_H * 0.8f), () =>
            {
                // The step exponent is clamped to 0..10 and moves by one per press. At 4 the label
                // reads "10000分の１", and one press of minus makes it 1000, a coarser step of 0.001.
                m_map_cor_digit_count = Mathf.Clamp(m_map_cor_digit_count - 1, 0, 10);
            });
            UseButton("補正桁数：" + Map_GetDigitValue() + "分の１", BTN_MIN_FONT, GetOptionsRect(BTN_MAIN_W * 1.3f, BTN_MAIN_H * 0.8f), () =>
            {
            });
            UseButton("+", BTN_MIN_FONT, GetOptionsRect(BTN_MAIN_W * 0.3f, BTN_MAIN_H * 0.8f), () =>
            {
                m_map_cor_digit_count = Mathf.Clamp(m_map_cor_digit_count + 1, 0, 10);
            });
        });
        UseSpace(0, BTN_MAIN_H * 0.5f);

        UseScrollView(0, GetOptionsRect(SCROLL_W, SCROLL_H), () =>
        {
            string text = string.Empty;
            for(int i = 0; i < MAP_COR_UV_LENGTH; i++)
            {
                UseHorizontalScope(null, () =>
                {
                    // The for counter i is one variable shared by all rows. temp copies it when
                    // the row is built, so the click callbacks read temp rather than i.
                    int temp = i;
                    // Each click builds a delta with only the pressed row's component set.
                    // Map_Chip_PushBtn then adds it to the NOW row.
                    float u0 = 0.0f;
                    float u1 = 0.0f;
                    float v0 = 0.0f;
                    float v1 = 0.0f;

                    UseButton("-", BTN_MIN_FONT, GetOptionsRect(BTN_MAIN_W * 0.3f, BTN_MAIN_H * 0.8f), () =>
                    {
                        switch(temp)
                        {
                            case 0:
                                u0 -= (1.0f / Map_GetDigitValue());
                                break;
                            case 1:
                                u1 -= (1.0f / Map_GetDigitValue());
                                break;
                            case 2:
                                v0 -= (1.0f / Map_GetDigitValue());
                                break;
                            case 3:
                                v1 -= (1.0f / Map_GetDigitValue());
                                break;
                        }
                        Map_Chip_PushBtn(u0, u1, v0, v1);  
                    });
                    switch(i)
                    {
                        case 0:
                            text = "u0：";
                            break;
                        case 1:
                            text = "u1：";
                            break;
                        case 2:
                            text = "v0：";
                            break;
                        case 3:
                            text = "v1：";
                            break;
                    }
                    // Display only: the empty callback makes this button act as a label that shows
                    // the NOW value with nine decimals.
                    UseButton(text + m_map_cor_uv[MAP_COR_UV_NOW, i].ToString("F9"), BTN_MIN_FONT, GetOptionsRect(BTN_MAIN_W * 1.3f, BTN_MAIN_H * 0.8f), () =>
                    {
                    });
                    UseButton("+", BTN_MIN_FONT, GetOptionsRect(BTN_MAIN_W * 0.3f, BTN_MAIN_H * 0.8f), () =>
                    {
                        switch(temp)
                        {
                            case 0:
                                u0 += (1.0f / Map_GetDigitValue());
                                break;
                            case 1:
                                u1 += (1.0f / Map_GetDigitValue());
                                break;
                            case 2:
                                v0 += (1.0f / Map_GetDigitValue());
                                break;
                            case 3:
                                v1 += (1.0f / Map_GetDigitValue());
                                break;
                        }
                        Map_Chip_PushBtn(u0, u1, v0, v1);
                    });
                });
            }
        });
    }
    /// <summary>
    /// Adds the deltas to the NOW row and applies the sums. Example: with u0 at 0.0010, the
    /// exponent at 4 and + pressed, u0 becomes 0.0010 + 0.0001 = 0.0011 and the other three
    /// components are unchanged.
    /// </summary>
    private void Map_Chip_PushBtn(float _u0, float _u1, float _v0, float _v1)
    {
        Map_SetChipCorrect
        (
            m_map_cor_uv[MAP_COR_UV_NOW, MAP_COR_U_0] + _u0,
            m_map_cor_uv[MAP_COR_UV_NOW, MAP_COR_U_1] + _u1,
            m_map_cor_uv[MAP_COR_UV_NOW, MAP_COR_V_0] + _v0,
            m_map_cor_uv[MAP_COR_UV_NOW, MAP_COR_V_1] + _v1
        );
    }
    /// <summary>
    /// Returns 10 raised to m_map_cor_digit_count by repeated multiplication: 0 gives 1, and 3
    /// gives 1000.
    /// </summary>
    private int Map_GetDigitValue()
    {
        int value = 1;

        for(int i = 0; i < m_map_cor_digit_count; i++)
        {
            value *= 10;
        }

        return value;
    }
    /// <summary>
    /// Rebuilds every tile so the current correction values take effect. It does nothing when no
    /// tile map is found.
    /// </summary>
    private void Map_MapDataSetting()
    {
        AutoTileMap map = Map_GetAutoTileMap();
        if(map == null)
        {
            return;
        }

        map.RefreshAllTiles();
    }
    /// <summary>
    /// Looks up the map first and, without one, returns before storing anything. NOW therefore only
    /// holds values that were also sent to a map.
    /// </summary>
    private void Map_SetChipCorrect(float _u0, float _u1, float _v0, float _v1)
    {
        AutoTileMap map = Map_GetAutoTileMap();
        if(map == null)
        {
            return;
        }

        m_map_cor_uv[MAP_COR_UV_NOW, MAP_COR_U_0] = _u0;
        m_map_cor_uv[MAP_COR_UV_NOW, MAP_COR_U_1] = _u1;
        m_map_cor_uv[MAP_COR_UV_NOW, MAP_COR_V_0] = _v0;
        m_map_cor_uv[MAP_COR_UV_NOW, MAP_COR_V_1] = _v1;

        // The map is set from the stored NOW row, so the table and the map hold the same values.
        // With automatic refresh on, all tiles are then rebuilt.
        map.SetTileChunkCorrect_u0(m_map_cor_uv[MAP_COR_UV_NOW, MAP_COR_U_0]);
        map.SetTileChunkCorrect_u1(m_map_cor_uv[MAP_COR_UV_NOW, MAP_COR_U_1]);
        map.SetTileChunkCorrect_v0(m_map_cor_uv[MAP_COR_UV_NOW, MAP_COR_V_0]);
        map.SetTileChunkCorrect_v1(m_map_cor_uv[MAP_COR_UV_NOW, MAP_COR_V_1]);

        if(m_map_auto_setting)
        {
            Map_MapDataSetting();
        }
    }
#endregion
}
