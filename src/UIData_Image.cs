using UnityEngine;

using System;

/// <summary>
/// Imageの情報.
/// </summary>
[Serializable] public class UIData_Image : UIData_RectTransform
{
}
