/*
 * Lists the quests for one tab of the quest menu. SetNodeCreateLength scans the first 100 rows of
 * the save data quest flags and keeps the rows whose flag in the tab's own column is set and that
 * pass the tab's clear and reward checks. It then sizes the node pool, and SetNodeUnique shows
 * each quest's name, New badge and kind icon. An empty tab gets a single -1 row whose message
 * comes from GetListEmptyWhenText.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

// クエストリスト管理
public class QuestScrollList : ScrollListController
{
	// リスト番号
	private int m_self_kind = 0;

	// クエスト管理番号
	private List<int> m_index_list = new List<int>();

	// リスト中のパスの定義
	private const string NAME_PATH = "name";
	private const string ICON_PATH = "icon";
	private const string QUEST_ICON_PATH = "quest_icon";
	/// <summary>
	/// Icon cells passed to SetIconDataAtTexture for flag quests, enemy-kill quests and every other
	/// kind.
	/// </summary>
	private const int QUEST_ICON_STROY = 88;
	private const int QUEST_ICON_ENEMY = 90;
	private const int QUEST_ICON_OTHER = 89;

	// リストのタブ番号（MenuScene.QUEST_TAB_* と同じ値）。m_quest_by の列でもある
	private enum eQuestListKind
	{
		PROGETT	= MenuScene.QUEST_TAB_RELEASE,	// 未達成
		DONE	= MenuScene.QUEST_TAB_CLEAR,	// 達成済み
		END		= MenuScene.QUEST_TAB_REWARD,	// 受取済み
	}

	// SaveDataManager.m_quest_by の列
	private enum eQuestSaveDataIndexKind
	{
		CLEAR		= SaveDataManager.QUEST_KIND_BY_CLEAR,
		S_REWORD	= SaveDataManager.QUEST_KIND_BY_REWARD,
		Q_NEW		= SaveDataManager.QUEST_KIND_BY_NEW,
	}

	// m_quest_by の値（0 / 1）
	private enum eQuestSaveDataFlag
	{
		NOT_USE = SaveDataManager.EQuestStatus.Non,
	}
	private enum eQuestClearFlagState
	{
		NOT		= SaveDataManager.EQuestStatus.Non,
		DONE	= SaveDataManager.EQuestStatus.Clear,
	}
	private enum eQuestAchivementFlagState
	{
		DONE	= SaveDataManager.EQuestStatus.Clear,
	}

	// リストが空の時の番号（ItemScrollList の空欄と同じ -1）
	private enum eQuestTitleList
	{
		EMPTY_WHEN = -1,
	}

	// LoadDataManager.m_quset_i の列
	private enum eQuestDataListIndexKind
	{
		KIND = LoadDataManager.QUEST_I_CLEAR_KIND,
	}

	// クエスト種類（達成条件の種類）
	private enum eQuestKind
	{
		STORY	= LoadDataManager.QUEST_CLEAR_KIND_FLAG,
		ENEMY	= LoadDataManager.QUEST_CLEAR_KIND_ENEMY_KILL,
	}
	
	// ノード作成時の固有処理
	protected override void SetNodeUnique(int _index, GameObject _obj)
	{
		// 表示するためのデータ
		int index = this.m_index_list[_index];

		var cont = _obj.GetComponent<ButtonScrollList>();

		// セレクト番号設定
		cont.SelectIndex = index;

		// セット内容作成
		string name;
		if (index == (int)eQuestTitleList.EMPTY_WHEN)
		{// リストが空
			name = QuestScrollList.GetListEmptyWhenText(this.m_self_kind);
		}
		else
		{
			name = SingletonMonoBehaviour<LoadDataManager>.Instance.Quest_GetName(index);
		}

		// アイテム名設定
		cont.transform.Find(NAME_PATH).gameObject.GetComponent<Text>().text = name;

		// 「new」表示
		// ボス攻略はNew表示はない
		bool is_new_icon = (index == (int)eQuestTitleList.EMPTY_WHEN) ? false : (this.m_self_kind != (int)eQuestListKind.END && SingletonMonoBehaviour<SaveDataManager>.Instance.m_quest_by[index, (int)eQuestSaveDataIndexKind.Q_NEW] != (int)eQuestClearFlagState.NOT);
		cont.transform.Find(ICON_PATH).gameObject.SetActive(is_new_icon);

		// クエスト種類別アイコン
		var quest_icon_raw = cont.transform.Find(QUEST_ICON_PATH).gameObject.GetComponent<RawImage>();
		if (index == (int)eQuestTitleList.EMPTY_WHEN)
		{
			quest_icon_raw.gameObject.SetActive(false);
		}
		else
		{
			quest_icon_raw.gameObject.SetActive(true);
			int cell_no = 0;
			// The icon follows the quest's clear kind, and any kind besides flag and enemy kill
			// falls to the third cell.
			switch (SingletonMonoBehaviour<LoadDataManager>.Instance.m_quset_i[index, (int)eQuestDataListIndexKind.KIND])
			{
				case (int)eQuestKind.STORY: cell_no = QUEST_ICON_STROY;  break;
				case (int)eQuestKind.ENEMY: cell_no = QUEST_ICON_ENEMY; break;
				default: cell_no = QUEST_ICON_OTHER; break;
			}
			ItemUIDataView.SetIconDataAtTexture(quest_icon_raw, cell_no, Color.white);
		}

		// ボタンイベント設定
		SetDragEvent(cont);
	}

	// 作成ノード数の確定
	protected override void SetNodeCreateLength(int _id)
	{
		// クラス内の値として確保
		this.m_self_kind = _id;

		// クエストリストを作成（クエスト管理番号を格納）
		this.m_index_list.Clear();

		SaveDataManager save_data = SingletonMonoBehaviour<SaveDataManager>.Instance;

		int deta_length = save_data.m_quest_by.GetLength(0);
		int index = 0;
		for (int ii = 0; ii < 100; ii++)
		{
			// ボタン生成の条件は現在進行中のクエストのため、削除はしない
			if (save_data.m_quest_by[ii, this.m_self_kind] == (int)eQuestSaveDataFlag.NOT_USE)
			{// 表示中のリストではない
				continue;
			}

			// ボタン以上は生成してもリストへの表示に関係はないことから、スクロール要素はこれで分かるためボタン作成以上に減らす
			switch (m_self_kind)
			{
				case (int)eQuestListKind.PROGETT:
					// The progress tab shows released quests not yet cleared (nor rewarded).
					if (save_data.m_quest_by[ii, (int)eQuestSaveDataIndexKind.CLEAR] == (int)eQuestClearFlagState.DONE || save_data.m_quest_by[ii, (int)eQuestSaveDataIndexKind.S_REWORD] == (int)eQuestAchivementFlagState.DONE)
					{// クリアしたなら作らない ※実績解除済みも作らない
						continue;
					}
					break;
				case (int)eQuestListKind.DONE:
					// The cleared tab holds the quests whose reward is still to be claimed; a claimed one is on the rewarded tab.
					if (save_data.m_quest_by[ii, (int)eQuestSaveDataIndexKind.CLEAR] == (int)eQuestClearFlagState.NOT || save_data.m_quest_by[ii, (int)eQuestSaveDataIndexKind.S_REWORD] == (int)eQuestAchivementFlagState.DONE)
					{// クリアしてないなら作らない
						continue;
					}
					break;
			}

			// 美しい実装ではないが、データ検索が面倒なのでリストサイズは別途持つ
			this.m_index_list.Add(ii);
			index++;
		}

		// Sizing follows the item list: with NodeLength 6 and 10 quests, 6 nodes are made and
		// NodeLimitLength is 10.
		if (index == 0)
		{// リスト空
			this.m_index_list.Add((int)eQuestTitleList.EMPTY_WHEN);
			index = 1;
		}

		if (this.m_index_list.Count <= this.SelfData.NodeLength)
		{// 生成可能数以下
		 // 必要分のみ生成
			this.CreateLength = this.m_index_list.Count;
			this.SelfData.ListType = eListType.LimitScroll;
		}
		else
		{// 生成可能数以上
			// 必要分分だけスクロール可能にするため生成可能数で作成
			this.CreateLength = this.SelfData.NodeLength;

			// ノードの限界数を指定
			this.NodeLimitLength = this.m_index_list.Count;

			this.SelfData.ListType = eListType.LimitScroll_NodeLimit;
		}
	}

	// 先頭IDを整列後に取得
	public int GetFirstIndex()
	{
		// Returns -1 for the empty row as well as for an empty list.
		int index = -1;

		if (this.m_index_list.Count > 0)
		{
			index = this.m_index_list[0];
		}

		return index;
	}

	// 新規取得フラグ削除
	public void ClearNewFlag(int _index)
	{
		// Q_NEW back to NOT (0, as Quest_GetNewCount reads it) hides the badge; the node shows this only once it is redrawn.
		SingletonMonoBehaviour<SaveDataManager>.Instance.m_quest_by[_index, (int)eQuestSaveDataIndexKind.Q_NEW] = (int)eQuestClearFlagState.NOT;
	}

	// リストの要素数取得
	public int GetListLength()
	{
		// Needs SetNodeCreateLength to have run first; a lone -1 row counts as 0.
		if (this.m_index_list[0] == (int)eQuestTitleList.EMPTY_WHEN)
		{// ノード数１確定で、かつ、値が入っていない（リストが空）の場合は０を返して空であることを明確にする
			return 0;
		}
		return this.m_index_list.Count;
	}

	// リスト空欄で表示する文字列の取得
	public static string GetListEmptyWhenText( int _tab )
	{
		// text_id stays -1 for a tab outside the three. The tab's name text replaces the 【タブ名】
		// marker in text 525.
		int text_id = -1;
		switch (_tab)
		{
			case (int)eQuestListKind.PROGETT: text_id = 385; break;
			case (int)eQuestListKind.DONE: text_id = 386; break;
			case (int)eQuestListKind.END: text_id = 387; break;
		}
		return LocaleTextNames.GetLocaleText(525).Replace("【タブ名】", LocaleTextNames.GetLocaleText(text_id));
	}
}
