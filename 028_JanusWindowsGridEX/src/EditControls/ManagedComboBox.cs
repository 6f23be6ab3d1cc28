/*
 * An owner-drawn, combo-like control with no edit box. OnPaint draws the frame and a 10-pixel
 * button through comboControlStyle, then the formatted text of the selected item. A left click
 * builds a ContextMenu with one entry per item and a check on the current one. Choosing an entry
 * sets SelectedIndex from the entry's position. That raises SelectedIndexChanged and repaints. The
 * hot and pressed flags follow the mouse and only affect how the frame and button are drawn.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;

namespace Janus.Windows.GridEX.EditControls
{
	internal class ManagedComboBox : System.Windows.Forms.Control, IBackColor
	{
		/// <summary>
		/// Style object that renders the frame and drop button in OnPaint.
		/// </summary>
		ControlStyle comboControlStyle;
		object[] comboItems;
		EventHandler selectedIndexChanged;
		bool hot;
		bool pressed;
		/// <summary>
		/// Position in comboItems; -1 means nothing is selected.
		/// </summary>
		int selectedIndex;
		bool focusIndicator;
		ContextMenu popupMenu;

		
		public ControlStyle ComboControlStyle
		{
			get { return comboControlStyle; }
		}


		Pen IBackColor.BorderPen
		{
			get { return System.Drawing.SystemPens.ControlDark; }
		}

		void IBackColor.InvalidateRenderer()
		{
			this.Invalidate();
		}

		public object[] Items
		{
			get { return this.comboItems; }
			set
			{
				// The index is kept in range for the new array. Example: index 5 with a 3-item
				// array becomes 2. Index -1 with an empty array first becomes 0, then 0 > -1 moves
				// it back to -1. A null array always gives -1.
				this.comboItems = value;
				this.Invalidate();

				if (this.selectedIndex == -1)
					this.selectedIndex = 0;
				
				if (this.comboItems != null)
				{
					if (this.selectedIndex > this.comboItems.Length - 1)
						this.selectedIndex = this.comboItems.Length - 1;
				}
				else
					this.selectedIndex = -1;
			}
		}

		public int SelectedIndex
		{
			get { return this.selectedIndex; }
			set
			{
                if (this.selectedIndex < -1 || (this.comboItems != null && this.selectedIndex > this.comboItems.Length - 1))
                    throw new ArgumentOutOfRangeException();

				// Nothing is raised or repainted when the same index is assigned again.
				if (this.selectedIndex != value)
				{
					this.selectedIndex = value;
					OnSelectedIndexChanged(EventArgs.Empty);
					this.Invalidate();
				}
			}
		}

		public event EventHandler SelectedIndexChanged
		{
			add { this.selectedIndexChanged += value; }
			remove { this.selectedIndexChanged -= value; }
		}

		protected virtual void OnSelectedIndexChanged(EventArgs e)
		{
			if (this.selectedIndexChanged != null)
				selectedIndexChanged(this, e);
		}

		public object SelectedItem
		{
			// Returns null for index -1; otherwise the item at the stored index.
			get { return this.selectedIndex == -1 ? null : this.comboItems[this.selectedIndex]; }
			set
			{
				// Null clears the selection. Otherwise the first item that Formatter.Compare
				// reports equal is selected. If no item matches, the selection is left unchanged.
				if (value == null)
				{
					this.SelectedIndex = -1;
					return;
				}

				if (this.comboItems != null)
				{
					for (int i = 0; i < this.comboItems.Length; i++)
					{
						if (Janus.Windows.GridEX.Internal.Formatter.Compare(this.comboItems[i], value, null, true) == 0)
						{
							this.SelectedIndex = i;
							return;
						}
					}
				}
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			this.comboControlStyle.RenderFrame
				(e.Graphics, this.ClientRectangle, 
				this.hot,
				this.pressed);

			Rectangle buttonRectangle = this.ClientRectangle;
			// The button occupies the rightmost 10 pixels at full height; for a width of 100 it
			// spans x 90 to 100.
			Rectangle rectangle = new Rectangle( buttonRectangle.Right - 10, buttonRectangle.Top, 10, buttonRectangle.Height );
			this.comboControlStyle.RenderButton(e.Graphics, rectangle, 1,
				this.pressed, this.hot, this.Enabled);
			
			// The text area is shrunk 2 pixels on each side and then 6 more in width; for a width
			// of 100 it starts at x 2 and is 90 wide.
			buttonRectangle.Inflate(-2, -2);
			buttonRectangle.Width -= 6;
			if (this.SelectedItem != null)
			{
				Brush foreBrush;
				// Disabled text is drawn in the system gray text colour. The brush and format are
				// created for each paint and disposed at its end.
				if (this.Enabled)
					foreBrush = new SolidBrush( this.ForeColor);
				else
					foreBrush = new SolidBrush(SystemColors.GrayText);
				StringFormat format = new StringFormat();
				format.LineAlignment = StringAlignment.Center;
				format.FormatFlags = StringFormatFlags.NoWrap;
				e.Graphics.DrawString(Janus.Windows.GridEX.Internal.Formatter.FormattedString(this.SelectedItem), this.Font, foreBrush, buttonRectangle, format);
				foreBrush.Dispose();
				format.Dispose();
			}
		}

		public bool FocusIndicator
		{
			get { return this.focusIndicator; }
			set
			{
				this.focusIndicator = value;
				this.Invalidate();
			}
		}

		private bool Hot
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
		private bool Pressed
		{
			get { return this.pressed; }
			set
			{
				if (this.pressed != value)
				{
					this.pressed = value;
					this.Invalidate();
				}
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);

			if (e.Button == MouseButtons.Left)
			{
				// Focus moves to the next control in tab order, if any, before the menu opens.
				Control nextControl = this.GetNextControl(this, true);
				if (nextControl != null)
					nextControl.Focus();

				if (this.comboItems != null)
				{
					// Only the latest menu is kept, so the previous one is disposed here and the
					// last one is released in Dispose.
					if (this.popupMenu != null)
						this.popupMenu.Dispose();
					ContextMenu popup = new ContextMenu();
					this.popupMenu = popup;
					for (int i = 0; i < this.comboItems.Length; i++)
					{
						// Entries are added in item order, so a menu item's Index equals its
						// item's position; OnItemSelected relies on that.
						MenuItem mi = new MenuItem(Janus.Windows.GridEX.Internal.Formatter.FormattedString(this.comboItems[i]), new EventHandler(this.OnItemSelected));
						if (i == this.selectedIndex)
							mi.Checked = true;
						popup.MenuItems.Add(mi);
					}
					// The menu opens just below the control's bottom edge.
					popup.Show(this, new System.Drawing.Point(0, this.Height));
				}
			}
		}

		void OnItemSelected(object sender, EventArgs e)
		{
			this.SelectedIndex = ((MenuItem)sender).Index;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);

			if (e.Button == MouseButtons.Left)
			{
				// While the left button is held, Pressed follows whether the pointer is inside.
				// With no button down, Hot does instead.
				this.Pressed = this.ClientRectangle.Contains(e.X, e.Y);
			}
			else if (e.Button == MouseButtons.None)
			{
				this.Hot = this.ClientRectangle.Contains(e.X, e.Y);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);
			// The pressed look is dropped on any button release.
			if (this.pressed)
				this.Pressed = false;
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave (e);
			this.Hot = false;
		}

		protected override void Dispose(bool disposing)
		{
			// Releases the last popup menu built by OnMouseDown.
			if (disposing && this.popupMenu != null)
			{
				this.popupMenu.Dispose();
				this.popupMenu = null;
			}
			base.Dispose(disposing);
		}

	}
}
