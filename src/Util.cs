using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// 汎用処理
/// </summary>
public static class Util
{
	//============================================================
	// 定義
	//============================================================
	/// 色リスト (debug buttons, telop and fade colours of the event data)
	// QUESTION: the event data selects these colours by number (telop 901/902, fade 1000), but the
	// declaration order, and whether the list has more colours than the 12 named in the code (e.g.
	// Black for fades), is not in the code. The order below is a placeholder.
	public enum eColorList
	{
		Gray,
		Red,
		White,
		Blue,
		Brown,
		Orange,
		Green,
		LightGray,
		SkyBlue,
		Aqua,
		Pink,
		Purple,
	}

	/// 入力方法 (SaveDataManager.SYS_INPUT_KIND_*)
	public enum eInputType
	{
		Pad		= 0,
		Touch	= 1,
	}

	/// タッチ移動方法 (SaveDataManager.SYS_TOUCH_KIND_*: HOLD, CLICK)
	public enum eTouchType
	{
		Press	= 0,
		Click	= 1,
	}

	/// リソース読込の種類
	public class ResourcesLoad
	{
		public enum eType
		{
			MapData,
		}
	}

	/// 読み込むリソース (Resources path and kind)
	public class ResourceLoadData
	{
		public string				m_path;
		public ResourcesLoad.eType	m_type;

		public ResourceLoadData( string _path, ResourcesLoad.eType _type )
		{
			m_path = _path;
			m_type = _type;
		}
	}

	/// <summary>
	/// Loads resources straight from Resources (nothing is kept in CacheManager) and hands them to
	/// the callback: one object per entry, or null when any entry is missing.
	/// </summary>
	public class ResourceLoadNoCache : MonoBehaviour
	{
		public void Load( ResourceLoadData[] _datas, Action<UnityEngine.Object[]> _callback )
		{
			UnityEngine.Object[] objs = new UnityEngine.Object[ _datas.Length ];
			for( int i = 0; i < _datas.Length; i++ )
			{
				switch( _datas[i].m_type )
				{
				case ResourcesLoad.eType.MapData:
					objs[i] = Resources.Load<MapDataObject>( _datas[i].m_path );
					break;
				}
				if( objs[i] == null )
				{
					objs = null;
					break;
				}
			}
			if( _callback != null )
			{
				_callback( objs );
			}
		}
	}

	/// 色取得
	public static Color GetColor( this eColorList _color )
	{
		switch( _color )
		{
		case eColorList.Gray:		return new Color( 0.6f, 0.6f, 0.6f );
		case eColorList.Red:		return Color.red;
		case eColorList.White:		return Color.white;
		case eColorList.Blue:		return Color.blue;
		case eColorList.Brown:		return new Color( 0.6f, 0.4f, 0.2f );
		case eColorList.Orange:		return new Color( 1.0f, 0.5f, 0.0f );
		case eColorList.Green:		return Color.green;
		case eColorList.LightGray:	return new Color( 0.8f, 0.8f, 0.8f );
		case eColorList.SkyBlue:	return new Color( 0.5f, 0.8f, 1.0f );
		case eColorList.Aqua:		return Color.cyan;
		case eColorList.Pink:		return new Color( 1.0f, 0.6f, 0.8f );
		case eColorList.Purple:		return new Color( 0.6f, 0.2f, 0.8f );
		}
		return Color.white;
	}

	//============================================================
	// 文字列
	//============================================================
	private static StringBuilder s_util_fs = new StringBuilder( 256 );

	/// 共用の文字列バッファ (use and read back at once; any Util.UtilFS user overwrites it)
	public static StringBuilder UtilFS
	{
		get { return s_util_fs; }
	}

	/// 3桁区切り (1234567 -> "1,234,567")
	public static string ConvertSeparator_1000( int _value )
	{
		return _value.ToString( "#,0", CultureInfo.InvariantCulture );
	}

	/// リッチテキストの色付け (&lt;color=#RRGGBBAA&gt;text&lt;/color&gt;)
	public static string ConvertColorText( string _text, Color _color )
	{
		return "<color=#" + ColorByteHex( _color.r ) + ColorByteHex( _color.g ) + ColorByteHex( _color.b ) + ColorByteHex( _color.a ) + ">" + _text + "</color>";
	}

	private static string ColorByteHex( float _value )
	{
		int value = (int)Math.Round( Math.Clamp( _value, 0.0f, 1.0f ) * 255.0f );
		return value.ToString( "X2", CultureInfo.InvariantCulture );
	}

	/// 列挙子の数
	public static int GetEnumLength<T>() where T : struct, Enum
	{
		return Enum.GetValues( typeof( T ) ).Length;
	}

	//============================================================
	// バイト列 (big-endian)
	//============================================================
	/// <summary>
	/// Reads _size bytes big-endian from _offset, unsigned: 0x01 0x2C with size 2 gives 300, 0xFF 0xFF
	/// gives 65535. Callers cast to short or byte for signed fields.
	/// </summary>
	public static int ConnectRead( byte[] _buffer, int _offset, int _size )
	{
		int value = 0;
		for( int i = 0; i < _size; i++ )
		{
			value <<= 8;
			value |= _buffer[ _offset + i ] & 0xFF;
		}
		return value;
	}

	/// Writes the low _size bytes of _value big-endian at _offset.
	public static void ConnectWrite( int _value, byte[] _buffer, int _offset, int _size )
	{
		for( int i = _size - 1; i >= 0; i-- )
		{
			_buffer[ _offset + i ] = (byte)( _value & 0xFF );
			_value >>= 8;
		}
	}

	/// 文字列の保存サイズ: a 4-byte length, then the UTF-8 bytes.
	public static int GetStringByteLength( string _text )
	{
		return 4 + ( _text == null ? 0 : Encoding.UTF8.GetByteCount( _text ) );
	}

	/// Writes the string as GetStringByteLength describes and returns the bytes written.
	public static int ConnectWriteString( string _text, byte[] _buffer, int _offset )
	{
		int length = 0;
		if( _text != null )
		{
			length = Encoding.UTF8.GetBytes( _text, 0, _text.Length, _buffer, _offset + 4 );
		}
		ConnectWrite( length, _buffer, _offset, 4 );
		return 4 + length;
	}

	/// Reads back what ConnectWriteString wrote (a null string comes back empty).
	public static string ConnectReadString( byte[] _buffer, int _offset )
	{
		int length = ConnectRead( _buffer, _offset, 4 );
		return Encoding.UTF8.GetString( _buffer, _offset + 4, length );
	}

	private static Encoding s_shift_jis = null;

	private static Encoding GetShiftJIS()
	{
		if( s_shift_jis == null )
		{
			Encoding.RegisterProvider( CodePagesEncodingProvider.Instance );
			s_shift_jis = Encoding.GetEncoding( 932 );
		}
		return s_shift_jis;
	}

	/// Shift-JIS の _length バイトを _offset から文字列化
	public static string ByteConvertStringToShiftJIS( byte[] _buffer, int _offset, int _length )
	{
		return GetShiftJIS().GetString( _buffer, _offset, _length );
	}

	/// <summary>
	/// Decodes the bytes with the encoding of the event files. The eventer names are read with this
	/// after the Shift-JIS read, and the event string tables are UTF-8 (EventManager), so UTF-8.
	/// </summary>
	public static string EncodingByteToString( byte[] _bytes )
	{
		return Encoding.UTF8.GetString( _bytes );
	}

	//============================================================
	// ビット配列 (bit n = word n >> 5, bit n & 31)
	//============================================================
	public static void BitOn( int[] _bits, int _index )
	{
		_bits[ _index >> 5 ] |= 1 << ( _index & 0x1F );
	}

	public static void BitOff( int[] _bits, int _index )
	{
		_bits[ _index >> 5 ] &= ~( 1 << ( _index & 0x1F ) );
	}

	public static bool BitCheck( int[] _bits, int _index )
	{
		return ( _bits[ _index >> 5 ] & ( 1 << ( _index & 0x1F ) ) ) != 0;
	}

	/// <summary>
	/// Flag test over a flag bit array, as EventManager.CheckFlag: 0 always passes, a positive number
	/// passes when its bit is on, a negative number when the bit of its absolute value is off.
	/// </summary>
	public static bool CheckFlag( int _flag, int[] _flags )
	{
		if( _flag == 0 )
		{
			return true;
		}
		if( _flag > 0 )
		{
			return BitCheck( _flags, _flag );
		}
		return !BitCheck( _flags, -_flag );
	}

	//============================================================
	// データファイル (Application.persistentDataPath)
	//============================================================
	private static string GetDataFilePath( string _filename )
	{
		return Path.Combine( Application.persistentDataPath, _filename );
	}

	public static bool CheckDataFileExists( string _filename )
	{
		return File.Exists( GetDataFilePath( _filename ) );
	}

	/// 書込 (false on failure). Written to a temporary file first, so a failed write keeps the old file.
	public static bool SaveDataFile( string _filename, byte[] _buffer )
	{
		string path = GetDataFilePath( _filename );
		string temp_path = path + ".tmp";
		try
		{
			File.WriteAllBytes( temp_path, _buffer );
			File.Move( temp_path, path, true );
			return true;
		}
		catch( Exception ex )
		{
			Debug.Log( ex );
			return false;
		}
	}

	/// <summary>
	/// Reads the file into _buffer (false when it is missing or unreadable). With _isSizeCheck the
	/// file must be exactly _buffer.Length bytes; without it, as much as fits is read and the rest of
	/// the buffer is left zero (a shorter file from an older layout still loads).
	/// </summary>
	// QUESTION: the meaning of the bool is not in the code (the only caller passes false); read here
	// as "the file size must equal the buffer size".
	public static bool LoadDataFile( string _filename, byte[] _buffer, bool _isSizeCheck )
	{
		try
		{
			byte[] data = File.ReadAllBytes( GetDataFilePath( _filename ) );
			if( _isSizeCheck && data.Length != _buffer.Length )
			{
				return false;
			}
			Array.Copy( data, _buffer, Math.Min( data.Length, _buffer.Length ) );
			return true;
		}
		catch( Exception ex )
		{
			Debug.Log( ex );
			return false;
		}
	}

	public static void DeleteDataFile( string _filename )
	{
		string path = GetDataFilePath( _filename );
		if( File.Exists( path ) )
		{
			File.Delete( path );
		}
	}

	//============================================================
	// セーブデータ改ざん防止
	// Stored form: [4-byte data length][data][4-byte CRC-32 of length and data], big-endian.
	//============================================================
	private const int PROTECT_HEADER_SIZE = 4;
	private const int PROTECT_CHECK_SIZE = 4;

	/// 保存サイズ (contents size -> stored size)
	public static int Save_ConvertProtectSaveLength( int _length )
	{
		return PROTECT_HEADER_SIZE + _length + PROTECT_CHECK_SIZE;
	}

	public static byte[] Save_EncodeProtectBytes( byte[] _data )
	{
		byte[] ret = new byte[ Save_ConvertProtectSaveLength( _data.Length ) ];
		ConnectWrite( _data.Length, ret, 0, PROTECT_HEADER_SIZE );
		Array.Copy( _data, 0, ret, PROTECT_HEADER_SIZE, _data.Length );
		int check_pos = PROTECT_HEADER_SIZE + _data.Length;
		ConnectWrite( (int)Crc32( ret, 0, check_pos ), ret, check_pos, PROTECT_CHECK_SIZE );
		return ret;
	}

	/// <summary>
	/// Returns the _length contents bytes, or null when the stored bytes were changed (checksum) or
	/// their stored length does not fit the buffer. Stored data shorter than _length (an older,
	/// smaller layout) comes back zero-filled to _length.
	/// </summary>
	public static byte[] Save_DecodeProtectBytes( byte[] _buffer, int _length )
	{
		if( _buffer == null || _buffer.Length < PROTECT_HEADER_SIZE + PROTECT_CHECK_SIZE )
		{
			return null;
		}
		int data_length = ConnectRead( _buffer, 0, PROTECT_HEADER_SIZE );
		if( data_length < 0 || data_length > _buffer.Length - PROTECT_HEADER_SIZE - PROTECT_CHECK_SIZE )
		{
			return null;
		}
		int check_pos = PROTECT_HEADER_SIZE + data_length;
		if( (uint)ConnectRead( _buffer, check_pos, PROTECT_CHECK_SIZE ) != Crc32( _buffer, 0, check_pos ) )
		{
			return null;
		}
		byte[] ret = new byte[ _length ];
		Array.Copy( _buffer, PROTECT_HEADER_SIZE, ret, 0, Math.Min( data_length, _length ) );
		return ret;
	}

	private static uint[] s_crc_table = null;

	private static uint Crc32( byte[] _buffer, int _offset, int _length )
	{
		if( s_crc_table == null )
		{
			uint[] table = new uint[ 256 ];
			for( uint n = 0; n < 256; n++ )
			{
				uint c = n;
				for( int k = 0; k < 8; k++ )
				{
					c = ( c & 1 ) != 0 ? 0xEDB88320u ^ ( c >> 1 ) : c >> 1;
				}
				table[ n ] = c;
			}
			s_crc_table = table;
		}
		uint crc = 0xFFFFFFFFu;
		for( int i = 0; i < _length; i++ )
		{
			crc = s_crc_table[ ( crc ^ _buffer[ _offset + i ] ) & 0xFF ] ^ ( crc >> 8 );
		}
		return crc ^ 0xFFFFFFFFu;
	}

	//============================================================
	// コルーチン
	//============================================================
	/// _frame フレーム待ってから実行 (StartCoroutine)
	public static IEnumerator DelayMethodFrame( int _frame, Action _action )
	{
		for( int i = 0; i < _frame; i++ )
		{
			yield return null;
		}
		_action();
	}

	/// <summary>
	/// Waits _time seconds, then runs the action (StartCoroutine). With _isRealTime the wait is in
	/// real time, unaffected by Time.timeScale; otherwise in game time.
	/// </summary>
	public static IEnumerator DelayMethodTime( float _time, bool _isRealTime, Action _action )
	{
		if( _isRealTime )
		{
			float end_time = Time.realtimeSinceStartup + _time;
			while( Time.realtimeSinceStartup < end_time )
			{
				yield return null;
			}
		}
		else
		{
			yield return new WaitForSeconds( _time );
		}
		_action();
	}

	//============================================================
	// 画面
	// The game's layout is made for 1920x1080 (CanvasScalerCustom's reference resolution).
	//============================================================
	private const float REFERENCE_W = 1920.0f;
	private const float REFERENCE_H = 1080.0f;

	public static float GetPlayDisplaySizeW()
	{
		return Screen.width;
	}

	public static float GetPlayDisplaySizeH()
	{
		return Screen.height;
	}

	/// <summary>
	/// True when CanvasScalerCustom matches the height (縦固定: the display is 16:9 or wider), false
	/// when it matches the width.
	/// </summary>
	public static bool GetCanvasScalerWidthOrHeight()
	{
		return !( GetPlayDisplaySizeW() / GetPlayDisplaySizeH() < 16f / 9f );
	}

	/// Canvas scale factor of CanvasScalerCustom (display pixels per canvas unit).
	public static float GetCanvasScalerScreenRate()
	{
		if( GetCanvasScalerWidthOrHeight() )
		{
			return GetPlayDisplaySizeH() / REFERENCE_H;
		}
		return GetPlayDisplaySizeW() / REFERENCE_W;
	}

	// QUESTION: the unit of the pad sizes (PadControllerObject: TargetSize 20, edge distances 5 / 2.5,
	// lever distances 0.1 / 10) is not in the code. Read here as percent of the display width (W) and
	// height (H); the plain size uses the width, so the lever range (10) is the radius of the default
	// pad (20).
	/// 画面幅に対する割合(%) -> ピクセル
	public static float GetDisplayPixelRequiredTargetSizeW( float _target )
	{
		return GetPlayDisplaySizeW() * _target / 100.0f;
	}

	/// 画面高さに対する割合(%) -> ピクセル
	public static float GetDisplayPixelRequiredTargetSizeH( float _target )
	{
		return GetPlayDisplaySizeH() * _target / 100.0f;
	}

	public static float GetDisplayPixelRequiredTargetSize( float _target )
	{
		return GetDisplayPixelRequiredTargetSizeW( _target );
	}

	public static Vector2 GetDisplayPixelRequiredTargetVector( float _target )
	{
		return new Vector2( GetDisplayPixelRequiredTargetSizeW( _target ), GetDisplayPixelRequiredTargetSizeH( _target ) );
	}

	/// セーフエリア有効 (the safe area is smaller than the display)
	public static bool CheckUseSafeArea()
	{
		Rect area = Screen.safeArea;
		return area.x > 0.0f || area.y > 0.0f || area.width < Screen.width || area.height < Screen.height;
	}

	/// iPhone X (a display with a notch, i.e. a safe area)
	public static bool CheckiPhoneX()
	{
		return CheckUseSafeArea();
	}

	//============================================================
	// 座標
	//============================================================
	/// ベクトル間の角度 (radians, 0 to PI)
	public static float AngleVector2( Vector2 _a, Vector2 _b )
	{
		double length = Math.Sqrt( ( _a.x * _a.x + _a.y * _a.y ) * ( _b.x * _b.x + _b.y * _b.y ) );
		if( length <= 0.0 )
		{
			return 0.0f;
		}
		double cos = ( _a.x * _b.x + _a.y * _b.y ) / length;
		return (float)Math.Acos( Math.Clamp( cos, -1.0, 1.0 ) );
	}

	/// 外積 (z of _a x _b: positive when _b is counter-clockwise from _a)
	public static float CrossVector2( Vector2 _a, Vector2 _b )
	{
		return _a.x * _b.y - _a.y * _b.x;
	}

	/// <summary>
	/// Snaps a map position to the centre of the chip it lies in (a target move's goal: the
	/// character's collision rect centre, which sits 0.12 above its standing point).
	/// </summary>
	public static Vector3 VectorMapChipCenterConvert( Vector3 _pos )
	{
		float unit = CharacterManager.MAP_CHIP_SIZE_UNIT;
		float half = CharacterManager.MAP_CHIP_SIZE_UNIT_HALF;
		int x = (int)Math.Floor( _pos.x / unit );
		int y = (int)Math.Floor( -_pos.y / unit );
		return new Vector3( x * unit + half, ( y * unit + half ) * -1.0f, _pos.z );
	}

	/// <summary>
	/// デバッグ描画: draws _tex over the world rect _min.._max (call from OnGUI; GUI y runs down).
	/// </summary>
	public static void WorldPositionToScreenDrawGUIRect( Vector2 _min, Vector2 _max, Texture2D _tex )
	{
		Camera camera = Camera.main;
		if( camera == null || _tex == null )
		{
			return;
		}
		Vector3 min = camera.WorldToScreenPoint( new Vector3( _min.x, _min.y, 0.0f ) );
		Vector3 max = camera.WorldToScreenPoint( new Vector3( _max.x, _max.y, 0.0f ) );
		GUI.DrawTexture( new Rect( min.x, Screen.height - max.y, max.x - min.x, max.y - min.y ), _tex );
	}

	/// The rect transform's pivot point in screen pixels (as raycasts report them).
	public static Vector2 ConvertRectToWorldPoint( Canvas _canvas, RectTransform _rect )
	{
		return RectTransformUtility.WorldToScreenPoint( _canvas.worldCamera, _rect.position );
	}

	//============================================================
	// シングルトン
	//============================================================
	private static GameObject s_singleton_root = null;
	private static ScriptableObjectList s_scriptable_object_list = null;

	/// <summary>
	/// The object tagged TagName.SingletonObject that holds the managers and survives scene changes.
	/// </summary>
	public static GameObject GetSingletonObjectRoot()
	{
		if( s_singleton_root == null )
		{
			s_singleton_root = GameObject.FindGameObjectWithTag( TagName.SingletonObject );
		}
		return s_singleton_root;
	}

	public static T GetSingletonObjectComponent<T>() where T : Component
	{
		GameObject root = GetSingletonObjectRoot();
		if( root == null )
		{
			return null;
		}
		return root.GetComponent<T>();
	}

	/// <summary>
	/// The ScriptableObjectList on the object tagged TagName.ScriptableObjectList (or, failing that,
	/// wherever it is).
	/// </summary>
	public static ScriptableObjectList GetScriptableObjectList()
	{
		if( s_scriptable_object_list == null )
		{
			GameObject obj = GameObject.FindGameObjectWithTag( TagName.ScriptableObjectList );
			if( obj != null )
			{
				s_scriptable_object_list = obj.GetComponent<ScriptableObjectList>();
			}
			if( s_scriptable_object_list == null )
			{
				s_scriptable_object_list = UnityEngine.Object.FindObjectOfType<ScriptableObjectList>();
			}
		}
		return s_scriptable_object_list;
	}
}
