/*
 * Shows one RibbonGroup's commands in a popup window with rounded corners, built on
 * PopupMenuWindow, where a single JNSAP does the layout and the drawing. ComputeMenuBounds has to
 * run first. It creates the JNSAP, sizes the window from the item width and from the command's
 * item height and row count, places it, and then calls ComputeLayout. ComputeLayout fits the JNSAP
 * inside a 3-pixel inset and clips the window to a rounded Region. Mouse input, key tips and
 * DropCommand go to the JNSAP's items, or to an open child popup. OnPaint fills that Region with a
 * gradient, draws the border and has the JNSAP paint its items.
 */
namespace Janus.Windows.Ribbon
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    internal class JNSU : PopupMenuWindow
    {
        private IContainer components;
        private RibbonGroup group;
        /// <summary>
        /// Stays null until ComputeMenuBounds runs, which is why the event handlers, DropCommand
        /// and OnPaint check it before use.
        /// </summary>
        private JNSAP menuLayout;

        protected override void Dispose(bool disposing)
        {
            // When base.mixOf is a JNSAP, its drop-down popup style is turned off here, whether or
            // not disposing is true.
            if (base.mixOf is JNSAP)
            {
                ((JNSAP) base.mixOf).SetDropDownPopupStyle(false);
            }
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
        }

        /// <summary>
        /// The group is only stored here; each ComputeMenuBounds call builds a new layout from it.
        /// </summary>
        public JNSU(JNSC owner, CommandCollection commands, JNSI item, RibbonGroup group) : base(owner, commands, item, null)
        {
            this.group = group;
        }

        public override void ComputeMenuBounds(Graphics g)
        {
            // Rebuilt on every call so that it holds exactly one entry, the new layout; OnPaint
            // skips all layout work while base.list is null.
            base.list = new System.Collections.ArrayList();
            JNST textRenderer = new JNST(!base.generalStyle.UseCompatibleTextRendering);
            // The starting width of 6 equals the two 3-pixel insets that ComputeLayout later takes
            // off the client rectangle.
            int width = 6;
            int height = 0;
            this.menuLayout = new JNSAP(this.group, this.Command, this);
            this.menuLayout.CalculateFullItemWidth(g, textRenderer, base.Font);
            base.list.Add(this.menuLayout);
            width += this.menuLayout.fullMenuItemWidth;
            int digit = this.Command.GetItemHeight();
            int num5 = base.Font.Height;
            // The font height is raised to at least 14 pixels before it enters the height sum.
            if (num5 < 14)
            {
                num5 = 14;
            }
            // Example: item height 22, 3 rows and font height 13, raised to 14, give 22*3 + 1 + 14
            // + 11 = 92, so the final height is 90.
            int num6 = ((digit * this.Command.ItemRows) + 1) + num5 + 11;
            height += num6 - 2;
            Rectangle workingArea = Screen.GetWorkingArea(base.ownerControl);
            // Only the width is clamped to the working area of the owner's screen; the height is
            // used as computed.
            if (workingArea.Width < width)
            {
                width = workingArea.Width;
            }
            Size size = new Size(width, height);
            // Bounds must be set before ComputeLayout, because ComputeLayout reads
            // ClientRectangle.
            Point position = base.GetPosition(size);
            base.Bounds = new Rectangle(position, size);
            this.ComputeLayout(g, textRenderer);
        }

        public override void ComputeLayout(Graphics g, JNST textRenderer)
        {
            // The layout gets the client area shrunk by 3 pixels on every side, and all of its
            // remaining width and height.
            base.insideControlsRectangle = base.ClientRectangle;
            base.insideControlsRectangle.Inflate(-3, -3);
            int widthRemaining = base.insideControlsRectangle.Width;
            this.menuLayout.ComputeLayout(g, textRenderer, base.insideControlsRectangle.Left, base.insideControlsRectangle.Top, widthRemaining, base.insideControlsRectangle.Height);
            Rectangle clientRectangle = base.ClientRectangle;
            // Traces a rounded rectangle clockwise from the top-left, with corner arcs 6 pixels in
            // diameter and the bottom edge at Bottom - 1. The window is clipped to this shape, and
            // OnPaint fills the same Region.
            GraphicsPath path = new GraphicsPath();
            path.AddArc(clientRectangle.X, clientRectangle.Y, 6, 6, -180f, 90f);
            path.AddLine((int) (clientRectangle.X + 2), (int) clientRectangle.Y, (int) (clientRectangle.Right - 2), (int) clientRectangle.Y);
            path.AddArc((int) (clientRectangle.Right - 6), (int) clientRectangle.Y, 6, 6, -90f, 90f);
            path.AddLine((int) clientRectangle.Right, (int) (clientRectangle.Y + 2), (int) clientRectangle.Right, (int) (clientRectangle.Bottom - 3));
            path.AddArc((int) (clientRectangle.Right - 6), (int) (clientRectangle.Bottom - 7), 6, 6, 0f, 90f);
            path.AddLine((int) (clientRectangle.Right - 2), (int) (clientRectangle.Bottom - 1), (int) (clientRectangle.X + 2), (int) (clientRectangle.Bottom - 1));
            path.AddArc((int) clientRectangle.X, (int) (clientRectangle.Bottom - 7), 6, 6, 90f, 90f);
            path.AddLine((int) clientRectangle.X, (int) (clientRectangle.Bottom - 3), (int) clientRectangle.X, (int) (clientRectangle.Y + 2));
            base.Region = new Region(path);
            path.Dispose();
        }

        public override void DropCommand(DropDownCommand cmd)
        {
            // If the selected item carries a DropDownCommand other than this popup's own, the base
            // drops that command and cmd is passed on to the child popup it opens. Otherwise the
            // layout's items are searched for cmd.
            DropDownCommand command = base.SelectedCommand.Data as DropDownCommand;
            if ((command != null) && (command != this.Command))
            {
                base.DropCommand(command);
                if (base.popup != null)
                {
                    base.popup.DropCommand(cmd);
                }
            }
            else if (this.menuLayout != null)
            {
                foreach (JNSI jnsi in this.menuLayout.items)
                {
                    if (jnsi.Command == cmd)
                    {
                        if (jnsi.HasChildren)
                        {
                            this.ShowChildMenu(jnsi, true);
                        }
                        // The search stops at the first item holding cmd, even when that item has
                        // no children to show.
                        return;
                    }
                }
            }
        }

        internal override IList<JNSAG> GetKeyTips(Graphics g, JNST textRenderer)
        {
            // While a child popup is open, that popup supplies the key tips, so only the innermost
            // popup shows them.
            if (base.popup != null)
            {
                return base.popup.GetKeyTips(g, textRenderer);
            }
            IList<JNSAG> list = new List<JNSAG>();
            if ((this.Command != null) && (this.menuLayout != null))
            {
                // Makes the layout's command current before any key tip caption is created.
                this.Command.CurrentCommand(this.menuLayout.Command);
                foreach (JNSI jnsi in this.menuLayout.items)
                {
                    if (jnsi.Command is JNSE)
                    {
                        JNSE command = (JNSE) jnsi.Command;
                        if (command.HasKeyTip)
                        {
                            Point location = jnsi.GetKeyTipLocation(g, textRenderer, this.Font, command.KeyTip);
                            // Only the vertical position is checked: tips whose Y lies outside the
                            // client rectangle are left out, and X is not tested.
                            if ((location.Y <= this.ClientRectangle.Bottom) && (location.Y >= this.ClientRectangle.Top))
                            {
                                // Each caption is shown at once at the tip's screen point.
                                // NeedClosePopup follows whether the item's command is enabled,
                                // and the returned JNSAG keeps the caption together with its
                                // command and item.
                                JNSAF caption = new JNSAF(this.Font, base.generalStyle.UseCompatibleTextRendering, command.KeyTip, this.Command.IconScaleFactor) {
                                    Transparent = true,
                                    NeedClosePopup = jnsi.Command.IsEnabled
                                };
                                caption.Show(base.generalStyle.ParentControl, this.PointToScreen(location));
                                JNSAG item = new JNSAG(command.KeyTip, jnsi.Command, jnsi, caption, caption.NeedClosePopup);
                                list.Add(item);
                            }
                        }
                    }
                }
            }
            return list;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (this.Command != null)
            {
                // Every mouse down calls ResetBaseMenu(false) before the layout sees the event.
                this.Command.ResetBaseMenu(false);
            }
            if (this.menuLayout != null)
            {
                this.menuLayout.OnMouseDown(e);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (this.menuLayout != null)
            {
                this.menuLayout.OnMouseUp(e);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (this.menuLayout != null)
            {
                this.menuLayout.OnMouseMove(e);
            }
        }

        protected override void OnResize(EventArgs e)
        {
            // When frm is set, it is moved to this window's location with a size 4 pixels wider
            // and 3 pixels taller than Bounds.
            if (this.frm != null)
            {
                this.frm.UpdateLocation(new Rectangle(this.Location, new Size(this.Bounds.Width + 4, this.Bounds.Height + 3)));
            }
            base.OnResize(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle clientRectangle = this.ClientRectangle;
            // A zero-sized client area is skipped, because LinearGradientBrush does not accept an
            // empty rectangle.
            if ((clientRectangle.Width != 0) && (this.ClientRectangle.Height != 0))
            {
                Brush brush = new LinearGradientBrush(this.ClientRectangle, base.generalStyle.ColorScheme.BottomLightAreaTopColor, base.generalStyle.ColorScheme.BottomLightAreaBottomColor, LinearGradientMode.Vertical);
                try
                {
                    // Filling the Region rather than the rectangle leaves the clipped-off corners
                    // unpainted.
                    e.Graphics.FillRegion(brush, this.Region);
                }
                finally
                {
                    if (brush != null)
                    {
                        brush.Dispose();
                    }
                }
                this.DrawBorder(e.Graphics, this.ClientRectangle, base.generalStyle.ColorScheme);
                if (base.list != null)
                {
                    JNST textRenderer = new JNST(!base.generalStyle.UseCompatibleTextRendering);
                    // When ForceRecalculateBounds is set, the layout is rebuilt against the
                    // current client rectangle before painting.
                    if (base.ForceRecalculateBounds)
                    {
                        this.ComputeLayout(e.Graphics, textRenderer);
                    }
                    if (this.menuLayout != null)
                    {
                        this.menuLayout.Paint(e.Graphics, textRenderer, base.generalStyle.ColorScheme, base.generalStyle.Font, this.Command.ForeColorLight, e.ClipRectangle);
                    }
                }
            }
        }

        private void DrawBorder(Graphics g, Rectangle bounds, JNSAT colorScheme)
        {
            // bounds2 sits 1 pixel inside bounds on each side and is one more pixel shorter; the
            // corner gradient and the separator lines both use it.
            Rectangle bounds2 = bounds;
            bounds2.Inflate(-1, -1);
            bounds2.Height--;
            this.PaintCornerGradient(g, bounds2, colorScheme);
            Color topRightColor = colorScheme.TopRightColor;
            Color separatorColor = colorScheme.SeparatorColor;
            Color bottomRightColor = colorScheme.BottomRightColor;
            Rectangle rect = bounds;
            // rect keeps the original height, while bounds, and so brush2's gradient, grows by one
            // pixel.
            bounds.Height++;
            LinearGradientBrush brush = new LinearGradientBrush(rect, topRightColor, bottomRightColor, LinearGradientMode.Vertical);
            new Pen(brush).Dispose();
            // The separator pen fades vertically from alpha 10 at the top to fully opaque at the
            // bottom.
            LinearGradientBrush brush2 = new LinearGradientBrush(bounds, Color.FromArgb(10, separatorColor), Color.FromArgb(0xff, separatorColor), LinearGradientMode.Vertical);
            Pen pen2 = new Pen(brush2);
            // Antialiasing is turned on only for the lines and arcs below; the caller's mode is
            // restored afterwards.
            SmoothingMode aaMode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            GraphicsPath path = new GraphicsPath();
            path.AddArc(bounds.X, bounds.Y, 6, 6, -180f, 90f);
            path.AddLine((int) (bounds.X + 2), (int) bounds.Y, (int) (bounds.Right - 3), (int) bounds.Y);
            path.AddArc((int) (bounds.Right - 7), (int) bounds.Y, 6, 6, -90f, 90f);
            path.AddLine((int) (bounds.Right - 1), (int) (bounds.Y + 2), (int) (bounds.Right - 1), (int) (bounds.Bottom - 3));
            path.AddArc((int) (bounds.Right - 7), (int) (bounds.Bottom - 7), 6, 6, 0f, 90f);
            path.AddLine((int) (bounds.Right - 3), (int) (bounds.Bottom - 1), (int) (bounds.X + 2), (int) (bounds.Bottom - 1));
            path.AddArc((int) bounds.X, (int) (bounds.Bottom - 7), 6, 6, 90f, 90f);
            path.AddLine((int) bounds.X, (int) (bounds.Bottom - 3), (int) bounds.X, (int) (bounds.Y + 2));
            // Four straight edges stop 2 to 3 pixels short of each corner, and arcs 4 pixels in
            // diameter at the corners of bounds2 join them.
            g.DrawLine(pen2, (int) (bounds2.X + 2), (int) bounds2.Y, (int) (bounds2.Right - 3), (int) bounds2.Y);
            g.DrawLine(pen2, (int) (bounds2.Right - 1), (int) (bounds2.Y + 2), (int) (bounds2.Right - 1), (int) (bounds2.Bottom - 3));
            g.DrawLine(pen2, (int) (bounds2.Right - 3), (int) (bounds2.Bottom - 1), (int) (bounds2.X + 2), (int) (bounds2.Bottom - 1));
            g.DrawLine(pen2, (int) bounds2.X, (int) (bounds2.Bottom - 3), (int) bounds2.X, (int) (bounds2.Y + 2));
            g.DrawArc(pen2, (int) bounds2.X, (int) bounds2.Y, 4, 4, -180, 90);
            g.DrawArc(pen2, (int) (bounds2.Right - 5), (int) bounds2.Y, 4, 4, -90, 90);
            g.DrawArc(pen2, (int) (bounds2.Right - 5), (int) (bounds2.Bottom - 5), 4, 4, 90, -90);
            g.DrawArc(pen2, (int) bounds2.X, (int) (bounds2.Bottom - 5), 4, 4, 180, -90);
            g.SmoothingMode = aaMode;
            path.Dispose();
            pen2.Dispose();
            brush2.Dispose();
            brush.Dispose();
        }

        private void PaintCornerGradient(Graphics g, Rectangle bounds, JNSAT colorScheme)
        {
            if ((bounds.Width > 0) && (bounds.Height > 0))
            {
                // The top 20 percent gets its own gradient. Example: height 88 gives a band of 17
                // pixels from TopLeftColor to ButtonGroup1TopColor, and the other 71 pixels go
                // from ButtonGroup1BottomColor to MenuColor.
                int height = (int) (bounds.Height * 0.2f);
                Rectangle rect = new Rectangle(bounds.X, bounds.Y, bounds.Width, height);
                LinearGradientBrush brush = new LinearGradientBrush(rect, colorScheme.TopLeftColor, colorScheme.ButtonGroup1TopColor, LinearGradientMode.Vertical);
                g.FillRectangle(brush, rect);
                brush.Dispose();
                Rectangle rectangle2 = new Rectangle(bounds.X, bounds.Y + height, bounds.Width, bounds.Height - height);
                // The brush is built on a rectangle one pixel higher, so its gradient starts one
                // pixel above the area it fills; the rectangle is moved back before filling.
                rectangle2.Y--;
                brush = new LinearGradientBrush(rectangle2, colorScheme.ButtonGroup1BottomColor, colorScheme.MenuColor, LinearGradientMode.Vertical);
                rectangle2.Y++;
                // Halfway down, the color has moved only 30 percent of the way to MenuColor, so
                // ButtonGroup1BottomColor dominates the upper part.
                Blend blend = new Blend(3) {
                    Positions = new float[] { 0f, 0.5f, 1f }
                };
                blend.Factors = new float[] { 0f, 0.3f, 1f };
                brush.Blend = blend;
                g.FillRectangle(brush, rectangle2);
                brush.Dispose();
            }
        }
    }
}
