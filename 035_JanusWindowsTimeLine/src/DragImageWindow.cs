using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// The translucent window that follows the pointer while items are dragged; Remove() removes it.
	/// </summary>
	internal class DragImageWindow : Form
	{
		internal DragImageWindow(Image image)
		{
			this.FormBorderStyle = FormBorderStyle.None;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.Manual;
			this.TopMost = true;
			this.Opacity = 0.6;
			if (image != null)
			{
				this.BackgroundImage = image;
				this.Size = image.Size;
			}
		}

		protected override bool ShowWithoutActivation
		{
			get { return true; }
		}

		internal void Remove()
		{
			if (!this.IsDisposed)
			{
				this.Hide();
				this.Dispose();
			}
		}
	}
}
