/// <summary>
/// Names the debug files use for DebugManager's own constants (TURN_*, the label lengths ...):
/// each member equals the constant that already holds the value.
/// </summary>
public partial class DebugManager
{
    /// <summary>TurnState / GUIState の値（TURN_* と同じ値）</summary>
    private enum eTurnCategory
    {
        DEBUG_PREPARE = TURN_INIT,
        GUI_DEACTIVE = TURN_DEBUG_OFF,
        DEBUG_ON = TURN_DEBUG_ON,
        DEBUG_RECT = TURN_DEBUG_RECT,
        DEBUG_CHARAMOVE = TURN_DEBUG_CHARA_MOVE,
        DEBUG_AUDIO = TURN_DEBUG_AUDIO,
        DEBUG_MAP = TURN_DEBUG_MAP,
        DEBUG_BUFF = TURN_DEBUG_BUFF,
        DEBUG_BUFF_SET = TURN_DEBUG_BUFF_SET,
        DEBUG_BATTLE = TURN_DEBUG_BATTLE,
        DEBUG_SKILL = TURN_DEBUG_SKILL,
        DEBUG_STATUS_ADD = TURN_DEBUG_STATUS,
        DEBUG_PASSIVE = TURN_DEBUG_PASSIVE,
        DEBUG_ELEMENT = TURN_DEBUG_ELEMENT,
        DEBUG_TRIBE = TURN_DEBUG_TRIBE,
        DEBUG_CHARACTER = TURN_DEBUG_CHARA,
        DEBUG_HARDKEY = TURN_DEBUG_HARDKEY,
    }

    /// <summary>
    /// SetLabelData に渡す下部ラベルの長さ（キーデータの KEY_LEN と同じ *_LEN 定数）
    /// </summary>
    private enum eBottomLabel
    {
        DebugOnFps = FPS_STR_LEN,
        DebugOnMemory = MEMORY_STR_LEN,
        DebugOnTime = MAPDATA_LEN_1,
        DebugOnInfo = MAPDATA_LEN_2,
    }

    /// <summary>AudioName.GetSeFileName の番号</summary>
    private enum eSE
    {
        /// <summary>セーブ確定（se97）</summary>
        SE_MENU_SAVE = AudioName.eSeName.SE97,
    }
}
