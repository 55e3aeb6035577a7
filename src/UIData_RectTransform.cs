/*
 * Empty serializable base class for the button, image and text UI data types.
 */
using UnityEngine;

using System;

[Serializable] public class UIData_RectTransform
{
}
