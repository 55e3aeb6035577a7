/*
 * Reveals a UI Text one character at a time inside a Unity coroutine. Initialize must run before
 * TypeText, because the coroutine writes straight to the stored Text. TypeText stops any running
 * reveal, resets counters, picks a per-character delay from its argument or the saved talk-speed
 * setting, and builds a tag-free copy of the text for index arithmetic. The coroutine asks
 * TypedTextGenerator for the visible text at each count and handles two-character %-commands by
 * editing both copies in step. It also scrolls when lines overflow. Callers steer it through
 * ReleaseWaiting and SetFastMode and hear back through three delegate callbacks.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

namespace RedBlueGames.Tools.TextTyper
{
    /// <summary>
    /// Attach this to a text object for typewriter effect.
    /// </summary>
    public sealed class TextTyper : MonoBehaviour
    {
        /// <summary>
        /// The callbacks are properties over private fields so that OnDestroy can null them.
        /// PrintCompleted receives m_finish_clear, and CharacterPrinted receives the last revealed
        /// character as a string.
        /// </summary>
        public System.Action<bool> PrintCompleted { get { return m_printCompleted; } set { m_printCompleted = value; } }
        public System.Action<string> CharacterPrinted { get { return m_characterPrinted; } set { m_characterPrinted = value; } }
        /// <summary>
        /// Receives true when a %w pause begins and false when a %c command is handled.
        /// </summary>
        public System.Action<bool> TapWaitImageSetActive { get { return m_tapWaitImageSetActive; } set { m_tapWaitImageSetActive = value; } }

        /// <summary>
        /// With no override, FAST halves this to 0.01 s and LATE doubles it to 0.04 s.
        /// </summary>
        private const float PRINT_DEFAULT_SETTING = 0.02f;                                          // 初期の表示速度を(秒)で指定

        private string m_printing_text;                                                             // 表示しているテキスト
        private float m_default_print_delay;                                                        // テキスト表示速度

        /// <summary>
        /// Holds an absolute Time.time deadline. A value of 0 means the next step does not wait.
        /// </summary>
        private float m_wait_time;                                                                  // 待機時間
        private Coroutine m_type_text_coroutine;                                                    // テキスト表示コルーチン
        private Text m_text_component;                                                              // テキストコンポーネント
        private int m_line_count;                                                                   // 改行数
        private int m_line_max_count;                                                               // 改行最大数
        /// <summary>
        /// Starts at 1 and, unlike m_line_count, is never clamped. The overflow step subtracts
        /// m_line_max_count from it to pick which %r to scroll past.
        /// </summary>
        private int m_line_break_count;                                                             // 改行回数
        private bool m_waiting;                                                                     // 待機中かどうか
        private bool m_skipping;                                                                    // スキップ中かどうか
        /// <summary>
        /// Must keep the same command characters as the rich text. That is why each removal and
        /// insertion is applied to both strings.
        /// </summary>
        private string m_non_rich_text;                                                             // リッチテキストではないテキスト（文字数の計算用）
        /// <summary>
        /// The index in the plain text where shown content begins. %c sets it, and line overflow
        /// only ever raises it.
        /// </summary>
        private int m_visible_front_count = 0;                                                      // 文章の可視先端文字数（文章を一時的に分割させた際に使用）
        private bool m_over_width_line_break = false;                                               // 規定サイズ超過時に改行するかどうか
        private float m_over_width_limit_size = 0f;                                                 // 規定サイズ
        private bool m_finish_clear = false;                                                        // 表示終了時に表示を消すかどうか
        private readonly List<char> PUNCTUTATION_CHARACTERS = new List<char>();                     // 句読点
        /// <summary>
        /// Buffers preallocated with capacity 1024 and passed to every GetTypedTextAt call.
        /// </summary>
        private FastString m_fs_show = new FastString( 1024 );										// 表示している文章を取得
		private FastString m_fs_hide_front = new FastString( 1024 );								// 非表示の文章を取得（前）
        private FastString m_fs_hide_back = new FastString( 1024 );									// 非表示の文章を取得（後）
		private bool m_fast_mode = false;                                                           // 早送りモードかどうか

        private System.Action<bool> m_printCompleted;                               // 表示完了通知
        private System.Action<string> m_characterPrinted;                           // 一文字表示通知
        private System.Action<bool> m_tapWaitImageSetActive;                        // 待機画像の表示通知

        void OnDestroy()
        {
            // Stops the coroutine and drops all three callbacks, so listeners are not called from
            // a destroyed component.
            this.Cleanup();

            m_printCompleted = null;
            m_characterPrinted = null;
            m_tapWaitImageSetActive = null;
        }

        /// <summary>
        /// コンポーネント初期化
        /// </summary>
        public void Initialize(Text _text, int _line_max, bool _over_width_line_break, float _over_width_limit_size) 
        {
            // TypeText changes this component's alignment and the coroutine writes its text, so
            // this call has to come first.
            m_text_component = _text;
            m_line_max_count = _line_max;
            m_over_width_line_break = _over_width_line_break;
            m_over_width_limit_size = _over_width_limit_size;
        }

        /// <summary>
        /// テキスト表示
        /// </summary>
        /// <param name="_text">表示テキスト</param>
        public void TypeText(string _text, float _print_delay = -1.0f)
        {
            // Stopping the old coroutine first keeps two reveals from writing the same Text at
            // once. Line counters then restart at 1 for the first line.
            this.Cleanup();
            m_wait_time = 0f;
            m_line_count = 1;
            m_line_break_count = 1;
            m_waiting = false;
            m_skipping = false;
            m_visible_front_count = 0;
            m_non_rich_text = CreateNonRichText(_text);
            m_finish_clear = false;
            m_fast_mode = false;
            m_text_component.alignment = TextAnchor.UpperLeft;

            // Only a positive argument overrides the delay. The default -1, and also 0, fall
            // through to the saved setting.
            if (_print_delay > 0.0f)
            {
                m_default_print_delay = _print_delay;
            }
            else
            {
                // 設定されたテキスト速度を反映
                m_default_print_delay = PRINT_DEFAULT_SETTING;
                // A talk-speed value matching none of the cases leaves the 0.02 s default
                // unchanged.
                switch (SingletonMonoBehaviour<SaveDataManager>.Instance.Sys_GetTalkSpeed())
                {
                    case (int)TalkSpeedType.FAST:
                        m_default_print_delay = m_default_print_delay * 0.5f;
                        break;

                    case (int)TalkSpeedType.DEFAULT:
                        break;

                    case (int)TalkSpeedType.LATE:
                        m_default_print_delay = m_default_print_delay * 2;
                        break;
                }
            }

            m_printing_text = _text;
            // The handle is kept so that Cleanup can stop this coroutine and IsTyping can report
            // it.
            m_type_text_coroutine = this.StartCoroutine(TypeTextCharByChar(_text));
        }

        /// <summary>
        /// リッチテキスト化されていない文章を生成する
        /// </summary>
        private string CreateNonRichText(string _text)
        {
            // Removes every '<...>' span, so "a<b>c</b>" becomes "ac". Each '<' needs a later '>'.
            int l_index_of_tag1 = _text.IndexOf("<");
            while (l_index_of_tag1 != -1)
            { 
            int l_index_of_tag2 = _text.IndexOf(">", l_index_of_tag1);
            int l_tag_count = l_index_of_tag2 - l_index_of_tag1;
            _text = _text.Remove(l_index_of_tag1, l_tag_count + 1);

            l_index_of_tag1 = _text.IndexOf("<");
            }
            return _text;
        }

        /// <summary>
        /// 文章から命令語を除去する
        /// </summary>
        private string ClearCommandText(string _text, string _command, int _clear_count)
        {
            // Removes only the first match. Commands already handled have been cut out, so the
            // first match is the one just reached.
            int l_index_of_count = _text.IndexOf(_command);
            if (l_index_of_count != -1)
            {
                _text = _text.Remove(l_index_of_count, _clear_count);
            }
            return _text;
        }

        /// <summary>
        /// コルーチン停止
        /// </summary>
        private void Cleanup()
        {
            // Does nothing when no coroutine is stored.
            if (m_type_text_coroutine != null)
            {
                this.StopCoroutine(m_type_text_coroutine);
                m_type_text_coroutine = null;
            }
        }

        /// <summary>
        /// １文字ずつ表示
        /// </summary>
        private IEnumerator TypeTextCharByChar(string _text)
        {
            // Clears the text before the first wait, so old text never shows while the first
            // character is delayed.
            m_text_component.text = string.Empty;

            TypedTextGenerator l_generator = new TypedTextGenerator();
            string l_last_text = string.Empty;
            bool l_is_continue = false;
            bool l_is_line_break = false;
            // The plain-text index of the next character to reveal. Command handling rewinds it
            // after each removal.
            int l_printedCharCount = 0;
            int l_index_of_count = 0;

			// True on the first call and after any edit to _text, telling the generator to re-read
			// the string.
			bool l_is_need_update = true;

            TypedTextGenerator.TypedText typedText;
			do
            {
                // Only ReleaseWaiting or SetFastMode(true) clear this flag.
                while (m_waiting)
                {
                    yield return null;
                }

                while (Time.time < m_wait_time)
                {
                    yield return null;
                }

                // Runs one step after %r pushed the line count past the maximum. It bottom-aligns
                // the text and moves the visible start just past the (m_line_break_count -
                // m_line_max_count)th %r. With a maximum of 3 and a fourth line, the loop runs
                // once and the start moves to the first %r index + 2, hiding line one.
                if (l_is_line_break)
                {
                    l_is_line_break = false;
                    m_text_component.alignment = TextAnchor.LowerLeft;
					l_index_of_count = -1;
					for (int index = 0; index < m_line_break_count - m_line_max_count; ++index)
					{
						l_index_of_count = m_non_rich_text.IndexOf("%r", l_index_of_count + 1);
					}
					if ( l_index_of_count != -1)
					{
						l_index_of_count += 2;
						if (m_visible_front_count < l_index_of_count)
						{
							m_visible_front_count = l_index_of_count;
						}
					}
				}

                typedText = l_generator.GetTypedTextAt(l_is_need_update, _text, m_visible_front_count, l_printedCharCount , m_fs_show, m_fs_hide_front, m_fs_hide_back);
				l_is_need_update = false;
                l_last_text = typedText.m_lastPrintedChar.ToString();
                
                // A '%' reveals nothing on its own. It advances past itself and flags the next
                // character as a command letter.
                if (!l_is_continue)
                {
                    if (l_last_text.Equals("%"))
                    {
                        l_is_continue = true;
                        l_printedCharCount += 1;
                        continue;
                    }
                }
                else
                {
                    switch (l_last_text)
                    {
                        case "S":

                            // While skipping, characters get no delay and no CharacterPrinted
                            // call. This lasts until %w or a new TypeText.
                            m_skipping = true;
                            _text = ClearCommandText(_text, "%S", 2);
                            m_non_rich_text = ClearCommandText(m_non_rich_text, "%S", 2);
                            // With the '%' at index n, the count is n+1 at this point, and -2 then
                            // +1 brings it back to n. After two characters are removed, n holds
                            // whatever followed the command.
                            l_printedCharCount -= 2;
						
						l_is_need_update = true;
						
						break;

                        case "w":
                            m_skipping = false;
                            // The loop stays parked in the m_waiting check until the caller
                            // releases it.
                            m_waiting = true;
                            _text = ClearCommandText(_text, "%w", 2);
                            m_non_rich_text = ClearCommandText(m_non_rich_text, "%w", 2);
                            l_printedCharCount -= 2;
						
						l_is_need_update = true;
						
						if ( m_tapWaitImageSetActive != null )
						{
							m_tapWaitImageSetActive( true );
						}
						
						break;

                        case "c":
							// The index is read before the removal, so the visible start lands
							// where the next character sits once %c is gone. Everything before it
							// is hidden.
							l_index_of_count = m_non_rich_text.IndexOf("%c");
							if (l_index_of_count != -1)
                            {
							    m_line_count = 1;
							    m_visible_front_count = l_index_of_count;
							    m_text_component.alignment = TextAnchor.UpperLeft;
                            }
						
						_text = ClearCommandText(_text, "%c", 2);
						m_non_rich_text = ClearCommandText( m_non_rich_text, "%c", 2 );
						l_printedCharCount -= 2;
						
						l_is_need_update = true;
						
						if ( m_tapWaitImageSetActive != null )			
						{
							m_tapWaitImageSetActive( false );
						}
						
						break;

                        case "F":
						// %F and %k only set the flag that PrintCompleted receives at the end.
						m_finish_clear = true;
						_text = ClearCommandText(_text, "%F", 2);
						m_non_rich_text = ClearCommandText( m_non_rich_text, "%F", 2 );
						l_printedCharCount -= 2;
						
						l_is_need_update = true;
						
						break;

                        case "k":
						m_finish_clear = false;
						_text = ClearCommandText(_text, "%k", 2);
						m_non_rich_text = ClearCommandText( m_non_rich_text, "%k", 2 );
						l_printedCharCount -= 2;
						
						l_is_need_update = true;
						
						break;

                        case "r":
						// %r stays in both strings and the count moves past it. That is what lets
						// the overflow step search for "%r" in m_non_rich_text.
						++m_line_count;
						++m_line_break_count;
						if ( m_line_count > m_line_max_count )
						{
							l_is_line_break = true;
							m_line_count = m_line_max_count;
						}
						break;
						
						// An unknown letter leaves both characters in place, and the count moves
						// past them.
						default:
                            break;
                    }
                    l_is_continue = false;
                    l_printedCharCount += 1;
                    continue;
                }
                
                m_text_component.text = typedText.m_textToPrint;

				// If the rendered width exceeds the limit, a %r is inserted before the current
				// character in both strings. The count is not advanced, so the next pass reads
				// that '%' and breaks the line. The generator's m_tag_plus_count supplies the
				// matching rich-text position.
				if ( m_over_width_line_break && m_text_component.preferredWidth > m_over_width_limit_size ) 
				{
					m_non_rich_text = m_non_rich_text.Insert( l_printedCharCount, "%r" );
					_text = _text.Insert( l_generator.m_tag_plus_count - 1, "%r" );
					l_is_need_update = true;
				} 
				else 
				{
					if ( !m_skipping && m_characterPrinted != null )
					{
						m_characterPrinted( l_last_text );
					}

					l_printedCharCount += 1;

					if ( !m_skipping ) 
					{
						// A positive delay from the generator takes precedence over the
						// per-character delay.
						var l_delay = (typedText.m_delay > 0f) ? typedText.m_delay : GetPrintDelayForCharacter( typedText.m_lastPrintedChar );
						m_wait_time = l_delay + Time.time;
					} 
					else 
					{
						m_wait_time = 0f;
					}
				}
            }
            while ( !typedText.m_isComplete || m_waiting );

            // The handle is cleared before the callback, so IsTyping already reads false inside
            // PrintCompleted handlers.
            m_type_text_coroutine = null;
            
            if ( PrintCompleted != null )
            {
                // テキスト表示完了通知
                PrintCompleted( m_finish_clear );
            }
        }

        /// <summary>
        /// 文章の１文字表示速度を取得
        /// </summary>
        private float GetPrintDelayForCharacter(char _characterToPrint)
        {
            // At 0.02 s, a character in PUNCTUTATION_CHARACTERS gets 0.16 s, fast mode gives 0.018
            // s, and both together give 0.144 s.
            float l_delay = m_default_print_delay;

            if (PUNCTUTATION_CHARACTERS.Contains(_characterToPrint))
            {
                l_delay *= 8.0f;
            }

			if ( m_fast_mode )
			{
				l_delay *= 0.9f;
			}

            return l_delay;
        }

        /// <summary>
        /// 待機を解除
        /// </summary>
        public void ReleaseWaiting()
        {
            // A pending pause is released. Otherwise the rest of the text is revealed without
            // delay until the next %w turns skipping off.
            if ( m_waiting )
            {
                m_waiting = false;
            }
            else
            {
                m_skipping = true;
            }
        }

        /// <summary>
        /// 待機中かどうかチェック
        /// </summary>
        public bool CheckWaiting()
        {
            // Unlike CheckNowWaiting, this also requires a running coroutine.
            return IsTyping && m_waiting;
        }

        /// <summary>
        /// 早送りモードを設定
        /// </summary>
        public void SetFastMode(bool _active)
        {
            // Fast mode only shortens delays that come from GetPrintDelayForCharacter. TypeText
            // turns it off again.
            m_fast_mode = _active;

            // Enabling fast mode also ends a pending pause. Disabling it does not restore the
            // pause.
            if ( _active && m_waiting )
            {
                m_waiting = false;
            }
        }

        /// <summary>
        /// 表示待機かどうかをチェック
        /// </summary>
        public bool CheckNowWaiting()
        {
            return m_waiting;
        }

        public bool IsTyping
        {
            get
			{ 
				// Non-null from StartCoroutine until the coroutine finishes or Cleanup stops it.
				return (m_type_text_coroutine != null); 
			}
        }

    }
}
