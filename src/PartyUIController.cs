/*
 * Runs a party-editing menu with two lists: four main party slots, and a backup list of up to ten
 * registered characters. MainProc is called once per frame and hands control to exactly one
 * handler, in this priority: the slide transition between the lists, a confirm dialog, the status
 * panel, or editing of whichever list has focus. Edits go to SaveDataManager under m_edit_kind and
 * are then redrawn through SetCharacterData. Each list animates the chip of its selected
 * character, using per-list frame and timer fields. Initialize must run before MainProc; with
 * _new_create true it also caches the callbacks, mask images and cursor image.
 */
using UnityEngine;
using UnityEngine.UI;

public class PartyUIController : MonoBehaviour {
	/// <summary>
	/// Each main/back field pair tracks the animated chip of one list. The chip is the RawImage of
	/// the selected cell, and the chara id is -1 for an empty cell.
	/// </summary>
	private RawImage m_anim_main_chip;
	private RawImage m_anim_back_chip;
	private int m_anim_main_chara_id;
	private int m_anim_back_chara_id;
	private int m_anim_main_select_index;
	private int m_anim_back_select_index;
	/// <summary>
	/// Animation frame index from 0 to 5. Frame 2 is the resting frame that every reset returns to.
	/// </summary>
	private int m_anim_main_num;
	private int m_anim_back_num;
	/// <summary>
	/// Time accumulated toward the next frame. A negative value marks a reset timer that restarts
	/// from zero on the next tick.
	/// </summary>
	private float m_anim_main_time;
	private float m_anim_back_time;
	private const int DIALOG_KIND_NOT_EDIT = 0;
	private const int DIALOG_KIND_NOT_RELEASE = 1;
	private const int DIALOG_KIND_PROC_END = 2;
	private const int DIALOG_KIND_NEED_ONE_CHARA = 3;
    [SerializeField] private GameObject m_dialogBtnSingle;
	[SerializeField] private GameObject m_dialogBtnDouble;
	/// <summary>
	/// Handlers read m_dialog_kind (one of the DIALOG_KIND values) to pick the message and the
	/// button layout. The cur and btn kinds are passed to HardkeyCursolEntry.
	/// </summary>
	private bool m_dialog_proc;
	private int m_dialog_kind;
	private int m_dialog_cur_kind;
	private int m_dialog_btn_kind;
	private const int CHANGE_KIND_OTHER_HIDE = 0;
	private const int CHANGE_KIND_PUSH = 1;
	private const int CHANGE_KIND_PULL = 2;
	private const int CHANGE_KIND_OTHER_SHOW = 3;
	private const float CHANGE_OTHER_HIDE_TIME = 0.05f;
	private const float CHANGE_OTHER_SHOW_TIME = 0.05f;
	private const float CHANGE_PUSH_TIME = 0.125f;
	private const float CHANGE_PULL_TIME = 0.125f;
	private const float CHANGE_MOVE_UP = 45.0f;
	private const float CHANGE_MOVE_DOWN = -115.0f;
	private const int CHANGE_OTHER_HIDE_LENGHT = 2;
	/// <summary>
	/// When m_change_main_proc is true, the transition goes from the main list to the backup list;
	/// when false, it goes back.
	/// </summary>
	private bool m_change_proc;
	private bool m_change_main_proc;
	private int m_change_kind;
	private float m_change_time;
	private float m_change_end_time;
	private CanvasGroup[] m_change_hide_groups;
	private int m_change_remove_mes_hide_index;
	private const string STATUS_WINDOW_PATH = "Window";
	private bool m_status_proc;
	private const int CUR_KIND_SIN = 0;
	private const int CUR_KIND_DUB = 1;
	private const int BTN_KIND_SIN = 0;
	private const int BTN_KIND_DUB = 1;
	private const string PARTY_CHARA_SPACE_PATH = "window/CharacterSpace";
	private const string PARTY_BUTTON_SPACE_PATH = "window/ButtonSpace";
	private const string PARTY_CHARACTER_PATH = "chara_";
	private const string PARTY_CHARACTER_CHIP_PATH = "chip";
	private const string PARTY_CHARACTER_ELEMENT_PATH = "element";
	private const string PARTY_CHARACTER_NAME_PATH = "name";
	private const string PARTY_CHARACTER_LEVEL_PATH = "level";
	private const string PARTY_CHARACTER_HP_PATH = "hp";
	private const string PARTY_CHARACTER_HEADER_PATH = "header";
	private const int PARTY_MASK_LENGTH = 2;
	private const float PARTY_MASK_ALPHA = 0.3f;
	private const string PARTY_MASK_PATH_1 = "window/mask";
	private const string PARTY_MASK_PATH_2 = "header/mask";
	private const string BACK_BTN_PATH = "BacKButton";
	private const string MAIN_BTN_PATH = "window/ButtonSpace/chara_";
	private const string BACKUP_BTN_PATH = "window/ButtonSpace/chara_";
	private const string BACK_FILTER = "BackHideFilter";
    [SerializeField] private GameObject m_mainSpace;
	[SerializeField] private GameObject m_backupSpace;
	[SerializeField] private GameObject m_checkSpace;
	[SerializeField] private GameObject m_statusSpace;
	[SerializeField] private CanvasGroup m_backBtnSpace;
	/// <summary>
	/// True while the main list has focus and false while the backup list does. Only ChangeProc
	/// changes it after Initialize, setting it to the opposite of the transition direction.
	/// </summary>
	private bool m_party_main_proc;
	private bool m_party_member_change;
	/// <summary>
	/// Number of registered characters among the ten checked ids. It limits how many cells are
	/// shown and sets the wrap bound for backup navigation.
	/// </summary>
	private int m_entryed_chara_count;
	private Image[] m_mask_main_images;
	private Image[] m_mask_backup_images;
	private Image m_backup_cursol_image;
	/// <summary>
	/// Party template selector passed to every SaveDataManager party call. A value of -1 also
	/// triggers Player_AllAnimationSetting on exit after a member change.
	/// </summary>
	private int m_edit_kind;
	private bool m_use_proc_end_dialog;
	private System.Action m_data_change_callback;
	private System.Action m_proc_end_callback;
	private HardkeyCursolEntry m_hard;
	/// <summary>
	/// Returns both lists to the rest frame with a reset timer. The chips stay null until
	/// CharacterSpaceInitialize registers the first cell of each list.
	/// </summary>
	private void Anim_Initialize() {
		m_anim_main_chip = null;
		m_anim_main_chara_id = 0;
		m_anim_main_select_index = 0;
		m_anim_main_num = 2;
		m_anim_main_time = -1.0f;
		m_anim_back_chip = null;
		m_anim_back_chara_id = 0;
		m_anim_back_select_index = 0;
		m_anim_back_num = 2;
		m_anim_back_time = -1.0f;
	}
	/// <summary>
	/// Drops only the chip references. The ids and timers are left to the next Anim_Initialize.
	/// </summary>
	private void Anim_Destroy() {
		m_anim_main_chip = null;
		m_anim_back_chip = null;
	}
	/// <summary>
	/// Advances one list's chip by at most one frame per call, every 0.15 s, so a long frame delay
	/// never skips frames. Subtracting 0.15 instead of zeroing keeps the leftover time. Example: at
	/// 0.16 s the frame steps from 2 to 3 and 0.01 s carries over. After frame 5 it wraps to 0.
	/// </summary>
	private void Anim_MainProc(bool _main) {
		if((_main)?(m_anim_main_time < 0.0f):(m_anim_back_time < 0.0f)) {
			if(_main) {
				m_anim_main_time = 0.0f;
			} else {
				m_anim_back_time = 0.0f;
			}
		}
		if(_main) {
			m_anim_main_time += Time.deltaTime;
		} else {
			m_anim_back_time += Time.deltaTime;
		}
		if((_main)?(m_anim_main_time > 0.15f):(m_anim_back_time > 0.15f)) {
			if(_main) {
				m_anim_main_time -= 0.15f;
				m_anim_main_num++;
				if(m_anim_main_num >= 6) {
					m_anim_main_num = 0;
				}
				Anim_SetChip(m_anim_main_chip, m_anim_main_chara_id, m_anim_main_num);
			} else {
				m_anim_back_time -= 0.15f;
				m_anim_back_num++;
				if(m_anim_back_num >= 6) {
					m_anim_back_num = 0;
				}
				Anim_SetChip(m_anim_back_chip, m_anim_back_chara_id, m_anim_back_num);
			}
		}
	}
	/// <summary>
	/// The sheet is cut into six columns (the six frames) and rows of 0.1 height, with the row
	/// chosen by the character's animation index counted from the top. Example: frame 3 and
	/// animation index 2 give an x of 0.5 and a y of 1 − 0.1 − 0.2 = 0.7. An id of -1 returns
	/// before touching _image, so a null image is only reached with a real id.
	/// </summary>
	private void Anim_SetChip(RawImage _image, int _chara_id, int _index) {
		if(_chara_id == -1) {
			return;
		}
		float tex_w = 0.16666666666666666666666666666667f;
		float tex_h = 0.1f;
		_image.uvRect = new Rect(tex_w * _index, 1.0f - tex_h - tex_h * SingletonMonoBehaviour<SaveDataManager>.Instance.Chara_GetAnimationIndex(_chara_id), tex_w, tex_h);
		_image.SetAlpha(1.0f);
	}
	/// <summary>
	/// Moves the animated chip to a new cell. The main list takes the id from the party slot and
	/// the backup list from the registration order.
	/// </summary>
	private void Anim_ChangeChipTarget(bool _main, int _select_index) {
		int next_id = (_main)?SingletonMonoBehaviour<SaveDataManager>.Instance.Party_GetID(_select_index, m_edit_kind):SingletonMonoBehaviour<SaveDataManager>.Instance.Chara_GetCharacterIDAtOrder(_select_index);
		// The old chip is reset to frame 2 first, so the cell being left shows the resting pose
		// rather than a stray frame.
		if(next_id != ((_main)?m_anim_main_chara_id:m_anim_back_chara_id)) {
			if(_main) {
				m_anim_main_time = -1.0f;
				m_anim_main_num = 2;
				Anim_SetChip(m_anim_main_chip, m_anim_main_chara_id, m_anim_main_num);
				m_anim_main_chip = null;
				// Empty cells get no chip, which keeps the invariant that the chip is null
				// whenever the id is -1.
				if(next_id != -1) {
					m_anim_main_chip = m_mainSpace.transform.Find(PARTY_CHARA_SPACE_PATH).transform.Find(PARTY_CHARACTER_PATH + (_select_index + 1)).Find(PARTY_CHARACTER_CHIP_PATH).gameObject.GetComponent<RawImage>();
					Anim_SetChip(m_anim_main_chip, next_id, m_anim_main_num);
				}
			} else {
				m_anim_back_time = -1.0f;
				m_anim_back_num = 2;
				Anim_SetChip(m_anim_back_chip, m_anim_back_chara_id, m_anim_back_num);
				m_anim_back_chip = null;
				if(next_id != -1) {
					m_anim_back_chip = m_backupSpace.transform.Find(PARTY_CHARA_SPACE_PATH).transform.Find(PARTY_CHARACTER_PATH + (_select_index + 1)).Find(PARTY_CHARACTER_CHIP_PATH).gameObject.GetComponent<RawImage>();
					Anim_SetChip(m_anim_back_chip, next_id, m_anim_back_num);
				}
			}
		}
		// The id is stored even when it is unchanged, so both fields always match the selected
		// cell after the call.
		if(_main) {
			m_anim_main_chara_id = next_id;
		} else {
			m_anim_back_chara_id = next_id;
		}
	}
	/// <summary>
	/// Opens the confirm panel and fills its text. _chara_id replaces the name placeholder and is
	/// -1 for kinds that show no name. Kind 2 gets two buttons and the others a single button. The
	/// hard-key cursor is restarted on the matching layout.
	/// </summary>
	private void Dialog_SetEnable(int _kind, int _chara_id) {
		m_dialog_proc = true;
		m_dialog_kind = _kind;
		m_checkSpace.SetActive(true);
		string message = string.Empty;
		string name_text = string.Empty;
		if(_chara_id != -1) {
			name_text = SingletonMonoBehaviour<LoadDataManager>.Instance.m_chara_s[_chara_id, 0];
		}
		switch(m_dialog_kind) {
		case DIALOG_KIND_NOT_EDIT:
			message = LocaleTextNames.GetLocaleText(80).Replace("【キャラクター名】", name_text);
			break;
		case DIALOG_KIND_NOT_RELEASE:
			message = LocaleTextNames.GetLocaleText(81).Replace("【キャラクター名】", name_text);
			break;
		case DIALOG_KIND_PROC_END:
			message = LocaleTextNames.GetLocaleText(360);
			break;
		case DIALOG_KIND_NEED_ONE_CHARA:
			message = LocaleTextNames.GetLocaleText(363);
			break;
		}
		// The text object is found by tag on every call rather than being cached.
		GameObject.FindGameObjectWithTag("Menu/Party/Check/Text").GetComponent<Text>().text = message;
		switch(m_dialog_kind) {
		case DIALOG_KIND_NOT_EDIT:
		case DIALOG_KIND_NOT_RELEASE:
		case DIALOG_KIND_NEED_ONE_CHARA:
			m_dialogBtnSingle.SetActive(true);
			m_dialogBtnDouble.SetActive(false);
			m_dialog_cur_kind = CUR_KIND_SIN;
			m_dialog_btn_kind = BTN_KIND_SIN;
			break;
		case DIALOG_KIND_PROC_END:
			m_dialogBtnSingle.SetActive(false);
			m_dialogBtnDouble.SetActive(true);
			m_dialog_cur_kind = CUR_KIND_DUB;
			m_dialog_btn_kind = BTN_KIND_DUB;
			break;
		}
		m_hard.StartCursor(m_dialog_cur_kind, false);
	}
	/// <summary>
	/// The cross button is routed through a click on the back button, so it ends up in the same
	/// Menu_Back case as a pointer click.
	/// </summary>
	private void Dialog_MainProc() {
		if(GamePadController.PUSH_CROSS_ONE()) {
			UIManager.RequestBtnClick(GetBackBtn());
		}
		m_hard.RequestProc(m_dialog_cur_kind, m_dialog_btn_kind, false, false);
		switch((eButtonUniqueType)SingletonMonoBehaviour<UIManager>.Instance.GetButtonEvent(eButtonActionType.Unique, false)) {
		// On a single-button dialog, Yes just closes it. On the end-of-edit dialog, Yes runs the
		// end callback and does not clear m_dialog_proc.
		case eButtonUniqueType.Menu_Common_Yse:
			switch(m_dialog_kind) {
			case DIALOG_KIND_NOT_EDIT:
			case DIALOG_KIND_NOT_RELEASE:
			case DIALOG_KIND_NEED_ONE_CHARA:
				m_dialog_proc = false;
				m_checkSpace.SetActive(false);
				break;
			case DIALOG_KIND_PROC_END:
				if(m_proc_end_callback != null) {
					m_proc_end_callback();
				}
				break;
			}
			break;
		case eButtonUniqueType.Menu_Back:
		case eButtonUniqueType.Menu_Common_No:
			m_dialog_proc = false;
			m_checkSpace.SetActive(false);
			break;
		}
	}
	/// <summary>
	/// Handles input while the main list has focus. Pad presses become button clicks, which then
	/// come back as select or unique events from UIManager. Picking a new slot moves the chip
	/// there. Picking the current slot again either reports a party lock or starts the slide to the
	/// backup list.
	/// </summary>
	private void Edit_MainProc() {
		Anim_MainProc(true);
		int move_relative_index = -1;
		// Left and right wrap within the four slots, from 0 to 3. Circle re-clicks the current
		// slot, which counts as a second selection.
		if(GamePadController.PUSH_LEFT_ONE()) {
			move_relative_index = m_anim_main_select_index - 1;
			if(move_relative_index < 0) {
				move_relative_index = 3;
			}
		} else if(GamePadController.PUSH_RIGHT_ONE()) {
			move_relative_index = m_anim_main_select_index + 1;
			if(move_relative_index > 3) {
				move_relative_index = 0;
			}
		} else if(GamePadController.PUSH_CIRCLE_ONE()) {
			move_relative_index = m_anim_main_select_index;
		}
		if(move_relative_index != -1) {
			// Button names are 1-based, so slot index 0 maps to chara_1.
			UIManager.RequestBtnClick(GetMainBtn(move_relative_index + 1));
		}
		int select = SingletonMonoBehaviour<UIManager>.Instance.GetButtonEvent(eButtonActionType.Select, true);
		if(select != -1) {
			// GetSE_Cursor receives whether the selection moved, so moving and confirming sound
			// different.
			SingletonMonoBehaviour<AudioManager>.Instance.SE_Play(AudioName.GetSeFileName(ConstantName.GetSE_Cursor((m_anim_main_select_index != select))));
			if(m_anim_main_select_index != select) {
				Anim_ChangeChipTarget(true, select);
			} else if(m_anim_main_chara_id != -1 && SingletonMonoBehaviour<SaveDataManager>.Instance.Chara_CheckPartyLock(m_anim_main_chara_id)) {
				Dialog_SetEnable(DIALOG_KIND_NOT_EDIT, m_anim_main_chara_id);
			} else {
				ChangeProcInitialize(true);
			}
			// The index is updated only after the comparisons above, which need the previous
			// selection. ResetButtonData then clears the event so it is not handled again on the
			// next frame.
			m_anim_main_select_index = select;
			SingletonMonoBehaviour<UIManager>.Instance.ResetButtonData();
		}
		if(GamePadController.PUSH_CROSS_ONE()) {
			UIManager.RequestBtnClick(GetBackBtn());
		}
		if(GamePadController.PUSH_TRIANGLE_ONE()) {
			UIManager.RequestBtnClick(GetChangeBtn());
		}
		switch((eButtonUniqueType)SingletonMonoBehaviour<UIManager>.Instance.GetButtonEvent(eButtonActionType.Unique, false)) {
		case eButtonUniqueType.Menu_Back:
			SaveDataManager sav = SingletonMonoBehaviour<SaveDataManager>.Instance;
			// Leaving with an empty party is refused with a dialog. When there is no end callback,
			// Back does nothing else.
			int party_count = sav.Party_GetCount(m_edit_kind);
			if(party_count == 0) {
				Dialog_SetEnable(DIALOG_KIND_NEED_ONE_CHARA, -1);
			} else {
				if(m_party_member_change && m_edit_kind == -1) {
					SingletonMonoBehaviour<CharacterManager>.Instance.Player_AllAnimationSetting(false, false);
				}
				if(m_proc_end_callback != null) {
					if(!m_use_proc_end_dialog) {
						m_proc_end_callback();
					} else {
						Dialog_SetEnable(DIALOG_KIND_PROC_END, -1);
					}
				}
			}
			break;
		case eButtonUniqueType.Menu_Char_Change:
			Status_SetCharaData(m_anim_main_chara_id);
			break;
		}
	}
	/// <summary>
	/// Handles input while the backup list has focus. The list is laid out five per row. Confirming
	/// a character either reports why it cannot be used or writes it into the main slot chosen
	/// earlier (m_anim_main_select_index), then slides back to the main list.
	/// </summary>
	private void Edit_BackupProc() {
		const bool PARTY_TRUE = true;
		Anim_MainProc(false);
		bool circle = false;
		int move_relative_index = -1;
		// last is -1 when no character is registered. In that case the wrap targets below can be
		// negative.
		int last = m_entryed_chara_count - 1;
		if(GamePadController.PUSH_LEFT_ONE()) {
			move_relative_index = m_anim_back_select_index - 1;
			if(move_relative_index < 0) {
				move_relative_index = last;
			}
		} else if(GamePadController.PUSH_UP_ONE()) {
			move_relative_index = m_anim_back_select_index - 5;
			if(move_relative_index < 0) {
				move_relative_index = m_anim_back_select_index + 5;
				if(move_relative_index > last) {
					move_relative_index = 0;
				}
			}
		} else if(GamePadController.PUSH_RIGHT_ONE()) {
			move_relative_index = m_anim_back_select_index + 1;
			if(move_relative_index > last) {
				move_relative_index = 0;
			}
		} else if(GamePadController.PUSH_DOWN_ONE()) {
			move_relative_index = m_anim_back_select_index + 5;
			if(move_relative_index > last) {
				move_relative_index = m_anim_back_select_index - 5;
				if(move_relative_index < 0) {
					move_relative_index = last;
				}
			}
		} else if(GamePadController.PUSH_CIRCLE_ONE()) {
			move_relative_index = m_anim_back_select_index;
			circle = true;
		}
		if(move_relative_index != -1) {
			// No click is sent when a wrap lands on the current cell. A click only goes out when
			// the index moved or circle was pressed.
			if(m_anim_back_select_index != move_relative_index || circle) {
				UIManager.RequestBtnClick(GetBackupBtn(move_relative_index + 1));
			}
		}
		int select = SingletonMonoBehaviour<UIManager>.Instance.GetButtonEvent(eButtonActionType.Select, true);
		if(select != -1) {
			if(m_anim_back_select_index != select) {
				SingletonMonoBehaviour<AudioManager>.Instance.SE_Play(AudioName.GetSeFileName(ConstantName.GetSE_Cursor(true)));
			} else {
				SingletonMonoBehaviour<AudioManager>.Instance.SE_Play(AudioName.GetSeFileName(72));
			}
			if(m_anim_back_select_index != select) {
				Anim_ChangeChipTarget(false, select);
			} else {
				//変更処理
				SaveDataManager sav = SingletonMonoBehaviour<SaveDataManager>.Instance;
				// XOR with true negates the result, so a character that is not active counts as
				// locked. So does one that Party_CheckUseOtherTemp reports for this template.
				bool party_lock = sav.Chara_CheckActive(m_anim_back_chara_id) ^ PARTY_TRUE;
				if(!party_lock) {
					party_lock = sav.Party_CheckUseOtherTemp(m_anim_back_chara_id, m_edit_kind);
				}
				// Confirming the character that already sits in the edited main slot means
				// removing it. That is refused when it is the last party member.
				bool party_last_back_select = m_anim_main_chara_id == m_anim_back_chara_id;
				bool party_last_main = (sav.Party_GetCount(m_edit_kind) == 1) && party_last_back_select;
				if(party_lock || party_last_main) {
					if(party_lock) {
						Dialog_SetEnable(DIALOG_KIND_NOT_EDIT, m_anim_back_chara_id);
					} else if(party_last_main) {
						Dialog_SetEnable(DIALOG_KIND_NOT_RELEASE, m_anim_back_chara_id);
					}
				} else {
					m_party_member_change = true;
					int append_index = sav.Party_CheckEntryChara(m_anim_back_chara_id, -1, m_edit_kind);
					int back_move_target_id = m_anim_back_chara_id;
					int main_move_target_id = m_anim_main_chara_id;
					Transform chara_space = m_mainSpace.transform.Find(PARTY_CHARA_SPACE_PATH);
					// When Party_CheckEntryChara returns an index, the character already holds
					// that main slot. The two slots are swapped, and that slot is redrawn with the
					// edited slot's former occupant.
					if(!party_last_back_select && append_index != -1) {
						sav.Party_ChangeNumber(m_anim_main_select_index, append_index, m_edit_kind);
						SetCharacterData(PARTY_TRUE, false, chara_space.Find(PARTY_CHARACTER_PATH + (append_index + 1)), append_index, main_move_target_id);
					} else if(!party_last_back_select) {
						sav.Party_Entry(m_anim_main_select_index, m_anim_back_chara_id, m_edit_kind);
					} else {
						sav.Party_Release(m_anim_main_select_index, false, m_edit_kind);
						back_move_target_id = -1;
					}
					// The edited slot is redrawn with the new occupant, or emptied after a
					// release. The chip is re-registered only when the slot was empty before,
					// because the chip reference was nulled then, while a filled slot keeps the
					// same RawImage.
					m_anim_main_chara_id = back_move_target_id;
					SetCharacterData(PARTY_TRUE, main_move_target_id == -1, chara_space.Find(PARTY_CHARACTER_PATH + (m_anim_main_select_index + 1)), m_anim_main_select_index, back_move_target_id);
					ChangeProcInitialize(false);
					// The data-change callback runs only after the save data and the display are
					// updated, and the slide has been started.
					if(m_data_change_callback != null) {
						m_data_change_callback();
					}
				}
			}
			m_anim_back_select_index = select;
			SingletonMonoBehaviour<UIManager>.Instance.ResetButtonData();
		}
		if(GamePadController.PUSH_CROSS_ONE()) {
			UIManager.RequestBtnClick(GetBackBtn());
		}
		if(GamePadController.PUSH_TRIANGLE_ONE()) {
			UIManager.RequestBtnClick(GetChangeBtn());
		}
		// Back leaves the backup list without changes by sliding back to the main list.
		switch((eButtonUniqueType)SingletonMonoBehaviour<UIManager>.Instance.GetButtonEvent(eButtonActionType.Unique, false)) {
		case eButtonUniqueType.Menu_Back:
			ChangeProcInitialize(false);
			break;
		case eButtonUniqueType.Menu_Char_Change:
			Status_SetCharaData(m_anim_back_chara_id);
			break;
		}
	}
	/// <summary>
	/// Disabling the GraphicRaycaster blocks pointer input until the OTHER_SHOW phase re-enables
	/// it.
	/// </summary>
	private void ChangeProcInitialize(bool _main) {
		m_change_proc = true;
		m_change_main_proc = _main;
		ChangeProcNext(CHANGE_KIND_OTHER_HIDE);
		RaycastActiveCnavas(false);
	}
	/// <summary>
	/// Sets the next phase and its deadline. ChangeProc derives the progress from
	/// m_change_end_time, so each phase's duration has to be set here first.
	/// </summary>
	private void ChangeProcNext(int _next_kind) {
		switch(_next_kind) {
		case CHANGE_KIND_OTHER_HIDE:
			m_change_time = CHANGE_OTHER_HIDE_TIME;
			break;
		case CHANGE_KIND_PUSH:
			m_change_time = CHANGE_PUSH_TIME;
			break;
		case CHANGE_KIND_PULL:
			m_change_time = CHANGE_PULL_TIME;
			break;
		case CHANGE_KIND_OTHER_SHOW:
			m_change_time = CHANGE_OTHER_SHOW_TIME;
			break;
		}
		m_change_kind = _next_kind;
		m_change_end_time = Time.time + m_change_time;
	}
	/// <summary>
	/// Drives the four-phase slide: fade out the surrounding UI, push the two lists apart, pull
	/// them back with the other list on top, then fade the UI in. alpha runs from 1 down to 0
	/// through each phase. Example: 0.05 s into a 0.125 s PUSH, alpha is 0.6, so the main list sits
	/// at 45 × 0.4 = 18.
	/// </summary>
	private void ChangeProc() {
		const bool LOAD_TRUE = true;
		float alpha = Mathf.Clamp01((m_change_end_time - Time.time) / m_change_time);
		bool next_set = alpha <= 0.0f;
		switch(m_change_kind) {
		case CHANGE_KIND_OTHER_HIDE:
			OtherSetAlpha(alpha);
			// The backup cursor fades out only when leaving the backup list, and fades in only
			// when entering it.
			if(!m_change_main_proc) {
				m_backup_cursol_image.SetAlpha(alpha);
			}
			if(next_set) {
				ChangeProcNext(CHANGE_KIND_PUSH);
				// The main slot's character id is stored on the way in so that the return trip can
				// hide the same message again. This holds even if the slot's occupant changed
				// meanwhile.
				if(m_change_main_proc) {
					m_change_remove_mes_hide_index = m_anim_main_chara_id;
				}
				SetReleaseMessage(m_change_main_proc, m_change_remove_mes_hide_index);
			}
			break;
		case CHANGE_KIND_PUSH:
			// During PUSH, the destination list's mask fades from 0.3 to 0. During PULL, the
			// source list's mask fades in to 0.3, leaving the unfocused list dimmed.
			SetMaskAlpha(!m_change_main_proc, PARTY_MASK_ALPHA * alpha);
            ((RectTransform)m_mainSpace.transform).SetAnchoredPositionY(CHANGE_MOVE_UP * (1.0f - alpha));
			((RectTransform)m_backupSpace.transform).SetAnchoredPositionY(CHANGE_MOVE_DOWN * (1.0f - alpha));
			if(next_set) {
				if(m_change_main_proc) {
					// At the widest separation, the destination list is moved to the end of the
					// sibling order so it draws above the other list when they close again.
					m_backupSpace.transform.SetAsLastSibling();
				} else {
					m_mainSpace.transform.SetAsLastSibling();
				}
				ChangeProcNext(CHANGE_KIND_PULL);
			}
			break;
		case CHANGE_KIND_PULL:
			SetMaskAlpha(m_change_main_proc, PARTY_MASK_ALPHA * (1.0f - alpha));
            ((RectTransform)m_mainSpace.transform).SetAnchoredPositionY(CHANGE_MOVE_UP * alpha);
			((RectTransform)m_backupSpace.transform).SetAnchoredPositionY(CHANGE_MOVE_DOWN * alpha);
			if(next_set) {
				ChangeProcNext(CHANGE_KIND_OTHER_SHOW);
			}
			break;
		case CHANGE_KIND_OTHER_SHOW:
			OtherSetAlpha(1.0f - alpha);
			if(m_change_main_proc) {
				m_backup_cursol_image.SetAlpha(1.0f - alpha);
			}
			if(next_set) {
				m_change_proc = false;
				// Focus goes to the destination list. Only that list's button space stays
				// interactable, so clicks on the dimmed list are ignored.
				m_party_main_proc = m_change_main_proc ^ LOAD_TRUE;
				RaycastActiveCnavas(true);
				m_mainSpace.transform.Find(PARTY_BUTTON_SPACE_PATH).gameObject.GetComponent<CanvasGroup>().interactable = (m_change_main_proc ^ LOAD_TRUE);
				m_backupSpace.transform.Find(PARTY_BUTTON_SPACE_PATH).gameObject.GetComponent<CanvasGroup>().interactable = m_change_main_proc;
			}
			break;
		}
	}
	/// <summary>
	/// The two tagged groups are looked up once and cached, until RequestDestroy clears the cache.
	/// </summary>
	private void OtherSetAlpha(float _alpha) {
		if(m_change_hide_groups == null) {
			m_change_hide_groups = new CanvasGroup[CHANGE_OTHER_HIDE_LENGHT];
			m_change_hide_groups[0] = GameObject.FindGameObjectWithTag("Menu/Party/Band").GetComponent<CanvasGroup>();
			m_change_hide_groups[1] = GameObject.FindGameObjectWithTag("Menu/Party/Button/Space").GetComponent<CanvasGroup>();
		}
		for(int i = 0; i < CHANGE_OTHER_HIDE_LENGHT; i++) {
			m_change_hide_groups[i].alpha = _alpha;
		}
		m_backBtnSpace.alpha = _alpha;
	}
	/// <summary>
	/// Triangle toggles the panel off just as it opened it, since both Char_Change and Back close
	/// it.
	/// </summary>
	private void Status_MainProc() {
		if(GamePadController.PUSH_CROSS_ONE()) {
			UIManager.RequestBtnClick(GetBackBtn());
		}
		if(GamePadController.PUSH_TRIANGLE_ONE()) {
			UIManager.RequestBtnClick(GetChangeBtn());
		}
		switch((eButtonUniqueType)SingletonMonoBehaviour<UIManager>.Instance.GetButtonEvent(eButtonActionType.Unique, false)) {
		case eButtonUniqueType.Menu_Char_Change:
		case eButtonUniqueType.Menu_Back:
			m_status_proc = false;
			m_statusSpace.SetActive(false);
			break;
		}
	}
	/// <summary>
	/// Fills the status panel by the m_id of each EntryController child. Id 0 sets the name and the
	/// element icon on its parent and skips the shared text write. Ids 1 to 11 each write one stat.
	/// An id of -1 leaves the panel closed.
	/// </summary>
	private void Status_SetCharaData(int _chara_id) {
		if(_chara_id == -1) {
			return;
		}
		m_status_proc = true;
		m_statusSpace.SetActive(true);
		LoadDataManager load = SingletonMonoBehaviour<LoadDataManager>.Instance;
		SaveDataManager sav = SingletonMonoBehaviour<SaveDataManager>.Instance;
		EntryController[] target_status = m_statusSpace.GetComponentsInChildren<EntryController>();
		int i;
		int j = target_status.Length;
		string setting_text = string.Empty;
		for(i = 0;i < j;i++) {
			switch(target_status[i].m_id) {
			case 0:
				target_status[i].gameObject.GetComponent<Text>().text = load.m_chara_s[_chara_id, 0];
				target_status[i].gameObject.GetComponent<Text>().UpdatePreferredSize(true, false);
				Image ic_btn = target_status[i].gameObject.transform.parent.gameObject.GetComponent<Image>();
				ic_btn.sprite = SingletonMonoBehaviour<CacheManager>.Instance.GetElementIcon(sav.Chara_GetElementAtMenu(_chara_id, true, -1, -1, -1));
				ItemUIDataView.SetIconAlign(ic_btn.rectTransform, (RectTransform)m_statusSpace.transform.Find(STATUS_WINDOW_PATH));
				continue;
			case 1:
				setting_text = sav.Chara_GetLevel(_chara_id).ToString();
				break;
			case 2:
				setting_text = sav.Chara_GetHPAtMenu(_chara_id, true, -1, -1, -1, false, -1).ToString();
				break;
			case 3:
				setting_text = sav.Chara_GetSPAtMenu(_chara_id, true, -1, -1, -1).ToString();
				break;
			case 4:
				setting_text = sav.Chara_GetAvoidAtMenu(_chara_id, true, -1, -1, -1).ToString();
				break;
			case 5:
				setting_text = sav.Chara_GetAttackAtMenu(_chara_id, true, -1, -1, -1, false, -1).ToString();
				break;
			case 6:
				setting_text = sav.Chara_GetGuardAtMenu(_chara_id, true, -1, -1, -1, false, -1).ToString();
				break;
			case 7:
				setting_text = sav.Chara_GetSpeedAtMenu(_chara_id, true, -1, -1, -1).ToString();
				break;
			case 8:
				setting_text = sav.Chara_GetSplitAtMenu(_chara_id, true, -1, -1, -1).ToString();
				break;
			case 9:
				setting_text = sav.Chara_GetCriticalRateAtMenu(_chara_id, true, -1, -1, -1).ToString();
				break;
			case 10:
				setting_text = sav.Chara_GetCriticalDamageAtMenu(_chara_id, true, -1, -1, -1).ToString();
				break;
			case 11:
				setting_text = sav.Chara_GetStaminaAtMenu(_chara_id, true, -1, -1, -1).ToString();
				break;
			}
			target_status[i].gameObject.GetComponent<Text>().text = setting_text;
		}
	}
	/// <summary>
	/// The callbacks are released so they do not outlive this component.
	/// </summary>
	private void OnDestroy() {
		m_data_change_callback = null;
		m_proc_end_callback = null;
	}
	/// <summary>
	/// With _new_create false, the callbacks, the registered count, the mask arrays and the cursor
	/// image from the previous call are reused, so the first call must pass true. _back_filter_hide
	/// only ever hides the filter; it never re-enables it.
	/// </summary>
	public void Initialize(int _temp_kind, bool _new_create, bool _use_proc_end_dialog, System.Action _data_change, System.Action _proc_end, bool _back_filter_hide) {
		if(m_hard == null) {
			m_hard = this.gameObject.GetComponent<HardkeyCursolEntry>();
		}
		m_hard.Initialize();
		m_edit_kind = _temp_kind;
		m_use_proc_end_dialog = _use_proc_end_dialog;
		if(_new_create) {
			m_data_change_callback = _data_change;
			m_proc_end_callback = _proc_end;
		}
		SaveDataManager sav = SingletonMonoBehaviour<SaveDataManager>.Instance;
		if(_new_create) {
			m_entryed_chara_count = 0;
			// Registered characters are counted over ids 0 to 9, matching the ten backup cells.
			for(int i = 0; i < 10; i++) {
				if(sav.Chara_CheckEntry(i)) {
					m_entryed_chara_count++;
				}
			}
		}
		m_mainSpace.SetActive(true);
		m_backupSpace.SetActive(true);
		m_checkSpace.SetActive(false);
		m_statusSpace.SetActive(false);
		Anim_Initialize();
		if(_new_create) {
			m_mask_main_images = new Image[PARTY_MASK_LENGTH];
			m_mask_backup_images = new Image[PARTY_MASK_LENGTH];
		}
		// The party is aligned before the cells are read from the save data.
		sav.Party_RequestAlign(m_edit_kind);
		CharacterSpaceInitialize(true);
		CharacterSpaceInitialize(false);
		m_party_main_proc = true;
		m_party_member_change = false;
		m_change_proc = false;
		m_dialog_proc = false;
		m_status_proc = false;
		if(_new_create) {
			m_backup_cursol_image = GameObject.FindGameObjectWithTag("Menu/Party/Backup/Cursol").GetComponent<Image>();
		}
		m_backup_cursol_image.SetAlpha(0.0f);
		if(_back_filter_hide) {
			this.gameObject.transform.Find(BACK_FILTER).gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// After this, the cached references are gone, so Initialize must run again with _new_create
	/// true before MainProc.
	/// </summary>
	public void RequestDestroy() {
		Anim_Destroy();
		m_mask_main_images = null;
		m_mask_backup_images = null;
		m_change_hide_groups = null;
		m_backup_cursol_image = null;
	}
	/// <summary>
	/// Only one handler runs per frame. The transition blocks all input, and an open dialog or the
	/// status panel blocks editing.
	/// </summary>
	public void MainProc() {
		if(m_change_proc) {
			ChangeProc();
			return;
		} else if(m_dialog_proc) {
			Dialog_MainProc();
			return;
		} else if(m_status_proc) {
			Status_MainProc();
			return;
		}
		if(m_party_main_proc) {
			Edit_MainProc();
		} else {
			Edit_BackupProc();
		}
	}
	private GameObject GetTargetSpace(bool _main) {
		if(_main) {
			return m_mainSpace;
		}
		return m_backupSpace;
	}
	/// <summary>
	/// Builds one list: four cells for the main list and ten for the backup list. Cells from the
	/// registered count upward are hidden in both the character and button spaces. Only the first
	/// cell registers its chip for animation. The main list starts unmasked and interactable, while
	/// the backup list starts masked at 0.3 and non-interactable.
	/// </summary>
	private void CharacterSpaceInitialize(bool _main) {
		int i;
		SaveDataManager sav = SingletonMonoBehaviour<SaveDataManager>.Instance;
		LoadDataManager load = SingletonMonoBehaviour<LoadDataManager>.Instance;
		CacheManager cache = SingletonMonoBehaviour<CacheManager>.Instance;
		const int SPACE_NUM_MAIN = 4;
		int loop;
		if(_main) {
			loop = SPACE_NUM_MAIN;
		} else {
			loop = 10;
		}
		//キャラクターデータ表示設定
		GameObject chara_space = GetTargetSpace(_main).transform.Find(PARTY_CHARA_SPACE_PATH).gameObject;
		GameObject btn_space = GetTargetSpace(_main).transform.Find(PARTY_BUTTON_SPACE_PATH).gameObject;
		// With fewer registered characters than main slots, for example two, main cells 3 and 4
		// are also hidden.
		for(i = m_entryed_chara_count; i < loop; i++) {
			chara_space.transform.Find(PARTY_CHARACTER_PATH + (i + 1)).gameObject.SetActive(false);
			btn_space.transform.Find(PARTY_CHARACTER_PATH + (i + 1)).gameObject.SetActive(false);
		}
		btn_space.gameObject.GetComponent<CanvasGroup>().interactable = _main;
		int target_member_num = Mathf.Min(loop, m_entryed_chara_count);
		for(i = 0;i < target_member_num;i++) {
			SetCharacterData(_main, (i == 0), chara_space.transform.Find(PARTY_CHARACTER_PATH + (i + 1)), i, (_main)?sav.Party_GetCharacterIDAtOrder(i, m_edit_kind):sav.Chara_GetCharacterIDAtOrder(i));
		}
		if(_main) {
			m_mask_main_images[0] = GetTargetSpace(_main).transform.Find(PARTY_MASK_PATH_1).gameObject.GetComponent<Image>();
			m_mask_main_images[1] = GetTargetSpace(_main).transform.Find(PARTY_MASK_PATH_2).gameObject.GetComponent<Image>();
			SetMaskAlpha(_main, 0.0f);
		} else {
			m_mask_backup_images[0] = GetTargetSpace(_main).transform.Find(PARTY_MASK_PATH_1).gameObject.GetComponent<Image>();
			m_mask_backup_images[1] = GetTargetSpace(_main).transform.Find(PARTY_MASK_PATH_2).gameObject.GetComponent<Image>();
			SetMaskAlpha(_main, PARTY_MASK_ALPHA);
		}
	}
	/// <summary>
	/// Draws one cell, where a -1 id shows placeholder texts and hides the chip and icon.
	/// _chip_entry makes this cell the animated chip of its list. The header shows the party lock
	/// in the main list; in the backup list it shows whether the character is inactive or used by
	/// another template.
	/// </summary>
	private void SetCharacterData(bool _main, bool _chip_entry, Transform _chara_obj, int _index, int _chara_id) {
		const bool PARTY_TRUE = true;
		LoadDataManager load = SingletonMonoBehaviour<LoadDataManager>.Instance;
		SaveDataManager sav = SingletonMonoBehaviour<SaveDataManager>.Instance;
		CacheManager cache = SingletonMonoBehaviour<CacheManager>.Instance;
		bool non_null = (_chara_id != -1);
		RawImage chip = _chara_obj.Find(PARTY_CHARACTER_CHIP_PATH).gameObject.GetComponent<RawImage>();
		if(non_null) {
			chip.texture = SingletonMonoBehaviour<CacheManager>.Instance.GetPlayerChip();
			// New chips start on frame 2, the same resting frame used by the animation reset.
			Anim_SetChip(chip, _chara_id, 2);
		} else {
			chip.SetAlpha(0.0f);
		}
		Image element = _chara_obj.Find(PARTY_CHARACTER_ELEMENT_PATH).GetComponent<Image>();
		if(non_null) {
			element.SetAlpha(1.0f);
			element.sprite = cache.GetElementIcon(sav.Chara_GetElementAtMenu(_chara_id, true, -1, -1, -1));
		} else {
			element.SetAlpha(0.0f);
		}
		_chara_obj.Find(PARTY_CHARACTER_NAME_PATH).gameObject.GetComponent<Text>().text = (non_null)?load.m_chara_s[_chara_id, 0]:LocaleTextNames.GetLocaleText(74);
		_chara_obj.Find(PARTY_CHARACTER_LEVEL_PATH).gameObject.GetComponent<Text>().text = (non_null)?LocaleTextNames.GetLocaleText(77).Replace("【レベル値】", sav.Chara_GetLevel(_chara_id).ToString()):LocaleTextNames.GetLocaleText(75);
		_chara_obj.Find(PARTY_CHARACTER_HP_PATH).gameObject.GetComponent<Text>().text = (non_null)?LocaleTextNames.GetLocaleText(78).Replace("【HP値】", sav.Chara_GetHPAtMenu(_chara_id, true, -1, -1, -1, false, -1).ToString()):LocaleTextNames.GetLocaleText(76);
		if(_main) {
			if(non_null) {
				_chara_obj.Find(PARTY_CHARACTER_HEADER_PATH).gameObject.SetActive(sav.Chara_CheckPartyLock(_chara_id));
			} else {
				_chara_obj.Find(PARTY_CHARACTER_HEADER_PATH).gameObject.SetActive(false);
			}
			if(_chip_entry) {
				m_anim_main_chip = chip;
				m_anim_main_chara_id = _chara_id;
			}
		} else {
			GameObject header = _chara_obj.Find(PARTY_CHARACTER_HEADER_PATH).gameObject;
			if(non_null) {
				bool lock_flag = sav.Chara_CheckActive(_chara_id) ^ PARTY_TRUE;
				if(!lock_flag) {
					lock_flag = sav.Party_CheckUseOtherTemp(_chara_id, m_edit_kind);
				}
				if(lock_flag) {
					header.SetActive(true);
					header.GetComponentInChildren<Text>().text = LocaleTextNames.GetLocaleText(72);
				} else {
					header.SetActive(false);
				}
			} else {
				header.SetActive(false);
			}
			if(_chip_entry) {
				m_anim_back_chip = chip;
				m_anim_back_chara_id = _chara_id;
			}
		}
	}
	/// <summary>
	/// Finds the backup cell holding _chara_id and shows or hides its header with the release text.
	/// Unknown or -1 ids are ignored.
	/// </summary>
	private void SetReleaseMessage(bool _active, int _chara_id) {
		int i;
		int target = -1;
		SaveDataManager sav = SingletonMonoBehaviour<SaveDataManager>.Instance;
		for(i = 0;i < m_entryed_chara_count;i++) {
			if(_chara_id == sav.Chara_GetCharacterIDAtOrder(i)) {
				target = i;
				break;
			}
		}
		if(target == -1) {
			return;
		}
		Transform char_space = m_backupSpace.transform.Find(PARTY_CHARA_SPACE_PATH);
		GameObject msg = char_space.Find(PARTY_CHARACTER_PATH + (target + 1)).Find(PARTY_CHARACTER_HEADER_PATH).gameObject;
		msg.SetActive(_active);
		if(_active) {
			msg.GetComponentInChildren<Text>().text = LocaleTextNames.GetLocaleText(73);
		}
	}
	/// <summary>
	/// Both arrays must already be filled by CharacterSpaceInitialize, which allocates their
	/// contents.
	/// </summary>
	private void SetMaskAlpha(bool _main, float _alpha) {
		if(_main) {
			for(int i = 0; i < PARTY_MASK_LENGTH; i++) {
				m_mask_main_images[i].SetAlpha(_alpha);
			}
		} else {
			for(int i = 0; i < PARTY_MASK_LENGTH; i++) {
				m_mask_backup_images[i].SetAlpha(_alpha);
			}
		}
	}
	private void RaycastActiveCnavas(bool _active) {
		this.gameObject.GetComponent<GraphicRaycaster>().enabled = _active;
	}
	/// <summary>
	/// Each button getter returns the object that UIManager.RequestBtnClick receives to simulate a
	/// click. The main and backup getters take a 1-based index.
	/// </summary>
	public GameObject GetBackBtn() {
		return m_backBtnSpace.gameObject.transform.Find(BACK_BTN_PATH).gameObject;
	}
	public GameObject GetMainBtn(int _index) {
		return m_mainSpace.transform.Find(MAIN_BTN_PATH + _index).gameObject;
	}
	public GameObject GetBackupBtn(int _index) {
		return m_backupSpace.transform.Find(BACKUP_BTN_PATH + _index).gameObject;
	}
	public GameObject GetChangeBtn() {
		return GameObject.FindGameObjectWithTag("Menu/Char/ChangeButton").gameObject;
	}
}
