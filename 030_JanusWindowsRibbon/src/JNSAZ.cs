/*
 * Sizes, lays out and paints one large-image menu row with a caption, optional shortcut, optional
 * description and optional drop-down arrow. The owning control is expected to call
 * CalculateFullItemWidth first to get the preferred width and fullItemHeight, then ComputeLayout
 * with the final row bounds, and only then Paint or GetKeyTipLocation. Paint and GetKeyTipLocation
 * depend on the rectangles that ComputeLayout stores in fields.
 */
namespace Janus.Windows.Ribbon
{
    using System.Drawing;

    internal class JNSAZ : JNSS
    {
        // Fields
        public int fullItemHeight;
        private Rectangle descriptionBounds;

        // Methods
        public JNSAZ(ButtonCommand command, JNSC owner) : base(command, owner)
        {
        }

        /// <summary>
        /// The width is the image column (image width plus 12), then the text width, then an
        /// 18-pixel right column; for a 32-pixel image and a 60-pixel text that gives 44 + 63 + 18
        /// = 125.
        /// </summary>
        public override void CalculateFullItemWidth(Graphics g, JNST textRenderer, Font font)
        {
            if (this.a() != null)
            {
                int num = 0x12;
                if (this.HasChildren)
                {
                    num = 0x12;
                }
                this.mk = JNSBH.a(this.a(), CommandSizeStyle.Large, this.a().GetImageList(this.a()), this.a().GetLargeImageList(this.a()));
                int height = this.a().LargeImageSize.Width + 12;
                string text1 = this.a().Text;
                if (this.a())
                {
                    // Measuring the caption and shortcut as one tab-joined string makes the width
                    // cover both.
                    text1 = text1 + "\t" + JNSBH.a(this.a().Shortcut);
                }
                int num3 = ((int) textRenderer.a(g, text1, this.a().ForegroundStyle, font, 0, 0).Width) + 3;
                int num4 = height;
                int num5 = font.Height + 3;
                if (this.a().Description.Length > 0)
                {
                    // Measuring the description can only widen the item, never narrow it below the
                    // caption width.
                    int num6 = JNSBH.a(g, textRenderer, this.a().Description, this.a().DescriptionForegroundStyle, font, num3, 0);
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
                this.mj = (height + num3) + num;
                this.fullItemHeight = num4;
            }
        }

        public override void ComputeLayout(Graphics g, JNST textRenderer, int left, int top, int width, int itemHeight)
        {
            Size largeImageSize = this.a().LargeImageSize;
            int num = largeImageSize.Width + 12;
            // The image is inset 4 pixels and centred vertically; a 32-pixel image in a 48-pixel
            // row starts 8 pixels below top.
            this.c = new Rectangle(left + 4, top + ((itemHeight - largeImageSize.Height) / 2), largeImageSize.Width, largeImageSize.Height);
            this.me = new Rectangle(left, top, width, itemHeight);
            int num2 = 0x12;
            if (this.HasChildren)
            {
                num2 = 0x12;
            }
            if (this.a().Description.Length > 0)
            {
                // With a description, the caption takes the top third of the row and the
                // description the rest; both stop num2 pixels short of the right edge.
                this.b = new Rectangle(left + num, top, (width - num) - num2, itemHeight / 3);
                this.descriptionBounds = new Rectangle(left + num, this.b.Bottom, (width - num) - num2, itemHeight - this.b.Height);
            }
            else
            {
                this.b = new Rectangle(left + num, top, (width - num) - num2, itemHeight);
            }
            if ((this.a() != null) && (this.a().DropDownStyle == DropDownButtonStyle.SplitButton))
            {
                // The split area covers the right column plus one pixel to its left, over the full
                // row height.
                this.rc = new Rectangle((this.me.Right - num2) - 1, top, num2 + 1, itemHeight);
            }
        }

        public override Point GetKeyTipLocation(Graphics g, JNST textRenderer, Font font, string keyTip)
        {
            // The key tip sits at a fixed offset of 22 pixels from the row's left and bottom
            // edges.
            return new Point(this.me.X + 22, this.me.Bottom - 22);
        }
        public override void Paint(Graphics g, JNST textRenderer, JNSAT colorScheme, Font font, Color foreColor, Rectangle clipRect)
        {
            // A highlight is drawn only when the row is hot or selected, with a separate style for
            // disabled commands.
            if (this.Hot || this.Selected)
            {
                if (this.a().IsEnabled)
                {
                    this.DrawButtonBackground(g, colorScheme, CommandSizeStyle.Small, true, false, false);
                }
                else
                {
                    JNSAH.f(g, this.me, colorScheme, true);
                }
            }
            if (this.HasChildren)
            {
                Pen pen = new Pen(foreColor);
                // The arrow fills the rightmost 18 pixels, matching the column reserved in the
                // layout.
                Rectangle rectangle = new Rectangle(this.me.Right - 19, this.me.Y, 18, this.me.Height);
                JNSBH.b(g, 0x11, rectangle, 1, pen);
                pen.Dispose();
            }
            textRenderer.a(true);
            textRenderer.b(StringAlignment.Center);
            textRenderer.a(StringAlignment.Near);
            textRenderer.a(g, this.a().Text, this.b, this.a().ForegroundStyle, font, foreColor, colorScheme.ei, this.a().IsEnabled);
            if (this.a())
            {
                // The shortcut is drawn into the caption rectangle with Far alignment, then Near
                // is set again for later text.
                textRenderer.a(StringAlignment.Far);
                textRenderer.a(g, JNSBH.a(this.a().Shortcut), this.b, this.a().ForegroundStyle, font, foreColor, colorScheme.ei, this.a().IsEnabled);
                textRenderer.a(StringAlignment.Near);
            }
            if (this.a().Description.Length > 0)
            {
                textRenderer.b(StringAlignment.Near);
                // Long descriptions are cut with an ellipsis instead of overflowing their area.
                textRenderer.a(StringTrimming.EllipsisCharacter);
                textRenderer.a(g, this.a().Description, this.descriptionBounds, this.a().DescriptionForegroundStyle, font, foreColor, colorScheme.ei, this.a().IsEnabled);
            }
            if (this.a().Checked)
            {
                Rectangle checkButtonLocation = this.c;
                // Inflating the image bounds by 2 on each side puts the check frame just around
                // the image.
                checkButtonLocation.Inflate(2, 2);
                this.a(g, checkButtonLocation, colorScheme, this.mk, foreColor);
            }
            // The image is drawn last so it stays on top of the check frame.
            if (mk)
                JNSBH.a(g, this.a(), this.a().GetLargeImageList(this.a()), this.a().GetImageList(this.a()), this.c, CommandSizeStyle.Large, false);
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
