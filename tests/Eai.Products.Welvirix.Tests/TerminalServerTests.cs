using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Eai.Shell.Desktop.Main;
using Microsoft.Win32;
using Xunit;

namespace Eai.Products.Welvirix.Tests
{
	public class TerminalServerTests : User
	{
		private string AppData { get { return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData); } }

		/// <summary>The program's path as its App Paths key gives it; the dialog rewrites its .Config.</summary>
		private readonly string Exe;

		public TerminalServerTests()
		{
			Exe = Path.Combine(Home, "prog", "Eai.Products.Welvirix.exe");
			Directory.CreateDirectory(Path.GetDirectoryName(Exe));
			File.WriteAllText(Exe + ".Config", "<configuration>\n<add key=\"Application.DataFolder\" value=\"x\" />\n</configuration>\n");
			Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\Eai.Products.Welvirix.exe", "", Exe);
		}

		[Fact]
		public void TerminalServerStart_ImportsOlderData_AndSavesTheChoice()
		{
			Environment.SetEnvironmentVariable("SESSIONNAME", "RDP-Tcp#0");
			string old = Path.Combine(Home, "old");
			Directory.CreateDirectory(Path.Combine(old, "Banques"));
			File.WriteAllText(Path.Combine(old, "WelviRix.sdf"), "db");
			File.WriteAllText(Path.Combine(old, "settings.xml"), "<settings />");
			File.WriteAllText(Path.Combine(old, "Banques", "b.txt"), "b");

			bool mainWindow = false;
			EaiConfigurationCitrixDlg chosen = null;
			RunMain(top =>
			{
				EaiConfigurationCitrixDlg dlg = top as EaiConfigurationCitrixDlg;
				if (dlg != null && chosen == null)
				{
					chosen = dlg;
					Field<RadioButton>(dlg, "_rdoUserLocale").PerformClick();
					Field<CheckBox>(dlg, "_chkRecup").Checked = true;
					Field<TextBox>(dlg, "_txtOldData").Text = old;
					Field<Button>(dlg, "_btnOk").PerformClick();
				}
				else if ((MessageOf(top) ?? "").Contains("Confirmez-vous ce choix"))
					Press(top, "Yes");
				else if (top is EaiMainForm)
				{
					mainWindow = true;
					top.Close();
				}
			});

			Assert.True(mainWindow);
			// Closed, the dialog is disposed (left to the finalizer, Mono could dispose it at exit and abort).
			Assert.True(chosen.IsDisposed);
			string target = Path.Combine(AppData, "Norvane", "Direct");
			Assert.True(File.Exists(Path.Combine(target, "WelviRix.sdf")));
			Assert.True(File.Exists(Path.Combine(target, "Banques", "b.txt")));
			Assert.False(File.Exists(Path.Combine(target, "settings.xml")));
			string settings = File.ReadAllText(SettingsFile);
			Assert.Contains("key=\"RDPNeverAsk\" value=\"true\"", settings);
			Assert.Contains("key=\"RDPUseOnce\" value=\"true\"", settings);
			Assert.Contains("key=\"Application.DataFolder\" value=\"" + AppData + "/Norvane\\Direct\"", settings);
			Assert.DoesNotContain("Application.DataFolder", File.ReadAllText(Exe + ".Config"));
		}

		[Fact]
		public void Dialog_RefusesOldDataWithoutDatabase_AndASharedFolderOffTheLocalDisks_AndSavesNothing()
		{
			string old = Path.Combine(Home, "old");
			Directory.CreateDirectory(old);
			List<string> messages = Choose(dlg =>
			{
				Field<RadioButton>(dlg, "_rdoUserLocale").PerformClick();
				Field<CheckBox>(dlg, "_chkRecup").Checked = true;
				Field<TextBox>(dlg, "_txtOldData").Text = old;
			}, dlg => Assert.False(Field<CheckBox>(dlg, "_chkRecup").Checked));
			Assert.Contains("Le dossier d'origine est obligatoire.", messages[1]);

			messages = Choose(dlg =>
			{
				Field<RadioButton>(dlg, "_rdoMultiUser").PerformClick();
				Field<TextBox>(dlg, "_txtMultiUser").Text = "donnees";
			}, dlg => { });
			Assert.Single(messages);
			Assert.Contains("sur une unité de disque local", messages[0]);

			// a shared folder that does not exist yet
			messages = Choose(dlg =>
			{
				Field<RadioButton>(dlg, "_rdoMultiUser").PerformClick();
				Field<TextBox>(dlg, "_txtMultiUser").Text = Path.Combine(Home, "partage");
			}, dlg => { });
			Assert.Contains("accessible en lecture/écriture", Assert.Single(messages));
			Assert.False(File.Exists(SettingsFile) && File.ReadAllText(SettingsFile).Contains("RDPNeverAsk"));
		}

		/// <summary>Makes a choice in the dialog, presses OK and answers the message boxes (Yes to the confirmation); the refused
		/// choice must leave the dialog open, then closed with Annuler; returns the messages' texts.</summary>
		private static List<string> Choose(Action<EaiConfigurationCitrixDlg> choice, Action<EaiConfigurationCitrixDlg> after)
		{
			List<string> messages = new List<string>();
			bool chosen = false, stayedOpen = false;
			using (EaiConfigurationCitrixDlg dlg = new EaiConfigurationCitrixDlg())
			{
				Act(top =>
				{
					string message = MessageOf(top);
					if (message != null)
					{
						messages.Add(message);
						Press(top, message.Contains("Confirmez-vous ce choix") ? "Yes" : "OK");
					}
					else if (top == dlg && !chosen)
					{
						chosen = true;
						choice(dlg);
						Field<Button>(dlg, "_btnOk").PerformClick();
					}
					else if (top == dlg)
					{
						stayedOpen = true;
						Field<Button>(dlg, "button3").PerformClick();
					}
				}, () => Assert.Equal(DialogResult.Cancel, dlg.ShowDialog()));
				Assert.True(stayedOpen);
				after(dlg);
			}
			return messages;
		}

		[Fact]
		public void OnlyRdpAndIcaSessions_AreTerminalServerSessions()
		{
			Assert.False(EaiConfigurationCitrixDlg.IsCitrixTse());
			Environment.SetEnvironmentVariable("SESSIONNAME", "Console");
			Assert.False(EaiConfigurationCitrixDlg.IsCitrixTse());
			Environment.SetEnvironmentVariable("SESSIONNAME", "ICA-tcp#2");
			Assert.True(EaiConfigurationCitrixDlg.IsCitrixTse());
		}
	}
}
