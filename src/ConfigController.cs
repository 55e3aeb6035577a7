/*
 * Drives the two-tab configuration menu: a game tab of audio, input, talk-speed, minimap, pad and
 * low-mode settings, and a second tab with title return, version text, external pages and language
 * choice. Initialize fills both tabs from SaveDataManager and starts a fade, and the caller then
 * calls MainProc once per frame. MainProc first runs the fade and layout steps, then a
 * confirmation dialog if one is open, and otherwise passes input to Game_MainProc or
 * Other_MainProc according to m_proc_kind. Setting changes are written straight to
 * SaveDataManager, and the optional data-change callback runs after each slider update.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// CpnCtrl_Config
/// </summary>
public class ConfigController : MonoBehaviour
{
    // system_var
    private const int   CUR_KIND_GAME = 0, CUR_KIND_OTHER = 1, CUR_KIND_CEHCK = 2;
    /// <summary>
    /// Cursor group ids passed to m_hard.StartCursor and RequestProc; the dialog group is also
    /// passed as the first RequestProc argument in Check_MainProc.
    /// </summary>
    private const int   BTN_KIND_GAME = 0, BTN_KIND_OTHER = 1, BTN_KIND_CEHCK = 2;
    /// <summary>
    /// Values of m_proc_kind, which pick the tab whose handler MainProc calls.
    /// </summary>
    private const int   PROC_KIND_GAME = 0, PROC_KIND_OTHER = 1;
    /// <summary>
    /// Child paths resolved with Transform.Find under this object; UPDATE_GUIDE is resolved under
    /// each scroll view instead.
    /// </summary>
    private const string    BACK_BTN = "Panel_BackBtn/BacKButton", TAB_L_BTN = "data_space/arrow_space/Left", TAB_R_BTN = "data_space/arrow_space/Right", BACK_HIDE = "BackHideFilter", UPDATE_GUIDE = "Content/update_guide";
    /// <summary>
    /// Durations handed to FadeManager for the opening fade and the second fade that follows it.
    /// </summary>
    private const float FADE_OUT_TIME = 0.15f;
    private const float FADE_IN_TIME = 0.15f;
    // insp
    [SerializeField] private ScrollRectCustom m_gameSpace = null;
    [SerializeField] private ScrollRectCustom m_otherSpace = null;
    /// <summary>
    /// Root of the confirmation dialog; Check_SetActive shows or hides it.
    /// </summary>
    [SerializeField] private GameObject m_checkSpace = null;
    /// <summary>
    /// These guide rectangles are passed in top/bottom pairs to NodeShowPosMove_UseGuide when the
    /// cursor moves within the game tab; the other-tab set below is used the same way.
    /// </summary>
    [SerializeField] private RectTransform m_gameScrollGuideT = null;
    [SerializeField] private RectTransform m_gameScrollGuideB = null;
    [SerializeField] private RectTransform m_gameCursorGuideT= null;
    [SerializeField] private RectTransform m_gameCursorGuideB= null;
    [SerializeField] private RectTransform m_otherScrollGuideT= null;
    [SerializeField] private RectTransform m_otherScrollGuideB= null;
    [SerializeField] private RectTransform m_otherCursorGuideT= null;
    [SerializeField] private RectTransform m_otherCursorGuideB= null;
    // work
    private int m_proc_kind = 0;
    /// <summary>
    /// 0 while the game tab is shown, 1 for the other tab; compared against the tab events to skip
    /// switching to the tab already open.
    /// </summary>
    private int m_tab_count = 0;
    /// <summary>
    /// True while the dialog is open; Check_MainProc then takes every frame's input.
    /// </summary>
    private bool m_check_proc = false;
    /// <summary>
    /// Which UI_KIND opened the dialog, or -1 after it is closed; Other_CheckWindowProc branches on
    /// it.
    /// </summary>
    private int m_check_kind = -1;
    /// <summary>
    /// Fetched from this object on the first Initialize and reused after that.
    /// </summary>
    private HardkeyCursolEntry m_hard = null;
    /// <summary>
    /// Caller callbacks; all three are cleared by RequestDestroy so none runs after teardown.
    /// </summary>
    private Action  m_func_back = null;
    private Action  m_func_data_change = null;
    private Action  m_func_title_back = null;
    /// <summary>
    /// While true MainProc only advances the fade and returns, so menu input is ignored.
    /// </summary>
    private bool    m_fade_proc = false;
    /// <summary>
    /// Countdown of layout steps run by UpdateScroll before the fade may finish; Initialize sets it
    /// to 2.
    /// </summary>
    private int     m_fade_remove_permit = 0;


    //----------------------------------------------------------
    private void Check_SetActive(bool _active, int _kind = -1, string _text = "", string _confirm = "", string _cancel = "")
    {
        // Opening stores the requesting kind; closing resets it to -1 through the default
        // argument.
        m_check_proc = _active;
        m_check_kind = _kind;

        // The texts and cursor are only set when opening, so closing just hides the root and
        // returns.
        m_checkSpace.SetActive(_active);
        if( false == _active ) return;

        // The labels are found by tag each time, so the dialog must be active before these
        // lookups.
        GameObject.FindGameObjectWithTag("Menu/Config/Check/Text").GetComponent<Text>().text = _text;
        GameObject.FindGameObjectWithTag("Menu/Config/Check/Confirm").GetComponent<Text>().text = _confirm;
        GameObject.FindGameObjectWithTag("Menu/Config/Check/Cancel").GetComponent<Text>().text = _cancel;

        // Moves hardware-key navigation to the dialog's buttons.
        m_hard.StartCursor(BTN_KIND_CEHCK, false);
        
        return;
    }

    private bool Check_MainProc()
    {
        // Returning false lets MainProc go on to the tab handlers; while the dialog is open this
        // returns true, so tab input is skipped.
        if( false == m_check_proc ) return false;

        // Runs cursor movement for the dialog group only; the returned index is not used here.
        m_hard.RequestProc(CUR_KIND_CEHCK, BTN_KIND_CEHCK, false, false);
        // The gamepad cross button clicks the back button, which arrives below as Menu_Back and
        // closes the dialog.
        if( true == GamePadController.PUSH_CROSS_ONE() ) UIManager.RequestBtnClick(GetBackBtn());

        // Unique button events from UIManager are read here; any other value is ignored and the
        // dialog stays open.
        switch( (eButtonUniqueType)SingletonMonoBehaviour<UIManager>.Instance.GetButtonEvent(eButtonActionType.Unique, false) )
        {
        case eButtonUniqueType.Menu_Back:
        case eButtonUniqueType.Menu_Common_No:
            Check_SetActive(false);
            break;

        // A yes answer is acted on only while the other tab is current; in the game-tab case
        // nothing happens and the dialog stays open.
        case eButtonUniqueType.Menu_Common_Yse:
            switch( m_proc_kind )
            {
            case PROC_KIND_GAME:    break;
            case PROC_KIND_OTHER:   Other_CheckWindowProc();    break;
            }
            break;
        }

        // Returns true even on the frame the dialog closed, so tab input starts on the next frame.
        return true;
    }

    //----------------------------------------------------------
    public void Initialize(Action _func_back, Action _func_data_change = null, Action _func_title_back = null)
    {
        // The panel starts fully transparent; MainProc raises it to 1 once the first fade has
        // completed.
        CanvasGroup component_obj = base.gameObject.GetComponent<CanvasGroup>();
        component_obj.alpha = 0.0f;

        // Together these make MainProc run two UpdateScroll steps and then the fade sequence
        // before input is accepted.
        m_fade_proc = true;
        m_fade_remove_permit = 2;
        SingletonMonoBehaviour<FadeManager>.Instance.SetFadeColor( Color.black );
        SingletonMonoBehaviour<FadeManager>.Instance.FadeIn(FADE_OUT_TIME);

        // UI events stay off until MainProc clears m_fade_proc after the second fade.
        SingletonMonoBehaviour<UIManager>.Instance.SetEventSystemEnable(false);

        // Without a title-back callback the backdrop image's alpha is doubled (for example 0.3
        // becomes 0.6); with one it is made fully transparent.
        if( null == _func_title_back )
        {
            Image image_obj = base.gameObject.transform.Find(BACK_HIDE).GetComponent<Image>();
            image_obj.SetAlpha(image_obj.color.a*2.0f);
        }
        else
        {
            Image image_obj = base.gameObject.transform.Find(BACK_HIDE).GetComponent<Image>();
            image_obj.SetAlpha(0.0f);
        }

        // Taken from the same GameObject, so the component must be attached next to this
        // controller.
        if( null == m_hard ){ m_hard = base.gameObject.GetComponent<HardkeyCursolEntry>(); }
        m_hard.Initialize();

        // The back callback may be null; every call site checks for null before invoking.
        m_func_back         = _func_back;
        m_func_data_change  = _func_data_change;
        m_func_title_back   = _func_title_back;

        // 表示開始
        Game_Initialize(true);
        // Both tabs are filled with their initialize flag set, so both scroll views are active and
        // m_proc_kind ends as PROC_KIND_OTHER; UpdateScroll later hides the other tab and shows
        // the game tab.
        Other_Initialize(true);

        // Makes sure the dialog starts hidden and m_check_kind is -1.
        Check_SetActive(false);


        // Game tab is index 0; must agree with the game tab being the one UpdateScroll shows.
        m_tab_count = 0;    //ゲーム設定>その他の切り替えタブ管理用

        return;
    }

    //----------------------------------------------------------
    void UpdateScroll()
    {
        // SetActive receives (!active == true), which is !active, so each guide found is toggled
        // once.
        bool flag = true;
        switch (m_fade_remove_permit)
        {
            // First layout step, run while the permit is 2.
            case 2:
                {
                    var guide = m_gameSpace.gameObject.transform.Find(UPDATE_GUIDE);
                    if(guide != null)
                    {
                        guide.gameObject.SetActive(!guide.gameObject.activeInHierarchy == flag);
                    }
                    guide = null;

                    guide = m_otherSpace.gameObject.transform.Find(UPDATE_GUIDE);
                    if (guide != null)
                    {
                        guide.gameObject.SetActive(!guide.gameObject.activeInHierarchy == flag);
                    }
                    break;
                }
            // Second step: if either content height is still below 1, layout has not produced
            // sizes yet, so it returns without decrementing and retries on the next frame.
            case 1:
                if(m_gameSpace.content.sizeDelta.y < 1 || m_otherSpace.content.sizeDelta.y < 1) { return; }
                // Scrolling is turned on only when content is taller than the viewport; for
                // example a 600-high view with 900 of content scrolls, with 400 it does not.
                m_gameSpace.vertical = (((RectTransform)m_gameSpace.transform).sizeDelta.y < m_gameSpace.content.sizeDelta.y);    // まだスクロール表示ではないスクロールビューの場合はスクロール不可にする
                m_otherSpace.vertical = (((RectTransform)m_otherSpace.transform).sizeDelta.y < m_otherSpace.content.sizeDelta.y);   // まだスクロール表示ではないスクロールビューの場合はスクロール不可にする

                // Hides the other tab and shows the game tab without refilling it, leaving
                // m_proc_kind at PROC_KIND_GAME.
                Other_SetDisable();
                Game_Initialize(false);
                break;
        }
        // Step 2 always reaches this; step 1 only reaches it once both sizes are measured, so the
        // permit never drops below 0 here.
        m_fade_remove_permit--;
    }
    //----------------------------------------------------------
    public bool MainProc()
    {
        // フェード中は操作不可
        if( true == m_fade_proc )
        {
            // Layout steps come first; the fade result is not checked until the permit reaches 0.
            if(m_fade_remove_permit > 0)
            {
                UpdateScroll();
                return true;
            }

            // While FadeManager still reports a fade, nothing changes and the frame is consumed.
            if( false == SingletonMonoBehaviour<FadeManager>.Instance.CheckNowFadeProc() )
            {
                CanvasGroup component_obj = base.gameObject.GetComponent<CanvasGroup>();
                // Alpha below 0.5 means only the first fade has ended: the panel is shown and the
                // second fade starts; when that one ends alpha is 1, so the else branch ends the
                // fade phase.
                if( 0.5f > component_obj.alpha )
                {
                    component_obj.alpha = 1.0f;
                    SingletonMonoBehaviour<FadeManager>.Instance.SetFadeColor( Color.black );
                    SingletonMonoBehaviour<FadeManager>.Instance.FadeOut(FADE_IN_TIME);
                }
                else
                {
                    // Input returns only here, after both fades have finished.
                    m_fade_proc = false;
                    SingletonMonoBehaviour<UIManager>.Instance.SetEventSystemEnable(true);
                }
            }
            return true;
        }

        // An open dialog takes the whole frame.
        if( true == Check_MainProc() ) return true;

        // Only the current tab's handler runs; each returns false only after handling Menu_Back.
        switch( m_proc_kind )
        {
        case PROC_KIND_GAME:    return Game_MainProc();
        case PROC_KIND_OTHER:   return Other_MainProc();
        }

        return true;
    }

    //----------------------------------------------------------
    private void OnDestroy()
    {
        // Clearing the callbacks on destroy means nothing calls back into the owner after this
        // object is gone.
        RequestDestroy();
    }

    //----------------------------------------------------------
    public void RequestDestroy()
    {
        // Also public so an owner can drop the callbacks before destroying this object.
        m_func_back         = null;
        m_func_data_change  = null;
        m_func_title_back   = null;

        return;
    }

    //----------------------------------------------------------
    private GameObject GetBackBtn()
    {
        // Throws if the path is absent, since .gameObject is read on the Find result without a
        // check.
        return base.gameObject.transform.Find(BACK_BTN).gameObject;
    }

    private GameObject GetTabLeftBtn()
    {
        return base.gameObject.transform.Find(TAB_L_BTN).gameObject;
    }

    private GameObject GetTabRightBtn()
    {
        return base.gameObject.transform.Find(TAB_R_BTN).gameObject;
    }

    //----------------------------------------------------------
    private void  Util_ButtonSwitch(string _tag, bool _initialize, int _kind, Action<int> _set_method, Func<int> _get_method)
    {
        // Finds the button group by tag and forwards to the GameObject overload.
        Util_ButtonSwitch(GameObject.FindGameObjectWithTag(_tag), _initialize, _kind, _set_method, _get_method);
    }

    private void  Util_ButtonSwitch(GameObject _obj, bool _initialize, int _kind, Action<int> _set_method, Func<int> _get_method)
    {
        // In update mode the stored value is compared first; the same choice returns without
        // saving or recoloring.
        if( false == _initialize )
        {
            // Only a different choice is written through the setter.
            if( _get_method() == _kind ) return;        // 代入。同じ値なら抜ける
            _set_method(_kind);
        }else{
            // In initialize mode _kind is ignored and the saved value picks the highlight, which
            // is why callers pass 0.
            _kind = _get_method();
        }

        // Recolors the group to match the value now saved.
        ButtonSwitch(_obj, _kind);

        return;
    }
    //----------------------------------------------------------
    private void  ButtonSwitch(GameObject _obj, int _select, int _prev_index = -1)
    {
        // With a previous index given, a repeat of the same choice is skipped; the default -1
        // always recolors.
        if( -1 != _prev_index && _select == _prev_index ) return;

        // Each ButtonController under the group is compared by its SelectIndex with the chosen
        // value.
        ButtonController[] buttons = _obj.GetComponentsInChildren<ButtonController>();
        if( null == buttons ) return;
        for(int i = 0, max = buttons.Length; i < max; i++)
        {
            Color color;
            // The chosen button's graphics turn white and the rest turn mid-grey (0.5, 0.5, 0.5).
            if( buttons[i].SelectIndex == _select )
            {
                color = Color.white;
            }else{
                color = new Color(0.5f, 0.5f, 0.5f);
            }


            Graphic[] graphics = null;
            graphics = buttons[i].GetComponentsInChildren<Graphic>();
            if( null == graphics ) continue;

            for(int j = 0, max_2 = graphics.Length; j < max_2; j++)
            {
                graphics[j].color = color;
            }
        }
        
        return;
    }

    //----------------------------------------------------------
    private void RequestChangeTab(string _tag, int _now, int _add, int _min, int _max)
    {
        // Index wraps around: with range 0..1, 1+1 becomes 0 and 0-1 becomes 1.
        _now += _add;
        // Only out-of-range results are replaced by the opposite end.
        if(     _now > _max ) _now = _min;
        else if(_now < _min ) _now = _max;

        // 現在開いてるタブを判定
        eButtonUniqueType type = (eButtonUniqueType)((int)eButtonUniqueType.Menu_Common_Tab_0 + _now);
        // The tab buttons are found under the tagged object; the target's unique type is
        // Menu_Common_Tab_0 offset by the index, so the Tab enum values must be consecutive.
        GameObject obj = GameObject.FindGameObjectWithTag(_tag);
        ButtonTabAnimation[] anims = obj.GetComponentsInChildren<ButtonTabAnimation>();
        for(int i = 0; i < anims.Length; i++)
        {
            // Only the first tab animation with the matching type is triggered; m_tab_count is not
            // changed here and changes only when a Tab_0/Tab_1 event is handled.
            if(anims[i].UniqueType == type)
            {
                anims[i].ButtonProcPlaySECancel();
                return;
            }
        }

        // Reached when no tab matches; nothing happens.
        return;
    }
    //----------------------------------------------------------
    //----------------------------------------------------------
    private void  Game_Initialize(bool _initialize)
    {
        // Runs in both modes: makes the game tab current, sets its header text and shows its
        // scroll view.
        m_proc_kind = PROC_KIND_GAME;
        GameObject.FindGameObjectWithTag("Menu/Config/Header/Text").GetComponent<Text>().text = LocaleTextNames.GetLocaleText(304);
        m_gameSpace.gameObject.SetActive(true);
        // The switch-only call stops here, leaving sliders and listeners as set up earlier and the
        // cursor group untouched.
        if( false == _initialize ) return;

        // 初期化処理
        SaveDataManager save_manager = SingletonMonoBehaviour<SaveDataManager>.Instance;
        // Each slider gets its listener before its value is set, so the listener already handles
        // changes after this point.
        Slider slider_bgm = GameObject.FindGameObjectWithTag("Menu/Config/Game/Audio/Bgm/Space").GetComponentInChildren<Slider>();
        slider_bgm.onValueChanged.AddListener(Game_BgmSlider);
        // The explicit handler call after assigning the value updates the label even when the
        // value did not change and so no change event fired.
        slider_bgm.value = save_manager.Sys_GetBgmVolume();
        Game_BgmSlider(slider_bgm.value);
        Game_BgmBtn(true, true);

        slider_bgm = GameObject.FindGameObjectWithTag("Menu/Config/Game/Audio/Se/Space").GetComponentInChildren<Slider>();
        slider_bgm.onValueChanged.AddListener(Game_SeSlider);
        slider_bgm.value = save_manager.Sys_GetSeVolume();
        Game_SeSlider(slider_bgm.value);
        Game_SeBtn(true, true);

        // Each option group highlights its saved value; the 0 argument is ignored in initialize
        // mode.
        Util_ButtonSwitch("Menu/Config/Game/Input/InputBtn",     true, 0,    save_manager.Sys_SetInputKind,  save_manager.Sys_GetInputKind);
        Util_ButtonSwitch("Menu/Config/Game/Input/PadBtn",       true, 0,   save_manager.Sys_SetPadKind,    save_manager.Sys_GetPadKind);
        Util_ButtonSwitch("Menu/Config/Game/Input/TouchBtn",     true, 0,   save_manager.Sys_SetTouchKind,    save_manager.Sys_GetTouchKind);

        Util_ButtonSwitch("Menu/Config/Game/Talk/TalkSpeedBtn",  true, 0,   save_manager.Sys_SetTalkSpeed,  save_manager.Sys_GetTalkSpeed);

        Util_ButtonSwitch("Menu/Config/Game/UI/MinimapSize",     true, 0,    save_manager.Sys_SetMinimapSize,    save_manager.Sys_GetMinimapSize);

        // Pad size and low-mode groups are found by path under the game scroll view, not by tag.
        Util_ButtonSwitch(m_gameSpace.gameObject.transform.Find(PAD_SIZE_BTN).gameObject,    true, 0,    save_manager.Sys_SetPadSize,    save_manager.Sys_GetPadSize);
        slider_bgm = GameObject.FindGameObjectWithTag("Menu/Config/Game/UI/MinimapAlphaSlider").GetComponent<Slider>();
        slider_bgm.onValueChanged.AddListener(Game_MapAlphaSlider);
        slider_bgm.value = save_manager.Sys_GetMinimapAlpha();
        Game_MapAlphaSlider(slider_bgm.value);

        slider_bgm = GameObject.FindGameObjectWithTag("Menu/Config/Game/UI/PadAlphaSlider").GetComponent<Slider>();
        slider_bgm.onValueChanged.AddListener(Game_PadAlphaSlider);
        slider_bgm.value = save_manager.Sys_GetPadAlpha();
        Game_PadAlphaSlider(slider_bgm.value);

        // Path lookups use the constants declared further down in the class.
        Util_ButtonSwitch(m_gameSpace.gameObject.transform.Find(LOW_MODE_BTN).gameObject,    true, 0,    save_manager.Sys_SetLowMode,    save_manager.Sys_GetLowMode);

        // カーソル初期化
        m_hard.StartCursor(BTN_KIND_GAME, false);

        return;
    }

    //----------------------------------------------------------
    private void  Game_SetDisable()
    {
        m_gameSpace.gameObject.SetActive(false);

        return;
    }

    //----------------------------------------------------------
    const int UI_KIND_BGM = 0, UI_KIND_SE = 1, UI_KIND_INPUT = 2, UI_KIND_INPUT_PAD = 3, UI_KIND_INPUT_TOUCH = 4, UI_KIND_TALK_SPEED = 5, UI_KIND_MINIMAP_SIZE = 6, UI_KIND_MINIMAP_ALPHA = 7, UI_KIND_PAD_ALPHA = 8, UI_KIND_PAD_SIZE = 9, UI_KIND_LOW_MODE = 10;
    /// <summary>
    /// Child paths under the game scroll view's transform.
    /// </summary>
    private const string GMAE_UI_SPACE = "Content/ui_space", PAD_SIZE_BTN = "Content/ui_space/pad_size/btn_space", GMAE_VIEW_SPACE = "Content/view_space", LOW_MODE_BTN = "Content/view_space/low_mode/btn_space";
    private const string GAME_INPUT_INPUT_SPACE = "Content/input_space/input_type", GAME_INPUT_PAD_SPACE = "Content/input_space/pad_type", GAME_UI_PAD_SIZE_SPACE = "Content/ui_space/pad_size", GAME_UI_PAD_ALPHA_SPACE = "Content/ui_space/pad_alpha_space";

    /// <summary>
    /// Handles one frame of game-tab input: cursor, then selection events grouped by UI_KIND, then
    /// gamepad shortcuts and unique events; returns false only after Menu_Back.
    /// </summary>
    private bool Game_MainProc()
    {
        // カーソル移動
        int now_index = m_hard.RequestProc(BTN_KIND_GAME, BTN_KIND_GAME, false, false);

        //----------------------------------------------------------
        if (0 <= now_index && now_index <= 3)
        {
            // Scroll-into-view with the guide rectangles runs only when the cursor index is 0
            // through 3.
            m_gameSpace.NodeShowPosMove_UseGuide(m_gameScrollGuideT, m_gameScrollGuideB, m_gameCursorGuideT, m_gameCursorGuideB);
        }

        //----------------------------------------------------------
        int kind_ui = SingletonMonoBehaviour<UIManager>.Instance.GetButtonEvent(eButtonActionType.Select, true);
        // -1 means no selection event this frame; otherwise the button group number picks the
        // setting.
        if( -1 != kind_ui )
        {
            SaveDataManager save_manager = SingletonMonoBehaviour<SaveDataManager>.Instance;
            // Group numbers must match the UI_KIND constants above.
            switch( SingletonMonoBehaviour<UIManager>.Instance.GetButtonGroup() )
            {
            case UI_KIND_BGM:
                switch( kind_ui )
                {
                // Events 10 and 11 step the slider by -10 and +10; the value change calls
                // Game_BgmSlider, which saves the result.
                case 10: case 11:   GameObject.FindGameObjectWithTag("Menu/Config/Game/Audio/Bgm/Space").GetComponentInChildren<Slider>().value += (kind_ui == 10) ? -1*10 : 1*10;   break;
                // Any other event is the mute toggle, and event 0 sets the mute flag to true.
                default: Game_BgmBtn(false, (kind_ui == 0));    break;
                }
                break;
            case UI_KIND_SE:
                switch( kind_ui )
                {
                case 10: case 11:   GameObject.FindGameObjectWithTag("Menu/Config/Game/Audio/Se/Space").GetComponentInChildren<Slider>().value += (kind_ui == 10) ? -1*10 : 1*10;   break;
                default: Game_SeBtn(false, (kind_ui == 0));    break;
                }
                break;
            case UI_KIND_INPUT:
                // Update mode: saves the chosen index and recolors only when it differs from the
                // stored one.
                Util_ButtonSwitch("Menu/Config/Game/Input/InputBtn",     false, kind_ui, save_manager.Sys_SetInputKind, save_manager.Sys_GetInputKind);
                break;
            case UI_KIND_INPUT_PAD:
                Util_ButtonSwitch("Menu/Config/Game/Input/PadBtn",       false, kind_ui, save_manager.Sys_SetPadKind, save_manager.Sys_GetPadKind);
                break;
            case UI_KIND_INPUT_TOUCH:
                Util_ButtonSwitch("Menu/Config/Game/Input/TouchBtn",     false, kind_ui, save_manager.Sys_SetTouchKind, save_manager.Sys_GetTouchKind);
                break;
            case UI_KIND_TALK_SPEED :
                Util_ButtonSwitch("Menu/Config/Game/Talk/TalkSpeedBtn",  false, kind_ui, save_manager.Sys_SetTalkSpeed, save_manager.Sys_GetTalkSpeed);
                break;
            case UI_KIND_MINIMAP_SIZE:
                Util_ButtonSwitch("Menu/Config/Game/UI/MinimapSize",     false, kind_ui, save_manager.Sys_SetMinimapSize, save_manager.Sys_GetMinimapSize);
                break;
            case UI_KIND_PAD_SIZE:
                // Same as the tag-based groups, but the object is found by path under the game
                // scroll view.
                Util_ButtonSwitch(m_gameSpace.gameObject.transform.Find(PAD_SIZE_BTN).gameObject,    false, kind_ui, save_manager.Sys_SetPadSize,    save_manager.Sys_GetPadSize);
                break;
            case UI_KIND_MINIMAP_ALPHA:
                switch( kind_ui )
                {
                case 10: case 11:   GameObject.FindGameObjectWithTag("Menu/Config/Game/UI/MinimapAlphaSlider").GetComponentInChildren<Slider>().value += (kind_ui == 10) ? -1*10 : 1*10;   break;
                }
                break;
            case UI_KIND_PAD_ALPHA:
                switch( kind_ui )
                {
                case 10: case 11:   GameObject.FindGameObjectWithTag("Menu/Config/Game/UI/PadAlphaSlider").GetComponentInChildren<Slider>().value += (kind_ui == 10) ? -1*10 : 1*10;   break;
                }
                break;

            case UI_KIND_LOW_MODE:
                Util_ButtonSwitch( m_gameSpace.gameObject.transform.Find(LOW_MODE_BTN).gameObject,    false, kind_ui, save_manager.Sys_SetLowMode, save_manager.Sys_GetLowMode);
                break;
            }

            // Clears the consumed event so the next frame does not handle it again.
            SingletonMonoBehaviour<UIManager>.Instance.ResetButtonData();
            return true;
        }

        // ゲームパッド
        if( true == GamePadController.PUSH_CROSS_ONE() ) UIManager.RequestBtnClick(GetBackBtn());
        // L1 and R1 click the left and right tab arrows, which come back as unique events below.
        if( true == GamePadController.PUSH_L1_ONE() )    UIManager.RequestBtnClick(GetTabLeftBtn());
        if( true == GamePadController.PUSH_R1_ONE() )    UIManager.RequestBtnClick(GetTabRightBtn());

        //----------------------------------------------------------
        int change_tab = -1;
        // Unique events cover back, next/previous arrows and direct tab selection.
        switch( (eButtonUniqueType)SingletonMonoBehaviour<UIManager>.Instance.GetButtonEvent(eButtonActionType.Unique, false) )
        {
        case eButtonUniqueType.Menu_Back:
                // The callback runs before false is returned.
                if( null != m_func_back ) m_func_back();
                return false;

        // Arrows only trigger the neighbouring tab button's animation; the tab switch itself
        // happens on the Tab_0/Tab_1 event.
        case eButtonUniqueType.Menu_Common_Next:        RequestChangeTab("Menu/Config/TabSpace", m_tab_count,  1, 0, 1);    return true;
        case eButtonUniqueType.Menu_Common_Prev:        RequestChangeTab("Menu/Config/TabSpace", m_tab_count, -1, 0, 1);    return true;
        case eButtonUniqueType.Menu_Common_Tab_0:       change_tab = 0; break;
        case eButtonUniqueType.Menu_Common_Tab_1:       change_tab = 1; break;
        }
        //----------------------------------------------------------
        if( -1 != change_tab )
        {
            // Choosing the tab already open does nothing.
            if( change_tab == m_tab_count )
            {
            }else{
                // Switching hides this tab and shows the other without refilling it.
                m_tab_count = change_tab;
                Game_SetDisable();
                Other_Initialize(false);
            }
        }

        return true;
    }

    private void Game_BgmSlider(float _val)
    {
        // Truncates then clamps, for example 42.7 gives 42 and 105 gives 100.
        int val = Mathf.Clamp((int)_val, 0, 100);

        // 音量変更
        GameObject.FindGameObjectWithTag("Menu/Config/Game/Audio/Bgm/Volume").GetComponent<Text>().text = LocaleTextNames.GetLocaleText(313).Replace("【音量】", val.ToString());
        // The value is saved on every slider change, then the owner is told through the optional
        // callback.
        SingletonMonoBehaviour<SaveDataManager>.Instance.Sys_SetBgmVolume(val);
        if( null != m_func_data_change ) m_func_data_change();

        return;
    }
    /// <summary>
    /// In update mode a mute value equal to the stored one returns early; in initialize mode the
    /// stored value is shown.
    /// </summary>
    private void Game_BgmBtn(bool _initialize, bool _active)
    {
        // ON/OFF
        SaveDataManager save_manager = SingletonMonoBehaviour<SaveDataManager>.Instance;
        if( false == _initialize )
        {
            if( save_manager.Sys_GetBgmMute() == _active ) return;      // 同じなら抜ける
            save_manager.Sys_SetBgmMute(_active);
        }else{
            _active = save_manager.Sys_GetBgmMute();
        }
        
        // When the mute flag is true, button 0 is highlighted and the volume bar is greyed; when
        // false, button 1 is highlighted and the bar is white.
        ButtonSwitch( GameObject.FindGameObjectWithTag("Menu/Config/Game/Audio/Bgm/Button"), (_active) ? 0 : 1 );
        GameObject.FindGameObjectWithTag("Menu/Config/Game/Audio/Bgm/Bar").GetComponent<Image>().SetColor( (_active) ? new Color(0.5f, 0.5f, 0.5f) : Color.white );

        return;
    }

    /// <summary>
    /// Same flow as Game_BgmSlider for the sound-effect volume.
    /// </summary>
    private void Game_SeSlider(float _val)
    {
        int val = Mathf.Clamp((int)_val, 0, 100);

        // 音量変更
        GameObject.FindGameObjectWithTag("Menu/Config/Game/Audio/Se/Volume").GetComponent<Text>().text = LocaleTextNames.GetLocaleText(313).Replace("【音量】", val.ToString());
        SingletonMonoBehaviour<SaveDataManager>.Instance.Sys_SetSeVolume(val);
        if( null != m_func_data_change) m_func_data_change();

        return;
    }
    /// <summary>
    /// Same flow as Game_BgmBtn for the sound-effect mute flag and its button and bar.
    /// </summary>
    private void Game_SeBtn(bool _initialize, bool _active)
    {
        // ON/OFF
        SaveDataManager save_manager = SingletonMonoBehaviour<SaveDataManager>.Instance;
        if( false == _initialize )
        {
            if( save_manager.Sys_GetSeMute() == _active ) return;      // 同じなら抜ける
            save_manager.Sys_SetSeMute(_active);
        }else{
            _active = save_manager.Sys_GetSeMute();
        }
        
        ButtonSwitch( GameObject.FindGameObjectWithTag("Menu/Config/Game/Audio/Se/Button"), (_active) ? 0 : 1 );
        GameObject.FindGameObjectWithTag("Menu/Config/Game/Audio/Se/Bar").GetComponent<Image>().SetColor( (_active) ? new Color(0.5f, 0.5f, 0.5f) : Color.white );

        return;
    }

    /// <summary>
    /// Clamps to 0..100, puts the number into the label's placeholder token, saves it and runs the
    /// data-change callback.
    /// </summary>
    private void Game_MapAlphaSlider(float _val)
    {
        int val = Mathf.Clamp((int)_val, 0, 100);

        GameObject.FindGameObjectWithTag("Menu/Config/Game/UI/MinimapAlphaVol").GetComponent<Text>().text = LocaleTextNames.GetLocaleText(331).Replace("【透明度】", val.ToString());
        SingletonMonoBehaviour<SaveDataManager>.Instance.Sys_SetMinimapAlpha(val);
        if (null != m_func_data_change) m_func_data_change();

        return;
    }

    /// <summary>
    /// Same flow as the minimap alpha slider, for the pad alpha setting.
    /// </summary>
    private void Game_PadAlphaSlider(float _val)
    {
        int val = Mathf.Clamp((int)_val, 0, 100);

        GameObject.FindGameObjectWithTag("Menu/Config/Game/UI/PadAlphaVol").GetComponent<Text>().text = LocaleTextNames.GetLocaleText(333).Replace("【透明度】", val.ToString());
        SingletonMonoBehaviour<SaveDataManager>.Instance.Sys_SetPadAlpha(val);
        if (null != m_func_data_change) m_func_data_change();

        return;
    }

    //----------------------------------------------------------
    //----------------------------------------------------------
    private void  Other_Initialize(bool _initialize)
    {
        // Runs in both modes: makes this tab current, sets the header text and shows its scroll
        // view.
        m_proc_kind = PROC_KIND_OTHER;
        GameObject.FindGameObjectWithTag("Menu/Config/Header/Text").GetComponent<Text>().text = LocaleTextNames.GetLocaleText(305);
        m_otherSpace.gameObject.SetActive(true);
        // Switch-only calls stop here, keeping the version text, throttle time and cursor as they
        // were.
        if( false == _initialize ) return;

        // Every full initialize starts with the version text.
        Other_SetVersionText(VERSION_KIND_VERSION);

        // 戻る表示
        Transform tra = m_otherSpace.transform;
        // The title-back entry is shown only when the owner passed a title-back callback.
        tra.Find(TITLE_BACK_SPACE).gameObject.SetActive( (null != m_func_title_back) ); //ゲーム設定からは戻る出来ない

        // Clearing the throttle allows the first tap after opening right away.
        m_mail_tap_wait = 0.0f;


        // Hidden on every full initialize.
        tra.Find(DOCOMO_SPACE).gameObject.SetActive(false);


        // カーソル初期化
        m_hard.StartCursor(BTN_KIND_OTHER, true);

        return;
    }

    //----------------------------------------------------------
    private void  Other_SetDisable()
    {
        // Only hides the view; no state is reset.
        m_otherSpace.gameObject.SetActive(false);

        return;
    }

    //----------------------------------------------------------
    private const int UI_KIND_TITLE_BACK = 0, UI_KIND_VERSION = 1, UI_KIND_EULA = 2, UI_KIND_OTOIAWASE = 3, UI_KIND_REVIEW = 4, UI_KIND_DOCOMO = 5, UI_KIND_LANGUAGE = 6;

    /// <summary>
    /// Which text the version label shows; a tap toggles between the two.
    /// </summary>
    private const int VERSION_KIND_VERSION = 0, VERSION_KIND_TIME = 1;
    private const string TITLE_BACK_SPACE = "Content/title_back", EULA_SPACE = "Content/eula", OTOIAWASE_SPACE = "Content/otoiawase", REVIEW_SPACE = "Content/review", DOCOMO_SPACE = "Content/docomo";
    /// <summary>
    /// Seconds that must pass before another tap of that entry is acted on.
    /// </summary>
    private const float MAIL_NEXT_WAIT = 1.0f;
    /// <summary>
    /// Updated by Other_SetVersionText so the next tap picks the other kind.
    /// </summary>
    private int m_version_kind = VERSION_KIND_VERSION;
    /// <summary>
    /// Time.time after which the throttled entry accepts a tap.
    /// </summary>
    private float m_mail_tap_wait = 0.0f;
    /// <summary>
    /// Language chosen in the dialog, stored until it is confirmed.
    /// </summary>
    private eLocaleLanguage m_change_language = eLocaleLanguage.UNKNOWN;
    //----------------------------------------------------------
    private bool Other_MainProc()
    {
        // カーソル移動
        int now_index = m_hard.RequestProc(BTN_KIND_OTHER, BTN_KIND_OTHER, false, false);

        //----------------------------------------------------------
        if (0 <= now_index && now_index <= 3)
        {
            // Same 0..3 cursor-index rule as the game tab, using this tab's guides.
            m_otherSpace.NodeShowPosMove_UseGuide(m_otherScrollGuideT, m_otherScrollGuideB, m_otherCursorGuideT, m_otherCursorGuideB);
        }

        //----------------------------------------------------------
        int kind_ui = SingletonMonoBehaviour<UIManager>.Instance.GetButtonEvent(eButtonActionType.Select, true);
        // -1 means no selection this frame.
        if( -1 != kind_ui )
        {
            // Group numbers must match the UI_KIND constants for this tab.
            switch( SingletonMonoBehaviour<UIManager>.Instance.GetButtonGroup() )
            {
            // Opens the dialog; nothing happens until yes is chosen in Check_MainProc.
            case UI_KIND_TITLE_BACK:
                // チェック
                Check_SetActive(true, UI_KIND_TITLE_BACK,   LocaleTextNames.GetLocaleText(339), LocaleTextNames.GetLocaleText(340), LocaleTextNames.GetLocaleText(341));
                break;

            case UI_KIND_VERSION:
                // Toggles between the two kinds on each tap.
                int ui_version_kind_next = (VERSION_KIND_VERSION == m_version_kind) ? VERSION_KIND_TIME : VERSION_KIND_VERSION;
                Other_SetVersionText(ui_version_kind_next);
                break;

            case UI_KIND_EULA:
                PriritecEula.ShowPrivacy();
                break;

            case UI_KIND_OTOIAWASE:
                // Throttle: a tap at time 10.0 sets the wait to 11.0, and only taps after 11.0 are
                // acted on again.
                if( Time.time > m_mail_tap_wait )
                {
                    PriritecOtoiawase.Otoiawase();
                    m_mail_tap_wait = Time.time + MAIL_NEXT_WAIT;
                }
                break;

            case UI_KIND_REVIEW:
                Review.RequestReview(true);
                break;

            case UI_KIND_DOCOMO:
                Priritec_Sugotoku.Sugotoku_ShowDocomoPrivacyPolicy();
                break;

            case UI_KIND_LANGUAGE:
                int next_language_text = -1;
                // The event value itself is cast to the language; JP and EN get their own name
                // text, and any other value leaves the text id at -1.
                m_change_language = (eLocaleLanguage)kind_ui;
                switch (m_change_language)
                {
                    case eLocaleLanguage.JP:   next_language_text = 233;    break;
                    case eLocaleLanguage.EN:   next_language_text = 234;    break;
                }
                // チェック
                Check_SetActive(true, UI_KIND_LANGUAGE
                        , LocaleTextNames.GetLocaleText(550).Replace("【言語】", LocaleTextNames.GetLocaleText(next_language_text))
                        , LocaleTextNames.GetLocaleText(551)
                        , LocaleTextNames.GetLocaleText(552));
                break;
            }

            SingletonMonoBehaviour<UIManager>.Instance.ResetButtonData();
            return true;
        }

        // ゲームパッド
        if( true == GamePadController.PUSH_CROSS_ONE() ) UIManager.RequestBtnClick(GetBackBtn());
        // L1 and R1 click the tab arrows, as in Game_MainProc.
        if( true == GamePadController.PUSH_L1_ONE() )    UIManager.RequestBtnClick(GetTabLeftBtn());
        if( true == GamePadController.PUSH_R1_ONE() )    UIManager.RequestBtnClick(GetTabRightBtn());

        //----------------------------------------------------------
        int change_tab = -1;
        // Same unique-event handling as Game_MainProc.
        switch( (eButtonUniqueType)SingletonMonoBehaviour<UIManager>.Instance.GetButtonEvent(eButtonActionType.Unique, false) )
        {
        case eButtonUniqueType.Menu_Back:
                // The callback runs before false is returned.
                if( null != m_func_back ) m_func_back();
                return false;

        // Arrows only start the target tab's animation; m_tab_count changes only on the Tab
        // events.
        case eButtonUniqueType.Menu_Common_Next:        RequestChangeTab("Menu/Config/TabSpace", m_tab_count,  1, 0, 1);    return true;
        case eButtonUniqueType.Menu_Common_Prev:        RequestChangeTab("Menu/Config/TabSpace", m_tab_count, -1, 0, 1);    return true;
        case eButtonUniqueType.Menu_Common_Tab_0:       change_tab = 0; break;
        case eButtonUniqueType.Menu_Common_Tab_1:       change_tab = 1; break;
        }
        //----------------------------------------------------------
        if( -1 != change_tab )
        {
            // Choosing the current tab does nothing; otherwise this tab is hidden and the game tab
            // is shown without refilling it.
            if( change_tab == m_tab_count )
            {
            }else{
                m_tab_count = change_tab;
                Other_SetDisable();
                Game_Initialize(false);
            }
        }

        return true;
    }

    //----------------------------------------------------------
    private void    Other_CheckWindowProc()
    {
        // Runs only after yes in the dialog; branches on the kind that opened it.
        switch(m_check_kind)
        {
        case UI_KIND_TITLE_BACK:
            // The dialog is left open in this branch; only the callback runs.
            if( null != m_func_title_back ) m_func_title_back();
            break;
        case UI_KIND_LANGUAGE:
            // Passes the stored language to LocaleManager and then closes the dialog.
            SingletonMonoBehaviour<LocaleManager>.Instance.SetNextPlayLanguage(m_change_language);
            Check_SetActive(false);
            break;
        }

        return;
    }

    //----------------------------------------------------------
    private void Other_SetVersionText(int _kind)
    {
        // Stored first so the next tap in Other_MainProc toggles from this kind.
        m_version_kind = _kind;

        string version_text = string.Empty;
        // Any other kind leaves the text empty.
        switch(m_version_kind)
        {
        case VERSION_KIND_VERSION:  version_text = LocaleTextNames.GetLocaleText(336).Replace("【バージョン】", Application.version); if (PriritecLicence.m_licence_crack){ version_text += "a";}; break;
        case VERSION_KIND_TIME:     version_text = LocaleTextNames.GetLocaleText(337).Replace("【時間】", "2019/03/18 12:45:22");   break;
        }

        // The label is found by tag each call, so the other tab must be active when this runs.
        GameObject.FindGameObjectWithTag("Menu/Config/Other/Version").GetComponent<Text>().text = version_text;
        
        return;
    }
    //----------------------------------------------------------
    //----------------------------------------------------------
}
