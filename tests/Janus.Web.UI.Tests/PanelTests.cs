using System;
using System.Text.RegularExpressions;
using Xunit;

namespace Janus.Web.UI.Tests
{
	[Collection("Site")]
	public class PanelTests
	{
		SiteFixture site;

		public PanelTests(SiteFixture site)
		{
			this.site = site;
		}

		static string Status(string html)
		{
			return Regex.Match(html, "<span id=\"Status\">([^<]*)</span>").Groups[1].Value.Trim();
		}

		[Fact]
		public void DockedTabbedAndNavigatorPanelsRenderWithTheirContent()
		{
			string html = site.Get("UI/Panels.aspx");

			string[] buttons = { "Mail", "Calendar", "Contacts" };
			for (int i = 0; i < buttons.Length; i++)
				Assert.Matches("<td [^>]*id=\"DockMT" + i + "\"[^>]*><span[^>]*>" + buttons[i] + "</span></td>", html);
			foreach (string tab in new[] { "First tab", "Second tab" })
				Assert.Contains("<span style=\"white-space:nowrap;\">" + tab + "</span>", html);
			Assert.Contains(">Details</td>", html);
			foreach (string panel in new[] { "Mail", "Calendar", "Contacts", "Details", "First tab" })
				Assert.Contains("<p class=\"content\">Content of " + panel + "</p>", html);
			Assert.Equal("Details open; selected tab: First tab.", Status(html));
		}

		[Fact]
		public void ClosedPanelAndSelectedTabKeepTheirStateOverPostbacks()
		{
			string html = site.Get("UI/Panels.aspx");
			html = site.Post("UI/Panels.aspx", html, "ToggleDetails", "Close Details");
			Assert.Equal("Details closed; selected tab: First tab.", Status(html));
			Assert.DoesNotContain("Content of Details", html);
			html = site.Post("UI/Panels.aspx", html, "SelectSecond", "Select Second tab");
			html = site.Post("UI/Panels.aspx", html, "Refresh", "Post back");
			Assert.Equal("Details closed; selected tab: Second tab.", Status(html));
			Assert.Contains("Content of Second tab", html);
		}

		// What the client script posts: the tab group's status (selected tab 1, tab 0 closed) in the
		// manager's field, and the selection event as the postback argument.
		[Fact]
		public void TheClientsPostedPanelStatusAndSelectionEventApply()
		{
			string html = site.Get("UI/Panels.aspx");
			html = site.Post("UI/Panels.aspx", html, "Dock_EventParams", "MC_pDock11,1,0");
			Assert.Equal("SelectedPanelChanged: Second tab. Details open; selected tab: Second tab.", Status(html));
			html = site.Post("UI/Panels.aspx", html, "Refresh", "Post back");
			Assert.Equal("Details open; selected tab: Second tab.", Status(html));
			Assert.DoesNotContain(">First tab<", html);

			html = site.Get("UI/Panels.aspx");
			html = site.Post("UI/Panels.aspx", html, "__EVENTTARGET", "Dock", "__EVENTARGUMENT", "SelectedPanelChanged:MC_pDock11:MC_pDock111");
			Assert.Equal("SelectedPanelChanged: Second tab. Details open; selected tab: Second tab.", Status(html));
		}

		[Fact]
		public void LayoutsAreKeptAndLoaded()
		{
			string html = site.Get("UI/Panels.aspx");
			html = site.Post("UI/Panels.aspx", html, "SelectSecond", "Select Second tab");
			html = site.Post("UI/Panels.aspx", html, "ToggleDetails", "Close Details");
			html = site.Post("UI/Panels.aspx", html, "KeepLayout", "GetLayout");
			html = site.Post("UI/Panels.aspx", html, "SaveFile", "SaveLayoutFile");
			html = site.Post("UI/Panels.aspx", html, "SelectFirst", "Select First tab");
			html = site.Post("UI/Panels.aspx", html, "ToggleDetails", "Open Details");
			Assert.Equal("Details open; selected tab: First tab.", Status(html));
			html = site.Post("UI/Panels.aspx", html, "RestoreLayout", "LoadLayout");
			Assert.Equal("Layout loaded. Details closed; selected tab: Second tab.", Status(html));
			Assert.Contains("Content of Second tab", html);
			html = site.Post("UI/Panels.aspx", html, "SelectFirst", "Select First tab");
			html = site.Post("UI/Panels.aspx", html, "ToggleDetails", "Open Details");
			html = site.Post("UI/Panels.aspx", html, "LoadFile", "LoadLayoutFile");
			Assert.Equal("Layout file loaded. Details closed; selected tab: Second tab.", Status(html));
			html = site.Post("UI/Panels.aspx", html, "Refresh", "Post back");
			Assert.Equal("Details closed; selected tab: Second tab.", Status(html));
			Assert.Contains("Content of Second tab", html);
		}
	}
}
