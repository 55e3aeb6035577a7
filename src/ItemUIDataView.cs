/*
 * Fills an item detail panel for equipment, materials, passives and skill icons. SetViewData finds
 * child objects by fixed relative paths under a parent and writes name, type, count and
 * description texts from SaveDataManager and LoadDataManager. It hands the icon to SetIconData and
 * SetIconDataAtTexture, long text to SetScrollText_ScrollHideTextMinimum, centring to SetIconAlign
 * and the cost to SetStrengthGold. The Image[,] of character icons must be filled, as
 * EntryCharaIcons does, before SetViewData greys or whitens it. Every method is static and keeps
 * no state; an index of -1 means the save or data row is absent.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 装備、その他画面、データークラス。
/// </summary>
public class ItemUIDataView
{
	/// <summary>
	/// Item kinds tested by every switch below. Weapon, armor and ring count as equipment, passive
	/// is 3 and material is 4, and SetIconData also accepts EQUIP_ICON_SKILL_KIND (99).
	/// </summary>
	public const int ITEM_KIND_WEAPON	= 0;
	public const int ITEM_KIND_ARMOR	= 1;
	public const int ITEM_KIND_RING		= 2;
	public const int ITEM_KIND_MATERIAL	= 4;
	public const int ITEM_KIND_PASSIVE	= 3;

	/// <summary>
	/// List kinds choose which fields SetViewData fills. Kinds 8, 10, 11 and 3 show only the icon
	/// and the name, which SetIconAlign centres when the list has entries.
	/// </summary>
	public const int LIST_KIND_NORMAL = 0;
	public const int LIST_KIND_STRENGTH = 1;
	public const int LIST_KIND_SHOP = 2;
	public const int LIST_KIND_DUMP = 3;
	public const int LIST_KIND_CHARA_EQUIP = 4;
	public const int LIST_KIND_EQUIP_CHANGE_SMALL = 5;
	public const int LIST_KIND_EQUIP_CHANGE_DELTA = 6;
	public const int LIST_KIND_STR_CHECK = 7;
	public const int LIST_KIND_STR_HEADER = 8;
	public const int LIST_KIND_STR_RESULT = 9;
	public const int LIST_KIND_SHOP_COUNT_SEL = 10;
	public const int LIST_KIND_SHOP_CHECK = 11;

	/// <summary>
	/// Indices into the second dimension of the character icon array: column 0 holds the frame
	/// Image and column 1 the character Image.
	/// </summary>
	private const int CHARA_ICON_KIND_FRAME = 0;
	private const int CHARA_ICON_KIND_CHARA = 1;

	/// <summary>
	/// These paths are relative to the parent passed in, or to the icon object for name, type and
	/// value. Transform.Find returns null for a missing path, and the following .gameObject access
	/// then throws, so the prefab hierarchy must match them.
	/// </summary>
	public const string	EQUIP_ICON_PATH		= "equip_icon";				// 装備アイコン。
	private const string NAME_PATH			= "name";					// 名前。
	private const string TYPE_PATH			= "type";					// タイプ。
	private const string VALUE_PATH			= "value";					// 数値。
	private const string OTHER_SPACE_PATH	= "other_space";			// その他値領域。
	private const string OTHER_TEXT_PATH	= "other_space/scroll_view/content/text";	// その他テキスト領域。
	private const string EQUIP_SPACE_PATH = "equip_space";				// 装備値領域。
	private const string EQUIP_TAB_AREA_PATH = "equip_space/tab_area";	// タブ領域。
	/// <summary>
	/// The tab paths are resolved from the Transform found by EQUIP_TAB_AREA_PATH, not from the
	/// parent.
	/// </summary>
	private const string EQUIP_TAB_VALUE_TITLE_PATH = "tab_0/title";	// 値領域タイトル。
	private const string EQUIP_TAB_VALUE_NAME_PATH = "tab_0/name";		// 値領域名前。
	private const string EQUIP_TAB_ORIGINAL_PATH = "tab_1/name";		// オリジナル領域名前。
	private const string EQUIP_TAB_STRENGTH_PATH = "tab_2/name";		// 強化領域名前。
	private const string EQUIP_CHARA_ICON_PATH = "equip_space/chara_icon_area/icons";	// キャラアイコン領域。
	/// <summary>
	/// These two paths are resolved under each EntryController object inside the icon area.
	/// </summary>
	private const string EQUIP_CHARA_ICON_CHARA_PATH = "chara";			// キャラアイコン（キャラクター）。
	private const string EQUIP_CHARA_ICON_FRAME_PATH = "frame";			// キャラアイコン（背景枠）。
	private const string EQUIP_TEXT_PATH = "equip_space/scroll_view/content/text";	// 装備値領域テキスト。
	private const string EQUIP_COST_SPACE_PATH = "equip_space/cost_space";			// 費用値領域。
	/// <summary>
	/// These two paths are resolved under the cost space Transform handed to SetStrengthGold.
	/// </summary>
	private const string EQUIP_COST_NEED_GOLD_PATH = "cost_gold";					// 必要費用。
	private const string EQUIP_COST_HAVE_GOLD_PATH = "have_gold";					// 所持費用。
	/// <summary>
	/// Column 3 of a passive row holds a type label before the first "$". SetViewData shows only
	/// that prefix as the type text.
	/// </summary>
	public const string PASSIVE_SPLIT = "$";										// パッシブ効力テキスト分岐区切り。

	/// <summary>
	/// Replaces each "%r" marker in description texts, and also joins a material's description to
	/// its effect text.
	/// </summary>
	private const string MATERIAL_TEXT_INTERVAL = "\n";	// 素材情報テキスト間隔。

	/// <summary>
	/// A save index equal to this makes SetViewData show locale text 417 instead of an item name.
	/// </summary>
	public const int EQUIP_RELEASE_INDEX = 9999;		// 装備はずしインデックス。
	/// <summary>
	/// SetIconDataAtTexture wraps icon ids every 64 and treats each texture as a grid 8 cells wide.
	/// </summary>
	public const int EQUIP_ICON_MAX_LENGTH = 64;		// 装備アイコンテクスチャ数。
	private const int EQUIP_ICON_LINE_LENGTH = 8;		// 装備アイコンテクスチャ横並び限界数。
	private const string EQUIP_ICON_STAR_SPACE_PATH = "star_space";	// 装備アイコン星領域。
	private const string EQUIP_ICON_STAR_PATH = "star_";			// 装備アイコン星。
	private const int EQUIP_STAR_MAX_COUNT = 5;						// 装備アイコン星数の最大数。
	/// <summary>
	/// The margins are tuned for a star 64 wide and are scaled by actual width / 64. Each margin is
	/// negative, so the stars overlap more as their count rises.
	/// </summary>
	private const float EQUIP_STAR_DEF_SIZE = 64f;					// 装備アイコン標準サイズ。
	private const float EQUIP_STAR_MARGIN_2 = -34.5f;				// 装備強化2つの場合の星間隔。
	private const float EQUIP_STAR_MARGIN_3 = -37.7f;				// 装備強化3つの場合の星間隔。
	private const float EQUIP_STAR_MARGIN_4 = -38.8f;				// 装備強化4つの場合の星間隔。
	private const float EQUIP_STAR_MARGIN_5 = -45.14f;				// 装備強化5つの場合の星間隔。
	/// <summary>
	/// Star kinds are passed to CacheManager.GetEquipStar. Equipment uses gold at strength level 5
	/// or above and silver below that.
	/// </summary>
	public const int EQUIP_STAR_KIND_SILVER	= 0;	// 装備アイコン星銀色。
	public const int EQUIP_STAR_KIND_GOLD	= 1;	// 装備アイコン星金色。
	public const int EQUIP_ICON_SKILL_KIND = 99;		// 装備アイコン極意魂など。
	// SetIconData の _item_kind に渡すアイコン種別（上の定数と同じ値）。
	public enum eIconKind
	{
		Passive	= ITEM_KIND_PASSIVE,
		Skill	= EQUIP_ICON_SKILL_KIND,
	}

	/// <summary>
	/// 装備キャラアイコンを作成する。
	/// </summary>
	public static void EntryCharaIcons(GameObject _parent, Image[,] _chara_icons, int _chara_entry_count)
	{
		// 親のトランスフォームから探す。
		EntryController[] entry_ctrls = _parent.transform
			.Find(EQUIP_CHARA_ICON_PATH)
			.GetComponentsInChildren<EntryController>(true);
		// 見つからなかったら何もしない。
		if (entry_ctrls == null)
		{
			return;
		}
		// The controllers come in whatever order GetComponentsInChildren yields, inactive ones
		// included, so each slot i is matched to the controller whose m_id equals i by a linear
		// search over k. Both loops run to 10, the value of LIST_KIND_SHOP_COUNT_SEL, so the area
		// must hold at least ten controllers and _chara_icons at least ten rows.
		int i, k;
		SaveDataManager save = SingletonMonoBehaviour<SaveDataManager>.Instance;
		CacheManager cache = SingletonMonoBehaviour<CacheManager>.Instance;
		for (i = 0; i < LIST_KIND_SHOP_COUNT_SEL; i++)
		{
			for (k = 0; k < LIST_KIND_SHOP_COUNT_SEL; k++)
			{
				if (i != entry_ctrls[k].m_id)
				{
					continue;
				}

				// シストラへの参照を設定する。
				_chara_icons[i, CHARA_ICON_KIND_FRAME] = entry_ctrls[k].gameObject
					.transform.Find(EQUIP_CHARA_ICON_FRAME_PATH)
					.GetComponent<Image>();
				_chara_icons[i, CHARA_ICON_KIND_CHARA] = entry_ctrls[k].gameObject
					.transform.Find(EQUIP_CHARA_ICON_CHARA_PATH)
					.GetComponent<Image>();
				// キャラ数が足りない箇所は透明にしておく。
				if (_chara_entry_count <= i)
				{
					// Slots at or past the entry count are hidden by zero alpha on both images.
					// For example, with 3 entries slots 3 to 9 vanish, and their sprites are left
					// as they were.
					_chara_icons[i, CHARA_ICON_KIND_FRAME].SetAlpha(0);
					_chara_icons[i, CHARA_ICON_KIND_CHARA].SetAlpha(0);
				}
				else
				{
					// キャラアイコンを設定する。
					_chara_icons[i, CHARA_ICON_KIND_CHARA].sprite
						= cache.GetCharaIcon(save.Chara_GetEntryIDAtIndex(i));
				}
				// Stops at the first controller that matches this slot, so a later duplicate m_id
				// is ignored.
				break;
			}
		}
	}
	/// <summary>
	/// 値のビュー設定。
	/// </summary>
	public static void SetViewData(
		bool _initialize,
		GameObject _parent,
		int _item_kind,
		int _list_kind,
		int _save_index,
		int _data_index,
		int _list_length,
		Image[,] _chara_icons = null,
		int _chara_entry_count = 0,
		bool _use_next_level = false,
		int _first_font_size = 34)
	{
		// スライドインならtrue。
		bool slide_in = true;

		// アイテム種類別。
		bool item_kind_equip = false;
		// _save_index points to the owned item in save data and _data_index to its master row;
		// either may be -1. Weapon, armor and ring set item_kind_equip, which selects the equip
		// space over the other space.
		switch (_item_kind)
		{
			case ITEM_KIND_WEAPON:
			case ITEM_KIND_ARMOR:
			case ITEM_KIND_RING:
				item_kind_equip = true;
				break;
		}

		// 2回目以降は不要な項目の変更を作る必要がない。
		if (_initialize)
		{
			// 領域アクティブ変更。
			_parent.transform
				.Find(EQUIP_SPACE_PATH)
				.gameObject
				.SetActive(item_kind_equip);
			// 領域アクティブ変更。
			bool equip_space = false;
			// This runs only when _initialize is true. For list kinds other than strength, chara
			// equip and small equip change, the other space is shown exactly when the item is not
			// equipment, because slide_in is fixed at true.
			switch (_list_kind)
			{
				case LIST_KIND_STRENGTH:
				case LIST_KIND_CHARA_EQUIP:
				case LIST_KIND_EQUIP_CHANGE_SMALL:
					equip_space = true;
					break;
			}
			// 特定の画面以外
			if (equip_space == false)
			{
				_parent.transform
					.Find(OTHER_SPACE_PATH)
					.gameObject
					.SetActive(item_kind_equip != slide_in);
			}
		}

		// セーブ、ロードマネージャー
		SaveDataManager save = SingletonMonoBehaviour<SaveDataManager>.Instance;
		LoadDataManager load = SingletonMonoBehaviour<LoadDataManager>.Instance;
		// 表示テキスト。
		string tmp_text = string.Empty;

		// アイコン画像
		GameObject icon_img = _parent.transform
			.Find(EQUIP_ICON_PATH)
			.gameObject;
		// RawImageのコンポーネントの参照を取得。
		RawImage icon_raw = icon_img.gameObject.GetComponent<RawImage>();
		// 要素があるか。
		if (icon_raw != null)
		{
			// 不透明化。
			SetIconData(icon_raw, false, _item_kind, _save_index, _data_index, _list_length, false, _use_next_level);
		}
		// リストが存在するか。
		else if (_list_length > 0)
		{
			// When the icon object has no RawImage it is treated as a plain Image and shown only
			// while the list has entries.
			icon_img.GetComponent<Image>().SetAlpha(1);
		}
		else
		{
			icon_img.GetComponent<Image>().SetAlpha(0);
		}
		// 装備はずしアイテムインデックスの場合。
		if (_save_index == EQUIP_RELEASE_INDEX)
		{
			tmp_text = LocaleTextNames.GetLocaleText(417);
		}
		// 装備リストが存在しなければ。
		else if (_list_length <= 0)
		{
			// メッセージ「所持品がありません」。
			tmp_text = LocaleTextNames.GetLocaleText(56);
		}
		// 入手品の名前がれ
		else
		{
			tmp_text = string.Empty;
			// アイテム種類別。
			switch (_item_kind)
			{
				// 装備の場合。
				case ITEM_KIND_WEAPON:
				case ITEM_KIND_ARMOR:
				case ITEM_KIND_RING:
					// リストインデックスが正常に入る（し差し替え機能未実装なら正常な値になる）
					if (_save_index != -1 && _data_index != -1)
					{
						// An equipment name comes from save data when both indices are set. With
						// only a data index, column 0 of the master row is used, the same as for
						// materials and passives.
						tmp_text = save.Item_GetName(_item_kind, _save_index, _data_index, _use_next_level);
					}
					// 影響度を決めるロードとおなじに処理をする。
					else if (_data_index != -1)
					{
						tmp_text = load.m_equip_s[_item_kind][_data_index][0];
					}
					break;
				// 素材のロードを作る。
				case ITEM_KIND_MATERIAL:
					// 影響度を決めるロードとおなじの処理なら、正常な値になる。
					if (_data_index != -1)
					{
						tmp_text = load.m_material_s[_data_index, 0];
					}
					break;
				case ITEM_KIND_PASSIVE:
					// 影響度を決めるロードとおなじの処理なら、正常な値になる。
					if (_data_index != -1)
					{
						tmp_text = load.m_passive_s[_data_index, 0];
					}
					break;
				default:
					break;
			}
		}
		// In the count-select shop list the name is wrapped in locale text 282: 【名前】 becomes the
		// name and 【所持数】 becomes column 0 of the save material row. A save index of -1 leaves the
		// plain name.
		if (_list_length > 0 && _list_kind == LIST_KIND_SHOP_COUNT_SEL)
		{
			int _count = -1;
			if (_save_index != -1)
			{
				_count = save.m_material_sh[_save_index, 0];
			}
			if (_count != -1)
			{
				string _text = LocaleTextNames.GetLocaleText(282);
				tmp_text = _text.Replace("【名前】", tmp_text).Replace("【所持数】", _count.ToString());
			}
		}
		// 名前コントロール処理。
		icon_img
			.transform.Find(NAME_PATH)
			.gameObject.GetComponent<Text>().text = tmp_text;

		// 強化リストなら表示位置を計算する。
		if (_list_length > 0)
		{
			// Centring runs after the name text is written, because SetIconAlign measures that
			// text's preferredWidth.
			switch (_list_kind)
			{
				case LIST_KIND_STR_HEADER:
				case LIST_KIND_SHOP_COUNT_SEL:
				case LIST_KIND_SHOP_CHECK:
				case LIST_KIND_DUMP:
					SetIconAlign((RectTransform)(object)icon_img.transform, (RectTransform)(object)_parent.transform);
					break;
			}
		}

		// 表示項目リストパターン。
		switch (_list_kind)
		{
			case LIST_KIND_STR_HEADER:
			case LIST_KIND_SHOP_COUNT_SEL:
			case LIST_KIND_SHOP_CHECK:
			case LIST_KIND_DUMP:
				// （所持数） ～ （効力説明）の表示をしない。
				break;
			// 表示項目リストタイプ。
			default:
				// 値以外の項目は、キャラクター変更装備でのみ作られる。
				bool value_entry = false;
				// The type and value texts are written only for list kinds other than chara equip
				// and small equip change; those two leave the existing texts unchanged.
				switch (_list_kind)
				{
					case LIST_KIND_CHARA_EQUIP:
					case LIST_KIND_EQUIP_CHANGE_SMALL:
						value_entry = true;
						break;
				}
				if (value_entry == false)
				{
					// 要素があるか。
					if (_list_length > 0)
					{
						tmp_text = string.Empty;
						// 装備種類。
						switch (_item_kind)
						{
							case ITEM_KIND_WEAPON:
								tmp_text = LocaleTextNames.GetLocaleText(18);
								break;
							case ITEM_KIND_ARMOR:
								tmp_text = LocaleTextNames.GetLocaleText(19);
								break;
							case ITEM_KIND_RING:
								tmp_text = LocaleTextNames.GetLocaleText(20);
								break;
							case ITEM_KIND_MATERIAL:
								// 表示タイプが正常に入る（し差し替え機能未実装なら正常な値になる）
								if (_data_index != -1)
								{
									tmp_text = load.Material_GetKindName(_data_index);
								}
								else
								{
									tmp_text = string.Empty;
								}
								break;
							case ITEM_KIND_PASSIVE:
								// 表示タイプが正常に入る（し差し替え機能未実装なら正常な値になる）
								if (_data_index != -1)
								{
									// 解析文字列の長さを調べる。
									int key_idx = load.m_passive_s[_data_index, 3].IndexOf(PASSIVE_SPLIT);
									// 0以下なら見つからないか、存在しないとしておく。
									if (key_idx > 0)
									{
										// 表示タイプを取り出す。
										tmp_text = load.m_passive_s[_data_index, 3].Substring(0, key_idx);
									}
									else
									{
										tmp_text = string.Empty;
									}
								}
								break;
							default:
								break;
						}
					}
					// なければ空。
					else
					{
						tmp_text = string.Empty;
					}
					// 装備タイプコントロール処理。
					icon_img
						.transform.Find(TYPE_PATH)
						.gameObject.GetComponent<Text>().text = tmp_text;
				}
				// 値以外の項目は、キャラクター変更装備でのみ作られる。
				value_entry = false;
				// The same kind test is repeated here. Only materials with a save index get a
				// value text, locale 276 with 【所持数】 replaced by the owned count; every other case
				// writes an empty string.
				switch (_list_kind)
				{
					case LIST_KIND_CHARA_EQUIP:
					case LIST_KIND_EQUIP_CHANGE_SMALL:
						value_entry = true;
						break;
				}
				if (value_entry == false)
				{
					// 要素があるか。
					if (_list_length > 0)
					{
						tmp_text = string.Empty;
						// 装備種類。
						if (_item_kind == ITEM_KIND_MATERIAL)
						{
							// リストインデックスが正常に入る（し差し替え機能未実装なら正常な値になる）
							if (_save_index != -1)
							{
								tmp_text = LocaleTextNames.GetLocaleText(276).Replace("【所持数】", save.m_material_sh[_save_index, 0].ToString());
							}
						}
					}
					// なければ空。
					else
					{
						tmp_text = string.Empty;
					}
					// 値コントロール処理。
					icon_img
						.transform.Find(VALUE_PATH)
						.gameObject.GetComponent<Text>().text = tmp_text;
				}

				// 装備種類以外は、ここで終了する。
				if (_list_length <= 0)
				{
					// An empty list hides the equip or other space and returns here, so the
					// description, tabs, icon tinting and cost below only run for a non-empty
					// list.
					if (item_kind_equip)
					{
						_parent.transform
							.Find(EQUIP_SPACE_PATH)
							.gameObject
							.SetActive(false);
					}
					else
					{
						_parent.transform
							.Find(OTHER_SPACE_PATH)
							.gameObject
							.SetActive(false);
					}
					return;
				}

				// 装備概要の表示文字。
				if (item_kind_equip)
				{
					// Equipment descriptions are written only for normal, delta equip change and
					// strength result lists; other kinds keep the previous text.
					switch (_list_kind)
					{
						case LIST_KIND_NORMAL:
						case LIST_KIND_EQUIP_CHANGE_DELTA:
						case LIST_KIND_STR_RESULT:
							tmp_text = string.Empty;
							if (_data_index != -1)
							{
								// %rは改行コードに置き換える。
								tmp_text = load.m_equip_s[_item_kind][_data_index][1]
									.Replace("%r", MATERIAL_TEXT_INTERVAL);
							}
							// The font starts at _first_font_size and shrinks in steps of 2, down
							// to 22, until the text fits the viewport.
							SetScrollText_ScrollHideTextMinimum(_parent, EQUIP_TEXT_PATH, tmp_text, true, _first_font_size);
							break;
					}
				}
				// 効力概要の表示文字。
				else
				{
					// Material text is its description, a newline, then its effect text; passives
					// use Passive_GetText alone. A data index of -1 writes an empty text.
					tmp_text = string.Empty;
					if (_data_index != -1)
					{
						// 素材の場合。
						if (_item_kind == ITEM_KIND_MATERIAL)
						{
							// %rは改行コードに置き換える。
							tmp_text = load.m_material_s[_data_index, 1]
								.Replace("%r", MATERIAL_TEXT_INTERVAL) + MATERIAL_TEXT_INTERVAL + load.Material_GetEffText(_data_index);
						}
						// パッシブアイテムの場合。
						else
						{
							tmp_text = load.Passive_GetText(_data_index);
						}
					}
					SetScrollText_ScrollHideTextMinimum(_parent, OTHER_TEXT_PATH, tmp_text, true, _first_font_size);
				}
				// 装備のみのタブ表示。
				if (item_kind_equip == false)
				{
					return;
				}
				// タブ表示タイプリスト。
				switch (_list_kind)
				{
					case LIST_KIND_NORMAL:
					case LIST_KIND_STRENGTH:
					case LIST_KIND_SHOP:
					case LIST_KIND_CHARA_EQUIP:
					case LIST_KIND_EQUIP_CHANGE_SMALL:
					case LIST_KIND_EQUIP_CHANGE_DELTA:
					case LIST_KIND_STR_CHECK:
					case LIST_KIND_STR_RESULT:
						// 共通参照。
						Transform tab_area = _parent.transform.Find(EQUIP_TAB_AREA_PATH);
						// インデックスが正常に入る（し差し替え機能未実装なら正常な値になる）
						if (_data_index != -1)
						{
							tmp_text = string.Empty;
							// 値リストの上、装備種類。
							switch (_item_kind)
							{
								case ITEM_KIND_WEAPON:
									tmp_text = LocaleTextNames.GetLocaleText(11);
									break;
								case ITEM_KIND_ARMOR:
									tmp_text = LocaleTextNames.GetLocaleText(12);
									break;
								case ITEM_KIND_RING:
									tmp_text = LocaleTextNames.GetLocaleText(8);
									break;
							}
							// コントロール設定。
							tab_area
								.Find(EQUIP_TAB_VALUE_TITLE_PATH)
								.gameObject.GetComponent<Text>().text = tmp_text;
							// 値領域名前。
							tmp_text = string.Empty;
							// リストインデックスにデータが入っていなければ（し差し替え機能未実装なら正常な値だけど）データインデックスを使う。
							if (_save_index != -1)
							{
								tmp_text = save.Item_GetValueText(_item_kind, _save_index, _data_index, _use_next_level);
							}
							else
							{
								tmp_text = load.Equip_GetValueText(_item_kind, _data_index);
							}
							// 値領域名前コントロール設定。
							tab_area
								.Find(EQUIP_TAB_VALUE_NAME_PATH)
								.gameObject.GetComponent<Text>().text = tmp_text;
						}
						// オリジナル領域名前を表示する。
						if (_data_index != -1)
						{
							tab_area
								.Find(EQUIP_TAB_ORIGINAL_PATH)
								.gameObject.GetComponent<Text>().text = load.Equip_GetOriginalEffText(_item_kind, _data_index);
						}
						// 強化効果を表示する。
						if (_data_index != -1)
						{
							// 強化レベル取得。
							int tmp = 0;
							if (_save_index != -1)
							{
								// 強化レベルを取得する。
								tmp = save.Item_GetStrengthLevel(_item_kind, _save_index, _use_next_level);
							}
							// 強化効果領域名前コントロール設定。
							tab_area
								.Find(EQUIP_TAB_STRENGTH_PATH)
								.gameObject.GetComponent<Text>().text = load.Equip_GetStrengthEffText(_item_kind, _data_index, tmp);
						}
						break;
				}
				// 所持デフォルの表示。
				switch (_list_kind)
				{
					case LIST_KIND_NORMAL:
					case LIST_KIND_STRENGTH:
					case LIST_KIND_SHOP:
						if (_data_index != -1)
						{
							// For normal, strength and shop lists, each registered character's
							// icon shows whether m_equip_user allows it to use this item. Users
							// get no material and full colour; others get material 1 from
							// MaterialManager and half grey. _chara_icons needs at least
							// _chara_entry_count filled rows.
							Material _default = SingletonMonoBehaviour<MaterialManager>.Instance.GerMaterial(1);
							int i;
							for (i = 0; i < _chara_entry_count; i++)
							{
								int user_id = save.Chara_GetEntryIDAtIndex(i);

								bool user = load.m_equip_user[_item_kind][_data_index][user_id];
								// ユーザーの場合は画像を白くする。
								if (user)
								{
									// マテリアルを使わない。
									_chara_icons[i, CHARA_ICON_KIND_CHARA].material = null;
									_chara_icons[i, CHARA_ICON_KIND_CHARA].SetColor(1f, 1f, 1f);
								}
								// ユーザーでなければ白黒にする。
								else
								{
									_chara_icons[i, CHARA_ICON_KIND_CHARA].material = _default;
									_chara_icons[i, CHARA_ICON_KIND_CHARA].SetColor(0.5f, 0.5f, 0.5f);
								}

								// 性能差異表示。
								if (_list_kind == LIST_KIND_SHOP)
								{
									// アニメーションオブジェクト。
									Shop_IconAnimCtrl icon_anim = _chara_icons[i, CHARA_ICON_KIND_CHARA]
										.transform.parent
										.gameObject.GetComponent<Shop_IconAnimCtrl>();
									if (icon_anim != null)
									{
										// アクティブ。
										if (user)
										{
											// 比較元性能。
											int tmp_low = 0;
											// 差異性能。
											int tmp_hight = 0;
											// Shop lists compare the stat without this item
											// against the stat with it, using the save slot or,
											// when _save_index is -1, the data row. For example,
											// attack 120 against 135 enables only the up image,
											// and equal values enable neither.
											switch (_item_kind)
											{
												case ITEM_KIND_WEAPON:
													// 比較元性能計算・装備していないデータで計算する。
													tmp_low = save.Chara_GetAttackAtMenu(user_id, true);
													// 差異性能計算。
													tmp_hight = save.Chara_GetAttackAtMenu(user_id, true, _save_index, -1, -1, _save_index == -1, _data_index);
													break;
												case ITEM_KIND_ARMOR:
													// 比較元性能計算・装備していないデータで計算する。
													tmp_low = save.Chara_GetGuardAtMenu(user_id, true);
													// 差異性能計算。
													tmp_hight = save.Chara_GetGuardAtMenu(user_id, true, -1, _save_index, -1, _save_index == -1, _data_index);
													break;
												case ITEM_KIND_RING:
													// 比較元性能計算・装備していないデータで計算する。
													tmp_low = save.Chara_GetHPAtMenu(user_id, true);
													// 差異性能計算。
													tmp_hight = save.Chara_GetHPAtMenu(user_id, true, -1, -1, _save_index, _save_index == -1, _data_index);
													break;
											}
											// 高いか。
											bool active_up = tmp_hight > tmp_low;
											// 低いか。
											bool active_down = tmp_low > tmp_hight;
											icon_anim.SetImageActive(active_up, active_down);
										}
										// 非アクティブ。
										else
										{
											// 両方オフにする。
											icon_anim.SetImageActive(user, user);
										}
										// ユーザー状態で有効無向へ。
										icon_anim.enabled = user;
									}
								}
							}
						}
						break;
				}
				// 強化機能は、費用タブが必要。
				switch (_list_kind)
				{
					// 強化パターン。
					case LIST_KIND_STRENGTH:
						// Only the strength list shows a cost, so that list's panel must contain
						// the cost space.
						SetStrengthGold(_parent.transform.Find(EQUIP_COST_SPACE_PATH), _item_kind, _save_index, _data_index);
						break;
				}
				break;
		}
	}
	/// <summary>
	/// スクロールテキストデータ設定。
	/// </summary>
	public static void SetScrollText(GameObject _parent, string _path, string _text, bool _hyp_entry = true)
	{
		// Sets the text and lets JpnHyphenation reformat it when asked. It then sizes the text and
		// its parent content to preferredHeight and moves the content back to y 0. Vertical
		// scrolling is enabled only when the content is taller than the viewport, which is the
		// content's parent.
		Text text = _parent.transform
			.Find(_path)
			.gameObject.GetComponent<Text>();
		text.text = _text;
		if (_hyp_entry)
		{
			text.gameObject.GetComponent<JpnHyphenation>().SetText(_text);
		}

		// スクロールテキストの適切なサイズを調べる（2014/08/29）
		RectTransform border = (RectTransform)text.gameObject.transform.parent;
		border.sizeDelta = new Vector2(border.sizeDelta.x, text.preferredHeight);
		text.rectTransform.sizeDelta = new Vector2(text.rectTransform.sizeDelta.x, text.preferredHeight);
		border.anchoredPosition = new Vector2(border.anchoredPosition.x, 0);
		// ビューポート
		RectTransform mask = (RectTransform)border.parent;
		// テキストが超えているか。
		mask.gameObject.GetComponent<ScrollRectCustom>().vertical = mask.sizeDelta.y < border.sizeDelta.y;
	}
	/// <summary>
	/// スクロールテキストデータ設定。ビューポートより高い場合は文字を小さくする。
	/// </summary>
	public static void SetScrollText_ScrollHideTextMinimum(GameObject _parent, string _path, string _text, bool _hyp_entry = true, int _first_font_size = 34, int _sub_font_size = 2, int _minumum_font_size = 22, bool _scroll_cancel = false)
	{
		// 最小サイズ限界。
		Text text = _parent.transform
			.Find(_path)
			.gameObject.GetComponent<Text>();
		text.text = _text;
		// The font size is reset to _first_font_size on every call, so a shrink from an earlier
		// call does not carry over.
		text.fontSize = _first_font_size;
		// スクロールテキストの適切なサイズを調べる（2014/08/29）
		RectTransform border = (RectTransform)text.gameObject.transform.parent;

		// Unless _scroll_cancel is true, vertical scrolling is switched off here. When it is true,
		// the ScrollRectCustom keeps its current setting, and the loop below never turns scrolling
		// back on.
		RectTransform mask = (RectTransform)border.parent;
		// スクロールキャンセルではない。
		if (_scroll_cancel == false)
		{
			// テキストが超えているか。
			mask.gameObject.GetComponent<ScrollRectCustom>().vertical = false;
		}
		// Each pass reapplies hyphenation and resizes to preferredHeight. While the content is
		// taller than the viewport, the size drops by _sub_font_size and is clamped at
		// _minumum_font_size. With the defaults 34, 2 and 22 it tries 34, 32 and so on down to 22,
		// at most seven layouts, and text still too tall stays at 22.
		while (true)
		{
			// はい区切り追加。
			if (_hyp_entry)
			{
				text.gameObject.GetComponent<JpnHyphenation>().SetText(_text);
			}

			// 表示テキストのサイズ調整。
			border.sizeDelta = new Vector2(border.sizeDelta.x, text.preferredHeight);
			text.rectTransform.sizeDelta = new Vector2(text.rectTransform.sizeDelta.x, text.preferredHeight);
			border.anchoredPosition = new Vector2(border.anchoredPosition.x, 0);
			// ビューポート
			// テキストがビューポートを超えているか。
			if (mask.sizeDelta.y < border.sizeDelta.y)
			{
				int font_size = text.fontSize;
				// 文字最小サイズを超えているか。
				if (font_size <= _minumum_font_size)
				{
					// Stops once the size is at or below the minimum, even if the text is still
					// taller than the viewport. A first size at or below the minimum exits on the
					// first pass.
					break;
				}
				// 超えていない場合、文字サイズを小さくする。
				font_size -= _sub_font_size;
				// 変更後最小サイズを超えているか。
				if (font_size <= _minumum_font_size)
				{
					// 変更後最小サイズにしておく。
					font_size = _minumum_font_size;
				}
				text.fontSize = font_size;
			}
			else
			{
				break;
			}
		}
	}
	/// <summary>
	/// RawImageにデータ設定。
	/// </summary>
	public static void SetIconData(RawImage _icon_img, bool _star_cancel, int _item_kind, int _save_index, int _data_index, int _list_length, bool _use_dark = false, bool _use_next_level = false)
	{
		// 星領域を取得してみる。
		Transform star_area = _icon_img.gameObject.transform.Find(EQUIP_ICON_STAR_SPACE_PATH);
		// リストが存在しなければ。
		if (_list_length <= 0)
		{
			// An empty list hides the icon by zero alpha and hides the star area when there is
			// one.
			_icon_img.SetAlpha(0);
			if (star_area != null)
			{
				star_area.gameObject.SetActive(false);
			}
			return;
		}
		// リストが存在すればイメージを不透明化。
		_icon_img.SetAlpha(1);

		// ロードデータマネージャー
		LoadDataManager load = SingletonMonoBehaviour<LoadDataManager>.Instance;
		int icon_id = -1;
		int star_count = 0;
		int star_kind = 0;
		// スター描写情報。
		bool active_star = false;
		// _use_dark tints both the icon and its stars to half brightness.
		Color icon_color = _use_dark ? new Color(0.5f, 0.5f, 0.5f) : Color.white;
		switch (_item_kind)
		{
			// アイテムデータ。
			case ITEM_KIND_WEAPON:
			case ITEM_KIND_ARMOR:
			case ITEM_KIND_RING:
				SaveDataManager save = SingletonMonoBehaviour<SaveDataManager>.Instance;
				// アイコンID取得。
				if (_data_index != -1)
				{
					// Icon ids and star data are read from fixed columns of each master table. An
					// unlisted kind keeps icon id -1 and shows no stars, and equipment gets stars
					// only when the item is saved.
					icon_id = load.m_equip_i[_item_kind][_data_index][26];
				}
				// 強化レベル取得。
				if (_save_index != -1 && _data_index != -1)
				{
					// 強化レベルを取得する。
					star_count = save.Item_GetStrengthLevel(_item_kind, _save_index, _use_next_level);
					// 星描写情報 0以下or5以下。
					active_star = star_count > 0;
					// 5以上は金色にする。
					star_kind = star_count >= 5 ? EQUIP_STAR_KIND_GOLD : EQUIP_STAR_KIND_SILVER;
				}
				break;
			// 素材は、強化なし。
			case ITEM_KIND_MATERIAL:
				if (_data_index != -1)
				{
					icon_id = load.m_material_i[_data_index, 9];
				}
				break;

			// パッシブアイテム。
			case ITEM_KIND_PASSIVE:
				if (_data_index != -1)
				{
					icon_id = load.m_passive_sh[_data_index, 6];
					star_kind = load.m_passive_sh[_data_index, 8];
					star_count = load.m_passive_sh[_data_index, 7];
					active_star = star_count > 0;
				}
				break;
			case EQUIP_ICON_SKILL_KIND:
				if (_data_index != -1)
				{
					icon_id = load.m_skill_i[_data_index, 12];
					star_kind = load.m_skill_i[_data_index, 14];
					star_count = load.m_skill_i[_data_index, 13];
					active_star = star_count > 0;
				}
				break;
		}

		// スター非表示化
		if (_star_cancel)
		{
			// スター描写情報。
			active_star = false;
		}
		// マテリアルのテクスチャ設定処理。
		SetIconDataAtTexture(_icon_img, icon_id, icon_color);

		// 星領域のトランスフォームがないなら終わる.
		if (star_area == null)
		{
			// The texture is set before this check, so an icon without star_space still gets its
			// image.
			return;
		}
		// 星を非表示化。
		star_area.gameObject.SetActive(active_star);
		// 表示であれば星のオブジェクトで表示をする。
		if (active_star)
		{
			CacheManager cache = SingletonMonoBehaviour<CacheManager>.Instance;

			GameObject star_ctrl = null;	// 星描写コントロール
			Image star_img;					// 星画像
			Vector2 base_pos = Vector2.zero;// 位置計算基準。
			float margin = 0;				// 星間隔補正値。
			// Only star_1 to star_5 are looked up, so a count above five still shows five stars.
			// Star 1 keeps its own anchoredPosition as the base, and each later star i is placed
			// at base.x + margin * i.
			for (int i = 0; i < EQUIP_STAR_MAX_COUNT; i++)
			{
				// 星収得。
				star_ctrl = star_area.gameObject.transform
					.Find(EQUIP_ICON_STAR_PATH + (i + 1))
					.gameObject;
				// 星表示判定。
				star_ctrl.SetActive(i < star_count);
				// 表示しない場合は飛ばす。
				if (i >= star_count)
				{
					continue;
				}
				// 星描写コントロール
				star_img = null;
				// 星画像参照。
				star_img = star_ctrl.GetComponent<Image>();
				// 設定テクスチャの指定。
				star_img.sprite = cache.GetEquipStar(star_kind);
				// 投下カラー指定。
				star_img.color = icon_color;

				// 最初の星の位置補正。
				if (i == 0)
				{
					// 最低1つだけなら補正不要。
					if (star_count == 1)
					{
						// A single star keeps its own position, and margin stays 0.
						continue;
					}
					// 基準位置の取得。
					base_pos = ((RectTransform)star_ctrl.transform).anchoredPosition;
					// 自身のサイズを取得。
					float star_size = ((RectTransform)star_ctrl.transform).sizeDelta.x;
					// オリジナルサイズとの比率を調べる。
					float size_par = star_size / EQUIP_STAR_DEF_SIZE;
					// 星の数に合わせて、補正値(横幅 + 間隔)。
					switch (star_count)
					{
						case 2:
							// For example, three stars 64 wide give size_par 1 and margin 64 -
							// 37.7 = 26.3, so stars 2 and 3 sit at base.x + 26.3 and base.x +
							// 52.6.
							margin = star_size + EQUIP_STAR_MARGIN_2 * size_par;
							break;
						case 3:
							margin = star_size + EQUIP_STAR_MARGIN_3 * size_par;
							break;
						case 4:
							margin = star_size + EQUIP_STAR_MARGIN_4 * size_par;
							break;
						case 5:
							margin = star_size + EQUIP_STAR_MARGIN_5 * size_par;
							break;
					}
				}
				// それ以外は、現在の星の位置のアンカードポジションを指定した数だけずらして表示する。
				else
				{
					((RectTransform)star_ctrl.transform).anchoredPosition = new Vector2(
						base_pos.x + margin * i,
						base_pos.y);
				}
			}
		}
	}
	/// <summary>
	/// RawImageにテクスチャ設定。
	/// </summary>
	public static void SetIconDataAtTexture(RawImage _img, int _icon_id, Color _color)
	{
		// The texture comes from CacheManager.GetEquipIcon. uvRect is set to one cell of an 8 by 8
		// grid only when a texture comes back.
		CacheManager cache = SingletonMonoBehaviour<CacheManager>.Instance;
		// テクスチャ設定。
		_img.texture = cache.GetEquipIcon(_icon_id);
		// 色を指定する。
		_img.color = _color;
		// テクスチャがあるか。
		if (_img.texture != null)
		{
			// 横位置。
			int width = _icon_id % EQUIP_ICON_LINE_LENGTH;
			// 縦位置は、全体の枚数-数値×横ラインの枚数. 上限ギリギリに設定し、微少数値で計算すると上限が境界に含まれなくなる？。
			int height = (_icon_id - (_icon_id / EQUIP_ICON_MAX_LENGTH) * EQUIP_ICON_MAX_LENGTH) / EQUIP_ICON_LINE_LENGTH;
			// テクスチャ表示をUVRectで行う。横0.125 1文字分。縦も0.125 下が始点。0.85 / 8 微少値補正値。
			_img.uvRect = new Rect(width * 0.125f, 0.875f - 0.125f * height + 0.001f, 0.124f, 0.124f);
		}
	}
	/// <summary>
	/// 強化費用。
	/// </summary>
	public static void SetStrengthGold(Transform _space, int _item_kind, int _save_index, int _data_index)
	{
		// 費用関連。
		string need_gold = string.Empty;
		// Both texts stay empty unless both indices are set, so an entry without a save row clears
		// the cost area.
		string have_gold = string.Empty;
		bool err_mark = false;
		// リストインデックスが正常に入る（し差し替え機能未実装なら正常な値になる）
		if (_save_index != -1 && _data_index != -1)
		{
			// The level is clamped to 0..5 before the cost lookup. Both amounts are inserted into
			// the same locale text 423 by replacing 【金額】.
			SaveDataManager save = SingletonMonoBehaviour<SaveDataManager>.Instance;
			LoadDataManager load = SingletonMonoBehaviour<LoadDataManager>.Instance;

			// 強化レベルをロードした変数参照。
			int level = Mathf.Clamp(save.Item_GetStrengthLevel(_item_kind, _save_index), 0, 5);
			// 必要金額コントロール処理。
			need_gold = Util.ConvertSeparator_1000(load.Equip_GetNeedStrengthGold(_item_kind, _data_index, level));
			// 所持金コントロール処理。
			have_gold = Util.ConvertSeparator_1000(save.User_GetGold());

			// 表記変更。
			string tmp_text = LocaleTextNames.GetLocaleText(423);
			need_gold = tmp_text.Replace("【金額】", need_gold);
			have_gold = tmp_text.Replace("【金額】", have_gold);
		}
		// 必要費用領域。
		Text tmp_need = _space
			.Find(EQUIP_COST_NEED_GOLD_PATH)
			.gameObject.GetComponent<Text>();
		tmp_need.text = need_gold;
		// エラー判定で色を変更する。
		if (err_mark)
		{
			tmp_need.color = ConstantName.GetTextColor_Red();
		}
		else
		{
			tmp_need.color = ConstantName.GetTextColor_Default();
		}
		// 所持費用領域はそのまま。
		_space.Find(EQUIP_COST_HAVE_GOLD_PATH).gameObject.GetComponent<Text>().text = have_gold;
	}

	/// <summary>
	/// アイコンの位置を揃えるための計算。
	/// </summary>
	public static void SetIconAlign(RectTransform _icon, RectTransform _target)
	{
		// icon内からtextを探して、のサイズを基に位置調整を行う。
		Text text = _icon.transform
			.Find(NAME_PATH)
			.gameObject
			.GetComponent<Text>();
		// 名前のX方向のサイズを取得する。
		float size = text.preferredWidth;
		// 要素サイズ計算して更新する。
		text.rectTransform.sizeDelta = new Vector2(size, text.rectTransform.sizeDelta.y);
		// アイコンのサイズを取得する。
		float icon_size_x = _icon.sizeDelta.x;
		// テキストの位置計算に使う。
		float margin_x = text.rectTransform.anchoredPosition.x;
		// The name is first resized to its preferredWidth. def_x then becomes icon width + name
		// width + the text's x offset, less the part of the icon width to the right of the text's
		// anchor, less the pivot's share of the name width, and is halved to give half the group's
		// width.
		float text_anchor_min_x = text.rectTransform.anchorMin.x;
		float text_pivot_x = text.rectTransform.pivot.x;
		// テキストの右端まで数値を移動する。
		float def_x = icon_size_x + size + margin_x;
		// アンカー最小のサイズを、横幅から差し引く。
		def_x -= ((1 - text_anchor_min_x) * icon_size_x);
		// テキストの中央基準をピボットからと現在の表示サイズを基に、実際の数値に差し替える。
		def_x -= (text_pivot_x * size);
		// 親のサイズ。
		Vector2 size2 = _target.sizeDelta;
		// 計算値の半分で中央基準にする。
		def_x /= 2;

		// アイコンのピボットとアンカーを使う。
		text_pivot_x = _icon.pivot.x;
		// For example, an icon 100 wide, a name 200 wide, offset 10, text anchor 1 and pivot 0
		// give def_x 155. With icon anchor and pivot 0.5 in a parent 600 wide, x = 0 - 155 + 50 =
		// -105, which puts the icon's left edge at -155 and the name's right edge at +155,
		// centred.
		text_anchor_min_x = _icon.anchorMin.x;
		// そのままだと左偏りになる為、親の横幅×アンカー中央と(ピボット - アンカー最低位置=アンカー中央からピボットまでの差分)をかけて補正を行う。
		_icon.anchoredPosition = new Vector2(((text_anchor_min_x - 0.5f) * -1) * size2.x - def_x + text_pivot_x * icon_size_x, _icon.anchoredPosition.y);
	}
}
