/*
 * Measures, lays out and paints one small button row that can act as a split button: an image
 * cell, a text area with an optional right-aligned shortcut, and an 18-pixel drop-down section at
 * the right edge. CalculateFullItemWidth measures the width the row needs. ComputeLayout then
 * fills buttonRect, textRegion, smallButtonRegion and, for split buttons, dropDownRect, which the
 * mouse handlers and painting read. Pointer movement over dropDownRect sets DrawAsHot, and a left
 * press outside it sets ButtonClicked. For split buttons, background painting goes through an
 * overload that paints the two halves under separate clip regions and draws a separator line
 * between them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
    internal class JNSS : JNSI, JNSR
    {
        /// <summary>
        /// Assigned only by ComputeLayout, and only for split buttons. Otherwise it keeps its
        /// current value, which for a new instance is the empty rectangle, so the Contains tests
        /// return false and subtracting its width removes nothing.
        /// </summary>
        internal Rectangle dropDownRect;

        private bool e = false;
        private bool f = false;
        private bool g = false;
        /// <summary>
        /// Cleared on every mouse down and set to true only by a left press on a split button that
        /// lands outside dropDownRect.
        /// </summary>
        internal bool ButtonClicked;

        protected bool UsesOldStyle = true;

        /// <summary>
        /// The command is exposed through ButtonCommand, and through DropDownCommand only when it
        /// is also a DropDownCommand.
        /// </summary>
        public JNSS(
            ButtonCommand command,
            JNSC owner)
            : base(command, owner, null)
        {
            this.UsesOldStyle = true;
        }

        /// <summary>
        /// An "as" cast, so it yields null when the command is not a DropDownCommand.
        /// </summary>
        internal DropDownCommand DropDownCommand
        {
            get
            {
                return this.Command as DropDownCommand;
            }
        }

        /// <summary>
        /// True only for a DropDownCommand that has a shortcut. The ribbon's ShowShortcutInMenus
        /// setting decides first, then the setting of the context menu behind a PopupMenuWindow. If
        /// neither is found, including when ItemsCollection is null, the shortcut is shown.
        /// </summary>
        internal bool ShowShortcut
        {
            get
            {
                if (this.DropDownCommand != null && this.DropDownCommand.Shortcut != Shortcut.None)
                {
                    if ((this.ItemsCollection != null))
                    {
                        if (this.ItemsCollection.Ribbon != null)
                        {
                            return this.ItemsCollection.Ribbon.ShowShortcutInMenus;
                        }
                        if (this.ItemsCollection is PopupMenuWindow)
                        {
                            RibbonContextMenu cm = ((PopupMenuWindow)this.ItemsCollection).GetRibbonContextMenu();
                            if (cm != null)
                            {
                                return cm.ShowShortcutInMenus;
                            }
                        }
                    }
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// This setter and the two below it invalidate only when the value actually changes, so
        /// OnMouseMove can assign it on every move without forcing a repaint each time.
        /// </summary>
        internal bool DrawAsHot
        {
            get
            {
                return this.e;
            }
            set
            {
                if (this.e != value)
                {
                    this.e = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Selects the pressed-style split painting and the EdgeBorderHigh separator when combined
        /// with DrawAsHot.
        /// </summary>
        internal bool DrawAsMostRecentlySelected
        {
            get
            {
                return this.f;
            }
            set
            {
                if (this.f != value)
                {
                    this.f = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Pressed state for the split painter: it overrides the selected look on the left half and
        /// picks the EdgeBorder separator.
        /// </summary>
        internal bool DrawAsPressed
        {
            get
            {
                return this.g;
            }
            set
            {
                if (this.g != value)
                {
                    this.g = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Decides whether Paint draws the drop-down symbol. It is true only for a DropDownCommand
        /// that has child commands, or whose collection is a Gallery, or whose collection is an
        /// MdiListCommand whose parent form has open MDI children.
        /// </summary>
        public override bool HasChildren
        {
            get
            {
                if (this.DropDownCommand != null)
                {
                    if (this.DropDownCommand.Commands.Count > 0)
                    {
                        return true;
                    }
                    if (this.ItemsCollection is Gallery)
                    {
                        return true;
                    }
                    if (this.ItemsCollection is MdiListCommand
                        && this.ItemsCollection.ParentForm != null
                        && this.ItemsCollection.ParentForm.MdiChildren.Length > 0)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Paint and CalculateFullItemWidth read ButtonCommand.Text without a null check, so they
        /// expect the command to be a ButtonCommand.
        /// </summary>
        internal ButtonCommand ButtonCommand
        {
            get
            {
                return this.Command as ButtonCommand;
            }
        }

        #region Override Methods

        /// <summary>
        /// Reported as SmallButton whatever the command's drop-down style is.
        /// </summary>
        public override CommandType CommandType
        {
            get
            {
                return Janus.Windows.Ribbon.CommandType.SmallButton;
            }
        }

        /// <summary>
        /// Places the key tip 12 px right of the row's left edge and 12 px above its bottom,
        /// ignoring the graphics, font and tip text. For example, a region of (10,20,150,22) gives
        /// (22,30).
        /// </summary>
        public override Point GetKeyTipLocation(Graphics g, JNST textRenderer, Font font,string keyTip)
        {
            return new Point((this.smallButtonRegion.X + 12), this.smallButtonRegion.Bottom - 12);
        }

        /// <summary>
        /// Does nothing while ItemsCollection is null, leaving the earlier rectangles in place.
        /// Example with 16x16 images and left 0, top 0, width 200, height 22: the image section is
        /// 24 px and buttonRect is (4,4,16,16). textRegion starts at 31 and is 200-24-18-6 = 152
        /// wide. A split button gets dropDownRect (181,0,19,22).
        /// </summary>
        public override void ComputeLayout(Graphics g, JNST textRenderer, int left, int top, int width, int itemHeight)
        {
            // Same 18 px that CalculateFullItemWidth reserves and that Paint uses for the arrow
            // rectangle.
            int dropDownSectionWidth = 18;

            if (this.ItemsCollection != null)
            {
                Size imageSize = this.ItemsCollection.SmallImageSize;
                int buttonImageSectionWidth = imageSize.Width + 8;

                // Compute the button square.
                this.buttonRect = new Rectangle(left + 4, top + 4, imageSize.Width, imageSize.Height);

                // Compute the text area.
                this.textRegion = new Rectangle(left + buttonImageSectionWidth + 7, top, width - buttonImageSectionWidth - dropDownSectionWidth - 6, itemHeight);

                // Compute the small button region.
                this.smallButtonRegion = new Rectangle(left, top, width, itemHeight);

                
                // Only split buttons get a separate drop-down hit area; other styles leave
                // dropDownRect untouched.
                if (this.ButtonCommand != null && this.ButtonCommand.DropDownStyle == DropDownButtonStyle.SplitButton)
                {
                    this.dropDownRect = new Rectangle(
                        this.smallButtonRegion.Right - dropDownSectionWidth - 1,
                        top,
                        dropDownSectionWidth + 1,
                        itemHeight);
                }
                   
            }
        }

        /// <summary>
        /// Sums the image section, the measured text plus 9 px, and 18 px for the arrow. Example:
        /// 16 px images give 24, and text measured at 60 gives 69, so fullWidth is 24+69+18 = 111.
        /// It also records foundCachedImage, which Paint uses later.
        /// </summary>
        public override void CalculateFullItemWidth(Graphics g, JNST textRenderer, Font font)
        {
            if (this.ItemsCollection != null)
            {
                int dropDownSectionWidth = 18;
                // Looks in both image lists. The result decides whether Paint draws the image and
                // whether the checked frame gets a check symbol.
                this.foundCachedImage = JNSBH.IsCommandImageInCache(this.ButtonCommand, CommandSizeStyle.Small, this.ItemsCollection.GetImageList(this.ItemsCollection), this.ItemsCollection.GetLargeImageList(this.ItemsCollection));

                int buttonImageSectionWidth = this.ItemsCollection.SmallImageSize.Width + 8;

                string text = ButtonCommand.Text;
                // The shortcut is joined with a tab so that the measured width covers both pieces,
                // which Paint then draws at opposite ends of textRegion.
                if (this.ShowShortcut)
                    text = ButtonCommand.Text +  " \t " + JNSBH.GetShortcutKeyText(ButtonCommand.Shortcut);

                // A max width and height of 0 are passed, so the measurement adds no trimming
                // flags.
                int textSectionWidth = (int)textRenderer.MeasureString(g, text, this.ButtonCommand.ForegroundStyle, this.ItemsCollection.Font, 0, 0).Width + 1 + 8;

                this.fullWidth = buttonImageSectionWidth + textSectionWidth + dropDownSectionWidth;
            }
        }

        #endregion


        /// <summary>
        /// The base handler runs first. DrawAsHot then follows whether the pointer is inside
        /// dropDownRect, which is empty unless the button is a split button.
        /// </summary>
        public override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (this.dropDownRect.Contains(e.X, e.Y))
            {
                DrawAsHot = true;
            }
            else
            {
                DrawAsHot = false;
            }
        }

        /// <summary>
        /// ButtonClicked is reset and recomputed before the base handler runs, so it already holds
        /// the result for this press when the base code executes.
        /// </summary>
        public override void OnMouseDown(MouseEventArgs e)
        {
            this.ButtonClicked = false;
            if (e.Button == MouseButtons.Left && this.ButtonCommand != null
                && this.ButtonCommand.DropDownStyle == DropDownButtonStyle.SplitButton
                && !this.dropDownRect.Contains(e.X, e.Y))
            {
                this.ButtonClicked = true;
            }
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Later steps paint over earlier ones: background, arrow symbol, text, shortcut, checked
        /// frame, then image. The background is drawn only while hot or selected. An enabled row
        /// uses this class's DrawButtonBackground, and a disabled row gets JNSAH's plain
        /// background.
        /// </summary>
        public override void Paint(Graphics g, JNST textRenderer, JNSAT colorScheme, Font font, Color foreColor, Rectangle clipRectangle)
        {
            if (this.Hot || this.Selected)
            {
                if (this.ItemsCollection.IsEnabled)
                    this.DrawButtonBackground(g, colorScheme, CommandSizeStyle.Small, true, false, false);
                else
                    JNSAH.DrawButtonBackground(g, this.smallButtonRegion, colorScheme, true);
            }

            if (this.HasChildren)
            {
                Pen foreColorPen = new Pen(foreColor);
                // An 18 px wide box starting 19 px from the right edge, inside the section that
                // layout reserved for the arrow.
                Rectangle rect = new Rectangle(this.smallButtonRegion.Right - 19, this.smallButtonRegion.Y, 18, this.smallButtonRegion.Height);
                JNSBH.DrawSymbol(g, 17, rect, 1, foreColorPen);
                foreColorPen.Dispose();
            }

            textRenderer.VerticalAlignment = StringAlignment.Center;
            textRenderer.HorizontalAlignment = StringAlignment.Near;
            textRenderer.DrawString(g,
                this.ButtonCommand.Text,
                this.textRegion,
                this.ButtonCommand.ForegroundStyle,
                font,
                foreColor,
                colorScheme.Disabled,
                this.ItemsCollection.IsEnabled);
           
            // The shortcut shares textRegion with the label but is drawn far-aligned. Alignment is
            // then put back to Near because the renderer keeps its settings between calls.
            if(this.ShowShortcut)
            {
                textRenderer.HorizontalAlignment = StringAlignment.Far;
                textRenderer.DrawString(g,
                    JNSBH.GetShortcutKeyText(this.ButtonCommand.Shortcut),
                    this.textRegion,
                    this.ButtonCommand.ForegroundStyle,
                    font,
                    foreColor,
                    colorScheme.Disabled,
                    this.ItemsCollection.IsEnabled);
                textRenderer.HorizontalAlignment = StringAlignment.Near;
            }

            // The frame is buttonRect grown by 2 px on every side, so (4,4,16,16) becomes
            // (2,2,20,20). foundCachedImage is passed as useHighlight, so a check symbol is drawn
            // only when there is no image.
            if (this.ButtonCommand != null && this.ButtonCommand.Checked)
            {
                Rectangle cRect = this.buttonRect;
                cRect.Inflate(2, 2);
                this.DrawImageBackground(g, cRect, colorScheme, this.foundCachedImage, foreColor);
            }

            if (this.foundCachedImage)
            {
                JNSBH.DrawImage(g, this.ButtonCommand,
                    this.ItemsCollection.GetLargeImageList(this.ItemsCollection),
                    this.ItemsCollection.GetImageList(this.ItemsCollection),
                    this.buttonRect,
                    CommandSizeStyle.Small,
                    false);
            }
        }

        /// <summary>
        /// Builds a rounded rectangle from 4x4 arcs, giving 2 px corners. It fills the shape with
        /// ImageBackground and outlines it with ImageBorder under anti-aliasing, then restores the
        /// previous smoothing mode.
        /// </summary>
        internal void DrawImageBackground(Graphics g, Rectangle rect, JNSAT colorScheme, bool useHighlight, Color foreColor)
        {
            System.Drawing.Drawing2D.SmoothingMode oldMode = g.SmoothingMode;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            Color borderColor = colorScheme.ImageBorder;
            Pen border = new Pen(borderColor);
            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
            path.AddArc(rect.X, rect.Y, 4, 4, -180, 90);
            path.AddLine(rect.X + 2, rect.Y, rect.Right - 3, rect.Y);
            path.AddArc(rect.Right - 5, rect.Y, 4, 4, -90, 90);
            path.AddLine(rect.Right - 1, rect.Y + 2, rect.Right - 1, rect.Bottom - 3);
            path.AddArc(rect.Right - 5, rect.Bottom - 5, 4, 4, 0, 90);
            path.AddLine(rect.Right - 3, rect.Bottom - 1, rect.X + 2, rect.Bottom - 1);
            path.AddArc(rect.X, rect.Bottom - 5, 4, 4, 90, 90);
            path.AddLine(rect.X, rect.Bottom - 3, rect.X, rect.Y + 2);
            Brush brush = new SolidBrush(colorScheme.ImageBackground);
            g.FillPath(brush, path);
            brush.Dispose();
            g.DrawPath(border, path);
            border.Dispose();
            g.SmoothingMode = oldMode;

            if (!useHighlight)
            {
                // The check symbol goes into buttonRect, not the inflated frame, and is skipped
                // when no symbol image is returned.
                Image checkImage = JNSBH.GetCheckedSymbol(JNSBV.GetRibbonImagesID());
                Rectangle imageRect = this.buttonRect;

                if (checkImage != null)
                    JNSBH.DrawImage(g, checkImage, imageRect, foreColor);
            }
        }

        /// <summary>
        /// Split-button background. mainRect is the left part without the arrow, and labelRect is
        /// the arrow section. Example: region (0,0,200,22) with a 19 px dropDownRect gives mainRect
        /// (0,2,181,18). Each half is painted under its own clip with its own states, then a white
        /// overlay and a separator are added.
        /// </summary>
        internal void DrawButtonBackground(Graphics g, JNSAT colorScheme, bool hot, bool selected, bool pushed)
        {
            Rectangle labelRect = this.dropDownRect;
            Rectangle mainRect = this.smallButtonRegion;
            
            //remove the drop-down button section
            mainRect.Inflate(0, -2);
            mainRect.Width -= this.dropDownRect.Width;
            
            // Pressed or most recently selected: the left half is painted hot, and selected only
            // when not pressed. The arrow half takes the caller's states.
            if (this.DrawAsPressed || this.DrawAsMostRecentlySelected)
            {
                Region leftRegion = new Region(new Rectangle(this.smallButtonRegion.X,
                    this.smallButtonRegion.Y,
                    this.smallButtonRegion.Width - this.dropDownRect.Width,
                    this.smallButtonRegion.Height));
                // Reading Graphics.Clip returns a copy, so it is disposed after being assigned
                // back.
                Region oldClip = g.Clip;
                g.Clip = leftRegion;

                base.DrawButtonBackground(g, colorScheme, CommandSizeStyle.Small, true, selected && !this.DrawAsPressed, false);
                leftRegion.Dispose();

                leftRegion = new Region(new Rectangle(labelRect.X,
                    this.smallButtonRegion.Y,
                    labelRect.Width,
                    this.smallButtonRegion.Height));
                g.Clip = leftRegion;
                base.DrawButtonBackground(g, colorScheme, CommandSizeStyle.Small, hot, selected, pushed);

                g.Clip = oldClip;
                oldClip.Dispose();
                leftRegion.Dispose();
            }
            else if (hot)
            {
                Region leftRegion = new Region(new Rectangle(this.smallButtonRegion.X,
                    this.smallButtonRegion.Y,
                    this.smallButtonRegion.Width-this.dropDownRect.Width,
                    this.smallButtonRegion.Height));
                Region oldClip = g.Clip;
                g.Clip = leftRegion;
                base.DrawButtonBackground(g, colorScheme, CommandSizeStyle.Small, hot, selected, pushed && !this.DrawAsHot);

                leftRegion.Dispose();
                leftRegion = new Region(new Rectangle(labelRect.X,
                    this.smallButtonRegion.Y,
                    labelRect.Width,
                    this.smallButtonRegion.Height));

                g.Clip = leftRegion;
                base.DrawButtonBackground(g, colorScheme, CommandSizeStyle.Small, true, false, false);

                g.Clip = oldClip;
                oldClip.Dispose();
                leftRegion.Dispose();

            }
            else
            {
                // Pushed but neither hot nor selected paints nothing, and the overlay and
                // separator are skipped by returning early.
                if ((!hot) && (!selected) && pushed)
                    return;

                base.DrawButtonBackground(g, colorScheme, CommandSizeStyle.Small, hot, selected, pushed);
            }

            //draw background
            Brush fillBrush = new SolidBrush(Color.FromArgb(150, Color.White));
            // A white overlay at alpha 150. With the pointer on the arrow it lightens the left
            // part, unless the command is checked and not pressed. Otherwise, when hot or pushed,
            // it lightens the arrow section shrunk by 1 px at top, bottom and right.
            if (this.DrawAsHot)
            {
                if (!this.ButtonCommand.Checked || this.DrawAsPressed)
                    g.FillRectangle(fillBrush, mainRect);
            }
            else if (hot || pushed)
            {
                Rectangle smallRect = labelRect;
                smallRect.Inflate(0, -1);
                smallRect.Width -= 1;
                g.FillRectangle(fillBrush, smallRect);
            }
            fillBrush.Dispose();

            //draw separator
            Color pencolor = Color.Empty;
            // Separator colour. Pressed uses EdgeBorder. The pointer on the arrow uses
            // EdgeBorderHigh when most recently selected and EdgeBorderSelected otherwise. Plain
            // hot chooses High, Pushed or Selected by pushed, then selected. Idle uses EdgeBorder.
            if (this.DrawAsPressed || this.DrawAsHot || this.DrawAsMostRecentlySelected)
            {
                if (this.DrawAsPressed)
                    pencolor = colorScheme.EdgeBorder;
                else if (this.DrawAsHot)
                {
                    if (this.DrawAsMostRecentlySelected)
                        pencolor = colorScheme.EdgeBorderHigh;
                    else
                        pencolor = colorScheme.EdgeBorderSelected;
                }
            }
            else if (hot)
            {
                if (pushed)
                    pencolor = colorScheme.EdgeBorderHigh;
                else if (selected)
                    pencolor = colorScheme.EdgeBorderPushed;
                else
                    pencolor = colorScheme.EdgeBorderSelected;
            }
            else
                pencolor = colorScheme.EdgeBorder;
            
            using (Pen pen = new Pen(pencolor))
            {
                // A vertical line along the left edge of the arrow section, inset 1 px at the top
                // and 2 px at the bottom.
                g.DrawLine(pen, labelRect.X, labelRect.Y + 1, labelRect.X, labelRect.Bottom - 2);
            }
        }

        /// <summary>
        /// Split buttons are sent to the two-part painter, which ignores sizeStyle and always
        /// paints as small. All other styles use the base painting.
        /// </summary>
        internal override void DrawButtonBackground(Graphics g, JNSAT colorScheme, CommandSizeStyle sizeStyle, bool hot, bool selected, bool pushed)
        {
            if (this.ButtonCommand != null && this.ButtonCommand.DropDownStyle == DropDownButtonStyle.SplitButton)
            {
                this.DrawButtonBackground(g, colorScheme, hot, selected, pushed);
                return;
            }
            base.DrawButtonBackground(g, colorScheme, sizeStyle, hot, selected, pushed);
        }

        #region Interfaces

        #region IRichAccessible Members
        /// <summary>
        /// Not focusable when the owning collection reports the Label command type.
        /// </summary>
        public override bool Focusable
        {
            get
            {
                if (this.ItemsCollection != null && this.ItemsCollection.CommandType == Janus.Windows.Ribbon.CommandType.Label)
                {
                    return false;
                }
                return true;
            }
        }

        #endregion

        #region IDropDownAccessible Members
        
        /// <summary>
        /// The interface entry point checks ButtonCommand for null first, because the public
        /// DropDown below does not.
        /// </summary>
        void JNSR.DropDown(bool selectFirstItem)
        {
            if (this.ButtonCommand != null)
            {
                this.DropDown(selectFirstItem);
            }
        }

        /// <summary>
        /// Virtual, so derived items can replace how the drop-down opens; here it forwards to
        /// ButtonCommand.DropDown.
        /// </summary>
        public virtual void DropDown(bool selectFirstItem)
        {
            this.ButtonCommand.DropDown();
        }
        #endregion
    }

    #endregion
}
