/*
 * Scrollbar that ignores a press whose entered object is the child named "target" under the
 * handle, so such a press does not start the bar's own handling, while every other press goes to
 * Scrollbar. The child is looked up on press and cached once found; while it is missing, the
 * lookup repeats on each press.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// スクロールバーのわくを優先度高く設定する
/// </summary>
public class ScrollBar_RectBig : Scrollbar
{
    //--------------------------------------------------

    //仮お名前
    private const string TARGET_NAME = "target";

    //判定除外対象
    private GameObject m_temp;

    //--------------------------------------------------
    //オーバーライド
    //--------------------------------------------------

    /// <summary>
    /// ボタンを押した時
    /// </summary>
    public override void OnPointerDown(PointerEventData eventData)
    {
        //外枠の判定
        if (m_temp == null)
        {
            //緑枠にターゲットの一つがあるので取得
            Transform root = handleRect.transform.Find(TARGET_NAME);
            if (root != null)
            {
                m_temp = root.gameObject;
            }
        }

        //緑枠に入っている時は処理しない
        if (m_temp != null && eventData.pointerEnter == m_temp)
        {
            return;
        }

        //実処理
        base.OnPointerDown(eventData);
    }
}
