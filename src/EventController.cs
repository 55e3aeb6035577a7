/*
 * Binds a map event's data to a scene object, decides each time it is polled whether the event
 * should start, and drives its emotion icon. The object registers with CharacterManager in Start,
 * and again through SetEventData when asked, and removes itself on destroy. SetEventData must come
 * before Initialize and CheckEventer, which both return early without data. Initialize positions
 * the object, copies the collision rectangle and sets up the child EmotionController. CheckEventer
 * checks flags, collision and whether the event is already playing, then marks it playing;
 * CheckColl also shows or hides the icon for PlayerFront triggers.
 */
using UnityEngine;

public class EventController : MonoBehaviour
{
    /// <summary>
    /// Event data; null until SetEventData runs.
    /// </summary>
    private MapDataEvent           SelfData   = null;
    /// <summary>
    /// Set only by Initialize, for events that use collision and have an icon kind; otherwise null.
    /// </summary>
    private EmotionController      m_emo_ctrl = null;
    /// <summary>
    /// Working copy whose size comes from SelfData; its center is overwritten on every GetCollRect
    /// call.
    /// </summary>
    private Rect                   m_collRect = new Rect();  // 当たり判定データControllerバージョン

    //----------------------------------
    private void Start() 
    {
        CharacterManager cman = CharacterManager.Instance;
        // Unlike OnDestroy, there is no null check here, so CharacterManager.Instance must exist
        // by Start.
        cman.Event_Entry(this);
    }

    //----------------------------------
    private void OnDestroy()
    {
        CharacterManager cman = CharacterManager.Instance;
        if(cman != null){
            cman.Event_Remove(this);
        }
        if(m_emo_ctrl != null){
            m_emo_ctrl.RequestHideProc(true);
        }
    }

    //----------------------------------
    public void SetEventData(MapDataEvent _data, bool _new_entry = false)
    {
        SelfData = null;
        SelfData = _data;

        // Registers with CharacterManager again, in addition to the registration made in Start.
        if(_new_entry == true){
            CharacterManager cman = CharacterManager.Instance;
            cman.Event_Entry(this);
        }
    }

    //----------------------------------
    public void Initialize(NPCController _npc, Sprite[] _emo_sprites = null)
    {
        if(SelfData == null){
            return;
        }

        // With an NPC, the data position is an offset from the current position; otherwise it is
        // an absolute position. Z is kept in both cases. Example: an NPC at (3,1) with m_position
        // (0,0.5) ends up at (3,1.5).
        bool npc_check = (_npc != null) ? true : false;
        //-------------------------
        // 座標補正
        Vector3 pos = this.gameObject.transform.position;
        if (npc_check == true)
        {
            pos.x += SelfData.m_position.x;
            pos.y += SelfData.m_position.y;
        }
        else
        {
            pos.x = SelfData.m_position.x;
            pos.y = SelfData.m_position.y;
        }

        this.gameObject.transform.position = pos;

        if(npc_check == true && SelfData.m_useSelfCollRect == true){
            // Writes the NPC's rectangle into the shared SelfData object itself.
            SelfData.m_collRect = _npc.Coll_GetSelfRectData();
        }
        m_collRect = SelfData.m_collRect;

        // Only collision events with an icon kind get an icon; all others have it cleared.
        if(SelfData.m_useColl == true && SelfData.m_iconKind != MapDataEvent.eEventIconKind.None){ 
            if(m_emo_ctrl == null){
                m_emo_ctrl = this.gameObject.GetComponentInChildren<EmotionController>();
            }
            if(m_emo_ctrl == null){
                return;
            }
            m_emo_ctrl.RequestHideProc(true);

            // Sprite order is Talk, Question, Exclamation, so these kinds need at least three
            // entries; other kinds keep the current sprite.
            if(_emo_sprites != null){
                SpriteRenderer sr = m_emo_ctrl.GetComponent<SpriteRenderer>();
                switch(SelfData.m_iconKind){
                    case MapDataEvent.eEventIconKind.Talk:        { sr.sprite = _emo_sprites[0]; }break;
                    case MapDataEvent.eEventIconKind.Question:     { sr.sprite = _emo_sprites[1]; }break;
                    case MapDataEvent.eEventIconKind.Exclamation:   { sr.sprite = _emo_sprites[2]; }break;
                }
            }
            // Must run after m_collRect is assigned, because SetEmotionPos reads GetCollRect.
            SetEmotionPos();

        }else{
            if(m_emo_ctrl != null){
                m_emo_ctrl.GetComponent<SpriteRenderer>().sprite = null;
            }
            // Dropping the reference stops CheckColl from driving an icon.
            m_emo_ctrl = null;
        }
    }

    //----------------------------------
    public bool CheckEventer(EventManager _evt)
    {
        if(SelfData == null){
            return false;
        }

        if(this.gameObject.activeInHierarchy == false){
            return false;
        }

        // 起動禁止フラグがある
        if(SelfData.m_useDisableFlags == true){
            // Any matching disable flag blocks the start.
            if(SelfData.m_disableFlags.Check(_evt) == true){
                return false;
            }
        }
        
        // 起動条件フラグが満たされているかどうか
        if(SelfData.m_useFlag == true){
            if(SelfData.m_flagData.Check() == false){
                return false;
            }
        }

        // 当たり判定が重なっているかどうか
        if(SelfData.m_useColl == true) {
            // CheckColl updates the icon as a side effect, so the icon changes only when the flag
            // checks above pass.
            if(CheckColl(_evt) == false){
                return false;
            }
        }
        // 既に起動しているかどうか
        if(_evt.IsPlayingEventer(SelfData.m_dataName, SelfData.m_fileName) == true){
            return false;
        }
        // Claims the event, so a true return means it is already registered as playing.
        _evt.SetEventer(SelfData.m_dataName, SelfData.m_fileName);

        if(SelfData.m_playerStop == true){  // 起動と同時にプレイヤーを停止させる設定がONになっている場合に停止する
            CharacterManager cman = CharacterManager.Instance;
            cman.Player_Stop();
        }

        return true;    // 起動開始
    }

    //----------------------------------
    private bool CheckColl(EventManager _evt)
    {
        // Used below with XOR to negate an overlap result.
        bool TRUE = true;
        // While this flag is set, no collision-triggered event starts and the icon is not updated.
        if(PriritecLicence.m_licence_crack == true){
            return false;
        }

        bool check_emo_set = false;
        CharacterManager cman = CharacterManager.Instance;

        //--------------
        // Player
        Rect target_rect = new Rect();
        // Any other trigger kind leaves an empty default Rect. Icon handling applies only to
        // PlayerFront when an icon exists.
        switch(SelfData.m_collTrigger){
            case MapDataEvent.eCollTriggerKind.Player:{
                target_rect = cman.GetMainCollRect();
            }break;
            case MapDataEvent.eCollTriggerKind.PlayerFront:{
                target_rect = cman.GetMainPlayerFrontCheckRect();
                check_emo_set = (m_emo_ctrl != null) ? true : false;
            }break;
            case MapDataEvent.eCollTriggerKind.Npc:{
                target_rect = cman.Npc_GetCollRect(SelfData.m_collTriggerID);
            }break;
        }   

        bool ret = false;
        // Reverse kinds negate the result. Contain kinds halve the target size while its x,y
        // corner stays fixed, so (0,0) size (2,2) becomes (0,0) to (1,1).
        switch(SelfData.m_collCheck){
            case MapDataEvent.eCollCheckKind.Collision:
                ret = GetCollRect().Overlaps(target_rect);
                break;
            case MapDataEvent.eCollCheckKind.CollisionReverse:
                ret = GetCollRect().Overlaps(target_rect) ^ TRUE;
                break;
            case MapDataEvent.eCollCheckKind.Contain:
                target_rect.size /= 2;
                ret = GetCollRect().Overlaps_2(target_rect);
                break;
            case MapDataEvent.eCollCheckKind.ContainReverse:
                target_rect.size /= 2;
                ret = GetCollRect().Overlaps_2(target_rect) ^ TRUE;
                break;

        }
        // emo_check
        if(check_emo_set == true){
            bool emo_check = ret;
            float emo_alpha = 1.0f;
            // If the trigger rectangle fails, the wider search-around rectangle is tried instead,
            // without halving, and any icon is shown at half alpha.
            if(emo_check == false){
                target_rect = cman.GetMainPlayerSerachAroundRect();
                switch(SelfData.m_collCheck){
                    case MapDataEvent.eCollCheckKind.Collision:
                        emo_check = GetCollRect().Overlaps(target_rect);
                        break;
                    case MapDataEvent.eCollCheckKind.CollisionReverse:
                        emo_check = GetCollRect().Overlaps(target_rect) ^ TRUE;
                        break;
                    case MapDataEvent.eCollCheckKind.Contain:
                        emo_check = GetCollRect().Overlaps_2(target_rect);
                        break;
                    case MapDataEvent.eCollCheckKind.ContainReverse:
                        emo_check = GetCollRect().Overlaps_2(target_rect) ^ TRUE;
                        break;
                }

                emo_alpha = 0.5f;
            } 

            if(emo_check == true){
                // While a character event or an encounter is in progress, the icon is neither
                // shown nor hidden.
                if(_evt.Chara_CheckCharaEventNowProc() == false && CacheManager.Instance.m_now_encount_proc == false){
                    m_emo_ctrl.RequestShowProc(emo_alpha);
                }
            }else{
                m_emo_ctrl.RequestHideProc(false);
            }
        }
        // Even with an overlap, a PlayerFront event starts only if GetMainPlayerFrontCheck agrees;
        // the icon decision above used the result before this check.
        if(ret == true && SelfData.m_collTrigger == MapDataEvent.eCollTriggerKind.PlayerFront){
            ret = cman.GetMainPlayerFrontCheck();   // targetは自分か？調べる
        }

        return ret;
    }

    //----------------------------------
    public void RequestEmotionHide()
    {
        if(m_emo_ctrl != null){
            m_emo_ctrl.RequestHideProc(true);
        }
    }

    //----------------------------------
    private Rect GetCollRect()
    {
        m_collRect.center = this.gameObject.transform.position;
        // The offset puts the bottom edge at position.y + m_collRect.y. With position (2,0),
        // offset (0,0) and height 1, the rectangle spans y 0 to 1.
        m_collRect.center = m_collRect.center + new Vector2(SelfData.m_collRect.x, ((m_collRect.size.y * 0.5f) + SelfData.m_collRect.y));
        return m_collRect;
    }

    //----------------------------------
    private Rect GetCollRect(Vector3 _pos)
    {
        m_collRect.center = _pos;
        m_collRect.center = m_collRect.center + new Vector2(SelfData.m_collRect.x, ((m_collRect.size.y * 0.5f) + SelfData.m_collRect.y));
        return m_collRect;
    }

    //----------------------------------
    private void SetEmotionPos()
    {
        Vector3 pos;
        bool defFlag = false;

        // An NPC's icon sits at local zero with the default offsets applied. Otherwise it sits at
        // the top-center of the collision rectangle, with the defaults skipped. Either result is
        // assigned as a localPosition.
        if(this.gameObject.GetComponent<NPCController>() != null){
            defFlag = false;
            pos = Vector3.zero;
        }else{
            defFlag = true;
            Rect rt = GetCollRect();
            pos = rt.center;
            pos.y = pos.y + (rt.height / 2);
        }

        if(SelfData != null){
            pos.x += SelfData.m_iconPosCor.x;
            pos.y += SelfData.m_iconPosCor.y;
        }

        // The object's x scale is passed so that the icon's target scale is its inverse.
        m_emo_ctrl.SetPosition(this.gameObject.transform.localScale.x, pos, defFlag);
    }

    //----------------------------------------------------
    // 加工した当たり判定のデバッグ用描画
    //----------------------------------------------------
    public void Debug_DrawRect(Texture2D _tex)
    {
        // Also moves m_collRect.center, just as the collision checks do.
        Rect rt = GetCollRect();
        Util.WorldPositionToScreenDrawGUIRect(new Vector2(rt.xMin, rt.yMin), new Vector2(rt.xMax, rt.yMax), _tex);
    }
}
