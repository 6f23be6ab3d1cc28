using System;
using System.Text.RegularExpressions;
using System.Web;
using Janus.Web.UI.Tests;
using Xunit;

namespace Janus.Web.GridEX.Tests
{
	// The hierarchy page (GridEX/Hierarchy.aspx): categories with their products as a child table, and the staff as a
	// self-referencing tree. A record expands and collapses by the postback its row makes when it is double-clicked
	// (as a browser without the grid's scripts runs it).
	[Collection("Site")]
	public class HierarchyTests
	{
		SiteFixture site;

		public HierarchyTests(SiteFixture site)
		{
			this.site = site;
		}

		// Whether the page shows a person's name as a cell's text (after the expand icon's space in the expand column).
		static bool Shows(string html, string name)
		{
			return Regex.IsMatch(html, "(>|&nbsp;)" + name + "<");
		}

		string Toggle(string html, string rowID)
		{
			Match call = Regex.Match(html, "ondblclick=\"__doPostBack\\(&#39;([^&]*)&#39;,&#39;([^&]*" + rowID + ")&#39;\\)\"");
			Assert.True(call.Success, "no expand or collapse postback for " + rowID);
			return site.Post("GridEX/Hierarchy.aspx", html, "__EVENTTARGET", call.Groups[1].Value,
				"__EVENTARGUMENT", HttpUtility.HtmlDecode(call.Groups[2].Value));
		}

		[Fact]
		public void ChildTableRowsShowUnderTheirExpandedParent()
		{
			string html = site.Get("GridEX/Hierarchy.aspx");
			Assert.Contains(">Furniture<", html);
			Assert.DoesNotContain(">Chair<", html);
			string expanded = Toggle(html, "Categories_R0");
			Assert.Contains(">Chair<", expanded);
			Assert.Contains(">Desk<", expanded);
			Assert.DoesNotContain(">Lamp<", expanded);
			string collapsed = Toggle(expanded, "Categories_R0");
			Assert.DoesNotContain(">Chair<", collapsed);
			Assert.Contains(">Lighting<", collapsed);
		}

		[Fact]
		public void SelfReferencingTreeShowsTheRecordsUnderAnExpandedOne()
		{
			string html = site.Get("GridEX/Hierarchy.aspx");
			Assert.True(Shows(html, "Ada"));
			Assert.False(Shows(html, "Ben"));
			string expanded = Toggle(html, "Staff_R0");
			Assert.True(Shows(expanded, "Ben"));
			Assert.True(Shows(expanded, "Cleo"));
			Assert.False(Shows(expanded, "Dan"));
		}

		// A child table sorted from its header keeps its order over the next postback, which loads its rows again; so
		// do the records of a sorted tree loaded when their parent expands.
		[Fact]
		public void ChildTableSortHoldsOverPostbacks()
		{
			string html = Toggle(site.Get("GridEX/Hierarchy.aspx"), "Categories_R0");
			html = ClickHeader(ClickHeader(html, "CategoryProducts:Product"), "CategoryProducts:Product");
			Assert.True(html.IndexOf(">Desk<", StringComparison.Ordinal) < html.IndexOf(">Chair<", StringComparison.Ordinal));
			html = site.Post("GridEX/Hierarchy.aspx", html);
			Assert.True(html.IndexOf(">Desk<", StringComparison.Ordinal) < html.IndexOf(">Chair<", StringComparison.Ordinal));
			string tree = Toggle(ClickHeader(ClickHeader(html, "Staff:Person"), "Staff:Person"), "Staff_R0");
			Assert.True(Shows(tree, "Ben") && tree.IndexOf("Cleo<", StringComparison.Ordinal) < tree.IndexOf("Ben<", StringComparison.Ordinal));
		}

		string ClickHeader(string html, string tableColumn)
		{
			Match header = Regex.Match(html, "<td[^>]*? onclick=\"__doPostBack\\(&#39;([^&]*)&#39;,&#39;([^&]*:" + tableColumn + ")&#39;\\)\"");
			Assert.True(header.Success, "no header postback for " + tableColumn);
			return site.Post("GridEX/Hierarchy.aspx", html, "__EVENTTARGET", header.Groups[1].Value,
				"__EVENTARGUMENT", HttpUtility.HtmlDecode(header.Groups[2].Value));
		}

		// The page counts the category records in LoadingRow: on a postback the grid reads its two categories once.
		[Fact]
		public void LoadingRowIsRaisedForEachRecordRead()
		{
			string html = site.Get("GridEX/Hierarchy.aspx");
			Assert.Contains("Categories read: 2<", Toggle(html, "Categories_R1"));
		}

		// The expand icon in a self-referencing record's expand column expands it by postback, and then collapses it.
		[Fact]
		public void ExpandIconOfATreeRecordExpandsAndCollapsesIt()
		{
			string html = site.Get("GridEX/Hierarchy.aspx");
			string expanded = ClickIcon(html, "Staff_R0");
			Assert.True(Shows(expanded, "Ben"));
			string collapsed = ClickIcon(expanded, "Staff_R0");
			Assert.False(Shows(collapsed, "Ben"));
		}

		string ClickIcon(string html, string rowID)
		{
			Match icon = Regex.Match(html, "<span onclick=\"__doPostBack\\(&#39;([^&]*)&#39;,&#39;([^&]*" + rowID + ")&#39;\\)\"");
			Assert.True(icon.Success, "no expand icon for " + rowID);
			return site.Post("GridEX/Hierarchy.aspx", html, "__EVENTTARGET", icon.Groups[1].Value,
				"__EVENTARGUMENT", HttpUtility.HtmlDecode(icon.Groups[2].Value));
		}

		// A record stays expanded over the next postbacks: expanding the second category keeps the first one's
		// products (the rows under the first category put the second at position 3).
		[Fact]
		public void ExpandedRecordsStayExpandedOverPostbacks()
		{
			string first = Toggle(site.Get("GridEX/Hierarchy.aspx"), "Categories_R0");
			string both = Toggle(first, "Categories_R3");
			Assert.Contains(">Chair<", both);
			Assert.Contains(">Lamp<", both);
			Assert.Contains(">Bulb<", both);
		}

		// Posts the postback of the check box whose postback argument ends with the given text.
		string Check(string html, string argumentEnd)
		{
			Match box = Regex.Match(html, "<input type=\"checkbox\"[^>]*? onclick=\"__doPostBack\\(&#39;([^&]*)&#39;,&#39;([^&]*" + argumentEnd + ")&#39;\\)\"");
			Assert.True(box.Success, "no check box posting " + argumentEnd);
			return site.Post("GridEX/Hierarchy.aspx", html, "__EVENTTARGET", box.Groups[1].Value,
				"__EVENTARGUMENT", HttpUtility.HtmlDecode(box.Groups[2].Value));
		}

		// A record's check box checks it by postback (GetCheckedRows finds it), and unchecks it again; a record checked
		// before stays checked; the header's check box checks every record.
		[Fact]
		public void CheckBoxesCheckTheirRecordsByPostback()
		{
			string html = site.Get("GridEX/Hierarchy.aspx");
			Assert.Contains("Checked: <", html);
			string lighting = Check(html, ":Categories_R1");
			Assert.Contains("Checked: Lighting<", lighting);
			Assert.Contains("Checked: Furniture,Lighting<", Check(lighting, ":Categories_R0"));
			Assert.Contains("Checked: <", Check(lighting, ":Categories_R1"));
			Assert.Contains("Checked: Furniture,Lighting<", Check(html, ":[0-9]"));
		}

		// A Greet button posts the grid back with its row: ColumnButtonClick finds that row as the current one.
		[Fact]
		public void ColumnButtonRaisesColumnButtonClickForItsRow()
		{
			string html = Toggle(site.Get("GridEX/Hierarchy.aspx"), "Staff_R0");
			Match button = Regex.Match(html, "<input type=\"button\" value=\"Greet\" onclick=\"__doPostBack\\(&#39;([^&]*)&#39;,&#39;([^&]*Staff_R2:[0-9]+)&#39;\\)\"");
			Assert.True(button.Success, "no Greet button on the third row");
			string greeted = site.Post("GridEX/Hierarchy.aspx", html, "__EVENTTARGET", button.Groups[1].Value,
				"__EVENTARGUMENT", HttpUtility.HtmlDecode(button.Groups[2].Value));
			Assert.Contains("Greeted Cleo (Greet)", greeted);
		}

		// The column headers' background images are written once each as url(address).
		[Fact]
		public void HeaderBackgroundImagesAreWrittenOnce()
		{
			string html = site.Get("GridEX/Hierarchy.aspx");
			Assert.Contains("background-image:url(", html);
			Assert.DoesNotContain("url(url(", html);
		}

		// The page's format condition writes the Lighting category in red; Furniture keeps its colour. The condition,
		// made in code on the first request, holds over the postbacks.
		[Fact]
		public void FormatConditionStylesTheRecordsItHoldsFor()
		{
			string html = site.Get("GridEX/Hierarchy.aspx");
			string lighting = Regex.Match(html, "<tr ondblclick=\"[^\"]*Categories_R1[^\"]*\"[^>]*>").Value;
			Assert.Contains("color:Red", lighting);
			string furniture = Regex.Match(html, "<tr ondblclick=\"[^\"]*Categories_R0[^\"]*\"[^>]*>").Value;
			Assert.NotEqual("", furniture);
			Assert.DoesNotContain("color:Red", furniture);
			string posted = Toggle(html, "Staff_R0");
			Assert.Contains("color:Red", Regex.Match(posted, "<tr ondblclick=\"[^\"]*Categories_R1[^\"]*\"[^>]*>").Value);
		}

		// The page's FormattingRow handler writes the people with no manager in bold; the other rows keep the style.
		[Fact]
		public void FormattingRowStylesTheRowsItChanges()
		{
			string html = site.Get("GridEX/Hierarchy.aspx");
			string ada = Regex.Match(html, "<tr ondblclick=\"[^\"]*Staff_R0[^\"]*\"[^>]*>").Value;
			Assert.Contains("font-weight:bold", ada);
			string furniture = Regex.Match(html, "<tr ondblclick=\"[^\"]*Categories_R0[^\"]*\"[^>]*>").Value;
			Assert.NotEqual("", furniture);
			Assert.DoesNotContain("font-weight:bold", furniture);
		}

		// The cols of the column sets' header add up to its table's width: the first set's col, like the table, takes
		// the expand column's width too.
		[Fact]
		public void ColumnSetHeaderColsAddUpToItsTableWidth()
		{
			Match header = Regex.Match(site.Get("GridEX/Hierarchy.aspx"),
				"border-collapse:collapse;width:([0-9]+)px;\">\\s*<colgroup>\\s*(<col width=\"([0-9]+)px\" />)+");
			Assert.True(header.Success, "no column set header");
			int cols = 0;
			foreach (Capture width in header.Groups[3].Captures)
				cols += int.Parse(width.Value);
			Assert.Equal(int.Parse(header.Groups[1].Value), cols);
		}
	}
}
