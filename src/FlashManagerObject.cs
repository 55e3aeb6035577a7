using UnityEngine;

/// <summary>
/// ボタンを点滅させるための用のクラス
/// </summary>
public class FlashManagerObject : ScriptableObject {

    // 点滅の設定
    [SerializeField] public FlashSetting[] SettingList;
}
