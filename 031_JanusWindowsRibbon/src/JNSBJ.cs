/*
 * The popup of a minimized ribbon: a click on a tab shows the tab's groups in a window under the
 * tab row, as wide as the ribbon. The groups are the popup's own tab content (JNSDQ), owned by
 * the popup so that they paint and take the mouse there; a click on another tab builds them again
 * (RefreshItems, through the ribbon's bel.brv()).
 */
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
	internal class JNSBJ : JNSAI
	{
		private JNSDQ content;

		public JNSBJ(Ribbon ribbon)
			: base(ribbon, null, null, null)
		{
			this.content = new JNSDQ(ribbon, this);
		}

		internal override void RefreshItems(CommandBase command, bool relayout)
		{
			this.qn = new System.Collections.ArrayList();
			this.content.InvalidateLayout();
			if (relayout)
			{
				this.qs = true;
				this.qr = true;
				this.Invalidate();
			}
		}

		public override void ComputeMenuBounds(Graphics g)
		{
			if (this.qn == null)
				this.RefreshItems(null, false);
			int width = this.sp.ClientRectangle.Width;
			int height = this.SmallItemHeight * this.MaxItemRows + this.sp._barBaseHeight + 2 * this.sr.Height + 4;
			Size size = new Size(width, height);
			this.Bounds = new Rectangle(this.GetPosition(size), size);
			this.ComputeLayout(g, new JNSDL(!this.UseCompatibleTextRendering));
			this.qs = false;
		}

		public override void ComputeLayout(Graphics g, JNSDL textRenderer)
		{
			this.qm = this.ClientRectangle;
			this.qm.Inflate(-1, -this.sr.Height);
			this.content.ComputeLayout(g, this.qm);
			this.qr = false;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			using (Brush brush = new SolidBrush(this.rz != null ? this.rz.MenuPanelBackColor3 : SystemColors.Control))
			{
				e.Graphics.FillRectangle(brush, this.ClientRectangle);
			}
			if (this.qs)
				this.ComputeMenuBounds(e.Graphics);
			if (this.qr)
				this.ComputeLayout(e.Graphics, new JNSDL(!this.UseCompatibleTextRendering));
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

		internal override System.Collections.Generic.IList<JNSCO> GetKeyTips(Graphics g, JNSDL textRenderer)
		{
			System.Collections.Generic.List<JNSCO> keyTips = new System.Collections.Generic.List<JNSCO>();
			this.content.AddKeyTips(g, textRenderer, this.Font, keyTips, true);
			return keyTips;
		}
	}
}
