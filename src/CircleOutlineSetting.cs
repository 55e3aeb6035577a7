/*
 * Holds the outline color, offset distance, copy count and alpha flag as an asset that
 * CircleOutlineUseSettingData reads each time it rebuilds a mesh.
 */
using UnityEngine;

/// <summary>
/// 輪郭で使用する設定データ
/// </summary>
public class CircleOutlineSetting : ScriptableObject
{
    [SerializeField]
    public Color m_EffectColor = new Color(0f, 0f, 0f, 1f);         //エフェクトの色

    [SerializeField]
    public float m_EffectDistance = 2.0f;                           //エフェクトの大きさ

    [SerializeField]
    public int m_nEffectNumber = 10;                                //エフェクトの数

    [SerializeField]
    public bool m_UseGraphicAlpha = true;                           //文字色の透過度を使用する
}
