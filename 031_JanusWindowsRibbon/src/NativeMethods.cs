/*
 * The user32 functions and structures the ribbon controls call: message pumping for a command
 * clicked while an edit control holds the input, the caret position, popup animation and a
 * window property on the hooked form.
 */
using System;
using System.Runtime.InteropServices;

namespace Janus.Windows.Ribbon
{
	internal class NativeMethods
	{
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

		internal struct POINT
		{
			public int x;
			public int y;
		}

		[DllImport("user32.dll")]
		public static extern bool TranslateMessage(ref MSG lpmsg);

		[DllImport("user32.dll")]
		public static extern IntPtr DispatchMessage(ref MSG lpmsg);

		[DllImport("user32.dll")]
		public static extern bool GetCaretPos(ref POINT p);

		[DllImport("user32.dll")]
		public static extern bool AnimateWindow(IntPtr hwnd, uint dwTime, uint dwFlags);

		[DllImport("user32.dll", EntryPoint = "SetProp", CharSet = CharSet.Auto)]
		public static extern bool SetWindowProperty(IntPtr hwnd, string name, IntPtr data);
	}
}
