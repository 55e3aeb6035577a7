/*
 * Asset holding the top and bottom colors that TextGradationSameColor components read for their
 * gradients.
 */
using UnityEngine;

/// <summary>
/// テキストのグラデーション用のカラー側設定
/// </summary>
public class TextGradationColorSetting : ScriptableObject
{
    [SerializeField]
    public Color ColorTop = Color.white;                    //上の色

    [SerializeField]
    public Color ColorBottom = Color.white;                 //下の色
}
