/*
 * Empty MonoBehaviour with an empty explicit constructor, holding no data or behaviour.
 */
using UnityEngine;

public class MapDataGizmo : MonoBehaviour
{
	public MapDataGizmo()
	{
	}
}
