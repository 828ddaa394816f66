using System;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

namespace System
{
	public static class StringExtenstion
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string[] split(this string self, string pattern)
		{
			// The pattern is a regular expression, so characters such as "." or "|" have their
			// regex meaning.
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
			int num = beginTag.Length;
			int num2 = self.IndexOf(beginTag);
			bool flag = num2 == -1;
			if (flag)
			{
				// When beginTag is missing, the search starts from the beginning of the string.
				// When endTag is missing, everything after the start is returned. So "abc" with
				// tags "x" and "y" gives "abc", unlike DataUtil.getMidStringByTag, which gives "".
				num2 = 0;
				num = 0;
			}
			string text = self.Substring(num2 + num);
			int num3 = text.IndexOf(endTag);
			bool flag2 = num3 == -1;
			string result;
			if (flag2)
			{
				result = text;
			}
			else
			{
				result = text.Substring(0, num3);
			}
			return result;
		}
	}
}
