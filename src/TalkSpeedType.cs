/// <summary>
/// 会話文字送り速度の種類（システムデータの会話速度設定値）
/// The values are the numbers kept by SaveDataManager.Sys_SetTalkSpeed; the save is initialised
/// with 1, the normal speed, and TextTyper halves the delay on FAST and doubles it on LATE.
/// </summary>
public enum TalkSpeedType
{
	FAST = 0,		// 速い
	DEFAULT = 1,	// 普通（初期値）
	LATE = 2,		// 遅い
}
