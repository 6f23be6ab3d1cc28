/*
 * Lays out and paints one gallery item: ComputeLayout splits the item's bounds into an image
 * rectangle, a one-line text rectangle and, when allowed, a wrapped description rectangle, and
 * Paint later draws into exactly those rectangles. Placement follows the owning gallery's
 * text/image relation and its text and image alignments, mirrored when the owner is right-to-left.
 * GetImageLeft and GetImageTop each return one coordinate of the image while moving and shrinking
 * the text rectangle passed by ref. ComputeLayout therefore runs them on textAreaBounds before
 * splitting off the description, and Paint depends on the most recent layout pass.
 */
using System.Drawing;

namespace Janus.Windows.Ribbon
{
	internal class GalleryItemLayoutItem : LayoutItem
    {
        private GalleryItem _galleryItem;
        /// <summary>
        /// Gallery that supplies the image list, image size, back color and alignment settings; it
        /// stays null when the constructor receives a null item.
        /// </summary>
        private Gallery _galleryItemsOwner;
        /// <summary>
        /// Where the description is drawn; it is only meaningful while _showDescription is true
        /// after a layout pass.
        /// </summary>
        private Rectangle _descriptionRectangle;
        /// <summary>
        /// Recomputed by every ComputeLayout call and read by Paint.
        /// </summary>
        private bool _showDescription;

        public int HoverRegionIndex;
        public int DescriptionRegionIndex;
        public bool HasValidDescriptionRegion;
        /// <summary>
        /// Unpadded image size resolved in ComputeLayout and used for imageArea; positioning works
        /// with a copy padded by 4 in each dimension.
        /// </summary>
        public Size ImageSize;

        #region · Constructors ·

        public GalleryItemLayoutItem(GalleryItem item, ICommandHost owner, LayoutItem layoutItemOwner, bool displayDescription)
            : base(item, owner, layoutItemOwner)
        {
            this._galleryItem = item;
            if (item != null)
                this._galleryItemsOwner = item.Gallery;

            // The && short-circuits on displayDescription, so a null item is only accepted when
            // displayDescription is false; image-only items never get a description region.
            this.HasValidDescriptionRegion = displayDescription && item.Style != CommandStyle.Image;
        }

        #endregion

        #region · Computing layout ·

        /// <summary>
        /// Requires a non-null item. The results are stored in areaBounds, imageArea,
        /// textAreaBounds and the description fields for Paint to use.
        /// </summary>
        public override void ComputeLayout(Graphics g, RibbonTextRenderer textRenderer, int left, int top, int width, int itemHeight)
        {
            this.areaBounds = new Rectangle(left, top, width, itemHeight);

            // Checking if we have images.
            if (_galleryItem.Style != CommandStyle.Text)
                this.drawsImage = RibbonUtilities.PreviewAvailable(this._galleryItem.Icon, this._galleryItem.Image, this._galleryItemsOwner.ImageList, this._galleryItem.ImageIndex, this._galleryItem.ImageKey);
            else
                this.drawsImage = false;

            // Checking if we have text or not.
            this.drawsText = _galleryItem.Style != CommandStyle.Image && _galleryItem.Text.Length > 0;

            if (this._galleryItemsOwner != null)
            {
                // Showing the description region.
                this._showDescription = HasValidDescriptionRegion && _galleryItem.Description.Length > 0;
                // && binds tighter than ||, so the description is kept when no image is drawn, or
                // when the image sits beside the text rather than above or below it.
                if (this._showDescription)
                    this._showDescription = !this.drawsImage || this._galleryItemsOwner.ItemsTextImageRelation != System.Windows.Forms.TextImageRelation.TextAboveImage
                        && this._galleryItemsOwner.ItemsTextImageRelation != System.Windows.Forms.TextImageRelation.ImageAboveText;

                // Stays empty when there is no image, so the description width and the
                // side-by-side offsets below ignore the image.
                Size imageSize = System.Drawing.Size.Empty;
                if (this.drawsImage)
                {
                    // Sources are tried in priority order: the gallery's fixed ImageSize, the
                    // icon, the image, then the image list; if none applies, ImageSize keeps its
                    // previous value.
                    if (!this._galleryItemsOwner.ImageSize.IsEmpty)
                        this.ImageSize = this._galleryItemsOwner.ImageSize;
                    else if (_galleryItem.Icon != null)
                        this.ImageSize = _galleryItem.Icon.Size;
                    else if (_galleryItem.Image != null)
                        this.ImageSize = _galleryItem.Image.Size;
                    else if (_galleryItemsOwner.ImageList != null)
                        this.ImageSize = _galleryItemsOwner.ImageList.ImageSize;

                    // Padding of 4 per dimension: a 16x16 image is positioned as 20x20, while
                    // imageArea stays 16x16.
                    imageSize = new Size(ImageSize.Width + 4, ImageSize.Height + 4);
                }

                if (this.drawsText)
                {
                    Font font = base.Owner.Font;
                    // Measured with the owner's font rather than the font Paint later receives.
                    int textWidth = (int)textRenderer.MeasureText(g, _galleryItem.Text, _galleryItem.ForegroundStyle, font, width, 0).Width + 1;

                    if (this._showDescription)
                    {
                        // Checking if have to expand the text area to fit description.
                        int maxDescriptionWidth = RibbonUtilities.countChars(g, textRenderer, _galleryItem.Description, _galleryItem.DescriptionForegroundStyle, font, width - 4 - imageSize.Width, 0);

                        if (maxDescriptionWidth > textWidth)
                            textWidth = maxDescriptionWidth;
                    }

                    // Computing main text region.
                    Rectangle textRectangle = this.areaBounds;
                    // A 3-pixel inset on every side: bounds (0,0,200,60) give a text area of
                    // (3,3,194,54).
                    textRectangle.Inflate(-3, -3);
                    this.textAreaBounds = textRectangle;

                    if (this.drawsImage)
                    {
                        // Horizontal placement runs before vertical placement, and both rewrite
                        // textAreaBounds in place, so the text area ends up beside, above or below
                        // the image.
                        int left2 = this.GetImageLeft(g, imageSize, ref this.textAreaBounds, textWidth);
                        int top2 = this.GetImageTop(g, imageSize, ref this.textAreaBounds, font);

                        // The image is drawn 2 pixels below the top returned by GetImageTop, at
                        // its unpadded size.
                        base.imageArea = new Rectangle(left2, top2 + 2, this.ImageSize.Width, this.ImageSize.Height);
                    }
                    else
                        base.imageArea = Rectangle.Empty;

                    if (this._showDescription)
                    {
                        // The description starts as the text area narrowed by 2 on each side. The
                        // title is then cut to one line and the description is moved below it,
                        // e.g. font height 13 with a text area at Y=3, H=54 leaves the title with
                        // height 14 and the description at Y=19, H=38.
                        this._descriptionRectangle = this.textAreaBounds;
                        this._descriptionRectangle.Inflate(-2, 0);

                        this.textAreaBounds.Height = font.Height + 1;
                        this._descriptionRectangle.Y += font.Height + 3;
                        this._descriptionRectangle.Height -= font.Height + 3;
                    }
                }
                else // no text at all.
                {
                    this.textAreaBounds = Rectangle.Empty;

                    if (this.drawsImage)
                    {
                        // Without text, the image is centered in the whole item bounds, e.g. a
                        // 32-wide image in a 60-wide area starts 14 pixels in.
                        base.imageArea = new Rectangle(this.areaBounds.X + (this.areaBounds.Width - this.ImageSize.Width) / 2,
                            this.areaBounds.Y + (this.areaBounds.Height - this.ImageSize.Height) / 2,
                            this.ImageSize.Width, this.ImageSize.Height);
                    }
                    else // no image at all.
                    {
                        base.imageArea = Rectangle.Empty;
                    }
                }
            }
        }

        /// <param name="imageSize">The size of the image.</param>
        public int GetImageLeft(Graphics g, Size imageSize, ref Rectangle textRectangle, int preferedTextWidth)
        {
            // Returns the image's left edge; for side-by-side relations it also moves
            // textRectangle and narrows it to preferedTextWidth. imageSize is the padded size.
            StringAlignment textAlignment;
            Gallery sender = this._galleryItemsOwner;
            bool isRightToLeft = this.Owner.RightToLeft == System.Windows.Forms.RightToLeft.Yes;
            System.Windows.Forms.TextImageRelation relationship = sender.ItemsTextImageRelation;

            // Left and right alignments map to Near and Far, swapped under right-to-left; every
            // other alignment, including the center column, counts as centered.
            switch (sender.ItemsTextAlignment)
            {
                case ContentAlignment.TopLeft:
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.BottomLeft:
                    if (isRightToLeft)
                        textAlignment = StringAlignment.Far;
                    else
                        textAlignment = StringAlignment.Near;
                    break;

                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    if (isRightToLeft)
                        textAlignment = StringAlignment.Near;
                    else
                        textAlignment = StringAlignment.Far;
                    break;

                default: // center
                    textAlignment = StringAlignment.Center;
                    break;
            }

            // Reversing the relationship if is right to left.
            if (isRightToLeft)
            {
                // Under right-to-left, text-before-image and image-before-text trade places; the
                // above/below relations are left alone.
                switch (relationship)
                {
                    case System.Windows.Forms.TextImageRelation.TextBeforeImage:
                        relationship = System.Windows.Forms.TextImageRelation.ImageBeforeText;
                        break;
                    case System.Windows.Forms.TextImageRelation.ImageBeforeText:
                        relationship = System.Windows.Forms.TextImageRelation.TextBeforeImage;
                        break;
                }
            }

            if (relationship == System.Windows.Forms.TextImageRelation.TextBeforeImage)
            {
                if (textAlignment == StringAlignment.Center)
                {
                    // The text plus image are centered as a block: with X=3, W=194, text 100 and a
                    // padded image of 20, X becomes 40, the width 100 and the image starts at 140.
                    textRectangle.X += (textRectangle.Width - preferedTextWidth - imageSize.Width) / 2;
                    textRectangle.Width = preferedTextWidth;

                    return textRectangle.Right;
                }
                else if (textAlignment == StringAlignment.Far)
                {
                    // X = 197 - 100 - 20 = 77, and the image starts at 177, ending at the right
                    // edge 197.
                    textRectangle.X = textRectangle.Right - preferedTextWidth - imageSize.Width;
                    textRectangle.Width = preferedTextWidth;

                    return textRectangle.Right;
                }
                else
                {
                    textRectangle.Width = preferedTextWidth;

                    // Near keeps X, and the image starts 2 pixels before the text column ends,
                    // e.g. 3 + 100 - 2 = 101.
                    return textRectangle.Right - 2;
                }
            }
            else if (relationship == System.Windows.Forms.TextImageRelation.ImageBeforeText)
            {
                if (textAlignment == StringAlignment.Center)
                {
                    // The centered block is shifted past the image plus a 2-pixel gap: X = 3 + 37
                    // + 22 = 62, and the image starts at 40.
                    textRectangle.X += (textRectangle.Width - imageSize.Width - preferedTextWidth) / 2 + imageSize.Width + 2;
                    textRectangle.Width = preferedTextWidth;

                    return textRectangle.X - imageSize.Width - 2;
                }
                else if (textAlignment == StringAlignment.Far)
                {
                    // The text ends at the right edge (X = 97 in the example), and the image sits
                    // 22 pixels before it, at 75.
                    textRectangle.X = textRectangle.Right - preferedTextWidth;
                    textRectangle.Width = preferedTextWidth;

                    return textRectangle.X - imageSize.Width - 2;
                }
                else
                {
                    // The image starts at the original left plus 2, and the text follows after the
                    // image and a 2-pixel gap: a left of 3 gives the image 5 and the text 25.
                    int left = textRectangle.X;
                    textRectangle.X += imageSize.Width + 2;
                    textRectangle.Width = preferedTextWidth;

                    return left + 2;
                }
            }
            else // Image higher or lower than text.
            {
                // For above/below and any other relation, the text rectangle is left untouched,
                // and the image is placed horizontally by the gallery's ItemsImageAlignment,
                // mirrored for right-to-left as the text is.
                StringAlignment imageAlignment;
                switch (sender.ItemsImageAlignment)
                {
                    case ContentAlignment.TopLeft:
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.BottomLeft:
                        if (isRightToLeft)
                            imageAlignment = StringAlignment.Far;
                        else
                            imageAlignment = StringAlignment.Near;
                        break;

                    case ContentAlignment.TopRight:
                    case ContentAlignment.MiddleRight:
                    case ContentAlignment.BottomRight:
                        if (isRightToLeft)
                            imageAlignment = StringAlignment.Near;
                        else
                            imageAlignment = StringAlignment.Far;
                        break;

                    default: // center
                        imageAlignment = StringAlignment.Center;
                        break;
                }

                switch (imageAlignment)
                {
                    case StringAlignment.Near: // left alignment.
                        {
                            return textRectangle.Left + 2;
                        }
                    case StringAlignment.Center:
                        {
                            // e.g. a width of 194 with a 20-wide image gives Left + 87.
                            return textRectangle.Left + (textRectangle.Width - imageSize.Width) / 2;
                        }
                    case StringAlignment.Far:
                        {
                            return textRectangle.Right - imageSize.Width - 2;
                        }
                }
                return 0;
            }
        }

        public int GetImageTop(Graphics g, Size imageSize, ref Rectangle textRectangle, Font font)
        {
            // Returns the image top; for the above/below relations it also moves textRectangle and
            // cuts it to one line of font.Height + 1.
            int imageTop = 0;
            int textTop = textRectangle.Top;
            int distribution;

            Gallery sender = this._galleryItemsOwner;
            switch (sender.ItemsTextImageRelation)
            {
                case System.Windows.Forms.TextImageRelation.TextAboveImage:
                    {
                        imageTop = font.Height + 1;
                        // Spare height is split evenly around the text-plus-image block: H=54,
                        // font 13 and image 20 give (54 - 14 - 20 - 2) / 2 = 9, so the text is at
                        // Y=12 and the image top at 28.
                        distribution = (textRectangle.Height - imageTop - imageSize.Height - 2) / 2;
                        if (distribution > 0)
                            textRectangle.Y += distribution;

                        textRectangle.Height = imageTop;

                        return textRectangle.Y + imageTop + 2;
                    }
                case System.Windows.Forms.TextImageRelation.ImageAboveText:
                    {
                        imageTop = font.Height + 1;
                        // Centers the image-plus-text block, clamped so it never starts above the
                        // text area: Y=3, H=54 give textTop 13, and the text goes below the image
                        // at Y=34.
                        textTop += (textRectangle.Height - imageTop - imageSize.Height) / 2;
                        if (textTop < textRectangle.Top)
                            textTop = textRectangle.Top;

                        textRectangle.Y = textTop + imageSize.Height + 1;
                        textRectangle.Height = imageTop;

                        return textTop;
                    }
                default:
                    {
                        // Side-by-side relations align the image vertically by
                        // ItemsImageAlignment; the middle row and unlisted values fall through to
                        // centering, e.g. 3 + (54 - 20) / 2 = 20.
                        switch (sender.ItemsImageAlignment)
                        {
                            case ContentAlignment.BottomLeft:
                            case ContentAlignment.BottomCenter:
                            case ContentAlignment.BottomRight:
                                return textRectangle.Bottom - imageSize.Height;

                            case ContentAlignment.TopLeft:
                            case ContentAlignment.TopCenter:
                            case ContentAlignment.TopRight:
                                return textRectangle.Top;
                        }
                        return textRectangle.Top + (textRectangle.Height - imageSize.Height) / 2;
                    }
            }
        }

        #endregion

        #region · Paint ·

        /// <summary>
        /// Draws in layers: highlight, back color fill, title, description, then the image on top,
        /// all within the rectangles from the last ComputeLayout.
        /// </summary>
        public override void Paint(Graphics g, RibbonTextRenderer textRenderer, RibbonColors colorScheme, Font font, Color foreColor, Rectangle clipRectangle)
        {
            // Drawing background.
            bool isHot = this.Hot || this.Active;
            bool isSelected = this.Selected || this._galleryItem.Checked;
            // Disabled items get no hot or selected highlight, and a checked item is painted as
            // selected.
            if (_galleryItem.IsEnabled && (isHot || isSelected))
                this.DrawButtonBackground(g, this.areaBounds, colorScheme, CommandSizeStyle.Small, isHot, isSelected, this.Pushed);

            // A per-item back color overrides the gallery's ItemsBackColor; when both are empty,
            // no fill is drawn.
            Color itemBackColor = this._galleryItem.BackColor;
            if (itemBackColor.IsEmpty)
                itemBackColor = this._galleryItemsOwner.ItemsBackColor;

            if (!itemBackColor.IsEmpty)
            {
                using (Brush backgroundBrush = new SolidBrush(itemBackColor))
                {
                    // The fill is inset 4 pixels so the highlight drawn before it stays visible
                    // around the edges.
                    Rectangle fillRect = Rectangle.Inflate(this.areaBounds, -4, -4);
                    g.FillRectangle(backgroundBrush, fillRect);
                }
            }

            // Drawing the text.
            textRenderer.WordWrap = false;
            textRenderer.DrawText(g, this._galleryItem.Text, this.textAreaBounds, this._galleryItem.ForegroundStyle, font, foreColor, colorScheme.en, this._galleryItem.IsEnabled);
            
            // Drawing the description.
            if (this._showDescription)
            {
                // The shared renderer is switched to wrapping, left-aligned text for the
                // description only, and WordWrap is reset to false afterwards.
                textRenderer.WordWrap = true;
                textRenderer.Alignment = StringAlignment.Near;

                textRenderer.DrawText(g, _galleryItem.Description, _descriptionRectangle, _galleryItem.DescriptionForegroundStyle, font, foreColor, colorScheme.en, _galleryItem.IsEnabled);
                textRenderer.WordWrap = false;
            }

            // Drawing the icon.
            if (this.drawsImage)
                RibbonUtilities.DrawButtonImage(g, _galleryItem.Icon, _galleryItem.Image, _galleryItem.ImageIndex, _galleryItem.ImageKey, this._galleryItemsOwner.ImageList, base.imageArea, _galleryItem.IsEnabled, false, colorScheme);
        }

        #endregion
    }
}
