/*
 * Animates a group of option buttons around a selecting button in two reversible sequences. Start
 * lays the option buttons out shrunk along a line through the center guide, and records the
 * obstacle guide window's resting and hidden positions. ButtonProc runs the opening sequence: the
 * buttons gather at the center, grow, then spread toward the edge guide, while the guide window
 * slides away. RequestButtonProcHide becomes usable only after opening finishes, through
 * CanOutProc. It runs the closing sequence: the buttons gather, shrink and return to the corner
 * line, and the window slides back. ProcCoroutine holds whichever sequence is running and blocks
 * another start until the sequence clears it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ButtonBtlOptAnimation : ButtonController
{
	//ボタンオプションアニメーションクラス

	private const int PROC_IN_CENTER = 0;
	private const int PROC_IN_SCALE  = 1;
	private const int PROC_IN_EDGE   = 2;

	/// <summary>
	/// The closing phase ids reuse the opening values, which does not clash because only
	/// AnimationProcOut reads them.
	/// </summary>
	private const int PROC_OUT_CENTER = 0;
	private const int PROC_OUT_SCALE  = 1;
	private const int PROC_OUT_CORNER = 2;

	[SerializeField] private ButtonBtlOptSetting AnimData    = null; /*アニメパラメータ*/
	[SerializeField] private RectTransform       CenterGuide = null; /*中央ガイド*/
	[SerializeField] private RectTransform       EdgeGuide   = null; /*端ガイド*/
	[SerializeField] private RectTransform       CornerGuide = null; /*角ガイド*/
	[SerializeField] private Button              SelfButton  = null; /*ボタン自身*/
	/// <summary>
	/// These option buttons animate as a group, and each one's array index sets its share of every
	/// spread, so array order decides the layout.
	/// </summary>
	[SerializeField] private Button[]            Buttons     = null; /*ボタンリスト*/
	//障害物ガイド
	[SerializeField] private RectTransform ObstacleGuideWindow = null;/*障害物ガイドウィンドウ*/

	/// <summary>
	/// The full size the buttons grow to, set to (1, 1) in Start.
	/// </summary>
	private Vector2 InitScale  = Vector2.zero;
	/// <summary>
	/// Holds the running open or close sequence and is null when idle; the guide window slide is
	/// not stored here.
	/// </summary>
	private Coroutine ProcCoroutine = null;

	private int ProcState  = 0;

	/// <summary>
	/// Set true only when the opening sequence completes and false as soon as closing starts, so a
	/// close can only follow a finished open.
	/// </summary>
	private bool CanOutProc = false;

	//障害物ガイド
	private Vector2 ObstacleGuideInitPosition   = Vector2.zero; /*障害物ガイド開始位置*/
	/// <summary>
	/// The hidden position of the guide window, computed in Start.
	/// </summary>
	private Vector2 ObstacleGuideTargetPosition = Vector2.zero; /*障害物ガイド終了位置*/

	protected new void Start()
	{
		base.Start();

		InitScale = new( 1.0f, 1.0f );
		RectTransform temp_rect = null;
		Vector3 TrueDistance    = CenterGuide.position - CornerGuide.position;
		// Doubling the center-minus-corner offset makes the line end at the corner's mirror point
		// through the center.
		Vector3 distance        = TrueDistance * 2;
		Vector3 first_scale     = AnimData.MinScale;    //最小スケール
		first_scale.z = 1;
		int length              = Buttons.Length;
		// max is a float, so i / max is real division. With 3 buttons the fractions are 0, 0.5 and
		// 1, placing the buttons at the corner, the center and the mirrored corner.
		float max               = length - 1;

		for ( int i = 0; i < length; ++i )
		{
			temp_rect            = null;
			temp_rect            = (RectTransform)Buttons[i].transform;
			temp_rect.localScale = first_scale;
			temp_rect.position   = CornerGuide.position + ( distance * ( i / max ) );
			// Each option button moves to the front of the sibling order so it draws behind the
			// others; afterwards the selecting button is moved last so it draws on top.
			temp_rect.SetAsFirstSibling();
			Buttons[i].interactable = false; //連打防止の為に一時的にインタラクト無効
		}
		//選択ボタンを最後に移動
		((RectTransform)SelfButton.transform).SetAsLastSibling();

		//障害物ガイド---------

		ObstacleGuideInitPosition   = ObstacleGuideWindow.anchoredPosition;
		ObstacleGuideTargetPosition = ObstacleGuideInitPosition;
		// Raises the hidden spot by 1.5 times the gap between the window's height and its resting
		// y. For example, height 100 at y 20 gives 20 + 120 = 140.
		ObstacleGuideTargetPosition.y += ( ObstacleGuideWindow.sizeDelta.y - ObstacleGuideWindow.anchoredPosition.y ) * 1.5f;
	}

	/// <summary>
	/// コルーチン実行中かどうか取得
	/// </summary>
	public bool CheckCoroutine()
	{
		// Only the open or close sequence counts here, not the guide window slide.
		return ( ProcCoroutine != null );
	}

	/// <summary>
	/// 自身が破棄される際の処理
	/// </summary>
	protected new void OnDestroy()
	{
		base.OnDestroy();
		if ( ProcCoroutine != null )
		{
			StopCoroutine( ProcCoroutine );
			ProcCoroutine = null;
		}
	}

	//================================================= Button.OnClick経由での呼び出し

	/// <summary>
	/// ボタン処理(親クラスから継承)
	/// </summary>
	public override void ButtonProc()
	{
		//起動できるタイミングなのか確認
		if ( SelfEvent == null )
		{
			// SelfEvent only gates the press here; unlike the base ButtonProc, this override never
			// invokes it.
			return;
		}
		if ( ProcCoroutine != null )
		{
			// Presses are ignored while a sequence is still running.
			return;
		}

		//クリック音
		PlaySE();

		ProcCoroutine = StartCoroutine( AnimationProcIn() );
		
		//障害物ガイド
		StartCoroutine( AnimationProcObstacleGuide( true ) );
	}

	//--------------------------------------------------

	/// <summary>
	/// ボタンを閉じる為のアニメーションを実行(外部呼び出し用)
	/// </summary>
	public void RequestButtonProcHide()
	{
		// Requests made before an opening sequence has completed are ignored.
		if ( !CanOutProc )
		{
			return;
		}
		if ( ProcCoroutine != null )
		{
			return;
		}

		ProcCoroutine = StartCoroutine( AnimationProcOut() );
		
		
		//障害物ガイド
		StartCoroutine( AnimationProcObstacleGuide( false ) );
	}

	/// <summary>
	/// アタックボタンのレイキャストオン/オフ切り替え処理
	/// </summary>
	private void SelfButtonSetRaycasetActive( bool _active )
	{
		// Turns off both clicking and raycast hits, so the selecting button neither reacts nor
		// catches pointer events.
		SelfButton.interactable = _active;
		SelfButton.image.raycastTarget = _active;
	}


	//================================================= コルーチン内処理

	private IEnumerator AnimationProcIn()
	{
		// The event system is turned off only if it was on. m_temp remembers this, so the system
		// is re-enabled at the end only in that case.
		bool m_temp = SingletonMonoBehaviour<UIManager>.Instance.GetEventSystemEnable();
		if ( m_temp == true )
		{
			SingletonMonoBehaviour<UIManager>.Instance.SetEventSystemEnable( false );
		}

		ProcState = PROC_IN_CENTER;
		int m_length      = Buttons.Length;
		bool m_all_proc_end = false;
		Vector3[] m_target_pos = new Vector3[m_length];
		Vector3[] m_dis_list   = new Vector3[m_length];
		RectTransform[] m_rect_list = new RectTransform[m_length];
		for ( int i = 0; i < m_length; ++i )
		{
			m_rect_list[i] = (RectTransform)Buttons[i].transform;
		}	//参照をキャッシュ

		//修正: 倍速バトル対応
		float time_scale = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<BattleScene>().GetBattleSpeedRate();

		// The selecting button stays off until the closing sequence finishes.
		SelfButtonSetRaycasetActive( false );

		// Each pass runs one whole phase inside its case, then yields a frame before the next
		// phase starts.
		while ( true )
		{
			switch ( ProcState )
			{
				case PROC_IN_CENTER:	//各ボタンを中央に固める
					{
						float m_end_time = Time.time + ( AnimData.CenterInTime * time_scale );
						m_target_pos[0]  = CenterGuide.position;
						for ( int i = 0; i < m_length; ++i )
						{
							// Offsets are measured from each button's current position, so buttons
							// starting anywhere arrive together.
							m_dis_list[i] = m_target_pos[0] - m_rect_list[i].position;
						}

						bool m_end;
						float m_rate;
						while ( true )
						{
							m_end  = true;
							// rate falls from 1 to 0, and position = target - offset * rate, so a
							// button is at its start at rate 1 and on the target at 0. For
							// example, a button 100 units away is 50 away at the halfway point.
							m_rate = Mathf.Clamp01( ( m_end_time - Time.time ) / ( AnimData.CenterInTime * time_scale ) );
							if ( m_rate > 0.0f ) { m_end = false;}
							if ( !m_end )
							{
								for ( int i = 0; i < m_length; ++i )
								{
									m_rect_list[i].position = m_target_pos[0] - ( m_dis_list[i] * m_rate );
								}
							}
							else
							{
								for ( int i = 0; i < m_length; ++i )
								{
									// Snapping to the exact target removes whatever the last
									// partial step left over.
									m_rect_list[i].position = m_target_pos[0];
								}
								ProcState = PROC_IN_SCALE;
								break;
							}
							yield return null;
						}
					}
				break;

				case PROC_IN_SCALE:		//大きくなる
					{
						float m_end_time = Time.time + ( AnimData.ScaleBigTime * time_scale );
						// m_target_pos[0] is reused to hold a scale. Converting the Vector2 leaves
						// z at 0, so z is set to 1 and the z offset zeroed, and only x and y
						// animate.
						m_target_pos[0]  = InitScale;
						m_target_pos[0].z = 1;
						for ( int i = 0; i < m_length; ++i )
						{
							m_dis_list[i] = m_target_pos[0] - m_rect_list[i].localScale;
							m_dis_list[i].z = 0;
						}

						bool m_end;
						float m_rate;
						while ( true )
						{
							m_end  = true;
							m_rate = Mathf.Clamp01( ( m_end_time - Time.time ) / ( AnimData.ScaleBigTime * time_scale ) );
							if ( m_rate > 0.0f ) { m_end = false; }
							if ( !m_end )
							{
								for ( int i = 0; i < m_length; ++i )
								{
									m_rect_list[i].localScale = m_target_pos[0] - ( m_dis_list[i] * m_rate );
								}
							}
							else
							{
								for ( int i = 0; i < m_length; ++i )
								{
									m_rect_list[i].localScale = m_target_pos[0];
								}
								ProcState = PROC_IN_EDGE;
								break;
							}
							yield return null;
						}
					}
				break;

				case PROC_IN_EDGE:		//端に移動
					{
						float m_end_time = Time.time + ( AnimData.EdgeInTime * time_scale );
						float m_max  = m_length - 1;
						Vector3 m_dis = EdgeGuide.position - CenterGuide.position;
						for ( int i = 0; i < m_length; ++i )
						{
							// All buttons start at the center, so button i travels i/max of the
							// way toward the edge guide. With 3 buttons that is none, half and all
							// of the way.
							m_target_pos[i] = m_rect_list[i].position + ( m_dis * ( i / m_max ));
							m_dis_list[i] = m_target_pos[i] - m_rect_list[i].position;
						}

						bool m_end;
						float m_rate;
						while ( true )
						{
							m_end  = true;
							m_rate = Mathf.Clamp01( ( m_end_time - Time.time ) / ( AnimData.EdgeInTime * time_scale ) );
							if ( m_rate > 0.0f ) { m_end = false; }
							if ( !m_end )
							{
								for ( int i = 0; i < m_length; ++i )
								{
									m_rect_list[i].position = m_target_pos[i] - ( m_dis_list[i] * m_rate );
								}
							}
							else
							{
								for ( int i = 0; i < m_length; ++i )
								{
									m_rect_list[i].position = m_target_pos[i];
								}
								m_all_proc_end = true;
								break;
							}
							yield return null;
						}
					}
				break;
			}

			// Only after the edge phase do the option buttons become clickable and hiding become
			// possible.
			if ( m_all_proc_end == true )
			{
				for ( int i = 0; i < m_length; ++i )
				{
					Buttons[i].interactable = true;
				}
				CanOutProc = true;

				//イベントシステムを戻す
				if ( m_temp == true )
				{
					SingletonMonoBehaviour<UIManager>.Instance.SetEventSystemEnable( true );
				}
				break;
			}
			yield return null;
		}

		// Clearing the handle lets ButtonProc or RequestButtonProcHide start a sequence again.
		ProcCoroutine = null;
	}

	//--------------------------------------------------

	private IEnumerator AnimationProcOut()
	{
		ProcState = PROC_OUT_CENTER;
		// Cleared at once, so another hide request is refused while closing runs.
		CanOutProc = false;
		int m_length      = Buttons.Length;
		bool m_all_proc_end = false;
		Vector3[] m_target_pos = new Vector3[m_length];
		Vector3[] m_dis_list   = new Vector3[m_length];
		RectTransform[] m_rect_list = new RectTransform[m_length];
		for ( int i = 0; i < m_length; ++i )
		{
			m_rect_list[i] = (RectTransform)Buttons[i].transform;
		}	//参照をキャッシュ

		//修正: 倍速バトル対応
		float time_scale = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<BattleScene>().GetBattleSpeedRate();

		//アニメーション中の為、ボタンを触らせない
		for ( int i = 0; i < m_length; ++i )
		{
			// The option buttons stay non-interactable after closing; only a completed opening
			// sequence turns them back on.
			Buttons[i].interactable = false;
		}

		while ( true )
		{
			switch ( ProcState )
			{
				case PROC_OUT_CENTER:	//中央に固める
					{
						float m_end_time = Time.time + ( AnimData.CenterOutTime * time_scale );
						m_target_pos[0]  = CenterGuide.position;
						for ( int i = 0; i < m_length; ++i )
						{
							m_dis_list[i] = m_target_pos[0] - m_rect_list[i].position;
						}
						bool m_end;
						float m_rate;
						while ( true )
						{
							m_end  = true;
							m_rate = Mathf.Clamp01( ( m_end_time - Time.time ) / ( AnimData.CenterOutTime * time_scale ) );
							if ( m_rate > 0.0f ) { m_end = false; }
							if ( !m_end )
							{
								for ( int i = 0; i < m_length; ++i )
								{
									m_rect_list[i].position = m_target_pos[0] - ( m_dis_list[i] * m_rate );
								}
							}
							else
							{
								for ( int i = 0; i < m_length; ++i )
								{
									m_rect_list[i].position = m_target_pos[0];
								}
								ProcState = PROC_OUT_SCALE;
								break;
							}
							yield return null;
						}
					}
					break;

				case PROC_OUT_SCALE:	//小さくなる
					{
						float m_end_time = Time.time + ( AnimData.ScaleMinTime * time_scale );
						// Same z handling as the opening scale phase, here aiming at
						// AnimData.MinScale.
						m_target_pos[0]  = AnimData.MinScale;
						m_target_pos[0].z = 1;
						for ( int i = 0; i < m_length; ++i )
						{
							m_dis_list[i] = m_target_pos[0] - m_rect_list[i].localScale;
							m_dis_list[i].z = 0;
						}
						bool m_end;
						float m_rate;
						while ( true )
						{
							m_end  = true;
							m_rate = Mathf.Clamp01( ( m_end_time - Time.time ) / ( AnimData.ScaleMinTime * time_scale ) );
							if ( m_rate > 0.0f ) { m_end = false; }
							if ( !m_end )
							{
								for ( int i = 0; i < m_length; ++i )
								{
									m_rect_list[i].localScale = m_target_pos[0] - ( m_dis_list[i] * m_rate );
								}
							}
							else
							{
								for ( int i = 0; i < m_length; ++i )
								{
									m_rect_list[i].localScale = m_target_pos[0];
								}
								ProcState = PROC_OUT_CORNER;
								break;
							}
							yield return null;
						}
					}
					break;

				case PROC_OUT_CORNER:	//角に移動
					{
						// This phase is timed by CenterOutTime, the same value the gathering phase
						// uses.
						float m_end_time = Time.time + ( AnimData.CenterOutTime * time_scale );
						float m_max  = m_length - 1;
						Vector3 m_dis = CenterGuide.position - CornerGuide.position;
						m_dis *= 2;
						for ( int i = 0; i < m_length; ++i )
						{
							// The targets match the layout from Start, so a closed group ends
							// where it began.
							m_target_pos[i] = CornerGuide.position + ( m_dis * ( i / m_max ));
							m_dis_list[i] = m_target_pos[i] - m_rect_list[i].position;
						}
						bool m_end;
						float m_rate;
						while ( true )
						{
							m_end  = true;
							m_rate = Mathf.Clamp01( ( m_end_time - Time.time ) / ( AnimData.CenterOutTime * time_scale ) );
							if ( m_rate > 0.0f ) { m_end = false; }
							if ( !m_end )
							{
								for ( int i = 0; i < m_length; ++i )
								{
									m_rect_list[i].position = m_target_pos[i] - ( m_dis_list[i] * m_rate );
								}
							}
							else
							{
								for ( int i = 0; i < m_length; ++i )
								{
									m_rect_list[i].position = m_target_pos[i];
								}
								m_all_proc_end = true;
								break;
							}
							yield return null;
						}
					}
					break;
			}

			if ( m_all_proc_end == true )
			{
				//選択ボタンの方は触れるようにする
				SelfButtonSetRaycasetActive( true );
				break;
			}
			yield return null;
		}

		// Clearing the handle lets a new opening sequence be started.
		ProcCoroutine = null;
	}

	//--------------------------------------------------

	//障害物ガイドウィンドウのアニメーション処理
	private IEnumerator AnimationProcObstacleGuide(bool _hide )
	{
		//修正: 倍速バトル対応
		float time_scale = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<BattleScene>().GetBattleSpeedRate();

		// _hide picks ObstacleGuideOutTime and the hidden target; otherwise the slide uses
		// ObstacleGuideInTime and the resting position.
		float m_time       = _hide ? AnimData.ObstacleGuideOutTime : AnimData.ObstacleGuideInTime;
		m_time *= time_scale;
		float m_end_time   = Time.time + m_time;
		Vector2 m_target_pos = _hide ? ObstacleGuideTargetPosition : ObstacleGuideInitPosition;
		// The offset is measured from where the window is now, so a slide started mid-way still
		// ends on the target.
		Vector2 m_dis      = m_target_pos - ObstacleGuideWindow.anchoredPosition;
		bool m_end = true;
		while ( true )
		{
			m_end  = true;
			float m_rate = Mathf.Clamp01( ( m_end_time - Time.time ) / m_time );
			if ( m_rate > 0.0f ) { m_end = false; }
			// The position is written before the end check, so the last frame lands exactly on the
			// target.
			ObstacleGuideWindow.anchoredPosition = m_target_pos - m_dis * m_rate;
			if ( m_end == true )
			{
				break;
			}
			yield return null;
		}
		ObstacleGuideWindow.anchoredPosition = m_target_pos;
	}
}
