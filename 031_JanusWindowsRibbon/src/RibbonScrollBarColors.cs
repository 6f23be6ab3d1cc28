/*
 * The colours of the ribbon scroll bar's parts in the default Office 2007 scheme: the normal, hot and
 * pressed gradients (four stops each) with their borders, and the arrow's two colours.
 */
using System.Drawing;
using Janus.Windows.Common;

namespace Janus.Windows.Ribbon
{
    internal class RibbonScrollBarColors
    {
        internal Color acg, b, c, d, e;
        internal Color f, g, h, i, j;
        internal Color k, l, m, n, o;
        internal Color p, q;

        internal RibbonScrollBarColors()
        {
            Office2007ScrollBarRenderer renderer = Office2007SchemeInformation.GetScrollbarRenderer(Common.OfficeColorScheme.Default, Color.Empty);
            this.acg = renderer.ScrollBorderColorNormal;
            this.b = renderer.ScrollColorNormal1;
            this.c = renderer.ScrollColorNormal2;
            this.d = renderer.ScrollColorNormal3;
            this.e = renderer.ScrollColorNormal4;
            this.f = renderer.ScrollBorderColorHot;
            this.g = renderer.ScrollColorHot1;
            this.h = renderer.ScrollColorHot2;
            this.i = renderer.ScrollColorHot3;
            this.j = renderer.ScrollColorHot4;
            this.k = renderer.ScrollBorderColorPressed;
            this.l = renderer.ScrollColorPressed1;
            this.m = renderer.ScrollColorPressed2;
            this.n = renderer.ScrollColorPressed3;
            this.o = renderer.ScrollColorPressed4;
            this.p = renderer.ArrowForeColor;
            this.q = renderer.ArrowForeColorGradient;
        }
    }
}
