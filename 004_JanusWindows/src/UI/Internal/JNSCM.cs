/*
 * Holds a palette of several dozen Color fields for one visual style and Office color scheme, and
 * paints toolbar, menu, tab, panel, status-bar, scroll-bar, button and caption-glyph pieces either
 * from that palette or through a shared VisualStyleRenderer. A constructor first replaces a
 * Default scheme and an empty custom color with the VisualStyleManager defaults. InitializeColors
 * then fills the palette in one of three ways: fixed tables for Office 2007, Office 2010 and
 * VS2010; Mix-based derivations for custom colors; or, for the remaining styles, tables keyed on
 * the theme color-scheme name. The bsf flag, settled during that step, later decides whether
 * drawing methods use theme elements or palette gradients. Theme drawing goes through SetElement,
 * which re-points the one renderer before each DrawBackground call, and b() releases the cached
 * border pen and the menu theme handle. Methods that reach office2010Painter or glyphColor depend
 * on the instance having been built for Office 2010.
 */
using System.Drawing;
using System.Collections.Generic;

using Janus.Windows.Common;
using Janus.Windows.UI.Dock;
using Janus.Windows.UI.Tab;

using Drawing = System.Drawing.Drawing2D;
using System.Windows.Forms.VisualStyles;
using JNSBZ = Janus.Windows.UI.Internal.ControlItem;
using JNSCA = Janus.Windows.UI.Internal.CommandItem;


using System;
namespace Janus.Windows.UI.Internal
{
    internal class JNSCM
    {
        /// <summary>
        /// Palette slots brt through aq are filled by the Initialize* methods below. Each method
        /// writes only a subset, so a slot that a given style does not write stays Color.Empty
        /// (alpha 0), and any gradient or brush built from it paints nothing visible.
        /// </summary>
        internal Color brt;
        /// <summary>
        /// bru is the default border color. It feeds the cached pen from a(), the idle-state border
        /// in c(...) and the solid fill in g(). Under the Blue scheme it also colors the dark dots
        /// of the Office 2007 sizing grip.
        /// </summary>
        internal Color bru;
        /// <summary>
        /// brv, brw and brx are the border colors that a(bool, bool) returns as new pens: brw when
        /// both flags are set, brx for the second flag alone, and brv otherwise. brv is also the
        /// default outline of the tab drawn by a(Graphics, Rectangle, TabStripAlignment, bool,
        /// bool).
        /// </summary>
        internal Color brv;
        internal Color brw;
        internal Color brx;
        /// <summary>
        /// Border color used by a(Graphics, Rectangle, JNSCA) when the item's b() is true.
        /// </summary>
        internal Color bry;
        /// <summary>
        /// brz and bsa are the start and end of the gradient painted when only the second state
        /// flag is set in the button and band painters; brz alone is the solid fill for that state
        /// in the VS2010 button painter.
        /// </summary>
        internal Color brz;
        internal Color bsa;
        /// <summary>
        /// bsb and bsc are the start and end of the gradient painted when only the first state flag
        /// is set.
        /// </summary>
        internal Color bsb;
        internal Color bsc;
        /// <summary>
        /// bsd and bse are the start and end of the gradient painted when both state flags are set;
        /// bsd alone is the solid fill for that state in the VS2010 button painter.
        /// </summary>
        internal Color bsd;
        internal Color bse;
        internal Color m;
        internal Color n;
        /// <summary>
        /// Office 2010 border color for the check-button frame, and for the idle config button when
        /// no tint color is passed.
        /// </summary>
        internal Color o;
        internal Color p;
        /// <summary>
        /// Read from the theme's combo-box drop-down border in InitializeColors when bsf is true
        /// and the class name isn't Button. In that mode a() builds its pen from this color instead
        /// of bru.
        /// </summary>
        private Color comboBorderColor;
        /// <summary>
        /// r and s are the two stops for panel and dock-area backgrounds in h() and the dock
        /// painter. The Button class branch of InitializeColors sets only these two.
        /// </summary>
        internal Color r;
        internal Color s;
        /// <summary>
        /// t and u are the idle-state gradient of palette buttons (c and the VisualStyle
        /// dispatcher) and of the command band in DrawBandBackground.
        /// </summary>
        internal Color t;
        internal Color u;
        internal Color v;
        internal Color w;
        /// <summary>
        /// Outline pen color for a command band drawn with a border in DrawBandBackground.
        /// </summary>
        internal Color x;
        /// <summary>
        /// y and z are the idle-state gradient of the polygon drawn by a(Graphics, Rectangle, bool,
        /// bool, bool, VisualStyle).
        /// </summary>
        internal Color y;
        internal Color z;
        /// <summary>
        /// A is the solid background in b(Graphics, Rectangle) when B is empty, and otherwise the
        /// top of an A-to-B gradient. a(bool, bool, bool) also returns A as a solid brush in its
        /// first case.
        /// </summary>
        internal Color A;
        internal Color B;
        /// <summary>
        /// C and D feed a(Rectangle, bool). An empty D makes that method return a solid C brush
        /// instead of a blended gradient.
        /// </summary>
        internal Color C;
        internal Color D;
        /// <summary>
        /// E and F are the two ends of the horizontal brush from a(Rectangle). The Office and
        /// VS2010 initializers set F equal to E, which gives a flat color.
        /// </summary>
        internal Color E;
        internal Color F;
        internal Color G;
        internal Color H;
        internal Color I;
        /// <summary>
        /// J, K and L are what b(bool, bool) returns, mirroring the pen choice in a(bool, bool): K
        /// for both flags, L for the second alone, J otherwise.
        /// </summary>
        internal Color J;
        internal Color K;
        internal Color L;
        /// <summary>
        /// M, N and O paint the idle gripper band in a(Graphics, JNSBZ): a 3-pixel strip of M, a
        /// gradient of N and a bottom line of O. b(Graphics, JNSBZ) falls back to a solid M.
        /// </summary>
        internal Color M;
        internal Color N;
        internal Color O;
        /// <summary>
        /// P and Q are the dark and light dot colors of both grippers and of the Office 2010 sizing
        /// grip.
        /// </summary>
        internal Color P;
        internal Color Q;
        /// <summary>
        /// R is returned by dfa when its second argument is true. It also colors the Office 2007
        /// sizing grip for non-Blue schemes and the Office 2007 status-bar separator.
        /// </summary>
        internal Color R;
        internal Color S;
        internal Color T;
        internal Color U;
        internal Color V;
        internal Color W;
        /// <summary>
        /// X, Y, Z and aa are the stops of the idle button backgrounds. They form split top and
        /// bottom halves in the Office 2007 painter and a hard step at 48% in the VS2010 painter;
        /// the Office 2010 check button uses X and Z, and the config button uses X.
        /// </summary>
        internal Color X;
        internal Color Y;
        internal Color Z;
        internal Color aa;
        internal Color ab;
        internal Color ac;
        internal Color ad;
        /// <summary>
        /// Scheme and custom color after constructor resolution. The Initialize* methods receive
        /// them, and DrawOffice2007SizingGrip compares activeColorScheme with Blue.
        /// </summary>
        private OfficeColorScheme activeColorScheme;
        private Color activeCustomColor;
        /// <summary>
        /// af to ai are the gradient stops of the two header painters e and f. aj is the one-pixel
        /// line along the top of both, and ak is the second line in e.
        /// </summary>
        internal Color af;
        internal Color ag;
        internal Color ah;
        internal Color ai;
        internal Color aj;
        internal Color ak;
        internal Color al;
        internal Color am;
        /// <summary>
        /// an to aq are the gradient stops of the three vertical lines of the Office 2010
        /// status-bar separator.
        /// </summary>
        internal Color an;
        internal Color ao;
        internal Color ap;
        internal Color aq;
        /// <summary>
        /// Created only by constructors whose style is Office 2010. Every call through it,
        /// including the backgrounds of the caption-button painters, needs such an instance.
        /// </summary>
        private Janus.Windows.UI.JNSCP office2010Painter;
        /// <summary>
        /// glyphColor and glyphFillColor are set only by InitializeOffice2010Colors. Under other
        /// styles they stay Color.Empty, so the caption glyphs come out transparent.
        /// </summary>
        private Color glyphColor;
        private Color glyphFillColor;
        /// <summary>
        /// One renderer shared by all theme-drawing methods. SetElement creates it on first use and
        /// re-points it afterwards, so each SetElement must be followed at once by the
        /// DrawBackground or GetColor it prepares.
        /// </summary>
        private VisualStyleRenderer renderer;
        /// <summary>
        /// Cached by a(), which rebuilds it on each call in theme mode; b() disposes it.
        /// </summary>
        private Pen borderPen;
        private Pen secondaryPen;
        /// <summary>
        /// True selects theme-element drawing. InitializeColors leaves it true only for the
        /// Standard and OfficeXP styles, and each of the Office 2007, Office 2010 and VS2010
        /// initializers clears it.
        /// </summary>
        public bool bsf = true;
        /// <summary>
        /// Class name given to the constructor. InitializeColors tests it for "Button" and
        /// DrawMenuPart tests it for "MENU", both case-insensitively.
        /// </summary>
        private string themeClassName = string.Empty;
        /// <summary>
        /// Handle obtained from BRARORA.a for the "MENU" class, opened lazily by DrawMenuPart.
        /// IntPtr.Zero means none is held; b() passes it back to BRARORA.a by reference and zeroes
        /// it.
        /// </summary>
        private IntPtr menuTheme = IntPtr.Zero;
        /// <summary>
        /// Runs no initializer: the palette stays Color.Empty, bsf stays true and office2010Painter
        /// stays null, so palette-based methods paint with transparent colors.
        /// </summary>
        internal JNSCM()
        {
        }
        /// <summary>
        /// Maps a tab visual style to a VisualStyle and builds its palette. Styles not listed fall
        /// to Standard, which leaves bsf true.
        /// </summary>
        internal JNSCM(string className, TabVisualStyle style, OfficeColorScheme colorScheme, Color customColor)
        {
            // themeClassName must be set before InitializeColors, whose non-Office path reads it.
            themeClassName = className;
            activeCustomColor = customColor;
            activeColorScheme = colorScheme;
            // A Default scheme and an empty custom color are replaced by the VisualStyleManager
            // defaults, so later steps see resolved values unless those defaults are themselves
            // Default or empty.
            if (activeColorScheme == OfficeColorScheme.Default)
            {
                activeColorScheme = VisualStyleManager.DefaultOfficeColorScheme;
            }
            if (activeCustomColor.IsEmpty)
            {
                activeCustomColor = VisualStyleManager.DefaultOfficeCustomColor;
            }
            switch (style)
            {
                case TabVisualStyle.Office2003:
                    this.InitializeColors(VisualStyle.Office2003);
                    break;
                case TabVisualStyle.VS2005:
                    this.InitializeColors(VisualStyle.VS2005);
                    break;
                case TabVisualStyle.VS2010:
                    this.InitializeColors(VisualStyle.VS2010);
                    break;
                case TabVisualStyle.Office2007:
                    this.InitializeColors(VisualStyle.Office2007);
                    break;
                // Only the Office 2010 case also creates the painter that the Office 2010 drawing
                // methods delegate to.
                case TabVisualStyle.Office2010:
                    this.InitializeColors(VisualStyle.Office2010);
                    office2010Painter = new Janus.Windows.UI.JNSCP(activeColorScheme, activeCustomColor);
                    break;
                default:
                    this.InitializeColors(VisualStyle.Standard);
                    break;
            }
        }
        /// <summary>
        /// Same mapping as the tab overload, keyed on PanelVisualStyle.
        /// </summary>
        internal JNSCM(string className, PanelVisualStyle style, OfficeColorScheme colorScheme, Color customColor)
        {
            themeClassName = className;
            activeCustomColor = customColor;
            activeColorScheme = colorScheme;
            if (activeColorScheme == OfficeColorScheme.Default)
            {
                activeColorScheme = VisualStyleManager.DefaultOfficeColorScheme;
            }
            if (activeCustomColor.IsEmpty)
            {
                activeCustomColor = VisualStyleManager.DefaultOfficeCustomColor;
            }
            switch (style)
            {
                case PanelVisualStyle.VS2005:
                    this.InitializeColors(VisualStyle.VS2005);
                    break;
                case PanelVisualStyle.VS2010:
                    this.InitializeColors(VisualStyle.VS2010);
                    break;
                case PanelVisualStyle.Office2003:
                    this.InitializeColors(VisualStyle.Office2003);
                    break;
                case PanelVisualStyle.Office2007:
                    this.InitializeColors(VisualStyle.Office2007);
                    break;
                case PanelVisualStyle.Office2010:
                    this.InitializeColors(VisualStyle.Office2010);
                    office2010Painter = new Janus.Windows.UI.JNSCP(activeColorScheme, customColor);
                    break;
                default:
                    this.InitializeColors(VisualStyle.Standard);
                    break;
            }
        }
        /// <summary>
        /// Takes the VisualStyle directly, so any VisualStyle value, including OfficeXP, reaches
        /// InitializeColors unchanged.
        /// </summary>
        internal JNSCM(string className, VisualStyle style, OfficeColorScheme colorScheme, Color customColor)
        {
            activeCustomColor = customColor;
            activeColorScheme = colorScheme;
            if (activeColorScheme == OfficeColorScheme.Default)
            {
                activeColorScheme = VisualStyleManager.DefaultOfficeColorScheme;
            }
            if (activeCustomColor.IsEmpty)
            {
                activeCustomColor = VisualStyleManager.DefaultOfficeCustomColor;
            }
            // The painter is created before InitializeColors runs, but InitializeColors doesn't
            // use it.
            if (style == VisualStyle.Office2010)
            {
                office2010Painter = new Janus.Windows.UI.JNSCP(activeColorScheme, customColor);
            }
            // Assigned before InitializeColors, which reads it on the theme-name path.
            themeClassName = className;
            this.InitializeColors(style);
        }
        /// <summary>
        /// Picks the palette builder for the style. Office 2007, Office 2010 and VS2010 have their
        /// own methods. Every other style goes through the theme color-scheme branch below, which
        /// returns as soon as its chosen case is filled.
        /// </summary>
        private void InitializeColors(VisualStyle at)
        {
            if (at == VisualStyle.Office2007)
            {
                this.InitializeOffice2007Colors(activeColorScheme, activeCustomColor);
            }
            else if (at == VisualStyle.Office2010)
            {
                this.InitializeOffice2010Colors(activeColorScheme, activeCustomColor);
            }
            else if (at == VisualStyle.VS2010)
            {
                InitializeVS2010Colors();
            }
            else
            {
                // Theme-element mode is chosen here for Standard and OfficeXP; Office2003, VS2005
                // and any other style reaching this line use the palette.
                this.bsf = at == VisualStyle.Standard || at == VisualStyle.OfficeXP;
                VisualStyleElement visualStyleElement;
                // The Button class needs only r and s. A scheme name other than the three listed
                // returns with them unset, and a null scheme name falls through to the end with
                // nothing set.
                if (string.Compare(this.themeClassName, "Button", true) == 0)
                {
                    string text;
                    if ((text = VisualStyleInformation.ColorScheme) != null)
                    {
                        // The RoyaleColor case is handled after this block, at the bottom of the
                        // Button branch.
                        if (!(text == "RoyaleColor"))
                        {
                            if (!(text == "HomeStead"))
                            {
                                if (!(text == "NormalColor"))
                                {
                                    return;
                                }
                                // NormalColor gives a theme-mode pair when bsf is set and a
                                // palette pair otherwise.
                                if (this.bsf)
                                {
                                    this.r = Color.FromArgb(244, 244, 238);
                                    this.s = Color.FromArgb(224, 225, 235);
                                    return;
                                }
                                this.r = Color.FromArgb(215, 215, 229);
                                this.s = Color.FromArgb(242, 242, 247);
                                return;
                            }
                            // HomeStead's theme-mode pair is the same as RoyaleColor's pair for
                            // non-Office2003 styles below; VS2005 gets the same pair that
                            // RoyaleColor uses for VS2005.
                            if (this.bsf)
                            {
                                this.r = Color.FromArgb(243, 244, 247);
                                this.s = Color.FromArgb(233, 230, 207);
                                return;
                            }
                            if (at == VisualStyle.VS2005)
                            {
                                this.r = Color.FromArgb(229, 229, 215);
                                this.s = Color.FromArgb(243, 242, 231);
                                return;
                            }
                            this.r = Color.FromArgb(217, 217, 167);
                            this.s = Color.FromArgb(241, 240, 227);
                            return;
                        }
                        // RoyaleColor gives Office2003 its own pair, and VS2005 the same pair as
                        // under HomeStead.
                        if (at == VisualStyle.Office2003)
                        {
                            this.r = Color.FromArgb(158, 190, 245);
                            this.s = Color.FromArgb(195, 218, 249);
                            return;
                        }
                        if (at == VisualStyle.VS2005)
                        {
                            this.r = Color.FromArgb(229, 229, 215);
                            this.s = Color.FromArgb(243, 242, 231);
                            return;
                        }
                        this.r = Color.FromArgb(243, 244, 247);
                        this.s = Color.FromArgb(233, 230, 207);
                        return;
                    }
                }
                else if (!this.bsf)
                {
                    if (at == VisualStyle.VS2005 && VisualStyleInformation.ColorScheme != "NormalColor")
                    {
                        if (VisualStyleInformation.ColorScheme == "RoyaleColor")
                        {
                            this.brz = Color.FromArgb(225, 230, 232);
                            this.bsd = Color.FromArgb(152, 180, 226);
                            this.bsb = Color.FromArgb(193, 210, 237);
                        }
                        else if (VisualStyleInformation.ColorScheme == "HomeStead")
                        {
                            this.bsb = Color.FromArgb(182, 198, 141);
                            this.bsd = Color.FromArgb(147, 160, 112);
                            this.brz = Color.FromArgb(194, 207, 158);
                        }
                        this.bsc = this.bsb;
                        this.bsa = this.brz;
                        this.bse = this.bsd;
                        this.G = this.bsb;
                        this.H = this.brz;
                        this.I = this.bsd;
                    }
                    else
                    {
                        // Office2003, VS2005 under NormalColor, and any other style reaching this
                        // branch get fixed state gradients that don't depend on the scheme name.
                        this.brz = Color.FromArgb(255, 213, 140);
                        this.bsa = Color.FromArgb(255, 173, 86);
                        this.bsb = Color.FromArgb(255, 244, 204);
                        this.bsc = Color.FromArgb(255, 208, 145);
                        this.bsd = Color.FromArgb(254, 138, 72);
                        this.bse = Color.FromArgb(255, 203, 135);
                        this.G = Color.FromArgb(255, 238, 194);
                        this.H = Color.FromArgb(255, 192, 111);
                        this.I = Color.FromArgb(254, 128, 62);
                    }
                    string text;
                    // NormalColor has one table, whose only style-dependent value is V. HomeStead
                    // and RoyaleColor each have an Office2003 table plus a table shared by other
                    // styles, and those two shared tables differ only in brv and the slots copied
                    // from it. A null name ends the method with only the state gradients set.
                    if ((text = VisualStyleInformation.ColorScheme) != null)
                    {
                        if (!(text == "RoyaleColor"))
                        {
                            if (!(text == "HomeStead"))
                            {
                                if (!(text == "NormalColor"))
                                {
                                    return;
                                }
                                // bru is copied into ad, brv and the other border slots, so every
                                // border in this scheme uses the same color.
                                this.bru = Color.FromArgb(124, 124, 148);
                                this.ad = this.bru;
                                this.brv = this.bru;
                                this.brw = this.brv;
                                this.brx = this.brv;
                                this.J = this.brv;
                                this.K = this.brv;
                                this.L = this.brv;
                                this.t = Color.FromArgb(245, 246, 252);
                                this.u = Color.FromArgb(147, 145, 176);
                                this.x = Color.FromArgb(124, 124, 148);
                                this.y = Color.FromArgb(179, 178, 200);
                                this.z = Color.FromArgb(118, 116, 146);
                                this.brt = Color.FromArgb(214, 211, 231);
                                this.A = Color.FromArgb(253, 250, 255);
                                this.C = Color.FromArgb(249, 249, 255);
                                this.D = Color.FromArgb(159, 157, 185);
                                this.E = Color.FromArgb(215, 215, 226);
                                this.F = Color.FromArgb(128, 126, 158);
                                this.M = Color.FromArgb(192, 192, 211);
                                this.P = Color.FromArgb(84, 84, 117);
                                this.Q = SystemColors.Window;
                                this.R = Color.FromArgb(106, 109, 143);
                                this.S = this.R;
                                this.W = Color.FromArgb(165, 172, 178);
                                this.bry = Color.FromArgb(75, 75, 111);
                                this.m = Color.FromArgb(229, 229, 238);
                                if (at == VisualStyle.Office2003)
                                {
                                    this.V = Color.FromArgb(243, 243, 247);
                                }
                                else
                                {
                                    this.V = Color.FromArgb(238, 238, 238);
                                }
                                this.T = Color.FromArgb(218, 218, 231);
                                return;
                            }
                            if (at == VisualStyle.Office2003)
                            {
                                this.bru = Color.FromArgb(96, 128, 88);
                                this.ad = this.bru;
                                this.brv = this.bru;
                                this.brw = this.brv;
                                this.brx = this.brv;
                                this.J = this.brv;
                                this.K = this.brv;
                                this.L = this.brv;
                                this.t = Color.FromArgb(244, 247, 222);
                                this.u = Color.FromArgb(181, 196, 143);
                                this.x = Color.FromArgb(96, 128, 88);
                                this.y = Color.FromArgb(176, 194, 140);
                                this.z = Color.FromArgb(96, 119, 107);
                                this.brt = Color.FromArgb(216, 227, 182);
                                this.A = Color.FromArgb(244, 244, 238);
                                this.C = Color.FromArgb(255, 255, 237);
                                this.D = Color.FromArgb(184, 199, 146);
                                this.E = Color.FromArgb(230, 230, 209);
                                this.F = Color.FromArgb(164, 180, 120);
                                this.M = Color.FromArgb(197, 212, 159);
                                this.P = Color.FromArgb(81, 94, 51);
                                this.Q = SystemColors.Window;
                                this.R = Color.FromArgb(96, 128, 88);
                                this.S = this.R;
                                this.T = Color.FromArgb(210, 223, 174);
                                this.V = Color.FromArgb(242, 241, 228);
                                this.W = Color.FromArgb(164, 185, 127);
                                this.bry = Color.FromArgb(96, 128, 88);
                                this.m = Color.FromArgb(230, 229, 198);
                                return;
                            }
                            this.bru = Color.FromArgb(138, 134, 122);
                            this.ad = this.bru;
                            this.brv = Color.FromArgb(147, 160, 112);
                            this.brw = this.brv;
                            this.brx = this.brv;
                            this.J = this.brv;
                            this.K = this.brv;
                            this.L = this.brv;
                            this.t = Color.FromArgb(250, 249, 245);
                            this.u = Color.FromArgb(192, 192, 168);
                            this.x = Color.FromArgb(163, 163, 124);
                            this.y = Color.FromArgb(239, 238, 235);
                            this.z = Color.FromArgb(192, 192, 168);
                            this.brt = Color.FromArgb(239, 237, 222);
                            this.A = Color.FromArgb(252, 252, 249);
                            this.C = Color.FromArgb(254, 254, 251);
                            this.D = Color.FromArgb(196, 195, 172);
                            this.n = Color.FromArgb(251, 251, 249);
                            this.o = Color.FromArgb(247, 245, 239);
                            this.E = Color.FromArgb(242, 240, 228);
                            this.F = Color.FromArgb(187, 184, 174);
                            this.M = Color.FromArgb(172, 168, 153);
                            this.P = Color.FromArgb(193, 190, 179);
                            this.Q = SystemColors.Window;
                            this.R = Color.FromArgb(197, 194, 184);
                            this.S = this.R;
                            this.T = Color.FromArgb(254, 253, 253);
                            this.U = Color.FromArgb(241, 239, 226);
                            this.V = Color.FromArgb(228, 226, 213);
                            this.W = Color.FromArgb(172, 168, 153);
                            // bry follows brv here, while the Office2003 tables give bry its own
                            // value.
                            this.bry = this.brv;
                            this.m = Color.FromArgb(236, 233, 216);
                            return;
                        }
                        if (at == VisualStyle.Office2003)
                        {
                            this.bru = Color.FromArgb(0, 45, 150);
                            this.ad = this.bru;
                            this.brv = this.bru;
                            this.brw = this.bru;
                            this.brx = this.bru;
                            this.J = this.brv;
                            this.K = this.brv;
                            this.L = this.brv;
                            this.t = Color.FromArgb(223, 237, 255);
                            this.u = Color.FromArgb(123, 164, 224);
                            this.x = Color.FromArgb(59, 97, 156);
                            this.y = Color.FromArgb(117, 166, 241);
                            this.z = Color.FromArgb(0, 53, 145);
                            this.n = Color.FromArgb(227, 239, 255);
                            this.o = Color.FromArgb(147, 181, 231);
                            this.A = Color.FromArgb(246, 246, 246);
                            this.C = Color.FromArgb(227, 239, 255);
                            this.D = Color.FromArgb(135, 173, 228);
                            this.E = Color.FromArgb(203, 221, 246);
                            this.F = Color.FromArgb(121, 161, 220);
                            this.brt = Color.FromArgb(203, 225, 252);
                            this.M = Color.FromArgb(169, 199, 240);
                            this.P = Color.FromArgb(39, 65, 118);
                            this.Q = SystemColors.Window;
                            this.R = Color.FromArgb(106, 140, 203);
                            this.S = this.R;
                            this.T = Color.FromArgb(166, 195, 246);
                            this.V = Color.FromArgb(196, 218, 250);
                            this.W = Color.FromArgb(127, 157, 185);
                            this.bry = Color.FromArgb(0, 0, 128);
                            this.m = Color.FromArgb(196, 218, 250);
                            return;
                        }
                        this.bru = Color.FromArgb(138, 134, 122);
                        this.ad = this.bru;
                        this.brv = Color.FromArgb(49, 106, 197);
                        this.brw = this.brv;
                        this.brx = this.brv;
                        this.J = this.brv;
                        this.K = this.brv;
                        this.L = this.brv;
                        this.t = Color.FromArgb(250, 249, 245);
                        this.u = Color.FromArgb(192, 192, 168);
                        this.x = Color.FromArgb(163, 163, 124);
                        this.y = Color.FromArgb(239, 238, 235);
                        this.z = Color.FromArgb(192, 192, 168);
                        this.brt = Color.FromArgb(239, 237, 222);
                        this.A = Color.FromArgb(252, 252, 249);
                        this.C = Color.FromArgb(254, 254, 251);
                        this.D = Color.FromArgb(196, 195, 172);
                        this.n = Color.FromArgb(251, 251, 249);
                        this.o = Color.FromArgb(247, 245, 239);
                        this.E = Color.FromArgb(242, 240, 228);
                        this.F = Color.FromArgb(187, 184, 174);
                        this.M = Color.FromArgb(172, 168, 153);
                        this.Q = SystemColors.Window;
                        this.P = Color.FromArgb(193, 190, 179);
                        this.R = Color.FromArgb(197, 194, 184);
                        this.S = this.R;
                        this.T = Color.FromArgb(254, 253, 253);
                        this.U = Color.FromArgb(241, 239, 226);
                        this.V = Color.FromArgb(228, 226, 213);
                        this.W = Color.FromArgb(172, 168, 153);
                        this.bry = this.brv;
                        this.m = Color.FromArgb(236, 233, 216);
                        return;
                    }
                }
                else
                {
                    // Theme mode for classes other than Button reads only the combo drop-down
                    // border; if that element isn't defined, comboBorderColor stays Empty.
                    visualStyleElement = VisualStyleElement.ComboBox.DropDownButton.Normal;
                    if (this.SetElement(visualStyleElement))
                    {
                        this.comboBorderColor = this.renderer.GetColor(ColorProperty.BorderColor);
                    }
                }
            }
        }
        /// <summary>
        /// Builds the Office 2010 palette and clears bsf. Values common to all schemes are set
        /// first, then each scheme's table. A scheme outside the four handled keeps only the common
        /// values. The Default case is reached only when VisualStyleManager's default is itself
        /// Default, and it then matches Blue.
        /// </summary>
        private void InitializeOffice2010Colors(OfficeColorScheme at, Color au)
        {
            bsf = false;
            // Defaults are resolved again because the values arrive as parameters; the
            // constructors have already resolved activeColorScheme and activeCustomColor.
            if (at == OfficeColorScheme.Default)
            {
                at = VisualStyleManager.DefaultOfficeColorScheme;
            }
            if (au.IsEmpty)
            {
                au = VisualStyleManager.DefaultOfficeCustomColor;
            }
            // Glyph colors, the state fills and the orange-free border slots set here are the same
            // for every scheme.
            glyphColor = Color.FromArgb(82, 85, 101);
            glyphFillColor = Color.FromArgb(178, Color.White);
            A = Color.FromArgb(255, 255, 255);
            ad = Color.FromArgb(167, 171, 176);
            C = Color.FromArgb(255, 255, 255);
            D = Color.Empty;
            S = Color.FromArgb(226, 228, 231);
            bry = Color.FromArgb(242, 149, 54);
            G = Color.FromArgb(252, 241, 194);
            H = Color.FromArgb(252, 241, 194);
            I = Color.FromArgb(252, 241, 194);
            Y = Color.Empty;
            aa = Color.Empty;
            ag = Color.Empty;
            ai = Color.Empty;
            E = Color.FromArgb(235, 235, 235);
            F = E;
            brz = Color.FromArgb(255, 217, 108);
            bsa = Color.FromArgb(255, 217, 108);
            brx = Color.FromArgb(194, 138, 48);
            bsd = Color.FromArgb(255, 228, 138);
            bse = Color.FromArgb(255, 228, 138);
            brw = Color.FromArgb(194, 118, 43);
            J = Color.FromArgb(242, 149, 54);
            K = Color.FromArgb(242, 149, 54);
            L = Color.FromArgb(242, 149, 54);
            // The default label is listed first, but it runs only for values that no case matches.
            switch (at)
            {
                default:
                    return;
                case OfficeColorScheme.Default:
                case OfficeColorScheme.Blue:
                    r = Color.FromArgb(187, 206, 230);
                    s = Color.FromArgb(187, 206, 230);
                    bru = Color.FromArgb(139, 160, 188);
                    X = Color.FromArgb(225, 237, 250);
                    Z = Color.FromArgb(208, 223, 238);
                    p = Color.FromArgb(171, 186, 208);
                    M = Color.FromArgb(222, 231, 238);
                    N = Color.FromArgb(221, 235, 249);
                    O = Color.FromArgb(201, 216, 232);
                    P = Color.FromArgb(132, 157, 189);
                    Q = Color.FromArgb(212, 225, 241);
                    af = Color.FromArgb(220, 232, 246);
                    ah = Color.FromArgb(179, 196, 216);
                    aj = Color.FromArgb(132, 157, 189);
                    ak = Color.FromArgb(245, 249, 255);
                    an = Color.FromArgb(202, 216, 232);
                    ao = Color.FromArgb(121, 143, 167);
                    ap = Color.FromArgb(50, Color.White);
                    aq = Color.FromArgb(115, Color.White);
                    t = Color.FromArgb(220, 232, 246);
                    u = Color.FromArgb(179, 196, 216);
                    x = Color.FromArgb(132, 157, 189);
                    ab = Color.FromArgb(175, 186, 199);
                    am = Color.FromArgb(30, 57, 91);
                    y = Color.FromArgb(208, 226, 246);
                    z = Color.FromArgb(132, 157, 189);
                    brt = Color.FromArgb(187, 206, 230);
                    n = Color.FromArgb(245, 250, 255);
                    o = Color.FromArgb(239, 246, 253);
                    bsb = Color.FromArgb(249, 225, 137);
                    bsc = Color.FromArgb(249, 225, 137);
                    brv = Color.FromArgb(238, 201, 88);
                    al = Color.FromArgb(30, 57, 91);
                    V = Color.FromArgb(187, 206, 230);
                    m = Color.FromArgb(222, 236, 252);
                    return;
                case OfficeColorScheme.Silver:
                    an = Color.FromArgb(193, 197, 201);
                    ao = Color.FromArgb(117, 121, 125);
                    ap = Color.FromArgb(50, Color.White);
                    aq = Color.FromArgb(96, Color.White);
                    ab = Color.FromArgb(203, 206, 209);
                    am = Color.FromArgb(59, 59, 59);
                    bru = Color.FromArgb(157, 159, 161);
                    X = Color.FromArgb(247, 250, 252);
                    Z = Color.FromArgb(231, 234, 238);
                    p = Color.FromArgb(187, 191, 196);
                    M = Color.FromArgb(255, 255, 255);
                    N = Color.FromArgb(216, 219, 223);
                    O = Color.FromArgb(240, 242, 245);
                    r = Color.FromArgb(227, 230, 232);
                    s = Color.FromArgb(227, 230, 232);
                    P = Color.FromArgb(181, 190, 199);
                    Q = Color.FromArgb(255, 255, 255);
                    aj = Color.FromArgb(147, 154, 163);
                    ak = Color.FromArgb(247, 250, 252);
                    af = Color.FromArgb(230, 234, 238);
                    ah = Color.FromArgb(191, 195, 200);
                    t = Color.FromArgb(230, 234, 238);
                    u = Color.FromArgb(191, 195, 200);
                    x = Color.FromArgb(147, 154, 163);
                    y = Color.FromArgb(202, 212, 218);
                    z = Color.FromArgb(140, 144, 150);
                    brt = Color.FromArgb(185, 192, 205);
                    V = Color.FromArgb(227, 230, 232);
                    m = Color.FromArgb(233, 237, 241);
                    al = Color.FromArgb(59, 59, 59);
                    n = Color.FromArgb(255, 255, 255);
                    o = Color.FromArgb(255, 255, 255);
                    bsb = Color.FromArgb(252, 227, 138);
                    bsc = Color.FromArgb(252, 227, 138);
                    brv = Color.FromArgb(241, 202, 88);
                    return;
                case OfficeColorScheme.Black:
                    an = Color.FromArgb(77, 77, 77);
                    ao = Color.FromArgb(0, 0, 0);
                    ap = Color.FromArgb(13, Color.White);
                    aq = Color.FromArgb(40, Color.White);
                    ab = Color.FromArgb(124, 124, 124);
                    am = Color.Black;
                    bru = Color.FromArgb(59, 59, 59);
                    X = Color.FromArgb(179, 179, 179);
                    Z = Color.FromArgb(159, 159, 159);
                    p = Color.FromArgb(106, 106, 106);
                    r = Color.FromArgb(113, 113, 113);
                    s = Color.FromArgb(113, 113, 113);
                    M = Color.FromArgb(255, 255, 255);
                    N = Color.FromArgb(226, 226, 226);
                    O = Color.FromArgb(208, 208, 208);
                    P = Color.FromArgb(27, 27, 27);
                    Q = Color.FromArgb(89, 89, 89);
                    aj = Color.FromArgb(44, 44, 44);
                    ak = Color.FromArgb(89, 89, 89);
                    af = Color.FromArgb(75, 75, 75);
                    ah = Color.FromArgb(50, 50, 50);
                    t = Color.FromArgb(192, 192, 192);
                    u = Color.FromArgb(89, 89, 89);
                    x = Color.FromArgb(44, 44, 44);
                    m = Color.FromArgb(161, 161, 161);
                    al = Color.FromArgb(226, 226, 226);
                    n = Color.FromArgb(207, 207, 207);
                    o = Color.FromArgb(201, 201, 201);
                    V = Color.FromArgb(113, 113, 113);
                    bsb = Color.FromArgb(255, 226, 119);
                    bsc = Color.FromArgb(255, 226, 119);
                    brv = Color.FromArgb(247, 200, 64);
                    y = Color.FromArgb(75, 75, 75);
                    z = Color.FromArgb(50, 50, 50);
                    brt = Color.FromArgb(212, 212, 212);
                    return;
                // Custom derives the scheme-specific slots from au through Mix.
                case OfficeColorScheme.Custom:
                    this.InitializeOffice2010CustomColors(au);
                    return;
            }
        }
        /// <summary>
        /// Builds the VS2010 palette and clears bsf. It uses one fixed table, independent of the
        /// scheme and custom color. X, Y and Z are all a 75% whitening of one base color, and aa is
        /// a 50% whitening of another.
        /// </summary>
        private void InitializeVS2010Colors()
        {
            this.bsf = false;
            this.r = Color.FromArgb(156, 170, 193);
            this.s = Color.FromArgb(156, 170, 193);
            this.t = Color.FromArgb(188, 199, 216);
            this.u = Color.FromArgb(188, 199, 216);
            this.v = Color.FromArgb(202, 211, 226);
            this.w = Color.FromArgb(174, 185, 205);
            this.ac = Color.FromArgb(70, 90, 125);
            this.x = Color.FromArgb(201, 210, 225);
            this.brv = Color.FromArgb(229, 195, 101);
            this.n = Color.FromArgb(233, 236, 238);
            this.o = Color.FromArgb(233, 236, 238);
            this.A = Color.FromArgb(233, 236, 238);
            this.B = Color.FromArgb(208, 215, 226);
            this.ad = Color.FromArgb(155, 167, 183);
            this.C = Color.FromArgb(233, 236, 238);
            this.D = Color.Empty;
            this.S = Color.FromArgb(190, 195, 203);
            this.R = this.S;
            this.bry = Color.FromArgb(229, 195, 101);
            this.y = Color.FromArgb(213, 220, 232);
            this.z = Color.FromArgb(213, 220, 232);
            this.bru = Color.FromArgb(133, 145, 162);
            this.G = Color.FromArgb(255, 239, 187);
            this.H = Color.FromArgb(255, 239, 187);
            this.I = Color.FromArgb(255, 239, 187);
            this.bsd = Color.FromArgb(255, 232, 166);
            this.bse = Color.FromArgb(255, 232, 166);
            this.brw = Color.FromArgb(229, 195, 101);
            this.brz = Color.FromArgb(255, 239, 187);
            this.bsa = Color.FromArgb(255, 239, 187);
            this.brx = Color.FromArgb(229, 195, 101);
            // Mix(188,199,216 with White, 75) works out as R = 188*25/100 + 255*75/100 = 47+191 =
            // 238, G = 49+191 = 240 and B = 54+191 = 245.
            this.X = Mix(Color.FromArgb(188, 199, 216), Color.White, 75);
            this.Z = this.X;
            this.Y = this.X;
            this.aa = Mix(Color.FromArgb(70, 90, 125), Color.White, 50);
            this.ag = Color.Empty;
            this.ai = Color.Empty;
            this.E = Color.FromArgb(235, 235, 235);
            this.F = this.E;
            this.J = Color.FromArgb(242, 149, 54);
            this.K = Color.FromArgb(242, 149, 54);
            this.L = Color.FromArgb(242, 149, 54);
            this.p = Color.FromArgb(171, 186, 208);
            this.M = Color.FromArgb(222, 231, 238);
            this.N = Color.FromArgb(221, 235, 249);
            this.O = Color.FromArgb(201, 216, 232);
            this.P = Color.FromArgb(132, 157, 189);
            this.Q = Color.FromArgb(212, 225, 241);
            this.af = Color.FromArgb(220, 232, 246);
            this.ah = Color.FromArgb(179, 196, 216);
            this.aj = Color.FromArgb(132, 157, 189);
            this.ak = Color.FromArgb(245, 249, 255);
            this.an = Color.FromArgb(202, 216, 232);
            this.ao = Color.FromArgb(121, 143, 167);
            this.ap = Color.FromArgb(50, Color.White);
            this.aq = Color.FromArgb(115, Color.White);
            this.ab = Color.FromArgb(175, 186, 199);
            this.am = Color.FromArgb(30, 57, 91);
            this.brt = Color.FromArgb(187, 206, 230);
            this.bsb = Color.FromArgb(249, 225, 137);
            this.bsc = Color.FromArgb(249, 225, 137);
            this.al = Color.FromArgb(30, 57, 91);
            this.V = Color.FromArgb(44, 60, 89);
            this.m = Color.FromArgb(222, 236, 252);
        }
        /// <summary>
        /// Builds the Office 2010 custom palette from one color, using the HSL brightness from
        /// Color.GetBrightness (0 to 1). Above 0.85 the base is first darkened 25%. Below 0.35 the
        /// dark table is built; otherwise the light table is built, with value2 (the base darkened
        /// 15%) used for the edges. Both tests use the brightness of the original color.
        /// </summary>
        private void InitializeOffice2010CustomColors(Color at)
        {
            Color value = at;
            float brightness = value.GetBrightness();
            // For example, White has brightness 1.0, so value becomes Mix(White, Black, 25) =
            // 191,191,191, and value2 below becomes 191*85/100 = 162 per channel.
            if (brightness > 0.85)
            {
                value = Mix(at, Color.Black, 25);
            }
            // In the dark table, am is fixed black, al is an 89% whitening, and bsb, bsc and brv
            // take the fixed values of the Black scheme.
            if (brightness < 0.35f)
            {
                this.an = Mix(value, Color.White, 30);
                this.ao = value;
                this.ap = Color.FromArgb(13, Color.White);
                this.aq = Color.FromArgb(40, Color.White);
                this.ab = Mix(value, Color.White, 49);
                this.am = Color.Black;
                this.bru = Mix(value, Color.White, 23);
                this.X = Mix(value, Color.White, 68);
                this.Z = Mix(value, Color.White, 62);
                this.p = Mix(value, Color.White, 42);
                this.r = Mix(value, Color.White, 45);
                this.s = Mix(value, Color.White, 45);
                this.M = Color.FromArgb(255, 255, 255);
                this.N = Mix(value, Color.White, 89);
                this.O = Mix(value, Color.White, 82);
                this.P = Mix(value, Color.White, 11);
                this.Q = Mix(value, Color.White, 35);
                this.aj = Mix(value, Color.White, 17);
                this.ak = Mix(value, Color.White, 35);
                this.af = Mix(value, Color.White, 29);
                this.ah = Mix(value, Color.White, 20);
                this.t = Mix(value, Color.White, 75);
                this.u = Mix(value, Color.White, 31);
                this.x = Mix(value, Color.White, 17);
                this.m = Mix(value, Color.White, 63);
                this.al = Mix(value, Color.White, 89);
                this.n = Mix(value, Color.White, 81);
                this.o = Mix(value, Color.White, 79);
                this.V = Mix(value, Color.White, 45);
                this.bsb = Color.FromArgb(255, 226, 119);
                this.bsc = Color.FromArgb(255, 226, 119);
                this.brv = Color.FromArgb(247, 200, 64);
                this.y = Mix(value, Color.White, 30);
                this.z = Mix(value, Color.White, 20);
                this.brt = Mix(value, Color.White, 83);
                return;
            }
            // value2 feeds the darker edge slots bru, p, aj, x and z.
            Color value2 = Mix(value, Color.Black, 15);
            this.r = Mix(value, Color.White, 43);
            this.s = Mix(value, Color.White, 43);
            this.bru = Mix(value2, Color.White, 12);
            this.X = Mix(value, Color.White, 75);
            this.Z = Mix(value, Color.White, 62);
            this.p = Mix(value2, Color.White, 40);
            this.M = Mix(value, Color.White, 70);
            this.N = Mix(value, Color.White, 76);
            this.O = Mix(value, Color.White, 56);
            this.P = Mix(value, Color.Black, 12);
            this.Q = Mix(value, Color.White, 66);
            this.af = Mix(value, Color.White, 72);
            this.ah = Mix(value, Color.White, 32);
            this.aj = Mix(value2, Color.White, 12);
            this.ak = Mix(value, Color.White, 95);
            this.an = Mix(value, Color.White, 55);
            this.ao = Mix(value, Color.White, 95);
            this.ap = Color.FromArgb(50, Color.White);
            this.aq = Color.FromArgb(115, Color.White);
            this.t = Mix(value, Color.White, 72);
            this.u = Mix(value, Color.White, 32);
            this.x = Mix(value2, Color.White, 12);
            this.ab = Mix(Mix(value, Color.Black, 35), Color.White, 52);
            this.am = Mix(value, Color.Black, 66);
            this.al = Mix(value, Color.Black, 66);
            this.y = Mix(value, Color.White, 62);
            this.z = Mix(value2, Color.White, 12);
            this.brt = Mix(value, Color.White, 43);
            this.n = Mix(value, Color.White, 95);
            this.o = Mix(value, Color.White, 90);
            // The check-state colors are the Blue scheme's fixed values, whatever the custom
            // color.
            this.bsb = Color.FromArgb(249, 225, 137);
            this.bsc = Color.FromArgb(249, 225, 137);
            this.brv = Color.FromArgb(238, 201, 88);
            this.V = Mix(value, Color.White, 43);
            this.m = Mix(value, Color.White, 73);
        }
        /// <summary>
        /// Builds the Office 2007 palette and clears bsf. Custom goes to
        /// InitializeOffice2007CustomColors. Any other unhandled scheme returns before writing,
        /// leaving the fields as they were. The three fixed schemes share bsb through bsa, brv to
        /// brx, I, J to L and bry; G and H differ for Silver.
        /// </summary>
        private void InitializeOffice2007Colors(OfficeColorScheme at, Color au)
        {
            bsf = false;
            if (at == OfficeColorScheme.Default)
            {
                at = VisualStyleManager.DefaultOfficeColorScheme;
            }
            if (au.IsEmpty)
            {
                au = VisualStyleManager.DefaultOfficeCustomColor;
            }
            switch (at)
            {
                default:
                    return;
                case OfficeColorScheme.Default:
                case OfficeColorScheme.Blue:
                    r = Color.FromArgb(191, 219, 255);
                    s = Color.FromArgb(191, 219, 255);
                    G = Color.FromArgb(255, 231, 162);
                    H = Color.FromArgb(255, 189, 105);
                    I = Color.FromArgb(255, 171, 63);
                    bsb = Color.FromArgb(255, 245, 204);
                    bsc = Color.FromArgb(255, 219, 117);
                    bsd = Color.FromArgb(252, 151, 61);
                    bse = Color.FromArgb(255, 184, 94);
                    brz = Color.FromArgb(255, 207, 146);
                    bsa = Color.FromArgb(255, 175, 73);
                    bru = Color.FromArgb(101, 147, 207);
                    ad = bru;
                    brv = Color.FromArgb(255, 189, 105);
                    brw = Color.FromArgb(251, 140, 60);
                    brx = Color.FromArgb(255, 171, 63);
                    J = Color.FromArgb(255, 189, 105);
                    K = Color.FromArgb(251, 140, 60);
                    L = Color.FromArgb(255, 171, 63);
                    t = Color.FromArgb(227, 239, 255);
                    u = Color.FromArgb(177, 211, 255);
                    x = Color.FromArgb(111, 157, 217);
                    y = Color.FromArgb(215, 232, 255);
                    z = Color.FromArgb(116, 161, 220);
                    P = Color.FromArgb(111, 157, 217);
                    // Q is the system window color, so the gripper highlight dot follows the
                    // system palette.
                    Q = SystemColors.Window;
                    C = Color.FromArgb(233, 238, 238);
                    D = Color.FromArgb(233, 238, 238);
                    A = Color.FromArgb(246, 246, 246);
                    brt = Color.FromArgb(214, 232, 255);
                    R = Color.FromArgb(154, 198, 255);
                    S = R;
                    m = Color.FromArgb(213, 228, 242);
                    bry = Color.FromArgb(255, 171, 63);
                    n = Color.FromArgb(227, 239, 255);
                    o = Color.FromArgb(147, 181, 231);
                    X = Color.FromArgb(227, 239, 255);
                    Y = Color.FromArgb(197, 221, 255);
                    Z = Color.FromArgb(173, 209, 255);
                    aa = Color.FromArgb(192, 219, 255);
                    V = Color.FromArgb(227, 239, 255);
                    E = Color.FromArgb(211, 211, 211);
                    F = E;
                    af = Color.FromArgb(227, 239, 255);
                    ag = Color.FromArgb(198, 222, 255);
                    ah = Color.FromArgb(173, 209, 255);
                    ai = Color.FromArgb(192, 219, 255);
                    aj = Color.FromArgb(255, 255, 255);
                    al = Color.FromArgb(31, 73, 125);
                    return;
                case OfficeColorScheme.Silver:
                    r = Color.FromArgb(243, 243, 247);
                    s = Color.FromArgb(243, 243, 247);
                    G = Color.FromArgb(255, 238, 194);
                    H = Color.FromArgb(255, 192, 111);
                    I = Color.FromArgb(255, 171, 63);
                    bsb = Color.FromArgb(255, 245, 204);
                    bsc = Color.FromArgb(255, 219, 117);
                    bsd = Color.FromArgb(252, 151, 61);
                    bse = Color.FromArgb(255, 184, 94);
                    brz = Color.FromArgb(255, 207, 146);
                    bsa = Color.FromArgb(255, 175, 73);
                    bru = Color.FromArgb(134, 134, 134);
                    ad = Color.FromArgb(124, 124, 148);
                    brv = Color.FromArgb(255, 189, 105);
                    brw = Color.FromArgb(251, 140, 60);
                    brx = Color.FromArgb(255, 171, 63);
                    J = Color.FromArgb(255, 189, 105);
                    K = Color.FromArgb(251, 140, 60);
                    L = Color.FromArgb(255, 171, 63);
                    t = Color.FromArgb(243, 244, 250);
                    u = Color.FromArgb(153, 151, 148);
                    x = Color.FromArgb(124, 124, 148);
                    y = Color.FromArgb(179, 178, 200);
                    z = Color.FromArgb(121, 119, 148);
                    P = Color.FromArgb(84, 84, 117);
                    Q = SystemColors.Window;
                    C = Color.FromArgb(239, 239, 239);
                    D = Color.FromArgb(239, 239, 239);
                    A = Color.FromArgb(253, 250, 255);
                    brt = Color.FromArgb(208, 212, 217);
                    R = Color.FromArgb(110, 109, 143);
                    S = R;
                    m = Color.FromArgb(238, 238, 244);
                    bry = Color.FromArgb(255, 171, 63);
                    n = Color.FromArgb(232, 233, 241);
                    o = Color.FromArgb(186, 185, 205);
                    X = Color.FromArgb(235, 238, 250);
                    Y = Color.FromArgb(215, 219, 229);
                    Z = Color.FromArgb(197, 199, 209);
                    aa = Color.FromArgb(212, 215, 225);
                    V = Color.FromArgb(240, 241, 242);
                    E = Color.FromArgb(211, 211, 211);
                    F = E;
                    af = Color.FromArgb(235, 238, 250);
                    ag = Color.FromArgb(215, 219, 229);
                    ah = Color.FromArgb(197, 199, 209);
                    ai = Color.FromArgb(211, 215, 225);
                    aj = Color.FromArgb(97, 106, 118);
                    al = Color.FromArgb(73, 83, 92);
                    return;
                case OfficeColorScheme.Black:
                    r = Color.FromArgb(83, 83, 83);
                    s = Color.FromArgb(83, 83, 83);
                    G = Color.FromArgb(255, 231, 162);
                    H = Color.FromArgb(255, 189, 105);
                    I = Color.FromArgb(255, 171, 63);
                    bsb = Color.FromArgb(255, 245, 204);
                    bsc = Color.FromArgb(255, 219, 117);
                    bsd = Color.FromArgb(252, 151, 61);
                    bse = Color.FromArgb(255, 184, 94);
                    brz = Color.FromArgb(255, 207, 146);
                    bsa = Color.FromArgb(255, 175, 73);
                    bru = Color.FromArgb(137, 137, 137);
                    ad = Color.FromArgb(145, 153, 164);
                    brv = Color.FromArgb(255, 189, 105);
                    brw = Color.FromArgb(251, 140, 60);
                    brx = Color.FromArgb(255, 171, 63);
                    J = Color.FromArgb(255, 189, 105);
                    K = Color.FromArgb(251, 140, 60);
                    L = Color.FromArgb(255, 171, 63);
                    t = Color.FromArgb(205, 208, 213);
                    u = Color.FromArgb(148, 156, 166);
                    x = Color.FromArgb(76, 84, 92);
                    y = Color.FromArgb(178, 183, 191);
                    z = Color.FromArgb(81, 88, 98);
                    P = Color.FromArgb(55, 60, 67);
                    Q = SystemColors.Window;
                    C = Color.FromArgb(239, 239, 239);
                    D = Color.FromArgb(239, 239, 239);
                    A = Color.FromArgb(246, 246, 246);
                    brt = Color.FromArgb(221, 224, 227);
                    R = Color.FromArgb(145, 153, 164);
                    S = R;
                    m = Color.FromArgb(235, 235, 235);
                    bry = Color.FromArgb(255, 171, 63);
                    n = Color.FromArgb(145, 153, 164);
                    o = Color.FromArgb(108, 117, 128);
                    X = Color.FromArgb(248, 248, 249);
                    Y = Color.FromArgb(223, 226, 229);
                    Z = Color.FromArgb(199, 203, 209);
                    aa = Color.FromArgb(219, 222, 225);
                    V = Color.FromArgb(240, 241, 242);
                    M = Color.FromArgb(83, 83, 83);
                    E = Color.FromArgb(211, 211, 211);
                    F = E;
                    af = Color.FromArgb(76, 83, 92);
                    ag = Color.FromArgb(57, 62, 70);
                    ah = Color.FromArgb(35, 38, 42);
                    ai = Color.FromArgb(53, 58, 65);
                    aj = Color.FromArgb(97, 106, 118);
                    al = Color.FromArgb(255, 255, 255);
                    return;
                // The custom base color decides which of three derived tables fills the palette.
                case OfficeColorScheme.Custom:
                    this.InitializeOffice2007CustomColors(au);
                    return;
            }
        }
        /// <summary>
        /// Dark custom palette, for brightness 0.25 or less. Most slots come from value2 (the base
        /// whitened 40%), while the border slots bru and ad use the base whitened 25%. For example,
        /// base 40,40,40 gives value2 = 24+102 = 126 per channel and bru = 30+63 = 93.
        /// </summary>
        private void InitializeDarkCustomColors(Color at)
        {
            Color value = at;
            // at itself is replaced, so the aj and al lines at the end also start from the
            // whitened color.
            at = Mix(at, Color.White, 40);
            Color value2 = at;
            Color value3 = Mix(value, Color.White, 25);
            Mix(value, Color.White, 10);
            Mix(value, Color.White, 65);
            Mix(value, Color.White, 75);
            Mix(value, Color.White, 90);
            this.bru = value3;
            this.ad = value3;
            this.t = Mix(value2, Color.White, 85);
            this.u = Mix(value2, Color.White, 5);
            this.x = Mix(value2, Color.Black, 15);
            this.y = Mix(value2, Color.White, 25);
            this.z = Mix(value2, Color.Black, 15);
            this.P = Mix(value2, Color.Black, 35);
            this.Q = SystemColors.Window;
            this.C = Mix(value2, Color.White, 88);
            this.D = Mix(value2, Color.White, 88);
            this.A = Mix(value2, Color.White, 95);
            this.brt = Mix(value2, Color.White, 30);
            this.R = Mix(value2, Color.Black, 15);
            this.S = this.R;
            this.m = Mix(value2, Color.White, 80);
            this.n = Mix(value2, Color.White, 70);
            this.o = Mix(value2, Color.White, 30);
            this.X = Mix(value2, Color.White, 80);
            this.Y = Mix(value2, Color.White, 60);
            this.Z = Mix(value2, Color.White, 35);
            this.aa = Mix(value2, Color.White, 45);
            this.V = Mix(value, Color.White, 90);
            this.r = Mix(value, Color.White, 35);
            this.s = Mix(value, Color.White, 35);
            this.E = Mix(value2, Color.White, 58);
            this.F = this.E;
            this.af = Mix(value2, Color.White, 90);
            this.ag = Mix(value2, Color.White, 80);
            this.ah = Mix(value2, Color.White, 60);
            this.ai = Mix(value2, Color.White, 40);
            this.aj = Mix(at, Color.White, 30);
            this.al = Mix(at, Color.Black, 35);
        }
        /// <summary>
        /// Light custom palette, for brightness 0.75 or more. Most slots come straight from the
        /// original color. at is darkened 30% for near-white input (above 0.95) and 10% otherwise,
        /// and the border slots take a further 10%, so a white base gives bru = 171,171,171.
        /// </summary>
        private void InitializeLightCustomColors(Color at)
        {
            Color value = at;
            if (at.GetBrightness() > 0.95)
            {
                at = Mix(at, Color.Black, 30);
            }
            else
            {
                at = Mix(at, Color.Black, 10);
            }
            Color value2 = Mix(at, Color.Black, 10);
            Mix(at, Color.Black, 25);
            Mix(at, Color.Black, 35);
            // value3, the darkened base whitened 25%, fills r and s.
            Color value3 = Mix(at, Color.White, 25);
            Mix(at, Color.White, 40);
            Mix(at, Color.White, 50);
            this.bru = value2;
            this.ad = value2;
            this.t = Mix(value, Color.White, 85);
            this.u = Mix(value, Color.White, 5);
            this.x = Mix(value, Color.Black, 15);
            this.y = Mix(value, Color.White, 25);
            this.z = Mix(value, Color.Black, 15);
            this.P = Mix(value, Color.Black, 35);
            this.Q = SystemColors.Window;
            this.C = Mix(value, Color.White, 88);
            this.D = Mix(value, Color.White, 88);
            this.A = Mix(value, Color.White, 95);
            this.brt = Mix(value, Color.White, 30);
            this.R = Mix(value, Color.Black, 15);
            this.S = this.R;
            this.m = Mix(value, Color.White, 80);
            this.n = Mix(value, Color.White, 70);
            this.o = Mix(value, Color.White, 30);
            this.X = Mix(value, Color.White, 80);
            this.Y = Mix(value, Color.White, 60);
            this.Z = Mix(value, Color.White, 35);
            this.aa = Mix(value, Color.White, 45);
            this.V = Mix(value, Color.White, 75);
            this.r = value3;
            this.s = value3;
            this.E = Mix(value, Color.White, 58);
            this.F = this.E;
            this.af = Mix(value, Color.White, 90);
            this.ag = Mix(value, Color.White, 80);
            this.ah = Mix(value, Color.White, 60);
            this.ai = Mix(value, Color.White, 40);
            this.aj = Mix(at, Color.White, 30);
            this.al = Mix(at, Color.Black, 50);
        }
        /// <summary>
        /// Medium custom palette. Most slots come from the base whitened 25%; bru and ad use the
        /// base itself; V, r, s, aj and al are mixed from the base directly. For example, base
        /// 200,100,0 gives a working color of 213,138,63.
        /// </summary>
        private void InitializeMediumCustomColors(Color at)
        {
            Color value = Mix(at, Color.White, 25);
            Color value2 = at;
            Mix(at, Color.Black, 25);
            Mix(at, Color.Black, 50);
            Mix(at, Color.White, 50);
            Mix(at, Color.White, 75);
            Mix(at, Color.White, 90);
            this.bru = value2;
            this.ad = value2;
            this.t = Mix(value, Color.White, 85);
            this.u = Mix(value, Color.White, 5);
            this.x = Mix(value, Color.Black, 15);
            this.y = Mix(value, Color.White, 25);
            this.z = Mix(value, Color.Black, 15);
            this.P = Mix(value, Color.Black, 35);
            this.Q = SystemColors.Window;
            this.C = Mix(value, Color.White, 88);
            this.D = Mix(value, Color.White, 88);
            this.A = Mix(value, Color.White, 95);
            this.brt = Mix(value, Color.White, 30);
            this.R = Mix(value, Color.Black, 15);
            this.S = this.R;
            this.m = Mix(value, Color.White, 80);
            this.n = Mix(value, Color.White, 70);
            this.o = Mix(value, Color.White, 30);
            this.X = Mix(value, Color.White, 80);
            this.Y = Mix(value, Color.White, 60);
            this.Z = Mix(value, Color.White, 35);
            this.aa = Mix(value, Color.White, 45);
            this.V = Mix(at, Color.White, 90);
            this.r = Mix(at, Color.White, 50);
            this.s = Mix(at, Color.White, 50);
            this.E = Mix(value, Color.White, 58);
            this.F = this.E;
            this.af = Mix(value, Color.White, 90);
            this.ag = Mix(value, Color.White, 80);
            this.ah = Mix(value, Color.White, 60);
            this.ai = Mix(value, Color.White, 40);
            this.aj = Mix(at, Color.White, 30);
            this.al = Mix(at, Color.Black, 50);
        }
        /// <summary>
        /// The fixed state colors are set first, matching the Blue scheme's, and then the custom
        /// base picks one of three tables by brightness.
        /// </summary>
        private void InitializeOffice2007CustomColors(Color at)
        {
            this.G = Color.FromArgb(255, 231, 162);
            this.H = Color.FromArgb(255, 189, 105);
            this.I = Color.FromArgb(255, 171, 63);
            this.bsb = Color.FromArgb(255, 245, 204);
            this.bsc = Color.FromArgb(255, 219, 117);
            this.bsd = Color.FromArgb(252, 151, 61);
            this.bse = Color.FromArgb(255, 184, 94);
            this.brz = Color.FromArgb(255, 207, 146);
            this.bsa = Color.FromArgb(255, 175, 73);
            this.brv = Color.FromArgb(255, 189, 105);
            this.brw = Color.FromArgb(251, 140, 60);
            this.brx = Color.FromArgb(255, 171, 63);
            this.J = Color.FromArgb(255, 189, 105);
            this.K = Color.FromArgb(251, 140, 60);
            this.L = Color.FromArgb(255, 171, 63);
            this.bry = Color.FromArgb(255, 171, 63);
            // GetBrightness is HSL lightness. For example, 200,100,0 has max 200 and min 0, so its
            // brightness is 100/255 ≈ 0.39, neither at most 0.25 nor at least 0.75, and the medium
            // table runs.
            float brightness = at.GetBrightness();
            if (brightness <= 0.25)
            {
                this.InitializeDarkCustomColors(at);
                return;
            }
            if (brightness >= 0.75)
            {
                this.InitializeLightCustomColors(at);
                return;
            }
            this.InitializeMediumCustomColors(at);
        }
        /// <summary>
        /// Blends two colors channel by channel in integers. av is the percentage of au, capped at
        /// 100, and each product is truncated before the two are added. Alpha is dropped and the
        /// result is opaque. For example, Mix(200,100,0 with White, 25) gives R = 150+63 = 213, G =
        /// 75+63 = 138 and B = 0+63 = 63.
        /// </summary>
        private static Color Mix(Color at, Color au, int av)
        {
            if (av > 100)
            {
                av = 100;
            }
            int num = at.R * (100 - av) / 100 + au.R * av / 100;
            int num2 = at.G * (100 - av) / 100 + au.G * av / 100;
            int num3 = at.B * (100 - av) / 100 + au.B * av / 100;
            if (num > 255)
            {
                num = 255;
            }
            if (num2 > 255)
            {
                num2 = 255;
            }
            if (num3 > 255)
            {
                num3 = 255;
            }
            return Color.FromArgb(num, num2, num3);
        }
        /// <summary>
        /// Points the shared renderer at an element. It returns false when IsElementDefined reports
        /// the element unavailable; the renderer then keeps its previous element, so callers skip
        /// drawing on false.
        /// </summary>
        private bool SetElement(VisualStyleElement at)
        {
            if (!VisualStyleRenderer.IsElementDefined(at))
            {
                return false;
            }
            if (this.renderer == null)
            {
                // The renderer is created on the first successful call.
                this.renderer = new VisualStyleRenderer(at);
            }
            else
            {
                // Later calls switch the existing renderer to the new element with SetParameters.
                this.renderer.SetParameters(at);
            }
            return true;
        }
        /// <summary>
        /// Static lookup by theme color-scheme name. For RoyaleColor and HomeStead, at picks
        /// between two colors; NormalColor returns one color either way; an unknown or null name
        /// returns Color.Empty. The true results equal T in the matching Office2003 tables, and the
        /// false result equals U in the shared tables.
        /// </summary>
        public static Color a(bool at)
        {
            string text;
            if ((text = VisualStyleInformation.ColorScheme) != null)
            {
                if (!(text == "RoyaleColor"))
                {
                    if (text == "HomeStead")
                    {
                        if (!at)
                        {
                            return Color.FromArgb(241, 239, 226);
                        }
                        return Color.FromArgb(210, 223, 174);
                    }
                    if (text == "NormalColor")
                    {
                        return Color.FromArgb(218, 218, 231);
                    }
                    return Color.Empty;
                }
                if (!at)
                {
                    return Color.FromArgb(241, 239, 226);
                }
                return Color.FromArgb(166, 195, 246);
            }
            return Color.Empty;
        }
        /// <summary>
        /// Returns the R slot of the matching table: HomeStead's Office2003 table, NormalColor's
        /// table or RoyaleColor's Office2003 table. Any other name, or null, gives Color.Empty.
        /// </summary>
        public static Color GetVisualStyleBorderColor()
        {
            string text;
            if ((text = VisualStyleInformation.ColorScheme) != null)
            {
                if (!(text == "RoyaleColor"))
                {
                    if (text == "HomeStead")
                    {
                        return Color.FromArgb(96, 128, 88);
                    }
                    if (text == "NormalColor")
                    {
                        return Color.FromArgb(106, 109, 143);
                    }
                    return Color.Empty;
                }
                return Color.FromArgb(106, 140, 203);
            }
            return Color.Empty;
        }
        /// <summary>
        /// Static border color for a style and scheme without an instance. Office 2010 and Office
        /// 2007 use scheme tables. Any other style, or a scheme those switches don't list, falls
        /// through to the theme color-scheme lookup at the end.
        /// </summary>
        public static Color a(VisualStyle at, OfficeColorScheme au, Color av)
        {
            if (au == OfficeColorScheme.Default)
            {
                au = VisualStyleManager.DefaultOfficeColorScheme;
            }
            if (at == VisualStyle.Office2010)
            {
                OfficeColorScheme officeColorScheme = au;
                switch (officeColorScheme)
                {
                    case OfficeColorScheme.Default:
                    case OfficeColorScheme.Blue:
                        return Color.FromArgb(177, 195, 217);
                    case OfficeColorScheme.Silver:
                        return Color.FromArgb(206, 212, 219);
                    case OfficeColorScheme.Black:
                        return Color.FromArgb(124, 124, 124);
                    // For Custom below brightness 0.35, the result is the base whitened 49%.
                    // Otherwise the base, pre-darkened 25% above 0.85, is darkened 15% and then
                    // whitened 46%. For example, 200,100,0 goes to 170,85,0 and then to
                    // 208,162,117.
                    case OfficeColorScheme.Custom:
                        {
                            Color value = av;
                            float brightness = value.GetBrightness();
                            if (brightness < 0.35)
                            {
                                return Mix(value, Color.White, 49);
                            }
                            if (brightness > 0.85)
                            {
                                value = Mix(value, Color.Black, 25);
                            }
                            return Mix(Mix(value, Color.Black, 15), Color.White, 46);
                        }
                }
            }
            if (at == VisualStyle.Office2007)
            {
                OfficeColorScheme officeColorScheme = au;
                switch (officeColorScheme)
                {
                    case OfficeColorScheme.Default:
                    case OfficeColorScheme.Blue:
                        return Color.FromArgb(55, 100, 160);
                    case OfficeColorScheme.Silver:
                        return Color.FromArgb(122, 121, 153);
                    case OfficeColorScheme.Black:
                        return Color.FromArgb(83, 83, 83);
                    // The custom base is darkened 30%; for example, 200,100,0 becomes 140,70,0.
                    case OfficeColorScheme.Custom:
                        return Mix(av, Color.Black, 30);
                }
            }
            // Theme-name fallback; null or unknown names give Color.Empty.
            string text;
            if ((text = VisualStyleInformation.ColorScheme) != null)
            {
                if (!(text == "RoyaleColor"))
                {
                    if (text == "HomeStead")
                    {
                        return Color.FromArgb(116, 134, 94);
                    }
                    if (text == "NormalColor")
                    {
                        return Color.FromArgb(122, 121, 153);
                    }
                    return Color.Empty;
                }
                return Color.FromArgb(42, 102, 201);
            }
            return Color.Empty;
        }
        /// <summary>
        /// Draws part aw in state ax of the "MENU" theme class through BRARORA. When ay is true it
        /// renders into an off-screen bitmap the size of au and copies that to the caller;
        /// otherwise it draws straight onto the caller's device context.
        /// </summary>
        private void DrawMenuPart(Graphics at, Rectangle au, bool av, int aw, int ax, bool ay)
        {
            // The handle is opened on first use. While this instance's class name isn't "MENU", an
            // existing handle is released and reopened on every call.
            if (this.menuTheme == IntPtr.Zero)
            {
                this.menuTheme = BRARORA.a(IntPtr.Zero, "MENU");
            }
            else if (string.Compare(this.themeClassName, "MENU", true) != 0)
            {
                // The old handle goes back to BRARORA.a by reference and is cleared before the new
                // one is opened.
                BRARORA.a(ref this.menuTheme);
                this.menuTheme = IntPtr.Zero;
                this.menuTheme = BRARORA.a(IntPtr.Zero, "MENU");
            }
            if (ay)
            {
                if (au.Width > 0 && au.Height > 0)
                {
                    // The bitmap has its own origin, so the theme rectangle is rebuilt at 0,0 and
                    // DrawImageUnscaled places the result at au.
                    Bitmap bitmap = new Bitmap(au.Width, au.Height);
                    Graphics graphics = Graphics.FromImage(bitmap);
                    // The Graphics object can't be used for GDI+ drawing between GetHdc and
                    // ReleaseHdc, so the pixel fix-up below comes after ReleaseHdc.
                    IntPtr hdc = graphics.GetHdc();
                    BRARORA.Rect @struct = BRARORA.Rect.FromRectangle(new Rectangle(0, 0, au.Width, au.Height));
                    BRARORA.a(this.menuTheme, hdc, aw, ax, @struct, @struct);
                    graphics.ReleaseHdc(hdc);
                    // Copies the pixel at column Width-1, row 5 into the bottom pixel of that
                    // column. Row 5 must exist, so this path needs au.Height of at least 6 or
                    // GetPixel throws.
                    using (Pen pen = new Pen(bitmap.GetPixel(au.Width - 1, 5)))
                    {
                        graphics.DrawLine(pen, au.Width - 1, au.Height - 1, au.Width - 1, au.Height);
                    }
                    at.DrawImageUnscaled(bitmap, au);
                    bitmap.Dispose();
                    bitmap = null;
                    graphics.Dispose();
                    graphics = null;
                    return;
                }
            }
            else
            {
                // The theme call paints onto the caller's Graphics through its HDC, with au in the
                // caller's coordinates.
                IntPtr hdc2 = at.GetHdc();
                BRARORA.Rect struct2 = BRARORA.Rect.FromRectangle(au);
                BRARORA.a(this.menuTheme, hdc2, aw, ax, struct2, struct2);
                at.ReleaseHdc(hdc2);
            }
        }
        /// <summary>
        /// In visual-style mode a new pen is created on every call, replacing the cached one,
        /// which is disposed first. Otherwise one pen in bru is cached and shared, so callers must
        /// not dispose the returned pen; b() disposes it.
        /// </summary>
        public Pen a()
        {
            if (this.bsf)
            {
                if (this.borderPen != null)
                {
                    this.borderPen.Dispose();
                }
                this.borderPen = new Pen(this.comboBorderColor);
            }
            if (this.borderPen == null)
            {
                this.borderPen = new Pen(this.bru);
            }
            return this.borderPen;
        }
        /// <summary>
        /// Returns a new pen the caller owns and must dispose; the callers in this class wrap it in
        /// using.
        /// </summary>
        public Pen a(bool at, bool au)
        {
            if (au && at)
            {
                return new Pen(this.brw);
            }
            if (au)
            {
                return new Pen(this.brx);
            }
            return new Pen(this.brv);
        }
        /// <summary>
        /// Office 2007 button background; ay false paints nothing, border included. The area is
        /// split 40/60 into two vertical gradients. Both flags, aw alone and ax alone use fixed
        /// colors. With no flags it uses X to Y over Z to aa, unless av is Color.Transparent, in
        /// which case the colors stay Empty and the fill is invisible.
        /// </summary>
        public void a(Graphics at, Rectangle au, Color av, bool aw, bool ax, bool ay, bool az)
        {
            if (!ay)
            {
                return;
            }
            bool flag = av == Color.Transparent;
            if (au.Width > 0 && au.Height > 0)
            {
                // The cast truncates 0.4 × height; for example, height 20 gives an 8-pixel upper
                // band and a 12-pixel lower band starting at rect.Bottom.
                int num = (int)(au.Height * 0.4);
                Rectangle rect = new Rectangle(au.X, au.Y, au.Width, num);
                Rectangle rect2 = new Rectangle(au.X, rect.Bottom, au.Width, au.Height - num);
                Color empty = Color.Empty;
                Color empty2 = Color.Empty;
                Color empty3 = Color.Empty;
                Color empty4 = Color.Empty;
                // The flags are tested in order: both set, aw alone, ax alone, then neither.
                if (aw && ax)
                {
                    empty = Color.FromArgb(255, 189, 105);
                    empty2 = Color.FromArgb(255, 172, 66);
                    empty3 = Color.FromArgb(251, 140, 60);
                    empty4 = Color.FromArgb(254, 217, 105);
                }
                else if (aw)
                {
                    empty = Color.FromArgb(255, 254, 228);
                    empty2 = Color.FromArgb(255, 232, 167);
                    empty3 = Color.FromArgb(255, 215, 103);
                    empty4 = Color.FromArgb(255, 230, 158);
                }
                else if (ax)
                {
                    empty = Color.FromArgb(255, 217, 170);
                    empty2 = Color.FromArgb(255, 187, 110);
                    empty3 = Color.FromArgb(255, 171, 63);
                    empty4 = Color.FromArgb(254, 225, 122);
                }
                else if (!flag)
                {
                    empty = this.X;
                    empty2 = this.Y;
                    empty3 = this.Z;
                    empty4 = this.aa;
                }
                if (rect.Width > 0 && rect.Height > 0)
                {
                    using (Brush brush = new Drawing.LinearGradientBrush(rect, empty, empty2, Drawing.LinearGradientMode.Vertical))
                    {
                        at.FillRectangle(brush, rect);
                    }
                }
                // The lower brush is built on a rectangle one row higher than the area it fills,
                // so its gradient starts one pixel above the first filled row. Y is restored
                // before FillRectangle.
                rect2.Y--;
                if (rect2.Width > 0 && rect2.Height > 0)
                {
                    using (Brush brush2 = new Drawing.LinearGradientBrush(rect2, empty3, empty4, Drawing.LinearGradientMode.Vertical))
                    {
                        rect2.Y++;
                        at.FillRectangle(brush2, rect2);
                    }
                }
            }
            // az draws the border. When a flag is set it uses a state pen from a(aw, ax), disposed
            // here; otherwise it uses the cached pen from a(), which must not be disposed.
            if (az)
            {
                if (ay)
                {
                    if (aw || ax)
                    {
                        using (Pen pen = this.a(aw, ax))
                        {
                            JNSCB.a(at, pen, au);
                            return;
                        }
                    }
                }
                JNSCB.a(at, this.a(), au);
            }
        }
        /// <summary>
        /// Office 2010 check or split button. au is the whole button and av the separate part.
        /// rectangle is au minus av's width, moved past av when ax is true; for example, au 100
        /// wide and av 20 wide give rectangle width 81, shifted right 19 when ax. Needs
        /// office2010Painter.
        /// </summary>
        public void a(Graphics at, Rectangle au, Rectangle av, bool aw, bool ax, bool ay, bool az, bool by, bool bz, bool ca, bool cb)
        {
            Rectangle rectangle = au;
            rectangle.Width -= av.Width - 1;
            if (ax)
            {
                rectangle.X += av.Width - 1;
            }
            // aw fills the background with an X-to-Z gradient whose blend stays near X through the
            // middle (factor 0.3 at 20%, 0.35 at 80%) and reaches Z only at the bottom. ay insets
            // that fill by one pixel and adds a p-colored border and a divider.
            if (aw)
            {
                Rectangle rectangle2 = au;
                if (ay)
                {
                    rectangle2.Inflate(-1, -1);
                }
                using (Drawing.LinearGradientBrush linearGradientBrush = new Drawing.LinearGradientBrush(rectangle2, this.X, this.Z, Drawing.LinearGradientMode.Vertical))
                {
                    Drawing.Blend blend = new Drawing.Blend(4);
                    blend.Positions = new float[]
					{
						0f,
						0.2f,
						0.8f,
						1f
					};
                    blend.Factors = new float[]
					{
						0f,
						0.3f,
						0.35f,
						1f
					};
                    linearGradientBrush.Blend = blend;
                    at.FillRectangle(linearGradientBrush, rectangle2);
                }
                if (ay)
                {
                    using (Pen pen = new Pen(this.p))
                    {
                        this.office2010Painter.DrawBorder(at, au, pen, BorderFlags.All);
                        // The divider sits on the edge of av that faces rectangle: av's right edge
                        // when ax moved rectangle to the right, otherwise av's left edge.
                        if (ax)
                        {
                            at.DrawLine(pen, av.Right - 1, av.Y, av.Right - 1, av.Bottom - 1);
                        }
                        else
                        {
                            at.DrawLine(pen, av.X, av.Y, av.X, av.Bottom - 1);
                        }
                    }
                }
            }
            // A hot frame (bz or by) takes precedence over the checked frame (az); both go to the
            // painter with ay, ax and one more flag.
            if (bz || by)
            {
                this.office2010Painter.DrawCheckButtonFrameHot(at, au, rectangle, av, ay, ax, cb);
                return;
            }
            if (az)
            {
                this.office2010Painter.DrawCheckButtonFrame(at, au, rectangle, av, ay, ax, ca);
            }
        }
        /// <summary>
        /// Draws a rectangle outline with notched corners. Each of TopLeft, TopRight, BottomLeft
        /// and BottomRight moves that corner's two edges one pixel inward, joined by a one-pixel
        /// step, so with BorderFlags.All no corner pixel is drawn.
        /// </summary>
        internal static void a(Graphics at, Rectangle au, Pen av, BorderFlags aw)
        {
            int num;
            if ((aw & BorderFlags.TopLeft) == BorderFlags.TopLeft)
            {
                num = 1;
            }
            else
            {
                num = 0;
            }
            int num2 = num;
            int num3;
            if ((aw & BorderFlags.TopRight) == BorderFlags.TopRight)
            {
                num3 = 1;
            }
            else
            {
                num3 = 0;
            }
            int num4 = num3;
            int num5;
            if ((aw & BorderFlags.BottomLeft) == BorderFlags.BottomLeft)
            {
                num5 = 1;
            }
            else
            {
                num5 = 0;
            }
            int num6 = num5;
            int num7;
            if ((aw & BorderFlags.BottomRight) == BorderFlags.BottomRight)
            {
                num7 = 1;
            }
            else
            {
                num7 = 0;
            }
            int num8 = num7;
            // GraphicsPath.AddLine joins each new line to the end of the previous one, so the
            // pieces form a single connected outline.
            Drawing.GraphicsPath graphicsPath = new Drawing.GraphicsPath();
            graphicsPath.AddLine(au.X + num2, au.Top, au.Right - 1 - num4, au.Top);
            graphicsPath.AddLine(au.Right - 1 - num4, au.Top, au.Right - 1 - num4, au.Top + num4);
            graphicsPath.AddLine(au.Right - 1, au.Top + num4, au.Right - 1, au.Bottom - 1 - num8);
            graphicsPath.AddLine(au.Right - 1, au.Bottom - 1 - num8, au.Right - 1 - num8, au.Bottom - 1 - num8);
            graphicsPath.AddLine(au.Right - 1 - num8, au.Bottom - 1, au.X + num6, au.Bottom - 1);
            graphicsPath.AddLine(au.X + num6, au.Bottom - 1, au.X + num6, au.Bottom - 1 - num6);
            graphicsPath.AddLine(au.X, au.Bottom - 1 - num6, au.X, au.Y + num2);
            graphicsPath.AddLine(au.X, au.Top + num2, au.X + num2, au.Top + num2);
            at.DrawPath(av, graphicsPath);
            graphicsPath.Dispose();
        }
        /// <summary>
        /// Tab outline and fill. The path traces three sides with 2-pixel chamfered corners and
        /// leaves open the side opposite the alignment (the bottom for Top, the right for Left, and
        /// so on). ax fills the shape with a fixed two-part gradient clipped to the path. Otherwise
        /// aw fills au with a fixed gradient and switches the outline from brv to 155,167,183.
        /// </summary>
        public void a(Graphics at, Rectangle au, TabStripAlignment av, bool aw, bool ax)
        {
            Drawing.GraphicsPath graphicsPath = new Drawing.GraphicsPath();
            int num = ax ? 0 : 0;
            switch (av)
            {
                case TabStripAlignment.Bottom:
                    graphicsPath.AddLine(au.X, au.Y, au.X, au.Bottom - 3);
                    graphicsPath.AddLine(au.X, au.Bottom - 3, au.X + 2, au.Bottom - 1);
                    graphicsPath.AddLine(au.X + 2, au.Bottom - 1, au.Right - 3, au.Bottom - 1);
                    graphicsPath.AddLine(au.Right - 3, au.Bottom - 1, au.Right - 1, au.Bottom - 3);
                    graphicsPath.AddLine(au.Right - 1, au.Bottom - 3, au.Right - 1, au.Y);
                    break;
                case TabStripAlignment.Top:
                    graphicsPath.AddLine(au.X, au.Bottom - num, au.X, au.Y + 2);
                    graphicsPath.AddLine(au.X, au.Y + 2, au.X + 2, au.Y);
                    graphicsPath.AddLine(au.X + 2, au.Y, au.Right - 3, au.Y);
                    graphicsPath.AddLine(au.Right - 3, au.Y, au.Right - 1, au.Y + 2);
                    graphicsPath.AddLine(au.Right - 1, au.Y + 2, au.Right - 1, au.Bottom - num);
                    break;
                case TabStripAlignment.Left:
                    graphicsPath.AddLine(au.Right - num, au.Y, au.X + 2, au.Y);
                    graphicsPath.AddLine(au.X + 2, au.Y, au.X, au.Y + 2);
                    graphicsPath.AddLine(au.X, au.Y + 2, au.X, au.Bottom - 3);
                    graphicsPath.AddLine(au.X, au.Bottom - 3, au.X + 2, au.Bottom - 1);
                    graphicsPath.AddLine(au.X + 2, au.Bottom - 1, au.Right - num, au.Bottom - 1);
                    break;
                case TabStripAlignment.Right:
                    graphicsPath.AddLine(au.X, au.Y, au.Right - 3, au.Y);
                    graphicsPath.AddLine(au.Right - 3, au.Y, au.Right - 1, au.Y + 2);
                    graphicsPath.AddLine(au.Right - 1, au.Y + 2, au.Right - 1, au.Bottom - 3);
                    graphicsPath.AddLine(au.Right - 1, au.Bottom - 3, au.Right - 3, au.Bottom - 1);
                    graphicsPath.AddLine(au.Right - 3, au.Bottom - 1, au.X, au.Bottom - 1);
                    break;
            }
            Color color = this.brv;
            if (ax)
            {
                // The caller's clip is saved and restored so that the fill stays inside the tab
                // shape.
                Region clip = at.Clip;
                Region region = new Region(graphicsPath);
                at.Clip = region;
                Rectangle azp = au;
                int num2 = azp.Height / 2;
                Rectangle rect = new Rectangle(azp.X, azp.Y, azp.Width, num2);
                Rectangle rect2 = new Rectangle(azp.X, rect.Bottom, azp.Width, azp.Height - num2);
                Color color2 = Color.FromArgb(255, 251, 240);
                Color color3 = Color.FromArgb(255, 243, 207);
                Color color4 = Color.FromArgb(255, 236, 166);
                Color color5 = Color.FromArgb(255, 236, 166);
                if (rect.Width > 0 && rect.Height > 0)
                {
                    using (Brush brush = new Drawing.LinearGradientBrush(rect, color2, color3, Drawing.LinearGradientMode.Vertical))
                    {
                        at.FillRectangle(brush, rect);
                    }
                }
                // Same one-row brush offset as in the Office 2007 button painter.
                rect2.Y--;
                if (rect2.Width > 0 && rect2.Height > 0)
                {
                    using (Brush brush2 = new Drawing.LinearGradientBrush(rect2, color4, color5, Drawing.LinearGradientMode.Vertical))
                    {
                        rect2.Y++;
                        at.FillRectangle(brush2, rect2);
                    }
                }
                at.Clip = clip;
                region.Dispose();
            }
            else if (aw)
            {
                // This fill covers the whole rectangle, not just the tab shape, because no clip is
                // set on this path.
                Color color6 = Color.FromArgb(111, 119, 118);
                Color color7 = Color.FromArgb(79, 95, 116);
                color = Color.FromArgb(155, 167, 183);
                using (Brush brush3 = new Drawing.LinearGradientBrush(au, color6, color7, Drawing.LinearGradientMode.Vertical))
                {
                    at.FillRectangle(brush3, au);
                }
            }
            Drawing.SmoothingMode smoothingMode = at.SmoothingMode;
            Pen pen = new Pen(color, 1f);
            at.DrawPath(pen, graphicsPath);
            pen.Dispose();
            graphicsPath.Dispose();
            at.SmoothingMode = smoothingMode;
        }
        /// <summary>
        /// VS2010 button; ax false paints nothing. Both flags give a solid bsd, aw alone a solid
        /// brz, and av alone a fixed two-part gradient. With no flags it paints a four-stop X, Y,
        /// Z, aa blend with a hard step at 48%. ay draws the border, using the notched outline of
        /// JNSCM.a when az is set and JNSCB.a otherwise.
        /// </summary>
        public void a(Graphics at, Rectangle au, bool av, bool aw, bool ax, bool ay, bool az)
        {
            if (!ax)
            {
                return;
            }
            if (au.Width > 0 && au.Height > 0)
            {
                // If the one-pixel inset leaves nothing, the method returns before drawing the
                // border too.
                Rectangle rectangle = Rectangle.Inflate(au, -1, -1);
                if (rectangle.Width <= 0 || rectangle.Height <= 0)
                {
                    return;
                }
                int num = rectangle.Height / 2;
                Rectangle rect = new Rectangle(rectangle.X, rectangle.Y, rectangle.Width, num);
                Rectangle rect2 = new Rectangle(rectangle.X, rect.Bottom, rectangle.Width, rectangle.Height - num);
                Color empty = Color.Empty;
                Color empty2 = Color.Empty;
                Color empty3 = Color.Empty;
                Color empty4 = Color.Empty;
                if (av && aw)
                {
                    using (Brush brush = new SolidBrush(this.bsd))
                    {
                        at.FillRectangle(brush, au);
                    }
                    // The solid fills cover all of au, so both half-rectangles are emptied to skip
                    // the gradient steps below.
                    rect = Rectangle.Empty;
                    rect2 = Rectangle.Empty;
                }
                else if (av)
                {
                    empty = Color.FromArgb(255, 251, 240);
                    empty2 = Color.FromArgb(255, 243, 207);
                    empty3 = Color.FromArgb(255, 236, 181);
                    empty4 = Color.FromArgb(255, 236, 181);
                }
                else if (aw)
                {
                    using (Brush brush2 = new SolidBrush(this.brz))
                    {
                        at.FillRectangle(brush2, au);
                    }
                    rect = Rectangle.Empty;
                    rect2 = Rectangle.Empty;
                }
                else
                {
                    // The brush rectangle is au grown one pixel at top and bottom. Positions
                    // 0.48/0.48 make Y end and Z begin at the same point, which gives a hard edge
                    // instead of a blend.
                    Drawing.LinearGradientBrush linearGradientBrush = new Drawing.LinearGradientBrush(Rectangle.Inflate(au, 0, 1), Color.White, Color.White, Drawing.LinearGradientMode.Vertical);
                    Drawing.ColorBlend colorBlend = new Drawing.ColorBlend();
                    colorBlend.Colors = new Color[]
					{
						this.X,
						this.Y,
						this.Z,
						this.aa
					};
                    colorBlend.Positions = new float[]
					{
						0f,
						0.48f,
						0.48f,
						1f
					};
                    linearGradientBrush.InterpolationColors = colorBlend;
                    at.FillRectangle(linearGradientBrush, au);
                    linearGradientBrush.Dispose();
                    rect = Rectangle.Empty;
                    rect2 = Rectangle.Empty;
                }
                if (rect.Width > 0 && rect.Height > 0)
                {
                    using (Brush brush3 = new Drawing.LinearGradientBrush(rect, empty, empty2, Drawing.LinearGradientMode.Vertical))
                    {
                        at.FillRectangle(brush3, rect);
                    }
                }
                rect2.Y--;
                if (rect2.Width > 0 && rect2.Height > 0)
                {
                    using (Brush brush4 = new Drawing.LinearGradientBrush(rect2, empty3, empty4, Drawing.LinearGradientMode.Vertical))
                    {
                        rect2.Y++;
                        at.FillRectangle(brush4, rect2);
                    }
                }
            }
            // A state pen from a(av, aw) is disposed here; with no flag the cached pen from a() is
            // used and kept.
            if (ay)
            {
                if (ax)
                {
                    if (av || aw)
                    {
                        using (Pen pen = this.a(av, aw))
                        {
                            if (az)
                            {
                                JNSCM.a(at, au, pen, BorderFlags.All);
                            }
                            else
                            {
                                JNSCB.a(at, pen, au);
                            }
                        }
                        return;
                    }
                }
                if (az)
                {
                    JNSCM.a(at, au, this.a(), BorderFlags.All);
                    return;
                }
                JNSCB.a(at, this.a(), au);
            }
        }
        /// <summary>
        /// Static VS2010 variant with fixed colors in place of the palette, for callers without an
        /// instance. With no flags it paints nothing, border included, and it draws the border only
        /// when av or aw is set.
        /// </summary>
        public static void b(Graphics at, Rectangle au, bool av, bool aw, bool ax, bool ay, bool az)
        {
            if (!ax)
            {
                return;
            }
            if (au.Width > 0 && au.Height > 0)
            {
                Rectangle rectangle = Rectangle.Inflate(au, -1, -1);
                int num = rectangle.Height / 2;
                Rectangle rect = new Rectangle(rectangle.X, rectangle.Y, rectangle.Width, num);
                Rectangle rect2 = new Rectangle(rectangle.X, rect.Bottom, rectangle.Width, rectangle.Height - num);
                Color empty = Color.Empty;
                Color empty2 = Color.Empty;
                Color empty3 = Color.Empty;
                Color empty4 = Color.Empty;
                if (av && aw)
                {
                    using (Brush brush = new SolidBrush(Color.FromArgb(255, 232, 166)))
                    {
                        at.FillRectangle(brush, au);
                    }
                    rect = Rectangle.Empty;
                    rect2 = Rectangle.Empty;
                }
                else if (av)
                {
                    empty = Color.FromArgb(255, 251, 240);
                    empty2 = Color.FromArgb(255, 243, 207);
                    empty3 = Color.FromArgb(255, 236, 181);
                    empty4 = Color.FromArgb(255, 236, 181);
                }
                else if (aw)
                {
                    using (Brush brush2 = new SolidBrush(Color.FromArgb(255, 239, 187)))
                    {
                        at.FillRectangle(brush2, au);
                    }
                    rect = Rectangle.Empty;
                    rect2 = Rectangle.Empty;
                }
                else
                {
                    return;
                }
                if (rect.Width > 0 && rect.Height > 0)
                {
                    using (Brush brush3 = new Drawing.LinearGradientBrush(rect, empty, empty2, Drawing.LinearGradientMode.Vertical))
                    {
                        at.FillRectangle(brush3, rect);
                    }
                }
                rect2.Y--;
                if (rect2.Width > 0 && rect2.Height > 0)
                {
                    using (Brush brush4 = new Drawing.LinearGradientBrush(rect2, empty3, empty4, Drawing.LinearGradientMode.Vertical))
                    {
                        rect2.Y++;
                        at.FillRectangle(brush4, rect2);
                    }
                }
            }
            if (ay)
            {
                if (ax)
                {
                    if (av || aw)
                    {
                        // This fixed border color equals brw and brx of the VS2010 palette.
                        using (Pen pen = new Pen(Color.FromArgb(229, 195, 101)))
                        {
                            if (az)
                            {
                                JNSCM.a(at, au, pen, BorderFlags.All);
                            }
                            else
                            {
                                JNSCB.a(at, pen, au);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Office 2010 button; ay false paints nothing. The three flag combinations each go to
        /// their own office2010Painter method, and only the idle state is painted here. av tints
        /// the idle gradient: Color.Empty keeps X, and Color.Transparent skips both the fill and
        /// the border.
        /// </summary>
        public void b(Graphics at, Rectangle au, Color av, bool aw, bool ax, bool ay, bool az)
        {
            if (!ay)
            {
                return;
            }
            if (au.Width > 0 && au.Height > 0)
            {
                if (aw && ax)
                {
                    this.office2010Painter.DrawConfigButtonPressed(at, au);
                    return;
                }
                if (aw)
                {
                    this.office2010Painter.DrawConfigButtonHot(at, au);
                    return;
                }
                if (ax)
                {
                    this.office2010Painter.DrawConfigButtonChecked(at, au);
                    return;
                }
                Rectangle rectangle = au;
                // az insets the fill by one pixel to leave room for the border drawn on au.
                if (az)
                {
                    rectangle.Inflate(-1, -1);
                }
                Color color = this.X;
                Color color2 = this.X;
                // A tint is blended by JNSCB.a toward white for the top and toward a fixed color
                // for the bottom.
                if (av != Color.Empty)
                {
                    Color savedColor = Color.FromArgb(207, 221, 238);
                    color = JNSCB.a(av, Color.White, 0.7f);
                    color2 = JNSCB.a(av, savedColor, 0.6f);
                }
                if (av != Color.Transparent)
                {
                    using (Drawing.LinearGradientBrush linearGradientBrush = new Drawing.LinearGradientBrush(rectangle, color, color2, Drawing.LinearGradientMode.Vertical))
                    {
                        Drawing.Blend blend = new Drawing.Blend(4);
                        blend.Positions = new float[]
						{
							0f,
							0.2f,
							0.8f,
							1f
						};
                        blend.Factors = new float[]
						{
							0f,
							0.3f,
							0.35f,
							1f
						};
                        linearGradientBrush.Blend = blend;
                        at.FillRectangle(linearGradientBrush, rectangle);
                    }
                    if (az)
                    {
                        // Without a tint the border is p. With a tint it is a vertical gradient
                        // derived from the tint and drawn with a brush-based pen.
                        Pen pen = null;
                        if (av.IsEmpty)
                        {
                            pen = new Pen(this.p);
                        }
                        else
                        {
                            Color color3 = JNSCB.a(av, Color.FromArgb(207, 221, 238), 0.75f);
                            Color color4 = JNSCB.a(color3, Color.Black, 0.9f);
                            Color color5 = JNSCB.a(color3, Color.Black, 0.66f);
                            using (Brush brush = new Drawing.LinearGradientBrush(au, color4, color5, Drawing.LinearGradientMode.Vertical))
                            {
                                pen = new Pen(brush);
                            }
                        }
                        // The pen is disposed here; the brush was disposed when its using block
                        // ended, after the pen was built from it.
                        this.office2010Painter.DrawBorder(at, au, pen, BorderFlags.All);
                        pen.Dispose();
                    }
                }
            }
        }
        /// <summary>
        /// Office 2010 panel: a near-white fill inset one pixel and a light border drawn through
        /// office2010Painter, so it needs an Office 2010 instance. An empty rectangle paints
        /// nothing.
        /// </summary>
        public void a(Graphics at, Rectangle au)
        {
            if (au.Width > 0 && au.Height > 0)
            {
                Rectangle rect = au;
                rect.Inflate(-1, -1);
                using (SolidBrush solidBrush = new SolidBrush(Color.FromArgb(250, 250, 250)))
                {
                    at.FillRectangle(solidBrush, rect);
                }
                Pen pen = new Pen(Color.FromArgb(228, 231, 235));
                this.office2010Painter.DrawBorder(at, au, pen, BorderFlags.All);
                pen.Dispose();
            }
        }
        /// <summary>
        /// Button background dispatcher by style. Office2007, Office2010 and VS2010 go to their own
        /// painters with by as the border flag; VS2010 drops av and always uses the plain border.
        /// Other styles use the palette gradients.
        /// </summary>
        public void a(Graphics at, Rectangle au, Color av, bool aw, bool ax, bool ay, bool az, bool by, bool bz, VisualStyle ca)
        {
            if (ca == VisualStyle.Office2007)
            {
                this.a(at, au, av, aw, ax, ay, by);
                return;
            }
            if (ca == VisualStyle.Office2010)
            {
                this.b(at, au, av, aw, ax, ay, by);
                return;
            }
            if (ca == VisualStyle.VS2010)
            {
                this.a(at, au, aw, ax, ay, by, false);
                return;
            }
            Drawing.LinearGradientBrush linearGradientBrush = null;
            if (!ay)
            {
                return;
            }
            if (au.Width > 0 && au.Height > 0)
            {
                // The gradient runs top to bottom when bz is set and left to right otherwise.
                Drawing.LinearGradientMode linearGradientMode = Drawing.LinearGradientMode.Vertical;
                if (!bz)
                {
                    linearGradientMode = Drawing.LinearGradientMode.Horizontal;
                }
                if (aw && ax)
                {
                    linearGradientBrush = new Drawing.LinearGradientBrush(au, this.bsd, this.bse, linearGradientMode);
                }
                else if (aw)
                {
                    linearGradientBrush = new Drawing.LinearGradientBrush(au, this.bsb, this.bsc, linearGradientMode);
                }
                else if (ax)
                {
                    linearGradientBrush = new Drawing.LinearGradientBrush(au, this.brz, this.bsa, linearGradientMode);
                }
                else
                {
                    linearGradientBrush = new Drawing.LinearGradientBrush(au, this.t, this.u, linearGradientMode);
                    // az gives the idle gradient a hard step at 53%. The factors on each side of
                    // the step are 0.6 under HomeStead and 0.17/0.19 otherwise, so under other
                    // schemes the upper part stays closer to t.
                    if (az)
                    {
                        Drawing.Blend blend = new Drawing.Blend(4);
                        blend.Positions = new float[]
						{
							0f,
							0.53f,
							0.53f,
							1f
						};
                        if (VisualStyleInformation.ColorScheme != "HomeStead")
                        {
                            blend.Factors = new float[]
							{
								0f,
								0.17f,
								0.19f,
								1f
							};
                        }
                        else
                        {
                            blend.Factors = new float[]
							{
								0f,
								0.6f,
								0.6f,
								1f
							};
                        }
                        linearGradientBrush.Blend = blend;
                    }
                }
                if (linearGradientBrush != null)
                {
                    at.FillRectangle(linearGradientBrush, au);
                    linearGradientBrush.Dispose();
                    linearGradientBrush = null;
                }
            }
            // The border rule is the same as in the Office 2007 painter: a disposable state pen
            // when a flag is set, otherwise the cached a() pen.
            if (by)
            {
                if (ay)
                {
                    if (aw || ax)
                    {
                        using (Pen pen = this.a(aw, ax))
                        {
                            JNSCB.a(at, pen, au);
                        }
                        return;
                    }
                }
                JNSCB.a(at, this.a(), au);
            }
        }
        /// <summary>
        /// Palette button whose border color matches its state. Both flags use bsd/bse with brw, av
        /// alone bsb/bsc with brv, aw alone brz/bsa with brx, and neither t/u with bru. ax false
        /// paints nothing, az picks vertical over horizontal, and ay adds the border.
        /// </summary>
        public void c(Graphics at, Rectangle au, bool av, bool aw, bool ax, bool ay, bool az)
        {
            Drawing.LinearGradientBrush linearGradientBrush = null;
            if (!ax)
            {
                return;
            }
            if (au.Width > 0 && au.Height > 0)
            {
                Drawing.LinearGradientMode linearGradientMode = Drawing.LinearGradientMode.Vertical;
                if (!az)
                {
                    linearGradientMode = Drawing.LinearGradientMode.Horizontal;
                }
                Color color;
                if (av && aw)
                {
                    linearGradientBrush = new Drawing.LinearGradientBrush(au, this.bsd, this.bse, linearGradientMode);
                    color = this.brw;
                }
                else if (av)
                {
                    linearGradientBrush = new Drawing.LinearGradientBrush(au, this.bsb, this.bsc, linearGradientMode);
                    color = this.brv;
                }
                else if (aw)
                {
                    linearGradientBrush = new Drawing.LinearGradientBrush(au, this.brz, this.bsa, linearGradientMode);
                    color = this.brx;
                }
                else
                {
                    linearGradientBrush = new Drawing.LinearGradientBrush(au, this.t, this.u, linearGradientMode);
                    color = this.bru;
                }
                if (linearGradientBrush != null)
                {
                    at.FillRectangle(linearGradientBrush, au);
                    linearGradientBrush.Dispose();
                    linearGradientBrush = null;
                }
                if (ay)
                {
                    using (Pen pen = new Pen(color))
                    {
                        JNSCB.a(at, pen, au);
                    }
                }
            }
        }
        /// <summary>
        /// Theme gripper, horizontal or vertical by av; nothing is drawn if the theme lacks the
        /// element.
        /// </summary>
        public void a(Graphics at, Rectangle au, bool av)
        {
            VisualStyleElement element;
            if (av)
            {
                element = VisualStyleElement.Rebar.Gripper.Normal;
            }
            else
            {
                element = VisualStyleElement.Rebar.GripperVertical.Normal;
            }
            if (this.SetElement(element))
            {
                this.renderer.DrawBackground(at, au);
            }
        }
        /// <summary>
        /// Theme toolbar separator. The rectangle is a copy, and it loses one pixel of height for
        /// the horizontal element or one of width for the vertical one.
        /// </summary>
        public void b(Graphics at, Rectangle au, bool av)
        {
            VisualStyleElement element;
            if (av)
            {
                au.Height--;
                element = VisualStyleElement.ToolBar.SeparatorHorizontal.Normal;
            }
            else
            {
                au.Width--;
                element = VisualStyleElement.ToolBar.SeparatorVertical.Normal;
            }
            if (this.SetElement(element))
            {
                this.renderer.DrawBackground(at, au);
            }
        }
        /// <summary>
        /// Maps flags to a toolbar-button theme state. av false gives Disabled; aw and ax together
        /// give Pressed; aw alone gives Hot, or HotChecked when ay is set; ay alone gives Checked;
        /// otherwise Normal. ax without aw has no effect.
        /// </summary>
        public void a(Graphics at, Rectangle au, bool av, bool aw, bool ax, bool ay)
        {
            VisualStyleElement element;
            bool flag = aw && ax;
            if (!av)
            {
                element = VisualStyleElement.ToolBar.Button.Disabled;
            }
            else if (flag)
            {
                element = VisualStyleElement.ToolBar.Button.Pressed;
            }
            else if (aw)
            {
                if (ay)
                {
                    element = VisualStyleElement.ToolBar.Button.HotChecked;
                }
                else
                {
                    element = VisualStyleElement.ToolBar.Button.Hot;
                }
            }
            else if (ay)
            {
                element = VisualStyleElement.ToolBar.Button.Checked;
            }
            else
            {
                element = VisualStyleElement.ToolBar.Button.Normal;
            }
            if (this.SetElement(element))
            {
                this.renderer.DrawBackground(at, au);
            }
        }
        /// <summary>
        /// Chooses exactly the same element as a(Graphics, Rectangle, bool, bool, bool, bool).
        /// </summary>
        public void b(Graphics at, Rectangle au, bool av, bool aw, bool ax, bool ay)
        {
            VisualStyleElement element;
            bool flag = aw && ax;
            if (!av)
            {
                element = VisualStyleElement.ToolBar.Button.Disabled;
            }
            else if (flag)
            {
                element = VisualStyleElement.ToolBar.Button.Pressed;
            }
            else if (aw)
            {
                if (ay)
                {
                    element = VisualStyleElement.ToolBar.Button.HotChecked;
                }
                else
                {
                    element = VisualStyleElement.ToolBar.Button.Hot;
                }
            }
            else if (ay)
            {
                element = VisualStyleElement.ToolBar.Button.Checked;
            }
            else
            {
                element = VisualStyleElement.ToolBar.Button.Normal;
            }
            if (this.SetElement(element))
            {
                this.renderer.DrawBackground(at, au);
            }
        }
        /// <summary>
        /// Static strip background. With av, it paints a vertical gradient whose stops are fixed
        /// for RoyaleColor; for other names they are chosen by matching a color read from the
        /// "REBAR" theme class against three exact RGB values. Without av, it paints a solid color
        /// blended by JNSCB.a from the window color and a value read from another theme class.
        /// </summary>
        public static void c(Graphics at, Rectangle au, bool av)
        {
            Color value = Color.Empty;
            Color value2 = Color.Empty;
            Brush brush = null;
            if (av)
            {
                if (VisualStyleInformation.ColorScheme == "RoyaleColor")
                {
                    value = Color.FromArgb(221, 236, 254);
                    value2 = Color.FromArgb(185, 208, 241);
                }
                else
                {
                    // The handle opened here is passed back to BRARORA.a by reference before the
                    // branch ends. An unmatched color leaves both stops Color.Empty, and the fill
                    // is invisible.
                    IntPtr intPtr = BRARORA.a(IntPtr.Zero, "REBAR");
                    int colorref = BRARORA.b(intPtr, 13);
                    Color color = ColorTranslator.FromOle(colorref);
                    if (color.R == 49 && color.G == 106 && color.B == 197)
                    {
                        value = Color.FromArgb(221, 236, 254);
                        value2 = Color.FromArgb(185, 208, 241);
                    }
                    else if (color.R == 147 && color.G == 160 && color.B == 112)
                    {
                        value = Color.FromArgb(230, 234, 208);
                        value2 = Color.FromArgb(217, 227, 187);
                    }
                    else if (color.R == 178 && color.G == 180 && color.B == 191)
                    {
                        value = Color.FromArgb(227, 227, 236);
                        value2 = Color.FromArgb(212, 213, 229);
                    }
                    BRARORA.a(ref intPtr);
                }
                // A 90-degree angle makes the gradient run top to bottom.
                brush = new Drawing.LinearGradientBrush(au, value, value2, 90f);
            }
            else
            {
                int colorref2 = 0;
                IntPtr intPtr2 = BRARORA.a(IntPtr.Zero, "DarkMode_Explorer::TREEVIEW");
                BRARORA.a(intPtr2, 5, 1, 3802, ref colorref2);
                BRARORA.a(ref intPtr2);
                value = ColorTranslator.FromOle(colorref2);
                brush = new SolidBrush(JNSCB.a(SystemColors.Window, value, 0.05f));
            }
            if (brush != null)
            {
                at.FillRectangle(brush, au);
                brush.Dispose();
                brush = null;
            }
        }
        /// <summary>
        /// Static fill with the Office 2007 palette's m color for the scheme, computed without an
        /// instance. The fixed schemes match the Blue, Silver and Black tables. Custom repeats the
        /// dark, light and medium derivations; the medium case, for example, is Mix(Mix(aw, White,
        /// 25), White, 80).
        /// </summary>
        public static void a(Graphics at, Rectangle au, OfficeColorScheme av, Color aw)
        {
            Color value = Color.Empty;
            OfficeColorScheme officeColorScheme = av;
            switch (officeColorScheme)
            {
                case OfficeColorScheme.Default:
                case OfficeColorScheme.Blue:
                    value = Color.FromArgb(213, 228, 242);
                    break;
                case OfficeColorScheme.Silver:
                    value = Color.FromArgb(238, 238, 244);
                    break;
                case OfficeColorScheme.Black:
                    value = Color.FromArgb(235, 235, 235);
                    break;
            }
            // Default isn't resolved in this method, so it takes the Blue color. Custom with an
            // empty aw, or an unlisted scheme, fills with Color.Empty.
            if (!aw.IsEmpty && av == OfficeColorScheme.Custom)
            {
                float brightness = aw.GetBrightness();
                Color value2;
                Color value3;
                if (brightness <= 0.25)
                {
                    value2 = Mix(aw, Color.White, 40);
                    value = Mix(value2, Color.White, 80);
                }
                else if (brightness >= 0.75)
                {
                    value = Mix(aw, Color.White, 80);
                }
                else
                {
                    value3 = Mix(aw, Color.White, 25);
                    value = Mix(value3, Color.White, 80);
                }
            }
            using (Brush brush = new SolidBrush(value))
            {
                at.FillRectangle(brush, au);
            }
        }
        /// <summary>
        /// Static solid fill. Unlike the previous method, it resolves Default and an empty custom
        /// color first. Custom then uses the base whitened 40% when dark (0.25 or less), the base
        /// itself when light (0.75 or more), and the base whitened 25% in between.
        /// </summary>
        public static void b(Graphics at, Rectangle au, OfficeColorScheme av, Color aw)
        {
            if (av == OfficeColorScheme.Default)
            {
                av = VisualStyleManager.DefaultOfficeColorScheme;
            }
            if (aw.IsEmpty)
            {
                aw = VisualStyleManager.DefaultOfficeCustomColor;
            }
            Color value = Color.Empty;
            OfficeColorScheme officeColorScheme = av;
            switch (officeColorScheme)
            {
                case OfficeColorScheme.Default:
                case OfficeColorScheme.Blue:
                    value = Color.FromArgb(118, 153, 199);
                    break;
                case OfficeColorScheme.Silver:
                    value = Color.FromArgb(198, 201, 210);
                    break;
                case OfficeColorScheme.Black:
                    value = Color.FromArgb(188, 191, 200);
                    break;
            }
            if (av == OfficeColorScheme.Custom && !aw.IsEmpty)
            {
                float brightness = aw.GetBrightness();
                if (brightness <= 0.25)
                {
                    value = Mix(aw, Color.White, 40);
                }
                else if (brightness >= 0.75)
                {
                    value = aw;
                }
                else
                {
                    value = Mix(aw, Color.White, 25);
                }
            }
            using (Brush brush = new SolidBrush(value))
            {
                at.FillRectangle(brush, au);
            }
        }
        /// <summary>
        /// Static fill with Office 2010-style thresholds, after resolving Default and an empty
        /// custom color. Custom at brightness 0.35 or below is the base whitened 55%. Otherwise the
        /// base, pre-darkened 25% at 0.85 or above, is whitened 60%.
        /// </summary>
        public static void c(Graphics at, Rectangle au, OfficeColorScheme av, Color aw)
        {
            Color value = Color.Empty;
            if (av == OfficeColorScheme.Default)
            {
                av = VisualStyleManager.DefaultOfficeColorScheme;
            }
            if (aw.IsEmpty)
            {
                aw = VisualStyleManager.DefaultOfficeCustomColor;
            }
            OfficeColorScheme officeColorScheme = av;
            switch (officeColorScheme)
            {
                case OfficeColorScheme.Default:
                case OfficeColorScheme.Blue:
                    value = Color.FromArgb(207, 221, 238);
                    break;
                case OfficeColorScheme.Silver:
                    value = Color.FromArgb(233, 237, 241);
                    break;
                case OfficeColorScheme.Black:
                    value = Color.FromArgb(139, 139, 139);
                    break;
            }
            if (av == OfficeColorScheme.Custom && !aw.IsEmpty)
            {
                float brightness = aw.GetBrightness();
                if (brightness <= 0.35)
                {
                    value = Mix(aw, Color.White, 55);
                }
                else
                {
                    if (brightness >= 0.85f)
                    {
                        aw = Mix(aw, Color.Black, 25);
                    }
                    value = Mix(aw, Color.White, 60);
                }
            }
            using (Brush brush = new SolidBrush(value))
            {
                at.FillRectangle(brush, au);
            }
        }
        /// <summary>
        /// Static panel caption background. With av and VS2005 it paints a horizontal gradient and
        /// returns. Other av styles pick two stops by scheme name or from the REBAR lookup, and av
        /// false reads both stops from another theme class. Those paths end in a vertical gradient;
        /// an unmatched REBAR color leaves both stops Empty.
        /// </summary>
        public static void a(Graphics at, Rectangle au, bool av, PanelVisualStyle aw)
        {
            Color value = Color.Empty;
            Color value2 = Color.Empty;
            int num = 0;
            if (av)
            {
                // The base color comes from the "BUTTON" theme class and is blended toward white
                // for one end and toward ControlDark for the other; an angle of 0 runs left to
                // right.
                if (aw == PanelVisualStyle.VS2005)
                {
                    IntPtr intPtr = BRARORA.a(IntPtr.Zero, "BUTTON");
                    num = BRARORA.b(intPtr, 15);
                    Color color = ColorTranslator.FromOle(num);
                    Color controlDark = SystemColors.ControlDark;
                    BRARORA.a(ref intPtr);
                    value = JNSCB.a(color, Color.White, 0.6f);
                    value2 = JNSCB.a(color, controlDark, 0.9f);
                    using (Brush brush = new Drawing.LinearGradientBrush(au, value, value2, 0f))
                    {
                        at.FillRectangle(brush, au);
                    }
                    return;
                }
                if (VisualStyleInformation.ColorScheme == "RoyaleColor")
                {
                    value = Color.FromArgb(221, 236, 254);
                    value2 = Color.FromArgb(74, 122, 201);
                }
                else
                {
                    IntPtr intPtr2 = BRARORA.a(IntPtr.Zero, "REBAR");
                    int colorref = BRARORA.b(intPtr2, 13);
                    Color color2 = ColorTranslator.FromOle(colorref);
                    if (color2.R == 49 && color2.G == 106 && color2.B == 197)
                    {
                        value = Color.FromArgb(221, 236, 254);
                        value2 = Color.FromArgb(74, 122, 201);
                    }
                    else if (color2.R == 147 && color2.G == 160 && color2.B == 112)
                    {
                        value = Color.FromArgb(243, 242, 231);
                        value2 = Color.FromArgb(159, 171, 128);
                    }
                    else if (color2.R == 178 && color2.G == 180 && color2.B == 191)
                    {
                        value = Color.FromArgb(238, 238, 244);
                        value2 = Color.FromArgb(162, 162, 181);
                    }
                    BRARORA.a(ref intPtr2);
                }
            }
            else
            {
                // num is passed by reference to both reads, so each result is converted before the
                // next read overwrites it.
                IntPtr intPtr3 = BRARORA.a(IntPtr.Zero, "DarkMode_Explorer::TREEVIEW");
                BRARORA.a(intPtr3, 1, 1, 3810, ref num);
                value = ColorTranslator.FromOle(num);
                BRARORA.a(intPtr3, 1, 1, 3811, ref num);
                value2 = ColorTranslator.FromOle(num);
                BRARORA.a(ref intPtr3);
            }
            Brush brush2 = new Drawing.LinearGradientBrush(au, value, value2, 90f);
            at.FillRectangle(brush2, au);
            brush2.Dispose();
            brush2 = null;
        }
        /// <summary>
        /// Returns a new brush the caller must dispose. It is null when at is true and the theme
        /// lacks the group-box element; at false always gives GrayText.
        /// </summary>
        public SolidBrush dez(bool at)
        {
            if (at)
            {
                VisualStyleElement element = VisualStyleElement.Button.GroupBox.Normal;
                if (this.SetElement(element))
                {
                    return new SolidBrush(this.renderer.GetColor(ColorProperty.TextColor));
                }
            }
            else
            {
                return new SolidBrush(SystemColors.GrayText);
            }
            return null;
        }
        /// <summary>
        /// au returns R. Otherwise it returns the group-box border hint color for the enabled or
        /// disabled state, or Color.Empty if the theme lacks that element.
        /// </summary>
        public Color dfa(bool at, bool au)
        {
            if (au)
            {
                return this.R;
            }
            VisualStyleElement element = VisualStyleElement.Button.GroupBox.Normal;
            if (!at)
            {
                element = VisualStyleElement.Button.GroupBox.Disabled;
            }
            if (this.SetElement(element))
            {
                return this.renderer.GetColor(ColorProperty.BorderColorHint);
            }
            return Color.Empty;
        }
        /// <summary>
        /// Solid A when B is empty, otherwise a vertical A-to-B gradient.
        /// </summary>
        public void b(Graphics at, Rectangle au)
        {
            Brush brush = null;
            if (this.B.IsEmpty)
            {
                brush = new SolidBrush(this.A);
            }
            else
            {
                brush = new Drawing.LinearGradientBrush(au, this.A, this.B, Drawing.LinearGradientMode.Vertical);
            }
            if (brush != null)
            {
                at.FillRectangle(brush, au);
                brush.Dispose();
                brush = null;
            }
        }
        /// <summary>
        /// Returns a brush the caller owns; with D empty it is solid C. Otherwise it is a
        /// horizontal C-to-D gradient, reversed when au, whose blend jumps at 12 pixels and
        /// finishes at 24 pixels from the start edge; the rest stays at D. For example, width 120
        /// gives positions 0, 0.1, 0.1, 0.2, 1.
        /// </summary>
        public Brush a(Rectangle at, bool au)
        {
            if (this.D.IsEmpty)
            {
                return new SolidBrush(this.C);
            }
            Drawing.LinearGradientBrush linearGradientBrush;
            if (!au)
            {
                linearGradientBrush = new Drawing.LinearGradientBrush(at, this.C, this.D, Drawing.LinearGradientMode.Horizontal);
            }
            else
            {
                linearGradientBrush = new Drawing.LinearGradientBrush(at, this.D, this.C, Drawing.LinearGradientMode.Horizontal);
            }
            Drawing.Blend blend = new Drawing.Blend(5);
            float num = 12f / (float)at.Width;
            float num2 = 24f / (float)at.Width;
            // num2 is capped at 1 for rectangles under 24 pixels wide.
            if (num2 > 1f)
            {
                num2 = 1f;
            }
            Drawing.Blend blend2 = blend;
            float[] positions = new float[]
			{
				0f,
				num,
				num,
				num2,
				1f
			};
            blend2.Positions = positions;
            Drawing.Blend blend3 = blend;
            float[] factors;
            // Past the step, HomeStead factors reach 0.7 of the end color, against 0.2 for other
            // schemes.
            if (VisualStyleInformation.ColorScheme != "HomeStead")
            {
                factors = new float[]
				{
					0f,
					0.2f,
					0.21f,
					1f,
					1f
				};
            }
            else
            {
                factors = new float[]
				{
					0f,
					0.7f,
					0.71f,
					1f,
					1f
				};
            }
            blend3.Factors = factors;
            linearGradientBrush.Blend = blend;
            return linearGradientBrush;
        }
        /// <summary>
        /// Same construction with E and F, measured on a rectangle one pixel narrower, with steps
        /// at 13 and 25 pixels. For example, width 131 becomes 130, giving positions 0.1 and about
        /// 0.192. The caller owns the returned brush.
        /// </summary>
        public Brush a(Rectangle at)
        {
            at.Width--;
            Drawing.LinearGradientBrush linearGradientBrush = new Drawing.LinearGradientBrush(at, this.E, this.F, Drawing.LinearGradientMode.Horizontal);
            Drawing.Blend blend = new Drawing.Blend(5);
            float num = 13f / (float)at.Width;
            float num2 = 25f / (float)at.Width;
            if (num2 > 1f)
            {
                num2 = 1f;
            }
            Drawing.Blend blend2 = blend;
            float[] positions = new float[]
			{
				0f,
				num,
				num,
				num2,
				1f
			};
            blend2.Positions = positions;
            Drawing.Blend blend3 = blend;
            float[] factors;
            if (VisualStyleInformation.ColorScheme != "HomeStead")
            {
                factors = new float[]
				{
					0f,
					0.5f,
					0.51f,
					1f,
					1f
				};
            }
            else
            {
                factors = new float[]
				{
					0f,
					0.7f,
					0.71f,
					1f,
					1f
				};
            }
            blend3.Factors = factors;
            linearGradientBrush.Blend = blend;
            return linearGradientBrush;
        }
        /// <summary>
        /// Office 2010 checked look: b sends aw false with ax true straight to
        /// DrawConfigButtonChecked, so this needs an Office 2010 instance.
        /// </summary>
        public void c(Graphics at, Rectangle au)
        {
            this.b(at, au, Color.Empty, false, true, true, true);
        }
        /// <summary>
        /// Vertical n-to-o gradient; an empty rectangle paints nothing.
        /// </summary>
        public void d(Graphics at, Rectangle au)
        {
            if (au.Width > 0 && au.Height > 0)
            {
                Brush brush = new Drawing.LinearGradientBrush(au, this.n, this.o, Drawing.LinearGradientMode.Vertical);
                if (brush != null)
                {
                    at.FillRectangle(brush, au);
                    brush.Dispose();
                    brush = null;
                }
            }
        }
        /// <summary>
        /// Color counterpart of a(bool, bool): K, L or J by the same flag rule.
        /// </summary>
        public Color b(bool at, bool au)
        {
            if (at && au)
            {
                return this.K;
            }
            if (au)
            {
                return this.L;
            }
            return this.J;
        }
        /// <summary>
        /// Returns a new brush or null. at false with either flag gives a solid A. Otherwise au and
        /// av together give I, au alone H, av alone G, and neither gives null.
        /// </summary>
        public Brush a(bool at, bool au, bool av)
        {
            if (!at && (av || au))
            {
                return new SolidBrush(this.A);
            }
            Brush brush = null;
            if (au)
            {
                if (av)
                {
                    brush = new SolidBrush(this.I);
                }
                else
                {
                    brush = new SolidBrush(this.H);
                }
            }
            else if (av)
            {
                brush = new SolidBrush(this.G);
            }
            return brush;
        }
        public void a(Graphics at, Rectangle au, JNSCA av)
        {
            au.Inflate(1, 1);
            Pen pen = null;
            if (((JNSBZ)av).b())
            {
                Brush brush = this.a(((JNSBZ)av).b(), true, ((JNSBZ)av).c());
                if (brush != null)
                {
                    at.FillRectangle(brush, au);
                    brush.Dispose();
                    brush = null;
                }
                pen = new Pen(this.bry);
            }
            else
            {
                pen = new Pen(JNSCB.a(SystemColors.ControlDark, SystemColors.Window, 0.9f));
            }
            JNSCB.a(at, pen, au);
            pen.Dispose();
            pen = null;
        }
        /// <summary>
        /// Gripper band with four dots. The dot row is 17 pixels wide (four 2-pixel dots 5 pixels
        /// apart) and centered. For example, bounds 40 wide become 38 after the one-pixel
        /// horizontal inset, so the dots start 10 pixels in.
        /// </summary>
        internal void a(Graphics at, JNSBZ au)
        {
            int num = 17;
            Rectangle azp = au.Bounds;
            azp = Rectangle.Inflate(azp, -1, 0);
            int num2 = azp.X + (azp.Width - num) / 2;
            int num3 = azp.Y + (azp.Height - 2) / 2;
            // When c() or d() is set, both collapse into the first state flag of the Office 2007
            // painter, drawn with a border; otherwise the band is painted from M, N and O.
            if (au.c() || au.d())
            {
                this.a(at, azp, Color.Empty, au.c() || au.d(), false, true, true);
            }
            else
            {
                Color m = Color.Empty;
                Color n = Color.Empty;
                Color o = Color.Empty;
                m = this.M;
                n = this.N;
                o = this.O;
                using (Brush brush = new SolidBrush(m))
                {
                    Rectangle rect = new Rectangle(azp.X, azp.Y, azp.Width, 3);
                    at.FillRectangle(brush, rect);
                }
                // The gradient runs from N at alpha 153 to opaque N.
                Rectangle rect2 = new Rectangle(azp.X, azp.Y + 3, azp.Width, azp.Height - 4);
                using (Brush brush2 = new Drawing.LinearGradientBrush(rect2, Color.FromArgb(153, n), n, Drawing.LinearGradientMode.Vertical))
                {
                    at.FillRectangle(brush2, rect2);
                }
                using (Pen pen = new Pen(o))
                {
                    at.DrawLine(pen, azp.X + 1, azp.Bottom - 1, azp.Right - 2, azp.Bottom - 1);
                }
            }
            // Each dot is a Q square drawn one pixel down and right, under a P square.
            for (int i = 0; i < 4; i++)
            {
                using (Brush brush3 = new SolidBrush(this.Q))
                {
                    at.FillRectangle(brush3, new Rectangle(num2 + 1, num3 + 1, 2, 2));
                }
                using (Brush brush4 = new SolidBrush(this.P))
                {
                    at.FillRectangle(brush4, new Rectangle(num2, num3, 2, 2));
                }
                num2 += 5;
            }
        }
        /// <summary>
        /// Gripper on a filled button. The background comes from a(true, d(), c()), or a solid M
        /// when that returns null. A state border follows, and the rectangle returned by its helper
        /// becomes the area for the dots.
        /// </summary>
        public void b(Graphics at, JNSBZ au)
        {
            Rectangle azp = au.Bounds;
            azp.Inflate(-1, -1);
            Brush brush = this.a(true, au.d(), au.c());
            if (brush == null)
            {
                brush = new SolidBrush(this.M);
            }
            if (brush != null)
            {
                at.FillRectangle(brush, azp);
                brush.Dispose();
                brush = null;
            }
            // The border is drawn only when d() or c() is set.
            if (au.d() || au.c())
            {
                using (Pen pen = this.a(au.c(), au.d()))
                {
                    azp = JNSCB.a(at, pen, azp);
                }
            }
            // The dots span half the width, centered and 4 pixels apart. For example, width 40
            // gives i = 20, 16, 12, 8, 4: five dots starting 10 pixels in.
            int num = azp.Left + (azp.Width - azp.Width / 2) / 2;
            Brush brush2 = new SolidBrush(this.P);
            Brush brush3 = new SolidBrush(this.Q);
            // brush2 and brush3 are disposed after the loop.
            for (int i = azp.Width / 2; i >= 4; i -= 4)
            {
                Rectangle rectangle = new Rectangle(num, azp.Top + 2, 2, 2);
                at.FillRectangle(brush2, rectangle);
                rectangle.Offset(1, 1);
                at.FillRectangle(brush3, rectangle);
                num += 4;
            }
            brush2.Dispose();
            brush2 = null;
            brush3.Dispose();
        }
        /// <summary>
        /// Command-band background. For styles other than Office 2007 the gradient brush is built
        /// on a rectangle one pixel larger on each side than the fill. Without aw the rectangle is
        /// simply filled; with aw a rounded polygon is filled and outlined.
        /// </summary>
        private void DrawBandBackground(Graphics at, Rectangle au, bool av, bool aw, VisualStyle ax)
        {
            if (au.Width <= 0 || au.Height <= 0)
            {
                return;
            }
            Drawing.LinearGradientMode linearGradientMode = Drawing.LinearGradientMode.Vertical;
            if (!av)
            {
                linearGradientMode = Drawing.LinearGradientMode.Horizontal;
            }
            Drawing.LinearGradientBrush linearGradientBrush;
            if (ax != VisualStyle.Office2007)
            {
                // The inflate is undone right after the brush is built, so only the brush uses the
                // larger rectangle.
                au.Inflate(1, 1);
                linearGradientBrush = new Drawing.LinearGradientBrush(au, this.t, this.u, linearGradientMode);
                au.Inflate(-1, -1);
            }
            else
            {
                linearGradientBrush = new Drawing.LinearGradientBrush(au, this.t, this.u, linearGradientMode);
            }
            // Office 2010 blend: 65% of u at 40%, full u at 95%, flat from there to the end.
            if (ax == VisualStyle.Office2010)
            {
                Drawing.Blend blend = new Drawing.Blend(4);
                blend.Positions = new float[]
				{
					0f,
					0.4f,
					0.95f,
					1f
				};
                blend.Factors = new float[]
				{
					0f,
					0.65f,
					1f,
					1f
				};
                linearGradientBrush.Blend = blend;
            }
            else if (ax == VisualStyle.Office2003 || ax == VisualStyle.VS2005)
            {
                Drawing.Blend blend2 = null;
                if (av)
                {
                    // The blend from JNSCB is sized by the band's thickness. Its Factors are
                    // replaced below, so it must have five positions to match these five factors.
                    blend2 = JNSCB.a(au.Height);
                }
                else
                {
                    blend2 = JNSCB.a(au.Width);
                }
                if (VisualStyleInformation.ColorScheme != "HomeStead")
                {
                    blend2.Factors = new float[]
					{
						0f,
						0.17f,
						0.19f,
						1f,
						1f
					};
                }
                else
                {
                    blend2.Factors = new float[]
					{
						0f,
						0.6f,
						0.6f,
						1f,
						1f
					};
                }
                linearGradientBrush.Blend = blend2;
            }
            // Without aw the band is a plain fill and every object is disposed here.
            if (!aw)
            {
                at.FillRectangle(linearGradientBrush, au);
                linearGradientBrush.Dispose();
                linearGradientBrush = null;
                return;
            }
            // VS2010 outlines the polygon with the x pen. Other styles outline with the gradient
            // itself and add an x-colored line below horizontal bands or to the right of vertical
            // ones.
            Pen pen = new Pen(this.x);
            Pen pen2 = null;
            if (ax == VisualStyle.VS2010)
            {
                pen2 = pen;
            }
            else
            {
                pen2 = new Pen(linearGradientBrush);
            }
            Drawing.SmoothingMode smoothingMode = at.SmoothingMode;
            Drawing.GraphicsPath graphicsPath = new Drawing.GraphicsPath();
            Point[] array = new Point[8];
            graphicsPath.StartFigure();
            if (av)
            {
                // Horizontal band: one pixel comes off the top, and for styles other than VS2010
                // one more off the bottom to make room for the x line drawn at au.Bottom.
                au.Y++;
                au.Height--;
                if (ax != VisualStyle.VS2010)
                {
                    au.Height--;
                }
                // Eight points make an octagon with 2-pixel corner cuts.
                array[0] = new Point(au.Left, au.Top + 2);
                array[1] = new Point(au.Left + 2, au.Top);
                array[2] = new Point(au.Right - 4, au.Top);
                array[3] = new Point(au.Right - 2, au.Top + 2);
                array[4] = new Point(au.Right - 2, au.Bottom - 2);
                array[5] = new Point(au.Right - 4, au.Bottom - 1);
                array[6] = new Point(au.Left + 2, au.Bottom - 1);
                array[7] = new Point(au.Left, au.Bottom - 3);
            }
            else
            {
                // Vertical band: one pixel comes off each side, and the extra x line is drawn at
                // au.Right.
                au.X++;
                au.Width -= 2;
                array[0] = new Point(au.Left + 2, au.Top);
                array[1] = new Point(au.Left, au.Top + 2);
                array[2] = new Point(au.Left, au.Bottom - 4);
                array[3] = new Point(au.X + 2, au.Bottom - 2);
                array[4] = new Point(au.Right - 2, au.Bottom - 2);
                array[5] = new Point(au.Right - 1, au.Bottom - 4);
                array[6] = new Point(au.Right - 1, au.Top + 2);
                array[7] = new Point(au.Right - 3, au.Top);
            }
            graphicsPath.AddPolygon(array);
            graphicsPath.CloseAllFigures();
            // Antialiasing is on only for the polygon; the caller's mode is restored afterwards.
            at.SmoothingMode = Drawing.SmoothingMode.AntiAlias;
            at.FillPath(linearGradientBrush, graphicsPath);
            at.DrawPath(pen2, graphicsPath);
            if (ax != VisualStyle.VS2010)
            {
                if (av)
                {
                    at.DrawLine(pen, au.X + 2, au.Bottom, au.Right - 4, au.Bottom);
                }
                else
                {
                    at.DrawLine(pen, au.Right, au.Y + 2, au.Right, au.Bottom - 4);
                }
            }
            at.SmoothingMode = smoothingMode;
            graphicsPath.Dispose();
            graphicsPath = null;
            pen2.Dispose();
            pen2 = null;
            linearGradientBrush.Dispose();
            linearGradientBrush = null;
            pen.Dispose();
            pen = null;
        }
        /// <summary>
        /// With ax, paints one band per CommandItemGroup in ay, stacked downward from au's top,
        /// each as tall as that group's b value. Otherwise one band fills au. Every element of ay
        /// must be a CommandItemGroup or the foreach cast throws.
        /// </summary>
        public void a(Graphics at, Rectangle au, bool av, bool aw, bool ax, System.Collections.ArrayList ay, VisualStyle az)
        {
            if (ax)
            {
                Rectangle rectangle = au;
                foreach (Janus.Windows.UI.CommandBars.CommandItemGroup current in ay)
                {
                    rectangle.Height = current.b;
                    this.DrawBandBackground(at, rectangle, av, aw, az);
                    rectangle.Y += current.b;
                }
            }
            else
            {
                this.DrawBandBackground(at, au, av, aw, az);
            }
        }
        /// <summary>
        /// Draws and fills a polygon with a rounded far side and a near side notched inward 2
        /// pixels. ax chooses the vertical form (rounded on the right) with a vertical gradient;
        /// otherwise the horizontal form (rounded at the bottom) with a horizontal one. The brush
        /// rectangle is grown 2 pixels along that axis.
        /// </summary>
        public void a(Graphics at, Rectangle au, bool av, bool aw, bool ax, VisualStyle ay)
        {
            if (au.Width <= 0 || au.Height <= 0)
            {
                return;
            }
            Drawing.GraphicsPath graphicsPath = new Drawing.GraphicsPath();
            Drawing.LinearGradientMode linearGradientMode = Drawing.LinearGradientMode.Vertical;
            graphicsPath.StartFigure();
            if (ax)
            {
                au.Y++;
                graphicsPath.AddPolygon(new Point[]
				{
					new Point(au.X, au.Top),
					new Point(au.Right - 3, au.Top),
					new Point(au.Right - 1, au.Top + 2),
					new Point(au.Right - 1, au.Bottom - 3),
					new Point(au.Right - 3, au.Bottom - 1),
					new Point(au.X, au.Bottom - 1),
					new Point(au.X + 2, au.Bottom - 2),
					new Point(au.X + 2, au.Top + 1)
				});
                graphicsPath.CloseAllFigures();
                au.Height += 2;
            }
            else
            {
                au.X++;
                graphicsPath.AddPolygon(new Point[]
				{
					new Point(au.X, au.Top),
					new Point(au.X, au.Bottom - 3),
					new Point(au.X + 2, au.Bottom - 1),
					new Point(au.Right - 3, au.Bottom - 1),
					new Point(au.Right - 1, au.Bottom - 3),
					new Point(au.Right, au.Top),
					new Point(au.Right - 2, au.Top + 2),
					new Point(au.X + 1, au.Top + 2)
				});
                au.Width += 2;
                linearGradientMode = Drawing.LinearGradientMode.Horizontal;
            }
            graphicsPath.CloseAllFigures();
            Drawing.LinearGradientBrush linearGradientBrush = null;
            if (av && aw)
            {
                linearGradientBrush = new Drawing.LinearGradientBrush(au, this.bsd, this.bse, linearGradientMode);
            }
            else if (av)
            {
                linearGradientBrush = new Drawing.LinearGradientBrush(au, this.bsb, this.bsc, linearGradientMode);
            }
            else if (aw)
            {
                // For VS2010, aw alone reuses the both-flags colors bsd/bse.
                if (ay == VisualStyle.VS2010)
                {
                    linearGradientBrush = new Drawing.LinearGradientBrush(au, this.bsd, this.bse, linearGradientMode);
                }
                else
                {
                    linearGradientBrush = new Drawing.LinearGradientBrush(au, this.brz, this.bsa, linearGradientMode);
                }
            }
            else
            {
                linearGradientBrush = new Drawing.LinearGradientBrush(au, this.y, this.z, linearGradientMode);
            }
            Drawing.SmoothingMode smoothingMode = at.SmoothingMode;
            at.SmoothingMode = Drawing.SmoothingMode.AntiAlias;
            // The outline uses a pen made from the same gradient and is drawn before the fill, so
            // the antialiased edge takes the gradient colors.
            Pen pen = new Pen(linearGradientBrush);
            at.DrawPath(pen, graphicsPath);
            at.FillPath(linearGradientBrush, graphicsPath);
            at.SmoothingMode = smoothingMode;
            graphicsPath.Dispose();
            graphicsPath = null;
            linearGradientBrush.Dispose();
            linearGradientBrush = null;
            pen.Dispose();
            pen = null;
        }
        /// <summary>
        /// Header with two one-pixel lines (aj, then ak) along the top and an af-to-ah gradient
        /// over the rest, using the same blend as the Office 2010 band background.
        /// </summary>
        public void e(Graphics at, Rectangle au)
        {
            using (Pen pen = new Pen(this.aj))
            {
                at.DrawLine(pen, au.X, au.Y, au.Right - 1, au.Y);
            }
            using (Pen pen2 = new Pen(this.ak))
            {
                at.DrawLine(pen2, au.X, au.Y + 1, au.Right - 1, au.Y + 1);
            }
            au.Y += 2;
            au.Height -= 2;
            Rectangle rect = au;
            Drawing.LinearGradientBrush linearGradientBrush = new Drawing.LinearGradientBrush(rect, this.af, this.ah, Drawing.LinearGradientMode.Vertical);
            Drawing.Blend blend = new Drawing.Blend(4);
            blend.Positions = new float[]
			{
				0f,
				0.4f,
				0.95f,
				1f
			};
            blend.Factors = new float[]
			{
				0f,
				0.65f,
				1f,
				1f
			};
            linearGradientBrush.Blend = blend;
            at.FillRectangle(linearGradientBrush, au);
            linearGradientBrush.Dispose();
        }
        /// <summary>
        /// Header with one aj line along the top, then af to ag over the next 40% and ah to ai down
        /// to au.Bottom. For example, height 25 gives num 10, an upper band from Y+1 to Y+11 and a
        /// lower band of 14 rows. If either band is empty, only the line is drawn.
        /// </summary>
        public void f(Graphics at, Rectangle au)
        {
            using (Pen pen = new Pen(this.aj))
            {
                at.DrawLine(pen, au.X, au.Y, au.Right - 1, au.Y);
            }
            int num = (int)((float)au.Height * 0.4f);
            Rectangle rect = new Rectangle(au.X, au.Y + 1, au.Width, num);
            // rect2's height runs from rect.Bottom to au.Bottom, both absolute coordinates.
            Rectangle rect2 = new Rectangle(au.X, rect.Bottom, au.Width, au.Bottom - rect.Bottom);
            if (rect.Height <= 0 || rect.Width <= 0)
            {
                return;
            }
            if (rect2.Height <= 0 || rect.Width <= 0)
            {
                return;
            }
            using (Brush brush = new Drawing.LinearGradientBrush(rect, this.af, this.ag, Drawing.LinearGradientMode.Vertical))
            {
                at.FillRectangle(brush, rect);
            }
            using (Brush brush2 = new Drawing.LinearGradientBrush(rect2, this.ah, this.ai, Drawing.LinearGradientMode.Vertical))
            {
                at.FillRectangle(brush2, rect2);
            }
        }
        /// <summary>
        /// Solid fill with bru.
        /// </summary>
        public void g(Graphics at, Rectangle au)
        {
            using (Brush brush = new SolidBrush(this.bru))
            {
                at.FillRectangle(brush, au);
            }
        }
        /// <summary>
        /// Palette mode paints a vertical s-to-r gradient. Theme mode paints the control color with
        /// five shaded lines along the top and five along the bottom, using one color set under
        /// NormalColor and another for any other scheme name.
        /// </summary>
        public void h(Graphics at, Rectangle au)
        {
            if (!this.bsf)
            {
                if (au.Width > 0 && au.Height > 0)
                {
                    Drawing.LinearGradientBrush linearGradientBrush = new Drawing.LinearGradientBrush(au, this.s, this.r, Drawing.LinearGradientMode.Vertical);
                    at.FillRectangle(linearGradientBrush, au);
                    linearGradientBrush.Dispose();
                }
                return;
            }
            // From here on bsf is true: the control color fills the area and the shaded lines are
            // drawn over it.
            at.FillRectangle(SystemBrushes.Control, au);
            bool flag = VisualStyleInformation.ColorScheme == "NormalColor";
            Color color;
            if (!flag)
            {
                color = Color.FromArgb(149, 147, 133);
            }
            else
            {
                color = Color.FromArgb(138, 139, 143);
            }
            Pen pen = new Pen(color);
            at.DrawLine(pen, au.X, au.Y, au.Right, au.Y);
            pen.Dispose();
            pen = null;
            if (!flag)
            {
                color = Color.FromArgb(192, 193, 188);
            }
            else
            {
                color = Color.FromArgb(181, 182, 186);
            }
            pen = new Pen(color);
            at.DrawLine(pen, au.X, au.Y + 1, au.Right, au.Y + 1);
            pen.Dispose();
            pen = null;
            if (!flag)
            {
                color = Color.FromArgb(216, 215, 205);
            }
            else
            {
                color = Color.FromArgb(203, 204, 208);
            }
            pen = new Pen(color);
            at.DrawLine(pen, au.X, au.Y + 2, au.Right, au.Y + 2);
            pen.Dispose();
            pen = null;
            if (!flag)
            {
                color = Color.FromArgb(232, 229, 212);
            }
            else
            {
                color = Color.FromArgb(219, 220, 225);
            }
            pen = new Pen(color);
            at.DrawLine(pen, au.X, au.Y + 3, au.Right, au.Y + 3);
            pen.Dispose();
            pen = null;
            if (!flag)
            {
                color = Color.FromArgb(238, 235, 217);
            }
            else
            {
                color = Color.FromArgb(224, 225, 230);
            }
            pen = new Pen(color);
            at.DrawLine(pen, au.X, au.Y + 4, au.Right, au.Y + 4);
            pen.Dispose();
            pen = null;
            if (!flag)
            {
                color = Color.FromArgb(234, 230, 211);
            }
            else
            {
                color = Color.FromArgb(216, 217, 223);
            }
            pen = new Pen(color);
            at.DrawLine(pen, au.X, au.Bottom - 6, au.Right, au.Bottom - 6);
            pen.Dispose();
            pen = null;
            if (!flag)
            {
                color = Color.FromArgb(231, 228, 209);
            }
            else
            {
                color = Color.FromArgb(212, 213, 219);
            }
            pen = new Pen(color);
            at.DrawLine(pen, au.X, au.Bottom - 5, au.Right, au.Bottom - 5);
            pen.Dispose();
            pen = null;
            if (!flag)
            {
                color = Color.FromArgb(227, 225, 205);
            }
            else
            {
                color = Color.FromArgb(206, 207, 213);
            }
            pen = new Pen(color);
            at.DrawLine(pen, au.X, au.Bottom - 4, au.Right, au.Bottom - 4);
            pen.Dispose();
            pen = null;
            if (!flag)
            {
                color = Color.FromArgb(221, 219, 199);
            }
            else
            {
                color = Color.FromArgb(211, 211, 216);
            }
            pen = new Pen(color);
            at.DrawLine(pen, au.X, au.Bottom - 3, au.Right, au.Bottom - 3);
            pen.Dispose();
            pen = null;
            if (!flag)
            {
                color = Color.FromArgb(217, 214, 192);
            }
            else
            {
                color = Color.FromArgb(200, 201, 208);
            }
            pen = new Pen(color);
            at.DrawLine(pen, au.X, au.Bottom - 2, au.Right, au.Bottom - 2);
            pen.Dispose();
            pen = null;
            if (!flag)
            {
                color = Color.FromArgb(223, 220, 202);
            }
            else
            {
                color = Color.FromArgb(209, 210, 215);
            }
            pen = new Pen(color);
            at.DrawLine(pen, au.X, au.Bottom - 1, au.Right, au.Bottom - 1);
            pen.Dispose();
            pen = null;
        }
        /// <summary>
        /// Dock-area background; av is the band the gradient is measured on, and an empty av paints
        /// nothing. Palette mode fills by dock side: Left gets r, Right gets s, other values
        /// nothing. Theme mode under Office2007 fills r.
        /// </summary>
        public void a(Graphics at, Rectangle au, Rectangle av, bool aw, System.Windows.Forms.DockStyle ax, VisualStyle ay)
        {
            if (av.Width <= 0 || av.Height <= 0)
            {
                return;
            }
            Drawing.LinearGradientBrush linearGradientBrush = null;
            if (!this.bsf)
            {
                SolidBrush solidBrush = null;
                switch (ax)
                {
                    case System.Windows.Forms.DockStyle.Top:
                    case System.Windows.Forms.DockStyle.Bottom:
                        solidBrush = new SolidBrush(this.s);
                        at.FillRectangle(solidBrush, au);
                        // Top and Bottom get an s fill, then an r-to-s gradient over av widened to
                        // 700 pixels from its left edge, whatever its width was.
                        av.Width = 700;
                        linearGradientBrush = new Drawing.LinearGradientBrush(av, this.r, this.s, Drawing.LinearGradientMode.Horizontal);
                        at.FillRectangle(linearGradientBrush, av);
                        break;
                    case System.Windows.Forms.DockStyle.Left:
                        solidBrush = new SolidBrush(this.r);
                        at.FillRectangle(solidBrush, au);
                        break;
                    case System.Windows.Forms.DockStyle.Right:
                        solidBrush = new SolidBrush(this.s);
                        at.FillRectangle(solidBrush, au);
                        break;
                }
                if (solidBrush != null)
                {
                    solidBrush.Dispose();
                    solidBrush = null;
                }
            }
            else if (ay == VisualStyle.Office2007)
            {
                using (SolidBrush solidBrush2 = new SolidBrush(this.r))
                {
                    at.FillRectangle(solidBrush2, au);
                }
            }
            else
            {
                // av takes au's vertical extent so the gradient is measured along the same rows it
                // paints.
                av.Height = au.Height;
                av.Y = au.Y;
                if (VisualStyleInformation.ColorScheme == "NormalColor")
                {
                    // The brush is measured on av but fills all of au; beyond av's width the
                    // gradient repeats, since the brush's default wrap mode tiles.
                    linearGradientBrush = new Drawing.LinearGradientBrush(av, this.r, this.s, Drawing.LinearGradientMode.Horizontal);
                    at.FillRectangle(linearGradientBrush, au);
                }
                else
                {
                    // Scheme names other than NormalColor get a diagonal blended gradient plus
                    // three edge lines.
                    Drawing.LinearGradientBrush linearGradientBrush2 = new Drawing.LinearGradientBrush(av, this.r, this.s, Drawing.LinearGradientMode.ForwardDiagonal);
                    Drawing.Blend blend = new Drawing.Blend(4);
                    blend.Positions = new float[]
					{
						0f,
						0.33f,
						0.66f,
						1f
					};
                    blend.Factors = new float[]
					{
						0f,
						0.5f,
						0.75f,
						1f
					};
                    linearGradientBrush2.Blend = blend;
                    at.FillRectangle(linearGradientBrush2, au);
                    linearGradientBrush2.Dispose();
                    linearGradientBrush2 = null;
                    // aw puts the lines along a horizontal edge: the bottom when docked Top,
                    // otherwise the top. Without aw they run along the right edge when docked Left
                    // and along the left edge otherwise.
                    if (aw)
                    {
                        if (ax == System.Windows.Forms.DockStyle.Top)
                        {
                            au.Y = au.Bottom - 3;
                        }
                        Pen pen = new Pen(Color.FromArgb(233, 232, 221));
                        at.DrawLine(pen, au.X, au.Y, au.Right - 1, au.Y);
                        pen.Dispose();
                        pen = null;
                        au.Y++;
                        pen = new Pen(Color.FromArgb(224, 223, 208));
                        at.DrawLine(pen, au.X, au.Y, au.Right - 1, au.Y);
                        pen.Dispose();
                        pen = null;
                        au.Y++;
                        pen = new Pen(Color.FromArgb(205, 202, 187));
                        at.DrawLine(pen, au.X, au.Y, au.Right - 1, au.Y);
                        pen.Dispose();
                        pen = null;
                    }
                    else
                    {
                        if (ax == System.Windows.Forms.DockStyle.Left)
                        {
                            au.X = au.Right - 3;
                        }
                        Pen pen2 = new Pen(Color.FromArgb(233, 232, 221));
                        at.DrawLine(pen2, au.X, au.Y, au.X, au.Bottom - 1);
                        pen2.Dispose();
                        pen2 = null;
                        au.X++;
                        pen2 = new Pen(Color.FromArgb(224, 223, 208));
                        at.DrawLine(pen2, au.X, au.Y, au.X, au.Bottom - 1);
                        pen2.Dispose();
                        pen2 = null;
                        au.X++;
                        pen2 = new Pen(Color.FromArgb(205, 202, 187));
                        at.DrawLine(pen2, au.X, au.Y, au.X, au.Bottom - 1);
                        pen2.Dispose();
                        pen2 = null;
                    }
                }
            }
            if (linearGradientBrush != null)
            {
                linearGradientBrush.Dispose();
                linearGradientBrush = null;
            }
        }
        /// <summary>
        /// Static checked toolbar-button drawing with a fresh renderer, HotChecked when av is set;
        /// nothing is drawn if the element is missing.
        /// </summary>
        public static void d(Graphics at, Rectangle au, bool av)
        {
            VisualStyleElement element;
            if (av)
            {
                element = VisualStyleElement.ToolBar.Button.HotChecked;
            }
            else
            {
                element = VisualStyleElement.ToolBar.Button.Checked;
            }
            if (VisualStyleRenderer.IsElementDefined(element))
            {
                VisualStyleRenderer visualStyleRenderer = new VisualStyleRenderer(element);
                visualStyleRenderer.DrawBackground(at, au);
            }
        }
        /// <summary>
        /// Trackbar thumb. State priority is disabled (ax false), pressed (ay and az), hot (either
        /// one), focused (ba), then normal. The state values come from the ThumbBottom elements and
        /// are combined with the chosen part in CreateElement.
        /// </summary>
        public void a(Graphics at, Rectangle au, System.Windows.Forms.Orientation av, System.Windows.Forms.TickStyle aw, bool ax, bool ay, bool az, bool ba)
        {
            int num = VisualStyleElement.TrackBar.ThumbBottom.Normal.State;
            if (!ax)
            {
                num = VisualStyleElement.TrackBar.ThumbBottom.Disabled.State;
            }
            else if (az && ay)
            {
                num = VisualStyleElement.TrackBar.ThumbBottom.Pressed.State;
            }
            else if (ay || az)
            {
                num = VisualStyleElement.TrackBar.ThumbBottom.Hot.State;
            }
            else if (ba)
            {
                num = VisualStyleElement.TrackBar.ThumbBottom.Focused.State;
            }
            // The part follows tick style and orientation; ticks on both sides give the plain
            // thumb, and an unlisted TickStyle leaves part 0.
            int part = 0;
            switch (aw)
            {
                case System.Windows.Forms.TickStyle.None:
                case System.Windows.Forms.TickStyle.BottomRight:
                    if (av == System.Windows.Forms.Orientation.Horizontal)
                    {
                        part = VisualStyleElement.TrackBar.ThumbBottom.Normal.Part;
                    }
                    else
                    {
                        part = VisualStyleElement.TrackBar.ThumbRight.Normal.Part;
                    }
                    break;
                case System.Windows.Forms.TickStyle.TopLeft:
                    if (av == System.Windows.Forms.Orientation.Horizontal)
                    {
                        part = VisualStyleElement.TrackBar.ThumbTop.Normal.Part;
                    }
                    else
                    {
                        part = VisualStyleElement.TrackBar.ThumbLeft.Normal.Part;
                    }
                    break;
                case System.Windows.Forms.TickStyle.Both:
                    if (av == System.Windows.Forms.Orientation.Horizontal)
                    {
                        part = VisualStyleElement.TrackBar.Thumb.Normal.Part;
                    }
                    else
                    {
                        part = VisualStyleElement.TrackBar.ThumbVertical.Normal.Part;
                    }
                    break;
            }
            // The element is built by class name, part and state, so any thumb shape can carry any
            // of the state values chosen above.
            VisualStyleElement element = VisualStyleElement.CreateElement("Trackbar", part, num);
            if (this.SetElement(element))
            {
                this.renderer.DrawBackground(at, au);
            }
        }
        /// <summary>
        /// Draws the track in av (horizontal or vertical), then the thumb in aw through the
        /// previous method.
        /// </summary>
        public void a(Graphics at, Rectangle au, Rectangle av, Rectangle aw, System.Windows.Forms.Orientation ax, System.Windows.Forms.TickStyle ay, bool az, bool ba, bool bb, bool bc)
        {
            if (ax == System.Windows.Forms.Orientation.Horizontal)
            {
                VisualStyleElement element = VisualStyleElement.TrackBar.Track.Normal;
                if (this.SetElement(element))
                {
                    this.renderer.DrawBackground(at, av);
                }
            }
            else
            {
                VisualStyleElement element2 = VisualStyleElement.TrackBar.TrackVertical.Normal;
                if (this.SetElement(element2))
                {
                    this.renderer.DrawBackground(at, av);
                }
            }
            this.a(at, aw, ax, ay, az, ba, bb, bc);
        }
        /// <summary>
        /// Progress bar; a negative av paints nothing, and av is a percentage of the inner width
        /// that isn't capped at 100. For example, au 100 wide gives a bar 96 wide and an inner area
        /// of 90, widened to 91, so av 50 gives a 45-pixel chunk.
        /// </summary>
        public void a(Graphics at, Rectangle au, int av)
        {
            if (av < 0)
            {
                return;
            }
            au.Inflate(-2, -2);
            Rectangle rectangle = au;
            rectangle.Inflate(-3, -3);
            rectangle.Width++;
            // Integer arithmetic: the width is multiplied before dividing, so rounding only
            // truncates at the end.
            rectangle.Width = rectangle.Width * av / 100;
            VisualStyleElement element = VisualStyleElement.ProgressBar.Bar.Normal;
            if (this.SetElement(element))
            {
                this.renderer.DrawBackground(at, au);
            }
            element = VisualStyleElement.ProgressBar.Chunk.Normal;
            if (this.SetElement(element))
            {
                this.renderer.DrawBackground(at, rectangle);
            }
        }
        /// <summary>
        /// Six-dot sizing grip in a triangle, 4 pixels apart: three dots on the bottom row, two on
        /// the row above and one at the top right. Each dot is a 2×2 dark square, a 2×2 light
        /// square offset by one pixel, and a one-pixel mid-tone square at that offset.
        /// </summary>
        private void DrawStandardSizingGrip(Graphics at, Rectangle au)
        {
            Brush brush = null;
            Brush brush2 = null;
            Brush brush3 = null;
            brush = new SolidBrush(Color.FromArgb(40, 50, 71));
            brush2 = new SolidBrush(Color.FromArgb(249, 249, 251));
            brush3 = new SolidBrush(Color.FromArgb(97, 116, 142));
            Rectangle rectangle = au;
            rectangle.Width -= 4;
            for (int i = 0; i < 3; i++)
            {
                Rectangle rect = new Rectangle(rectangle.Right, rectangle.Bottom - 4, 2, 2);
                at.FillRectangle(brush, rect);
                rect.Offset(1, 1);
                at.FillRectangle(brush2, rect);
                rect.Size = new Size(1, 1);
                at.FillRectangle(brush3, rect);
                rectangle.Width -= 4;
            }
            rectangle.Width = au.Width - 4;
            rectangle.Height -= 4;
            for (int j = 0; j < 2; j++)
            {
                Rectangle rect2 = new Rectangle(rectangle.Right, rectangle.Bottom - 4, 2, 2);
                at.FillRectangle(brush, rect2);
                rect2.Offset(1, 1);
                at.FillRectangle(brush2, rect2);
                rect2.Size = new Size(1, 1);
                at.FillRectangle(brush3, rect2);
                rectangle.Width -= 4;
            }
            rectangle.Width = au.Width - 4;
            Rectangle rect3 = new Rectangle(rectangle.Right, rectangle.Bottom - 8, 2, 2);
            at.FillRectangle(brush, rect3);
            rect3.Offset(1, 1);
            at.FillRectangle(brush2, rect3);
            rect3.Size = new Size(1, 1);
            at.FillRectangle(brush3, rect3);
            brush.Dispose();
            brush = null;
            brush2.Dispose();
            brush2 = null;
            brush3.Dispose();
            brush3 = null;
        }
        /// <summary>
        /// Office 2010 grip: the same six-dot triangle, placed 3 pixels from the edge, with a P
        /// square drawn one pixel up and left over each Q square.
        /// </summary>
        private void DrawOffice2010SizingGrip(Graphics at, Rectangle au)
        {
            Brush brush = new SolidBrush(this.P);
            Brush brush2 = new SolidBrush(this.Q);
            Rectangle rectangle = au;
            rectangle.Width -= 3;
            for (int i = 0; i < 3; i++)
            {
                Rectangle rect = new Rectangle(rectangle.Right, rectangle.Bottom - 3, 2, 2);
                at.FillRectangle(brush2, rect);
                rect.Offset(-1, -1);
                at.FillRectangle(brush, rect);
                rectangle.Width -= 4;
            }
            rectangle.Width = au.Width - 3;
            rectangle.Height -= 4;
            for (int j = 0; j < 2; j++)
            {
                Rectangle rect2 = new Rectangle(rectangle.Right, rectangle.Bottom - 3, 2, 2);
                at.FillRectangle(brush2, rect2);
                rect2.Offset(-1, -1);
                at.FillRectangle(brush, rect2);
                rectangle.Width -= 4;
            }
            rectangle.Width = au.Width - 3;
            Rectangle rect3 = new Rectangle(rectangle.Right, rectangle.Bottom - 7, 2, 2);
            at.FillRectangle(brush2, rect3);
            rect3.Offset(-1, -1);
            at.FillRectangle(brush, rect3);
            brush.Dispose();
            brush = null;
            brush2.Dispose();
            brush2 = null;
        }
        /// <summary>
        /// VS2010 grip: ten dots in rows of 4, 3, 2 and 1, spaced 3 pixels apart. Each dot is
        /// filled with a diagonal white-to-color gradient built on a rectangle one pixel taller at
        /// top and bottom.
        /// </summary>
        private void DrawVS2010SizingGrip(Graphics at, Rectangle au)
        {
            Color color = Color.FromArgb(255, 255, 255);
            Color color2 = Color.FromArgb(90, 115, 155);
            Rectangle rectangle = au;
            rectangle.Width -= 4;
            for (int i = 0; i < 4; i++)
            {
                Rectangle rect = new Rectangle(rectangle.Right, rectangle.Bottom - 4, 2, 2);
                using (Brush brush = new Drawing.LinearGradientBrush(Rectangle.Inflate(rect, 0, 1), color, color2, Drawing.LinearGradientMode.ForwardDiagonal))
                {
                    at.FillRectangle(brush, rect);
                }
                rectangle.Width -= 3;
            }
            rectangle.Width = au.Width - 4;
            rectangle.Height -= 4;
            for (int j = 0; j < 3; j++)
            {
                Rectangle rect2 = new Rectangle(rectangle.Right, rectangle.Bottom - 3, 2, 2);
                using (Brush brush2 = new Drawing.LinearGradientBrush(Rectangle.Inflate(rect2, 0, 1), color, color2, Drawing.LinearGradientMode.ForwardDiagonal))
                {
                    at.FillRectangle(brush2, rect2);
                }
                rectangle.Width -= 3;
            }
            rectangle.Width = au.Width - 4;
            rectangle.Height -= 3;
            for (int k = 0; k < 2; k++)
            {
                Rectangle rect3 = new Rectangle(rectangle.Right, rectangle.Bottom - 3, 2, 2);
                using (Brush brush3 = new Drawing.LinearGradientBrush(Rectangle.Inflate(rect3, 0, 1), color, color2, Drawing.LinearGradientMode.ForwardDiagonal))
                {
                    at.FillRectangle(brush3, rect3);
                }
                rectangle.Width -= 3;
            }
            rectangle.Width = au.Width - 4;
            Rectangle rect4 = new Rectangle(rectangle.Right, rectangle.Bottom - 6, 2, 2);
            using (Brush brush4 = new Drawing.LinearGradientBrush(Rectangle.Inflate(rect4, 0, 1), color, color2, Drawing.LinearGradientMode.ForwardDiagonal))
            {
                at.FillRectangle(brush4, rect4);
            }
        }
        /// <summary>
        /// Office 2007 grip: the six-dot triangle. The Blue scheme uses bru at alpha 220 with a
        /// 200-alpha white highlight; other schemes use R with a 220-alpha white.
        /// </summary>
        private void DrawOffice2007SizingGrip(Graphics at, Rectangle au)
        {
            Brush brush = null;
            Brush brush2 = null;
            if (this.activeColorScheme == OfficeColorScheme.Blue)
            {
                brush = new SolidBrush(Color.FromArgb(220, this.bru));
                brush2 = new SolidBrush(Color.FromArgb(200, Color.White));
            }
            else
            {
                brush = new SolidBrush(this.R);
                brush2 = new SolidBrush(Color.FromArgb(220, Color.White));
            }
            Rectangle rectangle = au;
            rectangle.Width -= 4;
            for (int i = 0; i < 3; i++)
            {
                Rectangle rect = new Rectangle(rectangle.Right, rectangle.Bottom - 4, 2, 2);
                at.FillRectangle(brush2, rect);
                rect.Offset(-1, -1);
                at.FillRectangle(brush, rect);
                rectangle.Width -= 4;
            }
            rectangle.Width = au.Width - 4;
            rectangle.Height -= 4;
            for (int j = 0; j < 2; j++)
            {
                Rectangle rect2 = new Rectangle(rectangle.Right, rectangle.Bottom - 4, 2, 2);
                at.FillRectangle(brush2, rect2);
                rect2.Offset(-1, -1);
                at.FillRectangle(brush, rect2);
                rectangle.Width -= 4;
            }
            rectangle.Width = au.Width - 4;
            Rectangle rect3 = new Rectangle(rectangle.Right, rectangle.Bottom - 8, 2, 2);
            at.FillRectangle(brush2, rect3);
            rect3.Offset(-1, -1);
            at.FillRectangle(brush, rect3);
            brush.Dispose();
            brush = null;
            brush2.Dispose();
            brush2 = null;
        }
        /// <summary>
        /// Sizing-grip dispatcher: the three styles with their own grip come first, then the
        /// palette grip when bsf is false, and the theme status gripper otherwise.
        /// </summary>
        public void a(Graphics at, Rectangle au, VisualStyle av)
        {
            if (av == VisualStyle.Office2010)
            {
                this.DrawOffice2010SizingGrip(at, au);
                return;
            }
            if (av == VisualStyle.Office2007)
            {
                this.DrawOffice2007SizingGrip(at, au);
                return;
            }
            if (av == VisualStyle.VS2010)
            {
                this.DrawVS2010SizingGrip(at, au);
                return;
            }
            if (!this.bsf)
            {
                this.DrawStandardSizingGrip(at, au);
                return;
            }
            VisualStyleElement element = VisualStyleElement.Status.Gripper.Normal;
            if (this.SetElement(element))
            {
                this.renderer.DrawBackground(at, au);
            }
        }
        /// <summary>
        /// Status-bar separator by style. Office2010 draws three vertical lines near the right edge
        /// whose blends show the end color at 65% of the height and the start color at both ends.
        /// Office2003 and VS2005 hand a system pen to JNSCB.a, VS2010 draws nothing, and other
        /// styles use the theme status pane.
        /// </summary>
        public void b(Graphics at, Rectangle au, VisualStyle av)
        {
            int x;
            Rectangle rectangle;
            Color begin;
            Color end;
            Color begin2;
            Color end2;
            Drawing.LinearGradientBrush item;
            Drawing.Blend blend;
            Pen pen;
            Drawing.LinearGradientBrush item2;
            Pen pen2;
            if (av == VisualStyle.Office2010)
            {
                x = au.Right - 3;
                rectangle = new Rectangle(x, au.Top, x + 2, au.Height + 1);
                begin = this.an;
                end = this.ao;
                begin2 = this.ap;
                end2 = this.aq;
                item = new Drawing.LinearGradientBrush(rectangle, begin, end, Drawing.LinearGradientMode.Vertical);
                blend = new Drawing.Blend(3);
                blend.Positions = new float[]
				{
					0f,
					0.65f,
					1f
				};
                blend.Factors = new float[]
				{
					0f,
					1f,
					0f
				};
                item.Blend = blend;
                pen = new Pen(item);
                at.DrawLine(pen, x + 1, au.Y, x + 1, au.Bottom - 1);
                item2 = new Drawing.LinearGradientBrush(rectangle, begin2, end2, Drawing.LinearGradientMode.Vertical);
                blend = new Drawing.Blend(3);
                blend.Positions = new float[]
				{
					0f,
					0.65f,
					1f
				};
                blend.Factors = new float[]
				{
					0f,
					1f,
					0f
				};
                item2.Blend = blend;
                pen2 = new Pen(item2);
                at.DrawLine(pen2, x, au.Y, x, au.Bottom - 1);
                at.DrawLine(pen2, x + 2, au.Y, x + 2, au.Bottom - 1);
                pen2.Dispose();
                pen.Dispose();
                item.Dispose();
                item2.Dispose();
                return;
            }
            // Office2007 draws an R line one pixel in from the right edge and a white line on the
            // edge itself.
            if (av == VisualStyle.Office2007)
            {
                pen = new Pen(this.R);
                try
                {
                    at.DrawLine(pen, au.Right - 2, au.Y, au.Right - 2, au.Bottom - 1);
                }
                finally
                {
                    if (pen != null)
                    {
                        pen.Dispose();
                    }
                }
                at.DrawLine(Pens.White, au.Right - 1, au.Y, au.Right - 1, au.Bottom - 1);
                return;
            }
            if (av == VisualStyle.Office2003)
            {
                JNSCB.a(at, SystemPens.Highlight, au);
                return;
            }
            if (av == VisualStyle.VS2005)
            {
                JNSCB.a(at, SystemPens.ControlDark, au);
                return;
            }
            if (av == VisualStyle.VS2010)
            {
                return;
            }
            VisualStyleElement element = VisualStyleElement.Status.Pane.Normal;
            if (this.SetElement(element))
            {
                this.renderer.DrawBackground(at, au);
            }
        }
        /// <summary>
        /// Small tool-window frame from theme elements: the caption in av, then 3-pixel left, right
        /// and bottom edges. Finally a close button goes inside aw's bounds inset by 2, hot when
        /// c() is set and pressed when c() and d() are both set.
        /// </summary>
        public void a(Graphics at, Rectangle au, Rectangle av, JNSBZ aw)
        {
            VisualStyleElement element = VisualStyleElement.Window.SmallCaption.Active;
            if (this.SetElement(element))
            {
                this.renderer.DrawBackground(at, av);
            }
            Rectangle rect = au;
            rect.Y += av.Height;
            rect.Height -= av.Height;
            rect.Width = 3;
            element = VisualStyleElement.Window.SmallFrameLeft.Active;
            if (this.SetElement(element))
            {
                this.renderer.DrawBackground(at, rect);
            }
            rect = au;
            rect.Y += av.Height;
            rect.Height -= av.Height;
            rect.X = au.Right - 3;
            rect.Width = 3;
            element = VisualStyleElement.Window.SmallFrameRight.Active;
            if (this.SetElement(element))
            {
                this.renderer.DrawBackground(at, rect);
            }
            rect = au;
            rect.Y = au.Bottom - 3;
            rect.Height = 3;
            // The bottom edge is drawn with the SmallFrameBottom element.
            element = VisualStyleElement.Window.SmallFrameBottom.Active;
            if (this.SetElement(element))
            {
                this.renderer.DrawBackground(at, rect);
            }
            // Without an item no close button is drawn.
            if (aw != null)
            {
                Rectangle azp = aw.Bounds;
                JNSCB.a(true, aw.c(), aw.d());
                azp.Inflate(-2, -2);
                this.e(at, azp, aw.c(), aw.c() && aw.d(), true);
            }
        }
        /// <summary>
        /// Menu theme part for a tab strip. Top draws directly. Other alignments render the same
        /// part into a bitmap (with width and height swapped for Left and Right) and rotate or flip
        /// it into place before drawing it at au.
        /// </summary>
        public void a(Graphics at, Rectangle au, TabStripAlignment av, int aw, int ax, bool ay)
        {
            if (av == TabStripAlignment.Top)
            {
                this.DrawMenuPart(at, au, true, aw, ax, ay);
                return;
            }
            if (au.Height > 0 && au.Width > 0)
            {
                Bitmap bitmap = null;
                Graphics graphics = null;
                if (av == TabStripAlignment.Bottom)
                {
                    Rectangle rectangle = new Rectangle(0, 0, au.Width, au.Height);
                    bitmap = new Bitmap(au.Width, au.Height);
                    graphics = Graphics.FromImage(bitmap);
                    this.DrawMenuPart(graphics, rectangle, false, aw, ax, ay);
                    // Rotate180FlipX amounts to a vertical flip, which turns the image upside down
                    // for Bottom.
                    bitmap.RotateFlip(RotateFlipType.Rotate180FlipX);
                }
                else if (av == TabStripAlignment.Right)
                {
                    Rectangle rectangle2 = new Rectangle(0, 0, au.Height, au.Width);
                    bitmap = new Bitmap(au.Height, au.Width);
                    graphics = Graphics.FromImage(bitmap);
                    this.DrawMenuPart(graphics, rectangle2, false, aw, ax, ay);
                    // Right rotates the image 90 degrees clockwise; Left rotates it and then
                    // mirrors it horizontally.
                    bitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
                }
                else
                {
                    Rectangle rectangle3 = new Rectangle(0, 0, au.Height, au.Width);
                    bitmap = new Bitmap(au.Height, au.Width);
                    graphics = Graphics.FromImage(bitmap);
                    this.DrawMenuPart(graphics, rectangle3, false, aw, ax, ay);
                    bitmap.RotateFlip(RotateFlipType.Rotate90FlipX);
                }
                at.DrawImageUnscaled(bitmap, au);
                bitmap.Dispose();
                bitmap = null;
                graphics.Dispose();
                graphics = null;
            }
        }
        /// <summary>
        /// Draws any theme element with its own renderer, leaving the shared renderer untouched;
        /// undefined elements are skipped.
        /// </summary>
        public static void a(Graphics at, Rectangle au, VisualStyleElement av)
        {
            if (!VisualStyleRenderer.IsElementDefined(av))
            {
                return;
            }
            VisualStyleRenderer visualStyleRenderer = new VisualStyleRenderer(av);
            visualStyleRenderer.DrawBackground(at, au);
        }
        /// <summary>
        /// Push-button state priority: disabled (ax false), pressed (av and aw), hot (either),
        /// default (ay), then normal.
        /// </summary>
        public void c(Graphics at, Rectangle au, bool av, bool aw, bool ax, bool ay)
        {
            VisualStyleElement element;
            if (!ax)
            {
                element = VisualStyleElement.Button.PushButton.Disabled;
            }
            else if (aw && av)
            {
                element = VisualStyleElement.Button.PushButton.Pressed;
            }
            else if (av || aw)
            {
                element = VisualStyleElement.Button.PushButton.Hot;
            }
            else if (ay)
            {
                element = VisualStyleElement.Button.PushButton.Default;
            }
            else
            {
                element = VisualStyleElement.Button.PushButton.Normal;
            }
            if (this.SetElement(element))
            {
                this.renderer.DrawBackground(at, au);
            }
        }
        /// <summary>
        /// Combo drop-down button with its own renderer. It returns false without drawing when the
        /// element is undefined, so the caller can draw another way. Priority is disabled, pressed
        /// (aw), hot (av), then normal.
        /// </summary>
        public static bool a(Graphics at, Rectangle au, bool av, bool aw, bool ax)
        {
            VisualStyleElement element;
            if (!ax)
            {
                element = VisualStyleElement.ComboBox.DropDownButton.Disabled;
            }
            else if (aw)
            {
                element = VisualStyleElement.ComboBox.DropDownButton.Pressed;
            }
            else if (av)
            {
                element = VisualStyleElement.ComboBox.DropDownButton.Hot;
            }
            else
            {
                element = VisualStyleElement.ComboBox.DropDownButton.Normal;
            }
            if (!VisualStyleRenderer.IsElementDefined(element))
            {
                return false;
            }
            VisualStyleRenderer visualStyleRenderer = new VisualStyleRenderer(element);
            visualStyleRenderer.DrawBackground(at, au);
            return true;
        }
        /// <summary>
        /// Horizontal scroll thumb: pressed (aw) wins over hot (av), and the gripper element is
        /// then drawn over the same rectangle.
        /// </summary>
        public void a(Graphics at, Rectangle au, bool av, bool aw)
        {
            VisualStyleElement element;
            if (aw)
            {
                element = VisualStyleElement.ScrollBar.ThumbButtonHorizontal.Pressed;
            }
            else if (av)
            {
                element = VisualStyleElement.ScrollBar.ThumbButtonHorizontal.Hot;
            }
            else
            {
                element = VisualStyleElement.ScrollBar.ThumbButtonHorizontal.Normal;
            }
            if (this.SetElement(element))
            {
                this.renderer.DrawBackground(at, au);
            }
            if (this.SetElement(VisualStyleElement.ScrollBar.GripperHorizontal.Normal))
            {
                this.renderer.DrawBackground(at, au);
            }
        }
        /// <summary>
        /// Left part of the horizontal scroll track. Like each scroll-bar part below, ax false
        /// gives Disabled, then aw gives Pressed and av Hot, otherwise Normal.
        /// </summary>
        public void dfb(Graphics at, Rectangle au, bool av, bool aw, bool ax)
        {
            VisualStyleElement element;
            if (!ax)
            {
                element = VisualStyleElement.ScrollBar.LeftTrackHorizontal.Disabled;
            }
            else if (aw)
            {
                element = VisualStyleElement.ScrollBar.LeftTrackHorizontal.Pressed;
            }
            else if (av)
            {
                element = VisualStyleElement.ScrollBar.LeftTrackHorizontal.Hot;
            }
            else
            {
                element = VisualStyleElement.ScrollBar.LeftTrackHorizontal.Normal;
            }
            if (this.SetElement(element))
            {
                this.renderer.DrawBackground(at, au);
            }
        }
        /// <summary>
        /// Right part of the horizontal scroll track.
        /// </summary>
        public void b(Graphics at, Rectangle au, bool av, bool aw, bool ax)
        {
            VisualStyleElement element;
            if (!ax)
            {
                element = VisualStyleElement.ScrollBar.RightTrackHorizontal.Disabled;
            }
            else if (aw)
            {
                element = VisualStyleElement.ScrollBar.RightTrackHorizontal.Pressed;
            }
            else if (av)
            {
                element = VisualStyleElement.ScrollBar.RightTrackHorizontal.Hot;
            }
            else
            {
                element = VisualStyleElement.ScrollBar.RightTrackHorizontal.Normal;
            }
            if (this.SetElement(element))
            {
                this.renderer.DrawBackground(at, au);
            }
        }
        /// <summary>
        /// Down arrow button of the scroll bar.
        /// </summary>
        public void c(Graphics at, Rectangle au, bool av, bool aw, bool ax)
        {
            VisualStyleElement element;
            if (!ax)
            {
                element = VisualStyleElement.ScrollBar.ArrowButton.DownDisabled;
            }
            else if (aw)
            {
                element = VisualStyleElement.ScrollBar.ArrowButton.DownPressed;
            }
            else if (av)
            {
                element = VisualStyleElement.ScrollBar.ArrowButton.DownHot;
            }
            else
            {
                element = VisualStyleElement.ScrollBar.ArrowButton.DownNormal;
            }
            if (this.SetElement(element))
            {
                this.renderer.DrawBackground(at, au);
            }
        }
        /// <summary>
        /// Right arrow button of the scroll bar.
        /// </summary>
        public void d(Graphics at, Rectangle au, bool av, bool aw, bool ax)
        {
            VisualStyleElement element;
            if (!ax)
            {
                element = VisualStyleElement.ScrollBar.ArrowButton.RightDisabled;
            }
            else if (aw)
            {
                element = VisualStyleElement.ScrollBar.ArrowButton.RightPressed;
            }
            else if (av)
            {
                element = VisualStyleElement.ScrollBar.ArrowButton.RightHot;
            }
            else
            {
                element = VisualStyleElement.ScrollBar.ArrowButton.RightNormal;
            }
            if (this.SetElement(element))
            {
                this.renderer.DrawBackground(at, au);
            }
        }
        /// <summary>
        /// Window close button, with the same flag order as the scroll-bar parts.
        /// </summary>
        public void e(Graphics at, Rectangle au, bool av, bool aw, bool ax)
        {
            VisualStyleElement element;
            if (!ax)
            {
                element = VisualStyleElement.Window.CloseButton.Disabled;
            }
            else if (aw)
            {
                element = VisualStyleElement.Window.CloseButton.Pressed;
            }
            else if (av)
            {
                element = VisualStyleElement.Window.CloseButton.Hot;
            }
            else
            {
                element = VisualStyleElement.Window.CloseButton.Normal;
            }
            if (this.SetElement(element))
            {
                this.renderer.DrawBackground(at, au);
            }
        }
        /// <summary>
        /// Left arrow button of the scroll bar.
        /// </summary>
        public void f(Graphics at, Rectangle au, bool av, bool aw, bool ax)
        {
            VisualStyleElement element;
            if (!ax)
            {
                element = VisualStyleElement.ScrollBar.ArrowButton.LeftDisabled;
            }
            else if (aw)
            {
                element = VisualStyleElement.ScrollBar.ArrowButton.LeftPressed;
            }
            else if (av)
            {
                element = VisualStyleElement.ScrollBar.ArrowButton.LeftHot;
            }
            else
            {
                element = VisualStyleElement.ScrollBar.ArrowButton.LeftNormal;
            }
            if (this.SetElement(element))
            {
                this.renderer.DrawBackground(at, au);
            }
        }
        /// <summary>
        /// Up arrow button of the scroll bar.
        /// </summary>
        public void g(Graphics at, Rectangle au, bool av, bool aw, bool ax)
        {
            VisualStyleElement element;
            if (!ax)
            {
                element = VisualStyleElement.ScrollBar.ArrowButton.UpDisabled;
            }
            else if (aw)
            {
                element = VisualStyleElement.ScrollBar.ArrowButton.UpPressed;
            }
            else if (av)
            {
                element = VisualStyleElement.ScrollBar.ArrowButton.UpHot;
            }
            else
            {
                element = VisualStyleElement.ScrollBar.ArrowButton.UpNormal;
            }
            if (this.SetElement(element))
            {
                this.renderer.DrawBackground(at, au);
            }
        }
        /// <summary>
        /// Lower part of the vertical scroll track.
        /// </summary>
        public void h(Graphics at, Rectangle au, bool av, bool aw, bool ax)
        {
            VisualStyleElement element;
            if (!ax)
            {
                element = VisualStyleElement.ScrollBar.LowerTrackVertical.Disabled;
            }
            else if (aw)
            {
                element = VisualStyleElement.ScrollBar.LowerTrackVertical.Pressed;
            }
            else if (av)
            {
                element = VisualStyleElement.ScrollBar.LowerTrackVertical.Hot;
            }
            else
            {
                element = VisualStyleElement.ScrollBar.LowerTrackVertical.Normal;
            }
            if (this.SetElement(element))
            {
                this.renderer.DrawBackground(at, au);
            }
        }
        /// <summary>
        /// Vertical scroll thumb with its gripper drawn on top, as in the horizontal version.
        /// </summary>
        public void b(Graphics at, Rectangle au, bool av, bool aw)
        {
            VisualStyleElement element;
            if (aw)
            {
                element = VisualStyleElement.ScrollBar.ThumbButtonVertical.Pressed;
            }
            else if (av)
            {
                element = VisualStyleElement.ScrollBar.ThumbButtonVertical.Hot;
            }
            else
            {
                element = VisualStyleElement.ScrollBar.ThumbButtonVertical.Normal;
            }
            if (this.SetElement(element))
            {
                this.renderer.DrawBackground(at, au);
            }
            if (this.SetElement(VisualStyleElement.ScrollBar.GripperVertical.Normal))
            {
                this.renderer.DrawBackground(at, au);
            }
        }
        /// <summary>
        /// Upper part of the vertical scroll track.
        /// </summary>
        public void i(Graphics at, Rectangle au, bool av, bool aw, bool ax)
        {
            VisualStyleElement element;
            if (!ax)
            {
                element = VisualStyleElement.ScrollBar.UpperTrackVertical.Disabled;
            }
            else if (aw)
            {
                element = VisualStyleElement.ScrollBar.UpperTrackVertical.Pressed;
            }
            else if (av)
            {
                element = VisualStyleElement.ScrollBar.UpperTrackVertical.Hot;
            }
            else
            {
                element = VisualStyleElement.ScrollBar.UpperTrackVertical.Normal;
            }
            if (this.SetElement(element))
            {
                this.renderer.DrawBackground(at, au);
            }
        }
        /// <summary>
        /// Radio button: ax chooses the checked or unchecked family, then ay false gives Disabled,
        /// aw Pressed, av Hot, otherwise Normal.
        /// </summary>
        public void d(Graphics at, Rectangle au, bool av, bool aw, bool ax, bool ay)
        {
            VisualStyleElement element;
            if (ax)
            {
                if (!ay)
                {
                    element = VisualStyleElement.Button.RadioButton.CheckedDisabled;
                }
                else if (aw)
                {
                    element = VisualStyleElement.Button.RadioButton.CheckedPressed;
                }
                else if (av)
                {
                    element = VisualStyleElement.Button.RadioButton.CheckedHot;
                }
                else
                {
                    element = VisualStyleElement.Button.RadioButton.CheckedNormal;
                }
            }
            else if (!ay)
            {
                element = VisualStyleElement.Button.RadioButton.UncheckedDisabled;
            }
            else if (aw)
            {
                element = VisualStyleElement.Button.RadioButton.UncheckedPressed;
            }
            else if (av)
            {
                element = VisualStyleElement.Button.RadioButton.UncheckedHot;
            }
            else
            {
                element = VisualStyleElement.Button.RadioButton.UncheckedNormal;
            }
            if (this.SetElement(element))
            {
                this.renderer.DrawBackground(at, au);
            }
        }
        /// <summary>
        /// Check box: Checked and Unchecked have their own families, and any other CheckState uses
        /// the Mixed elements. Within each family, ay false gives Disabled, then aw Pressed and av
        /// Hot.
        /// </summary>
        public void a(Graphics at, Rectangle au, bool av, bool aw, System.Windows.Forms.CheckState ax, bool ay)
        {
            VisualStyleElement element;
            if (ax == System.Windows.Forms.CheckState.Checked)
            {
                if (!ay)
                {
                    element = VisualStyleElement.Button.CheckBox.CheckedDisabled;
                }
                else if (aw)
                {
                    element = VisualStyleElement.Button.CheckBox.CheckedPressed;
                }
                else if (av)
                {
                    element = VisualStyleElement.Button.CheckBox.CheckedHot;
                }
                else
                {
                    element = VisualStyleElement.Button.CheckBox.CheckedNormal;
                }
            }
            else if (ax == System.Windows.Forms.CheckState.Unchecked)
            {
                if (!ay)
                {
                    element = VisualStyleElement.Button.CheckBox.UncheckedDisabled;
                }
                else if (aw)
                {
                    element = VisualStyleElement.Button.CheckBox.UncheckedPressed;
                }
                else if (av)
                {
                    element = VisualStyleElement.Button.CheckBox.UncheckedHot;
                }
                else
                {
                    element = VisualStyleElement.Button.CheckBox.UncheckedNormal;
                }
            }
            else if (!ay)
            {
                element = VisualStyleElement.Button.CheckBox.MixedDisabled;
            }
            else if (aw)
            {
                element = VisualStyleElement.Button.CheckBox.MixedPressed;
            }
            else if (av)
            {
                element = VisualStyleElement.Button.CheckBox.MixedHot;
            }
            else
            {
                element = VisualStyleElement.Button.CheckBox.MixedNormal;
            }
            if (this.SetElement(element))
            {
                this.renderer.DrawBackground(at, au);
            }
        }
        /// <summary>
        /// Releases the cached border pen, the secondary pen and the menu theme handle. Each is
        /// reset afterwards, so a second call does nothing, and a() or DrawMenuPart recreate what
        /// they need on later use.
        /// </summary>
        public void b()
        {
            if (this.borderPen != null)
            {
                this.borderPen.Dispose();
                this.borderPen = null;
            }
            if (this.secondaryPen != null)
            {
                this.secondaryPen.Dispose();
                this.secondaryPen = null;
            }
            if (this.menuTheme != IntPtr.Zero)
            {
                BRARORA.a(ref this.menuTheme);
                this.menuTheme = IntPtr.Zero;
            }
        }
        /// <summary>
        /// Office 2010 minimize caption button. aw paints the background through
        /// DrawConfigButtonPressed, av alone through DrawConfigButtonHot, and neither paints no
        /// background. The glyph goes inside a 2-pixel inset. Needs office2010Painter and the glyph
        /// colors set by InitializeOffice2010Colors.
        /// </summary>
        internal void c(Graphics at, Rectangle au, bool av, bool aw)
        {
            if (aw)
            {
                this.b(at, au, Color.Empty, true, true, true, true);
            }
            else if (av)
            {
                this.b(at, au, Color.Empty, true, false, true, true);
            }
            Color color = this.glyphColor;
            // This pen is disposed after the glyph is drawn.
            Pen pen = new Pen(Color.FromArgb(160, color));
            au.Inflate(-2, -2);
            using (Pen pen2 = new Pen(color))
            {
                using (Brush brush = new SolidBrush(this.glyphFillColor))
                {
                    this.DrawMinimizeGlyph(at, pen, pen2, brush, au);
                }
            }
            pen.Dispose();
        }
        /// <summary>
        /// Minimize glyph: a bar a third of (width − 2) plus 2 wide and a fifth of (height − 2)
        /// tall, placed three fifths of the way down with a soft shadow one pixel down and right.
        /// For example, a 16×16 area gives a 6×2 bar at X+5, Y+9. The faded pen draws the full
        /// rectangle, the solid pen draws an outline without corner pixels, and the interior is
        /// filled.
        /// </summary>
        private void DrawMinimizeGlyph(Graphics at, Pen au, Pen av, Brush aw, Rectangle ax)
        {
            int num = (ax.Width - 2) / 3;
            int num2 = num + 2;
            int num3 = (ax.Height - 2) / 5;
            Rectangle rectangle = new Rectangle(ax.X + (ax.Width - num2) / 2, ax.Y + ax.Height / 5 * 3, num2, num3);
            Rectangle rect = new Rectangle(rectangle.X + 1, rectangle.Y + 1, rectangle.Width + 1, rectangle.Height + 1);
            // The shadow runs top to bottom (90 degrees) from alpha 96 to alpha 16 black, on a
            // rectangle one pixel taller than the area it fills.
            Brush brush = new Drawing.LinearGradientBrush(new Rectangle(rect.X, rect.Y - 1, rect.Width, rect.Height + 1), Color.FromArgb(96, 0, 0, 0), Color.FromArgb(16, 0, 0, 0), 90f);
            at.FillRectangle(brush, rect);
            brush.Dispose();
            at.DrawRectangle(au, rectangle);
            at.DrawLines(av, new Point[]
			{
				new Point(rectangle.X + 1, rectangle.Y),
				new Point(rectangle.Right - 1, rectangle.Y),
				new Point(rectangle.Right, rectangle.Y + 1),
				new Point(rectangle.Right, rectangle.Bottom - 1),
				new Point(rectangle.Right - 1, rectangle.Bottom),
				new Point(rectangle.X + 1, rectangle.Bottom),
				new Point(rectangle.X, rectangle.Bottom - 1),
				new Point(rectangle.X, rectangle.Y + 1)
			});
            rectangle.Offset(1, 1);
            rectangle.Width--;
            rectangle.Height--;
            at.FillRectangle(aw, rectangle);
        }
        /// <summary>
        /// Restore caption button, with the same background rule as the minimize button.
        /// </summary>
        internal void d(Graphics at, Rectangle au, bool av, bool aw)
        {
            if (aw)
            {
                this.b(at, au, Color.Empty, true, true, true, true);
            }
            else if (av)
            {
                this.b(at, au, Color.Empty, true, false, true, true);
            }
            Color color = this.glyphColor;
            au.Inflate(-2, -2);
            using (Pen pen = new Pen(color))
            {
                using (Brush brush = new SolidBrush(this.glyphFillColor))
                {
                    this.DrawRestoreGlyph(at, au, brush, pen, color);
                }
            }
        }
        /// <summary>
        /// Restore glyph: two overlapping windows. rectangle, the back one, is shifted right by
        /// num4 + 1; rectangle2, the front one, sits lower left. For example, a 16×16 area gives
        /// height 9, width 10 and num4 3, with the back window at X+5, Y+2 and the front at X, Y+6.
        /// </summary>
        private void DrawRestoreGlyph(Graphics at, Rectangle au, Brush av, Pen aw, Color ax)
        {
            int num2 = au.Width / 3;
            int num3 = GetGlyphHeight(au.Height);
            num2 = num3 * 5 / 4 - 1;
            int num4 = (num3 - 1) / 3;
            num4 = Math.Max(num4, 3);
            num4 = Math.Min(num4, 5);
            int num5 = num3 + num4;
            Rectangle rectangle = new Rectangle(au.X + (au.Width - num2 - num4 - 1) / 2, au.Y + (au.Height - num5) / 2, num2, num3);
            rectangle.Offset(num4 + 1, 0);
            int num6 = (num4 > 3) ? 2 : 1;
            Rectangle rectangle2 = rectangle;
            rectangle2.Offset(-(num4 + num6 + 1), num4 + num6);
            // The front window's shadow is drawn first. The front is then clipped out so that the
            // back window's shadow and frame can't paint over it, and the clip is restored before
            // the front frame is drawn on top.
            DrawWindowShadow(at, rectangle2, ax);
            Region clip = at.Clip;
            Region region = null;
            if (clip != null)
            {
                region = clip.Clone();
            }
            else
            {
                region = new Region();
            }
            region.Exclude(rectangle2);
            at.Clip = region;
            DrawWindowShadow(at, rectangle, ax);
            DrawWindowFrame(at, rectangle, av, aw, ax);
            at.Clip = clip;
            region.Dispose();
            DrawWindowFrame(at, rectangle2, av, aw, ax);
        }
        /// <summary>
        /// Close caption button, with the same background rule; the glyph area is inset by 2 and
        /// moved 1 pixel right.
        /// </summary>
        internal void e(Graphics at, Rectangle au, bool av, bool aw)
        {
            if (aw)
            {
                this.b(at, au, Color.Empty, true, true, true, true);
            }
            else if (av)
            {
                this.b(at, au, Color.Empty, true, false, true, true);
            }
            Color color = this.glyphColor;
            Pen pen = new Pen(Color.FromArgb(160, color));
            au.Inflate(-2, -2);
            au.Offset(1, 0);
            using (Pen pen2 = new Pen(color))
            {
                using (Brush brush = new SolidBrush(this.glyphFillColor))
                {
                    this.DrawCloseGlyph(at, pen, pen2, brush, au);
                }
            }
            pen.Dispose();
        }
        /// <summary>
        /// Close glyph: an X built from two lookup tables of x and y stops. Arms are num2 thick (at
        /// least 3), and the glyph is 3×num2+3 wide and 2×num2+1 tall; areas 8 pixels tall or less
        /// draw nothing. list traces an outline pushed outward and drawn with the faded pen; list2
        /// traces a tighter one that is filled and then outlined with the solid pen.
        /// </summary>
        private void DrawCloseGlyph(Graphics at, Pen au, Pen av, Brush aw, Rectangle ax)
        {
            // For example, height 16 gives num 8, num2 3, a 12×7 glyph, x stops 1,3,5,5,7,9,6,4
            // and y stops 1,3,4,4,7,5.
            int num = (ax.Height - 2) * 3 / 5;
            if (num < 4)
            {
                return;
            }
            int num2 = (num - 2) / 2;
            if (num2 < 3)
            {
                num2 = 3;
            }
            int num3 = num2;
            int num4 = num2 + num3 + num2 + 3;
            int num5 = num2 + num3 + 1;
            int num6 = ax.X + (ax.Width - num4) / 2;
            int num7 = ax.Y + (ax.Height - num) / 2;
            int num8 = (num3 + 1) / 2;
            int num9 = (num5 + 1) / 2;
            int[] x = new int[]
			{
				1,
				num2,
				num2 + num8,
				num2 + num3 + 1 - num8,
				num2 + num3 + 1,
				num2 + num3 + num2,
				num2 + num3 + num2 - num9 + 1,
				num9
			};
            int[] y = new int[]
			{
				1,
				num8 + 1,
				num9,
				num5 - num9 + 1,
				num5,
				num5 - num8
			};
            Point[] array = new Point[]
			{
				new Point(0, 0),
				new Point(1, 0),
				new Point(2, 1),
				new Point(3, 1),
				new Point(4, 0),
				new Point(5, 0),
				new Point(6, 2),
				new Point(6, 3),
				new Point(5, 4),
				new Point(4, 4),
				new Point(3, 5),
				new Point(2, 5),
				new Point(1, 4),
				new Point(0, 4),
				new Point(7, 3),
				new Point(7, 2),
				new Point(0, 0)
			};
            // Each entry of array holds indexes into x and y; this loop replaces them with
            // absolute points offset to the glyph's top left.
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = new Point(x[array[i].X] + num6, y[array[i].Y] + num7);
            }
            // Corner points appear twice with different offsets, so each tip of the X gets a flat
            // end instead of a single point.
            List<Point> list = new List<Point>();
            list.Add(OffsetPoint(array[0], -1, -1));
            list.Add(OffsetPoint(array[1], 1, -1));
            list.Add(OffsetPoint(array[2], 0, -2));
            list.Add(OffsetPoint(array[3], 0, -2));
            list.Add(OffsetPoint(array[4], -1, -1));
            list.Add(OffsetPoint(array[5], 1, -1));
            list.Add(OffsetPoint(array[5], 1, 1));
            list.Add(OffsetPoint(array[6], 2, 0));
            list.Add(OffsetPoint(array[7], 2, 0));
            list.Add(OffsetPoint(array[8], 1, -1));
            list.Add(OffsetPoint(array[8], 1, 1));
            list.Add(OffsetPoint(array[9], -1, 1));
            list.Add(OffsetPoint(array[10], 0, 2));
            list.Add(OffsetPoint(array[11], 0, 2));
            list.Add(OffsetPoint(array[12], 1, 1));
            list.Add(OffsetPoint(array[13], -1, 1));
            list.Add(OffsetPoint(array[13], -1, -1));
            list.Add(OffsetPoint(array[14], -2, 0));
            list.Add(OffsetPoint(array[15], -2, 0));
            list.Add(OffsetPoint(array[0], -1, 1));
            // The inner outline moves each point by only one pixel, so it lies just inside the
            // outer one.
            List<Point> list2 = new List<Point>();
            list2.Add(OffsetPoint(array[0], 0, -1));
            list2.Add(OffsetPoint(array[1], 0, -1));
            list2.Add(OffsetPoint(array[2], 0, -1));
            list2.Add(OffsetPoint(array[3], 0, -1));
            list2.Add(OffsetPoint(array[4], 0, -1));
            list2.Add(OffsetPoint(array[5], 0, -1));
            list2.Add(OffsetPoint(array[5], 1, 0));
            list2.Add(OffsetPoint(array[6], 1, 0));
            list2.Add(OffsetPoint(array[7], 1, 0));
            list2.Add(OffsetPoint(array[8], 1, 0));
            list2.Add(OffsetPoint(array[8], 0, 1));
            list2.Add(OffsetPoint(array[9], 0, 1));
            list2.Add(OffsetPoint(array[10], 0, 1));
            list2.Add(OffsetPoint(array[11], 0, 1));
            list2.Add(OffsetPoint(array[12], 0, 1));
            list2.Add(OffsetPoint(array[13], 0, 1));
            list2.Add(OffsetPoint(array[13], -1, 0));
            list2.Add(OffsetPoint(array[14], -1, 0));
            list2.Add(OffsetPoint(array[15], -1, 0));
            list2.Add(OffsetPoint(array[0], -1, 0));
            at.DrawPolygon(au, list.ToArray());
            Point[] points = list2.ToArray();
            at.FillPolygon(aw, points);
            at.DrawPolygon(av, points);
        }
        /// <summary>
        /// Faint shadow lines for a window glyph: 64-alpha lines under the inner pane's top and
        /// below the window, and 24-alpha lines inside the pane and one pixel further out along the
        /// window's right and bottom. The inset is a third of the height, kept between 3 and 5.
        /// </summary>
        private static void DrawWindowShadow(Graphics at, Rectangle au, Color av)
        {
            Rectangle rectangle = au;
            rectangle.Width--;
            rectangle.Height--;
            int num = rectangle.Height / 3;
            num = Math.Max(num, 3);
            num = Math.Min(num, 5);
            Rectangle rectangle2 = new Rectangle(rectangle.X + num, rectangle.Y + num, rectangle.Width - num * 2, rectangle.Height - num * 2);
            Pen pen = new Pen(Color.FromArgb(64, av));
            at.DrawLine(pen, rectangle2.X + 1, rectangle2.Y + 1, rectangle2.Right - 1, rectangle2.Y + 1);
            at.DrawLine(pen, rectangle.X + 2, rectangle.Bottom + 1, rectangle.Right, rectangle.Bottom + 1);
            pen.Dispose();
            pen = new Pen(Color.FromArgb(24, av));
            at.DrawLine(pen, rectangle2.X + 1, rectangle2.Y + 1, rectangle2.X + 1, rectangle2.Bottom);
            at.DrawLine(pen, rectangle2.X + 1, rectangle2.Y + 2, rectangle2.Right - 1, rectangle2.Y + 2);
            at.DrawLine(pen, rectangle.Right + 1, rectangle.Y + rectangle.Height / 5 + 1, rectangle.Right + 1, rectangle.Bottom + 1);
            at.DrawLine(pen, rectangle.X + 2, rectangle.Bottom + 2, au.Right, rectangle.Bottom + 2);
            pen.Dispose();
            pen = null;
        }
        /// <summary>
        /// Window glyph frame. The area between the outer rectangle and the inner pane is filled
        /// through a clip that excludes the pane. It is then outlined three times: a
        /// half-transparent full rectangle, an outline without corner pixels in aw, and the pane
        /// edge in aw. The caller's clip is restored at the end.
        /// </summary>
        private static void DrawWindowFrame(Graphics at, Rectangle au, Brush av, Pen aw, Color ax)
        {
            Rectangle rectangle = au;
            rectangle.Width--;
            rectangle.Height--;
            int num = rectangle.Height / 3;
            num = Math.Max(num, 3);
            num = Math.Min(num, 5);
            Rectangle rectangle2 = new Rectangle(rectangle.X + num, rectangle.Y + num, rectangle.Width - num * 2, rectangle.Height - num * 2);
            Region clip = at.Clip;
            Region region = null;
            if (clip != null)
            {
                region = clip.Clone();
            }
            else
            {
                region = new Region(au);
            }
            // The excluded rectangle starts one pixel inside the pane edge, so the pane outline
            // drawn later is not clipped away.
            region.Exclude(new Rectangle(rectangle2.X + 1, rectangle2.Y + 1, rectangle2.Width - 1, rectangle2.Height - 1));
            at.Clip = region;
            at.FillRectangle(av, new Rectangle(rectangle.X + 1, rectangle.Y + 1, rectangle.Width - 1, rectangle.Height - 1));
            Pen pen = new Pen(Color.FromArgb(128, ax));
            at.DrawRectangle(pen, rectangle);
            pen.Dispose();
            at.DrawLines(aw, new Point[]
			{
				new Point(rectangle.X + 1, rectangle.Y),
				new Point(rectangle.Right - 1, rectangle.Y),
				new Point(rectangle.Right, rectangle.Y + 1),
				new Point(rectangle.Right, rectangle.Bottom - 1),
				new Point(rectangle.Right - 1, rectangle.Bottom),
				new Point(rectangle.X + 1, rectangle.Bottom),
				new Point(rectangle.X, rectangle.Bottom - 1),
				new Point(rectangle.X, rectangle.Y + 1)
			});
            at.DrawRectangle(aw, rectangle2);
            at.Clip = clip;
            region.Dispose();
            region = null;
        }
        /// <summary>
        /// Point is a struct, so the copy is offset and returned while the input stays unchanged.
        /// </summary>
        private static Point OffsetPoint(Point at, int au, int av)
        {
            Point result = at;
            result.Offset(au, av);
            return result;
        }
        /// <summary>
        /// Glyph height rule used by the restore glyph: take 3/5 of (height − 2), subtract 2 and
        /// halve, then double and add 3, so the result is always odd. For example, 16 → 8 → 3 → 9.
        /// </summary>
        private static int GetGlyphHeight(int at)
        {
            int num = (at - 2) * 3 / 5;
            int num2 = (num - 2) / 2;
            num = num2 * 2 + 3;
            return num;
        }
    }
}
