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
		public TabItemAccessibleObject(TabElement tabItem)
		{
			this.tabItem = tabItem;
		}
		public override AccessibleRole Role
		{
			get
			{
				if(tabItem.TabPage != null)
					return AccessibleRole.PageTab;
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
