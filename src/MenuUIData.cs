/*
 * Two MonoBehaviour types with no fields or methods of their own.
 */
using UnityEngine;


public class MenuUIChildData : MonoBehaviour {

}


public class MenuUIData : MonoBehaviour
{

}
