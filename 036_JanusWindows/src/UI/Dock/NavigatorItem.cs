// One button of an Outlook-style panel group (a panel's large or small button, the navigation bar, the
// settings button, the grab bar); it
// keeps its bounds and state and asks its owner to repaint it when the state changes.
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI.Dock.Internal;

namespace Janus.Windows.UI.Dock
{
	internal class NavigatorItem
	{
		private IPanelButtonOwner owner;
		private UIPanelBase panel;
		private bool hot;
		private bool pushed;
		private bool selected;
		internal Rectangle Rectangle;
		internal NavigatorItemType ItemType = NavigatorItemType.Button;
		internal bool Enabled = true;
		internal int PictureIndex = -1;
		internal string Text;
		internal AccessibleRole AccessibleRole = AccessibleRole.PushButton;
		internal string Name;

		internal NavigatorItem(IPanelButtonOwner owner, UIPanelBase panel)
		{
			this.owner = owner;
			this.panel = panel;
		}

		internal NavigatorItem(IPanelButtonOwner owner, UIPanelBase panel, AccessibleRole role)
			: this(owner, panel)
		{
			this.AccessibleRole = role;
		}

		internal NavigatorItem(IPanelButtonOwner owner, UIPanelBase panel, AccessibleRole role, string name)
			: this(owner, panel, role)
		{
			this.Name = name;
		}

		internal UIPanelBase Panel
		{
			get { return panel; }
		}

		internal bool Hot
		{
			get { return hot; }
		}

		internal bool Pushed
		{
			get { return pushed; }
		}

		internal bool Selected
		{
			get { return selected; }
			set
			{
				if (selected != value)
				{
					selected = value;
					Invalidate();
				}
			}
		}

		internal void SetHot(bool value)
		{
			if (hot != value)
			{
				hot = value;
				Invalidate();
			}
		}

		internal void SetPushed(bool value)
		{
			if (pushed != value)
			{
				pushed = value;
				Invalidate();
			}
		}

		private void Invalidate()
		{
			if (owner != null)
				owner.Invalidate(this);
		}
	}
}
