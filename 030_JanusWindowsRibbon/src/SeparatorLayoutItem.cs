/*
 * Reports a fixed width regardless of text or font, keeps whatever rectangle the layout pass
 * assigns, and later paints two adjacent one-pixel vertical lines centred in that rectangle. Paint
 * reads the Bounds set by ComputeLayout, so layout must run before painting.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;

namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// Specifies a layout item that is a Separator
    /// </summary>
    internal class SeparatorLayoutItem : LayoutItem
    {
        /// <exclude/>
        public SeparatorLayoutItem(CommandBase command, ICommandHost owner, LayoutItem layoutItemOwner)
            : base(command, owner, layoutItemOwner)
        {
        }
        /// <exclude/>
        public override CommandType CommandType
        {
            get
            {
                return CommandType.Separator;
            }
        }

        /// <exclude/>
        public override void CalculateFullItemWidth(Graphics g, RibbonTextRenderer textRenderer, Font font)
        {
            Width = 8;
        }

        /// <exclude/>
        public override void ComputeLayout(Graphics g, RibbonTextRenderer textRenderer, int left, int top, int width, int itemHeight)
        {
            // The given width is kept as is, not clamped to the fixed width.
            areaBounds = new Rectangle(left, top, width, itemHeight);
        }

        /// <exclude/>
        public override void Paint(Graphics g, RibbonTextRenderer textRenderer, RibbonColors colorScheme, Font font, Color foreColor, Rectangle clipRectangle)
        {
            // Centres the two-pixel pair, e.g. X=10, Width=8 gives x=13, so the lines fall at 13
            // and 14.
            int x = areaBounds.X + (areaBounds.Width - 2) / 2;
            // With Y=0 and height 24, lines run from 6 down to 17 (Bottom 24 minus 7).
            int top = areaBounds.Y + 6;

            // Paints the highlight.
            using (Pen penHighlight = new Pen(Color.FromArgb(200, Color.White)))
            {
                g.DrawLine(penHighlight, x, top, x, areaBounds.Bottom - 7);
                // Shifts one pixel so the shadow sits directly right of the highlight.
                x++;
            }

            // Paints the shadow.
            using (Pen penShadow = new Pen(colorScheme.SeparatorShadow))
            {
                g.DrawLine(penShadow, x, top, x, areaBounds.Bottom - 7);
            }
        }
    }
}
