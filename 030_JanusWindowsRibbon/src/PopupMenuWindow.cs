/*
 * Shows a borderless, topmost popup menu and, while it is open, runs its own message loop that
 * filters mouse and keyboard input. The constructor registers the window as its host's ChildMenu.
 * ShowMenuInternal then builds and measures items in ComputeMenuBounds, places the window with
 * GetPosition and lays the items out in ComputeLayout. It then blocks in DoPopMenu until
 * exitPreFilterMessageLoop is set, after which ClosePopup runs unless the window was disposed.
 * Open menus form a chain through parentMenu and childMenu, and closing, hit tests and settings
 * walk that chain. At design time the same window handles selection, drag reordering and in-place
 * renaming of commands.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using Janus.Windows.Common;

namespace Janus.Windows.Ribbon
{
    internal class PopupMenuWindow : Form, ICommandHost, ICommandLayout
    {
        /// <summary>
        /// Window styles applied in CreateParams outside design mode. Together they make a
        /// top-level popup that clips children and siblings, stays topmost, is a tool window and,
        /// where supported, is not activated.
        /// </summary>
        private const int WS_POPUP = unchecked((int)0x80000000);
        private const int WS_CLIPSIBLINGS = 0x04000000;
        private const int WS_CLIPCHILDREN = 0x02000000;
        private const int WS_EX_TOPMOST = 0x00000008;
        private const int WS_EX_TOOLWINDOW = 0x00000080;
        private const int WS_EX_NOACTIVATE = 0x08000000;

        /// <summary>
        /// Message identifiers examined by DoPopMenu and WndProc. The non-client button messages
        /// are grouped with the client ones there, so a press or release over any window's border
        /// or caption goes through the same OnWMMouseDown and OnWMMouseUp paths as one over its
        /// client area.
        /// </summary>
        private const int WM_ACTIVATEAPP = 0x001C;
        private const int WM_MOUSEACTIVATE = 0x0021;
        private const int WM_NCLBUTTONDOWN = 0x00A1;
        private const int WM_NCLBUTTONUP = 0x00A2;
        private const int WM_NCLBUTTONDBLCLK = 0x00A3;
        private const int WM_NCRBUTTONDOWN = 0x00A4;
        private const int WM_NCRBUTTONUP = 0x00A5;
        private const int WM_NCRBUTTONDBLCLK = 0x00A6;
        private const int WM_NCMBUTTONDOWN = 0x00A7;
        private const int WM_NCMBUTTONUP = 0x00A8;
        private const int WM_NCMBUTTONDBLCLK = 0x00A9;
        private const int WM_NCXBUTTONDOWN = 0x00AB;
        private const int WM_NCXBUTTONUP = 0x00AC;
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_KEYUP = 0x0101;
        private const int WM_CHAR = 0x0102;
        private const int WM_SYSKEYDOWN = 0x0104;
        private const int WM_SYSKEYUP = 0x0105;
        private const int WM_MOUSEMOVE = 0x0200;
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_LBUTTONUP = 0x0202;
        private const int WM_LBUTTONDBLCLK = 0x0203;
        private const int WM_RBUTTONDOWN = 0x0204;
        private const int WM_RBUTTONUP = 0x0205;
        private const int WM_RBUTTONDBLCLK = 0x0206;
        private const int WM_MBUTTONDOWN = 0x0207;
        private const int WM_MBUTTONUP = 0x0208;
        private const int WM_MBUTTONDBLCLK = 0x0209;
        private const int WM_MOUSEWHEEL = 0x020A;
        private const int WM_XBUTTONDOWN = 0x020B;
        private const int WM_XBUTTONUP = 0x020C;
        private const int WM_MOUSELEAVE = 0x02A3;

        /// <summary>
        /// Virtual-key codes compared with the wParam of keyboard messages in DoPopMenu. Tab is
        /// handled like Down, and the Alt key ends the menu's message loop.
        /// </summary>
        private const int VK_TAB = 9;
        private const int VK_RETURN = 13;
        private const int VK_MENU = 18;
        private const int VK_ESCAPE = 27;
        private const int VK_LEFT = 37;
        private const int VK_UP = 38;
        private const int VK_RIGHT = 39;
        private const int VK_DOWN = 40;

        /// <summary>
        /// MA_NOACTIVATE is returned for WM_MOUSEACTIVATE and SW_SHOWNOACTIVATE is used for the
        /// first show. This way the form that opened the menu keeps activation while the menu is
        /// up.
        /// </summary>
        private const int MA_NOACTIVATE = 3;
        private const int SW_SHOWNOACTIVATE = 4;
        private const uint IDC_ARROW = 32512;
        /// <summary>
        /// Duration in milliseconds passed to AnimateWindow, together with HideAnimationFlags,
        /// whenever a menu is hidden or replaced as a child.
        /// </summary>
        private const uint HideAnimationTime = 200;
        private const uint HideAnimationFlags = 0x00090000;

        /// <summary>
        /// Area available to items. It is the client rectangle narrowed by half the horizontal
        /// margin on each side, shortened by the vertical margin and by any resize bar, and shifted
        /// down by verticalLineSpacing. Keyboard navigation scrolls so that the focused item stays
        /// inside it.
        /// </summary>
        protected Rectangle cliprect;
        /// <summary>
        /// All layout items of the menu in display order. ComputeMenuBounds rebuilds it, and hit
        /// testing, keyboard navigation, key tips and painting use it. It is null before the first
        /// measure and after Dispose, so callers check it.
        /// </summary>
        protected ArrayList flat;
        protected CommandCollection ItemCollection;
        /// <summary>
        /// Screen rectangle of the owner item at the show position. parentRect keeps it as given,
        /// while GetPosition copies it into subMenuBounds and may shift that copy up by
        /// verticalOffset.
        /// </summary>
        protected Rectangle subMenuBounds;
        protected Rectangle parentRect;
        /// <summary>
        /// Deferred-work flags. RecalculateItemPositions and RemeasureItems set them, and OnPaint
        /// performs the matching ComputeLayout or ComputeMenuBounds before drawing, so several
        /// changes in a row cost a single rebuild.
        /// </summary>
        protected bool requiresRecalculate;
        protected bool requiresRemeasure;
        protected CommandBase parentItem;
        internal LayoutItem ownerItem;
        /// <summary>
        /// When set, the next ComputeLayout focuses the first clickable item that is not a
        /// separator and then clears the flag; a gallery qualifies only if it can select its first
        /// entry. Keyboard-opened submenus and the wrap-around in SelectNext rely on it.
        /// </summary>
        internal bool selectFirstAvailable;
        /// <summary>
        /// positionBelow opens the menu under its owner as a drop-down, while false opens it beside
        /// the owner as a submenu. positionFlipped records that GetPosition placed it above or to
        /// the left instead for lack of room.
        /// </summary>
        internal bool positionBelow;
        internal bool positionFlipped;
        internal bool isRightToLeft;
        /// <summary>
        /// Height free on the chosen side of the owner within the screen working area. GetPosition
        /// computes it, and ComputeMenuBounds caps the menu height to it.
        /// </summary>
        protected int mostHeightFreeSpace;
        /// <summary>
        /// Exit flag for the DoPopMenu loop. The Alt key, a release elsewhere that closes the menu,
        /// an activated MDI window and Dispose are among the things that set it. Once DoPopMenu
        /// returns, ShowMenuInternal closes the chain with ClosePopup.
        /// </summary>
        private bool exitPreFilterMessageLoop;
        /// <summary>
        /// Set when a mouse button is already down as the menu appears. The release of the click
        /// that opened the menu is then swallowed instead of closing it. A new button press clears
        /// the flag.
        /// </summary>
        private bool ignoreNextMouseUp;
        protected LayoutItem focusItem;
        private LayoutItem designHotItem;
        private PopupMenuWindow childMenu;
        internal ICommandHost parentMenu;
        /// <summary>
        /// Hover timers. One opens the focused item's submenu after 400 ms; the other closes an
        /// open submenu once focus has moved to a different item and the cursor is not over the
        /// submenu.
        /// </summary>
        private Timer openSubMenuTimer;
        private Timer closeSubMenuTimer;
        /// <summary>
        /// Number of non-gallery rows shown before the menu scrolls; zero or less means no limit.
        /// The value comes from a root context menu and is overridden by a DropDownCommand parent.
        /// </summary>
        protected int maxItemRows;
        /// <summary>
        /// Resize areas set by ComputeLayout. messageRect is the whole bar along the bottom edge,
        /// and dragRect is the part that starts a resize and shows a sizing cursor. Both are empty
        /// when resizing is off.
        /// </summary>
        private Rectangle dragRect;
        private Rectangle messageRect;
        /// <summary>
        /// True while a resize drag is in progress, from the first move beyond the drag size until
        /// EndResize. Mouse releases outside the menu chain are swallowed during that time.
        /// </summary>
        private bool collectMouseMoveLocation;
        /// <summary>
        /// Client point where the last resize step ended. Point.Empty means no resize press is
        /// pending.
        /// </summary>
        private Point resizeMouseDownLocation;
        private DropDownResizeMode dropDownResizeMode;
        /// <summary>
        /// Menu size at the start of a resize, restored when Escape cancels it.
        /// </summary>
        private Size oldSize;
        /// <summary>
        /// Scroll bar currently held down with the mouse. A release on that bar is not passed to
        /// OnWMMouseUp.
        /// </summary>
        private StyledScrollBar pressedScrollBar;
        private StyledScrollBar verticalScrollBar;
        private LayoutItem selectedItem;
        /// <summary>
        /// Pixel offset subtracted from every item's top in ComputeLayout. Changing it through
        /// VerticalScrollPosition schedules a relayout.
        /// </summary>
        internal int currentVerticalScrollPos;
        /// <summary>
        /// Whether the menu shows its own vertical scroll bar, which widens the menu by the system
        /// scroll bar width. Nothing in this class resets it to false.
        /// </summary>
        protected bool ownsVerticalScroll;
        /// <summary>
        /// Set when a resize step hits a minimum size. Further steps are ignored until the pointer
        /// comes back down to the grip's top, so the grip does not drift away from the cursor.
        /// </summary>
        private bool delayToSetSize;
        private PopupMenuType popupType;
        /// <summary>
        /// Sum of the heights of all non-gallery items. It is used as the scroll range, so rows
        /// beyond maxItemRows can still be reached.
        /// </summary>
        protected int currentRowsHeight;
        /// <summary>
        /// Generated commands, one per MDI child window of the host form plus an optional leading
        /// separator. ComputeMenuBounds appends them after the regular commands.
        /// </summary>
        private List<CommandBase> mdiCommands;
        /// <summary>
        /// True after the mouse has been over this window. DoPopMenu raises OnMouseLeave once it
        /// sees the mouse over another window.
        /// </summary>
        internal bool mousePassedInsideMenu;
        public RibbonColors parentMenuColorScheme;
        internal MenuShadowWindow shadow;
        /// <summary>
        /// True when the host is in design mode. The menu then is not a popup window, runs no
        /// message loop of its own, and supports selection, dragging and renaming of commands.
        /// </summary>
        internal bool designInMenu;
        private NewCommandDesignerItem newItemButton;
        /// <summary>
        /// In-place rename state. editingCommand is laid out as editItem, a CommandEditItem with a
        /// text box. newCommand is a command just added, which EndItemEdit disposes when its rename
        /// is canceled.
        /// </summary>
        internal CommandEditItem editItem;
        private LayoutItem designSelectedItem;
        internal CommandBase editingCommand;
        private CommandBase newCommand;
        /// <summary>
        /// Whether the last clicked command was already the designer's primary selection; only then
        /// can a click or a key begin a rename.
        /// </summary>
        private bool isPrimarySelection;
        /// <summary>
        /// Client point of a design-time press on a command. Moving beyond the drag size from it
        /// starts a drag of that command.
        /// </summary>
        private Point dragMouseDownLocation;
        public Size minimumMenuSize;
        /// <summary>
        /// Screen location that replaces the owner position in GetPosition when it is not empty.
        /// </summary>
        public Point globalLocation;
        /// <summary>
        /// When set, the menu takes keyboard focus as it is shown and the flag is then cleared.
        /// Until it is cleared, losing application activation does not close the menu.
        /// </summary>
        internal bool takeFocusOnShow;
        /// <summary>
        /// Width hint passed to gallery items; -1 until a caller sets it.
        /// </summary>
        private int popupWidth;
        /// <summary>
        /// Widest non-gallery item measured by ComputeMenuBounds. A two-way resize cannot make the
        /// menu narrower than this.
        /// </summary>
        protected int menuItemFullTextMaxLength;
        /// <summary>
        /// Cleared by a parent while it hides its child, so the child disappears without its own
        /// hide animation.
        /// </summary>
        private bool animateOnHide;
        protected Ribbon ownerRibbon;
        /// <summary>
        /// Handle of the hosted control currently under the mouse. DoPopMenu sends it WM_MOUSELEAVE
        /// when the cursor leaves every menu.
        /// </summary>
        private IntPtr wheelCatcher;
        /// <summary>
        /// Total horizontal and vertical margins, 4 by 4 from InitializeComponent. ComputeLayout
        /// splits the width half to each side, so a width of 4 leaves 2 pixels on the left and 2 on
        /// the right.
        /// </summary>
        protected Size menuMargins;
        protected int verticalLineSpacing;
        internal Size ownerSize;
        internal CommandSizeStyle defaultSizeStyle;
        protected IList<MenuItemGroup> containers;
        /// <summary>
        /// Extra upward shift applied to the owner rectangle when the menu is flipped above it.
        /// </summary>
        internal int verticalOffset;
        internal JanusSuperTip superTip;
        private ButtonCommand lastToolTipCommand;
        /// <summary>
        /// OnMouseMove sets this just around its own focus change, so tooltips appear for mouse
        /// hover but not for keyboard focus changes.
        /// </summary>
        internal bool showToolTipOnFocus;
        /// <summary>
        /// Set during one pass of DoPopMenu when the peeked message must be removed from the queue
        /// without being dispatched.
        /// </summary>
        private bool eatMessage;
        /// <summary>
        /// Last client mouse position seen in OnMouseMove; repeated moves to the same point are
        /// ignored.
        /// </summary>
        private Point lastMouseMovePosition;
        // The item under the mouse while a control inside the menu holds it.
        private LayoutItem mouseItem;
        private Size imageSize = Size.Empty;
        private int visualStyleRevision;
        private bool noActiveForm;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Key for the DropDown handlers in the form's Events list.
        /// </summary>
        private static readonly object DropDownEvent = new object();

        /// <summary>
        /// Creates a menu for commands under owner and marks the owner item active and dropped
        /// down; Dispose reverses those flags. The parent command decides the row limit and the
        /// resize mode. AllowDropDownResize gives height resizing, and a Gallery that also allows
        /// column resizing gives resizing in both directions. Font, colors, right-to-left layout
        /// and design mode all come from the owner.
        /// </summary>
        public PopupMenuWindow(ICommandHost owner, CommandCollection commands,
                               LayoutItem item, DropDownCommand parentCommand)
        {
            animateOnHide = true;
            InitializeComponent();

            if (item != null)
            {
                item.Active = true;
                if (item is DropDownButtonItem)
                    ((DropDownButtonItem)item).DroppedDown = true;
            }

            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;

            // Set the parent reference
            this.parentMenu = owner;
            // Registering as the owner's ChildMenu follows. When the owner is another
            // PopupMenuWindow, its setter animates out and disposes the previous child and then
            // subscribes to this menu's DropDown event.
            this.Padding = new Padding(2);

            // Set the owner reference
            this.parentMenu.ChildMenu = this;

            // Assign the command collection
            ItemCollection = commands;

            dropDownResizeMode = DropDownResizeMode.None;

            // maxItemRows starts from a context menu at the root of the chain and is overridden by
            // a DropDownCommand parent, so the closest command wins.
            this.parentItem = parentCommand;
            if (RibbonContextMenu != null)
            {
                maxItemRows = RibbonContextMenu.MaxDropDownItems;
            }
            if (parentCommand != null)
            {
                if (parentCommand is DropDownCommand)
                {
                    DropDownCommand ddc = (DropDownCommand)parentCommand;
                    maxItemRows = ddc.MaxDropDownItems;
                    if (ddc.AllowDropDownResize)
                    {
                        dropDownResizeMode = DropDownResizeMode.Height;
                    }
                }
                // A Gallery parent leaves popupType unset, and any other parent command makes a
                // CommandList. With no parent command, a RibbonGroup owner item makes a
                // RibbonGroupCommands popup, whose submenus ShowChildMenu keeps opening below
                // their items.
                if (parentCommand is Gallery)
                {
                    // Default must be both for Galleries
                    if (dropDownResizeMode == DropDownResizeMode.Height &&
                        ((Gallery)parentCommand).AllowResizeColumns)
                    {
                        dropDownResizeMode = DropDownResizeMode.Both;
                    }
                }
                else
                    popupType = PopupMenuType.CommandList;
            }
            else if (item != null && item.Component is RibbonGroup)
                popupType = PopupMenuType.RibbonGroupCommands;

            Font = parentMenu.Font;
            // Tooltips share the ribbon's JanusSuperTip when one exists. Otherwise the menu
            // creates its own, using the menu font.
            if (Ribbon != null)
                superTip = Ribbon.superTip;
            if (superTip == null)
            {
                superTip = new JanusSuperTip();
                superTip.Font = Font;
            }
            popupWidth = -1;

            designInMenu = parentMenu.IsInDesignMode;
            // Set the ColorScheme
            parentMenuColorScheme = parentMenu.ColorScheme;

            isRightToLeft = (parentMenu.RightToLeft == RightToLeft.Yes);

            // Set the reference item
            ownerItem = item;

            verticalOffset = 0;

            positionBelow = true;

            // Set some settings.
            SetStyle(ControlStyles.UserPaint, true);
            // User painting with double buffering and repaint on resize. Selectable is off, so the
            // form itself does not take focus as a control.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.ContainerControl, true);
            SetStyle(ControlStyles.Selectable, false);
        }

        /// <summary>
        /// Gets the root ribbon which own this instance.
        /// </summary>
        internal Ribbon Ribbon
        {
            // Walks up the parentMenu chain until it finds a set ownerRibbon or a Ribbon host.
            // Returns null when the chain ends at another kind of host.
            get
            {
                if (ownerRibbon != null)
                    return ownerRibbon;
                if (parentMenu is PopupMenuWindow)
                    return ((PopupMenuWindow)parentMenu).Ribbon;
                return parentMenu as Ribbon;
            }
        }

        internal RibbonStatusBar RibbonStatusBar
        {
            // Walks the parentMenu chain to the root host and returns it when it is a
            // RibbonStatusBar; otherwise returns null.
            get
            {
                if (parentMenu is PopupMenuWindow)
                    return ((PopupMenuWindow)parentMenu).RibbonStatusBar;
                return parentMenu as RibbonStatusBar;
            }
        }

        internal RibbonContextMenu RibbonContextMenu
        {
            // Walks the parentMenu chain to the root host and returns it when it is a
            // RibbonContextMenu; otherwise returns null.
            get
            {
                if (parentMenu is PopupMenuWindow)
                    return ((PopupMenuWindow)parentMenu).RibbonContextMenu;
                return parentMenu as RibbonContextMenu;
            }
        }

        #region ICommandLayout Members

        bool ICommandLayout.CanAddCommand(CommandType commandType)
        {
            return true;
        }

        void ICommandLayout.AddNewCommand(CommandBase command, bool editItem)
        {
            // New design-time commands go into the command that owns this menu. A root menu of a
            // RibbonContextMenu adds to the context menu instead. When neither applies, the
            // container is null and AddDesignCommand does nothing.
            ICommandContainer parentCommand = DropDownItem as ICommandContainer;
            if (parentCommand == null && parentMenu is RibbonContextMenu)
                parentCommand = parentMenu as ICommandContainer;
            AddDesignCommand(command, parentCommand, editItem);
        }

        Point ICommandLayout.PointToScreen(Point clientPoint)
        {
            return PointToScreen(clientPoint);
        }

        Control ICommandLayout.Control
        {
            get { return this; }
        }

        ImageList ICommandLayout.DesingerImageList
        {
            get
            {
                // Designer images come from the ribbon; menus outside a ribbon have none.
                if (Ribbon != null)
                    return Ribbon.imageList1;
                return null;
            }
        }
        #endregion

        protected override CreateParams CreateParams
        {
            get
            {
                // Outside design mode the window gets no parent, and its base styles are replaced
                // by WS_POPUP with clipping, plus the topmost and tool-window extended styles.
                // WS_EX_NOACTIVATE is added on non-NT platforms and on NT with a major version
                // above 4.
                CreateParams cp = base.CreateParams;
                if (!designInMenu)
                {
                    cp.Parent = IntPtr.Zero;

                    cp.Style = WS_POPUP;
                    cp.Style |= WS_CLIPSIBLINGS;
                    cp.Style |= WS_CLIPCHILDREN;

                    cp.ExStyle += WS_EX_TOPMOST;
                    cp.ExStyle += WS_EX_TOOLWINDOW;
                    if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                        cp.ExStyle += WS_EX_NOACTIVATE;
                    else if (Environment.OSVersion.Version.Major > 4)
                        cp.ExStyle += WS_EX_NOACTIVATE;
                }
                return cp;
            }
        }

        /// <summary>
        /// Gets the command which owns the commands shown in this menu.
        /// </summary>
        internal CommandBase DropDownItem
        {
            get
            {
                return parentItem;
            }
        }

        internal StyledScrollBar PressedScrollBar
        {
            get { return pressedScrollBar; }
            set { pressedScrollBar = value; }
        }

        /// <summary>
        /// Gets or sets the vertical scroll position.
        /// </summary>
        internal int VerticalScrollPosition
        {
            get { return currentVerticalScrollPos; }
            set
            {
                // Only a real change schedules a relayout. The value is not clamped here;
                // ComputeLayout clamps negatives to 0 and pulls the value back when the content
                // ends above the bottom.
                if (currentVerticalScrollPos != value)
                {
                    currentVerticalScrollPos = value;
                    RecalculateItemPositions();
                }
            }
        }

        public override Cursor Cursor
        {
            get
            {
                // Over the resize grip the cursor becomes a vertical sizing arrow in height-only
                // mode and a diagonal one otherwise. The position test is skipped once the window
                // is being disposed.
                if (!IsDisposed && !Disposing)
                {
                    Point clientPoint = PointToClient(Cursor.Position);
                    if (dragRect.Contains(clientPoint))
                    {
                        if (dropDownResizeMode == DropDownResizeMode.Height)
                            return Cursors.SizeNS;
                        else
                            return Cursors.SizeNWSE;
                    }
                }
                return base.Cursor;
            }
            set
            {
                base.Cursor = value;
            }
        }

        // The image size of the menu's items when its owner asks for one other than its own.
        internal Size ImageSize
        {
            get { return imageSize; }
            set { imageSize = value; }
        }

        internal int VisualStyleRevision
        {
            get { return visualStyleRevision; }
            set { visualStyleRevision = value; }
        }

        // The menu was opened while no form of the application was active.
        internal bool NoActiveForm
        {
            get { return noActiveForm; }
            set { noActiveForm = value; }
        }

        public int PopupWidth
        {
            get
            {
                return popupWidth;
            }
            set
            {
                popupWidth = value;
            }
        }

        internal virtual LayoutItem FocusItem
        {
            get { return focusItem; }
            set
            {
                // Clearing focus is refused while the focused item owns the open submenu, so that
                // item keeps its highlight. The old item loses Hot and gets a mouse leave, and
                // moving to another item cancels a pending submenu open. A new item gets a mouse
                // enter but is replaced by null if it cannot take focus. A real focus clears the
                // parent menu's focus and starts a 400 ms close of a submenu owned by another
                // item. It also keeps SelectedItem only for the submenu owner and sets Hot. The
                // tooltip follows the new focus.
                if (focusItem != value)
                {
                    if (focusItem != null)
                    {
                        if (value == null && ChildMenu != null &&
                                focusItem == childMenu.ownerItem) return;
                        focusItem.Hot = false;
                        if (value != null)
                            StopOpenSubMenuTimer();
                        if (focusItem.Command is IMouseEventTarget)
                            ((IMouseEventTarget)focusItem.Command).InvokeMouseLeave();
                    }
                    if (value != null)
                    {
                        if (value.Command is IMouseEventTarget)
                            ((IMouseEventTarget)value.Command).InvokeMouseEnter();
                        if (!value.Focusable)
                            value = null;
                    }

                    focusItem = value;
                    if (focusItem != null)
                    {
                        if (parentMenu is PopupMenuWindow)
                            ((PopupMenuWindow)parentMenu).FocusItem = null;
                        if (ChildMenu != null && value != null)
                        {
                            if (ChildMenu.ownerItem != value)
                                StartCloseSubMenuTimer(400);
                            else
                                StopCloseSubMenuTimer();
                        }
                        if (focusItem != SelectedItem)
                        {
                            if (ChildMenu != null && childMenu.ownerItem == focusItem)
                                SelectedItem = focusItem;
                            else
                                SelectedItem = null;
                        }
                        focusItem.Hot = true;
                    }
                    ShowToolTip(focusItem);

                    Invalidate();
                }
            }
        }

        public LayoutItem SelectedItem
        {
            get { return selectedItem; }
            set
            {
                // Selecting an item stops both hover timers, so a selected item neither opens nor
                // closes submenus on a delay. The old and new items are invalidated for redraw.
                if (selectedItem != value)
                {
                    if (selectedItem != null)
                        selectedItem.Invalidate();
                    selectedItem = value;
                    if (selectedItem != null)
                    {
                        StopOpenSubMenuTimer();
                        StopCloseSubMenuTimer();
                        selectedItem.Invalidate();
                    }
                }
            }
        }

        internal PopupMenuWindow ChildMenu
        {
            get { return childMenu; }
            set
            {
                // Replacing or clearing the child first stops the close timer, then animates the
                // old child out, unhooks its DropDown event and disposes it. Assigning null
                // therefore closes the open submenu and everything below it.
                if (childMenu != value)
                {
                    StopCloseSubMenuTimer();
                    if (childMenu != null)
                    {
                        NativeMethods.AnimateWindow(childMenu.Handle, HideAnimationTime, HideAnimationFlags);
                        childMenu.DropDown -= new CommandEventHandler(OnChildMenuDropDown);
                        childMenu.Dispose();
                    }
                    childMenu = value;
                    if (childMenu != null)
                    {
                        childMenu.DropDown += new CommandEventHandler(OnChildMenuDropDown);
                    }
                }
            }
        }

        /// <summary>
        /// Shows this menu and its child without rebuilding or repositioning and without running
        /// the message loop; HideMenu below does the reverse.
        /// </summary>
        internal void ShowMenu()
        {
            base.Show();
            BringToFront();
            if (ChildMenu != null)
            {
                ChildMenu.Show();
            }
        }

        internal void HideMenu()
        {
            Hide();
            if (ChildMenu != null)
            {
                ChildMenu.Hide();
            }
        }

        /// <summary>
        /// Opens the menu, with its owner at the screen point position. It measures and places the
        /// window, and closes it again when there is nothing to show. Otherwise it shows the window
        /// without activation, adds a shadow, and raises DropDown and DropDownOpened. Outside
        /// design mode it blocks in DoPopMenu until the loop ends and then closes the chain. In
        /// design mode the menu becomes an owned form of the host form and the call returns at
        /// once.
        /// </summary>
        internal void ShowMenuInternal(Point position)
        {
            // allow screenreader to warn user of popup menu
            try
            {
                // Failures of the accessibility notification are ignored, so a screen reader
                // problem cannot stop the menu from opening.
                AccessibilityNotifyClients(AccessibleEvents.SystemMenuPopupStart, 0);
            }
            catch
            {
            }

            if (IsDisposed || Disposing)
                return;
            if (parentItem is MdiListCommand)
                SetMdiListBinding();
            // The owner rectangle takes the owner item's size, or ownerSize when there is no item,
            // at the given screen point. GetPosition places the menu around it.
            if (ownerItem != null)
                parentRect = new Rectangle(position, ownerItem.areaBounds.Size);
            else
                parentRect = new Rectangle(position, ownerSize);
            subMenuBounds = parentRect;
            Graphics g = CreateGraphics();
            ComputeMenuBounds(g);
            g.Dispose(); g = null;
            // A menu with no items and no hosted controls closes the chain instead of showing.
            if (flat != null && flat.Count == 0 && Controls.Count == 0)
            {
                ClosePopup();
                return;
            }

            Win32NativeMethods.ShowWindow(Handle, SW_SHOWNOACTIVATE);
            // A button that is still down at this point belongs to the click that opened the menu.
            if (Control.MouseButtons != MouseButtons.None)
            {
                ignoreNextMouseUp = true;
            }

            if (takeFocusOnShow)
            {
                Win32NativeMethods.SetFocus(Handle);
                takeFocusOnShow = false;
            }
            // The shadow window is 4 pixels wider and taller than the menu and is given the owner
            // rectangle in the menu's client coordinates.
            if (shadow == null && !designInMenu && RibbonUtilities.SupportsLayeredWindows())
            {
                shadow = new MenuShadowWindow(parentMenuColorScheme.WindowShadowColor);
                Point p = this.Location;
                Size s;
                Point pz;
                s = new Size(Bounds.Width + 4, Bounds.Height + 4);
                pz = PointToClient(subMenuBounds.Location);
                shadow.clientbounds = new Rectangle(pz, subMenuBounds.Size);
                shadow.ControlBounds(new Rectangle(p, s));
            }

            OnDropDown(new CommandEventArgs(DropDownItem));

            if (ownerItem != null && ownerItem.Command is DropDownCommand)
            {
                ((DropDownCommand)ownerItem.Command).InvokeDropDownOpened();
            }

            if (!designInMenu)
            {
                // Releasing capture lets mouse messages go to the windows under the cursor, where
                // DoPopMenu sees them.
                Win32NativeMethods.ReleaseCapture();

                // pop-up...
                DoPopMenu();

                // DoPopMenu also returns when Dispose sets the exit flag. In that case the window
                // is already gone and no further close is attempted.
                if (!IsDisposed)
                {
                    ClosePopup();
                }
            }
            else
            {
                this.Owner = parentMenu.ParentForm;
                if (this.Owner == null) this.TopMost = true;
                if (!IsDisposed && !Disposing)
                {
                    base.Show();
                }
            }
        }

        /// <summary>
        /// Searches this menu's items, then the open submenus down the chain. Returns
        /// Rectangle.Empty when the command is not found, including when this menu has not been
        /// measured yet.
        /// </summary>
        public Rectangle GetCommandBounds(CommandBase command)
        {
            if (flat != null)
            {
                foreach (LayoutItem itm in flat)
                {
                    if (itm.Command == command)
                    {
                        return itm.areaBounds;
                    }
                }

                // search submenus too
                if (ChildMenu != null)
                    return ChildMenu.GetCommandBounds(command);

            }
            return Rectangle.Empty;
        }

        public LayoutItem GetItemOfCommand(CommandBase command)
        {
            if (flat != null)
            {
                foreach (LayoutItem itm in flat)
                {
                    if (itm.Command == command)
                    {
                        return itm;
                    }
                }

                // search submenus too
                if (ChildMenu != null)
                    return ChildMenu.GetItemOfCommand(command);
            }
            return null;
        }

        /// <summary>
        /// Hit test in client coordinates. The first item whose bounds contain the point wins, and
        /// a ControlBoxPanelItem returns its inner item at that point.
        /// </summary>
        internal LayoutItem FindItemFromPoint(int x, int y)
        {
            if (flat != null)
            {
                foreach (LayoutItem itm in flat)
                {
                    if (itm.areaBounds.Contains(x, y))
                    {
                        if (itm is ControlBoxPanelItem)
                        {
                            return ((ControlBoxPanelItem)itm).GetLayoutItem(x, y);
                        }
                        return itm;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Builds the layout item for one command. The command being renamed becomes a
        /// CommandEditItem with its resolved size style. Galleries, container controls and
        /// separators get their own item types. Anything else is taken as a ButtonCommand; with
        /// Default resolved to defaultSizeStyle, a Large size style gives a LargeMenuItem and any
        /// other style gives a MenuButtonItem.
        /// </summary>
        protected LayoutItem CreateItem(CommandBase command)
        {
            if (command == editingCommand)
            {
                CommandSizeStyle style = CommandSizeStyle.Small;
                if (command is ButtonCommand)
                {
                    style = ((ButtonCommand)command).GetSizeStyle();
                    if (style == CommandSizeStyle.Default)
                        style = defaultSizeStyle;
                }

                editItem = new CommandEditItem(command, this, style);
                return editItem;
            }

            switch (command.CommandType)
            {
                case CommandType.Gallery:
                    return new MenuGalleryItem(command as Gallery, (ICommandHost)this, PopupWidth, this);
                case CommandType.ContainerControl:
                    return new MenuContainerControlItem(command as ContainerControlCommand, this, true);
                case CommandType.Separator:
                    return new MenuSeparatorItem(command, this);
                default:
                    CommandSizeStyle styleSmall = ((ButtonCommand)command).GetSizeStyle();
                    if (styleSmall == CommandSizeStyle.Default)
                        styleSmall = defaultSizeStyle;
                    if (styleSmall == CommandSizeStyle.Large)
                        return new LargeMenuItem(command as ButtonCommand, this);
                    else
                        return new MenuButtonItem(command as ButtonCommand, this);
            }
        }

        /// <summary>
        /// Height of one item. Container controls are at least itemHeight tall: with itemHeight 22,
        /// a 30-pixel control gives 30 and a 15-pixel one gives 22. Group separators are 2 pixels
        /// and other separators depend on the font. Galleries use their viewport height, and large
        /// buttons use their fixed height.
        /// </summary>
        protected int CalculateItemHeight(LayoutItem wi, int itemHeight)
        {
            switch (wi.CommandType)
            {
                case CommandType.LargeButton:
                    return ((LargeMenuItem)wi).staticHeight;
                case CommandType.SmallButton:
                    return itemHeight;
                case CommandType.ContainerControl:
                    if (wi is ContainerControlItem && ((ContainerControlItem)wi).Control != null)
                    {
                        int h = ((ContainerControlItem)wi).Control.Height;
                        if (h < itemHeight)
                            return itemHeight;
                        else return h;
                    }
                    else
                        return itemHeight;
                case CommandType.Gallery:
                    return ((MenuGalleryItem)wi).ViewportSize.Height;
                case CommandType.Separator:
                    if (wi is MenuGroupSeparatorItem)
                        return 2;
                    else
                        return ((MenuSeparatorItem)wi).GetHeight(this.Font);
                default: return itemHeight;
            }
        }

        /// <summary>
        /// Builds mdiCommands when the owner item is an MdiListCommand and the host form has MDI
        /// children. A separator comes first if the list command has commands of its own. Then
        /// there is one check-on-click button per child, with key tips 1, 2, 3 and so on, the form
        /// in Tag, the active child checked and an optional icon. Clicking one runs
        /// OnMdiWindowClick.
        /// </summary>
        internal void SetMdiListBinding()
        {
            if (this.parentMenu != null && ownerItem != null && ownerItem.Command is MdiListCommand)
            {
                Form frm = this.parentMenu.ParentForm;
                if (frm != null && frm.MdiChildren.Length > 0)
                {
                    DropDownCommand parent = ownerItem.Command as DropDownCommand;
                    mdiCommands = new List<CommandBase>();
                    if (parent.Commands.Count > 0)
                    {
                        SeparatorCommand sep = new SeparatorCommand();
                        mdiCommands.Add(sep);
                    }

                    int posIndex = 1;

                    bool mustIncludeIcon = ((MdiListCommand)ownerItem.Command).ShowFormIcon;
                    ButtonCommand cmd;
                    foreach (Form form in frm.MdiChildren)
                    {
                        cmd = new ButtonCommand();
                        cmd.SetParentCommand((ICommandContainer)parent);
                        cmd.Text = form.Text;
                        cmd.KeyTip = posIndex.ToString();
                        cmd.CheckOnClick = true;
                        if (mustIncludeIcon)
                            cmd.Icon = form.Icon;

                        if (frm.ActiveMdiChild == form)
                            cmd.Checked = true;
                        cmd.Tag = form;
                        mdiCommands.Add(cmd);
                        cmd.Click += new CommandEventHandler(OnMdiWindowClick);
                        posIndex++;
                    }
                }
            }
        }

        /// <summary>
        /// Positions the measured items inside cliprect. Take a 200 by 300 client area with 4 by 4
        /// margins and a line spacing of 2. cliprect starts at (2, 2) and is 196 by 296, and a
        /// height-only grip 8 high at y 291 cuts its height to 288. Items are stacked from the top
        /// minus the scroll offset, each at full width less any scroll bar.
        /// </summary>
        public virtual void ComputeLayout(Graphics g, RibbonTextRenderer textRenderer)
        {
            this.SuspendLayout();

            cliprect = this.ClientRectangle;
            cliprect.Inflate(-menuMargins.Width / 2, 0);
            cliprect.Height -= menuMargins.Height;
            cliprect.Y += verticalLineSpacing;

            int width = cliprect.Width;

            if (ownsVerticalScroll)
                width -= SystemInformation.VerticalScrollBarWidth;

            int itemHeight = parentMenu.SmallItemHeight;

            // Account for the resize grip
            if (dropDownResizeMode != DropDownResizeMode.None)
            {
                // For height-only resizing, the grip bar is 8 pixels high across the full width.
                // For both directions it is 11 high, with an 11 by 11 drag square at the right
                // end.
                if (dropDownResizeMode == DropDownResizeMode.Height)
                {
                    messageRect = new Rectangle(cliprect.X,
                                                this.ClientRectangle.Bottom - 9,
                                                cliprect.Width,
                                                8);
                    dragRect = messageRect;
                }
                else   // otherwise both
                {
                    messageRect = new Rectangle(cliprect.Left,
                                                this.ClientRectangle.Bottom - 12,
                                                cliprect.Width,
                                                11);
                    dragRect = new Rectangle(cliprect.Right - 11,
                                             this.ClientRectangle.Bottom - 12,
                                             11,
                                             11);
                }
                cliprect.Height -= messageRect.Height;
            }
            else
            {
                messageRect = Rectangle.Empty;
                dragRect = Rectangle.Empty;
            }

            if (currentVerticalScrollPos < 0)
                currentVerticalScrollPos = 0;
            int sumh = cliprect.Top;
            int y = sumh - currentVerticalScrollPos;
            int i;
            LayoutItem itm;
            int height;
            for (i = 0; i < flat.Count; i++)
            {
                itm = (LayoutItem)flat[i];
                height = CalculateItemHeight(itm, itemHeight);
                // After its layout, a hosted control whose item lies partly or wholly outside
                // cliprect is removed, so tabbing cannot reach a control that is scrolled out of
                // view.
                itm.ComputeLayout(g, textRenderer, cliprect.Left, y, width, height);

                //ensure tabbing in ContainerControl are tabbable
                if (itm is MenuContainerControlItem && (itm.areaBounds.Top < cliprect.Top || itm.areaBounds.Bottom > cliprect.Bottom))
                {
                    ((MenuContainerControlItem)itm).RemoveControl();
                }

                y += height;
            }

            // The deferred first-item focus is applied here, once every item has bounds.
            if (focusItem == null && selectFirstAvailable)
            {
                foreach (LayoutItem wi in flat)
                {
                    if (wi.clickable && wi.CommandType != CommandType.Separator)
                    {
                        if (wi.CommandType != CommandType.Gallery || ((MenuGalleryItem)wi).SelectFirstItem())
                        {
                            FocusItem = wi;
                            break;
                        }
                    }
                }
                selectFirstAvailable = false;
            }

            // If the items end above the bottom, the scroll offset is pulled back by the gap so no
            // empty space shows below them. For example, a bottom of 290 and a last item ending at
            // 250 lower the offset by 40. A negative result is clamped to 0 by the next layout.
            if (y < cliprect.Bottom)
                currentVerticalScrollPos -= cliprect.Bottom - y;

            // Calculate the scrollbar
            int itemH = parentMenu.SmallItemHeight;
            // The scroll step is one small row, or the large image height plus 12 when the owner's
            // commands use the large size style. The range runs from 0 to currentRowsHeight - 1,
            // with cliprect's height as the page.
            if (ownerItem != null && ownerItem.Command is DropDownCommand &&
                       ((DropDownCommand)ownerItem.Command).CommandsSizeStyle == CommandSizeStyle.Large)
                itemH = parentMenu.LargeImageSize.Height + 12;
            if (ownsVerticalScroll)
                AdjustVerticalScroll(cliprect, 0, currentRowsHeight - 1, cliprect.Height,
                                     currentVerticalScrollPos, itemH);
            this.ResumeLayout();
            requiresRecalculate = false;
        }

        /// <summary>
        /// Creates the vertical scroll bar on first use, wires its events, and applies the ribbon's
        /// colors and the range. The bar sits along the left edge of r for right-to-left layout and
        /// along the right edge otherwise, at system scroll bar width and r's full height. It is
        /// disabled when the range fits within the page. Any exception is caught and ignored.
        /// </summary>
        internal void AdjustVerticalScroll(Rectangle r, int minValue, int maxValue, int
                                           maxYWidth, int newValue, int smallItemHeight)
        {
            try
            {
                if (verticalScrollBar == null)
                {
                    verticalScrollBar = new StyledScrollBar(ScrollBarType.Vertical);
                    verticalScrollBar.a(new ScrollEventHandler(OnVerticalScroll));
                    verticalScrollBar.MouseDown += new MouseEventHandler(OnScrollBarMouseDown);
                    verticalScrollBar.MouseUp += new MouseEventHandler(OnScrollBarMouseUp);
                }
                if (this.Ribbon != null)
                {
                    verticalScrollBar.a(this.Ribbon.EffectiveOfficeColorScheme);
                    verticalScrollBar.a(this.Ribbon.EffectiveOfficeCustomColor);
                }

                verticalScrollBar.b(minValue);
                verticalScrollBar.c(maxValue);

                if (maxYWidth > 0)
                {
                    verticalScrollBar.a(maxYWidth);
                }
                else
                {
                    verticalScrollBar.a(smallItemHeight);
                }
                verticalScrollBar.e(smallItemHeight);
                verticalScrollBar.d(newValue);

                if (maxValue <= maxYWidth)
                    verticalScrollBar.Enabled = false;
                else
                    verticalScrollBar.Enabled = true;

                int scrollWidth = SystemInformation.VerticalScrollBarWidth;
                if (this.RightToLeft == RightToLeft.Yes)
                    verticalScrollBar.Location = new Point(r.X, r.Top);
                else
                    verticalScrollBar.Location = new Point(r.Right - scrollWidth, r.Top);
                verticalScrollBar.Size = new Size(scrollWidth, r.Height);
                if (!this.Controls.Contains(verticalScrollBar))
                    this.Controls.Add(verticalScrollBar);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Inserts wi into itemsList at index and adds it to the current MenuItemGroup when that
        /// group accepts its type. When it does not, a new group starts, and a plain separator
        /// starts a SmallButton group. Before that, a MenuGroupSeparatorItem is appended and given
        /// to the previous group, unless a gallery is on either side. m_Order is the list count at
        /// that moment and later drives the sort.
        /// </summary>
        protected void RelocateItem(LayoutItem wi, int index,
                                 ArrayList itemsList, ref MenuItemGroup wiContainer)
        {
            if (wiContainer == null || !wiContainer.AcceptsType(wi.CommandType))
            {
                if (containers.Count > 0 && wiContainer != null && wi.CommandType != CommandType.Gallery && wiContainer.ButtonType != CommandType.Gallery)
                {
                    MenuGroupSeparatorItem separator = new MenuGroupSeparatorItem(this);
                    separator.m_Order = itemsList.Count;
                    itemsList.Add(separator);
                    wiContainer.a(separator);
                }

                if (wi.CommandType == CommandType.Separator)
                    wiContainer = new MenuItemGroup(CommandType.SmallButton);
                else
                    wiContainer = new MenuItemGroup(wi.CommandType);

                containers.Add(wiContainer);
            }

            wiContainer.a(wi);

            wi.m_Order = itemsList.Count;

            itemsList.Insert(index, wi);
        }

        /// <summary>
        /// Inserts the gallery's visible commands right after the gallery, starting at index. Each
        /// goes through RelocateItem, with groups of their own.
        /// </summary>
        protected void RelocateGalleryItems(MenuGalleryItem gallery, int index)
        {
            MenuItemGroup wiContainer = null;
            LayoutItem wi;
            foreach (CommandBase cmd in gallery.Gallery.Commands)
            {
                if (cmd.Visible)
                {
                    wi = CreateItem(cmd);
                    RelocateItem(wi, index, flat, ref wiContainer);
                    index++;
                }
            }
        }

        /// <summary>
        /// Rebuilds the items, then sizes and places the window. Items come from the visible
        /// commands (or a single gallery item when the parent is a Gallery), the design-time
        /// new-item button and the MDI list; they are then sorted and galleries expanded. Height
        /// grows by each item up to maxItemRows non-gallery rows, and further rows turn on
        /// scrolling. Example with a limit of 3, five 22-pixel rows and a margin of 4: the height
        /// is 4 + 66 = 70, rows 4 and 5 turn on scrolling, and currentRowsHeight is 110.
        /// </summary>
        public virtual void ComputeMenuBounds(Graphics g)
        {
            flat = new ArrayList();
            RibbonTextRenderer splitItemText = new RibbonTextRenderer(!parentMenu.UseCompatibleTextRendering);
            splitItemText.ShowHotkeyPrefix = true;
            int maxWidth = 0;
            int y = menuMargins.Height;
            currentRowsHeight = 0;

            int itemHeight = parentMenu.SmallItemHeight;
            int rowCount = 0;
            int cmdHeight = 0;

            containers = new List<MenuItemGroup>();
            MenuItemGroup wiContainer = null;

            // clear old controls first
            foreach (Control ctrl in this.Controls)
            {
                // Handlers added by OnControlAdded are removed before the hosted controls are
                // cleared.
                ctrl.MouseEnter -= new EventHandler(OnControlMouseEnter);
                ctrl.MouseLeave -= new EventHandler(OnControlMouseLeave);
            }
            this.Controls.Clear();

            if (parentItem is Gallery)
            {
                MenuGalleryItem gallWin = new MenuGalleryItem(parentItem as Gallery, (ICommandHost)this, this.PopupWidth, this, false);
                RelocateItem(gallWin, 0, flat, ref wiContainer);
            }
            else
            {
                foreach (CommandBase command in ItemCollection)
                {
                    if (command.Visible)
                    {
                        LayoutItem wi = CreateItem(command);
                        RelocateItem(wi, flat.Count, flat, ref wiContainer);
                    }
                }
            }
            // In design mode the new-item button joins the end of the list, except in a gallery
            // drop-down.
            if (designInMenu && !(parentItem is Gallery))
            {
                LayoutItem wiInsertHere = NewItemButton;
                RelocateItem(wiInsertHere, flat.Count, flat, ref wiContainer);
            }

            if (mdiCommands != null)
            {
                foreach (CommandBase command in mdiCommands)
                {
                    LayoutItem wi = CreateItem(command);
                    RelocateItem(wi, flat.Count, flat, ref wiContainer);
                }
            }

            // Sort the items
            MenuItemOrderComparer comparer = new MenuItemOrderComparer();
            // Sorting by m_Order restores the order RelocateItem recorded. Galleries are expanded
            // only after sorting, so that their entries follow them.
            flat.Sort(comparer);

            LayoutItem item;
            int i;
            // Items inserted for a gallery land after index i and are visited by this same loop.
            for (i = 0; i < flat.Count; i++)
            {
                item = (LayoutItem)flat[i];
                if (item.CommandType == CommandType.Gallery)
                    RelocateGalleryItems((MenuGalleryItem)item, i + 1);
            }

            bool contaisGallery = false;
            menuItemFullTextMaxLength = 0;
            int fullHeight = y;
            foreach (LayoutItem wi in flat)
            {
                wi.CalculateFullItemWidth(g, splitItemText, parentMenu.Font);
                cmdHeight = CalculateItemHeight(wi, itemHeight);
                if (wi.CommandType != CommandType.Gallery)
                {
                    rowCount++;
                    currentRowsHeight += cmdHeight;

                    if (wi.Width > menuItemFullTextMaxLength)
                        menuItemFullTextMaxLength = wi.Width;
                }
                else
                {
                    // A gallery with AllowDropDownResize turns on height resizing, and one that
                    // also allows column resizing switches it to both directions. Galleries do not
                    // count as rows.
                    if (dropDownResizeMode == DropDownResizeMode.None && ((Gallery)wi.Command).AllowDropDownResize)
                        dropDownResizeMode = DropDownResizeMode.Height;
                    if (dropDownResizeMode == DropDownResizeMode.Height && ((Gallery)wi.Command).AllowResizeColumns)
                        dropDownResizeMode = DropDownResizeMode.Both;
                    contaisGallery = true;
                }
                // Rows beyond the limit still add to currentRowsHeight, the scroll range, but not
                // to the window height.
                if (maxItemRows <= 0 || rowCount <= maxItemRows)
                    y += cmdHeight;
                else
                    ownsVerticalScroll = true;

                if (wi.Width > maxWidth)
                    maxWidth = wi.Width;
            }

            // A resizable menu without a gallery scrolls its rows, so it gets a scroll bar.
            if (!ownsVerticalScroll && dropDownResizeMode != DropDownResizeMode.None && !contaisGallery)
                ownsVerticalScroll = true;

            fullHeight += currentRowsHeight;

            // Set the size
            maxWidth += menuMargins.Width;
            // The grip adds 8 pixels in height-only mode and 11 for both directions, matching the
            // bar heights that ComputeLayout reserves.
            if (dropDownResizeMode != DropDownResizeMode.None)
            {
                if (dropDownResizeMode == DropDownResizeMode.Height)
                {
                    y += 8;
                    fullHeight += 8;
                }
                else // otherwise both
                {
                    y += 11;
                    fullHeight += 11;
                }
            }
            if (ownsVerticalScroll)
                maxWidth += SystemInformation.VerticalScrollBarWidth;

            if (maxWidth < minimumMenuSize.Width)
                maxWidth = minimumMenuSize.Width;
            if (y < minimumMenuSize.Height)
                y = minimumMenuSize.Height;

            Size winSize = new Size(maxWidth, y);

            // The first placement decides which side of the owner the menu goes on and how much
            // height is free there. A menu too tall for that space is shortened and placed again.
            // With galleries, the space left by the other items is shared among them; otherwise a
            // scroll bar is added and the width grows by its width.
            Point p = GetPosition(winSize);

            if (winSize.Height > mostHeightFreeSpace)
            {
                winSize.Height = mostHeightFreeSpace;
                if (contaisGallery)
                {
                    int w = winSize.Width;
                    RecalculateGalleryDimensions(g, splitItemText, mostHeightFreeSpace, fullHeight, ref w);
                    winSize = new Size(w, winSize.Height);
                }
                else if (!ownsVerticalScroll)
                {
                    // add the vertical scrollbar width to the menu client size
                    winSize.Width += SystemInformation.VerticalScrollBarWidth;
                    ownsVerticalScroll = true;
                }
                p = GetPosition(winSize);
            }
            Bounds = new Rectangle(p, winSize);

            // Relocate the items
            ComputeLayout(g, splitItemText);
            requiresRemeasure = false;
        }

        /// <summary>
        /// Shares the height left after the other items among all gallery items, giving the
        /// remainder to the last one. For example, 100 pixels for three galleries gives 33, 33 and
        /// 34. Each gallery box keeps its viewport width plus room for a scroll bar. width grows to
        /// the widest gallery plus the horizontal margin.
        /// </summary>
        private void RecalculateGalleryDimensions(Graphics g, RibbonTextRenderer splitItemText, int menuHeight, int otherItemsHeight, ref int width)
        {
            int galHeight = menuHeight - otherItemsHeight;
            IList<MenuGalleryItem> gallContainerList = new List<MenuGalleryItem>();
            foreach (LayoutItem win in flat)
                if (win is MenuGalleryItem)
                    gallContainerList.Add(win as MenuGalleryItem);

            int winHeight = galHeight / gallContainerList.Count;
            int winHeightExtra = galHeight % gallContainerList.Count;
            for (int i = 0; i < gallContainerList.Count; i++)
            {
                MenuGalleryItem gallWin = gallContainerList[i];
                if (i == gallContainerList.Count - 1)
                    gallWin.BoxSize = new Size(gallWin.ViewportSize.Width + SystemInformation.VerticalScrollBarWidth, winHeight + winHeightExtra);
                else
                    gallWin.BoxSize = new Size(gallWin.ViewportSize.Width + SystemInformation.VerticalScrollBarWidth, winHeight);

                gallWin.CalculateFullItemWidth(g, splitItemText, parentMenu.Font);
                if (gallWin.Width + menuMargins.Width > width)
                    width = gallWin.Width + menuMargins.Width;
            }
        }

        /// <summary>
        /// Returns the window's screen location for a given size. It picks the side of the owner
        /// rectangle within the screen working area and records the usable height in
        /// mostHeightFreeSpace. globalLocation, when set, replaces the owner location as the
        /// starting point.
        /// </summary>
        protected virtual Point GetPosition(Size winSize)
        {
            subMenuBounds = parentRect;

            Rectangle fits = Screen.GetWorkingArea(subMenuBounds);

            Point p = subMenuBounds.Location;
            if (!globalLocation.IsEmpty)
            {
                p = globalLocation;
            }

            if (positionFlipped && !positionBelow)
                p.X -= subMenuBounds.Width;
            // For right-to-left drop-downs, the menu's right edge lines up with the owner's, but
            // the menu does not pass the working area's left edge.
            if (isRightToLeft && positionBelow)
            {
                p.X = subMenuBounds.Right - winSize.Width;
                if (p.X < fits.X)
                    p.X = fits.X;
            }

            if (positionBelow)
            {
                positionFlipped = false;

                // A drop-down flips above the owner when it would pass the bottom and there is
                // more room above than below. Example: working area from 0 to 1000, owner from 900
                // to 920, menu 300 high. 900 + 300 + 20 passes 1000, and 80 below is less than 900
                // above, so the menu goes to y 600 with 900 pixels free.
                if (p.Y + winSize.Height + subMenuBounds.Height > fits.Bottom && fits.Bottom - subMenuBounds.Bottom < subMenuBounds.Top - fits.Top)
                    positionFlipped = true;
                if (!positionFlipped)
                {
                    // Without an owner item, the menu keeps the given point as its top, as a
                    // context menu at the cursor does.
                    if (ownerItem != null)
                        p.Y = subMenuBounds.Bottom;
                    mostHeightFreeSpace = fits.Bottom - subMenuBounds.Bottom;
                }
                else
                {
                    if (verticalOffset > 0)
                        subMenuBounds.Y -= verticalOffset;

                    // When flipped without an owner item, the menu's bottom ends ownerSize.Height
                    // above the given point.
                    if (ownerItem != null)
                        p.Y = subMenuBounds.Top - winSize.Height;
                    else
                        p.Y = subMenuBounds.Top - winSize.Height - ownerSize.Height;
                    if (p.Y < fits.Top)
                        p.Y = fits.Top;

                    mostHeightFreeSpace = subMenuBounds.Top - fits.Top;
                }

                // A drop-down that would pass the right edge is moved left so that it ends at that
                // edge.
                if (subMenuBounds.Left + winSize.Width > fits.Right)
                    p.X = fits.Right - winSize.Width;
            }
            else
            {
                // A submenu opens to the right of its owner item. It flips to the left only when
                // it would pass the right edge and there is more room on the left. Vertically it
                // is pulled up to fit and may use the full working-area height.
                if (p.X + winSize.Width + subMenuBounds.Width > fits.Right && fits.Right - subMenuBounds.Right < subMenuBounds.X - fits.X)
                    positionFlipped = true;
                if (!positionFlipped)
                {
                    p.X = subMenuBounds.Right;
                }
                else
                {
                    p.X = subMenuBounds.Left - winSize.Width;
                    if (p.X < fits.Left)
                        p.X = fits.Left;
                }

                if (subMenuBounds.Top + winSize.Height > fits.Bottom)
                    p.Y = fits.Bottom - winSize.Height;

                mostHeightFreeSpace = fits.Height;

                if (p.Y < fits.Top)
                    p.Y = fits.Top;
            }
            return p;
        }

        /// <summary>
        /// Closes the open submenu and reports whether it closed. A DropDownCommand owner can
        /// refuse through its ClosePopup, which leaves the child open and returns false. When the
        /// child has no owner item and the parent is a context menu, the context menu decides.
        /// Returns true when no submenu is open.
        /// </summary>
        internal bool CloseChildMenu(CommandCloseReason reason)
        {
            if (childMenu != null)
            {
                if (childMenu.ownerItem != null)
                {
                    if (childMenu.ownerItem.Command is DropDownCommand)
                    {
                        DropDownCommand dcCommand = childMenu.ownerItem.Command as DropDownCommand;
                        if (!dcCommand.ClosePopup(reason))
                            return false;
                    }
                }
                else if (parentMenu is RibbonContextMenu)
                {
                    if (((RibbonContextMenu)parentMenu).CloseMenu(reason))
                    {
                        ChildMenu = null;
                        return true;
                    }
                    return false;
                }

                ChildMenu = null;
                return true;
            }
            return true;
        }

        /// <summary>
        /// Closes the whole chain from its root. A popup parent passes the call up, and the root
        /// host then drops its child menu; a ribbon leaves key-tip mode first. No close reason is
        /// passed.
        /// </summary>
        public void ClosePopup()
        {
            if (parentMenu is Ribbon)
            {
                ((Ribbon)parentMenu).SetKeyTipMode(false);
                parentMenu.ChildMenu = null;
            }
            else if (parentMenu is PopupMenuWindow)
            {
                ((PopupMenuWindow)parentMenu).ClosePopup();
            }
            else if (parentMenu is RibbonContextMenu)
            {
                parentMenu.ChildMenu = null;
            }
            else if (parentMenu is RibbonStatusBar)
            {
                ((RibbonStatusBar)parentMenu).PopupMenu = null;
            }
        }

        /// <summary>
        /// Closes just this menu. A popup parent closes its child, which is this menu and its
        /// submenus; a root host's own close method decides otherwise. Returns whether the close
        /// went ahead, and true for an unknown kind of host.
        /// </summary>
        public bool CloseMenu(CommandCloseReason reason)
        {
            if (parentMenu is PopupMenuWindow)
                return ((PopupMenuWindow)parentMenu).CloseChildMenu(reason);
            if (parentMenu is Ribbon)
                return ((Ribbon)parentMenu).CloseDropDown(reason);
            if (parentMenu is RibbonContextMenu)
                return ((RibbonContextMenu)parentMenu).CloseMenu(reason);
            return !(parentMenu is RibbonStatusBar) || ((RibbonStatusBar)parentMenu).ClosePopup(reason);
        }

        /// <summary>
        /// Like CloseMenu, but passes the request up to the root host, so the whole chain closes.
        /// </summary>
        public bool CloseAllMenus(CommandCloseReason reason)
        {
            if (parentMenu is PopupMenuWindow)
                return ((PopupMenuWindow)parentMenu).CloseAllMenus(reason);
            if (parentMenu is Ribbon)
                return ((Ribbon)parentMenu).CloseDropDown(reason);
            if (parentMenu is RibbonContextMenu)
                return ((RibbonContextMenu)parentMenu).CloseMenu(reason);
            return !(parentMenu is RibbonStatusBar) || ((RibbonStatusBar)parentMenu).ClosePopup(reason);
        }

        /// <summary>
        /// Looks down the chain for the menu whose owning command is cmd and closes it through its
        /// parent. Does nothing if that command's menu is not open.
        /// </summary>
        public void CloseDropDown(DropDownCommand cmd)
        {
            if (ChildMenu != null)
            {
                if (ChildMenu.DropDownItem == cmd)
                {
                    CloseChildMenu(CommandCloseReason.CloseCalled);
                    return;
                }
                ChildMenu.CloseDropDown(cmd);
            }
        }

        /// <summary>
        /// This method is used to drop the submenu chain.
        /// </summary>
        public virtual void DropCommand(DropDownCommand cmd)
        {
            // Ancestor menus are opened first. With commands A > B > C and this menu showing A's
            // commands, DropCommand(C) calls DropCommand(B), which finds B here and opens its
            // submenu. The new child then runs DropCommand(C) and opens C's menu.
            if (cmd.ParentCommand is DropDownCommand && cmd.ParentCommand != DropDownItem)
            {
                DropCommand(cmd.ParentCommand as DropDownCommand);
                if (ChildMenu != null)
                {
                    ChildMenu.DropCommand(cmd);
                }
                return;
            }
            foreach (LayoutItem win in flat)
            {
                if (win.Command == cmd && win.HasChildren)
                {
                    ShowChildMenu(win, true);
                    return;
                }
            }
        }

        private LayoutItem GetLastItem()
        {
            for (int i = flat.Count - 1; i >= 0; i--)
            {
                LayoutItem win = (LayoutItem)flat[i];
                if (win.CommandType != CommandType.Separator)
                    return win;
            }
            return null;
        }

        /// <summary>
        /// Moves focus up, skipping separators and galleries that cannot select their last entry.
        /// With no focus, or with focus on the first item, the search starts from the last item. A
        /// separator at start index 0 also wraps to GetLastItem. After focusing, the view scrolls
        /// so the item is inside cliprect: down by the overshoot when it lies below, up by the gap
        /// when it lies above.
        /// </summary>
        public virtual void SelectPrevious()
        {
            if (flat == null)
                return;
            int lastIndex = -1;
            if (focusItem != null)
                lastIndex = flat.IndexOf(focusItem) - 1;

            int length = flat.Count;
            if (length <= 0) return;

            if (lastIndex < 0)
                lastIndex = flat.Count - 1;
            for (int i = lastIndex; i >= 0; i--)
            {
                LayoutItem wi = (LayoutItem)flat[i];
                if (wi.CommandType == CommandType.Separator)
                {
                    if (lastIndex != 0) continue;
                    // The focus cycles over the first index:
                    // focus the bottom item of the collection
                    wi = GetLastItem();
                    if (wi == null)
                        return;
                }
                else if (wi.CommandType == CommandType.Gallery && !((MenuGalleryItem)wi).SelectLastItem())
                    continue;

                FocusItem = wi;

                if (wi.areaBounds.Bottom > cliprect.Bottom)
                {
                    this.VerticalScrollPosition = this.VerticalScrollPosition + (wi.areaBounds.Bottom - cliprect.Bottom);
                    return;
                }
                if (wi.areaBounds.Top >= cliprect.Top)
                {
                    // item is fully visible
                    break;
                }
                this.VerticalScrollPosition = this.VerticalScrollPosition - (cliprect.Top - wi.areaBounds.Top);
                return;
            }
        }

        /// <summary>
        /// Moves focus down, skipping separators and galleries that cannot select their first
        /// entry; a trailing separator is not counted. Past the end, focus is cleared,
        /// selectFirstAvailable is set and scrolling is reset, so the next layout focuses the first
        /// item. Example: five items with a separator last count as four, and focus on index 3
        /// wraps to the top.
        /// </summary>
        public virtual void SelectNext()
        {
            if (flat == null)
                return;

            int index = 0;
            if (focusItem != null)
                index = flat.IndexOf(focusItem) + 1;

            int length = flat.Count;
            if (length <= 0) return;

            LayoutItem last = (LayoutItem)flat[length - 1];
            if (last.CommandType == CommandType.Separator)
                length--;

            if (index > length - 1)
            {
                FocusItem = null;
                selectFirstAvailable = true;
                this.VerticalScrollPosition = 0;
                RecalculateItemPositions();
                return;
            }

            for (int i = index; i < length; i++)
            {
                LayoutItem wi = (LayoutItem)flat[i];
                if (wi.CommandType != CommandType.Separator)
                {
                    if (wi.CommandType != CommandType.Gallery || ((MenuGalleryItem)wi).SelectFirstItem())
                    {
                        FocusItem = wi;

                        if (wi.areaBounds.Bottom <= cliprect.Bottom)
                        {
                            break;
                        }
                        this.VerticalScrollPosition = this.VerticalScrollPosition + (wi.areaBounds.Bottom - cliprect.Bottom);
                        return;
                    }
                }
                else if (index == length - 1) // are last
                {
                    // A separator at the last countable index, when the search started there, also
                    // wraps to the top.
                    FocusItem = null;
                    selectFirstAvailable = true;
                    this.VerticalScrollPosition = 0;
                    RecalculateItemPositions();
                }
            }
        }

        public virtual void HandleKeyUp()
        {
            // A focused gallery gets the arrow key first and moves its own selection; otherwise
            // focus moves between items.
            if (focusItem is MenuGalleryItem)
            {
                ((MenuGalleryItem)focusItem).SelectUp();
                return;
            }

            SelectPrevious();
        }

        public virtual void HandleKeyDown()
        {
            if (focusItem is MenuGalleryItem)
            {
                ((MenuGalleryItem)focusItem).SelectDown();
                return;
            }

            SelectNext();
        }

        /// <summary>
        /// Left closes this menu only when it is a submenu, so a drop-down of the root host stays
        /// open.
        /// </summary>
        public virtual void HandleKeyLeft()
        {
            if (focusItem != null && focusItem is MenuGalleryItem)
            {
                ((MenuGalleryItem)focusItem).SelectLeft();
                return;
            }

            if (parentMenu is PopupMenuWindow)
                CloseMenu(CommandCloseReason.Keyboard);
        }

        /// <summary>
        /// Right opens the focused item's submenu. GetMessage first takes the peeked key message
        /// off the queue, because ShowChildMenu starts the submenu's own loop. Returns true when a
        /// submenu was opened.
        /// </summary>
        public virtual bool HandleKeyRight(Win32NativeMethods.MSG msg)
        {
            if (focusItem != null && childMenu == null)
            {
                if (focusItem is MenuGalleryItem)
                {
                    ((MenuGalleryItem)focusItem).SelectRight();
                    return false;
                }
                if (focusItem.clickable && focusItem.HasChildren)
                {
                    Win32NativeMethods.MSG msg2 = default(Win32NativeMethods.MSG);
                    Win32NativeMethods.GetMessage(ref msg2, IntPtr.Zero, 0u, 0u);

                    ShowChildMenu(focusItem, true);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Treats a typed character as a mnemonic when no submenu is open. The first enabled,
        /// visible button whose mnemonic matches, ignoring case, gets focus. It then either opens
        /// its submenu or is clicked after the menu is asked to close. Control box panels get a
        /// chance at the character in the same pass.
        /// </summary>
        private void ProcessChar(char ichar)
        {
            ichar = char.ToLower(ichar);
            if (ChildMenu == null && flat != null)
            {
                for (int i = 0; i < flat.Count; i++)
                {
                    CommandBase command = ((LayoutItem)flat[i]).Command;
                    if (command != null && command.HasMnemonic &&
                        command.IsEnabled && command.Visible && command is ButtonCommand)
                    {
                        char ch1 = char.ToLower(((ButtonCommand)command).Mnemonic);

                        if (ichar == ch1)
                        {
                            this.FocusItem = (LayoutItem)flat[i];
                            if (this.FocusItem.HasChildren)
                            {
                                ShowChildMenu(FocusItem, true);
                                return;
                            }
                            StopOpenSubMenuTimer();

                            // Close the popup
                            CloseMenu(CommandCloseReason.CommandClicked);

                            command.InvokeOnClick();
                            return;
                        }
                    }
                    else if (flat[i] is ControlBoxPanelItem && ((ControlBoxPanelItem)flat[i]).HandleMnemonic(ichar))
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Handles a button press seen by the loop, using the cursor's screen position. Outside
        /// every menu in the chain and outside hosted controls, all menus close, and the ribbon
        /// repaints if this menu hosted controls. Inside an ancestor menu, that menu closes its
        /// submenus. Inside this menu's own window, the item under the cursor gets focus, and
        /// separators or unclickable items clear it.
        /// </summary>
        protected virtual void OnWMMouseDown(Win32NativeMethods.MSG msg)
        {
            // user clicked somewhere
            Win32NativeMethods.POINT cp = default(Win32NativeMethods.POINT);
            Point p1 = Cursor.Position;
            cp.x = p1.X;
            cp.y = p1.Y;

            bool doUpdateRibbon;

            PopupMenuWindow tempM;
            Point p;
            LayoutItem wi;

            Rectangle r = this.Bounds;
            if (!r.Contains(cp.x, cp.y))
            {
                // mouse click out of this menu
                if (!CheckIfMenuContainsClick(cp))
                {
                    // mouse doesn't click inside the other menus.... close them...
                    if (!HaveFocus(msg.hwnd, this.Controls))
                    {
                        doUpdateRibbon = Ribbon != null && this.Controls.Count > 0;
                        CloseAllMenus(CommandCloseReason.AppClicked);
                        if (doUpdateRibbon)
                        {
                            this.Ribbon.Update();
                        }
                    }
                }
                else // click was made in one of the parent menus
                {
                    tempM = GetParentMenuAt(cp);
                    if (tempM != null)
                    {
                        tempM.CloseChildMenu(CommandCloseReason.AppClicked);
                    }
                }
            }
            else if (!this.IsDisposed && msg.hwnd == this.Handle)
            {
                p = PointToClient(p1);
                wi = null;

                if (this.ClientRectangle.Contains(p))
                {
                    wi = FindItemFromPoint(p.X, p.Y);
                    if (wi != null)
                    {
                        if (!wi.clickable || wi.CommandType == CommandType.Separator)
                        {
                            wi = null;
                        }
                    }
                }
                if (wi != FocusItem)
                    FocusItem = wi;
            }
        }

        /// <summary>
        /// Handles a button release seen by the loop. Outside the chain, releases on hosted
        /// controls or on forms owned by this menu are left alone. The release of the opening click
        /// or of a resize is swallowed, and any other release closes this menu and ends the loop.
        /// Inside the chain but on another window, the loop ends unless that window is a hosted
        /// control, an ancestor menu, a form owned by this menu or a descendant of one of its
        /// controls. Releases on this window pass on to OnMouseUp.
        /// </summary>
        protected virtual void OnWMMouseUp(Win32NativeMethods.MSG msg)
        {
            Win32NativeMethods.POINT cp = default(Win32NativeMethods.POINT);
            Point p1 = Cursor.Position;
            cp.x = p1.X;
            cp.y = p1.Y;

            if (!CheckIfMenuContainsClick(cp))
            {
                if (HaveFocus(msg.hwnd, this.Controls))
                {
                    // check if it is really inside
                    SecurityPermission sp1 = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
                    sp1.Assert();
                    Control ctrl = null;
                    try
                    {
                        ctrl = Control.FromHandle(msg.hwnd);
                    }
                    finally
                    {
                        CodeAccessPermission.RevertAssert();
                    }
                    if (ctrl != null)
                    {
                        CommandBase item = GetParentCommand(ctrl, ref exitPreFilterMessageLoop);
                        if (item != null)
                        {
                            // mouse clicked inside a hosted control so return
                            return;
                        }

                        Form frm = ctrl.FindForm();
                        if (frm != null && frm.Owner == this)
                        {
                            return;
                        }
                    }
                }

                if (ignoreNextMouseUp || collectMouseMoveLocation)
                {
                    ignoreNextMouseUp = false;
                    eatMessage = true;
                    return;
                }
                if (HaveFocus(msg.hwnd, this.Controls))
                {
                    // check if it is really inside
                    SecurityPermission sp1 = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
                    sp1.Assert();
                    Control ctrl = null;
                    try
                    {
                        ctrl = Control.FromHandle(msg.hwnd);
                    }
                    finally
                    {
                        CodeAccessPermission.RevertAssert();
                    }
                    if (ctrl != null)
                    {
                        CommandBase cbase = GetParentCommand(ctrl, ref exitPreFilterMessageLoop);
                        if (cbase != null)
                        {
                            // mouse clicked inside a hosted control so return
                            return;
                        }

                        Form frm = ctrl.FindForm();
                        if (frm != null && frm.Owner == this)
                        {
                            return;
                        }
                    }
                }

                if (CloseMenu(CommandCloseReason.AppClicked))
                {
                    exitPreFilterMessageLoop = true;
                    return;
                }
            }
            else if (msg.hwnd != Handle)
            {
                if (ignoreNextMouseUp)
                {
                    ignoreNextMouseUp = false;
                    eatMessage = true;
                    return;
                }
                SecurityPermission sp1 = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
                sp1.Assert();
                Control ctrl = null;
                try
                {
                    ctrl = Control.FromHandle(msg.hwnd);
                }
                finally
                {
                    CodeAccessPermission.RevertAssert();
                }
                if (ctrl != null)
                {
                    ContainerControlCommand cchCmd = GetParentCommand(ctrl, ref exitPreFilterMessageLoop);
                    if (cchCmd == null && !this.ContainsMenu(ctrl.Handle))
                    {
                        Form frm = ctrl.FindForm();
                        if (frm != null && frm.Owner == this)
                        {
                            return;
                        }

                        while (ctrl != null)
                        {
                            if (this.Controls.Contains(ctrl))
                            {
                                return;
                            }
                            ctrl = ctrl.Parent;
                        }

                        exitPreFilterMessageLoop = true;
                    }
                }
                else
                    exitPreFilterMessageLoop = true;
            }
        }

        /// <summary>
        /// Capture-change notifications reach the base form only once capture is gone.
        /// </summary>
        protected override void OnMouseCaptureChanged(EventArgs e)
        {
            if (!Capture)
                base.OnMouseCaptureChanged(e);
        }

        /// <summary>
        /// Runs the menu's modal loop. It waits for messages and peeks at each one without removing
        /// it, then decides what to do with it. Eaten messages are pulled off the queue by
        /// GetMessage filtered to that message id. All others are taken, translated and dispatched;
        /// keyboard and character messages are sent to this window when focus is not in a hosted
        /// control. The loop ends when exitPreFilterMessageLoop is set.
        /// </summary>
        private void DoPopMenu()
        {
            Win32NativeMethods.MSG msg = default(Win32NativeMethods.MSG);
            bool post_quit = false;
            Point p1;
            Win32NativeMethods.POINT lCurPos = default(Win32NativeMethods.POINT);
            bool redirectToMenu = false;

            while (!exitPreFilterMessageLoop)
            {
                if (Win32NativeMethods.WaitMessage())
                {
                    while (!exitPreFilterMessageLoop && Win32NativeMethods.PeekMessage(ref msg, IntPtr.Zero, 0u, 0u, 0u))
                    {
                        eatMessage = false;

                        switch (msg.message)
                        {
                            case WM_MOUSEMOVE:
                                // A move over another window ends hover inside this menu. Outside
                                // the whole chain, the hosted control last under the mouse, if
                                // any, is told the mouse left, and the move is eaten so windows
                                // behind the menu get no hover.
                                if (!IsDisposed && msg.hwnd != this.Handle)
                                {
                                    p1 = Cursor.Position;
                                    lCurPos.x = p1.X;
                                    lCurPos.y = p1.Y;

                                    if (mousePassedInsideMenu)
                                        OnMouseLeave(EventArgs.Empty);

                                    if (!CheckIfMenuContainsClick(lCurPos))
                                    {
                                        if (wheelCatcher != IntPtr.Zero)
                                        {
                                            Win32NativeMethods.SendMessage(wheelCatcher, WM_MOUSELEAVE, IntPtr.Zero, IntPtr.Zero);
                                        }
                                        eatMessage = true;
                                    }
                                }
                                else
                                    mousePassedInsideMenu = true;
                                break;

                            // Button Up
                            case WM_NCLBUTTONUP:
                            case WM_NCLBUTTONDBLCLK:
                            case WM_NCRBUTTONUP:
                            case WM_NCRBUTTONDBLCLK:
                            case WM_NCMBUTTONUP:
                            case WM_NCMBUTTONDBLCLK:
                            case WM_NCXBUTTONUP:
                            case WM_LBUTTONUP:
                            case WM_LBUTTONDBLCLK:
                            case WM_RBUTTONUP:
                            case WM_RBUTTONDBLCLK:
                            case WM_MBUTTONUP:
                            case WM_MBUTTONDBLCLK:
                            case WM_XBUTTONUP:
                                // A release on the scroll bar being held is left to that bar.
                                if (pressedScrollBar == null || pressedScrollBar.Handle != msg.hwnd)
                                    OnWMMouseUp(msg);
                                break;

                            // Button Down
                            case WM_NCLBUTTONDOWN:
                            case WM_NCRBUTTONDOWN:
                            case WM_NCMBUTTONDOWN:
                            case WM_NCXBUTTONDOWN:
                            case WM_LBUTTONDOWN:
                            case WM_RBUTTONDOWN:
                            case WM_MBUTTONDOWN:
                            case WM_XBUTTONDOWN:
                                // A new press means any later release is a real click, not the end
                                // of the opening one.
                                ignoreNextMouseUp = false;
                                OnWMMouseDown(msg);
                                break;
                            case WM_MOUSEWHEEL:
                                if (ownsVerticalScroll)
                                {
                                    p1 = Cursor.Position;
                                    lCurPos.x = p1.X;
                                    lCurPos.y = p1.Y;
                                    if (Bounds.Contains(lCurPos.x, lCurPos.y))
                                    {
                                        // The wheel distance is the signed high word of wParam in
                                        // units of 120, so a high word of -120 gives -1. Wheel
                                        // messages over the menu are eaten when the menu has its
                                        // own scroll bar.
                                        long delta = (short)((((long)msg.wParam) >> 16) & 0xFFFF) / 120;

                                        OnWheelOfMouse((int)delta);
                                        eatMessage = true;
                                    }
                                }
                                break;
                            case WM_SYSKEYDOWN:
                                // Pressing Alt ends the loop. Other system keys outside hosted
                                // controls are handled as ordinary key presses.
                                if ((int)msg.wParam == VK_MENU)
                                {
                                    exitPreFilterMessageLoop = true;
                                    eatMessage = true;
                                }
                                else if (!HaveFocus(msg.hwnd, this.Controls))
                                {
                                    msg.message = WM_KEYDOWN;
                                    goto case WM_KEYDOWN;
                                }
                                break;

                            // Characters are dispatched normally. redirectToMenu sends them to
                            // this window, where WndProc treats them as key tips or mnemonics,
                            // unless a hosted control has focus.
                            case WM_CHAR:
                                eatMessage = false;
                                redirectToMenu = false;
                                if (!HaveFocus(msg.hwnd, this.Controls))
                                {
                                    redirectToMenu = true;
                                }
                                break;
                            case WM_KEYDOWN:
                                redirectToMenu = false;
                                // Navigation keys are handled here and the message is eaten. Keys
                                // not listed are dispatched and translated normally, so they can
                                // produce mnemonic characters. Once the loop is about to end, the
                                // message is dispatched rather than eaten.
                                if (!HaveFocus(msg.hwnd, this.Controls))
                                {
                                    redirectToMenu = true;
                                    eatMessage = true;
                                    // this window is the top window
                                    // and process the keyboard events
                                    switch ((int)msg.wParam)
                                    {
                                        case VK_UP:
                                            HandleKeyUp();
                                            break;
                                        case VK_TAB:
                                            HandleKeyDown();
                                            break;
                                        case VK_DOWN:
                                            HandleKeyDown();
                                            break;
                                        case VK_LEFT:
                                            HandleKeyLeft();
                                            break;
                                        case VK_RIGHT:
                                            if (HandleKeyRight(msg))
                                                eatMessage = false; // menu was opened
                                            break;
                                        case VK_RETURN:
                                            // Enter on a clickable focused item: GetMessage takes
                                            // one message off the queue without translating it.
                                            // post_quit then skips the normal remove-and-dispatch
                                            // for this pass, and the item is clicked; a gallery
                                            // clicks its hovered entry.
                                            if (FocusItem != null &&
                                                FocusItem.clickable)
                                            {
                                                Win32NativeMethods.MSG msgPlaceholder = default(Win32NativeMethods.MSG);
                                                Win32NativeMethods.GetMessage(ref msgPlaceholder, IntPtr.Zero, 0u, 0u); // remove the pending character message

                                                eatMessage = false;
                                                post_quit = true;
                                                if (FocusItem is MenuGalleryItem)
                                                {
                                                    ((MenuGalleryItem)FocusItem).ClickHoverItem();
                                                }
                                                else
                                                {
                                                    HandleNonGalleryClick(FocusItem);
                                                }
                                            }
                                            break;
                                        case VK_ESCAPE:
                                            // Escape cancels a running resize. Otherwise it closes
                                            // this menu and, in key-tip mode, steps the ribbon's
                                            // key tips back a level.
                                            if (collectMouseMoveLocation)
                                            {
                                                EndResize(true);
                                                eatMessage = true;
                                            }
                                            else
                                            {
                                                Ribbon rg = Ribbon;
                                                if (CloseMenu(CommandCloseReason.Keyboard))
                                                {
                                                    if (rg != null && rg.IsInKeyTipMode() && rg.keyTipLevel != null)
                                                        rg.KeyTipsBack();

                                                    redirectToMenu = false;
                                                }
                                            }
                                            break;
                                        default:
                                            eatMessage = false;
                                            break;
                                    }
                                    if (exitPreFilterMessageLoop)
                                        eatMessage = false;
                                }
                                else if ((int)msg.wParam == VK_RETURN)
                                {
                                    // Enter inside a hosted control restores the arrow cursor,
                                    // asks this menu to close and clicks the focused item. It then
                                    // ends the loop, unless the key came from a hosted control or
                                    // from a form owned by this menu.
                                    Win32NativeMethods.SetCursor(Win32NativeMethods.LoadCursor(IntPtr.Zero, (int)IDC_ARROW));
                                    if (FocusItem != null)
                                    {
                                        StopOpenSubMenuTimer();
                                        CloseMenu(CommandCloseReason.CommandClicked);
                                        if (FocusItem != null && FocusItem.Command.Enabled)
                                            FocusItem.Command.InvokeOnClick();
                                    }

                                    SecurityPermission sp1 = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
                                    sp1.Assert();
                                    Control ctrl = null;
                                    try
                                    {
                                        ctrl = Control.FromHandle(msg.hwnd);
                                    }
                                    finally
                                    {
                                        CodeAccessPermission.RevertAssert();
                                    }
                                    if (ctrl != null)
                                    {
                                        CommandBase cbase = GetParentCommand(ctrl, ref exitPreFilterMessageLoop);
                                        if (cbase != null)
                                        {
                                            // key pressed inside a hosted control
                                            break;
                                        }

                                        Form frm = ctrl.FindForm();
                                        if (frm != null && frm.Owner == this)
                                        {
                                            break;
                                        }
                                    }
                                    exitPreFilterMessageLoop = true;
                                }
                                break;
                            case WM_KEYUP:
                            case WM_SYSKEYUP:
                                // Key releases outside hosted controls are eaten.
                                if (!HaveFocus(msg.hwnd, this.Controls))
                                {
                                    eatMessage = true;
                                }
                                else
                                {
                                    RibbonUtilities.SetFocus(this);
                                }
                                break;
                        }

                        // GetMessage filtered to the message's id removes the message without
                        // dispatching it.
                        if (eatMessage)
                        {
                            // remove the message from the queue
                            Win32NativeMethods.MSG removed = default(Win32NativeMethods.MSG);
                            Win32NativeMethods.GetMessage(ref removed, IntPtr.Zero, (uint)msg.message, (uint)msg.message);
                        }
                        else if (!post_quit)
                        {
                            if (Win32NativeMethods.GetMessage(ref msg, IntPtr.Zero, 0u, 0u) != 0)
                            {
                                if (msg.message == WM_KEYDOWN || msg.message == WM_CHAR)
                                {
                                    // process this message by ourselves
                                    if (redirectToMenu)
                                    {
                                        msg.hwnd = this.Handle;
                                    }
                                }

                                Win32NativeMethods.TranslateMessage(ref msg);
                                // SEHException from the dispatched window procedure is ignored, so
                                // the loop keeps running.
                                try
                                {
                                    Win32NativeMethods.DispatchMessage(ref msg);
                                }
                                catch (SEHException) { }
                            }
                        }
                        else
                            post_quit = false;
                    }
                }
            }
        }

        /// <summary>
        /// Key tips come from the deepest open menu. The ribbon's key-tip level becomes this menu's
        /// owning command. A tip window is shown for each item with a key tip whose tip point lies
        /// vertically inside the client area, so items scrolled out of view get none. Galleries are
        /// left out.
        /// </summary>
        internal virtual IList<KeyTipItem> GetKeyTips(Graphics g, RibbonTextRenderer textRenderer)
        {
            if (ChildMenu != null)
                return ChildMenu.GetKeyTips(g, textRenderer);

            IList<KeyTipItem> keyTips = new List<KeyTipItem>();
            if (Ribbon != null)
            {
                Ribbon.keyTipLevel = DropDownItem as ICommandContainer;
                foreach (LayoutItem wi in this.flat)
                {
                    if (!(wi.Command is Gallery) && wi.Command is IKeyTipProvider)
                    {
                        IKeyTipProvider keyTiped = (IKeyTipProvider)wi.Command;
                        if (keyTiped.HasKeyTip)
                        {
                            Point center = wi.GetKeyTipLocation(g, textRenderer, Font, keyTiped.KeyTip);
                            if (center.Y < this.ClientRectangle.Bottom && center.Y >= this.ClientRectangle.Top)
                            {
                                KeyTipWindow tip = new KeyTipWindow(this.Font, parentMenu.UseCompatibleTextRendering, keyTiped.KeyTip, parentMenu.VisualStyle, this.parentMenuColorScheme);
                                tip.IsEnabled = wi.Command.IsEnabled;
                                tip.CenterText = true;
                                tip.Show(parentMenu.ParentControl, PointToScreen(center));
                                KeyTipItem w = new KeyTipItem(keyTiped.KeyTip, wi.Command, wi, tip, tip.IsEnabled);
                                keyTips.Add(w);
                            }
                        }
                    }
                }
            }
            return keyTips;
        }

        /// <summary>
        /// Returns the nearest ancestor menu whose bounds contain the screen point, or null; this
        /// menu itself is not tested.
        /// </summary>
        private PopupMenuWindow GetParentMenuAt(Win32NativeMethods.POINT cursorPos)
        {
            if (parentMenu is PopupMenuWindow)
            {
                PopupMenuWindow m1 = (PopupMenuWindow)parentMenu;
                if (m1.Bounds.Contains(cursorPos.x, cursorPos.y))
                    return m1;
                else if (m1.parentMenu is PopupMenuWindow)
                {
                    return ((PopupMenuWindow)m1.parentMenu).GetParentMenuAt(cursorPos);
                }
            }
            return null;
        }

        /// <summary>
        /// True when the screen point is inside this menu or any ancestor menu; submenus are not
        /// tested.
        /// </summary>
        private bool CheckIfMenuContainsClick(Win32NativeMethods.POINT cursorPos)
        {
            if (this.Bounds.Contains(cursorPos.x, cursorPos.y))
            {
                return true;
            }
            return parentMenu is PopupMenuWindow && ((PopupMenuWindow)parentMenu).CheckIfMenuContainsClick(cursorPos);
        }

        protected virtual ContainerControlCommand GetParentCommand(Control childControl, ref bool exitLoop)
        {
            return this.GetParentCommand(childControl, ref exitLoop, flat);
        }

        /// <summary>
        /// Finds the container control command whose control is childControl, contains it as a
        /// native child window, or is among its parents. The search also looks inside control box
        /// panels. Returns null when the control belongs to none of them.
        /// </summary>
        internal ContainerControlCommand GetParentCommand(Control childControl, ref bool exitLoop, ArrayList itemList)
        {
            if (itemList == null)
                return null;

            foreach (LayoutItem wi in itemList)
            {
                if (wi is ControlBoxPanelItem)
                {
                    ArrayList wl = new ArrayList();
                    foreach (LayoutItem wi2 in ((ControlBoxPanelItem)wi).items)
                        wl.Add(wi2);
                    ContainerControlCommand wci = GetParentCommand(childControl, ref exitLoop, wl);
                    if (wci != null)
                        return wci;
                }

                if (wi.CommandType == CommandType.ContainerControl)
                {
                    ContainerControlCommand cch = ((ContainerControlItem)wi).Command;

                    if (cch.Control != null)
                    {
                        if (cch.Control == childControl)
                            return cch;
                        if (Win32NativeMethods.IsChild(cch.Control.Handle, childControl.Handle))
                            return cch;

                        Control ctrl = RibbonUtilities.GetParent(childControl);
                        while (ctrl != null)
                        {
                            if (ctrl == cch.Control)
                                return cch;
                            ctrl = RibbonUtilities.GetParent(ctrl);
                        }
                    }
                }
            }
            return null;
        }

        internal void HideToolTip()
        {
            if (superTip != null)
            {
                superTip.HideActiveToolTip();
            }
            lastToolTipCommand = null;
        }

        /// <summary>
        /// Shows the super tip for a focused button. It hides the tip when tooltips are off, when
        /// the item has no button or empty settings, or when the focus did not come from the mouse.
        /// It does nothing while the same command stays focused. The tip uses a copy of the
        /// settings with the shortcut text appended to the header and sits 10 pixels below the item
        /// at the cursor's x. It uses the ribbon's delay, where 0 or less keeps it shown; without a
        /// ribbon the delay is 9000.
        /// </summary>
        internal void ShowToolTip(LayoutItem wi)
        {
            if (parentMenu != null && !parentMenu.ShowToolTips)
                return;
            ButtonCommand b = null;
            if (wi != null)
            {
                b = wi.Command as ButtonCommand;
            }
            if (b == null || b.SuperTipSettings.IsEmpty)
            {
                HideToolTip();
                return;
            }

            if (!showToolTipOnFocus)
            {
                HideToolTip();
                return;
            }
            if (b != lastToolTipCommand)
            {
                HideToolTip();
                lastToolTipCommand = b;
                string text = "";
                if (ShowShortcutInToolTips && b.Shortcut != Shortcut.None)
                    text += "<br/><i>" + RibbonUtilities.ShortcutToText(b.Shortcut) + "</ i>";
                Point p1 = new Point(PointToClient(Cursor.Position).X, wi.areaBounds.Bottom + 10);
                p1 = PointToScreen(p1);
                SuperTipSettings sp1 = b.SuperTipSettings.Clone();
                sp1.HeaderText += text;
                superTip.OfficeColorScheme = RibbonUtilities.ConvertOfficeColorScheme(RibbonUtilities.ConvertOfficeColorScheme(SuperTipOffice2007ColorScheme));
                superTip.Office2007CustomColor = SuperTipOffice2007CustomColor;
                if (Ribbon != null)
                {
                    if (Ribbon.SuperTipDelay <= 0)
                    {
                        superTip.ShowAlways = true;
                    }
                    else
                    {
                        superTip.ShowAlways = false;
                        superTip.AutoPopDelay = Ribbon.SuperTipDelay;
                    }
                }

                if (Ribbon != null)
                {
                    superTip.BodyWidth = Ribbon.SuperTipWidth;
                    superTip.Show(sp1, this, p1, Ribbon.SuperTipDelay);
                    return;
                }
                superTip.Show(sp1, this, p1, 9000);
            }
        }

        /// <summary>
        /// This and the two color properties below walk up the parentMenu chain to the root host. A
        /// root other than a ribbon or context menu gives false, Default or Color.Empty.
        /// </summary>
        private bool ShowShortcutInToolTips
        {
            get
            {
                if (parentMenu != null)
                {
                    if (parentMenu is PopupMenuWindow)
                        return ((PopupMenuWindow)parentMenu).ShowShortcutInToolTips;
                    if (parentMenu is Ribbon)
                        return ((Ribbon)parentMenu).ShowShortcutInToolTips;
                    if (parentMenu is RibbonContextMenu)
                        return ((RibbonContextMenu)parentMenu).ShowShortcutInToolTips;
                }
                return false;
            }
        }

        private Office2007ColorScheme SuperTipOffice2007ColorScheme
        {
            get
            {
                if (parentMenu != null)
                {
                    if (parentMenu is PopupMenuWindow)
                        return ((PopupMenuWindow)parentMenu).SuperTipOffice2007ColorScheme;
                    if (parentMenu is Ribbon)
                        return RibbonUtilities.ConvertToOffice2007OfficeColorScheme(((Ribbon)parentMenu).EffectiveOfficeColorScheme);
                    if (parentMenu is RibbonContextMenu)
                        return ((RibbonContextMenu)parentMenu).Office2007ColorScheme;
                }
                return Office2007ColorScheme.Default;
            }
        }

        private Color SuperTipOffice2007CustomColor
        {
            get
            {
                if (parentMenu != null)
                {
                    if (parentMenu is PopupMenuWindow)
                        return ((PopupMenuWindow)parentMenu).SuperTipOffice2007CustomColor;
                    if (parentMenu is Ribbon)
                        return ((Ribbon)parentMenu).EffectiveOfficeCustomColor;
                    if (parentMenu is RibbonContextMenu)
                        return ((RibbonContextMenu)parentMenu).Office2007CustomColor;
                }
                return Color.Empty;
            }
        }

        /// <summary>
        /// Acts on Enter, or a left click, on an item that is not a gallery. A container control
        /// gets focus and capture and is clicked if enabled, with the menu left open. An item with
        /// children clicked on its left part asks the menu to close and runs the command. For an
        /// item with children otherwise, a check-on-click or option button is checked and its
        /// submenu opens. Other clickable items ask the menu to close before the click.
        /// </summary>
        private void HandleNonGalleryClick(LayoutItem wi)
        {
            StopOpenSubMenuTimer();
            if (wi.Command is ContainerControlCommand)
            {
                Control control = ((ContainerControlCommand)wi.Command).Control;
                if (control != null)
                {
                    RibbonUtilities.SetFocus(control);
                    RibbonUtilities.SetControlCapture(control, true);
                }
                if (wi.Command.Enabled)
                {
                    wi.Command.InvokeOnClick();
                    return;
                }
            }
            else
            {
                if (wi.HasChildren)
                {
                    if (wi is MenuButtonItemBase)
                    {
                        MenuButtonItemBase win = wi as MenuButtonItemBase;
                        if (win != null && win.CliLeftPart)
                        {
                            CloseMenu(CommandCloseReason.CommandClicked);
                            if (wi.Command.Enabled)
                                wi.Command.InvokeOnClick();
                            return;
                        }
                    }
                    if (wi.Command.IsEnabled && wi.Command is ButtonCommand)
                    {
                        ButtonCommand cmd = (ButtonCommand)wi.Command;
                        if (cmd.CheckOnClick || cmd.ActAsOptionButton)
                            cmd.Checked = true;
                    }
                    ShowChildMenu(wi, true);
                    return;
                }
                if (wi.Command.CanBeClicked)
                {
                    CloseMenu(CommandCloseReason.CommandClicked);

                    // Launch the event
                    if (wi.Command.Enabled)
                        wi.Command.InvokeOnClick();
                }
            }
        }

        /// <summary>
        /// True when handle belongs to one of this menu's hosted controls, whether as the control
        /// itself, a native child, a managed descendant, or a form owned by this menu. With no
        /// hosted controls the result is false.
        /// </summary>
        private bool HaveFocus(IntPtr handle, Control.ControlCollection ctrl)
        {
            foreach (Control c in ctrl)
            {
                if (c.Handle == handle)
                    return true;
                if (Win32NativeMethods.IsChild(c.Handle, handle))
                    return true;
                Control ctrl2 = Control.FromHandle(handle);
                if (ctrl2 != null)
                {
                    Form frm = ctrl2.FindForm();
                    if (frm != null && frm.Owner == this)
                        return true;
                    ctrl2 = RibbonUtilities.GetParent(ctrl2);
                    while (ctrl2 != null)
                    {
                        if (ctrl2 == c)
                            return true;
                        ctrl2 = RibbonUtilities.GetParent(ctrl2);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// True when handle is the window of one of the ancestor menus; this menu is not included.
        /// </summary>
        private bool ContainsMenu(IntPtr handle)
        {
            if (parentMenu is PopupMenuWindow)
            {
                PopupMenuWindow m1 = (PopupMenuWindow)parentMenu;
                while (m1 != null)
                {
                    if (m1.Handle == handle)
                        return true;
                    if (m1.parentMenu is PopupMenuWindow)
                        m1 = (PopupMenuWindow)m1.parentMenu;
                    else
                        m1 = null;
                }
            }
            return false;
        }

        /// <summary>
        /// Starts the 400 ms submenu-open delay, creating the timer on first use.
        /// </summary>
        private void StartOpenSubMenuTimer()
        {
            if (openSubMenuTimer == null)
            {
                openSubMenuTimer = new Timer();
                openSubMenuTimer.Interval = 400;
                openSubMenuTimer.Tick += new EventHandler(OnOpenSubMenuTimerTick);
            }
            openSubMenuTimer.Start();
        }

        /// <summary>
        /// Clears the field before stopping and disposing the timer, so a later start creates a new
        /// one. Errors while stopping are ignored.
        /// </summary>
        internal void StopOpenSubMenuTimer()
        {
            try
            {
                if (openSubMenuTimer != null)
                {
                    Timer t = openSubMenuTimer;
                    openSubMenuTimer = null;
                    t.Stop();
                    if (t != null)
                    {
                        t.Tick -= new EventHandler(OnOpenSubMenuTimerTick);
                        if (t != null)
                        {
                            t.Dispose(); t = null;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Starts the close delay only when none is pending, so a running delay keeps its interval.
        /// </summary>
        private void StartCloseSubMenuTimer(int new_timeout_value_in_msec)
        {
            if (closeSubMenuTimer == null)
            {
                closeSubMenuTimer = new Timer();
                closeSubMenuTimer.Tick += new EventHandler(OnCloseSubMenuTimerTick);
                closeSubMenuTimer.Interval = new_timeout_value_in_msec;
                closeSubMenuTimer.Start();
            }
        }

        private void StopCloseSubMenuTimer()
        {
            try
            {
                if (closeSubMenuTimer != null)
                {
                    Timer t = closeSubMenuTimer;
                    closeSubMenuTimer = null;
                    t.Stop();
                    if (t != null)
                    {
                        t.Tick -= new EventHandler(OnCloseSubMenuTimerTick);
                        if (t != null)
                        {
                            t.Dispose(); t = null;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Opens the submenu of wi unless that submenu is already open. Any other open submenu must
        /// close first, and the command must allow opening. The new menu keeps the size style and
        /// opens beside the item, or below it inside a ribbon-group popup. selectItem makes it
        /// focus its first item. Outside design mode, ShowMenuInternal blocks in the submenu's
        /// loop.
        /// </summary>
        internal virtual void ShowChildMenu(LayoutItem wi, bool selectItem)
        {
            if (ChildMenu == null ||
                ChildMenu.ownerItem.Command != wi.Command)
            {
                if (this.CloseChildMenu(CommandCloseReason.CommandFocused))
                {
                    DropDownCommand dc = wi.Command as DropDownCommand;
                    if (dc != null && dc.MayOpenDropDown())
                    {
                        PopupMenuWindow m1 = new PopupMenuWindow(this, dc.Commands, wi,
                                                          wi.Command as DropDownCommand);
                        m1.defaultSizeStyle = defaultSizeStyle;
                        if (popupType != PopupMenuType.RibbonGroupCommands)
                        {
                            m1.positionBelow = false;
                            m1.positionFlipped = false;
                        }

                        m1.selectFirstAvailable = selectItem;
                        m1.ShowMenuInternal(PointToScreen(wi.areaBounds.Location));
                    }
                }
            }
        }

        /// <summary>
        /// Both mark work for the next paint and invalidate this window together with its child
        /// controls.
        /// </summary>
        internal void RecalculateItemPositions()
        {
            requiresRecalculate = true;
            this.Invalidate(true);
        }

        internal void RemeasureItems()
        {
            requiresRemeasure = true;
            this.Invalidate(true);
        }

        /// <summary>
        /// Remeasures when allMenus is set, when the command is one of this menu's commands, or
        /// when it belongs to a gallery. The same request is then passed down the chain.
        /// </summary>
        internal void RecalculateSizesAndItemPositions(CommandBase command, bool allMenus)
        {
            if (allMenus || ItemCollection != null && ItemCollection.Contains(command))
            {
                RemeasureItems();
            }
            if (command != null && command.ParentCommand is Gallery)
            {
                RemeasureItems();
            }

            if (ChildMenu != null)
                ChildMenu.RecalculateSizesAndItemPositions(command, allMenus);
        }

        /// <summary>
        /// Repaints this menu and every open submenu below it.
        /// </summary>
        internal void InvalidateMenuChain()
        {
            this.Invalidate();
            if (ChildMenu != null)
                ChildMenu.InvalidateMenuChain();
        }

        /// <summary>
        /// True when the point lies outside a box of twice the system drag size, centered on the
        /// press point. Example with a 4 by 4 drag size and a press at (10, 10): the box covers 6
        /// to 13 in each direction, so (14, 10) is beyond it.
        /// </summary>
        internal bool IsBeyondDragSize(int mouseX, int mouseY, Point mouseDownLocation)
        {
            Size d = SystemInformation.DragSize;
            Rectangle r = new Rectangle(mouseDownLocation.X - d.Width, mouseDownLocation.Y - d.Height,
                                        d.Width * 2, d.Height * 2);

            if (!r.Contains(mouseX, mouseY))
                return true;
            return false;
        }

        /// <summary>
        /// Ends a resize. Canceling restores the start size and remeasures; otherwise mouse capture
        /// is released. The press point is cleared and the current size becomes the new start size.
        /// </summary>
        private void EndResize(bool canceled)
        {
            if (canceled)
            {
                this.Size = oldSize;
                this.RemeasureItems();
            }
            else if (this.Capture)
                RibbonUtilities.SetControlCapture(this, false);

            collectMouseMoveLocation = false;
            resizeMouseDownLocation = Point.Empty;
            oldSize = this.Size;
        }

        /// <summary>
        /// Starts a design-time drag of the selected command. The submenu is closed first, and
        /// drops are accepted only while DoDragDrop runs.
        /// </summary>
        private void StartDragItem()
        {
            dragMouseDownLocation = Point.Empty;
            this.AllowDrop = true;
            ChildMenu = null;
            DesignerDragData dd1 = new DesignerDragData(DesignSelectedItem);
            this.DoDragDrop(dd1, DragDropEffects.All);

            this.AllowDrop = false;
        }

        /// <summary>
        /// Applies one resize step from the last grip point to mouseMovePoint. Height cannot fall
        /// below two scroll arrows plus 4 plus the grip bar; with 17-pixel arrows and an 8-pixel
        /// bar that is 46. At the limit, the step is clamped and delayToSetSize waits for the
        /// pointer to return to the grip. Galleries take the change through BoxSize, and the menu
        /// grows only by the change in their viewport. Width changes only in two-way mode and not
        /// below the widest item.
        /// </summary>
        private void doChangeMouseDownSize(Point mouseMovePoint)
        {
            collectMouseMoveLocation = true;
            RibbonUtilities.SetControlCapture(this, true);
            if (delayToSetSize)
            {
                if (mouseMovePoint.Y < dragRect.Top)
                    return;
                delayToSetSize = false;
            }
            int addW = 0;
            int addY = mouseMovePoint.Y - resizeMouseDownLocation.Y;
            int withSc = SystemInformation.VerticalScrollBarArrowHeight * 2 + 4;
            withSc += messageRect.Height;
            MenuGalleryItem gallWin;
            if (Size.Height + addY < withSc)
            {
                delayToSetSize = true;
                mouseMovePoint.Y = dragRect.Top;
                addY = withSc - this.Size.Height;
            }

            foreach (LayoutItem win in flat)
            {
                Size s;
                if (win.CommandType == CommandType.Gallery)
                {
                    gallWin = win as MenuGalleryItem;
                    if (this.dropDownResizeMode == DropDownResizeMode.Both)
                    {
                        addW = mouseMovePoint.X - resizeMouseDownLocation.X;
                        if (this.Size.Width + addW < menuItemFullTextMaxLength)
                        {
                            delayToSetSize = true;
                            mouseMovePoint.X = dragRect.X;
                            addW = menuItemFullTextMaxLength - this.Size.Width;
                        }
                    }
                    s = gallWin.ViewportSize;

                    gallWin.BoxSize = new Size(gallWin.ViewportSize.Width + addW, gallWin.ViewportSize.Height + addY);

                    Size newSize = gallWin.ViewportSize;
                    addY = newSize.Height - s.Height;
                    addW = newSize.Width - s.Width;
                    if (s.Height == gallWin.ViewportSize.Height && !dragRect.Contains(dragRect.X, mouseMovePoint.Y))
                        mouseMovePoint.Y = dragRect.Top;
                    if (s.Width == gallWin.ViewportSize.Width && mouseMovePoint.X < dragRect.X && !dragRect.Contains(mouseMovePoint.X, dragRect.Y))
                        mouseMovePoint.X = dragRect.X;
                }
            }
            resizeMouseDownLocation = mouseMovePoint;
            this.Size = new Size(this.Size.Width + addW, this.Size.Height + addY);
            RecalculateItemPositions();
            this.Update();
            // The parent menu and the host form are repainted at once, so the area the menu gave
            // up is redrawn during the drag.
            if (parentMenu != null && parentMenu.ParentForm != null)
            {
                if (parentMenu is PopupMenuWindow)
                    ((PopupMenuWindow)parentMenu).Update();
                parentMenu.ParentForm.Invalidate();
                parentMenu.ParentForm.Update();
            }
        }

        /// <summary>
        /// A gallery under the cursor scrolls itself by delta. Otherwise only the sign of delta is
        /// used on the menu's scroll bar, and VerticalScrollPosition is then updated from the bar.
        /// </summary>
        private void OnWheelOfMouse(int delta)
        {
            Point location = PointToClient(Cursor.Position);
            LayoutItem item = FindItemFromPoint(location.X, location.Y);
            if (item is MenuGalleryItem)
            {
                ((MenuGalleryItem)item).ScrollBy(delta);
                return;
            }
            if (verticalScrollBar != null)
            {
                if (delta < 0)
                    verticalScrollBar.d(verticalScrollBar.k() + verticalScrollBar.l());
                else if (delta > 0)
                    verticalScrollBar.d(verticalScrollBar.k() - verticalScrollBar.l());
                VerticalScrollPosition = verticalScrollBar.k();
            }
        }

        /// <summary>
        /// Activates the MDI child stored in Tag and ends the loop, after which the menu chain
        /// closes.
        /// </summary>
        private void OnMdiWindowClick(object sender, CommandEventArgs e)
        {
            if (e.Command.Tag != null && e.Command.Tag is Form)
            {
                Form frm = e.Command.Tag as Form;
                UIPermission up = new UIPermission(UIPermissionWindow.AllWindows);
                up.Assert();
                try
                {
                    frm.Activate();
                }
                finally
                {
                    CodeAccessPermission.RevertAssert();
                }
            }
            exitPreFilterMessageLoop = true;
        }

        private void OnVerticalScroll(object sender, ScrollEventArgs e)
        {
            this.VerticalScrollPosition = e.NewValue;
        }

        private void OnScrollBarMouseUp(object sender, MouseEventArgs e)
        {
            this.PressedScrollBar = null;
        }

        private void OnScrollBarMouseDown(object sender, MouseEventArgs e)
        {
            this.PressedScrollBar = verticalScrollBar;
        }

        /// <summary>
        /// Once the delay has passed, closes the submenu if the cursor is not over it; otherwise
        /// the submenu stays open.
        /// </summary>
        private void OnCloseSubMenuTimerTick(object sender, EventArgs e)
        {
            StopCloseSubMenuTimer();
            if (childMenu != null)
            {
                Point p = childMenu.PointToClient(Cursor.Position);
                if (!childMenu.ClientRectangle.Contains(p))
                {
                    CloseChildMenu(CommandCloseReason.CommandFocused);
                }
            }
        }

        /// <summary>
        /// After the hover delay, the focused item's submenu opens, with errors ignored. When the
        /// focused item has no submenu, the open submenu closes.
        /// </summary>
        private void OnOpenSubMenuTimerTick(object sender, EventArgs e)
        {
            StopOpenSubMenuTimer();
            if (!IsDisposed && !Disposing)
            {
                if (focusItem != null && focusItem.HasChildren)
                {
                    try
                    {
                        ShowChildMenu(focusItem, false);
                    }
                    catch { }
                    return;
                }
                CloseChildMenu(CommandCloseReason.CommandFocused);
            }
        }

        /// <summary>
        /// Passes a submenu's DropDown event on as this menu's own, so handlers on the first menu
        /// hear about every menu in the chain.
        /// </summary>
        private void OnChildMenuDropDown(object sender, CommandEventArgs e)
        {
            OnDropDown(e);
        }

        /// <summary>
        /// Tracks the hosted control under the mouse, so DoPopMenu can send it WM_MOUSELEAVE.
        /// </summary>
        protected void OnControlMouseEnter(object sender, EventArgs e)
        {
            Control c = sender as Control;
            if (c != null)
            {
                wheelCatcher = c.Handle;
            }
        }

        protected void OnControlMouseLeave(object sender, EventArgs e)
        {
            wheelCatcher = IntPtr.Zero;
        }

        /// <summary>
        /// Mirrors the designer selection in the menu chain and returns true when the selection
        /// lies in this menu or below. Any edit ends first, and galleries lose their selected
        /// entries. Selecting the menu's own command clears the design selection, a gallery entry
        /// is selected inside its gallery, and a listed command becomes DesignSelectedItem.
        /// Otherwise the child menu is asked, and the chain closes when no menu holds the
        /// selection. An empty selection is cleared down the chain and returns false.
        /// </summary>
        internal virtual bool OnComponentSelected(ISelectionService s)
        {
            EndItemEdit(false);
            if (s != null && s.SelectionCount > 0)
            {
                // reset state of subgalleries
                foreach (LayoutItem win in flat)
                {
                    if (win is MenuGalleryItem)
                        ((MenuGalleryItem)win).SelectedCommand = null;
                }

                foreach (Component v2 in s.GetSelectedComponents())
                {
                    if (v2 is CommandBase)
                    {
                        CommandBase wc = v2 as CommandBase;

                        if (DropDownItem == v2)
                        {
                            DesignSelectedItem = null;
                            return true;
                        }

                        bool gallItem = wc is GalleryItem;
                        foreach (LayoutItem win in flat)
                        {
                            if (gallItem)
                            {
                                if (win.Command != wc.ParentCommand)
                                    continue;

                                if (win is MenuGalleryItem)
                                    ((MenuGalleryItem)win).SelectedCommand = wc;
                                else
                                    DesignSelectedItem = null;
                                return true;
                            }
                            if (win.Command == wc)
                            {
                                DesignSelectedItem = win;
                                return true;
                            }
                        }
                    }
                }
                DesignSelectedItem = null;
                if (ChildMenu != null)
                {
                    if (!ChildMenu.OnComponentSelected(s))
                    {
                        ClosePopup();
                        return false;
                    }
                    return true;
                }
                ClosePopup();
            }
            else
            {
                DesignSelectedItem = null;
                if (ChildMenu != null)
                {
                    ChildMenu.OnComponentSelected(s);
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// In design mode the menu stays inactive when clicked, and losing application activation
        /// ends any edit and closes an unowned menu. At run time, losing activation closes the menu
        /// unless it was meant to take focus, and clicks do not activate it. Characters go to key
        /// tips in key-tip mode and to mnemonics otherwise.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
        protected override void WndProc(ref Message m)
        {
            if (designInMenu)
            {
                if (m.Msg == WM_ACTIVATEAPP)
                {
                    EndItemEdit(false);
                    if (this.Owner == null)
                        this.ClosePopup();
                }
                else if (m.Msg == WM_MOUSEACTIVATE)
                {
                    m.Result = (IntPtr)MA_NOACTIVATE;
                    return;
                }
                base.WndProc(ref m);
                return;
            }

            switch (m.Msg)
            {
                case WM_ACTIVATEAPP:
                    if (!takeFocusOnShow)
                        CloseMenu(CommandCloseReason.AppFocusChange);
                    return;

                case WM_MOUSEACTIVATE:
                    m.Result = (IntPtr)MA_NOACTIVATE;
                    return;

                case WM_CHAR:
                    if (Ribbon != null && Ribbon.IsInKeyTipMode())
                    {
                        Ribbon.ProcessKeyTipChar((char)(int)m.WParam);
                        return;
                    }
                    ProcessChar((char)(int)m.WParam);
                    return;
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Fills the background, runs any pending remeasure or relayout, and then paints group by
        /// group. Small-button groups get an image margin strip as wide as the small image plus 8,
        /// which is 24 for 16-pixel images. Only items that meet the clip rectangle are painted.
        /// Design highlights, the grip and the border come last.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            using (Brush brush2 = new SolidBrush(parentMenuColorScheme.MenuPanelBackColor3))
            {
                e.Graphics.FillRectangle(brush2, this.ClientRectangle);
            }

            if (flat != null && flat.Count > 0)
            {
                RibbonTextRenderer textRenderer = new RibbonTextRenderer(!parentMenu.UseCompatibleTextRendering);
                textRenderer.ShowHotkeyPrefix = true;

                if (requiresRemeasure)
                    ComputeMenuBounds(e.Graphics);
                if (requiresRecalculate)
                    ComputeLayout(e.Graphics, textRenderer);

                Color darkFore = this.ForeColor;

                if (this.Ribbon != null)
                    darkFore = this.Ribbon.ForeColorDark;
                else
                    darkFore = parentMenu.ColorScheme.ForeColor;

                // paint the image margin rect first
                foreach (MenuItemGroup container in containers)
                {
                    if (container.ButtonType == CommandType.SmallButton)
                    {
                        Rectangle collectionRect = new Rectangle(cliprect.X,
                          container.items[0].areaBounds.Top,
                          parentMenu.SmallImageSize.Width + 8,
                          container.blz());
                        DrawImageMargin(e.Graphics, collectionRect, parentMenu.ColorScheme);
                    }

                    foreach (LayoutItem win in container.items)
                    {
                        Rectangle rect1 = Rectangle.Intersect(e.ClipRectangle, win.areaBounds);
                        if (rect1.Width > 0 && rect1.Height > 0)
                        {
                            win.Paint(e.Graphics, textRenderer, parentMenu.ColorScheme,
                                      this.Font, darkFore, e.ClipRectangle);
                        }
                    }
                }
            }
            if (designInMenu)
            {
                DrawSelectedItem(e.Graphics);
            }
            if (dropDownResizeMode != DropDownResizeMode.None)
            {
                DrawDragHandle(e.Graphics);
            }

            DrawBorder(e.Graphics);
        }

        /// <summary>
        /// Mouse moves drive resizing, design drags and hover. A pending grip press becomes a
        /// resize once the mouse passes the drag size, and a design press likewise starts a drag.
        /// Over a held scroll bar nothing changes, and over the grip bar focus clears. In design
        /// mode only the hot item follows the mouse. Otherwise the item under the mouse gets focus,
        /// with tooltips allowed. An item with children not yet open leaves key-tip mode and starts
        /// the submenu timer.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.X == lastMouseMovePosition.X && e.Y == lastMouseMovePosition.Y) return;
            lastMouseMovePosition = new Point(e.X, e.Y);
            mousePassedInsideMenu = true;
            if (ownerItem != null)
            {
                // Keeps the parent's selection on the item that opened this menu while the mouse
                // is inside it.
                parentMenu.SelectedItem = ownerItem;
            }

            if (!resizeMouseDownLocation.IsEmpty)
            {
                // resize the menu
                if (collectMouseMoveLocation || IsBeyondDragSize(e.X, e.Y, resizeMouseDownLocation))
                {
                    FocusItem = null;
                    doChangeMouseDownSize(new Point(e.X, e.Y));
                    return;
                }
            }

            // start dragging the selected command
            if (!dragMouseDownLocation.IsEmpty && IsBeyondDragSize(e.X, e.Y, dragMouseDownLocation))
            {
                this.StartDragItem();
                return;
            }

            if (pressedScrollBar != null && pressedScrollBar.Capture)
            {
                return;
            }
            if (messageRect.Contains(e.X, e.Y))
            {
                FocusItem = null;
                return;
            }

            LayoutItem wi = FindItemFromPoint(e.X, e.Y);

            if (designInMenu)
            {
                if (wi is NewCommandDesignerItem) wi.OnMouseMove(e);
                DesignHotItem = wi;
                if (wi is MenuGalleryItem)
                {
                    MenuGalleryItem gall = wi as MenuGalleryItem;
                    gall.HoverItem = gall.GetItemAt(e.X, e.Y);
                }
                return;
            }

            if (wi != null)
            {
                wi.OnMouseMove(e);
            }

            if (wi != FocusItem)
            {
                showToolTipOnFocus = true;
                FocusItem = wi;
                showToolTipOnFocus = false;
                if (FocusItem != null && wi != null && wi.Command != null && wi.HasChildren)
                {
                    if (ChildMenu == null ||
                        ChildMenu.ownerItem != wi)
                    {
                        if (this.Ribbon != null)
                            this.Ribbon.SetKeyTipMode(false);
                        StartOpenSubMenuTimer();
                    }
                }
            }
        }

        // Tells the items the mouse entered and left while a control inside the menu holds the mouse.
        protected void TrackMouseLeave(LayoutItem item)
        {
            // The leave goes to the old item's owner before the enter goes to the new one; the
            // same item twice raises nothing.
            if (item == mouseItem)
                return;
            if (mouseItem != null && mouseItem.Owner is IMouseEventTarget)
                ((IMouseEventTarget)mouseItem.Owner).InvokeMouseLeave();
            mouseItem = item;
            if (item != null && item.Owner is IMouseEventTarget)
                ((IMouseEventTarget)item.Owner).InvokeMouseEnter();
        }

        /// <summary>
        /// Leaving the window clears focus and the design hot item and hides the ribbon super tip.
        /// By the FocusItem rule, focus stays on an item whose submenu is open.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            mousePassedInsideMenu = false;

            FocusItem = null;
            DesignHotItem = null;
            if (this.Ribbon != null)
            {
                this.Ribbon.ShowSuperTip(null);
                this.Ribbon.HideSuperTip();
            }
        }

        /// <summary>
        /// A press leaves key-tip mode, and a press on the grip records the start size and point
        /// for a resize. In design mode the new-item button handles the press, and a gallery press
        /// picks the entry under the cursor. A command with a parent command is then selected and
        /// armed for dragging. At run time, control box panels always get the press, and other
        /// items get it only when their command is enabled.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (this.Ribbon != null)
                this.Ribbon.SetKeyTipMode(false);
            if (dragRect.Contains(e.X, e.Y))
            {
                // store starting mouse location
                oldSize = this.Size;
                resizeMouseDownLocation = new Point(e.X, e.Y);
                return;
            }
            if (designInMenu)
            {
                LayoutItem wi = FindItemFromPoint(e.X, e.Y);
                if (wi != null)
                {
                    if (wi is NewCommandDesignerItem)
                    {
                        wi.OnMouseDown(e);
                        return;
                    }
                    if (wi.CommandType == CommandType.Gallery)
                    {
                        LayoutItem witemp = ((MenuGalleryItem)wi).GetItemAt(e.X, e.Y);
                        if (witemp != null)
                            wi = witemp;
                    }
                    if (wi.Command != null && wi.Command.ParentCommand != null)
                    {
                        dragMouseDownLocation = new Point(e.X, e.Y);
                        SelectComponent(wi.Command);
                        return;
                    }
                }
            }
            else
            {
                LayoutItem wi = FindItemFromPoint(e.X, e.Y);
                if (wi is ControlBoxPanelItem)
                {
                    wi.OnMouseDown(e);
                    return;
                }
                if (wi != null && wi.Command != null && wi.Command.Enabled)
                    wi.OnMouseDown(e);
            }
        }

        /// <summary>
        /// A release ends a pending drag, and a left release ends a resize. In design mode a left
        /// release starts a rename or activates an item, and a right release opens the design menu.
        /// At run time control box panels get the release. On enabled commands, galleries and
        /// non-left buttons pass it to the item; a right release first opens the ribbon's quick
        /// customize menu and closes the chain. A left release on any other item is handled as a
        /// click.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            dragMouseDownLocation = Point.Empty;
            if (collectMouseMoveLocation)
            {
                if (e.Button != MouseButtons.Left)
                    return;
                EndResize(false);
                return;
            }

            // DESIGN TIME
            if (designInMenu)
            {
                LayoutItem wi = FindItemFromPoint(e.X, e.Y);
                if (wi != null)
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        DoDesignMouseUp(wi, e);
                        return;
                    }
                    if (e.Button == MouseButtons.Right)
                    {
                        ShowDesignContextMenu(wi);
                    }
                }
                return;
            }

            LayoutItem wi2 = FindItemFromPoint(e.X, e.Y);
            if (wi2 is ControlBoxPanelItem)
            {
                wi2.OnMouseUp(e);
                return;
            }
            if (wi2 != null && wi2.Command != null && wi2.Command.Enabled)
            {
                if (wi2.CommandType == CommandType.Gallery || e.Button != MouseButtons.Left)
                {
                    if (Ribbon != null && e.Button == MouseButtons.Right)
                    {
                        ((ICommandHost)Ribbon).ShowQuickCustomizeMenu(wi2.Command);
                        ClosePopup();
                    }
                    wi2.OnMouseUp(e);
                    return;
                }
                if (wi2.Command is IMouseEventTarget)
                    HandleNonGalleryClick(wi2);
            }
        }

        /// <summary>
        /// Entering a submenu marks its owner item as selected in the parent.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            mousePassedInsideMenu = true;
            if (parentMenu is PopupMenuWindow)
            {
                parentMenu.SelectedItem = ownerItem;
            }
        }

        /// <summary>
        /// Design-time drags show Copy with Ctrl held and Move otherwise, and focus the item under
        /// the cursor. The new-item button refuses drops.
        /// </summary>
        protected override void OnDragOver(DragEventArgs drgevent)
        {
            if (drgevent.Data.GetDataPresent(typeof(DesignerDragData)))
            {
                Point p = this.PointToClient(new Point(drgevent.X, drgevent.Y));
                LayoutItem wi = this.FindItemFromPoint(p.X, p.Y);
                if (!(wi is NewCommandDesignerItem))
                {
                    if (Control.ModifierKeys == Keys.Control)
                        drgevent.Effect = DragDropEffects.Copy;
                    else
                        drgevent.Effect = DragDropEffects.Move;
                    FocusItem = wi;
                }
                else
                {
                    drgevent.Effect = DragDropEffects.None;
                    FocusItem = null;
                }
            }
            base.OnDragOver(drgevent);
        }

        protected override void OnDragLeave(EventArgs e)
        {
            this.FocusItem = null;
            base.OnDragLeave(e);
        }

        /// <summary>
        /// Inserts the dragged command at the index of the item it is dropped on, after raising the
        /// change notice that fits the host, and then remeasures. Dropping on the dragged item
        /// itself or on empty space changes nothing.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs e)
        {
            FocusItem = null;
            if (e.Data.GetDataPresent(typeof(DesignerDragData)))
            {
                DesignerDragData dd = (DesignerDragData)e.Data.GetData(typeof(DesignerDragData));
                Point p = this.PointToClient(new Point(e.X, e.Y));
                LayoutItem wi = this.FindItemFromPoint(p.X, p.Y);
                if (wi != null && wi != dd.LayoutItem)
                {
                    int index = flat.IndexOf(wi);
                    if (this.parentMenu is RibbonContextMenu)
                        RibbonContextMenu.SetDirty((Component)(parentMenu as RibbonContextMenu), "Commands");
                    else if (parentMenu is CommandBase)
                    {
                        if (this.Ribbon != null)
                            this.Ribbon.RaiseComponentChanging((Component)(parentMenu as CommandBase), "DropDown");
                        if (RibbonContextMenu != null)
                            RibbonContextMenu.SetDirty((Component)(parentMenu as CommandBase), "DropDown");
                        if (RibbonStatusBar != null)
                            RibbonStatusBar.UpdateDesignerSelection((Component)(parentMenu as CommandBase), "DropDown");
                    }
                    else if (this.parentMenu is Ribbon)
                        this.Ribbon.RaiseComponentChanging((Component)Ribbon, "DropDown");
                    else if (this.parentMenu is RibbonStatusBar)
                        RibbonStatusBar.UpdateDesignerSelection((Component)(parentMenu as RibbonStatusBar), "DropDown");
                    ItemCollection.InsertInternal(index, dd.LayoutItem.Command);
                    RemeasureItems();
                }
            }
            base.OnDragDrop(e);
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            e.Control.MouseEnter += new EventHandler(OnControlMouseEnter);
            e.Control.MouseLeave += new EventHandler(OnControlMouseLeave);
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            e.Control.MouseEnter -= new EventHandler(OnControlMouseEnter);
            e.Control.MouseLeave -= new EventHandler(OnControlMouseLeave);
        }

        #region Event handling
        /// <summary>
        /// Handlers are stored in the form's Events list under DropDownEvent. OnDropDown raises the
        /// event when the menu shows and for every submenu that shows below it.
        /// </summary>
        public event CommandEventHandler DropDown
        {
            add { Events.AddHandler(DropDownEvent, value); }
            remove { Events.RemoveHandler(DropDownEvent, value); }
        }

        protected virtual void OnDropDown(CommandEventArgs e)
        {
            CommandEventHandler handler = this.Events[DropDownEvent] as CommandEventHandler;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// The shadow follows the size and stays 4 pixels larger in each direction.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            if (shadow != null)
            {
                shadow.MoveShadow(new Rectangle(Location, new Size(Bounds.Width + 4, Bounds.Height + 4)));
            }
            base.OnResize(e);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Hiding destroys the shadow, hides the submenu without its own animation and then
        /// animates this window out. Showing creates a shadow 3 or 4 pixels larger, depending on
        /// the kind of popup.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (!Visible)
            {
                if (shadow != null)
                {
                    shadow.DestroyHandle();
                    shadow = null;
                }
                if (childMenu != null)
                {
                    childMenu.animateOnHide = false;
                    childMenu.Visible = false;
                    childMenu.animateOnHide = true;
                }

                if (animateOnHide)
                {
                    NativeMethods.AnimateWindow(Handle, HideAnimationTime, HideAnimationFlags);
                }
            }
            else if (shadow == null && !designInMenu && RibbonUtilities.SupportsLayeredWindows())
            {
                shadow = new MenuShadowWindow(parentMenuColorScheme.WindowShadowColor);
                if (this is GroupPopupWindow || this is MinimizedRibbonPopup)
                    shadow.ControlBounds(new Rectangle(Location, new Size(Bounds.Width + 4, Bounds.Height + 3)));
                else if (this is QuickAccessOverflowWindow)
                    shadow.ControlBounds(new Rectangle(Location, new Size(Bounds.Width + 3, Bounds.Height + 3)));
                else
                    shadow.ControlBounds(new Rectangle(Location, new Size(Bounds.Width + 4, Bounds.Height + 4)));
            }
        }

        /// <summary>
        /// At design time, Enter finishes an edit or starts one on the selected item, Escape
        /// cancels an edit and F2 starts one. These keys are consumed.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (designInMenu)
            {
                Keys key = keyData;
                switch (key)
                {
                    case Keys.Return:
                        if (editItem != null)
                            EndItemEdit(false);
                        else if (DesignSelectedItem != null)
                            BeginItemEdit(DesignSelectedItem);
                        return true;
                    case Keys.Escape:
                        EndItemEdit(true);
                        return true;
                    case Keys.F2:
                        if (DesignSelectedItem != null)
                            BeginItemEdit(DesignSelectedItem);
                        return true;
                }
            }
            return base.ProcessDialogKey(keyData);
        }
        #endregion

        /// <summary>
        /// Items 4 pixels high or less get a 4-pixel frame moved up 2, so separators still show a
        /// visible outline.
        /// </summary>
        private void DrawTickedLine(Graphics graphics, Rectangle rect1, DashStyle line)
        {
            Pen pen = new Pen(Color.Black);
            pen.DashStyle = line;
            if (rect1.Height <= 4)
            {
                rect1.Y -= 2;
                rect1.Height = 4;
            }
            RibbonUtilities.DrawRectangleCorner(graphics, pen, rect1);
            pen.Dispose();
        }

        /// <summary>
        /// Design overlay: a dotted frame on the hot item and a solid frame on the selected one.
        /// When more than one component is selected, every selected command gets a dotted frame.
        /// The item being renamed gets neither the hot nor the selected frame.
        /// </summary>
        protected void DrawSelectedItem(Graphics g)
        {
            if (DesignHotItem != null && !(DesignHotItem is NewCommandDesignerItem) && DesignHotItem.Command != editingCommand)
            {
                DrawTickedLine(g, DesignHotItem.areaBounds, DashStyle.Dot);
            }
            if (DesignSelectedItem != null && DesignSelectedItem.Command != editingCommand)
            {
                DrawTickedLine(g, DesignSelectedItem.areaBounds, DashStyle.Solid);
            }

            if (parentMenu.Site != null)
            {
                ISelectionService v5 = (ISelectionService)parentMenu.Site.GetService(typeof(ISelectionService));
                if (v5 != null && v5.SelectionCount > 1)
                {
                    foreach (Component v4 in v5.GetSelectedComponents())
                    {
                        if (v4 is CommandBase)
                        {
                            foreach (LayoutItem wii in flat)
                            {
                                if (wii.Command == v4)
                                {
                                    DrawTickedLine(g, wii.areaBounds, DashStyle.Dot);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        protected virtual void DrawBorder(Graphics g)
        {
            using (Pen pen = new Pen(parentMenuColorScheme.MenuBorder))
            {
                RibbonUtilities.DrawRectangleCorner(g, pen, this.ClientRectangle);
            }
        }

        /// <summary>
        /// Draws the grip bar with a gradient from white and a top border line. Height-only mode
        /// draws four 2 by 2 dots, 5 pixels apart, centered in the bar; a bar at x 2 and 196 wide
        /// puts them at 91, 96, 101 and 106. Two-way mode draws three dots in a triangle inside the
        /// drag square.
        /// </summary>
        private void DrawDragHandle(Graphics g)
        {
            if (messageRect.Height > 0 && messageRect.Width > 0)
            {
                Rectangle r1 = messageRect;
                r1.Y--;
                Brush v5 = new LinearGradientBrush(r1, Color.White,
                                                   parentMenuColorScheme.MenuResizeBarBackgroundGradient,
                                                   LinearGradientMode.Vertical);

                g.FillRectangle(v5, messageRect);

                using (Pen pen = new Pen(parentMenuColorScheme.MenuResizeBarBorder))
                {
                    g.DrawLine(pen, messageRect.X, messageRect.Y, messageRect.Right - 1, messageRect.Y);
                }
                v5.Dispose();
                if (dropDownResizeMode == DropDownResizeMode.Height)
                {
                    int pw = 17;
                    int px = messageRect.X + (messageRect.Width - pw) / 2;
                    int py = messageRect.Y + (messageRect.Height - 2) / 2;
                    for (int i = 0; i < 4; i++)
                    {
                        g.FillRectangle(Brushes.White, new Rectangle(px - 1, py + 1, 2, 2));
                        using (Pen pen = new Pen(parentMenuColorScheme.ResizeGripperColor1))
                        {
                            g.DrawLine(pen, px, py, px + 0.5f, py);
                        }
                        using (Pen pen = new Pen(parentMenuColorScheme.ResizeGripperColor2))
                        {
                            g.DrawLine(pen, px + 1, py, px + 1.5f, py);
                        }
                        using (Pen pen = new Pen(parentMenuColorScheme.ResizeGripperColor3))
                        {
                            g.DrawLine(pen, px, py + 1, px + 0.5f, py + 1);
                        }
                        using (Pen pen = new Pen(parentMenuColorScheme.ResizeGripperColor4))
                        {
                            g.DrawLine(pen, px + 1, py + 1, px + 1.5f, py + 1);
                        }
                        px += 5;
                    }
                }
                else // draw resize point in both direction
                {
                    int pw2 = 6;
                    int px2 = dragRect.Right - (dragRect.Width - pw2) / 2 - 2;
                    int py2 = dragRect.Y + (dragRect.Height - pw2) / 2 + 1;
                    g.FillRectangle(Brushes.White, new Rectangle(px2 - 1, py2 + 1, 2, 2));

                    using (Pen pen = new Pen(parentMenuColorScheme.ResizeGripperColor1))
                    {
                        g.DrawLine(pen, px2, py2, px2 + 0.5f, py2);
                    }
                    using (Pen pen = new Pen(parentMenuColorScheme.ResizeGripperColor2))
                    {
                        g.DrawLine(pen, px2 + 1, py2, px2 + 1.5f, py2);
                    }
                    using (Pen pen = new Pen(parentMenuColorScheme.ResizeGripperColor3))
                    {
                        g.DrawLine(pen, px2, py2 + 1, px2 + 0.5f, py2 + 1);
                    }
                    using (Pen pen = new Pen(parentMenuColorScheme.ResizeGripperColor4))
                    {
                        g.DrawLine(pen, px2 + 1, py2 + 1, px2 + 1.5f, py2 + 1);
                    }
                    py2 += 4;
                    g.FillRectangle(Brushes.White, new Rectangle(px2 - 1, py2 + 1, 2, 2));
                    using (Pen pen = new Pen(parentMenuColorScheme.ResizeGripperColor1))
                    {
                        g.DrawLine(pen, px2, py2, px2 + 0.5f, py2);
                    }
                    using (Pen pen = new Pen(parentMenuColorScheme.ResizeGripperColor2))
                    {
                        g.DrawLine(pen, px2 + 1, py2, px2 + 1.5f, py2);
                    }
                    using (Pen pen = new Pen(parentMenuColorScheme.ResizeGripperColor3))
                    {
                        g.DrawLine(pen, px2, py2 + 1, px2 + 0.5f, py2 + 1);
                    }
                    using (Pen pen = new Pen(parentMenuColorScheme.ResizeGripperColor4))
                    {
                        g.DrawLine(pen, px2 + 1, py2 + 1, px2 + 1.5f, py2 + 1);
                    }

                    px2 -= 4;
                    g.FillRectangle(Brushes.White, new Rectangle(px2 - 1, py2 + 1, 2, 2));
                    using (Pen pen = new Pen(parentMenuColorScheme.ResizeGripperColor1))
                    {
                        g.DrawLine(pen, px2, py2, px2 + 0.5f, py2);
                    }
                    using (Pen pen = new Pen(parentMenuColorScheme.ResizeGripperColor2))
                    {
                        g.DrawLine(pen, px2 + 1, py2, px2 + 1.5f, py2);
                    }
                    using (Pen pen = new Pen(parentMenuColorScheme.ResizeGripperColor3))
                    {
                        g.DrawLine(pen, px2, py2 + 1, px2 + 0.5f, py2 + 1);
                    }
                    using (Pen pen = new Pen(parentMenuColorScheme.ResizeGripperColor4))
                    {
                        g.DrawLine(pen, px2 + 1, py2 + 1, px2 + 1.5f, py2 + 1);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the image column and draws the separator line along its right edge.
        /// </summary>
        private void DrawImageMargin(Graphics g, Rectangle messageSquare,
                                     RibbonColors colors)
        {
            using (Brush brush2 = new SolidBrush(colors.ImageAreaBackground))
            {
                g.FillRectangle(brush2, messageSquare);
            }
            using (Pen pen = new Pen(colors.MenuSeparator))
            {
                g.DrawLine(pen, messageSquare.Right, messageSquare.Y, messageSquare.Right,
                           messageSquare.Bottom - 1);
            }
        }

        internal LayoutItem DesignSelectedItem
        {
            get
            {
                return designSelectedItem;
            }
            // Top-level commands, which have no parent command, cannot be selected here; selecting
            // one closes the submenu instead. Selecting a drop-down command that is not a gallery
            // opens its submenu without focusing an item. Selecting anything else closes the
            // submenu.
            set
            {
                if (designSelectedItem != value)
                {
                    if (value != null && value.Command.ParentCommand == null)
                    {
                        ChildMenu = null;
                        value = null;
                    }
                    designSelectedItem = value;
                    // prepare childmenu if any
                    if (designSelectedItem != null)
                    {
                        if (designSelectedItem.CommandType != CommandType.Gallery &&
                            designSelectedItem.Command is DropDownCommand)
                            ShowChildMenu(designSelectedItem, false);
                        else
                            ChildMenu = null;
                    }

                    this.Invalidate();
                }
            }
        }

        internal LayoutItem DesignHotItem
        {
            get
            {
                return designHotItem;
            }

            // The new-item button shows hover through Hot, and a gallery that stops being hot
            // loses its hovered entry.
            set
            {
                if (this.designHotItem != value)
                {
                    if (this.designHotItem != null)
                    {
                        if (this.designHotItem is NewCommandDesignerItem)
                            this.designHotItem.Hot = false;
                        else if (this.designHotItem.CommandType == CommandType.Gallery)
                            ((MenuGalleryItem)this.designHotItem).HoverItem = null;
                    }
                    if (value is NewCommandDesignerItem)
                        value.Hot = true;

                    this.designHotItem = value;
                    this.Invalidate();
                }
            }
        }

        #region Design time code
        /// <summary>
        /// Created on first use. Assigning another value, including null, disposes the current one,
        /// so the next read creates a new one.
        /// </summary>
        public NewCommandDesignerItem NewItemButton
        {
            get
            {
                if (newItemButton == null)
                {
                    newItemButton = new NewCommandDesignerItem(this, this, true);
                }
                return newItemButton;
            }
            set
            {
                if (newItemButton != value)
                {
                    if (newItemButton != null)
                    {
                        newItemButton.Dispose();
                    }
                    newItemButton = value;
                }
            }
        }

        /// <summary>
        /// Renaming is allowed only for the primary selection, and only when no more than one
        /// component is selected.
        /// </summary>
        private bool CanEditSelection
        {
            get
            {
                if (isPrimarySelection && parentMenu.Site != null)
                {
                    ISelectionService v5 = (ISelectionService)parentMenu.Site.GetService(typeof(ISelectionService));
                    if (v5 != null && v5.SelectionCount > 1) return false;
                }
                return isPrimarySelection;
            }
        }

        /// <summary>
        /// These two helpers raise the designer change service's changing and changed notices for
        /// the named property, which is looked up ignoring case. Components without a site are
        /// skipped.
        /// </summary>
        private void NotifyComponentChanging(Component comp, string memberName)
        {
            if (comp != null && comp.Site != null)
            {
                IComponentChangeService s = (IComponentChangeService)comp.Site.GetService(typeof(IComponentChangeService));

                if (s != null)
                {
                    PropertyDescriptor p = TypeDescriptor.GetProperties(comp).Find(memberName, true);
                    s.OnComponentChanging(comp, p);
                }
            }
        }

        private void NotifyComponentChanged(Component comp, string memberName, object oldValue, object newValue)
        {
            if (comp != null && comp.Site != null)
            {
                IComponentChangeService s = (IComponentChangeService)comp.Site.GetService(typeof(IComponentChangeService));

                if (s != null)
                {
                    PropertyDescriptor p = TypeDescriptor.GetProperties(comp).Find(memberName, true);
                    s.OnComponentChanged(comp, p, oldValue, newValue);
                }
            }
        }

        /// <summary>
        /// Adds a design-time command. Any edit ends, and the command is remembered as new so that
        /// a canceled rename disposes it. It enters rename mode when editItem is set and no more
        /// than one component is selected. The new-item button is dropped so it is created again,
        /// the change is announced, and the command is added before a remeasure.
        /// </summary>
        internal void AddDesignCommand(CommandBase command, CommandCollection collection, bool editItem)
        {
            EndItemEdit(false);

            if (collection != null)
            {
                newCommand = command;
                isPrimarySelection = true;
                if (CanEditSelection)
                {
                    if (editItem)
                        editingCommand = command;
                }
                isPrimarySelection = false;
                this.NewItemButton = null;
                if (DropDownItem != null && DropDownItem.Ribbon != null)
                    DropDownItem.Ribbon.RaiseComponentChanging((Component)DropDownItem, "DropDown");
                else if (this.Ribbon != null)
                    this.Ribbon.RaiseComponentChanging((Component)this.Ribbon, "DropDown");

                collection.Add(command);
                RemeasureItems();
            }
        }

        /// <summary>
        /// Same steps as the collection overload, but the command is added to the container's
        /// commands.
        /// </summary>
        internal void AddDesignCommand(CommandBase command, ICommandContainer dcc, bool editItem)
        {
            EndItemEdit(false);

            if (dcc != null)
            {
                newCommand = command;
                isPrimarySelection = true;
                if (CanEditSelection)
                {
                    if (editItem)
                        editingCommand = command;
                }
                isPrimarySelection = false;
                this.NewItemButton = null;
                if (DropDownItem != null && DropDownItem.Ribbon != null)
                    DropDownItem.Ribbon.RaiseComponentChanging((Component)DropDownItem, "DropDown");
                else if (Ribbon != null)
                    Ribbon.RaiseComponentChanging((Component)Ribbon, "DropDown");

                dcc.Commands.Add(command);
                RemeasureItems();
            }
        }

        /// <summary>
        /// Finishes a rename, counting empty text as canceled. A committed, changed text is written
        /// to the button with designer change notices. A canceled rename of a just-added command
        /// disposes that command. When this menu has no edit, the request goes down to the submenu.
        /// </summary>
        internal void EndItemEdit(bool cancel)
        {
            if (editItem != null)
            {
                if (!cancel && editItem.TextBox.Text.Length == 0)
                    cancel = true;

                string sPKt = editItem.TextBox.Text;
                editItem.RemoveTextBox();

                editItem = null;
                if (!cancel)
                {
                    if (editingCommand is ButtonCommand)
                    {
                        ButtonCommand bc = (ButtonCommand)editingCommand;
                        if (bc.Text != sPKt)
                        {
                            if (Ribbon != null)
                            {
                                if (parentMenu is RibbonContextMenu)
                                    Ribbon.RaiseComponentChanging((Component)(parentMenu as RibbonContextMenu), "Commands");
                                else if (parentMenu is CommandBase)
                                    Ribbon.RaiseComponentChanging((Component)(parentMenu as CommandBase), "DropDown");
                                else if (parentMenu is Ribbon)
                                    Ribbon.RaiseComponentChanging((Component)Ribbon, "DropDown");
                            }
                            else if (parentMenu is RibbonStatusBar)
                                ((RibbonStatusBar)parentMenu).UpdateDesignerSelection((Component)(parentMenu as RibbonStatusBar), "DropDown");
                            else if (parentMenu is RibbonContextMenu)
                                ((RibbonContextMenu)parentMenu).SetDirty((Component)(parentMenu as RibbonContextMenu), "DropDown");
                            NotifyComponentChanging(bc, "DropDown");
                            object v5 = bc.Text;
                            bc.Text = sPKt;
                            NotifyComponentChanged(bc, "DropDown", v5, sPKt);
                        }
                    }
                }
                else if (newCommand == editingCommand)
                {
                    newCommand.Dispose();
                }

                newCommand = null;
                editingCommand = null;
                this.RemeasureItems();
                return;
            }

            if (ChildMenu != null)
                ChildMenu.EndItemEdit(cancel);
        }

        /// <summary>
        /// Removes the just-added command from the owning drop-down's commands, if it is there.
        /// </summary>
        internal void RemoveNewCommand()
        {
            if (newCommand != null)
            {
                DropDownCommand c1 = DropDownItem as DropDownCommand;

                if (c1 != null && c1.Commands.Contains(newCommand))
                {
                    c1.Commands.Remove(newCommand);
                }
            }
        }

        /// <summary>
        /// Marks the item's command for renaming; the remeasure rebuilds it as a CommandEditItem.
        /// </summary>
        private void BeginItemEdit(LayoutItem wi)
        {
            if (wi != null && CanEditSelection)
            {
                editingCommand = wi.Command;
                RemeasureItems();
            }
        }

        /// <summary>
        /// Builds a one-off design-time menu for a command with four entries keyed by strings:
        /// delete, move up, move down and add to quick access, each carrying the command in Tag.
        /// Moving up is disabled for the first command and moving down for the last. Adding is
        /// hidden when the command is already in the quick access list or there is no ribbon.
        /// </summary>
        private void ShowDesignContextMenu(LayoutItem wi)
        {
            if (wi != null && wi.Command != null)
            {
                RibbonContextMenu menu1 = new RibbonContextMenu();
                if (this.Ribbon != null)
                    menu1.ImageList = this.Ribbon.imageList1;
                ButtonCommand deleteItem = new ButtonCommand("$MoveTopItem", "クイック アクセス ツールバーから削除する");
                deleteItem.ImageIndex = 8;
                ButtonCommand moveUp = new ButtonCommand("$MoveUpItem", "コマンドを一つ移動");
                moveUp.ImageIndex = 13;
                ButtonCommand moveDown = new ButtonCommand("$MoveDownItem", "コマンドを一つ下へ移動する");
                moveDown.ImageIndex = 12;
                ButtonCommand AddToQuickAccess = new ButtonCommand("$AddToQuickAccessMenuItem", "クイック アクセス ツールバーへコマンドを追加する");
                if (wi.Command.ParentCommand.Commands.IndexOf(wi.Command) == 0) moveUp.Enabled = false;
                if (wi.Command.ParentCommand.Commands.IndexOf(wi.Command) == wi.Command.ParentCommand.Commands.Count - 1) moveDown.Enabled = false;
                if (Ribbon == null || Ribbon.QuickAccessCommands.Contains(wi.Command)) AddToQuickAccess.Visible = false;
                deleteItem.Tag = wi.Command;
                moveDown.Tag = wi.Command;
                moveUp.Tag = wi.Command;
                AddToQuickAccess.Tag = wi.Command;
                menu1.Commands.Add(deleteItem);
                menu1.Commands.Add(moveUp);
                menu1.Commands.Add(moveDown);
                menu1.Commands.Add(new SeparatorCommand());
                menu1.Commands.Add(AddToQuickAccess);
                menu1.CommandClick += new CommandEventHandler(OnQuickCustomizeMenu);
                menu1.Show();
            }
        }

        /// <summary>
        /// Runs the chosen entry. The first entry disposes the command. The move entries reinsert
        /// it one place up or down in its owning collection after a change notice, and the last
        /// adds it to the quick access commands. The context menu is then unhooked and disposed.
        /// </summary>
        private void OnQuickCustomizeMenu(object sender, CommandEventArgs e)
        {
            CommandBase wi = e.Command.Tag as CommandBase;
            if (wi != null)
            {
                switch (e.Command.Key)
                {
                    case "$MoveTopItem":
                        wi.Dispose();
                        break;
                    case "$MoveUpItem":
                        {
                            int i = wi.CommandsOwner != null ? wi.CommandsOwner.IndexOf(wi) : -1;
                            if (Ribbon != null)
                            {
                                if (parentMenu is RibbonContextMenu)
                                    Ribbon.RaiseComponentChanging((Component)(parentMenu as RibbonContextMenu), "Commands");
                                else if (parentMenu is CommandBase)
                                    Ribbon.RaiseComponentChanging((Component)(parentMenu as CommandBase), "DropDown");
                                else if (parentMenu is Ribbon)
                                    Ribbon.RaiseComponentChanging((Component)Ribbon, "DropDown");
                            }
                            CommandCollection col = wi.CommandsOwner;
                            if (col != null)
                                col.InsertInternal(i - 1, wi);
                        }
                        break;
                    case "$MoveDownItem":
                        {
                            int i = wi.CommandsOwner != null ? wi.CommandsOwner.IndexOf(wi) : -1;
                            if (Ribbon != null)
                            {
                                if (parentMenu is RibbonContextMenu)
                                    Ribbon.RaiseComponentChanging((Component)(parentMenu as RibbonContextMenu), "Commands");
                                else if (parentMenu is CommandBase)
                                    Ribbon.RaiseComponentChanging((Component)(parentMenu as CommandBase), "DropDown");
                                else if (parentMenu is Ribbon)
                                    Ribbon.RaiseComponentChanging((Component)Ribbon, "DropDown");
                            }
                            CommandCollection col = wi.CommandsOwner;
                            if (col != null)
                                col.InsertInternal(i + 1, wi);
                        }
                        break;
                    case "$AddToQuickAccessMenuItem":
                        if (Ribbon != null) Ribbon.QuickAccessCommands.Add(wi);
                        break;
                }
            }
            RibbonContextMenu rcm1 = sender as RibbonContextMenu;
            rcm1.CommandClick -= new CommandEventHandler(OnQuickCustomizeMenu);
            rcm1.Dispose();
        }

        /// <summary>
        /// A design-time left click goes to the new-item button, or to a quick access overflow
        /// entry in a gallery. On a button that is the primary selection, it starts a rename.
        /// </summary>
        private void DoDesignMouseUp(LayoutItem wi, MouseEventArgs e)
        {
            if (wi is NewCommandDesignerItem)
            {
                wi.OnMouseUp(e);
                return;
            }
            if (wi is MenuGalleryItem)
            {
                MenuGalleryItem gall = (MenuGalleryItem)wi;
                LayoutItem wi2 = gall.GetItemAt(e.X, e.Y);
                if (wi2 is QuickAccessOverflowItem)
                {
                    wi2.OnMouseUp(e);
                    return;
                }
            }
            else if (wi is MenuButtonItemBase && isPrimarySelection)
            {
                BeginItemEdit(wi);
            }
        }

        /// <summary>
        /// Updates the designer selection. With Ctrl held, the command is toggled in the current
        /// selection; otherwise it becomes the only selected component. isPrimarySelection is true
        /// only when the command was already primary and Ctrl is not held, so a second click on a
        /// selected command can start a rename.
        /// </summary>
        private void SelectComponent(CommandBase v2)
        {
            if (parentMenu.Site != null)
            {
                ISelectionService v5 = (ISelectionService)parentMenu.Site.GetService(typeof(ISelectionService));
                if (v5 != null)
                {
                    if (v5.PrimarySelection == v2)
                        isPrimarySelection = true;
                    else
                        isPrimarySelection = false;
                    ArrayList c = new ArrayList();
                    bool contains = false;
                    if (Control.ModifierKeys == Keys.Control)
                    {
                        isPrimarySelection = false;
                        foreach (Component v4 in v5.GetSelectedComponents())
                        {
                            if (v4 != v2)
                            {
                                c.Add(v4);
                            }
                            else
                            {
                                contains = true;
                            }
                        }
                    }
                    if (!contains)
                    {
                        c.Add(v2);
                    }
                    v5.SetSelectedComponents(c, SelectionTypes.Replace);
                }
            }
        }
        #endregion

        #region ICommandHost Members

        /// <summary>
        /// Most host members pass through to parentMenu, so the root host's settings apply to every
        /// menu in the chain. VisualStyle defaults to Office2007 when there is no parent.
        /// </summary>
        public VisualStyle VisualStyle
        {
            get { return parentMenu != null ? parentMenu.VisualStyle : VisualStyle.Office2007; }
        }

        Control ICommandHost.ParentControl
        {
            get
            {
                return this;
            }
        }

        int ICommandHost.SmallItemHeight
        {
            get { return parentMenu.SmallItemHeight; }
        }

        /// <summary>
        /// ImageSize, when set, overrides the host's small image size for this menu's items.
        /// </summary>
        Size ICommandHost.SmallImageSize
        {
            get { return imageSize != Size.Empty ? imageSize : parentMenu.SmallImageSize; }
        }

        Size ICommandHost.LargeImageSize
        {
            get { return parentMenu.LargeImageSize; }
        }

        Font ICommandHost.Font
        {
            get { return parentMenu.Font; }
        }

        RibbonColors ICommandHost.ColorScheme
        {
            get
            {
                return parentMenu.ColorScheme;
            }
        }

        LayoutItem ICommandHost.FocusItem
        {
            get
            {
                return FocusItem;
            }
            set
            {
                FocusItem = value;
            }
        }

        LayoutItem ICommandHost.MouseDownItem
        {
            get
            {
                if (parentMenu != null)
                    return parentMenu.MouseDownItem;
                else
                    return null;
            }
            set
            {
                parentMenu.MouseDownItem = value;
            }
        }

        ImageList ICommandHost.GetImageList(CommandBase command)
        {
            return parentMenu.GetImageList(command);
        }

        ImageList ICommandHost.GetLargeImageList(CommandBase command)
        {
            return parentMenu.GetLargeImageList(command);
        }

        int ICommandHost.MaxItemRows
        {
            get { return parentMenu.MaxItemRows; }
        }

        LayoutItem ICommandHost.ActiveInputItem
        {
            get { return parentMenu.ActiveInputItem; }
            set { parentMenu.ActiveInputItem = value; }
        }

        ISite ICommandHost.Site
        {
            get { return parentMenu.Site; }
        }

        Point ICommandHost.PointToScreen(Point clientPoint)
        {
            return this.PointToScreen(clientPoint);
        }

        bool ICommandHost.UseCompatibleTextRendering
        {
            get { return parentMenu.UseCompatibleTextRendering; }
        }

        RightToLeft ICommandHost.RightToLeft
        {
            get { return parentMenu.RightToLeft; }
        }

        bool ICommandHost.IsInDesignMode
        {
            get { return parentMenu.IsInDesignMode; }
        }

        PopupMenuWindow ICommandHost.ChildMenu
        {
            get
            {
                return ChildMenu;
            }
            set
            {
                ChildMenu = value;
            }
        }

        CommandCollection ICommandHost.Commands
        {
            get { return ItemCollection; }
        }

        Form ICommandHost.ParentForm
        {
            get { return parentMenu.ParentForm; }
        }

        LayoutItem ICommandHost.SelectedItem
        {
            get
            {
                return SelectedItem;
            }
            set
            {
                SelectedItem = value;
            }
        }

        bool ICommandHost.ShowToolTips
        {
            get { return parentMenu.ShowToolTips; }
        }

        void ICommandHost.ShowQuickCustomizeMenu(CommandBase command)
        {
            if (Ribbon != null)
            {
                Ribbon.ShowQuickCustomizeMenu(command);
            }
        }

        Ribbon ICommandHost.Ribbon
        {
            get { return Ribbon; }
        }
        #endregion

        /// <summary>
        /// Tears the menu down. The exit flag makes DoPopMenu return, tips and timers stop, owned
        /// forms are released and control handlers are unhooked. The owner item is reset, with
        /// DropDownClosed raised. Galleries, the window handle, the controls and the shadow go
        /// next, and the parent's selection is cleared. The submenu is disposed through the
        /// ChildMenu setter before the fields are cleared and the items disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            exitPreFilterMessageLoop = true;
            HideToolTip();

            StopOpenSubMenuTimer();

            StopCloseSubMenuTimer();
            if (Ribbon != null)
            {
                Ribbon.HideSuperTip();
                if (this.Controls.Count > 0)
                    Ribbon.G();
            }

            foreach (Form frm in OwnedForms)
                frm.Owner = null;
            foreach (Control ctrl in this.Controls)
            {
                ctrl.MouseEnter -= new EventHandler(OnControlMouseEnter);
                ctrl.MouseLeave -= new EventHandler(OnControlMouseLeave);
            }
            if (focusItem != null)
                focusItem.Hot = false;
            NewItemButton = null;
            if (ownerItem != null)
            {
                ownerItem.Active = false;
                if (ownerItem.Command is DropDownCommand)
                {
                    ((DropDownCommand)ownerItem.Command).InvokeDropDownClosed();
                    if (ownerItem is DropDownButtonItem)
                    {
                        ((DropDownButtonItem)ownerItem).DroppedDown = false;
                        ownerItem.Hot = false;
                    }
                }
            }

            if (verticalScrollBar != null)
            {
                verticalScrollBar.MouseUp -= new MouseEventHandler(OnScrollBarMouseUp);
                verticalScrollBar.MouseDown -= new MouseEventHandler(OnScrollBarMouseDown);
                verticalScrollBar.b(new ScrollEventHandler(OnVerticalScroll));
            }
            if (flat != null)
            {
                foreach (LayoutItem win in flat)
                {
                    if (win.CommandType == CommandType.Gallery)
                        ((MenuGalleryItem)win).Dispose();
                }
            }

            this.DestroyHandle();

            this.Controls.Clear();
            if (shadow != null)
            {
                shadow.DestroyHandle();
                shadow = null;
            }

            parentMenu.SelectedItem = null;

            superTip = null;

            if (ChildMenu != null)
            {
                ChildMenu = null;
            }

            if (disposing && (components != null))
                components.Dispose();
            parentItem = null;
            NewItemButton = null;
            ownerItem = null;
            ItemCollection = null;
            parentMenuColorScheme = null;
            focusItem = null;
            selectedItem = null;
            lastToolTipCommand = null;
            if (flat != null)
            {
                foreach (object win in flat)
                {
                    if (win is LayoutItem)
                        ((LayoutItem)win).Dispose();
                }
                flat.Clear();
                flat = null;
            }
            containers = null;
            this.Events.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Sets the default margins, line spacing and size style. The constructor calls it before
        /// anything else is configured.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            menuMargins = new Size(4, 4);
            verticalLineSpacing = 2;
            defaultSizeStyle = CommandSizeStyle.Small;
        }
        #endregion
    }
}
