/*
 * Lays out and paints a ribbon command as a large button. CalculateFullItemWidth measures an icon
 * column, the title with any shortcut, and description rows to set fullWidth and DescHeightMax.
 * ComputeLayout splits the given bounds into icon, title, description and split-arrow rectangles.
 * Paint draws into those rectangles, so it needs ComputeLayout to have run first. Every method
 * reserves an 18-pixel arrow column on the right.
 */
namespace Janus.Windows.Ribbon
{
	using System.Drawing;
	using System.Drawing.Imaging;
    using System.Windows.Forms;

	/// <summary>
	/// Represents a ButtonCommand type of CommandBarItem, displaying it as a large button.
	/// </summary>
	internal class LargeButtonItem : ButtonItem
	{
		/// <summary>
		/// Descriptio rows max height.
		/// </summary>
        public int DescHeightMax;
		/// <summary>
		/// Assigned only when the command has a description; Paint reads it only in that same case.
		/// </summary>
		private Rectangle descriptionRect;

        /// <summary>
        /// Initializes a new instance of the <see cref="LargeButtonItem"/> class.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="owner">The owner.</param>
		public LargeButtonItem(ButtonCommand command, CommandBarItemCollection owner)
			: base(command, owner)
		{

		}

        /// <summary>
        /// Gets the type of the command.
        /// </summary>
        /// <value>The type of the command.</value>
        public override CommandType CommandType
        {
            get { return CommandType.LargeButton; }
        }

        /// <summary>
		/// This function is called on each item and it should compute the required width when
		/// the item is full sized.
        /// </summary>
        /// <param name="g">The g.</param>
        /// <param name="textRenderer">The text renderer.</param>
        /// <param name="font">The font.</param>
        public override void CalculateFullItemWidth(System.Drawing.Graphics g, RibbonTextRenderer textRenderer, System.Drawing.Font font)
		{
			if (command != null) {
                // This column is reserved whatever the drop-down style, so every large button
                // leaves room for an arrow.
                int arrowSize = 18;

                IsUsingLargeImages = CommandBarHelper.GetIsUsingLargeIcons(Command, CommandSizeStyle.Large, 
                    command.GetImageList(command), command.GetLargeImageList(command));
				// Image width plus 12 pixels of padding, e.g. a 32-pixel image gives a 44-pixel
				// column; ComputeLayout uses the same formula, so the measured and laid-out
				// columns agree.
				int iconWidth = command.LargeImageSize.Width + 12;
                string text = Command.Text;
                if (HasShortcut) {
                    // The five spaces make the measured width include a gap before the shortcut,
                    // which Paint draws on its own at the bottom of the title rectangle.
                    text += "     " + CommandBarHelper.GetShortcutForDisplay(Command.Shortcut);
                }
				int textWidth = (int)textRenderer.CalcTextSize(g, text, Command.ForegroundStyle, font, 0, 0).Width + 3;
				int commandWidth = iconWidth;

				// With a description, three rows are counted: title, spacing and description. With
				// a font height of 13, that gives 16 * 3 = 48, which exceeds a 44-pixel icon
				// column.
				int rowHeight = font.Height + 3;
				if(Command.Description.Length > 0) {
					int descWidth = CommandBarHelper.CalculateDescriptionWidth(g, textRenderer, Command.Description, Command.DescriptionForegroundStyle, font, textWidth, 0);
					rowHeight += (font.Height + 3) * 2;    // description and textSpace
					if(rowHeight > commandWidth) commandWidth = rowHeight;
					// The text column takes the wider of the title and the description.
					if(descWidth > textWidth) textWidth = descWidth;
				}
				
                // For example, 44 + 100 + 18 = 162 pixels.
                fullWidth = iconWidth + textWidth + arrowSize;
				DescHeightMax = commandWidth;
			}
		}

		/// <summary>
		/// This function is called when the layout has been selected, so we can compute the locations
		/// of the various elements of the command item.
		/// </summary>
        /// <param name="g">The g.</param>
        /// <param name="textRenderer">The text renderer.</param>
        /// <param name="left">The left.</param>
        /// <param name="top">The top.</param>
        /// <param name="width">The width.</param>
        /// <param name="itemHeight">Height of the item.</param>
        public override void ComputeLayout(System.Drawing.Graphics g, RibbonTextRenderer textRenderer, int left, int top, int width, int itemHeight)
		{
            Size imageSize = command.LargeImageSize;
			int iconWidth = imageSize.Width + 12;
			// The icon sits 4 pixels in from the left edge and is centred vertically; a 48-pixel
			// item with a 32-pixel image puts it at top + 8.
			iconRect = new Rectangle(left + 4, top + (itemHeight - imageSize.Height) / 2, imageSize.Width, imageSize.Height);
            fullRect = new Rectangle(left, top, width, itemHeight);

            int arrowSize = 18;
			if(Command.Description.Length > 0) {
                // The title takes the top third and the description takes the rest. With
                // itemHeight 48, that is 16 and 32 pixels.
                textRect = new Rectangle(left + iconWidth, top, width - iconWidth - arrowSize, itemHeight / 3);
                descriptionRect = new Rectangle(left + iconWidth, textRect.Bottom, width - iconWidth - arrowSize, itemHeight - textRect.Height);
			} else {
                textRect = new Rectangle(left + iconWidth, top, width - iconWidth - arrowSize, itemHeight);
			}

            // arrowRect is set only for split buttons; otherwise this method leaves it unchanged.
            if (Command != null && Command.DropDownStyle == DropDownButtonStyle.SplitButton) {
                arrowRect = new Rectangle(fullRect.Right - arrowSize - 1, top, arrowSize + 1, itemHeight);
			}
		}

		/// <summary>
        /// This item is responsible to paint itself, given the actual computations
        /// that it performed in its CalculateFullItemWidth method.
        /// </summary>
        /// <param name="g">The g.</param>
        /// <param name="textRenderer">The renderer.</param>
        /// <param name="colorScheme">The color scheme.</param>
        /// <param name="font">The base font.</param>
        /// <param name="foreColor">The fore color.</param>
        /// <param name="clipRect">The clip rectangle.</param>
        public override void Paint(System.Drawing.Graphics g, RibbonTextRenderer textRenderer, RibbonColors colorScheme, System.Drawing.Font font, System.Drawing.Color foreColor, System.Drawing.Rectangle clipRect)
		{
			// A background is drawn only while the item is hot or selected. A disabled command
			// gets the disabled background instead.
			if(Hot || Selected) {
                if (command.IsEnabled) {
				    DrawButtonBackground(g, fullRect, colorScheme, CommandSizeStyle.Small, true, false, false);
                }
                else {
                    RibbonRenderer.DrawButtonBackgroundDisabled(g, fullRect, colorScheme, true);
                }
			} 
            if (HasChildren) {
                using (Pen pen = new Pen(foreColor)) {
                    // Drawn in the rightmost 18 pixels, matching the column reserved during
                    // measuring and layout.
                    Rectangle rectBtnAdd = new Rectangle(fullRect.Right - 18 - 1, fullRect.Y, 18, fullRect.Height);
                    CommandBarHelper.DrawArrow(g, 17, rectBtnAdd, 1, pen);
                }
            }
			
			// The renderer's alignment and wrapping are shared settings, so each draw sets them
			// first: the title wraps, is centred horizontally and starts at the top.
			textRenderer.WordWrap = true;
			textRenderer.TextAlignment = StringAlignment.Center;
			textRenderer.ParagraphAlignment = StringAlignment.Near;
			textRenderer.DrawText(g, Command.Text, textRect, Command.ForegroundStyle, font, foreColor, colorScheme.HighlightTextColor, command.IsEnabled);
            if (HasShortcut)
            {
				// Far alignment puts the shortcut at the bottom of the title rectangle; Near is
				// restored afterwards for later draws.
				textRenderer.ParagraphAlignment= StringAlignment.Far;
				textRenderer.DrawText(g, CommandBarHelper.GetShortcutForDisplay(Command.Shortcut), textRect, Command.ForegroundStyle, font, foreColor, colorScheme.HighlightTextColor, command.IsEnabled);
				textRenderer.ParagraphAlignment= StringAlignment.Near;
			}
            if(Command.Description.Length > 0) {
				// The description is left-aligned and trimmed with an ellipsis when it overflows
				// its rectangle.
				textRenderer.TextAlignment = StringAlignment.Near;
				textRenderer.Trimming = StringTrimming.EllipsisCharacter;
				textRenderer.DrawText(g, Command.Description, descriptionRect, Command.DescriptionForegroundStyle, font, foreColor, colorScheme.HighlightTextColor, command.IsEnabled);
			}
			if(Command.Checked) {
				Rectangle selectRect = iconRect;
				// The checked highlight extends 2 pixels past the icon on every side and is
				// painted before the icon so the image stays on top.
				selectRect.Inflate(2, 2);
				DrawCheckedBackground(g, selectRect, colorScheme, IsUsingLargeImages, foreColor);
			}
			// The large image is drawn, or the small one when the command has no large image.
			CommandBarHelper.DrawImage(g, Command, command.GetLargeImageList(command), command.GetImageList(command), iconRect, CommandSizeStyle.Large, false, colorScheme);
		}

        /// <summary>
        /// Gets the location of the item when displaying keytips.
        /// </summary>
        /// <param name="g">The g.</param>
        /// <param name="textRenderer">The text renderer.</param>
        /// <param name="font">The font.</param>
        /// <param name="keyTip">The key tip.</param>
        /// <returns></returns>
        public override Point GetKeyTipLocation(System.Drawing.Graphics g, RibbonTextRenderer textRenderer, System.Drawing.Font font, string keyTip)
        {
            // The badge sits 22 pixels right of the item's left edge and 22 pixels above its
            // bottom.
            return new Point(fullRect.X + 22, fullRect.Bottom - 22);
        }
	}
}
