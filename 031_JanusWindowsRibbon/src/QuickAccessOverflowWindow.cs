/*
 * Shows the quick access bar items that did not fit in the bar, as a single horizontal row inside
 * a popup built on PopupMenuWindow. The constructor takes the overflowed layout items into flat,
 * makes this window their owner and takes the row height from the item that opened the popup.
 * ComputeMenuBounds adds up the item widths and a border to size and place the window, then calls
 * ComputeLayout to place the items left to right and, for Office2010, to clip the window to a
 * rounded region. Painting, mouse input and arrow keys all go to the items in flat. GetKeyTips
 * numbers them by their position in the ribbon's quick access bar.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
    internal class QuickAccessOverflowWindow : PopupMenuWindow
    {
        /// <summary>
        /// Height of the opening item's area. It is both the content height of the window and the
        /// height given to each item in ComputeLayout.
        /// </summary>
        private int iconHeight;

        #region Constructor.

        public QuickAccessOverflowWindow(Ribbon ribbon, ICommandHost owner, ArrayList layoutItems, LayoutItem item)
            : base(owner, null, item, null)
        {
            this.ownerRibbon = ribbon;
            this.flat = layoutItems;

            foreach (LayoutItem layoutItem in this.flat)
            {
                // Owner is moved to this window, so QuickAccessToolbar.PointToScreen maps these
                // items' points through the popup instead of through the ribbon.
                layoutItem.Owner = this;
            }
            this.iconHeight = item.areaBounds.Height;
        }

        #endregion

        #region Overridden properties.

        internal override LayoutItem FocusItem
        {
            get
            {
                return base.focusItem;
            }
            // On a change, the old item loses its hot state and gets a mouse leave, and the new
            // item gets a mouse enter. Focus then moves to the new item, the parent popup loses
            // its own focus, and SelectedItem is brought into line with the child menu. The
            // tooltip and the repaint run even when focus ends up null.
            set
            {
                if (this.focusItem != value)
                {
                    if (this.focusItem != null)
                    {
                        // As PopupMenuWindow's setter: the item that owns the open child menu keeps its focus.
                        if (value == null && this.ChildMenu != null && this.focusItem == this.ChildMenu.ownerItem)
                        {
                            return;
                        }

                        this.focusItem.Hot = false;
                        if (this.focusItem.Command is IMouseEventTarget)
                        {
                            ((IMouseEventTarget)this.focusItem.Command).InvokeMouseLeave();
                        }
                    }

                    if (value != null)
                    {
                        if (value.Command is IMouseEventTarget)
                        {
                            ((IMouseEventTarget)value.Command).InvokeMouseEnter();
                        }
                        // Mouse enter has already been raised at this point, so a non-focusable
                        // item still gets it even though focus is then cleared to null.
                        if (!value.Focusable)
                        {
                            value = null;
                        }
                    }

                    base.focusItem = value;

                    if (this.focusItem != null)
                    {
                        // Only one menu level shows a focused item: the parent popup's focus is
                        // cleared once this window holds focus.
                        if (this.parentMenu is PopupMenuWindow)
                        {
                            ((PopupMenuWindow)this.parentMenu).FocusItem = null;
                        }

                        // The selection stays only on the item that opened the current child menu.
                        // Focusing any other item clears SelectedItem.
                        if (this.focusItem != this.SelectedItem)
                        {
                            if (this.ChildMenu != null && this.ChildMenu.ownerItem == this.focusItem)
                            {
                                this.SelectedItem = this.focusItem;
                            }
                            else
                            {
                                this.SelectedItem = null;
                            }
                        }

                        this.focusItem.Hot = true;
                    }
                    this.ShowToolTip(this.focusItem);
                    this.Invalidate();
                }
            }
        }

        #endregion

        #region Overridden methods.

        /// <summary>
        /// Width starts from a 2-pixel border on each side, or 3 in Office2010, and adds each
        /// item's full width. Height uses the same border plus iconHeight. For example, in
        /// Office2010 with item widths 22, 22 and 30 and iconHeight 22, the size is 80 by 28.
        /// CalculateFullItemWidth has to run before ComputeLayout, because ComputeLayout reads
        /// item.Width.
        /// </summary>
        public override void ComputeMenuBounds(Graphics g)
        {
            RibbonTextRenderer textRenderer = new RibbonTextRenderer(!this.Ribbon.UseCompatibleTextRendering);

            int width = 2 + 2;
            int height = 2 + 2;
            if (this.VisualStyle == VisualStyle.Office2010)
            {
                width += 2;
                height += 2;
            }

            foreach (LayoutItem layoutItem in this.flat)
            {
                layoutItem.CalculateFullItemWidth(g, textRenderer, this.Ribbon.Font);
                width += layoutItem.Width;
            }
            height += this.iconHeight;

            Size fixedSize = new Size(width, height);

            // GetPosition picks the window's location from its final size, so the size must be
            // known before the bounds are set.
            Point loc = this.GetPosition(fixedSize);

            this.Bounds = new Rectangle(loc, fixedSize);

            this.ComputeLayout(g, textRenderer);
        }

        public override void ComputeLayout(Graphics g, RibbonTextRenderer textRenderer)
        {
            // The clip rectangle is the client area inset by 3 pixels on each side.
            this.cliprect = this.ClientRectangle;
            this.cliprect.Inflate(-3, -3);

            int locX = 2; // 1 client + 1 border.
            int locY = 2; // 1 client + 1 border.
            if (this.VisualStyle == VisualStyle.Office2010) { locX++; locY++; }

            foreach (LayoutItem item in this.flat)
            {
                // Items sit next to each other with no gap. Each one is advanced by its computed
                // area width and given the full iconHeight.
                item.ComputeLayout(g, null, locX, locY, item.Width, this.iconHeight);
                locX += item.areaBounds.Width;
            }

            // Focus goes to the first item only once, when selectFirstAvailable is set. Clearing
            // the flag keeps later relayouts from moving focus back to it.
            if (this.FocusItem == null && this.selectFirstAvailable && this.flat.Count > 0)
            {
                this.FocusItem = (LayoutItem)this.flat[0];
                this.selectFirstAvailable = false;
            }

            // The window is clipped to a rectangle with 4-pixel corner arcs. The new Region is
            // assigned before the old one is disposed, so the control never holds a disposed
            // region.
            if (this.VisualStyle == VisualStyle.Office2010)
            {
                Rectangle rect = this.ClientRectangle;
                GraphicsPath gp = new GraphicsPath();
                gp.AddArc(rect.X, rect.Y, 4, 4, -180, 90);
                gp.AddLine(rect.X + 2, rect.Y, rect.Right - 3, rect.Y);

                gp.AddArc(rect.Right - 5, rect.Y, 4, 4, -90, 90);
                gp.AddLine(rect.Right - 1, rect.Y + 2, rect.Right - 1, rect.Bottom - 3);

                gp.AddArc(rect.Right - 5, rect.Bottom - 5, 4, 4, 0, 90);
                gp.AddLine(rect.Right - 3, rect.Bottom - 1, rect.X + 2, rect.Bottom - 1);

                gp.AddArc(rect.X, rect.Bottom - 5, 4, 4, 90, 90);
                gp.AddLine(rect.X, rect.Bottom - 3, rect.X, rect.Y + 2);

                Region oldRegion = this.Region;
                this.Region = new Region(gp);
                gp.Dispose();
                if (oldRegion != null)
                    oldRegion.Dispose();
            }

        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.MouseMove"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs"/> that contains the event data. </param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            LayoutItem item = this.FindItemFromPoint(e.X, e.Y);
            // While PressedScrollBar is set, only a NewCommandDesignerItem receives moves, and
            // focus does not follow the pointer.
            if (this.PressedScrollBar != null)
            {
                if (item is NewCommandDesignerItem)
                {
                    item.OnMouseMove(e);
                }
                this.TrackMouseLeave(item);
            }
            else
            {
                if (item != null)
                {
                    item.OnMouseMove(e);
                }

                if (item != this.FocusItem)
                {
                    // showToolTipOnFocus is true only around this assignment, so the ShowToolTip
                    // call in the FocusItem setter sees it only for focus changes made by the
                    // mouse.
                    this.showToolTipOnFocus = true;
                    this.FocusItem = item;
                    this.showToolTipOnFocus = false;
                }
            }
        }
        #endregion

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.MouseDown"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs"/> that contains the event data. </param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            LayoutItem item = this.FindItemFromPoint(e.X, e.Y);
            ((ICommandHost)this.Ribbon).MouseDownItem = item;
            // Only the left button marks the item as pushed, but every button is forwarded to the
            // item.
            if (item != null && e.Button == MouseButtons.Left)
            {
                item.Pushed = true;
            }
            if (item != null)
            {
                item.OnMouseDown(e);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.MouseUp"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs"/> that contains the event data. </param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            LayoutItem item = this.FindItemFromPoint(e.X, e.Y);
            // The release goes only to the item under the pointer. An item pressed and then
            // released over another item does not get the up event.
            if (item != null)
            {
                item.OnMouseUp(e);
            }
        }

        #region Overridden events.

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.Paint"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.PaintEventArgs"/> that contains the event data. </param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Office2010 gets a rectangular fill with a gradient border. Other styles get a filled
            // rounded path in the quick access border colour.
            if (this.VisualStyle == VisualStyle.Office2010)
            {
                this.DrawOuterBorder(e.Graphics, this.Ribbon.bes, this.ClientRectangle);
            }
            else
            {
                this.OnPaintByOffice2010(e.Graphics, this.Ribbon.bes);
            }
            if (this.flat != null && this.flat.Count > 0)
            {                
                RibbonTextRenderer textRenderer = new RibbonTextRenderer(!this.Ribbon.UseCompatibleTextRendering);
                // A remeasure recomputes the bounds and also lays out the items.
                // requiresRecalculate can then run ComputeLayout a second time in the same paint.
                if (this.requiresRemeasure)
                {
                    this.ComputeMenuBounds(e.Graphics); // This may have slow resizing performance.
                }
                if (this.requiresRecalculate)
                {
                    this.ComputeLayout(e.Graphics, textRenderer);
                }

                Color color = this.ForeColor;
				if (this.Ribbon != null)
				{
					color = this.Ribbon.ForeColorDark;
				}

                foreach (LayoutItem item in this.flat)
                {
                    item.Paint(e.Graphics, textRenderer, this.Ribbon.ColorScheme, this.Font, color, e.ClipRectangle);
                }
            }
        }
        #region Office2010MenuPanel.

        /// <summary>
        /// Fills the whole rectangle with MenuPanelBackColor3, then draws the four edges with a
        /// vertical gradient pen. The top, bottom and left lines stop one pixel short of the
        /// corners, so the corner pixels keep the fill colour.
        /// </summary>
        private void DrawOuterBorder(Graphics g, RibbonColors profile, Rectangle rect)
        {
            Rectangle rect3 = rect;
            System.Drawing.Brush brush6 = new SolidBrush(profile.MenuPanelBackColor3);
            g.FillRectangle(brush6, rect3);
            brush6.Dispose();

#region OuterBorder
            // Draw lines

            LinearGradientBrush waterBrush = new LinearGradientBrush(rect, profile.OuterBorder, profile.OuterBorderGradient, LinearGradientMode.Vertical);
            Pen waterPen = new Pen(waterBrush);

            // Top line from the left hand side. (See line order.)
            g.DrawLine(waterPen, rect.X + 1, rect.Y, rect.Right - 2, rect.Y);
            // Left line from the top. 
            g.DrawLine(waterPen, rect.X, rect.Y + 1, rect.X, rect.Bottom - 2);
            // Bottom line
            g.DrawLine(waterPen, rect.X + 1, rect.Bottom - 1, rect.Right - 2, rect.Bottom - 1);
            // Right line;
            g.DrawLine(waterPen, rect.Right - 1, rect.Bottom - 2, rect.Right - 1, rect.Y + 2);

            waterPen.Dispose();
            waterBrush.Dispose();
            #endregion
        }

        private void OnPaintByOffice2010(Graphics g, RibbonColors profile)
        {
#region Outer Border
            // Left top - Top line - Right top
            // Left side                   Right side
            // Left bottom - Bottom line  - Right bottom

            // Info
            // X, Y starts at the left-top
            // Width - X Width and Y is an int for the width of the rect.

            SmoothingMode mode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // Draw graphics path
            Color outerLineColor = profile.tab2010QuickAccessBorbder;
            Pen pen1 = new Pen(outerLineColor);
            // Inner border
            Rectangle rect = this.ClientRectangle;
            // Width and height are shrunk by one so that the path's right and bottom edges, drawn
            // at Right - 1 and Bottom - 1, fall inside the client area.
            rect.Height--;
            rect.Width--;
            // outer border
            GraphicsPath outerBorderPath = new GraphicsPath();
            outerBorderPath.AddArc(rect.X, rect.Y, 4, 4, -180, 90);
            outerBorderPath.AddLine(rect.X + 2, rect.Y, rect.Right - 3, rect.Y);

            outerBorderPath.AddArc(rect.Right - 5, rect.Y, 4, 4, -90, 90);
            outerBorderPath.AddLine(rect.Right - 1, rect.Y + 2, rect.Right - 1, rect.Bottom - 3);

            outerBorderPath.AddArc(rect.Right - 5, rect.Bottom - 5, 4, 4, 0, 90);
            outerBorderPath.AddLine(rect.Right - 3, rect.Bottom - 1, rect.X + 2, rect.Bottom - 1);

            outerBorderPath.AddArc(rect.X, rect.Bottom - 5, 4, 4, 90, 90);
            outerBorderPath.AddLine(rect.X, rect.Bottom - 3, rect.X, rect.Y + 2);

            // The overflow menu opens from the quick access bar, never from another menu.
            Color panelColor = profile.MenuPanelBackColor2;
            using (System.Drawing.Brush brush = new SolidBrush(panelColor))
            {
                g.FillPath(brush, outerBorderPath);
            }
            g.DrawPath(pen1, outerBorderPath);
            outerBorderPath.Dispose();

            pen1.Dispose();

            // The smoothing mode saved on entry is restored, so later drawing on this Graphics
            // does not inherit anti-aliasing.
            g.SmoothingMode = mode;
#endregion
        }
        #endregion
        #endregion

        /// <summary>
        /// If a child menu is open, its key tips are returned instead. Otherwise each overflowed
        /// item gets a tip, shown at its key tip location mapped to screen coordinates. The counter
        /// moves on for every item in the bar, including those still shown there, so an overflowed
        /// item keeps its bar position. For example, with bar items A, B, C and D where C and D
        /// overflowed, C gets "3" and D gets "4".
        /// </summary>
        internal override IList<KeyTipItem> GetKeyTips(Graphics g, RibbonTextRenderer textRenderer)
        {
            // An open child menu shows its own key tips, as in the other menus.
            if (this.ChildMenu != null)
            {
                return this.ChildMenu.GetKeyTips(g, textRenderer);
            }

            IList<KeyTipItem> result = new List<KeyTipItem>();

            int number = 1;
            string totalKeyTipSequence = "";
            bool isEnded = false;
            // When isEnded is set, the tip is the single character of this string at index number.
            string roman = "IidiiiiviiviiiixiXxixiixiiixivivixviiviiiixixxIidiiiiviiviiiixixxxxxxxxxxxxxixiiixiii";

            foreach (LayoutItem item in this.Ribbon.quickAccessBar.items)
            {
                if (this.flat.Contains(item))
                {
                    string currentKeyTip;
                    // Roman
                    if (!isEnded)
                    {
                        currentKeyTip = totalKeyTipSequence + number;
                    }
                    else
                    {
                        currentKeyTip = totalKeyTipSequence + roman.Substring(number, 1);
                    }

                    KeyTipWindow keyTipTip = new KeyTipWindow(this.Ribbon.Font, this.Ribbon.UseCompatibleTextRendering, currentKeyTip, this.Ribbon.VisualStyle, this.Ribbon.bes);
                    keyTipTip.CenterText = true;
                    keyTipTip.Persistent = true;
                    keyTipTip.IsEnabled = item.Command.IsEnabled;
                    keyTipTip.Show(this.Ribbon, PointToScreen(item.GetKeyTipLocation(g, textRenderer, this.Ribbon.Font, currentKeyTip)));
                    KeyTipItem commandKeyTips = new KeyTipItem(currentKeyTip, item.Command, item, keyTipTip, keyTipTip.IsEnabled);
                    result.Add(commandKeyTips);
                }
                // totalKeyTipSequence starts empty, so the counter goes up by one for each bar
                // item. Once it passes 9, it is set back to 9 and the prefix is cleared.
                if (!isEnded && totalKeyTipSequence.Length > 0)
                {
                    number--;
                    if (number <= 0)
                    {
                        isEnded = true;
                    }
                }
                else
                {
                    number++;
                }
                // For more than 9.
                if (!isEnded && number > 9)
                {
                    totalKeyTipSequence = "";
                    number = 9;
                }
            }
            return result;
        }

        /// <summary>
        /// The row is horizontal, so Up and Down only pick an item when nothing is focused yet.
        /// Otherwise they leave focus where it is.
        /// </summary>
        public override void HandleKeyUp()
        {
            if (this.FocusItem == null)
            {
                this.SelectNext();
            }
        }

        public override void HandleKeyDown()
        {
            if (this.FocusItem == null)
            {
                this.SelectNext();
            }
        }

        public override void HandleKeyLeft()
        {
            this.SelectPrevious();
        }

        /// <summary>
        /// Moves focus to the next item and always returns false to the caller.
        /// </summary>
        public override bool HandleKeyRight(Win32NativeMethods.MSG msg)
        {
            this.SelectNext();
            return false;
        }
    }
}
