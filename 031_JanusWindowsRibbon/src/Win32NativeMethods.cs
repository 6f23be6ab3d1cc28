/*
 * The user32, gdi32 and uxtheme functions and structures the ribbon's drawing and window hooks
 * call: device contexts and bitmaps for glowing caption text, icon bitmaps, system metrics of the
 * form frame, the window procedure that WindowProcedureHook puts in place, and the messages, redraws, window
 * positions and properties of the form the ribbon draws the frame of.
 */
using System;
using System.Runtime.InteropServices;

namespace Janus.Windows.Ribbon
{
	internal class Win32NativeMethods
	{
		internal delegate IntPtr WndProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		internal enum SystemMetric
		{
			SM_CXFRAME = 32,
			SM_CXPADDEDBORDER = 92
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

		// A window's rectangle in screen coordinates: left, top, right, bottom.
		internal struct WindowRect
		{
			public int Left;
			public int Top;
			public int Right;
			public int Bottom;
		}

		// A message taken from the thread's queue.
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

		internal struct ICONINFO
		{
			public bool fIcon;
			public int xHotspot;
			public int yHotspot;
			public IntPtr hbmMask;
			public IntPtr hbmColor;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct BITMAPINFOHEADER
		{
			public int biSize;
			public int biWidth;
			public int biHeight;
			public short biPlanes;
			public short biBitCount;
			public int biCompression;
			public int biSizeImage;
			public int biXPelsPerMeter;
			public int biYPelsPerMeter;
			public int biClrUsed;
			public int biClrImportant;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct BITMAPINFO
		{
			public BITMAPINFOHEADER bmiHeader;
			public int bmiColors;
		}

		internal struct SIZE
		{
			public int cx;
			public int cy;
		}

		// How UpdateLayeredWindow blends the window's bitmap with the screen.
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct BLENDFUNCTION
		{
			public byte BlendOp;
			public byte BlendFlags;
			public byte SourceConstantAlpha;
			public byte AlphaFormat;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct PAINTSTRUCT
		{
			public IntPtr hdc;
			public bool fErase;
			public RECT rcPaint;
			public bool fRestore;
			public bool fIncUpdate;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
			public byte[] rgbReserved;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct DTTOPTS
		{
			public uint dwSize;
			public uint dwFlags;
			public int crText;
			public int crBorder;
			public int crShadow;
			public int iTextShadowType;
			public POINT ptShadowOffset;
			public int iBorderSize;
			public int iFontPropId;
			public int iColorPropId;
			public int iStateId;
			public bool fApplyOverlay;
			public int iGlowSize;
			public IntPtr pfnDrawTextCallback;
			public IntPtr lParam;
		}

		// Filled by Font.ToLogFont; the first member is the font's height in logical units.
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		internal class LOGFONT
		{
			public int lfLineSpacing;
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

		[DllImport("user32.dll")]
		public static extern int GetSystemMetrics(SystemMetric metric);

		[DllImport("user32.dll")]
		public static extern IntPtr SetWindowLong(IntPtr hWnd, int index, WndProc newProc);

		[DllImport("user32.dll")]
		public static extern IntPtr SetWindowLong(IntPtr hWnd, int index, IntPtr newProc);

		[DllImport("user32.dll")]
		public static extern IntPtr CallWindowProc(IntPtr prevProc, IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		// SendMessage
		[DllImport("user32.dll", EntryPoint = "SendMessage")]
		public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		// RedrawWindow
		[DllImport("user32.dll", EntryPoint = "RedrawWindow")]
		public static extern bool RedrawWindow(IntPtr hWnd, IntPtr updateRect, IntPtr updateRegion, uint flags);

		// SetWindowPos
		[DllImport("user32.dll", EntryPoint = "SetWindowPos")]
		public static extern bool SetWindowPos(IntPtr hWnd, IntPtr insertAfter, int x, int y, int width, int height, uint flags);

		// GetWindowRect
		[DllImport("user32.dll", EntryPoint = "GetWindowRect")]
		public static extern bool GetWindowRect(IntPtr hWnd, ref WindowRect rect);

		// GetMessage
		[DllImport("user32.dll", EntryPoint = "GetMessage")]
		public static extern int GetMessage(ref MSG msg, IntPtr hWnd, uint filterMin, uint filterMax);

		// TRACKMOUSEEVENT: size, flags, tracked window, hover time
		[StructLayout(LayoutKind.Sequential)]
		internal struct TRACKMOUSEEVENT
		{
			public int cbSize;
			public int dwFlags;
			public IntPtr hwndTrack;
			public int dwHoverTime;
		}

		// TrackMouseEvent
		[DllImport("user32.dll", EntryPoint = "TrackMouseEvent")]
		public static extern bool TrackMouseEvent(ref TRACKMOUSEEVENT eventTrack);

		// DwmIsCompositionEnabled
		[DllImport("dwmapi.dll", EntryPoint = "DwmIsCompositionEnabled")]
		public static extern int DwmIsCompositionEnabled(ref bool enabled);

		// RemoveProp
		[DllImport("user32.dll", EntryPoint = "RemoveProp", CharSet = CharSet.Auto)]
		public static extern IntPtr RemoveProp(IntPtr hWnd, string name);

		// DestroyWindow
		[DllImport("user32.dll", EntryPoint = "DestroyWindow")]
		public static extern bool DestroyWindow(IntPtr hWnd);

		// GetWindowDC
		[DllImport("user32.dll", EntryPoint = "GetWindowDC")]
		public static extern IntPtr GetWindowDC(IntPtr hWnd);

		// ReleaseDC
		[DllImport("user32.dll", EntryPoint = "ReleaseDC")]
		public static extern int brq(IntPtr hWnd, IntPtr hdc);

		// ShowWindow
		[DllImport("user32.dll", EntryPoint = "ShowWindow")]
		public static extern bool ShowWindow(IntPtr hWnd, int command);

		[DllImport("user32.dll")]
		public static extern IntPtr GetDC(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern int ReleaseDC(IntPtr hWnd, IntPtr hdc);

		[DllImport("user32.dll")]
		public static extern bool GetIconInfo(IntPtr hIcon, out ICONINFO info);

		[DllImport("gdi32.dll")]
		public static extern IntPtr GetDeviceCaps(IntPtr hdc, int index);

		[DllImport("gdi32.dll")]
		public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

		[DllImport("gdi32.dll")]
		public static extern bool DeleteDC(IntPtr hdc);

		[DllImport("gdi32.dll")]
		public static extern int SaveDC(IntPtr hdc);

		[DllImport("gdi32.dll")]
		public static extern bool RestoreDC(IntPtr hdc, IntPtr savedDc);

		[DllImport("gdi32.dll")]
		public static extern IntPtr CreateDIBSection(IntPtr hdc, ref BITMAPINFO bmi, uint usage, int bits, IntPtr section, int offset);

		[DllImport("gdi32.dll")]
		public static extern IntPtr SelectObject(IntPtr hdc, IntPtr obj);

		[DllImport("gdi32.dll")]
		public static extern bool DeleteObject(IntPtr obj);

		[DllImport("gdi32.dll")]
		public static extern bool BitBlt(IntPtr hdcDest, int x, int y, int width, int height, IntPtr hdcSrc, int xSrc, int ySrc, int rop);

		[DllImport("user32.dll")]
		public static extern bool UpdateLayeredWindow(IntPtr hWnd, IntPtr hdcDst, ref POINT pptDst, ref SIZE psize, IntPtr hdcSrc, ref POINT pprSrc, int crKey, ref BLENDFUNCTION pblend, int dwFlags);

		[DllImport("user32.dll")]
		public static extern IntPtr BeginPaint(IntPtr hWnd, ref PAINTSTRUCT paint);

		[DllImport("user32.dll")]
		public static extern bool EndPaint(IntPtr hWnd, ref PAINTSTRUCT paint);

		[DllImport("user32.dll")]
		public static extern bool GetClientRect(IntPtr hWnd, ref RECT rect);

		[DllImport("user32.dll")]
		public static extern IntPtr SetCursor(IntPtr cursor);

		[DllImport("user32.dll")]
		public static extern IntPtr LoadCursor(IntPtr instance, int cursorName);

		[DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
		public static extern int DrawThemeTextEx(IntPtr hTheme, IntPtr hdc, int partId, int stateId, IntPtr text, int length, int flags, ref RECT rect, ref DTTOPTS options);

		[DllImport("user32.dll", EntryPoint = "WaitMessage")]
		public static extern bool WaitMessage();

		[DllImport("user32.dll", EntryPoint = "PeekMessage")]
		public static extern bool PeekMessage(ref MSG msg, IntPtr hWnd, uint filterMin, uint filterMax, uint remove);

		[DllImport("user32.dll", EntryPoint = "TranslateMessage")]
		public static extern bool TranslateMessage(ref MSG msg);

		[DllImport("user32.dll", EntryPoint = "DispatchMessage")]
		public static extern IntPtr DispatchMessage(ref MSG msg);

		[DllImport("user32.dll", EntryPoint = "ReleaseCapture")]
		public static extern bool ReleaseCapture();

		[DllImport("user32.dll", EntryPoint = "SetFocus")]
		public static extern IntPtr SetFocus(IntPtr hWnd);

		[DllImport("user32.dll", EntryPoint = "IsChild")]
		public static extern bool IsChild(IntPtr parent, IntPtr hWnd);
	}
}
