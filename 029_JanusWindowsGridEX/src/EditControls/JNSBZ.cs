/*
 * A borderless popup form shows a list of values as a grid with a check column and can paint OK
 * and Cancel buttons under it, then tells its owner how it was closed. The constructor builds the
 * grid: for a value-list collection it creates a bound grid with a selector column and an
 * image-and-text column, and for a drop-down it hosts that drop-down grid directly. ShowDropDown
 * runs DisplayDropDown to size the grid, widens it for the buttons, places the form next to the
 * given screen bounds, hooks grid events, shows the form and focuses the grid. HideDropDown
 * unhooks those events and reports whether the choice was cancelled. Mouse handlers keep the hot
 * and pressed button state that OnPaint draws, and Enter, Escape, deactivation and the buttons all
 * close the list through HideDropDown.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Security.Permissions;
using Janus.Windows.Common;
using Janus.Data;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.EditControls
{
    internal class JNSBZ : System.Windows.Forms.Form
    {
        /// <summary>
        /// Captions painted on the two buttons. GetMinDropWidth measures them to decide how wide
        /// the buttons are.
        /// </summary>
        internal string okText = BDDQ_1.ciu("ᒸᒴ");
        internal string cancelText = BDDQ_1.ciu("ᒬᓊᓗᓌᓎᓕ");

        private ILookUpTable lookUpTable;
        private GridEX grid;
        /// <summary>
        /// Screen rectangle of the editor the list drops from. ShowDropDown stores it, and the
        /// ShowButtons setter, DisplayDropDown and UpdateClientSize read it again later.
        /// </summary>
        private Rectangle dropBounds;
        /// <summary>
        /// The buttons are painted rectangles, not child controls. CreateButtons rebuilds them and
        /// they stay null until it has run once.
        /// </summary>
        private LayoutItem okButton;
        private LayoutItem cancelButton;
        private bool showButtons = true;
        /// <summary>
        /// A BindingContext owned by this form, so the hosted grid does not use the one it would
        /// otherwise inherit from a parent.
        /// </summary>
        private BindingContext bindingContext = new BindingContext();
        /// <summary>
        /// When set, ShowDropDown makes the popup topmost and shows it owned by this form.
        /// </summary>
        internal Form ownerForm;
        private IDropListOwner dropDownOwner;
        /// <summary>
        /// Set by GetMinDropWidth and read by CreateButtons, so the measuring step must run before
        /// the buttons are laid out.
        /// </summary>
        private int buttonWidth;
        private ControlStyle controlStyle;
        private LayoutItem mouseOverButton;
        private LayoutItem mouseDownButton;
        /// <summary>
        /// True while HideDropDown runs, so the deactivation caused by Hide() does not call
        /// HideDropDown again.
        /// </summary>
        private bool hiding;
        private bool themed = true;
        /// <summary>
        /// The image list is applied only after CreateLayout, because grid stays null for any
        /// lookup type other than the two handled there.
        /// </summary>
        internal JNSBZ(ILookUpTable lookUpTable, ImageList imageList)
            : base()
        {
            Size = new Size(100, 100);
            this.lookUpTable = lookUpTable;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;

            CreateLayout();
            if (grid != null)
            {
                grid.ImageList = imageList;
            }
            // Double buffering keeps the painted background and buttons from flickering when they
            // are invalidated on hover and press.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>
        /// A null value is never stored. A substitute from BDDQ_1.ciu is kept instead, so painting
        /// and measuring always get a string.
        /// </summary>
        internal string OkText { get { return okText; } set { if (value == null) okText = BDDQ_1.ciu(""); else okText = value; } }
        /// <summary>
        /// Changing this while the list is visible re-runs ShowDropDown with the last bounds, so
        /// the height and the buttons are worked out again.
        /// </summary>
        internal bool ShowButtons { get { return showButtons; } set { if (showButtons != value) { showButtons = value; if (Visible) { ShowDropDown(dropBounds); } } } }
        internal string CancelText { get { return cancelText; } set { if (value == null) cancelText = BDDQ_1.ciu(""); else cancelText = value; } }
        /// <summary>
        /// Despite its name, this holds the IDropListOwner that HideDropDown notifies, not a form.
        /// </summary>
        internal IDropListOwner Form { get { return dropDownOwner; } set { dropDownOwner = value; } }
        /// <summary>
        /// Only the two known lookup types produce a grid. For anything else grid stays null, and
        /// ShowDropDown, SetCheckedRows and SetTheme then do nothing.
        /// </summary>
        private void CreateLayout()
        {
            if (lookUpTable is GridEXValueListItemCollection)
            {
                grid = new GridEX();
                grid.BorderStyle = Janus.Windows.GridEX.BorderStyle.Flat;
                grid.xc = true;
                grid.Parent = this;
                grid.RootTable = new GridEXTable();
                grid.GroupByBoxVisible = false;
                grid.ColumnHeaders = InheritableBoolean.False;
                // Fixed 16-pixel selector column that holds the check boxes. Grid_Click toggles
                // rows only when this column is clicked.
                GridEXColumn column = grid.RootTable.Columns.Add(BDDQ_1.ciu("ᒼᓎᓕᓎᓌᓝᓘᓛ"));
                column.ActAsSelector = true;
                column.Selectable = false;
                column.Width = 16;
                column.AllowSize = false;
                // The name of this column is looked up again in Grid_FormattingRow and
                // DisplayDropDown, so those strings must match.
                column = grid.RootTable.Columns.Add(BDDQ_1.ciu("ᒽᓎᓡᓝ"), ColumnType.ImageAndText);
                column.Selectable = false;
                grid.GridLines = GridLines.None;
                grid.FormattingRow += new RowLoadEventHandler(Grid_FormattingRow);
                grid.DataSource = (GridEXValueListItemCollection)lookUpTable;
                grid.FocusStyle = FocusStyle.None;
                // Enter and Escape are left unhandled by the grid, so they reach this form's
                // ProcessDialogKey and close the list.
                grid.EnterKeyBehavior = EnterKeyBehavior.None;
                grid.AcceptsEscape = false;
                // The focused cell takes the selection colours, so the current row looks the same
                // as the other selected rows.
                grid.FocusCellFormatStyle.BackColor = grid.SelectedFormatStyle.BackColor;
                grid.FocusCellFormatStyle.ForeColor = grid.SelectedFormatStyle.ForeColor;
            }
            else if (lookUpTable is GridEXDropDown)
            {
                // The drop-down is used as the grid itself. DisplayDropDown parents it to this
                // form and HideDropDown detaches it again.
                grid = (GridEX)lookUpTable;
            }
            if (grid != null)
            {
                grid.BindingContext = bindingContext;
            }
        }

        private void Grid_FormattingRow(object obj, RowLoadEventArgs e)
        {
            GridEXValueListItem valueListItem = (GridEXValueListItem)e.Row.DataRow;
            if (valueListItem != null)
            {
                // An item's own Image takes precedence. Otherwise its ImageIndex points into the
                // ImageList given to the constructor.
                if (valueListItem.Image != null)
                {
                    e.Row.Cells[BDDQ_1.ciu("ᒽᓎᓡᓝ")].Image = valueListItem.Image;
                }
                else
                {
                    e.Row.Cells[BDDQ_1.ciu("ᒽᓎᓡᓝ")].ImageIndex = valueListItem.ImageIndex;
                }
            }
        }

        /// <summary>
        /// Font height plus 8 pixels of padding. For example, a 13-pixel font gives 21-pixel
        /// buttons.
        /// </summary>
        private int GetButtonHeight()
        {
            return Font.Height + 8;
        }

        /// <summary>
        /// Both buttons get the wider caption width plus 8, with a floor of 60. For example,
        /// caption widths of 20 and 40 give 28 and 48, both below 60, so buttonWidth is 60 and the
        /// method returns 60*2+12+4 = 136. It stores buttonWidth as a side effect.
        /// </summary>
        private int GetMinDropWidth()
        {
            Graphics g = CreateGraphics();

            int w, widthText;
            SizeF s = g.MeasureString(okText, Font);
            w = (int)(s.Width) + 8;

            widthText = (int)(g.MeasureString(cancelText, Font).Width) + 8;
            if (w < widthText)
            {
                w = widthText;
            }
            if (w < 60)
            {
                w = 60;
            }
            buttonWidth = w;
            g.Dispose();
            return buttonWidth * 2 + 12 + 4;
        }

        /// <summary>
        /// The pair is centred with an 8-pixel gap and sits 6 pixels above the bottom edge. For
        /// example, with a form width of 200 and buttonWidth 60 the pair is 128 wide, OK starts at
        /// x 36 and Cancel at 104. The layout items have no row or column and serve only as paint
        /// and hit-test rectangles.
        /// </summary>
        private void CreateButtons()
        {
            if (!showButtons)
            {
                return;
            }

            int h = GetButtonHeight();
            int w = buttonWidth * 2 + 8;

            Rectangle r = new Rectangle((Width - w) / 2, ClientRectangle.Bottom - h - 6, buttonWidth, h);
            LayoutItem layoutButton = new LayoutItem(LayoutItemType.CellColumnButton, (ILayoutRow)null, (GridEXColumn)null, r);
            layoutButton.ButtonStyle = ButtonStyle.TextButton;
            okButton = layoutButton;

            r = new Rectangle((Width - w) / 2 + buttonWidth + 8, ClientRectangle.Bottom - h - 6, buttonWidth, h);
            layoutButton = new LayoutItem(LayoutItemType.CellColumnButton, (ILayoutRow)null, (GridEXColumn)null, r);
            layoutButton.ButtonStyle = ButtonStyle.TextButton;
            cancelButton = layoutButton;
        }

        /// <summary>
        /// Converts checked rows back into values. Value-list rows yield the item's Value, and
        /// drop-down rows pass their data to the drop-down's c method. With no checked rows the
        /// result is an empty array, not null.
        /// </summary>
        internal object[] GetCheckedRows()
        {
            GridEXRow[] rs = grid.GetCheckedRows();
            if (rs != null && rs.Length > 0)
            {
                object[] os = new object[rs.Length];
                for (int i = 0; i < rs.Length; i++)
                {
                    GridEXRow r = rs[i];
                    if (lookUpTable is GridEXValueListItemCollection)
                    {
                        GridEXValueListItem item = (GridEXValueListItem)r.DataRow;
                        os[i] = item.Value;
                    }
                    else if (lookUpTable is GridEXDropDown)
                    {
                        GridEXDropDown dropDown = (GridEXDropDown)lookUpTable;
                        os[i] = dropDown.c(r.DataRow);
                    }
                }
                return os;
            }
            return new object[0];
        }

        /// <summary>
        /// Every check is cleared first, so passing anything that is not an IList, null included,
        /// leaves all rows unchecked. Values with no matching item or row are skipped, and
        /// duplicate values just check the same row again.
        /// </summary>
        internal void SetCheckedRows(object o)
        {
            if (grid == null)
            {
                return;
            }

            grid.UnCheckAllRecords();
            if (o is System.Collections.IList)
            {
                System.Collections.IList list = (System.Collections.IList)o;
                foreach (object value in list)
                {
                    IJanusValueItem item = lookUpTable.GetItemFromValue(value);
                    if (item != null)
                    {
                        GridEXRow r = grid.GetRow((object)item.DataRow);
                        if (r != null)
                        {
                            r.IsChecked = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The flag is stored even without a grid. With a grid it switches between all themed areas
        /// and none.
        /// </summary>
        internal bool Themed { get { return themed; } set { themed = value; if (grid != null) { if (themed) { grid.ThemedAreas = ThemedArea.All; } else { grid.ThemedAreas = ThemedArea.None; } } } }

        internal void SetTheme(VisualStyleManager visualStyleManager, string colorScheme)
        {
            if (grid != null)
            {
                grid.VisualStyleManager = visualStyleManager;
                grid.ColorScheme = colorScheme;
            }
        }

        /// <summary>
        /// Recomputes the height and placement without resizing the grid or showing the form. It
        /// follows the same rules as ShowDropDown, except that the overflow test uses the
        /// virtual-screen bottom.
        /// </summary>
        internal void UpdateClientSize()
        {
            grid.Location = new Point(0, 0);

            // The button strip adds 10 pixels beyond the button height. For example, 21 + 10 = 31
            // pixels are added under the grid, or none when buttons are hidden.
            int buttonHeight = GetButtonHeight() + 10;
            if (!showButtons)
            {
                buttonHeight = 0;
            }

            this.Height = grid.Height + buttonHeight;

            CreateButtons();

            // The list opens 1 pixel below the editor. The right edge is clamped first and then
            // the left edge, so the left edge wins when the form is wider than the screen.
            Point location = new Point(dropBounds.X, dropBounds.Bottom + 1);
            if (location.X + Width > SystemInformation.VirtualScreen.Right)
            {
                location.X = SystemInformation.VirtualScreen.Right - Width;
            }
            if (location.X < SystemInformation.VirtualScreen.Left)
            {
                location.X = SystemInformation.VirtualScreen.Left;
            }
            // If the list does not fit below, it opens above when there is more room above. For
            // example, with a screen bottom of 1000, an editor from 700 to 720 and a height of
            // 400, 700 > 280, so Y becomes 300. If it still crosses the top, it is pinned to the
            // top and shrunk. Otherwise it stays below and is shrunk to the 280 pixels left.
            if (location.Y + Height > SystemInformation.VirtualScreen.Bottom)
            {
                if (dropBounds.Y > SystemInformation.VirtualScreen.Bottom - dropBounds.Bottom)
                {
                    location.Y = dropBounds.Y - Height;
                    if (location.Y < SystemInformation.VirtualScreen.Top)
                    {
                        location.Y = SystemInformation.VirtualScreen.Top;
                        Height = dropBounds.Y - SystemInformation.VirtualScreen.Top;
                    }
                }
                else
                {
                    Height = SystemInformation.VirtualScreen.Bottom - dropBounds.Bottom;
                }
            }
            Location = location;
        }

        /// <summary>
        /// The order matters. The bounds are stored first because DisplayDropDown reads their
        /// width, and GetMinDropWidth must set buttonWidth before CreateButtons. The form is then
        /// sized, placed and shown before the grid is focused. It returns early without a grid or
        /// when DisplayDropDown rejects the drop-down.
        /// </summary>
        internal void ShowDropDown(Rectangle bounds)
        {
            if (grid == null)
            {
                return;
            }

            dropBounds = bounds;
            if (!DisplayDropDown())
            {
                return;
            }

            grid.Location = new Point(0, 0);

            // If the buttons need more room than the grid, the form widens and the grid is
            // stretched with column auto-resize. Otherwise the form takes the grid's width. The
            // minimum is applied even when buttons are hidden.
            int minWidth = GetMinDropWidth();
            if (minWidth > grid.Width)
            {
                Width = minWidth;
                grid.ColumnAutoResize = true;
                grid.Width = Width;
            }
            else
            {
                Width = grid.Width;
            }
            // The drop-down gets the final grid width through its b method.
            if (grid is GridEXDropDown)
            {
                ((GridEXDropDown)grid).b(grid.Width);
            }

            int buttonHeight = GetButtonHeight() + 10;
            if (!showButtons)
            {
                buttonHeight = 0;
            }

            this.Height = grid.Height + buttonHeight;

            CreateButtons();

            if (grid != null)
            {
                // These handlers are attached on every show and detached in HideDropDown.
                grid.Click += new EventHandler(Grid_Click);
                grid.SizingColumn += new SizingColumnEventHandler(Grid_SizingColumn);
            }

            Point location = new Point(bounds.X, bounds.Bottom + 1);
            if (location.X + Width > SystemInformation.VirtualScreen.Right)
            {
                location.X = SystemInformation.VirtualScreen.Right - Width;
            }
            if (location.X < SystemInformation.VirtualScreen.Left)
            {
                location.X = SystemInformation.VirtualScreen.Left;
            }
            // Here the overflow test uses the working-area bottom, while the fallback positions
            // use the virtual-screen edges.
            if (location.Y + Height > SystemInformation.WorkingArea.Bottom)
            {
                if (bounds.Y > SystemInformation.VirtualScreen.Bottom - bounds.Bottom)
                {
                    location.Y = bounds.Y - Height;
                    if (location.Y < SystemInformation.VirtualScreen.Top)
                    {
                        location.Y = SystemInformation.VirtualScreen.Top;
                        Height = bounds.Y - SystemInformation.VirtualScreen.Top;
                    }
                }
                else
                {
                    Height = SystemInformation.VirtualScreen.Bottom - bounds.Bottom;
                }
            }
            Location = location;

            // With an owner form, the popup is made topmost and shown owned by it, and DoEvents
            // processes pending messages before the grid is focused.
            if (ownerForm != null)
            {
                this.TopMost = true;
                Owner = null;
                base.Show(ownerForm);
                System.Windows.Forms.Application.DoEvents();
            }
            else
            {
                base.Show();
            }

            if (grid != null)
            {
                JNSCK.FocusControl(grid);
            }
        }

        /// <summary>
        /// The proposed width is applied directly and the grid's own sizing is cancelled. The form
        /// is then repainted.
        /// </summary>
        private void Grid_SizingColumn(object obj, SizingColumnEventArgs e)
        {
            e.Column.Width = e.ProposedWidth;
            e.Cancel = true;
            Invalidate();
        }

        /// <summary>
        /// The grid's style wins whenever there is a grid. The stored value is used only when there
        /// is none.
        /// </summary>
        internal ControlStyle Style { get { if (grid != null) { return grid.ControlStyle; } return controlStyle; } set { controlStyle = value; } }

        /// <summary>
        /// Paints the background, a flat border and then both buttons with their pressed and hot
        /// state and right-to-left layout. Nothing is painted when there is no style.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            ControlStyle style = Style;
            if (style != null)
            {
                RecordNavigator.DrawBackGround(e.Graphics, ClientRectangle, style);

                DrawingStyle theme = style.Stylers.EditControls;

                Janus.Windows.GridEX.Internal.JNSCK.DrawBorder(e.Graphics, style, ClientRectangle, Janus.Windows.GridEX.BorderStyle.Flat);

                EditButtonPainter renderer = new EditButtonPainter(theme, style);
                if (okButton != null)
                {
                    renderer.a(e.Graphics, okButton.Bounds, Font, okText, okButton.Pressed, okButton.Hot, RightToLeft == RightToLeft.Yes);
                }
                if (cancelButton != null)
                {
                    renderer.a(e.Graphics, cancelButton.Bounds, Font, cancelText, cancelButton.Pressed, cancelButton.Hot, RightToLeft == RightToLeft.Yes);
                }
            }
        }
        
        /// <summary>
        /// OK is tested before Cancel and null means neither. Both buttons must already exist.
        /// </summary>
        private LayoutItem ButtonFromPoint(int x, int y)
        {
            if (okButton.Bounds.Contains(x, y))
            {
                return okButton;
            }
            if (cancelButton.Bounds.Contains(x, y))
            {
                return cancelButton;
            }
            return null;
        }


        /// <summary>
        /// Clears Hot on the old button and sets it on the new one, repainting only when the button
        /// actually changes.
        /// </summary>
        private LayoutItem MouseOverButton { get { return mouseOverButton; } set { if (mouseOverButton != value) { if (mouseOverButton != null) { mouseOverButton.Hot = false; } mouseOverButton = value; if (mouseOverButton != null) { mouseOverButton.Hot = true; } Invalidate(); } } }

        /// <summary>
        /// Starting a press clears the hover, so a button is never drawn hot and pressed at once.
        /// </summary>
        private LayoutItem MouseDownButton { get { return mouseDownButton; } set { if (mouseDownButton != value) { if (mouseDownButton != null) { mouseDownButton.Pressed = false; } mouseDownButton = value; if (mouseDownButton != null) { MouseOverButton = null; mouseDownButton.Pressed = true; } Invalidate(); } } }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // Only the left mouse button starts a press. A click outside both buttons sets null.
            if (e.Button == MouseButtons.Left)
            {
                MouseDownButton = ButtonFromPoint(e.X, e.Y);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // With no button held, moving the mouse only updates the hover state.
            if (e.Button == MouseButtons.None)
            {
                MouseOverButton = ButtonFromPoint(e.X, e.Y);
                return;
            }

            // While held, the pressed look follows whether the pointer is still inside the button
            // that was pressed, and it repaints only on a change.
            if (MouseDownButton != null)
            {
                if (MouseDownButton.Bounds.Contains(e.X, e.Y))
                {
                    if (!MouseDownButton.Pressed)
                    {
                        MouseDownButton.Pressed = true;
                        Invalidate();
                    }
                }
                else if (MouseDownButton.Pressed)
                {
                    MouseDownButton.Pressed = false;
                    Invalidate();
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // A click fires only if the button is released while it still shows pressed. The press
            // is cleared either way.
            if (MouseDownButton != null)
            {
                if (MouseDownButton.Pressed)
                {
                    PerformButtonClick(MouseDownButton);
                }
                MouseDownButton = null;
            }
        }

        private void PerformButtonClick(LayoutItem button)
        {
            if (button == okButton)
            {
                this.HideDropDown(HideDropDownAction.Ok);
                return;
            }
            if (button == cancelButton)
            {
                this.HideDropDown(HideDropDownAction.Cancel);
            }
        }
        /// <summary>
        /// Leaving the form drops any hover highlight.
        /// </summary>
        protected override void OnMouseLeave(System.EventArgs e)
        {
            MouseOverButton = null;
        }

        /// <summary>
        /// Returns false only for a drop-down without a visible selector column, after showing a
        /// message. A disposed or disposing form returns true without any sizing.
        /// </summary>
        private bool DisplayDropDown()
        {
            if (IsDisposed || Disposing)
            {
                return true;
            }

            if (lookUpTable is GridEXValueListItemCollection)
            {
                // Auto-resize is turned off so the text column can size to its content, and the
                // width is then taken from the root table's cka.
                grid.ColumnAutoResize = false;
                grid.RootTable.Columns[BDDQ_1.ciu("ᒽᓎᓡᓝ")].AutoSize();
                int width = 0;
                int height = 0;

                width = grid.RootTable.cka();

                // The list shows at most 8 rows, and an empty list still gets one row of height.
                // For example, with a row height of 18, 5 rows give 90 pixels, while 20 rows give
                // 144 plus the vertical scrollbar width.
                if (grid.RowCount > 8)
                {
                    width += SystemInformation.VerticalScrollBarWidth;
                }

                Graphics g = CreateGraphics();

                int rowHeight = grid.j(g);
                if (grid.RowCount == 0)
                {
                    height = rowHeight;
                }
                else if (grid.RowCount <= 8)
                {
                    height = grid.RowCount * rowHeight;
                }
                else
                {
                    height = 8 * rowHeight;
                }

                // Wider than the primary monitor is clamped to the maximized-window width, with
                // room added for a horizontal scrollbar.
                if (width > (SystemInformation.PrimaryMonitorSize.Width))
                {
                    width = SystemInformation.PrimaryMonitorMaximizedWindowSize.Width;
                    height += SystemInformation.HorizontalScrollBarHeight;
                }
                if (height > (SystemInformation.PrimaryMonitorMaximizedWindowSize.Height))
                {
                    height = SystemInformation.PrimaryMonitorMaximizedWindowSize.Height;
                }

                Size s = new Size(width, height);

                // Sets the client size again after each call to t until the grid reports exactly
                // the requested size.
                while (grid.ClientSize != s)
                {
                    grid.ClientSize = s;
                    grid.t();
                }

                // The list is never narrower than the editor it drops from.
                if (grid.Width < dropBounds.Width)
                {
                    grid.Width = dropBounds.Width;
                    grid.ColumnAutoResize = true;
                }

                if (Width > SystemInformation.PrimaryMonitorSize.Width)
                {
                    Width = SystemInformation.PrimaryMonitorSize.Width;
                }

                g.Dispose();
                g = null;

                grid.ColumnAutoResize = true;
            }
            else if (lookUpTable is GridEXDropDown)
            {
                // A drop-down needs a visible column acting as a selector or showing the row
                // selector. Every column is made unselectable either way.
                bool found = false;
                foreach (GridEXColumn column in grid.RootTable.Columns)
                {
                    if (column.ActAsSelector || column.ShowRowSelector)
                    {
                        if (column.Visible)
                        {
                            found = true;
                        }
                    }
                    column.Selectable = false;
                }
                if (!found)
                {
                    System.Windows.Forms.MessageBox.Show(BDDQ_1.ciu("ᒰᓛᓒᓍᒮᓁᒭᓛᓘᓙᒭᓘᓠᓗᒉᓖᓞᓜᓝᒉᓑᓊᓟᓎᒉᓊᒉᓌᓘᓕᓞᓖᓗᒉᓠᓒᓝᓑᒉᓒᓝᓜᒉᒪᓌᓝᒪᓜᒼᓎᓕᓎᓌᓝᓘᓛᒉᓘᓛᒉᒼᓑᓘᓠᒻᓘᓠᒼᓎᓕᓎᓌᓝᓘᓛᒉᓙᓛᓘᓙᓎᓛᓝᓢᒉᓎᓚᓞᓊᓕᒉᓝᓘᒉᓝᓛᓞᓎᒉᓠᓑᓎᓗᒉᓞᓜᓎᓍᒉᓒᓗᒉᓊᒉᒶᓞᓕᓝᓒᓙᓕᓎᒿᓊᓕᓞᓎᓜᒉᓌᓘᓕᓞᓖᓗᒗ"));
                    return false;
                }

                // The drop-down is parented to this form at its origin and given the editor's
                // width through its a method.
                grid.Parent = this;
                grid.Location = new Point(0, 0);
                ((GridEXDropDown)grid).a(dropBounds.Width);
                grid.EnterKeyBehavior = EnterKeyBehavior.None;
                grid.AcceptsEscape = false;
            }

            return true;
        }

        /// <summary>
        /// Only a click on a cell in the selector column, on a row within range, makes that row
        /// current and passes its negated checked state to h.
        /// </summary>
        private void Grid_Click(object originalSource, EventArgs e)
        {
            GridEX clickedGrid = (GridEX)originalSource;
            if (clickedGrid.HitTest() == GridArea.Cell)
            {
                GridEXColumn column = clickedGrid.ColumnFromPoint();
                if (column != null)
                {
                    if (column.ActAsSelector)
                    {
                        int rowIndex = clickedGrid.RowPositionFromPoint();
                        if (rowIndex >= 0 && rowIndex < clickedGrid.RowCount)
                        {
                            GridEXRow selectedRow = clickedGrid.GetRow(rowIndex);
                            if (selectedRow != null)
                            {
                                clickedGrid.Row = rowIndex;
                                clickedGrid.h(!selectedRow.IsChecked);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Losing activation closes the list unless HideDropDown is already running. With buttons
        /// it counts as Deactivate, which the owner is told is a cancel. Without buttons it counts
        /// as Ok, so the checks are kept.
        /// </summary>
        protected override void OnDeactivate(System.EventArgs e)
        {
            base.OnDeactivate(e);
            if (!hiding)
            {
                if (showButtons)
                {
                    HideDropDown(HideDropDownAction.Deactivate);
                }
                else
                {
                    HideDropDown(HideDropDownAction.Ok);
                }
            }
        }

        /// <summary>
        /// The owner is notified before Hide(), with true for every action except Ok. The hiding
        /// flag covers the whole body, including the deactivation that Hide() triggers.
        /// </summary>
        internal void HideDropDown(HideDropDownAction requester)
        {
            hiding = true;
            if (grid != null)
            {
                grid.Click -= new EventHandler(Grid_Click);
                grid.SizingColumn -= new SizingColumnEventHandler(Grid_SizingColumn);
            }
            if (grid is GridEXDropDown)
            {
                grid.Parent = null;
            }
            if (dropDownOwner != null)
            {
                dropDownOwner.OnDropListHide(requester != HideDropDownAction.Ok);
            }
            Hide();
            hiding = false;
        }
        /// <summary>
        /// Escape cancels and Enter accepts, and both are reported as handled. Any other key
        /// returns false here.
        /// </summary>
        [UIPermission(SecurityAction.Assert, Window = UIPermissionWindow.AllWindows)]
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                this.HideDropDown(HideDropDownAction.Cancel);
                return true;
            }
            if (keyData == Keys.Enter)
            {
                this.HideDropDown(HideDropDownAction.Ok);
                return true;
            }
            return false;
        }
    }
}
