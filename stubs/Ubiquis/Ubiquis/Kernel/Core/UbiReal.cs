// Stand-in for the host kernel's real-number domains.
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Core
{
	public static class UbiReal
	{
		public static readonly UbiDomain SingleDomain = UbiDomain.ForType(typeof(float));
	}
}
