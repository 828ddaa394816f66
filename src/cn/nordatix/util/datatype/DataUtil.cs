/*
 * Static helpers that slice a string around a marker, test text with regular expressions for
 * number shapes, and join URL parts.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

namespace cn.nordatix.util.datatype
{
	public class DataUtil
	{
		/// <summary>
		/// Each of the four slicers returns "" when the tag is absent. Left cuts before the tag and
		/// Right starts after it; FromEnd uses the last occurrence. For "a=b=c" with "=": "a",
		/// "b=c", "c" and "a=b".
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string getLeftStringByTag(string str, string endTag)
		{
			if (str.IndexOf(endTag) < 0)
			{
				return "";
			}
			return str.Substring(0, str.IndexOf(endTag));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string getRightStringByTag(string str, string beginTag)
		{
			if (str.IndexOf(beginTag) < 0)
			{
				return "";
			}
			int length = beginTag.Length;
			return str.Substring(str.IndexOf(beginTag) + length);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string getRightStringFromEndByTag(string str, string endTag)
		{
			if (str.LastIndexOf(endTag) < 0)
			{
				return "";
			}
			int length = endTag.Length;
			return str.Substring(str.LastIndexOf(endTag) + length);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string getLeftStringFromEndByTag(string str, string endTag)
		{
			if (str.LastIndexOf(endTag) < 0)
			{
				return "";
			}
			return str.Substring(0, str.LastIndexOf(endTag));
		}

		/// <summary>
		/// Unlike the string extension of the same name, this gives "" when beginTag or endTag is
		/// missing.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string getMidStringByTag(string str, string beginTag, string endTag)
		{
			return getLeftStringByTag(getRightStringByTag(str, beginTag), endTag);
		}

		/// <summary>
		/// An optional "-", then digits, then an optional "." and more digits: "3." passes, ".5"
		/// and "+1" fail.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsNumeric(string value)
		{
			return Regex.IsMatch(value, @"^[-]?\d+[.]?\d*$");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool isInt(string value)
		{
			// An optional leading "-" and digits only, so "3." and "4.5" are not integers.
			return Regex.IsMatch(value, @"^[-]?\d+$");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string getUrlHost(string url)
		{
			// new Uri throws UriFormatException for relative or malformed input.
			Uri uri = new Uri(url);
			return uri.Host;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string combineUrl(string str1, string str2)
		{
			if (str1.EndsWith("/") && str2.StartsWith("/"))
			{
				return str1 + str2.Substring(1);
			}
			if (str1.EndsWith("/") && !str2.StartsWith("/"))
			{
				return str1 + str2;
			}
			return str1 + "/" + str2;
		}
	}
}
