/*
 * Base scene component that registers itself with UserSceneManager under SelfKind in Awake and
 * unregisters in OnDestroy. Subclasses call BaseInitialize to size their spare int, float, string
 * and bool arrays. They poll IsNowSceneChange to learn when the scene transition and any loading
 * have finished.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class BaseScene : MonoBehaviour {

	[SerializeField] protected		eUserSceneKind	SelfKind;
	protected		int				intLength;
	protected		int[]			exInt;
	protected		int				floatLength;
	protected		float[]			exFloat;
	protected		int				strLength;
	protected		string[]		exStr;
	protected		int				boolLength;
	protected		bool[]			exBool;

	protected		int				m_turn_state;
	protected		int				m_turn_prev_state;
	protected		int				m_turn_next_state;

	protected		bool			check_scene_change	= false;
	private			LoadingManager	m_load_ctrl			= null;

	protected virtual void Awake() {
		{
			UserSceneManager mgr = SingletonMonoBehaviour<UserSceneManager>.Instance;
			if (mgr != null) {
				mgr.EntryList(this, SelfKind);
			}
		}

		check_scene_change	= false;
		m_load_ctrl = null;
	}

	protected virtual void OnDestroy() {
		{
			UserSceneManager mgr = SingletonMonoBehaviour<UserSceneManager>.Instance;
			if (mgr != null) {
				mgr.RemoveList( this);
			}
		}
	}

	/// <summary>
	/// Stores the four lengths and allocates each array only when its length is above zero; a
	/// length of zero or less leaves that array unassigned.
	/// </summary>
	protected void BaseInitialize( int _intLen, int _floatLen, int _strLen, int _boolLen) {

		intLength		= _intLen;
		floatLength		= _floatLen;
		strLength		= _strLen;
		boolLength		= _boolLen;

		if ( 0 < intLength) {
			exInt = new int[intLength];
			for( int i=0; i<intLength; ++i) {
				exInt[i] = 0;
			}
		}
		if ( 0 < floatLength) {
			exFloat = new float[floatLength];
			for( int i=0; i<floatLength; ++i) {
				exFloat[i] = 0f;
			}
		}
		if ( 0 < strLength) {
			exStr = new string[strLength];
			for( int i=0; i<strLength; ++i) {
				// Strings start as string.Empty rather than null.
				exStr[i] = string.Empty;
			}
		}
		if ( 0 < boolLength) {
			exBool = new bool[boolLength];
			for( int i=0; i<boolLength; ++i) {
				exBool[i] = false;
			}
		}
	}

	/// <summary>
	/// Returns true while the transition still counts as in progress, including the call on which
	/// check_scene_change flips, and false on every later call. The flag flips once the manager
	/// reports no scene change and either no LoadingManager is found or it reports no loading.
	/// </summary>
	protected bool IsNowSceneChange() {
		if (!check_scene_change) {
			if (!SingletonMonoBehaviour<UserSceneManager>.Instance.IsNowSceneChange()) {
				if (m_load_ctrl == null) {
					m_load_ctrl = Util.GetSingletonObjectComponent<LoadingManager>();
				}
				if (m_load_ctrl == null) {
					check_scene_change = true;
				} else if(!m_load_ctrl.IsNowLoadingProc()) {
					check_scene_change = true;
					m_load_ctrl = null;
				}
			}

			return true;
		}

		return false;
	}
}
