using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using Xunit;

namespace Gallanex.Web.Toolkit.Tests
{
	// The example host's site (examples/GallanexHost/www) served over HTTP by the development web server stand-in
	// (fastcgi-mono-server4 behind nginx); the server ends with the tests.
	public class CrmSite : IDisposable
	{
		private readonly Process _server;
		private readonly string _root;

		public CrmSite()
		{
			string repo = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(repo, "Janus.slnx")))
				repo = Path.GetDirectoryName(repo);
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			ProcessStartInfo info = new ProcessStartInfo("mono", "stubs/WebDevServer/bin/Debug/WebDev.WebServer.exe /path:examples/GallanexHost/www /port:" + port + " /vpath:/crm");
			info.WorkingDirectory = repo;
			info.UseShellExecute = false;
			// The plug-in names the workgroup's files with "\" separators.
			info.EnvironmentVariables["MONO_IOMAP"] = "all";
			_server = Process.Start(info);
			_root = "http://localhost:" + port + "/crm/";
			for (int i = 0; ; i++)
			{
				try
				{
					Get("Default.aspx");
					break;
				}
				catch (WebException) when (i < 120)
				{
					Thread.Sleep(500);
				}
			}
		}

		public void Dispose()
		{
			_server.Kill();
			_server.WaitForExit();
		}

		public string Get(string page)
		{
			Uri at;
			return Request(page, null, out at);
		}

		// Posts the fields as a browser posts a form; redirects are followed, and at is where the answer came from.
		public string Post(string page, out Uri at, params string[] fields)
		{
			StringBuilder body = new StringBuilder();
			for (int i = 0; i + 1 < fields.Length; i += 2)
				body.Append(body.Length == 0 ? "" : "&").Append(HttpUtility.UrlEncode(fields[i])).Append('=').Append(HttpUtility.UrlEncode(fields[i + 1]));
			return Request(page, body.ToString(), out at);
		}

		private string Request(string page, string body, out Uri at)
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(_root + page);
			// the first request of a page compiles it, which takes long on a loaded machine
			request.Timeout = 300000;
			if (body != null)
			{
				request.Method = "POST";
				request.ContentType = "application/x-www-form-urlencoded";
				using (StreamWriter writer = new StreamWriter(request.GetRequestStream()))
					writer.Write(body);
			}
			using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
			using (StreamReader reader = new StreamReader(response.GetResponseStream()))
			{
				at = response.ResponseUri;
				return reader.ReadToEnd();
			}
		}
	}

	// The plug-in's jobs as the CRM host serves them: the tabs and list item Init registers, the custom table's tab page
	// and the edit page whose Save posts the record to the tab page.
	public class PageTests : IClassFixture<CrmSite>
	{
		private const string Tab = "Plugins/GallanexCustomTableTab.aspx?tbl=ORDERS&type=";
		private readonly CrmSite _site;

		public PageTests(CrmSite site)
		{
			_site = site;
		}

		// The grid's column captions, and its rows as their cells' text joined by "|".
		private static string[] Headers(string html)
		{
			List<string> headers = new List<string>();
			foreach (Match m in Regex.Matches(html, "</a>([^<]*)</span>"))
				headers.Add(m.Groups[1].Value);
			return headers.ToArray();
		}

		private static List<string> Rows(string html)
		{
			List<string> rows = new List<string>();
			string body = html.Substring(html.IndexOf("<div type=\"4\">", StringComparison.Ordinal));
			foreach (Match row in Regex.Matches(body, "<tr[\\s\\S]*?</tr>"))
			{
				List<string> cells = new List<string>();
				foreach (Match cell in Regex.Matches(row.Value, "<span[^>]*>([^<]*)</span>"))
					cells.Add(HttpUtility.HtmlDecode(cell.Groups[1].Value));
				rows.Add(string.Join("|", cells));
			}
			return rows;
		}

		private static string Hidden(string html, string name)
		{
			return HttpUtility.HtmlDecode(Regex.Match(html, "<input[^>]*name=\"" + name + "\"[^>]*value=\"([^\"]*)\"").Groups[1].Value);
		}

		[Fact]
		public void InitRegistersTheTabsAndTheListItemTheUsersFilesGive()
		{
			string html = _site.Get("Default.aspx");
			string tab = "<a href=\"/crm/" + HttpUtility.HtmlEncode(Tab) + "Single\">Orders</a>";
			Assert.Contains("PersonTabsLayoutControl: " + tab, html);
			Assert.Contains("GroupTabsLayoutControl: " + tab, html);
			Assert.DoesNotContain("OrganizationTabsLayoutControl", html);
			Assert.Contains("Orders <code>SaveAndNavigate(&quot;/crm/" + HttpUtility.HtmlEncode(Tab) + "All&quot;)</code>", html);
		}

		[Fact]
		public void TabShowsTheContactsRowsOrAllRowsWithTheirContactInTheWorkgroupsLayout()
		{
			string single = _site.Get(Tab + "Single");
			Assert.Equal(new[] { "Order amount", "Order status", "Due date" }, Headers(single));
			Assert.Contains("12.50|Closed|03/04/2026 00:00:00", Rows(single));
			Assert.DoesNotContain(Rows(single), row => row.StartsWith("7.00|"));

			string all = _site.Get(Tab + "All");
			Assert.Equal(new[] { "Order amount", "Contact", "Order status", "Due date" }, Headers(all));
			Assert.Contains("12.50|Ann Smith|Closed|2026-03-04T00:00:00", Rows(all));
			Assert.Contains("7.00|Bob Jones|Open|", Rows(all));
			Assert.Contains("contactdetail.aspx?id=6d1c3a52-8f0e-4b7a-9c21-5e4f3b2a1d10", all);
		}

		[Fact]
		public void NewRecordSavedFromTheEditPageShowsOnTheTabAndBadInputShowsTheError()
		{
			string tab = _site.Get(Tab + "Single");
			Uri at;
			string edit = _site.Post(Tab + "Single", out at, "__VIEWSTATE", Hidden(tab, "__VIEWSTATE"), "__EVENTVALIDATION", Hidden(tab, "__EVENTVALIDATION"),
				"__EVENTTARGET", "UICommandManager1", "__EVENTARGUMENT", "CommandClick:New");
			Assert.EndsWith("/GallanexCustomTableTab_Edit.aspx?tbl=ORDERS&id=00000000-0000-0000-0000-000000000000&type=Single", at.PathAndQuery);

			// What the Save button's script posts: "table^|^ID^;^record", then "^|^field^;^value" for each input that
			// carries an ACTField.
			Dictionary<string, string> fields = new Dictionary<string, string>();
			foreach (Match m in Regex.Matches(edit, "\n(\\w+)\\.ACTField = \"([^\"]*)\";"))
				fields[m.Groups[1].Value] = m.Groups[2].Value;
			string save = Hidden(edit, "TableID") + "^|^ID^;^" + Hidden(edit, "RecordID") + "^|^" + fields["txtAmount"] + "^;^99.00^|^" + fields["cboStatus"] + "^;^Open^|^" + fields["calDue"] + "^;^";
			string saved = _site.Post(Tab + "Single", out at, "__EVENTTARGET", "SetSessionVariable", "__EVENTARGUMENT", save + "12/19/2026");
			Assert.Contains("99.00|Open|12/19/2026 00:00:00", Rows(saved));

			string failed = _site.Post(Tab + "Single", out at, "__EVENTTARGET", "SetSessionVariable", "__EVENTARGUMENT", save + "someday");
			Assert.Matches("<span id=\"lblError\"[^>]*>Page_Load: [^<]+</span>", failed);
		}
	}
}
