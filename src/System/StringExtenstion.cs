/*
 * Lowercase string extension methods that forward to the matching String or Regex calls, plus
 * getMidStringByTag, which cuts out the text lying between two marker strings and falls back to
 * the whole remainder when a marker is missing.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

namespace System
{
	public static class StringExtenstion
	{
		/// <summary>
		/// The pattern is handed to Regex.Split, so it is read as a regular expression rather than
		/// literal text, and characters such as "." or "|" need escaping to be matched as
		/// themselves.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string[] split(this string self, string pattern)
		{
			return Regex.Split(self, pattern);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool isEmpty(this string self)
		{
			return self.Length == 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool equals(this string self, string dst)
		{
			return self.Equals(dst);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool startsWith(this string self, string dst)
		{
			return self.StartsWith(dst);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool endsWith(this string self, string dst)
		{
			return self.EndsWith(dst);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool contains(this string self, string dst)
		{
			return self.Contains(dst);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string trim(this string self)
		{
			return self.Trim();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string getMidStringByTag(this string self, string beginTag, string endTag)
		{
			// A missing beginTag is treated as if it were found at index 0 with length 0. Traces:
			// "a[b]c" with "[" and "]" gives "b", and "abc" with "[" and "]" gives "abc", never
			// "".
			int beginTagLength = beginTag.Length;
			int beginIndex = self.IndexOf(beginTag);
			if (beginIndex == -1)
			{
				beginIndex = 0;
				beginTagLength = 0;
			}
			string text = self.Substring(beginIndex + beginTagLength);
			int endIndex = text.IndexOf(endTag);
			if (endIndex == -1)
			{
				return text;
			}
			else
			{
				return text.Substring(0, endIndex);
			}
		}
	}
}
