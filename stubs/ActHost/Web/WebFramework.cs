// Stand-in for the CRM host's web application: a user's session (its framework, the records on view), the registries where a
// plug-in adds its tabs and navigation-bar items, and the base page that hands a plug-in page its session.
using System.Collections.Generic;
using Act.Framework;
using Act.Web.Framework.Core;
using Act.Web.Framework.Core.Layouts;

namespace Act.Web.Framework
{
	public interface IWebPlugin
	{
		void Init(ACTSessionManager session);
	}

	public delegate bool CustomTabProvider(ACTSessionManager session, ref string tabName, ref string tabURL);

	public delegate bool CustomNavBarItemProvider(ACTSessionManager session, out string id, out string action, out string cssclass, out string imgUrl, out string width, out string height, out string caption);

	/// <summary>The record of one kind that a user's session has on view.</summary>
	public class CurrentRecord
	{
		public string CurrentID { get; set; }
	}

	public class CompanySession : CurrentRecord
	{
		public string CurrentCompanyID { get { return CurrentID; } }
	}

	public class GroupSession : CurrentRecord
	{
		public string CurrentGroupID { get { return CurrentID; } }
	}

	public class OpportunitySession : CurrentRecord
	{
		public string CurrentOpportunityID { get { return CurrentID; } }
	}

	public class ACTSessionManager
	{
		public ACTSessionManager(ActFramework framework, string appPath)
		{
			Framework = framework;
			AppPath = appPath;
		}

		public ActFramework Framework { get; }

		/// <summary>The web application's path, ending with a slash.</summary>
		public string AppPath { get; }

		/// <summary>The ID of the contact on view.</summary>
		public string CurrentContactID { get; set; }

		public CompanySession Companies { get; } = new CompanySession();

		public GroupSession Groups { get; } = new GroupSession();

		public OpportunitySession Opportunities { get; } = new OpportunitySession();

		public LayoutTabRegistry LayoutTabs { get; } = new LayoutTabRegistry();

		public NavBarRegistry NavBar { get; } = new NavBarRegistry();
	}

	/// <summary>A tab or navigation-bar item as a provider gave it.</summary>
	public class CustomItem
	{
		public string Id;
		public string Caption;
		public string Url;
		public string ImageUrl;
	}

	public class LayoutTabRegistry
	{
		private readonly List<KeyValuePair<LayoutType, CustomTabProvider>> _providers = new List<KeyValuePair<LayoutType, CustomTabProvider>>();

		public void AddCustomTabProvider(LayoutType layout, CustomTabProvider provider)
		{
			_providers.Add(new KeyValuePair<LayoutType, CustomTabProvider>(layout, provider));
		}

		/// <summary>The custom tabs of one layout, asked of their providers as the host lists them.</summary>
		public List<CustomItem> GetTabs(ACTSessionManager session, LayoutType layout)
		{
			List<CustomItem> tabs = new List<CustomItem>();
			foreach (KeyValuePair<LayoutType, CustomTabProvider> provider in _providers)
			{
				string name = null;
				string url = null;
				if (provider.Key == layout && provider.Value(session, ref name, ref url))
					tabs.Add(new CustomItem { Caption = name, Url = url });
			}
			return tabs;
		}
	}

	public class NavBarRegistry
	{
		private readonly List<CustomNavBarItemProvider> _providers = new List<CustomNavBarItemProvider>();

		public void AddCustomNavBarItemProvider(CustomNavBarItemProvider provider)
		{
			_providers.Add(provider);
		}

		/// <summary>The custom navigation-bar items, asked of their providers as the host lists them.</summary>
		public List<CustomItem> GetItems(ACTSessionManager session)
		{
			List<CustomItem> items = new List<CustomItem>();
			foreach (CustomNavBarItemProvider provider in _providers)
			{
				string id, action, cssclass, imgUrl, width, height, caption;
				if (provider(session, out id, out action, out cssclass, out imgUrl, out width, out height, out caption))
					items.Add(new CustomItem { Id = id, Caption = caption, Url = action, ImageUrl = imgUrl });
			}
			return items;
		}
	}

	/// <summary>The base of the host's pages: it hands a page the session of its user.</summary>
	public class Page : System.Web.UI.Page
	{
		public ACTSessionManager ACTSessionManager
		{
			get { return SessionManager.Current; }
		}
	}
}

namespace Act.Web.Framework.Core
{
	public class SessionManager : ACTSessionManager
	{
		public SessionManager(ActFramework framework, string appPath) : base(framework, appPath)
		{
		}

		/// <summary>The session the host serves its pages in.</summary>
		public static SessionManager Current { get; set; }

		/// <summary>The view on show, such as "ContactDetail" or "CompanyDetail".</summary>
		public string CurrentView { get; set; }
	}
}

namespace Act.Web.Framework.Core.Layouts
{
	public enum LayoutType
	{
		PersonTabsLayoutControl,
		OrganizationTabsLayoutControl,
		GroupTabsLayoutControl,
		OpportunityTabsLayoutControl
	}
}
