/*
 * Moves each image in ButtonDatas back and forth along one axis on one shared timer, alternating a
 * forward leg of MoveFrontTime and a return leg of MoveBackTime. Start, which
 * RequestChildDataReset reruns, stores each image's rest position and direction. Update turns the
 * timer into a 0–1 rate and offsets each image by MoveDistance times it. While a button reports
 * its own animation, its arrow stays frozen and rejoins the shared cycle later.
 * SetProcCancelActive halts all movement.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 矢印用アニメーション
/// </summary>
public class ButtonArrowAnimation : IButtonParent
{
	[SerializeField]
	private ButtonArrowSetting	AnimData;

	private bool	m_proc_cancel;

	private float	m_move_time;
	private bool	m_move_front;
	private Image[]	m_images;
	private Vector2[]	m_init_positions;
	private Vector2[]	m_move_signs;
	private bool[]	m_x_moves;
	private bool[]	m_button_parents;
	private bool[]	m_wait_prev_fronts;
	private float[]	m_wait_prev_rates;

	protected void Start()
	{
		base.Start();

		m_move_time = 0f;
		m_move_front = true;
		int len = ButtonDatas.Length;
		m_images = new Image[len];
		m_init_positions = new Vector2[len];
		m_move_signs = new Vector2[len];
		m_x_moves = new bool[len];
		m_button_parents = new bool[len];
		m_wait_prev_fronts = new bool[len];
		m_wait_prev_rates = new float[len];
		for( int j = 0 ; j < len ; j ++ ) {
			m_images[j] = ButtonDatas[j].GetImageComponent();
			m_init_positions[j] = m_images[j].rectTransform.anchoredPosition;
			// A pivot y between 0.4 and 0.6 means horizontal motion: pivot (0,0.5) moves along x
			// with sign -1, and (1,0.5) with +1. Other pivots move along y, so (0.5,0) gives -1
			// and (0.5,1) gives +1.
			m_x_moves[j] = 0.4f < m_images[j].rectTransform.pivot.y && m_images[j].rectTransform.pivot.y < 0.6f;
			m_move_signs[j] = new Vector2(
				m_x_moves[j] ? m_images[j].rectTransform.pivot.x < m_images[j].rectTransform.pivot.y ? -1f : 1f : 0f
				,m_x_moves[j] == false ? m_images[j].rectTransform.pivot.y < m_images[j].rectTransform.pivot.x ? -1f : 1f : 0f
			);
			m_button_parents[j] = false;
		}
		// The first forward leg ends MoveFrontTime seconds from now.
		m_move_time = Time.time + AnimData.MoveFrontTime;
	}

	public void RequestChildDataReset()
	{
		Start();
	}

	public void SetProcCancelActive( bool _active )
	{
		m_proc_cancel = _active;
	}

	private void Update()
	{
		//アニメを行わない状態の場合は処理を行わない
		if( m_proc_cancel ) {
			return;
		}

		float rate;
		bool front_prev = m_move_front;
		if( m_move_front ) {
			// The time left is turned into a rate that rises on the forward leg: with
			// MoveFrontTime 0.5 and 0.25 s left, the rate is 0.5. On the return leg it falls from
			// 1 to 0.
			rate = Mathf.Clamp01( (m_move_time - Time.time) / AnimData.MoveFrontTime );
			if( rate == 0f ) {
				m_move_front = false;
				m_move_time = Time.time + AnimData.MoveBackTime;
			}
			rate = 1f - rate;
		}
		else {
			rate = Mathf.Clamp01( (m_move_time - Time.time) / AnimData.MoveBackTime );
			if( rate == 0f ) {
				m_move_front = true;
				m_move_time = Time.time + AnimData.MoveFrontTime;
			}
		}

		//ボタンがアニメーション中の場合は待機して欲しい
		int len = ButtonDatas.Length;
		for( int j = 0 ; j < len ; j ++ ) {

			// While the button animates, only the phase at the start of the wait is saved, and the
			// arrow keeps its last position.
			if( ButtonDatas[j].CheckNowAnimationProc() ) {
				if( m_button_parents[j] == false ) {

					//タッチ状態を保存しておく
					m_wait_prev_fronts[j] = front_prev;

					//親がアニメしているフラグを有効にする
					m_button_parents[j] = true;
				}
			}
			else {

				//待機していて、前後のタッチ状態が違う場合
				if( m_button_parents[j] ) {

					//前後判定は同じしてる筈
					if( front_prev != m_wait_prev_fronts[j] ) {
						// A waiting arrow resumes only when the cycle is in the same phase and has
						// reached the rate it stopped at. That is at or above it going forward and
						// at or below it going back, so it restarts about where it froze.
						continue;
					}

					//前は待機より始まりが遅かったら
					if( front_prev && m_wait_prev_rates[j] > rate ) {
						continue;
					}

					//後は待機より始まりが早かったら
					if( front_prev == false && m_wait_prev_rates[j] < rate ) {
						continue;
					}
				}

				m_images[j].rectTransform.anchoredPosition = m_init_positions[j] + m_move_signs[j] * ( AnimData.MoveDistance * rate );
				m_button_parents[j] = false;
				m_wait_prev_rates[j] = rate;
			}
		}
	}
}
