/*
 * Provides a drop-down combo on top of EditBase. It has a single down-arrow button and a drop
 * state that F4, Alt+Down, the button or the DroppedDown property can change. Its ComboStyle
 * either keeps a JNSAH text editor or turns the whole control area into a button. Opening runs
 * OnDropControl and closing runs OnHideDroppedControl; both keep droppedDown and a MaskEdit
 * editor's OnDropDown flag in step, and subclasses override them to show and hide the actual
 * popup. Key presses in the JNSAH reach the overridable OnKeyPressed hook through OnKey. Inherited
 * button properties and two legacy properties are hidden from the designer, the legacy ones being
 * mapped onto HoverMode and ControlThemedAreas.
 */
namespace Janus.Windows.GridEX.EditControls
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Base class for combo boxes.
    /// </summary>
    [DefaultEvent("ValueChanged")]
    public class ComboBase : EditBase
    {
        #region Private members

        /// <summary>
        /// Text editor used in Combo style, null in the other styles; assign it only through
        /// TextEditControl so the KeyPressed handler moves with it.
        /// </summary>
        private JNSAH textBox;
        /// <summary>
        /// True while the popup counts as open; OnDropControl sets it and OnHideDroppedControl
        /// clears it.
        /// </summary>
        private bool droppedDown = false;
        private ComboStyle comboStyle = ComboStyle.Combo;

        #endregion

        /// <summary>
        /// ComboBase Constructor
        /// </summary>
        public ComboBase()
        {
            // Fixes the button to one down arrow; the hidden ButtonStyle below reports the same
            // value, so callers cannot change it.
            ButtonType = EditButtonType.SingleButton;
            base.ButtonStyle = EditButtonStyle.DownArrow;
        }

        #region Properties

        /// <summary>
        /// Shadows the inherited member and hides it from the property grid, serialization and
        /// IntelliSense; the setter discards its input and the getter always returns DownArrow. The
        /// Button* properties below follow the same pattern with empty defaults.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public new ButtonStyle ButtonStyle
        {
            set {}
            get
            {
                return ButtonStyle.DownArrow;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public new Font ButtonFont
        {
            get
            {
                return null;
            }
            set
            {
                
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public new Image ButtonImage
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public new int ButtonImageIndex
        {
            get
            {
                return -1;
            }
            set
            {
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public new Size ButtonImageSize
        {
            get
            {
                return new Size(0, 0);
            }
            set
            {
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public new string ButtonText
        {
            get
            {
                return "";
            }
            set
            {
                
            }
        }

        private JNSAH TextEditControl
        {
            get
            {
                return textBox;
            }
            set
            {
                // Skipping equal assignments keeps the handler from being detached and attached
                // again on the same instance.
                if(textBox != value)
                {
                    // Unhooks the old editor before replacing it, so a discarded JNSAH no longer
                    // reaches OnKey and the handler is never attached twice.
                    if (textBox != null) textBox.KeyPressed -= new EventHandler(OnKey);
                    textBox = value;
                    if (textBox != null) textBox.KeyPressed += new EventHandler(OnKey);
                }
            }
        }

        /// <summary>
        /// Returns the default edit control
        /// </summary>
        protected override TextBox DefaultEditControl
        {
            get
            {
                // Each read builds a fresh JNSAH and, through the setter, moves the KeyPressed
                // subscription from the previous editor to the new one.
                TextEditControl = new JNSAH();
                return textBox;
            }
        }

        #endregion

        /// <summary>
        /// Returns true if a validated key.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // F4 and Alt+Down toggle the drop state only when the control is editable; when
            // read-only, or for any other key, the base class handles the key.
            if (keyData == Keys.F4 || keyData == (Keys.Alt | Keys.Down))
                if (!ReadOnly)
                {
                    if (!DroppedDown)
                    {
                        // Opening calls OnDropControl directly with mouse capture requested, while
                        // closing goes through the DroppedDown setter, so OnHideDroppedControl
                        // runs with cancel set to true.
                        OnDropControl(true);
                        return true;
                    }
                    else
                    {
                        DroppedDown = false;
                        return true;
                    }
                }
            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
		/// Called when the control is going to be displayed.
		/// </summary>
		/// <param name="mouseCapture">if true, the control should capture the mouse.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal virtual void OnDropControl(bool mouseCapture)
        {
            // Tells a MaskEdit editor that a drop-down is open; OnHideDroppedControl clears the
            // same flag.
            if (EditControl is MaskEdit)
                ((MaskEdit) EditControl).OnDropDown = true;
            droppedDown = true;
        }

        /// <summary>
        /// Called when the control is closing.
        /// </summary>
        protected virtual void OnHideDroppedControl(bool cancel)
        {
            // Clears the state first, then repaints so the control no longer draws as dropped.
            droppedDown = false;
            if (EditControl is MaskEdit)
                ((MaskEdit) EditControl).OnDropDown = false;
            Invalidate();
        }

        [DefaultValue(false), Browsable(false)]
        public bool DroppedDown
        {
            get
            {
                return droppedDown;
            }
            set
            {
                // Ignored when read-only, and a value equal to the current state does nothing, so
                // the hooks run only on real transitions.
                if (ReadOnly) return;
                if (value != droppedDown)
                {
                    droppedDown = value;
                    if (value)
                    {
                        OnDropControl(true);
                    }
                    else
                    {
                        // Closing through this property always passes cancel as true.
                        OnHideDroppedControl(true);
                    }
                }
            }
        }

        protected override void OnButtonMouseDown(EditButton editButton)
        {
            base.OnButtonMouseDown(editButton);
            // Button presses open with mouseCapture false, unlike the keyboard path; read-only
            // controls still get the base handling but never open.
            if (!ReadOnly)
                OnDropControl(false);
        }

        [DefaultValue(ComboStyle.Combo),Description("Specifies the style of the combo box.")]
        public ComboStyle ComboStyle
        {
            set
            {
                // Rejects values outside the enum with InvalidEnumArgumentException before any
                // state changes.
                if(!Enum.IsDefined(typeof(ComboStyle), value))
                {
                    throw new InvalidEnumArgumentException();
                }

                if(value != comboStyle)
                {
                    comboStyle = value;
                    UpdateComboStyle();
                }
            }
            get
            {
                return comboStyle;
            }
        }

        private void UpdateComboStyle()
        {
            // Combo style keeps or creates a JNSAH editor and leaves the control area as text; any
            // other style drops the editor, which also unhooks its KeyPressed handler, and treats
            // the whole area as the button.
            if (comboStyle == ComboStyle.Combo)
            {
                if(TextEditControl == null) 
                    TextEditControl = new JNSAH();
                TreatControlAreaAsButton = false;
            }
            else
            {
                if(TextEditControl != null) 
                    TextEditControl = null;
                TreatControlAreaAsButton = true;
            }
            // Installs the result, which is null for every non-Combo style.
            EditControl = TextEditControl;
        }

        /// <summary>
        /// Relays the JNSAH KeyPressed event to the overridable hook.
        /// </summary>
        private void OnKey(object sender,EventArgs e)
        {
            OnKeyPressed();
        }

        /// <summary>
        /// Empty here; subclasses override it to react after a key reaches the text editor.
        /// </summary>
        protected internal virtual void OnKeyPressed()
        {
        }

        [Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
        Obsolete("FlatBorderHoverBehavior will be removed in future versions. Use HoverMode property instead.")]
        public FlatBorderHoverBehavior FlatBorderHoverBehavior
        {
            get
            {
                // Legacy view of HoverMode: Highlight reads as HighLight, and every other mode
                // reads as None.
                HoverMode mode = this.HoverMode;
                if (mode == Janus.Windows.GridEX.HoverMode.Highlight)
                    return FlatBorderHoverBehavior.HighLight;
                else
                    return FlatBorderHoverBehavior.None;
            }
            set
            {
                if (!Enum.IsDefined(typeof(FlatBorderHoverBehavior), value))
                    throw new InvalidEnumArgumentException();
                FlatBorderHoverBehavior behavior = value;
                // None turns hovering off; any other defined value turns on Highlight.
                if (behavior == FlatBorderHoverBehavior.None)
                    this.HoverMode = Janus.Windows.GridEX.HoverMode.None;
                else
                    this.HoverMode = Janus.Windows.GridEX.HoverMode.Highlight;
            }
        }

        [DefaultValue(ComboThemedArea.All),
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
        Obsolete("ThemedAreas will be removed in future versions. Use ControlThemedAreas property instead.")]        
        public ComboThemedArea ThemedAreas
        {
            get
            {
                // Border, Button and None map one to one; any other ControlThemedAreas value,
                // including All, reads as All.
                switch (this.ControlThemedAreas)
                {
                    case ControlThemedAreas.Border:
                        return ComboThemedArea.Border;
                    case ControlThemedAreas.Button:
                        return ComboThemedArea.DropDownButton;
                    case ControlThemedAreas.None:
                        return ComboThemedArea.None;
                    default:
                        return ComboThemedArea.All;
                }
            }
            set
            {
                if (!Enum.IsDefined(typeof(ComboThemedArea), value))
                    throw new InvalidEnumArgumentException();
                ComboThemedArea themedAreas = value;
                // Inverse of the getter: DropDownButton becomes Button, and All goes through the
                // default branch.
                switch (themedAreas)
                {
                    case ComboThemedArea.Border:
                        this.ControlThemedAreas = ControlThemedAreas.Border;
                        break;
                    case ComboThemedArea.DropDownButton:
                        this.ControlThemedAreas = ControlThemedAreas.Button;
                        break;
                    case ComboThemedArea.None:
                        this.ControlThemedAreas = ControlThemedAreas.None;
                        break;
                    default:
                        this.ControlThemedAreas = ControlThemedAreas.All;
                        break;
                }
            }
        }
    }
}
