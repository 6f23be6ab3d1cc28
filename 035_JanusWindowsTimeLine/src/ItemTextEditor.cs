/*
 * Edits a TimeLineItem's text in place with a borderless TextBox hosted inside a custom-painted
 * control. The control draws its own top and bottom lines, plus optional left and right lines,
 * using a pen from the owning TimeLine. On resize it keeps the text box inset by one pixel so
 * those lines stay visible. Return and Escape are routed to the TimeLine's ValidateCellEditing and
 * CancelCellEditing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;

namespace Janus.Windows.TimeLine
{
  internal class ItemTextEditor : Control
  {
    public bool DrawLeftBorder = true;
    public bool DrawRightBorder = true;
    internal TextBox textBox;
    private System.ComponentModel.Container components;
    private TimeLineItem item;
    private TimeLine timeLine;
    
    public ItemTextEditor(TimeLine timeLine, TimeLineItem item, bool useDefaultMenu)
    {
      // Must run first, because textBox is created there and the lines below use it.
      this.InitializeComponent();
      this.SetStyle(ControlStyles.UserPaint, true);
      this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
      this.item = item;
      this.timeLine = timeLine;
      // This fills the whole client area. OnResize later shrinks it by one pixel on each side.
      this.textBox.Bounds = this.ClientRectangle;
      this.textBox.Text = item.Text;
      // When useDefaultMenu is false, an empty ContextMenu replaces the text box's standard edit
      // menu, so right-clicking shows no items.
      if (useDefaultMenu) return;
      this.textBox.ContextMenu = new ContextMenu();
    }
    
    protected override void OnPaint(PaintEventArgs e)
    {
      // The pen returned here is disposed at the end of this method.
      Pen pen = this.timeLine.GetBorderPen();
      if (this.DrawLeftBorder)
        e.Graphics.DrawLine(pen, this.ClientRectangle.Left, this.ClientRectangle.Top, this.ClientRectangle.Left, this.ClientRectangle.Bottom);
      if (this.DrawRightBorder)
        e.Graphics.DrawLine(pen, this.ClientRectangle.Right - 1, this.ClientRectangle.Top, this.ClientRectangle.Right - 1, this.ClientRectangle.Bottom);
      e.Graphics.DrawLine(pen, this.ClientRectangle.Left, this.ClientRectangle.Top, this.ClientRectangle.Right, this.ClientRectangle.Top);
      e.Graphics.DrawLine(pen, this.ClientRectangle.Left, this.ClientRectangle.Bottom - 1, this.ClientRectangle.Right, this.ClientRectangle.Bottom - 1);
      pen.Dispose();
      pen = (Pen) null;
    }
    
    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);
      Rectangle clientRectangle = this.ClientRectangle;
      // Shrinks the rectangle by one pixel on each side. For example, a 100x20 client area gives
      // the text box location (1,1) and size 98x18.
      clientRectangle.Inflate(-1, -1);
      this.textBox.Bounds = clientRectangle;
      // Puts the caret after the last character and scrolls to it, then gives the text box focus.
      this.textBox.SelectionStart = this.textBox.Text.Length;
      this.textBox.ScrollToCaret();
      TimeLineHelper.FocusControl((Control) this.textBox);
    }
    
    protected override void Dispose(bool disposing)
    {
      // The text box is disposed even when disposing is false, before the components container is
      // handled.
      if (this.textBox != null)
      {
        this.textBox.Dispose();
        this.textBox = (TextBox) null;
      }
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }
    
    [UIPermission(SecurityAction.LinkDemand, Window = UIPermissionWindow.AllWindows)]
protected override bool ProcessDialogKey(Keys keyData)
    {
      // Returning true consumes Return and Escape, so the base class never processes them.
      if (keyData == Keys.Return)
      {
        this.timeLine.ValidateCellEditing();
        return true;
      }
      if (keyData == Keys.Escape)
      {
        this.timeLine.CancelCellEditing();
        return true;
      }
      return base.ProcessDialogKey(keyData);
    }
    
    private void InitializeComponent()
    {
      this.textBox = new TextBox();
      this.SuspendLayout();
      this.textBox.AutoSize = false;
      this.textBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.textBox.Location = new Point(17, 17);
      this.textBox.Name = "textBox1";
      this.textBox.Size = new Size(0, 0);
      this.textBox.TabIndex = 0;
      this.textBox.Text = "";
      this.textBox.WordWrap = false;
      this.Controls.AddRange(new Control[1]
      {
        (Control) this.textBox
      });
      this.ResumeLayout(false);
    }
  }
}
