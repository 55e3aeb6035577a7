/*
 * Graphic that clears its mesh, so it draws nothing yet can take raycasts.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 見えないボタン。
/// 
/// 大きな範囲なので重い事に注意。
/// ＲａｙｃａｓｔＴａｒｇｅｔで飛ばしたりしてもいいのかもしれない…。
/// </summary>
public class BtnRectBig : Graphic {
	protected override void OnPopulateMesh(VertexHelper _vh)
	{
		base.OnPopulateMesh(_vh);
		_vh.Clear();
	}
}
