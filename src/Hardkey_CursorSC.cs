/*
 * Holds per-cursor settings in an asset: layout flags and size rates read when the cursor is
 * placed on a button, and the sound played on moves; the asset itself is also passed to
 * NearPointSearchScript.
 */
using UnityEngine;


//ハードキーのカーソル管理用スクリプト
public class Hardkey_CursorSC : ScriptableObject
{
	[SerializeField] public bool	m_parent_update;
	[SerializeField] public bool	m_size_update;
	[SerializeField] public bool	m_scale_update;
	[SerializeField] public bool	m_x_axis_check_cor;
	[SerializeField] public int		m_x_axis_check_w;
	[SerializeField] public int		m_x_axis_check_h;
	[SerializeField] public bool	m_y_axis_check_cor;
	[SerializeField] public int		m_y_axis_check_w;
	[SerializeField] public int		m_y_axis_check_h;
	[SerializeField] public float	m_size_w_rate = 1.0f;
	[SerializeField] public float	m_size_h_rate = 1.0f;
	[SerializeField] public bool	m_loop_enable = true;

	[SerializeField] public bool					m_se_play		= true;
	[SerializeField] public AudioName.eSeName		m_se_name		= AudioName.eSeName.None;


	//! SEの再生
	public void SePlay(int _key) {
		if (!m_se_play)
		{
			return;
		}

		// Only the direction codes 0 to 3 play the sound, so the confirm and no-key codes stay
		// silent.
		if (_key < 0 || 3 < _key)
		{
			return;
		}


		// SEの再生
		SingletonMonoBehaviour<AudioManager>.Instance.SE_Play(
			AudioName.GetSeFileName( (int)m_se_name )
		);
	}




}
