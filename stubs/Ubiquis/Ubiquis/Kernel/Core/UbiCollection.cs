// Stand-in for the host kernel's persistent collection.
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Core
{
	public class UbiCollection : ArrayList
	{
		public static readonly UbiDomain DefaultDomain = UbiDomain.ForType(typeof(UbiCollection));

		public int HashCode2() { int h = 17; foreach (object o in this) h = h * 31 + (o == null ? 0 : o.GetHashCode()); return h; }
	}
}
