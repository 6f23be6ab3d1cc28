using System.Drawing;
using Janus.Windows.Common;
using Janus.Windows.UI.CommandBars;

namespace Janus.Windows.UI.Internal
{
	// What the menu's owners read of it: its Office colours (its owner's), its direction, whether it is a
	// bar's main menu, the item it dropped from and a command's row; as a drop target of dragged commands it
	// answers through its own drag-handle test (c), end of feedback (c) and item lookup (d); a collapsing
	// command closes its submenu.
	internal partial class PopupMenuControl
	{
		OfficeColorScheme IPopupMenuOwner.OfficeColorScheme
		{
			get { return owner.OfficeColorScheme; }
		}

		Color IPopupMenuOwner.OfficeCustomColor
		{
			get { return owner.OfficeCustomColor; }
		}

		bool ICommandDropTarget.b(int x, int y) { return c(x, y); }

		void ICommandDropTarget.f(Point screen) { c(screen); }

		CommandItem ICommandDropTarget.g(Point screen) { return d(screen); }
	
		// A command that collapses closes the submenu it opened, at whatever depth it is open.
		internal void HandleCommandCollapsed(UICommand command)
		{
			if (ChildMenu == null)
				return;
			if (ChildMenu.parentItem != null && ChildMenu.parentItem.Command == command)
				ChildMenu = null;
			else
				ChildMenu.HandleCommandCollapsed(command);
		}

		// The designer's open menu closes the submenu of a command that collapses.
		internal void OnOpenerCmdCollapsedIfVisible(UICommand command)
		{
			if (Visible)
				HandleCommandCollapsed(command);
		}

		// A context menu's settings as its UIContextMenu shows it: the item selected at once (popupIndex, -1
		// for none), how it was dropped, that it is a context menu (no item it drops from) and whether it
		// activates itself (no form of the application is active); a bar's popups are placed at screen points.
		internal int popupIndex = -1;
		internal int ShowDropped;
		internal bool IsContextMenu;
		internal bool UseActivate;
		internal bool UseScreenCoordinates;

		// A context menu dropped from a control (a button's drop-down) is placed as a bar's menu dropped from
		// its item: below the control, or above it when there is more room there. Given the control's bottom
		// left and size, it answers the control's top left, the point the menu is then opened at.
		private Size ownerSize = Size.Empty;

		internal Point DropFrom(Point bottomLeft, Size owner)
		{
			ownerSize = owner;
			byh = true;
			return new Point(bottomLeft.X, bottomLeft.Y - owner.Height);
		}

		// The customize dialog lets a press through over an open menu (one of its manager's popup forms) that
		// holds an item under the screen point.
		internal PopupMenuControl GetPopupControl() { return this; }
		internal bool HitTest(Point screen)
		{
			Point client = PointToClient(screen);
			return a(client.X, client.Y) != null;
		}

		// True for a menu that drops down below its item (from a horizontal bar), false for one that
		// opens beside it.
		internal bool Horizontal
		{
			get { return byh; }
			set { byh = value; }
		}

		// The first menu dropped from a bar's item, which joins the bar along one edge.
		internal bool IsMainMenu
		{
			get { return owner is UICommandBar && parentItem != null; }
		}

		// The bar or menu item this menu dropped from.
		internal CommandItem ActiveElement
		{
			get { return parentItem; }
		}

		// The bounds of the command's row in the menu; empty when the command is not in it.
		internal Rectangle GetElementRectangle(UICommand command)
		{
			CommandItem item = items.a(command);
			return item != null ? item.Bounds : Rectangle.Empty;
		}
}
}
