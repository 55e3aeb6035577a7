/*
 * Registers this object's transform with ObjectLayerManager when EntryList is called. On destroy
 * it removes the transform only if it was registered and the manager still exists.
 */
using UnityEngine;

public class Effect_ObjectLayerEntry : MonoBehaviour
{
	bool m_entryed;

	void Awake()
	{
		m_entryed = false;
	}

	public void EntryList(eObjectLayerKind _layer, int _level)
	{
		m_entryed = true;
		SingletonMonoBehaviour<ObjectLayerManager>.Instance.EntryList(gameObject.transform, new eObjectLayerData(_layer, _level));
	}

	void OnDestroy()
	{
		if (!m_entryed)
		{
			return;
		}

		ObjectLayerManager instance = SingletonMonoBehaviour<ObjectLayerManager>.Instance;
		if (instance != null)
		{
			instance.RemoveList(gameObject.transform);
		}
	}
}
