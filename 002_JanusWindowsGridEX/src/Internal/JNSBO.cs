/*
 * Painters for group rows and the group-by area. JNSBO builds group-row backgrounds from the
 * Outlook2003 group style or from gradients spanning its rectangle a. JNSBP adds the caption:
 * prefix, image, text and optional count. JNSBQ draws the expand box, either as prebuilt images
 * for VisualStyle.Office2003 on screen or as a 14-pixel box with a plus or minus sign. JNSBR
 * paints only the group-by area background.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;


namespace Janus.Windows.GridEX.Internal
{
    internal class JNSBO : JNSBJ
    {
        #region Fields
        /// <summary>
        /// Bounds for the gradient brush, used in place of the rectangle being painted, so separate
        /// pieces painted with the same a share one continuous gradient. If it is never set, the
        /// gradient spans (-1,-1,2,2).
        /// </summary>
        internal Rectangle a;
        #endregion
        
        #region Metodhs
        // brush for the backgound.
        internal override Brush GetBackBrush(Rectangle rect, JNSCK item, GridEXFormatStyle style, bool selected, bool focused)
        {
            // Selected and focused items use the base style brush. Selected but unfocused items
            // fall through to the group logic below.
            if (selected)
            {
                if (focused)
                    return base.GetBackBrush(rect, item, style, selected, focused);
            }
            GridEX grid = null;
            // grid stays null if any link in the chain is missing, and the Outlook2003 branch is
            // then skipped.
            if ((item != null) &&
                (item.amz != null) &&
                (item.amz.GridEXRow != null))
                grid = item.amz.GridEXRow.GridEX;

            if (grid != null && grid.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003)
            {
                // For Outlook2003 group rows, header rows and expand boxes take their brush from
                // the format style that grid.e returns for the row's table.
                if (item.ank == LayoutItemType.GroupHeaderRow ||
                    item.ank == LayoutItemType.GroupExpandBox)
                {
                    GridEXFormatStyle s = grid.e(item.amz.GridEXRow.Table);
                    return s.a(rect);
                }
            }
            if (this.ajx.aju == VisualStyle.Office2003 || this.ajx.ajv)
            {
                Color startColor, endColor;
                // With ajv, the colors come from the color table. Otherwise the style's back
                // colors are used. When there is no gradient color, the end is BackColor and the
                // start is a color JNSBA.a derives from white and BackColor.
                if (this.ajx.ajv)
                {
                    startColor = this.ajx.a().a(GridColors.GroupRow);
                    endColor = this.ajx.a().a(GridColors.GroupRowGradient);
                }
                else
                {
                    startColor = style.BackColor;
                    if (style.BackColorGradient.IsEmpty)
                    {
                        endColor = style.BackColor;
                        startColor = JNSBA.a(Color.White, endColor, 0.75f);
                    }
                    else
                        endColor = style.BackColorGradient;
                }
                // The incoming rect is discarded; the gradient runs horizontally (0°) across a,
                // grown by one pixel on each side.
                rect = Rectangle.Inflate(this.a, 1, 1);
                LinearGradientBrush br = new LinearGradientBrush(
                    rect, startColor, endColor, 0.0f);
                return br;
            }
            return base.GetBackBrush(rect, item, style, selected, focused);
        }

        /// <summary>
        /// Borders are not drawn for group rows; the background already covers the area.
        /// </summary>
        internal override void PaintAddornments(Graphics g, JNSCK item, GridEXFormatStyle style, Rectangle rect)
        {
            // Nothing to do, all is done by background..
        }
        #endregion
    }
    internal class JNSBP : JNSBO
    {
        #region Constructors
        /// <summary>
        /// Creates a new instance of a <c>GroupRowLayout</c>.
        /// </summary>
        internal JNSBP(JNSBI owner, JNSBH drawingStyle)
            : base(owner, drawingStyle)
        {
        }
        #endregion
        #region Methods

        /// <summary>
        /// Paint the foreground item.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="item"></param>
        /// <param name="style"></param>
        /// <param name="rect"></param>
        internal override void PaintForeground(Graphics g, JNSCK item, GridEXFormatStyle style, Rectangle rect, bool selected, bool focused)
        {
            if (this.a(rect))
                return;

            // row is dereferenced without a null check, so the item must belong to a GridEXRow.
            GridEXRow row = item.amz.GridEXRow;

            if (row.GridEX != null && row.GridEX.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003)
            {
                // Outlook2003 skips the top third of the row. For height 25, z = (int)(24 × 0.33)
                // = 7, so Y moves down by 7 and the height becomes 18.
                int z = (int)(((rect.Height - 1) * 0.33f));
                rect.Y += z;
                rect.Height -= z;
            }

            StringFormat format = item.a(style);
            if (item.b(this.ajy.RightToLeft))
                format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
            // NoClip is forced on so the caption can run past the rectangle; this is the opposite
            // of JNSBL.
            if ((format.FormatFlags & StringFormatFlags.NoClip) == 0)
                format.FormatFlags |= StringFormatFlags.NoClip;
            Font font = this.GetFont(style);
            Brush brush = this.GetForeBrush(style, selected, focused);

            // The prefix is drawn over the whole rect and its measured width is then removed. In
            // left-to-right, X advances; in right-to-left only the width shrinks.
            if (row.Group.GroupPrefix.Length > 0)
            {
                int groupPrefixWidth = 0;
                groupPrefixWidth = JNSBA.a(g.MeasureString(row.Group.GroupPrefix, font, 0, format).Width);
                if (brush != null)
                    g.DrawString(row.Group.GroupPrefix, font, brush, rect, format);
                if (!item.b(this.ajy.RightToLeft))
                    rect.X += groupPrefixWidth;
                rect.Width -= groupPrefixWidth;
            }

            // Nothing more fits, so the brush is disposed before returning early.
            if (rect.Width < 0)
            {
                if (brush != null)
                    brush.Dispose();
                return;
            }

            // An explicit GroupImage wins; otherwise the index is looked up, and an out-of-range
            // index gives no image.
            Image groupImage = null;
            if (row.GroupImage != null)
                groupImage = row.GroupImage;
            else
                groupImage = GetImage(row.GroupImageIndex);
            if (groupImage != null)
            {
                // Left-to-right puts the image at the left and advances X by its width plus 2.
                // Right-to-left puts it against the right edge. Both remove width + 2, so a
                // 16-pixel image leaves a 100-pixel rect 82 pixels wide.
                if (!item.b(this.ajy.RightToLeft))
                {
                    g.DrawImage(groupImage, rect.X, rect.Y + (rect.Height - groupImage.Height) / 2,
                       groupImage.Width, groupImage.Height);
                    rect.X += groupImage.Width + 2;
                }
                else
                {
                    g.DrawImage(groupImage, rect.Right - groupImage.Width, rect.Y + (rect.Height - groupImage.Height) / 2,
                       groupImage.Width, groupImage.Height);
                }
                rect.Width -= (groupImage.Width + 2);
                if (rect.Width < 0)
                {
                    if (brush != null)
                        brush.Dispose();
                    return;
                }
            }

            string groupText = row.GroupCaption;
            // The caption goes through JNSBA.cap only when JNSBA.cat returns false for it.
            if (!JNSBA.cat(groupText))
            {
                groupText = JNSBA.cap(groupText);
            }
            // The count bty is appended only when the table uses group conditions and shows their
            // count and bty is above zero. The title is inserted only when it is non-empty.
            if (row.Table.UseGroupCondition && row.Table.ShowGroupConditionCount &&
                row.bty > 0)
            {
                if (row.Table.GroupConditionCountTitle.Length == 0)
                    groupText = groupText + global::b.a("ᒉᒑ") + row.bty + global::b.a("ᒒ");
                else
                    groupText = groupText + global::b.a("ᒉᒑ") + row.bty + global::b.a("ᒉ") +
                        row.Table.GroupConditionCountTitle + global::b.a("ᒒ");
            }
            // The caption is drawn in whatever is left of rect after the prefix and image.
            if (groupText.Length > 0 && brush != null)
                g.DrawString(groupText, this.GetFont(style), brush, rect, format);
            if (brush != null)
                brush.Dispose();
        }
        #endregion
    }

    internal class JNSBQ : JNSBP
    {
        #region Fields
        /// <summary>
        /// Prebuilt expand and collapse glyphs exist only for VisualStyle.Office2003 when not
        /// printing; OnDispose releases them.
        /// </summary>
        private Image collapsedImage;
        private Image expandedImage;
        /// <summary>
        /// Created only outside that case and only when ajv is set; it paints the box background
        /// and borders.
        /// </summary>
        private JNSBY expandBoxLayout;
        /// <summary>
        /// Supplies the box fill color through i(). When it is null or that color is Empty,
        /// SystemColors.Control is used.
        /// </summary>
        internal GridEXFormatStyle akd;
        internal GridEXTable ake;
        #endregion
        #region Constructors
        /// <summary>
        /// Initializes a new <c>HeaderGroupLayout</c> instance.
        /// </summary>
        internal JNSBQ(JNSBI owner, JNSBH drawingStyle)
            : base(owner, drawingStyle)
        {
            // The printing state is read here and again when painting, and the two branches below
            // must agree for the needed images or layout to exist.
            if (this.ajx.aju == VisualStyle.Office2003 && this.ajy.IsPrinting() == false)
            {
                this.collapsedImage = JNSBX.a(this.ajx.a(), false);
                this.expandedImage = JNSBX.a(this.ajx.a(), true);
            }
            else
            {
                if (this.ajx.ajv)
                    this.expandBoxLayout = new JNSBY(owner, drawingStyle);
            }
        }
        internal override void OnDispose()
        {
            if (this.collapsedImage != null)
                this.collapsedImage.Dispose();
            if (this.expandedImage != null)
                this.expandedImage.Dispose();
        }
        #endregion

        #region Methods
        internal override void PaintForeground(Graphics g, JNSCK item, GridEXFormatStyle style, Rectangle rect, bool selected, bool focused)
        {
            GridEXRow row = item.amz.GridEXRow;

            if (row.GridEX != null && row.GridEX.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003)
            {
                int z = (int)(((rect.Height - 1) * 0.33f));
                rect.Y += z;
                rect.Height -= z;
            }
            // The width grows by one before the box is centered.
            rect.Width++;
            if (this.ajx.aju == VisualStyle.Office2003 && this.ajy.IsPrinting() == false)
            {
                // The expanded image is used when item.a().c() returns true, otherwise the
                // collapsed one; either is centered without scaling.
                if (item.a().c())
                {
                    if (this.expandedImage != null)
                        g.DrawImageUnscaled(this.expandedImage, rect.X + (rect.Width - this.expandedImage.Width) / 2,
                            rect.Y + (rect.Height - this.expandedImage.Height) / 2);
                }
                else
                {
                    if (this.collapsedImage != null)
                        g.DrawImageUnscaled(this.collapsedImage, rect.X + (rect.Width - this.collapsedImage.Width) / 2,
                            rect.Y + (rect.Height - this.collapsedImage.Height) / 2);
                }
            }
            else
            {
                bool expanded = item.a().c();
                // A 14×14 box is centered in rect: for (0,0,31,20), X = (31-14)/2 = 8 and Y = 3.
                Rectangle r = new Rectangle(0, 0, 14, 14);
                r.X = rect.X + (rect.Width - r.Width) / 2;
                r.Y = rect.Y + (rect.Height - r.Height) / 2;
                rect = r;
                if (this.ajx.ajv)
                {
                    expandBoxLayout.PaintBackground(g, item, style, rect, false, false);
                    expandBoxLayout.PaintAddornments(g, item, style, rect);
                }
                else
                {
                    Color controlBackColor = Color.Empty;
                    if (akd != null)
                        controlBackColor = akd.i();
                    if (controlBackColor.IsEmpty)
                        controlBackColor = SystemColors.Control;
                    
                    Brush backBrush = new SolidBrush(controlBackColor);
                    g.FillRectangle(backBrush, rect);
                    backBrush.Dispose();

                    // Printing draws a plain frame instead of a bevel. With PrintCollapsedRows
                    // set, the sign is drawn as a minus even for collapsed rows.
                    if (this.ajy.IsPrinting())
                    {
                        Pen pen = new Pen(JNSBA.a(style.i(), Color.Black, 0.5f));
                        JNSBA.a(g, pen, rect);
                        pen.Dispose();
                        if (this.ajy.PrintDocument.PrintCollapsedRows) // for group headers
                            expanded = true;
                    }
                    else
                        PaintAddornments(g, rect, Appearance.RaisedLight, controlBackColor);
                }
                // The sign area shrinks from 14×14 to 6×6 and then to 4×4. For box (8,3,14,14)
                // this gives (12,7,4,4): a horizontal line at Y 9 from X 12 to 16, and for
                // collapsed rows a vertical line at X 14 from Y 7 to 11, making a plus.
                rect.Inflate(-4, -4);
                rect.Width -= 2;
                rect.Height -= 2;
                g.DrawLine(Pens.Black, rect.X, rect.Y + rect.Height / 2, rect.Right, rect.Y + rect.Height / 2);
                if (expanded == false)
                    g.DrawLine(Pens.Black, rect.X + rect.Width / 2, rect.Y, rect.X + rect.Width / 2, rect.Bottom);
            }
        }

        #endregion
    }

    /// <summary>
    /// Painter for the group-by area that draws no gridlines, no borders and no foreground, only a
    /// background.
    /// </summary>
    internal class JNSBR : JNSBJ
    {
        #region Constructors
        /// <summary>
        /// Initializes a new Manager.
        /// </summary>
        internal JNSBR(JNSBI owner, JNSBH drawingStyle)
            : base(owner, drawingStyle)
        {}
        #endregion
        #region Methods
        internal override void PaintAddornments(Graphics g, JNSCK item, GridEXFormatStyle style, Rectangle rect)
        {
        }

        internal override void PaintGridlines(Graphics g, JNSCK item, Rectangle rect)
        {
        }
        internal override void PaintBackground(Graphics g, JNSCK item, GridEXFormatStyle style, Rectangle rect, bool selected, bool focused)
        {
            if (this.a(rect))
                return;

            // With ajv, the area gets a vertical gradient of the GroupByBox colors whose bounds
            // extend one pixel past rect. Otherwise the base paints it with selected and focused
            // forced to false.
            if(this.ajx.ajv)
            {
                Brush backBrush=new LinearGradientBrush(Rectangle.Inflate(rect,1,1),
                    this.ajx.a().a(GridColors.GroupByBox),this.ajx.a().a(GridColors.GroupByBoxGradient),90.0f);
                g.FillRectangle(backBrush,rect);
                backBrush.Dispose();
            }
            else
                base.PaintBackground(g, item, style, rect,false,false);
        }
        internal override void PaintForeground(Graphics g, JNSCK item, GridEXFormatStyle style, Rectangle rect, bool selected, bool focused)
        {
        }

        #endregion
    }

}
