/*
 * Colors text with a two-color vertical gradient by rewriting the vertex colors in the mesh's
 * triangle stream, with ColorTop and ColorBottom set per component.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// テキストのグラデーション
/// </summary>
public class TextGradation : BaseMeshEffect
{
    [SerializeField]
    public Color ColorTop = Color.white;
    [SerializeField]
    public Color ColorBottom = Color.white;

    //--------------------------------------------------

    /// <summary>
    /// テキストの色を変化する
    /// </summary>
    public override void ModifyMesh(VertexHelper vh)
    {
        //有効無効
        if (IsActive() == false)
        {
            return;
        }

        //----------

        //バーテックス
        List<UIVertex> result = new List<UIVertex>();
        vh.GetUIVertexStream(result);

        //実処理
        Gradation(result);

        //変更したバーテックスのセット
        vh.Clear();
        vh.AddUIVertexTriangleStream(result);
    }

    //--------------------------------------------------

    private void Gradation(List<UIVertex> _vertices)
    {
        int count = _vertices.Count;
        for (int i = 0; i < count; i++)
        {
            // Position in each group of six decides the color: 0, 1 and 5 take ColorTop, 2, 3 and
            // 4 take ColorBottom; vertex 13 gives 13 % 6 = 1, so it is a top vertex.
            UIVertex vertex = _vertices[i];
            //四角形は三角形２つであるため６個
            //上記の順番で生成しているので、位置によって、色を変更する
            vertex.color = (i % 6 == 0 || i % 6 == 1 || i % 6 == 5) ? ColorTop : ColorBottom;
            _vertices[i] = vertex;
        }
    }
}
