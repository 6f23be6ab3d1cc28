// Stand-in for the host kernel's global state.
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Core
{
	public static class UbiCore
	{
		/// <summary>True when the kernel runs inside the designer; the stand-in runs as a server.</summary>
		public static bool IsDesignMode { get; set; }
	}
}
