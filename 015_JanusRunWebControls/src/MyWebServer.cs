/*
 * Finds the installed sample folder and a development web server executable, then starts that
 * server on a fixed port unless the sample home page already answers OK. The sample folder is read
 * from the machine registry, the URL is built from the port, and the default browser path comes
 * from the HTTP open command. Registry and launch failures are swallowed, giving an empty string
 * or no action.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using Microsoft.Win32;

namespace Janus.RunWebControls
{
	public class MyWebServer
	{
		/// <summary>
		/// The server launch and the browser URL both read this, so they always agree on the port.
		/// </summary>
		public static string JanusWebControlsPort
		{
			get
			{
				return "2702";
			}
		}

		public static string JanusWebControlsPath
		{
			get
			{
				string jwSamplePath = string.Empty;

				try
				{
					RegistryKey reg = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Janus Systems\ASP.NET Server Controls\Suite v3");

					if (reg == null)
					{
						reg = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Janus Systems\ASP.NET Server Controls\Suite v3");
					}

					// When neither the native key nor the Wow6432Node key exists, reg is null
					// here; the exception is caught and the property returns an empty string.
					jwSamplePath = (string)reg.GetValue("SamplePath");

					if (!string.IsNullOrEmpty(jwSamplePath))
					{
						// Remove the ending slash.
						if (jwSamplePath[(jwSamplePath.Length - 1)] == '\\')
						{
							// For example, C:\Samples\ becomes C:\Samples, so the quoted /path
							// argument does not end in a backslash followed by a quote, which
							// would escape the closing quote.
							jwSamplePath = jwSamplePath.Substring(0, (jwSamplePath.Length - 1));
						}
					}

					reg.Close();
				}
				catch
				{
					// Do nothing...
				}

				return jwSamplePath;
			}
		}

		public static string JanusWebControlsUrl(string port)
		{
			string vPath = string.Format("http://localhost:{0}/JanusWebSuite/Default.aspx", port);
			return vPath;
		}

		public static string GetDefaultBrowser()
		{
			string browser = string.Empty;
			RegistryKey key = null;

			try
			{
				key = Registry.ClassesRoot.OpenSubKey(@"HTTP\shell\open\command", false);

				//trim off quotes
				browser = key.GetValue(null).ToString().ToLower().Replace("\"", "");

				// A command such as "c:\app\browser.exe" -- "%1" becomes c:\app\browser.exe -- %1
				// after quote removal, and is then cut just after the last .exe to leave
				// c:\app\browser.exe.
				if (!browser.EndsWith(".exe"))
				{
					//get rid of everything after the ".exe"
					browser = browser.Substring(0, browser.LastIndexOf(".exe") + 4);
				}
			}
			catch
			{
				// Do nothing...
			}
			finally
			{
				if (key != null)
				{
					key.Close();
				}
			}

			return browser;
		}

		/// <summary>
		/// Each candidate is tried only while the previous one is missing, so the first existing
		/// file wins: 9.0 under CommonProgramFiles and CommonProgramW6432, then the three 10.0
		/// names under CommonProgramFiles, CommonProgramW6432 and CommonProgramFiles(x86).
		/// </summary>
		string RetrieveWebServerPath()
		{
			FileInfo fi = null;

			//check the 32 bit system process
			var skipCommon = string.Format(@"{0}\Microsoft Shared\DevServer\9.0\WebDev.WebServer.exe", Environment.GetEnvironmentVariable("CommonProgramFiles"));
			fi = new FileInfo(skipCommon);

			//check the 64 bit partition
			if (!fi.Exists)
			{
				skipCommon = string.Format(@"{0}\Microsoft Shared\DevServer\9.0\WebDev.WebServer.exe", Environment.GetEnvironmentVariable("CommonProgramW6432"));
				fi = new FileInfo(skipCommon);
			}

			//check the 32 bit system process
			if (!fi.Exists)
			{
				skipCommon = string.Format(@"{0}\Microsoft Shared\DevServer\10.0\WebDev.WebServer.exe", Environment.GetEnvironmentVariable("CommonProgramFiles"));
				fi = new FileInfo(skipCommon);
			}

			//check the idiotic 32 bit system process of VS 2010
			if (!fi.Exists)
			{
				skipCommon = string.Format(@"{0}\Microsoft Shared\DevServer\10.0\WebDev.WebServer20.exe", Environment.GetEnvironmentVariable("CommonProgramFiles"));
				fi = new FileInfo(skipCommon);
			}

			//check the other idiotic 32 bit system process of VS 2010
			if (!fi.Exists)
			{
				skipCommon = string.Format(@"{0}\Microsoft Shared\DevServer\10.0\WebDev.WebServer40.exe", Environment.GetEnvironmentVariable("CommonProgramFiles"));
				fi = new FileInfo(skipCommon);
			}

			//check the 64 bit partition
			if (!fi.Exists)
			{
				skipCommon = string.Format(@"{0}\Microsoft Shared\DevServer\10.0\WebDev.WebServer.exe", Environment.GetEnvironmentVariable("CommonProgramW6432"));
				fi = new FileInfo(skipCommon);
			}

			//check the idiotic 64 bit partition system process of VS 2010
			if (!fi.Exists)
			{
				skipCommon = string.Format(@"{0}\Microsoft Shared\DevServer\10.0\WebDev.WebServer20.exe", Environment.GetEnvironmentVariable("CommonProgramW6432"));
				fi = new FileInfo(skipCommon);
			}

			//check the other idiotic 64 bit partition system process of VS 2010
			if (!fi.Exists)
			{
				skipCommon = string.Format(@"{0}\Microsoft Shared\DevServer\10.0\WebDev.WebServer40.exe", Environment.GetEnvironmentVariable("CommonProgramW6432"));
				fi = new FileInfo(skipCommon);
			}

			//check the 32 bit SYSWOW64 list in 64 OS
			if (!fi.Exists)
			{
				skipCommon = string.Format(@"{0}\Microsoft Shared\DevServer\10.0\WebDev.WebServer.exe", Environment.GetEnvironmentVariable("CommonProgramFiles(x86)"));
				fi = new FileInfo(skipCommon);
			}

			//check the 32 bit SYSWOW64 list in 64 OS for VS 2010
			if (!fi.Exists)
			{
				skipCommon = string.Format(@"{0}\Microsoft Shared\DevServer\10.0\WebDev.WebServer20.exe", Environment.GetEnvironmentVariable("CommonProgramFiles(x86)"));
				fi = new FileInfo(skipCommon);
			}

			//check the other 32 bit SYSWOW64 list in 64 OS for VS 2010
			if (!fi.Exists)
			{
				skipCommon = string.Format(@"{0}\Microsoft Shared\DevServer\10.0\WebDev.WebServer40.exe", Environment.GetEnvironmentVariable("CommonProgramFiles(x86)"));
				fi = new FileInfo(skipCommon);
			}

			// skipCommon still holds the last candidate tried, so it is cleared to report that
			// nothing was found.
			if(!fi.Exists)
			{
				skipCommon = string.Empty;
			}

			return skipCommon;
		}

		public void RunMyWebServer()
		{
			try
			{
				string port = JanusWebControlsPort;

				Process proc = null;
				//check if it's already running  
				Process[] webservers = Process.GetProcessesByName("WebDev.WebServer");
				// isRunning ends true, meaning a server must be started, unless a running server
				// returns OK for the home page; a probe that throws leaves it true.
				bool isRunning = true;

				if (webservers.Length > 0)
				{
					//check restarting the web server                    
					try
					{
						HttpWebRequest wr = (HttpWebRequest)WebRequest.Create(MyWebServer.JanusWebControlsUrl(port));
						HttpWebResponse response = (HttpWebResponse)wr.GetResponse();
						isRunning = (!(response.StatusCode == HttpStatusCode.OK));
						response.Close();
					}
					catch
					{

					}
				}

				if (isRunning)
				{
					string skipCommon = string.Empty;

					// The runtime directory, which holds the assembly that defines object, is
					// checked before the program files search.
					string cwd = Path.GetDirectoryName(typeof(object).Assembly.Location);

					string webDevServer = string.Format("{0}\\WebDev.WebServer.exe", cwd);

					FileInfo fi = new FileInfo(webDevServer);

					if (!fi.Exists)
					{
						webDevServer = RetrieveWebServerPath();
					}

					if (!string.IsNullOrEmpty(webDevServer))
					{
						skipCommon = webDevServer;
					}

					if (!string.IsNullOrEmpty(skipCommon))
					{
						string arguments = string.Format("/path:\"{0}\" /port:{1} /vpath:/JanusWebSuite",
															MyWebServer.JanusWebControlsPath,
															port);

						proc = new Process();
						ProcessStartInfo startInfo = new ProcessStartInfo();
						// UseShellExecute is false, so FileName must be the executable path
						// itself; the server runs hidden, with no window or error dialog.
						startInfo.WindowStyle = ProcessWindowStyle.Hidden;
						startInfo.ErrorDialog = false;
						startInfo.CreateNoWindow = true;
						startInfo.UseShellExecute = false;
						startInfo.FileName = skipCommon;
						startInfo.Arguments = arguments;
						proc.StartInfo = startInfo;
						proc.Start();
					}
				}
			}
			catch
			{

			}
		}
	}
}
