/*
 * Lays out, hit-tests and paints the quick access toolbar when it sits in the ribbon's title bar.
 * ComputeLayout measures every item, places them left to right after a small inset followed by the
 * customize button, and records both the full bounds and _tabsBackRect, the strip under the item
 * buttons alone. When space runs short, each Shrink call hides the customize button and one more
 * item, and appends an overflow item at the new end. The next ComputeLayout drops that overflow
 * item and shows every item again. Painting uses separators for Office2010 and a tab-shaped
 * background otherwise, and invalidation and screen conversion go through the owning
 * RibbonTitleBar.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI.Dock;
using Janus.Windows.UI.CommandBars;
using System.Drawing.Drawing2D;

namespace Janus.Windows.Ribbon
{
    internal class TitleBarQuickAccessToolbar : QuickAccessToolbar
    {
        /// <summary>
        /// The title bar that owns this toolbar; repaint requests and the frame offsets used in
        /// PointToScreen come from it.
        /// </summary>
        private RibbonTitleBar _headerLayoutHandler;

        /// <summary>
        /// Covers only the item buttons, without the customize or overflow buttons and without the
        /// added margins; PaintTabHeaderBackground shapes and fills this area.
        /// </summary>
        private Rectangle _tabsBackRect;

        public TitleBarQuickAccessToolbar(Ribbon ribbon, RibbonTitleBar headerLayoutHandler) : base(ribbon)
        {
            _headerLayoutHandler = headerLayoutHandler;
        }

        /// <summary>
        /// Falls back to Office2007 while no ribbon is attached.
        /// </summary>
        private VisualStyle VisualStyle
        {
            get
            {
                if (Ribbon != null)
                    return Ribbon.VisualStyle;
                return VisualStyle.Office2007;
            }
        }
        // The bar's items, customize button, overflow button and bounds are QuickAccessToolbar's items,
        // customizeItem, popupItem and bounds; an item is shown while its isShown is set and areaBounds holds
        // its bounds, as in QuickAccessToolbar.
        public override void Shrink(Graphics g)
        {
            // Once shrinking starts, the customize button is hidden and its width no longer
            // counts; the overflow item is created on the first call and reused afterwards.
            if (customizeItem != null && customizeItem.isShown)
                customizeItem.isShown = false;
            if (popupItem == null)
                popupItem = new QuickAccessOverflowItem(Ribbon, this);

            // Only the last item still shown is hidden, so each call frees one item's width, taken
            // from the right end.
            for (int i = items.Count - 1; i >= 0; i--)
            {
                LayoutItem item = items[i];
                if(item.isShown)
                {
                    item.isShown = false;
                    break;
                }
            }
            int headerWidth = 0;


            RibbonTextRenderer textRenderer = new RibbonTextRenderer(!Ribbon.UseCompatibleTextRendering);

            // The width is rebuilt from the items still shown. _tabsBackRect takes the bare sum,
            // and 14 pixels are added only if at least one item remains. Example: three 22-pixel
            // items with one hidden give 44, a 44-pixel strip, then 58 before the overflow item is
            // added.
            foreach (LayoutItem item in items)
            {
                if (item.isShown)
                {
                    headerWidth += item.areaBounds.Width;

                }
            }
            _tabsBackRect = new Rectangle(bounds.X, bounds.Y, headerWidth,
                                 bounds.Height);
            if(headerWidth > 0)
                headerWidth += 14;
            if (customizeItem != null && customizeItem.isShown)
                headerWidth += customizeItem.areaBounds.Width;

            if (popupItem != null)
            {
                // The overflow item is measured and placed right after the remaining width, at the
                // toolbar's top and full height, and its width completes the new bounds.
                popupItem.CalculateFullItemWidth(g, null, null);
                popupItem.ComputeLayout(g,null, bounds.X + headerWidth, bounds.Y, popupItem.Width, bounds.Height);
                headerWidth += popupItem.areaBounds.Width;
            }
            bounds.Width = headerWidth;
        }
        public override void ComputeLayout(System.Drawing.Graphics g, int x, int y)
        {
            // As QuickAccessToolbar.ComputeLayout: the items are made again after the quick access commands changed.
            if (isUpdateLayout)
                CreateQuickaccessLayout();

            // With the ribbon expanded and more than 4 pixels above, the toolbar moves 4 pixels up
            // and 4 right; with the ribbon minimized, it moves 2 pixels up unconditionally.
            if (!Ribbon.Minimized)
            {
                //Move the content a little bit if there's enough space
                if (y > 4)
                {
                    y -= 4;
                    x += 4;
                }
            }
            else
                y -= 2;

            // extraWidth is the inset before the first item and, without a control box button, the
            // gap before the customize button: 2 pixels for Office2007 and 5 for other styles.
            int extraWidth=2;
            if (VisualStyle != VisualStyle.Office2007)
                extraWidth = 5;

            // Layout runs when there are items or the ribbon shows the customize button; otherwise
            // the bounds become empty and OnPaint draws nothing.
            if (items.Count > 0 || Ribbon.ShowCustomizeButton)
            {//There are items in the ribbon. Compute tabs rectangle
                int headerWidth = 0;
                int headerHeight = 22;
                // Any overflow item left by an earlier Shrink is dropped, because every item is
                // laid out and shown again below.
                popupItem = null;
                RibbonTextRenderer textRenderer = new RibbonTextRenderer(!Ribbon.UseCompatibleTextRendering);
                foreach (var item in items)
                {//First we need to compute the total width of all the items
                    item.CalculateFullItemWidth(g, textRenderer, Ribbon.Font);
                    headerWidth += item.Width;
                }

                // The strip and the toolbar both use a fixed header height of 22 pixels.
                _tabsBackRect = new Rectangle(x, y, headerWidth, headerHeight);

                //Account for the bounces
                if (VisualStyle == VisualStyle.Office2010)
                {
                    // Office2010 adds 10 pixels when there are items or a customize item; other
                    // styles add 14 only when items exist. Example in Office2007: two 22-pixel
                    // items and a 13-pixel customize item give 44 + 14 + 13 = 71.
                    if (headerWidth > 0 || customizeItem != null)
                        headerWidth += 10;
                }
                else if (headerWidth > 0)
                    headerWidth += 14;

                if (customizeItem != null)
                {
                    customizeItem.CalculateFullItemWidth(g, textRenderer, Ribbon.Font);
                    headerWidth += customizeItem.Width;
                }

                // The bounds start at the adjusted x, while the item positions below start
                // extraWidth further right.
                bounds = new Rectangle(x, y, headerWidth, headerHeight);

                x += extraWidth;
                foreach (var item in items)
                {
                    // Each item is placed at the running x with its measured width and marked
                    // shown, which undoes any hiding done by Shrink.
                    item.ComputeLayout(g, null, x, y, item.Width, headerHeight);
                    item.isShown = true;
                    x += item.areaBounds.Width;
                }
                // The gap before the customize button is 14 pixels when the ribbon's effective
                // control box mode is ControlBoxButton, otherwise extraWidth.
                if (Ribbon.GetEffectiveControlBoxMode() == ControlBoxMode.ControlBoxButton)
                    x += 14;
                else
                    x += extraWidth;
                if (customizeItem != null)
                {
                    customizeItem.ComputeLayout(g, null, x, y, customizeItem.Width, headerHeight);
                    customizeItem.isShown =  true;
                }
            }
            else
            {
                bounds = Rectangle.Empty;
            }
        }


        internal override LayoutItem GetItemAt(Point pt)
        {
            // Hit-test order is the customize button (only while shown), then the overflow item,
            // then the shown items from left to right; returns null when nothing contains the
            // point.
            if (customizeItem != null && customizeItem.isShown && customizeItem.areaBounds.Contains(pt))
                return customizeItem;
            if (popupItem != null && popupItem.areaBounds.Contains(pt))
                return popupItem;
            if (items != null)
            {
                foreach (var item in items)
                {
                    if (item.isShown && item.areaBounds.Contains(pt))
                        return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds the tab outline. The left edge follows a circle of diameter arcSize whose
        /// bounding box sits at the top of the surface and ends one pixel right of rec.X. The path
        /// then runs along the bottom, around a half circle of diameter rec.Height that bulges
        /// right of rec.Right, and along the top back to the start. The caller passes the strip's X
        /// as arcSize, so the left curve grows with the strip's distance from the left edge.
        /// </summary>
        private GraphicsPath GetTabsPath(Rectangle rec, int arcSize)
        {
                Rectangle rect = new Rectangle(rec.X - arcSize + 1, 0, arcSize, arcSize);
                System.Drawing.Point centerPt = new System.Drawing.Point(rect.X + rect.Width/2, rect.Y + rect.Height/2);
                float startAngle = -90;
                Point firstPt;
                Point lastPt;

                GraphicsPath backPath = new GraphicsPath();
                // When rec is shorter than half of arcSize, asin of the distance of rec's bottom
                // and top from the circle's center, divided by the radius, gives the angles where
                // those lines cross the circle. A top line that misses the circle yields NaN,
                // which is replaced by 0. The arc starts at the top angle in degrees and sweeps
                // back by the same amount to 0 degrees.
                if (rec.Height < arcSize / 2)
                {
                    double angel = Math.Asin((rec.Bottom - centerPt.Y) / ((double)arcSize / 2));
                    lastPt = new Point(0);
                    lastPt.X = centerPt.X + Convert.ToInt32((Math.Cos(angel) * arcSize / 2));
                    lastPt.Y = centerPt.Y + Convert.ToInt32((Math.Sin(angel) * arcSize / 2));
                    angel = Math.Asin((rec.Y - centerPt.Y) / ((double)arcSize / 2));
                    if (Double.IsNaN(angel))
                        angel = 0;
                    firstPt = new Point(0);
                    firstPt.X = centerPt.X + Convert.ToInt32((Math.Cos(angel) * arcSize / 2));
                    firstPt.Y = centerPt.Y + Convert.ToInt32((Math.Sin(angel) * arcSize / 2));
                    startAngle = (float)((angel / (2 * Math.PI)));
                    startAngle *= 360f;

                }
                else
                {
                    // Otherwise the left edge is a vertical line at the circle's center X, running
                    // down to half of arcSize above the bottom, followed by the default arc from
                    // -90 degrees sweeping 90.
                    firstPt = new Point(centerPt.X, rec.Y);
                    lastPt = new Point(rec.X, rec.Bottom);
                    backPath.AddLine(centerPt.X, rec.Y, centerPt.X, rec.Bottom - arcSize / 2);
                }
                backPath.AddArc(rect, startAngle, -startAngle);
                backPath.AddLine(lastPt.X, lastPt.Y, rec.Right - 1, lastPt.Y);
                backPath.AddArc(rec.Right - rec.Height / 2, rec.Top, rec.Height, rec.Height, 90f, -180f);
                backPath.AddLine(rec.Right - 1, rec.Y, firstPt.X, rec.Y);
                return backPath;
        }
        public override void OnPaint(Graphics g, RibbonColors  colorScheme, Rectangle clipRectangle)
        {//Draw all items that are visible in the current state of ribbon. The items should already have been positioned.

            // Nothing is drawn while the toolbar has no area, as after an empty layout.
            if (bounds.Width <= 0 || bounds.Height <= 0)
                return;
            int x = bounds.X;

            // In Office2010, separators are drawn before and after the items; x tracks the right
            // edge of the shown items only to place the trailing separator 2 pixels past it.
            if (VisualStyle == VisualStyle.Office2010)
            {
                PaintSeparator(g, colorScheme, x);
                x += 5;
            }
            else
                PaintTabHeaderBackground(g, colorScheme);

            RibbonTextRenderer textRenderer = new RibbonTextRenderer(!Ribbon.UseCompatibleTextRendering);

            foreach (var item in items)
            {
                if (item.isShown)
                {
                    item.Paint(g, textRenderer, colorScheme, Ribbon.Font, Ribbon.ForeColorDark,  clipRectangle);
                    x += item.areaBounds.Width;
                }
            }
            if (VisualStyle == VisualStyle.Office2010)
                PaintSeparator(g, colorScheme, x + 2);

            if (customizeItem != null && customizeItem.isShown)
            {
                customizeItem.Paint(g, null, colorScheme,null, Color.Empty, clipRectangle);
            }
            if (popupItem != null)
            {
                popupItem.Paint(g, null, colorScheme, null, Color.Empty, clipRectangle);
            }
        }

        /// <summary>
        /// Draws a 3-pixel-wide vertical separator inset 5 pixels from the top and 4 from the
        /// bottom. It has a translucent white fill that is brightest in the middle, a darker
        /// translucent line down its center column, and small arcs capping the ends. The arcs are
        /// clipped to a 2-pixel ring outside the separator, and the previous clip and smoothing
        /// mode are restored afterwards.
        /// </summary>
        private void PaintSeparator(Graphics g, RibbonColors  colorScheme, int x)
        {
            SmoothingMode mode = g.SmoothingMode;

            Rectangle recSep = new Rectangle(x, bounds.Y + 5, 3, bounds.Height - 9);
            Rectangle recInner = recSep;
            recInner.Y -= 1;
            recInner.Height += 1;
            Blend blend = new Blend(3);
            blend.Positions = new float[] { 0, .5f, 1 };
            blend.Factors = new float[] { 0, 1, 0 };
            LinearGradientBrush innerBr = new LinearGradientBrush(recInner, Color.FromArgb(87, Color.White),
                                                                  Color.FromArgb(92, Color.White),
                                                                  LinearGradientMode.Vertical);
            innerBr.Blend = blend;
            Pen innerPen = new Pen(innerBr);
            g.FillRectangle(innerBr, recSep);
            LinearGradientBrush blackBr = new LinearGradientBrush(recInner, Color.FromArgb(92, Color.Black),
                                                                  Color.FromArgb(94, Color.Black),
                                                                  LinearGradientMode.Vertical);
            blackBr.Blend = blend;
            Pen blackPen = new Pen(blackBr);
            g.DrawLine(blackPen, x + 1, recSep.Top, x + 1, recSep.Bottom - 1);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            var clipReg = g.Clip;
            Rectangle recClip = recSep;
            recClip.Inflate(2, 2);
            Region reg = new Region(recClip);
            reg.Exclude(recSep);
            g.Clip = reg;
            g.DrawArc(innerPen, x, recSep.Top - 1, 2, 2, 0, -180);
            g.DrawArc(innerPen, x, recSep.Bottom - 2, 2, 2, 0, 180);
            g.SmoothingMode = mode;
            reg.Dispose();
            g.Clip = clipReg;
            innerPen.Dispose();
            blackPen.Dispose();
            blackBr.Dispose();
            innerBr.Dispose();
        }

        /// <summary>
        /// Used by every style except Office2010, and only while the strip under the items has an
        /// area; the strip is drawn as the tab shape from GetTabsPath.
        /// </summary>
        private void PaintTabHeaderBackground(Graphics g, RibbonColors  colorScheme)
        {
            bool active = Ribbon.IsCaptionActive();
            if (_tabsBackRect.Width > 0 && _tabsBackRect.Height > 0)
            {
                SmoothingMode mode = g.SmoothingMode;
                g.SmoothingMode = SmoothingMode.AntiAlias;

                int headerHeight = _tabsBackRect.Height;
                Rectangle rectHeader = _tabsBackRect;
                // The first outline is stroked with colorScheme.dn on a path one pixel wider to
                // the left and one pixel taller at the top than the strip, so it frames the filled
                // shape from outside.
                rectHeader.Inflate(0, 1);
                rectHeader.Height -= 1;
                Pen borderPen = new Pen(colorScheme.dn);
                rectHeader.X -= 1;
                rectHeader.Width += 1;
                GraphicsPath backPath = GetTabsPath(rectHeader, _tabsBackRect.X);
                rectHeader.X += 1;
                rectHeader.Width -= 1;
                g.DrawPath(borderPen, backPath);
                borderPen.Dispose();
                backPath.Dispose();

                rectHeader = _tabsBackRect;
                rectHeader.Height -= 1;

                backPath = GetTabsPath(rectHeader, _tabsBackRect.X);

                //Fill the rectangle
                Blend blend = new Blend();

                // An inactive caption fills with the do-to-dp gradient and an active one with
                // ai-to-aj, each with its own blend.
                if (!active)
                {
                    using (LinearGradientBrush backBrush = new LinearGradientBrush(_tabsBackRect, colorScheme.@do, colorScheme.dp,
                                                                LinearGradientMode.Vertical))
                    {
                        blend.Positions = new float[] { 0, .75f, 1 };
                        blend.Factors = new[] { 0, 1f, .25f };
                        backBrush.Blend = blend;
                        backPath.GetBounds();
                        g.FillPath(backBrush, backPath);
                    }
                }
                else
                {
                    // New gradient colors for Ribbon in active state
                    using (LinearGradientBrush backBrush = new LinearGradientBrush(_tabsBackRect, colorScheme.ai, colorScheme.aj,
                                                                                   LinearGradientMode.Vertical))
                    {
                        blend.Positions = new float[] { 0, 0.5f, 1 };
                        blend.Factors = new[] { 0, 1, .75f };
                        backBrush.Blend = blend;
                        g.FillPath(backBrush, backPath);
                    }
                }
                
                borderPen = new Pen(Color.FromArgb(64, colorScheme.dn));
                // A faint line two pixels below the top extends left by a seventh and right by an
                // eighth of the strip's X, and the outline is then stroked again with an ag-to-ah
                // gradient.
                g.DrawLine(borderPen, rectHeader.X - _tabsBackRect.X/7, rectHeader.Y + 2, rectHeader.Right + _tabsBackRect.X/8, rectHeader.Y + 2);
                borderPen.Dispose();

                Brush  brush = new LinearGradientBrush(_tabsBackRect, colorScheme.ag, colorScheme.ah, LinearGradientMode.Vertical);     
                Pen pen = new Pen(brush);              
                g.DrawPath(pen, backPath);
                pen.Dispose();
                brush.Dispose();
                backPath.Dispose();
                g.SmoothingMode = mode;
                
            }

        }
        internal override void Invalidate(bool update)
        {
            // Not while the ribbon merges (its title bar lays out again once the merge is done).
            if (_headerLayoutHandler != null && !Ribbon._isMerging)
                _headerLayoutHandler.Invalidate(update);
        }
        internal override System.Drawing.Point PointToScreen(LayoutItem item, System.Drawing.Point clientPt)
        {
            // Items inside a popup menu convert through their own popup window.
            if (item.Owner is PopupMenuWindow)
                return item.Owner.PointToScreen(clientPt);
            // The title bar strip lies in the ribbon's client area unless the frame handler (nonClientAreaHandler)
            // paints it in the form's frame, above and left of the client area.
            if (Ribbon.nonClientAreaHandler != null)
            {
                //Account for the padding that the caption group has
                clientPt.Y = clientPt.Y - _headerLayoutHandler.Bounds.Height;
                clientPt.X = clientPt.X - _headerLayoutHandler.FrameSize.Width;
            }

            System.Drawing.Point screenPt = base.PointToScreen(item, clientPt);
            return screenPt;
        }
    }
}
