/*
 * Gathers the Win32 declarations the UI code calls directly: constants for window messages, styles
 * and blending, structs laid out to match the native ones, and P/Invoke entry points into user32,
 * gdi32 and uxtheme. Most members pass straight through to the system, so handle ownership follows
 * Win32 rules, not .NET ones. Device contexts, GDI objects, theme handles and window properties
 * acquired here stay allocated until the matching release call. Two static helpers convert
 * System.Drawing rectangles into native shapes, one builds a zeroed LOGFONT, and the WndProc
 * delegate lets managed code act as a window procedure through SetWindowLong.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Resources;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;
using Microsoft.Win32;


namespace Janus.Windows.UI
{
	/// <summary>
	/// Skips the runtime's stack walk for unmanaged code permission on each call into these
	/// functions, so callers are not checked for that permission.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	internal class NativeMethods
	{
		// Window messages, window styles and show commands used by the popup windows.
		internal const int WM_ACTIVATE = 0x0006;
		internal const int WM_PAINT = 0x000F;
		internal const int WM_ACTIVATEAPP = 0x001C;
		internal const int WM_SETCURSOR = 0x0020;
		internal const int WM_MOUSEACTIVATE = 0x0021;
		internal const int WM_NCHITTEST = 0x0084;
		internal const int WM_LBUTTONDOWN = 0x0201;
		internal const int WM_RBUTTONDOWN = 0x0204;
		internal const int WM_MBUTTONDOWN = 0x0207;
		/// <summary>
		/// Returned from WM_MOUSEACTIVATE so that a mouse click does not activate the window.
		/// </summary>
		internal const int MA_NOACTIVATE = 3;
		/// <summary>
		/// Declared uint because 0x80000000 lies above int.MaxValue.
		/// </summary>
		internal const uint WS_POPUP = 0x80000000;
		internal const int WS_EX_TOPMOST = 0x00000008;
		internal const int WS_EX_TOOLWINDOW = 0x00000080;
		internal const int WS_EX_LAYERED = 0x00080000;
		internal const int SW_HIDE = 0;
		/// <summary>
		/// SW_SHOWNA shows a window in its current state without activating it.
		/// </summary>
		internal const int SW_SHOWNA = 8;
		// Blend operation and alpha format of a BLENDFUNCTION for UpdateLayeredWindow.
		internal const byte AC_SRC_OVER = 0x00;
		/// <summary>
		/// With this format the source bitmap must carry per-pixel alpha premultiplied into its
		/// colour channels.
		/// </summary>
		internal const byte AC_SRC_ALPHA = 0x01;

		/// <summary>
		/// The client rectangle always has a Left and Top of 0, so Right and Bottom give its width
		/// and height.
		/// </summary>
		[DllImport("user32.dll")]
		internal static extern bool GetClientRect(IntPtr hWnd, ref NativeMethods.RECT lpRect);

		/// <summary>
		/// Holds the width and height passed by reference to UpdateLayeredWindow.
		/// </summary>
		internal struct SIZE
		{
			public int cx;
			public int cy;
		}


		/// <summary>
		/// Filled by BeginPaint and handed back to EndPaint. The eight reserved ints take up the
		/// native 32 reserved bytes so that the struct size matches.
		/// </summary>
		internal struct PAINTSTRUCT
		{
			public IntPtr hdc;
			public int fErase;
			public Rectangle rcPaint;
			public int fRestore;
			public int fIncUpdate;
			public int reserved1;
			public int reserved2;
			public int reserved3;
			public int reserved4;
			public int reserved5;
			public int reserved6;
			public int reserved7;
			public int reserved8;
		}


		/// <summary>
		/// A class rather than a struct, so an instance marshals by reference. CharSet.Auto picks
		/// the wide layout on Unicode Windows, and SizeConst 32 fixes the face name at 32
		/// characters including its terminator.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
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
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string lfFaceName;
		}


		public struct LOGBRUSH
		{
			public uint lbStyle;
			/// <summary>
			/// Holds a COLORREF, with red in the low byte, then green, then blue.
			/// </summary>
			public uint lbColor;
			public IntPtr lbHatch;
		}


		/// <summary>
		/// GetIconInfo creates new bitmaps in hbmMask and hbmColor that the caller must free with
		/// DeleteObject. The bool fIcon marshals as a four-byte BOOL.
		/// </summary>
		public struct ICONINFO
		{
			public bool fIcon;
			public int xHotspot;
			public int yHotspot;
			public IntPtr hbmMask;
			public IntPtr hbmColor;
		}


		/// <summary>
		/// Pack = 1 keeps the four bytes adjacent, matching the native four-byte struct.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct BLENDFUNCTION
		{
			public byte BlendOp;
			public byte BlendFlags;
			public byte SourceConstantAlpha;
			public byte AlphaFormat;
		}


		/// <summary>
		/// A sequential class, so passing an instance hands the uxtheme functions a pointer to four
		/// ints in native RECT order.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		internal class ThemeRect
		{
			public int Left;
			public int Top;
			public int Right;
			public int Bottom;


			/// <summary>
			/// Right and Bottom are exclusive edges: Rectangle(5, 5, 10, 20) becomes Left 5, Top 5,
			/// Right 15, Bottom 25.
			/// </summary>
			internal static ThemeRect FromRectangle(Rectangle rectangle)
			{
				return new ThemeRect(rectangle.Left, rectangle.Top, rectangle.Right, rectangle.Bottom);
			}


			internal ThemeRect(int left, int top, int right, int bottom)
			{
				this.Left = left;
				this.Top = top;
				this.Right = right;
				this.Bottom = bottom;
			}
		}


		/// <summary>
		/// Filled by GetMessage and PeekMessage. The x and y fields hold the cursor position, in
		/// screen coordinates, at the time the message was posted.
		/// </summary>
		internal struct MSG
		{
			public IntPtr hwnd;
			public int message;
			public IntPtr wParam;
			public IntPtr lParam;
			public int time;
			public int x;
			public int y;
		}


		internal struct RECT
		{
			public int Left;
			public int Top;
			public int Right;
			public int Bottom;
		}


		internal struct POINT
		{
			public int x;
			public int y;
		}


		/// <summary>
		/// Returns the object previously selected into the DC. Putting that object back before
		/// deleting the new one or the DC keeps a GDI object from being deleted while it is still
		/// selected.
		/// </summary>
		[DllImport("Gdi32.dll")]
		public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);


		[DllImport("Gdi32.dll")]
		public static extern IntPtr DeleteObject(IntPtr hDc);


		[DllImport("Gdi32.dll")]
		public static extern int SelectClipRgn(IntPtr hdc, IntPtr hrgn);


		[DllImport("Gdi32.dll")]
		public static extern bool PatBlt(IntPtr hdc, int xLeft, int yLeft, int Width, int Height, uint dwRop);


		[DllImport("Gdi32.dll")]
		public static extern int GetClipBox(IntPtr hdc, ref NativeMethods.RECT lpRect);


		[DllImport("Gdi32.dll")]
		public static extern IntPtr CreateBrushIndirect(ref NativeMethods.LOGBRUSH lb);


		[DllImport("Gdi32.dll")]
		public static extern int CombineRgn(IntPtr retVal, IntPtr hrgn1, IntPtr hrgn2, int fnCombineMode);


		[DllImport("Gdi32.dll")]
		public static extern IntPtr CreateRectRgnIndirect(ref NativeMethods.RECT lpRect);


		[DllImport("User32.dll")]
		public static extern bool BringWindowToTop(IntPtr hWnd);


		/// <summary>
		/// The two SetWindowPos overloads differ only in the type of flags and in the return type,
		/// and both reach the same function.
		/// </summary>
		[DllImport("User32.dll")]
		public static extern int SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint wFlags);


		/// <summary>
		/// SendMessage blocks until the target window procedure returns, while PostMessage below
		/// queues the message and returns at once.
		/// </summary>
		[DllImport("User32.dll")]
		public static extern uint SendMessage(IntPtr hWnd, int msg, uint wParam, uint lParam);


		[DllImport("User32.dll")]
		public static extern uint PostMessage(IntPtr hWnd, int msg, uint wParam, uint lParam);


		[DllImport("User32.dll")]
		public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);


		[DllImport("User32")]
		public static extern IntPtr SetWindowPos(IntPtr hWnd, IntPtr hwndInsertAfter, int x, int y, int cx, int cy, int flags);


		/// <summary>
		/// Each DC from GetDC or GetWindowDC must go back through ReleaseDC, while DCs from
		/// CreateCompatibleDC go to DeleteDC instead.
		/// </summary>
		[DllImport("User32.dll")]
		public static extern IntPtr GetDC(IntPtr hwnd);


		[DllImport("gdi32.dll")]
		public static extern IntPtr GetDeviceCaps(IntPtr hdcDestination, int nIndex);


		[DllImport("User32")]
		public static extern int ReleaseDC(IntPtr hwnd, IntPtr hdc);


		[DllImport("User32.dll")]
		public static extern int ShowWindow(IntPtr hWnd, int cmdShow);

		[DllImport("User32")]
		public static extern bool DestroyWindow(IntPtr hWnd);


		[DllImport("Gdi32")]
		public static extern bool DeleteDC(IntPtr hDc);


		[DllImport("Gdi32")]
		public static extern bool BitBlt(IntPtr hdcDestination, int nXDestination, int nYDestination, int nWidth, int nHeight, IntPtr hdcSource, int nXSource, int nYSource, int dwRop);


		[DllImport("User32")]
		public static extern bool GetWindowRect(IntPtr hwnd, ref NativeMethods.RECT lpRect);


		[DllImport("User32")]
		public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);


		[DllImport("User32.dll")]
		public static extern bool ShowCaret(IntPtr hwnd);


		[DllImport("User32.dll")]
		internal static extern IntPtr LoadCursor(IntPtr hInstance, uint lpCursorName);


		[DllImport("Gdi32.dll")]
		public static extern IntPtr CreateCompatibleDC(IntPtr hdc);


		[DllImport("User32.dll")]
		public static extern IntPtr SetCursor(IntPtr cursor);


		[DllImport("User32.dll")]
		public static extern bool HideCaret(IntPtr hwnd);


		[DllImport("User32.dll")]
		public static extern bool GetCaretPos(ref NativeMethods.POINT p);


		[DllImport("User32.dll")]
		public static extern bool PeekMessage(ref NativeMethods.MSG lpmsg, int hwnd, uint wMsgFilterMin, uint wMsgFilterMax, uint wRemoveMsg);


		[DllImport("User32.dll")]
		public static extern bool TranslateMessage(ref NativeMethods.MSG lpmsg);


		[DllImport("User32.dll")]
		public static extern bool IsDialogMessage(IntPtr hWnd, ref NativeMethods.MSG lpmsg);


		[DllImport("User32.dll")]
		public static extern bool DispatchMessage(ref NativeMethods.MSG lpmsg);


		[DllImport("User32.dll")]
		public static extern bool GetMessage(ref NativeMethods.MSG lpmsg, IntPtr hwnd, uint wMsgFilterMin, uint wMsgFilterMax);


		[DllImport("User32.dll")]
		public static extern bool WaitMessage();


		/// <summary>
		/// BeginPaint validates the update region and must be paired with EndPaint within the same
		/// WM_PAINT handling.
		/// </summary>
		[DllImport("User32.dll")]
		public static extern IntPtr BeginPaint(IntPtr hWnd, ref NativeMethods.PAINTSTRUCT paintStruct);


		[DllImport("User32.dll")]
		public static extern bool EndPaint(IntPtr hWnd, ref NativeMethods.PAINTSTRUCT lpPaint);


		/// <summary>
		/// Takes effect only on a window created with WS_EX_LAYERED. An AlphaFormat of AC_SRC_ALPHA
		/// in pBlend makes it use the per-pixel alpha from hdcSrc.
		/// </summary>
		[DllImport("User32.dll")]
		public static extern bool UpdateLayeredWindow(IntPtr hwnd, IntPtr hdcDst, ref NativeMethods.POINT pptDst, ref NativeMethods.SIZE psize, IntPtr hdcSrc, ref NativeMethods.POINT pptSrc, int crKey, ref NativeMethods.BLENDFUNCTION pBlend, int dwFlags);


		[DllImport("User32.dll")]
		public static extern bool UpdateWindow(IntPtr hWnd);


		[DllImport("User32.dll")]
		public static extern IntPtr GetDesktopWindow();


		[DllImport("User32.dll")]
		public static extern IntPtr RedrawWindow(IntPtr hwnd, IntPtr lprcUpdate, IntPtr hrgnUpdate, int flags);


		[DllImport("User32.dll")]
		public static extern bool SystemParametersInfo(uint uiAction, uint uiParam, ref IntPtr pvParam, uint fWinIni);


		[DllImport("User32.dll")]
		public static extern bool AnimateWindow(IntPtr whandle, uint dwtime, uint dwflags);


		[DllImport("User32.dll")]
		public static extern bool IsChild(IntPtr hWndParent, IntPtr hWnd);


		[DllImport("User32.dll")]
		public static extern bool IsWindow(IntPtr hWnd);


		[DllImport("User32.dll")]
		public static extern IntPtr GetActiveWindow();


		[DllImport("User32.dll")]
		public static extern IntPtr SetActiveWindow(IntPtr hWnd);


		[DllImport("User32.dll")]
		public static extern IntPtr SetForegroundWindow(IntPtr hWnd);


		[DllImport("User32.dll")]
		public static extern bool ReleaseCapture();


		[DllImport("User32.dll")]
		public static extern IntPtr WindowFromPoint(NativeMethods.POINT point);


		/// <summary>
		/// Expects a 256-byte array, one byte per virtual key, with the high bit set for each key
		/// that is down.
		/// </summary>
		[DllImport("User32.dll")]
		public static extern bool GetKeyboardState(byte[] state);


		[DllImport("uxtheme.dll")]
		public static extern bool IsAppThemed();


		[DllImport("uxtheme.dll")]
		public static extern int GetThemeAppProperties();


		/// <summary>
		/// Returns IntPtr.Zero when no theme data matches the class list, and each non-zero handle
		/// must be released with CloseThemeData.
		/// </summary>
		[DllImport("uxtheme.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
		public static extern IntPtr OpenThemeData(IntPtr hWnd, string classes);


		[DllImport("uxtheme.dll")]
		public static extern IntPtr CloseThemeData(IntPtr hTheme);


		[DllImport("uxtheme.dll")]
		public static extern IntPtr DrawThemeParentBackground(IntPtr hWnd, IntPtr hDc, ref NativeMethods.RECT clipRectangle);


		[DllImport("uxtheme.dll")]
		public static extern IntPtr DrawThemeBackground(IntPtr hTheme, IntPtr hDc, int iPartId, int iState, NativeMethods.ThemeRect pRect, NativeMethods.ThemeRect pClipRect);


		[DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
		public static extern IntPtr DrawThemeText(IntPtr hTheme, IntPtr hDc, int iPartId, int iStateId, string pszText, int cchText, int dwTextFlags, int dwTextFlags2, NativeMethods.ThemeRect pRect);


		[DllImport("uxtheme.dll")]
		public static extern IntPtr DrawThemeEdge(IntPtr hTheme, IntPtr hDc, int iPartId, int iStateId, NativeMethods.ThemeRect pDestRect, int uEdge, int uFlags, NativeMethods.ThemeRect pContentRect);


		[DllImport("uxtheme.dll")]
		public static extern IntPtr GetThemeBackgroundContentRect(IntPtr hTheme, IntPtr hDc, int iPartId, int iStateId, NativeMethods.RECT pBoundingRect, NativeMethods.RECT pContentRect);


		[DllImport("uxtheme.dll")]
		public static extern IntPtr GetThemeColor(IntPtr hTheme, int iPartId, int iStateId, int iPropId, ref int pColor);


		[DllImport("uxtheme.dll")]
		public static extern int GetThemeSysColor(IntPtr hTheme, int iColorId);


		[DllImport("uxtheme.dll")]
		public static extern bool IsThemeActive();


		[DllImport("user32.dll")]
		public static extern bool GetIconInfo(IntPtr hIcon, out NativeMethods.ICONINFO piconinfo);


		/// <summary>
		/// The caller must keep the delegate passed here referenced for as long as the window uses
		/// it. Otherwise the garbage collector may free it while native code still calls through
		/// its pointer.
		/// </summary>
		[DllImport("User32.dll")]
		public static extern IntPtr SetWindowLong(IntPtr hWnd, int nIndex, NativeMethods.WndProc callback);


		[DllImport("User32.dll")]
		public static extern IntPtr SetWindowLong(IntPtr hWnd, int nIndex, IntPtr hWndNewParent);


		[DllImport("User32.dll")]
		public static extern IntPtr SetWindowLong(IntPtr hWnd, int nIndex, int newStyle);


		/// <summary>
		/// Hands a message to the window procedure that SetWindowLong replaced, so unhandled
		/// messages keep their default behaviour.
		/// </summary>
		[DllImport("User32.dll")]
		public static extern IntPtr CallWindowProc(IntPtr lpPrevWndFunc, IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);


		[DllImport("user32.dll")]
		public static extern int GetWindowLong(IntPtr hWnd, int nIndex);


		[DllImport("user32.dll")]
		public static extern IntPtr GetWindowDC(IntPtr hWnd);


		[DllImport("user32.dll")]
		public static extern IntPtr RedrawWindow(IntPtr hwnd, ref NativeMethods.RECT rect, IntPtr hrgnUpdate, int flags);


		/// <summary>
		/// Forwards to BRARORA, which performs the conversion.
		/// </summary>
		public static IntPtr GET_WHEEL_DELTA_WPARAM(IntPtr wParam)
		{
			return BRARORA.GET_WHEEL_DELTA_WPARAM(wParam);
		}


		/// <summary>
		/// A property set on a window must be removed with RemovePropW before the window is
		/// destroyed.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
		internal static extern IntPtr SetPropW(IntPtr hWnd, string lpStr, IntPtr thing);


		[DllImport("user32.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
		internal static extern IntPtr GetPropW(IntPtr hWnd, string lpStr);


		[DllImport("user32.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
		internal static extern IntPtr RemovePropW(IntPtr hWnd, string lpStr);


		/// <summary>
		/// Each call returns a new instance with its numeric fields zeroed: lfHeight 0 asks for the
		/// default height, lfWeight 0 for the default weight and lfCharSet 0 for ANSI_CHARSET.
		/// Callers set the fields they need afterwards.
		/// </summary>
		internal static NativeMethods.LOGFONT CreateLogFont()
		{
			NativeMethods.LOGFONT logFont = new NativeMethods.LOGFONT();
			logFont.lfCharSet = 0;
			logFont.lfClipPrecision = 0;
			logFont.lfEscapement = 0;
			logFont.lfFaceName = global::a.cxq("");
			logFont.lfHeight = 0;
			logFont.lfItalic = 0;
			logFont.lfOrientation = 0;
			logFont.lfOutPrecision = 0;
			logFont.lfPitchAndFamily = 0;
			logFont.lfQuality = 0;
			logFont.lfStrikeOut = 0;
			logFont.lfUnderline = 0;
			logFont.lfWeight = 0;
			logFont.lfWidth = 0;
			return logFont;
		}


		/// <summary>
		/// Converts edge by edge, so Rectangle(10, 20, 30, 40) gives Left 10, Top 20, Right 40,
		/// Bottom 60.
		/// </summary>
		public static NativeMethods.RECT ToRect(Rectangle rectangle)
		{
			NativeMethods.RECT rect = default(NativeMethods.RECT);
			rect.Left = rectangle.Left;
			rect.Top = rectangle.Top;
			rect.Bottom = rectangle.Bottom;
			rect.Right = rectangle.Right;
			return rect;
		}


		/// <summary>
		/// The signature of a native window procedure, used by the SetWindowLong overload that
		/// installs a managed callback.
		/// </summary>
		internal delegate IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam);
	}
}
