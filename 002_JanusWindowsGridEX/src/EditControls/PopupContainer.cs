/*
 * A topmost tool window used as a drop-down surface. ShowPopup detaches it from its parent, places
 * it just below a screen rectangle within the virtual screen, and shows it. ClosePopup reverses
 * these steps and tells the owner whether the popup was cancelled. PoppedUp keeps a second close
 * from doing anything.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Janus.Windows.GridEX.EditControls
{
    internal class PopupContainer : Control
    {
        private const int WM_CANCELMODE = 0x1F;
        private const int WS_EX_TOPMOST = 0x8;
        private const int WS_EX_TOOLWINDOW = 0x80;
        private const int SWP_NOSIZE = 0x1;
        private const int SWP_NOMOVE = 0x2;

        private Janus.Windows.GridEX.Janusa _owner;
        internal bool PoppedUp;
        private IntPtr _previousParent;

        internal void ShowPopup(Rectangle bounds, Janus.Windows.GridEX.Janusa owner)
        {
            Cursor = Cursors.Arrow;
            Visible = false;
            _owner = owner;
            Width = bounds.Width;
            // The previous parent handle is kept so ClosePopup can re-attach the window.
            _previousParent = Janus.Windows.GridEX.Janusj.SetParent(Handle, IntPtr.Zero);
            Point location = new Point(bounds.X, bounds.Bottom + 1);
            if (location.X + Width > SystemInformation.VirtualScreen.Right)
                location.X = SystemInformation.VirtualScreen.Right - Width;
            if (location.X < SystemInformation.VirtualScreen.Left)
                location.X = SystemInformation.VirtualScreen.Left;
            // When the popup would run off the bottom, it goes above the rectangle if there is
            // more room above, or else it is shortened to fit below. Example: with a screen
            // spanning 0 to 1000, bounds Y 700 and Bottom 720, and Height 400, there is more room
            // above (700 vs 280), so Y becomes 300. With Height 800, Y would be -100, so it
            // becomes 0 and Height is cut to 700.
            if (location.Y + Height > SystemInformation.VirtualScreen.Bottom)
            {
                if (bounds.Y > SystemInformation.VirtualScreen.Bottom - bounds.Bottom)
                {
                    location.Y = bounds.Y - Height;
                    if (location.Y < SystemInformation.VirtualScreen.Top)
                    {
                        location.Y = SystemInformation.VirtualScreen.Top;
                        Height = bounds.Y - SystemInformation.VirtualScreen.Top;
                    }
                }
                else
                {
                    Height = SystemInformation.VirtualScreen.Bottom - bounds.Bottom;
                }
            }
            Location = location;
            PoppedUp = true;
            // Only the z-order changes here; SWP_NOSIZE and SWP_NOMOVE keep the size and location
            // set above.
            Janus.Windows.GridEX.Janusj.SetWindowPos(Handle, new IntPtr(-1), 0, 0, 0, 0, SWP_NOSIZE | SWP_NOMOVE);
            Visible = true;
        }

        internal void ClosePopup(bool cancelled)
        {
            if (!PoppedUp)
                return;
            // The flag is cleared first so re-entrant calls return early. The window is hidden,
            // capture released and the window re-parented before the owner is notified once, after
            // which the owner reference is dropped.
            PoppedUp = false;
            Hide();
            Capture = false;
            Janus.Windows.GridEX.Janusj.SetParent(Handle, _previousParent);
            _previousParent = IntPtr.Zero;
            if (_owner != null)
            {
                _owner.a(cancelled);
                _owner = null;
            }
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // WS_EX_TOOLWINDOW keeps the detached popup off the taskbar, and WS_EX_TOPMOST
                // keeps it above normal windows.
                cp.ExStyle = cp.ExStyle | WS_EX_TOPMOST | WS_EX_TOOLWINDOW;
                return cp;
            }
        }

        protected override void WndProc(ref System.Windows.Forms.Message e)
        {
            // WM_CANCELMODE closes the popup as cancelled, and the message is still passed to the
            // base handler.
            if (e.Msg == WM_CANCELMODE)
            {
                ClosePopup(true);
                base.WndProc(ref e);
                return;
            }
            base.WndProc(ref e);
        }
    }
}
