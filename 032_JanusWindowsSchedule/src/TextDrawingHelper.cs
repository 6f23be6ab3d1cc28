// Text measuring and drawing helper of the schedule's painters: it draws through TextRenderer (GDI) or,
// for compatible text rendering, through Graphics.DrawString.
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Schedule
{
	internal class TextDrawingHelper
	{
		private bool useTextRenderer;

		private StringFormat format;

		internal TextDrawingHelper(bool useTextRenderer)
		{
			this.useTextRenderer = useTextRenderer;
			this.format = new StringFormat();
		}

		/// <summary>
		/// Sets the horizontal alignment.
		/// </summary>
		internal void SetAlignment(StringAlignment alignment)
		{
			this.format.Alignment = alignment;
		}

		/// <summary>
		/// Sets the vertical alignment.
		/// </summary>
		internal void SetLineAlignment(StringAlignment alignment)
		{
			this.format.LineAlignment = alignment;
		}

		internal void SetTrimming(StringTrimming trimming)
		{
			this.format.Trimming = trimming;
		}

		/// <summary>
		/// Sets whether the text wraps onto more lines.
		/// </summary>
		internal void SetWrap(bool wrap)
		{
			if (wrap)
				this.format.FormatFlags &= ~StringFormatFlags.NoWrap;
			else
				this.format.FormatFlags |= StringFormatFlags.NoWrap;
		}

		/// <summary>
		/// Sets whether the text runs from top to bottom (drawn through Graphics.DrawString).
		/// </summary>
		internal void SetVertical(bool vertical)
		{
			if (vertical)
				this.format.FormatFlags |= StringFormatFlags.DirectionVertical;
			else
				this.format.FormatFlags &= ~StringFormatFlags.DirectionVertical;
		}

		/// <summary>
		/// Measures the text; a width of 0 measures it without a width limit.
		/// </summary>
		internal SizeF MeasureString(Graphics g, string text, Font font, int width)
		{
			if (this.useTextRenderer)
			{
				Size proposed = new Size(width > 0 ? width : int.MaxValue, int.MaxValue);
				return TextRenderer.MeasureText(g, text, font, proposed, this.GetFlags() & ~(TextFormatFlags.VerticalCenter | TextFormatFlags.Bottom | TextFormatFlags.EndEllipsis));
			}
			if (width > 0)
				return g.MeasureString(text, font, width, this.format);
			return g.MeasureString(text, font, PointF.Empty, this.format);
		}

		internal void DrawString(Graphics g, string text, Rectangle bounds, Font font, Color color)
		{
			if (this.useTextRenderer)
			{
				TextRenderer.DrawText(g, text, font, bounds, color, this.GetFlags());
				return;
			}
			using (SolidBrush brush = new SolidBrush(color))
			{
				g.DrawString(text, font, brush, bounds, this.format);
			}
		}

		internal void DrawString(Graphics g, string text, Rectangle bounds, Font font, Brush brush)
		{
			if (this.useTextRenderer && brush is SolidBrush)
			{
				TextRenderer.DrawText(g, text, font, bounds, ((SolidBrush)brush).Color, this.GetFlags());
				return;
			}
			g.DrawString(text, font, brush, bounds, this.format);
		}

		/// <summary>
		/// Releases the string format.
		/// </summary>
		internal void DisposeFormat()
		{
			this.format.Dispose();
		}

		private TextFormatFlags GetFlags()
		{
			TextFormatFlags flags = TextFormatFlags.NoPrefix;
			if (this.format.Alignment == StringAlignment.Center)
				flags |= TextFormatFlags.HorizontalCenter;
			else if (this.format.Alignment == StringAlignment.Far)
				flags |= TextFormatFlags.Right;
			if (this.format.LineAlignment == StringAlignment.Center)
				flags |= TextFormatFlags.VerticalCenter;
			else if (this.format.LineAlignment == StringAlignment.Far)
				flags |= TextFormatFlags.Bottom;
			if ((this.format.FormatFlags & StringFormatFlags.NoWrap) != 0)
				flags |= TextFormatFlags.SingleLine;
			else
				flags |= TextFormatFlags.WordBreak;
			if (this.format.Trimming == StringTrimming.EllipsisCharacter)
				flags |= TextFormatFlags.EndEllipsis;
			else if (this.format.Trimming == StringTrimming.EllipsisWord)
				flags |= TextFormatFlags.WordEllipsis;
			else if (this.format.Trimming == StringTrimming.EllipsisPath)
				flags |= TextFormatFlags.PathEllipsis;
			return flags;
		}
	}
}
