// Stand-in for the desktop shell's preferences Eai.Shell.Bizlog.Main.EaiPreferences: the data folder chosen at
// first start (the "Application.DataFolder" value of the user's settings store) and the settings kept in it.
using System;
using System.IO;
using System.Windows.Forms;
using Ubiquis.Kernel.Core;

namespace Eai.Shell.Bizlog.Main
{
	public static class EaiPreferences
	{
		/// <summary>The data folder, read from the store the first-start configuration writes:
		/// the roaming application data folder plus "\&lt;company&gt;\generic Application"; null while none is set.</summary>
		public static string CommonFolder
		{
			get
			{
				string store = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + Application.CompanyName + "\\generic Application";
				return new UbiApplicationSettings(store).GetStringValue("Application.DataFolder", null);
			}
		}

		/// <summary>The settings kept in the data folder.</summary>
		public static UbiApplicationSettings Settings
		{
			get { return new UbiApplicationSettings(CommonFolder); }
		}
	}
}
