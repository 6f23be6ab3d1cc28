/*
 * Holds one command image from an icon, an image, or an ImageList entry by key or by index, and
 * reports whether it is empty, gives its size and draws it either normally or greyed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.Internal
{
	internal class CommandImageInfo
	{
		internal ImageList imageList;

		/// <summary>
		/// A negative value means no index, and IsEmpty and Size treat it that way.
		/// </summary>
		internal int imageIndex;

		/// <summary>
		/// Its Length is read whenever the earlier sources are absent, so those paths expect a
		/// non-null key.
		/// </summary>
		internal string imageKey;

		internal System.Drawing.Image image;

		internal System.Drawing.Icon icon;

		internal CommandImageInfo()
		{
		}

		internal CommandImageInfo(System.Drawing.Image img)
		{
			this.image = img;
		}

		/// <summary>
		/// Sources are checked in the order icon, image, index, key; the info counts as empty only
		/// when there is no icon or image, the index is negative and the key is empty.
		/// </summary>
		internal bool IsEmpty
		{
			get
			{
				if (this.icon != null)
				{
					return false;
				}
				if (this.image != null)
				{
					return false;
				}
				if (this.imageIndex >= 0)
				{
					return false;
				}
				if (this.imageKey.Length <= 0)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// A list key or index counts only if it resolves in the list; for example, index 5 in a
		/// five-image list gives Size.Empty.
		/// </summary>
		internal System.Drawing.Size Size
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
				if (this.imageList != null)
				{
					if (this.imageKey.Length > 0 && this.imageList.Images.ContainsKey(this.imageKey))
					{
						return this.imageList.ImageSize;
					}
					if (this.imageIndex >= 0 && this.imageIndex < this.imageList.Images.Count)
					{
						return this.imageList.ImageSize;
					}
				}
				return System.Drawing.Size.Empty;
			}
		}

		internal void Draw(Graphics graphics, Rectangle bounds, bool enabled)
		{
			if (!enabled)
			{
				// The greyed path takes the image first, then a list entry by key before index.
				System.Drawing.Image source = null;
				if (this.image != null)
				{
					source = this.image;
				}
				else if (this.imageList != null)
				{
					if (this.imageKey.Length > 0 && this.imageList.Images.ContainsKey(this.imageKey))
					{
						source = this.imageList.Images[this.imageKey];
					}
					else if (this.imageIndex >= 0 && this.imageIndex < this.imageList.Images.Count)
					{
						source = this.imageList.Images[this.imageIndex];
					}
				}
				if (source != null)
				{
					// A copy scaled to bounds is greyed against the Control color and disposed
					// right after drawing.
					System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(source, bounds.Width, bounds.Height);
					ControlPaint.DrawImageDisabled(graphics, bitmap, bounds.X, bounds.Y, SystemColors.Control);
					bitmap.Dispose();
					bitmap = null;
				}
				return;
			}
			if (this.image != null)
			{
				graphics.DrawImage(this.image, bounds);
				return;
			}
			if (this.imageList == null)
			{
				return;
			}
			if (this.imageKey.Length > 0 && this.imageList.Images.ContainsKey(this.imageKey))
			{
				// ImageList.Draw is used only when bounds match the list's image size; otherwise
				// the entry is fetched and scaled into bounds by DrawImage.
				if (bounds.Size == this.imageList.ImageSize)
				{
					this.imageList.Draw(graphics, bounds.X, bounds.Y, bounds.Width, bounds.Height, this.imageList.Images.IndexOfKey(this.imageKey));
					return;
				}
				System.Drawing.Image keyedImage = this.imageList.Images[this.imageKey];
				graphics.DrawImage(keyedImage, bounds);
			}
			else if (this.imageIndex >= 0 && this.imageIndex < this.imageList.Images.Count)
			{
				if (this.imageList.ImageSize == bounds.Size)
				{
					this.imageList.Draw(graphics, bounds.X, bounds.Y, bounds.Width, bounds.Height, this.imageIndex);
					return;
				}
				System.Drawing.Image indexedImage = this.imageList.Images[this.imageIndex];
				graphics.DrawImage(indexedImage, bounds);
			}
		}
	}
}
