/*
 * The designer's "new tab" item at the end of the tab row (shown while the ribbon is in design
 * mode): a click adds a tab to the ribbon, made through the designer host when there is one, and
 * selects it.
 */
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
    internal class NewTabDesignerItem : RibbonTabItem
    {
        public NewTabDesignerItem(Ribbon ribbon)
            : base(null, ribbon, false)
        {
        }

        public override void CalculateFullItemWidth(Graphics g, RibbonTextRenderer textRenderer, Font font)
        {
            Width = 75;
        }

        public override void ComputeLayout(Graphics g, RibbonTextRenderer textRenderer, int left, int top, int width, int itemHeight)
        {
            areaBounds = new Rectangle(left, top, width, itemHeight);
        }

        public override void Paint(Graphics g, RibbonTextRenderer textRenderer, RibbonColors colorScheme, Font font, Color foreColor, Rectangle clipRectangle)
        {
            RibbonFormPainter.e(g, areaBounds, colorScheme, true);
            textRenderer.Alignment = StringAlignment.Center;
            textRenderer.LineAlignment = StringAlignment.Center;
            using (Brush brush = new SolidBrush(foreColor))
            {
                textRenderer.DrawText(g, "New Tab", areaBounds, font, brush);
            }
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            IDesignerHost host = Ribbon.Site != null ? (IDesignerHost)Ribbon.Site.GetService(typeof(IDesignerHost)) : null;
            RibbonTab tab = host != null ? (RibbonTab)host.CreateComponent(typeof(RibbonTab)) : new RibbonTab();
            tab.Text = tab.Site != null ? tab.Site.Name : "New Tab";
            Ribbon.Tabs.Add(tab);
            Ribbon.SelectedTab = tab;
        }
    }
}
