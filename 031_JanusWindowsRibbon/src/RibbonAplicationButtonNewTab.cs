using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Common;

namespace Janus.Windows.Ribbon
{
	/// <summary>
	/// Represents the designer item that adds a new group to the selected tab.
	/// </summary>
	internal class RibbonAplicationButtonNewTab : ItemApplicationButtonBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonAplicationButtonNewTab"/> class.
		/// </summary>
		/// <param name="ribbon">The ribbon that owns the item.</param>
		/// <param name="owner">The parent container of the item.</param>
		internal RibbonAplicationButtonNewTab(Ribbon ribbon, ItemApplicationButtonContainer owner)
			: base(null, ribbon, owner)
		{
		}

		/// <summary>
		/// Calculates the item width.
		/// </summary>
		/// <param name="g">The <see cref="System.Drawing.Graphics"/> associated with the ribbon.</param>
		/// <param name="textRenderer">The <see cref="Janus.Windows.Ribbon.TextRenderer"/> used to draw the item caption.</param>
		/// <param name="font">The <see cref="System.Drawing.Font"/> of the ribbon.</param>
		public override void CalculateFullItemWidth(Graphics g, RibbonTextRenderer textRenderer, Font font)
		{
			isItemContainer = true;
			subItems = new List<RibbonButtonBase>();
			Width = 75;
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
			innerRectangle = new Rectangle(left, top, width, itemHeight);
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
			VisualStyleHelper.FillItem(g, innerRectangle, colorScheme, false);
			textRenderer.ShowHotkeyPrefix = false;
			textRenderer.Alignment = StringAlignment.Center;
			textRenderer.LineAlignment = StringAlignment.Center;
			using (Brush b = new SolidBrush(foreColor))
				textRenderer.DrawText(g, "+", innerRectangle, font, b);
		}

		/// <summary>
		/// Captures the mouse-up event.
		/// </summary>
		/// <param name="e">A <see cref="System.Windows.Forms.MouseEventArgs"/> object that contains the event data.</param>
		public override void OnMouseUp(MouseEventArgs e)
		{
			if (Pushed)
			{
				this.Ribbon.NotifyComponentChanging(this.Ribbon.SelectedTab, "NewTab");

				RibbonGroup gr = new RibbonGroup();
				gr.Text = StringResources.NewGroupStr + this.Ribbon.SelectedTab.Groups.Count;
				this.Ribbon.SelectedTab.Groups.Add(gr);
			}				
		}

		/// <summary>
		/// Captures the mouse down event.
		/// </summary>
		/// <param name="e">A <see cref="System.Windows.Forms.MouseEventArgs"/> object that contains the event data.</param>
		public override void OnMouseDown(MouseEventArgs e)
		{
			GetApplicationButtonContainer().MouseDownItem = this;
			if (e.Button == MouseButtons.Left)
				Pushed = true;
		}
	}
}
