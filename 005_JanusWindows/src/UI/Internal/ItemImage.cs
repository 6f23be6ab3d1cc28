/*
 * Holds one item image given as an icon, an Image or an ImageList index. Size uses the first
 * source present in that order and otherwise returns Size.Empty.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.Internal
{
	internal class ItemImage
	{
		internal ImageList imageList;
		internal int imageIndex;
		internal Image image;
		internal Icon icon;
		internal bool IsEmpty
		{
			get
			{
				return this.icon == null && this.image == null && this.imageIndex < 0;
			}
		}
		internal Size Size
		{
			get
			{
				if (this.icon != null)
				{
					return this.icon.Size;
				}
				if (this.image != null)
				{
					return this.image.Size;
				}
				if (this.imageList != null && this.imageIndex >= 0)
				{
					return this.imageList.ImageSize;
				}
				return Size.Empty;
			}
		}
		internal void Draw(Graphics graphics, Rectangle bounds)
		{
			// A direct Image is stretched to bounds. Otherwise the list entry is drawn only when
			// its index is in range, and nothing is drawn when it is not.
			if (this.image != null)
			{
				graphics.DrawImage(this.image, bounds);
				return;
			}
			if (this.imageList != null && this.imageIndex >= 0 && this.imageIndex < this.imageList.Images.Count)
			{
				this.imageList.Draw(graphics, bounds.X, bounds.Y, bounds.Width, bounds.Height, this.imageIndex);
			}
		}
	}
}
