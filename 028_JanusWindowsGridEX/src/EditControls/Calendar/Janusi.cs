/*
 * A borderless popup that is detached from its parent, shown topmost below or above a given screen
 * rectangle, and held in mouse capture until closed. a(Rectangle, Janusb) opens it and stores a
 * close callback. b(bool) is reached from code or from WM_CANCELMODE, and closes it through
 * a(bool). That call restores the stored parent and then runs the callback once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.GridEX;

namespace Janus.Windows.GridEX.EditControls.Calendar
{
    internal class Janusi : Janusk
    {
        private Timer captureTimer;

        private Janusb closeCallback;

        private bool recaptureOnCaptureChanged;

        private nint previousParent = IntPtr.Zero;

        internal Janusi()
        {
        }

        /// <summary>
        /// 533 is WM_CAPTURECHANGED and 31 is WM_CANCELMODE. Cancel mode closes the popup with true
        /// before default handling runs.
        /// </summary>
        protected override void WndProc(ref Message A_0)
        {
            if (A_0.Msg == 533)
            {
                base.WndProc(ref A_0);
                if (recaptureOnCaptureChanged && A_0.LParam == IntPtr.Zero && base.Visible)
                {
                    base.Capture = true;
                    recaptureOnCaptureChanged = false;
                    return;
                }
            }
            else if (A_0.Msg == 31)
            {
                b(true);
                base.WndProc(ref A_0);
                return;
            }
            else
            {
                base.WndProc(ref A_0);
            }
        }

        /// <summary>
        /// One-shot 20 ms timer. Mouse-up releases capture, so capture is taken back on the next
        /// tick rather than inside the handler.
        /// </summary>
        private void StartCaptureTimer()
        {
            captureTimer = new Timer();
            captureTimer.Interval = 20;
            captureTimer.Tick += OnCaptureTimerTick;
            captureTimer.Enabled = true;
        }

        /// <summary>
        /// Retakes capture only while visible, then unhooks and disposes the timer so it never
        /// fires twice.
        /// </summary>
        private void OnCaptureTimerTick(object A_0, EventArgs A_1)
        {
            if (base.Visible)
            {
                base.Capture = true;
            }
            if (captureTimer != null)
            {
                captureTimer.Tick -= OnCaptureTimerTick;
                captureTimer.Dispose();
                captureTimer = null;
            }
        }

        /// <summary>
        /// Right-aligns the popup to A_0 and places it one pixel below it. Example: Right 500 and
        /// width 200 give X 300. If there is no room below, it goes above when the space above is
        /// larger and shrinks to fit. Otherwise it keeps its place and shrinks to the space below.
        /// </summary>
        internal override void a(Rectangle A_0, Janusb A_1)
        {
            aiv = true;
            closeCallback = A_1;
            v();
            y();
            // The returned handle is kept so a(bool) can reattach the window on close.
            previousParent = Januse.SetParent(Handle, IntPtr.Zero);
            int num = A_0.Right - Bounds.Width;
            int num2 = A_0.Bottom + 1;
            Point point = new Point(num, num2);
            if (point.X + Width > SystemInformation.VirtualScreen.Right)
            {
                point.X = SystemInformation.VirtualScreen.Right - Width;
            }
            if (point.X < SystemInformation.VirtualScreen.Left)
            {
                point.X = SystemInformation.VirtualScreen.Left;
            }
            if (point.Y + Height > SystemInformation.VirtualScreen.Bottom)
            {
                if (A_0.Y > SystemInformation.VirtualScreen.Bottom - A_0.Bottom)
                {
                    point.Y = A_0.Y - Height;
                    if (point.Y < SystemInformation.VirtualScreen.Top)
                    {
                        point.Y = SystemInformation.VirtualScreen.Top;
                        Height = A_0.Y - SystemInformation.VirtualScreen.Top;
                    }
                }
                else
                {
                    Height = SystemInformation.VirtualScreen.Bottom - A_0.Bottom;
                }
            }
            Location = point;
            // HWND_TOPMOST with SWP_NOSIZE and SWP_NOMOVE keeps the position just set and only
            // changes z-order.
            Januse.SetWindowPos(Handle, new IntPtr(-1), 0, 0, 0, 0, 3);
            base.Visible = true;
            Update();
        }

        /// <summary>
        /// Runs only while aiv is set. The callback is cleared after it is invoked, so it fires
        /// once per opening.
        /// </summary>
        internal override void b(bool A_0)
        {
            if (aiv)
            {
                a(A_0);
                aiv = false;
                if (closeCallback != null)
                {
                    closeCallback.a(A_0);
                    closeCallback = null;
                }
            }
        }

        internal void a(bool A_0)
        {
            aiv = false;
            Hide();
            Januse.SetParent(Handle, previousParent);
            Capture = false;
            previousParent = IntPtr.Zero;
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                // 128 is WS_EX_TOOLWINDOW.
                createParams.ExStyle |= 128;
                return createParams;
            }
        }

        protected override void OnMouseUp(MouseEventArgs A_0)
        {
            base.OnMouseUp(A_0);
            if (base.Visible)
            {
                if (aiv)
                {
                    StartCaptureTimer();
                }
            }
        }
    }
}
