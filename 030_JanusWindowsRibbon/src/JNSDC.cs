/*
 * Sizes and places a ribbon command item made of an optional small image, its text and a fixed
 * 18-pixel area on the right. CalculateFullItemWidth stores the image decision in mk, and
 * ComputeLayout reads it, so widths must be calculated before layout. Both methods do nothing when
 * the JNSI a() call returns null.
 */
namespace Janus.Windows.Ribbon
{
	using System.Windows.Forms;
	using System.Drawing;

	internal class JNSDC : JNSS
	{
		public JNSDC(Janus.Windows.Ribbon.ButtonCommand command, JNSC owner)
		: base(command, owner)
		{
		}

        public override void CalculateFullItemWidth(System.Drawing.Graphics g, JNST textRenderer, System.Drawing.Font font)
        {
            if (((JNSI)this).a() != null)
            {
				int cn = 18;
				this.mk = JNSBH.a(((JNSS)this).a(), CommandSizeStyle.Small, ((JNSI)this).a().GetImageList(((JNSI)this).a()), ((JNSI)this).a().GetLargeImageList(((JNSI)this).a()));
				int ln = 0;
				if (this.mk)
					ln = ((JNSI)this).a().SmallImageSize.Width + 8;

                int bn = (int)textRenderer.a(g, ((JNSS)this).a().Text, 
                    ((JNSS)this).a().ForegroundStyle, ((JNSI)this).a().Font, 0, 0).Width + 1 + 4;
				// With a 16-pixel image and 40-pixel text, the width is 24 + 45 + 18 = 87.
				this.mj = ln + bn + cn;
            }
        }

        public override void ComputeLayout(System.Drawing.Graphics g, JNST textRenderer, int left, int top, int width, int itemHeight)
        {
            int cn = 18;
            if (((JNSI)this).a() != null)
            {
                Size ln = ((JNSI)this).a().SmallImageSize;
				int bn = 0;
				if (this.mk)
				{
					// With width 87, the text box starts at left + 31 and is 87 - 24 - 18 - 2 = 43
					// wide.
					bn = ln.Width + 8;
					((JNSH)this).c = new Rectangle(left + 4, top + 4, ln.Width, ln.Height);
				}
				else
				{
					((JNSH)this).c = Rectangle.Empty;
				}

				((JNSH)this).b = new Rectangle(left + bn + 7, top, width - bn - cn - 2, itemHeight);
				this.me = new Rectangle(left, top, width, itemHeight);
            }
        }
    }
}
