/*
 * Coroutine that moves a 2D scale, read and written through callbacks, between _min and _max,
 * taking a time proportional to the distance left. ScalingProc must run as a coroutine;
 * RequestReverse and RequestCancel set flags that its loop checks each frame, and they work only
 * while it runs. Reverse flips the direction and restarts from the current value; cancel exits
 * without snapping to an end or running a callback. Normal completion snaps to _max or _min and
 * invokes the matching callback when it is not null.
 */
using UnityEngine;
using System.Collections;
using System;

//	最大と最小の値と　最大の時間と最小の時間からそれぞれがかかる時間を求める
public class ScalingUpDown{
	//	プロセスが動いているか
	bool IsProc;
	bool IsScalingUp;
	bool IsRealTime;
	bool IsReverse;
	bool IsCancel;

	public IEnumerator ScalingProc(bool _isScalingUp, float _up_time, float _down_time, bool _isRealTime, Vector2 _max, Vector2 _min,Action<Vector2> _set_action, Func<Vector2> _get_action, Action _max_action, Action _min_action)
	{
		bool IsLoop = true;
		IsRealTime = _isRealTime;
		IsProc = true;
		IsReverse = false;
		IsCancel = false;
		bool IsProcCancel = false;
		while(IsLoop){
			IsScalingUp = _isScalingUp;
			Vector2 StartVec = _get_action();
			bool _check_x = true;

			//	座標から開始時間を調整
			float _cor = 0;
			float _time;
			if(IsScalingUp){
				_time = _up_time;
				// If x already equals _max.x, the y axis decides the fraction instead.
				if( _max.x == StartVec.x )	{_check_x = false;}
				if(_check_x){
					_cor =  (_max.x - StartVec.x) / (_max.x - _min.x);
				}
				else{
					_cor =  (_max.y - StartVec.y) / (_max.y - _min.y);
				}
			}
			else{
				_time = _down_time;
				if( _max.x == _min.x )	{_check_x = false;}
				if(_check_x){
					// Shrinking measures the distance from _min.
					_cor =  (StartVec.x - _min.x) / (_max.x - _min.x);
				}
				else{
					_cor =  (StartVec.y - _min.y) / (_max.y - _min.y);
				}
			}
			//時間調整
			_time *= _cor;
			float endTime = GetTime() + _time;
			while (endTime > GetTime()) {

				//	開始と逆動作を要求されたら抜ける
				if (IsReverse) {
					break;
				}
				if (IsCancel) {
					IsProcCancel = true;
					break;
				}


				// Elapsed share of the time, 0 at start and near 1 at the end; multiplied by _cor
				// it covers only the remaining span.
				float rate = 1f - ((endTime - GetTime()) / _time);
				//傾き調整
				if(IsScalingUp){
					rate	*=	_cor;
					// Steps by the range, so the end lands on _max.
					_set_action(StartVec + ((_max - _min) * rate));
				}
				else{
					rate	*=	_cor;
					_set_action(StartVec - ((_max - _min) * rate));
				}
				yield return null;
			}

			//	開始からの挙動が終わった 開始と逆動作を要求されていれば、cancelかどうかを確認して処理を続ける
			//	逆動作を要求されていれば、discardを行い、ループを続ける
			if (IsReverse) {
				IsReverse = false;
				//　終了時は 表示状態 <--> 非表示状態 の切り替えを行う
				_isScalingUp = _isScalingUp ^ true;
				continue;
			}

			//	キャンセルを要求されていたら即抜ける
			if (IsCancel) {
				IsProcCancel = true;
				break;
			}

			//	ここまで到達した場合は普通にakiti動作が行われたことを確認して伝える
			if(IsScalingUp){
				_set_action(_max);
				if(_max_action != null){
					_max_action();
				}
			}
			else{
				_set_action(_min);
				if(_min_action != null){
					_min_action();
				}
			}
			break;
		}
		IsProc = false;
	}
	float GetTime() {
		if (IsRealTime) {
			return Time.realtimeSinceStartup;
		} else {
			return Time.time;
		}
	}

	//	終了時、逆から動作を開始するメソッド
	public void RequestReverse(){
		if (IsProc == false) {
			return;
		}
		IsReverse = true;
	}

	//	cancel　：　Requestが呼ばれたらStartが途中で終了する
	//	discard　：　　　ループが回る

	//	動作にはStart Reverse　Discard　Cancel
	//	Startメソッド中で RequestReverse RequestCancel が呼ばれたら終了する

	//	動作中に　開始した動作と逆動作を行いたい場合
	//	Startメソッド　→　Reverseを要求メソッド　→

	//	完全に動作を破棄する
	public void RequestCancel()	{
		if (IsProc == false) {
			return;
		}
		IsCancel = true;
	}

	//	プロセスが動いているか
	public bool IsScalingProc() {
		return IsProc; 
	}
	//	表示系プロセス中か
	public bool IsScalingUpProc() {
		if (IsProc == false) { return false; }
		return IsScalingUp;

	}
	//	非表示系プロセスか
	public bool IsScalingDownProc() {
		bool fs = true;
		if (IsProc == false) { return false; }
		return IsScalingUp ^ fs;
	}

}
