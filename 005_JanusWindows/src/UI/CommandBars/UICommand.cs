/*
 * Implements a command for command bars whose properties, child commands and events can come from
 * a base command it is bound to. BindTo subscribes an instance to the base's relay events. Most
 * properties keep a local value with a sentinel (Default, -1, empty, null, '0') that means "ask
 * the base". Most public getters return the raw local value at design time, so the designer
 * serializes only overrides, while the Runtime* getters always walk the chain. Commands of the
 * built-in control types keep one hosted control per bound instance in the owning command's table,
 * and change handlers copy each new value into every sibling control. Click times feed the
 * frequency rules, and the layout Serialize/Deserialize pair writes and reads only non-default
 * local fields.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Security.Permissions;
using Janus.Windows.Common;
using Janus.Windows.UI.Internal;

using Janus.Windows.UI.Design;
using Janus.Windows.Common.Layouts;
using Janus.Windows.EditControls;
using Janus.Windows.UI;
using ImageIndexConverter = Janus.Windows.UI.Design.ImageIndexConverter;

namespace Janus.Windows.UI.CommandBars
{
    /// <summary>
    /// Represents a single command in the <see cref="UICommandManager"/>.
    /// </summary>
    [ToolboxItem(false), TypeConverter(typeof(UICommandConverter)), DefaultProperty("CommandType"), DesignTimeVisible(false)]
    [DesignerSerializer(typeof(UICommandSerializer), typeof(CodeDomSerializer)), DefaultEvent("Click")]
    public partial class UICommand : Component, IDisposable, ICommandOwner, IFormatStyleOwner, IJanusXmlLayoutsSupport
    {
        #region Private Members

        /// <summary>
        /// Guid recorded by SetFrequent when it turns the auto-assigned flag on. A later call can
        /// turn the flag off only if it passes this same Guid.
        /// </summary>
        internal Guid indeterminateDragState;
        private bool _hasMnemonic;
        /// <summary>
        /// Design-time name, kept in step with Site.Name in both directions. It stays empty until a
        /// site or a layout supplies one.
        /// </summary>
        private string _name = "";
        /// <summary>
        /// -1 means no count is recorded. The layout writer stores the value only when it is zero
        /// or more, and the reader restores -1 when the entry is absent.
        /// </summary>
        private int _clickCount = -1;
        private int _mdiChildrenIndex = -1;
        /// <summary>
        /// Backing store of the CurrentBoundCommand property only. BindTo and every inherited
        /// lookup in this class use _currentBoundCommand, so changing this field does not rebind
        /// anything.
        /// </summary>
        private UICommand _baseCommand = null;
        /// <summary>
        /// The base command set by BindTo. While it is non-null, local sentinel values fall back to
        /// it, several values (key, type, children, frequency data) are read from it outright, and
        /// its relay events are re-raised on this instance.
        /// </summary>
        private UICommand _currentBoundCommand = null;
        private bool _allowClickEventForChildren = false;
        /// <summary>
        /// When true, HasParentLinkToNextItem answers true without asking the base. That makes the
        /// public Dispose return early, suppresses the disposing event, and stops commands bound to
        /// this one from subscribing to that event.
        /// </summary>
        internal bool _autoAssignedToContainer = false;
        /// <summary>
        /// Read by RuntimeVisible, which hides the command whenever this flag is set, whatever
        /// Visible says.
        /// </summary>
        private bool _isTemporal = false;
        private string _description = "";
        private InheritableBoolean _allowFloatingChildren = InheritableBoolean.Default;
        /// <summary>
        /// Default means inherit: at runtime MergeType then returns the base's value, or Replace
        /// when the command is unbound.
        /// </summary>
        internal CommandMergeType _mergeType = CommandMergeType.Default;
        /// <summary>
        /// -1 means unset: at runtime MergeOrder then returns the base's order, or 0 when the
        /// command is unbound.
        /// </summary>
        private int _mergeOrder = -1;
        private int _controlWidthAdjust = 0;
        private string _categoryName = "";
        private UICommandCategory _category = null;
        /// <summary>
        /// InheritableBoolean fields like this one hold Default to mean "take the base's value".
        /// Their public getters return the raw Default at design time, so ShouldSerialize stays
        /// false until the user sets True or False explicitly.
        /// </summary>
        private InheritableBoolean _checked = InheritableBoolean.Default;
        private InheritableBoolean _isEditableControl = InheritableBoolean.Default;
        private Control _control = null;
        private CommandStyle _commandStyle = CommandStyle.Default;
        /// <summary>
        /// While false, IsParent reports false even when the command has children or a drop-down
        /// control.
        /// </summary>
        internal bool _enabledMdiControl = true;
        private CommandType _commandType = CommandType.Command;
        /// <summary>
        /// Kept on the command that owns the hosted controls, which is the base for bound copies.
        /// It maps each UICommand instance (the owner itself or a bound copy) to the control
        /// created for it, so every copy shown on a bar gets its own control instance.
        /// </summary>
        private Hashtable _boundControls = null;
        private string _text = "";
        private Icon _icon = null;
        /// <summary>
        /// Image indexes use -1 for unset. A bound command then falls back to the base's index for
        /// the same slot.
        /// </summary>
        private int _imageIndex = -1;
        private int _largeImageIndex = -1;
        private int _hotImageIndex = -1;
        private int _largeHotImageIndex = -1;
        private int _disabledImageIndex = -1;
        private int _largeDisabledImageIndex = -1;
        private int _selectedImageIndex = -1;
        private int _largeSelectedImageIndex = -1;
        /// <summary>
        /// -1 means unset. RuntimeDaysForInfrequency then uses the manager's setting, or 0 without
        /// a manager.
        /// </summary>
        private int _daysForInfrequency = -1;
        private Color _imageReplaceableColor = Color.Empty;
        private Image _image = null;
        private string _key = "";
        /// <summary>
        /// Backing store of RuntimeKey. An empty value makes RuntimeKey fall back to the base's
        /// RuntimeKey.
        /// </summary>
        private string _serializedPopupSettingsKey = "";
        private UIStateStyles _stateStyles = null;
        private UIPopupSettings _popupSettings = null;
        private UICommandCollection _childCommands = null;
        /// <summary>
        /// Boxed Shortcut read from the layout's RawKeys entry, or null when there is none. The
        /// SourceShortcut setter writes it only once; RestoreSourcedShortcut applies it and then
        /// clears it.
        /// </summary>
        private object _sourceShortcut = null;
        /// <summary>
        /// Set whenever the Shortcut setter changes the value. It lets Shortcut.None act as a
        /// deliberate local override instead of meaning "inherit from the base".
        /// </summary>
        private bool _hasShortcut = false;
        private Shortcut _shortcut = Shortcut.None;
        /// <summary>
        /// The character '0' marks "no mnemonic", and the Mnemonic getter then asks the base. Only
        /// the Text setter assigns a real character here.
        /// </summary>
        private char _mnemonic = '0';
        internal InheritableBoolean _visible = InheritableBoolean.Default;
        private object _tag = null;
        private string _tagString = null;
        private Cursor _cursor = null;
        private InheritableBoolean _isMdiList = InheritableBoolean.Default;
        /// <summary>
        /// Negative means unset. ControlWidth then returns the base's width, or 100 when the
        /// command is unbound.
        /// </summary>
        private int _controlWidth = -1;
        private InheritableBoolean _defaultItem = InheritableBoolean.Default;
        private InheritableBoolean _showTextInContainers = InheritableBoolean.Default;
        private InheritableBoolean _enabled = InheritableBoolean.Default;
        private string _tooltipText = "";
        private FrequencyMode _frequencyMode = FrequencyMode.Frequent;
        /// <summary>
        /// Manager set for an unbound command. CommandManager ignores it once the command is bound
        /// and returns the base's manager instead.
        /// </summary>
        internal UICommandManager CmdManager = null;
        /// <summary>
        /// Most recent click among the commands of one collection. The LastClickTime property
        /// stores it on the base when bound, so all copies share it.
        /// </summary>
        private DateTime _lastClickTime = DateTime.MinValue;
        /// <summary>
        /// Time of this command's own last click. DateTime.MinValue means it was never clicked;
        /// IsInfrequent tests for that value.
        /// </summary>
        private DateTime _lastClickTimeForCommand = DateTime.MinValue;
        /// <summary>
        /// True only while InvokeOnClick runs OnClick, so code that reads it can tell a
        /// programmatic click from a user click.
        /// </summary>
        internal bool isClickInvoked = false;
        /// <summary>
        /// The owner holding this command: a bar, the manager or a parent command. Contains walks
        /// up these links, and GetImageList asks this owner for images.
        /// </summary>
        private ICommandOwner _owner = null;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes new instance of the <see cref="UICommand"/> class.
        /// </summary>
        public UICommand(string key)
        {
            // Goes through the Key setter, so an empty key throws ArgumentException.
            Key = key;
        }
        
        /// <summary>
        /// Initializes new instance of the <see cref="UICommand"/> class.
        /// </summary>
        public UICommand(string key, string text) : this(key, text, -1)
        {
        }
        
        /// <summary>
        /// Initializes new instance of the <see cref="UICommand"/> class.
        /// </summary>
        public UICommand(string key, string text, int imageIndex)
        {
            Key = key;
            // The Text setter also extracts a mnemonic from an ampersand and raises
            // CommandInvalidated.
            Text = text;
            // The small and large image slots start with the same index, so the command shows that
            // image in either view until one slot is changed.
            _imageIndex = imageIndex;
            _largeImageIndex = imageIndex;
        }

        /// <summary>
        /// Initializes new instance of the <see cref="UICommand"/> class.
        /// </summary>
        public UICommand(string key, string text, CommandType commandType)
        {
            Key = key;
            // Assigned straight to the field, so no mnemonic is parsed from an ampersand in the
            // text given to this constructor.
            _text = text;
            // Uses the setter, so an undefined enum value throws InvalidEnumArgumentException, and
            // the type switch adjusts the editable flag or clears the assigned control.
            CommandType = commandType;
        }

        /// <summary>
        /// Initializes new instance of the <see cref="UICommand"/> class.
        /// </summary>
        public UICommand() {}

        /// <summary>
        /// Initializes new instance of the <see cref="UICommand"/> class.
        /// </summary>
        public UICommand(string key, string text, int imageIndex, Shortcut shortcut)
        {
            Key = key;
            Text = text;
            _imageIndex = imageIndex;
            _largeImageIndex = imageIndex;
            // Stored directly without setting _hasShortcut, so ShouldSerializeShortcut stays false
            // for a shortcut passed to this constructor.
            _shortcut = shortcut;
        }

        /// <summary>
        /// Initializes new instance of the <see cref="UICommand"/> class.
        /// </summary>
        public UICommand(UICommand baseCommand)
        {
            // Follows BaseCommand links up to the root, so the new command is bound straight to
            // the command that owns the values. Example: passing C, where C is bound to B and B is
            // bound to A, binds the new command to A.
            while (baseCommand.BaseCommand != null)
                baseCommand = baseCommand.BaseCommand;

            // Key, type, children and every unset property now resolve through the root base.
            BindTo(baseCommand);
        }

        #endregion

        #region Internal Methods

        // Set by the collections that merge an MDI child's commands into its parent's; read as IsMergedCommand.
        private bool _isMergedCommand = false;

        internal bool IsMergedCommand
        {
            get { return _isMergedCommand; }
        }

        /// <summary>
        /// Called by the merging collections when they add or remove this command. It has no other
        /// effect on the command.
        /// </summary>
        internal void SetMerged(bool value)
        {
            _isMergedCommand = value;
        }

        /// <summary>
        /// Rebinds this command to another base, or to none. The old base's handlers are removed
        /// before the new ones are added, so events are never relayed from two bases at once.
        /// Binding again to the current base does nothing.
        /// </summary>
        internal void BindTo(UICommand command)
        {
            if (!ReferenceEquals(_currentBoundCommand, command))
            {
                if (_currentBoundCommand != null)
                {
                    _currentBoundCommand.CommandInvalidated -= new EventHandler(_currentBoundCommand_CommandInvalidated);
                    _currentBoundCommand.ControlValueChanged -= new CommandEventHandler(_currentBoundCommand_ControlValueChanged);
                    _currentBoundCommand.CommandClicked -= new CommandEventHandler(_currentBoundCommand_CommandClicked);
                    _currentBoundCommand.CommandHover -= new CommandEventHandler(_currentBoundCommand_CommandHover);
                    _currentBoundCommand.CommandMouseLeave -= new CommandEventHandler(_currentBoundCommand_CommandMouseLeave);
                    _currentBoundCommand.CommandPopUp -= new CommandEventHandler(_currentBoundCommand_CommandPopUp);
                    _currentBoundCommand.CommandCloseUp -= new CommandEventHandler(_currentBoundCommand_CommandCloseUp);
                    _currentBoundCommand.CommandAdded -= new CommandCollectionEventHandler(_currentBoundCommand_CommandAdded);
                    _currentBoundCommand.CommandRemoved -= new CommandCollectionEventHandler(_currentBoundCommand_CommandRemoved);
                    _currentBoundCommand.CommandDisposing -= new CommandEventHandler(_currentBoundCommand_CommandDisposing);
                    _currentBoundCommand.CommandControlValueChanged -= new CommandEventHandler(_currentBoundCommand_CommandControlValueChanged);
                    _currentBoundCommand.CommandExpanded -= new CommandEventHandler(_currentBoundCommand_CommandExpanded);
                    _currentBoundCommand.CommandCollapsed -= new CommandEventHandler(_currentBoundCommand_CommandCollapsed);
                }
                
                //If command is null will use the current key as Key
                //this way the command can work as if it was binded to the base command while the
                //base command was not still created.
                if (command == null)
                    _key = _currentBoundCommand.Key; 

                // Unbinding (command null) has just copied the old base's key into _key, which
                // must happen before this assignment drops the old base. Key then keeps the same
                // value once the link is gone, so the command still works by key until a base with
                // that key exists.
                _currentBoundCommand = command;

                if (_currentBoundCommand != null)
                {
                    _currentBoundCommand.CommandInvalidated += new EventHandler(_currentBoundCommand_CommandInvalidated);
                    _currentBoundCommand.CommandClicked += new CommandEventHandler(_currentBoundCommand_CommandClicked);
                    _currentBoundCommand.CommandHover += new CommandEventHandler(_currentBoundCommand_CommandHover);
                    _currentBoundCommand.CommandMouseLeave += new CommandEventHandler(_currentBoundCommand_CommandMouseLeave);
                    _currentBoundCommand.CommandPopUp += new CommandEventHandler(_currentBoundCommand_CommandPopUp);
                    _currentBoundCommand.CommandCloseUp += new CommandEventHandler(_currentBoundCommand_CommandCloseUp);
                    _currentBoundCommand.CommandAdded += new CommandCollectionEventHandler(_currentBoundCommand_CommandAdded);
                    _currentBoundCommand.CommandRemoved += new CommandCollectionEventHandler(_currentBoundCommand_CommandRemoved);

                    // OnDispose never raises the disposing event on a base whose
                    // HasParentLinkToNextItem is true. For such a base the subscription is
                    // skipped, and this copy is not disposed together with it.
                    if (!_currentBoundCommand.HasParentLinkToNextItem)
                        _currentBoundCommand.CommandDisposing += new CommandEventHandler(_currentBoundCommand_CommandDisposing);

                    _currentBoundCommand.CommandControlValueChanged += new CommandEventHandler(_currentBoundCommand_CommandControlValueChanged);
                    _currentBoundCommand.ControlValueChanged += new CommandEventHandler(_currentBoundCommand_ControlValueChanged);
                    _currentBoundCommand.CommandExpanded += new CommandEventHandler(_currentBoundCommand_CommandExpanded);
                    _currentBoundCommand.CommandCollapsed += new CommandEventHandler(_currentBoundCommand_CommandCollapsed);

                    // ControlWidth may now come from the new base, so the resolved control is
                    // resized to the effective width right away.
                    if (HasControl && Control != null)
                        Control.Width = ControlWidth;
                }
            }
        }

        /// <summary>
        /// A bound command answers from its root base. Unbound, it is true without a container.
        /// With a container, IInheritanceService decides: false for InheritedReadOnly components
        /// and true otherwise. Without the service it is false.
        /// </summary>
        internal bool IsBinded
        {
            get
            {
                if (_currentBoundCommand != null)
                    return _currentBoundCommand.IsBinded;
                else if (Container == null)
                    return true;

                IInheritanceService s = (IInheritanceService)GetService(typeof(IInheritanceService));
                //if null dont use the service
                if (s != null)
                {
                    if (s.GetInheritanceAttribute(this) == InheritanceAttribute.InheritedReadOnly)
                        return false;
                    else
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Same test as IsBinded without the delegation to the base. True without a container; with
        /// one, true unless the service reports InheritedReadOnly; false when the service is
        /// missing.
        /// </summary>
        internal bool IsReadOnly
        {
            get
            {
                if (Container == null)
                    return true;

                IInheritanceService s = (IInheritanceService)GetService(typeof(IInheritanceService));
                //if null dont use the service
                if (s != null)
                {
                    if (s.GetInheritanceAttribute(this) == InheritanceAttribute.InheritedReadOnly)
                        return false;
                    else
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// True without a container. With one, true only when the inheritance service reports
        /// NotInherited, meaning the command is declared on this form rather than on a base form;
        /// false when the service is missing.
        /// </summary>
        internal bool IsDeclared
        {
            get
            {
                if (Container == null)
                    return true;

                IInheritanceService s = (IInheritanceService)GetService(typeof(IInheritanceService));
                //if null dont use the service
                if (s != null)
                {
                    if (s.GetInheritanceAttribute(this) == InheritanceAttribute.NotInherited)
                        return true;
                    else
                        return false;
                }

                return false;
            }
        }

        /// <summary>
        /// True only for an enabled command whose type shows its control inline. Separators, plain
        /// commands and control containers give false even when enabled.
        /// </summary>
        internal bool ShowControl
        {
            get
            {
                if (IsEnabled)
                {
                    //If the command is a separator return False on this property
                    if (IsSeparator || this.CommandType == CommandType.Command || this.CommandType == CommandType.ControlContainer)
                        return false;

                    return true;
                }

                return false;
            }
        }

        public override ISite Site
        {
            get
            {
                return base.Site;
            }
            set
            {
                base.Site = value;

                // Copies the new site's name into Name, so renaming in the designer reaches the
                // command. The Name setter compares with Site.Name, so this does not loop.
                if (base.Site != null && base.Site.Name != null)
                    Name = base.Site.Name;
            }
        }

        /// <summary>
        /// DesignMode alone is not enough. While the manager is initializing from code or a layout
        /// this returns false, so property getters resolve inherited values the way they do at
        /// runtime.
        /// </summary>
        internal bool IsDesignTime
        {
            get
            {
                if (DesignMode == true)
                {
                    if (CommandManager != null && CommandManager.IsInitializing)
                        return false;

                    return true;
                }

                return false;
            }
        }
        
        internal void OnBeginInit()
        {
            // Copies a non-empty site name into Name at the start of initialization, before
            // serialized values are applied.
            if (Site != null && Site.Name.Length > 0)
                Name = Site.Name;
        }

        /// <summary>
        /// Represents the name of the command, which identifies the command in the design environment.
        /// </summary>
        [Browsable(false), DefaultValue(""), EditorBrowsable(EditorBrowsableState.Never)]
        public string Name
        {
            get { return _name; }
            set 
            {
                // The value is pushed to Site.Name only when it is non-empty and differs. That
                // stops the Site setter's copy back from recursing and keeps an empty name from
                // overwriting the site's name.
                if (_name != value)
                {
                    _name = value;
                    if (Site != null && Site.Name != value && _name.Length > 0)
                        Site.Name = value;
                }
            }
        }

        /// <summary>
        /// -1 means no count. The value is stored in and restored from the layout; this accessor
        /// does nothing else.
        /// </summary>
        internal int ClickCount
        {
            get { return _clickCount; }
            set
            {
                if (_clickCount != value)
                {
                    _clickCount = value;
                }
            }
        }

        internal int MdiChildrenIndex
        {
            get { return _mdiChildrenIndex; }
            set { _mdiChildrenIndex = value; }
        }

        /// <summary>
        /// Reads and writes _baseCommand only. BaseCommand and all inherited lookups use the link
        /// that BindTo keeps, which this property does not change.
        /// </summary>
        internal UICommand CurrentBoundCommand
        {
            get { return _baseCommand; }
            set { _baseCommand = value; }
        }

        /// <summary>
        /// Walks up the ContainerCommand chain of the given command. Returns true when this command
        /// is its container or any container above it, and false when the chain reaches a
        /// non-command owner or null. Example: command sits in P and P sits in this; the first test
        /// fails, the recursion on P succeeds.
        /// </summary>
        internal bool Contains(UICommand command)
        {
            if (ReferenceEquals(command.ContainerCommand, this))
            {
                return true;
            }
            else if (command.ContainerCommand is UICommand)
            {
                UICommand p = (UICommand)command.ContainerCommand;

                return Contains(p);
            }

            return false;
        }

        /// <summary>
        /// Expands the command.
        /// </summary>
        public void Expand()
        {
            CommandEventArgs e = new CommandEventArgs(this);

            // Raises only the Expanding event of this instance. The CommandExpanded relay that
            // bound copies forward is a separate event.
            OnExpand(e);
        }

        /// <summary>
        /// Collapses the command.
        /// </summary>
        public void Collapse()
        {
            CommandEventArgs e = new CommandEventArgs(this);

            OnCollapse(e);
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Represents the command that this <see cref="UICommand"/> inherits properties from.
        /// </summary>
        [Browsable(false)]
        public UICommand BaseCommand
        {
            // The direct link set by BindTo. Constructors that take a base always bind to the root
            // of the chain, so for those commands this is the root.
            get { return _currentBoundCommand; }
        }

        internal bool AllowClickEventForChildren
        {
            get
            {
                // When bound, the flag is read from and written to the base, so every copy bound
                // to one base shares one value.
                if (_currentBoundCommand != null)
                    return _currentBoundCommand._allowClickEventForChildren;
                else
                    return _allowClickEventForChildren;
            }
            
            set
            {
                if (_currentBoundCommand != null)
                    BaseCommand._allowClickEventForChildren = value;
                else
                    _allowClickEventForChildren = value;
            }
        }

        /// <summary>
        /// Creates a new instance of this command as a copy of the current instance.
        /// </summary>
        public virtual UICommand Clone()
        {
            // Deep copy: the child commands are cloned too.
            return Clone(true);
        }

        /// <summary>
        /// Builds an unsited copy bound to this command's base, not to this command. With
        /// searchHierarchy the children are deep-cloned and re-owned by the copy; otherwise the
        /// copy starts with an empty, owned collection. Key, Name and the hosted control are not
        /// assigned here.
        /// </summary>
        internal UICommand Clone(bool searchHierarchy)
        {
            UICommand command = new UICommand();

            command.BindTo(this._currentBoundCommand);
            command._allowFloatingChildren = this._allowFloatingChildren;
            command._checked = this._checked;
            command._autoAssignedToContainer = this._autoAssignedToContainer;

            if (searchHierarchy)
            {
                command._childCommands = Commands.DoCloneCommandCollection();
                // The cloned collection must name the new command as owner so adds and removals
                // report to the copy, not to this command.
                command._childCommands.owner = command;
            }
            else
                command._childCommands = new UICommandCollection(command);

            command._category = this._category;
            command._categoryName = this._categoryName;
            command._commandStyle = this._commandStyle;
            command._commandType = this._commandType;
            command._cursor = this._cursor;
            command._description = this._description;
            command._enabled = this._enabled;
            command._icon = this._icon;
            command._image = this._image;
            command._frequencyMode = this._frequencyMode;
            command._daysForInfrequency = this._daysForInfrequency;
            command._isEditableControl = this._isEditableControl;
            command._isMdiList = this._isMdiList;
            command._disabledImageIndex = this._disabledImageIndex;
            command._largeDisabledImageIndex = this._largeDisabledImageIndex;
            command._hotImageIndex = this._hotImageIndex;
            command._largeHotImageIndex = this._largeHotImageIndex;
            command._selectedImageIndex = this._selectedImageIndex;
            command._largeSelectedImageIndex = this._largeSelectedImageIndex;
            command._imageIndex = this._imageIndex;
            command._largeImageIndex = this._largeImageIndex;
            command._mergeOrder = this._mergeOrder;
            command._mergeType = this._mergeType;

            // Popup settings and state styles are cloned only when this command has created them.
            // An untouched copy therefore also leaves them null, and they are not serialized.
            if (_popupSettings != null)
                command._popupSettings = PopupSettings.Clone();

            command._shortcut = this._shortcut;

            if (_stateStyles != null)
                command._stateStyles = new UIStateStyles(StateStyles);

            command.Tag = this._tag;
            // Text goes through the setter, so the copy parses its mnemonic again and raises its
            // own invalidation.
            command.Text = this._text;
            command._tooltipText = this._tooltipText;
            command._visible = this._visible;

            return command;
        }

        internal void SetAutoAssignedToContainer(bool value)
        {
            _autoAssignedToContainer = value;
        }

        /// <summary>
        /// Switches _autoAssignedToContainer under a Guid guard. Turning it on records the guid;
        /// turning it off is ignored unless the same guid is passed. Example: on with G1, then off
        /// with G2, leaves it on; off with G1 clears it. A call that matches the current state does
        /// nothing.
        /// </summary>
        internal void SetFrequent(Guid guid, bool frequent)
        {
            if (_autoAssignedToContainer != frequent)
            {
                if (!frequent)
                {
                    if (this.indeterminateDragState != guid)
                        return;
                }
                else
                    this.indeterminateDragState = guid;

                _autoAssignedToContainer = frequent;
            }
        }

        internal bool HasParentLinkToNextItem
        {
            // A local true wins. Otherwise the answer comes from the base chain, and an unbound
            // command with the flag clear gives false.
            get 
            {
                if (!_autoAssignedToContainer && _currentBoundCommand != null)
                    return _currentBoundCommand.HasParentLinkToNextItem;
                else
                    return _autoAssignedToContainer;
            }  
        }

        internal bool IsTemporal
        {
            get { return _isTemporal; }
            set { _isTemporal = value; }
        }

        /// <summary>
        /// Represents the description of the command.
        /// </summary>
        [LocalizableAttribute(true), Description("Gets or sets a String expression containing a descriptive string associated with this command.")]
        public string Description
        {
            get 
            {
                // Non-empty local text wins. Otherwise the base's raw field is returned, so the
                // fallback reaches only one level: a base that itself inherits its description
                // yields an empty string here.
                if (_description.Length > 0)
                    return _description;
                else if (_currentBoundCommand != null)
                    return _currentBoundCommand._description;

                return _description; 
            }
            set { _description = value; }
        }
        /// <summary>
        /// Determines whether the property should be serialized at design time.
        /// </summary>
        public bool ShouldSerializeDescription()
        {
            return _description.Length > 0;
        }
        /// <summary>
        /// Resets the property to its default value.
        /// </summary>
        public void ResetDescription()
        {
            Description = "";
        }

        /// <summary>
        /// Determines whether the child command for this object can be dragged from its parent to create floating toolbars.
        /// </summary>
        [Description("Determines whether the child command for this object can be dragged from its parent to create floating toolbars."), LocalizableAttribute(false)]
        public InheritableBoolean AllowFloatingChildren
        {
            get
            {
                // At runtime, Default resolves through the base or becomes False. At design time
                // the raw Default is shown, so it is not serialized.
                if (IsDesignTime == false && _allowFloatingChildren == InheritableBoolean.Default)
                    return _currentBoundCommand != null ? _currentBoundCommand.AllowFloatingChildren : InheritableBoolean.False;

                return _allowFloatingChildren;
            }
            set
            {
                if (_allowFloatingChildren != value)
                {
                    _allowFloatingChildren = value;
                    InvalidateCommand();
                }
            }
        }
        /// <summary>
        /// Determines whether the property should be serialized at design time.
        /// </summary>
        public bool ShouldSerializeAllowFloatingChildren()
        {
            return _allowFloatingChildren != InheritableBoolean.Default;
        }
        /// <summary>
        /// Resets the property to its default value.
        /// </summary>
        public void ResetAllowFloatingChildren()
        {
            AllowFloatingChildren = InheritableBoolean.Default;
        }

        /// <summary>
        /// Represents the Color in the image that will be replaced for the selected color of the UIColorPicker control associated with the command
        /// </summary>
        internal Color RuntimeImageReplaceableColor
        {
            get
            {
                // Empty means unset and walks the base chain. Unlike ImageReplaceableColor, this
                // ignores design time and recurses past the first base.
                if (_imageReplaceableColor.IsEmpty && _currentBoundCommand != null)
                    return _currentBoundCommand.RuntimeImageReplaceableColor;

                return _imageReplaceableColor;
            }
        }

        /// <summary>
        /// Represents the key sequence of the command.
        /// </summary>
        internal Shortcut RuntimeShortcut
        {
            get
            {
                // The base is consulted only when no shortcut was ever set locally, so a locally
                // set Shortcut.None still overrides the base's key.
                if (!_hasShortcut && _currentBoundCommand != null)
                    return _currentBoundCommand.RuntimeShortcut;
         
                return _shortcut;
            }
        }

        /// <summary>
        /// Represents the Text property.
        /// </summary>
        internal string RuntimeText
        {
            get
            {
                // Empty local text falls through the whole chain. The result is empty only when no
                // command in the chain has text.
                if (_text.Length > 0)
                    return _text;
                else if (_currentBoundCommand != null)
                    return _currentBoundCommand.RuntimeText;
                                
                return _text;
            }
        }

        /// <summary>
        /// Represents the Icon property.
        /// </summary>
        internal Icon RuntimeIcon
        {
            get
            {
                if (_icon != null)
                    return _icon;
                else if (_currentBoundCommand != null)
                    return _currentBoundCommand.RuntimeIcon;

                return _icon;
            }
        }

        /// <summary>
        /// Represents the Image property.
        /// </summary>
        internal Image RuntimeImage
        {
            get
            {
                if (_image != null)
                    return _image;
                else if (_currentBoundCommand != null)
                    return _currentBoundCommand.RuntimeImage;

                return _image;
            }
        }

        /// <summary>
        /// Represents the DisabledImageIndex property.
        /// </summary>
        internal int RuntimeDisabledImageIndex
        {
            get
            {
                // -1 means unset and the chain is walked until a command has its own index; -1 is
                // returned when none does. The other Runtime*ImageIndex properties follow the same
                // pattern for their slot.
                if (_disabledImageIndex != -1)
                    return _disabledImageIndex;
                else if (_currentBoundCommand != null)
                    return _currentBoundCommand.RuntimeDisabledImageIndex;

                return _disabledImageIndex;
            }
        }

        /// <summary>
        /// Represents the SelectedImageIndex property.
        /// </summary>
        internal int RuntimeSelectedImageIndex
        {
            get
            {
                if (_selectedImageIndex != -1)
                    return _selectedImageIndex;
                else if (_currentBoundCommand != null)
                    return _currentBoundCommand.RuntimeSelectedImageIndex;

                return _selectedImageIndex;
            }
        }

        /// <summary>
        /// Represents the ImageIndex property.
        /// </summary>
        internal int RuntimeImageIndex
        {
            get
            {
                // The small normal image slot. Painting code can read it at design time and still
                // get inherited images, since no IsDesignTime check applies.
                if (_imageIndex != -1)
                    return _imageIndex;
                else if (_currentBoundCommand != null)
                    return _currentBoundCommand.RuntimeImageIndex;

                return _imageIndex;
            }
        }

        /// <summary>
        /// Represents the HotImageIndex property.
        /// </summary>
        internal int RuntimeHotImageIndex
        {
            get
            {
                if (_hotImageIndex != -1)
                    return _hotImageIndex;
                else if (_currentBoundCommand != null)
                    return _currentBoundCommand.RuntimeHotImageIndex;

                return _hotImageIndex;
            }
        }

        /// <summary>
        /// Represents the LargeDisabledImageIndex property.
        /// </summary>
        internal int RuntimeLargeDisabledImageIndex
        {
            get
            {
                if (_largeDisabledImageIndex != -1)
                    return _largeDisabledImageIndex;
                else if (_currentBoundCommand != null)
                    return _currentBoundCommand.RuntimeLargeDisabledImageIndex;

                return _largeDisabledImageIndex;
            }
        }

        /// <summary>
        /// Represents the LargeSelectedImageIndex property.
        /// </summary>
        internal int RuntimeLargeSelectedImageIndex
        {
            get
            {
                if (_largeSelectedImageIndex != -1)
                    return _largeSelectedImageIndex;
                else if (_currentBoundCommand != null)
                    return _currentBoundCommand.RuntimeLargeSelectedImageIndex;

                return _largeSelectedImageIndex;
            }
        }

        /// <summary>
        /// Represents the LargeImageIndex property.
        /// </summary>
        internal int RuntimeLargeImageIndex
        {
            get
            {
                // The large normal image slot, resolved up the chain like the small one. Example:
                // a copy at -1 bound to a base with 7 returns 7.
                if (_largeImageIndex != -1)
                    return _largeImageIndex;
                else if (_currentBoundCommand != null)
                    return _currentBoundCommand.RuntimeLargeImageIndex;

                return _largeImageIndex;
            }
        }

        /// <summary>
        /// Represents the LargeHotImageIndex property.
        /// </summary>
        internal int RuntimeLargeHotImageIndex
        {
            get
            {
                if (_largeHotImageIndex != -1)
                    return _largeHotImageIndex;
                else if (_currentBoundCommand != null)
                    return _currentBoundCommand.RuntimeLargeHotImageIndex;

                return _largeHotImageIndex;
            }
        }

        /// <summary>
        /// Represents the AllowFloatingChildren property
        /// </summary>
        internal bool RuntimeAllowFloatingChildren
        {
            get
            {
                // Maps the three-state value to bool: True gives true, False gives false, and
                // Default asks the base, giving false at the end of the chain.
                if (_allowFloatingChildren == InheritableBoolean.Default)
                {
                    if (_currentBoundCommand != null)
                        return _currentBoundCommand.RuntimeAllowFloatingChildren;
                    else
                        return false;
                }
                else if (_allowFloatingChildren == InheritableBoolean.True)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Represents the CommandStyle property.
        /// </summary>
        internal CommandStyle RuntimeCommandStyle
        {
            get
            {
                // Default walks the chain. The value returned at the end of the chain may itself
                // be Default, which the painting code has to handle.
                if (_commandStyle == CommandStyle.Default && _currentBoundCommand != null)
                    return _currentBoundCommand.RuntimeCommandStyle;

                return _commandStyle;
            }
        }

        /// <summary>
        /// Represents the DefaultItem property.
        /// </summary>
        internal bool RuntimeDefaultItem
        {
            get
            {
                // Same three-state mapping as RuntimeAllowFloatingChildren: Default with no base
                // gives false.
                if (_defaultItem == InheritableBoolean.Default)
                {
                    if (_currentBoundCommand != null)
                        return _currentBoundCommand.RuntimeDefaultItem;
                    else
                        return false;
                }
                else if (_defaultItem == InheritableBoolean.True)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Determines how the command is handled when merging CommandBars
        /// </summary>
        [Description("Determines how the command is handled when merging CommandBars"), LocalizableAttribute(false)]
        public CommandMergeType MergeType
        {
            get
            {
                // At runtime Default becomes the base's value, or Replace when unbound. The
                // designer sees the raw value.
                if (IsDesignTime == false && _mergeType == CommandMergeType.Default)
                    return BaseCommand != null ? BaseCommand.MergeType : CommandMergeType.Replace;

                return _mergeType;
            }
            set
            {
                // Enum.IsDefined rejects integers cast to the enum that have no named member.
                if (Enum.IsDefined(typeof(CommandMergeType), value) == false)
                    throw new InvalidEnumArgumentException();

                if (_mergeType != value)
                    _mergeType = value;
            }
        }
        /// <summary>
        /// Determines whether the property should be serialized at design time.
        /// </summary>
        public bool ShouldSerializeMergeType()
        {
            return _mergeType != CommandMergeType.Default;
        }
        /// <summary>
        /// Resets the property to its default value.
        /// </summary>
        public void ResetMergeType()
        {
            MergeType = CommandMergeType.Default;
        }

        /// <summary>
        /// Determines the merge order of the command.
        /// </summary>
        [Description("Determines the merge order of the command."), LocalizableAttribute(true)]
        public int MergeOrder
        {
            get
            {
                // At runtime, -1 becomes the base's order or 0. Example: an unbound command never
                // given an order merges at position 0.
                if (IsDesignTime == false && _mergeOrder == -1)
                    return BaseCommand != null ? BaseCommand.MergeOrder : 0;

                return _mergeOrder;
            }
            set
            {
                if (_mergeOrder != value)
                    _mergeOrder = value;
            }
        }
        /// <summary>
        /// Determines whether the property should be serialized at design time.
        /// </summary>
        public bool ShouldSerializeMergeOrder()
        {
            return _mergeOrder != -1;
        }
        /// <summary>
        /// Resets the property to its default value.
        /// </summary>
        public void ResetMergeOrder()
        {
            MergeOrder = -1;
        }

        internal int ControlWidthAdjust
        {
            get 
            {
                return _controlWidthAdjust;
            }
            set 
            { 
                _controlWidthAdjust = value;
            }
        }

        /// <summary>
        /// Represents the CategoryName property.
        /// </summary>
        [Browsable(false), LocalizableAttribute(true)]
        public string CategoryName
        {
            get
            {
                // A bound command always reports the base's category name. Unbound, an assigned
                // Category object takes precedence over the stored name.
                if (_currentBoundCommand != null)
                    return _currentBoundCommand.CategoryName;
                if (_category != null)
                    return _category.CategoryName;

                return _categoryName;
            }
            set
            {
                if (_categoryName != value)
                {
                    // The throw happens only when the value actually differs, so assigning the
                    // current name to a bound command succeeds silently.
                    if (_currentBoundCommand != null)
                        throw new InvalidOperationException();

                    _categoryName = value;
                    InvalidateCommand();
                }
            }
        }
        /// <summary>
        /// Determines whether the property should be serialized at design time.
        /// </summary>
        public bool ShouldSerializeCategoryName()
        {
            return _categoryName.Length > 0;
        }
        /// <summary>
        /// Resets the property to its default value.
        /// </summary>
        public void ResetCategoryName()
        {
            // Clears the field directly, skipping the invalidation that the setter raises.
            _categoryName = "";
        }

        /// <summary>
        /// Represents the Category property.
        /// If it is binded to a UICommand object then gets the category of that command,
        /// otherwise the category identifyed by the CategoryName property.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Description("Represents the category associated with this command"), Editor(typeof(CategoriesEditor), typeof(UITypeEditor)), TypeConverter(typeof(CategoriesConverter))]
        public UICommandCategory Category
        {
            get
            {
                // Resolution order: the base's category when bound and none is set locally; else
                // the manager's category whose name equals the stored name; else the local object,
                // which may be null.
                if (_category == null && _currentBoundCommand != null)
                    return _currentBoundCommand.Category;
                else if (_category == null && _categoryName.Length > 0 && CommandManager != null && CommandManager.Categories.Contains(_categoryName))
                    return CommandManager.Categories[_categoryName];
                
                return _category;
            }
            set
            {
                if (!ReferenceEquals(_category, value))
                {
                    if (_currentBoundCommand != null)
                        throw new InvalidOperationException();

                    _category = value;
                    
                    // The name is kept in step with the object, so name-based lookups and the
                    // serialized CategoryName agree with the object.
                    if(value != null)
                        _categoryName = value.CategoryName;
                    else
                        _categoryName = "";

                    InvalidateCommand();
                }
            }
        }

        /// <summary>
        /// Determines whether the command is checked.
        /// </summary>
        [Description("Indicated whether the command is checked"), LocalizableAttribute(false)]
        public InheritableBoolean Checked
        {
            get
            {
                // At runtime Default becomes the base's Checked, or False when unbound. The
                // designer sees the raw value.
                if (IsDesignTime == false && _checked == InheritableBoolean.Default)
                    return BaseCommand != null ? BaseCommand.Checked : InheritableBoolean.False;

                return _checked;
            }
            set
            {
                if (_checked != value)
                {
                    _checked = value;
                    InvalidateCommand();
                }
            }
        }

        /// <summary>
        /// Determines whether the command is checked.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public bool IsChecked
        {
            get
            {
                // Default reads the base chain and gives false when unbound. Unlike Checked, this
                // ignores design time.
                if (_checked == InheritableBoolean.Default)
                    return BaseCommand != null && BaseCommand.IsChecked;
                
                else if (_checked == InheritableBoolean.True)
                    return true;
                
                return false;
            }
            set
            {
                // Writes only when the effective value differs, so setting true on a command that
                // already inherits true leaves Default in place.
                if (value != IsChecked)
                {
                    if (value == true)
                        Checked = InheritableBoolean.True;
                    else
                        Checked = InheritableBoolean.False;
                }
            }
        }
        /// <summary>
        /// Determines whether the property should be serialized at design time.
        /// </summary>
        public bool ShouldSerializeChecked()
        {
            return _checked != InheritableBoolean.Default;
        }
        /// <summary>
        /// Resets the property to its default value.
        /// </summary>
        public void ResetChecked()
        {
            Checked = InheritableBoolean.Default;
        }

        /// <summary>
        /// Specifies wheter the assigned Control can recieve the input focus
        /// </summary>
        [Description("Specifies whether the assigned Control can recieve the input focus.")]
        public InheritableBoolean IsEditableControl
        {
            get
            {
                // No design-time check here: a Default value shows the base's value even in the
                // designer.
                if (_isEditableControl == InheritableBoolean.Default && BaseCommand != null)
                    return BaseCommand.IsEditableControl;

                return _isEditableControl;
            }
            set
            {
                _isEditableControl = value;
            }
        }

        /// <summary>
        /// This Property is true when the Control of this Command Instance can be focussed
        /// </summary>
        internal bool RuntimeIsEditableControl
        {
            get
            {
                // Only a False, local or inherited, gives false. A Default with no base counts as
                // editable.
                if (IsEditableControl == InheritableBoolean.False)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Determines whether the property should be serialized at design time.
        /// </summary>
        public bool ShouldSerializeIsEditableControl()
        {
            return _isEditableControl != InheritableBoolean.Default;
        }
        /// <summary>
        /// Resets the property to its default value.
        /// </summary>
        public void ResetIsEditableControl()
        {
            IsEditableControl = InheritableBoolean.Default;
        }

        /// <summary>
        /// Returns the Control bound to this Command Instance.
        /// </summary>
        internal Control GetRuntimeControl()
        {
            // Looks up an existing control without creating one. A bound command finds its own in
            // the base's table, keyed by this instance; an unbound one looks in its own table. If
            // none is found, the assigned Control is used, local first, then the base's.
            if (CommandManager == null)
                return _control;

            Control control = null;

            if (_currentBoundCommand != null && _currentBoundCommand._boundControls != null)
            {
                if (_currentBoundCommand._boundControls.ContainsKey(this))
                    control = (Control)_currentBoundCommand._boundControls[this];
            }
            else if (_boundControls != null && _boundControls.ContainsKey(this))
                control = (Control)_boundControls[this];
            
            if (control != null)
                return control;

            if (_control == null && _currentBoundCommand != null)
                return _currentBoundCommand._control;

            return _control;
        }

        /// <summary>
        /// Represents the Control property.
        /// </summary>
        [Editor(typeof(ControlEditor), typeof(UITypeEditor)), DescriptionAttribute("Represents the System.Windows.Forms.Control associated with this command.")]
        public Control Control
        {
            get
            {
                // Without a manager, the assigned control is returned as is, and no per-instance
                // controls are created.
                if (CommandManager == null)
                    return _control;

                Control control = null;

                // Asks the owning command (the base when bound) for this instance's control. For
                // the four built-in control types, GetRelatedControl creates and registers one on
                // the first request. Other types get null and fall back to the assigned control
                // below.
                if (BaseCommand != null)
                    control = BaseCommand.GetRelatedControl(this);
                else
                    control = GetRelatedControl(this);
                
                if (control != null)
                    return control;

                if (_control == null && _currentBoundCommand != null)
                    return _currentBoundCommand.Control;

                return _control;
            }
            set
            {
                if (!ReferenceEquals(_control, value))
                {
                    // The control is stored locally and sized to ControlWidth. Only container and
                    // popup types repaint, because the other types render a built-in control
                    // rather than this one.
                    _control = value;

                    if (_control != null)
                        _control.Width = ControlWidth;

                    if ((this.CommandType == CommandType.ControlContainer) ||
                        (this.CommandType == CommandType.ControlPopup))
                        this.InvalidateCommand();
                }
            }
        }
        /// <summary>
        /// Determines whether the property should be serialized at design time.
        /// </summary>
        public bool ShouldSerializeControl()
        {
            // The type test comes first, so Control, which can create built-in controls, is read
            // only for the two types whose controls the user assigns.
            if ((this.CommandType == CommandType.ControlContainer) ||
                (this.CommandType == CommandType.ControlPopup))
                if (Control != null)
                    return true;

            return false;
        }

        /// <summary>
        /// Resets the property to its default value.
        /// </summary>
        public void ResetControl()
        {
            if (ShouldSerializeControl())
                Control = null;
        }

        /// <summary>
        /// Releases the resources used by the command.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Removes the command from its container, detaches its children, and raises the
            // disposing event so bound copies dispose too. It then removes its handlers from the
            // base; Perform must run while _currentBoundCommand is still set.
            if (Container != null)
                Container.Remove(this);

            if (_childCommands != null)
            {
                for (int i = 0; i < _childCommands.Count; i++)
                {
                    UICommand cmd = _childCommands[i];
                    // Children are detached rather than disposed, which skips their disposing
                    // event. Commands bound to a child are therefore not disposed by this cascade.
                    cmd.DetachContainerCommand();
                }
            }

            CommandEventArgs e = new CommandEventArgs(this);
            OnDispose(e);

            Perform();

            _currentBoundCommand = null;
            CmdManager = null;
            // Disposing the EventHandlerList drops every handler registered on this command's
            // events.
            base.Events.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Tears this command and its children out of the container without raising the disposing
        /// event. The base link is dropped after Perform, so this command's handlers are removed
        /// from the base command's events.
        /// </summary>
        internal void DetachContainerCommand()
        {
            if (Container != null)
                Container.Remove(this);

            if (_childCommands != null)
            {
                for (int i = 0; i < _childCommands.Count; i++)
                {
                    UICommand cmd = _childCommands[i];
                    cmd.DetachContainerCommand();
                }
            }

            // Handlers come off the base before the link is cleared, because Perform finds the
            // base through _currentBoundCommand.
            Perform();

            _currentBoundCommand = null;

            CmdManager = null;
            base.Events.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// Releases the resources used by the command.
        /// </summary>
        public void Dispose()
        {
            // A command with HasParentLinkToNextItem ignores this call entirely. The disposing
            // relay from a base also calls Dispose, so such commands outlive their base being
            // disposed.
            if (HasParentLinkToNextItem)
                return;
            
            if (Container != null) 
                Container.Remove(this);

            if (_childCommands != null)
            {
                for (int i = 0; i < _childCommands.Count; i++)
                {
                    UICommand cmd = _childCommands[i];
                    cmd.DetachContainerCommand();
                }
            }

            CommandEventArgs e = new CommandEventArgs(this);
            // Raised before the handlers are removed and the link is cleared, so bound copies
            // still see a live command while they dispose.
            OnDispose(e);

            Perform();

            _currentBoundCommand = null;
            CmdManager = null;
            base.Events.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// Detaches the event handlers from the bound command.
        /// </summary>
        private void Perform()
        {
            // Must remove every handler that BindTo adds. A missing removal would leave this
            // command reachable from the base's event list after it is disposed.
            if (_currentBoundCommand != null)
            {
                _currentBoundCommand.CommandInvalidated -= new EventHandler(_currentBoundCommand_CommandInvalidated);
                _currentBoundCommand.ControlValueChanged -= new CommandEventHandler(_currentBoundCommand_ControlValueChanged);
                _currentBoundCommand.CommandClicked -= new CommandEventHandler(_currentBoundCommand_CommandClicked);
                _currentBoundCommand.CommandHover -= new CommandEventHandler(_currentBoundCommand_CommandHover);
                _currentBoundCommand.CommandMouseLeave -= new CommandEventHandler(_currentBoundCommand_CommandMouseLeave);
                _currentBoundCommand.CommandPopUp -= new CommandEventHandler(_currentBoundCommand_CommandPopUp);
                _currentBoundCommand.CommandCloseUp -= new CommandEventHandler(_currentBoundCommand_CommandCloseUp);
                _currentBoundCommand.CommandAdded -= new CommandCollectionEventHandler(_currentBoundCommand_CommandAdded);
                _currentBoundCommand.CommandRemoved -= new CommandCollectionEventHandler(_currentBoundCommand_CommandRemoved);
                _currentBoundCommand.CommandDisposing -= new CommandEventHandler(_currentBoundCommand_CommandDisposing);
                _currentBoundCommand.CommandControlValueChanged -= new CommandEventHandler(_currentBoundCommand_CommandControlValueChanged);
                _currentBoundCommand.CommandExpanded -= new CommandEventHandler(_currentBoundCommand_CommandExpanded);
                _currentBoundCommand.CommandCollapsed -= new CommandEventHandler(_currentBoundCommand_CommandCollapsed);
            }
        }
        
        /// <summary>
        /// Restores the default value of the assigned ShortCut value.
        /// </summary>
        internal void RestoreSourcedShortcut()
        {
            // Applies the layout's RawKeys shortcut through the Shortcut setter, which marks it as
            // a local override, then clears the stash so SourceShortcut accepts a new value.
            if (_sourceShortcut != null)
            {
                Shortcut = (Shortcut)_sourceShortcut;
                _sourceShortcut = null;
            }
        }

        /// <summary>
        /// Restores the default values of the command properties.
        /// </summary>
        internal void Reset()
        {
            // Clears local overrides so values fall back to the base again. Shortcut and Text go
            // through their setters, so changing a non-None shortcut marks _hasShortcut and
            // HasMnemonic is cleared. Category, merge settings, width, frequency data and key are
            // left untouched.
            _checked = InheritableBoolean.Default;
            // Commands returns the base's collection when bound, so for a copy this resets the
            // shared children.
            Commands.ResetState();
            _commandStyle = CommandStyle.Default;
            _description = "";
            _disabledImageIndex = -1;
            _largeDisabledImageIndex = -1;
            _enabled = InheritableBoolean.Default;
            _hotImageIndex = -1;
            _largeHotImageIndex = -1;
            _icon = null;
            _image = null;
            _imageIndex = -1;
            _largeImageIndex = -1;
            _selectedImageIndex = -1;
            _largeSelectedImageIndex = -1;
            // The setter marks _hasShortcut whenever the old value was not None, so afterwards the
            // command still counts as having a local shortcut.
            Shortcut = Shortcut.None;
            Text = "";
            _tooltipText = "";
            _visible = InheritableBoolean.Default;
            _isMdiList = InheritableBoolean.Default;
        }

        public TextBox GetTextBox()
        {
            // Returns null for other types. For a text-box command it reads Control, which may
            // create this instance's box; a cast of a non-TextBox control throws
            // InvalidCastException.
            if (this.CommandType == CommandType.TextBoxCommand)
                return (TextBox)this.Control;

            return null;
        }

        public UIComboBox GetUIComboBox()
        {
            // Same pattern for combo commands: the control may be created on first call.
            if (this.CommandType == CommandType.ComboBoxCommand)
                return (UIComboBox)this.Control;

            return null;
        }
        public UIFontPicker GetUIFontPicker()
        {
            // Same pattern for font picker commands.
            if (this.CommandType == CommandType.FontPickerCommand)
                return (UIFontPicker)this.Control;

            return null;
        }

        public UIColorPicker GetUIColorPicker()
        {
            // Same pattern for color picker commands. ControlValue and SetControlValue read and
            // write the picker through these helpers.
            if (this.CommandType == CommandType.ColorPickerCommand)
                return (UIColorPicker)this.Control;

            return null;
        }

        /// <summary>
        /// Specifies how the command will be drawn on a UICommandBar.
        /// </summary>
        [Description("Specifies how the command will be drawn on a UICommandBar."), LocalizableAttribute(false)]
        public CommandStyle CommandStyle
        {
            get
            {
                // At runtime Default becomes the base's style; with no base, or at design time,
                // the raw value is returned.
                if (IsDesignTime == false && _commandStyle == CommandStyle.Default && _currentBoundCommand != null)
                    return _currentBoundCommand.CommandStyle;

                return _commandStyle;
            }
            set
            {
                // Only named CommandStyle values pass; any other integer throws
                // InvalidEnumArgumentException.
                if (Enum.IsDefined(typeof(CommandStyle), value) == false)
                    throw new InvalidEnumArgumentException();

                if (_commandStyle != value)
                {
                    _commandStyle = value;
                    InvalidateCommand();
                }
            }
        }
        /// <summary>
        /// Determines whether the property should be serialized at design time.
        /// </summary>
        public bool ShouldSerializeCommandStyle()
        {
            return _commandStyle != CommandStyle.Default;
        }
        /// <summary>
        /// Resets the property to its default value.
        /// </summary>
        public void ResetCommandStyle()
        {
            CommandStyle = CommandStyle.Default;
        }

        /// <summary>
        /// Determines whether the command is a parent command.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public bool IsParent
        {
            get
            {
                // A command disabled as an MDI control is never a parent. Otherwise it is one when
                // it has children, when it is a color picker or control popup with a control
                // (shown in a drop-down), or when it is an MDI list whose container form has MDI
                // children.
                if (!_enabledMdiControl)
                    return false;

                if (Commands.Count > 0)
                    return true;

                if ((this.CommandType == CommandType.ColorPickerCommand) || (this.CommandType == CommandType.ControlPopup))
                {
                    if (Control != null)
                        return true;
                }

                if ((this.CommandType == CommandType.MdiList) && (CommandManager != null))
                {
                    Form parentForm = CommandManager.GetContainerForm();

                    if (parentForm != null && parentForm.MdiChildren.Length > 0)
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Creates a Control for this Command and store that relationship
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        private Control GetTextBoxControl(UICommand command)
        {
            // Called on the owning command with the instance that will show the control, which
            // becomes the table key. The box uses the effective width and accepts Enter as input.
            TextBox textBoxControl = new TextBox();
            textBoxControl.Width = ControlWidth;
            textBoxControl.AcceptsReturn = true;

            if (_boundControls == null)
                _boundControls = new Hashtable();
            // Hashtable.Add throws on a duplicate key; GetRelatedControl checks the table first,
            // so each instance gets at most one control.
            _boundControls.Add(command, textBoxControl);

            //handle runtime event
            if (command._currentBoundCommand != null && ControlValue != null)
            {
                // For a bound copy, the new box starts with the owner's current text. ControlValue
                // reads the owner's own control, creating it if needed, so all copies show the
                // same value.
                textBoxControl.Text = (string)ControlValue;
            }

            textBoxControl.TextChanged += new EventHandler(textBoxControl_TextChanged);
            // TabStop false keeps Tab navigation on the form from landing in a toolbar-hosted box.
            textBoxControl.TabStop = false;

            return textBoxControl;
        }

        /// <summary>
        /// Creates a Control for this Command and store that relationship
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        private Control GetColorPickerControl(UICommand command)
        {
            UIColorPicker colorPickerControl = new UIColorPicker();

            // A borderless, transparent picker blends into the bar, which draws the command
            // itself.
            colorPickerControl.BorderStyle = BorderStyle.None;
            colorPickerControl.BackColor = Color.Transparent;

            if (_boundControls == null)
                _boundControls = new Hashtable();
            _boundControls.Add(command, colorPickerControl);

            //handle runtime event
            if (command._currentBoundCommand != null && ControlValue != null)
            {
                // ControlValue for a color picker is always a Color, so the cast matches what the
                // owner's picker returns.
                colorPickerControl.SelectedColor = (Color)ControlValue;
            }

            // Subscribed after the initial value is set, so seeding a copy does not trigger the
            // sync handler or ControlValueChanged.
            colorPickerControl.SelectedColorChanged += new EventHandler(this.colorPickerControl_SelectedColorChanged);
            colorPickerControl.TabStop = false;

            return colorPickerControl;
        }

        /// <summary>
        /// Creates a Control for this Command and store that relationship
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        private UIFontPicker GetFontPickerControl(UICommand command)
        {
            UIFontPicker fontPickerControl = new UIFontPicker();

            // Sized to ControlWidth, and the drop-down button is hidden, so the picker looks like
            // part of the bar.
            fontPickerControl.Width = ControlWidth;
            fontPickerControl.ButtonVisible = false;

            if (_boundControls == null)
                _boundControls = new Hashtable();
            _boundControls.Add(command, fontPickerControl);

            //handle runtime event
            if (command._currentBoundCommand != null && ControlValue != null)
            {
                // A bound copy starts with the owner's selected value; an unbound owner starts
                // empty.
                fontPickerControl.SelectedValue = ControlValue;
            }

            fontPickerControl.HoverMode = HoverMode.Highlight;

            fontPickerControl.BorderStyle = BorderStyle.None;

            fontPickerControl.TabStop = false;

            fontPickerControl.SelectedValueChanged += new EventHandler(this.fontPickerControl_SelectedValueChanged);

            return fontPickerControl;
        }

        /// <summary>
        /// Creates a Control for this Command and store that relationship
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        private UIComboBox GetComboBoxControl(UICommand command)
        {
            UIComboBox comboBoxControl = null;

            // An unbound command gets an empty combo. A bound copy shares its list with the base's
            // combo: it copies the items when the base has no notifier, or attaches to the
            // notifier so later item changes reach the copy too.
            if (command.BaseCommand == null)
            {
                comboBoxControl = new UIComboBox();
            }
            else
            {
                UIComboBox baseCommandComboBoxControl = command.BaseCommand.GetUIComboBox();

                if (baseCommandComboBoxControl.GetItemsNotifier() == null)
                {
                    comboBoxControl = new UIComboBox(baseCommandComboBoxControl.Items);
                }
                else
                {
                    comboBoxControl = new UIComboBox();
                    comboBoxControl.AttachNotifyTo(baseCommandComboBoxControl.GetItemsNotifier());
                }
            }

            comboBoxControl.Width = ControlWidth;
            comboBoxControl.ButtonVisible = false;
            comboBoxControl.HoverMode = HoverMode.Highlight;

            comboBoxControl.BorderStyle = BorderStyle.None;

            if (_boundControls == null)
                _boundControls = new Hashtable();
            _boundControls.Add(command, comboBoxControl);

            //handle runtime event
            if (command._currentBoundCommand != null && ControlValue != null)
            {
                comboBoxControl.SelectedValue = ControlValue;
            }

            // Subscribed last, so neither the width nor the seeded value raises the sync handler.
            comboBoxControl.SelectedValueChanged += new EventHandler(this.comboBoxControl_SelectedValueChanged);

            comboBoxControl.TabStop = false;

            return comboBoxControl;
        }

        /// <summary>
        /// Types drawn as buttons. The color picker and control popup count as buttons because
        /// their control appears in a drop-down instead of inline.
        /// </summary>
        internal bool IsButtonCommand
        {
            get
            {
                switch (this.CommandType)
                {
                    case CommandType.Command:
                    case CommandType.ToggleButton:
                    case CommandType.MdiList:
                    case CommandType.ColorPickerCommand:
                    case CommandType.ControlPopup:
                        return true;

                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// True only for the four inline control types that have a resolved control. Reading
        /// Control here can create the built-in control for this instance.
        /// </summary>
        internal bool HasControl
        {
            get
            {
                switch (this.CommandType)
                {
                    case CommandType.ComboBoxCommand:
                    case CommandType.TextBoxCommand:
                    case CommandType.FontPickerCommand:
                    case CommandType.ControlContainer:
                        if (Control != null)
                            return true;
                        break;
                }

                return false;
            }
        }

        /// <summary>
        /// Represents the CommandType property for this Command Instance.
        /// </summary>
        [Description("Specifies the behaviour of this command.")]
        public CommandType CommandType
        {
            get
            {
                // A bound command always reports the base's type, whatever its own field holds.
                if (_currentBoundCommand != null)
                    return _currentBoundCommand.CommandType;
                else
                    return _commandType;
            }
            set
            {
                if (Enum.IsDefined(typeof(CommandType), value) == false)
                    throw new InvalidEnumArgumentException();

                // The getter would keep returning the base's type, so changing the type of a bound
                // command is refused.
                if (BaseCommand != null)
                {
                    throw new InvalidOperationException(UIStrings.YouCantChangeTheTypeOfACommandThatIsBinded);
                }

                if (_commandType != value)
                {
                    // Hosted controls are disposed before _commandType changes, because
                    // ResetBoundControls casts each control according to the current type.
                    // Swapping these two lines would cast the old controls to the new type.
                    ResetBoundControls();
                    _commandType = value;

                    switch (this.CommandType)
                    {
                        // Button-like types and MDI lists drop any assigned control. Picker, combo
                        // and text types set the editable flag. ControlContainer and ControlPopup
                        // keep their assigned control.
                        case CommandType.MdiList:
                            _control = null;
                            break;

                        case CommandType.Command:
                        case CommandType.ToggleButton:
                        case CommandType.Separator:
                            _control = null;
                            break;

                        case CommandType.ColorPickerCommand:
                            _isEditableControl = InheritableBoolean.False;
                            break;

                        case CommandType.ComboBoxCommand:
                            _isEditableControl = InheritableBoolean.True;
                            break;

                        case CommandType.FontPickerCommand:
                            _isEditableControl = InheritableBoolean.True;
                            break;

                        case CommandType.TextBoxCommand:
                            _isEditableControl = InheritableBoolean.True;
                            break;
                    }
                    // Resizes a resolved control to the effective width; for the built-in types
                    // this read of Control creates the new control.
                    if (HasControl || (this.CommandType == CommandType.ControlPopup))
                        if (Control != null)
                        {
                            Control.Width = ControlWidth;
                        }

                    InvalidateCommand();
                }
            }
        }

        /// <summary>
        /// Returns the control registered for the given instance, or creates one that matches this
        /// command's type. Other types yield null and create nothing.
        /// </summary>
        private Control GetRelatedControl(UICommand command)
        {
            if (_boundControls != null && _boundControls.ContainsKey(command))
                return (Control)_boundControls[command];

            switch (this.CommandType)
            {
                case CommandType.ColorPickerCommand:
                    return this.GetColorPickerControl(command);

                case CommandType.TextBoxCommand:
                    return this.GetTextBoxControl(command);

                case CommandType.ComboBoxCommand:
                    return this.GetComboBoxControl(command);

                case CommandType.FontPickerCommand:
                    return this.GetFontPickerControl(command);

                default :
                    return null;
            }
        }

        /// <summary>
        /// Unhooks the sync handler from every registered control, disposes it, and drops the
        /// table. The next Control read then creates fresh controls for the current type.
        /// </summary>
        private void ResetBoundControls()
        {
            if (_boundControls != null)
            {
                foreach (object cmd in _boundControls.Keys)
                {
                    Control cmdControl = (Control)_boundControls[cmd];

                    // Switches on the type still in effect, which is why the CommandType setter
                    // calls this before assigning the new type.
                    switch (this.CommandType)
                    {
                        case CommandType.FontPickerCommand:
                            UIFontPicker fontPickerControl = (UIFontPicker)cmdControl;

                            fontPickerControl.SelectedValueChanged -= new EventHandler(this.fontPickerControl_SelectedValueChanged);

                            fontPickerControl.Dispose();
                            fontPickerControl = null;

                            break;

                        case CommandType.TextBoxCommand:
                            TextBox textBoxControl = (TextBox)cmdControl;

                            textBoxControl.TextChanged -= new EventHandler(textBoxControl_TextChanged);

                            textBoxControl.Dispose();
                            textBoxControl = null;

                            break;

                        case CommandType.ComboBoxCommand:
                            UIComboBox comboBoxControl = (UIComboBox)cmdControl;

                            comboBoxControl.SelectedValueChanged -= new EventHandler(comboBoxControl_SelectedValueChanged);

                            comboBoxControl.Dispose();
                            comboBoxControl = null;

                            break;

                        case CommandType.ColorPickerCommand:
                            UIColorPicker colorPickerControl = (UIColorPicker)cmdControl;

                            colorPickerControl.SelectedColorChanged -= new EventHandler(this.colorPickerControl_SelectedColorChanged);

                            colorPickerControl.Dispose();
                            colorPickerControl = null;

                            break;
                    }
                }

                _boundControls.Clear();
                _boundControls = null;
            }
        }
        
        private void SetMdiListLastFormFocused(Control control)
        {
            // Clears ActiveControl on the form holding the control, which takes focus out of the
            // hosted control once a value is picked.
            Form frm = DrawingHelper.FindParentForm(control);

            if (frm != null)
            {
                UIPermission perm = new UIPermission(UIPermissionWindow.AllWindows);
                // The assert covers only the ActiveControl assignment and is reverted in finally,
                // even if the assignment throws.
                perm.Assert();
                try
                {
                    frm.ActiveControl = null;
                }
                finally
                {
                    UIPermission.RevertAssert();
                }
            }
        }

        /// <summary>
        /// Runs on the owning command for whichever copy changed. If the changing picker has focus,
        /// focus is cleared first. Each registered picker then gets the new value with this handler
        /// unhooked, so the copies do not fire back into it.
        /// </summary>
        private void fontPickerControl_SelectedValueChanged(object sender, EventArgs e)
        {
            if (_boundControls != null)
            {
                UIFontPicker src = (UIFontPicker)sender;

                if (src.ContainsFocus == true)
                    this.SetMdiListLastFormFocused(src);

                object val = src.SelectedValue;

                foreach (object bindedCommandKeys in _boundControls.Keys)
                {
                    UIFontPicker cmb = (UIFontPicker)_boundControls[bindedCommandKeys];

                    cmb.SelectedValueChanged -= new EventHandler(this.fontPickerControl_SelectedValueChanged);
                    cmb.SelectedValue = val;
                    cmb.SelectedValueChanged += new EventHandler(this.fontPickerControl_SelectedValueChanged);
                }
            }

            CommandEventArgs ce = new CommandEventArgs(this);
            // Raised once per change, after all copies agree. Bound copies re-raise it under their
            // own name through the ControlValueChanged relay.
            OnControlValueChanged(ce);
        }
               
        private void colorPickerControl_SelectedColorChanged(object sender, EventArgs e)
        {
            if (_boundControls != null)
            {
                UIColorPicker src = (UIColorPicker)sender;

                if (src.ContainsFocus == true)
                    this.SetMdiListLastFormFocused(src);

                // Copied into every registered picker, including the sender, whose value is
                // already set.
                Color val = src.SelectedColor;

                foreach (object bindedCommandKeys in _boundControls.Keys)
                {
                    UIColorPicker cmb = (UIColorPicker)_boundControls[bindedCommandKeys];

                    cmb.SelectedColorChanged -= new EventHandler(this.colorPickerControl_SelectedColorChanged);
                    cmb.SelectedColor = val;
                    cmb.SelectedColorChanged += new EventHandler(this.colorPickerControl_SelectedColorChanged);
                }
            }

            CommandEventArgs ce = new CommandEventArgs(this);
            OnControlValueChanged(ce);
        }

        /// <summary>
        /// Unlike the pickers and the combo, focus is not cleared here, so typing continues in the
        /// box while every copy's text is updated.
        /// </summary>
        private void textBoxControl_TextChanged(object sender, EventArgs e)
        {
            if (_boundControls != null)
            {
                TextBox src = (TextBox)sender;

                string val = src.Text;

                foreach (object bindedCommandKeys in _boundControls.Keys)
                {
                    TextBox txt = (TextBox)_boundControls[bindedCommandKeys];

                    txt.TextChanged -= new EventHandler(textBoxControl_TextChanged);
                    txt.Text = val;
                    txt.TextChanged += new EventHandler(textBoxControl_TextChanged);
                }
            }

            CommandEventArgs ce = new CommandEventArgs(this);
            OnControlValueChanged(ce);
        }

        private void comboBoxControl_SelectedValueChanged(object sender, EventArgs e)
        {
            if (_boundControls != null)
            {
                UIComboBox src = (UIComboBox)sender;

                if (src.ContainsFocus == true)
                    this.SetMdiListLastFormFocused(src);

                // Each registered combo gets the value with the sync handler unhooked for that
                // assignment, so no copy re-enters this handler.
                object val = src.SelectedValue;

                foreach (object bindedCommandKeys in _boundControls.Keys)
                {
                    UIComboBox cmb = (UIComboBox)_boundControls[bindedCommandKeys];

                    cmb.SelectedValueChanged -= new EventHandler(comboBoxControl_SelectedValueChanged);
                    cmb.SelectedValue = val;
                    cmb.SelectedValueChanged += new EventHandler(comboBoxControl_SelectedValueChanged);
                }
            }

            CommandEventArgs ce = new CommandEventArgs(this);
            OnControlValueChanged(ce);
        }

        /// <summary>
        /// Determines whether the property should be serialized at design time.
        /// </summary>
        public bool ShouldSerializeCommandType()
        {
            // Serialized for any type other than plain Command.
            return _commandType != CommandType.Command;
        }
        /// <summary>
        /// Resets the property to its default value.
        /// </summary>
        public void ResetCommandType()
        {
            CommandType = CommandType.Command;
        }

        /// <summary>
        /// Represents the Text property.
        /// </summary>
        [Description("Represents the text displayed for this command."), LocalizableAttribute(true)]
        public string Text
        {
            get
            {
                // At runtime, empty text falls back to the base; the designer sees the local text.
                if (IsDesignTime == false && _text.Length <= 0 && _currentBoundCommand != null)
                    return _currentBoundCommand.Text;

                return _text;
            }
            set
            {
                if (_text != value)
                {
                    try
                    {
                        _text = value;
                        // Example: "&File" finds the ampersand at index 0, so the mnemonic is 'F'
                        // and HasMnemonic is true. "Save" clears HasMnemonic. "Tom&" ends with the
                        // ampersand and leaves both fields unchanged. The character is stored as
                        // typed.
                        int ampersandIndex = _text.IndexOf('&');
                        if (ampersandIndex != -1)
                        {
                            if (ampersandIndex < _text.Length - 1)
                            {
                                _mnemonic = _text[ampersandIndex + 1];
                                _hasMnemonic = true;
                            }
                        }
                        else
                        {
                            _hasMnemonic = false;
                        }
                        // Raised only when the text actually changed, so bars showing the command
                        // re-layout.
                        InvalidateCommand();
                    }
                    catch
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Determines whether the property should be serialized at design time.
        /// </summary>
        public bool ShouldSerializeText()
        {
            return _text.Length > 0;
        }
        /// <summary>
        /// Resets the property to its default value.
        /// </summary>
        public void ResetText()
        {
            Text = "";
        }

        /// <summary>
        /// The icon that is displayed on the UICommand.
        /// </summary>
        [Description("The icon that is displayed on the UICommand."), LocalizableAttribute(true)]
        public Icon Icon
        {
            get
            {
                // At runtime a null icon falls back to the base's Icon, which continues up the
                // chain; the designer sees the local value.
                if ((this.IsDesignTime == false) && (_icon == null) && (_currentBoundCommand != null))
                    return _currentBoundCommand.Icon;

                return _icon;
            }
            set
            {
                if (_icon != value)
                {
                    _icon = value;
                    InvalidateCommand();
                }
            }
        }
        /// <summary>
        /// Determines whether the property should be serialized at design time.
        /// </summary>
        public bool ShouldSerializeIcon()
        {
            return _icon != null;
        }
        /// <summary>
        /// Resets the property to its default value.
        /// </summary>
        public void ResetIcon()
        {
            Icon = null;
        }

        /// <summary>
        /// Represents the ImageIndex property.
        /// </summary>
        [Description("Represents the image list index value of the image displayed by the command."), Editor(typeof(SmallImageIndexEditor), typeof(UITypeEditor)), TypeConverter(typeof(ImageIndexConverter)), LocalizableAttribute(true)]
        public int ImageIndex
        {
            get
            {
                // At runtime -1 falls back to the base's public ImageIndex, which continues up the
                // chain. At design time the raw -1 is shown, so ShouldSerializeImageIndex stays
                // false.
                if (IsDesignTime == false && _imageIndex == -1 && _currentBoundCommand != null)
                    return _currentBoundCommand.ImageIndex;

                return _imageIndex;
            }
            set
            {
                if (_imageIndex != value)
                {
                    _imageIndex = value;
                    InvalidateCommand();
                }
            }
        }
        /// <summary>
        /// Determines whether the property should be serialized at design time.
        /// </summary>
        public bool ShouldSerializeImageIndex()
        {
            return _imageIndex != -1;
        }
        /// <summary>
        /// Resets the property to its default value.
        /// </summary>
        public void ResetImageIndex()
        {
            ImageIndex = -1;
        }

        /// <summary>
        /// Represents the LargeImageIndex property.
        /// </summary>
        [TypeConverter(typeof(ImageIndexConverter)), LocalizableAttribute(true), Description("Represents the image list index value of the image displayed by the command when it is in large icons view."), Editor(typeof(LargeImageIndexEditor), typeof(UITypeEditor))]
        public int LargeImageIndex
        {
            get
            {
                // Same runtime fallback for the large image slot.
                if (IsDesignTime == false && _largeImageIndex == -1 && _currentBoundCommand != null)
                    return _currentBoundCommand.LargeImageIndex;

                return _largeImageIndex;
            }
            set
            {
                if (_largeImageIndex != value)
                {
                    _largeImageIndex = value;
                    InvalidateCommand();
                }
            }
        }
        /// <summary>
        /// Determines whether the property should be serialized at design time.
        /// </summary>
        public bool ShouldSerializeLargeImageIndex()
        {
            return _largeImageIndex != -1;
        }
        /// <summary>
        /// Resets the property to its default value.
        /// </summary>
        public void ResetLargeImageIndex()
        {
            LargeImageIndex = -1;
        }

        /// <summary>
        /// Represents the HotImage property.
        /// </summary>
        [Description("Represents the image list index value of the image displayed by the command when the mouse is over it."), TypeConverter(typeof(ImageIndexConverter)), Editor(typeof(SmallImageIndexEditor), typeof(UITypeEditor)), LocalizableAttribute(true)]
        public int HotImageIndex
        {
            get
            {
                // Same runtime fallback for the hot image slot.
                if (IsDesignTime == false && _hotImageIndex == -1 && _currentBoundCommand != null)
                    return _currentBoundCommand.HotImageIndex;

                return _hotImageIndex;
            }
            set
            {
                if (_hotImageIndex != value)
                {
                    _hotImageIndex = value;
                    InvalidateCommand();
                }
            }
        }
        /// <summary>
        /// Determines whether the property should be serialized at design time.
        /// </summary>
        public bool ShouldSerializeHotImageIndex()
        {
            return _hotImageIndex != -1;
        }
        /// <summary>
        /// Resets the property to its default value.
        /// </summary>
        public void ResetHotImageIndex()
        {
            HotImageIndex = -1;
        }

        /// <summary>
        /// Represents the LargeIconsHotImageIndex property.
        /// </summary>
        [LocalizableAttribute(true), TypeConverter(typeof(ImageIndexConverter)), Description("Represents the image list index value of the image displayed by the command when it is in large icons view and the mouse is over it."), Editor(typeof(LargeImageIndexEditor), typeof(UITypeEditor))]
        public int LargeHotImageIndex
        {
            get
            {
                // Same runtime fallback for the large hot image slot.
                if (IsDesignTime == false && _largeHotImageIndex == -1 && _currentBoundCommand != null)
                    return _currentBoundCommand.LargeHotImageIndex;

                return _largeHotImageIndex;
            }
            set
            {
                if (_largeHotImageIndex != value)
                {
                    _largeHotImageIndex = value;
                    InvalidateCommand();
                }
            }
        }
        /// <summary>
        /// Determines whether the property should be serialized at design time.
        /// </summary>
        public bool ShouldSerializeLargeHotImageIndex()
        {
            return _largeHotImageIndex != -1;
        }
        /// <summary>
        /// Resets the property to its default value.
        /// </summary>
        public void ResetLargeHotImageIndex()
        {
            LargeHotImageIndex = -1;
        }

        /// <summary>
        /// Represents the DisabledImageIndex property.
        /// </summary>
        [TypeConverter(typeof(ImageIndexConverter)), Description("Represents the image list index value of the image displayed by the command when it is disabled."), LocalizableAttribute(true), Editor(typeof(SmallImageIndexEditor), typeof(UITypeEditor))]
        public int DisabledImageIndex
        {
            get
            {
                // Same runtime fallback for the disabled image slot.
                if (IsDesignTime == false && _disabledImageIndex == -1 && _currentBoundCommand != null)
                    return _currentBoundCommand.DisabledImageIndex;

                return _disabledImageIndex;
            }
            set
            {
                if (_disabledImageIndex != value)
                {
                    _disabledImageIndex = value;
                    InvalidateCommand();
                }
            }
        }
        /// <summary>
        /// Determines whether the property should be serialized at design time.
        /// </summary>
        public bool ShouldSerializeDisabledImageIndex()
        {
            return _disabledImageIndex != -1;
        }
        /// <summary>
        /// Resets the property to its default value.
        /// </summary>
        public void ResetDisabledImageIndex()
        {
            DisabledImageIndex = -1;
        }

        /// <summary>
        /// Represents the LargeIconsDisabledImageIndex property.
        /// </summary>
        [Editor(typeof(LargeImageIndexEditor), typeof(UITypeEditor)), LocalizableAttribute(true), Description("Represents the image list index value of the image displayed by the command when it is in large icons view and disabled."), TypeConverter(typeof(ImageIndexConverter))]
        public int LargeDisabledImageIndex
        {
            get
            {
                // Falls back through the base's RuntimeLargeDisabledImageIndex, which walks the
                // chain the same way but without the design-time check.
                if (IsDesignTime == false && _largeDisabledImageIndex == -1 && _currentBoundCommand != null)
                    return _currentBoundCommand.RuntimeLargeDisabledImageIndex;

                return _largeDisabledImageIndex;
            }
            set
            {
                if (_largeDisabledImageIndex != value)
                {
                    _largeDisabledImageIndex = value;
                    InvalidateCommand();
                }
            }
        }
        /// <summary>
        /// Determines whether the property should be serialized at design time.
        /// </summary>
        public bool ShouldSerializeLargeDisabledImageIndex()
        {
            return _largeDisabledImageIndex != -1;
        }
        /// <summary>
        /// Resets the property to its default value.
        /// </summary>
        public void ResetLargeDisabledImageIndex()
        {
            LargeDisabledImageIndex = -1;
        }

        /// <summary>
        /// Represents the SelectedImageIndex property.
        /// </summary>
        [Description("The image list index value of the image displayed by the UICommand when it is selected."), Editor(typeof(SmallImageIndexEditor), typeof(UITypeEditor)), TypeConverter(typeof(ImageIndexConverter)), LocalizableAttribute(true)]
        public int SelectedImageIndex
        {
            get
            {
                // Same runtime fallback for the selected image slot.
                if (IsDesignTime == false && _selectedImageIndex == -1 && _currentBoundCommand != null)
                    return _currentBoundCommand.SelectedImageIndex;

                return _selectedImageIndex;
            }
            set
            {
                if (_selectedImageIndex != value)
                {
                    _selectedImageIndex = value;
                    InvalidateCommand();
                }
            }
        }
        /// <summary>
        /// Determines whether the property should be serialized at design time.
        /// </summary>
        public bool ShouldSerializeSelectedImageIndex()
        {
            return _selectedImageIndex != -1;
        }
        /// <summary>
        /// Resets the property to its default value.
        /// </summary>
        public void ResetSelectedImageIndex()
        {
            SelectedImageIndex = -1;
        }

        /// <summary>
        /// Represents the LargeIconsSelectedImageIndex property.
        /// </summary>
        [Editor(typeof(LargeImageIndexEditor), typeof(UITypeEditor)), Description("The image list index value of the image displayed by the UICommand when it is in large icons view and the command is selected."), TypeConverter(typeof(ImageIndexConverter)), LocalizableAttribute(true)]
        public int LargeSelectedImageIndex
        {
            get
            {
                // Same runtime fallback for the large selected image slot.
                if (IsDesignTime == false && _largeSelectedImageIndex == -1 && _currentBoundCommand != null)
                    return _currentBoundCommand.LargeSelectedImageIndex;

                return _largeSelectedImageIndex;
            }
            set
            {
                if (_largeSelectedImageIndex != value)
                {
                    _largeSelectedImageIndex = value;
                    InvalidateCommand();
                }
            }
        }
        /// <summary>
        /// Determines whether the property should be serialized at design time.
        /// </summary>
        public bool ShouldSerializeLargeSelectedImageIndex()
        {
            return _largeSelectedImageIndex != -1;
        }
        /// <summary>
        /// Resets the property to its default value.
        /// </summary>
        public void ResetLargeSelectedImageIndex()
        {
            LargeSelectedImageIndex = -1;
        }

        /// <summary>
        /// Represents the number of days the command could pass without being clicked before it became infrequent.
        /// </summary>
        [LocalizableAttribute(true), Description("Represents the number of days the command could pass without being clicked before it became infrequent."), DefaultValue(-1)]
        public int DaysForInfrequency
        {
            get
            {
                // At runtime a bound command reads the base's value. At design time the local
                // field is shown, even when bound.
                if (IsDesignTime == false && _currentBoundCommand != null)
                    return _currentBoundCommand.DaysForInfrequency;

                return _daysForInfrequency;
            }
            set
            {
                // Compared against the effective value. When bound, the new value is written to
                // the base, so every copy sees it.
                if (DaysForInfrequency != value)
                {
                    if (_currentBoundCommand != null)
                    {
                        _currentBoundCommand.DaysForInfrequency = value;
                    }
                    else
                    {
                        _daysForInfrequency = value;
                    }
                }

            }
        }

        internal int RuntimeDaysForInfrequency
        {
            get
            {
                // Always resolved at the root base. An unbound -1 takes the manager's
                // DaysForInfrequency, or 0 without a manager, and IsInfrequent then skips the
                // elapsed-time test. Example: unset with the manager at 14 gives 14.
                if (BaseCommand != null)
                {
                    return BaseCommand.RuntimeDaysForInfrequency;
                }
                else if (_daysForInfrequency == -1)
                {
                    if (CommandManager != null)
                        return CommandManager.DaysForInfrequency;

                    return 0;
                }

                return _daysForInfrequency;
            }
        }

        /// <summary>
        /// Represents the ImageReplaceableColor property for this Command Instance.
        /// </summary>
        [Description("Represents the Color in the image that will be replaced for the selected color of the UIColorPicker control associated with the command"), LocalizableAttribute(true)]
        public Color ImageReplaceableColor
        {
            get
            {
                // The fallback reads the base's raw field, so it reaches only one level;
                // RuntimeImageReplaceableColor walks the whole chain.
                if (IsDesignTime == false && _imageReplaceableColor.IsEmpty && _currentBoundCommand != null)
                    return _currentBoundCommand._imageReplaceableColor;

                return _imageReplaceableColor;
            }
            set
            {
                if (_imageReplaceableColor != value)
                {
                    _imageReplaceableColor = value;
                    InvalidateCommand();
                }
            }
        }
        /// <summary>
        /// Determines whether the property should be serialized at design time.
        /// </summary>
        public bool ShouldSerializeImageReplaceableColor()
        {
            return !_imageReplaceableColor.IsEmpty;
        }
        /// <summary>
        /// Resets the property to its default value.
        /// </summary>
        public void ResetImageReplaceableColor()
        {
            ImageReplaceableColor = Color.Empty;
        }

        /// <summary>
        /// Represents the Image property.
        /// </summary>
        [Description("The image that is displayed on the UICommand."), Editor(typeof(ImageEditor), typeof(UITypeEditor)), LocalizableAttribute(true)]
        public Image Image
        {
            get
            {
                // At runtime a null image falls back to the base's Image; the designer sees the
                // local value.
                if (IsDesignTime == false && _image == null && _currentBoundCommand != null)
                    return _currentBoundCommand.Image;

                return _image;
            }
            set
            {
                if (_image != value)
                {
                    _image = value;
                    InvalidateCommand();
                }
            }
        }
        /// <summary>
        /// Determines whether the property should be serialized at design time.
        /// </summary>
        public bool ShouldSerializeImage()
        {
            return _image != null;
        }
        /// <summary>
        /// Resets the property to its default value.
        /// </summary>
        public void ResetImage()
        {
            Image = null;
        }

        /// <summary>
        /// Represents the Key property.
        /// </summary>
        [Description("Represents the key used to identify an object in a collection")]
        public string Key
        {
            get
            {
                // A bound command reports the base's key, except separators, which keep their own
                // _key. Deserialize relies on this when it binds layout separators to the shared
                // separator command.
                if ((_currentBoundCommand != null) && (this.CommandType != CommandType.Separator))
                    return _currentBoundCommand.Key;

                return _key;
            }
            set
            {
                // Compared against the resolved key. Assigning a different key to a bound
                // non-separator throws InvalidOperationException, and an empty key throws
                // ArgumentException.
                if (Key != value)
                {
                    if ((_currentBoundCommand != null) && (this.CommandType != CommandType.Separator))
                        throw new InvalidOperationException();

                    if (value.Length <= 0)
                        throw new ArgumentException(UIStrings.ArgumentCountException);

                    _key = value;
                }
            }
        }

        internal string RuntimeKey
        {
            get
            {
                // A non-empty local value wins; otherwise the base's RuntimeKey is used, and the
                // result is empty at the end of the chain.
                if (_serializedPopupSettingsKey.Length > 0)
                    return _serializedPopupSettingsKey;
                else if (_currentBoundCommand != null)
                    return _currentBoundCommand.RuntimeKey;

                return _serializedPopupSettingsKey;
            }
            set
            {
                _serializedPopupSettingsKey = value;
            }
        }

        /// <summary>
        /// Represents the StateStyles property. 
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Description("Represents the object that holds the format styles used to draw the command in its different states.")]
        public UIStateStyles StateStyles
        {
            get
            {
                // Created lazily, so merely reading the property makes ShouldSerializeStateStyles
                // true afterwards.
                if (_stateStyles == null)
                    _stateStyles = new UIStateStyles(this);

                return _stateStyles;
            }
        }
        /// <summary>
        /// Determines whether the property should be serialized at design time.
        /// </summary>
        public bool ShouldSerializeStateStyles()
        {
            return _stateStyles != null;
        }
        /// <summary>
        /// Resets the property to its default value.
        /// </summary>
        public void ResetStateStyles()
        {
            // Only an existing styles object is dropped and repainted; if none exists there is
            // nothing to reset.
            if (ShouldSerializeStateStyles())
            {
                _stateStyles = null;
                InvalidateCommand();
            }
        }

        /// <summary>
        /// Returns the StateStyles used 
        /// by the runtime control according 
        /// to its defaults.
        /// </summary>
        internal UIStateStyles RuntimeStateStyles
        {
            get
            {
                // A bound command starts from the base's styles, which creates them on the base if
                // needed, and merges in its own only when it has created any. An unbound command
                // uses its own.
                if (_currentBoundCommand != null)
                {
                    UIStateStyles newStyles = BaseCommand.StateStyles;

                    if (_stateStyles != null)
                        newStyles = newStyles.Merge(this.StateStyles);

                    return newStyles;
                }

                return this.StateStyles;
            }
        }

        /// <summary>
        /// Represents the PopupSettings property.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Description("Represents the format style properties used to draw the popup window that contains the child commands.")]
        public UIPopupSettings PopupSettings
        {
            get
            {
                // Created lazily, so merely reading the property makes
                // ShouldSerializePopupSettings true afterwards.
                if (_popupSettings == null)
                    _popupSettings = new UIPopupSettings(this);

                return _popupSettings;
            }
        }

        /// <summary>
        /// Determines whether the property should be serialized at design time.
        /// </summary>
        public bool ShouldSerializePopupSettings()
        {
            return _popupSettings != null;
        }

        /// <summary>
        /// Resets the property to its default value.
        /// </summary>
        public void ResetPopupSettings()
        {
            if (ShouldSerializePopupSettings())
            {
                _popupSettings = null;
                InvalidateCommand();
            }
        }

        /// <summary>
        /// Returns the PopupSettings used 
        /// by the runtime control according 
        /// to its defaults.
        /// </summary>
        internal UIPopupSettings RuntimePopupSettings
        {
            get
            {
                // Same pattern as RuntimeStateStyles. Combine also takes this command's
                // StateStyles, which creates them if they do not exist yet.
                if (_currentBoundCommand != null)
                {
                    UIPopupSettings newStyles = BaseCommand.PopupSettings;

                    if (_popupSettings != null)
                        newStyles = newStyles.Combine(this.PopupSettings, this.StateStyles);

                    return newStyles;
                }
              
                return this.PopupSettings;
            }
        }

        internal void SetCommands(UICommandCollection value)
        {
            // The old collection is emptied before it is replaced.
            if (_childCommands != null)
                _childCommands.ClearInternal();
                
            _childCommands = value;
        }

        /// <summary>
        /// Represents the Commands property.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Browsable(false)]
        public UICommandCollection Commands
        {
            get
            {
                // Bound commands share the base's child collection, so a child added through a
                // copy appears under the base and under every other copy.
                if (_currentBoundCommand != null)
                    return _currentBoundCommand.Commands;
                if (_childCommands == null)
                    _childCommands = new UICommandCollection(this);

                return _childCommands;
            }
        }
        /// <summary>
        /// Determines whether the property should be serialized at design time.
        /// </summary>
        public bool ShouldSerializeCommands()
        {
            // Children are serialized only on unbound commands, so a designer writes them once, on
            // the base.
            return _currentBoundCommand == null;
        }

        /// <summary>
        /// Represents the SourceShortcut property.
        /// </summary>
        internal object SourceShortcut
        {
            get
            {
                return _sourceShortcut;
            }
            set
            {
                // Write-once: later assignments are ignored until RestoreSourcedShortcut clears
                // the stored value.
                if (_sourceShortcut != null)
                    return;

                _sourceShortcut = value;
            }
        }
        /// <summary>
        /// Represents the Shortcut property.
        /// </summary>
        [Description("Represents the shortcut key associated with the command."), LocalizableAttribute(true)]
        public Shortcut Shortcut
        {
            get
            {
                // At runtime the base's shortcut is used only when none was ever set locally; None
                // set locally still overrides.
                if (IsDesignTime == false && _hasShortcut == false && _currentBoundCommand != null)
                    return _currentBoundCommand.Shortcut;

                return _shortcut;
            }
            set
            {
                // Rejects integers that are not named Shortcut members.
                if (Enum.IsDefined(typeof(Shortcut), value) == false)
                    throw new InvalidEnumArgumentException();

                if (_shortcut != value)
                {
                    // The flag is set only when the value changes, so assigning the current
                    // shortcut does not mark it as local.
                    _hasShortcut = true;
                    _shortcut = value;
                    InvalidateCommand();
                }
            }
        }
        /// <summary>
        /// Determines whether the property should be serialized at design time.
        /// </summary>
        public bool ShouldSerializeShortcut()
        {
            return _hasShortcut;
        }
        /// <summary>
        /// Resets the property to its default value.
        /// </summary>
        public void ResetShortcut()
        {
            // Order matters: the setter marks the shortcut as set, so the flag is cleared
            // afterwards to restore inheritance from the base.
            Shortcut = Shortcut.None;
            _hasShortcut = false;
        }

        /// <summary>
        /// Represents the HasMnemonic property.
        /// </summary>
        internal bool HasMnemonic
        {
            get
            {
                // A false local flag asks the base. A command without an ampersand therefore
                // reports the base's mnemonic state.
                if (_hasMnemonic == false && _currentBoundCommand != null)
                    return _currentBoundCommand.HasMnemonic;

                return _hasMnemonic;
            }
            set
            {
                _hasMnemonic = value;
            }
        }

        /// <summary>
        /// Indicates a mnemonic character for the command.
        /// </summary>
        [Browsable(false)]
        public char Mnemonic
        {
            get
            {
                // '0' is the "no mnemonic" marker; the base's mnemonic is used while it holds that
                // value.
                if ((_mnemonic == '0') && (_currentBoundCommand != null))
                    return _currentBoundCommand.Mnemonic;

                return _mnemonic;
            }
        }

        internal bool IsSeparator
        {
            get
            {
                // Reads the resolved type, so a copy bound to the separator command counts as a
                // separator.
                return (this.CommandType == CommandType.Separator);
            }
        }

        /// <summary>
        /// Represents the Visible property.
        /// </summary>
        [Description("Indicates whether the command is visible or hidded."), LocalizableAttribute(false)]
        public InheritableBoolean Visible
        {
            get
            {
                // At runtime Default becomes the base's Visible, or True when unbound.
                if (IsDesignTime == false && _visible == InheritableBoolean.Default)
                    return _currentBoundCommand != null ? _currentBoundCommand.Visible : InheritableBoolean.True;

                return _visible;
            }
            set
            {
                if (_visible != value)
                {
                    _visible = value;
                    InvalidateCommand();
                }
            }
        }

        /// <summary>
        /// Represents the Visible property.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool IsVisible
        {
            get
            {
                // Default inherits from the base; an unbound Default counts as visible. Only an
                // explicit or inherited False hides the command.
                if (_visible == InheritableBoolean.Default && _currentBoundCommand != null)
                    return _currentBoundCommand.IsVisible;
                else if (_visible == InheritableBoolean.False)
                    return false;

                return true;
            }
            set
            {
                if (IsVisible != value)
                {
                    if (value == true)
                        Visible = InheritableBoolean.True;
                    else
                        Visible = InheritableBoolean.False;
                }
            }
        }

        /// <summary>
        /// Represents the ControlValue property for this Command Instance.
        /// </summary>
        [Browsable(false), DefaultValue(null), LocalizableAttribute(true)]
        public object ControlValue
        {
            get
            {
                // Reads the value from this instance's control according to the type, which may
                // create the control. Other types, or a missing control, give null.
                switch (this.CommandType)
                {
                    case CommandType.FontPickerCommand:
                        UIFontPicker fontPicker = this.GetUIFontPicker();

                        if (fontPicker != null)
                            return fontPicker.SelectedValue;

                        break;

                    case CommandType.ComboBoxCommand:
                        UIComboBox comboBox = this.GetUIComboBox();

                        if (comboBox != null)
                            return comboBox.SelectedValue;

                        break;

                    case CommandType.TextBoxCommand:
                        TextBox txt = this.GetTextBox();

                        if (txt != null)
                            return txt.Text;
                        break;

                    case CommandType.ColorPickerCommand:
                        UIColorPicker colorPickerControl = this.GetUIColorPicker();

                        if (colorPickerControl != null)
                            return colorPickerControl.SelectedColor;

                        break;
                }

                return null;
            }
            set
            {
                // Writes only to this instance's control. If that control raises its change event,
                // the sync handler on the owning command copies the value to every other
                // registered control.
                this.SetControlValue(Control, value);
            }
        }

        private void SetControlValue(Control control, object value)
        {
            // Without a control there is nowhere to store the value, so it is dropped.
            if (control == null)
                return;

            if (control is UIFontPicker)
            {
                UIFontPicker fontPicker = (UIFontPicker)control;

                if (fontPicker != null)
                    fontPicker.SelectedValue = value;
            }
            else if (control is UIComboBox)
            {
                UIComboBox comboBox = (UIComboBox)control;

                if (comboBox != null)
                    comboBox.SelectedValue = value;
            }
            else if (control is TextBox)
            {
                string val;

                // A text box accepts only a string or null; any other value throws
                // ArgumentException before the box is touched.
                if (value is string || value == null)
                    val = (string)value;
                else
                    throw new ArgumentException(UIStrings.ControlValueForTheCommandMustBeAStringObject);
                
                TextBox txt = (TextBox)control;

                if (txt != null)
                    txt.Text = val;
            }
            else if (control is UIColorPicker)
            {
                Color val;

                // A color picker accepts a Color, and null clears it to Color.Empty; any other
                // value throws ArgumentException.
                if (value is Color)
                    val = (Color)value;
                else if (value == null)
                    val = Color.Empty;
                else
                    throw new ArgumentException(UIStrings.ControlValueForTheCommandMustBeAColorObject);

                UIColorPicker colorPickerControl = (UIColorPicker)control;

                if (colorPickerControl != null)
                    colorPickerControl.SelectedColor = val;
            }
        }

        /// <summary>
        /// This is the internal Visible property 
        /// used by the commandbar to determine
        /// when the property is realy visible.
        /// </summary>
        internal bool RuntimeVisible
        {
            get
            {
                // A temporal command is hidden first, regardless of Visible. Otherwise Default
                // walks the chain, an unbound Default counts as visible, and only False hides it.
                if (IsTemporal)
                    return false;
                else if (_visible == InheritableBoolean.Default)
                {
                    if (_currentBoundCommand != null)
                        return _currentBoundCommand.RuntimeVisible;
                }
                else if (_visible == InheritableBoolean.False)
                    return false;

                return true;
            }
            set
            {
                // The setter always writes an explicit True or False, so using it ends inheritance
                // from the base.
                if (value)
                    Visible = InheritableBoolean.True;
                else
                    Visible = InheritableBoolean.False;
            }
        }

        /// <summary>
        /// Determines whether the property should be serialized at design time.
        /// </summary>
        public bool ShouldSerializeVisible()
        {
            return _visible != InheritableBoolean.Default;
        }
        /// <summary>
        /// Resets the property to its default value.
        /// </summary>
        public void ResetVisible()
        {
            Visible = InheritableBoolean.Default;
        }

        /// <summary>
        /// Represents the Tag property.
        /// </summary>
        [Editor(typeof(ObjectTypeEditor), typeof(UITypeEditor))]
        public object Tag
        {
            get
            {
                // A null local tag reads the base's Tag, so assigning null restores inheritance
                // rather than clearing the value.
                if (_tag == null && _currentBoundCommand != null)
                    return _currentBoundCommand.Tag;

                return _tag;
            }
            set
            {
                _tag = value;
            }
        }
        /// <summary>
        /// Determines whether the property should be serialized at design time.
        /// </summary>
        public bool ShouldSerializeTag()
        {
            return _tag != null;
        }
        /// <summary>
        /// Resets the property to its default value.
        /// </summary>
        public void ResetTag()
        {
            Tag = null;
        }

        /// <summary>
        /// A string that contains data to associate with the command.
        /// </summary>
        [Description("A string that contains data to associate with the command.")]
        public string TagString
        {
            get
            {
                // Same null-means-inherit rule as Tag; ResetTagString clears the field without
                // touching the base.
                if ((_tagString == null) && (_currentBoundCommand != null))
                    return _currentBoundCommand.TagString;

                return _tagString;
            }
            set
            {
                _tagString = value;
            }
        }
        /// <summary>
        /// Determines whether the property should be serialized at design time.
        /// </summary>
        public bool ShouldSerializeTagString()
        {
            return _tagString != null;
        }
        /// <summary>
        /// Resets the property to its default value.
        /// </summary>
        public void ResetTagString()
        {
            _tagString = null;
        }

        /// <summary>
        /// Represents the Cursor property.
        /// </summary>
        [LocalizableAttribute(true), Description("Represents the cursor that is displayed when the mouse pointer is over the command.")]
        public Cursor Cursor
        {
            get
            {
                // At runtime a null cursor falls back to the base's Cursor; the designer sees the
                // local value.
                if (IsDesignTime == false && _cursor == null && _currentBoundCommand != null)
                    return BaseCommand.Cursor;

                return _cursor;
            }
            set
            {
                if (_cursor != value)
                {
                    _cursor = value;
                }
            }
        }
        /// <summary>
        /// Determines whether the property should be serialized at design time.
        /// </summary>
        public bool ShouldSerializeCursor()
        {
            return _cursor != null;
        }
        /// <summary>
        /// Resets the property to its default value.
        /// </summary>
        public void ResetCursor()
        {
            Cursor = null;
        }

        /// <summary>
        /// Determines whether the MDI Child Window List is appended to this item
        /// </summary>
        [LocalizableAttribute(false), Description("Determines whether the MDI Child Window List is appended to this item")]
        public InheritableBoolean MdiList
        {
            get
            {
                // At runtime Default becomes the base's MdiList, or False when unbound.
                if (IsDesignTime == false && _isMdiList == InheritableBoolean.Default)
                    return BaseCommand != null ? BaseCommand.MdiList : InheritableBoolean.False;

                return _isMdiList;
            }
            set
            {
                if (_isMdiList != value)
                {
                    _isMdiList = value;
                    InvalidateCommand();
                }
            }
        }
        /// <summary>
        /// Determines whether the property should be serialized at design time.
        /// </summary>
        public bool ShouldSerializeMdiList()
        {
            return _isMdiList != InheritableBoolean.Default;
        }
        /// <summary>
        /// Resets the property to its default value.
        /// </summary>
        public void ResetMdiList()
        {
            MdiList = InheritableBoolean.Default;
        }

        /// <summary>
        /// Represents the ControlWidth property.
        /// </summary>
        [Description("Represents the width of the control associated with this command.")]
        public int ControlWidth
        {
            get
            {
                // Example: unset and unbound gives 100; unset and bound to a base set to 150 gives
                // 150; set locally to 80 gives 80.
                if (_controlWidth < 0)
                    return BaseCommand != null ? _currentBoundCommand.ControlWidth : 100;

                return _controlWidth;
            }
            set
            {
                if (_controlWidth != value)
                {
                    _controlWidth = value;
                    // A resolved control is resized immediately; for built-in types this read can
                    // create the control.
                    if (HasControl || this.CommandType == CommandType.ControlPopup)
                        if (Control != null)
                        {
                            Control.Width = ControlWidth;
                        }
                    InvalidateCommand();
                }
            }
        }
        /// <summary>
        /// Determines whether the property should be serialized at design time.
        /// </summary>
        public bool ShouldSerializeControlWidth()
        {
            return _controlWidth != -1;
        }
        /// <summary>
        /// Resets the property to its default value.
        /// </summary>
        public void ResetControlWidth()
        {
            ControlWidth = -1;
        }

        /// <summary>
        /// Indicates whether the command is the default command in a menu.
        /// </summary>
        [Description("Indicates whether the command is the default command in a menu."), LocalizableAttribute(false)]
        public InheritableBoolean DefaultItem
        {
            get
            {
                // At runtime Default becomes the base's DefaultItem, or False when unbound.
                if (IsDesignTime == false && _defaultItem == InheritableBoolean.Default)
                    return BaseCommand != null ? BaseCommand.DefaultItem : InheritableBoolean.False;

                return _defaultItem;
            }
            set
            {
                if (_defaultItem != value)
                {
                    _defaultItem = value;
                    InvalidateCommand();
                }
            }
        }
        /// <summary>
        /// Determines whether the property should be serialized at design time.
        /// </summary>
        public bool ShouldSerializeDefaultItem()
        {
            return _defaultItem != InheritableBoolean.Default;
        }
        /// <summary>
        /// Resets the property to its default value.
        /// </summary>
        public void ResetDefaultItem()
        {
            DefaultItem = InheritableBoolean.Default;
        }

        /// <summary>
        /// Represents the ShowTextInContainers property.
        /// </summary>
        internal bool RuntimeShowTextInContainers
        {
            get
            {
                // Default walks the chain and gives false at its end; True and False are taken as
                // given.
                if (_showTextInContainers == InheritableBoolean.Default)
                    return _currentBoundCommand != null && _currentBoundCommand.RuntimeShowTextInContainers;
                else if (_showTextInContainers == InheritableBoolean.False)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Specifies wheter the text and the image of the command should be displayed on the toolbar when the command has a Control assigned
        /// </summary>
        [Description("Specifies wheter the text and the image of the command should be displayed on the toolbar when the command has a Control assigned"), LocalizableAttribute(false)]
        public InheritableBoolean ShowTextInContainers
        {
            get
            {
                // At runtime Default becomes the base's value, or False when unbound.
                if (IsDesignTime == false && _showTextInContainers == InheritableBoolean.Default)
                    return BaseCommand != null ? BaseCommand.ShowTextInContainers : InheritableBoolean.False;

                return _showTextInContainers;
            }
            set
            {
                if (_showTextInContainers != value)
                {
                    _showTextInContainers = value;
                    InvalidateCommand();
                }
            }
        }
        /// <summary>
        /// Determines whether the property should be serialized at design time.
        /// </summary>
        public bool ShouldSerializeShowTextInContainers()
        {
            return _showTextInContainers != InheritableBoolean.Default;
        }
        /// <summary>
        /// Resets the property to its default value.
        /// </summary>
        public void ResetShowTextInContainers()
        {
            ShowTextInContainers = InheritableBoolean.Default;
        }

        /// <summary>
        /// Indicates whether the UICommand is enabled.
        /// </summary>
        [Description("Indicates whether the UICommand is enabled."), LocalizableAttribute(false)]
        public InheritableBoolean Enabled
        {
            get
            {
                // At runtime Default becomes the base's Enabled, or True when unbound.
                if (IsDesignTime == false && _enabled == InheritableBoolean.Default)
                    return BaseCommand != null ? BaseCommand.Enabled : InheritableBoolean.True;

                return _enabled;
            }
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    InvalidateCommand();
                }
            }
        }

        /// <summary>
        /// Determines whether the Command is Enabled
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public bool IsEnabled
        {
            get
            {
                // Default inherits from the base; an unbound Default counts as enabled. Only an
                // explicit or inherited False disables the command.
                if (_enabled == InheritableBoolean.Default)
                {
                    if (_currentBoundCommand != null)
                        return _currentBoundCommand.IsEnabled;
                }
                else if (_enabled == InheritableBoolean.False)
                    return false;

                return true;
            }
            set
            {
                if (value != IsEnabled)
                {
                    if (value == true)
                        Enabled = InheritableBoolean.True;
                    else
                        Enabled = InheritableBoolean.False;
                }
            }
        }

        /// <summary>
        /// Determines whether the property should be serialized at design time.
        /// </summary>
        public bool ShouldSerializeEnabled()
        {
            return _enabled != InheritableBoolean.Default;
        }
        /// <summary>
        /// Resets the property to its default value.
        /// </summary>
        public void ResetEnabled()
        {
            Enabled = InheritableBoolean.Default;
        }

        /// <summary>
        /// Determines whether the MDIList property is True.
        /// </summary>
        internal bool RuntimeMdiList
        {
            get
            {
                // Default walks the chain and gives false at its end; only True enables the MDI
                // list.
                if (_isMdiList == InheritableBoolean.Default)
                {
                    if (_currentBoundCommand != null)
                        return _currentBoundCommand.RuntimeMdiList;
                }
                else if (_isMdiList == InheritableBoolean.True)
                    return true;

                return false;
            }
            set
            {
                if (value)
                    MdiList = InheritableBoolean.True;
                else
                    MdiList = InheritableBoolean.False;
            }
        }

        /// <summary>
        /// Represents the ToolTipText property.
        /// </summary>
        [LocalizableAttribute(true), Description("The text that is shown when the mouse hovers over this command")]
        public string ToolTipText
        {
            get
            {
                // At runtime empty text falls back to the base's ToolTipText; the designer sees
                // the local text.
                if (IsDesignTime == false && _tooltipText.Length <= 0 && _currentBoundCommand != null)
                    return _currentBoundCommand.ToolTipText;

                return _tooltipText;
            }
            set
            {
                _tooltipText = value;
            }
        }
        /// <summary>
        /// Determines whether the property should be serialized at design time.
        /// </summary>
        public bool ShouldSerializeToolTipText()
        {
            return _tooltipText.Length > 0;
        }
        /// <summary>
        /// Resets the property to its default value.
        /// </summary>
        public void ResetToolTipText()
        {
            ToolTipText = "";
        }

        #region Frequency Mode

        /// <summary>
        /// Represents the FrequencyMode property for this Command Instance.
        /// </summary>
        [DefaultValue(FrequencyMode.Frequent), LocalizableAttribute(false), Description("Specifies whether a command is displayed as frequent or infrequent and how its click frequency is treated.")]
        public FrequencyMode FrequencyMode
        {
            get
            {
                // Frequency is shared through the base: a bound copy reads and writes the base's
                // mode. The base's invalidation then reaches copies through the CommandInvalidated
                // relay.
                if (_currentBoundCommand != null)
                    return _currentBoundCommand.FrequencyMode;
                else
                    return _frequencyMode;
            }
            set
            {
                if (_currentBoundCommand != null)
                    _currentBoundCommand.FrequencyMode = value;
                else
                {
                    _frequencyMode = value;

                    InvalidateCommand();
                }
            }
        }

        /// <summary>
        /// Determines whether the command is perceived as infrequent at runtime.
        /// </summary>
        internal bool IsInfrequent
        {
            get
            {
                // Frequent commands are never infrequent, and AlwaysInfrequent ones always are.
                // Other modes depend on click times.
                if (FrequencyMode == FrequencyMode.Frequent)
                    return false;

                if (FrequencyMode == FrequencyMode.AlwaysInfrequent)
                {
                    return true;
                }

                // No click recorded for the group. A command with its own click time then counts
                // as frequent; otherwise only Infrequent mode gives true.
                if (LastClickTime == DateTime.MinValue)
                {
                    if (LastClickTimeForCommand != DateTime.MinValue)
                    {
                        return false;
                    }

                    if (FrequencyMode == FrequencyMode.Infrequent)
                        return true;

                    return false;
                }

                int infrequentDays = RuntimeDaysForInfrequency;

                // A limit of 0 skips the elapsed-time test; only Infrequent mode gives true.
                if (infrequentDays == 0)
                {
                    if (FrequencyMode == FrequencyMode.Infrequent)
                        return true;

                    return false;
                }

                double clickedDaysAgo = 0.0;

                // The command was never clicked itself, so time since the group's last click
                // decides. Example with a 3-day limit: group clicked 5 days ago gives true; 2 days
                // ago gives true only in Infrequent mode.
                if (LastClickTimeForCommand == DateTime.MinValue)
                {
                    clickedDaysAgo = DateTime.Now.Subtract(LastClickTime).TotalDays;

                    if (clickedDaysAgo > infrequentDays)
                    {
                        return true;
                    }
                    else
                    {
                        if (FrequencyMode == FrequencyMode.Infrequent)
                            return true;

                        return false;
                    }
                }
                else
                {
                    // An own click time later than now counts as frequent.
                    if (LastClickTimeForCommand > DateTime.Now)
                    {
                        return false;
                    }
                    else
                    {
                        // Measures how long before the group's latest click this command was last
                        // clicked. Example with a 3-day limit: group click on day 10 and own click
                        // on day 5 give 5 days, so true; own click on day 8 gives 2, so false.
                        clickedDaysAgo = LastClickTime.Subtract(LastClickTimeForCommand).TotalDays;

                        if (clickedDaysAgo > infrequentDays)
                        {
                            return true;
                        }

                        return false;
                    }
                }
            }
        }

        #endregion

        #endregion

        #region UICommandManager Member

        /// <summary>
        /// Represents the UICommandManager that owns this command.
        /// </summary>
        [Browsable(false)]
        public UICommandManager CommandManager
        {
            get
            {
                // A bound command reports its base's manager; CmdManager is used only when
                // unbound.
                if (_currentBoundCommand != null)
                    return _currentBoundCommand.CommandManager;
                else
                    return CmdManager;
            }
        }

        /// <summary>
        /// Raises CommandInvalidated, which bars listen to for repainting and which bound copies
        /// relay to their own listeners.
        /// </summary>
        internal void InvalidateCommand()
        {
            this.OnInvalidateCommand(EventArgs.Empty);
        }

        /// <summary>
        /// The relay handlers re-raise the base's events on this instance, so anything listening to
        /// a bound copy also sees changes to the base and events from its shared children.
        /// </summary>
        private void _currentBoundCommand_CommandInvalidated(object sender, EventArgs e)
        {
            OnInvalidateCommand(EventArgs.Empty);
        }

        private void _currentBoundCommand_CommandExpanded(object sender, CommandEventArgs e)
        {
            OnCommandExpanded(e);
        }

        private void _currentBoundCommand_CommandCollapsed(object sender, CommandEventArgs e)
        {
            OnCommandCollapsed(e);
        }

        private void _currentBoundCommand_CommandClicked(object sender, CommandEventArgs e)
        {
            OnCommandClicked(e);
        }

        private void _currentBoundCommand_ControlValueChanged(object sender, CommandEventArgs e)
        {
            // Unlike the other relays, new arguments naming this command are built, so listeners
            // of a copy see the copy as the command whose value changed.
            CommandEventArgs ce = new CommandEventArgs(this);
            OnControlValueChanged(ce);
        }

        private void _currentBoundCommand_CommandControlValueChanged(object sender, CommandEventArgs e)
        {
            OnCommandControlValueChanged(e);
        }

        private void _currentBoundCommand_CommandHover(object sender, CommandEventArgs e)
        {
            OnCommandHover(e);
        }

        private void _currentBoundCommand_CommandMouseLeave(object sender, CommandEventArgs e)
        {
            OnCommandMouseLeave(e);
        }

        private void _currentBoundCommand_CommandPopUp(object sender, CommandEventArgs e)
        {
            OnCommandPopUp(e);
        }

        private void _currentBoundCommand_CommandCloseUp(object sender, CommandEventArgs e)
        {
            OnCommandCloseUp(e);
        }

        private void _currentBoundCommand_CommandDisposing(object sender, CommandEventArgs e)
        {
            // The base is being disposed, so this copy disposes as well. Commands with
            // HasParentLinkToNextItem return early from Dispose and survive.
            Dispose();
        }

        private void _currentBoundCommand_CommandRemoved(object sender, CommandCollectionEventArgs e)
        {
            OnCommandRemoved(e);
        }

        private void _currentBoundCommand_CommandAdded(object sender, CommandCollectionEventArgs e)
        {
            OnCommandAdded(e);
        }

        /// <summary>
        /// Invoked before displaying the command MDI list child commands.
        /// </summary>
        internal void OnMdiListPopingUp()
        {
            // The base's Popup is raised first with the base as the command, then this instance's
            // own Popup; close up uses the same order.
            CommandEventArgs e = new CommandEventArgs(this);

            if (_currentBoundCommand != null)
            {
                CommandEventArgs be = new CommandEventArgs(BaseCommand);

                _currentBoundCommand.OnPopup(be);
            }

            OnPopup(e);
        }

        /// <summary>
        /// Invoked after an MDI List command has disappeared.
        /// </summary>
        internal void OnMdiListClosedUp()
        {
            CommandEventArgs e = new CommandEventArgs(this);

            if (_currentBoundCommand != null)
            {
                CommandEventArgs be = new CommandEventArgs(BaseCommand);

                _currentBoundCommand.OnCloseUp(be);
            }

            OnCloseUp(e);
        }

        /// <summary>
        /// Loads the MDI child list for any of the UICommand objects.
        /// </summary>
        internal UICommand[] GetMdiListChildren()
        {
            //Dont do nothing if is not an MdiList
            if (this.CommandType == CommandType.MdiList)
            {
                // Builds fresh commands on each call from the container form's MDI children.
                // Returns null when the command is not an MDI list or the form has no MDI
                // children.
                Form parentForm = CommandManager.GetContainerForm();
                if (parentForm != null && parentForm.MdiChildren.Length > 0)
                {
                    UICommand[] mdiChildCommands;

                    int mdiChildCommandIndex = 0;

                    UICommand tmpChild;

                    if (Commands.Count > 0)
                    {
                        // Example: two existing child commands and three MDI children give an
                        // array of four, with a separator at index 0. The checked arithmetic
                        // throws OverflowException instead of wrapping.
                        mdiChildCommands = new UICommand[checked(parentForm.MdiChildren.Length + 1)];

                        tmpChild = new UICommand();
                        tmpChild.CommandType = CommandType.Separator;
                        mdiChildCommands.SetValue(tmpChild, mdiChildCommandIndex);

                        ++mdiChildCommandIndex;
                    }
                    else
                    {
                        mdiChildCommands = new UICommand[checked(parentForm.MdiChildren.Length)];
                    }

                    int mdiChildCommandCounter = 1;
                    UICommand mdiChildCommand;
                    foreach (Form mdiChild in parentForm.MdiChildren)
                    {
                        mdiChildCommand = new UICommand();
                        // Entries are numbered from 1 and followed by the form's caption, for
                        // example "1 Report". The active child is shown checked.
                        mdiChildCommand.Text = mdiChildCommandCounter + " " + mdiChild.Text;

                        if (parentForm.ActiveMdiChild == mdiChild)
                        {
                            mdiChildCommand.Checked = InheritableBoolean.True;
                        }

                        // The form itself is kept in Tag, so a click on the entry can find the
                        // window to activate.
                        mdiChildCommand.Tag = mdiChild;

                        mdiChildCommands.SetValue(mdiChildCommand, mdiChildCommandIndex);

                        ++mdiChildCommandIndex;
                        ++mdiChildCommandCounter;
                    }

                    return mdiChildCommands;
                }
            }

            return null;
        }

        /// <summary>
        /// Restores the default values of the usage data of the command.
        /// </summary>
        public void ResetUsageData()
        {
            // When bound, both values are cleared on the base, which resets usage data for every
            // copy.
            LastClickTime = DateTime.MinValue;
            LastClickTimeForCommand = DateTime.MinValue;
        }

        /// <summary>
        /// Determines the last click time of the commands in the same collection.
        /// </summary>
        private DateTime LastClickTime
        {
            // The group's last click time lives on the base when bound, so every copy reads and
            // writes one shared value.
            get
            {
                if (_currentBoundCommand != null)
                    return _currentBoundCommand._lastClickTime;
                else
                    return _lastClickTime;
            }
            set
            {
                if (_currentBoundCommand != null)
                {
                    _currentBoundCommand._lastClickTime = value;
                    return;
                }

                _lastClickTime = value;
            }
        }

        /// <summary>
        /// Determines the last click time for the current command.
        /// </summary>
        private DateTime LastClickTimeForCommand
        {
            // Same sharing as LastClickTime: a bound copy's own click time is stored on its base.
            get
            {
                if (_currentBoundCommand != null)
                    return _currentBoundCommand._lastClickTimeForCommand;
                else
                    return _lastClickTimeForCommand;
            }
            set
            {
                if (_currentBoundCommand != null)
                {
                    _currentBoundCommand._lastClickTimeForCommand = value;
                    return;
                }
                
                _lastClickTimeForCommand = value;
            }
        }

        /// <summary>
        /// Performs a click on the UICommand.
        /// </summary>
        public void InvokeOnClick()
        {
            // isClickInvoked stays true while OnClick runs, including every Click handler it
            // raises.
            isClickInvoked = true;

            this.OnClick();

            isClickInvoked = false;
        }

        internal void OnClick()
        {
            CommandEventArgs e = new CommandEventArgs(this);

            // A toggle button flips its effective check state. When bound, the base's Checked
            // changes, so copies at Default follow it, and this copy's own value is updated only
            // if it already overrides.
            if (this.CommandType == CommandType.ToggleButton)
            {
                if (IsChecked)
                {
                    if (_currentBoundCommand != null)
                    {
                        _currentBoundCommand.Checked = InheritableBoolean.False;
                        if (_checked != InheritableBoolean.Default)
                            Checked = InheritableBoolean.False;
                    }
                    else
                        Checked = InheritableBoolean.False;
                }
                else
                {
                    if (_currentBoundCommand != null)
                    {
                        _currentBoundCommand.Checked = InheritableBoolean.True;
                        if (_checked != InheritableBoolean.Default)
                            Checked = InheritableBoolean.True;
                    }
                    else
                        Checked = InheritableBoolean.True;
                }
            }

            // The click time is recorded, on the base when bound, before handlers run, so they
            // already see it.
            LastClickTimeForCommand = DateTime.Now;

            // This instance's Click is raised first, then the base's Click with the base as the
            // command. Hover, leave and popup raise the base first.
            OnClick(e);

            if (_currentBoundCommand != null)
            {
                CommandEventArgs be = new CommandEventArgs(BaseCommand);

                _currentBoundCommand.OnClick(be);
            }
        }

        internal void OnHover()
        {
            // The base's MouseHover is raised before this instance's own.
            CommandEventArgs e = new CommandEventArgs(this);

            if (_currentBoundCommand != null)
            {
                CommandEventArgs be = new CommandEventArgs(BaseCommand);

                _currentBoundCommand.OnMouseHover(be);
            }

            OnMouseHover(e);
        }

        internal void OnMouseLeave()
        {
            CommandEventArgs e = new CommandEventArgs(this);

            if (_currentBoundCommand != null)
            {
                CommandEventArgs be = new CommandEventArgs(BaseCommand);

                _currentBoundCommand.OnMouseLeave(be);
            }

            OnMouseLeave(e);
        }

        internal ICommandOwner ContainerCommand
        {
            get { return _owner; }
            set { _owner = value; }
        }
        
        void ICommandOwner.OnInvalidateCommand()
        {
            this.OnInvalidateCommand(EventArgs.Empty);
        }

        ImageList ICommandOwner.GetImageList(bool smallIcons, UICommand cmd)
        {
            // Passes this command to the owner rather than the cmd argument, so the owner resolves
            // images for the parent that holds the requesting child.
            if (_owner != null)
                return _owner.GetImageList(smallIcons, this);
            else
                return null;
        }

        UICommandManager ICommandOwner.GetCommandManager()
        {
            return this.CommandManager;
        }

        void ICommandOwner.OnCommandExpanded(CommandEventArgs e)
        {
            this.OnCommandExpanded(e);
        }

        void ICommandOwner.OnCommandCollapsed(CommandEventArgs e)
        {
            this.OnCommandCollapsed(e);
        }

        void ICommandOwner.OnCommandAdded(CommandCollectionEventArgs e)
        {
            this.OnCommandAdded(e);
        }

        void ICommandOwner.OnCommandRemoved(CommandCollectionEventArgs e)
        {
            this.OnCommandRemoved(e);
        }
        
        void ICommandOwner.OnCommandControlValueChanged(CommandEventArgs e)
        {
            this.OnCommandControlValueChanged(e);
        }
        
        void ICommandOwner.OnCommandClicked(CommandEventArgs e)
        {
            // Copies the clicked child's own click time into this command, so a parent counts as
            // used whenever one of its children is clicked.
            this.LastClickTimeForCommand = e.Command.LastClickTimeForCommand;
            this.OnCommandClicked(e);
        }

        void ICommandOwner.OnCommandHover(CommandEventArgs e)
        {
            this.OnCommandHover(e);
        }

        void ICommandOwner.OnCommandMouseLeave(CommandEventArgs e)
        {
            this.OnCommandMouseLeave(e);
        }

        void ICommandOwner.OnCommandPopUp(CommandEventArgs e)
        {
            this.OnCommandPopUp(e);
        }

        void ICommandOwner.OnCommandCloseUp(CommandEventArgs e)
        {
            this.OnCommandCloseUp(e);
        }

        bool ICommandOwner.IsInitializing
        {
            // True only while the manager is initializing; false without a manager.
            get { return this.CommandManager != null && ((ICommandOwner)this.CommandManager).IsInitializing; }
        }

        ISite ICommandOwner.OwnerSite
        {
            get
            {
                // Uses this command's own site, else the manager's; null when neither has one.
                if (Site != null)
                    return Site;

                if (CommandManager != null)
                    return CommandManager.Site;

                return Site;
            }
        }

        void IFormatStyleOwner.PropertyChange()
        {
            // A change to a format style repaints the command through the usual invalidation.
            InvalidateCommand();
        }

        Control IFormatStyleOwner.Owner
        {
            get { return null; }
        }

        #endregion

        #region Event Declarations

        /// <summary>
        /// Events are stored in Component's EventHandlerList keyed by static objects, so an
        /// instance pays for an event only once a handler is added.
        /// </summary>
        private static readonly object EventMouseHover = new object();
        /// <summary>
        /// Occurs when the mouse pointer hovers over the command.
        /// </summary>
        [Description("Occurs when the mouse pointer hovers over the command.")]
        public event CommandEventHandler MouseHover
        {
            add { base.Events.AddHandler(EventMouseHover, value); }
            remove { base.Events.RemoveHandler(EventMouseHover, value); }
        }
        /// <summary>
        /// Raises the MouseHover event.
        /// </summary>
        protected virtual void OnMouseHover(CommandEventArgs e)
        {
            // The handler is read once and invoked only when there are subscribers.
            CommandEventHandler handler = (CommandEventHandler)base.Events[EventMouseHover];
            if (handler != null) handler(this, e);
        }

        private static readonly object EventMouseLeave = new object();
        /// <summary>
        /// Occurs when the mouse pointer leaves the command.
        /// </summary>
        [Description("Occurs when the mouse pointer leaves the command.")]
        public event CommandEventHandler MouseLeave
        {
            add { base.Events.AddHandler(EventMouseLeave, value); }
            remove { base.Events.RemoveHandler(EventMouseLeave, value); }
        }
        /// <summary>
        /// Raises the MouseLeave event.
        /// </summary>
        protected virtual void OnMouseLeave(CommandEventArgs e)
        {
            CommandEventHandler handler = (CommandEventHandler)base.Events[EventMouseLeave];
            if (handler != null) handler(this, e);
        }

        private static readonly object EventControlValueChanged = new object();
        /// <summary>
        /// Occurs when the ControlValue property has changed.
        /// </summary>
        [Description("Occurs when the ControlValue property has changed.")]
        public event CommandEventHandler ControlValueChanged
        {
            add { base.Events.AddHandler(EventControlValueChanged, value); }
            remove { base.Events.RemoveHandler(EventControlValueChanged, value); }
        }
        /// <summary>
        /// Occurs when the ControlValue property has changed.
        /// </summary>
        protected virtual void OnControlValueChanged(CommandEventArgs e)
        {
            CommandEventHandler handler = (CommandEventHandler)base.Events[EventControlValueChanged];
            if (handler != null) handler(this, e);
        }

        private static readonly object EventClick = new object();
        /// <summary>
        /// Occurs when the UICommand is clicked.
        /// </summary>
        [Description("Occurs when the UICommand is clicked.")]
        public event CommandEventHandler Click
        {
            add { base.Events.AddHandler(EventClick, value); }
            remove { base.Events.RemoveHandler(EventClick, value); }
        }
        /// <summary>
        /// Performs base class handling of the Click event
        /// </summary>
        protected virtual void OnClick(CommandEventArgs e)
        {
            CommandEventHandler handler = (CommandEventHandler)base.Events[EventClick];
            if (handler != null) handler(this, e);
        }

        private static readonly object EventCloseUp = new object();
        /// <summary>
        /// Occurs when the drop-down window of subitems is dismissed and disappears.
        /// </summary>
        [Description("Occurs when the drop-down window of subitems is dismissed and disappears.")]
        public event CommandEventHandler CloseUp
        {
            add { base.Events.AddHandler(EventCloseUp, value); }
            remove { base.Events.RemoveHandler(EventCloseUp, value); }
        }
        /// <summary>
        /// Occurs when the drop-down window of subitems is dismissed and disappears (to close a dropped-down command box).
        /// </summary>
        protected virtual void OnCloseUp(CommandEventArgs e)
        {
            CommandEventHandler handler = (CommandEventHandler)base.Events[EventCloseUp];
            if (handler != null) handler(this, e);
        }

        private static readonly object EventPopup = new object();
        /// <summary>
        /// Occurs just before the drop-down window of subitems is displayed.
        /// </summary>
        [Description("Occurs before a list of subcommands is displayed.")]
        public event CommandEventHandler Popup
        {
            add { base.Events.AddHandler(EventPopup, value); }
            remove { base.Events.RemoveHandler(EventPopup, value); }
        }
        /// <summary>
        /// Occurs when the drop-down window of subitems is displayed (to populate it with values, for example).
        /// </summary>
        protected virtual void OnPopup(CommandEventArgs e)
        {
            CommandEventHandler handler = (CommandEventHandler)base.Events[EventPopup];
            if (handler != null) handler(this, e);
        }

        private static readonly object EventCommandHover = new object();
        /// <summary>
        /// Relay events such as this one let a bound copy forward events raised on its base; BindTo
        /// subscribes to them.
        /// </summary>
        internal event CommandEventHandler CommandHover
        {
            add { base.Events.AddHandler(EventCommandHover, value); }
            remove { base.Events.RemoveHandler(EventCommandHover, value); }
        }
        internal void OnCommandHover(CommandEventArgs e)
        {
            CommandEventHandler handler = (CommandEventHandler)base.Events[EventCommandHover];
            if (handler != null) handler(this, e);
        }

        private static readonly object EventCommandMouseLeave = new object();
        internal event CommandEventHandler CommandMouseLeave
        {
            add { base.Events.AddHandler(EventCommandMouseLeave, value); }
            remove { base.Events.RemoveHandler(EventCommandMouseLeave, value); }
        }
        internal void OnCommandMouseLeave(CommandEventArgs e)
        {
            CommandEventHandler handler = (CommandEventHandler)base.Events[EventCommandMouseLeave];
            if (handler != null) handler(this, e);
        }

        private static readonly object EventCommandControlValueChanged = new object();
        internal event CommandEventHandler CommandControlValueChanged
        {
            add { base.Events.AddHandler(EventCommandControlValueChanged, value); }
            remove { base.Events.RemoveHandler(EventCommandControlValueChanged, value); }
        }
        internal void OnCommandControlValueChanged(CommandEventArgs e)
        {
            CommandEventHandler handler = (CommandEventHandler)base.Events[EventCommandControlValueChanged];
            if (handler != null) handler(this, e);
        }

        private static readonly object EventCommandClicked = new object();
        internal event CommandEventHandler CommandClicked
        {
            add { base.Events.AddHandler(EventCommandClicked, value); }
            remove { base.Events.RemoveHandler(EventCommandClicked, value); }
        }
        internal void OnCommandClicked(CommandEventArgs e)
        {
            CommandEventHandler handler = (CommandEventHandler)base.Events[EventCommandClicked];
            if (handler != null) handler(this, e);
        }

        private static readonly object EventCommandExpanded = new object();
        internal event CommandEventHandler CommandExpanded
        {
            add { base.Events.AddHandler(EventCommandExpanded, value); }
            remove { base.Events.RemoveHandler(EventCommandExpanded, value); }
        }
        internal void OnCommandExpanded(CommandEventArgs e)
        {
            CommandEventHandler handler = (CommandEventHandler)base.Events[EventCommandExpanded];
            if (handler != null) handler(this, e);
        }

        private static readonly object EventCommandCollapsed = new object();
        internal event CommandEventHandler CommandCollapsed
        {
            add { base.Events.AddHandler(EventCommandCollapsed, value); }
            remove { base.Events.RemoveHandler(EventCommandCollapsed, value); }
        }
        internal void OnCommandCollapsed(CommandEventArgs e)
        {
            CommandEventHandler handler = (CommandEventHandler)base.Events[EventCommandCollapsed];
            if (handler != null) handler(this, e);
        }

        private static readonly object EventCommandCloseUp = new object();
        internal event CommandEventHandler CommandCloseUp
        {
            add { base.Events.AddHandler(EventCommandCloseUp, value); }
            remove { base.Events.RemoveHandler(EventCommandCloseUp, value); }
        }
        internal void OnCommandCloseUp(CommandEventArgs e)
        {
            CommandEventHandler handler = (CommandEventHandler)base.Events[EventCommandCloseUp];
            if (handler != null) handler(this, e);
        }

        private static readonly object EventCommandPopUp = new object();
        internal event CommandEventHandler CommandPopUp
        {
            add { base.Events.AddHandler(EventCommandPopUp, value); }
            remove { base.Events.RemoveHandler(EventCommandPopUp, value); }
        }
        internal void OnCommandPopUp(CommandEventArgs e)
        {
            CommandEventHandler handler = (CommandEventHandler)base.Events[EventCommandPopUp];
            if (handler != null) handler(this, e);
        }

        private static readonly object EventCommandRemoved = new object();
        internal event CommandCollectionEventHandler CommandRemoved
        {
            add { base.Events.AddHandler(EventCommandRemoved, value); }
            remove { base.Events.RemoveHandler(EventCommandRemoved, value); }
        }
        internal void OnCommandRemoved(CommandCollectionEventArgs e)
        {
            CommandCollectionEventHandler handler = (CommandCollectionEventHandler)base.Events[EventCommandRemoved];
            if (handler != null) handler(this, e);
        }

        private static readonly object EventCommandAdded = new object();
        internal event CommandCollectionEventHandler CommandAdded
        {
            add { base.Events.AddHandler(EventCommandAdded, value); }
            remove { base.Events.RemoveHandler(EventCommandAdded, value); }
        }
        internal void OnCommandAdded(CommandCollectionEventArgs e)
        {
            CommandCollectionEventHandler handler = (CommandCollectionEventHandler)base.Events[EventCommandAdded];
            if (handler != null) handler(this, e);
        }

        private static readonly object EventDispose = new object();
        internal event CommandEventHandler CommandDisposing
        {
            add
            {
                base.Events.AddHandler(EventDispose, value);
            }
            remove
            {
                base.Events.RemoveHandler(EventDispose, value);
            }
        }
        /// <summary>
        /// The disposing event is suppressed for commands with HasParentLinkToNextItem, so commands
        /// bound to them are not disposed with them.
        /// </summary>
        private void OnDispose(CommandEventArgs e)
        {
            CommandEventHandler handler = (CommandEventHandler)base.Events[EventDispose];
            if (handler != null && !HasParentLinkToNextItem)
                handler(this, e);
        }

        private static readonly object eventInvalidateCommand = new object();
        internal event EventHandler CommandInvalidated
        {
            add
            {
                base.Events.AddHandler(eventInvalidateCommand, value);
            }
            remove
            {
                base.Events.RemoveHandler(eventInvalidateCommand, value);
            }
        }
        /// <summary>
        /// Raised by every property setter that affects drawing, and relayed by bound copies.
        /// </summary>
        internal void OnInvalidateCommand(EventArgs e)
        {
            EventHandler handler = (EventHandler)base.Events[eventInvalidateCommand];
            if (handler != null)
                handler(this, e);
        }

        private static readonly object EventExpand = new object();
        internal event CommandEventHandler Expanding
        {
            add { base.Events.AddHandler(EventExpand, value); }
            remove { base.Events.RemoveHandler(EventExpand, value); }
        }
        /// <summary>
        /// Raised by Expand; there is no handling beyond notifying subscribers.
        /// </summary>
        internal void OnExpand(CommandEventArgs e)
        {
            CommandEventHandler handler = (CommandEventHandler)base.Events[EventExpand];
            if (handler != null) handler(this, e);
        }

        private static readonly object EventCollapse = new object();
        internal event CommandEventHandler Collapsing
        {
            add { base.Events.AddHandler(EventCollapse, value); }
            remove { base.Events.RemoveHandler(EventCollapse, value); }
        }
        internal void OnCollapse(CommandEventArgs e)
        {
            CommandEventHandler handler = (CommandEventHandler)base.Events[EventCollapse];
            if (handler != null) handler(this, e);
        }
        #endregion

        #region IJanusXmlLayoutsSupport Members

        string IJanusXmlLayoutsSupport.Identifier
        {
            get
            {
                // Key, which for a bound command is the base's key, identifies the layout entry;
                // Name is used only when the key is empty.
                if (Key.Length > 0)
                {
                    return Key;
                }
                else
                {
                    return Name;
                }
            }
        }

        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            // A command is written as a single object, not as a collection, so no element name is
            // needed.
            get { return null; }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Rebuilds the child collection from the "C0", "C1", … entries, stopping at
        /// the first missing index. Existing children found by name are reused and updated in
        /// place. Any other entry becomes a new command.
        /// </summary>
        private void SerializeChildCommands(JanusLayoutReader info)
        {
            PropertyValue propChildCommands = info["Commands"];
            JanusLayoutReader childrenLayoutReader = null;
            if (propChildCommands != null)
            {
                childrenLayoutReader = propChildCommands.GetLayoutReader();
                if (childrenLayoutReader != null)
                {
                    UICommandCollection childCommands = new UICommandCollection(this);
                    int i = 0;                    
                    // Presence is tested by the name "C"+i, but the entry is read by position i,
                    // so the loop expects the i-th entry to be named "C"+i.
                    PropertyValue childCommandReader = childrenLayoutReader["C" + i];
                    while (childCommandReader != null)
                    {
                        PropertyValue childCommandPropValue = childrenLayoutReader[i];
                        JanusLayoutReader childCommandLayoutReader = childCommandPropValue.GetLayoutReader();
                        string key = (string)JanusLayoutReader.GetPropertyValue(childCommandLayoutReader, "Name", typeof(string), "");
                        // Existing children are matched by Name. An entry without a match creates
                        // a new command whose key is the entry's name.
                        UICommand childCommand = Commands.GetCommandByName(key);
                        if (childCommand == null)
                        {
                            childCommand = new UICommand(childCommandPropValue.Name);
                        }
                        childCommandPropValue.DeserializeObject(childCommand);
                        i++;
                        childCommandReader = childrenLayoutReader["C" + i];
                        childCommands.AddInternal(childCommand);
                    }

                    // The old collection is emptied only after every child is read, so reused
                    // children are picked up first. The new collection then replaces it.
                    Commands.ClearInternal();
                    _childCommands = childCommands;
                    return;
                }
            }
            else if (_childCommands != null)
            {
                // A layout without a Commands entry clears the existing children and keeps the
                // collection owned by this command.
                _childCommands.ClearInternal();
                _childCommands.owner = this;
            }
        }

        internal void Deserialize(PropertyValue value, UICommandManager cmdManager)
        {
            // Restores a copy placed on a bar. The stored link key decides whether it binds to a
            // manager command, to the manager's separator command, or only keeps the key. Children
            // and usage times follow.
            JanusLayoutReader reader = value.GetLayoutReader();
            // Matches the "Commands.Key" entry that Serialize writes for bound commands.
            string key = (string)JanusLayoutReader.GetPropertyValue(reader, "Commands.Key", typeof(string), "");
            UICommand cmd;
            if (key.Length > 0)
            {
                if (cmdManager != null)
                {
                    cmd = cmdManager.Commands.GetCommandByKey(key);
                    if (cmd != null)
                    {
                        this.BindTo(cmd);
                    }
                    else if (this.CommandType == CommandType.Separator || key == "UICommandSeparator")
                    {
                        // _key is set before binding, so the separator keeps its own key; the Key
                        // getter reads _key for separators.
                        _key = key;
                        this.BindTo(cmdManager.GetSeparatorCommand());
                    }
                    else
                        _key = key;
                }
                else
                {
                    _key = key;
                }
            }

            PropertyValue propChildCommands = reader["Commands"];
            if (propChildCommands != null)
            {
                JanusLayoutReader childrenLayoutReader = propChildCommands.GetLayoutReader();
                if (childrenLayoutReader != null)
                {
                    // The entry count excludes $id and $ref bookkeeping entries. Example: five
                    // entries including $id give four children.
                    int lastAddedCommands = childrenLayoutReader.Count;
                    if (childrenLayoutReader["$id"] != null)
                        lastAddedCommands--;
                    if (childrenLayoutReader["$ref"] != null)
                        lastAddedCommands--;

                    DateTime currentDate = DateTime.MinValue;
                    for (int i = 0; i < lastAddedCommands; i++)
                    {
                        PropertyValue childCommandValue = childrenLayoutReader[i];
                        JanusLayoutReader childCommand = value.GetLayoutReader();
                        string cmdKey = (string)JanusLayoutReader.GetPropertyValue(childCommand, "Name", typeof(string), "");
                        // Children are matched to layout entries by position, not by key.
                        UICommand command = Commands[i];
                        if (command == null)
                        {
                            command = new UICommand(childCommandValue.Name);
                        }
                        command.Deserialize(childCommandValue, cmdManager);
                        // Tracks the latest own click time among the restored children.
                        if (command.LastClickTimeForCommand > currentDate)
                            currentDate = command.LastClickTimeForCommand;
                    }
                    foreach (UICommand command in Commands)
                    {
                        // Every child gets that latest time as the group's click time. Frequent
                        // children never clicked take it as their own time too, so they do not
                        // count as unused.
                        command.LastClickTime = currentDate;
                        if (command.LastClickTimeForCommand == DateTime.MinValue && command.FrequencyMode == FrequencyMode.Frequent)
                            command.LastClickTimeForCommand = currentDate;
                    }
                }
                // Children missing from the layout are then removed, and the rest are put into
                // layout order.
                Commands.RemoveNotInLayout(propChildCommands);
                Commands.SortByLayout(propChildCommands);
            }
        }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
            // Every local field is overwritten, with defaults for missing entries, so a layout
            // fully replaces the command's state. Name comes first so children can be matched.
            _name = (string)JanusLayoutReader.GetPropertyValue(reader, "Name", typeof(string), "");
            this.SerializeChildCommands(reader);
            _imageReplaceableColor = (Color)JanusLayoutReader.GetPropertyValue(reader, "ImageReplaceableColor", typeof(Color), Color.Empty);
            _allowFloatingChildren = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "AllowFloatingChildren", typeof(InheritableBoolean), InheritableBoolean.Default);
            _checked = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "Checked", typeof(InheritableBoolean), InheritableBoolean.Default);
            _lastClickTimeForCommand = (DateTime)JanusLayoutReader.GetPropertyValue(reader, "LastClickTimeForCommand", typeof(DateTime), DateTime.MinValue);
            _category = (UICommandCategory)JanusLayoutReader.GetPropertyValue(reader, "Category", typeof(UICommandCategory), null);
            _categoryName = (string)JanusLayoutReader.GetPropertyValue(reader, "CategoryName", typeof(string), "");
            _commandStyle = (CommandStyle)JanusLayoutReader.GetPropertyValue(reader, "CommandStyle", typeof(CommandStyle), CommandStyle.Default);
            _commandType = (CommandType)JanusLayoutReader.GetPropertyValue(reader, "CommandType", typeof(CommandType), CommandType.Command);
            _controlWidth = (int)JanusLayoutReader.GetPropertyValue(reader, "ControlWidth", typeof(int), -1);
            _defaultItem = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "DefaultItem", typeof(InheritableBoolean), InheritableBoolean.Default);

            PropertyValue pv = reader["RawKeys"];

            if (pv != null)
            {
                // The RawKeys shortcut is only stashed here; RestoreSourcedShortcut applies it
                // later.
                _sourceShortcut = (Shortcut)pv.GetValue(typeof(Shortcut));
            }
            else
            {
                _sourceShortcut = null;
            }

            _frequencyMode = (FrequencyMode)JanusLayoutReader.GetPropertyValue(reader, "FrequencyMode", typeof(FrequencyMode), FrequencyMode.Frequent);
            _daysForInfrequency = (int)JanusLayoutReader.GetPropertyValue(reader, "DaysForInFrequency", typeof(int), -1);
            _cursor = (Cursor)JanusLayoutReader.GetPropertyValue(reader, "Cursor", typeof(Cursor), null);
            _description = (string)JanusLayoutReader.GetPropertyValue(reader, "Description", typeof(string), "");
            _disabledImageIndex = (int)JanusLayoutReader.GetPropertyValue(reader, "DisabledImageIndex", typeof(int), -1);
            _largeDisabledImageIndex = (int)JanusLayoutReader.GetPropertyValue(reader, "LargeDisabledImageIndex", typeof(int), -1);
            _enabled = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "Enabled", typeof(InheritableBoolean), InheritableBoolean.Default);
            _hotImageIndex = (int)JanusLayoutReader.GetPropertyValue(reader, "HotImageIndex", typeof(int), -1);
            _largeHotImageIndex = (int)JanusLayoutReader.GetPropertyValue(reader, "LargeHotImageIndex", typeof(int), -1);
            _icon = (Icon)JanusLayoutReader.GetPropertyValue(reader, "Icon", typeof(Icon), null);
            _image = (Image)JanusLayoutReader.GetPropertyValue(reader, "Image", typeof(Image), null);
            _imageIndex = (int)JanusLayoutReader.GetPropertyValue(reader, "ImageIndex", typeof(int), -1);
            _largeImageIndex = (int)JanusLayoutReader.GetPropertyValue(reader, "LargeImageIndex", typeof(int), -1);
            _isEditableControl = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "IsEditableControl", typeof(InheritableBoolean), InheritableBoolean.Default);
            // The raw key is restored even for bound commands, whose Key getter still reports the
            // base's key.
            _key = (string)JanusLayoutReader.GetPropertyValue(reader, "Key", typeof(string), "");
            _mergeOrder = (int)JanusLayoutReader.GetPropertyValue(reader, "MergeOrder", typeof(int), -1);
            _mergeType = (CommandMergeType)JanusLayoutReader.GetPropertyValue(reader, "MergeType", typeof(CommandMergeType), CommandMergeType.Default);
            _clickCount = (int)JanusLayoutReader.GetPropertyValue(reader, "ClickCount", typeof(int), -1);
            _popupSettings = (UIPopupSettings)JanusLayoutReader.GetPropertyValue(reader, "PopupSettings", typeof(UIPopupSettings), null);

            // Deserialized settings are relinked to this command as their owner.
            if (_popupSettings != null)
                _popupSettings._settings = this;

            _selectedImageIndex = (int)JanusLayoutReader.GetPropertyValue(reader, "SelectedImageIndex", typeof(int), -1);
            _largeSelectedImageIndex = (int)JanusLayoutReader.GetPropertyValue(reader, "LargeSelectedImageIndex", typeof(int), -1);
            // Goes through the setter, which marks the shortcut as set whenever the value changes.
            Shortcut = (Shortcut)JanusLayoutReader.GetPropertyValue(reader, "Shortcut", typeof(Shortcut), Shortcut.None);
            // The presence check also marks a stored value equal to the current shortcut, which
            // the setter alone would leave unmarked.
            if (reader["Shortcut"] != null)
                _hasShortcut = true;

            // The old styles are dropped, and StateStyles creates a fresh object for the layout to
            // fill.
            _stateStyles = null;
            PropertyValue pvStates = reader["StateStyles"];
            if (pvStates != null)
            {
                pvStates.DeserializeObject(StateStyles);
            }
            // Tag is stored as text with an optional type name. A type that cannot be found, or
            // any failure while converting, leaves the raw string as the tag.
            string tagString = (string)JanusLayoutReader.GetPropertyValue(reader, "TagString", typeof(string), null);
            string tagStringType;
            Type t;

            //Tag support
            if (tagString != null)
            {
                tagStringType = (string)JanusLayoutReader.GetPropertyValue(reader, "TagString.ValueType", typeof(string), null);
                if (tagStringType != null)
                {
                    try
                    {
                        t = Type.GetType(tagStringType);
                        if (t != null)
                        {
                            _tag = PropertyValue.ConvertValue(tagString, t);
                        }
                        else
                        {
                            _tag = tagString;
                        }
                    }
                    catch
                    {
                        _tag = tagString;
                    }
                }
                else
                {
                    _tag = tagString;
                }
            }
            else
            {
                _tag = null;
            }
            // TagString has its own "_tagString" entry, separate from the Tag text.
            _tagString = (string)JanusLayoutReader.GetPropertyValue(reader, "_tagString", typeof(string), null);
            // Goes through the setter, so the mnemonic is parsed from the restored text.
            Text = (string)JanusLayoutReader.GetPropertyValue(reader, "Text", typeof(string), "");
            _tooltipText = (string)JanusLayoutReader.GetPropertyValue(reader, "ToolTipText", typeof(string), "");
            _visible = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "Visible", typeof(InheritableBoolean), InheritableBoolean.Default);
            _isMdiList = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "MdiList", typeof(InheritableBoolean), InheritableBoolean.Default);
            _showTextInContainers = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "ShowTextInContainers", typeof(InheritableBoolean), InheritableBoolean.Default);

            //ControlValue
            object n = JanusLayoutReader.GetPropertyValue(reader, "ControlValue.Color", typeof(Color), null);

            // ControlValue entries are tried in order: Color, font family name, typed string,
            // plain string. The first one present wins and ends the method.
            if (n != null)
            {
                ControlValue = (Color)n;
                return;
            }
            string fontFamilyName = (string)JanusLayoutReader.GetPropertyValue(reader, "ControlValue.FontFamily", typeof(string), null);
            if (fontFamilyName != null)
            {
                ControlValue = new FontFamily(fontFamilyName);
                return;
            }
            string ControlValueString = (string)JanusLayoutReader.GetPropertyValue(reader, "ControlValue", typeof(string), null);

            if (ControlValueString != null)
            {
                string ControlValueType = (string)JanusLayoutReader.GetPropertyValue(reader, "ControlValue.ValueType", typeof(string), null);

                if (ControlValueType != null)
                {
                    try
                    {
                        Type t2 = Type.GetType(ControlValueType);
                        // Any exception from the type lookup or the conversion falls back to the
                        // raw string.
                        ControlValue = PropertyValue.ConvertValue(ControlValueString, t2);
                    }
                    catch
                    {
                        ControlValue = ControlValueString;
                    }
                }
                else
                {
                    ControlValue = ControlValueString;
                    return;
                }
            }
            else
            {
                // A layout without a value clears the control's value.
                ControlValue = null;
            }
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            // Writes only local values that differ from their defaults, under the names that
            // Deserialize reads.
            if (_allowFloatingChildren != InheritableBoolean.Default)
                info.AddValue("AllowFloatingChildren", _allowFloatingChildren);

            // A bound command stores its base's key as the link to rebind to on load.
            if (_currentBoundCommand != null)
                info.AddValue("Commands.Key", BaseCommand.Key);

            if (_category != null)
                info.AddValue("Category", _category);

            if (!string.IsNullOrEmpty(_categoryName))
                info.AddValue("CategoryName", _categoryName);

            if (_checked != InheritableBoolean.Default)
                info.AddValue("Checked", _checked);

            // Children are written only for unbound commands, since copies share their base's
            // collection.
            if (_childCommands != null && _childCommands.Count > 0 && _currentBoundCommand == null)
                info.AddValue("Commands", _childCommands);

            if (_commandStyle != CommandStyle.Default)
                info.AddValue("CommandStyle", _commandStyle);

            if (_commandType != CommandType.Command)
                info.AddValue("CommandType", _commandType);

            if (_controlWidth != -1)
                info.AddValue("ControlWidth", _controlWidth);

            // Color and FontFamily get dedicated entries; other values that are not strings also
            // record their type's full name for conversion on load.
            if (ControlValue != null)
            {
                if (ControlValue is Color)
                {
                    Color color = (Color)ControlValue;

                    info.AddValue("ControlValue.Color", color);
                }
                else if (ControlValue is FontFamily)
                {
                    FontFamily fontFamily = (FontFamily)ControlValue;

                    info.AddValue("ControlValue.FontFamily", fontFamily.Name);
                }
                else
                {
                    if (ControlValue.GetType() != typeof(string))
                        info.AddValue("ControlValue.ValueType", ControlValue.GetType().FullName);
                    info.AddValue("ControlValue", ControlValue);
                }
            }

            if (_cursor != null)
                info.AddValue("Cursor", _cursor);

            // Per-base values (days, mode, own click time) are skipped for bound copies, since
            // those values live on the base.
            if (_currentBoundCommand == null && _daysForInfrequency != -1)
                info.AddValue("DaysForInFrequency", _daysForInfrequency);

            if (_description.Length > 0)
                info.AddValue("Description", _description);

            if (_defaultItem != InheritableBoolean.Default)
                info.AddValue("DefaultItem", _defaultItem);

            if (_enabled != InheritableBoolean.Default)
                info.AddValue("Enabled", _enabled);

            if (_currentBoundCommand == null && _frequencyMode != FrequencyMode.Frequent)
                info.AddValue("FrequencyMode", _frequencyMode);

            if (_icon != null)
                info.AddValue("Icon", _icon);

            if (_image != null)
                info.AddValue("Image", _image);

            if (!_imageReplaceableColor.IsEmpty)
                info.AddValue("ImageReplaceableColor", _imageReplaceableColor);

            if (_isEditableControl != InheritableBoolean.Default)
                info.AddValue("IsEditableControl", _isEditableControl);

            // A command linked to the next item writes its resolved Key; others write their raw
            // _key.
            if (HasParentLinkToNextItem)
            {
                if (Key.Length > 0)
                    info.AddValue("Key", Key);
            }
            else if (_key.Length > 0)
                info.AddValue("Key", _key);

            if (_largeDisabledImageIndex != -1)
                info.AddValue("LargeDisabledImageIndex", _largeDisabledImageIndex);

            if (_largeHotImageIndex != -1)
                info.AddValue("LargeHotImageIndex", _largeHotImageIndex);

            if (_largeImageIndex != -1)
                info.AddValue("LargeImageIndex", _largeImageIndex);

            if (_largeSelectedImageIndex != -1)
                info.AddValue("LargeSelectedImageIndex", _largeSelectedImageIndex);

            if (_currentBoundCommand == null && _lastClickTimeForCommand != DateTime.MinValue)
                info.AddValue("LastClickTimeForCommand", _lastClickTimeForCommand);

            if (_isMdiList != InheritableBoolean.Default)
                info.AddValue("MdiList", _isMdiList);

            if (_mergeOrder != -1)
                info.AddValue("MergeOrder", _mergeOrder);
            
            if (_mergeType != CommandMergeType.Default)
                info.AddValue("MergeType", _mergeType);

            // The check reads Name and the value comes from the field; both are the same string.
            if (Name.Length > 0)
                info.AddValue("Name", _name);

            if (_sourceShortcut != null)
                info.AddValue("RawKeys", _sourceShortcut);

            if (_popupSettings != null && _popupSettings.ShouldSerialize())
                info.AddValue("PopupSettings", _popupSettings);

            // Written only when a count exists; -1 means none.
            if (_clickCount >= 0)
                info.AddValue("ClickCount", ClickCount);

            // Written whenever a shortcut was set locally, including None, so that override
            // survives a reload.
            if (_hasShortcut)
                info.AddValue("Shortcut", _shortcut);

            if (_showTextInContainers != InheritableBoolean.Default)
                info.AddValue("ShowTextInContainers", _showTextInContainers);

            if (_disabledImageIndex != -1)
                info.AddValue("DisabledImageIndex", _disabledImageIndex);

            if (_hotImageIndex != -1)
                info.AddValue("HotImageIndex", _hotImageIndex);

            if (_imageIndex != -1)
                info.AddValue("ImageIndex", _imageIndex);

            if (_selectedImageIndex != -1)
                info.AddValue("SelectedImageIndex", _selectedImageIndex);

            if (_stateStyles != null && _stateStyles.ShouldSerialize())
                info.AddValue("StateStyles", _stateStyles);

            if (_tag != null)
            {
                // A non-string tag records its type's full name so Deserialize can convert the
                // text back.
                if (_tag.GetType() != typeof(string))
                    info.AddValue("TagString.ValueType", _tag.GetType().FullName);
                info.AddValue("TagString", _tag);
            }

            if (_tagString != null)
                info.AddValue("_tagString", _tagString);

            // Only local text is written; inherited text comes back from the base after rebinding.
            if (_text.Length > 0)
                info.AddValue("Text", _text);

            if (_tooltipText.Length > 0)
                info.AddValue("ToolTipText", _tooltipText);

            if (_visible != InheritableBoolean.Default)
                info.AddValue("Visible", _visible);
        }

        #endregion
    }
}
