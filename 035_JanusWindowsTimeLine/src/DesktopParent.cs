using System;

namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// Parents a drop-down window to the desktop while it is shown, so that it can extend past its
	/// owner form, and gives it back its previous parent when it closes.
	/// </summary>
	internal class DesktopParent
	{
		/// <summary>
		/// Makes the desktop the parent of the window and returns the parent it had before.
		/// </summary>
		internal static IntPtr AttachToDesktop(IntPtr handle, IntPtr desktop)
		{
			if (desktop == IntPtr.Zero)
				desktop = NativeMethods.GetDesktopWindow();
			return NativeMethods.SetParent(handle, desktop);
		}

		/// <summary>
		/// Gives the window back the parent that AttachToDesktop returned.
		/// </summary>
		internal static void DetachFromDesktop(IntPtr handle, IntPtr previousParent)
		{
			NativeMethods.SetParent(handle, previousParent);
		}
	}
}
