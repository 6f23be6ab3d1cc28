/*
 * Provides a small button item that draws the MinimizeRibbonDown glyph centered over an optional
 * hot or pushed background. It repaints only its own bounds on the parent control. Its Hot setter
 * asks the ribbon of the owning JNSAP group's tab to highlight this item, or to clear the
 * highlight.
 */
using System.Drawing;
using System.Drawing.Design;

namespace Janus.Windows.Ribbon
{
    internal class JNSAO : JNSI
    {
        public JNSAO(JNSC owner, JNSI layoutItemOwner)
            : base(null, owner, layoutItemOwner)
        {
        }

        public override void Invalidate()
        {
            // Invalidates only this item's rectangle, and does nothing when there is no context
            // command or parent control.
            if (this.ContextCommand != null && this.ContextCommand.ParentControl != null)
                this.ContextCommand.ParentControl.Invalidate(this.Bounds);
        }

        public override void Paint(Graphics g, JNST textRenderer, JNSAT colorScheme, Font font, Color foreColor, Rectangle clipRectangle)
        {
            if (this.Hot || this.Active)
            {
                // Background
                if (this.Pushed)
                    JNSAH.DrawButtonStylePushedBackground(g, this.Bounds, colorScheme, true);
                else
                    JNSAH.DrawButtonStyleBackground(g, this.Bounds, colorScheme, true);
            }
            // Image
            Image img = JNSBH.GetImage(JNSBV.MinimizeRibbonDown);
            if (img != null)
            {
                // The glyph is centered with one extra pixel to the right. For example, a
                // 15-pixel-wide item and a 9-pixel glyph give an x offset of (15 - 9) / 2 + 1 = 4.
                Rectangle r = new Rectangle(this.Bounds.X + ((this.Bounds.Width - img.Size.Width) / 2) + 1, this.Bounds.Y + ((this.Bounds.Height - img.Size.Height) / 2), img.Size.Width, img.Size.Height);
                JNSBH.DrawImage(g, img, r, colorScheme.GlyphColor);
            }
        }

        public override Point GetKeyTipLocation(Graphics g, JNST textRenderer, Font font, string keyTip)
        {
            int keyWidth = (int)textRenderer.MeasureString(g, keyTip, font, 0, 0).Width;
            int oLeft = this.Bounds.X + (this.Bounds.Width - keyWidth) / 2;
            // The key tip sits 2 pixels below the item. The point is returned in item coordinates,
            // without conversion to screen coordinates.
            int oTop = this.Bounds.Bottom + 2;
            return new Point(oLeft, oTop);
        }

        public override bool Hot
        {
            get
            {
                return base.Hot;
            }
            set
            {
                // Work happens only on a real change, so setting the same value twice does not
                // re-highlight.
                if (value != base.Hot)
                {
                    base.Hot = value;
                    // When the owner is not a JNSAP or its tab has no ribbon, only the base hot
                    // state changes.
                    JNSAP group = this.Owner as JNSAP;
                    if (group != null && group.Tab.Ribbon != null)
                    {
                        if (value)
                        {
                            // The current highlight is cleared before this item is highlighted.
                            group.Tab.Ribbon.Highlight(null);
                            group.Tab.Ribbon.Highlight(this);
                        }
                        else
                        {
                            group.Tab.Ribbon.Highlight(null);
                        }
                    }
                }
            }
        }
    }
}
