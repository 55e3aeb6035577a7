/*
 * Registers this object's Image with the FlashManager singleton on Start, using EntryFlashKind as
 * the setting index, and unregisters it on destroy when the manager still exists.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 点滅エントリークラス
/// </summary>
[DisallowMultipleComponent]
public class ImageFlashEntry : MonoBehaviour {
	[SerializeField] private int EntryFlashKind = 0;
	
	void Start()
    {
		FlashManager SelfFMGR = SingletonMonoBehaviour<FlashManager>.Instance;
		SelfFMGR.AddImage( gameObject.GetComponent<Image>(), EntryFlashKind );
	}

	void OnDestroy()
    {
		// 親が先に破壊されるとここでnullになる
		FlashManager SelfFMGR = SingletonMonoBehaviour<FlashManager>.Instance;
		if( SelfFMGR == null ) { return; }
		
		SelfFMGR.RemoveImage( gameObject.GetComponent<Image>() );
	}
}
