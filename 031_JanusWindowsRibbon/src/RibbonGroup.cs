/*
 * Represents one group on a ribbon tab. It holds an ordered collection of child commands, display
 * settings (text, image sources for the shrunk state, key tips, item spacing and centering,
 * foreground style) and two supertip settings objects, one for the group and one for its dialog
 * button. Notifications that reach it through the explicit ICommandContainer members are passed on
 * to ParentCommand when one is set, so the group mostly relays events toward the ribbon. Display
 * setters call RefreshParent only when a value really changes. InitializeFields sets the defaults,
 * Serialize writes only non-default values, and Deserialize reads each value back with that same
 * default, so all three must agree on property names and default values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.UI;


namespace Janus.Windows.Ribbon
{
	/// <summary>
	/// Groups related items on a Ribbon tab.
	/// 
	/// RibbonGroup objects are contained by Ribbon.RibbonTab objects, and can contain CommandBase objects.
	/// </summary>
	[Designer("Janus.Windows.Ribbon.Design.RibbonGroupDesigner, Janus.Windows.Ribbon.Design, Version=4.0.52.0, Culture=neutral, PublicKeyToken=21d5517571b185bf")]
	public class RibbonGroup : CommandBase, ICommandContainer, IKeyTipProvider, IInvalidatable
	{
		#region Private members
        private Image _image;
        /// <summary>
        /// -1 means no image list index is chosen. Serialize skips writing it, and Deserialize
        /// falls back to it.
        /// </summary>
        private int _imageIndex = -1;
        private Icon _icon;
        private string _text;
        /// <summary>
        /// Read through Length by HasKeyTip and Serialize. It stays non-null because the KeyTip
        /// setter rejects null and InitializeFields starts it as an empty string.
        /// </summary>
        private string _keyTip;
        /// <summary>
        /// The ItemsSpace setter keeps this at zero or more.
        /// </summary>
        private int _itemsSpace;
        /// <summary>
        /// Created in InitializeFields with this group as owner. Clone gives the copy its own
        /// cloned collection.
        /// </summary>
        private CommandCollection _commands;
        private SuperTipSettings _superTipSettings;
        private bool _allowAutoSizeItems;
        private RibbonTab _ribbonTab;
        /// <summary>
        /// Backs DialogButtonVisible, but it is saved and refreshed under the name
        /// DialogButtonVisibility.
        /// </summary>
        private bool _dialogButtonVisibility;
        private bool _centerItems;
        private string _imageKey;
        private string _dialogButtonKeyTip;
        /// <summary>
        /// Created in InitializeFields with this group as owner and exposed only through a getter.
        /// Deserialize either fills it or resets it, so the same instance is kept.
        /// </summary>
        private RibbonForegroundStyle foregroundStyle;
        #region Dialog button

        private SuperTipSettings _dialogButtonSuperTipSettings;
        /// <summary>
        /// Key for the DialogButtonClick entry in the inherited Events list. Because it is static,
        /// one key serves every group, while each instance keeps its own handler list.
        /// </summary>
        private static readonly object dialogButtonClick = new object();
        #endregion
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of RibbonGroup.
		/// </summary>
		public RibbonGroup()
		{
		}
		/// <summary>
        /// Initializes a new instance of RibbonGroup.
		/// </summary>
        /// <param name="key">Identifier of the item.</param>
        public RibbonGroup(string key)
            : base(key)
		{
		}

        /// <summary>
        /// Initializes a new instance of RibbonGroup.
        /// </summary>
        /// <param name="key">Instance of <b>String</b> specifying the identifier of the command.</param>
        /// <param name="text">Instance of <b>String</b> specifying the text displayed by the RibbonGroup.</param>
        public RibbonGroup(string key, string text)
            : base(key)
        {
            // base(key) already receives the key. Text goes through its setter, which throws on
            // null and refreshes the parent.
            this.Key = key;
            this.Text = text;
        }
		#endregion

        #region Interface implementation
        #region ICommandContainer Members

        void ICommandContainer.InsertCommand(int index, CommandBase command)
        {
            // Delegates to Commands, so the collection decides how the index and ownership are
            // handled.
            this.Commands.Insert(index, command);
        }

        void ICommandContainer.RemoveCore(CommandBase command)
        {
            // Removal goes through the collection's cleanup path rather than a plain Remove.
            this.Commands.RemoveAndCleanupInternal(command);
        }

        void ICommandContainer.CommandAdded(CommandBase command)
        {
            // A group only relays these notifications. With no ParentCommand set, for example
            // before the group is placed on a tab, they are dropped.
            if (this.ParentCommand != null)
            {
                this.ParentCommand.CommandAdded(command);
            }
        }

        void ICommandContainer.CommandRemoved(CommandBase command)
        {
            if (this.ParentCommand != null)
            {
                this.ParentCommand.CommandRemoved(command);
            }
        }

        void ICommandContainer.CommandClicked(CommandEventArgs e)
        {
            if (this.ParentCommand != null)
            {
                this.ParentCommand.CommandClicked(e);
            }
        }

        bool ICommandContainer.CommandDropDownClosing(DropDownClosingEventArgs e)
        {
            // Returns false when no parent is set. Otherwise the parent's answer is passed back
            // unchanged.
            return this.ParentCommand != null && this.ParentCommand.CommandDropDownClosing(e);
        }

        void ICommandContainer.CommandDropDownClosed(CommandEventArgs e)
        {
            if (this.ParentCommand != null)
            {
                this.ParentCommand.CommandDropDownClosed(e);
            }
        }

        void ICommandContainer.CommandDropDownOpened(CommandEventArgs e)
        {
            if (this.ParentCommand != null)
            {
                this.ParentCommand.CommandDropDownOpened(e);
            }
        }

        bool ICommandContainer.CommandDropDownOpening(CommandCancelEventArgs e)
        {
            // Same pattern as closing: false without a parent, otherwise the parent's result.
            return this.ParentCommand != null && this.ParentCommand.CommandDropDownOpening(e);
        }

        Ribbon ICommandContainer.Ribbon
        {
            get
            {
                // The owning Ribbon is found through ParentCommand. A group that is not attached
                // to a parent reports null.
                if (this.ParentCommand != null)
                {
                    return this.ParentCommand.Ribbon;
                }
                return null;
            }
        }

        RibbonContextMenu ICommandContainer.RibbonContextMenu
        {
            get
            {
                if (this.ParentCommand != null)
                {
                    return this.ParentCommand.RibbonContextMenu;
                }
                return null;
            }
        }

        CommandType ICommandContainer.CommandType
        {
            // Matches the internal CommandType override further down, so both views of the type
            // agree.
            get { return CommandType.RibbonGroup; }
        }

        CommandSizeStyle ICommandContainer.DefaultSizeStyle
        {
            // Reports Large as the default size style for this container.
            get { return CommandSizeStyle.Large; }
        }

        bool ICommandContainer.IsEnabled
        {
            get { return this.IsEnabled; }
        }

        void ICommandContainer.CommandDisposed(CommandEventArgs e)
        {
            // When a child is disposed it is taken out of Commands. The Contains check turns a
            // repeated notification, or one for a command not in this group, into a no-op.
            if (this.Commands.Contains(e.Command))
            {
                this.Commands.Remove(e.Command);
            }
        }

        BoxStyle ICommandContainer.LayoutDirection
        {
            // Children of a group are laid out in the vertical direction.
            get { return BoxStyle.Vertical; }
        }

        bool ICommandContainer.CanBeParentTo(CommandType commandType)
        {
            // Lists the command types a group accepts as direct children. Every other type,
            // including another RibbonGroup, gets false.
            switch (commandType)
            {
                case CommandType.LargeButton:
                case CommandType.SmallButton:
                case CommandType.DropDownButton:
                case CommandType.ButtonGroup:
                case CommandType.ContainerControl:
                case CommandType.Box:
                case CommandType.Gallery:
                case CommandType.Separator:
                case CommandType.Label:
                    return true;
                default:
                    return false;
            }
        }

        void ICommandContainer.CommandCheckedChanged(CommandEventArgs e)
        {
            // Gives option-button behaviour inside this group. When a ButtonCommand with
            // ActAsOptionButton becomes checked, every other ActAsOptionButton ButtonCommand
            // directly in Commands is unchecked. Example: with option buttons A, B and C and A
            // checked, checking B sets A and C to unchecked. Unchecking a button does nothing
            // here, and buttons nested inside boxes or button groups are not visited.
            ButtonCommand bcmd = e.Command as ButtonCommand;
            if (bcmd != null && bcmd.Checked && bcmd.ActAsOptionButton)
            {
                // Reset other ActAsOptionButton controls.
                foreach (CommandBase cmd in this.Commands)
                {
                    // ReferenceEquals skips the button that raised the change, so it stays
                    // checked.
                    if (cmd is ButtonCommand && !ReferenceEquals(cmd, e.Command) && ((ButtonCommand)cmd).ActAsOptionButton)
                    {
                        ((ButtonCommand)cmd).Checked = false;
                    }
                }
            }
        }

        AccessibleObject ICommandContainer.AccessibilityObject
        {
            get { return this.AccessibilityObject; }
        }

        #endregion

        #region IKeyTipProvider Members

        bool IKeyTipProvider.HasKeyTip
        {
            get
            {
                // True only for a non-empty key tip.
                if (_keyTip.Length > 0)
                {
                    return true;
                }
                return false;
            }
        }
        string IKeyTipProvider.KeyTip
        {
            get { return _keyTip; }
        }
        #endregion

        #region IInvalidatable Members

        void IInvalidatable.Invalidate()
        {
            // The group does not repaint itself; invalidation is handed to the parent through
            // UpdateParent.
            this.UpdateParent();
        }
        #endregion

		#endregion
		
		#region Events
        /// <summary>
        /// Occurs when the option button is clicked.
        /// </summary>
        [Description("Occurs when the option button is clicked.")]
        public event EventHandler DialogButtonClick
        {
            // Handlers are kept in the inherited Events list under the static key, not in a
            // delegate field.
            add { Events.AddHandler(dialogButtonClick, value); }
            remove { Events.RemoveHandler(dialogButtonClick, value); }
        }
		#endregion

		#region Protected members

        protected virtual void OnDialogButtonClick(EventArgs e)
        {
            // Fetches the stored delegate and calls it only if one is registered, so a group with
            // no handlers ignores the click.
            EventHandler eh = Events[dialogButtonClick] as EventHandler;
            if (eh != null)
            {
                eh(this, e);
            }
        }
		#endregion

		#region Internal members

        /// <summary>
        /// Stores the tab reference for use by other code; nothing in this class reads it.
        /// </summary>
        internal RibbonTab RibbonTab
        {
            get { return _ribbonTab; }
            set { _ribbonTab = value; }
        }

        internal void PerformDialogButtonClick()
        {
            // Routes through the overridable OnDialogButtonClick, so derived classes can react
            // before or instead of raising the event.
            OnDialogButtonClick(EventArgs.Empty);
        }
		#endregion

		#region Public members

        /// <summary>
        /// Gets or sets the key tip displayed when the Alt key is pressed.
        /// </summary>
        [Localizable(true)]
        [Description("Represents the letter to press after the Alt key to activate the command.")]
        [DefaultValue("")]
        public string KeyTip
        {
            get { return _keyTip; }
            set
            {
                // Null is rejected so that HasKeyTip and Serialize can read Length safely. Unlike
                // the display properties, a change here does not call RefreshParent.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                if (_keyTip != value)
                {
                    _keyTip = value;
                }
            }
        }

        #region Dial button

        /// <summary>
        /// Gets or sets the key tip of the dialog button displayed when the Alt key is pressed.
        /// </summary>
        [Description("Represents the character used as the key tip for the dialog button.")]
        [DefaultValue("")]
        public string DialogButtonKeyTip
        {
            get { return _dialogButtonKeyTip; }
            set
            {
                // Null is rejected so Serialize can read Length. No parent refresh follows a
                // change.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                if (_dialogButtonKeyTip != value)
                {
                    _dialogButtonKeyTip = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets settings used to customize the supertip of the dialog button.
        /// </summary>
        [Description("Represents the settings used to customize the supertip of the dialog button.")]
        [Editor("Janus.Windows.Common.Design.SuperTipSettingsEditor, Janus.Windows.Design.v4, Version=4.0.52.0, Culture=neutral, PublicKeyToken=21d5517571b185bf", typeof(UITypeEditor))]
        [TypeConverter("Janus.Windows.Common.Design.SuperTipSettingsConverter, Janus.Windows.Design.v4, Version=4.0.52.0, Culture=neutral, PublicKeyToken=21d5517571b185bf")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public SuperTipSettings DialogButtonSuperTipSettings
        {
            // Getter only: the settings object is edited in place, and the designer serializes its
            // content.
            get { return _dialogButtonSuperTipSettings; }
        }
        #endregion

        [DefaultValue(null)]
        [Editor(typeof(Janus.Windows.Ribbon.Design.ImageEditor), typeof(UITypeEditor))]
        [Localizable(true)]
        [Description("Reppresents the image displayed on the group when it is shrunk.")]
        public Image Image
        {
            get { return _image; }
            set
            {
                // Only a real change reaches RefreshParent, which is passed the property name.
                if (_image != value)
                {
                    _image = value;
                    this.RefreshParent("Image");
                }
            }
        }

        [Editor(typeof(Janus.Windows.Ribbon.Design.ImageIndexEditor), typeof(UITypeEditor))]
        [DefaultValue(-1)]
        [Localizable(true)]
        [Description("Represents the image list index value of the image displayed on the group when it is shrunk.")]
        [TypeConverter(typeof(Janus.Windows.Ribbon.Design.ImageIndexConverter))]
        public int ImageIndex
        {
            get { return _imageIndex; }
            set
            {
                // Same change test as Image. The value is not checked against a range here, so -1
                // and other values are stored as given.
                if (_imageIndex != value)
                {
                    _imageIndex = value;
                    this.RefreshParent("ImageIndex");
                }
            }
        }

        [DefaultValue(null)]
        [TypeConverter(typeof(Janus.Windows.Ribbon.Design.ImageKeyConverter))]
        [Editor(typeof(Janus.Windows.Ribbon.Design.ImageKeyEditor), typeof(UITypeEditor))]
        [Description("Represents the key accessor for the image in the ImageList displayed on the group when it is shrunk.")]
        [Localizable(true)]
        public string ImageKey
        {
            get { return _imageKey; }
            set
            {
                // Null and empty keys are both accepted and stored as given.
                if (_imageKey != value)
                {
                    _imageKey = value;
                    RefreshParent("ImageKey");
                }
            }
        }

        [Description("Represents the Icon displayed on the displayed on the group when it is shrunk..")]
        [DefaultValue(null)]
        [Localizable(true)]
        public Icon Icon
        {
            get { return _icon; }
            set
            {
                // Only a different Icon instance triggers a refresh.
                if (_icon != value)
                {
                    _icon = value;
                    this.RefreshParent("Icon");
                }
            }
        }

        [Description("Represents the text displayed on the group.")]
        [Localizable(true)]
        [DefaultValue("")]
        public string Text
        {
            get { return _text; }
            set
            {
                // Null is rejected because Serialize reads _text.Length.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                if (_text != value)
                {
                    _text = value;
                    this.RefreshParent("Text");
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(false)]
        public CommandCollection Commands
        {
            // Read-only. Only Clone replaces the collection instance; Deserialize fills the
            // existing one.
            get { return _commands; }
        }

        /// <summary>
        /// Represents the <see cref="SuperTipSettings"/> object used to customize the supertip of 
        /// the command.
        /// </summary>
        [Description("Represents the settings used to customize the supertip of the command.")]
        [Editor("Janus.Windows.Common.Design.SuperTipSettingsEditor, Janus.Windows.Design.v4, Version=4.0.52.0, Culture=neutral, PublicKeyToken=21d5517571b185bf", typeof(UITypeEditor))]
        [TypeConverter("Janus.Windows.Common.Design.SuperTipSettingsConverter, Janus.Windows.Design.v4, Version=4.0.52.0, Culture=neutral, PublicKeyToken=21d5517571b185bf")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SuperTipSettings SuperTipSettings
        {
            // Hidden from designer serialization; SupertipSettingsData carries the same settings
            // as a string instead.
            get { return _superTipSettings; }
        }

        [Browsable(false)]
        [Localizable(true)]
        public string SupertipSettingsData
        {
            // The getter wraps the settings in one value named SuperTipSettings and returns the
            // layout writer's string form. The setter reads a string of that shape back into the
            // existing settings object.
            get
            {
                PropertyValue val = new PropertyValue("SuperTipSettings", _superTipSettings);
                JanusLayoutWriter writer = new JanusLayoutWriter(val, true);

                return writer.ToString();
            }
            set
            {
                // Parse errors are caught and ignored, so the setter never throws for a bad
                // string.
                try
                {
                    JanusLayoutReader reader = JanusLayoutReader.FromString(value);

                    PropertyValue val = reader["SuperTipSettings"];
                    // A string with no SuperTipSettings entry leaves the current settings
                    // untouched.
                    if (val != null)
                        val.DeserializeObject(_superTipSettings);
                }
                catch { }
            }
        }

        public bool ShouldSerializeSupertipSettingsData()
        {
            // Designer hook paired with SupertipSettingsData. It returns true as soon as any field
            // differs from the values ResetSupertipSettingsData assigns, so only customised
            // settings are written. For example, settings whose only change is WordWrap set to
            // true pass every earlier check and return true at the WordWrap test. A null key or
            // text and an empty one both count as unset.
            if (_superTipSettings.FooterImage != null)
                return true;

            if (_superTipSettings.FooterImageIndex != -1)
                return true;

            if ((_superTipSettings.FooterImageKey != null) && (_superTipSettings.FooterImageKey.Length > 0))
                return true;

            if ((_superTipSettings.FooterText != null) && (_superTipSettings.FooterText.Length > 0))
                return true;

            if (_superTipSettings.HeaderImage != null)
                return true;

            if (_superTipSettings.HeaderImageIndex != -1)
                return true;

            if ((_superTipSettings.HeaderImageKey != null) && (_superTipSettings.HeaderImageKey.Length > 0))
                return true;


            if ((_superTipSettings.HeaderText != null) && (_superTipSettings.HeaderText.Length > 0))
                return true;

            if (_superTipSettings.Image != null)
                return true;

            if (_superTipSettings.ImageIndex != -1)
                return true;

            if ((_superTipSettings.ImageKey != null) && (_superTipSettings.ImageKey.Length > 0))
                return true;

            if ((_superTipSettings.Text != null) && (_superTipSettings.Text.Length > 0))
                return true;

            // Office2007 is treated as the default tooltip style.
            if (_superTipSettings.ToolTipStyle != Janus.Windows.Common.ToolTipStyle.Office2007)
                return true;

            if (_superTipSettings.WordWrap)
                return true;

            return false;
        }

        public void ResetSupertipSettingsData()
        {
            // Puts every field that ShouldSerializeSupertipSettingsData checks back to the value
            // that makes it return false.
            _superTipSettings.FooterImage = null;
            _superTipSettings.FooterImageIndex = -1;
            _superTipSettings.FooterImageKey = "";
            _superTipSettings.FooterText = "";

            _superTipSettings.HeaderImage = null;
            _superTipSettings.HeaderImageIndex = -1;
            _superTipSettings.HeaderImageKey = "";
            _superTipSettings.HeaderText = "";

            _superTipSettings.Image = null;
            _superTipSettings.ImageIndex = -1;
            _superTipSettings.ImageKey = "";

            _superTipSettings.Text = "";
            _superTipSettings.ToolTipStyle = Janus.Windows.Common.ToolTipStyle.Office2007;
            _superTipSettings.WordWrap = false;
        }

        [DefaultValue(true)]
        [Description("Specifies whether the items in the group can change its SizeStyle and display properties to fit in the area of the Ribbon.")]
        public bool AllowAutoSizeItems
        {
            get { return _allowAutoSizeItems; }
            set
            {
                // A change triggers a parent refresh, since it affects how items are sized.
                if (_allowAutoSizeItems != value)
                {
                    _allowAutoSizeItems = value;
                    this.RefreshParent("AllowAutoSizeItems");
                }
            }
        }
        [DefaultValue(0)]
        [Description("Indicates the space between the items in the group")]
        public int ItemsSpace
        {
            get { return _itemsSpace; }
            set
            {
                if (_itemsSpace != value)
                {
                    // This check runs only after the inequality test, so assigning the current
                    // value never throws. A negative new value throws before anything is stored.
                    if (value < 0)
                        throw new ArgumentException("ItemsSpace must be equal to or greater than 0.");
                    _itemsSpace = value;
                    this.RefreshParent("ItemsSpace");
                }
            }
        }

        #region Dial button

        [Description("Specifies whether the option button on the group's footer is visible.")]
        [DefaultValue(false)]
        public bool DialogButtonVisible
        {
            get { return _dialogButtonVisibility; }
            set
            {
                if (_dialogButtonVisibility != value)
                {
                    _dialogButtonVisibility = value;
                    // The refresh uses the name DialogButtonVisibility, matching the layout key
                    // rather than the property name.
                    RefreshParent("DialogButtonVisibility");
                }
            }
        }
        #endregion

        [Description("Specifies whether the items will be vertically centered in the group.")]
        [DefaultValue(false)]
        public bool CenterItems
        {
            get { return _centerItems; }
            set
            {
                // A change triggers a parent refresh so the new vertical placement is laid out.
                if (_centerItems != value)
                {
                    _centerItems = value;
                    this.RefreshParent("CenterItems");
                }
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Represents the object that holds the the color and FontStyle used to draw the group´s text.")]
        public RibbonForegroundStyle ForegroundStyle
        {
            // Getter only. The designer serializes the object's content, and Serialize writes it
            // only when IsSet reports true.
            get { return foregroundStyle; }
        }

        #endregion
		
		#region Overrides

        public override ISite Site
        {
            get
            {
                return base.Site;
            }
            set
            {
                // Overridden so that assigning a site also runs SetDesignMode, after the base has
                // stored the site.
                base.Site = value;
                this.SetDesignMode();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Each child is detached from this group, with parent and CommandsOwner cleared,
            // before it is disposed. The loop walks by index up to the current Count.
            if (disposing && _commands != null)
            {
                for (int i = 0; i < _commands.Count; i++)
                {
                    CommandBase cmd = _commands[i];
                    cmd.SetParentCommand(null);
                    cmd.CommandsOwner = null;

                    cmd.Dispose();
                }
            }

            base.Dispose(disposing);
        }

		internal override CommandType CommandType
		{
			get { return CommandType.RibbonGroup; }
		}

        internal override void InitializeFields()
        {
            // The base fields are set first, then the group's own defaults. These match the
            // DefaultValue attributes and the fallbacks in Deserialize: empty text and key tips,
            // ItemsSpace 0, ImageIndex -1, auto-sizing on.
            base.InitializeFields();

            _commands = new CommandCollection(this, false);

            this._text = "";
            this._keyTip = "";
            this._itemsSpace = 0;
            this._imageIndex = -1;
            this._allowAutoSizeItems = true;
            this._superTipSettings = new SuperTipSettings();
            // Both supertip settings objects use this group as their ImageListProvider, so their
            // index and key images resolve against it.
            _superTipSettings.ImageListProvider = this;
            this._dialogButtonSuperTipSettings = new SuperTipSettings();
            this._dialogButtonSuperTipSettings.ImageListProvider = this;
            this._dialogButtonKeyTip = "";
            // The default merge type is kept separately from MergeType, so it stays available
            // after MergeType is changed.
            this.defaultMergeType = CommandMergeType.MergeItems;
            this.MergeType = this.defaultMergeType;

            this.foregroundStyle = new RibbonForegroundStyle(this);
        }

        internal override bool SearchShortcut(Shortcut shortcut, Control inputControl, Message msg)
        {
            // A hidden or disabled group answers false without asking its children.
            if (!this.Visible || !this.Enabled)
            {
                return false;
            }
            // Children are asked in collection order, and the first one that handles the shortcut
            // ends the search.
            foreach (CommandBase command in this.Commands)
            {
                if (command.SearchShortcut(shortcut, inputControl, msg))
                {
                    return true;
                }
            }
            return false;
        }

		public override object Clone()
		{
			// Builds a copy with no ParentCommand or RibbonTab. Image, Icon and Tag references are
			// shared with the original. Children, both supertip settings and the foreground style
			// are cloned and tied to the new group.
			RibbonGroup newItem = new RibbonGroup();
			newItem._allowAutoSizeItems = _allowAutoSizeItems;
			newItem._centerItems = _centerItems;
			// Commands are cloned with the new group as owner, so the copy's children do not point
			// back at the original.
			newItem._commands = this.Commands.Clone(newItem);
			newItem.Enabled = this.Enabled;
			newItem._icon = _icon;
			newItem._image = _image;
			newItem._imageIndex = _imageIndex;
			newItem._imageKey = _imageKey;
			// Unlike the neighbouring fields, this goes through the setter, so a non-zero value
			// also calls RefreshParent on the copy.
			newItem.ItemsSpace = this.ItemsSpace;
			newItem.Key = this.Key;
			newItem._keyTip = _keyTip;
			newItem._dialogButtonKeyTip = _dialogButtonKeyTip;
            newItem._dialogButtonVisibility = _dialogButtonVisibility;
            newItem.AllowAddToQuickAccessBar = this.AllowAddToQuickAccessBar;
            if (_superTipSettings != null)
            {
                newItem._superTipSettings = _superTipSettings.Clone();
                // A cloned settings object would otherwise still use the original group as image
                // list provider.
                newItem._superTipSettings.ImageListProvider = newItem;
            }
            if (_dialogButtonSuperTipSettings != null)
            {
                newItem._dialogButtonSuperTipSettings = _dialogButtonSuperTipSettings.Clone();
                newItem._dialogButtonSuperTipSettings.ImageListProvider = newItem;
            }
			newItem.Tag = this.Tag;
			newItem._text = _text;
			newItem.Visible = this.Visible;
            // Cloned with the copy as owner, for the same reason as the supertip settings.
            newItem.foregroundStyle = foregroundStyle.Clone(newItem);
			return newItem;
		}

        /// <summary>
		/// Serializes the item to the specified <see cref="JanusLayoutWriter"/>.
		/// </summary>
		/// <param name="writer">The writer to serialize settings to.</param>
		internal override void Serialize(JanusLayoutWriter writer)
		{
			// Writes only values that differ from Deserialize's fallbacks. For example,
			// AllowAutoSizeItems is written only when false and ImageIndex only when not -1, so a
			// group left at defaults adds nothing beyond the base entries.
			base.Serialize(writer);
			if (!_allowAutoSizeItems)
			{
				writer.AddValue("AllowAutoSizeItems", _allowAutoSizeItems);
			}
            if (_centerItems)
            {
                writer.AddValue("CenterItems", _centerItems);
            }
			if (_commands.Count > 0)
			{
				writer.AddValue("Commands", _commands);
			}
            if (foregroundStyle.IsSet())
            {
                writer.AddValue("ForegroundStyle", foregroundStyle);
            }
            if (_icon != null)
			{
				writer.AddValue("Icon", _icon);
			}
            if (_image != null)
            {
                writer.AddValue("Image", _image);
            }
            if (_imageIndex != -1)
            {
                writer.AddValue("ImageIndex", _imageIndex);
            }
            // Written whenever it is non-null, including an empty string.
            if (_imageKey != null)
            {
                writer.AddValue("ImageKey", _imageKey);
            }
			if (_itemsSpace != 0)
			{
				writer.AddValue("ItemsSpace", _itemsSpace);
			}
			if (_keyTip.Length > 0)
			{
				writer.AddValue("KeyTip", _keyTip);
			}

            if (_dialogButtonKeyTip.Length > 0)
            {
                writer.AddValue("DialogButtonKeyTip", _dialogButtonKeyTip);
            }


            if (_dialogButtonVisibility)
            {
                // Stored under DialogButtonVisibility, the same name Deserialize reads.
                writer.AddValue("DialogButtonVisibility", _dialogButtonVisibility);
            }

            // Each supertip settings object is written only when its IsEmpty reports false.
            if (_dialogButtonSuperTipSettings != null && !_dialogButtonSuperTipSettings.IsEmpty)
            {
                writer.AddValue("DialogButtonSuperTipSettings", _dialogButtonSuperTipSettings);
            }

            if (_superTipSettings != null && !_superTipSettings.IsEmpty)
            {
                writer.AddValue("SuperTipSettings", _superTipSettings);
            }
			if (_text.Length > 0)
			{
				writer.AddValue("Text", _text);
			}
		}

		internal override void Deserialize(JanusLayoutReader reader)
		{
			// The base values are read first, then the group's own values, then the child
			// commands. Every own value is assigned, using its default when the entry is missing,
			// so loading onto an existing group replaces its earlier state instead of merging with
			// it.
			base.Deserialize(reader);
            _allowAutoSizeItems = (bool)JanusLayoutReader.GetPropertyValue(reader, "AllowAutoSizeItems", typeof(bool), true);
            _centerItems = (bool)JanusLayoutReader.GetPropertyValue(reader, "CenterItems", typeof(bool), false);
            PropertyValue val = reader["ForegroundStyle"];
            // When ForegroundStyle is missing, the existing object is reset rather than replaced,
            // so the same instance stays in use.
            if (val != null)
                val.DeserializeObject(foregroundStyle);
            else
                foregroundStyle.Reset();

            val = reader["SuperTipSettings"];
            // When present, the data is read into the current settings object through the
            // property. When absent, a fresh object is created and pointed back at this group as
            // image list provider.
            if (val != null)
                val.DeserializeObject(SuperTipSettings);
            else
            {
                _superTipSettings = new SuperTipSettings();
                _superTipSettings.ImageListProvider = this;
            }

            val = reader["DialogButtonSuperTipSettings"];
            // Same handling as the group supertip, for the dialog button settings.
            if (val != null)
                val.DeserializeObject(DialogButtonSuperTipSettings);
            else
            {
                _dialogButtonSuperTipSettings = new SuperTipSettings();
                _dialogButtonSuperTipSettings.ImageListProvider = this;
            }
            // Fields are assigned directly, bypassing the setters, so no per-value RefreshParent
            // and no null or range checks run while loading.
            _icon = (Icon)JanusLayoutReader.GetPropertyValue(reader, "Icon", typeof(Icon), null);
            _image = (Image)JanusLayoutReader.GetPropertyValue(reader, "Image", typeof(Image), null);
            _imageIndex = (int)JanusLayoutReader.GetPropertyValue(reader, "ImageIndex", typeof(int), -1);
            _imageKey = (string)JanusLayoutReader.GetPropertyValue(reader, "ImageKey", typeof(string), "");
            _itemsSpace = (int)JanusLayoutReader.GetPropertyValue(reader, "ItemsSpace", typeof(int), 0);
            _keyTip = (string)JanusLayoutReader.GetPropertyValue(reader, "KeyTip", typeof(string), "");
            _dialogButtonVisibility = (bool)JanusLayoutReader.GetPropertyValue(reader, "DialogButtonVisibility", typeof(bool), false);
            _text = (string)JanusLayoutReader.GetPropertyValue(reader, "Text", typeof(string), "");
            _dialogButtonKeyTip = (string)JanusLayoutReader.GetPropertyValue(reader, "DialogButtonKeyTip", typeof(string), "");

            // Child commands are loaded last, after the group's own values.
            DeserializeItems(reader);
		}

		#endregion

		#region Private members

        private void SetDesignMode()
        {
            
        }
        private void DeserializeItems(JanusLayoutReader reader)
        {
            // When the reader has a Commands entry, it is read into the existing collection
            // instance, so the collection keeps this group as its owner.
            PropertyValue val = reader["Commands"];
            if (val != null)
                val.DeserializeObject(_commands);
            else
            {
                for (int i = 0; i < _commands.Count; i--, i++)
                    _commands[i].Dispose();
            }
        }
		#endregion
    }
}
