/*
 * Extends ButtonController with a pass-through for the EventSystem's InitializePotentialDrag
 * event. Start adds an EventTrigger, or reuses one already on the object, and registers an entry
 * that casts the event data to PointerEventData and hands it to OnInitializeDrag. OnInitializeDrag
 * then invokes whatever action was last stored with SetInitializeDragAction. The stored action is
 * set and read only through the two access methods, and it is cleared in OnDestroy.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

public class ButtonScrollList : ButtonController
{
    //=========================================================================
    // Variable
    //=========================================================================
    private Action<PointerEventData>	InitializeDragAction;		//	InitializeDrag時に呼びだされるアクション

    //=========================================================================
    // Method
    //=========================================================================
    /// <summary>
    ///リセット関数
    ///TriggerEventの設定を行う
    /// </summary>
    protected void Start()
    {
		base.Start();

        // ドラッグイベント
        var _eventTrigger = gameObject.GetComponent<EventTrigger>();
        // The existing EventTrigger is reused, so its current entries stay and this entry is
        // appended alongside them.
        if( _eventTrigger == null ){
            _eventTrigger = gameObject.AddComponent<EventTrigger>();
        }
        // InitializePotentialDragの設定を生成
        var _setting_EventTrigger = new EventTrigger.Entry();
        // InitializePotentialDragイベントに設定
        _setting_EventTrigger.eventID = EventTriggerType.InitializePotentialDrag;
        // リスナーにOnInitializeDrag関数を登録
        _setting_EventTrigger.callback.AddListener((_data) => { OnInitializeDrag((PointerEventData)_data); });
        _eventTrigger.triggers.Add(_setting_EventTrigger);
    }


    /// <summary>
    /// デストラクタ
    /// </summary>
    protected void OnDestroy()
    {
		base.OnDestroy();

        // Clears the stored action, so this destroyed button no longer holds on to the action set
        // from outside.
        InitializeDragAction = null;
    }


    //---------------------------------------
    // イベント
    //---------------------------------------
    /// <summary>
    /// ドラッグ初期化イベント
    /// </summary>
    public void OnInitializeDrag( PointerEventData _data ){
        // アクション（ボタンで設定したアクション）を起こす
        InitializeDragAction( _data );
    }


    //=========================================================================
    // AccessMethod
    //=========================================================================
    /// <summary>
    ///InitializeDragで使用するアクションを返す
    /// </summary>
    public Action<PointerEventData> GetInitializeDragAction(){
        return InitializeDragAction;
    }


    /// <summary>
    ///InitializeDragで使用するアクションを設定する
    /// </summary>
    public void SetInitializeDragAction( Action<PointerEventData> _action ){
        // Replaces any earlier action; passing null clears it.
        InitializeDragAction = _action;
    }
}
