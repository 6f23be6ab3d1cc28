// Stand-in for the host kernel's string helpers and string domain.
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Core
{
	public static class UbiString
	{
		public static readonly UbiDomain DefaultDomain = UbiDomain.ForType(typeof(string));

		public static class Domain
		{
			public static UbiDomain Make(int length, bool nullable) { return DefaultDomain; }
		}

		public static string Capitalize(string s) { return string.IsNullOrEmpty(s) ? s : char.ToUpperInvariant(s[0]) + s.Substring(1); }
		public static string Decapitalize(string s) { return string.IsNullOrEmpty(s) ? s : char.ToLowerInvariant(s[0]) + s.Substring(1); }

		public static string Format(string format, params object[] args) { return string.Format(CultureInfo.InvariantCulture, format, args); }

		/// <summary>Makes a string usable as a file or identifier name: every char but ASCII letters and digits becomes _XXXX (its hex code).</summary>
		public static string Mangle(string s)
		{
			if (s == null) return null;
			StringBuilder sb = new StringBuilder();
			foreach (char c in s)
			{
				if (c < 128 && char.IsLetterOrDigit(c)) sb.Append(c);
				else sb.Append('_').Append(((int) c).ToString("X4"));
			}
			return sb.ToString();
		}

		/// <summary>The string that Mangle made a name of.</summary>
		public static string Demangle(string s)
		{
			if (s == null) return null;
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '_' && i + 4 < s.Length)
				{
					sb.Append((char) Convert.ToInt32(s.Substring(i + 1, 4), 16));
					i += 4;
				}
				else
					sb.Append(s[i]);
			}
			return sb.ToString();
		}

		public static string RepeatChar(char c, int count) { return count <= 0 ? "" : new string(c, count); }

		public static string Replace(string s, string oldValue, string newValue) { return s == null ? null : s.Replace(oldValue, newValue ?? ""); }

		public static string SubString(string s, int start, int end)
		{
			if (s == null) return null;
			start = Math.Max(0, Math.Min(start, s.Length));
			end = Math.Max(start, Math.Min(end, s.Length));
			return s.Substring(start, end - start);
		}

		public static string SubString(string s, int start) { return SubString(s, start, s == null ? 0 : s.Length); }

		public static string UrlEncode(string s) { return Uri.EscapeDataString(s ?? ""); }
	}
}
