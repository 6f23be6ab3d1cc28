/*
 * Opens the samples' home page on the fixed local port by launching the registered HTTP browser
 * executable with the URL as its argument.
 */
using System.Diagnostics;

namespace Janus.RunWebControls
{
	public class MyWebUrl
	{
		public void RunMyUrl()
		{
			string port = MyWebServer.JanusWebControlsPort;

			Process proc = new Process();

			ProcessStartInfo startInfo = new ProcessStartInfo();
			string fi = MyWebServer.GetDefaultBrowser();

			if (!string.IsNullOrEmpty(fi))
			{
				startInfo.FileName = fi;
				startInfo.Arguments = MyWebServer.JanusWebControlsUrl(port);
				proc.StartInfo = startInfo;
				proc.Start();
			}
			else
			{
				// With no browser path, the URL itself becomes the file name, so the shell's open
				// verb picks the handler.
				startInfo.FileName = MyWebServer.JanusWebControlsUrl(port);
				startInfo.Verb = "open";
				proc.StartInfo = startInfo;
				proc.Start();
			}
		}
	}
}
