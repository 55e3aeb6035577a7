/*
 * Decides at startup whether any of seven Addressables label groups must be downloaded, asks the
 * player to confirm, and downloads them behind a progress bar. It then moves on to the Init scene,
 * returns to the logo scene, or quits after a failure. Update runs a machine on m_turn_state, and
 * two coroutines do the asynchronous work and report back through shared fields. NeedCheckAsync
 * fills m_dl_index_list and picks the next state, and LoadProcAsync writes m_load_state, which
 * Updae_LoadProc polls. Each panel fades in and out against m_end_time deadlines, and input is
 * only read while a panel is in its PROC state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.AddressableAssets;
using System.Linq;

public class DLScene : BaseScene
{
    /// <summary>
    /// Turn states run as need-check, then check, load and failed phases that each fade in (SHOW),
    /// wait for input or work (PROC) and fade out (HIDE); 97 and 98 hand over to another scene, and
    /// TURN_AFTER is a final state that ignores every later frame.
    /// </summary>
    private const int TURN_NEED_CHECK    = 0;
    private const int TURN_NEED_CHECK_WAIT    = 1;
    private const int TURN_CHECK_WAIT    = 2;
    private const int TURN_CHECK_SHOW    = 3;
    private const int TURN_CHECK_PROC    = 4;
    private const int TURN_CHECK_HIDE    = 5;
    private const int TURN_LOAD_SHOW    = 6;
    private const int TURN_LOAD_PROC    = 7;
    private const int TURN_LOAD_HIDE    = 8;
    private const int TURN_FAILED_SHOW  = 9;
    private const int TURN_FAILED_PROC  = 10;
    private const int TURN_FAILED_HIDE  = 11;
    private const int TURN_BACK_LOGO    = 97;
    private const int TURN_NEXT_SCENE    = 98;
    private const int TURN_AFTER        = 99;
    /// <summary>
    /// Compared with the summed SIZE_LIST entries to decide whether to add the extra notice text;
    /// SetProgressText also reuses it as the 100 that turns a 0–1 rate into a percentage.
    /// </summary>
    private const float WIFI_RECOMMEND_LINE = 100.0f;

    private const string LABEL_AUDIO_BGM = "Audio_BGM";
    private const string LABEL_AUDIO_SE = "Audio_SE";
    private const string LABEL_TEXTURE = "Texture";
    private const string LABEL_EFF = "Effects";
    private const string LABEL_EFF_CHARA = "Effects_Chara";
    private const string LABEL_EFF_ENEMY = "Effects_Enemy";
    private const string LABEL_EFF_TITLE = "Effects_Title";

    /// <summary>
    /// LABEL_LIST, CACHE_LIST and SIZE_LIST are parallel arrays indexed by the same label index
    /// held in m_dl_index_list, so an entry added to one needs its partners at the same position
    /// and LABEL_LENGTH raised to match; InitScene also walks LABEL_LIST up to LABEL_LENGTH.
    /// </summary>
    public static string[] LABEL_LIST = 
    {
        LABEL_AUDIO_BGM,
        LABEL_AUDIO_SE,
        LABEL_TEXTURE,
        LABEL_EFF,
        LABEL_EFF_CHARA,
        LABEL_EFF_ENEMY,
        LABEL_EFF_TITLE,
    };
    public const int LABEL_LENGTH = 7;

    /// <summary>
    /// Prefixes matched by substring against location ids and cache directory paths; the part of a
    /// bundle name after its _all_ ending is compared with cached version hashes.
    /// </summary>
    public static string[] CACHE_LIST = 
    {
        CACHE_AUDIO_BGM,
        CACHE_AUDIO_SE,
        CACHE_TEXTURE,
        CACHE_EFF,
        CACHE_EFF_CHARA,
        CACHE_EFF_ENEMY,
        CACHE_EFF_TITLE,
    };
    private const string CACHE_AUDIO_BGM = "audio_bgm_assets_all_";
    private const string CACHE_AUDIO_SE = "audio_se_assets_all_";
    private const string CACHE_TEXTURE = "texture_assets_all_";
    private const string CACHE_EFF = "effects_assets_all_";
    private const string CACHE_EFF_CHARA = "effects_chara_assets_all_";
    private const string CACHE_EFF_ENEMY = "effects_enemy_assets_all_";
    private const string CACHE_EFF_TITLE = "effects_title_assets_all_";

    /// <summary>
    /// Per-label values summed for the labels still pending and printed with one decimal in the
    /// confirmation text; with all seven pending the sum is about 102.86, which reaches
    /// WIFI_RECOMMEND_LINE.
    /// </summary>
    private static readonly float[] SIZE_LIST = 
    {
        26.42856f,
        9.193163f,
        11.42984f,
        14.36101f,
        19.78995f,
        16.93551f,
        4.720238f,
    };

    private const float WAIT_TIME = 1.0f;
    private const float CHECK_SHOW_TIME = 0.1f;
    private const float CHECK_HIDE_TIME = 0.1f;
    private const float LOAD_SHOW_TIME = 0.1f;
    private const float LOAD_HIDE_TIME = 0.1f;
    private const float FAILED_SHOW_TIME = 0.1f;
    private const float FAILED_HIDE_TIME = 0.1f;

    private const int LOAD_STATE_NONE = 0;
    private const int LOAD_STATE_SUCCESS = 1;
    private const int LOAD_STATE_FAILED = 2;

    /// <summary>
    /// When the write cache already occupies at least this many bytes, NeedCheckAsync clears the
    /// whole cache before checking any label.
    /// </summary>
    private static long TOTAL_LIMIT_SIZE = 123583368;

    [SerializeField] private Canvas m_canvas = null;
    [SerializeField] private CanvasGroup m_check_space = null;
    [SerializeField] private GameObject m_check_cancel_btn = null;
    [SerializeField] private CanvasGroup m_failed_space = null;
    [SerializeField] private GameObject m_failed_btn = null;
    [SerializeField] private CanvasGroup m_loading_space = null;
    [SerializeField] private Text m_pg_text = null;
    [SerializeField] private RectTransform m_gauge = null;
    /// <summary>
    /// Indices into LABEL_LIST of labels with no matching cached bundle; filled by NeedCheckAsync
    /// and read in order by the size text and LoadProcAsync.
    /// </summary>
    private List<int> m_dl_index_list = new List<int>(LABEL_LENGTH);
    /// <summary>
    /// Written by LoadProcAsync and read by Updae_LoadProc and TURN_LOAD_HIDE; stays NONE while
    /// downloads run.
    /// </summary>
    private int m_load_state = LOAD_STATE_NONE;
    /// <summary>
    /// Deadline in Time.time for the current wait or fade; every SHOW and HIDE state derives its
    /// falling 1-to-0 rate from it.
    /// </summary>
    private float m_end_time = 0.0f;
    private const string CHECK_TEXT = "window/text";
    private const int CUR_KIND_CHECK    = 0;
    private const int CUR_KIND_FAILED   = 1;
    private const int BTN_KIND_CHECK    = 0;
    private const int BTN_KIND_FAILED   = 1;
    /// <summary>
    /// Optional hard-key cursor helper found on the canvas; every use is null-checked, so the scene
    /// also runs without it.
    /// </summary>
    private HardkeyCursolEntry m_hard = null;

    /// <summary>
    /// Keeps the canvas hidden from the first frame; it is only shown once NeedCheckAsync finds
    /// something to download.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        SetCanvasActive(false);
    }

    /// <summary>
    /// Switches the Canvas component and its GameObject together, so both are in the same state.
    /// </summary>
    private void SetCanvasActive( bool _active )
    {
        m_canvas.enabled = _active;
        m_canvas.gameObject.SetActive(_active);
    }

    private void Start()
    {
        BaseInitialize(0,0,0,0);

        // Update starts the download check from this state on its first frame.
        m_turn_state = TURN_NEED_CHECK;
        m_hard = null;
        // GetComponent may return null; Initialize runs only when the helper is present.
        m_hard = m_canvas.gameObject.GetComponent<HardkeyCursolEntry>();
        if(m_hard != null){
            m_hard.Initialize();
        }
    }

    private void Update()
    {
        // No state advances while a scene change is in progress.
        if(IsNowSceneChange() == true) { return; }

        // The body always ends with the break after the switch, so exactly one state is handled
        // per frame and a new state takes effect on the next Update.
        while(true){
            switch(m_turn_state){
            case TURN_NEED_CHECK:
                // Changed before starting the coroutine so the check is started only once;
                // TURN_NEED_CHECK_WAIT idles until NeedCheckAsync sets the next state.
                m_turn_state = TURN_NEED_CHECK_WAIT;
                StartCoroutine(NeedCheckAsync());
                break;
            case TURN_NEED_CHECK_WAIT:
                break;
            case TURN_CHECK_WAIT:
                // After WAIT_TIME the check panel is activated fully transparent and
                // non-interactable, so no click lands during its fade-in.
                if(m_end_time < Time.time){
                    m_check_space.gameObject.SetActive(true);
                    m_check_space.alpha = 0.0f;
                    m_check_space.interactable = false;
                    m_turn_state = TURN_CHECK_SHOW;
                    m_end_time = Time.time + CHECK_SHOW_TIME;

                    // Example: with labels 0 and 2 pending, 26.42856 + 11.42984 = 37.8584, which
                    // replaces 【サイズ】 as 37.9; that is below 100, so locale text 548 is not
                    // appended.
                    float total_size = 0;
                    for(int index=0; index<m_dl_index_list.Count; index++)
                    {
                        total_size += SIZE_LIST[m_dl_index_list[index]];
                    }
                    string check_text = LocaleTextNames.GetLocaleText(523).Replace("【サイズ】",total_size.ToString("F1"));
                    if(WIFI_RECOMMEND_LINE <= total_size)
                    {
                        check_text += "\n" + LocaleTextNames.GetLocaleText(548);
                    }
                    m_check_space.transform.Find(CHECK_TEXT).gameObject.GetComponent<Text>().text = check_text;
                    if(m_hard != null){
                        m_hard.StartCursor(CUR_KIND_CHECK, false);
                    }
                }
                break;
            case TURN_CHECK_SHOW:
                // The rate falls from 1 to 0 as the deadline nears, so alpha rises from 0 to 1;
                // 0.05 s into the 0.1 s fade the rate and alpha are both 0.5, and Clamp01 holds
                // them in range when a frame overshoots the deadline.
                float check_show_rate = Mathf.Clamp01((m_end_time - Time.time) / CHECK_SHOW_TIME);
                m_check_space.alpha = 1.0f-check_show_rate;
                if(check_show_rate <= 0.0f){
                    m_turn_state = TURN_CHECK_PROC;
                    // Input is enabled only once the panel is fully visible, and ResetButtonData
                    // runs just before Update_CheckProc starts reading button events.
                    m_check_space.interactable = true;
                    SingletonMonoBehaviour<UIManager>.Instance.ResetButtonData();
                }
                break;
            case TURN_CHECK_PROC:
                Update_CheckProc();
                break;
            // Mirror of the show fade: alpha follows the rate down to 0, then the loading panel
            // takes the check panel's place.
            case TURN_CHECK_HIDE:
                float check_hide_rate = Mathf.Clamp01((m_end_time - Time.time) / CHECK_HIDE_TIME);
                m_check_space.alpha = check_hide_rate;
                if(check_hide_rate <= 0.0f){
                    m_check_space.gameObject.SetActive(false);
                    m_loading_space.gameObject.SetActive(true);

                    m_loading_space.alpha = 0.0f;

                    // Bar and text are zeroed before the loading panel fades in, so no earlier
                    // value is shown.
                    SetProgressBar(0.0f);
                    SetProgressText(0.0f);

                    m_turn_state = TURN_LOAD_SHOW;
                    m_end_time = Time.time + LOAD_SHOW_TIME;
                }
                break;
            case TURN_LOAD_SHOW:
                float load_show_rate = Mathf.Clamp01((m_end_time - Time.time) / LOAD_SHOW_TIME);
                m_loading_space.alpha = 1.0f-load_show_rate;
                if(load_show_rate <= 0.0f){
                    // Downloads start only once the loading panel is fully visible; m_load_state
                    // is reset first because Updae_LoadProc moves on as soon as it is not NONE.
                    m_turn_state = TURN_LOAD_PROC;

                    m_load_state = LOAD_STATE_NONE;
                    StartCoroutine(LoadProcAsync());
                }
                break;
            case TURN_LOAD_PROC:
                Updae_LoadProc();
                break;
            case TURN_LOAD_HIDE:
                float load_hide_rate = Mathf.Clamp01((m_end_time - Time.time) / LOAD_HIDE_TIME);
                m_loading_space.alpha = load_hide_rate;
                if(load_hide_rate <= 0.0f){
                    m_loading_space.gameObject.SetActive(false);
                    // Only SUCCESS or FAILED reaches here, because Updae_LoadProc leaves
                    // TURN_LOAD_PROC only for those values.
                    switch(m_load_state)
                    {
                    case LOAD_STATE_SUCCESS:
                        m_turn_state = TURN_NEXT_SCENE;
                        break;
                    case LOAD_STATE_FAILED:
                        // The failed panel's only handled button leads to the fade that quits the
                        // application.
                        m_turn_state = TURN_FAILED_SHOW;
                        m_end_time = Time.time + FAILED_SHOW_TIME;

                        m_failed_space.gameObject.SetActive(true);
                        m_failed_space.alpha = 0.0f;
                        m_failed_space.interactable = false;
                        if(m_hard != null){
                            m_hard.StartCursor(CUR_KIND_FAILED, false);
                        }
                        break;
                    }
                }
                break;
            case TURN_FAILED_SHOW:
                float failed_show_rate = Mathf.Clamp01((m_end_time - Time.time) / FAILED_SHOW_TIME);
                m_failed_space.alpha = 1.0f-failed_show_rate;
                if(failed_show_rate <= 0.0f){
                    m_turn_state = TURN_FAILED_PROC;
                    m_failed_space.interactable = true;
                }
                break;
            case TURN_FAILED_PROC:
                Update_FailedProc();
                break;
            case TURN_FAILED_HIDE:
                float failed_hide_rate = Mathf.Clamp01((m_end_time - Time.time) / FAILED_HIDE_TIME);
                m_failed_space.alpha = failed_hide_rate;
                if(failed_hide_rate <= 0.0f){
                    // TURN_AFTER is set before Quit so no later frame re-enters this case.
                    m_turn_state = TURN_AFTER;
                    Application.Quit();
                }
                break;
            case TURN_NEXT_SCENE:
                {
                    // Moving to TURN_AFTER first makes this case run once, even though the loading
                    // sequence lasts several frames.
                    m_turn_state = TURN_AFTER;

                    SetCanvasActive(false);
                    LoadingManager loader = Util.GetSingletonObjectComponent<LoadingManager>();
                    // The count of 1 given to SetAction matches the single AddProgress call in
                    // ChangeNextScene.
                    loader.InitAction(false, true);
                    loader.SetAction(ChangeNextScene, 1);
                    loader.LoadStart();
                }
                break;
            case TURN_BACK_LOGO:
                {
                    // Reached when the player declines the download; ChangeLogoScene unloads the
                    // DownLoad scene and restarts the logo sequence.
                    m_turn_state = TURN_AFTER;

                    SetCanvasActive(false);
                    LoadingManager loader = Util.GetSingletonObjectComponent<LoadingManager>();
                    loader.InitAction(false, false);
                    loader.SetAction(ChangeLogoScene, 1);
                    loader.LoadStart();
                }
                break;
            case TURN_AFTER:
                break;
            }
            break;
        }
    }

    /// <summary>
    /// Waits for Addressables initialisation and the Unity cache, then marks each label as needing
    /// download unless one of its dependency locations matches a cached bundle version. Example: a
    /// location id ending in texture_assets_all_H.bundle gives bundle_str texture_assets_all_H and
    /// bundle_name H, and the label counts as present if GetCachedVersions for texture_assets_all_H
    /// returns a hash whose string is H.
    /// </summary>
    private IEnumerator NeedCheckAsync()
    {
        while(Addressables.CheckInitializeIsDone() == false)
        {
            yield return null;
        }
        while(Caching.ready == false)
        {
            yield return null;
        }
        Cache cache = Caching.currentCacheForWriting;
        if(TOTAL_LIMIT_SIZE <= cache.spaceOccupied)
        {
            Caching.ClearCache();
        }
        m_dl_index_list.Clear();
        for(int i=0; i<LABEL_LENGTH; i++){
            var check_res = Addressables.PreloadDependenciesCount_2(LABEL_LIST[i], null);
            // A null location list counts as not cached.
            if(check_res == null){
                m_dl_index_list.Add(i);
            }else{
                bool exist = false;
                foreach(var dl_obj in check_res){
                    string cache_url = dl_obj.InternalId;
                    foreach(var check_url in CACHE_LIST){
                        // Ids containing none of the prefixes are skipped; one matching location
                        // is enough for the whole label.
                        if(cache_url.IndexOf(check_url) < 0){ continue; }
                        string bundle_str = cache_url.Substring(cache_url.IndexOf(check_url));
                        bundle_str = bundle_str.Replace(".bundle",string.Empty);
                        // Adding 5 skips the five characters of _all_.
                        string bundle_name = bundle_str.Substring(bundle_str.IndexOf("_all_")+5);
                        List<Hash128> cache_versions = new List<Hash128>();
                        Caching.GetCachedVersions(bundle_str,cache_versions);
                        if(cache_versions != null)
                        {
                            foreach(var v in cache_versions)
                            {
                                if(bundle_name == v.ToString())
                                {
                                    exist = true;
                                    break;
                                }
                            }
                        }
                        // Leaves both loops as soon as one match is found.
                        if(exist == true){ break; }
                    }
                    if(exist == true){ break; }
                }

                if(exist == false){
                    m_dl_index_list.Add(i);
                }
            }
        }
        // With nothing missing the UI stays hidden and the scene goes straight to TURN_NEXT_SCENE;
        // this also means LoadProcAsync only runs with at least one index, so its 1.0f/length
        // never divides by zero.
        if(0 < m_dl_index_list.Count){
            SetCanvasActive(true);
            m_check_space.gameObject.SetActive(false);
            m_failed_space.gameObject.SetActive(false);
            m_loading_space.gameObject.SetActive(false);
            m_turn_state = TURN_CHECK_WAIT;
            m_end_time = Time.time + WAIT_TIME;
        }else{
            m_turn_state = TURN_NEXT_SCENE;
        }
    }

    /// <summary>
    /// Polled each frame while the check panel is interactive. The pad's cross button is passed to
    /// UIManager as a click on the cancel button; Menu_Common_Yse fades the panel out toward
    /// downloading, and Menu_Common_No returns to the logo scene without downloading.
    /// </summary>
    private void Update_CheckProc()
    {
        if(m_hard != null){
            m_hard.RequestProc(CUR_KIND_CHECK, BTN_KIND_CHECK,false,false);
        }
        if(GamePadController.PUSH_CROSS_ONE() == true && m_check_cancel_btn != null){
            UIManager.RequestBtnClick(m_check_cancel_btn);
        }
        int action = SingletonMonoBehaviour<UIManager>.Instance.GetButtonEvent( eButtonActionType.Unique );
        switch( ( eButtonUniqueType )action )
        {
            case eButtonUniqueType.Menu_Common_Yse:
                // Interaction is disabled at once so a second press cannot fire during the
                // fade-out.
                m_check_space.interactable = false;
                m_turn_state = TURN_CHECK_HIDE;
                m_end_time = Time.time + CHECK_HIDE_TIME;
            break;
            case eButtonUniqueType.Menu_Common_No:
                m_turn_state = TURN_BACK_LOGO;
            break;
        }
    }

    /// <summary>
    /// Either result starts the loading panel's fade-out, and TURN_LOAD_HIDE then branches on the
    /// same m_load_state value.
    /// </summary>
    private void Updae_LoadProc()
    {
        switch(m_load_state)
        {
        case LOAD_STATE_NONE:
            break;
        case LOAD_STATE_SUCCESS:
        case LOAD_STATE_FAILED:
            m_turn_state = TURN_LOAD_HIDE;
            m_end_time = Time.time + LOAD_HIDE_TIME;
            break;
        }
    }

    /// <summary>
    /// Downloads each pending label in order, giving each an equal slice of the bar and stopping at
    /// the first failure, so later labels are not attempted. Example: with 4 labels one_pg is 0.25,
    /// and label i=2 at 40% gives 0.5 + 0.1 = 0.6, shown as 60%.
    /// </summary>
    private IEnumerator LoadProcAsync()
    {
        m_load_state = LOAD_STATE_NONE;
        int length = m_dl_index_list.Count;
        var one_pg = 1.0f/length;
        var pg_temp = 0.0f;
        // Cache subdirectories are listed once; any I/O error leaves cache_dirs null and the
        // deletion step is skipped.
        string cache_dir_path = Caching.currentCacheForWriting.path;
        string[] cache_dirs = null;
        if(string.IsNullOrEmpty(cache_dir_path) == false){
            try{
                cache_dirs = Directory.GetDirectories( cache_dir_path );
            }catch{
                cache_dirs = null;
            }
        }
        for(int i=0; i<length; i++){
            var index = m_dl_index_list[i];
            // Before each label loads, every cache directory whose path contains that label's
            // prefix is deleted, with errors ignored.
            if(cache_dirs != null){
                foreach(var dir in cache_dirs)
                {
                    if(string.IsNullOrEmpty(dir) == true){ continue; }
                    if(dir.IndexOf(CACHE_LIST[index]) < 0){ continue; }
                    try{
                        Directory.Delete(dir, true);
                    }catch{}
                }
            }
            bool result_success = false;
            var progress = Addressables.PreloadDependencies(LABEL_LIST[index],
                                                            null);
            // Success needs a non-null result list with no null entries; the loop stops at the
            // first null, leaving check_count below Count. Count 3 with entry 1 null gives
            // check_count 1, a failure; an empty list gives 0 <= 0, a success.
            progress.Completed += (res) =>
            {
                if(res.Result == null){ return; }
                int check_count = 0;
                for(check_count=0; check_count<res.Result.Count; check_count++){
                    if(res.Result[check_count] == null){ break; }
                }
                if(res.Result.Count <= check_count){
                    result_success = true;
                }
            };
            // result_success is read after this loop, so the Completed handler has to have run by
            // the time MoveNext returns false.
            while(progress.MoveNext())
            {
                var temp = i*one_pg + progress.PercentComplete*one_pg;
                // pg_temp keeps the bar and text from moving backwards if PercentComplete drops.
                if(pg_temp < temp){
                    pg_temp = temp;
                    SetProgressUI(temp);
                }
                yield return null;
            }
            if(result_success == true){
                // Snaps the bar to the end of this label's slice.
                SetProgressUI(i*one_pg + one_pg);
            }else{
                m_load_state = LOAD_STATE_FAILED;
                yield break;
            }
        }
        m_load_state = LOAD_STATE_SUCCESS;
    }

    private void SetProgressUI(float _rate)
    {
        SetProgressText(_rate);
        SetProgressBar(_rate);
    }

    /// <summary>
    /// Truncates to a whole percent and clamps it, so 0.999 shows 99% and a rate above 1 still
    /// shows 100%.
    /// </summary>
    private void SetProgressText(float _rate)
    {
        int pg = (int)(_rate * WIFI_RECOMMEND_LINE);
        pg = Mathf.Clamp(pg, 0, 100);
        m_pg_text.text = pg+"%";
    }

    /// <summary>
    /// The bar's width is the parent's width times the rate, clamped to the parent width; its
    /// height is kept.
    /// </summary>
    private void SetProgressBar(float _rate)
    {
        float base_width = m_gauge.transform.parent.GetComponent<RectTransform>().sizeDelta.x;
        m_gauge.sizeDelta = new Vector2(Mathf.Clamp(base_width*_rate,0,base_width),m_gauge.sizeDelta.y);
    }

    /// <summary>
    /// Only Menu_Common_Yse is handled: it disables the panel and starts the fade-out that ends in
    /// Application.Quit. The cross button is passed on as a click on m_failed_btn.
    /// </summary>
    private void Update_FailedProc()
    {
        if(m_hard != null){
            m_hard.RequestProc(CUR_KIND_FAILED,BTN_KIND_FAILED,false,false);
        }
        if(GamePadController.PUSH_CROSS_ONE() == true && m_failed_btn != null){
            UIManager.RequestBtnClick(m_failed_btn);
        }
        int action = SingletonMonoBehaviour<UIManager>.Instance.GetButtonEvent( eButtonActionType.Unique );
        switch( ( eButtonUniqueType )action )
        {
            case eButtonUniqueType.Menu_Common_Yse:
                m_failed_space.interactable = false;
                m_turn_state = TURN_FAILED_HIDE;
                m_end_time = Time.time + FAILED_HIDE_TIME;
            break;
        }
    }

    /// <summary>
    /// Run by LoadingManager: passes the scene change's progress values through, then adds the
    /// single step declared in SetAction.
    /// </summary>
    private IEnumerator<float> ChangeNextScene()
    {
        LoadingManager load = Util.GetSingletonObjectComponent<LoadingManager>();

        var progress = SingletonMonoBehaviour<UserSceneManager>.Instance.ChangeSceneAsync(eUserSceneKind.Init);
        while(progress.MoveNext()){ yield return progress.Current; }
        load.AddProgress();
    }

    /// <summary>
    /// Unloads the DownLoad scene, then yields -1 each frame until UserSceneManager returns a
    /// LogoScene, and asks it to restart.
    /// </summary>
    private IEnumerator<float> ChangeLogoScene()
    {
        LoadingManager load = Util.GetSingletonObjectComponent<LoadingManager>();

        var progress = SingletonMonoBehaviour<UserSceneManager>.Instance.UnloadSceneAsync(eUserSceneKind.DownLoad);
        while( progress.MoveNext() ){ yield return progress.Current; }
        load.AddProgress();
        LogoScene logo = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<LogoScene>();
        while(logo == null){
            yield return -1; 
            logo = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<LogoScene>();
        }
        logo.RequestReStart();
    }

    /// <summary>
    /// Calls to this method are removed at compile time unless BUILD_TYPE_DEBUG is defined.
    /// </summary>
    [System.Diagnostics.Conditional( "BUILD_TYPE_DEBUG" )]
    private void Log(System.Object _message)
    {
        Debug.Log(_message);
    }
}
