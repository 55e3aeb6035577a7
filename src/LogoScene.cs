/*
 * Shows each prefab in SelfData.Logos in turn, fading it with an animation curve over real time,
 * then fades out a backing image and loads the DownLoad scene additively through LoadingManager.
 * Update moves from TURN_INIT to alternating LOGO_INIT and LOGO_VIEW, then BACK_HIDE and
 * SCENE_CHANGE, all timed by the one deadline m_proc_time. RequestReStart, which DLScene calls
 * when the download is declined, rewinds the machine and restores the visuals. m_restart then
 * stops the shared save data and locale from being initialised a second time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LogoScene : BaseScene
{
    private const int TURN_INIT   = 0;
    private const int TURN_LOGO_INIT = 1;
    private const int TURN_LOGO_VIEW = 2;
    private const int TURN_BACK_HIDE = 3;
    private const int TURN_SCENE_CHANGE = 4;

    //インスペクター
    [SerializeField] private LogoSceneObject SelfData;
    [SerializeField] private Transform m_createCanvas = null;
    [SerializeField] private Image m_backImage = null;

    //通常変数
    private Image LogoObject;
    /// <summary>
    /// Logos created so far, which is also the index of the next one in SelfData.Logos.
    /// </summary>
    private int m_create_count;
    /// <summary>
    /// Deadline in Time.realtimeSinceStartup, so waits and fades ignore Time.timeScale.
    /// </summary>
    private float m_proc_time;
    private bool m_restart;

    private void Start()
    {
        BaseInitialize(0,0,0,0);

        m_turn_state = TURN_INIT;
        m_create_count = 0;
        m_proc_time = 0.0f;
        m_restart = false;
    }

    /// <summary>
    /// Rewinds to TURN_INIT and restores the canvas and an opaque backing image; TURN_INIT sets
    /// m_proc_time again.
    /// </summary>
    public void RequestReStart()
    {
        m_restart = true;
        m_turn_state = TURN_INIT;
        m_create_count = 0;

        m_createCanvas.gameObject.SetActive(true);
        m_backImage.gameObject.SetActive(true);
        m_backImage.SetAlpha(1.0f);
    }

    private void Update()
    {
        switch(m_turn_state){
        case TURN_INIT:
            SystemSaveDataLoading();
            SetProcTime(SelfData.InitWaitTime);
            m_turn_state = TURN_LOGO_INIT;
            break;
        case TURN_LOGO_INIT:
            // The first logo waits InitWaitTime and later ones IntervalTime; with no logos at all
            // the backing image fade starts straight away.
            if(m_proc_time < Time.realtimeSinceStartup){
                int max_logo = SelfData.Logos.Length;
                if(max_logo > m_create_count){
                    // Each logo is instantiated under m_createCanvas and starts fully transparent
                    // until the curve sets its alpha.
                    LogoObject = Instantiate(SelfData.Logos[m_create_count],m_createCanvas).GetComponent<Image>();
                    LogoObject.gameObject.SetActive(true);
                    LogoObject.SetColor(new Color(1.0f,1.0f,1.0f,0.0f));
                    m_turn_state = TURN_LOGO_VIEW;
                    SetProcTime(SelfData.LogoViewTime);
                    ++m_create_count;
                }else{
                    m_turn_state = TURN_BACK_HIDE;
                    SetProcTime(SelfData.BackEndTime);
                }
            }
            break;
        case TURN_LOGO_VIEW:
            // Curve time runs from 0 to 1 over LogoViewTime: with a 2 s view, 0.5 s in gives rate
            // 0.75 and curve time 0.25. The logo is destroyed once the rate reaches 0.
            float logo_rate = GetProcTimeRate(SelfData.LogoViewTime);
            LogoObject.SetAlpha(SelfData.LogoAlphaMotion.Evaluate(1.0f - logo_rate));
            if(0.0f < logo_rate){
                break;
            }
            LogoObject.gameObject.SetActive(false);
            Destroy(LogoObject.gameObject);
            if(SelfData.Logos.Length > m_create_count){
                m_turn_state = TURN_LOGO_INIT;
                SetProcTime(SelfData.IntervalTime);
            }else{
                m_turn_state = TURN_BACK_HIDE;
                SetProcTime(SelfData.BackEndTime);
            }
            break;
        case TURN_BACK_HIDE:
            // Backing image alpha falls from 1 to 0 over BackEndTime; at 0 the scene load starts
            // once, since TURN_SCENE_CHANGE does nothing.
            float back_rate = GetProcTimeRate(SelfData.BackEndTime);
            m_backImage.SetAlpha(back_rate);
            if(0.0f < back_rate){
                break;
            }
            m_backImage.gameObject.SetActive(false);
            m_turn_state = TURN_SCENE_CHANGE;
            LoadingManager loader = Util.GetSingletonObjectComponent<LoadingManager>();
            loader.InitAction(false,false);
            loader.SetAction(ChangeScene,1);
            loader.LoadStart();
            break;
        case TURN_SCENE_CHANGE:
            break;
        }
    }

    private void SetProcTime( float _time )
    {
        m_proc_time = Time.realtimeSinceStartup + _time;
    }

    /// <summary>
    /// 1 when SetProcTime was called, 0 at the deadline, clamped in between.
    /// </summary>
    private float GetProcTimeRate( float _time )
    {
        return Mathf.Clamp01( ( m_proc_time - Time.realtimeSinceStartup ) / _time );
    }

    /// <summary>
    /// Skipped on a restart. Order: initialise shared save data, load the SHARE category, run the
    /// first-play check, update, then initialise the locale.
    /// </summary>
    private void SystemSaveDataLoading()
    {
        if(m_restart){
            return;
        }
        SaveDataManager svl = SingletonMonoBehaviour<SaveDataManager>.Instance;
        svl.Share_AllInitialize();
        svl.SaveLoadProc(false, SaveDataManager.eLoadKindCategory.SHARE, false);
        svl.Share_FirstPlayCheck();
        svl.Share_AllUpdate();
        SingletonMonoBehaviour<LocaleManager>.Instance.Initialize();
    }

    /// <summary>
    /// Passes the scene change's progress values through, then adds the single step declared in
    /// SetAction.
    /// </summary>
    private IEnumerator<float> ChangeScene()
    {
        LoadingManager load = Util.GetSingletonObjectComponent<LoadingManager>();

        var progress = SingletonMonoBehaviour<UserSceneManager>.Instance.ChangeSceneAsync(eUserSceneKind.DownLoad,false,LoadSceneMode.Additive);
        while( progress.MoveNext() ){ yield return progress.Current;}
        load.AddProgress();
    }

    /// <summary>
    /// Calls are removed at compile time unless BUILD_TYPE_DEBUG is defined.
    /// </summary>
    [System.Diagnostics.Conditional( "BUILD_TYPE_DEBUG" )]
    private void Log(System.Object _message)
    {
        Debug.Log(_message);
    }
}
