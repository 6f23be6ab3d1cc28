using System;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using System.Web.UI;
using Janus.Web.UI.CommandBars;
using Xunit;

namespace Janus.Web.UI.Tests
{
	[Collection("Site")]
	public class CommandTests
	{
		SiteFixture site;

		public CommandTests(SiteFixture site)
		{
			this.site = site;
		}

		static string Status(string html)
		{
			return Regex.Match(html, "<span id=\"Status\">([^<]*)</span>").Groups[1].Value.Trim();
		}

		[Fact]
		public void MenuToolbarAndContextMenuRender()
		{
			string html = site.Get("UI/Commands.aspx");

			foreach (string command in new[] { "File", "Save", "Bold" })
				Assert.Matches("<td [^>]*id=\"SGBarsG[01]S[01]\"[^>]*>\\s*<span[^>]*>" + command + "</span>", html);
			foreach (string command in new[] { "New", "Open", "Cut", "Copy", "Paste" })
				Assert.Matches("<td [^>]*>" + command + "</td>", html);
			Assert.DoesNotContain(">Edit<", html);
			Assert.Equal("Toolbar shown; Bold unchecked.", Status(html));
		}

		[Fact]
		public void PostedCommandRaisesCommandClickAndToggleStateIsKept()
		{
			string html = site.Get("UI/Commands.aspx");
			html = site.Post("UI/Commands.aspx", html, "__EVENTTARGET", "Bars", "__EVENTARGUMENT", "CommandClick:Save");
			Assert.Equal("CommandClick: Save. Toolbar shown; Bold unchecked.", Status(html));
			html = site.Post("UI/Commands.aspx", html, "__EVENTTARGET", "Bars", "__EVENTARGUMENT", "CommandClick:Cut", "Bars_UIVSState", "Bold,1");
			Assert.Equal("CommandClick: Cut. Toolbar shown; Bold checked.", Status(html));
			html = site.Post("UI/Commands.aspx", html, "Refresh", "Post back");
			Assert.Equal("Toolbar shown; Bold checked.", Status(html));
		}

		[Fact]
		public void LayoutsAreKeptAndLoaded()
		{
			string html = site.Get("UI/Commands.aspx");
			html = site.Post("UI/Commands.aspx", html, "KeepLayout", "GetLayout");
			html = site.Post("UI/Commands.aspx", html, "SaveFile", "SaveLayoutFile");
			html = site.Post("UI/Commands.aspx", html, "ToggleToolbar", "Hide toolbar");
			Assert.Equal("Toolbar hidden; Bold unchecked.", Status(html));
			Assert.DoesNotContain(">Save</span>", html);
			html = site.Post("UI/Commands.aspx", html, "RestoreLayout", "LoadLayout");
			Assert.Equal("Layout loaded. Toolbar shown; Bold unchecked.", Status(html));
			html = site.Post("UI/Commands.aspx", html, "ToggleToolbar", "Hide toolbar");
			html = site.Post("UI/Commands.aspx", html, "LoadFile", "LoadLayoutFile");
			Assert.Equal("Layout file loaded. Toolbar shown; Bold unchecked.", Status(html));
			Assert.Contains(">Save</span>", html);
		}

		[Fact]
		public void ClearedLayoutsLeaveTheManagerAndCanBeAddedAgain()
		{
			UICommandManager bars = new UICommandManager();
			UICommandBarsLayout layout = new UICommandBarsLayout();
			bars.Layouts.Add(layout);
			bars.CurrentLayout = layout;
			bars.Layouts.Clear();
			Assert.Null(bars.CurrentLayout);
			bars.Layouts.Add(layout);
			Assert.Same(bars.Layouts, layout.LayoutCollection);
		}

		// A postback restores the current layout's name before the page adds its layouts again.
		[Fact]
		public void APostBackWithALayoutNameAndNoLayoutsYetLoads()
		{
			UICommandManager bars = new UICommandManager();
			bars.CurrentLayout = bars.GetLayout();
			Assert.False(((IPostBackDataHandler)bars).LoadPostData(bars.UniqueID, new NameValueCollection()));
		}
	}
}
