/*
 * Builds a color palette for several visual styles and paints toolbar, band, panel, tab, scroll
 * bar, track bar, button and size-grip parts, using GDI+ gradients or the Windows theme renderer.
 * A constructor resolves the color scheme and the custom color first, then calls ApplyVisualStyle.
 * That method fills the palette fields in one of two ways: from fixed tables keyed on the current
 * Windows color scheme name, or, for Office2007, through ApplyOffice2007Colors, whose Custom path
 * derives every shade from one base color with MixColors. The paint methods only read those
 * fields, so their output depends on a constructor having run. A single VisualStyleRenderer is
 * shared through TrySetElement, and czs disposes the cached pens and the theme handle.
 */
namespace Janus.Windows.UI.Internal
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms.VisualStyles;
	using System.Windows.Forms;
	using System.Drawing.Design;
    using Janus.Windows.UI.CommandBars;
	using JNSBV = Janus.Windows.UI.BRARORA;
	internal partial class Office2007Renderer
	{
		/// <summary>
		/// bhu through bid and the one-letter color fields below form the palette.
		/// ApplyVisualStyle, ApplyOffice2007Colors or a custom-color helper writes them, and the
		/// paint methods read them. Any field that a branch does not assign keeps its earlier
		/// value, which on a fresh instance is Color.Empty.
		/// </summary>
		internal System.Drawing.Color bhu;
		internal System.Drawing.Color bhv;
		internal System.Drawing.Color bhw;
		internal System.Drawing.Color bhx;
		internal System.Drawing.Color bhy;
		internal System.Drawing.Color bhz;
		internal System.Drawing.Color bia;
		internal System.Drawing.Color bib;
		internal System.Drawing.Color bic;
		internal System.Drawing.Color bid;
		internal System.Drawing.Color k;
		internal System.Drawing.Color l;
		internal System.Drawing.Color m;
		internal System.Drawing.Color n;
		internal System.Drawing.Color o;
		/// <summary>
		/// Read from the theme's drop-down button border only on the themed path (bie true) and
		/// only when the element is defined; BorderPen uses it only when bie is true.
		/// </summary>
		private System.Drawing.Color themeBorderColor;
		/// <summary>
		/// q and r are the two ends of the band background gradient drawn by d(Graphics, Rectangle)
		/// and by the client-area painter. Every Office2007 table and every custom helper sets them
		/// equal, so that gradient comes out flat.
		/// </summary>
		internal System.Drawing.Color q;
		internal System.Drawing.Color r;
		internal System.Drawing.Color s;
		internal System.Drawing.Color t;
		internal System.Drawing.Color u;
		internal System.Drawing.Color v;
		internal System.Drawing.Color w;
		internal System.Drawing.Color x;
		internal System.Drawing.Color y;
		internal System.Drawing.Color z;
		internal System.Drawing.Color A;
		internal System.Drawing.Color B;
		internal System.Drawing.Color C;
		internal System.Drawing.Color D;
		internal System.Drawing.Color E;
		internal System.Drawing.Color F;
		internal System.Drawing.Color G;
		internal System.Drawing.Color H;
		internal System.Drawing.Color I;
		internal System.Drawing.Color J;
		internal System.Drawing.Color K;
		internal System.Drawing.Color L;
		internal System.Drawing.Color M;
		internal System.Drawing.Color N;
		internal System.Drawing.Color O;
		internal System.Drawing.Color P;
		internal System.Drawing.Color Q;
		internal System.Drawing.Color R;
		internal System.Drawing.Color S;
		internal System.Drawing.Color T;
        /// <summary>
        /// Holds the scheme after the constructors have swapped Default for the value JNSCB.a maps
        /// from the global default. DrawOffice2007SizeGrip compares it against Blue.
        /// </summary>
        private Office2007ColorScheme office2007Scheme;
		/// <summary>
		/// Base color for the Custom scheme. When the caller passes Color.Empty, the constructors
		/// replace it with the global default custom color.
		/// </summary>
		private System.Drawing.Color officeCustomColor;
		internal System.Drawing.Color V;
		internal System.Drawing.Color W;
		internal System.Drawing.Color X;
		internal System.Drawing.Color Y;
		internal System.Drawing.Color Z;
		internal System.Drawing.Color aa;
		/// <summary>
		/// Created on the first successful TrySetElement and retargeted with SetParameters after
		/// that. It therefore always points at the element set most recently, and every caller
		/// draws right after TrySetElement returns true.
		/// </summary>
		private VisualStyleRenderer renderer;
		/// <summary>
		/// Built once by BorderPen and shared by every caller until czs disposes it, so callers
		/// must not dispose the pen they get.
		/// </summary>
		private System.Drawing.Pen cachedBorderPen;
		private System.Drawing.Pen extraPen;
		/// <summary>
		/// True when the style is none of Office2003, VS2005 and Office2007. The paint methods then
		/// turn to theme elements and system colors instead of the palette. ApplyOffice2007Colors
		/// sets it to false.
		/// </summary>
		public bool bie = true;
		/// <summary>
		/// Compared case-insensitively with fixed names in ApplyVisualStyle, to choose the q/r
		/// table, and in DrawThemePart.
		/// </summary>
		private string themeClassName = string.Empty;
        /// <summary>
        /// Fetched on the first DrawThemePart call; czs passes it to JNSBV.a and then zeroes it.
        /// </summary>
        private IntPtr themeHandle = IntPtr.Zero;
        /// <summary>
        /// Runs no style setup: every palette color stays Color.Empty and bie stays true, so
        /// palette-based painting uses empty colors unless the fields are set elsewhere.
        /// </summary>
        internal Office2007Renderer() { }
      
        /// <summary>
        /// Sets up a renderer for a tab-strip style. The scheme and the custom color are resolved
        /// before ApplyVisualStyle runs, because its Office2007 path reads both fields.
        /// </summary>
        internal Office2007Renderer(string className, Janus.Windows.UI.Tab.TabVisualStyle style, Office2007ColorScheme colorScheme, Color customColor)
        {
            themeClassName = className;
            officeCustomColor = customColor;
            office2007Scheme = colorScheme;
            // Default is replaced with the scheme that JNSCB.a maps from the global default, so
            // the later switch and the size-grip check see that mapped value.
            if (office2007Scheme == Office2007ColorScheme.Default)
                office2007Scheme = JNSCB.a(Janus.Windows.Common.VisualStyleManager.DefaultOffice2007ColorScheme);
            // IsEmpty is true only for Color.Empty, not for black or transparent colors, so only
            // an unset color is replaced by the global default.
            if (officeCustomColor.IsEmpty)
                officeCustomColor = Janus.Windows.Common.VisualStyleManager.DefaultOffice2007CustomColor;
            // Tab styles other than Office2003, VS2005 and Office2007 fall back to the Standard
            // palette, which sets bie to true.
            switch (style)
            {
                case Janus.Windows.UI.Tab.TabVisualStyle.Office2003:
                    ApplyVisualStyle(VisualStyle.Office2003);
                    break;

                case Janus.Windows.UI.Tab.TabVisualStyle.VS2005:
                    ApplyVisualStyle(VisualStyle.VS2005);
                    break;

                case Janus.Windows.UI.Tab.TabVisualStyle.Office2007:
                    ApplyVisualStyle(VisualStyle.Office2007);
                    break;

                default:
                    ApplyVisualStyle(VisualStyle.Standard);
                    break;
            }
        }

        /// <summary>
        /// Performs the same setup as the tab-style constructor, for docking-panel styles; any
        /// unlisted panel style is treated as Standard.
        /// </summary>
        internal Office2007Renderer(string className, Janus.Windows.UI.Dock.PanelVisualStyle style, Office2007ColorScheme colorScheme,
         Color customColor)
        {
            themeClassName = className;
            officeCustomColor = customColor;
            office2007Scheme = colorScheme;
            if (office2007Scheme == Office2007ColorScheme.Default)
                office2007Scheme = JNSCB.a(Janus.Windows.Common.VisualStyleManager.DefaultOffice2007ColorScheme);
            if (officeCustomColor.IsEmpty)
                officeCustomColor = Janus.Windows.Common.VisualStyleManager.DefaultOffice2007CustomColor;
            switch (style)
            {
                case Janus.Windows.UI.Dock.PanelVisualStyle.VS2005:
                    ApplyVisualStyle(VisualStyle.VS2005);
                    break;

                case Janus.Windows.UI.Dock.PanelVisualStyle.Office2003:
                    ApplyVisualStyle(VisualStyle.Office2003);
                    break;

                case Janus.Windows.UI.Dock.PanelVisualStyle.Office2007:
                    ApplyVisualStyle(VisualStyle.Office2007);
                    break;

                default:
                    ApplyVisualStyle(VisualStyle.Standard);
                    break;
            }
        }

        /// <summary>
        /// Takes the VisualStyle directly. The class name is stored before ApplyVisualStyle, which
        /// is the first step that reads it.
        /// </summary>
        internal Office2007Renderer(string className, VisualStyle style, Office2007ColorScheme colorScheme, Color customColor)
        {
            officeCustomColor = customColor;
            office2007Scheme = colorScheme;
            if (office2007Scheme == Office2007ColorScheme.Default)
                office2007Scheme = JNSCB.a(Janus.Windows.Common.VisualStyleManager.DefaultOffice2007ColorScheme);
            if (officeCustomColor.IsEmpty)
                officeCustomColor = Janus.Windows.Common.VisualStyleManager.DefaultOffice2007CustomColor;
            themeClassName = className;
            ApplyVisualStyle(style);
        }

        /// <summary>
        /// For Office2007, this delegates to ApplyOffice2007Colors and returns. For any other style
        /// it sets bie, reads the Windows scheme name and takes one of three paths. If the class
        /// name matches a fixed name, only q and r are set. Otherwise, when bie is false, the full
        /// palette comes from tables chosen by scheme name and by Office2003 versus VS2005. When
        /// bie is true, only themeBorderColor is read from the theme.
        /// </summary>
        private void ApplyVisualStyle(VisualStyle vs)
        {
            if (vs == VisualStyle.Office2007)
            {
                ApplyOffice2007Colors(office2007Scheme, officeCustomColor);
                return;
            }
            // Office2007 has already returned above, so this is true for any style other than
            // Office2003 and VS2005.
            bie = vs != VisualStyle.Office2003 && vs != VisualStyle.VS2005 && vs != VisualStyle.Office2007;
            // Compared below by exact, case-sensitive equality. A scheme name matching none of the
            // three literals leaves the related fields unchanged.
            string scheme = VisualStyleInformation.ColorScheme;
            // Case-insensitive match on the constructor's class name. In this branch only q and r
            // are assigned, whatever the style.
            if (String.Compare(themeClassName, global::a.cxq("ᒻᓎᓋᓊᓛ"), true) == 0)
            {
                // Under the first scheme name, Office2003, VS2005 and every other style each get
                // their own q/r pair.
                if (scheme == global::a.cxq("ᒷᓘᓛᓖᓊᓕᒬᓘᓕᓘᓛ"))
                {
                    if (vs == VisualStyle.Office2003)
                    {
                        q = Color.FromArgb(158, 190, 245);
                        r = Color.FromArgb(195, 218, 249);
                    }
                    else if (vs == VisualStyle.VS2005)
                    {
                        q = Color.FromArgb(229, 229, 215);
                        r = Color.FromArgb(243, 242, 231);
                    }
                    else
                    {
                        q = Color.FromArgb(243, 244, 247);
                        r = Color.FromArgb(233, 230, 207);
                    }
                }
                else if (scheme == global::a.cxq("ᒱᓘᓖᓎᒼᓝᓎᓊᓍ"))
                {
                    // Under the second scheme name, the themed case (bie) is tested first, then
                    // VS2005; Office2003 takes the last pair.
                    if (bie)
                    {
                        q = Color.FromArgb(243, 244, 247);
                        r = Color.FromArgb(233, 230, 207);
                    }
                    else if (vs == VisualStyle.VS2005)
                    {
                        q = Color.FromArgb(229, 229, 215);
                        r = Color.FromArgb(243, 242, 231);
                    }
                    else
                    {
                        q = Color.FromArgb(217, 217, 167);
                        r = Color.FromArgb(241, 240, 227);
                    }
                }
                else if (scheme == global::a.cxq("ᒶᓎᓝᓊᓕᓕᓒᓌ"))
                {
                    // Under the third scheme name, only themed versus palette styles differ;
                    // Office2003 and VS2005 share one pair.
                    if (bie)
                    {
                        q = Color.FromArgb(244, 244, 238);
                        r = Color.FromArgb(224, 225, 235);
                    }
                    else
                    {
                        q = Color.FromArgb(215, 215, 229);
                        r = Color.FromArgb(242, 242, 247);
                    }
                }
            }
            else if (!bie)
            {
                // For VS2005 under the first two scheme names, the hover and pressed fields come
                // from three colors: bid copies bic, bib copies bia, l copies k, and C, D and E
                // repeat them. If the scheme matches neither inner test, the copies spread
                // whatever bic, bia and k already held.
                if (vs == VisualStyle.VS2005 && scheme != global::a.cxq("ᒶᓎᓝᓊᓕᓕᓒᓌ"))
                {
                    if (scheme == global::a.cxq("ᒷᓘᓛᓖᓊᓕᒬᓘᓕᓘᓛ"))
                    {
                        bia = Color.FromArgb(225, 230, 232);
                        k = Color.FromArgb(152, 180, 226);
                        bic = Color.FromArgb(193, 210, 237);
                    }
                    else if (scheme == global::a.cxq("ᒱᓘᓖᓎᒼᓝᓎᓊᓍ"))
                    {
                        bic = Color.FromArgb(182, 198, 141);
                        k = Color.FromArgb(147, 160, 112);
                        bia = Color.FromArgb(194, 207, 158);
                    }
                    bid = bic;
                    bib = bia;
                    l = k;
                    C = bic;
                    D = bia;
                    E = k;
                }
                else
                {
                    // Office2003 under any scheme, and VS2005 under the third scheme name, get
                    // this fixed warm set, which does not depend on the scheme.
                    bia = Color.FromArgb(255, 213, 140);
                    bib = Color.FromArgb(255, 173, 86);
                    bic = Color.FromArgb(255, 244, 204);
                    bid = Color.FromArgb(255, 208, 145);
                    k = Color.FromArgb(254, 138, 72);
                    l = Color.FromArgb(255, 203, 135);
                    C = Color.FromArgb(255, 238, 194);
                    D = Color.FromArgb(255, 192, 111);
                    E = Color.FromArgb(254, 128, 62);
                }
                // Borders and backgrounds by scheme name. Under the first two names, Office2003
                // and VS2005 have separate tables; the third name shares one table, and only N
                // depends on the style.
                if (scheme == global::a.cxq("ᒷᓘᓛᓖᓊᓕᒬᓘᓕᓘᓛ"))
                {
                    if (vs == VisualStyle.Office2003)
                    {
                        // Office2003 uses one border color here, and T, bhw, bhx, bhy, F, G and H
                        // all copy it. The pens from a(bool, bool) and the colors from b(bool,
                        // bool) therefore match BorderPen.
                        bhv = Color.FromArgb(0, 45, 150);
                        T = bhv;
                        bhw = bhv;
                        bhx = bhv;
                        bhy = bhv;
                        F = bhw;
                        G = bhw;
                        H = bhw;
                        s = Color.FromArgb(223, 237, 255);
                        t = Color.FromArgb(123, 164, 224);
                        u = Color.FromArgb(59, 97, 156);
                        v = Color.FromArgb(117, 166, 241);
                        w = Color.FromArgb(0, 53, 145);
                        n = Color.FromArgb(227, 239, 255);
                        o = Color.FromArgb(147, 181, 231);
                        x = Color.FromArgb(246, 246, 246);
                        y = Color.FromArgb(227, 239, 255);
                        z = Color.FromArgb(135, 173, 228);
                        A = Color.FromArgb(203, 221, 246);
                        B = Color.FromArgb(121, 161, 220);
                        bhu = Color.FromArgb(203, 225, 252);
                        I = Color.FromArgb(169, 199, 240);
                        J = Color.FromArgb(39, 65, 118);
                        K = Color.FromArgb(106, 140, 203);
                        L = Color.FromArgb(166, 195, 246);
                        N = Color.FromArgb(196, 218, 250);
                        O = Color.FromArgb(127, 157, 185);
                        bhz = Color.FromArgb(0, 0, 128);
                        m = Color.FromArgb(196, 218, 250);
                    }
                    else
                    {
                        // VS2005 keeps a neutral bhv for BorderPen and a separate accent bhw for
                        // the state pens, F, G, H and bhz. It also sets M, which the Office2003
                        // table leaves untouched.
                        bhv = Color.FromArgb(138, 134, 122);
                        T = bhv;
                        bhw = Color.FromArgb(49, 106, 197);
                        bhx = bhw;
                        bhy = bhw;
                        F = bhw;
                        G = bhw;
                        H = bhw;
                        s = Color.FromArgb(250, 249, 245);
                        t = Color.FromArgb(192, 192, 168);
                        u = Color.FromArgb(163, 163, 124);
                        v = Color.FromArgb(239, 238, 235);
                        w = Color.FromArgb(192, 192, 168);
                        bhu = Color.FromArgb(239, 237, 222);
                        x = Color.FromArgb(252, 252, 249);
                        y = Color.FromArgb(254, 254, 251);
                        z = Color.FromArgb(196, 195, 172);
                        n = Color.FromArgb(251, 251, 249);
                        o = Color.FromArgb(247, 245, 239);
                        A = Color.FromArgb(242, 240, 228);
                        B = Color.FromArgb(187, 184, 174);
                        I = Color.FromArgb(172, 168, 153);
                        J = Color.FromArgb(193, 190, 179);
                        K = Color.FromArgb(197, 194, 184);
                        L = Color.FromArgb(254, 253, 253);
                        M = Color.FromArgb(241, 239, 226);
                        N = Color.FromArgb(228, 226, 213);
                        O = Color.FromArgb(172, 168, 153);
                        bhz = bhw;
                        m = Color.FromArgb(236, 233, 216);
                    }
                }
                else if (scheme == global::a.cxq("ᒱᓘᓖᓎᒼᓝᓎᓊᓍ"))
                {
                    if (vs == VisualStyle.Office2003)
                    {
                        bhv = Color.FromArgb(96, 128, 88);
                        T = bhv;
                        bhw = bhv;
                        bhx = bhw;
                        bhy = bhw;
                        F = bhw;
                        G = bhw;
                        H = bhw;
                        s = Color.FromArgb(244, 247, 222);
                        t = Color.FromArgb(181, 196, 143);
                        u = Color.FromArgb(96, 128, 88);
                        v = Color.FromArgb(176, 194, 140);
                        w = Color.FromArgb(96, 119, 107);
                        bhu = Color.FromArgb(216, 227, 182);
                        x = Color.FromArgb(244, 244, 238);
                        y = Color.FromArgb(255, 255, 237);
                        z = Color.FromArgb(184, 199, 146);
                        A = Color.FromArgb(230, 230, 209);
                        B = Color.FromArgb(164, 180, 120);
                        I = Color.FromArgb(197, 212, 159);
                        J = Color.FromArgb(81, 94, 51);
                        K = Color.FromArgb(96, 128, 88);
                        L = Color.FromArgb(210, 223, 174);
                        N = Color.FromArgb(242, 241, 228);
                        O = Color.FromArgb(164, 185, 127);
                        bhz = Color.FromArgb(96, 128, 88);
                        m = Color.FromArgb(230, 229, 198);
                    }
                    else
                    {
                        // VS2005 under the second scheme name reuses the neutral VS2005
                        // backgrounds from the first scheme. Only the accent bhw, and the fields
                        // copied from it, change.
                        bhv = Color.FromArgb(138, 134, 122);
                        T = bhv;
                        bhw = Color.FromArgb(147, 160, 112);
                        bhx = bhw;
                        bhy = bhw;
                        F = bhw;
                        G = bhw;
                        H = bhw;
                        s = Color.FromArgb(250, 249, 245);
                        t = Color.FromArgb(192, 192, 168);
                        u = Color.FromArgb(163, 163, 124);
                        v = Color.FromArgb(239, 238, 235);
                        w = Color.FromArgb(192, 192, 168);
                        bhu = Color.FromArgb(239, 237, 222);
                        x = Color.FromArgb(252, 252, 249);
                        y = Color.FromArgb(254, 254, 251);
                        z = Color.FromArgb(196, 195, 172);
                        n = Color.FromArgb(251, 251, 249);
                        o = Color.FromArgb(247, 245, 239);
                        A = Color.FromArgb(242, 240, 228);
                        B = Color.FromArgb(187, 184, 174);
                        I = Color.FromArgb(172, 168, 153);
                        J = Color.FromArgb(193, 190, 179);
                        K = Color.FromArgb(197, 194, 184);
                        L = Color.FromArgb(254, 253, 253);
                        M = Color.FromArgb(241, 239, 226);
                        N = Color.FromArgb(228, 226, 213);
                        O = Color.FromArgb(172, 168, 153);
                        bhz = bhw;
                        m = Color.FromArgb(236, 233, 216);
                    }
                }
                else if (scheme == global::a.cxq("ᒶᓎᓝᓊᓕᓕᓒᓌ"))
                {
                    // One table for both styles under the third scheme name. Every border and
                    // state color copies bhv, and only N differs, just below.
                    bhv = Color.FromArgb(124, 124, 148);
                    T = bhv;
                    bhw = bhv;
                    bhx = bhw;
                    bhy = bhw;
                    F = bhw;
                    G = bhw;
                    H = bhw;
                    s = Color.FromArgb(245, 246, 252);
                    t = Color.FromArgb(147, 145, 176);
                    u = Color.FromArgb(124, 124, 148);
                    v = Color.FromArgb(179, 178, 200);
                    w = Color.FromArgb(118, 116, 146);
                    bhu = Color.FromArgb(214, 211, 231);
                    x = Color.FromArgb(253, 250, 255);
                    y = Color.FromArgb(249, 249, 255);
                    z = Color.FromArgb(159, 157, 185);
                    A = Color.FromArgb(215, 215, 226);
                    B = Color.FromArgb(128, 126, 158);
                    I = Color.FromArgb(192, 192, 211);
                    J = Color.FromArgb(84, 84, 117);
                    K = Color.FromArgb(106, 109, 143);
                    O = Color.FromArgb(165, 172, 178);
                    bhz = Color.FromArgb(75, 75, 111);
                    m = Color.FromArgb(229, 229, 238);
                    if (vs == VisualStyle.Office2003)
                        N = Color.FromArgb(243, 243, 247);
                    else
                        N = Color.FromArgb(238, 238, 238);
                    L = Color.FromArgb(218, 218, 231);
                }
            }
            else
            {
                // On the themed path, only the border color is loaded, and only when the theme
                // defines the element. Otherwise themeBorderColor stays Color.Empty and BorderPen
                // builds its pen from that.
                VisualStyleElement vse = VisualStyleElement.ComboBox.DropDownButton.Normal;
                if (TrySetElement(vse))
                    themeBorderColor = renderer.GetColor(ColorProperty.BorderColor);
            }
        }
        /// <summary>
        /// Sets bie to false so every paint method uses the palette, then fills the palette from a
        /// fixed table per scheme, or from customColor for Custom. Default and an empty color are
        /// resolved again here the same way the constructors do, so the method copes with raw
        /// arguments.
        /// </summary>
        private void ApplyOffice2007Colors(Office2007ColorScheme colorScheme, Color customColor)
        {
            bie = false;
            if (colorScheme == Office2007ColorScheme.Default)
                colorScheme = JNSCB.a(Janus.Windows.Common.VisualStyleManager.DefaultOffice2007ColorScheme);
            if (customColor.IsEmpty)
                customColor = Janus.Windows.Common.VisualStyleManager.DefaultOffice2007CustomColor;
            switch (colorScheme)
            {
                // Default sits next to Blue, so a mapped default that is still Default also gets
                // the Blue table. This table leaves I, L, M and O unassigned.
                case Office2007ColorScheme.Default:
                case Office2007ColorScheme.Blue:
                    q = Color.FromArgb(191, 219, 255);
                    r = Color.FromArgb(191, 219, 255);
                    C = Color.FromArgb(255, 231, 162);
                    D = Color.FromArgb(255, 189, 105);
                    E = Color.FromArgb(255, 171, 63);
                    bic = Color.FromArgb(255, 245, 204);
                    bid = Color.FromArgb(255, 219, 117);
                    k = Color.FromArgb(252, 151, 61);
                    l = Color.FromArgb(255, 184, 94);
                    bia = Color.FromArgb(255, 207, 146);
                    bib = Color.FromArgb(255, 175, 73);
                    bhv = Color.FromArgb(101, 147, 207);
                    T = bhv;
                    bhw = Color.FromArgb(255, 189, 105);
                    bhx = Color.FromArgb(251, 140, 60);
                    bhy = Color.FromArgb(255, 171, 63);
                    F = Color.FromArgb(255, 189, 105);
                    G = Color.FromArgb(251, 140, 60);
                    H = Color.FromArgb(255, 171, 63);
                    s = Color.FromArgb(227, 239, 255);
                    t = Color.FromArgb(177, 211, 255);
                    u = Color.FromArgb(111, 157, 217);
                    v = Color.FromArgb(215, 232, 255);
                    w = Color.FromArgb(116, 161, 220);
                    J = Color.FromArgb(111, 157, 217);
                    y = Color.FromArgb(233, 238, 238);
                    z = Color.FromArgb(233, 238, 238);
                    x = Color.FromArgb(246, 246, 246);
                    bhu = Color.FromArgb(214, 232, 255);
                    K = Color.FromArgb(154, 198, 255);
                    m = Color.FromArgb(213, 228, 242);
                    bhz = Color.FromArgb(255, 171, 63);
                    n = Color.FromArgb(227, 239, 255);
                    o = Color.FromArgb(147, 181, 231);
                    P = Color.FromArgb(227, 239, 255);
                    Q = Color.FromArgb(197, 221, 255);
                    R = Color.FromArgb(173, 209, 255);
                    S = Color.FromArgb(192, 219, 255);
                    N = Color.FromArgb(227, 239, 255);
                    A = Color.FromArgb(211, 211, 211);
                    B = A;
                    V = Color.FromArgb(227, 239, 255);
                    W = Color.FromArgb(198, 222, 255);
                    X = Color.FromArgb(173, 209, 255);
                    Y = Color.FromArgb(192, 219, 255);
                    Z = Color.FromArgb(255, 255, 255);
                    aa = Color.FromArgb(31, 73, 125);
                    break;

                // Silver's hover and pressed colors are nearly those of Blue; its borders, band
                // gradient (s, t) and caption colors (V to aa) are grey instead.
                case Office2007ColorScheme.Silver:
                    q = Color.FromArgb(243, 243, 247);
                    r = Color.FromArgb(243, 243, 247);
                    C = Color.FromArgb(255, 238, 194);
                    D = Color.FromArgb(255, 192, 111);
                    E = Color.FromArgb(255, 171, 63);
                    bic = Color.FromArgb(255, 245, 204);
                    bid = Color.FromArgb(255, 219, 117);
                    k = Color.FromArgb(252, 151, 61);
                    l = Color.FromArgb(255, 184, 94);
                    bia = Color.FromArgb(255, 207, 146);
                    bib = Color.FromArgb(255, 175, 73);
                    bhv = Color.FromArgb(134, 134, 134);
                    T = Color.FromArgb(124, 124, 148);
                    bhw = Color.FromArgb(255, 189, 105);
                    bhx = Color.FromArgb(251, 140, 60);
                    bhy = Color.FromArgb(255, 171, 63);
                    F = Color.FromArgb(255, 189, 105);
                    G = Color.FromArgb(251, 140, 60);
                    H = Color.FromArgb(255, 171, 63);
                    s = Color.FromArgb(243, 244, 250);
                    t = Color.FromArgb(153, 151, 148);
                    u = Color.FromArgb(124, 124, 148);
                    v = Color.FromArgb(179, 178, 200);
                    w = Color.FromArgb(121, 119, 148);
                    J = Color.FromArgb(84, 84, 117);
                    y = Color.FromArgb(239, 239, 239);
                    z = Color.FromArgb(239, 239, 239);
                    x = Color.FromArgb(253, 250, 255);
                    bhu = Color.FromArgb(208, 212, 217);
                    K = Color.FromArgb(110, 109, 143);
                    m = Color.FromArgb(238, 238, 244);
                    bhz = Color.FromArgb(255, 171, 63);
                    n = Color.FromArgb(232, 233, 241);
                    o = Color.FromArgb(186, 185, 205);
                    P = Color.FromArgb(235, 238, 250);
                    Q = Color.FromArgb(215, 219, 229);
                    R = Color.FromArgb(197, 199, 209);
                    S = Color.FromArgb(212, 215, 225);
                    N = Color.FromArgb(240, 241, 242);
                    A = Color.FromArgb(211, 211, 211);
                    B = A;
                    V = Color.FromArgb(235, 238, 250);
                    W = Color.FromArgb(215, 219, 229);
                    X = Color.FromArgb(197, 199, 209);
                    Y = Color.FromArgb(211, 215, 225);
                    Z = Color.FromArgb(97, 106, 118);
                    aa = Color.FromArgb(73, 83, 92);
                    break;

                // In the Black table, q and r are dark, aa is white and V to Y are dark. This is
                // the only Office2007 table that also sets I.
                case Office2007ColorScheme.Black:
                    q = Color.FromArgb(83, 83, 83);
                    r = Color.FromArgb(83, 83, 83);
                    C = Color.FromArgb(255, 231, 162);
                    D = Color.FromArgb(255, 189, 105);
                    E = Color.FromArgb(255, 171, 63);
                    bic = Color.FromArgb(255, 245, 204);
                    bid = Color.FromArgb(255, 219, 117);
                    k = Color.FromArgb(252, 151, 61);
                    l = Color.FromArgb(255, 184, 94);
                    bia = Color.FromArgb(255, 207, 146);
                    bib = Color.FromArgb(255, 175, 73);
                    bhv = Color.FromArgb(137, 137, 137);
                    T = Color.FromArgb(145, 153, 164);
                    bhw = Color.FromArgb(255, 189, 105);
                    bhx = Color.FromArgb(251, 140, 60);
                    bhy = Color.FromArgb(255, 171, 63);
                    F = Color.FromArgb(255, 189, 105);
                    G = Color.FromArgb(251, 140, 60);
                    H = Color.FromArgb(255, 171, 63);
                    s = Color.FromArgb(205, 208, 213);
                    t = Color.FromArgb(148, 156, 166);
                    u = Color.FromArgb(76, 84, 92);
                    v = Color.FromArgb(178, 183, 191);
                    w = Color.FromArgb(81, 88, 98);
                    J = Color.FromArgb(55, 60, 67);
                    y = Color.FromArgb(239, 239, 239);
                    z = Color.FromArgb(239, 239, 239);
                    x = Color.FromArgb(246, 246, 246);
                    bhu = Color.FromArgb(221, 224, 227);
                    K = Color.FromArgb(145, 153, 164);
                    m = Color.FromArgb(235, 235, 235);
                    bhz = Color.FromArgb(255, 171, 63);
                    n = Color.FromArgb(145, 153, 164);
                    o = Color.FromArgb(108, 117, 128);
                    P = Color.FromArgb(248, 248, 249);
                    Q = Color.FromArgb(223, 226, 229);
                    R = Color.FromArgb(199, 203, 209);
                    S = Color.FromArgb(219, 222, 225);
                    N = Color.FromArgb(240, 241, 242);
                    I = Color.FromArgb(83, 83, 83);
                    A = Color.FromArgb(211, 211, 211);
                    B = A;
                    V = Color.FromArgb(76, 83, 92);
                    W = Color.FromArgb(57, 62, 70);
                    X = Color.FromArgb(35, 38, 42);
                    Y = Color.FromArgb(53, 58, 65);
                    Z = Color.FromArgb(97, 106, 118);
                    aa = Color.FromArgb(255, 255, 255);
                    break;

                // Custom keeps the fixed state colors and derives the rest from the brightness of
                // customColor; see ApplyCustomColor.
                case Office2007ColorScheme.Custom:
                    ApplyCustomColor(customColor);
                    break;
            }
        }
        /// <summary>
        /// Used for a custom color whose brightness is at most 0.25. The base is first lightened
        /// 40% toward white so the derived shades stay visible. The border color bhv/T is the
        /// original lightened 25%. Example: (20, 20, 40) lightens to (114, 114, 126), and the
        /// border becomes (78, 78, 93). Most fields mix the lightened base; only N, q and r mix the
        /// original.
        /// </summary>
        private void ApplyDarkCustomColors(Color customColor)
        {
            Color backColor = customColor;
            // customColor is overwritten here, so Z and aa at the end mix the lightened base, not
            // the color passed in.
            customColor = MixColors(customColor, Color.White, 40);
            Color black = customColor;
            Color foreColor = MixColors(backColor, Color.White, 25);
            MixColors(backColor, Color.White, 10);
            MixColors(backColor, Color.White, 65);
            MixColors(backColor, Color.White, 75);
            MixColors(backColor, Color.White, 90);
            bhv = foreColor;
            T = foreColor;
            s = MixColors(black, Color.White, 85);
            t = MixColors(black, Color.White, 5);
            u = MixColors(black, Color.Black, 15);
            v = MixColors(black, Color.White, 25);
            w = MixColors(black, Color.Black, 15);
            J = MixColors(black, Color.Black, 35);
            y = MixColors(black, Color.White, 88);
            z = MixColors(black, Color.White, 88);
            x = MixColors(black, Color.White, 95);
            bhu = MixColors(black, Color.White, 30);
            K = MixColors(black, Color.Black, 15);
            m = MixColors(black, Color.White, 80);
            n = MixColors(black, Color.White, 70);
            o = MixColors(black, Color.White, 30);
            P = MixColors(black, Color.White, 80);
            Q = MixColors(black, Color.White, 60);
            R = MixColors(black, Color.White, 35);
            S = MixColors(black, Color.White, 45);
            N = MixColors(backColor, Color.White, 90);
            // q and r are the original dark color lightened 35%, so the band gradient stays flat
            // while lighter than the input.
            q = MixColors(backColor, Color.White, 35);
            r = MixColors(backColor, Color.White, 35);
            A = MixColors(black, Color.White, 58);
            B = A;
            V = MixColors(black, Color.White, 90);
            W = MixColors(black, Color.White, 80);
            X = MixColors(black, Color.White, 60);
            Y = MixColors(black, Color.White, 40);
            Z = MixColors(customColor, Color.White, 30);
            aa = MixColors(customColor, Color.Black, 35);
        }
        /// <summary>
        /// Used for a custom color whose brightness is at least 0.75. A working copy is darkened
        /// 10%, or 30% when brightness is above 0.95, so even white gives a visible border.
        /// Example: white darkens to (178, 178, 178). bhv/T then darken that by another 10% to
        /// (160, 160, 160), and q/r lighten it 25% to (196, 196, 196). Most other fields mix the
        /// original color.
        /// </summary>
        private void ApplyLightCustomColors(Color customColor)
        {
            Color color = customColor;
            if (customColor.GetBrightness() > 0.95)
                customColor = MixColors(customColor, Color.Black, 30);
            else
                customColor = MixColors(customColor, Color.Black, 10);
            Color color2 = MixColors(customColor, Color.Black, 10);
            MixColors(customColor, Color.Black, 25);
            MixColors(customColor, Color.Black, 35);
            Color color3 = MixColors(customColor, Color.White, 25);
            MixColors(customColor, Color.White, 40);
            MixColors(customColor, Color.White, 50);
            bhv = color2;
            T = color2;
            s = MixColors(color, Color.White, 85);
            t = MixColors(color, Color.White, 5);
            u = MixColors(color, Color.Black, 15);
            v = MixColors(color, Color.White, 25);
            w = MixColors(color, Color.Black, 15);
            J = MixColors(color, Color.Black, 35);
            y = MixColors(color, Color.White, 88);
            z = MixColors(color, Color.White, 88);
            x = MixColors(color, Color.White, 95);
            bhu = MixColors(color, Color.White, 30);
            K = MixColors(color, Color.Black, 15);
            m = MixColors(color, Color.White, 80);
            n = MixColors(color, Color.White, 70);
            o = MixColors(color, Color.White, 30);
            P = MixColors(color, Color.White, 80);
            Q = MixColors(color, Color.White, 60);
            R = MixColors(color, Color.White, 35);
            S = MixColors(color, Color.White, 45);
            N = MixColors(color, Color.White, 75);
            q = color3;
            r = color3;
            A = MixColors(color, Color.White, 58);
            B = A;
            V = MixColors(color, Color.White, 90);
            W = MixColors(color, Color.White, 80);
            X = MixColors(color, Color.White, 60);
            Y = MixColors(color, Color.White, 40);
            Z = MixColors(customColor, Color.White, 30);
            aa = MixColors(customColor, Color.Black, 50);
        }
        /// <summary>
        /// Used when brightness lies strictly between 0.25 and 0.75. The border color bhv/T is the
        /// custom color itself. Most shades mix a copy lightened 25%; N, q, r, Z and aa mix the
        /// original. Example: (100, 150, 200) has brightness 0.59. The lightened copy is (138, 175,
        /// 213), and q = r = (177, 202, 227).
        /// </summary>
        private void ApplyMediumCustomColors(Color customColor)
        {
            Color color = MixColors(customColor, Color.White, 25);
            Color color2 = customColor;
            MixColors(customColor, Color.Black, 25);
            MixColors(customColor, Color.Black, 50);
            MixColors(customColor, Color.White, 50);
            MixColors(customColor, Color.White, 75);
            MixColors(customColor, Color.White, 90);
            bhv = color2;
            T = color2;
            s = MixColors(color, Color.White, 85);
            t = MixColors(color, Color.White, 5);
            u = MixColors(color, Color.Black, 15);
            v = MixColors(color, Color.White, 25);
            w = MixColors(color, Color.Black, 15);
            J = MixColors(color, Color.Black, 35);
            y = MixColors(color, Color.White, 88);
            z = MixColors(color, Color.White, 88);
            x = MixColors(color, Color.White, 95);
            bhu = MixColors(color, Color.White, 30);
            K = MixColors(color, Color.Black, 15);
            m = MixColors(color, Color.White, 80);
            n = MixColors(color, Color.White, 70);
            o = MixColors(color, Color.White, 30);
            P = MixColors(color, Color.White, 80);
            Q = MixColors(color, Color.White, 60);
            R = MixColors(color, Color.White, 35);
            S = MixColors(color, Color.White, 45);
            N = MixColors(customColor, Color.White, 90);
            q = MixColors(customColor, Color.White, 50);
            r = MixColors(customColor, Color.White, 50);
            A = MixColors(color, Color.White, 58);
            B = A;
            V = MixColors(color, Color.White, 90);
            W = MixColors(color, Color.White, 80);
            X = MixColors(color, Color.White, 60);
            Y = MixColors(color, Color.White, 40);
            Z = MixColors(customColor, Color.White, 30);
            aa = MixColors(customColor, Color.Black, 50);
        }
        /// <summary>
        /// Hover, pressed and checked colors (C, D, E, bia to bid, k, l, bhw to bhz, F to H) stay
        /// fixed whatever the custom color; only the remaining fields depend on it. GetBrightness
        /// returns HSL lightness from 0 to 1. Both thresholds are inclusive, so exactly 0.25 takes
        /// the dark helper and exactly 0.75 the light one.
        /// </summary>
        private void ApplyCustomColor(Color customColor)
        {
            C = Color.FromArgb(255, 231, 162);
            D = Color.FromArgb(255, 189, 105);
            E = Color.FromArgb(255, 171, 63);
            bic = Color.FromArgb(255, 245, 204);
            bid = Color.FromArgb(255, 219, 117);
            k = Color.FromArgb(252, 151, 61);
            l = Color.FromArgb(255, 184, 94);
            bia = Color.FromArgb(255, 207, 146);
            bib = Color.FromArgb(255, 175, 73);
            bhw = Color.FromArgb(255, 189, 105);
            bhx = Color.FromArgb(251, 140, 60);
            bhy = Color.FromArgb(255, 171, 63);
            F = Color.FromArgb(255, 189, 105);
            G = Color.FromArgb(251, 140, 60);
            H = Color.FromArgb(255, 171, 63);
            bhz = Color.FromArgb(255, 171, 63);
            float brightness = customColor.GetBrightness();
            if (brightness <= 0.25)
            {
                ApplyDarkCustomColors(customColor);
            }
            else if (brightness >= 0.75)
            {
                ApplyLightCustomColors(customColor);
            }
            else
            {
                ApplyMediumCustomColors(customColor);
            }
        }
        /// <summary>
        /// Blends each channel with integer percent weights: color × (100 − amount) / 100 + blend ×
        /// amount / 100, with each term truncated on its own. Example: (200, 100, 0) mixed 40
        /// toward white gives (222, 162, 102). Amounts above 100 are clamped, and the alpha of both
        /// inputs is dropped, so the result is opaque. Every call in this class passes an amount
        /// between 5 and 90.
        /// </summary>
        private static Color MixColors(Color color, Color blend, int amount)
        {
            if (amount > 100)
                amount = 100;
            int r = color.R * (100 - amount) / 100 + blend.R * amount / 100;
            int g = color.G * (100 - amount) / 100 + blend.G * amount / 100;
            int b = color.B * (100 - amount) / 100 + blend.B * amount / 100;

            if (r > 255) r = 255;
            if (g > 255) g = 255;
            if (b > 255) b = 255;
            return Color.FromArgb(r, g, b);
        }
        /// <summary>
        /// Returns false and leaves renderer untouched when the current theme lacks the element, so
        /// callers simply skip drawing. On success, the single shared renderer is created or
        /// retargeted, which is why every call site draws straight away, before any other
        /// TrySetElement call.
        /// </summary>
        private bool TrySetElement(VisualStyleElement vse)
        {
            if (!VisualStyleRenderer.IsElementDefined(vse))
                return false;
            if (renderer == null)
                renderer = new VisualStyleRenderer(vse);
            else
                renderer.SetParameters(vse);
            return true;
        }
        /// <summary>
        /// Returns a fixed color for the current Windows scheme name. Under the first two names,
        /// flag chooses between a light neutral (false) and a scheme tint (true). The third name
        /// ignores flag, and any other scheme gives Color.Empty. The tints equal the L values in
        /// the matching Office2003 tables.
        /// </summary>
        public static Color a(bool flag)
        {
            string scheme = VisualStyleInformation.ColorScheme;
            if (scheme == global::a.cxq("ᒷᓘᓛᓖᓊᓕᒬᓘᓕᓘᓛ"))
            {
                if (!flag)
                    return Color.FromArgb(241, 239, 226);
                return Color.FromArgb(166, 195, 246);
            }
            if (scheme == global::a.cxq("ᒱᓘᓖᓎᒼᓝᓎᓊᓍ"))
            {
                if (!flag)
                    return Color.FromArgb(241, 239, 226);
                return Color.FromArgb(210, 223, 174);
            }
            if (scheme == global::a.cxq("ᒶᓎᓝᓊᓕᓕᓒᓌ"))
                return Color.FromArgb(218, 218, 231);
            return Color.Empty;
        }
        /// <summary>
        /// These three values equal K in the Office2003 tables for the same scheme names; an
        /// unknown scheme gives Color.Empty.
        /// </summary>
        public static Color SchemeFrameColor
        {
            get
            {
                string scheme = VisualStyleInformation.ColorScheme;
                if (scheme == global::a.cxq("ᒷᓘᓛᓖᓊᓕᒬᓘᓕᓘᓛ"))
                    return Color.FromArgb(106, 140, 203);
                if (scheme == global::a.cxq("ᒱᓘᓖᓎᒼᓝᓎᓊᓍ"))
                    return Color.FromArgb(96, 128, 88);
                if (scheme == global::a.cxq("ᒶᓎᓝᓊᓕᓕᓒᓌ"))
                    return Color.FromArgb(106, 109, 143);
                return Color.Empty;
            }
        }
        /// <summary>
        /// Office2007 with Blue, Black or a Default that maps to either returns a fixed color.
        /// Silver and Custom fall through to the Windows-scheme lookup, as other styles do, and an
        /// unknown scheme name yields Color.Empty.
        /// </summary>
        public static Color a(VisualStyle vs, Office2007ColorScheme colorScheme, Color customColor)
        {
            if (colorScheme == Office2007ColorScheme.Default)
                colorScheme = JNSCB.a(Janus.Windows.Common.VisualStyleManager.DefaultOffice2007ColorScheme);
            if (vs == VisualStyle.Office2007)
            {
                switch (colorScheme)
                {
                    case Office2007ColorScheme.Default:
                    case Office2007ColorScheme.Blue:
                        return Color.FromArgb(55, 100, 160);

                    case Office2007ColorScheme.Black:
                        return Color.FromArgb(83, 83, 83);
                }
            }
            string scheme = VisualStyleInformation.ColorScheme;
            if (scheme == global::a.cxq("ᒷᓘᓛᓖᓊᓕᒬᓘᓕᓘᓛ"))
                return Color.FromArgb(42, 102, 201);
            if (scheme == global::a.cxq("ᒱᓘᓖᓎᒼᓝᓎᓊᓍ"))
                return Color.FromArgb(116, 134, 94);
            if (scheme == global::a.cxq("ᒶᓎᓝᓊᓕᓕᓒᓌ"))
                return Color.FromArgb(122, 121, 153);
            return Color.Empty;
        }
		/// <summary>
		/// Paints one theme part into r through the JNSBV helpers and themeHandle. With maskWhite,
		/// the part is rendered into an off-screen bitmap the size of r and then copied at r's
		/// position without scaling. Without it, the part is drawn straight onto g's device
		/// context. With maskWhite and a rectangle that is 5 pixels tall or less, GetPixel at row 5
		/// throws.
		/// </summary>
		private void DrawThemePart(Graphics g, Rectangle r, bool horz, int partId, int stateId, bool maskWhite)
		{
            // The handle is fetched on the first call. On later calls it is passed to JNSBV.a by
            // reference, zeroed and fetched again whenever themeClassName differs,
            // case-insensitively, from the literal requested here.
            if (themeHandle == IntPtr.Zero)
                themeHandle = JNSBV.a(IntPtr.Zero, global::a.cxq("ᒽᓊᓋ"));
            else if (String.Compare(themeClassName, global::a.cxq("ᒽᓊᓋ"), true) != 0)
            {
                JNSBV.a(ref themeHandle);
                themeHandle = IntPtr.Zero;
                themeHandle = JNSBV.a(IntPtr.Zero, global::a.cxq("ᒽᓊᓋ"));
            }
			if (maskWhite)
			{
				if (r.Width > 0 && r.Height > 0)
				{
					Bitmap b = new Bitmap(r.Width, r.Height);
					Graphics cg = Graphics.FromImage(b);
					// GDI+ drawing on cg is not allowed while its HDC is held, so the DrawLine
					// below comes only after JNSCB.a(cg, hdc).
					IntPtr hdc = cg.GetHdc();
					Rectangle r2 = new Rectangle(0, 0, r.Width, r.Height);
					JNSBV.Rect R2 = JNSBV.Rect.FromRectangle(r2);
					JNSBV.a(themeHandle, hdc, partId, stateId, R2, R2);
					JNSCB.a(cg, hdc);
					using (Pen p = new Pen(b.GetPixel(r.Width - 1, 5)))
					{
						// The line runs from (w−1, h−1) to (w−1, h), so it changes only the bottom
						// pixel of the right column, using the color sampled at row 5 of that
						// column.
						cg.DrawLine(p, r.Width - 1, r.Height - 1, r.Width - 1, r.Height);
					}
					// The bitmap and its Graphics are created per call and disposed here once the
					// copy is drawn.
					g.DrawImageUnscaled(b, r);
					b.Dispose();
					b = null;
					cg.Dispose();
					cg = null;
				}
			}
			else
			{
				IntPtr hdc = g.GetHdc();
				JNSBV.Rect R = JNSBV.Rect.FromRectangle(r);
				JNSBV.a(themeHandle, hdc, partId, stateId, R, R);
				JNSCB.a(g, hdc);
			}
		}
		/// <summary>
		/// Builds and caches one pen on first access: themeBorderColor when bie is true, bhv
		/// otherwise. The cache is cleared only by czs. Callers share this instance and must not
		/// dispose it, which is why the paint methods below wrap only the a(bool, bool) pens in
		/// using blocks.
		/// </summary>
		public Pen BorderPen
		{
			get
			{
	            if (bie && cachedBorderPen == null)
	                cachedBorderPen = new Pen(themeBorderColor);
	            if (cachedBorderPen == null)
	                cachedBorderPen = new Pen(bhv);
	            return cachedBorderPen;
			}
		}
		/// <summary>
		/// Returns a new pen that the caller must dispose: bhx when pressed and ctrl are both true,
		/// bhy when only pressed is true, bhw otherwise. The paint methods call it as a(horz,
		/// oldStyle), so at those sites oldStyle plays the role of pressed.
		/// </summary>
		public Pen a(bool ctrl, bool pressed)
		{
			if (pressed)
			{
				if (ctrl)
					return new Pen(bhx);
			}
			if (pressed)
				return new Pen(bhy);
			return new Pen(bhw);
		}
		/// <summary>
		/// Draws nothing, not even a border, unless pressed. r is split at 40% of its height into
		/// two vertical gradients. Example: height 20 gives 8 rows from c1 to c2 over 12 rows from
		/// c3 to c4. Fixed warm colors are used when horz or oldStyle is set, and palette fields P
		/// to S when neither is set.
		/// </summary>
		public void a(Graphics g, Rectangle r, bool horz, bool oldStyle, bool pressed, bool drawBorders)
		{
			if (!pressed)
				return;
			if (r.Width > 0 && r.Height > 0)
			{
				int mHeiht = (int)(r.Height * 0.4);
				Rectangle r1 = new Rectangle(r.X, r.Y, r.Width, mHeiht);
				Rectangle r2 = new Rectangle(r.X, r1.Bottom, r.Width, r.Height - mHeiht);
				Color c1 = Color.Empty;
				Color c2 = Color.Empty;
				Color c3 = Color.Empty;
				Color c4 = Color.Empty;
				if (horz && oldStyle != false)
				{
					c1 = Color.FromArgb(255, 189, 105);
					c2 = Color.FromArgb(255, 172, 66);
					c3 = Color.FromArgb(251, 140, 60);
					c4 = Color.FromArgb(254, 217, 105);
				}
				else if (horz)
				{
					c1 = Color.FromArgb(255, 254, 228);
					c2 = Color.FromArgb(255, 232, 167);
					c3 = Color.FromArgb(255, 215, 103);
					c4 = Color.FromArgb(255, 230, 158);
				}
				else if (oldStyle)
				{
					c1 = Color.FromArgb(255, 217, 170);
					c2 = Color.FromArgb(255, 187, 110);
					c3 = Color.FromArgb(255, 171, 63);
					c4 = Color.FromArgb(254, 225, 122);
				}
				else
				{
					c1 = P;
					c2 = Q;
					c3 = R;
					c4 = S;
				}
				if (r1.Width > 0 && r1.Height > 0)
				{
					using (Brush b1 = new LinearGradientBrush(r1, c1, c2, LinearGradientMode.Vertical))
						g.FillRectangle(b1, r1);
				}
				// The lower brush is built one row higher than the area it fills, so its gradient
				// starts a row above the seam; the fill itself uses the restored r2.
				r2.Y -= 1;
				if (r2.Width > 0 && r2.Height > 0)
				{
					using (Brush b2 = new LinearGradientBrush(r2, c3, c4, LinearGradientMode.Vertical))
					{
						r2.Y += 1;
						g.FillRectangle(b2, r2);
					}
				}
			}
			// pressed is always true here because of the early return. A horz or oldStyle item
			// gets a disposable state pen, and any other item gets the shared BorderPen, which is
			// not disposed.
			if (drawBorders)
			{
				if (pressed)
				{
					if (horz || oldStyle)
					{
						using (Pen p = this.a(horz, oldStyle))
							JNSCB.a(g, p, r);
						return;
					}
				}
				JNSCB.a(g, this.BorderPen, r);
			}
		}
		/// <summary>
		/// With backGradient, this hands off to the six-argument overload. Otherwise one gradient
		/// fills r, vertical for the last row and horizontal for other rows. The colors are k→l
		/// (horz with oldStyle), bic→bid (horz), bia→bib (oldStyle) or s→t. Nothing is drawn unless
		/// pressed.
		/// </summary>
		public void a(Graphics g, Rectangle r, bool horz, bool oldStyle, bool pressed, bool firstRow, bool drawBorders, bool lastRow, bool backGradient)
		{
			if (backGradient)
			{
				this.a(g, r, horz, oldStyle, pressed, drawBorders);
				return;
			}
			LinearGradientBrush mainBrush = null;
			if (!pressed)
				return;
			if (r.Width > 0 && r.Height > 0)
			{
				LinearGradientMode glm = LinearGradientMode.Vertical;
				if (!lastRow)
					glm = LinearGradientMode.Horizontal;
				if (horz && oldStyle != false)
				{
					mainBrush = new LinearGradientBrush(r, k, l, glm);
				}
				else if (horz)
				{
					mainBrush = new LinearGradientBrush(r, bic, bid, glm);
				}
				else if (oldStyle)
				{
					mainBrush = new LinearGradientBrush(r, bia, bib, glm);
				}
				else
				{
					mainBrush = new LinearGradientBrush(r, s, t, glm);
					if (firstRow)
					{
						// Only the plain s→t fill on the first row gets this step: the gradient
						// reaches 17% at the 53% mark, jumps to 19% and then runs to 100%. Under
						// the second scheme name it reaches 60% there instead.
						Blend blend = new Blend(4);
						blend.Positions = new float[] { 0f, 0.53f, 0.53f, 1f };
						if (VisualStyleInformation.ColorScheme != global::a.cxq("ᒱᓘᓖᓎᒼᓝᓎᓊᓍ"))
							blend.Factors = new float[] { 0f, 0.17f, 0.19f, 1f };
						else
							blend.Factors = new float[] { 0f, 0.6f, 0.6f, 1f };
						mainBrush.Blend = blend;
					}
				}
				if (mainBrush != null)
				{
					g.FillRectangle(mainBrush, r);
					mainBrush.Dispose();
					mainBrush = null;
				}
			}
			if (drawBorders)
			{
				if (pressed)
				{
					if (horz || oldStyle)
					{
						using (Pen p = a(horz, oldStyle))
							JNSCB.a(g, p, r);
						return;
					}
				}
                JNSCB.a(g, BorderPen, r);
			}
		}
		/// <summary>
		/// Fills like the previous overload without the first-row blend, but the border color
		/// follows the chosen fill: bhx, bhw, bhy or bhv. The border is drawn inside the size
		/// check, so an empty r gets neither fill nor border.
		/// </summary>
		public void a(Graphics g, Rectangle r, bool horz, bool oldStyle, bool pressed, bool drawBorders, bool lastRow)
		{
			LinearGradientBrush mainBrush = null;
			if (!pressed)
				return;
			if (r.Width > 0 && r.Height > 0)
			{
				LinearGradientMode glm = LinearGradientMode.Vertical;
				if (!lastRow)
					glm = LinearGradientMode.Horizontal;
				Color bc = Color.Empty;
				if (horz && oldStyle != false)
				{
					mainBrush = new LinearGradientBrush(r, k, l, glm);
					bc = bhx;
				}
				else if (horz)
				{
					mainBrush = new LinearGradientBrush(r, bic, bid, glm);
					bc = bhw;
				}
				else if (oldStyle)
				{
					mainBrush = new LinearGradientBrush(r, bia, bib, glm);
					bc = bhy;
				}
				else
				{
					mainBrush = new LinearGradientBrush(r, s, t, glm);
					bc = bhv;
				}
				if (mainBrush != null)
				{
					g.FillRectangle(mainBrush, r);
					mainBrush.Dispose();
					mainBrush = null;
				}
				if (drawBorders)
				{
					using (Pen p = new Pen(bc))
						JNSCB.a(g, p, r);
				}
			}
		}
		/// <summary>
		/// Draws the theme's rebar gripper, horizontal or vertical; nothing is drawn when the theme
		/// lacks the element.
		/// </summary>
		public void a(Graphics g, Rectangle r, bool horz)
		{
			VisualStyleElement vse;
			if (horz)
				vse = VisualStyleElement.Rebar.Gripper.Normal;
			else
				vse = VisualStyleElement.Rebar.GripperVertical.Normal;
			if (TrySetElement(vse))
				renderer.DrawBackground(g, r);
		}
		/// <summary>
		/// r is a copy, so trimming one pixel across the separator does not affect the caller's
		/// rectangle.
		/// </summary>
		public void b(Graphics g, Rectangle r, bool horz)
		{
			VisualStyleElement vse;
			if (horz)
			{
				r.Height -= 1;
				vse = VisualStyleElement.ToolBar.SeparatorHorizontal.Normal;
			}
			else
			{
				r.Width -= 1;
				vse = VisualStyleElement.ToolBar.SeparatorVertical.Normal;
			}
			if (TrySetElement(vse))
				renderer.DrawBackground(g, r);
		}
		/// <summary>
		/// Priority: disabled first, then hot and pressed together, then hot (checked or not), then
		/// checked, then normal. pressed without hot shows no pressed state.
		/// </summary>
		public void b(Graphics g, Rectangle r, bool enabled, bool hot, bool pressed, bool isChecked)
		{
			VisualStyleElement vse;
			bool hotPressed = hot && pressed;
			if (!enabled)
				vse = VisualStyleElement.ToolBar.Button.Disabled;
			else if (hotPressed)
				vse = VisualStyleElement.ToolBar.Button.Pressed;
			else if (hot)
			{
				if (isChecked)
					vse = VisualStyleElement.ToolBar.Button.HotChecked;
				else
					vse = VisualStyleElement.ToolBar.Button.Hot;
			}
			else if (isChecked)
				vse = VisualStyleElement.ToolBar.Button.Checked;
			else
				vse = VisualStyleElement.ToolBar.Button.Normal;
			if (TrySetElement(vse))
				renderer.DrawBackground(g, r);
		}
		/// <summary>
		/// Uses the same state mapping as the six-argument b overload above.
		/// </summary>
		public void c(Graphics g, Rectangle r, bool enabled, bool hot, bool pressed, bool isChecked)
		{
			VisualStyleElement vse;
			bool hotPressed = hot && pressed;
			if (!enabled)
				vse = VisualStyleElement.ToolBar.Button.Disabled;
			else if (hotPressed)
				vse = VisualStyleElement.ToolBar.Button.Pressed;
			else if (hot)
			{
				if (isChecked)
					vse = VisualStyleElement.ToolBar.Button.HotChecked;
				else
					vse = VisualStyleElement.ToolBar.Button.Hot;
			}
			else if (isChecked)
				vse = VisualStyleElement.ToolBar.Button.Checked;
			else
				vse = VisualStyleElement.ToolBar.Button.Normal;
			if (TrySetElement(vse))
				renderer.DrawBackground(g, r);
		}
		/// <summary>
		/// When hot, fills a top-to-bottom gradient: fixed colors under the first scheme name, or
		/// colors chosen by matching the theme color that JNSBV.b returns for index 13 against
		/// three exact RGB triples. When not hot, fills a solid blend, made by JNSCB.a, of Window
		/// and a theme color read by property 3802.
		/// </summary>
		public static void c(Graphics g, Rectangle r, bool hot)
		{
			Color startColor = Color.Empty;
			Color endColor = Color.Empty;
			Brush brush = null;
			if (hot)
			{
				if (VisualStyleInformation.ColorScheme == global::a.cxq("ᒷᓘᓛᓖᓊᓕᒬᓘᓕᓘᓛ"))
				{
					startColor = Color.FromArgb(221, 236, 254);
					endColor = Color.FromArgb(185, 208, 241);
				}
				else
				{
					IntPtr theme = JNSBV.a(IntPtr.Zero, global::a.cxq("ᒫᓞᓝᓝᓘᓗ"));
					int oleColor = JNSBV.b(theme, 13);
					Color themeColor = ColorTranslator.FromOle(oleColor);
					// Matching is exact on RGB. Any other theme color leaves both ends at
					// Color.Empty, which has zero alpha, so the fill is invisible.
					if (themeColor.R == 49 && themeColor.G == 106 && themeColor.B == 197)
					{
						startColor = Color.FromArgb(221, 236, 254);
						endColor = Color.FromArgb(185, 208, 241);
					}
					else if (themeColor.R == 147 && themeColor.G == 160 && themeColor.B == 112)
					{
						startColor = Color.FromArgb(230, 234, 208);
						endColor = Color.FromArgb(217, 227, 187);
					}
					else if (themeColor.R == 178 && themeColor.G == 180 && themeColor.B == 191)
					{
						startColor = Color.FromArgb(227, 227, 236);
						endColor = Color.FromArgb(212, 213, 229);
					}
					JNSBV.a(ref theme);
				}
				brush = new LinearGradientBrush(r, startColor, endColor, 90f);
			}
			else
			{
				// Starts at 0, so if the lookup leaves it unchanged, FromOle yields black.
				int oleColor = 0;
				IntPtr theme = JNSBV.a(IntPtr.Zero, global::a.cxq("ᒮᓁᒹᒵᒸᒻᒮᒻᒫᒪᒻ"));
				JNSBV.a(theme, 5, 1, 3802, ref oleColor);
				JNSBV.a(ref theme);
				startColor = ColorTranslator.FromOle(oleColor);
				brush = new SolidBrush(JNSCB.a(SystemColors.Window, startColor, 0.05f));
			}
			if (brush != null)
			{
				g.FillRectangle(brush, r);
				brush.Dispose();
				brush = null;
			}
		}
		/// <summary>
		/// Fills r with the panel background that m holds for the same scheme: the fixed Blue,
		/// Silver and Black values, or, for Custom, the color each brightness helper computes for
		/// m. Default is treated as Blue here without the global-default mapping.
		/// </summary>
		public static void a(Graphics g, Rectangle r, Office2007ColorScheme colorScheme, Color customColor)
		{
			Color backColor = Color.Empty;
			switch (colorScheme)
			{
				case Office2007ColorScheme.Default:
				case Office2007ColorScheme.Blue:
					backColor = Color.FromArgb(213, 228, 242);
					break;
				case Office2007ColorScheme.Silver:
					backColor = Color.FromArgb(238, 238, 244);
					break;
				case Office2007ColorScheme.Black:
					backColor = Color.FromArgb(235, 235, 235);
					break;
			}
			// A Custom scheme with an empty color leaves backColor at Color.Empty, so the fill
			// paints nothing visible.
			if (!customColor.IsEmpty && colorScheme == Office2007ColorScheme.Custom)
			{
				float brightness = customColor.GetBrightness();
				if (brightness <= 0.25)
				{
					Color lighter = MixColors(customColor, Color.White, 40);
					backColor = MixColors(lighter, Color.White, 80);
				}
				else if (brightness >= 0.75)
				{
					backColor = MixColors(customColor, Color.White, 80);
				}
				else
				{
					Color lighter = MixColors(customColor, Color.White, 25);
					backColor = MixColors(lighter, Color.White, 80);
				}
			}
			using (Brush brush = new SolidBrush(backColor))
				g.FillRectangle(brush, r);
		}
		/// <summary>
		/// For Custom, the fill is the base each brightness helper mixes its shades from: the color
		/// lightened 40% when dark, unchanged when light, lightened 25% in between. The fixed Blue,
		/// Silver and Black values are not taken from the palette tables.
		/// </summary>
		public static void b(Graphics g, Rectangle r, Office2007ColorScheme colorScheme, Color customColor)
		{
			Color backColor = Color.Empty;
			switch (colorScheme)
			{
				case Office2007ColorScheme.Default:
				case Office2007ColorScheme.Blue:
					backColor = Color.FromArgb(118, 153, 199);
					break;
				case Office2007ColorScheme.Silver:
					backColor = Color.FromArgb(198, 201, 210);
					break;
				case Office2007ColorScheme.Black:
					backColor = Color.FromArgb(188, 191, 200);
					break;
			}
			if (colorScheme == Office2007ColorScheme.Custom && !customColor.IsEmpty)
			{
				float brightness = customColor.GetBrightness();
				if (brightness <= 0.25)
					backColor = MixColors(customColor, Color.White, 40);
				else if (brightness >= 0.75)
					backColor = customColor;
				else
					backColor = MixColors(customColor, Color.White, 25);
			}
			using (Brush brush = new SolidBrush(backColor))
				g.FillRectangle(brush, r);
		}
		/// <summary>
		/// Active VS2005 fills a left-to-right gradient between two JNSCB.a blends of a theme color
		/// and returns. Other active styles fill top to bottom with colors chosen by scheme name or
		/// by exact RGB match on a theme color; an unmatched color leaves both ends empty. Inactive
		/// captions use the two theme colors read by properties 3810 and 3811.
		/// </summary>
		public static void a(Graphics g, Rectangle r, bool active, Janus.Windows.UI.Dock.PanelVisualStyle style)
		{
			Color startColor = Color.Empty;
			Color endColor = Color.Empty;
			int oleColor = 0;
			if (active)
			{
				if (style == Janus.Windows.UI.Dock.PanelVisualStyle.VS2005)
				{
					IntPtr buttonTheme = JNSBV.a(IntPtr.Zero, global::a.cxq("ᒫᒾᒽᒽᒸᒷ"));
					oleColor = JNSBV.b(buttonTheme, 15);
					Color themeColor = ColorTranslator.FromOle(oleColor);
					Color darkColor = SystemColors.ControlDark;
					JNSBV.a(ref buttonTheme);
					startColor = JNSCB.a(themeColor, Color.White, 0.6f);
					endColor = JNSCB.a(themeColor, darkColor, 0.9f);
					using (Brush brush = new LinearGradientBrush(r, startColor, endColor, 0f))
						g.FillRectangle(brush, r);
					return;
				}
				if (VisualStyleInformation.ColorScheme == global::a.cxq("ᒷᓘᓛᓖᓊᓕᒬᓘᓕᓘᓛ"))
				{
					startColor = Color.FromArgb(221, 236, 254);
					endColor = Color.FromArgb(74, 122, 201);
				}
				else
				{
					IntPtr theme = JNSBV.a(IntPtr.Zero, global::a.cxq("ᒫᓞᓝᓝᓘᓗ"));
					int sysColor = JNSBV.b(theme, 13);
					Color themeColor = ColorTranslator.FromOle(sysColor);
					if (themeColor.R == 49 && themeColor.G == 106 && themeColor.B == 197)
					{
						startColor = Color.FromArgb(221, 236, 254);
						endColor = Color.FromArgb(74, 122, 201);
					}
					else if (themeColor.R == 147 && themeColor.G == 160 && themeColor.B == 112)
					{
						startColor = Color.FromArgb(243, 242, 231);
						endColor = Color.FromArgb(159, 171, 128);
					}
					else if (themeColor.R == 178 && themeColor.G == 180 && themeColor.B == 191)
					{
						startColor = Color.FromArgb(238, 238, 244);
						endColor = Color.FromArgb(162, 162, 181);
					}
					JNSBV.a(ref theme);
				}
			}
			else
			{
				IntPtr theme = JNSBV.a(IntPtr.Zero, global::a.cxq("ᒮᓁᒹᒵᒸᒻᒮᒻᒫᒪᒻ"));
				JNSBV.a(theme, 1, 1, 3810, ref oleColor);
				startColor = ColorTranslator.FromOle(oleColor);
				JNSBV.a(theme, 1, 1, 3811, ref oleColor);
				endColor = ColorTranslator.FromOle(oleColor);
				JNSBV.a(ref theme);
			}
			Brush mainBrush = new LinearGradientBrush(r, startColor, endColor, 90f);
			g.FillRectangle(mainBrush, r);
			mainBrush.Dispose();
			mainBrush = null;
		}
		/// <summary>
		/// Returns a new brush that the caller must dispose: the theme's group box text color when
		/// enabled, GrayText when disabled. It returns null when enabled and the theme lacks the
		/// element, so callers must handle null.
		/// </summary>
		public SolidBrush czr(bool enabled)
		{
			if (enabled)
			{
				VisualStyleElement vse = VisualStyleElement.Button.GroupBox.Normal;
				if (this.TrySetElement(vse))
					return new SolidBrush(renderer.GetColor(ColorProperty.TextColor));
			}
			else
				return new SolidBrush(SystemColors.GrayText);
			return null;
		}
		/// <summary>
		/// With Office2007 set, this returns palette field K without consulting the theme.
		/// Otherwise it returns the group box border hint color for the enabled or disabled state,
		/// or Color.Empty if the theme lacks that element.
		/// </summary>
		public Color czt(bool enabled, bool Office2007)
		{
			if (Office2007)
				return K;
			VisualStyleElement vse = VisualStyleElement.Button.GroupBox.Normal;
			if (!enabled)
				vse = VisualStyleElement.Button.GroupBox.Disabled;
			if (this.TrySetElement(vse))
				return renderer.GetColor(ColorProperty.BorderColorHint);
			return Color.Empty;
		}
		public void a(Graphics g, Rectangle r)
		{
			Brush gb = new SolidBrush(x);
			if (gb != null)
			{
				g.FillRectangle(gb, r);
				gb.Dispose();
				gb = null;
			}
		}
		/// <summary>
		/// Returns a left-to-right y→z brush that the caller must dispose. The blend stops sit 12
		/// and 24 pixels from the left edge as fractions of r.Width, so the ramp keeps a fixed
		/// pixel width. Example: width 100 gives stops 0, 0.12, 0.12, 0.24, 1, reaching full z at
		/// 24 pixels. Only edge2 is capped, so r.Width should be at least 12. LinearGradientBrush
		/// rejects a zero-size rectangle.
		/// </summary>
		public Brush a(Rectangle r)
		{
			LinearGradientBrush mainBrush = new LinearGradientBrush(r, y, z, LinearGradientMode.Horizontal);
			Blend blend = new Blend(5);
			float edge1 = 12f / r.Width;
			float edge2 = 24f / r.Width;
			if (edge2 > 1f)
				edge2 = 1f;
			blend.Positions = new float[] { 0f, edge1, edge1, edge2, 1f };
			if (VisualStyleInformation.ColorScheme != global::a.cxq("ᒱᓘᓖᓎᒼᓝᓎᓊᓍ"))
				blend.Factors = new float[] { 0f, 0.2f, 0.21f, 1f, 1f };
			else
				blend.Factors = new float[] { 0f, 0.7f, 0.71f, 1f, 1f };
			mainBrush.Blend = blend;
			return mainBrush;
		}
		/// <summary>
		/// Behaves like the previous brush but uses A→B with stops at 13 and 25 pixels, after
		/// trimming one pixel of width. In the Office2007 tables B equals A, so the result is a
		/// solid color.
		/// </summary>
		public Brush b(Rectangle r)
		{
			r.Width -= 1;
			LinearGradientBrush mainBrush = new LinearGradientBrush(r, A, B, LinearGradientMode.Horizontal);
			Blend blend = new Blend(5);
			float edge1 = 13f / r.Width;
			float edge2 = 25f / r.Width;
			if (edge2 > 1f)
				edge2 = 1f;
			blend.Positions = new float[] { 0f, edge1, edge1, edge2, 1f };
			if (VisualStyleInformation.ColorScheme != global::a.cxq("ᒱᓘᓖᓎᒼᓝᓎᓊᓍ"))
				blend.Factors = new float[] { 0f, 0.5f, 0.51f, 1f, 1f };
			else
				blend.Factors = new float[] { 0f, 0.7f, 0.71f, 1f, 1f };
			mainBrush.Blend = blend;
			return mainBrush;
		}
		/// <summary>
		/// Fills a top-to-bottom n→o gradient; an empty rectangle is skipped because
		/// LinearGradientBrush would reject it.
		/// </summary>
		public void b(Graphics g, Rectangle r)
		{
			if (r.Width > 0 && r.Height > 0)
			{
				Brush mainBrush = new LinearGradientBrush(r, n, o, LinearGradientMode.Vertical);
				if (mainBrush != null)
				{
					g.FillRectangle(mainBrush, r);
					mainBrush.Dispose();
					mainBrush = null;
				}
			}
		}
		/// <summary>
		/// Returns G for ctrl and pressed together, H for pressed, F otherwise. The tables set F, G
		/// and H to the values of bhw, bhx and bhy, so these match the pens from a(bool, bool).
		/// </summary>
		public Color b(bool ctrl, bool pressed)
		{
			if (ctrl)
			{
				if (pressed)
					return G;
			}
			if (pressed)
				return H;
			return F;
		}
		/// <summary>
		/// When disabled and either flag is set, the result is x. Otherwise it is E for ctrl and
		/// pressed, D for ctrl alone, C for pressed alone, and null when neither flag is set,
		/// including when disabled. The caller must dispose a non-null brush; null means leave the
		/// background alone.
		/// </summary>
		public Brush a(bool enabled, bool ctrl, bool pressed)
		{
			if (!enabled)
			{
				if (pressed || ctrl)
					return new SolidBrush(x);
			}
			Brush b = null;
			if (ctrl)
			{
				if (pressed)
					b = new SolidBrush(E);
				else
					b = new SolidBrush(D);
			}
			else if (pressed)
				b = new SolidBrush(C);
			return b;
		}
		/// <summary>
		/// Grows r by 2 pixels on each side. When the item's b() is true, it fills with a(b(),
		/// true, c()), which gives E or D, or x when b() is false, and outlines in bhz. Otherwise
		/// it draws only an outline in a JNSCB.a mix of ControlDark and Window.
		/// </summary>
		public void a(Graphics g, Rectangle r, CommandItem button)
		{
			r.Inflate(2, 2);
			Pen outsideBorderPen = null;
			if (((ControlItem)button).b())
			{
				Brush runBrush = this.a(((ControlItem)button).b(), true, button.c());
				if (runBrush != null)
				{
					g.FillRectangle(runBrush, r);
					runBrush.Dispose();
					runBrush = null;
				}
				outsideBorderPen = new Pen(bhz);
			}
			else
			{
				outsideBorderPen = new Pen(JNSCB.a(SystemColors.ControlDark, SystemColors.Window, 0.9f));
			}
			JNSCB.a(g, outsideBorderPen, r);
			outsideBorderPen.Dispose();
			outsideBorderPen = null;
		}
		public void a(Graphics g, ControlItem split)
		{
			Rectangle temp = split.Bounds;
			temp.Inflate(-1, -1);
			Brush b = this.a(true, split.d(), split.c());
			if (b == null)
			{
				b = new SolidBrush(I);
			}
			if (b != null)
			{
				g.FillRectangle(b, temp);
				b.Dispose();
				b = null;
			}
			if (split.d() || split.c())
			{
				using (Pen p = this.a(split.c(), split.d()))
				{
					temp = JNSCB.a(g, p, temp);
				}
			}
			int left = temp.Left + (temp.Width - temp.Width / 2) / 2;
			{
				Brush tBided3DBrush = new SolidBrush(J);
				{
					Brush tBided3DBrush1 = SystemBrushes.Window;
					for (int x = temp.Width / 2; x >= 4; x -= 4)
					{
						Rectangle rtemp = new Rectangle(left, temp.Top + 2, 2, 2);
						g.FillRectangle(tBided3DBrush, rtemp);
						rtemp.Offset(1, 1);
						g.FillRectangle(tBided3DBrush1, rtemp);
						left = left + 4;
					}
					tBided3DBrush.Dispose();
					tBided3DBrush = null;
				}
			}
		}
		/// <summary>
		/// Fills a band gradient from s to t, top to bottom for horizontal bands and left to right
		/// otherwise. For styles other than Office2007, the brush rectangle is grown by 1 pixel so
		/// the end colors fall just outside the fill. Office2003 and VS2005 receive a JNSCB.a blend
		/// sized to the band thickness, whose factor array of five entries must match that blend's
		/// positions.
		/// </summary>
		private void FillBandBackground(Graphics g, Rectangle r, bool horz, bool oldColor, VisualStyle Office2007)
		{
			if (r.Width <= 0 || r.Height <= 0)
				return;
			LinearGradientMode glm = LinearGradientMode.Vertical;
			if (!horz)
				glm = LinearGradientMode.Horizontal;
			LinearGradientBrush mainBrush;
			if (Office2007 != VisualStyle.Office2007)
			{
				r.Inflate(1, 1);
				mainBrush = new LinearGradientBrush(r, s, t, glm);
				r.Inflate(-1, -1);
			}
			else
				mainBrush = new LinearGradientBrush(r, s, t, glm);
			if (Office2007 == VisualStyle.Office2003 || Office2007 == VisualStyle.VS2005)
			{
				Blend bend = null;
				if (horz)
					bend = JNSCB.a(r.Height);
				else
					bend = JNSCB.a(r.Width);
				if (VisualStyleInformation.ColorScheme != global::a.cxq("ᒱᓘᓖᓎᒼᓝᓎᓊᓍ"))
					bend.Factors = new float[] { 0f, 0.17f, 0.19f, 1f, 1f };
				else
					bend.Factors = new float[] { 0f, 0.6f, 0.6f, 1f, 1f };
				mainBrush.Blend = bend;
			}
			// Without oldColor, the band is a plain rectangle. With it, the band becomes an
			// anti-aliased octagon outlined with a pen cut from the same gradient, plus a line in
			// u along the bottom edge (horizontal) or the right edge (vertical).
			if (!oldColor)
			{
				g.FillRectangle(mainBrush, r);
				mainBrush.Dispose();
				mainBrush = null;
			}
			else
			{
				Pen brd = new Pen(u);
				Pen tmpPen = new Pen(mainBrush);
				SmoothingMode smM = g.SmoothingMode;
				g.SmoothingMode = SmoothingMode.AntiAlias;
				GraphicsPath path = new GraphicsPath();
				Point[] tmpPoints = new Point[8];
				path.StartFigure();
				if (horz)
				{
					// Insets 1 pixel at the top and bottom. Example: r = (0, 0, 100, 24) gives
					// corners (0,3), (1,1), (96,1), (98,3), (98,21), (96,22), (1,22), (0,21), and
					// the u line at y 23 from x 2 to 96.
					r.Y += 1;
					r.Height -= 2;
					tmpPoints[0] = new Point(r.Left, r.Top + 2);
					tmpPoints[1] = new Point(r.Left + 1, r.Top);
					tmpPoints[2] = new Point(r.Right - 4, r.Top);
					tmpPoints[3] = new Point(r.Right - 2, r.Top + 2);
					tmpPoints[4] = new Point(r.Right - 2, r.Bottom - 2);
					tmpPoints[5] = new Point(r.Right - 4, r.Bottom - 1);
					tmpPoints[6] = new Point(r.Left + 1, r.Bottom - 1);
					tmpPoints[7] = new Point(r.Left, r.Bottom - 2);
				}
				else
				{
					// For vertical bands the inset is 1 pixel on the left and 2 on the right, and
					// the u line runs down the new right edge.
					r.X += 1;
					r.Width -= 3;
					tmpPoints[0] = new Point(r.Left + 2, r.Top);
					tmpPoints[1] = new Point(r.Left, r.Top + 1);
					tmpPoints[2] = new Point(r.Left, r.Bottom - 4);
					tmpPoints[3] = new Point(r.X + 2, r.Bottom - 2);
					tmpPoints[4] = new Point(r.Right - 2, r.Bottom - 2);
					tmpPoints[5] = new Point(r.Right - 1, r.Bottom - 4);
					tmpPoints[6] = new Point(r.Right - 1, r.Top + 1);
					tmpPoints[7] = new Point(r.Right - 2, r.Top);
				}
				path.AddPolygon(tmpPoints);
				path.CloseAllFigures();
				g.SmoothingMode = SmoothingMode.AntiAlias;
				g.DrawPath(tmpPen, path);
				g.FillPath(mainBrush, path);
				if (horz)
					g.DrawLine(brd, r.X + 2, r.Bottom, r.Right - 4, r.Bottom);
				else
					g.DrawLine(brd, r.Right, r.Y + 2, r.Right, r.Bottom - 4);
				// The caller's smoothing mode is restored before the path, pens and brush are
				// disposed.
				g.SmoothingMode = smM;
				path.Dispose();
				path = null;
				tmpPen.Dispose();
				tmpPen = null;
				mainBrush.Dispose();
				mainBrush = null;
				brd.Dispose();
				brd = null;
			}
		}
		/// <summary>
		/// When pressed, idxs must hold only CommandItemGroup entries; foreach casts each one and
		/// would throw otherwise. Each group gets its own band, stacked downward with height b.
		/// When not pressed, one band fills r. vert is passed through as FillBandBackground's horz
		/// argument.
		/// </summary>
		public void a(Graphics g, Rectangle r, bool vert, bool oldStyle, bool pressed, ArrayList idxs, VisualStyle Office2007)
		{
			if (pressed)
			{
				Rectangle tmpR = r;
				foreach (CommandItemGroup i in idxs)
				{
					tmpR.Height = i.b;
					this.FillBandBackground(g, tmpR, vert, oldStyle, Office2007);
					tmpR.Y += i.b;
				}
			}
			else
			{
				this.FillBandBackground(g, r, vert, oldStyle, Office2007);
			}
		}
		/// <summary>
		/// Fills an anti-aliased octagon. When pressed, the shape is shifted down 1 pixel with a
		/// top-to-bottom gradient and the brush is 2 pixels taller. Otherwise it is shifted right 1
		/// pixel with a left-to-right gradient and the brush is 2 pixels wider. Colors follow the
		/// usual horz/oldStyle choice, with v→w as the plain case. The path is outlined with a pen
		/// cut from the brush, then filled.
		/// </summary>
		public void a(Graphics g, Rectangle r, bool horz, bool oldStyle, bool pressed)
		{
			if (r.Width <= 0 || r.Height <= 0)
				return;
			GraphicsPath path = new GraphicsPath();
			LinearGradientMode glm = LinearGradientMode.Vertical;
			path.StartFigure();
			if (pressed)
			{
				r.Y += 1;
				Point[] tmpPoints1 = new Point[8];
				tmpPoints1[0] = new Point(r.X, r.Top);
				tmpPoints1[1] = new Point(r.Right - 3, r.Top);
				tmpPoints1[2] = new Point(r.Right - 1, r.Top + 2);
				tmpPoints1[3] = new Point(r.Right - 1, r.Bottom - 3);
				tmpPoints1[4] = new Point(r.Right - 3, r.Bottom - 1);
				tmpPoints1[5] = new Point(r.X, r.Bottom - 1);
				tmpPoints1[6] = new Point(r.X + 2, r.Bottom - 2);
				tmpPoints1[7] = new Point(r.X + 2, r.Top + 1);
				path.AddPolygon(tmpPoints1);
				path.CloseAllFigures();
				r.Height += 2;
			}
			else
			{
				r.X += 1;
				Point[] tmpPoints2 = new Point[8];
				tmpPoints2[0] = new Point(r.X, r.Top);
				tmpPoints2[1] = new Point(r.X, r.Bottom - 3);
				tmpPoints2[2] = new Point(r.X + 2, r.Bottom - 1);
				tmpPoints2[3] = new Point(r.Right - 3, r.Bottom - 1);
				tmpPoints2[4] = new Point(r.Right - 1, r.Bottom - 3);
				tmpPoints2[5] = new Point(r.Right, r.Top);
				tmpPoints2[6] = new Point(r.Right - 2, r.Top + 2);
				tmpPoints2[7] = new Point(r.X + 1, r.Top + 2);
				path.AddPolygon(tmpPoints2);
				r.Width += 2;
				glm = LinearGradientMode.Horizontal;
			}
			path.CloseAllFigures();
			LinearGradientBrush mainBrush = null;
			if (horz && oldStyle != false)
				mainBrush = new LinearGradientBrush(r, k, l, glm);
			else if (horz)
				mainBrush = new LinearGradientBrush(r, bic, bid, glm);
			else if (oldStyle)
				mainBrush = new LinearGradientBrush(r, bia, bib, glm);
			else
				mainBrush = new LinearGradientBrush(r, v, w, glm);
			Pen borderPen = null;
			SmoothingMode sd = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			Color c = JNSCB.a(SystemColors.ControlDark, SystemColors.Window, 0.75f);
			Blend gendbl = new Blend(3);
			gendbl.Positions = new float[] { 0f, 0.5f, 1f };
			gendbl.Factors = new float[] { 0f, 0.5f, 1f };
			mainBrush.Blend = gendbl;
			borderPen = new Pen(mainBrush);
			g.DrawPath(borderPen, path);
			g.FillPath(mainBrush, path);
			g.SmoothingMode = sd;
			path.Dispose();
			path = null;
			mainBrush.Dispose();
			mainBrush = null;
			borderPen.Dispose();
			borderPen = null;
		}
		/// <summary>
		/// Draws a top line in Z, then splits the rest at 40% of the full height into V→W over X→Y.
		/// Example: height 21 gives an 8-row upper part starting one row below the line and a
		/// 12-row lower part. It returns after drawing only the line when either part is empty.
		/// </summary>
		public void c(Graphics g, Rectangle r)
		{
			using (Pen p = new Pen(Z))
			{
				g.DrawLine(p, r.X, r.Y, r.Right - 1, r.Y);
			}
			int mHeiht = (int)(r.Height * 0.4f);
			Rectangle r1 = new Rectangle(r.X, r.Y + 1, r.Width, mHeiht);
			Rectangle r2 = new Rectangle(r.X, r1.Bottom, r.Width, r.Bottom - r1.Bottom);
			if (r1.Height <= 0 || r1.Width <= 0)
				return;
			if (r2.Height <= 0 || r1.Width <= 0)
				return;
			using (Brush b1 = new LinearGradientBrush(r1, V, W, LinearGradientMode.Vertical))
			{
				g.FillRectangle(b1, r1);
			}
			using (Brush b2 = new LinearGradientBrush(r2, X, Y, LinearGradientMode.Vertical))
			{
				g.FillRectangle(b2, r2);
			}
		}
		/// <summary>
		/// On the palette path (bie false), fills a top-to-bottom gradient from field r to q. On
		/// the themed path, it fills Control and then draws five fixed shades on the top rows and
		/// five on the bottom rows. One shade set is used when the scheme equals the literal tested
		/// for isMetallic, and the other set otherwise.
		/// </summary>
		public void d(Graphics g, Rectangle r)
		{
			LinearGradientBrush mainBrush;
			if (!bie)
			{
				if (r.Width > 0 && r.Height > 0)
				{
					// this.r is the palette field; the parameter r hides it.
					mainBrush = new LinearGradientBrush(r, this.r, q, LinearGradientMode.Vertical);
					g.FillRectangle(mainBrush, r);
					mainBrush.Dispose();
				}
				return;
			}
			g.FillRectangle(SystemBrushes.Control, r);
			bool isMetallic = VisualStyleInformation.ColorScheme == global::a.cxq("ᒶᓎᓝᓊᓕᓕᓒᓌ");
			Color mPen;
			if (!isMetallic)
			{
				mPen = Color.FromArgb(149, 147, 133);
			}
			else
			{
				mPen = Color.FromArgb(138, 139, 143);
			}
			Pen p = new Pen(mPen);
			g.DrawLine(p, r.X, r.Y, r.Right, r.Y);
			p.Dispose();
			p = null;
			if (!isMetallic)
			{
				mPen = Color.FromArgb(192, 193, 188);
			}
			else
			{
				mPen = Color.FromArgb(181, 182, 186);
			}
			p = new Pen(mPen);
			g.DrawLine(p, r.X, r.Y + 1, r.Right, r.Y + 1);
			p.Dispose();
			p = null;
			if (!isMetallic)
			{
				mPen = Color.FromArgb(216, 215, 205);
			}
			else
			{
				mPen = Color.FromArgb(203, 204, 208);
			}
			p = new Pen(mPen);
			g.DrawLine(p, r.X, r.Y + 2, r.Right, r.Y + 2);
			p.Dispose();
			p = null;
			if (!isMetallic)
			{
				mPen = Color.FromArgb(232, 229, 212);
			}
			else
			{
				mPen = Color.FromArgb(219, 220, 225);
			}
			p = new Pen(mPen);
			g.DrawLine(p, r.X, r.Y + 3, r.Right, r.Y + 3);
			p.Dispose();
			p = null;
			if (!isMetallic)
			{
				mPen = Color.FromArgb(238, 235, 217);
			}
			else
			{
				mPen = Color.FromArgb(224, 225, 230);
			}
			p = new Pen(mPen);
			g.DrawLine(p, r.X, r.Y + 4, r.Right, r.Y + 4);
			p.Dispose();
			p = null;
			if (!isMetallic)
			{
				mPen = Color.FromArgb(234, 230, 211);
			}
			else
			{
				mPen = Color.FromArgb(216, 217, 223);
			}
			p = new Pen(mPen);
			g.DrawLine(p, r.X, r.Bottom - 6, r.Right, r.Bottom - 6);
			p.Dispose();
			p = null;
			if (!isMetallic)
			{
				mPen = Color.FromArgb(231, 228, 209);
			}
			else
			{
				mPen = Color.FromArgb(212, 213, 219);
			}
			p = new Pen(mPen);
			g.DrawLine(p, r.X, r.Bottom - 5, r.Right, r.Bottom - 5);
			p.Dispose();
			p = null;
			if (!isMetallic)
			{
				mPen = Color.FromArgb(227, 225, 205);
			}
			else
			{
				mPen = Color.FromArgb(206, 207, 213);
			}
			p = new Pen(mPen);
			g.DrawLine(p, r.X, r.Bottom - 4, r.Right, r.Bottom - 4);
			p.Dispose();
			p = null;
			if (!isMetallic)
			{
				mPen = Color.FromArgb(221, 219, 199);
			}
			else
			{
				mPen = Color.FromArgb(211, 211, 216);
			}
			p = new Pen(mPen);
			g.DrawLine(p, r.X, r.Bottom - 3, r.Right, r.Bottom - 3);
			p.Dispose();
			p = null;
			if (!isMetallic)
			{
				mPen = Color.FromArgb(217, 214, 192);
			}
			else
			{
				mPen = Color.FromArgb(200, 201, 208);
			}
			p = new Pen(mPen);
			g.DrawLine(p, r.X, r.Bottom - 2, r.Right, r.Bottom - 2);
			p.Dispose();
			p = null;
			if (!isMetallic)
			{
				mPen = Color.FromArgb(223, 220, 202);
			}
			else
			{
				mPen = Color.FromArgb(209, 210, 215);
			}
			p = new Pen(mPen);
			g.DrawLine(p, r.X, r.Bottom - 1, r.Right, r.Bottom - 1);
			p.Dispose();
			p = null;
		}
		/// <summary>
		/// Returns at once when r1R2007 is empty. On the palette path, Top and Bottom docks fill
		/// clientR with r and overlay a q→r gradient; Left fills with q, Right with r, and other
		/// dock values paint nothing. On the themed path, Office2007 fills with q. Other themed
		/// styles fill a gradient stretched to the client height, then draw three edge lines, light
		/// to dark.
		/// </summary>
		public void a(Graphics g, Rectangle clientR, Rectangle r1R2007, bool horz, DockStyle dock, VisualStyle Office2007)
		{
			if (r1R2007.Width <= 0 || r1R2007.Height <= 0)
				return;
			LinearGradientBrush brsh = null;
			if (!bie)
			{
				SolidBrush brsh2 = null;
				switch (dock)
				{
					case DockStyle.Top:
					case DockStyle.Bottom:
						brsh2 = new SolidBrush(r);
						g.FillRectangle(brsh2, clientR);
						// The overlay gradient has a fixed width of 700 pixels; in a wider client
						// area, the part beyond it keeps the solid r fill.
						r1R2007.Width = 700;
						brsh = new LinearGradientBrush(r1R2007, q, r, LinearGradientMode.Horizontal);
						g.FillRectangle(brsh, r1R2007);
						break;
					case DockStyle.Left:
						brsh2 = new SolidBrush(q);
						g.FillRectangle(brsh2, clientR);
						break;
					case DockStyle.Right:
						brsh2 = new SolidBrush(r);
						g.FillRectangle(brsh2, clientR);
						break;
				}
				if (brsh2 != null)
				{
					brsh2.Dispose();
					brsh2 = null;
				}
			}
			else if (Office2007 == VisualStyle.Office2007)
			{
				using (Brush brsh2 = new SolidBrush(q))
					g.FillRectangle(brsh2, clientR);
			}
			else
			{
				// The brush rectangle takes the client's height and top, so the gradient spans the
				// whole bar while its width still comes from r1R2007.
				r1R2007.Height = clientR.Height;
				r1R2007.Y = clientR.Y;
				if (VisualStyleInformation.ColorScheme == global::a.cxq("ᒶᓎᓝᓊᓕᓕᓒᓌ"))
				{
					brsh = new LinearGradientBrush(r1R2007, q, r, LinearGradientMode.Horizontal);
					g.FillRectangle(brsh, clientR);
				}
				else
				{
					// Under every scheme except the one tested above, the gradient runs diagonally
					// with a four-stop blend that reaches 50% at one third and 75% at two thirds.
					LinearGradientBrush diagonalBrush = new LinearGradientBrush(r1R2007, q, r, LinearGradientMode.ForwardDiagonal);
					Blend gendbl3b = new Blend(4);
					gendbl3b.Positions = new float[] { 0f, 0.33f, 0.66f, 1f };
					gendbl3b.Factors = new float[] { 0f, 0.5f, 0.75f, 1f };
					diagonalBrush.Blend = gendbl3b;
					g.FillRectangle(diagonalBrush, clientR);
					diagonalBrush.Dispose();
					diagonalBrush = null;
					if (horz)
					{
						// A Top-docked horizontal bar gets its three lines on the last three rows;
						// other docks get them on the first three rows. The vertical branch uses
						// the right-most three columns for Left docks.
						if (dock == DockStyle.Top)
							clientR.Y = clientR.Bottom - 3;
						Pen pen6v6 = new Pen(Color.FromArgb(233, 232, 221));
						g.DrawLine(pen6v6, clientR.X, clientR.Y, clientR.Right - 1, clientR.Y);
						pen6v6.Dispose();
						pen6v6 = null;
						clientR.Y += 1;
						pen6v6 = new Pen(Color.FromArgb(224, 223, 208));
						g.DrawLine(pen6v6, clientR.X, clientR.Y, clientR.Right - 1, clientR.Y);
						pen6v6.Dispose();
						pen6v6 = null;
						clientR.Y += 1;
						pen6v6 = new Pen(Color.FromArgb(205, 202, 187));
						g.DrawLine(pen6v6, clientR.X, clientR.Y, clientR.Right - 1, clientR.Y);
						pen6v6.Dispose();
						pen6v6 = null;
					}
					else
					{
						if (dock == DockStyle.Left)
							clientR.X = clientR.Right - 3;
						Pen pen6v6 = new Pen(Color.FromArgb(233, 232, 221));
						g.DrawLine(pen6v6, clientR.X, clientR.Y, clientR.X, clientR.Bottom - 1);
						pen6v6.Dispose();
						pen6v6 = null;
						clientR.X += 1;
						pen6v6 = new Pen(Color.FromArgb(224, 223, 208));
						g.DrawLine(pen6v6, clientR.X, clientR.Y, clientR.X, clientR.Bottom - 1);
						pen6v6.Dispose();
						pen6v6 = null;
						clientR.X += 1;
						pen6v6 = new Pen(Color.FromArgb(205, 202, 187));
						g.DrawLine(pen6v6, clientR.X, clientR.Y, clientR.X, clientR.Bottom - 1);
						pen6v6.Dispose();
						pen6v6 = null;
					}
				}
			}
			if (brsh != null)
			{
				brsh.Dispose();
				brsh = null;
			}
		}
		/// <summary>
		/// Creates its own renderer instead of using the shared one. horz picks HotChecked,
		/// otherwise Checked, and nothing is drawn when the element is missing.
		/// </summary>
		public static void d(Graphics g, Rectangle r, bool horz)
		{
			VisualStyleElement vse;
			if (horz)
			{
				vse = VisualStyleElement.ToolBar.Button.HotChecked;
			}
			else
			{
				vse = VisualStyleElement.ToolBar.Button.Checked;
			}
			if (VisualStyleRenderer.IsElementDefined(vse))
			{
				VisualStyleRenderer rend = new VisualStyleRenderer(vse);
				rend.DrawBackground(g, r);
			}
		}
		/// <summary>
		/// State priority: disabled, then focused and pressed, then pressed or hot, then focused,
		/// then normal, so pressed without focus shows Hot. The part follows tick placement and
		/// orientation: none or bottom/right, top/left, or both. The state numbers come from
		/// ThumbBottom and are combined with the chosen part through CreateElement under the
		/// looked-up class name; partt stays 0 for any other TickStyle.
		/// </summary>
		public void a(Graphics g, Rectangle r, Orientation orient, TickStyle ticks, bool enabled, bool focused, bool pressed, bool hot)
		{
			int statee = VisualStyleElement.TrackBar.ThumbBottom.Normal.State;
			if (!enabled)
				statee = VisualStyleElement.TrackBar.ThumbBottom.Disabled.State;
			else if (focused && pressed != false)
				statee = VisualStyleElement.TrackBar.ThumbBottom.Pressed.State;
			else if (pressed || hot)
				statee = VisualStyleElement.TrackBar.ThumbBottom.Hot.State;
			else if (focused)
				statee = VisualStyleElement.TrackBar.ThumbBottom.Focused.State;
			int partt = 0;
			switch (ticks)
			{
				case TickStyle.None:
				case TickStyle.BottomRight:

					if (orient == Orientation.Horizontal)
						partt = VisualStyleElement.TrackBar.ThumbBottom.Normal.Part;
					else
						partt = VisualStyleElement.TrackBar.ThumbRight.Normal.Part;
					break;
				case TickStyle.TopLeft:
					if (orient == Orientation.Horizontal)
						partt = VisualStyleElement.TrackBar.ThumbTop.Normal.Part;
					else
						partt = VisualStyleElement.TrackBar.ThumbLeft.Normal.Part;
					break;
				case TickStyle.Both:
					if (orient == Orientation.Horizontal)
						partt = VisualStyleElement.TrackBar.Thumb.Normal.Part;
					else
						partt = VisualStyleElement.TrackBar.ThumbVertical.Normal.Part;
					break;
			}
			VisualStyleElement vse = VisualStyleElement.CreateElement(global::a.cxq("ᒽᓛᓊᓌᓔᒫᓊᓛ"), partt, statee);
			if (TrySetElement(vse))
				renderer.DrawBackground(g, r);
		}
		/// <summary>
		/// Draws the horizontal or vertical track into tiker, then the thumb into thumb through the
		/// overload above.
		/// </summary>
		public void a(Graphics g, Rectangle r, Rectangle tiker, Rectangle thumb, Orientation orient, TickStyle ticks, bool enabled, bool focused, bool pressed, bool hot)
		{
			if (orient == Orientation.Horizontal)
			{
				VisualStyleElement vse = VisualStyleElement.TrackBar.Track.Normal;
				if (TrySetElement(vse))
					renderer.DrawBackground(g, tiker);
			}
			else
			{
				VisualStyleElement vse = VisualStyleElement.TrackBar.TrackVertical.Normal;
				if (TrySetElement(vse))
					renderer.DrawBackground(g, tiker);
			}
			this.a(g, thumb, orient, ticks, enabled, focused, pressed, hot);
		}
		/// <summary>
		/// A negative perc draws nothing. The frame goes into r inset by 2 pixels. The chunk goes
		/// into a further 3-pixel inset, widened by 1 and scaled by perc with integer division.
		/// Example: width 110 gives a frame of 106 and a 50% chunk of 101 × 50 / 100 = 50 pixels.
		/// </summary>
		public void a(Graphics g, Rectangle r, int perc)
		{
			if (perc < 0)
				return;
			r.Inflate(-2, -2);
			Rectangle r2 = r;
			r2.Inflate(-3, -3);
			r2.Width += 1;
			r2.Width = r2.Width * perc / 100;
			VisualStyleElement vse = VisualStyleElement.ProgressBar.Bar.Normal;
			if (TrySetElement(vse))
				renderer.DrawBackground(g, r);
			vse = VisualStyleElement.ProgressBar.Chunk.Normal;
			if (TrySetElement(vse))
				renderer.DrawBackground(g, r2);
		}
		/// <summary>
		/// Draws six dots in a staircase: three on the row 4 pixels above the bottom, two on the
		/// row at 8, and one at 12, each column 4 pixels apart from the right edge. Example: r =
		/// (0, 0, 16, 16) puts dots at (12,12), (8,12), (4,12), (12,8), (8,8), (12,4). Each dot is
		/// a dark 2×2 square, a light 2×2 square 1 pixel down-right, and a mid-tone pixel on that
		/// corner.
		/// </summary>
		private void DrawClassicSizeGrip(Graphics g, Rectangle r)
		{
			Brush b1 = null;
			Brush b2 = null;
			Brush b3 = null;
			b1 = new SolidBrush(Color.FromArgb(40, 50, 71));
			b2 = new SolidBrush(Color.FromArgb(249, 249, 251));
			b3 = new SolidBrush(Color.FromArgb(97, 116, 142));
			Rectangle tempRect = r;
			tempRect.Width -= 4;
			Rectangle tR;
			for (int i = 0; i < 3; i++)
			{
				tR = new Rectangle(tempRect.Right, tempRect.Bottom - 4, 2, 2);
				g.FillRectangle(b1, tR);
				tR.Offset(1, 1);
				g.FillRectangle(b2, tR);
				tR.Size = new Size(1, 1);
				g.FillRectangle(b3, tR);
				tempRect.Width -= 4;
			}
			tempRect.Width = r.Width - 4;
			tempRect.Height -= 4;
			for (int i = 0; i < 2; i++)
			{
				tR = new Rectangle(tempRect.Right, tempRect.Bottom - 4, 2, 2);
				g.FillRectangle(b1, tR);
				tR.Offset(1, 1);
				g.FillRectangle(b2, tR);
				tR.Size = new Size(1, 1);
				g.FillRectangle(b3, tR);
				tempRect.Width -= 4;
			}
			tempRect.Width = r.Width - 4;
			tR = new Rectangle(tempRect.Right, tempRect.Bottom - 8, 2, 2);
			g.FillRectangle(b1, tR);
			tR.Offset(1, 1);
			g.FillRectangle(b2, tR);
			tR.Size = new Size(1, 1);
			g.FillRectangle(b3, tR);
			b1.Dispose();
			b1 = null;
			b2.Dispose();
			b2 = null;
			b3.Dispose();
			b3 = null;
		}
		/// <summary>
		/// Uses the same six-dot layout as the classic grip, but the light square is drawn first
		/// and the dark square 1 pixel up-left on top of it. The Blue scheme uses bhv at alpha 220
		/// with white at 200; other schemes use opaque K with white at 220.
		/// </summary>
		private void DrawOffice2007SizeGrip(Graphics g, Rectangle r)
		{
			Brush b1 = null;
			Brush b2 = null;
			if (office2007Scheme == Office2007ColorScheme.Blue)
			{
				b1 = new SolidBrush(Color.FromArgb(220, bhv));
				b2 = new SolidBrush(Color.FromArgb(200, Color.White));
			}
			else
			{
				b1 = new SolidBrush(K);
				b2 = new SolidBrush(Color.FromArgb(220, Color.White));
			}
			Rectangle tempRect = r;
			tempRect.Width -= 4;
			Rectangle tR;
			for (int i = 0; i < 3; i++)
			{
				tR = new Rectangle(tempRect.Right, tempRect.Bottom - 4, 2, 2);
				g.FillRectangle(b2, tR);
				tR.Offset(-1, -1);
				g.FillRectangle(b1, tR);
				tempRect.Width -= 4;
			}
			tempRect.Width = r.Width - 4;
			tempRect.Height -= 4;
			for (int i = 0; i < 2; i++)
			{
				tR = new Rectangle(tempRect.Right, tempRect.Bottom - 4, 2, 2);
				g.FillRectangle(b2, tR);
				tR.Offset(-1, -1);
				g.FillRectangle(b1, tR);
				tempRect.Width -= 4;
			}
			tempRect.Width = r.Width - 4;
			tR = new Rectangle(tempRect.Right, tempRect.Bottom - 8, 2, 2);
			g.FillRectangle(b2, tR);
			tR.Offset(-1, -1);
			g.FillRectangle(b1, tR);
			b1.Dispose();
			b1 = null;
			b2.Dispose();
			b2 = null;
		}
		/// <summary>
		/// Office2007 takes precedence over bie. Palette styles draw the classic grip, and themed
		/// styles draw the theme's status gripper when it is defined.
		/// </summary>
		public void a(Graphics g, Rectangle r, VisualStyle Office2007)
		{
			if (Office2007 == VisualStyle.Office2007)
			{
				this.DrawOffice2007SizeGrip(g, r);
				return;
			}
			if (!bie)
			{
				DrawClassicSizeGrip(g, r);
				return;
			}
			VisualStyleElement vse = VisualStyleElement.Status.Gripper.Normal;
			if (TrySetElement(vse))
				renderer.DrawBackground(g, r);
		}
		/// <summary>
		/// Office2007 draws two vertical lines at the right edge, K then white. Office2003 and
		/// VS2005 outline r with a system pen through JNSCB.a. Other styles draw the theme's status
		/// pane.
		/// </summary>
		public void b(Graphics g, Rectangle r, VisualStyle Office2007)
		{
			if (Office2007 == VisualStyle.Office2007)
			{
				using (Pen lp = new Pen(K))
				{
					g.DrawLine(lp, r.Right - 2, r.Y, r.Right - 2, r.Bottom - 1);
				}
				g.DrawLine(Pens.White, r.Right - 1, r.Y, r.Right - 1, r.Bottom - 1);
				return;
			}
			if (Office2007 == VisualStyle.Office2003)
			{
				JNSCB.a(g, SystemPens.Highlight, r);
				return;
			}
			if (Office2007 == VisualStyle.VS2005)
			{
				JNSCB.a(g, SystemPens.ControlDark, r);
				return;
			}
			VisualStyleElement vse = VisualStyleElement.Status.Pane.Normal;
			if (TrySetElement(vse))
				renderer.DrawBackground(g, r);
		}
		/// <summary>
		/// Draws a small tool-window frame: the active small caption in titleR, then 3-pixel left,
		/// right and bottom strips below the caption. When dso is given, it adds a close button
		/// inset 2 pixels from its bounds, with c() as flat and c() together with d() as pressed.
		/// </summary>
		public void a(Graphics g, Rectangle clientR, Rectangle titleR, ControlItem dso)
		{
			VisualStyleElement vse = VisualStyleElement.Window.SmallCaption.Active;
			if (TrySetElement(vse))
				renderer.DrawBackground(g, titleR);
			Rectangle leftR = clientR;
			leftR.Y += titleR.Height;
			leftR.Height -= titleR.Height;
			leftR.Width = 3;
			vse = VisualStyleElement.Window.SmallFrameLeft.Active;
			if (TrySetElement(vse))
				renderer.DrawBackground(g, leftR);
			leftR = clientR;
			leftR.Y += titleR.Height;
			leftR.Height -= titleR.Height;
			leftR.X = clientR.Right - 3;
			leftR.Width = 3;
			vse = VisualStyleElement.Window.SmallFrameRight.Active;
			if (TrySetElement(vse))
				renderer.DrawBackground(g, leftR);
			leftR = clientR;
			leftR.Y = clientR.Bottom - 3;
			leftR.Height = 3;
			vse = VisualStyleElement.Window.SmallFrameBottom.Active;
			if (TrySetElement(vse))
				renderer.DrawBackground(g, leftR);
			if (dso != null)
			{
				Rectangle btnR = dso.Bounds;
				JNSCB.a(true, dso.c(), dso.d());
				btnR.Inflate(-2, -2);
				f(g, btnR, dso.c(), dso.c() && dso.d(), true);
			}
		}
		/// <summary>
		/// Top tabs are drawn in place. Bottom tabs render upright at r's size and then flip
		/// vertically, since Rotate180FlipX equals a vertical flip. Right and Left render with
		/// width and height swapped and rotate 90° clockwise, and Left is also mirrored
		/// horizontally. Any alignment other than Top, Bottom and Right takes the last branch.
		/// </summary>
		public void a(Graphics g, Rectangle r, Janus.Windows.UI.Tab.TabStripAlignment ta, int partId, int stateId, bool maskWhite)
		{
			if (ta == Janus.Windows.UI.Tab.TabStripAlignment.Top)
			{
				this.DrawThemePart(g, r, true, partId, stateId, maskWhite);
			}
			else
			{
				if (r.Height > 0 && r.Width > 0)
				{
					Bitmap b = null;
					Graphics cg = null;
					if (ta == Janus.Windows.UI.Tab.TabStripAlignment.Bottom)
					{
						Rectangle tr = new Rectangle(0, 0, r.Width, r.Height);
						b = new Bitmap(r.Width, r.Height);
						cg = Graphics.FromImage(b);
						this.DrawThemePart(cg, tr, false, partId, stateId, maskWhite);
						b.RotateFlip(RotateFlipType.Rotate180FlipX);
					}
					else if (ta == Janus.Windows.UI.Tab.TabStripAlignment.Right)
					{
						Rectangle tr = new Rectangle(0, 0, r.Height, r.Width);
						b = new Bitmap(r.Height, r.Width);
						cg = Graphics.FromImage(b);
						this.DrawThemePart(cg, tr, false, partId, stateId, maskWhite);
						b.RotateFlip(RotateFlipType.Rotate90FlipNone);
					}
					else
					{
						Rectangle tr = new Rectangle(0, 0, r.Height, r.Width);
						b = new Bitmap(r.Height, r.Width);
						cg = Graphics.FromImage(b);
						this.DrawThemePart(cg, tr, false, partId, stateId, maskWhite);
						b.RotateFlip(RotateFlipType.Rotate90FlipX);
					}
					g.DrawImageUnscaled(b, r);
					b.Dispose();
					b = null;
					cg.Dispose();
					cg = null;
				}
			}
		}
		/// <summary>
		/// Uses a new renderer per call and does nothing when the theme lacks the element.
		/// </summary>
		public static void a(Graphics g, Rectangle r, VisualStyleElement VSElement)
		{
			if (!VisualStyleRenderer.IsElementDefined(VSElement))
				return;
			VisualStyleRenderer r2 = new VisualStyleRenderer(VSElement);
			r2.DrawBackground(g, r);
		}
		/// <summary>
		/// State priority: disabled, then pressed with flat, then flat or pressed as Hot, then
		/// isDefault, then normal, so pressed without flat shows Hot.
		/// </summary>
		public void d(Graphics g, Rectangle r, bool flat, bool pressed, bool enabled, bool isDefault)
		{
			VisualStyleElement vse;
			if (!enabled)
				vse = VisualStyleElement.Button.PushButton.Disabled;
			else if (pressed && flat != false)
				vse = VisualStyleElement.Button.PushButton.Pressed;
			else if (flat || pressed)
				vse = VisualStyleElement.Button.PushButton.Hot;
			else if (isDefault)
				vse = VisualStyleElement.Button.PushButton.Default;
			else
				vse = VisualStyleElement.Button.PushButton.Normal;
			if (TrySetElement(vse))
				renderer.DrawBackground(g, r);
		}
		/// <summary>
		/// Returns whether anything was drawn, so callers can fall back to their own drawing when
		/// the theme lacks the drop-down button.
		/// </summary>
		public static bool czu(Graphics g, Rectangle r, bool flat, bool pressed, bool enabled)
		{
			VisualStyleElement vse;
			if (!enabled)
				vse = VisualStyleElement.ComboBox.DropDownButton.Disabled;
			else if (pressed)
				vse = VisualStyleElement.ComboBox.DropDownButton.Pressed;
			else if (flat)
				vse = VisualStyleElement.ComboBox.DropDownButton.Hot;
			else
				vse = VisualStyleElement.ComboBox.DropDownButton.Normal;
			if (!VisualStyleRenderer.IsElementDefined(vse))
				return false;
			VisualStyleRenderer r2 = new VisualStyleRenderer(vse);
			r2.DrawBackground(g, r);
			return true;
		}
		/// <summary>
		/// The thumb and its gripper are layered on the same rectangle; either layer is skipped
		/// when the theme lacks it.
		/// </summary>
		public void a(Graphics g, Rectangle r, bool flat, bool pressed)
		{
			VisualStyleElement vse;
			if (pressed)
				vse = VisualStyleElement.ScrollBar.ThumbButtonHorizontal.Pressed;
			else if (flat)
				vse = VisualStyleElement.ScrollBar.ThumbButtonHorizontal.Hot;
			else
				vse = VisualStyleElement.ScrollBar.ThumbButtonHorizontal.Normal;
			if (TrySetElement(vse))
				renderer.DrawBackground(g, r);
			if (TrySetElement(VisualStyleElement.ScrollBar.GripperHorizontal.Normal))
				renderer.DrawBackground(g, r);
		}
		/// <summary>
		/// All the scroll bar parts below use the same priority: disabled, then pressed, then flat
		/// treated as hot, then normal.
		/// </summary>
		public void b(Graphics g, Rectangle r, bool flat, bool pressed, bool enabled)
		{
			VisualStyleElement vse;
			if (!enabled)
				vse = VisualStyleElement.ScrollBar.LeftTrackHorizontal.Disabled;
			else if (pressed)
				vse = VisualStyleElement.ScrollBar.LeftTrackHorizontal.Pressed;
			else if (flat)
				vse = VisualStyleElement.ScrollBar.LeftTrackHorizontal.Hot;
			else
				vse = VisualStyleElement.ScrollBar.LeftTrackHorizontal.Normal;
			if (TrySetElement(vse))
				renderer.DrawBackground(g, r);
		}
		public void c(Graphics g, Rectangle r, bool flat, bool pressed, bool enabled)
		{
			VisualStyleElement vse;
			if (!enabled)
				vse = VisualStyleElement.ScrollBar.RightTrackHorizontal.Disabled;
			else if (pressed)
				vse = VisualStyleElement.ScrollBar.RightTrackHorizontal.Pressed;
			else if (flat)
				vse = VisualStyleElement.ScrollBar.RightTrackHorizontal.Hot;
			else
				vse = VisualStyleElement.ScrollBar.RightTrackHorizontal.Normal;
			if (TrySetElement(vse))
				renderer.DrawBackground(g, r);
		}
		public void d(Graphics g, Rectangle r, bool flat, bool pressed, bool enabled)
		{
			VisualStyleElement vse;
			if (!enabled)
				vse = VisualStyleElement.ScrollBar.ArrowButton.DownDisabled;
			else if (pressed)
				vse = VisualStyleElement.ScrollBar.ArrowButton.DownPressed;
			else if (flat)
				vse = VisualStyleElement.ScrollBar.ArrowButton.DownHot;
			else
				vse = VisualStyleElement.ScrollBar.ArrowButton.DownNormal;
			if (TrySetElement(vse))
				renderer.DrawBackground(g, r);
		}
		public void e(Graphics g, Rectangle r, bool flat, bool pressed, bool enabled)
		{
			VisualStyleElement vse;
			if (!enabled)
				vse = VisualStyleElement.ScrollBar.ArrowButton.RightDisabled;
			else if (pressed)
				vse = VisualStyleElement.ScrollBar.ArrowButton.RightPressed;
			else if (flat)
				vse = VisualStyleElement.ScrollBar.ArrowButton.RightHot;
			else
				vse = VisualStyleElement.ScrollBar.ArrowButton.RightNormal;
			if (TrySetElement(vse))
				renderer.DrawBackground(g, r);
		}
		/// <summary>
		/// Close button states follow the scroll bar priority; the frame drawn by the caption
		/// overload calls this.
		/// </summary>
		public void f(Graphics g, Rectangle r, bool flat, bool pressed, bool enabled)
		{
			VisualStyleElement vse;
			if (!enabled)
				vse = VisualStyleElement.Window.CloseButton.Disabled;
			else if (pressed)
				vse = VisualStyleElement.Window.CloseButton.Pressed;
			else if (flat)
				vse = VisualStyleElement.Window.CloseButton.Hot;
			else
				vse = VisualStyleElement.Window.CloseButton.Normal;
			if (TrySetElement(vse))
				renderer.DrawBackground(g, r);
		}
		public void g(Graphics g, Rectangle r, bool flat, bool pressed, bool enabled)
		{
			VisualStyleElement vse;
			if (!enabled)
				vse = VisualStyleElement.ScrollBar.ArrowButton.LeftDisabled;
			else if (pressed)
				vse = VisualStyleElement.ScrollBar.ArrowButton.LeftPressed;
			else if (flat)
				vse = VisualStyleElement.ScrollBar.ArrowButton.LeftHot;
			else
				vse = VisualStyleElement.ScrollBar.ArrowButton.LeftNormal;
			if (TrySetElement(vse))
				renderer.DrawBackground(g, r);
		}
		public void h(Graphics g, Rectangle r, bool flat, bool pressed, bool enabled)
		{
			VisualStyleElement vse;
			if (!enabled)
				vse = VisualStyleElement.ScrollBar.ArrowButton.UpDisabled;
			else if (pressed)
				vse = VisualStyleElement.ScrollBar.ArrowButton.UpPressed;
			else if (flat)
				vse = VisualStyleElement.ScrollBar.ArrowButton.UpHot;
			else
				vse = VisualStyleElement.ScrollBar.ArrowButton.UpNormal;
			if (TrySetElement(vse))
				renderer.DrawBackground(g, r);
		}
		public void i(Graphics g, Rectangle r, bool flat, bool pressed, bool enabled)
		{
			VisualStyleElement vse;
			if (!enabled)
				vse = VisualStyleElement.ScrollBar.LowerTrackVertical.Disabled;
			else if (pressed)
				vse = VisualStyleElement.ScrollBar.LowerTrackVertical.Pressed;
			else if (flat)
				vse = VisualStyleElement.ScrollBar.LowerTrackVertical.Hot;
			else
				vse = VisualStyleElement.ScrollBar.LowerTrackVertical.Normal;
			if (TrySetElement(vse))
				renderer.DrawBackground(g, r);
		}
		/// <summary>
		/// Vertical counterpart of the horizontal thumb: the thumb is drawn first and the gripper
		/// over it.
		/// </summary>
		public void b(Graphics g, Rectangle r, bool flat, bool pressed)
		{
			VisualStyleElement vse;
			if (pressed)
				vse = VisualStyleElement.ScrollBar.ThumbButtonVertical.Pressed;
			else if (flat)
				vse = VisualStyleElement.ScrollBar.ThumbButtonVertical.Hot;
			else
				vse = VisualStyleElement.ScrollBar.ThumbButtonVertical.Normal;
			if (TrySetElement(vse))
				renderer.DrawBackground(g, r);
			if (TrySetElement(VisualStyleElement.ScrollBar.GripperVertical.Normal))
				renderer.DrawBackground(g, r);
		}
		public void j(Graphics g, Rectangle r, bool flat, bool pressed, bool enabled)
		{
			VisualStyleElement vse;
			if (!enabled)
				vse = VisualStyleElement.ScrollBar.UpperTrackVertical.Disabled;
			else if (pressed)
				vse = VisualStyleElement.ScrollBar.UpperTrackVertical.Pressed;
			else if (flat)
				vse = VisualStyleElement.ScrollBar.UpperTrackVertical.Hot;
			else
				vse = VisualStyleElement.ScrollBar.UpperTrackVertical.Normal;
			if (TrySetElement(vse))
				renderer.DrawBackground(g, r);
		}
		/// <summary>
		/// Checked and unchecked radio states each follow the disabled, pressed, hot, normal
		/// priority.
		/// </summary>
		public void e(Graphics g, Rectangle r, bool flat, bool pressed, bool isChecked, bool enabled)
		{
			VisualStyleElement vse;
			if (isChecked)
			{
				if (!enabled)
					vse = VisualStyleElement.Button.RadioButton.CheckedDisabled;
				else if (pressed)
					vse = VisualStyleElement.Button.RadioButton.CheckedPressed;
				else if (flat)
					vse = VisualStyleElement.Button.RadioButton.CheckedHot;
				else
					vse = VisualStyleElement.Button.RadioButton.CheckedNormal;
			}
			else if (!enabled)
				vse = VisualStyleElement.Button.RadioButton.UncheckedDisabled;
			else if (pressed)
				vse = VisualStyleElement.Button.RadioButton.UncheckedPressed;
			else if (flat)
				vse = VisualStyleElement.Button.RadioButton.UncheckedHot;
			else
				vse = VisualStyleElement.Button.RadioButton.UncheckedNormal;
			if (TrySetElement(vse))
				renderer.DrawBackground(g, r);
		}
		/// <summary>
		/// Any CheckState other than Checked and Unchecked, which in practice means Indeterminate,
		/// draws the Mixed glyphs.
		/// </summary>
		public void a(Graphics g, Rectangle r, bool flat, bool pressed, CheckState checkState, bool enabled)
		{
			VisualStyleElement vse;
			if (checkState == CheckState.Checked)
			{
				if (!enabled)
					vse = VisualStyleElement.Button.CheckBox.CheckedDisabled;
				else if (pressed)
					vse = VisualStyleElement.Button.CheckBox.CheckedPressed;
				else if (flat)
					vse = VisualStyleElement.Button.CheckBox.CheckedHot;
				else
					vse = VisualStyleElement.Button.CheckBox.CheckedNormal;
			}
			else if (checkState == CheckState.Unchecked)
			{
				if (!enabled)
					vse = VisualStyleElement.Button.CheckBox.UncheckedDisabled;
				else if (pressed)
					vse = VisualStyleElement.Button.CheckBox.UncheckedPressed;
				else if (flat)
					vse = VisualStyleElement.Button.CheckBox.UncheckedHot;
				else
					vse = VisualStyleElement.Button.CheckBox.UncheckedNormal;
			}
			else
			{
				if (!enabled)
					vse = VisualStyleElement.Button.CheckBox.MixedDisabled;
				else if (pressed)
					vse = VisualStyleElement.Button.CheckBox.MixedPressed;
				else if (flat)
					vse = VisualStyleElement.Button.CheckBox.MixedHot;
				else
					vse = VisualStyleElement.Button.CheckBox.MixedNormal;
			}
			if (TrySetElement(vse))
				renderer.DrawBackground(g, r);
		}
		/// <summary>
		/// Disposes the cached pens and passes themeHandle to JNSBV.a before zeroing it, so the
		/// next BorderPen or DrawThemePart call starts afresh. Each field is checked first, so a
		/// second call does nothing. The shared renderer is left as it is.
		/// </summary>
		public void czs()
		{
			if (cachedBorderPen != null)
			{
				cachedBorderPen.Dispose();
				cachedBorderPen = null;
			}
			if (extraPen != null)
			{
				extraPen.Dispose();
				extraPen = null;
			}
			if (themeHandle != IntPtr.Zero)
			{
				JNSBV.a(ref themeHandle);
				themeHandle = IntPtr.Zero;
			}
		}
	}
}
