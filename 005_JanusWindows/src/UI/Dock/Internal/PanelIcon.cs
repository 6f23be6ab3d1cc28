// The picture a panel shows on its caption, tab or navigator button: an icon, an image, or an index
// into an image list (UIPanelBase.GetNavIcon/GetSmallIcon; the panel painters draw it).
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

		/// <summary>
		/// True when none of the three sources gives a picture.
		/// </summary>
		internal bool Empty
		{
			get
			{
				if (this.Icon != null || this.Image != null)
					return false;
				return this.ImageList == null || this.ImageIndex < 0 || this.ImageIndex >= this.ImageList.Images.Count;
			}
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
			Image image = this.Image != null ? this.Image : this.ImageList.Images[this.ImageIndex];
			if (enabled)
				g.DrawImage(image, bounds);
			else
				ControlPaint.DrawImageDisabled(g, image, bounds.X, bounds.Y, SystemColors.Control);
		}
	}
}
