using UnityEngine;

/// <summary>
/// シングルトン基底
/// One instance of T is kept; every manager calls CheckInstance in its Awake. The managers share
/// the singleton root object, so a second instance only loses its own component, never the object.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			// Found on first use (or after the old one was destroyed) and kept from then on.
			if( instance == null )
			{
				instance = FindObjectOfType<T>();
			}
			return instance;
		}
	}

	/// <summary>
	/// Keeps the first instance. A later duplicate destroys its own component and returns false.
	/// </summary>
	protected bool CheckInstance()
	{
		if( instance == null )
		{
			instance = this as T;
			return true;
		}
		if( instance == this )
		{
			return true;
		}
		Destroy( this );
		return false;
	}
}
