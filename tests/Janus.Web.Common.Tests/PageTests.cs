using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;
using System.Web.UI;
using System.Web.UI.WebControls;
using Xunit;

namespace Janus.Web.Common.Tests
{
	// Renders the pages of a small site in-process (ApplicationHost + SimpleWorkerRequest).
	public class PageHost : MarshalByRefObject
	{
		class Request : SimpleWorkerRequest
		{
			string[][] headers;

			public Request(string page, string query, TextWriter output, string[][] headers) : base(page, query, output)
			{
				this.headers = headers;
			}

			public override string[][] GetUnknownRequestHeaders()
			{
				return headers;
			}
		}

		public string Get(string page, string[][] headers)
		{
			StringWriter output = new StringWriter();
			HttpRuntime.ProcessRequest(new Request(page, "", output, headers ?? new string[0][]));
			return output.ToString();
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}
	}

	public class SiteFixture
	{
		public readonly PageHost Host;

		public SiteFixture()
		{
			// Beside the test assembly, written afresh on each run (deleting it at the end would restart the site while it unloads).
			string site = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "site");
			if (Directory.Exists(site))
				Directory.Delete(site, true);
			string bin = Path.Combine(site, "bin");
			Directory.CreateDirectory(bin);
			foreach (string dll in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
				File.Copy(dll, Path.Combine(bin, Path.GetFileName(dll)));
			File.WriteAllText(Path.Combine(site, "Head.aspx"), @"<%@ Page Language=""C#"" %>
<%@ Import Namespace=""Janus.Web.Common"" %>
<script runat=""server"">
void Page_Load(object sender, EventArgs e)
{
	JanusClient.RegisterCSSDefinition(Box, "".box { color: red }"", ""BoxStyle"");
	JanusClient.RegisterCSSDefinition(Box, "".box { color: blue }"", ""BoxStyle"");
	JanusClient.RegisterCSSDefinition(Box, "".box > b { color: green }"", ""ChildStyle"");
	JanusClient.RegisterColorSchemeFile(Box, ""scheme/Blue.css"");
	JanusClient.RegisterColorSchemeFile(Box, ""SCHEME/blue.css"");
	Box.Text = ""ajax="" + JanusCommon.IsAJAXCallback(Box) + "";form="" + JanusCommon.GetParentForm(Box).ID;
}
</script>
<html><head runat=""server""><title>t</title></head><body><form id=""MainForm"" runat=""server""><div><asp:Label ID=""Box"" runat=""server"" /></div></form></body></html>");
			File.WriteAllText(Path.Combine(site, "NoHead.aspx"), @"<%@ Page Language=""C#"" %>
<%@ Import Namespace=""Janus.Web.Common"" %>
<script runat=""server"">
void Page_Load(object sender, EventArgs e)
{
	JanusClient.RegisterCSSDefinition(Box, "".box { color: green }"", null);
	JanusClient.RegisterColorSchemeFile(Box, ""scheme/Green.css"");
}
</script>
<html><head><title>t</title></head><body><form id=""MainForm"" runat=""server""><asp:Label ID=""Box"" runat=""server"" /></form></body></html>");
			File.WriteAllText(Path.Combine(site, "Paths.aspx"), @"<%@ Page Language=""C#"" %>
<%@ Import Namespace=""Janus.Web.Common"" %>
<script runat=""server"">
void Page_Load(object sender, EventArgs e)
{
	Box.Text = ""scheme="" + JanusClient.GetColorSchemeFolderPath(Box, Context, """") + "";scripts="" + JanusClient.GetScriptsFolderPath(Box, Context, """");
}
</script>
<html><body><form id=""MainForm"" runat=""server""><asp:Label ID=""Box"" runat=""server"" /></form></body></html>");
			File.WriteAllText(Path.Combine(site, "Ajax.aspx"), @"<%@ Page Language=""C#"" %>
<%@ Import Namespace=""Janus.Web.Common"" %>
<script runat=""server"">
void Page_Load(object sender, EventArgs e)
{
	JanusCommon.RegisterAJAXClientScriptBlock(JanusCommon.GetScriptManager(Box), Box, typeof(Label), ""Block"", ""var block = 1;"");
	JanusCommon.RegisterAJAXStartupScript(JanusCommon.GetScriptManager(Box), Box, typeof(Label), ""Startup"", ""var startup = 2;"");
}
</script>
<html><body><form id=""MainForm"" runat=""server""><asp:ScriptManager ID=""Manager"" runat=""server"" /><asp:Label ID=""Box"" runat=""server"" /></form></body></html>");
			File.WriteAllText(Path.Combine(site, "web.config"), @"<?xml version=""1.0""?>
<configuration>
	<configSections>
		<sectionGroup name=""Janus.Web.Framework"">
			<section name=""ColorScheme"" type=""System.Configuration.DictionarySectionHandler, System, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"" />
		</sectionGroup>
	</configSections>
	<Janus.Web.Framework>
		<ColorScheme>
			<add key=""path"" value=""/res/{0}/{1}/"" />
		</ColorScheme>
	</Janus.Web.Framework>
</configuration>");
			Host = (PageHost)ApplicationHost.CreateApplicationHost(typeof(PageHost), "/", site);
		}	}

	public class PageTests : IClassFixture<SiteFixture>
	{
		PageHost host;

		public PageTests(SiteFixture site)
		{
			host = site.Host;
		}

		static int Count(string html, string pattern)
		{
			return Regex.Matches(html, pattern).Count;
		}

		[Fact]
		public void CssDefinitionGoesIntoTheHeadOncePerId()
		{
			string html = host.Get("Head.aspx", null);
			string head = html.Substring(0, html.IndexOf("</head>"));

			Assert.Equal(1, Count(head, "<style id=\"BoxStyle\" type=\"text/css\">.box { color: blue }</style>"));
			Assert.DoesNotContain("color: red", html);
			Assert.Contains("<style id=\"ChildStyle\" type=\"text/css\">.box > b { color: green }</style>", head);
		}

		[Fact]
		public void ColorSchemeLinkIsAddedOncePerUrl()
		{
			string html = host.Get("Head.aspx", null);
			string head = html.Substring(0, html.IndexOf("</head>"));

			Assert.Equal(1, Count(head, "<link [^>]*href=\"scheme/Blue.css\""));
			Assert.Equal(0, Count(html, "blue.css"));
		}

		[Fact]
		public void WithoutAServerHeadStylesAndSchemeGoIntoScriptBlocks()
		{
			string html = host.Get("NoHead.aspx", null);
			string form = html.Substring(html.IndexOf("<form"));

			Assert.Contains(".box { color: green }", form);
			Assert.Contains("<link href='scheme/Green.css' type='text/css' rel='stylesheet'/>", form);
		}

		[Fact]
		public void AjaxCallbackHeaderMarksTheRequestAndTheFormIsFound()
		{
			Assert.Contains("ajax=False;form=MainForm", host.Get("Head.aspx", null));
			Assert.Contains("ajax=True;form=MainForm", host.Get("Head.aspx", new[] { new[] { "janusAJAXCallback", "false, true" } }));
		}

		[Fact]
		public void ScriptBlocksAndStartupScriptsRegisterThroughTheScriptManager()
		{
			string html = host.Get("Ajax.aspx", null);

			Assert.Contains("var block = 1;", html);
			Assert.Contains("var startup = 2;", html);
		}

		[Fact]
		public void ResourceFoldersComeFromTheFrameworkSection()
		{
			string version = typeof(Label).Assembly.GetName().Version.ToString().Replace('.', '_');

			Assert.Contains("scheme=/res/System_Web/ColorScheme/;scripts=/res/System_Web/" + version + "/", host.Get("Paths.aspx", null));
		}
	}
}
