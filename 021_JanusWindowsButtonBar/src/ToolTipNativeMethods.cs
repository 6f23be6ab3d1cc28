// The Win32 declarations (user32, gdi32) that the layered tooltip window ToolTipWindow calls.
using System;
using System.Runtime.InteropServices;

namespace Janus.Windows.ButtonBar
{
	internal static class ToolTipNativeMethods
	{
		/// <summary>POINT.</summary>
		[StructLayout(LayoutKind.Sequential)]
		internal struct POINT
		{
			public int a;
			public int b;
		}

		/// <summary>SIZE.</summary>
		[StructLayout(LayoutKind.Sequential)]
		internal struct SIZE
		{
			public int a;
			public int b;
		}

		/// <summary>RECT: left, top, right, bottom.</summary>
		[StructLayout(LayoutKind.Sequential)]
		internal struct RECT
		{
			public int a;
			public int b;
			public int c;
			public int d;
		}

		/// <summary>PAINTSTRUCT.</summary>
		[StructLayout(LayoutKind.Sequential)]
		internal struct PAINTSTRUCT
		{
			public IntPtr a;
			public int b;
			public RECT c;
			public int d;
			public int e;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
			public byte[] f;
		}

		/// <summary>BLENDFUNCTION: operation, flags, constant alpha, alpha format.</summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct BLENDFUNCTION
		{
			public byte a;
			public byte b;
			public byte c;
			public byte d;
		}

		[DllImport("user32.dll", EntryPoint = "GetDC")]
		internal static extern IntPtr GetDC(IntPtr hWnd);

		[DllImport("user32.dll", EntryPoint = "ReleaseDC")]
		internal static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		[DllImport("gdi32.dll", EntryPoint = "CreateCompatibleDC")]
		internal static extern IntPtr CreateCompatibleDC(IntPtr hDC);

		[DllImport("gdi32.dll", EntryPoint = "DeleteDC")]
		internal static extern bool DeleteDC(IntPtr hDC);

		[DllImport("gdi32.dll", EntryPoint = "SelectObject")]
		internal static extern IntPtr SelectObject(IntPtr hDC, IntPtr hObject);

		[DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
		internal static extern bool DeleteObject(IntPtr hObject);

		[DllImport("user32.dll", EntryPoint = "UpdateLayeredWindow")]
		internal static extern bool UpdateLayeredWindow(IntPtr hwnd, IntPtr hdcDst, ref POINT pptDst, ref SIZE psize, IntPtr hdcSrc, ref POINT pprSrc, int crKey, ref BLENDFUNCTION pblend, int dwFlags);

		[DllImport("user32.dll", EntryPoint = "ShowWindow")]
		internal static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

		[DllImport("user32.dll", EntryPoint = "LoadCursor")]
		internal static extern IntPtr LoadCursor(IntPtr hInstance, uint lpCursorName);

		[DllImport("user32.dll", EntryPoint = "SetCursor")]
		internal static extern IntPtr SetCursor(IntPtr hCursor);

		[DllImport("user32.dll", EntryPoint = "SetWindowPos")]
		internal static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, int uFlags);

		[DllImport("user32.dll", EntryPoint = "BeginPaint")]
		internal static extern IntPtr BeginPaint(IntPtr hWnd, ref PAINTSTRUCT lpPaint);

		[DllImport("user32.dll", EntryPoint = "EndPaint")]
		internal static extern bool EndPaint(IntPtr hWnd, ref PAINTSTRUCT lpPaint);

		[DllImport("user32.dll", EntryPoint = "GetClientRect")]
		internal static extern bool GetClientRect(IntPtr hWnd, ref RECT lpRect);
	}
}
