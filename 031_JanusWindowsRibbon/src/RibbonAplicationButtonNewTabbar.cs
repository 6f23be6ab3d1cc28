using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Common;

namespace Janus.Windows.Ribbon
{
	/// <summary>
	/// Represents the designer item that adds a new tab to the ribbon.
	/// </summary>
	internal class RibbonAplicationButtonNewTabbar : RibbonApplicationMenuItemBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonAplicationButtonNewTabbar"/> class.
		/// </summary>
		/// <param name="ribbon">The ribbon that owns the item.</param>
		internal RibbonAplicationButtonNewTabbar(Ribbon ribbon)
			: base(null, ribbon)
		{
			this.Ribbon = ribbon;
		}

		/// <summary>
		/// Calculates the item width.
		/// </summary>
		/// <param name="g">The <see cref="System.Drawing.Graphics"/> associated with the ribbon.</param>
		/// <param name="textRenderer">The <see cref="Janus.Windows.Ribbon.TextRenderer"/> used to draw the item caption.</param>
		/// <param name="font">The <see cref="System.Drawing.Font"/> of the ribbon.</param>
		public override void CalculateFullItemWidth(Graphics g, RibbonTextRenderer textRenderer, Font font)
		{
			this.Width = (int)textRenderer.MeasureText(g, "+ Add new tab", font, 0, 0).Width + 4;
			this.SetFullItemWidth(this.Width);
		}

		/// <summary>
		/// Computes the the layout of the current item.
		/// </summary>
		/// <param name="g">The <see cref="System.Drawing.Graphics"/> associated with the ribbon.</param>
		/// <param name="textRenderer">The <see cref="Janus.Windows.Ribbon.TextRenderer"/> used to draw the item caption.</param>
		/// <param name="left">The left coordinates of the item.</param>
		/// <param name="top">The top coordinates of the item.</param>
		/// <param name="width">The width of the item.</param>
		/// <param name="itemHeight">The height of the item.</param>
		public override void ComputeLayout(Graphics g, RibbonTextRenderer textRenderer, int left, int top, int width, int itemHeight)
		{
			this.innerRectangle = new Rectangle(left, top, width, itemHeight);
		}

		/// <summary>
		/// Paints the current item.
		/// </summary>
		/// <param name="g">The <see cref="System.Drawing.Graphics"/> associated with the ribbon.</param>
		/// <param name="textRenderer">The <see cref="Janus.Windows.Ribbon.TextRenderer"/> used to draw the item caption.</param>
		/// <param name="colorScheme">The color scheme used to draw the current item.</param>
		/// <param name="font">The <see cref="System.Drawing.Font"/> used to display the item.</param>
		/// <param name="foreColor">The foreground color of the text displayed by the item.</param>
		/// <param name="clipRect">The clipping rectangle of the paint operation.</param>
		public override void Paint(Graphics g, RibbonTextRenderer textRenderer, RibbonColors colorScheme, Font font, Color foreColor, Rectangle clipRect)
		{
			VisualStyleHelper.FillItem(g, innerRectangle, colorScheme, true);
			using (Brush foreBrush = new SolidBrush(foreColor))
				textRenderer.DrawText(g, "+ Add new tab", innerRectangle, font, foreBrush);
		}

		/// <summary>
		/// Captures the mouse-up event.
		/// </summary>
		/// <param name="e">A <see cref="System.Windows.Forms.MouseEventArgs"/> object that contains the event data.</param>
		public override void OnMouseUp(MouseEventArgs e)
		{
			RibbonTab tab = new RibbonTab();
			tab.Text = StringResources.TabStr + (this.Ribbon.Tabs.Count + 1);
			this.Ribbon.Tabs.Add(tab);
		}
	}
}
