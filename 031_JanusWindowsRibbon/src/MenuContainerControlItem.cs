/*
 * Hosts a container command's control as a row in a ribbon menu: a small image column on the left,
 * an optional caption, and the control right-aligned, with a check frame when the command is
 * checked. It takes the image flag and Control from ContainerControlItem but has its own width and
 * layout passes. Unlike the base, it adds the control to the owner's parent even under a minimized
 * ribbon. Its own Paint draws the hot background, caption, check and image. The key tip always
 * sits at a fixed offset from the item's lower-left corner.
 */
using Janus.Windows.UI.CommandBars;

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
    internal class MenuContainerControlItem : ContainerControlItem
    {
        #region Fields
        /// <summary>
        /// Represents the text width.
        /// </summary>
        private int textWidth;

        /// <summary>
        /// Indicates whether the image background is painted.
        /// </summary>
        private bool drawImageMenuBackground;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructs a new instance of <see cref="MenuContainerControlItem"/>.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="owner"></param>
        /// <param name="drawImageMenuBackground"></param>
        public MenuContainerControlItem(ContainerControlCommand command, ICommandHost owner,
            bool drawImageMenuBackground): base(command, owner, null)
        {
            // When true, Paint fills the image column with the scheme's q colour.
            this.drawImageMenuBackground = drawImageMenuBackground;
        }

        #endregion

        public override CommandType CommandType
        {
            get
            {
                return CommandType.ContainerControl;
            }
        }

        #region Properties

        /// <summary>
        /// Obtiene el comando del elemento.
        /// </summary>
        public new ButtonCommand Command
        {
            get
            {
                // Redeclared as ButtonCommand and null unless the command derives from it, while
                // base.Command still gives the ContainerControlCommand used for text, style and
                // ControlWidth.
                return base.Command as ButtonCommand;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// The key tip is always 12 pixels right of the left edge and 12 above the bottom; an area
        /// at (0, 40) that is 22 high gives (12, 50).
        /// </summary>
        public override Point GetKeyTipLocation(Graphics g, RibbonTextRenderer textRenderer, Font font, string keyTip)
        {            
                // compute the location
                return new Point(this.areaBounds.X + 12, this.areaBounds.Bottom - 12);
        }

        /// <summary>
        /// Calculates the total width of the item when showing the full items.
        /// </summary>
        public override void CalculateFullItemWidth(Graphics g, RibbonTextRenderer textRenderer, Font font)
        {
            if (this.Control != null)
            {
                int iImageAndMargin;
                // The image column is counted whether or not drawsImage is set, unlike in
                // ContainerControlItem.
                iImageAndMargin = this.Owner.SmallImageSize.Width + 8;

                this.drawsImage = RibbonUtilities.ButtonCommandImageAvailable(this.Command as ButtonCommand, CommandSizeStyle.Small, this.Owner.GetImageList(this.Command), this.Owner.GetLargeImageList(this.Command));

                textRenderer.WordWrap = false;
                this.textWidth = 0;
                if (this.ShowImage && base.Command.Text.Length > 0)
                {
                    // 1 * 2 adds 2 pixels to the measured caption width.
                    this.textWidth = (int)textRenderer.MeasureText(g, base.Command.Text, base.Command.ForegroundStyle, font, 0, 0).Width + 1 * 2;
                    this.drawsText = true;
                }
                else
                {
                    this.drawsText = false;
                }

                int textBoxWidth = 0;
                if (base.Command != null)
                {
                    textBoxWidth = base.Command.ControlWidth;
                    if (this.drawsText)
                    {
                        // The control width gets 6 more pixels when the caption shows. Example: a
                        // 16-pixel image, a 50-pixel caption and ControlWidth 120 give 24 + 52 +
                        // 126 = 202.
                        textBoxWidth += (3) * 2;
                    }
                }
                this.Width = iImageAndMargin + this.textWidth + textBoxWidth;
            }

            base.AssignItemWidth(this.Width);
        }

        public override void ComputeLayout(Graphics g, RibbonTextRenderer textRenderer, int left, int top, int width, int itemHeight)
        {
            if (this.Control != null)
            {
                Size sz = this.Owner.SmallImageSize;
                // The image area is always set, so the background and the check frame have a place
                // even when no image is drawn.
                int iImageAndMargin = sz.Width + 8;

                // si se muestra
                this.imageArea = new Rectangle(left + 4, top + 4, sz.Width, sz.Height);

                if (this.drawsText)
                {
                    // The caption starts 7 pixels past the image column, at left + 31 for a
                    // 16-pixel image.
                    this.textAreaBounds = new Rectangle(left + iImageAndMargin + 7, top,
                        this.textWidth, itemHeight);
                }

                if (this.Control != null)
                {
                    // The control is right-aligned 2 pixels from the right edge and centred
                    // vertically, with an odd gap rounding down.
                    Rectangle boundsTextBox = new Rectangle(left + width - base.Command.ControlWidth - 1 * 2,
                        top + (itemHeight - this.Control.Height) / 2,
                        base.Command.ControlWidth, this.Control.Height);
                    this.Control.Bounds = boundsTextBox;
                    // Calls this class's own AdjustControl, which has no minimized-ribbon check.
                    this.AdjustControl(this.Control);
                }

                this.areaBounds = new Rectangle(left, top, width, itemHeight);
            }
        }

        internal void RemoveControl()
        {
            // Removes the control only when it is a child of the owner's parent.
            if (this.Owner != null && this.Owner.ParentControl != null && this.Owner.ParentControl.Controls.Contains(this.Control))
            {
                this.Owner.ParentControl.Controls.Remove(this.Control);
            }
        }

        internal void AdjustControl(Control control)
        {
            if (this.Owner != null && this.Owner.ParentControl != null && !this.Owner.ParentControl.Controls.Contains(control))
            {
                this.Owner.ParentControl.Controls.Add(control);
            }
        }

        /// <summary>
        /// Paints the <see cref="MenuContainerControlItem"/>.
        /// </summary>
        public override void Paint(Graphics g, RibbonTextRenderer textRenderer, RibbonColors colorScheme,
            Font font, Color foreColor, Rectangle clipRect)
        {
            if (this.Control != null)
            {
                this.Control.BringToFront();
            }

            // When drawImageMenuBackground is set, the image column is filled before anything
            // else, so the later drawing lies on top of it.
            if (this.drawImageMenuBackground)
            {
                // Draws the image rectangle.            
                using (System.Drawing.Brush brush = new SolidBrush(colorScheme.q))
                {
                    g.FillRectangle(brush, this.imageArea);
                }
            }
                Pen pen = new Pen(colorScheme.r);
                // The hot background is drawn only when the item is hot and the ButtonCommand view
                // reports it enabled.
                if(this.Command.IsEnabled && this.Hot)
                    DrawButtonBackground(g, this.areaBounds, colorScheme, CommandSizeStyle.Small,this.Hot,this.Selected,this.Pushed);          
                        textRenderer.LineAlignment = StringAlignment.Center;
                        textRenderer.Alignment = StringAlignment.Near;
                        // The caption's text and style come from base.Command, and its enabled
                        // state from the ButtonCommand view.
                        textRenderer.DrawText(g, base.Command.Text, this.textAreaBounds, base.Command.ForegroundStyle, font, 
                            foreColor, colorScheme.en, this.Command.IsEnabled);

                // A checked command gets a rounded frame 2 pixels larger on each side than the
                // image area, drawn before the image so the image lies on top.
                if (this.Command != null && this.Command.Checked)
                {
                    Rectangle checkRect = this.imageArea;
                    checkRect.Inflate(2, 2);

                    DrawCheck(g, checkRect, colorScheme, drawsImage, foreColor);
                }
                        if (this.drawsImage)
                        {
                            // si se muestra
                            RibbonUtilities.CommandButtonDrawImage(g, this.Command, this.Owner.GetLargeImageList(this.Command), this.Owner.GetImageList(this.Command), this.imageArea, CommandSizeStyle.Small ,false, colorScheme);

                        }

                
                pen.Dispose();
            
        }

        /// <summary>
        /// Draws the check.
        /// </summary>
        /// <param name="g">The graphics object.</param>
        /// <param name="rectangle">The target rectangle.</param>
        /// <param name="colorScheme">The theme color scheme.</param>
        internal void DrawCheck(Graphics g, Rectangle rectangle, RibbonColors colorScheme, bool imageDrawn, Color foreColor)
        {
            // Draws the background.
            SmoothingMode oldMode = g.SmoothingMode;
            // Anti-aliasing is switched on only for the frame and restored before the glyph is
            // drawn.
            g.SmoothingMode = SmoothingMode.AntiAlias;
            Color borderSelected = colorScheme.bD;
            Pen pen = new Pen(borderSelected);
            GraphicsPath path = new GraphicsPath();
            // Arcs of 4-pixel diameter give 2-pixel corners, and the straight sides start 2 pixels
            // from each corner; the path is filled with bE and outlined with bD.
            path.AddArc(rectangle.X, rectangle.Y, 4, 4, 180, 90);
            path.AddLine(rectangle.X + 2, rectangle.Y, rectangle.Right - 3, rectangle.Y);
            path.AddArc(rectangle.Right - 5, rectangle.Y, 4, 4, 270, 90);
            path.AddLine(rectangle.Right - 1, rectangle.Y + 2, rectangle.Right - 1, rectangle.Bottom - 3);
            path.AddArc(rectangle.Right - 5, rectangle.Bottom - 5, 4, 4, 0, 90);
            path.AddLine(rectangle.Right - 3, rectangle.Bottom - 1, rectangle.X + 2, rectangle.Bottom - 1);
            path.AddArc(rectangle.X, rectangle.Bottom - 5, 4, 4, 90, 90);
            path.AddLine(rectangle.X, rectangle.Bottom - 3, rectangle.X, rectangle.Y + 2);
            using (System.Drawing.Brush backFill = new SolidBrush(colorScheme.bE))
            {
                g.FillPath(backFill, path);
            }
            g.DrawPath(pen, path);
            path.Dispose();
            pen.Dispose();
            g.SmoothingMode = oldMode;
            // Draws a check mark.
            if (!imageDrawn)
            {
                // The check glyph is drawn only when no image was drawn, since the image otherwise
                // takes that spot.
                Image check = RibbonUtilities.ObtainBitmap(RibbonGlyphs.GetCheckMark());

                Rectangle checkBounds = this.imageArea;

                // The glyph goes into imageArea, not the larger frame, using foreColor, and only
                // when a bitmap was obtained.
                if (check != null)
                {
                    RibbonUtilities.DrawInternalImage(g, check, checkBounds, foreColor);
                }
            }
        }
        #endregion
    }
}
