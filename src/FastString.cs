using System;
using System.Text;

/// <summary>
/// 文字列バッファ
/// A reusable text buffer with the string operations the text converters need (Replace, IndexOf,
/// Substring ...). All searches are ordinal.
/// </summary>
public class FastString
{
	private StringBuilder m_buffer;
	private string m_string_cache = null;		// ToString結果（変更までの間使い回す）

	public FastString( int _capacity )
	{
		m_buffer = new StringBuilder( _capacity );
	}

	public int Length()
	{
		return m_buffer.Length;
	}

	public FastString Clear()
	{
		m_buffer.Clear();
		m_string_cache = null;
		return this;
	}

	public FastString Set( string _value )
	{
		Clear();
		return Append( _value );
	}

	public FastString Set( int _value )
	{
		Clear();
		return Append( _value );
	}

	public FastString Set( FastString _value )
	{
		// Read first: setting a buffer to itself keeps its text.
		string value = _value.ToString();
		Clear();
		return Append( value );
	}

	public FastString Append( string _value )
	{
		m_buffer.Append( _value );
		m_string_cache = null;
		return this;
	}

	public FastString Append( int _value )
	{
		m_buffer.Append( _value );
		m_string_cache = null;
		return this;
	}

	public FastString Append( FastString _value )
	{
		return Append( _value.ToString() );
	}

	/// Replaces every occurrence.
	public FastString Replace( string _old, string _new )
	{
		if( m_buffer.Length > 0 )
		{
			m_buffer.Replace( _old, _new );
			m_string_cache = null;
		}
		return this;
	}

	public int IndexOf( string _value )
	{
		return ToString().IndexOf( _value, StringComparison.Ordinal );
	}

	public int IndexOf( string _value, int _start_index )
	{
		return ToString().IndexOf( _value, _start_index, StringComparison.Ordinal );
	}

	/// Searches backward from _start_index, as string.LastIndexOf.
	public int LastIndexOf( string _value, int _start_index )
	{
		return ToString().LastIndexOf( _value, _start_index, StringComparison.Ordinal );
	}

	public bool EndsWith( string _value )
	{
		return ToString().EndsWith( _value, StringComparison.Ordinal );
	}

	public string Substring( int _start_index, int _length )
	{
		return ToString().Substring( _start_index, _length );
	}

	/// Compares the text with a string (token.Equals("%")).
	public bool Equals( string _value )
	{
		return string.Equals( ToString(), _value, StringComparison.Ordinal );
	}

	public override string ToString()
	{
		if( m_string_cache == null )
		{
			m_string_cache = m_buffer.ToString();
		}
		return m_string_cache;
	}
}
