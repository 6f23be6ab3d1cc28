/*
 * Shows one ribbon group as a drop-down popup window. ComputeMenuBounds wraps the group in a
 * single RibbonGroupItem, sizes the window from that item's width and from the ribbon's row and
 * padding metrics, places it on screen, and then calls ComputeLayout. ComputeLayout lays the item
 * out inside an inset and, for Office2007, clips the window to a rounded region. Painting, mouse
 * input, key tips and command drops all go through that one item, so none of them does real work
 * until ComputeMenuBounds has run. Disposing the window clears the owning group item's PopupOpened
 * flag.
 */
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// The group is kept in _group and only becomes layout when ComputeMenuBounds runs; the base
    /// class receives null as its fourth argument.
    /// </summary>
    internal class GroupPopupWindow : PopupMenuWindow
    {
        /// <summary>
        /// The group shown; when null, ComputeMenuBounds leaves flat empty and sets no bounds, and
        /// GetKeyTips returns an empty list.
        /// </summary>
        private RibbonGroup _group;
        /// <summary>
        /// The single layout element for the group and the only entry in flat, rebuilt on every
        /// ComputeMenuBounds call; the drop, key tip, mouse and paint paths check it for null
        /// because it stays unset until then.
        /// </summary>
        private RibbonGroupItem _tabContent;
        private System.ComponentModel.IContainer components = null;

        public GroupPopupWindow(ICommandHost owner, CommandCollection commands, LayoutItem item, RibbonGroup group)
            : base(owner, commands, item, null)
        {
            _group = group;
        }

        public override void ComputeMenuBounds(System.Drawing.Graphics g)
        {
            // flat is reset before the null check, so an empty group still leaves a non-null,
            // empty list for OnPaint to test.
            flat = new ArrayList();
            if (_group == null)
                return;
            // The renderer is built with the inverse of the parent menu's
            // UseCompatibleTextRendering setting.
            RibbonTextRenderer textRenderer = new RibbonTextRenderer(!parentMenu.UseCompatibleTextRendering);
            // The starting width is the horizontal chrome around the group item: 6 pixels for
            // Office2007, 2 for other styles; the item's measured width is added below.
            int width = VisualStyle == VisualStyle.Office2007 ? 6 : 2;
            int height = 0;

            _tabContent = new RibbonGroupItem(_group, Ribbon, this);
            // (The group element reads the visual style from its host, this popup.)
            _tabContent.CalculateFullItemWidth(g, textRenderer, Font);
            flat.Add(_tabContent);
            width += _tabContent.areaBounds.Width;

            // The group's height as the ribbon's body (UpdateHeight): rows of small items, the caption
            // base (font height, at least 14) with the body padding, then the group padding.
            int itemHeight = Ribbon.SmallItemHeight;
            int minHeight = Font.Height;
            if (minHeight < 14)
                minHeight = 14;
            // Worked example with assumed values: SmallItemHeight 22, MaxItemRows 3 and
            // Font.Height 12 (raised to 14) with BodyPadding 3 and 3 give 66 + 14 + 6 = 86. Adding
            // 1 and GroupPadding 2 and 2 makes 91, and Office2007 adds 2 for 93. Dropping the
            // bottom body padding leaves a popup height of 90.
            int tabHeight = itemHeight * Ribbon.MaxItemRows
                                 + minHeight + Ribbon.BodyPadding.Top + Ribbon.BodyPadding.Bottom;
            tabHeight += 1 + Ribbon.GroupPadding.Top + Ribbon.GroupPadding.Bottom;
            if (VisualStyle == VisualStyle.Office2007)
                tabHeight += 2;
            height += tabHeight - Ribbon.BodyPadding.Bottom;

            // Only the width is clamped to the working area of the screen holding the parent
            // control; the height is not limited here.
            Rectangle workingArea = System.Windows.Forms.Screen.GetWorkingArea(parentMenu.ParentControl);
            if (workingArea.Width < width)
                width = workingArea.Width;

            Size newSize = new Size(width, height);
            // GetPosition needs the final size to choose a screen location, so the size is settled
            // first; ComputeLayout then works from the new client rectangle.
            Point p = GetPosition(newSize);
            this.Bounds = new Rectangle(p, newSize);
            ComputeLayout(g, textRenderer);
        }

        public override void ComputeLayout(System.Drawing.Graphics g, RibbonTextRenderer textRenderer)
        {
            // The content area is the client rectangle shrunk by 2 pixels on each side for
            // Office2010 and by 3 for other styles, which leaves room for the border OnPaint
            // draws.
            cliprect = ClientRectangle;

            if (VisualStyle == VisualStyle.Office2010)
                cliprect.Inflate(-2, -2);
            else
                cliprect.Inflate(-3, -3);

            int width = cliprect.Width;

            // Precondition: ComputeMenuBounds must already have created _tabContent.
            _tabContent.ComputeLayout(g, textRenderer, cliprect.Left, cliprect.Top, width,
                                      cliprect.Height);

            Rectangle rec = ClientRectangle;
            // For Office2007 the window is clipped to a rounded rectangle with 6-pixel corner
            // arcs, matching the rounded border PaintRibbonBorder draws; other styles keep their
            // current region.
            if (VisualStyle == VisualStyle.Office2007)
            {
                GraphicsPath ph = new GraphicsPath();
                ph.AddArc(rec.X, rec.Y, 6, 6, -180, 90);
                ph.AddLine(rec.X + 2, rec.Y, rec.Right - 2, rec.Y);
                ph.AddArc(rec.Right - 6, rec.Y, 6, 6, -90, 90);
                ph.AddLine(rec.Right, rec.Y + 2, rec.Right, rec.Bottom - 3);
                ph.AddArc(rec.Right - 6, rec.Bottom - 7, 6, 6, 0, 90);
                ph.AddLine(rec.Right - 2, rec.Bottom - 1, rec.X + 2, rec.Bottom - 1);
                ph.AddArc(rec.X, rec.Bottom - 7, 6, 6, 90, 90);
                ph.AddLine(rec.X, rec.Bottom - 3, rec.X, rec.Y + 2);
                // The old region is disposed only after the new one is assigned, so the window
                // never refers to a disposed region; the path is released once the Region has been
                // built from it.
                Region oldRegion = this.Region;
                this.Region = new Region(ph);
                ph.Dispose();
                if (oldRegion != null)
                    oldRegion.Dispose();
            }
        }

        public override void DropCommand(DropDownCommand cmd)
        {
            // A command nested under another drop-down, other than this popup's own drop-down
            // item, is reached by first dropping its parent recursively. That opens the chain of
            // child menus, and the command is then handed to whichever child menu opened.
            if (cmd.ParentCommand is DropDownCommand && cmd.ParentCommand != DropDownItem)
            {
                DropCommand(cmd.ParentCommand as DropDownCommand);
                if (ChildMenu != null)
                    ChildMenu.DropCommand(cmd);
            }
            else
            {
                if (_tabContent != null)
                {
                    foreach (LayoutItem item in _tabContent.CommandLayoutItems)
                    {
                        // At the top level, every layout item in the group whose command matches
                        // and has children opens its child menu in turn.
                        if (item.Command == cmd && item.HasChildren)
                            ShowChildMenu(item, true);
                    }
                }
            }
        }
        internal override IList<KeyTipItem> GetKeyTips(System.Drawing.Graphics g, RibbonTextRenderer textRenderer)
        {
            // While a child menu is open, its key tips are used instead, so only the innermost
            // popup shows tips.
            if (ChildMenu != null)
                return ChildMenu.GetKeyTips(g, textRenderer);
            IList<KeyTipItem> list = new List<KeyTipItem>();
            if (_group != null && _tabContent != null)
            {
                foreach (LayoutItem item in _tabContent.CommandLayoutItems)
                {
                    if (item.Command is IKeyTipProvider)
                    {
                        IKeyTipProvider cg = (IKeyTipProvider)item.Command;
                        if (cg.HasKeyTip)
                        {
                            // Each tip window is shown at once at the item's tip point converted
                            // to screen coordinates, marked persistent, and enabled or dimmed to
                            // match the command. The returned KeyTipItem keeps the window together
                            // with its command and item.
                            Point pt = item.GetKeyTipLocation(g, textRenderer, Font, cg.KeyTip);
                            KeyTipWindow keyTip = new KeyTipWindow(Font, parentMenu.UseCompatibleTextRendering, cg.KeyTip,
                                                     VisualStyle, parentMenuColorScheme);
                            keyTip.Show(parentMenu.ParentControl, PointToScreen(pt));
                            keyTip.IsEnabled = item.Command.IsEnabled;
                            keyTip.Persistent = true;
                            KeyTipItem key = new KeyTipItem(cg.KeyTip, item.Command, item,keyTip, keyTip.IsEnabled);
                            list.Add(key);
                        }
                    }
                }
            }
            return list;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // All mouse handling is delegated to the group element; before bounds have been
            // computed, input is ignored.
            if (_tabContent != null)
                _tabContent.OnMouseDown(e);
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (_tabContent != null)
                _tabContent.OnMouseUp(e);
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (_tabContent != null)
                _tabContent.OnMouseMove(e);
        }

        /// <summary>
        /// Office2010 frame. The rectangle inset by 1 gets a vertical K-to-M gradient that stays
        /// 30% of the way toward M through the upper half and reaches M only in the last tenth. The
        /// outer edge is then outlined with an aa-to-ab gradient pen whose lines stop one pixel
        /// short of each corner, so the corners look cut.
        /// </summary>
        private void PaintGlowBorder(Graphics g, Rectangle recPopup, RibbonColors  colorScheme)
        {
            Rectangle rec = recPopup;
            rec.Inflate(-1, -1);
            LinearGradientBrush brush =
                new LinearGradientBrush(rec, colorScheme.K, colorScheme.M, LinearGradientMode.Vertical);
            Blend blend = new Blend(6);
            blend.Positions = new float[] { 0, 0.25f, 0.5f, 0.66f, 0.9f, 1 };
            blend.Factors = new float[] { 0.3f, 0.3f, 0.3f, 0.5f, 1, 1 };
            brush.Blend = blend;

            g.FillRectangle(brush, rec);
            brush.Dispose();
            brush = new LinearGradientBrush(recPopup, colorScheme.aa, colorScheme.ab, LinearGradientMode.Vertical);
            Pen pen = new Pen(brush);
            g.DrawLine(pen, recPopup.X + 1, recPopup.Y, recPopup.Right - 2, recPopup.Y);
            g.DrawLine(pen, recPopup.X, recPopup.Y + 1, recPopup.X, recPopup.Bottom - 2);
            g.DrawLine(pen, recPopup.X + 1, recPopup.Bottom - 1, recPopup.Right - 2, recPopup.Bottom - 1);
            g.DrawLine(pen, recPopup.Right - 1, recPopup.Bottom - 2, recPopup.Right - 1, recPopup.Y + 2);
            pen.Dispose();
            brush.Dispose();
        }
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            Brush brush;
            Rectangle rec= ClientRectangle;
            // A zero-sized client area draws nothing.
            if (rec.Width == 0 || ClientRectangle.Height == 0)
                return;
            if (VisualStyle == VisualStyle.Office2010)
                PaintGlowBorder(e.Graphics, ClientRectangle, parentMenuColorScheme);
            else
            {
                // Non-Office2010 styles fill the window region with a gradient from the ribbon's
                // caption back color to the scheme's background, then draw the rounded border over
                // it.
                brush = new LinearGradientBrush(ClientRectangle, parentMenu.Ribbon.GetCaptionBackColor(), parentMenu.ColorScheme.RibbonBackgroundGradient,
                                                LinearGradientMode.Vertical);
                try
                {
                    e.Graphics.FillRegion(brush, this.Region);
                }
                finally
                {
                    if (brush != null)
                        brush.Dispose();
                }
                PaintRibbonBorder(e.Graphics, ClientRectangle, parentMenu.ColorScheme);
            }
            if (flat != null)
            {
                RibbonTextRenderer textRenderer = new RibbonTextRenderer(!parentMenu.UseCompatibleTextRendering);

                // A pending layout request is carried out at paint time, so the group is not drawn
                // at stale positions.
                if (requiresRecalculate)
                    ComputeLayout(e.Graphics, textRenderer);
                if (_tabContent != null)
                {                         
                    Color foreColorDark = Color.Black;

                    // Office2007 uses the ribbon's light fore color and other styles use the dark
                    // one; black is kept only when there is no group.
                    if(_group != null)
                        foreColorDark = (VisualStyle == VisualStyle.Office2007) ? Ribbon.ForeColorLight : Ribbon.ForeColorDark;

                    _tabContent.Paint(e.Graphics, textRenderer, parentMenu.ColorScheme, 
                                        parentMenu.Font, foreColorDark, e.ClipRectangle);
                }
            }
        }

        /// <summary>
        /// Draws the non-Office2010 popup frame. PaintPopupBackground fills the inner rectangle,
        /// then straight edges and 4-pixel corner arcs are stroked one pixel inside the window with
        /// a pen that fades from almost transparent at the top to opaque at the bottom.
        /// </summary>
        private static void PaintRibbonBorder(Graphics g, Rectangle rec, RibbonColors  colorScheme)
        {

            // The fill area is inset by one pixel on each side and by one more pixel at the
            // bottom.
            Rectangle recInner = rec;
            recInner.Inflate(-1, -1);
            recInner.Height -= 1;
            //Fill the inside of the border
            PaintPopupBackground(g, recInner, colorScheme);

            Color topC = colorScheme.F;
            Color borderC = colorScheme.I;
            Color bottomC = colorScheme.J;
            Rectangle recWidth = rec;
            rec.Height += 1;  //This is needed since we draw 2 pixels height wider
            LinearGradientBrush borderBrush = new LinearGradientBrush(recWidth, topC, bottomC,
                                                                      LinearGradientMode.Vertical);
            Pen borderPen = new Pen(borderBrush);
            borderPen.Dispose();
            borderBrush.Dispose();
            // Alpha runs from 10 at the top to 255 at the bottom over rec after its height was
            // increased, so the border is faint near the top and solid near the bottom.
            borderBrush = new LinearGradientBrush(rec, Color.FromArgb(10, borderC), Color.FromArgb(255, borderC),
                                                  LinearGradientMode.Vertical);
            borderPen = new Pen(borderBrush);
            SmoothingMode mode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            GraphicsPath path = new GraphicsPath();

            path.AddArc(rec.X, rec.Y, 6, 6, -180, 90);
            path.AddLine(rec.X + 2, rec.Y, rec.Right - 3, rec.Y);
            path.AddArc(rec.Right - 7, rec.Y, 6, 6, -90, 90);
            path.AddLine(rec.Right - 1, rec.Y + 2, rec.Right - 1, rec.Bottom - 3);
            path.AddArc(rec.Right - 7, rec.Bottom - 7, 6, 6, 0, 90);
            path.AddLine(rec.Right - 3, rec.Bottom - 1, rec.X + 2, rec.Bottom - 1);
            path.AddArc(rec.X, rec.Bottom - 7, 6, 6, 90, 90);
            path.AddLine(rec.X, rec.Bottom - 3, rec.X, rec.Y + 2);

            // Each straight edge stops 2 pixels short of the corners, where the 4-pixel arcs below
            // join it.
            g.DrawLine(borderPen, recInner.X + 2, recInner.Y, recInner.Right - 3, recInner.Y);
            g.DrawLine(borderPen, recInner.Right - 1, recInner.Y + 2, recInner.Right - 1, recInner.Bottom - 3);
            g.DrawLine(borderPen, recInner.Right - 3, recInner.Bottom - 1, recInner.X + 2, recInner.Bottom - 1);
            g.DrawLine(borderPen, recInner.X, recInner.Bottom - 3, recInner.X, recInner.Y + 2);

            //Draw the joint corners
            g.DrawArc(borderPen, recInner.X, recInner.Y, 4, 4, -180, 90);
            g.DrawArc(borderPen, recInner.Right - 5, recInner.Y, 4, 4, -90, 90);
            g.DrawArc(borderPen, recInner.Right - 5, recInner.Bottom - 5, 4, 4, 90, -90);
            g.DrawArc(borderPen, recInner.X, recInner.Bottom - 5, 4, 4, 180, -90);

            g.SmoothingMode = mode;
            path.Dispose();
            borderPen.Dispose();
            borderBrush.Dispose();
        }

        /// <summary>
        /// Two-band background: the top 20% (truncated) gets a K-to-L gradient and the rest an
        /// M-to-N gradient that is only 30% toward N at its midpoint. For a height of 50, the upper
        /// band is 10 pixels high and the lower band is 40 pixels high, starting at Y+10.
        /// </summary>
        private static void PaintPopupBackground(Graphics g, Rectangle rec, RibbonColors  colorScheme)
        {
                if (rec.Width <= 0 || rec.Height <= 0)
                    return;
                int height = (int) (rec.Height*0.2f);
                Rectangle recUpper = new Rectangle(rec.X, rec.Y, rec.Width, height);

                LinearGradientBrush brush = new LinearGradientBrush(recUpper, colorScheme.K, colorScheme.L,
                                                                    LinearGradientMode.Vertical);

                g.FillRectangle(brush, recUpper);
                brush.Dispose();

                Rectangle recLower = new Rectangle(rec.X, rec.Y + height, rec.Width, rec.Height - height);
                // The lower brush is built on a rectangle one pixel higher than the band, so its
                // gradient starts a pixel above it; Y is restored before filling, so the band
                // itself does not move.
                recLower.Y -= 1;

                brush = new LinearGradientBrush(recLower, colorScheme.M, colorScheme.N, LinearGradientMode.Vertical);
                recLower.Y += 1;
                Blend blend = new Blend(3);
                blend.Positions = new[] {0, .5f, 1};
                blend.Factors = new float[] {0, .3f, 1};
                brush.Blend = blend;

                g.FillRectangle(brush, recLower);
                brush.Dispose();
        }


        protected override void Dispose(bool disposing)
        {
            // The owning group item is told its popup is no longer open whether disposing is true
            // or false; only the components container depends on disposing.
            if (ownerItem is RibbonGroupItem)
                ((RibbonGroupItem)ownerItem).PopupOpened = false;
            if (disposing && components != null)
                components.Dispose();


            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
