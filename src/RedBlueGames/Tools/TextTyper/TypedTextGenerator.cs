using System.Collections.Generic;
using System.Globalization;

namespace RedBlueGames.Tools.TextTyper
{
    /// <summary>
    /// Builds the text shown while TextTyper types a message out.
    /// Characters are counted in the text with every &lt;...&gt; span removed (the same count TextTyper
    /// keeps in its non-rich copy), so % commands count as characters. The shown text is the
    /// characters from the visible front up to and including the printed one, with the rich-text
    /// tags that are open there re-opened before it and closed after it, and every %r drawn as a
    /// line break. A &lt;delay=seconds&gt;...&lt;/delay&gt; span sets the wait after each character in it
    /// and is not shown.
    /// </summary>
    public sealed class TypedTextGenerator
    {
        private const string DELAY_TAG_NAME = "delay";

        private const int TOKEN_CHAR = 0;           // 文字
        private const int TOKEN_TAG_OPEN = 1;       // 開始タグ
        private const int TOKEN_TAG_CLOSE = 2;      // 終了タグ
        private const int TOKEN_TAG_SINGLE = 3;     // 単独タグ（quad など）
        private const int TOKEN_DELAY_OPEN = 4;     // 待ち時間タグ開始
        private const int TOKEN_DELAY_CLOSE = 5;    // 待ち時間タグ終了

        /// <summary>One character or one tag of the source text.</summary>
        private struct Token
        {
            public int m_kind;
            public char m_char;
            public int m_raw_start;     // 元の文章での開始位置
            public int m_raw_end;       // 元の文章での終了位置（含まない）
            public string m_tag_name;   // タグ名（小文字）
            public float m_delay;       // 待ち時間タグの秒数
        }

        /// <summary>
        /// 生成結果
        /// </summary>
        public sealed class TypedText
        {
            public string m_textToPrint = string.Empty;     // 表示する文章
            public char m_lastPrintedChar = '\0';           // 今回表示した文字（文章の終わりより後なら '\0'）
            public float m_delay = 0f;                      // 次の文字までの待ち時間（0以下なら指定なし）
            public bool m_isComplete = false;               // 最後の文字まで表示したか
        }

        /// <summary>
        /// Position in the source text just after the printed character, so m_tag_plus_count - 1 is
        /// where that character sits with the tags before it counted (its plain index plus the
        /// tag characters before it). Past the end it is the text length + 1.
        /// </summary>
        public int m_tag_plus_count = 0;

        private string m_source = null;
        private readonly List<Token> m_tokens = new List<Token>();
        private readonly List<int> m_open_tags = new List<int>();       // 開いているタグ（m_tokens の番号）
        private readonly List<float> m_delays = new List<float>();      // 開いている待ち時間
        private readonly TypedText m_result = new TypedText();

        /// <summary>
        /// 表示する文章の取得
        /// </summary>
        /// <param name="_is_need_update">true when _text is new or was edited since the last call; the parse is then rebuilt</param>
        /// <param name="_text">the source text, with tags and % commands</param>
        /// <param name="_visible_front_count">characters before this index are hidden (page clear or scroll)</param>
        /// <param name="_printed_char_count">index of the character printed now</param>
        /// <param name="_fs_show">receives the shown text</param>
        /// <param name="_fs_hide_front">receives the hidden characters before the front</param>
        /// <param name="_fs_hide_back">receives the characters not printed yet</param>
        public TypedText GetTypedTextAt(bool _is_need_update, string _text, int _visible_front_count, int _printed_char_count,
            FastString _fs_show, FastString _fs_hide_front, FastString _fs_hide_back)
        {
            if (_text == null) { _text = string.Empty; }
            if (_is_need_update || m_source == null || !ReferenceEquals(m_source, _text))
            {
                Parse(_text);
            }

            _fs_show.Clear();
            _fs_hide_front.Clear();
            _fs_hide_back.Clear();
            m_open_tags.Clear();
            m_delays.Clear();

            int plain_count = 0;
            for (int i = 0; i < m_tokens.Count; i++)
            {
                if (m_tokens[i].m_kind == TOKEN_CHAR) { plain_count++; }
            }

            int front = _visible_front_count < 0 ? 0 : _visible_front_count;
            int printed = _printed_char_count;

            m_result.m_lastPrintedChar = '\0';
            m_result.m_delay = 0f;
            m_result.m_isComplete = printed >= plain_count - 1;
            m_tag_plus_count = m_source.Length + 1;

            bool started = false;       // 表示範囲に入ったか
            bool done = false;          // 表示した文字を過ぎたか
            bool skip_r = false;        // %r の r を飛ばす
            int run_start = -1;         // 未出力の連続範囲（元の文章の位置）
            int run_end = -1;
            int plain_index = 0;

            for (int i = 0; i < m_tokens.Count; i++)
            {
                Token t = m_tokens[i];
                if (t.m_kind != TOKEN_CHAR)
                {
                    if (done) { continue; }
                    switch (t.m_kind)
                    {
                        case TOKEN_TAG_OPEN:
                            m_open_tags.Add(i);
                            break;
                        case TOKEN_TAG_CLOSE:
                            CloseTag(t.m_tag_name);
                            break;
                        case TOKEN_DELAY_OPEN:
                            m_delays.Add(t.m_delay);
                            break;
                        case TOKEN_DELAY_CLOSE:
                            if (m_delays.Count > 0) { m_delays.RemoveAt(m_delays.Count - 1); }
                            break;
                    }
                    if (started)
                    {
                        if (t.m_kind == TOKEN_DELAY_OPEN || t.m_kind == TOKEN_DELAY_CLOSE)
                        {
                            FlushRun(_fs_show, ref run_start, ref run_end);
                        }
                        else
                        {
                            AddRun(t, ref run_start, ref run_end);
                        }
                    }
                    continue;
                }

                if (plain_index < front)
                {
                    _fs_hide_front.Append(m_source.Substring(t.m_raw_start, 1));
                }
                else if (!done && plain_index <= printed)
                {
                    if (!started)
                    {
                        // Re-open the tags that began before the visible front.
                        for (int k = 0; k < m_open_tags.Count; k++)
                        {
                            Token open = m_tokens[m_open_tags[k]];
                            _fs_show.Append(m_source.Substring(open.m_raw_start, open.m_raw_end - open.m_raw_start));
                        }
                        started = true;
                    }

                    if (skip_r)
                    {
                        skip_r = false;
                    }
                    else if (t.m_char == '%' && plain_index + 1 <= printed && NextPlainChar(i) == 'r')
                    {
                        FlushRun(_fs_show, ref run_start, ref run_end);
                        _fs_show.Append("\n");
                        skip_r = true;
                    }
                    else
                    {
                        AddRun(t, ref run_start, ref run_end);
                    }

                    if (plain_index == printed)
                    {
                        m_result.m_lastPrintedChar = t.m_char;
                        m_result.m_delay = (m_delays.Count > 0) ? m_delays[m_delays.Count - 1] : 0f;
                        m_tag_plus_count = t.m_raw_end;
                        FlushRun(_fs_show, ref run_start, ref run_end);
                        CloseOpenTags(_fs_show);
                        done = true;
                    }
                }
                else
                {
                    _fs_hide_back.Append(m_source.Substring(t.m_raw_start, 1));
                }
                plain_index++;
            }

            // Printed index past the end: everything from the front is shown.
            if (!done)
            {
                FlushRun(_fs_show, ref run_start, ref run_end);
                if (started) { CloseOpenTags(_fs_show); }
            }

            m_result.m_textToPrint = _fs_show.ToString();
            return m_result;
        }

        /// <summary>
        /// 文章を文字とタグに分ける
        /// Every '<' with a '>' after it opens a tag up to that '>', as in TextTyper's non-rich copy.
        /// </summary>
        private void Parse(string _text)
        {
            m_source = _text;
            m_tokens.Clear();

            int i = 0;
            while (i < _text.Length)
            {
                Token t = new Token();
                t.m_raw_start = i;
                int tag_end = (_text[i] == '<') ? _text.IndexOf('>', i + 1) : -1;
                if (tag_end == -1)
                {
                    t.m_kind = TOKEN_CHAR;
                    t.m_char = _text[i];
                    t.m_raw_end = i + 1;
                    m_tokens.Add(t);
                    i++;
                    continue;
                }

                t.m_raw_end = tag_end + 1;
                bool closing = (i + 1 < tag_end && _text[i + 1] == '/');
                bool self_closing = (tag_end - 1 > i && _text[tag_end - 1] == '/');
                int name_start = closing ? i + 2 : i + 1;
                int name_end = name_start;
                while (name_end < tag_end && _text[name_end] != '=' && _text[name_end] != ' ' && _text[name_end] != '/')
                {
                    name_end++;
                }
                t.m_tag_name = _text.Substring(name_start, name_end - name_start).ToLowerInvariant();

                if (t.m_tag_name == DELAY_TAG_NAME)
                {
                    t.m_kind = closing ? TOKEN_DELAY_CLOSE : TOKEN_DELAY_OPEN;
                    if (!closing && name_end < tag_end && _text[name_end] == '=')
                    {
                        float value;
                        string arg = _text.Substring(name_end + 1, tag_end - name_end - 1).Trim().Trim('"');
                        if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                        {
                            t.m_delay = value;
                        }
                    }
                }
                else if (closing)
                {
                    t.m_kind = TOKEN_TAG_CLOSE;
                }
                else if (self_closing || t.m_tag_name == "quad")
                {
                    t.m_kind = TOKEN_TAG_SINGLE;
                }
                else
                {
                    t.m_kind = TOKEN_TAG_OPEN;
                }
                m_tokens.Add(t);
                i = tag_end + 1;
            }
        }

        /// <summary>
        /// 次の文字（タグを除く）
        /// </summary>
        private char NextPlainChar(int _token_index)
        {
            for (int i = _token_index + 1; i < m_tokens.Count; i++)
            {
                if (m_tokens[i].m_kind == TOKEN_CHAR) { return m_tokens[i].m_char; }
            }
            return '\0';
        }

        /// <summary>
        /// 同じ名前の開いているタグを閉じる（内側のタグも一緒に閉じる）
        /// </summary>
        private void CloseTag(string _name)
        {
            for (int k = m_open_tags.Count - 1; k >= 0; k--)
            {
                if (m_tokens[m_open_tags[k]].m_tag_name == _name)
                {
                    m_open_tags.RemoveRange(k, m_open_tags.Count - k);
                    return;
                }
            }
        }

        /// <summary>
        /// 開いているタグの終了タグを内側から付ける
        /// </summary>
        private void CloseOpenTags(FastString _fs)
        {
            for (int k = m_open_tags.Count - 1; k >= 0; k--)
            {
                _fs.Append("</");
                _fs.Append(m_tokens[m_open_tags[k]].m_tag_name);
                _fs.Append(">");
            }
        }

        private static void AddRun(Token _t, ref int _run_start, ref int _run_end)
        {
            if (_run_start == -1) { _run_start = _t.m_raw_start; }
            _run_end = _t.m_raw_end;
        }

        private void FlushRun(FastString _fs, ref int _run_start, ref int _run_end)
        {
            if (_run_start == -1) { return; }
            _fs.Append(m_source.Substring(_run_start, _run_end - _run_start));
            _run_start = -1;
            _run_end = -1;
        }
    }
}
