using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 日本語禁則処理付きテキスト設定
/// SetText puts line breaks into the Text's string where its width needs one, so that a line never
/// starts with a closing mark (。、」 ...) and never ends with an opening one (「（ ...). Widths are
/// approximated from fontSize: a full-width character is fontSize wide, any other half of it. Rich
/// text tags take no room. With CURRENT_ENGLISH the text is wrapped between words instead.
/// </summary>
[RequireComponent(typeof(Text))]
public class JpnHyphenation : MonoBehaviour
{
	//! 英語表示中か（LocaleManager が言語設定時に切り替える）
	public static bool CURRENT_ENGLISH = false;

	//! 半角文字の幅（フォントサイズ比）
	private const float HALF_WIDTH_RATE = 0.5f;

	//! 行頭禁則文字（行の先頭に来てはいけない文字）
	private const string HEAD_NG_CHARS =
		"、。，．・：；？！゛゜ヽヾゝゞ々ー―‐〜～…‥）］｝〕〉》」』】’”" +
		"ぁぃぅぇぉっゃゅょゎゕゖァィゥェォッャュョヮヵヶ" +
		"!),.:;?]}｡｣､･ｧｨｩｪｫｬｭｮｯｰ";

	//! 行末禁則文字（行の末尾に来てはいけない文字）
	private const string TAIL_NG_CHARS = "（［｛〔〈《「『【‘“([{｢";

	//! リッチテキストのタグ名（Text が解釈するもの）
	private static readonly string[] RICH_TAG_NAMES = { "b", "i", "size", "color", "material", "quad" };

	private Text m_text = null;

	// 現在の行の文字（出力中の位置、文字、幅）
	private readonly List<int> m_line_pos = new List<int>();
	private readonly List<char> m_line_char = new List<char>();
	private readonly List<float> m_line_width = new List<float>();
	private readonly StringBuilder m_out = new StringBuilder();

	/// <summary>
	/// 禁則処理をしてテキストを設定
	/// </summary>
	public void SetText(string _text)
	{
		if (m_text == null)
		{
			m_text = GetComponent<Text>();
		}
		if (m_text == null)
		{
			return;
		}
		if (string.IsNullOrEmpty(_text))
		{
			m_text.text = _text;
			return;
		}

		float max_width = m_text.rectTransform.rect.width;
		float font_size = m_text.fontSize;
		// With no width (or no font size) there is nothing to wrap against.
		if (max_width <= 0.0f || font_size <= 0.0f)
		{
			m_text.text = _text;
			return;
		}

		m_text.text = CURRENT_ENGLISH ? WrapWords(_text, max_width, font_size) : WrapJapanese(_text, max_width, font_size);
	}

	//---------------------------------------------------------
	// 日本語
	//---------------------------------------------------------

	/// <summary>
	/// 文字単位で折り返す（禁則処理あり）
	/// </summary>
	private string WrapJapanese(string _text, float _max_width, float _font_size)
	{
		m_out.Length = 0;
		ClearLine();
		float line_width = 0.0f;

		int i = 0;
		while (i < _text.Length)
		{
			int tag_end = GetRichTagEnd(_text, i);
			if (tag_end != -1)
			{
				m_out.Append(_text, i, tag_end - i + 1);
				i = tag_end + 1;
				continue;
			}

			char c = _text[i];
			i++;
			if (c == '\n')
			{
				m_out.Append(c);
				ClearLine();
				line_width = 0.0f;
				continue;
			}
			if (c == '\r')
			{
				m_out.Append(c);
				continue;
			}

			float w = GetCharWidth(c, _font_size);
			if (line_width + w > _max_width && m_line_char.Count > 0)
			{
				// Break before c, then step the break back while it would start the next line with
				// a closing mark or end this one with an opening mark. The first character always
				// stays, so a line of marks still breaks somewhere.
				int k = m_line_char.Count;
				while (k > 1)
				{
					char next_head = (k == m_line_char.Count) ? c : m_line_char[k];
					char this_tail = m_line_char[k - 1];
					if (HEAD_NG_CHARS.IndexOf(next_head) == -1 && TAIL_NG_CHARS.IndexOf(this_tail) == -1)
					{
						break;
					}
					k--;
				}

				if (k == m_line_char.Count)
				{
					m_out.Append('\n');
					ClearLine();
					line_width = 0.0f;
				}
				else
				{
					// The characters from k on move down to the new line with c.
					m_out.Insert(m_line_pos[k], '\n');
					line_width = 0.0f;
					int moved = m_line_char.Count - k;
					for (int m = 0; m < moved; m++)
					{
						m_line_pos[m] = m_line_pos[k + m] + 1;
						m_line_char[m] = m_line_char[k + m];
						m_line_width[m] = m_line_width[k + m];
						line_width += m_line_width[m];
					}
					int remove = m_line_char.Count - moved;
					m_line_pos.RemoveRange(moved, remove);
					m_line_char.RemoveRange(moved, remove);
					m_line_width.RemoveRange(moved, remove);
				}
			}

			m_line_pos.Add(m_out.Length);
			m_line_char.Add(c);
			m_line_width.Add(w);
			m_out.Append(c);
			line_width += w;
		}

		ClearLine();
		return m_out.ToString();
	}

	//---------------------------------------------------------
	// 英語
	//---------------------------------------------------------

	/// <summary>
	/// 単語単位で折り返す
	/// A space where the line overflows becomes the break; a word longer than the line is cut
	/// where it reaches the edge.
	/// </summary>
	private string WrapWords(string _text, float _max_width, float _font_size)
	{
		m_out.Length = 0;
		float line_width = 0.0f;
		bool line_has_char = false;
		int last_space = -1;				// 行内で最後の空白の出力位置
		float width_after_space = 0.0f;		// その空白より後ろの幅

		int i = 0;
		while (i < _text.Length)
		{
			int tag_end = GetRichTagEnd(_text, i);
			if (tag_end != -1)
			{
				m_out.Append(_text, i, tag_end - i + 1);
				i = tag_end + 1;
				continue;
			}

			char c = _text[i];
			i++;
			if (c == '\n')
			{
				m_out.Append(c);
				line_width = 0.0f;
				line_has_char = false;
				last_space = -1;
				width_after_space = 0.0f;
				continue;
			}
			if (c == '\r')
			{
				m_out.Append(c);
				continue;
			}

			float w = GetCharWidth(c, _font_size);
			if (c == ' ')
			{
				if (line_width + w > _max_width && line_has_char)
				{
					// The space itself becomes the break.
					m_out.Append('\n');
					line_width = 0.0f;
					line_has_char = false;
					last_space = -1;
					width_after_space = 0.0f;
					continue;
				}
				last_space = m_out.Length;
				width_after_space = 0.0f;
				m_out.Append(c);
				line_width += w;
				continue;
			}

			if (line_width + w > _max_width && line_has_char)
			{
				if (last_space != -1)
				{
					// The word in progress moves to the next line.
					m_out[last_space] = '\n';
					line_width = width_after_space;
				}
				else
				{
					m_out.Append('\n');
					line_width = 0.0f;
					width_after_space = 0.0f;
				}
				last_space = -1;
			}

			m_out.Append(c);
			line_width += w;
			width_after_space += w;
			line_has_char = true;
		}

		return m_out.ToString();
	}

	//---------------------------------------------------------
	// 共通
	//---------------------------------------------------------

	private void ClearLine()
	{
		m_line_pos.Clear();
		m_line_char.Clear();
		m_line_width.Clear();
	}

	/// <summary>
	/// 文字の幅（全角はフォントサイズ、それ以外は半分）
	/// </summary>
	private static float GetCharWidth(char _c, float _font_size)
	{
		return IsFullWidth(_c) ? _font_size : _font_size * HALF_WIDTH_RATE;
	}

	/// <summary>
	/// 全角文字か
	/// Kana, kanji, CJK symbols, full-width forms, and the symbol blocks (arrows, shapes, …, ※)
	/// that Japanese fonts draw full width. Half-width katakana is half width.
	/// </summary>
	private static bool IsFullWidth(char _c)
	{
		if (_c < 0x1100) { return false; }
		if (_c <= 0x115F) { return true; }					// ハングル字母
		if (_c >= 0x2010 && _c <= 0x2BFF) { return true; }	// 記号類
		if (_c >= 0x2E80 && _c <= 0xA4CF) { return true; }	// CJK・かな・漢字
		if (_c >= 0xAC00 && _c <= 0xD7A3) { return true; }	// ハングル
		if (_c >= 0xF900 && _c <= 0xFAFF) { return true; }	// CJK互換漢字
		if (_c >= 0xFE30 && _c <= 0xFE4F) { return true; }	// CJK互換形
		if (_c >= 0xFF00 && _c <= 0xFF60) { return true; }	// 全角英数・記号
		if (_c >= 0xFFE0 && _c <= 0xFFE6) { return true; }	// 全角記号
		return false;
	}

	/// <summary>
	/// _index から始まるリッチテキストのタグの終わり（'>' の位置）、タグでなければ -1
	/// </summary>
	private static int GetRichTagEnd(string _text, int _index)
	{
		if (_text[_index] != '<') { return -1; }
		int end = _text.IndexOf('>', _index + 1);
		if (end == -1) { return -1; }

		int name_start = _index + 1;
		if (name_start < end && _text[name_start] == '/') { name_start++; }
		foreach (string name in RICH_TAG_NAMES)
		{
			int name_end = name_start + name.Length;
			if (name_end > end) { continue; }
			if (string.Compare(_text, name_start, name, 0, name.Length, System.StringComparison.OrdinalIgnoreCase) != 0) { continue; }
			// The name must be whole: "<b>" or "<size=40>", not "<bold>".
			if (name_end == end || _text[name_end] == '=') { return end; }
		}
		return -1;
	}
}
