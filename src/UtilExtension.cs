using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 拡張メソッド群
/// </summary>
public static class UtilExtension
{
	//------------------------------------------------------------
	// 色
	//------------------------------------------------------------
	/// α値のみ変更 (Image, RawImage, Text ...)
	public static void SetAlpha( this Graphic _graphic, float _alpha )
	{
		Color color = _graphic.color;
		color.a = _alpha;
		_graphic.color = color;
	}

	/// α値のみ変更
	public static void SetAlpha( this SpriteRenderer _renderer, float _alpha )
	{
		Color color = _renderer.color;
		color.a = _alpha;
		_renderer.color = color;
	}

	/// 色変更 (α含む)
	public static void SetColor( this Graphic _graphic, Color _color )
	{
		_graphic.color = _color;
	}

	/// 色変更 (αはそのまま)
	public static void SetColor( this Graphic _graphic, float _r, float _g, float _b )
	{
		_graphic.color = new Color( _r, _g, _b, _graphic.color.a );
	}

	//------------------------------------------------------------
	// Text
	//------------------------------------------------------------
	/// 文字に合わせてサイズ変更 (both axes)
	public static void UpdatePreferredSize( this Text _text )
	{
		UpdatePreferredSize( _text, true, true );
	}

	/// <summary>
	/// Sets the RectTransform's sizeDelta to the text's preferred size on the chosen axes. The width
	/// is set first, so the height is measured at the new width.
	/// </summary>
	public static void UpdatePreferredSize( this Text _text, bool _width, bool _height )
	{
		RectTransform rect = _text.rectTransform;
		Vector2 size = rect.sizeDelta;
		if( _width )
		{
			size.x = _text.preferredWidth;
			rect.sizeDelta = size;
		}
		if( _height )
		{
			size.y = _text.preferredHeight;
			rect.sizeDelta = size;
		}
	}

	//------------------------------------------------------------
	// 位置
	//------------------------------------------------------------
	public static void SetAnchoredPositionY( this RectTransform _rect, float _y )
	{
		Vector2 pos = _rect.anchoredPosition;
		pos.y = _y;
		_rect.anchoredPosition = pos;
	}

	/// <summary>
	/// Changes the pivot without moving the rect on screen: the anchored position moves by the pivot
	/// change times the (scaled) size.
	/// </summary>
	public static void SetPivotFixPosition( this RectTransform _rect, Vector2 _pivot )
	{
		Vector2 size = _rect.rect.size;
		Vector3 scale = _rect.localScale;
		Vector2 diff = _pivot - _rect.pivot;
		Vector2 pos = _rect.anchoredPosition;
		pos.x += diff.x * size.x * scale.x;
		pos.y += diff.y * size.y * scale.y;
		_rect.pivot = _pivot;
		_rect.anchoredPosition = pos;
	}

	public static void SetPositionZ( this Transform _transform, float _z )
	{
		Vector3 pos = _transform.position;
		pos.z = _z;
		_transform.position = pos;
	}

	//------------------------------------------------------------
	// その他
	//------------------------------------------------------------
	/// <summary>
	/// Plays the curve _repeat_scale times while _time runs from 0 to 1. The curve's own key range
	/// is used as one cycle, and the end of a cycle gives the curve's last value (not its first).
	/// </summary>
	public static float EvaluateRepeatCorrect( this AnimationCurve _curve, float _time, float _repeat_scale )
	{
		Keyframe[] keys = _curve.keys;
		if( keys.Length <= 0 )
		{
			return 0.0f;
		}
		float start = keys[0].time;
		float end = keys[keys.Length - 1].time;
		float t = _time * _repeat_scale;
		float cycle = t - (float)Math.Floor( t );
		if( cycle == 0.0f && t > 0.0f )
		{
			cycle = 1.0f;
		}
		return _curve.Evaluate( start + ( end - start ) * cycle );
	}

	/// <summary>
	/// True when _other lies wholly inside this rect, edges included (used by the "Contain" event
	/// check).
	/// </summary>
	public static bool Overlaps_2( this Rect _self, Rect _other )
	{
		return _self.xMin <= _other.xMin && _other.xMax <= _self.xMax
			&& _self.yMin <= _other.yMin && _other.yMax <= _self.yMax;
	}

	/// 文字列設定 (Clear + Append)
	public static StringBuilder Set( this StringBuilder _sb, string _value )
	{
		_sb.Length = 0;
		return _sb.Append( _value );
	}

	/// 前方一致 (ordinal)
	public static bool CustomStartsWith( this string _self, string _value )
	{
		return _self.StartsWith( _value, StringComparison.Ordinal );
	}
}
