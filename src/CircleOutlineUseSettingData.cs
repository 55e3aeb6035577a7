/*
 * Draws an outline by stamping recolored copies of a UI mesh at evenly spaced angles around it,
 * with every value taken from the CircleOutlineSetting asset. ModifyMesh flattens the mesh into a
 * triangle list and ModifyVertices picks one offset per copy. ApplyShadow turns the current
 * vertices into that copy and appends untouched originals, so the originals end up last and draw
 * over the outline.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 輪郭コンポーネント
/// </summary>
public class CircleOutlineUseSettingData : BaseMeshEffect
{
    //使用する設定ファイル
    [SerializeField]
    public CircleOutlineSetting SettingData;

    //--------------------------------------------------
    /// <summary>
    /// 輪郭の生成
    /// </summary>
    public override void ModifyMesh(VertexHelper vh)
    {
        if (SettingData == null)
        {
            return;
        }

        //有効か
        if (IsActive() == false)
        {
            return;
        }

        //----------

        List<UIVertex> result = new List<UIVertex>();
        vh.GetUIVertexStream(result);
        // The list grows to (copy count + 1) times its size, e.g. 6 vertices with 10 copies become
        // 66.
        ModifyVertices(result);
        vh.Clear();
        vh.AddUIVertexTriangleStream(result);
    }

    /// <summary>
    /// 輪郭の生成
    /// </summary>
    private void ModifyVertices(List<UIVertex> verts)
    {
        int start = 0;
        int end = verts.Count;


        //影を設定した数の方向に付けます
        for (int i = 0; i < SettingData.m_nEffectNumber; i++)
        {
            // With 10 copies and distance 2, i = 1 gives 0.628 rad and an offset of about (1.62,
            // 1.18); a count of 0 or less adds no copies.
            float rad = Mathf.PI * 2 * i / SettingData.m_nEffectNumber;
            float x = SettingData.m_EffectDistance * Mathf.Cos(rad);
            float y = SettingData.m_EffectDistance * Mathf.Sin(rad);
            ApplyShadow(verts, start, end, x, y);
            // The next pass works on the originals just appended, so exactly one untouched set
            // stays at the tail.
            start = end;
            end = verts.Count;
        }
    }


    /// <summary>
    /// 輪郭をつける
    /// </summary>
    private void ApplyShadow(List<UIVertex> verts, int start, int end, float x, float y)
    {
        UIVertex vt;

        //元の値に輪郭の座標とイロを入れて、影もどきを作る
        for (int i = start; i < end; ++i)
        {
            //末尾に同じものをプラスして描画する
            vt = verts[i];
            verts.Add(vt);


            //位置を合わせる
            Vector3 v = vt.position;
            v.x += x;
            v.y += y;
            vt.position = v;

            //イロを合わせる
            Color32 newColor = (Color32)SettingData.m_EffectColor;

            //透明度を合わせる
            if (SettingData.m_UseGraphicAlpha)
            {
                // Effect alpha 255 over a text alpha of 128 gives 255 * 128 / 255 = 128.
                newColor.a = (byte)(newColor.a * verts[i].color.a / 255);
            }

            //イロを変更
            vt.color = newColor;
            verts[i] = vt;
        }
    }
}
