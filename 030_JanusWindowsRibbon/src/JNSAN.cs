/*
 * Provides a 13-pixel-wide button on the qaxToolbar that draws two dashed rectangles side by side.
 * A left mouse press or a JNSR DropDown call opens a JNSCY popup listing the commands returned by
 * the toolbar's GetMdiCommands. Invalidation and key-tip placement go through the toolbar, and the
 * key-tip point is converted to screen coordinates.
 */
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

namespace Janus.Windows.Ribbon
{
    internal class JNSAN : JNSI, JNSR
    {
        JNSCO qaxToolbar;
        Ribbon ribbon;

        public JNSAN(Ribbon ribbon, JNSCO qaBarOwner)
            : base(null, ribbon, null)
        {
            this.ribbon = ribbon;
            this.qaxToolbar = qaBarOwner;
        }

        public override void Invalidate()
        {
            // Repaints the whole owning toolbar rather than only this item's bounds.
            if (qaxToolbar != null)
                qaxToolbar.Invalidate();
        }

        public override void CalculateFullItemWidth(Graphics g, JNST textRenderer, Font font)
        {
            // The width is fixed and does not depend on text or images.
            this.fullItemWidth = 13;
        }

        public override void ComputeLayout(Graphics g, JNST textRenderer, int left, int top, int width, int itemHeight)
        {
            this.Bounds = new Rectangle(left, top, width, itemHeight);
        }

        public override void Paint(Graphics g, JNST textRenderer, JNSAT colorScheme, Font font, Color foreColor, Rectangle clipRectangle)
        {
            if (this.Hot || this.Active)
            {
                // Background
                if (this.Selected || this.Pushed)
                    JNSAH.DrawButtonStyleHotSelectedBackground(g, this.Bounds, colorScheme, true);
                else
                    JNSAH.DrawButtonStyleBackground(g, this.Bounds, colorScheme, true);
            }
            else if (this.Selected)
            {
                // Selected background
                JNSAH.DrawButtonStyleSelectedBackground(g, this.Bounds, colorScheme, true);
            }

            // Each rectangle is drawn twice: first with translucent white (alpha 130), then with
            // the scheme's grip color using a width argument 2 smaller.
            Pen drawPen = new Pen(System.Drawing.Color.FromArgb(130, Color.White));
            Pen referencePen = new Pen(colorScheme.GripColor);

            Rectangle r = this.Bounds;
            r.Inflate(-1, -1);
            // For 13x22 bounds at X, Inflate(-1, -1) gives 11x20 at X + 1; this offset moves it to
            // X - 1, two pixels below the top. The second pair is drawn 4 pixels further right, at
            // X + 3.
            r.Offset(-2, 1);
            JNSBH.DrawDashedRectangle(g, r.Width, r, 1, drawPen);
            JNSBH.DrawDashedRectangle(g, r.Width - 2, r, 1, referencePen);
            r.Offset(4, 0);
            JNSBH.DrawDashedRectangle(g, r.Width, r, 1, drawPen);
            JNSBH.DrawDashedRectangle(g, r.Width - 2, r, 1, referencePen);
            referencePen.Dispose();
            drawPen.Dispose();
        }

        public override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                this.ShowButtons();
            }
        }

        public void ShowButtons()
        {
            ArrayList commands = this.qaxToolbar.GetMdiCommands();

            JNSCY popup = new JNSCY(this.ribbon, this.ContextCommand, commands, this);

            // Active stays true for the duration of the Show call, so Paint draws the hot
            // background while it runs. It is cleared as soon as Show returns.
            this.Active = true;

            // The popup is placed at the item's top-left corner, converted to screen coordinates
            // through the toolbar.
            popup.Show(this.qaxToolbar.PointToScreen(this, new Point(this.Bounds.X, this.Bounds.Top)));

            this.Active = false;
        }

        public override Point GetKeyTipLocation(Graphics g, JNST textRenderer, Font font, string keyTip)
        {
            int keyWidth = (int)textRenderer.MeasureString(g, keyTip, font, 0, 0).Width;
            // Centers the key tip horizontally and places it 10 pixels above the bottom. It is
            // returned in screen coordinates.
            int oLeft = this.Bounds.X + (this.Bounds.Width - keyWidth) / 2;
            int oTop = this.Bounds.Bottom - 10;
            return qaxToolbar.PointToScreen(this, new Point(oLeft, oTop));
        }

        /// <summary>
        /// The selectFirstItem argument is ignored, and the popup opens the same way as on a mouse
        /// press.
        /// </summary>
        void Janus.Windows.Ribbon.JNSR.DropDown(bool selectFirstItem)
        {
            ShowButtons();
        }
    }
}
