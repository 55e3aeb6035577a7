/*
 * Shows one help page at a time inside a scroll view. Help_ChangeMainPage closes the selection
 * panel and opens the main panel. When the chosen page differs from the one last built, it loads
 * the page prefab through Help_GetMainObject and sets the title from Help_GetMainTitle. It then
 * refits every Text and the language header, and one frame later sizes the scroll content to the
 * page. m_help_btn_prev_sel remembers the built page, with -1 meaning none yet, and
 * m_help_size_update stays true while that deferred resize is pending.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

//---------------------------------
//メニューHelp関連
//---------------------------------

partial class MenuScene
{
	/// <summary>
	/// Help page kinds, used as plain ints in m_help_btn_sel_index; both lookup methods cast the
	/// int back to this enum, so the declaration order is the index order.
	/// </summary>
	enum eHelpMainKind
	{
		World,
		Field,
		Menu,
		Status,
		Battle_1,
		Battle_2,
		Buff,
		Equip,
		Passive,
		Eff,
		Material,
		Gold,
		Hint_1,
		Hint_2,
	}

	void Help_ChangeMainPage()
	{
		m_help_btn_sel = false;
		Transform TopCanvas = GetNowCanvas().transform;
		TopCanvas.Find(HELP_BTN_SEL_PATH).gameObject.SetActive(false);
		TopCanvas.Find(HELP_BTN_MAIN_PATH).gameObject.SetActive(true);

		// Reopening the page already built keeps its instance, its scroll state and its text as
		// they are.
		if (m_help_btn_prev_sel == m_help_btn_sel_index) return;

		RectTransform rebuild_content = (RectTransform)TopCanvas.Find(HELP_BTN_MAIN_CONTENT_PATH).transform;
		// Scroll content goes back to the top for each newly built page.
		rebuild_content.anchoredPosition = new Vector2(rebuild_content.anchoredPosition.x, 0);

		// -1 means no page has been built, so there is no child to remove; otherwise the old page
		// is child 0 and goes before the new one is added.
		if (m_help_btn_prev_sel != -1)
		{
			DestroyImmediate(rebuild_content.GetChild(0).gameObject);
		}

		m_help_btn_prev_sel = m_help_btn_sel_index;

		GameObject now_page = GameObject.Instantiate(
			Help_GetMainObject(m_help_btn_sel_index),
			rebuild_content.transform);

		TopCanvas.Find(HELP_BTN_MAIN_TITLE_PATH).gameObject.GetComponent<Text>().text =
			Help_GetMainTitle(m_help_btn_sel_index);

		//空のテキスト置換
		Text[] text = now_page.GetComponentsInChildren<Text>();
		// For the Menu page, every Text in the page gets the same string: the
		// Help_007_replace_data text with its placeholder token swapped for the Help_006 text.
		int text_length = 0;
		if (text != null) text_length = text.Length;
		for (int i = 0; i < text_length; i++)
		{
			if (m_help_btn_sel_index == (int)eHelpMainKind.Menu)
			{
				int text_id = (int)eTextNames.Help_006;
				text[i].text = LocaleTextNames.GetLocaleText((int)eTextNames.Help_007_replace_data)
					.Replace("【追加コンテンツ置換】",
							 LocaleTextNames.GetLocaleText(text_id));
			}

			// The hyphenation component is added only when missing, so rebuilding a page never
			// stacks a second one; each Text's height is then set to its preferred height.
			JpnHyphenation hy = text[i].gameObject.GetComponent<JpnHyphenation>();
			if (hy == null)
			{
				hy = text[i].gameObject.AddComponent<JpnHyphenation>();
			}
			hy.SetText(text[i].text);
			text[i].rectTransform.sizeDelta = new Vector2(text[i].rectTransform.sizeDelta.x, text[i].preferredHeight);
		}

		//ヘルプ画像が1枚もの出ない場合の対応としてサイズ上限をかせぐ
		Transform now_header = now_page.transform.Find(
			SingletonMonoBehaviour<LocaleManager>.Instance.m_now_language == eLocaleLanguage.JP
			? HELP_MAIN_HEADER_JA : HELP_MAIN_HEADER_EN);

		// Only the header for the current language is shown. Its image takes native size, and the
		// parent grows to image height plus HEADER_ADD_SIZE, e.g. 300 + HEADER_ADD_SIZE.
		if (now_header != null)
		{
			Image now_img = now_header.gameObject.GetComponent<Image>();
			now_img.SetNativeSize();
			RectTransform now_rect = (RectTransform)now_header.parent;
			now_rect.sizeDelta = new Vector2(now_rect.sizeDelta.x, now_img.rectTransform.sizeDelta.y + HEADER_ADD_SIZE);
			now_page.transform.Find(
				SingletonMonoBehaviour<LocaleManager>.Instance.m_now_language == eLocaleLanguage.JP
				? HELP_MAIN_HEADER_EN : HELP_MAIN_HEADER_JA).gameObject.SetActive(false);
		}

		m_help_size_update = true;
		// The page height is read one frame later, after the resizes above.
		StartCoroutine(Util.DelayMethodFrame(1, new Action(() =>
		{
			rebuild_content.sizeDelta = new Vector2(rebuild_content.sizeDelta.x, ((RectTransform)now_page.transform).sizeDelta.y);
			RectTransform scrollParent = (RectTransform)rebuild_content.transform.parent;
			if (m_help_scroll == null) m_help_scroll = scrollParent.gameObject.GetComponent<ScrollRectCustom>();
			// Vertical scrolling is on only when the content is taller than the viewport: e.g. 600
			// viewport and 900 content turns it on, 400 content turns it off.
			m_help_scroll.vertical = scrollParent.sizeDelta.y < rebuild_content.sizeDelta.y;
			m_help_size_update = false;
		})));
	}

	/// <summary>
	/// Builds the resource path as HELP_MAIN_RES_PATH plus the page name and returns the GameObject
	/// held by the loaded LoadGameObjectOnly asset, which the caller instantiates.
	/// </summary>
	GameObject Help_GetMainObject(int _kind)
	{
		string file = string.Empty;

		switch ((eHelpMainKind)_kind)
		{
			case eHelpMainKind.World:
				file = "help_world";
				break;
			case eHelpMainKind.Field:
				file = "help_field";
				break;
			case eHelpMainKind.Menu:
				file = "help_menu";
				break;
			case eHelpMainKind.Status:
				file = "help_status";
				break;
			case eHelpMainKind.Battle_1:
				file = "help_btl_1";
				break;
			case eHelpMainKind.Battle_2:
				file = "help_btl_2";
				break;
			case eHelpMainKind.Buff:
				file = "help_buff";
				break;
			case eHelpMainKind.Equip:
				file = "help_equip";
				break;
			case eHelpMainKind.Passive:
				file = "help_passive";
				break;
			case eHelpMainKind.Eff:
				file = "help_eff";
				break;
			case eHelpMainKind.Material:
				file = "help_material";
				break;
			case eHelpMainKind.Gold:
				file = "help_gold";
				break;
			case eHelpMainKind.Hint_1:
				file = "help_hint_1";
				break;
			case eHelpMainKind.Hint_2:
				file = "help_hint_2";
				break;
		}

		string res_path = HELP_MAIN_RES_PATH + file;
		LoadGameObjectOnly lo = Resources.Load<LoadGameObjectOnly>(res_path);
		return lo.m_obj;
	}

	/// <summary>
	/// Maps a page kind to its locale text id; a kind with no case keeps -1 as the id passed to
	/// GetLocaleText.
	/// </summary>
	string Help_GetMainTitle(int _kind)
	{
		int text_id = -1;
		switch ((eHelpMainKind)_kind)
		{
			case eHelpMainKind.World:
				text_id = (int)eTextNames.Help_txt_8;
				break;
			case eHelpMainKind.Field:
				text_id = (int)eTextNames.Help_Group_No1;
				break;
			case eHelpMainKind.Menu:
				text_id = (int)eTextNames.Help_Group_No2;
				break;
			case eHelpMainKind.Status:
				text_id = (int)eTextNames.Help_txt_14;
				break;
			case eHelpMainKind.Buff:
				text_id = (int)eTextNames.Help_Group_No5;
				break;
			case eHelpMainKind.Battle_2:
				text_id = (int)eTextNames.Help_Group_No4;
				break;
			case eHelpMainKind.Battle_1:
				text_id = (int)eTextNames.Help_Group_No3;
				break;
			case eHelpMainKind.Equip:
				text_id = (int)eTextNames.Help_Group_No6;
				break;
			case eHelpMainKind.Passive:
				text_id = (int)eTextNames.Help_Group_No7;
				break;
			case eHelpMainKind.Eff:
				text_id = (int)eTextNames.Help_Group_No8;
				break;
			case eHelpMainKind.Material:
				text_id = (int)eTextNames.Help_Group_No9;
				break;
			case eHelpMainKind.Gold:
				text_id = (int)eTextNames.Help_Group_No10;
				break;
			case eHelpMainKind.Hint_1:
				text_id = (int)eTextNames.Help_Group_No11;
				break;
			case eHelpMainKind.Hint_2:
				text_id = (int)eTextNames.Help_Group_No12;
				break;
		}

		return LocaleTextNames.GetLocaleText(text_id);
	}
}
