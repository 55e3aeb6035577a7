using UnityEngine;
using System.Collections;
using System;

//!	フェードイン・アウトの処理をする。
//!	色変更は行わない
//!	m_windowの参照を変えることで、別のウィンドウを
//!	処理できる。
public class FadeInOut
{
	//フェードイン・アウトの進行状態
	private bool IsProc 		= false;

	//フェードインかどうか
	private bool IsFadeIn 		= false;

	//スタート時点リアルタイム or タイム
	private bool IsRealTime		= false;

	//フェードの反転
	private bool IsReverse		= false;


	//フェードの即時キャンセル
	private bool IsCancel		= false;

	/// フェードイン・アウトの処理
	/*!
	 * \param _isFadeIn	フェードインならtrue 値の取得コールバックで強制設定する場合、こっちの値は反映されなくなります
	 * \param _in_time フェードインの速度 
	 * \param _out_time フェードアウトの速度 
	 * \param _isRealTime	現実時間ならtrue
	 * \param _max	最大値
	 * \param _min	最小値（フェードアウト終了地点）
	 * \param _set_action	進行状態の値をセットするコールバック
	 * \param _get_action	以前の値を取得するコールバック
	 * \param _max_action	最大値クリア時に呼ばれるコールバック
	 * \param _min_action	最小値クリア時に呼ばれるコールバック
	 */
	public IEnumerator FadeInOutProc(
		bool _isFadeIn, float _in_time, float _out_time,
		bool _isRealTime, float _max, float _min,
		Action< float > _set_action, Func< float > _get_action,
		Action _max_action, Action _min_action
	) {
		// Flags are reset on each start, so a reverse or cancel request left over from an earlier
		// run does not carry into this one.
		IsRealTime		= _isRealTime;
		IsProc 			= true;//進行中へ←すごく大事
		IsReverse		= false;
		IsCancel		= false;
		bool m_isProcCancel = false;

		while(true) {
			IsFadeIn = _isFadeIn;


			// 以前の値
			float m_startAlpha 	= _get_action();
			float m_cor			= 0;


			// 残りの時間から、求めていく。
			// 残り見えている割合から、速度を求めることをしていく。
			float m_time;			
			if(IsFadeIn != true) {
				m_time 	= _out_time;
				// Fade-out time shrinks with the remaining value: starting at 0.5 with _max 1 and
				// _out_time 2 lasts 1 second.
				m_cor	= (m_startAlpha - _min) / (_max - _min);
			} else {
				m_time 	= _in_time;
				// Fade-in time shrinks with the distance left: from 0.25 with _max 1, _min 0 and
				// _in_time 2 it lasts 1.5 seconds.
				m_cor	= (_max - m_startAlpha) / (_max - _min);
			} 

			// 速度を考慮した時間を取得
			m_time	*= m_cor;

			// 終了時間 (現在時間 + 処理時間)
			float m_endTime = GetTime() + m_time;

			// フェードインだったら
			if(IsFadeIn) {

				// 終了時間を過ぎた時点でストップ
				while(m_endTime > GetTime()) {

					// フェード中で、処理が反転した場合、抜ける。
					if(IsReverse) {
						break;
					}
                
					//キャンセルが呼ばれた場合、処理を抜ける
					if(IsCancel) {
						m_isProcCancel = true;
						break;
					}

					// 0から1に現在の時間を伸ばし、それぞれの
					// 割合を出すのです。
					float m_rate = 
						1.0f - (m_endTime - GetTime()) / m_time;
					
					// 速度を掛けて、段々と値の見え方を
					// 変更するのです。
					m_rate *= m_cor;
					// The step uses the range (_max - _min) times the scaled rate, so it ends at _max
					// exactly when time runs out.
					_set_action(
						m_startAlpha + (_max - _min) * m_rate
					);

					yield return null;
				}
				//反転要求フラグが立っていた場合、関数を抜ける
				if(IsReverse) {
					IsReverse = false;
					_isFadeIn = !_isFadeIn;
					// Reversing restarts the loop from the value now in place, so the fade turns
					// around smoothly instead of jumping.
					continue;
				}

				//処理キャンセル要求フラグが立っていた場合、関数を抜ける
				if(IsCancel) {
					m_isProcCancel = true;
					// A cancel leaves the value where it stopped and calls neither end callback.
					break;
				}

				// ここから先では処理は進行していない。
				IsProc = false;																				


				// 最終的にはこの値に初期化
				_set_action(_max);

				if(_max_action != null) {

					_max_action();

				}

			} else { // フェードアウト
			
				
				// 終了時間を過ぎた時点でストップ
				while(m_endTime > GetTime()) {

					// フェード中で、処理が反転した場合、抜ける。
					if(IsReverse) {
						break;
					}

					//キャンセルが呼ばれた場合、処理を抜ける
					if(IsCancel) {
						m_isProcCancel = true;
						break;
					}
					
					// 0から1に現在の時間を伸ばし、それぞれの
					// 割合を出すのです。
					float m_rate = 
						1.0f - (m_endTime - GetTime()) / m_time;
					

					// 速度を掛けて、段々と値の見え方を
					// 変更するのです。
					m_rate *= m_cor;
					_set_action(
						m_startAlpha - 
						(_max - _min) * m_rate
					);

					yield return null;

				}
				
				//反転要求フラグが立っていた場合、関数を抜ける
				if(IsReverse) {
					IsReverse = false;
					_isFadeIn = !_isFadeIn;
					continue;
				}

				//処理キャンセル要求フラグが立っていた場合、関数を抜ける
				if(IsCancel) {
					m_isProcCancel = true;
					break;
				}

				// ここから先では処理は進行していない。
				IsProc 	= false;



				_set_action(_min);

				if(_min_action != null) {

					_min_action();

				}
				
				
				
			}

			break;//抜け
		}

		IsProc = false;
	}

	/// リアルタイムならtrue ゲーム時間ならfalse
	float GetTime() { return IsRealTime ? Time.realtimeSinceStartup : Time.time; }

	//!反転要求
	public void RequestReverse()
	{
		// Requests made while no fade is running are ignored, so they cannot affect a fade started
		// later.
		if(!IsProc)
		{
			return;
		}
		IsReverse = true;
	}

	//!処理のキャンセル要求
	public void RequestCancel()
	{
		if(!IsProc)
		{
			return;
		}
		IsCancel = true;
	}
	//! フェード処理をしているかどうか取得
	public bool IsFadeProc()
	{
		return IsProc;
	}
	//! フェードイン処理をしているかどうかだけを取得
	public bool IsFadeInProc()
	{
		if(IsProc != true)
		{
			return false;
		}
		
		return IsFadeIn;
	}
	//! フェードアウトの処理をしているかどうかだけを取得	
	public bool IsFadeOutProc()
	{
		if(IsProc != true)
		{
			return false;
		}
		
		return IsFadeIn != true;		
	}
}
