/*
 * Paints grid design-surface elements (column headers, filter tabs, round arrow handles and filter
 * splitters) using colours that the constructor reads once from the current Windows theme. The
 * constructor sets every Color field. The pen and brush properties then build GDI+ objects from
 * those colours on first use and cache them in private fields until Dispose releases them and sets
 * the fields back to null, so a later access builds them again. Each paint method takes a Graphics
 * and bounds from the caller, fills a gradient background, draws inset border lines, and places
 * images recoloured so their black pixels take a theme colour.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace Janus.Web.GridEX.Designer.Internal
{
    /// <summary>
    /// Holds the four glyph images and the theme colours. Dispose is a plain public method, so the
    /// cached pens and brushes are released only when a caller invokes it.
    /// </summary>
    internal class JanusGridEXUIRenderer
    {
        /// <summary>
        /// The four images are kept as given and may be null; the handle and sort painters then
        /// skip drawing them.
        /// </summary>
        public JanusGridEXUIRenderer(Image downImage, Image upImage, Image sortedAsc, Image sortedDesc)
        {
            this.sortedAsc = sortedAsc;
            this.sortedDesc = sortedDesc;
            this.downImage = downImage;
            this.upImage = upImage;
            // Each OpenThemeData handle is closed with CloseThemeData once its colours are read,
            // and every OLE colour value is converted with ColorTranslator.FromOle.
            IntPtr theme = NativeMethods.OpenThemeData(IntPtr.Zero, "");
            int color = NativeMethods.GetThemeSysColor(theme, 15);
            ShadowOfControl = ColorTranslator.FromOle(color);
            color = NativeMethods.GetThemeSysColor(theme, 18);
            ShadowControlLightColor = ColorTranslator.FromOle(color);
            NativeMethods.GetThemeColor(theme, 1, 1, 3822, ref color);
            lightControl = ColorTranslator.FromOle(color);
            NativeMethods.GetThemeColor(theme, 1, 1, 3823, ref color);
            _Trans = ColorTranslator.FromOle(color);
            // These two colours come from SystemColors rather than theme data, so they follow the
            // Windows system colour settings.
            LightShadowColor = SystemColors.ControlLightLight;
            shadowControl = SystemColors.ControlDark;
            NativeMethods.CloseThemeData(theme);
            // A second handle is opened for the remaining colours and closed at the end of the
            // constructor.
            theme = NativeMethods.OpenThemeData(IntPtr.Zero, "");
            NativeMethods.GetThemeColor(theme, 12, 1, 3802, ref color);
            ShadowControlDarker = ColorTranslator.FromOle(color);
            NativeMethods.GetThemeColor(theme, 12, 1, 3803, ref color);
            ShadowControlDark = ColorTranslator.FromOle(color);
            NativeMethods.GetThemeColor(theme, 8, 1, 3810, ref color);
            ShadowHighlight = ColorTranslator.FromOle(color);
            NativeMethods.GetThemeColor(theme, 1, 1, 3810, ref color);
            ControlShadowTrans = ColorTranslator.FromOle(color);
            NativeMethods.CloseThemeData(theme);
        }

        #region Colors

        /// <summary>
        /// Drawn by PaintHeader for an ascending sort, centred at its own size and recoloured
        /// rather than scaled.
        /// </summary>
        private Image sortedAsc;

        private Image sortedDesc;

        /// <summary>
        /// downImage and upImage are the arrows DrawHandle chooses between using its up flag.
        /// </summary>
        private Image downImage;

        private Image upImage;

        /// <summary>
        /// Light end of the header and splitter gradients, and the colour of the light top and left
        /// edge lines.
        /// </summary>
        internal Color LightShadowColor;

        internal Color ShadowControlDarker;

        internal Color ShadowControlDark;

        internal Color ShadowHighlight;

        internal Color shadowControl;

        internal Color ShadowControlLightColor;

        internal Color ShadowOfControl;

        internal Color lightControl;

        internal Color _Trans;

        internal Color ControlShadowTrans;

        

        #endregion

        #region SolidBrushes and Pens
        /// <summary>
        /// Each field below is created by its property on first access; null means it has not been
        /// created yet or has already been disposed.
        /// </summary>
        private Brush solidShadowControlDark;

        private Brush solidShadowControlDarker;

        private Pen penShadowOfControl;
        private Pen penShadowOfControlDarker;
        private Pen penShadowControlDark;
        private Pen penShadowControlDarker;
        private Pen penShadowControlLight;
        private Brush solidShadowControlLight;
        private Brush solidShadowOfControl;
        private Pen penShadowControlLight2;
        private Brush solidControl;


        #endregion

        #region Disposal

        /// <summary>
        /// Disposes each cached pen and brush that exists and sets its field to null, so a second
        /// call does nothing more and a later property access creates a fresh object.
        /// </summary>
        public void Dispose()
        {
            if (penShadowOfControl != null)
            {
                penShadowOfControl.Dispose();
                penShadowOfControl = null;
            }
            if (penShadowControlDark != null)
            {
                penShadowControlDark.Dispose();
                penShadowControlDark = null;
            }
            if (solidShadowControlLight != null)
            {
                solidShadowControlLight.Dispose();
                solidShadowControlLight = null;
            }
            if (penShadowControlLight != null)
            {
                penShadowControlLight.Dispose();
                penShadowControlLight = null;
            }
            if (penShadowControlDarker != null)
            {
                penShadowControlDarker.Dispose();
                penShadowControlDarker = null;
            }
            if (solidShadowControlDark != null)
            {
                solidShadowControlDark.Dispose();
                solidShadowControlDark = null;
            }
            if (solidShadowControlDarker != null)
            {
                solidShadowControlDarker.Dispose();
                solidShadowControlDarker = null;
            }
            if (solidShadowOfControl != null)
            {
                solidShadowOfControl.Dispose();
                solidShadowOfControl = null;
            }
            if (solidControl != null)
            {
                solidControl.Dispose();
                solidControl = null;
            }
            if (penShadowControlLight2 != null)
            {
                penShadowControlLight2.Dispose();
                penShadowControlLight2 = null;
            }
            if (penShadowOfControlDarker != null)
            {
                penShadowOfControlDarker.Dispose();
                penShadowOfControlDarker = null;
            }
        }

        #endregion
        /// <summary>
        /// Unlike the other properties, this one returns a new brush on every call, and the caller
        /// owns it.
        /// </summary>
        public Brush SolidControlToolColor { get { return new SolidBrush(ControlShadowTrans); } }
        public Brush SolidShadowControlDark { get { if (solidShadowControlDark == null) solidShadowControlDark = new SolidBrush(ShadowControlDark); return solidShadowControlDark; } }
        public Brush SolidShadowControlDarker { get { if (solidShadowControlDarker == null) solidShadowControlDarker = new SolidBrush(ShadowControlDarker); return solidShadowControlDarker; } }
        /// <summary>
        /// Vertical (90 degree) gradient from LightShadowColor at the top to ShadowOfControl at the
        /// bottom; the caller disposes it.
        /// </summary>
        public Brush GetVertigradient(Rectangle rect) { return new LinearGradientBrush(rect, LightShadowColor, ShadowOfControl, 90f); }
        /// <summary>
        /// Same gradient with the colours swapped, darker at the top; PaintHeader uses it for a
        /// selected column.
        /// </summary>
        public Brush GetModifiedHeaderGradient(Rectangle rect) { return new LinearGradientBrush(rect, ShadowOfControl, LightShadowColor, 90f); }
        /// <summary>
        /// Cached in penShadowOfControl; its colour is a Blend of ShadowOfControl and lightControl
        /// with weight 0.75.
        /// </summary>
        public Pen ShadowControlLight { get { if (penShadowOfControl == null) penShadowOfControl = new Pen(PaintHelper.BlendColors(ShadowOfControl, lightControl, 0.75f)); return penShadowOfControl; } }
        /// <summary>
        /// Cached in penShadowOfControlDarker; it uses the same two colours as ShadowControlLight,
        /// blended at 0.5.
        /// </summary>
        public Pen PenShadowControlLight2 { get { if (penShadowOfControlDarker == null) penShadowOfControlDarker = new Pen(PaintHelper.BlendColors(ShadowOfControl, lightControl, 0.5f)); return penShadowOfControlDarker; } }
        public Pen PenShadowControlLight { get { if (penShadowControlLight == null) penShadowControlLight = new Pen(LightShadowColor); return penShadowControlLight; } }
        /// <summary>
        /// PenShadowControlDark and PenShadowControlLight4 blend shadowControl with ShadowOfControl
        /// at 0.35 and 0.1, and are cached in penShadowControlDark and penShadowControlDarker.
        /// </summary>
        public Pen PenShadowControlDark { get { if (penShadowControlDark == null) penShadowControlDark = new Pen(PaintHelper.BlendColors(shadowControl, ShadowOfControl, 0.35f)); return penShadowControlDark; } }
        public Pen PenShadowControlLight4 { get { if (penShadowControlDarker == null) penShadowControlDarker = new Pen(PaintHelper.BlendColors(shadowControl, ShadowOfControl, 0.1f)); return penShadowControlDarker; } }
        public Brush SolidShadowControlLight { get { if (solidShadowControlLight == null) solidShadowControlLight = new SolidBrush(ShadowControlLightColor); return solidShadowControlLight; } }
        /// <summary>
        /// Fills the header background, draws a border chosen by state (selected column, filtered
        /// column or plain), then reserves room for a sort glyph and paints the text and image.
        /// Selection takes priority over withFilter, so a selected header never shows the filter
        /// border.
        /// </summary>
        public void PaintHeader(Graphics graphics, Rectangle bounds, LayoutItem layoutResult, Font font, string headerText, bool withFilter, bool vertSelected, SortOrder sortOrder, Image image, PaintGridEXFormatStyle headerstyle, StringFormat format, Brush foreColor)
        {
            Rectangle rectangle = bounds;
            Brush brush;
            if (vertSelected)
            {
                brush = GetModifiedHeaderGradient(rectangle);
            }
            else
            {
                brush = GetVertigradient(rectangle);
            }
            // The gradient brush is created for each call and disposed straight after the fill.
            graphics.FillRectangle(brush, rectangle);
            brush.Dispose();
            // Selected column: only the bottom and right edge lines are drawn, followed by a
            // 2-pixel inset.
            if (vertSelected)
            {
                 graphics.DrawLine(ShadowControlLight, rectangle.Left, rectangle.Bottom - 1, rectangle.Right - 1, rectangle.Bottom - 1);
                graphics.DrawLine(ShadowControlLight, rectangle.Right - 1, rectangle.Top, rectangle.Right - 1, rectangle.Bottom - 1);
                rectangle.Inflate(-2, -2);

               
            }
            else
                if (withFilter)
                {
                    // Filtered column: the border pen comes from a vertical gradient that runs
                    // from a blend of LightShadowColor and _Trans to a blend of red and _Trans.
                    // Its rectangle starts one pixel higher and is one pixel taller than the
                    // header.
                    brush = new LinearGradientBrush(new Rectangle(rectangle.X, rectangle.Y - 1, rectangle.Width, rectangle.Height + 1), PaintHelper.BlendColors(LightShadowColor, _Trans, 0.5f), PaintHelper.BlendColors(Color.Red, _Trans, 0.35f), 90f);

                    Pen borderPen = new Pen(brush);
                    // Outer ring: the top and left edges use the gradient pen, and the bottom and
                    // right edges use ShadowControlLight.
                    graphics.DrawLine(borderPen, rectangle.Left, rectangle.Top, rectangle.Right - 1, rectangle.Top);
                    graphics.DrawLine(borderPen, rectangle.Left, rectangle.Bottom - 1, rectangle.Left, rectangle.Top);
                    graphics.DrawLine(ShadowControlLight, rectangle.Left, rectangle.Bottom - 1, rectangle.Right - 1, rectangle.Bottom - 1);
                    graphics.DrawLine(ShadowControlLight, rectangle.Right - 1, rectangle.Top, rectangle.Right - 1, rectangle.Bottom - 1);

                    rectangle.Inflate(-1, -1);

                    // After a 1-pixel inset the gradient pen draws a second bottom and right pair;
                    // the rectangle then shrinks by one more pixel and a full inner frame is
                    // drawn.
                    graphics.DrawLine(borderPen, rectangle.Left, rectangle.Bottom - 1, rectangle.Right - 1, rectangle.Bottom - 1);
                    graphics.DrawLine(borderPen, rectangle.Right - 1, rectangle.Top, rectangle.Right - 1, rectangle.Bottom - 1);

                    rectangle.Width -= 1;
                    rectangle.Height -= 1;
                    graphics.DrawLine(borderPen, rectangle.Left, rectangle.Top, rectangle.Right - 2, rectangle.Top);
                    graphics.DrawLine(borderPen, rectangle.Left, rectangle.Bottom - 1, rectangle.Left, rectangle.Top + 1);
                    graphics.DrawLine(borderPen, rectangle.Left, rectangle.Bottom - 1, rectangle.Right - 1, rectangle.Bottom - 1);
                    graphics.DrawLine(borderPen, rectangle.Right - 1, rectangle.Top, rectangle.Right - 1, rectangle.Bottom - 1);
                    
                    // The pen and its brush are owned here and disposed; the cached pens are left
                    // alone.
                    borderPen.Dispose();
                    brush.Dispose();
                    rectangle.Width -= 1;
                    rectangle.Height -= 1;
               
                }
                else
                {
                   // Plain header: a light top and left edge, then bottom and right edges that
                   // darken step by step, each pair one pixel further in.
                   graphics.DrawLine(PenShadowControlLight, rectangle.Left, rectangle.Bottom - 1, rectangle.Left, rectangle.Top);
                   graphics.DrawLine(PenShadowControlLight, rectangle.Left, rectangle.Top, rectangle.Right - 1, rectangle.Top);
                   graphics.DrawLine(ShadowControlLight, rectangle.Left, rectangle.Bottom - 1, rectangle.Right - 1, rectangle.Bottom - 1);
                   graphics.DrawLine(ShadowControlLight, rectangle.Right - 1, rectangle.Top, rectangle.Right - 1, rectangle.Bottom - 1);


                   rectangle.Inflate(-1, -1);
                   graphics.DrawLine(PenShadowControlDark, rectangle.Left, rectangle.Bottom - 1, rectangle.Right - 1, rectangle.Bottom - 1);
                   graphics.DrawLine(PenShadowControlDark, rectangle.Right - 1, rectangle.Top, rectangle.Right - 1, rectangle.Bottom - 1);

                   rectangle.Width -= 1;
                   rectangle.Height -= 1;
                   graphics.DrawLine(PenShadowControlLight4, rectangle.Left, rectangle.Bottom - 1, rectangle.Right - 1, rectangle.Bottom - 1);
                   graphics.DrawLine(PenShadowControlLight4, rectangle.Right - 1, rectangle.Top, rectangle.Right - 1, rectangle.Bottom - 1);
                   rectangle.Width -= 1;
                   rectangle.Height -= 1;
                   
                }
             
           

            // Text placement comes from layoutResult applied to the original bounds, so the insets
            // the border branches made to rectangle do not move the text or the glyph.
            Rectangle clientTextRectangle = layoutResult.GetRenderRectangle(bounds);
            // A sort glyph is drawn only when the text area is wider than 16 pixels. It takes a
            // 16-pixel strip at the right and the text loses that width: a 90-pixel area puts the
            // glyph at Right-16 and leaves 74 pixels for text. SortOrder.None reserves nothing.
            if (clientTextRectangle.Width > 16)
            {
                Rectangle glyphRectangle;
                if (sortOrder == SortOrder.Ascending)
                {
                    glyphRectangle = new Rectangle(clientTextRectangle.Right - 16, clientTextRectangle.Top, 16, clientTextRectangle.Height);
                    // Black pixels of the arrow are drawn in shadowControl.
                    PaintRemapImage(graphics, sortedAsc, glyphRectangle, shadowControl);
                    clientTextRectangle.Width -= 16;
                }
                else if (sortOrder == SortOrder.Descending)
                {
                    glyphRectangle = new Rectangle(clientTextRectangle.Right - 16, clientTextRectangle.Top, 16, clientTextRectangle.Height);
                    PaintRemapImage(graphics, sortedDesc, glyphRectangle, shadowControl);
                    clientTextRectangle.Width -= 16;
                }

            }
            // A non-null foreColor replaces the default SolidShadowControlLight brush; neither
            // brush is disposed here.
            Brush headerpenFore = this.SolidShadowControlLight;
            if (foreColor != null)
                headerpenFore = foreColor;
            PaintHelper.DrawImageAndText(graphics, headerpenFore, headerText, image, clientTextRectangle, headerstyle.ImageHorizontalAlignment, headerstyle.ImageVerticalAlignment,format, font, false);
        }
        /// <summary>
        /// Horizontal (0 degree) gradient between two blends of LightShadowColor and
        /// ShadowHighlight (0.95 and 0.5), used for unselected filter tabs; the caller disposes it.
        /// </summary>
        public Brush GetFilterGroupGradient(Rectangle rect)
        {
            return new LinearGradientBrush(rect, PaintHelper.BlendColors(LightShadowColor, ShadowHighlight, 0.95f), PaintHelper.BlendColors(LightShadowColor, ShadowHighlight, 0.5f), 0f);
        }
        /// <summary>
        /// Gradient for a selected tab, from ShadowControlDarker to a 0.25 blend of
        /// LightShadowColor and ShadowControlDarker.
        /// </summary>
        public Brush GetFilterItemGradient(Rectangle rect) { return new LinearGradientBrush(rect, ShadowControlDarker, PaintHelper.BlendColors(LightShadowColor, ShadowControlDarker, 0.25f), 0f); }
        /// <summary>
        /// Draws one filter tab: a chamfered background, an optional image, then text. It always
        /// returns true.
        /// </summary>
        public bool DrawFilterGroup(Graphics graphics, Rectangle rectangle, Font font, string filterText, bool selected, Image selImage, StringFormat textalignment, bool isfilterItem, int indentImage, Brush foreColor)
        {
            // The gradient is built on a rectangle one pixel wider on each side, so its end
            // colours sit just outside the visible shape; the rectangle is restored before the
            // path is built.
            rectangle.Inflate(1, 0);
            Brush brush;
            if (selected) { brush = GetFilterItemGradient(rectangle); }
            else { brush = GetFilterGroupGradient(rectangle); }
            rectangle.Inflate(-1, 0);
            GraphicsPath graphicsPath = new GraphicsPath();
            // The polygon has a flat bottom and straight sides, with both top corners cut by 2
            // pixels, and its last point repeats the first. Antialiasing is on only for the fill
            // and is then set to Default, which replaces any mode the caller had set.
            Point[] pt = new Point[7];
            pt[0] = new Point(rectangle.Left, rectangle.Bottom);
            pt[1] = new Point(rectangle.Left, rectangle.Top + 2);
            pt[2] = new Point(rectangle.Left + 2, rectangle.Top);
            pt[3] = new Point(rectangle.Right - 2, rectangle.Top);
            pt[4] = new Point(rectangle.Right, rectangle.Top + 2);
            pt[5] = new Point(rectangle.Right, rectangle.Bottom);
            pt[6] = new Point(rectangle.Left, rectangle.Bottom);
            graphicsPath.AddPolygon(pt); graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.FillPath(brush, graphicsPath); graphics.SmoothingMode = SmoothingMode.Default; brush.Dispose();
            // indentImage moves all later content right and narrows the area by the same amount;
            // for example, an indent of 16 on a 120-pixel tab leaves 104 pixels.
            rectangle.X += indentImage;
            rectangle.Width -= indentImage;

            if (selImage != null)
            {
                // The image is drawn at its own size, 2 pixels from the left and centred
                // vertically, clipped to the content area; the previous clip is then restored.
                // Text starts after the image width plus 4 pixels.
                Region clientRegion = new Region(rectangle);
                Region old = graphics.Clip;
                graphics.Clip = clientRegion;
                graphics.DrawImage(selImage, rectangle.Left + 2, rectangle.Top + (rectangle.Height - selImage.Height) / 2, selImage.Width, selImage.Height);

                graphics.Clip = old;
                clientRegion.Dispose(); clientRegion = null;
                rectangle.X += selImage.Width + 4; rectangle.Width -= selImage.Width + 4;
            }
            else
            {
                // Without an image, the text gets 2 pixels of padding on each side.
                rectangle.Inflate(-2, 0);
            }
            if (filterText != null && filterText.Length > 0)
            {
                // Text brush: a selected tab always uses SolidShadowControlDark; otherwise
                // foreColor is used if given, else SolidShadowControlDarker.
                if (selected) { brush = SolidShadowControlDark; }
                else if (foreColor != null)
                    brush = foreColor;
                else brush = SolidShadowControlDarker;
                // A filter item keeps a square at the right as wide as the tab is tall, so a
                // 20-pixel-high item loses 20 pixels of text width; no text is drawn when no width
                // remains.
                if (isfilterItem) { rectangle.Width -= rectangle.Height; }
                if (rectangle.Width > 0)
                {
                    graphics.DrawString(filterText, font, brush, (RectangleF)rectangle, textalignment);
                }
            }
            return true;
        }
        /// <summary>
        /// Alpha-192 fills for DrawHandle: this one uses ShadowControlDarker (cached in
        /// solidControl), and SolidShadowControlDarker192 uses ShadowControlDark (cached in
        /// solidShadowOfControl).
        /// </summary>
        public Brush SolidShadowControlLight192 { get { if (solidControl == null) solidControl = new SolidBrush(Color.FromArgb(192, ShadowControlDarker)); return solidControl; } }
        public Brush SolidShadowControlDarker192 { get { if (solidShadowOfControl == null) solidShadowOfControl = new SolidBrush(Color.FromArgb(192, ShadowControlDark)); return solidShadowOfControl; } }
        /// <summary>
        /// One-pixel outline of the handle circle, in ShadowHighlight at alpha 192.
        /// </summary>
        public Pen Control192 { get { if (penShadowControlLight2 == null) penShadowControlLight2 = new Pen(Color.FromArgb(192, ShadowHighlight), 1f); return penShadowControlLight2; } }
        /// <summary>
        /// Draws a round button with an up or down arrow. It always returns true.
        /// </summary>
        public bool DrawHandle(Graphics graphics, Rectangle rectangle, bool highlighted, bool up, bool pressed)
        {
            // Inset by 2, then shorten the longer side so the ellipse is a circle anchored at the
            // top-left; for example, 20x14 becomes 16x10 and then 10x10.
            rectangle.Inflate(-2, -2);
            if (rectangle.Width != rectangle.Height)
            {
                if (rectangle.Width > rectangle.Height) { rectangle.Width = rectangle.Height; }
                else { rectangle.Height = rectangle.Width; }
            }
            Brush brush;
            if (highlighted) { brush = SolidShadowControlLight192; }
            else { brush = SolidShadowControlDarker192; }
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.FillEllipse(brush, rectangle);
            graphics.DrawEllipse(Control192, rectangle);
            graphics.SmoothingMode = SmoothingMode.Default;
            // The arrow is centred in a rectangle moved one pixel right and one pixel down.
            rectangle.Offset(1, 1);
            Image image;
            if (up) { image = upImage; }
            else { image = downImage; }
            Color color;
            // Pressed always gives ShadowHighlight; otherwise a highlighted handle uses
            // ShadowControlDark and a normal one uses ShadowControlDarker.
            if (highlighted)
            {
                if (pressed) { color = ShadowHighlight; }
                else { color = ShadowControlDark; }
            }
            else
                if (pressed) { color = ShadowHighlight; }
                else { color = ShadowControlDarker; }
            // Uses the same black-to-colour remap and centring as PaintRemapImage; with a null
            // image only the circle is drawn.
            if (image != null)
            {
                ImageAttributes imageAttributes = new ImageAttributes();
                ColorMap colorMap = new ColorMap(); colorMap.NewColor = color;
                colorMap.OldColor = Color.Black;
                ColorMap[] colorMaps = null; colorMaps = new ColorMap[] { colorMap };
                imageAttributes.SetRemapTable(colorMaps);
                Rectangle destRect = new Rectangle(rectangle.Left + (rectangle.Width - image.Width) / 2, rectangle.Top + (rectangle.Height - image.Height) / 2, image.Width, image.Height);
                graphics.DrawImage(image, destRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, imageAttributes);

            }
            return true;
        }
        /// <summary>
        /// Draws image at its own size, centred in rectangle, with black pixels replaced by
        /// newColor; a null image draws nothing. An 8x8 image in a 16x20 rectangle lands at
        /// (Left+4, Top+6). An image larger than rectangle extends past it, because the offsets
        /// become negative.
        /// </summary>
        public static void PaintRemapImage(Graphics graphics, Image image, Rectangle rectangle, Color newColor)
        {
            if (image != null)
            {
                ImageAttributes imageAttributes = new ImageAttributes();
                ColorMap colorMap = new ColorMap(); colorMap.NewColor = newColor;
                colorMap.OldColor = Color.Black;
                ColorMap[] colorMaps = null; colorMaps = new ColorMap[] { colorMap };
                imageAttributes.SetRemapTable(colorMaps);
                Rectangle destRect = new Rectangle(rectangle.Left + (rectangle.Width - image.Width) / 2, rectangle.Top + (rectangle.Height - image.Height) / 2, image.Width, image.Height);

                graphics.DrawImage(image, destRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, imageAttributes);
            }
        }
        /// <summary>
        /// The same gradient that GetVertigradient returns.
        /// </summary>
        private Brush CreateVertiGradient(Rectangle rect) { return new LinearGradientBrush(rect, LightShadowColor, ShadowOfControl, 90f); }
        /// <summary>
        /// Paints the small filter button: a gradient fill, a border chosen by ownCell, then a
        /// minus sign, or a plus sign when horizontal is false. It always returns true.
        /// </summary>
        public bool PaintFilterSplitter(Graphics graphics, Rectangle rectangle, bool ownCell, bool horizontal)
        {
            // rect keeps the original bounds, so the sign lands in the same place whatever the
            // border branch does to rectangle.
            Rectangle rect = rectangle; Brush backBrush = CreateVertiGradient(rectangle); graphics.FillRectangle(backBrush, rectangle); backBrush.Dispose();
            if (ownCell)
            {
                // ownCell uses the same red-tinted gradient as a filtered header in PaintHeader,
                // drawn through the shaded-rectangle helper.
                backBrush = new LinearGradientBrush(rectangle, PaintHelper.BlendColors(LightShadowColor, _Trans, 0.5f), PaintHelper.BlendColors(Color.Red, _Trans, 0.35f), 90f);
                Pen pen = new Pen(backBrush);
                PaintHelper.DrawFlatBorder(graphics, pen, rectangle); pen.Dispose();
            }
            else
            {
                PaintHelper.DrawFlatBorder(graphics, ShadowControlLight, rectangle);
                // These lines stop one pixel short of each corner. The two inner rings after them
                // add a light top and left edge and darker bottom and right edges.
                graphics.DrawLine(PenShadowControlLight2, rectangle.Left, rectangle.Bottom - 2, rectangle.Left, rectangle.Top + 1);
                graphics.DrawLine(PenShadowControlLight2, rectangle.Left + 1, rectangle.Top, rectangle.Right - 2, rectangle.Top);
                graphics.DrawLine(PenShadowControlLight2, rectangle.Left + 1, rectangle.Bottom - 1, rectangle.Right - 2, rectangle.Bottom - 1);
                graphics.DrawLine(PenShadowControlLight2, rectangle.Right - 1, rectangle.Top + 1, rectangle.Right - 1, rectangle.Bottom - 2);
                rectangle.Inflate(-1, -1);
                graphics.DrawLine(PenShadowControlLight, rectangle.Left, rectangle.Bottom - 1, rectangle.Left, rectangle.Top);
                graphics.DrawLine(PenShadowControlLight, rectangle.Left, rectangle.Top, rectangle.Right - 1, rectangle.Top);
                graphics.DrawLine(PenShadowControlDark, rectangle.Left, rectangle.Bottom - 1, rectangle.Right - 1, rectangle.Bottom - 1);
                graphics.DrawLine(PenShadowControlDark, rectangle.Right - 1, rectangle.Top + 2, rectangle.Right - 1, rectangle.Bottom - 1);
                rectangle.Inflate(-1, -1);
                graphics.DrawLine(PenShadowControlLight4, rectangle.Left + 1, rectangle.Bottom - 1, rectangle.Right - 1, rectangle.Bottom - 1);
                graphics.DrawLine(PenShadowControlLight4, rectangle.Right - 1, rectangle.Top + 3, rectangle.Right - 1, rectangle.Bottom - 1);

            }
            // The sign's rectangle is a 2-pixel inset, then one pixel narrower and shorter. A
            // 16x16 button at (0,0) gives (2,2,11,11), so the bar runs from x 2 to x 13 at y 7 and
            // the vertical stroke sits at x 7.
            rect.Inflate(-2, -2); rect.Width -= 1; rect.Height -= 1;
            graphics.DrawLine(SystemPens.ControlText, rect.Left, rect.Top + rect.Height / 2, rect.Right, rect.Top + rect.Height / 2);
            if (!horizontal)
            {
                graphics.DrawLine(SystemPens.ControlText, rect.Left + rect.Width / 2, rect.Top, rect.Left + rect.Width / 2, rect.Bottom);
            }
            return true;
        }
    }
}
