/*
 * Hosts a UICommandBar in its own borderless popup window while the bar floats, and draws a custom
 * frame around it: a caption strip with the bar's text, an optional close button, an optional
 * drop-down button and a thin border that acts as a resize grip. Layout runs in b(Graphics), which
 * places the bar under the caption, sizes the window to wrap it and builds the caption and button
 * rectangles; j() marks that layout dirty so the next OnPaint rebuilds it before drawing. Mouse
 * handlers track the hot and pressed caption buttons and start a CommandBarDragController for
 * moving or edge resizing. The window follows the owner form's activation and the container's
 * visibility, and it avoids taking activation itself. The constructor subscribes to owner and
 * container events that Dispose later detaches.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;
using Janus.Windows.UI.Internal;
using Janus.Windows.Common;
using PanelGlyphs = Janus.Windows.UI.Dock.PanelGlyphs;

namespace Janus.Windows.UI.CommandBars
{
  /// <summary>
  /// Borderless floating frame for one command bar. Implementing IControlItemHost lets the caption
  /// buttons, which are ControlItem objects, invalidate this window and run their default action
  /// through it.
  /// </summary>
  internal class FloatingForm : Form, IControlItemHost
  {
    private System.ComponentModel.Container components = null;
    /// <summary>
    /// Rebuilt on every layout pass. Bounds is the whole caption strip, and azn is the narrower
    /// text area that stays after the buttons are carved out.
    /// </summary>
    internal Janus.Windows.UI.Internal.ControlItem captionItem = null;
    /// <summary>
    /// Null when the bar's n() is false. Once created, it is reused by later layouts, which only
    /// move it.
    /// </summary>
    private Janus.Windows.UI.Internal.CommandItem dropDownButton = null;
    /// <summary>
    /// Recreated on every layout pass, and null when the bar's p() is false.
    /// </summary>
    private Janus.Windows.UI.Internal.ControlItem closeButton = null;
    /// <summary>
    /// Created while the OfficeXP pressed drop-down border is painted, and destroyed in
    /// b(ControlItem) when the pressed item changes away from a non-null item.
    /// </summary>
    private Janus.Windows.UI.Internal.MenuShadowWindow dropDownShadow = null;
    internal bool disposed = false;
    string tagText = "";
    private UICommandBar commandBar;
    private Form ownerForm;
    /// <summary>
    /// Chosen in OnMouseDown from where the press landed, and handed to the drag controller on the
    /// first mouse move.
    /// </summary>
    internal ResizeMode resizeMode = ResizeMode.None;
    /// <summary>
    /// Screen position of the press that may start a move or resize. Point.Empty means no drag is
    /// pending, and OnMouseMove tests exactly that.
    /// </summary>
    internal Point dragStart = Point.Empty;
    /// <summary>
    /// Created lazily on the first mouse move after a qualifying press. OnMouseUp ends it with a()
    /// and clears it.
    /// </summary>
    internal CommandBarDragController dragController = null;
    /// <summary>
    /// True only while CreateAndShowPopup runs, so any paint during that call draws the drop-down
    /// button as pressed.
    /// </summary>
    private bool dropDownShowing;
    private Janus.Windows.UI.Internal.ControlItem hotItem = null;
    private Janus.Windows.UI.Internal.ControlItem pressedItem = null;
    /// <summary>
    /// Starts true so the first OnPaint performs the layout. j() sets it again, and b(Graphics)
    /// clears it.
    /// </summary>
    private bool layoutDirty = true;
    /// <summary>
    /// Lives for one paint at most. The close and drop-down painters create it on demand, and
    /// OnPaint releases it with b() and clears it at the end.
    /// </summary>
    private Janus.Windows.UI.Internal.JNSCM renderer = null;
    /// <summary>
    /// The order matters. The bar is attached through a() before Location and the border are set,
    /// and the owner is assigned only after registration with the manager's D(). Both event
    /// subscriptions here have matching removals in Dispose.
    /// </summary>
    public FloatingForm(UICommandBar commandBar)
    {
      this.ShowInTaskbar = false;
      // The size is set before the bar is attached. Any OnResize raised here finds commandBar null
      // and does not write a FloatingSize reduced by 6 back onto the bar.
      this.Size = commandBar.FloatingSize;
      this.ownerForm = JNSCB.a(commandBar.CommandManager.ContainerControl);
      if (this.ownerForm != null) this.Font = this.ownerForm.Font;
      this.a(commandBar);
      this.Location = commandBar.FloatingLocation;
      // The bar is parked at the origin; b(Graphics) later moves it inside the border and below
      // the caption.
      commandBar.Location = Point.Empty;
      this.InitializeBorder();
      this.Text = commandBar.Text;
      // UserPaint together with double buffering and AllPaintingInWmPaint makes OnPaint draw the
      // whole frame with no separate background erase.
      this.SetStyle(ControlStyles.UserPaint, true);
      this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
      this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      this.SetStyle(ControlStyles.Selectable, true);
      this.d().CommandManager.D().a(this);
      // Making the owner form own this window keeps the floating toolbar above its owner, as
      // WinForms does for owned forms.
      this.Owner = this.ownerForm;
      if (this.d().CommandManager.ContainerControl != null)
        this.d().CommandManager.ContainerControl.VisibleChanged += new EventHandler(this.OnContainerVisibleChanged);
      if (this.ownerForm != null)
      {
        this.ownerForm.Activated += new EventHandler(this.OnOwnerActivated);
        this.ownerForm.Deactivate += new EventHandler(this.OnOwnerDeactivate);
      }
    }
    /// <summary>
    /// Mirrors the container control's visibility, so hiding the host also hides the floating bar.
    /// </summary>
    void OnContainerVisibleChanged(object sender, EventArgs e)
    {
      if (!this.IsDisposed && this.b() != null && this.b().ContainerControl != null)
        this.Visible = this.b().ContainerControl.Visible;
    }
    /// <summary>
    /// Any activation of the owner shows the toolbar again, undoing the hide in OnOwnerDeactivate.
    /// </summary>
    void OnOwnerActivated(object sender, EventArgs e)
    {
      if (!this.IsDisposed) this.Visible = true;
    }
    /// <summary>
    /// Hides the toolbar only when no form of the application is active, which is the case when
    /// another application takes focus. While customizing, the toolbar stays visible. Reading
    /// Form.ActiveForm needs UIPermission for all windows under code access security, so the
    /// permission is asserted here and reverted in the finally block.
    /// </summary>
    void OnOwnerDeactivate(object sender, EventArgs e)
    {
      System.Security.Permissions.UIPermission permission =
        new System.Security.Permissions.UIPermission(System.Security.Permissions.UIPermissionWindow.
        AllWindows);
      permission.Assert();
      try
      {
        if (!this.IsDisposed && Form.ActiveForm == null && !this.IsCustomizing()) this.Visible = false;
      }
      finally
      {
        System.Security.CodeAccessPermission.RevertAssert();
      }
    }
    protected override void Dispose(bool disposing)
    {
      // disposed marks the window as disposed, so a second Dispose call returns at once and detaches
      // nothing twice.
      if (this.disposed) return;
      // The handlers are detached before the disposed flag is set, so they cannot fire on a window
      // that is being torn down.
      if (this.ownerForm != null)
      {
        this.ownerForm.Activated -= new EventHandler(this.OnOwnerActivated);
        this.ownerForm.Deactivate -= new EventHandler(this.OnOwnerDeactivate);
      }
      if (this.b() != null && this.b().ContainerControl != null)
        this.b().ContainerControl.VisibleChanged -= new EventHandler(this.OnContainerVisibleChanged);
      this.disposed = true;
      if (this.commandBar != null)
      {
        try
        {
          // The bar is removed from Controls first because base.Dispose disposes child controls;
          // the bar itself would be destroyed otherwise. Any exception from this detaching is
          // swallowed so the rest of disposal still runs.
          if (this.Controls.Contains(this.commandBar)) this.Controls.Remove(this.commandBar);
          this.commandBar.CommandManager.D().b(this);
        }
        catch
        {
        }
      }
      if (disposing && this.components != null) components.Dispose();
      base.Dispose(disposing);
    }
    private void InitializeBorder()
    {
      this.FormBorderStyle = FormBorderStyle.None;
    }
    /// <summary>
    /// Manager of the hosted bar, or null when no bar is attached. Most callers check for null
    /// before using it.
    /// </summary>
    public UICommandManager b()
    {
      if (this.commandBar != null) return this.commandBar.CommandManager;
      return null;
    }
    /// <summary>
    /// Returns null when no bar is attached; the colour lookups then receive a null scheme.
    /// </summary>
    private Janus.Windows.Common.JanusColorScheme GetColorScheme()
    {
      return b() == null ? null : b().o();
    }
    public UICommandBar d()
    {
      return this.commandBar;
    }
    /// <summary>
    /// Attaching a different bar adds it as a child control. Passing null disposes the whole
    /// window. Passing the bar already hosted does nothing.
    /// </summary>
    public void a(UICommandBar bar)
    {
      if (this.commandBar != bar)
      {
        if (bar != null)
        {
          this.commandBar = bar;
          if (!this.Controls.Contains(this.commandBar)) this.Controls.Add(this.commandBar);
        }
        else
        {
          this.Dispose();
          this.commandBar = null;
        }
      }
    }
    public string e()
    {
      return this.tagText;
    }
    public void a(string value)
    {
      this.tagText = value;
    }
    /// <summary>
    /// Moves the window to location and shows it with ShowWindow command 4, which shows without
    /// activating. If the window is still hidden, it falls back to a normal show. It then walks the
    /// popup P() of the first bar in the manager that has one, plus that popup's ChildMenu chain,
    /// and passes each handle to BRARORA.a. The break stops the walk after that first bar.
    /// </summary>
    internal void a(Point location)
    {
      UICommandManager manager = this.d().CommandManager;
      BRARORA.a(this.Handle, new IntPtr(0), location.X, location.Y, 0, 0, 0x0011);
      BRARORA.ShowWindow(this.Handle, 4);
      if (!this.Visible)
      {
        BRARORA.ShowWindow(this.Handle, 1);
      }
      if (!this.Visible) this.Show();
      foreach (UICommandBar bar in manager.CommandBars)
      {
        if (bar.P() != null)
        {
          Janus.Windows.UI.Internal.PopupMenuControl
            menu = bar.P();
          BRARORA.a(menu.Handle, new IntPtr(0), 0, 0, 0, 0, 0x0013);
          while (menu.ChildMenu != null)
          {
            menu = menu.ChildMenu;
            BRARORA.a(menu.Handle, new IntPtr(0), 0, 0, 0, 0, 0x0013);
          }
          break;
        }
      }
      Bounds = Bounds;
    }
    protected override CreateParams CreateParams
    {
      get
      {
        CreateParams cp = base.CreateParams;
        // This assignment replaces the base style instead of adding to it, so the window is a bare
        // WS_POPUP; WS_CLIPSIBLINGS and WS_CLIPCHILDREN are then added.
        cp.Style = unchecked((int)0x80000000);
        cp.Style |= 0x04000000;
        cp.Style |= 0x02000000;
        // WS_EX_TOOLWINDOW keeps the window out of the taskbar and the Alt+Tab list.
        cp.ExStyle |= 0x00000080;
        // WS_EX_NOACTIVATE is added on Win9x and on NT 5 or later. It is left out only for NT 4
        // and earlier.
        if (Environment.OSVersion.Platform != PlatformID.Win32NT)
        {
          cp.ExStyle |= 0x08000000;
        }
        else if (Environment.OSVersion.Version.Major > 4)
        {
          cp.ExStyle |= 0x08000000;
        }
        return cp;
      }
    }
    [System.Security.Permissions.SecurityPermissionAttribute
    (System.Security.Permissions.SecurityAction.LinkDemand,
    UnmanagedCode = true)]
    protected override void WndProc(ref Message m)
    {
      switch (m.Msg)
      {
      // WM_MOUSEACTIVATE answered with 3 (MA_NOACTIVATE), so clicking the toolbar does not take
      // activation away from the owner form.
      case 0x21:
        m.Result = new IntPtr(3);
        break;
      // WM_SETCURSOR. When the owner is shown modally and this window is enabled but cannot take
      // focus, Enabled is cycled off and on before the default processing.
      case 0x20:
        if (this.f() != null && this.f().Modal && this.Enabled && !this.CanFocus)
        {
          this.Enabled = false;
          this.Enabled = true;
        }
        base.WndProc(ref m);
        break;
      // WM_ACTIVATEAPP. The show or hide rule here is the same as in OnOwnerDeactivate. When the
      // window ends up visible, it is re-shown without activation at its current location through
      // a(Point).
      case 0x001C:
        System.Security.Permissions.UIPermission permission =
          new System.Security.Permissions.UIPermission(System.Security.Permissions.UIPermissionWindow.
          AllWindows);
        permission.Assert();
        try
        {
          if (Form.ActiveForm == null && !this.IsCustomizing()) this.Visible = false;
          else this.Visible = true;
        }
        finally
        {
          System.Security.CodeAccessPermission.RevertAssert();
        }
        if (this.Visible)
        {
          JNSCQ.dga(this.Handle);
          this.a(this.Location);
        }
        base.WndProc(ref m);
        break;
      // WM_ACTIVATE is swallowed and never reaches the base Form, so the Form's own activation
      // handling does not run.
      case 0x0006:
        break;
      default:
        base.WndProc(ref m);
        break;
      }
    }
    public Form f()
    {
      return this.ownerForm;
    }
    /// <summary>
    /// Close fires only when the press started on the close button and the release lands inside it.
    /// Releasing anywhere else cancels. After that the pressed item, any pending drag and the drag
    /// controller are cleared.
    /// </summary>
    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);
      if (this.pressedItem != null && this.pressedItem.Bounds.Contains(e.X, e.Y) && this.pressedItem == this.closeButton)
        this.d().SetClose(true);
      this.b((Janus.Windows.UI.Internal.ControlItem)null);
      this.dragStart = Point.Empty;
      if (this.dragController != null)
      {
        this.dragController.a();
        this.dragController = null;
      }
    }
    private bool IsCustomizing()
    {
      return b() == null ? false : b().IsCustomizing;
    }
    /// <summary>
    /// Only a double-click on the caption, and not on one of its buttons, is handed to the bar's
    /// ag().
    /// </summary>
    protected override void OnDoubleClick(EventArgs e)
    {
      base.OnDoubleClick(e);
      if (this.captionItem == null) return;
      Point point = this.PointToClient(Cursor.Position);
      if (!this.captionItem.Bounds.Contains(point)) return;
      Janus.Windows.UI.Internal.ControlItem
        item = this.HitTest(point.X, point.Y);
      if (item == null)
      {
        this.d().ag();
      }
    }
    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);
      if (e.Button == MouseButtons.Left)
      {
        // Hit-testing of the caption buttons is skipped while customizing, so every press then
        // falls through to the drag and resize logic.
        BRARORA.a(this.Handle, new IntPtr(0), this.Location.X, this.Location.Y, 0, 0, 0x0011);
        Janus.Windows.UI.Internal.ControlItem
          item = null;
        if (!this.IsCustomizing()) item = this.HitTest(e.X, e.Y);
        if (item != null)
        {
          this.b(item);
          // The drop-down opens on mouse down, not on mouse up, and always at the screen position
          // of the button's top-left corner.
          if (item == this.dropDownButton)
          {
            Point location = this.PointToScreen(this.dropDownButton.Bounds.Location);
            this.dropDownShowing = true;
            this.d().CreateAndShowPopup(this.dropDownButton, location);
            this.dropDownShowing = false;
            this.Invalidate();
          }
        }
        else
        {
          this.d().CommandManager.a((ICommandDropTarget)null);
          // A press in the caption first selects Floating mode, which moves the window. The edge
          // checks that follow override it, so a press within 3 px of any edge resizes even inside
          // the caption. For example, x = 2 gives Left. The edges are tested in the order left,
          // right, top, bottom, so corners resolve to Left or Right. A press in the interior below
          // the caption leaves dragStart empty, and no drag starts.
          if (captionItem.Bounds.Contains(e.X, e.Y))
          {
            this.dragStart = Cursor.Position;
            this.resizeMode = ResizeMode.Floating;
          }
          if (e.X <= this.ClientRectangle.X + 3)
          {
            this.dragStart = Cursor.Position;
            this.resizeMode = ResizeMode.Left;
          }
          else if (e.X >= this.ClientRectangle.Right - 3)
          {
            this.dragStart = Cursor.Position;
            this.resizeMode = ResizeMode.Right;
          }
          else if (e.Y <= this.ClientRectangle.Top + 3)
          {
            this.dragStart = Cursor.Position;
            this.resizeMode = ResizeMode.Top;
          }
          else if (e.Y >= this.ClientRectangle.Bottom - 3)
          {
            this.dragStart = Cursor.Position;
            this.resizeMode = ResizeMode.Bottom;
          }
        }
      }
      else if (e.Button == MouseButtons.Right)
      {
        // A right click opens the quick customize menu only when the manager allows it and
        // customizing is not already active.
        if (!this.IsCustomizing() && this.d().CommandManager.ShowQuickCustomizeMenu) this.d().CommandManager.ShowCustomizeMenu(this);
      }
    }
    internal Janus.Windows.UI.Internal.ControlItem h()
    {
      return this.hotItem;
    }
    /// <summary>
    /// The switch happens only when the item actually changes, so repeated mouse moves over the
    /// same button do not notify it again. The old item gets c(false) before the new one gets
    /// c(true).
    /// </summary>
    internal void a(Janus.Windows.UI.Internal.ControlItem item)
    {
      if (this.hotItem != item)
      {
        if (this.hotItem != null) this.hotItem.c(false);
        this.hotItem = item;
        if (this.hotItem != null) this.hotItem.c(true);
      }
    }
    internal Janus.Windows.UI.Internal.ControlItem i()
    {
      return this.pressedItem;
    }
    /// <summary>
    /// A change of pressed item also destroys any shadow window left from an earlier pressed
    /// drop-down, so the shadow never outlives the press that created it.
    /// </summary>
    internal void b(Janus.Windows.UI.Internal.ControlItem item)
    {
      if (this.pressedItem != item)
      {
        if (this.pressedItem != null)
        {
          this.pressedItem.d(false);
          if (this.dropDownShadow != null)
          {
            this.dropDownShadow.DestroyHandle();
            this.dropDownShadow = null;
          }
        }
        this.pressedItem = item;
        if (this.pressedItem != null)
          this.pressedItem.d(true);
      }
    }
    /// <summary>
    /// Only the close and drop-down buttons count as hits, with close tested first. The caption
    /// text and the body return null, which callers treat as drag or resize territory.
    /// </summary>
    private Janus.Windows.UI.Internal.ControlItem HitTest(int x, int y)
    {
      if (this.closeButton != null && this.closeButton.Bounds.Contains(x, y)) return this.closeButton;
      if (this.dropDownButton != null && this.dropDownButton.Bounds.Contains(x, y)) return this.dropDownButton;
      return null;
    }
    protected override void OnMouseLeave(EventArgs e)
    {
      base.OnMouseLeave(e);
      this.a((Janus.Windows.UI.Internal.ControlItem)null);
    }
    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);
      // The start point is passed in screen and in client coordinates. After that, the controller
      // is fed the current cursor position in screen coordinates on every move.
      if (!this.dragStart.IsEmpty)
      {
        if (this.dragController == null)
        {
          this.dragController = new CommandBarDragController(this.commandBar, resizeMode, this.dragStart, this.PointToClient(this.dragStart));
        }
        this.dragController.b(Cursor.Position);
      }
      else
      {
        // Hot tracking is suspended during customizing, so buttons do not light up.
        if (this.IsCustomizing())
          return;
        Janus.Windows.UI.Internal.ControlItem
          item = this.HitTest(e.X, e.Y);
        this.a(item);
      }
    }
    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);
      if (this.commandBar != null)
      {
        // Removes the 6 px frame (3 px per side) that b(Graphics) adds around the bar. For
        // example, a 206 x 80 window stores a FloatingSize of 200 x 74.
        Size size = this.Size;
        size.Height -= 6;
        size.Width -= 6;
        this.commandBar.FloatingSize = size;
      }
      this.j();
    }
    /// <summary>
    /// Called after any size or content change. It runs the bar's X(), marks the layout dirty and
    /// invalidates this window and its children, so the next OnPaint rebuilds the caption layout.
    /// </summary>
    internal void j()
    {
      if (this.commandBar != null) this.commandBar.X();
      this.layoutDirty = true;
      this.Invalidate(true);
    }
    public override Cursor Cursor
    {
      get
      {
        // The sizing cursors appear only when no mouse button is down and the bar's lo is false.
        // The 3 px edge zones match those that OnMouseDown turns into resize modes, and a hot
        // caption button keeps the normal cursor.
        if (Control.MouseButtons == MouseButtons.None && this.d() != null && !this.d().lo)
        {
          Point point = this.PointToClient(Cursor.Position);
          if (this.h() != null) return base.Cursor;
          if (point.X <= this.ClientRectangle.X + 3) return Cursors.SizeWE;
          else if (point.X >= this.ClientRectangle.Right - 3) return Cursors.SizeWE;
          else if (point.Y <= this.ClientRectangle.Top + 3) return Cursors.SizeNS;
          else if (point.Y >= this.ClientRectangle.Bottom - 3) return Cursors.SizeNS;
        }
        return base.Cursor;
      }
      set
      {
        base.Cursor = value;
      }
    }
    /// <summary>
    /// Used when the bar's t() is true for the Standard, OfficeXP and default styles. The caption
    /// rectangle grows by 3 px on each side to cover the border, then loses 3 px of height so it
    /// does not reach into the body.
    /// </summary>
    private void PaintThemed(Graphics graphics)
    {
      Rectangle captionBounds = this.captionItem.Bounds;
      captionBounds.Inflate(3, 3);
      captionBounds.Height -= 3;
      Janus.Windows.UI.Internal.JNSCM
        painter = new Janus.Windows.UI.Internal.JNSCM("Default", VisualStyle.Standard, OfficeColorScheme.Default, Color.Empty);
      painter.a(graphics, this.ClientRectangle, captionBounds, this.closeButton);
      if (this.dropDownButton != null)
      {
        // The arrow is sized from the button width minus 2, which makes it slightly smaller than
        // in the other painters.
        int width = this.dropDownButton.Bounds.Width - 2;
        this.DrawDropDownArrow(graphics, width, JNSCB.a(ColorName.HighlightText, this.GetColorScheme()));
        Pen pen = new Pen(JNSCB.a(ColorName.HighlightText, this.GetColorScheme()));
        if (((Janus.Windows.UI.Internal.ControlItem)this.dropDownButton).d())
        {
          Rectangle pressedBounds = this.dropDownButton.Bounds;
          pressedBounds.Inflate(-2, 0);
          pressedBounds.Y += 2;
          pressedBounds.Height -= 2;
          graphics.DrawLine(pen, pressedBounds.X, pressedBounds.Y, pressedBounds.X, pressedBounds.Bottom - 1);
          graphics.DrawLine(pen, pressedBounds.X, pressedBounds.Y, pressedBounds.Right - 1, pressedBounds.Y);
          graphics.DrawLine(pen, pressedBounds.Right - 1, pressedBounds.Y, pressedBounds.Right - 1, pressedBounds.Bottom - 1);
        }
        else if (((Janus.Windows.UI.Internal.ControlItem)this.dropDownButton).c())
        {
          Rectangle hotBounds = this.dropDownButton.Bounds;
          hotBounds.Inflate(-2, -2);
          JNSCB.a(graphics, pen, hotBounds);
        }
        pen.Dispose();
      }
      TextFormat
        textPainter = new TextFormat(!this.d().k());
      textPainter.a(false);
      textPainter.b(StringAlignment.Center);
      Rectangle textBounds = this.captionItem.azn;
      // The caption text ends at the left edge of the leftmost caption button, drop-down first,
      // then close.
      if (this.dropDownButton != null)
        textBounds.Width = this.dropDownButton.Bounds.Left;
      else if (this.closeButton != null)
        textBounds.Width = this.closeButton.Bounds.Left;
      textPainter.a(graphics, this.d().Text, textBounds, this.d().Font, JNSCB.a(ColorName.HighlightText, this.GetColorScheme()));
      // The body area is everything below the caption, inset by the 3 px border.
      Rectangle bodyBounds = this.ClientRectangle;
      bodyBounds.Y += this.captionItem.Bounds.Height;
      bodyBounds.Height -= this.captionItem.Bounds.Height;
      bodyBounds.Inflate(-3, -3);
      painter.a(graphics, bodyBounds, bodyBounds, true, DockStyle.Top, VisualStyle.Standard);
      painter.b();
      textPainter.dcw();
    }
    /// <summary>
    /// Fills the full caption strip with backColor, then draws the text left-aligned and vertically
    /// centred in the azn text area, using the font and colour the format supplies.
    /// </summary>
    private void PaintCaption(Graphics graphics, UIFormatStyle format, Color backColor)
    {
      TextFormat
        textPainter = new TextFormat(!this.d().k());
      textPainter.a(false);
      textPainter.a(StringAlignment.Near);
      textPainter.b(StringAlignment.Center);
      Brush brush = new SolidBrush(backColor);
      graphics.FillRectangle(brush, this.captionItem.Bounds);
      brush.Dispose();
      brush = null;
      textPainter.a(graphics, this.d().Text, this.captionItem.azn, format.dha(this.d().Font), format.dhb());
      textPainter.dcw();
    }
    private void PaintCloseButton(Graphics graphics, UIStateStyles styles)
    {
      // Highlighted means hot or pressed. Pressed means pressed while the cursor is still over the
      // button, so the pressed look disappears when the mouse slides off.
      bool
        highlighted = this.closeButton.c() || this.closeButton.d();
      bool
        pressed = this.closeButton.c() && this.closeButton.d();
      UIFormatStyle
        format = null;
      Image image = null;
      // In Standard style the button is always highlighted and filled with the Control colour,
      // then drawn by the shared code at the end of the method.
      if (this.commandBar.D() == VisualStyle.Standard)
      {
        Rectangle bounds = this.closeButton.Bounds;
        highlighted = true;
        format = new UIFormatStyle(styles.FormatStyle);
        format.BackColor = JNSCB.a(ColorName.Control, this.GetColorScheme());
        format.ForeColor = JNSCB.a(ColorName.ControlText, GetColorScheme());
        Brush brush = format.a(bounds);
        if (brush != null)
          graphics.FillRectangle(brush, bounds);
      }
      else if (this.commandBar.D() == VisualStyle.Office2010)
      {
        // The Office2010 branch draws the background only when highlighted or pressed, tints the
        // close glyph with the format's fore colour, and returns before the shared drawing.
        if (this.renderer == null)
          this.renderer = new Janus.Windows.UI.Internal.JNSCM("ButtonPannel", VisualStyle.Office2010, (OfficeColorScheme)this.commandBar.E(), this.commandBar.F());
        if (highlighted || pressed)
          this.renderer.b(graphics, this.closeButton.Bounds, Color.Empty, highlighted, pressed, true, true);
        format = new UIFormatStyle(styles.FormatStyle);
        image = JNSCB.a(PanelGlyphs.i());
        if (image != null)
        {
          JNSCB.a(graphics, image, closeButton.Bounds, format.ForeColor);
        }
        return;
      }
      else if (this.commandBar.D() == VisualStyle.Office2007)
      {
        format = new UIFormatStyle(styles.FormatStyle);
        if (this.renderer == null)
          this.renderer = new Janus.Windows.UI.Internal.JNSCM("ButtonPannel", VisualStyle.Office2007, (OfficeColorScheme)this.commandBar.E(), this.commandBar.F());
        Color borderColor = Color.Empty;
        if (pressed)
        {
          format.ForeColor = SystemColors.ControlText;

          if (highlighted)
          {
            format.BackColor = this.renderer.I;
            borderColor = this.renderer.K;
          }
          else
          {
            format.BackColor = this.renderer.H;
            borderColor = this.renderer.L;
          }
        }
        else if (highlighted)
        {
          format.BackColor = this.renderer.G;
          format.ForeColor = SystemColors.ControlText;
          borderColor = this.renderer.J;
        }
        image = JNSCB.a(PanelGlyphs.i());
        DrawingHelper.DrawButtonBorders(graphics, this.closeButton, image, this.d().D(), format, highlighted, this.closeButton.d());
        format.DisposeInternal();
        if (!borderColor.IsEmpty)
        {
          using (Pen pen = new Pen(borderColor))
          {
            JNSCB.a(graphics, pen, this.closeButton.Bounds);
          }
        }
        return;
      }
      else
      {
        format = this.commandBar.GetFormatStyle(styles, highlighted, pressed, true, false);
      }
      image = JNSCB.a(PanelGlyphs.i());
      DrawingHelper.DrawButtonBorders(graphics, this.closeButton, image, this.d().D(), format, highlighted, this.closeButton.d());
      format.DisposeInternal();
    }
    private void PaintDropDownButton(Graphics graphics, UIStateStyles styles)
    {
      bool
        hot = ((Janus.Windows.UI.Internal.ControlItem)this.dropDownButton).c();
      // The button also counts as pressed while its popup is open, through dropDownShowing.
      bool
        pressed = ((Janus.Windows.UI.Internal.ControlItem)this.dropDownButton).d() || this.dropDownShowing;
      // Hot is dropped in Standard style or when pressed, so the pressed look always wins over hot
      // tracking.
      if ((this.d().D() == VisualStyle.Standard) ||
        (pressed)) hot = false;
      if (this.commandBar.D() == VisualStyle.Office2010)
      {
        if (this.renderer == null)
          this.renderer = new Janus.Windows.UI.Internal.JNSCM("ButtonPannel", VisualStyle.Office2010, (OfficeColorScheme)this.commandBar.E(), this.commandBar.F());
        if (hot || pressed)
          this.renderer.b(graphics, this.dropDownButton.Bounds, Color.Empty, hot, pressed, true, true);
        Rectangle arrowBounds = Rectangle.Inflate(this.dropDownButton.Bounds, 0, -1);
        arrowBounds.Y += 1;
        UIFormatStyle format = new UIFormatStyle(styles.FormatStyle);
        JNSCB.b(graphics, arrowBounds, false, format.ForeColor, 1);

        return;
      }
      else if (this.commandBar.D() == VisualStyle.Office2007)
      {
        UIFormatStyle format = new UIFormatStyle(styles.FormatStyle);
        if (this.renderer == null)
          this.renderer = new Janus.Windows.UI.Internal.JNSCM("ButtonPannel", VisualStyle.Office2007, (OfficeColorScheme)this.commandBar.E(), this.commandBar.F());
        if (pressed)
        {
          format.ForeColor = JNSCB.a(ColorName.ControlText, GetColorScheme());
          using (Brush
            brush = new SolidBrush(this.renderer.brt))
          {
            graphics.FillRectangle(brush, this.dropDownButton.Bounds);
          }
          using (Pen pen = new Pen(this.renderer.ad))
          {
            Rectangle bounds = this.dropDownButton.Bounds;
            graphics.DrawLine(pen, bounds.X, bounds.Y, bounds.X, bounds.Bottom - 1);
            graphics.DrawLine(pen, bounds.X, bounds.Y, bounds.Right - 1, bounds.Y);
            graphics.DrawLine(pen, bounds.Right - 1, bounds.Y, bounds.Right - 1, bounds.Bottom - 1);
          }

          this.DrawDropDownArrow(graphics, this.dropDownButton.Bounds.Width, format.ForeColor);
          format.DisposeInternal();
        }
        else
        {
          Color borderColor = Color.Empty;
          if (hot)
          {
            format.BackColor = this.renderer.G;
            format.ForeColor = SystemColors.ControlText;
            borderColor = this.renderer.J;
          }
          DrawingHelper.DrawButtonBorders(graphics, (Janus.Windows.UI.Internal.ControlItem)this.dropDownButton, (Image)null, this.d().D(), format, hot, pressed);
          this.DrawDropDownArrow(graphics, this.dropDownButton.Bounds.Width, format.ForeColor);

          format.DisposeInternal();
          if (!borderColor.IsEmpty)
          {
            using (Pen pen = new Pen(borderColor))
            {
              JNSCB.a(graphics, pen, this.dropDownButton.Bounds);
            }
          }
        }
        return;
      }
      else
      {
        UIFormatStyle
          format = this.commandBar.GetFormatStyle(styles, hot, pressed, true, false);
        // Outside Standard style, a pressed button gets a Control-coloured fill and ControlText
        // for the arrow.
        if ((pressed) && this.d().D() != VisualStyle.Standard)
        {
          format.ForeColor = JNSCB.a(ColorName.ControlText, this.GetColorScheme());
          using (Brush brush = new SolidBrush(JNSCB.a(ColorName.Control, this.GetColorScheme())))
          {
            graphics.FillRectangle(brush, this.dropDownButton.Bounds);
          }
        }
        DrawingHelper.DrawButtonBorders(graphics, (Janus.Windows.UI.Internal.ControlItem)this.dropDownButton, (Image)null, this.d().D(), format, hot, pressed);
        this.DrawDropDownArrow(graphics, this.dropDownButton.Bounds.Width, format.ForeColor);

        format.DisposeInternal();
      }
    }

    /// <summary>
    /// Draws a downward triangle made of horizontal lines, each 2 px shorter than the one above.
    /// For width 12, size = 13 / 2 = 6, which is even and becomes 5, and height = 5 / 2 + 1 = 3,
    /// giving rows of 5, 3 and 1 px. The arrow is centred in the button bounds regardless of the
    /// width argument. A width of 0 gives size -1, and nothing is drawn.
    /// </summary>
    private void DrawDropDownArrow(Graphics graphics, int width, Color color)
    {
      int size = (width + 1) / 2;
      if (size % 2 == 0)
        size--;
      int height = size / 2 + 1; 
      int y, x;
      Rectangle bounds = this.dropDownButton.Bounds;

      Pen pen = new Pen(color);

      y = bounds.Top + (bounds.Height - height) / 2;
      x = bounds.Left + (bounds.Width - size) / 2 ;

      while (size >= 0)
      {
          // The 1 px tip is drawn as a 2 px vertical stroke reaching one row up, so it stays
          // visible.
          if (size == 1)
          {
              graphics.DrawLine(pen, x, y - 1, x, y);
          }
          else
          {
              graphics.DrawLine(pen, x, y, x + size - 1, y);
          }
        x++;
        size -= 2;
        y++;
      } 
      
      pen.Dispose();
      pen = null;
    }
        /// <summary>
        /// Caption layout. A null graphics argument is replaced by one created from the window and
        /// disposed at the end. The bar's Z() runs first when its hz is set.
        /// </summary>
        internal void b(Graphics graphics)
    {
      if (this.commandBar.hz) this.commandBar.Z();
      bool
        ownsGraphics = false;
      if (graphics == null)
      {
        graphics = this.CreateGraphics();
        ownsGraphics = true;
      }
      Size border = new Size(6, 6);
      int left = border.Width / 2;
      int top = border.Height / 2;
      // The caption height follows the bar's font: a font height of 13 gives an 18 px caption.
      // Buttons are squares of this size.
      int captionHeight = (int)this.d().Font.GetHeight() + 5;
      // When the bar's w() is false, a 1 px gap separates the caption from the bar, and the window
      // grows by that pixel as well.
      if (!this.d().w())
      {
        this.commandBar.Location = new Point(left, top + captionHeight + 1);
        // This Size assignment fires OnResize, which updates FloatingSize and calls j(). j() sets
        // layoutDirty again, which the last step of this method clears.
        this.Size = new Size(this.commandBar.Width + border.Width, this.commandBar.Height + captionHeight + border.Height + 1);
      }
      else
      {
        this.commandBar.Location = new Point(left, top + captionHeight);
        this.Size = new Size(this.commandBar.Width + border.Width, this.commandBar.Height + captionHeight + border.Height);
      }
      this.captionItem = new Janus.Windows.UI.Internal.ControlItem();
      this.captionItem.Bounds = new Rectangle(left, top, this.Width - border.Width, captionHeight);
      this.captionItem.azn = this.captionItem.Bounds;
      // Buttons are placed right to left from this position. After each button it moves left by
      // that button's width, plus 1 px after a full-size close button.
      int right = this.captionItem.Bounds.Right - captionHeight;
      if (this.d().p())
      {
        this.closeButton = new Janus.Windows.UI.Internal.ControlItem(this);
        if (this.commandBar.D() != VisualStyle.Standard || this.d().t())
        {
          this.closeButton.Bounds = new Rectangle(right, top, captionHeight, captionHeight);
          right -= captionHeight + 1;
        }
        else
        {
          // In Standard style without t(), the close button is a square inset 2 px on every side,
          // 4 px smaller than the caption height.
          this.closeButton.Bounds = new Rectangle(right + 2, top + 2, captionHeight - 4, captionHeight - 4);
          right -= captionHeight;
        }
      }
      else
      {
        this.closeButton = null;
      }
      if (this.commandBar.n())
      {
        if (dropDownButton == null)
        {
          this.dropDownButton =
            new Janus.Windows.UI.Internal.CommandItem((UICommand)null, "",
            this);
        }
        if (this.commandBar.D() == VisualStyle.Standard && !this.commandBar.t())
        {
          // In this case the drop-down sits at the left end of the caption, and the text area is
          // shifted right by one caption height to make room.
          this.dropDownButton.Bounds = new Rectangle(left + 2, top + 2, captionHeight - 4, captionHeight - 4);
          this.captionItem.azn.X += captionHeight;
          this.captionItem.azn.Width -= captionHeight;
        }
        else
        {
          this.dropDownButton.Bounds = new Rectangle(right, top, captionHeight, captionHeight);
          right -= captionHeight;
        }
      }
      else
      {
        this.dropDownButton = null;
      }
      // The text area ends just left of the leftmost right-hand button. With an 18 px caption
      // ending at R and only a full close button, right becomes R - 37, so the text ends at R -
      // 19, 1 px before the button. With no buttons, the text runs to R.
      this.captionItem.azn.Width = right + captionHeight - this.captionItem.azn.X;
      if (ownsGraphics)
      {
        graphics.Dispose();
        graphics = null;
      }
      // Cleared last, after the resize above has dirtied it again, so the next paint does not
      // repeat the layout.
      this.layoutDirty = false;
    }
    protected override void OnPaint(PaintEventArgs e)
    {
      VisualStyle style = this.commandBar.D();
      // Layout runs before any colour or rectangle is read, because captionItem and the buttons
      // are only created there.
      if (this.layoutDirty) this.b(e.Graphics);
      UIStateStyles
        styles = this.commandBar.Y();
      Color
        controlColor = JNSCB.a(ColorName.Control, this.GetColorScheme());
      Color
        darkColor = JNSCB.a(ColorName.ControlDark, this.GetColorScheme());
      Color
        borderColor = darkColor;
      Color
        captionColor = borderColor;
      // The shared format style is mutated for this paint; DisposeInternal() at the end is the matching
      // release.
      if (style != VisualStyle.Office2010)
      {
        styles.FormatStyle.ForeColor = Color.White;
        styles.FormatStyle.FontBold = TriState.True;
      }

      // Every style other than Standard, OfficeXP and the enum's zero value gets its border colour
      // here. Office2010, Office2007, and styles other than VS2005 and VS2010 when t() is true get
      // a full-window background from a one-off renderer. The remaining styles get a colour
      // blended from ControlDark and its darker shade.
      if (style != VisualStyle.Standard &&
        style != VisualStyle.OfficeXP &&
        style != default(VisualStyle)
        )
      {
        if (style == VisualStyle.Office2010 ||
          style == VisualStyle.Office2007 ||
          (this.commandBar.t() && style != VisualStyle.VS2005 && style != VisualStyle.VS2010))
        {
          this.renderer = new Janus.Windows.UI.Internal.JNSCM("Default", style, (OfficeColorScheme)this.commandBar.E(), this.commandBar.F());
          this.renderer.a(e.Graphics, this.ClientRectangle, this.ClientRectangle, true, DockStyle.Top, style);
          borderColor = Janus.Windows.UI.Internal.JNSCM.a(style, (OfficeColorScheme)this.commandBar.E(), this.commandBar.F());
          captionColor = borderColor;

          if (style == VisualStyle.Office2010)
            styles.FormatStyle.ForeColor = this.renderer.am;

          this.renderer.b();
          this.renderer = null;
        }
        else
        {
          Color
          darkDarkColor = ControlPaint.DarkDark(controlColor);
          borderColor = JNSCB.a(darkColor, darkDarkColor, 0.85f);
        }
      }
      else if (this.commandBar.t())
      {
        this.PaintThemed(e.Graphics);
        styles.FormatStyle.DisposeInternal();
        return;
      }

      if (style != VisualStyle.Standard)
      {
        Pen
        borderPen = new Pen(borderColor);
        Rectangle
        bounds = this.ClientRectangle;
        // Two nested rectangles are drawn, each call returning the rectangle used for the next
        // one. The diagonal strokes then fill in the four corners.
        bounds = JNSCB.a(e.Graphics, borderPen, bounds);
        bounds = JNSCB.a(e.Graphics, borderPen, bounds);
        if (this.d().D() != VisualStyle.Standard)
        {
          e.Graphics.DrawLine(borderPen, bounds.Left, bounds.Top, bounds.Left + 1, bounds.Top + 1);
          e.Graphics.DrawLine(borderPen, bounds.Left, bounds.Bottom - 1, bounds.Left + 1, bounds.Bottom);
          e.Graphics.DrawLine(borderPen, bounds.Right - 1, bounds.Top, bounds.Right, bounds.Top + 1);
          e.Graphics.DrawLine(borderPen, bounds.Right - 1, bounds.Bottom - 1, bounds.Right, bounds.Bottom);
        }
        borderPen.Dispose();
      }
      else
      {
        // Standard style uses the selection colours for the caption and a raised border in the
        // Control colour.
        captionColor = JNSCB.a(ColorName.Highlight, this.GetColorScheme());
        styles.FormatStyle.ForeColor = JNSCB.a(ColorName.HighlightText, this.GetColorScheme());
        JNSCB.a(e.Graphics, controlColor, this.ClientRectangle, BorderStyle.Raised);
      }
      this.PaintCaption(e.Graphics, styles.FormatStyle, captionColor);
      if (this.closeButton != null)
        this.PaintCloseButton(e.Graphics, styles);
      if (this.dropDownButton != null)
        this.PaintDropDownButton(e.Graphics, styles);
      // The extra pressed border is drawn only for OfficeXP without t(), while the drop-down is
      // the pressed item.
      if (!this.d().t() && this.pressedItem != null && this.d().D() == VisualStyle.OfficeXP && this.pressedItem == this.dropDownButton)
      {
        UIStateStyles
        buttonStyles = styles.a(this.dropDownButton.Command.ac());
        UIFormatStyle
          format = this.d().GetFormatStyle(buttonStyles, false, false, true, false);
        this.PaintDropDownPressedBorder(e.Graphics, this.pressedItem.Bounds, format);
        format.DisposeInternal();
      }
      if (this.renderer != null)
      {
        this.renderer.b();
        this.renderer = null;
      }
      styles.FormatStyle.DisposeInternal();
    }
    /// <summary>
    /// Draws nothing unless the bar has an open popup from P(). Horizontal popups that are not the
    /// main menu get all four sides. A horizontal main menu leaves the top open. A vertical main
    /// menu leaves the left open.
    /// </summary>
    private void PaintDropDownPressedBorder(Graphics graphics, Rectangle bounds, UIFormatStyle format)
    {
      Janus.Windows.UI.Internal.PopupMenuControl
      menu = this.d().P();
      if (menu != null)
      {
        Color
          backColor = format.BackColor;
        if (backColor.IsEmpty) backColor = JNSCB.a(ColorName.Control, GetColorScheme());
        Pen
          pen = new Pen(ControlPaint.Dark(backColor, 0.4f));
        // The direction and whether the menu joins the button choose which side stays open.
        if (menu.Horizontal)
        {
          if (!menu.IsMainMenu)
          {
            graphics.DrawLine(pen, bounds.X, bounds.Y, bounds.Right - 1, bounds.Y);
            graphics.DrawLine(pen, bounds.X, bounds.Y, bounds.X, bounds.Bottom - 1);
            graphics.DrawLine(pen, bounds.Right - 1, bounds.Y, bounds.Right - 1, bounds.Bottom - 1);
            graphics.DrawLine(pen, bounds.X, bounds.Bottom, bounds.Right - 1, bounds.Bottom);
          }
          else
          {
            graphics.DrawLine(pen, bounds.X, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
            graphics.DrawLine(pen, bounds.X, bounds.Y, bounds.X, bounds.Bottom - 1);
            graphics.DrawLine(pen, bounds.Right - 1, bounds.Y, bounds.Right - 1, bounds.Bottom - 1);
          }
        }
        else
        {
          if (!menu.IsMainMenu)
          {
            graphics.DrawLine(pen, bounds.X, bounds.Y, bounds.X, bounds.Bottom - 1);
            graphics.DrawLine(pen, bounds.X, bounds.Y, bounds.Right - 1, bounds.Y);
            graphics.DrawLine(pen, bounds.X, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
            graphics.DrawLine(pen, bounds.Right, bounds.Y, bounds.Right, bounds.Bottom - 1);
          }
          else
          {
            graphics.DrawLine(pen, bounds.Right - 1, bounds.Y, bounds.Right - 1, bounds.Bottom - 1);
            graphics.DrawLine(pen, bounds.X, bounds.Y, bounds.Right - 1, bounds.Y);
            graphics.DrawLine(pen, bounds.X, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
          }
        }
        // The shadow is placed in screen coordinates and grown by 4 px in each direction past the
        // button.
        bounds.Location = this.PointToScreen(bounds.Location);
        bounds.Width += 4;
        bounds.Height += 4;
        // A shadow window is created only when JNSCO.b() allows it. After that, later paints only
        // move the existing shadow to the new bounds.
        if (this.dropDownShadow == null)
        {
          if (Janus.Windows.UI.Internal.JNSCO.b())
          {
            this.dropDownShadow = new Janus.Windows.UI.Internal.MenuShadowWindow();
            this.dropDownShadow.axk = menu.IsMainMenu;
            this.dropDownShadow.a(bounds, this.d().t(), this.d().D(), GetColorScheme());
          }
        }
        else
        {
          this.dropDownShadow.a(bounds);
        }
        pen.Dispose();
        pen = null;
      }
    }
    // The caption of the window, which the customize dialog shows the move cursor over.
    internal Rectangle captionRect
    {
      get { return this.captionItem != null ? this.captionItem.Bounds : Rectangle.Empty; }
    }
    #region IControlItemHost Members
    Control IControlItemHost.ParentControl
    {
      get { return this; }
    }

    /// <summary>
    /// Mirrors the mouse paths for callers acting through the host: the drop-down opens its popup
    /// at the button's screen position, and close calls SetClose(true) when a bar is attached.
    /// </summary>
    void IControlItemHost.DoDefaultAction(ControlItem item)
    {
      if (item == this.dropDownButton)
      {
        Point location = this.PointToScreen(this.dropDownButton.Bounds.Location);
        this.dropDownShowing = true;
        this.d().CreateAndShowPopup(this.dropDownButton, location);
        this.dropDownShowing = false;
        this.Invalidate();
      }
      else
        if (item == this.closeButton && this.d() != null)
        this.d().SetClose(true);
    }

    /// <summary>
    /// Forwards to Control.Invalidate so a button repaints only its own rectangle.
    /// </summary>
    void IControlItemHost.Invalidate(Rectangle rect)
    {
      this.Invalidate(rect);
    }

    /// <summary>
    /// Accessibility state changes of the caption buttons are ignored here.
    /// </summary>
    void IControlItemHost.AccessibleStateChanged(ControlItem item)
    {
    }

    #endregion
  }
}
