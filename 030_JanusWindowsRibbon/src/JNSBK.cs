/*
 * Builds, measures, lays out, paints and hit-tests one panel (left or right) of a RibbonStatusBar
 * from a CommandCollection. The item list aij is rebuilt from the visible commands when
 * needsRebuild is set, and the width pass a(Graphics, JNST, Font) triggers that rebuild. The usual
 * order is: measure with a(g, areaType, font), place with a(g, areaType, bounds), which records
 * ail, and then paint. Paint returns early until a layout has set ail. Mouse calls are routed to
 * the item hit at the pointer, and the PRIREREL members let designer code add commands to the
 * matching panel of the status bar.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Ribbon.Design;
using System.Drawing.Drawing2D;

namespace Janus.Windows.Ribbon
{
    internal class JNSBK : PRIREREL
    {
        /// <summary>
        /// Source commands; each visible one becomes one item in aij when the list is rebuilt.
        /// </summary>
        private CommandCollection commands;
        /// <summary>
        /// Set by the constructor and by bmb, and cleared at the end of b(); checked only by the
        /// measuring overload of a.
        /// </summary>
        private bool needsRebuild;
        /// <summary>
        /// Items in display order, null until the first rebuild; an extra JNSCL item may be
        /// appended at the end.
        /// </summary>
        internal IList<JNSI> aij;
        private RibbonStatusBar statusBar;
        /// <summary>
        /// Panel rectangle from the last layout; paint and separators are drawn within it.
        /// </summary>
        internal Rectangle ail;
        // Fields
        private StatusBarPanelType panelType;
        /// <summary>
        /// Set when a mouse-down hits an item, so that only the following mouse-up is claimed by
        /// this panel.
        /// </summary>
        private bool mouseDownOnItem;
        /// <summary>
        /// Sizing-grip rectangle, non-empty only for a right panel when statusBar.l() is true
        /// during layout.
        /// </summary>
        internal Rectangle aio;
        
        private bool extraItemVisible;


        internal JNSBK(CommandCollection commands, RibbonStatusBar statusBar, StatusBarPanelType panelType)
        {
            this.commands = commands;
            // Starting as true means the first measuring call builds aij.
            this.needsRebuild = true;
            this.statusBar = statusBar;
            this.panelType = panelType;
        }

        public bool mh
        {
            get
            {
                return extraItemVisible;
            }
            set
            {
                // Whenever the status bar's adj and h() are both non-null, any assignment is
                // turned into false.
                if ((statusBar != null) && (statusBar.adj != null) && (statusBar.h() != null))
                {
                    value = false;
                }
                // statusBar.e() runs only on a real change; the new value is read the next time
                // b() runs.
                if (extraItemVisible != value)
                {
                    extraItemVisible = value;
                    statusBar.e();
                }
            }
        }

        internal void bmb()
        {
            // Only marks the list as stale; the next measuring pass rebuilds it.
            this.needsRebuild = true;
        }

        internal JNSI a(CommandBase command)
        {
            // Each command type maps to its own item class, with the status bar as host; Label and
            // StatusBarPanel use an "as" cast, while the other cases use a direct cast.
            switch (command.CommandType)
            {
                case CommandType.Separator:
                    return new JNSDI(command, this.statusBar, null);

                case CommandType.ButtonGroup:
                    return new JNSBW(command, this.statusBar, null);

                case CommandType.ContainerControl:
                    return new JNSAK((ContainerControlCommand)command, this.statusBar, null);

                case CommandType.DropDownButton:
                    return new JNSBO((DropDownCommand)command, this.statusBar, null);

                case CommandType.LargeButton:
                case CommandType.SmallButton:
                    return new ButtonItem((ButtonCommand)command, this.statusBar, null);


                case CommandType.Label:
                    return new JNSCK(command as LabelCommand, this.statusBar, null);

                case CommandType.StatusBarPanel:
                    return new JNSCJ(command as StatusBarPanel, this.statusBar, null);
            }
            // Unlisted command types give null, and b() leaves them out.
            return null;
        }

        internal void b()
        {
            // On a rebuild, every control on the status bar is removed before the new items are
            // created.
            if (this.aij != null)
            {
                this.statusBar.Controls.Clear();
            }
            this.aij = new List<JNSI>();            
           
                foreach (CommandBase command in this.commands)
                {
                        // Hidden commands get no item, so changing Visible only has an effect
                        // after a rebuild.
                        if (command.Visible)
                    {
                        JNSI item = this.a(command);
                        if (item != null)
                        {
                            this.aij.Add(item);
                        }
                    }
                }
           
           
            {
                // The extra JNSCL item is added last, only while mh is true.
                if(this.mh)
                this.aij.Add(new JNSCL(this.statusBar,this));
                this.needsRebuild = false;
            }

        }
        internal int a(Graphics g, JNST areaType, Font font)
        {
            // Only this overload rebuilds; bmc and the layout overload expect aij to exist
            // already.
            if (this.needsRebuild)
            {
                this.b();
            }
            // Total = sum of the items' mj, plus 2 after every ButtonItem that is not last; a
            // right panel adds 18 when statusBar.l() is true, then 2 more if the total is
            // positive. Example: a right panel with two 30-wide ButtonItems and l() true gives
            // 30+2+30+18+2 = 82.
            int num = 0;
            for (int i = 0; i < this.aij.Count; i++)
            {
                JNSI item = this.aij[i];
                item.CalculateFullItemWidth(g, areaType, font);
                num += item.mj;
                if (item is ButtonItem && i < (this.aij.Count - 1))
                {
                    num += 2;
                }
            }

            if (this.panelType == StatusBarPanelType.RightPanel)
            {
                if (this.statusBar.l())
                    num += 18;
                if (num > 0)
                {
                    num += 2;
                } 

            }
            return num;
        }
        /// <summary>
        /// Same sum as the measuring overload, but it neither rebuilds nor recalculates, so it
        /// reuses the mj values from the last measuring pass.
        /// </summary>
        internal int bmc()
        {
            int num = 0;
            for (int i = 0; i < this.aij.Count; i++)
            {
                JNSI item = this.aij[i];
                num += item.mj;
                if (item is ButtonItem && i < (this.aij.Count - 1))
                {
                    num += 2;
                }
            }
            if (this.panelType == StatusBarPanelType.RightPanel)
            {
                if (this.statusBar.l())
                    num += 18;
                if (num > 0)
                {
                    num += 2;
                }

            }
            return num;
        }
        internal void a(Graphics g, JNST areaType, Rectangle bounds)
        {
            // Saved for painting; a right panel starts its first item 2 pixels in.
            this.ail = bounds;
            
            int x = bounds.X;
            if (this.panelType == StatusBarPanelType.RightPanel)
            {
                x += 2;
            }
            for (int i = 0; i < this.aij.Count; i++)
            {
                JNSI item = this.aij[i];
                // An item that would pass bounds.Right, or that starts left of zero, is marked mf
                // = false and not laid out, but x still moves by its mj.
                if (((x + item.mj) > bounds.Right) || (x < 0))
                {
                    item.mf = false;
                    x += item.mj;
                }
                else
                {
                    item.mf = true;
                    // Placed items get one pixel of margin above and below.
                    item.ComputeLayout(g, areaType, x, bounds.Top + 1, item.mj, bounds.Height - 2);
                    // x moves by the laid-out width me.Width, not by mj, plus the same 2-pixel gap
                    // after a ButtonItem that is not last.
                    x += item.me.Width;
                    if ((item is ButtonItem) && (i < (this.aij.Count - 1)))
                    {
                        x += 2;
                    }
                }
            }
            if (this.panelType == StatusBarPanelType.RightPanel)
            {
                if (this.statusBar.l())
                {
                    // The grip is 20 wide and starts 21 pixels left of the right edge; with
                    // bounds.Right at 500 it covers x 479 to 498. It is also passed to
                    // statusBar.adg.
                    this.aio = new Rectangle((bounds.Right - 0x15), bounds.Y, 20, bounds.Height);
                }
                else
                {
                    this.aio = Rectangle.Empty;
                }
                this.statusBar.adg = this.aio;
            }
            else
            {
                this.aio = Rectangle.Empty;
            }
        }

        /// <summary>
        /// Returns the first placed item (mf true) whose me contains the point, or null when
        /// nothing was built or nothing is hit.
        /// </summary>
        internal JNSI a(int x, int y)

        {
            if (this.aij != null)
            {
                foreach (JNSI item in this.aij)
                {
                    if (item.mf && item.me.Contains(x, y))
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Gives the CommandBase returned by the hit item's a(), or null.
        /// </summary>
        internal CommandBase bmd(int x, int y)
        {
            JNSI item = this.a(x, y);
            if (item != null)
            {
                return item.a();
            }
            return null;
        }

        /// <summary>
        /// Finds the first item whose mo is c; null if aij is not built or there is no match.
        /// </summary>
        internal JNSI b(CommandBase c)
        {
            if (this.aij != null)
            {
                foreach (JNSI item in this.aij)
                {
                    if (item.mo == c)
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        public bool a(MouseEventArgs e)
        {
            // Only a mouse-up that follows a mouse-down on an item is claimed. It goes to whatever
            // item is under the pointer now, which may not be the one pressed.
            if (this.mouseDownOnItem)
            {
                this.mouseDownOnItem = false;
                JNSI item = this.a(e.X, e.Y);
                if (item != null)
                {
                    item.OnMouseUp(e);
                }
                // Returns true even when the pointer has left every item, since the press began
                // here.
                return true;
            }
            return false;
        }

        internal bool b(MouseEventArgs e)
        {
            JNSI item = this.a(e.X, e.Y);
            if (item != null)
            {
                // The flag set here makes the next mouse-up come back to this panel; the status
                // bar is told about the item before the item gets the event.
                this.mouseDownOnItem = true;
                this.statusBar.b(item);
                item.OnMouseDown(e);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Move events go only to an item under the pointer; false lets the caller try elsewhere.
        /// </summary>
        internal bool c(MouseEventArgs e)
        {
            JNSI i = this.a(e.X, e.Y);
            if (i != null)
            {
                this.statusBar.a(i);
                i.OnMouseMove(e);
                return true;
            }
            return false;
        }


        internal void a(Graphics g, JNST areaType, JNSAT colors, Font font, System.Drawing.Rectangle clipBounds)
        {
            // Before any layout, ail is empty and nothing is drawn.
            if (this.ail.Width <= 0 || this.ail.Height <= 0)
                return;

            this.b(g, colors, ail);
            if (this.panelType == StatusBarPanelType.RightPanel)
            {
                // A right panel gets a separator along its left edge.
                this.DrawSeparator(g, ail.X, colors);
            }
            for (int i = 0; i < this.aij.Count; i++)
            {
                JNSI j = this.aij[i];
                
                if (j.mf)
                {
                    Rectangle k = Rectangle.Intersect(clipBounds, j.me);
                    if (k.Width > 0 && k.Height > 0)
                    {
                        // Items that are focusable and hot or pushed get colors.dn as text color;
                        // all others use the status bar's ForeColor.
                        if ((j.Hot | j.Pushed) && j.Focusable)
                        {
                            j.Paint(g, areaType, this.statusBar.act, font, colors.dn, clipBounds);
                        }
                        else
                        {
                            j.Paint(g, areaType, this.statusBar.act, font, this.statusBar.ForeColor, clipBounds);
                        }
                    }
                 
                    // The separator after a ButtonItem is drawn even when the item itself lies
                    // outside clipBounds.
                    if (j is ButtonItem && i < this.aij.Count - 1)
                    {
                        this.DrawSeparator(g, j.me.Right, colors);
                    }
                }
            }

            if (!this.aio.IsEmpty)
            {
                this.DrawSizingGrip(g, colors);
            }
        }

        /// <summary>
        /// Draws six 2x2 dots in a 3-2-1 triangle in the grip's lower right. Each dot is drawn in
        /// pa.k, then drawn again one pixel up and left in pa.j. Example: with aio (479,0,20,22),
        /// the dots are at x 495, 491 and 487 on y 18, at x 495 and 491 on y 14, and at x 495 on y
        /// 10.
        /// </summary>
        private void DrawSizingGrip(Graphics g, JNSAT pa)
        {
            Brush brush = null;
            Brush brush2 = null;
            brush = new SolidBrush(pa.j);
            brush2 = new SolidBrush(pa.k);
            Rectangle rect = this.aio;
            rect.Width = rect.Width - 4;
            for (int i = 0; i < 3; i++)
            {
                Rectangle rectangle2 = new Rectangle(rect.Right, rect.Bottom - 4, 2, 2);
                g.FillRectangle(brush2, rectangle2);
                rectangle2.Offset(-1, -1);
                g.FillRectangle(brush, rectangle2);
                rect.Width -= 4;
            }
            rect = this.aio;
            rect.Width = this.aio.Width - 4;
            rect.Height -= 4;
            // Height was reduced by 4, so this row sits 4 pixels above the first.
            for (int j = 0; j < 2; j++)
            {
                Rectangle rectangle3 = new Rectangle(rect.Right, rect.Bottom - 4, 2, 2);
                g.FillRectangle(brush2, rectangle3);
                rectangle3.Offset(-1, -1);
                g.FillRectangle(brush, rectangle3);
                rect.Width -= 4;
            }
            // Height is still reduced, so Bottom - 8 puts the last dot 8 pixels above the second
            // row.
            rect.Width = this.aio.Width - 4;
            Rectangle rectangle4 = new Rectangle(rect.Right, rect.Bottom - 8, 2, 2);
            g.FillRectangle(brush2, rectangle4);
            rectangle4.Offset(-1, -1);
            g.FillRectangle(brush, rectangle4);
            brush.Dispose();
            brush = null;
            brush2.Dispose();
            brush2 = null;
        }

        private void DrawSeparator(Graphics g, int x, JNSAT colors)
        {
            // Two 1-pixel vertical lines are drawn over the height of ail: colors.D at x and white
            // at x+1.
            using (LinearGradientBrush brush = new LinearGradientBrush(new Point(x, ail.Top), new Point(x, ail.Bottom - 1), Color.FromArgb(70, colors.D), colors.D))
            {
                Blend blend = new Blend();
                blend.Positions = new float[] { 0f, 0.5f, 1f };
                // The factors are 0 at both ends and 0.5 in the middle, so each line shows the
                // 70-alpha color at its ends and is blended halfway toward the solid color at its
                // center.
                blend.Factors = new float[] { 0f, 0.5f, 0f };
                brush.Blend = blend;
                using (Pen pen = new Pen(brush))
                {
                    g.DrawLine(pen, x, ail.Top, x, ail.Bottom - 1);
                }
            }
            using (LinearGradientBrush brush = new LinearGradientBrush(new Point(x + 1, ail.Top), new Point(x + 1, ail.Bottom - 1), Color.FromArgb(70, Color.White), Color.White))
            {
                Blend blend = new Blend();
                blend.Positions = new float[] { 0f, 0.5f, 1f };
                blend.Factors = new float[] { 0f, 0.5f, 0f };
                brush.Blend = blend;
                using (Pen pen = new Pen(brush))
                {
                    g.DrawLine(pen, x + 1, ail.Top, x + 1, ail.Bottom - 1);
                }
            }
        }

        internal void a(Graphics g, JNSAT colors, Rectangle bounds)
        {
            try
            {
                switch (this.panelType)
                {
                    // A flat fill: colors.d for a left panel, colors.i for any other panel; any
                    // exception from drawing is swallowed.
                    case StatusBarPanelType.LeftPanel:
                        using (Brush bsh = new SolidBrush(colors.d))
                        {
                            g.FillRectangle(bsh, bounds);
                        }
                        break;

                    default:
                        using (Brush bsh = new SolidBrush(colors.i))
                        {
                            g.FillRectangle(bsh, bounds);
                        }
                        break;
                }
            }
            catch
            {
            }
        }

        internal void b(Graphics g, JNSAT colors, Rectangle bounds)
        {
            // The top band is a third of the height plus one pixel, and one more under the Silver
            // scheme. Example: height 22 gives 7+1 = 8 (9 for Silver), leaving 14 pixels below.
            int num = (int)(((float)bounds.Height) * 0.33f);
            num++;

            if (this.statusBar.Office2007ColorScheme == Office2007ColorScheme.Silver)
            {
                num = num + 1;
            }

            Rectangle rectangle = new Rectangle(bounds.Left, bounds.Top, bounds.Width, num);
            Rectangle rectangle2 = new Rectangle(bounds.Left, bounds.Top + num, bounds.Width, bounds.Height - num);
            switch (this.panelType)
            {
                case StatusBarPanelType.LeftPanel:
                    // Left panel: colors.a to colors.b above, colors.c to colors.d below; other
                    // panels use f to g and h to i.
                    using (Brush bsh = new LinearGradientBrush(rectangle, colors.a, colors.b, LinearGradientMode.Vertical))
                    {
                        g.FillRectangle(bsh, rectangle);
                    }
                    // The brush rectangle reaches one pixel past the lower band at each end, so
                    // the filled rows take their colors from inside the gradient.
                    using (Brush bsh = new LinearGradientBrush(Rectangle.Inflate(rectangle2, 0, 1), colors.c, colors.d, LinearGradientMode.Vertical))
                    {
                        g.FillRectangle(bsh, rectangle2);
                        break;
                    }

                default:
                    using (Brush bsh = new LinearGradientBrush(rectangle, colors.f, colors.g, LinearGradientMode.Vertical))
                    {
                        g.FillRectangle(bsh, rectangle);
                    }
                    using (Brush bsh = new LinearGradientBrush(Rectangle.Inflate(rectangle2, 0, 1), colors.h, colors.i, LinearGradientMode.Vertical))
                    {
                        g.FillRectangle(bsh, rectangle2);
                    }
                    break;
            }
        }

      

        #region PRIREREL Members

        /// <summary>
        /// Any command type may be added through this interface.
        /// </summary>
        bool PRIREREL.CanAddCommand(CommandType commandType)
        {
            return true;
        }

        void PRIREREL.AddNewCommand(CommandBase command, bool editItem)
        {

                // A new command goes into the status bar's collection for this panel's side; other
                // panel types add nothing.
                switch (this.panelType)
                {
                    case StatusBarPanelType.LeftPanel:
                       
                            this.statusBar.LeftPanelCommands.Add(command);
                           
                        break;
                    case StatusBarPanelType.RightPanel:
                        
                            this.statusBar.RightPanelCommands.Add(command);
                        break;
                }
        }

        Point PRIREREL.PointToScreen(Point clientPoint)
        {
            return this.statusBar.PointToScreen(clientPoint);
        }

        Control PRIREREL.Control
        {
            // The status bar itself is the control for PointToScreen and for designer use.
            get { return this.statusBar; }
        }

        ImageList PRIREREL.DesingerImageList
        {
            // Returns the status bar's ady list, or null when there is no status bar.
            get { return this.statusBar != null ? this.statusBar.ady : null; }
        }

        #endregion PRIREREL Members
    }
}
