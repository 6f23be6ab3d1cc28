/*
 * Implements a menu-row item for a button or drop-down command: an image column on the left, text
 * with an optional right-aligned shortcut, and an 18-pixel drop zone on the right where the
 * sub-menu arrow is drawn. CalculateFullItemWidth sets Width from the image column, the measured
 * text and the drop zone. ComputeLayout then places imageArea, textAreaBounds, areaBounds and, for
 * split buttons, DropDownBounds. The mouse handlers test DropDownBounds to set the right-part
 * hover flag and CliLeftPart, and the split-button background painter reads these flags to shade
 * each half separately.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
namespace Janus.Windows.Ribbon
{
    internal class MenuButtonItemBase : LayoutItem, IDropDownCommand
    {
        /// <summary>
        /// Cleared on every mouse press. It is set only when a left-button press on a split button
        /// lands outside DropDownBounds.
        /// </summary>
        internal bool CliLeftPart;
        /// <summary>
        /// Hover flags for the left, middle and right parts. Their property setters invalidate only
        /// when the value actually changes.
        /// </summary>
        bool Left;
        bool Mid;
        bool Right;
        /// <summary>
        /// Assigned only by ComputeLayout for split buttons. For other styles it keeps its earlier
        /// value, which is empty by default, so hit tests against it fail.
        /// </summary>
        internal Rectangle DropDownBounds;
        protected bool DontUsePaintHelper;

        public MenuButtonItemBase(ButtonCommand command, ICommandHost owner)
            : base(command, owner, null)
        {
            DontUsePaintHelper = true;
        }
        /// <summary>
        /// Gets the accessible role.
        /// </summary>
        public override AccessibleRole AccessibleRole
        {
            get
            {
                // An explicit role on the command takes priority. Otherwise the role depends on
                // whether the item opens a sub-menu.
                if (Command != null && Command.AccessibleRole != AccessibleRole.Default)
                    return Command.AccessibleRole;
                if (HasChildren)
                    return AccessibleRole.MenuPopup;
                else
                    return AccessibleRole.MenuItem;
            }
        }
        /// <summary>
        /// Gets the Dropdown command or null if not dropdown button
        /// </summary>
        public DropDownCommand DDCommand
        {
            get { return base.Command as DropDownCommand; }
        }
        /// <summary>
        /// Gets a value indicating whether the command has a shotcut assigned and is running on a Ribbon that shows shortcuts in menus
        /// </summary>
        public bool ShowShortcut
        {
            get
            {
                // A shortcut is shown only when the command has one. The ribbon's setting decides
                // first; when there is no ribbon, the context menu of the hosting popup window
                // decides.
                if (this.ButtonCommand != null && this.ButtonCommand.Shortcut != Shortcut.None)
                {
                    if (Owner != null)
                    {
                        if (Owner.Ribbon != null)
                            return Owner.Ribbon.ShowShortcutInMenus;
                        else
                            if (Owner is PopupMenuWindow)
                            {
                                RibbonContextMenu menu = ((PopupMenuWindow)Owner).RibbonContextMenu;
                                if (menu != null)
                                    return menu.ShowShortcutInMenus;
                            }
                    }
                    // Reached when there is no owner, when the owner is neither a ribbon host nor
                    // a popup menu window, or when that window has no context menu; the default in
                    // all these cases is to show the shortcut.
                    return true;
                }
                return false;
            }
        }

        public bool ButtonLeftMouseEnter
        {
            get { return Left; }
            set
            {
                if (Left != value)
                {
                    Left = value;
                    Invalidate();
                }
            }
        }

        public bool ButtonRightMouseEnter
        {
            get { return Right; }
            set
            {
                if (Right != value)
                {
                    Right = value;
                    Invalidate();
                }
            }
        }

        public bool ButtonMiddleMouseEnter
        {
            get { return Mid; }
            set
            {
                if (Mid != value)
                {
                    Mid = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets a value indicating whether this item has children. It they do the item will Dropdown when mouse is over
        /// </summary>
        public override bool HasChildren
        {
            get
            {
                // The item has children when its drop-down command has sub-commands, is a Gallery,
                // or is an MDI list command whose parent form currently has MDI children.
                if (DDCommand != null)
                {
                    if (DDCommand.Commands.Count > 0)
                        return true;
                    if (DDCommand is Gallery)
                        return true;
                    if (DDCommand is MdiListCommand && Owner.ParentForm != null && Owner.ParentForm.MdiChildren.Length > 0)
                        return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Gets the command as <see cref="ButtonCommand"/>, or if the the implemented command type is different null.
        /// </summary>
        public ButtonCommand ButtonCommand
        {
            get { return base.Command as ButtonCommand; }
        }
        /// <summary>
        /// Gets the command type associated with this item
        /// </summary>
        /// <returns>Always <see cref="Janus.Windows.Ribbon.CommandType.SmallButton"/></returns>
        public override CommandType CommandType
        {
            get { return Janus.Windows.Ribbon.CommandType.SmallButton; }
        }
        /// <summary>
        /// Gets the location of the key tip in the current layout coordinates.
        /// </summary>
        /// <param name="g">The graphics object used to paint.</param>
        /// <param name="font">The font of this item</param>
        /// <param name="keyTip">The key tip text</param>
        /// <returns></returns>
        public override Point GetKeyTipLocation(Graphics g, RibbonTextRenderer textRenderer, Font font, string keyTip)
        {
            // The key tip uses a fixed offset of 12 pixels right of the left edge and 12 pixels
            // above the bottom, whatever the text is.
            return new Point(
                areaBounds.X + 12,
                areaBounds.Bottom - 12
                );
        }
        /// <summary>
        /// Computes the bounding box and layout rectangle for this item
        /// </summary>
        /// <param name="g">Graphics object use to paint</param>
        /// <param name="left">X coordinate of client rectangle</param>
        /// <param name="top">Y coordinate of client rectangle</param>
        /// <param name="width">width of the client rectangle</param>
        /// <param name="itemHeight">height of the client rectangle</param>
        public override void ComputeLayout(Graphics g, RibbonTextRenderer textRenderer, int left, int top, int width, int itemHeight)
        {
            int dropWidth = 18;
            // Without an owner nothing is recomputed, and the rectangles keep their previous
            // values.
            if (Owner != null)
            {
                Size imageSize = Owner.SmallImageSize;
                // The image column is the image width plus 8, so 16-pixel images give 24.
                int imageWidth = imageSize.Width + 8;
                // The image sits 4 pixels in from the top-left corner and is not centred
                // vertically.
                imageArea = new Rectangle(left + 4, top + 4, imageSize.Width, imageSize.Height);
                // For left 0, width 200 and 16-pixel images, the text starts at x = 31 and is 200
                // - 24 - 18 - 6 = 152 wide, which keeps it clear of the drop zone.
                textAreaBounds = new Rectangle(left + imageWidth + 7, top, width - imageWidth - dropWidth - 6, itemHeight);
                areaBounds = new Rectangle(left, top, width, itemHeight);
                // In the same example, DropDownBounds is x = 181 with width 19, one pixel wider
                // than the arrow zone.
                if (DDCommand != null && DDCommand.DropDownStyle == DropDownButtonStyle.SplitButton)
                    DropDownBounds = new Rectangle(areaBounds.Right - dropWidth - 1, top, dropWidth + 1, itemHeight);
            }
        }
        /// <summary>
        /// Computes the value of the ItemWidth property based on the internat state of the item
        /// </summary>
        /// <param name="g">The graphics object used to paint</param>
        /// <param name="font">The font of this item</param>
        public override void CalculateFullItemWidth(Graphics g, RibbonTextRenderer textRenderer, Font font)
        {
            if (Owner != null)
            {
                int dropWidth = 18;
                drawsImage = RibbonUtilities.ButtonCommandImageAvailable(DDCommand, CommandSizeStyle.Small, 
                    (VisualStyle == VisualStyle.Office2010 || Owner.Ribbon == null) ? null : Owner.Ribbon.ImageList,
                    (VisualStyle == VisualStyle.Office2010 || Owner.Ribbon == null) ? null : Owner.Ribbon.LargeImageList);
                int imageWidth = Owner.SmallImageSize.Width + 8;
                string val = this.DDCommand.Text;
                // The measured string includes the separator and shortcut text, so the width
                // leaves room for the shortcut that Paint draws right-aligned.
                if (ShowShortcut)
                    val += "   |   " + RibbonUtilities.ShortcutToText(this.DDCommand.Shortcut);
                // The text is measured with the owner's font rather than the font parameter, plus
                // 1 pixel of slack and 8 of padding. With a 24-pixel column and text measuring
                // 100.4, Width = 24 + 109 + 18 = 151.
                int textWidth = (int)textRenderer.MeasureText(g,val, this.DDCommand.ForegroundStyle, Owner.Font, 0, 0).Width + 1 + 8;
                Width = imageWidth + textWidth + dropWidth;
            }
        }

        /// <summary>
        /// Method that's called when the mouse is moved over the item
        /// </summary>
        /// <param name="e"></param>
        public override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Only the right-part flag follows the pointer here. Entering DropDownBounds repaints
            // the item through the setter.
            if (DropDownBounds.Contains(e.X, e.Y))
                ButtonRightMouseEnter = true;
            else
                ButtonRightMouseEnter = false;
        }

        /// <summary>
        /// Method that's called when a mouse button is pressed on the item
        /// </summary>
        /// <param name="e"></param>
        public override void OnMouseDown(MouseEventArgs e)
        {
            CliLeftPart = false;
            if (e.Button == MouseButtons.Left && this.DDCommand != null && DDCommand.DropDownStyle == DropDownButtonStyle.SplitButton)
            {
                if (!DropDownBounds.Contains(e.X, e.Y))
                    CliLeftPart = true;
            }
            // The flag is settled before the base press handling runs, so anything that handling
            // triggers reads the flag for this press.
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Paints the item
        /// </summary>
        /// <param name="g">The graphics object to paint with</param>
        /// <param name="clipRectangle">The clipping rectangle.</param>
        public override void Paint(Graphics g, RibbonTextRenderer textRenderer, RibbonColors colorScheme, Font font, Color foreColor, Rectangle clipRectangle)
        {
            // The background is drawn only when the item is hot or selected. An enabled item goes
            // through the DrawButtonBackground override, which splits the background for split
            // buttons.
            if (Hot || Selected)
            {
                bool enabled = Command.IsEnabled;

                if (enabled)
                    DrawButtonBackground(g, areaBounds, colorScheme, CommandSizeStyle.Small, true, false, false);
                else
                    RibbonFormPainter.f(g, this.areaBounds, colorScheme, true);
                  
            }

            if (HasChildren)
            {
                Pen arrowPen = new Pen(foreColor);

                // The arrow occupies the rightmost 18 pixels, starting 19 pixels from the right
                // edge.
                Rectangle arrowRect = new Rectangle(
                    areaBounds.Right - 19, 
                    areaBounds.Y, 
                    18, 
                    areaBounds.Height);
                RibbonUtilities.DrawHorzArrow(g, 17, arrowRect, 1, arrowPen);
                arrowPen.Dispose();
            }

            textRenderer.LineAlignment = StringAlignment.Center;
            textRenderer.Alignment = StringAlignment.Near;
            textRenderer.DrawText(g, ButtonCommand.Text, textAreaBounds, ButtonCommand.ForegroundStyle, Owner.Font, foreColor, colorScheme.en, Command.IsEnabled);
            // The shortcut shares the text area but is aligned to the far edge. Alignment is then
            // reset because the renderer is shared.
            if (ShowShortcut)
            {
                textRenderer.Alignment = StringAlignment.Far;
                textRenderer.DrawText(g, RibbonUtilities.ShortcutToText(ButtonCommand.Shortcut), textAreaBounds, ButtonCommand.ForegroundStyle, Owner.Font, foreColor, colorScheme.en, Command.IsEnabled);
                textRenderer.Alignment = StringAlignment.Near;
            }
            if (ButtonCommand != null)
            {
                if (ButtonCommand.Checked)
                {
                    // The check frame is the image area grown by 2 pixels on each side: 16×16 at
                    // (4,4) becomes 20×20 at (2,2).
                    Rectangle infIma = imageArea;
                    infIma.Inflate(2, 2);
                    // drawsImage is passed as the flag argument. With an image, only the frame is
                    // drawn here; without one, a check-mark glyph is drawn too.
                    DrawCheckBoxText(g, infIma, colorScheme, drawsImage, foreColor);
                }
            }
            // The image is drawn last so it lies over the check frame.
            if (drawsImage)
                RibbonUtilities.CommandButtonDrawImage(g, ButtonCommand, Owner.GetLargeImageList(this.Command), Owner.GetImageList(this.Command), imageArea, CommandSizeStyle.Small, false, colorScheme);
        }
        
        
        /// <summary>
        /// Builds a closed rounded rectangle from four 4×4 corner arcs joined by edges inset 2
        /// pixels, fills it, outlines it and restores the smoothing mode. The check-mark glyph is
        /// drawn into imageArea, not into the inflated rectangle.
        /// </summary>
        internal void DrawCheckBoxText(Graphics g, Rectangle rectangle, RibbonColors c, bool smallImageSize, Color foreColor)
        {
            SmoothingMode prevSmooth = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            Color color1 = c.bD;
            Pen checkBorderPen = new Pen(color1);
            GraphicsPath path = new GraphicsPath();
            path.AddArc(rectangle.X, rectangle.Y, 4, 4, -180, 90);
            path.AddLine(rectangle.X + 2, rectangle.Y, rectangle.Right - 3, rectangle.Y);
            path.AddArc(rectangle.Right - 5, rectangle.Y, 4, 4, -90, 90);
            path.AddLine(rectangle.Right - 1, rectangle.Y + 2, rectangle.Right - 1, rectangle.Bottom - 3);
            path.AddArc(rectangle.Right - 5, rectangle.Bottom - 5, 4, 4, 0, 90);
            path.AddLine(rectangle.Right - 3, rectangle.Bottom - 1, rectangle.X + 2, rectangle.Bottom - 1);
            path.AddArc(rectangle.X, rectangle.Bottom - 5, 4, 4, 90, 90);
            path.AddLine(rectangle.X, rectangle.Bottom - 3, rectangle.X, rectangle.Y + 2);

            using (Brush brush = new SolidBrush(c.bE))
            {
                g.FillPath(brush, path);
            }
            g.DrawPath(checkBorderPen, path);

            checkBorderPen.Dispose();
            path.Dispose();

            g.SmoothingMode = prevSmooth;

            if (!smallImageSize)
            {
                Image image = RibbonUtilities.ObtainBitmap(RibbonGlyphs.GetCheckMark());
                Rectangle bounds = this.imageArea;
                if (image != null)
                {
                    
                        RibbonUtilities.DrawInternalImage(g, image, bounds, foreColor);
                }
            }
        }

        /// <summary>
        /// Paints a split button in two clipped halves. With the left or middle part hovered, the
        /// left half is drawn hot (and selected only when the left part isn't hovered), and the
        /// drop zone is drawn with the passed states. Otherwise, when hot, the left half uses the
        /// passed states (with pushed cleared while the right part is hovered), and the drop zone
        /// is drawn plain hot.
        /// </summary>
        internal void DrawButtonBackground(Graphics g, RibbonColors c, bool hot, bool selected, bool pushed)
        {
            Rectangle ddBounds = DropDownBounds;
            Rectangle clientBounds = this.areaBounds;
            clientBounds.Inflate(0, -2);
            // clientBounds is the left part only: the area shrunk 2 pixels top and bottom and
            // narrowed by the drop zone width.
            clientBounds.Width -= DropDownBounds.Width;
            if (ButtonLeftMouseEnter || Mid)
            {
                Region left = new Region(new Rectangle(areaBounds.X, areaBounds.Y, areaBounds.Width - DropDownBounds.Width, areaBounds.Height));
                // The previous clip is kept so it can be restored after both clipped halves are
                // painted.
                Region oldClip = g.Clip;
                g.Clip = left;
                base.DrawButtonBackground(g, areaBounds, c, CommandSizeStyle.Small, true, selected && !ButtonLeftMouseEnter, false);
                left.Dispose();
                left = new Region(new Rectangle(ddBounds.X, areaBounds.Y, ddBounds.Width, areaBounds.Height));
                g.Clip = left;
                base.DrawButtonBackground(g, areaBounds, c, CommandSizeStyle.Small, hot, selected, pushed);
                g.Clip = oldClip;
                left.Dispose();
                oldClip.Dispose();
            }
            else
                if (hot)
                {
                    Region left = new Region(new Rectangle(areaBounds.X, areaBounds.Y, areaBounds.Width - DropDownBounds.Width, areaBounds.Height));
                    Region oldClip = g.Clip;
                    g.Clip = left;
                    base.DrawButtonBackground(g, areaBounds, c, CommandSizeStyle.Small, hot, selected, pushed && !ButtonRightMouseEnter);
                    left.Dispose();
                    left = new Region(new Rectangle(ddBounds.X, areaBounds.Y, ddBounds.Width, areaBounds.Height));
                    g.Clip = left;
                    base.DrawButtonBackground(g, areaBounds, c, CommandSizeStyle.Small, true, false, false);
                    g.Clip = oldClip;
                    left.Dispose();
                    oldClip.Dispose();
                }
                else
                {
                    // An item that is only pushed, neither hot nor selected, gets no background,
                    // overlay or separator at all.
                    if (!hot && !selected && pushed)
                        return;
                    base.DrawButtonBackground(g, areaBounds, c, CommandSizeStyle.Small, hot, selected, pushed);
                }
            // A white overlay at alpha 150 lightens the half that isn't hovered. With the right
            // part hovered it covers the left client area, unless the command is checked and the
            // left part isn't hovered. Otherwise, when hot or pushed, it covers the drop zone
            // inset by one pixel.
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(150, Color.White)))
            {
                if (ButtonRightMouseEnter)
                {
                    if (!DDCommand.Checked || ButtonLeftMouseEnter)
                        g.FillRectangle(brush, clientBounds);
                }
                else
                    if (hot || pushed)
                    {
                        Rectangle innerDrop = ddBounds;
                        innerDrop.Inflate(0, -1);
                        innerDrop.Width -= 1;
                        g.FillRectangle(brush, innerDrop);
                    }
            }

            // The separator colour is chosen in priority order: left hover, then right hover with
            // or without the middle flag, then pushed, selected or hot. When only the middle flag
            // is set, col stays Color.Empty.
            Color col = Color.Empty;
            if (ButtonLeftMouseEnter || Mid || Right)
            {
                if (ButtonLeftMouseEnter)
                    col = c.aV;
                else
                    if (Right)
                        if (Mid)
                            col = c.aU;
                        else
                            col = c.aT;
            }
            else
                if (hot)
                    if (pushed)
                        col = c.aU;
                    else
                        if (selected)
                            col = c.aW;
                        else
                            col = c.aT;
                else
                    col = c.aV;
            using (Pen innerPen = new Pen(col))
            {
                // The separator runs down the drop zone's left edge, one pixel in from its top and
                // bottom.
                g.DrawLine(innerPen, ddBounds.X, ddBounds.Y + 1, ddBounds.X, ddBounds.Bottom - 2);
            }
        }
        
        internal override void DrawButtonBackground(Graphics g, Rectangle rect, RibbonColors colorScheme, CommandSizeStyle sizeStyle, bool hot, bool selected, bool pushed)
        {
            // Split buttons ignore rect and sizeStyle and use the state-aware two-part painter
            // above. All other styles fall through to the base painter.
            if (DDCommand != null && DDCommand.DropDownStyle == DropDownButtonStyle.SplitButton)
            {
                DrawButtonBackground(g, colorScheme, hot, selected, pushed);
            }
            else
                base.DrawButtonBackground(g, rect, colorScheme, sizeStyle, hot, selected, pushed);
        }

        /// <summary>
        /// Gets a value indicating whether this item is focusable. This overrides the <see cref="ButtonArea"/>.<see cref="LayoutItem.Focusable"/> value.
        /// </summary>
        public override bool Focusable
        {
            get
            {
                // Label commands are not focusable; every other item is.
                if (Command != null && Command.CommandType == CommandType.Label)
                    return false;
                return true;
            }
        }
        void IDropDownCommand.DropDown(bool selectFirstItem)
        {
            // The interface call checks for a drop-down command before reaching the virtual
            // DropDown, which derived items may override.
            if (DDCommand != null)
            {
                DropDown(selectFirstItem);
            }
        }
        /// <summary>
        /// Drops down the flyout associated with this contorl, if any.
        /// </summary>
        /// <param name="selectFirstItem">Set true if should select the first item in the dropdown.</param>
        public virtual void DropDown(bool selectFirstItem)
        {
            DDCommand.DropDown();

        }
    }
}
