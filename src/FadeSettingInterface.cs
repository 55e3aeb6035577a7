using UnityEngine;

/// <summary>
/// フェード時の処理
/// </summary>
public interface FadeSettingInterface {

	//------------------------------------------
	// 範囲
	float Range { get; set; }

	//------------------------------------------
	// 色
	void SetFadeColor(Color _color);
}
