/*
 * Measures, lays out and paints a row that is either a titled header or a plain separator line,
 * for a gallery item or separator command. The constructor takes the title and foreground style
 * from the command, and the height, width and paint methods all branch on whether that title is
 * empty. A non-empty title gets a text-sized row with a fill and a bottom border, while an empty
 * one gets a thin line.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;

namespace Janus.Windows.Ribbon
{
    internal class JNSAE : JNSI
    {
        private string title;
        private RibbonForegroundStyle foregroundStyle;
        internal bool vd;

        public JNSAE(CommandBase command, JNSC owner)
            : base(command, owner, null)
        {
            // A command that is neither of these kinds keeps an empty title, so it is drawn as a
            // plain line.
            if (command is GalleryItem)
            {
                this.title = ((GalleryItem)command).Text;
                this.foregroundStyle = ((GalleryItem)command).ForegroundStyle;
            }
            else if (command is SeparatorCommand)
            {
                this.title = ((SeparatorCommand)command).Title;
                this.foregroundStyle = ((SeparatorCommand)command).ForegroundStyle;
            }
            else
                this.title = ("");
        }
        public string a()
        {
            return this.title;
        }
        /// <summary>
        /// A titled row is the font height plus 6, so a 13-pixel font gives 19; an untitled row is
        /// 2.
        /// </summary>
        public int a(Font g)
        {
            if (this.title.Length > 0)
                return g.Height + 6;
            else
                return 2;
        }
        public override void CalculateFullItemWidth(Graphics g, JNST textRenderer, Font font)
        {
            if (this.title.Length > 0)
            {
                // Measured text width plus 1, then 17 more, so a 60-pixel title yields 78.
                this.mj = (int)textRenderer.a(g, this.title, this.foregroundStyle, font, 0, 0).Width + 1;
                this.mj += 17;
            }
            else
                this.mj = 4;
        }
        public override void ComputeLayout(Graphics g, JNST textRenderer, int left, int top, int width, int itemHeight)
        {
            // The text rectangle is inset 10 pixels from the row's left edge.
            this.me = new System.Drawing.Rectangle(left, top, width, itemHeight);
            ((JNSH)this).b = new Rectangle(left + 10, top, width - 10, itemHeight);
        }
        public override void Paint(Graphics g, JNST textRenderer, JNSAT colorScheme, Font font, Color foreColor, Rectangle clipRectangle)
        {
            Pen borderPen = new Pen(colorScheme.o);
            if (this.title.Length > 0)
            {
                System.Drawing.Rectangle recDraw = me;

                if (!this.vd)
                {
                    using (Brush b = new SolidBrush(colorScheme.p))
                    {
                        g.FillRectangle(b, recDraw);
                    }
                }
                // The vertical alignment is saved here and restored after drawing, so later text
                // drawn by the same renderer keeps its earlier setting.
                StringAlignment oldVertical = textRenderer.a();
                textRenderer.b(StringAlignment.Center);
                textRenderer.a(StringAlignment.Near);
                textRenderer.a(g, this.title, ((JNSH)this).b, this.foregroundStyle, font, foreColor, colorScheme.ei, true);
                textRenderer.a(oldVertical);
                g.DrawLine(borderPen, this.me.Left, this.me.Bottom - 1, this.me.Right - 1, this.me.Bottom - 1);
            }
            else
            {
                int left = this.me.Left;

                // When vd is false the line starts past the small image width plus 16 pixels; when
                // true it spans the full row and gets a white line just beneath it.
                if (!this.vd)
                {
                    left = left + ((JNSI)this).a().SmallImageSize.Width + 16;
                }
                g.DrawLine(borderPen, left, this.me.Top, this.me.Right - 1, this.me.Top);

                if (this.vd)
                {
                    g.DrawLine(System.Drawing.Pens.White, left, this.me.Top + 1, this.me.Right - 1, this.me.Top + 1);
                }
            }
            borderPen.Dispose();

        }

        public override CommandType CommandType
        {
            get
            {
                return CommandType.Separator;
            }
        }

    }
}
