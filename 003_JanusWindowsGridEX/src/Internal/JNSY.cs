/*
 * Paints a group row's foreground through the base Painter and paints no background. For the
 * Outlook2003 style it first moves the foreground down by a third of its height.
 */
namespace Janus.Windows.GridEX.Internal
{
    using System.Drawing;

    internal class JNSY : Painter
    {
        internal JNSY(IRenderContext owner, DrawingStyle drawingStyle)
            : base(owner, drawingStyle)
        {
        }

        internal override void PaintBackground(Graphics g, LayoutItem item, GridEXFormatStyle style, Rectangle rect, bool selected, bool focused)
        {
        }

        internal override void PaintForeground(Graphics g, LayoutItem item, GridEXFormatStyle style, Rectangle rect, bool selected, bool focused)
        {
            GridEXRow row = item.LayoutRow.GridEXRow;
            // A null row or grid skips the shift. A height of 25 gives a margin of 7 and a height
            // of 18.
            if (row != null && row.GridEX != null &&
                row.GridEX.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003)
            {
                int margin = (int)((rect.Height - 1) * 0.33f);
                rect.Y += margin;
                rect.Height -= margin;
            }
            base.PaintForeground(g, item, style, rect, selected, focused);
        }
    }
}
