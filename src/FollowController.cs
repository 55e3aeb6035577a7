/*
 * Makes a target character trail behind at a fixed path distance. UpdatePosition stores each new
 * position passed in, in the 45-entry ring PosList. It then walks LastSaveCount forward until the
 * recorded path to the newest point is 0.24 long, and moves FollowTarget to that point in a
 * coroutine. Initialize must run first to seed the ring with the target's position and the current
 * gap.
 */
using UnityEngine;

[System.Serializable]
public class FollowController : MonoBehaviour {

	// -----------------------------------------------
	private const int	SAVE_MAX_COUNT	= 45;
	private const float	SKIP_DISTANCE	= 0.00048f;
	private const float	DELAY_TIME		= 0.0f;

	// -----------------------------------------------
	[SerializeField]
	private BaseCharacterController	FollowTarget;
	/// <summary>
	/// NowSaveCount is the newest ring entry and LastSaveCount the oldest entry still on the
	/// target's path. TotalDistance is the path length between them.
	/// </summary>
	private Vector2[]	PosList = new Vector2[SAVE_MAX_COUNT];
	private int			NowSaveCount;
	private int			LastSaveCount;
	private float		TotalDistance;
	private bool		IsFirst = true;

	private Coroutine	m_stop_coroutine;
	private Coroutine	m_move_coroutine;

	// -----------------------------------------------

	// -----------------------------------------------
	void Awake() {

		m_stop_coroutine = null;
		m_move_coroutine = null;
	}
	// -----------------------------------------------

	// -----------------------------------------------
	void OnDestroy(){

		RequestStopCoroutine();
	}
	// -----------------------------------------------

	public void RequestStopCoroutine(){

		if( m_stop_coroutine != null ){
			StopCoroutine( m_stop_coroutine );
			m_stop_coroutine = null;
		}

		if( m_move_coroutine != null ){
			StopCoroutine( m_move_coroutine );
			m_move_coroutine = null;
		}
	}

	public void Initialize(){

		for( int i = 0; i < SAVE_MAX_COUNT; ++i ){
			PosList[i] = Vector2.zero;
		}

		if( FollowTarget == null ){
			return;
		}

		NowSaveCount	= 0;
		LastSaveCount	= 0;
		IsFirst			= true;

		PosList[NowSaveCount] = ( Vector2 )FollowTarget.gameObject.transform.localPosition;
		Vector2 __v2	= ( Vector2 )gameObject.transform.localPosition;
		TotalDistance	= ( __v2 - PosList[NowSaveCount] ).magnitude;
	}
	// -----------------------------------------------

	// -----------------------------------------------
	public void StopMove(){

		if( FollowTarget == null ){
			return;
		}

		m_stop_coroutine = StartCoroutine(Util.DelayMethodTime( DELAY_TIME, false, delegate () {

			FollowTarget.UpdateDirectionToFollow( Vector3.zero, ePlayerAnimationKind.Idle );

			FollowTarget.UpdateFollowStop();
		} ) );
	}

	// -----------------------------------------------
	public void UpdatePosition( Vector2 _pos, ePlayerAnimationKind _e ){

		if( PosList[NowSaveCount] == _pos ){
			return;
		}

		float		distance	= ( _pos - PosList[NowSaveCount] ).magnitude;
		bool		is_skip		= false;

		// A move shorter than SKIP_DISTANCE overwrites the newest entry instead of taking a new
		// slot, but its length still adds to TotalDistance.
		if( distance < SKIP_DISTANCE ){

			is_skip = true;
		}

		int		temp = NowSaveCount;
		if( !is_skip ){
			++NowSaveCount;

			if( NowSaveCount >= SAVE_MAX_COUNT ){

				NowSaveCount	= 0;
				IsFirst			= false;
			}

			// Once the ring has wrapped, a new newest slot that lands on LastSaveCount pushes
			// LastSaveCount one step on. This keeps LastSaveCount off the slot that is about to
			// hold the newest position.
			if( !IsFirst ){

				if( LastSaveCount < temp ){

					if( LastSaveCount == NowSaveCount ){
						++LastSaveCount;
					}
				}else if( LastSaveCount > temp ){

					if( LastSaveCount == NowSaveCount ){
						++LastSaveCount;

						if( LastSaveCount >= SAVE_MAX_COUNT ){
							LastSaveCount = 0;
						}
					}
				}
			}
		}

		PosList[NowSaveCount] = _pos;

		TotalDistance	+= distance;

		if( FollowTarget == null ){
			return;
		}

		if( TotalDistance <= 0.24f ){
			return;
		}

		Vector3		m_move_pos = Vector3.zero;

		while( TotalDistance > 0.24f ){

			int		__next = LastSaveCount + 1;
			if( __next >= SAVE_MAX_COUNT ){
				__next = 0;
			}

			distance = ( PosList[__next] - PosList[LastSaveCount] ).magnitude;

			TotalDistance -= distance;

			if( TotalDistance <= 0.24f ){

				// amari is how far the segment reaches past the 0.24 mark. With TotalDistance 0.30
				// and a 0.10 segment, 0.20 is left, so amari is 0.04 and the target lands 0.04
				// back from the next point toward LastSaveCount.
				float		amari = 0.24f - TotalDistance;
				Vector2		__v2 = PosList[__next] + ( PosList[LastSaveCount] - PosList[__next] ).normalized * amari;

				TotalDistance += distance;

				m_move_pos = ( Vector3 )__v2;

				break;
			}

			++LastSaveCount;

			if( LastSaveCount >= SAVE_MAX_COUNT ){
				LastSaveCount = 0;
			}
		}

		m_move_coroutine = StartCoroutine(Util.DelayMethodTime( DELAY_TIME, false, delegate () {

			// The target keeps its own z, so only x and y follow the path.
			m_move_pos.z = FollowTarget.gameObject.transform.localPosition.z;

			FollowTarget.UpdateDirectionToFollow( m_move_pos, _e );

			FollowTarget.gameObject.transform.localPosition = m_move_pos;

			FollowTarget.UpdateFollowPosition( ( Vector2 )m_move_pos, _e );
		} ) );
	}
	// -----------------------------------------------
}
