/*
 * A ScriptableObject asset that holds one serialized GameObject reference.
 */
using UnityEngine;

public class LoadGameObjectOnly : ScriptableObject
{
    [SerializeField] public GameObject m_obj;
}
