using System;
using System.Collections.Generic;
using Janus.Web.UI.Tests;
using Xunit;

namespace Janus.Web.GridEX.Tests
{
	// The grid page (GridEX/Grid.aspx): six products bound from a DataTable, sorted, grouped and paged by
	// posting the page's form as a browser does, and its layout saved and loaded back.
	[Collection("Site")]
	public class GridTests
	{
		static readonly string[] Names = { "Chair", "Desk", "Lamp", "Shelf", "Bulb", "Rug" };

		SiteFixture site;

		public GridTests(SiteFixture site)
		{
			this.site = site;
		}

		// The products' names in the order the page shows them.
		static string Order(string html)
		{
			SortedList<int, string> found = new SortedList<int, string>();
			foreach (string name in Names)
			{
				int at = html.IndexOf(">" + name + "<", StringComparison.Ordinal);
				if (at >= 0)
					found.Add(at, name);
			}
			return string.Join(",", found.Values);
		}

		string Apply(params string[] fields)
		{
			string html = site.Get("GridEX/Grid.aspx");
			string[] post = new string[fields.Length + 2];
			fields.CopyTo(post, 0);
			post[fields.Length] = "Apply";
			post[fields.Length + 1] = "Apply";
			return site.Post("GridEX/Grid.aspx", html, post);
		}

		[Fact]
		public void BoundTableRendersEveryRowWithItsTotal()
		{
			string html = site.Get("GridEX/Grid.aspx");
			Assert.Equal("Chair,Desk,Lamp,Shelf,Bulb,Rug", Order(html));
			Assert.Contains("322.99", html);
		}

		[Fact]
		public void SortByPriceShowsTheDearestFirst()
		{
			Assert.Equal("Desk,Shelf,Rug,Chair,Lamp,Bulb", Order(Apply("Sort", "PriceDescending")));
		}

		// Posts the postback of the column's header click, as a browser without the grid's scripts runs its onclick.
		string ClickHeader(string html, string column)
		{
			System.Text.RegularExpressions.Match header = System.Text.RegularExpressions.Regex.Match(html,
				"<td[^>]*? onclick=\"__doPostBack\\(&#39;([^&]*)&#39;,&#39;([^&]*:Products:" + column + ")&#39;\\)\"");
			Assert.True(header.Success, "no header postback for " + column);
			return site.Post("GridEX/Grid.aspx", html, "__EVENTTARGET", header.Groups[1].Value,
				"__EVENTARGUMENT", System.Web.HttpUtility.HtmlDecode(header.Groups[2].Value));
		}

		// A click on another column's header sorts by that column (the rows read their sort values again).
		[Fact]
		public void HeaderClickOnAnotherColumnSortsByIt()
		{
			string byPrice = ClickHeader(site.Get("GridEX/Grid.aspx"), "Price");
			Assert.Equal("Bulb,Lamp,Chair,Rug,Shelf,Desk", Order(byPrice));
			Assert.Equal("Bulb,Chair,Desk,Lamp,Rug,Shelf", Order(ClickHeader(byPrice, "Name")));
		}

		[Fact]
		public void GroupingByCategoryHeadsEachGroup()
		{
			string html = Apply("GroupByCategory", "on", "Sort", "Name");
			int furniture = html.IndexOf("Furniture", StringComparison.Ordinal);
			int lighting = html.IndexOf("Lighting", StringComparison.Ordinal);
			Assert.True(furniture >= 0 && lighting > furniture);
			Assert.Equal("Chair,Desk,Shelf,Bulb,Lamp,Rug", Order(html));
		}

		[Fact]
		public void SecondPageShowsOnlyItsRows()
		{
			Assert.Equal("Lamp,Shelf", Order(Apply("PageSize", "2", "PageNumber", "2")));
			// A page out of range (GoToPage(-1)) is the last page.
			Assert.Equal("Bulb,Rug", Order(Apply("PageSize", "2", "PageNumber", "-1")));
		}

		[Fact]
		public void FilterByCategoryLeavesTheOtherRowsOut()
		{
			string filtered = Apply("Category", "Lighting");
			Assert.Equal("Lamp,Bulb", Order(filtered));
			// The filter stays over a postback that leaves it, and is removed on the next postback with no category.
			Assert.Equal("Lamp,Bulb", Order(site.Post("GridEX/Grid.aspx", filtered)));
			Assert.Equal("Chair,Desk,Lamp,Shelf,Bulb,Rug", Order(site.Post("GridEX/Grid.aspx", filtered, "Category", "", "Apply", "Apply")));
		}

		// The filter row (Janus.Data's filter row under the grid's own row) stands above the records with a text box
		// for each column.
		[Fact]
		public void FilterRowHasABoxForEachColumn()
		{
			string html = Apply("ShowFilterRow", "on");
			Assert.Equal(4, System.Text.RegularExpressions.Regex.Matches(html, "<input name=\"Grid_ENCell[0-3]\"").Count);
			Assert.True(html.IndexOf("Grid_ENCell0", StringComparison.Ordinal) < html.IndexOf(">Chair<", StringComparison.Ordinal));
		}

		// A value typed into the filter row, posted as the grid's client posts it (the <grid>IsSimple field, read from a
		// browser that runs the grid's scripts), filters the rows.
		[Fact]
		public void TypedFilterRowFiltersTheRows()
		{
			string filtered = site.PostAs("Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 6.1)", "GridEX/Grid.aspx", Apply("ShowFilterRow", "on"),
				"ShowFilterRow", "on", "GridIsSimple", "<ApplyFilter IsGrouped='callback-apply-filter'><Deleted Column='Category'>Lighting</Deleted></ApplyFilter>");
			Assert.Equal("Lamp,Bulb", Order(filtered));
		}

		[Fact]
		public void SavedLayoutLoadedBackKeepsTheSort()
		{
			string sorted = Apply("Sort", "Name");
			string saved = site.Post("GridEX/Grid.aspx", sorted, "SaveLayout", "Save the layout");
			string fresh = site.Get("GridEX/Grid.aspx");
			string layout = System.Web.HttpUtility.HtmlDecode(
				System.Text.RegularExpressions.Regex.Match(saved, "<textarea[^>]*>([^<]*)</textarea>").Groups[1].Value);
			Assert.NotEqual("", layout.Trim());
			string loaded = site.Post("GridEX/Grid.aspx", fresh, "LayoutXml", layout, "LoadLayout", "Load the layout");
			Assert.Equal("Bulb,Chair,Desk,Lamp,Rug,Shelf", Order(loaded));
		}

		// Posts the postback that the link on the given row's expand or collapse image makes (its onclick, as a
		// browser without the grid's scripts runs it).
		string FollowRowLink(string html, string rowID)
		{
			System.Text.RegularExpressions.Match call = System.Text.RegularExpressions.Regex.Match(html,
				"<a onclick=\"__doPostBack\\(&#39;([^&]*)&#39;,&#39;([^&]*" + rowID + ")&#39;\\)\"[^>]*><img");
			Assert.True(call.Success, "no expand or collapse link for " + rowID);
			return site.Post("GridEX/Grid.aspx", html, "__EVENTTARGET", call.Groups[1].Value,
				"__EVENTARGUMENT", System.Web.HttpUtility.HtmlDecode(call.Groups[2].Value));
		}

		[Fact]
		public void GroupCollapsedAndExpandedByPostback()
		{
			string grouped = Apply("GroupByCategory", "on", "Sort", "Name");
			string collapsed = FollowRowLink(grouped, "Grid_R0");
			Assert.Contains("Furniture", collapsed);
			Assert.Equal("Bulb,Lamp,Rug", Order(collapsed));
			string expanded = FollowRowLink(collapsed, "Grid_R0");
			Assert.Equal("Chair,Desk,Shelf,Bulb,Lamp,Rug", Order(expanded));
		}
	}
}
