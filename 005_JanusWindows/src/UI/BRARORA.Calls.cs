// BRARORA's functions under the short names (a, b, cs*, synch*) its callers use; each overload hands on to
// the function of the same signature and job.
using System;
using System.Drawing;

namespace Janus.Windows.UI
{
	internal partial class BRARORA
	{
		// Indexes passed to GetWindowLong and SetWindowLong.
		internal enum WindowLongFlag
		{
			GWL_WNDPROC = -4,
			GWL_STYLE = -16,
			GWL_EXSTYLE = -20
		}

		// Window style bits read and changed through GWL_STYLE and GWL_EXSTYLE.
		internal enum WindowStyle
		{
			WS_EX_CLIENTEDGE = 0x00000200,
			WS_BORDER = 0x00800000
		}

		// Whether hwnd is a child or descendant of hwndParent.
		internal static bool isChildOf(IntPtr hwndParent, IntPtr hwnd)
		{
			return IsChild(hwndParent, hwnd);
		}

		internal static bool cso(IntPtr hwndParent, IntPtr hwnd)
		{
			return IsChild(hwndParent, hwnd);
		}

		// Shows the window with the given show command.
		internal static int cst(IntPtr hWnd, int nCmdShow)
		{
			return ShowWindow(hWnd, nCmdShow);
		}

		// Clips drawing on the device context to the region; IntPtr.Zero removes the clipping.
		internal static int csn(IntPtr hdc, IntPtr hrgn)
		{
			return SelectClipRgn(hdc, hrgn);
		}

		// The customize dialog's own message loop: wait for input, peek, take off the queue,
		// translate and dispatch.
		internal static bool synchGetMessage()
		{
			return WaitMessage();
		}

		internal static bool synchPeekMessage(ref MSG msg, int hwnd, uint wMsgFilterMin, uint wMsgFilterMax, uint wRemoveMsg)
		{
			return PeekMessage(ref msg, hwnd, wMsgFilterMin, wMsgFilterMax, wRemoveMsg);
		}

		// Takes the next message off the queue, waiting for one if none is pending.
		internal static bool synchRemoveMessage(ref MSG msg, IntPtr hwnd, uint wMsgFilterMin, uint wMsgFilterMax)
		{
			return GetMessage(ref msg, hwnd, wMsgFilterMin, wMsgFilterMax);
		}

		internal static bool synchTranslateMessage(ref MSG msg)
		{
			return TranslateMessage(ref msg);
		}

		internal static bool synchDispatchMessage(ref MSG msg)
		{
			return DispatchMessage(ref msg);
		}

		// Message loop.
		internal static bool a(ref MSG msg, IntPtr hwnd, uint wMsgFilterMin, uint wMsgFilterMax)
		{
			return GetMessage(ref msg, hwnd, wMsgFilterMin, wMsgFilterMax);
		}

		internal static bool a(ref MSG msg, int hwnd, uint wMsgFilterMin, uint wMsgFilterMax, uint wRemoveMsg)
		{
			return PeekMessage(ref msg, hwnd, wMsgFilterMin, wMsgFilterMax, wRemoveMsg);
		}

		// Memory device contexts, painting, cursor and theme state under the names the popup
		// shadow and the menus call them.
		internal static IntPtr csv(IntPtr hdc)
		{
			return CreateCompatibleDC(hdc);
		}

		internal static bool css(IntPtr hdc)
		{
			return DeleteDC(hdc);
		}

		internal static bool csx(IntPtr hwnd, ref PAINTSTRUCT ps)
		{
			return EndPaint(hwnd, ref ps);
		}

		internal static IntPtr d(IntPtr hCursor)
		{
			return SetCursor(hCursor);
		}

		internal static int csm()
		{
			return GetThemeAppProperties();
		}

		// Whether the application draws with visual styles.
		internal static bool c()
		{
			return IsAppThemed();
		}

		// The client rectangle of a window, origin at zero.
		internal static bool csq(IntPtr hwnd, ref RECT rect)
		{
			return GetClientRect(hwnd, ref rect);
		}

		[System.Runtime.InteropServices.DllImport("User32")]
		private static extern bool GetClientRect(IntPtr hwnd, ref RECT rect);

		// Ends the mouse capture.
		internal static bool cta()
		{
			return ReleaseCapture();
		}

		// Destroys a window that no NativeWindow holds any more (the menu shadow's).
		[System.Runtime.InteropServices.DllImport("User32")]
		internal static extern bool DestroyWindow(IntPtr hWnd);

		// Waits until a message arrives in the queue.
		internal static bool csk()
		{
			return WaitMessage();
		}

		internal static bool czz()
		{
			return WaitMessage();
		}

		// Window procedures: replace a window's procedure and call the one it replaced.
		internal static IntPtr a(IntPtr hwnd, int nIndex, WndProcD wndProc)
		{
			return SetWindowLong(hwnd, nIndex, wndProc);
		}

		internal static IntPtr a(IntPtr hwnd, int nIndex, IntPtr dwNewLong)
		{
			return SetWindowLong(hwnd, nIndex, dwNewLong);
		}

		internal static IntPtr a(IntPtr lpPrevWndFunc, IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
		{
			return CallWindowProc(lpPrevWndFunc, hWnd, msg, wParam, lParam);
		}

		// Layered windows.
		internal static bool a(IntPtr hwnd, IntPtr hdcDst, ref POINTAPI pptDst, ref SIZE psize, IntPtr hdcSrc, ref POINTAPI pptSrc, int crKey, ref BLENDFUNCTION pblend, int dwFlags)
		{
			return UpdateLayeredWindow(hwnd, hdcDst, ref pptDst, ref psize, hdcSrc, ref pptSrc, crKey, ref pblend, dwFlags);
		}

		// Keyboard: the state of all 256 virtual keys.
		internal static bool a(byte[] pbKeyState)
		{
			return GetKeyboardState(pbKeyState);
		}

		internal static bool a(ref MSG msg)
		{
			return TranslateMessage(ref msg);
		}

		internal static bool b(ref MSG msg)
		{
			return DispatchMessage(ref msg);
		}

		// Device contexts, GDI objects and regions.
		internal static IntPtr b(IntPtr hwnd)
		{
			return GetDC(hwnd);
		}

		internal static int b(IntPtr hwnd, IntPtr hdc)
		{
			return ReleaseDC(hwnd, hdc);
		}

		internal static IntPtr a(IntPtr hObject)
		{
			return DeleteObject(hObject);
		}

		internal static IntPtr a(IntPtr hdc, IntPtr hGdiObj)
		{
			return SelectObject(hdc, hGdiObj);
		}

		internal static IntPtr a(IntPtr hdc, int nIndex)
		{
			return GetDeviceCaps(hdc, nIndex);
		}

		internal static int a(IntPtr hdc, ref RECT rect)
		{
			return GetClipBox(hdc, ref rect);
		}

		internal static bool a(IntPtr hdc, int x, int y, int width, int height, uint rop)
		{
			return PatBlt(hdc, x, y, width, height, rop);
		}

		internal static IntPtr a(ref LOGBRUSH brush)
		{
			return CreateBrushIndirect(ref brush);
		}

		internal static IntPtr a(ref RECT rect)
		{
			return CreateRectRgnIndirect(ref rect);
		}

		internal static int a(IntPtr hRgnDest, IntPtr hRgn1, IntPtr hRgn2, int combineMode)
		{
			return CombineRgn(hRgnDest, hRgn1, hRgn2, combineMode);
		}

		internal static RECT a(Rectangle rect)
		{
			return FromRectangle(rect);
		}

		// Windows, painting, cursors and icons.
		internal static IntPtr a(IntPtr hwnd, ref PAINTSTRUCT ps)
		{
			return BeginPaint(hwnd, ref ps);
		}

		internal static IntPtr a(IntPtr hInstance, uint cursorName)
		{
			return LoadCursor(hInstance, cursorName);
		}

		internal static bool a(IntPtr hIcon, out ICONINFO iconInfo)
		{
			return GetIconInfo(hIcon, out iconInfo);
		}

		// Window themes.
		internal static IntPtr a(IntPtr hwnd, string classes)
		{
			return OpenThemeData(hwnd, classes);
		}

		internal static IntPtr a(ref IntPtr hTheme)
		{
			return CloseThemeData(ref hTheme);
		}

		internal static IntPtr a(IntPtr hTheme, int part, int state, int propertyId, ref int color)
		{
			return GetThemeColor(hTheme, part, state, propertyId, ref color);
		}

		internal static int b(IntPtr hTheme, int color)
		{
			return GetThemeSysColor(hTheme, color);
		}
	
		internal static IntPtr a(IntPtr hwnd, IntPtr hWndInsertAfter, int x, int y, int width, int height, int flags)
		{
			return SetWindowPos(hwnd, hWndInsertAfter, x, y, width, height, flags);
		}

		internal static IntPtr a(IntPtr hTheme, IntPtr hdc, int part, int state, Rect bounds, Rect clipBounds)
		{
			return DrawThemeBackground(hTheme, hdc, part, state, bounds, clipBounds);
		}
}
}
