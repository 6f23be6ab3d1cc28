// UICommandManager: the component that owns a form's commands, command bars and context menus, docks the bars
// in the form's four rebars and hands the shared settings (styles, images, texts) to them.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.UI.CommandBars
{
	public partial class UICommandManager : Component, ICommandOwner, IRebarOwner, ISupportInitialize, IJanusXmlLayoutsSupport
	{
		private UICommandCollection _commands;
		private UICommandBarCollection _commandBars;
		private UIContextMenuCollection _contextMenus;
		private UICommandCategoryCollection _categories;
		private UICommandBarsLayoutCollection _layouts;
		private UICommandBarsLayout _currentLayout;
		private BuiltInTextList _builtInTexts;
		private UIEditContextMenu _editContextMenu;
		private ContainerControl _containerControl;
		private UIRebar _topRebar, _bottomRebar, _leftRebar, _rightRebar;
		private ImageList _imageList, _largeImageList;
		private Size _smallImageSize = Size.Empty, _largeImageSize = Size.Empty;
		private Guid _id = Guid.Empty;
		private VisualStyle _visualStyle = VisualStyle.Standard;
		private VisualStyleManager _visualStyleManager;
		private Office2007ColorScheme _office2007ColorScheme;
		private Color _office2007CustomColor = Color.Empty;
		private View _view = View.SmallIcons;
		private DropDownAnimation _menuAnimation = DropDownAnimation.Default;
		private InheritableBoolean _allowCustomize = InheritableBoolean.Default;
		private bool _useThemes = true, _useMnemonic = true, _useCompatibleTextRendering, _useFontInFontNames = true;
		private bool _showQuickCustomizeMenu = true, _showShortcutInToolTips, _showToolTips = true, _showToolTipOnMenus;
		private bool _alwaysShowFullMenus;
		private InheritableBoolean _showCustomizeButton = InheritableBoolean.Default, _showAddRemoveButton = InheritableBoolean.Default;
		private int _showFullMenuDelay = -1;
		private int _initializing;
		private bool _suspendUpdates, _loadingLayout;
		private object _selectedDesignerObject;
		private UICommand _selectedCommand;
		private UICommandBar _activeBar;
		private UICommandManager _parent;
		private Control _selectedControl;
		private ArrayList _associatedPopupForms = new ArrayList();
		private ImageList _smallImageListCustomized, _largeImageListCustomized;
		private UIFormatStyle _commandBarsFormatStyle = new UIFormatStyle();
		private UIStateStyles _commandsStateStyles = new UIStateStyles();
		private UIPopupSettings _popupSettings;
		private InheritableBoolean _allowClose = InheritableBoolean.Default;
		private bool _lockCommandBars, _keepMergeSettings, _showShadowUnderMenus = true, _isMenuAnimating;
		private int _daysForInfrequency = 3;
		private OfficeColorScheme _officeColorScheme;
		private Color _officeCustomColor = Color.Empty;

		public UICommandManager()
		{
			_commands = new UICommandCollection(this);
			_commandBars = new UICommandBarCollection(this);
			_contextMenus = new UIContextMenuCollection(this);
			_categories = new UICommandCategoryCollection(this);
			_layouts = new UICommandBarsLayoutCollection(this);
			_builtInTexts = new BuiltInTextList(this);
		}

		public UICommandManager(IContainer container) : this()
		{
			if (container != null)
				container.Add(this);
		}

		#region Collections and owner

		public UICommandCollection Commands { get { return _commands; } }
		public UICommandBarCollection CommandBars { get { return _commandBars; } }
		public UIContextMenuCollection ContextMenus { get { return _contextMenus; } }
		public UICommandCategoryCollection Categories { get { return _categories; } }
		public UICommandBarsLayoutCollection Layouts { get { return _layouts; } }
		public BuiltInTextList BuiltInTexts { get { return _builtInTexts; } }

		/// <summary>
		/// The Undo/Cut/Copy/Paste menu that this manager shows on the text boxes it extends.
		/// </summary>
		public UIEditContextMenu EditContextMenu
		{
			get
			{
				if (_editContextMenu == null)
					_editContextMenu = new UIEditContextMenu(this);
				return _editContextMenu;
			}
		}

		public UICommandBarsLayout CurrentLayout
		{
			get { return _currentLayout; }
			set { _currentLayout = value; }
		}

		public Guid Id
		{
			get { return _id; }
			set { _id = value; }
		}

		/// <summary>
		/// The form or container control whose rebars and menus this manager serves.
		/// </summary>
		public ContainerControl ContainerControl
		{
			get { return _containerControl; }
			set
			{
				_containerControl = value;
				if (value != null)
					AttachShortcutFilter();
			}
		}

		internal Form Form
		{
			get { return _containerControl as Form ?? (_containerControl != null ? _containerControl.FindForm() : null); }
		}

		public UIRebar TopRebar { get { return _topRebar; } set { _topRebar = value; } }
		public UIRebar BottomRebar { get { return _bottomRebar; } set { _bottomRebar = value; } }
		public UIRebar LeftRebar { get { return _leftRebar; } set { _leftRebar = value; } }
		public UIRebar RightRebar { get { return _rightRebar; } set { _rightRebar = value; } }

		/// <summary>
		/// The manager whose commands and bars this one was merged into (MDI child managers), or null.
		/// </summary>
		internal UICommandManager Parent { get { return _parent; } set { _parent = value; } }

		/// <summary>
		/// Popup container forms shown by commands of this manager.
		/// </summary>
		internal ArrayList AssociatedPopupForms { get { return _associatedPopupForms; } }

		internal Form GetContainerForm()
		{
			return Form;
		}

		internal Form GetOwnerForm()
		{
			return Form;
		}

		internal Control GetHostControl()
		{
			return _containerControl;
		}

		#endregion

		#region Images and appearance

		public ImageList ImageList { get { return _imageList; } set { _imageList = value; OnInvalidateCommand(); } }
		public ImageList LargeImageList { get { return _largeImageList; } set { _largeImageList = value; OnInvalidateCommand(); } }
		public Size SmallImageSize { get { return _smallImageSize; } set { _smallImageSize = value; } }
		public Size LargeImageSize { get { return _largeImageSize; } set { _largeImageSize = value; } }
		public View View { get { return _view; } set { _view = value; OnInvalidateCommand(); } }
		public VisualStyle VisualStyle { get { return _visualStyle; } set { _visualStyle = value; InvalidateCommandBars(); } }
		public VisualStyleManager VisualStyleManager
		{
			get { return _visualStyleManager; }
			set
			{
				if (_visualStyleManager != null)
					_visualStyleManager.ColorSchemeChanged -= new ColorSchemeChangedEventHandler(VisualStyleManager_ColorSchemeChanged);
				_visualStyleManager = value;
				if (_visualStyleManager != null)
					_visualStyleManager.ColorSchemeChanged += new ColorSchemeChangedEventHandler(VisualStyleManager_ColorSchemeChanged);
				ApplyColorScheme();
			}
		}
		public Office2007ColorScheme Office2007ColorScheme { get { return _office2007ColorScheme; } set { _office2007ColorScheme = value; } }
		public Color Office2007CustomColor { get { return _office2007CustomColor; } set { _office2007CustomColor = value; } }
		public DropDownAnimation MenuAnimation { get { return _menuAnimation; } set { _menuAnimation = value; } }
		public UIFormatStyle CommandBarsFormatStyle { get { return _commandBarsFormatStyle; } }
		public UIStateStyles CommandsStateStyles { get { return _commandsStateStyles; } }
		public OfficeColorScheme OfficeColorScheme { get { return _officeColorScheme; } set { _officeColorScheme = value; } }
		public Color OfficeCustomColor { get { return _officeCustomColor; } set { _officeCustomColor = value; } }
		internal ImageList SmallImageListCustomized { get { return _smallImageListCustomized; } set { _smallImageListCustomized = value; } }
		internal ImageList LargeImageListCustomized { get { return _largeImageListCustomized; } set { _largeImageListCustomized = value; } }

		public UIPopupSettings PopupSettings
		{
			get
			{
				if (_popupSettings == null)
					_popupSettings = new UIPopupSettings(this, _visualStyle, false);
				return _popupSettings;
			}
		}

		/// <summary>
		/// The popup settings a menu of the given style starts from: its items' text in the control text colour.
		/// </summary>
		internal UIPopupSettings GetDefaultPopupSettings(VisualStyle style)
		{
			UIPopupSettings settings = new UIPopupSettings(this, style, false);
			settings.StateStyles.FormatStyle.ForeColor = SystemColors.ControlText;
			return settings;
		}

		internal UIPopupSettings GetPopupSettings(VisualStyle style)
		{
			return style == _visualStyle ? PopupSettings : GetDefaultPopupSettings(style);
		}

		public bool UseThemes { get { return _useThemes; } set { _useThemes = value; } }
		public bool UseMnemonic { get { return _useMnemonic; } set { _useMnemonic = value; } }
		public bool UseCompatibleTextRendering { get { return _useCompatibleTextRendering; } set { _useCompatibleTextRendering = value; } }
		public bool UseFontInFontNames { get { return _useFontInFontNames; } set { _useFontInFontNames = value; } }

		/// <summary>
		/// Returns the image list for the size asked; the large list falls back to the small one.
		/// </summary>
		internal ImageList GetImageList(View view, UICommand command)
		{
			if (view == View.LargeIcons && _largeImageList != null)
				return _largeImageList;
			return _imageList;
		}

		#endregion

		#region Behaviour

		public InheritableBoolean AllowCustomize { get { return _allowCustomize; } set { _allowCustomize = value; } }
		public bool ShowQuickCustomizeMenu { get { return _showQuickCustomizeMenu; } set { _showQuickCustomizeMenu = value; } }
		public InheritableBoolean ShowCustomizeButton { get { return _showCustomizeButton; } set { _showCustomizeButton = value; } }
		public InheritableBoolean ShowAddRemoveButton { get { return _showAddRemoveButton; } set { _showAddRemoveButton = value; } }
		public bool ShowShortcutInToolTips { get { return _showShortcutInToolTips; } set { _showShortcutInToolTips = value; } }
		public bool ShowToolTips { get { return _showToolTips; } set { _showToolTips = value; } }
		public bool ShowToolTipOnMenus { get { return _showToolTipOnMenus; } set { _showToolTipOnMenus = value; } }
		public bool AlwaysShowFullMenus { get { return _alwaysShowFullMenus; } set { _alwaysShowFullMenus = value; } }

		/// <summary>
		/// Milliseconds before a short menu shows all its commands; a negative value means never.
		/// </summary>
		public int ShowFullMenuDelay { get { return _showFullMenuDelay; } set { _showFullMenuDelay = value; } }

		public InheritableBoolean AllowClose { get { return _allowClose; } set { _allowClose = value; } }
		public bool LockCommandBars { get { return _lockCommandBars; } set { _lockCommandBars = value; } }
		public bool KeepMergeSettings { get { return _keepMergeSettings; } set { _keepMergeSettings = value; } }
		public bool ShowShadowUnderMenus { get { return _showShadowUnderMenus; } set { _showShadowUnderMenus = value; } }

		/// <summary>
		/// Days without use after which a command counts as infrequent in short menus.
		/// </summary>
		public int DaysForInfrequency { get { return _daysForInfrequency; } set { _daysForInfrequency = value; } }

		internal bool IsMenuAnimating { get { return _isMenuAnimating; } set { _isMenuAnimating = value; } }
		internal Control SelectedControl { get { return _selectedControl; } set { if (_selectedControl != value) { _selectedControl = value; OnUICommandChanged(); } } }

		internal bool IsInDesignMode()
		{
			return IsDesignMode;
		}

		internal bool SuspendUpdates { get { return _suspendUpdates; } set { _suspendUpdates = value; } }
		internal bool LoadingLayout { get { return _loadingLayout; } set { _loadingLayout = value; } }

		internal bool IsDesignMode
		{
			get { return this.Site != null && this.Site.DesignMode; }
		}

		internal object SelectedDesignerObject { get { return _selectedDesignerObject; } set { _selectedDesignerObject = value; } }
		internal UICommand SelectedCommand { get { return _selectedCommand; } set { if (_selectedCommand != value) { _selectedCommand = value; OnUICommandChanged(); } } }
		internal UICommandBar ActiveBar { get { return _activeBar; } }

		internal void SetActiveCommandBar(UICommandBar bar)
		{
			_activeBar = bar;
		}

		/// <summary>
		/// Gives the keyboard focus to the active bar's form, or takes the bar out of focus.
		/// </summary>
		internal void SetFocus(bool focus)
		{
			if (!focus)
				_activeBar = null;
		}

		/// <summary>
		/// A command's key must be set and unique among the manager's commands.
		/// </summary>
		internal bool CheckCommandValidation(UICommand command, string key)
		{
			if (key == null || key.Length == 0)
				return false;
			foreach (UICommand other in _commands)
			{
				if (other != command && other.Key == key)
					return false;
			}
			return true;
		}

		internal void InvalidateCommandBars()
		{
			if (IsInitializing || _suspendUpdates)
				return;
			foreach (UICommandBar bar in _commandBars)
				bar.Invalidate();
		}

		#endregion

		#region Events

		private static readonly object EventCommandClick = new object();
		private static readonly object EventCommandMouseHover = new object();
		private static readonly object EventCommandControlValueChanged = new object();
		private static readonly object EventCommandClosing = new object();
		private static readonly object EventCommandBarAdded = new object();
		private static readonly object EventCommandBarRemoved = new object();

		public event CommandBarEventHandler CommandBarAdded
		{
			add { base.Events.AddHandler(EventCommandBarAdded, value); }
			remove { base.Events.RemoveHandler(EventCommandBarAdded, value); }
		}

		public event CommandBarEventHandler CommandBarRemoved
		{
			add { base.Events.AddHandler(EventCommandBarRemoved, value); }
			remove { base.Events.RemoveHandler(EventCommandBarRemoved, value); }
		}

		private void RaiseCommandBarEvent(object key, UICommandBar bar)
		{
			CommandBarEventHandler handler = (CommandBarEventHandler)base.Events[key];
			if (handler != null)
				handler(this, new CommandBarEventArgs(bar));
		}

		/// <summary>
		/// Occurs when a command of this manager is clicked.
		/// </summary>
		public event CommandEventHandler CommandClick
		{
			add { base.Events.AddHandler(EventCommandClick, value); }
			remove { base.Events.RemoveHandler(EventCommandClick, value); }
		}

		public event CommandEventHandler CommandMouseHover
		{
			add { base.Events.AddHandler(EventCommandMouseHover, value); }
			remove { base.Events.RemoveHandler(EventCommandMouseHover, value); }
		}

		public event CommandEventHandler CommandControlValueChanged
		{
			add { base.Events.AddHandler(EventCommandControlValueChanged, value); }
			remove { base.Events.RemoveHandler(EventCommandControlValueChanged, value); }
		}

		public event CommandClosingEventHandler CommandClosing
		{
			add { base.Events.AddHandler(EventCommandClosing, value); }
			remove { base.Events.RemoveHandler(EventCommandClosing, value); }
		}

		private void RaiseCommandEvent(object key, CommandEventArgs e)
		{
			CommandEventHandler handler = (CommandEventHandler)base.Events[key];
			if (handler != null)
				handler(this, e);
		}

		#endregion

		#region ICommandOwner

		public bool IsInitializing { get { return _initializing > 0; } }

		UICommandManager ICommandOwner.GetCommandManager() { return this; }

		ImageList ICommandOwner.GetImageList(bool smallIcons, UICommand cmd)
		{
			return GetImageList(smallIcons ? View.SmallIcons : View.LargeIcons, cmd);
		}

		ISite ICommandOwner.OwnerSite { get { return this.Site; } }

		AccessibleObject ICommandOwner.AccessibilityObject { get { return null; } }

		internal void OnInvalidateCommand()
		{
			InvalidateCommandBars();
		}

		void ICommandOwner.OnInvalidateCommand() { OnInvalidateCommand(); }
		void ICommandOwner.OnCommandMouseLeave(CommandEventArgs e) { }
		void ICommandOwner.OnCommandCollapsed(CommandEventArgs e) { }
		void ICommandOwner.OnCommandExpanded(CommandEventArgs e) { }
		void ICommandOwner.OnCommandClicked(CommandEventArgs e) { RaiseCommandEvent(EventCommandClick, e); }
		void ICommandOwner.OnCommandPopUp(CommandEventArgs e) { }
		void ICommandOwner.OnCommandAdded(CommandCollectionEventArgs e) { OnInvalidateCommand(); }
		void ICommandOwner.OnCommandRemoved(CommandCollectionEventArgs e) { OnInvalidateCommand(); }
		void ICommandOwner.OnCommandCloseUp(CommandEventArgs e) { }
		void ICommandOwner.OnCommandHover(CommandEventArgs e) { RaiseCommandEvent(EventCommandMouseHover, e); }
		void ICommandOwner.OnCommandControlValueChanged(CommandEventArgs e) { RaiseCommandEvent(EventCommandControlValueChanged, e); }

		void ICommandOwner.OnCommandClosing(CommandClosingEventArgs e)
		{
			CommandClosingEventHandler handler = (CommandClosingEventHandler)base.Events[EventCommandClosing];
			if (handler != null)
				handler(this, e);
		}

		#endregion

		#region IRebarOwner

		void IRebarOwner.OnBarAdded(UICommandBar toolBar)
		{
			RaiseCommandBarEvent(EventCommandBarAdded, toolBar);
			InvalidateCommandBars();
		}

		void IRebarOwner.OnBarRemoved(UICommandBar toolBar)
		{
			if (_activeBar == toolBar)
				_activeBar = null;
			RaiseCommandBarEvent(EventCommandBarRemoved, toolBar);
		}
		void IRebarOwner.Invalidate() { InvalidateCommandBars(); }
		UICommandManager IRebarOwner.GetCommandManagerOwner() { return this; }

		#endregion

		#region Layouts

		/// <summary>
		/// Builds a standalone layout of the manager's commands, bars and context menus, stored under the
		/// CommandManager key that LoadLayoutFile reads.
		/// </summary>
		public UICommandBarsLayout GetLayout()
		{
			UICommandBarsLayout layout = new UICommandBarsLayout();
			JanusLayoutWriter writer = new JanusLayoutWriter();
			Serialize(writer);
			JanusLayoutWriter.StoreInLayout("CommandManager", writer, layout);
			return layout;
		}

		public void SaveLayoutFile(Stream stream)
		{
			PropertyValue pv = new PropertyValue("CommandManager", this);
			JanusLayoutWriter layoutWriter = new JanusLayoutWriter(pv, true);
			layoutWriter.FillStream(stream);
		}

		/// <summary>
		/// Reads what SaveLayoutFile wrote; a stream without the CommandManager entry leaves the manager as it is.
		/// </summary>
		public void LoadLayoutFile(Stream stream)
		{
			JanusLayoutReader reader = JanusLayoutReader.FromStream(stream);
			PropertyValue pv = reader["CommandManager"];
			if (pv == null)
				return;
			_loadingLayout = true;
			try
			{
				Deserialize(pv.GetLayoutReader());
			}
			finally
			{
				_loadingLayout = false;
			}
			// A loaded bar has lost its size and lies at its rebar's origin: it is laid out again and its row
			// places it on the row.
			foreach (UICommandBar bar in _commandBars)
				bar.f(true);
			foreach (UIRebar rebar in new UIRebar[] { _topRebar, _bottomRebar, _leftRebar, _rightRebar })
				for (int i = 0; rebar != null && i < rebar.Rows.Count; i++)
					((RebarRow)rebar.Rows[i]).SetBounds(((RebarRow)rebar.Rows[i]).ayc, true);
			InvalidateCommandBars();
		}

		internal void Serialize(JanusLayoutWriter info)
		{
			if (_commands.Count > 0)
				info.AddValue("Commands", _commands);
			if (_commandBars.Count > 0)
				info.AddValue("CommandBars", _commandBars);
			if (_contextMenus.Count > 0)
				info.AddValue("ContextMenus", _contextMenus);
		}

		/// <summary>
		/// The manager's commands and bars are saved each under its key: each entry is read into the command or
		/// bar of that key, a new one for a key the manager lacks, so the bars and menus keep the commands they show.
		/// </summary>
		internal void Deserialize(JanusLayoutReader info)
		{
			PropertyValue pv = info["Commands"];
			JanusLayoutReader entries = pv == null ? null : pv.GetLayoutReader();
			for (int i = 0; entries != null && i < entries.Count; i++)
			{
				UICommand command = _commands.GetCommandByKey(entries[i].Name);
				if (command == null)
					_commands.Add(command = new UICommand(entries[i].Name));
				entries[i].DeserializeObject(command);
			}
			// Then each menu's sub-commands are bound to the manager's commands they stand for.
			for (int i = 0; entries != null && i < entries.Count; i++)
				_commands.GetCommandByKey(entries[i].Name).Deserialize(entries[i], this);
			pv = info["CommandBars"];
			entries = pv == null ? null : pv.GetLayoutReader();
			for (int i = 0; entries != null && i < entries.Count; i++)
			{
				UICommandBar bar = _commandBars.Contains(entries[i].Name) ? _commandBars[entries[i].Name] : new UICommandBar(this, entries[i].Name);
				entries[i].DeserializeObject(bar);
			}
			pv = info["ContextMenus"];
			if (pv != null)
				pv.DeserializeObject(_contextMenus);
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter janusWriter) { Serialize(janusWriter); }
		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader janusReader) { Deserialize(janusReader); }
		string IJanusXmlLayoutsSupport.Identifier { get { return null; } }
		bool IJanusXmlLayoutsSupport.IsCollection { get { return false; } }
		string IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }

		#endregion

		#region ISupportInitialize

		public void BeginInit()
		{
			_initializing++;
		}

		public void EndInit()
		{
			if (_initializing > 0)
				_initializing--;
			if (_initializing == 0)
				InvalidateCommandBars();
		}

		#endregion
	}
}
