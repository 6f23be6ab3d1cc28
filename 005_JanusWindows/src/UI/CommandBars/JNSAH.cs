/*
 * Hosts one UICommandBar as the child of a borderless popup window that does not take activation
 * and draws its own caption, close button and options button. Mouse presses on the caption or on
 * the 3-pixel edges set a screen anchor and a ResizeMode; OnMouseMove hands the cursor to a JNSU
 * object built lazily from them, and OnMouseUp ends it. The constructor adds the bar, registers
 * the window with the manager's y() object and subscribes to owner and container events; Dispose
 * reverses each of these exactly once. Visibility follows the owner's activation, the
 * application's activation and the container's Visible flag, and painting branches on the bar's
 * w() style. FloatingFormCollection looks these windows up by key.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.UI.Internal;
namespace Janus.Windows.UI.CommandBars
{
	/// <summary>
	/// Represents the container for floating <see cref="UICommandBar"/>
	/// </summary>
    internal partial class JNSAH : Form
    {
        /// <summary>
        /// Hit-tested before the options button, and the only item whose press-and-release calls
        /// d(true) on the hosted bar.
        /// </summary>
        private ControlItem closeButton;
        /// <summary>
        /// Drag mode chosen in OnMouseDown and passed to JNSU when the first move after a press
        /// arrives.
        /// </summary>
        internal ResizeMode aiy;
        private Container components = null;
        /// <summary>
        /// Caption item: its Bounds rectangle is the drag and double-click zone, and its boj rectangle
        /// bounds the caption text.
        /// </summary>
        internal ControlItem aiq = null;
        private CommandItem menuButton = null;
        private MenuShadowWindow popupShadow = null;
        /// <summary>
        /// Set once Dispose has run, so later Dispose calls return at once.
        /// </summary>
        internal bool aiu = false;
        private UICommandBar hostedBar = null;
        /// <summary>
        /// Lookup key for FloatingFormCollection.a(string); starts from a decoded resource string and is replaced
        /// through a(string).
        /// </summary>
        private string key = global::b.a("");
        private Form ownerForm = null;
        /// <summary>
        /// Live drag object for the current press, null between presses.
        /// </summary>
        internal JNSU aiz = null;
        /// <summary>
        /// Screen position of the cursor when a drag or resize press began; Point.Empty means no
        /// drag is in progress.
        /// </summary>
        internal Point aja = Point.Empty;
        private ControlItem hotItem = null;
        private ControlItem pressedItem = null;
        /// <summary>
        /// While true, OnPaint calls b(Graphics) before drawing; i() sets it again whenever the
        /// size changes.
        /// </summary>
        private bool layoutPending = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="JNSAH"/> class.
        /// </summary>
        /// <param name="commandBar">The command bar.</param>
        public JNSAH(UICommandBar commandBar)
		{
            this.ShowInTaskbar = false;

            // The size is set before the bar is added and before Location, so the first OnResize
            // already has a host and stores a FloatingSize derived from this value.
            this.Size = commandBar.FloatingSize;

            // The owner is worked out from the manager's container control and may be null, in
            // which case the font, Owner and activation hooks are all skipped.
            this.ownerForm = DrawingHelper.a(commandBar.CommandManager.ContainerControl);
            if (this.ownerForm != null)
                this.Font = this.ownerForm.Font;

            this.a(commandBar);

            this.Location = commandBar.FloatingLocation;

            // The bar sits at the origin of the window's client area; the window itself carries
            // the floating position.
            commandBar.Location = Point.Empty;

            this.InitializeBorder();
            this.Text = commandBar.Text;
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.Selectable, true);

            // Needs the bar to be set first, because c() returns it; Dispose pairs this with
            // y().b(this).
            this.c().CommandManager.y().a(this);
            this.Owner = this.ownerForm;

            if (this.c().CommandManager.ContainerControl != null)
                this.c().CommandManager.ContainerControl.VisibleChanged += new EventHandler(this.OnContainerVisibleChanged);

            if (this.ownerForm != null)
            {
                this.ownerForm.Activated += new EventHandler(this.OnOwnerActivated);
                this.ownerForm.Deactivate += new EventHandler(this.OnOwnerDeactivate);
            }
        }

        /// <summary>
        /// Keeps the floating window's visibility equal to the container control's, and does
        /// nothing after disposal or once the bar is gone.
        /// </summary>
        private void OnContainerVisibleChanged(object sender, EventArgs e)
        {
            if (!this.IsDisposed && this.b() != null && this.b().ContainerControl != null)
                this.Visible = this.b().ContainerControl.Visible;
        }

        private void OnOwnerActivated(object sender, EventArgs e)
        {
            if (!this.IsDisposed)
                this.Visible = true;
        }

        /// <summary>
        /// Hides the window when the owner loses activation to no other form of this application,
        /// unless the manager's aex flag is set.
        /// </summary>
        private void OnOwnerDeactivate(object sender, EventArgs e)
        {
            // Form.ActiveForm needs window permission under code access security; the assert
            // grants it for this read only, and the finally block always reverts it.
            UIPermission uIPermission = new UIPermission(UIPermissionWindow.AllWindows);
            uIPermission.Assert();
            try
            {
                if (!this.IsDisposed && Form.ActiveForm == null && !this.IsCustomizing())
                    this.Visible = false;
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        #region Destructors Methods

        protected override void Dispose(bool disposing)
        {
			// The flag is set before the bar is removed, so a second call made while removing the
			// bar, or a later one, returns at once.
			if (this.aiu)
                return;

            if (this.ownerForm != null)
            {
                // Removing a freshly made delegate still unsubscribes, since delegates with the
                // same target and method compare equal.
                this.ownerForm.Activated -= new EventHandler(this.OnOwnerActivated);
                this.ownerForm.Deactivate -= new EventHandler(this.OnOwnerDeactivate);
            }

            if (this.b() != null && this.b().ContainerControl != null)
                this.b().ContainerControl.VisibleChanged -= new EventHandler(this.OnContainerVisibleChanged);

            this.aiu = true;

            if (this.hostedBar != null)
                try
                {
                    // The bar leaves the Controls collection before base.Dispose, so it is not
                    // disposed along with the window's child controls. Failures while detaching it
                    // are swallowed so that disposal always completes.
                    if (this.Controls.Contains(this.hostedBar))
                        this.Controls.Remove(this.hostedBar);
                    this.hostedBar.CommandManager.y().b(this);
                }
                catch { }

            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        #endregion

        private void InitializeBorder()
        {
            this.FormBorderStyle = FormBorderStyle.None;
        }

        public UICommandManager b()
        {
            if (this.hostedBar != null)
                return this.hostedBar.CommandManager;
            return null;
        }

        public UICommandBar c()
        {
            return this.hostedBar;
        }

        /// <summary>
        /// Adds the new bar as a child unless it already is one. Setting the same bar again does
        /// nothing, and setting null disposes the whole window.
        /// </summary>
        public void a(UICommandBar value)
        {
            if (this.hostedBar != value)
            {
                if (value == null)
                    this.Dispose();
                this.hostedBar = value;
                if (this.hostedBar != null)
                {
                    if (!base.Controls.Contains(this.hostedBar))
                        this.Controls.Add(this.hostedBar);
                }
            }
        }

        public string d()
        {
            return this.key;
        }

        public void a(string value)
        {
            this.key = value;
        }

        #region Z Order

        /// <summary>
        /// These values match the Win32 SWP_NOSIZE, SWP_NOMOVE and SWP_NOACTIVATE flags passed to
        /// BRARORA.a.
        /// </summary>
        private enum SWP
        {
            NOSIZE = 1,
            NOMOVE = 2,
            NOACTIVATE = 16
        }

        private enum SW
        {
            /// <summary>
            /// Matches the Win32 SW_SHOWNOACTIVATE show command passed to BRARORA.cst.
            /// </summary>
            SHOWNOACTIVATE = 4
        }

        /// <summary>
        /// Moves the window to the given location without resizing or activating it, then shows it
        /// without activation. It falls back to Show() if that call returns nonzero or the window
        /// is still hidden. After that it re-applies the same z-order call to the first bar's open
        /// G() popup and its whole ChildMenu chain, so those menus end up above this window.
        /// </summary>
        internal void a(Point location)
        {
            UICommandManager commandManager = this.c().CommandManager;
            
            BRARORA.a(this.Handle, new IntPtr(0), location.X, location.Y, 0, 0, (uint)(SWP.NOSIZE | SWP.NOACTIVATE));

            int result = BRARORA.cst(this.Handle, (int)SW.SHOWNOACTIVATE);

            if (result != 0 || !this.Visible)
                this.Show();

            PopupMenuControl commandBarPopup;

            foreach (UICommandBar bar in commandManager.CommandBars)
            {
                if (bar.G() != null)
                {
                    commandBarPopup = bar.G();
                    BRARORA.a(commandBarPopup.Handle, new IntPtr(0), 0, 0, 0, 0, (uint)(SWP.NOACTIVATE | SWP.NOMOVE | SWP.NOSIZE));

                    while (commandBarPopup.ChildMenu != null)
                    {
                        commandBarPopup = commandBarPopup.ChildMenu;
                        BRARORA.a(commandBarPopup.Handle, new IntPtr(0), 0, 0, 0, 0, (uint)(SWP.NOACTIVATE | SWP.NOMOVE | SWP.NOSIZE));
                    }
                    // Only the first bar found with an open popup is handled.
                    break;
                }
            }

            this.Bounds = this.Bounds;
        }

        #endregion

        #region Windows Messages

        private enum WS_EX_TOOLWINDOW
        {
            DEFAULT = int.MinValue,
            CLIPSIBLINGS = 67108864,
            CLIPCHILDREN = 33554432,
            TOOLWINDOW = 128,
            NOACTIVATE = 134217728
        }

        private enum WM
        {
            ACTIVATE = 6,
            ACTIVATEAPP = 28,
            SETCURSOR = 32,
            MOUSEACTIVATE = 33
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                // int.MinValue is 0x80000000, the WS_POPUP style bit; it replaces the inherited
                // style rather than being added to it.
                createParams.Style = (int)WS_EX_TOOLWINDOW.DEFAULT;
                createParams.Style |= (int)(WS_EX_TOOLWINDOW.CLIPSIBLINGS | WS_EX_TOOLWINDOW.CLIPCHILDREN);
                // The tool-window extended style keeps the window off the taskbar.
                createParams.ExStyle += (int)WS_EX_TOOLWINDOW.TOOLWINDOW;

                // The no-activate style is skipped only on NT major version 4 and below. For
                // example, Major 6 adds it, Major 4 does not, and non-NT platforms always add it.
                if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                    createParams.ExStyle += (int)WS_EX_TOOLWINDOW.NOACTIVATE;
                else if (Environment.OSVersion.Version.Major > 4)
                    createParams.ExStyle += (int)WS_EX_TOOLWINDOW.NOACTIVATE;

                return createParams;
            }
        }
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case (int)WM.MOUSEACTIVATE:
                    // MA_NOACTIVATE lets clicks through without making this window active, so
                    // focus stays on the owner form.
                    m.Result = (IntPtr)(3/*MA_NOACTIVATE*/);
                    return;

                case (int)WM.ACTIVATE:
                    // Activation messages never reach the base Form, so its activation handling
                    // does not run for this window.
                    return;
                    
                case (int) WM.SETCURSOR:
                    // When the owner is shown modally, and this window is enabled but reports that
                    // it cannot take focus, Enabled is cycled off and on before the default cursor
                    // handling.
                    if (this.e() != null && this.e().Modal && this.Enabled && !this.CanFocus)
                    {
                        this.Enabled = false;
                        this.Enabled = true;
                    }
                    base.WndProc(ref m);
                    return;
                case (int)WM.ACTIVATEAPP:
                    UIPermission uIPermission = new UIPermission(UIPermissionWindow.AllWindows);
                    uIPermission.Assert();

                    try
                    {
                        // Same rule as OnOwnerDeactivate: when the application loses activation
                        // the window hides unless the aex flag is set, and otherwise it is shown.
                        if (Form.ActiveForm == null && !this.IsCustomizing())
                            this.Visible = false;
                        else
                            this.Visible = true;
                    }
                    finally
                    {
                        CodeAccessPermission.RevertAssert();
                    }

                    if (this.Visible)
                    {
                        // When visible, the window is passed to BRARORA.csp and then re-placed
                        // through a(Point) at its current location, which also re-raises any open
                        // popups above it.
                        BRARORA.csp(this.Handle);
                        a(this.Location);
                    }
                    
                    base.WndProc(ref m);
                    return;
                default:
                    base.WndProc(ref m);
                    return;
            }
        }

        #endregion

        public Form e()
        {
            return this.ownerForm;
        }

        #region Mouse Messages

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // The close action runs only when the press began on the close button and the release
            // is still inside it; dragging off cancels it.
            if (this.pressedItem != null && this.pressedItem.Bounds.Contains(e.X, e.Y) && this.pressedItem == this.closeButton)
                this.c().d(true);

            // The pressed item, the drag anchor and any drag object are always cleared on release,
            // whatever button was used.
            this.b((ControlItem)null);
            this.aja = Point.Empty;
            if (this.aiz != null)
            {
                this.aiz.a();
                this.aiz = null;
            }
        }

        private bool IsCustomizing()
        {
            return this.b() != null && this.b().aex;
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            if (this.aiq != null)
            {
                Point point = base.PointToClient(Cursor.Position);
                // A double-click inside the caption zone but not on a button calls W() on the
                // hosted bar.
                if (this.aiq.Bounds.Contains(point))
                {
                    ControlItem commandBarItem = this.GetItemAt(point.X, point.Y);
                    if (commandBarItem == null)
                        this.c().W();
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (e.Button == MouseButtons.Left)
            {
                // Re-asserts the window's z-order at its current position without resizing or
                // activating it.
                BRARORA.a(this.Handle, new IntPtr(0), this.Location.X, this.Location.Y, 0, 0, (uint)(SWP.NOSIZE | SWP.NOACTIVATE));

                ControlItem commandBarItem = null;
               
                // While the aex flag is set the buttons are not hit-tested, so every press falls
                // through to drag or resize handling.
                if (!this.IsCustomizing())
                    commandBarItem = this.GetItemAt(e.X, e.Y);

                if (commandBarItem != null)
                {
                    this.b(commandBarItem);
                    if (commandBarItem == this.menuButton)
                    {
                        // The options button's top-left corner is converted to screen coordinates
                        // and passed to the bar as the popup anchor.
                        Point point = base.PointToScreen(this.menuButton.Bounds.Location);
                        this.c().a(this.menuButton, point);
                    }
                }
                else
                {
                    this.c().CommandManager.a((ICommandDropTarget)null);
                    // The caption check runs first and the edge checks after it, so an edge wins
                    // near the caption. For example, a press at x = 2 inside the caption yields
                    // ResizeMode.Left. A press in the interior, away from the caption and edges,
                    // leaves aja empty and starts nothing.
                    if (this.aiq.Bounds.Contains(e.X, e.Y))
                    {
                        this.aja = Cursor.Position;
                        this.aiy = ResizeMode.Floating;
                    }
                    if (e.X <= (this.ClientRectangle.X + 3))
                    {
                        this.aja = Cursor.Position;
                        this.aiy = ResizeMode.Left;
                    }

                    else if (e.X >= (this.ClientRectangle.Right - 3))
                    {
                        this.aja = Cursor.Position;
                        this.aiy = ResizeMode.Right;
                    }
                    else if (e.Y <= (this.ClientRectangle.Top + 3))
                    {
                        this.aja = Cursor.Position;
                        this.aiy = ResizeMode.Top;
                    }
                    else if (e.Y >= (this.ClientRectangle.Bottom - 3))
                    {
                        this.aja = Cursor.Position;
                        this.aiy = ResizeMode.Bottom;
                    }
                }
            }
            else if (e.Button == MouseButtons.Right && !this.IsCustomizing())
            {
                // Right-clicks open the manager's quick-customize menu only when
                // ShowQuickCustomizeMenu allows it and the aex flag is clear.
                if (this.c().CommandManager.ShowQuickCustomizeMenu)
                    this.c().CommandManager.b(this);
            }
        }

        internal ControlItem g()
        {
            return this.hotItem;
        }

        /// <summary>
        /// Swaps the hot item, calling c(false) on the old one and c(true) on the new one. Passing
        /// the current item, or null twice, does nothing.
        /// </summary>
        internal void a(ControlItem item)
        {
            if (this.hotItem != item)
            {
                if (this.hotItem != null)
                    this.hotItem.c(false);
                this.hotItem = item;
                if (this.hotItem != null)
                    this.hotItem.c(true);
            }
        }

        internal ControlItem h()
        {
            return this.pressedItem;
        }

        /// <summary>
        /// Swaps the pressed item through d(false) and d(true). Releasing a pressed item also
        /// destroys any popup shadow made in PaintPopupConnection.
        /// </summary>
        internal void b(ControlItem item)
        {
            if (this.pressedItem != item)
            {
                if (this.pressedItem != null)
                {
                    this.pressedItem.d(false);
                    if (this.popupShadow != null)
                    {
                        this.popupShadow.DestroyHandle();
                        this.popupShadow = null;
                    }
                }

                this.pressedItem = item;

                if (this.pressedItem != null)
                {
                    this.pressedItem.d(true);
                }
            }
        }

        /// <summary>
        /// The close button is tested first, so it wins if the two rectangles overlap. It returns
        /// null anywhere else, including when a button does not exist.
        /// </summary>
        private ControlItem GetItemAt(int x, int y)
        {
            if (this.closeButton != null && this.closeButton.Bounds.Contains(x, y))
                return this.closeButton;
            if (this.menuButton != null && this.menuButton.Bounds.Contains(x, y))
                return this.menuButton;

            return null;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this.a((ControlItem)null);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // During a press the drag object is built on the first move with the bar, the mode,
            // and the anchor in both screen and client coordinates, then fed every later cursor
            // position. Without a press, moves only update the hot item.
            if (!this.aja.IsEmpty)
            {
                if (this.aiz == null)
                    this.aiz = new JNSU(this.hostedBar, this.aiy, this.aja, this.PointToClient(this.aja));
                
                this.aiz.b(Cursor.Position);
            }
            else
            {
                if (!this.IsCustomizing())
                {
                    ControlItem commandBarItem = this.GetItemAt(e.X, e.Y);
                    this.a(commandBarItem);
                }
            }
        }

        #endregion

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (this.hostedBar != null)
            {
                // The bar's floating size is the window size less 3 pixels of border on each side.
                // For example, a 200×100 window stores 194×94.
                Size size = base.Size;
                size.Height -= 6;
                size.Width -= 6;
                this.hostedBar.FloatingSize = size;
            }
            this.i();
        }

        /// <summary>
        /// Calls N() on the bar, marks layout as pending and invalidates the window together with
        /// its children, so the next paint lays out again.
        /// </summary>
        internal void i()
        {
            if (this.hostedBar != null)
                this.hostedBar.N();
            layoutPending = true;
            base.Invalidate(true);
        }

        public override Cursor Cursor
        {
            get
            {
                // Resize cursors are offered only when no mouse button is down, a bar is hosted
                // and its abk flag is clear. Over a hot button the default cursor wins, and within
                // 3 pixels of an edge a sizing cursor is returned.
                if (Control.MouseButtons == MouseButtons.None)
                    if (this.c() != null && !this.hostedBar.abk)
                {
                    Point point = base.PointToClient(Cursor.Position);
                    
                    if (this.g() != null)
                        return base.Cursor;

                    if (point.X <= (this.ClientRectangle.X + 3))
                        return Cursors.SizeWE;

                    if (point.X >= this.ClientRectangle.Right - 3)
                        return Cursors.SizeWE;

                    if (point.Y <= (this.ClientRectangle.Top + 3))
                        return Cursors.SizeNS;

                    if (point.Y >= this.ClientRectangle.Bottom - 3)
                        return Cursors.SizeNS;
                }
                return base.Cursor;
            }
            set
            {
                base.Cursor = value;
            }
        }

        #region Paint

        /// <summary>
        /// Draws the caption through JNSCX when the bar's r() is true and the style is not
        /// Office2003. The caption rectangle is grown by 3 on each side and then trimmed by 3 in
        /// height. For example, 10,3,100×18 becomes 7,0,106×21.
        /// </summary>
        private void PaintManagedCaption(Graphics g)
        {
            Rectangle captionBounds = this.aiq.Bounds;
            captionBounds.Inflate(3, 3);
            captionBounds.Height -= 3;
            JNSCX.a(g, base.ClientRectangle, captionBounds, this.closeButton);

            if (this.menuButton != null)
            {
                // The arrow is drawn 2 pixels narrower than the button. A pressed button gets an
                // outline open at the bottom, and a hot one gets an inset frame.
                this.PaintArrow(g, this.menuButton.Bounds.Width - 2, SystemColors.ActiveCaptionText);
                if (this.menuButton.d())
                {
                    Rectangle pressedBounds = this.menuButton.Bounds;
                    pressedBounds.Inflate(-2, 0);
                    pressedBounds.Y += 2;
                    pressedBounds.Height -= 2;
                    g.DrawLine(SystemPens.ActiveCaptionText, pressedBounds.X, pressedBounds.Y, pressedBounds.X, pressedBounds.Bottom - 1);
                    g.DrawLine(SystemPens.ActiveCaptionText, pressedBounds.X, pressedBounds.Y, pressedBounds.Right - 1, pressedBounds.Y);
                    g.DrawLine(SystemPens.ActiveCaptionText, pressedBounds.Right - 1, pressedBounds.Y, pressedBounds.Right - 1, pressedBounds.Bottom - 1);
                }
                else if (this.menuButton.c())
                {
                    Rectangle hotBounds = this.menuButton.Bounds;
                    hotBounds.Inflate(-2, -2);
                    DrawingHelper.a(g, SystemPens.ActiveCaptionText, hotBounds);
                }
            }

            StringFormat stringFormat = new StringFormat();
            stringFormat.FormatFlags |= StringFormatFlags.NoWrap;
            stringFormat.LineAlignment = StringAlignment.Center;

            Rectangle textBounds = this.aiq.boj;
            // Caption text stops at the left edge of the options button, or of the close button
            // when there is no options button.
            if (this.menuButton != null)
                textBounds.Width = this.menuButton.Bounds.Left;
            else if (this.closeButton != null)
                textBounds.Width = this.closeButton.Bounds.Left;

            g.DrawString(this.c().Text, this.c().Font, SystemBrushes.ActiveCaptionText, textBounds, stringFormat);
            stringFormat.Dispose();

            JNSCX renderer = new JNSCX(global::b.a("ᒻᓎᓋᓊᓛ"), false);
            Rectangle clientBounds = base.ClientRectangle;
            // The body below the caption, inset by 3 on every side, is painted by a separate
            // renderer that is released through ctc() afterwards.
            clientBounds.Y += this.aiq.Bounds.Height;
            clientBounds.Height -= this.aiq.Bounds.Height;
            clientBounds.Inflate(-3, -3);
            renderer.a(g, clientBounds, clientBounds, true, DockStyle.Top);
            renderer.ctc();
            renderer = null;
        }

        private void PaintCaption(Graphics g, UIFormatStyle formatStyle, Color backColor)
        {
            StringFormat stringFormat = new StringFormat();
            stringFormat.FormatFlags |= StringFormatFlags.NoWrap;
            stringFormat.LineAlignment = StringAlignment.Center;

            Brush brush = new SolidBrush(backColor);
            g.FillRectangle(brush, this.aiq.Bounds);
            brush.Dispose();
            brush = null;

            // The caption text is drawn only when the style yields a brush from a(); the band
            // itself is always filled.
            if (formatStyle.a() != null)
                g.DrawString(this.c().Text, formatStyle.ctx(this.c().Font), formatStyle.a(), this.aiq.boj, stringFormat);

            stringFormat.Dispose();
            stringFormat = null;
        }

        private void PaintCloseButton(Graphics g, UIStateStyles styles)
        {
            // In the bar's own states the button counts as hot if either flag is set, and as
            // pressed only if both are.
            bool hot = this.closeButton.c() || this.closeButton.d();
            bool pressed = this.closeButton.c() && this.closeButton.d();

            UIFormatStyle uIFormatStyle = null;
            Rectangle rectangle;
            Brush brush;
            // The Standard style always draws the button as hot, on a copy of the format style
            // with system control colors; the other styles take their colors from the bar's
            // a(...).
            if (this.hostedBar.w() == VisualStyle.Standard)
            {
                rectangle = this.closeButton.Bounds;
                hot = true;
                uIFormatStyle = new UIFormatStyle(styles.FormatStyle);
                uIFormatStyle.BackColor = SystemColors.Control;
                uIFormatStyle.ForeColor = SystemColors.WindowText;
                brush = uIFormatStyle.a(rectangle);
                if (brush != null)
                    g.FillRectangle(brush, rectangle);
            }
            else
                uIFormatStyle = this.hostedBar.a(styles, hot, pressed, true, false);

            Image image = DrawingHelper.a(global::b.a("ᒬᓕᓘᓜᓎᒗᓋᓖᓙ"));
            DrawingHelper.a(g, this.closeButton, image, this.c().w(), uIFormatStyle, hot, this.closeButton.d());

            // Every UIFormatStyle made or copied here is released through DisposeInternal() once drawing is
            // done.
            uIFormatStyle.DisposeInternal();
        }

        private void PaintMenuButton(Graphics g, UIStateStyles styles)
        {
            bool hot = this.menuButton.c();
            bool pressed = this.menuButton.d();
            // In the Standard style, or while pressed, the button is drawn flat. A pressed button
            // in the other styles gets a plain control-colored background instead.
            if (this.c().w() == VisualStyle.Standard || pressed)
            {
                hot = false;
                pressed = false;
            }

            UIFormatStyle uIFormatStyle = this.hostedBar.a(styles, hot, pressed, true, false);
            if (this.menuButton.d() && this.c().w() != VisualStyle.Standard)
                g.FillRectangle(SystemBrushes.Control, this.menuButton.Bounds);

            DrawingHelper.a(g, (ControlItem)this.menuButton, (Image)null, this.c().w(), uIFormatStyle, hot, pressed);
            this.PaintArrow(g, this.menuButton.Bounds.Width, uIFormatStyle.ForeColor);

            uIFormatStyle.DisposeInternal();
        }

        /// <summary>
        /// Draws a downward triangle of horizontal lines centred in the options button. The top
        /// line is (width+1)/2, made odd, and each row below is 2 pixels shorter, 1 pixel further
        /// right and 1 lower. The 1-pixel tip is drawn as a 2-pixel vertical stroke. Width 14 gives
        /// rows 7, 5, 3, 1 over a height of 4; width 12 gives 6, lowered to 5, then 3 and 1.
        /// </summary>
        private void PaintArrow(Graphics g, int width, Color color)
        {
            int lineLength = (width + 1) / 2;
            if (lineLength % 2 == 0)
                lineLength--;

            int height = lineLength / 2 + 1;
            Rectangle bounds = this.menuButton.Bounds;
            Pen pen = new Pen(color);
            int y = bounds.Top + (bounds.Height - height) / 2;
            int x = bounds.Left + (bounds.Width - lineLength) / 2;
            while (lineLength >= 0)
            {
                if (lineLength == 1)
                    g.DrawLine(pen, x, y - 1, x, y);
                else
                    g.DrawLine(pen, x, y, x + lineLength - 1, y);
                x++;
                lineLength -= 2;
                y++;
            }
            pen.Dispose();
            pen = null;
        }

        #region Paint Method

        protected override void OnPaint(PaintEventArgs e)
        {
            VisualStyle visualStyle = this.hostedBar.w();

            if (layoutPending)
                this.b(e.Graphics);

            UIStateStyles uIStyles = this.hostedBar.O();

            Color color1 = System.Drawing.SystemColors.ControlDark;
            Color color2 = color1;

            // The bar's shared format style is forced to bold white text here and released through
            // DisposeInternal() at the end.
            uIStyles.FormatStyle.FontBold = TriState.True;
            uIStyles.FormatStyle.ForeColor = Color.White;

            // Office2003 sets the border color from JNSCX when r() is true, and otherwise from a
            // blend of the two dark control colors. Any other style with r() true draws the
            // managed caption and returns, skipping borders, caption and buttons below.
            if (visualStyle == VisualStyle.Office2003)
            {
                if (this.hostedBar.r())
                {
                    JNSCX renderer = new JNSCX(global::b.a("ᒻᓎᓋᓊᓛ"), true);
                    renderer.a(e.Graphics, base.ClientRectangle, base.ClientRectangle, true, DockStyle.Top);

                    color1 = JNSCX.c();
                    color2 = color1;
                    renderer.ctc();
                    renderer = null;
                }
                else
                {
                    color1 = DrawingHelper.a(System.Drawing.SystemColors.ControlDark, System.Drawing.SystemColors.ControlDarkDark, 0.85f);
                }
            }
            else
            {
                if (this.hostedBar.r())
                {
                    this.PaintManagedCaption(e.Graphics);
                    return;
                }
            }

            if (visualStyle != VisualStyle.Standard)
            {
                Pen pen = new Pen(color1);
                Rectangle rectangle = base.ClientRectangle;
                // Each DrawingHelper.a call draws one frame and returns the rectangle inside it, so two
                // calls give a 2-pixel border. The short diagonals then fill in its corners.
                rectangle = DrawingHelper.a(e.Graphics, pen, rectangle);
                rectangle = DrawingHelper.a(e.Graphics, pen, rectangle);
                if (this.c().w() != VisualStyle.Standard)
                {
                    e.Graphics.DrawLine(pen, rectangle.Left, rectangle.Top, rectangle.Left + 1, rectangle.Top + 1);
                    e.Graphics.DrawLine(pen, rectangle.Left, rectangle.Bottom - 1, rectangle.Left + 1, rectangle.Bottom);
                    e.Graphics.DrawLine(pen, rectangle.Right - 1, rectangle.Top, rectangle.Right, rectangle.Top + 1);
                    e.Graphics.DrawLine(pen, rectangle.Right - 1, rectangle.Bottom - 1, rectangle.Right, rectangle.Bottom);
                }
            }
            else
            {
                color2 = System.Drawing.SystemColors.Highlight;
                uIStyles.FormatStyle.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
                DrawingHelper.a(e.Graphics, System.Drawing.SystemColors.Control, System.Drawing.SystemColors.ControlDark, base.ClientRectangle, BorderStyle.Raised);
            }

            this.PaintCaption(e.Graphics, uIStyles.FormatStyle, color2);
            if (this.closeButton != null)
                this.PaintCloseButton(e.Graphics, uIStyles);
            if (this.menuButton != null)
                this.PaintMenuButton(e.Graphics, uIStyles);

            // For OfficeXP, when the options button is pressed and r() is false, its outline is
            // joined to the open popup.
            if (!this.c().r() && this.pressedItem != null && this.c().w() == VisualStyle.OfficeXP && this.pressedItem == this.menuButton)
            {
                UIStateStyles stateStyle = uIStyles.a(this.menuButton.Command.O());
                UIFormatStyle cFormatStyle = this.c().a(stateStyle, false, false, true, false);

                this.PaintPopupConnection(e.Graphics, this.pressedItem.Bounds, cFormatStyle);

                cFormatStyle.DisposeInternal();
            }
            
            uIStyles.FormatStyle.DisposeInternal();
        }

        /// <summary>
        /// Outlines the pressed button in a darker shade of the popup back color, falling back to
        /// Control when that color is empty. When byv is set, one side is left open: the top when
        /// byh is true, the left otherwise. Otherwise all four sides are drawn, with the far edge 1
        /// pixel further out. It then moves a shadow window to the button's screen bounds, grown by
        /// 4 in each direction.
        /// </summary>
        private void PaintPopupConnection(Graphics g, Rectangle bounds, UIFormatStyle formatStyle)
        {
            PopupMenuControl commandBarPopup = this.c().G();
            if (commandBarPopup != null)
            {
                Color backColor = formatStyle.BackColor;
                if (backColor.IsEmpty)
                    backColor = System.Drawing.SystemColors.Control;

                Pen pen = new Pen(ControlPaint.Dark(backColor, 0.4f));

                if (commandBarPopup.byh)
                    if (!commandBarPopup.byv)
                    {
                        g.DrawLine(pen, bounds.X, bounds.Y, bounds.Right - 1, bounds.Y);
                        g.DrawLine(pen, bounds.X, bounds.Y, bounds.X, bounds.Bottom - 1);
                        g.DrawLine(pen, bounds.Right - 1, bounds.Y, bounds.Right - 1, bounds.Bottom - 1);
                        g.DrawLine(pen, bounds.X, bounds.Bottom, bounds.Right - 1, bounds.Bottom);
                    }
                    else
                    {
                        g.DrawLine(pen, bounds.X, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
                        g.DrawLine(pen, bounds.X, bounds.Y, bounds.X, bounds.Bottom - 1);
                        g.DrawLine(pen, bounds.Right - 1, bounds.Y, bounds.Right - 1, bounds.Bottom - 1);
                    }
                else
                    if (!commandBarPopup.byv)
                    {
                        g.DrawLine(pen, bounds.X, bounds.Y, bounds.X, bounds.Bottom - 1);
                        g.DrawLine(pen, bounds.X, bounds.Y, bounds.Right - 1, bounds.Y);
                        g.DrawLine(pen, bounds.X, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
                        g.DrawLine(pen, bounds.Right, bounds.Y, bounds.Right, bounds.Bottom - 1);
                    }
                    else
                    {
                        g.DrawLine(pen, bounds.Right - 1, bounds.Y, bounds.Right - 1, bounds.Bottom - 1);
                        g.DrawLine(pen, bounds.X, bounds.Y, bounds.Right - 1, bounds.Y);
                        g.DrawLine(pen, bounds.X, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
                    }

                bounds.Location = base.PointToScreen(bounds.Location);
                bounds.Width += 4;
                bounds.Height += 4;

                // The shadow is created only while none exists and layered windows are there (ThemeSupport.c); after that
                // it is only repositioned.
                if (this.popupShadow == null && Janus.Windows.UI.Internal.ThemeSupport.c())
                {
                    this.popupShadow = new MenuShadowWindow();
                    this.popupShadow.cbc = commandBarPopup.byv;
                    this.popupShadow.a(bounds, this.c().r(), this.c().w());
                }
                else if (this.popupShadow != null)
                    this.popupShadow.a(bounds);

                pen.Dispose();
                pen = null;

            }
        }

        #endregion

        #endregion
    }
}
