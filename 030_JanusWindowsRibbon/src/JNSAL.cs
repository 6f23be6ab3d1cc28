/*
 * Provides a menu-style item that hosts the control of a ContainerControlCommand, with a small
 * image, optional text and the control in one row. CalculateFullItemWidth must run before
 * ComputeLayout, because it sets showImage, showText and the text width that layout and painting
 * read. ComputeLayout then places the image, text and control rectangles and adds the control to
 * the command's parent control. Paint first refreshes the container command, then draws the hot
 * background, the text, the checked frame and the image into the rectangles stored by
 * ComputeLayout.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{    
    internal class JNSAL : JNSAK
    {
        /// <summary>
        /// Measured text width plus 2, set by CalculateFullItemWidth; it stays 0 when the text is
        /// hidden or empty, and ComputeLayout uses it as the width of the text rectangle.
        /// </summary>
        int width;
        /// <summary>
        /// When true, Paint fills the image rectangle with the menu image margin color before
        /// drawing anything else.
        /// </summary>
        bool drawImageMenuBackground;

        /// <summary>
        /// The base receives null as its third argument; only the background flag is kept here.
        /// </summary>
        public JNSAL(ContainerControlCommand command, JNSC owner, bool drawImageMenuBackground)
            : base(command, owner, null)
        {
           this.drawImageMenuBackground = drawImageMenuBackground;
        }

        public override CommandType CommandType
        {
            get
            {
                return CommandType.ContainerControl;
            }
        }

        /// <summary>
        /// Returns null when the command is not a ButtonCommand, so Paint then skips the checked
        /// frame.
        /// </summary>
        public ButtonCommand ButtonCommand {
            get
            {
                return Command as ButtonCommand;
            }
        }

        /// <summary>
        /// Puts the key tip at a fixed offset of 12 pixels right of the left edge and 12 pixels
        /// above the bottom, in the same coordinates as Bounds.
        /// </summary>
        public override Point GetKeyTipLocation(Graphics g, JNST textRenderer, Font font, string keyTip)
        {
            return new Point(Bounds.X + 12, Bounds.Bottom - 12);
        }

        /// <summary>
        /// Sums image, text and control widths. For example, a 16-pixel small image gives 24, text
        /// measuring 50 gives 52, and a 100-pixel control plus 6 because text is shown gives 106,
        /// for a total of 182. When ContextCommand is null, toolWidth keeps its earlier value.
        /// </summary>
        public override void CalculateFullItemWidth(Graphics g, JNST textRenderer, Font font)
        {
            if (this.ContextCommand != null)
            {
                int imageWidth = this.ContextCommand.SmallImageSize.Width + 8;
                // showImage is decided here, and Paint draws the image only when it is set.
                this.showImage = JNSBH.HasImage(Command as ButtonCommand, CommandSizeStyle.Small, this.ContextCommand.GetImageList(this.ContextCommand), this.ContextCommand.GetLargeImageList(this.ContextCommand));

                // Text width
                textRenderer.SetFont(false);
                this.width = 0;
                if (this.IsTextVisible &&          // Text visible
                    this.ContainerCommand.Text.Length > 0)          // Text not empty
                {
                    // The 2 extra pixels are added to the measured text width before it is stored.
                    this.width = (int)textRenderer.MeasureString(g, this.ContainerCommand.Text, this.ContainerCommand.ForegroundStyle, font, 0, 0).Width + 2;
                    this.showText = true;
                }
                else
                    this.showText = false;
                // The 6-pixel gap between text and control is added only when text is shown.
                int controlWidth = 0;
                if(this.ContainerCommand != null)
                {
                    controlWidth = this.ContainerCommand.ControlWidth;
                    if (this.showText)
                        controlWidth += 6;
                }
                // toolWidth becomes the item's full width on the next line.
                this.toolWidth = imageWidth + width + controlWidth;
            }
            this.fullItemWidth = this.toolWidth;
        }

        /// <summary>
        /// The width parameter is the row width from the caller. It hides the text-width field,
        /// which is read here as this.width.
        /// </summary>
        public override void ComputeLayout(Graphics g, JNST textRenderer, int left, int top, int width, int itemHeight)
        {
            if (this.ContextCommand != null)
            {
                Size imageSize = this.ContextCommand.SmallImageSize;

                // Image
                int imageWidth = imageSize.Width + 8;
                // The image sits 4 pixels in from the left and top edges. The 8 pixels added to
                // imageWidth above provide the margin before the text.
                this.imageBounds = new Rectangle(left + 4, top + 4, imageSize.Width, imageSize.Height);

                // Text
                if (this.showText)
                    this.textBounds = new Rectangle(left + imageWidth + 7, top, this.width, itemHeight);

                if(this.ContainerControl != null)
                {
                    // The control is right-aligned 2 pixels from the row's right edge and centered
                    // vertically. For example, with left 0, width 182 and ControlWidth 100, x is
                    // 80; with itemHeight 22 and a control 20 high, y is top + 1.
                    Rectangle controlBounds = new Rectangle(left + width - this.ContainerCommand.ControlWidth - 2, top + (itemHeight - this.ContainerControl.Height) / 2, this.ContainerCommand.ControlWidth, this.ContainerControl.Height);
                    this.ContainerControl.Bounds = controlBounds;
                    // AttachControl adds the control only if the parent does not already contain
                    // it, so repeated layouts do not add it twice.
                    this.AttachControl(this.ContainerControl);
                }
                // Store Bounds
                this.Bounds = new Rectangle(left, top, width, itemHeight);
            }
        }

        /// <summary>
        /// Removes the control from the parent only when the parent currently contains it, so
        /// calling this again is harmless.
        /// </summary>
        internal void DeattachContainerControl()
        {
            if (this.ContextCommand != null && this.ContextCommand.ParentControl != null && this.ContextCommand.ParentControl.Controls.Contains(this.ContainerControl))
                this.ContextCommand.ParentControl.Controls.Remove(this.ContainerControl);
        }

        internal void AttachControl(Control c)
        {
            if (this.ContextCommand != null && this.ContextCommand.ParentControl != null && !this.ContextCommand.ParentControl.Controls.Contains(c))
            {
                this.ContextCommand.ParentControl.Controls.Add(c);
            }
        }

        /// <summary>
        /// Paint relies on imageBounds and textBounds from the last ComputeLayout call.
        /// </summary>
        public override void Paint(Graphics g, JNST textRenderer, JNSAT colorScheme, Font font, Color foreColor, Rectangle clipRect)
        {
            if (this.ContainerCommand != null)
            {
                // Updates the Container Control
                this.ContainerCommand.RefreshCommand();
            }
            // The margin fill is drawn first so that the hot background, checked frame and image
            // are painted over it.
            if (this.drawImageMenuBackground)
            {
                using (Brush br = new SolidBrush(colorScheme.MenuImageMarginColor))
                {
                    g.FillRectangle(br, this.imageBounds);
                }
            }
            Pen borderPen = new Pen(colorScheme.MenuImageMarginBorderColor);
            // A hot background is drawn only for an enabled command.
            if (this.ContextCommand.IsEnabled)
            {
                // Hot item
                if (this.Hot)
                    this.DrawButtonBackground(g, colorScheme, CommandSizeStyle.Small,this.Hot, this.Selected, this.Pushed);
            }
            // Draw text
            textRenderer.SetHorizontalAlignment(StringAlignment.Center);
            textRenderer.SetVerticalAlignment(StringAlignment.Near);
            // DrawString receives both the normal and the disabled color, together with the
            // command's enabled state.
            textRenderer.DrawString(g, this.ContainerCommand.Text,this.textBounds, this.ContainerCommand.ForegroundStyle, font, foreColor, colorScheme.DisabledForeColor, this.Command.IsEnabled);

            // Draw Checked position if necessary
            if (ButtonCommand != null && ButtonCommand.Checked)
            {
                // The frame is inflated by 2 pixels on each side, so a 16x16 image gets a 20x20
                // frame starting 2 pixels up and left.
                Rectangle r = this.imageBounds;
                r.Inflate(2, 2);
                this.DrawCheckedBackground(g, r, colorScheme, showImage, foreColor);
            }

            // Draw image if exists
            if(showImage)
                JNSBH.DrawImage(g, this.ButtonCommand, this.ContextCommand.GetLargeImageList(this.ContextCommand), this.ContextCommand.GetImageList(this.ContextCommand), this.imageBounds, CommandSizeStyle.Small, false);
        
            borderPen.Dispose();
        }

        /// <summary>
        /// Draws a rounded frame from four 4x4 arcs and joining lines. The right and bottom edges
        /// use Right - 1 and Bottom - 1 so the outline stays inside bounds. Anti-aliasing is
        /// switched on only for the path and the earlier mode is restored afterward.
        /// </summary>
        internal void DrawCheckedBackground(Graphics g, Rectangle bounds, JNSAT colorScheme, bool drawImage, Color foreColor)
        {
            // Save old Smoothing Mode
            SmoothingMode oldMode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // Border Pen
            Color toUse = colorScheme.CheckedBorderColor;
            Pen borderPen = new Pen(toUse);
            // Create Rounded Rectangle Path
            GraphicsPath path = new GraphicsPath();
            path.AddArc(bounds.X, bounds.Y, 4, 4,
                -180, 90);
            path.AddLine(bounds.X + 2, bounds.Y, bounds.Right - 3, bounds.Y);
            path.AddArc(bounds.Right - 5, bounds.Y, 4, 4,
                -90, 90);
            path.AddLine(bounds.Right - 1, bounds.Y + 2, bounds.Right - 1,
                bounds.Bottom - 3);
            path.AddArc(bounds.Right - 5, bounds.Bottom - 5, 4, 4,
                0, 90);
            path.AddLine(bounds.Right - 3, bounds.Bottom - 1,
                bounds.X + 2, bounds.Bottom - 1);
            path.AddArc(bounds.X, bounds.Bottom - 5, 4, 4,
                90, 90);
            path.AddLine(bounds.X, bounds.Bottom - 3,
                bounds.X, bounds.Y + 2);

            using (Brush brush = new SolidBrush(colorScheme.CheckedBackColor))
            {
                g.FillPath(brush, path);
            }

            g.DrawPath(borderPen, path);

            borderPen.Dispose();
            path.Dispose();
            g.SmoothingMode = oldMode;

            // When the item has no image of its own, a check symbol is drawn in its place.
            if (!drawImage)
            {
                Image img = JNSBH.GetImage(JNSBV.CheckSymbol);
                // The field imageBounds is used rather than the inflated bounds argument, so the
                // symbol is drawn at image size inside the frame.
                Rectangle imageBounds = this.imageBounds;
                if (img != null)
                    JNSBH.DrawImage(g, img, imageBounds, foreColor);
            }
        }
    }
}
