/*
 * Ribbon item that draws a button captioned "New Tab". When clicked, it opens the control context
 * menu for the selected tab and appends a new group to that tab. OnMouseDown registers the item
 * with its owner and marks it pushed on the left button, and OnMouseUp acts only while it is
 * pushed.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
    internal class JNSAQ : JNSAP
    {
        private Ribbon _ribbon;
        internal JNSAQ(Ribbon ribbon, JNSC owner)
            : base(null, ribbon, owner)
        {
            this._ribbon = ribbon;
        }

        public override void CalculateFullItemWidth(Graphics g, JNST textRenderer, Font font)
        {
            // Width is fixed at 75 whatever the font or text.
            _autoSize = true;
            _optionsWidths = new List<JNSI>();
            _width = 75;
        }

        public override void ComputeLayout(Graphics g, JNST textRenderer, int left, int top, int width, int itemHeight)
        {
            // Takes the whole slot the layout gives it; Paint draws the button and its caption
            // into these bounds.
            _bounds = new Rectangle(left, top, width, itemHeight);
        }

        public override void Paint(Graphics g, JNST textRenderer, JNSAT colorScheme, Font font, Color foreColor, Rectangle clipRect)
        {
            JNSAH.DrawButton(g, _bounds, colorScheme, false);
            textRenderer.BeginTextOutput(true);
            textRenderer.SetAlignment(StringAlignment.Center);
            textRenderer.SetLineAlignment(StringAlignment.Center);
            using (Brush brush = new SolidBrush(foreColor))
            {
                textRenderer.DrawText(g, "New Tab", _bounds, font, brush);
            }
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            if (Pushed)
            {
                _ribbon.ShowControlContextMenu(_ribbon.SelectedTab, "New Tab");
                RibbonGroup ribbonGroup = new RibbonGroup();
                // The name uses the group count before the add, so a tab with two groups gets "New
                // Group 2".
                ribbonGroup.Text = "New Group " + _ribbon.SelectedTab.Groups.Count;
                _ribbon.SelectedTab.Groups.Add(ribbonGroup);
            }
        }


        public override void OnMouseDown(MouseEventArgs e)
        {
            Owner.MouseDownItem = this;
            if (e.Button == MouseButtons.Left)
            {
                Pushed = true;
            }
        }
    }
}
