/*
 * Runs the game's first full load behind LoadingManager. One frame after start it registers
 * ChangeScene with a step count. ChangeScene then preloads the seven download labels, loads
 * ScriptableObject data, attaches manager components, loads the data tables, initialises and loads
 * the save data, and switches to the Title scene. Each step calls AddProgress once and yields, so
 * the count passed to SetAction is tied to those calls. ManagerLoading has to run before
 * DataListLoading, which reads the LoadDataManager that ManagerLoading adds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.AddressableAssets;

public class InitScene : BaseScene
{
    private const int TURN_INIT   = 0;
    private const int TURN_SCENE_CHANGE   = 1;
    private const int TURN_OTHER   = 2;

    private void Start()
    {
        BaseInitialize(0,0,0,0);
        m_turn_state = TURN_INIT;
    }

    private void Update()
    {
        if(IsNowSceneChange() == true) { return; }

        // One state per frame: TURN_INIT only moves on, so SetLoadData runs on the second Update
        // and TURN_OTHER then idles.
        while(true){
            switch(m_turn_state){
            case TURN_INIT:
                m_turn_state = TURN_SCENE_CHANGE;
                break;
            case TURN_SCENE_CHANGE:

                SetLoadData();
                m_turn_state = TURN_OTHER;
                break;
            case TURN_OTHER:
                break;
            }
            break;
        }

    }

    private void SetLoadData()
    {
        // The commented terms match the AddProgress calls in ChangeScene and its helpers: 7 in the
        // preload loop, 1 after LoadData, 13 in ManagerLoading, 23 in DataListLoading and 1 after
        // the save load. The total here is 1+7+1+13+23+1+9 = 55, so a step added with its own
        // AddProgress means raising the matching term.
        int length = 1;
        length += DLScene.LABEL_LENGTH;              //7：DL時一時アクセス
        ++length;                                    //1：ScriptableObject初期化
        length += 13;                                //13：マネージャー初期化
        length += 23;                                //23：データ読込
        ++length;                                    //1：セーブデータ初期化
        length += 9;
        
        LoadingManager loader = Util.GetSingletonObjectComponent<LoadingManager>();
        loader.InitAction(true);
        loader.SetAction(ChangeScene, length);
        loader.LoadStart();
    }

    /// <summary>
    /// Steps run strictly in order; -1 is yielded between steps, while the Current values of nested
    /// enumerators are passed through.
    /// </summary>
    private IEnumerator<float> ChangeScene()
    {
        LoadingManager load = Util.GetSingletonObjectComponent<LoadingManager>();

        //ライセンス認証
        PriritecLicence.Initialize();

        // Each label's dependencies are preloaded one after another, with one progress step per
        // label.
        for(int i=0; i<DLScene.LABEL_LENGTH; i++){
            var aa_pg = Addressables.PreloadDependencies(DLScene.LABEL_LIST[i], null);
            while(aa_pg.MoveNext()){ yield return -1; }
            load.AddProgress();
        }

        //データ初期化
        var data_sys = Util.GetScriptableObjectList();
        data_sys.LoadData();
        load.AddProgress();
        yield return -1;

        var progress = ManagerLoading();
        while( progress.MoveNext() ){ yield return progress.Current;}
        var progress2 = DataListLoading();
        while( progress2.MoveNext() ){ yield return progress2.Current;}

        //セーブデータ初期化
        var save = SingletonMonoBehaviour<SaveDataManager>.Instance;
        save.Private_AllInitialize(false);
        // Exceptions from the save load are swallowed, so a failing load still adds its step and
        // continues to the Title scene.
        try{
            save.SaveLoadProc(false, SaveDataManager.eLoadKindCategory.ALL, false);
        }catch{
        }
        load.AddProgress();
        yield return -1;

        LocalNotification.NotificationOK();

        // The fade colour is set to black before the Title scene change starts.
        var fade = SingletonMonoBehaviour<FadeManager>.Instance;
        fade.SetFadeColor(Color.black);
        fade.FadeIn(0.0f);

        UserSceneManager m_scene = SingletonMonoBehaviour<UserSceneManager>.Instance;
        var progress4 = m_scene.ChangeSceneAsync(eUserSceneKind.Title);
        while( progress4.MoveNext() ){ yield return progress4.Current;}
        load.AddProgress();
    }

    /// <summary>
    /// Adds manager components to the singleton root one per frame. LoadDataManager and
    /// CacheManager share a step, so 14 components make 13 AddProgress calls, matching the 13 term
    /// in SetLoadData; UtilUI_Initialize runs last without a step.
    /// </summary>
    private IEnumerator<float> ManagerLoading()
    {
        GameObject obj = Util.GetSingletonObjectRoot();
        LoadingManager load = Util.GetSingletonObjectComponent<LoadingManager>();
    
        obj.AddComponent<FPSManager>();
        load.AddProgress();
        yield return -1;

        obj.AddComponent<BelraLor_System>();
        load.AddProgress();
        yield return -1;

        obj.AddComponent<EventManager>();
        load.AddProgress();
        yield return -1;

        obj.AddComponent<MessageManager>();
        load.AddProgress();
        yield return -1;

        obj.AddComponent<MultiTouchManager>();
        load.AddProgress();
        yield return -1;

        obj.AddComponent<FadeManager>();
        load.AddProgress();
        yield return -1;

        obj.AddComponent<LoadDataManager>();
        
        obj.AddComponent<CacheManager>();
        load.AddProgress();
        yield return -1;

        obj.AddComponent<CharacterManager>();
        load.AddProgress();
        yield return -1;

        obj.AddComponent<ObjectLayerManager>();
        load.AddProgress();
        yield return -1;        

        obj.AddComponent<FlashManager>();
        load.AddProgress();
        yield return -1;  

        obj.AddComponent<SS6_EffectManager>();
        load.AddProgress();
        yield return -1;  

        obj.AddComponent<MaterialManager>();
        load.AddProgress();
        yield return -1;

        //課金機能
        obj.AddComponent<PriritecBilling>();
        load.AddProgress();
        yield return -1;
        

        //ユーティリティ用UI初期化
        var m_ui = SingletonMonoBehaviour<UIManager>.Instance;
        m_ui.UtilUI_Initialize();
    }

    /// <summary>
    /// Loads 23 data tables by name, one table and one progress step per frame, matching the 23
    /// term in SetLoadData.
    /// </summary>
    private IEnumerator<float> DataListLoading(){
        LoadingManager load = Util.GetSingletonObjectComponent<LoadingManager>();
        LoadDataManager data = SingletonMonoBehaviour<LoadDataManager>.Instance;
        
        //会話
        data.LoadDataEvent("TALK_ID");
        load.AddProgress();
        yield return -1;

        data.LoadDataEvent("PASSIVE");
        load.AddProgress();
        yield return -1;

        data.LoadDataEvent("SKILL");
        load.AddProgress();
        yield return -1;

        data.LoadDataEvent("EXP");
        load.AddProgress();
        yield return -1;

        data.LoadDataEvent("WEAPON");
        load.AddProgress();
        yield return -1;

        data.LoadDataEvent("ARMOR");
        load.AddProgress();
        yield return -1;

        data.LoadDataEvent("RING");
        load.AddProgress();
        yield return -1;

        data.LoadDataEvent("MATERIAL");
        load.AddProgress();
        yield return -1;

        data.LoadDataEvent("CHARA_STATUS");
        load.AddProgress();
        yield return -1;

        data.LoadDataEvent("GROW");
        load.AddProgress();
        yield return -1;

        data.LoadDataEvent("QUEST");
        load.AddProgress();
        yield return -1;

        data.LoadDataEvent("ENCOUNT");
        load.AddProgress();
        yield return -1;

        data.LoadDataEvent("EFFECT");
        load.AddProgress();
        yield return -1;

        data.LoadDataEvent("ENEMY");
        load.AddProgress();
        yield return -1;

        data.LoadDataEvent("MAP_DATA");
        load.AddProgress();
        yield return -1;

        data.LoadDataEvent("MAP_TEXT");
        load.AddProgress();
        yield return -1;

        data.LoadDataEvent("MAP_EFF");
        load.AddProgress();
        yield return -1;

        data.LoadDataEvent("SHOP");
        load.AddProgress();
        yield return -1;

        data.LoadDataEvent("TREASURE");
        load.AddProgress();
        yield return -1;

        //スキル習得
        data.LoadDataEvent("LEARN_SKILL");
        load.AddProgress();
        yield return -1;

        //パッシブ習得
        data.LoadDataEvent("LEARN_PASSIVE");
        load.AddProgress();
        yield return -1;

        //移動ポイント
        data.LoadDataEvent("WARP");
        load.AddProgress();
        yield return -1;

        //マップアイコン
        data.LoadDataEvent("MAP_ICON");
        load.AddProgress();
        yield return -1;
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
