/*
 * An owner-drawn control shows one selected value from an object array, and a left click opens a
 * context menu beneath it for choosing another. A ScrollBarStyle paints the background and the
 * arrow. The mouse handlers flip the hot and pressed flags that OnPaint passes to that style.
 * Items and SelectedItem write the index field directly, while SelectedIndex raises
 * SelectedIndexChanged and repaints. Each left click builds a fresh menu and disposes the one
 * before it, and the last menu is disposed along with the control.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Janus.Windows.TimeLine.Design
{
    /// <summary>
    /// Hidden from the toolbox. Implementing IFlatBorderControl supplies a border pen and turns a
    /// style change into a repaint.
    /// </summary>
    [ToolboxItem(false)]
    internal class DropDownSelector : Control, IFlatBorderControl
    {
        private ScrollBarStyle scrollBarStyle;

        private object[] items;

        private bool highlighted;

        private int selectedIndex;

        private bool hot;

        private bool pressed;

        /// <summary>
        /// The menu built by the most recent left click. It is held so it can be disposed before
        /// the next click replaces it, or when the control itself is disposed.
        /// </summary>
        private ContextMenu lastContextMenu;

        public event EventHandler SelectedIndexChanged;

        protected override void Dispose(bool disposing)
        {
            // Only the managed disposal path releases the menu. Clearing the field keeps a second
            // Dispose from touching it again.
            if (disposing && this.lastContextMenu != null)
            {
                this.lastContextMenu.Dispose();
                this.lastContextMenu = null;
            }
            base.Dispose(disposing);
        }

        public DropDownSelector()
        {
            // -1 means nothing is selected. The Items setter turns it into 0 once an array is
            // assigned.
            this.selectedIndex = -1;
            // UserPaint with double buffering lets OnPaint draw everything without flicker.
            // ResizeRedraw repaints after a resize, so the arrow strip follows the right edge.
            base.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            this.scrollBarStyle = new ScrollBarStyle();
        }

        public ScrollBarStyle Style
        {
            get
            {
                return this.scrollBarStyle;
            }
        }

        Pen IFlatBorderControl.FlatBorderPen
        {
            get
            {
                return SystemPens.ControlDark;
            }
        }

        void IFlatBorderControl.OnControlStyleChanged()
        {
            base.Invalidate();
        }

        public object[] Items
        {
            get
            {
                return this.items;
            }
            set
            {
                // Adjusts the index in place without raising SelectedIndexChanged. With index -1,
                // assigning 3 items gives 0. With index 4, assigning 2 items clamps it to 1.
                // Assigning an empty array goes from -1 to 0 and then clamps to Length - 1, which
                // is -1. Assigning null resets it to -1.
                this.items = value;
                base.Invalidate();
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

        public int SelectedIndex
        {
            get
            {
                return this.selectedIndex;
            }
            set
            {
                if (this.selectedIndex < -1 || (this.items != null && this.selectedIndex > this.items.Length - 1))
                {
                    throw new ArgumentOutOfRangeException();
                }
                // Setting the same index again does nothing, so the event fires only on a real
                // change. The repaint follows the event handlers.
                if (this.selectedIndex != value)
                {
                    this.selectedIndex = value;
                    this.OnSelectedIndexChanged(EventArgs.Empty);
                    base.Invalidate();
                }
            }
        }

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
                // -1 yields null. Any other index reads straight from the items array.
                if (this.selectedIndex == -1)
                {
                    return null;
                }
                return this.items[this.selectedIndex];
            }
            set
            {
                // Null clears the selection. Otherwise the first item that TimeLineHelper.Compare
                // reports as equal (0) is selected. When nothing matches, the old index stays.
                // Either way the field is written directly, so no event is raised and no repaint
                // is requested.
                if (value == null)
                {
                    this.selectedIndex = -1;
                    return;
                }
                if (this.items != null)
                {
                    for (int i = 0; i < this.items.Length; i++)
                    {
                        if (TimeLineHelper.Compare(this.items[i], value, null) == 0)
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
            // The hover background is painted first, so the arrow and the text are drawn over it.
            this.scrollBarStyle.PaintHover(e.Graphics, base.ClientRectangle, this.hot, this.pressed);
            Rectangle clientRectangle = base.ClientRectangle;
            // A 10-pixel-wide strip along the right edge holds the arrow button.
            Rectangle rectangle = new Rectangle(clientRectangle.Right - 10, clientRectangle.Top, 10, clientRectangle.Height);
            this.scrollBarStyle.PaintArrowButton(e.Graphics, rectangle, 1, this.Enabled, this.pressed, true);
            // The text area is inset 2 pixels on each side and then made 6 pixels narrower. A
            // 100x20 client gives a 90x16 text area starting at (2, 2).
            clientRectangle.Inflate(-2, -2);
            clientRectangle.Width -= 6;
            if (this.SelectedItem != null)
            {
                Brush brush;
                // Disabled controls draw the text in the system gray-text color.
                if (this.Enabled)
                {
                    brush = new SolidBrush(this.ForeColor);
                }
                else
                {
                    brush = new SolidBrush(SystemColors.GrayText);
                }
                // The text is centred vertically and kept on one line. The brush and the format
                // are created per paint and disposed right after drawing.
                StringFormat format = new StringFormat();
                format.LineAlignment = StringAlignment.Center;
                format.FormatFlags = StringFormatFlags.NoWrap;
                e.Graphics.DrawString(this.SelectedItem.ToString(), this.Font, brush, clientRectangle, format);
                brush.Dispose();
                format.Dispose();
            }
        }

        public bool Highlighted
        {
            get
            {
                return this.highlighted;
            }
            set
            {
                this.highlighted = value;
                base.Invalidate();
            }
        }

        private bool IsHot
        {
            get
            {
                return this.hot;
            }
            // Only a real change triggers a repaint, so repeated mouse moves within the same state
            // cost nothing.
            set
            {
                if (this.hot != value)
                {
                    this.hot = value;
                    base.Invalidate();
                }
            }
        }

        private bool IsPressed
        {
            get
            {
                return this.pressed;
            }
            // Same rule as IsHot: the control is invalidated only when the pressed state flips.
            set
            {
                if (this.pressed != value)
                {
                    this.pressed = value;
                    base.Invalidate();
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                // Focus is handed to whatever GetNextControl(this, true) returns, if anything,
                // before the menu opens.
                Control nextControl = this.GetNextControl(this, true);
                if (nextControl != null)
                {
                    nextControl.Focus();
                }
                if (this.items != null)
                {
                    // Disposes the previous click's menu before the field is pointed at the new
                    // one.
                    if (this.lastContextMenu != null)
                    {
                        this.lastContextMenu.Dispose();
                    }
                    ContextMenu contextMenu = new ContextMenu();
                    this.lastContextMenu = contextMenu;
                    for (int i = 0; i < this.items.Length; i++)
                    {
                        // Items are added in array order, so each menu item's Index equals its
                        // array position, which MenuItem_Click relies on. The current selection is
                        // shown checked.
                        MenuItem menuItem = new MenuItem(this.items[i].ToString(), new EventHandler(this.MenuItem_Click));
                        if (i == this.selectedIndex)
                        {
                            menuItem.Checked = true;
                        }
                        contextMenu.MenuItems.Add(menuItem);
                    }
                    // The menu is shown at the bottom-left corner, directly under the control.
                    contextMenu.Show(this, new Point(0, this.Height));
                }
            }
        }

        private void MenuItem_Click(object sender, EventArgs e)
        {
            // The assignment goes through SelectedIndex rather than the field, so picking a
            // different item raises SelectedIndexChanged and repaints.
            this.SelectedIndex = ((MenuItem)sender).Index;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // While the left button is held, pressed follows whether the pointer is inside the
            // client area. With no button held, hot tracks it instead.
            if (e.Button == MouseButtons.Left)
            {
                this.IsPressed = base.ClientRectangle.Contains(e.X, e.Y);
                return;
            }
            if (e.Button == MouseButtons.None)
            {
                this.IsHot = base.ClientRectangle.Contains(e.X, e.Y);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Releasing any button clears the pressed look.
            if (this.pressed)
            {
                this.IsPressed = false;
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // Leaving the control always drops the hot look, even if the last move event was
            // inside.
            this.IsHot = false;
        }
    }
}
