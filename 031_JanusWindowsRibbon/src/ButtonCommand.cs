/*
 * ButtonCommand is a ribbon command that carries display text with an optional '&' mnemonic, small
 * and large images given as Image, Icon, image-list index or image-list key, a key tip, a keyboard
 * shortcut, a checked state and supertip settings. Most property setters compare the old and new
 * values and call RefreshParent with the property name only on a real change, so the container
 * redraws just when something differs. Clicks can toggle Checked, and OnCheckedChanged tells the
 * parent command, updates the parent and then raises CheckedChanged, in that order. The defaults
 * set in InitializeFields (-1 indices, empty strings, Default styles) are the values Serialize
 * leaves out and Deserialize falls back to. Mouse input arrives through IMouseEventTarget, and
 * shortcut keys arrive through SearchShortcut.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Janus.Windows.Common;
using Janus.Windows.Ribbon.Design;
using Janus.Windows.Common.Layouts;
using System.Security.Policy;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Windows.Forms.ComponentModel;

namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// Besides CommandBase, the class implements IKeyTipProvider, IMouseEventTarget and
    /// IInvalidatable. Their members are written explicitly near the end of the class, so they can
    /// only be reached through those interfaces.
    /// </summary>
    public class ButtonCommand : CommandBase, IKeyTipProvider, IMouseEventTarget, IInvalidatable
    {

        /// <summary>
        /// Holds the text exactly as set, with any '&amp;' marker kept in place. It is never null:
        /// the setter rejects null, and both InitializeFields and Deserialize fall back to an empty
        /// string. Serialize depends on this when it reads Length.
        /// </summary>
        private string _Text;
      
        #region Private Members

        private string _keyTip;
        private Image _image;
        private Image _largeImage;
        private int _imageIndex;
        private int _largeImageIndex;
        private Icon _icon;
        private Icon _largeIcon;
        private string _description;
        private CommandStyle style;
        /// <summary>
        /// The settings object is replaced, not reset, by Clone and by Deserialize when no entry is
        /// found. Each time that happens, its ImageListProvider is pointed back at the command that
        /// owns it.
        /// </summary>
        internal SuperTipSettings _superTipSettings;
        private CommandSizeStyle sizeStyle;
        private Shortcut _shortcut;
        private string _imageKey;
        private string _largeImageKey;
        private bool _checked;
        private bool _checkOnClick;
        private RibbonForegroundStyle _ForegroundStyle;
        private RibbonForegroundStyle _DescriptionNormalForegroundStyle;
        private bool checkedAsOption;
        /// <summary>
        /// This value only means something while HasMnemonic is true. The Text setter clears
        /// HasMnemonic but leaves the previous character stored here.
        /// </summary>
        private char _mnemonic = '0';
        #endregion

        /// <summary>
        /// Initializes a new instance of the ButtonCommand class.
        /// </summary>
        public ButtonCommand()
        {
        }

        /// <summary>
        /// Initializes a new instance of the ButtonCommand class.
        /// </summary>
        public ButtonCommand(string key) : base(key)
        {
        }
        /// <summary>
        /// Initializes a new instance of the ButtonCommand class.
        /// </summary>
        public ButtonCommand(string key, string text)
            : this(key, text, -1)
        {
        }


        /// <summary>
        /// Initializes a new instance of the ButtonCommand class.
        /// </summary>
        public ButtonCommand(string key, string text, int imageIndex) : base(key)
        {

            Key = key;
            // Text is assigned through its property, so the mnemonic is parsed and the parent is
            // refreshed. The image index is written straight to the field, so no refresh is
            // requested for it.
            Text = text;
            _imageIndex = imageIndex;
        }

        /// <summary>
        /// Sets the baseline values that the serialization code compares against: empty strings,
        /// Default styles, Shortcut.None, and -1 for "no image-list index". The two foreground
        /// styles are created with this command as their owner, and the supertip gets this command
        /// as its ImageListProvider.
        /// </summary>
        internal override void InitializeFields()
        {
            base.InitializeFields();

            _Text = "";
            _keyTip = "";
            _description = "";
            style = CommandStyle.Default;
            sizeStyle = CommandSizeStyle.Default;
            _shortcut = Shortcut.None;
            _imageIndex = -1;
            _largeImageIndex = -1;

            _ForegroundStyle = new RibbonForegroundStyle(this);
            _DescriptionNormalForegroundStyle = new RibbonForegroundStyle(this);
            _superTipSettings = new SuperTipSettings();
            _superTipSettings.ImageListProvider = this;
        }

        /// <inheritdoc />
        public override ISite Site
        {
            get
            {
                return base.Site;
            }
            set
            {
                base.Site = value;
            }
        }

        /// <summary>
        /// Represents the text displayed on the command.
        /// </summary>
        [DefaultValue("")]
        [Description("Represents the text displayed on the command.")]
        [Localizable(true)]
        public string Text
        {
            get { return _Text; }
            set
            {
                // A null value throws, which keeps _Text non-null for every other member that
                // reads its length.
                if (value == null)
                {
                    throw new ArgumentNullException("Text");
                }

                // Assigning the same text again does nothing, so no mnemonic is re-parsed and no
                // parent refresh happens.
                if (_Text != value)
                {
                    _Text = value;
                    // Only the first '&' counts, and the character after it becomes the mnemonic.
                    // For example, "&Save" gives i = 0, and since 0 < 4 the mnemonic is 'S'.
                    // "Save&" gives i = 4, which equals Length - 1, so there is no mnemonic.
                    // "&&Save" gives the mnemonic '&'.
                    int i = _Text.IndexOf('&');
                    if (i != -1)
                    {
                        if (i < _Text.Length - 1)
                        {
                            HasMnemonic = true;
                            _mnemonic = _Text[i + 1];
                        }
                        else
                        {
                            HasMnemonic = false;
                        }
                    }
                    else
                    {
                        HasMnemonic = false;
                    }

                    // The parent is refreshed only after _Text and the mnemonic state have both
                    // been updated, so a redraw sees values that agree with each other.
                    RefreshParent("Text");
                }

            }
        }

        /// <summary>
        /// Hidden from the property grid. The character comes from the most recent Text assignment
        /// and should be read only when HasMnemonic is true.
        /// </summary>
        [Browsable(false)]
        public char Mnemonic
        {
            get { return _mnemonic; }
        }

        /// <summary>
        /// Represents the object that holds the the color and FontStyle used to draw the command´s text.
        /// </summary>
        [Description("Represents the object that holds the the color and FontStyle used to draw the command´s text.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RibbonForegroundStyle ForegroundStyle
        {
            get { return _ForegroundStyle; }
        }

        /// <summary>
        /// Represents the object that holds the the color and FontStyle used to draw the command´s description.
        /// </summary>
        [Description("Represents the object that holds the the color and FontStyle used to draw the command´s description.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RibbonForegroundStyle DescriptionForegroundStyle
        {
            get { return _DescriptionNormalForegroundStyle; }
        }

        /// <summary>
        /// Represents the letter to press after the Alt key to activate the command.
        /// </summary>
        [DefaultValue("")]
        [Description("Represents the letter to press after the Alt key to activate the command.")]
        [Localizable(true)]
        public string KeyTip
        {
            get
            {
                return _keyTip;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("KeyTip");
                }

                // Unlike most setters here, a changed key tip asks for no parent refresh. The
                // value is only stored, and it is later read through IKeyTipProvider.
                if (_keyTip != value)
                {
                    _keyTip = value;
                }
            }
        }

        /// <summary>
        /// Represents the shortcut key associated with the command.
        /// </summary>
        [Localizable(true)]
        [DefaultValue(Shortcut.None)]
        [System.ComponentModel.Description("Represents the shortcut key associated with the command.")]
        public Shortcut Shortcut
        {
            get { return _shortcut; }
            // Stored without any refresh. SearchShortcut compares incoming keys against this
            // value.
            set { _shortcut = value; }
        }

        /// <summary>
        /// Reppresents the image displayed on the command.
        /// </summary>
        [DefaultValue(null)]
        [System.ComponentModel.Editor(typeof(ImageEditor), typeof(UITypeEditor))]
        [Description("Reppresents the image displayed on the command.")]
        [Localizable(true)]
        public Image Image
        {
            get { return _image; }
            set
            {
                // Images are compared by reference, so assigning the same instance again triggers
                // no refresh.
                if (_image != value)
                {
                    _image = value;
                    RefreshParent("Image");
                }
            }
        }

        /// <summary>
        /// Reppresents the image displayed on the command when its SizeStyle is set to Large.
        /// </summary>
        [Description("Reppresents the image displayed on the command when its SizeStyle is set to Large.")]
        [Localizable(true)]
        [System.ComponentModel.Editor(typeof(ImageEditor), typeof(UITypeEditor))]
        [DefaultValue(null)]
        public Image LargeImage
        {
            get { return _largeImage; }
            set
            {
                if (_largeImage != value)
                {
                    _largeImage = value;
                    RefreshParent("LargeImage");
                }
            }
        }

        /// <summary>
        /// Represents the image list index value of the image displayed on the command.
        /// </summary>
        [TypeConverter(typeof(Design.ImageIndexConverter))]
        [System.ComponentModel.Editor(typeof(ImageIndexEditor), typeof(UITypeEditor))]
        [Description("Represents the image list index value of the image displayed on the command.")]
        [Localizable(true)]
        [DefaultValue(-1)]
        public int ImageIndex
        {
            get { return _imageIndex; }
            set
            {
                // A value of -1 means no image-list index. This is also the value that Serialize
                // leaves out.
                if (_imageIndex != value)
                {
                    _imageIndex = value;
                    RefreshParent("ImageIndex");
                }
            }
        }

        /// <summary>
        /// Represents the image list index value of the image displayed on the command when its SizeStyle is set to Large.
        /// </summary>
        [DefaultValue(-1)]
        [System.ComponentModel.Editor(typeof(LargeImageIndexEditor), typeof(UITypeEditor))]
        [Description("Represents the image list index value of the image displayed on the command when its SizeStyle is set to Large.")]
        [Localizable(true)]
        [TypeConverter(typeof(Design.ImageIndexConverter))]
        public int LargeImageIndex
        {
            get { return _largeImageIndex; }
            set
            {
                if (_largeImageIndex != value)
                {
                    _largeImageIndex = value;
                    RefreshParent("LargeImageIndex");
                }
            }
        }
        /// <summary>
        /// Represents the key accessor for the image in the ImageList displayed on the command.
        /// </summary>
        [Description("Represents the key accessor for the image in the ImageList displayed on the command.")]
        [DefaultValue(null)]
        [Localizable(true)]
        [TypeConverter(typeof(Design.ImageKeyConverter))]
        [System.ComponentModel.Editor(typeof(ImageKeyEditor), typeof(UITypeEditor))]
        public string ImageKey
        {
            get { return _imageKey; }
            set
            {
                // A null key is the default. Serialize writes any non-null key, including an empty
                // one.
                if (_imageKey != value)
                {
                    _imageKey = value;
                    RefreshParent("ImageKey");
                }
            }
        }

        /// <summary>
        /// Represents the key accessor for the image in the ImageList displayed on the command when its SizeStyle is set to Large.
        /// </summary>
        [TypeConverter(typeof(Design.ImageKeyConverter))]
        [Description("Represents the key accessor for the image in the ImageList displayed on the command when its SizeStyle is set to Large.")]
        [Localizable(true)]
        [System.ComponentModel.Editor(typeof(LargeImageKeyEditor), typeof(UITypeEditor))]
        [DefaultValue(null)]
        public string LargeImageKey
        {
            get { return _largeImageKey; }
            set
            {
                if (_largeImageKey != value)
                {
                    _largeImageKey = value;
                    RefreshParent("LargeImageKey");
                }
            }
        }

        /// <summary>
        /// Represents the Icon displayed on the command.
        /// </summary>
        [DefaultValue(null)]
        [Description("Represents the Icon displayed on the command.")]
        [Localizable(true)]
        public Icon Icon
        {
            get { return _icon; }
            set
            {
                if (_icon != value)
                {
                    _icon = value;
                    RefreshParent("Icon");
                }
            }
        }

        /// <summary>
        /// Represents the Icon displayed on the command when its SizeStyle is set to Large.
        /// </summary>
        [DefaultValue(null)]
        [Description("Represents the Icon displayed on the command when its SizeStyle is set to Large.")]
        [Localizable(true)]
        public Icon LargeIcon
        {
            get { return _largeIcon; }
            set
            {
                if (_largeIcon != value)
                {
                    _largeIcon = value;
                    RefreshParent("LargeIcon");
                }
            }
        }

        /// <summary>
        /// Specifies how the command is displayed in the Ribbon control.
        /// </summary>
        [Description("Specifies how the command is displayed in the Ribbon control.")]
        [DefaultValue(CommandSizeStyle.Default)]
        public virtual CommandSizeStyle SizeStyle
        {
            get { return sizeStyle; }
            set
            {
                // Default is kept as set here, and GetSizeStyle resolves it against the parent
                // only when the size is needed.
                if (sizeStyle != value)
                {
                    sizeStyle = value;
                    RefreshParent("SizeStyle");
                }
            }
        }
        /// <summary>
        /// Indicates whether the ButtonCommand is pressed or not pressed. 
        /// </summary>
        [Description("Indicates whether the ButtonCommand is pressed or not pressed. ")]
        [DefaultValue(false)]
        public bool Checked
        {
            get
            {
                return _checked;
            }
            set
            {
                // CheckedChanged fires only on a real change. Clone and Deserialize write _checked
                // directly, so they never raise it.
                if (_checked != value)
                {
                    _checked = value;
                    OnCheckedChanged();
                }
            }
        }

        /// <summary>
        /// Indicates whether the command should toggle its selected state when clicked
        /// </summary>
        [Description("Indicates whether the command should toggle its selected state when clicked")]
        [DefaultValue(false)]
        public bool CheckOnClick
        {
            get
            {
                return _checkOnClick;
            }
            set
            {
                // Stored without a refresh. The flag only matters inside InvokeOnClick.
                _checkOnClick = value;
            }
        }
        /// <summary>
        /// Specifies whehter the other buttons in the same container will be unchecked when the user selects the button.
        /// </summary>
        [Description("Specifies whehter the other buttons in the same container will be unchecked when the user selects the button.")]
        [DefaultValue(false)]
        public bool ActAsOptionButton
        {
            get
            {
                return checkedAsOption;
            }
            set
            {
                // Calls UpdateParent rather than RefreshParent, so no property name is passed to
                // the container.
                if (checkedAsOption != value)
                {
                    checkedAsOption = value;
                    UpdateParent();
                }
            }
        }

        /// <summary>
        /// Specifies the description text that is displayed in menus when the SizeStyle property is set to Large.
        /// </summary>
        [Description("Specifies the description text that is displayed in menus when the SizeStyle property is set to Large.")]
        [DefaultValue("")]
        [Localizable(true)]
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                // A null value throws, which keeps _description non-null. Serialize relies on this
                // when it checks Length.
                if (value == null)
                {
                    throw new ArgumentNullException("Description");
                }

                if (_description != value)
                {
                    _description = value;
                    RefreshParent("Description");
                }
            }
        }


        /// <summary>
        /// Represents the settings used to customize the supertip of the command.
        /// </summary>
        [Description("Represents the settings used to customize the supertip of the command.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [TypeConverter("Janus.Windows.Common.Design.SuperTipSettingsConverter, Janus.Windows.Design.v4, Version=4.0.52.0, Culture=neutral, PublicKeyToken=21d5517571b185bf")]
        [Editor("Janus.Windows.Common.Design.SuperTipSettingsEditor, Janus.Windows.Design.v4, Version=4.0.52.0, Culture=neutral, PublicKeyToken=21d5517571b185bf", typeof(UITypeEditor))]
        public SuperTipSettings SuperTipSettings
        {
            get { return _superTipSettings; }
        }

        /// <summary>
        /// Hidden from the property grid. Because SuperTipSettings itself is excluded from designer
        /// serialization, the settings are persisted as this string instead.
        /// </summary>
        [Localizable(true), Browsable(false)]
        public string SupertipSettingsData
        {
            get
            {
                // The entry name "superTipSettings" must match the name read in the setter below
                // and the name used by Serialize and Deserialize.
                PropertyValue PV = new PropertyValue("superTipSettings", _superTipSettings);
                JanusLayoutWriter W = new JanusLayoutWriter(PV, true);
                return W.ToString();
            }
            set
            {
                try
                {
                    // The settings are read into the existing object, so its ImageListProvider
                    // link to this command is kept. If no entry is found, the settings are left
                    // untouched.
                    JanusLayoutReader R = JanusLayoutReader.FromString(value);
                    PropertyValue PV = R["superTipSettings"];

                    if (PV != null)
                        PV.DeserializeObject(_superTipSettings);
                }
                catch { }
            }
        }
        /// <summary>
        /// Follows the designer's ShouldSerialize naming pattern. It returns true at the first
        /// setting that differs from the baseline, which is: null images, -1 indices, null or empty
        /// keys and texts, the Office2007 style and WordWrap false.
        /// </summary>
        public bool ShouldSerializeSupertipSettingsData()
        {
            if (_superTipSettings.FooterImage != null)
                return true;
            if (_superTipSettings.FooterImageIndex != -1)
                return true;
            if (_superTipSettings.FooterImageKey != null && _superTipSettings.FooterImageKey.Length > 0)
                return true;
            if (_superTipSettings.FooterText != null && _superTipSettings.FooterText.Length > 0)
                return true;
            if (_superTipSettings.HeaderImage != null)
                return true;
            if (_superTipSettings.HeaderImageIndex != -1)
                return true;
            if (_superTipSettings.HeaderImageKey != null && _superTipSettings.HeaderImageKey.Length > 0)
                return true;
            if (_superTipSettings.HeaderText != null && _superTipSettings.HeaderText.Length > 0)
                return true;
            if (_superTipSettings.Image != null)
                return true;
            if (_superTipSettings.ImageIndex != -1)
                return true;
            if (_superTipSettings.ImageKey != null && _superTipSettings.ImageKey.Length > 0)
                return true;
            if (_superTipSettings.Text != null && _superTipSettings.Text.Length > 0)
                return true;
            if (_superTipSettings.ToolTipStyle != ToolTipStyle.Office2007)
                return true;
            if (_superTipSettings.WordWrap != false)
                return true;

            return false;
        }
        /// <summary>
        /// Restores exactly the baseline that ShouldSerializeSupertipSettingsData checks, so it
        /// returns false right after a reset. Empty strings are used for keys and texts, and these
        /// count as default there just as null does.
        /// </summary>
        public void ResetSupertipSettingsData()
        {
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
            _superTipSettings.ToolTipStyle = ToolTipStyle.Office2007;
            _superTipSettings.WordWrap = false;
        }
        /// <summary>
        /// Specifies how the command will be drawn when it is on a Ribbon.
        /// </summary>
        [DefaultValue(CommandStyle.Default)]
        [Description("Specifies how the command will be drawn when it is on a Ribbon.")]
        public CommandStyle Style
        {
            get { return style; }
            set
            {
                // Default is stored as it is. StyleInternal turns it into a concrete style when it
                // is read.
                if (style != value)
                {
                    style = value;
                    RefreshParent("Style");
                }
            }
        }

        internal CommandStyle StyleInternal
        {
            get
            {
                // Code inside the assembly never sees Default. It is treated as ImageAndText.
                if (style == CommandStyle.Default)
                    return CommandStyle.ImageAndText;

                return style;
            }
        }

        internal override CommandType CommandType
        {
            get
            {
                // Only a resolved Large size gives LargeButton. Small, and any other resolved
                // value, gives SmallButton.
                if (GetSizeStyle() == CommandSizeStyle.Large)
                    return CommandType.LargeButton;


                return CommandType.SmallButton;
            }
        }

        /// <summary>
        /// Resolves Default by using the parent command's DefaultSizeStyle, or Small when there is
        /// no parent. For example, with SizeStyle at Default and a parent whose DefaultSizeStyle is
        /// Large, the result is Large, and CommandType then reports LargeButton.
        /// </summary>
        internal virtual CommandSizeStyle GetSizeStyle()
        {
            if (SizeStyle == CommandSizeStyle.Default)
            {
                if (ParentCommand != null)
                    return ParentCommand.DefaultSizeStyle;

                return CommandSizeStyle.Small;
            }

            return SizeStyle;
        }

        /// <inheritdoc />
        public override void InvokeOnClick()
        {
            // With CheckOnClick only, every click flips Checked. With ActAsOptionButton, a click
            // flips Checked only while it is unchecked, so clicking an option button that is
            // already checked leaves it checked.
            if (CheckOnClick || ActAsOptionButton)
            {
                if (!Checked || !ActAsOptionButton)
                    Checked = !Checked;
            }

            // The checked state changes before the base click runs, so click handlers already see
            // the new value.
            base.InvokeOnClick();
        }

        internal void OnCheckedChanged()
        {
            // Runs the steps in order: the parent command hears of the change first, then the
            // parent is updated, and only then do CheckedChanged subscribers run.
            CommandEventArgs e = new CommandEventArgs(this);

            if (ParentCommand != null)
                ParentCommand.CommandCheckedChanged(e);

            UpdateParent();

            OnCheckedChanged(e);
        }

        internal override bool SearchShortcut(Shortcut shortcut, Control inputControl, Message msg)
        {
            // A hidden or disabled command never matches a shortcut and reports it as not handled.
            if (Visible == false)
                return false;

            if (Enabled == false)
                return false;

            if (Shortcut == shortcut)
            {
                // The command fires when there is no input control, or when that control's
                // PreProcessControlMessage reports the message as not needed.
                if (inputControl == null || inputControl.PreProcessControlMessage(ref msg) == PreProcessControlState.MessageNotNeeded)
                    InvokeOnClick();
                else if (inputControl != null)
                {
                    // When the input control wants the keystroke, the original message is copied
                    // into a native MSG and passed through the Win32 TranslateMessage and
                    // DispatchMessage calls, so the control receives the key and the command does
                    // not fire.
                    NativeMethods.MSG nativeMsg = new NativeMethods.MSG();
                    nativeMsg.hwnd = msg.HWnd;
                    nativeMsg.lParam = msg.LParam;
                    nativeMsg.wParam = msg.WParam;
                    nativeMsg.message = msg.Msg;
                    NativeMethods.TranslateMessage(ref nativeMsg);
                    NativeMethods.DispatchMessage(ref nativeMsg);
                }

                // A matching shortcut reports true whether the command fired or the key went to
                // the input control.
                return true;
            }

            return false;
        }

        /// <inheritdoc />
        public override object Clone()
        {
            // The clone is built with the parameterless constructor and its fields are assigned
            // directly, so no RefreshParent or CheckedChanged runs on it. Images and icons are
            // shared by reference, not duplicated.
            ButtonCommand ret = new ButtonCommand();
            ret._description = _description;
            ret.Enabled = Enabled;
            ret._icon = _icon;
            ret._image = _image;
            ret._imageIndex = _imageIndex;
            ret._imageKey = _imageKey;
            ret.Key = Key;
            ret._keyTip = _keyTip;
            ret._largeIcon = _largeIcon;
            ret._largeImage = _largeImage;
            ret._largeImageIndex = _largeImageIndex;
            ret._largeImageKey = _largeImageKey;
            ret._shortcut = _shortcut;
            ret.sizeStyle = sizeStyle;
            ret.style = style;
            ret._checkOnClick = _checkOnClick;

            ret._checked = _checked;
            ret.AllowAddToQuickAccessBar = this.AllowAddToQuickAccessBar;
            if (_superTipSettings != null)
            {
                // The supertip settings are cloned and then pointed at the new command, so the
                // copy resolves images through its own owner.
                ret._superTipSettings = SuperTipSettings.Clone();
                ret._superTipSettings.ImageListProvider = ret;
            }
            ret._Text = _Text;
            ret._mnemonic = _mnemonic;
            ret.HasMnemonic = HasMnemonic;
            ret.Visible = Visible;
            // The foreground styles are cloned with the new command as their owner, not this one.
            ret._ForegroundStyle = _ForegroundStyle.Clone(ret);
            ret._DescriptionNormalForegroundStyle = _DescriptionNormalForegroundStyle.Clone(ret);
            return ret;
        }

        #region Layout serialization

        internal override void Serialize(JanusLayoutWriter writer)
        {
            // The base values are written first. After that, each value is written only when it
            // differs from the InitializeFields default, and the entry names must match those that
            // Deserialize reads.
            base.Serialize(writer);

            if (checkedAsOption)
                writer.AddValue("CheckedAsOption", checkedAsOption);

            if (_checkOnClick)
                writer.AddValue("CheckOnClick", _checkOnClick);

            if (_description.Length > 0)
                writer.AddValue("Description", _description);

            if (_DescriptionNormalForegroundStyle.IsSet())
                writer.AddValue("DescriptionNormalForegroundStyle", _DescriptionNormalForegroundStyle);

            if (_ForegroundStyle.IsSet())
                writer.AddValue("ForegroundStyle", _ForegroundStyle);

            if (_icon != null)
                writer.AddValue("Icon", _icon);

            if (_image != null)
                writer.AddValue("Image", _image);

            if (_imageIndex != -1)
                writer.AddValue("ImageIndex", _imageIndex);

            // Any non-null key is written, including an empty string, because only null is treated
            // as the default here.
            if (_imageKey != null)
                writer.AddValue("ImageKey", _imageKey);

            if (_checked)
                writer.AddValue("Checked", _checked);

            if (_keyTip.Length > 0)
                writer.AddValue("KeyTip", _keyTip);

            if (_largeIcon != null)
                writer.AddValue("LargeIcon", _largeIcon);

            if (_largeImage != null)
                writer.AddValue("LargeImage", _largeImage);

            if (_largeImageIndex != -1)
                writer.AddValue("LargeImageIndex", _largeImageIndex);

            if (_largeImageKey != null)
                writer.AddValue("LargeImageKey", _largeImageKey);

            if (_shortcut != Shortcut.None)
                writer.AddValue("Shortcut", _shortcut);

            if (sizeStyle != CommandSizeStyle.Default)
                writer.AddValue("SizeStyle", sizeStyle);

            if (style != CommandStyle.Default)
                writer.AddValue("Style", style);

            // The lower-case entry name "superTipSettings" is the same name that
            // SupertipSettingsData and Deserialize use.
            if (_superTipSettings != null && !_superTipSettings.IsEmpty)
                writer.AddValue("superTipSettings", _superTipSettings);

            if (_Text.Length > 0)
                writer.AddValue("Text", _Text);
        }

        internal override void Deserialize(JanusLayoutReader reader)
        {
            base.Deserialize(reader);

            // Every field is assigned with the same default that Serialize leaves out. As a
            // result, a missing entry restores the default instead of keeping the previous value.
            checkedAsOption = (bool)JanusLayoutReader.GetPropertyValue(reader, "CheckedAsOption", typeof(bool), false);
            _checkOnClick = (bool)JanusLayoutReader.GetPropertyValue(reader, "CheckOnClick", typeof(bool), false);
            _description = (string)JanusLayoutReader.GetPropertyValue(reader, "Description", typeof(string), "");

            // The foreground styles are read into their existing objects so their owner links
            // survive. When there is no entry, they are reset instead.
            PropertyValue PV = reader["DescriptionNormalForegroundStyle"];
            if (PV != null)
                PV.DeserializeObject(_DescriptionNormalForegroundStyle);
            else
                _DescriptionNormalForegroundStyle.Reset();

            PV = reader["ForegroundStyle"];
            if (PV != null)
                PV.DeserializeObject(_ForegroundStyle);
            else
                _ForegroundStyle.Reset();

            // When there is no entry, the supertip is replaced by a fresh instance whose
            // ImageListProvider points back at this command.
            PV = reader["superTipSettings"];
            if (PV != null)
                PV.DeserializeObject(SuperTipSettings);
            else
            {
                _superTipSettings = new SuperTipSettings();
                _superTipSettings.ImageListProvider = this;
            }


            _icon = (Icon)JanusLayoutReader.GetPropertyValue(reader, "Icon", typeof(Icon), null);
            _image = (Image)JanusLayoutReader.GetPropertyValue(reader, "Image", typeof(Image), null);
            _imageIndex = (int)JanusLayoutReader.GetPropertyValue(reader, "ImageIndex", typeof(int), -1);
            _imageKey = (string)JanusLayoutReader.GetPropertyValue(reader, "ImageKey", typeof(string), null);
            _checked = (bool)JanusLayoutReader.GetPropertyValue(reader, "Checked", typeof(bool), false);
            _keyTip = (string)JanusLayoutReader.GetPropertyValue(reader, "KeyTip", typeof(string), "");
            _largeIcon = (Icon)JanusLayoutReader.GetPropertyValue(reader, "LargeIcon", typeof(Icon), null);
            _largeImage = (Image)JanusLayoutReader.GetPropertyValue(reader, "LargeImage", typeof(Image), null);
            _largeImageIndex = (int)JanusLayoutReader.GetPropertyValue(reader, "LargeImageIndex", typeof(int), -1);
            _largeImageKey = (string)JanusLayoutReader.GetPropertyValue(reader, "LargeImageKey", typeof(string), null);
            _shortcut = (Shortcut)JanusLayoutReader.GetPropertyValue(reader, "Shortcut", typeof(Shortcut), Shortcut.None);
            sizeStyle = (CommandSizeStyle)JanusLayoutReader.GetPropertyValue(reader, "SizeStyle", typeof(CommandSizeStyle), CommandSizeStyle.Default);
            style = (CommandStyle)JanusLayoutReader.GetPropertyValue(reader, "Style", typeof(CommandStyle), CommandStyle.Default);
            // Text is restored into the field, not through the Text setter, so the mnemonic
            // parsing and parent refresh in the setter do not run here.
            _Text = (string)JanusLayoutReader.GetPropertyValue(reader, "Text", typeof(string), "");
        }

        #endregion

        #region IMouseEventTarget Members

        /// <summary>
        /// A command that is not enabled raises none of the mouse events. Each interface method
        /// forwards to its protected On method only while IsEnabled is true.
        /// </summary>
        void IMouseEventTarget.InvokeMouseEnter()
        {
            if (IsEnabled)
                OnMouseEnter(EventArgs.Empty);
        }

        void IMouseEventTarget.InvokeMouseLeave()
        {
            if (IsEnabled)
                OnMouseLeave(EventArgs.Empty);
        }

        void IMouseEventTarget.InvokeMouseMove(MouseEventArgs e)
        {
            if (IsEnabled)
                OnMouseMove(e);
        }

        void IMouseEventTarget.InvokeMouseDown(MouseEventArgs e)
        {
            if (IsEnabled)
                OnMouseDown(e);
        }
        void IMouseEventTarget.InvokeMouseUp(MouseEventArgs e)
        {
            if (IsEnabled)
                OnMouseUp(e);
        }

        #endregion

        #region Events
        /// <summary>
        /// Each static object is a unique key into the Events handler list, one key per event. The
        /// keys are shared by all instances, so each instance only stores entries for events that
        /// have handlers.
        /// </summary>
        private static readonly object EventMouseEnter = new object();
        private static readonly object EventMouseLeave = new object();
        private static readonly object EventMouseMove = new object();
        private static readonly object EventMouseDown = new object();
        private static readonly object EventMouseUp = new object();
        private static readonly object EventCheckedChanged = new object();

        /// <summary>
        /// Occurs when the mouse pointer enters the command.
        /// </summary>        
        [Description("Occurs when the mouse pointer enters the command.")]
        public event EventHandler MouseEnter
        {
            add { Events.AddHandler(EventMouseEnter, value); }
            remove { Events.RemoveHandler(EventMouseEnter, value); }
        }

        /// <summary>
        /// Raises the MouseEnter event.
        /// </summary>
        protected virtual void OnMouseEnter(EventArgs e)
        {
            // The lookup gives null when nothing is subscribed, so the event is only invoked when
            // a handler exists.
            EventHandler handler = Events[EventMouseEnter] as EventHandler;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Occurs when the mouse pointer leaves the command.
        /// </summary>        
        [Description("Occurs when the mouse pointer leaves the command.")]
        public event EventHandler MouseLeave
        {
            add { Events.AddHandler(EventMouseLeave, value); }
            remove { Events.RemoveHandler(EventMouseLeave, value); }
        }

        /// <summary>
        /// Raises the MouseLeave event.
        /// </summary>
        protected virtual void OnMouseLeave(EventArgs e)
        {
            EventHandler handler = Events[EventMouseLeave] as EventHandler;

            if (handler != null)
                handler(this, e);
        }


        /// <summary>
        /// Occurs when the mouse pointer is moved over the command.
        /// </summary>        
        [Description("Occurs when the mouse pointer is moved over the command.")]
        public event MouseEventHandler MouseMove
        {
            add { Events.AddHandler(EventMouseMove, value); }
            remove { Events.RemoveHandler(EventMouseMove, value); }
        }

        /// <summary>
        /// Raises the MouseMove event.
        /// </summary>
        protected virtual void OnMouseMove(MouseEventArgs e)
        {
            // Any mouse handler registered under this key receives the same MouseEventArgs that
            // came in through IMouseEventTarget.
            MouseEventHandler handler = Events[EventMouseMove] as MouseEventHandler;

            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Occurs when the mouse pointer is over the command and the left button is pressed.
        /// </summary>        
        [Description("Occurs when the mouse pointer is over the command and the left button is pressed.")]
        public event MouseEventHandler MouseDown
        {
            add { Events.AddHandler(EventMouseDown, value); }
            remove { Events.RemoveHandler(EventMouseDown, value); }
        }

        /// <summary>
        /// Raises the MouseDown event.
        /// </summary>
        protected virtual void OnMouseDown(MouseEventArgs e)
        {
            MouseEventHandler handler = Events[EventMouseDown] as MouseEventHandler;

            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Occurs when the mouse pointer is over the command and the left mouse button is released.
        /// </summary>        
        [Description("Occurs when the mouse pointer is over the command and the left mouse button is released.")]
        public event MouseEventHandler MouseUp
        {
            add { Events.AddHandler(EventMouseUp, value); }
            remove { Events.RemoveHandler(EventMouseUp, value); }
        }

        /// <summary>
        /// Raises the MouseUp event.
        /// </summary>
        protected virtual void OnMouseUp(MouseEventArgs e)
        {
            MouseEventHandler handler = Events[EventMouseUp] as MouseEventHandler;

            if (handler != null)
                handler(this, e);
        }
        /// <summary>
        /// Occurs when the Checked property has changed.
        /// </summary>
        [Description("Occurs when the Checked property has changed.")]
        public event CommandEventHandler CheckedChanged
        {
            add
            {
                Events.AddHandler(EventCheckedChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventCheckedChanged, value);
            }
        }

        /// <summary>
        /// This is the last step of the internal OnCheckedChanged, after the parent has been
        /// notified and updated. Overrides that skip the base call stop the event from reaching
        /// subscribers.
        /// </summary>
        protected virtual void OnCheckedChanged(CommandEventArgs e)
        {
            CommandEventHandler handler = Events[EventCheckedChanged] as CommandEventHandler;
            if (handler != null)
                handler(this, e);
        }

        #endregion

        #region IKeyTipProvider Members

        bool IKeyTipProvider.HasKeyTip
        {
            get
            {
                // KeyTip is never null, because the setter rejects null and Deserialize falls back
                // to an empty string. Any non-empty value, such as "F", counts as a key tip.
                if (KeyTip.Length > 0)
                    return true;

                return false;
            }
        }

        string IKeyTipProvider.KeyTip
        {
            get
            {
                return KeyTip;
            }
        }

        void IInvalidatable.Invalidate()
        {
            // The command redraws by asking its parent to update, rather than painting itself.
            UpdateParent();
        }
        #endregion
    }
}
