/// <summary>
/// イベントコマンドの引数の定義.
/// </summary>
public class ADV_COMMAND_STRUCT
{
	/// <summary>
	/// キャラ移動・向き変更コマンドの対象キャラの種類.
	/// The event data gives 0 for the main player (the commands that name no target pass 0) and
	/// 1 for an NPC given by id.
	/// </summary>
	public static class ePARAM_TOWN_MOVE_CHARA_KIND
	{
		public const int MAIN = 0;
	}
}
