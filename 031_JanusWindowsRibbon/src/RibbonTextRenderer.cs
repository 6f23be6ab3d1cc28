/*
 * Draws and measures text through one of two engines chosen by useTextRenderer: TextRenderer with
 * cached TextFormatFlags, or Graphics.DrawString with a lazily built StringFormat. The formatting
 * properties feed both engines. Most setters call ResetFormat, which disposes the StringFormat and
 * marks the flags dirty, and the Format and Flags getters rebuild them on next use. DrawText and
 * MeasureText pick the engine per call, so one instance serves many paint passes.
 */
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using Janus.Windows.Common;

namespace Janus.Windows.Ribbon
{

    internal class RibbonTextRenderer
	{
		internal bool useTextRenderer;
		/// <summary>
		/// Starts true so the first read of Flags computes them.
		/// </summary>
		private bool flagsDirty = true;
		private StringTrimming trimming;
		public RightToLeft rightToLeft = RightToLeft.No;
		private StringAlignment alignment;
		private StringAlignment lineAlignment;
		private bool wordWrap = false;
		private bool noPadding = false;
		private bool showHotkeyPrefix = false;
		private bool verticalText = false;

        internal bool preserveClipping = true;
		private StringFormat stringFormat;
		private TextFormatFlags textFormatFlags;

		internal RibbonTextRenderer(bool useTextRenderer)
		{
			this.useTextRenderer = useTextRenderer;
			alignment = StringAlignment.Center;
			lineAlignment = StringAlignment.Center;
			trimming = StringTrimming.None;
		}

		public StringTrimming Trimming
		{
			get
			{
				return trimming;
			}
			set
			{
				if (trimming != value)
				{
					trimming = value;
					ResetFormat();
				}
			}
		}

		public RightToLeft RightToLeft
		{
			get
			{
				return rightToLeft;
			}
			set
			{
				if (rightToLeft != value)
				{
					rightToLeft = value;
					ResetFormat();
				}
			}
		}

		public StringAlignment Alignment
		{
			get
			{
				return alignment;
			}
			set
			{
				if (alignment == value)
				{
					return;
				}

				// With TextRenderer, clean flags or a cached StringFormat need a reset, because dirty
				// flags alone are rebuilt anyway. With GDI+, an existing StringFormat is updated in
				// place instead of being disposed.
				alignment = value;
				if (useTextRenderer)
				{
					if (!flagsDirty || stringFormat != null)
					{
						ResetFormat();
					}
				}
				else if (stringFormat != null)
				{
					stringFormat.Alignment = alignment;
				}
			}
		}

		public StringAlignment LineAlignment
		{
			get
			{
				return lineAlignment;
			}
			set
			{
				if (lineAlignment != value)
				{
					lineAlignment = value;
					ResetFormat();
				}
			}
		}

		public bool WordWrap
		{
			get
			{
				return wordWrap;
			}
			set
			{
				if (wordWrap != value)
				{
					wordWrap = value;
					ResetFormat();
				}
			}
		}

		public bool NoPadding
		{
			get
			{
				return noPadding;
			}
			set
			{
				if (noPadding != value)
				{
					noPadding = value;
					ResetFormat();
				}
			}
		}

		public bool ShowHotkeyPrefix
		{
			get
			{
				return showHotkeyPrefix;
			}
			set
			{
				if (showHotkeyPrefix != value)
				{
					showHotkeyPrefix = value;
					ResetFormat();
				}
			}
		}

		public bool VerticalText
		{
			get
			{
				return verticalText;
			}
			set
			{
				if (verticalText != value)
				{
					verticalText = value;
					ResetFormat();
					// TextFormatFlags has no vertical direction, so vertical text forces the
					// DrawString path.
					if (value)
					{
						useTextRenderer = false;
					}
				}
			}
		}

		internal StringFormat Format
		{
			get
			{
				if (stringFormat == null)
				{
					CreateStringFormat();
				}
				return stringFormat;
			}
		}

		public TextFormatFlags Flags
		{
			get
			{
				if (flagsDirty)
				{
					ComputeTextFormatFlags();
				}
				return textFormatFlags;
			}
		}

		/// <summary>
		/// Built from the current property values. MeasureTrailingSpaces makes measured widths
		/// include trailing spaces, and NoWrap keeps text on one line unless WordWrap is set.
		/// </summary>
		private void CreateStringFormat()
		{
			stringFormat = new StringFormat();
			stringFormat.FormatFlags |= StringFormatFlags.FitBlackBox;
			stringFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
			stringFormat.FormatFlags |= StringFormatFlags.NoClip;
			stringFormat.FormatFlags |= StringFormatFlags.LineLimit;
			stringFormat.LineAlignment = LineAlignment;
			stringFormat.Alignment = Alignment;
			stringFormat.Trimming = Trimming;
			if (!WordWrap)
			{
				stringFormat.FormatFlags |= StringFormatFlags.NoWrap;
			}
			if (showHotkeyPrefix)
			{
				stringFormat.HotkeyPrefix = HotkeyPrefix.Show;
			}
			if (verticalText)
			{
				stringFormat.FormatFlags |= StringFormatFlags.DirectionVertical;
			}
			if (rightToLeft == RightToLeft.Yes)
			{
				stringFormat.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
			}
		}

		/// <summary>
		/// Holds the flags shared by drawing and measuring, with no alignment or trimming. Turning
		/// preserveClipping off replaces PreserveGraphicsClipping with NoClipping rather than
		/// adding to it.
		/// </summary>
		private TextFormatFlags GetBaseTextFormatFlags()
		{
			TextFormatFlags flags = TextFormatFlags.PreserveGraphicsClipping;
			if (!preserveClipping)
			{
				flags = TextFormatFlags.NoClipping;
			}
			if (rightToLeft == RightToLeft.Yes)
			{
				flags |= TextFormatFlags.RightToLeft;
			}
			
			if (NoPadding)
			{
				flags |= TextFormatFlags.NoPadding;
			}
			if (!WordWrap)
			{
				flags |= TextFormatFlags.SingleLine;
			}
			else
			{
				flags |= TextFormatFlags.WordBreak;
				flags |= TextFormatFlags.NoFullWidthCharacterBreak;
			}
			// Without NoPrefix, TextRenderer treats '&' as a mnemonic marker and underlines the
			// next character.
			if (!showHotkeyPrefix)
			{
				flags |= TextFormatFlags.NoPrefix;
			}
			return flags;
		}

		/// <summary>
		/// Horizontal alignment is mirrored for right-to-left text: Near maps to Right and Far to
		/// Left when RightToLeft is Yes. Trimming values without an ellipsis add no flag.
		/// </summary>
		private void ComputeTextFormatFlags()
		{
			textFormatFlags = GetBaseTextFormatFlags();
			if (alignment == StringAlignment.Center)
			{
				textFormatFlags |= TextFormatFlags.HorizontalCenter;
			}
			else if (alignment == StringAlignment.Near)
			{
				if (rightToLeft == RightToLeft.Yes)
				{
					textFormatFlags |= TextFormatFlags.Right;
				}
				else
				{
					textFormatFlags |= TextFormatFlags.Left;
				}
			}
			else if (alignment == StringAlignment.Far)
			{
				if (rightToLeft == RightToLeft.Yes)
				{
					textFormatFlags |= TextFormatFlags.Left;
				}
				else
				{
					textFormatFlags |= TextFormatFlags.Right;
				}
			}
			if (lineAlignment == StringAlignment.Center)
			{
				textFormatFlags |= TextFormatFlags.VerticalCenter;
			}
			else if (lineAlignment == StringAlignment.Far)
			{
				textFormatFlags |= TextFormatFlags.Bottom;
			}
			else
			{
				textFormatFlags |= TextFormatFlags.Top;
			}
			if (Trimming == StringTrimming.EllipsisCharacter)
			{
				textFormatFlags |= TextFormatFlags.EndEllipsis;
			}
			else if (Trimming == StringTrimming.EllipsisWord)
			{
				textFormatFlags |= TextFormatFlags.WordEllipsis;
			}
			else if (Trimming == StringTrimming.EllipsisPath)
			{
				textFormatFlags |= TextFormatFlags.PathEllipsis;
			}
			flagsDirty = false;
		}

		/// <summary>
		/// Setters call this, so any property change drops the cached formats; the next Format or
		/// Flags read rebuilds them.
		/// </summary>
		public void ResetFormat()
		{
			if (stringFormat != null)
			{
				stringFormat.Dispose();
				stringFormat = null;
			}
			flagsDirty = true;
		}

		/// <summary>
		/// The style's GetFont and GetForeColor supply the font and color used for drawing, and
		/// ResetFont drops the style's font after drawing, in the same order as in the MeasureText overload that takes a style.
		/// </summary>
		internal void DrawText(Graphics g, string text, Rectangle bounds, RibbonForegroundStyle foregroundStyle, Font font, Color color, Color glowColor, bool enableGlowColor)
		{
			Font font2 = foregroundStyle.GetFont(font);
			DrawText(g, text, bounds, font2, foregroundStyle.GetForeColor(color, glowColor, enableGlowColor));
			foregroundStyle.ResetFont();
		}

		internal void DrawText(Graphics graphics, string text, Rectangle bounds, Font font, Brush brush)
		{
			// TextRenderer takes a single color, so only solid brushes can use it; other brushes
			// fall back to DrawString even when useTextRenderer is set.
			if (useTextRenderer && brush is SolidBrush)
			{
				TextRenderer.DrawText(graphics, text, font, bounds, ((SolidBrush)brush).Color, Flags);
				return;
			}
			graphics.DrawString(text, font, brush, bounds, Format);
		}

		internal void DrawText(Graphics graphics, string text, Rectangle bounds, Font font, Color color)
		{
			// An empty color means nothing is drawn on either path.
			if (color.IsEmpty)
			{
				return;
			}

			if (useTextRenderer)
			{
				TextRenderer.DrawText(graphics, text, font, bounds, color, Flags);
				return;
			}

			using (Brush brush = new SolidBrush(color))
			{
				graphics.DrawString(text, font, brush, bounds, Format);
			}
		}

		/// <summary>
		/// foregroundStyle may be null; the font is then measured as given and ResetFont is not called.
		/// </summary>
		internal SizeF MeasureText(Graphics g, string text, RibbonForegroundStyle foregroundStyle, Font font, int maxWidth, int maxHeight)
		{
			Font font2 = font;
			if (foregroundStyle != null)
			{
				font2 = foregroundStyle.GetFont(font);
			}

			SizeF result = MeasureText(g, text, font2, maxWidth, maxHeight);
			if (foregroundStyle != null)
			{
				foregroundStyle.ResetFont();
			}
			return result;
		}

		internal SizeF MeasureText(Graphics g, string text, Font font, int maxWidth, int maxHeight)
		{
			if (useTextRenderer)
			{
				// Alignment flags are left out because they don't change the size, and ellipsis
				// flags are added only for a positive maxWidth.
				TextFormatFlags flags = GetBaseTextFormatFlags();
				if (maxWidth > 0 && Trimming != StringTrimming.None)
				{
					if (Trimming == StringTrimming.EllipsisCharacter)
					{
						flags |= TextFormatFlags.EndEllipsis;
					}
					else if (Trimming == StringTrimming.EllipsisWord)
					{
						flags |= TextFormatFlags.WordEllipsis;
					}
					else if (Trimming == StringTrimming.EllipsisPath)
					{
						flags |= TextFormatFlags.PathEllipsis;
					}
				}
				// The device-context overload is used only when NoPadding is set and a Graphics is
				// given; otherwise the text is measured against the screen.
				if (NoPadding && g != null)
				{
					return TextRenderer.MeasureText(g, text, font, new Size(maxWidth, maxHeight), flags);
				}
				return TextRenderer.MeasureText(text, font, new Size(maxWidth, maxHeight), flags);
			}

			// The GDI+ path needs a non-null g and adds one pixel to the measured width.
			SizeF sizeF = g.MeasureString(text, font, new SizeF(maxWidth, maxHeight), Format);
			return new SizeF(sizeF.Width + 1f, sizeF.Height);
		}
	}
}
