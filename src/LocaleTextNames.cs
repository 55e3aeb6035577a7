/// <summary>
/// Turns numeric text ids into the game's user-facing strings: Japanese for eLocaleLanguage.JA and
/// English for any other language value. The public int constants give every label, button, dialog
/// line and help page a number. They are grouped in the source by screen prefix but numbered on
/// their own, so a constant's value, not its place in the list, picks the text. The one-argument
/// GetLocaleText reads the current language from the LocaleManager singleton and passes it to the
/// two-argument overload, which switches first on the id and then on the language and returns a
/// literal. Ids with no case come back as string.Empty, and 【...】 tokens inside the strings are
/// returned untouched.
/// </summary>
public static class LocaleTextNames
{
	/// <summary>
	/// Ids 0 and 1 return the same text in both branches, "Now Loading" and a single ".". Each
	/// branch still holds its own copy of the literal, so editing only the default branch of case 0
	/// or case 1 would make the Japanese and English results differ.
	/// </summary>
	public const int LOAD_NOW_LOADING_ID = 0;

	public const int LOAD_NOW_LOADING_PERIOD_ID = 1;

	/// <summary>
	/// The LOAD_DL_* values are not consecutive (523, 548, then 535 through 539); lookup goes by
	/// value, so the order here has no effect. Id 523's text carries a 【サイズ】 token right before
	/// "MB" in both languages, and this class never fills that token in.
	/// </summary>
	public const int LOAD_DL_CHECK_TEXT_ID = 523;

	public const int LOAD_DL_WIFI_RECOMMEND_ID = 548;

	/// <summary>
	/// Ids 535 and 536 return the same "Start" / "Cancel" pair as ids 528 and 529 (Japanese "開始する"
	/// / "キャンセル"). They are separate cases, so rewording one button leaves the other as it was, and
	/// a change meant for both has to be made in all four cases.
	/// </summary>
	public const int LOAD_DL_CHECK_YES_BTN_ID = 535;

	public const int LOAD_DL_CHECK_NO_BTN_ID = 536;

	/// <summary>
	/// Id 537 is a two-line message, split by "\n", that asks for a restart in both languages. Id
	/// 538 is the "OK" button shown with it, identical in both branches.
	/// </summary>
	public const int LOAD_DL_FAILED_TEXT_ID = 537;

	public const int LOAD_DL_FAILED_BTN_ID = 538;

	/// <summary>
	/// Id 539 ends with "..." only in English ("Downloading..."); the Japanese text "ダウンロード中" has
	/// no trailing dots. If dots are appended after this text, they are added on top of any already
	/// in the literal.
	/// </summary>
	public const int LOAD_DL_GAUGE_NOW_ID = 539;

	/// <summary>
	/// The UTIL_* ids are short stat and category labels. The English stat names are abbreviations
	/// (11 gives "ATK", 12 "DEF", 13 "AGI", 14 "RES") while the Japanese branch spells each one
	/// out, so the English strings are the narrower ones. Not all ids in this group are
	/// consecutive; several jump into the 40s and 400s.
	/// </summary>
	public const int UTIL_LEVEL_NAME_ID = 7;

	public const int UTIL_HP_ID = 8;

	public const int UTIL_SP_ID = 9;

	public const int UTIL_PHYSICAL_ID = 10;

	public const int UTIL_ATTACK_ID = 11;

	public const int UTIL_GUARD_ID = 12;

	public const int UTIL_SPEED_ID = 13;

	public const int UTIL_SPLIT_ID = 14;

	/// <summary>
	/// UTIL_AVOID_ID sits among the stat labels but its value is 405, far from its neighbours 14
	/// and 15. Case 405 returns "EVA" in English and "回避率" in Japanese, the same word used in item
	/// effect id 108 ("EVA +【値】").
	/// </summary>
	public const int UTIL_AVOID_ID = 405;

	public const int UTIL_CRITICAL_ID = 15;

	/// <summary>
	/// Id 16 returns "CRT Power" and id 15 returns "CRT Rate". The Japanese pair likewise shares
	/// the prefix "クリ" ("クリ威力" against "クリ率"), so the two labels differ only in their second word
	/// in both languages.
	/// </summary>
	public const int UTIL_CRITICAL_DAMAGE_ID = 16;

	/// <summary>
	/// Id 17 is the SP recovery label: it returns "SP Recover" in English and "SP回復" in Japanese.
	/// Item effect id 116 spells the same stat "SP Recovery", so the two English texts are not
	/// identical.
	/// </summary>
	public const int UTIL_STAMINA_ID = 17;

	public const int UTIL_WEAPON_ID = 18;

	public const int UTIL_ARMOR_ID = 19;

	public const int UTIL_RING_ID = 20;

	/// <summary>
	/// Id 44 returns "Treasure" / "秘宝", the same pair as HELP_ITEM_TITLE_ID (445). They are
	/// separate cases, so a change to one wording has to be repeated in the other for the menu
	/// label and the help title to keep matching.
	/// </summary>
	public const int UTIL_MATERIAL_ID = 44;

	public const int UTIL_SKILL_ID = 45;

	/// <summary>
	/// Ids 21 and 24 both return "Carmina" / "カルミナ". UTIL_PASSIVE_HALF_ID (357) gives the same
	/// English word, but its Japanese branch uses half-width katakana, which takes less width than
	/// the full-width form of ids 21 and 24.
	/// </summary>
	public const int UTIL_PASSIVE_ID = 21;

	public const int UTIL_PASSIVE_HALF_ID = 357;

	/// <summary>
	/// Nine ids return the plain "None" / "なし" pair: 56, 90, 91, 162, 163, 174, 186, 443 and 444. A
	/// check for string.Empty will not catch them, because they return that word rather than an
	/// empty string.
	/// </summary>
	public const int UTIL_NOT_LIST_ID = 56;

	/// <summary>
	/// In both languages, id 57 separates its label ("SP Cost", Japanese "消費SP") from the 【消費する数値】
	/// token with an ideographic space, U+3000, not an ASCII space. string.Replace on the token
	/// keeps that wide gap in front of the number.
	/// </summary>
	public const int UTIL_LOST_SP_ID = 57;

	/// <summary>
	/// Id 82 is "EXP" in both languages, and id 256 is "+" followed by the 【経験値】 token. The plus
	/// sign is part of the template: replacing the token with 150 gives "+150", while a value that
	/// already reads "+150" would give "++150".
	/// </summary>
	public const int UTIL_EXP_ID = 82;

	public const int UTIL_ADD_EXP_ID = 256;

	/// <summary>
	/// Id 89 is nothing but the 【金額】 token in both languages, so the text shown is exactly what
	/// replaces it. Ids 252 and 253 are the same idea with a leading "+": substituting 500 into 252
	/// gives "+500".
	/// </summary>
	public const int UTIL_GOLD_ID = 89;

	public const int UTIL_ADD_GOLD_ID = 252;

	/// <summary>
	/// Id 237 holds three tokens (hours, minutes, seconds) separated by ASCII colons. This method
	/// does no padding: substituting 1, 5 and 9 gives "1:5:9" unless each number is formatted to
	/// two digits before it goes in.
	/// </summary>
	public const int UTIL_TIME_ID = 237;

	/// <summary>
	/// Id 238 is only the 【ジェム数】 token, the same in both branches; id 253 is the same token with a
	/// "+" in front.
	/// </summary>
	public const int UTIL_GEM_ID = 238;

	public const int UTIL_ADD_GEM_ID = 253;

	/// <summary>
	/// Id 254 uses the multiplication sign "×" (U+00D7) in both languages, so substituting 3 gives
	/// "×3". Shop id 283 uses a Latin "x" in English instead.
	/// </summary>
	public const int UTIL_ITEM_COUNT_ID = 254;

	public const int UTIL_LEVEL_ID = 255;

	/// <summary>
	/// The plus sign is written into id 288's template ("(+【上昇値】)"), but id 416 ("(【減少値】)") has no
	/// sign. For a drop of 12, the value substituted into 416 must itself be "-12" to display
	/// "(-12)"; substituting 12 shows "(12)".
	/// </summary>
	public const int UTIL_STATUS_EQUIP_PLUS_ID = 288;

	public const int UTIL_STATUS_EQUIP_MINUS_ID = 416;

	/// <summary>
	/// Id 384 returns "Equippable Characters" / "装備可能なキャラ". Id 389, declared two lines below,
	/// returns "Info" in the default branch and lowercase "info" in the Japanese branch.
	/// </summary>
	public const int UTIL_EQUIP_CHARA_ICON_TITLE_ID = 384;

	public const int UTIL_INFO_TITLE_ID = 389;

	/// <summary>
	/// Id 48 begins with an ideographic space (U+3000) before "+【値】" in both languages.
	/// char.IsWhiteSpace treats that character as white space, so calling Trim on the result
	/// removes this indent along with any ASCII spaces.
	/// </summary>
	public const int UTIL_EQUIP_VALUE_FORMAT_ID = 48;

	/// <summary>
	/// Ids 540 and 541 are a title and a one-line sentence with no tokens, so they can be shown
	/// exactly as returned. The Japanese title is a shorter wording than the English one.
	/// </summary>
	public const int UTIL_NOTIFICATION_TITLE_ID = 540;

	public const int UTIL_NOTIFICATION_TEXT_ID = 541;

	/// <summary>
	/// Ids 2 to 4 are the title-case "Settings", "Save" and "Load". The title screen uses its own
	/// ids 65 and 66, which give "LOAD GAME" and "SETTINGS" in capitals, even though 2 and 66 both
	/// return "設定" in Japanese.
	/// </summary>
	public const int MENU_TOP_SYS_CONFIG_ID = 2;

	public const int MENU_TOP_SYS_SAVE_ID = 3;

	public const int MENU_TOP_SYS_LOAD_ID = 4;

	/// <summary>
	/// Id 455 says the party cannot be changed now, and id 456 is its "OK" button. This mirrors ids
	/// 358 and 359, which do the same for equipment.
	/// </summary>
	public const int MENU_TOP_PARTY_DISABLE_ID = 455;

	public const int MENU_TOP_PARTY_DISABLE_BTN_ID = 456;

	/// <summary>
	/// Ids 6 and 67 are the instruction lines for the equipment and party menus. In English both
	/// are full sentences ending in a period; in Japanese neither has closing punctuation.
	/// </summary>
	public const int MENU_CHARA_EQUIP_BAND_ID = 6;

	/// <summary>
	/// Ids 22 and 27 both return "Equipment" in English but differ in Japanese ("装備" against
	/// "装備変更"), so the two buttons read the same only in English. Id 26 is "Strengthen" and id 28
	/// is "Page".
	/// </summary>
	public const int MENU_CHARA_EQUIP_BUTTON_ID = 22;

	public const int MENU_CHARA_SKILL_BUTTON_ID = 23;

	public const int MENU_CHARA_PASSIVE_BUTTON_ID = 24;

	public const int MENU_CHARA_EQUIP_STR_BUTTON_ID = 26;

	public const int MENU_CHARA_EQUIP_CHANGE_BUTTON_ID = 27;

	public const int MENU_CHARA_CHANGE_BUTTON_ID = 28;

	/// <summary>
	/// Ids 54 and 55 are slot placeholders: 54 gives "Not equipped." and 55 "Not unlocked.". The
	/// English texts keep a final period; the Japanese ones end without punctuation.
	/// </summary>
	public const int MENU_CHARA_EQUIP_SLOT_NOT_ID = 54;

	public const int MENU_CHARA_EQUIP_SLOT_RELEASE_ID = 55;

	/// <summary>
	/// Id 289 carries two different tokens, current and required experience, separated by " / ".
	/// Each is replaced on its own, and replacing one leaves the other in place: substituting 40
	/// and 100 gives "40 / 100".
	/// </summary>
	public const int MENU_CHARA_EXP_ID = 289;

	/// <summary>
	/// Id 358 says equipment can't be changed right now, and id 359 is the plain "OK" beside it,
	/// identical in both languages.
	/// </summary>
	public const int MENU_CHARA_EQUIP_CANCEL_TEXT_ID = 358;

	public const int MENU_CHARA_EQUIP_CANCEL_OK_ID = 359;

	/// <summary>
	/// Ids 407 and 408 each contain a "\n", so each renders on two lines. Id 408's second line puts
	/// the 【番号】 token after "Slot " in English and directly after "スロット" in Japanese, so slot 1
	/// shows as "Slot 1" and "スロット1".
	/// </summary>
	public const int MENU_CHARA_PASSIVE_NAME_ORIGINAL_ID = 407;

	public const int MENU_CHARA_PASSIVE_NAME_EQUIP_ID = 408;

	/// <summary>
	/// The Japanese texts for ids 31, 49, 241, 242, 284, 287, 424 and 425 open with the particle
	/// "を" or "に", so they read as the end of a sentence whose subject is placed in front of them.
	/// The English texts are complete questions such as "Discard this?". Putting a name such as
	/// "Sword" directly in front reads correctly in Japanese but gives "SwordDiscard this?" in
	/// English.
	/// </summary>
	public const int MENU_DUMP_CHECK_DIALOG_ID = 31;

	public const int MENU_DUMP_CHECK_OK_ID = 32;

	public const int MENU_DUMP_CHECK_CANCEL_ID = 33;

	/// <summary>
	/// Id 34 uses 【他のキャラクター名】 twice and 【自分のキャラクター名】 once, in both languages. string.Replace
	/// changes every occurrence, so one call fills both mentions of the other character, and the
	/// second token needs a call of its own.
	/// </summary>
	public const int MENU_EQUIP_CHECK_DIALOG_ID = 34;

	public const int MENU_EQUIP_CHECK_OK_ID = 35;

	public const int MENU_EQUIP_CHECK_CANCEL_ID = 36;

	/// <summary>
	/// Ids 37 and 68 both return "Info" / "詳細", one for equipment and one for party status; they
	/// are kept as separate cases.
	/// </summary>
	public const int MENU_EQUIP_DETAIL_BUTTON_ID = 37;

	/// <summary>
	/// Id 417, "Remove Equipment", is the longer form of the party's "Remove" at id 73. The
	/// Japanese pair differs the same way ("装備を外す" against "外す").
	/// </summary>
	public const int MENU_EQUIP_RELEASE_ID = 417;

	/// <summary>
	/// Ids 38 to 40 are the item screen's refusals: an item already strengthened to the maximum, an
	/// item that can't be discarded, and an equipped item that can't be discarded. Id 41 is the
	/// single "OK" that goes with them.
	/// </summary>
	public const int MENU_ITEM_NOT_STR_TEXT_ID = 38;

	public const int MENU_ITEM_NOT_DUMP_TEXT_0_ID = 39;

	public const int MENU_ITEM_NOT_DUMP_TEXT_1_ID = 40;

	public const int MENU_ITEM_NOT_PROC_OK_ID = 41;

	/// <summary>
	/// Ids 42 and 43 are the item screen's short "Strengthen" and "Discard". In Japanese, the
	/// confirm-dialog button 50 adds "する" ("強化する" against "強化"), while the discard buttons 32 and
	/// 43 are both "捨てる".
	/// </summary>
	public const int MENU_ITEM_STR_BUTTON_ID = 42;

	public const int MENU_ITEM_DUMP_BUTTON_ID = 43;

	/// <summary>
	/// Ids 457 and 463 are both headings for effect lists. 457 is the longer "List of Treasure
	/// Effects" and 463 just "Effects", while their Japanese texts are "秘宝効果一覧" and "効果一覧".
	/// </summary>
	public const int MENU_ITEM_MAT_TITLE_ID = 457;

	public const int MENU_ITEM_ITEM_EFF_VIEW_ID = 463;

	public const int MENU_ITEM_SEL_EQUIP_ID = 464;

	public const int MENU_ITEM_EQU_HEADER_ID = 465;

	/// <summary>
	/// MENU_ITEM_EQU_TEXT_ID is 468 but is declared before 466 and 467. Its 【キャラクター名】 token comes
	/// first in the Japanese text and in the middle of the English one ("Equip 【キャラクター名】 with
	/// this?").
	/// </summary>
	public const int MENU_ITEM_EQU_TEXT_ID = 468;

	public const int MENU_ITEM_EQU_YES_BTN_ID = 466;

	public const int MENU_ITEM_EQU_NO_BTN_ID = 467;

	/// <summary>
	/// Id 46's English text ends with a space after the period. That space is part of the returned
	/// string and counts in any width or length measurement; the Japanese text has no trailing
	/// space.
	/// </summary>
	public const int MENU_STR_LIST_TITLE_ID = 46;

	public const int MENU_STR_LIST_NEED_MATERIAL_ID = 47;

	public const int MENU_STR_CHECK_TITLE_ID = 49;

	public const int MENU_STR_CHECK_OK_ID = 50;

	public const int MENU_STR_CHECK_CANCEL_ID = 51;

	public const int MENU_STR_RESULT_TITLE_ID = 52;

	public const int MENU_STR_RESULT_OK_ID = 53;

	/// <summary>
	/// MENU_STR_OPTION_NAME_ADD_LEVEL_ID (154) is declared before 152 and 153. Its text joins an
	/// option-name token and a level token with " +" and ends with a space in both languages, so an
	/// option "ATK" at level 2 gives "ATK +2 ", trailing space included.
	/// </summary>
	public const int MENU_STR_OPTION_NAME_ADD_LEVEL_ID = 154;

	/// <summary>
	/// Ids 152 and 153 are both ten hyphens in each language, a placeholder option name and text.
	/// They are separate cases, so either can be changed without touching the other.
	/// </summary>
	public const int MENU_STR_OPTION_NAME_NON_SELECT_ID = 152;

	public const int MENU_STR_OPTION_TEXT_NON_SELECT_ID = 153;

	/// <summary>
	/// Id 155 is the message for not having enough gold to strengthen. It is a full sentence with
	/// no token, so it does not state the missing amount.
	/// </summary>
	public const int MENU_STR_MATERIAL_SHORTAGE_ID = 155;

	/// <summary>
	/// Id 29 labels the strengthen cost, and MENU_STR_HAAVE_GOLD_ID (30) the gold held. Id 30
	/// returns "Gold" / "所持金額" while shop id 88 returns "Gold" / "所持金": the English texts match and
	/// the Japanese ones differ by one character.
	/// </summary>
	public const int MENU_STR_COST_GOLD_ID = 29;

	public const int MENU_STR_HAAVE_GOLD_ID = 30;

	/// <summary>
	/// Id 423 appends a literal "G" to the 【金額】 token in both languages, so 1200 gives "1200G". No
	/// digit grouping is applied here.
	/// </summary>
	public const int MENU_STR_GOLD_FORMAT_ID = 423;

	public const int MENU_PARTY_BAND_ID = 67;

	public const int MENU_PARTY_STATUS_BUTTON_ID = 68;

	/// <summary>
	/// Ids 69 to 73 are the party screen's headers and slot markers. Ids 71 and 72 both read "NG"
	/// in English, while their Japanese texts differ ("変更不可" and "編成不可").
	/// </summary>
	public const int MENU_PARTY_HEADER_PARTY_ID = 69;

	public const int MENU_PARTY_HEADER_BACKUP_ID = 70;

	public const int MENU_PARTY_HEADER_FIX_ID = 71;

	public const int MENU_PARTY_HEADER_DISABLE_ID = 72;

	public const int MENU_PARTY_HEADER_REMOVE_ID = 73;

	/// <summary>
	/// Ids 74 to 76 are the placeholders for an empty party slot, and 77 and 78 the filled
	/// versions. The English "Lv. --" has a space after the dot that the Japanese "Lv.--" lacks.
	/// </summary>
	public const int MENU_PARTY_CHARA_NAME_EMPTY_ID = 74;

	public const int MENU_PARTY_CHARA_LEVEL_EMPTY_ID = 75;

	public const int MENU_PARTY_CHARA_HP_EMPTY_ID = 76;

	public const int MENU_PARTY_CHARA_LEVEL_ID = 77;

	/// <summary>
	/// Id 78's English text has no space between "HP" and the token, while the Japanese one does,
	/// so 120 gives "HP120" in English and "HP 120" in Japanese. Id 77 is identical in both
	/// languages ("Lv.【レベル値】").
	/// </summary>
	public const int MENU_PARTY_CHARA_HP_ID = 78;

	/// <summary>
	/// Ids 80 and 81 begin with 【キャラクター名】 followed by a space in both languages. Id 81 is two
	/// lines, and its first line is id 363's sentence with an extra space before the "\n".
	/// </summary>
	public const int MENU_PARTY_CHECK_TEXT_NOT_EDIT_ID = 80;

	public const int MENU_PARTY_CHECK_TEXT_NOT_RELEASE_ID = 81;

	/// <summary>
	/// Ids 360 to 363 make up the formation confirm dialog: the question, "Confirm", "Cancel", and
	/// the message that the party needs at least one member.
	/// </summary>
	public const int MENU_PARTY_DIALOG_CONFIRM_ID = 360;

	public const int MENU_PARTY_DIALOG_CONFIRM_OK_ID = 361;

	public const int MENU_PARTY_DIALOG_CONFIRM_CANCEL_ID = 362;

	public const int MENU_PARTY_DIALOG_NEED_ONE_CHARA_ID = 363;

	/// <summary>
	/// MENU_TOP_BTN_WARP_ID is 355 but is declared between 351 and 352. MENU_TOP_BTN_SHOP_ID (353)
	/// returns "Additional\nContent", the same words as header id 510 split onto two lines.
	/// </summary>
	public const int MENU_TOP_BTN_CHARA_ID = 347;

	public const int MENU_TOP_BTN_ITEM_ID = 348;

	public const int MENU_TOP_BTN_PARTY_ID = 349;

	public const int MENU_TOP_BTN_QUEST_ID = 350;

	public const int MENU_TOP_BTN_ESCAPE_ID = 351;

	public const int MENU_TOP_BTN_WARP_ID = 355;

	public const int MENU_TOP_BTN_SYSTEM_ID = 352;

	public const int MENU_TOP_BTN_SHOP_ID = 353;

	public const int MENU_TOP_BTN_HELP_ID = 354;

	/// <summary>
	/// Ids 426 and 430 put the 【マップ名】 token at the start in Japanese and after the verb in English.
	/// 426 ("Leave ...?") and 430 ("Move to ...?") each have their own confirm and cancel ids
	/// following them.
	/// </summary>
	public const int MENU_ESCAPE_TEXT_ID = 426;

	public const int MENU_ESCAPE_YES_BTN_ID = 427;

	public const int MENU_ESCAPE_NO_BTN_ID = 428;

	/// <summary>
	/// Id 429 is the move-destination prompt, a full sentence with no token.
	/// </summary>
	public const int MENU_WARP_LIST_TITLE_ID = 429;

	public const int MENU_WARP_TEXT_ID = 430;

	public const int MENU_WARP_YES_BTN_ID = 431;

	public const int MENU_WARP_NO_BTN_ID = 432;

	/// <summary>
	/// Ids 532 to 534 are list headers and 553 is a status header. Ids 553 and 166 both return
	/// "Status" / "ステータス" but remain separate cases.
	/// </summary>
	public const int MENU_ITEM_HEADER_ID = 532;

	public const int MENU_SKILL_HEADER_ID = 533;

	public const int MENU_QUEST_HEADER_ID = 534;

	public const int MENU_CHARA_STATUS_TITLE_ID = 553;

	/// <summary>
	/// Ids 58 to 61 and 271 are the battle command labels. Command 60 and action-view id 303 both
	/// return "Defend" / "防御", as separate cases.
	/// </summary>
	public const int BATTLE_COMMAND_ATTACK_ID = 58;

	public const int BATTLE_COMMAND_SKILL_ID = 59;

	public const int BATTLE_COMMAND_GUARD_ID = 60;

	public const int BATTLE_COMMAND_VIEW_ID = 271;

	public const int BATTLE_COMMAND_CONFIRM_ID = 61;

	/// <summary>
	/// Id 157 repeats its sentence three times separated by "\n" in both languages, giving three
	/// lines. Id 156 is the single-line version and ends with an exclamation mark that 157's lines
	/// lack.
	/// </summary>
	public const int BATTLE_START_TEXT_ID = 156;

	public const int BATTLE_START_TALK_ID = 157;

	/// <summary>
	/// Ids 158 and 159 are short prompts ("Select action", "Select target") with no final
	/// punctuation in either language.
	/// </summary>
	public const int BATTLE_COMMAND_SELECT_TEXT_ID = 158;

	public const int BATTLE_TARGET_SELECT_TEXT_ID = 159;

	/// <summary>
	/// Ids 230 to 232 begin with 【キャラクター名】. Id 232 also holds 【スキル名】: a character "A" using skill
	/// "B" gives "A used B!" in English and "A の B!!!" in Japanese, since the Japanese texts end
	/// with three exclamation marks.
	/// </summary>
	public const int BATTLE_ACTION_ATTACK_ID = 230;

	public const int BATTLE_ACTION_GUARD_ID = 231;

	public const int BATTLE_ACTION_SKILL_ID = 232;

	/// <summary>
	/// Id 160 ends with three exclamation marks in Japanese and one in English. Id 161 ends with an
	/// ellipsis in both, written as "..." in English and as three "・" in Japanese.
	/// </summary>
	public const int BATTLE_WIN_TEXT_ID = 160;

	public const int BATTLE_LOSE_TEXT_ID = 161;

	/// <summary>
	/// Ids 257 to 264 cover retreating: the two-line question 257, its buttons, success, failure,
	/// the message that this battle allows no retreat (262), and the message that retreat must wait
	/// a turn (264). BATTLE_ESCAPE_RESULT_BUTTON_ID is 263 although it is declared after 264.
	/// </summary>
	public const int BATTLE_ESCAPE_TEXT_ID = 257;

	public const int BATTLE_ESCAPE_OK_BUTTON_ID = 258;

	public const int BATTLE_ESCAPE_CANCEL_BUTTON_ID = 259;

	public const int BATTLE_ESCAPE_SUCCESS_ID = 260;

	public const int BATTLE_ESCAPE_FAILED_ID = 261;

	public const int BATTLE_ESCAPE_IMPOSSIBLE_ID = 262;

	public const int BATTLE_ESCAPE_NEXT_TURN_ID = 264;

	public const int BATTLE_ESCAPE_RESULT_BUTTON_ID = 263;

	/// <summary>
	/// The BATTLRE_LOSE_* ids come in sets of three per choice: a button (291, 292, 293), a
	/// question (294, 296, 298) and a confirm label (295, 297, 299), plus one shared cancel at 300.
	/// In English the button and the confirm label of each set return the same text.
	/// </summary>
	public const int BATTLRE_LOSE_TITLE_BACK_BUTTON_ID = 291;

	public const int BATTLRE_LOSE_TITLE_BACK_QUESTION_ID = 294;

	public const int BATTLRE_LOSE_TITLE_BACK_CONFIRM_ID = 295;

	public const int BATTLRE_LOSE_RETRY_BUTTON_ID = 292;

	public const int BATTLRE_LOSE_RETRY_QUESTION_ID = 296;

	public const int BATTLRE_LOSE_RETRY_CONFIRM_ID = 297;

	public const int BATTLRE_LOSE_REVIVAL_BUTTON_ID = 293;

	public const int BATTLRE_LOSE_REVIVAL_QUESTION_ID = 298;

	public const int BATTLRE_LOSE_REVIVAL_CONFIRM_ID = 299;

	public const int BATTLRE_LOSE_CANCEL_BUTTON_ID = 300;

	/// <summary>
	/// BATTLE_VIEW_ATTACK_ID (306) is also the value of eKind.Attack and eKind.NormalAttack, so
	/// either one cast to int returns "Attack" / "攻撃". The other popup words are 303, 342, 343,
	/// 406, 5 and 25, and of these only 406, 5 and 25 end with "!" in English.
	/// </summary>
	public const int BATTLE_VIEW_ATTACK_ID = 306;

	public const int BATTLE_VIEW_GUARD_ID = 303;

	public const int BATTLE_VIEW_CRITICAL_ID = 342;

	public const int BATTLE_VIEW_MISS_ID = 343;

	public const int BATTLE_VIEW_SP_SHORT_ID = 406;

	/// <summary>
	/// BATTLE_VIEW_SILENCE_ID is 5 and BATTLE_VIEW_RESIST_ID is 25, far below the other view ids.
	/// BUFF_SILENCE_NAME_ID (198) holds the same word, "Silence" / "沈黙", without the exclamation
	/// mark.
	/// </summary>
	public const int BATTLE_VIEW_SILENCE_ID = 5;

	public const int BATTLE_VIEW_RESIST_ID = 25;

	/// <summary>
	/// The lost-point entries 1 to 7 map to ids 479 to 485. Id 479 is the "Battle Hints" heading;
	/// 480/481, 482/483 and 484/485 are heading-and-body pairs, and each of those headings begins
	/// with "★".
	/// </summary>
	public const int BATTLE_LOST_POINT_1_ID = 479;

	public const int BATTLE_LOST_POINT_2_ID = 480;

	public const int BATTLE_LOST_POINT_3_ID = 481;

	public const int BATTLE_LOST_POINT_4_ID = 482;

	public const int BATTLE_LOST_POINT_5_ID = 483;

	public const int BATTLE_LOST_POINT_6_ID = 484;

	public const int BATTLE_LOST_POINT_7_ID = 485;

	/// <summary>
	/// Ids 486 to 488 make up the surrender dialog. Id 486 has a second line noting that
	/// surrendering counts as a defeat, and 489 is a separate question for running from a quest
	/// monster.
	/// </summary>
	public const int BATTLE_GIVEUP_TEXT_ID = 486;

	public const int BATTLE_GIVEUP_YES_BTN_ID = 487;

	public const int BATTLE_GIVEUP_NO_BTN_ID = 488;

	public const int BATTLE_QUEST_ENEMY_ESC_TEXT_ID = 489;

	/// <summary>
	/// Id 62 is identical in both languages, with full-width tilde characters on either side of
	/// "START". Title ids 63 to 66 are upper case in English only.
	/// </summary>
	public const int TITLE_TOUCH_SCREEN_ID = 62;

	public const int TITLE_CONTINUE_ID = 63;

	public const int TITLE_NEW_GAME_ID = 64;

	public const int TITLE_LOAD_GAME_ID = 65;

	public const int TITLE_CONFIG_ID = 66;

	public const int TITLE_EULA_TEXT_ID = 396;

	/// <summary>
	/// TITLE_EULA_TEXT_2_ID is 398 while the version line is 397, so the numbers don't follow the
	/// declaration order. Id 397 holds a 【数値】 token after "Ver." in both languages.
	/// </summary>
	public const int TITLE_EULA_TEXT_2_ID = 398;

	public const int TITLE_EULA_VERSION_ID = 397;

	public const int TITLE_EULA_OK_ID = 399;

	public const int TITLE_EULA_CANCEL_ID = 400;

	public const int TITLE_COPY_RIGHT_ID = 499;

	/// <summary>
	/// Ids 500, 501 and 524 make up the quit dialog; its "Cancel" button uses 524, far from the
	/// other two.
	/// </summary>
	public const int TITLE_APP_QUIT_TEXT_ID = 500;

	public const int TITLE_APP_QUIT_YES_ID = 501;

	public const int TITLE_APP_QUIT_NO_ID = 524;

	/// <summary>
	/// Id 527 warns that starting over overwrites the auto-save slot, and 528 ("Start") and 529
	/// ("Cancel") are its buttons.
	/// </summary>
	public const int TITLE_NEW_CHECK_ID = 527;

	public const int TITLE_NEW_YES_BTN_ID = 528;

	public const int TITLE_NEW_NO_BTN_ID = 529;

	/// <summary>
	/// Id 356 is the field menu button, "Menu" / "メニュー". The MAP_TREASUE_* and MAP_TREASURE_* ids
	/// that follow are spelled differently, so both spellings have to be searched.
	/// </summary>
	public const int MAP_MENU_BTN_ID = 356;

	/// <summary>
	/// MAP_TREASUE_GET_GOLD_ID (418) puts the 【お金】 token directly before "G". Id 419 holds three
	/// tokens (kind, treasure, count), with the kind in parentheses in English and in 『』 brackets
	/// in Japanese: kind "K", treasure "T" and count 2 give "(K) T×2 gained.".
	/// </summary>
	public const int MAP_TREASUE_GET_GOLD_ID = 418;

	public const int MAP_TREASUE_GET_ITEM_ID = 419;

	public const int MAP_TREASUE_GET_EQUIP_ID = 420;

	/// <summary>
	/// Id 421 is the empty-chest message and 422 its "OK". Ids 477 and 478 are the pair for a chest
	/// item that can't be carried, and 477's text is identical to quest id 474's.
	/// </summary>
	public const int MAP_TREASUE_GET_NONE_ID = 421;

	public const int MAP_TREASUE_OK_BTN_TEXT_ID = 422;

	public const int MAP_TREASURE_CANT_GET_TEXT_ID = 477;

	public const int MAP_TREASURE_CANT_GET_BTN_ID = 478;

	/// <summary>
	/// Ids 83 and 84 are the shop's "Purchase" and "Sell". The same pair appears again as 274/275,
	/// 280/281 and 285/286, each a separate case, so a wording change has to be repeated in up to
	/// four places.
	/// </summary>
	public const int SHOP_BUY_BUTTON_ID = 83;

	public const int SHOP_SELL_BUTTON_ID = 84;

	public const int SHOP_BUY_COUNT_TEXT_ID = 86;

	public const int SHOP_SELL_COUNT_TEXT_ID = 87;

	public const int SHOP_HAVE_MONEY_ID = 88;

	/// <summary>
	/// Id 272 labels the price column, and id 273 is an "OK" identical in both languages.
	/// </summary>
	public const int SHOP_PRICE_TITLE_ID = 272;

	public const int SHOP_CANCEL_WINDOW_BUTTON_ID = 273;

	public const int SHOP_LIST_BUY_CONFIRM_ID = 274;

	public const int SHOP_LIST_SELL_CONFIRM_ID = 275;

	public const int SHOP_LIST_HAVE_COUNT_ID = 276;

	/// <summary>
	/// Ids 277 to 279 are purchase refusals: not enough gold, equipment at its limit, and a
	/// treasure at its limit. Id 278 uses its 【装備】 token twice in both languages, so a single
	/// Replace fills both places.
	/// </summary>
	public const int SHOP_LIST_BUY_NOT_GOLD_ID = 277;

	public const int SHOP_LIST_BUY_NOT_HAVE_EQUIP_ID = 278;

	public const int SHOP_LIST_BUY_NOT_HAVE_MATERIAL_ID = 279;

	public const int SHOP_COUNT_BUY_CONFIRM_ID = 280;

	public const int SHOP_COUNT_SELL_CONFIRM_ID = 281;

	public const int SHOP_COUNT_ITEM_NAME_ID = 282;

	public const int SHOP_CHECK_ITEM_NAME_ID = 283;

	public const int SHOP_CHECK_BUY_QUESTION_ID = 284;

	public const int SHOP_CHECK_SELL_QUESTION_ID = 287;

	/// <summary>
	/// Ids 424 and 425 are the versions of 284 and 287 that include a count. The English moves the
	/// number into the sentence ("Purchase 3 of this?"), while the Japanese keeps the を-opening and
	/// puts the count before "個".
	/// </summary>
	public const int SHOP_CHECK_BUY_QUESTION_COUNT_ID = 424;

	public const int SHOP_CHECK_SELL_QUESTION_COUNT_ID = 425;

	public const int SHOP_CHECK_BUY_CONFIRM_ID = 285;

	public const int SHOP_CHECK_SELL_CONFIRM_ID = 286;

	public const int SHOP_CHECK_CANCEL_ID = 290;

	/// <summary>
	/// Id 469 is a phrase with no final period in English ("No equippable characters").
	/// </summary>
	public const int SHOP_NON_EQU_CHARA_ID = 469;

	/// <summary>
	/// Ids 382 and 383 are the two effect headings on equipment. English uses single words
	/// ("Individual", "Bonus"), while Japanese spells out the effect kind ("固有効果", "強化効果").
	/// </summary>
	public const int EQUIP_ORIGINAL_EFF_ID = 382;

	public const int EQUIP_STRENGTH_EFF_ID = 383;

	/// <summary>
	/// Ids 168 to 174 are the element names in declaration order. 173 returns "Void" and 174
	/// returns "None", so these two constants never show the same word.
	/// </summary>
	public const int ELEMENT_FIRE_NAME_ID = 168;

	public const int ELEMENT_WATER_NAME_ID = 169;

	public const int ELEMENT_EARTH_NAME_ID = 170;

	public const int ELEMENT_LIGHT_NAME_ID = 171;

	public const int ELEMENT_DARK_NAME_ID = 172;

	public const int ELEMENT_NORMAL_NAME_ID = 173;

	public const int ELEMENT_NONE_NAME_ID = 174;

	/// <summary>
	/// Ids 175 to 186 are the tribe names, in consecutive order. Several returned words differ from
	/// the constant names: TRIBE_BUG_NAME_ID gives "Plant" and TRIBE_MONSTER_NAME_ID gives
	/// "Mutant", so look a label up by searching the case texts, not the names.
	/// </summary>
	public const int TRIBE_HUMAN_NAME_ID = 175;

	public const int TRIBE_ANGEL_NAME_ID = 176;

	public const int TRIBE_FLY_NAME_ID = 177;

	public const int TRIBE_MONSTER_NAME_ID = 178;

	public const int TRIBE_BEAST_NAME_ID = 179;

	public const int TRIBE_BUG_NAME_ID = 180;

	public const int TRIBE_WATER_NAME_ID = 181;

	public const int TRIBE_MACHINE_NAME_ID = 182;

	public const int TRIBE_MINERAL_NAME_ID = 183;

	public const int TRIBE_GOD_NAME_ID = 184;

	public const int TRIBE_MAGIC_NAME_ID = 185;

	public const int TRIBE_NONE_NAME_ID = 186;

	/// <summary>
	/// Ids 187 to 219 are the buff and status names, consecutive in declaration order. As with the
	/// tribes, several texts differ from their constant names; for example, BUFF_RUNAWAY_NAME_ID
	/// returns "Immortality" and BUFF_ANTIBODY_NAME_ID returns "Black Flame".
	/// </summary>
	public const int BUFF_ATTACK_UP_NAME_ID = 187;

	public const int BUFF_GUARD_UP_NAME_ID = 188;

	public const int BUFF_SPEED_UP_NAME_ID = 189;

	public const int BUFF_CRITICAL_UP_NAME_ID = 190;

	public const int BUFF_ATTACK_DOWN_NAME_ID = 191;

	public const int BUFF_GUARD_DOWN_NAME_ID = 192;

	public const int BUFF_SPEED_DOWN_NAME_ID = 193;

	/// <summary>
	/// Ids 194 to 199 include states that help id 438 also describes. The help page and these
	/// labels are separate literals, so renaming a state here does not change the help text.
	/// </summary>
	public const int BUFF_FAINT_NAME_ID = 194;

	public const int BUFF_SLEEP_NAME_ID = 195;

	public const int BUFF_FREEZE_NAME_ID = 196;

	public const int BUFF_BLIND_NAME_ID = 197;

	public const int BUFF_SILENCE_NAME_ID = 198;

	public const int BUFF_POISON_NAME_ID = 199;

	public const int BUFF_PROVOKE_NAME_ID = 200;

	public const int BUFF_JAM_NAME_ID = 201;

	public const int BUFF_CURSE_NAME_ID = 202;

	public const int BUFF_VANISH_NAME_ID = 203;

	public const int BUFF_BRAND_NAME_ID = 204;

	public const int BUFF_AUTOCURE_NAME_ID = 205;

	public const int BUFF_AUTOREVIVAL_NAME_ID = 206;

	public const int BUFF_RUNAWAY_NAME_ID = 207;

	public const int BUFF_IMMUNE_NAME_ID = 208;

	public const int BUFF_SHIELD_NAME_ID = 209;

	public const int BUFF_INVINCIBLE_NAME_ID = 210;

	public const int BUFF_FIGHT_NAME_ID = 211;

	public const int BUFF_REFLECT_NAME_ID = 212;

	public const int BUFF_SECRET_NAME_ID = 213;

	public const int BUFF_PROTECT_NAME_ID = 214;

	public const int BUFF_RAGE_NAME_ID = 215;

	public const int BUFF_VEIL_NAME_ID = 216;

	public const int BUFF_ANTIBODY_NAME_ID = 217;

	public const int BUFF_MINDEYE_NAME_ID = 218;

	public const int BUFF_MIASMA_NAME_ID = 219;

	/// <summary>
	/// Ids 220 to 229 are battle log lines. Each begins with 【キャラクター名】, followed by a space in both
	/// languages except 225's English text, which attaches "'s" directly to the token. A single
	/// Replace of that token completes each line.
	/// </summary>
	public const int BUFF_POISON_PROC_ID = 220;

	public const int BUFF_CURSE_PROC_ID = 221;

	public const int BUFF_VANISH_PROC_ID = 222;

	public const int BUFF_AUTOCURE_PROC_ID = 223;

	public const int BUFF_AUTOREVIVAL_PROC_ID = 224;

	public const int BUFF_RUNAWAY_PROC_ID = 225;

	public const int BUFF_REFLECT_PROC_ID = 226;

	public const int BUFF_RAGE_PROC_ID = 227;

	/// <summary>
	/// BUFF_FAINT_PROC_ID (228) and BUFF_SLEEP_PROC_ID (229) come last, although their name ids 194
	/// and 195 come early among the names, so the _PROC_ ids do not follow the order of the _NAME_
	/// ids.
	/// </summary>
	public const int BUFF_FAINT_PROC_ID = 228;

	public const int BUFF_SLEEP_PROC_ID = 229;

	/// <summary>
	/// Ids 233 to 236 name four languages. The JA branch gives the Japanese names, and every other
	/// language value gets the English ones, so any non-Japanese setting shows "Japanese",
	/// "English", "Traditional Chinese" and "Simplified Chinese".
	/// </summary>
	public const int LOCALE_JA_NAME_ID = 233;

	public const int LOCALE_EN_NAME_ID = 234;

	public const int LOCALE_TW_NAME_ID = 235;

	public const int LOCALE_CN_NAME_ID = 236;

	/// <summary>
	/// Ids 239 and 240 are the slot-pick prompts for saving and loading, and 241 and 242 are the
	/// overwrite and load questions.
	/// </summary>
	public const int SAVE_HEADER_SAVE_TEXT_ID = 239;

	public const int SAVE_HEADER_LOAD_TEXT_ID = 240;

	public const int SAVE_CHECK_SAVE_TEXT_ID = 241;

	public const int SAVE_CHECK_LOAD_TEXT_ID = 242;

	public const int SAVE_BUTTON_SAVE_ID = 243;

	public const int SAVE_BUTTON_LOAD_ID = 244;

	/// <summary>
	/// SAVE_BUTTON_CANCEL_ID is 249 although it is declared before the slot names 245 to 248;
	/// lookup goes by value, so that order has no effect.
	/// </summary>
	public const int SAVE_BUTTON_CANCEL_ID = 249;

	/// <summary>
	/// Ids 245 to 248 name the auto-save slot and slots 1 to 3. English uses ASCII digits ("Slot
	/// 1"), while Japanese uses full-width digits ("セーブスロット１").
	/// </summary>
	public const int SAVE_AUTO_SLOT_ID = 245;

	public const int SAVE_SLOT_1_ID = 246;

	public const int SAVE_SLOT_2_ID = 247;

	public const int SAVE_SLOT_3_ID = 248;

	/// <summary>
	/// Id 266 puts 【スロット】 first in Japanese and last in English. Id 267 is the message for a slot
	/// with no data, and ids 268 to 270 are the dialog's buttons, 270 being a single "OK".
	/// </summary>
	public const int SAVE_DIALOG_SAVE_TEXT_ID = 266;

	public const int SAVE_DIALOG_LOAD_TEXT_ID = 267;

	public const int SAVE_DIALOG_SAVE_OK_BUTTON_ID = 268;

	public const int SAVE_DIALOG_SAVE_CANCEL_BUTTON_ID = 269;

	public const int SAVE_DIALOG_LOAD_BUTTON_ID = 270;

	/// <summary>
	/// Ids 410 to 412 are the dialog before closing the save screen, and 413 to 415 the dialog
	/// before going back to the title. Each set is a question, a confirm button and "Cancel".
	/// </summary>
	public const int SAVE_BACK_LOG_TEXT_ID = 410;

	public const int SAVE_BACK_LOG_YES_TEXT_ID = 411;

	public const int SAVE_BACK_LOG_NO_TEXT_ID = 412;

	public const int SAVE_TITLE_LOG_TEXT_ID = 413;

	public const int SAVE_TITLE_LOG_YES_TEXT_ID = 414;

	public const int SAVE_TITLE_LOG_NO_TEXT_ID = 415;

	/// <summary>
	/// Ids 458 to 462 cover starting a new game that carries data over. 459 and 461 both return
	/// "Continue" / "引き継ぐ", and 460 holds a 【セーブスロット】 token and names the carried-over data on its
	/// last line.
	/// </summary>
	public const int SAVE_NEWGAME_CHOISE_LOAD_ID = 458;

	public const int SAVE_NEWGAME_CHOISE_NEWGAME_ID = 459;

	public const int SAVE_NEWGAME_CHECK_TEXT_ID = 460;

	public const int SAVE_NEWGAME_CHECK_YES_ID = 461;

	public const int SAVE_NEWGAME_CHECK_NO_ID = 462;

	/// <summary>
	/// Ids 250, 409, 530 and 531 are result lines that begin with 【キャラクター名】, and so does 251. In
	/// English, 250 and 409 follow the token with a space, while 251, 530 and 531 attach "'s"; in
	/// Japanese all five keep a space after the token. Id 79 is the "Gained Items" heading.
	/// </summary>
	public const int RESULT_ITEM_TITLE_ID = 79;

	public const int RESULT_SKILL_LEARN_ID = 250;

	public const int RESULT_PASSIVE_LEARN_ID = 409;

	public const int RESULT_SKILL_STR_ID = 530;

	public const int RESULT_PASSIVE_STR_ID = 531;

	public const int RESULT_RELEASE_SLOT_ID = 251;

	public const int RESULT_CHECK_BUTTON_ID = 265;

	/// <summary>
	/// Ids 301, 302, 304 and 305 are the settings tabs and headers. Battle word 303 sits between
	/// them, so the CONFIG ids are not one contiguous block.
	/// </summary>
	public const int CONFIG_TAB_GAME_ID = 301;

	public const int CONFIG_TAB_OTHER_ID = 302;

	public const int CONFIG_HEADER_GAME_ID = 304;

	public const int CONFIG_HEADER_OTHER_ID = 305;

	/// <summary>
	/// Ids 307 to 313 are the volume section. 311 and 312 are "On" / "Off" in English and "ON" /
	/// "OFF" in Japanese, and 496/497 and 514/515 repeat those same strings as separate cases.
	/// </summary>
	public const int CONFIG_AUDIO_TITLE_ID = 307;

	public const int CONFIG_AUDIO_BGM_ID = 308;

	public const int CONFIG_AUDIO_SE_ID = 309;

	public const int CONFIG_AUDIO_MUTE_ID = 310;

	public const int CONFIG_AUDIO_MUTE_ON_ID = 311;

	public const int CONFIG_AUDIO_MUTE_OFF_ID = 312;

	/// <summary>
	/// Id 313 appends "%" directly to 【音量】, so 80 gives "80%". Ids 331 and 333 do the same with
	/// 【透明度】 for the two transparency settings.
	/// </summary>
	public const int CONFIG_AUDIO_VOLUME_FORMAT_ID = 313;

	/// <summary>
	/// Ids 314 to 318 are the conversation speed settings: a section title, a row label, then the
	/// three speed words fast, normal and slow.
	/// </summary>
	public const int CONFIG_TALK_TITLE_ID = 314;

	public const int CONFIG_TALK_SPEED_ID = 315;

	public const int CONFIG_TALK_SPEED_FAST_ID = 316;

	public const int CONFIG_TALK_SPEED_NORMAL_ID = 317;

	public const int CONFIG_TALK_SPEED_SLOW_ID = 318;

	/// <summary>
	/// Ids 319 to 328 are the control settings. CONFIG_INPUT_PAD_ID (327) and CONFIG_INPUT_TOUCH_ID
	/// (328) return the same text as 321 and 322, and 326 is "Select" in English but "クリック" in
	/// Japanese.
	/// </summary>
	public const int CONFIG_INPUT_TITLE_ID = 319;

	public const int CONFIG_INPUT_HANDLE_ID = 320;

	public const int CONFIG_INPUT_HANDLE_PAD_ID = 321;

	public const int CONFIG_INPUT_HANDLE_TOUCH_ID = 322;

	public const int CONFIG_INPUT_PAD_ID = 327;

	public const int CONFIG_INPUT_PAD_FIX_ID = 323;

	public const int CONFIG_INPUT_PAD_FLOAT_ID = 324;

	public const int CONFIG_INPUT_TOUCH_ID = 328;

	public const int CONFIG_INPUT_TOUCH_HOLD_ID = 325;

	public const int CONFIG_INPUT_TOUCH_CLICK_ID = 326;

	/// <summary>
	/// CONFIG_UI_MINIMAP_SIZE_ID is 85, far from the other UI ids. Its options 344 to 346 ("Small",
	/// "Medium", "Large") use the same words as the pad sizes 491 to 493, in separate cases.
	/// </summary>
	public const int CONFIG_UI_TITLE_ID = 329;

	public const int CONFIG_UI_MINIMAP_SIZE_ID = 85;

	public const int CONFIG_UI_MINIMAP_SIZE_S_ID = 344;

	public const int CONFIG_UI_MINIMAP_SIZE_M_ID = 345;

	public const int CONFIG_UI_MINIMAP_SIZE_L_ID = 346;

	public const int CONFIG_UI_MINIMAP_ALPHA_ID = 330;

	public const int CONFIG_UI_MINIMAP_ALPHA_FORMAT_ID = 331;

	public const int CONFIG_UI_PAD_ALPHA_ID = 332;

	public const int CONFIG_UI_PAD_ALPHA_FORMAT_ID = 333;

	/// <summary>
	/// Ids 334 and 335 are both "To the Title" in English but differ in Japanese. Id 339 is a
	/// multi-line question stating that the game saves automatically, and 340 and 341 are its
	/// buttons.
	/// </summary>
	public const int CONFIG_TITLE_BACK_TITLE_ID = 334;

	public const int CONFIG_TITLE_BACK_BTN_ID = 335;

	public const int CONFIG_TITLE_BACK_TEXT_ID = 339;

	public const int CONFIG_TITLE_BACK_YES_ID = 340;

	public const int CONFIG_TITLE_BACK_NO_ID = 341;

	/// <summary>
	/// Id 336 puts 【バージョン】 after "Version ", and 337 is just the 【時間】 token; both are the same in
	/// each language. Id 338 is the "Change" button.
	/// </summary>
	public const int CONFIG_VERSION_TITLE_VERSION_ID = 336;

	public const int CONFIG_VERSION_TITLE_TIME_ID = 337;

	public const int CONFIG_VERSION_SWITCH_ID = 338;

	/// <summary>
	/// Ids 392 and 395 are a settings row title and its "Open" / "表示" button. Ids 401 and 402 are
	/// another such pair with the same button text, and 545 returns "Display" in English for the
	/// same Japanese "表示".
	/// </summary>
	public const int CONFIG_EULA_TITLE_ID = 392;

	public const int CONFIG_EULA_BTN_ID = 395;

	public const int CONFIG_OTOIAWASE_TITLE_ID = 401;

	public const int CONFIG_OTOIAWASE_BTN_ID = 402;

	public const int CONFIG_REVIEW_TITLE_ID = 403;

	public const int CONFIG_REVIEW_BTN_ID = 404;

	public const int CONFIG_REVIEW_REQUEST_TEXT_ID = 520;

	public const int CONFIG_REVIEW_REQUEST_YES_ID = 521;

	public const int CONFIG_REVIEW_REQUEST_NO_ID = 522;

	/// <summary>
	/// Ids 490 to 494 are the pad sizes, four choices ending with "X Large". Id 495 is the low-load
	/// setting, shown in English as "Performance Mode", and 496 and 497 are its on and off labels.
	/// </summary>
	public const int CONFIG_PADSIZE_ID = 490;

	public const int CONFIG_PADSIZE_BTN_1_ID = 491;

	public const int CONFIG_PADSIZE_BTN_2_ID = 492;

	public const int CONFIG_PADSIZE_BTN_3_ID = 493;

	public const int CONFIG_PADSIZE_BTN_4_ID = 494;

	public const int CONFIG_LOW_SPEED_ID = 495;

	public const int CONFIG_LOW_SPEED_BTN_1_ID = 496;

	public const int CONFIG_LOW_SPEED_BTN_2_ID = 497;

	public const int CONFIG_TITLE_VIEW_ID = 498;

	public const int CONFIG_DOCOMO_TITLE_ID = 544;

	public const int CONFIG_DOCOMO_BTN_ID = 545;

	/// <summary>
	/// Id 550 holds a 【言語】 token and a second line saying the change applies after a restart. Id
	/// 549 is the section title, and 551 and 552 are the buttons.
	/// </summary>
	public const int CONFIG_LAN_TITLE_ID = 549;

	public const int CONFIG_LAN_DIALOG_TEXT_ID = 550;

	public const int CONFIG_LAN_DIALOG_YES_ID = 551;

	public const int CONFIG_LAN_DIALOG_NO_ID = 552;

	/// <summary>
	/// Ids 368 to 375 are the skill type names, in the same order as the constants.
	/// SKILL_TYPE_RECOVARY_ID (369) returns "Recovery Skill" and SKILL_TYPE_CURE_ID (371) returns
	/// "Healing Skill".
	/// </summary>
	public const int SKILL_TYPE_ATTACK_ID = 368;

	public const int SKILL_TYPE_RECOVARY_ID = 369;

	public const int SKILL_TYPE_REVIVAL_ID = 370;

	public const int SKILL_TYPE_CURE_ID = 371;

	public const int SKILL_TYPE_JAM_ID = 372;

	public const int SKILL_TYPE_DISPEL_ID = 373;

	public const int SKILL_TYPE_SUPPORT_ID = 374;

	public const int SKILL_TYPE_OTHER_ID = 375;

	/// <summary>
	/// The skill detail tabs (364 to 367) are interleaved here with their values: element, then
	/// damage with its multi-hit format 376, then target with 377 to 379, then range with 380 and
	/// 381.
	/// </summary>
	public const int SKILL_TAB_ELEMENT_ID = 364;

	public const int SKILL_TAB_DAMAGE_ID = 365;

	/// <summary>
	/// Id 376 joins two tokens, power and hit count, with "×", the same in both languages; power
	/// 120 with 3 hits gives "120×3".
	/// </summary>
	public const int SKILL_DAMAGE_MULTI_HIT_FORMAT_ID = 376;

	public const int SKILL_TAB_TARGET_ID = 366;

	public const int SKILL_TARGET_SELF_ID = 377;

	public const int SKILL_TARGET_FRIEND_ID = 378;

	public const int SKILL_TARGET_ENEMY_ID = 379;

	public const int SKILL_TAB_RANGE_ID = 367;

	public const int SKILL_RANGE_SINGLE_ID = 380;

	public const int SKILL_RANGE_ALL_ID = 381;

	/// <summary>
	/// Id 554 is the highest case in GetLocaleText, so the lowest unused id is 555.
	/// </summary>
	public const int SKILL_USE_SELECT_ID = 554;

	/// <summary>
	/// Ids 385 to 387 are the quest tabs. English uses "Open", "Achieved" and "Completed", where
	/// the Japanese words mean not yet achieved, achieved and reward received.
	/// </summary>
	public const int QUEST_TAB_RELEASE_ID = 385;

	public const int QUEST_TAB_CLEAR_ID = 386;

	public const int QUEST_TAB_REWARD_ID = 387;

	/// <summary>
	/// Id 388 puts two tokens, number and quest name, after "No."; 12 and a name "Q" give "No.12 Q"
	/// in both languages.
	/// </summary>
	public const int QUEST_LIST_FORMAT_ID = 388;

	/// <summary>
	/// Ids 390 and 391 are the quest unlock and achievement notices; both are full sentences with
	/// no token.
	/// </summary>
	public const int QUEST_NEW_RELEASE_DIALOG_ID = 390;

	public const int QUEST_NEW_CLEAR_DIALOG_ID = 391;

	public const int QUEST_REWARD_BTN_ID = 470;

	public const int QUEST_REWARD_TITLE_ID = 471;

	public const int QUEST_FLAG_TITLE_ID = 472;

	public const int QUEST_REWARD_GET_TITLE_ID = 473;

	/// <summary>
	/// QUEST_REWARD_GET_BTN_ID is 476 but is declared before 474 and 475, which hold the text and
	/// button for a reward that can't be received.
	/// </summary>
	public const int QUEST_REWARD_GET_BTN_ID = 476;

	public const int QUEST_REWARD_CANT_GET_ID = 474;

	public const int QUEST_REWARD_CANT_GET_BTN_ID = 475;

	/// <summary>
	/// Id 525 embeds a 【タブ名】 token, which comes first in Japanese and inside the sentence in
	/// English ("No quests in ...").
	/// </summary>
	public const int QUEST_NON_LIST_ID = 525;

	/// <summary>
	/// The ITEM_EFF ids come in pairs. The _1 id is a short label such as "Max. HP +【値】", and the
	/// _2 id is a sentence about all allies, such as "All allies’ Max. HP 【値】 up.". Both hold the
	/// same 【値】 token, so the same number fills either form.
	/// </summary>
	public const int ITEM_EFF_NONE_1_ID = 90;

	public const int ITEM_EFF_NONE_2_ID = 91;

	public const int ITEM_EFF_HP_1_ID = 92;

	public const int ITEM_EFF_HP_2_ID = 93;

	/// <summary>
	/// The _RATE pairs (94/95, 98/99, 102/103) put "%" right after the token, while the plain pairs
	/// show the bare number: 15 gives "Max. HP +15%" through 94 and "Max. HP +15" through 92.
	/// </summary>
	public const int ITEM_EFF_HP_RATE_1_ID = 94;

	public const int ITEM_EFF_HP_RATE_2_ID = 95;

	public const int ITEM_EFF_ATTACK_1_ID = 96;

	public const int ITEM_EFF_ATTACK_2_ID = 97;

	public const int ITEM_EFF_ATTACK_RATE_1_ID = 98;

	public const int ITEM_EFF_ATTACK_RATE_2_ID = 99;

	public const int ITEM_EFF_GUARD_1_ID = 100;

	public const int ITEM_EFF_GUARD_2_ID = 101;

	public const int ITEM_EFF_GUARD_RATE_1_ID = 102;

	public const int ITEM_EFF_GUARD_RATE_2_ID = 103;

	/// <summary>
	/// ITEM_EFF_SPEED_1_ID is 105 and ITEM_EFF_SPEED_2_ID is 104, unlike the rest of the pairs,
	/// where _1 has the lower number. The texts still follow the same layout: 105 is the short "AGI
	/// +【値】" and 104 the sentence.
	/// </summary>
	public const int ITEM_EFF_SPEED_1_ID = 105;

	public const int ITEM_EFF_SPEED_2_ID = 104;

	public const int ITEM_EFF_SPLIT_1_ID = 106;

	public const int ITEM_EFF_SPLIT_2_ID = 107;

	public const int ITEM_EFF_AVOID_1_ID = 108;

	public const int ITEM_EFF_AVOID_2_ID = 109;

	public const int ITEM_EFF_CRITICAL_1_ID = 110;

	public const int ITEM_EFF_CRITICAL_2_ID = 111;

	public const int ITEM_EFF_CRITICAL_DAMAGE_1_ID = 112;

	public const int ITEM_EFF_CRITICAL_DAMAGE_2_ID = 113;

	public const int ITEM_EFF_SP_1_ID = 114;

	public const int ITEM_EFF_SP_2_ID = 115;

	public const int ITEM_EFF_STAMINA_1_ID = 116;

	public const int ITEM_EFF_STAMINA_2_ID = 117;

	public const int ITEM_EFF_EXP_1_ID = 118;

	public const int ITEM_EFF_EXP_2_ID = 119;

	public const int ITEM_EFF_GOLD_1_ID = 120;

	public const int ITEM_EFF_GOLD_2_ID = 121;

	public const int ITEM_EFF_DROP_1_ID = 122;

	public const int ITEM_EFF_DROP_2_ID = 123;

	/// <summary>
	/// The ITEM_EFF_RECOCARY_UP ids (124 and 125) return the HP recovery texts, with "%" after the
	/// token in both.
	/// </summary>
	public const int ITEM_EFF_RECOCARY_UP_1_ID = 124;

	public const int ITEM_EFF_RECOCARY_UP_2_ID = 125;

	public const int ITEM_EFF_DISPEL_1_ID = 126;

	public const int ITEM_EFF_DISPEL_2_ID = 127;

	public const int ITEM_EFF_BLOOD_1_ID = 128;

	public const int ITEM_EFF_BLOOD_2_ID = 129;

	public const int ITEM_EFF_AUTO_RECOVARY_1_ID = 130;

	public const int ITEM_EFF_AUTO_RECOVARY_2_ID = 131;

	public const int ITEM_EFF_REFLECT_1_ID = 132;

	public const int ITEM_EFF_REFLECT_2_ID = 133;

	/// <summary>
	/// The four BUF pairs hold two tokens, 【バフ】 and 【値】, and differ by trigger and target: 134/135
	/// apply to the user on attacking, 136/137 to the user on being attacked, 138/139 to the
	/// opponent on attacking, and 140/141 to the opponent on being attacked. The short _1 texts are
	/// identical in all four, so only the _2 sentence tells them apart.
	/// </summary>
	public const int ITEM_EFF_BUF_ATTACK_SELF_1_ID = 134;

	public const int ITEM_EFF_BUF_ATTACK_SELF_2_ID = 135;

	public const int ITEM_EFF_BUF_ATTACK_ENEMY_1_ID = 138;

	public const int ITEM_EFF_BUF_ATTACK_ENEMY_2_ID = 139;

	public const int ITEM_EFF_BUF_DAMAGE_SELF_1_ID = 136;

	public const int ITEM_EFF_BUF_DAMAGE_SELF_2_ID = 137;

	public const int ITEM_EFF_BUF_DAMAGE_ENEMY_1_ID = 140;

	public const int ITEM_EFF_BUF_DAMAGE_ENEMY_2_ID = 141;

	public const int ITEM_EFF_BTL_POWER_1_ID = 142;

	public const int ITEM_EFF_BTL_POWER_2_ID = 143;

	public const int ITEM_EFF_TRIBE_UP_1_ID = 144;

	public const int ITEM_EFF_TRIBE_UP_2_ID = 145;

	/// <summary>
	/// Ids 144 to 147 add a second token, a tribe in 144/145 and an element in 146/147. Id 146 with
	/// "Fire" and 20 gives "Fire Atk +20%" in English and "Fire特攻 +20%" in Japanese, since the
	/// Japanese has no space after the token.
	/// </summary>
	public const int ITEM_EFF_ELEMENT_UP_1_ID = 146;

	public const int ITEM_EFF_ELEMENT_UP_2_ID = 147;

	public const int ITEM_EFF_BOSS_UP_1_ID = 148;

	public const int ITEM_EFF_BOSS_UP_2_ID = 149;

	/// <summary>
	/// Id 150 starts with "\n" in both languages, so text appended in front of it ends its own line
	/// before this note begins.
	/// </summary>
	public const int ITEM_EFF_MATERIAL_UTIL_TEXT_ID = 150;

	/// <summary>
	/// Id 151 puts the count token after "Max. " in English and between "最大" and the counter "個" in
	/// Japanese, so 99 gives "Max. 99" and "最大99個".
	/// </summary>
	public const int MAT_MAX_LIMIT_FORMAT_ID = 151;

	/// <summary>
	/// Ids 393, 394, 542 and 543 are the material kind labels, two with low numbers and two with
	/// high ones. 542 returns "Treasure Chest" and 543 "Quest Award".
	/// </summary>
	public const int MAT_KIND_DROP_ITEM_ID = 393;

	public const int MAT_KIND_SPECIAL_ID = 394;

	public const int MAT_KIND_TREASURE_ID = 542;

	public const int MAT_KIND_QUEST_ID = 543;

	/// <summary>
	/// The HELP ids pair a title with its text, but the numbers are not in step: the field page is
	/// title 453 with text 164, and the menu page is title 454 with text 165. The world page
	/// (162/163) and the effect page (443/444) both return "None".
	/// </summary>
	public const int HELP_WORLD_TITLE_ID = 162;

	public const int HELP_WORLD_TEXT_ID = 163;

	public const int HELP_FIELD_TITLE_ID = 453;

	public const int HELP_FIELD_TEXT_ID = 164;

	public const int HELP_MENU_TITLE_ID = 454;

	public const int HELP_MENU_TEXT_ID = 165;

	/// <summary>
	/// Ids 546 and 547 are two versions of a help paragraph about additional content. Id 165
	/// contains a 【追加コンテンツ置換】 token in both languages, which this method returns as literal text.
	/// </summary>
	public const int HELP_MENU_ADD_CONTENT_DEF_ID = 546;

	public const int HELP_MENU_ADD_CONTENT_NON_BILL_ID = 547;

	public const int HELP_STA_TITLE_ID = 166;

	public const int HELP_STA_TEXT_ID = 167;

	/// <summary>
	/// Help pages 433 to 452 run as title/text pairs in consecutive order, from the two battle
	/// pages to the two tactics pages.
	/// </summary>
	public const int HELP_BTL_1_TITLE_ID = 433;

	public const int HELP_BTL_1_TEXT_ID = 434;

	public const int HELP_BTL_2_TITLE_ID = 435;

	public const int HELP_BTL_2_TEXT_ID = 436;

	public const int HELP_BUFF_TITLE_ID = 437;

	public const int HELP_BUFF_TEXT_ID = 438;

	public const int HELP_EQU_TITLE_ID = 439;

	public const int HELP_EQU_TEXT_ID = 440;

	public const int HELP_PASSIVE_TITLE_ID = 441;

	public const int HELP_PASSIVE_TEXT_ID = 442;

	public const int HELP_EFF_TITLE_ID = 443;

	public const int HELP_EFF_TEXT_ID = 444;

	public const int HELP_ITEM_TITLE_ID = 445;

	public const int HELP_ITEM_TEXT_ID = 446;

	public const int HELP_GOLD_TITLE_ID = 447;

	public const int HELP_GOLD_TEXT_ID = 448;

	public const int HELP_HINT_1_TITLE_ID = 449;

	public const int HELP_HINT_1_TEXT_ID = 450;

	public const int HELP_HINT_2_TITLE_ID = 451;

	public const int HELP_HINT_2_TEXT_ID = 452;

	/// <summary>
	/// Ids 502 to 508 are tutorial texts and 509 is the "OK" that goes with them; TUTO_BTL_QUEST_ID
	/// is 526, outside that run.
	/// </summary>
	public const int TUTO_BTL_SITUATION_ID = 502;

	public const int TUTO_BTL_ORDER_ID = 503;

	public const int TUTO_BTL_SP_ID = 504;

	public const int TUTO_MENU_SKILL_ID = 505;

	public const int TUTO_MENU_STR_ID = 506;

	public const int TUTO_MENU_ITEM_ID = 507;

	public const int TUTO_MENU_WARP_ID = 508;

	public const int TUTO_OK_BTN_ID = 509;

	public const int TUTO_BTL_QUEST_ID = 526;

	/// <summary>
	/// Ids 510 to 519 cover the additional content screen, with 514 and 515 repeating "On" and
	/// "Off". Ids 516, 517 and 519 write their multipliers ("x3", "x2") into the literal, so a
	/// different multiplier means editing both branches.
	/// </summary>
	public const int BILL_HEADER_ID = 510;

	public const int BILL_BUY_BTN_ID = 511;

	public const int BILL_UPDATE_BTN_ID = 512;

	public const int BILL_NOT_BUY_ID = 513;

	public const int BILL_ON_BTN_ID = 514;

	public const int BILL_OFF_BTN_ID = 515;

	public const int BILL_EXP_UP_ID = 516;

	public const int BILL_GOLD_UP_ID = 517;

	public const int BILL_ENC_DISABLE_ID = 518;

	public const int BILL_DAMAGE_UP_ID = 519;

	/// <summary>
	/// Text ids of the names the battle action view shows (read with a cast to int). -1 is an id
	/// with no case, so GetLocaleText gives string.Empty for it.
	/// </summary>
	public enum eKind
	{
		/// <summary>
		/// C# allows duplicate enum values, so Attack and NormalAttack are equal and both cast to
		/// 306; Enum.ToString on that value may return either name.
		/// </summary>
		Attack = BATTLE_VIEW_ATTACK_ID,
		// The normal attack is action view kind ACTION_VIEW_KIND_ATTACK; the BATTLE_VIEW_* ids are the action view's names for its kinds.
		NormalAttack = BATTLE_VIEW_ATTACK_ID,
		// QUESTION: no text id for the Ratio / Identify / Change / Continuous / Element action names can be found in the table.
		Ratio = -1,
		/// <summary>
		/// Identify, Change, Continuous and Element all share -1 with Ratio, so they compare equal
		/// to each other, and a switch over eKind can't give them separate case labels because the
		/// compiler rejects duplicate labels.
		/// </summary>
		Identify = -1,
		Change = -1,
		Continuous = -1,
		Element = -1,
	}

	/// <summary>
	/// Reads m_now_language from the LocaleManager singleton on every call, so a language change on
	/// that instance applies to the very next lookup, with no cached text to clear. The call
	/// depends on that singleton instance being available when it runs.
	/// </summary>
	public static string GetLocaleText(int _id)
	{
		return GetLocaleText(_id, SingletonMonoBehaviour<LocaleManager>.Instance.m_now_language);
	}

	/// <summary>
	/// The outer switch selects the id; each id's inner switch has just two branches,
	/// eLocaleLanguage.JA and default for every other value. For example, UTIL_ATTACK_ID with JA
	/// reaches case 11 and returns "攻撃力", and the same id with any other language returns "ATK".
	/// </summary>
	public static string GetLocaleText(int _id, eLocaleLanguage _e)
	{
		// This is the result for any id without a case, because the outer switch has no default.
		// The cases run from 0 to 554 without a gap, so ids such as -1 or 555 return string.Empty;
		// no case here returns an empty literal, so an empty result always means the id was
		// unmatched.
		string text = string.Empty;
		// Every case assigns text inside its inner switch and then breaks, so no case falls
		// through and each id's text comes only from its own case.
		switch (_id)
		{
		case 0:
			// default is written before case JA, but label order does not affect matching in a C#
			// switch: JA still takes its own branch, and only other values reach default.
			switch (_e)
			{
			default:
				text = "Now Loading";
				break;
			case eLocaleLanguage.JA:
				text = "Now Loading";
				break;
			}
			break;
		case 1:
			switch (_e)
			{
			default:
				text = ".";
				break;
			case eLocaleLanguage.JA:
				text = ".";
				break;
			}
			break;
		case 2:
			switch (_e)
			{
			default:
				text = "Settings";
				break;
			case eLocaleLanguage.JA:
				text = "設定";
				break;
			}
			break;
		case 3:
			switch (_e)
			{
			default:
				text = "Save";
				break;
			case eLocaleLanguage.JA:
				text = "セーブ";
				break;
			}
			break;
		case 4:
			switch (_e)
			{
			default:
				text = "Load";
				break;
			case eLocaleLanguage.JA:
				text = "ロード";
				break;
			}
			break;
		case 5:
			switch (_e)
			{
			default:
				text = "Silence!";
				break;
			case eLocaleLanguage.JA:
				text = "沈黙！";
				break;
			}
			break;
		case 6:
			switch (_e)
			{
			default:
				text = "Please choose the equipment to change.";
				break;
			case eLocaleLanguage.JA:
				text = "変更する装備を選んでください";
				break;
			}
			break;
		case 7:
			switch (_e)
			{
			default:
				text = "Level";
				break;
			case eLocaleLanguage.JA:
				text = "レベル";
				break;
			}
			break;
		case 8:
			switch (_e)
			{
			default:
				text = "HP";
				break;
			case eLocaleLanguage.JA:
				text = "HP";
				break;
			}
			break;
		case 9:
			switch (_e)
			{
			default:
				text = "SP";
				break;
			case eLocaleLanguage.JA:
				text = "SP";
				break;
			}
			break;
		case 10:
			switch (_e)
			{
			default:
				text = "PHY";
				break;
			case eLocaleLanguage.JA:
				text = "体力";
				break;
			}
			break;
		case 11:
			switch (_e)
			{
			default:
				text = "ATK";
				break;
			case eLocaleLanguage.JA:
				text = "攻撃力";
				break;
			}
			break;
		case 12:
			switch (_e)
			{
			default:
				text = "DEF";
				break;
			case eLocaleLanguage.JA:
				text = "防御力";
				break;
			}
			break;
		case 13:
			switch (_e)
			{
			default:
				text = "AGI";
				break;
			case eLocaleLanguage.JA:
				text = "敏捷力";
				break;
			}
			break;
		case 14:
			switch (_e)
			{
			default:
				text = "RES";
				break;
			case eLocaleLanguage.JA:
				text = "抵抗率";
				break;
			}
			break;
		case 15:
			switch (_e)
			{
			default:
				text = "CRT Rate";
				break;
			case eLocaleLanguage.JA:
				text = "クリ率";
				break;
			}
			break;
		case 16:
			switch (_e)
			{
			default:
				text = "CRT Power";
				break;
			case eLocaleLanguage.JA:
				text = "クリ威力";
				break;
			}
			break;
		case 17:
			switch (_e)
			{
			default:
				text = "SP Recover";
				break;
			case eLocaleLanguage.JA:
				text = "SP回復";
				break;
			}
			break;
		case 18:
			switch (_e)
			{
			default:
				text = "Weapons";
				break;
			case eLocaleLanguage.JA:
				text = "武器";
				break;
			}
			break;
		case 19:
			switch (_e)
			{
			default:
				text = "Armor";
				break;
			case eLocaleLanguage.JA:
				text = "防具";
				break;
			}
			break;
		case 20:
			switch (_e)
			{
			default:
				text = "Rings";
				break;
			case eLocaleLanguage.JA:
				text = "指輪";
				break;
			}
			break;
		case 21:
			switch (_e)
			{
			default:
				text = "Carmina";
				break;
			case eLocaleLanguage.JA:
				text = "カルミナ";
				break;
			}
			break;
		case 22:
			switch (_e)
			{
			default:
				text = "Equipment";
				break;
			case eLocaleLanguage.JA:
				text = "装備";
				break;
			}
			break;
		case 23:
			switch (_e)
			{
			default:
				text = "Skills";
				break;
			case eLocaleLanguage.JA:
				text = "スキル";
				break;
			}
			break;
		case 24:
			switch (_e)
			{
			default:
				text = "Carmina";
				break;
			case eLocaleLanguage.JA:
				text = "カルミナ";
				break;
			}
			break;
		case 25:
			switch (_e)
			{
			default:
				text = "Resist!";
				break;
			case eLocaleLanguage.JA:
				text = "抵抗！";
				break;
			}
			break;
		case 26:
			switch (_e)
			{
			default:
				text = "Strengthen";
				break;
			case eLocaleLanguage.JA:
				text = "装備強化";
				break;
			}
			break;
		case 27:
			switch (_e)
			{
			default:
				text = "Equipment";
				break;
			case eLocaleLanguage.JA:
				text = "装備変更";
				break;
			}
			break;
		case 28:
			switch (_e)
			{
			default:
				text = "Page";
				break;
			case eLocaleLanguage.JA:
				text = "切替";
				break;
			}
			break;
		case 29:
			switch (_e)
			{
			default:
				text = "Strengthen Cost";
				break;
			case eLocaleLanguage.JA:
				text = "強化金額";
				break;
			}
			break;
		case 30:
			switch (_e)
			{
			default:
				text = "Gold";
				break;
			case eLocaleLanguage.JA:
				text = "所持金額";
				break;
			}
			break;
		case 31:
			switch (_e)
			{
			default:
				text = "Discard this?";
				break;
			case eLocaleLanguage.JA:
				text = "を捨てますか？";
				break;
			}
			break;
		case 32:
			switch (_e)
			{
			default:
				text = "Discard";
				break;
			case eLocaleLanguage.JA:
				text = "捨てる";
				break;
			}
			break;
		case 33:
			switch (_e)
			{
			default:
				text = "Cancel";
				break;
			case eLocaleLanguage.JA:
				text = "キャンセル";
				break;
			}
			break;
		case 34:
			switch (_e)
			{
			default:
				// The "\n\n" leaves an empty line between the statement and the question, in both
				// languages.
				text = "【他のキャラクター名】 is equipped with this.\n\nRemove it from 【他のキャラクター名】\nand equip 【自分のキャラクター名】 with it?";
				break;
			case eLocaleLanguage.JA:
				text = "【他のキャラクター名】が装備しています\n\n【他のキャラクター名】の装備を外して\n【自分のキャラクター名】に装備しますか？";
				break;
			}
			break;
		case 35:
			switch (_e)
			{
			default:
				text = "Equip";
				break;
			case eLocaleLanguage.JA:
				text = "装備する";
				break;
			}
			break;
		case 36:
			switch (_e)
			{
			default:
				text = "Cancel";
				break;
			case eLocaleLanguage.JA:
				text = "キャンセル";
				break;
			}
			break;
		case 37:
			switch (_e)
			{
			default:
				text = "Info";
				break;
			case eLocaleLanguage.JA:
				text = "詳細";
				break;
			}
			break;
		case 38:
			switch (_e)
			{
			default:
				text = "This item is strengthened to the max.";
				break;
			case eLocaleLanguage.JA:
				text = "このアイテムは最大まで強化されています";
				break;
			}
			break;
		case 39:
			switch (_e)
			{
			default:
				text = "This item can't be discarded.";
				break;
			case eLocaleLanguage.JA:
				text = "このアイテムは捨てることができません";
				break;
			}
			break;
		case 40:
			switch (_e)
			{
			default:
				text = "Currently equipped items can't be discarded.";
				break;
			case eLocaleLanguage.JA:
				text = "装備中のアイテムは捨てることができません";
				break;
			}
			break;
		case 41:
			switch (_e)
			{
			default:
				text = "OK";
				break;
			case eLocaleLanguage.JA:
				text = "OK";
				break;
			}
			break;
		case 42:
			switch (_e)
			{
			default:
				text = "Strengthen";
				break;
			case eLocaleLanguage.JA:
				text = "強化";
				break;
			}
			break;
		case 43:
			switch (_e)
			{
			default:
				text = "Discard";
				break;
			case eLocaleLanguage.JA:
				text = "捨てる";
				break;
			}
			break;
		case 44:
			switch (_e)
			{
			default:
				text = "Treasure";
				break;
			case eLocaleLanguage.JA:
				text = "秘宝";
				break;
			}
			break;
		case 45:
			switch (_e)
			{
			default:
				text = "Skills";
				break;
			case eLocaleLanguage.JA:
				text = "スキル";
				break;
			}
			break;
		case 46:
			switch (_e)
			{
			default:
				text = "Please select the equipment to strengthen. ";
				break;
			case eLocaleLanguage.JA:
				text = "強化する装備を選んでください";
				break;
			}
			break;
		case 47:
			switch (_e)
			{
			default:
				text = "Necessary Materials";
				break;
			case eLocaleLanguage.JA:
				text = "必要素材";
				break;
			}
			break;
		case 48:
			switch (_e)
			{
			default:
				text = "　+【値】";
				break;
			case eLocaleLanguage.JA:
				text = "　+【値】";
				break;
			}
			break;
		case 49:
			switch (_e)
			{
			default:
				text = "Strengthen this?";
				break;
			case eLocaleLanguage.JA:
				text = "を強化しますか？";
				break;
			}
			break;
		case 50:
			switch (_e)
			{
			default:
				text = "Strengthen";
				break;
			case eLocaleLanguage.JA:
				text = "強化する";
				break;
			}
			break;
		case 51:
			switch (_e)
			{
			default:
				text = "Cancel";
				break;
			case eLocaleLanguage.JA:
				text = "キャンセル";
				break;
			}
			break;
		case 52:
			switch (_e)
			{
			default:
				text = "Strengthened!";
				break;
			case eLocaleLanguage.JA:
				text = "強化完了！";
				break;
			}
			break;
		case 53:
			switch (_e)
			{
			default:
				text = "OK";
				break;
			case eLocaleLanguage.JA:
				text = "OK";
				break;
			}
			break;
		case 54:
			switch (_e)
			{
			default:
				text = "Not equipped.";
				break;
			case eLocaleLanguage.JA:
				text = "装備していない";
				break;
			}
			break;
		case 55:
			switch (_e)
			{
			default:
				text = "Not unlocked.";
				break;
			case eLocaleLanguage.JA:
				text = "解放されていない";
				break;
			}
			break;
		case 56:
			switch (_e)
			{
			default:
				text = "None";
				break;
			case eLocaleLanguage.JA:
				text = "なし";
				break;
			}
			break;
		case 57:
			switch (_e)
			{
			default:
				text = "SP Cost　【消費する数値】";
				break;
			case eLocaleLanguage.JA:
				text = "消費SP　【消費する数値】";
				break;
			}
			break;
		case 58:
			switch (_e)
			{
			default:
				text = "Attack";
				break;
			case eLocaleLanguage.JA:
				text = "攻撃";
				break;
			}
			break;
		case 59:
			switch (_e)
			{
			default:
				text = "Skills";
				break;
			case eLocaleLanguage.JA:
				text = "スキル";
				break;
			}
			break;
		case 60:
			switch (_e)
			{
			default:
				text = "Defend";
				break;
			case eLocaleLanguage.JA:
				text = "防御";
				break;
			}
			break;
		case 61:
			switch (_e)
			{
			default:
				text = "Confirm";
				break;
			case eLocaleLanguage.JA:
				text = "決定";
				break;
			}
			break;
		case 62:
			switch (_e)
			{
			default:
				text = "～ START ～";
				break;
			case eLocaleLanguage.JA:
				text = "～ START ～";
				break;
			}
			break;
		case 63:
			switch (_e)
			{
			default:
				text = "CONTINUE";
				break;
			case eLocaleLanguage.JA:
				text = "再開";
				break;
			}
			break;
		case 64:
			switch (_e)
			{
			default:
				text = "NEW GAME";
				break;
			case eLocaleLanguage.JA:
				text = "最初から";
				break;
			}
			break;
		case 65:
			switch (_e)
			{
			default:
				text = "LOAD GAME";
				break;
			case eLocaleLanguage.JA:
				text = "ロード";
				break;
			}
			break;
		case 66:
			switch (_e)
			{
			default:
				text = "SETTINGS";
				break;
			case eLocaleLanguage.JA:
				text = "設定";
				break;
			}
			break;
		case 67:
			switch (_e)
			{
			default:
				text = "Please choose the character to change.";
				break;
			case eLocaleLanguage.JA:
				text = "編成するキャラクターを選択してください";
				break;
			}
			break;
		case 68:
			switch (_e)
			{
			default:
				text = "Info";
				break;
			case eLocaleLanguage.JA:
				text = "詳細";
				break;
			}
			break;
		case 69:
			switch (_e)
			{
			default:
				text = "Formation";
				break;
			case eLocaleLanguage.JA:
				text = "編成";
				break;
			}
			break;
		case 70:
			switch (_e)
			{
			default:
				text = "List";
				break;
			case eLocaleLanguage.JA:
				text = "一覧";
				break;
			}
			break;
		case 71:
			switch (_e)
			{
			default:
				text = "NG";
				break;
			case eLocaleLanguage.JA:
				text = "変更不可";
				break;
			}
			break;
		case 72:
			switch (_e)
			{
			default:
				text = "NG";
				break;
			case eLocaleLanguage.JA:
				text = "編成不可";
				break;
			}
			break;
		case 73:
			switch (_e)
			{
			default:
				text = "Remove";
				break;
			case eLocaleLanguage.JA:
				text = "外す";
				break;
			}
			break;
		case 74:
			switch (_e)
			{
			default:
				text = "----";
				break;
			case eLocaleLanguage.JA:
				text = "----";
				break;
			}
			break;
		case 75:
			switch (_e)
			{
			default:
				text = "Lv. --";
				break;
			case eLocaleLanguage.JA:
				text = "Lv.--";
				break;
			}
			break;
		case 76:
			switch (_e)
			{
			default:
				text = "HP -----";
				break;
			case eLocaleLanguage.JA:
				text = "HP -----";
				break;
			}
			break;
		case 77:
			switch (_e)
			{
			default:
				text = "Lv.【レベル値】";
				break;
			case eLocaleLanguage.JA:
				text = "Lv.【レベル値】";
				break;
			}
			break;
		case 78:
			switch (_e)
			{
			default:
				text = "HP【HP値】";
				break;
			case eLocaleLanguage.JA:
				text = "HP 【HP値】";
				break;
			}
			break;
		case 79:
			switch (_e)
			{
			default:
				text = "Gained Items";
				break;
			case eLocaleLanguage.JA:
				text = "獲得アイテム";
				break;
			}
			break;
		case 80:
			switch (_e)
			{
			default:
				text = "【キャラクター名】 cannot be changed.";
				break;
			case eLocaleLanguage.JA:
				text = "【キャラクター名】 は編成できません";
				break;
			}
			break;
		case 81:
			switch (_e)
			{
			default:
				text = "You need at least one character in the party. \nYou can't remove 【キャラクター名】.";
				break;
			case eLocaleLanguage.JA:
				text = "必ず１人以上編成されている必要があります\n【キャラクター名】 は編成から外せません";
				break;
			}
			break;
		case 82:
			switch (_e)
			{
			default:
				text = "EXP";
				break;
			case eLocaleLanguage.JA:
				text = "EXP";
				break;
			}
			break;
		case 83:
			switch (_e)
			{
			default:
				text = "Purchase";
				break;
			case eLocaleLanguage.JA:
				text = "購入";
				break;
			}
			break;
		case 84:
			switch (_e)
			{
			default:
				text = "Sell";
				break;
			case eLocaleLanguage.JA:
				text = "売却";
				break;
			}
			break;
		case 85:
			switch (_e)
			{
			default:
				text = "Mini Map Size";
				break;
			case eLocaleLanguage.JA:
				text = "ミニマップサイズ";
				break;
			}
			break;
		case 86:
			switch (_e)
			{
			default:
				text = "Please choose the amount to purchase.";
				break;
			case eLocaleLanguage.JA:
				text = "購入する数を選んでください";
				break;
			}
			break;
		case 87:
			switch (_e)
			{
			default:
				text = "Please choose the amount to sell.";
				break;
			case eLocaleLanguage.JA:
				text = "売却する数を選んでください";
				break;
			}
			break;
		case 88:
			switch (_e)
			{
			default:
				text = "Gold";
				break;
			case eLocaleLanguage.JA:
				text = "所持金";
				break;
			}
			break;
		case 89:
			switch (_e)
			{
			default:
				text = "【金額】";
				break;
			case eLocaleLanguage.JA:
				text = "【金額】";
				break;
			}
			break;
		case 90:
			switch (_e)
			{
			default:
				text = "None";
				break;
			case eLocaleLanguage.JA:
				text = "なし";
				break;
			}
			break;
		case 91:
			switch (_e)
			{
			default:
				text = "None";
				break;
			case eLocaleLanguage.JA:
				text = "なし";
				break;
			}
			break;
		case 92:
			switch (_e)
			{
			default:
				text = "Max. HP +【値】";
				break;
			case eLocaleLanguage.JA:
				text = "最大HP +【値】";
				break;
			}
			break;
		case 93:
			switch (_e)
			{
			default:
				text = "All allies’ Max. HP 【値】 up.";
				break;
			case eLocaleLanguage.JA:
				text = "味方全体の最大HPが【値】上昇する。";
				break;
			}
			break;
		case 94:
			switch (_e)
			{
			default:
				text = "Max. HP +【値】%";
				break;
			case eLocaleLanguage.JA:
				text = "最大HP +【値】%";
				break;
			}
			break;
		case 95:
			switch (_e)
			{
			default:
				text = "All allies’ Max. HP 【値】% up.";
				break;
			case eLocaleLanguage.JA:
				text = "味方全体の最大HPが【値】%上昇する。";
				break;
			}
			break;
		case 96:
			switch (_e)
			{
			default:
				text = "ATK +【値】";
				break;
			case eLocaleLanguage.JA:
				text = "攻撃力 +【値】";
				break;
			}
			break;
		case 97:
			switch (_e)
			{
			default:
				text = "All allies’ ATK 【値】 up.";
				break;
			case eLocaleLanguage.JA:
				text = "味方全体の攻撃力が【値】上昇する。";
				break;
			}
			break;
		case 98:
			switch (_e)
			{
			default:
				text = "ATK +【値】%";
				break;
			case eLocaleLanguage.JA:
				text = "攻撃力 +【値】%";
				break;
			}
			break;
		case 99:
			switch (_e)
			{
			default:
				text = "All allies’ ATK 【値】% up.";
				break;
			case eLocaleLanguage.JA:
				text = "味方全体の攻撃力が【値】%上昇する。";
				break;
			}
			break;
		case 100:
			switch (_e)
			{
			default:
				text = "DEF +【値】";
				break;
			case eLocaleLanguage.JA:
				text = "防御力 +【値】";
				break;
			}
			break;
		case 101:
			switch (_e)
			{
			default:
				text = "All allies’ DEF 【値】 up.";
				break;
			case eLocaleLanguage.JA:
				text = "味方全体の防御力が【値】上昇する。";
				break;
			}
			break;
		case 102:
			switch (_e)
			{
			default:
				text = "DEF +【値】%";
				break;
			case eLocaleLanguage.JA:
				text = "防御力 +【値】%";
				break;
			}
			break;
		case 103:
			switch (_e)
			{
			default:
				text = "All allies’ DEF 【値】% up.";
				break;
			case eLocaleLanguage.JA:
				text = "味方全体の防御力が【値】%上昇する。";
				break;
			}
			break;
		case 104:
			switch (_e)
			{
			default:
				text = "All allies’ AGI 【値】 up.";
				break;
			case eLocaleLanguage.JA:
				text = "味方全体の敏捷力が【値】上昇する。";
				break;
			}
			break;
		case 105:
			switch (_e)
			{
			default:
				text = "AGI +【値】";
				break;
			case eLocaleLanguage.JA:
				text = "敏捷力 +【値】";
				break;
			}
			break;
		case 106:
			switch (_e)
			{
			default:
				text = "RES +【値】";
				break;
			case eLocaleLanguage.JA:
				text = "抵抗率 +【値】";
				break;
			}
			break;
		case 107:
			switch (_e)
			{
			default:
				text = "All allies’ RES 【値】 up.";
				break;
			case eLocaleLanguage.JA:
				text = "味方全体の抵抗率が【値】上昇する。";
				break;
			}
			break;
		case 108:
			switch (_e)
			{
			default:
				text = "EVA +【値】";
				break;
			case eLocaleLanguage.JA:
				text = "回避率 +【値】";
				break;
			}
			break;
		case 109:
			switch (_e)
			{
			default:
				text = "All allies’ EVA 【値】 up.";
				break;
			case eLocaleLanguage.JA:
				text = "味方全体の回避率が【値】上昇する。";
				break;
			}
			break;
		case 110:
			switch (_e)
			{
			default:
				text = "CRT Rate +【値】";
				break;
			case eLocaleLanguage.JA:
				text = "クリ率 +【値】";
				break;
			}
			break;
		case 111:
			switch (_e)
			{
			default:
				text = "All allies’ CRT Rate 【値】 up.";
				break;
			case eLocaleLanguage.JA:
				text = "味方全体のクリ率が【値】上昇する。";
				break;
			}
			break;
		case 112:
			switch (_e)
			{
			default:
				text = "CRT Power +【値】";
				break;
			case eLocaleLanguage.JA:
				text = "クリ威力 +【値】";
				break;
			}
			break;
		case 113:
			switch (_e)
			{
			default:
				text = "All allies’ CRT Power 【値】 up.";
				break;
			case eLocaleLanguage.JA:
				text = "味方全体のクリ威力が【値】上昇する。";
				break;
			}
			break;
		case 114:
			switch (_e)
			{
			default:
				text = "Initial SP +【値】";
				break;
			case eLocaleLanguage.JA:
				text = "初期SP +【値】";
				break;
			}
			break;
		case 115:
			switch (_e)
			{
			default:
				text = "All allies’ Initial SP 【値】 up.";
				break;
			case eLocaleLanguage.JA:
				text = "味方全体の初期SPが【値】上昇する。";
				break;
			}
			break;
		case 116:
			switch (_e)
			{
			default:
				text = "SP Recovery +【値】";
				break;
			case eLocaleLanguage.JA:
				text = "SP回復 +【値】";
				break;
			}
			break;
		case 117:
			switch (_e)
			{
			default:
				text = "All allies’ SP Recovery 【値】 up.";
				break;
			case eLocaleLanguage.JA:
				text = "味方全体のSP回復が【値】上昇する。";
				break;
			}
			break;
		case 118:
			switch (_e)
			{
			default:
				text = "EXP +【値】%";
				break;
			case eLocaleLanguage.JA:
				text = "経験値 +【値】%";
				break;
			}
			break;
		case 119:
			switch (_e)
			{
			default:
				text = "All allies’ EXP 【値】% up.";
				break;
			case eLocaleLanguage.JA:
				text = "味方全体の経験値が【値】%上昇する。";
				break;
			}
			break;
		case 120:
			switch (_e)
			{
			default:
				text = "Gold +【値】%";
				break;
			case eLocaleLanguage.JA:
				text = "獲得金額 +【値】%";
				break;
			}
			break;
		case 121:
			switch (_e)
			{
			default:
				text = "All allies’ Gold gained 【値】% up.";
				break;
			case eLocaleLanguage.JA:
				text = "味方全体の獲得金額が【値】%上昇する。";
				break;
			}
			break;
		case 122:
			switch (_e)
			{
			default:
				text = "Drop Rate +【値】%";
				break;
			case eLocaleLanguage.JA:
				text = "ドロップ率 +【値】%";
				break;
			}
			break;
		case 123:
			switch (_e)
			{
			default:
				text = "All allies’ Drop Rate 【値】% up.";
				break;
			case eLocaleLanguage.JA:
				text = "味方全体のドロップ率が【値】%上昇する。";
				break;
			}
			break;
		case 124:
			switch (_e)
			{
			default:
				text = "HP Recovery +【値】%";
				break;
			case eLocaleLanguage.JA:
				text = "HP回復量 +【値】%";
				break;
			}
			break;
		case 125:
			switch (_e)
			{
			default:
				text = "All allies’ HP Recovery 【値】% up.";
				break;
			case eLocaleLanguage.JA:
				text = "味方全体のHP回復量が【値】%上昇する。";
				break;
			}
			break;
		case 126:
			switch (_e)
			{
			default:
				text = "Ab. State Clear +【値】%";
				break;
			case eLocaleLanguage.JA:
				text = "異常解除 +【値】%";
				break;
			}
			break;
		case 127:
			switch (_e)
			{
			default:
				text = "At the time of action, all allies' abnormal states are cleared (【値】%).";
				break;
			case eLocaleLanguage.JA:
				text = "味方全体が行動時に【値】%で状態異常を解除する。";
				break;
			}
			break;
		case 128:
			switch (_e)
			{
			default:
				text = "Bloodsucker +【値】%";
				break;
			case eLocaleLanguage.JA:
				text = "吸血 +【値】%";
				break;
			}
			break;
		case 129:
			switch (_e)
			{
			default:
				text = "Absorbs 【値】% of damage inflicted by all allies.";
				break;
			case eLocaleLanguage.JA:
				text = "味方全体が与えたダメージの【値】%を吸収する。";
				break;
			}
			break;
		case 130:
			switch (_e)
			{
			default:
				text = "Auto-Recovery +【値】%";
				break;
			case eLocaleLanguage.JA:
				text = "自動回復 +【値】%";
				break;
			}
			break;
		case 131:
			switch (_e)
			{
			default:
				text = "At the time of action, all allies' max. HP is restored by 【値】%.";
				break;
			case eLocaleLanguage.JA:
				text = "味方全体が行動時に最大HPの【値】%回復する。";
				break;
			}
			break;
		case 132:
			switch (_e)
			{
			default:
				text = "Reflection +【値】%";
				break;
			case eLocaleLanguage.JA:
				text = "反射 +【値】%";
				break;
			}
			break;
		case 133:
			switch (_e)
			{
			default:
				text = "Reflects 【値】% of damage sustained by all allies.";
				break;
			case eLocaleLanguage.JA:
				text = "味方全体が受けたダメージの【値】%を反射する。";
				break;
			}
			break;
		case 134:
			switch (_e)
			{
			default:
				text = "【バフ】 Trig. 【値】%";
				break;
			case eLocaleLanguage.JA:
				text = "【バフ】発生率 【値】%";
				break;
			}
			break;
		case 135:
			switch (_e)
			{
			default:
				text = "When all allies attack, 【バフ】 is applied to the user (【値】%).";
				break;
			case eLocaleLanguage.JA:
				text = "味方全体が攻撃時に【バフ】を【値】%で自身へ付与する。";
				break;
			}
			break;
		case 136:
			switch (_e)
			{
			default:
				text = "【バフ】 Trig. 【値】%";
				break;
			case eLocaleLanguage.JA:
				text = "【バフ】発生率 【値】%";
				break;
			}
			break;
		case 137:
			switch (_e)
			{
			default:
				text = "When all allies are the subject of an attack, 【バフ】 is applied to the user (【値】%).";
				break;
			case eLocaleLanguage.JA:
				text = "味方全体が被撃時に【バフ】を【値】%で自身へ付与する。";
				break;
			}
			break;
		case 138:
			switch (_e)
			{
			default:
				text = "【バフ】 Trig. 【値】%";
				break;
			case eLocaleLanguage.JA:
				text = "【バフ】発生率 【値】%";
				break;
			}
			break;
		case 139:
			switch (_e)
			{
			default:
				text = "When all allies attack, 【バフ】 is applied to the opponent (【値】%).";
				break;
			case eLocaleLanguage.JA:
				text = "味方全体が攻撃時に【バフ】を【値】%で相手へ付与する。";
				break;
			}
			break;
		case 140:
			switch (_e)
			{
			default:
				text = "【バフ】 Trig. 【値】%";
				break;
			case eLocaleLanguage.JA:
				text = "【バフ】発生率 【値】%";
				break;
			}
			break;
		case 141:
			switch (_e)
			{
			default:
				text = "When all allies are the subject of an attack, 【バフ】 is applied to the opponent (【値】%).";
				break;
			case eLocaleLanguage.JA:
				text = "味方全体が被撃時に【バフ】を【値】%で相手へ付与する。";
				break;
			}
			break;
		case 142:
			switch (_e)
			{
			default:
				text = "Fighting +【値】";
				break;
			case eLocaleLanguage.JA:
				text = "戦闘力 +【値】";
				break;
			}
			break;
		case 143:
			switch (_e)
			{
			default:
				text = "All Fighting 【値】 up.";
				break;
			case eLocaleLanguage.JA:
				text = "味方全体の戦闘力が【値】上昇する。";
				break;
			}
			break;
		case 144:
			switch (_e)
			{
			default:
				text = "【種族】 Atk +【値】%";
				break;
			case eLocaleLanguage.JA:
				text = "【種族】特攻 +【値】%";
				break;
			}
			break;
		case 145:
			switch (_e)
			{
			default:
				text = "All allies’ damage against 【種族】 【値】% up.";
				break;
			case eLocaleLanguage.JA:
				text = "味方全体の【種族】種族に対するダメージが【値】%上昇する。";
				break;
			}
			break;
		case 146:
			switch (_e)
			{
			default:
				text = "【属性】 Atk +【値】%";
				break;
			case eLocaleLanguage.JA:
				text = "【属性】特攻 +【値】%";
				break;
			}
			break;
		case 147:
			switch (_e)
			{
			default:
				text = "All allies’ damage against 【属性】 Element 【値】% up.";
				break;
			case eLocaleLanguage.JA:
				text = "味方全体の【属性】属性に対するダメージが【値】%上昇する。";
				break;
			}
			break;
		case 148:
			switch (_e)
			{
			default:
				text = "Boss Atk +【値】%";
				break;
			case eLocaleLanguage.JA:
				text = "ボス特攻 +【値】%";
				break;
			}
			break;
		case 149:
			switch (_e)
			{
			default:
				text = "All allies’ damage against bosses 【値】% up.";
				break;
			case eLocaleLanguage.JA:
				text = "味方全体のボスに対するダメージが【値】%上昇する。";
				break;
			}
			break;
		case 150:
			switch (_e)
			{
			default:
				text = "\nWhen owned, effects are triggered all the time.\n*Multiple NG.";
				break;
			case eLocaleLanguage.JA:
				text = "\n所有しているだけで常に効果が発動。\n※重複可能";
				break;
			}
			break;
		case 151:
			switch (_e)
			{
			default:
				text = "Max. 【個数】";
				break;
			case eLocaleLanguage.JA:
				text = "最大【個数】個";
				break;
			}
			break;
		case 152:
			switch (_e)
			{
			default:
				text = "----------";
				break;
			case eLocaleLanguage.JA:
				text = "----------";
				break;
			}
			break;
		case 153:
			switch (_e)
			{
			default:
				text = "----------";
				break;
			case eLocaleLanguage.JA:
				text = "----------";
				break;
			}
			break;
		case 154:
			switch (_e)
			{
			default:
				text = "【オプション名前】 +【レベル】 ";
				break;
			case eLocaleLanguage.JA:
				text = "【オプション名前】 +【レベル】 ";
				break;
			}
			break;
		case 155:
			switch (_e)
			{
			default:
				text = "You don't have enough money to strengthen this.";
				break;
			case eLocaleLanguage.JA:
				text = "強化に必要な金額が足りません";
				break;
			}
			break;
		case 156:
			switch (_e)
			{
			default:
				text = "The enemy appeared!";
				break;
			case eLocaleLanguage.JA:
				text = "敵が現れた！";
				break;
			}
			break;
		case 157:
			switch (_e)
			{
			default:
				text = "The enemy appeared\nThe enemy appeared\nThe enemy appeared";
				break;
			case eLocaleLanguage.JA:
				text = "敵が現れた\n敵が現れた\n敵が現れた";
				break;
			}
			break;
		case 158:
			switch (_e)
			{
			default:
				text = "Select action";
				break;
			case eLocaleLanguage.JA:
				text = "行動を選択";
				break;
			}
			break;
		case 159:
			switch (_e)
			{
			default:
				text = "Select target";
				break;
			case eLocaleLanguage.JA:
				text = "対象を選択";
				break;
			}
			break;
		case 160:
			switch (_e)
			{
			default:
				text = "Victorious!";
				break;
			case eLocaleLanguage.JA:
				text = "戦闘に勝利した！！！";
				break;
			}
			break;
		case 161:
			switch (_e)
			{
			default:
				text = "Completely defeated...";
				break;
			case eLocaleLanguage.JA:
				text = "戦闘に敗北した・・・";
				break;
			}
			break;
		case 162:
			switch (_e)
			{
			default:
				text = "None";
				break;
			case eLocaleLanguage.JA:
				text = "なし";
				break;
			}
			break;
		case 163:
			switch (_e)
			{
			default:
				text = "None";
				break;
			case eLocaleLanguage.JA:
				text = "なし";
				break;
			}
			break;
		case 164:
			switch (_e)
			{
			default:
				// The help pages break their lines with hand-placed "\n" escapes, and the English
				// and Japanese texts break at different points. Each language's layout therefore
				// comes entirely from its own literal and has to be checked separately after an
				// edit.
				text = "【Confirm Button】\nAllows you to talk to people, and to investigate\ntreasure chests and suspicious locations.\n\n【Menu Button】\nOpens the menu.\nCannot be used in some situations, for example during\nconversations and events.\n\n【Mini Map】\nAllows you to check the land in the surrounding area.\nSelect the map to expand it.\n\nThe size of the mini map can be changed from\nMini Map Size in Menu→System→Settings.\n\n【Moving】\nCharacters move according to the controls set.\n\n・Pad Controls (Floating)\nA virtual keypad will be displayed where you touch.\nBy moving your finger without lifting it, you can move\ncharacters in the direction you wish.\n\n・Pad Controls (Fixed)\nA fixed virtual keypad will be displayed at the bottom-left of the screen.\n\n・Touch Controls (Hold Down)\nCharacters will continue to move in the direction you touch.\nIf there are obstacles in the way, characters will not go\naround them.\n\n・Touch Controls (Tap)\nCharacters will move automatically to the point tapped,\navoiding any obstacles.\nIn difficult terrain, characters may get stuck on obstacles.\n\nMore detailed adjustments can be made from\nControl Settings in Menu→System→Settings.";
				break;
			case eLocaleLanguage.JA:
				text = "【決定ボタンでの操作】\n人に話しかけたり、\n宝箱や怪しい箇所を調べることができます。\n\n【メニューボタン】\nメニューを開くことができます。\n会話中やイベント中など、一部の状況では開けません。\n\n【ミニマップ】\n周囲の地形を確認することができます。\nまたミニマップを選択すると拡大されます。\n\nミニマップのサイズは、［メニュー→システム→設定］\n内の[ミニマップサイズ]より変更可能です。\n\n【移動方法】\n設定中の操作方法に応じて移動ができます。\n\n・パッド操作（浮動）\nタッチした箇所にバーチャルパッドが出現します。\nそのまま指を動かすことで、好きな方向へ移動できます。\n\n・パッド操作（固定）\n固定のバーチャルパッドが画面左下に表示されます。\n\n・タッチ操作（押しっぱなし）\nタッチしている方向に向かって進み続けます。\n障害物には引っかかります。\n\n・タッチ操作（クリック）\nタッチした箇所を目標に、障害物を避けつつ自動移動します。\n複雑な地形では障害物に引っかかることがあります。\n\nより細かい設定は、［メニュー→システム→設定］内の\n[操作設定]から調整頂けます。";
				break;
			}
			break;
		case 165:
			switch (_e)
			{
			default:
				// The English text has a space before the 【追加コンテンツ置換】 token that the Japanese
				// lacks, so whatever replaces that token starts one space further in on English
				// screens.
				text = "【Characters】\nCheck characters' statuses, and change equipment and\nCarmina, etc.\n\n【Items】\nCheck owned items.\nYou can also strengthen and use items directly from the\nItems screen.\n\n【Formations】\nYou can set up to four members to take part in battles.\nCharacters who don't take part in battles can also gain\nsome EXP at the end of battles.\n\nThere are some situations when members cannot be chosen, for example when they are not with the main party.\n\n【Quests】\nCheck targets (when achieved, you can receive awards),\nand look back on the story so far.\n\n【Leave/Move】\n・Move (when on the field map)\nMove instantly to a town or dungeon you have visited\nbefore.\nThis cannot be used in some situations.\n\n・Leave (when in a dungeon)\nLeave the dungeon.\nThis cannot be used in certain dungeons, and during\ncertain events.\n\n【System】\n・Settings\nAdjust various game settings, for example dialog speed,\nthe size of the mini map, and the controls for movement.\n\n・Save/Load\nSave or load the game data.\nThe data is also saved automatically in the auto save slot.\nSelect Continue from the title screen to load the auto\nsave slot automatically.\n\n 【追加コンテンツ置換】【Help】\nRead the Help text.";
				break;
			case eLocaleLanguage.JA:
				text = "【キャラクター】\n各キャラクターのステータスの確認や、装備の変更、\nカルミナの変更などを行うことができます。\n\n【アイテム】\n所持しているアイテムの確認ができます。\nアイテム画面より強化や装備を直接行うことも可能です。\n\n【編成】\n戦闘に参加するメンバーを最大4人まで編成できます。\n編成されていないキャラクターも、\n一定の経験値を戦闘終了後に入手することができます。\n\nパーティーから離れている場合など、\n一時編成できないシチュエーションが存在します。\n\n【クエスト】\n達成することで報酬を入手できる目標を確認したり、\nストーリー状況を見返すことができます。\n\n【脱出/移動】\n・移動（フィールドマップ時）\n過去に行ったことのある街やダンジョンに、\n瞬時に移動することができます。\nタイミングによっては使用できません。\n\n・脱出（ダンジョン時）\nダンジョンから外に脱出することができます。\n一部のダンジョンでは使用できず、\nまたイベント進行状況から使えないタイミングも存在します。\n\n【システム】\n・設定\nゲームの細かな設定を行うことができます。\n会話速度の調整、ミニマップサイズの調整、\n移動操作方法の設定などが行えます。\n\n・セーブ/ロード\nゲームデータのセーブとロードが行えます。\n進行データは自動的に\n［オートセーブスロット］に\n保存されます。\nタイトル画面で［再開］を選んだ時は自動的に\n［オートセーブスロット］のデータが読み込まれます。\n\n【追加コンテンツ置換】【ヘルプ】\nヘルプを閲覧することができます。";
				break;
			}
			break;
		case 166:
			switch (_e)
			{
			default:
				text = "Status";
				break;
			case eLocaleLanguage.JA:
				text = "ステータス";
				break;
			}
			break;
		case 167:
			switch (_e)
			{
			default:
				// This page states its own numbers: a level cap of 99, and a CRT Power of 50
				// meaning 150% damage. They are words in the literal, not values this class reads,
				// so they stay as written unless both branches are edited.
				text = "【Lv: Level】\nThe character's level.\nWhen the EXP needed for each level is gained, the level\ngoes up, to a maximum level of 99.\n\n【HP: Hit Points】\nIf this drops to 0 during battle the character is unable to\nfight, and their HP can only be restored by revival skills.\nHP is restored to its maximum level at the end of battles.\n\nIf the character is in a Curse state, the amount by which\nHP is restored is less.\n\nRestored HP can be increased by higher levels, by wearing powerful rings, and by the additional effects of other equipment.\n\n【SP: Skill Points】\nPoints needed to use skills. These are restored each turn\nbased on SP Recovery.\nAt the end of battles, they are restored to the initial\nSP value.\n\nThe initial SP value is different for each character, and\ncan be increased by equipment, Carmina, and treasure.\n\n【SP Recovery】\nThe amount by which SP is restored at the beginning of\nturns. This is fixed for each character and does not\nincrease with level ups, but can be increased by equipment, Carmina, and treasure.\n\n【ATK (Attack Strength)】\nAffects damage inflicted on enemies.\nThe damage is calculated from Attack Strength and the\npower of skills.\nIt can be increased by higher levels, by using powerful\nweapons, and by the additional effects of equipment.\n\n【DEF (Defense Strength)】\nLessens damage sustained.\nWith some 'pierces defense' skills, damage is inflicted\nirrespective of Defense Strength.\n\nIt can be increased by higher levels, by wearing strong\narmor, and by the additional effects of equipment.\n\n【AGI (Agility)】\nAffects action order.\nCharacters with higher agility act first.\n\n【RES (Resistance)】\nThis value shows the probability that the character will\nresist weakening effects and abnormal statuses.\nThe value does not increase with level ups, and can only be increased by the effects of equipment, Carmina and\ntreasure.\nIf the value is 100, the character will be immune to any weakening effects and abnormal statuses.\n\n【EVA (Evasion)】\nThe value shows the probability that the character will\nbe able to evade an attack.\nIf an attack is evaded, 'MISS' will be displayed, and the\ncharacter will not suffer any damage.\nThe value does not increase with level ups, and can only be\nincreased by the effects of equipment, Carmina and\ntreasure.\n\n【CRT Rate】\nThe probability of a critical state being triggered.\nThe value does not increase with level ups, and can only be increased by the effects of equipment, Carmina and treasure.\n\n【CRT Power】\nThe increase in damage when in a critical state.\nIf the value is 50, 150% of normal damage will be sustained when in a critical state.\nThe value does not increase with level ups, and can only be increased by the effects of equipment, Carmina and treasure.\n\n【Values in Parentheses】\nValues shown in parentheses are the increased values with equipment, Carmina or treasure.\nThe value to the left, outside the parentheses, is the total value.";
				break;
			case eLocaleLanguage.JA:
				text = "【Lv レベル】\nキャラクターのレベルです。\n各レベルの必要経験値を獲得することでレベルが上昇し、\n最大99まで上げることができます。\n\n【HP ヒットポイント】\n戦闘中0になると戦闘不能となり、復活スキル以外でHPが回復できなくなります。HPは戦闘終了で最大値まで回復します。\n\n呪いの状態異常を受けている時は、HP回復量が減少します。\n\nレベルの上昇や、強い指輪の装着、他の装備の追加効果などで上昇させることができます。\n\n【SP スキルポイント】\nスキルを使用するのに必要なポイントです。毎ターン［SP回復］の値に応じて回復します。戦闘終了で初期SP値まで回復します。\n\n初期SPはキャラクターによって異なり、\n装備やカルミナ、秘宝で上昇させることも可能です。\n\n【SP回復】\nターン開始時に回復するSPの量です。キャラクター毎に設定されておりレベルアップでは上昇しませんが、\n装備やカルミナ、秘宝で上昇させることができます。\n\n【攻撃力】\n敵に与えるダメージに影響します。\nダメージは攻撃力とスキルの威力から算出されます。\n\nレベルの上昇や、強い武器の装着、\n装備の追加効果などで上昇させることができます。\n\n【防御力】\n受けるダメージを軽減します。\n一部の「防御を貫通する」スキルでは\n防御力を無視したダメージを与えます。\n\nレベルの上昇や、強い防具の装着、\n装備の追加効果などで上昇させることができます。\n\n【敏捷力】\n行動順に影響します。\n敏捷の高いキャラクターから順に行動します。\n\n【抵抗率】\n数値分の確率で、弱化効果や状態異常を防ぎます。\nレベルアップで上昇せず、装備やカルミナ、\n秘宝の効果でのみ上昇します。\n100の場合、一切の弱化効果と状態異常を受け付けません。\n\n【回避率】\n数値分の確率で、攻撃を避けます。\n避けた場合「MISS」と表記され、ダメージを受けません。\nレベルアップで上昇せず、装備やカルミナ、\n秘宝の効果でのみ上昇します。\n\n【クリ率】\nクリティカルが発生する確率です。\nレベルアップで上昇せず、装備やカルミナ、\n秘宝の効果でのみ上昇します。\n\n【クリ威力】\nクリティカルが発生した時のダメージ倍率です。\n50の場合、クリティカル時に通常の\n150%のダメージを与えます。\nレベルアップで上昇せず、装備やカルミナ、\n秘宝の効果で上昇します。\n\n【括弧で表示される値】\n括弧で表示される値は、装備やカルミナ、\n秘宝での上昇分です。\n括弧外の左の数値は、全ての合計値が表示されます。";
				break;
			}
			break;
		case 168:
			switch (_e)
			{
			default:
				text = "Fire";
				break;
			case eLocaleLanguage.JA:
				text = "火";
				break;
			}
			break;
		case 169:
			switch (_e)
			{
			default:
				text = "Water";
				break;
			case eLocaleLanguage.JA:
				text = "水";
				break;
			}
			break;
		case 170:
			switch (_e)
			{
			default:
				text = "Earth";
				break;
			case eLocaleLanguage.JA:
				text = "地";
				break;
			}
			break;
		case 171:
			switch (_e)
			{
			default:
				text = "Light";
				break;
			case eLocaleLanguage.JA:
				text = "光";
				break;
			}
			break;
		case 172:
			switch (_e)
			{
			default:
				text = "Shadow";
				break;
			case eLocaleLanguage.JA:
				text = "闇";
				break;
			}
			break;
		case 173:
			switch (_e)
			{
			default:
				text = "Void";
				break;
			case eLocaleLanguage.JA:
				text = "無";
				break;
			}
			break;
		case 174:
			switch (_e)
			{
			default:
				text = "None";
				break;
			case eLocaleLanguage.JA:
				text = "なし";
				break;
			}
			break;
		case 175:
			switch (_e)
			{
			default:
				text = "Human";
				break;
			case eLocaleLanguage.JA:
				text = "人間";
				break;
			}
			break;
		case 176:
			switch (_e)
			{
			default:
				text = "Firmament-Dweller";
				break;
			case eLocaleLanguage.JA:
				text = "天上人";
				break;
			}
			break;
		case 177:
			switch (_e)
			{
			default:
				text = "Flyer";
				break;
			case eLocaleLanguage.JA:
				text = "飛行";
				break;
			}
			break;
		case 178:
			switch (_e)
			{
			default:
				text = "Mutant";
				break;
			case eLocaleLanguage.JA:
				text = "異形化";
				break;
			}
			break;
		case 179:
			switch (_e)
			{
			default:
				text = "Beast";
				break;
			case eLocaleLanguage.JA:
				text = "獣";
				break;
			}
			break;
		case 180:
			switch (_e)
			{
			default:
				text = "Plant";
				break;
			case eLocaleLanguage.JA:
				text = "植物";
				break;
			}
			break;
		case 181:
			switch (_e)
			{
			default:
				text = "Aquatic";
				break;
			case eLocaleLanguage.JA:
				text = "水棲";
				break;
			}
			break;
		case 182:
			switch (_e)
			{
			default:
				text = "Machine";
				break;
			case eLocaleLanguage.JA:
				text = "機械";
				break;
			}
			break;
		case 183:
			switch (_e)
			{
			default:
				text = "Inorganic";
				break;
			case eLocaleLanguage.JA:
				text = "無機質";
				break;
			}
			break;
		case 184:
			switch (_e)
			{
			default:
				text = "Deity";
				break;
			case eLocaleLanguage.JA:
				text = "神";
				break;
			}
			break;
		case 185:
			switch (_e)
			{
			default:
				text = "Magic Being";
				break;
			case eLocaleLanguage.JA:
				text = "魔族";
				break;
			}
			break;
		case 186:
			switch (_e)
			{
			default:
				text = "None";
				break;
			case eLocaleLanguage.JA:
				text = "なし";
				break;
			}
			break;
		case 187:
			switch (_e)
			{
			default:
				text = "ATK Up";
				break;
			case eLocaleLanguage.JA:
				text = "攻撃上昇";
				break;
			}
			break;
		case 188:
			switch (_e)
			{
			default:
				text = "DEF Up";
				break;
			case eLocaleLanguage.JA:
				text = "防御上昇";
				break;
			}
			break;
		case 189:
			switch (_e)
			{
			default:
				text = "AGL Up";
				break;
			case eLocaleLanguage.JA:
				text = "敏捷上昇";
				break;
			}
			break;
		case 190:
			switch (_e)
			{
			default:
				text = "CRT Rate Up";
				break;
			case eLocaleLanguage.JA:
				text = "クリ率上昇";
				break;
			}
			break;
		case 191:
			switch (_e)
			{
			default:
				text = "ATK Down";
				break;
			case eLocaleLanguage.JA:
				text = "攻撃低下";
				break;
			}
			break;
		case 192:
			switch (_e)
			{
			default:
				text = "DEF Down";
				break;
			case eLocaleLanguage.JA:
				text = "防御低下";
				break;
			}
			break;
		case 193:
			switch (_e)
			{
			default:
				text = "AGL Down";
				break;
			case eLocaleLanguage.JA:
				text = "敏捷低下";
				break;
			}
			break;
		case 194:
			switch (_e)
			{
			default:
				text = "Flinching";
				break;
			case eLocaleLanguage.JA:
				text = "怯み";
				break;
			}
			break;
		case 195:
			switch (_e)
			{
			default:
				text = "Sleep";
				break;
			case eLocaleLanguage.JA:
				text = "睡眠";
				break;
			}
			break;
		case 196:
			switch (_e)
			{
			default:
				text = "Freezing";
				break;
			case eLocaleLanguage.JA:
				text = "凍結";
				break;
			}
			break;
		case 197:
			switch (_e)
			{
			default:
				text = "Darkness";
				break;
			case eLocaleLanguage.JA:
				text = "暗闇";
				break;
			}
			break;
		case 198:
			switch (_e)
			{
			default:
				text = "Silence";
				break;
			case eLocaleLanguage.JA:
				text = "沈黙";
				break;
			}
			break;
		case 199:
			switch (_e)
			{
			default:
				text = "Poison";
				break;
			case eLocaleLanguage.JA:
				text = "毒";
				break;
			}
			break;
		case 200:
			switch (_e)
			{
			default:
				text = "Provocation";
				break;
			case eLocaleLanguage.JA:
				text = "挑発";
				break;
			}
			break;
		case 201:
			switch (_e)
			{
			default:
				text = "Jamming";
				break;
			case eLocaleLanguage.JA:
				text = "ジャミング";
				break;
			}
			break;
		case 202:
			switch (_e)
			{
			default:
				text = "Curse";
				break;
			case eLocaleLanguage.JA:
				text = "呪い";
				break;
			}
			break;
		case 203:
			switch (_e)
			{
			default:
				text = "Extinction";
				break;
			case eLocaleLanguage.JA:
				text = "消滅";
				break;
			}
			break;
		case 204:
			switch (_e)
			{
			default:
				text = "Oppression";
				break;
			case eLocaleLanguage.JA:
				text = "抑圧";
				break;
			}
			break;
		case 205:
			switch (_e)
			{
			default:
				text = "Auto-Recovery";
				break;
			case eLocaleLanguage.JA:
				text = "自動回復";
				break;
			}
			break;
		case 206:
			switch (_e)
			{
			default:
				text = "Auto-Revival";
				break;
			case eLocaleLanguage.JA:
				text = "自動復活";
				break;
			}
			break;
		case 207:
			switch (_e)
			{
			default:
				text = "Immortality";
				break;
			case eLocaleLanguage.JA:
				text = "不滅";
				break;
			}
			break;
		case 208:
			switch (_e)
			{
			default:
				text = "Abnormal States Ineffective ";
				break;
			case eLocaleLanguage.JA:
				text = "異常無効";
				break;
			}
			break;
		case 209:
			switch (_e)
			{
			default:
				text = "Shield";
				break;
			case eLocaleLanguage.JA:
				text = "シールド";
				break;
			}
			break;
		case 210:
			switch (_e)
			{
			default:
				text = "Invincibility";
				break;
			case eLocaleLanguage.JA:
				text = "無敵";
				break;
			}
			break;
		case 211:
			switch (_e)
			{
			default:
				text = "Fighting Spirit";
				break;
			case eLocaleLanguage.JA:
				text = "闘志";
				break;
			}
			break;
		case 212:
			switch (_e)
			{
			default:
				text = "Reflection";
				break;
			case eLocaleLanguage.JA:
				text = "反射";
				break;
			}
			break;
		case 213:
			switch (_e)
			{
			default:
				text = "Secrecy";
				break;
			case eLocaleLanguage.JA:
				text = "隠密";
				break;
			}
			break;
		case 214:
			switch (_e)
			{
			default:
				text = "Eleanor's Protection";
				break;
			case eLocaleLanguage.JA:
				text = "エレノアの加護";
				break;
			}
			break;
		case 215:
			switch (_e)
			{
			default:
				text = "Rage";
				break;
			case eLocaleLanguage.JA:
				text = "激昂";
				break;
			}
			break;
		case 216:
			switch (_e)
			{
			default:
				text = "Bale";
				break;
			case eLocaleLanguage.JA:
				text = "ベール";
				break;
			}
			break;
		case 217:
			switch (_e)
			{
			default:
				text = "Black Flame";
				break;
			case eLocaleLanguage.JA:
				text = "黒炎";
				break;
			}
			break;
		case 218:
			switch (_e)
			{
			default:
				text = "Mind's Eye";
				break;
			case eLocaleLanguage.JA:
				text = "心眼";
				break;
			}
			break;
		case 219:
			switch (_e)
			{
			default:
				text = "Miasma";
				break;
			case eLocaleLanguage.JA:
				text = "瘴気";
				break;
			}
			break;
		case 220:
			switch (_e)
			{
			default:
				text = "【キャラクター名】 sustained Poison damage.";
				break;
			case eLocaleLanguage.JA:
				text = "【キャラクター名】 は毒のダメージを受けた";
				break;
			}
			break;
		case 221:
			switch (_e)
			{
			default:
				text = "【キャラクター名】 sustained Curse damage.";
				break;
			case eLocaleLanguage.JA:
				text = "【キャラクター名】 は呪いのダメージを受けた";
				break;
			}
			break;
		case 222:
			switch (_e)
			{
			default:
				text = "【キャラクター名】 suffered Instant Death.";
				break;
			case eLocaleLanguage.JA:
				text = "【キャラクター名】 は即死した";
				break;
			}
			break;
		case 223:
			switch (_e)
			{
			default:
				text = "【キャラクター名】 used Auto-Recovery.";
				break;
			case eLocaleLanguage.JA:
				text = "【キャラクター名】 は自動回復した";
				break;
			}
			break;
		case 224:
			switch (_e)
			{
			default:
				text = "【キャラクター名】 was revived.";
				break;
			case eLocaleLanguage.JA:
				text = "【キャラクター名】 は復活した";
				break;
			}
			break;
		case 225:
			switch (_e)
			{
			default:
				text = "【キャラクター名】's indomitable effect has worn off, and they are exhausted.";
				break;
			case eLocaleLanguage.JA:
				text = "【キャラクター名】 は不屈効果が切れて力尽きた";
				break;
			}
			break;
		case 226:
			switch (_e)
			{
			default:
				text = "【キャラクター名】 sustained Reflection damage.";
				break;
			case eLocaleLanguage.JA:
				text = "【キャラクター名】 は反射のダメージを受けた";
				break;
			}
			break;
		case 227:
			switch (_e)
			{
			default:
				text = "【キャラクター名】 sustained Rage damage.";
				break;
			case eLocaleLanguage.JA:
				text = "【キャラクター名】 は激昂のダメージを受けた";
				break;
			}
			break;
		case 228:
			switch (_e)
			{
			default:
				text = "【キャラクター名】 is daunted, and cannot act.";
				break;
			case eLocaleLanguage.JA:
				text = "【キャラクター名】 は怯んで行動できない";
				break;
			}
			break;
		case 229:
			switch (_e)
			{
			default:
				text = "【キャラクター名】 is asleep, and cannot act.";
				break;
			case eLocaleLanguage.JA:
				text = "【キャラクター名】 は眠って行動できない";
				break;
			}
			break;
		case 230:
			switch (_e)
			{
			default:
				text = "【キャラクター名】 attacked!";
				break;
			case eLocaleLanguage.JA:
				text = "【キャラクター名】 の攻撃!!!";
				break;
			}
			break;
		case 231:
			switch (_e)
			{
			default:
				text = "【キャラクター名】 is defending!";
				break;
			case eLocaleLanguage.JA:
				text = "【キャラクター名】 の防御!!!";
				break;
			}
			break;
		case 232:
			switch (_e)
			{
			default:
				text = "【キャラクター名】 used 【スキル名】!";
				break;
			case eLocaleLanguage.JA:
				text = "【キャラクター名】 の【スキル名】!!!";
				break;
			}
			break;
		case 233:
			switch (_e)
			{
			default:
				text = "Japanese";
				break;
			case eLocaleLanguage.JA:
				text = "日本語";
				break;
			}
			break;
		case 234:
			switch (_e)
			{
			default:
				text = "English";
				break;
			case eLocaleLanguage.JA:
				text = "英語";
				break;
			}
			break;
		case 235:
			switch (_e)
			{
			default:
				text = "Traditional Chinese";
				break;
			case eLocaleLanguage.JA:
				text = "繁体字";
				break;
			}
			break;
		case 236:
			switch (_e)
			{
			default:
				text = "Simplified Chinese";
				break;
			case eLocaleLanguage.JA:
				text = "簡体字";
				break;
			}
			break;
		case 237:
			switch (_e)
			{
			default:
				text = "【時】:【分】:【秒】";
				break;
			case eLocaleLanguage.JA:
				text = "【時】:【分】:【秒】";
				break;
			}
			break;
		case 238:
			switch (_e)
			{
			default:
				text = "【ジェム数】";
				break;
			case eLocaleLanguage.JA:
				text = "【ジェム数】";
				break;
			}
			break;
		case 239:
			switch (_e)
			{
			default:
				text = "Please choose a data slot to save to.";
				break;
			case eLocaleLanguage.JA:
				text = "セーブするスロットを選択してください";
				break;
			}
			break;
		case 240:
			switch (_e)
			{
			default:
				text = "Please choose a data slot to load from.";
				break;
			case eLocaleLanguage.JA:
				text = "ロードするスロットを選択してください";
				break;
			}
			break;
		case 241:
			switch (_e)
			{
			default:
				text = "Okay to overwrite this?";
				break;
			case eLocaleLanguage.JA:
				text = "に上書きしてもよろしいですか？";
				break;
			}
			break;
		case 242:
			switch (_e)
			{
			default:
				text = "Okay to load this?";
				break;
			case eLocaleLanguage.JA:
				text = "をロードしてもよろしいですか？";
				break;
			}
			break;
		case 243:
			switch (_e)
			{
			default:
				text = "Overwrite";
				break;
			case eLocaleLanguage.JA:
				text = "上書き";
				break;
			}
			break;
		case 244:
			switch (_e)
			{
			default:
				text = "Load";
				break;
			case eLocaleLanguage.JA:
				text = "ロード";
				break;
			}
			break;
		case 245:
			switch (_e)
			{
			default:
				text = "Auto-save Slot";
				break;
			case eLocaleLanguage.JA:
				text = "オートセーブスロット";
				break;
			}
			break;
		case 246:
			switch (_e)
			{
			default:
				text = "Slot 1";
				break;
			case eLocaleLanguage.JA:
				text = "セーブスロット１";
				break;
			}
			break;
		case 247:
			switch (_e)
			{
			default:
				text = "Slot 2";
				break;
			case eLocaleLanguage.JA:
				text = "セーブスロット２";
				break;
			}
			break;
		case 248:
			switch (_e)
			{
			default:
				text = "Slot 3";
				break;
			case eLocaleLanguage.JA:
				text = "セーブスロット３";
				break;
			}
			break;
		case 249:
			switch (_e)
			{
			default:
				text = "Cancel";
				break;
			case eLocaleLanguage.JA:
				text = "キャンセル";
				break;
			}
			break;
		case 250:
			switch (_e)
			{
			default:
				text = "【キャラクター名】 learned a new skill!";
				break;
			case eLocaleLanguage.JA:
				text = "【キャラクター名】 が新しいスキルを習得！";
				break;
			}
			break;
		case 251:
			switch (_e)
			{
			default:
				text = "【キャラクター名】's Carmina slots were increased!";
				break;
			case eLocaleLanguage.JA:
				text = "【キャラクター名】 のカルミナスロットが増えました！";
				break;
			}
			break;
		case 252:
			switch (_e)
			{
			default:
				text = "+【金額】";
				break;
			case eLocaleLanguage.JA:
				text = "+【金額】";
				break;
			}
			break;
		case 253:
			switch (_e)
			{
			default:
				text = "+【ジェム数】";
				break;
			case eLocaleLanguage.JA:
				text = "+【ジェム数】";
				break;
			}
			break;
		case 254:
			switch (_e)
			{
			default:
				text = "×【個数】";
				break;
			case eLocaleLanguage.JA:
				text = "×【個数】";
				break;
			}
			break;
		case 255:
			switch (_e)
			{
			default:
				text = "Lv.【レベル】";
				break;
			case eLocaleLanguage.JA:
				text = "Lv.【レベル】";
				break;
			}
			break;
		case 256:
			switch (_e)
			{
			default:
				text = "+【経験値】";
				break;
			case eLocaleLanguage.JA:
				text = "+【経験値】";
				break;
			}
			break;
		case 257:
			switch (_e)
			{
			default:
				text = "Okay to retreat from battle?\n*If you fail, you cannot retreat until the next turn.";
				break;
			case eLocaleLanguage.JA:
				text = "戦闘から逃げてもよろしいですか？\n※失敗した場合は次のターンまで逃げることが出来ません";
				break;
			}
			break;
		case 258:
			switch (_e)
			{
			default:
				text = "Retreat";
				break;
			case eLocaleLanguage.JA:
				text = "逃げる";
				break;
			}
			break;
		case 259:
			switch (_e)
			{
			default:
				text = "Cancel";
				break;
			case eLocaleLanguage.JA:
				text = "キャンセル";
				break;
			}
			break;
		case 260:
			switch (_e)
			{
			default:
				text = "Retreated from battle!";
				break;
			case eLocaleLanguage.JA:
				text = "戦闘から逃げた！";
				break;
			}
			break;
		case 261:
			switch (_e)
			{
			default:
				text = "Couldn't retreat!";
				break;
			case eLocaleLanguage.JA:
				text = "逃げられなかった！";
				break;
			}
			break;
		case 262:
			switch (_e)
			{
			default:
				text = "You can't retreat from this battle!";
				break;
			case eLocaleLanguage.JA:
				text = "この戦闘からは逃げられない！";
				break;
			}
			break;
		case 263:
			switch (_e)
			{
			default:
				text = "OK";
				break;
			case eLocaleLanguage.JA:
				text = "OK";
				break;
			}
			break;
		case 264:
			switch (_e)
			{
			default:
				text = "You can't retreat until the next turn.";
				break;
			case eLocaleLanguage.JA:
				text = "次のターンまで逃げることが出来ません";
				break;
			}
			break;
		case 265:
			switch (_e)
			{
			default:
				text = "OK";
				break;
			case eLocaleLanguage.JA:
				text = "OK";
				break;
			}
			break;
		case 266:
			switch (_e)
			{
			default:
				text = "Save to 【スロット】?";
				break;
			case eLocaleLanguage.JA:
				text = "【スロット】 にセーブしますか？";
				break;
			}
			break;
		case 267:
			switch (_e)
			{
			default:
				text = "No saved data exists.";
				break;
			case eLocaleLanguage.JA:
				text = "セーブデータが存在しません";
				break;
			}
			break;
		case 268:
			switch (_e)
			{
			default:
				text = "Save";
				break;
			case eLocaleLanguage.JA:
				text = "セーブする";
				break;
			}
			break;
		case 269:
			switch (_e)
			{
			default:
				text = "Cancel";
				break;
			case eLocaleLanguage.JA:
				text = "キャンセル";
				break;
			}
			break;
		case 270:
			switch (_e)
			{
			default:
				text = "OK";
				break;
			case eLocaleLanguage.JA:
				text = "OK";
				break;
			}
			break;
		case 271:
			switch (_e)
			{
			default:
				text = "Situation";
				break;
			case eLocaleLanguage.JA:
				text = "戦況";
				break;
			}
			break;
		case 272:
			switch (_e)
			{
			default:
				text = "Price";
				break;
			case eLocaleLanguage.JA:
				text = "価格";
				break;
			}
			break;
		case 273:
			switch (_e)
			{
			default:
				text = "OK";
				break;
			case eLocaleLanguage.JA:
				text = "OK";
				break;
			}
			break;
		case 274:
			switch (_e)
			{
			default:
				text = "Purchase";
				break;
			case eLocaleLanguage.JA:
				text = "購入";
				break;
			}
			break;
		case 275:
			switch (_e)
			{
			default:
				text = "Sell";
				break;
			case eLocaleLanguage.JA:
				text = "売却";
				break;
			}
			break;
		case 276:
			switch (_e)
			{
			default:
				text = "Owned: 【所持数】";
				break;
			case eLocaleLanguage.JA:
				text = "所持数　【所持数】";
				break;
			}
			break;
		case 277:
			switch (_e)
			{
			default:
				text = "You can't purchase this.\nYou don't have enough money.";
				break;
			case eLocaleLanguage.JA:
				text = "所持金が足りないので購入できません";
				break;
			}
			break;
		case 278:
			switch (_e)
			{
			default:
				text = "You can't carry any more 【装備】.\nTo make this purchase,\nplease reduce the 【装備】 you have.";
				break;
			case eLocaleLanguage.JA:
				text = "【装備】の所持数が最大になっています\n購入するには【装備】を減らしてください";
				break;
			}
			break;
		case 279:
			switch (_e)
			{
			default:
				text = "You can't carry any more of this treasure.";
				break;
			case eLocaleLanguage.JA:
				text = "この秘宝をこれ以上所持することはできません";
				break;
			}
			break;
		case 280:
			switch (_e)
			{
			default:
				text = "Purchase";
				break;
			case eLocaleLanguage.JA:
				text = "購入";
				break;
			}
			break;
		case 281:
			switch (_e)
			{
			default:
				text = "Sell";
				break;
			case eLocaleLanguage.JA:
				text = "売却";
				break;
			}
			break;
		case 282:
			switch (_e)
			{
			default:
				text = "【名前】　Owned: 【所持数】";
				break;
			case eLocaleLanguage.JA:
				text = "【名前】　所持数【所持数】個";
				break;
			}
			break;
		case 283:
			switch (_e)
			{
			default:
				text = "【アイテム名】 x 【個数】";
				break;
			case eLocaleLanguage.JA:
				text = "【アイテム名】　【個数】個";
				break;
			}
			break;
		case 284:
			switch (_e)
			{
			default:
				text = "Purchase this?";
				break;
			case eLocaleLanguage.JA:
				text = "を購入しますか？";
				break;
			}
			break;
		case 285:
			switch (_e)
			{
			default:
				text = "Purchase";
				break;
			case eLocaleLanguage.JA:
				text = "購入";
				break;
			}
			break;
		case 286:
			switch (_e)
			{
			default:
				text = "Sell";
				break;
			case eLocaleLanguage.JA:
				text = "売却";
				break;
			}
			break;
		case 287:
			switch (_e)
			{
			default:
				text = "Sell this?";
				break;
			case eLocaleLanguage.JA:
				text = "を売却しますか？";
				break;
			}
			break;
		case 288:
			switch (_e)
			{
			default:
				text = "(+【上昇値】)";
				break;
			case eLocaleLanguage.JA:
				text = "(+【上昇値】)";
				break;
			}
			break;
		case 289:
			switch (_e)
			{
			default:
				text = "【現在の経験値】 / 【必要経験値】";
				break;
			case eLocaleLanguage.JA:
				text = "【現在の経験値】 / 【必要経験値】";
				break;
			}
			break;
		case 290:
			switch (_e)
			{
			default:
				text = "Cancel";
				break;
			case eLocaleLanguage.JA:
				text = "キャンセル";
				break;
			}
			break;
		case 291:
			switch (_e)
			{
			default:
				text = "To the Title";
				break;
			case eLocaleLanguage.JA:
				text = "タイトルに戻る";
				break;
			}
			break;
		case 292:
			switch (_e)
			{
			default:
				text = "Retry";
				break;
			case eLocaleLanguage.JA:
				text = "やり直す";
				break;
			}
			break;
		case 293:
			switch (_e)
			{
			default:
				text = "Revive";
				break;
			case eLocaleLanguage.JA:
				text = "復活する";
				break;
			}
			break;
		case 294:
			switch (_e)
			{
			default:
				text = "Okay to return to the title screen?";
				break;
			case eLocaleLanguage.JA:
				text = "タイトル画面に戻ってもよろしいですか？";
				break;
			}
			break;
		case 295:
			switch (_e)
			{
			default:
				text = "To the Title";
				break;
			case eLocaleLanguage.JA:
				text = "タイトルに戻る";
				break;
			}
			break;
		case 296:
			switch (_e)
			{
			default:
				text = "Okay to restart the battle from the beginning?";
				break;
			case eLocaleLanguage.JA:
				text = "最初から戦闘をやり直してもよろしいですか？";
				break;
			}
			break;
		case 297:
			switch (_e)
			{
			default:
				text = "Retry";
				break;
			case eLocaleLanguage.JA:
				text = "やり直す";
				break;
			}
			break;
		case 298:
			switch (_e)
			{
			default:
				text = "Okay to use in-app points to revive members?";
				break;
			case eLocaleLanguage.JA:
				text = "課金ポイントを消費して復活してもよろしいですか？";
				break;
			}
			break;
		case 299:
			switch (_e)
			{
			default:
				text = "Revive";
				break;
			case eLocaleLanguage.JA:
				text = "復活する";
				break;
			}
			break;
		case 300:
			switch (_e)
			{
			default:
				text = "Cancel";
				break;
			case eLocaleLanguage.JA:
				text = "キャンセル";
				break;
			}
			break;
		case 301:
			switch (_e)
			{
			default:
				text = "Game";
				break;
			case eLocaleLanguage.JA:
				text = "ゲーム";
				break;
			}
			break;
		case 302:
			switch (_e)
			{
			default:
				text = "Others";
				break;
			case eLocaleLanguage.JA:
				text = "その他";
				break;
			}
			break;
		case 303:
			switch (_e)
			{
			default:
				text = "Defend";
				break;
			case eLocaleLanguage.JA:
				text = "防御";
				break;
			}
			break;
		case 304:
			switch (_e)
			{
			default:
				text = "Game Settings";
				break;
			case eLocaleLanguage.JA:
				text = "ゲームの設定";
				break;
			}
			break;
		case 305:
			switch (_e)
			{
			default:
				text = "Other Settings";
				break;
			case eLocaleLanguage.JA:
				text = "その他の設定";
				break;
			}
			break;
		case 306:
			switch (_e)
			{
			default:
				text = "Attack";
				break;
			case eLocaleLanguage.JA:
				text = "攻撃";
				break;
			}
			break;
		case 307:
			switch (_e)
			{
			default:
				text = "Volume Settings";
				break;
			case eLocaleLanguage.JA:
				text = "音量設定";
				break;
			}
			break;
		case 308:
			switch (_e)
			{
			default:
				text = "BGM";
				break;
			case eLocaleLanguage.JA:
				text = "BGM";
				break;
			}
			break;
		case 309:
			switch (_e)
			{
			default:
				text = "SE";
				break;
			case eLocaleLanguage.JA:
				text = "SE";
				break;
			}
			break;
		case 310:
			switch (_e)
			{
			default:
				text = "Mute";
				break;
			case eLocaleLanguage.JA:
				text = "ミュート";
				break;
			}
			break;
		case 311:
			switch (_e)
			{
			default:
				text = "On";
				break;
			case eLocaleLanguage.JA:
				text = "ON";
				break;
			}
			break;
		case 312:
			switch (_e)
			{
			default:
				text = "Off";
				break;
			case eLocaleLanguage.JA:
				text = "OFF";
				break;
			}
			break;
		case 313:
			switch (_e)
			{
			default:
				text = "【音量】%";
				break;
			case eLocaleLanguage.JA:
				text = "【音量】%";
				break;
			}
			break;
		case 314:
			switch (_e)
			{
			default:
				text = "Conversation Settings";
				break;
			case eLocaleLanguage.JA:
				text = "会話設定";
				break;
			}
			break;
		case 315:
			switch (_e)
			{
			default:
				text = "Conversation Speed";
				break;
			case eLocaleLanguage.JA:
				text = "会話速度";
				break;
			}
			break;
		case 316:
			switch (_e)
			{
			default:
				text = "Fast";
				break;
			case eLocaleLanguage.JA:
				text = "速い";
				break;
			}
			break;
		case 317:
			switch (_e)
			{
			default:
				text = "Normal";
				break;
			case eLocaleLanguage.JA:
				text = "普通";
				break;
			}
			break;
		case 318:
			switch (_e)
			{
			default:
				text = "Slow";
				break;
			case eLocaleLanguage.JA:
				text = "遅い";
				break;
			}
			break;
		case 319:
			switch (_e)
			{
			default:
				text = "Control Settings";
				break;
			case eLocaleLanguage.JA:
				text = "操作設定";
				break;
			}
			break;
		case 320:
			switch (_e)
			{
			default:
				text = "Control Method";
				break;
			case eLocaleLanguage.JA:
				text = "操作方法";
				break;
			}
			break;
		case 321:
			switch (_e)
			{
			default:
				text = "Pad Controls";
				break;
			case eLocaleLanguage.JA:
				text = "パッド操作";
				break;
			}
			break;
		case 322:
			switch (_e)
			{
			default:
				text = "Touch Controls";
				break;
			case eLocaleLanguage.JA:
				text = "タッチ操作";
				break;
			}
			break;
		case 323:
			switch (_e)
			{
			default:
				text = "Fixed";
				break;
			case eLocaleLanguage.JA:
				text = "固定";
				break;
			}
			break;
		case 324:
			switch (_e)
			{
			default:
				text = "Floating";
				break;
			case eLocaleLanguage.JA:
				text = "浮動";
				break;
			}
			break;
		case 325:
			switch (_e)
			{
			default:
				text = "Hold Down";
				break;
			case eLocaleLanguage.JA:
				text = "押しっぱなし";
				break;
			}
			break;
		case 326:
			switch (_e)
			{
			default:
				text = "Select";
				break;
			case eLocaleLanguage.JA:
				text = "クリック";
				break;
			}
			break;
		case 327:
			switch (_e)
			{
			default:
				text = "Pad Controls";
				break;
			case eLocaleLanguage.JA:
				text = "パッド操作";
				break;
			}
			break;
		case 328:
			switch (_e)
			{
			default:
				text = "Touch Controls";
				break;
			case eLocaleLanguage.JA:
				text = "タッチ操作";
				break;
			}
			break;
		case 329:
			switch (_e)
			{
			default:
				text = "UI Settings";
				break;
			case eLocaleLanguage.JA:
				text = "UI設定";
				break;
			}
			break;
		case 330:
			switch (_e)
			{
			default:
				text = "Mini Map Transparency";
				break;
			case eLocaleLanguage.JA:
				text = "ミニマップ透明度";
				break;
			}
			break;
		case 331:
			switch (_e)
			{
			default:
				text = "【透明度】%";
				break;
			case eLocaleLanguage.JA:
				text = "【透明度】%";
				break;
			}
			break;
		case 332:
			switch (_e)
			{
			default:
				text = "Pad Transparency";
				break;
			case eLocaleLanguage.JA:
				text = "パッド透明度";
				break;
			}
			break;
		case 333:
			switch (_e)
			{
			default:
				text = "【透明度】%";
				break;
			case eLocaleLanguage.JA:
				text = "【透明度】%";
				break;
			}
			break;
		case 334:
			switch (_e)
			{
			default:
				text = "To the Title";
				break;
			case eLocaleLanguage.JA:
				text = "タイトル画面に戻る";
				break;
			}
			break;
		case 335:
			switch (_e)
			{
			default:
				text = "To the Title";
				break;
			case eLocaleLanguage.JA:
				text = "タイトルへ";
				break;
			}
			break;
		case 336:
			switch (_e)
			{
			default:
				text = "Version 【バージョン】";
				break;
			case eLocaleLanguage.JA:
				text = "Version 【バージョン】";
				break;
			}
			break;
		case 337:
			switch (_e)
			{
			default:
				text = "【時間】";
				break;
			case eLocaleLanguage.JA:
				text = "【時間】";
				break;
			}
			break;
		case 338:
			switch (_e)
			{
			default:
				text = "Change";
				break;
			case eLocaleLanguage.JA:
				text = "切り替え";
				break;
			}
			break;
		case 339:
			switch (_e)
			{
			default:
				text = "Return to the title?\nData will be saved automatically.\nYou can continue the game from\nContinue on the title screen.";
				break;
			case eLocaleLanguage.JA:
				text = "タイトル画面に戻りますか？\n※自動保存されます。\nタイトルの「再開」より再開できます。";
				break;
			}
			break;
		case 340:
			switch (_e)
			{
			default:
				text = "To the Title";
				break;
			case eLocaleLanguage.JA:
				text = "タイトルに戻る";
				break;
			}
			break;
		case 341:
			switch (_e)
			{
			default:
				text = "Cancel";
				break;
			case eLocaleLanguage.JA:
				text = "キャンセル";
				break;
			}
			break;
		case 342:
			switch (_e)
			{
			default:
				text = "Critical";
				break;
			case eLocaleLanguage.JA:
				text = "クリティカル";
				break;
			}
			break;
		case 343:
			switch (_e)
			{
			default:
				text = "Miss";
				break;
			case eLocaleLanguage.JA:
				text = "ミス";
				break;
			}
			break;
		case 344:
			switch (_e)
			{
			default:
				text = "Small";
				break;
			case eLocaleLanguage.JA:
				text = "小";
				break;
			}
			break;
		case 345:
			switch (_e)
			{
			default:
				text = "Medium";
				break;
			case eLocaleLanguage.JA:
				text = "中";
				break;
			}
			break;
		case 346:
			switch (_e)
			{
			default:
				text = "Large";
				break;
			case eLocaleLanguage.JA:
				text = "大";
				break;
			}
			break;
		case 347:
			switch (_e)
			{
			default:
				text = "Characters";
				break;
			case eLocaleLanguage.JA:
				text = "キャラクター";
				break;
			}
			break;
		case 348:
			switch (_e)
			{
			default:
				text = "Items";
				break;
			case eLocaleLanguage.JA:
				text = "アイテム";
				break;
			}
			break;
		case 349:
			switch (_e)
			{
			default:
				text = "Formations";
				break;
			case eLocaleLanguage.JA:
				text = "編成";
				break;
			}
			break;
		case 350:
			switch (_e)
			{
			default:
				text = "Quests";
				break;
			case eLocaleLanguage.JA:
				text = "クエスト";
				break;
			}
			break;
		case 351:
			switch (_e)
			{
			default:
				text = "Leave";
				break;
			case eLocaleLanguage.JA:
				text = "脱出";
				break;
			}
			break;
		case 352:
			switch (_e)
			{
			default:
				text = "System";
				break;
			case eLocaleLanguage.JA:
				text = "システム";
				break;
			}
			break;
		case 353:
			switch (_e)
			{
			default:
				text = "Additional\nContent";
				break;
			case eLocaleLanguage.JA:
				text = "追加\nコンテンツ";
				break;
			}
			break;
		case 354:
			switch (_e)
			{
			default:
				text = "Help";
				break;
			case eLocaleLanguage.JA:
				text = "ヘルプ";
				break;
			}
			break;
		case 355:
			switch (_e)
			{
			default:
				text = "Move";
				break;
			case eLocaleLanguage.JA:
				text = "移動";
				break;
			}
			break;
		case 356:
			switch (_e)
			{
			default:
				text = "Menu";
				break;
			case eLocaleLanguage.JA:
				text = "メニュー";
				break;
			}
			break;
		case 357:
			switch (_e)
			{
			default:
				text = "Carmina";
				break;
			case eLocaleLanguage.JA:
				text = "ｶﾙﾐﾅ";
				break;
			}
			break;
		case 358:
			switch (_e)
			{
			default:
				text = "You can't change equipment right now.";
				break;
			case eLocaleLanguage.JA:
				text = "現在装備を変更することができません";
				break;
			}
			break;
		case 359:
			switch (_e)
			{
			default:
				text = "OK";
				break;
			case eLocaleLanguage.JA:
				text = "OK";
				break;
			}
			break;
		case 360:
			switch (_e)
			{
			default:
				text = "Is this formation okay?";
				break;
			case eLocaleLanguage.JA:
				text = "編成を確定してもよろしいですか？";
				break;
			}
			break;
		case 361:
			switch (_e)
			{
			default:
				text = "Confirm";
				break;
			case eLocaleLanguage.JA:
				text = "確定する";
				break;
			}
			break;
		case 362:
			switch (_e)
			{
			default:
				text = "Cancel";
				break;
			case eLocaleLanguage.JA:
				text = "キャンセル";
				break;
			}
			break;
		case 363:
			switch (_e)
			{
			default:
				text = "You need at least one character in the party.";
				break;
			case eLocaleLanguage.JA:
				text = "必ず１人以上編成されている必要があります";
				break;
			}
			break;
		case 364:
			switch (_e)
			{
			default:
				text = "Element";
				break;
			case eLocaleLanguage.JA:
				text = "属性";
				break;
			}
			break;
		case 365:
			switch (_e)
			{
			default:
				text = "Power";
				break;
			case eLocaleLanguage.JA:
				text = "威力";
				break;
			}
			break;
		case 366:
			switch (_e)
			{
			default:
				text = "Target";
				break;
			case eLocaleLanguage.JA:
				text = "対象";
				break;
			}
			break;
		case 367:
			switch (_e)
			{
			default:
				text = "Range";
				break;
			case eLocaleLanguage.JA:
				text = "範囲";
				break;
			}
			break;
		case 368:
			switch (_e)
			{
			default:
				text = "Attack Skill";
				break;
			case eLocaleLanguage.JA:
				text = "攻撃スキル";
				break;
			}
			break;
		case 369:
			switch (_e)
			{
			default:
				text = "Recovery Skill";
				break;
			case eLocaleLanguage.JA:
				text = "回復スキル";
				break;
			}
			break;
		case 370:
			switch (_e)
			{
			default:
				text = "Revival Skill";
				break;
			case eLocaleLanguage.JA:
				text = "蘇生スキル";
				break;
			}
			break;
		case 371:
			switch (_e)
			{
			default:
				text = "Healing Skill";
				break;
			case eLocaleLanguage.JA:
				text = "治療スキル";
				break;
			}
			break;
		case 372:
			switch (_e)
			{
			default:
				text = "Obstruction Skill";
				break;
			case eLocaleLanguage.JA:
				text = "妨害スキル";
				break;
			}
			break;
		case 373:
			switch (_e)
			{
			default:
				text = "Release Skill";
				break;
			case eLocaleLanguage.JA:
				text = "解除スキル";
				break;
			}
			break;
		case 374:
			switch (_e)
			{
			default:
				text = "Support Skill";
				break;
			case eLocaleLanguage.JA:
				text = "支援スキル";
				break;
			}
			break;
		case 375:
			switch (_e)
			{
			default:
				text = "Others";
				break;
			case eLocaleLanguage.JA:
				text = "その他";
				break;
			}
			break;
		case 376:
			switch (_e)
			{
			default:
				text = "【威力】×【打数】";
				break;
			case eLocaleLanguage.JA:
				text = "【威力】×【打数】";
				break;
			}
			break;
		case 377:
			switch (_e)
			{
			default:
				text = "Self";
				break;
			case eLocaleLanguage.JA:
				text = "自分";
				break;
			}
			break;
		case 378:
			switch (_e)
			{
			default:
				text = "Ally";
				break;
			case eLocaleLanguage.JA:
				text = "味方";
				break;
			}
			break;
		case 379:
			switch (_e)
			{
			default:
				text = "Enemy";
				break;
			case eLocaleLanguage.JA:
				text = "敵";
				break;
			}
			break;
		case 380:
			switch (_e)
			{
			default:
				text = "Single";
				break;
			case eLocaleLanguage.JA:
				text = "単体";
				break;
			}
			break;
		case 381:
			switch (_e)
			{
			default:
				text = "All";
				break;
			case eLocaleLanguage.JA:
				text = "全体";
				break;
			}
			break;
		case 382:
			switch (_e)
			{
			default:
				text = "Individual";
				break;
			case eLocaleLanguage.JA:
				text = "固有効果";
				break;
			}
			break;
		case 383:
			switch (_e)
			{
			default:
				text = "Bonus";
				break;
			case eLocaleLanguage.JA:
				text = "強化効果";
				break;
			}
			break;
		case 384:
			switch (_e)
			{
			default:
				text = "Equippable Characters";
				break;
			case eLocaleLanguage.JA:
				text = "装備可能なキャラ";
				break;
			}
			break;
		case 385:
			switch (_e)
			{
			default:
				text = "Open";
				break;
			case eLocaleLanguage.JA:
				text = "未達成";
				break;
			}
			break;
		case 386:
			switch (_e)
			{
			default:
				text = "Achieved";
				break;
			case eLocaleLanguage.JA:
				text = "達成済み";
				break;
			}
			break;
		case 387:
			switch (_e)
			{
			default:
				text = "Completed";
				break;
			case eLocaleLanguage.JA:
				text = "受取済み";
				break;
			}
			break;
		case 388:
			switch (_e)
			{
			default:
				text = "No.【番号】 【クエスト名】";
				break;
			case eLocaleLanguage.JA:
				text = "No.【番号】 【クエスト名】";
				break;
			}
			break;
		case 389:
			switch (_e)
			{
			default:
				text = "Info";
				break;
			case eLocaleLanguage.JA:
				text = "info";
				break;
			}
			break;
		case 390:
			switch (_e)
			{
			default:
				text = "Quest unlocked!";
				break;
			case eLocaleLanguage.JA:
				text = "クエストが解放されました";
				break;
			}
			break;
		case 391:
			switch (_e)
			{
			default:
				text = "Quest achieved!";
				break;
			case eLocaleLanguage.JA:
				text = "クエストが達成されました";
				break;
			}
			break;
		case 392:
			switch (_e)
			{
			default:
				text = "EULA and Privacy Policy";
				break;
			case eLocaleLanguage.JA:
				text = "EULAおよびﾌﾟﾗｲﾊﾞｼｰﾎﾟﾘｼｰ";
				break;
			}
			break;
		case 393:
			switch (_e)
			{
			default:
				text = "Drop Item";
				break;
			case eLocaleLanguage.JA:
				text = "ドロップアイテム";
				break;
			}
			break;
		case 394:
			switch (_e)
			{
			default:
				text = "Special";
				break;
			case eLocaleLanguage.JA:
				text = "名産品";
				break;
			}
			break;
		case 395:
			switch (_e)
			{
			default:
				text = "Open";
				break;
			case eLocaleLanguage.JA:
				text = "表示";
				break;
			}
			break;
		case 396:
			switch (_e)
			{
			default:
				text = "This app contains in-app purchases.\nHowever, you can play to the end of the game without making any purchases.\n\nTo play this game, you must agree to\nthe End User License Agreement (EULA).";
				break;
			case eLocaleLanguage.JA:
				text = "このアプリには追加課金要素が含まれていますが、\n追加課金なしでも、本編を最後までプレイできます。\n\nこのゲームをプレイするには、エンドユーザライセンス同意書\n（EULA）への同意が必要です。";
				break;
			}
			break;
		case 397:
			switch (_e)
			{
			default:
				text = "■EULA and Privacy Policy Ver.【数値】";
				break;
			case eLocaleLanguage.JA:
				text = "■EULAおよびプライバシーポリシー Ver.【数値】";
				break;
			}
			break;
		case 398:
			switch (_e)
			{
			default:
				text = "You can check the EULA and Privacy Policy from the Settings.";
				break;
			case eLocaleLanguage.JA:
				text = "※EULAおよびプライバシーポリシーは設定からいつでも確認できます。";
				break;
			}
			break;
		case 399:
			switch (_e)
			{
			default:
				text = "Agree";
				break;
			case eLocaleLanguage.JA:
				text = "同意する";
				break;
			}
			break;
		case 400:
			switch (_e)
			{
			default:
				text = "Don't Agree";
				break;
			case eLocaleLanguage.JA:
				text = "同意しない";
				break;
			}
			break;
		case 401:
			switch (_e)
			{
			default:
				text = "Contact";
				break;
			case eLocaleLanguage.JA:
				text = "お問い合わせ";
				break;
			}
			break;
		case 402:
			switch (_e)
			{
			default:
				text = "Open";
				break;
			case eLocaleLanguage.JA:
				text = "表示";
				break;
			}
			break;
		case 403:
			switch (_e)
			{
			default:
				text = "Review";
				break;
			case eLocaleLanguage.JA:
				text = "レビュー";
				break;
			}
			break;
		case 404:
			switch (_e)
			{
			default:
				text = "Write a Review";
				break;
			case eLocaleLanguage.JA:
				text = "レビューを書く";
				break;
			}
			break;
		case 405:
			switch (_e)
			{
			default:
				text = "EVA";
				break;
			case eLocaleLanguage.JA:
				text = "回避率";
				break;
			}
			break;
		case 406:
			switch (_e)
			{
			default:
				text = "Not enough SP!";
				break;
			case eLocaleLanguage.JA:
				text = "SP不足！";
				break;
			}
			break;
		case 407:
			switch (_e)
			{
			default:
				text = "Individual\nPassive";
				break;
			case eLocaleLanguage.JA:
				text = "固有\nパッシブ";
				break;
			}
			break;
		case 408:
			switch (_e)
			{
			default:
				text = "Carmina\nSlot 【番号】";
				break;
			case eLocaleLanguage.JA:
				text = "カルミナ\nスロット【番号】";
				break;
			}
			break;
		case 409:
			switch (_e)
			{
			default:
				text = "【キャラクター名】 learned new Carmina!";
				break;
			case eLocaleLanguage.JA:
				text = "【キャラクター名】 が新しいカルミナを習得！";
				break;
			}
			break;
		case 410:
			switch (_e)
			{
			default:
				text = "Okay to close the save screen?";
				break;
			case eLocaleLanguage.JA:
				text = "セーブ画面を閉じてもよろしいですか？";
				break;
			}
			break;
		case 411:
			switch (_e)
			{
			default:
				text = "Close";
				break;
			case eLocaleLanguage.JA:
				text = "閉じる";
				break;
			}
			break;
		case 412:
			switch (_e)
			{
			default:
				text = "Cancel";
				break;
			case eLocaleLanguage.JA:
				text = "キャンセル";
				break;
			}
			break;
		case 413:
			switch (_e)
			{
			default:
				text = "Okay to return to the title?";
				break;
			case eLocaleLanguage.JA:
				text = "タイトル画面へ戻ってもよろしいですか？";
				break;
			}
			break;
		case 414:
			switch (_e)
			{
			default:
				text = "To the Title";
				break;
			case eLocaleLanguage.JA:
				text = "タイトルへ戻る";
				break;
			}
			break;
		case 415:
			switch (_e)
			{
			default:
				text = "Cancel";
				break;
			case eLocaleLanguage.JA:
				text = "キャンセル";
				break;
			}
			break;
		case 416:
			switch (_e)
			{
			default:
				text = "(【減少値】)";
				break;
			case eLocaleLanguage.JA:
				text = "(【減少値】)";
				break;
			}
			break;
		case 417:
			switch (_e)
			{
			default:
				text = "Remove Equipment";
				break;
			case eLocaleLanguage.JA:
				text = "装備を外す";
				break;
			}
			break;
		case 418:
			switch (_e)
			{
			default:
				text = "【お金】G gained.";
				break;
			case eLocaleLanguage.JA:
				text = "【お金】Gを獲得した";
				break;
			}
			break;
		case 419:
			switch (_e)
			{
			default:
				text = "(【種類】) 【秘宝】×【個数】 gained.";
				break;
			case eLocaleLanguage.JA:
				text = "『【種類】』【秘宝】×【個数】を獲得した";
				break;
			}
			break;
		case 420:
			switch (_e)
			{
			default:
				text = "(【種類】) 【装備】 gained.";
				break;
			case eLocaleLanguage.JA:
				text = "『【種類】』【装備】を獲得した";
				break;
			}
			break;
		case 421:
			switch (_e)
			{
			default:
				text = "Nothing in this.";
				break;
			case eLocaleLanguage.JA:
				text = "何も入っていなかった";
				break;
			}
			break;
		case 422:
			switch (_e)
			{
			default:
				text = "OK";
				break;
			case eLocaleLanguage.JA:
				text = "OK";
				break;
			}
			break;
		case 423:
			switch (_e)
			{
			default:
				text = "【金額】G";
				break;
			case eLocaleLanguage.JA:
				text = "【金額】G";
				break;
			}
			break;
		case 424:
			switch (_e)
			{
			default:
				text = "Purchase 【数値】 of this?";
				break;
			case eLocaleLanguage.JA:
				text = "を【数値】個購入しますか？";
				break;
			}
			break;
		case 425:
			switch (_e)
			{
			default:
				text = "Sell 【数値】 of this?";
				break;
			case eLocaleLanguage.JA:
				text = "を【数値】個売却しますか？";
				break;
			}
			break;
		case 426:
			switch (_e)
			{
			default:
				text = "Leave 【マップ名】?";
				break;
			case eLocaleLanguage.JA:
				text = "【マップ名】から脱出しますか？";
				break;
			}
			break;
		case 427:
			switch (_e)
			{
			default:
				text = "Leave";
				break;
			case eLocaleLanguage.JA:
				text = "脱出する";
				break;
			}
			break;
		case 428:
			switch (_e)
			{
			default:
				text = "Cancel";
				break;
			case eLocaleLanguage.JA:
				text = "キャンセル";
				break;
			}
			break;
		case 429:
			switch (_e)
			{
			default:
				text = "Please select a location to move to.";
				break;
			case eLocaleLanguage.JA:
				text = "移動先を選択してください";
				break;
			}
			break;
		case 430:
			switch (_e)
			{
			default:
				text = "Move to 【マップ名】?";
				break;
			case eLocaleLanguage.JA:
				text = "【マップ名】へと移動しますか？";
				break;
			}
			break;
		case 431:
			switch (_e)
			{
			default:
				text = "Move";
				break;
			case eLocaleLanguage.JA:
				text = "移動する";
				break;
			}
			break;
		case 432:
			switch (_e)
			{
			default:
				text = "Cancel";
				break;
			case eLocaleLanguage.JA:
				text = "キャンセル";
				break;
			}
			break;
		case 433:
			switch (_e)
			{
			default:
				text = "Battles ～Basics～";
				break;
			case eLocaleLanguage.JA:
				text = "戦闘～基本編～";
				break;
			}
			break;
		case 434:
			switch (_e)
			{
			default:
				// This page says battle speed goes up to 3x and that a failed retreat can't be
				// retried in the same turn; these numbers and rules are plain text in both
				// branches.
				text = "【Action Order】\nBattles take place in turns.\nIssue commands for all characters in advance, and then characters act in order of agility (highest first).\n\nWhen a character is in a defensive stance or using certain skills triggered at the beginning of a turn, etc., that character may move first, irrespective of agility.\n\n【Skills and the SP Gauge】\nEach turn, characters' SP recovers based on their 'SP recovery'.\n\n【Retreat】\nBy selecting the icon at the top-left of the screen, you can try to retreat from a battle.\nIf the retreat is not successful, you cannot try again during the same turn.\n\nThe larger the difference in fighting ability between the allies and the enemies, the easier it is to retreat.\n\n【Auto Battle】\nBy selecting the Auto icon at the top-left of the screen, characters will fight automatically.\nThey will use actions appropriate to the situation, but against strong enemies, it may be better to control them manually.\n\n【Battle Speed】\nBy selecting the Speed icon at the top-left of the screen, you can adjust the speed of the battle, up to 3x.\n\nThe setting will be maintained even at the end of each battle.\n\n【Situation】\nFrom the Situation icon at the top-left of the screen, you can check characters' details, such as attack and defense strength, abnormal states, etc.\nMake use of it when you want to know details of how the battle is going.";
				break;
			case eLocaleLanguage.JA:
				text = "【行動順】\n戦闘はターン制となり、事前に全キャラクターのコマンドを入力し、敏捷力の高いキャラクターから順に行動します。\n\n防御をした時と、一部の行動開始時に発動するスキルを使用した時は敏捷を無視して先に行動します。\n\n【スキルとSPゲージ】\n毎ターン、キャラクターの\n[SP回復]に応じてSPが回復します。\n\n【逃げる】\n画面左上の逃走アイコンを選択することで、\n戦闘からの逃走を試みることができます。\n逃走に失敗した場合、\n同一ターンで再度逃げることはできません。\n\n敵との戦力差が大きいほど逃走が容易になります。\n\n【オート戦闘】\n画面左上のオートアイコンを選択することで、\nキャラクター達が自動的に戦闘を行います。\n状況に応じて適切な行動を取りますが、\n強敵との戦闘時は手動で操作した方が良いでしょう。\n\n【倍速戦闘】\n画面左上の倍速変更アイコンを選択することで、\n戦闘中の速度を最大３倍速まで調整できます。\n\n設定は戦闘終了後も引き継がれます。\n\n【戦況】\n画面左上の戦況アイコンから、仲間の攻撃力や防御力、\n各々にかかっている状態異常などの詳細を閲覧できます。\n細かい戦況が知りたくなった時には是非活用しましょう。";
				break;
			}
			break;
		case 435:
			switch (_e)
			{
			default:
				text = "Battles ～Practical～";
				break;
			case eLocaleLanguage.JA:
				text = "戦闘～応用編～";
				break;
			}
			break;
		case 436:
			switch (_e)
			{
			default:
				// The 1.3 damage factor for a favourable element appears as text in both the
				// English and the Japanese literal, so a change to it has to be made in both.
				text = "【Elements】\nFire elements are strong against Earth elements.\nEarth elements are strong against Water elements.\nWater elements are strong against Fire elements.\n\nLight elements and shadow elements are uniformly strong.\n\nIf the element is advantageous, 1.3 times normal damage can be inflicted.\n\n【Special Tribe Effects】\nCertain weapons have Special Tribe Effects, which can inflict greater damage than normal against specific tribes.\n\nIn battle, an enemy's tribe can be checked by selecting the Situation button.\n\n【Critical States】\nAn attack may trigger a Critical state.\nCritical states occur based on each character's CRT Rate, and the amount of extra damage inflicted depends on the CRT Power.\n\nAlso, as an effect of Carmina and skills, there are special effects triggered when in a Critical state.\n\n【Preemptive Attacks】\nSome skills mention 'In a preemptive attack'. When these skills are used, the user acts at the beginning of the turn.\nWhen 'Defend' is used too, the character adopts a defensive stance at the beginning of the turn, acting even before any preemptive attacks.";
				break;
			case eLocaleLanguage.JA:
				text = "【属性の関係】\n火属性は地属性に強く、\n地属性は水属性に強く、\n水属性は火属性に強いです。\n\n光属性と闇属性は、相互共に強いです。\n\n属性が有利の場合、通常の1.3倍のダメージを与えることができます。\n\n【種族特効】\n一部の武器には、特定の種族に対して通常より多くのダメージを与えることのできる『種族特効』が付いています。\n\n敵の種族は戦闘中に[戦況ボタン]を選択することで確認できます。\n\n【クリティカル】\n攻撃時、クリティカルが発生することがあります。\nキャラクター毎の『クリ率』に応じて発生し、『クリ威力』に応じて高い倍率のダメージを与えることができます。\n\nまたカルミナやスキルの効果にて、「クリティカル時」に発生する特殊効果も存在します。\n\n【先制】\n一部の「先制で」と記載されたスキルを使用すると、\nターンの最初に行動します。\n「防御」を使用した際もターンの最初に防御を行い、先制スキルよりも優先的に行動できます。";
				break;
			}
			break;
		case 437:
			switch (_e)
			{
			default:
				text = "Effects and States";
				break;
			case eLocaleLanguage.JA:
				text = "強化弱化効果と状態異常";
				break;
			}
			break;
		case 438:
			switch (_e)
			{
			default:
				// The 15% auto-recovery and the 20% extra damage under Freezing are written into
				// both branches of this page as plain text.
				text = "【Strengthen Effects】\nStatus-strengthening effects, shown by a blue icon.\nCan be cancelled by a strengthen effect-cancelling skill.\n\n・Attack Strengthen\nIncreases attack strength for the number of turns shown on the icon.\n・Defense Strengthen\nIncreases defense strength for the number of turns shown on the icon.\n・Agility Strengthen\nIncreases agility for the number of turns shown on the icon.\n・CRT Rate Strengthen\nIncreases the probability of a Critical state being triggered for the number of turns shown on the icon.\n・Hiding\nIncreases the probability of a successful evasion for the number of turns shown on the icon.\n\n【Weaken Effects】\nStatus-weakening effects, shown by a red icon.\nCan be cancelled by a weaken effect-cancelling skill.\n\n・Attack Weaken\nDecreases attack strength for the number of turns shown on the icon.\n・Defense Weaken\nDecreases defense strength for the number of turns shown on the icon.\n・Agility Weaken\nDecreases agility for the number of turns shown on the icon.\n\n【Abnormal States】\nAbnormal states, shown by a purple icon.\nStates do not persist after the end of a battle.\n\n・Poison\nThe character sustains damage immediately after an action.\n・Silence\nAll skills become unusable.\n・Darkness\nThe probability of a miss increases.\n・Curse\nThe degree of recovery decreases.\nAlso, the character sustains damage immediately after an action.\n・Freezing\nThe character cannot evade attacks, and sustained damage increases by 20%.\nWhen allies are in a Freezing state, SP recovers by a lower amount.\n\n・Sleep\nFor the number of turns shown on the icon, the character is unable to act.\nIf damage is sustained while in a Sleep state, the state is cleared.\n\n・Flinching\nFor the number of turns shown on the icon, the character is unable to act.\n\n【Special Effects】\n・Auto-Recovery\nFor the number of turns shown on the icon, at the time of an action the character recovers by 15% of the maximum HP.\n\n・Auto-Revival\nIf the character dies during the number of turns shown on the icon, they are revived automatically.\n\n・Abnormal States Ineffective\nFor the number of turns shown on the icon, all weaken effects and abnormal states are prevented.\n\n・Invincibility\nFor the number of turns shown on the icon, all damage is made ineffective.\n\n・Shield\nFor the number of turns shown on the icon, the character is equipped with a shield that can protect against a set amount of damage.\n\n・Fighting Spirit\nFor the number of turns shown on the icon, each turn the SP recovery amount increases.\n\n・Reflection\nFor the number of turns shown on the icon, a proportion of sustained damage is reflected back on the attacker.\n\n・Eleanor's Protection\nFor the number of turns shown on the icon, damage is halved.\n\n・Provocation\nFor the number of turns shown on the icon, the probability of being targeted by the enemy increases.\n\n【Individual Effects】\nSpecial effects possessed by specific characters only.\n\n・Mind's Eye\nSkills are strengthened depending on the number of Mind's\nEyes owned, and ATK and CRT Rate increase.\nUp to 5 Mind's Eyes can be owned.\n\n・Jamming\nThe probability of a miss increases greatly.\nOnly effective against Machine enemies.";
				break;
			case eLocaleLanguage.JA:
				text = "【強化効果】\n青いアイコンで表示される、ステータス強化の効果です。\n強化効果解除スキルで解除することができます。\n\n・攻撃強化\n攻撃力がアイコンに記載されているターン数の間上昇します。\n・防御強化\n防御力がアイコンに記載されているターン数の間上昇します。\n・敏捷強化\n敏捷力がアイコンに記載されているターン数の間上昇します。\n・クリ率強化\nクリティカル発生率がアイコンに記載されているターン数の間上昇します。\n・隠密\n回避率がアイコンに記載されているターン数の間上昇します。\n\n【弱化効果】\n赤いアイコンで表示される、ステータス弱化の効果です。\n弱化解除スキルで解除することができます。\n\n・攻撃弱化\n攻撃力がアイコンに記載されているターン数の間減少します。\n・防御弱化\n防御力がアイコンに記載されているターン数の間減少します。\n・敏捷弱化\n敏捷力がアイコンに記載されているターン数の間減少します。\n\n【状態異常】\n紫のアイコンで表示される、状態異常の効果です。\n戦闘終了後は効果は継続しません。\n\n・毒\nキャラクター行動直後にダメージを受けます。\n・沈黙\n全てのスキルを使用できなくなります。\n・暗闇\nミス発生率が上昇します。\n・呪い\n回復時の回復量が減少します。\n更にキャラクター行動直後にダメージを受けます。\n・凍結\n回避不能となり、受けるダメージが20%上昇します。\n\n味方キャラクターが凍結効果を受けた際は、\nSP回復量が減衰します。\n\n・睡眠\nアイコン記載のターンの間、行動できなくなります。\n睡眠中にダメージを受けた場合、睡眠は解除されます。\n\n・怯み\nアイコン記載のターンの間、行動できなくなります。\n\n【特殊効果】\n・自動回復\nアイコン記載のターンの間、\n行動時に最大HPの15%回復します。\n\n・自動復活\nアイコン記載のターンの間に死亡した場合、\n自動的に復活します。\n\n・異常無効\nアイコン記載のターンの間、\n全ての弱化効果と状態異常を防ぎます。\n\n・無敵\nアイコン記載のターンの間、全てのダメージを無効化します。\n\n・シールド\nアイコン記載のターンの間、\n特定のダメージ量を防ぐシールドを付与します。\n\n・闘志\nアイコン記載のターンの間、\nターン毎のSP回復量が上昇します。\n\n・反射\nアイコン記載のターンの間、\n受けたダメージの一部を攻撃者に返します。\n\n・エレノアの加護\nアイコン記載のターンの間、ダメージを半減します。\n\n・挑発\nアイコン記載のターンの間、敵に狙われる確率が上昇します。\n\n【固有効果】\n特定のキャラクターのみが持つ、特殊な効果です。\n\n・心眼\nストック数に応じてスキルが強化され、\n攻撃力とクリ率が上昇します。\n最大５個までストックできます。\n\n・ジャミング\nミス発生率を大幅に上昇させます。\n機械種族の敵にのみ有効です。";
				break;
			}
			break;
		case 439:
			switch (_e)
			{
			default:
				text = "Equipment and Strengthening";
				break;
			case eLocaleLanguage.JA:
				text = "装備と強化";
				break;
			}
			break;
		case 440:
			switch (_e)
			{
			default:
				text = "【Equipment】\nCharacters can be equipped with three types of equipment:\nweapons, armor and rings.\n\nWeapons: raise ATK.\nArmor: raises DEF.\nRings: raise maximum HP.\n\nAlso, 'Individual Effects' and 'Strengthen Effects' are applied to equipment.\n'Individual Effects' raise supplementary values irrespective of weapon strength, and 'Strengthen Effects' raise supplementary values as equipment is strengthened.\n\n【Strengthening Equipment】\nAll equipment can be strengthened.\nGold is needed for strengthening.\n\nThere is a maximum of five levels of strengthening.\nWhen strengthened, both basic abilities and strengthen effects rise.\n\nWhen equipment is strengthened, the stars (☆) on the top-left of the icon show the degree of strengthening.";
				break;
			case eLocaleLanguage.JA:
				text = "【装備】\nキャラクターは\n「武器」「防具」「指輪」\nの３種の装備を装着することができます。\n\n武器…攻撃力が上昇します\n防具…防御力が上昇します\n指輪…最大HPが上昇します\n\n更に装備には「固有効果」と「強化効果」が付与されています。「固有効果」は武器の強化に関わらず、「強化効果」は装備を強化することで補正値が上昇します。\n\n【装備の強化】\n全ての装備は強化することができます。\n強化にはゴールドが必要です。\n\n最大5段階まで強化することができ、強化時は基礎能力と強化効果が上昇します。\n\n強化すると、装備アイコンの左上に☆マークが表示され強化の度合いを示します。";
				break;
			}
			break;
		case 441:
			switch (_e)
			{
			default:
				text = "Carmina";
				break;
			case eLocaleLanguage.JA:
				text = "カルミナ";
				break;
			}
			break;
		case 442:
			switch (_e)
			{
			default:
				text = "【Carmina】\nWhen equipped, Carmina enables special effects.\nInitially, there is only one slot where Carmina can be set, but as characters' levels rise, a further slot can be gained, for a maximum of two.\n\n【How to Obtain Carmina】\nCarmina can be gained from stone monuments in towns and dungeons.\n\n【Making Use of Carmina】\nCombine characters' skills and equipment to develop original battle tactics.";
				break;
			case eLocaleLanguage.JA:
				text = "【カルミナについて】\n装着することで、特殊効果を得られます。\n装着枠は初期は一枠ですが、レベル上昇に伴い最大二枠まで拡張されます。\n\n【カルミナの入手方法】\nダンジョンや町にある石碑から入手できます。\n\n【カルミナの活用】\nキャラクターのスキルや装備と上手く組み合わせ、オリジナルの戦法を開発してみましょう。";
				break;
			}
			break;
		case 443:
			switch (_e)
			{
			default:
				text = "None";
				break;
			case eLocaleLanguage.JA:
				text = "なし";
				break;
			}
			break;
		case 444:
			switch (_e)
			{
			default:
				text = "None";
				break;
			case eLocaleLanguage.JA:
				text = "なし";
				break;
			}
			break;
		case 445:
			switch (_e)
			{
			default:
				text = "Treasure";
				break;
			case eLocaleLanguage.JA:
				text = "秘宝";
				break;
			}
			break;
		case 446:
			switch (_e)
			{
			default:
				text = "【Treasure】\nJust by being owned, treasure has effects. It can raise the basic statuses of all characters, and increase the EXP and gold gained.\n\nObtain as much treasure as you can, and make your characters stronger and stronger.\n\n【How to Obtain Treasure】\nTreasure can be obtained mainly as rare drop items from enemies, and by searching in towns and dungeons.\nIt can also be obtained by purchasing special local products from shops, or as a souvenir when staying at an inn.\nWhen staying at the same inn multiple times, you only gain treasure once.\n\n【Treasure and Limits】\nTreasure each has a maximum number that can be owned.\nTreasure likely to be dropped by small-fry monsters can be owned in great quantities.\nWhen treasure is collected it may react with other treasure to trigger an effect, so when you are having difficulty progressing, try gathering treasure.\n\n";
				break;
			case eLocaleLanguage.JA:
				text = "【秘宝について】\n秘宝は所有しているだけで効果を発揮し、全キャラクターの基本ステータスを上昇させたり、獲得経験値や獲得ゴールドを上昇させることができます。\n\nたくさん入手して、どんどん味方を強化しましょう。\n\n【秘宝の入手】\n秘宝は主に敵からのレアドロップと、ダンジョンや町の探索で手に入れることができます。\nまたお店で各地の特産品を購入したり、宿屋に泊まった際にお土産として入手できます。\n同じ宿屋で一度のみ秘宝が入手できます。\n\n【秘宝と上限】\n秘宝はそれぞれに最大所持数が設定されており、雑魚モンスターからドロップするような秘宝は大量に所持することができます。集めることで重複して効果を発生させられるため、進行に詰まった際は集めてみましょう。\n\n";
				break;
			}
			break;
		case 447:
			switch (_e)
			{
			default:
				text = "Gold";
				break;
			case eLocaleLanguage.JA:
				text = "ゴールド";
				break;
			}
			break;
		case 448:
			switch (_e)
			{
			default:
				text = "【Gold】\nThe currency used in the world of the Tetrarchs.\nIt can be gained mainly by defeating enemies, and is used when purchasing and strengthening equipment, and when purchasing treasure.\n\nFind the gold hidden in suspicious spots in towns, or gain gold by completing quests.";
				break;
			case eLocaleLanguage.JA:
				text = "【ゴールド】\nフォーレジェリアの世界で一般的に使用される通貨です。主に敵を倒すことで獲得でき、装備の強化や購入、秘宝の購入に使用します。\n\n街の怪しい箇所に隠されたお金を見つけたり、クエストを達成することで獲得することもできます。";
				break;
			}
			break;
		case 449:
			switch (_e)
			{
			default:
				text = "Tactics 1";
				break;
			case eLocaleLanguage.JA:
				text = "攻略のヒント１";
				break;
			}
			break;
		case 450:
			switch (_e)
			{
			default:
				text = "【Increase Levels】\nBy raising characters' levels, statuses can be raised, and new skills learnt. If you are having trouble progressing through the game, firstly try battling some small-fry monsters to raise your characters' levels.\n\n【Strengthen Equipment】\nWith gold, equipment can be strengthened, and the benefits are huge.\nIf your ATK is insufficient, strengthen your weapons, and if the enemy's attacks are too powerful for you, strengthen your armor or rings. By doing so, you should be able to break through even the most powerful of opponents.\n\n【Collect Treasure】\nAs well as by level ups, you can also increase statuses by means of treasure. The effects of dropped treasure are fixed for each type of monster, so try gathering treasure that can raise the status that you want to increase.\n\n【Check Your Formation】\nThe composition of skills differs greatly depending on the characters using them.\nCharacters you have not yet used may be surprisingly effective.";
				break;
			case eLocaleLanguage.JA:
				text = "【レベルを上げよう】\nキャラクターのレベルを上げることで、ステータスが上昇する上に新しいスキルを覚えることもあります。進行に詰まったらまずは直前の雑魚敵と戦闘しレベルを上げてみましょう。\n\n【装備を強化しよう】\n装備はお金だけで強化することができ、恩恵も非常に大きいです。\n攻撃力が足りなければ武器を強化、敵の攻撃に耐えきれなければ防具や指輪を強化することで難敵も突破できることでしょう。\n\n【秘宝を集めよう】\nレベルアップ以外に、秘宝でもステータスを上げることができます。モンスターの種族によって落とす秘宝の効果は決まっているので、上げたいステータス上昇効果を持った秘宝を集めてみましょう。\n\n【編成を見直そう】\n使用するキャラクターによってスキル構成は大幅に異なります。\n今まで使っていなかったキャラクターも意外な活躍を見せるかもしれません。";
				break;
			}
			break;
		case 451:
			switch (_e)
			{
			default:
				text = "Tactics 2";
				break;
			case eLocaleLanguage.JA:
				text = "攻略のヒント２";
				break;
			}
			break;
		case 452:
			switch (_e)
			{
			default:
				text = "【Be Careful of Abnormal States】\nAbnormal states are very dangerous!\nUse characters with skills that can clear abnormal states, or make use of skills and Carmina with an 'Abnormal States Ineffective' effect to make your characters immune.\n\n【Pay Attention to SP】\nSkills with powerful effects use large amounts of SP.\nDon't rely on skills that use large amounts of SP, but instead try to get by with normal attacks and defense, or pay attention to pace by using skills with a lower SP usage.\n\n【Use Carmina】\nCarmina can have a great effect on the flow of a battle, so choose and employ it carefully.\nIn battles with powerful bosses, etc., it is effective to choose Carmina based on the way the enemy is attacking.\n\n【Skill Strengthening】\nSkills are strengthened to higher-rank skills as characters gain level ups.\nSkills that you weren't able to use initially may have become surprisingly strong, so it's worth checking them.\n\nThe amount of strengthening is shown by the stars (☆) on the top-left of the icon.";
				break;
			case eLocaleLanguage.JA:
				text = "【状態異常に注意しよう】\n状態異常はとても危険です！\n状態異常を解除できるスキルを持ったキャラクターを使ったり、状態異常を受け付けなくする「異常無効」効果を持ったスキルやカルミナを活用してみましょう。\n\n【SPに注意しよう】\n効果の大きい技は、SPの消費も大きくなります。\nSP消費の大きな技に頼らず、通常攻撃や防御で凌いだり、\n軽いスキルを使用しペース配分に注意しましょう。\n\n【カルミナを装備しよう】\nカルミナは戦局に大きな影響を与えますので、\n慎重に選択し装備しましょう。\n強力なボス戦などでは、敵の攻撃方法を意識した\nカルミナを付けてみるのも効果的です。\n\n【スキルの強化】\nスキルはレベル上昇により上位スキルへと強化されます。\n初期の使わなくなったスキルが思わぬ強化を遂げている場合もあるので、確認してみましょう。\n\n強化の度合いはスキルアイコン左上の☆の数で示されます。";
				break;
			}
			break;
		case 453:
			switch (_e)
			{
			default:
				text = "Controls in the Field";
				break;
			case eLocaleLanguage.JA:
				text = "フィールドでの操作";
				break;
			}
			break;
		case 454:
			switch (_e)
			{
			default:
				text = "Explanation of the Menu";
				break;
			case eLocaleLanguage.JA:
				text = "メニューの説明";
				break;
			}
			break;
		case 455:
			switch (_e)
			{
			default:
				text = "The party cannot be changed now.";
				break;
			case eLocaleLanguage.JA:
				text = "現在パーティーを編成することができません";
				break;
			}
			break;
		case 456:
			switch (_e)
			{
			default:
				text = "OK";
				break;
			case eLocaleLanguage.JA:
				text = "OK";
				break;
			}
			break;
		case 457:
			switch (_e)
			{
			default:
				text = "List of Treasure Effects";
				break;
			case eLocaleLanguage.JA:
				text = "秘宝効果一覧";
				break;
			}
			break;
		case 458:
			switch (_e)
			{
			default:
				text = "Load";
				break;
			case eLocaleLanguage.JA:
				text = "ロード";
				break;
			}
			break;
		case 459:
			switch (_e)
			{
			default:
				text = "Continue";
				break;
			case eLocaleLanguage.JA:
				text = "引き継ぐ";
				break;
			}
			break;
		case 460:
			switch (_e)
			{
			default:
				// The carried-over data is a single list item after a blank line, marked "- " in
				// English and "・" in Japanese.
				text = "Do you want to start the game from the beginning,\nusing the data in 【セーブスロット】?\n\nThe following data will be used:\n- Treasure";
				break;
			case eLocaleLanguage.JA:
				text = "【セーブスロット】のデータを引き継いで\nゲームを最初から始めますか？\n\n以下のデータが引き継がれます\n・秘宝";
				break;
			}
			break;
		case 461:
			switch (_e)
			{
			default:
				text = "Continue";
				break;
			case eLocaleLanguage.JA:
				text = "引き継ぐ";
				break;
			}
			break;
		case 462:
			switch (_e)
			{
			default:
				text = "Cancel";
				break;
			case eLocaleLanguage.JA:
				text = "キャンセル";
				break;
			}
			break;
		case 463:
			switch (_e)
			{
			default:
				text = "Effects";
				break;
			case eLocaleLanguage.JA:
				text = "効果一覧";
				break;
			}
			break;
		case 464:
			switch (_e)
			{
			default:
				text = "Equip";
				break;
			case eLocaleLanguage.JA:
				text = "装備";
				break;
			}
			break;
		case 465:
			switch (_e)
			{
			default:
				text = "Please select the character to equip.";
				break;
			case eLocaleLanguage.JA:
				text = "装備するキャラクターを選択してください";
				break;
			}
			break;
		case 466:
			switch (_e)
			{
			default:
				text = "Equip";
				break;
			case eLocaleLanguage.JA:
				text = "装備する";
				break;
			}
			break;
		case 467:
			switch (_e)
			{
			default:
				text = "Cancel";
				break;
			case eLocaleLanguage.JA:
				text = "キャンセル";
				break;
			}
			break;
		case 468:
			switch (_e)
			{
			default:
				text = "Equip 【キャラクター名】 with this?";
				break;
			case eLocaleLanguage.JA:
				text = "【キャラクター名】に装備しますか？";
				break;
			}
			break;
		case 469:
			switch (_e)
			{
			default:
				text = "No equippable characters";
				break;
			case eLocaleLanguage.JA:
				text = "装備可能キャラクターがいません";
				break;
			}
			break;
		case 470:
			switch (_e)
			{
			default:
				text = "Receive";
				break;
			case eLocaleLanguage.JA:
				text = "報酬受取";
				break;
			}
			break;
		case 471:
			switch (_e)
			{
			default:
				text = "Completion Award";
				break;
			case eLocaleLanguage.JA:
				text = "達成報酬";
				break;
			}
			break;
		case 472:
			switch (_e)
			{
			default:
				text = "Completion Conditions";
				break;
			case eLocaleLanguage.JA:
				text = "達成条件";
				break;
			}
			break;
		case 473:
			switch (_e)
			{
			default:
				text = "Award gained.";
				break;
			case eLocaleLanguage.JA:
				text = "報酬を獲得しました";
				break;
			}
			break;
		case 474:
			switch (_e)
			{
			default:
				text = "You can't carry any more 【アイテム】.";
				break;
			case eLocaleLanguage.JA:
				text = "これ以上【アイテム】を所持できません";
				break;
			}
			break;
		case 475:
			switch (_e)
			{
			default:
				text = "OK";
				break;
			case eLocaleLanguage.JA:
				text = "OK";
				break;
			}
			break;
		case 476:
			switch (_e)
			{
			default:
				text = "OK";
				break;
			case eLocaleLanguage.JA:
				text = "OK";
				break;
			}
			break;
		case 477:
			switch (_e)
			{
			default:
				text = "You can't carry any more 【アイテム】.";
				break;
			case eLocaleLanguage.JA:
				text = "これ以上【アイテム】を所持できません";
				break;
			}
			break;
		case 478:
			switch (_e)
			{
			default:
				text = "OK";
				break;
			case eLocaleLanguage.JA:
				text = "OK";
				break;
			}
			break;
		case 479:
			switch (_e)
			{
			default:
				text = "Battle Hints";
				break;
			case eLocaleLanguage.JA:
				text = "戦闘のポイント";
				break;
			}
			break;
		case 480:
			switch (_e)
			{
			default:
				text = "★ Strengthen Your Equipment";
				break;
			case eLocaleLanguage.JA:
				text = "★装備を強化しよう";
				break;
			}
			break;
		case 481:
			switch (_e)
			{
			default:
				text = "Strengthening equipment is very important.\nRaise the strengthen value from the menu screen, and try again.";
				break;
			case eLocaleLanguage.JA:
				text = "装備の強化はとても重要です。\nメニュー画面から強化値を上げて再挑戦してみましょう。";
				break;
			}
			break;
		case 482:
			switch (_e)
			{
			default:
				text = "★ Raise Your Level";
				break;
			case eLocaleLanguage.JA:
				text = "★レベルを上げよう";
				break;
			}
			break;
		case 483:
			switch (_e)
			{
			default:
				text = "Try raising your level in an area a little back.\nYou can strengthen your states, and learn new skills.";
				break;
			case eLocaleLanguage.JA:
				text = "少し前のエリアなどでレベルを上げてみましょう。\nステータスが強化されたり、スキルを覚えることが出来ます。";
				break;
			}
			break;
		case 484:
			switch (_e)
			{
			default:
				text = "★ Try Changing Carmina";
				break;
			case eLocaleLanguage.JA:
				text = "★カルミナを変更してみよう";
				break;
			}
			break;
		case 485:
			switch (_e)
			{
			default:
				text = "Depending on the Carmina equipped, battles change completely.\nSet Carmina to match enemies and characters.";
				break;
			case eLocaleLanguage.JA:
				text = "装着しているカルミナによって、戦闘はガラリと変化します。\n敵やキャラクターに合わせたカルミナをセットしてみましょう。";
				break;
			}
			break;
		case 486:
			switch (_e)
			{
			default:
				text = "Okay to surrender?\nNote: Surrender is counted as a defeat.";
				break;
			case eLocaleLanguage.JA:
				text = "降参してもよろしいですか？\n※降参すると敗北となります";
				break;
			}
			break;
		case 487:
			switch (_e)
			{
			default:
				text = "Surrender";
				break;
			case eLocaleLanguage.JA:
				text = "降参する";
				break;
			}
			break;
		case 488:
			switch (_e)
			{
			default:
				text = "Cancel";
				break;
			case eLocaleLanguage.JA:
				text = "キャンセル";
				break;
			}
			break;
		case 489:
			switch (_e)
			{
			default:
				text = "Okay to escape from the quest monster?\n *Until defeated, it will continue to appear.";
				break;
			case eLocaleLanguage.JA:
				text = "クエスト討伐モンスターから逃げてもよろしいですか？\n※倒すまでは何度でも出現します";
				break;
			}
			break;
		case 490:
			switch (_e)
			{
			default:
				text = "Pad Size";
				break;
			case eLocaleLanguage.JA:
				text = "パッドサイズ";
				break;
			}
			break;
		case 491:
			switch (_e)
			{
			default:
				text = "Small";
				break;
			case eLocaleLanguage.JA:
				text = "小";
				break;
			}
			break;
		case 492:
			switch (_e)
			{
			default:
				text = "Medium";
				break;
			case eLocaleLanguage.JA:
				text = "中";
				break;
			}
			break;
		case 493:
			switch (_e)
			{
			default:
				text = "Large";
				break;
			case eLocaleLanguage.JA:
				text = "大";
				break;
			}
			break;
		case 494:
			switch (_e)
			{
			default:
				text = "X Large";
				break;
			case eLocaleLanguage.JA:
				text = "特大";
				break;
			}
			break;
		case 495:
			switch (_e)
			{
			default:
				text = "Performance Mode";
				break;
			case eLocaleLanguage.JA:
				text = "低負荷モード";
				break;
			}
			break;
		case 496:
			switch (_e)
			{
			default:
				text = "On";
				break;
			case eLocaleLanguage.JA:
				text = "ON";
				break;
			}
			break;
		case 497:
			switch (_e)
			{
			default:
				text = "Off";
				break;
			case eLocaleLanguage.JA:
				text = "OFF";
				break;
			}
			break;
		case 498:
			switch (_e)
			{
			default:
				text = "Screen Settings";
				break;
			case eLocaleLanguage.JA:
				text = "描画設定";
				break;
			}
			break;
		case 499:
			switch (_e)
			{
			default:
				text = "©2018-2019 PRIRITEC/Brightforge";
				break;
			case eLocaleLanguage.JA:
				text = "©2018-2019 PRIRITEC/Brightforge";
				break;
			}
			break;
		case 500:
			switch (_e)
			{
			default:
				text = "Okay to quit the app?";
				break;
			case eLocaleLanguage.JA:
				text = "アプリを終了してもよろしいですか？";
				break;
			}
			break;
		case 501:
			switch (_e)
			{
			default:
				text = "Quit";
				break;
			case eLocaleLanguage.JA:
				text = "終了する";
				break;
			}
			break;
		case 502:
			switch (_e)
			{
			default:
				text = "【The Situation Button】\nHold down the button to check the situation of all characters in battle, both allies and enemies.\n\nYou can get information about abnormal states and status changes, and about enemy types, etc.\n\nYou can also see characters' ATK and DEF when subject to a status change effect. Hold down the button when you want to know the details of the battle.";
				break;
			case eLocaleLanguage.JA:
				text = "【戦況ボタン】\n長押ししている間は敵味方を含めた、\n全てのキャラクターの戦況を確認できます。\n\n状態効果やステータスの変動状況、\n敵の種族などが確認できます。\n\nステータス変動効果を受けた状態での攻撃力や防御力も確認できますので、細かく戦況を知りたい時に押してみましょう。";
				break;
			}
			break;
		case 503:
			switch (_e)
			{
			default:
				text = "【Action Order Rules】\nThe action order of all characters, both allies and enemies, is shown by icons.\nBasically, characters with greater agility move first.\nIf Defend is used, or if some of the 'preemptive attack' skills are used, characters act first irrespective of agility.";
				break;
			case eLocaleLanguage.JA:
				text = "【行動順レール】\n敵味方を含めた、全キャラクターの行動順番が\nアイコンで表示されます。\n基本的には敏捷力の高いキャラクターから\n順番に行動します。\n防御をした時と、一部の先制発動スキルを使用した時は敏捷を無視して先に行動します。";
				break;
			}
			break;
		case 504:
			switch (_e)
			{
			default:
				text = "【Skills and the SP Gauge】\nEach turn, characters' SP recovers, based on their 'SP Recovery' value.\nBy making use of SP, it is possible to employ powerful skills.\n\nUse a strategy in battle where you build up SP through normal attacks and defense, or make use of skills whose SP usage is low. Fight in a style that suits you.";
				break;
			case eLocaleLanguage.JA:
				text = "【スキルとSPゲージ】\n毎ターン、キャラクターの「SP回復」に応じて\nSPが回復します。\nSPを使用することで強力な「スキル」を\n使用することができます。\n\n「通常攻撃」「防御」でSPを貯める戦略を取ったり、消費SPの低いスキルを使用したりとスタイルに応じた戦法で戦ってみましょう。";
				break;
			}
			break;
		case 505:
			switch (_e)
			{
			default:
				text = "【Carmina】\nWhen equipped, Carmina enables special effects.\nInitially, there is only one slot where Carmina can be set, but as characters' levels rise, a further slot can be gained, for a maximum of two.\n\n【How to Obtain Carmina】\nCarmina can be gained from stone monuments in towns and dungeons.\n\n【Individual Passives】\nEach character has individual passives that cannot be changed.\nSome individual passives are strengthened as characters gain level ups.";
				break;
			case eLocaleLanguage.JA:
				text = "【カルミナについて】\n装着することで、特殊効果を得られます。\n装着枠は初期は一枠ですが、レベル上昇に伴い最大二枠まで拡張されます。\n\n【カルミナの入手方法】\nダンジョンや町にある石碑から入手できます。\n\n【固有パッシブ】\nキャラクター毎に、\n変更できない固有のパッシブを持ちます。\n固有パッシブはレベルアップにより、\n強化されるものも存在します。";
				break;
			}
			break;
		case 506:
			switch (_e)
			{
			default:
				text = "【Strengthening Equipment】\nAll equipment can be strengthened.\nGold is needed for strengthening.\n\nThere is a maximum of five levels of strengthening.\nWhen strengthened, both basic abilities and strengthen effects rise.\n\nStrengthen values are extremely important for victory, so strengthen your equipment as much as you can.";
				break;
			case eLocaleLanguage.JA:
				text = "【装備の強化】\n全ての装備は強化することができます。\n強化にはゴールドが必要です。\n\n最大5段階まで強化することができ、\n強化時は基礎能力と強化効果が上昇します。\n\n強化値は戦闘の勝利に\n非常に重要ですので、どんどん強化してみましょう。";
				break;
			}
			break;
		case 507:
			switch (_e)
			{
			default:
				text = "【Treasure】\nThere are items known as 'treasure' all across the world.\n\nTreasure has effects when owned, and can raise the basic statuses of all characters, and increase EXP and gold gained.\n\nGain as much treasure as you can, and strengthen yourself and your allies.";
				break;
			case eLocaleLanguage.JA:
				text = "【秘宝について】\n「秘宝」と呼ばれるアイテムが世界に散らばっています。\n\n秘宝は持っているだけで効果を発揮し、全キャラクターの基本ステータスを上昇させたり、獲得経験値や獲得ゴールドを上昇させることができます。\n\nたくさん入手して、どんどん味方を強化しましょう。";
				break;
			}
			break;
		case 508:
			switch (_e)
			{
			default:
				text = "【Move】\nYou can move instantly to a location you have visited before.\nYou can only move when on the field map.\n\n【Leave】\nYou can leave the dungeon you are currently in.\nHowever, there are some situations where you cannot\nleave. You can only use leave when in a dungeon.";
				break;
			case eLocaleLanguage.JA:
				text = "【移動】\n一度訪れたことのある場所まで瞬時に移動できます。\nまた、移動はフィールドマップでのみ行えます。\n\n【脱出】\n今いるダンジョンから瞬時に脱出できます。\nただしストーリーの状況によっては脱出が使えない場合もあります。\n脱出はダンジョンでのみ行えます。";
				break;
			}
			break;
		case 509:
			switch (_e)
			{
			default:
				text = "OK";
				break;
			case eLocaleLanguage.JA:
				text = "OK";
				break;
			}
			break;
		case 510:
			switch (_e)
			{
			default:
				text = "Additional Content";
				break;
			case eLocaleLanguage.JA:
				text = "追加コンテンツ";
				break;
			}
			break;
		case 511:
			switch (_e)
			{
			default:
				text = "Purchase Additional Content";
				break;
			case eLocaleLanguage.JA:
				text = "追加コンテンツの購入";
				break;
			}
			break;
		case 512:
			switch (_e)
			{
			default:
				text = "Restore Purchases";
				break;
			case eLocaleLanguage.JA:
				text = "購入情報の復元";
				break;
			}
			break;
		case 513:
			switch (_e)
			{
			default:
				text = "Not Purchased";
				break;
			case eLocaleLanguage.JA:
				text = "未購入";
				break;
			}
			break;
		case 514:
			switch (_e)
			{
			default:
				text = "On";
				break;
			case eLocaleLanguage.JA:
				text = "ON";
				break;
			}
			break;
		case 515:
			switch (_e)
			{
			default:
				text = "Off";
				break;
			case eLocaleLanguage.JA:
				text = "OFF";
				break;
			}
			break;
		case 516:
			switch (_e)
			{
			default:
				text = "Experience x3";
				break;
			case eLocaleLanguage.JA:
				text = "獲得経験値３倍";
				break;
			}
			break;
		case 517:
			switch (_e)
			{
			default:
				text = "Gold x2";
				break;
			case eLocaleLanguage.JA:
				text = "ゴールド獲得量２倍";
				break;
			}
			break;
		case 518:
			switch (_e)
			{
			default:
				text = "No Encounters";
				break;
			case eLocaleLanguage.JA:
				text = "エンカウント無効";
				break;
			}
			break;
		case 519:
			switch (_e)
			{
			default:
				text = "Damage x2";
				break;
			case eLocaleLanguage.JA:
				text = "与ダメージ２倍";
				break;
			}
			break;
		case 520:
			switch (_e)
			{
			default:
				text = "Please write a review,\nto help us make even better games in the future.";
				break;
			case eLocaleLanguage.JA:
				text = "今後の開発のため\nぜひレビューをお寄せ下さい";
				break;
			}
			break;
		case 521:
			switch (_e)
			{
			default:
				text = "Write a Review";
				break;
			case eLocaleLanguage.JA:
				text = "レビューを書く";
				break;
			}
			break;
		case 522:
			switch (_e)
			{
			default:
				text = "Cancel";
				break;
			case eLocaleLanguage.JA:
				text = "キャンセル";
				break;
			}
			break;
		case 523:
			switch (_e)
			{
			default:
				// In English the 【サイズ】 token sits inside parentheses, while the Japanese puts "約"
				// before it, so 120 gives "(120MB)" and "約120MB".
				text = "To play the game, you need to download data.\nIs it okay to start the download?\n(【サイズ】MB)";
				break;
			case eLocaleLanguage.JA:
				text = "ゲームをプレイするにはダウンロードが必要です\nダウンロードを開始してもよろしいですか？\n追加データ：約【サイズ】MB";
				break;
			}
			break;
		case 524:
			switch (_e)
			{
			default:
				text = "Cancel";
				break;
			case eLocaleLanguage.JA:
				text = "キャンセル";
				break;
			}
			break;
		case 525:
			switch (_e)
			{
			default:
				text = "No quests in 【タブ名】.";
				break;
			case eLocaleLanguage.JA:
				text = "【タブ名】のクエストがありません";
				break;
			}
			break;
		case 526:
			switch (_e)
			{
			default:
				// The Japanese text states that retreating from a quest monster succeeds 100% of
				// the time, and the English says retreat is always possible; both add that the
				// monster keeps appearing until it is defeated.
				text = "【Quest Monsters】\nDepending on the area, there is a certain probability that quest monsters will appear.\n\nThey are more powerful than other monsters, so if you feel you can't beat them, retreat for a while.\n\nIt is always possible to retreat from quest monsters, but until they are suppressed, they will continue to appear with the same probability.";
				break;
			case eLocaleLanguage.JA:
				text = "【クエスト討伐モンスター】\n一定の確率で、地域により決まった\n『クエスト討伐モンスター』が出現します。\n\n他のモンスターに比べて強力なため、\n勝てそうにないと感じたら一旦逃げましょう。\n\nクエスト討伐モンスターからは100％逃走成功し、\n討伐するまでは一定の確率で何度でも出現します。";
				break;
			}
			break;
		case 527:
			switch (_e)
			{
			default:
				text = "The current auto-save slot will be overwritten.\nIs it really okay to start from the beginning?";
				break;
			case eLocaleLanguage.JA:
				text = "現在のオートセーブスロットが上書きされます\n本当に最初から初めてもよろしいですか？";
				break;
			}
			break;
		case 528:
			switch (_e)
			{
			default:
				text = "Start";
				break;
			case eLocaleLanguage.JA:
				text = "開始する";
				break;
			}
			break;
		case 529:
			switch (_e)
			{
			default:
				text = "Cancel";
				break;
			case eLocaleLanguage.JA:
				text = "キャンセル";
				break;
			}
			break;
		case 530:
			switch (_e)
			{
			default:
				text = "【キャラクター名】's skill was strengthened!";
				break;
			case eLocaleLanguage.JA:
				text = "【キャラクター名】 のスキルが強化！";
				break;
			}
			break;
		case 531:
			switch (_e)
			{
			default:
				text = "【キャラクター名】's Carmina was strengthened!";
				break;
			case eLocaleLanguage.JA:
				text = "【キャラクター名】 のカルミナが強化！";
				break;
			}
			break;
		case 532:
			switch (_e)
			{
			default:
				text = "Item Inventory";
				break;
			case eLocaleLanguage.JA:
				text = "所有アイテム一覧";
				break;
			}
			break;
		case 533:
			switch (_e)
			{
			default:
				text = "Skill List";
				break;
			case eLocaleLanguage.JA:
				text = "スキルリスト";
				break;
			}
			break;
		case 534:
			switch (_e)
			{
			default:
				text = "Quest List";
				break;
			case eLocaleLanguage.JA:
				text = "クエストリスト";
				break;
			}
			break;
		case 535:
			switch (_e)
			{
			default:
				text = "Start";
				break;
			case eLocaleLanguage.JA:
				text = "開始する";
				break;
			}
			break;
		case 536:
			switch (_e)
			{
			default:
				text = "Cancel";
				break;
			case eLocaleLanguage.JA:
				text = "キャンセル";
				break;
			}
			break;
		case 537:
			switch (_e)
			{
			default:
				text = "The app quit unexpectedly.\nPlease restart the app.";
				break;
			case eLocaleLanguage.JA:
				text = "正常に完了できませんでした\nアプリを再起動して再度お試しください";
				break;
			}
			break;
		case 538:
			switch (_e)
			{
			default:
				text = "OK";
				break;
			case eLocaleLanguage.JA:
				text = "OK";
				break;
			}
			break;
		case 539:
			switch (_e)
			{
			default:
				text = "Downloading...";
				break;
			case eLocaleLanguage.JA:
				text = "ダウンロード中";
				break;
			}
			break;
		case 540:
			switch (_e)
			{
			default:
				text = "Legend of the Tetrarchs";
				break;
			case eLocaleLanguage.JA:
				text = "レジェリア";
				break;
			}
			break;
		case 541:
			switch (_e)
			{
			default:
				text = "Set off on a thrilling adventure!";
				break;
			case eLocaleLanguage.JA:
				text = "心躍る、冒険の旅へ出かけよう";
				break;
			}
			break;
		case 542:
			switch (_e)
			{
			default:
				text = "Treasure Chest";
				break;
			case eLocaleLanguage.JA:
				text = "宝箱入手";
				break;
			}
			break;
		case 543:
			switch (_e)
			{
			default:
				text = "Quest Award";
				break;
			case eLocaleLanguage.JA:
				text = "クエスト報酬";
				break;
			}
			break;
		case 544:
			switch (_e)
			{
			default:
				text = "App Privacy Policy";
				break;
			case eLocaleLanguage.JA:
				text = "アプリプライバシーポリシー";
				break;
			}
			break;
		case 545:
			switch (_e)
			{
			default:
				text = "Display";
				break;
			case eLocaleLanguage.JA:
				text = "表示";
				break;
			}
			break;
		case 546:
			switch (_e)
			{
			default:
				// Ids 546 and 547 end with "\n\n" in both languages, so any text placed after them
				// begins after a blank line.
				text = "【Additional Content】\nYou can purchase useful additional content.\nPurchased functions can also be set from the Additional Content page.\n\n";
				break;
			case eLocaleLanguage.JA:
				text = "【追加コンテンツ】\n便利な追加機能を購入することができます。\n購入した機能の設定も追加コンテンツページにて行います。\n\n";
				break;
			}
			break;
		case 547:
			switch (_e)
			{
			default:
				text = "【Additional Content】\nYou can set useful additional functions you have purchased.\nThese functions are for users who want to play more efficiently.\n\n";
				break;
			case eLocaleLanguage.JA:
				text = "【追加コンテンツ】\n便利な追加機能の設定を行うことができます。\nよりサクサクとプレイしたいユーザー向けの機能です。\n\n";
				break;
			}
			break;
		case 548:
			switch (_e)
			{
			default:
				text = "*Wi-Fi connection recommended.";
				break;
			case eLocaleLanguage.JA:
				text = "※Wi-Fi環境でのご利用を推奨します";
				break;
			}
			break;
		case 549:
			switch (_e)
			{
			default:
				text = "Language";
				break;
			case eLocaleLanguage.JA:
				text = "言語設定";
				break;
			}
			break;
		case 550:
			switch (_e)
			{
			default:
				// The 【言語】 token sits mid-sentence in English and first in Japanese; filling it
				// with id 234's English text gives "Change the game language to English?".
				text = "Change the game language to 【言語】?\n*The language will be changed after restarting the game.";
				break;
			case eLocaleLanguage.JA:
				text = "【言語】に変更してもよろしいですか？\n※変更は次回起動時に反映されます。";
				break;
			}
			break;
		case 551:
			switch (_e)
			{
			default:
				text = "Change";
				break;
			case eLocaleLanguage.JA:
				text = "変更する";
				break;
			}
			break;
		case 552:
			switch (_e)
			{
			default:
				text = "Cancel";
				break;
			case eLocaleLanguage.JA:
				text = "キャンセル";
				break;
			}
			break;
		case 553:
			switch (_e)
			{
			default:
				text = "Status";
				break;
			case eLocaleLanguage.JA:
				text = "ステータス";
				break;
			}
			break;
		case 554:
			switch (_e)
			{
			default:
				// Id 554 returns "Select a skill to use." in English and a Japanese sentence with
				// no final punctuation.
				text = "Select a skill to use.";
				break;
			case eLocaleLanguage.JA:
				text = "使用するスキルを選択してください";
				break;
			}
			break;
		}
		// The literal is returned exactly as written: no token replacement, trimming or formatting
		// happens here, so 【...】 tokens, leading ideographic spaces and trailing spaces all reach
		// the caller unchanged.
		return text;
	}
}
