// The picture a panel shows on its caption, tab or navigator button: an icon, an image, or an index
// into an image list or a key in it (UIPanelBase.GetNavIcon/GetSmallIcon; the panel painters draw it).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.Dock.Internal
{
	internal class PanelIcon
	{
		internal Icon Icon;
		internal Image Image;
		internal ImageList ImageList;
		internal int ImageIndex = -1;
		internal string ImageKey = "";

		/// <summary>
		/// True when none of the three sources gives a picture.
		/// </summary>
		internal bool Empty
		{
			get
			{
				if (this.Icon != null || this.Image != null)
					return false;
				return GetListImage() == null;
			}
		}
	
		// The list's image at ImageIndex, else under ImageKey; null when the list has neither.
		private Image GetListImage()
		{
			if (this.ImageList == null)
				return null;
			if (this.ImageIndex >= 0)
				return this.ImageIndex < this.ImageList.Images.Count ? this.ImageList.Images[this.ImageIndex] : null;
			if (this.ImageKey.Length > 0 && this.ImageList.Images.ContainsKey(this.ImageKey))
				return this.ImageList.Images[this.ImageKey];
			return null;
		}

		/// <summary>
		/// Draws the picture into the bounds, greyed when disabled.
		/// </summary>
		internal void Draw(Graphics g, Rectangle bounds, bool enabled)
		{
			if (this.Empty)
				return;
			if (this.Icon != null)
			{
				if (enabled)
					g.DrawIcon(this.Icon, bounds);
				else
					ControlPaint.DrawImageDisabled(g, this.Icon.ToBitmap(), bounds.X, bounds.Y, SystemColors.Control);
				return;
			}
			Image image = this.Image != null ? this.Image : GetListImage();
			if (enabled)
				g.DrawImage(image, bounds);
			else
				ControlPaint.DrawImageDisabled(g, image, bounds.X, bounds.Y, SystemColors.Control);
		}
	}
}
