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

		/// <summary>Records whether this process runs inside a forms designer (a desktop program calls it first thing).</summary>
		public static void SetIsDesignMode()
		{
			IsDesignMode = System.ComponentModel.LicenseManager.UsageMode == System.ComponentModel.LicenseUsageMode.Designtime;
		}

		/// <summary>Opens the log file: &lt;temp&gt;/&lt;program&gt;/&lt;program&gt;.log.</summary>
		public static void InitLog()
		{
			string name = System.IO.Path.GetFileNameWithoutExtension(System.Windows.Forms.Application.ExecutablePath);
			string folder = Ubiquis.Kernel.IO.UbiFile.GetTempPath(name);
			System.IO.Directory.CreateDirectory(folder);
			UbiLog.LogFile = System.IO.Path.Combine(folder, name + ".log");
		}
	}
}
