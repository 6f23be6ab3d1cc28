/*
 * A custom-painted control that shows one value from an object array and lets the user pick
 * another from a context menu that opens below it on a left click. Items, SelectedIndex and
 * SelectedItem all share the selectedIndex field, where -1 means nothing is selected. Mouse events
 * keep the hot and pressed flags current, and each change repaints the control through the ButtonVisualStyle
 * renderer. A menu click writes its position back through SelectedIndex, which raises
 * SelectedIndexChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;

using Janus.Web.GridEX.Designer.Internal;
namespace Janus.Web.GridEX.Designer.EditControls
{

	internal class DropDownSelector : Control, IButtonVisualStyleOwner
	{
		private ButtonVisualStyle renderer;

		public DropDownSelector()
		{
			// UserPaint, AllPaintingInWmPaint and OptimizedDoubleBuffer send all drawing through
			// OnPaint without flicker, and ResizeRedraw repaints the whole face after a resize.
			this.SetStyle(ControlStyles.UserPaint |
				ControlStyles.ResizeRedraw |
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.OptimizedDoubleBuffer, true);
			this.renderer = new ButtonVisualStyle(this);
		}

		public ButtonVisualStyle Renderer
		{
			get
			{
				return this.renderer;
			}
		}

		/// <summary>
		/// SystemPens owns this pen, so callers must not dispose it.
		/// </summary>
		Pen IButtonVisualStyleOwner.FlatBorderPen
		{
			get
			{
				return SystemPens.ControlDark;
			}
		}

		void IButtonVisualStyleOwner.OnControlStyleChanged()
		{
			this.Invalidate();
		}

		private object[] items;

		public object[] Items
		{
			get
			{
				return this.items;
			}
			set
			{
				// Replacing the items clamps the selection but raises no SelectedIndexChanged. For
				// example, three items with index 5 give index 2. An empty array turns -1 into 0
				// and then into -1. Null gives -1.
				this.items = value;
				this.Invalidate();
				if (this.selectedIndex == -1)
				{
					this.selectedIndex = 0;
				}
				if (this.items != null)
				{
					if (this.selectedIndex > this.items.Length - 1)
					{
						this.selectedIndex = this.items.Length - 1;
						return;
					}
				}
				else
				{
					this.selectedIndex = -1;
				}
			}
		}

		private int selectedIndex = -1;

		public int SelectedIndex
		{
			get
			{
				return this.selectedIndex;
			}
			set
			{
				if (value < -1 || (this.items != null && value > this.items.Length - 1))
				{
					throw new ArgumentOutOfRangeException();
				}
				// Only a real change raises the event and repaints, so assigning the current index
				// does nothing.
				if (this.selectedIndex != value)
				{
					this.selectedIndex = value;
					this.OnSelectedIndexChanged(EventArgs.Empty);
					this.Invalidate();
				}
			}
		}

		public event EventHandler SelectedIndexChanged;

		protected virtual void OnSelectedIndexChanged(EventArgs e)
		{
			if (this.SelectedIndexChanged != null)
			{
				this.SelectedIndexChanged(this, e);
			}
		}

		public object SelectedItem
		{
			get
			{
				if (this.selectedIndex == -1)
				{
					return null;
				}
				return this.items[this.selectedIndex];
			}
			set
			{
				// Null clears the selection without an event or a repaint. If no item matches, the
				// selection is left as it was.
				if (value == null)
				{
					this.selectedIndex = -1;
					return;
				}
				if (this.items != null)
				{
					for (int i = 0; i < this.items.Length; i++)
					{
						// The first item for which JNSAC.a returns zero wins, so duplicates
						// resolve to the lowest index.
						if (PaintHelper.CompareValues(this.items[i], value, (IComparer)null, true) == 0)
						{
							this.selectedIndex = i;
							return;
						}
					}
				}
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			this.renderer.DrawBackground(e.Graphics, this.ClientRectangle, this.hot, this.pressed);
			Rectangle clientRectangle = this.ClientRectangle;
			// This is the 10-pixel strip at the right edge. For a 100x20 client area it spans x 90
			// to 100.
			Rectangle rect = new Rectangle(clientRectangle.Right - 10, clientRectangle.Top, 10, clientRectangle.Height);
			this.renderer.DrawVerticalArrow(e.Graphics, rect, 1, this.pressed, this.hot, this.Enabled);
			// The text area is inset by 2 on each side and then loses 6 more in width. A 100x20
			// area becomes 90x16 at (2,2). Text is centered vertically and does not wrap.
			clientRectangle.Inflate(-2, -2);
			clientRectangle.Width -= 6;
			if (this.SelectedItem != null)
			{
				Brush brush;
				if (this.Enabled)
				{
					brush = new SolidBrush(this.ForeColor);
				}
				else
				{
					brush = new SolidBrush(SystemColors.GrayText);
				}
				StringFormat stringFormat = new StringFormat();
				stringFormat.LineAlignment = StringAlignment.Center;
				stringFormat.FormatFlags = StringFormatFlags.NoWrap;
				e.Graphics.DrawString(this.SelectedItem.ToString(), this.Font, brush, clientRectangle, stringFormat);
				brush.Dispose();
				stringFormat.Dispose();
			}
		}

		private bool isActive;

		public bool IsActive
		{
			get
			{
				return this.isActive;
			}
			set
			{
				this.isActive = value;
				this.Invalidate();
			}
		}

		private bool hot;

		private bool Hot
		{
			get
			{
				return this.hot;
			}
			set
			{
				if (this.hot != value)
				{
					this.hot = value;
					this.Invalidate();
				}
			}
		}

		private bool pressed;

		private bool Pressed
		{
			get
			{
				return this.pressed;
			}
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
			base.OnMouseDown(e);
			if (e.Button == MouseButtons.Left)
			{
				// Focus moves to the next control in tab order, so a click does not leave focus
				// here.
				Control nextControl = this.GetNextControl(this, true);
				if (nextControl != null)
				{
					nextControl.Focus();
				}
				if (this.items != null)
				{
					// The menu is rebuilt on every click and items are added in order. Each
					// MenuItem.Index therefore equals its position in items, which menuItem_Click
					// relies on. Null items show no menu.
					ContextMenu contextMenu = new ContextMenu();
					for (int i = 0; i < this.items.Length; i++)
					{
						MenuItem menuItem = new MenuItem(this.items[i].ToString(), new EventHandler(this.menuItem_Click));
						if (i == this.selectedIndex)
						{
							menuItem.Checked = true;
						}
						contextMenu.MenuItems.Add(menuItem);
					}
					contextMenu.Show(this, new Point(0, this.Height));
				}
			}
		}

		private void menuItem_Click(object sender, EventArgs e)
		{
			// The selection goes through the SelectedIndex setter, so SelectedIndexChanged fires.
			this.SelectedIndex = ((MenuItem)sender).Index;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			// While the left button is held, pressed follows whether the pointer is inside. With
			// no button down, hot tracks hovering. Other buttons change nothing.
			if (e.Button == MouseButtons.Left)
			{
				this.Pressed = this.ClientRectangle.Contains(e.X, e.Y);
				return;
			}
			if (e.Button == MouseButtons.None)
			{
				this.Hot = this.ClientRectangle.Contains(e.X, e.Y);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (this.pressed)
			{
				this.Pressed = false;
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			// Leaving clears only hot. Pressed stays set until the mouse button is released.
			this.Hot = false;
		}
	}
}
