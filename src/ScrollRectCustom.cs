/*
 * Extends ScrollRect so that a short left-button drag still clicks the item it started on, and
 * adds helpers that bring an item into view, step the content with gamepad keys and toggle
 * vertical scrolling. OnInitializePotentialDrag records the object the EventSystem has selected,
 * OnBeginDrag records the pointer position, and OnEndDrag raycasts at release. If the pointer
 * moved 50 units or less and the pointer-down handler under it is the recorded object, a click is
 * sent to it on a copied event. The scroll helpers move content.anchoredPosition.y and clamp it to
 * the range 0 to content height minus view height.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollRectCustom : ScrollRect
{

    //クリック判定可能な距離
    private const float TOUCH_ENABLE_DISTANCE = 50.0f;

    //ホイール動作の速度
    private const float SCROLL_SENSITIVITY = 50.0f;


    //----------

    //最後に選択されたオブジェクト
    private GameObject LaseSelectObject;

    //開始位置
    private Vector2 StartPosition = Vector2.zero;

    /// <summary>
    /// 最初に呼ばれる
    /// </summary>
    private void Start()
    {
        // ScrollRect's own Start setup runs first, then the mouse wheel speed is set to 50.
        base.Start();

        //ホイールの速度設定
        scrollSensitivity = SCROLL_SENSITIVITY;
    }

    //--------------------------------------------------
    //オブジェクトのドラッグ関連
    //--------------------------------------------------

    /// <summary>
    /// ドラッグ許可するオブジェクトを変更する
    /// </summary>
    public void ChangeDragObject(PointerEventData _eventData)
    {
        // Makes this scroll rect the drag target of the event, so a drag begun on a child goes to
        // the list, then runs the press setup for it.
        _eventData.pointerDrag = gameObject;
        OnInitializePotentialDrag(_eventData);
    }

    //----------

    /// <summary>
    /// ドラッグの初期化対象
    /// </summary>
    public override void OnInitializePotentialDrag(PointerEventData _eventData)
    {
        // Read before the base call; this is the candidate that a later short drag may click.
        GameObject current_select = EventSystem.current.currentSelectedGameObject;

        //----------

        //ScrollRectの処理
        base.OnInitializePotentialDrag(_eventData);

        //判定対象か
        if (CheckValidEvent(_eventData) == false)
        {
            return;
        }

        //初期値
        LaseSelectObject = null;
        // With nothing selected the recorded object stays null and OnEndDrag sends no click.
        if (current_select != null)
        {
            LaseSelectObject = current_select;      //選択したオブジェクト
        }
    }

    /// <summary>
    /// ドラッグ開始
    /// </summary>
    public override void OnBeginDrag(PointerEventData _eventData)
    {
        // The distance test measures from the position where the drag began, not from the press
        // position.
        StartPosition = _eventData.position;

        //ScrollRectの処理
        base.OnBeginDrag(_eventData);
    }

    /// <summary>
    /// ドラッグ終了
    /// </summary>
    public override void OnEndDrag(PointerEventData _eventData)
    {
        //ScrollRectの処理
        base.OnEndDrag(_eventData);

        //判定対象か
        if (CheckValidEvent(_eventData) == false)
        {
            return;
        }

        //距離判定
        float len = Vector2.Distance(StartPosition, _eventData.position);

        //ドラッグ終了地点が初期化地点から離れた場合は、クリック対象にしない
        if (len > TOUCH_ENABLE_DISTANCE)
        {
            // Start (100,100) and release (100,160) give 60 > 50, so the recorded object is
            // dropped; a release at (100,140) gives 40 and keeps it.
            LaseSelectObject = null;
        }

        //選択した要素ならクリック判定発生
        if (LaseSelectObject != null)
        {
            // Raycasts at the release position into the shared static list, which is cleared right
            // after so the next call starts empty.
            EventSystem.current.RaycastAll(_eventData, RayCastResultList);
            RaycastResult rayresult = GetFirstRaycast(RayCastResultList);
            RayCastResultList.Clear();
            NotifyClickEvent(rayresult, _eventData);    //処理発生
        }

        // Cleared after the distance and click steps so the same object cannot be clicked by a
        // later drag.
        LaseSelectObject = null; //判定終了
    }

    //--------------------------------------------------
    //補助処理
    //--------------------------------------------------

    /// <summary>
    /// 最初にレイキャストしたオブジェクトを取得する
    /// </summary>
    protected static RaycastResult GetFirstRaycast(IEnumerable<RaycastResult> _results)
    {
        // Results come in the order RaycastAll sorted them; with no hit holding a GameObject, a
        // default RaycastResult with a null gameObject is returned, which NotifyClickEvent treats
        // as no target.
        foreach (var result in _results)
        {
            if (result.gameObject != null)
            {
                return result;
            }
        }
        return new RaycastResult();
    }

    //----------

    /// <summary>
    /// クリック判定
    /// </summary>
    protected void NotifyClickEvent(RaycastResult _raycast, PointerEventData _original)
    {
        //選択したオブジェクトが無い
        if (LaseSelectObject == null)
        {
            return;
        }

        //レイキャストで取得したオブジェクトが無い
        GameObject raycast_object = _raycast.gameObject;
        if (raycast_object == null)
        {
            return;
        }

        //イベントを実行するオブジェクトを取得
        GameObject press = ExecuteEvents.GetEventHandler<IPointerDownHandler>(raycast_object);
        // press is the nearest object from the hit upward that handles pointer-down, so a hit on a
        // label inside a button resolves to the button; null means nothing under the pointer takes
        // presses.
        if (press == null)
        {
            return;
        }

        //レイキャストしたオブジェクトと選択したオブジェクトが違う場合
        if (press != LaseSelectObject)
        {
            // Clicks only when the release lands on the same handler that was selected at press
            // time; releasing over another item sends nothing.
            return;
        }

        //イベントを作る
        PointerEventData temp = CopyEventData(_original);
        temp.pointerCurrentRaycast = _raycast;  //レイキャストしたオブジェクト
        temp.pointerPressRaycast = _raycast;    //ボタンを押したオブジェクト
        // pointerPress gets the handler object, while rawPointerPress keeps the object the ray
        // actually hit.
        temp.pointerPress = press;          
        temp.rawPointerPress = raycast_object;
        temp.eligibleForClick = true;           //クリック判定に参加するか

        //イベント発生
        ExecuteEvents.Execute(temp.pointerPress, temp, ExecuteEvents.pointerClickHandler);
    }

    //----------

    /// <summary>
    /// 判定対象かチェックする
    /// </summary>
    protected bool CheckValidEvent(PointerEventData _eventData)
    {
        // Non-left buttons and an inactive component skip only the click emulation; the base
        // scroll handling already ran before this check in both callers.
        if (_eventData.button != PointerEventData.InputButton.Left)                     //左ボタン以外の場合
        {
            return false;
        }

        return (IsActive() == true);                                            //アクティブかを判定し返す
    }

    /// <summary>
    /// EventData の値を全て複製する
    /// </summary>
    protected PointerEventData CopyEventData(PointerEventData _original)
    {
        // A new event tied to the current EventSystem, filled field by field; any field not copied
        // below keeps its constructor default.
        PointerEventData temp = new PointerEventData(EventSystem.current);

        temp.selectedObject = _original.selectedObject;                         //選択したオブジェクト
        temp.hovered = _original.hovered;

        temp.button = _original.button;                                         //ボタンとクリック数
        temp.clickCount = _original.clickCount;
        temp.clickTime = _original.clickTime;

        temp.delta = _original.delta;                                           //位置の誤差

        temp.dragging = _original.dragging;                                     //ドラッグの関連
        temp.eligibleForClick = _original.eligibleForClick;
        temp.pointerCurrentRaycast = _original.pointerCurrentRaycast;
        temp.pointerDrag = _original.pointerDrag;

        temp.pointerEnter = _original.pointerEnter;                             //マウスポインタの位置？
        temp.pointerId = _original.pointerId;

        temp.pointerPress = _original.pointerPress;                             //ボタンを押したオブジェクト
        temp.pointerPressRaycast = _original.pointerPressRaycast;

        temp.position = _original.position;                                     //ボタンを押しているか
        temp.pressPosition = _original.pressPosition;
        temp.rawPointerPress = _original.rawPointerPress;

        temp.scrollDelta = _original.scrollDelta;                               //スクロールの変化量

        temp.useDragThreshold = _original.useDragThreshold;                     //誤差の許容量を使うか

        return temp;
    }

    //--------------------------------------------------
    //スクロール関連
    //--------------------------------------------------

    /// <summary>
    /// 選択した要素が画面内に映るように動く
    /// </summary>
    public void SelectNodeShowPosMove(GameObject _node, float _size_cor = 0.0f, bool _use_pivot = false, Vector2? _pivot = null)
    {
        // Only vertical lists move; a content shorter than the viewport has nothing to scroll and
        // is left as is.
        if (vertical == true)
        {
            // Throws InvalidCastException unless this object and _node both use RectTransform.
            RectTransform self = (RectTransform)gameObject.transform;

            if (content.sizeDelta.y < self.sizeDelta.y)
            {
                return;
            }

            //ディスプレイサイズと要素サイズの差分を取得して
            //生成した位置から引く

            //----------

            RectTransform node = (RectTransform)_node.transform;

            // 現在のScroll量を考慮
            // Pivotを考慮

            //Y位置
            float y_plus = node.anchoredPosition.y + content.anchoredPosition.y;
            // When _use_pivot is true, _pivot must have a value, since reading Value on a null
            // Nullable throws InvalidOperationException.
            float piv = node.pivot.y;
            if(_use_pivot == true)
            {
                piv = _pivot.Value.y;
            }
            
            // Adding pivot times height moves from the pivot point to the node's top edge; y_minus
            // is then its bottom edge. Node y -100, content y 120, height 50, pivot 0.5 give top
            // 45 and bottom -5.
            y_plus += piv * node.sizeDelta.y;
            float y_minus = y_plus - node.sizeDelta.y;

            //調整値を入れる
            y_plus += node.sizeDelta.y * _size_cor;
            // _size_cor widens both edges by that fraction of the node height: 0.2 on the example
            // above gives top 55 and bottom -15.
            y_minus -= node.sizeDelta.y * _size_cor;

            {
                //ビューポート上で表示されていないとき
                //下からはみ出て見えていない場合
                if (y_plus > 0.0f)
                {

                    // A top edge above zero is removed by shifting the content by that amount:
                    // content y 120 with top 55 becomes 65.
                    content.anchoredPosition = new Vector2(content.anchoredPosition.x, content.anchoredPosition.y - y_plus);

                    //下への移動の最小移動量に達した場合
                    if (content.anchoredPosition.y < 0.0f)
                    {
                        // Content y never goes below 0, the start of the scroll range.
                        content.anchoredPosition = new Vector2(content.anchoredPosition.x, 0.0f);
                    }

                }
            }


            {
                // The lower bound is the negative viewport height, e.g. -300 for a 300-unit
                // viewport.
                float under_check = -self.sizeDelta.y;

                //ビューポート下で映っていないとき
                //上からはみ出て見えていない場合
                if (y_minus < under_check)
                {
                    // A bottom edge at -370 with a bound of -300 raises content y by 70.
                    content.anchoredPosition = new Vector2(
                        content.anchoredPosition.x,
                        content.anchoredPosition.y + (under_check - y_minus));

                    //条件変更
                    float sub = content.sizeDelta.y - content.anchoredPosition.y;

                    //それ以上動かないときは補正して終了
                    if (self.sizeDelta.y > sub)
                    {
                        // The remaining content below the new position must still fill the
                        // viewport; otherwise content y is pinned to content height minus view
                        // height.
                        content.anchoredPosition = new Vector2(content.anchoredPosition.x, content.sizeDelta.y - self.sizeDelta.y);
                    }

                }
            }
        }

    }

    /// <summary>
    /// 保護者と選択したオブジェクトが決められた位置に来るように動く
    /// </summary>
    public void NodeShowPosMove_UseGuide(RectTransform _self_guide_t, RectTransform _self_guide_b, RectTransform _node_guide_t, RectTransform _node_guide_b)
    {
        // Each guide pair compares world-space y of a viewport guide with a node guide; the top
        // pair is checked first and wins, so a single call applies at most one correction.
        if (vertical == true)
        {
            RectTransform self = (RectTransform)gameObject.transform;

            if (content.sizeDelta.y < self.sizeDelta.y)
            {
                return;
            }

            //上限オーバーの補正
            if (_self_guide_t.position.y < _node_guide_t.position.y)
            {
                // The node guide is moved onto the viewport guide only to read the move in its
                // local units, then put back; without the restore the node's layout would change.
                Vector2 node_prev = _node_guide_t.anchoredPosition;

                //要素の位置を変える
                _node_guide_t.position = _self_guide_t.position;

                //要素位置変化の差分を取得
                float sub = node_prev.y - _node_guide_t.anchoredPosition.y;

                //要素位置を戻す
                _node_guide_t.anchoredPosition = node_prev;

                //設定位置からマウス移動の量を差し引いて戻し先にする
                float add = content.anchoredPosition.y - sub;

                //要素をその分戻して上限補正
                content.anchoredPosition = new Vector2(content.anchoredPosition.x, Mathf.Max(0.0f, add));
                // Content y is kept at 0 or above, and the bottom guides are not checked in this
                // call.
                return;
            }

            //下限オーバーの補正
            if (_self_guide_b.position.y > _node_guide_b.position.y)
            {
                Vector2 node_prev = _node_guide_b.anchoredPosition;

                //要素の位置を変える
                _node_guide_b.position = _self_guide_b.position;

                //要素位置変化の差分を取得
                float sub = _node_guide_b.anchoredPosition.y - node_prev.y;

                //要素位置を戻す
                _node_guide_b.anchoredPosition = node_prev;

                //設定位置からマウス移動の量を下限の値に足して戻し先にする
                float add = content.anchoredPosition.y + sub;

                //要素をその分戻して下限補正
                content.anchoredPosition = new Vector2(content.anchoredPosition.x, Mathf.Min(content.sizeDelta.y - self.sizeDelta.y, add));
            }
        }
    }

    /// <summary>
    /// スクロールに使ってるボタンが押されたときの挙動
    /// </summary>
    public void HardkeyScroll(bool _rate_scroll = true, float _rate = 2.0f, bool _fix_scroll = false, float _fix = 15.0f)
    {
        // -1 for up or right, 1 for down or left; if both groups are pressed, down or left wins.
        int key = 0;

        if (GamePadController.PRESS_UP() == true || GamePadController.PRESS_RIGHT() == true)
        {
            key = -1;
        }
        if (GamePadController.PRESS_DOWN() == true || GamePadController.PRESS_LEFT() == true)
        {
            key = 1;
        }

        //----------

        //キーが押されていなかったら、終了
        if(key == 0)
        {
            return;
        }

        if (vertical == true)
        {
            RectTransform self = (RectTransform)gameObject.transform;
            if (content.sizeDelta.y < self.sizeDelta.y)
            {
                return;
            }

            float fix = 0.0f;

            //サイズの数値から量を取得
            if(_rate_scroll == true)
            {
                // Rate mode scrolls by a percentage of content height: 1000 units with a rate of 2
                // moves 20 per call.
                fix = content.sizeDelta.y * (_rate / 100.0f) * key;
            }

            //固定の量を取得
            if(_fix_scroll == true)
            {
                // A fixed step replaces the rate step when both flags are set; with neither set
                // the step is 0 and only the clamping below applies.
                fix = _fix * key;
            }

            //----------

            content.anchoredPosition = new Vector2(content.anchoredPosition.x, content.anchoredPosition.y + fix);

            //条件変更
            float sub = content.sizeDelta.y - content.anchoredPosition.y;

            //下限の値より超えたら補正
            if (content.anchoredPosition.y < 0.0f)
            {
                content.anchoredPosition = new Vector2(content.anchoredPosition.x, 0.0f);
            }

            //上限より超えたら補正
            if (sub < self.sizeDelta.y)
            {
                content.anchoredPosition = new Vector2(content.anchoredPosition.x, content.sizeDelta.y - self.sizeDelta.y);
            }
        }
    }


    /// <summary>
    /// 縦移動の有効無効を切り替える
    /// </summary>
    public void SetVerticalScrollBarActive()
    {
        // Vertical scrolling is enabled only when the content is strictly taller than the
        // viewport; equal heights turn it off.
        RectTransform selft = (RectTransform)gameObject.transform;

        //横スクロール以外でScrollRectしか使ってないのないで決めうち
        gameObject.GetComponent<ScrollRectCustom>().vertical = (selft.sizeDelta.y < content.sizeDelta.y);
    }

    //--------------------------------------------------
    /// <summary>
    /// レイキャストの結果を取得する配列
    /// </summary>
    private static List<RaycastResult> RayCastResultList = new List<RaycastResult>();
}
