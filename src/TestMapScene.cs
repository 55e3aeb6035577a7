using UnityEngine;

/// <summary>
/// Test-only scene that forces a pad kind at start.
/// </summary>
public class TestMapScene : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // テスト用パッド
        SaveDataManager.Instance.Sys_SetPadKind(1);
    }
}
