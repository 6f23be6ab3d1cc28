using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;

namespace Janus.Windows.Common
{
	/// <summary>
	/// Native methods
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
    internal class NativeMethods
    {

		#region RECT

		[StructLayout(LayoutKind.Sequential)]
		internal struct RECT
		{
			public int Left;
			public int Top;
			public int Right;
			public int Bottom;
		}

		#endregion

		#region PAINTSTRUCT

		internal struct PAINTSTRUCT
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

		#endregion

		#region POINT

		internal struct POINT
		{
			public int x;
			public int y;

		}

		#endregion

		#region SIZE

        internal struct SIZE
		{
			public int x;
			public int y;
		}

		#endregion

		#region BLENDFUNCTION

		/// <summary>
		/// Blend
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct BLENDFUNCTION
		{
			public byte BlendOp;
			public byte BlendFlags;
			public byte SourceConstantAlpha;
			public byte AlphaFormat;
		}


		#endregion

		[DllImport("user32.dll")]
		public static extern IntPtr GetDC(IntPtr hWnd);


		[DllImport("Gdi32.dll")]
		public static extern IntPtr CreateCompatibleDC(IntPtr hDC);

		[DllImport("Gdi32.dll")]
		public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

		[DllImport("User32.dll")]
		public static extern bool UpdateLayeredWindow(IntPtr hwnd, IntPtr hdcDst, ref POINT pptDst,
			ref SIZE pSizeSrc, IntPtr hdcSrc, ref POINT pptSrc, int crKey, ref BLENDFUNCTION pblend, int dwFlags);

		[DllImport("User32")]
		public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);



		[DllImport("Gdi32.dll")]
		public static extern IntPtr GetDeviceCaps(IntPtr hDC, int nIndex);


		[DllImport("User32.dll")]
		public static extern int ShowWindow(IntPtr hWnd, int nCmdShow);

		[DllImport("User32.dll")]
		public static extern IntPtr SetCursor(IntPtr hCursor); // cursor handle

		[DllImport("User32.dll")]
		internal static extern IntPtr LoadCursor(IntPtr hInstance, uint lpCursorName);

		[DllImport("User32.dll")]
		public static extern int SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y,
			int cx, int cy, uint uFlags);

		[DllImport("Gdi32", CharSet = CharSet.Auto)]
		public static extern bool DeleteDC(IntPtr hdc);


		[DllImport("Gdi32.dll")]
		public static extern IntPtr DeleteObject(IntPtr hgdiobj);


		[DllImport("User32.dll")]
		public static extern IntPtr BeginPaint(IntPtr hWnd, ref PAINTSTRUCT ps);

		[DllImport("User32.dll")]
		public static extern bool EndPaint(IntPtr hWnd, ref PAINTSTRUCT ps);


		[DllImport("User32")]
		public static extern bool GetWindowRect(IntPtr hWnd, ref RECT r);


		[DllImport("User32", CharSet = CharSet.Auto)]
		public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

    }
}
