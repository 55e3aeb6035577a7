/*
 * On Awake, and only when Util.CheckiPhoneX() returns false, adds m_anchorPosY to this
 * RectTransform's anchored y and m_sizeDeltaH to its sizeDelta height, each behind its own flag.
 */
using UnityEngine;

/// <summary>
/// iPhone X用の補正クラス
/// </summary>
public class iPhoneXCorrect : MonoBehaviour {
    [SerializeField] private bool  m_useAnchorPosY_Other = false;
    [SerializeField] private float m_anchorPosY          = 0;
    [Space]
    [SerializeField] private bool  m_useSizeDeltaH_Other = false;
    [SerializeField] private float m_sizeDeltaH          = 0;

    void Awake()
    {
        if( Util.CheckiPhoneX() ) { return; }

        RectTransform self_rect = (RectTransform)this.gameObject.transform;
        Vector2 pos_tmp;

        if( m_useAnchorPosY_Other )
        {
            pos_tmp = self_rect.anchoredPosition;
            pos_tmp.y += m_anchorPosY;
            self_rect.anchoredPosition = pos_tmp;
        }
        if( m_useSizeDeltaH_Other )
        {
            pos_tmp = self_rect.sizeDelta;
            pos_tmp.y += m_sizeDeltaH;
            self_rect.sizeDelta = pos_tmp;
        }
    }
}
