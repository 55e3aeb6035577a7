/*
 * Fills one skill or passive detail panel under _parent, finding its children by path and reading
 * LoadDataManager's tables at row _id. On an initialise call, only the matching section is shown.
 * It sets the icon, name, type and cost texts. If _list_length ≤ 0, it shows a placeholder name,
 * blanks the other texts, hides the section and stops. Otherwise, skills also get element, damage,
 * target and range tabs. Both kinds then get a detail text, with "%r" turned into line breaks,
 * passed to a scrolling-text helper.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillUIDataView {
	private const string QEUIP_ICON_PATH = "equip_icon";
	private const string NAME_PATH = "name";
	private const string TYPE_PATH = "type";
	private const string VALUE_PATH = "value";

	private const string SKILL_SPACE_PATH = "skill_space";
	private const string SKILL_TAB_AREA_PATH = "skill_space/tab_area";
	private const string SKILL_TAB_ELEMENT_PATH = "tab_1/name";
	private const string SKILL_TAB_DAMAGE_PATH = "tab_2/name";
	private const string SKILL_TAB_TARGET_PATH = "tab_3/name";
	private const string SKILL_TAB_RANGE_PATH = "tab_4/name";
	private const string SKILL_TEXT_PATH = "skill_space/scroll_view/content/text";

	private const string PASSIVE_SPACE_PATH = "passive_space";
	private const string PASSIVE_TEXT_PATH = "passive_space/scroll_view/content/text";

	private const string PASSIVE_SPLIT = "$";

	private const string SKILL_DAMAGE_ZERO_TEXT = "-";

	/// <summary>
	/// 数値まとめUIのスキルビューデータを設定する
	/// </summary>
	public static void SetViewData(bool _initialize ,GameObject _parent ,bool _passive ,int _id ,int _list_length) {
		bool b = true;

		//初回のみタブを消す
		if( _initialize ) {
			// XOR with true negates _passive, so the skill section is shown for skills and the
			// passive section for passives.
			_parent.transform.Find(SKILL_SPACE_PATH).gameObject.SetActive( _passive ^ b );
			_parent.transform.Find(PASSIVE_SPACE_PATH).gameObject.SetActive( _passive );
		}

		LoadDataManager LDM = SingletonMonoBehaviour<LoadDataManager>.Instance;
		string str;

		//アイコン画像
		GameObject equip_icon_obj = _parent.transform.Find(QEUIP_ICON_PATH).gameObject;
		RawImage raw_img = equip_icon_obj.gameObject.GetComponent<RawImage>();
		if( raw_img != null ) {
			int ability_kind = _passive ? 3 : 99;	//3 : パッシブ
			ItemUIDataView.SetIconData( raw_img ,false ,ability_kind ,-1 ,_id ,_list_length );
		}
		else {
			// Without a RawImage, the Image is made opaque when the list has entries and invisible
			// when it is empty.
			if( 0 < _list_length ) {
				equip_icon_obj.GetComponent<Image>().SetAlpha( 1f );
			}
			else {
				equip_icon_obj.GetComponent<Image>().SetAlpha( 0f );
			}
		}

		//名前
		if( _list_length > 0 ) {
			str = _passive ? LDM.m_passive_s[_id ,0] : LDM.m_skill_s[_id ,0];
		}
		else {
			str = LocaleTextNames.GetLocaleText( LocaleTextNames.UTIL_NOT_LIST_ID );
		}
		equip_icon_obj.transform.Find(NAME_PATH).gameObject.GetComponent<Text>().text = str;

		//属性
		if( _list_length > 0 ) {
			if( !_passive ) {
				str = LDM.Skill_GetSkillTypeName( _id );
			}
			else {
				// A passive's column 3 keeps its type before the first "$": "ABC$rest" gives
				// "ABC". A leading "$" or no "$" gives an empty string.
				int pointer = LDM.m_passive_s[_id ,3].IndexOf( PASSIVE_SPLIT );
				if( 0 < pointer ) {
					str = LDM.m_passive_s[_id ,3].Substring( 0 ,pointer );
				}
				else {
					str = string.Empty;
				}
			}
		}
		else {
			str = string.Empty;
		}
		equip_icon_obj.transform.Find(TYPE_PATH).gameObject.GetComponent<Text>().text = str;

		//消費軽減
		if( _list_length > 0 ) {
			// Skills show the localized cost text with its placeholder replaced by the SP value;
			// passives show nothing.
			str = _passive ? string.Empty : LocaleTextNames.GetLocaleText( LocaleTextNames.UTIL_LOST_SP_ID ).Replace( "【消費する数値】" ,LDM.Skill_GetLostSpValue( _id ).ToString() );
		}
		else {
			str = string.Empty;
		}
		equip_icon_obj.transform.Find(VALUE_PATH).gameObject.GetComponent<Text>().text = str;

		//リストサイズが０の場合
		if( _list_length <= 0 ) {
			if( !_passive ) {
				_parent.transform.Find( SKILL_SPACE_PATH ).gameObject.SetActive( false );
			}
			else {
				_parent.transform.Find( PASSIVE_SPACE_PATH ).gameObject.SetActive( false );
			}
			return;
		}

		//スキル専用の文字情報［属性 威力/回数 対象 範囲］の表示
		if( !_passive ) {
			Transform tab_area_trans = _parent.transform.Find(SKILL_TAB_AREA_PATH);
			BattleScene.eElementKind element_kind = ( BattleScene.eElementKind )LDM.m_skill_i[_id ,(int)LoadDataManager.iSkillInfoNo.Attribute];
			tab_area_trans.Find(SKILL_TAB_ELEMENT_PATH).gameObject.GetComponent<Text>().text = element_kind.GetName();

			BattleScene.eSkillType skiltype = ( BattleScene.eSkillType )LDM.m_skill_i[_id ,(int)LoadDataManager.iSkillInfoNo.Type];
			// Any skill type other than the enum's zero value shows "-" instead of damage.
			if( skiltype != default( BattleScene.eSkillType ) ) {
				str = SKILL_DAMAGE_ZERO_TEXT;
			}
			else {
				int damage = LDM.m_skill_i[_id ,(int)LoadDataManager.iSkillInfoNo.Power];
				int count = LDM.m_skill_i[_id ,(int)LoadDataManager.iSkillInfoNo.Num];
				// A count of 1 or less shows the bare power, such as "120". A larger count fills
				// the power and hit-count tokens of the multi-hit format.
				str = count <= 1 ? damage.ToString() : LocaleTextNames.GetLocaleText( LocaleTextNames.SKILL_DAMAGE_MULTI_HIT_FORMAT_ID ).Replace( "【威力】" ,damage.ToString() ).Replace( "【打数】" ,count.ToString() );
			}
			tab_area_trans.Find(SKILL_TAB_DAMAGE_PATH).gameObject.GetComponent<Text>().text = str;

			tab_area_trans.Find(SKILL_TAB_TARGET_PATH).gameObject.GetComponent<Text>().text = LDM.Skill_GetSkillTargetName( _id );
			tab_area_trans.Find(SKILL_TAB_RANGE_PATH).gameObject.GetComponent<Text>().text = LDM.Skill_GetSkillRangeName( _id );
		}

		//説明文を取得
		if( !_passive ) {
			str = LDM.m_skill_s[_id ,(int)LoadDataManager.sSkillInfoNo.Detail].Replace( "%r" ,"\n" );
		}
		else {
			str = LDM.m_passive_s[_id ,(int)LoadDataManager.sPassiveInfoNo.Detail].Replace( "%r" ,"\n" );

			// Only the text after the first "$" is shown: "type$desc" becomes "desc". With no "$",
			// the whole text is kept.
			int no = str.IndexOf(PASSIVE_SPLIT);
			if( no >= 0 ) {
				str = str.Substring( no + 1 );
			}
		}

		//スクロールできるテキストにして表示
		ItemUIDataView.SetScrollText_ScrollHideTextMinimum( _parent ,( !_passive ? SKILL_TEXT_PATH : PASSIVE_TEXT_PATH ) ,str ,true ,34 ,2 ,22 );
	}
}
