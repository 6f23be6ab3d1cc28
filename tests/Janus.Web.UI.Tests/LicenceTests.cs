using System;
using System.Reflection;
using System.Threading;
using System.Web.UI.WebControls;
using Xunit;

namespace Janus.Web.UI.Tests
{
	[Collection("Site")]
	public class LicenceTests
	{
		SiteFixture site;

		public LicenceTests(SiteFixture site)
		{
			this.site = site;
		}

		// With no key the licence is a trial one that is not loaded: the managers write the notice into the
		// page in the seconds of the minute that are a multiple of 15, in a script block after a window.onerror guard.
		static void WaitForSecond(int remainder)
		{
			while (DateTime.Now.Second % 15 != remainder || DateTime.Now.Millisecond > 500)
				Thread.Sleep(50);
		}

		[Fact]
		public void TrialNoticeIsWrittenIntoThePagesAsTheCodeWritesIt()
		{
			MethodInfo notice = typeof(Janus.Web.UI.Dock.UIPanelManager).Assembly.GetType("Janus.Web.UI.Internal.JNSA")
				.GetMethod("a", new[] { typeof(WebControl), typeof(string), typeof(string) });
			string guard = "if(typeof(window.onerror)==\"undefined\"){function window.onerror(msg){return msg;}}";
			string block = guard + (string)notice.Invoke(null, new object[] { new Label(), "UBPBO", "" });

			site.Get("UI/Panels.aspx");
			site.Get("UI/Commands.aspx");
			WaitForSecond(0);
			string panels = site.Get("UI/Panels.aspx"), commands = site.Get("UI/Commands.aspx");
			Assert.Contains(block, panels);
			Assert.Contains(block, commands);
			WaitForSecond(2);
			Assert.DoesNotContain(guard, site.Get("UI/Panels.aspx"));
		}
	}
}
