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
			Console.Write("3. xml datasource: " + towns.Count + " elements; pages of 2:");
			for (int p = 0; p * 2 < towns.Count; p++)
			{
				Console.Write(" [");
				IEnumerator it = towns.GetPageIterator(p, 2, towns.Count - p * 2);
				while (it.MoveNext()) Console.Write(" " + ((XmlElement) it.Current).GetAttribute("name"));
				Console.Write(" ]");
			}
			Console.WriteLine();

			ValdazaDictionary labels = (ValdazaDictionary) server.GetResource(ValdazaResourceStrings.DICTIONARY_RESOURCE, "labels");
			ValdazaStyle style = (ValdazaStyle) server.GetResource(ValdazaResourceStrings.STYLE_RESOURCE, "main");
			ValdazaStyleContext styles = (ValdazaStyleContext) ctx.GetExtender("StyleContext");
			styles.AddStyleResource(style);
			ValdazaStyleContext.StyleTab title = styles.GetStyleFor("title", null, null);
			valdaza_page preview = new StyleHelper(null).BuildStylePreviewPage(style, ctx.CompileContext);
			Console.WriteLine("4. dictionary: hello=" + labels.GetEntry("hello") + " bye=" + labels.GetEntry("bye") + " has 'none': " + labels.IsEntryFor("none")
				+ "; style .title: " + (title == null ? "none" : title.GetStyleDesc("standard").StyleElement.Color + ", hover " + title.GetStyleDesc("hover").StyleElement.Color)
				+ "; preview page '" + preview.Name + "' with " + preview.ChildrenCount + " elements");

			TextImageBuilder text = new TextImageBuilder();
			text.Name = go.Name;
			text.ImageKey = go.GetImageKey(eval);
			text.Prompt = go.GetPrompt(eval);
			text.FontSize = go.GetFontSize(eval);
			text.NoSubState = go.GetNoSubState();
			StarImageBuilder stars = new StarImageBuilder();
			stars.Name = "rating";
			stars.ImageKey = "images/star";
			stars.Mark = go.GetMark(eval);
			stars.NoSubState = true;
			Console.WriteLine("5. images: " + text.GetDefaultUrl(ctx) + " (" + text.Width + "x" + text.Height + "), " + stars.GetDefaultUrl(ctx) + " (" + stars.Width + "x" + stars.Height + ")");

			valdaza_grid grid = (valdaza_grid) ((valdaza_navigator) page.GetChild("townsPager")).GetChild("townsGrid");
			TextListRenderer rows = new TextListRenderer();
			ListHelper.ListData data = ListHelper.InitListData(ctx, grid, false);
			ListHelper.RenderList(rows, ctx, grid, false, data);
			ValdazaMenu menu = (ValdazaMenu) server.GetResource(ValdazaResourceStrings.MENU_RESOURCE, "main");
			Tree tree = MenuTreeBuilder.InitTree(ctx, menu, new Node("main", "main"));
			Console.WriteLine("6. list: page " + (data.ListState.CurrentPage + 1) + " of " + data.MaxPageNumber + ":" + rows.Text + "; menu tree: " + Describe(tree.RootNode));

			ctx.Log.Clear();
			ctx.RenderEngine.Render(ctx, page);
			Console.WriteLine("7. render hooks (page number " + ctx.PageNumber + "):");
			foreach (string line in ctx.Log) Console.WriteLine("   " + line);

			return 0;
		}

		private static string Describe(Node node)
		{
			string s = node.Label;
			if (node.Children.Count == 0) return s;
			s += " (";
			for (int i = 0; i < node.Children.Count; i++) s += (i > 0 ? ", " : "") + Describe((Node) node.Children[i]);
			return s + ")";
		}
	}
}
