/// <summary>
/// エフェクト番号の定義（LoadDataManager.m_effect_* の行）.
/// </summary>
public static class EffectManager
{
	/// <summary>
	/// The same rows that the map effects are created with: 63 for the encounter effect
	/// (EventManager command 3106) and 76 for the reward effect (MapScene).
	/// </summary>
	public enum EffectID
	{
		EFF_BOSS_JUDGE	= 63,
		EFF_BATTLE_INFO	= 76,
	}
}
