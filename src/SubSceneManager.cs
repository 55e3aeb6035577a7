/// <summary>
/// サブシーン管理
/// Hands a map id (a row of LoadDataManager.m_map_data_s) to the open map scene, which changes to that row's map as the
/// event map change command does. The debug map page sets it after the row's map data has loaded.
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

	/// <summary>
	/// シーンロード時のマップIDを設定 (with no map scene open, nothing changes)
	/// </summary>
	public void SetSceneLoadMapID(int _map_id)
	{
		MapScene scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<MapScene>();
		if ((bool)scene)
		{
			scene.Load_RequestMapChange(SingletonMonoBehaviour<LoadDataManager>.Instance.m_map_data_s[_map_id, LoadDataManager.MAP_DATA_S_RES]);
		}
	}
}
