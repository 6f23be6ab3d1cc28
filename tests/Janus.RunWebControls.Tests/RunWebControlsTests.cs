using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Janus.RunWebControls;
using Microsoft.Win32;
using Xunit;

namespace Janus.RunWebControls.Tests
{
	// One class, so that the two tests, which both write the browser command, never run at once.
	public class RunWebControlsTests
	{
		[Fact]
		public void BrowserPathIsUnquotedAndCutAfterExe()
		{
			using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(@"HTTP\shell\open\command"))
			{
				key.SetValue(null, "\"C:\\Apps\\Browser.EXE\" -- \"%1\"");
			}
			Assert.Equal("c:\\apps\\browser.exe", MyWebServer.GetDefaultBrowser());
		}

		[Fact]
		public void StartServesTheSampleSiteAndOpensItsHomePage()
		{
			string root = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(root, "Janus.slnx")))
			{
				root = Path.GetDirectoryName(root);
			}
			// In a process group of its own (setsid keeps the process id as the group id), so that every process this
			// start leads to, the server the program leaves running included, is known by that id.
			ProcessStartInfo info = new ProcessStartInfo("setsid", "bash examples/RunWebControls/start.sh");
			info.WorkingDirectory = root;
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			Process start = Process.Start(info);
			int group = start.Id;
			string line = null;
			List<int> server = new List<int>(), served = new List<int>();
			try
			{
				DateTime end = DateTime.Now.AddSeconds(90);
				while (DateTime.Now < end && (line = start.StandardOutput.ReadLine()) != null && !line.StartsWith("browser: 2") && !line.StartsWith("browser: 5"))
				{
				}
				// The web server stand-in of this group, and the nginx and fastcgi-mono-server4 it started.
				foreach (int id in ProcessesOf(group))
				{
					if (CommandLine(id).Contains("WebDev.WebServer"))
						server.Add(id);
				}
				foreach (int id in ProcessesOf(group))
				{
					if (server.Contains(ParentOf(id)))
						served.Add(id);
				}
				foreach (int id in server)
				{
					kill(id, SIGTERM);
				}
				// Stopped, the server ends nginx (and so its workers) and fastcgi-mono-server4: nothing of this start is left.
				for (int i = 0; i < 300 && ProcessesOf(group).Exists(Alive); i++)
				{
					Thread.Sleep(100);
				}
				Assert.Equal(new string[0], ProcessesOf(group).FindAll(Alive).ConvertAll(CommandLine).ToArray());
			}
			finally
			{
				kill(-group, SIGKILL);
			}
			Assert.Single(server);
			Assert.Equal(2, served.Count);
			Assert.Equal("browser: 200 http://localhost:2702/JanusWebSuite/Default.aspx title: Janus Web Suite samples", line);
		}

		private const int SIGKILL = 9, SIGTERM = 15;

		[DllImport("libc", SetLastError = true)]
		private static extern int kill(int pid, int sig);

		// Fields of /proc/<id>/stat after the command name: state, parent id, process group id.
		private static string[] Stat(int id)
		{
			try
			{
				string stat = File.ReadAllText("/proc/" + id + "/stat");
				return stat.Substring(stat.LastIndexOf(')') + 2).Split(' ');
			}
			catch (IOException)
			{
				return null;
			}
		}

		private static List<int> ProcessesOf(int group)
		{
			List<int> ids = new List<int>();
			foreach (string dir in Directory.GetDirectories("/proc"))
			{
				int id;
				string[] stat;
				if (int.TryParse(Path.GetFileName(dir), out id) && (stat = Stat(id)) != null && stat[2] == group.ToString())
					ids.Add(id);
			}
			return ids;
		}

		private static int ParentOf(int id)
		{
			string[] stat = Stat(id);
			return stat == null ? 0 : int.Parse(stat[1]);
		}

		private static bool Alive(int id)
		{
			string[] stat = Stat(id);
			return stat != null && stat[0] != "Z";
		}

		private static string CommandLine(int id)
		{
			try
			{
				return File.ReadAllText("/proc/" + id + "/cmdline").Replace('\0', ' ');
			}
			catch (IOException)
			{
				return "";
			}
		}
	}
}
