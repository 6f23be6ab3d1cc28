using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml.Serialization;
using Janus.Windows.UI.Design;
using Janus.Windows.UI.Internal;
using ImageIndexConverter = Janus.Windows.UI.Design.ImageIndexConverter;
using ImageKeyConverter = Janus.Windows.UI.Design.ImageKeyConverter;

namespace Janus.Windows.UI.StatusBar {
    /// <summary>
    /// Represents an individual panel within a <see cref="UIStatusBar"/> control.
    /// </summary>
    [TypeConverter(typeof(UIStatusBarPanelConverter))]
    public class UIStatusBarPanel : IFormatStyleOwner {
        #region M

        private Color borderColor = Color.Empty;
        private bool _checked;
        private string key = "";
        private string m_Text = "";
        private ToggleKeyValue toggleKey = ToggleKeyValue.CapsLock;
        private string _toggleKeyOnText = "";
        private string _toggleKeyOffText = "";
        private StatusBarPanelType panelType = StatusBarPanelType.Item;
        private int imageIndex = -1;
        private Image m_Image;
        private Icon icon;
        private string imageKey = "";
        private string toolTipText = "";
        private UIFormatStyle formatStyle, hotFormatStyle;
        private Control statusControl;

        private int _progressBarValue = 0;

        internal UIStatusBarPanelCollection Collection;
        private int _progressBarMaxValue = 100;
        private int _progressBarMinValue = 0;
        private const int _minProgressBarWidth = 10;

        private bool _drawBorder = true;
        internal int _width = 100;
        private int _minWidth = _minProgressBarWidth;
        private HorizontalAlignment m_Alignment = HorizontalAlignment.Left;
        private StatusBarPanelAutoSize _autoSize = StatusBarPanelAutoSize.None;
        private bool _visible = true;
        private bool _hasBeenPainted = false;

        internal Rectangle bounds = Rectangle.Empty;
        internal Rectangle ProgressValueBounds = Rectangle.Empty;
        internal Rectangle ProgressMarqueeBlock = Rectangle.Empty;

        #endregion

        #region IFormatStyleOwner Members

        void IFormatStyleOwner.PropertyChange() { OnChange(); }

        Control IFormatStyleOwner.Owner { get { return null; ; } }
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="UIStatusBarPanel"/> class.
        /// </summary>
        public UIStatusBarPanel() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="UIStatusBarPanel"/> class with the specified text.
        /// </summary>
        /// <param name="text">The text of the panel.</param>
        public UIStatusBarPanel(string text) { m_Text = text; }

        /// <summary>
        /// Initializes a new instance of the <see cref="UIStatusBarPanel"/> class with the specified text and image index.
        /// </summary>
        /// <param name="text">The text of the panel.</param>
        /// <param name="imageIndex">The image index of the panel.</param>
        public UIStatusBarPanel(string text, int imageIndex) { this.m_Text = text; this.imageIndex = imageIndex; }

        #endregion

        #region Public Interface

        /// <summary>
        /// Represents the color of the border around a the panel. This property works only when the control
        /// is not painted using Windows XP Visual Stlyes.
        /// </summary>
        [
        Description("Represents the color of the border around a the panel. This property works only when the control is not painted using Windows XP Visual Stlyes.")
        ]
        public Color BorderColor {
            get { return borderColor; }
            set {
                if (borderColor != value) {
                    borderColor = value;

                    OnChange();
                }
            }
        }

        /// <summary>
        /// Represents the key used to identify the panel in a collection
        /// </summary>
        [
        Description("Represents the key used to identify the panel in a collection"),
        ]
        public string Key {
            get { return key; }
            set { key = value; }
        }

        internal string ActualText {
            get {
                switch (panelType) {
                    case StatusBarPanelType.Item:
                        return m_Text;
                    case StatusBarPanelType.ToggleKeyState:
                        if (_checked) {
                            if (!string.IsNullOrEmpty(_toggleKeyOnText))
                                return _toggleKeyOnText;

                            ToggleKeyValue tk = this.ToggleKeyValue;
                            switch (tk) {
                                case ToggleKeyValue.CapsLock:
                                    return "Caps Lock: On";
                                case ToggleKeyValue.NumLock:
                                    return "Num Lock: On";
                                case ToggleKeyValue.Insert:
                                    return "Insert: On";
                                case ToggleKeyValue.ScrollLock:
                                    return "Scroll Lock: On";

                            }
                        } else
                            return _toggleKeyOffText;
                        break;
                }

                return "";
            }
        }

        /// <summary>
        /// Gets or sets the text displayed for this panel.
        /// </summary>
        [
        Localizable(true),
        Description("Represents the text displayed for this panel."),
        DefaultValue("")
        ]
        public string Text {
            get { return m_Text; }
            set {
                if (value == null) value = "";
                if (m_Text != value) {
                    m_Text = value;
                    OnChange();
                }
            }
        }

        /// <summary>
        /// Gets or sets the toggle key value corresponding with this panel.
        /// </summary>
        [
        Description("Specifyng which toggle key the StatusBarPanel will monitor its state."),
        DefaultValue(ToggleKeyValue.CapsLock),
        ]
        public ToggleKeyValue ToggleKeyValue {
            get { return toggleKey; }
            set {
                if (toggleKey != value) {
                    toggleKey = value;
                    // Begin refresh the panel state
                    if (Collection != null && Collection.ownerCtrl != null)
                        Collection.ownerCtrl.RefreshPanelsState();
                }
            }
        }

        internal bool Checked {
            get { return _checked; }
            set {
                if (_checked != value) {
                    _checked = value;

                    if (Collection != null)
                        OnChange();
                }
            }
        }

        /// <summary>
        /// Represents the text displayed for this panel when the toggle key is on.
        /// </summary>
        [
        DefaultValue(""),
        Description("Specifies the Text of the panel when the assigned toggle key is on.")
        ]
        public string ToggleKeyOnText {
            get { return _toggleKeyOnText; }
            set {
                if (_toggleKeyOnText != value) {
                    _toggleKeyOnText = value;

                    if (this.PanelType == StatusBarPanelType.ToggleKeyState)
                        OnChange();
                }
            }
        }

        /// <summary>
        /// Represents the text displayed for this panel when the toggle key is off.
        /// </summary>
        [
        DefaultValue(""),
        Description("Specifies the Text of the panel when the assigned toggle key is off.")
        ]
        public string ToggleKeyOffText {
            get { return _toggleKeyOffText; }
            set {
                if (_toggleKeyOffText != value) {
                    _toggleKeyOffText = value;
                    if (panelType == StatusBarPanelType.ToggleKeyState)
                        OnChange();
                }
            }
        }

        /// <summary>
        /// Indicates the type of the panel.
        /// </summary>
        [
        DefaultValue(StatusBarPanelType.Item),
        Description("Indicates the type of the panel.")
        ]
        public StatusBarPanelType PanelType {
            get { return panelType; }
            set {
                // Invalid enum value
                if (!Enum.IsDefined(typeof(StatusBarPanelType), value))
                    throw new InvalidEnumArgumentException();

                if (panelType != value) {
                    if (statusControl != null && Collection != null) {
                        // Unegisterring owner events!
                        Collection.ownerCtrl.UnregisterControlEvents(this);
                    }

                    panelType = value;
                    OnChange();
                }
            }
        }

        /// <summary>
        /// Represents the index of the image in the ImageList assigned for this UIStatusBar control.
        /// </summary>
        [
        Editor(typeof(ImageIndexEditor), typeof(System.Drawing.Design.UITypeEditor)),
        DefaultValue(-1),
        Localizable(true),
        Description("Represents the index of the image in the ImageList associated with this panel."),
        TypeConverter(typeof(ImageIndexConverter))]
        public int ImageIndex {
            get { return imageIndex; }
            set {
                if (imageIndex != value) {
                    imageIndex = value;
                    imageKey = "";
                    OnChange();
                }
            }
        }

        /// <summary>
        /// Represents the key accessor of the image in the ImageList assigned to this UIStatusBar control.
        /// </summary>
        [
        Editor(typeof(ImageKeyEditor), typeof(System.Drawing.Design.UITypeEditor)),
        TypeConverter(typeof(ImageKeyConverter)),
        Localizable(true),
        Description("Represents the key accessor for the image in the ImageList associated with this panel."),
        DefaultValue("")]
        public string ImageKey {
            get { return imageKey; }
            set {
                if (value == null) value = "";
                if (imageKey != value) {
                    imageKey = value;
                    imageIndex = -1;
                    OnChange();
                }
            }
        }

        /// <summary>
        /// Represents the image displayed for this panel.
        /// </summary>
        [
        Description("The image that is displayed on the panel."),
        DefaultValue((string) null),
        Localizable(true),
        Editor(typeof(ImageEditor), typeof(UITypeEditor))
        ]
        public Image Image {
            get { return m_Image; }
            set {
                if (m_Image != value) {
                    m_Image = value;
                    OnChange();
                }
            }
        }

        /// <summary>
        /// Represents the tooltip text displayed whenever the mouse hovers over this statusbar panel.
        /// </summary>
        [
        Description("The text that is shown when the mouse hovers over this panel."),
        DefaultValue(""),
        Localizable(true)
        ]
        public string ToolTipText {
            get { return toolTipText; }
            set { toolTipText = value; }
        }

        /// <summary>
        /// Represents the icon displayed for this panel. 
        /// </summary>
        [
        Localizable(true),
        DefaultValue((string) null),
        Description("The icon that is displayed on the panel.")
        ]
        public Icon Icon {
            get { return icon; }
            set {
                if (icon != value) {
                    icon = value;
                    OnChange();
                }
            }
        }

        /// <summary>
        /// Represents the format style of the panel.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [
        Description("The format style properties used to draw the panel."),
        ]
        public UIFormatStyle FormatStyle {
            get {
                if (formatStyle == null)
                    formatStyle = new UIFormatStyle(this);
                return formatStyle;
            }
        }

        /// <summary>
        /// Represents the hot format style of the panel.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Represent the format style used to draw the panels when the mouse is over them.")]
        public UIFormatStyle HotFormatStyle {
            get {
                if (hotFormatStyle == null)
                    hotFormatStyle = new UIFormatStyle(this);
                return hotFormatStyle;
            }
        }

        /// <summary>
        /// Represents the Windows Control associated with the status panel.
        /// </summary>
        [
        Description("Represents the System.Windows.Forms.Control associated with this panel."),
        Editor(typeof(StatusControlEditor), typeof(UITypeEditor)),
        DefaultValue((string) null)
        ]
        public Control Control {
            get { return statusControl; }
            set {
                if (statusControl != value) {
                    if (statusControl != null && Collection != null) {
                        // Unegisterring owner events!
                        Collection.ownerCtrl.UnregisterControlEvents(this);
                    }
                    statusControl = value;
                    OnChange();
                }
            }
        }

        /// <summary>
        /// Represents the current value of the progress bar.
        /// </summary>
        [
        DefaultValue((string) null),
        Localizable(true),
        Description("Specifies the current position of the progress bar")
        ]
        public int ProgressBarValue {
            get { return _progressBarValue; }
            set {
                if (_progressBarValue != value) {
                    if (value > _progressBarMaxValue || value < _progressBarMinValue)
                        throw new Exception("Cannot accept value " + value.ToString() + ". The progress bar value must be a positive integer greater than or equal to the progress bar min value and less than or equal to the progress bar maxvalue.");
                    _progressBarValue = value;
                    if (Collection != null) {
                        Collection.ownerCtrl.Invalidate(bounds);
                        Collection.ownerCtrl.Update();
                    }
                }
            }
        }

        /// <summary>
        /// Represents the minimum value of the progress bar.
        /// </summary>
        [
        Description("Specifies the minimum value of the progress bar"),
        Localizable(true),
        DefaultValue(0)
        ]
        public int ProgressBarMinValue {
            get { return _progressBarMinValue; }
            set {
                if (_progressBarMinValue != value) {
                    if (value > _progressBarMaxValue)
                        _progressBarMaxValue = value;
                    _progressBarMinValue = value;
                    if (_progressBarValue < _progressBarMinValue)
                        _progressBarValue = _progressBarMinValue;
                    if (Collection != null) {
                        Collection.ownerCtrl.Invalidate(bounds);
                        Collection.ownerCtrl.Update();
                    }
                }
            }
        }

        /// <summary>
        /// Represents the maximum value of the progress bar.
        /// </summary>
        [
        Localizable(true),
        Description("Specifies the maximum value of the progress bar"),
        DefaultValue(100)
        ]
        public int ProgressBarMaxValue {
            get { return _progressBarMaxValue; }
            set {
                if (_progressBarMaxValue != value) {
                    if (value < _progressBarMinValue)
                        _progressBarMinValue = value;
                    _progressBarMaxValue = value;
                    if (ProgressBarValue > _progressBarMaxValue)
                        ProgressBarValue = _progressBarMaxValue;
                    InvalidatePanel();
                }
            }
        }

        /// <summary>
        /// Indicates whether a border is drawn around the group.
        /// </summary>
        [
        Description("Indicates whether a border is drawn around the group."),
        Localizable(true),
        DefaultValue(true)
        ]
        public bool DrawBorder {
            get { return _drawBorder; }
            set {
                if (_drawBorder != value) {
                    _drawBorder = value;

                    InvalidatePanel();
                }
            }
        }

        /// <summary>
        /// Indicates the minimum with of the panel.
        /// </summary>
        [
        DefaultValue(_minProgressBarWidth),
        Localizable(true),
        Description("Represents the minimum width of the status bar panel whithin the UIStatusBar control.")
        ]
        public int MinWidth {
            get { return _minWidth; }
            set {
                if (_minWidth != value) {
                    _minWidth = value;
                    if (Collection != null)
                        Collection.InvalidateLayout();
                }
            }
        }

        /// <summary>
        /// Indicates the width of the panel.
        /// </summary>
        [
        Description("Represents the width of the status bar panel whithin the UIStatusBar control."),
        DefaultValue(100),
        Localizable(true)
        ]
        public int Width {
            get { return _width; }
            set {
                if (_width != value) {
                    _width = value;
                    if (Collection != null)
                        Collection.InvalidateLayout();
                }
            }
        }

        /// <summary>
        /// Indicates the alignment of the text and icons within the status bar panel.
        /// </summary>
        [
        DefaultValue(HorizontalAlignment.Left),
        Description("Indicates the alignment of the text and icons whithin the status bar panel."),
        Localizable(true)
        ]
        public HorizontalAlignment Alignment {
            get { return m_Alignment; }
            set {
                if (m_Alignment != value) {
                    m_Alignment = value;
                    OnChange();
                }
            }
        }

        /// <summary>
        /// Indicates whether the status bar panel will be automatically sized.
        /// </summary>
        [
        Localizable(false),
        Description("Indicates whether the status bar panel is autosized."),
        DefaultValue(StatusBarPanelAutoSize.None),
        ]
        public StatusBarPanelAutoSize AutoSize {
            get { return _autoSize; }
            set {
                if (_autoSize != value) {
                    _autoSize = value;
                    OnChange();
                }
            }
        }

        /// <summary>
        /// Indicates whether the status bar panel will be visible when the <see cref="UIStatusBar"/> control to which is
        /// assigned is visible.
        /// </summary>
        [
        Localizable(true),
        Description("Indicates whether the panel is visible or hidded."),
        DefaultValue(true)
        ]
        public bool Visible {
            get { return _visible; }
            set {
                if (_visible != value) {
                    _visible = value;
                    if (statusControl != null)
                        statusControl.Visible = value;
                    OnChange();
                }
            }
        }

        internal bool HasBeenPainted {
            get { return this._hasBeenPainted; }
            set {
                if (this._hasBeenPainted != value) {
                    this._hasBeenPainted = value;
                    InvalidatePanel();
                }
            }
        }

        /// <summary>
        /// Retrieves the bounds of the status panel within the UIStatusBar control.
        /// </summary>
        [
        Browsable(false)
        ]
        public Rectangle Bounds { get { return bounds; } }

        private void OnChange() {
            if (Collection != null)
                Collection.InvalidateLayout();
        }

        private void InvalidatePanel() {
            if (Collection != null)
                Collection.ownerCtrl.Invalidate(bounds);
        }
        #endregion
    }
}
