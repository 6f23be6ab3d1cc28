// One element of a UITab's strip: the tab of a page, or one of the scroll and close buttons (which
// have no page). It carries the bounds the layout gives it and its hover, pressed, enabled and
// visible states.
using System;
using System.Drawing;
using Janus.Windows.UI.Internal;

namespace Janus.Windows.UI.Tab
{
	internal class TabElement : TabLayoutItem
	{
		private bool _hover;
		private bool _pressed;
		private bool _enabled = true;
		private bool _visible = true;
		private System.Windows.Forms.AccessibleObject _accessibilityObject;

		internal TabElement(UITab owner, UITabPage page, TabStripAlignment alignment)
			: base(page != null ? page.Text : "", page, alignment)
		{
			this.OwnerControl = owner;
		}

		/// <summary>
		/// A tab is selected while its page is the control's selected page; a button while it is
		/// pressed.
		/// </summary>
		internal System.Windows.Forms.AccessibleObject AccessibilityObject
		{
			get
			{
				if (_accessibilityObject == null)
					_accessibilityObject = new TabItemAccessibleObject(this);
				return _accessibilityObject;
			}
		}

		internal bool IsSelected()
		{
			if (this.TabPage != null)
			{
				UITab owner = this.OwnerControl as UITab;
				return owner != null && owner.selectedTab == this.TabPage;
			}
			return _pressed;
		}

		internal bool IsHover()
		{
			return _hover;
		}

		internal bool IsEnabled()
		{
			return _enabled && (this.TabPage == null || this.TabPage.Enabled);
		}

		/// <summary>
		/// False for a tab scrolled out of the single-line strip.
		/// </summary>
		internal bool IsVisible()
		{
			return _visible;
		}

		internal void SetVisible(bool visible)
		{
			_visible = visible;
		}

		internal void SetHoverState(bool hover)
		{
			if (_hover != hover)
			{
				_hover = hover;
				Invalidate();
			}
		}

		internal void SetEnabled(bool enabled)
		{
			if (_enabled != enabled)
			{
				_enabled = enabled;
				Invalidate();
			}
		}

		/// <summary>
		/// Shows a button pressed or released.
		/// </summary>
		internal void UpdateButtonStyle(bool pressed)
		{
			if (_pressed != pressed)
			{
				_pressed = pressed;
				Invalidate();
			}
		}

		/// <summary>
		/// Hit test of the element; with useShape an Office 2003 tab is tested by its slanted shape.
		/// </summary>
		internal bool IsPointInButton(int x, int y, bool useShape)
		{
			return this.HitTest(x, y, useShape);
		}

		private void Invalidate()
		{
			if (this.OwnerControl != null && !this.Bounds.IsEmpty)
				this.OwnerControl.Invalidate(Rectangle.Inflate(this.Bounds, 2, 2));
		}
	}
}
