// Stand-in for the host kernel's log: writes to the trace.
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Core
{
	public static class UbiLog
	{
		public static void Debug(string message) { System.Diagnostics.Trace.WriteLine(message); }
		public static void Exception(Exception ex) { System.Diagnostics.Trace.WriteLine(ex); }
	}
}
