using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Xunit;

namespace Janus.Web.Common.Tests
{
	public class ClientTests
	{
		class EventsControl : Control
		{
			public StateBag Events()
			{
				ViewState["ClientClick"] = "onClick";
				ViewState["ClientBlur"] = "";
				return ViewState;
			}
		}

		[Fact]
		public void ClientEventsListOnlyTheHandledOnes()
		{
			Assert.Equal("'ClientClick':'onClick'", JanusClient.GetClientEventsArray(new EventsControl().Events()));
			Assert.Equal("select()", JanusClient.GetClientEvent("select", null));
			Assert.Equal("select(row,1)", JanusClient.GetClientEvent("select", new[] { "row", "1" }));
		}

		[Fact]
		public void GivenFolderEndsWithASlashAndNoFolderAndNoSectionThrows()
		{
			Assert.Equal("styles/scheme/", JanusClient.GetColorSchemeFolderPath(null, null, "styles/scheme"));
			Assert.Equal("scripts/", JanusClient.GetScriptsFolderPath(null, null, "scripts/"));
			Assert.Throws<HttpException>(() => JanusClient.GetColorSchemeFolderPath(new Label(), null, ""));
			Assert.Throws<HttpException>(() => JanusClient.GetScriptsFolderPath(new Label(), null, ""));
		}
	}
}
