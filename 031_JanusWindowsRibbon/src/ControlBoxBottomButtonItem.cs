/*
 * Sizes, lays out and paints a small button for a ButtonCommand that shows an optional small image
 * and optional single-line text. CalculateFullItemWidth must run first, because it sets
 * drawsImage, drawsText and Width, which ComputeLayout and Paint then read. ComputeLayout splits
 * the given cell into imageArea, textAreaBounds and areaBounds. Paint then fills areaBounds with
 * either the shared button background or its own rounded-corner rectangle, and draws the text and
 * image into the computed areas.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
namespace Janus.Windows.Ribbon
{
    internal class ControlBoxBottomButtonItem : LayoutItem
    {
        ButtonCommand buttonCommand;
        /// <summary>
        /// Size of the image slot, supplied by the creator; both the width padding and imageArea
        /// are derived from it rather than from the actual image.
        /// </summary>
        Size smallImageSize;

        public ControlBoxBottomButtonItem(ButtonCommand command, ICommandHost owner, Size smallImageSize)
            : base(command, owner, null)
        {
            buttonCommand = command;
            this.smallImageSize = smallImageSize;
        }

        public override void CalculateFullItemWidth(Graphics g, RibbonTextRenderer textRenderer, Font font)
        {

            // Under the Office2010 style, or when there is no ribbon, the ribbon's image lists are
            // passed as null, so only the image sources left to the command decide drawsImage.
            drawsImage = RibbonUtilities.ButtonCommandImageAvailable(buttonCommand, CommandSizeStyle.Small, (VisualStyle == VisualStyle.Office2010 || Owner.Ribbon == null) ? null : Owner.Ribbon.ImageList, (VisualStyle == VisualStyle.Office2010 || Owner.Ribbon == null) ? null : Owner.Ribbon.LargeImageList);

            // Word wrap is turned off so the text is measured as a single line, matching how Paint
            // draws it.
            textRenderer.WordWrap = false;
            int textWidth = 0;
            if (buttonCommand.Text.Length > 0)
            {
                // One pixel is added as rounding slack. Without an image, 4 more pixels of padding
                // follow: a measured 40.6 becomes 41, then 45.
                textWidth = (int)textRenderer.MeasureText(g,buttonCommand.Text, buttonCommand.ForegroundStyle, font, 0, 0).Width + 1;
                drawsText = true;
                if (!drawsImage)
                    textWidth += 4;
            }
            else
                drawsText = false;
            int imageWidth = 0;
            if (drawsImage)
                imageWidth = smallImageSize.Width + 6;
            Width = imageWidth + textWidth;
            // The minimum width is one image slot. With 16-pixel images and neither text nor
            // image, Width goes from 0 to 22. With an image and 41 pixels of text it is 22 + 41 =
            // 63.
            if (Width < smallImageSize.Width + 6)
                Width = smallImageSize.Width + 6;
        }
        public override void ComputeLayout(Graphics g, RibbonTextRenderer textRenderer, int left, int top, int width, int itemHeight)
        {
            if (drawsImage)
            {
                int imageWidth = smallImageSize.Width;
                int imageHeight = smallImageSize.Height;
                // The image is centred vertically; for an item height of 22 and an image height of
                // 16 it sits at top + 3.
                imageArea = new Rectangle(left + 2, top + (itemHeight - imageHeight) / 2, imageWidth, imageHeight);
                // Text starts 4 pixels past the image width (2 pixels after the image itself,
                // which begins at left + 2) and runs to the right edge of the cell.
                textAreaBounds = new Rectangle(left + imageWidth + 4, top, width - imageWidth - 4, itemHeight);
            }
            else
            {
                // Without an image, the text keeps a 2-pixel inset on each side.
                textAreaBounds = new Rectangle(left + 2, top, width - 4, itemHeight);
            }
            areaBounds = new Rectangle(left, top, width, itemHeight);
        }

        public override void Paint(Graphics g, RibbonTextRenderer textRenderer, RibbonColors colorScheme, Font font, Color foreColor, Rectangle clipRectangle)
        {
            // An Active item is painted as hot even when the mouse isn't over it.
            bool isHot = (Hot || Active);
            bool isPushed = Pushed;
            bool isChecked = buttonCommand.Checked;

            // A disabled item still gets the highlighted background while Active. Otherwise, and
            // for an idle enabled item, the plain rounded rectangle is drawn.
            if (buttonCommand.IsEnabled || Active)
            {
                if (isHot || isChecked || isPushed) 
                {
                    DrawButtonBackground(g, areaBounds, colorScheme, CommandSizeStyle.Small, isHot, isChecked, isPushed);
                }
                else
                    DrawRectangle(g, colorScheme);
            }
            else
                DrawRectangle(g, colorScheme);
            if (drawsText)
            {
                Rectangle rectangle = textAreaBounds;
                textRenderer.LineAlignment = StringAlignment.Center;
                textRenderer.Alignment = StringAlignment.Near;
                textRenderer.DrawText(g, buttonCommand.Text,rectangle, buttonCommand.ForegroundStyle, font, foreColor,colorScheme.en,buttonCommand.IsEnabled);
                // WordWrap is reset after drawing because the text renderer is shared with other
                // items.
                textRenderer.WordWrap = false;
            }
            if (drawsImage)
            {
                RibbonUtilities.CommandButtonDrawImage(g, buttonCommand, Owner.GetLargeImageList(this.Command), Owner.GetImageList(this.Command), imageArea, CommandSizeStyle.Small, false, colorScheme);
            }
        }
        /// <summary>
        /// Paints the idle look: a vertical gradient one pixel inside areaBounds, then a one-pixel
        /// border with rounded 4×4 corners on areaBounds itself.
        /// </summary>
        private void DrawRectangle(Graphics g, RibbonColors colorScheme)
        {
            Rectangle rectangle = areaBounds;
            rectangle.Inflate(-1, -1);

            if (VisualStyle == VisualStyle.Office2010)
            {
                using (LinearGradientBrush backgroundBrush = new LinearGradientBrush(rectangle, colorScheme.dj, colorScheme.dl, LinearGradientMode.Vertical))
                {
                    // The blend keeps the colour near the start tone through the middle (factor
                    // 0.3 at 20% and 0.35 at 80%), then moves fully to the end colour only in the
                    // bottom fifth.
                    Blend blend = new Blend(4);
                    blend.Positions = new float[] { 0f, 0.2f, 0.8f, 1.0f };
                    blend.Factors = new float[] { 0f, 0.3f, 0.35f, 1.0f };
                    backgroundBrush.Blend = blend;
                    g.FillRectangle(backgroundBrush, rectangle);
                }
            }
            else
            {
                Rectangle buttonTopHalf = rectangle;
                // The top half is one pixel short of half the inner height: an inner height of 20
                // gives 9.
                buttonTopHalf.Height = rectangle.Height / 2 - 1;
                using (Brush backgroundBrush = new LinearGradientBrush(buttonTopHalf, colorScheme.dj, colorScheme.dk, LinearGradientMode.Vertical))
                {
                    g.FillRectangle(backgroundBrush, buttonTopHalf);
                }

                {

                    // The bottom half covers everything from the top half's bottom to the inner
                    // rectangle's bottom, for example Y 10 to 21, a height of 11.
                    Rectangle buttonBottomHalf
                        = new Rectangle(buttonTopHalf.X, buttonTopHalf.Bottom, buttonTopHalf.Width, rectangle.Bottom - buttonTopHalf.Bottom);
                    // The brush is created on the rectangle shifted up one row, while the fill
                    // below uses the unshifted rectangle, so the gradient starts one row above the
                    // filled area.
                    buttonBottomHalf.Y -= 1; //Compensate 1 BUG
                    using (Brush backgroundBrush = new LinearGradientBrush(buttonBottomHalf, colorScheme.dl, colorScheme.dm, LinearGradientMode.Vertical))
                    {
                        buttonBottomHalf.Y += 1; //Compensate 1 BUG
                        g.FillRectangle(backgroundBrush, buttonBottomHalf);
                    }
                }
            }
            {
                // The current smoothing mode is saved so the anti-aliasing turned on for the
                // corners doesn't leak into later drawing on the same Graphics.
                SmoothingMode previousSmoothingMode = g.SmoothingMode;
                {
                    Rectangle rectangle1 = areaBounds;
                    using (Pen pen = new Pen(colorScheme.ct))
                    {
                        //Then draw the edges
                        g.DrawLine(pen, rectangle1.X + 2, rectangle1.Y, rectangle1.Right - 3, rectangle1.Y);
                        // Each straight edge stops 2 pixels short of the corners, leaving room for
                        // the arcs drawn next.
                        g.DrawLine(pen, rectangle1.Right - 1, rectangle1.Y + 2, rectangle1.Right - 1, rectangle1.Bottom - 3);
                        g.DrawLine(pen, rectangle1.Right - 3, rectangle1.Bottom - 1, rectangle1.X + 2, rectangle1.Bottom - 1);
                        g.DrawLine(pen, rectangle1.X, rectangle1.Bottom - 3, rectangle1.X, rectangle1.Y + 2);



                        //Draw the corners

                        g.SmoothingMode = SmoothingMode.AntiAlias;
                        // Each arc's 4×4 bounding box sits in a corner, so the quarter arc joins
                        // the two straight edges at their 2-pixel offsets.
                        g.DrawArc(pen, rectangle1.X, rectangle1.Y, 4, 4, -180, 90);
                        g.DrawArc(pen, rectangle1.Right - 5, rectangle1.Y, 4, 4, -90, 90);
                        g.DrawArc(pen, rectangle1.X, rectangle1.Bottom - 5, 4, 4, 180, -90);
                        g.DrawArc(pen, rectangle1.Right - 5, rectangle1.Bottom - 5, 4, 4, 90, -90);

                        g.SmoothingMode = previousSmoothingMode;
                        pen.Dispose();
                    }
                    g.SmoothingMode = previousSmoothingMode;
                }
            }

        }
    }
}
