using System;
using System.Text.RegularExpressions;
using System.Web;
using Janus.Web.UI.Tests;
using Xunit;

namespace Janus.Web.GridEX.Tests
{
	// The rows page (GridEX/Rows.aspx): a click on a row selects it by postback (as a browser without the grid's
	// scripts runs the row's onclick), and the page's Delete button deletes the selected row.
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

		[Fact]
		public void ClickOnARowSelectsIt()
		{
			Assert.Contains("Selected: Desk<", Click(site.Get("GridEX/Rows.aspx"), "Grid_R1"));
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
	}
}
