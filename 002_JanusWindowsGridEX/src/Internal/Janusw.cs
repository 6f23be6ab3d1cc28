/*
 * Draws a group row's caption line, mirrored when ady.a() is true. The group prefix is drawn
 * first, then the group image, then the caption with an optional count, and each part shrinks the
 * remaining bounds before the next one is placed. Under the Outlook2003 style the top third of the
 * area is skipped. Drawing stops early once the remaining width goes negative.
 */
using System.Drawing;
using System.Drawing.Text;

namespace Janus.Windows.GridEX.Internal
{
    /// <summary>
    /// Draws the caption of group rows.
    /// </summary>
    internal class Janusw : Janusav
    {
        internal Janusw(Janusq owner, Janusae layout) : base(owner, layout)
        {
        }

        /// <summary>
        /// Draws the group prefix, the group image and the group caption.
        /// </summary>
        /// <param name="graphics">Graphics object in which the cell's contents should be drawn.</param>
        /// <param name="cell">Cell whose content should be drawn.</param>
        /// <param name="formatStyle">The format style to use to configure the cell's appearance.</param>
        /// <param name="bounds">Region in which to draw the cell's content</param>
        internal override void a(Graphics graphics, Janusac cell, GridEXFormatStyle formatStyle, Rectangle bounds, bool selected, bool focused)
        {
            if (a(bounds))
            {
                return;
            }
            GridEXRow row = cell.ago.a();
            if ((row.GridEX != null) && (row.GridEX.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003))
            {
                // With a height of 31, num is (int)(30 * 0.33f) = 9, so the area starts 9 pixels
                // lower and is 22 pixels high.
                int num = (int)((bounds.Height - 1) * 0.33f);
                bounds.Y += num;
                bounds.Height -= num;
            }
            StringFormat format = cell.a(formatStyle);
            if (ady.a())
            {
                format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
            }
            // NoWrap is forced so that each string is drawn on a single line within the bounds.
            if ((format.FormatFlags & StringFormatFlags.NoWrap) == 0)
            {
                format.FormatFlags |= StringFormatFlags.NoWrap;
            }
            Font font = this.a(formatStyle);
            Brush brush = this.a(formatStyle, selected, focused);
            if (row.Group.GroupPrefix.Length > 0)
            {
                int num2 = 0;
                num2 = Janusu.a(graphics.MeasureString(row.Group.GroupPrefix, font, 0, format).Width);
                if (brush != null)
                {
                    graphics.DrawString(row.Group.GroupPrefix, font, brush, bounds, format);
                }
                if (!ady.a())
                {
                    // Only the left-to-right layout moves X past the prefix, but the width shrinks
                    // in both directions. For example, X 10 and width 200 with a 30-pixel prefix
                    // become X 40 and width 170.
                    bounds.X += num2;
                }
                bounds.Width -= num2;
            }
            if (bounds.Width >= 0)
            {
                Image groupImage = null;
                if (row.GroupImage != null)
                {
                    groupImage = row.GroupImage;
                }
                else
                {
                    // An explicit GroupImage takes priority over GroupImageIndex.
                    groupImage = this.a(row.GroupImageIndex);
                }
                if (groupImage != null)
                {
                    if (!ady.a())
                    {
                        // The image is centred vertically, so a 16-pixel image in a 22-pixel area
                        // is drawn 3 pixels below the top. X then moves past the image plus a
                        // 2-pixel gap.
                        graphics.DrawImage(groupImage, bounds.X, bounds.Y + ((bounds.Height - groupImage.Height) / 2), groupImage.Width, groupImage.Height);
                        bounds.X += groupImage.Width + 2;
                    }
                    else
                    {
                        // The mirrored layout draws the image at the right edge and leaves X
                        // unchanged, since only the width needs to shrink.
                        graphics.DrawImage(groupImage, bounds.Right - groupImage.Width, bounds.Y + ((bounds.Height - groupImage.Height) / 2), groupImage.Width, groupImage.Height);
                    }
                    bounds.Width -= groupImage.Width + 2;
                    if (bounds.Width < 0)
                    {
                        // The brush is disposed on this early exit, as it is at the end of the
                        // method.
                        if (brush != null)
                            brush.Dispose();
                        return;
                    }
                }
                string groupCaption = row.GroupCaption;
                if (row.Table.UseGroupCondition && row.Table.ShowGroupConditionCount && (row.r > 0))
                {
                    // With 5 matches and a title of items, a caption of Sales becomes Sales (5
                    // items); a count of zero leaves the caption unchanged.
                    groupCaption = groupCaption + " (" + row.r + " " + row.Table.GroupConditionCountTitle + ")";
                }
                if (groupCaption.Length > 0 && brush != null)
                {
                    graphics.DrawString(groupCaption, this.a(formatStyle), brush, bounds, format);
                }
            }
            if (brush != null)
                brush.Dispose();
        }
    }
}
