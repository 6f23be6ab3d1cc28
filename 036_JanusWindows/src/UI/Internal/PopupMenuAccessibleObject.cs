/*
 * Exposes a popup menu to accessibility clients as a read-only menu popup whose children are the
 * accessible objects of the entries in its ams collection.
 */
using System;
using System.Windows.Forms;

namespace Janus.Windows.UI.Internal
{
	internal class PopupMenuAccessibleObject : Control.ControlAccessibleObject
	{
		private JNSAU popupMenu;

		public PopupMenuAccessibleObject(JNSAU puMenu) : base(puMenu)
		{
			this.popupMenu = puMenu;
		}

		public override AccessibleRole Role => AccessibleRole.MenuPopup;

		public override AccessibleStates State => AccessibleStates.ReadOnly;

		public override int GetChildCount()
		{
			return this.popupMenu.ams.Count;
		}

		public override AccessibleObject GetChild(int index)
		{
			if (index >= 0 && index < this.popupMenu.ams.Count)
			{
				return ((ControlItem) this.popupMenu.ams.a(index)).a();
			}
			// An out-of-range index returns the menu's own accessible object instead of null.
			return this.popupMenu.AccessibilityObject;
		}
	}
}
