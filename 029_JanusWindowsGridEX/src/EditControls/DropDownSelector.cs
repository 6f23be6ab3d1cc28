/*
 * A button-like control that shows one object from an item array and lets the user pick another
 * from a popup menu. Selection is kept as an index into the array: the Items, SelectedIndex and
 * SelectedItem properties all read or change that one index, and a change made through
 * SelectedIndex raises SelectedIndexChanged and repaints. Mouse handlers keep the hot and pressed
 * flags that OnPaint uses to draw the button, arrow and current item's text. A left click rebuilds
 * the popup menu from the current items, and a menu click maps the clicked entry's position back
 * to SelectedIndex.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Janus.Windows.GridEX.EditControls
{
    [ToolboxItem(false)]
    internal class DropDownSelector : Control, IControlStyleOwner
    {
        private ControlStyle style;
        /// <summary>
        /// -1 means nothing is selected; any other value is a position in items.
        /// </summary>
        private int selectedIndex = -1;
        private object[] items;
        private bool highlighted;
        private bool hot;
        private bool pressed;
        /// <summary>
        /// The menu from the latest left click, kept so it can be disposed when the next click
        /// replaces it or when the control is disposed.
        /// </summary>
        private ContextMenu popupMenu;

        public event EventHandler SelectedIndexChanged;

        public DropDownSelector() : base()
        {
            this.SetStyle(ControlStyles.UserPaint |
                ControlStyles.ResizeRedraw |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer, true);
            // The style object is passed this control as its owner through the IControlStyleOwner
            // members below.
            this.style = new ControlStyle(this);
        }

        public ControlStyle ControlStyle
        {
            get { return this.style; }
        }
        void IControlStyleOwner.OnControlStyleChanged()
        {
            // Any style change repaints the whole control.
            this.Invalidate();
        }
        DrawingStyle IControlStyleOwner.GetDrawingStyle(GridStyleArea styleArea)
        {
            // The same drawing style is returned for every area, whatever styleArea is passed.
            return new DrawingStyle(null, true);
        }
        System.Drawing.Font IControlStyleOwner.ControlStyleFont
        {
            get { return this.Font; }
        }
        ImageList IControlStyleOwner.GetImageList()
        {
            return null;
        }
        bool IControlStyleOwner.IsRightToLeft
        {
            get { return this.RightToLeft == RightToLeft.Yes; }
        }

        public object[] Items
        {
            get { return this.items; }
            // Setting Items changes the index directly, without raising SelectedIndexChanged. An
            // index of -1 first becomes 0 and is then clamped to the last position; with an empty
            // array, Length - 1 is -1, so the index ends at -1 again.
            set
            {
                this.items = value;
                this.Invalidate();

                if (this.selectedIndex == -1)
                    this.selectedIndex = 0;
                if (this.items != null)
                {
                    if (this.selectedIndex > this.items.Length - 1)
                        this.selectedIndex = this.items.Length - 1;
                }
                else this.selectedIndex = -1;
            }
        }
        public int SelectedIndex
        {
            get { return this.selectedIndex; }
            set
            {
                if (this.selectedIndex < -1 || (this.items != null && this.selectedIndex > this.items.Length - 1))
                {
                    throw new ArgumentOutOfRangeException();
                }
                // Setting the current value again does nothing, so neither the event nor a repaint
                // fires.
                if (this.selectedIndex != value)
                {
                    this.selectedIndex = value;
                    this.OnSelectedIndexChanged(EventArgs.Empty);
                    this.Invalidate();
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
                // With the index at -1 this returns null without touching items, so it works when
                // items is null.
                if (this.selectedIndex == -1)
                    return null;
                return this.items[this.selectedIndex];
            }
            set
            {
                // A null value clears the selection through SelectedIndex, so the event still
                // fires if something was selected.
                if (value == null)
                {
                    this.SelectedIndex = -1;
                    return;
                }
                if (this.items != null)
                {
                    // The first item whose comparison with value returns zero is selected. If no
                    // item matches, or items is null, the selection stays as it was.
                    for (int i = 0; i < this.items.Length; i++)
                    {
                        if (Internal.JNSCK.CompareValues(this.items[i], value, null, true) == 0)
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
            this.style.DrawButton(e.Graphics, this.ClientRectangle, this.hot, this.pressed);
            Rectangle clientRectangle = this.ClientRectangle;
            // The arrow gets a fixed 10-pixel strip on the right edge, at full height.
            Rectangle arrowBounds = new Rectangle(clientRectangle.Right - 10, clientRectangle.Top, 10, clientRectangle.Height);
            this.style.DrawArrow(e.Graphics, arrowBounds, 1, this.pressed, base.Enabled);
            // The text area is shrunk by 2 pixels on every side and then narrowed by 6 more. For a
            // 100 by 20 client area this gives a rectangle at (2, 2) that is 90 by 16.
            clientRectangle.Inflate(-2, -2);
            clientRectangle.Width -= 6;
            if (this.SelectedItem != null)
            {
                System.Drawing.Color textColor;
                if (Enabled)
                    textColor = this.ForeColor;
                else
                    textColor = SystemColors.GrayText;
                // The text renderer is created for each paint and disposed right after drawing.
                Internal.TextFormat textRenderer = new Internal.TextFormat(true);
                textRenderer.DrawText(e.Graphics, Internal.JNSCK.ToStringOrEmpty(this.SelectedItem), clientRectangle,
                     this.Font, textColor);
                textRenderer.Dispose();
            }
        }

        [Browsable(false)]
        public bool Highlighted
        {
            get { return highlighted; }
            set
            {
                highlighted = value;
                this.Invalidate();
            }
        }
        private bool Hot
        {
            get { return hot; }
            set
            {
                // Repaints only on a real change, so mouse moves that keep the same state do not
                // redraw.
                if (this.hot != value)
                {
                    this.hot = value;
                    this.Invalidate();
                }
            }
        }
        private bool Pressed
        {
            get { return pressed; }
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
                // Focus moves to the next control in tab order before the menu opens.
                Control nextControl = this.GetNextControl(this, true);
                if (nextControl != null)
                {
                    Internal.JNSCK.FocusControl(nextControl);
                }
                if (this.items != null)
                {
                    // The previous menu is disposed before it is replaced, so only one menu is
                    // held at a time.
                    if (this.popupMenu != null)
                        this.popupMenu.Dispose();
                    ContextMenu menu = new ContextMenu();
                    this.popupMenu = menu;
                    for (int i = 0; i < this.items.Length; i++)
                    {
                        MenuItem item = new MenuItem(Internal.JNSCK.ToStringOrEmpty(this.items[i]), new EventHandler(this.MenuItem_Click));
                        if (i == this.selectedIndex)
                        {
                            item.Checked = true;
                        }
                        menu.MenuItems.Add(item);
                    }
                    // The menu opens just below the control, at its left edge.
                    menu.Show(this, new Point(0, base.Height));
                }
            }
        }
        private void MenuItem_Click(object sender, EventArgs e)
        {
            // Items are added to the menu in array order, so a menu item's Index is the same as
            // its position in items.
            this.SelectedIndex = ((System.Windows.Forms.MenuItem)sender).Index;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // While the left button is held, pressed tracks whether the pointer is inside the
            // control. With no button down, hot tracks it instead.
            if (e.Button == MouseButtons.Left)
                this.Pressed = base.ClientRectangle.Contains(e.X, e.Y);
            else if (e.Button == MouseButtons.None)
                this.Hot = base.ClientRectangle.Contains(e.X, e.Y);
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (this.pressed)
                this.Pressed = false;
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this.Hot = false;
        }

        protected override void Dispose(bool disposing)
        {
            // The popup menu is disposed only on an explicit dispose, and then cleared.
            if (disposing && this.popupMenu != null)
            {
                this.popupMenu.Dispose();
                this.popupMenu = null;
            }
            base.Dispose(disposing);
        }
    }
}
