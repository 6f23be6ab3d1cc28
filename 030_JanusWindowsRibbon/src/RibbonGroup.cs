/*
 * Represents a ribbon group that owns a collection of child commands and passes container
 * notifications (add, remove, click, drop-down open and close) up to its own
 * CommandsContainerParent, returning null or false when it has none. When one child acting as an
 * option button becomes checked, the group unchecks the other option buttons among its direct
 * children. The group also holds the shrunk-state image settings, key tips, two supertips and a
 * dialog-button flag and event. The fields get their defaults in InitializeFields rather than in
 * the constructors. Serialize writes only values that differ from those defaults, and Deserialize
 * reads every value back, falling back to the same defaults.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.Common.Design;
using Janus.Windows.Common.Layouts;
using System.Drawing.Design;
using Janus.Windows.Ribbon.Design;

namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// Represents a group of commands in the Ribbon control.
    /// </summary>
    [Designer(typeof(RibbonGroupDesigner))]
    public class RibbonGroup : CommandBase, ICommandsContainer, ICommandBarObjectProvider, IKeyTipObject
    {
        #region Constants

        // Property names
        private const string propDialogButtonVisible = "DialogButtonVisible";
        /// <summary>
        /// These names serve both as the keys written by Serialize and as the names passed to
        /// InvalidateProperty, so renaming one changes the stored layout format.
        /// </summary>
        private const string propItemsSpace = "ItemsSpace";
        private const string propAllowAutoSizeItems = "AllowAutoSizeItems";
        private const string propCenterItems = "CenterItems";
        
        #endregion

        #region Events

        #region DialogButtonClick

        /// <summary>
        /// Private key under which DialogButtonClick handlers are kept in the shared Events list;
        /// being static, one key serves every instance.
        /// </summary>
        private static readonly object EventDialogButtonClick = new object();

        /// <summary>
        /// Occurs when the option button is clicked.
        /// </summary>
        [Description("Occurs when the option button is clicked.")]
        public event EventHandler DialogButtonClick
        {
            // Handlers go into the Events list rather than a field, so adding or removing them
            // costs no per-instance storage until used.
            add { this.Events.AddHandler(EventDialogButtonClick, value); }
            remove { this.Events.RemoveHandler(EventDialogButtonClick, value); }
        }
        /// <summary>
        /// Raises the <see cref="DialogButtonClick"/> event.
        /// </summary>
        protected virtual void OnDialogButtonClick(EventArgs e)
        {
            // The handler is read once into a local, so the null test and the call see the same
            // delegate.
            EventHandler handler = Events[EventDialogButtonClick] as EventHandler;
            if (handler != null)
                handler(this, e);
        }

        #endregion

        #endregion
        #region Fields

        private Image _image;
        /// <summary>
        /// -1 means no image-list index is selected; this is the default from InitializeFields and
        /// Deserialize.
        /// </summary>
        private int imageIndex;
        private Icon icon;
        private string text;
        private int itemsSpace;
        /// <summary>
        /// Created in InitializeFields with this group as owner; Clone gives the copy its own
        /// collection instead of sharing this one.
        /// </summary>
        private CommandCollection commands;
        private SuperTipSettings _superTipSettings;
        private bool _allowAutoSizeItems;
        /// <summary>
        /// Only read and written through ParentTab; nothing in this class sets it.
        /// </summary>
        private RibbonTab _parentTab;
        private bool dialogButtonVisible;
        private bool _centerItems;
        private string imageKey;
        private string keyTip;
        private string dialogButtonKeyTip; 
        /// <summary>
        /// Holds the text color and font style; Serialize writes it only when NeedSerialize reports
        /// a change, and Deserialize resets it when absent.
        /// </summary>
        private RibbonForegroundStyle foreColorEx;
        private SuperTipSettings _dialogButtonSuperTipSettings;

        #endregion
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonGroup"/> class.
        /// </summary>
        public RibbonGroup()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonGroup "/> class with the specified key.
        /// </summary>
        /// <param name="key">The Key of the RibbonGroup</param>
        public RibbonGroup(string key)
            : base(key)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonGroup "/> class with the specified key and text.
        /// </summary>
        /// <param name="key">The Key of the RibbonGroup</param>
        /// <param name="text">The text of the RibbonGroup</param>
        public RibbonGroup(string key, string text)
            : base(key)
        {
            // Key is assigned again after base(key); going through the Text setter means a null
            // text throws ArgumentNullException and the change is invalidated.
            this.Key = key;
            this.Text = text;
        }


        #endregion

        #region ICommandsContainer Members
        void ICommandsContainer.InsertCommand(int index, CommandBase command)
        {
            // The group adds nothing of its own when inserting; the collection does the work.
            this.Commands.Insert(index, command);
        }

        void ICommandsContainer.RemoveCore(CommandBase command)
        {
            Commands.RemoveCore(command);
        }

        void ICommandsContainer.CommandAdded(CommandBase command)
        {
            // Each notification below is forwarded unchanged to the parent container; a group that
            // is not yet attached simply drops it.
            if (CommandsContainerParent != null)
                CommandsContainerParent.CommandAdded(command);
        }

        void ICommandsContainer.CommandRemoved(CommandBase command)
        {
            if (CommandsContainerParent != null)
                CommandsContainerParent.CommandRemoved(command);
        }

        void ICommandsContainer.CommandClicked(CommandEventArgs e)
        {
            if (CommandsContainerParent != null)
                CommandsContainerParent.CommandClicked(e);
        }

        /// <summary>
        /// With no parent the group answers false, so a detached group never reports a drop-down as
        /// handled.
        /// </summary>
        bool ICommandsContainer.CommandDropDownClosing(DropDownClosingEventArgs e)
        {
            if (CommandsContainerParent != null)
                return CommandsContainerParent.CommandDropDownClosing(e);
            return false;
        }

        void ICommandsContainer.CommandDropDownClosed(CommandEventArgs e)
        {
            if (CommandsContainerParent != null)
                CommandsContainerParent.CommandDropDownClosed(e);
        }

        void ICommandsContainer.CommandDropDownOpened(CommandEventArgs e)
        {
            if (CommandsContainerParent != null)
                CommandsContainerParent.CommandDropDownOpened(e);
        }

        bool ICommandsContainer.CommandDropDownOpening(CommandCancelEventArgs e)
        {
            if (CommandsContainerParent != null)
                return CommandsContainerParent.CommandDropDownOpening(e);

            return false;
        }

        /// <summary>
        /// The Ribbon is found through the parent chain, so it is null until the group is placed in
        /// a container.
        /// </summary>
        Ribbon ICommandsContainer.Ribbon
        {
            get
            {
                if (CommandsContainerParent != null)
                    return CommandsContainerParent.Ribbon;
                return null;
            }
        }

        RibbonContextMenu ICommandsContainer.RibbonContextMenu
        {
            get
            {
                if (CommandsContainerParent != null)
                    return CommandsContainerParent.RibbonContextMenu;
                return null;
            }
        }

        CommandType ICommandsContainer.CommandType
        {
            get { return CommandType.RibbonGroup; }
        }

        CommandSizeStyle ICommandsContainer.DefaultSizeStyle
        {
            // Children that take the default size style are laid out as large items inside a
            // group.
            get { return CommandSizeStyle.Large; }
        }

        bool ICommandsContainer.IsEnabled
        {
            get { return IsEnabled; }
        }

        /// <summary>
        /// The Contains check makes this a no-op for a command that is not, or is no longer, in
        /// this group, so a second notification for the same command does nothing.
        /// </summary>
        void ICommandsContainer.CommandDisposed(CommandEventArgs e)
        {
            if (this.Commands.Contains(e.Command))
                this.Commands.Remove(e.Command);
        }

        BoxStyle ICommandsContainer.LayoutDirection
        {
            // Children are stacked vertically inside the group.
            get { return BoxStyle.Vertical; }
        }

        bool ICommandsContainer.CanBeParentTo(CommandType commandType)
        {
            // Nine child types are accepted; any other, for example another RibbonGroup, returns
            // false.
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

        /// <summary>
        /// Keeps option buttons mutually exclusive within this group: with option buttons A, B and
        /// C, checking B sets A and C to unchecked. Only direct children are visited, and buttons
        /// without ActAsOptionButton are left alone.
        /// </summary>
        void ICommandsContainer.CommandCheckedChanged(CommandEventArgs e)
        {
            ButtonCommand checkedButton = e.Command as ButtonCommand;
            // Unchecking is ignored, so clearing a button never affects its siblings; if setting
            // Checked to false raises this notification again, this test ends it.
            if (checkedButton != null && checkedButton.Checked && checkedButton.ActAsOptionButton)
            {
                foreach (CommandBase command in Commands)
                {
                    ButtonCommand button = command as ButtonCommand;
                    // The casts to object force a reference comparison, so the button that was
                    // just checked is skipped even if an equality operator is overloaded.
                    if (button != null && (object)button != (object)e.Command && button.ActAsOptionButton)
                        button.Checked = false;
                }
            }
        }
        #endregion

        #region IKeyTipObject Members

        bool IKeyTipObject.HasKeyTip
        {
            // keyTip is never null through the setter, InitializeFields or the Deserialize
            // default, so an empty string is what means no key tip.
            get { return keyTip.Length > 0; }
        }

        string IKeyTipObject.KeyTip
        {
            get { return keyTip; }
        }

        #endregion

        /// <summary>
        /// Gets or sets the parent tab.
        /// </summary>
        internal RibbonTab ParentTab
        {
            get
            {
                return _parentTab;
            }
            set
            {
                // Assigned without any invalidation or notification.
                _parentTab = value;
            }
        }

        #region Public members

        /// <summary>
        /// Specifies the key combination that will activate the RibbonGroup
        /// </summary>
        [Description("Represents the letter to press after the Alt key to activate the command.")]
        [DefaultValue("")]
        public string KeyTip
        {
            get
            {
                return this.keyTip;
            }
            set
            {
                // Null is rejected; use an empty string to clear the key tip, which also keeps it
                // out of Serialize. Unlike Text, a change does not call InvalidateProperty.
                if (value == null)
                    throw new ArgumentNullException("KeyTip");
                if (this.keyTip != value)
                    this.keyTip = value;
            }
        }
        /// <summary>
        /// Accesss the key tip of the dialog button
        /// </summary>
        [Description("Represents the character used as the key tip for the dialog button.")]
        [DefaultValue("")]
        public string DialogButtonKeyTip
        {
            get
            {
                return this.dialogButtonKeyTip;
            }
            set
            {
                // Same rule as KeyTip: null throws, empty means none, and Serialize writes it only
                // when non-empty.
                if (value == null)
                    throw new ArgumentNullException("DialogButtonKeyTip");

                if (this.dialogButtonKeyTip != value)
                    this.dialogButtonKeyTip = value;
            }
        }

        /// <summary>
        /// Gets the <see cref="Janus.Windows.Common.SuperTipSettings"/> used to customize the SuperTip of the dialog button.
        /// </summary>
        [Editor(typeof(SuperTipSettingsEditor), typeof(UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Represents the settings used to customize the supertip of the dialog button.")]
        [TypeConverter(typeof(SuperTipSettingsConverter))]
        public SuperTipSettings DialogButtonSuperTipSettings
        {
            // Read-only, but Deserialize replaces the object when the layout has no entry for it,
            // so a reference taken earlier can stop being the group's settings.
            get { return this._dialogButtonSuperTipSettings; }
        }

        /// <summary>
        /// Gets or sets the image displayed on the group when it is shrunk.
        /// </summary>
        [Description("Reppresents the image displayed on the group when it is shrunk.")]
        [Editor(typeof(ImageEditor), typeof(UITypeEditor))]
        [DefaultValue(null)]
        [Localizable(true)]
        public Image Image
        {
            get
            {
                return _image;
            }
            set
            {
                // Images are compared by reference; InvalidateProperty runs only when a different
                // object is assigned.
                if (this._image != value)
                {
                    this._image = value;
                    InvalidateProperty("Image");
                }
            }
        }

        /// <summary>
        /// Gets or sets the image list index value of the image displayed on the control.
        /// </summary>
        [Description("Represents the image list index value of the image displayed on the group when it is shrunk.")]
        [Editor(typeof(ImageIndexEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(ImageIndexConverter))]
        [Localizable(true)]
        [DefaultValue(-1)]
        public int ImageIndex
        {
            get { return imageIndex; }
            set
            {
                // Setting the value it already has skips the invalidation.
                if (this.imageIndex != value)
                {
                    imageIndex = value;
                    InvalidateProperty("ImageIndex");
                }
            }
        }

        /// <summary>
        /// Gets or sets the key accessor for the image in the ImageList displayed on the control.
        /// </summary>
        [Description("Represents the key accessor for the image in the ImageList displayed on the group when it is shrunk.")]
        [Editor(typeof(ImageKeyEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(ImageKeyConverter))]
        [Localizable(true)]
        [DefaultValue(null)]
        public string ImageKey
        {
            get { return this.imageKey; }
            set
            {
                if (this.imageKey != value)
                {
                    this.imageKey = value;
                    InvalidateProperty("ImageKey");
                }
            }
        }

        /// <summary>
        /// Gets or sets the icon displayed on the image.
        /// </summary>
        [Description("Represents the Icon displayed on the displayed on the group when it is shrunk..")]
        [Localizable(true)]
        [DefaultValue(null)]
        public Icon Icon
        {
            get { return icon; }
            set
            {
                if (this.icon != value)
                {
                    icon = value;
                    InvalidateProperty("Icon");
                }
            }
        }

        /// <summary>
        /// Gets or sets the text displayed on the control.
        /// </summary>
        [Localizable(true)]
        [DefaultValue("")]
        [Description("Represents the text displayed on the group.")]
        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                // Null throws before the comparison, so Text stays non-null and Serialize can test
                // its Length safely.
                if (value == null)
                    throw new ArgumentNullException("Text");
                if (this.text != value)
                {
                    text = value;
                    InvalidateProperty("Text");
                }
            }
        }

        /// <summary>
        /// Gets the commands contained in RibbonGroup.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CommandCollection Commands
        {
            // No setter; the collection is replaced only by Clone on the copy, and Deserialize
            // fills the existing instance.
            get { return commands; }
        }

        /// <summary>
        /// Gets the <see cref="Janus.Windows.Common.SuperTipSettings"/> used to customize the SuperTip of the group.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Represents the settings used to customize the supertip of the command.")]
        [TypeConverter(typeof(SuperTipSettingsConverter))]
        [Editor(typeof(SuperTipSettingsEditor), typeof(UITypeEditor))]
        public SuperTipSettings SuperTipSettings
        {
            get {
                // Created in InitializeFields with this group as ImageListProvider, so supertip
                // images resolve through the group.
                return _superTipSettings; }
        }

        /// <summary>
        ///  Gets or sets if the items in the group can change their size to fit in the area of the Ribbon.
        /// </summary>
        [DefaultValue(true)]
        [Description("Specifies whether the items in the group can change its SizeStyle and display properties to fit in the area of the Ribbon.")]
        public bool AllowAutoSizeItems
        {
            get { return _allowAutoSizeItems; }
            set
            {
                // Only a real change invalidates; the default is true, which is why Serialize
                // writes this only when false.
                if (this._allowAutoSizeItems != value)
                {
                    _allowAutoSizeItems = value;
                    InvalidateProperty(propAllowAutoSizeItems);
                }
            }
        }

        /// <summary>
        /// Gets or sets the space between the items in the group.
        /// </summary>
        [Description("Indicates the space between the items in the group")]
        [DefaultValue(0)]
        public int ItemsSpace
        {
            get
            {
                return itemsSpace;
            }
            set
            {
                if (this.itemsSpace != value)
                {
                    // Validation runs only when the value changes, so setting the same value never
                    // throws; with a current value of 0, setting -1 throws ArgumentException and
                    // leaves the field at 0.
                    if (value < 0)
                        throw new ArgumentException("ItemSize values cannot be negative. Only a vaue of 0 is permited"
                                                    + " to synchronize groups with different values");

                    itemsSpace = value;
                    InvalidateProperty("ItemsSpace");
                }
            }
        }

        /// <summary>
        /// Gets or sets if the option button of the group is visible
        /// </summary>
        [DefaultValue(false)]
        [Description("Specifies whether the option button on the group's footer is visible.")]
        public bool DialogButtonVisible
        {
            get { return dialogButtonVisible; }
            set
            {
                if (dialogButtonVisible != value)
                {
                    this.dialogButtonVisible = value;
                    // Invalidates under the same name that Serialize uses for this property.
                    InvalidateProperty(propDialogButtonVisible);
                }
            }
        }

        /// <summary>
        /// Gets or sets if the items in the group are vertically centered if there is enough space available between its footer and the group title
        /// </summary>
        [Description("Specifies whether the items will be vertically centered in the group.")]
        [DefaultValue(false)]
        public bool CenterItems
        {
            get
            {
                return _centerItems;
            }
            set
            {
                if (this._centerItems != value)
                {
                    _centerItems = value;
                    // Invalidates under the same name Serialize uses; Serialize writes the value
                    // only when true.
                    InvalidateProperty(propCenterItems);
                }
            }
        }

        /// <summary>
        /// Gets a reference to the RibbonForegroundStyle object that holds the the color and FontStyle used to draw the group´s text.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Represents the object that holds the the color and FontStyle used to draw the group´s text.")]
        public RibbonForegroundStyle ForegroundStyle
        {
            // No setter; Clone and Deserialize change the object's content or give the copy its
            // own instance.
            get { return foreColorEx; }
        }
        /// <summary>
        /// Gets or sets the site of the RibbonGroup.
        /// </summary>
        public override ISite Site
        {
            get
            {
                return base.Site;
            }
            set
            {
                base.Site = value;
                // The base site is set first, then UpdateSite runs.
                UpdateSite();
            }
        }
        #endregion

        #region Overriden members

        /// <summary>
        /// Releases the unmanaged resources used by the Ribbon.RibbonGroup and optionally releases the
        /// managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Children are detached from the ribbon and from this group as owner before each is
            // disposed; the loop advances i after every Dispose, so it expects the collection not
            // to shrink while it runs.
            if (disposing && this.commands != null)
            {
                for (int i = 0; i < this.commands.Count; i++)
                {
                    CommandBase command = this.commands[i];
                    command.SetRibbon(null);
                    command.CommandsOwner = null;
                    command.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets the Command Type.
        /// </summary>
        internal override CommandType CommandType
        {
            get { return CommandType.RibbonGroup; }
        }


        /// <summary>
        /// Initializes the fields of the command.
        /// </summary>
        internal override void InitializeFields()
        {
            // Base defaults are set first, then this group's own defaults, which match the
            // DefaultValue attributes: empty text and key tips, ItemsSpace 0, ImageIndex -1 and
            // AllowAutoSizeItems true.
            base.InitializeFields();
            commands = new CommandCollection(this, false);
            text = "";
            keyTip = "";
            itemsSpace = 0;
            imageIndex = -1;
            _allowAutoSizeItems = true;
            _superTipSettings = new SuperTipSettings();
            // Both supertips point back at this group as ImageListProvider; Clone and Deserialize
            // redo this whenever they create a new supertip object.
            _superTipSettings.ImageListProvider = this;
            _dialogButtonSuperTipSettings = new SuperTipSettings();
            _dialogButtonSuperTipSettings.ImageListProvider = this;
            dialogButtonKeyTip = "";
            // A group merges by default with MergeItems, and the value is also pushed to the base
            // MergeType.
            _mergeType = CommandMergeType.MergeItems;
            base.MergeType = _mergeType;
            foreColorEx = new RibbonForegroundStyle(this);
        }

        /// <summary>
        /// This method is intended to be used internally. 
        /// Determines if a shortcut is assigned to this command or any of its child commands.
        /// </summary>
        internal override bool SearchShortcut(Shortcut shortcut, Control inputControl, Message msg)
        {
            // A hidden or disabled group hides its children's shortcuts as well; otherwise the
            // first child that matches wins and the search stops.
            if (!Visible || !Enabled)
                return false;

            foreach (CommandBase command in Commands)
            {
                if (command.SearchShortcut(shortcut, inputControl, msg))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns a clone of the command.
        /// </summary>
        public override object Clone()
        {
            // Most fields are copied directly, bypassing the setters, so no InvalidateProperty
            // runs on the copy; ItemsSpace goes through its setter, which cannot throw because the
            // source value is already non-negative.
            RibbonGroup clone = new RibbonGroup();
            clone._allowAutoSizeItems = _allowAutoSizeItems;
            clone._centerItems = _centerItems;
            // The command collection is cloned with the new group as owner, so the copy's children
            // are separate from this group's children.
            clone.commands = commands.Clone(clone);
            clone.Enabled = Enabled;
            clone.icon = icon;
            clone._image = _image;
            clone.imageIndex = imageIndex;
            clone.imageKey = imageKey;
            clone.ItemsSpace = ItemsSpace;
            clone.Key = Key;
            clone.keyTip = keyTip;
            clone.dialogButtonKeyTip = dialogButtonKeyTip;
            clone.dialogButtonVisible = dialogButtonVisible;
            clone.AllowAddToQuickAccessBar = AllowAddToQuickAccessBar;
            // Cloned supertips are pointed at the clone as ImageListProvider; otherwise the copy
            // would resolve images through this group.
            if (_superTipSettings != null)
            {
                clone._superTipSettings = _superTipSettings.Clone();
                clone._superTipSettings.ImageListProvider = clone;

            }
            if (_dialogButtonSuperTipSettings != null)
            {
                clone._dialogButtonSuperTipSettings = _dialogButtonSuperTipSettings.Clone();
                clone._dialogButtonSuperTipSettings.ImageListProvider = clone;
            }
            clone.Tag = Tag;
            clone.text = text;
            clone.Visible = Visible;
            // The foreground style is cloned with the copy as its owner. ParentTab is not copied.
            clone.foreColorEx = foreColorEx.Clone(clone);
            return clone;
        }

        /// <summary>
        /// Serializes the commandbase object into an Xml element.
        /// </summary>
        internal override void Serialize(JanusLayoutWriter writer)
        {
            // Only values that differ from the InitializeFields defaults are written. For example,
            // a group with default settings, no commands and Text "Clipboard" adds only the base
            // values and the text entry.
            base.Serialize(writer);

            // Written only when false, because true is the default Deserialize assumes when the
            // entry is absent.
            if (!_allowAutoSizeItems)
                writer.AddValue(propAllowAutoSizeItems, _allowAutoSizeItems);

            if (_centerItems)
                writer.AddValue(propCenterItems, _centerItems);

            if (commands.Count > 0)
                writer.AddValue(propCommands, commands);

            if (foreColorEx.NeedSerialize())
                writer.AddValue("ForegroundStyle", foreColorEx);

            if (icon != null)
                writer.AddValue("Icon", icon);

            if (_image != null)
                writer.AddValue(propImage, _image);

            if (imageIndex != -1)
                writer.AddValue("ImageIndex", imageIndex);

            // Written whenever imageKey is non-null, including an empty string.
            if (imageKey != null)
                writer.AddValue("ImageKey", imageKey);

            if (itemsSpace != 0)
                writer.AddValue(propItemsSpace, itemsSpace);

            if (keyTip.Length > 0)
                writer.AddValue("KeyTip", keyTip);

            if ( dialogButtonKeyTip.Length > 0 )
                writer.AddValue( "DialogButtonKeyTip", dialogButtonKeyTip );
            
            if (dialogButtonVisible)
                writer.AddValue(propDialogButtonVisible, dialogButtonVisible);
            
            // A supertip is skipped while IsEmpty, so untouched supertips leave no trace in the
            // layout.
            if (_dialogButtonSuperTipSettings != null && !_dialogButtonSuperTipSettings.IsEmpty)
                writer.AddValue("DialogButtonSuperTipSettings", _dialogButtonSuperTipSettings);
            
            if (_superTipSettings != null && !_superTipSettings.IsEmpty)
                writer.AddValue(propSuperTipSettings, _superTipSettings);

            if (text.Length > 0)
                writer.AddValue(propText, text);

            
        }

        /// <summary>
        /// Deserializes the commandbase object from an XmlElement element.
        /// </summary>
        internal override void Deserialize(JanusLayoutReader reader)
        {
            // Every property is read back, and any entry that is missing falls back to its
            // default, so loading a layout also clears values set before the call.
            base.Deserialize(reader);
            _allowAutoSizeItems = (bool) JanusLayoutReader.GetPropertyValue(reader, propAllowAutoSizeItems, typeof (bool),
                                                                            true);
            _centerItems = (bool) JanusLayoutReader.GetPropertyValue(reader, propCenterItems, typeof(bool), false);
            
            PropertyValue propValue;

            // foreColorEx
            propValue = reader["ForegroundStyle"];
            if (propValue != null)
            {
                // The existing style object is filled in place rather than replaced, so references
                // to ForegroundStyle stay valid.
                propValue.DeserializeObject(foreColorEx);
            }
            else
            {
                foreColorEx.Reset();
            }

            // _superTipSettings
            propValue = reader[propSuperTipSettings];
            // When present, the stored supertip is read into the current object; when absent, a
            // fresh one replaces it, bound to this group as image provider.
            if (propValue != null)
                propValue.DeserializeObject(SuperTipSettings);
            else
            {
                _superTipSettings = new SuperTipSettings();
                _superTipSettings.ImageListProvider = this;
            }

            // _dialogButtonSuperTipSettings
            propValue = reader["DialogButtonSuperTipSettings"];
            if (propValue != null)
                propValue.DeserializeObject(DialogButtonSuperTipSettings);
            else
            {
                _dialogButtonSuperTipSettings = new SuperTipSettings();
                _dialogButtonSuperTipSettings.ImageListProvider = this;
            }
            
            icon = (System.Drawing.Icon)JanusLayoutReader.GetPropertyValue(reader, "Icon",typeof(System.Drawing.Icon), null);

            _image = (System.Drawing.Image) JanusLayoutReader.GetPropertyValue(reader, propImage, typeof (System.Drawing.Image),  null );

            imageIndex = (int) JanusLayoutReader.GetPropertyValue(reader, "ImageIndex",typeof(int), -1);

            // An absent ImageKey is read back as an empty string, whereas InitializeFields leaves
            // it null.
            imageKey = (string) JanusLayoutReader.GetPropertyValue(reader, "ImageKey", typeof(string), "");
            
            itemsSpace = (int) JanusLayoutReader.GetPropertyValue(reader, "ItemsSpace",typeof(int), 0);
            
            keyTip = (string)JanusLayoutReader.GetPropertyValue(reader, "KeyTip", typeof(string), "");

            dialogButtonVisible = (bool) JanusLayoutReader.GetPropertyValue(reader, "DialogButtonVisible", typeof(bool), false);

            text = (string)JanusLayoutReader.GetPropertyValue(reader, "Text",typeof(string), "");

            // Commands are read last, after all the group's own properties are in place.
            dialogButtonKeyTip = (string)JanusLayoutReader.GetPropertyValue( reader, "DialogButtonKeyTip", typeof( string ), "" );
            // commands                   
            DeserializeCommands( reader );
        }

        void UpdateSite()
        {
        }

        private void DeserializeCommands(JanusLayoutReader reader)
        {
            // Absent commands mean an empty group. Decrementing i keeps the index at 0, so the
            // loop relies on each Dispose removing its command from the collection, as
            // CommandDisposed does; otherwise it would keep disposing the same first item.
            PropertyValue propValue = reader[propCommands];

            if (propValue != null) {
                // Stored commands are read into the existing collection, which keeps this group as
                // their owner.
                propValue.DeserializeObject(commands);
            } else {
                for (int i = 0; i < commands.Count; i++)
                {
                    commands[i].Dispose();
                    i--;
                }
            }
        }

        #endregion


        internal void OnDialogButtonClick()
        {            
            // Parameterless entry point for internal callers; it raises DialogButtonClick with
            // empty event data through the overridable method.
            OnDialogButtonClick(EventArgs.Empty);            
        }

        void ICommandBarObjectProvider.Invalidate()
        {
            // A command-bar invalidation request only clears the cached data held by the base
            // class.
            base.InvalidateCache();
        }
        
    
    }
}
