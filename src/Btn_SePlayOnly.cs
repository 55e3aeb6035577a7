/*
 * Plays the assigned clip through AudioManager; does nothing if either is missing.
 */
using UnityEngine;

public class Btn_SePlayOnly : MonoBehaviour
{
	[SerializeField]
	private AudioClip m_clip;

	public void ButtonProc()
	{
		if (m_clip == null) return;
		AudioManager audio = SingletonMonoBehaviour<AudioManager>.Instance;
		if (audio == null) return;
		audio.SE_Play_UnLoadData(m_clip);
	}
}
