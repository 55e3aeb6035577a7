/*
 * Keeps the GameObject carrying this component alive across scene loads.
 */
using UnityEngine;

/// <summary>
/// 破棄しないゲームオブジェクト
/// </summary>
[DisallowMultipleComponent]
public class DontDestroyObject : MonoBehaviour {
	
	//-----------------------------------------------------------
	// デフォルト関数
	//-----------------------------------------------------------

	// Awake
	void Awake()
	{
		// The component is passed in, but Unity keeps its whole GameObject.
		DontDestroyOnLoad(this);
	}
}
