/*
 * Measures and paints the rows of a popup command menu for a UICommandManager. Setting
 * CommandManager, which the constructor does, derives the visual style, whether themes apply, the
 * popup settings, the base background style and a border pen. MeasureItemHeight must run before
 * painting: it lazily creates the text formatter, stores the font the painters use and widens the
 * icon column shared by all rows. PaintItem fills the row, sets the JNSCA bounds in
 * SetItemRectangle, paints the selection and any editor box, then draws either a single line for
 * window-background items or the icon, text, shortcut and submenu arrow.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Internal;
using Janus.Windows.Common;
using View = Janus.Windows.UI.CommandBars.View;
namespace Janus.Windows.UI.Internal
{
    internal class JNSDN
    {
        /// <summary>
        /// Width of the icon column shared by every row; it starts at 24 and only grows, as
        /// MeasureItemHeight finds wider images, so all rows stay aligned.
        /// </summary>
        private int iconAreaWidth = 24;

        private UIPopupSettings settings;
        private UIFormatStyle backgroundStyle;

        private TextFormat gdi;
        private UICommandManager commandManager;
        private Font smallFont;
        private VisualStyle visualStyle;
        private JanusColorScheme colorScheme;
        private bool useThemes;
        private Color popupGripperColor;
        private Pen borderPen;
        internal JNSDN(UICommandManager commandManager)
        {
            this.colorScheme = commandManager.ColorScheme;
            this.CommandManager = commandManager;
            if (this.colorScheme != null)
            {
                if (!this.useThemes)
                    this.popupGripperColor = JNSCB.GetColor(ColorName.Control, this.colorScheme);
            }
        }
        /// <summary>
        /// Lookup order is the command's own Image, then ImageKey if the list contains it, then
        /// ImageIndex if in range; anything else, or any exception from the list, yields null.
        /// </summary>
        private Image GetCommandImage(UICommand command)
        {
            if (command.Image != null)
                return command.Image;

            ImageList ls = commandManager.GetImageList(View.SmallIcons, command);
            if (ls != null)
            {
                try
                {
                    if (command.ImageKey.Length > 0 && ls.Images.ContainsKey(command.ImageKey))
                        return ls.Images[command.ImageKey];
                    else if (command.ImageIndex >= 0 && command.ImageIndex < ls.Images.Count)
                        return ls.Images[command.ImageIndex];
                }
                catch
                {
                    return null;
                }
            }

            return null;
        }
        /// <summary>
        /// Height starts at font height plus 6, rises to image height plus 2 if that is larger,
        /// then adds 4. A 15 px font with a 16 px image gives 21, then 25; with SmallImageSize
        /// 32x32 it gives max(21, 34) + 4 = 38.
        /// </summary>
        public int MeasureItemHeight(UICommand c, Font f)
        {
            // The formatter is built once and then reused by all later measuring and painting.
            if (this.gdi == null)
            {
                this.gdi = new TextFormat(!this.commandManager.UseCompatibleTextRendering);
                this.gdi.AllowAllMnemonics(false);
                this.gdi.HorizontalAlign = StringAlignment.Near;
                this.gdi.VerticalAlign = StringAlignment.Center;
                if (this.commandManager.UseMnemonic)
                    this.gdi.UseMnemonic = true;
            }
            // Painting draws with whichever font was measured last.
            this.smallFont = f;
            int h = (int)f.GetHeight() + 6;
            // Horizontal padding added to an image's width; the Standard style uses 6 instead of
            // 8.
            int q = 8;
            if (this.visualStyle == VisualStyle.Standard)
                q = 6;

            int w = 0;
            Size ss = this.commandManager.SmallImageSize;
            // Icon-column width is taken from actual images only when no fixed small-image size is
            // set; for example, a 32 px image in a non-Standard style widens the column to 40.
            if (ss.IsEmpty)
            {
                if (c.ImageMirroringIcons != null)
                {
                    w = c.ImageMirroringIcons.Width + q;
                    if (c.ImageMirroringIcons.Height + 2 > h)
                        h = c.ImageMirroringIcons.Height + 2;
                }
                else
                {
                    Image Image = GetCommandImage(c);
                    if (Image != null)
                    {
                        w = Image.Width + q;
                        if (Image.Height + 2 > h)
                            h = Image.Height + 2;
                    }
                }
            }
            else
                h = Math.Max(h, this.commandManager.SmallImageSize.Height + 2);
            if (c.Control != null && c.CommandType == CommandType.ControlPopup && c.CommandType == CommandType.ColorPickerCommand)
                return 0;
            if (this.iconAreaWidth < w)
                this.iconAreaWidth = w;
            h += 4;
            return h;
        }
        public UICommandManager CommandManager
        {
            get
            {
                return this.commandManager;
            }
            // All derived state is rebuilt only when a different manager is assigned.
            set
            {
                if (this.commandManager != value)
                {
                    this.commandManager = value;
                    if (this.commandManager != null)
                    {
                        this.visualStyle = this.commandManager.VisualStyle;
                        // The group of Office2003, VS2005 and Office2007 gets the gradient icon
                        // column.
                        bool vsv9 = this.visualStyle == VisualStyle.Office2003 || this.visualStyle == VisualStyle.VS2005 || this.visualStyle == VisualStyle.Office2007;
                        // Office2007, VS2010 and Office2010 always use themes; any other style
                        // does so only when the manager enables themes and the Office-theme check
                        // passes.
                        this.useThemes = this.visualStyle == VisualStyle.Office2007 || this.visualStyle == VisualStyle.VS2010 || this.visualStyle == VisualStyle.Office2010 ||  this.commandManager.UseThemes && JNSCO.UseOfficeTheme(vsv9);
                        this.settings = this.commandManager.GetPopupSettings(this.visualStyle);
                        // Writes the fore colour into the settings object the manager returned for
                        // this style.
                        this.settings.StateStyles.FormatStyle.ForeColor = JNSCB.GetColor(ColorName.ControlText, this.colorScheme);
                        if (this.useThemes)
                        {
                            if (vsv9)
                            {
                                // The scheme object supplies the icon-column gradient, hot colour,
                                // gripper colour and border colour, and is disposed once they are
                                // copied.
                                JNSCM csCtrl = new JNSCM("", this.visualStyle, this.commandManager.OfficeColorScheme, this.commandManager.OfficeCustomColor);
                                this.settings.ImageAreaFormatStyle.BackColor = csCtrl.MenuImageBackColor1;
                                this.settings.ImageAreaFormatStyle.BackColorGradient = csCtrl.MenuImageBackColor2;
                                this.settings.ImageAreaFormatStyle.BackgroundGradientMode = BackgroundGradientMode.Horizontal;

                                this.settings.StateStyles.HotFormatStyle.BackColor = csCtrl.HotControl;
                                this.settings.StateStyles.HotFormatStyle.Blend = 0;

                                this.popupGripperColor = csCtrl.MenuGripperColor;
                                this.backgroundStyle = new UIFormatStyle(this.settings.StateStyles.FormatStyle);
                                this.borderPen = new Pen(csCtrl.HotBorder);
                                csCtrl.Dispose();
                                csCtrl = null;
                            }
                            else
                            {
                                // Themed styles outside that group use a plain menu-coloured
                                // background; no border pen is created on this path.
                                this.backgroundStyle = new UIFormatStyle();
                                this.backgroundStyle.BackColor = SystemColors.Menu;
                                this.backgroundStyle.ForeColor = JNSCB.GetColor(ColorName.ControlText, this.colorScheme);
                            }
                        }
                        else
                        {
                            if (vsv9)
                                this.settings.ImageAreaFormatStyle.BackgroundGradientMode = BackgroundGradientMode.Horizontal;
                            this.backgroundStyle = new UIFormatStyle(this.settings.StateStyles.FormatStyle);
                            this.borderPen = new Pen(JNSCB.GetColor(ColorName.Highlight, this.colorScheme));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Builds a fresh style for each row: a copy of the background, overlaid with the item's
        /// own style if it has one, then with a hot look when hovered. Themed non-Office2003 hot
        /// rows get a solid highlight; others overlay the settings' hot style.
        /// </summary>
        private UIFormatStyle GetFormatStyle(JNSCA ca)
        {
            UIFormatStyle fs = new UIFormatStyle(this.backgroundStyle);

            if (!ca.Item.FormatStyle.IsEmpty())
                fs = fs.SetFormatStyle(ca.Item.FormatStyle);

            if (ca.IsHot())
            {
                if (this.useThemes && this.visualStyle != VisualStyle.Office2003)
                {
                    fs.BackColor = JNSCB.GetColor(ColorName.Highlight, this.colorScheme);
                    fs.Blend = 0;
                    fs.BackgroundGradientMode = BackgroundGradientMode.Solid;
                    fs.ForeColor = JNSCB.GetColor(ColorName.HighlightText, this.colorScheme);
                }
                else
                    fs = fs.SetFormatStyle(this.settings.StateStyles.HotFormatStyle);
            }

            return fs;
        }
        /// <summary>
        /// The row background is painted first, so the icon column and selection drawn later sit on
        /// top of it.
        /// </summary>
        public void PaintItem(Graphics g, JNSCA ca, Rectangle rect)
        {
            Brush brush = this.backgroundStyle.GetBackgroundBrush(rect);
            if (brush != null)
                g.FillRectangle(brush, rect);

            UIFormatStyle fs = this.GetFormatStyle(ca);

            bool useThemeIB = false;

            if (this.visualStyle != VisualStyle.Standard)
            {
                // The separate icon-column band appears in every style except Standard, but for
                // themed styles only in Office2003 and Office2007.
                if (!this.useThemes || this.visualStyle == VisualStyle.Office2003 || this.visualStyle == VisualStyle.Office2007)
                {
                    Rectangle backUp = new Rectangle(rect.X, rect.Y, this.iconAreaWidth, rect.Height);
                    Brush b = this.settings.ImageAreaFormatStyle.GetBackgroundBrush(backUp);
                    if (b != null)
                    {
                        g.FillRectangle(b, backUp);
                    }
                    this.settings.ImageAreaFormatStyle.Dispose();
                    useThemeIB = true;
                }
            }
            // Bounds must be set before SetItemBackup and the painters, which read ca.Bounds,
            // TextBounds and EditBounds.
            this.SetItemRectangle(g, ca, rect);
            this.SetItemBackup(g, ca, useThemeIB, fs, Rectangle.Empty);
            if (ca.Item != null && ca.Item.IsDrawWindowBackground)
                this.PaintWindowItem(g, ca);
            else
                this.PaintItem(g, ca, fs.ForeBrush, fs.BackColor, fs.ForeColor);
            fs.Dispose();
        }

        /// <summary>
        /// Draws one horizontal line in place of the usual icon and text. In Standard style it is a
        /// two-pixel etched line inset 13 px; other unthemed or Office2003/2007 menus get a single
        /// line starting past the icon column, and the remaining themed styles get one inset 1 px.
        /// </summary>
        private void PaintWindowItem(Graphics g, JNSCA ca)
        {
            if (!this.useThemes || this.visualStyle == VisualStyle.Office2003 || this.visualStyle == VisualStyle.Office2007)
            {
                if (this.visualStyle == VisualStyle.Standard)
                {
                    Pen darkPen = new Pen(JNSCB.GetColor(ColorName.ControlDark, this.colorScheme));
                    Pen pe = new Pen(ControlPaint.LightLight(JNSCB.GetColor(ColorName.Control, this.colorScheme)));
                    g.DrawLine(darkPen, ca.Bounds.X + 13, ca.Bounds.Y + 5, ca.Bounds.Right - 13, ca.Bounds.Y + 5);
                    g.DrawLine(pe, ca.Bounds.X + 13, ca.Bounds.Y + 6, ca.Bounds.Right - 13, ca.Bounds.Y + 6);
                    darkPen.Dispose();
                    pe.Dispose();
                }
                else
                {
                    Pen linePen = null;
                    if (this.useThemes)
                        linePen = new Pen(JNSCM.MenuWindowColor);
                    else
                        linePen = new Pen(JNSCB.GetColor(JNSCB.GetColor(ColorName.ControlDark, this.colorScheme), JNSCB.GetColor(ColorName.Window, this.colorScheme), 0.7f));

                    g.DrawLine(
                        linePen, ca.Bounds.X + ca.ImageBounds.Width + 8, ca.Bounds.Y + 1,
                        ca.Bounds.Right, ca.Bounds.Y + 1);
                    linePen.Dispose();
                    linePen = null;
                }
            }
            else
            {
                Pen linePen = new Pen(JNSCB.GetColor(JNSCB.GetColor(ColorName.ControlDark, this.colorScheme), JNSCB.GetColor(ColorName.Window, this.colorScheme), 0.7f));
                g.DrawLine(linePen, ca.Bounds.X + 1, ca.Bounds.Y + 3, ca.Bounds.Right - 2, ca.Bounds.Y + 3);
                linePen.Dispose();
                linePen = null;
            }
        }

        /// <summary>
        /// Text starts 6 px past the icon column. For an editor item the editor takes the rest of
        /// the row but never less than 35 px, taking the space from the text. With a 200 px row and
        /// 120 px text, the text spans 30..154 and the editor is 45 px wide; with 150 px text, wr
        /// is 15, so the text shrinks by 20 and the editor gets 35 px.
        /// </summary>
        private void SetItemRectangle(Graphics g, JNSCA ca, Rectangle rect)
        {
            int x = 0;

            int l = this.iconAreaWidth + x;
            ca.Bounds = rect;
            ca.ImageBounds = new Rectangle(rect.X + x, rect.Y, iconAreaWidth, rect.Height);

            if (ca.Item.HasEditor)
            {
                int ta = (int)this.gdi.MeasureString(g, ca.Text, smallFont, 0).Width + 4;
                ca.TextBounds = new Rectangle(rect.X + l + 6, rect.Y, ta, rect.Height);
                int wr = ca.Bounds.Width - ca.TextBounds.Right - 1;
                if (wr < 35)
                {
                    ca.TextBounds.Width = ca.TextBounds.Width - (35 - wr);
                    wr = 35;
                }
                ca.EditBounds = new Rectangle(ca.TextBounds.Right, rect.Y + 1, wr, rect.Height - 2);
            }
            else
                ca.TextBounds = new Rectangle(rect.X + l + 6, rect.Y, rect.Width - l - 8, rect.Height);
        }

        public void Dispose()
        {
            if (this.backgroundStyle != null)
                this.backgroundStyle.Dispose();
            if (this.gdi != null)
                this.gdi.Dispose();
            if (this.borderPen != null)
            {
                this.borderPen.Dispose();
                this.borderPen = null;
            }
        }

        /// <summary>
        /// Chooses the area to fill with the row style. A non-hot row with the icon band is left
        /// unpainted for selection-drawing items and in Standard style, and otherwise starts after
        /// the icon column when the item has a checked image. A hot row with the band is filled
        /// from the text start to the right edge, inset by 1. Rows without the band are filled
        /// across their full bounds.
        /// </summary>
        private void SetItemBackup(Graphics g, JNSCA ca, bool useThemeIB, UIFormatStyle fs, Rectangle rectSel)
        {
            Rectangle r = ca.Bounds;
            if (useThemeIB && !ca.IsHot())
            {
                if (ca.Item.AllowDrawSelection()
                    || this.visualStyle == VisualStyle.Standard)
                    return;

                if (this.useThemes && this.visualStyle != VisualStyle.Standard)
                {
                    Image img = JNSCB.GetCheckedImage(this.commandManager.GetImageList(View.SmallIcons, ca.Item), ca, View.SmallIcons);
                    if (img != null)
                    {
                        r.X += ca.ImageBounds.Width;
                        r.Width -= ca.ImageBounds.Width;
                    }
                }
            }
            else if (useThemeIB)
            {
                r = ca.TextBounds;
                r.Width = r.Width + ca.Bounds.Right - ca.TextBounds.Right;
                r.Inflate(-1, -1);
            }
            Brush brush = fs.GetBackgroundBrush(r);
            if (brush != null)
                g.FillRectangle(brush, r);
            // Editor items then get their input box painted over the fill.
            if (!ca.EditBounds.IsEmpty)
                this.PaintExpandFill(g, ca, fs);
        }
        /// <summary>
        /// Paints the editor box: a window-coloured fill, then a theme background or a border
        /// chosen by hover state and theming. Combo and font-picker items also get a drop-down
        /// button 11 px wide, 13 px from the right, which grows on hover.
        /// </summary>
        private void PaintExpandFill(Graphics g, JNSCA ca, UIFormatStyle fs)
        {
            g.FillRectangle(SystemBrushes.Window, ca.EditBounds);
            if (this.useThemes && this.visualStyle != VisualStyle.Office2003 && JNSCO.PlatformSupport)
            {
                JNSCO.RenderThemeBackground(g, ca.EditBounds, true, true);
                if (ca.Item.CommandType == CommandType.ComboBoxCommand || ca.Item.CommandType == CommandType.FontPickerCommand)
                {
                    // The themed drop-down button is as wide as a system vertical scroll bar,
                    // inset 1 px inside the box.
                    int s = SystemInformation.VerticalScrollBarWidth;
                    Rectangle q = new Rectangle(
                        ca.EditBounds.Right - s - 1, ca.EditBounds.Y + 1, s, ca.EditBounds.Height - 2);
                    JNSCM.DrawDropDown(g, q, ca.IsHot(), false, true);
                }
            }
            else if (!ca.IsHot())
            {
                Pen p = new Pen(this.popupGripperColor);
                JNSCB.DrawRectangle(g, p, ca.EditBounds);
                p.Dispose();
                p = null;
            }
            else if (this.useThemes)
            {
                Rectangle r = ca.EditBounds;
                r.Inflate(0, 1);
                JNSCB.DrawBorder(g, this.popupGripperColor, r, BorderStyle.SunkenLight3D);
            }
            else
                JNSCB.DrawRectangle(g, this.borderPen, ca.EditBounds);

            if (ca.Item.CommandType == CommandType.ComboBoxCommand || ca.Item.CommandType == CommandType.FontPickerCommand)
            {
                Rectangle cbRect = new Rectangle(ca.EditBounds.Right - 13, ca.EditBounds.Y + 2, 11, ca.EditBounds.Height - 4);
                Brush cbBrush = null;
                if (ca.IsHot())
                {
                    if (this.useThemes && this.visualStyle != VisualStyle.Office2003)
                    {
                        cbBrush = new SolidBrush(fs.ForeColorSolid);
                        cbRect.Inflate(2, 2);
                    }
                    else
                    {
                        cbBrush = new SolidBrush(this.popupGripperColor);
                        cbRect.Inflate(1, 1);
                    }
                }
                else
                    cbBrush = new SolidBrush(this.popupGripperColor);

                g.FillRectangle(cbBrush, cbRect);
                if (ca.IsHot() && !this.useThemes && this.borderPen != null)
                {
                    if (this.visualStyle == VisualStyle.Standard)
                        JNSCB.DrawBorder(g, this.popupGripperColor, cbRect, BorderStyle.RaisedLight3D);
                    else
                        JNSCB.DrawRectangle(g, this.borderPen, cbRect);
                }
                cbBrush.Dispose();
                cbBrush = null;
                using (Pen cbPen = new Pen(JNSCB.GetColor(ColorName.ControlText, this.colorScheme)))
                {
                    JNSCB.DrawDropDownArrow(g, 11, cbRect, 1, cbPen);
                }
            }
        }
        /// <summary>
        /// Empty mark colours fall back to the scheme's control and control-text colours. Images
        /// are centred in the icon column by integer division: a 16 px image in a 24x25 column
        /// shifts by 4 both ways.
        /// </summary>
        private void PaintItem(Graphics g, JNSCA ca, Brush textBrush, Color bkMark, Color fntMark)
        {
            Rectangle item = ca.ImageBounds;
            Size size = Size.Empty;

            bool selected = ca.Item.IsChecked;

            if (bkMark.IsEmpty)
                bkMark = JNSCB.GetColor(ColorName.Control, this.colorScheme);
            if (fntMark.IsEmpty)
                fntMark = JNSCB.GetColor(ColorName.ControlText, this.colorScheme);

            if (ca.Item.ImageMirroringIcons != null)
            {
                Size s = this.commandManager.SmallImageSize;
                if (s.IsEmpty)
                    size = ca.Item.ImageMirroringIcons.Size;
                else
                    size = this.commandManager.SmallImageSize;
                item.X += (item.Width - size.Width) / 2;
                item.Y += (item.Height - size.Height) / 2;
                item.Size = size;
                if (ca.IsHot() && this.visualStyle == VisualStyle.Standard && !this.useThemes)
                {
                    // The raised hover frame sits 2 px outside the image; the rectangle is shrunk
                    // back so the image itself is drawn at its centred size.
                    item.Inflate(2, 2);
                    JNSCB.DrawBorder(g, this.backgroundStyle.BackColor, item, BorderStyle.RaisedLight3D);
                    item.Inflate(-2, -2);
                }
                JNSCB.Draw(
                    g,
                    ca.Item.ImageMirroringIcons,
                    null,
                    -1,
                    null,
                    item,
                    ca.IsChecked(),
                    ca.IsHot(),
                    false,
                    bkMark,
                    this.visualStyle,
                    this.useThemes,
                    null);

            }
            else
            {
                ImageList ls = this.commandManager.GetImageList(View.SmallIcons, ca.Item);
                Image img = JNSCB.GetCheckedImage(ls, ca, View.SmallIcons);
                int ImageMirroringIndex = JNSCB.GetImageIndex(ls, ca, View.SmallIcons);
                if (img != null)
                {
                    if (this.commandManager.SmallImageSize.IsEmpty)
                        size = img.Size;
                    else
                        size = this.commandManager.SmallImageSize;
                    item.X += (item.Width - size.Width) / 2;
                    item.Y += (item.Height - size.Height) / 2;
                    item.Size = size;
                    if (ca.IsHot() && this.visualStyle == VisualStyle.Standard && !this.useThemes)
                    {
                        item.Inflate(2, 2);
                        JNSCB.DrawBorder(g, this.backgroundStyle.BackColor, item, BorderStyle.RaisedLight3D);
                        item.Inflate(-2, -2);
                    }
                    JNSCB.Draw(
                        g,
                        null,
                        img,
                        ImageMirroringIndex,
                        ls,
                        item,
                        ca.IsChecked(),
                        ca.IsHot(),
                        false,
                        bkMark,
                        this.visualStyle,
                        this.useThemes,
                        null);
                }
            }
            if (textBrush != null)
            {
                this.gdi.DrawString(g, ca.Text, ca.TextBounds, this.smallFont, textBrush);
                if (ca.Key != "")
                {
                    // The shortcut key is drawn right-aligned in the same text rectangle, and
                    // alignment is reset afterwards because the formatter is shared by all rows.
                    this.gdi.HorizontalAlign = StringAlignment.Far;
                    this.gdi.DrawString(g, ca.Key, ca.TextBounds, this.smallFont, textBrush);
                    this.gdi.HorizontalAlign = StringAlignment.Near;
                }
            }
            if (ca.IsParent)
            {
                // Rows with a submenu get an arrow in a 17 px box that ends 2 px from the right
                // edge.
                Rectangle marka = new Rectangle(ca.Bounds.Right - 19, ca.Bounds.Y, 17, ca.Bounds.Height);
                Pen pen4t = new Pen(fntMark);
                JNSCB.DrawLines(g, 17, marka, 1, pen4t);
                pen4t.Dispose();
                pen4t = null;
            }
        }
    }
}
