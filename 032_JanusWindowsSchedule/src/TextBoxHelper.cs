using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Janus.Windows.Schedule
{
	/// <summary>
	/// Sets the inner left and right margins of a text box, so that the text of an in-place editor does
	/// not touch its border. Outside Windows the margins the system gives stay.
	/// </summary>
	internal static class TextBoxHelper
	{
		private const int EM_SETMARGINS = 0xD3;
		private const int EC_LEFTMARGIN = 0x1;
		private const int EC_RIGHTMARGIN = 0x2;
		private const int Margin = 2;

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		internal static void SetMargins(TextBox textBox)
		{
			if (!textBox.IsHandleCreated || Environment.OSVersion.Platform != PlatformID.Win32NT)
				return;
			SendMessage(textBox.Handle, EM_SETMARGINS, (IntPtr)(EC_LEFTMARGIN | EC_RIGHTMARGIN), (IntPtr)((Margin << 16) | Margin));
		}
	}
}
