// Stand-in for the plug-in maker's utilities (Gallanex.Common.Utilities): the error log and the data modes.
using System;
using System.Diagnostics;

namespace Gallanex.Common.Utilities
{
	public static class LogError
	{
		/// <summary>Writes the error and where it happened to the trace listeners.</summary>
		public static void Write(Exception ex, string source)
		{
			Trace.TraceError("{0}: {1}", source, ex);
		}
	}

	public static class GallanexEnumorators
	{
		public enum EntityDataMode
		{
			/// <summary>The custom tables with the contacts they are linked to.</summary>
			CustomTool
		}
	}
}
