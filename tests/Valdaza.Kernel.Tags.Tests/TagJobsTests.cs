using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml;
using Ubiquis.Kernel.Core;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Core.Server;
using Valdaza.Kernel.Tags.Datasource;
using Valdaza.Kernel.Tags.Dictionaries;
using Valdaza.Kernel.Tags.Menu;
using Valdaza.Kernel.Tags.Menu.Helpers;
using Valdaza.Kernel.Tags.Render;
using Valdaza.Kernel.Tags.Render.Helpers;
using Valdaza.Kernel.Tags.Style;
using Valdaza.Kernel.Tags.Style.Helpers;
using Valdaza.Kernel.Tools.Collection;
using Xunit;

namespace Valdaza.Kernel.Tags.Tests
{
	/// <summary>One test per job of the tag package, on the start's site.</summary>
	[Collection("site")]
	public class TagJobsTests
	{
		private static valdaza_page Index { get { return Site.Resource<valdaza_page>(ValdazaResourceStrings.PAGE_RESOURCE, "index"); } }
		private static valdaza_form SignIn { get { return (valdaza_form) Index.GetChild("signin"); } }

		[Fact]
		public void Registration_RegistersEveryAliasAndExtender_AndEachAliasCreatesItsTag()
		{
			ValdazaServer server = Site.Server;
			Assert.Equal(107, server.World.Aliases.Count);
			foreach (string alias in server.World.Aliases)
			{
				ValdazaElement.Factory f = server.World.GetFactory(alias);
				if (f.IsAbstract) Assert.Throws<UbiException>(() => f.CreateObject(null));
				else Assert.IsType(f.Type, f.CreateObject(null));
			}
			Assert.IsType<valdaza_edit>(server.World.GetFactory("valdaza-render:edit").CreateObject(null));
			foreach (string name in new[] { "session", "popup", "prog", "dico" }) Assert.NotNull(server.GetCompileContextExtender(name));
			Assert.Equal(new[] { "StyleContext", "DeviceStyleManager" }, new List<string>(server.EngineExtenderNames).ToArray());
			Assert.True(server.IsCompileContextExtenderDefinitionEnded);
		}

		[Fact]
		public void Attributes_AreParsedCompiledAndReadBackWithTheirTypesAndDefaults()
		{
			var eval = Site.NewContext().EvalContext;
			valdaza_edit login = (valdaza_edit) SignIn.GetChild("login");
			valdaza_dynimage go = (valdaza_dynimage) SignIn.GetChild("go");
			Assert.Equal(new[] { "1", "40", "your name" }, new[] { login.GetRows(eval), login.GetCols(eval), login.GetPlaceHolder(eval) });
			Assert.Equal("Sign in", go.GetPrompt(eval));
			Assert.Equal(3.5, go.GetMark(eval));
			Assert.Equal(Valdaza.Kernel.Core.CoreEnums.ValdazaImageTypeEnum.FILE, go.GetImageType());
			// attributes the page leaves out read back as their defaults
			Assert.Equal("0", go.GetBorder());
			Assert.Equal("key", go.GetResizeMode());
			Assert.False(go.GetNoSubState());
			Assert.Equal(-1.0, new valdaza_dynimage(null).GetMark(eval));
		}

		[Fact]
		public void XmlDatasource_PagesThroughItsElements()
		{
			ValdazaXmlDatasource towns = Site.Resource<ValdazaXmlDatasource>(ValdazaResourceStrings.DATASOURCE_RESOURCE, "towns");
			Assert.Equal(3, towns.Count); // the comment and the text between elements are gone
			Assert.Equal(new[] { "Arles", "Bruges" }, Names(towns.GetPageIterator(0, 2, 1)));
			Assert.Equal(new[] { "Cadiz" }, Names(towns.GetPageIterator(1, 2, 1)));
		}

		[Fact]
		public void XmlDatasource_EnumeratesAllItsElementsAndStops()
		{
			ValdazaXmlDatasource towns = Site.Resource<ValdazaXmlDatasource>(ValdazaResourceStrings.DATASOURCE_RESOURCE, "towns");
			Assert.Equal(new[] { "Arles", "Bruges", "Cadiz" }, Names(towns.GetEnumerator()));
		}

		[Fact]
		public void DictionaryEntriesAndStyleLookup_AndTheStylePreviewPage()
		{
			ValdazaDictionary labels = Site.Resource<ValdazaDictionary>(ValdazaResourceStrings.DICTIONARY_RESOURCE, "labels");
			Assert.Equal("Hello", labels.GetEntry("hello"));
			Assert.True(labels.IsEntryFor("bye"));
			Assert.False(labels.IsEntryFor("none"));

			RenderingContext ctx = Site.NewContext();
			ValdazaStyle style = Site.Resource<ValdazaStyle>(ValdazaResourceStrings.STYLE_RESOURCE, "main");
			ValdazaStyleContext styles = (ValdazaStyleContext) ctx.GetExtender("StyleContext");
			styles.AddStyleResource(style);
			ValdazaStyleContext.StyleTab title = styles.GetStyleFor("title", null, null);
			Assert.Equal("#aa0000", title.GetStyleDesc("standard").StyleElement.Color);
			Assert.Equal("#ff0000", title.GetStyleDesc("hover").StyleElement.Color);

			valdaza_page preview = new StyleHelper(null).BuildStylePreviewPage(style, ctx.CompileContext);
			Assert.Equal("stylePreview", preview.Name);
			Assert.Contains(Labels(preview), p => p == "Sample text");
		}

		[Fact]
		public void Images_TextAndStarBuildersWriteThePngAskedFor()
		{
			RenderingContext ctx = Site.NewContext();
			TextImageBuilder text = new TextImageBuilder();
			text.Name = "go";
			text.ImageKey = "images/button";
			text.Prompt = "Sign in";
			string url = text.GetDefaultUrl(ctx);
			Assert.StartsWith("/tests/dynimages/default/default/en/images_button_off_go_", url);
			using (Bitmap b = Png(text.GetDefaultPath(ctx)))
			{
				Assert.Equal(new Size(80, 25), b.Size);
				Assert.True(DarkPixels(b) > 20, "the prompt is drawn");
			}

			StarImageBuilder stars = new StarImageBuilder();
			stars.Name = "rating";
			stars.ImageKey = "images/star";
			stars.Mark = 3.5;
			stars.NoSubState = true;
			stars.GetDefaultUrl(ctx);
			using (Bitmap b = Png(stars.GetDefaultPath(ctx)))
			{
				Assert.Equal(new Size(60, 12), b.Size);
				Color gold = Color.FromArgb(240, 180, 0), grey = Color.FromArgb(200, 200, 200);
				Assert.Equal(new[] { gold, gold, gold, gold, grey, grey }, new[] {
					b.GetPixel(5, 5), b.GetPixel(17, 5), b.GetPixel(29, 5), b.GetPixel(39, 5), b.GetPixel(45, 5), b.GetPixel(53, 5) });
			}
		}

		[Fact]
		public void ListHelperPagesTheRows_AndMenuTreeBuilderBuildsTheMenuTree()
		{
			RenderingContext ctx = Site.NewContext();
			valdaza_grid grid = (valdaza_grid) ((valdaza_navigator) Index.GetChild("townsPager")).GetChild("townsGrid");
			RowRecorder first = new RowRecorder();
			ListHelper.ListData data = ListHelper.InitListData(ctx, grid, false);
			ListHelper.RenderList(first, ctx, grid, false, data);
			Assert.Equal(new[] { "Arles", "Bruges" }, first.Rows.ToArray());
			Assert.Equal(2, data.MaxPageNumber);

			data.ListState.CurrentPage = 1; // the navigator moved to the next page
			RowRecorder second = new RowRecorder();
			data = ListHelper.InitListData(ctx, grid, false);
			ListHelper.RenderList(second, ctx, grid, false, data);
			Assert.Equal(new[] { "Cadiz" }, second.Rows.ToArray());

			RowRecorder failing = new RowRecorder { FailFirst = true }; // a row that fails leaves the next row its own item
			ctx = Site.NewContext();
			Assert.Throws<UbiException>(() => ListHelper.RenderList(failing, ctx, grid, false, ListHelper.InitListData(ctx, grid, false)));
			Assert.Equal(new[] { "Arles", "Bruges" }, failing.Rows.ToArray());

			ValdazaMenu menu = Site.Resource<ValdazaMenu>(ValdazaResourceStrings.MENU_RESOURCE, "main");
			Tree tree = MenuTreeBuilder.InitTree(ctx, menu, new Node("main", "main"));
			Assert.Equal("main(Home,Towns(Arles,Bruges))", Describe(tree.RootNode));
			MenuNodeInfo arles = (MenuNodeInfo) ((Node) ((Node) tree.RootNode.Children[1]).Children[0]).ExtInfo;
			Assert.Equal(new[] { "arles.html", "The town of Arles" }, new[] { arles.GetDestination(ctx.EvalContext), arles.GetToolTip(ctx.EvalContext) });
		}

		[Fact]
		public void RenderHooks_OfThePageLayoutAndFormRunInOrder()
		{
			RenderingContext ctx = Site.NewContext();
			ctx.RenderEngine.Render(ctx, Index);
			Assert.Equal(4, ctx.PageNumber); // pageNumber="3", then the page break
			List<string> log = new List<string>(ctx.Log);
			string[] order = { "begin valdaza-render:page#index", "begin valdaza-render:form#signin", "form start valdaza-render:form#signin",
				"begin valdaza-render:edit#login", "form end valdaza-render:form#signin", "end valdaza-render:form#signin",
				"begin valdaza-render:layout#frame", "end valdaza-render:layout#frame", "end valdaza-render:page#index" };
			for (int i = 1; i < order.Length; i++)
				Assert.True(log.IndexOf(order[i - 1]) >= 0 && log.IndexOf(order[i - 1]) < log.IndexOf(order[i]), order[i - 1] + " before " + order[i]);
		}

		[Fact]
		public void PopupCall_RegistersTheArgumentsGiven_AndTheDeclaredDefaultsForTheOthers()
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml("<site xmlns:valdaza-render='valdaza-render'><page name='popups'><valdaza-render:includePopup name='pick' parameters='town:Arles, country:France' /></page></site>");
			ValdazaResource page = Site.Server.LoadResources(doc, "popups.xml", "tests")[0];
			page.CompileI(new ProgCompileContext(Site.Server), false);
			RenderingContext ctx = Site.NewContext();
			Assert.Equal(new[] { "Bruges", "Belgium" }, PopupParams(ctx, page, "pick(Bruges, Belgium)"));
			Assert.Equal(new[] { "Cadiz", "France" }, PopupParams(ctx, page, "pick(Cadiz)"));
			Assert.Equal(new[] { "Arles", "France" }, PopupParams(ctx, page, "pick"));
		}

		private static string[] PopupParams(RenderingContext ctx, ValdazaResource page, string call)
		{
			valdaza_includepopup.HandlePopupCall_s(ctx, page, call);
			ValdazaSubSessionPopupContext popup = (ValdazaSubSessionPopupContext) ctx.EvalContext.Session.GetOpenContext(typeof(ValdazaSubSessionPopupContext), false);
			return new[] { (string) popup.GetPopupParam("pick", "town").GetValue(ctx.EvalContext), (string) popup.GetPopupParam("pick", "country").GetValue(ctx.EvalContext) };
		}

		private static string[] Names(IEnumerator it)
		{
			List<string> names = new List<string>();
			while (it.MoveNext()) names.Add(((XmlElement) it.Current).GetAttribute("name"));
			return names.ToArray();
		}

		private static IEnumerable<string> Labels(ValdazaElement e)
		{
			foreach (object c in e.Children)
			{
				if (c is valdaza_label) yield return ((valdaza_label) c).Prompt;
				if (c is ValdazaElement) foreach (string p in Labels((ValdazaElement) c)) yield return p;
				ValdazaRenderChainedElement chained = c as ValdazaRenderChainedElement;
				if (chained != null && chained.GetResource((RenderingContext) null) is ValdazaElement)
					foreach (string p in Labels((ValdazaElement) chained.GetResource((RenderingContext) null))) yield return p;
			}
		}

		private static Bitmap Png(string path)
		{
			byte[] bytes = File.ReadAllBytes(path);
			Assert.Equal(new byte[] { 0x89, (byte) 'P', (byte) 'N', (byte) 'G' }, new[] { bytes[0], bytes[1], bytes[2], bytes[3] });
			return new Bitmap(new MemoryStream(bytes));
		}

		private static int DarkPixels(Bitmap b)
		{
			int n = 0;
			for (int x = 1; x < b.Width - 1; x++)
				for (int y = 1; y < b.Height - 1; y++)
					if (b.GetPixel(x, y).GetBrightness() < 0.4f) n++;
			return n;
		}

		private static string Describe(Node n)
		{
			if (n.Children.Count == 0) return n.Label;
			List<string> c = new List<string>();
			foreach (Node k in n.Children) c.Add(Describe(k));
			return n.Label + "(" + string.Join(",", c.ToArray()) + ")";
		}

		/// <summary>The host's list writer in the tests: records the row objects (the XML elements of the page).</summary>
		private class RowRecorder : ListHelper.ListRenderer
		{
			public readonly List<string> Rows = new List<string>();
			public bool FailFirst;

			public void RenderRowStart(RenderingContext ctx, ListHelper.RowData rowData, ListHelper.ListData data) { Rows.Add(((XmlElement) ctx.EvalContext.ThisObj).GetAttribute("name")); if (FailFirst && Rows.Count == 1) throw new InvalidOperationException("the row fails"); }
			public void RenderListStart(RenderingContext ctx, ListHelper.ListData data) { }
			public void RenderListEnd(RenderingContext ctx, ListHelper.ListData data) { }
			public void RenderDefaultRow(RenderingContext ctx, ListHelper.ListData data) { }
			public void RenderRowEnd(RenderingContext ctx, ListHelper.RowData rowData, ListHelper.ListData data) { }
			public void RenderCell(RenderingContext ctx, ListHelper.RowData rowData, ListHelper.CellData cellData, ListHelper.ListData data) { }
			public void RenderHeadersStart(RenderingContext ctx, ListHelper.ListData data) { }
			public void RenderHeadersCell(RenderingContext ctx, ListHelper.CellData cellData, ListHelper.ListData data) { }
			public void RenderHeadersEnd(RenderingContext ctx, ListHelper.ListData data) { }
			public void RenderFootersStart(RenderingContext ctx, ListHelper.ListData data) { }
			public void RenderFootersCell(RenderingContext ctx, ListHelper.CellData cellData, ListHelper.ListData data) { }
			public void RenderFootersEnd(RenderingContext ctx, ListHelper.ListData data) { }
		}
	}
}
