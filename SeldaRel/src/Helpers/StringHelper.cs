/*
 * Static text utilities: case-insensitive comparison, null-tolerant prefix and suffix tests, line
 * splitting, whitespace removal, collapsing and trimming, number and sequence formatting, readable
 * character codes, and length-bounded display strings. Most methods stand alone, but the larger
 * ones build on the smaller: TrimAll uses LeftTrim and RightTrim, the trims use FirstNonSpace and
 * LastNonSpace, and the multi-line BoundedString uses TerminatedLinesOf. Some methods accept null
 * and others do not, so check each one before passing null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SeldaRel.Helpers
{
	/// <summary>
	/// Useful string manipulation routines.
	/// </summary>
	public static class StringHelper
	{
		#region Compare

		public static bool EqualsIgnoreCase(string s1, string s2)
		{
			// Uses the current culture, so the result can change with the thread's culture. Two
			// nulls compare equal, and null differs from any string.
			return String.Compare(s1, s2, StringComparison.CurrentCultureIgnoreCase) == 0;
		}

		#endregion

		#region Matching

		public static bool StartsWith(string prefix, string s)
		{
			// The prefix comes first and the string second. A null s gives false instead of
			// throwing, and the comparison is culture-sensitive.
			return s != null && s.StartsWith(prefix);
		}

		public static bool EndsWith(string suffix, string s)
		{
			return s != null && s.EndsWith(suffix);
		}

		#endregion

		#region Simple Queries

		/// <summary>
		/// Terminated mode: a final newline ends the last line, so "a\nb\n" gives ["a","b"].
		/// </summary>
		public static string[] TerminatedLinesOf(string s)
		{
			return LinesOf(s, newLineIsSeparator: false);
		}
		/// <summary>
		/// Separated mode: a final '\n' starts one more, empty line, so "a\nb\n" gives
		/// ["a","b",""].
		/// </summary>
		public static string[] SeparatedLinesOf(string s)
		{
			return LinesOf(s, newLineIsSeparator: true);
		}
		/// <summary>
		/// Splits on \n, \r\n or a lone \r. Null or empty input yields an empty array in both
		/// modes.
		/// </summary>
		private static string[] LinesOf(string s, bool newLineIsSeparator)
		{
			List<string> lines = new List<string>();
			if (s == null) s = "";

			int sLength = s.Length;
			int startIndex = 0;
			while (startIndex < sLength)
			{
				int newlineLength = 1;
				int nextNewLineIndex = -1;
				for (int i = startIndex; i < sLength; i++)
				{
					char c = s[i];
					if (c == '\n')
					{
						nextNewLineIndex = i;
						break;
					}
					if (c == '\r')
					{
						nextNewLineIndex = i;
						// A \r followed by \n is consumed as one two-character break, so the pair
						// does not produce an extra empty line.
						if (i + 1 < sLength && s[i + 1] == '\n')
						{
							newlineLength = 2;
						}
						break;
					}
				}

				string line;
				if (nextNewLineIndex >= 0)
				{
					line = s.Substring(startIndex, nextNewLineIndex - startIndex);
					startIndex = nextNewLineIndex + newlineLength;
				}
				else
				{
					line = s.Substring(startIndex);
					startIndex = sLength;
				}
				lines.Add(line);
			}

			// Only a trailing '\n' adds the empty line; a string ending in a lone '\r' gets none.
			if (newLineIsSeparator)
			{
				if ((sLength > 0) && (s[sLength - 1] == '\n'))
				{
					lines.Add("");
				}
			}

			return ToArray(lines);
		}
		public static int LengthOf(string s)
		{
			return (s != null) ? s.Length : 0;
		}

		/// <summary>
		/// Count is read first, so an empty collection returns a zero-length array without calling
		/// CopyTo.
		/// </summary>
		public static string[] ToArray(ICollection collection)
		{
			int count = collection.Count;
			string[] array = new string[count];
			if (count > 0)
			{
				collection.CopyTo(array, 0);
			}
			return array;
		}

		public static bool IsEmpty(string toBeChecked)
		{
			return toBeChecked == null || toBeChecked == "";
		}
		public static bool NotEmpty(string toBeChecked)
		{
			return !IsEmpty(toBeChecked);
		}

		public static string RepeatedChar(char c, int count)
		{
			return new string(c, count);
		}

		/// <summary>
		/// A count of zero or less returns the empty string.
		/// </summary>
		public static string RepeatedString(string str, int count)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < count; i++)
			{
				sb.Append(str);
			}
			return sb.ToString();
		}

		public static string RemoveAllWhitespace(string str)
		{
			int sLength = str.Length;
			StringBuilder sb = new StringBuilder(sLength);
			for (int i = 0; i < sLength; i++)
			{
				char c = str[i];
				if (!char.IsWhiteSpace(c))
				{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}

		public static string[] RemoveAllWhitespace(string[] lines)
		{
			// Note: No null checking is done.
			string[] strippedLines = new string[lines.Length];
			for (int i = 0; i < strippedLines.Length; i++)
			{
				strippedLines[i] = RemoveAllWhitespace(lines[i]);
			}
			return strippedLines;
		}

		/// <summary>
		/// Collapses each run of whitespace characters into a single space without trimming the
		/// ends, e.g. " a \t b\n" becomes " a b ".
		/// </summary>
		public static string NormalizeWhitespace(string str)
		{
			int sLength = str.Length;
			StringBuilder sb = new StringBuilder(sLength);
			bool prevCharIsWhitespace = false;
			for (int i = 0; i < sLength; i++)
			{
				char c = str[i];
				bool isWhitespace = char.IsWhiteSpace(c);
				if (isWhitespace)
				{
					if (!prevCharIsWhitespace)
					{
						sb.Append(' ');
					}
				}
				else
				{
					sb.Append(c);
				}
				prevCharIsWhitespace = isWhitespace;
			}
			return sb.ToString();
		}

		public static string[] NormalizeWhitespace(string[] lines)
		{
			// Note: No null checking is done.
			string[] strippedLines = new string[lines.Length];
			for (int i = 0; i < strippedLines.Length; i++)
			{
				strippedLines[i] = NormalizeWhitespace(lines[i]);
			}
			return strippedLines;
		}

		public static bool HasWhitespace(string s)
		{
			return (FirstWhitespace(s) >= 0);
		}

		/// <summary>
		/// Returns -1 for null or when no whitespace exists; HasWhitespace relies on that -1.
		/// </summary>
		public static int FirstWhitespace(string s)
		{
			int firstWhitespace = -1;
			if (s != null)
			{
				for (int i = 0; i < s.Length; i++)
				{
					if (char.IsWhiteSpace(s[i]))
					{
						firstWhitespace = i;
						break;
					}
				}
			}
			return firstWhitespace;
		}

		public static int FirstNonSpace(string line)
		{
			return FirstNonSpace(line, 0);
		}

		/// <summary>
		/// Scans forward from fromIndex. It returns -1 if only whitespace remains or fromIndex is
		/// at or past the end.
		/// </summary>
		public static int FirstNonSpace(string line, int fromIndex)
		{
			int firstNonSpace = -1;
			for (int i = fromIndex, lineLength = line.Length; i < lineLength; i++)
			{
				if (!char.IsWhiteSpace(line[i]))
				{
					firstNonSpace = i;
					break;
				}
			}
			return firstNonSpace;
		}

		public static int LastNonSpace(string line)
		{
			return LastNonSpace(line, line.Length);
		}

		/// <summary>
		/// fromIndex is exclusive: the scan starts at fromIndex - 1 and moves left, so passing
		/// line.Length searches the whole string. A fromIndex of zero or less returns -1.
		/// </summary>
		public static int LastNonSpace(string line, int fromIndex)
		{
			int lastNonSpace = -1;
			if (fromIndex > 0)
			{
				for (int i = fromIndex - 1; i >= 0; i--)
				{
					if (!char.IsWhiteSpace(line[i]))
					{
						lastNonSpace = i;
						break;
					}
				}
			}
			return lastNonSpace;
		}

		public static string LeftTrim(string s)
		{
			string t = s;
			if (s != null)
			{
				int firstNonSpace = FirstNonSpace(s);
				// An all-whitespace string gives -1 here and is returned unchanged; TrimAll still
				// reduces it to empty because RightTrim runs afterwards.
				if (firstNonSpace > 0)
				{
					t = s.Substring(firstNonSpace);
				}
			}
			return t;
		}

		public static string RightTrim(string s)
		{
			string t = s;
			if (s != null)
			{
				int lastNonSpace = LastNonSpace(s);
				// -1 means the string is all whitespace, so the result is empty. When the last
				// character is already non-whitespace, the original string is returned.
				if (lastNonSpace < 0)
				{
					t = string.Empty;
				}
				else if (lastNonSpace < (s.Length - 1))
				{
					t = s.Substring(0, lastNonSpace + 1);
				}
			}
			return t;
		}

		public static string TrimAll(string s)
		{
			return RightTrim(LeftTrim(s));
		}

		#endregion

		#region ToString

		/// <summary>
		/// The invariant culture guarantees '.' as the decimal separator, which the trailing-zero
		/// loop searches for.
		/// </summary>
		private static CultureInfo INVARIANT_CULTURE = CultureInfo.InvariantCulture;

		public static string ToString(double value, int maxDecimalDigits)
		{
			// A maxDecimalDigits of zero or less falls back to plain "F", which uses the culture's
			// default digit count (two for the invariant culture).
			string formatSpec = (maxDecimalDigits > 0) ? ("F" + maxDecimalDigits) : "F";
			string str = value.ToString(formatSpec, INVARIANT_CULTURE);
			// Strips trailing zeros and then a bare decimal point: 1.5 with 2 digits formats as
			// "1.50" and becomes "1.5", and 3.0 gives "3.00" and then "3".
			for (int i = str.Length - 1; i >= 0; i--)
			{
				char c = str[i];
				if (c != '0')
				{
					int substrLen = (c == '.') ? i : (i + 1);
					str = str.Substring(0, substrLen);
					break;
				}
			}
			return str;
		}

		public static string ToString(IEnumerable objects, string prefix, string suffix, string delimiter)
		{
			StringBuilder sb = new StringBuilder();
			foreach (object o in objects)
			{
				// A delimiter is written only once the builder holds text, so an item whose text
				// comes out empty with no prefix or suffix emits no leading delimiter. Example:
				// [1,2] with "<", ">", ", " gives "<1>, <2>".
				if ((sb.Length > 0) && (delimiter != null))
				{
					sb.Append(delimiter);
				}
				if (prefix != null)
				{
					sb.Append(prefix);
				}
				// Each element's ToString is called directly, so elements must be non-null.
				sb.Append(o.ToString());
				if (suffix != null)
				{
					sb.Append(suffix);
				}
			}
			return sb.ToString();
		}

		public static string ToString(IEnumerable objects, string delimiter)
		{
			return ToString(objects, null, null, delimiter);
		}

		public static string ToString(IEnumerable objects)
		{
			return ToString(objects, ", ");
		}

		public static string ToString(char c)
		{
			return RepeatedChar(c, 1);
		}

		/// <summary>
		/// Wraps the character in single quotes. Common control characters are shown as escapes,
		/// and any other whitespace or control character as \x plus at least two hex digits, e.g. a
		/// tab becomes '\t' and U+0001 becomes '\x01'.
		/// </summary>
		public static string ReadableDisplayOf(char c)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("'");
			switch (c)
			{
				case '\0': sb.Append(@"\0"); break;
				case '\n': sb.Append(@"\n"); break;
				case '\r': sb.Append(@"\r"); break;
				case '\t': sb.Append(@"\t"); break;
				case ' ': sb.Append(@" "); break;
				default:
					if (char.IsWhiteSpace(c) || char.IsControl(c))
					{
						sb.Append(@"\x");
						sb.Append(ToHexString(c, 2));
					}
					else
					{
						sb.Append(c);
					}
					break;
			}
			sb.Append("'");
			return sb.ToString();
		}

		public static string HexCodeOf(char c)
		{
			return "0x" + ToHexString(c, 2);
		}

		/// <summary>
		/// Convert.ToString with base 16 gives lowercase digits, padded with leading zeros up to
		/// minimumDigits, so (10, 2) gives "0a" and (300, 2) gives "12c".
		/// </summary>
		public static string ToHexString(int value, int minimumDigits)
		{
			StringBuilder sb = new StringBuilder();
			string hexString = Convert.ToString(value, 16);
			for (int i = System.Math.Max(0, minimumDigits - hexString.Length); i > 0; i--)
			{
				sb.Append('0');
			}
			sb.Append(hexString);
			return sb.ToString();
		}

		public static string BoundedString(string s, int maxLines, int maxCharsPerLine)
		{
			// A maxLines of zero or less skips line splitting and bounds the whole text, newlines
			// included, by maxCharsPerLine.
			if (maxLines <= 0)
			{
				return BoundedString(s, maxCharsPerLine);
			}

			string[] lines = TerminatedLinesOf(s);
			StringBuilder sb = new StringBuilder();
			// Each kept line is cut to maxCharsPerLine, and lines are rejoined with
			// Environment.NewLine, so \r\n, \r and \n breaks all come out as the platform newline.
			for (int i = 0; (i < lines.Length) && (i < maxLines); i++)
			{
				if (i > 0)
				{
					sb.AppendLine();
				}
				sb.Append(BoundedString(lines[i], maxCharsPerLine));
			}
			// When lines were dropped, a final line holding only "..." marks the cut.
			if (lines.Length > maxLines)
			{
				sb.AppendLine();
				sb.Append("...");
			}
			return sb.ToString();
		}

		public static string BoundedString(string s, int maxChars)
		{
			string y = s;
			if (!string.IsNullOrEmpty(s))
			{
				// Text longer than maxChars keeps maxChars - 3 characters plus "...", so
				// "abcdefghij" with 6 becomes "abc...". When maxChars is 3 or less, all maxChars
				// characters are kept before the dots, e.g. 2 gives "ab...". Null or empty input
				// is returned as is.
				if (s.Length > maxChars)
				{
					y = (maxChars > "...".Length) ?
						s.Substring(0, (maxChars - "...".Length)) :
						s.Substring(0, maxChars);
					y += "...";
				}
			}
			return y;
		}

		/// <summary>
		/// time is a tick count in 100-nanosecond units, as the DateTime constructor takes it.
		/// </summary>
		public static string ShortTimestampOf(long time)
		{
			return ShortTimestampOf(new DateTime(time));
		}

		public static string ShortTimestampOf(DateTime time)
		{
			// hh is the 12-hour hour, so 13:05:09 prints as "01:05:09".
			return time.ToString("hh:mm:ss");
		}

		//// Omit the prefix from the string, if the string starts with it;
		//// otherwise return the original string
		public static string TrimPrefix(string prefix, string s)
		{
			// TrimPrefix("ab", "abc") gives "c"; a null s or a prefix that does not match returns
			// s unchanged.
			return (StartsWith(prefix, s)) ? s.Substring(prefix.Length) : s;
		}

		#endregion
	}
}
