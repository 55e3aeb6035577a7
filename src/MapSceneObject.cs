/*
 * ScriptableObject asset holding map-scene prefabs, emotion sprites and two fade durations. The
 * prefab and sprite fields stay null until the asset fills them.
 */
using UnityEngine;


public class MapSceneObject : ScriptableObject
{

    [SerializeField] public GameObject MapCanvasPrefab = null;

    // エモーションの画像
    [SerializeField] public Sprite[]    m_emotionSprites = null;

    // パッド関連
    [SerializeField] public GameObject PadPrefab = null;

    // メニューに移動する際に消える時間
    [SerializeField] public float MenuGotoFadeTime = 0.25f;

    // パッドの切り替え用ボタン
    [SerializeField] public GameObject PadChangeButton = null;

    // イベント開始時のフェードアウト時間
    [SerializeField] public float InitEventFadeOutTime = 0.15f;

}
