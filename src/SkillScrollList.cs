/*
 * Shows a list of skills: SetSkillIDs stores the given IDs without the negative ones and must come
 * before CreateList, which calls SetNodeCreateLength to pick the node count and list type, then
 * SetNodeUnique for each item index to fill a node's name and SP texts from LoadDataManager and
 * tag its button with the skill ID.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// スキル一覧情報表示用のスクロールリスト
/// </summary>
public class SkillScrollList : ScrollListController
{
	// アイコン名
	const string ICON_NAME = "Icon";

	// スキル名
	const string SKILL_NAME = "Name";

	// 消費SP
	const string SP_NAME = "SP";

	int[] m_skill_ids;
	int m_player_sp;
	bool m_player_silence;

	/// <summary>
	/// 生成ノードの各アイテム設定
	/// </summary>
	/// <param name="_index">ノードのINDEX</param>
	/// <param name="_obj">対象</param>
	protected override void SetNodeUnique(int _index, GameObject _obj)
	{
		// _index is an item index into m_skill_ids; the base class only fills indexes within the
		// skill count, since it creates at most that many nodes and hides nodes outside 0 to
		// NodeLimitLength.
		ButtonScrollList button = _obj.GetComponent<ButtonScrollList>();
		
		//--------------------------------
		// スキル名・消費SPを取得して表示
		
		LoadDataManager ldm = SingletonMonoBehaviour<LoadDataManager>.Instance;

		// スキルIDで取得
		int skill_id = m_skill_ids[_index];

		// SP取得
		int sp = ldm.Skill_GetLostSpValue(skill_id);

		// 名前セット
		Text txt = null;
		txt = null;
		txt = _obj.transform.Find(SKILL_NAME).GetComponent<Text>();
		txt.text = ldm.m_skill_s[ skill_id, 0 ];

		// SPセット
		txt = null;
		txt = _obj.transform.Find(SP_NAME).GetComponent<Text>();
		txt.text = sp.ToString();
		
		//--------------------------------
		// スキルIDをセット
		button.SelectIndex = skill_id;
		
		// ドラッグ用のイベント登録
		SetDragEvent( button );
	}

	/// <summary>
	/// 表示リスト数を設定
	/// </summary>
	/// <param name="_id">プレイヤーID</param>
	protected override void SetNodeCreateLength( int _id )
	{
		int skill_num = 0;
		if( m_skill_ids != null )
		{
			skill_num = m_skill_ids.Length;
		}

		// With NodeLength 10, 7 skills give 7 fixed nodes, while 25 skills give 10 nodes recycled
		// over 25 items; no IDs give no nodes.
		if( skill_num <= SelfData.NodeLength )
		{
			CreateLength = skill_num;
			SelfData.ListType = eListType.LimitScroll;
		}
		else
		{
			CreateLength = SelfData.NodeLength;
			NodeLimitLength = skill_num;
			SelfData.ListType = eListType.LimitScroll_NodeLimit;
		}
	}

	/// <summary>
	/// 表示するスキルをセットする
	/// </summary>
	/// <param name="_ids">スキルID配列</param>
	/// <param name="_player_sp">プレイヤーの現在SP</param>
	/// <param name="_player_silence">プレイヤー状態:沈黙か</param>
	public void SetSkillIDs( int[] _ids, int _player_sp, bool _player_silence )
	{
		m_skill_ids = null;
		m_player_sp = _player_sp;
		m_player_silence = _player_silence;
		
		// 中身が-1じゃないスキルIDの配列を作成する
		if( _ids != null )
		{
			int i, j;
			
			// Two passes size the array exactly: {3, -1, 7} becomes {3, 7}; a null input leaves
			// m_skill_ids null.
			int num = _ids.Length;
			int skill_num = 0;
			
			// スキルIDの数を数える
			for( i = 0; i < num; i++ )
			{
				if( _ids[i] < 0 )	{ continue; }
				++skill_num;
			}
			
			m_skill_ids = new int[skill_num];
			
			// 配列に代入する
			for( i = 0, j = 0; i < num; i++ )
			{
				if( _ids[i] < 0 )	{ continue; }
				m_skill_ids[j] = _ids[i];
				++j;
			}
		}
	}
}
