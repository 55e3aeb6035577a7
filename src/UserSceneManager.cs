/*
 * Maps each scene kind to its scene path and keeps a singleton record of open scenes. Scenes
 * register with EntryList and unregister with RemoveList, and GetScene returns the most recently
 * registered one when it has the requested type. ChangeSceneAsync and UnloadSceneAsync are
 * coroutines: each starts a SceneManager operation with activation held back, yields progress
 * rescaled to 0..1 until the operation reaches 0.9, then allows activation. IsNowSceneChange
 * reports a flag that stays set while this happens.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

using System;

/// <summary>
/// シーン名と場所を返す拡張機能.
/// </summary>
public static class eUserSceneKindExtension
{
	/// <summary>シーンデータ親ディレクトリ.</summary>
	private const string SCENE_DIRECTORY_PATH	= "Scenes/";
	/// <summary>ロード画面名.</summary>
	private const string LOGO_PATH				= "Scenes/Logo";
	/// <summary>デバッグシーン.</summary>
	private const string DEBUG_PATH				= "Scenes/Debug";
	/// <summary>シーン初期化.</summary>
	private const string INIT_PATH              = "Scenes/Init";
	/// <summary>マップシーン名.</summary>
	private const string MAP_PATH				= "Scenes/Map";
	/// <summary>戦闘シーン名.</summary>
	private const string BATTLE_PATH			= "Scenes/Battle";
	/// <summary>タイトルシーン.</summary>
	private const string TITLE_PATH				= "Scenes/Title";
	/// <summary>ダウンロードシーン.</summary>
	private const string DL_PATH				= "Scenes/DownLoad";

	/// <summary>
	/// 呼び出すシーン名.
	/// </summary>
	/// <param name="_e">eSceneKind.</param>
	/// <returns>シーン名.</returns>
	public static string GetPath(this eUserSceneKind _e)
	{
		// Each listed kind maps to a path under Scenes/; any other value yields an empty string.
		switch (_e)
		{
			case eUserSceneKind.Logo:
			return LOGO_PATH;
			case eUserSceneKind.Debug:
			return DEBUG_PATH;
			case eUserSceneKind.Init:
			return INIT_PATH;
			case eUserSceneKind.Map:
			return MAP_PATH;
			case eUserSceneKind.Battle:
			return BATTLE_PATH;
			case eUserSceneKind.Title:
			return TITLE_PATH;
			case eUserSceneKind.DownLoad:
			return DL_PATH;
		}
		return string.Empty;
	}
}

//======================================================================
/// <summary>
/// シーン管理クラス.
/// </summary>
public class UserSceneManager : SingletonMonoBehaviour<UserSceneManager>
{
	/// <summary>
	/// This is only the initial capacity of SceneList; the list grows past it if more scenes
	/// register.
	/// </summary>
	private const int SCENE_MAX_LENGTH = 2;
	/// <summary>現在開かれているシーンの種類.</summary>
	public eUserSceneKind NowOpenScene { get { return m_NowOpenScene; } }
	/// <summary>現在開かれているシーンの種類.</summary>
	private eUserSceneKind m_NowOpenScene;

	/// <summary>現在開かれているシーンのスタックリスト.</summary>
	private List<BaseScene> SceneList = new List<BaseScene>(SCENE_MAX_LENGTH);
	/// <summary>現在開かれているシーンのリスト格納場所.</summary>
	private int NowOpenIndex;

	private bool IsNowChange;


	/// <summary>
	/// 初期化.
	/// </summary>
	private void Awake()
	{
		CheckInstance();
	}
	/// <summary>
	/// リストに格納.
	/// </summary>
	/// <param name="_scene">制御機能参照.</param>
	/// <param name="_kind">開始シーンの種類.</param>
	public void EntryList(BaseScene _scene, eUserSceneKind _kind)
	{
		// The newest entry becomes the current one, together with its kind.
		SceneList.Add(_scene);
		m_NowOpenScene = _kind;
		NowOpenIndex = SceneList.Count - 1;
	}
	/// <summary>
	/// リストから削除.
	/// </summary>
	/// <param name="_scene">制御機能参照.</param>
	public void RemoveList(BaseScene _scene)
	{
		SceneList.Remove(_scene);
		// After a removal, the current entry is again the last one, or -1 when the list is empty.
		NowOpenIndex = SceneList.Count - 1;
	}
	/// <summary>
	/// シーンクラス取得.
	/// </summary>
	public T GetScene<T>() where T : BaseScene
	{
		// Returns null when the list is empty or when the current scene is not a T, as the as cast
		// gives; TitleScene polls this until a MapScene is current.
		if (NowOpenIndex < 0 || NowOpenIndex >= SceneList.Count) return null;
		return SceneList[NowOpenIndex] as T;
	}
	/// <summary>
	/// シーンを切り替える.
	/// </summary>
	/// <param name="_e">シーンの種類.</param>
	/// <param name="_isAfterEndCancel">終了後にシーンが変わらない可能性時true.</param>
	/// <param name="_mode">シーンを重ねるか.</param>
	public IEnumerator<float> ChangeSceneAsync(eUserSceneKind _e, bool _isAfterEndCancel = false, LoadSceneMode _mode = LoadSceneMode.Single)
	{
		AudioManager audio = SingletonMonoBehaviour<AudioManager>.Instance;
		if (audio != null)
		{
			// All sound effects are stopped first, when an AudioManager exists.
			audio.SE_AllStop(true);
		}
		IsNowChange = true;
		AsyncOperation m_sync = SceneManager.LoadSceneAsync(_e.GetPath(), _mode);
		// With activation off, the operation's progress stops at 0.9, so the loop rescales it:
		// 0.45 is reported as 0.5.
		m_sync.allowSceneActivation = false;
		float m_val = 0;
		while (m_sync.progress < 0.9f)
		{
			m_val = Mathf.Clamp01(m_sync.progress / 0.9f);
			yield return m_val;
		}
		m_sync.allowSceneActivation = true;
		// When _isAfterEndCancel is true, the change flag stays set after the coroutine ends.
		if(_isAfterEndCancel == false)
		{
			IsNowChange = false;
		}
	}
	public IEnumerator<float> UnloadSceneAsync(eUserSceneKind _e, bool _isAfterEndCancel = false)
	{
		IsNowChange = true;
		// An unload gets the same progress handling and flag rules as ChangeSceneAsync.
		AsyncOperation m_sync = SceneManager.UnloadSceneAsync(_e.GetPath());
		m_sync.allowSceneActivation = false;
		float m_val = 0;
		while (m_sync.progress < 0.9f)
		{
			m_val = Mathf.Clamp01(m_sync.progress / 0.9f);
			yield return m_val;
		}
		m_sync.allowSceneActivation = true;
		if (_isAfterEndCancel == false)
		{
			IsNowChange = false;
		}
	}
	public bool IsNowSceneChange()
	{
		return IsNowChange;
	}
}
