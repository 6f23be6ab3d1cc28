// The popup that shows a small-icons item whose text is wider than the item: a borderless window
// that does not take the focus, showing a picture the ButtonBar draws through GetGraphics.
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.ButtonBar.Internal
{
	internal class ItemTextPopup : Form
	{
		private ButtonBarItem item;
		private Bitmap picture;

		internal ItemTextPopup(ButtonBarItem item, int width, int height)
		{
			this.item = item;
			this.picture = new Bitmap(width, height);
			this.FormBorderStyle = FormBorderStyle.None;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.Manual;
			this.TopMost = true;
			this.ClientSize = new Size(width, height);
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
		}

		protected override bool ShowWithoutActivation
		{
			get { return true; }
		}

		internal Graphics GetGraphics()
		{
			return Graphics.FromImage(this.picture);
		}

		internal void Show(Point screenLocation)
		{
			this.Location = screenLocation;
			this.Show();
		}

		internal void HidePopup()
		{
			this.Hide();
		}

		internal void ClosePopup()
		{
			this.Close();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.DrawImageUnscaled(this.picture, 0, 0);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.picture != null)
			{
				this.picture.Dispose();
				this.picture = null;
			}
			base.Dispose(disposing);
		}
	}
}
