/*
 * Screen drawing helpers for docking. DrawDragFrame builds a frame-shaped region around bounds and
 * paints it straight onto the screen's device context, creating and deleting its own region and
 * brush within the call. DrawBorders draws any chosen edges of a rectangle with a pen the caller
 * passes in.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing;
using Janus.Windows.Common;

namespace Janus.Windows.UI.Dock.Internal
{
    internal class DockDrawingHelper
    {
        // Inverts a frame of the given width around bounds on the screen with the halftone brush; drawing the
        // same frame again takes it away.
        public static void DrawDragFrame(Rectangle bounds, int frameWidth)
        {
            IntPtr rgn = DrawingUtilities.CreateFrameRegion(bounds, frameWidth);
            IntPtr hdc = BRARORA.GetDC(IntPtr.Zero);
            // Clipping to the frame region limits the fill below to the frame, so the inside of
            // bounds is left as it was.
            BRARORA.SelectClipRgn(hdc, rgn);
            BRARORA.RECT rect = new BRARORA.RECT();
            BRARORA.GetClipBox(hdc, ref rect);
            IntPtr hobj = DrawingUtilities.CreateHalftoneBrush();
            IntPtr hpenOld = BRARORA.SelectObject(hdc, hobj);
            // PATINVERT.
            BRARORA.PatBlt(hdc, rect.a, rect.b, rect.c - rect.a, rect.d - rect.b, 0x005A0049);
            // The old object is selected back before the brush is deleted, and the clip is cleared
            // before the device context is released.
            BRARORA.SelectObject(hdc, hpenOld);
            BRARORA.SelectClipRgn(hdc, IntPtr.Zero);
            BRARORA.DeleteObject(rgn);
            BRARORA.DeleteObject(hobj);
            BRARORA.ReleaseDC(IntPtr.Zero, hdc);
        }

        /// <summary>
        /// Each flag in edges is tested on its own, so any mix of sides, or none, draws just those
        /// lines.
        /// </summary>
        internal static void DrawBorders(System.Drawing.Graphics graphics, System.Drawing.Pen pen, Rectangle bounds, BorderEdges edges)
        {
            // Right and Bottom lie one pixel outside a Rectangle, so lines are drawn at Right - 1
            // and Bottom - 1. For example, bounds (0, 0, 10, 5) puts the bottom line at y = 4,
            // from x = 0 to 9.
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
