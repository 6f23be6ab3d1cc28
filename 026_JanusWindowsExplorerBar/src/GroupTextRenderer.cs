using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace Janus.Windows.ExplorerBar
{
	/// <summary>
	/// Draws and measures the text of groups and items with one set of alignment, trimming, wrapping and
	/// mnemonic settings, either through GDI (TextRenderer) or through GDI+ (Graphics.DrawString).
	/// </summary>
	internal class GroupTextRenderer : IDisposable
	{
		private bool useTextRenderer;
		private StringFormat format;

		internal GroupTextRenderer(bool useTextRenderer)
		{
			this.useTextRenderer = useTextRenderer;
			this.format = new StringFormat(StringFormat.GenericDefault);
		}

		internal StringAlignment Alignment
		{
			get { return this.format.Alignment; }
			set { this.format.Alignment = value; }
		}

		internal StringAlignment LineAlignment
		{
			get { return this.format.LineAlignment; }
			set { this.format.LineAlignment = value; }
		}

		internal StringTrimming Trimming
		{
			get { return this.format.Trimming; }
			set { this.format.Trimming = value; }
		}

		internal bool WordWrap
		{
			get { return (this.format.FormatFlags & StringFormatFlags.NoWrap) == 0; }
			set
			{
				if (value)
				{
					this.format.FormatFlags &= ~StringFormatFlags.NoWrap;
				}
				else
				{
					this.format.FormatFlags |= StringFormatFlags.NoWrap;
				}
			}
		}

		/// <summary>
		/// True shows an ampersand's next letter underlined; false shows the ampersand itself.
		/// </summary>
		internal bool UseMnemonic
		{
			get { return this.format.HotkeyPrefix == HotkeyPrefix.Show; }
			set { this.format.HotkeyPrefix = value ? HotkeyPrefix.Show : HotkeyPrefix.None; }
		}

		private TextFormatFlags GetTextFormatFlags()
		{
			TextFormatFlags flags = TextFormatFlags.Default;
			switch (this.format.Alignment)
			{
				case StringAlignment.Center:
					flags |= TextFormatFlags.HorizontalCenter;
					break;
				case StringAlignment.Far:
					flags |= TextFormatFlags.Right;
					break;
			}
			switch (this.format.LineAlignment)
			{
				case StringAlignment.Center:
					flags |= TextFormatFlags.VerticalCenter;
					break;
				case StringAlignment.Far:
					flags |= TextFormatFlags.Bottom;
					break;
			}
			if (this.WordWrap)
			{
				flags |= TextFormatFlags.WordBreak;
			}
			else
			{
				flags |= TextFormatFlags.SingleLine;
			}
			if (this.format.Trimming == StringTrimming.EllipsisCharacter || this.format.Trimming == StringTrimming.EllipsisWord)
			{
				flags |= TextFormatFlags.EndEllipsis;
			}
			if (!this.UseMnemonic)
			{
				flags |= TextFormatFlags.NoPrefix;
			}
			return flags;
		}

		internal void DrawString(Graphics graphics, string text, Rectangle bounds, Font font, Brush brush)
		{
			SolidBrush solidBrush = brush as SolidBrush;
			if (this.useTextRenderer && solidBrush != null)
			{
				TextRenderer.DrawText(graphics, text, font, bounds, solidBrush.Color, this.GetTextFormatFlags());
			}
			else
			{
				graphics.DrawString(text, font, brush, bounds, this.format);
			}
		}

		internal void DrawString(Graphics graphics, string text, Rectangle bounds, Font font, Color color)
		{
			if (this.useTextRenderer)
			{
				TextRenderer.DrawText(graphics, text, font, bounds, color, this.GetTextFormatFlags());
			}
			else
			{
				using (SolidBrush brush = new SolidBrush(color))
				{
					graphics.DrawString(text, font, brush, bounds, this.format);
				}
			}
		}

		internal SizeF MeasureString(Graphics graphics, string text, Font font, int width)
		{
			if (this.useTextRenderer)
			{
				return TextRenderer.MeasureText(graphics, text, font, new Size(width, int.MaxValue), this.GetTextFormatFlags());
			}
			return graphics.MeasureString(text, font, width, this.format);
		}

		public void Dispose()
		{
			this.format.Dispose();
		}
	}

	/// <summary>
	/// GroupTextRenderer under the name the painting code gives it.
	/// </summary>
	internal class JNSN : GroupTextRenderer
	{
		internal JNSN(bool useTextRenderer) : base(useTextRenderer)
		{
		}

		internal void a(StringAlignment alignment)
		{
			this.Alignment = alignment;
		}

		internal void b(StringAlignment lineAlignment)
		{
			this.LineAlignment = lineAlignment;
		}

		internal void a(StringTrimming trimming)
		{
			this.Trimming = trimming;
		}

		internal void a(bool wordWrap)
		{
			this.WordWrap = wordWrap;
		}

		internal void c(bool useMnemonic)
		{
			this.UseMnemonic = useMnemonic;
		}

		internal void a(Graphics graphics, string text, Rectangle bounds, Font font, Brush brush)
		{
			this.DrawString(graphics, text, bounds, font, brush);
		}

		internal SizeF a(Graphics graphics, string text, Font font, int width)
		{
			return this.MeasureString(graphics, text, font, width);
		}

		internal void uj()
		{
			this.Dispose();
		}
	}
}
