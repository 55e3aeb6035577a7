/*
 * Coroutine that eases a 2D value, read and written through callbacks, between _min and _max, with
 * the duration scaled to how far the current value is from the target. Callers run MovingProc as a
 * coroutine and may call RequestReverse or RequestCancel on the same instance while it runs; these
 * set flags that the loop checks once per frame. A reverse restarts from the current value in the
 * other direction, and a cancel stops without setting an end value or calling back. The query
 * methods read the same running state the coroutine sets.
 */
using UnityEngine;
using System.Collections;
using System;

//	座標を右下で指定、左上に近づく
public class MovingShowHide {

	//	プロセスが動いているか
	bool IsProc;
	bool IsMovingShow;
	bool IsRealTime;
	bool IsReverse;
	bool IsCancel;

	public IEnumerator MovingProc(
		bool _isMovingShow, 
		float _show_time, 
		float _hide_time, 
		bool _isRealTime,
		Vector2 _max, 
		Vector2 _min,
		Action<Vector2> _set_action, 
		Func<Vector2> _get_action, 
		Action _max_action, 
		Action _min_action)
	{
		bool IsLoop = true;
		IsRealTime = _isRealTime;
		IsProc = true;
		IsReverse = false;
		IsCancel = false;
		bool IsProcCancel = false;
		while(IsLoop){
			IsMovingShow = _isMovingShow;
			Vector2 StartVec = _get_action();
			bool _check_x = true;
			//	座標から開始時間を調整
			float _cor = 0;
			float _time;
			if(IsMovingShow){
				_time = _show_time;
				if( _max.x == StartVec.x )	{_check_x = false;}
				if(_check_x){
					// Fraction of the range still to travel: with _max.x 100, _min.x 0 and a start
					// of 40 it is 0.6, so a 2 s show takes 1.2 s.
					_cor =  (_max.x - StartVec.x) / (_max.x - _min.x);
				}
				else{
					_cor =  (_max.y - StartVec.y) / (_max.y - _min.y);
				}
			}
			else{
				_time = _hide_time;
				if( _max.x == _min.x )	{_check_x = false;}
				if(_check_x){
					// Hiding measures the distance from _min.
					_cor =  (StartVec.x - _min.x) / (_max.x - _min.x);
				}
				else{
					_cor =  (StartVec.y - _min.y) / (_max.y - _min.y);
				}
			}
			// A start already at the target gives zero time; the inner loop is skipped and the end
			// value is set at once.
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

				// rate runs from 0 toward 1 over the scaled time and is then multiplied by _cor,
				// so the value moves only the remaining distance.
				float rate = 1f - ((endTime - GetTime()) / _time);
				if(IsMovingShow){
					rate	*=	_cor;
					// Steps by (_max - _min), so it reaches _max:
					// 40 + 100 * 0.6 = 100.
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
				_isMovingShow = _isMovingShow ^ true;
				// The new pass rereads the current value, so its time covers only the distance
				// back.
				continue;
			}

			//	キャンセルを要求されていたら即抜ける
			if (IsCancel) {
				IsProcCancel = true;
				break;
			}

			//	ここまで到達した場合は普通にakiti動作が行われたことを確認して伝える
			if(IsMovingShow){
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
	public bool IsMovingProc() {
		return IsProc; 
	}
	//	表示系プロセス中か
	public bool IsMovingShowProc() {
		if (IsProc == false) { return false; }
		return IsMovingShow;

	}
	//	非表示系プロセスか
	public bool IsMovingHideProc() {
		bool fs = true;
		if (IsProc == false) { return false; }
		return IsMovingShow ^ fs;
	}

}
