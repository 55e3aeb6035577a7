/*
 * Pairs one or more cursor images with groups of buttons set in the Inspector and routes the
 * owner's gamepad input into GamePadManager. Initialize must run first. It shows or hides each
 * cursor and sets its position to -1, and it places the cursors marked to show at their start
 * button. It also adds a click listener to every button in each cursor's starting group, so a
 * click moves that cursor onto the clicked button through RequestRefresh. RequestProc and
 * RequestListPorc read a cursor's stored position, let GamePadManager move it, write the result
 * back and play the cursor's sound for direction keys.
 */
using UnityEngine;
using UnityEngine.UI;

//ハードキーのカーソル生成＆制御クラス
public class HardkeyCursolEntry : MonoBehaviour
{
	//-------------------------------------
	// カーソル用

	[System.Serializable]
	public class cCursorEntry {
		[SerializeField] public Image				m_cur_obj;
		[SerializeField] public Hardkey_CursorSC	m_sc;
		[SerializeField] public bool				m_start_show;
		[SerializeField] public int					m_start_btn_kind;	//! m_btn_listの該当配列番号
		[SerializeField] public int					m_start_btn_index;	//! 開始時のインデクス番号

		/// <summary>
		/// -1 means no button is selected; otherwise this value indexes the button group the caller
		/// passes in.
		/// </summary>
		public	int		m_cur_no { get; set; }	//! 現在のカーソル位置情報
	}

	[SerializeField] public cCursorEntry[]						m_cur_list;


	//-------------------------------------
	// ボタン用

	[System.Serializable]
	public class cBtnEntry {
		[SerializeField] public Button[] m_btns;
		[SerializeField] public bool	 m_use_anchored_pos;		// anchordPositionを使用する場合はtrue

	}

	[SerializeField] public cBtnEntry[]							m_btn_list;


	//-------------------------------------
	// 生成

	public HardkeyCursolEntry() {}

	//! 仮の生成（カーソル枠の数は使わない。実際の枠はキャンバスの HardkeyCursolEntry から取る）
	public HardkeyCursolEntry(int _slot_count) {}



	//-------------------------------------

	//! 初期化
	public void Initialize()
	{
		if (m_cur_list == null || m_cur_list.Length == 0)
		{
			return;
		}

		bool use_btn_list = false;

		if (m_btn_list != null && m_btn_list.Length > 0)
		{
			use_btn_list = true;
		}



		int cur_num = m_cur_list.Length;
		for (int i = 0; i < cur_num; i++)
		{
			m_cur_list[i].m_cur_obj.enabled = m_cur_list[i].m_start_show;
			m_cur_list[i].m_cur_no = -1;

			//表示する場合、カーソルの初期動作。初期フレームではできないので、何も動かさない場合。
			if (m_cur_list[i].m_start_show)
			{
				// Passing false skips the interactable-button search, so the cursor goes straight
				// to m_start_btn_index.
				StartCursor(i, false);
			}


			//ボタンのイベント追加
			if (!use_btn_list)
			{
				continue;
			}

			// ボタンの情報を取得
			int btn_kind = m_cur_list[i].m_start_btn_kind;



			if (m_btn_list[btn_kind].m_btns == null)
			{
				continue;
			}

			int num = m_btn_list[btn_kind].m_btns.Length;
			for (int j = 0; j < num; j++)
			{
				//ボタンイベント
				AddBtnClickEvent(i, btn_kind, j);
			}


		}


	}


	//! ボタン押下処理追加
	private void AddBtnClickEvent(int _cur_index, int _btn_index, int _btn_no)
	{
		// The captured indices make each click call RequestRefresh for that cursor, group and
		// button, which places the cursor on the clicked button.
		m_btn_list[_btn_index].m_btns[_btn_no].onClick.AddListener(
			delegate() {
				RequestRefresh(_cur_index, _btn_index, _btn_no);
			}
		);
	}

	//! カーソルの表示切替
	public void SetCursolActive( int _index, bool _active )
	{
		m_cur_list[_index].m_cur_obj.enabled = _active;
	}


	//! カーソルの始動
	public void StartCursor( int _index, bool _serach_init = false )
	{
		RequestRefresh(_index, m_cur_list[_index].m_start_btn_kind, m_cur_list[_index].m_start_btn_index, _serach_init);
	}


	//! ハードキー選択中
	public int RequestProc( int _cur_index, int _btn_index  , bool _key_cancel = false, bool _move_click = false )
	{
			//現在のカーソル情報を所得
		int cur_no = 0;
		int ret = 0;

		// カーソルがあるとき
		if (_cur_index >= 0)
		{
			cur_no = m_cur_list[_cur_index].m_cur_no;
			// prev_no keeps the position from before the move so that a change can be detected for
			// _move_click.
			int prev_no = cur_no;

			//通常ハードキー選択中
			ret = GamePadManager.HardKeyProc(
				(_btn_index >= 0 ? m_btn_list[_btn_index].m_btns : null), ref cur_no,
				m_cur_list[_cur_index].m_cur_obj.gameObject, _key_cancel, m_cur_list[_cur_index].m_sc, (_btn_index >= 0 ? m_btn_list[_btn_index].m_use_anchored_pos : false)
			);


			//カーソル情報入力
			m_cur_list[_cur_index].m_cur_no = cur_no;

			//SE再生
			if (ret >= 0 && ret <= 3)
			{
				// Only direction codes 0 to 3 play a sound; confirm (4) and no key (-1) stay
				// silent.
				m_cur_list[_cur_index].m_sc.SePlay(ret);


				// カーソル移動時
				if (_btn_index >= 0 && _move_click && prev_no != cur_no)
				{
					// With _move_click, landing on a different button also clicks it.
					UIManager.RequestBtnClick(m_btn_list[_btn_index].m_btns[cur_no].gameObject);
				}
			}
		}
		// カーソルがないとき
		else
		{
			//通常ハードキー選択中
			ret = GamePadManager.HardKeyProc(
				(_btn_index >= 0 ? m_btn_list[_btn_index].m_btns : null),
				ref cur_no, null, _key_cancel
			);
		}

		

		return ret;
	}


	//! カーソル強制更新
	public void RequestRefresh(int _cur_index, int _btn_index, int _cur_no = -99, bool _serach_init = false, bool _same_skip = false)
	{

		// A _cur_no of -99 means keep the cursor's stored position rather than set a new one.
		if (_cur_index >= 0)
		{
			int cur_no = m_cur_list[_cur_index].m_cur_no;

			//カーソルの要求位置と、現在のカーソル位置情報が同一の場合は、更新処理をスキップする
			if ( _same_skip && cur_no == _cur_no )
			{
				// _same_skip avoids redrawing when the requested index equals the stored one.
				return;
			}


			if (_btn_index >= 0 && _serach_init)
			{
				int findNum = 0;
				int num = m_btn_list[_btn_index].m_btns.Length;
				// Iteration -1 tries the start index first, then indices from 0 upward; the first
				// button that is active in the hierarchy and interactable wins. E.g. a disabled
				// start index 2 with button 0 active gives 0. If no button qualifies, _cur_no
				// stays as passed.
				for (int i = -1; i < num; i++)
				{
					if (i == -1)
					{
						findNum = m_cur_list[_cur_index].m_start_btn_index;
					}
					else
					{
						findNum = i;
					}

					if (m_btn_list[_btn_index].m_btns[findNum].gameObject.activeInHierarchy && m_btn_list[_btn_index].m_btns[findNum].interactable)
					{
						cur_no = findNum;
						_cur_no = cur_no;
						break;
					}
				}
			}

			//要求したカーソル値が存在における場合、入力処理を実行する
			if (_cur_no != -99)
			{
				cur_no = _cur_no;
				m_cur_list[_cur_index].m_cur_no = _cur_no;
			}

			//ここに移動したのは、再更新処理でボタンのイベントを呼ぶ必要性が出来たため
			GamePadManager.EtcRefreshCursol(
				(_btn_index >= 0 ? m_btn_list[_btn_index].m_btns : null), cur_no,
				m_cur_list[_cur_index].m_cur_obj.gameObject,
				m_cur_list[_cur_index].m_sc.m_parent_update, m_cur_list[_cur_index].m_sc.m_size_update, m_cur_list[_cur_index].m_sc.m_size_w_rate, m_cur_list[_cur_index].m_sc.m_size_h_rate,
				m_cur_list[_cur_index].m_sc.m_scale_update
				);

		}
		else {

			//ここに移動したのは、再更新処理でボタンのイベントを呼ぶ必要性が出来たため
			GamePadManager.EtcRefreshCursol(
				(_btn_index >= 0 ? m_btn_list[_btn_index].m_btns : null), _cur_no
			);

		}
	}

	//! ボタンの更新
	//! シーン移動のないポップアップ処理に使用されます
	public void SetBtns(int _cur_index, int _btn_index, Button[] _btns)
	{

		//配列解放
		m_btn_list[_btn_index].m_btns = null;

		//直接更新（参照渡し扱い）
		m_btn_list[_btn_index].m_btns = _btns;


		//ボタンに押された時のコールバックを設定
		int num = _btns.Length;
		// Listeners on the new buttons let clicks move cursor _cur_index onto them, and the
		// position is reset to 0 for the new array.
		for (int i = 0; i < num; i++)
		{
			//ボタンイベント
			AddBtnClickEvent(_cur_index, _btn_index, i);
		}


		//更新する必要がないので、カーソルの現在地は0固定とする
		m_cur_list[_cur_index].m_cur_no = 0;

	}


	//! リストスクロールが存在する場合のハードキー押下処理
	public int RequestListPorc( int _cur_index, int _btn_index, System.Func<ScrollListController> _list_func, bool _key_cancel = false )
	{
		//現在のカーソル情報を所得
		int cur_no = 0;
		int ret = 0;

		// Unlike RequestProc, this path indexes m_cur_list directly, so _cur_index must be a valid
		// cursor index.
		cur_no = m_cur_list[_cur_index].m_cur_no;

		//通常ハードキー選択中
		ret = GamePadManager.HardKeyProcAtScrollList(
			_list_func,
			(_btn_index >= 0 ? m_btn_list[_btn_index].m_btns : null), ref cur_no,
			m_cur_list[_cur_index].m_cur_obj.gameObject, _key_cancel, m_cur_list[_cur_index].m_sc, (_btn_index >= 0 ? m_btn_list[_btn_index].m_use_anchored_pos : false)
		);
		

		//カーソル情報入力
		m_cur_list[_cur_index].m_cur_no = cur_no;

		//SE再生
		if (ret >= 0 && ret <= 3)
		{
			m_cur_list[_cur_index].m_sc.SePlay(ret);
		}

		return ret;

	}


	//! カーソルオブジェクトの取得
	public GameObject GetCursorObj(int _cur_index)
	{
		return m_cur_list[_cur_index].m_cur_obj.gameObject;
	}

	//! ボタンオブジェクトの取得
	public GameObject GetBtnObj( int _cur_index, int _btn_index )
	{
		// The cursor's stored position is used as the button index, so it must be 0 or more here.
		return m_btn_list[_btn_index].m_btns[m_cur_list[_cur_index].m_cur_no].gameObject;
	}

	//! カーソルポジションの取得
	public int GetCursorNo(int _cur_index) {
		return m_cur_list[_cur_index].m_cur_no;
	}


}
