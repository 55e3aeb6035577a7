using UnityEngine;

//! 要素を追加した汎用コントローラ
[DisallowMultipleComponent]
public class EntryController : MonoBehaviour {

	//! 種別
	[SerializeField] public int m_kind	= -1;

	//! ID
	[SerializeField] public int m_id	= -1;










}
