/*
 * Base for edit controls that show spin buttons. The constructor selects up-down buttons, and both
 * button clicks and the Up and Down arrow keys go to the virtual UpButton and DownButton hooks.
 * Those hooks do nothing here, so derived classes supply the behavior by overriding them.
 * Inherited button properties that do not apply to spin buttons are hidden, with fixed getters and
 * setters that ignore their value. Two obsolete properties read and write the newer HoverMode and
 * ControlThemedAreas settings by mapping enum values in both directions.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

namespace Janus.Windows.GridEX.EditControls
{
    /// <summary>
    /// Represents the base class for the controls that need to have buttons in the form of spinbuttons.
    /// </summary>
    public class UpDownBase : EditBase
    {
        public UpDownBase()
            : base()
        {
            ButtonType = EditButtonType.UpDownButtons;
        }

        private bool upDownButtonsVisible = true;
        internal bool ShowUpDownButtons
        {
            get
            {
                return upDownButtonsVisible;
            }
            set
            {
                // Only a real change has any effect. Hiding sets the button style to NoButton and
                // the type to SingleButton, while showing only sets the type back to
                // UpDownButtons.
                if (upDownButtonsVisible != value)
                {
                    upDownButtonsVisible = value;
                    if (upDownButtonsVisible)
                    {
                        ButtonType = EditButtonType.UpDownButtons;
                    }
                    else
                    {
                        base.ButtonStyle = EditButtonStyle.NoButton;
                        ButtonType = EditButtonType.SingleButton;
                    }
                }
            }
        }

        /// <summary>
        /// Each of these new members hides the EditBase member only for code typed as UpDownBase;
        /// through an EditBase reference the base member is still reached. The attributes keep them
        /// out of the property grid, IntelliSense and designer serialization, so designer code
        /// never writes these values.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new ButtonStyle ButtonStyle
        {
            // The getter always returns DownArrow, and the setter discards its value.
            get { return ButtonStyle.DownArrow; }
            set { }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Font ButtonFont
        {
            get { return null; }
            set { }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Image ButtonImage
        {
            get { return null; }
            set { }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new int ButtonImageIndex
        {
            get { return -1; }
            set { }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Size ButtonImageSize
        {
            get { return new Size(0, 0); }
            set { }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new string ButtonText
        {
            get { return string.Empty; }
            set { }
        }

        protected override void OnButtonClick(EditButton editButton)
        {
            // Clicks on any other button are ignored.
            if (editButton == EditButton.DownButton)
                DownButton();
            else if (editButton == EditButton.UpButton)
                UpButton();
        }

        protected virtual void UpButton()
        {
        }

        protected virtual void DownButton()
        {
        }

        private UpDownStyle upDownStyle = UpDownStyle.UpDownCombo;

        [DefaultValue(UpDownStyle.UpDownCombo)]
        [Description("Specifies the style of the updown control.")]
        public UpDownStyle UpDownStyle
        {
            get
            {
                return upDownStyle;
            }
            set
            {
                // Enum.IsDefined rejects cast integers outside UpDownStyle, for example
                // (UpDownStyle)99, before any state changes.
                if (!Enum.IsDefined(typeof(UpDownStyle), value))
                {
                    throw new InvalidEnumArgumentException();
                }

                // OnUpDownStyleChanged runs only on an actual change, so assigning the current
                // style does nothing.
                if (value != upDownStyle)
                {
                    upDownStyle = value;
                    OnUpDownStyleChanged();
                }
            }
        }

        protected virtual void OnUpDownStyleChanged()
        {
        }

        private bool internalFlag = false;

        internal bool InternalFlag
        {
            get
            {
                return internalFlag;
            }
            set
            {
                internalFlag = value;
            }
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // When ReadOnly is set, arrow keys go straight to the base handling.
            if (!this.ReadOnly)
            {
                // keyData carries modifier bits, so Shift+Up does not equal Keys.Up and falls
                // through to the base. Plain Up or Down calls the hook and returns true to mark
                // the key as handled.
                if (keyData == Keys.Up)
                {
                    UpButton();
                    return true;
                }
                else if (keyData == Keys.Down)
                {
                    DownButton();
                    return true;
                }
            }
            return base.ProcessDialogKey(keyData);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("FlatBorderHoverBehavior will be removed in future versions. Use HoverMode property instead.")]
        public FlatBorderHoverBehavior FlatBorderHoverBehavior
        {
            get
            {
                // Only Highlight reads as HighLight; every other HoverMode value reads as None.
                if (HoverMode == HoverMode.Highlight)
                    return FlatBorderHoverBehavior.HighLight;
                else
                    return FlatBorderHoverBehavior.None; 
            }
            set
            {
                if (!Enum.IsDefined(typeof(FlatBorderHoverBehavior), value))
                    throw new InvalidEnumArgumentException();

                // None maps to HoverMode.None, and every other defined value maps to Highlight.
                if (value == FlatBorderHoverBehavior.None)
                    HoverMode = HoverMode.None;
                else
                    HoverMode = Janus.Windows.GridEX.HoverMode.Highlight;

            }
        }

        [DefaultValue(UpDownThemedArea.All)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("ThemedAreas will be removed in future versions. Use ControlThemedAreas property instead.")]
        public UpDownThemedArea ThemedAreas
        {
            get
            {
                // Border, Button and None map to their matching values; All and any other
                // ControlThemedAreas value read as All.
                switch (ControlThemedAreas)
                {
                    case Janus.Windows.GridEX.ControlThemedAreas.Border:
                        return UpDownThemedArea.Border;
                    case Janus.Windows.GridEX.ControlThemedAreas.Button:
                        return UpDownThemedArea.UpDownButtons;
                    case Janus.Windows.GridEX.ControlThemedAreas.None:
                        return UpDownThemedArea.None;
                }
                return UpDownThemedArea.All;
            }
            set
            {
                if (!Enum.IsDefined(typeof(UpDownThemedArea), value))
                {
                    throw new InvalidEnumArgumentException();
                }

                // This is the reverse mapping: All falls into the default branch and becomes
                // ControlThemedAreas.All.
                switch (value)
                {
                    case UpDownThemedArea.Border:
                        ControlThemedAreas = Janus.Windows.GridEX.ControlThemedAreas.Border;
                        break;
                    case UpDownThemedArea.UpDownButtons:
                        ControlThemedAreas = Janus.Windows.GridEX.ControlThemedAreas.Button;
                        break;
                    case UpDownThemedArea.None:
                        ControlThemedAreas = Janus.Windows.GridEX.ControlThemedAreas.None;
                        break;
                    default:
                        ControlThemedAreas = Janus.Windows.GridEX.ControlThemedAreas.All;
                        break;
                }
            }
        }
    }
}
