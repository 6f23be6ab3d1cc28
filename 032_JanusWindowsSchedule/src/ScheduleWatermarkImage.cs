using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;

namespace Janus.Windows.Schedule
{
	/// <summary>
	/// A faint image drawn in the bottom-right corner of the schedule's background.
	/// </summary>
	public class ScheduleWatermarkImage
	{
		private Schedule schedule;
		private Image image;
		private int alpha = 0x4c;

		internal ScheduleWatermarkImage(Schedule schedule)
		{
			this.schedule = schedule;
		}

		[DefaultValue(null)]
		public Image Image
		{
			get { return this.image; }
			set
			{
				if (this.image != value)
				{
					this.image = value;
					if (this.schedule != null)
						this.schedule.Invalidate();
				}
			}
		}

		public bool ShouldSerialize()
		{
			return this.image != null;
		}

		public void Reset()
		{
			this.Image = null;
		}

		internal void Draw(Graphics g, Rectangle bounds)
		{
			if (this.image == null)
				return;
			Rectangle target = new Rectangle(bounds.Right - this.image.Width, bounds.Bottom - this.image.Height, this.image.Width, this.image.Height);
			ColorMatrix matrix = new ColorMatrix();
			matrix.Matrix33 = this.alpha / 255f;
			using (ImageAttributes attributes = new ImageAttributes())
			{
				attributes.SetColorMatrix(matrix);
				g.DrawImage(this.image, target, 0, 0, this.image.Width, this.image.Height, GraphicsUnit.Pixel, attributes);
			}
		}
	}
}
