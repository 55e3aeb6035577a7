/*
 * Animates an emotion icon that pops in and out by scaling its transform between zero and a target
 * scale, using short timed coroutines. RequestShowProc and RequestHideProc are the entry points.
 * Each one stops the opposite coroutine without snapping the scale, so an interrupted animation
 * carries on from the current scale. The duration also shrinks in proportion to the distance left
 * to cover. m_now_show records the requested state, and SetPosition places the icon and stores the
 * inverse of the scale it is given, which becomes the animation's target.
 */
using System.Collections;
using UnityEngine;

public class EmotionController : MonoBehaviour
{
    /// <summary>
    /// Durations in seconds for a full zero-to-target or target-to-zero animation; a partial
    /// animation uses a fraction of them.
    /// </summary>
    private const float DEFAULT_PROC_SHOW_TIME = 0.20f;
    private const float DEFAULT_PROC_HIDE_TIME = 0.20f;
    private const float MAX_SCALE = 1.0f;
    private const float MIN_SCALE = 0.0f;
    /// <summary>
    /// Offsets added in SetPosition: Z always, X and Y only when _def_cancel is false.
    /// </summary>
    private const float DEF_POS_X = 0.0f;
    private const float DEF_POS_Y = 0.40f;
    private const float DEF_POS_Z = -2.00f;

    /// <summary>
    /// Handles are non-null only while that animation runs; the coroutine clears its own handle
    /// when it finishes, and the Stop methods clear it when they cancel.
    /// </summary>
    private Coroutine m_stop_show_coroutine;
    private Coroutine m_stop_hide_coroutine;
    /// <summary>
    /// Requested visibility; it becomes true as soon as showing is requested, before the grow
    /// animation ends.
    /// </summary>
    private bool      m_now_show;
    private float     m_last_alpha;
    /// <summary>
    /// Multiplier for the target scale, set to 1 / _add_scale by SetPosition; it starts at
    /// MAX_SCALE, which is 1.
    /// </summary>
    private float     m_add_scale;

    //---------------------------------------------------------------------------------
    void Awake()
    {
        m_stop_show_coroutine = null;
        m_stop_hide_coroutine = null;
        SpriteRenderer sr = this.gameObject.GetComponent<SpriteRenderer>();
        if(sr != null){
            sr.SetAlpha(1.0f);
        }
        // Caching alpha 1 lets RequestShowProc touch the renderer only when a different alpha is
        // asked for.
        m_last_alpha = 1.0f;
    
        m_add_scale = MAX_SCALE;

        // The icon starts collapsed to scale zero rather than deactivated.
        HideIcon();
    }

    /// <summary>
    /// 非アクティブ時
    /// </summary>
    //---------------------------------------------------------------------------------
    void OnDisable()
    {
        // If an animation was running, its handle is cleared and the icon collapses, so it cannot
        // stay half-scaled.
        StopShowCoroutine(true);
        StopHideCoroutine(true);
    }

    /// <summary>
    /// 更新終了(破棄)時
    /// </summary>
    //---------------------------------------------------------------------------------
    void OnDestroy()
    {
        StopShowCoroutine(true);
        StopHideCoroutine(true);
    }

    /// <summary>
    /// 表示コルーチン終了
    /// </summary>
    /// <param name="_hide_icon">true:Iconを非表示にする</param>
    //---------------------------------------------------------------------------------
    void StopShowCoroutine(bool _hide_icon = true)
    {
        // Acts only while a show animation is running; with no coroutine, the icon is left as it
        // is even when _hide_icon is true.
        if (m_stop_show_coroutine != null){
            StopCoroutine(m_stop_show_coroutine);
            m_stop_show_coroutine = null;
            if(_hide_icon == true){
                HideIcon();
            }
        }
    }
    //---------------------------------------------------------------------------------
    void StopHideCoroutine(bool _hide_icon = true)
    {
        if (m_stop_hide_coroutine != null){
            StopCoroutine(m_stop_hide_coroutine);
            m_stop_hide_coroutine = null;
            if(_hide_icon == true){
                HideIcon();
            }
        }
    }

    /// <summary>
    ///エモーションを非表示にする
    /// </summary>
    //---------------------------------------------------------------------------------
    void HideIcon()
    {
        m_now_show = false;
        // Only X and Y collapse; Z stays 1.
        this.gameObject.transform.localScale = new Vector3(MIN_SCALE, MIN_SCALE, 1.0f);
    }

    /// <summary>
    /// エモーション表示
    /// </summary>
    /// <param name="_alpha">アルファ</param>
    //---------------------------------------------------------------------------------
    public void RequestShowProc(float _alpha = 1.0f)
    {
        // Alpha is updated even while the icon is already shown, so it can switch between 1 and
        // 0.5 in place; the cache changes only if a renderer exists.
        if(m_last_alpha != _alpha){
            SpriteRenderer sr = this.gameObject.GetComponent<SpriteRenderer>();
            if(sr != null){
                sr.SetAlpha(_alpha);
                m_last_alpha = _alpha;
            }
        }
        // A repeated show request does not restart the animation.
        if (m_now_show == true)
        {
            return;
        }

        // The hide animation is stopped without snapping to zero, so the icon grows from whatever
        // scale it had reached.
        StopHideCoroutine(false);
        m_now_show = true;
        m_stop_show_coroutine = StartCoroutine(ShowProc());
    }

    //---------------------------------------------------------------------------------
    IEnumerator ShowProc()
    {
        Transform trans = this.gameObject.transform;
        // _MIN is always 0 because MIN_SCALE is 0.
        float _MAX = MAX_SCALE * m_add_scale;
        float _MIN = MIN_SCALE * m_add_scale;

        float start_scale = trans.localScale.x;

        // Fraction of the growth still left: with _MAX 1 and a start of 0.5 it gives 0.5, so
        // proc_time is 0.1 s. A start at or above _MAX skips the loop and snaps the scale to _MAX.
        float proc_scale = (_MAX - start_scale) / _MAX;
        float proc_time = DEFAULT_PROC_SHOW_TIME  * proc_scale;
        float end_time = Time.time + proc_time;

        while(proc_time > 0.0f){
            // rate falls from 1 to 0 over proc_time and is then inverted to give progress.
            float rate = Mathf.Clamp01((end_time - Time.time) / proc_time);
            if(rate <= 0.0f){
                break;
            }
            rate = 1.0f - rate;

            // Linear growth: with a start of 0.5, _MAX 1 and progress 0.4, the scale is 0.7.
            float scale = start_scale + (_MAX - start_scale) * rate;
            scale = Mathf.Clamp(scale, _MIN, _MAX);
            trans.localScale = new Vector3(scale, scale, 1.0f);

            yield return null;
        } 
        // Sets the exact final scale, since the last frame of the loop may stop short of it.
        trans.localScale = new Vector3(_MAX, _MAX, 1.0f);

        m_stop_show_coroutine = null;
    }

    /// <summary>
    /// エモーション非表示
    /// </summary>
    /// <param name="_anim_cancel">true:アニメーションキャンセル</param>
    //---------------------------------------------------------------------------------
    public void RequestHideProc(bool _anim_cancel = false)
    {
        // Already hidden or hiding: only a cancel request acts, snapping the scale to zero.
        if(m_now_show == false){
            if(_anim_cancel == true){
                HideIcon();
            }
            return;
        }

        // The show animation is stopped without collapsing, so the icon shrinks from its current
        // scale.
        StopShowCoroutine(false);
        m_now_show = false;

        if(_anim_cancel == true){
            HideIcon();
        }else{
            m_stop_hide_coroutine = StartCoroutine(HideProc());
        }
    }

    //---------------------------------------------------------------------------------
    IEnumerator HideProc()
    {
        Transform trans = this.gameObject.transform;
        float _MAX = MAX_SCALE * m_add_scale;
        float _MIN = MIN_SCALE * m_add_scale;

        float start_scale = trans.localScale.x;

        // Fraction of the scale left to remove: a start of 0.5 with _MAX 1 gives 0.1 s.
        float proc_scale = start_scale / _MAX;
        float proc_time = DEFAULT_PROC_HIDE_TIME  * proc_scale;
        float end_time = Time.time + proc_time;

        while(proc_time > 0.0f){
            float rate = Mathf.Clamp01((end_time - Time.time) / proc_time);
            if(rate <= 0.0f){
                break;
            }
            rate = 1.0f - rate;

            // Equals start_scale * (1 - progress), falling linearly to zero.
            float scale = start_scale - (start_scale) * rate;
            scale = Mathf.Clamp(scale, _MIN, _MAX);
            trans.localScale = new Vector3(scale, scale, 1.0f);

            yield return null;
        } 
        // Sets the exact final scale of zero.
        trans.localScale = new Vector3(_MIN, _MIN, 1.0f);

        m_stop_hide_coroutine = null;
    }

    //---------------------------------------------------------------------------------
    public void SetPosition(float _add_scale, Vector3 _pos, bool _def_cancel = false)
    {
        if(_def_cancel == false){
            _pos.x = _pos.x +  DEF_POS_X;
            _pos.y = _pos.y +  DEF_POS_Y;
        }
        _pos.z = _pos.z + DEF_POS_Z;
        this.gameObject.transform.localPosition = _pos;

        // Example: _add_scale 2 gives m_add_scale 0.5, so later animations target 0.5. Zero or a
        // negative value falls back to 1. The current scale is not changed until the next
        // animation.
        if(_add_scale > 0.0f){
            m_add_scale = 1.0f / _add_scale;
        }else{
            m_add_scale = 1.0f;
        }
    }
}
