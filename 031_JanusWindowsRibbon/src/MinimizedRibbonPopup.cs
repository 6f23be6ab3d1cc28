/*
 * The popup of a minimized ribbon: a click on a tab shows the tab's groups in a window under the
 * tab row, as wide as the ribbon. The groups are the popup's own tab content (RibbonTabContent), owned by
 * the popup so that they paint and take the mouse there; a click on another tab builds them again
 * (RefreshItems, when the ribbon's tabContent.RebuildForMinimizedPopup() asks the popup to measure itself again).
 */
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
	internal class MinimizedRibbonPopup : PopupMenuWindow
	{
		private RibbonTabContent content;

		public MinimizedRibbonPopup(Ribbon ribbon)
			: base(ribbon, null, null, null)
		{
			this.content = new RibbonTabContent(ribbon, this);
		}

		// Builds the groups again for the selected tab and, with relayout, measures and lays the
		// popup out at the next paint.
		internal void RefreshItems(bool relayout)
		{
			this.flat = new System.Collections.ArrayList();
			this.content.InvalidateLayout();
			if (relayout)
			{
				this.requiresRemeasure = true;
				this.requiresRecalculate = true;
				this.Invalidate();
			}
		}

		public override void ComputeMenuBounds(Graphics g)
		{
			this.RefreshItems(false);
			int width = this.Ribbon.ClientRectangle.Width;
			int height = ((ICommandHost)this).SmallItemHeight * ((ICommandHost)this).MaxItemRows + this.Ribbon._barBaseHeight + 2 * this.menuMargins.Height + 4;
			Size size = new Size(width, height);
			this.Bounds = new Rectangle(this.GetPosition(size), size);
			this.ComputeLayout(g, new RibbonTextRenderer(!((ICommandHost)this).UseCompatibleTextRendering));
			this.requiresRemeasure = false;
		}

		public override void ComputeLayout(Graphics g, RibbonTextRenderer textRenderer)
		{
			this.cliprect = this.ClientRectangle;
			this.cliprect.Inflate(-1, -this.menuMargins.Height);
			this.content.ComputeLayout(g, this.cliprect);
			this.requiresRecalculate = false;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			using (Brush brush = new SolidBrush(this.parentMenuColorScheme != null ? this.parentMenuColorScheme.MenuPanelBackColor3 : SystemColors.Control))
			{
				e.Graphics.FillRectangle(brush, this.ClientRectangle);
			}
			if (this.requiresRemeasure)
				this.ComputeMenuBounds(e.Graphics);
			if (this.requiresRecalculate)
				this.ComputeLayout(e.Graphics, new RibbonTextRenderer(!((ICommandHost)this).UseCompatibleTextRendering));
			this.content.Paint(e.Graphics, e.ClipRectangle);
			this.DrawBorder(e.Graphics);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			this.content.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			this.content.OnMouseUp(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			this.content.OnMouseMove(e);
		}

		protected override void OnMouseLeave(System.EventArgs e)
		{
			this.content.OnMouseLeave();
			base.OnMouseLeave(e);
		}

		// Presses and releases on the ribbon's tabs are left to the ribbon: a press on the selected
		// tab closes the popup (so that a double click there restores the ribbon), a press on
		// another tab shows that tab's groups here.
		protected override void OnWMMouseDown(Win32NativeMethods.MSG msg)
		{
			if (!this.OverTab())
				base.OnWMMouseDown(msg);
		}

		protected override void OnWMMouseUp(Win32NativeMethods.MSG msg)
		{
			if (!this.OverTab())
				base.OnWMMouseUp(msg);
		}

		private bool OverTab()
		{
			Point p = this.Ribbon.PointToClient(Cursor.Position);
			RibbonTabItem item = this.Ribbon.tabStrip.GetItemAt(p.X, p.Y);
			return item != null && item.Tab != null && !(item is BackstageMenuTabItem);
		}

		internal override System.Collections.Generic.IList<KeyTipItem> GetKeyTips(Graphics g, RibbonTextRenderer textRenderer)
		{
			System.Collections.Generic.List<KeyTipItem> keyTips = new System.Collections.Generic.List<KeyTipItem>();
			this.content.AddKeyTips(g, textRenderer, this.Font, keyTips, true);
			return keyTips;
		}
	}
}
