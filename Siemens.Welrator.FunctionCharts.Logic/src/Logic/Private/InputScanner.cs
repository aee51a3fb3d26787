using System;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	/// <summary>
	/// Lexical scanner for processing the textual representation of values.
	/// </summary>
	internal sealed class InputScanner
	{
		/// <summary>
		/// Returned by Peek, PeekNext and SkipChar(string) at the end of input or on no match, so a
		/// literal '\0' in the input cannot be told apart from the end.
		/// </summary>
		public const char NoChar = '\0';

		private readonly string m_Input;
		private int m_Pos;

		public InputScanner(string input)
		{
			// A null input is scanned as empty, so every read returns NoChar or an empty string.
			m_Input = input ?? String.Empty;
		}

		/// <summary>
		/// Index of current character.
		/// </summary>
		public int Pos { get { return m_Pos; } set { m_Pos = value; } }

		/// <summary>
		/// Returns number of characters in the source text still to be processed.
		/// </summary>
		public int RemainingLength { get { return Math.Max(m_Input.Length - m_Pos, 0); } }

		/// <summary>
		/// Returns the character at the current position.
		/// Returns '\0' if all characters have been processed.
		/// </summary>
		public char Peek()
		{
			if(m_Pos >= m_Input.Length) return NoChar;
			return m_Input[m_Pos];
		}

		/// <summary>
		/// Returns the character that follows the one at the current position, if any.
		/// </summary>
		public char PeekNext()
		{
			int pos = m_Pos + 1;
			if(pos >= m_Input.Length) return NoChar;
			return m_Input[pos];
		}

		/// <summary>
		/// Advances to the next character.
		/// </summary>
		public void Next()
		{
			m_Pos++;
		}

		/// <summary>
		/// Advances past any white-space characters at the current position.
		/// Returns true if only whitespace was found, in which case the
		/// advance is to the end of the source text.
		/// </summary>
		public bool SkipSpace()
		{
			// Only ' ' counts as space, so a tab stops the skip. Returns true when already at the
			// end.
			for(; m_Pos < m_Input.Length; m_Pos++)
			{
				if(!IsSpace(m_Input[m_Pos]))
					return false;
			}
			return true;
		}

		/// <summary>
		/// Advances past the specified character at the current position, if present.
		/// </summary>
		public bool SkipChar(char c)
		{
			if(m_Pos >= m_Input.Length) return false;
			if(m_Input[m_Pos] != c) return false;
			m_Pos++;
			return true;
		}

		/// <summary>
		/// Advances past any white-space characters at the current position, followed by
		/// the specified character.
		/// Returns true if the character was found.
		/// </summary>
		public bool SkipSpaceAndChar(char c)
		{
			// Spaces stay consumed even when the character then does not match.
			SkipSpace();
			return SkipChar(c);
		}

		/// <summary>
		/// Advances past one occurence of any of the specified characters at the current position.
		/// Returns the character found, or '\0' if no such character was found.
		/// </summary>
		public char SkipChar(string chars)
		{
			if(m_Pos < m_Input.Length)
			{
				char c = m_Input[m_Pos];
				if(chars.IndexOf(c) >= 0)
				{
					m_Pos++;
					return c;
				}
			}
			return NoChar;
		}

		/// <summary>
		/// Advances past the specified token at the current position.
		/// The token is matched case-insensitively.
		/// </summary>
		public bool SkipToken(string token)
		{
			// A local copy of the position leaves the scanner unmoved when a partial match fails.
			int pos = m_Pos;

			// First, check whether the token matches
			foreach(char c in token)
			{
				// Only ASCII letters are case-folded, independent of culture.
				if(pos >= m_Input.Length || ToUpper(m_Input[pos]) != ToUpper(c))
					return false;

				pos++;
			}

			// Next, validate that the token isn't a prefix of something else
			if(IsLetter(token[token.Length - 1]))
			{
				// A letter right after the token makes it no match. "T" fails on "TRUE" but
				// matches on "T1" or "T_".
				if(pos < m_Input.Length && IsLetter(m_Input[pos]))
					return false;
			}

			m_Pos = pos;
			return true;
		}

		/// <summary>
		/// Advances past any white-space characters at the current position, followed by
		/// the specified token.
		/// Returns true if the token was found.
		/// </summary>
		public bool SkipSpaceAndToken(string token)
		{
			SkipSpace();
			return SkipToken(token);
		}

		/// <summary>
		/// Advances past the current name token, returning the name.
		/// </summary>
		public string ReadName()
		{
			int start = m_Pos;
			while(m_Pos < m_Input.Length)
			{
				char ch = m_Input[m_Pos];
				if(!IsNameChar(ch)) break;

				m_Pos++;
			}
			// Returns an empty string and leaves Pos unchanged when the current character is not a
			// name character.
			return m_Input.Substring(start, m_Pos - start);
		}

		public static bool IsSpace(char c)
		{
			return c == ' ';
		}

		public static bool IsLetter(char c)
		{
			return (c >= 'A' && c <= 'Z')
				|| (c >= 'a' && c <= 'z');
		}

		public static bool IsDigit(char c)
		{
			return (c >= '0' && c <= '9');
		}

		public static bool IsNameChar(char c)
		{
			return IsLetter(c) || IsDigit(c) || c == '_';
		}

		public static char ToUpper(char c)
		{
			// Only 'a' to 'z' are mapped; every other character is returned unchanged.
			if (c < 'a' || c > 'z')
			{
				return c;
			}
			return (char) (c - 'a' + 'A');
		}
	}
}
