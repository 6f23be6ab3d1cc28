// The Win32 declarations (user32, gdi32) that the layered tooltip window ToolTipWindow calls, under the names
// ToolTipWindow uses for them.
using System;
using System.Runtime.InteropServices;

namespace Janus.Windows.ButtonBar
{
	internal static class ToolTipNativeMethods
	{
		/// <summary>POINT.</summary>
		[StructLayout(LayoutKind.Sequential)]
		internal struct ac
		{
			public int a;
			public int b;
		}

		/// <summary>SIZE.</summary>
		[StructLayout(LayoutKind.Sequential)]
		internal struct ad
		{
			public int a;
			public int b;
		}

		/// <summary>RECT: left, top, right, bottom.</summary>
		[StructLayout(LayoutKind.Sequential)]
		internal struct ae
		{
			public int a;
			public int b;
			public int c;
			public int d;
		}

		/// <summary>PAINTSTRUCT.</summary>
		[StructLayout(LayoutKind.Sequential)]
		internal struct af
		{
			public IntPtr a;
			public int b;
			public ae c;
			public int d;
			public int e;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
			public byte[] f;
		}

		/// <summary>BLENDFUNCTION: operation, flags, constant alpha, alpha format.</summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct ag
		{
			public byte a;
			public byte b;
			public byte c;
			public byte d;
		}

		[DllImport("user32.dll", EntryPoint = "GetDC")]
		internal static extern IntPtr c(IntPtr hWnd);

		[DllImport("user32.dll", EntryPoint = "ReleaseDC")]
		internal static extern int a(IntPtr hWnd, IntPtr hDC);

		[DllImport("gdi32.dll", EntryPoint = "CreateCompatibleDC")]
		internal static extern IntPtr e(IntPtr hDC);

		[DllImport("gdi32.dll", EntryPoint = "DeleteDC")]
		internal static extern bool vq(IntPtr hDC);

		[DllImport("gdi32.dll", EntryPoint = "SelectObject")]
		internal static extern IntPtr b(IntPtr hDC, IntPtr hObject);

		[DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
		internal static extern bool b(IntPtr hObject);

		[DllImport("user32.dll", EntryPoint = "UpdateLayeredWindow")]
		internal static extern bool a(IntPtr hwnd, IntPtr hdcDst, ref ac pptDst, ref ad psize, IntPtr hdcSrc, ref ac pprSrc, int crKey, ref ag pblend, int dwFlags);

		[DllImport("user32.dll", EntryPoint = "ShowWindow")]
		internal static extern bool a(IntPtr hWnd, int nCmdShow);

		[DllImport("user32.dll", EntryPoint = "LoadCursor")]
		internal static extern IntPtr a(IntPtr hInstance, uint lpCursorName);

		[DllImport("user32.dll", EntryPoint = "SetCursor")]
		internal static extern IntPtr d(IntPtr hCursor);

		[DllImport("user32.dll", EntryPoint = "SetWindowPos")]
		internal static extern bool a(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, int uFlags);

		[DllImport("user32.dll", EntryPoint = "BeginPaint")]
		internal static extern IntPtr a(IntPtr hWnd, ref af lpPaint);

		[DllImport("user32.dll", EntryPoint = "EndPaint")]
		internal static extern bool vs(IntPtr hWnd, ref af lpPaint);

		[DllImport("user32.dll", EntryPoint = "GetClientRect")]
		internal static extern bool a(IntPtr hWnd, ref ae lpRect);
	}
}
