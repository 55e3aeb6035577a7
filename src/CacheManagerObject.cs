/*
 * Asset holding the fixed icons, fonts and menu map that CacheManager getters read. The element
 * and tribe icon arrays follow their enum order, and each equipment texture covers 64 ids.
 */
using UnityEngine;
using CreativeSpore.RpgMapEditor;

/**
 * @brief	キャッシュ管理用設定クラス
 */
public class CacheManagerObject : ScriptableObject
{
	[SerializeField]
	/// 属性アイコン
	public Sprite[] m_elementIcons;
	[SerializeField]
	/// 種族アイコン
	public Sprite[] m_tribeIcons;
	[SerializeField]
	/// ステータスUI白用フォント
	public Font m_statusFontWhite;

	[SerializeField]
	/// キャラアイコン
	public Sprite[] m_charaIcons;

	[SerializeField]
	/// 装備アイコン
	public Texture2D[] m_equipIcons;
	[SerializeField]
	/// ランク星銀アイコン
	public Sprite m_equipIconStarSilver;
	[SerializeField]
	/// ランク星金アイコン
	public Sprite m_equipIconStarGold;

	[SerializeField]
	/// マップデータ
	public AutoTileMapObject m_map_data;
}
