using System;

using System.Collections;



using System.Windows.Forms;

using System.ComponentModel;

using System.ComponentModel.Design;



using System.Reflection;

using System.Drawing;



using System.Drawing.Design;

using System.Security.Permissions;


using Janus.Windows.Common;


namespace Janus.Windows.Ribbon
{
	#region Command designer attribute

	[
	LicenseProvider(typeof(RibbonLicenseProvider)),
	Designer("Janus.Windows.Ribbon.Design.ContextMenuDesigner, Janus.Windows.Ribbon.Design, Version=4.0.52.0, Culture=neutral, PublicKeyToken=21d5517571b185bf"),
	ProvideProperty("ContextMenu", typeof(Component))
	]
	#endregion
	public class RibbonContextMenu : Component, ICommandContainer, ICommandHost, IExtenderProvider, IMessageFilter, IVisualStyleManagerListener
	{
		#region Events

		private static readonly object EventKeyDropDownClosing = new object();
		/// <summary>
		/// Occurs when the drop-down window of one of the commands is about to be closed.
		/// </summary>
		[Description("Occurs when the drop-down window of one of the commands is about to be closed.")]

		public event DropDownClosingEventHandler CommandDropDownClosing
		{
			add { Events.AddHandler(EventKeyDropDownClosing, value); }
			remove { Events.RemoveHandler(EventKeyDropDownClosing, value); }
		}

		/// <summary>
		/// Raises the CommandDropDownClosing event.
		/// </summary>
		/// <param name="e">A DropDownClosingEventArgs that contains the event data.</param>
		protected virtual void OnCommandDropDownClosing(DropDownClosingEventArgs e)
		{
			DropDownClosingEventHandler handler = (DropDownClosingEventHandler)Events[EventKeyDropDownClosing];
			if (handler != null)
				handler(this, e);
		}

		private static readonly object EventKeyDropDownClosed = new object();
		/// <summary>
		/// Occurs when the drop-down window of one of the commands is closed.
		/// </summary>
		[Description("Occurs when the drop-down window of one of the commands is closed.")]

		public event CommandEventHandler CommandDropDownClosed
		{
			add { Events.AddHandler(EventKeyDropDownClosed, value); }
			remove { Events.RemoveHandler(EventKeyDropDownClosed, value); }
		}

		/// <summary>
		/// Raises the CommandDropDownClosed event.
		/// </summary>
		/// <param name="e">A CommandEventArgs that contains the event data.</param>
		protected virtual void OnCommandDropDownClosed(CommandEventArgs e)
		{
			CommandEventHandler handler = (CommandEventHandler)Events[EventKeyDropDownClosed];
			if (handler != null)
				handler(this, e);
		}

		private static readonly object EventKeyDropDownOpening = new object();
		/// <summary>
		/// Occurs when the drop-down window of one of the commands is opening.
		/// </summary>
		[Description("Occurs when the drop-down window of one of the commands is opening.")]

		public event CommandCancelEventHandler CommandDropDownOpening
		{
			add { Events.AddHandler(EventKeyDropDownOpening, value); }
			remove { Events.RemoveHandler(EventKeyDropDownOpening, value); }
		}

		/// <summary>
		/// Raises the CommandDropDownOpening event.
		/// </summary>
		/// <param name="e">A CommandCancelEventArgs that contains the event data.</param>
		protected virtual void OnCommandDropDownOpening(CommandCancelEventArgs e)
		{
			CommandCancelEventHandler handler = (CommandCancelEventHandler)Events[EventKeyDropDownOpening];
			if (handler != null)
				handler(this, e);
		}

		private static readonly object EventKeyDropDownOpened = new object();
		/// <summary>
		/// Occurs when the drop-down window of one of the commands is opened.
		/// </summary>
		[Description("Occurs when the drop-down window of one of the commands is opened.")]
		public event CommandEventHandler CommandDropDownOpened
		{
			add { Events.AddHandler(EventKeyDropDownOpened, value); }
			remove { Events.RemoveHandler(EventKeyDropDownOpened, value); }
		}

		/// <summary>
		/// Raises the CommandDropDownOpened event.
		/// </summary>
		/// <param name="e">A CommandEventArgs that contains the event data.</param>
		protected virtual void OnCommandDropDownOpened(CommandEventArgs e)
		{
			CommandEventHandler handler = (CommandEventHandler)Events[EventKeyDropDownOpened];
			if (handler != null)
				handler(this, e);
		}

		private static readonly object EventKeyCommandClick = new object();

		/// <summary>
		/// Occurs when the user clicks on a Command.
		/// </summary>
		[Description("Occurs when the user clicks on a Command.")]
		public event CommandEventHandler CommandClick
		{
			add { Events.AddHandler(EventKeyCommandClick, value); }
			remove { Events.RemoveHandler(EventKeyCommandClick, value); }
		}

		/// <summary>
		/// Raises the CommandClick event.
		/// </summary>
		/// <param name="e">A CommandEventArgs that contains the event data.</param>
		protected virtual void OnCommandClick(CommandEventArgs e)
		{
			CommandEventHandler handler = (CommandEventHandler)Events[EventKeyCommandClick];
			if (handler != null) handler(this, e);
		}

		private static readonly object EventKeyClosed = new object();
		/// <summary>
		/// Occurs before the context menu is closed.
		/// </summary>
		[Description("Occurs before the context menu is closed.")]
		public event EventHandler Closed
		{
			add { Events.AddHandler(EventKeyClosed, value); }
			remove { Events.RemoveHandler(EventKeyClosed, value); }
		}

		/// <summary>
		/// Raises the Closed event.
		/// </summary>
		/// <param name="e">A EventArgs that contains the event data.</param>
		protected virtual void OnClosed(EventArgs e)
		{
			EventHandler handler = (EventHandler)Events[EventKeyClosed];
			if (handler != null)
				handler(this, e);
		}

		private static readonly object EventKeyClosing = new object();
		/// <summary>
		/// Occurs when the context menu is about to be closed.
		/// </summary>
		[Description("Occurs when the context menu is about to be closed.")]
		public event DropDownClosingEventHandler Closing
		{
			add { Events.AddHandler(EventKeyClosing, value); }
			remove { Events.RemoveHandler(EventKeyClosing, value); }
		}

		/// <summary>
		/// Raises the Closing event.
		/// </summary>
		/// <param name="e">A DropDownClosingEventArgs that contains the event data.</param>
		protected virtual void OnClosing(DropDownClosingEventArgs e)
		{
			DropDownClosingEventHandler handler = (DropDownClosingEventHandler)Events[EventKeyClosing];
			if (handler != null)
				handler(this, e);
		}

		private static readonly object EventKeyOpened = new object();
		/// <summary>
		/// Occurs before the context menu is displayed.
		/// </summary>
		[Description("Occurs before the context menu is displayed.")]
		public event EventHandler Opened
		{
			add { Events.AddHandler(EventKeyOpened, value); }
			remove { Events.RemoveHandler(EventKeyOpened, value); }
		}

		/// <summary>
		/// Raises the Opened event.
		/// </summary>
		/// <param name="e">A EventArgs that contains the event data.</param>
		protected virtual void OnOpened(EventArgs e)
		{
			EventHandler handler = (EventHandler)Events[EventKeyOpened];
			if (handler != null)
				handler(this, e);
		}

		private static readonly object EventKeyOpening = new object();
		/// <summary>
		/// Occurs when the context menu is about to be displayed.
		/// </summary>
		[Description("Occurs when the context menu is about to be displayed.")]
		public event CancelEventHandler Opening
		{
			add { Events.AddHandler(EventKeyOpening, value); }
			remove { Events.RemoveHandler(EventKeyOpening, value); }
		}

		/// <summary>
		/// Raises the Opening event.
		/// </summary>
		/// <param name="e">A CancelEventArgs that contains the event data.</param>
		protected virtual void OnOpening(CancelEventArgs e)
		{
			CancelEventHandler handler = (CancelEventHandler) Events[EventKeyOpening];
			if (handler != null)
				handler(this, e);
		}
		#endregion

		#region Private Members

		private CommandCollection commands;
		private PopupMenuWindow childMenu;
  		private string key;
		private ImageList largeImageList;
		private ImageList imageList;
		internal Control sourceControl;
		private Size smallImageSize;
		private Size largeImageSize;
		private bool showToolTips;
        private OfficeColorScheme officeColorScheme = OfficeColorScheme.Default;
		private Color customOfficeColor = Color.Empty;
		private VisualStyle visualStyle;
		internal RibbonColors colorScheme;
		private ContextMenu menuItem;
		private ArrayList extendedComponents;
		private bool filterInstalled;
		internal Size menuImageSize;

		internal int visualStyleRevision;
		// The height of the item the menu drops from: where there is no room below, the menu opens above it.
		internal int akq;

 		private RibbonLicenseProvider.LicenseImpl licenseInfo;
		private string name;
		private object tag;
		internal object designer;
		private static bool licenseValidated;
		private IContainer components;

		private static readonly object LicenseContextLock = new object();

		#endregion

		#region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonContextMenu"/> object.
        /// </summary>
        public RibbonContextMenu()
		{
			InitLicense();
			InitPrivateMembers();
			Init();
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonContextMenu"/> object.
        /// </summary>
        public RibbonContextMenu(IContainer container)
		{
			InitLicense();
			container.Add(this);
			InitPrivateMembers();
			Init();
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonContextMenu"/> object.
        /// </summary>
        public RibbonContextMenu(string key)
		{
			InitPrivateMembers();
			Init();
		}
		#endregion

		#region ICommandContainer Members

		void ICommandContainer.InsertCommand(int index, CommandBase command)
		{
			this.Commands.Insert(index, command);
		}

		void ICommandContainer.RemoveCore(CommandBase command)
		{
			this.Commands.RemoveInternal(command);
		}

		void ICommandContainer.CommandAdded(CommandBase command)
		{
			if (Container != null && command.Container == null)
			{
				Container.Add(command);
				if (command.Key.Length == 0) command.Key = command.Name;
			}
			UpdateMenuItems();
		}

		void ICommandContainer.CommandRemoved(CommandBase command)
		{
			if (Container != null && command.Container != null)
				command.Container.Remove(command);
			UpdateMenuItems();
		}

		void ICommandContainer.CommandClicked(CommandEventArgs e)
		{
			if (this.childMenu != null)

				this.childMenu.CloseMenu(CommandCloseReason.CommandClicked);

			this.OnCommandClick(e);
		}

		bool ICommandContainer.CommandDropDownClosing(DropDownClosingEventArgs e)
		{
			this.OnCommandDropDownClosing(e);
			return e.Cancel;
		}

		void ICommandContainer.CommandDropDownClosed(CommandEventArgs e)
		{
			this.OnCommandDropDownClosed(e);
		}

		void ICommandContainer.CommandDropDownOpened(CommandEventArgs e)
		{
			this.OnCommandDropDownOpened(e);
		}

		bool ICommandContainer.CommandDropDownOpening(CommandCancelEventArgs e)
		{
			this.OnCommandDropDownOpening(e);
			return e.Cancel;
		}

		Ribbon ICommandContainer.Ribbon
		{
			get { return null; }
		}

		RibbonContextMenu ICommandContainer.RibbonContextMenu
		{
			get { return this; }
		}

		CommandType ICommandContainer.CommandType
		{
			get {return CommandType.ContextMenu;}
		}

		CommandSizeStyle ICommandContainer.DefaultSizeStyle
		{
			get { return CommandSizeStyle.Small; }
		}

		bool ICommandContainer.IsEnabled
		{
			get { return true; }
		}

		BoxStyle ICommandContainer.LayoutDirection
		{
			get { return BoxStyle.Vertical;}
		}

		void ICommandContainer.CommandDisposed(CommandEventArgs e)
		{
			if (Commands.Contains(e.Command))
				Commands.Remove(e.Command);
		}

		bool ICommandContainer.CanBeParentTo(CommandType commandType)
		{
			switch (commandType)
			{
				case CommandType.RibbonGroup:
				case CommandType.GalleryItem:
				case CommandType.StatusBarPanel:
					return false;
			}
			return true;
		}

		CommandCollection ICommandContainer.Commands
		{
			get { return this.commands; }
		}
		
		void ICommandContainer.CommandCheckedChanged(CommandEventArgs e)
		{
			ButtonCommand button = e.Command as ButtonCommand;
			if (button != null && button.Checked && button.ActAsOptionButton)
			{
				foreach (CommandBase command in this.Commands)
				{
					if (command is ButtonCommand && command != e.Command
						&& ((ButtonCommand)command).ActAsOptionButton)
					{
						((ButtonCommand)command).Checked = false;
					}
				}
			}
		}

		AccessibleObject ICommandContainer.AccessibilityObject
		{
			get { return null; }
		}

		#endregion

		#region License Management

		internal RibbonLicenseProvider.Info GetLicenseInfo()
        {
			return this.licenseInfo.Info;
        }

		private void InitLicense()
		{
			if (licenseValidated)
				return;

			if (LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime)
			{
				lock (typeof(LicenseManager))
				{
					LicenseContext savedContext = LicenseManager.CurrentContext;
					try
					{
						LicenseManager.CurrentContext = new RibbonLicenseContext();
						LicenseManager.LockContext(LicenseContextLock);
						this.licenseInfo = (RibbonLicenseProvider.LicenseImpl)LicenseManager.Validate(typeof(Ribbon), this);
						if (this.licenseInfo != null)
							licenseValidated = true;
					}
					finally
					{
						LicenseManager.UnlockContext(LicenseContextLock);
						LicenseManager.CurrentContext = savedContext;
					}
				}
			}
			else
			{
				this.licenseInfo = (RibbonLicenseProvider.LicenseImpl)LicenseManager.Validate(typeof(Ribbon), this);
			}
		}

		#endregion

		#region Get Ribbon Version

        /// <summary>
        /// Gets the current ribbon version assembly.
        /// </summary>
        public static string GetRibbonVersionString()
        {
            // Get Ribbon Assembly.
			string assemblyLocation = new Uri(typeof(Ribbon).Assembly.EscapedCodeBase).LocalPath;

            // Get version Info.
            System.Diagnostics.FileVersionInfo assemblyVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(assemblyLocation);

            // Return File Version.
            return assemblyVersion.FileVersion;
        }

		#endregion

		#region Private Methods

		private void InitPrivateMembers()
		{
			this.components = new Container();
		}

		private void Init()
		{
			// Commands collection
			this.commands = new CommandCollection(this, false);
			// Default size for ContextMenus Images.
			this.smallImageSize = Size.Empty;
			// Default size for ContextMenus Images.
			this.largeImageSize = Size.Empty;
			// ShowToolTips = true by default.
			this.showToolTips = true;

			officeColorScheme = OfficeColorScheme.Default;
			this.customOfficeColor = Color.Empty;

			RefreshColorScheme();

			// Key
			this.key = "";

			this.visualStyleRevision = 0;
			// MaxDropDownItems
			this.maxDropDownItems = 25;

			VisualStyleManager.AddListener(this);

		}

		internal void UpdateMenuItems()
		{
			if (this.childMenu != null)
				this.childMenu.RecalculateSizesAndItemPositions(null, true);
		}

		private void InstallFilter()
		{
			if (!this.filterInstalled)
			{
				SecurityPermission p = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
				p.Assert();
				try
				{
					Application.AddMessageFilter(this);
				}
				finally
				{
					SecurityPermission.RevertAssert();
				}
				this.filterInstalled = true;
			}
		}

		private void RemoveFilter()
		{
			if (this.filterInstalled)
			{
				SecurityPermission p = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
				p.Assert();
				try
				{
					try
					{
						Application.RemoveMessageFilter(this);
					}
					catch
					{
					}
				}
				finally
				{
					SecurityPermission.RevertAssert();
				}
				this.filterInstalled = false;
			}
		}

		#endregion

		#region IExtenderProvider Members

		bool IExtenderProvider.CanExtend(object target)
		{
			if (target is Control)
			{
				return true;
			}

			if (target is NotifyIcon)
				return true;

			return false;
		}

		/// <summary>
		/// Indicates whether the specified component is associated with the Ribbon ContextMenu.
		/// </summary>
		/// <param name="component">The component to check.</param>
		/// <returns>A value indicating whether the specified component has an associated ContextMenu.</returns>
		/// <remarks>
		/// This method determines whether the specified object has been associated with this ContextMenu through the SetContextMenu method.
		/// </remarks>
		[DefaultValue(false)]
		public bool GetContextMenu(Component component)
		{
			if (this.extendedComponents != null && this.extendedComponents.Contains(component))
				return true;
			return false;
		}

		#endregion

		#region Public Properties

		private AccessibleObject AccessibilityObject
		{
			get { return null; }
		}

		internal PopupMenuWindow ChildMenu
		{
			get { return this.childMenu; }
			set
			{
				if (this.childMenu != value)
				{
					if (this.childMenu != null)
					{
						this.childMenu.Dispose();
						OnClosed(System.EventArgs.Empty);
					}
					this.childMenu = value;
				}
			}
		}

		/// <summary>
		/// Gets a CommandCollection that contains all the commands of the ContextMenu.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CommandCollection Commands
		{
			get { return this.commands; }
		}

		/// <summary>
		/// Gets or sets the key used to identify the ContextMenu in a collection.
		/// </summary>
		[DefaultValue(""), Description("Represents the key used to identify the ContextMenu in a collection")]
		public string Key
		{
			get { return this.key; }
			set
			{
				if (this.key != value)
				{
					this.key = value;
				}
			}
		}

		[DefaultValue(""), Browsable(false)]
		public string Name
		{
			get { return this.name; }
			set
			{
				if (this.name != value)
				{
					this.name = value;
				}
			}
		}

		public override ISite Site
		{
			get { return base.Site; }
			set
			{
				if (base.Site != null)
				{
					IComponentChangeService cs = (IComponentChangeService)base.Site.GetService(typeof(IComponentChangeService));
					if (cs != null)
						cs.ComponentRename -= this.OnComponentRename;
				}
				base.Site = value;
				if (value != null)
				{
					IComponentChangeService cs = (IComponentChangeService)value.GetService(typeof(IComponentChangeService));
					if (cs != null)
						cs.ComponentRename += this.OnComponentRename;

					if (key == null)
						key = Site.Name;

					if (base.Site.Name != null)
						name = base.Site.Name;
				}
			}
		}

		/// <summary>
		/// Gets/Sets the ImageList to use when displaying commands as small icons in the control.
		/// </summary>
		[Description("Represents the ImageList to use when displaying commands as small icons in the control.")]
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
					UpdateMenuItems();
				}
			}
		}

		/// <summary>
		/// Gets/Sets the ImageList to use when displaying items as large icons in the control.
		/// </summary>
		[DefaultValue(null), Localizable(true)]
		[Description("Represents the ImageList to use when displaying items as large icons in the control.")]
		public ImageList LargeImageList
		{
			get { return this.largeImageList; }
			set
			{
				if (this.largeImageList != value)
				{
					this.largeImageList = value;
					UpdateMenuItems();
				}
			}
		}

		/// <summary>
		/// Gets or sets the dimensions of the small images.
		/// </summary>
		/// <remarks>
		/// <para>If this property is empty, the size of the image in the small imagelist is used to determine the size that will be used.</para>
		/// <para>Example: If this property is empty and the Image.Size is equals to 16,16 then 16,16 will be used as base value to determine size of small images.</para>
		/// <para>If this property sets to empty again, the default Windows size (16,16) is used.</para>
		/// </remarks>
		[Localizable(true), Description("Determines the size that images will have when drawing a command in small icons view.")]
		public Size SmallImageSize
		{
			get { return this.smallImageSize; }
			set
			{
				if (this.smallImageSize != value)
				{
					this.smallImageSize = value;
					UpdateMenuItems();
				}
			}
		}

		/// <summary>
		/// Gets or sets the dimensions of the large images.
		/// </summary>
		/// <remarks>
		/// <para>If this property is empty, the size of the image in the large imagelist is used to determine the size that will be used.</para>
		/// <para>Example: If this property is empty and the Image.Size is equals to 32,32 then 32,32 will be used as base value to determine size of large images.</para>
		/// <para>If this property sets to empty again, the default Windows size (32,32) is used.</para>
		/// </remarks>
		[Description("Determines the size that images will have when drawing a command in large icons view."), Localizable(true)]
		public Size LargeImageSize
		{
			get { return this.largeImageSize; }
			set
			{
				if (this.largeImageSize != value)
				{
					this.largeImageSize = value;
					UpdateMenuItems();
				}
			}
		}

		/// <summary>
		/// Gets/Sets whether a ToolTip is shown when the mouse passes over a command.
		/// </summary>
		[DefaultValue(true), Description("Indicates whether a ToolTip is shown when the mouse passes over a command.")]
		public bool ShowToolTips
		{
			get { return this.showToolTips; }
			set { this.showToolTips = value; }
		}

		private bool showShortcutInToolTip = false;
		/// <summary>
		/// Gets or sets whether the shortcut of the command is displayed on its tooltip
		/// </summary>
		[Localizable(true), DefaultValue(false), Description("Indicates whether the shortcut of the command is displayed on its tooltip")]
		public bool ShowShortcutInToolTips
		{
			get { return showShortcutInToolTip; }
			set { showShortcutInToolTip = value; }
		}

		private bool showShortcutInMenu = false;
		/// <summary>
		/// Gets or sets whether the shortcut of the command is displayed in the menu window
		/// </summary>
		[Localizable(true), DefaultValue(false), Description("Indicates whether the shortcut of the command is displayed in the menu window")]
		public bool ShowShortcutInMenus
		{
			get { return showShortcutInMenu; }
			set { showShortcutInMenu = value; }
		}


		/// <summary>
		/// Base color used to paint the control when the OfficeColorScheme is set to Custom.
		/// </summary>
		[Description("Represents the base color used to paint the control when the OfficeColorScheme property is set to Custom.")]
		public Color OfficeCustomColor
		{
			get { return this.customOfficeColor; }
			set
			{
				if (customOfficeColor != value)
				{
					customOfficeColor = value;
					RefreshColorScheme();
				}
			}
		}

		/// <summary>
		/// Gets or sets the OfficeColorScheme of the control in the ContextMenu.
		/// </summary>
		[Description("Specifies the color scheme used when VisualStyle of the control is Office2007 or Office2010."), DefaultValue(OfficeColorScheme.Default)]
		public OfficeColorScheme OfficeColorScheme
		{
			get
			{
				return this.officeColorScheme;
			}
			set
			{
				if (officeColorScheme != value)
				{
					officeColorScheme = value;
					RefreshColorScheme();
				}
			}
		}

		internal OfficeColorScheme DefaultOfficeColorScheme
		{
			get 
			{
				if (officeColorScheme == OfficeColorScheme.Default)
				{
					return RibbonUtilities.ConvertOfficeColorScheme(VisualStyleManager.DefaultOfficeColorScheme);
				}
				return officeColorScheme; 
			}
		}


		internal Color DefaultOfficeCustomColor
		{
			get 
			{
				if (customOfficeColor.IsEmpty)
					return VisualStyleManager.DefaultOfficeCustomColor;
				return customOfficeColor;
			}
		}

		/// <summary>
		/// Specifies the color scheme used when VisualStyle of the control is Office2007
		/// </summary>
        [Localizable(false)]
        [Obsolete("Office2007ColorScheme was replaced by OfficeColorScheme")]
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		[Description("Specifies the color scheme used when VisualStyle of the control is Office2007.")]
        public Office2007ColorScheme Office2007ColorScheme
        {
            get { return RibbonUtilities.ConvertToOffice2007OfficeColorScheme(OfficeColorScheme); }
            set { OfficeColorScheme = RibbonUtilities.ConvertOfficeColorScheme(value); }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete]
        public bool ShouldSerializeOffice2007ColorScheme()
        {
            return false;
        }

        [Obsolete]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetOffice2007ColorScheme()
        {
            OfficeColorScheme = OfficeColorScheme.Default;
        }

        /// <summary>
        /// Base color used to paint the control when the Office2007ColorScheme is set to Custom
        /// </summary>
        [Obsolete("Office2007CustomColor was replaced by OfficeCustomColor")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Description("Represents the base color used to paint the control when the Office2007ColorScheme property is set to Custom.")]
        [Browsable(false)]
        public Color Office2007CustomColor
        {
            get
            {
                return OfficeCustomColor;
            }
            set
            {
                OfficeCustomColor = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete]
        public bool ShouldSerializeOffice2007CustomColor()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete]
        public void ResetOffice2007CustomColor()
        {
            ResetOfficeCustomColor();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeOfficeCustomColor()
		{
			return !customOfficeColor.IsEmpty;
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetOfficeCustomColor()
		{
			OfficeCustomColor = Color.Empty;
		}

		/// <summary>
		/// Specifies after which appearance style the control will be formatted
		/// </summary>
		[DefaultValue(VisualStyle.Office2007), Description("Specifies after which appearance style the control will be formatted")]
		public VisualStyle VisualStyle
		{
			get { return this.visualStyle; }
			set
			{
				if (this.visualStyle != value)
				{
					this.visualStyle = value;
					this.RefreshColorScheme();
				}
			}
		}

		private int maxDropDownItems;

		/// <summary>
		/// Indicates the maximum number of child commands to display in the dropdown list.
		/// </summary>
        [DefaultValue(25), Description("Indicates the maximum number of child commands to display in the dropdown list.")]
		public int MaxDropDownItems
		{
			get { return this.maxDropDownItems; }
			set
			{
				this.maxDropDownItems = value;
			}
		}

		/// <summary>
		/// Use the Tag property to store any extra data your application needs to associate with the control. 
		/// </summary>
		[Browsable(false),
		DefaultValue(null)]
		public object Tag
		{
			get { return this.tag; }
			set
			{
				this.tag = value;
			}
		}

		/// <summary>
		/// Gets the control in which the ContextMenu is displayed.
		/// </summary>
		[DefaultValue(null), Browsable(false)]
		public Control SourceControl
		{
			get { return this.sourceControl; }
		}

        private bool? useCompatibleTextRendering;

        /// <summary>
        /// Specifies whether the text rendering should be compatible with previous release of Windows Forms. 
        /// </summary>
        [Description("Specifies whether the text rendering should be compatible with previous release of Windows Forms.")]
        public bool UseCompatibleTextRendering
        {
            get
            {
                return useCompatibleTextRendering.HasValue ? useCompatibleTextRendering.Value : VisualStyleManager.DefaultUseCompatibleTextRendering;
            }
            set
            {
                if (useCompatibleTextRendering != value)
                {
                    useCompatibleTextRendering = value;
                    UpdateMenuItems();
                }
            }
        }

		[Browsable(false)]
		public bool IsVisible
		{
			get { return this.childMenu != null; }
		}

		#endregion

		#region Internal Properties

		internal ContextMenu MenuItem
		{
			get
			{
				if (this.menuItem == null)
				{
					this.menuItem = new ContextMenu();
				}
				return this.menuItem;
			}
		}
        #endregion
		#region Private methods

        private void RefreshColorScheme()
        {
            if (this.VisualStyle == VisualStyle.Office2010)
            {
                colorScheme = new RibbonColors(Office2010SchemeInformation.GetSchemeColors(RibbonUtilities.ConvertOfficeColorScheme(this.OfficeColorScheme), OfficeCustomColor), VisualStyle);
            }
            else
            {
                colorScheme = new RibbonColors(Office2007SchemeInformation.GetSchemeColors(RibbonUtilities.ConvertOfficeColorScheme(this.OfficeColorScheme), OfficeCustomColor), VisualStyle);
            }
        }

        internal void SetDirty(Component component, string propertyName)
        {
            if (this.designer != null)
                Janus.Windows.Ribbon.Design.DesignHelper.Designer_SetDirty(this.designer, component, propertyName);
        }

        #endregion

		#region Context menu processing

		/// <summary>
		/// Associates the context menu with the specified component or removes the association.
		/// </summary>
		/// <param name="component"> the component that owns the Ribbon context menu.</param>
		/// <param name="value"> determines whether the component uses the ContextMenu</param>
		public void SetContextMenu(Component component, bool value)
		{
			if (component != null)
			{
				if (this.extendedComponents == null)
					this.extendedComponents = new System.Collections.ArrayList();

				if (this.extendedComponents.Contains(component) && !value)
				{
					if (component is Control && ((Control)component).ContextMenu == this.MenuItem)
						((Control)component).ContextMenu = null;

					this.extendedComponents.Remove(component);

					if (component is Control)
					{
						((Control)component).MouseUp -= OnMouseUpHandler;
						((Control)component).KeyUp -= OnKeyUpHandler;
					}
					else if (component is NotifyIcon)
						((NotifyIcon)component).MouseUp -= OnMouseUpHandler;
				}
				else
				{
					try
					{
						if (value && !this.extendedComponents.Contains(component))
						{
							this.extendedComponents.Add(component);
							InstallFilter();

							if (component is Control)
							{
                                if (component is TextBox)
							    {
							        ((Control)component).ContextMenu = this.MenuItem;
							    }

								((Control)component).MouseUp += OnMouseUpHandler;
								((Control)component).KeyUp += OnKeyUpHandler;
							}
							else if (component is NotifyIcon)
							{
								((NotifyIcon)component).MouseUp += OnMouseUpHandler;
							}
						}
					}
					catch
					{
					}
				}
			}
		}

		private bool ShowContextMenu(Control c)
		{
			try
			{
				if (this.extendedComponents != null && this.extendedComponents.Count > 0
				    && this.extendedComponents != null && this.extendedComponents.Contains(c))
				{
					ContextMenu menuToRestore = null;
					if (c != null)
					{
						menuToRestore = c.ContextMenu;
						c.ContextMenu = null;
					}
					Show(c);
					if (c != null)
					{
						c.ContextMenu = menuToRestore;
					}
					return true;
				}
			}
			catch
			{
			}
			return false;
		}

		private void OnMouseUpHandler(object sender, MouseEventArgs e)
		{
			if (sender is Control)
			{
				if ((sender is TreeView || sender is ListView) && e.Button == MouseButtons.Right)
				{
					try
					{
						Control ctrl = sender as Control;
						ContextMenu menuToRestore = null;
						if (ctrl != null)
						{
							menuToRestore = ctrl.ContextMenu;
							ctrl.ContextMenu = null;
						}
						Show(sender as Control);
						if (ctrl != null)
						{
							ctrl.ContextMenu = menuToRestore;
						}
					}
					catch { }
				}
			}
			else if (sender is Component)
			{
				Show();
			}
		}

		// called when a key is pressed inside any of our attached windows
		private void OnKeyUpHandler(object sender, KeyEventArgs ke)
		{
			if (ke.KeyData == Keys.Apps)
			{
				Point position = Point.Empty;
				if (sender is TextBoxBase)
				{
					NativeMethods.POINT caret = new NativeMethods.POINT();
					if (NativeMethods.GetCaretPos(ref caret))
					{
						position.X = caret.x;
						position.Y = caret.y;
					}
				}
				Control control = sender as Control;
				if (position.IsEmpty)
				{
					position.X = control.Width / 2;
					position.Y = control.Height / 2;
				}

				Show(control, position);
			}
		}

		private bool ProcessKeyUp(Shortcut shortCut, Control ctlSrc, Message m)
		{
			foreach (CommandBase command in this.Commands)
			{
				if (command.SearchShortcut(shortCut, ctlSrc, m))
				{
					return true;
				}
			}
			return false;
		}

		#endregion


        #region Serialization

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeUseCompatibleTextRendering()
        {
            return this.useCompatibleTextRendering != null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetUseCompatibleTextRendering()
        {
            if (this.useCompatibleTextRendering != null)
            {
                this.useCompatibleTextRendering = null;
                UpdateMenuItems();
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeSmallImageSize()
        {
            return !this.smallImageSize.Equals(Size.Empty);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetSmallImageSize()
        {
            SmallImageSize = Size.Empty;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLargeImageSize()
        {
            return !this.largeImageSize.Equals(Size.Empty);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetLargeImageSize()
        {
            LargeImageSize = Size.Empty;
        }

        #endregion

        #region Component Rename
        private void OnComponentRename(object sender, ComponentRenameEventArgs e)
		{
			if ((Site != null) && (Site.Name != null))
				this.name = Site.Name;

			// The name of a command has changed so we update the key of the 
			//commands.
			if (e.Component is CommandBase)
			{
				CommandBase cmd = (CommandBase)e.Component;
				cmd.AddSiteName();
			}
		}
		#endregion

        #region Context Menu
        internal bool CloseMenu(CommandCloseReason reason)
		{
			if (childMenu != null)
			{
				if (childMenu.DropDownItem != null)
				{
					if (childMenu.DropDownItem is DropDownCommand)
					{
						DropDownCommand cmd = childMenu.DropDownItem as DropDownCommand;
						if (cmd.ClosePopup(reason))
						{
							ChildMenu = null;
							return true;
						}
						return false;
					}
				}
				DropDownClosingEventArgs dce = new DropDownClosingEventArgs(null, reason);
				OnClosing(dce);
				if (!dce.Cancel)
					ChildMenu = null;
				return !dce.Cancel;
			}
  
			return true;
		}

		/// <summary>
		/// Displays the context menu.
		/// </summary>
		public void Show()
		{
			ShowMenu(null, Cursor.Position);
		}

		/// <summary>
		/// Displays the Context Menu for the specified control.
		/// </summary>
		/// <param name="control"><see cref="Control"/> to display the  context menu for.</param>
		public void Show(Control control)
		{
			ShowMenu(control, Cursor.Position);
		}

		/// <summary>
		/// Displays the Context Menu at the specified position within the specified control.
		/// </summary>
		/// <param name="control"><see cref="Control"/> to display the <see cref="RibbonContextMenu"/> for. The coordinates specified by the x and y parameters are relative to the top-left corner of this control.</param>
		/// <param name="x">X coordinate within the control.</param>
		/// <param name="y">Y coordinate within the control.</param>
		public void Show(Control control, int x, int y)
		{
			Point pt = new Point(x, y);
			pt = control.PointToScreen(pt);
			ShowMenu(control, pt);
		}

		/// <summary>
		/// Displays the Context Menu at the specified position within the specified control.
		/// </summary>
		/// <param name="control"><see cref="Control"/> to display the context menu for. The coordinates specified by the pos parameter are relative to the top-left corner of this control.</param>
		/// <param name="pos">Position within the control.</param>
		public void Show(Control control, Point pos)
		{
			pos = control.PointToScreen(pos);
			ShowMenu(control, pos);
		}

		/// <summary>
		/// Displays the context menu at the specified position on the screen.
		/// </summary>
		/// <param name="pos">A <see cref="Point"/> containing the screen coordinates at which to display the <see cref="RibbonContextMenu"/>.</param>
		public void Show(Point pos)
		{
			ShowMenu(null, pos);
		}

		/// <summary>
		/// Closes the context menu that is currently displayed.
		/// </summary>
		public void Close()
		{
			CloseMenu(CommandCloseReason.CloseCalled);
		}

		internal void DropDownCommand(DropDownCommand cmd)
		{
			if (!cmd.Enabled || !cmd.Visible) return;
			ICommandContainer owner = cmd.ParentCommand;

			// This command belong to a popup menu, show it immediately.
			if (cmd.ParentCommand is DropDownCommand)
			{
				if (this.childMenu != null && childMenu.DropDownItem == cmd.ParentCommand)
					this.childMenu.DropCommand(cmd);
				else
					DropDownCommand(cmd.ParentCommand as DropDownCommand);
			}
			else if (owner == (ICommandContainer) this)
			{
				bool commandFound = this.Commands.Contains(cmd);

				if (commandFound)
				{
					if (this.childMenu != null)
						this.childMenu.DropCommand(cmd);
				}
			}
		}

		internal void CloseCommand(DropDownCommand cmd)
		{
			if (this.childMenu != null)
			{
				if (childMenu.DropDownItem == cmd)
					CloseMenu(CommandCloseReason.CloseCalled);
				else
					childMenu.CloseDropDown(cmd);
			}
		}

		internal void ShowMenu(Control control, Point pos)
		{
			this.sourceControl = control;
			CancelEventArgs dropDownOpening = new CancelEventArgs();
			OnOpening(dropDownOpening);
			if (dropDownOpening.Cancel)
				return;

			if (this.commands.Count == 0 && !DesignMode)
				return;

			PopupMenuWindow jp = null;
			if (jp == null)
			{
				jp = new PopupMenuWindow(this, this.commands, null, null);
			}

			// Set some member variables on the popup object.
			jp.ImageSize = this.menuImageSize;
			jp.VisualStyleRevision = this.visualStyleRevision;
			jp.ownerSize = new Size(0, this.akq);
			this.ChildMenu = jp;

			UIPermission p = new UIPermission(UIPermissionWindow.AllWindows);
			p.Assert();

			try
			{
				if (Form.ActiveForm == null)
					this.ChildMenu.NoActiveForm = true;
			}
			finally
			{
				UIPermission.RevertAssert();
			}
			OnOpened(System.EventArgs.Empty);

			jp.ShowMenuInternal(pos);
		}

		#endregion

		#region Message processing

		private int MessageModifier(IntPtr keyData)
		{
			// compute the keystring character
			int shortcut = (int)keyData;

			// check for shift, control, alt-modifiers
			if ((Control.ModifierKeys & Keys.Alt) != Keys.Alt)
			{
				if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
				{
					shortcut += 65536; // SHIFT_MODIFIER_MASK;
				}
				if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
				{
					shortcut += 131072; // CTRL_MODIFIER_MASK;
				}
			}
			return shortcut;
		}

		private bool IsParentOf(Control child)
		{
			Control parent = child;
			while (parent != null)
			{
				if (this.extendedComponents.Contains(parent) &&
				    parent.Enabled)
					return true;

				parent = parent.Parent;
			}
			return false;
		}

		#endregion

		#region ICommandHost Members

		AccessibleObject ICommandHost.AccessibilityObject
		{
			get { return this.AccessibilityObject; }
		}

		Control ICommandHost.ParentControl
		{
			get
			{
				PopupMenuWindow menu = this.childMenu;
				if (menu != null)
				{
					while (menu.parentMenu is PopupMenuWindow)
						menu = (PopupMenuWindow)menu.parentMenu;
				}
				return menu;
			}
		}

		int ICommandHost.SmallItemHeight
		{
			get
			{
				int height = SmallImageSize.Height;
				Font font = ((ICommandHost)this).Font;
				if (font.Height + 3 > height)
					height = font.Height + 3;
				height += 6;
				return height;
			}
		}

		Size ICommandHost.SmallImageSize
		{
			get
			{
				if (SmallImageSize.IsEmpty)
				{
					if (this.imageList != null)
						return this.imageList.ImageSize;
					return new Size(16, 16);
				}
				return SmallImageSize;
			}
		}

		Size ICommandHost.LargeImageSize
		{
			get
			{
				if (LargeImageSize.IsEmpty)
				{
					if (LargeImageList != null)
						return LargeImageList.ImageSize;
					return new Size(32, 32);
				}
				return LargeImageSize;
			}
		}

		Font ICommandHost.Font
		{
			get
			{
				if (this.sourceControl != null)
				{
					Form form = RibbonUtilities.GetTopForm(this.sourceControl);
					if (form != null)
						return form.Font;
					return this.sourceControl.Font;
				}
				return Control.DefaultFont;
			}
		}

		RibbonColors ICommandHost.ColorScheme
		{
			get { return this.colorScheme; }
		}

		VisualStyle ICommandHost.VisualStyle
		{
			get { return this.VisualStyle; }
		}

		LayoutItem ICommandHost.FocusItem
		{
			get { return null; }
			set { }
		}

		LayoutItem ICommandHost.MouseDownItem
		{
			get { return null; }
			set { }
		}

		ImageList ICommandHost.GetImageList(CommandBase command)
		{
			return ImageList;
		}

		ImageList ICommandHost.GetLargeImageList(CommandBase command)
		{
			return LargeImageList;
		}

		int ICommandHost.MaxItemRows
		{
			get { return 3; }
		}

		LayoutItem ICommandHost.ActiveInputItem
		{
			get { return null; }
			set { }
		}

		ISite ICommandHost.Site
		{
			get { return Site; }
		}

		Point ICommandHost.PointToScreen(Point clientPoint)
		{
			PopupMenuWindow menu = this.childMenu;
			if (menu != null)
			{
				while (menu.parentMenu is PopupMenuWindow)
					menu = (PopupMenuWindow)menu.parentMenu;
				return menu.PointToScreen(clientPoint);
			}
			return clientPoint;
		}

		bool ICommandHost.UseCompatibleTextRendering
		{
			get { return UseCompatibleTextRendering; }
		}

		RightToLeft ICommandHost.RightToLeft
		{
			get { return RightToLeft.No; }
		}

		bool ICommandHost.IsInDesignMode
		{
			get { return DesignMode; }
		}

		PopupMenuWindow ICommandHost.ChildMenu
		{
			get { return this.childMenu; }
			set { this.ChildMenu = value; }
		}

		CommandCollection ICommandHost.Commands
		{
			get { return this.commands; }
		}

		Form ICommandHost.ParentForm
		{
			get
			{
				if (this.sourceControl != null)
					return RibbonUtilities.GetTopForm(this.sourceControl);
				return null;
			}
		}

		LayoutItem ICommandHost.SelectedItem
		{
			get { return null; }
			set { }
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

		#region IMessageFilter Members

		bool IMessageFilter.PreFilterMessage(ref Message msg)
		{
			if (msg.Msg == 256) // WM_KEYDOWN
			{
				int modifier = MessageModifier(msg.WParam);

				Shortcut shortCut = (Shortcut)modifier;
				if (Enum.IsDefined(typeof(Shortcut), shortCut))
				{
					SecurityPermission p = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
					p.Assert();

					Control ctlSrc = null;
					try
					{
						ctlSrc = Control.FromHandle(msg.HWnd);
					}
					finally
					{
						SecurityPermission.RevertAssert();
					}
					if (ctlSrc != null && IsParentOf(ctlSrc))
					{
						if (ProcessKeyUp(shortCut, null, msg))
						{
							return true;
						}
					}
				}
			}
			else if (msg.Msg == 260) // WM_SYSKEYDOWN
			{
				// We must detect F10 + [some key] 
				Shortcut shortCut = (Shortcut)0;
				if ((int)msg.WParam == 121) //VK_F10
				{
					int modifier = MessageModifier(msg.WParam);
					shortCut = (Shortcut)modifier;
				}
				else
					shortCut = (Shortcut)(0x40000 + (int)msg.WParam);

				if (Enum.IsDefined(typeof(Shortcut), shortCut))
				{
					SecurityPermission p = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
					p.Assert();

					Control ctlSrc = null;
					try
					{
						ctlSrc = Control.FromHandle(msg.HWnd);
					}
					finally
					{
						SecurityPermission.RevertAssert();
					}
					if (ctlSrc != null && IsParentOf(ctlSrc))
					{
						if (ProcessKeyUp(shortCut, null, msg))
						{
							return true;
						}
					}
				}
			}
			else if (msg.Msg == 0x205 && extendedComponents != null && extendedComponents.Count > 0) // WM_RBUTTONUP
			{
				Control c = Control.FromHandle(msg.HWnd);
				if (c != null)
				{
					return ShowContextMenu(c);
				}
			}
			return false;
		}

		#endregion

		#region IVisualStyleManagerListener Members

		void IVisualStyleManagerListener.OnDefaultSettingsChanged()
		{
            this.RefreshColorScheme();
		}

		#endregion

		#region IDisposable Members

		protected override void Dispose(bool disposing)
		{
			RemoveFilter();
			VisualStyleManager.RemoveListener(this);
			if (extendedComponents != null)
			{
				ArrayList objs = new ArrayList();
		
				foreach (Component c in extendedComponents)
				{
					objs.Add(c);
				}

				foreach (Component c in objs)
				{
					SetContextMenu(c, false);
				}
				extendedComponents = null;
			}

			if (disposing)
			{
                if (this.components != null)
                    this.components.Dispose();


				for (int i = 0; i < this.Commands.Count; i++)
				{
					this.Commands[i].SetParentCommand(null);
					this.Commands[i].CommandsOwner = null;
					this.Commands[i].Dispose();
				}
			}

			// Call the base class's Dispose method so that garbage collection
			// of the component can take place.

			base.Dispose(disposing);
			Events.Dispose();
		}
		#endregion
	}
}
