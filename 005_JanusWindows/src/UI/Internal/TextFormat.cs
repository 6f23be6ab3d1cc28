using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.Internal
{
    /// <summary>
    /// Text format shared by the bars, menus, buttons and panels: it measures and draws a caption
    /// either through GDI (TextRenderer) or through GDI+ (a StringFormat), with the alignment,
    /// wrapping, mnemonic, direction and trimming set on it.
    /// </summary>
    internal class TextFormat : IDisposable
    {
        private readonly bool useGdi;
        private StringFormat format;
        private bool wordWrap = true;
        private bool showMnemonic;
        private RightToLeft rightToLeft = RightToLeft.No;

        internal TextFormat(bool useGdi)
        {
            this.useGdi = useGdi;
            this.format = new StringFormat();
            this.format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
        }

        // Horizontal alignment of the text.
        internal void a(StringAlignment alignment) { this.format.Alignment = alignment; }
        // Vertical alignment of the text.
        internal void b(StringAlignment alignment) { this.format.LineAlignment = alignment; }

        internal void a(bool wrap)
        {
            this.wordWrap = wrap;
            this.SetFlag(StringFormatFlags.NoWrap, !wrap);
        }

        // Shows the '&' mnemonics as underlines.
        internal void c(bool show)
        {
            this.showMnemonic = show;
            this.format.HotkeyPrefix = show ? System.Drawing.Text.HotkeyPrefix.Show : System.Drawing.Text.HotkeyPrefix.None;
        }

        // Writes the text top to bottom.
        internal void d(bool vertical) { this.SetFlag(StringFormatFlags.DirectionVertical, vertical); }

        internal void a(RightToLeft value)
        {
            this.rightToLeft = value;
            this.SetFlag(StringFormatFlags.DirectionRightToLeft, value == RightToLeft.Yes);
        }

        internal void a(StringTrimming trimming) { this.format.Trimming = trimming; }

        internal StringFormat a() { return this.format; }

        internal SizeF a(Graphics g, string text, Font font, int width)
        {
            if (text == null) text = string.Empty;
            if (this.useGdi)
            {
                Size proposed = width > 0 ? new Size(width, int.MaxValue) : new Size(int.MaxValue, int.MaxValue);
                Size size = TextRenderer.MeasureText(g, text, font, proposed, this.GetFlags() & ~(TextFormatFlags.VerticalCenter | TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter | TextFormatFlags.Right));
                if ((this.format.FormatFlags & StringFormatFlags.DirectionVertical) != 0)
                {
                    return new SizeF(size.Height, size.Width);
                }
                return size;
            }
            return g.MeasureString(text, font, width > 0 ? width : int.MaxValue, this.format);
        }

        internal void a(Graphics g, string text, Rectangle bounds, Font font, Color color)
        {
            if (string.IsNullOrEmpty(text) || color.IsEmpty) return;
            if (this.useGdi && (this.format.FormatFlags & StringFormatFlags.DirectionVertical) == 0)
            {
                TextRenderer.DrawText(g, text, font, bounds, color, this.GetFlags());
                return;
            }
            using (SolidBrush brush = new SolidBrush(color))
            {
                g.DrawString(text, font, brush, bounds, this.format);
            }
        }

        internal void a(Graphics g, string text, Rectangle bounds, Font font, Brush brush)
        {
            if (string.IsNullOrEmpty(text) || brush == null) return;
            SolidBrush solid = brush as SolidBrush;
            if (solid != null)
            {
                this.a(g, text, bounds, font, solid.Color);
                return;
            }
            g.DrawString(text, font, brush, bounds, this.format);
        }

        // Releases the StringFormat.
        internal void cyt()
        {
            this.Dispose();
        }

        internal void dcw()
        {
            this.Dispose();
        }

        public void Dispose()
        {
            if (this.format != null)
            {
                this.format.Dispose();
                this.format = null;
            }
        }

        // The same members under the names the text box, progress bar and tab panels call.
        internal StringAlignment Align { get { return this.format.Alignment; } set { this.a(value); } }
        internal StringAlignment StringAlignment { get { return this.format.Alignment; } set { this.a(value); } }
        internal StringAlignment LineAlign { get { return this.format.LineAlignment; } set { this.b(value); } }
        internal StringAlignment LineAlignment { get { return this.format.LineAlignment; } set { this.b(value); } }
        internal bool NoWrap { get { return !this.wordWrap; } set { this.a(!value); } }
        internal bool Anchored { get { return this.wordWrap; } set { this.a(value); } }
        internal RightToLeft RightToLeft { get { return this.rightToLeft; } set { this.a(value); } }
        internal void CUNQ(StringAlignment alignment) { this.a(alignment); }
        internal void LXS(bool wrap) { this.a(wrap); }
        internal void LXS1(bool vertical) { this.d(vertical); }
        internal SizeF LXLI2(Graphics g, string text, Font font, int width) { return this.a(g, text, font, width); }
        internal SizeF Measure(Graphics g, string text, Font font, int width) { return this.a(g, text, font, width); }
        internal void Draw(Graphics g, string text, Rectangle bounds, Font font, Color color) { this.a(g, text, bounds, font, color); }
        internal void AdjustText(Graphics g, string text, Rectangle bounds, Font font, Color color) { this.a(g, text, bounds, font, color); }
        internal void LXKhB() { this.Dispose(); }
        internal void ResetText() { this.Dispose(); }

        private void SetFlag(StringFormatFlags flag, bool on)
        {
            if (on) this.format.FormatFlags |= flag;
            else this.format.FormatFlags &= ~flag;
        }

        private TextFormatFlags GetFlags()
        {
            TextFormatFlags flags = TextFormatFlags.NoPadding;
            switch (this.format.Alignment)
            {
                case StringAlignment.Center: flags |= TextFormatFlags.HorizontalCenter; break;
                case StringAlignment.Far: flags |= TextFormatFlags.Right; break;
            }
            switch (this.format.LineAlignment)
            {
                case StringAlignment.Center: flags |= TextFormatFlags.VerticalCenter; break;
                case StringAlignment.Far: flags |= TextFormatFlags.Bottom; break;
            }
            flags |= this.wordWrap ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine;
            if (!this.showMnemonic) flags |= TextFormatFlags.NoPrefix;
            if (this.rightToLeft == RightToLeft.Yes) flags |= TextFormatFlags.RightToLeft;
            switch (this.format.Trimming)
            {
                case StringTrimming.EllipsisCharacter: flags |= TextFormatFlags.EndEllipsis; break;
                case StringTrimming.EllipsisWord: flags |= TextFormatFlags.WordEllipsis; break;
                case StringTrimming.EllipsisPath: flags |= TextFormatFlags.PathEllipsis; break;
            }
            return flags;
        }
    }
}
