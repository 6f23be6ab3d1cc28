// Stand-in for the host kernel's statements: holds the value a void statement evaluates to.
using System;
using System.Collections;
using System.Text;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Expressions
{
	public class UbiStatement
	{
		public static readonly object VoidValue = new object();
	}
}
