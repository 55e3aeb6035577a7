/*
 * Bobs two shop icon images in opposite vertical directions: the up image rises by up to 10 units
 * while the down image sinks by the same amount, reversing every 0.3 seconds. Base positions,
 * direction flag and phase deadline are static, so all instances share one phase, and only the
 * first instance to reach Start records base positions. OnEnable snaps both images back to those
 * positions and restarts an outward phase.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shop_IconAnimCtrl : MonoBehaviour
{
	private const float ANIM_MOVE_RANGE = 10.0f;
	private const float ANIM_TIME = 0.3f;

	[SerializeField] private Image	m_upImage;
	[SerializeField] private Image	m_downImage;

	/// <summary>
	/// Stays true until the first CheckInitialize of any instance, and is never set back to true.
	/// </summary>
	static private bool	m_anim_init = true;

	static private float m_up_init_pos;
	static private float m_down_init_pos;

	static bool m_anim_sign;
	static float m_anim_time;

    public Shop_IconAnimCtrl()
    {
    }

    /// <summary>
    /// 初期化チェック
    /// </summary>
    void CheckInitialize()
    {
		// 初期化済みのときは何もしない
		if( !m_anim_init )
		{
			return;
		}

		// 初期化完了
		m_anim_init = false;

		// 座標保存
		m_up_init_pos = m_upImage.rectTransform.anchoredPosition.y;
		m_down_init_pos = m_downImage.rectTransform.anchoredPosition.y;
		
		// アニメーション値反転
		m_anim_sign = true;

		// 時間
		m_anim_time = Time.time + ANIM_TIME;
    }

    /// <summary>
    /// 表示状態設定
    /// </summary>
    /// <param name="_up">Up.</param>
    /// <param name="_down">Down.</param>
    public void SetImageActive(bool _up,bool _down)
    {
		m_upImage.gameObject.SetActive(_up);
		m_downImage.gameObject.SetActive(_down);
    }

	//--------------------Unity組み込み関数↓↓↓--------------------
	void Start()
	{
		// 初期化チェック
		CheckInitialize();
	}

	void OnEnable()
	{
		// 初期化し終えているなら初期化しない
		if( !m_anim_init )
		{
			// 座標設定
			m_upImage.rectTransform.anchoredPosition = new Vector2( m_upImage.rectTransform.anchoredPosition.x,m_up_init_pos );
			m_downImage.rectTransform.anchoredPosition = new Vector2( m_downImage.rectTransform.anchoredPosition.x,m_down_init_pos );

			// アニメーション設定
			m_anim_sign = true;
			m_anim_time = Time.time + ANIM_TIME;
		}
	}

	void Update()
	{
		// 初期化し終えていないなら処理は行わない
		if( m_anim_init )
		{
			return;
		}

		// 時間計算
		float time = Mathf.Clamp01( ( m_anim_time - Time.time ) / ANIM_TIME );

		// フラグ代入用
		bool flag = ( 0.0f >= time ) ? true : false;

		// 大きさ計算
		if( m_anim_sign )
		{
			// When the sign is true the offset grows from 0 to 10 (moving out); otherwise it
			// shrinks from 10 to 0 (moving back).
			time = 1.0f - time;
		}
		float anim_range = ANIM_MOVE_RANGE * time;

		// 座標設定
		m_upImage.rectTransform.anchoredPosition = new Vector2( m_upImage.rectTransform.anchoredPosition.x,m_up_init_pos + anim_range );
		m_downImage.rectTransform.anchoredPosition = new Vector2( m_downImage.rectTransform.anchoredPosition.x,m_down_init_pos - anim_range );

		// アニメーションが終了
		if( flag )
		{
			// 反転
			m_anim_sign ^= true;

			// 時間
			m_anim_time = Time.time + ANIM_TIME;
		}
	}
	//--------------------Unity組み込み関数↑↑↑--------------------
}
