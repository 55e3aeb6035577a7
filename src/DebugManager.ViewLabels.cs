/*
 * Each method draws one set of IMGUI debug labels when its view toggle is on and returns its
 * width. That is 448 for memory or keys and 980 for the map name and position (560 plus 420). The
 * return is 0 when the toggle is off, or for memory when there is no controller.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public partial class DebugManager : MonoBehaviour
{
	/// <summary>
	/// メモリ表示の描画
	/// </summary>
	int DebugView_MemoryShow(){
		if(!m_view_memory){
			return 0;
		}
		if(m_view_memory_ctrl==null){
			return 0;
		}
		GUILayout.Label("Memory : " + m_view_memory_ctrl.GetMemoryText(), LabelBaseStyle
		, GetOptionsRect(448f, 35f));

		return 448;
	}
	/// <summary>
	/// マップのデータ表示
	/// </summary>
	int DebugView_MapData(){

		if(!m_view_map_data){
			return 0;
		}

		// Any exception is swallowed, so the labels stop there, yet 980 is still returned.
		try{
			GUILayout.Label("マップ名 : " + SingletonMonoBehaviour<CacheManager>.Instance.m_mapDataName, LabelBaseStyle
			, GetOptionsRect(560f, 35f));

			Vector2 obj_pos =  SingletonMonoBehaviour<CharacterManager>.Instance.MainPlayer_GetCtrl().gameObject.transform.position;
			int temp_x = (int)(obj_pos.x/0.24f);
			int temp_y = Mathf.Abs((int)(obj_pos.y/0.24f));

			GUILayout.Label("座標 : " + obj_pos.ToString() + " マス : " + temp_x + "," + temp_y
			, LabelBaseStyle
			, GetOptionsRect(420f, 35f));
		}
		catch{

		}
		return 980;
	}

	/// <summary>
	/// キー入力の表示
	/// </summary>
	int DebugView_KeyShow(){
		if(!m_view_key){
			return 0;
		}

		//変更か、ボタン押した？
		if(GamePadController.PUSH_ANY_ONE()){
			// The log updates only on a new press, so the label keeps the last one.
			m_view_key_log = GamePadController.KeyStateLog();
		}
		
		GUILayout.Label("KEY : " + m_view_key_log, LabelBaseStyle
		, GetOptionsRect(448f, 35f));

		return 448;
	}
}
