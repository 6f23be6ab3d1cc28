// Stand-in for the desktop browser: it fetches the URL it is given (trying again while the server starts)
// and prints the status and the page's title.
using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;

namespace Browser
{
	class Program
	{
		static int Main(string[] args)
		{
			string url = args.Length > 0 ? args[0] : "";
			Console.WriteLine("browser: opening " + url);
			for (int attempt = 0; ; attempt++)
			{
				try
				{
					HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
					using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
					using (StreamReader reader = new StreamReader(response.GetResponseStream()))
					{
						Match title = Regex.Match(reader.ReadToEnd(), "<title>(.*?)</title>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
						Console.WriteLine("browser: " + (int)response.StatusCode + " " + url + " title: " + title.Groups[1].Value.Trim());
						return 0;
					}
				}
				catch (WebException e)
				{
					HttpWebResponse response = e.Response as HttpWebResponse;
					if (response != null || attempt >= 60)
					{
						Console.WriteLine("browser: " + (response != null ? ((int)response.StatusCode).ToString() : e.Status.ToString()) + " " + url);
						return 1;
					}
					Thread.Sleep(500);
				}
			}
		}
	}
}
