/*
 * Maps battle and title screen names to fixed int constants; Default is 0, the others are large,
 * some negative, and no two repeat.
 */
using UnityEngine;

public static class SortingLyaerName {

	public const int BattleBG = 1948799009;
	public const int BattleEnemy = 650118349;

	public const int TitleBG = -632878403;
	public const int TitleEffect = 1495904773;
	public const int Default = 0;
	public const int BattleEnemyUI = -502168135;
	public const int BattleChara = -426564731;
	public const int BattleCommand = 945581993;
	public const int BattleViewData = 613405993;
	public const int BattleOption = -2099783575;
	public const int BattleResult = 980913071;
}
