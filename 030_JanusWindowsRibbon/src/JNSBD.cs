/*
 * Lays out and paints one gallery item inside its cell. ComputeLayout decides whether an image,
 * text and a description are shown and picks the image size. It then uses the two a helpers to
 * place the text rectangle (inherited b) and the image rectangle (inherited c) from the gallery's
 * text/image relation and alignment settings. Paint reads those rectangles and the showDescription
 * and descriptionBounds fields, so ComputeLayout must run before Paint for current values to be
 * drawn.
 */
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Ribbon.Design;
using Janus.Windows.Ribbon.Resources;

namespace Janus.Windows.Ribbon
{
	internal class JNSBD : JNSI
	{
        /// <summary>
        /// Source of the text, description, image and style settings; the base receives the same
        /// object cast to CommandBase.
        /// </summary>
        private GalleryItem item;
       private Gallery gallery;
       /// <summary>
       /// Area for the description text, cut from the lower part of the text rectangle when a
       /// description is shown.
       /// </summary>
       private Rectangle descriptionBounds;
       private bool showDescription;
       public int afz;
       public int b;
       /// <summary>
       /// Set once in the constructor; ComputeLayout still requires a non-empty Description before
       /// it shows one.
       /// </summary>
       public bool aga;
       /// <summary>
       /// Image size chosen in ComputeLayout, used for both image placement and the padded slot
       /// passed to the helpers.
       /// </summary>
       public Size agb;
		/// <summary>
		/// item may be null only when displayDescription is false, because item.b() is evaluated
		/// only after displayDescription is true.
		/// </summary>
		public JNSBD(GalleryItem item, JNSC owner, JNSI layoutItemOwner, bool displayDescription) : base((CommandBase)item, owner, layoutItemOwner)
		{

			this.item = item;
			
			if (item != null)
			{
                // gallery stays null if item.l() is not a Gallery, which later skips most of the
                // layout.
                this.gallery = item.l() as Gallery;
			}
			
			this.aga = displayDescription && item.b() != CommandStyle.Image;
		}


		public override void ComputeLayout(Graphics g, JNST textRenderer, int left, int top, int width, int itemHeight)
		{
			// The whole cell is stored first; both the text and image rectangles are derived from
			// it.
			this.me = new Rectangle( left, top, width, itemHeight );
		
			if (this.item.b() != CommandStyle.Text)
			{
				this.mk = JNSBH.a(this.item.Icon, this.item.Image, this.gallery.ImageList, this.item.ImageIndex, this.item.ImageKey);
			}
			else
			{
				this.mk = false;
			}

			this.ml = this.item.b() != CommandStyle.Image && this.item.Text.Length > 0;

			// Without a gallery only the cell and the flags are updated, and the rectangles in b
			// and c keep their earlier values.
			if (this.gallery != null)
			{
				this.showDescription = this.aga && this.item.Description.Length > 0;
                if (this.showDescription)
                {
                    // With an image shown, the description is kept only for side-by-side
                    // relations; stacked text/image layouts drop it.
                    this.showDescription = !this.mk || (this.gallery.ItemsTextImageRelation != System.Windows.Forms.TextImageRelation.TextAboveImage && this.gallery.ItemsTextImageRelation != System.Windows.Forms.TextImageRelation.ImageAboveText);
                }

                Size empty = Size.Empty;
				if (this.mk)
				{
                    // Size precedence: gallery ImageSize, then Icon, then Image, then the image
                    // list's size; if none applies, agb keeps its previous value.
                    if (!this.gallery.ImageSize.IsEmpty)
                    {
                        this.agb = this.gallery.ImageSize;
                    }
                    else if (this.item.Icon != null)
                    {
                        this.agb = this.item.Icon.Size;
                    }
                    else if (this.item.Image != null)
                    {
                        this.agb = this.item.Image.Size;
                    }
                    else if (this.gallery.ImageList != null)
                    {
                        this.agb = this.gallery.ImageList.ImageSize;
                    }
                    // Adds 4 px of padding, so a 16x16 image gives a 20x20 slot.
                    empty = new Size(this.agb.Width + 4, this.agb.Height + 4);
				}



				if (this.ml)
				{
                    Font font = a().Font;

					int num = (int)textRenderer.a(g, this.item.Text, this.item.ForegroundStyle, font, width, 0).Width;
					// One extra pixel is added to the measured text width.
					num++;
					if (this.showDescription)
					{
						// The description is measured in the width left after the 4 px gap and the
						// image slot; the wider of text and description sets the text width.
						int num2 = JNSBH.a(g, textRenderer, this.item.Description, this.item.DescriptionForegroundStyle, font, width - 4 - empty.Width, 0);
						if (num2 > num)
						{
							num = num2;
						}
					}
                    Rectangle rectangle = this.me;
					// Text starts from the cell inset by 3 px on each side.
					rectangle.Inflate(-3, -3);
					((JNSH)this).b = rectangle;
					if (this.mk)
					{
                        // Horizontal placement runs before vertical; both narrow or move b by ref,
                        // and the image is then placed 2 px below the returned Y.
                        int num3 = this.a(g, empty, ref ((JNSH)this).b, num);
						int num4 = this.a(g, empty, ref ((JNSH)this).b, font);
                        ((JNSH)this).c = new Rectangle(num3, (num4 + 2), this.agb.Width, this.agb.Height);
					}
					else
					{
                        ((JNSH)this).c = Rectangle.Empty;
					}
					if (this.showDescription)
					{
                        // The description copies the already placed text rectangle, inset 2 px
                        // horizontally; b shrinks to one text line and the description starts
                        // below it. With a font height of 13, b becomes 14 high and the
                        // description begins 16 px lower.
                        this.descriptionBounds = ((JNSH)this).b;
						this.descriptionBounds.Inflate(-2, 0);
                        ((JNSH)this).b.Height = font.Height + 1;
						this.descriptionBounds.Y += font.Height + 3;
						this.descriptionBounds.Height -= font.Height + 3;
						return;
					}
				}
				else
				{
                    ((JNSH)this).b = Rectangle.Empty;
					if (this.mk)
					{
                        ((JNSH)this).c = new Rectangle(this.me.X + (this.me.Width - this.agb.Width) / 2, this.me.Y + (this.me.Height - this.agb.Height) / 2, this.agb.Width, this.agb.Height);
						return;
					}
					((JNSH)this).c = Rectangle.Empty;
				}


			}
		}


        /// <summary>
        /// Returns the image X and, for side-by-side relations, narrows rectangle to the text width
        /// num. Alignment is mirrored and Before/After swapped when RightToLeft is Yes; stacked
        /// relations leave rectangle unchanged and use ItemsImageAlignment. size is the padded
        /// image slot.
        /// </summary>
        public int a(Graphics g, Size size, ref Rectangle rectangle, int num)
		{
			bool flag = a().RightToLeft == RightToLeft.Yes;
			StringAlignment stringAlignment;
			switch (this.gallery.ItemsTextAlignment)
			{
			case ContentAlignment.TopLeft:
			case ContentAlignment.MiddleLeft:
			case ContentAlignment.BottomLeft:
				if (flag)
				{
					stringAlignment = StringAlignment.Far;
				}
				else
				{
					stringAlignment = StringAlignment.Near;
				}
				break;
			case ContentAlignment.TopRight:
			case ContentAlignment.MiddleRight:
			case ContentAlignment.BottomRight:
				if (flag)
				{
					stringAlignment = StringAlignment.Near;
				}
				else
				{
					stringAlignment = StringAlignment.Far;
				}
				break;
			default:
				stringAlignment = StringAlignment.Center;
				break;
			}
            TextImageRelation itemsTextImageRelation = this.gallery.ItemsTextImageRelation;
			if (flag)
			{
                switch (itemsTextImageRelation)
				{
				case TextImageRelation.TextBeforeImage:
                    itemsTextImageRelation = TextImageRelation.ImageBeforeText;
					break;
				case TextImageRelation.ImageBeforeText:
                    itemsTextImageRelation = TextImageRelation.TextBeforeImage;
					break;
				}
			}
			StringAlignment stringAlignment2;
			switch (itemsTextImageRelation)
			{
			case TextImageRelation.TextBeforeImage:
				if (stringAlignment == StringAlignment.Center)
				{
					// Centers text plus image together. With X=0, Width=100, num=40 and size 20,
					// the text sits at 20..60 and the image starts at 60.
					rectangle.X += (rectangle.Width - num - size.Width) / 2;
					rectangle.Width = num;
					return rectangle.Right;
				}
				if (stringAlignment == StringAlignment.Far)
				{
					rectangle.X = rectangle.Right - num - size.Width;
					rectangle.Width = num;
					return rectangle.Right;
				}
				rectangle.Width = num;
				// Near alignment keeps the text at the left; the image starts 2 px before the
				// text's right edge.
				return rectangle.Right - 2;
			case TextImageRelation.ImageBeforeText:
				if (stringAlignment == StringAlignment.Center)
				{
					// With X=0, Width=100, num=40 and size 20, the text starts at 42 and the image
					// at 20.
					rectangle.X = rectangle.X + (rectangle.Width - size.Width - num) / 2 + size.Width + 2;
					rectangle.Width = num;
					return rectangle.X - size.Width - 2;
				}
				if (stringAlignment == StringAlignment.Far)
				{
					rectangle.X = rectangle.Right - num;
					rectangle.Width = num;
					return rectangle.X - size.Width - 2;
				}
				int x = rectangle.X;
				rectangle.X += size.Width + 2;
				rectangle.Width = num;
				// Returns the original left plus 2, leaving the text one slot plus 2 px to the
				// right.
				return x + 2;
			default:
				switch (this.gallery.ItemsImageAlignment)
				{
				case ContentAlignment.TopLeft:
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.BottomLeft:
					if (flag)
					{
						stringAlignment2 = StringAlignment.Far;
					}
					else
					{
						stringAlignment2 = StringAlignment.Near;
					}
					break;
				case ContentAlignment.TopRight:
				case ContentAlignment.MiddleRight:
				case ContentAlignment.BottomRight:
					if (flag)
					{
						stringAlignment2 = StringAlignment.Near;
					}
					else
					{
						stringAlignment2 = StringAlignment.Far;
					}
					break;
				default:
					stringAlignment2 = StringAlignment.Center;
					break;
				}
				switch (stringAlignment2)
				{
				case StringAlignment.Near:
					return rectangle.Left + 2;
				case StringAlignment.Center:
					return rectangle.Left + (rectangle.Width - size.Width) / 2;
				case StringAlignment.Far:
					return rectangle.Right - size.Width - 2;
				default:
					return 0;
				}
			}
		}
        /// <summary>
        /// Returns the image Y and, for stacked relations, shrinks rectangle to one text line of
        /// font height plus 1. For other relations rectangle is unchanged and the Y comes from
        /// ItemsImageAlignment top, bottom or middle.
        /// </summary>
        public int a(Graphics graphics, Size size, ref Rectangle rectangle, Font font)
        {
            int num = 0;
            int num2 = rectangle.Top;
            TextImageRelation itemsTextImageRelation = this.gallery.ItemsTextImageRelation;
            switch (itemsTextImageRelation)
            {
                case TextImageRelation.TextAboveImage:
                    num = font.Height + 1;
                    // Centers the text-plus-image block only when there is room; a height of 60, a
                    // text line of 14 and an image of 20 give a 12 px shift.
                    int num3 = (rectangle.Height - num - size.Height - 2) / 2;
                    if (num3 > 0)
                    {
                        rectangle.Y += num3;
                    }
                    rectangle.Height = num;
                    return rectangle.Y + num + 2;
                case TextImageRelation.ImageAboveText:
                    num = font.Height + 1;
                    // The image top is centered but never placed above the rectangle's top, and
                    // the text follows 1 px below the image.
                    num2 += (rectangle.Height - num - size.Height) / 2;
                    if (num2 < rectangle.Top)
                    {
                        num2 = rectangle.Top;
                    }
                    rectangle.Y = num2 + size.Height + 1;
                    rectangle.Height = num;
                    return num2;
            }
            switch (this.gallery.ItemsImageAlignment)
            {
                case ContentAlignment.TopLeft:
                case ContentAlignment.TopCenter:
                case ContentAlignment.TopRight:
                    return rectangle.Top;
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    return rectangle.Bottom - size.Height;
            }
            return rectangle.Top + (rectangle.Height - size.Height) / 2;
        }

		public override void Paint(Graphics g, JNST textRenderer, JNSAT colorScheme, Font font, Color foreColor, Rectangle clipRectangle)
		{
            // The button background is drawn only for enabled items that are hot or active, or
            // selected or checked.
            bool flag = this.Hot || Active;
            bool flag2 = this.Selected || this.item.Checked;
            var isEnabled = this.item.IsEnabled;
            if (isEnabled && (flag || flag2))
            {
				DrawButtonBackground( g, colorScheme, CommandSizeStyle.Small, flag, flag2, this.Pushed );
			}
			// The item's own back color wins; the gallery's ItemsBackColor is used only when the
			// item's is empty, and nothing is filled if both are empty.
			Color backColor = this.item.BackColor;
			if (backColor.IsEmpty)
			{
				backColor = this.gallery.ItemsBackColor;
			}
			if (!backColor.IsEmpty)
			{
				using (Brush brush = new SolidBrush(backColor))
				{
                    Rectangle rect = Rectangle.Inflate(this.me, -4, -4);
					g.FillRectangle(brush, rect);
				}
			}
			textRenderer.a(false);
			textRenderer.a(g, this.item.Text, ((JNSH)this).b, this.item.ForegroundStyle, font, foreColor, colorScheme.ei, isEnabled);
			if (this.showDescription)
			{
				// The true setting is applied only around the description and reset to false
				// afterwards, so the item text is always drawn with false.
				textRenderer.a(true);
				textRenderer.b(StringAlignment.Near);
				textRenderer.a(g, this.item.Description, this.descriptionBounds, this.item.DescriptionForegroundStyle, font, foreColor, colorScheme.ei, isEnabled);
				textRenderer.a(false);
			}
			
            if (this.mk)
			{
				JNSBH.a(g, this.item.Icon, this.item.Image, this.item.ImageIndex, this.item.ImageKey, this.gallery.ImageList, ((JNSH)this).c, isEnabled, false);
			}
		}
	}
}
