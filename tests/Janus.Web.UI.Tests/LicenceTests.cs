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

		// The page rendered wholly within such a second (a request on a loaded machine can run into the next
		// second: it is then asked for again in the next such second).
		string GetInSecond(string page, int remainder)
		{
			for (int attempt = 0; ; attempt++)
			{
				WaitForSecond(remainder);
				int second = DateTime.Now.Second;
				string html = site.Get(page);
				if ((second % 15 == remainder && DateTime.Now.Second == second) || attempt == 3)
					return html;
			}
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
			Assert.Contains(block, GetInSecond("UI/Panels.aspx", 0));
			Assert.Contains(block, GetInSecond("UI/Commands.aspx", 0));
			Assert.DoesNotContain(guard, GetInSecond("UI/Panels.aspx", 2));
		}
	}
}
