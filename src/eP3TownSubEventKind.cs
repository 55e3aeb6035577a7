/// <summary>
/// イベントコマンドで指定するキャラの種類（CharacterManager.GetCharacterObject）.
/// Same encoding as ADV_COMMAND_STRUCT.ePARAM_TOWN_MOVE_CHARA_KIND: the main player is 0, any
/// other kind names an NPC by id.
/// </summary>
public enum eP3TownSubEventKind
{
	PLAYER = ADV_COMMAND_STRUCT.ePARAM_TOWN_MOVE_CHARA_KIND.MAIN,
}
