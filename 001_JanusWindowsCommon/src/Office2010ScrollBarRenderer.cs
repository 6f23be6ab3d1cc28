/*
 * Draws Office 2010-style scroll bar pieces with GDI+: arrow buttons, thumbs, page areas and the
 * track background, all from a palette held in public color fields. The constructor resolves the
 * color scheme and custom color, then SetProperties fills the palette through one initializer
 * chosen by dark-draw mode, scheme and custom-color brightness. The drawing methods only read that
 * palette afterwards. CreateRenderer can build a subclass registered in the static
 * RendererOverrideType, which is shared by every caller. DrawScrollButton is the main drawing
 * entry: it maps a part constant to orientation and background rules, trims the rectangle, paints
 * a button for the current state, then draws an arrow or grip on top.
 */
namespace Janus.Windows.Common
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System;
    using System.Reflection;

    public class Office2010ScrollBarRenderer
    {
        /// <summary>
        /// Part identifiers passed as scrollPart to DrawScrollButton. Any value outside 0 to 9
        /// still gets a button background if enabled, but no arrow or grip, because the final
        /// switch matches nothing.
        /// </summary>
        public const int VArrowUp = 0;
        public const int VArrowDown = 1;
        public const int HArrowLeft = 2;
        public const int HArrowRight = 3;
        public const int VThumb = 4;
        public const int HThumb = 5;
        public const int VPageUp = 6;
        public const int VPageDown = 7;
        public const int HPageLeft = 8;
        public const int HPageRight = 9;

        /// <summary>
        /// Static, so one override applies to every CreateRenderer call in the process; null means
        /// the base class is built.
        /// </summary>
        private static Type rendererOverrideType;

        /// <summary>
        /// Palette fields; "1" and "2" are the start and end colors of a gradient. One Initialize
        /// method fills them during construction, and every draw call reads them again, so changes
        /// made after construction show on the next paint.
        /// </summary>
        public Color ScrollBorderColorNormal;
        public Color ScrollColorNormal1;
        public Color ScrollColorNormal2;
        public Color ScrollBorderColorHot;
        public Color ScrollColorHot1;
        public Color ScrollColorHot2;
        public Color ScrollBorderColorPressed;
        public Color ScrollColorPressed1;
        public Color ScrollColorPressed2;
        public Color ArrowForeColor;
        public Color ArrowForeColorGradient;
        public Color ArrowDisabledForeColor;
        public Color BackgroundColor;
        public Color BackgroundColorGradient;
        public Color BackgroundBorderColor;
        /// <summary>
        /// Never Default after the constructor runs; Default is replaced by the application-wide
        /// default scheme.
        /// </summary>
        private OfficeColorScheme officeColorScheme;
        private Color customColor;
        private bool darkDrawMode;

        public static Type RendererOverrideType
        {
            get { return rendererOverrideType; }
            // Accepts null, which clears the override, or a type assignable to this class. Any
            // other type throws before the field is written, so the previous override stays in
            // place.
            set
            {
                if (value != null && !typeof(Office2010ScrollBarRenderer).IsAssignableFrom(value))
                {
                    throw new ArgumentOutOfRangeException(global::a.iq("ᒻᓎᓗᓍᓎᓛᓎᓛᒸᓟᓎᓛᓛᓒᓍᓎᒽᓢᓙᓎᒉᓖᓞᓜᓝᒉᓋᓎᒉᓊᓜᓜᓒᓐᓗᓊᓋᓕᓎᒉᓏᓛᓘᓖᒉᒐᒸᓏᓏᓒᓌᓎᒛᒙᒚᒙᒼᓌᓛᓘᓕᓕᒫᓊᓛᒻᓎᓗᓍᓎᓛᓎᓛᒐᒉᒽᓢᓙᓎ"));
                }
                rendererOverrideType = value;
            }
        }

        /// <summary>
        /// Without an override this simply constructs the base class. With one, it needs a public
        /// constructor taking (OfficeColorScheme, Color, bool). If there is none, GetConstructor
        /// returns null and Invoke throws. If the subclass constructor throws, the exception comes
        /// back wrapped. Both cases land in the catch and fall back to a base renderer, so callers
        /// always get a usable instance.
        /// </summary>
        public static Office2010ScrollBarRenderer CreateRenderer(OfficeColorScheme colorScheme, Color customColor, bool darkDrawMode)
        {
            if (rendererOverrideType == null) return new Office2010ScrollBarRenderer(colorScheme, customColor, darkDrawMode);
            Office2010ScrollBarRenderer renderer;
            ConstructorInfo constructor;

            try
            {
                constructor = rendererOverrideType.GetConstructor(new[] { typeof(OfficeColorScheme), typeof(Color), typeof(bool) });
                renderer = (Office2010ScrollBarRenderer)constructor.Invoke(new object[] { colorScheme, customColor, darkDrawMode });
            }
            catch
            {
                renderer = new Office2010ScrollBarRenderer(colorScheme, customColor, darkDrawMode);
            }
            return renderer;
        }
        
        /// <summary>
        /// Legacy entry point: converts the older scheme enum, then chains to the two-argument
        /// form, which turns dark-draw mode on.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Obsolete]
        public Office2010ScrollBarRenderer(Office2007ColorScheme colorScheme, Color customColor)
            : this(CommonHelperFunctions.ConvertOffice2007ColorSchemeFrom(colorScheme), customColor)
        {
        }
        /// <summary>
        /// Dark-draw mode defaults to true when the caller does not choose.
        /// </summary>
        public Office2010ScrollBarRenderer(OfficeColorScheme colorScheme, Color customColor)
            : this(colorScheme, customColor, true)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never), Obsolete]
        public Office2010ScrollBarRenderer(Office2007ColorScheme colorScheme, Color customColor, bool darkDrawMode)
            : this(CommonHelperFunctions.ConvertOffice2007ColorSchemeFrom(colorScheme), customColor, darkDrawMode)
        {
        }

        /// <summary>
        /// Order matters: scheme and custom color are normalised and the mode stored before
        /// SetProperties runs, because SetProperties reads all three fields.
        /// </summary>
        public Office2010ScrollBarRenderer(OfficeColorScheme colorScheme, Color customColor, bool darkDrawMode)
        {
            if (colorScheme == OfficeColorScheme.Default)
                colorScheme = VisualStyleManager.DefaultOfficeColorScheme;
            officeColorScheme = colorScheme;

            // Only the Custom scheme gets a default color substituted for an empty one; for other
            // schemes the color is stored as given and ignored by the chosen initializer.
            if (colorScheme == OfficeColorScheme.Custom && customColor.IsEmpty)
                customColor = VisualStyleManager.DefaultOfficeCustomColor;
            this.customColor = customColor;

            this.darkDrawMode = darkDrawMode;
            this.SetProperties();
        }

        public bool DarkDrawMode
        {
            get { return darkDrawMode; }
        }

        /// <summary>
        /// Light mode ignores the scheme entirely and always uses one fixed palette. Dark mode
        /// picks a fixed palette per scheme, while Custom is split by brightness.
        /// </summary>
        private void SetProperties()
        {
            switch (DarkDrawMode)
            {
                case true:
                    switch (officeColorScheme)
                    {
                        case OfficeColorScheme.Blue:
                            InitializeRendererBlueDark();
                            return;
                        case OfficeColorScheme.Silver:
                            InitializeRendererSilverDark();
                            return;
                        case OfficeColorScheme.Black:
                            InitializeRendererBlackDark();
                            return;
                        case OfficeColorScheme.Custom:
                            // Color.GetBrightness is the HSL lightness, (max + min) / 2 of the
                            // channels scaled to 0 to 1. For example (64, 0, 0) gives 32/255 ≈
                            // 0.13, which selects the very-dark palette. (128, 128, 255) gives
                            // 191.5/255 ≈ 0.75, which selects the dark palette.
                            switch (customColor.GetBrightness() > .25f)
                            {
                                case true:
                                    InitializeRendererCustomDark();
                                    return;
                                case false:
                                    InitializeRendererCustomVeryDark();
                                    return;
                            }
                            break;
                    }
                    break;
                case false:
                    InitializeRendererLight();
                    return;
            }
        }

        private void InitializeRendererCustom()
        {
            Color customColor = this.customColor;
            Color darkColor = customColor;
            Color borderColorDark = VisualStyleControlRenderer.GetShaded(customColor, Color.Black, 10);
            Color borderColorDarkGradient = VisualStyleControlRenderer.GetShaded(customColor, Color.Black, 20);
            Color borderColorDarkPressed = VisualStyleControlRenderer.GetShaded(customColor, Color.Black, 30);
            ScrollBorderColorNormal = borderColorDark;
            ScrollColorNormal1 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 70);
            ScrollColorNormal2 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 35);
            ScrollBorderColorHot = borderColorDarkGradient;
            ScrollColorHot1 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 75);
            ScrollColorHot2 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 85);
            ScrollBorderColorPressed = borderColorDarkPressed;
            ScrollColorPressed1 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 45);
            ScrollColorPressed2 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 35);
            ArrowForeColor = borderColorDarkGradient;
            ArrowForeColorGradient = borderColorDark;
            ArrowDisabledForeColor = VisualStyleControlRenderer.GetShaded(darkColor, Color.FromArgb(183, 183, 183), 50);
            BackgroundColor = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 35);
            BackgroundColorGradient = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 60);
            BackgroundBorderColor = VisualStyleControlRenderer.GetShaded(customColor, Color.Black, 10);
        }

        /// <summary>
        /// Palette for custom colors brighter than 0.25. The normal, hot and pressed borders share
        /// the unmodified custom color, so states differ only in their fills. The arrow also starts
        /// from the unmodified color and blends toward a black-shaded end.
        /// </summary>
        private void InitializeRendererCustomDark()
        {
            ScrollBorderColorNormal = this.customColor;
            ScrollColorNormal1 = VisualStyleControlRenderer.GetShaded(this.customColor, Color.White, 70);
            ScrollColorNormal2 = VisualStyleControlRenderer.GetShaded(this.customColor, Color.White, 35);
            ScrollBorderColorHot = ScrollBorderColorNormal;
            ScrollColorHot1 = VisualStyleControlRenderer.GetShaded(this.customColor, Color.White, 80);
            ScrollColorHot2 = VisualStyleControlRenderer.GetShaded(this.customColor, Color.White, 55);
            ScrollBorderColorPressed = ScrollBorderColorNormal;
            ScrollColorPressed1 = VisualStyleControlRenderer.GetShaded(this.customColor, Color.White, 60);
            ScrollColorPressed2 = VisualStyleControlRenderer.GetShaded(this.customColor, Color.White, 45);
            ArrowForeColor = this.customColor;
            ArrowForeColorGradient = VisualStyleControlRenderer.GetShaded(this.customColor, Color.Black, 50);
            ArrowDisabledForeColor = VisualStyleControlRenderer.GetShaded(this.customColor, Color.FromArgb(183, 183, 183), 50);
            BackgroundColor = VisualStyleControlRenderer.GetShaded(this.customColor, Color.White, 50);
            BackgroundColorGradient = VisualStyleControlRenderer.GetShaded(this.customColor, Color.White, 65);
            BackgroundBorderColor = VisualStyleControlRenderer.GetShaded(this.customColor, Color.White, 35);
        }

        /// <summary>
        /// Palette for custom colors of 0.25 brightness or less. Unlike the dark variant, even the
        /// border and arrow colors are passed through GetShaded toward white rather than used raw.
        /// The disabled arrow starts from that shaded border color instead of the raw custom color.
        /// </summary>
        private void InitializeRendererCustomVeryDark()
        {
            Color darkColor = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 10);
            ScrollBorderColorNormal = darkColor;
            ScrollColorNormal1 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 50);
            ScrollColorNormal2 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 30);
            ScrollBorderColorHot = ScrollBorderColorNormal;
            ScrollColorHot1 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 65);
            ScrollColorHot2 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 45);
            ScrollBorderColorPressed = ScrollBorderColorNormal;
            ScrollColorPressed1 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 40);
            ScrollColorPressed2 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 25);
            ArrowForeColor = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 20);
            ArrowForeColorGradient = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 00);
            ArrowDisabledForeColor = VisualStyleControlRenderer.GetShaded(darkColor, Color.FromArgb(183, 183, 183), 70);
            BackgroundColor = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 20);
            BackgroundColorGradient = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 35);
            BackgroundBorderColor = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 15);
        }

        /// <summary>
        /// Fixed dark-mode silver palette. Here the hot border has its own color, while the pressed
        /// border reuses the normal one.
        /// </summary>
        private void InitializeRendererSilverDark()
        {
            ScrollBorderColorNormal = Color.FromArgb(0x8a, 0x91, 0x99);
            ScrollColorNormal1 = Color.FromArgb(240, 0xf4, 0xf8);
            ScrollColorNormal2 = Color.FromArgb(0xd7, 0xdb, 0xe1);
            ScrollBorderColorHot = Color.FromArgb(150, 0x9e, 0xa8);
            ScrollColorHot1 = Color.FromArgb(0xfc, 0xfd, 0xfe);
            ScrollColorHot2 = Color.FromArgb(0xe4, 0xe8, 0xec);
            ScrollBorderColorPressed = ScrollBorderColorNormal;
            ScrollColorPressed1 = Color.FromArgb(0xeb, 0xef, 0xf3);
            ScrollColorPressed2 = Color.FromArgb(0xd0, 0xd4, 0xda);
            ArrowForeColor = Color.FromArgb(0x45, 70, 0x47);
            ArrowForeColorGradient = Color.FromArgb(0x74, 0x75, 0x76);
            ArrowDisabledForeColor = Color.FromArgb(0x88, 0x95, 0x95);
            BackgroundColor = Color.FromArgb(0xd5, 0xda, 0xe0);
            BackgroundColorGradient = Color.FromArgb(0xdf, 0xe4, 0xeb);
            BackgroundBorderColor = Color.FromArgb(190, 0xc3, 0xca);
        }

        /// <summary>
        /// Fixed dark-mode black palette: all neutral grays, with hot and pressed borders reusing
        /// the normal border.
        /// </summary>
        private void InitializeRendererBlackDark()
        {
            this.ScrollBorderColorNormal = Color.FromArgb(36, 36, 36);
            this.ScrollColorNormal1 = Color.FromArgb(0x74, 0x74, 0x74);
            this.ScrollColorNormal2 = Color.FromArgb(0x55, 0x55, 0x55);

            this.ScrollBorderColorHot = ScrollBorderColorNormal;
            this.ScrollColorHot1 = Color.FromArgb(0x7f, 0x7f, 0x7f);
            this.ScrollColorHot2 = Color.FromArgb(0x62, 0x62, 0x62);

            this.ScrollBorderColorPressed = ScrollBorderColorNormal;
            this.ScrollColorPressed1 = Color.FromArgb(0x6b, 0x6b, 0x6b);
            this.ScrollColorPressed2 = Color.FromArgb(0x4e, 0x4e, 0x4e);

            this.ArrowForeColor = Color.FromArgb(0x34, 0x34, 0x34);
            this.ArrowForeColorGradient = Color.FromArgb(0x1f, 0x1f, 0x1f);
            this.ArrowDisabledForeColor = Color.FromArgb(0x84, 0x84, 0x84);

            this.BackgroundColor = Color.FromArgb(0x63, 0x63, 0x63);
            this.BackgroundColorGradient = Color.FromArgb(0x68, 0x68, 0x68);
            this.BackgroundBorderColor = Color.FromArgb(0x55, 0x55, 0x55);
        }

        /// <summary>
        /// Fixed dark-mode blue palette; hot and pressed borders reuse the normal border.
        /// </summary>
        private void InitializeRendererBlueDark()
        {
            this.ScrollBorderColorNormal = Color.FromArgb(0x5c, 0x77, 150);
            this.ScrollColorNormal1 = Color.FromArgb(0xb9, 0xce, 230);
            this.ScrollColorNormal2 = Color.FromArgb(0x91, 0xab, 0xc9);

            this.ScrollBorderColorHot = ScrollBorderColorNormal;
            this.ScrollColorHot1 = Color.FromArgb(0xc1, 0xd7, 240);
            this.ScrollColorHot2 = Color.FromArgb(0xa3, 190, 0xdb);

            this.ScrollBorderColorPressed = ScrollBorderColorNormal;
            this.ScrollColorPressed1 = Color.FromArgb(0xab, 0xc2, 0xda);
            this.ScrollColorPressed2 = Color.FromArgb(0x8f, 170, 0xc5);

            this.ArrowForeColor = Color.FromArgb(0x42, 0x4b, 0x63);
            this.ArrowForeColorGradient = Color.FromArgb(0x61, 0x6f, 0x93);
            this.ArrowDisabledForeColor = Color.FromArgb(0x68, 0x75, 0x95);

            this.BackgroundColor = Color.FromArgb(0xa5, 0xbb, 0xd3);
            this.BackgroundColorGradient = Color.FromArgb(0xbb, 0xce, 0xe4);
            this.BackgroundBorderColor = Color.FromArgb(0x99, 0xaf, 0xc7);
        }

        /// <summary>
        /// Single light-mode palette used for every scheme. Both pressed gradient stops are equal,
        /// so a pressed button gets a flat fill.
        /// </summary>
        private void InitializeRendererLight()
        {
            this.ScrollBorderColorNormal = Color.FromArgb(0xb6, 0xba, 0xbf);
            this.ScrollColorNormal1 = Color.FromArgb(0xf2, 0xf3, 0xf3);
            this.ScrollColorNormal2 = Color.FromArgb(230, 0xe7, 0xe8);

            this.ScrollBorderColorHot = ScrollBorderColorNormal;
            this.ScrollColorHot1 = Color.White;
            this.ScrollColorHot2 = Color.FromArgb(0xf8, 0xf8, 0xf9);

            this.ScrollBorderColorPressed = ScrollBorderColorNormal;
            this.ScrollColorPressed1 = Color.FromArgb(0xe1, 0xe2, 0xe3);
            this.ScrollColorPressed2 = Color.FromArgb(0xe1, 0xe2, 0xe3);

            this.ArrowForeColor = Color.FromArgb(0x42, 0x4b, 0x63);
            this.ArrowForeColorGradient = Color.FromArgb(110, 0x7e, 0xa6);
            this.ArrowDisabledForeColor = Color.FromArgb(0x99, 0xa6, 0xc6);

            this.BackgroundColor = Color.FromArgb(0xef, 0xef, 0xef);
            this.BackgroundColorGradient = Color.FromArgb(0xfc, 0xfc, 0xfc);
            this.BackgroundBorderColor = Color.FromArgb(0xeb, 0xed, 0xef);
        }

        /// <summary>
        /// Entry point for one scroll bar part. r is a value copy, so the trimming below affects
        /// only this call's background and glyph placement, never the caller's rectangle.
        /// </summary>
        public virtual void DrawScrollButton(Graphics g, Rectangle r, bool normal, bool hot, bool pressed, bool enabled, int scrollPart)
        {
            // horizontalStyle ends up true for the V parts, and is what the helper methods receive
            // as their vertical flag. noBgNormal marks page areas, which get no button background.
            bool horizontalStyle = false;
            bool noBgNormal = false;

            Color color4;
            Color color3;

            switch (scrollPart)
            {
                case HArrowLeft:
                case HArrowRight:
                    // In light mode, arrow buttons always get a normal background even when the
                    // caller passed normal = false. In dark mode they get one only when asked, or
                    // when hot or pressed.
                    normal |= !DarkDrawMode;
                    break;
                case VArrowUp:
                case VArrowDown:
                    horizontalStyle = true;
                    normal |= !DarkDrawMode;
                    break;
                case VThumb:
                    horizontalStyle = true;
                    // Thumbs are always drawn with at least the normal background, whatever state
                    // flags the caller passes.
                    normal = true;
                    break;
                case HThumb:
                    normal = true;
                    break;
                case VPageUp:
                case VPageDown:
                    // Page areas ignore hot and normal; they are painted only when pressed, using
                    // a translucent overlay.
                    noBgNormal = true;
                    horizontalStyle = true;
                    break;
                case HPageLeft:
                case HPageRight:
                    noBgNormal = true;
                    break;
            }
            if (enabled)
            {
                // For page areas nothing is drawn unless pressed, so the track background painted
                // separately shows through.
                if (noBgNormal)
                {
                    if (pressed)
                        this.DrawScrollButtonPressed(g, r, horizontalStyle);
                }
                else
                {
                    // Trims the button on its cross axis. For example, an H part 17 px high at Y=0
                    // becomes 16 high in dark mode. In light mode it becomes Y=1 and 15 high. V
                    // parts are trimmed the same way on X and Width. The trimmed rectangle is also
                    // used to center the arrow below.
                    if (!horizontalStyle)
                    {
                        r.Height -= 1;
                        if (!DarkDrawMode)
                        {
                            r.Y += 1;
                            r.Height -= 1;
                        }
                    }
                    else
                    {
                        r.Width -= 1;
                        if (!DarkDrawMode)
                        {
                            r.X += 1;
                            r.Width -= 1;
                        }
                    }
                    // State priority is pressed, then hot, then normal. With none of these set, no
                    // background is drawn, but the arrow is still drawn.
                    if (pressed)
                        this.DrawScrollButtonPressed2(g, r, horizontalStyle);
                    else if (hot)
                        this.DrawScrollButtonHot(g, r, horizontalStyle);
                    else if (normal)
                        this.DrawScrollButtonNormal(g, r, horizontalStyle);
                }

                // Both arrow helpers receive these as (dark, light). Their gradient therefore
                // starts at ArrowForeColor and ends at ArrowForeColorGradient.
                color4 = this.ArrowForeColorGradient;
                color3 = this.ArrowForeColor;
            }
            else
            {
                // Disabled parts use one color for both gradient stops, so the arrow is flat. No
                // hot or pressed background is ever drawn here.
                color4 = this.ArrowDisabledForeColor;
                color3 = this.ArrowDisabledForeColor;
                if (!DarkDrawMode)
                {
                    // Light mode gives disabled arrow buttons a normal background, inset by 1 px
                    // on each side of the cross axis. Disabled thumbs and page areas, and every
                    // disabled part in dark mode, get no background.
                    if (scrollPart == VArrowUp || scrollPart == VArrowDown || scrollPart == HArrowLeft || scrollPart == HArrowRight)
                    {
                        if (!horizontalStyle)
                        {
                            r.Y += 1;
                            r.Height -= 2;
                        }
                        else
                        {
                            r.X += 1;
                            r.Width -= 2;
                        }
                        this.DrawScrollButtonNormal(g, r, horizontalStyle);
                    }
                }
            }

            // Direction -1 points up or left, +1 points down or right. Page areas fall through
            // with no glyph.
            switch (scrollPart)
            {
                case VArrowUp:
                    DrawArrowV(g, r, -1, color4, color3);
                    return;

                case VArrowDown:
                    DrawArrowV(g, r, 1, color4, color3);
                    return;

                case HArrowLeft:
                    DrawArrowH(g, r, -1, color4, color3);
                    return;

                case HArrowRight:
                    DrawArrowH(g, r, 1, color4, color3);
                    return;

                case VThumb:
                case HThumb:
                    // The grip is drawn only on enabled thumbs, so a disabled thumb shows no grip
                    // and, per the disabled branch above, no background either.
                    if (enabled)
                    {
                        this.DrawThumbGrip(g, r, horizontalStyle);
                    }
                    return;
            }
        }

        /// <summary>
        /// Light-mode track background: a gradient across the bar's thickness, plus border lines on
        /// both long edges. The brush rectangle is inflated by 1 px so the filled area lies inside
        /// the gradient rectangle and the brush's tiling does not show at its edges.
        /// </summary>
        private void DrawScrollPageButtonBackground(Graphics g, Rectangle bounds, bool vertical)
        {
            LinearGradientBrush brush;
            if (vertical)
            {
                brush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), this.BackgroundColor, this.BackgroundColorGradient, LinearGradientMode.Horizontal);
            }
            else
            {
                brush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), this.BackgroundColor, this.BackgroundColorGradient, LinearGradientMode.Vertical);
            }
            g.FillRectangle(brush, bounds);
            brush.Dispose();
            Pen pen = new Pen(this.BackgroundBorderColor);
            // For a vertical bar the two lines run along the left and right columns; for a
            // horizontal bar, along the top and bottom rows. The lines extend one pixel past the
            // end.
            if (!vertical)
            {
                g.DrawLine(pen, bounds.X, bounds.Y, bounds.Right + 1, bounds.Y);
                g.DrawLine(pen, bounds.X, bounds.Bottom - 1, bounds.Right + 1, bounds.Bottom - 1);
            }
            else
            {
                g.DrawLine(pen, bounds.X, bounds.Y, bounds.X, bounds.Bottom + 1);
                g.DrawLine(pen, bounds.Right - 1, bounds.Y, bounds.Right - 1, bounds.Bottom + 1);
            }
            pen.Dispose();
        }

        /// <summary>
        /// Track background. Light mode delegates to the page-area painter. Dark mode draws its own
        /// blended gradient, and for a vertical bar its lines run along the top and bottom rows,
        /// the opposite of the light-mode layout.
        /// </summary>
        virtual public void DrawScrollBackground(Graphics g, Rectangle r, bool vertical)
        {
            if (DarkDrawMode == false)
            {
                DrawScrollPageButtonBackground(g, r, vertical);
                return;
            }
            LinearGradientBrush brush;
            if (vertical)
            {
                brush = new LinearGradientBrush(Rectangle.Inflate(r, 1, 1), this.BackgroundColor, this.BackgroundColorGradient, LinearGradientMode.Horizontal);
            }
            else
            {
                brush = new LinearGradientBrush(Rectangle.Inflate(r, 1, 1), this.BackgroundColor, this.BackgroundColorGradient, LinearGradientMode.Vertical);
            }
            // The repeated 0.65 position makes a step. The color reaches 65% of the way to the end
            // color at 35% across, holds through the middle, then jumps to 80% and finishes at
            // 100%. Across a 20 px bar, the flat middle band spans roughly pixels 7 to 13 of the
            // inflated brush.
            Blend blend = new Blend();
            blend.Positions = new float[] { 0f, .35f, .65f, .65f, 1f };
            blend.Factors = new float[] { 0f, .65f, .65f, .8f, 1f };
            brush.Blend = blend;
            g.FillRectangle(brush, r);
            brush.Dispose();
            Pen pen = new Pen(this.BackgroundBorderColor);
            if (vertical)
            {
                g.DrawLine(pen, r.X, r.Y, r.Right + 1, r.Y);
                g.DrawLine(pen, r.X, r.Bottom - 1, r.Right + 1, r.Bottom - 1);
            }
            else
            {
                g.DrawLine(pen, r.X, r.Y, r.X, r.Bottom + 1);
                g.DrawLine(pen, r.Right - 1, r.Y, r.Right - 1, r.Bottom + 1);
            }
            pen.Dispose();
        }

        /// <summary>
        /// Pressed page-area overlay: a black gradient from alpha 0x30 to 0x20, filled over what is
        /// already drawn. The track stays visible but darker, so this must run after the background
        /// is painted.
        /// </summary>
        private void DrawScrollButtonPressed(Graphics g, Rectangle r, bool vertical)
        {
            LinearGradientBrush brush;
            if (vertical)
            {
                brush = new LinearGradientBrush(Rectangle.Inflate(r, 1, 1), Color.FromArgb(0x30, Color.Black), Color.FromArgb(0x20, Color.Black), LinearGradientMode.Horizontal);
            }
            else
            {
                brush = new LinearGradientBrush(Rectangle.Inflate(r, 1, 1), Color.FromArgb(0x30, Color.Black), Color.FromArgb(0x20, Color.Black), LinearGradientMode.Vertical);
            }
            g.FillRectangle(brush, r);
            brush.Dispose();
        }

        /// <summary>
        /// Draws four parallel strokes 2 px apart inside an 8-px box centered in the thumb. Each
        /// dark stroke has a lighter, shorter stroke offset 1 px beside it. Thumbs 12 px or shorter
        /// along their length get no grip.
        /// </summary>
        private void DrawThumbGrip(Graphics g, Rectangle r, bool vertical)
        {
            Pen pen;
            Pen pen2;

            if (vertical)
            {
                // Example: thumb (0,100,17,40) gives cx = 0+(17-8)/2 = 4 and cy = 100+(40-8)/2+1 =
                // 117. Dark lines are drawn at y = 117, 119, 121, 123 from x 4 to 11, and light
                // lines at y = 118, 120, 122, 124 from x 6 to 11.
                if ((r.Height > 12))
                {
                    int cx = r.X + (r.Width - 8)/2;
                    int cy = r.Y + (r.Height - 8)/2 + 1;

                    pen = new Pen(Color.FromArgb(0x66, Color.Black));
                    pen2 = new Pen(Color.FromArgb(0x4c, Color.White));

                    for (int i = 0; i < 4; i++)
                    {
                        int y = cy + i*2;
                        g.DrawLine(pen, cx, y, cx + 7, y);
                        g.DrawLine(pen2, cx + 2, y + 1, cx + 7, y + 1);
                    }
                    pen.Dispose();
                    pen2.Dispose();
                }
                return;
            }

            // Horizontal thumb: the same pattern turned on its side, with vertical strokes. The
            // light stroke starts 2 px lower than the dark one.
            if ((r.Width > 12))
            {
                int x = r.X + (r.Width - 8)/2 + 1;
                int y = r.Y + (r.Height - 8)/2;

                pen = new Pen(Color.FromArgb(0x66, Color.Black));
                pen2 = new Pen(Color.FromArgb(0x4c, Color.White));

                for (int j = 0; j < 4; j++)
                {
                    int cx1 = x + j*2;
                    g.DrawLine(pen, cx1, y, cx1, y + 7);
                    g.DrawLine(pen2, cx1 + 1, y + 2, cx1 + 1, y + 7);
                }
                pen.Dispose();
                pen2.Dispose();
            }
        }

        /// <summary>
        /// Draws a filled triangle row by row. Each row is 2 px shorter and 1 px further in,
        /// stepping toward the tip. stride is forced odd so the rows end at a single center pixel.
        /// dir &gt; 0 starts at the top with the widest row (pointing down); dir &lt; 0 starts at
        /// the bottom (pointing up).
        /// </summary>
        private static void DrawArrowV(Graphics g, Rectangle bounds, int dir, Color dark, Color light)
        {
            int stride = (bounds.Width/2) + 2;
            if ((stride % 2) == 0) stride--;
            int strideHalf = (stride/2) + 1;
            int y;
            if (dir > 0)
                y = bounds.Top + ((bounds.Height - strideHalf)/2);
            else
                y = bounds.Top + ((bounds.Height - strideHalf)/2) + (strideHalf - 1);

            // Example: width 17 and height 17 with dir = 1 give stride = 10, made 9, and
            // strideHalf = 5, with y = top+6 and x = left+4. The rows are 9, 7, 5 and 3 px wide on
            // y+0 to y+3, and the 1-px tip is on y+4.
            int x = bounds.Left + ((bounds.Width - stride)/2);

            Rectangle r2;
            // The gradient rectangle covers the arrow's rows plus a pixel of margin, so colors run
            // from the base to the tip of the arrow rather than across the whole button.
            if (dir > 0)
                r2 = new Rectangle(x, y - 1, stride, strideHalf + 1);
            else
                r2 = new Rectangle(x, (y - strideHalf) - 1, stride, strideHalf + 2);

            Brush b = new LinearGradientBrush(r2, light, dark, LinearGradientMode.Vertical);
            Pen p = new Pen(b);

            while (stride >= 0)
            {
                // At the tip the start and end points would coincide, so instead a line is drawn
                // from the previous row to the tip row at the center column.
                if (stride == 1)
                    g.DrawLine(p, x, y - dir, x, y);
                else
                    g.DrawLine(p, x, y, x + stride - 1, y);
                x++;
                stride -= 2; 
                y += dir;
            }
            b.Dispose();
            p.Dispose();
        }

        /// <summary>
        /// Horizontal counterpart of DrawArrowV. Columns shrink by 2 px and move toward the tip,
        /// with length derived from the button height. dir &gt; 0 starts with the widest column on
        /// the left (pointing right); dir &lt; 0 starts on the right (pointing left).
        /// </summary>
        private static void DrawArrowH(Graphics g, Rectangle bounds, int dir, Color dark, Color light)
        {
            int stride = (bounds.Height/2) + 2;
            if ((stride % 2) == 0) stride--;
            int strideHalf = (stride/2) + 1;
            int x, y;

            if (dir > 0)
                x = bounds.Left + ((bounds.Width - strideHalf)/2);
            else
                x = bounds.Left + ((bounds.Width - strideHalf)/2) + (strideHalf - 1);

            y = bounds.Top + ((bounds.Height - stride)/2);

            Rectangle r2;
            if (dir > 0)
                r2 = new Rectangle(x - 1, y, strideHalf + 1, stride);
            else
                r2 = new Rectangle(x - strideHalf, y, strideHalf, stride);

            Brush b = new LinearGradientBrush(r2, light, dark, LinearGradientMode.Horizontal);
            Pen p = new Pen(b);

            while (stride >= 0)
            {
                // Same tip handling as the vertical arrow: a two-pixel line spans the previous
                // column and the tip column.
                if (stride == 1)
                    g.DrawLine(p, x - dir, y, x, y);
                else
                    g.DrawLine(p, x, y, x, y + stride - 1);
                x += dir;
                stride -= 2; 
                y++;
            }
            b.Dispose();
            p.Dispose();
        }

        /// <summary>
        /// Normal button: a gradient fill, an outline with 1-px chamfered corners, then 2x2
        /// translucent squares on each corner to soften them. The caller's smoothing mode is saved
        /// and restored, so callers see no change to their Graphics state.
        /// </summary>
        private void DrawScrollButtonNormal(Graphics g, Rectangle r, bool vertical)
        {
            Pen pen;
            SmoothingMode smoothingMode = g.SmoothingMode;

            g.SmoothingMode = SmoothingMode.AntiAlias;

            LinearGradientMode mode;
            if (vertical)
            {
                mode = LinearGradientMode.Horizontal;
            }
            else
            {
                mode = LinearGradientMode.Vertical;
            }

            // The gradient is computed on the rectangle inset by 1 px, while the fill covers the
            // rectangle minus its last column and row.
            Rectangle rect = r;
            rect.Inflate(-1, -1);
            LinearGradientBrush brush = new LinearGradientBrush(rect, ScrollColorNormal1, ScrollColorNormal2, mode);
            g.FillRectangle(brush, new Rectangle(r.X, r.Y, r.Width - 1, r.Height - 1));
            brush.Dispose();
            // After this decrement, r.Right and r.Bottom name the last filled column and row,
            // which is where the outline's right and bottom edges must fall.
            r.Width -= 1;
            r.Height -= 1;
            pen = new Pen(ScrollBorderColorNormal);
            Graphics g2 = g;
            Pen pen1 = pen;
            Brush bgs;
            Point[] points = new Point[]
                               {
                                   new Point(r.X + 1, r.Y), new Point(r.Right - 1, r.Y), new Point(r.Right, r.Y + 1),
                                   new Point(r.Right, r.Bottom - 1), new Point(r.Right - 1, r.Bottom),
                                   new Point(r.X + 1, r.Bottom), new Point(r.X, r.Bottom - 1), new Point(r.X, r.Y + 1)
                               };
            g2.DrawLines(pen1, points);
            pen.Dispose();
            // Antialiasing is switched off for the corner squares so they stay crisp 2x2 blocks at
            // alpha 0x40. Each square straddles one corner of the outline; with r = (0,0,16,16)
            // after the decrement, they sit at (0,0), (15,0), (15,15) and (0,15).
            g.SmoothingMode = SmoothingMode.None;
            bgs = new SolidBrush(Color.FromArgb(0x40, ScrollBorderColorNormal));
            g.FillRectangle(bgs, new Rectangle(r.X, r.Y, 2, 2));
            g.FillRectangle(bgs, new Rectangle(r.Right - 1, r.Y, 2, 2));
            g.FillRectangle(bgs, new Rectangle(r.Right - 1, r.Bottom - 1, 2, 2));
            g.FillRectangle(bgs, new Rectangle(r.X, r.Bottom - 1, 2, 2));
            bgs.Dispose();
            g.SmoothingMode = smoothingMode;
        }

        private static GraphicsPath RoundRectPathVC(Rectangle bounds)
        {
            var graphicsPath = new GraphicsPath();
            graphicsPath.AddLine(bounds.X + 1, bounds.Y, bounds.Right - 2, bounds.Y);
            graphicsPath.AddLine(bounds.Right - 1, bounds.Y + 1, bounds.Right - 1, bounds.Bottom - 2);
            graphicsPath.AddLine(bounds.Right - 2, bounds.Bottom - 1, bounds.X + 1, bounds.Bottom - 1);
            graphicsPath.AddLine(bounds.X, bounds.Bottom - 2, bounds.X, bounds.Y + 1);
            return graphicsPath;
        }

        /// <summary>
        /// Hot button: the same shape and corner treatment as the normal button, in the hot colors.
        /// It adds an inner highlight ring in ScrollColorHot1 at alpha 0xe0, drawn before the
        /// outline.
        /// </summary>
        private void DrawScrollButtonHot(Graphics g, Rectangle r, bool vertical)
        {
            SmoothingMode smoothingMode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            LinearGradientMode mode;
            if (vertical)
            {
                mode = LinearGradientMode.Horizontal;
            }
            else
            {
                mode = LinearGradientMode.Vertical;
            }

            Rectangle rect = r;
            rect.Inflate(-1, -1);
            LinearGradientBrush brush = new LinearGradientBrush(rect, ScrollColorHot1, ScrollColorHot2, mode);
            g.FillRectangle(brush, new Rectangle(r.X, r.Y, r.Width - 1, r.Height - 1));
            brush.Dispose();

            Pen pen = new Pen(Color.FromArgb(0xe0, ScrollColorHot1));
            // DrawRectangle strokes width + 1 pixels, so width r.Width - 3 places the ring from
            // x+1 to x+Width-2, just inside the outer border.
            Rectangle rect2 = new Rectangle(r.X + 1, r.Y + 1, r.Width - 3, r.Height - 3);
            g.DrawRectangle(pen, rect2);
            pen.Dispose();

            r.Width -= 1;
            r.Height -= 1;
            pen = new Pen(ScrollBorderColorHot);
            Graphics g2 = g;
            Pen pen1 = pen;
            Brush bgs;
            Point[] points = new Point[]
				{
					new Point(r.X + 1, r.Y), new Point(r.Right - 1, r.Y), new Point(r.Right, r.Y + 1), new Point(r.Right, r.Bottom - 1),
					new Point(r.Right - 1, r.Bottom), new Point(r.X + 1, r.Bottom), new Point(r.X, r.Bottom - 1), new Point(r.X, r.Y + 1)
				};
            g2.DrawLines(pen1, points);
            pen.Dispose();
            g.SmoothingMode = SmoothingMode.None;
            bgs = new SolidBrush(Color.FromArgb(0x40, ScrollBorderColorHot));
            g.FillRectangle(bgs, new Rectangle(r.X, r.Y, 2, 2));
            g.FillRectangle(bgs, new Rectangle(r.Right - 1, r.Y, 2, 2));
            g.FillRectangle(bgs, new Rectangle(r.Right - 1, r.Bottom - 1, 2, 2));
            g.FillRectangle(bgs, new Rectangle(r.X, r.Bottom - 1, 2, 2));
            bgs.Dispose();
            g.SmoothingMode = smoothingMode;
        }

        /// <summary>
        /// Pressed arrow and thumb button, drawn the same way as the normal button but in the
        /// pressed colors. Pressed page areas use the translucent overlay in
        /// DrawScrollButtonPressed instead.
        /// </summary>
        private void DrawScrollButtonPressed2(Graphics g, Rectangle r, bool vertical)
        {
            Pen pen;
            SmoothingMode smoothingMode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            LinearGradientMode mode;
            if (vertical)
            {
                mode = LinearGradientMode.Horizontal;
            }
            else
            {
                mode = LinearGradientMode.Vertical;
            }

            Rectangle rect = r;
            rect.Inflate(-1, -1);
            LinearGradientBrush brush = new LinearGradientBrush(rect, ScrollColorPressed1, ScrollColorPressed2, mode);
            g.FillRectangle(brush, new Rectangle(r.X, r.Y, r.Width - 1, r.Height - 1));
            brush.Dispose();

            r.Width -= 1;
            r.Height -= 1;
            pen = new Pen(ScrollBorderColorPressed);
            Graphics g2 = g;
            Pen pen1 = pen;
            Brush bgs;
            Point[] points = new Point[]
				{
					new Point(r.X + 1, r.Y), new Point(r.Right - 1, r.Y), new Point(r.Right, r.Y + 1), new Point(r.Right, r.Bottom - 1),
					new Point(r.Right - 1, r.Bottom), new Point(r.X + 1, r.Bottom), new Point(r.X, r.Bottom - 1), new Point(r.X, r.Y + 1)
				};
            g2.DrawLines(pen1, points);
            pen.Dispose();
            g.SmoothingMode = SmoothingMode.None;
            bgs = new SolidBrush(Color.FromArgb(0x40, ScrollBorderColorPressed));
            g.FillRectangle(bgs, new Rectangle(r.X, r.Y, 2, 2));
            g.FillRectangle(bgs, new Rectangle(r.Right - 1, r.Y, 2, 2));
            g.FillRectangle(bgs, new Rectangle(r.Right - 1, r.Bottom - 1, 2, 2));
            g.FillRectangle(bgs, new Rectangle(r.X, r.Bottom - 1, 2, 2));
            bgs.Dispose();
            g.SmoothingMode = smoothingMode;
        }
    }
 }
