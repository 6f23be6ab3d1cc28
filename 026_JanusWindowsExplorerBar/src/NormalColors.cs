/*
 * Supplies the colors and painting routines for an explorer-bar style control. Several drawing
 * methods pick, by a VisualStyle value, either gradients built from the color fields or a Windows
 * visual style part, while others draw theme parts directly. The constructor fills the fields in
 * three steps: theme colors when visual styles are enabled, fixed RGB values chosen by the color
 * scheme name, then highlight colors that never vary. Theme access goes through
 * RendererElementDefined, which points one shared renderer at the wanted part, so each GetColor or
 * DrawBackground must follow its own successful check. Cached brushes and a pen are owned by the
 * instance and freed by ReleaseGDIObjects.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms.VisualStyles;

namespace Janus.Windows.ExplorerBar
{
    internal class NormalColors
    {
        /// <summary>
        /// Fill color of the theme's normal group background, read only when visual styles are
        /// enabled; otherwise it keeps Color.Empty. BackgroundBrush and the theme branch of
        /// BackgroundColorFillRectangle paint with it.
        /// </summary>
        internal Color BackColors;

        internal Color BackColorsLight;

        internal Color ContainerNormalHighlightEnd;

        internal Color ContainerNormalHighlightStart;

        internal Color ContainerSpecialHighlightEnd;

        internal Color ContainerSpecialHighlightStart;

        internal Color HeaderBorderColor;

        internal Color HeaderColor;

        internal Color HeaderColor2;

        internal Color ItemBorderColor;

        internal Color ItemColorsDark;

        internal Color ItemColorsLight;

        internal Color NormalHighlight;

        internal Color SeparatorColor;

        internal Color PushedHighlightStart;

        internal Color PushedHighlightEnd;

        internal Color GroupHeaderNormalText;

        internal Color GroupHeaderNormalFill;

        /// <summary>
        /// Base color of the VS2005 blends, mixed with white or with HeaderGradientLight_VS2005 at
        /// factors from 0.35 to 0.9.
        /// </summary>
        internal Color ContManag_HotShadingColor;

        /// <summary>
        /// Set once at construction from SystemColors.ControlDarkDark, with
        /// HeaderGradientLight_VS2005 from ControlDark; this pair is the plain VS2005 header
        /// gradient, and a later system color change isn't seen by this instance.
        /// </summary>
        internal Color HeaderGradientDark_VS2005;

        internal Color HeaderGradientLight_VS2005;

        internal Color GroupHeaderTextDisabled;

        /// <summary>
        /// Holds the same RGB value in all three recognized color schemes.
        /// </summary>
        internal Color SpecialGroupHeaderColor;

        internal Color GroupHeaderSpecialText;

        internal Color GroupHeaderSpecialFill;

        /// <summary>
        /// Created on first BackgroundBrush access and kept until ReleaseGDIObjects.
        /// </summary>
        private Brush backgroundBrush;

        /// <summary>
        /// Each of these three brush fields is disposed and recreated on every call of its getter,
        /// so a brush handed out earlier is disposed once the same getter runs again;
        /// GetBrushGroupText stores both of its cases in brushGroupTextSpecial.
        /// </summary>
        private Brush brushGroupText;

        private Brush brushGroupTextDisabled;

        private Brush brushGroupTextSpecial;

        /// <summary>
        /// Created once by ComboBorderBrush from the theme or SystemColors.Highlight and reused
        /// until ReleaseGDIObjects.
        /// </summary>
        private Pen  comboBorderBrush;

        /// <summary>
        /// Single renderer shared by every theme lookup and draw in the class;
        /// RendererElementDefined creates it on first use and retargets it with SetParameters
        /// afterwards, so GetColor and DrawBackground act on whichever part was selected last.
        /// </summary>
        private VisualStyleRenderer renderer;

        /// <summary>
        /// Reports whether visual styles are usable: enabled by the user, supported by the OS, and
        /// applied at least to the client area. With checkColorSchema set, the NormalColor scheme
        /// passes at once; any other scheme passes only if the button theme's system color at index
        /// 13 equals one of three fixed RGB triples exactly.
        /// </summary>
        public static bool IsVisualStylesEnabled(bool checkColorSchema)
        {
            try
            {
                bool value = VisualStyleInformation.IsEnabledByUser && VisualStyleInformation.IsSupportedByOS;
                // Only the two states that include the client area count; NonClientAreaEnabled
                // alone or NoneEnabled gives false.
                value = value && (Application.VisualStyleState == System.Windows.Forms.VisualStyles.VisualStyleState.ClientAndNonClientAreasEnabled || Application.VisualStyleState == System.Windows.Forms.VisualStyles.VisualStyleState.ClientAreaEnabled);
                if (value && checkColorSchema)
                {
                    if (VisualStyleInformation.ColorScheme == "NormalColor")
                    {
                        return true;
                    }
                    // The theme handle is opened without a window and closed right after the one
                    // color read, before the comparison.
                    IntPtr hTheme = UxThemeNativeMethods.OpenThemeData(IntPtr.Zero, "button");
                    int color = UxThemeNativeMethods.GetThemeSysColor(hTheme, 13);
                    Color buttonFace = ColorTranslator.FromOle(color);
                    UxThemeNativeMethods.CloseThemeData(hTheme);
                    hTheme = IntPtr.Zero;
                    // Components are compared one by one, so a color even one unit off every
                    // triple falls through to false.
                    if (buttonFace.R == 49  && buttonFace.G == 106 && buttonFace.B == 197)
                        return true;
                    else if (buttonFace.R == 147  && buttonFace.G == 160 && buttonFace.B == 112)
                        return true;
                    else if (buttonFace.R == 178  && buttonFace.G == 180 && buttonFace.B == 191)
                        return true;
                    else
                        return false;
                }
                else
                    return value;
            }
            catch
            {
                // Any exception from the VisualStyleInformation properties or the native theme
                // calls is swallowed here and reported as styles being unavailable.
                return false;
            }
        }

        /// <summary>
        /// Theme-derived values come first, then the color-scheme switch, then the fixed highlight
        /// colors; a field that none of these steps sets stays Color.Empty.
        /// </summary>
        public NormalColors()
        {
            // This handle is opened and closed whether or not visual styles are enabled; only
            // ContManag_HotShadingColor depends on it, not the two SystemColors assignments in
            // between.
            IntPtr hTheme = UxThemeNativeMethods.OpenThemeData(IntPtr.Zero, "button");
            int color = UxThemeNativeMethods.GetThemeSysColor(hTheme, 15);
            // ColorTranslator.FromOle reads the int as an OLE color with red in the low byte, so
            // 0x00FF0000 becomes blue.
            this.ContManag_HotShadingColor = ColorTranslator.FromOle(color);
            this.HeaderGradientLight_VS2005 = SystemColors.ControlDark;
            this.HeaderGradientDark_VS2005 = SystemColors.ControlDarkDark;
            UxThemeNativeMethods.CloseThemeData(hTheme);

            // Passing false skips the color scheme test, so any enabled theme is read; with styles
            // off, the group text, background, special head and header color fields stay
            // Color.Empty.
            if (IsVisualStylesEnabled(false))
            {
                VisualStyleElement element = VisualStyleElement.ExplorerBar.NormalGroupHead.Normal;
                // Each part is checked before reading, so a theme lacking one part leaves only
                // that part's fields unset.
                if (this.RendererElementDefined(element))
                {
                    this.GroupHeaderNormalText = renderer.GetColor(ColorProperty.TextColor);
                }
                element = VisualStyleElement.ExplorerBar.NormalGroupBackground.Normal;
                if (this.RendererElementDefined(element))
                {
                    this.BackColors = renderer.GetColor(ColorProperty.FillColor);
                }

                element = VisualStyleElement.ExplorerBar.SpecialGroupHead.Normal;
                if (this.RendererElementDefined(element))
                {
                    this.GroupHeaderSpecialText = renderer.GetColor(ColorProperty.TextColor);
                    this.GroupHeaderSpecialFill = renderer.GetColor(ColorProperty.FillColor);
                }
                element = VisualStyleElement.ExplorerBar.HeaderBackground.Normal;
                if (this.RendererElementDefined(element))
                {
                    this.HeaderColor = renderer.GetColor(ColorProperty.GradientColor1);
                }
            }
            // There is no default case: any other scheme name leaves the highlight, header, item,
            // border, fill, disabled text and separator colors as Color.Empty, whose alpha of 0
            // makes gradients built from them transparent.
            switch (VisualStyleInformation.ColorScheme)
            {
                case "NormalColor":
                    this.NormalHighlight = Color.FromArgb(0xdd, 0xec, 0xfe);
                    this.HeaderColor2 = Color.FromArgb(0x4a, 0x7a, 0xc9);
                    this.ItemColorsLight = Color.FromArgb(0xdd, 0xec, 0xfe);
                    this.ItemColorsDark = Color.FromArgb(0xb9, 0xd0, 0xf1);
                    this.ItemBorderColor = Color.FromArgb(0xc4, 0xdb, 0xf9);
                    this.BackColorsLight = Color.FromArgb(0x65, 0x8f, 0xe0);
                    this.HeaderBorderColor = Color.FromArgb(0x59, 0x87, 0xd6);
                    this.GroupHeaderNormalFill = Color.FromArgb(0, 0x2d, 0x96);
                    this.SpecialGroupHeaderColor = Color.FromArgb(0, 0x3d, 0xb2);
                    this.GroupHeaderTextDisabled = Color.FromArgb(0, 0x2d, 0x86);
                    this.SeparatorColor = Color.FromArgb(0, 0x2d, 0x96);
                    break;

                case "HomeStead":
                    this.NormalHighlight = Color.FromArgb(0xf3, 0xf2, 0xe7);
                    this.HeaderColor2 = Color.FromArgb(0x9f, 0xab, 0x80);
                    this.ItemColorsLight = Color.FromArgb(230, 0xea, 0xd0);
                    this.ItemColorsDark = Color.FromArgb(0xd9, 0xe3, 0xbb);
                    this.ItemBorderColor = Color.FromArgb(210, 0xdf, 0xae);
                    this.BackColorsLight = Color.FromArgb(0xa1, 0xb0, 0x80);
                    this.HeaderBorderColor = Color.FromArgb(0xaf, 0xc0, 130);
                    this.GroupHeaderNormalFill = Color.FromArgb(0x63, 0x7a, 0x44);
                    this.GroupHeaderTextDisabled = Color.FromArgb(90, 0x6b, 70);
                    this.SpecialGroupHeaderColor = Color.FromArgb(0, 0x3d, 0xb2);
                    this.SeparatorColor = Color.FromArgb(0x60, 0x80, 0x58);
                    break;

                case "Metallic":
                    this.NormalHighlight = Color.FromArgb(0xee, 0xee, 0xf4);
                    this.HeaderColor2 = Color.FromArgb(0xa2, 0xa2, 0xb5);
                    this.ItemColorsLight = Color.FromArgb(0xe3, 0xe3, 0xec);
                    this.ItemColorsDark = Color.FromArgb(0xd4, 0xd5, 0xe5);
                    this.ItemBorderColor = Color.FromArgb(0xd0, 0xd0, 0xdf);
                    this.BackColorsLight = Color.FromArgb(0xa9, 0xa8, 0xbf);
                    this.HeaderBorderColor = Color.FromArgb(0xa8, 0xa7, 0xbf);
                    this.GroupHeaderNormalFill = Color.FromArgb(0x70, 0x6f, 0x91);
                    this.GroupHeaderTextDisabled = Color.FromArgb(0x5c, 0x5b, 0x79);
                    this.SpecialGroupHeaderColor = Color.FromArgb(0, 0x3d, 0xb2);
                    this.SeparatorColor = Color.FromArgb(0x7c, 0x7c, 0x94);
                    break;
            }
            // These six gradient ends are set after the switch and depend on nothing, so they are
            // the same for every scheme and theme state.
            this.ContainerSpecialHighlightStart = Color.FromArgb(0xff, 0xf4, 0xcc);
            this.ContainerSpecialHighlightEnd = Color.FromArgb(0xff, 0xd0, 0x91);
            this.ContainerNormalHighlightStart = Color.FromArgb(0xe8, 0x7f, 8);
            this.ContainerNormalHighlightEnd = Color.FromArgb(0xf7, 0xda, 0x7c);
            this.PushedHighlightStart = Color.FromArgb(0xfb, 230, 0x94);
            this.PushedHighlightEnd = Color.FromArgb(0xee, 0x95, 0x15);
        }

        /// <summary>
        /// Disposes each cached brush and pen and nulls its field, so the lazy getters rebuild them
        /// on next use and a second call disposes nothing. The shared renderer is left as is.
        /// </summary>
        public void ReleaseGDIObjects()
        {
            if (this.comboBorderBrush != null)
            {
                this.comboBorderBrush.Dispose();
                this.comboBorderBrush = null;
            }
            if (this.brushGroupTextSpecial != null)
            {
                this.brushGroupTextSpecial.Dispose();
                this.brushGroupTextSpecial = null;
            }
            if (this.brushGroupText != null)
            {
                this.brushGroupText.Dispose();
                this.brushGroupText = null;
            }
            if (this.brushGroupTextDisabled != null)
            {
                this.brushGroupTextDisabled.Dispose();
                this.brushGroupTextDisabled = null;
            }
            if (this.backgroundBrush != null)
            {
                this.backgroundBrush.Dispose();
                this.backgroundBrush = null;
            }
        }

        /// <summary>
        /// Built from BackColors on first access; a later change to BackColors is ignored until
        /// ReleaseGDIObjects clears the cache.
        /// </summary>
        public Brush BackgroundBrush
        {
            get
            {
                if (this.backgroundBrush == null)
                {
                    this.backgroundBrush = new SolidBrush(this.BackColors);
                }
                return this.backgroundBrush;
            }
        }

        /// <summary>
        /// Returns a brush this instance owns and will dispose on the next call or in
        /// ReleaseGDIObjects, so callers keep it only for the current paint step.
        /// </summary>
        public Brush GetBrushGroupText(bool special)
        {
            if (this.brushGroupTextSpecial != null)
            {
                this.brushGroupTextSpecial.Dispose();
                this.brushGroupTextSpecial = null;
            }
            if (special)
            {
                // The special text color is GroupHeaderSpecialFill lightened by ControlPaint.Light
                // at 0.75, then passed with Color.White and 0.9 to
                // ColorUtil.GetColorWithLightScheme; GetBrushGroupTextNormal builds the same
                // color.
                this.brushGroupTextSpecial = new SolidBrush(ColorUtil.GetColorWithLightScheme(ControlPaint.Light(this.GroupHeaderSpecialFill, 0.75f), Color.White, 0.9f));
            }
            else
            {
                this.brushGroupTextSpecial = new SolidBrush(this.GroupHeaderSpecialText);
            }
            return this.brushGroupTextSpecial;
        }

        public Brush GetBrushGroupTextDisabled(bool special)
        {
            if (this.brushGroupTextDisabled != null)
            {
                this.brushGroupTextDisabled.Dispose();
                this.brushGroupTextDisabled = null;
            }
            // A new brush from GroupHeaderTextDisabled is made on every call after the previous
            // one is disposed.
            this.brushGroupTextDisabled = new SolidBrush(this.GroupHeaderTextDisabled);
            return this.brushGroupTextDisabled;
        }

        /// <summary>
        /// Same dispose-and-recreate pattern as GetBrushGroupText but in its own field, so brushes
        /// from the two methods stay usable at the same time.
        /// </summary>
        public Brush GetBrushGroupTextNormal(bool special)
        {
            if (this.brushGroupText != null)
            {
                this.brushGroupText.Dispose();
                this.brushGroupText = null;
            }
            if (special)
            {
                this.brushGroupText = new SolidBrush(ColorUtil.GetColorWithLightScheme(ControlPaint.Light(this.GroupHeaderSpecialFill, 0.75f), Color.White, 0.9f));
            }
            else
            {
                // The non-special case uses the theme's normal group head text color, which is
                // Color.Empty when visual styles were off at construction.
                this.brushGroupText = new SolidBrush(this.GroupHeaderNormalText);
            }
            return this.brushGroupText;
        }

        /// <summary>
        /// Built once from the ComboBox drop-down button part's border color when the theme defines
        /// it, otherwise from SystemColors.Highlight. The result is cached, so a theme change isn't
        /// seen until ReleaseGDIObjects; the lookup also retargets the shared renderer.
        /// </summary>
        public Pen ComboBorderBrush
        {
            get
            {
                VisualStyleElement element;
                if (this.comboBorderBrush == null)
                {
                    element = VisualStyleElement.ComboBox.DropDownButton.Normal;
                    if (this.RendererElementDefined(element))
                    {
                        this.comboBorderBrush = new Pen(this.renderer.GetColor(ColorProperty.BorderColor));
                        return this.comboBorderBrush;
                    }
                    else
                        this.comboBorderBrush = new Pen(SystemColors.Highlight);
                }
                return this.comboBorderBrush;
            }
        }

        /// <summary>
        /// Paints nothing unless fillBounds has positive width and height; fillBounds is the area
        /// filled, while bounds is the area the resting Office2003 gradient and the theme part are
        /// laid out on.
        /// </summary>
        public void DrawBackgroundHeader(Graphics graphics, Rectangle bounds, Rectangle fillBounds, VisualStyle style, bool highLight, bool pushed)
        {
            if (fillBounds.Height > 0 && fillBounds.Width > 0)
            {
                if (style == VisualStyle.Office2003)
                {
                    Brush brush = null;
                    // The state picks the Office2003 gradient: highlighted and pushed,
                    // highlighted, pushed, or resting; angle 90 runs each gradient from top to
                    // bottom.
                    if (highLight && pushed)
                        brush = new LinearGradientBrush(fillBounds, this.ContainerNormalHighlightStart, this.ContainerNormalHighlightEnd, 90);
                    else if (highLight)
                        brush = new LinearGradientBrush(fillBounds, this.ContainerSpecialHighlightStart, this.ContainerSpecialHighlightEnd, 90);
                    else if (pushed)
                        brush = new LinearGradientBrush(fillBounds, this.PushedHighlightStart, this.PushedHighlightEnd, 90);
                    else
                    {
                        // The resting gradient spans bounds rather than fillBounds, and
                        // LinearGradientBrush rejects an empty rectangle, hence this second size
                        // check.
                        if (bounds.Height <= 0 || bounds.Width <= 0)
                            return;
                        brush = new LinearGradientBrush(bounds, this.ItemColorsLight, this.ItemColorsDark, 90);
                    }
                    graphics.FillRectangle(brush, fillBounds);
                    brush.Dispose();
                    brush = null;

                    // Only the highlighted and pushed states get a SeparatorColor outline on top
                    // of the fill.
                    if (highLight || pushed)
                    {
                        Pen pen1 = new Pen(this.SeparatorColor);
                        ColorUtil.DrawRectangle(graphics, pen1, fillBounds);
                        pen1.Dispose();
                        pen1 = null;
                    }
                }
                else if (style == VisualStyle.Standard)
                {
                    VisualStyleElement element;
                    // Pushed headers take the special group background part and others the normal
                    // one; any style besides Office2003 and Standard draws nothing.
                    if (pushed)
                        element = VisualStyleElement.ExplorerBar.SpecialGroupBackground.Normal;
                    else
                        element = VisualStyleElement.ExplorerBar.NormalGroupBackground.Normal;
                    if (this.RendererElementDefined(element))
                    {
                        // bounds is a copy, so widening it stays local: (10, 20, 100, 30) becomes
                        // (9, 20, 102, 31), one pixel past each side and the bottom, while
                        // fillBounds clips what is painted.
                        bounds.X -= 1;
                        bounds.Width += 2;
                        bounds.Height += 1;
                        this.renderer.DrawBackground(graphics, bounds, fillBounds);
                    }
                }
            }
        }

        /// <summary>
        /// Office2003 and Office2007 share a top-to-bottom NormalHighlight to HeaderColor2
        /// gradient, VS2005 uses a blend of ContManag_HotShadingColor, and every other style draws
        /// the theme header background. For the gradient styles, bounds must have positive width
        /// and height because LinearGradientBrush throws on an empty rectangle.
        /// </summary>
        public void DrawBackgroundCaption(Graphics graphics, Rectangle bounds, Rectangle fillRect, VisualStyle style)
        {
            if (style == VisualStyle.Office2003 || style == VisualStyle.Office2007)
            {
                Brush brush1 = new LinearGradientBrush(bounds, this.NormalHighlight, this.HeaderColor2, 90);
                graphics.FillRectangle(brush1, fillRect);
                brush1.Dispose();
                brush1 = null;
            }
            else if (style == VisualStyle.VS2005)
            {
                // Angle 0 makes the VS2005 caption run from the white blend on the left to the
                // HeaderGradientLight_VS2005 blend on the right.
                Color light = ColorUtil.GetColorWithLightScheme(this.ContManag_HotShadingColor, Color.White, 0.6f);
                Color dark = ColorUtil.GetColorWithLightScheme(this.ContManag_HotShadingColor, this.HeaderGradientLight_VS2005, 0.9f);
                Brush brush = new LinearGradientBrush(bounds, light, dark, 0f);
                graphics.FillRectangle(brush, fillRect);
                brush.Dispose();
                brush = null;
            }
            else
            {
                VisualStyleElement element = VisualStyleElement.ExplorerBar.HeaderBackground.Normal;
                if (this.RendererElementDefined(element))
                    this.renderer.DrawBackground(graphics, bounds, fillRect);
            }
        }        

        /// <summary>
        /// Returns false and leaves the renderer untouched when the current theme lacks the
        /// element; otherwise the shared renderer now targets it. Callers must read colors or draw
        /// only after a true result and before any other call that could retarget it.
        /// </summary>
        private bool RendererElementDefined(VisualStyleElement element)
        {
            if (!VisualStyleRenderer.IsElementDefined(element))
            {
                return false;
            }
            if (this.renderer == null)
            {
                this.renderer = new VisualStyleRenderer(element);
                return true;
            }
            this.renderer.SetParameters(element);
            return true;
        }

        /// <summary>
        /// Chooses up to two colors and a gradient direction from panelThemeStyle and style,
        /// applies alpha to them, and fills fillRectangle with a gradient laid out over rectangle.
        /// An empty c1 means nothing is drawn, and an empty c2 gives a solid fill. alpha must lie
        /// in 0 to 255, or Color.FromArgb throws.
        /// </summary>
        internal void BackgroundColorFillRectangle(Graphics graphics, Rectangle fillRectangle, Rectangle rectangle, int alpha, VisualStyle style, BackgroundThemeStyle panelThemeStyle)
        {
            Color c1 = Color.Empty, c2 = Color.Empty;
            // The mode is horizontal unless a branch below switches it to vertical; a
            // panelThemeStyle not listed leaves both colors empty, so nothing is painted.
            LinearGradientMode gradientMode = LinearGradientMode.Horizontal;

            switch (panelThemeStyle)
            {
                case BackgroundThemeStyle.ControlBackground:
                    if (style == VisualStyle.Office2003)
                    {
                        c1 = this.NormalHighlight;
                        c2 = this.HeaderColor2;
                        gradientMode = LinearGradientMode.Vertical;
                    }
                    else if (style == VisualStyle.VS2005)
                    {
                        c1 = ColorUtil.GetColorWithLightScheme(this.ContManag_HotShadingColor, Color.White, 0.6f);
                        c2 = ColorUtil.GetColorWithLightScheme(this.ContManag_HotShadingColor, this.HeaderGradientLight_VS2005, 0.9f);
                    }
                    else
                    {
                        // Any style other than Office2003 and VS2005, Office2007 included, reads
                        // its colors from the theme here; when the part is missing, both colors
                        // stay empty and the fill is skipped.
                        VisualStyleElement element = VisualStyleElement.ExplorerBar.HeaderBackground.Normal;
                        if (this.RendererElementDefined(element))
                        {
                            c1 = this.renderer.GetColor(ColorProperty.GradientColor1);
                            c2 = this.renderer.GetColor(ColorProperty.GradientColor1);
                        }
                        gradientMode = LinearGradientMode.Vertical;
                    }
                    break;
                case BackgroundThemeStyle.GroupHeader:
                    if (style == VisualStyle.Office2003)
                    {
                        c1 = this.ItemBorderColor;
                        c2 = this.BackColorsLight;
                    }
                    else if (style == VisualStyle.VS2005)
                    {
                        c1 = this.HeaderGradientLight_VS2005;
                        c2 = this.HeaderGradientDark_VS2005;
                    }
                    else
                    {
                        // The theme branch sets only c1, so the result is a solid FillColorHint
                        // fill.
                        VisualStyleElement element = VisualStyleElement.ExplorerBar.NormalGroupHead.Normal;
                        if (this.RendererElementDefined(element))
                        {
                            c1 = this.renderer.GetColor(ColorProperty.FillColorHint);
                        }
                    }
                    break;
                case BackgroundThemeStyle.GroupHeaderInverted:
                    if (style == VisualStyle.Office2003)
                    {
                        // For Office2003 this is the GroupHeader pair reversed; the VS2005 pair is
                        // the non-special DrawRoundedHeader blend in reverse order, with 0.35
                        // first and 0.83 second.
                        c2 = this.ItemBorderColor;
                        c1 = this.BackColorsLight;
                    }
                    else if (style == VisualStyle.VS2005)
                    {
                        c2 = ColorUtil.GetColorWithLightScheme(this.ContManag_HotShadingColor, this.HeaderGradientLight_VS2005, 0.83f);
                        c1 = ColorUtil.GetColorWithLightScheme(this.ContManag_HotShadingColor, this.HeaderGradientLight_VS2005, 0.35f);
                    }
                    else
                    {
                        VisualStyleElement element = VisualStyleElement.ExplorerBar.NormalGroupHead.Normal;
                        if (this.RendererElementDefined(element))
                        {
                             c1 = this.renderer.GetColor(ColorProperty.FillColorHint);
                        }
                    }
                    break;
                case BackgroundThemeStyle.SpecialGroupHeader:
                    if (style == VisualStyle.Office2003)
                    {
                        c1 = this.HeaderBorderColor;
                        c2 = this.GroupHeaderNormalFill;
                    }
                    else if (style == VisualStyle.VS2005)
                    {
                        c1 = this.HeaderGradientLight_VS2005;
                        c2 = this.HeaderGradientDark_VS2005;
                    }
                    else
                    {
                        VisualStyleElement element = VisualStyleElement.ExplorerBar.SpecialGroupHead.Normal;
                        if (this.RendererElementDefined(element))
                        {
                            c1 = this.renderer.GetColor(ColorProperty.FillColor);
                        }
                    }
                    break;
                case BackgroundThemeStyle.Items:
                    if (style == VisualStyle.Office2003)
                    {
                        c1 = this.ItemColorsLight;
                        c2 = this.ItemColorsDark;
                        gradientMode = LinearGradientMode.Vertical;
                    }
                    else if (style == VisualStyle.VS2005)
                    {
                        c1 = ColorUtil.GetColorWithLightScheme(this.ContManag_HotShadingColor, Color.White, 0.6f);
                        c2 = ColorUtil.GetColorWithLightScheme(this.ContManag_HotShadingColor, this.HeaderGradientLight_VS2005, 0.9f);
                    }
                    else
                    {
                        // With no gradient partner this paints a solid BackColors fill, which is
                        // skipped when the theme wasn't read and BackColors is empty.
                        c1 = this.BackColors;
                    }
                    break;
            }
            Brush brushColored = null;
            if (!c1.IsEmpty)
            {
                // alpha replaces the alpha of both colors: with alpha 128, NormalHighlight (0xdd,
                // 0xec, 0xfe) becomes ARGB (128, 0xdd, 0xec, 0xfe).
                c1 = Color.FromArgb(alpha, c1);
                if (!c2.IsEmpty)
                {
                    c2 = Color.FromArgb(alpha, c2);
                    // The gradient is laid out over rectangle but painted only inside
                    // fillRectangle, so a fillRectangle smaller than rectangle shows only its
                    // slice of the gradient.
                    brushColored = new LinearGradientBrush(rectangle, c1, c2, gradientMode);
                }
                else
                {
                    brushColored = new SolidBrush(c1);
                }
            }
            if (brushColored != null)
            {
                graphics.FillRectangle(brushColored, fillRectangle);
                brushColored.Dispose();
            }
        }

        /// <summary>
        /// Non-Standard styles fill a rounded-top path with a gradient; Standard draws the theme's
        /// special or normal group head part over bounds.
        /// </summary>
        public void DrawRoundedHeader(Graphics graphics, Rectangle bounds, bool special, VisualStyle style, HeaderRoundCorners roundCorners)
        {
            if (style != VisualStyle.Standard)
            {
                // The radius also sets the offsets of the corner strokes drawn further down.
                int radius = 4;
                GraphicsPath path = ColorUtil.GetRoundedRectPath(bounds, roundCorners, radius);
                RectangleF rf = path.GetBounds();
                Rectangle r = new Rectangle((int) rf.Left, (int) rf.Top, (int) rf.Width, (int) rf.Height);
                // An empty path rectangle skips all painting, though the path is still disposed
                // below.
                if ((r.Height != 0) && (r.Width != 0))
                {
                    Brush brush = null;
                    // The path bounds were truncated to whole pixels and are now grown one pixel
                    // up and left while keeping the bottom and right edges: (0.5, 0, 200, 24)
                    // truncates to (0, 0, 200, 24) and becomes (-1, -1, 201, 25).
                    r.Y--;
                    r.Height++;
                    r.X--;
                    r.Width++;
                    // Office2003 gradients run left to right at angle 0. All other non-Standard
                    // styles run top to bottom at 90: special headers use the plain SystemColors
                    // pair, normal ones use blends of ContManag_HotShadingColor.
                    if (style == VisualStyle.Office2003)
                    {
                        if (!special)
                            brush = new LinearGradientBrush(r, this.ItemBorderColor, this.BackColorsLight, 0f);
                        else
                            brush = new LinearGradientBrush(r, this.HeaderBorderColor, this.GroupHeaderNormalFill, 0f);
                    }
                    else
                    {
                        Color light, dark;
                        if (!special)
                        {
                            light = ColorUtil.GetColorWithLightScheme(this.ContManag_HotShadingColor, this.HeaderGradientLight_VS2005, 0.83f);
                            dark = ColorUtil.GetColorWithLightScheme(this.ContManag_HotShadingColor, this.HeaderGradientLight_VS2005, 0.35f);
                        }
                        else
                        {
                            light = this.HeaderGradientLight_VS2005;
                            dark = this.HeaderGradientDark_VS2005;
                        }
                        brush = new LinearGradientBrush(r, light, dark, 90);
                    }
                    // With no rounded corners the gradient fills bounds itself; the path is used
                    // only for the rounded cases.
                    if (roundCorners == HeaderRoundCorners.None)
                        graphics.FillRectangle(brush, bounds);
                    else
                    {
                        SmoothingMode smoothing = graphics.SmoothingMode;
                        // Antialiasing is switched on for the curves, and the earlier mode is
                        // restored afterwards.
                        graphics.SmoothingMode = SmoothingMode.AntiAlias;

                        Pen p = new Pen(brush);
                        graphics.FillPath(brush, path);
                        graphics.DrawPath(p, path);
                        // The fill and the 1-pixel outline share the same brush; the pen then
                        // widens to 4 to paint a diagonal across each rounded top corner, for
                        // example the left one from (Left+1, Top+4) to (Left+4, Top+1).
                        p.Width = 4;
                        if (roundCorners == HeaderRoundCorners.Left || roundCorners == HeaderRoundCorners.Both)
                            graphics.DrawLine(p, bounds.Left + 1, bounds.Top + radius, bounds.Left + radius, bounds.Top + 1);
                        if (roundCorners == HeaderRoundCorners.Right || roundCorners == HeaderRoundCorners.Both)
                            graphics.DrawLine(p, bounds.Right - radius - 1, bounds.Top + 1, bounds.Right - 2, bounds.Top + radius);

                        graphics.SmoothingMode = smoothing;
                        p.Dispose();

                    }
                    brush.Dispose();
                }
                path.Dispose();
            }
            else
            {
                VisualStyleElement element;
                if (special)
                    element = VisualStyleElement.ExplorerBar.SpecialGroupHead.Normal;
                else
                    element = VisualStyleElement.ExplorerBar.NormalGroupHead.Normal;
                // A missing theme part leaves the area unpainted.
                if (this.RendererElementDefined(element))
                    this.renderer.DrawBackground(graphics, bounds);
            }        
        }      
    
        /// <summary>
        /// Paints only when both border and special are true: the special highlight gradient from
        /// top to bottom, then a SeparatorColor outline. An empty bounds paints nothing.
        /// </summary>
        public void DrawRoundedHeaderBorder(Graphics graphics, Rectangle bounds, bool special, bool border)
        {
            if (!border || !special)
                return;
            
            if ((bounds.Width > 0) && (bounds.Height > 0))
            {
                LinearGradientMode mode = LinearGradientMode.Vertical;
                LinearGradientBrush brush1 = new LinearGradientBrush(bounds, this.ContainerSpecialHighlightStart, this.ContainerSpecialHighlightEnd, mode);
                if (brush1 != null)
                {
                    graphics.FillRectangle(brush1, bounds);
                    brush1.Dispose();
                    brush1 = null;
                }

                Pen p = new Pen(this.SeparatorColor);
                ColorUtil.DrawRectangle(graphics, p, bounds);
                p.Dispose();
                p = null;
            }
        }

  
        /// <summary>
        /// Renders the Standard-style header into an off-screen bitmap the size of destRect,
        /// mirrors it horizontally and draws it unscaled at destRect; rtl is passed through as
        /// DrawRoundedHeader's special argument. A destRect with zero width or height makes the
        /// Bitmap constructor throw.
        /// </summary>
        public void DrawImageFlipped(System.Drawing.Graphics graphics, Rectangle destRect, bool rtl)
        {
            Bitmap b = new Bitmap(destRect.Width, destRect.Height);
            Graphics bdbg = Graphics.FromImage(b);
            this.DrawRoundedHeader(bdbg, new Rectangle(0, 0, destRect.Width, destRect.Height), rtl, VisualStyle.Standard, HeaderRoundCorners.UseDefault);  
            b.RotateFlip(RotateFlipType.RotateNoneFlipX);
            // The bitmap's Graphics is disposed before the bitmap is drawn onto the target, and
            // the bitmap itself right after.
            bdbg.Dispose();
            graphics.DrawImageUnscaled(b, destRect); 
            b.Dispose();
            b = null;
        }

        /// <summary>
        /// Null or empty text and a zero-width text box draw nothing. Without special_back the text
        /// uses SystemColors.GrayText; with it, a brush owned by this instance is chosen and isn't
        /// disposed here, because the next getter call or ReleaseGDIObjects does that.
        /// </summary>
        internal void DrawGroupText(Graphics graphics, Font font, string text, VisualStyle style, bool isNormalGroup, Rectangle boundsText, GroupTextRenderer txtRenderer, bool enabled, bool special_back)
        {
            if (null != text && text.Length > 0)
            {
                if (special_back)
                {
                    Brush brush; 
                    // For Office2003 a normal group gets the GroupHeaderSpecialText brush and any
                    // other group the disabled brush; other styles pass enabled on as the special
                    // flag of GetBrushGroupText or GetBrushGroupTextNormal.
                    if (style == VisualStyle.Office2003)
                    {
                        if (isNormalGroup)
                            brush = this.GetBrushGroupText(false);
                        else
                            brush = this.GetBrushGroupTextDisabled(enabled);
                    }
                    else
                    {
                        if (isNormalGroup)
                            brush = this.GetBrushGroupText(enabled);
                        else
                            brush = this.GetBrushGroupTextNormal(enabled);
                    }
                
                    if (boundsText.Width > 0)
                        txtRenderer.DrawString(graphics, text, boundsText, font, brush);
                }
                else
                {
                    if (boundsText.Width > 0)
                        txtRenderer.DrawString(graphics, text, boundsText, font, SystemColors.GrayText);
                }
            }
        }
     
        /// <summary>
        /// Draws the theme header close part and returns true, or returns false with nothing drawn
        /// when the theme lacks it. Pressed needs highlight, pushed and closeButton together, Hot
        /// needs highlight and closeButton, and any other combination draws Normal.
        /// </summary>
        public bool DrawItemCaption(Graphics graphics, Rectangle bounds, bool pushed, bool highlight, bool closeButton)
        {
            VisualStyleElement element;
            if (highlight && pushed && closeButton)
                element = VisualStyleElement.ExplorerBar.HeaderClose.Pressed;
            else if (highlight && closeButton)
                element = VisualStyleElement.ExplorerBar.HeaderClose.Hot;
            else
                element = VisualStyleElement.ExplorerBar.HeaderClose.Normal;
            if (this.RendererElementDefined(element))
            {
                this.renderer.DrawBackground(graphics, bounds);
                return true;
            }
            return false;
        }
      
        /// <summary>
        /// Maps special, collapsed and hot to one of eight ExplorerBar collapse or expand parts and
        /// returns whether the theme defined it and it was drawn; for example, special, not
        /// collapsed and hot picks SpecialGroupExpand.Hot.
        /// </summary>
        public bool DrawItemExpandCollapse(Graphics graphics, Rectangle bounds, bool special, bool collapsed, bool hot, bool large)
        {
            VisualStyleElement element;
            if (special)
            {
                if (collapsed)
                {
                    if (hot)
                        element = VisualStyleElement.ExplorerBar.SpecialGroupCollapse.Hot;
                    else
                        element = VisualStyleElement.ExplorerBar.SpecialGroupCollapse.Normal;                        
                }
                else
                {
                    if (hot)
                        element = VisualStyleElement.ExplorerBar.SpecialGroupExpand.Hot;
                    else
                        element = VisualStyleElement.ExplorerBar.SpecialGroupExpand.Normal;
                }
            }
            else
            {
                if (collapsed)
                {
                    if (hot)
                        element = VisualStyleElement.ExplorerBar.NormalGroupCollapse.Hot;
                    else
                        element = VisualStyleElement.ExplorerBar.NormalGroupCollapse.Normal;                        
                }
                else
                {
                    if (hot)
                        element = VisualStyleElement.ExplorerBar.NormalGroupExpand.Hot;
                    else
                        element = VisualStyleElement.ExplorerBar.NormalGroupExpand.Normal;
                }
            
            }
            if (this.RendererElementDefined(element))
            {
                this.renderer.DrawBackground(graphics, bounds);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Draws img centered in bounds with pure black pixels replaced by color; only exact
        /// Color.Black is remapped, so near-black pixels keep their color.
        /// </summary>
        public void DrawBlackMarkToColor(Graphics graphics, Image img, Rectangle bounds, Color color)
        {
            ImageAttributes imageAtt = new ImageAttributes();
            ColorMap map = new ColorMap();
            map.NewColor = color;
            map.OldColor = Color.Black;
            ColorMap[] maps = new ColorMap[] { map };
            imageAtt.SetRemapTable(maps);

            // Centering uses integer division: a 9 by 9 image in (0, 0, 20, 20) lands at (5, 5, 9,
            // 9), and an image larger than bounds gets a negative offset and spills past it.
            Rectangle r = new Rectangle(bounds.Left + (bounds.Width - img.Width) / 2, bounds.Top + (bounds.Height - img.Height) / 2, img.Width, img.Height);
            graphics.DrawImage(img, r, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, imageAtt);
            imageAtt.Dispose();
        }
    }
}
