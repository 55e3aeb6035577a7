/*
 * Holds inspector-tuned frame settings that FPSManager reads in Start: a vsync mode per platform,
 * a frame-rate target and a game speed for Time.timeScale.
 */
using UnityEngine;
//----------------------------
// Android, iOS, Standaloneで挙動を切り替える事が可能デス
//----------------------------
public enum eFpsSyncType {
	Free,			//垂直同期無し
	Sync,			//垂直同期有りで常に一定のframeRate
	Sync_Double,	//垂直同期有りで1/2のframeRate
	Sync_Quadruple,	//垂直同期有りで1/4のframeRate
};

public class FPSManagerObject : ScriptableObject {
	// -----------------------------------
	// Inspecterで調整するメンバ
	[SerializeField]
	public eFpsSyncType SyncTypeAndroid = eFpsSyncType.Sync;	// 垂直同期有り_(30fps)

	[SerializeField]
	public eFpsSyncType SyncTypeiOS = eFpsSyncType.Sync;	// 垂直同期有り_(30fps)

	[SerializeField]
	public eFpsSyncType SyncTypeStandalone = eFpsSyncType.Sync;	// 垂直同期有り_(30fps)

	[SerializeField]
	public int TargetFrameRate = 60;

	[SerializeField]
	public float GameSpeed = 1.0f;
}
