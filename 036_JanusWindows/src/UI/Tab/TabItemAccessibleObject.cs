/*
 * Exposes one tab to accessibility clients. The tab comes either from a TabElement or from a
 * docking panel's tab. The role and name are read from whichever source was set, and the name
 * drops ampersand mnemonic markers.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Janus.Windows.UI.Internal;

namespace Janus.Windows.UI.Tab
{
	internal class TabItemAccessibleObject : AccessibleObject
	{
		private TabElement tabItem;
		// The panel of a docking group's tab, when the object stands for one.
		private Janus.Windows.UI.Dock.UIPanelBase panel;
		public TabItemAccessibleObject(TabElement tabItem)
		{
			this.tabItem = tabItem;
		}
		public TabItemAccessibleObject(Janus.Windows.UI.Dock.Internal.TabItem panelTab)
		{
			this.panel = panelTab.Panel;
		}
		public override AccessibleRole Role
		{
			get
			{
				if(panel != null || tabItem.TabPage != null)
					return AccessibleRole.PageTab;
				// A tab element with no TabPage reports SpinButton rather than PageTab.
				return AccessibleRole.SpinButton;
			}
		}
		public override AccessibleStates State
		{
			get
			{
				return AccessibleStates.Focused;
			}
		}
		public override string Name
		{
			get
			{
				// The docking panel takes precedence. If neither source gives a page, the name is
				// an empty string.
				if (panel != null)
					return panel.Text.Replace("&", "");
				if (tabItem != null && tabItem.TabPage != null)
				{
					string name = tabItem.TabPage.Text;
					name = name.Replace( "&", "");
					return name;
				}
				return "";
			}
		}
	}
}
