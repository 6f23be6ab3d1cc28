/*
 * Paints the border, background and glyph of buttons that sit inside grid cells: drop-down,
 * ellipsis, image and text buttons, up/down spin buttons and the filter-row buttons. Each of the
 * three overrides tests the DrawingStyle ds in its own order and picks one path: the Office 2007
 * renderer, the Office-style color table, themed drawing, or the classic _UpDownPainter. When
 * _UpDownPainter is null, nothing is drawn on the classic path or in the foreground step.
 */
namespace Janus.Windows.GridEX.Internal
{
    using System.Drawing;
    using System.Windows.Forms;
    using System.Drawing.Drawing2D;
    using Janus.Windows.Common;
    using Janus.Data;

    /// <summary>
    /// UpDownBoxPainter derives from this class and overrides only the background step, so borders
    /// and glyphs for spin boxes come from here.
    /// </summary>
    internal class CellButtonPainterBase : Painter
    {
        /// <summary>
        /// Only read in the classic border path: when true and the painter's appearance is
        /// FlatBorderless, a resting button gets a flat border instead of the painter's button
        /// border.
        /// </summary>
        internal bool _isThemedScrollBar;
        /// <summary>
        /// Provides classic borders and fills plus the text brush, pens and colors used by
        /// PaintForeground; PaintForeground returns without drawing when it is null.
        /// </summary>
        internal ControlStyle _UpDownPainter;
        /// <summary>
        /// Passed with _shrinkDown to the Office 2007 DrawBorder call, and only for items other
        /// than the up and down spin buttons.
        /// </summary>
        internal bool _shrinkUp;
        internal bool _shrinkDown;

        internal CellButtonPainterBase(IRenderContext owner, DrawingStyle drawingStyle)
            : base(owner, drawingStyle)
        {
            _isThemedScrollBar = false;
        }

        internal override void PaintAddornments(Graphics g, LayoutItem item, GridEXFormatStyle style, Rectangle rect)
        {
            // With themes on and no Office style, no branch here matches, so no adornment is
            // drawn.
            if (ds.IsOfficeStyle)
            {
                // The Office renderer draws a cell's button with a plain control's border, not a ribbon edit's.
                if (ds.GetOffice2007Renderer() != null)
                {
                    // Spin buttons get a border only while hot or pressed, so resting arrows stay
                    // borderless; every other button always gets one.
                    if (item.ItemType == LayoutItemType.CellUpButton ||
                        item.ItemType == LayoutItemType.CellDownButton)
                    {
                        if (item.Hot || item.Pressed)
                            ds.GetOffice2007Renderer().DrawBorder(g, rect, item.Hot, item.Pressed, item.Disabled, false);
                    }
                    else
                        ds.GetOffice2007Renderer().DrawBorder(g, rect, item.Hot, item.Pressed, item.Disabled, false, _shrinkUp, _shrinkDown);
                }
                else
                {
                    // Disabled is tested before hot or pressed, so a disabled button never shows
                    // the hot border color; each pen is disposed right after its one draw.
                    if (item.Disabled)
                    {
                        Pen outPen = new Pen(ds.ColorTable.GetColor(GridColors.DisabledBorder));
                        JNSCK.DrawBackground(g, outPen, rect);
                        outPen.Dispose();
                    }
                    else if (item.Hot || item.Pressed)
                    {
                        Pen outPen = new Pen(ds.ColorTable.GetColor(GridColors.HotElementBorder));
                        JNSCK.DrawBackground(g, outPen, rect);
                        outPen.Dispose();
                    }
                    else
                    {
                        Pen outPen = new Pen(ds.ColorTable.GetColor(GridColors.ControlBorder));
                        JNSCK.DrawBackground(g, outPen, rect);
                        outPen.Dispose();
                    }
                }
            }
            else if (!ds.UseThemes)
            {
                if (_UpDownPainter != null)
                {
                    // At rest, the themed-scrollbar case with a borderless appearance draws a flat
                    // border; hot or pressed buttons still take DrawButtonBorder.
                    if (this._isThemedScrollBar && _UpDownPainter.ButtonAppearance == ButtonAppearance.FlatBorderless && !(item.Hot || item.Pressed))
                        JNSCK.DrawBorder(g, _UpDownPainter, rect, Janus.Windows.GridEX.BorderStyle.Flat);
                    else
                        _UpDownPainter.DrawButtonBorder(g, rect, item.Hot, item.Pressed);
                }
            }
        }

        internal override void PaintBackground(Graphics g, LayoutItem item, GridEXFormatStyle style, Rectangle rect, bool selected, bool focused)
        {
            // Zero or negative sizes return before any brush is built.
            if (rect.Width <= 0 || rect.Height <= 0)
                return;

            // The Office 2007 renderer is tested before IsOfficeStyle here, the reverse of
            // PaintAddornments. rect is a copy, so the 1-pixel inset holds only for this call:
            // 17x20 at (100,5) becomes 15x18 at (101,6).
            if (ds.GetOffice2007Renderer() != null)
            {
                rect.Inflate(-1, -1);
                ds.GetOffice2007Renderer().DrawEditButtonBackground(g, rect, item.Hot, item.Pressed, item.Disabled);
            }
            else if (ds.IsOfficeStyle)
            {
                Color darkColor;
                Color lightColor;
                
                // State order is disabled, pressed, hot, then normal; disabled gives both ends one
                // color, so the fill is flat.
                if (item.Disabled)
                    darkColor =
                    lightColor = ds.ColorTable.GetColor(GridColors.DisabledColor);
                else if (item.Pressed)
                {
                    darkColor = ds.ColorTable.GetColor(GridColors.PressedElement);
                    lightColor = ds.ColorTable.GetColor(GridColors.PressedElementGradient);
                }
                else if (item.Hot)
                {
                    darkColor = ds.ColorTable.GetColor(GridColors.HotElement);
                    lightColor = ds.ColorTable.GetColor(GridColors.HotElementGradient);
                }
                else
                {
                    darkColor = ds.ColorTable.GetColor(GridColors.Button);
                    lightColor = ds.ColorTable.GetColor(GridColors.ButtonGradient);
                }
                // The brush bounds reach one pixel past each edge of the filled area, and the
                // 90-degree angle runs the gradient from darkColor at the top to lightColor at the
                // bottom.
                LinearGradientBrush lgb =
                    new LinearGradientBrush(Rectangle.Inflate(rect, 1, 1), darkColor, lightColor, 90F);
 
                Blend blend = null;
                // Two points share position 0.53, so the blend jumps at that height instead of
                // easing. Example without themes: factor 0.3 becomes 0.35 at 53% of the 22-pixel
                // brush height of a 20-pixel button, about 10.7 pixels below the button's top.
                if (ds.UseThemes)
                {
                    blend = new Blend(4);
                    blend.Positions = new float[] { 0.0f, 0.53f, 0.53f, 1.0f };
                    if (!ds.IsOfficeStyle)
                        blend.Factors = new float[] { 0.0f, 0.17f, 0.19f, 1.0f };
                    else
                        blend.Factors = new float[] { 0.0f, 0.6f, 0.6f, 1.0f };
                    lgb.Blend = blend;
                }
                else
                {
                    blend = new Blend(4);
                    blend.Positions = new float[] { 0.0f, 0.53f, 0.53f, 1.0f };
                    blend.Factors = new float[] { 0.0f, 0.3f, 0.35f, 1.0f };
                    lgb.Blend = blend;
                }
                g.FillRectangle(lgb, rect);
                lgb.Dispose();
            }
            else if (ds.UseThemes)
            {
                // Item types with no case, and CellUpDownBackground, get no themed background.
                switch (item.ItemType)
                {
                    case LayoutItemType.CellUpDownBackground:
                        break;
                    case LayoutItemType.Cell:
                    case LayoutItemType.CardCell:
                    case LayoutItemType.CellColumnButton:
                        // The drop-down call takes an enabled flag (!Disabled), while
                        // DrawPushButton takes the disabled flag itself.
                        if (item.ButtonStyle == ButtonStyle.DownArrow)
                        {
                            JNSFC.DrawComboDropDownButton(g, rect, item.Hot, item.Pressed, !item.Disabled);
                        }
                        else
                            JNSFC.DrawPushButton(g, rect, item.Hot, item.Pressed, item.Disabled);
                        break;
                    case LayoutItemType.CellDropDownButton:
                        // When JNSCK.cmz() returns true, both VistaButtonPainter.a calls run;
                        // otherwise the combo drop-down button is drawn.
                        if(JNSCK.cmz())
                        {
                            VistaButtonPainter.a(g, rect, owner.RightToLeft, !item.Disabled, item.Pressed, item.Hot, false);
                            VistaButtonPainter.a(g, rect, !item.Disabled);
                        }
                        else
                            JNSFC.DrawComboDropDownButton(g, rect, item.Hot, item.Pressed, !item.Disabled);
                        break;                        
                    case LayoutItemType.FilterClearButton:
                    case LayoutItemType.FilterRowDropDown:
                        JNSFC.DrawPushButton(g, rect, item.Hot, item.Pressed, item.Disabled);
                        break;                    
                    case LayoutItemType.CellDownButton:
                        JNSFC.DrawSpinDown(g, rect, item.Hot, item.Pressed, true);
                        break;
                    case LayoutItemType.CellUpButton:
                        JNSFC.DrawSpinDown(g, rect, item.Hot, item.Pressed, true);
                        break;
                }
            }
            else
            {
                // Classic path: a null _UpDownPainter leaves the background unpainted.
                if (_UpDownPainter != null)
                    _UpDownPainter.DrawButton(g, rect, item.Hot, item.Pressed);
            }
        }

        internal override void PaintForeground(Graphics g, LayoutItem item, GridEXFormatStyle style, Rectangle rect, bool selected, bool focused)
        {
            if (_UpDownPainter != null)
            {
                // The owner's image list is the default; only an ItemImageInfo tag swaps in
                // another list.
                ImageList il = owner.GetImageList();
                // 1 is the default arrow direction; the up button sets -1, and the value reaches
                // DrawArrow or DrawButtonArrow.
                int arrowType = 1;
                Image image = null;
                int imageIndex = -1;
                // Image lookup: for a ButtonCell column, the item's image and index come first,
                // and a non-empty key replaces the index with IndexOfKey, which returns -1 for an
                // absent key. Column.ButtonImage fills in when no image was found. Items without a
                // column read an ItemImageInfo tag or fall back to CaptionImage.
                if (item.Column != null)
                {
                    if (item.ButtonStyle == ButtonStyle.ButtonCell)
                    {
                        image = item.GetImage(owner.GetImageList());
                        imageIndex = item.GetImageIndex();
                        string imageKey = item.GetImageKey();
                        if (imageKey.Length > 0 && owner.GetImageList() != null)
                            imageIndex = owner.GetImageList().Images.IndexOfKey(imageKey);
                    }
                    if (image == null)
                        image = item.Column.ButtonImage;
                }
                else if (item.Tag is ItemImageInfo)
                {
                    ItemImageInfo jnsa = (ItemImageInfo)item.Tag;
                    image = jnsa.ImageReference;
                    imageIndex = jnsa.ImageIndex;
                    il = jnsa.ImageList;
                }
                else
                    image = item.CaptionImage;
                // Arrow types use rect.Width - 2, so a 17-pixel-wide button gives 15. Filter
                // buttons keep 0 because they never draw an arrow.
                int arrowSpace = 0;
                ButtonStyle buttonStyle;
                // Item type overrides the item's own ButtonStyle. Spin and drop-down buttons
                // always draw an arrow, and the shared up/down background returns before drawing
                // anything.
                switch (item.ItemType)
                {
                    case LayoutItemType.CellUpDownBackground:
                        return;
                    case LayoutItemType.CellUpButton:
                        buttonStyle = ButtonStyle.DownArrow;
                        arrowType = -1;
                        arrowSpace = rect.Width - 2;
                        break;
                    case LayoutItemType.CellDropDownButton:
                        arrowSpace = rect.Width - 2;
                        buttonStyle = ButtonStyle.DownArrow;
                        break;
                    case LayoutItemType.CellDownButton:
                        arrowSpace = rect.Width - 2;
                        buttonStyle = ButtonStyle.DownArrow;
                        break;                                                                    
                    case LayoutItemType.FilterClearButton:
                        buttonStyle = ButtonStyle.Image;
                        // Replaces any image found above with Image29 as filled by
                        // FillImageBackground against Color.Magenta.
                        image = JNSCK.FillImageBackground(GridImageResources.Image29, Color.Magenta);
                        break;
                    case LayoutItemType.FilterRowDropDown:
                        // item.Column is read without a null test, so this item type must carry a
                        // column. Empty and not-empty comparisons show text; other operators show
                        // their operator image.
                        if (item.Column.FilterRowComparison == ConditionOperator.IsEmpty || item.Column.FilterRowComparison == ConditionOperator.NotIsEmpty)
                            buttonStyle = ButtonStyle.TextButton;
                        else
                        {
                            buttonStyle = ButtonStyle.Image;
                            image = LayoutItem.GetConditionOperatorImage(item.Column.FilterRowComparison);
                        }
                        break;
                    // Other items keep their own ButtonStyle, so ButtonCell, Ellipsis, Image and
                    // TextButton styles reach the second switch.
                    default:
                        arrowSpace = rect.Width - 2;
                        buttonStyle = item.ButtonStyle;                        
                        break;
                }
                // Any style without a case here draws no glyph.
                switch (buttonStyle)
                {
                    case ButtonStyle.ButtonCell:
                        // Draws caption text and image together with the style's alignment,
                        // right-to-left state, image index and list, and the printing flag.
                        Font f = GetFont(style);
                        TextFormat renderer = GetTextRenderer(item.ButtonOwner, style);
                        JNSCK.DrawImage(g, _UpDownPainter.GetTextBrush(), item.Text, image,
                            rect, style.ImageHorizontalAlignment, style.ImageVerticalAlignment, renderer, f, item.IsRightToLeft(owner.RightToLeft), imageIndex, il, owner.IsPrinting());
                        break;
                    case ButtonStyle.Ellipsis:
                        if (ds.IsOfficeStyle)
                        {
                            Brush br;

                            if (ds.GetOffice2007Renderer() != null)
                            {
                                if (item.Disabled)
                                    br = new SolidBrush(ds.GetOffice2007Renderer().DisabledGlyphColor);
                                else
                                    br = new SolidBrush(ds.GetOffice2007Renderer().GlyphColor);
                            }
                            else
                            {
                                if (item.Disabled)
                                    br = new SolidBrush(ds.ColorTable.GetColor(GridColors.DisabledBorder));
                                else
                                    br = new SolidBrush(ds.ColorTable.GetColor(GridColors.ButtonText));
                            }
                            // Office-style ellipses are shifted one pixel right of the button
                            // rectangle.
                            rect.Offset(1, 0);
                            ControlStyle.DrawEllipsis(g, rect, br);
                            br.Dispose();
                        }
                        else
                        {
                            if(ds.UseThemes)
                            {
                                // Themed ellipses are inset one pixel on every side; classic ones
                                // use the full rectangle.
                                rect.Inflate(-1, -1);
                            }
                            _UpDownPainter.DrawEllipsis(g, rect, item.Pressed, !item.Disabled);
                        }
                        break;
                    case ButtonStyle.Image:
                        if (image != null)
                        {
                            // Centred at natural size with integer halves: a 16x16 image in 17x20
                            // at (100,5) lands at (100,7).
                            g.DrawImageUnscaled(image, rect.X + (rect.Width - image.Width)/2, rect.Y + (rect.Height - image.Height)/2);
                        }
                        else if (imageIndex >= 0 && il != null)
                        {
                            // Index drawing centres the list's ImageSize inside a rectangle inset
                            // by one pixel per side.
                            Rectangle renderingRectangle = Rectangle.Inflate(rect, -1, -1);
                            il.Draw(g, renderingRectangle.X + (renderingRectangle.Width - il.ImageSize.Width) / 2, renderingRectangle.Y + (renderingRectangle.Height - il.ImageSize.Height) / 2, imageIndex);
                        }
                        break;
                    case ButtonStyle.TextButton:
                        // An empty caption draws nothing.
                        if (item.Text.Length > 0)
                        {
                            TextFormat r = new TextFormat(!ds.CompatibleTextRendering);
                            r.Alignment = StringAlignment.Center;
                            r.LineAlignment = StringAlignment.Center;
                            // Centred both ways with clipping off, so text wider than the button
                            // can spill past it.
                            r.NoClipping = true;
                            if (item.IsRightToLeft(owner.RightToLeft))
                                r.RTLLayout = RightToLeft.Yes;

                            // Starts from the painter's ControlTextColor. Disabled uses the
                            // renderer's DisabledGlyphColor or else DisabledBorder; enabled uses
                            // GlyphColor only when the Office 2007 renderer exists.
                            Color textColor = _UpDownPainter.ControlTextColor;
                            if (item.Disabled)
                            {
                                if (ds.GetOffice2007Renderer() != null)
                                    textColor = ds.GetOffice2007Renderer().DisabledGlyphColor;
                                else
                                    textColor = ds.ColorTable.GetColor(GridColors.DisabledBorder);
                            }
                            else
                            {
                                if (ds.GetOffice2007Renderer() != null)
                                    textColor = ds.GetOffice2007Renderer().GlyphColor;
                            }
                            r.DrawText(g, item.Text, rect, owner.DefaultFont, textColor);
                        }
                        break;
                    case ButtonStyle.DownArrow:
                        // With themes on and no Office style, no arrow is drawn here.
                        if (ds.GetOffice2007Renderer() != null)
                        {
                            ds.GetOffice2007Renderer().DrawButtonArrow(g, rect, arrowType, item.Hot, item.Pressed, item.Disabled);
                        }
                        else if (ds.IsOfficeStyle)
                        {
                            Pen outPen;
                            if (!item.Disabled)
                                outPen = new Pen(ds.ColorTable.GetColor(GridColors.ButtonText));
                            else
                                outPen = new Pen(ds.ColorTable.GetColor(GridColors.DisabledBorder));

                            ControlStyle.DrawArrow(g, arrowSpace, rect, arrowType, outPen);
                            outPen.Dispose();
                        }
                        else if (!ds.UseThemes)
                        {
                            // These pens come from _UpDownPainter and are not disposed here,
                            // unlike the pens this method creates.
                            Pen outPen;
                            if (item.Disabled)
                                outPen = _UpDownPainter.GetDisabledTextPen();
                            else
                                outPen = _UpDownPainter.GetTextPen();
                            if (item.ItemType == LayoutItemType.CellDownButton ||
                                item.ItemType == LayoutItemType.CellUpButton)
                            {
                                // Classic spin buttons size the arrow from height instead of
                                // width: a 9-pixel-high half gives 11.
                                arrowSpace = rect.Height + 2;
                            }
                            ControlStyle.DrawArrow(g, arrowSpace, rect, arrowType, outPen);
                        }
                        break;
                }
            }
        }
    }
}
