using System;
using System.Drawing.Drawing2D;
using System.Drawing;
using Janus.Windows.Common;

namespace Janus.Windows.UI.Dock.Internal
{
    internal class DockDrawingHelper
    {
        public static void DrawDragFrame(Rectangle bounds, int frameWidth)
        {
            IntPtr rgn = JNSCH.a(bounds, frameWidth);
            IntPtr hdc = BRARORA.b(IntPtr.Zero);
            BRARORA.csn(hdc, rgn);
            BRARORA.RECT rect;

            rect = new BRARORA.RECT();
            BRARORA.a(hdc, ref rect);
            IntPtr hobj = JNSCH.a();
            // The previous object is kept so it can be restored before the handles it replaced are
            // freed.
            IntPtr hpenOld = BRARORA.a(hdc, hobj);
            BRARORA.a(hdc, rect.a, rect.b, rect.c - rect.a, rect.d - rect.b, 5898313u);
            BRARORA.a(hdc, hpenOld);
            // The clip set above is cleared before the region is freed, and every handle is
            // released in reverse order of acquisition.
            BRARORA.csn(hdc, IntPtr.Zero);
            BRARORA.a(rgn);
            BRARORA.a(hobj);
            BRARORA.b(IntPtr.Zero, hdc);
        }

        internal static void DrawBorders(System.Drawing.Graphics graphics, System.Drawing.Pen pen, Rectangle bounds, BorderEdges edges)
        {
            // Each flag is tested on its own, so any combination draws; no flags draw nothing.
            if ((edges & BorderEdges.Left) == BorderEdges.Left)
                graphics.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Left, bounds.Top);
            if ((edges & BorderEdges.Top) == BorderEdges.Top)
                graphics.DrawLine(pen, bounds.Left, bounds.Top, bounds.Right - 1, bounds.Top);
            if ((edges & BorderEdges.Bottom) == BorderEdges.Bottom)
                graphics.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
            if ((edges & BorderEdges.Right) == BorderEdges.Right)
                graphics.DrawLine(pen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
        }
    }
}
