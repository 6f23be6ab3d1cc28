/*
 * Tab header that adds tabs: it measures and draws a fixed caption, takes whatever bounds layout
 * offers, and on every mouse up, whatever the button, appends a new RibbonTab.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
	internal class JNSCB : JNSCA
	{
		private Ribbon ownerRibbon;

		internal JNSCB(Ribbon ribbon)
			: base(null, ribbon)
		{
			ownerRibbon = ribbon;
		}

		public override void CalculateFullItemWidth(Graphics g, JNST textRenderer, Font font)
		{
			// Width is the caption plus 4 pixels.
			mj = (int)textRenderer.a(g, global::a.bjq("ᒪᓍᓍᒉᒷᓎᓠᒉᒽᓊᓋ"), font, 0, 0).Width + 4;
			mm = mj;
		}

		public override void ComputeLayout(Graphics g, JNST textRenderer, int left, int top, int width, int itemHeight)
		{
			me = new Rectangle(left, top, width, itemHeight);
		}

		public override void Paint(Graphics g, JNST textRenderer, JNSAT colorScheme, Font font, Color foreColor, Rectangle clipRect)
		{
			JNSAH.e(g, me, colorScheme, true);
			using Brush brush = new SolidBrush(foreColor);
			textRenderer.a(g, global::a.bjq("ᒪᓍᓍᒉᒷᓎᓠᒉᒽᓊᓋ"), me, font, brush);
		}

		public override void OnMouseUp(MouseEventArgs e)
		{
			RibbonTab ribbonTab = new RibbonTab();
			// The caption ends with the count plus one, so with three tabs the new tab is numbered
			// 4.
			ribbonTab.Text = global::a.bjq("ᒽᓊᓋᒉ") + (ownerRibbon.Tabs.Count + 1);
			ownerRibbon.Tabs.Add(ribbonTab);
		}
	}
}
