/*
 * Paint relies on the rectangle that ComputeLayout stores, so layout must run before painting.
 * CalculateFullItemWidth only sets Width and leaves the drawn area to the slot the caller passes
 * in.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
    class CommandSeparator : LayoutItem
    {
        public CommandSeparator(CommandBase command, ICommandHost owner, LayoutItem layoutItemOwner) : base(command, owner, layoutItemOwner)
        {
        }

        public override AccessibleRole AccessibleRole
        {
            get
            {
                // Command may be null. A role set explicitly on the command overrides the
                // separator role.
                if (this.Command != null && this.Command.AccessibleRole != AccessibleRole.Default)
                    return this.Command.AccessibleRole;

                return AccessibleRole.Separator;
            }
        }

        public override CommandType CommandType
        {
            get { return CommandType.Separator; }
        }
        public override void CalculateFullItemWidth(Graphics g, RibbonTextRenderer textRenderer, Font font)
        {
            // Padding.Vertical is Top plus Bottom. If it is 2, the newer style gets 2*2+5 = 9 and
            // the other style gets 8. The extra pixel makes room for three lines instead of two.
            if (this.VisualStyle == VisualStyle.Office2010)
                this.Width = base.PopupItemMargin.Vertical * 2 + 5;
            else
                this.Width = base.PopupItemMargin.Vertical * 2 + 4;
        }


        public override void ComputeLayout(Graphics g, RibbonTextRenderer textRenderer, int left, int top, int width, int itemHeight)
        {
            // The width passed in is used as given, not the Width computed earlier, so the divider
            // is centred in whatever slot the parent assigns.
            areaBounds = new Rectangle(left, top, width, itemHeight);
        }

        public override void Paint(Graphics g, RibbonTextRenderer textRenderer, RibbonColors colorScheme, Font font, Color foreColor, Rectangle clipRectangle)
        {
            if (this.VisualStyle == VisualStyle.Office2010)
            {
                var r = areaBounds;
                // Shrinks the area by 3 pixels on each side and 5 on top and bottom. A 9x40
                // rectangle at the origin becomes x 3, y 5, height 30, so lines are drawn at x 3
                // to 5 and y 5 to 34.
                r.Inflate(-3, -5);
                Blend blend = new Blend(3);
                blend.Positions = new float[] { 0, 0.5f, 1 };
                blend.Factors = new float[] { 0, 1, 0 };
                // The gradient spans the full rectangle rather than r. Factors 0, 1, 0 make the
                // light colour peak at mid-height and fade to dark at both ends.
                LinearGradientBrush brush = new LinearGradientBrush(areaBounds, colorScheme.SeparatorDark, colorScheme.SeparatorLight, LinearGradientMode.Vertical);
                brush.Blend = blend;
                Pen p = new Pen(brush);
                g.DrawLine(p, r.X + 1, r.Y, r.X + 1, r.Bottom - 1);

                LinearGradientBrush br = new LinearGradientBrush(areaBounds, colorScheme.SeparatorShadowDark, colorScheme.SeparatorShadowLight, LinearGradientMode.Vertical);
                blend = new Blend(3);
                blend.Positions = new float[] { 0, 0.5f, 1 };
                // The shadow stays near its dark colour through the top half and reaches the light
                // colour only at the bottom.
                blend.Factors = new float[] { 0, 0.1f, 1 };
                br.Blend = blend;
                Pen pp = new Pen(br);
                g.DrawLine(pp, r.X, r.Y, r.X, r.Bottom - 1);
                g.DrawLine(pp, r.X + 2, r.Y, r.X + 2, r.Bottom - 1);
                pp.Dispose();
                p.Dispose();
                brush.Dispose();
                br.Dispose();
            }
            else
            {
                // With X 0 and Width 8, x is 3. The white line goes at x 3 and the dark line at x
                // 4.
                var x = areaBounds.X + (areaBounds.Width - 2) / 2;
                var y = areaBounds.Y + 6;
                using (var p = new Pen(Color.FromArgb(200, Color.White)))
                {
                    g.DrawLine(p, x, y, x, areaBounds.Bottom - 7);
                    // Moves one column right, so the dark line sits beside the translucent white
                    // one.
                    x++;
                }
                using (var p = new Pen(colorScheme.SeparatorDark))
                    g.DrawLine(p, x, y, x, areaBounds.Bottom - 7);
            }
        }
    }
}
