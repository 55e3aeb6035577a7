using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 輪郭コンポーネント（円形配置）
/// Same outline as CircleOutlineUseSettingData, but the settings live on the component itself, so
/// a caller can change m_EffectColor directly (ActionViewController fades its alpha).
/// </summary>
public class CircleOutline : BaseMeshEffect
{
	[SerializeField]
	public Color m_EffectColor = new Color(0f, 0f, 0f, 1f);		//エフェクトの色

	[SerializeField]
	public float m_EffectDistance = 2.0f;							//エフェクトの大きさ

	/// <summary>
	/// Number of offset copies drawn around the graphic. Zero or less draws no outline.
	/// </summary>
	[SerializeField]
	public int m_nEffectNumber = 10;								//エフェクトの数

	[SerializeField]
	public bool m_UseGraphicAlpha = true;							//文字色の透過度を使用する

	//--------------------------------------------------
	/// <summary>
	/// 輪郭の生成
	/// </summary>
	public override void ModifyMesh(VertexHelper vh)
	{
		//有効か
		if (IsActive() == false)
		{
			return;
		}

		List<UIVertex> result = new List<UIVertex>();
		// The stream is a triangle list, so it goes back in as a triangle stream.
		vh.GetUIVertexStream(result);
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
		for (int i = 0; i < m_nEffectNumber; i++)
		{
			// Copies are spread evenly round a circle of radius m_EffectDistance.
			float rad = Mathf.PI * 2 * i / m_nEffectNumber;
			float x = m_EffectDistance * Mathf.Cos(rad);
			float y = m_EffectDistance * Mathf.Sin(rad);
			ApplyShadow(verts, start, end, x, y);
			// The block just appended still holds the unshifted vertices, so the next pass works
			// on it; the original graphic ends up last and is drawn on top.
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
			Color32 newColor = (Color32)m_EffectColor;

			//透明度を合わせる
			if (m_UseGraphicAlpha)
			{
				newColor.a = (byte)(newColor.a * verts[i].color.a / 255);
			}

			vt.color = newColor;
			verts[i] = vt;
		}
	}
}
