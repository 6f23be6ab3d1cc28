/*
 * Designer-only drop-down button in a backstage layout for adding a backstage tab or a small
 * button. A left click shows a context menu built on first use, whose entries depend on
 * owner.CanAddCommand. Choosing an entry creates the command, hands it to owner.AddNewCommand,
 * sets its Text to its Key and asks the Ribbon to update it. CalculateFullItemWidth measures the
 * label and ComputeLayout places text and arrow before Paint draws them.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Janus.Windows.UI;
namespace Janus.Windows.Ribbon
{
	internal class BackstageNewCommandDesignerItem : LayoutItem
	{
		private RibbonContextMenu contextMenu;
		private ICommandLayout owner;
		private Rectangle arrowBounds;
		private Rectangle dropDownBounds;
		/// <summary>
		/// Width reserved for the drop-down arrow; set back to 12 on every width calculation.
		/// </summary>
		private int arrowWidth = 12;
		internal BackstageNewCommandDesignerItem(Ribbon ribbon, ICommandLayout owner)
			: base((Control)ribbon)
		{
			Ribbon = ribbon;
			this.owner = owner;
		}
		public override CommandType CommandType => CommandType.SmallButton;

		public override void Dispose()
		{
			if (contextMenu != null)
			{
				contextMenu.CommandClick -= OnContextMenuCommandClick;
				contextMenu.Dispose();
				contextMenu = null;
			}
			base.Dispose();
		}
		public override void CalculateFullItemWidth(Graphics g, RibbonTextRenderer textRenderer, Font font)
		{
			textRenderer.WordWrap = false;
			arrowWidth = 12;
			int num = (int)textRenderer.MeasureText(g, global::a.bpk("ᒪᓍᓍᒉᒷᓎᓠᒉᒬᓘᓖᓖᓊᓗᓍᒉ"), (RibbonForegroundStyle)null, font, 0, 0).Width + 2;
			drawsText = true;
			// Width is the label plus 2 px plus the 12 px arrow.
			Width = num + arrowWidth;
		}
		public override void ComputeLayout(Graphics g, RibbonTextRenderer textRenderer, int left, int top, int width, int itemHeight)
		{
			textAreaBounds = new Rectangle(left + 2, top, width - 4, itemHeight);
			areaBounds = new Rectangle(left, top, width, itemHeight);
			// The arrow sits against the right edge with 1 px to spare; for left 0 and width 80 it
			// starts at x 67, and dropDownBounds is 1 px wider.
			arrowBounds = new Rectangle(areaBounds.Right - arrowWidth - 1, areaBounds.Top, arrowWidth, areaBounds.Height);
			dropDownBounds = new Rectangle(areaBounds.Right - arrowWidth - 1, textAreaBounds.Y, arrowWidth + 1, textAreaBounds.Height);
		}
		public override void Paint(Graphics g, RibbonTextRenderer textRenderer, RibbonColors colorScheme, Font font, Color foreColor, Rectangle clipRectangle)
		{
			if (base.Pushed)
			{
				RibbonFormPainter.c(g, areaBounds, colorScheme, true);
			}
			else
			{
				RibbonFormPainter.e(g, areaBounds, colorScheme, true);
			}
			Rectangle c = textAreaBounds;
			textRenderer.LineAlignment = StringAlignment.Center;
			textRenderer.Alignment = StringAlignment.Center;
			using (Brush brush = new SolidBrush(foreColor))
			{
				textRenderer.DrawText(g, global::a.bpk("ᒪᓍᓍᒉᒷᓎᓠᒉᒬᓘᓖᓖᓊᓗᓍᒉ"), c, font, brush);
			}
			textRenderer.WordWrap = false;
			c.Y += 2;
			// The arrow is drawn twice: a translucent white copy 1 px lower, then the
			// scheme-coloured arrow on top of it.
			c = arrowBounds;
			c.Offset(0, 1);
			using (Pen pen = new Pen(Color.FromArgb(130, Color.White)))
			{
				RibbonUtilities.DrawVerticalArrow(g, c.Width, c, 1, pen);
			}
			using (Pen pen2 = new Pen(colorScheme.bZ))
			{
				RibbonUtilities.DrawVerticalArrow(g, arrowBounds.Width, arrowBounds, 1, pen2);
			}
		}
		public override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				// The menu opens at the item's bottom-left corner, converted to screen
				// coordinates.
				Point location = owner.PointToScreen(new Point(areaBounds.Left, areaBounds.Bottom));
				// Pushed and addCommandMenuOpen are set just before Show and cleared as soon as it
				// returns.
				base.Pushed = true;
				Ribbon.addCommandMenuOpen = true;
				a().akq = areaBounds.Height;
				a().Show(location);
				Ribbon.addCommandMenuOpen = false;
				base.Pushed = false;
			}
		}
		/// <summary>
		/// Builds the menu on first use and caches it until Dispose unhooks the handler and drops
		/// it; both entries use image 4 of the owner's designer image list.
		/// </summary>
		public RibbonContextMenu a()
		{
			if (contextMenu == null)
			{
				contextMenu = new RibbonContextMenu();
				contextMenu.VisualStyle = ((LayoutItem)this).VisualStyle;
				contextMenu.ImageList = owner.DesingerImageList;
				if (owner.CanAddCommand(Janus.Windows.Ribbon.CommandType.BackstageTab))
				{
					ButtonCommand buttonCommand = new ButtonCommand(global::a.bpk("ᒫᓊᓌᓔᓜᓝᓊᓐᓎᒽᓊᓋ"), global::a.bpk("ᒫᓊᓌᓔᓜᓝᓊᓐᓎᒉᒽᓊᓋ"));
					buttonCommand.ImageIndex = 4;
					contextMenu.Commands.Add(buttonCommand);
				}
				if (owner.CanAddCommand(Janus.Windows.Ribbon.CommandType.SmallButton))
				{
					ButtonCommand buttonCommand2 = new ButtonCommand(global::a.bpk("ᒫᓞᓝᓝᓘᓗᒬᓘᓖᓖᓊᓗᓍ"), global::a.bpk("ᒫᓞᓝᓝᓘᓗᒉᒬᓘᓖᓖᓊᓗᓍ"));
					buttonCommand2.ImageIndex = 4;
					contextMenu.Commands.Add(buttonCommand2);
				}
				contextMenu.CommandClick += OnContextMenuCommandClick;
			}
			return contextMenu;
		}
		private void OnContextMenuCommandClick(object sender, CommandEventArgs e)
		{
			CommandBase commandBase = null;
			string key = e.Command.Key;
			if (key == global::a.bpk("ᒫᓊᓌᓔᓜᓝᓊᓐᓎᒽᓊᓋ"))
			{
				commandBase = new BackstageTab();
			}
			else if (key == global::a.bpk("ᒫᓞᓝᓝᓘᓗᒬᓘᓖᓖᓊᓗᓍ"))
			{
				ButtonCommand buttonCommand = new ButtonCommand();
				buttonCommand.SizeStyle = CommandSizeStyle.Small;
				commandBase = buttonCommand;
			}
			owner.AddNewCommand(commandBase, false);
			// Text is set only after AddNewCommand, so it takes whatever Key the command holds by
			// then.
			string key2 = e.Command.Key;
			if (key2 == global::a.bpk("ᒫᓞᓝᓝᓘᓗᒬᓘᓖᓖᓊᓗᓍ"))
			{
				((ButtonCommand)commandBase).Text = commandBase.Key;
			}
			else if (key2 == global::a.bpk("ᒫᓊᓌᓔᓜᓝᓊᓐᓎᒽᓊᓋ"))
			{
				((BackstageTab)commandBase).Text = commandBase.Key;
			}
			Ribbon.UpdateCommand(commandBase);
		}
	}
}
