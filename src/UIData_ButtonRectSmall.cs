using UnityEngine;

using System;

/// <summary>
/// ボタンの情報.
/// </summary>
[Serializable] public class UIData_ButtonRectSmall : UIData_Button
{
}
