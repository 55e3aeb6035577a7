/*
 * On Awake, and only when Util.CheckUseSafeArea returns true, moves this RectTransform: it may
 * first replace anchoredPosition with m_SetPosition, then may add m_AddPosition, so both together
 * give set plus offset.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// SafeArea有効時の補正する
/// </summary>
public class SafeAreaCorrect : MonoBehaviour
{
    [SerializeField] private bool    m_UseSetPosition = false;
    [SerializeField] private bool    m_UseAddPosition = false;

    [SerializeField] private Vector2 m_SetPosition    = Vector2.zero;
    [SerializeField] private Vector2 m_AddPosition    = Vector2.zero;

    void Awake()
    {
        if( !Util.CheckUseSafeArea() ) { return; }

        RectTransform self_rect = (RectTransform)this.gameObject.transform;

        if( m_UseSetPosition )
        {
            self_rect.anchoredPosition = m_SetPosition;
        }
        if( m_UseAddPosition )
        {
            self_rect.anchoredPosition += m_AddPosition;
        }
    }
}
