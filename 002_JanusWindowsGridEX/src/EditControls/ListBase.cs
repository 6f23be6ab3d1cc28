/*
 * Shows the selected entry of an object array as owner-drawn text beside a 10-pixel drop-down
 * button, and lets the user pick another entry from a popup menu. A left click rebuilds a
 * ContextMenu from Items and checks the current index. Choosing a menu entry sets SelectedIndex,
 * which raises SelectedIndexChanged and repaints. The hasMouse and hasFocus flags hold hover and
 * pressed state, are set by the mouse handlers and are passed to ControlStyle when drawing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.GridEX;

namespace Janus.Windows.GridEX.EditControls
{
    internal class ListBase : Control, ILightweightControl
	{
		private ControlStyle controlStyle;
		private object[] items;
		/// <summary>
		/// -1 means no selection; the Items setter keeps this within the bounds of the array.
		/// </summary>
		private int selectedIndex = -1;
		private System.EventHandler SelectedIndexChangedEvent;
		private bool hasFocus;
		private bool hasMouse;
		private bool showBorder = false;
		private ContextMenu dropDownMenu;

        /// <summary>
        /// Constructor
        /// </summary>
		public ListBase()
		{
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);

			this.controlStyle = new ControlStyle(this);
			this.controlStyle.DropDownButtonColor = SystemColors.ControlDark;
		}

		public ControlStyle ControlStyle
		{
			get
			{
				return this.controlStyle;
			}
		}

		void ILightweightControl.OnControlStyleChanged()
		{
			this.Invalidate();
		}
		
		/// <summary>
		/// Ignores styleArea and always returns a new default DrawingStyle.
		/// </summary>
		DrawingStyle ILightweightControl.GetDrawingStyle(GridStyleArea styleArea)
		{
			DrawingStyle drawingStyle = new DrawingStyle();
			return drawingStyle;
		}

		Font ILightweightControl.ControlStyleFont
		{
			get
			{
				return this.Font;
			}
		}

		ImageList ILightweightControl.GetImageList()
		{
			return null;
		}

        bool ILightweightControl.IsRightToLeft
        {
            get { return this.RightToLeft == RightToLeft.Yes; }
        }
      
		public object[] Items
		{
			get
			{
				return items;
			}
			set
			{
				items = value;
				this.Invalidate();

				// This writes the field directly, so SelectedIndexChanged is not raised. An unset
				// index moves to 0 and is then clamped to the last entry. For example, index 5
				// with 3 items becomes 2, and an empty array turns 0 into -1.
				if (this.selectedIndex == -1)
					this.selectedIndex = 0;

				if (this.items != null)
				{
					if(this.selectedIndex > this.items.Length - 1)
						this.selectedIndex = this.items.Length - 1;
				}
				else
					this.selectedIndex = -1;
			}
		}

		public int SelectedIndex
		{
			get
			{
				return selectedIndex;
			}
			set
			{
				// -1 always passes this check. While items is null, no upper bound is checked.
				if (value < -1 || this.items != null && value > this.items.Length-1)
					throw new ArgumentOutOfRangeException();

				// Setting the current index again raises no event and causes no repaint.
				if (selectedIndex != value)
				{
					selectedIndex = value;
					OnSelectedIndexChanged(EventArgs.Empty);
					this.Invalidate();
				}
			}
		}

		public event System.EventHandler SelectedIndexChanged
		{
			add
			{
				this.SelectedIndexChangedEvent = (System.EventHandler)Delegate.Combine(this.SelectedIndexChangedEvent, value);
			}
			remove
			{
				this.SelectedIndexChangedEvent = (System.EventHandler)Delegate.Remove(this.SelectedIndexChangedEvent, value);
			}
		}

		protected virtual void OnSelectedIndexChanged(EventArgs e)
		{
			if (this.SelectedIndexChangedEvent != null)
				this.SelectedIndexChangedEvent(this, e);
		}

		public object SelectedItem
		{
			get
			{
				if (this.selectedIndex == -1)
					return null;
				else
					return (object)this.items[this.selectedIndex];
			}
			set
			{
				if (value == null)
					this.SelectedIndex = -1;
				else
				{
					if (items != null)
					{
						// Linear search in which the first item that CompareObjects reports equal
						// wins. With no match, the selection is left unchanged.
						for (int i = 0; i < items.Length; i++)
						{
							if (GridUtils.CompareObjects(items[i], value, null, true) == 0)
							{
								SelectedIndex = i;
								break;
							}
						}
					}
				}
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			this.controlStyle.Draw(e.Graphics, this.ClientRectangle, this.hasMouse, this.hasFocus);

			Rectangle r = this.ClientRectangle;
			// The button covers the rightmost 10 pixels at full height.
			Rectangle dropDownButton = new Rectangle( r.Right - 10, r.Top, 10, r.Height );
			this.controlStyle.DrawButton(e.Graphics, dropDownButton, 1, this.hasFocus, this.hasMouse, this.Enabled);

			r.Inflate(-2, -2);

			// For a 100-pixel-wide client area, the text spans x 2 to 92 after the 2-pixel inset
			// and the 6-pixel trim, while the button starts at x 90.
			r.Width -= 6;

			if (this.SelectedItem != null)
			{
				Brush brush;

				if (this.Enabled)
					brush = new SolidBrush(this.ForeColor);
				else
					brush = new SolidBrush(SystemColors.GrayText);
							
				StringFormat format = new StringFormat();
				format.LineAlignment = StringAlignment.Center;		
				format.FormatFlags = StringFormatFlags.NoWrap;

				e.Graphics.DrawString(GridUtils.ObjectToString(this.SelectedItem), this.Font, brush, r, format);				

				// The brush and format are created on each paint and released here.
				brush.Dispose();
				format.Dispose();
			}
		}

		public bool ShowBorder
		{
			get
			{
				return showBorder;
			}
			set
			{
				showBorder = value;
				this.Invalidate();
			}
		}

		private bool MouseOver
		{
			get
			{
				return hasMouse;
			}
			set
			{
				if (hasMouse != value)
				{
					this.hasMouse = value;
					this.Invalidate();
				}
			}
		}

		private bool FocusTracker
		{
			get
			{
				return this.hasFocus;
			}
			set
			{
				if (this.hasFocus != value)
				{
					this.hasFocus = value;
					this.Invalidate();
				}
			}
		}

        protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);
			if (e.Button == MouseButtons.Left)
			{				
				Control ctrl = this.GetNextControl(this, true);
				if (ctrl != null) GridUtils.CancelEditMouse(ctrl);
					
				if (items != null)
				{	
					// Only the latest menu is held, so the previous one is disposed before it is
					// replaced. Dispose(bool) releases the last one.
					if (this.dropDownMenu != null)
						this.dropDownMenu.Dispose();
					ContextMenu contextMenu = new ContextMenu();
					this.dropDownMenu = contextMenu;
					for (int i = 0; i < items.Length; i++)
					{
						MenuItem item = new MenuItem(GridUtils.ObjectToString(items[i]), new EventHandler(OnMenuItemClick));
						// Marks the current selection in the popup. When selectedIndex is -1,
						// nothing is checked.
						if (i == selectedIndex)
							item.Checked = true;
						contextMenu.MenuItems.Add(item);
					}
					
					// Opens the menu just below the control's bottom-left corner.
					contextMenu.Show(this, new Point(0, this.Height));
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.dropDownMenu != null)
			{
				this.dropDownMenu.Dispose();
				this.dropDownMenu = null;
			}
			base.Dispose(disposing);
		}

		private void OnMenuItemClick(object sender, EventArgs e)
		{
			// Items are added in array order, so a menu item's Index equals its position in items.
			this.SelectedIndex = ((MenuItem)sender).Index;
		}

        protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);

			// While the left button is held, hasFocus follows whether the pointer is inside, which
			// draws the pressed look. OnMouseUp clears it. With no button held, only the hover
			// state changes.
			if (e.Button == MouseButtons.Left)
				this.FocusTracker = this.ClientRectangle.Contains(e.X, e.Y);
			else if (e.Button == MouseButtons.None)
				this.MouseOver = this.ClientRectangle.Contains(e.X, e.Y);
		}

        protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);
			if (this.hasFocus)
				this.FocusTracker = false;
		}

        protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave (e);

			this.MouseOver = false;
		}
	}
}
