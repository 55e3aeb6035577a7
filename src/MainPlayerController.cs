/*
 * Main player character that registers itself with CharacterManager in Start. It forwards follow
 * updates, stops and coroutine cancels to an optional FollowController, and does nothing when none
 * is assigned.
 */
using UnityEngine;

public class MainPlayerController : BaseCharacterController {

	[SerializeField]
	private FollowController			FollowCtrl;
	// -----------------------------------------------

	// -----------------------------------------------
	protected override void Awake() {

		base.Awake();

		SelfKind = eCharacterKind.Main;
	}
	// -----------------------------------------------

	// -----------------------------------------------
	protected override void Start() {

		base.Start();

		CharacterManager		char_mgr = CharacterManager.Instance;
		char_mgr.MainPlayer_Entry( this );
	}
	// -----------------------------------------------

	public void RequestFollowInitialize(){

		if( FollowCtrl != null ){
			FollowCtrl.Initialize();
		}
	}

	/// <summary>
	/// Because this overrides the base hook, when a FollowController moves a target that is itself
	/// a MainPlayerController, the move passes on to that target's own follower in turn.
	/// </summary>
	public override void	UpdateFollowPosition( Vector2 _pos, ePlayerAnimationKind _e ){

		if( FollowCtrl == null ){
			return;
		}

		FollowCtrl.UpdatePosition( _pos, _e );
	}

	public override void	UpdateFollowStop(){

		if( FollowCtrl == null ){
			return;
		}

		FollowCtrl.StopMove();
	}

	public void RequestStopCoroutine(){

		if( FollowCtrl == null ){
			return;
		}

		FollowCtrl.RequestStopCoroutine();
	}
}
