using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Eai.Shell.Desktop.Main;
using Eai.Shell.Model.Services;
using Ubiquis.Kernel.Core;
using Xunit;

namespace Eai.Products.Welvirix.Tests
{
	public class StartTests : User
	{
		private static readonly string StatusFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "PortEcoute.bin");

		[Fact]
		public void PlainStart_SavesTheConfiguration_RegistersTheCapabilities_OpensTheMainWindow_AndRemovesItsStatusFile()
		{
			File.WriteAllText(StatusFile, "4600|" + AppDomain.GetCurrentThreadId() + "|");
			bool mainWindow = false;
			RunMain(top => { if (top is EaiMainForm) { mainWindow = true; top.Close(); } });

			Assert.True(mainWindow);
			Assert.Contains("value=\"/usr/share/Norvane\\Direct\"", File.ReadAllText(SettingsFile));
			Assert.IsType<EaiWelvirixServiceCapabilities>(UbiCapabilitiesManager.GetCapabilities(typeof(EaiServiceCapabilities)));
			Assert.IsType<EaiWelvirixBankEbicsCapabilities>(UbiCapabilitiesManager.GetCapabilities(typeof(Eai.Services.BankEbics.Model.Bank.BkEBankEbicsCapabilities)));
			Assert.False(File.Exists(StatusFile));
		}

		[Fact]
		public void StatusFileOfAnotherThread_IsKept()
		{
			File.WriteAllText(StatusFile, "4600|" + (AppDomain.GetCurrentThreadId() + 1) + "|");
			try
			{
				RunMain(top => top.Close());
				Assert.True(File.Exists(StatusFile));
			}
			finally
			{
				File.Delete(StatusFile);
			}
		}
	}
}
