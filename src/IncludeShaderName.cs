/// <summary>
/// Holds shader path strings, such as Unity's built-in Sprites/Default and UI/Default, as
/// compile-time string constants.
/// </summary>
public static class IncludeShaderName {

	public const string LegacyShadersDiffuse = "Legacy Shaders/Diffuse";

	// ---
	// ビデオ再生用入れこみ
	public const string HiddenCubeBlur = "Hidden/CubeBlur";
	public const string HiddenCubeCopy = "Hidden/CubeCopy";
	public const string HiddenCubeBlend = "Hidden/CubeBlend";

	public const string SpritesDefault = "Sprites/Default";
	public const string UIDefault = "UI/Default";
	public const string HiddenCompositing = "Hidden/Compositing";
	/// <summary>
	/// Android has its own video decode shader name, kept beside the generic one.
	/// </summary>
	public const string HiddenVideoDecode = "Hidden/VideoDecode";
	public const string HiddenVideoDecodeAndroid = "Hidden/VideoDecodeAndroid";
}
