/*
 * Applies the same six-vertex gradient as TextGradation, but reads both colors from one
 * TextGradationColorSetting asset, so every text using that asset gets the same colors each time
 * its mesh is rebuilt.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// テキストの変色を同じカラーファイルから参照する
/// </summary>
public class TextGradationSameColor : BaseMeshEffect
{
    [SerializeField]
    private TextGradationColorSetting ColorSetting;          //使用する着色ファイル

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
        // ColorSetting must be assigned, since its colors are read for every vertex.
        int count = _vertices.Count;
        for (int i = 0; i < count; i++)
        {
            // Vertices 0, 1 and 5 of each six take the top color; vertex 8 gives 8 % 6 = 2, a
            // bottom vertex.
            UIVertex vertex = _vertices[i];
            //四角形は三角形２つであるため６個
            //上記の順番で生成しているので、位置によって、色を変更する
            vertex.color = (i % 6 == 0 || i % 6 == 1 || i % 6 == 5) ? ColorSetting.ColorTop : ColorSetting.ColorBottom;
            _vertices[i] = vertex;
        }
    }
}
