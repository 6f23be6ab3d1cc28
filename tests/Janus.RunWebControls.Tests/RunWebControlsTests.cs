using System;
using System.Diagnostics;
using System.IO;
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
			ProcessStartInfo info = new ProcessStartInfo("bash", "examples/RunWebControls/start.sh");
			info.WorkingDirectory = root;
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			Process start = Process.Start(info);
			string line = null;
			try
			{
				DateTime end = DateTime.Now.AddSeconds(90);
				while (DateTime.Now < end && (line = start.StandardOutput.ReadLine()) != null && !line.StartsWith("browser: 2") && !line.StartsWith("browser: 5"))
				{
				}
			}
			finally
			{
				foreach (Process server in Process.GetProcessesByName("WebDev.WebServer"))
				{
					server.Kill();
				}
				Process.Start("pkill", "-f \"nginx: master process /usr/sbin/nginx -c /tmp/webdev-2702\"").WaitForExit();
				Process.Start("pkill", "-f \"/applications=/JanusWebSuite:\"").WaitForExit();
			}
			Assert.Equal("browser: 200 http://localhost:2702/JanusWebSuite/Default.aspx title: Janus Web Suite samples", line);
		}
	}
}
