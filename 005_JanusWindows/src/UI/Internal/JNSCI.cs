/*
 * Holds one image source for an item: an Icon, a standalone Image or a slot in an ImageList. It
 * answers whether any source is set and how large it is, and paints it normally or greyed. IsEmpty
 * and ImageSize look at Icon first, then Image, then the list index. Draw uses only Image and the
 * list, never Icon.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Janus.Windows.UI.Dock;

namespace Janus.Windows.UI.Internal
{
    internal class JNSCI
    {
        internal ImageList ImageList;
        /// <summary>
        /// A negative value means no list slot; every member here tests for &gt;= 0.
        /// </summary>
        internal int ImageIndex;
        internal Image Image;
        internal Icon Icon;

        internal JNSCI()
        {

        }
        internal JNSCI(Image img)
        {
            this.Image = img;
        }

        internal bool IsEmpty
        {
            get
            {
                if (this.Icon != null) return false;
                if (this.Image != null) return false;
                if (this.ImageIndex >= 0) return false;
                return true;
            }
        }
        internal Size ImageSize
        {
            get
            {
                if (this.Icon != null) return this.Icon.Size;
                if (this.Image != null) return this.Image.Size;
                // The list's common image size is reported whenever an index is set. The index is
                // not checked against the list's count here, while Draw does check it.
                if (this.ImageList != null && this.ImageIndex >= 0)
                {
                    return this.ImageList.ImageSize;
                }
                return Size.Empty;
            }
        }
        /// <summary>
        /// Enabled images are stretched into r. Disabled ones are first copied into a bitmap of r's
        /// size, greyed against SystemColors.Control, and the bitmap is disposed right after. An
        /// index out of range draws nothing in either case.
        /// </summary>
        internal void Draw(Graphics g, Rectangle r, bool enabled)
        {
            if (!enabled)
            {
                Image img = null;
                if (this.Image != null)
                {
                    img = this.Image;
                }
                else if (this.ImageList != null && this.ImageIndex >= 0 &&
                    this.ImageIndex < this.ImageList.Images.Count)
                {
                    img = this.ImageList.Images[this.ImageIndex];
                }
                if (img != null)
                {
                    // The image is first scaled to the target size, because DrawImageDisabled
                    // takes only a position and would otherwise draw at the image's own size.
                    Bitmap bmDisabled = new Bitmap(img, r.Width, r.Height);
                    ControlPaint.DrawImageDisabled(g, bmDisabled, r.X, r.Y, SystemColors.Control);
                    bmDisabled.Dispose();
                    bmDisabled = null;
                }
            }
            else
            {
                if (this.Image != null)
                {
                    g.DrawImage(this.Image, r);
                }
                else if (this.ImageList != null && this.ImageIndex >= 0 &&
                    this.ImageIndex < this.ImageList.Images.Count)
                {
                    // Passing a width and height makes ImageList.Draw stretch the list image into
                    // r.
                    this.ImageList.Draw(g, r.X, r.Y, r.Width, r.Height, this.ImageIndex);
                }
            }
        }
    }
}
