using System;
using System.IO;
using Ubiquis.Kernel.Core;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Tags.Datasource;
using Valdaza.Kernel.Tags.Dictionaries;
using Valdaza.Kernel.Tags.List.Helpers;
using Valdaza.Kernel.Tags.Render;
using Valdaza.Kernel.Tags.Render.Helpers;
using Valdaza.Kernel.Tags.Style;
using Valdaza.Kernel.Tags.Style.Helpers;
using Xunit;

namespace Valdaza.Kernel.Tags.Tests
{
	/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
	[Collection("site")]
	public class TagRulesTests
	{
		private static valdaza_page Index { get { return Site.Resource<valdaza_page>(ValdazaResourceStrings.PAGE_RESOURCE, "index"); } }

		[Fact]
		public void CompiledDictionary_IsReadOnlyOutsideDesignMode()
		{
			ValdazaDictionary labels = Site.Resource<ValdazaDictionary>(ValdazaResourceStrings.DICTIONARY_RESOURCE, "labels");
			Assert.Throws<NotSupportedException>(() => labels.SetEntry("hello", "Hi"));
			Assert.Throws<NotSupportedException>(() => labels.RemoveEntry("bye"));
			Assert.Equal("Hello", labels.GetEntry("hello"));
		}

		[Fact]
		public void StyleLookup_TakesTheClassFirst_ThenTheId_ThenTheType()
		{
			RenderingContext ctx = Site.NewContext();
			ValdazaStyleContext styles = (ValdazaStyleContext) ctx.GetExtender("StyleContext");
			styles.AddStyleResource(Site.Resource<ValdazaStyle>(ValdazaResourceStrings.STYLE_RESOURCE, "main"));
			Assert.Equal("200", styles.GetStyleFor(null, "login", "edit").GetStyleDesc("standard").StyleElement.Width);
			Assert.Equal("#aa0000", styles.GetStyleFor("title", "login", "edit").GetStyleDesc("standard").StyleElement.Color);
			Assert.Null(styles.GetStyleFor("other", "nobody", "edit"));
		}

		[Fact]
		public void XmlDatasource_WithoutAnXmlSource_IsRefused()
		{
			ValdazaXmlDatasource ds = new ValdazaXmlDatasource(null);
			Assert.Throws<UbiException>(() => ds.CompileI(Site.NewContext().CompileContext, false));
		}

		[Fact]
		public void DynImage_WithoutItsBackground_FollowsTheMissMode()
		{
			RenderingContext ctx = Site.NewContext();
			TextImageBuilder noDefault = Builder("nodef", "images/none");
			noDefault.MissMode = "default";
			Assert.Equal(RenderLocalizedStringsBase.ERR_MISSING_DEFIMG, Assert.Throws<UbiException>(() => noDefault.GetDefaultUrl(ctx)).Message);

			TextImageBuilder withDefault = Builder("withdef", "images/none");
			withDefault.MissMode = "default";
			withDefault.DefImageKey = "images/button";
			Assert.True(File.Exists(withDefault.GetDefaultPath(ctx)));

			Assert.Throws<UbiException>(() => Builder("nomode", "images/none").GetDefaultUrl(ctx));

			TextImageBuilder none = Builder("none", "images/none");
			none.MissMode = "none";
			Assert.False(File.Exists(none.GetDefaultPath(ctx)), "no image is made");
		}

		[Fact]
		public void DynImage_AlreadyMadeWithTheSameSettings_IsNotDrawnAgain()
		{
			string path = Builder("cached", "images/button").GetDefaultPath(Site.NewContext());
			DateTime made = File.GetLastWriteTimeUtc(path);
			File.SetLastWriteTimeUtc(path, made.AddMinutes(-5));
			TextImageBuilder again = Builder("cached", "images/button");
			Assert.Equal(path, again.GetDefaultPath(Site.NewContext()));
			Assert.True(File.GetLastWriteTimeUtc(path) < made.AddMinutes(-4), "the file is not written again");
			Assert.Equal(80, again.Width);
		}

		[Fact]
		public void ListPage_PastTheLastOne_ShowsTheLastPage()
		{
			RenderingContext ctx = Site.NewContext();
			valdaza_grid grid = (valdaza_grid) ((valdaza_navigator) Index.GetChild("townsPager")).GetChild("townsGrid");
			ListHelper.InitListData(ctx, grid, false).ListState.CurrentPage = 5;
			ListHelper.ListData data = ListHelper.InitListData(ctx, grid, false);
			Assert.Equal(1, data.ListState.CurrentPage);
			Assert.Equal(1, data.LastIndex);
		}

		[Fact]
		public void SortColumn_ClickedAgain_ReversesItsOrder()
		{
			ValdazaListState state = new ValdazaListState("townsGrid");
			state.DefaultSortColumn = 0;
			bool order = state.CurrentSortOrder;
			state.CurrentSortColumn = 0;
			Assert.NotEqual(order, state.CurrentSortOrder);
		}

		private static TextImageBuilder Builder(string name, string imageKey)
		{
			TextImageBuilder b = new TextImageBuilder();
			b.Name = name;
			b.ImageKey = imageKey;
			b.Prompt = "OK";
			return b;
		}
	}
}
