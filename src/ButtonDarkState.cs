/*
 * Dims or restores a button's graphics and switches whether it can be clicked. Start records the
 * Graphic on this object and those in its children, together with their original colors.
 * RequestChangeState then either restores those colors or darkens them by SelfData.DarkRate.
 * Because it always works from the stored originals, repeated dimming never compounds.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ボタンDarkState
/// </summary>
public class ButtonDarkState : MonoBehaviour
{
	public const int STATE_DEFAULT = 0;         /*通常表示*/
	public const int STATE_DARK    = 1;         /*暗転表示*/

	//--------------------------------------------------------------------------------

	[SerializeField] private ButtonDarkStateSetting  SelfData = null;    /*アニメパラメータ*/

	/// <summary>
	/// Starts at STATE_DEFAULT, so a first request for the default state changes nothing.
	/// </summary>
	private int SelfType = 0;   /*現ステート*/

	//対象Graphic
	private Graphic[] TargetGraphics = null;    /*対象Graphic*/
	private Color[]   InitColors     = null;    /*初期色*/

	//--------------------------------------------------------------------------------

	/// <summary>
	/// 初期化処理
	/// </summary>
	private void Start()
	{
		TargetGraphics = null;
		InitColors     = null;
		var m_single_graphic = gameObject.GetComponent<Graphic>();
		var m_array_graphic  = gameObject.GetComponentsInChildren<Graphic>();
		int m_length = 0;
		if ( m_single_graphic != null )                     { ++m_length; }
		// The object's own Graphic takes the first slot, followed by the children's array in
		// order.
		if ( m_array_graphic  != null )                     { m_length += m_array_graphic.Length; }
		if ( m_length <= 0 )                                { return; }
		TargetGraphics = new Graphic[m_length];
		InitColors     = new Color[m_length];

		int m_index = -1;
		if ( m_single_graphic != null )
		{
			++m_index;
			TargetGraphics[m_index] = m_single_graphic;
			InitColors[m_index]     = m_single_graphic.color;
		}
		for ( int i = m_index + 1; i < m_length; ++i )
		{
			TargetGraphics[i] = m_array_graphic[i - (m_index+1)];
			InitColors[i]     = m_array_graphic[i - (m_index+1)].color;
		}
	}

	//--------------------------------------------------------------------------------

	/// <summary>
	/// 変化実行処理(外部呼び出し用)
	/// </summary>
	/// <param name="_state"></param>
	public void RequestChangeState( int _state, bool _interactable_cancel = false )
	{
		// Repeating the current state returns early and skips both the interactable and color
		// updates.
		if ( SelfType == _state )
		{
			return;
		}
		SelfType = _state;

		//ボタンinteractableの有効無効切り替え処理
		if ( _interactable_cancel == false )
		{
			var button = gameObject.GetComponent<Button>();
			if ( button == null )
			{
				// The Button is looked up on this object first, then in its children.
				button = gameObject.GetComponentInChildren<Button>();
			}
			button.interactable = ( _state == STATE_DEFAULT ) ? true : false;
		}

		//表示変化処理
		if ( TargetGraphics == null )
		{
			// If Start has not yet run, the new state is still recorded but colors are left alone.
			return;
		}
		int m_length = TargetGraphics.Length;
		Color temp_color;
		float alpha;
		for ( int i = 0; i < m_length; ++i )
		{
			temp_color = InitColors[i];
			if ( _state == STATE_DARK )
			{
				alpha = temp_color.a;
				// Multiplying a Color scales alpha too, so alpha is saved and put back. For
				// example, (1, 0.5, 0.2, 0.8) with DarkRate 0.5 becomes (0.5, 0.25, 0.1, 0.8). Any
				// state other than STATE_DARK restores the original color.
				temp_color *= SelfData.DarkRate;
				temp_color.a = alpha;
			}
			TargetGraphics[i].color = temp_color;
		}
	}
}
