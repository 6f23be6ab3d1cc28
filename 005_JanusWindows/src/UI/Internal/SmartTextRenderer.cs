// Draws and measures the panels' caption and tab texts, either through GDI (TextRenderer) or through
// GDI+ (Graphics.DrawString), with the alignment, trimming and direction set on it.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.Internal
{
	internal class SmartTextRenderer : IDisposable
	{
		private bool _useGdi;
		private StringFormat _format = new StringFormat(StringFormatFlags.NoWrap);

		internal SmartTextRenderer(bool useGdi)
		{
			this._useGdi = useGdi;
		}

		internal void SetStringAlignment(StringAlignment alignment)
		{
			this._format.Alignment = alignment;
		}

		internal void SetStringVerticalAlignment(StringAlignment alignment)
		{
			this._format.LineAlignment = alignment;
		}

		internal StringAlignment Alignment
		{
			get { return this._format.Alignment; }
			set { this._format.Alignment = value; }
		}

		/// <summary>
		/// False to let the text wrap onto more lines.
		/// </summary>
		internal bool SingleLine
		{
			get { return (this._format.FormatFlags & StringFormatFlags.NoWrap) != 0; }
			set { SetFlag(StringFormatFlags.NoWrap, value); }
		}

		internal StringTrimming StringTrimming
		{
			get { return this._format.Trimming; }
			set { this._format.Trimming = value; }
		}

		/// <summary>
		/// True when trailing spaces count in the text's size.
		/// </summary>
		internal bool Measure
		{
			get { return (this._format.FormatFlags & StringFormatFlags.MeasureTrailingSpaces) != 0; }
			set { SetFlag(StringFormatFlags.MeasureTrailingSpaces, value); }
		}

		/// <summary>
		/// True to write the text top to bottom (the tabs of side auto-hide strips).
		/// </summary>
		internal bool Vertical
		{
			get { return (this._format.FormatFlags & StringFormatFlags.DirectionVertical) != 0; }
			set { SetFlag(StringFormatFlags.DirectionVertical, value); }
		}

		private void SetFlag(StringFormatFlags flag, bool value)
		{
			if (value)
				this._format.FormatFlags |= flag;
			else
				this._format.FormatFlags &= ~flag;
		}

		internal void Draw(Graphics g, string text, Rectangle bounds, Font font, Color color)
		{
			if (string.IsNullOrEmpty(text) || bounds.Width <= 0 || bounds.Height <= 0)
				return;
			if (this._useGdi && !this.Vertical)
			{
				TextRenderer.DrawText(g, text, font, bounds, color, GetTextFormatFlags());
				return;
			}
			using (SolidBrush brush = new SolidBrush(color))
				g.DrawString(text, font, brush, bounds, this._format);
		}

		internal void Draw(Graphics g, string text, Rectangle bounds, Font font, Brush brush)
		{
			SolidBrush solid = brush as SolidBrush;
			if (solid != null)
			{
				Draw(g, text, bounds, font, solid.Color);
				return;
			}
			if (!string.IsNullOrEmpty(text) && bounds.Width > 0 && bounds.Height > 0)
				g.DrawString(text, font, brush, bounds, this._format);
		}

		internal SizeF MeasureString(Graphics g, string text, Font font, int width)
		{
			if (string.IsNullOrEmpty(text))
				return SizeF.Empty;
			if (this._useGdi && !this.Vertical)
				return TextRenderer.MeasureText(g, text, font, new Size(width, 0), GetTextFormatFlags());
			return g.MeasureString(text, font, width, this._format);
		}

		internal SizeF GetSize(Graphics g, string text, Font font, int width)
		{
			return MeasureString(g, text, font, width);
		}

		private TextFormatFlags GetTextFormatFlags()
		{
			TextFormatFlags flags = TextFormatFlags.NoPrefix | (this.SingleLine ? TextFormatFlags.SingleLine : TextFormatFlags.WordBreak);
			switch (this._format.Alignment)
			{
				case StringAlignment.Center: flags |= TextFormatFlags.HorizontalCenter; break;
				case StringAlignment.Far: flags |= TextFormatFlags.Right; break;
			}
			switch (this._format.LineAlignment)
			{
				case StringAlignment.Center: flags |= TextFormatFlags.VerticalCenter; break;
				case StringAlignment.Far: flags |= TextFormatFlags.Bottom; break;
			}
			if (this._format.Trimming == StringTrimming.EllipsisCharacter || this._format.Trimming == StringTrimming.EllipsisWord)
				flags |= TextFormatFlags.EndEllipsis;
			else if (this._format.Trimming == StringTrimming.EllipsisPath)
				flags |= TextFormatFlags.PathEllipsis;
			return flags;
		}

		public void Dispose()
		{
			this._format.Dispose();
		}
	}
}
