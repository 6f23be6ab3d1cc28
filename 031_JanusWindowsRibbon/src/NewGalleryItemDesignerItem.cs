/*
 * Provides a design-time entry in a gallery that shows a fixed caption and, on mouse up, appends a
 * new GalleryItem to the gallery. It passes a null item with displayDescription false to the base,
 * which the base constructor accepts. It also overrides width calculation, layout and painting so
 * the base's item-based logic never runs.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
    internal class NewGalleryItemDesignerItem : GalleryItemLayoutItem
    {
        /// <summary>
        /// The owner gallery.
        /// </summary>
        private Janus.Windows.Ribbon.Gallery _gallery;

        #region · Constructors ·

        internal NewGalleryItemDesignerItem(Ribbon ribbon, Gallery gallery)
            : base(null, null, null, false)
        {
            this.Ribbon = ribbon;
            _gallery = gallery;
        }

        #endregion

        #region · Computing layout ·

        public override void CalculateFullItemWidth(Graphics g, RibbonTextRenderer textRenderer, Font font)
        {
            // The width is the measured caption plus 4 pixels.
            this.Width = (int)textRenderer.MeasureText(g, "__more_options__", font, 0, 0).Width + 4;
        }

        public override void ComputeLayout(Graphics g, RibbonTextRenderer textRenderer, int left, int top, int width, int itemHeight)
        {
            this.areaBounds = new Rectangle(left, top, width, itemHeight);
        }

        #endregion

        public override void Paint(Graphics g, RibbonTextRenderer textRenderer, RibbonColors colorScheme, Font font, Color foreColor, Rectangle clipRect)
        {
            // Backgounrd.
            RibbonFormPainter.e(g, this.areaBounds, colorScheme, true);

            using (Brush foreBrush = new SolidBrush(foreColor))
            {
                textRenderer.DrawText(g, "__more_options__", this.areaBounds, font, foreBrush);
            }
        }

        /// <summary>
        /// Adds a new item to the gallery.
        /// </summary>
        /// <param name="e">Arguments.</param>
        public override void OnMouseUp(MouseEventArgs e)
        {
            // The change notification names the GalleryItems property and is raised before the
            // collection is modified.
            this.Ribbon.RaiseComponentChanging(_gallery, "GalleryItems");

            // Create a new item and add it to the gallery collection.
            GalleryItem newItem = new GalleryItem();
            this._gallery.GalleryItems.Add(newItem);

            // Edit the text of the item.
            if (newItem.Site != null)
                newItem.Text = newItem.Site.Name;
        }
    }
}
