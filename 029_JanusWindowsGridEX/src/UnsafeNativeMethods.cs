using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace Janus.Windows.GridEX
{
	/// <summary>
	/// Handles the Native function calls.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal class UnsafeNativeMethods
	{
		#region Export

		#region Native Functions

		/// <summary>
		/// Determines the visibility state of the specified window.
		/// </summary>
		/// <param name="hWnd">Handle for the specified window.</param>
		/// <returns>True when hWnd is visible; otherwise false</returns>
		[DllImport("user32.dll", EntryPoint="IsWindowVisible", CharSet = CharSet.Auto)]
		public static extern bool IsWindowVisible(IntPtr hWnd);

		[System.Runtime.InteropServices.DllImport("user32", EntryPoint="ScrollDC")]
		public static extern bool ScrollDC(IntPtr hdc, int dx, int dy, ref  RECT_1 lprcScroll, ref  RECT_1 lprcClip, IntPtr hrgnUpdate, ref  RECT_1 lprcUpdate);

		[DllImport("user32", EntryPoint="ValidateRect")]
		internal static extern bool ValidateRect(IntPtr hWnd, ref  RECT_1 lpRect);

		[DllImport("gdi32", EntryPoint="DeleteDC")]
		internal static extern bool DeleteDC(IntPtr hDC);

		[DllImport("gdi32", EntryPoint="BitBlt")]
		internal static extern bool BitBlt(IntPtr destDC, int x, int y, int width, int height, IntPtr srcDC, int xSrc, int ySrc, int op);

		[DllImport("user32", EntryPoint="SetParent")]
		internal static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

		[DllImport("user32", EntryPoint="GetWindowDC")]
		internal static extern IntPtr GetWindowDC(IntPtr hWnd);

		[DllImport("user32", EntryPoint="GetDesktopWindow")]
		internal static extern IntPtr GetDesktopWindow();

		[DllImport("user32", EntryPoint="ReleaseDC")]
		internal static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		[DllImport("user32", EntryPoint="GetWindowRect")]
		internal static extern int GetWindowRect(IntPtr hWnd, RECT lpRect);

		[DllImport("user32", EntryPoint="SendMessage")]
		internal static extern int SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lparam);

		[DllImport("gdi32", EntryPoint="CreateCompatibleBitmap")]
		internal static extern IntPtr CreateCompatibleBitmap(IntPtr hDC, int Width, int Height);

		[DllImport("uxtheme.dll", EntryPoint="OpenThemeData", ExactSpelling=true, CharSet=CharSet.Unicode)]
		internal static extern IntPtr OpenThemeData(IntPtr hWnd, string text);

		[DllImport("uxtheme.dll", EntryPoint="CloseThemeData")]
		internal static extern IntPtr CloseThemeData(ref IntPtr handle);

		[DllImport("uxtheme.dll", EntryPoint="DrawThemeBackground")]
		internal static extern IntPtr DrawThemeBackground(IntPtr handle, IntPtr hdc, int state, int text, RECT rect, RECT clipRect);

		[DllImport("gdi32.dll", EntryPoint="SelectObject")]
		internal static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

		[DllImport("gdi32.dll", EntryPoint="DeleteObject")]
		internal static extern IntPtr DeleteObject(IntPtr hObject);

		[DllImport("uxtheme.dll", EntryPoint="GetThemeColor")]
		internal static extern IntPtr GetThemeColor(IntPtr hTheme, int iPartId, int iStateId, int iPropId, ref int color);

		[DllImport("uxtheme.dll", EntryPoint="GetThemeSysColor")]
		internal static extern int GetThemeSysColor(IntPtr hTheme, int iColorId);

		[DllImport("Gdi32.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.Winapi, EntryPoint="CreateBrushIndirect")]
		public static extern IntPtr CreateBrushIndirect(ref brush lb);

		[DllImport("Gdi32.dll", EntryPoint="PatBlt")]
		public static extern bool PatBlt(IntPtr hdc, int nXLeft, int nYLeft, int nWidth, int nHeight, UInt32 dwRop);

		[DllImport("user32", EntryPoint="SetWindowPos")]
		internal static extern IntPtr SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, int flags);

		[DllImport("user32.dll", EntryPoint="GetDC", CharSet = CharSet.Auto)]
		internal static extern IntPtr GetDC(IntPtr hwnd);

		[DllImport("User32.dll", EntryPoint="ShowWindow", CharSet = CharSet.Auto)]
		internal static extern int ShowWindow(IntPtr hwnd, int nCmdShow);
		[DllImport("User32.dll", EntryPoint="UpdateLayeredWindow", CharSet = CharSet.Auto)]
		internal static extern bool UpdateLayeredWindow(IntPtr hwnd, IntPtr hdcDst, ref POINT1 pptDst, ref SIZE1 psize, IntPtr hdcSrc, ref POINT1 pptSrc, int crKey, ref BLENDFUNCTION1 pblend, int dwFlags);

		[DllImport("User32.dll", EntryPoint="BeginPaint", CharSet = CharSet.Auto)]
		internal static extern IntPtr BeginPaint(IntPtr hWnd, ref PAINTSTRUCT_1 lpPaint);

		[DllImport("user32", EntryPoint="GetWindowRect", CharSet = CharSet.Auto)]
		internal static extern bool GetWindowRect(IntPtr hWnd, ref RECT_1 lpRect);

		[DllImport("User32.dll", EntryPoint="EndPaint", CharSet = CharSet.Auto)]
		internal static extern bool EndPaint(IntPtr hWnd, ref PAINTSTRUCT_1 lpPaint);

		[DllImport("User32.dll", EntryPoint="ShowCaret", CharSet = CharSet.Auto)]
		internal static extern bool ShowCaret(IntPtr hWnd);

		[DllImport("User32.dll", EntryPoint="LoadCursor", CharSet = CharSet.Auto)]
		internal static extern IntPtr LoadCursor(IntPtr hInstance, uint lpCursorName);

		[DllImport("gdi32.dll", EntryPoint="CreateCompatibleDC", CharSet = CharSet.Auto)]
		internal static extern IntPtr CreateCompatibleDC(IntPtr hdc);

		[DllImport("User32.dll", EntryPoint="SetCursor", CharSet = CharSet.Auto)]
		internal static extern IntPtr SetCursor(IntPtr hCursor);

		[DllImport("User32.dll", EntryPoint="HideCaret", CharSet = CharSet.Auto)]
		internal static extern bool HideCaret(IntPtr hWnd);

		#endregion // Native Functions

		#region Structs and Enums

		#region RECT_1

		internal struct RECT_1
		{
			public int left;
			public int top;
			public int right;

			public int bottom;
		}

		#endregion // RECT_1

		#region PAINTSTRUCT_1

		internal struct PAINTSTRUCT_1
		{
			public IntPtr hdc;
			public int fErase;
			public Rectangle rcPaint;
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

		#endregion // PAINTSTRUCT_1

		#region BLENDFUNCTION_1

		[StructLayoutAttribute(LayoutKind.Sequential, Pack = 1)]
		internal struct BLENDFUNCTION1
		{
			public byte BlendOp;
			public byte BlendFlags;
			public byte SourceConstantAlpha;
			public byte AlphaFormat;
		}

		#endregion // BLENDFUNCTION_1

		#region SIZE_1

		internal struct SIZE1
		{
			public int cx;
			public int cy;
		}

		#endregion // SIZE_1

		#region POINT_1

		internal struct POINT1
		{
			public int x;
			public int y;
		}

		#endregion // POINT_1

		#region RECT

		[StructLayout(LayoutKind.Sequential)]
		internal class RECT
		{
			public int Left;

			public int Top;

			public int Right;

			public int Bottom;

			internal static RECT FromXywh(Rectangle rectangle)
			{
				return new RECT(rectangle.Left, rectangle.Top, rectangle.Right, rectangle.Bottom);
			}

			internal RECT(int left, int top, int right, int bottom)
			{
				this.Left = left;
				this.Top = top;
				this.Right = right;
				this.Bottom = bottom;
			}
		}

		#endregion // RECT

		public struct brush
		{
			/// UINT->unsigned int
			public uint lbStyle;

			/// COLORREF->DWORD->unsigned int
			public uint lbColor;

			/// ULONG_PTR
			public IntPtr lbHatch;
		}

		#endregion // Structs and Enums

		/// <summary>
		/// convers the Rectangle to Native Rectangle
		/// </summary>
		/// <param name="r">Rectangle</param>
		/// <returns>Native Rectangle</returns>
		public static RECT_1 ConvertToNativeRectangle(Rectangle r)
		{
			RECT_1 result;
			result.left = r.Left;
			result.top = r.Top;
			result.bottom = r.Bottom;
			result.right = r.Right;
			return result;
		}
		#endregion // Export
	}
}
