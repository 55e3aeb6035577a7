//====================================================================
// UI、セーブ時コントローラー
//====================================================================

#region NameSpace
using System;
using UnityEngine;
using UnityEngine.UI;
#endregion

/// <summary>
/// UI、セーブ用 スクリプト
/// </summary>
public class SaveUIController : MonoBehaviour 
{
    //--------------------------------------------------------------
    /// <summary>
    /// カーソル用 機能ID
    /// </summary>
    const int CUR_KIND_CHECK		     = 0;
    /// <summary>
    /// Cursor kinds are group IDs passed to m_hard.StartCursor and m_hard.RequestProc, one for each
    /// window that takes hard-key input: the check window (0), the save dialog, the load dialog,
    /// the back dialog, the new-game choice and the new-game confirm window.
    /// </summary>
    const int CUR_KIND_SAVE		         = 1;
    const int CUR_KIND_LOAD	        	 = 2;
    const int CUR_KIND_BACK_DIALOG		 = 3;
    const int CUR_KIND_NG_CHOISE		 = 4;
    const int CUR_KIND_NG_WINDOW		 = 5;

    /// <summary>
    /// Button kinds mirror the cursor kinds value for value, 0 through 5.
    /// </summary>
    const int BTN_KIND_CHECK		     = 0;
    const int BTN_KIND_SAVE		         = 1;
    const int BTN_KIND_LOAD	         	 = 2;
    const int BTN_KIND_BACK_DIALOG		 = 3;
    const int BTN_KIND_NG_CHOISE		 = 4;
    const int BTN_KIND_NG_WINDOW		 = 5;
    //--------------------------------------------------------------

    //--------------------------------------------------------------
    /// <summary>
    /// テキストオブジェクト
    /// </summary>
    const string SAVE_SLOT_PLACE_TEXT_PATH      = "ValueSpace/PlaceWindow/PlaceName";
    /// <summary>
    /// These paths are relative to each slot object and are resolved with transform.Find inside
    /// SetSlotDataUI.
    /// </summary>
    const string SAVE_SLOT_GOLD_TEXT_PATH       = "ValueSpace/GoldIcon/Value";
    const string SAVE_SLOT_GEM_TEXT_PATH        = "ValueSpace/GemIcon/Value";
    const string SAVE_SLOT_TIME_TEXT_PATH       = "ValueSpace/TimeIcon/Value";

    const string SAVE_SLOT_NAME_PATH            = "Name";
    //NOTE : クリア済み星
    const string SAVE_SLOT_CLEAR_ICON_PATH_1    = "star_left";
    /// <summary>
    /// Both star objects are children of the slot's Name text and are shown only when the slot's
    /// game is marked cleared.
    /// </summary>
    const string SAVE_SLOT_CLEAR_ICON_PATH_2    = "star_right";

    //--------------------------------------------------------------

    /// <summary>
    /// プレイヤー キャラパス
    /// </summary>
    const string SAVE_SLOT_CHARA_SPACE_PATH     = "CharSpace";
    /// <summary>
    /// Under each EntryController child of CharSpace, chip is the RawImage showing the character's
    /// sprite sheet and Level is the Text showing its level.
    /// </summary>
    const string SAVE_SLOT_CHARA_CHIP_PATH      = "chip";
    const string SAVE_SLOT_CHARA_LEVEL_PATH     = "Level";
    //--------------------------------------------------------------
    /// <summary>
    /// 自動ボタン ラベル
    /// </summary>
    const string AUTO_LABEL_PATH                = "auto_label";
    //--------------------------------------------------------------
    /// <summary>
    /// スロットカラーフィルター
    /// </summary>
    const string BG_FILTER                      = "bg_filter";
    /// <summary>
    /// Only the alpha of the filter is animated; its RGB stays at this fixed tint. At 1.9 alpha
    /// units per second a full fade from 0 to 1 takes about 0.53 s, so one blink in and out lasts
    /// about 1.05 s.
    /// </summary>
    const float BG_FILTER_R                     = 86f / 255f;
    const float BG_FILTER_G                     = 210f / 255f;
    const float BG_FILTER_B                     = 230f / 255f;
    const float BG_FILTER_SPEED                 = 1.9f;
    //--------------------------------------------------------------
    /// <summary>
    /// スロット用 確認ウィンドウオブジェクトパス
    /// </summary>
    const string SAVE_CHECK_SLOT_NAME_PATH      = "Name";
    //--------------------------------------------------------------
    /// <summary>
    /// 各ボタン制御
    /// </summary>
    const string BACK_HIDE_FILTER               = "BackHideFilter";
    /// <summary>
    /// The back button, header and check-space paths are looked up under m_canvas. The back dialog
    /// and new-game paths below are looked up under this component's own GameObject instead.
    /// </summary>
    const string BACK_BTN_PATH                  = "Panel_3/BacKButton";
    const string HEADER_TEXT_PATH               = "HeaderSpace/Text";
    const string CHECK_SPACE_PATH               = "CheckSpace";
    const string CHECK_SLOT_PATH                = "CheckSpace/Panel_2/slot_space";
    const string CHECK_QUESTION_TEXT_PATH       = "CheckSpace/Panel_2/slot_space/HeaderSpace/Text";
    const string CHECK_YES_BTN_TEXT_PATH        = "CheckSpace/Panel_2/slot_space/ButtonSpace/overwrite/Text";
    const string DIALOG_PATH                    = "CheckSpace/Panel_2/dialog_space";
    const string DIALOG_SAVE_PATH               = "CheckSpace/Panel_2/dialog_space/Window/save_space";
    const string DIALOG_LOAD_PATH               = "CheckSpace/Panel_2/dialog_space/Window/load_space";

    /// <summary>
    /// The back dialog is one object whose text and yes/no labels are rewritten each time it opens,
    /// according to m_back_btn_kind.
    /// </summary>
    const string BACK_LOG_PATH                  = "back_dialog_space";
    const string BACK_LOG_TEXT_PATH             = "back_dialog_space/window/text";
    const string BACK_LOG_YES_TEXT_PATH         = "back_dialog_space/window/yes/text";
    const string BACK_LOG_NO_TEXT_PATH          = "back_dialog_space/window/cancel/text";
    /// <summary>
    /// With kind NONE, pressing back closes the screen at once through m_func_proc_end and shows no
    /// dialog. The other two kinds only choose which set of locale IDs the dialog shows.
    /// </summary>
    const int BACK_BTN_KIND_NONE                = 0;
    const int BACK_BTN_KIND_CLOSE_CHECK         = 1;
    public const int BACK_BTN_KIND_GOTO_TITLE   = 2;

    /// <summary>
    /// The new-game overlay has two steps: choise_space, where the player picks between loading and
    /// starting over, and window, the confirmation shown over it.
    /// </summary>
    const string NEWGAME_PATH                   = "new_game_space";
    const string NEWGAME_CHOISE_SPACE           = "new_game_space/choise_space";

    const string NEWGAME_WINDOW_SPACE           = "new_game_space/window";
    const string NEWGAME_WINDOW_TEXT            = "new_game_space/window/text";
    //--------------------------------------------------------------

    [SerializeField]
    private GameObject m_canvas = null;
    /// <summary>
    /// Found lazily from m_canvas on the first Initialize call and reused after that.
    /// </summary>
    HardkeyCursolEntry m_hard = null;
    bool m_is_load;           //ロード画面なら
    int  m_back_btn_kind;     //戻るボタンの挙動
    bool m_back_log_proc;     //戻るログ処理
    /// <summary>
    /// Valid selections are 0 to 3, where 0 is the AutoButton entry and 1 to 3 are the numbered
    /// slots. The save-file index used for a slot is 1 + this value.
    /// </summary>
    int  m_select_slot;       //選んだスロット記録用 -1で未選択

    /// <summary>
    /// The check window and the dialog share the same CheckSpace root. Each flag is set only by its
    /// own Set…Active method.
    /// </summary>
    bool m_check_window_proc;    //スロット確認ウィンドウ
    bool m_dialog_proc;          //ダイアログ
    /// <summary>
    /// Indexed by party position, with length equal to the selected slot's character count.
    /// Positions with no matching EntryController stay null, and Save_SetPlayerChipAtXOnly skips
    /// them.
    /// </summary>
    UnityEngine.UI.RawImage[] m_slot_chara_chips;
    bool  m_slot_chara_anim;         //キャラクターアニメーション
    float m_slot_chara_anim_time;
    /// <summary>
    /// Column of the sprite sheet currently shown, cycling 0 to 5. It starts at 2, which matches
    /// the column that SetSlotDataUI draws.
    /// </summary>
    int   m_slot_chara_anim_index;

    /// <summary>
    /// m_ng_choise_proc is true while the new-game overlay is open at all, and m_ng_window_proc
    /// only while its inner confirmation is shown. NewGameProc reads both to decide the cursor and
    /// the meaning of the back button.
    /// </summary>
    bool m_ng_choise_proc;
    bool m_ng_window_proc;   //ニューゲーム確認ウィンドウ

    /// <summary>
    /// All three callbacks may be null and are checked before every call. m_func_load and
    /// m_func_newgame receive the save-file index (1 + slot), not the slot index.
    /// </summary>
    Action m_func_proc_end;  //終了時の処理
    Action<int> m_func_load;    //コールシーン ロードロジック
    Action<int> m_func_newgame; //ニューゲーム

    /// <summary>
    /// One bg_filter Image per slot, indexed like m_select_slot. m_filter_sign gives the blink
    /// direction: true fades in, false fades out.
    /// </summary>
    UnityEngine.UI.Image[] m_filter_imgs;
    bool m_filter_sign;
    //--------------------------------------------------------------

    #region GameObjectManager
    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="_is_load">ロードならtrue</param>
    public void Initialize(bool _is_load, int _back_btn_kind, System.Action _func_prod_end
        , System.Action<int> _func_load = null, System.Action<int> _func_newgame = null)
    {
        //NOTE : できていなければ探す
        if(m_hard == null)
        {
            // m_canvas must be assigned in the inspector and must carry a HardkeyCursolEntry,
            // because every later hard-key call goes through m_hard.
            m_hard = this.m_canvas.GetComponent<HardkeyCursolEntry>();
        }

        //初期化
        m_hard.Initialize();

        // Initialize must run before MainProc, because MainProc uses m_hard, m_filter_imgs and
        // these mode values.
        m_is_load = _is_load;
        m_back_btn_kind = _back_btn_kind;

        // -1 means no slot is selected yet, so MainProc runs no filter blink until the first slot
        // click.
        m_select_slot = -1;

        m_check_window_proc = false;
        m_dialog_proc = false;
        m_slot_chara_anim = false;

        m_func_proc_end = _func_prod_end;
        m_func_load = _func_load ;
        m_func_newgame = _func_newgame;

        //テキスト設定
        SetHeaderText(m_is_load);
        SetCheckQuestionText(m_is_load);
        SetCheckYesBtnText(m_is_load);

        // Closing all three overlays here also clears m_check_window_proc, m_back_log_proc,
        // m_ng_choise_proc and m_ng_window_proc through their setters. SetBackDialogActive(false)
        // skips the NONE check because that check applies only when opening.
        SetCheckSpaceActive(false);
        SetBackDialogActive(false);
        SetNewGameChoiseActive(false);

        //スロット情報設定
        m_filter_imgs = null;
        m_filter_imgs = new UnityEngine.UI.Image[4];
        string path_text = string.Empty;
        // The loop index is both the slot index passed to SetSlotDataUI and the index into
        // m_filter_imgs. Each tagged slot object must be active and found, or the bg_filter lookup
        // fails.
        for (int i = 0; i < 4; i++)
        {
            switch (i)
            {
                case 0: path_text = "Menu/Save/AutoButton";
                    break;
                case 1: path_text = "Menu/Save/Slot_1";
                    break;
                case 2: path_text = "Menu/Save/Slot_2";
                    break;
                case 3: path_text = "Menu/Save/Slot_3";
                    break;
            }

            GameObject item = null;
            item = GameObject.FindGameObjectWithTag(path_text);

            //self set
            SetSlotDataUI(item, i, false);
            m_filter_imgs[i] = item.transform.Find(BG_FILTER).gameObject.GetComponent<UnityEngine.UI.Image>();
        }

        // All four filters start fully transparent.
        SetFilterInit();
    }

    /// <summary>
    /// スロットカラーフィルター 初期化
    /// </summary>
    private void SetFilterInit()
    {
        // Starting with the fade-out direction on an alpha of 0 makes the first FilterProc bounce
        // at once. For example, alpha 0 minus 0.03 goes below 0, flips the sign and then rises to
        // 0.03, so a newly selected slot fades in from transparent.
        m_filter_sign = false;
        for (int i = 0; i < m_filter_imgs.Length; i++) m_filter_imgs[i].SetColor(new Color(BG_FILTER_R, BG_FILTER_G, BG_FILTER_B, 0f));
    }

    /// <summary>
    /// フィルター処理
    /// </summary>
    private void FilterProc(int _index)
    {
        // Alpha moves by deltaTime × 1.9 and bounces between 0 and 1. The loop carries any
        // overshoot past a bound back in the other direction. For example, alpha 0.95 rising with
        // a step of 0.1 reaches 1.05, flips, and lands at 0.95 falling. A step larger than 2
        // simply loops more times.
        bool true_f = true;

        float alpha = m_filter_imgs[_index].color.a;
        float speed = Time.deltaTime * BG_FILTER_SPEED;

        while (true)
        {
            if (m_filter_sign)
            {
                alpha += speed;
                if (alpha >= 1f)
                {
                    // XOR with true toggles the direction.
                    m_filter_sign ^= true_f;
                    // The remaining step is the overshoot, which the next pass spends in the new
                    // direction.
                    speed = alpha - 1f;
                    alpha = 1f;
                }
                else break;
            }
            else
            {
                alpha -= speed;
                if (alpha <= 0f)
                {
                    m_filter_sign ^= true_f;
                    speed = 0f - alpha;
                    alpha = 0f;
                }
                else break;
            }
        }

        m_filter_imgs[_index].SetAlpha(alpha);
    }

    /// <summary>
    /// ゲームオブジェクト破棄
    /// </summary>
    public void RequestDestroy()
    {

        // Drops the callbacks and the chip array, so a later MainProc cannot invoke a stale
        // delegate. Every call site null-checks these fields.
        m_slot_chara_chips = null;
        m_func_proc_end = null;
        m_func_load = null;
        m_func_newgame = null;
    }

    /// <summary>
    /// GameObject Destroy
    /// </summary>
    private void OnDestroy()
    {
        // Clean-up runs automatically when Unity destroys the component, even if RequestDestroy
        // was never called.
        RequestDestroy();
    }

    #endregion

    #region User確認用設定関数

    /// <summary>
    /// 背景暗転用フィルターの透明度設定
    /// </summary>
    /// <param name="_alpha"></param>
    public void SetBackHideFilterAlhpa(float _alpha)
    {
        // BackHideFilter is looked up under this component's own GameObject, not under m_canvas.
        base.gameObject.transform.Find(BACK_HIDE_FILTER).gameObject.GetComponent<Image>().SetAlpha(_alpha);
    }
    #endregion

    #region Header Closs Btn Proc

    private void SetHeaderText(bool _is_load)
    {
        // Each of these text setters picks the second ID of its pair for the load screen and the
        // first for the save screen. For example, the header uses 240 when loading and 239 when
        // saving.
        int id = (_is_load) ? 240 : 239;

        //文字制御
        this.m_canvas.transform.Find(HEADER_TEXT_PATH).gameObject.GetComponent<Text>().text = LocaleTextNames.GetLocaleText(id);
    }



    private void SetCheckQuestionText(bool _is_load)
    {
        int id = (_is_load) ? 242 : 241;

        //文字制御
        this.m_canvas.transform.Find(CHECK_QUESTION_TEXT_PATH).gameObject.GetComponent<Text>().text = LocaleTextNames.GetLocaleText(id);
    }

    private void SetCheckYesBtnText(bool _is_load)
    {
        int id = (_is_load) ? 244 : 243;

        //文字制御
        this.m_canvas.transform.Find(CHECK_YES_BTN_TEXT_PATH).gameObject.GetComponent<Text>().text = LocaleTextNames.GetLocaleText(id);
    }

    /// <summary>
    /// Opening shows slot_space and hides dialog_space inside the shared CheckSpace root. Closing
    /// hides the whole root, which also hides the dialog, but leaves m_dialog_proc unchanged.
    /// </summary>
    private void SetCheckSpaceActive(bool _active)
    {
        this.m_check_window_proc = _active;

        //有効無効切り替え
        Transform trans = m_canvas.transform;
        trans.Find(CHECK_SPACE_PATH).gameObject.SetActive(_active);

        //項目切り替え
        if (_active == false) return;
        trans.Find(CHECK_SLOT_PATH).gameObject.SetActive(true);
        trans.Find(DIALOG_PATH).gameObject.SetActive(false);
    }

    /// <summary>
    /// This mirrors SetCheckSpaceActive but shows dialog_space instead of slot_space. Closing hides
    /// the shared root without touching m_check_window_proc.
    /// </summary>
    private void SetDialogSpaceActive(bool _active)
    {
        bool true_f = true;

        this.m_dialog_proc = _active;

        //有効無効切り替え
        Transform trans = m_canvas.transform;
        trans.Find(CHECK_SPACE_PATH).gameObject.SetActive(_active);

        //項目切り替え
        if (_active == false) return;
        trans.Find(CHECK_SLOT_PATH).gameObject.SetActive(false);
        trans.Find(DIALOG_PATH).gameObject.SetActive(true);

        // m_is_load XOR true is its negation, so exactly one of save_space and load_space is
        // shown, matching the mode.
        trans.Find(DIALOG_SAVE_PATH).gameObject.SetActive(m_is_load ^ true_f);
        trans.Find(DIALOG_LOAD_PATH).gameObject.SetActive(m_is_load);
    }

    /// <summary>
    /// Fills one slot view from the save data. When the slot holds no data, every text is blank,
    /// the stars are hidden and the chips are set to alpha 0. When _select_slot is true it also
    /// rebuilds m_slot_chara_chips from this view, so the chip animation follows whichever slot
    /// object was filled last.
    /// </summary>
    private void SetSlotDataUI(GameObject _slot_obj, int _slot_index, bool _select_slot, bool _list_slot = false)
    {
        SaveDataManager save_m = SaveDataManager.Instance;
        LoadDataManager load_m = LoadDataManager.Instance;
        CacheManager cm = CacheManager.Instance;
        bool check_f = save_m.Slot_CheckExsist(_slot_index, true);

        //現在地
        int m_id = save_m.Slot_GetMapID(_slot_index);
        // A map ID of -1 also leaves the place name blank, even when the slot holds data.
        _slot_obj.transform.Find(SAVE_SLOT_PLACE_TEXT_PATH).gameObject.GetComponent<Text>().text
           = ((check_f && m_id != -1) ? load_m.m_map_text_s[m_id] : string.Empty);

        //通貨
        _slot_obj.transform.Find(SAVE_SLOT_GOLD_TEXT_PATH).gameObject.GetComponent<Text>().text
            = (check_f) ? LocaleTextNames.GetLocaleText(89).Replace("【金額】", Util.ConvertSeparator_1000(save_m.Slot_GetGold(_slot_index))) : string.Empty;

        //時間
        _slot_obj.transform.Find(SAVE_SLOT_TIME_TEXT_PATH).gameObject.GetComponent<Text>().text
            = (check_f) ? save_m.User_GetPlayTimeString(save_m.Slot_GetPlayTime(_slot_index)) : string.Empty;

        //クリア済みなら
        bool name_clear_f = false;
        if(check_f)
        {
            name_clear_f = save_m.Slot_GetGameClear(_slot_index);
        }

        //名前設定
        Transform name_trans = _slot_obj.transform.Find("Name").transform;
        {
            GameObject star_1 = name_trans.Find(SAVE_SLOT_CLEAR_ICON_PATH_1).gameObject;
            GameObject star_2 = name_trans.Find(SAVE_SLOT_CLEAR_ICON_PATH_2).gameObject;
            star_1.SetActive(name_clear_f);
            star_2.SetActive(name_clear_f);
            // When the game is cleared, the name Text is resized to its preferred size. The
            // chained assignment then gives both stars the same sprite, chosen by the slot's clear
            // star kind.
            if(name_clear_f)
            {
                //名前位置制御
                UtilExtension.UpdatePreferredSize(name_trans.gameObject.GetComponent<Text>(), true, false);

                //アイコン設定
                star_1.GetComponent<Image>().sprite = 
                star_2.GetComponent<Image>().sprite = cm.GetEquipStar(save_m.Slot_GetClearStarKind(_slot_index));
            }
        }

        if (_list_slot)
        {
            // _list_slot is true only when the check window's copy is filled, and the auto label
            // is shown there only for slot 0.
            _slot_obj.transform.Find(AUTO_LABEL_PATH).gameObject.SetActive(_slot_index == 0);
        }

        //キャラクター
        GameObject chara_sp_p = _slot_obj.transform.Find(SAVE_SLOT_CHARA_SPACE_PATH).gameObject;
        EntryController[] chara_sp = chara_sp_p.GetComponentsInChildren<EntryController>();
        int chara_sp_cnt = chara_sp.Length;
        // An empty slot counts as having zero characters, so every chip in the loop below takes
        // the hidden branch.
        int chara_len = (check_f) ? save_m.Slot_GetCharaLength(_slot_index) : 0;

        UnityEngine.UI.RawImage ec_raw;
        // The chip texture is a sheet 6 columns wide (1/6 each) and 10 rows high (0.1 each). Rows
        // are counted from the top. For example, animation index 3 gives y = 1 − 0.1 − 0.3 = 0.6,
        // the fourth row down.
        float o_one = 1f / 6f, x_one = 0.1f;
        // Any call with _select_slot false stops the chip animation, and a call with true restarts
        // it on this view's chips.
        this.m_slot_chara_anim = _select_slot;
        if (_select_slot)
        {
            m_slot_chara_chips = null;
            m_slot_chara_chips = new UnityEngine.UI.RawImage[chara_len];
            // A time of -1 tells SlotAnimationProc to restart its timer from 0 on the next frame.
            this.m_slot_chara_anim_time = -1f;
            this.m_slot_chara_anim_index = 2;      //デフォアニメに到達するまでカウントして、アニメ
        }

        for (int i = 0; i < chara_sp_cnt; i++)
        {
            // m_kind is treated as a 1-based party position, so temp_c is the 0-based character
            // index in the slot. Entries past the slot's character count are hidden.
            int temp_c = chara_sp[i].m_kind - 1;

            if (check_f && temp_c < chara_len)
            {
                int temp_cId = save_m.Slot_GetCharaID(_slot_index, temp_c);
                ec_raw = null;

                //キャラクターアイコン
                ec_raw = chara_sp[i].gameObject.transform.Find(SAVE_SLOT_CHARA_CHIP_PATH).gameObject.GetComponent<UnityEngine.UI.RawImage>();
                ec_raw.SetAlpha(1f);
                ec_raw.texture  = cm.GetPlayerChip();
                // The x of 2/6 selects column 2, the same column that m_slot_chara_anim_index
                // starts at.
                ec_raw.uvRect   = new Rect(o_one * 2, 1f - x_one - x_one * save_m.Chara_GetAnimationIndex(temp_cId), o_one, x_one);

                if (_select_slot) m_slot_chara_chips[temp_c] = ec_raw;  //アニメーション

                //キャラクター レベル
                chara_sp[i].gameObject.transform.Find(SAVE_SLOT_CHARA_LEVEL_PATH).gameObject.GetComponent<Text>().text
                   = LocaleTextNames.GetLocaleText(255).Replace("【レベル】", save_m.Slot_GetCharaLevel(_slot_index,temp_c).ToString());

            }
            else
            {
                chara_sp[i].gameObject.transform.Find(SAVE_SLOT_CHARA_CHIP_PATH).gameObject.GetComponent<UnityEngine.UI.RawImage>().SetAlpha(0);
                chara_sp[i].gameObject.transform.Find(SAVE_SLOT_CHARA_LEVEL_PATH).gameObject.GetComponent<Text>().text = string.Empty;
            }
        }

    }
    /// <summary>
    /// キャラチップの異動処理だけを行う
    /// </summary>
    /// <param name="_slot_obj"></param>
    private void Save_GetCharaChips(GameObject _slot_obj, int _slot_index)
    {
        // Only rebinds m_slot_chara_chips to another slot view's existing RawImages. It rewrites
        // no text and no UV, so the view must already have been filled by SetSlotDataUI.
        SaveDataManager save_m = SaveDataManager.Instance;
        bool check_f = save_m.Slot_CheckExsist(_slot_index, false);

        //キャラクター
        GameObject chara_sp_p = _slot_obj.transform.Find(SAVE_SLOT_CHARA_SPACE_PATH).gameObject;
        EntryController[] chara_sp = chara_sp_p.GetComponentsInChildren<EntryController>();
        int chara_sp_cnt = chara_sp.Length;
        int chara_len = (check_f) ? save_m.Slot_GetCharaLength(_slot_index) : 0;

        // An empty slot gives a zero-length array with the animation switched off.
        this.m_slot_chara_anim = check_f;   //スロットに反映

        m_slot_chara_chips = null;
        m_slot_chara_chips = new UnityEngine.UI.RawImage[chara_len];
        this.m_slot_chara_anim_time = -1f;
        this.m_slot_chara_anim_index = 2;      //デフォアニメに到達するまでカウントして、アニメ

        for (int i = 0; i < chara_sp_cnt; i++)
        {
            int temp_c = chara_sp[i].m_kind - 1;

            if (check_f && temp_c < chara_len)
            {
                m_slot_chara_chips[temp_c] = chara_sp[i].gameObject.transform.Find(SAVE_SLOT_CHARA_CHIP_PATH).gameObject.GetComponent<UnityEngine.UI.RawImage>();
            }
        }
    }

    private void Save_SetPlayerChipAtXOnly(int _index)
    {
        // Null before any slot has been selected and after RequestDestroy.
        if (m_slot_chara_chips == null) return;

        float xone = 1f / 6f;
        Rect temp_rect;
        for (int i = 0, len = m_slot_chara_chips.Length; i < len; i++)
        {
            if (m_slot_chara_chips[i] == null) continue;

            temp_rect = m_slot_chara_chips[i].uvRect;
            // Only the column changes; the row (which character) and the size keep what
            // SetSlotDataUI set. For example, index 4 gives x = 4/6 ≈ 0.667.
            temp_rect.x = xone * _index;
            m_slot_chara_chips[i].uvRect = temp_rect;
        }
    }

    //NOTE : 次のチップのターゲットにする
    private void Save_ChipAnimTargetChange(int _slot)
    {
        // Uses the same slot-to-tag mapping as Initialize, RequestSlotClick and Save_SaveProc.
        string path_text = string.Empty;
        switch (_slot)
        {
            case 0: path_text = "Menu/Save/AutoButton";
                break;
            case 1: path_text = "Menu/Save/Slot_1";
                break;
            case 2: path_text = "Menu/Save/Slot_2";
                break;
            case 3: path_text = "Menu/Save/Slot_3";
                break;
        }

        // Moves the chip animation back onto the list slot's own chips, for example after the
        // check window's copy had taken it over.
        Save_GetCharaChips(GameObject.FindGameObjectWithTag(path_text), _slot);
    }


    /// <summary>
    /// スロットセーブキャラのアニメーション
    /// </summary>
    private void SlotAnimationProc()
    {
        // Frames advance every 0.15 s through columns 0 to 5. Subtracting 0.15 instead of
        // resetting keeps the remainder, and at most one frame advances per call. At a frame time
        // of 0.016 s, that is one step about every 10 calls, going 2→3→4→5→0→1→2.
        if (!this.m_slot_chara_anim) return;

        if(this.m_slot_chara_anim_time < 0)
            this.m_slot_chara_anim_time = 0f;

        this.m_slot_chara_anim_time += Time.deltaTime;
        if (m_slot_chara_anim_time <= 0.15f) return;

        this.m_slot_chara_anim_time -= 0.15f;
        m_slot_chara_anim_index++;


        if (m_slot_chara_anim_index >= 6)
        {
            m_slot_chara_anim_index = 0;
        }

        //アニメーション
        Save_SetPlayerChipAtXOnly(m_slot_chara_anim_index);
    }

    #endregion

    /// <summary>
    /// メイン処理
    /// </summary>
    public void MainProc()
    {
        //スロットアニメーション
        SlotAnimationProc();

        // The chip animation and the filter blink run before any input handling, so they keep
        // running while the new-game overlay or another window is open.
        if (this.m_select_slot != -1)
        {
            this.FilterProc(m_select_slot);
        }

        

        //ニューゲームメニュー用
        if (NewGameProc()) return;

        //戻るボタンイベント
        if (GamePadController.PUSH_CROSS_ONE())
        {
            UIManager.RequestBtnClick(m_canvas.transform.Find(BACK_BTN_PATH).gameObject);
        }


        //ハードキーカーソル処理
        if (this.m_dialog_proc)
        {
            if (this.m_is_load)
            {
                this.m_hard.RequestProc(CUR_KIND_LOAD, CUR_KIND_LOAD);
            }
            else
            {
                this.m_hard.RequestProc(CUR_KIND_SAVE, CUR_KIND_SAVE);
            }
        }
        if (this.m_check_window_proc)
        {
            this.m_hard.RequestProc(CUR_KIND_CHECK, CUR_KIND_CHECK);
        }
        if (this.m_back_log_proc)
        {
            this.m_hard.RequestProc(CUR_KIND_BACK_DIALOG, CUR_KIND_BACK_DIALOG);
        }


        //スロット選択
        if (!this.m_dialog_proc && !m_check_window_proc && !m_back_log_proc)
        {
            int slot = -1;
            if (GamePadController.PUSH_UP_ONE())
            {
                if (this.m_select_slot == -1)
                {
                    slot = 1;
                }
                else
                {
                    slot = m_select_slot - 1;
                    if (slot < 0)
                    {
                        slot = 3;
                    }
                }
            }
            else if (GamePadController.PUSH_DOWN_ONE())
            {
                if (this.m_select_slot == -1)
                {
                    slot = 1;
                }
                else
                {
                    slot = m_select_slot + 1;
                    if (slot > 3)
                    {
                        slot = 0;
                    }
                }
            }
            else if (GamePadController.PUSH_CIRCLE_ONE())
            {
                // Circle re-clicks the current slot, which opens it through the second-click path
                // below. With no selection this stays -1.
                slot = m_select_slot;
            }

            // The slot is selected by simulating a button click, so keyboard and pointer input
            // share the event handling below. A slot of -1 does nothing.
            RequestSlotClick(slot);
        }

        #region イベント処理

        int slot_click = -1;
        switch ((eButtonUniqueType)UIManager.Instance.GetButtonEvent(eButtonActionType.Unique))
        {
            //閉じるボタン
            case eButtonUniqueType.Menu_Common_No:
            case eButtonUniqueType.Menu_Back:
                // With nothing open, back first tries the confirmation dialog. Only when
                // m_back_btn_kind is NONE does SetBackDialogActive return false and the screen
                // close at once.
                if (this.m_check_window_proc == false && this.m_dialog_proc == false && m_back_log_proc == false)
                {
                    //戻る警告を挿せれるかチェック
                    if (!this.SetBackDialogActive(true))
                    {
                        if (this.m_func_proc_end != null) this.m_func_proc_end();
                    }
                }
                else
                {
                    // Otherwise back closes the open layer. Closing the check window moves the
                    // chip animation back to the list slot. In load mode it may then offer the
                    // new-game choice, but only if the slot allows clear-data carry-over and a
                    // new-game callback was given.
                    if (this.m_back_log_proc) this.SetBackDialogActive(false);
                    if (this.m_dialog_proc) this.SetDialogSpaceActive(false);

                    if (this.m_check_window_proc)
                    {
                        SetCheckSpaceActive(false);

                        //チップアニメターゲット変更
                        Save_ChipAnimTargetChange(m_select_slot);

                        //ロードなら、ゲームクリア時の引き継ぎ用に提案ボタン有効化
                        if (m_is_load)
                        {
                            //保存データ エラーチェック
                            if (SaveDataManager.Instance.Slot_CheckGameClearTransfer(m_select_slot))
                            {
                                //メニュに渡されているデリゲートが空じゃなければ
                                if (m_func_newgame != null)
                                {
                                    SetNewGameChoiseActive(true);
                                }
                            }
                        }
                    }
                    // Returning here keeps the slot-click handling below from running in the same
                    // frame.
                    return;
                }
                break;

            //はいボタン
            case eButtonUniqueType.Menu_Common_Yse:
                //戻る処理
                if (this.m_back_log_proc)
                {
                    // Yes on the back dialog only calls the end callback. The dialog itself is
                    // left open for the owner to tear down.
                    if (this.m_func_proc_end != null) this.m_func_proc_end();
                }
                //ダイアログ
                if (this.m_dialog_proc)
                {
                    this.SetDialogSpaceActive(false);
                    // Yes on the dialog writes the slot only in save mode. In load mode the dialog
                    // only reports an empty slot, so yes just closes it.
                    if (!m_is_load)
                    {
                        Save_SaveProc(this.m_select_slot);
                    }
                }

                if (this.m_check_window_proc)
                {
                    SetCheckSpaceActive(false);
                    if (m_is_load == false)
                    {
                        Save_SaveProc(this.m_select_slot);
                    }
                    else
                    {
                        //NOTE : ロードはシーン遷移準備
                        if(m_func_load != null)
                        m_func_load(1 + m_select_slot);
                    }
                }
                return;

            //スロットイベント
            case eButtonUniqueType.Menu_Common_Slot_0: slot_click = 0; break;
            case eButtonUniqueType.Menu_Common_Slot_1: slot_click = 1; break;
            case eButtonUniqueType.Menu_Common_Slot_2: slot_click = 2; break;
            case eButtonUniqueType.Menu_Common_Slot_3: slot_click = 3; break;

        }

        if (slot_click != -1)
        {
            //NOTE : アニメーションインデックスをスライドに履かせてチップのUVから置換する
            Save_SetPlayerChipAtXOnly(2);

            //カーソル音
            SingletonMonoBehaviour<AudioManager>.Instance.SE_Play(AudioName.GetSeFileName(
                ConstantName.GetSE_Cursor((slot_click != m_select_slot))));

            // A click on the already-selected slot opens a window. An empty slot opens the dialog
            // in either mode. A filled slot opens the overwrite check when saving. When loading,
            // it opens the new-game choice if carry-over applies and a callback exists, and the
            // load check otherwise.
            if (slot_click == m_select_slot)
            {
                //スロットダイアログ表示を避けたいときに使用する
                bool new_game_f = false, check_f = false, dialog_f = false;

                //セーブ
                if (!m_is_load)
                {
                    if (!SaveDataManager.Instance.Slot_CheckExsist(slot_click, false))
                    {
                        dialog_f = true;
                    }
                    else
                    {
                        check_f = true;
                    }
                }
                //ロード
                else
                {
                    if (!SaveDataManager.Instance.Slot_CheckExsist(slot_click, false))
                    {
                        dialog_f = true;
                    }
                    else
                    {
                        //ゲームクリア引き継ぎチェック
                        if (SaveDataManager.Instance.Slot_CheckGameClearTransfer(slot_click) && m_func_newgame != null)
                        {
                            new_game_f = true;
                        }
                        else
                        {
                            check_f = true;
                        }
                    }
                }

                if (dialog_f)
                {
                    SetDialogSpaceActive(true);
                    string text_s;
                    if (m_is_load)
                    {
                        text_s = LocaleTextNames.GetLocaleText(267);
                    }
                    else
                    {
                        text_s = LocaleTextNames.GetLocaleText(266).Replace("【スロット】", Save_GetSlotName(slot_click));
                    }
                    // The dialog text is found by tag. When saving, locale 266 gets the slot name
                    // inserted; when loading, 267 is used as is.
                    GameObject.FindGameObjectWithTag("Menu/Save/DialogText").GetComponent<Text>().text = text_s;
                    // Starts the cursor group that MainProc then drives while m_dialog_proc is
                    // true.
                    this.m_hard.StartCursor(((m_is_load) ? CUR_KIND_LOAD : CUR_KIND_SAVE));
                }
                if (check_f)
                {
                    SetCheckSpaceActive();
                }

                if (new_game_f)
                {
                    this.SetNewGameChoiseActive(true);
                }
            }
            else
            {
                //次のターゲットと判定させたカーソルチップの反映
                Save_ChipAnimTargetChange(slot_click);
                SetFilterInit();
            }

            // The selection is stored only after the comparison above, so that check sees the
            // previous selection.
            m_select_slot = slot_click;
        }

        #endregion
    }

    /// <summary>
    /// スロットウィンドウを開く
    /// </summary>
    private void SetCheckSpaceActive()
    {
        // m_select_slot must already be a valid slot here, because it supplies both the slot name
        // and the data shown.
        this.SetCheckSpaceActive(true);

        //スロットネーム
        string slot_name = Save_GetSlotName(m_select_slot);
        GameObject.FindGameObjectWithTag("Menu/Save/CheckTextSlot").GetComponent<UnityEngine.UI.Text>().text = slot_name;
        GameObject temp_slot_obj = GameObject.FindGameObjectWithTag("Menu/Save/CheckSlot");
        temp_slot_obj.transform.Find(SAVE_CHECK_SLOT_NAME_PATH).gameObject.GetComponent<Text>().text = slot_name;
        // Filling the copy with _select_slot true moves the chip animation onto the copy's chips.
        // _list_slot true shows the auto label for slot 0.
        SetSlotDataUI(temp_slot_obj, m_select_slot, true, true);

        this.m_hard.StartCursor(CUR_KIND_CHECK);
    }

    /// <summary>
    /// スクロールビューの自動制御
    /// </summary>
    /// <param name="_slot"></param>
    private void RequestSlotClick(int _slot)
    {
        GameObject _temp_btn = null;
        switch (_slot)
        {
            case 0: _temp_btn = GameObject.FindGameObjectWithTag("Menu/Save/AutoButton");
                break;
            case 1: _temp_btn = GameObject.FindGameObjectWithTag("Menu/Save/Slot_1");
                break;
            case 2: _temp_btn = GameObject.FindGameObjectWithTag("Menu/Save/Slot_2");
                break;
            case 3: _temp_btn = GameObject.FindGameObjectWithTag("Menu/Save/Slot_3");
                break;
        }

        // Out-of-range values, including -1, find no button, and nothing happens.
        if (_temp_btn == null) return;

        UIManager.RequestBtnClick(_temp_btn);
        // Also scrolls the list so that the clicked slot is in view.
        GameObject.FindGameObjectWithTag("Menu/Save/ScrollView").GetComponent<ScrollRectCustom>().SelectNodeShowPosMove(_temp_btn);
    }

    /// <summary>
    /// スロット名を取得
    /// </summary>
    /// <param name="_slot"></param>
    /// <returns></returns>
    private string Save_GetSlotName(int _slot)
    {
        // Slots 0 to 3 map to locale names 245 to 248. Any other value gives an empty string.
        switch (_slot)
        {
            case 0: return LocaleTextNames.GetLocaleText(245);
            case 1: return LocaleTextNames.GetLocaleText(246);
            case 2: return LocaleTextNames.GetLocaleText(247);
            case 3: return LocaleTextNames.GetLocaleText(248);
        }

        return string.Empty;
    }

    /// <summary>
    /// セーブ処理 スロットにセーブ
    /// </summary>
    /// <param name="_slot"></param>
    private void Save_SaveProc(int _slot)
    {
        SaveDataManager saveManager = SaveDataManager.Instance;

        //NOTE : マップセーブ
        {
            // もしマップシーンだったらマップセーブ
            MapScene scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<MapScene>();
            // The current map state is captured first, so that the slot write below includes it.
            if( scene != null )
            {
                scene.SaveDataCreate();
            }
        }

        //NOTE : セーブ作成
        saveManager.SaveLoadProc(true, 1 + _slot);
        saveManager.SaveLoadProc(true, 0);

        string path_text = string.Empty;
        switch (_slot)
        {
            case 0: path_text = "Menu/Save/AutoButton";
                break;
            case 1: path_text = "Menu/Save/Slot_1";
                break;
            case 2: path_text = "Menu/Save/Slot_2";
                break;
            case 3: path_text = "Menu/Save/Slot_3";
                break;
        }

        //スロットの情報更新
        SetSlotDataUI(GameObject.FindGameObjectWithTag(path_text), _slot, true);
    }
    
    /// <summary>
    /// 戻るボタンを挿す
    /// </summary>
    /// <returns>挿したらTrue</returns>
    private bool SetBackDialogActive(bool _active)
    {
        //無くていいならNoneで
        if (_active && this.m_back_btn_kind == BACK_BTN_KIND_NONE) return false;


        this.m_back_log_proc = _active;
        base.gameObject.transform.Find(BACK_LOG_PATH).gameObject.SetActive(_active);

        //リターン
        if (_active == false) return false;

        //テキスト差し替え
        int back_id = -1, yes_id = -1, no_id = -1;
        // Any kind other than the two listed leaves all three IDs at -1.
        switch(m_back_btn_kind)
        {
            case BACK_BTN_KIND_CLOSE_CHECK:
                back_id = 410;
                yes_id = 411;
                no_id = 412;
                break;

            case BACK_BTN_KIND_GOTO_TITLE:
                back_id = 413;
                yes_id = 414;
                no_id = 415;
                break;
        }
        base.gameObject.transform.Find(BACK_LOG_TEXT_PATH).gameObject.GetComponent<Text>().text    = LocaleTextNames.GetLocaleText(back_id);
        base.gameObject.transform.Find(BACK_LOG_YES_TEXT_PATH).gameObject.GetComponent<Text>().text = LocaleTextNames.GetLocaleText(yes_id);
        base.gameObject.transform.Find(BACK_LOG_NO_TEXT_PATH).gameObject.GetComponent<Text>().text  = LocaleTextNames.GetLocaleText(no_id);

        //カーソル有効化
        m_hard.StartCursor(CUR_KIND_BACK_DIALOG);
        return _active;
    }

    #region ニューゲームセレクトウィンドウ
    /// <summary>
    /// ニューゲームとロードを警告するウィンドウ
    /// </summary>
    /// <param name="_active"></param>
    private void SetNewGameChoiseActive(bool _active)
    {
        Transform trans = base.gameObject.transform;
        // Both flags are set together. When opening, SetNewGameWindowActive(false) immediately
        // clears the window flag, so the choice step is shown first. Closing clears both and hides
        // the whole overlay.
        m_ng_choise_proc = _active;
        m_ng_window_proc = _active;

        trans.Find(NEWGAME_PATH).gameObject.SetActive(_active);
        if (_active == false) return;    //無効化なら処理

        trans.Find(NEWGAME_CHOISE_SPACE).gameObject.SetActive(true);
        SetNewGameWindowActive(false);
        m_hard.StartCursor(CUR_KIND_NG_CHOISE);
    }

    /// <summary>
    /// ニューゲームチョイスウィンドウ
    /// </summary>
    /// <param name="_active"></param>
    private void SetNewGameWindowActive(bool _active)
    {
        Transform trans = base.gameObject.transform;
        // Showing the confirmation keeps the choice step visible under it, and hiding it returns
        // the cursor state to the choice step.
        this.m_ng_window_proc = _active;

        trans.Find(NEWGAME_WINDOW_SPACE).gameObject.SetActive(_active);
        if (_active == false) return;

        // Locale 460 gets the selected slot's name inserted.
        trans.Find(NEWGAME_WINDOW_TEXT).gameObject.GetComponent<Text>().text
            = LocaleTextNames.GetLocaleText(460).Replace("【セーブスロット】", Save_GetSlotName(m_select_slot));
        m_hard.StartCursor(CUR_KIND_NG_WINDOW);
    }

    /// <summary>
    /// ニューゲームウィンドウ処理
    /// </summary>
    private bool NewGameProc()
    {
        // While the overlay is open this returns true, and MainProc skips all its other input and
        // events for that frame.
        if (this.m_ng_choise_proc == false) return false;

        //戻るボタンイベント
        if (GamePadController.PUSH_CROSS_ONE())
        {
            UIManager.RequestBtnClick(m_canvas.transform.Find(BACK_BTN_PATH).gameObject);
        }

        //ハードキーカーソル処理
        if (this.m_ng_window_proc == false)
        {
            this.m_hard.RequestProc(CUR_KIND_NG_CHOISE, CUR_KIND_NG_CHOISE);
        }
        else
        {
            this.m_hard.RequestProc(CUR_KIND_NG_WINDOW, CUR_KIND_NG_WINDOW);
        }


        //ボタンイベント
        switch ((eButtonUniqueType)UIManager.Instance.GetButtonEvent(eButtonActionType.Unique))
        {
            case eButtonUniqueType.Menu_Common_No:
            case eButtonUniqueType.Menu_Back:
                // Back first closes the confirmation if it is shown, and otherwise closes the
                // whole overlay.
                if (!m_ng_window_proc)
                {
                    SetNewGameChoiseActive(false);
                }
                else
                {
                    SetNewGameWindowActive(false);
                }
                break;

            case eButtonUniqueType.Save_NewGame_Load:
                // Choosing load closes the overlay and opens the ordinary load check window for
                // the same slot.
                SetNewGameChoiseActive(false);
                SetCheckSpaceActive();
                break;
            case eButtonUniqueType.Save_NewGame_Try:
                SetNewGameWindowActive(true);
                break;
            case eButtonUniqueType.Menu_Common_Yse:
                if (m_func_newgame != null)
                {
                    // Receives the save-file index, 1 + slot. The overlay stays open, and the
                    // callback is expected to move the scene on.
                    m_func_newgame(1 + m_select_slot);
                }
                break;
        }
        return true;

    }

    #endregion
}
