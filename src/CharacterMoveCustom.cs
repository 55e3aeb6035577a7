/*
 * Replaces the on/off speed with a ramp: each SetMoveSpeed(true) call multiplies the working speed
 * by AxelRate, each SetMoveSpeed(false) call multiplies it by BrakeRate, and the result is clamped
 * into SpeedMin..SpeedMax.
 */
using UnityEngine;

[System.SerializableAttribute]
[DisallowMultipleComponent]
public class CharacterMoveCustom : BaseCharacterMove {

	[SerializeField]
	public	float		SpeedMax = 0.8f;
	[SerializeField]
	public	float		SpeedMin = 0.8f;
	[SerializeField]
	public	float		AxelRate = 1.2f;
	[SerializeField]
	public	float		BrakeRate = 0.8f;
	[SerializeField]
	public	bool		IsAxel = true;
	[SerializeField]
	public	bool		IsBrake = true;

	// ---------------------------------------------------------
	// ---------------------------------------------------------

	public override void SetMoveSpeed( bool _isMove ){

		if( _isMove ){
			if( IsAxel ){

				if( NowSpeed < SpeedMin ){
					NowSpeed = SpeedMin;
				}

				// With SpeedMin 0.5, SpeedMax 1.0 and AxelRate 1.2, successive calls starting from
				// zero give 0.6, 0.72, 0.864, then 1.0 after the clamp.
				NowSpeed *= AxelRate;
			}else{
				NowSpeed = SpeedMax;
			}
		}else{
			if( IsBrake ){

				if( NowSpeed > SpeedMax ){
					NowSpeed = SpeedMax;
				}

				NowSpeed *= BrakeRate;
			}else{
				NowSpeed = SpeedMin;
			}
		}

		NowSpeed = Mathf.Clamp( NowSpeed, SpeedMin, SpeedMax );
	}

	// ---------------------------------------------------------
	public override float GetMoveSpeed(){

		if( !IsMove ){
			return 0.0f;
		}

		if( NowSpeed > SpeedMin ){
			return NowSpeed;
		}

		return SpeedMin;
	}

	// ---------------------------------------------------------
	public override bool	CheckMinSpeed(){

		// SetMoveSpeed clamps, so this is true when the working speed sits exactly at SpeedMin, or
		// below it before any SetMoveSpeed call.
		if( NowSpeed <= SpeedMin ){
			return true;
		}

		return false;
	}
}
