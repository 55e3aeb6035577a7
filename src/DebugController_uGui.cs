/*
 * Builds an in-game debug menu with uGUI and drives it from Update. While idle it waits for the
 * Debug_On unique button event, or for L1, R1 and Triangle held together, and then creates the top
 * screen as a layer object. Each screen's layer sits in m_layer_list at the index equal to its
 * turn value. A hard-key cursor, a scroll view and a close button for each layer are kept at the
 * same index in parallel lists. Button listeners only record which button was pressed. On a later
 * Update, the current turn's Proc method reads that record and clears the click flag. The flag
 * screen shows event flags 100 per page and toggles them through EventManager.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
using System;


public class DebugController_uGui : MonoBehaviour {

	//ページ切り替え
	int m_flag_page;

	/// <summary>
	/// レイヤータイプ
	/// </summary>
	const int TURN_INIT = -1;
	/// <summary>
	/// Turn values are also layer indexes: GetLayerIndex maps TURN_TOP to 0 and TURN_FLAG to 1, and
	/// TURN_INIT means no menu is open.
	/// </summary>
	const int TURN_TOP = 0;		//トップ画面
	const int TURN_FLAG = 1;	//フラグ操作	

	/// <summary>
	/// フラグのページ情報
	/// </summary>
	const int FLAG_PAGE_DRAW_LENGTH = 100;
	const int FLAG_PAGE_MAX_LENGTH = 9;

	/// <summary>
	/// レイヤー１番目の機能
	/// </summary>
	const int TOP_BTN_VIEW = 0;
	const int TOP_BTN_FLAG = 1;
	const int TOP_BTN_AUDIO = 2;
	const int TOP_BTN_SAVE = 3;
	const int TOP_BTN_CHARA = 4;
	const int TOP_BTN_PARTY = 5;
	const int TOP_BTN_ITEM = 6;
	const int TOP_BTN_OTHER = 7;
	const int TOP_BTN_FIELD = 8;
	const int TOP_BTN_ENCOUNT = 9;
	/// <summary>
	/// Flag_Create also uses TOP_BTN_BATTLE as the flag grid's column count, 10, and as the row
	/// length of its button loop.
	/// </summary>
	const int TOP_BTN_BATTLE = 10;
	const int TOP_BTN_BUFF = 11;
	const int TOP_BTN_RECT = 12;
	const int TOP_BTN_MOVE=13;
	const int TOP_BTN_QUEST=14;
	const int TOP_BTN_HARDKEY = 15;


	/// <summary>
	/// レイヤー最大数
	/// </summary>
	const int LAYER_MAX_LENGHT = 20;

	/// <summary>
	/// カーソルの取得名
	/// </summary>
	const string CURSOR_PATH = "cursor";

	/// <summary>
	/// パネルにアタッチされているテキスト
	/// </summary>
	const string BTN_TEXT_PATH = "text";

	/// <summary>
	/// スクロールパネルのパス
	/// </summary>
	const string SCROLL_PANEL_PATH = "panel";

	/// <summary>
	/// 基準の縦横ウィンドウ幅
	/// </summary>
	const float DEF_WIN_W = 1920;
	const float DEF_WIN_H = 1080;

	/// <summary>
	/// パネルの通常の横幅割合（ウィンドウを基準にする
	/// </summary>
	const float PANEL_DEF_W_RATE = 0.85f;

	/// <summary>
	/// ボタンの基準
	/// </summary>
	const float DEF_BTN_W = 700;
	const float DEF_BTN_H = 150;

	/// <summary>
	/// ボタンの文字大きさ
	/// </summary>
	const int DEF_BTN_FONT_SIZE = 40;

	/// <summary>
	/// ボタンを配置する場合のスペース
	/// </summary>
	const float DEF_SPACE = 10;
	/// <summary>
	/// Column count of the top screen grid.
	/// </summary>
	const int DEF_COUNT = 2;


	//UI生成に必要な項目をインスペクターから渡そう

	/// <summary>
	/// レイヤーオブジェクト
	/// </summary>
	[SerializeField]
	public GameObject m_layer;
	/// <summary>
	/// パネルにアタッチされているGridLayOutGroupにパネルの情報を設定する必要がある
	/// </summary>
	[SerializeField]
	public GameObject m_panel;

	/// <summary>
	/// スクロール機能
	/// </summary>
	[SerializeField]
	public GameObject m_scroll_view;


	/// <summary>
	/// ボタンオブジェクト
	/// </summary>
	[SerializeField]
	public GameObject m_btn;

	/// <summary>
	/// スライダー
	/// </summary>
	[SerializeField]
	public GameObject m_slider;

	/// <summary>
	/// テキスト単体
	/// </summary>
	[SerializeField]
	public GameObject m_text;


	/// <summary>
	/// Holds one root object per open layer. CreateUI adds a layer only when the count does not
	/// exceed the new index, so the top screen lands at 0 and the flag screen at 1.
	/// </summary>
	List<GameObject> m_layer_list = new List<GameObject>(LAYER_MAX_LENGHT);
	/// <summary>
	/// Index of the active layer, which Turn_Update uses to pick the cursor, scroll view and close
	/// button; -1 while idle.
	/// </summary>
	int m_layer_index = -1;

	/// <summary>
	/// Chooses which Proc method Turn_Update runs; CreateUI sets it even when it returns without
	/// building anything.
	/// </summary>
	int m_turn_state = TURN_INIT;

	/// <summary>
	/// ボタンのコールバック時に取得する値の一時置き場
	/// </summary>
	bool m_btn_click;
	/// <summary>
	/// Holds the last clicked button, so Flag_Proc can recolor it.
	/// </summary>
	UnityEngine.UI.Button m_btn_click_temp;
	/// <summary>
	/// Group and id captured from the clicked button. For example, 0 and 1 is the next-page button,
	/// and 1 and 42 toggles flag 42.
	/// </summary>
	int m_btn_proc_temp_1 = TURN_INIT;
	int m_btn_proc_temp_2 = TURN_INIT;
	int m_btn_proc_temp_3 = TURN_INIT;

	/// <summary>
	/// These run parallel to m_layer_list, and each layer adds one entry to every list. CreateUI
	/// adds the cursor, CreateScrollView the scroll and CreateBackBtnUI the close button. RemoveUI
	/// removes all of them at the same index.
	/// </summary>
	List<HardkeyCursolEntry> m_hard = new List<HardkeyCursolEntry>(LAYER_MAX_LENGHT);
	List<ScrollRectCustom> m_hard_scroll = new List<ScrollRectCustom>(LAYER_MAX_LENGHT);
	List<GameObject> m_back_btn = new List<GameObject>(LAYER_MAX_LENGHT);

	///ボタン項目の作成回数
	int m_create_count;



	/// <summary>
	/// フラグ管理
	/// </summary>
	/// <param name="_layer"></param>
	/// <returns></returns>
	bool Flag_Create(Transform _layer){

		bool ret = false;

		// A 2-column strip at the layer's top-left, 1632 wide (1920 × 0.85), for the page buttons
		// in group 0: id 0 goes back a page and id 1 goes forward.
		Transform panel = CreatePanel(_layer
		, 0,0,0
		, 1,1,1
		, 0,0
		, DEF_WIN_W * PANEL_DEF_W_RATE, DEF_BTN_H
		, DEF_BTN_W, DEF_BTN_H
		, DEF_SPACE, DEF_SPACE
		, 2);

		m_create_count = 0;

		Color BtnColor = GetColor_Gray();
		Color TextColor = Color.white;
		int FontSize = DEF_BTN_FONT_SIZE;
		TextAnchor FontAnchor = TextAnchor.MiddleCenter;

		
		CreateButton(panel, BtnColor
		,0,0,-1
		,FontSize
		, FontAnchor
		, TextColor, "前のページ");

		CreateButton(panel, BtnColor
		,0,1,-1
		,FontSize
		, FontAnchor
		, TextColor, "次のページ");





		// Two buttons in 2 columns make one row of 160 (150 plus 10 spacing). GetScrollSize then
		// returns 0 + 160, so the flag grid starts at y -160 and is 1080 - 160 = 920 tall.
		SetScrollHeight(panel.gameObject);

		float w = GetScrollSize(panel.gameObject);

		Transform scroll = CreateScrollView(_layer
		, 0,0,0
		, 1,1,1
		, 0,0-w
		, DEF_WIN_W * PANEL_DEF_W_RATE, DEF_WIN_H-w
		, DEF_BTN_W/5, 90
		, DEF_SPACE/2, DEF_SPACE/2
		, TOP_BTN_BATTLE);
		
		// Reset here so the flag grid's height counts only flag buttons.
		m_create_count = 0;

		var event_manager = SingletonMonoBehaviour<EventManager>.Instance;
		int count;
		int start_index=0;
		int btn_index=0;
		// First flag id of the page: page 3 shows 300 to 399. Ids stop below 960, so page 9 shows
		// 900 to 959, which is 60 buttons.
		int control=m_flag_page*FLAG_PAGE_DRAW_LENGTH;
		int max_flag=960;

		// Each inner pass fills one 10-button row, and both loops stop at 100 buttons or at flag
		// id 960.
		for(btn_index=0;btn_index<FLAG_PAGE_DRAW_LENGTH;){
			for(count=0;count<TOP_BTN_BATTLE && btn_index<FLAG_PAGE_DRAW_LENGTH;count++,btn_index++){
				start_index = btn_index+control;
				if(start_index>=max_flag) break;
				// Red marks a flag that is set; the button carries group 1 and the flag id, which
				// Flag_Proc toggles.
				CreateButton(scroll, (event_manager.CheckFlag(start_index)) ? GetColor_Red() : GetColor_Gray()
				,1,start_index,-1
				,FontSize
				, FontAnchor
				, TextColor, start_index.ToString());
			}
			start_index = btn_index+control;
			if(start_index>=max_flag){
				break;
			}
		}


		// 100 buttons in 10 columns give 10 rows of 95, so 950 high; page 9's 60 buttons give 6
		// rows, so 570.
		SetScrollHeight(scroll.gameObject);

		// The close button removes the flag layer and makes the top screen active again.
		CreateBackBtnUI(_layer, TURN_FLAG, TURN_TOP);

		return ret;
	}

	/// <summary>
	/// フラグ管理の処理
	/// </summary>
	void Flag_Proc(){

		// Runs every frame, but only a recorded click has an effect; the flag is cleared at the
		// end either way.
		if(m_btn_click){

			switch(m_btn_proc_temp_1){
				case 0:

				int old=m_flag_page;

				// Pages wrap within 0 to 9: previous from 0 goes to 9, and next from 9 goes to 0.
				if(m_btn_proc_temp_2==0){
					m_flag_page--;
					if(m_flag_page<0){
						m_flag_page=9;
					}
				}

				if(m_btn_proc_temp_2==1){
					m_flag_page++;
					if(m_flag_page>9){
						m_flag_page=0;
					}					
				}

			

				// RemoveUI must run first, because CreateUI builds nothing while a layer already
				// sits at that index.
				if(old!=m_flag_page){
					RemoveUI(TURN_FLAG);
					CreateUI(TURN_FLAG, Flag_Create);
				}
				


				break;

				case 1:
				var event_manager = SingletonMonoBehaviour<EventManager>.Instance;
				if(event_manager.CheckFlag(m_btn_proc_temp_2)){
					event_manager.ms_EV_EF_OFF(m_btn_proc_temp_2);
				}else{
					event_manager.ms_EV_EF_ON(m_btn_proc_temp_2);
				}
				// The pressed button is recolored in place, as Flag_Create colors it.
				m_btn_click_temp.image.color = event_manager.CheckFlag(m_btn_proc_temp_2) ? GetColor_Red() : GetColor_Gray();
				break;

			}


		}

		ButtonClickReset();

	}


	/// <summary>
	/// トップの画面
	/// </summary>
	/// <param name="_layer"></param>
	/// <returns></returns>
	bool Top_Create(Transform _layer){

		bool ret = false;

		Transform panel = CreateScrollView(_layer
		, 0,0,0
		, 1,1,1
		, 0,0
		, DEF_WIN_W * PANEL_DEF_W_RATE, DEF_WIN_H
		, DEF_BTN_W, DEF_BTN_H
		, DEF_SPACE, DEF_SPACE
		, DEF_COUNT);


		m_create_count = 0;

		Color BtnColor = GetColor_Gray();
		Color TextColor = Color.white;
		int FontSize = DEF_BTN_FONT_SIZE;
		TextAnchor FontAnchor = TextAnchor.MiddleCenter;

		// Group 1 with no id; Top_Proc opens the flag screen for it.
		CreateButton(panel, BtnColor
		,1,-1,-1
		,FontSize
		, FontAnchor
		, TextColor, "フラグ管理");

		SetScrollHeight(panel.gameObject);

		// Back turn -1 closes the menu: CreateUI(-1) returns the state to TURN_INIT and builds
		// nothing, so the open trigger is watched again.
		CreateBackBtnUI(_layer, TURN_TOP, -1);



		return ret;
	}


	void Top_Proc(){
		if(m_btn_click){

			switch(m_btn_proc_temp_1){
				case 0:
				break;

				// The flag layer is added at index 1 on top of the top screen, which stays in
				// place.
				case 1:
				CreateUI(TURN_FLAG, Flag_Create);
				break;

				case 2:
				break;			

				case 3:
				break;								

				case 4:
				break;									
				
				case 5:
				break;
				case 6:
				break;
				case 7:
				break;
				case 8:
				break;
				case 9:
				break;
				case 10:
				break;
				case 11:
				break;
				case 12:
				break;
				case 13:
				break;

				case 14:
				break;

				case 15:
				break;

			}



		}

		ButtonClickReset();
	}

	/// <summary>
	/// デバッグ機能は面倒なので別で処理する事にする
	/// これはボタンの機能のみにするか
	/// </summary>
	void Turn_Update(){

		//ハードキー操作
		if(m_turn_state!=TURN_INIT){

			//ハードキー
			if(m_hard != null){
				// The active layer's cursor processes hard-key input. When it returns 0 to 3, the
				// scroll view scrolls to the node given by GetBtnObj(0, 0).
				var key_num = m_hard[m_layer_index].RequestProc(0, 0, false, false);

				if(0<=key_num && key_num<=3){
					//スクロールの中に位置を合わせる
					m_hard_scroll[m_layer_index].SelectNodeShowPosMove(m_hard[m_layer_index].GetBtnObj(0, 0), 2, false);

				}

			}
			//戻るボタンを押す
			if(GamePadController.PUSH_CROSS_ONE()){

				// Cross presses the active layer's close button through UIManager, taking the same
				// path as a click.
				UIManager.RequestBtnClick(m_back_btn[m_layer_index]);

			}

		}

		switch(m_turn_state){

			case TURN_INIT:
			{
				//ここでは画面生成を行う
				// Read without clearing, so the scenes' own unique buttons still reach them; only Debug_On is cleared below.
				eButtonUniqueType type = (eButtonUniqueType)SingletonMonoBehaviour<UIManager>.Instance.GetButtonEvent(eButtonActionType.Unique, true);
				// Holding these three buttons opens the menu whatever the button event was.
				if(GamePadController.PRESS_L1() && GamePadController.PRESS_R1() && GamePadController.PRESS_TRIANGLE()){
					type = eButtonUniqueType.Debug_On;
				}


				if(type==eButtonUniqueType.Debug_On){
					//window生成
					CreateUI(TURN_TOP, Top_Create);


					SingletonMonoBehaviour<UIManager>.Instance.ResetButtonData();

				}
			}
			break;

			case TURN_TOP:
			{
				Top_Proc();

			}
			break;

			case TURN_FLAG:
			{
				Flag_Proc();
			}
			break;
		}
	}

	int GetLayerIndex(int _turn){

		int ret;


		switch(_turn){
			case TURN_TOP:
			ret= TURN_TOP;
			break;

			case TURN_FLAG:
			ret = TURN_FLAG;
			break;

			default:
			ret = TURN_INIT;
			break;

		}

		return ret;
	}

	void Update()
	{
		Turn_Update();
	}

	/// <summary>
	/// Turn and index are set before any check, so calling it for an existing lower layer
	/// reactivates that layer. Example: with one layer, CreateUI(TURN_TOP) sees 1 &gt; 0 and
	/// returns. TURN_INIT sets index -1 and returns.
	/// </summary>
	void CreateUI(int _turn, Func<Transform,bool> _create_func){


		m_turn_state = _turn;

		//選択した画面を生成する

		//layer_indexがなければ作成できない
		int layer_index = GetLayerIndex(_turn);
		m_layer_index = layer_index;
		if(layer_index==-1) return;

		int layer_num = m_layer_list.Count;

		//通常のリストの再で見れば、余分分のリストがあってはいけない

		if(layer_num > layer_index) {return;}

		// 複数回生成したいので、Instantiateを使う
		GameObject layer = Instantiate(m_layer, this.gameObject.transform);
		//名前を入れておく
		layer.name+= layer_index;

		m_layer_list.Add(layer);

		//生成関数を指定していれば発動
		if(_create_func!=null){
			_create_func(layer.transform);
		}

		// As the last sibling, the cursor draws above the content the create function added.
		layer.transform.Find(CURSOR_PATH).SetAsLastSibling();	
		//ハードキーパターン再設定
		var key_hard = layer.GetComponent<HardkeyCursolEntry>();
		m_hard.Add(key_hard);

		if(m_hard != null){
			// Every Button under the layer, including the close and page buttons, goes to the
			// cursor, which then starts at 0.
			var btns = layer.GetComponentsInChildren<Button>();
			key_hard.SetBtns(0, 0, btns);
			key_hard.StartCursor(0);
		}

	}

	/// <summary>
	/// 消す時はレイヤー番号が最大の時のみ
	/// 問答無用で消しているので、アニメーションも動いていないか
	/// </summary>
	/// <param name="_turn"></param>
	void RemoveUI(int _turn)
	{

		int layer_index = GetLayerIndex(_turn);
		if(layer_index==-1) return;

		int layer_num = m_layer_list.Count;

		// Only the topmost layer can be removed; otherwise nothing happens, so the parallel lists
		// always shrink from the end.
		if(layer_num-1 == layer_index) {

			DestroyImmediate(m_layer_list[layer_index]);
			m_layer_list.RemoveAt(layer_index);

			m_hard.RemoveAt(layer_index);
			m_hard_scroll.RemoveAt(layer_index);
			m_back_btn.RemoveAt(layer_index);

		}

	}			

	/// <summary>
	/// もどる為の機能が全てにあるべき
	/// </summary>
	/// <param name="_parent"></param>
	/// <param name="_turn"></param>
	/// <param name="_back_turn"></param>
	void CreateBackBtnUI(Transform _parent
	, int _turn, int _back_turn){

		GameObject panel = Instantiate(m_panel, _parent);
		RectTransform panel_window = (RectTransform)panel.transform;

		// Pinned to the layer's top-right corner as a single 200 × 100 cell.
		panel_window.anchorMin = new Vector2(1f, 1f);
		panel_window.anchorMax = new Vector2(1f, 1f);
		panel_window.pivot = new Vector2(1f, 1f);
		
		panel_window.anchoredPosition = Vector2.zero;
		panel_window.sizeDelta = new Vector2(200f, 100f);

		GridLayoutGroup panel_grid = panel.gameObject.GetComponent<GridLayoutGroup>();
		panel_grid.cellSize = new Vector2(200f, 100f);
		panel_grid.spacing = Vector2.zero;
		panel_grid.startCorner = GridLayoutGroup.Corner.UpperLeft;
		panel_grid.startAxis = GridLayoutGroup.Axis.Horizontal;
		panel_grid.childAlignment = TextAnchor.UpperLeft;
		panel_grid.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
		panel_grid.constraintCount = 1;



		// 複数回生成したいので、Instantiateを使う
		GameObject btn_obj = Instantiate(m_btn,panel_window.transform);
		var btn = btn_obj.GetComponent<UnityEngine.UI.Button>();
		btn.image.color = GetColor_Gray();
		// The closure keeps this layer's turn and the turn to return to.
		btn.onClick.AddListener(delegate(){
			//前の画面に戻る
			RemoveUI(_turn);
			CreateUI(_back_turn, null);

		});

		m_back_btn.Add(btn.gameObject);

		var font = btn.gameObject.transform.Find(BTN_TEXT_PATH).gameObject.GetComponent<UnityEngine.UI.Text>();
		font.fontSize = DEF_BTN_FONT_SIZE;
		font.alignment = TextAnchor.MiddleCenter;
		font.color = Color.white;
		font.text = "閉じる";

	}

	/// <summary>
	/// スクロールできるパネルを一つ作る作業
	/// </summary>
	Transform CreateScrollView(Transform _parent
	, float _anchor_min_x,float _anchor_max_x,float _pivot_x 
	, float _anchor_min_y,float _anchor_max_y,float _pivot_y
	, float _pos_x, float _pos_y
	, float _size_w, float _size_h
	, float _cell_w, float _cell_h
	, float _space_w, float _space_h
	, int _count){
		//ボタンの中にあるパネル項目に追加してあげる

		// 複数回生成したいので、Instantiateを使う
		GameObject scroll = Instantiate(m_scroll_view, _parent);
		// Each layer must call this exactly once so that m_hard_scroll stays aligned with
		// m_layer_list.
		m_hard_scroll.Add(scroll.gameObject.GetComponent<ScrollRectCustom>());

		RectTransform scroll_window = (RectTransform)scroll.transform;
		scroll_window.anchorMin = new Vector2(_anchor_min_x, _anchor_min_y);
		scroll_window.anchorMax = new Vector2(_anchor_max_x, _anchor_max_y);
		scroll_window.pivot = new Vector2(_pivot_x, _pivot_y);
		scroll_window.anchoredPosition = new Vector2(_pos_x, _pos_y);
		scroll_window.sizeDelta = new Vector2(_size_w, _size_h);

		//GridLayoutGroupを操作したいので,パネル内を見る
		//パネルはアタッチされているレイアウトを使い、アジャスターで調整出来る大きさにしておくこと
		Transform panel = scroll_window.transform.Find(SCROLL_PANEL_PATH).transform;

		GridLayoutGroup panel_grid = panel.gameObject.GetComponent<GridLayoutGroup>();
		panel_grid.cellSize = new Vector2(_cell_w, _cell_h);
		panel_grid.spacing = new Vector2(_space_w, _space_h);
		panel_grid.startCorner = GridLayoutGroup.Corner.UpperLeft;
		panel_grid.startAxis = GridLayoutGroup.Axis.Horizontal;
		panel_grid.childAlignment = TextAnchor.UpperLeft;
		panel_grid.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
		panel_grid.constraintCount = _count;

		// Returns the inner grid panel, which receives the buttons and whose height
		// SetScrollHeight sets.
		return panel;
	}

	void SetScrollHeight(GameObject _panel){

		RectTransform panel_window = (RectTransform)_panel.transform;
		GridLayoutGroup panel_grid = _panel.gameObject.GetComponent<GridLayoutGroup>();

		float height = panel_grid.cellSize.y + panel_grid.spacing.y;
		int constraint_count = panel_grid.constraintCount;

		// Rows are (count - 1) / columns + 1, each as tall as the cell height plus spacing: 5
		// buttons in 2 columns give 4 / 2 + 1 = 3 rows. The caller must reset m_create_count
		// before creating the grid's buttons.
		panel_window.sizeDelta = new Vector2(panel_window.sizeDelta.x, height * ((m_create_count-1) / constraint_count + 1));
	}

	float GetScrollSize(GameObject _panel){

		RectTransform panel_window = (RectTransform)_panel.transform;

		// Gives the distance from the parent's top to this top-pivot panel's bottom edge, so the
		// next element can be placed below it.
		return Mathf.Abs(panel_window.anchoredPosition.y) + panel_window.sizeDelta.y;
	}

	/// <summary>
	/// グリッド配置のパネルを一つ作る作業
	/// </summary>
	Transform CreatePanel(Transform _parent
	, float _anchor_min_x,float _anchor_max_x,float _pivot_x 
	, float _anchor_min_y,float _anchor_max_y,float _pivot_y
	, float _pos_x, float _pos_y
	, float _size_w, float _size_h
	, float _cell_w, float _cell_h
	, float _space_w, float _space_h
	, int _count){
		//ボタンの中にあるパネル項目に追加してあげる

		// 複数回生成したいので、Instantiateを使う
		GameObject panel = Instantiate(m_panel, _parent);
		RectTransform panel_window = (RectTransform)panel.transform;
		panel_window.anchorMin = new Vector2(_anchor_min_x, _anchor_min_y);
		panel_window.anchorMax = new Vector2(_anchor_max_x, _anchor_max_y);
		panel_window.pivot = new Vector2(_pivot_x, _pivot_y);
		panel_window.anchoredPosition = new Vector2(_pos_x, _pos_y);
		panel_window.sizeDelta = new Vector2(_size_w, _size_h);

		GridLayoutGroup panel_grid = panel.GetComponent<GridLayoutGroup>();
		panel_grid.cellSize = new Vector2(_cell_w, _cell_h);
		panel_grid.spacing = new Vector2(_space_w, _space_h);
		panel_grid.startCorner = GridLayoutGroup.Corner.UpperLeft;
		panel_grid.startAxis = GridLayoutGroup.Axis.Horizontal;
		panel_grid.childAlignment = TextAnchor.UpperLeft;
		panel_grid.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
		panel_grid.constraintCount = _count;

		// Unlike CreateScrollView, this panel is not added to m_hard_scroll.
		return panel.transform;
	}



	void CreateButton(Transform _parent, Color _btn_color
	, int _temp_1, int _temp_2, int _temp_3
	, int _font_size, TextAnchor _anchor, Color _text_color, string _text){

		// 複数回生成したいので、Instantiateを使う
		Button btn = Instantiate(m_btn,_parent).GetComponent<Button>();

		//ボタンの色を変更
		btn.image.color = _btn_color;

		// The listener only records the captured values; the action happens in the current turn's
		// Proc.
		btn.onClick.AddListener(delegate(){
			ButtonClickTemp(btn, _temp_1, _temp_2, _temp_3);
		});


		var font = btn.gameObject.transform.Find(BTN_TEXT_PATH).gameObject.GetComponent<Text>();
		font.fontSize = _font_size;
		font.alignment = _anchor;
		font.color = _text_color;
		font.text = _text;

		//文字数の作成を行ったので、インクリメント
		m_create_count++;
	}

	void ButtonClickTemp(UnityEngine.UI.Button _btn, int _temp_1, int _temp_2, int _temp_3){

		// If several clicks arrive before a Proc runs, only the last one is kept.
		m_btn_click = true;
		m_btn_click_temp = _btn;

		m_btn_proc_temp_1 = _temp_1;
		m_btn_proc_temp_2 = _temp_2;
		m_btn_proc_temp_3 = _temp_3;

	}

	/// <summary>
	/// 何かでリセットする項目が発生したらここまで来るようにする
	/// </summary>
	void ButtonClickReset(){

		// Only the click flag is cleared; the group and id stay until the next click.
		m_btn_click = false;

	}	

	Color GetColor_Gray(){
		return new Color(0.5f,0.5f,0.5f);
	}

	Color GetColor_Red(){
		return new Color(1f,0.0f,0.0f);
	}



}
