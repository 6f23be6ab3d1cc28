/*
 * A button area that a ribbon control paints and hit-tests itself (caption buttons, scroll
 * buttons, the help button), and the base of every layout item. areaBounds is the area in the parent
 * control's client coordinates, imageArea the image area inside it, isShown whether it is shown and clickable whether
 * it takes clicks. Hot and Pushed are the mouse states the parent sets while it tracks the mouse;
 * a change repaints the area.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
	internal class ButtonArea
	{
		internal Rectangle areaBounds;
		internal Rectangle imageArea;
		internal bool isShown = true;
		internal bool clickable = true;
		private bool hot;
		private bool pushed;
		private string accessibleName;
		private AccessibleObject accessibilityObject;
		private readonly Control parentControl;

		public ButtonArea(Control parentControl)
		{
			this.parentControl = parentControl;
		}

		public virtual Control ParentControl
		{
			get { return this.parentControl; }
		}

		public virtual bool Hot
		{
			get { return this.hot; }
			set
			{
				if (this.hot != value)
				{
					this.hot = value;
					this.Invalidate();
				}
			}
		}

		public virtual bool Pushed
		{
			get { return this.pushed; }
			set
			{
				if (this.pushed != value)
				{
					this.pushed = value;
					this.Invalidate();
				}
			}
		}

		public virtual void Invalidate()
		{
			Control control = this.ParentControl;
			if (control != null && control.IsHandleCreated && !this.areaBounds.IsEmpty)
				control.Invalidate(this.areaBounds);
		}

		// Draws the hot or pressed background of the area; the parent draws the glyph over it.
		public virtual void Paint(Graphics g, RibbonTextRenderer textRenderer, RibbonColors colorScheme, Font font, Color foreColor, Rectangle clipRectangle)
		{
			if (this.isShown && !this.areaBounds.IsEmpty && (this.Hot || this.Pushed))
				this.DrawButtonBackground(g, this.areaBounds, colorScheme, CommandSizeStyle.Small, this.Hot, false, this.Pushed);
		}

		internal virtual void DrawButtonBackground(Graphics g, Rectangle rect, RibbonColors colorScheme, CommandSizeStyle sizeStyle, bool hot, bool selected, bool pushed)
		{
			if (hot || selected || pushed)
				RibbonFormPainter.a(g, rect, colorScheme, hot || pushed, selected || pushed);
		}

		public virtual string AccessibleName
		{
			get { return this.accessibleName; }
			set { this.accessibleName = value; }
		}

		public virtual string AccessibleDescription
		{
			get { return null; }
		}

		public virtual AccessibleRole AccessibleRole
		{
			get { return AccessibleRole.PushButton; }
		}

		public virtual AccessibleStates AccessibleState
		{
			get
			{
				AccessibleStates state = AccessibleStates.None;
				if (!this.clickable)
					state |= AccessibleStates.Unavailable;
				if (!this.isShown)
					state |= AccessibleStates.Invisible;
				if (this.Hot)
					state |= AccessibleStates.HotTracked;
				if (this.Pushed)
					state |= AccessibleStates.Pressed;
				return state;
			}
		}

		public virtual string DefaultAcction
		{
			get { return "Press"; }
		}

		// Clicks the area as the mouse does: the parent sees a press and a release inside areaBounds.
		public virtual void DoDefaultAction()
		{
			Control control = this.ParentControl;
			if (control == null || !this.clickable || !this.isShown)
				return;
			Point point = new Point(this.areaBounds.X + this.areaBounds.Width / 2, this.areaBounds.Y + this.areaBounds.Height / 2);
			IMouseEventTarget target = control as IMouseEventTarget;
			if (target != null)
			{
				target.InvokeMouseDown(new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
				target.InvokeMouseUp(new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
			}
		}

		public virtual AccessibleObject AccessibilityObject
		{
			get
			{
				if (this.accessibilityObject == null)
					this.accessibilityObject = new ItemAccessibleObject(this);
				return this.accessibilityObject;
			}
		}

		private class ItemAccessibleObject : AccessibleObject
		{
			private readonly ButtonArea item;

			public ItemAccessibleObject(ButtonArea item)
			{
				this.item = item;
			}

			public override string Name
			{
				get { return this.item.AccessibleName; }
				set { this.item.AccessibleName = value; }
			}

			public override string Description
			{
				get { return this.item.AccessibleDescription; }
			}

			public override AccessibleRole Role
			{
				get { return this.item.AccessibleRole; }
			}

			public override AccessibleStates State
			{
				get { return this.item.AccessibleState; }
			}

			public override string DefaultAction
			{
				get { return this.item.DefaultAcction; }
			}

			public override void DoDefaultAction()
			{
				this.item.DoDefaultAction();
			}

			public override Rectangle Bounds
			{
				get
				{
					Control control = this.item.ParentControl;
					return (control != null && control.IsHandleCreated) ? control.RectangleToScreen(this.item.areaBounds) : Rectangle.Empty;
				}
			}

			public override AccessibleObject Parent
			{
				get
				{
					Control control = this.item.ParentControl;
					return control != null ? control.AccessibilityObject : null;
				}
			}
		}
	}
}
