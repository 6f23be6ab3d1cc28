/*
 * Declares the user32, gdi32 and uxtheme entry points the grid calls through P/Invoke, plus a
 * class and structs that mirror their native layouts. Most members are bare extern declarations; a
 * few managed helpers turn a Rectangle into a RECT-shaped Rect or RectRef, read the wheel delta
 * out of a message wParam, or check whether a control is the active window. Handles and device
 * contexts obtained here are raw and stay the caller's to release through the matching calls
 * declared alongside.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Janus.Windows.GridEX
{
	/// <summary>
	/// SuppressUnmanagedCodeSecurity skips the runtime's per-call permission stack walk for every
	/// extern here, so callers must already be allowed to reach native code.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal class NativeMethods
	{
		[DllImport("user32", EntryPoint = "SetFocus")]
		internal static extern int SetFocus(IntPtr hWnd);

		/// <summary>
		/// Releases a DC from GetDC or GetWindowDC; each such DC needs exactly one release with the
		/// same window handle.
		/// </summary>
		[DllImport("user32", EntryPoint = "ReleaseDC")]
		internal static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		[DllImport("uxtheme.dll", EntryPoint = "IsAppThemed")]
		internal static extern bool IsAppThemed();

		[DllImport("uxtheme.dll", EntryPoint = "GetThemeColor")]
		internal static extern IntPtr GetThemeColor(IntPtr hTheme, int partId, int stateId, int propId, ref int color);

		/// <summary>
		/// Deletes DCs made by CreateCompatibleDC; DCs from GetDC or GetWindowDC go through
		/// ReleaseDC instead.
		/// </summary>
		[DllImport("gdi32", EntryPoint = "DeleteDC")]
		internal static extern bool DeleteDC(IntPtr hDC);

		[DllImport("gdi32", EntryPoint = "BitBlt")]
		internal static extern bool BitBlt(IntPtr hDestDC, int x, int y, int width, int height, IntPtr hSrcDC, int srcX, int srcY, int rop);

		[DllImport("user32", EntryPoint = "SetParent")]
		internal static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

		[DllImport("user32", EntryPoint = "GetWindowDC")]
		internal static extern IntPtr GetWindowDC(IntPtr hWnd);

		[DllImport("user32", EntryPoint = "GetDesktopWindow")]
		internal static extern IntPtr GetDesktopWindow();

		/// <summary>
		/// This overload passes the RectRef class, which the marshaler sends as a pointer, so the
		/// native call fills its fields in place; the later overload takes a Rect struct by ref.
		/// </summary>
		[DllImport("user32", EntryPoint = "GetWindowRect")]
		internal static extern int GetWindowRect(IntPtr hWnd, NativeMethods.RectRef rect);

		[DllImport("user32", EntryPoint = "SendMessage")]
		internal static extern int SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// Takes the high word of wParam as a signed 16-bit delta: 0xFF880000 gives 0xFF88, read as
		/// -120, while 0x00780000 gives 120. Masking with 0xFFFF drops any upper 32 bits in 64-bit
		/// processes.
		/// </summary>
		internal static short GetWheelDeltaWParam(IntPtr wParam)
		{
			return unchecked((short)((wParam.ToInt64() >> 16) & 0xFFFF));
		}

		/// <summary>
		/// The returned bitmap must be freed with DeleteObject once it is no longer selected into
		/// any DC.
		/// </summary>
		[DllImport("gdi32", EntryPoint = "CreateCompatibleBitmap")]
		internal static extern IntPtr CreateCompatibleBitmap(IntPtr hDC, int width, int height);

		/// <summary>
		/// Unicode with ExactSpelling, so the class list goes as UTF-16 and no A or W suffix is
		/// looked up; a zero handle means no theme data was opened.
		/// </summary>
		[DllImport("uxtheme.dll", EntryPoint = "OpenThemeData", CharSet = CharSet.Unicode, ExactSpelling = true)]
		internal static extern IntPtr OpenThemeData(IntPtr hWnd, string classList);

		[DllImport("uxtheme.dll", EntryPoint = "CloseThemeData")]
		private static extern IntPtr CloseThemeDataHandle(IntPtr hTheme);

		/// <summary>
		/// Forwards the handle value to the native CloseThemeData and returns its result.
		/// </summary>
		internal static IntPtr CloseThemeData(ref IntPtr hTheme)
		{
			return CloseThemeDataHandle(hTheme);
		}

		[DllImport("uxtheme.dll", EntryPoint = "DrawThemeBackground")]
		internal static extern IntPtr DrawThemeBackground(IntPtr hTheme, IntPtr hDC, int partId, int stateId, NativeMethods.RectRef rect, NativeMethods.RectRef clipRect);

		[DllImport("uxtheme.dll", EntryPoint = "DrawThemeText", CharSet = CharSet.Unicode)]
		internal static extern IntPtr DrawThemeText(IntPtr hTheme, IntPtr hDC, int partId, int stateId, string text, int charCount, int textFlags, int textFlags2, NativeMethods.RectRef rect);

		[DllImport("uxtheme.dll", EntryPoint = "DrawThemeEdge")]
		internal static extern IntPtr DrawThemeEdge(IntPtr hTheme, IntPtr hDC, int partId, int stateId, NativeMethods.RectRef destRect, int edge, int flags, NativeMethods.RectRef contentRect);

		/// <summary>
		/// Returns the object previously selected into the DC; reselect it before deleting either
		/// the DC or the object put in.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "SelectObject")]
		internal static extern IntPtr SelectObject(IntPtr hDC, IntPtr hObject);

		[DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
		internal static extern IntPtr DeleteObject(IntPtr hObject);

		[DllImport("user32.dll", EntryPoint = "GetActiveWindow")]
		internal static extern IntPtr GetActiveWindow();

		[DllImport("uxtheme.dll", EntryPoint = "GetThemeBackgroundContentRect")]
		internal static extern IntPtr GetThemeBackgroundContentRect(IntPtr hTheme, IntPtr hDC, int partId, int stateId, NativeMethods.RectRef boundingRect, NativeMethods.RectRef contentRect);

		[DllImport("uxtheme.dll", EntryPoint = "DrawThemeIcon")]
		internal static extern IntPtr DrawThemeIcon(IntPtr hTheme, IntPtr hDC, int partId, int stateId, NativeMethods.RectRef rect, IntPtr hImageList, int imageIndex);

		[DllImport("uxtheme.dll", EntryPoint = "GetThemeSysColor")]
		internal static extern int GetThemeSysColor(IntPtr hTheme, int colorId);

		[DllImport("uxtheme.dll", EntryPoint = "IsThemeActive")]
		internal static extern bool IsThemeActive();

		[DllImport("uxtheme.dll", EntryPoint = "GetThemeAppProperties")]
		internal static extern int GetThemeAppProperties();

		/// <summary>
		/// The brush this returns must be freed with DeleteObject.
		/// </summary>
		[DllImport("Gdi32.dll", EntryPoint = "CreateBrushIndirect")]
		public static extern IntPtr CreateBrushIndirect(ref NativeMethods.LogBrush logBrush);

		[DllImport("Gdi32.dll", EntryPoint = "PatBlt")]
		public static extern bool PatBlt(IntPtr hDC, int x, int y, int width, int height, uint rop);

		[DllImport("user32", EntryPoint = "SetWindowPos")]
		internal static extern IntPtr SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int width, int height, int flags);

		[DllImport("user32.dll", EntryPoint = "GetDC", CharSet = CharSet.Auto)]
		internal static extern IntPtr GetDC(IntPtr hWnd);

		[DllImport("User32.dll", EntryPoint = "ShowWindow", CharSet = CharSet.Auto)]
		internal static extern int ShowWindow(IntPtr hWnd, int cmdShow);

		[DllImport("User32.dll", EntryPoint = "UpdateLayeredWindow", CharSet = CharSet.Auto)]
		internal static extern bool UpdateLayeredWindow(IntPtr hWnd, IntPtr hDCDst, ref NativeMethods.NativePoint destPoint, ref NativeMethods.NativeSize size, IntPtr hDCSrc, ref NativeMethods.NativePoint srcPoint, int colorKey, ref NativeMethods.BlendFunction blend, int flags);

		/// <summary>
		/// Each BeginPaint must be matched by EndPaint on the same window with the same
		/// PaintStruct.
		/// </summary>
		[DllImport("User32.dll", EntryPoint = "BeginPaint", CharSet = CharSet.Auto)]
		internal static extern IntPtr BeginPaint(IntPtr hWnd, ref NativeMethods.PaintStruct paint);

		[DllImport("user32", EntryPoint = "GetWindowRect", CharSet = CharSet.Auto)]
		internal static extern bool GetWindowRect(IntPtr hWnd, ref NativeMethods.Rect rect);

		[DllImport("User32.dll", EntryPoint = "EndPaint", CharSet = CharSet.Auto)]
		internal static extern bool EndPaint(IntPtr hWnd, ref NativeMethods.PaintStruct paint);

		[DllImport("User32.dll", EntryPoint = "ShowCaret", CharSet = CharSet.Auto)]
		internal static extern bool ShowCaret(IntPtr hWnd);

		/// <summary>
		/// cursorName carries a numeric resource id rather than a string pointer.
		/// </summary>
		[DllImport("User32.dll", EntryPoint = "LoadCursor", CharSet = CharSet.Auto)]
		internal static extern IntPtr LoadCursor(IntPtr hInstance, uint cursorName);

		[DllImport("gdi32.dll", EntryPoint = "CreateCompatibleDC", CharSet = CharSet.Auto)]
		internal static extern IntPtr CreateCompatibleDC(IntPtr hDC);

		[DllImport("User32.dll", EntryPoint = "SetCursor", CharSet = CharSet.Auto)]
		internal static extern IntPtr SetCursor(IntPtr hCursor);

		[DllImport("User32.dll", EntryPoint = "HideCaret", CharSet = CharSet.Auto)]
		internal static extern bool HideCaret(IntPtr hWnd);

		/// <summary>
		/// GetActiveWindow reports the top-level window active on the calling thread, so this is
		/// true only when the control itself is that window, not a child inside it; reading Handle
		/// creates the handle if it does not exist yet.
		/// </summary>
		internal static bool IsActiveWindow(Control control)
		{
			return GetActiveWindow() == control.Handle;
		}

		/// <summary>
		/// Copies edges, not size: Rectangle(10, 20, 30, 40) gives Left 10, Top 20, Right 40,
		/// Bottom 60.
		/// </summary>
		public static NativeMethods.Rect ToRect(Rectangle rectangle)
		{
			return new NativeMethods.Rect
			{
				Left = rectangle.Left,
				Top = rectangle.Top,
				Bottom = rectangle.Bottom,
				Right = rectangle.Right
			};
		}

		/// <summary>
		/// A class with sequential layout, so it is marshaled by reference with the RECT layout;
		/// the field order Left, Top, Right, Bottom must stay as declared.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		internal class RectRef
		{
			/// <summary>
			/// Takes edge coordinates, not width and height.
			/// </summary>
			internal RectRef(int left, int top, int right, int bottom)
			{
				this.Left = left;
				this.Top = top;
				this.Right = right;
				this.Bottom = bottom;
			}

			internal static NativeMethods.RectRef FromRectangle(Rectangle rectangle)
			{
				return new NativeMethods.RectRef(rectangle.Left, rectangle.Top, rectangle.Right, rectangle.Bottom);
			}

			public int Left;

			public int Top;

			public int Right;

			public int Bottom;
		}

		/// <summary>
		/// Four packed bytes matching BLENDFUNCTION for UpdateLayeredWindow; SourceConstantAlpha
		/// runs from 0, transparent, to 255, opaque.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct BlendFunction
		{
			public byte BlendOp;

			public byte BlendFlags;

			public byte SourceConstantAlpha;

			public byte AlphaFormat;
		}

		/// <summary>
		/// Mirrors SIZE for UpdateLayeredWindow's size argument.
		/// </summary>
		internal struct NativeSize
		{
			public int Width;

			public int Height;
		}

		/// <summary>
		/// Mirrors POINT for UpdateLayeredWindow's destination and source positions.
		/// </summary>
		internal struct NativePoint
		{
			public int X;

			public int Y;
		}

		/// <summary>
		/// Value-type RECT passed by ref to the second GetWindowRect overload and produced by
		/// ToRect.
		/// </summary>
		internal struct Rect
		{
			public int Left;

			public int Top;

			public int Right;

			public int Bottom;
		}

		/// <summary>
		/// Mirrors LOGBRUSH for CreateBrushIndirect; Color is a COLORREF in 0x00BBGGRR order, and
		/// Hatch is pointer-sized so the layout holds in 32- and 64-bit processes.
		/// </summary>
		public struct LogBrush
		{
			public uint Style;

			public uint Color;

			public IntPtr Hatch;
		}

		/// <summary>
		/// Mirrors PAINTSTRUCT as BeginPaint fills it and EndPaint reads it back.
		/// </summary>
		internal struct PaintStruct
		{
			public IntPtr Hdc;

			public int Erase;

			public Rectangle PaintRect;

			public int Restore;

			public int IncUpdate;

			/// <summary>
			/// Reserved1 through Reserved8 fill the 32-byte reserved tail so the struct is the size
			/// BeginPaint writes.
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
	}
}
