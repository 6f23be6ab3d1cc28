using System;
using System.Windows.Forms;
using Janus.Windows.UI.Internal;

namespace Janus.Windows.UI.Tab
{
	/// <summary>
	/// Provee acceso a clientes de accessibilidad para la interfaz TabItem
	/// </summary>
	/// 
	[System.ComponentModel.ToolboxItem(false)]
	internal class JNSDC: AccessibleObject
	{
		private TabStripItem tabItem=null;

		/// <summary>
		/// Creates a new Instance of the <see cref="JNSDC"/> class
		/// </summary>
		/// <param name="tabItem">The UITabPage instance</param>
		public JNSDC(TabStripItem tabItem)
		{
			this.tabItem=tabItem;
		}

		/// <summary>
		/// Gets the accessible role of the control.
		/// </summary>
		public override AccessibleRole Role
		{
			get
			{
                // A tab item with a page is reported as a page tab; otherwise the role is
                // SpinButton.
                if (tabItem.TabPage != null) return AccessibleRole.PageTab;
				return AccessibleRole.SpinButton;
			}
		}

		/// <summary>
		/// Gets the accessible current state of the control.
		/// </summary>
		public override AccessibleStates State
		{
			// The state is always Focused, whatever the item's real selection or focus.
			get{ return AccessibleStates.Focused; }
		}

		/// <summary>
		/// Gets the accessible name of the control.
		/// </summary>
		public override string Name
		{
			get
			{
				// With no item, or no control behind it, the name is an empty string and not null.
				if(tabItem!=null && tabItem.TabPage!=null)
				{
                    string t = tabItem.TabPage.Text;
					// Removes every ampersand so that mnemonic markers are not read aloud, e.g.
					// "&File" becomes "File".
					t=t.Replace("&","");
					return t;
				}
				return "";
			}
		}
	}
}
