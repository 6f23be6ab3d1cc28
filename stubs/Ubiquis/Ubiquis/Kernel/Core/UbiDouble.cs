// Stand-in for the host kernel's double domain and boxing helpers.
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Core
{
	public static class UbiDouble
	{
		public static readonly UbiDomain DefaultDomain = UbiDomain.ForType(typeof(double));

		public static object Box(double d) { return d; }
		public static double Unbox(object o) { return o == null ? 0 : Convert.ToDouble(o, CultureInfo.InvariantCulture); }
		public static double Round(double d, int decimals) { return Math.Round(d, decimals); }
	}
}
