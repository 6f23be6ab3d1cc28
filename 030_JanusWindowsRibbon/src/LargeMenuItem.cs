/*
 * Sizes, lays out and paints one large-image menu row with a caption, optional shortcut, optional
 * description and optional drop-down arrow. The owning control is expected to call
 * CalculateFullItemWidth first to get the preferred width and staticHeight, then ComputeLayout
 * with the final row bounds, and only then Paint or GetKeyTipLocation. Paint and GetKeyTipLocation
 * depend on the rectangles that ComputeLayout stores in fields.
 */
namespace Janus.Windows.Ribbon
{
    using System.Drawing;

    internal class LargeMenuItem : MenuButtonItem
    {
        // Fields
        public int staticHeight;
        private Rectangle descriptionBounds;

        // Methods
        public LargeMenuItem(ButtonCommand command, ICommandHost owner) : base(command, owner)
        {
        }

        /// <summary>
        /// The width is the image column (image width plus 12), then the text width, then an
        /// 18-pixel right column; for a 32-pixel image and a 60-pixel text that gives 44 + 63 + 18
        /// = 125.
        /// </summary>
        public override void CalculateFullItemWidth(Graphics g, RibbonTextRenderer textRenderer, Font font)
        {
            if (this.Owner != null)
            {
                int num = 0x12;
                if (this.HasChildren)
                {
                    num = 0x12;
                }
                this.drawsImage = RibbonUtilities.ButtonCommandImageAvailable(this.ButtonCommand, CommandSizeStyle.Large, this.Owner.GetImageList(this.Command), this.Owner.GetLargeImageList(this.Command));
                int height = this.Owner.LargeImageSize.Width + 12;
                string text1 = this.ButtonCommand.Text;
                if (this.ShowShortcut)
                {
                    // Measuring the caption and shortcut as one tab-joined string makes the width
                    // cover both.
                    text1 = text1 + "\t" + RibbonUtilities.ShortcutToText(this.ButtonCommand.Shortcut);
                }
                int num3 = ((int) textRenderer.MeasureText(g, text1, this.ButtonCommand.ForegroundStyle, font, 0, 0).Width) + 3;
                int num4 = height;
                int num5 = font.Height + 3;
                if (this.ButtonCommand.Description.Length > 0)
                {
                    // Measuring the description can only widen the item, never narrow it below the
                    // caption width.
                    int num6 = RibbonUtilities.countChars(g, textRenderer, this.ButtonCommand.Description, this.ButtonCommand.DescriptionForegroundStyle, font, num3, 0);
                    // The description adds two more text lines, so the height becomes the larger
                    // of the image column and three lines; with a 13-pixel font that is max(44, 16
                    // + 32) = 48.
                    num5 += (font.Height + 3) * 2;
                    if (num5 > num4)
                    {
                        num4 = num5;
                    }
                    if (num6 > num3)
                    {
                        num3 = num6;
                    }
                }
                this.Width = (height + num3) + num;
                this.staticHeight = num4;
            }
        }

        public override void ComputeLayout(Graphics g, RibbonTextRenderer textRenderer, int left, int top, int width, int itemHeight)
        {
            Size largeImageSize = this.Owner.LargeImageSize;
            int num = largeImageSize.Width + 12;
            // The image is inset 4 pixels and centred vertically; a 32-pixel image in a 48-pixel
            // row starts 8 pixels below top.
            this.imageArea = new Rectangle(left + 4, top + ((itemHeight - largeImageSize.Height) / 2), largeImageSize.Width, largeImageSize.Height);
            this.areaBounds = new Rectangle(left, top, width, itemHeight);
            int num2 = 0x12;
            if (this.HasChildren)
            {
                num2 = 0x12;
            }
            if (this.ButtonCommand.Description.Length > 0)
            {
                // With a description, the caption takes the top third of the row and the
                // description the rest; both stop num2 pixels short of the right edge.
                this.textAreaBounds = new Rectangle(left + num, top, (width - num) - num2, itemHeight / 3);
                this.descriptionBounds = new Rectangle(left + num, this.textAreaBounds.Bottom, (width - num) - num2, itemHeight - this.textAreaBounds.Height);
            }
            else
            {
                this.textAreaBounds = new Rectangle(left + num, top, (width - num) - num2, itemHeight);
            }
            if ((this.DDCommand != null) && (this.DDCommand.DropDownStyle == DropDownButtonStyle.SplitButton))
            {
                // The split area covers the right column plus one pixel to its left, over the full
                // row height.
                this.DropDownBounds = new Rectangle((this.areaBounds.Right - num2) - 1, top, num2 + 1, itemHeight);
            }
        }

        public override Point GetKeyTipLocation(Graphics g, RibbonTextRenderer textRenderer, Font font, string keyTip)
        {
            // The key tip sits at a fixed offset of 22 pixels from the row's left and bottom
            // edges.
            return new Point(this.areaBounds.X + 22, this.areaBounds.Bottom - 22);
        }
        public override void Paint(Graphics g, RibbonTextRenderer textRenderer, RibbonColors colorScheme, Font font, Color foreColor, Rectangle clipRect)
        {
            // A highlight is drawn only when the row is hot or selected, with a separate style for
            // disabled commands.
            if (this.Hot || this.Selected)
            {
                if (this.ButtonCommand.IsEnabled)
                {
                    this.DrawButtonBackground(g, this.areaBounds, colorScheme, CommandSizeStyle.Small, true, false, false);
                }
                else
                {
                    RibbonFormPainter.f(g, this.areaBounds, colorScheme, true);
                }
            }
            if (this.HasChildren)
            {
                Pen pen = new Pen(foreColor);
                // The arrow fills the rightmost 18 pixels, matching the column reserved in the
                // layout.
                Rectangle rectangle = new Rectangle(this.areaBounds.Right - 19, this.areaBounds.Y, 18, this.areaBounds.Height);
                RibbonUtilities.DrawHorzArrow(g, 0x11, rectangle, 1, pen);
                pen.Dispose();
            }
            textRenderer.WordWrap = true;
            textRenderer.LineAlignment = StringAlignment.Center;
            textRenderer.Alignment = StringAlignment.Near;
            textRenderer.DrawText(g, this.ButtonCommand.Text, this.textAreaBounds, this.ButtonCommand.ForegroundStyle, font, foreColor, colorScheme.en, this.ButtonCommand.IsEnabled);
            if (this.ShowShortcut)
            {
                // The shortcut is drawn into the caption rectangle with Far alignment, then Near
                // is set again for later text.
                textRenderer.Alignment = StringAlignment.Far;
                textRenderer.DrawText(g, RibbonUtilities.ShortcutToText(this.ButtonCommand.Shortcut), this.textAreaBounds, this.ButtonCommand.ForegroundStyle, font, foreColor, colorScheme.en, this.ButtonCommand.IsEnabled);
                textRenderer.Alignment = StringAlignment.Near;
            }
            if (this.ButtonCommand.Description.Length > 0)
            {
                textRenderer.LineAlignment = StringAlignment.Near;
                // Long descriptions are cut with an ellipsis instead of overflowing their area.
                textRenderer.Trimming = StringTrimming.EllipsisCharacter;
                textRenderer.DrawText(g, this.ButtonCommand.Description, this.descriptionBounds, this.ButtonCommand.DescriptionForegroundStyle, font, foreColor, colorScheme.en, this.ButtonCommand.IsEnabled);
            }
            if (this.ButtonCommand.Checked)
            {
                Rectangle checkButtonLocation = this.imageArea;
                // Inflating the image bounds by 2 on each side puts the check frame just around
                // the image.
                checkButtonLocation.Inflate(2, 2);
                this.DrawCheckBoxText(g, checkButtonLocation, colorScheme, this.drawsImage, foreColor);
            }
            // The image is drawn last so it stays on top of the check frame.
            if (this.drawsImage)
                RibbonUtilities.CommandButtonDrawImage(g, this.ButtonCommand, this.Owner.GetLargeImageList(this.Command), this.Owner.GetImageList(this.Command), this.imageArea, CommandSizeStyle.Large, false, colorScheme);
        }

        // Properties
        public override CommandType CommandType
        {
            get
            {
                return CommandType.LargeButton;
            }
        }
    }
}
