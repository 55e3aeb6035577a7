using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 設定用ScriptableObjectの一覧
/// Sits on the object tagged TagName.ScriptableObjectList (found by Util.GetScriptableObjectList).
/// InitScene calls LoadData before the managers are added; each manager then takes its settings
/// with GetData&lt;T&gt;() in Awake. The assets are loaded from Resources at
/// RESOURCE_PATH + the type name, e.g. "ScriptableObject/FPSManagerObject".
/// </summary>
public class ScriptableObjectList : MonoBehaviour
{
	public const string RESOURCE_PATH = "ScriptableObject/";

	private Dictionary<Type, ScriptableObject> m_data_list = new Dictionary<Type, ScriptableObject>();

	/// <summary>
	/// 全設定データ読込
	/// </summary>
	public void LoadData()
	{
		m_data_list.Clear();
		Load<CacheManagerObject>();
		Load<CharacterManagerObject>();
		Load<EventManagerObject>();
		Load<FPSManagerObject>();
		Load<FadeManagerObject>();
		Load<FlashManagerObject>();
		Load<LoadDataManagerObject>();
		Load<MaterialManagerObject>();
		Load<MessageManagerObject>();
		Load<SS6_EffectManagerObject>();
	}

	private void Load<T>() where T : ScriptableObject
	{
		T data = Resources.Load<T>( RESOURCE_PATH + typeof( T ).Name );
		if( data == null )
		{
			Debug.LogError( "ScriptableObjectList: " + RESOURCE_PATH + typeof( T ).Name + " not found" );
		}
		m_data_list[ typeof( T ) ] = data;
	}

	/// <summary>
	/// 設定データ取得 (null before LoadData or when the asset is missing)
	/// </summary>
	public T GetData<T>() where T : ScriptableObject
	{
		ScriptableObject data;
		if( m_data_list.TryGetValue( typeof( T ), out data ) )
		{
			return data as T;
		}
		return null;
	}
}
