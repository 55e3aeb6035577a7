/*
 * An empty ScriptableObject type, so its assets carry no serialized data.
 */
using UnityEngine;

public class LoadDataManagerObject : ScriptableObject
{
}
