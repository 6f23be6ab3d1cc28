/*
 * Declares the Win32 GDI, User32 and UxTheme entry points and the interop structures that the UI
 * code uses for painting, clipping, window placement, message pumping, window subclassing and
 * themed drawing. Nearly everything is a static extern with no managed logic. The code that does
 * run is small: CloseThemeData forwards the handle's value to the native export,
 * GET_WHEEL_DELTA_WPARAM extracts the signed wheel delta, InitLogFont builds an empty LOGFONT, and
 * two converters turn a Rectangle into Rect or RECT edges. The structures carry extra short-named
 * properties that read and write the same fields, so callers can use either spelling and no copy
 * is made. Handles come back as raw IntPtr values, and the caller must release them through the
 * matching import, such as ReleaseDC, DeleteDC, DeleteObject or EndPaint.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI
{
    /// <summary>
    /// Native methods from managed code.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [ComVisible(false)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Portability", "CA1901:PInvokeDeclarationsShouldBePortable", MessageId = "5")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Portability", "CA1901:PInvokeDeclarationsShouldBePortable", MessageId = "4")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Portability", "CA1901:PInvokeDeclarationsShouldBePortable", MessageId = "3")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Portability", "CA1901:PInvokeDeclarationsShouldBePortable", MessageId = "2")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Portability", "CA1901:PInvokeDeclarationsShouldBePortable", MessageId = "6")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Portability", "CA1901:PInvokeDeclarationsShouldBePortable", MessageId = "10")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Portability", "CA1901:PInvokeDeclarationsShouldBePortable", MessageId = "11")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Portability", "CA1901:PInvokeDeclarationsShouldBePortable", MessageId = "12")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Portability", "CA1901:PInvokeDeclarationsShouldBePortable", MessageId = "13")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Portability", "CA1901:PInvokeDeclarationsShouldBePortable", MessageId = "7")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Portability", "CA1901:PInvokeDeclarationsShouldBePortable", MessageId = "9")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Portability", "CA1901:PInvokeDeclarationsShouldBePortable", MessageId = "8")]
    internal partial class BRARORA
    {
        //##################################################################################
        //##################################################################################
        //## GDI32

        [DllImport("Gdi32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hGdiObj);
        // Frees a pen, brush, font, bitmap or region handle. An object that is still selected into
        // a device context should first be swapped out by calling SelectObject again with the
        // value it returned, which is the object that was selected before.
        [DllImport("Gdi32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern IntPtr DeleteObject(IntPtr hObject);
        // The DC's clip becomes a copy of hrgn, so the caller keeps ownership of the region and
        // may delete it afterwards. Passing IntPtr.Zero removes the clip.
        [DllImport("Gdi32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern int SelectClipRgn(IntPtr hdc, IntPtr hrgn);
        // Fills the rectangle with the brush selected into hdc, combined as dwRop directs. nWidth
        // and nHeight are sizes, not right and bottom edges.
        [DllImport("Gdi32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern bool PatBlt(IntPtr hdc, int nXLeft, int nYLeft, int nWidth, int nHeight, UInt32 dwRop);
        // Writes the bounding box of the current clip area into the RECT in logical coordinates.
        // The int result is a region complexity code, not a success flag.
        [DllImport("Gdi32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern int GetClipBox(IntPtr hdc, ref BRARORA.RECT lpRect);
        // LOGBRUSH is passed by reference so the native side reads style, color and hatch in the
        // order laid out below. The returned brush belongs to the caller and must end with
        // DeleteObject.
        [DllImport("Gdi32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern IntPtr CreateBrushIndirect(ref BRARORA.LOGBRUSH lb);
        // hRgn1 must already be a region, for example one from CreateRectRgnIndirect. The
        // combination of hRgn2 and hRgnSrc under nCombineMode replaces its contents.
        [DllImport("Gdi32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern int CombineRgn(IntPtr hRgn1, IntPtr hRgn2, IntPtr hRgnSrc, int nCombineMode);
        // The RECT goes in as edges (left, top, right, bottom). FromRectangle below turns a
        // Rectangle into that form.
        [DllImport("Gdi32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern IntPtr CreateRectRgnIndirect(ref BRARORA.RECT lprc);

        // -----------------------------------------------------------------
        #region User32.dll Imports
        // -----------------------------------------------------------------
        [DllImport("User32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern bool BringWindowToTop(IntPtr hWnd);

        // Two SetWindowPos overloads differ in the type of flags and in the return type. An int
        // flags argument binds to the IntPtr-returning one declared later, so this one is chosen
        // only for a UInt32 value.
        [DllImport("User32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern int SetWindowPos(IntPtr hWnd, IntPtr addAfterhWnd, int x, int y, int cx, int cy, UInt32 flags);

        #region PostMessage

        // Sends the message synchronously and waits until the target window procedure returns.
        // This overload carries wParam and lParam as 32-bit unsigned values.
        [DllImport("User32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern UInt32 SendMessage(IntPtr hwnd, int wMsg, UInt32 wParam, UInt32 lParam);

        // Queues the message and returns at once, so the target handles it later in its own
        // thread's message loop. A nonzero result means the message was queued.
        [DllImport("User32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern UInt32 PostMessage(IntPtr hwnd, int wMsg, UInt32 wParam, UInt32 lParam);

        // Use this overload when a parameter carries a pointer or handle, because IntPtr keeps the
        // full pointer width of the process.
        [DllImport("User32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern IntPtr SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);

        #endregion

        /// <summary>
        /// The SetWindowPos function changes the size, position, and Z order 
        /// of a child, pop-up, or top-level window.
        /// </summary>
        [DllImport("User32")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern IntPtr SetWindowPos(IntPtr hwnd, IntPtr hWndInsertAfter, int X, int Y, int Width, int Height, int flags);

        // A DC obtained here must be handed back with ReleaseDC on the same window handle.
        // IntPtr.Zero gives the DC of the whole screen.
        [DllImport("User32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern IntPtr GetDC(IntPtr ptr);

        // nIndex selects which capability of the device behind hdc is read. The value comes back
        // in an IntPtr.
        [DllImport("gdi32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern IntPtr GetDeviceCaps(IntPtr hdc, int nIndex);

        // Pairs with GetDC and GetWindowDC and returns 1 when the DC was released.
        [DllImport("User32")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDc);

        // nCmdShow chooses how the window is shown or hidden. The result tells whether the window
        // was visible before the call, not whether the call worked.
        [DllImport("User32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern int ShowWindow(IntPtr hWnd, int nCmdShow);

        // -----------------------------------------------------------------
        /// <summary>
        /// The DeleteDC function deletes the specified device context (DC). 
        /// </summary>
        [DllImport("Gdi32")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool DeleteDC(IntPtr hdc);
        // Fills the RECT with the window's outer bounds in screen coordinates, borders and caption
        // included.
        [DllImport("User32")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GetWindowRect(IntPtr hwnd, ref BRARORA.RECT rectangle);
        // Returns the previous parent handle, or IntPtr.Zero if the call fails.
        [DllImport("User32")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);
        // Caret hiding nests: each HideCaret needs a matching ShowCaret before the caret becomes
        // visible again.
        [DllImport("User32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern bool ShowCaret(IntPtr hWnd);
        // The cursor name is taken as a number rather than a string, so a numeric resource
        // identifier is passed directly. With hInstance zero, that number selects one of the
        // system cursors.
        [DllImport("User32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        internal static extern IntPtr LoadCursor(IntPtr hInstance, UInt32 lpCursorName);
        // The memory DC returned here is freed with DeleteDC, not ReleaseDC. Passing IntPtr.Zero
        // makes it compatible with the screen.
        [DllImport("Gdi32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern IntPtr CreateCompatibleDC(IntPtr hDc);
        // Returns the cursor that was set before, which the caller can restore later.
        [DllImport("User32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern IntPtr SetCursor(IntPtr hCursor);
        // Fails when the window does not own the caret.
        [DllImport("User32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern bool HideCaret(IntPtr hWnd);
        // The position comes back in client coordinates of the window that owns the caret.
        [DllImport("User32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GetCaretPos(ref POINTAPI p);

        // Returns at once whether or not a message is waiting. wRemoveMsg decides whether the
        // message is taken off the queue, and zero for both filters accepts every message.
        [DllImport("User32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern bool PeekMessage(ref BRARORA.MSG msg, int wnd, uint wMsgFilterMin,
                                              uint wMsgFilterMax, uint wRemoveMsg);
        // Turns key messages into character messages posted to the same queue, so in a pump loop
        // it runs before DispatchMessage.
        [DllImport("User32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern bool TranslateMessage(ref BRARORA.MSG msg);

        // Hands the message to the window procedure of msg.hWnd.
        [DllImport("User32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern bool DispatchMessage(ref BRARORA.MSG msg);

        // Blocks until a message arrives and returns false when that message is WM_QUIT, which
        // ends a pump loop.
        [DllImport("User32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern bool GetMessage(ref BRARORA.MSG msg, IntPtr hwnd, uint wMsgFilterMin, uint wMsgFilterMax);
        // Suspends the thread until a new message enters its queue, so an idle loop built on
        // PeekMessage does not spin.
        [DllImport("User32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern bool WaitMessage();
        // Valid only while handling WM_PAINT. It fills the PAINTSTRUCT and returns the paint DC,
        // and EndPaint must later receive that same structure.
        [DllImport("User32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern IntPtr BeginPaint(IntPtr hWnd, ref BRARORA.PAINTSTRUCT ps);
        // [In] marks the structure as read-only for the native side, so nothing is copied back.
        [DllImport("User32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool EndPaint(IntPtr hWnd, [In] ref BRARORA.PAINTSTRUCT lpPaint);
        // Redraws a layered window from hdcSrc. pptDst and psize give the new screen position and
        // size, pptSrc gives the corner in the source DC, and pblend with dwFlags control how
        // alpha is applied.
        [DllImport("User32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        extern public static bool UpdateLayeredWindow(IntPtr hwnd, IntPtr hdcDst, ref POINTAPI pptDst, ref SIZE psize, IntPtr hdcSrc, ref POINTAPI pptSrc, int crKey, ref BLENDFUNCTION pblend, int dwFlags);
        // Sends WM_PAINT straight to the window procedure, bypassing the queue, but only when the
        // update region is not empty.
        [DllImport("User32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool UpdateWindow(IntPtr hWnd);
        [DllImport("User32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern IntPtr GetDesktopWindow();
        // With lprcUpdate and hrgnUpdate both zero, the whole client area is affected. flags
        // choose invalidation, erasing and immediate painting.
        [DllImport("User32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern IntPtr RedrawWindow(IntPtr hwnd, IntPtr lprcUpdate, IntPtr hrgnUpdate, int flags);
        // The int passed by reference both carries and receives the value, so this signature fits
        // only actions whose parameter is a single integer.
        [DllImport("User32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern bool SystemParametersInfo(UInt32 uiAction, UInt32 uiParam, ref int pvParam, UInt32 fWinIni);
        // dwTime is the animation length in milliseconds. dwFlags pick the effect and whether the
        // window is shown or hidden.
        [DllImport("User32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern bool AnimateWindow(IntPtr hwand, uint dwTime, uint dwFlags);
        // Returns true for direct children and for deeper descendants of hwndParent.
        [DllImport("User32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern bool IsChild(IntPtr hwndParent, IntPtr hwnd);
        // Tells only whether the handle names an existing window at the moment of the call.
        [DllImport("User32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern bool IsWindow(IntPtr hwnd);
        [DllImport("User32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern IntPtr GetActiveWindow();
        // Works only on windows attached to the calling thread's input queue, and returns the
        // window that was active before.
        [DllImport("User32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern IntPtr SetActiveWindow(IntPtr hwnd);
        [DllImport("User32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern IntPtr SetForegroundWindow(IntPtr HWnd);
        // Ends the mouse capture held by a window of the current thread.
        [DllImport("User32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern bool ReleaseCapture();
        // POINTAPI is passed by value as two ints in screen coordinates.
        [DllImport("User32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern IntPtr WindowFromPoint(POINTAPI p);
        // The array must hold 256 bytes, one per virtual-key code. A set high bit in an entry
        // means that key is down.
        [DllImport("User32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern bool GetKeyboardState(byte[] pbKeyState);
        #endregion

        // -----------------------------------------------------------------
        #region Uxtheme.dll Imports
        // -----------------------------------------------------------------
        [DllImport("uxtheme.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern bool IsAppThemed();
        // Returns flags saying whether themes apply to the non-client area, the controls and the
        // web content of this application.
        [DllImport("uxtheme.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern int GetThemeAppProperties();
        // classes is a semicolon-separated list of theme class names. The handle is IntPtr.Zero
        // when no theme matches; otherwise it must be closed with CloseThemeData.
        [DllImport("uxtheme.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern IntPtr OpenThemeData(IntPtr hWnd, string classes);
        // The handle is taken by reference, and the value it holds is handed to native code as
        // the theme handle.
        public static IntPtr CloseThemeData(ref IntPtr hwnd)
        {
            // The public name is taken by this wrapper, so the call goes through a private import.
            return CloseThemeDataNative(hwnd);
        }
        // EntryPoint maps this private name onto the native CloseThemeData export.
        [DllImport("uxtheme.dll", EntryPoint = "CloseThemeData")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        private static extern IntPtr CloseThemeDataNative(IntPtr hTheme);
        // Paints the parent's background into hdc behind a partly transparent control, limited to
        // the given RECT.
        [DllImport("uxtheme.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern IntPtr DrawThemeParentBackground(IntPtr hwnd, IntPtr hdc, ref BRARORA.RECT rectangle);
        // Rect is a class, so the marshaler passes each rectangle as a pointer to its four ints,
        // which is what the native rectangle parameters expect. part and state select the themed
        // element.
        [DllImport("uxtheme.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern IntPtr DrawThemeBackground(IntPtr hTheme, IntPtr hdc, int part, int state, BRARORA.Rect rectangle, BRARORA.Rect clipRectangle);
        // pszText is sent as a UTF-16 string. A len of -1 means the text runs to its terminating
        // null.
        [DllImport("uxtheme.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern IntPtr DrawThemeText(
                    IntPtr hTheme,
                    IntPtr hdc,
                    int part,
                    int state,
                    [MarshalAs(UnmanagedType.LPWStr)] string pszText,
                    int len,
                    int dwTextFlags,
                    int dwTextFlags2,
                    BRARORA.Rect rect);

        // edgeStyle and edgeFormat choose the kind of edge and which sides of the rectangle are
        // drawn.
        [DllImport("uxtheme.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern IntPtr DrawThemeEdge(IntPtr hTheme, IntPtr hdc, int part, int state, BRARORA.Rect rectangle, int edgeStyle, int edgeFormat, BRARORA.Rect rectangle2);
        // Both RECTs go by reference. The native side derives the inner content area from the
        // bounding rectangle and writes it into contentRect.
        [DllImport("uxtheme.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern IntPtr GetThemeBackgroundContentRect(IntPtr hTheme, IntPtr hdc, int part, int state, ref BRARORA.RECT pBoundingRect, ref BRARORA.RECT contentRect);
        // color receives a COLORREF with red in the low byte, then green, then blue. For example,
        // 0x00FF0000 is pure blue.
        [DllImport("uxtheme.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern IntPtr GetThemeColor(IntPtr hTheme, int part, int state, int propertyID, ref int color);
        // color is a system color index, and the result is a COLORREF.
        [DllImport("uxtheme.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern int GetThemeSysColor(IntPtr hTheme, int color);
        // IsThemeActive says whether visual styles are on for the user, while IsAppThemed also
        // requires this application to use them.
        [DllImport("uxtheme.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern bool IsThemeActive();
        #endregion

        #region Structures
        // As a class with sequential layout, it marshals by reference. The field order must match
        // the native structure exactly: five ints, eight bytes, then the face name.
        [StructLayout(LayoutKind.Sequential)]
        internal class LOGFONT
        {
            public int lfHeight;
            public int lfWidth;
            public int lfEscapement;
            public int lfOrientation;
            public int lfWeight;
            public byte lfItalic;
            public byte lfUnderline;
            public byte lfStrikeOut;
            public byte lfCharSet;
            public byte lfOutPrecision;
            public byte lfClipPrecision;
            public byte lfQuality;
            public byte lfPitchAndFamily;
            /// <summary>
            /// The face name is stored inline as a fixed buffer of 32 characters, not as a pointer.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string lfFaceName;

            internal byte bxu { get { return lfCharSet; } set { lfCharSet = value; } }
        }

        // Unlike the RECT struct below, this is a class, so it reaches native code as a pointer
        // without ref. Its four fields are absolute edges, not a size.
        [StructLayout(LayoutKind.Sequential)]
        internal class Rect
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;

            /// <summary>
            /// Rectangle(10, 20, 30, 40) gives Left 10, Top 20, Right 40 and Bottom 60, because
            /// Right is X plus Width and Bottom is Y plus Height.
            /// </summary>
            internal static Rect FromRectangle(Rectangle rectangle)
            {
                return new Rect(rectangle.Left, rectangle.Top, rectangle.Right, rectangle.Bottom);
            }

            internal Rect(int left, int top, int right, int bottom)
            {
                this.Left = left;
                this.Top = top;
                this.Right = right;
                this.Bottom = bottom;
            }
        }

        // cx holds the width and cy the height. UpdateLayeredWindow reads it by reference.
        internal struct SIZE
        {
            public int cx;
            public int cy;

            internal int a { get { return cx; } set { cx = value; } }
            internal int b { get { return cy; } set { cy = value; } }
        }

        // A C# struct without a StructLayout attribute is still laid out sequentially, so the
        // seven fields line up with the native message record that GetMessage and PeekMessage
        // fill. The point is split into pt_x and pt_y.
        internal struct MSG
        {
            public IntPtr hWnd;
            public int message;
            public IntPtr wParam;
            public IntPtr lParam;
            public int time;
            public int pt_x;
            public int pt_y;

            // The popup menu reads the fields under these names.
            internal IntPtr a { get { return hWnd; } set { hWnd = value; } }
            internal IntPtr hwnd { get { return hWnd; } set { hWnd = value; } }
            internal int bxl { get { return message; } set { message = value; } }
            // The drag of a command reads the message under this name.
            internal int buw { get { return message; } set { message = value; } }
            internal IntPtr b { get { return wParam; } set { wParam = value; } }
            internal IntPtr c { get { return lParam; } set { lParam = value; } }
        }

        // The bool marshals as a 4-byte value, matching the native field width, so the offsets of
        // the hotspot and bitmap fields line up.
        [StructLayout(LayoutKind.Sequential)]
        public struct ICONINFO
        {
            public bool fIcon;        // Specifies whether this structure defines an icon or a cursor.
            public Int32 xHotspot;     // Specifies the x-coordinate of a cursor's hot spot.
            public Int32 yHotspot;     // Specifies the y-coordinate of the cursor's hot spot.
            public IntPtr hbmMask;     // (HBITMAP) Specifies the icon bitmask bitmap.
            public IntPtr hbmColor;    // (HBITMAP) Handle to the icon color bitmap.

            internal IntPtr bxp { get { return hbmMask; } set { hbmMask = value; } }
            internal IntPtr bxq { get { return hbmColor; } set { hbmColor = value; } }
        }

        // lbColor is a COLORREF. lbHatch is pointer-sized, matching the native field, so the
        // structure's size follows the process's pointer width.
        [StructLayout(LayoutKind.Sequential)]
        public struct LOGBRUSH
        {
            public UInt32 lbStyle;
            public UInt32 lbColor;
            public IntPtr lbHatch;

            internal UInt32 a { get { return lbStyle; } set { lbStyle = value; } }
            internal IntPtr c { get { return lbHatch; } set { lbHatch = value; } }
            internal IntPtr bxx { get { return lbHatch; } set { lbHatch = value; } }
        }

        // Filled by BeginPaint. The eight Reserved ints take up the 32 bytes that the native
        // structure keeps for the system.
        [StructLayout(LayoutKind.Sequential)]
        internal struct PAINTSTRUCT
        {
            public IntPtr hdc;
            public int fErase;
            public System.Drawing.Rectangle rcPaint;
            public int fRestore;
            public int fIncUpdate;
            public int Reserved1;
            public int Reserved2;
            public int Reserved3;
            public int Reserved4;
            public int Reserved5;
            public int Reserved6;
            public int Reserved7;
            public int Reserved8;
        }

        //Rectangle
        /// <summary>
        /// Defines the top, bottom, left, and right positions of the bounding rectangle.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct RECT
        {
            public int left; //left Specifies the x-coordinate of the upper-left corner of the rectangle.

            public int top; //top Specifies the y-coordinate of the upper-left corner of the rectangle.

            public int right; //right Specifies the x-coordinate of the lower-right corner of the rectangle.

            public int bottom;//bottom Specifies the y-coordinate of the lower-right corner of the rectangle.

            // The JNS-named files read the edges as a (left), b (top), c (right) and d (bottom).
            internal int a { get { return left; } set { left = value; } }
            internal int b { get { return top; } set { top = value; } }
            internal int c { get { return right; } set { right = value; } }
            internal int d { get { return bottom; } set { bottom = value; } }

            // The edges of a rectangle given by its position and size.
            internal static RECT FromXywh(Rectangle rect)
            {
                // Delegates to the outer FromRectangle. Rectangle(5, 5, 10, 10) becomes left 5,
                // top 5, right 15 and bottom 15.
                return BRARORA.FromRectangle(rect);
            }
        }

        // Two ints, x then y. It goes by value to WindowFromPoint and by reference to GetCaretPos
        // and UpdateLayeredWindow.
        internal struct POINTAPI
        {
            public int x;
            public int y;

            internal int a { get { return x; } set { x = value; } }
            internal int b { get { return y; } set { y = value; } }
        }

        // Pack = 1 keeps the four bytes adjacent, four bytes in all. SourceConstantAlpha 255
        // leaves the source's own alpha as it is, and 0 makes the result fully transparent.
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct BLENDFUNCTION
        {
            public byte BlendOp;
            public byte BlendFlags;
            public byte SourceConstantAlpha;
            public byte AlphaFormat;

            // The layered popup shadow sets the fields as a, b, c and d, in declaration order.
            internal byte a { get { return BlendOp; } set { BlendOp = value; } }
            internal byte b { get { return BlendFlags; } set { BlendFlags = value; } }
            internal byte c { get { return SourceConstantAlpha; } set { SourceConstantAlpha = value; } }
            internal byte d { get { return AlphaFormat; } set { AlphaFormat = value; } }
        }
        #endregion

        // The bitmaps written into piconinfo are new objects owned by the caller, who frees
        // hbmMask and hbmColor with DeleteObject.
        [DllImport("user32.dll"), SuppressUnmanagedCodeSecurity]
        public static extern Boolean GetIconInfo(IntPtr hIcon, out ICONINFO piconinfo);

        /// <param name="hwnd">A handle to the window whose windows procedure receives the message. </param>
        /// <param name="nIndex"> The zero-based offset to the value to be retrieved</param>
        /// <param name="wndProc">Pointer to the override window procedure </param>
        /// <returns> The previous value of the specified 32-bit integer</returns>
        [DllImport("User32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern IntPtr SetWindowLong(IntPtr hwnd, int nIndex, WndProcD wndProc);

        // The delegate overload above marshals wndProc as a function pointer. That delegate must
        // stay referenced from managed code for as long as the window can call it, or the garbage
        // collector may reclaim it. This overload takes a raw pointer, such as the one a previous
        // call returned, so the old procedure can be put back.
        [DllImport("User32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern IntPtr SetWindowLong(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        // Sets a plain integer value at nIndex, such as style bits, instead of a procedure
        // pointer.
        [DllImport("User32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern IntPtr SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        // A subclassing procedure installed through SetWindowLong passes the messages it does not
        // handle to the previous procedure here, using the pointer that SetWindowLong returned.
        [DllImport("User32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern IntPtr CallWindowProc(IntPtr lpPrevWndFunc, IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

        // -----------------------------------------------------------------
        internal delegate IntPtr WndProcD(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam);

        // -----------------------------------------------------------------
        [DllImport("user32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern Int32 GetWindowLong(IntPtr hWnd, Int32 nIndex);

        // Covers the whole window, caption and borders included, unlike GetDC which covers only
        // the client area. It is released with ReleaseDC.
        [DllImport("user32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern IntPtr GetWindowDC(IntPtr hWnd);

        // -----------------------------------------------------------------
        [DllImport("user32.dll")]
        [SuppressUnmanagedCodeSecurity]
        [ComVisible(false)]
        public static extern IntPtr RedrawWindow(IntPtr hWnd, ref RECT rectangle, IntPtr hrgnUpdate, int flags);

        // The signed delta sits in bits 16 to 31 of wParam. The low word holds key-state flags,
        // and the shift drops it.
        public static IntPtr GET_WHEEL_DELTA_WPARAM(IntPtr wParam)
        {
            // The cast to short keeps bits 16 to 31 and sign-extends them, and unchecked stops the
            // narrowing from throwing. On either pointer width, 0x00780000 gives 120 and
            // 0xFF880000 gives -120.
            return new IntPtr(unchecked((short)((long)wParam >> 16)));
        }

        #region Utilitarian
        // A new LOGFONT already has zero in every numeric field and null in lfFaceName, so the
        // explicit zeros change nothing. Only the empty face name differs from the default.
        internal static LOGFONT InitLogFont()
        {
            LOGFONT logFont = new LOGFONT();
            logFont.lfItalic = (byte)(0);
            logFont.lfStrikeOut = (byte)(0);
            logFont.lfWidth = (int)(0);
            logFont.lfFaceName = (string)("");
            logFont.lfCharSet = (byte)(0);
            logFont.lfOrientation = (int)(0);
            logFont.lfWeight = (int)(0);
            logFont.lfUnderline = (byte)(0);
            logFont.lfHeight = (int)(0);
            logFont.lfQuality = (byte)(0);
            logFont.lfPitchAndFamily = (byte)(0);
            logFont.lfOutPrecision = (byte)(0);
            logFont.lfEscapement = (int)(0);
            logFont.lfClipPrecision = (byte)(0);
            return logFont;
        }

        // result is declared without new, so all four fields must be assigned before it is
        // returned, or the compiler rejects the code. Right and Bottom come from Rectangle as X
        // plus Width and Y plus Height.
        public static BRARORA.RECT FromRectangle(Rectangle rect)
        {
            BRARORA.RECT result;
            result.left = rect.Left;
            result.top = rect.Top;
            result.bottom = rect.Bottom;
            result.right = rect.Right;
            return result;
        }

        #endregion

    }
}
