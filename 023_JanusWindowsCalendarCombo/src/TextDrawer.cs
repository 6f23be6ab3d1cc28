using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.CalendarCombo
{
	// Draws and measures one line of text, with GDI (TextRenderer) or with GDI+ (Graphics.DrawString).
	internal class TextDrawer : IDisposable
	{
		private bool useGdi;
		private StringFormat format = new StringFormat();
		private RightToLeft rightToLeft = RightToLeft.No;

		internal TextDrawer(bool useGdi)
		{
			this.useGdi = useGdi;
			format.LineAlignment = StringAlignment.Center;
		}

		internal void SetRightToLeft(RightToLeft value)
		{
			rightToLeft = value;
			if (value == RightToLeft.Yes)
				format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
			else
				format.FormatFlags &= ~StringFormatFlags.DirectionRightToLeft;
		}

		internal void SetAlignment(StringAlignment alignment)
		{
			format.Alignment = alignment;
		}

		internal void SetNoWrap(bool value)
		{
			if (value)
				format.FormatFlags |= StringFormatFlags.NoWrap;
			else
				format.FormatFlags &= ~StringFormatFlags.NoWrap;
		}

		private TextFormatFlags GetFlags()
		{
			TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.NoPadding;
			if (format.Alignment == StringAlignment.Center)
				flags |= TextFormatFlags.HorizontalCenter;
			else if (format.Alignment == StringAlignment.Far)
				flags |= TextFormatFlags.Right;
			if ((format.FormatFlags & StringFormatFlags.NoWrap) != 0)
				flags |= TextFormatFlags.SingleLine;
			else
				flags |= TextFormatFlags.WordBreak;
			if (rightToLeft == RightToLeft.Yes)
				flags |= TextFormatFlags.RightToLeft;
			return flags;
		}

		internal SizeF MeasureText(Graphics graphics, string text, Font font, int width)
		{
			if (useGdi)
				return TextRenderer.MeasureText(graphics, text, font, new Size(width, 0), GetFlags());
			return graphics.MeasureString(text, font, width > 0 ? width : int.MaxValue, format);
		}

		internal void DrawText(Graphics graphics, string text, Rectangle bounds, Font font, Color color)
		{
			if (useGdi)
			{
				TextRenderer.DrawText(graphics, text, font, bounds, color, GetFlags());
				return;
			}
			using (Brush brush = new SolidBrush(color))
				graphics.DrawString(text, font, brush, bounds, format);
		}

		public void Dispose()
		{
			format.Dispose();
		}
	}
}
