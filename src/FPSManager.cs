using UnityEngine;

public class FPSManager : MonoBehaviour {
	FPSManagerObject SelfData;					// 自身のデータ

	int m_frame_count;							// フレームカウント
	int m_prev_frame_count;						// 前のフレームカウント
	float m_next_time;							// 次のフレームカウントinterval時間

	float m_duration;							// プレイ時間取得用
	bool m_resume;								// レジューム時は加算を行わない
	bool m_duration_update = true;				// プレイ時間の取得を行うかどうか
	eFpsSyncType m_sync_type = eFpsSyncType.Sync;	// 垂直同期のsync状態
													//----------------
													//	Unity Events
													//----------------
	void Awake() {
		//管理ScriptableObjectを取得
		ScriptableObjectList scriptable = Util.GetScriptableObjectList();
		SelfData = scriptable.GetData<FPSManagerObject>();
		m_resume = false;
	}
	void Start() {
		// Each platform reads its own setting; desktops and others take the Standalone one.
#if UNITY_ANDROID
		m_sync_type = SelfData.SyncTypeAndroid;
#elif UNITY_IOS
		m_sync_type = SelfData.SyncTypeiOS;
#else
		m_sync_type = SelfData.SyncTypeStandalone;
#endif
		//垂直同期の間隔設定
		UpdateSyncCount();
		//target framerate を設定
		UpdateTargetFrameRate();
		//ゲーム速度を設定
		UpdateTimeScale();

		m_frame_count = 0;
		// Advancing the deadline by one second instead of resetting from now keeps windows aligned
		// to real seconds.
		m_next_time = Time.realtimeSinceStartup + 1.0f;

		m_duration = 0;

	}
	void OnApplicationPause( bool pauseStatus ) {
		if( pauseStatus ) {
		} else {
			// The first Update after resume skips adding, so the large delta spanning the pause is
			// not counted.
			m_resume = true;
		}
	}
	//----------------
	//	他から呼び出すPublic関数達
	//----------------
	public void UpdateSyncCount() {
		// The enum order maps straight onto vSyncCount: Free is 0, Sync 1, Sync_Double 2,
		// Sync_Quadruple 3.
		QualitySettings.vSyncCount = (int)m_sync_type;
	}

	//----------------
	//	Local関数達
	//----------------
	//target framerate を設定
	void UpdateTargetFrameRate() {
		// Unity ignores targetFrameRate while vSyncCount is nonzero, so it is only set in Free
		// mode.
		if( m_sync_type != eFpsSyncType.Free ) {
			return;
		}
		Application.targetFrameRate = SelfData.TargetFrameRate;
	}

	//ゲーム速度を設定
	void UpdateTimeScale() {
		Time.timeScale = SelfData.GameSpeed;
	}
	//--------------------------------------------------------
	// 経過時間にそって、動的に増減させる場合は、Updateに記述して下さい
	//--------------------------------------------------------
	void Update() {
		//-----------------
		//トーカロプレイ時間
		//-----------------
		if( m_resume ) {
			//一発スルー
			m_resume = false;
		} else {
			// Unscaled time keeps play time real even when GameSpeed changes timeScale.
			m_duration += Time.unscaledDeltaTime;
			if( m_duration >= 1.0f && m_duration_update ) {
				// Only whole seconds go to the save data; the fraction carries over, e.g. 1.7 adds
				// 1 and keeps 0.7.
				int dur = (int)m_duration;
				SingletonMonoBehaviour<SaveDataManager>.Instance.User_AddPlayTime( dur );
				m_duration -= dur;
			}
		}
		//-----------------
		//トーカロプレイ時間
		//-----------------
		//-----------------
		// フレームカウント
		//-----------------
		m_frame_count++;
		//前回表示(現状では1秒)から、var 以上経過してたら
		if( Time.realtimeSinceStartup >= m_next_time ) {
			//フレーム数を記録

			m_prev_frame_count = m_frame_count;

			//フレームカウントをリセット
			m_frame_count = 0;
			//次のフレームカウント開始間隔を設定	// 1sec
			m_next_time++;
		}
		//-----------------
		// フレームカウント
		//-----------------
	}

	public int GetFPS() {
		return m_prev_frame_count;
	}
}
