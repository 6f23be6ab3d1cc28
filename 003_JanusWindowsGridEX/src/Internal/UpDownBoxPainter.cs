/*
 * Paints spin boxes by changing only the background step of CellButtonPainterBase; borders and
 * arrows come from the base class. In Office style, single spin buttons are filled only while hot
 * or pressed, and the shared background is always filled. With themes on, spin buttons are drawn
 * here in full and the shared background is skipped.
 */
namespace Janus.Windows.GridEX.Internal
{
    using System.Drawing;
    using Janus.Windows.Common;

    internal class UpDownBoxPainter : CellButtonPainterBase
    {
        internal UpDownBoxPainter(IRenderContext owner, DrawingStyle drawingStyle)
            : base(owner, drawingStyle)
        {
        }

        internal override void PaintBackground(Graphics g, LayoutItem item, GridEXFormatStyle style, Rectangle rect, bool selected, bool focused)
        {
            if (ds.IsOfficeStyle)
            {
                // Returning here skips the base fill, so resting buttons show only the shared
                // background.
                if (item.ItemType != LayoutItemType.CellUpDownBackground &&
                    !item.Hot && !item.Pressed)
                    return;
            }
            else if (ds.UseThemes)
            {
                switch (item.ItemType)
                {
                    case LayoutItemType.CellUpDownBackground:
                        return;
                    case LayoutItemType.CellDownButton:
                        // When JNSCK.cmz() returns true, an arrow is drawn over the button with
                        // the full width as arrow space: direction 1 for down, -1 for up, in
                        // GrayText when disabled.
                        if (JNSCK.cmz())
                        {
                            VistaButtonPainter.a(g, rect, owner.RightToLeft, !item.Disabled, item.Pressed, item.Hot, false);
                            ControlStyle.DrawArrow(g, rect.Width, rect, 1, (item.Disabled) ? SystemPens.GrayText : SystemPens.ControlText);
                        }
                        else
                            JNSFC.DrawSpinDown(g, rect, item.Hot, item.Pressed, !item.Disabled);
                        return;
                    case LayoutItemType.CellUpButton:
                        if (JNSCK.cmz())
                        {
                            VistaButtonPainter.a(g, rect, owner.RightToLeft, !item.Disabled, item.Pressed, item.Hot, false);
                            ControlStyle.DrawArrow(g, rect.Width, rect, -1, (item.Disabled) ? SystemPens.GrayText : SystemPens.ControlText);
                        }
                        else
                            JNSFC.DrawSpinUp(g, rect, item.Hot, item.Pressed, !item.Disabled);
                        return;    
                }
            }
            
            // Classic drawing, Office hot or pressed buttons and the shared background, and themed
            // types with no case above all use the base fill.
            base.PaintBackground(g, item, style, rect, selected, focused);
        }
    }
}
