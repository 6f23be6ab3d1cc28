/*
 * Draws and measures text through either TextRenderer (GDI) or Graphics.DrawString (GDI+), chosen
 * by useTextRenderer, from one set of layout settings. The settings are turned lazily into a
 * cached StringFormat for the GDI+ path and cached TextFormatFlags for the TextRenderer path. Most
 * setters call ResetFormat, which disposes the StringFormat and marks the flags dirty, so both are
 * rebuilt on the next read. Callers set the properties first and then call DrawString or
 * MeasureString; Dispose releases the cached StringFormat.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.TimeLine
{
    internal class TextDrawer
    {
        /// <summary>
        /// True selects TextRenderer. Setting VerticalText to true forces this to false, because
        /// only the StringFormat path applies vertical direction.
        /// </summary>
        internal bool useTextRenderer;

        /// <summary>
        /// While true, the TextFormatFlags getter recomputes textFormatFlags before returning them.
        /// </summary>
        bool flagsDirty = true;
        StringTrimming trimming;
        Font font;
        public RightToLeft rightToLeft;
        StringAlignment alignment;
        StringAlignment lineAlignment;
        bool wordWrap;
        bool noPadding;
        bool showAccelerator;
        bool verticalText;
        private StringFormat stringFormat;
        private TextFormatFlags textFormatFlags;

        internal TextDrawer(bool useTextRenderer)
        {
            this.useTextRenderer = useTextRenderer;
            this.flagsDirty = true;
            this.rightToLeft = RightToLeft.No;
            this.wordWrap = false;
            this.alignment = StringAlignment.Center;
            this.lineAlignment = StringAlignment.Center;
            this.trimming = StringTrimming.None;
            this.noPadding = false;
            this.showAccelerator = false;
        }

        public StringTrimming Trimming
        {
            get { return trimming; }
            set
            {
                // The setters compare first, so assigning the same value keeps the cached formats.
                if (trimming != value)
                {
                    trimming = value;
                    ResetFormat();
                }
            }
        }

        /// <summary>
        /// Setting the font does not reset the formats, since neither cached format depends on it;
        /// the drawing methods take their own font argument.
        /// </summary>
        public Font Font
        {
            get { return font; }
            set { font = value; }
        }

        public RightToLeft RightToLeft
        {
            get { return rightToLeft; }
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
            get { return alignment; }
            set
            {
                if (alignment != value)
                {
                    alignment = value;
                    // On the TextRenderer path the flags are reset only when already built, since
                    // dirty flags are rebuilt on the next read anyway. On the GDI+ path an
                    // existing StringFormat is updated in place instead of being recreated.
                    if (useTextRenderer)
                    {
                        if (!flagsDirty)
                            ResetFormat();
                    }
                    else if (stringFormat != null)
                        stringFormat.Alignment = alignment;
                }
            }
        }

        public StringAlignment LineAlignment
        {
            get { return lineAlignment; }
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
            get { return wordWrap; }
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
            get { return noPadding; }
            set
            {
                if (noPadding != value)
                {
                    noPadding = value;
                    ResetFormat();
                }
            }
        }

        public bool ShowAccelerator
        {
            get { return showAccelerator; }
            set
            {
                if (showAccelerator != value)
                {
                    showAccelerator = value;
                    ResetFormat();
                }
            }
        }

        public bool VerticalText
        {
            get { return verticalText; }
            set
            {
                if (verticalText != value)
                {
                    verticalText = value;
                    // Turning vertical text off again leaves useTextRenderer false.
                    if (value)
                        useTextRenderer = false;
                    ResetFormat();
                }
            }
        }

        internal StringFormat StringFormat
        {
            get
            {
                if (stringFormat == null)
                    CreateStringFormat();
                return stringFormat;
            }
        }

        public TextFormatFlags TextFormatFlags
        {
            get
            {
                if (flagsDirty)
                    UpdateTextFormatFlags();
                return textFormatFlags;
            }
        }

        private void CreateStringFormat()
        {
            stringFormat = new StringFormat();
            stringFormat.LineAlignment = StringAlignment.Center;
            stringFormat.FormatFlags |= StringFormatFlags.FitBlackBox;
            stringFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
            stringFormat.FormatFlags |= StringFormatFlags.LineLimit;
            if (!this.WordWrap)
                stringFormat.FormatFlags |= StringFormatFlags.NoWrap;
            stringFormat.LineAlignment = LineAlignment;
            stringFormat.Alignment = this.Alignment;
            stringFormat.Trimming = this.Trimming;

            // Otherwise HotkeyPrefix stays at its default None, which prints an ampersand as
            // written. This matches the NoPrefix flag on the TextRenderer path.
            if (showAccelerator)
                stringFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
            if (verticalText)
                stringFormat.FormatFlags |= StringFormatFlags.DirectionVertical;
            // Set StringFormat flags based on RightToLeft.
            if (rightToLeft == RightToLeft.Yes)
                stringFormat.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
        }

        private TextFormatFlags GetBaseTextFormatFlags()
        {
            // PreserveGraphicsClipping makes TextRenderer respect the clip already set on the
            // Graphics.
            TextFormatFlags flags = TextFormatFlags.PreserveGraphicsClipping;

            if (rightToLeft == RightToLeft.Yes)
                flags |= TextFormatFlags.RightToLeft;
            if (NoPadding)
                flags |= TextFormatFlags.NoPadding;

            // Without word wrap the text stays on one line. With it, the text is broken at words
            // and laid out as a TextBox would.
            if (!this.WordWrap)
                flags |= TextFormatFlags.SingleLine;
            else
            {
                flags |= TextFormatFlags.WordBreak;
                flags |= TextFormatFlags.TextBoxControl;
            }
            if (!showAccelerator)
                flags |= TextFormatFlags.NoPrefix;
            return flags;
        }

        private void UpdateTextFormatFlags()
        {
            // Starts from the base flags shared with MeasureString, then adds the alignment and
            // ellipsis flags, which only affect drawing.
            textFormatFlags = this.GetBaseTextFormatFlags();
            if (rightToLeft == RightToLeft.Yes)
                textFormatFlags |= TextFormatFlags.RightToLeft;

            if (alignment == StringAlignment.Center)
                textFormatFlags |= TextFormatFlags.HorizontalCenter;
            else if (alignment == StringAlignment.Near)
            {
                // With right-to-left text, Near means the right edge and Far the left. Default
                // adds no bits, so it means left or top. For example, RightToLeft Yes with
                // Alignment Near gives Right, and with Far gives no horizontal bit.
                if (rightToLeft == RightToLeft.Yes)
                    textFormatFlags |= TextFormatFlags.Right;
                else
                    textFormatFlags |= TextFormatFlags.Default;
            }
            else if (alignment == StringAlignment.Far)
            {
                if (rightToLeft == RightToLeft.Yes)
                    textFormatFlags |= TextFormatFlags.Default;
                else
                    textFormatFlags |= TextFormatFlags.Right;
            }
            // vertical alignment
            if (this.lineAlignment == StringAlignment.Center)
                textFormatFlags |= TextFormatFlags.VerticalCenter;
            else if (this.lineAlignment == StringAlignment.Far)
                textFormatFlags |= TextFormatFlags.Bottom;
            else
                textFormatFlags |= TextFormatFlags.Default;
            // Set flags based on Trimming
            if (this.Trimming == StringTrimming.EllipsisCharacter)
                textFormatFlags |= TextFormatFlags.EndEllipsis;
            else if (this.Trimming == StringTrimming.EllipsisWord)
                textFormatFlags |= TextFormatFlags.WordEllipsis;
            else if (this.Trimming == StringTrimming.EllipsisPath)
                textFormatFlags |= TextFormatFlags.PathEllipsis;
            // This is the only place the dirty flag is cleared, so the flags stay cached until a
            // setter or ResetFormat marks them dirty again.
            flagsDirty = false;
        }

        // Releases the StringFormat once the painter is no longer used.
        internal void Dispose()
        {
            // The drawer stays usable afterwards; the next StringFormat read builds a new one.
            this.ResetFormat();
        }

        public void ResetFormat()
        {
            if (stringFormat != null)
            {
                stringFormat.Dispose();
                stringFormat = null;
            }
            // Both caches are invalidated together: the StringFormat is rebuilt on its next read
            // and the flags on theirs.
            flagsDirty = true;
        }

        // With ClearType the GDI+ text is drawn with ClearType smoothing.
        internal bool ClearType;

        internal void DrawString(Graphics g, string s, Rectangle bounds, Font font,
            Brush b)
        {
            // The hint is set on the caller's Graphics and stays there after the call.
            if (ClearType && !useTextRenderer)
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            // TextRenderer only takes a single colour. Any other brush goes through DrawString
            // with the StringFormat, even when useTextRenderer is set.
            if (useTextRenderer && b is SolidBrush)
                TextRenderer.DrawText(g, s, font,
                    bounds, ((SolidBrush)b).Color, this.TextFormatFlags);
            else
                g.DrawString(s, font, b, bounds, this.StringFormat);
        }

        internal void DrawString(Graphics g, string s, Rectangle bounds,
            Font font, Color c)
        {
            // An empty colour draws nothing.
            if (!c.IsEmpty)
            {
                if (useTextRenderer)
                    TextRenderer.DrawText(g, s, font,
                        bounds, c, this.TextFormatFlags);
                else
                {
                    // The temporary brush is disposed right after this one call.
                    using (Brush b = new SolidBrush(c))
                        g.DrawString(s, font, b, bounds, this.StringFormat);
                }
            }
        }

        internal SizeF MeasureString(Graphics g, string s, Font font,
            int width)
        {
            if (useTextRenderer)
            {
                // Measuring uses only the base flags, without alignment or ellipsis bits. The
                // width bounds the line length, and the height of 0 sets no height limit.
                TextFormatFlags flags = this.GetBaseTextFormatFlags();
                // NoPadding is only honoured by the MeasureText overload that takes a device
                // context, so g is passed in that case.
                if (NoPadding)
                    return (SizeF)TextRenderer.MeasureText(g, s, font, new Size(width, 0), flags);
                else
                    return (SizeF)TextRenderer.MeasureText(s, font, new Size(width, 0), flags);
            }
            else
                return g.MeasureString(s, font, width, this.StringFormat);
        }
    }
}
