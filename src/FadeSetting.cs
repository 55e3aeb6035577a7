/*
 * A UI Graphic whose Range setter writes the inverted fade amount to the material's _Range,
 * enabling itself while fading and disabling at zero; Start binds the mask texture and color.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeSetting : Graphic, FadeSettingInterface
{
	[SerializeField] public Texture MaskTexture;
	[SerializeField] public float FadeRange;

	public float Range
	{
		get
		{
			return FadeRange;
		}
		set
		{
			FadeRange = value;

			UpdateFade(FadeRange);
		}
	}

	protected override void Start()
	{
		base.Start();

		UpdateTexture(MaskTexture);
	}

	private void UpdateFade(float _range)
	{
		enabled = true;

		// Inverted, so Range 0.25 writes 0.75.
		material.SetFloat("_Range", 1.0f - _range);

		// disable the graphic when fully faded out
		if(_range <= 0.0f)
		{
			enabled = false;
		}

	}

	void UpdateTexture(Texture _texture)
	{
		material.SetTexture("_MaskTex", _texture);
		material.SetColor("_Color", color);
	}

	/// <summary>
	/// Change the mask texture color
	/// </summary>
	/// <param name="_color"></param>
	public void SetFadeColor(Color _color)
	{
		// An unchanged color skips the material write.
		if (color == _color) return;
		color = _color;
		material.SetColor("_Color", color);
	}
}
