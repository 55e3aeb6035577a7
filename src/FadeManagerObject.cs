/*
 * Asset holding the fade canvas prefab FadeManager instantiates in Awake.
 */
using UnityEngine;

public class FadeManagerObject : ScriptableObject
{
	[SerializeField] public GameObject FadeCanvas;
}
