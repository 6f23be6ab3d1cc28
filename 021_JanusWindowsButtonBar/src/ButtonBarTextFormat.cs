/*
 * Draws and measures text with one set of layout settings, through either TextRenderer with
 * TextFormatFlags or Graphics.DrawString with a StringFormat, chosen by useTextRenderer. Both
 * format objects are built lazily from the same private fields. The property setters invalidate
 * them through ResetFormat, so the next draw or measure rebuilds whichever one is needed.
 * ResetFormat is also the only place the cached StringFormat is disposed, so a caller that creates
 * an instance calls it when finished, as ToolTipWindow does after painting and measuring.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.ButtonBar
{
	internal partial class ButtonBarTextFormat
	{
		/// <summary>
		/// Starts centered in both directions, single line, left to right and untrimmed, with
		/// flagsDirty set so the first TextFormatFlags read computes the flags.
		/// </summary>
		internal ButtonBarTextFormat(bool useTextRenderer)
		{
			this.useTextRenderer = useTextRenderer;
			flagsDirty = true;
			rightToLeft = RightToLeft.No;
			multiline = false;
			alignment = StringAlignment.Center;
			lineAlignment = StringAlignment.Center;
			stringTrimming = StringTrimming.None;
			disablePadding = false;
			showKeyboardCues = false;
		}

		public StringTrimming StringTrimming
		{
			get
			{
				return stringTrimming;
			}
			set
			{
				// Most setters follow this pattern: a changed value discards the cached
				// StringFormat and marks the flags dirty, and an equal value keeps both caches.
				if (stringTrimming != value)
				{
					stringTrimming = value;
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
				if (alignment != value)
				{
					alignment = value;
					// On the DrawString path with a StringFormat already built, only its Alignment
					// is patched in place and nothing is rebuilt.
					if (!useTextRenderer && stringFormat != null)
					{
						stringFormat.Alignment = alignment;
						return;
					}
					// Otherwise a reset happens only when something is cached, either computed
					// flags or a built StringFormat; when neither exists, the new value is read at
					// the next build anyway.
					if (!flagsDirty || stringFormat != null)
					{
						ResetFormat();
					}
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

		public bool Multiline
		{
			get
			{
				return multiline;
			}
			set
			{
				if (multiline != value)
				{
					multiline = value;
					ResetFormat();
				}
			}
		}

		public bool DisablePadding
		{
			get
			{
				return disablePadding;
			}
			set
			{
				if (disablePadding != value)
				{
					disablePadding = value;
					ResetFormat();
				}
			}
		}

		public bool ShowKeyboardCues
		{
			get
			{
				return showKeyboardCues;
			}
			set
			{
				if (showKeyboardCues != value)
				{
					showKeyboardCues = value;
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
					// Vertical direction exists only in StringFormat, so turning it on moves this
					// instance to the DrawString path, and turning it off again does not move it
					// back.
					if (value)
					{
						useTextRenderer = false;
					}
				}
			}
		}

		/// <summary>
		/// Built on first read and disposed by ResetFormat, so a reference taken here is not valid
		/// after any setter changes a value.
		/// </summary>
		internal StringFormat StringFormat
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

		public TextFormatFlags TextFormatFlags
		{
			get
			{
				if (flagsDirty)
				{
					UpdateTextFormatFlags();
				}
				return textFormatFlags;
			}
		}

		/// <summary>
		/// Single-line text gets NoWrap, while multiline text may wrap; LineLimit and
		/// MeasureTrailingSpaces apply in both cases, and hotkey prefixes are shown only when
		/// keyboard cues are on.
		/// </summary>
		private void CreateStringFormat()
		{
			stringFormat = new StringFormat();
			stringFormat.LineAlignment = StringAlignment.Center;
			stringFormat.FormatFlags |= StringFormatFlags.FitBlackBox;
			stringFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
			stringFormat.FormatFlags |= StringFormatFlags.LineLimit;
			if (!Multiline)
			{
				stringFormat.FormatFlags |= StringFormatFlags.NoWrap;
			}
			stringFormat.LineAlignment = LineAlignment;
			stringFormat.Alignment = Alignment;
			stringFormat.Trimming = StringTrimming;
			if (showKeyboardCues)
			{
				stringFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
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
		/// These flags leave out alignment and ellipsis, and MeasureText uses them as they are.
		/// Multiline adds WordBreak and TextBoxControl; single line adds SingleLine. NoPrefix is
		/// set unless keyboard cues are shown, so an '&amp;' is drawn literally.
		/// </summary>
		private TextFormatFlags GetBaseTextFormatFlags()
		{
			TextFormatFlags textFormatFlags = TextFormatFlags.PreserveGraphicsClipping;
			if (RightToLeft == RightToLeft.Yes)
			{
				textFormatFlags |= TextFormatFlags.RightToLeft;
			}
			textFormatFlags |= TextFormatFlags.PreserveGraphicsTranslateTransform;
			if (DisablePadding)
			{
				textFormatFlags |= TextFormatFlags.NoPadding;
			}
			if (!Multiline)
			{
				textFormatFlags |= TextFormatFlags.SingleLine;
			}
			else
			{
				textFormatFlags |= TextFormatFlags.WordBreak;
				textFormatFlags |= TextFormatFlags.TextBoxControl;
			}
			if (!ShowKeyboardCues)
			{
				textFormatFlags |= TextFormatFlags.NoPrefix;
			}
			return textFormatFlags;
		}

		/// <summary>
		/// Maps StringAlignment onto TextRenderer flags with mirroring, since Left and Top are the
		/// zero defaults. Near with RightToLeft.Yes adds Right, Far without it adds Right, and Far
		/// with RightToLeft.Yes adds nothing, leaving the mirrored left edge. A Far line alignment
		/// gives Bottom, and each ellipsis trimming maps to its matching ellipsis flag.
		/// </summary>
		private void UpdateTextFormatFlags()
		{
			textFormatFlags = GetBaseTextFormatFlags();
			if (rightToLeft == RightToLeft.Yes)
			{
				textFormatFlags |= TextFormatFlags.RightToLeft;
			}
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
			}
			else if (alignment == StringAlignment.Far && rightToLeft != RightToLeft.Yes)
			{
				textFormatFlags |= TextFormatFlags.Right;
			}
			if (lineAlignment == StringAlignment.Center)
			{
				textFormatFlags |= TextFormatFlags.VerticalCenter;
			}
			else if (lineAlignment == StringAlignment.Far)
			{
				textFormatFlags |= TextFormatFlags.Bottom;
			}
			if (StringTrimming == StringTrimming.EllipsisCharacter)
			{
				textFormatFlags |= TextFormatFlags.EndEllipsis;
			}
			else if (StringTrimming == StringTrimming.EllipsisWord)
			{
				textFormatFlags |= TextFormatFlags.WordEllipsis;
			}
			else if (StringTrimming == StringTrimming.EllipsisPath)
			{
				textFormatFlags |= TextFormatFlags.PathEllipsis;
			}
			flagsDirty = false;
		}

		/// <summary>
		/// Safe to call repeatedly: the null check keeps the StringFormat from being disposed
		/// twice.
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

		internal void DrawText(Graphics g, string s, Rectangle r, Font f, Brush b)
		{
			// TextRenderer needs a plain color, so only a SolidBrush can take that path; any other
			// brush falls back to DrawString even when useTextRenderer is set.
			if (useTextRenderer && b is SolidBrush)
			{
				TextRenderer.DrawText(g, s, f, r, ((SolidBrush)b).Color, TextFormatFlags);
				return;
			}
			g.DrawString(s, f, b, r, StringFormat);
		}

		internal void DrawText(Graphics g, string s, Rectangle r, Font f, Color c)
		{
			// An empty color draws nothing. On the DrawString path, a temporary brush is created
			// and disposed within the call.
			if (!c.IsEmpty)
			{
				if (useTextRenderer)
				{
					TextRenderer.DrawText(g, s, f, r, c, TextFormatFlags);
					return;
				}
				using (Brush brush = new SolidBrush(c))
				{
					g.DrawString(s, f, brush, r, StringFormat);
				}
			}
		}

		internal SizeF MeasureText(Graphics g, string s, Font f, int w)
		{
			if (useTextRenderer)
			{
				// The proposed size is the wrap width with height 0. Without a Graphics,
				// TextRenderer measures against the screen.
				TextFormatFlags flags = GetBaseTextFormatFlags();
				if (g != null)
				{
					return TextRenderer.MeasureText(g, s, f, new Size(w, 0), flags);
				}
				return TextRenderer.MeasureText(s, f, new Size(w, 0), flags);
			}
			else
			{
				if (g != null)
				{
					return g.MeasureString(s, f, w, StringFormat);
				}
				// On the DrawString path, a null Graphics skips measuring and returns the
				// requested width with zero height.
				return new SizeF((float)w, 0f);
			}
		}

		internal bool useTextRenderer;

		private bool flagsDirty;

		private StringTrimming stringTrimming;

		public RightToLeft rightToLeft;

		private StringAlignment alignment;

		private StringAlignment lineAlignment;

		private bool multiline;

		private bool disablePadding;

		private bool showKeyboardCues;

		private bool verticalText;

		private StringFormat stringFormat;

		private TextFormatFlags textFormatFlags;
	}
}
