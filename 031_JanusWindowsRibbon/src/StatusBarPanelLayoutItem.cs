/*
 * Lays out, paints and routes mouse input for one side of a ribbon status bar, turning a command
 * collection into layout items placed left to right. The status bar drives it in order.
 * CalculateLayoutWidth rebuilds the item list when it is marked stale and measures it.
 * ComputeLayout then places items within given bounds and hides any that overflow, and Draw paints
 * the background, separators, items and, on the right panel, a size grip. Mouse methods hit-test
 * the shown items and forward events to them; the ICommandLayout members let the designer add
 * commands to the matching left or right collection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// One instance per panel side; panelType_ decides whether it behaves as LeftPanel or
    /// RightPanel. Only RightPanel gets the leading separator, the 2-px start offset and the size
    /// grip.
    /// </summary>
    internal class StatusBarPanelLayoutItem : ICommandLayout, Design.ISupportsDesignerMouse
    {
        /// <summary>
        /// Starts with the stale flag set, so the first CalculateLayoutWidth builds layoutItems_;
        /// until then the list is null.
        /// </summary>
        internal StatusBarPanelLayoutItem(CommandCollection commands, RibbonStatusBar statusBar, StatusBarPanelType panelType)
        {
            commands_ = commands;
            mustInitializeLayoutItems_ = true;
            statusBar_ = statusBar;
            panelType_ = panelType;
        }

        private CommandCollection commands_;

        /// <summary>
        /// Dirty flag read only by CalculateLayoutWidth; set by the constructor and
        /// InvalidateLayoutItems, cleared at the end of a rebuild.
        /// </summary>
        private bool mustInitializeLayoutItems_;

        /// <summary>
        /// Built by InitializeLayoutItems in command order, plus an optional designer item.
        /// CalculateItemWidth, ComputeLayout and Draw read it without a null check, so
        /// CalculateLayoutWidth must have run first.
        /// </summary>
        internal IList<LayoutItem> layoutItems_;

        private RibbonStatusBar statusBar_ = null;

        /// <summary>
        /// Bounds from the last ComputeLayout; Draw paints nothing while it is empty, and
        /// DrawPanelSeparator uses its top and bottom.
        /// </summary>
        internal Rectangle panelBounds_ = Rectangle.Empty;

        private StatusBarPanelType panelType_;

        /// <summary>
        /// Set when a press lands on a shown item, so OnWmMouseUp acts only on releases that follow
        /// a press on this panel.
        /// </summary>
        private bool mouseDown_;

        /// <summary>
        /// Size-grip area computed by ComputeLayout; non-empty only on the right panel with
        /// ShowSizeGrip, and Draw paints the grip only when it is non-empty.
        /// </summary>
        internal Rectangle sizeGripRectangle_ = Rectangle.Empty;

        /// <summary>
        /// Returns <see cref="Ribbon.VisualStyle.Office2007"/> when no status bar is set.
        /// </summary>
        public VisualStyle VisualStyle
        {
            get
            {
                if (statusBar_ != null)
                {
                    return statusBar_.VisualStyle;
                }
                return VisualStyle.Office2007;
            }
        }

        private bool designerMouseIn;

        #region Design.ISupportsDesignerMouse Members

        public bool DesignerMouseIn
        {
            get { return designerMouseIn; }
            // Repaints the status bar only on a real change. The setter does not mark the list
            // stale, so the designer item in layoutItems_ follows this flag only at the next
            // InitializeLayoutItems.
            set
            {
                // No hover mark while the status bar has a popup open (the status bar keeps no
                // context menu of its own: ICommandContainer.RibbonContextMenu is null).
                if (statusBar_ != null && statusBar_.PopupMenu != null)
                {
                    value = false;
                }
                if (designerMouseIn != value)
                {
                    designerMouseIn = value;
                    statusBar_.Invalidate();
                }
            }
        }

        /// <summary>
        /// Forwards to the public property so designer calls also get the popup check and repaint.
        /// </summary>
        bool Design.ISupportsDesignerMouse.DesignerMouseIn
        {
            get { return DesignerMouseIn; }
            set { DesignerMouseIn = value; }
        }

        #endregion

        /// <summary>
        /// Only marks the list stale; the rebuild waits for the next CalculateLayoutWidth, so that
        /// must run before ComputeLayout or Draw see the new items.
        /// </summary>
        internal void InvalidateLayoutItems()
        {
            mustInitializeLayoutItems_ = true;
        }

        /// <summary>
        /// Maps a command's type to its layout item class, each bound to the status bar with a null
        /// third argument. LargeButton and SmallButton share ButtonItem, and any other type, such
        /// as Gallery or RibbonTab, returns null so the command gets no item.
        /// </summary>
        internal LayoutItem CreateLayoutItem(CommandBase command)
        {
            switch (command.CommandType)
            {
                case CommandType.Separator:
                    return new SeparatorLayoutItem(command, statusBar_, null);
                case CommandType.ButtonGroup:
                    return new ButtonGroupItem(command, statusBar_, null);
                case CommandType.ContainerControl:
                    return new ContainerControlItem((ContainerControlCommand)command, statusBar_, null);
                case CommandType.DropDownButton:
                    return new DropDownButtonItem((DropDownCommand)command, statusBar_, null);
                case CommandType.LargeButton:
                case CommandType.SmallButton:
                    return new ButtonItem((ButtonCommand)command, statusBar_, null);
                case CommandType.Label:
                    return new LabelItem(command as LabelCommand, statusBar_, null);
                case CommandType.StatusBarPanel:
                    return new StatusBarPanelItem(command as StatusBarPanel, statusBar_, null);
                default:
                    return null;
            }
        }

        internal void InitializeLayoutItems()
        {
            if (layoutItems_ != null)
            {
                // On a rebuild, removes every child control of the status bar, not only those
                // belonging to this panel's items; the first build skips this.
                statusBar_.Controls.Clear();
            }
            layoutItems_ = new List<LayoutItem>();

            // Hidden commands and those CreateLayoutItem rejects get no item, so item positions
            // need not match command positions.
            foreach (CommandBase command in commands_)
            {
                if (command.Visible)
                {
                    LayoutItem layoutItem = CreateLayoutItem(command);
                    if (layoutItem != null)
                    {
                        layoutItems_.Add(layoutItem);
                    }
                }
            }

            // With the designer mouse over the panel, a NewCommandDesignerItem is appended last,
            // so it is measured, placed and hit-tested like the other items.
            if (DesignerMouseIn)
            {
                LayoutItem addCommandLayoutItem = new NewCommandDesignerItem(statusBar_, this, false);
                layoutItems_.Add(addCommandLayoutItem);
            }

            mustInitializeLayoutItems_ = false;
        }

        internal int CalculateLayoutWidth(Graphics g, RibbonTextRenderer textRenderer, Font font)
        {
            // This is the only method that rebuilds layoutItems_ when it is stale.
            if (mustInitializeLayoutItems_)
            {
                InitializeLayoutItems();
            }

            int panelWidth = 0;
            // A separator is 2 px wide in Office2007 and 3 px in other styles, matching the lines
            // DrawPanelSeparator paints.
            int separatorWidth = (VisualStyle == VisualStyle.Office2007) ? 2 : 3;

            for (int i = 0; i < layoutItems_.Count; i++)
            {
                LayoutItem layoutItem = layoutItems_[i];

                // Each item measures itself here and stores the result in Width, which
                // CalculateItemWidth and ComputeLayout later reuse.
                layoutItem.CalculateFullItemWidth(g, textRenderer, font);

                panelWidth += layoutItem.Width;

                // Only StatusBarPanelItem entries are followed by a separator, and never the last
                // entry. Example in Office2007: panels 50, 60 and 40 wide give 50+2+60+2+40 = 154.
                if (layoutItem is StatusBarPanelItem && i < layoutItems_.Count - 1)
                {
                    panelWidth += separatorWidth;
                }
            }

            // The right panel adds 18 for the size grip and one more separator for its leading
            // edge. Continuing the example: 154+18 = 172, then +2 = 174. An empty right panel with
            // the grip still gets 18+2 = 20; without the grip it stays 0.
            if (panelType_ == StatusBarPanelType.RightPanel)
            {
                if (statusBar_.ShowSizeGrip)
                {
                    panelWidth += 18;
                }

                if (panelWidth > 0)
                {
                    panelWidth += separatorWidth;
                }
            }

            return panelWidth;
        }

        /// <summary>
        /// Repeats the CalculateLayoutWidth sum without re-measuring or rebuilding, so it reflects
        /// the Width values from the last measure.
        /// </summary>
        internal int CalculateItemWidth()
        {
            int count = 0;
            int separatorWidth = (VisualStyle == VisualStyle.Office2007) ? 2 : 3;

            for (int i = 0; i < layoutItems_.Count; i++)
            {
                LayoutItem layoutItem = layoutItems_[i];

                count += layoutItem.Width;

                if (layoutItem is StatusBarPanelItem && i < layoutItems_.Count - 1)
                {
                    count += separatorWidth;
                }

            }


            if (panelType_ == StatusBarPanelType.RightPanel)
            {
                if (statusBar_.ShowSizeGrip)
                {
                    count += 18;
                }

                if (count > 0)
                {
                    count += separatorWidth;
                }
            }

            return count;
        }

        internal void ComputeLayout(Graphics g, RibbonTextRenderer textRenderer, Rectangle bounds)
        {
            // Kept for Draw and the separator drawing; hit-testing uses each item's own
            // areaBounds.
            panelBounds_ = bounds;
            int x = bounds.X;

            if (panelType_ == StatusBarPanelType.RightPanel)
            {
                // The right panel starts 2 px in, leaving room for the leading separator Draw
                // paints at panelBounds_.X.
                x += 2;
            }

            // In Office2007, items start 1 px below the top and lose 2 px of height; a 22-px
            // bounds gives items Y = Top+1 and height 22-1-1 = 20.
            int separatorOffset = VisualStyle == VisualStyle.Office2007 ? 1 : 0;
            int separatorWidth = (VisualStyle == VisualStyle.Office2007) ? 2 : 3;

            for (int i = 0; i < layoutItems_.Count; i++)
            {
                LayoutItem layoutItem = layoutItems_[i];

                // An item that would cross the right edge is hidden, yet x still advances by its
                // width, so every later item is hidden too rather than filling the gap. Hidden
                // items are skipped by drawing and hit-testing.
                if (x + layoutItem.Width > bounds.Right || x < 0)
                {
                    layoutItem.isShown = false;
                    x += layoutItem.Width;
                }
                else
                {
                    layoutItem.isShown = true;

                    // The item lays itself out in the given slot; x then advances by the
                    // areaBounds width it produced, which may differ from Width.
                    layoutItem.ComputeLayout(g, textRenderer, x, bounds.Top + separatorOffset, layoutItem.Width, bounds.Height - separatorOffset - 1);

                    x += layoutItem.areaBounds.Width;

                    if (layoutItem is StatusBarPanelItem && i < layoutItems_.Count - 1)
                    {
                        x += separatorWidth;
                    }
                }
            }

            if (panelType_ == StatusBarPanelType.RightPanel)
            {
                if (statusBar_.ShowSizeGrip)
                {
                    // The grip is 20 px wide, ending 1 px before the right edge at full height,
                    // and is copied to the status bar's own field. On the left panel it is always
                    // empty.
                    sizeGripRectangle_ = new Rectangle(bounds.Right - 21, bounds.Y, 20, bounds.Height);
                }
                else
                {
                    sizeGripRectangle_ = Rectangle.Empty;
                }
                statusBar_.sizeGripRectangle = sizeGripRectangle_;
            }
            else
            {
                sizeGripRectangle_ = Rectangle.Empty;
            }
        }

        /// <summary>
        /// Returns the first shown item whose areaBounds contains the point, or null when none does
        /// or the list has not been built.
        /// </summary>
        internal LayoutItem GetLayoutItemFromPoint(int x, int y)
        {
            if (layoutItems_ != null)
            {
                foreach (LayoutItem layoutItem in layoutItems_)
                {
                    if (layoutItem.isShown && layoutItem.areaBounds.Contains(x, y))
                    {
                        return layoutItem;
                    }
                }
            }
            return null;
        }

        internal CommandBase GetCommandFromPoint(int x, int y)
        {
            LayoutItem itemPoint = GetLayoutItemFromPoint(x, y);

            if (itemPoint != null)
            {
                return itemPoint.Command;
            }

            return null;
        }

        /// <summary>
        /// Matches by reference and ignores isShown, so an item hidden by overflow is still
        /// returned.
        /// </summary>
        internal LayoutItem GetLayoutItemFromCommand(CommandBase command)
        {
            if (layoutItems_ != null)
            {
                foreach (LayoutItem layoutItem in layoutItems_)
                {
                    if (layoutItem.Command == command)
                    {
                        return layoutItem;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Clears the press flag first, then forwards the release to whichever shown item is under
        /// the pointer, which may differ from the pressed one. It returns true whenever a press
        /// began here, even if released outside every item.
        /// </summary>
        public bool OnWmMouseUp(MouseEventArgs e)
        {
            if (mouseDown_)
            {
                mouseDown_ = false;

                LayoutItem layoutItem = GetLayoutItemFromPoint(e.X, e.Y);
                if (layoutItem != null)
                {
                    layoutItem.OnMouseUp(e);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Records the item as the status bar's PushCommand before forwarding the press; returns
        /// false when no shown item is hit, leaving the press for the caller to route.
        /// </summary>
        internal bool OnWmMouseDown(MouseEventArgs e)
        {
            LayoutItem layoutItem = GetLayoutItemFromPoint(e.X, e.Y);
            if (layoutItem != null)
            {
                mouseDown_ = true;

                statusBar_.PushCommand = layoutItem;
                layoutItem.OnMouseDown(e);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Makes the hovered item the status bar's FocusedItem; with no item under the pointer it
        /// leaves FocusedItem unchanged and returns false.
        /// </summary>
        internal bool OnMouseMove(MouseEventArgs e)
        {
            LayoutItem layoutItemMouseIn = GetLayoutItemFromPoint(e.X, e.Y);

            if (layoutItemMouseIn != null)
            {
                statusBar_.FocusedItem = layoutItemMouseIn;

                layoutItemMouseIn.OnMouseMove(e);
                return true;
            }

            return false;
        }


        internal void Draw(Graphics g, RibbonTextRenderer textRenderer, RibbonColors colorScheme,
                                  Font font, Rectangle clipBounds)
        {
            // Nothing is painted until ComputeLayout has given the panel a non-empty area.
            if (panelBounds_.Width <= 0 || panelBounds_.Height <= 0)
            {
                return;
            }
            DrawBackgroundGradient(g, colorScheme, panelBounds_);

            if (panelType_ == StatusBarPanelType.RightPanel)
            {
                // Leading separator at the panel's left edge, in the 2 px that ComputeLayout
                // leaves free.
                DrawPanelSeparator(g, panelBounds_.X, colorScheme);
            }

            for (int i = 0; i < layoutItems_.Count; i++)
            {
                LayoutItem layoutItem = layoutItems_[i];

                if (layoutItem.isShown)
                {
                    // Items wholly outside the clip region are not painted, but their trailing
                    // separator still is.
                    Rectangle layoutItemClipBounds = Rectangle.Intersect(clipBounds, layoutItem.areaBounds);

                    if (layoutItemClipBounds.Width > 0 && layoutItemClipBounds.Height > 0)
                    {
                        // Hot or pushed focusable items use the scheme's normalText color; all
                        // others use the status bar's ForeColor.
                        if ((layoutItem.Hot || layoutItem.Pushed) && layoutItem.Focusable)
                        {
                            layoutItem.Paint(g, textRenderer, statusBar_.colorScheme, font, colorScheme.normalText, clipBounds);
                        }
                        else
                        {
                            layoutItem.Paint(g, textRenderer, statusBar_.colorScheme, font, statusBar_.ForeColor, clipBounds);
                        }
                    }

                    if (layoutItem is StatusBarPanelItem && i < layoutItems_.Count - 1)
                    {
                        DrawPanelSeparator(g, layoutItem.areaBounds.Right, colorScheme);
                    }
                }
            }

            // Painted last, so the grip lies on top of any item.
            if (!sizeGripRectangle_.IsEmpty)
            {
                DrawSizeGrip(g, colorScheme);
            }
        }

        /// <summary>
        /// Paints a staircase of 2x2 dots: three along the bottom, two in a row 4 px higher, and
        /// one 4 px above that, each step 4 px left. Each dot is a light square with a dark one 1
        /// px up and left, so the light color shows as a highlight. Example for Office2007 with a
        /// grip at X=100, Y=0, 20x22: the right edge is 116, rows lie at y 18, 14 and 10, with dots
        /// at x 116, 112, 108; then 116, 112; then 116.
        /// </summary>
        private void DrawSizeGrip(Graphics g, RibbonColors colorScheme)
        {
            System.Drawing.Brush darkBrush = null;
            System.Drawing.Brush lightBrush = null;

            darkBrush = new System.Drawing.SolidBrush(colorScheme.sizeGripDark);
            lightBrush = new System.Drawing.SolidBrush(colorScheme.sizeGripLight);

            int sepOffsetX = (VisualStyle == VisualStyle.Office2007) ? 4 : 1;
            int sepOffsetY = (VisualStyle == VisualStyle.Office2007) ? 4 : 2;

            Rectangle sizeGripRect = sizeGripRectangle_;
            sizeGripRect.Width -= sepOffsetX;
            Rectangle dotRect;
            for (int i = 0; i <= 2; i++)
            {
                dotRect = new Rectangle(sizeGripRect.Right, sizeGripRect.Bottom - sepOffsetY, 2, 2);
                g.FillRectangle(lightBrush, dotRect);

                dotRect.Offset(-1, -1);
                g.FillRectangle(darkBrush, dotRect);

                sizeGripRect.Width -= 4; // horizontal shift of the next diagonal set of 3 dots
            }
            sizeGripRect.Width = sizeGripRectangle_.Width - sepOffsetX; // back to normal size


            // Moves the second row 4 px up.
            sizeGripRect.Height -= 4;

            for (int j = 0; j <= 1; j++)
            {
                dotRect = new Rectangle(sizeGripRect.Right, sizeGripRect.Bottom - sepOffsetY, 2, 2);
                g.FillRectangle(lightBrush, dotRect);

                dotRect.Offset(-1, -1);
                g.FillRectangle(darkBrush, dotRect);

                sizeGripRect.Width -= 4;
            }
            sizeGripRect.Width = sizeGripRectangle_.Width - sepOffsetX;
            // Single top dot: the height is still reduced by 4, and 4 more is subtracted here,
            // placing it 8 px above the bottom row.
            dotRect = new Rectangle(sizeGripRect.Right, sizeGripRect.Bottom - 4 - sepOffsetY, 2, 2);
            g.FillRectangle(lightBrush, dotRect);

            dotRect.Offset(-1, -1);
            g.FillRectangle(darkBrush, dotRect);

            // Both brushes are created on each call and disposed here.
            if (darkBrush != null)
            {
                darkBrush.Dispose();
                darkBrush = null;
            }
            if (lightBrush != null)
            {
                lightBrush.Dispose();
                lightBrush = null;
            }
        }

        /// <summary>
        /// Draws a vertical separator whose left line is at x, over the full panel height; panels
        /// under 3 px tall get none.
        /// </summary>
        private void DrawPanelSeparator(Graphics g, int x, RibbonColors colorScheme)
        {
            if (panelBounds_.Height < 3)
            {
                return;
            }

            if (VisualStyle == VisualStyle.Office2007)
            {
                // Office2007 uses a dark 1-px line at x and a white one at x+1. Blend factors 0,
                // 0.5, 0 keep both ends at the 70-alpha start color and move halfway toward the
                // opaque color at mid-height, so each line is strongest in the middle.
                using (System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(new Point(x, panelBounds_.Top), new Point(x, panelBounds_.Bottom - 1),
                                                                                                    Color.FromArgb(70, colorScheme.menuSeparatorDark), colorScheme.menuSeparatorDark))
                {

                    System.Drawing.Drawing2D.Blend positionsFactors = new System.Drawing.Drawing2D.Blend();
                    positionsFactors.Positions = new float[] { 0f, 0.5f, 1.0f };
                    positionsFactors.Factors = new float[] { 0f, 0.5f, 0f };
                    brush.Blend = positionsFactors;

                    using (Pen penDark = new Pen(brush))
                    {
                        g.DrawLine(penDark, x, panelBounds_.Top, x, panelBounds_.Bottom - 1);
                    }
                }
                using (System.Drawing.Drawing2D.LinearGradientBrush brush1 = new System.Drawing.Drawing2D.LinearGradientBrush(new Point(x + 1, panelBounds_.Top), new Point(x + 1, panelBounds_.Bottom - 1),
                                                                                                    Color.FromArgb(70, Color.White), Color.White))
                {
                    System.Drawing.Drawing2D.Blend positionsFactors = new System.Drawing.Drawing2D.Blend();
                    positionsFactors.Positions = new float[] { 0f, 0.5f, 1.0f };
                    positionsFactors.Factors = new float[] { 0f, 0.5f, 0f };
                    brush1.Blend = positionsFactors;
                    using (Pen penLight = new Pen(brush1))
                    {
                        g.DrawLine(penLight, x + 1, panelBounds_.Top, x + 1, panelBounds_.Bottom - 1);
                    }
                }
            }
            else
            {
                Rectangle bounds = new Rectangle(x, panelBounds_.Top, x + 2, panelBounds_.Height + 1);

                System.Drawing.Color dark1 = Color.Empty;
                System.Drawing.Color dark2 = Color.Empty;
                System.Drawing.Color light1 = Color.Empty;
                System.Drawing.Color light2 = Color.Empty;

                // A Default scheme is first resolved to the application-wide default through
                // VisualStyleManager.
                OfficeColorScheme scheme = statusBar_.OfficeColorScheme;
                if (scheme == OfficeColorScheme.Default)
                {
                    scheme = RibbonUtilities.ConvertOfficeColorScheme(Common.VisualStyleManager.DefaultOfficeColorScheme);
                }

                // Blue, Silver and Black use fixed color pairs; Custom derives its colors from an
                // accent color.
                switch (scheme)
                {
                    case OfficeColorScheme.Blue:
                        dark1 = Color.FromArgb(202, 216, 232);
                        dark2 = Color.FromArgb(121, 143, 167);

                        light1 = Color.FromArgb(50, Color.White);
                        light2 = Color.FromArgb(115, Color.White);
                        break;

                    case OfficeColorScheme.Silver:
                        dark1 = Color.FromArgb(193, 197, 201);
                        dark2 = Color.FromArgb(117, 121, 125);

                        light1 = Color.FromArgb(50, Color.White);
                        light2 = Color.FromArgb(96, Color.White);
                        break;

                    case OfficeColorScheme.Black:
                        dark1 = Color.FromArgb(77, 77, 77);
                        dark2 = Color.FromArgb(0, 0, 0);

                        light1 = Color.FromArgb(13, Color.White);
                        light2 = Color.FromArgb(40, Color.White);
                        break;

                    case OfficeColorScheme.Custom:

                        Color accentColor = statusBar_.OfficeCustomColor;
                        if (accentColor.IsEmpty)
                        {
                            accentColor = Common.VisualStyleManager.DefaultOfficeCustomColor;
                        }

                        // Very bright accents, above 0.85 brightness, are first blended with black
                        // by 0.75, so the next test sees a darker color.
                        if (accentColor.GetBrightness() > 0.85)
                        {
                            accentColor = RibbonUtilities.BlendColors(accentColor, Color.Black, (float)0.75);
                        }

                        // Accents above 0.35 brightness get dark lines blended with white and
                        // stronger highlights. Darker accents keep the accent itself as dark2,
                        // with faint highlights using the same alpha values as the Black scheme.
                        if (accentColor.GetBrightness() > 0.35f)
                        {
                            dark1 = RibbonUtilities.BlendColors(accentColor, Color.White, 0.45f);
                            dark2 = RibbonUtilities.BlendColors(accentColor, Color.White, 0.95f);

                            light1 = Color.FromArgb(50, Color.White);
                            light2 = Color.FromArgb(115, Color.White);
                        }
                        else
                        {
                            dark1 = RibbonUtilities.BlendColors(accentColor, Color.White, 0.7f);
                            dark2 = accentColor;

                            light1 = Color.FromArgb(13, Color.White);
                            light2 = Color.FromArgb(40, Color.White);
                        }

                        break;
                }

                // Three lines make the 3-px separator: the dark gradient at x+1 and light ones at
                // x and x+2. Blend factors 0, 1, 0 at positions 0, 0.65, 1 start and end at the
                // first color and reach the second at 65% of the height.
                using (System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(bounds, dark1, dark2,
                                                     System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                {

                    System.Drawing.Drawing2D.Blend positionsFactors = new System.Drawing.Drawing2D.Blend(3);
                    positionsFactors.Positions = new float[] { 0.0f, 0.65f, 1.0f };
                    positionsFactors.Factors = new float[] { 0f, 1f, 0f };
                    brush.Blend = positionsFactors;
                    using (Pen penDark = new Pen(brush))
                    {
                        g.DrawLine(penDark, x + 1, panelBounds_.Y, x + 1, panelBounds_.Bottom - 1);
                    }
                }

                using (System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(bounds, light1, light2,
                                                     System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                {
                    System.Drawing.Drawing2D.Blend positionsFactors = new System.Drawing.Drawing2D.Blend(3);
                    positionsFactors.Positions = new float[] { 0.0f, 0.65f, 1.0f };
                    positionsFactors.Factors = new float[] { 0f, 1f, 0f };
                    brush.Blend = positionsFactors;

                    using (Pen penLight = new Pen(brush))
                    {
                        g.DrawLine(penLight, x, panelBounds_.Y, x, panelBounds_.Bottom - 1);
                        g.DrawLine(penLight, x + 2, panelBounds_.Y, x + 2, panelBounds_.Bottom - 1);
                    }
                }
            }
        }

        /// <summary>
        /// Flat fill: the left panel uses backgroundGradientLightest and the right panel the
        /// Selected variant; any exception raised while painting is swallowed.
        /// </summary>
        internal void DrawBackground(Graphics g, RibbonColors colorScheme, Rectangle bounds)
        {
            try
            {
                if (panelType_ == StatusBarPanelType.LeftPanel)
                {
                    using (System.Drawing.Brush brush = new System.Drawing.SolidBrush(colorScheme.backgroundGradientLightest))
                    {
                        g.FillRectangle(brush, bounds);
                    }
                }
                else
                {
                    using (System.Drawing.Brush brush = new System.Drawing.SolidBrush(colorScheme.backgroundGradientSelectedLightest))
                    {
                        g.FillRectangle(brush, bounds);
                    }
                }
            }
            catch
            {
                // Ignore this exception.
            }
        }

        internal void DrawBackgroundGradient(Graphics g, RibbonColors colorScheme, Rectangle bounds)
        {
            // Office2007 splits the area into a top band of about a third and a bottom band. For
            // height 22: (int)(22*0.33)+1 = 8, so the top band is 8 px and the bottom 14 px.
            if (VisualStyle == VisualStyle.Office2007)
            {
                // Create a slightly lighter rectangle of a 1/3 height of the original rectangle
                int topRectHeight = (int)(bounds.Height * 0.33f) + 1;
                OfficeColorScheme scheme = statusBar_.OfficeColorScheme;

                Rectangle topRect = new Rectangle(bounds.Left, bounds.Top, bounds.Width, topRectHeight);
                Rectangle bottomRect = new Rectangle(bounds.Left, bounds.Top + topRectHeight, bounds.Width, bounds.Height - topRectHeight);

                // The left panel uses the normal gradient colors and the right panel the Selected
                // ones.
                if (panelType_ == StatusBarPanelType.LeftPanel)
                {
                    using (System.Drawing.Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(topRect,
                                     colorScheme.backgroundGradientLight, colorScheme.backgroundGradientDark, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                    {
                        g.FillRectangle(brush, topRect);
                    }

                    // The bottom brush rectangle is inflated 1 px up and down, so its gradient
                    // spans slightly past the filled area.
                    using (System.Drawing.Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(Rectangle.Inflate(bottomRect, 0, 1),
                                    colorScheme.backgroundGradientLighter, colorScheme.backgroundGradientLightest, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                    {
                        g.FillRectangle(brush, bottomRect);
                    }
                }
                else
                {
                    using (System.Drawing.Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(topRect,
                                     colorScheme.backgroundGradientSelectedLight, colorScheme.backgroundGradientSelectedDark, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                    {
                        g.FillRectangle(brush, topRect);
                    }

                    using (System.Drawing.Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(Rectangle.Inflate(bottomRect, 0, 1),
                                    colorScheme.backgroundGradientSelectedLighter, colorScheme.backgroundGradientSelectedLightest, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                    {
                        g.FillRectangle(brush, bottomRect);
                    }
                }
            }
            else
            {
                Rectangle topRect = bounds;
                System.Drawing.Drawing2D.LinearGradientBrush brush1 = new System.Drawing.Drawing2D.LinearGradientBrush(topRect,
                                     colorScheme.backgroundGradientLight, colorScheme.backgroundGradientDark, System.Drawing.Drawing2D.LinearGradientMode.Vertical);

                // Other styles fill the whole area with one gradient. Its Blend reaches 65% of the
                // way to the dark color at 40% of the height (55% for the Black scheme) and the
                // full dark color from 95% down.
                System.Drawing.Drawing2D.Blend positionsFactors = new System.Drawing.Drawing2D.Blend(4);
                positionsFactors.Positions = new float[] { 0, 0.4f, 0.95f, 1 };
                if (statusBar_ == null || statusBar_.OfficeColorScheme != OfficeColorScheme.Black)
                {
                    positionsFactors.Factors = new float[] { 0, 0.65f, 1f, 1f };
                }
                else
                {
                    positionsFactors.Factors = new float[] { 0, 0.55f, 1f, 1f };
                }
                brush1.Blend = positionsFactors;

                g.FillRectangle(brush1, bounds);
                brush1.Dispose();
            }
        }
        #region ICommandLayout Members

        /// <summary>
        /// Accepts every command type; CreateLayoutItem later gives unsupported types no item, so
        /// they are added but not shown.
        /// </summary>
        bool ICommandLayout.CanAddCommand(CommandType commandType)
        {
            return true;
        }

        /// <summary>
        /// Adds the command to the status bar collection for this panel's side; a panel type other
        /// than LeftPanel or RightPanel adds nothing.
        /// </summary>
        void ICommandLayout.AddNewCommand(Janus.Windows.Ribbon.CommandBase command, bool editItem)
        {
            if (panelType_ == StatusBarPanelType.LeftPanel)
            {
                statusBar_.LeftPanelCommands.Add(command);
            }
            else
            {
                if (panelType_ == StatusBarPanelType.RightPanel)
                {
                    statusBar_.RightPanelCommands.Add(command);
                }
            }

        }

        /// <summary>
        /// The designer-facing members forward to the status bar: screen coordinates, the hosting
        /// control and its ImageList.
        /// </summary>
        System.Drawing.Point ICommandLayout.PointToScreen(System.Drawing.Point clientPoint)
        {
            return statusBar_.PointToScreen(clientPoint);
        }

        System.Windows.Forms.Control ICommandLayout.Control
        {
            get { return statusBar_; }
        }

        System.Windows.Forms.ImageList ICommandLayout.DesingerImageList
        {
            get { if (statusBar_ != null) return statusBar_.ImageList; return null; }
        }

        #endregion

    }
}
