// The Win32 declarations that HelperFunctions' icon conversion calls (user32 GetIconInfo, gdi32 DeleteObject).
using System;
using System.Runtime.InteropServices;

namespace Janus.Windows.ButtonBar
{
	internal static class IconNativeMethods
	{
		[StructLayout(LayoutKind.Sequential)]
		internal struct ICONINFO
		{
			public bool fIcon;
			public int xHotspot;
			public int yHotspot;
			public IntPtr hbmMask;
			public IntPtr hbmColor;
		}

		[DllImport("user32.dll")]
		internal static extern bool GetIconInfo(IntPtr hIcon, out ICONINFO piconinfo);

		[DllImport("gdi32.dll")]
		internal static extern bool DeleteObject(IntPtr hObject);
	}
}
