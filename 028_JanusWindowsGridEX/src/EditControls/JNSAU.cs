/*
 * Shows a borderless drop-down below a given screen rectangle and takes it down again. Drop
 * records the owner, sizes and places the window inside the virtual screen, captures the mouse,
 * marks the table as dropped and shows it. UnDrop undoes those steps only once per drop and then
 * reports to the owner whether the drop was cancelled. Mouse presses outside the client area, and
 * one specific window message, close the drop-down as cancelled.
 */
using System;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;

namespace Janus.Windows.GridEX.EditControls
{
  //Drop-down window shown below an edit control
  internal class JNSAU : JNSAG
  {
    /// <summary>
    /// Holds the value returned by the capture call in Drop. UnDrop hands it back to the same call
    /// and then clears it.
    /// </summary>
    private IntPtr _mDownWnd = IntPtr.Zero;

    internal JNSAU()
    {
    }

    internal override void Drop(Rectangle rect, JNSR owner)
    {
      try
      {
        SecurityPermission securityPermission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
        securityPermission.Assert();
      }
      catch
      {
      }
      Cursor = Cursors.Arrow;
      Visible = false;
      this.Owner = owner;
      Width = rect.Width;
      this.InitializeComponent(rect.Width);
      this._mDownWnd = JNSCP.SetCapture(Handle, IntPtr.Zero);
      // The preferred position is one pixel below rect, clamped horizontally into the virtual
      // screen. Example: if the virtual screen's right edge is 1920, Width is 300 and rect.X is
      // 1800, then X becomes 1620.
      Point point = new Point(rect.X, rect.Bottom + 1);
      if (point.X + Width > SystemInformation.VirtualScreen.Right)
        point.X = SystemInformation.VirtualScreen.Right - Width;
      if (point.X < SystemInformation.VirtualScreen.Left)
        point.X = SystemInformation.VirtualScreen.Left;
      // When the window overflows the bottom, it opens above rect if more room lies above than
      // below, and shrinks if it is still too tall. Otherwise it stays below and shrinks to the
      // space under rect. Example: with the screen bottom at 1080, rect.Y 900, rect.Bottom 920 and
      // Height 400, 900 > 160, so Y = 500.
      if (point.Y + Height > SystemInformation.VirtualScreen.Bottom)
      {
        if (rect.Y > SystemInformation.VirtualScreen.Bottom - rect.Bottom)
        {
          point.Y = rect.Y - Height;
          if (point.Y < SystemInformation.VirtualScreen.Top)
          {
            point.Y = SystemInformation.VirtualScreen.Top;
            Height = rect.Y - SystemInformation.VirtualScreen.Top;
          }
        }
        else
          Height = SystemInformation.VirtualScreen.Bottom - rect.Bottom;
      }
      Location = point;
      // The dropped flag is set before the window is shown, so a later UnDrop has something to
      // undo.
      this.SetTableDropped(true);
      JNSCP.SetWindowPos(Handle, new IntPtr(-1), 0, 0, 0, 0, 3);
      Visible = true;
      this.GetInnerControl().ResetScroll();
      Update();
      Focus();
    }

    internal override void UnDrop(bool cancel)
    {
      // Only the first UnDrop after a Drop does any work. Later calls return at once, so both the
      // click path and the message path may call it.
      if (!this.IsTableDropped())
        return;
      this.SetTableDropped(false);
      Hide();
      JNSCP.SetCapture(Handle, this._mDownWnd);
      Capture = false;
      this._mDownWnd = IntPtr.Zero;
      // Owner is cleared after it is notified, so it hears about each drop only once.
      if (Owner == null)
        return;
      this.Owner.OnDropListHide(cancel);
      this.Owner = null;
    }

    protected override CreateParams CreateParams
    {
      get
      {
        CreateParams createParams = base.CreateParams;
        createParams.ExStyle |= 136;
        return createParams;
      }
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      // Presses inside the client area behave normally. A press outside that hits the inner
      // control is forwarded with its coordinates converted through screen space. Any other press
      // closes the drop-down as cancelled.
      if (this.ClientRectangle.Contains(e.X, e.Y))
      {
        base.OnMouseDown(e);
      }
      else
      {
        Point point1 = new Point(e.X, e.Y);
        Control childAtPoint = this.GetChildAtPoint(point1);
        if (childAtPoint == this.GetInnerControl())
        {
          Point point2 = this.PointToScreen(point1);
          Point point3 = childAtPoint.PointToClient(point2);
          ((JNSAS) childAtPoint).ProcessMouseDown(e, point3.X, point3.Y);
        }
        else
        {
          base.OnMouseDown(e);
          this.UnDrop(true);
        }
      }
    }

    protected override void WndProc(ref Message msg)
    {
      // This message closes the drop-down as cancelled and still gets default processing
      // afterwards.
      if (msg.Msg == 31)
      {
        this.UnDrop(true);
        base.WndProc(ref msg);
      }
      else
        base.WndProc(ref msg);
    }
  }
}
