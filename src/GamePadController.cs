using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// ゲームパッド（ハードキー）入力
/// Reads the pad and the keyboard once a frame through GamePadManager (KeyStateProcLast, then
/// KeyStateUpdate) and answers the game's button queries from that state:
///   PUSH_*_ONE  true on the frame the button goes down
///   PUSH_*      true on the down frame, then again with key repeat while held
///   PRESS_*     true while held
///   UP_*        true on the frame the button is released
///   AXIS_*      0..1 tilt towards one direction (1 for a digital press)
/// Buttons are named by their PlayStation face: circle decides, cross cancels.
/// </summary>
public static class GamePadController
{
	//---------------------------------------------------------
	// キー設定
	//---------------------------------------------------------

	/// <summary>
	/// キー設定の1項目
	/// One logical button: the key codes (pad buttons and keyboard keys) and the axes that press
	/// it. An axis entry counts in one direction only, given by its sign.
	/// </summary>
	public class Key
	{
		public readonly int m_index;			// 状態配列の番号
		public readonly string m_name;			// 表示名
		public readonly KeyCode[] m_codes;		// 押下判定のキー
		public readonly string[] m_axes;		// 押下判定の軸（Input Manager の名前）
		public readonly float[] m_axis_signs;	// 軸の向き（+1 または -1）

		public Key(int _index, string _name, KeyCode[] _codes, string[] _axes = null, float[] _axis_signs = null)
		{
			m_index = _index;
			m_name = _name;
			m_codes = _codes;
			m_axes = _axes ?? new string[0];
			m_axis_signs = _axis_signs ?? new float[0];
		}

		/// <summary>
		/// 軸の倒し具合（0～1）、キーが押されていれば1
		/// </summary>
		public float GetValue()
		{
			for (int i = 0; i < m_codes.Length; i++)
			{
				if (Input.GetKey(m_codes[i])) { return 1.0f; }
			}
			float value = 0.0f;
			for (int i = 0; i < m_axes.Length; i++)
			{
				float v = Input.GetAxis(m_axes[i]) * m_axis_signs[i];
				if (v > value) { value = v; }
			}
			return Mathf.Clamp01(value);
		}

		public override string ToString()
		{
			return m_name;
		}
	}

	//! キー番号（defKeyConfigList の並び）
	private const int KEY_UP			= 0;
	private const int KEY_DOWN			= 1;
	private const int KEY_LEFT			= 2;
	private const int KEY_RIGHT			= 3;
	private const int KEY_CIRCLE		= 4;
	private const int KEY_CROSS			= 5;
	private const int KEY_SQUARE		= 6;
	private const int KEY_TRIANGLE		= 7;
	private const int KEY_L1			= 8;
	private const int KEY_R1			= 9;
	private const int KEY_L2			= 10;
	private const int KEY_R2			= 11;
	private const int KEY_STICK_R_UP	= 12;
	private const int KEY_STICK_R_DOWN	= 13;

	//! 軸の名前（DebugManager のコード確認ページと同じ Input Manager の軸）
	// QUESTION: the axis layout and directions live in the project's Input Manager, not in the
	// code. This follows the raw Android pad layout: left stick X/Y, right stick on the 3rd/4th
	// axes, d-pad on the 5th/6th, with up and left negative.
	private const string AXIS_STICK_L_X	= "Xaxis";
	private const string AXIS_STICK_L_Y	= "Yaxis";
	private const string AXIS_STICK_R_Y	= "4thAxis";
	private const string AXIS_DPAD_X	= "5thAxis";
	private const string AXIS_DPAD_Y	= "6thAxis";

	//! 軸を押下とみなす倒し具合（MapScene は 0.5 以上でダッシュにするので、それより下）
	private const float AXIS_PRESS_THRESHOLD = 0.2f;

	//! キーリピート開始までの時間（秒）
	private const float KEY_REPEAT_DELAY = 0.4f;
	//! キーリピートの間隔（秒）
	private const float KEY_REPEAT_INTERVAL = 0.1f;

	/// <summary>
	/// 初期のキー設定
	/// Pad buttons: 0 cross, 1 circle, 2 square, 3 triangle, 4 L1, 5 R1, 6 L2, 7 R2. Keyboard:
	/// arrows, Z/Return circle, X/Escape cross, C square, V triangle, Q/W L1/R1, A/S L2/R2,
	/// PageUp/PageDown right stick.
	/// </summary>
	private static readonly Key[] DEF_KEY_CONFIG = new Key[]
	{
		new Key(KEY_UP,				"UP",			new KeyCode[] { KeyCode.UpArrow },
			new string[] { AXIS_STICK_L_Y, AXIS_DPAD_Y }, new float[] { -1f, -1f }),
		new Key(KEY_DOWN,			"DOWN",			new KeyCode[] { KeyCode.DownArrow },
			new string[] { AXIS_STICK_L_Y, AXIS_DPAD_Y }, new float[] { 1f, 1f }),
		new Key(KEY_LEFT,			"LEFT",			new KeyCode[] { KeyCode.LeftArrow },
			new string[] { AXIS_STICK_L_X, AXIS_DPAD_X }, new float[] { -1f, -1f }),
		new Key(KEY_RIGHT,			"RIGHT",		new KeyCode[] { KeyCode.RightArrow },
			new string[] { AXIS_STICK_L_X, AXIS_DPAD_X }, new float[] { 1f, 1f }),
		new Key(KEY_CIRCLE,			"CIRCLE",		new KeyCode[] { KeyCode.JoystickButton1, KeyCode.Z, KeyCode.Return }),
		new Key(KEY_CROSS,			"CROSS",		new KeyCode[] { KeyCode.JoystickButton0, KeyCode.X, KeyCode.Escape }),
		new Key(KEY_SQUARE,			"SQUARE",		new KeyCode[] { KeyCode.JoystickButton2, KeyCode.C }),
		new Key(KEY_TRIANGLE,		"TRIANGLE",		new KeyCode[] { KeyCode.JoystickButton3, KeyCode.V }),
		new Key(KEY_L1,				"L1",			new KeyCode[] { KeyCode.JoystickButton4, KeyCode.Q }),
		new Key(KEY_R1,				"R1",			new KeyCode[] { KeyCode.JoystickButton5, KeyCode.W }),
		new Key(KEY_L2,				"L2",			new KeyCode[] { KeyCode.JoystickButton6, KeyCode.A }),
		new Key(KEY_R2,				"R2",			new KeyCode[] { KeyCode.JoystickButton7, KeyCode.S }),
		new Key(KEY_STICK_R_UP,		"StickR_UP",	new KeyCode[] { KeyCode.PageUp },
			new string[] { AXIS_STICK_R_Y }, new float[] { -1f }),
		new Key(KEY_STICK_R_DOWN,	"StickR_DOWN",	new KeyCode[] { KeyCode.PageDown },
			new string[] { AXIS_STICK_R_Y }, new float[] { 1f }),
	};

	/// <summary>
	/// 初期のキー設定の一覧（キー番号順）
	/// </summary>
	public static IEnumerable<Key> defKeyConfigList
	{
		get { return DEF_KEY_CONFIG; }
	}

	//---------------------------------------------------------
	// キー状態
	//---------------------------------------------------------

	private static bool		m_created = false;
	private static float[]	m_value;			// 今フレームの倒し具合
	private static bool[]	m_press;			// 今フレーム押されている
	private static bool[]	m_press_prev;		// 前フレーム押されていた
	private static bool[]	m_push_one;			// 今フレーム押された
	private static bool[]	m_push;				// 押された、またはキーリピート
	private static bool[]	m_up;				// 今フレーム離された
	private static float[]	m_hold_time;		// 押し続けている時間
	private static float[]	m_repeat_time;		// 次のキーリピートの時間

	/// <summary>
	/// キー状態の作成
	/// Safe to call more than once (every GamePadManager calls it in Awake); only the first call
	/// creates the state, so a duplicate manager does not drop a held key.
	/// </summary>
	public static void CreateInitialize()
	{
		if (m_created) { return; }
		int num = DEF_KEY_CONFIG.Length;
		m_value			= new float[num];
		m_press			= new bool[num];
		m_press_prev	= new bool[num];
		m_push_one		= new bool[num];
		m_push			= new bool[num];
		m_up			= new bool[num];
		m_hold_time		= new float[num];
		m_repeat_time	= new float[num];
		m_created = true;
	}

	/// <summary>
	/// 前フレームのキー状態の確定
	/// Keeps this frame's press as the previous one and clears the one-frame flags, so nothing is
	/// reported twice if KeyStateUpdate is not run in the next frame.
	/// </summary>
	public static void KeyStateProcLast()
	{
		if (!m_created) { return; }
		for (int i = 0; i < m_press.Length; i++)
		{
			m_press_prev[i] = m_press[i];
			m_push_one[i] = false;
			m_push[i] = false;
			m_up[i] = false;
		}
	}

	/// <summary>
	/// キー状態の更新
	/// _delta_time drives the key repeat: the first repeat comes KEY_REPEAT_DELAY after the press,
	/// then one every KEY_REPEAT_INTERVAL while the key stays down.
	/// </summary>
	public static void KeyStateUpdate(float _delta_time)
	{
		if (!m_created) { CreateInitialize(); }
		for (int i = 0; i < DEF_KEY_CONFIG.Length; i++)
		{
			float value = DEF_KEY_CONFIG[i].GetValue();
			bool press = value >= AXIS_PRESS_THRESHOLD;
			m_value[i] = press ? value : 0.0f;
			m_press[i] = press;
			m_push_one[i] = press && !m_press_prev[i];
			m_up[i] = !press && m_press_prev[i];
			m_push[i] = m_push_one[i];

			if (!press)
			{
				m_hold_time[i] = 0.0f;
				continue;
			}
			if (m_push_one[i])
			{
				m_hold_time[i] = 0.0f;
				m_repeat_time[i] = KEY_REPEAT_DELAY;
				continue;
			}
			m_hold_time[i] += _delta_time;
			if (m_hold_time[i] >= m_repeat_time[i])
			{
				m_push[i] = true;
				// One repeat per frame at most, even after a long frame.
				m_repeat_time[i] = m_hold_time[i] + KEY_REPEAT_INTERVAL;
			}
		}
	}

	/// <summary>
	/// キー状態のログ
	/// The names of the keys held this frame, e.g. "CIRCLE L1"; empty when none is held.
	/// </summary>
	public static string KeyStateLog()
	{
		if (!m_created) { return string.Empty; }
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < DEF_KEY_CONFIG.Length; i++)
		{
			if (!m_press[i]) { continue; }
			if (sb.Length > 0) { sb.Append(' '); }
			sb.Append(DEF_KEY_CONFIG[i].m_name);
		}
		return sb.ToString();
	}

	//---------------------------------------------------------
	// 判定
	//---------------------------------------------------------

	private static bool GetPress(int _key)		{ return m_created && m_press[_key]; }
	private static bool GetPush(int _key)		{ return m_created && m_push[_key]; }
	private static bool GetPushOne(int _key)	{ return m_created && m_push_one[_key]; }
	private static bool GetUp(int _key)			{ return m_created && m_up[_key]; }
	private static float GetAxis(int _key)		{ return m_created ? m_value[_key] : 0.0f; }

	/// <summary>
	/// 指定のキー設定が押されているか
	/// </summary>
	public static bool PRESS_KEY(Key _key)
	{
		return _key != null && GetPress(_key.m_index);
	}

	/// <summary>
	/// どれかのキーが押されたか（押した瞬間のみ）
	/// </summary>
	public static bool PUSH_ANY_ONE()
	{
		if (!m_created) { return false; }
		for (int i = 0; i < m_push_one.Length; i++)
		{
			if (m_push_one[i]) { return true; }
		}
		return false;
	}

	// 押した瞬間のみ
	public static bool PUSH_UP_ONE()		{ return GetPushOne(KEY_UP); }
	public static bool PUSH_DOWN_ONE()		{ return GetPushOne(KEY_DOWN); }
	public static bool PUSH_LEFT_ONE()		{ return GetPushOne(KEY_LEFT); }
	public static bool PUSH_RIGHT_ONE()		{ return GetPushOne(KEY_RIGHT); }
	public static bool PUSH_CIRCLE_ONE()	{ return GetPushOne(KEY_CIRCLE); }
	public static bool PUSH_CROSS_ONE()		{ return GetPushOne(KEY_CROSS); }
	public static bool PUSH_TRIANGLE_ONE()	{ return GetPushOne(KEY_TRIANGLE); }
	public static bool PUSH_L1_ONE()		{ return GetPushOne(KEY_L1); }
	public static bool PUSH_R1_ONE()		{ return GetPushOne(KEY_R1); }
	public static bool PUSH_L2_ONE()		{ return GetPushOne(KEY_L2); }

	// 押した瞬間とキーリピート
	public static bool PUSH_UP()			{ return GetPush(KEY_UP); }
	public static bool PUSH_DOWN()			{ return GetPush(KEY_DOWN); }
	public static bool PUSH_LEFT()			{ return GetPush(KEY_LEFT); }
	public static bool PUSH_RIGHT()			{ return GetPush(KEY_RIGHT); }
	public static bool PUSH_CIRCLE()		{ return GetPush(KEY_CIRCLE); }

	// 押している間
	public static bool PRESS_UP()			{ return GetPress(KEY_UP); }
	public static bool PRESS_DOWN()			{ return GetPress(KEY_DOWN); }
	public static bool PRESS_LEFT()			{ return GetPress(KEY_LEFT); }
	public static bool PRESS_RIGHT()		{ return GetPress(KEY_RIGHT); }
	public static bool PRESS_CIRCLE()		{ return GetPress(KEY_CIRCLE); }
	public static bool PRESS_SQUARE()		{ return GetPress(KEY_SQUARE); }
	public static bool PRESS_TRIANGLE()		{ return GetPress(KEY_TRIANGLE); }
	public static bool PRESS_L1()			{ return GetPress(KEY_L1); }
	public static bool PRESS_R1()			{ return GetPress(KEY_R1); }
	public static bool PRESS_L2()			{ return GetPress(KEY_L2); }
	public static bool PRESS_R2()			{ return GetPress(KEY_R2); }
	public static bool PRESS_StickR_UP()	{ return GetPress(KEY_STICK_R_UP); }
	public static bool PRESS_StickR_DOWN()	{ return GetPress(KEY_STICK_R_DOWN); }

	// 離した瞬間
	public static bool UP_SQUARE()			{ return GetUp(KEY_SQUARE); }

	// 倒し具合（0～1）
	public static float AXIS_UP()			{ return GetAxis(KEY_UP); }
	public static float AXIS_DOWN()			{ return GetAxis(KEY_DOWN); }
	public static float AXIS_LEFT()			{ return GetAxis(KEY_LEFT); }
	public static float AXIS_RIGHT()		{ return GetAxis(KEY_RIGHT); }
}
