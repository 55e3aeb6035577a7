/*
 * Fades every Graphic in the serialized target array from transparent to opaque each time the
 * object is enabled, with all targets kept at the same alpha. OnEnable starts the FadeInProc
 * coroutine and stores its handle in m_coroutine. OnDisable and OnDestroy use that handle to stop
 * the fade. FadeInProc writes each frame's alpha through SetAlpha and then sets full alpha at the
 * end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 自動でターゲット配列のイメージのアルファを同期する 
/// </summary>
public class AutoFadeController : MonoBehaviour
{
    /// <summary>
    /// デフォルト時のフェードインの秒数
    /// </summary>
    private const float DEFAULT_FADE_IN_TIME = 0.05f;

    /// <summary>
    /// アルファ同期を行いたいターゲット
    /// </summary>
    [SerializeField]
    private Graphic[] m_targets;

    /// <summary>
    /// 処理中のコルーチン
    /// </summary>
    private Coroutine m_coroutine;

    /// <summary>
    /// フェードインの秒数を変更するかどうか
    /// </summary>
    [SerializeField]
    private bool m_fadeProcCustom;

    /// <summary>
    /// フェードインの秒数
    /// </summary>
    [SerializeField]
    private float m_fadeInCustomTime;


    /// <summary>
    ///  オブジェクト有効開始
    /// </summary>
    private void OnEnable()
    {
        // Any running fade is stopped first, so enabling the object again restarts from alpha 0
        // instead of leaving two coroutines writing the same targets.
        RequestStopCoroutine();

        if (CheckNeedFadeIn() == false)
        {
            return;
        }

        // The handle is kept so that OnDisable and OnDestroy can stop this coroutine.
        m_coroutine = StartCoroutine(FadeInProc());
    }

    /// <summary>
    /// オブジェクト無効開始
    /// </summary>
    private void OnDisable()
    {
        RequestStopCoroutine();
    }

    /// <summary>
    /// オブジェクト削除開始
    /// </summary>
    private void OnDestroy()
    {
        RequestStopCoroutine();
    }

    /// <summary>
    /// 処理中のコルーチンを停止リクエストする
    /// </summary>
    private void RequestStopCoroutine()
    {
        if (m_coroutine != null)
        {
            StopCoroutine(m_coroutine);
            m_coroutine = null;
        }

    }
    /// <summary>
    /// フェードインをするかどうか
    /// </summary>
    /// <returns>フェードインが必要かどうか</returns>
    private bool CheckNeedFadeIn()
    {
        if(m_targets == null) { return false; }
        // An empty or unassigned array has nothing to fade, so no coroutine is started and the
        // targets keep their current alpha.
        if(m_targets.Length <= 0) { return false; }

        return true;
    }

    /// <summary>
    /// アルファ同期の進行を行うコルーチン
    /// </summary>
    private IEnumerator FadeInProc()
    {
        //進行時間を確定
        float proc_time;
        // When the custom flag is off, the serialized custom time is ignored and the default of
        // 0.05 seconds is used.
        if (m_fadeProcCustom == false)
        {
            proc_time = DEFAULT_FADE_IN_TIME;
        }
        else
        {
            proc_time = m_fadeInCustomTime;
        }

        //終了時間を確定
        float end_time = Time.time + proc_time;

        // Each frame, rate is the fraction of the fade time still left, clamped to 0..1. With
        // proc_time 0.05 and 0.02 s elapsed, rate is 0.03 / 0.05 = 0.6.
        while (true)
        {
            //現在の進行率を求める
            float rate = Mathf.Clamp01((end_time - Time.time) / proc_time);

            if (rate <= 0)
            {
                break;
            }
            // With the example rate of 0.6, the targets get alpha 0.4.
            SetAlpha(1 - rate);

            yield return null;
        }

        // The loop exits without writing its last frame, so this call makes sure every target ends
        // fully opaque.
        SetAlpha(1f);

        // The handle is cleared after completion, so a later RequestStopCoroutine does not act on
        // a coroutine that has already finished.
        m_coroutine = null;
    }

    /// <summary>
    /// ターゲット配列のアルファを設定する
    /// </summary>
    /// <param name="_alpha">設定するアルファ値</param>
    private void SetAlpha(float _alpha)
    {
        int l_length = m_targets.Length;
        for(int index = 0; index < l_length; index++ )
        {
            m_targets[index].SetAlpha(_alpha);
        }
    }
}
