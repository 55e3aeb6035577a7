using UnityEngine;

using System;

/// <summary>
/// テキストの情報.
/// </summary>
[Serializable] public class UIData_Text : UIData_RectTransform
{
}
