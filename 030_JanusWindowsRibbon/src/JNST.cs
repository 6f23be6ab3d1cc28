/*
 * Draws and measures text either through GDI+ (Graphics.DrawString with a StringFormat) or through
 * GDI via TextRenderer with TextFormatFlags, chosen by UseTextRenderer. Options such as alignment,
 * trimming, wrapping, ellipsis, mnemonic prefix, vertical text and right-to-left are stored once
 * and turned into both forms on demand. The StringFormat is built lazily when read, and the flags
 * are recomputed when stale. Changing an option calls SetFormatDirty, which discards the format
 * and marks the flags stale. Settings persist between calls, so callers that change an alignment
 * for one draw must set it back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
    internal class JNST
    {
        /// <summary>
        /// When true, text goes through TextRenderer. Setting NoWrapping to true turns it off.
        /// </summary>
        internal bool UseTextRenderer = false;
        /// <summary>
        /// Governs only the TextFormatFlags and is cleared only by UpdateFlags. The StringFormat is
        /// rebuilt whenever it is null, whatever this flag holds.
        /// </summary>
        private bool stringFormatDirty = true;

        private StringTrimming stringTrimming;
        /// <summary>
        /// Assigning this public field directly does not mark the format stale; going through
        /// RightToLeftText does.
        /// </summary>
        public RightToLeft RightToLeft = RightToLeft.No;
        private StringAlignment horizontalAlignment;
        private StringAlignment verticalAlignment;
        private bool wordWrap = false;
        private bool autoEllipsis = false;
        private bool useMnemonic = true;
        private bool showAsVertical = false;

        // Internal members
        private StringFormat stringFormat = null;
        private TextFormatFlags flags;
        /// <summary>
        /// A plain field. When false, the base flags start from NoClipping instead of
        /// PreserveGraphicsClipping, and changing it does not mark the flags stale.
        /// </summary>
        internal bool clip = true;


        /// <summary>
        /// Defaults are centred both ways, no trimming, single line and no ellipsis. Mnemonics are
        /// off here, overriding the field initializer, so NoPrefix starts as true.
        /// </summary>
        internal JNST(bool useTextRenderer)
        {
            this.UseTextRenderer = useTextRenderer;
            this.stringFormatDirty = true;
            this.RightToLeft = RightToLeft.No;
            this.wordWrap = false;
            this.horizontalAlignment = StringAlignment.Center;
            this.verticalAlignment = StringAlignment.Center;
            this.stringTrimming = StringTrimming.None;
            this.autoEllipsis = false;
            this.useMnemonic = false;
        }
        
        public StringTrimming StringTrimming
        {
            get { return this.stringTrimming; }
            set
            {
                if (this.stringTrimming != value)
                {
                    this.stringTrimming = value;
                    this.SetFormatDirty();
                }
            }
        }
        public RightToLeft RightToLeftText
        {
            get { return this.RightToLeft; }
            set
            {
                if (this.RightToLeft != value)
                {
                    this.RightToLeft = value;
                    this.SetFormatDirty();
                }
            }
        }
        /// <summary>
        /// In TextRenderer mode the change marks the flags stale, doing nothing extra if they are
        /// already stale. In GDI+ mode an existing StringFormat is patched in place instead of
        /// being discarded.
        /// </summary>
        public StringAlignment HorizontalAlignment
        {
            get { return this.horizontalAlignment; }
            set
            {
                if (this.horizontalAlignment != value)
                {
                    this.horizontalAlignment = value;

                    if (this.UseTextRenderer)
                    {
                        if (!this.stringFormatDirty)
                            this.SetFormatDirty();
                    }
                    else
                        if (this.stringFormat != null)
                            this.stringFormat.Alignment = horizontalAlignment;
                }
            }
        }
        public StringAlignment VerticalAlignment
        {
            get { return this.verticalAlignment; }
            set
            {
                if (this.verticalAlignment != value)
                {
                    this.verticalAlignment = value;
                    this.SetFormatDirty();
                }
            }
        }
        public bool WordWrap
        {
            get
            {
                return this.wordWrap;
            }
            set
            {
                if (this.wordWrap != value)
                {
                    this.wordWrap = value;

                    this.SetFormatDirty();
                }
            }
        }

        public bool AutoEllipsis
        {
            get
            {
                return this.autoEllipsis;
            }
            set
            {
                if (this.autoEllipsis != value)
                {
                    this.autoEllipsis = value;

                    this.SetFormatDirty();
                }
            }
        }

        /// <summary>
        /// Stored inverted: a change happens only when useMnemonic equals the new value. Example:
        /// with useMnemonic false (NoPrefix true), setting NoPrefix to false makes useMnemonic
        /// true.
        /// </summary>
        public bool NoPrefix
        {
            get
            {
                return !this.useMnemonic;
            }
            set
            {
                if (this.useMnemonic == value)
                {
                    this.useMnemonic = !value;

                    this.SetFormatDirty();
                }
            }
        }

        /// <summary>
        /// Backs showAsVertical, which adds DirectionVertical to the StringFormat. Turning it on
        /// also switches UseTextRenderer off, and turning it off again does not switch it back on.
        /// </summary>
        public bool NoWrapping
        {
            get
            {
                return this.showAsVertical;
            }
            set
            {
                if (this.showAsVertical != value)
                {
                    this.showAsVertical = value;
                    if (value)
                        this.UseTextRenderer = false;
                    this.SetFormatDirty();
                }
            }
        }

        /// <summary>
        /// Created on first read and recreated after SetFormatDirty has disposed it, so it always
        /// reflects the current options.
        /// </summary>
        internal StringFormat StringFormat
        {
            get
            {
                if (this.stringFormat == null)
                    this.CreateStringFormat();
                return stringFormat;
            }
        }

        /// <summary>
        /// Recomputed only while the dirty flag is set.
        /// </summary>
        public TextFormatFlags Flags
        {
            get
            {
                if (stringFormatDirty)
                    this.UpdateFlags();
                return this.flags;
            }
        }

        /// <summary>
        /// FitBlackBox, MeasureTrailingSpaces, NoClip and LineLimit are always set. NoWrap is added
        /// unless WordWrap is on, and the hotkey prefix is shown only when mnemonics are on.
        /// AutoEllipsis has no effect on this format.
        /// </summary>
        private void CreateStringFormat()
        {
            this.stringFormat = new StringFormat();
            this.stringFormat.FormatFlags |= StringFormatFlags.FitBlackBox;
            this.stringFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
            this.stringFormat.FormatFlags |= StringFormatFlags.NoClip;
            this.stringFormat.FormatFlags |= StringFormatFlags.LineLimit;
            this.stringFormat.LineAlignment = this.VerticalAlignment;
            this.stringFormat.Alignment = this.HorizontalAlignment;
            this.stringFormat.Trimming = this.StringTrimming;
            if (!this.WordWrap)
                this.stringFormat.FormatFlags |= StringFormatFlags.NoWrap;
            if (this.useMnemonic == true)
                this.stringFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
            if (this.showAsVertical)
                this.stringFormat.FormatFlags |= StringFormatFlags.DirectionVertical;
            if (this.RightToLeft == RightToLeft.Yes)
                this.stringFormat.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
        }

        /// <summary>
        /// Flags shared by drawing and measuring, with no alignment or trimming. Single-line unless
        /// WordWrap is on, in which case word breaking is used without breaking full-width
        /// characters. NoPadding is added with AutoEllipsis, and NoPrefix is added when mnemonics
        /// are off.
        /// </summary>
        private TextFormatFlags GetBaseFormateFlags()
        {
            TextFormatFlags baseFlags = TextFormatFlags.PreserveGraphicsClipping;
            if (!this.clip)
                baseFlags = TextFormatFlags.NoClipping;

            if (this.RightToLeft == RightToLeft.Yes)
                baseFlags |= TextFormatFlags.RightToLeft;

            if (this.AutoEllipsis)
                baseFlags |= TextFormatFlags.NoPadding;

            if (!this.WordWrap)
                baseFlags |= TextFormatFlags.SingleLine;
            else
            {
                baseFlags |= TextFormatFlags.WordBreak;
                baseFlags |= TextFormatFlags.NoFullWidthCharacterBreak;
            }

            if (!this.useMnemonic)
                baseFlags |= TextFormatFlags.NoPrefix;

            return baseFlags;
        }

        /// <summary>
        /// Adds alignment and trimming to the base flags and clears the dirty flag. Under
        /// right-to-left, horizontal Near maps to Right and Far maps to Default, so Near always
        /// means the reading start. Vertical Near falls to Default, the top.
        /// </summary>
        private void UpdateFlags()
        {
            this.flags = this.GetBaseFormateFlags();

            // Setup horizontal flags...
            if (this.horizontalAlignment == StringAlignment.Center)
            {
                this.flags |= TextFormatFlags.HorizontalCenter;
            }
            else if (this.horizontalAlignment == StringAlignment.Near)
            {
                if (this.RightToLeft == RightToLeft.Yes)
                    this.flags |= TextFormatFlags.Right;
                else
                    this.flags |= TextFormatFlags.Default;
            }
            else if (this.horizontalAlignment == StringAlignment.Far)
            {
                if (this.RightToLeft == RightToLeft.Yes)
                    this.flags |= TextFormatFlags.Default;
                else
                    this.flags |= TextFormatFlags.Right;
            }

            // Setup vertical flags...
            if (this.verticalAlignment == StringAlignment.Center)
            {
                this.flags |= TextFormatFlags.VerticalCenter;
            }
            else if (this.verticalAlignment == StringAlignment.Far)
            {
                this.flags |= TextFormatFlags.Bottom;
            }
            else
            {
                this.flags |= TextFormatFlags.Default;
            }

            // Setup trimimng...
            if (this.StringTrimming == StringTrimming.EllipsisCharacter)
            {
                this.flags |= TextFormatFlags.EndEllipsis;
            }
            else if (this.StringTrimming == StringTrimming.EllipsisWord)
            {
                this.flags |= TextFormatFlags.WordEllipsis;
            }
            else if (this.StringTrimming == StringTrimming.EllipsisPath)
            {
                this.flags |= TextFormatFlags.PathEllipsis;
            }

            this.stringFormatDirty = false;
        }

 

        /// <summary>
        /// Disposes the cached StringFormat and marks the flags stale, so both forms are rebuilt
        /// from the current options on next use.
        /// </summary>
        public void SetFormatDirty()
        {
            if (this.stringFormat != null)
            {
                this.stringFormat.Dispose();
                this.stringFormat = null;
            }
            this.stringFormatDirty = true;
        }

        /// <summary>
        /// The style's adjusted font is used for this one draw and the style is reset afterwards.
        /// GetColor chooses between the normal and disabled colours using isEnabled.
        /// </summary>
        internal void DrawString(Graphics g, string text, Rectangle rect, RibbonForegroundStyle foreStyle,  Font font, Color normalColor, Color disabledColor,bool isEnabled)
        {
            Font newFont = foreStyle.AdjustFont(font);
            this.DrawString(g,
                text,
                rect,
                newFont,
                foreStyle.GetColor(normalColor, disabledColor, isEnabled));
            foreStyle.Reset();
        }

        /// <summary>
        /// TextRenderer takes only a colour, so a brush that is not a SolidBrush is drawn through
        /// GDI+ even when UseTextRenderer is on.
        /// </summary>
        internal void DrawString(Graphics g, string text, Rectangle rect, Font font, Brush color)
        {
            if (this.UseTextRenderer && (color is SolidBrush))
            {
                TextRenderer.DrawText(g,
                    text, font,
                    rect, ((SolidBrush)color).Color,
                    this.Flags);
            }
            else
            {
                g.DrawString(
                    text, font,
                    color, rect,
                    this.StringFormat);
            }
        }

        /// <summary>
        /// An empty colour draws nothing at all.
        /// </summary>
        internal void DrawString(Graphics g, string text, Rectangle rect, Font font, Color color)
        {
            if ( !color.IsEmpty)
            {
                if (this.UseTextRenderer)
                {
                    TextRenderer.DrawText(g, text, font, rect, color, this.Flags);
                }
                else
                {
                    using (Brush b = new SolidBrush(color))
                    {
                        g.DrawString(
                            text, font,
                            b, rect,
                            this.StringFormat);
                    }
                }
                
            }
        }

        /// <summary>
        /// foreStyle may be null, in which case the font is used unchanged and no reset is done.
        /// </summary>
        internal SizeF MeasureString(Graphics g, string text, RibbonForegroundStyle foreStyle, Font font,int maxWidth, int maxHeight)
        {
            Font newFont = font;
            if (foreStyle != null)
            {
                newFont = foreStyle.AdjustFont(font);
            }
            SizeF size = this.MeasureString(g, text,newFont, maxWidth, maxHeight);
            if (foreStyle != null)
                foreStyle.Reset();
            return size;
        }

        /// <summary>
        /// The TextRenderer path starts from the base flags and adds ellipsis flags only when
        /// maxWidth is positive and trimming is set. It uses the Graphics-based overload only with
        /// AutoEllipsis and a non-null Graphics. The GDI+ path needs a Graphics and widens the
        /// result by 1 px.
        /// </summary>
        internal SizeF MeasureString(Graphics g, string text, Font font, int maxWidth, int maxHeight)
        {
            if (this.UseTextRenderer)
            {
                TextFormatFlags actualFlags = GetBaseFormateFlags();


                if (maxWidth > 0 && this.StringTrimming != StringTrimming.None)
                {
                   
                    if (this.StringTrimming == StringTrimming.EllipsisCharacter)
                    {
                        actualFlags |= TextFormatFlags.EndEllipsis;
                    }
                    else if (this.StringTrimming == StringTrimming.EllipsisWord)
                    {
                        actualFlags |= TextFormatFlags.WordEllipsis;
                    }
                    else if (this.StringTrimming == StringTrimming.EllipsisPath)
                    {
                        actualFlags |= TextFormatFlags.PathEllipsis;
                    }
                }

                if (this.AutoEllipsis && g != null)
                    return TextRenderer.MeasureText(g, text, font, 
                        new Size(maxWidth, maxHeight), actualFlags);

                return TextRenderer.MeasureText(text, font,
                    new Size(maxWidth, maxHeight), actualFlags);
            }
            else
            {
                SizeF size = g.MeasureString(text,
                    font,
                    new SizeF(maxWidth, maxHeight), this.StringFormat);
                return new SizeF(size.Width+1, size.Height);
            }
        }
    }
}
