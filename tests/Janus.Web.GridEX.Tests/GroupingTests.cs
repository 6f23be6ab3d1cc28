using System;
using Janus.Web.UI.Tests;
using Xunit;

namespace Janus.Web.GridEX.Tests
{
	// The grid page (GridEX/Grid.aspx) grouped by category and then ungrouped: the column the group hid shows again.
	[Collection("Site")]
	public class GroupingTests
	{
		SiteFixture site;

		public GroupingTests(SiteFixture site)
		{
			this.site = site;
		}

		[Fact]
		public void UngroupingShowsTheGroupedColumnAgain()
		{
			string html = site.Get("GridEX/Grid.aspx");
			Assert.Contains(">Furniture<", html);
			string grouped = site.Post("GridEX/Grid.aspx", html, "GroupByCategory", "on", "Apply", "Apply");
			Assert.DoesNotContain(">Furniture<", grouped);
			string ungrouped = site.Post("GridEX/Grid.aspx", grouped, "GroupByCategory", "", "Apply", "Apply");
			Assert.Contains(">Furniture<", ungrouped);
		}
	}
}
