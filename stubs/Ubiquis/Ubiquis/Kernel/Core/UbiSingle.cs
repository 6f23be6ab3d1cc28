// Stand-in for the host kernel's single-precision boxing helpers.
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Core
{
	public static class UbiSingle
	{
		public static object Box(float f) { return f; }
		public static float Unbox(object o) { return o == null ? 0 : Convert.ToSingle(o, CultureInfo.InvariantCulture); }
		public static float Round(float f, int decimals) { return (float) Math.Round(f, decimals); }
	}
}
