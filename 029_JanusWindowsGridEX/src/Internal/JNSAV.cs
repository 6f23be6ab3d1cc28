/*
 * Paints the buttons that grid layout items show (drop-down, spin, ellipsis, image, text, cell and
 * filter-row buttons) in three passes: border, background and foreground. Each pass picks a path
 * from the drawing style in this order: an Office 2007 renderer when ds returns one, then
 * color-table drawing for Office styles, then themed drawing when UseThemes is set, and last the
 * ControlStyle held in aje. PaintForeground first finds an image source and then maps the item
 * type to a glyph style, so the item type can override the item's own ButtonStyle. This class
 * reads aje but never assigns it; while it is null the border's classic branch, the background's
 * last fallback and the whole foreground pass draw nothing.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using Janus.Windows.GridEX;
using Janus.Data;
using c = System.Collections.Generic;
using d = System.Windows.Forms.ScrollBarRenderer;

namespace Janus.Windows.GridEX.Internal
{
    /// <summary>
    /// Paints the buttons shown in grid cells.
    /// </summary>
    internal class JNSAV : Painter
    {
        /// <summary>
        /// When true, a FlatBorderless button that is neither hot nor pressed gets a flat border in
        /// the classic path instead of the ControlStyle's own button border; the constructor clears
        /// it.
        /// </summary>
        internal bool a;
        /// <summary>
        /// Classic style that supplies button borders, backgrounds, ellipsis drawing, text color
        /// and arrow pens; PaintForeground returns at once when it is null, even for Office styles.
        /// </summary>
        internal ControlStyle aje;

        /// <summary>
        /// Initializes a new instance of the <see cref="JNSAV"/> class.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="drawingStyle">The drawing style.</param>
        internal JNSAV(IRenderContext owner, DrawingStyle drawingStyle)
            : base(owner, drawingStyle)
        {
            this.a = false;
        }

        /// <summary>
        /// Paints the button border.
        /// </summary>
        /// <param name="g">The g.</param>
        /// <param name="rect">The rect.</param>
        internal override void PaintAddornments(System.Drawing.Graphics g, LayoutItem item, GridEXFormatStyle style, System.Drawing.Rectangle rect)
        {
            // Office styles are handled first; with themes on and no Office style, this method
            // draws no border at all.
            if (ds.IsOfficeStyle)
            {
                // The Office renderer draws a cell's button with a plain control's border, not a ribbon edit's.
                if (ds.GetOffice2007Renderer() != null)
                {
                    // Spin buttons get a renderer border only while hot or pressed, so an idle
                    // up/down pair shows no frame of its own; every other button type always gets
                    // one.
                    if (item.ItemType == LayoutItemType.CellUpButton || item.ItemType == LayoutItemType.CellDownButton)
                    {
                        if (item.Hot || item.Pressed)
                            ds.GetOffice2007Renderer().DrawBorder(g, rect, item.Hot, item.Pressed, item.Disabled, false);
                    }
                    else
                        ds.GetOffice2007Renderer().DrawBorder(g, rect, item.Hot, item.Pressed, item.Disabled, false);
                    // Returning here keeps the color-table border below for Office styles that
                    // have no renderer.
                    return;
                }                

                Pen pen;

                // Hot or pressed buttons use the highlight border color, idle ones the control
                // border color; each pen is created per paint and disposed straight after use.
                if (item.Hot || item.Pressed)
                {
                    pen = new Pen(ds.ColorTable.GetColor(GridColors.HotElementBorder));
                    JNSCK.DrawBackground(g, pen, rect);
                    pen.Dispose();
                    return;
                }

                pen = new Pen(ds.ColorTable.GetColor(GridColors.ControlBorder));
                JNSCK.DrawBackground(g, pen, rect);
                pen.Dispose();
            }
            else if (!ds.UseThemes)
            {
                // Classic path: with no ControlStyle nothing is drawn.
                if (aje != null)
                {
                    // Any other appearance, or a hot or pressed flat button, lets the ControlStyle
                    // draw its border with the current hot and pressed state.
                    if (this.a && aje.ButtonAppearance == ButtonAppearance.FlatBorderless && !item.Hot && !item.Pressed)
                        JNSCK.DrawBorder(g, aje, rect, BorderStyle.Flat);
                    else
                        aje.DrawButtonBorder(g, rect, item.Hot, item.Pressed);
                }
            }
        }

        /// <summary>
        /// Paints the button background.
        /// </summary>
        /// <param name="g">The g.</param>
        /// <param name="rect">The rect.</param>
        /// <param name="item">The button.</param>
        internal override void PaintBackground(System.Drawing.Graphics g, LayoutItem item,
            GridEXFormatStyle style, System.Drawing.Rectangle rect, bool selected, bool focused)
        {
            // Nothing is painted for a collapsed button or cell rectangle.
            if (rect.Width <= 0 || rect.Height <= 0)
                return;
            
            // The renderer check comes before IsOfficeStyle, so a style with a renderer never
            // reaches the gradient below.
            if (ds.GetOffice2007Renderer() != null)
            {
                // Shrinks the fill by one pixel per side, e.g. 20x18 at (0,0) becomes 18x16 at
                // (1,1); rect is a copy, so the caller's rectangle is unchanged.
                rect.Inflate(-1, -1);

                ds.GetOffice2007Renderer().DrawEditButtonBackground(g, rect, item.Hot, item.Pressed, item.Disabled);
            }
            else if (ds.IsOfficeStyle)
            {
                System.Drawing.Color color1;
                System.Drawing.Color color2;

                // Colors are chosen in the order disabled, pressed, hot, normal, so a disabled
                // item ignores hover and press, and its single color gives a flat fill.
                if (item.Disabled)
                {
                    color1 = ds.ColorTable.GetColor(GridColors.DisabledColor);
                    color2 = color1;
                }
                else if (item.Pressed)
                {
                    color1 = ds.ColorTable.GetColor(GridColors.PressedElement);
                    color2 = ds.ColorTable.GetColor(GridColors.PressedElementGradient);
                }
                else if (item.Hot)
                {
                    color1 = ds.ColorTable.GetColor(GridColors.HotElement);
                    color2 = ds.ColorTable.GetColor(GridColors.HotElementGradient);
                }
                else
                {
                    color1 = ds.ColorTable.GetColor(GridColors.Button);
                    color2 = ds.ColorTable.GetColor(GridColors.ButtonGradient);
                }

                // The brush spans the rectangle grown by one pixel each way at 90 degrees, so the
                // gradient runs top to bottom with its end colors falling just outside the filled
                // area.
                LinearGradientBrush brush = new LinearGradientBrush(
                                            System.Drawing.Rectangle.Inflate(rect, 1, 1),
                                            color1, color2, 90);

                System.Drawing.Drawing2D.Blend blend = null;

                if (ds.UseThemes)
                {
                    // Both blends rise from color1 to a factor at 53% of the height, jump at that
                    // same position and then rise to color2. With factors 0.3 and 0.35 the color
                    // is 30% of the way to color2 just above that line and 35% just below it.
                    blend = new Blend(4);
                    blend.Positions = new float[] { 0.0F, 0.53F, 0.53F, 1.0F };
                    if (!ds.IsOfficeStyle)
                        blend.Factors = new float[] { 0.0F, 0.17F, 0.19F, 1.0F };
                    else
                        blend.Factors = new float[] { 0.0F, 0.6F, 0.6F, 1.0F };
                    brush.Blend = blend;
                }
                else
                {
                    blend = new Blend(4);
                    blend.Positions = new float[] { 0.0F, 0.53F, 0.53F, 1.0F };
                    blend.Factors = new float[] { 0.0F, 0.3F, 0.35F, 1.0F };
                    brush.Blend = blend;
                }

                g.FillRectangle(brush, rect);
                brush.Dispose();
            }
            else if (ds.UseThemes)
            {
                // Themed drawing chooses the visual by item type; the background item behind a
                // spin pair paints nothing here.
                switch (item.ItemType)
                {
                    case LayoutItemType.CellUpDownBackground:
                        break;
                    case LayoutItemType.Cell:
                    case LayoutItemType.CardCell:
                    case LayoutItemType.CellColumnButton:
                        // Cells whose button style is DownArrow are drawn as a combo drop-down;
                        // other cell buttons go through JNSAC.a.
                        if (item.ButtonStyle == ButtonStyle.DownArrow)
                            JNSFC.DrawComboDropDownButton(g, rect, item.Hot, item.Pressed, !item.Disabled);
                        else
                            JNSAC.a(g, rect, item.Hot, item.Pressed, item.Disabled);
                        break;
                    case LayoutItemType.CellDropDownButton:
                        JNSFC.DrawComboDropDownButton(g, rect, item.Hot, item.Pressed, !item.Disabled);
                        break;
                    case LayoutItemType.FilterClearButton:
                    case LayoutItemType.FilterRowDropDown:
                        JNSAC.a(g, rect, item.Hot, item.Pressed, item.Disabled);
                        break;
                    case LayoutItemType.CellDownButton:
                        JNSFC.DrawSpinDown(g, rect, item.Hot, item.Pressed, true);
                        break;
                    case LayoutItemType.CellUpButton:
                        JNSFC.DrawSpinDown(g, rect, item.Hot, item.Pressed, true);
                        break;
                }
            }
            else if (aje != null)
                aje.DrawButton(g, rect, item.Hot, item.Pressed);
        }

        /// <summary>
        /// Paints the button text.
        /// </summary>
        /// <param name="g">The g.</param>
        /// <param name="rect">The rect.</param>
        internal override void PaintForeground(System.Drawing.Graphics g, LayoutItem item,
            GridEXFormatStyle style, System.Drawing.Rectangle rect, bool selected, bool focused)
        {
            if (aje == null)
                return;

            // The owner's image list is the default; an ItemImageInfo tag can replace it below.
            ImageList imageList = owner.GetImageList();
            // The up button flips this to -1; every other arrow keeps 1.
            int arrowDirection = 1;
            ButtonStyle style2;
            Image image = null;
            // -1 means no index; drawing from the image list later needs imageIndex >= 0.
            int imageIndex = -1;
            if (item.Column != null)
            {
                // Only a ButtonCell reads its own image. A non-empty image key overrides the
                // numeric index when an image list exists, and a key the list lacks gives -1 from
                // IndexOfKey, which turns off index-based drawing.
                if (item.ButtonStyle == ButtonStyle.ButtonCell)
                {
                    image = item.GetImage(owner.GetImageList());
                    imageIndex = item.GetImageIndex();
                    string imageKey = item.GetImageKey();
                    if (imageKey.Length > 0 && owner.GetImageList() != null)
                        imageIndex = owner.GetImageList().Images.IndexOfKey(imageKey);
                }

                // The column's ButtonImage is the fallback when the cell supplied no image.
                if (image == null)
                    image = item.Column.ButtonImage;
            }
            else if (item.Tag is ItemImageInfo)
            {
                // The tag supplies the image, the index and its own image list together, so all
                // three come from one source.
                ItemImageInfo radioButton = (ItemImageInfo)item.Tag;
                image = radioButton.ImageReference;
                imageIndex = radioButton.ImageIndex;
                imageList = radioButton.ImageList;
            }
            else
                image = item.CaptionImage;

            int arrowWidth = 0;
            // The item type decides the glyph style: spin and drop-down buttons always draw
            // arrows, filter buttons draw images or text, and only the default case uses
            // item.ButtonStyle. Arrow width is the rect width minus 2, e.g. 17 for a 19-pixel
            // button; Image and TextButton leave it 0 because they never read it.
            switch (item.ItemType)
            {
                case LayoutItemType.CellUpDownBackground:
                    // The background item behind a spin pair gets no glyph.
                    return;
                case LayoutItemType.CellUpButton:
                    style2 = ButtonStyle.DownArrow;
                    // The up button reuses the DownArrow style with direction -1, so one arrow
                    // path draws both spin buttons.
                    arrowDirection = -1;
                    arrowWidth = rect.Width - 2;
                    break;
                case LayoutItemType.CellDropDownButton:
                    arrowWidth = rect.Width - 2;
                    style2 = ButtonStyle.DownArrow;
                    break;
                case LayoutItemType.CellDownButton:
                    arrowWidth = rect.Width - 2;
                    style2 = ButtonStyle.DownArrow;
                    break;
                case LayoutItemType.FilterClearButton:
                    style2 = ButtonStyle.Image;
                    // The clear button always draws a fixed resource image, replacing any image
                    // found above.
                    image = JNSCK.FillImageBackground(GridImageResources.Image29, Color.Magenta);
                    break;
                case LayoutItemType.FilterRowDropDown:
                    // IsEmpty and NotIsEmpty comparisons show the item's text; every other
                    // operator shows that operator's image. This case reads item.Column without
                    // the null check used above.
                    if (item.Column.FilterRowComparison == ConditionOperator.IsEmpty ||
                        item.Column.FilterRowComparison == ConditionOperator.NotIsEmpty)
                    {
                        style2 = ButtonStyle.TextButton;
                    }
                    else
                    {
                        style2 = ButtonStyle.Image;
                        image = LayoutItem.GetConditionOperatorImage(item.Column.FilterRowComparison);
                    }
                    break;
                default:
                    arrowWidth = rect.Width - 2;
                    style2 = item.ButtonStyle;
                    break;
            }

            switch (style2)
            {
                case ButtonStyle.ButtonCell:
                    {
                        Font font;
                        TextFormat stringFormat;

                        // Font, text format, image alignment and right-to-left come from the
                        // format style and owner, and the text brush from aje.
                        font = GetFont(style);
                        stringFormat = GetTextRenderer(item.ButtonOwner, style);

                        JNSCK.DrawImage(g, aje.GetTextBrush(), item.Text, image, rect,
                            style.ImageHorizontalAlignment, style.ImageVerticalAlignment, stringFormat, font, item.IsRightToLeft(owner.RightToLeft), imageIndex, imageList, owner.IsPrinting());
                        break;
                    }
                case ButtonStyle.Ellipsis:
                    {
                        // In Office styles the glyph color comes from the renderer when one
                        // exists, or else from the color table, with disabled items using the
                        // renderer's disabled color or GrayText.
                        if (ds.IsOfficeStyle)
                        {
                            Brush pen;
                            if (ds.GetOffice2007Renderer() != null)
                            {
                                if (item.Disabled)
                                    pen = new SolidBrush(ds.GetOffice2007Renderer().DisabledGlyphColor);
                                else
                                    pen = new SolidBrush(ds.GetOffice2007Renderer().GlyphColor);
                            }
                            else
                            {
                                if (item.Disabled)
                                    pen = new SolidBrush(SystemColors.GrayText);
                                else
                                    pen = new SolidBrush(ds.ColorTable.GetColor(GridColors.ButtonText));
                            }

                            // Shifts the ellipsis one pixel right; rect is a local copy.
                            rect.Offset(1, 0);
                            ControlStyle.DrawEllipsis(g, rect, pen);

                            pen.Dispose();
                        }
                        else
                        {
                            // Classic and themed styles let aje draw the ellipsis, shrunk by one
                            // pixel per side when themed.
                            if (ds.UseThemes)
                                rect.Inflate(-1, -1);

                            aje.DrawEllipsis(g, rect, item.Pressed, !item.Disabled);
                        }
                        break;
                    }
                case ButtonStyle.Image:
                    // A direct image is centered at its natural size, e.g. a 16x16 image in a
                    // 20x18 rect at (0,0) lands at (2,1). Only when there is none is the list
                    // entry centered inside the rect shrunk by one pixel.
                    if (image != null)
                    {
                        g.DrawImageUnscaled(image,
                            rect.X + (rect.Width - image.Width) / 2,
                            rect.Y + (rect.Height - image.Height) / 2);
                    }
                    else if (imageIndex >= 0 && imageList != null)
                    {
                        Rectangle rectangle = Rectangle.Inflate(rect, -1, -1);
                        imageList.Draw(g,
                            rectangle.X + (rectangle.Width - imageList.ImageSize.Width) / 2,
                            rectangle.Y + (rectangle.Height - imageList.ImageSize.Height) / 2,
                            imageIndex);
                    }
                    break;
                case ButtonStyle.TextButton:
                    // Empty text draws nothing; otherwise the text is centered both ways with
                    // clipping off, and right-to-left layout follows the item.
                    if (item.Text.Length > 0)
                    {
                        TextFormat stringFormat = new TextFormat(!ds.CompatibleTextRendering);
                        stringFormat.Alignment = StringAlignment.Center;
                        stringFormat.LineAlignment = StringAlignment.Center;
                        stringFormat.NoClipping = true;
                        if (item.IsRightToLeft(owner.RightToLeft))
                            stringFormat.RTLLayout = RightToLeft.Yes;

                        // Color priority: a disabled item uses the renderer's disabled glyph color
                        // or GrayText; an enabled item uses the renderer's glyph color when a
                        // renderer exists, else the ControlStyle text color. The font is the
                        // owner's default font, not the style's font.
                        Color color = aje.ControlTextColor;
                        if (item.Disabled)
                        {
                            if (ds.GetOffice2007Renderer() != null)
                                color = ds.GetOffice2007Renderer().DisabledGlyphColor;
                            else
                                color = SystemColors.GrayText;
                        }
                        else if (ds.GetOffice2007Renderer() != null)
                            color = ds.GetOffice2007Renderer().GlyphColor;

                        stringFormat.DrawText(g, item.Text, rect, owner.DefaultFont, color);
                        stringFormat.Dispose();
                    }
                    break;

                case ButtonStyle.DownArrow:
                    // The renderer draws the arrow with its direction and state, Office styles use
                    // color-table pens, and classic styles use ControlStyle pens. Themed
                    // non-Office styles draw no arrow in this pass.
                    if (ds.GetOffice2007Renderer() != null)
                    {
                        ds.GetOffice2007Renderer().DrawButtonArrow(g, rect,
                             arrowDirection, item.Hot, item.Pressed, item.Disabled);
                    }
                    else if (ds.IsOfficeStyle)
                    {
                        Pen pen;
                        if (!item.Disabled)
                            pen = new Pen(ds.ColorTable.GetColor(GridColors.ButtonText));
                        else
                            pen = new Pen(ds.ColorTable.GetColor(GridColors.ControlDark));

                        ControlStyle.DrawArrow(g, arrowWidth, rect, arrowDirection, pen);

                        // This pen is created here, so it is disposed here; the pens taken from
                        // aje in the classic branch are not disposed.
                        pen.Dispose();
                    }
                    else if (!ds.UseThemes)
                    {
                        Pen pen;
                        if (item.Disabled)
                            pen = aje.GetDisabledTextPen();
                        else
                            pen = aje.GetTextPen();

                        // Classic spin buttons size the arrow from the height plus 2 instead of
                        // the width minus 2, e.g. 11 for a 9-pixel-high button.
                        if (item.ItemType == LayoutItemType.CellDownButton || item.ItemType == LayoutItemType.CellUpButton)
                            arrowWidth = rect.Height + 2;


                        ControlStyle.DrawArrow(g, arrowWidth, rect, arrowDirection, pen);
                    }
                    break;
            }
        }
    }
}
