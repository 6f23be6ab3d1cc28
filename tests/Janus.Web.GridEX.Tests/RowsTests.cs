using System;
using System.Text.RegularExpressions;
using System.Web;
using Janus.Web.UI.Tests;
using Xunit;

namespace Janus.Web.GridEX.Tests
{
	// The rows page (GridEX/Rows.aspx): a click on a row selects it, a click on a column header sorts by the column
	// and one on its group image groups by it, by postback (as a browser without the grid's scripts runs their
	// onclick); the page's Delete button deletes the selected row; a row edited or added in the grid is posted as
	// its client posts it.
	[Collection("Site")]
	public class RowsTests
	{
		SiteFixture site;

		public RowsTests(SiteFixture site)
		{
			this.site = site;
		}

		string Click(string html, string rowID)
		{
			Match call = Regex.Match(html, "<tr[^>]*? onclick=\"__doPostBack\\(&#39;([^&]*)&#39;,&#39;([^&]*" + rowID + ")&#39;\\)\"");
			Assert.True(call.Success, "no click postback for " + rowID);
			return site.Post("GridEX/Rows.aspx", html, "__EVENTTARGET", call.Groups[1].Value,
				"__EVENTARGUMENT", HttpUtility.HtmlDecode(call.Groups[2].Value));
		}

		// The products' names in the order the page shows them.
		static string Order(string html)
		{
			System.Collections.Generic.SortedList<int, string> found = new System.Collections.Generic.SortedList<int, string>();
			foreach (string name in new[] { "Chair", "Desk", "Lamp", "Bench" })
			{
				int at = html.IndexOf(">" + name + "<", StringComparison.Ordinal);
				if (at >= 0)
					found.Add(at, name);
			}
			return string.Join(",", found.Values);
		}

		// A click on a column header sorts by the column, a second click the other way round.
		[Fact]
		public void HeaderClickSortsByTheColumn()
		{
			string html = site.Get("GridEX/Rows.aspx");
			Match header = Regex.Match(html, "<td[^>]*? onclick=\"__doPostBack\\(&#39;([^&]*)&#39;,&#39;([^&]*:Products:Name)&#39;\\)\"");
			Assert.True(header.Success, "no header postback for Name");
			string ascending = site.Post("GridEX/Rows.aspx", html, "__EVENTTARGET", header.Groups[1].Value,
				"__EVENTARGUMENT", HttpUtility.HtmlDecode(header.Groups[2].Value));
			Assert.Equal("Chair,Desk,Lamp", Order(ascending));
			string descending = site.Post("GridEX/Rows.aspx", ascending, "__EVENTTARGET", header.Groups[1].Value,
				"__EVENTARGUMENT", HttpUtility.HtmlDecode(header.Groups[2].Value));
			Assert.Equal("Lamp,Desk,Chair", Order(descending));
		}

		// A column header's group image groups the rows by the column: a group header for each name.
		[Fact]
		public void HeaderGroupImageGroupsByTheColumn()
		{
			string html = site.Get("GridEX/Rows.aspx");
			Match image = Regex.Match(html, "<a onclick=\"__doPostBack\\(&#39;([^&]*)&#39;,&#39;([^&]*:1:Products:Name)&#39;\\)\"");
			Assert.True(image.Success, "no group postback for Name");
			string grouped = site.Post("GridEX/Rows.aspx", html, "__EVENTTARGET", image.Groups[1].Value,
				"__EVENTARGUMENT", HttpUtility.HtmlDecode(image.Groups[2].Value));
			Assert.Equal(3, Regex.Matches(grouped, "Name: &nbsp;(Chair|Desk|Lamp)&nbsp;").Count);
		}

		[Fact]
		public void ClickOnARowSelectsIt()
		{
			Assert.Contains("Selected: Desk<", Click(site.Get("GridEX/Rows.aspx"), "Grid_R1"));
		}

		// The class of the table row that holds the given row's cells.
		static string RowClass(string html, string rowID)
		{
			return Regex.Match(html, "<tr class=\"([^\"]*)\" onclick=\"[^\"]*" + rowID + "&#39;").Groups[1].Value;
		}

		// The selected row keeps its selected class over the next postbacks (the selection is kept in view state).
		[Fact]
		public void SelectedRowStaysSelectedOverPostbacks()
		{
			string clicked = Click(site.Get("GridEX/Rows.aspx"), "Grid_R1");
			string selectedClass = RowClass(clicked, "Grid_R1");
			Assert.NotEqual("", selectedClass);
			Assert.NotEqual(RowClass(clicked, "Grid_R0"), selectedClass);
			string again = site.Post("GridEX/Rows.aspx", clicked);
			Assert.Equal(selectedClass, RowClass(again, "Grid_R1"));
			Assert.NotEqual(selectedClass, RowClass(again, "Grid_R2"));
		}

		// Posts a row the way the grid's client scripts do, from a browser that runs them (the grid reads its posted
		// rows only from such a browser): the <grid>IsSimple field holds a Rows element whose IsGrouped tells what
		// was done, with the row's table and id and a Cell element for each column given.
		string PostRow(string isGrouped, string rowID, string cells)
		{
			return site.PostAs("Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 6.1)", "GridEX/Rows.aspx", site.Get("GridEX/Rows.aspx"),
				"GridIsSimple", "<Rows IsGrouped='" + isGrouped + "' Table='Products' Row='" + rowID + "'>" + cells + "</Rows>");
		}

		// An edited row (IsGrouped holds the grid's mark for it as the grid holds it, a hidden string) is written to the data.
		[Fact]
		public void PostedEditIsWrittenToTheRow()
		{
			Assert.Equal("Chair,Bench,Lamp", Order(PostRow("\u149b", "Grid_R1", "<Cell Column='Name'>Bench</Cell>")));
		}

		// The new row (id -1) with its posted values is added to the data.
		[Fact]
		public void PostedNewRowIsAdded()
		{
			Assert.Equal("Chair,Desk,Lamp,Bench", Order(PostRow("1", "Grid_R-1", "<Cell Column='ID'>4</Cell><Cell Column='Name'>Bench</Cell>")));
		}

		// The rows' check states (the <grid>Rows field) posted for a grid with no selector column leave the rows as they were.
		[Fact]
		public void PostedCheckStatesWithNoSelectorColumnAreLeft()
		{
			Assert.Equal("Chair,Desk,Lamp", Order(site.PostAs("Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 6.1)", "GridEX/Rows.aspx",
				site.Get("GridEX/Rows.aspx"), "GridRows", "Products,1")));
		}

		[Fact]
		public void DeleteButtonDeletesTheSelectedRow()
		{
			string selected = Click(site.Get("GridEX/Rows.aspx"), "Grid_R2");
			string deleted = site.Post("GridEX/Rows.aspx", selected, "DeleteSelected", "Delete the selected row");
			Assert.Contains("Deleted<", deleted);
			Assert.Contains(">Chair<", deleted);
			Assert.Contains(">Desk<", deleted);
			Assert.DoesNotContain(">Lamp<", deleted);
		}

		// The template column for every kind of cell (TemplateCells.All) fills the new row's cell as well as the records'.
		[Fact]
		public void TemplateForAllCellsFillsTheNewRowToo()
		{
			Assert.Equal(4, Regex.Matches(site.Get("GridEX/Rows.aspx"), "\\[mark\\]").Count);
		}
	}
}
