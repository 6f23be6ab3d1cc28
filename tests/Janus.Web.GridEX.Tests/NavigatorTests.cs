using System;
using System.Text.RegularExpressions;
using System.Web;
using Janus.Web.UI.Tests;
using Xunit;

namespace Janus.Web.GridEX.Tests
{
	// The grid page's page navigator (GridEX/Grid.aspx with two rows in a page): its links post back as a
	// script-less browser follows them, and the grid shows the page they name.
	[Collection("Site")]
	public class NavigatorTests
	{
		SiteFixture site;

		public NavigatorTests(SiteFixture site)
		{
			this.site = site;
		}

		string PagedInTwos()
		{
			string html = site.Get("GridEX/Grid.aspx");
			return site.Post("GridEX/Grid.aspx", html, "PageSize", "2", "Apply", "Apply");
		}

		// Follows the navigator link with the given tooltip: posts the grid's __doPostBack argument in its href.
		string Follow(string html, string toolTip)
		{
			Match link = Regex.Match(html, "<a\\b[^>]*\\btitle=\"" + toolTip + "\"[^>]*>");
			Assert.True(link.Success, "no link " + toolTip);
			string href = HttpUtility.HtmlDecode(Regex.Match(link.Value, "href=\"([^\"]*)\"").Groups[1].Value);
			Match call = Regex.Match(Uri.UnescapeDataString(href), "__doPostBack\\('([^']*)','([^']*)'\\)");
			Assert.True(call.Success, href);
			return site.Post("GridEX/Grid.aspx", html, "__EVENTTARGET", call.Groups[1].Value, "__EVENTARGUMENT", call.Groups[2].Value);
		}

		[Fact]
		public void NextAndPreviousPageLinksMoveBetweenThePages()
		{
			string first = PagedInTwos();
			Assert.DoesNotContain("title=\"Show Previous Page\"", first);
			string second = Follow(first, "Show Next Page");
			Assert.Contains(">Lamp<", second);
			Assert.DoesNotContain(">Chair<", second);
			string back = Follow(second, "Show Previous Page");
			Assert.Contains(">Chair<", back);
			Assert.DoesNotContain(">Lamp<", back);
		}

		[Fact]
		public void ItemCountPanelShowsTheRowsOfThePage()
		{
			string html = Follow(PagedInTwos(), "Show Next Page");
			Assert.Matches("3&nbsp;-&nbsp;4</span>&nbsp;of&nbsp;<span[^>]*>6<", html);
		}

		// Grouped, the panel counts the records, not the group rows: the second page of three holds records 4 to 6.
		[Fact]
		public void ItemCountPanelCountsTheRecordsOfGroupedPages()
		{
			string html = site.Post("GridEX/Grid.aspx", site.Get("GridEX/Grid.aspx"), "GroupByCategory", "on", "PageSize", "3", "Apply", "Apply");
			Assert.Matches("1&nbsp;-&nbsp;3</span>&nbsp;of&nbsp;<span[^>]*>6<", html);
			Assert.Matches("4&nbsp;-&nbsp;6</span>&nbsp;of&nbsp;<span[^>]*>6<", Follow(html, "Show Next Page"));
		}

		// With automatic paging the navigator stands only while the rows take more than one page.
		[Fact]
		public void NavigatorShowsOnlyWhenTheRowsTakeMoreThanOnePage()
		{
			Assert.DoesNotContain("name=\"Gridvar1\"", site.Get("GridEX/Grid.aspx"));
			Assert.Contains("name=\"Gridvar1\"", PagedInTwos());
		}
	}
}
