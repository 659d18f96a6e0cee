/*
 * Splits a string into character tokens and tag tokens, where a tag runs from '<' through '>'
 * inclusive. Only characters count toward length. The text can then be written cut to a number of
 * visible characters while tags are kept, or written with the tags removed. An unclosed '<' turns
 * the rest of the string into plain characters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace President.UI
{
	public class MarkupText
	{
		public abstract class Token
		{
			public abstract void Emit(StringBuilder builder);
			public abstract bool isLineBreak { get; }
			public abstract bool isSpace { get; }
			/// <summary>
			/// Visible width: 1 for a character and 0 for a tag. Emit uses it to decide where to
			/// cut.
			/// </summary>
			public abstract int length { get; }
			public abstract char GetChar();
		}

		private class CharToken : Token
		{
			public char chara;

			public override void Emit(StringBuilder builder)
			{
				builder.Append(chara);
			}
			public override bool isLineBreak
			{
				get
				{
					return (chara == '\n');
				}
			}
			public override bool isSpace
			{
				get
				{
					return (chara == ' ');
				}
			}
			public override int length
			{
				get
				{
					return 1;
				}
			}
			public override char GetChar()
			{
				return chara;
			}
		}
		private class TagToken : Token
		{
			public string str;

			public override void Emit(StringBuilder builder)
			{
				builder.Append(str);
			}
			public override bool isLineBreak
			{
				get
				{
					return false;
				}
			}
			public override bool isSpace
			{
				get
				{
					return false;
				}
			}
			public override int length
			{
				get
				{
					return 0;
				}
			}
			public override char GetChar()
			{
				throw new InvalidOperationException();
			}
		}

		private List<Token> m_tokens;

		public MarkupText(string originalString)
		{
			m_tokens = new List<Token>();

			int tagStart = 0;
			bool tagging = false;

			int i;

			for (i = 0; i < originalString.Length; i++)
			{
				// A '<' inside an open tag is absorbed, so "<a<b>" becomes a single tag.
				if (tagging && originalString[i] == '>')
				{
					// For example, "a<b>c" gives 'a', the tag "<b>", and 'c', with length 2.
					m_tokens.Add(new TagToken { str = originalString.Substring(tagStart, i - tagStart + 1) });

					tagging = false;
				}
				else if (!tagging && originalString[i] == '<')
				{
					tagStart = i;
					tagging = true;
				}
				else if (!tagging)
				{
					m_tokens.Add(new CharToken { chara = originalString[i] });
					length++;
				}
			}

			// For example, "x<y" gives the characters 'x', '<' and 'y', with length 3.
			if (tagging)
			{
				foreach (var c in originalString.Skip(tagStart))
				{
					m_tokens.Add(new CharToken { chara = c });
					length++;
				}
			}
		}

		public int length { get; private set; }

		public static Token GetLineBreakToken()
		{
			return new CharToken { chara = '\n' };
		}

		public override string ToString()
		{
			var ss = new StringBuilder();

			Emit(ss);

			return ss.ToString();
		}
		public void Emit(StringBuilder ss)
		{
			Emit(ss, length);
		}
		public void Emit(StringBuilder ss, int length)
		{
			if (length > this.length)
			{
				length = this.length;
			}
			var n = 0;
			foreach (var token in GetTokens())
			{
				// Tags are always written, even past the cut. So "<b>abc</b>" with length 2 gives
				// "<b>ab</b>", and the closing tags still appear.
				if (token.length == 0 || n + token.length <= length)
				{
					token.Emit(ss);
					n += token.length;
				}
			}
		}
		public IEnumerable<Token> GetTokens()
		{
			return m_tokens;
		}

		public string GetStringWithoutTag()
		{
			var ss = new StringBuilder();
			foreach (var token in GetTokens())
			{
				if (token.length != 0)
				{
					token.Emit(ss);
				}
			}

			return ss.ToString();
		}
	}
}
