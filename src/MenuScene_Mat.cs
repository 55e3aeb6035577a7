/*
 * Shows or hides the material window and calls Item_Mat_Update when it opens; m_item_mat_update is
 * set on initialization and after a dump.
 */
using UnityEngine;
using UnityEngine.UI;

//---------------------------------
//メニューItem関連>>素材管理ウインドウ管理
//---------------------------------

partial class MenuScene
{
	void Item_Map_SetUpdateOn()
	{
		m_item_mat_update = true;
	}

	void Item_Mat_Initialize()
	{
		m_item_mat_update = true;
		Item_Mat_SetActive(false);
	}

	void Item_Mat_SetActive(bool _active)
	{
		Transform TopCanvas = GetNowCanvas().transform;

		m_item_mat_proc = _active;
		TopCanvas.Find(ITEM_MAT_PATH).gameObject.SetActive(_active);

		if (!_active) return;

		Item_Mat_Update();
	}
}
