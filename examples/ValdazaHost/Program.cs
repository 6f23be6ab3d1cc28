// Start of the tag package Valdaza.Kernel.Tags: does the page server's part with the stand-in server
// (starts it, registers the package, loads site/pages.xml) and runs the package's jobs on that site.
using System;
using System.Collections;
using System.IO;
using System.Xml;
using Ubiquis.Kernel.Core;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Core.Server;
using Valdaza.Kernel.Tags;
using Valdaza.Kernel.Tags.Datasource;
using Valdaza.Kernel.Tags.Dictionaries;
using Valdaza.Kernel.Tags.List;
using Valdaza.Kernel.Tags.Menu;
using Valdaza.Kernel.Tags.Menu.Helpers;
using Valdaza.Kernel.Tags.Render;
using Valdaza.Kernel.Tags.Render.Helpers;
using Valdaza.Kernel.Tags.Style;
using Valdaza.Kernel.Tags.Style.Helpers;
using Valdaza.Kernel.Tools.Collection;

namespace ValdazaHost
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string siteDir = Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "site"));

			// the server's part: start, register the package, load and compile the site's resources
			ValdazaServer server = ValdazaServer.Server;
			AllTagsPackage.Init();
			XmlDocument doc = new XmlDocument();
			doc.Load(Path.Combine(siteDir, "pages.xml"));
			ValdazaSite site = new ValdazaSite("demo", siteDir, "/demo");
			foreach (ValdazaResource r in server.LoadResources(doc, "pages.xml", site.SiteName))
				r.CompileI(new ProgCompileContext(server), false);
			ValdazaSession session = new ValdazaSession(site);
			RenderingContext ctx = new RenderingContext(server, session);
			ProgEvalContext eval = ctx.EvalContext;

			Console.WriteLine("1. registration: " + server.World.Aliases.Count + " aliases, extenders: "
				+ string.Join(", ", new System.Collections.Generic.List<string>(server.EngineExtenderNames).ToArray()));

			valdaza_page page = (valdaza_page) server.GetResource(ValdazaResourceStrings.PAGE_RESOURCE, "index");
			valdaza_form form = (valdaza_form) page.GetChild(0);
			valdaza_edit login = (valdaza_edit) form.GetChild("login");
			valdaza_dynimage go = (valdaza_dynimage) form.GetChild("go");
			Console.WriteLine("2. attributes: edit rows=" + login.GetRows(eval) + " cols=" + login.GetCols(eval) + " placeholder=" + login.GetPlaceHolder(eval)
				+ "; dynimage prompt=" + go.GetPrompt(eval) + " mark=" + go.GetMark(eval) + " border=" + go.GetBorder() + " resizemode=" + go.GetResizeMode()
				+ " noSubState=" + go.GetNoSubState() + " imageType=" + go.GetImageType());

			ValdazaXmlDatasource towns = (ValdazaXmlDatasource) server.GetResource(ValdazaResourceStrings.DATASOURCE_RESOURCE, "towns");
			Console.Write("3. xml datasource: " + towns.Count + " elements; page 1 of 2:");
			IEnumerator it = towns.GetPageIterator(1, 2, 1);
			while (it.MoveNext()) Console.Write(" " + ((XmlElement) it.Current).GetAttribute("name"));
			Console.WriteLine();

			return 0;
		}
	}
}
