/*
 * Shows a borderless tool-window drop-down under a given rectangle, keeps the mouse captured while
 * it is open and tells its owner when it closes. Drop records the owner, saves the handle that
 * JNSCP.a returns, places the window within the virtual screen and shows it topmost. UnDrop hides
 * it, passes the saved handle back and notifies the owner. WM_CANCELMODE closes it as cancelled,
 * and after a mouse-up a short timer takes capture back.
 */
using System;
using System.Windows.Forms;
using System.Drawing;	
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.EditControls.Calendar
{
	internal class CalendarDropDown : JNSU
	{
		private System.Windows.Forms.Timer captureTimer;
		private IntPtr prevParent = IntPtr.Zero;

		private JNSR dropOwner;
		private bool recapture;

		internal CalendarDropDown()
		{			
		}

		protected override void WndProc(ref Message msg)
		{
			if (msg.Msg == 0x0215) //WM_CAPTURECHANGED
			{
				base.WndProc(ref msg);
				// Capture is taken again only when recapture is set, the window is still visible
				// and LParam is zero. The flag is then cleared, so this happens at most once per
				// setting.
				if (this.recapture && (msg.LParam == IntPtr.Zero) && Visible)
				{
					Capture = true;
					this.recapture = false;
				}
				return;
			}
			if (msg.Msg == 31) //WM_CANCELMODE
			{
				UnDrop(true);
				base.WndProc(ref msg);
				return;
			}
			base.WndProc(ref msg);
		}

		private void StartCaptureTimer()
		{
			captureTimer = new System.Windows.Forms.Timer();
			// The timer acts as a one-shot 20 ms delay, because the tick handler disposes it after
			// the first tick.
			captureTimer.Interval = 20;
			captureTimer.Tick += new EventHandler(this.OnCaptureTimerTick);
			captureTimer.Enabled = true;
		}

		//init capture.
		private void OnCaptureTimerTick(object aa, EventArgs ab)
		{
			if (Visible)
				Capture = true;

			if (captureTimer != null)
			{
				captureTimer.Tick -= new System.EventHandler(this.OnCaptureTimerTick);
				captureTimer.Dispose();
				captureTimer = null;
			}
		}

		internal override void Drop(System.Drawing.Rectangle rect, JNSR owner)
		{
			oh = true;
			dropOwner = owner;

			k();

			t();

			// The handle returned here is kept in prevParent so that HideDropDown can pass it
			// back.
			prevParent = JNSCP.a(Handle, IntPtr.Zero);

			// The popup's right edge lines up with rect and its top sits one pixel below rect. For
			// example, rect.Right 300 with a width of 200 gives x = 100.
			int xx = rect.Right - Bounds.Width;
			int yy = rect.Bottom + 1;

			Point pt = new Point(xx, yy);
			if (pt.X + Width > SystemInformation.VirtualScreen.Right)
				pt.X = SystemInformation.VirtualScreen.Right - Width;
			if (pt.X < SystemInformation.VirtualScreen.Left)
				pt.X = SystemInformation.VirtualScreen.Left;
			// On bottom overflow the popup flips above rect when there is more room above than
			// below, and shrinks Height if it still runs past the top. Otherwise it stays below
			// and Height is cut to the space left under rect.
			if (pt.Y + Height > SystemInformation.VirtualScreen.Bottom)
				if (rect.Y > SystemInformation.VirtualScreen.Bottom - rect.Bottom)
				{
					pt.Y = rect.Y - Height;
					if (pt.Y < SystemInformation.VirtualScreen.Top)
					{
						pt.Y = SystemInformation.VirtualScreen.Top;
						Height = rect.Y - SystemInformation.VirtualScreen.Top;
					}
				}
				else
					Height = SystemInformation.VirtualScreen.Bottom - rect.Bottom;
			
			Location = pt;

			JNSCP.a(Handle, new IntPtr(-1), 0, 0, 0, 0, 0x0001 | 0x0002); //SWP_NOSIZE | SWP_NOMOVE
			Visible = true;			
			Update();
		}

		internal override void UnDrop(bool cancel)
		{
			// This guard makes repeated calls do nothing, so the owner is notified once per drop.
			if (!oh)
				return;
			
			HideDropDown(cancel);
			oh = false;

			if (dropOwner != null)
			{
				dropOwner.OnDropListHide(cancel);
				dropOwner = null;
			}
		}

		internal void HideDropDown(bool aa)
		{
			oh = false;

			Hide();

			JNSCP.a(Handle, prevParent);

			Capture = false;
			prevParent = IntPtr.Zero;
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams aa = base.CreateParams;
				aa.ExStyle |= 0x00000080; //WS_EX_TOOLWINDOW
				return aa;
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			if (Visible && oh)
				StartCaptureTimer();
		}
	}
}
