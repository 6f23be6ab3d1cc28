// Draws and measures the panels' caption and tab texts on one line, through the text format TextFormat
// (GDI or GDI+), under the names the panel painters and tabs use.
using System;
using System.Drawing;

namespace Janus.Windows.UI.Internal
{
	internal class SmartTextRenderer : IDisposable
	{
		private TextFormat _format;

		internal SmartTextRenderer(bool useGdi)
		{
			this._format = new TextFormat(useGdi);
			this._format.a(false);
		}

		internal void SetStringAlignment(StringAlignment alignment)
		{
			this._format.a(alignment);
		}

		internal void SetStringVerticalAlignment(StringAlignment alignment)
		{
			this._format.b(alignment);
		}

		internal StringAlignment Alignment
		{
			get { return this._format.Align; }
			set { this._format.Align = value; }
		}

		/// <summary>
		/// False to let the text wrap onto more lines.
		/// </summary>
		internal bool SingleLine
		{
			get { return this._format.NoWrap; }
			set { this._format.NoWrap = value; }
		}

		internal StringTrimming StringTrimming
		{
			get { return this._format.a().Trimming; }
			set { this._format.a(value); }
		}

		/// <summary>
		/// True when trailing spaces count in the text's size.
		/// </summary>
		internal bool Measure
		{
			get { return (this._format.a().FormatFlags & StringFormatFlags.MeasureTrailingSpaces) != 0; }
			set
			{
				if (value)
					this._format.a().FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
				else
					this._format.a().FormatFlags &= ~StringFormatFlags.MeasureTrailingSpaces;
			}
		}

		/// <summary>
		/// True to write the text top to bottom (the tabs of side auto-hide strips).
		/// </summary>
		internal bool Vertical
		{
			get { return (this._format.a().FormatFlags & StringFormatFlags.DirectionVertical) != 0; }
			set { this._format.d(value); }
		}

		internal void Draw(Graphics g, string text, Rectangle bounds, Font font, Color color)
		{
			if (bounds.Width > 0 && bounds.Height > 0)
				this._format.a(g, text, bounds, font, color);
		}

		internal void Draw(Graphics g, string text, Rectangle bounds, Font font, Brush brush)
		{
			if (bounds.Width > 0 && bounds.Height > 0)
				this._format.a(g, text, bounds, font, brush);
		}

		internal SizeF MeasureString(Graphics g, string text, Font font, int width)
		{
			if (string.IsNullOrEmpty(text))
				return SizeF.Empty;
			return this._format.a(g, text, font, width);
		}

		internal SizeF GetSize(Graphics g, string text, Font font, int width)
		{
			return MeasureString(g, text, font, width);
		}

		public void Dispose()
		{
			this._format.Dispose();
		}
	}
}
