using System;
using System.IO;
using System.Linq;
using Act.Framework;
using Act.Framework.Contacts;
using Act.Framework.CustomEntities;
using Act.Web.Framework;
using Act.Web.Framework.Core;
using Act.Web.Framework.Core.Layouts;
using Gallanex.Web.Toolkit;
using Xunit;

namespace Gallanex.Web.Toolkit.Tests
{
	public class InitTests : IDisposable
	{
		private readonly string _root = Path.Combine(Path.GetTempPath(), "gallanex-init-" + Guid.NewGuid().ToString("N"));
		private readonly SessionManager _session;

		public InitTests()
		{
			Directory.CreateDirectory(_root);
			ActFramework framework = new ActFramework(Path.Combine(_root, "wg"));
			Contact me = new Contact { FullName = "Ann Smith" };
			framework.Contacts.Add(me);
			framework.CustomEntities.Add(new CustomEntityDescriptor("ORDERS", "Orders", TableEntityParentEntity.PERSON | TableEntityParentEntity.GROUP));
			framework.CustomEntities.Add(new CustomEntityDescriptor("GALLANEX_RELATION", "Relations", TableEntityParentEntity.PERSON));
			_session = new SessionManager(framework, "/crm/") { CurrentContactID = me.ID.ToString() };
		}

		public void Dispose()
		{
			Directory.Delete(_root, true);
		}

		private string[] Tabs(LayoutType layout)
		{
			return _session.LayoutTabs.GetTabs(_session, layout).Select(t => t.Caption + " " + t.Url).ToArray();
		}

		// The plug-in names the users file with "\" separators: File.Exists looks for that name, and XmlReader reads it
		// as a URI, where "\" is a separator; on Linux the file is written under both names (one, with MONO_IOMAP).
		private void WriteUsersFile(int appMode)
		{
			string xml = "<NewDataSet><Table><UserID>" + _session.CurrentContactID + "</UserID><AppMode>" + appMode + "</AppMode></Table></NewDataSet>";
			string wg = _session.Framework.SupplementalFileManager.Workgroup.Path;
			Directory.CreateDirectory(Path.Combine(wg, "Gallanex", "Impact", "Users"));
			File.WriteAllText(wg + "\\Gallanex\\Impact\\Users\\Users.Admin.XML", xml);
			File.WriteAllText(Path.Combine(wg, "Gallanex", "Impact", "Users", "Users.Admin.XML"), xml);
		}

		[Fact]
		public void WithoutUsersFileEachCustomTableGetsATabInItsParentsLayoutsAndANavBarItem()
		{
			new WebToolkitPlugin().Init(_session);

			Assert.Equal(new[] { "Orders /crm/Plugins/GallanexCustomTableTab.aspx?tbl=ORDERS&type=Single" }, Tabs(LayoutType.PersonTabsLayoutControl));
			Assert.Equal(new[] { "Orders /crm/Plugins/GallanexCustomTableTab.aspx?tbl=ORDERS&type=Single" }, Tabs(LayoutType.GroupTabsLayoutControl));
			CustomItem item = Assert.Single(_session.NavBar.GetItems(_session));
			Assert.Equal("GallanexNavORDERS", item.Id);
			Assert.Equal("SaveAndNavigate(\"/crm/Plugins/GallanexCustomTableTab.aspx?tbl=ORDERS&type=All\")", item.Url);
		}

		[Fact]
		public void UsersAppModeDecidesTheTabs()
		{
			WriteUsersFile(2);
			new WebToolkitPlugin().Init(_session);
			Assert.Single(Tabs(LayoutType.PersonTabsLayoutControl));
			Assert.Single(Tabs(LayoutType.GroupTabsLayoutControl));
			Assert.Empty(Tabs(LayoutType.OrganizationTabsLayoutControl));
			Assert.Single(_session.NavBar.GetItems(_session));

			SessionManager bypassed = new SessionManager(_session.Framework, "/crm/") { CurrentContactID = _session.CurrentContactID };
			WriteUsersFile(0);
			new WebToolkitPlugin().Init(bypassed);
			Assert.Empty(bypassed.LayoutTabs.GetTabs(bypassed, LayoutType.PersonTabsLayoutControl));
			Assert.Empty(bypassed.NavBar.GetItems(bypassed));

			// runtime mode without the user's own file: no tabs
			SessionManager runtime = new SessionManager(_session.Framework, "/crm/") { CurrentContactID = _session.CurrentContactID };
			WriteUsersFile(1);
			new WebToolkitPlugin().Init(runtime);
			Assert.Empty(runtime.LayoutTabs.GetTabs(runtime, LayoutType.PersonTabsLayoutControl));
		}
	}
}
