/*
 * Declares user32 and gdi32 functions, and the structures they take, for calling the Windows API
 * through platform invoke: window placement, device contexts, painting, cursors and layered-window
 * updates.
 */
using System;
using System.Security;
using System.Runtime.InteropServices;
using System.Drawing;

namespace Janus.Windows.Common
{
    /// <summary>
    /// WinAPI.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal class WinApi
    {
        /// <summary>
        /// Because the class carries SuppressUnmanagedCodeSecurity, calls through these
        /// declarations skip the runtime's stack walk for unmanaged-code permission.
        /// </summary>
        [DllImport("User32")]
        public static extern bool GetWindowRect(IntPtr hwnd, ref RECTx lpRect);

        [DllImport("user32.dll")]
        public static extern IntPtr GetDC(IntPtr hWnd);
        [DllImport("Gdi32.dll")]
        public static extern IntPtr CreateCompatibleDC(IntPtr hDC);
        [DllImport("Gdi32.dll")]
        public static extern IntPtr SelectObject(IntPtr hDC, IntPtr hObject);
        /// <summary>
        /// Position, size and source point are passed by reference, and BLENDFUNCTION supplies the
        /// alpha blending; crKey is a colour key that applies only when dwFlags requests it.
        /// </summary>
        [DllImport("User32.dll")]
        public static extern bool UpdateLayeredWindow(IntPtr hWnd, IntPtr hdcDst, ref POINTAPI pPS, ref SIZEAPI pS, IntPtr hdcSrc, ref POINTAPI pPollxy, int crKey, ref BLENDFUNCTION pBlend, int dwFlags);
        [DllImport("User32")]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDc);
        [DllImport("Gdi32.dll")]
        public static extern IntPtr GetDeviceCaps(IntPtr hDc, int nIndex);
        [DllImport("User32.dll")]
        public static extern int ShowWindow(IntPtr hWnd, int nCmdShow);
        [DllImport("User32.dll")]
        public static extern IntPtr SetCursor(IntPtr hCursor);
        [DllImport("User32.dll")]
        internal static extern IntPtr LoadCursor(IntPtr instanceHandle, uint cursorId);
        [DllImport("User32.dll")]
        public static extern int SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, uint wFlags);
        [DllImport("Gdi32")]
        public static extern bool DeleteDC(IntPtr hDC);
        [DllImport("Gdi32.dll")]
        public static extern IntPtr DeleteObject(IntPtr hObject);

        /// <summary>
        /// BeginPaint fills PAINTSTRUCT and returns the painting device context; each call is
        /// paired with EndPaint given the same structure.
        /// </summary>
        [DllImport("User32.dll")]
        public static extern IntPtr BeginPaint(IntPtr hDc, ref PAINTSTRUCT lpPaint);
        [DllImport("User32.dll")]
        public static extern bool EndPaint(IntPtr hDc, ref PAINTSTRUCT lpPaint);
        [DllImport("User32")]
        public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        internal struct SIZEAPI
        {
            public int cx, cy;
        }

        internal struct POINTAPI
        {
            public int x, y;
        }

        /// <summary>
        /// Pack = 1 keeps the four bytes adjacent, matching the native four-byte BLENDFUNCTION.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct BLENDFUNCTION
        {
            public byte BlendOp, BlendFlags, SourceConstantAlpha, AlphaFormat;
        }

        internal struct PAINTSTRUCT
        {
            public IntPtr hdc;
            public int fErase;
            /// <summary>
            /// Rectangle has the same four-int layout as the native RECT, but the values arrive as
            /// left, top, right and bottom, so Width and Height actually hold the right and bottom
            /// edges.
            /// </summary>
            public Rectangle rcPaint;
            public int fRestore;
            public int fIncUpdate;
            /// <summary>
            /// Eight ints fill the native structure's 32 reserved bytes, so the managed size
            /// matches.
            /// </summary>
            public int Reserved1;
            public int Reserved2;
            public int Reserved3;
            public int Reserved4;
            public int Reserved5;
            public int Reserved6;
            public int Reserved7;
            public int Reserved8;
        }

        /// <summary>
        /// Fields follow the native RECT order; GetWindowRect fills them with the window's edges in
        /// screen coordinates.
        /// </summary>
        internal struct RECTx
        {
            public int Left, Top, Right, Bottom;
        }
    }
}
