/*
 * ScriptableObject holding the material array that MaterialManager indexes by id.
 */
using UnityEngine;

public class MaterialManagerObject : ScriptableObject
{
    [SerializeField]  public Material[]  MaterialList;


}
