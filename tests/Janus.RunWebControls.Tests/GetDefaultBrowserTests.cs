using Janus.RunWebControls;
using Microsoft.Win32;
using Xunit;

namespace Janus.RunWebControls.Tests
{
	public class GetDefaultBrowserTests
	{
		[Fact]
		public void BrowserPathIsUnquotedAndCutAfterExe()
		{
			using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(@"HTTP\shell\open\command"))
			{
				key.SetValue(null, "\"C:\\Apps\\Browser.EXE\" -- \"%1\"");
			}
			Assert.Equal("c:\\apps\\browser.exe", MyWebServer.GetDefaultBrowser());
		}
	}
}
