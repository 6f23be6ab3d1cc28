/*
 * Subclasses a native window. AssignHandle installs a managed callback as the window procedure and
 * keeps the procedure it replaced, every message then goes through WndProc, and the base WndProc
 * forwards it to that earlier procedure. ReleaseHandle puts the earlier procedure back.
 */
using System;

namespace Janus.Windows.UI.Internal
{
	internal class WindowSubclass
	{
		private IntPtr handle;
		/// <summary>
		/// Held in a field so the collector cannot reclaim the delegate while native code still
		/// calls through its pointer.
		/// </summary>
		private Janus.Windows.UI.BRARORA.WndProcD windowProc;
		private IntPtr previousWindowProc;
		internal IntPtr Handle
		{
			get
			{
				return this.handle;
			}
		}
		internal void AssignHandle(IntPtr hwnd)
		{
			this.handle = hwnd;
			this.windowProc = new Janus.Windows.UI.BRARORA.WndProcD(this.Callback);
			this.previousWindowProc = Janus.Windows.UI.BRARORA.SetWindowLong(this.handle, -4, this.windowProc);
		}
		internal void ReleaseHandle()
		{
			if (this.handle != IntPtr.Zero)
			{
				Janus.Windows.UI.BRARORA.SetWindowLong(this.handle, -4, this.previousWindowProc);
				this.handle = IntPtr.Zero;
				this.previousWindowProc = IntPtr.Zero;
				this.windowProc = null;
			}
		}
		private IntPtr Callback(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam)
		{
			return this.WndProc(hwnd, msg, wParam, lParam);
		}
		protected virtual IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam)
		{
			return Janus.Windows.UI.BRARORA.CallWindowProc(this.previousWindowProc, hwnd, msg, wParam, lParam);
		}
	}
}
