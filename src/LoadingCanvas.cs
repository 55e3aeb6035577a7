using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ロード画面キャンバスの参照データ
/// Sits on the loading canvas prefab; LoadingManager fades SelfCanvasGroup, sizes GaugeFront
/// against the width of GaugeMask, and animates LoadText and m_chip_anim.
/// </summary>
public class LoadingCanvas : MonoBehaviour
{
	[SerializeField]
	/// キャンバス全体のフェード用
	public CanvasGroup SelfCanvasGroup;

	[SerializeField]
	/// ゲージ領域（ゲージ非表示時はこれを消す）
	public GameObject GaugeSpace;

	[SerializeField]
	/// ゲージの前面（幅を進捗に合わせる）
	public RectTransform GaugeFront;

	[SerializeField]
	/// ゲージのマスク（幅がゲージの最大幅）
	public RectTransform GaugeMask;

	[SerializeField]
	/// ゲージの進捗テキスト（0～100）
	public Text GaugeText;

	[SerializeField]
	/// ロード中テキスト
	public Text LoadText;

	[SerializeField]
	/// ロード中チップアニメーション（uvRectで横に送る）
	public RawImage m_chip_anim;
}
