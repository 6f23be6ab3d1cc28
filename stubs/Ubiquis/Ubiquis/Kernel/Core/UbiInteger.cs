// Stand-in for the host kernel's integer domains and boxing helpers.
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Core
{
	public static class UbiInteger
	{
		public static readonly UbiDomain Int32Domain = UbiDomain.ForType(typeof(int));
		public static readonly UbiDomain Int64Domain = UbiDomain.ForType(typeof(long));
		public const int MaxValue = int.MaxValue;

		public static object Box(int i) { return i; }

		public static int Unbox(object o)
		{
			if (o == null) return 0;
			if (o is int) return (int) o;
			if (o is string) return Parse((string) o);
			return Convert.ToInt32(o, CultureInfo.InvariantCulture);
		}

		public static int Parse(string s) { return Parse(s, 0); }

		public static int Parse(string s, int defaultValue)
		{
			int v;
			return s != null && int.TryParse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}
	}
}
