// The picture a panel shows on its caption, tab or navigator button: an icon, an image, or an index
// into an image list. No part defines it; written from UIPanelBase (GetNavIcon/GetSmallIcon).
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
	}
}
