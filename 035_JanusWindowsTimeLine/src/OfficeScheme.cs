/*
 * Builds a palette of colours for painting a timeline control in an Office-like, Visual
 * Studio-like or themed Windows look, then uses it to paint header backgrounds, buttons, glows and
 * rounded borders. The constructor picks one initialization path from the visual style and, for
 * Office 2007 and 2010, from the Office colour scheme. A custom base colour is turned into a whole
 * palette by brightness bands. The drawing methods only read the colour fields. Brushes and pens
 * come in two kinds: cached ones that the scheme owns and releases in Cleanup, and new ones that
 * each call either disposes itself or hands to the caller.
 */
namespace Janus.Windows.TimeLine
{
	using System;
	using Drawing2D = System.Drawing.Drawing2D;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Imaging;
    using System.Windows.Forms.VisualStyles;
    using System.Windows.Forms;

	/// <summary>
	/// Holds one palette per instance. The style given to the constructor decides which colour
	/// fields get filled, and each drawing method takes a VisualStyle again to choose which fields
	/// to read. Drawing with a different style from the one used at construction therefore reads
	/// fields that the chosen initializer may have left as Color.Empty.
	/// </summary>
	internal class OfficeScheme
	{
        /// <summary>
        /// Holds the Office colour scheme after the constructor has replaced Default with the
        /// VisualStyleManager default. The Office 2007 and 2010 initializers switch on this value.
        /// </summary>
        private OfficeColorScheme colorScheme;
        /// <summary>
        /// Base colour for the Custom scheme. It is read only by the two Custom branches, which
        /// derive every scheme colour from it.
        /// </summary>
        private Color customColor;
        /// <summary>
        /// A single renderer reused for every theme element lookup. It is created for the first
        /// defined element and repointed with SetParameters after that, so it stays null if no
        /// element was ever defined.
        /// </summary>
        private VisualStyleRenderer renderer;

        /// <summary>
        /// Cached background brush returned by GetBrush. Each GetBrush call disposes the previous
        /// brush, so a brush obtained from GetBrush is valid only until the next GetBrush or
        /// Cleanup call.
        /// </summary>
        private LinearGradientBrush backgroundBrush;
        /// <summary>
        /// On the themed path, borderColor and lightBorderColor keep Color.Empty when their visual
        /// style element is not defined by the current theme.
        /// </summary>
        internal Color borderColor;
        internal Color lightBorderColor;
        internal Color notSoLightBorderColor;
        internal Color up;
        internal Color lightBackColor;
        internal Color darkBackColor;
        internal Color selectedBackColor;
        /// <summary>
        /// The fields i through K are assigned by the constructor paths and initializers below. A
        /// field not assigned for the active style keeps default(Color), which is Color.Empty.
        /// </summary>
        internal Color i;
        internal Color j;
        internal Color k;
        internal Color l;
        internal Color m;
        internal Color n;
        internal Color o;
        internal Color p;
        internal Color q;
        internal Color r;
        internal Color s;
        internal Color t;
        internal Color u;
        internal Color v;
        internal Color w;
        internal Color x;
        internal Color y;
        internal Color z;
        internal Color A;
        internal Color B;
        internal Color C;
        internal Color D;
        internal Color E;
        internal Color F;
        internal Color G;
        internal Color H;
        internal Color I;
        internal Color J;
        internal Color K;
        /// <summary>
        /// Set only in the Metallic branch of the themed path. GetBrush and DrawHeaderBackground
        /// read it to add a shaped blend to their gradients.
        /// </summary>
        private bool useMetallicBlend;
        /// <summary>
        /// These pens are created lazily by their getters, owned by the scheme, and disposed and
        /// nulled in Cleanup.
        /// </summary>
        private Pen borderPen;
        private Pen shadowPen;
        private Pen lightPen;
        private Pen darkShadowPen;
        private Pen lightShadowPen;

        /// <summary>
        /// Resolves the defaults first, then fills the palette along one path: a dedicated
        /// initializer for Office 2007, Office 2010 or VS2010, or, for every other style, colours
        /// read from the current Windows theme plus fixed tables keyed on the theme's colour scheme
        /// name.
        /// </summary>
        public OfficeScheme(VisualStyle vsStyle, OfficeColorScheme officeColorScheme, Color officeCustomColor)
        {
            // Default is swapped for the application-wide default before anything reads
            // colorScheme. The initializers' Default cases are therefore reached only if
            // TimeLineHelper.ToOfficeColorScheme itself yields Default.
            if (officeColorScheme == OfficeColorScheme.Default)
            {
                officeColorScheme = TimeLineHelper.ToOfficeColorScheme(Janus.Windows.Common.VisualStyleManager.DefaultOfficeColorScheme);
            }

            // An empty custom colour would give the Custom branches nothing to derive from, so the
            // manager's default takes its place.
            if (officeCustomColor.IsEmpty)
            {
                officeCustomColor = Janus.Windows.Common.VisualStyleManager.DefaultOfficeCustomColor;
            }

            this.colorScheme = officeColorScheme;
            this.customColor = officeCustomColor;

            if (vsStyle == VisualStyle.Office2007)
            {
                this.InitializeOffice2007Colors();
            }
            else if (vsStyle == VisualStyle.Office2010)
            {
                this.InitializeOffice2010Colors();
            }
            else if (vsStyle == VisualStyle.VS2010)
            {
                this.InitializeVS2010Colors();
            }
            else
            {
                // Reads one system colour and two theme colours through the same oleColor
                // variable. Each value is converted with ColorTranslator.FromOle before the next
                // call overwrites it, and the theme handle is closed before the renderer lookups
                // start.
                IntPtr appWorkspace = NativeMethods.OpenThemeData(IntPtr.Zero, "MsctlsProgress32");
                int oleColor = NativeMethods.GetThemeSysColor(appWorkspace, 15);
                this.notSoLightBorderColor = ColorTranslator.FromOle(oleColor);
                NativeMethods.GetThemeColor(appWorkspace, 1, 1, 3823, ref oleColor);
                this.selectedBackColor = ColorTranslator.FromOle(oleColor);
                this.lightBackColor = SystemColors.ControlLightLight;
                this.darkBackColor = SystemColors.ControlDark;
                NativeMethods.GetThemeColor(appWorkspace, 1, 1, 3822, ref oleColor);
                this.up = ColorTranslator.FromOle(oleColor);
                NativeMethods.CloseThemeData(ref appWorkspace);

                // Each element is applied only if the current theme defines it; otherwise the
                // matching field keeps Color.Empty.
                VisualStyleElement ve = VisualStyleElement.ExplorerBar.HeaderBackground.Normal;
                if (this.SetRendererElement(ve))
                {
                    this.lightBorderColor = this.renderer.GetColor(ColorProperty.GradientColor1);
                }

                ve = VisualStyleElement.ComboBox.DropDownButton.Normal;
                if (this.SetRendererElement(ve))
                {
                    this.borderColor = this.renderer.GetColor(ColorProperty.BorderColor);
                }

                // Fills k through x from fixed tables chosen by the theme's colour scheme name.
                // VS2005 gets its own table under NormalColor and HomeStead. Metallic ignores the
                // style and also turns on useMetallicBlend. Any other name leaves these fields at
                // Color.Empty.
                switch (VisualStyleInformation.ColorScheme)
                {
                    case "NormalColor":
                        if (vsStyle == VisualStyle.VS2005)
                        {
                            this.n = Color.FromArgb(250, 0xf9, 0xf5);
                            this.o = Color.FromArgb(0xc0, 0xc0, 0xa8);
                            this.m = Color.FromArgb(0x8a, 0x86, 0x7a);
                            this.x = Color.FromArgb(0x31, 0x6a, 0xc5);
                            // p and q repeat n and o, so gradients built from either pair match.
                            this.p = this.n;
                            this.q = this.o;
                            this.k = Color.FromArgb(0xc5, 0xc2, 0xb8);
                            this.l = Color.FromArgb(0xc5, 0xc2, 0xb8);
                        }
                        else
                        {
                            this.k = Color.FromArgb(0x9e, 190, 0xf5);
                            this.n = Color.FromArgb(0xea, 0xf2, 0xfd);
                            this.o = Color.FromArgb(160, 0xbf, 0xf5);
                            this.p = Color.FromArgb(0xc4, 0xda, 250);
                            this.q = Color.FromArgb(0x8b, 0xab, 0xe7);
                            this.l = Color.FromArgb(0x6a, 140, 0xcb);
                            this.m = Color.FromArgb(0, 0x2d, 150);
                            this.x = this.m;
                        }
                        break;

                    case "HomeStead":
                        if (vsStyle == VisualStyle.VS2005)
                        {
                            this.n = Color.FromArgb(250, 0xf9, 0xf5);
                            this.o = Color.FromArgb(0xc0, 0xc0, 0xa8);
                            this.m = Color.FromArgb(0x8a, 0x86, 0x7a);
                            this.x = Color.FromArgb(0x93, 160, 0x70);
                            this.p = this.n;
                            this.q = this.o;
                            this.k = Color.FromArgb(0xc5, 0xc2, 0xb8);
                            this.l = Color.FromArgb(0xc5, 0xc2, 0xb8);
                        }
                        else
                        {
                            this.k = Color.FromArgb(0xd9, 0xd9, 0xa7);
                            this.n = Color.FromArgb(0xf2, 0xf1, 0xe4);
                            this.o = Color.FromArgb(0xda, 0xda, 170);
                            this.p = this.n;
                            this.q = this.o;
                            this.l = Color.FromArgb(0x9d, 0xad, 0x81);
                            this.m = Color.FromArgb(0x60, 0x80, 0x58);
                            this.x = this.m;
                        }
                        break;

                    case "Metallic":
                        this.k = Color.FromArgb(0xd7, 0xd7, 0xe5);
                        this.n = Color.FromArgb(240, 240, 0xf8);
                        this.o = Color.FromArgb(0xae, 0xac, 0xc3);
                        this.p = Color.FromArgb(0xea, 0xea, 240);
                        this.q = Color.FromArgb(0xc2, 0xc0, 210);
                        this.l = Color.FromArgb(0x7c, 0x7c, 0x94);
                        this.m = Color.FromArgb(0x7c, 0x7c, 0x94);
                        this.x = this.m;
                        this.useMetallicBlend = true;
                        break;

                    default:
                        break;
                }

                // Office 2003 and the Metallic scheme share one fixed set for r through w and j.
                // In every other case r, t and v are copied into s, u, w and j. Each start/end
                // pair that DrawOffice2003Button reads is then equal, and its gradients render as
                // a flat colour.
                if (vsStyle == VisualStyle.Office2003 || (VisualStyleInformation.ColorScheme == "Metallic"))
                {
                    this.r = Color.FromArgb(0xff, 0xd5, 140);
                    this.s = Color.FromArgb(0xff, 0xad, 0x56);
                    this.t = Color.FromArgb(0xff, 0xf4, 0xcc);
                    this.u = Color.FromArgb(0xff, 0xd0, 0x91);
                    this.v = Color.FromArgb(0xfe, 0x8a, 0x48);
                    this.w = Color.FromArgb(0xff, 0xcb, 0x87);
                    this.j = Color.FromArgb(0xfb, 230, 0x94);
                }
                else
                {
                    // Under any scheme name other than NormalColor or HomeStead, r, t and v stay
                    // Color.Empty, and the copies below make s, u, w and j empty as well.
                    if (VisualStyleInformation.ColorScheme == "NormalColor")
                    {
                        this.r = Color.FromArgb(0xe1, 230, 0xe8);
                        this.v = Color.FromArgb(0x98, 180, 0xe2);
                        this.t = Color.FromArgb(0xc1, 210, 0xed);
                    }
                    else if (VisualStyleInformation.ColorScheme == "HomeStead")
                    {
                        this.t = Color.FromArgb(0xb6, 0xc6, 0x8d);
                        this.v = Color.FromArgb(0x93, 160, 0x70);
                        this.r = Color.FromArgb(0xc2, 0xcf, 0x9e);
                    }

                    this.s = this.r;
                    this.u = this.t;
                    this.w = this.v;
                    this.j = this.t;
                }
            }
        }

        /// <summary>
        /// Sets a fixed VS2010 palette with several fields tied together: borderColor and D equal
        /// m, q equals p, o equals n, y and F equal x, and darkBackColor equals l. Each copy is
        /// taken after its source is assigned; moving a copy above its source would copy
        /// Color.Empty. z and B are derived with TimeLineHelper.BlendColor toward White rather than
        /// given directly.
        /// </summary>
        private void InitializeVS2010Colors()
        {
            this.i = Color.FromArgb(70, 90, 0x7d);
            this.j = Color.FromArgb(0xf9, 0xe1, 0x89);
            this.m = Color.FromArgb(0x85, 0x91, 0xa2);
            this.borderColor = this.m;
            this.z = TimeLineHelper.BlendColor(Color.FromArgb(0xbc, 0xc7, 0xd8), Color.White, 0x4b);
            this.B = TimeLineHelper.BlendColor(Color.FromArgb(70, 90, 0x7d), Color.White, 50);
            this.D = this.borderColor;
            this.k = Color.FromArgb(0xce, 0xd4, 0xe9);
            this.p = Color.FromArgb(0xf1, 0xf3, 0xf8);
            this.q = this.p;
            this.l = Color.FromArgb(0xc2, 200, 0xd0);
            this.lightBackColor = SystemColors.ControlLightLight;
            this.darkBackColor = this.l;
            this.n = Color.FromArgb(0xbd, 0xc7, 0xd7);
            this.o = this.n;
            this.x = Color.FromArgb(0xe5, 0xc3, 0x65);
            this.y = this.x;
            this.v = Color.FromArgb(0xff, 0xe8, 0xa6);
            this.t = Color.FromArgb(0xf9, 0xe1, 0x89);
            this.F = this.x;
        }

        /// <summary>
        /// Sets the colours shared by every Office 2010 scheme first, then the per-scheme ones; the
        /// switch never touches the fields set before it. After the switch, l and darkBackColor
        /// both come from m whichever branch ran, so for an unmatched scheme value they stay
        /// Color.Empty.
        /// </summary>
        private void InitializeOffice2010Colors()
        {
            this.j = Color.FromArgb(0xa9, 0xc1, 0xde);
            this.y = Color.FromArgb(0xc2, 0x76, 0x2b);
            this.I = Color.FromArgb(0xc2, 0x9e, 0x47);
            this.v = Color.FromArgb(0xff, 0xe4, 0x8a);
            this.J = Color.FromArgb(0xf6, 200, 0x67);
            this.K = Color.FromArgb(250, 0xd7, 0x7a);
            this.i = Color.Black;
            switch (this.colorScheme)
            {
                case OfficeColorScheme.Default:
                case OfficeColorScheme.Blue:
                    this.F = Color.FromArgb(0xee, 0xc9, 0x58);
                    this.G = Color.FromArgb(0xf1, 0xd4, 0x49);
                    this.E = Color.FromArgb(0xa8, Color.White);
                    this.t = Color.FromArgb(0xf9, 0xe1, 0x89);
                    this.H = Color.FromArgb(0xff, 0xff, 0xff);
                    this.k = Color.FromArgb(0xcf, 0xdd, 0xee);
                    this.n = Color.FromArgb(0xcf, 0xdd, 0xee);
                    this.o = Color.FromArgb(0xc2, 0xd4, 0xe8);
                    this.m = Color.FromArgb(0x8b, 160, 0xbc);
                    this.z = Color.FromArgb(0xe1, 0xed, 250);
                    this.B = Color.FromArgb(0xd0, 0xdf, 0xee);
                    this.D = Color.FromArgb(0xab, 0xba, 0xd0);
                    // For Blue, p and q are the same mix, so the background from GetBrush is a
                    // flat colour.
                    this.p = TimeLineHelper.MixColors(Color.FromArgb(0xda, 0xe7, 0xf5), Color.White, 0.65f);
                    this.q = TimeLineHelper.MixColors(Color.FromArgb(0xda, 0xe7, 0xf5), Color.White, 0.65f);
                    break;

                case OfficeColorScheme.Silver:
                    this.F = Color.FromArgb(0xf1, 0xca, 0x58);
                    this.G = Color.FromArgb(0xf6, 0xd8, 0x4b);
                    this.E = Color.FromArgb(0xb2, Color.White);
                    this.t = Color.FromArgb(0xfc, 0xe3, 0x8a);
                    this.H = Color.FromArgb(0xff, 0xff, 0xff);
                    this.k = Color.FromArgb(0xe9, 0xed, 0xf1);
                    this.n = Color.FromArgb(0xf6, 0xf7, 0xf8);
                    this.o = Color.FromArgb(0xda, 0xdf, 230);
                    this.m = Color.FromArgb(0x9d, 0x9f, 0xa1);
                    this.z = Color.FromArgb(0xf7, 250, 0xfc);
                    this.B = Color.FromArgb(0xe7, 0xea, 0xee);
                    this.D = Color.FromArgb(0xbb, 0xbf, 0xc4);
                    this.p = Color.FromArgb(0xe9, 0xed, 0xf1);
                    this.q = Color.FromArgb(0xe9, 0xed, 0xf1);
                    break;

                case OfficeColorScheme.Black:
                    this.F = Color.FromArgb(0xf7, 200, 0x40);
                    this.G = Color.FromArgb(0xf8, 0xd4, 0x27);
                    this.E = Color.FromArgb(0xc6, Color.White);
                    this.t = Color.FromArgb(0xff, 0xe2, 0x77);
                    this.H = Color.FromArgb(0xff, 0xff, 0xff);
                    this.k = Color.FromArgb(0xbf, 0xbf, 0xbf);
                    this.n = Color.FromArgb(0x89, 0x89, 0x89);
                    this.o = Color.FromArgb(0x49, 0x49, 0x49);
                    this.m = Color.FromArgb(0x4e, 0x4e, 0x4e);
                    this.z = Color.FromArgb(0xb3, 0xb3, 0xb3);
                    this.B = Color.FromArgb(0x9f, 0x9f, 0x9f);
                    this.D = Color.FromArgb(0x6a, 0x6a, 0x6a);
                    this.p = Color.FromArgb(0xc4, 0xc4, 0xc4);
                    this.q = Color.FromArgb(0xc4, 0xc4, 0xc4);
                    break;

                // Custom derives the same fields from customColor by brightness instead of taking
                // them from a table.
                case OfficeColorScheme.Custom:
                    this.SetOffice2010CustomColors(this.customColor);
                    break;

                default:
                    break;
            }
            this.l = this.m;
            this.lightBackColor = SystemColors.ControlLightLight;
            this.darkBackColor = this.l;
        }

        /// <summary>
        /// Splits on the HSL brightness of the custom colour, which is (max + min) / 2 of the
        /// channels scaled to 0..1. Below 0.35, F, G, E, t and H take exactly the Black scheme's
        /// values; from 0.35 up they take the Blue scheme's values. In both cases the remaining
        /// fields are blends of the base colour. For example, (40, 40, 40) has brightness about
        /// 0.16 and takes the dark branch, while (230, 230, 230) has about 0.90 and takes the light
        /// branch.
        /// </summary>
        private void SetOffice2010CustomColors(Color value)
        {
            float brightness = value.GetBrightness();
            if (brightness < 0.35)
            {
                this.n = TimeLineHelper.BlendColor(value, Color.White, 0x36);
                this.o = TimeLineHelper.BlendColor(value, Color.White, 0x1d);
                this.F = Color.FromArgb(0xf7, 200, 0x40);
                this.G = Color.FromArgb(0xf8, 0xd4, 0x27);
                this.E = Color.FromArgb(0xc6, Color.White);
                this.t = Color.FromArgb(0xff, 0xe2, 0x77);
                this.H = Color.FromArgb(0xff, 0xff, 0xff);
                this.k = TimeLineHelper.BlendColor(value, Color.White, 0x4b);
                this.m = TimeLineHelper.BlendColor(value, Color.White, 0x17);
                this.z = TimeLineHelper.BlendColor(value, Color.White, 0x44);
                this.B = TimeLineHelper.BlendColor(value, Color.White, 0x3e);
                this.D = TimeLineHelper.BlendColor(value, Color.White, 0x2a);
                this.p = TimeLineHelper.MixColors(Color.White, value, 0.75f);
                this.q = TimeLineHelper.MixColors(Color.White, value, 0.75f);
            }
            else
            {
                // p and q are mixed from the custom colour before the darkening step below, so
                // they always use the colour as given.
                this.p = TimeLineHelper.MixColors(Color.White, value, 0.75f);
                this.q = TimeLineHelper.MixColors(Color.White, value, 0.75f);
                // Above 0.85 the base is first pulled toward Black by 0x19, so n, o, z, B, D, m
                // and k are derived from that darker base. p and q above are not affected.
                if (brightness > 0.85)
                {
                    value = TimeLineHelper.BlendColor(value, Color.Black, 0x19);
                }
                this.n = TimeLineHelper.BlendColor(value, Color.White, 60);
                this.o = TimeLineHelper.BlendColor(value, Color.White, 50);
                this.F = Color.FromArgb(0xee, 0xc9, 0x58);
                this.G = Color.FromArgb(0xf1, 0xd4, 0x49);
                this.E = Color.FromArgb(0xa8, Color.White);
                this.t = Color.FromArgb(0xf9, 0xe1, 0x89);
                this.H = Color.FromArgb(0xff, 0xff, 0xff);
                this.z = TimeLineHelper.BlendColor(value, Color.White, 0x4b);
                this.B = TimeLineHelper.BlendColor(value, Color.White, 0x3e);
                // D and m go through two blends: first toward Black by 15, then toward White by 40
                // and by 12 respectively.
                this.D = TimeLineHelper.BlendColor(TimeLineHelper.BlendColor(value, Color.Black, 15), Color.White, 40);
                this.m = TimeLineHelper.BlendColor(TimeLineHelper.BlendColor(value, Color.Black, 15), Color.White, 12);
                this.k = TimeLineHelper.BlendColor(value, Color.White, 60);
            }
        }

        /// <summary>
        /// Uses system colours for the light and dark backgrounds and the same j, x and y for every
        /// scheme, then per-scheme colours. After the switch, l is set from m, replacing the l that
        /// each case assigns, so with any scheme l ends equal to m.
        /// </summary>
        private void InitializeOffice2007Colors()
        {
            this.lightBackColor = SystemColors.ControlLightLight;
            this.darkBackColor = SystemColors.ControlDark;
            this.j = Color.FromArgb(0xfb, 200, 0x4f);
            this.x = Color.FromArgb(0xff, 0xbd, 0x69);
            this.y = Color.FromArgb(0xfb, 140, 60);
            switch (this.colorScheme)
            {
                case OfficeColorScheme.Default:
                case OfficeColorScheme.Blue:
                    this.k = Color.FromArgb(0xbf, 0xdb, 0xff);
                    this.n = Color.FromArgb(0xe4, 0xec, 0xf6);
                    this.o = Color.FromArgb(0xd0, 0xde, 0xef);
                    this.l = Color.FromArgb(0xa5, 0xbf, 0xe1);
                    this.m = Color.FromArgb(0x65, 0x93, 0xcf);
                    this.z = Color.FromArgb(0xe3, 0xef, 0xff);
                    this.A = Color.FromArgb(0xc5, 0xdd, 0xff);
                    this.B = Color.FromArgb(0xad, 0xd1, 0xff);
                    this.C = Color.FromArgb(0xc0, 0xdb, 0xff);
                    // p and q mix White with the same scheme colour at 0.6 and 0.2, which gives
                    // GetBrush's vertical gradient two different ends.
                    this.p = TimeLineHelper.MixColors(Color.FromArgb(0xff, 0xff, 0xff), Color.FromArgb(0xc4, 0xdd, 0xff), 0.6f);
                    this.q = TimeLineHelper.MixColors(Color.FromArgb(0xff, 0xff, 0xff), Color.FromArgb(0xc4, 0xdd, 0xff), 0.2f);
                    this.i = Color.FromArgb(0x6f, 0x9d, 0xd9);
                    break;

                case OfficeColorScheme.Silver:
                    this.k = Color.FromArgb(210, 0xd5, 0xda);
                    this.n = Color.FromArgb(0xf1, 0xf3, 0xf3);
                    this.o = Color.FromArgb(200, 0xc9, 0xca);
                    this.l = Color.FromArgb(0xc7, 0xcb, 0xd1);
                    this.m = Color.FromArgb(0x86, 0x86, 0x86);
                    this.z = Color.FromArgb(0xeb, 0xee, 250);
                    this.A = Color.FromArgb(0xd7, 0xdb, 0xe5);
                    this.B = Color.FromArgb(0xc5, 0xc7, 0xd1);
                    this.C = Color.FromArgb(0xd4, 0xd7, 0xe1);
                    this.p = TimeLineHelper.MixColors(Color.FromArgb(0xff, 0xff, 0xff), Color.FromArgb(0xd6, 0xda, 0xe4), 0.6f);
                    this.q = TimeLineHelper.MixColors(Color.FromArgb(0xff, 0xff, 0xff), Color.FromArgb(0xd6, 0xda, 0xe4), 0.2f);
                    this.i = Color.FromArgb(0x91, 0x99, 0xa4);
                    break;

                case OfficeColorScheme.Black:
                    this.k = Color.FromArgb(210, 0xd5, 0xda);
                    this.n = Color.FromArgb(0xf1, 0xf3, 0xf3);
                    this.o = Color.FromArgb(200, 0xc9, 0xca);
                    this.l = Color.FromArgb(0xc7, 0xcb, 0xd1);
                    this.m = Color.FromArgb(0x89, 0x89, 0x89);
                    this.z = Color.FromArgb(0xf8, 0xf8, 0xf9);
                    this.A = Color.FromArgb(0xdf, 0xe2, 0xe5);
                    this.B = Color.FromArgb(0xc7, 0xcb, 0xd1);
                    this.C = Color.FromArgb(0xdb, 0xde, 0xe1);
                    this.p = TimeLineHelper.MixColors(Color.FromArgb(0xff, 0xff, 0xff), Color.FromArgb(0xcb, 0xce, 0xd4), 0.6f);
                    this.q = TimeLineHelper.MixColors(Color.FromArgb(0xff, 0xff, 0xff), Color.FromArgb(0xcb, 0xce, 0xd4), 0.2f);
                    break;

                case OfficeColorScheme.Custom:
                    this.SetOffice2007CustomColors(this.customColor);
                    break;

                default:
                    break;
            }
            this.l = this.m;
        }

        /// <summary>
        /// Chooses one of three derivations by HSL brightness: at most 0.25 is dark, at least 0.75
        /// is light, and anything between is medium. Color.FromArgb(0, 0, 128) has brightness 128 /
        /// 255 / 2, about 0.251, so it just misses the dark band and takes the medium one. (200,
        /// 200, 200) is about 0.78 and takes the light one.
        /// </summary>
        private void SetOffice2007CustomColors(Color value)
        {
            float brightness = value.GetBrightness();
            if (brightness <= 0.25)
            {
                this.SetDarkCustomColors(value);
            }
            else if (brightness >= 0.75)
            {
                this.SetLightCustomColors(value);
            }
            else
            {
                this.SetMediumCustomColors(value);
            }
        }

        /// <summary>
        /// Keeps the untouched original in b for m, p and q, and derives every other field from a
        /// copy lightened toward White by 0x28. If the original is Color.Empty, b falls back to the
        /// lightened value, so m, p and q are still derived from a real colour.
        /// </summary>
        private void SetDarkCustomColors(Color value)
        {
            Color b = value;

            value = TimeLineHelper.BlendColor(value, Color.White, 0x28);
            if (b.IsEmpty)
            {
                b = value;
            }
            Color color2 = TimeLineHelper.BlendColor(b, Color.White, 0x19);
            this.l = TimeLineHelper.BlendColor(value, Color.White, 0x41);
            this.m = color2;
            this.k = TimeLineHelper.BlendColor(value, Color.White, 0x4b);
            this.n = TimeLineHelper.BlendColor(value, Color.White, 80);
            this.o = TimeLineHelper.MixColors(value, Color.White, 0.6f);
            this.p = TimeLineHelper.MixColors(Color.White, b, 0.85f);
            this.q = TimeLineHelper.MixColors(Color.White, b, 0.77f);
            this.z = TimeLineHelper.BlendColor(value, Color.White, 80);
            this.A = TimeLineHelper.BlendColor(value, Color.White, 60);
            this.B = TimeLineHelper.BlendColor(value, Color.White, 0x23);
            this.C = TimeLineHelper.BlendColor(value, Color.White, 0x2d);
            this.i = TimeLineHelper.BlendColor(value, Color.White, 10);
        }

        /// <summary>
        /// Uses the base colour itself as m and derives k, l, p, q and i from the base. n, o, z, A,
        /// B and C come from a copy already lightened by 0x19, so those six sit two blending steps
        /// from the base.
        /// </summary>
        private void SetMediumCustomColors(Color value)
        {
            Color color = TimeLineHelper.BlendColor(value, Color.White, 0x19);
            this.k = TimeLineHelper.BlendColor(value, Color.White, 0x4b);
            this.n = TimeLineHelper.BlendColor(color, Color.White, 80);
            this.o = TimeLineHelper.BlendColor(color, Color.White, 60);
            this.l = TimeLineHelper.BlendColor(value, Color.White, 0x41);
            this.m = value;
            this.z = TimeLineHelper.BlendColor(color, Color.White, 80);
            this.A = TimeLineHelper.BlendColor(color, Color.White, 60);
            this.B = TimeLineHelper.BlendColor(color, Color.White, 0x23);
            this.C = TimeLineHelper.BlendColor(color, Color.White, 0x2d);
            this.p = TimeLineHelper.MixColors(Color.White, value, 0.85f);
            this.q = TimeLineHelper.MixColors(Color.White, value, 0.77f);
            this.i = TimeLineHelper.BlendColor(value, Color.White, 10);
        }

        /// <summary>
        /// Keeps the original in color and darkens value toward Black: by 30 when brightness
        /// exceeds 0.95, by 10 otherwise. m is then darkened by a further 10. The gradient ends p
        /// and q and the fields z through C come from the original; l, k, n, o and i come from the
        /// darkened base. Color.White has brightness 1.0, so it takes the 30 step.
        /// </summary>
        private void SetLightCustomColors(Color value)
        {
            Color color = value;
            if (value.GetBrightness() > 0.95)
            {
                value = TimeLineHelper.BlendColor(value, Color.Black, 30);
            }
            else
            {
                value = TimeLineHelper.BlendColor(value, Color.Black, 10);
            }

            this.m = TimeLineHelper.BlendColor(value, Color.Black, 10);
            this.l = TimeLineHelper.BlendColor(value, Color.White, 0x41);
            this.k = TimeLineHelper.BlendColor(value, Color.White, 0x4b);
            this.n = TimeLineHelper.BlendColor(value, Color.White, 80);
            this.o = TimeLineHelper.BlendColor(value, Color.White, 60);
            this.p = TimeLineHelper.MixColors(Color.White, color, 0.85f);
            this.q = TimeLineHelper.MixColors(Color.White, color, 0.77f);
            this.z = TimeLineHelper.BlendColor(color, Color.White, 80);
            this.A = TimeLineHelper.BlendColor(color, Color.White, 60);
            this.B = TimeLineHelper.BlendColor(color, Color.White, 0x23);
            this.C = TimeLineHelper.BlendColor(color, Color.White, 0x2d);
            this.i = TimeLineHelper.BlendColor(value, Color.White, 10);
        }

        /// <summary>
        /// Returns false without touching the renderer when the current theme does not define the
        /// element, so the caller's field keeps its previous value. Otherwise it points the single
        /// renderer at the element, creating the renderer on first use.
        /// </summary>
        private bool SetRendererElement(VisualStyleElement value)
        {
            if (!VisualStyleRenderer.IsElementDefined(value))
            {
                return false;
            }
            if (this.renderer == null)
            {
                this.renderer = new VisualStyleRenderer(value);
            }
            else
            {
                this.renderer.SetParameters(value);
            }
            return true;
        }

        /// <summary>
        /// Rebuilds the cached background brush for the given bounds. Office 2007 and 2010 get a
        /// vertical p-to-q gradient. Other styles accepted by TimeLineHelper.IsOfficeVisualStyle
        /// get a horizontal one at angle 0, with the metallic blend when it is enabled. All
        /// remaining styles get a horizontal gradient between two mixes of lightBackColor,
        /// notSoLightBorderColor and up. The scheme owns the result, so callers must not dispose it
        /// or keep it past the next call.
        /// </summary>
        internal Brush GetBrush(Rectangle bounds, VisualStyle style)
        {
            // Disposing the previous brush here keeps at most one background brush alive per
            // scheme.
            if (this.backgroundBrush != null)
            {
                this.backgroundBrush.Dispose();
                this.backgroundBrush = null;
            }
            if ((style == VisualStyle.Office2007) || (style == VisualStyle.Office2010))
            {
                this.backgroundBrush = new LinearGradientBrush(bounds, this.p, this.q, LinearGradientMode.Vertical);
            }
            else if (TimeLineHelper.IsOfficeVisualStyle(style))
            {
                this.backgroundBrush = new LinearGradientBrush(bounds, this.p, this.q, 0f);
                if (this.useMetallicBlend)
                {
                    // The factors stay below 0.2 up to the midpoint and then rise to 1. The first
                    // half of the area stays close to p, and most of the change toward q happens
                    // in the second half.
                    Drawing2D.Blend blend = new Drawing2D.Blend(4);
                    blend.Positions = new float[] { 0f, 0.35f, 0.5f, 1f };
                    blend.Factors = new float[] { 0f, 0.17f, 0.19f, 1f };
                    this.backgroundBrush.Blend = blend;
                }
            }
            else
            {
                this.backgroundBrush = new LinearGradientBrush(bounds, TimeLineHelper.MixColors(this.lightBackColor, this.notSoLightBorderColor, 0.75f), TimeLineHelper.MixColors(this.notSoLightBorderColor, this.up, 0.95f), 0f);
            }

            return this.backgroundBrush;
        }

        // Names the painting code of the timescale uses for the painter's colours.
        internal Color LightBackColor { get { return this.lightBackColor; } }
        internal Color DarkBackColor { get { return this.darkBackColor; } }
        internal Color BorderColor { get { return this.borderColor; } }
        internal Color LightBorderColor { get { return this.lightBorderColor; } }
        internal Color NotSoLightBorderColor { get { return this.notSoLightBorderColor; } }
        /// <summary>
        /// HeaderColor returns the same field as LightBorderColor, DarkLineColor the same as
        /// DarkBackColor, and ArrowColor the same as BorderColor, so changing one of those fields
        /// changes both accessors.
        /// </summary>
        internal Color HeaderColor { get { return this.lightBorderColor; } }
        internal Color DarkLineColor { get { return this.darkBackColor; } }
        internal Color SelectedBackColor { get { return this.selectedBackColor; } }
        internal Color ArrowColor { get { return this.borderColor; } }

        /// <summary>
        /// Fills a caption with the painter's background for the visual style.
        /// </summary>
        internal void DrawControl(Graphics g, Rectangle bounds, Rectangle clip, Rectangle area, VisualStyle visualStyle)
        {
            // Zero-size bounds return before GetBrush, which would otherwise build a
            // LinearGradientBrush from an empty rectangle. The brush used is the cached one, so
            // nothing is disposed here.
            if (bounds.Width <= 0 || bounds.Height <= 0)
                return;
            g.FillRectangle(this.GetBrush(bounds, visualStyle), bounds);
        }

        /// <summary>
        /// Disposes the cached background brush and the five cached pens and nulls each field. The
        /// getters then build fresh ones on their next call, so the scheme stays usable afterwards.
        /// Brushes and pens handed out as new objects are not tracked here.
        /// </summary>
        public void Cleanup()
        {
            if (this.backgroundBrush != null)
            {
                this.backgroundBrush.Dispose();
                this.backgroundBrush = null;
            }
            if (this.borderPen != null)
            {
                this.borderPen.Dispose();
                this.borderPen = null;
            }
            if (this.shadowPen != null)
            {
                this.shadowPen.Dispose();
                this.shadowPen = null;
            }
            if (this.darkShadowPen != null)
            {
                this.darkShadowPen.Dispose();
                this.darkShadowPen = null;
            }
            if (this.lightPen != null)
            {
                this.lightPen.Dispose();
                this.lightPen = null;
            }

            if (this.lightShadowPen != null)
            {
                this.lightShadowPen.Dispose();
                this.lightShadowPen = null;
            }
        }

        /// <summary>
        /// Returns a new brush that the caller must dispose. A zero or negative width or height
        /// gives a SolidBrush of notSoLightBorderColor, because a LinearGradientBrush cannot be
        /// built from an empty rectangle.
        /// </summary>
        public Brush GetGradientBrush(Rectangle bounds, float angle)
        {
            if ((bounds.Width <= 0) || (bounds.Height <= 0))
            {
                return new SolidBrush(this.notSoLightBorderColor);
            }
            return new LinearGradientBrush(bounds, this.lightBackColor, this.notSoLightBorderColor, angle);
        }

        /// <summary>
        /// Builds a new brush at 90 degrees from notSoLightBorderColor at the top to lightBackColor
        /// at the bottom, which is the reverse of the angle overload's order. The caller disposes
        /// it.
        /// </summary>
        public Brush GetGradientBrush(Rectangle bounds)
        {
            return new LinearGradientBrush(bounds, this.notSoLightBorderColor, this.lightBackColor, 90f);
        }

        /// <summary>
        /// Returns a pen in borderColor that is created on the first call and owned by the scheme
        /// until Cleanup; callers must not dispose it.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public Pen GetPen()
        {
            if (this.borderPen == null)
            {
                this.borderPen = new Pen(this.borderColor);
            }
            return this.borderPen;
        }

        /// <summary>
        /// Returns a pen created once from a 0.75 mix of notSoLightBorderColor and up.
        /// GetPen(VisualStyle) uses the same mix for non-Office styles but returns a new pen each
        /// time.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public Pen GetShadowPen()
        {
            if (this.shadowPen == null)
            {
                this.shadowPen = new Pen(TimeLineHelper.MixColors(this.notSoLightBorderColor, this.up, 0.75f));
            }
            return this.shadowPen;
        }

        /// <summary>
        /// Returns a new pen on every call, which the caller must dispose: l for styles that
        /// IsOfficeVisualStyle accepts, and the shadow mix otherwise.
        /// </summary>
        public Pen GetPen(VisualStyle visualStyle)
        {
            if (TimeLineHelper.IsOfficeVisualStyle(visualStyle))
            {
                return new Pen(this.l);
            }
            return new Pen(TimeLineHelper.MixColors(this.notSoLightBorderColor, this.up, 0.75f));
        }

        /// <summary>
        /// Returns a cached lightBackColor pen owned by the scheme; DrawHeaderBackground draws with
        /// it and does not dispose it.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public Pen GetLightPen()
        {
            if (this.lightPen == null)
            {
                this.lightPen = new Pen(this.lightBackColor);
            }
            return this.lightPen;
        }

        /// <summary>
        /// Returns a cached pen mixing darkBackColor and notSoLightBorderColor at 0.35.
        /// GetLightShadowPen uses the same two colours at 0.1.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public Pen GetDarkShadowPen()
        {
            if (this.darkShadowPen == null)
            {
                this.darkShadowPen = new Pen(TimeLineHelper.MixColors(this.darkBackColor, this.notSoLightBorderColor, 0.35f));
            }
            return this.darkShadowPen;
        }

        /// <summary>
        /// Returns a cached pen owned by the scheme and released only by Cleanup.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public Pen GetLightShadowPen()
        {
            if (this.lightShadowPen == null)
            {
                this.lightShadowPen = new Pen(TimeLineHelper.MixColors(this.darkBackColor, this.notSoLightBorderColor, 0.1f));
            }
            return this.lightShadowPen;
        }

        /// <summary>
        /// Draws the image centred in rect, with every pure black pixel remapped to imageColor
        /// through an ImageAttributes colour map. offset1 only selects the horizontal nudge: 3
        /// pixels right when it is positive, 1 pixel left otherwise. offset2 shifts the image down
        /// by its own value.
        /// </summary>
        public void DrawBitmap(Graphics g, Image image, Rectangle rect, Color imageColor, int offset1, int offset2)
        {
            ImageAttributes imageAttr = new ImageAttributes();
            ColorMap map = new ColorMap();
            map.NewColor = imageColor;
            map.OldColor = System.Drawing.Color.Black;
            ColorMap[] mapArray = new ColorMap[] { map };
            imageAttr.SetRemapTable(mapArray);
            int xOffset = -1;
            if (offset1 > 0)
            {
                xOffset = 3;
            }
            // Centring uses integer division. With rect at X 10 and 20 wide, an image 8 wide and
            // offset1 of 0, the left edge is 10 + 6 - 1 = 15. srcRect is the destination; the
            // source is always the whole image.
            Rectangle srcRect = new Rectangle(rect.Left + ((rect.Width - image.Width) / 2) + xOffset, rect.Top + ((rect.Height - image.Height) / 2) + offset2, image.Width, image.Height);
            g.DrawImage(image, srcRect, 0, 0, image.Width, image.Height, System.Drawing.GraphicsUnit.Pixel, imageAttr);
        }

        /// <summary>
        /// Draws nothing unless isTopItem is true. Office 2003, Office 2010 and VS2010 go to their
        /// own painters; every other style draws a two-band gradient face and a border here.
        /// mouseOver takes precedence over fill.
        /// </summary>
        public void DrawButton(Graphics g, Rectangle rect, VisualStyle visualStyle, bool fill, bool mouseOver, bool isTopItem)
        {
            if (isTopItem)
            {
                if (visualStyle == VisualStyle.Office2003)
                {
                    this.DrawOffice2003Button(g, rect, fill, mouseOver, isTopItem);
                    return;
                }
                if (visualStyle == VisualStyle.Office2010)
                {
                    this.DrawOffice2010Button(g, rect, fill, mouseOver, isTopItem);
                    return;
                }
                if (visualStyle == VisualStyle.VS2010)
                {
                    this.DrawVS2010Button(g, rect, fill, mouseOver, isTopItem);
                    return;
                }
                if ((rect.Width > 0) && (rect.Height > 0))
                {
                    // The face splits into a top band of 40 percent, truncated, and a bottom band
                    // holding the rest. A button 20 high gives bands of 8 and 12 rows.
                    int num = (int) (rect.Height * 0.4);
                    Rectangle rectangle = new Rectangle(rect.X, rect.Y, rect.Width, num);
                    Rectangle rectangle2 = new Rectangle(rect.X, rectangle.Bottom, rect.Width, rect.Height - num);
                    Color white = Color.Empty;
                    Color empty = Color.Empty;
                    Color color3 = Color.Empty;
                    Color color4 = Color.Empty;
                    if (mouseOver)
                    {
                        white = Color.FromArgb(0xff, 0xbd, 0x69);
                        empty = Color.FromArgb(0xff, 0xac, 0x42);
                        color3 = Color.FromArgb(0xfb, 140, 60);
                        color4 = Color.FromArgb(0xfe, 0xd9, 0x69);
                    }
                    else if (fill)
                    {
                        white = Color.FromArgb(0xff, 0xfe, 0xe4);
                        empty = Color.FromArgb(0xff, 0xe8, 0xa7);
                        color3 = Color.FromArgb(0xff, 0xd7, 0x67);
                        color4 = Color.FromArgb(0xff, 230, 0x9e);
                    }
                    else
                    {
                        white = this.z;
                        empty = this.A;
                        color3 = this.B;
                        color4 = this.C;
                    }
                    using (Brush brush = new LinearGradientBrush(rectangle, white, empty, LinearGradientMode.Vertical))
                    {
                        g.FillRectangle(brush, rectangle);
                    }
                    // The bottom brush is built one pixel higher than the area it fills. Rectangle
                    // is a struct, so restoring Y after creating the brush moves only the fill,
                    // and the fill's first row is already slightly past color3.
                    rectangle2.Y--;
                    using (Brush brush2 = new LinearGradientBrush(rectangle2, color3, color4, LinearGradientMode.Vertical))
                    {
                        rectangle2.Y++;
                        g.FillRectangle(brush2, rectangle2);
                    }
                }
                // The border colour is y when hovered, x when filled and m otherwise. The pen is
                // disposed after TimeLineHelper.DrawBorder.
                Color empty2 = this.m;
                if (mouseOver)
                {
                    empty2 = this.y;
                }
                else if (fill)
                {
                    empty2 = this.x;
                }
                using (Pen pen = new Pen(empty2))
                {
                    TimeLineHelper.DrawBorder(g, pen, rect);
                }
            }
        }

        /// <summary>
        /// Hover wins over pushed. At rest, the face is the rect shrunk by one pixel and filled
        /// with a z-to-B gradient, and the border is a rounded outline in D on the full rect. A
        /// zero-size rect draws nothing.
        /// </summary>
        public void DrawOffice2010Button(Graphics g, Rectangle rect, bool pushed, bool mouseOver, bool isTopItem)
        {
            if ((rect.Width > 0) && (rect.Height > 0))
            {
                if (mouseOver)
                {
                    this.DrawOffice2010Hot(g, rect);
                }
                else if (pushed)
                {
                    this.DrawOffice2010Pushed(g, rect);
                }
                else
                {
                    Rectangle bounds = rect;
                    bounds.Inflate(-1, -1);
                    using (Drawing2D.LinearGradientBrush brush = new Drawing2D.LinearGradientBrush(bounds, this.z, this.B, LinearGradientMode.Vertical))
                    {
                        // The blend keeps the face near z for most of its height, reaching only
                        // 0.35 of the way to B at 80 percent, then ramps to B over the last fifth.
                        Drawing2D.Blend blend = new Drawing2D.Blend(4);
                        blend.Positions = new float[] { 0f, 0.2f, 0.8f, 1f };
                        blend.Factors = new float[] { 0f, 0.3f, 0.35f, 1f };
                        brush.Blend = blend;
                        g.FillRectangle(brush, bounds);
                    }
                    using (Pen pen = new Pen(this.D))
                    {
                        this.DrawRoundedBorder(g, rect, pen);
                    }
                }
            }
        }

        /// <summary>
        /// Only the pushed state uses the two half-height bands. Hover fills the whole rect with v,
        /// and the resting state fills it with a z-to-B ramp; both set the band rectangles empty so
        /// the band code below skips them. The border is drawn even when rect has no area: x for a
        /// top item that is pushed or hovered, borderColor otherwise.
        /// </summary>
        public void DrawVS2010Button(Graphics g, Rectangle rect, bool pushed, bool mouseOver, bool isTopItem)
        {
            if ((rect.Width > 0) && (rect.Height > 0))
            {
                Rectangle inner = Rectangle.Inflate(rect, -1, -1);
                // The bands come from the rect shrunk by one pixel. A rect 22 high gives an inner
                // area 20 high, split 10 and 10; an odd inner height puts the extra row in the
                // bottom band.
                int height = inner.Height / 2;
                Rectangle rectangle = new Rectangle(inner.X, inner.Y, inner.Width, height);
                Rectangle rect2 = new Rectangle(inner.X, rectangle.Bottom, inner.Width, inner.Height - height);
                Color empty = Color.Empty;
                Color color2 = Color.Empty;
                Color color3 = Color.Empty;
                Color color4 = Color.Empty;
                if (mouseOver)
                {
                    using (Brush brush = new SolidBrush(this.v))
                    {
                        g.FillRectangle(brush, rect);
                    }
                    rectangle = Rectangle.Empty;
                    rect2 = Rectangle.Empty;
                }
                else if (pushed)
                {
                    empty = Color.FromArgb(0xff, 0xfb, 240);
                    color2 = Color.FromArgb(0xff, 0xf3, 0xcf);
                    color3 = Color.FromArgb(0xff, 0xec, 0xb5);
                    color4 = Color.FromArgb(0xff, 0xec, 0xb5);
                }
                else
                {
                    // The gradient rectangle extends one pixel above and below the filled rect, so
                    // the fill does not reach the exact end positions of the ramp.
                    Drawing2D.LinearGradientBrush brush2 = new Drawing2D.LinearGradientBrush(Rectangle.Inflate(rect, 0, 1), Color.White, Color.White, LinearGradientMode.Vertical);
                    Drawing2D.ColorBlend blend = new Drawing2D.ColorBlend();
                    // The first two stops are both z, so the upper 48 percent stays flat z; from
                    // 0.48 to the bottom it shades from z to B.
                    blend.Colors = new Color[] { this.z, this.z, this.z, this.B };
                    blend.Positions = new float[] { 0f, 0.48f, 0.48f, 1f };
                    brush2.InterpolationColors = blend;
                    g.FillRectangle(brush2, rect);
                    brush2.Dispose();
                    rectangle = Rectangle.Empty;
                    rect2 = Rectangle.Empty;
                }
                if ((rectangle.Width > 0) && (rectangle.Height > 0))
                {
                    using (Brush brush3 = new LinearGradientBrush(rectangle, empty, color2, LinearGradientMode.Vertical))
                    {
                        g.FillRectangle(brush3, rectangle);
                    }
                }
                // As in DrawButton, the lower band's brush starts one pixel above the filled area.
                // The size check after the shift still sees the band's original width and height.
                rect2.Y--;
                if ((rect2.Width > 0) && (rect2.Height > 0))
                {
                    using (Brush brush4 = new LinearGradientBrush(rect2, color3, color4, LinearGradientMode.Vertical))
                    {
                        rect2.Y++;
                        g.FillRectangle(brush4, rect2);
                    }
                }
            }
            if (isTopItem && (pushed || mouseOver))
            {
                using (Pen pen = new Pen(this.x))
                {
                    TimeLineHelper.DrawBorder(g, pen, rect);
                }
            }
            else
            {
                using (Pen pen2 = new Pen(this.borderColor))
                {
                    TimeLineHelper.DrawBorder(g, pen2, rect);
                }
            }
        }

        /// <summary>
        /// Returns without drawing unless isTopItem. The face gradient depends on state: pushed and
        /// hovered use v to w, pushed uses t to u, hovered uses r to s, and idle uses n to o. The
        /// border is drawn even for a zero-size rect.
        /// </summary>
        public void DrawOffice2003Button(Graphics g, Rectangle rect, bool pushed, bool mouseOver, bool isTopItem)
        {
            Drawing2D.LinearGradientBrush brush = null;
            if (!isTopItem)
            {
                return;
            }
            Drawing2D.LinearGradientMode vertical = LinearGradientMode.Vertical;
            if ((rect.Width > 0) && (rect.Height > 0))
            {
                if (pushed && mouseOver)
                {
                    brush = new Drawing2D.LinearGradientBrush(rect, this.v, this.w, vertical);
                }
                else if (pushed)
                {
                    brush = new Drawing2D.LinearGradientBrush(rect, this.t, this.u, vertical);
                }
                else if (mouseOver)
                {
                    brush = new Drawing2D.LinearGradientBrush(rect, this.r, this.s, vertical);
                }
                else
                {
                    brush = new Drawing2D.LinearGradientBrush(rect, this.n, this.o, vertical);
                }
                if (brush != null)
                {
                    g.FillRectangle(brush, rect);
                    brush.Dispose();
                    brush = null;
                }
            }

            Pen pen = null;
            if (isTopItem && (pushed || mouseOver))
            {
                pen = new Pen(this.x);
            }
            else
            {
                pen = new Pen(this.borderColor);
            }

            TimeLineHelper.DrawBorder(g, pen, rect);
            pen.Dispose();
            pen = null;
        }

        /// <summary>
        /// Paints the pushed Office 2010 face in layers: a flat t fill inside a one-pixel inset,
        /// the DrawGlow layers in H, an inner rounded border in E, then an outer rounded border
        /// whose pen is an F-to-G gradient drawn with anti-aliasing. The caller's smoothing mode is
        /// saved and restored.
        /// </summary>
        private void DrawOffice2010Pushed(Graphics g, Rectangle rect)
        {
            // This rectangle serves only as a size check. Inflated by -1 and then grown one row
            // upward, its height is rect.Height - 1, so a rect of height 1 or less draws nothing.
            Rectangle rectangle = Rectangle.Inflate(rect, -1, -1);
            rectangle.Y--;
            rectangle.Height++;
            if (rectangle.Height <= 0)
            {
                return;
            }

            Rectangle rectangle2 = rect;
            rectangle2.Inflate(-1, -1);
            Brush brush = new SolidBrush(this.t);
            g.FillRectangle(brush, rectangle2);
            brush.Dispose();
            this.DrawGlow(g, rectangle2, this.H);
            Drawing2D.SmoothingMode smoothingMode = g.SmoothingMode;
            Rectangle rect2 = Rectangle.Inflate(rect, -1, -1);
            using (Pen pen = new Pen(this.E))
            {
                this.DrawRoundedBorder(g, rect2, pen);
            }

            // The border gradient starts one pixel above rect and spans at least 0x43 rows, or
            // rect.Height + 1 when that is larger. A rect of 100 rows gets 101, while a short
            // button uses only the upper part of the F-to-G ramp.
            int height = 0x43;
            if ((rect.Height + 1) > height)
            {
                height = rect.Height + 1;
            }

            rectangle = new Rectangle(rect.X, rect.Top - 1, rect.Width, height);
            Drawing2D.LinearGradientBrush brush2 = new Drawing2D.LinearGradientBrush(rectangle, this.F, this.G, LinearGradientMode.Vertical);
            g.SmoothingMode = Drawing2D.SmoothingMode.AntiAlias;
            using (Pen pen2 = new Pen(brush2))
            {
                this.DrawRoundedBorder(g, rect, pen2);
            }

            brush2.Dispose();
            g.SmoothingMode = smoothingMode;
        }

        /// <summary>
        /// Uses the same layering as the pushed face, but fills with v, adds no glow and draws the
        /// outer border as a y-to-I gradient. It then draws three rounded borders, each one pixel
        /// further in, on a J-to-K gradient with alphas 0xff, 0x7d and 0x23.
        /// </summary>
        private void DrawOffice2010Hot(Graphics g, Rectangle rect)
        {
            Rectangle rectangle = Rectangle.Inflate(rect, -1, -1);
            rectangle.Y--;
            rectangle.Height++;
            if (rectangle.Height <= 0)
            {
                return;
            }

            Rectangle rectangle2 = rect;
            rectangle2.Inflate(-1, -1);
            Brush brush = new SolidBrush(this.v);
            g.FillRectangle(brush, rectangle2);
            brush.Dispose();
            Drawing2D.SmoothingMode smoothingMode = g.SmoothingMode;

            int height = 0x43;
            if ((rect.Height + 1) > height)
            {
                height = rect.Height + 1;
            }

            rectangle = new Rectangle(rect.X, rect.Top - 1, rect.Width, height);
            Drawing2D.LinearGradientBrush brush2 = new Drawing2D.LinearGradientBrush(rectangle, this.y, this.I, LinearGradientMode.Vertical);
            g.SmoothingMode = Drawing2D.SmoothingMode.AntiAlias;
            using (Pen pen = new Pen(brush2))
            {
                this.DrawRoundedBorder(g, rect, pen);
            }

            brush2.Dispose();
            // The three inner borders are drawn after the smoothing mode is restored, so they use
            // the caller's mode rather than anti-aliasing. rect is a copy, so inflating it in the
            // loop leaves the caller's rectangle alone; for (0, 0, 40, 22) the passes draw at (1,
            // 1, 38, 20), (2, 2, 36, 18) and (3, 3, 34, 16).
            int[] numArray = new int[] { 0xff, 0x7d, 0x23 };
            g.SmoothingMode = smoothingMode;
            for (int i = 0; i < 3; i++)
            {
                rect.Inflate(-1, -1);
                brush2 = new Drawing2D.LinearGradientBrush(rect, System.Drawing.Color.FromArgb(numArray[i], this.J), System.Drawing.Color.FromArgb(numArray[i], this.K), LinearGradientMode.Vertical);
                using (Pen pen2 = new Pen(brush2))
                {
                    this.DrawRoundedBorder(g, rect, pen2);
                }

                brush2.Dispose();
            }
        }

        /// <summary>
        /// Traces an outline inside rect's right and bottom edges (Right - 1, Bottom - 1), stepping
        /// in one pixel near each corner so the four corner pixels stay unpainted. For (0, 0, 10,
        /// 10), the top runs from x 1 to 8 on row 0 and the right side runs from row 1 to 8 on
        /// column 9.
        /// </summary>
        private void DrawRoundedBorder(Graphics g, Rectangle rect, Pen pen)
        {
            Drawing2D.GraphicsPath path = new Drawing2D.GraphicsPath();
            path.AddLine(rect.X + 1, rect.Top, rect.Right - 2, rect.Top);
            path.AddLine(rect.Right - 2, rect.Top, rect.Right - 2, rect.Top + 1);
            path.AddLine(rect.Right - 1, rect.Top + 1, rect.Right - 1, rect.Bottom - 2);
            path.AddLine(rect.Right - 1, rect.Bottom - 2, rect.Right - 2, rect.Bottom - 2);
            path.AddLine(rect.Right - 2, rect.Bottom - 1, rect.X + 1, rect.Bottom - 1);
            path.AddLine(rect.X + 1, rect.Bottom - 1, rect.X + 1, rect.Bottom - 2);
            path.AddLine(rect.X, rect.Bottom - 2, rect.X, rect.Y + 1);
            path.AddLine(rect.X, rect.Top + 1, rect.X + 1, rect.Top + 1);
            g.DrawPath(pen, path);
            path.Dispose();
        }

        /// <summary>
        /// Clips to rect, switches to anti-aliasing and paints three layers with path gradient
        /// brushes. First comes a faint white-edged wash over the whole rect. Next, an ellipse
        /// centred on the bottom edge is filled in color and then in half-transparent white. Last,
        /// a flatter ellipse centred on the top edge is filled in white at alpha 100. The earlier
        /// clip and smoothing mode are put back at the end.
        /// </summary>
        private void DrawGlow(Graphics g, Rectangle rect, Color color)
        {
            Rectangle empty = Rectangle.Empty;
            empty = rect;
            if ((empty.Width > 0) && (empty.Height > 0))
            {
                Region clip = g.Clip;
                Region region3 = new Region(rect);
                g.Clip = region3;
                Drawing2D.SmoothingMode smoothingMode = g.SmoothingMode;
                g.SmoothingMode = Drawing2D.SmoothingMode.AntiAlias;
                Drawing2D.GraphicsPath path = new Drawing2D.GraphicsPath();
                path.AddRectangle(empty);
                Drawing2D.PathGradientBrush brush = new Drawing2D.PathGradientBrush(path);
                brush.CenterColor = System.Drawing.Color.Empty;
                Drawing2D.PathGradientBrush brush2 = brush;
                Color[] colorArray1 = new Color[] { System.Drawing.Color.FromArgb(10, System.Drawing.Color.White) };
                brush2.SurroundColors = colorArray1;
                brush.CenterPoint = new System.Drawing.Point(empty.X + (empty.Width / 2), empty.Y + (empty.Height / 2));
                g.FillRectangle(brush, rect);
                path.Dispose();
                brush.Dispose();
                // Both ellipses overhang the rect by a third of its width on each side and are
                // clipped back to it. For a rect at (0, 0) that is 30 wide and 20 high, the bottom
                // ellipse is (-10, 11, 50, 18), centred on row 20, and the top one is (-10, -7,
                // 50, 14).
                empty = new Rectangle(rect.X - (rect.Width / 3), ((rect.Top + rect.Height) - 9), rect.Width + ((rect.Width / 3) * 2), 0x12);
                if ((empty.Width <= 0) || (empty.Height <= 0))
                {
                    return;
                }
                path = new Drawing2D.GraphicsPath();
                path.AddEllipse(empty);
                brush = new Drawing2D.PathGradientBrush(path);
                brush.CenterColor = color;
                Drawing2D.PathGradientBrush brush3 = brush;
                Color[] colorArray2 = new Color[] { System.Drawing.Color.FromArgb(0, System.Drawing.Color.White) };
                brush3.SurroundColors = colorArray2;
                brush.CenterPoint = new System.Drawing.Point(empty.X + (empty.Width / 2), empty.Y + (empty.Height / 2));
                // The same brush fills the ellipse twice, first with color at the centre and then
                // with white at alpha 0x7d. Both passes fade to fully transparent white at the
                // edge.
                g.FillPath(brush, path);
                brush.CenterColor = System.Drawing.Color.FromArgb(0x7d, System.Drawing.Color.White);
                g.FillPath(brush, path);
                path.Dispose();
                brush.Dispose();
                empty = new Rectangle(rect.X - (rect.Width / 3), rect.Top - 7, rect.Width + ((rect.Width / 3) * 2), 14);
                path = new Drawing2D.GraphicsPath();
                path.AddEllipse(empty);
                brush = new Drawing2D.PathGradientBrush(path);
                color = System.Drawing.Color.FromArgb(100, System.Drawing.Color.White);
                brush.CenterColor = color;
                Drawing2D.PathGradientBrush brush4 = brush;
                Color[] colorArray3 = new Color[] { System.Drawing.Color.Transparent };
                brush4.SurroundColors = colorArray3;
                brush.CenterPoint = new System.Drawing.Point(empty.X + (empty.Width / 2), empty.Y + (empty.Height / 2));
                g.FillPath(brush, path);
                brush.Dispose();
                path.Dispose();
                g.Clip = clip;
                clip.Dispose();
                region3.Dispose();
                g.SmoothingMode = smoothingMode;
            }
        }

        /// <summary>
        /// Fills a header cell, draws its edges and returns the rectangle left for content. Styles
        /// accepted by IsOfficeVisualStyle get a gradient fill with light and dark edges and get
        /// their bounds back unchanged. Other styles get a raised or framed look and get back a
        /// rectangle shrunk past the drawn edges. includeGrayishTop is read only when froce is
        /// false.
        /// </summary>
        internal Rectangle DrawHeaderBackground(Graphics g, Rectangle bounds, bool includeGrayishTop, bool froce, VisualStyle vsStyle)
        {
            if (TimeLineHelper.IsOfficeVisualStyle(vsStyle))
            {
                if ((bounds.Width <= 0) || (bounds.Height <= 0))
                {
                    return bounds;
                }

                // The brush is built one row taller than the area filled after the decrement
                // below, so the last filled row stops just short of the end colour. A header 20
                // rows high uses a gradient 21 rows high.
                bounds.Height++;
                LinearGradientBrush brush = null;
                // Office 2010 uses z to B, VS2010 uses p to q, and every other Office-type style
                // uses n to o, all at 90 degrees from top to bottom.
                if (vsStyle == VisualStyle.Office2010)
                {
                    brush = new LinearGradientBrush(bounds, this.z, this.B, 90f);
                }
                else if (vsStyle == VisualStyle.VS2010)
                {
                    brush = new LinearGradientBrush(bounds, this.p, this.q, 90f);
                }
                else
                {
                    brush = new LinearGradientBrush(bounds, this.n, this.o, 90f);
                }

                if (this.useMetallicBlend)
                {
                    Drawing2D.Blend blend = new Drawing2D.Blend(4);
                    blend.Positions = new float[] { 0f, 0.35f, 0.5f, 1f };
                    blend.Factors = new float[] { 0f, 0.17f, 0.19f, 1f };
                    brush.Blend = blend;
                }
                bounds.Height--;
                g.FillRectangle(brush, bounds);
                Pen pen = new Pen(this.l);
                // Office 2010 skips the ControlLightLight highlight on the left and top. Every
                // Office-type style gets the bottom and right lines in l.
                if (vsStyle != VisualStyle.Office2010)
                {
                    g.DrawLine(System.Drawing.SystemPens.ControlLightLight, bounds.Left, bounds.Top, bounds.Left, bounds.Bottom - 1);
                    g.DrawLine(System.Drawing.SystemPens.ControlLightLight, bounds.Left, bounds.Top, bounds.Right - 1, bounds.Top);
                }

                g.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
                g.DrawLine(pen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
                pen.Dispose();
                pen = null;
                brush.Dispose();
                brush = null;
            }
            else
            {
                Brush brush2;
                // froce takes the reversed gradient from GetGradientBrush(bounds); otherwise the
                // angle overload is used, which falls back to a solid brush for an empty area.
                // Either way the brush is new and is disposed here.
                if (froce)
                {
                    brush2 = this.GetGradientBrush(bounds);
                }
                else
                {
                    brush2 = this.GetGradientBrush(bounds, 90f);
                }

                g.FillRectangle(brush2, bounds);
                brush2.Dispose();
                brush2 = null;
                // With froce, only the shadow bottom and right lines are drawn, and the rectangle
                // shrinks by two on each side: (0, 0, 100, 20) comes back as (2, 2, 96, 16).
                if (froce)
                {
                    g.DrawLine(this.GetShadowPen(), bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
                    g.DrawLine(this.GetShadowPen(), bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
                    bounds.Inflate(-2, -2);
                }
                else if (includeGrayishTop)
                {
                    // Draws a frame two pixels thick with a vertical gradient pen built from two
                    // mixes with selectedBackColor, plus the cached shadow pen on the outer bottom
                    // and right. The inflate and the two decrements turn (0, 0, 100, 20) into (1,
                    // 1, 96, 16).
                    brush2 = new LinearGradientBrush(new Rectangle(bounds.X, bounds.Y - 1, bounds.Width, bounds.Height + 1), TimeLineHelper.MixColors(this.lightBackColor, this.selectedBackColor, 0.5f), TimeLineHelper.MixColors(Color.Red, this.selectedBackColor, 0.35f), 90f);
                    Pen pen2 = new Pen(brush2);
                    g.DrawLine(pen2, bounds.Left, bounds.Top, bounds.Right - 1, bounds.Top);
                    g.DrawLine(pen2, bounds.Left, bounds.Bottom - 1, bounds.Left, bounds.Top);
                    g.DrawLine(this.GetShadowPen(), bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
                    g.DrawLine(this.GetShadowPen(), bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
                    bounds.Inflate(-1, -1);
                    g.DrawLine(pen2, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
                    g.DrawLine(pen2, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
                    bounds.Width--;
                    bounds.Height--;
                    g.DrawLine(pen2, bounds.Left, bounds.Top, bounds.Right - 2, bounds.Top);
                    g.DrawLine(pen2, bounds.Left, bounds.Bottom - 1, bounds.Left, bounds.Top + 1);
                    g.DrawLine(pen2, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
                    g.DrawLine(pen2, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
                    pen2.Dispose();
                    brush2.Dispose();
                    bounds.Width--;
                    bounds.Height--;
                }
                else
                {
                    // Gives a raised look: the light pen on the outer left and top, the shadow pen
                    // on the outer bottom and right, then two inner bottom-right lines in the dark
                    // and light shadow pens. These pens are cached and are not disposed here. The
                    // rectangle loses one pixel on the left and top and three on the right and
                    // bottom, so (0, 0, 100, 20) returns (1, 1, 96, 16).
                    g.DrawLine(this.GetLightPen(), bounds.Left, bounds.Bottom - 1, bounds.Left, bounds.Top);
                    g.DrawLine(this.GetLightPen(), bounds.Left, bounds.Top, bounds.Right - 1, bounds.Top);
                    g.DrawLine(this.GetShadowPen(), bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
                    g.DrawLine(this.GetShadowPen(), bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
                    bounds.Inflate(-1, -1);
                    g.DrawLine(this.GetDarkShadowPen(), bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
                    g.DrawLine(this.GetDarkShadowPen(), bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
                    bounds.Width--;
                    bounds.Height--;
                    g.DrawLine(this.GetLightShadowPen(), bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
                    g.DrawLine(this.GetLightShadowPen(), bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
                    bounds.Width--;
                    bounds.Height--;
                }
            }

            return bounds;
        }
    }
}
