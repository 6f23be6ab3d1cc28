/*
 * Draws a label item that never takes focus: its caption, aligned by the size style, and, when
 * flagged, its image.
 */
using System.Drawing;

namespace Janus.Windows.Ribbon
{
	internal class LabelItem : ButtonItem
	{

		public LabelItem(LabelCommand command, ICommandHost owner, LayoutItem layoutItemOwner)
			: base(command, owner, layoutItemOwner)
		{
		}

		public override bool Focusable
		{
			get
			{
				return false;
			}
		}

		public override CommandType CommandType
		{
			get
			{
				return CommandType.Label;
			}
		}

		public override void Paint(Graphics g, RibbonTextRenderer textRenderer, RibbonColors colorScheme, Font font, Color foreColor, Rectangle clipRect)
		{
			// Text is drawn only when drawsText is set, inside textAreaBounds; the Large style swaps the two
			// alignments used for other sizes and moves the text down 2 pixels.
			if (drawsText)
			{
				Rectangle item = textAreaBounds;
				if (base.SizeStyle == CommandSizeStyle.Large)
				{
					textRenderer.WordWrap = true;
					textRenderer.LineAlignment = StringAlignment.Near;
					textRenderer.Alignment = StringAlignment.Center;
					item.Y += 2;
				}
				else
				{
					textRenderer.LineAlignment = StringAlignment.Center;
					textRenderer.Alignment = StringAlignment.Near;
				}
				textRenderer.DrawText(g, base.Text, item, ((ButtonCommand)base.Command).ForegroundStyle, font, foreColor, colorScheme.en, ((LayoutItem)this).Command.IsEnabled);
				// Resetting to false after every text draw keeps the setting made for Large from
				// staying on the renderer for later draws.
				textRenderer.WordWrap = false;
			}
			// The image goes in the bounds held in imageArea, taken from the large or small image list by
			// size style.
			if (drawsImage)
			{
				RibbonUtilities.CommandButtonDrawImage(g, (ButtonCommand)((LayoutItem)this).Command, ((LayoutItem)this).Owner.GetLargeImageList(((LayoutItem)this).Command), ((LayoutItem)this).Owner.GetImageList(((LayoutItem)this).Command), ((ButtonArea)this).imageArea, base.SizeStyle, base.UseBitmap, colorScheme);
			}

		}
    }
}
