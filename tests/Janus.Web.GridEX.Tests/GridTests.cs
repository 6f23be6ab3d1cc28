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
	}
}
