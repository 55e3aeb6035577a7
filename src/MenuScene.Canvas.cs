/*
 * Manages the menu's canvases by layer and moves the menu between states one step at a time, as
 * part of the MenuScene class. Each menu state maps to one of three layer slots. m_canvas_list,
 * m_ui_effect_list and m_game_object_list are all indexed by that layer, so states on the same
 * layer share one slot. RequestChangeMenu turns the event system off and sets m_turn_state to 3.
 * TurnEnd then moves it to 4, TurnEndEffect waits for the layer's out effect and moves it to 5,
 * and TurnFadeWait waits for any fade before committing m_menu_state and resetting to 0. The
 * switch-based helpers send create, initialize, main-processing, remove, come-back and destroy
 * calls to each screen's own methods.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class MenuScene : MonoBehaviour
{
    /*==============================================================================================*/
    /* 状態変更通知 */
    /*==============================================================================================*/

    // メニューの状態の変更要求
    private void RequestChangeMenu(int _state)
    {
        UI.SetEventSystemEnable(false);
        // Only the next state is queued here. m_menu_state keeps the old value until TurnFadeWait
        // commits it.
        m_menu_next_state = _state;
        m_turn_state = 3;
    }

    // タブの変更要求
    private void RequestChangeTab(string _tag, int _now, int _add,  int _min, int _max)
    {
        _now += _add;
        // The wrap moves by one step and is not a modulo. With _min 0 and _max 2, 2+1 becomes 0
        // and 0-1 becomes 2, but 0+5 also becomes 0, because any overshoot past _max resets to
        // _min.
        if (_now > _max) { _now = _min; }
        if (_now < _min) { _now = _max; }

        // The wrapped index is used only to pick a tab button, by adding it to the fixed base
        // 3100. It is neither returned nor stored.
        eButtonUniqueType type = (eButtonUniqueType)(3100 + _now);
        // An active object with _tag must exist. If none is found, obj is null and the
        // GetComponentsInChildren call throws.
        GameObject obj = GameObject.FindGameObjectWithTag(_tag);
        ButtonTabAnimation[] animation = obj.GetComponentsInChildren<ButtonTabAnimation>();
        for(int i=0;i<animation.Length;i++)
        {
            // Only the first tab whose UniqueType matches is triggered. If none match, the call
            // does nothing.
            if (animation[i].UniqueType == type)
            {
                animation[i].ButtonProcPlaySECancel();
                break;
            }
        }
    }

    public void RequestMenuEnd()
    {
        RequestChangeMenu(eMenu.TOP);
        exBool[5] = true;
    }


    /*==============================================================================================*/
    /* 表示切り替えルーチン */
    /*==============================================================================================*/

    // メニューの状態切り替え
    private void TurnEnd()
    {
        UI.SetEventSystemEnable(false);

        int now = GetCanvasLayer(m_menu_state);
        int next = GetCanvasLayer(m_menu_next_state);
        // The out effect plays only when moving to the same layer or a lower one. EQUIP (1) to TOP
        // (0) gives 1 >= 0 and plays it, while TOP (0) to EQUIP (1) plays none.
        if (now >= next && m_ui_effect_list[now] != null)
        {
            m_ui_effect_list[now].OutProc();
        }

        m_turn_state = 4;
    }

    // メニューの状態切り替え 演出待ち
    private void TurnEndEffect()
    {
        int now = GetCanvasLayer(m_menu_state);
        int next = GetCanvasLayer(m_menu_next_state);
        // This check repeats on each call while the current layer's out effect is still running.
        // It runs even when TurnEnd skipped OutProc, and a null entry means no wait.
        if (m_ui_effect_list[now] != null && 
            m_ui_effect_list[now].CheckNowOutProc())
        {
            return;
        }

        // フェード入っていないなら入れる
        if (now == next)
        {
            // Same-layer moves always fade, for example EQUIP to SKILL, which are both on layer 1.
            // Across layers only CONFIG and SHOP targets fade, so TOP to SHOP fades and TOP to
            // EQUIP does not.
            FadeManager.Instance.FadeIn(0.1f);
        }
        else if (CheckEndFadeProcNeed(m_menu_next_state))
        {
            FadeManager.Instance.FadeIn(0.1f);
        }

        // The state reaches 5 whether or not a fade was started. TurnFadeWait then passes straight
        // through when no fade is running.
        m_turn_state = 5;
    }

    // メニューの状態切り替え フェード演出待ち
    private void TurnFadeWait()
    {
        // Nothing is committed while FadeManager reports any fade in progress, including a fade
        // not started by this class.
        if (FadeManager.Instance.CheckNowFadeProc()) { return; }
        // The outgoing state is saved before being overwritten, so m_menu_prev_state holds the
        // state just left.
        m_menu_prev_state = m_menu_state;
        m_menu_state = m_menu_next_state;
        m_turn_state = 0;
    }


    /*==============================================================================================*/
    /* シーン操作機能群 */
    /*==============================================================================================*/

    // メニューの状態に合わせたCanvasを取得する
    private GameObject GetNowCanvas()
    {
        // The lookup is by the current state's layer, so every state on that layer returns the
        // same slot. The slot is null if nothing was created there.
        return m_canvas_list[GetCanvasLayer(m_menu_state)];
    }

    // Canvasの生成
    // true:生成した false:生成していない
    private bool CreateCanvas(int _state)
    {
        int a = GetCanvasLayer(_state);
        // The check looks only at the layer. With an EQUIP canvas in slot 1, CreateCanvas(SKILL)
        // re-enables the EQUIP canvas and returns false, so the slot must be destroyed first to
        // get a different prefab.
        if (m_canvas_list[a] != null) 
        {
            // シーン表示中の場合は表示だけ修正する
            // 例) アイテム -> みかわす 時に 装備シーンを立ち上げる場面
            // ※ 装備画面とみかわす画面は同じレイヤー
            m_canvas_list[a].GetComponent<Canvas>().enabled = true;
            return false; 
        }

        // Canvasを生成する
        switch (_state)
        {
            case eMenu.TOP:
                m_canvas_list[a] = MonoBehaviour.Instantiate(SingletonMonoBehaviour<CacheManager>.Instance.GetPrefabCanvas(CacheManager.ePrefabCanvas.MenuTop));
                break;
            case eMenu.CHARA:
                m_canvas_list[a] = MonoBehaviour.Instantiate(SingletonMonoBehaviour<CacheManager>.Instance.GetPrefabCanvas(CacheManager.ePrefabCanvas.Chara));
                break;
            case eMenu.STR:
                m_canvas_list[a] = MonoBehaviour.Instantiate(SingletonMonoBehaviour<CacheManager>.Instance.GetPrefabCanvas(CacheManager.ePrefabCanvas.Strength));
                break;
            case eMenu.EQUIP:
                m_canvas_list[a] = MonoBehaviour.Instantiate(SingletonMonoBehaviour<CacheManager>.Instance.GetPrefabCanvas(CacheManager.ePrefabCanvas.Equip));
                break;
            case eMenu.SKILL:
                m_canvas_list[a] = MonoBehaviour.Instantiate(SingletonMonoBehaviour<CacheManager>.Instance.GetPrefabCanvas(CacheManager.ePrefabCanvas.Skill));
                break;
            case eMenu.ITEM:
                m_canvas_list[a] = MonoBehaviour.Instantiate(SingletonMonoBehaviour<CacheManager>.Instance.GetPrefabCanvas(CacheManager.ePrefabCanvas.Item));
                break;
            case eMenu.QUEST:
                m_canvas_list[a] = MonoBehaviour.Instantiate(SingletonMonoBehaviour<CacheManager>.Instance.GetPrefabCanvas(CacheManager.ePrefabCanvas.Quest));
                break;
            case eMenu.SAVE:
                // SAVE and PARTY prefabs come from m_map_scene, while every other listed state
                // instantiates a CacheManager canvas prefab.
                m_canvas_list[a] = MonoBehaviour.Instantiate(m_map_scene.Save_GetPrefab());
                break;
            case eMenu.PARTY:
                m_canvas_list[a] = MonoBehaviour.Instantiate(m_map_scene.PartyEdit_GetPrefab());
                break;
            case eMenu.CONFIG:
                m_canvas_list[a] = MonoBehaviour.Instantiate(SingletonMonoBehaviour<CacheManager>.Instance.GetPrefabCanvas(CacheManager.ePrefabCanvas.Config));
                break;
            case eMenu.HELP:
                m_canvas_list[a] = MonoBehaviour.Instantiate(SingletonMonoBehaviour<CacheManager>.Instance.GetPrefabCanvas(CacheManager.ePrefabCanvas.Help));
                break;
            case eMenu.SHOP:
                m_canvas_list[a] = MonoBehaviour.Instantiate(SingletonMonoBehaviour<CacheManager>.Instance.GetPrefabCanvas(CacheManager.ePrefabCanvas.Shop));
                break;
        }
        // A state with no case leaves the slot unchanged and still returns true.
        return true;
    }

    // Canvasの初期化
    private void InitializeCanvas(int _state)
    {
        // This covers the same twelve states as CreateCanvas, and an unlisted state does nothing.
        switch (_state)
        {
            case eMenu.TOP:    MenuTop_Initialize(); break;
            case eMenu.CHARA:  Chara_Initialize(); break;
            case eMenu.STR:    STR_Initialize(); break;
            case eMenu.EQUIP:  Equip_Initialize(); break;
            case eMenu.SKILL:  Skill_Initialize(); break;
            case eMenu.ITEM:   Item_Initialize(); break;
            case eMenu.QUEST:  Quest_Initialize(); break;
            case eMenu.SAVE:   Save_Initialize(); break;
            case eMenu.PARTY:  Party_Initialize(); break;
            case eMenu.CONFIG: Config_Initialize(); break;
            case eMenu.HELP:   Help_Initialize(); break;
            case eMenu.SHOP:   Shop_Initialize(); break;
        }
    }

    // Canvasの動き
    private void ProcCanvas(int _state)
    {
        // Dispatch goes by state, not layer, so the state's own routine runs even when its layer's
        // canvas was created for another state.
        switch (_state)
        {
            case eMenu.TOP:    MenuTop_Main(); break;
            case eMenu.CHARA:  Chara_MainProc(); break;
            case eMenu.STR:    STR_MainProc(); break;
            case eMenu.EQUIP:  Equip_MainProc(); break;
            case eMenu.SKILL:  Skill_Main(); break;
            case eMenu.ITEM:   Item_MainProc(); break;
            case eMenu.QUEST:  Quest_MainProc(); break;
            case eMenu.SAVE:   Save_Main(); break;
            case eMenu.PARTY:  Party_Main(); break;
            case eMenu.CONFIG: Config_Main(); break;
            case eMenu.HELP:   Help_MainProc(); break;
            case eMenu.SHOP:   Shop_MainProc(); break;
        }
    }

    // 移り変わる時のレイヤーの取得
    private int GetCanvasLayer(int _state)
    {
        // There are three layers: 0 for TOP and CHARA, 1 for most sub-screens, and 2 for STR
        // alone. m_canvas_list therefore needs at least three slots. Unknown states fall back to 0
        // and share TOP's slot.
        switch (_state)
        {
            case eMenu.TOP:
            case eMenu.CHARA:
                return 0;

            case eMenu.EQUIP:
            case eMenu.SKILL:
            case eMenu.ITEM:
            case eMenu.QUEST:
            case eMenu.SAVE:
            case eMenu.PARTY:
            case eMenu.CONFIG:
            case eMenu.HELP:
            case eMenu.SHOP:
                return 1;
            case eMenu.STR:
                return 2;
        }
        return 0;
    }

    // Canvasの削除
    // 指定したステートが移り変わる時にもう必要なくなる場合呼び出す
    private void RemoveCanvas(int _state,int _next_state)
    {
        // Only TOP and CHARA do work when left, and each is given the destination state. Leaving
        // any other listed state changes nothing here.
        switch (_state)
        {
            case eMenu.STR: 
            case eMenu.EQUIP:
            case eMenu.SKILL:
            case eMenu.ITEM:
            case eMenu.QUEST:
            case eMenu.SAVE:
            case eMenu.PARTY:
            case eMenu.CONFIG:
            case eMenu.HELP:
            case eMenu.SHOP:
                break;

            ///////////////////
            // 特別な処理が必要なものを続行
            ///////////////////

            case eMenu.TOP:    MenuTop_Remove(_next_state);     break;
            case eMenu.CHARA:  Chara_Remove(_next_state);      break;
        }
    }

    // Canvasを前に戻した際の処理
    private void ComeBackCanvas(int _state, int _prev_state)
    {
        // Only TOP, CHARA and ITEM react when returned to, and each is given the state it came
        // back from.
        switch (_state)
        {
            case eMenu.TOP:    Top_ComeBack(_prev_state);     break;
            case eMenu.CHARA:  MenuChara_ComeBack(_prev_state);      break;
            case eMenu.ITEM:   Item_ComeBack(_prev_state); break;

            case eMenu.STR:
            case eMenu.EQUIP:
            case eMenu.SKILL:
            case eMenu.HELP:
            case eMenu.QUEST:
            case eMenu.PARTY:
            case eMenu.SAVE:
            case eMenu.CONFIG:
            case eMenu.SHOP:
                break;
        }
    }

    // Canvasの完全削除
    private void DestoryCanvas(int _state)
    {
        int layer = GetCanvasLayer(_state);
        // This is skipped entirely when the slot is empty, so the per-state Destroy hooks below
        // run only if a canvas existed.
        if (m_canvas_list[layer] != null)
        {
            // DestroyImmediate removes the canvas at once rather than at the end of the frame, and
            // the slot is nulled right after.
            Object.DestroyImmediate(m_canvas_list[layer]);
            m_canvas_list[layer] = null;
            // The layer's object list is cleared together with its canvas slot.
            m_game_object_list[layer].Clear();

            // The hook follows the state passed in, not the state that created the canvas in the
            // slot. Only CHARA, ITEM, STR, EQUIP, PARTY and SAVE have one.
            switch (_state)
            {
                case eMenu.CHARA:  Chara_Destroy(); break;
                case eMenu.ITEM:   Item_Destroy(); break;
                case eMenu.STR:    STR_Destroy(); break;
                case eMenu.EQUIP:  MenuEquip_Destroy(); break;
                case eMenu.PARTY:  Party_Destroy(); break;
                case eMenu.SAVE:   Save_Destroy(); break;
            }
        }
    }

    // 移り変わる時の一つ前(必ず更新されている状態)に対する初期化処理
    private void InitEffectPrevCanvas(int _state)
    {
        // Only TOP has a hook here. Every other state does nothing.
        switch (_state)
        {
            case eMenu.TOP:
                // トップの子UIにはトップからのコマンドなどが走るので手前側で規定する
                MenuTop_InitEffectPrev();
                break;
        }
    }
    // 移り変わる時の一つ後に対する初期化処理
    private void InitEffectAfterCanvas(int _state)
    {
        switch (_state)
        {
            case eMenu.TOP:
                // 1層より上に. 前に戻った際に演出を呼び出すので.
                Top_InitEffectAfter();
                break;
        }
    }

    // Canvasのタッチ受付処理の有効状態
    // タッチ受付の判定も行ってもらうのでCanvasに対して行う
    private void RaycastActiveCnavas(int _state, bool _active)
    {
        int a = GetCanvasLayer(_state);
        // This is a no-op when the layer has no canvas. Otherwise the canvas needs a
        // GraphicRaycaster component, or GetComponent returns null and the assignment throws.
        if (m_canvas_list[a] == null) { return; }
        m_canvas_list[a].GetComponent<GraphicRaycaster>().enabled = _active;
    }

    // フェード処理を開始するかどうかの判定
    private bool StartFadeProcCancel(int _state)
    {
        // Returns true only for CONFIG and SHOP, the same set as CheckEndFadeProcNeed.
        switch (_state)
        {
            case eMenu.CONFIG:
            case eMenu.SHOP:
                return true;
        }
        return false;
    }

    // フェード処理の終了待ちが必要かどうか
    private bool CheckEndFadeProcNeed(int _state)
    {
        // TurnEndEffect consults this only when the layer changes, because same-layer moves fade
        // regardless.
        switch (_state)
        {
            case eMenu.CONFIG:
            case eMenu.SHOP:
                return true;
        }
        return false;
    }

}
