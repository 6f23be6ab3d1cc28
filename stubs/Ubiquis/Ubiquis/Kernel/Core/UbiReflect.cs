// Stand-in for the host kernel's reflection helpers.
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Core
{
	public static class UbiReflect
	{
		public static object Instantiate(Type type) { return Activator.CreateInstance(type); }
	}
}
