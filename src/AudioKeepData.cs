/*
 * Stores a key and Addressables path and starts an asynchronous clip load in the constructor;
 * m_clip stays null until completion, when the optional callback receives it.
 */
using UnityEngine;

public class AudioKeepData
{
	// loaded audio clip
	public AudioClip m_clip = null;
	// key
	public string m_key = string.Empty;
	// resource path
	public string m_res_name = string.Empty;

	public AudioKeepData(string _key, string _res, System.Action<AudioClip> _play_method = null)
	{
		m_key = _key;
		m_res_name = _res;

		UnityEngine.AddressableAssets.Addressables.LoadAsset<AudioClip>(m_res_name).Completed += _e =>
		{
			m_clip = _e.Result;
			if(_play_method != null) _play_method(m_clip);
		};
	}
}
