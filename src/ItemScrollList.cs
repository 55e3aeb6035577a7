/*
 * Builds the rows of a scrolling item list for one item kind, either from owned save slots or, in
 * shop mode, from a shop's item IDs in load data. SetInitialize stores the filter flags.
 * SetNodeCreateLength then turns the tab number into an item kind, rebuilds m_item_indexs through
 * SetListLength and RequestSort, and sizes the node pool. SetNodeUnique draws each node from the
 * entry at its position in m_item_indexs. Two sentinels share that list: -1 for an empty list and
 * 9999 for the unequip row at the head.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;

public class ItemScrollList : ScrollListController
{
	// アイテム種類（SaveDataManager.ITEM_KIND_* と同じ値）
	private enum ITEM_KIND_SCROLLE
	{
		WEAPON			= SaveDataManager.ITEM_KIND_WEAPON,
		ARMOUR			= SaveDataManager.ITEM_KIND_ARMOR,
		OTHER			= SaveDataManager.ITEM_KIND_RING,
		PASSIVE			= SaveDataManager.ITEM_KIND_SKILL,
		MATERIAL_ITEM	= SaveDataManager.ITEM_KIND_MATERIAL,
	}

	// CreateList に渡すタブ番号（メニューのアイテムタブ 0..4、ショップのタブ 0..3 の並び）
	private enum eListKind
	{
		KIND_WEAPON		= 0,
		KIND_ARMOUR		= 1,
		KIND_OTHER		= 2,
		KIND_MATERIAL	= 3,
		KIND_PASSIVE	= 4,
	}

	/// <summary>
	/// The save data kind being shown, set from the tab number in SetNodeCreateLength; every save
	/// and load lookup below is keyed by it, and m_item_indexs holds the entries built for it.
	/// </summary>
	private int m_item_kind = 0;

	// リスト管理用データ
	private List<int> m_item_indexs = new List<int>();

	// リスト中のパスの定義
	private const string NAME_PATH = "Name";
	private const string ICON_PATH = "Icon";
	private const string COUNT_PATH = "Count";
	private const string NEW_PATH = "New";
	private const string CHARA_ICON_TOP_PATH = "chara_icon";
	private const string CHARA_ICON_IMG_PATH = "chara_icon/chara";
	private const string COUNT_TEXT = "× ";

	// その他
	private bool m_strength_max_cancel = false;
	private bool m_equip_chara_cancel = false;
	private bool m_shop_sell_not_cancel = false;
	private bool m_equip_change_list = false;
	/// <summary>
	/// -1 turns the character filter off; any other value is the column read from m_equip_user for
	/// each master row.
	/// </summary>
	private int m_not_equip_chara_index = -1;
	/// <summary>
	/// -1 means normal mode. Any other value is a shop number and switches SetListLength,
	/// SetNodeUnique and RequestSort to shop behaviour, where entries are item IDs rather than save
	/// slot indexes.
	/// </summary>
	private int m_shop_proc_index = -1;

	// ノード作成時の固有処理
	protected override void SetNodeUnique(int _index, GameObject _obj)
	{
		// 保存データへの参照を取得（略記用）
		SaveDataManager save_data = SingletonMonoBehaviour<SaveDataManager>.Instance;
		LoadDataManager load_data = SingletonMonoBehaviour<LoadDataManager>.Instance;

		// 表示するために必要な情報
		int index = this.m_item_indexs[_index];
		int id = -1;
		int equip_chara_id = -1;
		string name = LocaleTextNames.GetLocaleText( 56 );
		bool new_flag = false;
		bool shop_make_cancel_flag = false;
		if (this.m_shop_proc_index != -1)
		{// ショップ
			if (index != -1)
			{
				id = index;
				new_flag = false;
				equip_chara_id = -1;
				name = load_data.Item_GetName(id);
				shop_make_cancel_flag = true;
			}
		}
		else
		{
			// The unequip row keeps id and equipped character at -1, so it draws without a New
			// badge, character icon or count.
			if (index == 9999)
			{// はずす
				name = LocaleTextNames.GetLocaleText( 417 );
			}
			else if (index != -1)
			{
				id = save_data.Item_GetID(this.m_item_kind, index);
				new_flag = save_data.Item_GetNewFlag(this.m_item_kind, index);
				equip_chara_id = save_data.Item_GetEquipUserID(this.m_item_kind, index);
				name = save_data.Item_GetName(this.m_item_kind, index);
			}
		}

		// アイテム名設定
		_obj.transform.Find(NAME_PATH).gameObject.GetComponent<Text>().text = name;

		// Shop materials get a gray name once the owned count reaches the limit: with a limit of 5
		// and 5 owned, 5 <= 5 picks gray. The same id minus 300 indexes both material tables.
		if (this.m_shop_proc_index != -1 && this.m_item_kind == (int)ITEM_KIND_SCROLLE.MATERIAL_ITEM && index != -1)
		{// ショップ中
			int limit_count = load_data.Material_GetLimitCount(id - 300);
			int own_count = save_data.m_material_sh[id - 300, 0];
			if (limit_count <= own_count)
			{// 限界数に達している
				_obj.transform.Find(NAME_PATH).gameObject.GetComponent<Text>().color = ConstantName.GetTextColor_Gray();
			}
			else
			{// 限界数に達していない
				_obj.transform.Find(NAME_PATH).gameObject.GetComponent<Text>().color = ConstantName.GetTextColor_Default();
			}
		}

		// アイコン設定
		var icon_obj = _obj.transform.Find(ICON_PATH).gameObject;
		var icon_raw = icon_obj.GetComponent<RawImage>();
		if (icon_raw != null )
		{
			// Both sentinel rows, and every row while the list is empty, pass 0 as the last
			// argument; other rows pass 1. In shop mode the icon comes from the ID lookup and
			// equip_id stays -1.
			bool is_head_or_empty = (index == 9999 || index == -1);
			bool is_head_only = this.GetListLength() == 0 || is_head_or_empty;
			int equip_id = -1;
			int list_index = -1;
			if (!is_head_or_empty)
			{
				if( this.m_shop_proc_index != -1 )
				{
					list_index = load_data.Item_GetID(id);
				}
				else
				{
					equip_id = index;
					list_index = save_data.Item_GetDataListIndex(this.m_item_kind, index);
				}
			}
			ItemUIDataView.SetIconData(icon_raw, (this.m_shop_proc_index != -1), this.m_item_kind, equip_id, list_index, is_head_only ? 0 : 1);
		}

		// New設定と更新
		var new_obj = _obj.transform.Find(NEW_PATH).gameObject;
		new_obj.SetActive(new_flag);
		// The new flag is cleared in save data only after this node has
		// already drawn the New badge.
		if (new_flag)
		{
			save_data.Item_ClearNewFlag(this.m_item_kind, index);
		}

		// キャラクター設定
		if (equip_chara_id == -1)
		{
			_obj.transform.Find(CHARA_ICON_TOP_PATH).gameObject.SetActive(false);
		}
		else
		{
			_obj.transform.Find(CHARA_ICON_TOP_PATH).gameObject.SetActive(true);
			_obj.transform.Find(CHARA_ICON_IMG_PATH).gameObject.GetComponent<Image>().sprite = SingletonMonoBehaviour<CacheManager>.Instance.GetCharaIcon(equip_chara_id);
		}

		switch (this.m_item_kind)
		{
			case (int)ITEM_KIND_SCROLLE.MATERIAL_ITEM:
				// Only owned materials outside the shop show a count, "× " plus the saved count at
				// this entry, so 12 owned gives "× 12"; shop rows and the empty row hide it.
				if (!shop_make_cancel_flag && index != -1)
				{// ショップではない、空欄ではない
					var _count_obj = _obj.transform.Find(COUNT_PATH).gameObject;
					_count_obj.SetActive(true);
					_count_obj.GetComponent<Text>().text = COUNT_TEXT + save_data.m_material_sh[index, 0];
				}
				else
				{// ショップ、空欄
					_obj.transform.Find(COUNT_PATH).gameObject.SetActive(false);
				}
				break;
			default:
				_obj.transform.Find(COUNT_PATH).gameObject.SetActive(false);
				break;
		}

		// ボタンイベント設定
		var button_controller = _obj.GetComponent<ButtonScrollList>();
		// SelectIndex carries the raw entry, so selections and SetNodeReSetting match on slot
		// index, shop ID or sentinel, not on list position.
		button_controller.SelectIndex = index;
		SetDragEvent(button_controller);
	}

	// 作成ノード数の確定
	protected override void SetNodeCreateLength(int _id)
	{
		// 設定するための値取得
		this.m_item_kind = this.GetItemKindNumber(_id);

		// リスト更新
		this.SetListLength();
		// SetListLength must run after m_item_kind is set. An empty result gets the single -1 row,
		// so at least one node is always created.
		int num = this.m_item_indexs.Count;
		if (num == 0)
		{
			this.m_item_indexs.Add(-1);
			num = 1;
		}

		// With NodeLength 8, 3 entries create 3 nodes as a plain limited scroll. 20 entries create
		// 8 pooled nodes with NodeLimitLength 20, so scrolling reaches all of them.
		if (num <= this.SelfData.NodeLength)
		{// 生成可能数以下
			// 必要分のみ生成
			this.CreateLength = num;
			this.SelfData.ListType = ScrollListController.eListType.LimitScroll;
		}
		else
		{// 生成可能数以上
			// 必要分分だけスクロール可能にするため生成可能数で作成
			this.CreateLength = this.SelfData.NodeLength;

			// ノードの限界数を指定
			this.NodeLimitLength = num;

			this.SelfData.ListType = ScrollListController.eListType.LimitScroll_NodeLimit;
		}
	}
	
	// 指定のノードに選択中の装備キャラを表示
	public void SetEquipUserIcon( GameObject _obj, int _chara_id )
	{
		// アイコンPath
		GameObject img_path = _obj.transform.Find(CHARA_ICON_TOP_PATH).gameObject;
		// -1 hides the character icon; any other id shows that character's cached icon, the same
		// way SetNodeUnique draws the equipped user.
		if (_chara_id == -1)
		{ // はずれている
			img_path.SetActive(false);
		}
		else
		{ // 装備中
			img_path.SetActive(true);
			_obj.transform.Find(CHARA_ICON_IMG_PATH).gameObject.GetComponent<Image>().sprite = SingletonMonoBehaviour<CacheManager>.Instance.GetCharaIcon(_chara_id);
		}
	}

	// 初期化
	public void SetInitialize(bool _strength_max_cancel=false, int _first_sort_index=-1, int _not_equip_chara_index=-1, int _shop_proc_index=-1, bool _equip_chara_cancel = false, bool _shop_sell_not_cancel = false, bool _equip_change_list = false )
	{
		// 強化限界の場合はリスト作成しない（強化）
		this.m_strength_max_cancel = _strength_max_cancel;

		// 装備していないデータのみ表示するか（装備変更）
		this.m_not_equip_chara_index = _not_equip_chara_index;

		// ショップ中（数%あり…ショップ中はこれがkindになる）
		this.m_shop_proc_index = _shop_proc_index;

		// 装備していないデータのみ表示するか（ショップ）
		this.m_equip_chara_cancel = _equip_chara_cancel;

		// ショップで売却するデータの場合は登録除外（ショップ）
		this.m_shop_sell_not_cancel = _shop_sell_not_cancel;

		// 装備変更の場合は先頭で外せる欄を作成（装備変更）
		this.m_equip_change_list = _equip_change_list;
	}

	// このリストの種類番号を取得
	public int GetItemKindNumber( int _id )
	{
		// Maps tab numbers 0..4 to save data kinds, so tab 1 gives the armour kind. Any other
		// value is returned unchanged.
		int num = _id;
		switch (_id)
		{
			case (int)eListKind.KIND_ARMOUR :		num = (int)ITEM_KIND_SCROLLE.ARMOUR;break;
			case (int)eListKind.KIND_WEAPON :		num = (int)ITEM_KIND_SCROLLE.WEAPON;break;
			case (int)eListKind.KIND_OTHER :		num = (int)ITEM_KIND_SCROLLE.OTHER;break;
			case (int)eListKind.KIND_MATERIAL :		num = (int)ITEM_KIND_SCROLLE.MATERIAL_ITEM;break;
			case (int)eListKind.KIND_PASSIVE :		num = (int)ITEM_KIND_SCROLLE.PASSIVE;break;
		}
		return num;
	}

	// リストを構築
	private void SetListLength()
	{
		SaveDataManager save_data = SingletonMonoBehaviour<SaveDataManager>.Instance;
		LoadDataManager load_data = SingletonMonoBehaviour<LoadDataManager>.Instance;

		/* 作成条件
			・装備変更の場合は先頭は「外す」ボタンにする＝はずすを追加。
			・ショップの場合はシートデータを参照する
			・ショップ売却の場合、売り値が-1ではないデータのみを表示する（材料アイテムは所持数0以下も除く）
			・キャラ指定がある場合は、そのキャラに対応しないデータを除く
			・強化の場合は、強化限界数に達しているものを除外
			・装備中を除く指定がある場合は、装備中のものを除外
		*/
		int length = 0, jj, data_length = 0, equip_index = 0;
		int item_kind_id = this.m_item_kind;
		// The list is rebuilt from scratch on each call, so filters set by SetInitialize take
		// effect on the next build.
		this.m_item_indexs.Clear();

		if (this.m_shop_proc_index != -1)
		{// ショップリストは単純にIDを読むだけ
			// Shop mode fills the list with item IDs from the shop table and skips every filter
			// and the sort; the caller pads an empty result with -1.
			load_data.Shop_GetItemIDs(this.m_shop_proc_index, item_kind_id, ref this.m_item_indexs);
			return;
		}

		data_length = save_data.Item_GetArraySize(this.m_item_kind);

		switch (this.m_item_kind)
		{
			case (int)ITEM_KIND_SCROLLE.ARMOUR:
			case (int)ITEM_KIND_SCROLLE.WEAPON:
			case (int)ITEM_KIND_SCROLLE.OTHER:
				// The loop runs over the rows of the kind's master table, not over the owned
				// slots.
				length = load_data.m_equip_i[item_kind_id].GetLength(0);
				break;
			case (int)ITEM_KIND_SCROLLE.MATERIAL_ITEM:
				length = load_data.m_material_i.GetLength(0);
				break;
			case (int)ITEM_KIND_SCROLLE.PASSIVE:
				length = load_data.m_passive_i.GetLength(0);
				break;
		}

		if (this.m_equip_change_list)
		{// 装備変更の場合はとりあえず「外す」
			// The unequip row is added before any filtering, so it starts the list.
			int index = 9999;
			this.m_item_indexs.Add(index);
		}

		// Each master row that passes its filters is matched against every owned slot below.
		// Entries therefore come out grouped by master row, and each owned copy of an ID becomes
		// its own entry.
		for (int i = 0; i < length; i++)
		{// リスト参照
			switch (this.m_item_kind)
			{
				case (int)ITEM_KIND_SCROLLE.ARMOUR:
				case (int)ITEM_KIND_SCROLLE.WEAPON:
				case (int)ITEM_KIND_SCROLLE.OTHER:
					{
						equip_index = load_data.m_equip_i[item_kind_id][i][0];
						// With a character index set, rows whose m_equip_user flag for that
						// character is false are skipped.
						if (this.m_not_equip_chara_index != -1)
						{// 装備していないデータのみ表示
							if (load_data.m_equip_user[item_kind_id][i][this.m_not_equip_chara_index] == false)
							{// 装備していないデータではない
								continue;
							}
						}

						// データに異常が検出された場合は表示しない
						if (load_data.m_equip_i[item_kind_id][i][1] == -1)
						{
							continue;
						}
					}
					break;
				case (int)ITEM_KIND_SCROLLE.MATERIAL_ITEM:
					{
						equip_index = load_data.m_material_i[i, 0];

						// No.
						if (load_data.m_material_i[i, 1] == -1)
						{
							continue;
						}
					}
					break;
				default:
					{
						// Passive rows use the loop position itself as the ID.
						equip_index = i;

						// No.
						if (load_data.m_passive_sh[i, 0] == -1)
						{
							continue;
						}
					}
					break;
			}

			// In sell mode, rows with a sell value of -1 are dropped, and materials also need a
			// positive owned count. Passive rows are always dropped, through the default case.
			if (this.m_shop_sell_not_cancel)
			{// ショップで売却する色々のみを表示（装備、アイテム）
				switch (this.m_item_kind)
				{
					case (int)ITEM_KIND_SCROLLE.ARMOUR:
					case (int)ITEM_KIND_SCROLLE.WEAPON:
					case (int)ITEM_KIND_SCROLLE.OTHER:
						{
							// 売り値
							if (load_data.m_equip_i[item_kind_id][i][5] == -1)
							{
								continue;
							}
						}
						break;
					case (int)ITEM_KIND_SCROLLE.MATERIAL_ITEM:
						{
							// 売り値
							if (load_data.m_material_i[i, 4] == -1)
							{
								continue;
							}

							// 所持数
							if (save_data.m_material_sh[i, 0] <= 0)
							{
								continue;
							}
						}
						break;
					default:
						continue;
				}
			}

			// A slot is kept when its saved ID equals the row's ID and it passes the
			// strengthen-limit and equipped filters that SetInitialize turned on.
			for (jj = 0; jj < data_length; jj++)
			{// 保存されているデータを参照
				// リストに存在しているか
				if (equip_index != save_data.Item_GetID(this.m_item_kind, jj))
				{
					continue;
				}

				// リストをフィルタリング
				if (this.m_strength_max_cancel)
				{// 強化上限に達したらリスト作成しない
					if (save_data.Item_CheckStrengthMax(this.m_item_kind, jj))
					{
						continue;
					}
				}
				if (this.m_equip_chara_cancel)
				{// 装備中ならリスト作成しない
					if (save_data.Item_GetEquipUserID(this.m_item_kind, jj) != -1)
					{
						continue;
					}
				}

				// 問題なかった場合はリストに追加
				this.m_item_indexs.Add(jj);
			}
		}

		// Zero or one entry needs no ordering.
		if (this.m_item_indexs.Count <= 1)
			return;

		this.RequestSort();
	}

	// 整列
	private void RequestSort()
	{
		// The list is rebuilt from a copy of itself; shop lists keep their table order.
		if (this.m_shop_proc_index != -1)
		{// ショップリストは並び変えないので抜ける
			return;
		}

		LoadDataManager load_data = SingletonMonoBehaviour<LoadDataManager>.Instance;
		SaveDataManager save_data = SingletonMonoBehaviour<SaveDataManager>.Instance;
		List<int> before_indexs = new List<int>(this.m_item_indexs);
		this.m_item_indexs.Clear();

		switch (this.m_item_kind)
		{
			case (int)ITEM_KIND_SCROLLE.ARMOUR:
			case (int)ITEM_KIND_SCROLLE.WEAPON:
			case (int)ITEM_KIND_SCROLLE.OTHER:
				{
					// ソートする前に先頭「外す」は確実に先頭とする
					if (before_indexs.Contains(9999))
					{
						this.m_item_indexs.Add(9999);
						before_indexs.Remove(9999);
					}

                    // Orders first by equipped character ID, with unequipped slots keyed 999 so
                    // they follow equipped ones. All keys are 0 when equipped slots were filtered
                    // out. Ties go to column 1 of the master row and then to ID. Slots equipped by
                    // characters 2 and 0 plus one unequipped slot come out as 0, 2, then the
                    // unequipped one.
                    var returns =
                            before_indexs.OrderBy(e => this.m_equip_chara_cancel ? 0 : (save_data.Item_GetEquipUserID(this.m_item_kind, e) == -1 ? 999 : save_data.Item_GetEquipUserID(this.m_item_kind, e)))
                            .ThenBy(e => load_data.m_equip_i[this.m_item_kind][load_data.Equip_GetIndex(this.m_item_kind, save_data.Item_GetID(this.m_item_kind, e))][1])
                            .ThenBy(e => save_data.Item_GetID(this.m_item_kind, e));
					foreach (var item in returns)
					{
						this.m_item_indexs.Add(item);
					}
				}
				break;
			case (int)ITEM_KIND_SCROLLE.MATERIAL_ITEM:
				// Materials have no equip key; they sort by column 1 of m_material_i at the entry,
				// then by ID.
				foreach (var item in before_indexs.OrderBy(e => load_data.m_material_i[e, 1]).ThenBy(e => save_data.Item_GetID(this.m_item_kind, e)))
				{
					this.m_item_indexs.Add(item);
				}
				break;
			// Passive kinds use the same equip key, then m_passive_sh at the ID, then ID.
			default:
				// ソートする前に先頭「外す」は確実に先頭とする
				if (before_indexs.Contains(9999))
				{
					this.m_item_indexs.Add(9999);
					before_indexs.Remove(9999);
				}

				foreach (var item in
					before_indexs.OrderBy(e => this.m_equip_chara_cancel ? 0 : (save_data.Item_GetEquipUserID(this.m_item_kind, e) == -1 ? 999 : save_data.Item_GetEquipUserID(this.m_item_kind, e))).ThenBy(e => load_data.m_passive_sh[save_data.Item_GetID(this.m_item_kind, e), 0]).ThenBy(e => save_data.Item_GetID(this.m_item_kind, e))
					)
				{
					this.m_item_indexs.Add(item);
				}
				break;
		}
	}

	// リストの要素数取得
	public int GetListLength()
	{
		// Reads the first entry, so the list must already be built by SetNodeCreateLength. A lone
		// -1 row counts as 0, while a lone unequip row counts as 1.
		if (this.m_item_indexs[0] == -1)
		{// ノード数１確定で、かつ、値が入っていない（リストが空）の場合は０を返して空であることを明確にする
			return 0;
		}
		return this.m_item_indexs.Count;
	}

	// New表示解除フラグを解除　※このオブジェクトの再作成まで_objに反映はされない
	public void ClearNewFlag( int _index )
	{
		// _index is a save slot index, the same value a node carries in SelectIndex.
		SingletonMonoBehaviour<SaveDataManager>.Instance.Item_ClearNewFlag(this.m_item_kind, _index);
	}

	// ノードの再設定
	public void SetNodeReSetting( int _index )
	{
		// Found
		foreach (RectTransform item in this.NodeList)
		{
			// Only nodes now in the pool are searched. The match is found by SelectIndex, then by
			// position in m_item_indexs, and that node is redrawn in place; nothing happens when
			// either search fails.
			var COMP = item.gameObject.GetComponent<ButtonController>();
			int index = COMP.SelectIndex;
			if( index == _index )
			{
				// 一致する箇所を呼ぶ
				int max = this.m_item_indexs.Count;
				for (int ii = 0; ii < max; ii++)
				{
					if (_index == this.m_item_indexs[ii])
					{
						this.SetNodeUnique(ii, item.gameObject);
						break;
					}
				}
				break;
			}
		}
	}

	// 先頭IDを整列後に取得
	public int GetFirstIndex()
	{
		// After sorting, this can be the unequip row 9999 or the empty row -1; -1 also comes back
		// when the list has no entries.
		int index = -1;

		if (this.m_item_indexs.Count > 0)
		{
			index = this.m_item_indexs[0];
		}

		return index;
	}
}
