/*
 * Tuning asset for ButtonSelectColorAnimation: the two colors, the grow and shrink durations, and
 * the width reached when pressed. ExtendCancel makes that width equal the starting width.
 */
using UnityEngine;
public class ButtonSelectColorSetting : ScriptableObject
{
    [SerializeField]
    public bool ExtendCancel = false;    // 伸ばす処理をキャンセルするか(横幅は変えたくないけど、色だけ変えたい系)
    [SerializeField]
    public Color DefaultColor = Color.white;    // ボタン押される前の色
    [SerializeField]
    public Color ChangeColor = Color.white;    // ボタン押された後の色
    [SerializeField]
    public float ShowTime = 0.2f;    // 伸ばすまでの時間
    [SerializeField]
    public float HideTime = 0.2f;    // 戻るまでの時間
    [SerializeField]
    public float ExtendWidth = 1086f;    // 広がった時の広さ
}
