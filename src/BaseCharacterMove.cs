/*
 * Keeps a character's movement speed: NowSpeed is the working value that SetMoveSpeed switches
 * between Speed and zero, and GetMoveSpeed reports that value.
 */
using UnityEngine;

[System.Serializable]
[DisallowMultipleComponent]
public class BaseCharacterMove : MonoBehaviour {

	protected float		NowSpeed;

	[SerializeField]
	public bool	IsMove = true;
	[SerializeField]
	public	float		Speed = 0.8f;

	// ---------------------------------------------------------
	// ---------------------------------------------------------

	public virtual void	SetMoveSpeed( bool _isMove ){

		if( _isMove ){
			NowSpeed = Speed;
		}else{
			NowSpeed = 0.0f;
		}
	}

	// ---------------------------------------------------------
	public virtual float GetMoveSpeed(){

		if( !IsMove ){
			return 0.0f;
		}

		// A zero working speed, as left by SetMoveSpeed(false), falls back to Speed here instead
		// of stopping the character.
		if( NowSpeed > 0.0f ){
			return NowSpeed;
		}

		return Speed;
	}

	// ---------------------------------------------------------
	public virtual bool	CheckMinSpeed(){

		if( NowSpeed < Speed ){
			return true;
		}

		return false;
	}
}
