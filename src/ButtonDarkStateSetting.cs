/*
 * Asset that holds a single brightness factor for a button's dark state.
 */
using UnityEngine;
public class ButtonDarkStateSetting : ScriptableObject
{
	[SerializeField]
	public float DarkRate = 0.5f;			// 明るさ係数率

}
