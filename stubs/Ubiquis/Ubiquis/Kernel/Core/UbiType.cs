// Stand-in for the host kernel's type helpers.
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Core
{
	public static class UbiType
	{
		public static bool IsTypeInt(Type type) { return type == typeof(int) || type == typeof(long) || type == typeof(short); }
	}
}
