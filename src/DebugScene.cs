/*
 * Runs as a tiny turn-state scene that waits one frame and then hands the transition to the
 * loading manager. The loading manager runs ChangeScene, which attaches a DebugManager to the
 * singleton root and steps through the user scene manager's async change to the Init scene.
 * Loading progress is bumped once before that change and once after it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;


public class DebugScene : BaseScene {
    // データ初期化用
    private const int INT_LEN = 0;
    private const int FLOAT_LEN = 0;
    private const int STR_LEN = 0;
    private const int BOOL_LEN = 0;

    /// <summary>
    /// Update advances these in order INIT, then SCENE_CHANGE, then OTHER, and OTHER is an idle end
    /// state that does nothing.
    /// </summary>
    private const int TURN_INIT = 0;
    private const int TURN_SCENE_CHANGE = 1;
    private const int TURN_OTHER = 2;

    // ----------------------------------------------.
    // MonoBehaviour.

    void Start () {
        BaseInitialize( INT_LEN, FLOAT_LEN, STR_LEN, BOOL_LEN );

        m_turn_state = TURN_INIT;
	}
	
	void Update () {
        // シーン実行チェック.
        if( IsNowSceneChange() ) {
            return;
        }

        // シーン内部処理.
        switch( m_turn_state ) {
            case TURN_INIT:
                m_turn_state = TURN_SCENE_CHANGE;
                break;

            case TURN_SCENE_CHANGE:
                // The state moves to OTHER before the load is started, so the load request is
                // issued only once and later frames fall into the empty OTHER case.
                m_turn_state = TURN_OTHER;
                {
                    LoadingManager loading = Util.GetSingletonObjectComponent<LoadingManager>();
                    loading.InitAction(false, true);
                    loading.SetAction(ChangeScene, TURN_OTHER);
                    loading.LoadStart();
                }
                break;

            case TURN_OTHER:
                break;
        }
    }

    // ----------------------------------------------.
    // 非同期処理.
    public IEnumerator<float> ChangeScene() {
        var m_load = Util.GetSingletonObjectComponent<LoadingManager>();

        // 自分を消さないマネージャー.
        Util.GetSingletonObjectRoot().AddComponent<DebugManager>();

        // ロード開始.
        m_load.AddProgress();
        {
            // Each value yielded by the nested async change is forwarded through this coroutine,
            // so the loader sees the inner progress.
            var m_scene = SingletonMonoBehaviour<UserSceneManager>.Instance;
            var m_progress = m_scene.ChangeSceneAsync(eUserSceneKind.Init);
            while (m_progress.MoveNext()) {
                yield return (m_progress.Current);
            }
        }
        // Reached only after the inner enumerator finishes.
        m_load.AddProgress();
        // ロード終了.
    }

    /// <summary>
    /// Calls to Log are dropped at compile time unless BUILD_TYPE_DEBUG is defined.
    /// </summary>
    [System.Diagnostics.Conditional( "BUILD_TYPE_DEBUG" )]
    private void Log( object _message ) {
        Debug.Log( _message );
    }
}
