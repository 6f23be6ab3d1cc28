using System;
using Xunit;

namespace Janus.Web.UI.Tests
{
	[Collection("Site")]
	public class CallbackTests
	{
		SiteFixture site;

		public CallbackTests(SiteFixture site)
		{
			this.site = site;
		}

		[Fact]
		public void CallbackRendersTheRegisteredControlsAgain()
		{
			string html = site.Get("UI/Callback.aspx");
			Assert.Contains("<span id=\"Greeting\">Nobody to greet.</span>", html);
			string result = site.Post("UI/Callback.aspx", html, "Name", "Ann", "__CALLBACKID", "Callbacks", "__CALLBACKPARAM", "ControlCallback:0");
			Assert.Contains("<span id=\"Greeting\">Hello, Ann.</span>", result);
			Assert.Contains("<span id=\"Requests\">Rendered by a callback.</span>", result);
			Assert.DoesNotContain("<form", result);
		}

		[Fact]
		public void AScriptingBrowserGetsThePageWithTheCallbackScript()
		{
			string html = site.PostAs("Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1)", "UI/Callback.aspx", site.Get("UI/Callback.aspx"), "Name", "Ann");
			Assert.Contains("generateLoadingImage(\"Callbacks\", ", html);
			Assert.Contains("new CallbackManager(\"Callbacks_CallbackManager;", html);
		}
	}
}
