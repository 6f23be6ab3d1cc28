/*
 * Serves as a gallery entry with no GalleryItem behind it. It sizes itself to the "Add Gallery
 * Item" label and draws that label over a background from JNSAH.e. On mouse-up it adds a new
 * GalleryItem to the gallery.
 */
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Ribbon.Design;
using Janus.Windows.Ribbon.Resources;

namespace Janus.Windows.Ribbon
{
	internal class JNSBE : JNSBD
	{
		/// <summary>
		/// The null item and false flag let the base constructor run without reading an item;
		/// ribbon and gallery are kept in this class's own fields.
		/// </summary>
		internal JNSBE(Ribbon ribbon, Gallery gallery) : base(null, null, null, false)
		{
			this.ribbon = ribbon;
			this.gallery = gallery;
		}


		public override void CalculateFullItemWidth(Graphics g, JNST textRenderer, Font font)
		{
            // Width is the label width plus 4, stored in both mj and mm.
            this.mj = (int)textRenderer.a(g, "Add Gallery Item", font, 0, 0).Width + 4;
            this.mm = this.mj;
		}

		public override void ComputeLayout(Graphics g, JNST textRenderer, int left, int top, int width, int itemHeight)
		{
            this.me = new Rectangle(left, top, width, itemHeight);
		}

		public override void Paint(Graphics g, JNST textRenderer, JNSAT colorScheme, Font font, Color foreColor, Rectangle clipRect)
		{
            JNSAH.e(g, this.me, colorScheme, true);
			using (Brush brush = new SolidBrush(foreColor))
			{
				textRenderer.a(g, "Add Gallery Item", this.me, font, brush);
			}
		}
        public override void OnMouseUp(MouseEventArgs e)
        {
            // ribbon.a is called with the gallery and "GalleryItems" before the collection is
            // changed.
            this.ribbon.a(this.gallery, "GalleryItems");
            GalleryItem galleryItem = new GalleryItem();
            this.gallery.GalleryItems.Add(galleryItem);
            // The new item is named after its site only when it has one; otherwise its Text is
            // left unchanged.
            if (galleryItem.Site != null)
            {
                galleryItem.Text = galleryItem.Site.Name;
            }
        }
        private Ribbon ribbon;
        private Gallery gallery;
	}
}
