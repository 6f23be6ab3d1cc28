/*
 * Draws and measures text either through TextRenderer (GDI) or Graphics.DrawString/MeasureString
 * (GDI+), driven by one set of layout options. Each option is turned into the matching layout
 * objects for both paths: a StringFormat for GDI+ and TextFormatFlags for TextRenderer. Both are
 * built lazily and cached. A setter that changes a value calls ResetFormat, which disposes the
 * cached StringFormat and marks the flags dirty, and the next read of Format or FormatFlags
 * rebuilds them. DrawText and MeasureText choose the path from useTextRenderer, which VerticalText
 * can switch off.
 */
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace Janus.Windows.Common
{
    /// <summary>
    /// Provides a wrapper for drawing and measuring text using GDI+ or GDI.
    /// </summary>
	internal class TextFormatter
    {
        /// <summary>
        /// Selects the TextRenderer path when true; DrawText with a non-solid brush and any
        /// vertical text still fall back to GDI+.
        /// </summary>
        internal bool useTextRenderer;
        /// <summary>
        /// formatFlags holds a valid value only while this is false; ResetFormat sets it and
        /// UpdateFormatFlags clears it.
        /// </summary>
        private bool formatFlagsDirty;
        private StringTrimming trimming;
        public RightToLeft rightToLeft;
        private StringAlignment alignment;
        private StringAlignment lineAlignment;
        private bool wordWrap;
        private bool noPadding;
        private bool showHotkeyPrefix;
        private bool verticalText;
        /// <summary>
        /// Null until Format is first read after a reset; owned by this instance and disposed in
        /// ResetFormat.
        /// </summary>
        private StringFormat stringFormat;
        private TextFormatFlags formatFlags;

        /// <summary>
        /// Defaults: text centered in both directions, single line, no trimming, padding kept and
        /// the &amp; prefix not shown.
        /// </summary>
        internal TextFormatter(bool useTextRenderer)
        {
            this.useTextRenderer = useTextRenderer;
            formatFlagsDirty = true;
            rightToLeft = RightToLeft.No;
            wordWrap = false;
            alignment = StringAlignment.Center;
            lineAlignment = StringAlignment.Center;
            trimming = StringTrimming.None;
            noPadding = false;
            showHotkeyPrefix = false;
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

        public RightToLeft RightToLeftMode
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

        /// <summary>
        /// Unlike the other setters, this one does not always call ResetFormat. On the GDI+ path it
        /// changes an existing StringFormat in place. On the TextRenderer path it resets only when
        /// flags were already built or a StringFormat is cached.
        /// </summary>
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
                    if (useTextRenderer)
                    {
                        if (!formatFlagsDirty || stringFormat != null)
                        {
                            ResetFormat();
                            return;
                        }
                    }
                    else if (stringFormat != null)
                    {
                        stringFormat.Alignment = alignment;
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

        /// <summary>
        /// Turning vertical text on also turns useTextRenderer off, because only the StringFormat
        /// path sets DirectionVertical; turning it off again does not turn useTextRenderer back on.
        /// </summary>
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
                    if (value)
                    {
                        useTextRenderer = false;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the StringFormat on the first read after a reset, so callers must not dispose the
        /// returned object.
        /// </summary>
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

        /// <summary>
        /// Recomputed on the first read after any change, then served from the cache.
        /// </summary>
        public TextFormatFlags FormatFlags
        {
            get
            {
                if (formatFlagsDirty)
                {
                    UpdateFormatFlags();
                }
                return formatFlags;
            }
        }

        /// <summary>
        /// Always adds FitBlackBox, MeasureTrailingSpaces, NoClip and LineLimit, then adds NoWrap,
        /// the shown hotkey prefix, vertical direction and right-to-left from the current options.
        /// </summary>
        private void CreateStringFormat()
        {
            stringFormat = new StringFormat();
            stringFormat.FormatFlags = stringFormat.FormatFlags | StringFormatFlags.FitBlackBox;
            stringFormat.FormatFlags = stringFormat.FormatFlags | StringFormatFlags.MeasureTrailingSpaces;
            stringFormat.FormatFlags = stringFormat.FormatFlags | StringFormatFlags.NoClip;
            stringFormat.FormatFlags = stringFormat.FormatFlags | StringFormatFlags.LineLimit;
            stringFormat.LineAlignment = LineAlignment;
            stringFormat.Alignment = Alignment;
            stringFormat.Trimming = Trimming;
            if (!WordWrap)
            {
                stringFormat.FormatFlags = stringFormat.FormatFlags | StringFormatFlags.NoWrap;
            }
            if (showHotkeyPrefix)
            {
                stringFormat.HotkeyPrefix = HotkeyPrefix.Show;
            }
            if (verticalText)
            {
                stringFormat.FormatFlags = stringFormat.FormatFlags | StringFormatFlags.DirectionVertical;
            }
            if (rightToLeft == RightToLeft.Yes)
            {
                stringFormat.FormatFlags = stringFormat.FormatFlags | StringFormatFlags.DirectionRightToLeft;
            }
        }

        /// <summary>
        /// Flags that do not depend on alignment or trimming, shared by UpdateFormatFlags and
        /// MeasureText. TextFormatFlags.Default is zero, so OR-ing it in changes nothing. With the
        /// constructor defaults the result is PreserveGraphicsClipping | SingleLine | NoPrefix.
        /// </summary>
        private TextFormatFlags GetBaseFormatFlags()
        {
            TextFormatFlags flags = TextFormatFlags.PreserveGraphicsClipping;
            if (rightToLeft == RightToLeft.Yes)
            {
                flags = flags | TextFormatFlags.RightToLeft;
            }
            flags = flags | TextFormatFlags.Default;
            if (NoPadding)
            {
                flags = flags | TextFormatFlags.NoPadding;
            }
            if (!WordWrap)
            {
                flags = flags | TextFormatFlags.SingleLine;
            }
            else
            {
                flags = flags | TextFormatFlags.WordBreak;
                flags = flags | TextFormatFlags.NoFullWidthCharacterBreak;
            }
            if (!showHotkeyPrefix)
            {
                flags = flags | TextFormatFlags.NoPrefix;
            }
            return flags;
        }

        /// <summary>
        /// Adds the alignment and trimming flags to the base flags. Horizontal alignment is
        /// mirrored for right-to-left text: Near becomes Right and Far becomes the zero Default,
        /// which means left. Line alignment Near also maps to the zero value, which means top.
        /// StringTrimming.None, Character and Word add nothing. For example, the constructor
        /// defaults give PreserveGraphicsClipping | SingleLine | NoPrefix | HorizontalCenter |
        /// VerticalCenter.
        /// </summary>
        private void UpdateFormatFlags()
        {
            formatFlags = GetBaseFormatFlags();
            if (alignment == StringAlignment.Center)
            {
                formatFlags = formatFlags | TextFormatFlags.HorizontalCenter;
            }
            else if (alignment == StringAlignment.Near)
            {
                if (rightToLeft == RightToLeft.Yes)
                {
                    formatFlags = formatFlags | TextFormatFlags.Right;
                }
                else
                {
                    formatFlags = formatFlags | TextFormatFlags.Default;
                }
            }
            else if (alignment == StringAlignment.Far)
            {
                if (rightToLeft == RightToLeft.Yes)
                {
                    formatFlags = formatFlags | TextFormatFlags.Default;
                }
                else
                {
                    formatFlags = formatFlags | TextFormatFlags.Right;
                }
            }
            if (lineAlignment == StringAlignment.Center)
            {
                formatFlags = formatFlags | TextFormatFlags.VerticalCenter;
            }
            else if (lineAlignment == StringAlignment.Far)
            {
                formatFlags = formatFlags | TextFormatFlags.Bottom;
            }
            else
            {
                formatFlags = formatFlags | TextFormatFlags.Default;
            }
            if (Trimming == StringTrimming.EllipsisCharacter)
            {
                formatFlags = formatFlags | TextFormatFlags.EndEllipsis;
            }
            else if (Trimming == StringTrimming.EllipsisWord)
            {
                formatFlags = formatFlags | TextFormatFlags.WordEllipsis;
            }
            else if (Trimming == StringTrimming.EllipsisPath)
            {
                formatFlags = formatFlags | TextFormatFlags.PathEllipsis;
            }
            formatFlagsDirty = false;
        }
        
        /// <summary>
        /// Public so callers can force a rebuild; it is safe to call repeatedly because it disposes
        /// the StringFormat only when one exists.
        /// </summary>
        public void ResetFormat()
        {
            if (stringFormat != null)
            {
                stringFormat.Dispose();
                stringFormat = null;
            }
            formatFlagsDirty = true;
        }

        /// <summary>
        /// TextRenderer takes only a color, so gradient or texture brushes are drawn through
        /// DrawString even when useTextRenderer is set.
        /// </summary>
        internal void DrawText(Graphics graphics, string text, Rectangle bounds, Font font, Brush brush)
        {
            if (useTextRenderer && (brush is SolidBrush))
            {
                TextRenderer.DrawText(graphics, text, font, bounds, ((SolidBrush)brush).Color, FormatFlags);
            }
            else
            {
                graphics.DrawString(text, font, brush, bounds, Format);
            }
        }

        internal void DrawText(Graphics graphics, string text, Rectangle bounds, Font font, Color color)
        {
            // An empty color draws nothing at all; on the GDI+ path a temporary brush is created
            // and disposed for each call.
            if (!color.IsEmpty)
            {
                if (useTextRenderer)
                {
                    TextRenderer.DrawText(graphics, text, font, bounds, color, FormatFlags);
                }
                else
                {
                    using (Brush brush = new SolidBrush(color))
                    {
                        graphics.DrawString(text, font, brush, bounds, Format);
                    }
                }
            }
        }

        /// <summary>
        /// The TextRenderer path starts from the base flags rather than FormatFlags, so alignment
        /// flags never affect the measurement.
        /// </summary>
        internal SizeF MeasureText(Graphics graphics, string text, Font font, int width, int height)
        {
            if (useTextRenderer)
            {
                TextFormatFlags flags = GetBaseFormatFlags();
                // Ellipsis flags are added only when a positive width is given and trimming is
                // set.
                if (width > 0 && trimming != StringTrimming.None)
                {
                    if (Trimming == StringTrimming.EllipsisCharacter)
                    {
                        flags = flags | TextFormatFlags.EndEllipsis;
                    }
                    else if (Trimming == StringTrimming.EllipsisWord)
                    {
                        flags = flags | TextFormatFlags.WordEllipsis;
                    }
                    else if (Trimming == StringTrimming.EllipsisPath)
                    {
                        flags = flags | TextFormatFlags.PathEllipsis;
                    }
                }
                // Only this case uses the Graphics overload; otherwise the result is measured
                // without a device context, even when graphics was passed in.
                if (NoPadding && graphics != null)
                {
                    Size size = TextRenderer.MeasureText(graphics, text, font, new Size(width, height), flags);
                    return size;
                }
                return TextRenderer.MeasureText(text, font, new Size(width, height), flags);
            }
            else 
            {
                // The GDI+ path requires a non-null graphics. One pixel is added to the width, so
                // a measured 40.3 x 13 becomes 41.3 x 13.
                SizeF measured = graphics.MeasureString(text, font, new SizeF(width, height), Format);
                return new SizeF(measured.Width + 1, measured.Height);
            }
        }
    }
}
