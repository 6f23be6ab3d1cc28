using System.Drawing;
using System.Drawing.Drawing2D;

namespace Janus.Windows.Schedule
{
	/// <summary>
	/// The outline of an appointment dragged over the schedule, drawn at the pointer with the
	/// appointment's text.
	/// </summary>
	internal class AppointmentDragImage
	{
		// the pointer, in the schedule's client coordinates
		internal Point location;
		private string text;
		private Size size;
		private Font font;

		internal AppointmentDragImage(string text, Point point, Size size, Font font)
		{
			this.text = text;
			this.location = point;
			this.size = size;
			this.font = font;
		}

		/// <summary>
		/// Draws the outline with its top-left corner at the pointer, in a half-tone frame over a
		/// light fill, and the text inside it.
		/// </summary>
		internal void Draw(Graphics g)
		{
			Rectangle bounds = new Rectangle(this.location, this.size);
			using (Brush fill = new SolidBrush(Color.FromArgb(96, SystemColors.Window)))
			{
				g.FillRectangle(fill, bounds);
			}
			using (HatchBrush brush = new HatchBrush(HatchStyle.Percent50, SystemColors.ControlText, Color.Transparent))
			using (Pen pen = new Pen(brush, 2))
			{
				pen.Alignment = PenAlignment.Inset;
				g.DrawRectangle(pen, bounds);
			}
			Rectangle textBounds = Rectangle.Inflate(bounds, -3, -2);
			using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
			{
				format.Trimming = StringTrimming.EllipsisCharacter;
				g.DrawString(this.text, this.font, SystemBrushes.ControlText, textBounds, format);
			}
		}
	}
}
