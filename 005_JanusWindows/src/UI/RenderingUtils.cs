// Window and resource helpers the font picker calls: a drop-down window kept above the other windows, the
// text of a text box selected, and the images beside UIFormatStyle by name (DrawingHelper.LoadBitmap).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI
{
	internal static class RenderingUtils
	{
		private static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);
		private static readonly IntPtr HWND_NOTOPMOST = new IntPtr(-2);
		private const uint SWP_NOSIZE = 0x0001;
		private const uint SWP_NOMOVE = 0x0002;
		private const uint SWP_NOACTIVATE = 0x0010;

		// Puts the window above the other windows (or back among them), without moving, sizing or activating it.
		internal static void SetWindowTopMost(Control window, bool topMost)
		{
			if (!window.IsHandleCreated)
				return;
			BRARORA.SetWindowPos(window.Handle, topMost ? HWND_TOPMOST : HWND_NOTOPMOST, 0, 0, 0, 0,
				SWP_NOMOVE | SWP_NOSIZE | SWP_NOACTIVATE);
		}

		internal static void SelectAllText(TextBox textBox)
		{
			textBox.SelectAll();
		}

		internal static Image GetResourceImage(string name)
		{
			return DrawingHelper.LoadBitmap(name);
		}
	}
}
