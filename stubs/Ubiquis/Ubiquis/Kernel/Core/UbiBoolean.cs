// Stand-in for the host kernel's boolean domain and boxing helpers.
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Core
{
	public static class UbiBoolean
	{
		public static readonly UbiDomain DefaultDomain = UbiDomain.ForType(typeof(bool));
		public static readonly object True = true;
		public static readonly object False = false;

		public static object Box(bool b) { return b ? True : False; }

		public static bool Unbox(object o)
		{
			if (o == null) return false;
			if (o is bool) return (bool) o;
			string s = o as string;
			if (s != null) return s.Trim().Equals("true", StringComparison.OrdinalIgnoreCase) || s.Trim() == "1";
			return Convert.ToBoolean(o, CultureInfo.InvariantCulture);
		}

		public static bool IsTypeBoolean(Type type) { return type == typeof(bool); }
	}
}
