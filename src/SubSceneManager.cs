/// <summary>
/// サブシーン管理
/// Holds the map id that the next scene load starts on. The debug map page sets it after the map
/// prefab has loaded; the id is the row of LoadDataManager.m_map_data_s.
/// </summary>
public class SubSceneManager
{
	private static SubSceneManager m_instance = null;

	/// <summary>
	/// Created on first use, so it exists whichever scene asks first.
	/// </summary>
	public static SubSceneManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new SubSceneManager();
			}
			return m_instance;
		}
	}

	//! ロードするマップID（-1で指定なし）
	private int m_scene_load_map_id = -1;

	/// <summary>
	/// シーンロード時のマップIDを設定
	/// </summary>
	public void SetSceneLoadMapID(int _map_id)
	{
		m_scene_load_map_id = _map_id;
	}

	/// <summary>
	/// シーンロード時のマップIDを取得（-1で指定なし）
	/// </summary>
	public int GetSceneLoadMapID()
	{
		return m_scene_load_map_id;
	}
}
