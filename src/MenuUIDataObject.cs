/*
 * A serializable class and a ScriptableObject type, both without members.
 */
using UnityEngine;

using System;

[Serializable] public class MenuChildData
{

}


public class MenuUIDataObject : ScriptableObject
{

}
