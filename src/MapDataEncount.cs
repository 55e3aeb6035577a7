/*
 * Encounter settings for a map area, plus an extension giving the count range that each encounter
 * rate maps to. Higher rates give smaller counts: Normal spans 15 to 30, VeryHigh 5 to 10 and
 * VeryLow 25 to 50.
 */
using UnityEngine;

[System.Serializable]
public class MapDataEncount
{
	public enum eEncountRate
	{
		VeryLow,
		Low,
		Normal,
		High,
		VeryHigh,
	}
	//###############################################################################
	//	メンバ変数
	//###############################################################################
	[SerializeField]
	public	int				m_encountEnableFlag			= 0;				//!< エンカウント用フラグ
	[SerializeField]
	public	bool			m_all_map_collision			= true;				//!< マップ全体で衝突判定
	[SerializeField]
	public	Rect			m_collsionData				= new Rect();		//!< 衝突判定領域
	[SerializeField]
	public	int				m_encountTableNumber		= -1;				//!< エンカウントテーブル番号
	[SerializeField]
	public	eEncountRate	m_encountRate				= eEncountRate.Normal;	//!< エンカウント割合
}

public static class eEncountRateExtension
{
	/// <summary>
	/// Lower bound of the count for a rate; a value outside the five listed returns 0.
	/// </summary>
	public static int	GetMinCount(this MapDataEncount.eEncountRate _e)
	{
		int l_count = 0;
		switch (_e)
		{
		case MapDataEncount.eEncountRate.VeryLow:
			l_count = 25;
			break;

		case MapDataEncount.eEncountRate.Low:
			l_count = 20;
			break;

		case MapDataEncount.eEncountRate.Normal:
			l_count = 15;
			break;

		case MapDataEncount.eEncountRate.High:
			l_count = 10;
			break;

		case MapDataEncount.eEncountRate.VeryHigh:
			l_count = 5;
			break;
		}
		return l_count;
	}

	/// <summary>
	/// Upper bound, twice the lower bound for each of the five rates, e.g. High gives 10 and 20;
	/// unlisted values return 0.
	/// </summary>
	public static int	GetMaxCount(this MapDataEncount.eEncountRate _e)
	{
		int l_count = 0;
		switch (_e)
		{
		case MapDataEncount.eEncountRate.VeryLow:
			l_count = 50;
			break;

		case MapDataEncount.eEncountRate.Low:
			l_count = 40;
			break;

		case MapDataEncount.eEncountRate.Normal:
			l_count = 30;
			break;

		case MapDataEncount.eEncountRate.High:
			l_count = 20;
			break;

		case MapDataEncount.eEncountRate.VeryHigh:
			l_count = 10;
			break;
		}
		return l_count;
	}
}
