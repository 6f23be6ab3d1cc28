// Measures and draws the texts of UIColorPicker with one string format, through GDI+ or GDI text
// rendering.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.EditControls
{
	internal class RendererHolder : IDisposable
	{
		private bool useTextRenderer;
		private StringFormat format = new StringFormat();

		internal RendererHolder(bool useTextRenderer)
		{
			this.useTextRenderer = useTextRenderer;
		}

		internal void SetAlignment(StringAlignment alignment) { format.Alignment = alignment; }
		internal void SetLineAlignment(StringAlignment alignment) { format.LineAlignment = alignment; }
		internal void SetTrimming(StringTrimming trimming) { format.Trimming = trimming; }

		internal void SetWordWrap(bool wordWrap)
		{
			if (wordWrap)
				format.FormatFlags &= ~StringFormatFlags.NoWrap;
			else
				format.FormatFlags |= StringFormatFlags.NoWrap;
		}

		private TextFormatFlags GetFlags()
		{
			TextFormatFlags flags = TextFormatFlags.NoPrefix;
			if (format.Alignment == StringAlignment.Center) flags |= TextFormatFlags.HorizontalCenter;
			else if (format.Alignment == StringAlignment.Far) flags |= TextFormatFlags.Right;
			if (format.LineAlignment == StringAlignment.Center) flags |= TextFormatFlags.VerticalCenter;
			else if (format.LineAlignment == StringAlignment.Far) flags |= TextFormatFlags.Bottom;
			if (format.Trimming == StringTrimming.EllipsisCharacter) flags |= TextFormatFlags.EndEllipsis;
			if ((format.FormatFlags & StringFormatFlags.NoWrap) != 0) flags |= TextFormatFlags.SingleLine;
			else flags |= TextFormatFlags.WordBreak;
			return flags;
		}

		internal SizeF MeasureString(Graphics g, string text, Font font, int width)
		{
			if (useTextRenderer)
				return TextRenderer.MeasureText(g, text, font, new Size(width, 0), GetFlags());
			return g.MeasureString(text, font, width, format);
		}

		internal void DrawString(Graphics g, string text, Rectangle bounds, Font font, Color color)
		{
			if (useTextRenderer)
			{
				TextRenderer.DrawText(g, text, font, bounds, color, GetFlags());
				return;
			}
			using (SolidBrush brush = new SolidBrush(color))
				g.DrawString(text, font, brush, bounds, format);
		}

		public void Dispose()
		{
			if (format != null)
			{
				format.Dispose();
				format = null;
			}
		}
	}
}
