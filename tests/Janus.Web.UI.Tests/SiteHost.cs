using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;
using Xunit;

namespace Janus.Web.UI.Tests
{
	// Serves the sample site's pages in-process (ApplicationHost + SimpleWorkerRequest): a GET, or a POST of
	// form fields as a browser sends them.
	public class PageHost : MarshalByRefObject
	{
		class WorkerRequest : SimpleWorkerRequest
		{
			byte[] body;
			string page, userAgent;

			public WorkerRequest(string page, string query, TextWriter output, byte[] body, string userAgent) : base(page, query, output)
			{
				this.body = body;
				this.page = page;
				this.userAgent = userAgent;
			}

			// Pages in sub-folders: the whole path is the page (SimpleWorkerRequest would take what follows the
			// first slash for path info).
			public override string GetFilePath()
			{
				return "/" + page;
			}

			public override string GetUriPath()
			{
				return "/" + page;
			}

			public override string GetPathInfo()
			{
				return "";
			}

			public override string GetFilePathTranslated()
			{
				return Path.Combine(GetAppPathTranslated(), page);
			}

			public override string GetHttpVerbName()
			{
				return body == null ? "GET" : "POST";
			}

			public override string GetKnownRequestHeader(int index)
			{
				if (body != null && index == HeaderContentType)
					return "application/x-www-form-urlencoded";
				if (body != null && index == HeaderContentLength)
					return body.Length.ToString();
				if (userAgent != null && index == HeaderUserAgent)
					return userAgent;
				return base.GetKnownRequestHeader(index);
			}

			public override byte[] GetPreloadedEntityBody()
			{
				return body;
			}

			public override bool IsEntireEntityBodyIsPreloaded()
			{
				return body != null;
			}
		}

		public string Request(string page, string query, string body, string userAgent = null)
		{
			StringWriter output = new StringWriter();
			HttpRuntime.ProcessRequest(new WorkerRequest(page, query ?? "", output, body == null ? null : Encoding.UTF8.GetBytes(body), userAgent));
			return output.ToString();
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}
	}

	// One site for all the test classes, which therefore run one after the other.
	[CollectionDefinition("Site")]
	public class SiteCollection : ICollectionFixture<SiteFixture>
	{
	}

	// The sample site's pages, each folder of them (but the site's own bin) copied beside the test assembly with the assemblies in its bin.
	public class SiteFixture
	{
		readonly PageHost host;

		public SiteFixture()
		{
			string root = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(root, "Janus.slnx")))
				root = Path.GetDirectoryName(root);
			string source = Path.Combine(root, "examples", "JanusWebSuite");
			string site = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "site");
			if (Directory.Exists(site))
				Directory.Delete(site, true);
			Directory.CreateDirectory(Path.Combine(site, "bin"));
			foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
				if (file.EndsWith(".dll") || file.EndsWith(".pdb"))
					File.Copy(file, Path.Combine(site, "bin", Path.GetFileName(file)));
			// The assemblies load from bin itself, so that failures name their source lines.
			File.WriteAllText(Path.Combine(site, "web.config"), File.ReadAllText(Path.Combine(source, "web.config"))
				.Replace("<system.web>", "<system.web>\n\t\t<hostingEnvironment shadowCopyBinAssemblies=\"false\" />"));
			// The folders of pages; a bin folder left by a run of the site is not one.
			foreach (string folder in Directory.GetDirectories(source))
			{
				if (Path.GetFileName(folder) == "bin")
					continue;
				Directory.CreateDirectory(Path.Combine(site, Path.GetFileName(folder)));
				foreach (string file in Directory.GetFiles(folder))
					File.Copy(file, Path.Combine(site, Path.GetFileName(folder), Path.GetFileName(file)));
			}
			host = (PageHost)ApplicationHost.CreateApplicationHost(typeof(PageHost), "/", site);
		}

		public string Get(string page, string query = null)
		{
			return Checked(host.Request(page, query, null));
		}

		// A page that failed comes back as Mono's error page: its exception fails the test.
		static string Checked(string html)
		{
			Match error = Regex.Match(html, "<h2 class=\"exceptionMessage\">([^<]*)</h2>[\\s\\S]*?<!--([\\s\\S]*)-->");
			if (error.Success)
				throw new Exception(HttpUtility.HtmlDecode(error.Groups[1].Value + "\n" + error.Groups[2].Value));
			return html;
		}

		// Posts the page's form back: its hidden fields as rendered, plus the given fields.
		public string Post(string page, string html, params string[] fields)
		{
			return PostAs(null, page, html, fields);
		}

		// The same post from a browser that sends the given user agent.
		public string PostAs(string userAgent, string page, string html, params string[] fields)
		{
			NameValueCollection form = new NameValueCollection();
			foreach (Match m in Regex.Matches(html, "<input[^>]*type=\"hidden\"[^>]*>"))
			{
				string name = Attribute(m.Value, "name"), value = Attribute(m.Value, "value");
				if (name != null)
					form[name] = HttpUtility.HtmlDecode(value ?? "");
			}
			for (int i = 0; i + 1 < fields.Length; i += 2)
				form[fields[i]] = fields[i + 1];
			StringBuilder body = new StringBuilder();
			foreach (string name in form.AllKeys)
				body.Append(body.Length == 0 ? "" : "&").Append(HttpUtility.UrlEncode(name)).Append('=').Append(HttpUtility.UrlEncode(form[name]));
			return Checked(host.Request(page, null, body.ToString(), userAgent));
		}

		static string Attribute(string tag, string name)
		{
			Match m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"");
			return m.Success ? m.Groups[1].Value : null;
		}
	}
}
