/*
 * Implements a radio button whose checked state is kept exclusive among the UIRadioButton controls
 * that are direct children of the control returned by DrawingHelper.FindRootForm. Checking one
 * button first looks up the sibling that is currently checked and unchecks it, then re-reads
 * BindableValue, which pushes the value to every sibling, where each one's Update recomputes
 * Checked from that value and its own CheckedValue. Mouse release, keyboard focus, mnemonics and
 * arrow keys all end by setting Checked. OnPaint creates a themed renderer for a single paint, and
 * DrawNormalMode picks Office2003, themed, standard or flat drawing for the round glyph.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using Janus.Windows.UI;
using System.Drawing;
using Janus.Windows.UI.Internal;
using Janus.Windows.UI.Dock;
using ButtonState = System.Windows.Forms.ButtonState;
using System.Drawing.Drawing2D;
using System.Reflection;
using Janus.Windows.UI.StatusBar;
using System.ComponentModel.Design;
namespace Janus.Windows.EditControls
{
    /// <summary>
    /// Represents a UI RadioButton control.
    /// </summary>
    [ToolboxItem(true), LicenseProvider(typeof(UIBarsLicenseProvider)), DefaultEvent("CheckedChanged")]
    public class UIRadioButton : UICheckBase
    {
        #region Variables

        /// <summary>
        /// Key in the inherited Events list under which CheckedChanged handlers are stored and
        /// raised.
        /// </summary>
        private static readonly object EventClicked = new object();
        private static readonly object EventBindableValueChanged = new object();
        /// <summary>
        /// Cleared only while base.OnMouseDown runs, so focus gained from that mouse press does not
        /// check the button in OnGotFocus; checking by mouse is then left to OnMouseUp.
        /// </summary>
        private bool ignoreMouseDown = true;
        private bool isChecked = false;
        /// <summary>
        /// Value that stands for "this button is selected"; when null, Update treats a bindable
        /// value equal to true as selected instead.
        /// </summary>
        private object customCheckedValue = null;
        /// <summary>
        /// Starts as a boxed false, so with no CheckedValue a new button stays unchecked until the
        /// bindable value becomes true.
        /// </summary>
        private object bindableValue = (object)false;
        // Made for one paint when themes are in use; DrawNormalMode and PaintBorder test it for null to pick the themed path.
        private ThemedRenderer xpTheme;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public UIRadioButton()
        {
            // ValidateLicense runs only when the calling assembly differs from the control's own
            // assembly, so instances created from inside this library skip the license check.
            if (Assembly.GetCallingAssembly() != this.GetType().Assembly)
                ValidateLicense();

            // StandardClick lets the control raise Click from mouse input.
            SetStyle(ControlStyles.StandardClick, true);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Reports true only while the button is checked, so tabbing reaches only the selected
        /// member of the group; the setter still stores the flag in the base control.
        /// </summary>
        public bool TabStop
        {
            get { return Checked && base.TabStop; }
            set { base.TabStop = value; }
        }

        /// <summary>
        /// Indicates whether the radio button is checked or not
        /// </summary>
        [DefaultValue(false), Bindable(true), Description("Indicates whether the radio button is checked or not")]
        public bool Checked
        {
            get
            {
                return isChecked;
            }
            set
            {
                // Assigning the value it already holds does nothing, which ends the recursion
                // between Checked, Update and BindableValue.
                if (isChecked != value)
                {
                    if (value)
                    {
                        // Looked up before isChecked changes, so the search finds the previously
                        // checked sibling and not this button.
                        UIRadioButton prev = GetRadioButtonChecked();
                        // Set before the old button is unchecked: when prev re-reads its
                        // BindableValue it finds this button checked and takes this button's
                        // CheckedValue as the group value.
                        isChecked = value;
                        if (prev != null)
                            prev.Checked = false;
                    }
                    isChecked = value;
                    // Keeps TabStop matching the checked state so the TabStop getter lets only the
                    // checked button take tab focus.
                    if (isChecked)
                        TabStop = true;
                    else
                        TabStop = false;

                    OnCheckedChanged(EventArgs.Empty);
                    // Reassigning the derived value stores it when it differs from the stored
                    // field; for example, once checked with CheckedValue 5 and stored value false,
                    // the getter returns 5, the setter stores 5, raises BindableValueChanged and
                    // pushes 5 to the siblings.
                    BindableValue = BindableValue;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Represents the value that will be consider as the checked value.
        /// </summary>
        [DefaultValue((string)null), Editor(typeof(Janus.Windows.UI.Design.ObjectTypeEditor), typeof(System.Drawing.Design.UITypeEditor)), Description("Represents the value that will be consider as the checked value.")]
        public object CheckedValue
        {
            get { return customCheckedValue; }
            set
            {
                // Comparison is by reference, so a different boxed object with the same number
                // counts as a change.
                if (customCheckedValue != value)
                {
                    customCheckedValue = value;
                    // A checked button republishes its new CheckedValue to the group; an unchecked
                    // one re-tests whether the stored value now matches it.
                    if (Checked)
                        BindableValue = BindableValue;
                    else
                        Update();
                }
            }
        }

        /// <summary>
        /// An object that represents a value, or null (Nothing in Visual Basic), associated with the control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false), Bindable(true), Description("An object that represents a value, or null (Nothing in Visual Basic), associated with the control.")]
        public object BindableValue
        {
            get
            {
                // A checked button reports its CheckedValue; an unchecked one reports the checked
                // sibling's CheckedValue, so every button in the group reads the same value; with
                // no CheckedValue on either side the stored field is returned.
                if (Checked)
                {
                    if (customCheckedValue != null)
                        return customCheckedValue;
                }
                else
                {
                    UIRadioButton rb = GetRadioButtonChecked();
                    if (rb != null && rb.CheckedValue != null)
                        return rb.CheckedValue;
                }
                return bindableValue;
            }
            set
            {
                // The new value is compared with the stored field, not with the derived getter
                // result, and counts as unchanged when CompareValues returns 0.
                if (DrawingUtilities.CompareValues(value, bindableValue, null, true) != 0)
                {
                    bindableValue = value;
                    bool check = Checked;
                    // Recomputes Checked from the new value before BindableValueChanged is raised,
                    // so handlers see the updated state.
                    Update();
                    OnBindableValueChanged(EventArgs.Empty);
                    // Every UIRadioButton sibling, this one included, receives the same value; the
                    // one already holding it does nothing, and each other sibling runs its own
                    // Update.
                    UpdateRadioButtons(bindableValue);
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Decides Checked from the stored bindable value: with CheckedValue 2, a stored value of 2
        /// checks the button and 3 unchecks it; with no CheckedValue, only a value matching true
        /// checks it.
        /// </summary>
        private void Update()
        {
            if (customCheckedValue != null)
            {
                if (DrawingUtilities.CompareValues(bindableValue, customCheckedValue, null, true) == 0)
                {
                    Checked = true;
                    return;
                }
            }
            else
                if (DrawingUtilities.CompareValues(bindableValue, true, null, true) == 0)
                {
                    Checked = true;
                    return;
                }

            Checked = false;
        }


        /// <summary>
        /// Retrieves the parent radiobutton control which is checked
        /// </summary>
        private UIRadioButton GetRadioButtonChecked()
        {
            // Only the direct children of the root control are scanned, and the first checked
            // UIRadioButton found is returned; null when there is no root or nothing is checked.
            Control parent = DrawingHelper.FindRootForm(this);
            if (parent != null)
            {
                foreach (Control c in parent.Controls)
                {
                    if (c is UIRadioButton)
                    {
                        UIRadioButton rb = (UIRadioButton)c;
                        if (rb.Checked)
                            return rb;
                    }
                }
            }
            return null;
        }

        private void UpdateRadioButtons(object value)
        {
            // Like GetRadioButtonChecked, this reaches only the direct children of the root
            // control.
            Control parent = DrawingHelper.FindRootForm(this);
            if (parent != null)
            {
                foreach (Control c in parent.Controls)
                {
                    if (c is UIRadioButton)
                    {
                        UIRadioButton rb = (UIRadioButton)c;
                        rb.BindableValue = value;
                    }
                }
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Processes a mnemonic character.
        /// </summary>
        protected override bool ProcessMnemonic(char charCode)
        {
            // A mnemonic that matches Text on an enabled, visible button focuses and checks it,
            // and returning true reports the key as handled.
            if (Enabled && Visible && Control.IsMnemonic(charCode, this.Text))
            {
                Focus();
                Checked = true;
                return true;
            }
            return base.ProcessMnemonic(charCode);
        }

        /// <summary>
        /// Raises the MouseUp event.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Left)
            {
                // Checks only when the left button is released inside the control after it was
                // pushed, so dragging off before release cancels the check.
                if (ClientRectangle.Contains(e.X, e.Y) && AutoCheck && this.IsPushed)
                {
                    Checked = true;
                }
            }
            // Cleared for every button and position, so the pushed look never outlives the
            // release.
            IsPushed = false;
        }

        /// <summary>
        /// Raises the MouseDown event.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // The flag is restored right after the base call, so only focus gained during the
            // mouse press itself is ignored.
            ignoreMouseDown = false;
            base.OnMouseDown(e);
            ignoreMouseDown = true;
        }

        
        /// <summary>
        /// Raises the GotFocus event.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // Focus gained any other way, such as by tabbing, checks the button when AutoCheck is
            // on.
            if (ignoreMouseDown && AutoCheck)
            {
                Checked = true;
            }
        }

        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new RadioButtonAccessibleObject(this);
        }

        /// <summary>
        /// Arrow keys check the previous or next control in tab order of the root control, but only
        /// when it is an enabled UIRadioButton with AutoCheck; the key still goes on to base
        /// processing.
        /// </summary>
        protected override bool ProcessDialogKey(Keys key)
        {
            switch (key)
            {
                case Keys.Up:
                case Keys.Left:
                    Control parent = DrawingHelper.FindRootForm(this);
                    // Passing false asks GetNextControl for the control before this one in tab
                    // order.
                    Control prev = parent.GetNextControl(this, false);
                    if (prev != null && prev.Enabled && prev is UIRadioButton && ((UIRadioButton)prev).AutoCheck)
                    {
                        ((UIRadioButton)prev).Checked = true;
                    }
                    break;

                case Keys.Down:
                case Keys.Right:
                    parent = DrawingHelper.FindRootForm(this);
                    Control next = parent.GetNextControl(this, true);
                    if (next != null && next.Enabled && next is UIRadioButton && ((UIRadioButton)next).AutoCheck)
                    {
                        ((UIRadioButton)next).Checked = true;
                    }
                    break;
            }
            return base.ProcessDialogKey(key);
        }

        /// <summary>
        /// Raises the Paint event.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // The string format and the merged format style live only for this paint and are
            // released at the end.
            StringFormat stringFormat = CreateStringFormat();
            UIFormatStyle formatStyle = getFormatStyle();
            // Settings from the FormatStyle property are layered over the defaults built from
            // BackColor, ForeColor and BackgroundImage.
            formatStyle = formatStyle.ApplyStyle(this.FormatStyle);
            if (needsLayout)
            {
                CalculateLayout(e.Graphics, formatStyle, stringFormat);
            }

            // The renderer exists only between here and its disposal below, so DrawNormalMode and
            // PaintBorder see it non-null only during this paint.
            if (UseThemes && ThemeHelper.IsThemeActive(VisualStyle == VisualStyle.Office2003))
                xpTheme = new ThemedRenderer("BUTTON", VisualStyle == VisualStyle.Office2003);

            // Normal appearance draws the round glyph; any other appearance paints the whole
            // control as a button.
            if (this.Appearance == System.Windows.Forms.Appearance.Normal)
            {
                DrawNormalMode(e.Graphics, formatStyle, e.ClipRectangle);
            }
            else
            {
                DrawButtonMode(e.Graphics, formatStyle, e.ClipRectangle, Checked, false);
            }

            // Image and text are drawn after the glyph or button face so they appear on top.
            PaintImageAndText(e.Graphics, formatStyle, stringFormat);

            if (xpTheme != null)
            {
                xpTheme.Dispose();
                xpTheme = null;
            }

            formatStyle.RestorState();
            stringFormat.Dispose();
            stringFormat = null;
            base.OnPaint(e);

        }

        // Button appearance: the whole control is drawn as a button, pushed while checked.
        private void DrawButtonMode(Graphics graphics, UIFormatStyle formatStyle, Rectangle clipRectangle, bool isChecked, bool pressed)
        {
            // The pressed argument is false when called from OnPaint, so only the checked flag
            // changes the drawn state.
            PaintBackground(graphics, formatStyle, imageRectangle, isChecked, pressed);
        }

        private void DrawNormalMode(Graphics graphics, UIFormatStyle formatStyle, Rectangle clipRectangle)
        {
            // Office2003 always uses PaintBorder's gradient circle, even when a themed renderer is
            // active.
            if (VisualStyle == VisualStyle.Office2003)
            {
                DrawingHelper.PaintBackground(graphics, formatStyle, clipRectangle, this.ClientRectangle);
                this.PaintBorder(graphics);
                return;
            }

            if (xpTheme != null)
            {
                // The theme draws the glyph inside checkRectangle; the pushed look is passed only
                // while the pointer is also over the control.
                xpTheme.DrawBackground(graphics, checkRectangle, this.IsHot, this.IsPushed && this.IsHot, this.Checked, this.Enabled);
                return;
            }

            DrawingHelper.PaintBackground(graphics, formatStyle, clipRectangle, this.ClientRectangle);
            if (VisualStyle == VisualStyle.Standard)
            {
                // State flags are combined, so a checked, pushed button passes Checked | Pushed
                // and a disabled one also adds Inactive.
                ButtonState state = 0;
                if (this.Checked) state |= ButtonState.Checked;
                if (this.IsPushed) state |= ButtonState.Pushed;
                if (!Enabled) state |= ButtonState.Inactive;
                ControlPaint.DrawRadioButton(graphics, checkRectangle, state);
                return;
            }

            SmoothingMode smoothingMode = graphics.SmoothingMode;
            Brush backBrush = null;
            Pen pen = SystemPens.ControlDark;
            Color myColor = Color.Black;
            // Disabled draws a control-colored fill with gray outline and dot; hot uses the color
            // table's checked or hot color with a highlight outline; otherwise a window-colored
            // fill with a dark outline.
            if (!Enabled)
            {
                backBrush = new SolidBrush(SystemColors.Control);
                myColor = SystemColors.GrayText;
                pen = SystemPens.GrayText;
            }
            else if (this.IsHot)
            {
                if (this.IsPushed)
                    backBrush = new SolidBrush(this.colorTable.CheckedColor);
                else
                    backBrush = new SolidBrush(this.colorTable.HotColor);
                pen = SystemPens.Highlight;
            }
            else
            {
                backBrush = new SolidBrush(SystemColors.Window);
            }
            Rectangle buttonRectangle = checkRectangle;
            // The circle is shrunk by 2 pixels in each dimension so the outline pen stays inside
            // checkRectangle. For example, a 13x13 glyph area draws an 11x11 circle.
            buttonRectangle.Height -= 2;
            buttonRectangle.Width -= 2;
            graphics.FillEllipse(backBrush, buttonRectangle);
            backBrush.Dispose();
            graphics.DrawEllipse(pen, buttonRectangle);
            // Anti-aliasing is turned on only after the outline is drawn, so it affects just the
            // center dot, and the caller's mode is restored at the end.
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            if (this.Checked)
            {
                Rectangle buttonCenterRectangle = buttonRectangle;
                // The dot is inset 3 pixels on every side: an 11x11 circle gives a 5x5 dot.
                buttonCenterRectangle.Inflate(-3, -3);
                Brush blackBrush = new SolidBrush(myColor);
                graphics.FillEllipse(blackBrush, buttonCenterRectangle);
                blackBrush.Dispose();
            }
            graphics.SmoothingMode = smoothingMode;
        }

        /// <summary>
        /// Paints the border using the theme paremeters
        /// </summary>
        private void PaintBorder(Graphics graphics)
        {
            Brush buttonBrush = null;
            Pen pen;

            Color sysHighlight;
            #region Get Brushs

            // The disabled look is chosen before theme or hot state, so a disabled button ignores
            // both.
            if (!Enabled)
            {
                buttonBrush = new SolidBrush(SystemColors.Window);
                sysHighlight = DrawingUtilities.BlendColors(Color.Black, SystemColors.Control, 0.14f);
                pen = new Pen(sysHighlight);
            }
            else
            {
                // With a renderer the face takes its colors from the theme: pressed or hot
                // gradients while hot, otherwise a diagonal gradient from the theme's empty color
                // toward white.
                if (xpTheme != null)
                {
                    sysHighlight = SystemColors.Highlight;
                    if (this.IsHot)
                    {
                        if (this.IsPushed)
                            buttonBrush = new LinearGradientBrush(checkRectangle, xpTheme.PressedBorder, xpTheme.PressedInnerBorder, LinearGradientMode.Vertical);
                        else
                            buttonBrush = new LinearGradientBrush(checkRectangle, xpTheme.GradientDarkColor, xpTheme.GradientLightColor, LinearGradientMode.Vertical);
                    }
                    else
                    {
                        buttonBrush = new LinearGradientBrush(checkRectangle, xpTheme.Empty, Color.White, LinearGradientMode.ForwardDiagonal);
                        Blend blend = new Blend(3);
                        // Blend factors 0.4, 0.6 and 1.0 at positions 0, 0.3 and 1 control how far
                        // along the gradient the color is at each point, reaching the end color
                        // only at the far corner.
                        blend.Positions = new float[] { 0.0f, .3f, 1.0f };
                        blend.Factors = new float[] { 0.4f, 0.6f, 1.0f };
                        ((LinearGradientBrush)buttonBrush).Blend = blend;

                    }
                    pen = new Pen(xpTheme.OtherEmpty);
                }
                else if (this.IsHot)
                {
                    if (this.IsPushed)
                        buttonBrush = new SolidBrush(this.colorTable.CheckedColor);
                    else
                        buttonBrush = new SolidBrush(this.colorTable.HotColor);


                    sysHighlight = SystemColors.Highlight;
                    pen = new Pen(SystemColors.Highlight);
                }
                else
                {
                    sysHighlight = SystemColors.ControlDark;
                    // Without a theme the idle face is a diagonal gradient from ControlDark to
                    // white with blend factors 0.6, 0.8 and 1.0.
                    buttonBrush = new LinearGradientBrush(checkRectangle, SystemColors.ControlDark, Color.White, LinearGradientMode.ForwardDiagonal);
                    Blend blend = new Blend(3);
                    blend.Positions = new float[] { 0.0f, .3f, 1.0f };
                    blend.Factors = new float[] { 0.6f, 0.8f, 1.0f };
                    ((LinearGradientBrush)buttonBrush).Blend = blend;
                    pen = new Pen(SystemColors.ControlDark);
                }
            }
            #endregion

            SmoothingMode smoothingMode = graphics.SmoothingMode;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;

            Rectangle buttonRectangle = checkRectangle;
            // Same 2-pixel shrink as DrawNormalMode, keeping the outline inside checkRectangle.
            buttonRectangle.Width -= 2;
            buttonRectangle.Height -= 2;
            graphics.FillEllipse(buttonBrush, buttonRectangle);
            buttonBrush.Dispose();
            buttonBrush = null;

            graphics.DrawEllipse(pen, buttonRectangle);
            pen.Dispose();

            // sysHighlight also colors the center dot; when enabled and its HSL brightness is
            // above 0.4, it is blended with black so a light color such as white stays visible on
            // the light face.
            if (this.Enabled && sysHighlight.GetBrightness() > 0.4)
            {
                sysHighlight = DrawingUtilities.BlendColors(sysHighlight, Color.Black, 0.75f);
            }
            if (this.Checked)
            {
                Rectangle buttonCenterRectangle = buttonRectangle;
                // Inset by 3 pixels per side as in DrawNormalMode, giving a 5x5 dot in an 11x11
                // circle.
                buttonCenterRectangle.Inflate(-3, -3);
                Brush blackBrush = new SolidBrush(sysHighlight);
                graphics.FillEllipse(blackBrush, buttonCenterRectangle);
                blackBrush.Dispose();
            }
            graphics.SmoothingMode = smoothingMode;
        }


        /// <summary>
        /// Builds a fresh default style on each call; disabled buttons get GrayText as the fore
        /// color regardless of ForeColor.
        /// </summary>
        private UIFormatStyle getFormatStyle()
        {
            UIFormatStyle formatStyle = new UIFormatStyle();
            formatStyle.BackColor = this.BackColor;

            if (this.Enabled)
            {
                formatStyle.ForeColor = this.ForeColor;
            }
            else
                formatStyle.ForeColor = SystemColors.GrayText;

            formatStyle.BackgroundImage = this.BackgroundImage;

            return formatStyle;
        }
        #endregion

        #region Events

        /// <summary>
        /// Event fired when the Checked property has changed.
        /// </summary>
        [Description("Event fired when the Checked property has changed.")]
        public event EventHandler CheckedChanged
        {
            add
            {
                // Handlers go into the control's shared Events list under EventClicked, which
                // OnCheckedChanged reads.
                base.Events.AddHandler(EventClicked, value);
            }
            remove
            {
                base.Events.RemoveHandler(EventClicked, value);
            }
        }

        /// <summary>
        /// Raises the CheckedChanged event.
        /// </summary>
        protected virtual void OnCheckedChanged(EventArgs e)
        {
            // The handler is read from Events at raise time, so it covers handlers added or
            // removed up to this moment.
            EventHandler handler = this.Events[EventClicked] as EventHandler;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Event fired when the BindableValue property has changed.
        /// </summary>
        [Description("Event fired when the BindableValue property has changed.")]
        public event EventHandler BindableValueChanged
        {
            add
            {
                base.Events.AddHandler(EventBindableValueChanged, value);
            }
            remove
            {
                base.Events.RemoveHandler(EventBindableValueChanged, value);
            }
        }
        /// <summary>
        /// Raises the BindableValueChanged event.
        /// </summary>
        protected virtual void OnBindableValueChanged(EventArgs e)
        {
            // Raised from the BindableValue setter after Update, so handlers see the new Checked
            // state.
            EventHandler handler = this.Events[EventBindableValueChanged] as EventHandler;
            if (handler != null)
                handler(this, e);
        }

        #endregion

    }

    internal class RadioButtonAccessibleObject : Control.ControlAccessibleObject
    {
        private UIRadioButton uiRadioButton = null;
        public RadioButtonAccessibleObject(UIRadioButton radioButton)
            : base(radioButton)
        {
            this.uiRadioButton = radioButton;
        }

        /// <summary>
        /// An AccessibleRole set on the control wins; Default falls back to RadioButton.
        /// </summary>
        public override AccessibleRole Role
        {
            get
            {
                if (this.uiRadioButton.AccessibleRole != AccessibleRole.Default)
                {
                    return this.uiRadioButton.AccessibleRole;
                }
                return AccessibleRole.RadioButton;
            }
        }

        public override AccessibleStates State
        {
            get
            {
                // Focused is reported only while the control has focus. Checked is
                // added only while the button is checked.
                AccessibleStates s = this.uiRadioButton.Focused ? AccessibleStates.Focused : AccessibleStates.None;
                if (this.uiRadioButton.Checked)
                {
                    s |= AccessibleStates.Checked;
                }
                return s;
            }
        }

    }
}
