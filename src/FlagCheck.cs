/*
 * Holds a list of flag ids and tests them against an EventManager, needing every flag set for And
 * or at least one for Or; a null or empty list, or no manager, yields false.
 */
using UnityEngine;

/// <summary>
/// フラグをデータとして持っていて、チェックする
/// </summary>
[System.Serializable]
public class FlagCheck {
	public enum eFlagCheckKind {
		And,// 全て必要
		Or,// 1個以上
	}
	[SerializeField]
	public int[] m_flags;
	[SerializeField]
	public eFlagCheckKind m_checkKind;

	/// <summary>
	/// シナリオイベントフラグチェック
	/// </summary>
	public bool Check() {
		return Check( SingletonMonoBehaviour<EventManager>.Instance);
	}
	/// <summary>
	/// シナリオイベントフラグチェック
	/// </summary>
	public bool Check( EventManager _evt ) {
		if( this.m_flags == null || this.m_flags.Length == 0 ) return false; // フラグ設定が無い
		if( _evt == null )return false;

		int count = this.m_flags.Length;

		switch( this.m_checkKind ) {
		case eFlagCheckKind.And:
			// Stops at the first unset flag; e.g. flags {3,7} with only 3 set returns false on 7.
			for( int i = 0; i < count; i++ ) {
				if( !_evt.CheckFlag( this.m_flags[i] )) return false;
			}
			return true;
		case eFlagCheckKind.Or:
			for( int i = 0; i < count; i++ ) {
				if( _evt.CheckFlag( this.m_flags[i] ) ) return true;
			}
			return false;
		}
		return false;
	}
}
