using Janus.Web.UI.Tests;
using Xunit;

namespace Janus.Web.GridEX.Tests
{
	// The grid page answers a callback posted as the client posts it (the form with __CALLBACKID and
	// __CALLBACKPARAM): the grid's dispatcher hands the request to its handler, whose answer comes back.
	[Collection("Site")]
	public class CallbackTests
	{
		SiteFixture site;

		public CallbackTests(SiteFixture site)
		{
			this.site = site;
		}

		[Fact]
		public void HierarchyCallbackAnswersWithTheRootTableAlone()
		{
			string html = site.Get("GridEX/Grid.aspx");
			string answer = site.Post("GridEX/Grid.aspx", html, "__CALLBACKID", "Grid", "__CALLBACKPARAM", "GetHierarchyInfo");
			Assert.Contains("<Hierarchy><Table ", answer);
			Assert.Contains("ParentKey=\"\" ChildTables=\"0\" /></Hierarchy>", answer);
		}

		// Load on demand: the child rows of a category, asked for by the parent row's id, come back written as the
		// grid writes rows, and only those.
		[Fact]
		public void ChildRowsCallbackAnswersWithTheRowsUnderTheParent()
		{
			string html = site.Get("GridEX/Hierarchy.aspx");
			string answer = site.Post("GridEX/Hierarchy.aspx", html, "__CALLBACKID", "Categories", "__CALLBACKPARAM", "GetChildRowsByParentRow:Categories_R0");
			Assert.Contains(">Chair<", answer);
			Assert.Contains(">Desk<", answer);
			Assert.DoesNotContain(">Lamp<", answer);
		}

		[Fact]
		public void ChildRowsCallbackForNoRowAnswersEmpty()
		{
			string html = site.Get("GridEX/Grid.aspx");
			string answer = site.Post("GridEX/Grid.aspx", html, "__CALLBACKID", "Grid", "__CALLBACKPARAM", "GetChildRowsByParentRow");
			Assert.DoesNotContain("<tr", answer);
			Assert.DoesNotContain("Chair", answer);
		}

		// The content of a drop-down that the grid does not hold comes back empty: the content callback reaches its
		// own handler, not the popup's, which answers with the grid.
		[Fact]
		public void DropDownContentCallbackForNoDropDownAnswersEmpty()
		{
			string html = site.Get("GridEX/Grid.aspx");
			string answer = site.Post("GridEX/Grid.aspx", html, "__CALLBACKID", "Grid", "__CALLBACKPARAM", "DropDownPopupContent:Products");
			Assert.DoesNotContain("Exception", answer);
			Assert.DoesNotContain("Chair", answer);
		}
	}
}
