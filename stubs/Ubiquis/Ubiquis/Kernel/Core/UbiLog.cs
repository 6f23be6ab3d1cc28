// Stand-in for the host kernel's log: writes to the trace, and to the log file once UbiCore.InitLog has opened one.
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
		/// <summary>The log file set by UbiCore.InitLog; null while no log is open.</summary>
		public static string LogFile { get; set; }

		public static void Debug(string message) { System.Diagnostics.Trace.WriteLine(message); }
		public static void Exception(Exception ex) { System.Diagnostics.Trace.WriteLine(ex); _write("EXCEPTION", Convert.ToString(ex)); }

		public static void Info(string code, string message) { System.Diagnostics.Trace.WriteLine(code + ": " + message); _write(code, message); }

		private static void _write(string code, string message)
		{
			string file = LogFile;
			if (file == null) return;
			lock (typeof(UbiLog))
				System.IO.File.AppendAllText(file, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + " " + code + " " + message + Environment.NewLine);
		}
	}
}
