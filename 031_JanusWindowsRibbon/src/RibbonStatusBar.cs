/*
 * Implements a status bar control that is docked at the bottom by default and holds two command
 * collections, a left panel and a right panel, each measured, hit-tested and drawn by its own
 * StatusBarPanelLayoutItem. Changes to commands, images, fonts or styles only set needLayout and
 * invalidate the control. The layout itself runs later, in Paint, GetRenderObject or the
 * frame-drawing methods, through PerformLayout. PerformLayout gives any spare width to Spring
 * panels and then sets the right panel against the right edge. Mouse input goes to the left
 * manager first and then the right one, except a left-button press in the size grip, which starts
 * resizing the top-level form. The control also acts as command container and command host through
 * explicit interface members, and it raises its drop-down and click events through the Events
 * list.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.Ribbon.Design;
using AccessibleObject = System.Windows.Forms.AccessibleObject;
using Control = System.Windows.Forms.Control;
using Cursor = System.Windows.Forms.Cursor;
using Cursors = System.Windows.Forms.Cursors;
using MouseButtons = System.Windows.Forms.MouseButtons;

namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// Represents a JanusStatusBar control integrated in JanusRibbon.
    /// </summary>
    [LicenseProvider(typeof(RibbonLicenseProvider))]
    [ToolboxItem(true)]
    [Designer("Janus.Windows.Ribbon.Design.StatusBarDesigner, Janus.Windows.Ribbon.Design, Version=4.0.52.0, Culture=neutral, PublicKeyToken=21d5517571b185bf")]
    [DefaultEvent("CommandClick")]
    public class RibbonStatusBar : Control, ICommandContainer, ICommandHost, IRibbonContainer, IVisualStyleManagerListener
    {
        #region ICommandContainer Members

        /// <summary>
        /// Has an empty body, so it adds nothing; commands enter the panels only through
        /// LeftPanelCommands and RightPanelCommands.
        /// </summary>
        void ICommandContainer.InsertCommand(int index, CommandBase command)
        {
        }

        /// <summary>
        /// A command can be in either panel, so both collections are checked and the command is
        /// removed from each one that holds it.
        /// </summary>
        void ICommandContainer.RemoveCore(CommandBase command)
        {
            if (LeftPanelCommands.Contains(command))
                LeftPanelCommands.RemoveInternal(command);
            if (RightPanelCommands.Contains(command))
                RightPanelCommands.RemoveInternal(command);
        }

        /// <summary>
        /// At design time a new command that has no container yet is added to the control's
        /// container, which sites it; an empty Key then takes the command's Name. An open popup is
        /// resized and the layout is redone so the new command appears.
        /// </summary>
        void ICommandContainer.CommandAdded(CommandBase command)
        {
            if (Container != null && command.Container == null)
            {
                Container.Add(command);
                if (command.Key.Length == 0)
                    command.Key = command.Name;
            }
            if (PopupMenu != null)
                PopupMenu.RecalculateSizesAndItemPositions(command, true);
            UpdateLayout();
        }

        void ICommandContainer.CommandRemoved(CommandBase command)
        {
            // Takes the command out of whatever container it is sited in, provided this control
            // itself has a container.
            if (Container != null && command.Container != null)
                command.Container.Remove(command);
            // A ContainerControlCommand hosts a real child control, and that control is taken out
            // of Controls as well so it does not stay on the status bar after its command is gone.
            if (command is ContainerControlCommand)
            {
                Control control = ((ContainerControlCommand)command).Control;
                if (control != null && Controls.Contains(control))
                    Controls.Remove(control);
            }
            if (PopupMenu != null)
                PopupMenu.RecalculateSizesAndItemPositions(command, true);
            UpdateLayout();
        }

        void ICommandContainer.CommandClicked(CommandEventArgs e)
        {
            // The open popup closes before the CommandClick handlers run, so a handler never sees
            // a stale menu still on screen.
            if (PopupMenu != null)
                PopupMenu.CloseMenu(CommandCloseReason.CommandClicked);
            OnCommandClick(e);
        }

        bool ICommandContainer.CommandDropDownClosing(DropDownClosingEventArgs e)
        {
            // Handlers can set e.Cancel, and the caller reads it back as the result to decide
            // whether the drop-down may close.
            OnCommandDropDownClosing(e);
            return e.Cancel;
        }

        void ICommandContainer.CommandDropDownClosed(CommandEventArgs e)
        {
            OnCommandDropDownClosed(e);
        }

        void ICommandContainer.CommandDropDownOpened(CommandEventArgs e)
        {
            OnCommandDropDownOpened(e);
        }

        bool ICommandContainer.CommandDropDownOpening(CommandCancelEventArgs e)
        {
            // As with closing, the Cancel set by the CommandDropDownOpening handlers is returned
            // so the caller can stop the drop-down from opening.
            OnCommandDropDownOpening(e);
            return e.Cancel;
        }

        Ribbon ICommandContainer.Ribbon
        {
            // The status bar is never inside a Ribbon, so this returns null and no ribbon-specific
            // behaviour applies to its commands.
            get { return null; }
        }

        RibbonContextMenu ICommandContainer.RibbonContextMenu
        {
            get { return null; }
        }

        CommandType ICommandContainer.CommandType
        {
            // Tells commands they sit on a status bar, which they can use to choose their look and
            // behaviour.
            get { return CommandType.StatusBar; }
        }

        CommandSizeStyle ICommandContainer.DefaultSizeStyle
        {
            get { return CommandSizeStyle.Default; }
        }

        bool ICommandContainer.IsEnabled
        {
            get { return Enabled; }
        }

        BoxStyle ICommandContainer.LayoutDirection
        {
            // Commands are always arranged in one horizontal row, which matches MaxItemRows
            // returning 1.
            get { return BoxStyle.Horizontal; }
        }

        void ICommandContainer.CommandDisposed(CommandEventArgs e)
        {
            // Runs when a command is disposed, so that the panels do not keep a reference to a
            // dead command.
            if (LeftPanelCommands.Contains(e.Command))
                LeftPanelCommands.Remove(e.Command);
            if (RightPanelCommands.Contains(e.Command))
                RightPanelCommands.Remove(e.Command);
        }

        bool ICommandContainer.CanBeParentTo(CommandType commandType)
        {
            // Box, RibbonGroup, GalleryItem and Gallery commands cannot be placed on the status
            // bar; every other command type is accepted.
            switch (commandType)
            {
                case CommandType.Box:
                case CommandType.RibbonGroup:
                case CommandType.GalleryItem:
                case CommandType.Gallery:
                    return false;
            }
            return true;
        }

        CommandCollection ICommandContainer.Commands
        {
            // Only the left panel collection is exposed here, so code that walks the container's
            // Commands does not see right-panel commands.
            get { return this.leftPanelCommands; }
        }

        void ICommandContainer.CommandCheckedChanged(CommandEventArgs e)
        {
            // Each panel is its own option group: checking a button whose ActAsOptionButton is
            // true unchecks every other option button in the same panel. Unchecking a button
            // changes nothing else.
            if (this.leftPanelCommands.Contains(e.Command))
            {
                ButtonCommand bc = e.Command as ButtonCommand;
                if (bc != null && bc.Checked && bc.ActAsOptionButton == true)
                    foreach (CommandBase cmd in this.leftPanelCommands)
                    {
                        if (cmd is ButtonCommand &&
                            cmd != e.Command &&
                            ((ButtonCommand)cmd).ActAsOptionButton == true)
                            ((ButtonCommand)cmd).Checked = false;
                    }
            }

            // Same rule for the right panel; checking a button there does not affect option
            // buttons on the left.
            if (this.rightPanelCommands.Contains(e.Command))
            {
                ButtonCommand bc = e.Command as ButtonCommand;
                if (bc != null && bc.Checked && bc.ActAsOptionButton == true)
                    foreach (CommandBase cmd in this.rightPanelCommands)
                    {
                        if (cmd is ButtonCommand &&
                            cmd != e.Command &&
                            ((ButtonCommand)cmd).ActAsOptionButton == true)
                            ((ButtonCommand)cmd).Checked = false;
                    }
                
            }
        }

        AccessibleObject ICommandContainer.AccessibilityObject
        {
            get { return this.AccessibilityObject; }
        }

        #endregion

        #region ICommandHost Members

        AccessibleObject ICommandHost.AccessibilityObject
        {
            get { return this.AccessibilityObject; }
        }

        int ICommandHost.SmallItemHeight
        {
            get
            {
                // The row height is the larger of the image height and the font height plus one,
                // with 6 pixels added for padding. For example, a 16-pixel image and a font 15
                // pixels high give 16 + 6 = 22, while a font 18 pixels high gives 19 + 6 = 25.
                int imageSize = this.imageSize.Height;
                if (Font.Height + 1 > imageSize)
                    imageSize = Font.Height + 1;
                return imageSize + 6;
            }
        }

        Size ICommandHost.SmallImageSize
        {
            // Small and large commands share the same ImageSize, since a status bar row has room
            // only for one image size.
            get { return ImageSize; }
        }

        Size ICommandHost.LargeImageSize
        {
            get { return ImageSize; }
        }

        Font ICommandHost.Font
        {
            get { return Font; }
        }

        RibbonColors ICommandHost.ColorScheme
        {
            get { return colorScheme; }
        }

        VisualStyle ICommandHost.VisualStyle
        {
            get { return VisualStyle; }
        }

        LayoutItem ICommandHost.FocusItem
        {
            get { return FocusedItem;}
            // Routed through FocusedItem so that hot state, mouse enter and leave, and tooltips
            // all stay in step.
            set { FocusedItem = value; }
        }

        LayoutItem ICommandHost.MouseDownItem
        {
            get { return PushCommand; }
            // Routed through PushCommand, which moves the Pushed flag and repaints.
            set { PushCommand = value; }
        }

        ImageList ICommandHost.GetImageList(CommandBase command)
        {
            return ImageList;
        }

        ImageList ICommandHost.GetLargeImageList(CommandBase command)
        {
            // No large image list is offered, which fits the single row of small items.
            return null;
        }

        int ICommandHost.MaxItemRows
        {
            get { return 1; }
        }

        LayoutItem ICommandHost.ActiveInputItem
        {
            // Returns null and ignores assignments, so no item on the status bar ever becomes the
            // active input item.
            get { return null; }
            set
            {

            }
        }

        ISite ICommandHost.Site
        {
            get { return Site; }
        }

        Point ICommandHost.PointToScreen(Point clientPoint)
        {
            return PointToScreen(clientPoint);
        }

        bool ICommandHost.UseCompatibleTextRendering
        {
            get { return UseCompatibleTextRendering; }
        }

        bool ICommandHost.IsInDesignMode
        {
            get { return DesignMode; }
        }

        Control ICommandHost.ParentControl
        {
            get { return this; }
        }

        PopupMenuWindow ICommandHost.ChildMenu
        {
            // Reads the field directly but writes through PopupMenu, so replacing the child menu
            // still hides and disposes the previous one.
            get { return popupMenu; }
            set { PopupMenu = value; }
        }

        CommandCollection ICommandHost.Commands
        {
            get { return leftPanelCommands; }
        }

        Form ICommandHost.ParentForm
        {
            // The owning form is found with RibbonUtilities.GetTopForm and is not simply the
            // immediate parent.
            get { return RibbonUtilities.GetTopForm(this); }
        }

        LayoutItem ICommandHost.SelectedItem
        {
            // Always returns null and ignores assignments, so the status bar keeps no selected
            // item.
            get { return null; }
            set
            {
                
            }
        }

        bool ICommandHost.ShowToolTips
        {
            get { return ShowToolTips; }
        }

        void ICommandHost.ShowQuickCustomizeMenu(CommandBase command)
        {
           
        }

        Ribbon ICommandHost.Ribbon
        {
            get { return null; }
        }
        #endregion

        #region IRibbonContainer Members

        Control IRibbonContainer.Control
        {
            get { return this; }
        }

        Point IRibbonContainer.PointToClient(Point screenPoint)
        {
            return PointToClient(screenPoint);
        }

        Rectangle IRibbonContainer.GetCommandBounds(CommandBase command)
        {
            // Returns the full area bounds of the item, without the vertical inset that the
            // internal GetCommandBounds applies to panels, or Rectangle.Empty if no layout item
            // exists.
            LayoutItem element = GetRenderObject(command);
            if (element != null)
                return element.areaBounds;
            return Rectangle.Empty;
        }

        Rectangle IRibbonContainer.GetBackstageBarBounds()
        {
            // The status bar has no backstage bar, so Rectangle.Empty is returned.
            return Rectangle.Empty;
        }

        CommandBase IRibbonContainer.GetCommandAt(Point pt)
        {
            return GetCommandAt(pt);
        }

        RibbonColors IRibbonContainer.ColorScheme
        {
            get { return colorScheme; }
        }

        #endregion

        #region Static fields

        /// <summary>
        /// Identifies this class's validation when it locks the shared LicenseManager context.
        /// </summary>
        private static readonly object LicensingCookie = new object();
        /// <summary>
        /// Each of these objects is only a unique key into the Events handler list, so each event
        /// has its own slot without needing a delegate field.
        /// </summary>
        private static readonly object EventDropDownClosing = new object();
        private static readonly object EventDropDownOpened = new object();
        private static readonly object EventDropDownClosed = new object();
        private static readonly object EventDropDownOpening = new object();
        private static readonly object EventClick = new object();
        private static readonly object EventLayoutChanged = new object();

        /// <summary>
        /// Static, so once a runtime check succeeds in any instance, later instances skip license
        /// validation.
        /// </summary>
        private static bool checkedLicense;


        #endregion

        #region Public Fields

        internal RibbonLicenseProvider.Info GetValidation()
        {
            // Throws NullReferenceException if ValidateLicense left licenseMessage null.
            return this.licenseMessage.Info;
        }

        /// <summary>
        /// Gets the version of the control suite in string format.
        /// </summary>
        /// <returns>A <see cref="string"/> value that contains the Ribbon version.</returns>
        public static string GetRibbonVersionString()
        {
            // The assembly's escaped code base is a file URI; converting it to a local path lets
            // FileVersionInfo read the file version resource of the assembly on disk.
            Uri codeBase = new Uri((typeof (Ribbon)).Assembly.EscapedCodeBase);
            string localPath = codeBase.LocalPath;
            FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(localPath);
            return fileVersionInfo.FileVersion;
        }

        private void ValidateLicense()
        {
            if (checkedLicense)
                return;
            // The runtime check is done only once per process. In design mode every instance
            // validates again and the static flag is left untouched.
            if (LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime)
            {
                // Locking on the LicenseManager type serializes the switch of the process-wide
                // license context, so two threads cannot swap contexts at the same time.
                lock (typeof(LicenseManager))
                {
                    LicenseContext oldContext = LicenseManager.CurrentContext;
                    try
                    {
                        // The context must be replaced before LockContext, because a locked
                        // context cannot be changed until it is unlocked with the same cookie.
                        LicenseManager.CurrentContext = new RibbonLicenseContext();
                        LicenseManager.LockContext(LicensingCookie);
                        licenseMessage = (RibbonLicenseProvider.LicenseImpl)LicenseManager.Validate(typeof(Ribbon), this);
                        // The flag is set only when validation returns a license, so a null result
                        // makes the next instance try again.
                        if (licenseMessage != null)
                            checkedLicense = true;
                    }
                    finally
                    {
                        // Unlocking comes before restoring the previous context, since the context
                        // cannot be set while it is still locked; the finally block does this even
                        // when Validate throws.
                        LicenseManager.UnlockContext(LicensingCookie);
                        LicenseManager.CurrentContext = oldContext;
                    }
                }
            }
            else
                licenseMessage = (RibbonLicenseProvider.LicenseImpl)LicenseManager.Validate(typeof(Ribbon), this);
        }
        #endregion

        #region Private & Protected Fields

        private CommandCollection leftPanelCommands;
        private CommandCollection rightPanelCommands;
        /// <summary>
        /// Set whenever something makes the current positions stale, and cleared at the start of
        /// PerformLayout; every drawing path checks it and lays out first if it is set.
        /// </summary>
        private bool needLayout = false;
        private PopupMenuWindow popupMenu;
        /// <summary>
        /// Off-screen surface allocated by ResetBackBuffer and filled by ClearBackBuffer;
        /// backBufferValid marks whether it still matches the screen.
        /// </summary>
        private BufferedGraphics backBuffer;
        private bool backBufferValid = false;
        private Size imageSize;
        /// <summary>
        /// The item under the mouse, read and written only through FocusedItem.
        /// </summary>
        private LayoutItem hotCommand;
        /// <summary>
        /// The item currently held down, read and written only through PushCommand.
        /// </summary>
        private LayoutItem pushCommand;
        internal RibbonColors colorScheme;
        private bool showToolTips;
        private OfficeColorScheme officeColorScheme;
        private Color officeCustomColor;
        /// <summary>
        /// Null means no explicit value is set, and the property then follows VisualStyleManager's
        /// default.
        /// </summary>
        private bool? useCompatibleTextRendering;

        private ImageList imageList;
        private StatusBarPanelLayoutItem leftBarManager;
        private StatusBarPanelLayoutItem rightBarManager;
        internal JanusSuperTip toolTip;
        /// <summary>
        /// Remembers which command's SuperTip is on screen, so the tip is not shown again while the
        /// mouse stays over the same command.
        /// </summary>
        private ButtonCommand lastSuperTipCommand;
        /// <summary>
        /// Screen position of the cursor at the last step of a size-grip drag; Point.Empty means no
        /// drag is in progress.
        /// </summary>
        private Point lastResizePoint;
        /// <summary>
        /// Form size when the drag started, kept so that Escape can restore it.
        /// </summary>
        private Size lastResizeSize;
        internal Rectangle sizeGripRectangle;
        private RibbonLicenseProvider.LicenseImpl licenseMessage;
        private bool isInDesignMode;
        internal object designer;
        internal bool suspendResizeRectangle = false;
        /// <summary>
        /// Time in milliseconds a SuperTip stays up; a value of zero or less makes it stay up
        /// (ShowAlways).
        /// </summary>
        private int toolTipDelay;
        /// <summary>
        /// Despite its name, this field holds the SuperTip body width exposed as SuperTipWidth.
        /// </summary>
        private int defaultCommandHorizontalPadding;
        private VisualStyle visualStyle = VisualStyle.Office2007;
        private bool showSizeGrip = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonStatusBar"/> class.
        /// </summary>
        public RibbonStatusBar()
        {
            // The control paints itself entirely in OnPaint with double buffering and never takes
            // focus; ResizeRedraw repaints it on every size change.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.Selectable, false);
            SetStyle(ControlStyles.ResizeRedraw, true);
            // Runs before InitializeComponent and InitControl, so the license check happens before
            // any child component or collection is built.
            ValidateLicense();
            InitializeComponent();
            InitControl();
        }

        /// <summary>
        /// Gets the default size of the control: one row of panels, as high as an Office status bar.
        /// </summary>
        protected override Size DefaultSize
        {
            get { return new Size(200, 23); }
        }

        /// <summary>
        /// Gets or sets the foreground color of the control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Color ForeColor
        {
            get { return base.ForeColor; }
            set { base.ForeColor = value; }
        }

        #endregion

        #region Init

        internal void InitControl()
        {
            // Matches the DefaultValue(DockStyle.Bottom) declared on the Dock property.
            this.Dock = DockStyle.Bottom;
            // The collections must exist before the two layout managers, because each manager is
            // built over one of them.
            this.leftPanelCommands = new CommandCollection(this, false);
            this.rightPanelCommands = new CommandCollection(this, false);
            this.toolTip = new JanusSuperTip();
            showToolTips = true;
            this.leftBarManager = new StatusBarPanelLayoutItem(this.leftPanelCommands, this, StatusBarPanelType.LeftPanel);
            this.rightBarManager = new StatusBarPanelLayoutItem(this.rightPanelCommands, this, StatusBarPanelType.RightPanel);
            // 16 by 16 is the default that ShouldSerializeImageSize and ResetImageSize compare
            // against.
            imageSize = new Size(16, 16);

            // Needs visualStyle and the colour scheme fields to be set, and also sets ForeColor
            // from the resulting scheme.
            InitColorScheme();

            // These defaults, 210 pixels and 9000 milliseconds, match the DefaultValue attributes
            // on SuperTipWidth and SuperTipDelay.
            this.defaultCommandHorizontalPadding = 210;
            this.toolTipDelay = 9000;

            // Registers for style default changes; Dispose removes the registration again.
            VisualStyleManager.AddListener(this);
        }

        #endregion

        #region Public Functionality

        private void InitColorScheme()
        {
            // Office2010 takes its colours from the 2010 scheme table; every other visual style
            // uses the 2007 table, with the same scheme and custom colour in both cases.
            if (this.VisualStyle == VisualStyle.Office2010)
                this.colorScheme = new RibbonColors(Janus.Windows.Common.Office2010SchemeInformation.GetSchemeColors(RibbonUtilities.ConvertOfficeColorScheme(OfficeColorScheme), OfficeCustomColor), visualStyle);
            else
                this.colorScheme = new RibbonColors(Janus.Windows.Common.Office2007SchemeInformation.GetSchemeColors(RibbonUtilities.ConvertOfficeColorScheme(OfficeColorScheme), OfficeCustomColor), visualStyle);
            this.ForeColor = this.colorScheme.ForeColor;
            Invalidate();
            // The popup and the form's frame also use these colours, so they are repainted along
            // with the control.
            if (Popup != null)
                Popup.Invalidate(true);
            if (frameHandler != null)
                frameHandler.InvalidateNonClientArea();
        }

        internal void UpdateLayout()
        {
            // The checks are on the collections but the calls are on the managers; the collections
            // are created just before the managers in InitControl.
            if (this.leftPanelCommands != null)
                this.leftBarManager.InvalidateLayoutItems();
            if (this.rightPanelCommands != null)
                this.rightBarManager.InvalidateLayoutItems();
            InvalidateLayout();
        }

        internal void InvalidateLayout()
        {
            // Does not lay out now; it only flags the layout as stale, drops the managers' cached
            // items and repaints, so the next paint or bounds query recomputes it. Subscribers to
            // LayoutChanged are told on every call.
            this.needLayout = true;
            if (this.leftBarManager != null)
                this.leftBarManager.InvalidateLayoutItems();
            if (this.rightBarManager != null)
                this.rightBarManager.InvalidateLayoutItems();
            Invalidate(true);
            OnLayoutChanged(EventArgs.Empty);

        }

        internal void UpdateLayout(CommandBase command, string property)
        {
            this.needLayout = true;
            // Only a change to Visible changes which items exist, so only that property clears the
            // managers' items and raises LayoutChanged; other properties just mark the layout
            // stale and repaint.
            if (property == "Visible")
            {
                InvalidateLayout();
            }
            Invalidate(true);
        }

        internal CommandBase GetCommandAt(Point point)
        {
            if (this.leftBarManager != null)
            {
                // The left panel is checked first; the right panel's result is returned as it
                // stands, including null when the point is over nothing.
                CommandBase cmd = this.leftBarManager.GetCommandFromPoint(point.X, point.Y);
                if (cmd != null)
                    return cmd;
            }
            if (this.rightBarManager != null)
            {
                CommandBase cmd = this.rightBarManager.GetCommandFromPoint(point.X, point.Y);
                return cmd;
            }
            return null;
        }

        internal CommandBase GetCommandAtCursor()
        {
            // Cursor.Position is in screen coordinates and must be converted before hit-testing in
            // client space.
            Point pt = PointToClient(Cursor.Position);
            return GetCommandAt(pt);
        }

        internal HitTest PerformHitTest(int x, int y)
        {
            // The size grip is tested first, so a point in the grip counts as the resize area even
            // when a command lies underneath.
            if (!sizeGripRectangle.IsEmpty && sizeGripRectangle.Contains(x, y))
                return HitTest.StatusBarResizePanel;
            if (this.leftBarManager != null)
            {
                LayoutItem element = this.leftBarManager.GetLayoutItemFromPoint(x, y);
                if (element != null)
                    return HitTest.Command;
            }
            if (this.rightBarManager != null)
            {
                LayoutItem element = this.rightBarManager.GetLayoutItemFromPoint(x, y);
                if (element != null)
                    return HitTest.Command;
            }
            return HitTest.None;
        }

        /// <summary>
        /// Gets all the commands from both Left and Right panels
        /// </summary>
        public CommandCollection GetAllCommands()
        {
            // A Hashtable keyed by the command itself keeps one entry per command even if it is
            // reachable from both panels or from several drop-downs. The result follows Hashtable
            // enumeration order, not panel order.
            Hashtable commands = new Hashtable();
            GetCommands(LeftPanelCommands, commands);
            GetCommands(RightPanelCommands, commands);
            // The new collection has no owner, so adding commands to it does not notify this
            // status bar.
            CommandCollection result = new CommandCollection(null,false);
            foreach (CommandBase command in commands.Values)
            {
                result.Add(command);
            }

            return result;
        }

        private void GetCommands(CommandCollection commands, Hashtable collectionToAdd)
        {
            foreach (CommandBase command in commands)
            {
                // Children are visited only the first time a command is seen, which also stops the
                // recursion if drop-downs refer back to each other.
                if (! collectionToAdd.ContainsKey(command))
                {
                    collectionToAdd.Add(command, command);
                    if (command is DropDownCommand)
                        GetCommands(((DropDownCommand)command).Commands, collectionToAdd);
                }
            }
        }

        internal StatusBarPanelLayoutItem GetBarManager(int x, int y)
        {
            // Chooses a manager by the panel bounds set during the last layout; a point outside
            // both panels gives null.
            if (this.leftBarManager != null && this.leftBarManager.panelBounds_.Contains(x, y))
                return this.leftBarManager;
            if (this.rightBarManager != null && this.rightBarManager.panelBounds_.Contains(x, y))
                return this.rightBarManager;
            return null;
        }

        internal Rectangle GetCommandBounds(CommandBase command)
        {
            LayoutItem element = GetRenderObject(command);
            if (element != null)
            {
                Rectangle rectangle = element.areaBounds;
                // Panel items are reported 3 pixels shorter at top and bottom. For example, an
                // area at Y 2 with height 20 becomes Y 5 with height 14.
                if (element is StatusBarPanelItem)
                    rectangle.Inflate(0, -3);
                return rectangle;
            }
            return Rectangle.Empty;
        }

        internal LayoutItem GetRenderObject(CommandBase command)
        {
            // Without a window handle, CreateGraphics cannot be used and there is no layout, so no
            // item is returned.
            if (!IsHandleCreated)
                return null;
            if (this.needLayout)
            {
                // A temporary Graphics runs the layout outside painting; LayoutPerformed is not
                // raised on this path.
                Graphics g = CreateGraphics();
                RibbonTextRenderer drawKit = new RibbonTextRenderer(!UseCompatibleTextRendering);
                PerformLayout(g, drawKit, false);
                drawKit.ResetFormat();
                drawKit = null;
                g.Dispose();
                g = null;
            }
            // Looks in the left panel, then the right, and finally in the open popup, so commands
            // inside a drop-down can be found too.
            LayoutItem renderObject = this.leftBarManager.GetLayoutItemFromCommand(command);
            if (renderObject != null)
                return renderObject;
            renderObject = this.rightBarManager.GetLayoutItemFromCommand(command);
            if (renderObject != null)
                return renderObject;
            if (popupMenu != null)
                renderObject = this.popupMenu.GetItemOfCommand(command);
            return renderObject;
        }

        internal void UpdateDesignerSelection(Component component, string propertyName)
        {
            if (this.designer != null)
            {
                // Marks the changed property for the designer so it is saved.
                DesignHelper.Designer_SetDirty(this.designer, component, propertyName);
            }
        }

        private void ComponentRenamed(object sender, ComponentRenameEventArgs e)
        {
            if(e.Component is CommandBase)
            {
                // As RibbonContextMenu's rename handler: the command takes its new site name as Name.
                CommandBase cmd = (CommandBase)e.Component;
                cmd.AddSiteName();
            }
        }

        internal void RaiseSelectionChanged(CommandBase command)
        {
            if (this.designer != null)
            {
                // Selects the command in the designer.
                DesignHelper.Designer_SelectComponent(designer, command);
            }
        }

        private void AddMaxItemSpringWidth(int width)
        {
            bool foundSpring = false;
            // First pass only decides whether any Spring panel exists in either panel; without
            // one, the loop below would never finish.
            foreach (LayoutItem element in this.leftBarManager.layoutItems_)
            {
                if (element is StatusBarPanelItem &&
                    ((StatusBarPanel)element.Command).AutoSize == System.Windows.Forms.StatusBarPanelAutoSize.Spring)
                    foundSpring = true;
            }
            
            foreach (LayoutItem element in this.rightBarManager.layoutItems_)
            {
                if (element is StatusBarPanelItem &&
                    ((StatusBarPanel)element.Command).AutoSize == System.Windows.Forms.StatusBarPanelAutoSize.Spring)
                    foundSpring = true;
            }


            
            if (foundSpring)
            { 
                // Hands out the spare width one pixel at a time, round-robin over the Spring
                // panels, left panel first. For example, 5 spare pixels and two Spring panels A
                // and B on the left give A 3 and B 2 pixels.
                while (width > 0)
                {
                    foreach (LayoutItem element in this.leftBarManager.layoutItems_)
                    {
                        if (element is StatusBarPanelItem && 
                            ((StatusBarPanel)element.Command).AutoSize == System.Windows.Forms.StatusBarPanelAutoSize.Spring)
                        {
                           
                            element.Width++;
                            width--;
                            if (width == 0)
                                break;
                        }
                    }
                    foreach (LayoutItem element in this.rightBarManager.layoutItems_)
                    {
                        if (element is StatusBarPanelItem && 
                            ((StatusBarPanel)element.Command).AutoSize == System.Windows.Forms.StatusBarPanelAutoSize.Spring)
                        {
                            element.Width++;
                            width--;
                            if (width == 0)
                                break;
                        }
                    }
                }
            }
        }


        internal void PerformLayout(Graphics g, RibbonTextRenderer kit, bool raisePerformLayout)
        {
            // Cleared first, so a repaint started during layout does not begin a second layout.
            this.needLayout = false;
            int leftWidth = this.leftBarManager.CalculateLayoutWidth(g, kit, Font);
            int rightWidth = this.rightBarManager.CalculateLayoutWidth(g, kit, Font);
            // Spare width exists only when both panels together are narrower than the control;
            // otherwise the Spring panels are not widened.
            if (leftWidth + rightWidth < Width)
                AddMaxItemSpringWidth(Width - (leftWidth + rightWidth));
            // Measured again after widening, since Spring panels on the right side may have grown.
            rightWidth = this.rightBarManager.CalculateItemWidth();
            // The right panel sits flush against the right edge and the left panel takes
            // everything to its left. For example, with Width 400 and a right panel 120 wide, the
            // left panel gets X 0 to 280.
            int rightLocation = Width - rightWidth;
            // The top padding leaves room for the line or lines that Paint draws along the top
            // edge: one for Office2007 and two for other styles.
            int padding = this.VisualStyle == VisualStyle.Office2007 ? 1:2;
            Rectangle leftRectangle = new Rectangle(0,padding, rightLocation, Height - padding);
            Rectangle rightRectangle = new Rectangle(rightLocation,padding, Width - rightLocation, Height - padding);

            this.leftBarManager.ComputeLayout(g, kit, leftRectangle);
            this.rightBarManager.ComputeLayout(g, kit, rightRectangle);
            // Only the Paint path passes true, so LayoutPerformed signals a layout done while
            // painting.
            if (raisePerformLayout)
                if (LayoutPerformed != null)
                    LayoutPerformed(this, EventArgs.Empty);
        }
        #endregion
        #region Events

        #region Official ones

        /// <summary>
        /// Occurs when the drop-down window of one of the commands is about to be closed.
        /// </summary>
        [Description("Occurs when the drop-down window of one of the commands is about to be closed.")]
        public event DropDownClosingEventHandler CommandDropDownClosing
        {
            add { Events.AddHandler(EventDropDownClosing, value); }
            remove { Events.RemoveHandler(EventDropDownClosing, value); }
        }

        /// <summary>
        /// The delegate that will handle the CommandDropDownClosing event
        /// </summary>
        protected virtual void OnCommandDropDownClosing(DropDownClosingEventArgs e)
        {
            // The handler is looked up by key in the Events list; without subscribers nothing is
            // raised.
            DropDownClosingEventHandler handler = Events[EventDropDownClosing] as DropDownClosingEventHandler;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Occurs when the drop-down window of one of the commands is closed.
        /// </summary>
        [Description("Occurs when the drop-down window of one of the commands is closed.")]
        public event CommandEventHandler CommandDropDownClosed
        {
            add { Events.AddHandler(EventDropDownClosed, value); }
            remove { Events.RemoveHandler(EventDropDownClosed, value); }
        }

        /// <summary>
        /// The delegate that will handle the CommandDropDownClosed event
        /// </summary>
        protected virtual void OnCommandDropDownClosed(CommandEventArgs e)
        {
            CommandEventHandler handler = Events[EventDropDownClosed] as CommandEventHandler;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Occurs when the drop-down window of one of the commands is opening.
        /// </summary>
        [Description("Occurs when the drop-down window of one of the commands is opening.")]
        public event CommandCancelEventHandler CommandDropDownOpening
        {
            add { Events.AddHandler(EventDropDownOpening, value); }
            remove { Events.RemoveHandler(EventDropDownOpening, value); }
        }

        /// <summary>
        /// The delegate that will handle the CommandDropDownOpening event
        /// </summary>
        protected virtual void OnCommandDropDownOpening(CommandCancelEventArgs e)
        {
            CommandCancelEventHandler handler = Events[EventDropDownOpening] as CommandCancelEventHandler;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Occurs when the drop-down window of one of the commands is opened.
        /// </summary>
        [Description("Occurs when the drop-down window of one of the commands is opened.")]
        public event CommandEventHandler CommandDropDownOpened
        {
            add { Events.AddHandler(EventDropDownOpened, value); }
            remove { Events.RemoveHandler(EventDropDownOpened, value); }
        }

        /// <summary>
        /// The delegate that will handle the CommandDropDownOpened event
        /// </summary>
        protected virtual void OnCommandDropDownOpened(CommandEventArgs e)
        {
            CommandEventHandler handler = Events[EventDropDownOpened] as CommandEventHandler;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Occurs when the user clicks on a Command.
        /// </summary>
        [Description("Occurs when the user clicks on a Command.")]
        public event CommandEventHandler CommandClick
        {
            add { Events.AddHandler(EventClick, value); }
            remove { Events.RemoveHandler(EventClick, value); }
        }

        /// <summary>
        /// The delegate that will handle the CommandClick event
        /// </summary>
        protected virtual void OnCommandClick(CommandEventArgs e)
        {
            // Raised by CommandClicked after any open popup has been closed.
            CommandEventHandler handler = Events[EventClick] as CommandEventHandler;
            if (handler != null)
                handler(this, e);
        }

        #endregion

        #region Hidden, internal

        /// <summary>
        /// Unlike the other events, this one is a field-like event and does not use the Events
        /// list.
        /// </summary>
        internal event EventHandler LayoutPerformed;

        internal event EventHandler LayoutChanged
        {
            // Stored in the Events list like the public events; InvalidateLayout raises it on
            // every call.
            add { Events.AddHandler(EventLayoutChanged, value); }
            remove { Events.RemoveHandler(EventLayoutChanged, value); }
        }

        /// <summary>
        /// The delegate that will handle the LayoutChanged event
        /// </summary>
        protected internal virtual void OnLayoutChanged(EventArgs e)
        {
            EventHandler handler = Events[EventLayoutChanged] as EventHandler;
            if (handler != null)
                handler(this, e);
        }

        #endregion

        #endregion

        #region Utility functions

        internal bool ClosePopup(CommandCloseReason reason)
        {
            // With no popup open, the answer is always true.
            if (PopupMenu != null)
            {
                // A popup that belongs to a DropDownCommand closes only if that command agrees.
                // When it refuses, the popup stays and false is returned.
                if (PopupMenu.DropDownItem != null && PopupMenu.DropDownItem is DropDownCommand)
                {
                    DropDownCommand dropCommand = PopupMenu.DropDownItem as DropDownCommand;
                    if (dropCommand.ClosePopup(reason))
                    {
                        this.PopupMenu = null;
                        return true;
                    }
                    return false;
                }
                // Setting PopupMenu to null hides and disposes the current popup.
                this.PopupMenu = null;
                return true;
            }
            return true;
        }

        internal void UpdateToolTip(LayoutItem renderObject)
        {
            // With tooltips turned off, nothing happens, and any tip already on screen is left as
            // it is.
            if (!ShowToolTips)
                return;
            ButtonCommand command = null;
            if (renderObject != null)
                command = renderObject.Command as ButtonCommand;
            // Only ButtonCommands with non-empty SuperTip settings show a tip; moving onto any
            // other item hides the current tip.
            if (command == null || command.SuperTipSettings.IsEmpty)
            {
                HideToolTip();
                return;
            }
            // Moving within the same command does not restart the tip; it is rebuilt only when the
            // hot command changes.
            if (command != this.lastSuperTipCommand)
            {
                HideToolTip();
                this.lastSuperTipCommand = command;
                string hintText = "";
                // The tip is placed under the item's bottom-left corner, converted to the screen
                // through the item's owner if it has one and through this control if not.
                Point superTipLocation = new Point(renderObject.areaBounds.X, renderObject.areaBounds.Bottom);
                if (renderObject.Owner != null)
                    superTipLocation = renderObject.Owner.PointToScreen(superTipLocation);
                else
                    superTipLocation = PointToScreen(superTipLocation);


                // A clone is changed, so appending to HeaderText never alters the command's own
                // settings.
                SuperTipSettings tipSettings = command.SuperTipSettings.Clone();
                tipSettings.HeaderText += hintText;
                this.toolTip.OfficeColorScheme = RibbonUtilities.ConvertOfficeColorScheme(this.OfficeColorScheme);
                this.toolTip.OfficeCustomColor = OfficeCustomColor;
                // The tip appears after 900 ms. A SuperTipDelay of zero or less keeps it up until
                // hidden; otherwise it closes after that many milliseconds.
                this.toolTip.InitialDelay = 900;
                if (toolTipDelay <= 0)
                    this.toolTip.ShowAlways = true;
                else
                {
                    this.toolTip.ShowAlways = false;
                    this.toolTip.AutoPopDelay = toolTipDelay;
                }
                this.toolTip.BodyWidth = SuperTipWidth;
                this.toolTip.Show(tipSettings, this, superTipLocation, toolTipDelay);
            }
        }

        internal void HideToolTip()
        {
            if (this.toolTip != null)
                this.toolTip.HideActiveToolTip();
            // Forgetting the last command means hovering over the same command again shows its tip
            // again.
            this.lastSuperTipCommand = null;
        }
        #endregion 

        #region Offscreen render

        private void ClearBackBuffer(Rectangle rectangle)
        {
            // Repaints into the buffer only while it is stale; OnInvalidated marks it stale, and
            // ResetBackBuffer does so after each allocation.
            if (backBufferValid)
                return;
            if (this.backBuffer == null)
                return;
            Paint(this.backBuffer.Graphics, rectangle);
            this.backBufferValid = true;
        }

        internal PopupMenuWindow Popup
        {
            // Both get and set go through PopupMenu, so replacing the popup this way also disposes
            // the old one.
            get { return PopupMenu; }
            set { PopupMenu = value; }
        }

        #endregion

        #region Composite Properties

        /// <summary>
        /// Gets or sets the edges of the container to which a control is bound and determines how a control is resized with its parent.
        /// </summary>
        /// <returns>One of the <see cref="T:System.Windows.Forms.DockStyle"/> values. The default is <see cref="F:System.Windows.Forms.DockStyle.Bottom"/>.</returns>
        /// <exception cref="T:System.ComponentModel.InvalidEnumArgumentException">The assigned value is not one of the <see cref="T:System.Windows.Forms.DockStyle"/> values.</exception>
        [DefaultValue(DockStyle.Bottom)]
        public new DockStyle Dock
        {
            get { return base.Dock; }
            set { base.Dock = value; }
        }

        /// <summary>
        /// Gets or sets the background color for the control.
        /// </summary>
        /// <returns>
        /// A <see cref="System.Drawing.Color"/> that represents the background color of the control. The default is the value of the <see cref="P:System.Windows.Forms.Control.DefaultBackColor"/> property.
        /// </returns>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        /// <summary>
        /// Gets or sets the cursor that is displayed when the mouse pointer is over the control.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Windows.Forms.Cursor"/> that represents the cursor to display when the mouse pointer is over the control.
        /// </returns>
        public override Cursor Cursor
        {
            get
            {
                // The diagonal resize cursor is shown only while the grip is available and the
                // cursor is inside the grip area set by the right panel's layout.
                if (ShowSizeGripInternal && this.rightBarManager != null)
                {
                    Point pt = PointToClient(Cursor.Position);
                    if (rightBarManager.sizeGripRectangle_.Contains(pt))
                        return Cursors.SizeNWSE;
                }
                return base.Cursor;
            }
        }

        /// <summary>
        /// Gets the collection of commands displayed in this control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CommandCollection LeftPanelCommands
        {
            get { return this.leftPanelCommands; }
        }

        /// <summary>
        /// Gets the collection of commands displayed in this control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CommandCollection RightPanelCommands
        {
            get { return this.rightPanelCommands; }
        }

        internal PopupMenuWindow PopupMenu
        {
            get { return this.popupMenu; }
            set
            {
                // When the value changes, the old popup window is passed to AnimateWindow for 200
                // ms and then disposed; the new value is stored without further work.
                if (this.popupMenu != value)
                {
                    if (this.popupMenu != null)
                    {
                        NativeMethods.AnimateWindow(this.popupMenu.Handle, 200u, 0x90000u);
                        this.popupMenu.Dispose();
                    }
                    this.popupMenu = value;
                }
            }
        }

        internal bool InDesignMode
        {
            get { return isInDesignMode; }
            set
            {
                // While a designer is attached and a popup is open, design mode is forced off.
                if (designer != null && PopupMenu != null)
                    value = false;
                // No change is applied while suspendResizeRectangle is set; a real change redoes
                // the layout.
                if (isInDesignMode != value && !suspendResizeRectangle)
                {
                    isInDesignMode = value;
                    UpdateLayout();
                }
            }
        }

        internal LayoutItem FocusedItem
        {
            get { return this.hotCommand; }
            set
            {
                // Order matters: the old item loses its hot state and gets MouseLeave before the
                // new item gets MouseEnter. The tooltip then follows the new item, or hides when
                // it is null.
                if (this.hotCommand != value)
                {
                    if (this.hotCommand != null)
                    {
                        this.hotCommand.Hot = false;
                        if (hotCommand.Command is IMouseEventTarget)
                            ((IMouseEventTarget)hotCommand.Command).InvokeMouseLeave();
                    }
                    if (value != null && value.Command is IMouseEventTarget)
                        ((IMouseEventTarget)value.Command).InvokeMouseEnter();
                    this.hotCommand = value;
                    if (this.hotCommand != null)
                        this.hotCommand.Hot = true;
                    UpdateToolTip(hotCommand);
                }
            }
        }

        internal LayoutItem PushCommand
        {
            get { return this.pushCommand; }
            set
            {
                // Only one item is pushed at a time; the old one is released before the new one is
                // marked, and then the control repaints.
                if (this.pushCommand != value)
                {
                    if (pushCommand != null)
                        this.pushCommand.Pushed = false;
                    this.pushCommand = value;
                    if (this.pushCommand != null)
                        this.pushCommand.Pushed = true;
                    Invalidate();
                }
            }
        }

        internal bool ShowSizeGripInternal
        {
            get
            {
                // The grip shows only if ShowSizeGrip is on and the top-level control is a Form in
                // Normal window state with a sizable border, since only such a form can be resized
                // by dragging.
                if (showSizeGrip)
                {
                    Control topParent = RibbonHelper.GetTopLevelControl(this);
                    if (topParent != null && topParent is Form)
                    {
                        Form topLevel = topParent as Form;
                        if (topLevel.WindowState == FormWindowState.Normal)
                            if (topLevel.FormBorderStyle == FormBorderStyle.Sizable ||
                                topLevel.FormBorderStyle == FormBorderStyle.SizableToolWindow)
                                return true;
                    }
                }
                return false;
            }
        }

        #endregion

        #region Properties for serialization

        /// <summary>
        /// Indicates whether the resize grib is displayed
        /// </summary>
        [DefaultValue(true)]
        [Description("Indicates whether the resize grib should be displayed")]
        public bool ShowSizeGrip
        {
            get { return showSizeGrip; }
            set
            {
                // Rebuilds the layout because the grip takes room in the right panel.
                if (showSizeGrip != value)
                {
                    showSizeGrip = value;
                    UpdateLayout();
                }
            }
        }
        /// <summary>
        /// Color scheme Office 2007 custom color.
        /// </summary>
        [Description("Represents the base color used to paint the control when the OfficeColorScheme property is set to Custom.")]
        public Color OfficeCustomColor
        {
            get { return this.officeCustomColor; }
            set
            {
                // Any change rebuilds the colour scheme, which also repaints the control, its
                // popup and the frame.
                if (this.officeCustomColor != value)
                {
                    this.officeCustomColor = value;
                    InitColorScheme();
                }
            }
        }

        /// <summary>
        /// Gets or sets the color scheme if VisualStyle property is set to Office2007 or Office2010.
        /// </summary>
        [DefaultValue(OfficeColorScheme.Default)]
        [Description("Specifies the color scheme used when VisualStyle of the control is Office2007 or Office2010.")]
        public OfficeColorScheme OfficeColorScheme
        {
            get { return this.officeColorScheme; }
            set
            {
                if (this.officeColorScheme != value)
                {
                    this.officeColorScheme = value;
                    InitColorScheme();
                }
            }
        }
        /// <summary>
        /// Gets or sets the color scheme if VisualStyle property is set to Office2007 or Office2010.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Obsolete("Office2007ColorScheme was replaced by OfficeColorScheme")]
         [Browsable(false), Localizable(false)]
        [Description("Specifies the color scheme used when VisualStyle of the control is Office2007.")]
        public Office2007ColorScheme Office2007ColorScheme 
        {
            // Forwards to OfficeColorScheme with a conversion in each direction; no separate value
            // is stored.
            get { return RibbonUtilities.ConvertToOffice2007OfficeColorScheme(this.OfficeColorScheme); }
            set { this.OfficeColorScheme = RibbonUtilities.ConvertOfficeColorScheme(value); }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Obsolete()]
        public bool ShouldSerializeOffice2007ColorScheme()
        {
            // Never serialized, so only OfficeColorScheme is written.
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never), Obsolete()]
        public void ResetOffice2007ColorScheme()
        {
            this.OfficeColorScheme = OfficeColorScheme.Default;
        }

        /// <summary>
        /// Color scheme Office 2007 custom color.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Obsolete("Office2007CustomColor was replaced by OfficeCustomColor")]
        [Browsable(false)]
        [Description("Represents the base color used to paint the control when the Office2007ColorScheme property is set to Custom.")]
        public Color Office2007CustomColor
        {
            // Forwards to OfficeCustomColor, which is what gets serialized.
            get { return this.OfficeCustomColor; }
            set { this.OfficeCustomColor = value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Obsolete()]
        public bool ShouldSerializeOffice2007CustomColor()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never), Obsolete()]
        public void ResetOffice2007CustomColor()
        {
            this.ResetOfficeCustomColor();
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeOfficeCustomColor()
        {
            // Color.Empty counts as not set, and ResetOfficeCustomColor returns to it.
            return !this.officeCustomColor.IsEmpty;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetOfficeCustomColor()
        {
            OfficeCustomColor = Color.Empty;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeImageSize()
        {
            // Saved only when it differs from the 16 by 16 default set in InitControl.
            return imageSize.Width != 16 || imageSize.Height != 16;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetImageSize()
        {
            ImageSize = new Size(16, 16);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetUseCompatibleTextRendering()
        {
            // Going back to null makes the property follow VisualStyleManager's default again, and
            // the layout is redone because text sizes may change.
            if (this.useCompatibleTextRendering != null)
            {
                this.useCompatibleTextRendering = null;
                InvalidateLayout();
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeUseCompatibleTextRendering()
        {
            // Any explicit value is saved, even one equal to the current default.
            return this.useCompatibleTextRendering.HasValue;
        }

        /// <summary>
        /// Gets or sets the visual style of the control.
        /// </summary>
        [Description("Specifies after which appearance style the control will be formatted")]
        [DefaultValue(VisualStyle.Office2007)]
        public VisualStyle VisualStyle
        {
            get { return this.visualStyle; }
            set
            {
                if (this.visualStyle != value)
                {
                    // Rebuilds the colours, and the style also changes the top padding and lines
                    // used in layout and painting.
                    this.visualStyle = value;
                    InitColorScheme();
                }
            }
        }
        /// <summary>
        /// Specifies whether the SuperTool associated with each command shows upon mouse hovering.
        /// </summary>
        [DefaultValue(true)]
        [Description("Indicates whether a ToolTip is shown when the mouse passes over a command.")]
        public bool ShowToolTips
        {
            get { return showToolTips; }
            set { showToolTips = value; }
        }

        /// <summary>
        /// Represents how long (in milliseconds) the SuperTip for the commands to be displayed.
        /// </summary>
        [DefaultValue(9000)]
        [Description("Represents the period of time the ToolTip remains visible if the pointer is stationary on a control with specified ToolTip text.")]
        public int SuperTipDelay
        {
            get { return toolTipDelay; }
            set { toolTipDelay = value; }
        }

        /// <summary>
        /// Represents the maximum width of the SuperTip for the commands.
        /// </summary>
        [DefaultValue(210)]
        [Description("Represents the width of the supertip for the commands")]
        public int SuperTipWidth
        {
            get { return defaultCommandHorizontalPadding; }
            set { defaultCommandHorizontalPadding = value; }
        }

        /// <summary>
        /// Gets or sets the <see cref="Janus.Windows.Common.SuperTipSettings"/> for the JanusSuperTip used by this control.
        /// </summary>
        /// <remarks>Use this property to control the settings of the JanusSuperTip shown when the mouse pointer hovers over the commands.
        /// <para>If you want to create new commands, better use the <see cref="Janus.Windows.Common.SuperTipSettings"/> property setting for each command</para>
        /// </remarks>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Represents the JanusSuperTip component to show the supertip settings of the commands")]
        public JanusSuperTip SuperTipComponent
        {
            get { return this.toolTip; }
        }

        /// <summary>
        /// Specifies whether the text rendering should be compatible with previous release of Windows Forms.
        /// </summary>
        [Description("Specifies whether the text rendering should be compatible with previous release of Windows Forms.")]
        public bool UseCompatibleTextRendering
        {
            get
            {
                // When no explicit value is set, the library-wide default from VisualStyleManager
                // is used, so a change there can take effect without setting this property.
                if (this.useCompatibleTextRendering == null)
                    return VisualStyleManager.DefaultUseCompatibleTextRendering;
                return this.useCompatibleTextRendering.Value;
            }
            set
            {
                // Comparing the nullable field with the new value means that setting a value equal
                // to the default still stores it, and from then on it overrides the default.
                if (this.useCompatibleTextRendering != value)
                {
                    this.useCompatibleTextRendering = value;
                    InvalidateLayout();
                }
            }
        }

        /// <summary>
        /// The ImageList to use when displaying commands as small icons.
        /// </summary>
        [Description("The ImageList to use when displaying commands as small icons.")]
        [DefaultValue(null)]
        [Localizable(true)]
        public ImageList ImageList
        {
            get { return this.imageList; }
            set
            {
                if (this.imageList != value)
                {
                    this.imageList = value;
                    // The SuperTip component takes this list only if it has none of its own, so a
                    // list given to it directly is kept.
                    if (toolTip != null && toolTip.ImageList == null)
                        toolTip.ImageList = imageList;
                    InvalidateLayout();
                }
            }
        }

        /// <summary>
        /// Determines the size that images will have when drawing a command.
        /// </summary>
        [Description("Determines the size that images will have when drawing a command.")]
        [Localizable(true)]
        public Size ImageSize
        {
            get { return imageSize; }
            set
            {
                if (imageSize != value)
                {
                    // Image size changes item and row height, so the layout is redone.
                    imageSize = value;
                    InvalidateLayout();
                }
            }
        }

        /// <summary>
        /// Represents the <see cref="ISite"/> associated with the <see cref="RibbonStatusBar"/>
        /// </summary>
        /// <returns>
        /// The <see cref="ISite"/> of the control.
        /// </returns>
        public override ISite Site
        {
            get
            {
                return base.Site;
            }
            set
            {
                // The rename handler is unhooked from the old site's change service before the
                // site is replaced, so it is never registered twice or left on a stale service.
                if(base.Site!= null)
                {
                    IComponentChangeService componentChangeService = ((IComponentChangeService)base.Site.GetService(typeof(IComponentChangeService)));
                    if (componentChangeService != null)
                        componentChangeService.ComponentRename -= ComponentRenamed;
                }
                base.Site = value;
                if(value != null)
                {
                    IComponentChangeService componentChangeService = ((IComponentChangeService)value.GetService(typeof(IComponentChangeService)));
                    if (componentChangeService != null)
                        componentChangeService.ComponentRename += ComponentRenamed;
                }

            }
        }

        #endregion

        #region Overriden functionality

        private void ResetBackBuffer()
        {
            // Turns off the control's own double buffering while a separate off-screen buffer is
            // allocated below.
            DoubleBuffered = false;
            if (!IsHandleCreated)
                return;
            if (this.backBuffer != null)
            {
                this.backBuffer.Dispose();
                this.backBuffer = null;
            }
            // A zero or negative size leaves no buffer allocated.
            Rectangle rect = Bounds;
            if (rect.Width <= 0 || rect.Height <= 0)
                return;
            // The limit is raised to one pixel larger than the control before allocation, so the
            // whole control fits within it.
            BufferedGraphicsManager.Current.MaximumBuffer = new Size(Bounds.Width + 1, Bounds.Height + 1);
            rect.Location = new Point(0, 0);
            // The Graphics is needed only to create the buffer and is disposed right after.
            Graphics graphics = CreateGraphics();
            this.backBuffer = BufferedGraphicsManager.Current.Allocate(graphics, rect);
            graphics.Dispose();
            this.backBufferValid = false;
        }
        
        /// <summary>
        /// Raises the <see cref="Control.MouseLeave"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // Clears the hot item, which also fires MouseLeave on its command and hides the
            // tooltip.
            FocusedItem = null;
        }

        /// <summary>
        /// Raises the <see cref="Control.MouseMove"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // A non-empty lastResizePoint means a size-grip drag started in OnMouseDown; while it
            // lasts, no mouse move reaches the panels.
            if (this.lastResizePoint != Point.Empty)
            {
                if (Capture)
                {
                    Point pt = Cursor.Position;
                    // The form changes size by how far the cursor moved since the last step. For
                    // example, a form 800 wide, last X 1000 and cursor X 1010 give a new width of
                    // 810.
                    Size offsetSize = new Size(lastResizePoint.X - pt.X, lastResizePoint.Y - pt.Y);
                    Control form = RibbonHelper.GetTopLevelControl(this);
                    Size newSize = new Size(form.Size.Width - offsetSize.Width, form.Size.Height - offsetSize.Height);
                    form.Size = newSize;
                    // If the form limits the new size, the stored point moves by the amount
                    // rejected. In the example, a form capped at 805 moves X back to 1005, so
                    // later steps stay lined up with the form's real edge.
                    if (form.Size.Width != newSize.Width)
                        pt.X += form.Size.Width - newSize.Width;
                    if (form.Size.Height != newSize.Height)
                        pt.Y += form.Size.Height - newSize.Height;
                    lastResizePoint = pt;
                    form.Update();
                }
                else
                    lastResizePoint = Point.Empty;
                return;
            }
            // The left manager gets the move first, and the right manager only if the left one
            // does not handle it; if neither handles it, the hot item is cleared.
            if (this.leftBarManager.OnMouseMove(e))
                return;
            if (this.rightBarManager.OnMouseMove(e))
                return;
            FocusedItem = null;
        }

        /// <summary>
        /// Raises the <see cref="Control.MouseUp"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // The pushed item is released only when a manager handles the release.
            if (this.leftBarManager.OnWmMouseUp(e))
            {
                PushCommand = null;
                return;
            }
            if (this.rightBarManager.OnWmMouseUp(e))
                PushCommand = null;
        }

        /// <summary>
        /// Raises the <see cref="Control.MouseDown"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // A left press in the grip starts a form resize and remembers the cursor position and
            // form size for the drag and for a later Escape.
            if (e.Button == MouseButtons.Left && sizeGripRectangle.Contains(e.X, e.Y))
            {
                lastResizePoint = Cursor.Position;
                lastResizeSize = RibbonHelper.GetTopLevelControl(this).Size;
                return;
            }
            if (this.leftBarManager.OnWmMouseDown(e))
                return;
            this.rightBarManager.OnWmMouseDown(e);
        }

        /// <summary>
        /// Raises the <see cref="Control.Resize"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // A size change moves the right panel and the space given to Spring panels, so the
            // layout must be redone.
            InvalidateLayout();
        }
        
        /// <summary>
        /// Raises the <see cref="Control.Invalidated"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.Windows.Forms.InvalidateEventArgs"/> that contains the event data.</param>
        protected override void OnInvalidated(InvalidateEventArgs e)
        {
            // Any invalidation makes the off-screen buffer stale.
            this.backBufferValid = false;
            base.OnInvalidated(e);
        }

        /// <summary>
        /// Raises the <see cref="Control.Paint"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.PaintEventArgs"/> that contains the event data.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Paints straight onto the event's Graphics, clipped to the area being updated.
            Paint(e.Graphics, e.ClipRectangle);
            base.OnPaint(e);
        }


        [UIPermissionAttribute(SecurityAction.LinkDemand, Window = UIPermissionWindow.AllWindows)]
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Escape during a grip drag ends it and puts the form back to the size it had when the
            // drag began; the key is then passed on to the base class as usual.
            if (keyData == Keys.Escape && !lastResizePoint.IsEmpty)
            {
                lastResizePoint = Point.Empty;
                if (!lastResizeSize.IsEmpty)
                    RibbonHelper.GetTopLevelControl(this).Size = lastResizeSize;
                lastResizeSize = Size.Empty;
            }
            return base.ProcessDialogKey(keyData);
        }


        #endregion

        #region Drawing

        private void Paint(Graphics g, Rectangle clientRectangle)
        {
            // Compatible text rendering means GDI+ text, so the renderer's flag is the opposite of
            // it.
            RibbonTextRenderer drawKit = new RibbonTextRenderer(!UseCompatibleTextRendering);
            // Layout done here raises LayoutPerformed, unlike the layouts done from bounds queries
            // and frame drawing.
            if (this.needLayout)
                PerformLayout(g, drawKit, true);

            using (Pen pen = new Pen(colorScheme.TopColor))
                g.DrawLine(pen, ClientRectangle.X, ClientRectangle.Y, ClientRectangle.Right - 1, ClientRectangle.Y);

            // Office2010 adds a second top line, which is why PerformLayout uses 2 pixels of top
            // padding for non-2007 styles.
            if (VisualStyle == Janus.Windows.Ribbon.VisualStyle.Office2010)
                using (Pen pen = new Pen(colorScheme.TopColor2))
                    g.DrawLine(pen, ClientRectangle.X, ClientRectangle.Y + 1, ClientRectangle.Right - 1, ClientRectangle.Y + 1);

            // Both panels draw themselves, clipped to the rectangle being repainted.
            this.leftBarManager.Draw(g, drawKit, this.colorScheme, Font, clientRectangle);
            this.rightBarManager.Draw(g, drawKit, this.colorScheme, Font, clientRectangle);
            drawKit.ResetFormat();
        }

        // The frame handler of the form whose bottom frame the status bar paints (DrawPopup,
        // DrawLeftPopup, DrawRightPopup): it follows the status bar's LayoutChanged (c, d), and the
        // status bar has it repaint the frame when the colours change.
        private NonClientAreaHandler frameHandler;

        /// <summary>
        /// Stores the frame handler that InitColorScheme asks to repaint the frame.
        /// </summary>
        internal void a(NonClientAreaHandler handler)
        {
            this.frameHandler = handler;
        }

        /// <summary>
        /// Subscribes the given handler to LayoutChanged; d removes it again.
        /// </summary>
        internal void c(EventHandler handler)
        {
            LayoutChanged += handler;
        }

        internal void d(EventHandler handler)
        {
            LayoutChanged -= handler;
        }

        /// <summary>
        /// Forwards to DrawPopup with the same arguments.
        /// </summary>
        internal void a(Graphics g, Rectangle rect, int padding)
        {
            DrawPopup(g, rect, padding);
        }

        /// <summary>
        /// Forwards to DrawLeftPopup.
        /// </summary>
        internal void a(Graphics g, Rectangle rect, bool border)
        {
            DrawLeftPopup(g, rect, border);
        }

        /// <summary>
        /// Forwards to DrawRightPopup.
        /// </summary>
        internal void b(Graphics g, Rectangle rect)
        {
            DrawRightPopup(g, rect);
        }

        internal void DrawPopup(Graphics g, Rectangle rect, int padding)
        {
            // The form frame may be painted before the status bar itself, so the layout is brought
            // up to date first to get valid panel widths.
            if (needLayout)
            {
                RibbonTextRenderer drawKit = new RibbonTextRenderer(!UseCompatibleTextRendering);
                PerformLayout(g, drawKit, false);
                drawKit.ResetFormat();
            }
            try
            {


                if (this.leftBarManager != null)
                {
                    // Draws only the panel backgrounds, left then right, at the widths from the
                    // last layout and shifted right by padding; the right background starts where
                    // the left one ends. Any exception thrown is caught and ignored.
                    Rectangle leftRectangle = new Rectangle(rect.X + padding, rect.Y, leftBarManager.panelBounds_.Width, rect.Height);
                    this.leftBarManager.DrawBackground(g, this.colorScheme, leftRectangle);
                }
                if (this.rightBarManager != null)
                {
                    Rectangle rightRectangle = new Rectangle(rect.X + leftBarManager.panelBounds_.Width + padding, rect.Y, this.rightBarManager.panelBounds_.Width, rect.Height);
                    this.rightBarManager.DrawBackground(g, this.colorScheme, rightRectangle);
                }
            }
            catch
            {
            }
        }

        internal void DrawLeftPopup(Graphics g, Rectangle rect, bool border)
        {
            if (needLayout)
            {
                RibbonTextRenderer drawKit = new RibbonTextRenderer(!UseCompatibleTextRendering);
                PerformLayout(g, drawKit, false);
                drawKit.ResetFormat();
            }


            if (this.leftBarManager != null)
            {
                // The top line is drawn only when the rectangle has width; the gradient starts one
                // pixel lower so it does not cover that line.
                if (rect.Width>0)
                    using (Pen pen = new Pen(colorScheme.TopColor))
                        g.DrawLine(pen, rect.X, rect.Y, rect.Right - 1, rect.Y);
                Rectangle newRect = rect;
                newRect.Y += 1;
                this.leftBarManager.DrawBackgroundGradient(g, this.colorScheme, newRect);
            }
        }

        internal void DrawRightPopup(Graphics g, Rectangle rect)
        {
            if (needLayout)
            {
                RibbonTextRenderer drawKit = new RibbonTextRenderer(!UseCompatibleTextRendering);
                PerformLayout(g, drawKit, false);
                drawKit.ResetFormat();
            }
           
            if (this.leftBarManager != null)
            {
                // Draws the top line and then the right panel's gradient one pixel below it, in
                // the same way as the left version.
                using (Pen pen = new Pen(colorScheme.TopColor))
                    g.DrawLine(pen, rect.X, rect.Y, rect.Right - 1, rect.Y);
                Rectangle newRect = rect;
                newRect.Y += 1;
                this.rightBarManager.DrawBackgroundGradient(g, this.colorScheme, newRect);
            }
        }

        #endregion
        
        #region IVisualStyleManagerListener - see IVisualStyleManagerListener

        void IVisualStyleManagerListener.OnDefaultSettingsChanged()
        {
            // Rebuilds the colours when library-wide style defaults change, for example the
            // default colour scheme.
            InitColorScheme();
        }

        #endregion

        #region Dispose pattern

        /// <summary>
        /// Releases the unmanaged resources used by the control and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Unregisters from VisualStyleManager and disposes any open popup through the Popup
            // setter.
            VisualStyleManager.RemoveListener(this);
            this.Popup = null;
            if (disposing)
                if (this.components != null)
                    components.Dispose();
            // Hides any tooltip and forgets the last SuperTip command before the commands are
            // released.
            this.HideToolTip();
            // The commands are detached, with parent command and owner cleared, before their
            // Dispose runs, so the disposal does not reach back into this status bar through those
            // links.
            for (int i = 0; i < leftPanelCommands.Count; i++)
            {
                leftPanelCommands[i].SetParentCommand(null);
                leftPanelCommands[i].CommandsOwner = null;
                leftPanelCommands[i].Dispose();
            }
            for (int i = 0; i < rightPanelCommands.Count; i++)
            {
                rightPanelCommands[i].SetParentCommand(null);
                rightPanelCommands[i].CommandsOwner = null;
                    rightPanelCommands[i].Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Form Designer

        private System.ComponentModel.IContainer components;
        internal System.Windows.Forms.ImageList TestImageList;

        /// <summary>
        /// Builds TestImageList from the control's resources inside the components container, so
        /// components.Dispose in Dispose also releases it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RibbonStatusBar));
            this.TestImageList = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            this.TestImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("TestImageList.ImageStream")));
            this.TestImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.TestImageList.Images.SetKeyName(0, "");
            this.TestImageList.Images.SetKeyName(1, "");
            this.TestImageList.Images.SetKeyName(2, "");
            this.TestImageList.Images.SetKeyName(3, "");
            this.TestImageList.Images.SetKeyName(4, "");
            this.TestImageList.Images.SetKeyName(5, "");
            this.TestImageList.Images.SetKeyName(6, "");
            this.TestImageList.Images.SetKeyName(7, "");
            this.TestImageList.Images.SetKeyName(8, "");
            this.TestImageList.Images.SetKeyName(9, "");
            this.TestImageList.Images.SetKeyName(10, "");
            this.TestImageList.Images.SetKeyName(11, "");
            this.TestImageList.Images.SetKeyName(12, "");
            this.TestImageList.Images.SetKeyName(13, "");
            this.ResumeLayout(false);

        }

        #endregion
    }
}
