/*
 * Measures and lays out a menu button with an 18-pixel drop-down arrow area.
 * CalculateFullItemWidth decides whether a small image is shown (drawsImage) and stores the total width in
 * mu. ComputeLayout reuses drawsImage, so it must run after measuring; it places the image, the text
 * rectangle textAreaBounds and the full bounds areaBounds. Both do nothing when a() returns null.
 */
using System.Drawing;

namespace Janus.Windows.Ribbon
{
	internal class MenuButtonItem : MenuButtonItemBase
	{
		public MenuButtonItem(ButtonCommand command, ICommandHost owner)
			: base(command, owner)
		{
		}

		public override void CalculateFullItemWidth(Graphics g, RibbonTextRenderer textRenderer, Font font)
		{
			if (((LayoutItem)this).Owner != null)
			{
				int dropDownButtonWidth = 18;
				drawsImage = RibbonUtilities.ButtonCommandImageAvailable(base.ButtonCommand, CommandSizeStyle.Small, ((LayoutItem)this).Owner.GetImageList(((LayoutItem)this).Command), ((LayoutItem)this).Owner.GetLargeImageList(((LayoutItem)this).Command));
				int imageWidth = 0;
				if (drawsImage)
				{
					imageWidth = ((LayoutItem)this).Owner.SmallImageSize.Width + 8;
				}
				// The measured width is truncated, then 5 pixels of padding are added.
				int textWidth = ((int)textRenderer.MeasureText(g, base.ButtonCommand.Text, base.ButtonCommand.ForegroundStyle, ((LayoutItem)this).Owner.Font, 0, 0).Width) + 1 + 4;
				// Example: a 16-pixel image gives 24, text measuring 50.7 gives 55, so mu = 24 +
				// 55 + 18 = 97.
				Width = imageWidth + textWidth + dropDownButtonWidth;
			}
		}

		public override void ComputeLayout(Graphics g, RibbonTextRenderer textRenderer, int left, int top, int width, int itemHeight)
		{
			int dropDownButtonWidth = 18;
			if (((LayoutItem)this).Owner != null)
			{
				Size size = ((LayoutItem)this).Owner.SmallImageSize;
				int imageWidth = 0;
				if (drawsImage)
				{
					imageWidth = size.Width + 8;
					((ButtonArea)this).imageArea = new Rectangle(left + 4, top + 4, size.Width, size.Height);
				}
				else
				{
					((ButtonArea)this).imageArea = Rectangle.Empty;
				}
				// Text starts 7 pixels past the image column and leaves the arrow plus 2 pixels;
				// left 0, width 97, image 24 gives x 31, width 53.
				textAreaBounds = new Rectangle(left + imageWidth + 7, top, width - imageWidth - dropDownButtonWidth - 2, itemHeight);
				areaBounds = new Rectangle(left, top, width, itemHeight);
			}
		}
	}
}
