/*
 * Implements a check box whose three properties, Checked, CheckState and BindableValue, are kept
 * in step. Setting either state property updates the other and raises its change events, and a
 * bound value is turned into a state by comparing it with the configured checked, unchecked and
 * indeterminate values. Mouse release, the space key and the mnemonic all go through ToggleValue,
 * which either flips two states or cycles three. Painting builds a style and string format for
 * each paint and may create a themed renderer for that paint only. It then draws an Office 2003
 * gradient box, a themed glyph, or a flat or sunken box with a hand-drawn check mark. A separate
 * accessible object reports the role and check state to accessibility clients.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using Janus.Windows.UI;
using Janus.Windows.UI.Dock;
using Janus.Windows.UI.Internal;
using Janus.Windows.UI.CommandBars;

namespace Janus.Windows.EditControls
{
    /// <summary>
	/// Represents a Windows or Office 2003 check box.
	/// </summary>
	[DefaultEvent("CheckedChanged")]
	[LicenseProvider(typeof(Janus.Windows.UI.UIBarsLicenseProvider))]
	[ToolboxItem(true)]
	#region Instance
	public class UICheckBox : UICheckBase
	{
        #region Instance Fields

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Backing value for CheckState; it only changes through the CheckState setter, which keeps
		/// it consistent with _checked.
		/// </summary>
		private CheckState checkState = CheckState.Unchecked;
		/// <summary>
		/// Backing value for Checked; it is not changed when the state becomes Indeterminate, so it
		/// keeps the last two-state value.
		/// </summary>
		private bool _checked = false;
		/// <summary>
		/// Values a bound source uses for checked, unchecked and indeterminate; null means true,
		/// false and DBNull.Value stand in for them.
		/// </summary>
		private object checkedValue = null;
		private object uncheckedValue = null;
		private object indeterminateValue = null;
		/// <summary>
		/// Last object assigned through the BindableValue setter; the getter never returns it, so
		/// this field only feeds UpdateCheckStateByBindableValue.
		/// </summary>
		private object bindableValue = null;
		/// <summary>
		/// Backing value for ThreeState; only ToggleValue reads it, so code can still set
		/// CheckState to Indeterminate when it is false.
		/// </summary>
		private bool threeSate = false;
		// Made for one paint when themes are in use; the drawing helpers use their own drawing when it is null.
		private ThemedRenderer __themedRenderer;
		private Janus.Windows.Common.OfficeColorScheme officeColorScheme;
		private Color officeCustomColor;

		#endregion

        #region Constructor

		/// <summary>
		/// The license is verified only when the constructor is called from another assembly;
		/// instances created inside this assembly skip the check.
		/// </summary>
		public UICheckBox()
		{
            if (Assembly.GetCallingAssembly() != this.GetType().Assembly)
            {
                base.ValidateLicense();
            }
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

        #endregion

        /// <summary>
        /// The Office color scheme of the ribbon that hosts the control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Janus.Windows.Common.OfficeColorScheme OfficeColorScheme
        {
            get { return officeColorScheme; }
            set { officeColorScheme = value; Invalidate(); }
        }

        /// <summary>
        /// The base color of the hosting ribbon's Custom color scheme.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color OfficeCustomColor
        {
            get { return officeCustomColor; }
            set { officeCustomColor = value; Invalidate(); }
        }

        #region Windows Forms Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

        #endregion

        #region Dispose

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Contained components are released only on an explicit Dispose, not from
			// finalization; the base class is disposed in both cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
        #endregion

        /// <summary>
        /// Indicates the check state of the check box.
        /// </summary>
        [DefaultValue(CheckState.Unchecked)]
        [DescriptionAttribute("Indicates the check state of the check box")]
        [BindableAttribute(BindableSupport.Yes)]
		public CheckState CheckState
		{
			get
			{
				return this.checkState;
			}
			// On a change, BindableValueChanged and CheckStateChanged fire first. Then Checked is
			// synced, which raises CheckedChanged and calls back into this setter, where the equal
			// state stops the recursion. Example: Unchecked to Checked raises
			// BindableValueChanged, CheckStateChanged, then CheckedChanged. Setting Indeterminate
			// leaves Checked as it was.
			set
			{
				if (this.checkState != value)
				{
					this.checkState = value;

					OnBindableValueChanged(EventArgs.Empty);
					OnCheckStateChanged(EventArgs.Empty);

					if (this.checkState == CheckState.Checked)
						Checked = true;
					else if (this.checkState == CheckState.Unchecked)
						Checked = false;

					Invalidate();
				}
			}
		}

        /// <summary>
        /// Indicates whether the check box is checked or unchecked.
        /// </summary>
        [DescriptionAttribute("Indicates whether the check box is checked or unchecked")]
        [DefaultValue(false)]
        [BindableAttribute(BindableSupport.Yes)]
        public bool Checked
        {
            get
            {
                return this._checked;
            }
            // Here CheckedChanged fires before the state is synced, so Checked = true from
            // Unchecked raises CheckedChanged, BindableValueChanged, CheckStateChanged in that
            // order. In the Indeterminate state, assigning the value Checked already holds does
            // nothing, and the state stays Indeterminate.
            set
            {
                if (this._checked != value)
                {
                    this._checked = value;

                    OnCheckedChanged(EventArgs.Empty);

                    if (this._checked)
                        CheckState = CheckState.Checked;
                    else
                        CheckState = CheckState.Unchecked;

                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Represents the value that will be consider as the checked value.
        /// </summary>
		[DefaultValue(null)]
		[DescriptionAttribute("Represents the value that will be consider as the checked value.")]
        [Editor(typeof(Janus.Windows.UI.Design.ObjectTypeEditor), typeof(UITypeEditor))]
        public object CheckedValue
        {
            get
            {
                return this.checkedValue;
            }
            set
            {
                // The != on object compares references, so assigning a different boxed instance of
                // an equal value still counts as a change and re-runs the mapping.
                if (this.checkedValue != value)
                {
                    this.checkedValue = value;

                    // The mapping uses the stored bindable value, so while that is still null this
                    // sets the state to Indeterminate.
                    UpdateCheckStateByBindableValue();
                }
            }
        }

		/// <summary>
		/// Represents the value that will be consider as the unchecked value.
		/// </summary>
		[DescriptionAttribute("Represents the value that will be consider as the unchecked value.")]
		[DefaultValue(null)]
        [Editor(typeof(Janus.Windows.UI.Design.ObjectTypeEditor), typeof(UITypeEditor))]
        public object UncheckedValue
        {
            get
            {
                return this.uncheckedValue;
            }
            set
            {
                if (this.uncheckedValue != value)
                {
                    this.uncheckedValue = value;

                    UpdateCheckStateByBindableValue();
                }
            }
        }

		/// <summary>
		/// Represents the value that will be consider as the indeterminated value.
		/// </summary>
        [Editor(typeof(Janus.Windows.UI.Design.ObjectTypeEditor), typeof(UITypeEditor))]
		[DefaultValue(null)]
		[DescriptionAttribute("Represents the value that will be consider as the indeterminated value.")]
        public object IndeterminatedValue
        {
            get
            {
                return this.indeterminateValue;
            }
            set
            {
                if (this.indeterminateValue != value)
                {
                    this.indeterminateValue = value;

                    UpdateCheckStateByBindableValue();
                }
            }
        }

        /// <summary>
        /// An object that represents a value, or null (Nothing in Visual Basic), associated with the control.
        /// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
        [DescriptionAttribute("An object that represents a value, or null (Nothing in Visual Basic), associated with the control.")]
        [BindableAttribute(BindableSupport.Yes)]
        public object BindableValue
        {
            // The result is derived from CheckState, not from the stored bindable value. Checked
            // gives CheckedValue or true, Unchecked gives UncheckedValue or false, and
            // Indeterminate gives IndeterminatedValue or DBNull.Value. Example: with CheckedValue
            // "Y" and state Checked the result is "Y".
            get
            {
                switch (CheckState)
                {
                    case CheckState.Checked:
                        return checkedValue != null ? checkedValue : true;

                    case CheckState.Unchecked:
                        return uncheckedValue != null ? uncheckedValue : false;

                    default:
                        return indeterminateValue != null ? indeterminateValue : DBNull.Value;
                }
            }
            set
            {
                // This is also a reference comparison; the state is only recomputed when a
                // different object is assigned.
                if (value != bindableValue)
                {
                    bindableValue = value;
                    UpdateCheckStateByBindableValue();
                }
            }
        }

        /// <summary>
        /// Maps the stored bindable value to a state in a fixed order. Null gives Indeterminate; a
        /// match with CheckedValue, or with true when that is null, gives Checked; a match with
        /// UncheckedValue, or with false, gives Unchecked; anything else gives Indeterminate. A
        /// CompareValues result of 0 counts as a match. Example: with CheckedValue "Y" and
        /// UncheckedValue "N", "Y" gives Checked, "N" Unchecked and "X" Indeterminate.
        /// </summary>
        private void UpdateCheckStateByBindableValue() 
        {
            if (this.bindableValue == null)
            {
                CheckState = CheckState.Indeterminate;
                return;
            }

            // Checked is tested first, so when the checked and unchecked values compare equal the
            // state is always Checked.
            if (CheckedValue != null)
            {
                if (DrawingUtilities.CompareValues(bindableValue, this.CheckedValue, null, true) == 0)
                {
                    CheckState = CheckState.Checked;
                    return;
                }
            }
            else if (DrawingUtilities.CompareValues(bindableValue, true, null, true) == 0)
            {
                CheckState = CheckState.Checked;
                return;
            }

            if (UncheckedValue != null)
            {
                if (DrawingUtilities.CompareValues(bindableValue, this.UncheckedValue, null, true) == 0)
                {
                    CheckState = CheckState.Unchecked;
                    return;
                }
            }
            else if (DrawingUtilities.CompareValues(bindableValue, false, null, true) == 0)
            {
                CheckState = CheckState.Unchecked;
                return;
            }

            CheckState = CheckState.Indeterminate;
        }

		/// <summary>
		/// Indicates whether the check box will allow three check states rather than two.
		/// </summary>
		[DescriptionAttribute("Indicates whether the check box will allow three check states rather than two.")]
		[DefaultValue(false)]
		public bool ThreeState
		{
			get
			{
				return this.threeSate;
			}
			set
			{
				this.threeSate = value;
			}
		}

		/// <summary> 
		///Toggles the CheckState or Checked value when the control is clicked.
		/// </summary>
		private void ToggleValue()
		{
			// With three states each toggle cycles Checked, Indeterminate, Unchecked and back to
			// Checked. With two states it flips Checked, which from Indeterminate goes to the
			// opposite of the last two-state value.
			if (this.ThreeState)
			{
				switch (this.checkState)
				{
					case CheckState.Checked:
						this.CheckState = CheckState.Indeterminate;
						break;
					case CheckState.Indeterminate:
						this.CheckState = CheckState.Unchecked;
						break;
					case CheckState.Unchecked:
						this.CheckState = CheckState.Checked;
						break;
				}
			}
			else
				this.Checked = !this.Checked;
		}

		protected override bool ProcessMnemonic(char charCode)
		{
            // Acts only when the control is enabled and visible and the character matches the
            // ampersand mnemonic in Text; returning true marks the key as handled.
            if (Enabled && Visible && Control.IsMnemonic(charCode, this.Text))
			{
				Focus();
				ToggleValue();
				return true;
			}

			return base.ProcessMnemonic(charCode);
		}

		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseUp(e);

			// Toggles only for a left-button release inside the client area, with AutoCheck on and
			// IsMouseDown set; releasing outside the control leaves the value unchanged.
			if (e.Button == MouseButtons.Left)
			{
				if (this.ClientRectangle.Contains(e.X, e.Y))
				{
					if (this.AutoCheck)
					{
						if (this.IsPushed)
						{
							this.ToggleValue();
						}
					}
				}
			}

			// Called on every release, whatever the button or position, so the button state is
			// reset even when no toggle happens.
			IsPushed = false;
		}

		protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
		{
			base.OnKeyDown(e);

			// KeyData equal to Space means no modifier keys are held. The key press only sets the
			// button state; the toggle waits for key up.
			if (!e.Handled && this.AutoCheck && e.KeyData == Keys.Space)
			{
				this.IsPushed = true;
			}
		}

		#region Paint

		/// <summary>
		/// Supplies the accessible object that reports the check-button role and the current check
		/// state.
		/// </summary>
		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return new CheckBoxAccessibleObject(this);
		}
		protected override void OnKeyUp(System.Windows.Forms.KeyEventArgs e)
		{
			base.OnKeyUp(e);
			// Toggles when Space is released, paired with OnKeyDown; KeyData must again be Space
			// with no modifiers.
			if (!e.Handled && this.AutoCheck && e.KeyData == Keys.Space)
			{
				this.ToggleValue();
				this.IsPushed = false;
			}
		}

		/// <summary>
		/// Overrides OnPaint.
		/// Raises the Paint event.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			// The string format and style are created fresh for every paint and disposed at its
			// end; the style is this control's colors with FormatStyle combined on top.
			StringFormat sf = CreateStringFormat();
			UIFormatStyle style = GetStyle();
			style = style.ApplyTo(this.FormatStyle);

			// Layout is only recalculated while needsLayout is set, using the same style and
			// format the text is drawn with.
			if (needsLayout)
				CalculateLayout(e.Graphics, style, sf);

			#region Draw Background

			// A themed renderer exists only for the span of one paint, when themes are in use and
			// active. The drawing helpers read __themedRenderer and use their own drawing when it
			// is null.
			if (UseThemes && ThemeHelper.IsThemeActive(VisualStyle == Janus.Windows.UI.VisualStyle.Office2003))
			{
				__themedRenderer = new ThemedRenderer("BUTTON", VisualStyle == Janus.Windows.UI.VisualStyle.Office2003);
			}

            // Normal appearance paints the box glyph through the overload below; any other
            // appearance passes the checked and indeterminate flags to the overload that takes
            // them.
            if (this.Appearance == System.Windows.Forms.Appearance.Normal)
                DrawCheckBox(e.Graphics, style, e.ClipRectangle);
            else
                DrawCheckBox(e.Graphics, style, e.ClipRectangle, Checked, CheckState == CheckState.Indeterminate);

            PaintImageAndText(e.Graphics, style, sf);

            // The renderer is released and cleared after the text is drawn, so no later paint or
            // input sees a stale one.
            if (__themedRenderer != null)
            {
                __themedRenderer.Dispose();
                __themedRenderer = null;
            }

			#endregion

			style.Dispose();
			sf.Dispose();

            sf = null;
			
			base.OnPaint(e);
		}

        /// <summary>
        /// Draws the Office 2003 box into rectangle: a fill chosen by enabled, themed, hover and
        /// pressed state, then a one-pixel border, then the mark. The color chosen with the fill is
        /// reused for the mark. Example: hovered without a theme, the fill is MouseOverButton and
        /// Highlight is both the border and the base mark color.
        /// </summary>
        private void DrawCheckBox(Graphics g)
        {
            Brush brush;
            Pen pen;
            Color color;

            #region Fill the Rectangle

            // When disabled, the fill is Window and the border color is black blended with Control
            // at 0.14. The same color is used for the mark without further darkening.
            if (!Enabled)
            {
                brush = new SolidBrush(SystemColors.Window);
                color = Janus.Windows.UI.DrawingUtilities.BlendColors(Color.Black, SystemColors.Control, 0.14f);
                pen = new Pen(color);
            }
            else
            {
                // With a themed renderer the fill comes from its colors: a pressed gradient, a hot
                // gradient, or a horizontal fade from Empty to white. The border uses OtherEmpty.
                if (__themedRenderer != null)
                {
                    color = SystemColors.Highlight;
                    if (IsHot)
                    {
                        if (IsPushed == true)
                        {
                            brush = new LinearGradientBrush(checkRectangle, __themedRenderer.PressedBorder, __themedRenderer.PressedInnerBorder, LinearGradientMode.Vertical);
                        }
                        else
                        {
                            brush = new LinearGradientBrush(checkRectangle, __themedRenderer.GradientDarkColor, __themedRenderer.GradientLightColor, LinearGradientMode.Vertical);
                        }
                    }
                    else
                    {
                        brush = new LinearGradientBrush(checkRectangle, __themedRenderer.Empty, Color.White, LinearGradientMode.Horizontal);
                        // Three-stop blend: the left edge is already 0.4 of the way to white, 0.6
                        // at 30 percent of the width, and fully white at the right.
                        Blend blend = new Blend(3);
                        blend.Positions = new float[] { 0.0f, 0.3f, 1 };
                        blend.Factors = new float[] { 0.4f, 0.6f, 1f };
                        ((LinearGradientBrush)brush).Blend = blend;
                    }
                    pen = new Pen(__themedRenderer.OtherEmpty);
                }
                else if (IsHot)
                {
                    if (IsPushed)
                    {
                        brush = new SolidBrush(Office2003Colors.SelectedButton);
                    }
                    else
                    {
                        brush = new SolidBrush(Office2003Colors.MouseOverButton);
                    }
                    color = SystemColors.Highlight;
                    pen = new Pen(SystemColors.Highlight);
                }
                else
                {
                    // At rest without a theme: a ControlDark-to-white fade with blend factors 0.6
                    // and 0.8 instead of 0.4 and 0.6; ControlDark is also the border and mark
                    // color.
                    color = SystemColors.ControlDark;
                    brush = new LinearGradientBrush(checkRectangle, SystemColors.ControlDark, Color.White, LinearGradientMode.Horizontal);
                    Blend blend = new Blend(3);
                    blend.Positions = new float[] { 0.0f, 0.3f, 1 };
                    blend.Factors = new float[] { 0.6f, 0.8f, 1f };
                    ((LinearGradientBrush)brush).Blend = blend;

                    pen = new Pen(SystemColors.ControlDark);
                }
            }

            g.FillRectangle(brush, checkRectangle);
            brush.Dispose();
            brush = null;

            #endregion

            #region Draw Border

            Janus.Windows.UI.UIHelper.DrawRectangle(g, pen, checkRectangle);
            pen.Dispose();

            #endregion

            #region Draw Check Mark

            // Draw check mark.
            if (Enabled) // If is not enable, we will use what for the border
            {
                // Colors brighter than 0.4 on the 0 to 1 GetBrightness scale are blended with
                // black at 0.75 to darken the mark.
                if (color.GetBrightness() > .4)
                {
                    color = Janus.Windows.UI.DrawingUtilities.BlendColors(color, Color.Black, 0.75f);
                }
            }

            // A checked mark goes into the box inset by 2 pixels per side, which DrawCheckMark
            // shrinks by one more. For example, a 13x13 box gives a 9x9 area.
            if (checkState == CheckState.Checked)
            {
                Rectangle innerRect = checkRectangle;
                innerRect.Inflate(-2, -2);

                pen = new Pen(color);

                DrawCheckMark(g, innerRect, pen);
                pen.Dispose();
            }
            else if (checkState == CheckState.Indeterminate)
            {
                // For the indeterminate state, an enabled mark color is first blended with white
                // at 0.5. Then a solid square inset 3 pixels per side is filled, 7x7 for a 13x13
                // box.
                if (Enabled)
                    color = Janus.Windows.UI.DrawingUtilities.BlendColors(color, Color.White, 0.5f);

                Rectangle innerRect = checkRectangle;
                innerRect.Inflate(-3, -3);

                Brush innerBrush = new SolidBrush(color);
                g.FillRectangle(innerBrush, innerRect);
                innerBrush.Dispose();
            }
            #endregion
        }

        /// <summary>
        /// Button appearance: the whole control is drawn as a button, pushed while checked; an
        /// indeterminate state is drawn as not enabled.
        /// </summary>
        private void DrawCheckBox(Graphics g, UIFormatStyle style, Rectangle clip, bool isChecked, bool indeterminate)
        {
            PaintBackground(g, style, imageRectangle, isChecked, indeterminate);
        }

        /// <summary>
        /// Chooses the box painting by visual style. Office 2003 draws the background and hands off
        /// to the overload above; otherwise a themed renderer draws the whole glyph; otherwise a
        /// flat or sunken box is drawn here. rect is only the area passed to DrawBackground; the
        /// box itself always goes into rectangle.
        /// </summary>
        private void DrawCheckBox(Graphics g, UIFormatStyle style, Rectangle rect)
        {
            if (VisualStyle == Janus.Windows.UI.VisualStyle.Office2003)
            {
                Janus.Windows.UI.DrawingUtilities.DrawBackground(g, style, rect, ClientRectangle);
                DrawCheckBox(g);
            }
            else
            {
                if (__themedRenderer != null)
                {
                    // The themed path returns early, so DrawBackground is not called on it.
                    __themedRenderer.Draw(g, checkRectangle, IsHot, IsHot && IsPushed, checkState, Enabled);
                    return;
                }

                Janus.Windows.UI.DrawingUtilities.DrawBackground(g, style, rect, ClientRectangle);

                Brush brush = null;
                Pen pen = null;
                Color color = Color.Empty;
                // Fill and mark colors are chosen here. Disabled uses Control and GrayText.
                // Standard uses the checkered hatch for indeterminate and a Window fill otherwise.
                // The remaining styles follow hover and press, like the Office 2003 box. pen is
                // only set outside Standard, and only the OfficeXP border uses it.
                if (!Enabled)
                {
                    brush = new SolidBrush(SystemColors.Control);
                    color = SystemColors.GrayText;
                    pen = SystemPens.GrayText;
                }
                else if (VisualStyle == Janus.Windows.UI.VisualStyle.Standard)
                {
                    if (checkState == CheckState.Indeterminate)
                    {
                        brush = GetHatchBrush();
                        color = SystemColors.ControlDark;
                    }
                    else
                    {
                        brush = new SolidBrush(SystemColors.Window);
                        color = Color.Black;
                    }
                }
                else
                {
                    if (IsHot)
                    {
                        if (IsPushed)
                        {
                            brush = new SolidBrush(Office2003Colors.SelectedButton);
                        }
                        else
                        {
                            brush = new SolidBrush(Office2003Colors.MouseOverButton);
                        }

                        pen = SystemPens.Highlight;
                        color = SystemColors.Highlight;
                    }
                    else
                    {
                        brush = new SolidBrush(SystemColors.Window);
                        pen = SystemPens.ControlDark;
                        color = SystemColors.ControlDark;
                    }
                }

                g.FillRectangle(brush, checkRectangle);
                brush.Dispose();

                // OfficeXP gets a one-pixel line border; every other style on this path gets a
                // sunken 3D border.
                if (VisualStyle == Janus.Windows.UI.VisualStyle.OfficeXP)
                {
                    Janus.Windows.UI.UIHelper.DrawRectangle(g, pen, checkRectangle);
                }
                else
                {
                    Janus.Windows.UI.DrawingUtilities.DrawBorder(g, SystemColors.Window, Color.Empty, checkRectangle,
                        Janus.Windows.UI.BorderStyle.SunkenLight3D);
                }

                // && binds tighter than ||, so a mark is drawn when Checked, or when Standard and
                // Indeterminate, where it appears in ControlDark over the hatch. A checked mark is
                // always drawn in black.
                if (checkState == CheckState.Checked
                    || VisualStyle == Janus.Windows.UI.VisualStyle.Standard
                    && checkState == CheckState.Indeterminate)
                {
                    if (checkState == CheckState.Checked)
                    {
                        color = Color.Black;
                    }
                    Rectangle innerRect = checkRectangle;
                    innerRect.Inflate(-2, -2);

                    Pen innerPen = new Pen(color);
                    DrawCheckMark(g, innerRect, innerPen);
                    innerPen.Dispose();
                }
                else if (checkState == CheckState.Indeterminate)
                {
                    Rectangle innerRect = checkRectangle;

                    innerRect.Inflate(-3, -3);

                    Brush innerBrush = new SolidBrush(color);
                    g.FillRectangle(innerBrush, innerRect);
                    innerBrush.Dispose();
                }
            }
        }

		/// <summary>
		/// Draws a check mark.
		/// </summary>
        private void DrawCheckMark(Graphics g, Rectangle rect, Pen pen)
		{
			// After shrinking rect by 1 per side, the mark is drawn one column at a time as
			// 3-pixel vertical lines. Each top moves down for the first two columns and up after
			// that. Example: a 7-wide area with top T gives tops T+2, T+3, T+4, T+3, T+2, T+1,
			// T+0, a short descending stroke and a longer rising one.
			rect.Inflate(-1, -1);

			int y = rect.Top + 2;
			int x = rect.Left;
			for (int i = 0; i < rect.Width; i++)
			{
				g.DrawLine(pen, x, y, x, y + 2);
				if (i < 2)
					y++;
				else
					y--;
				
				x++;
			}
		}

		/// <summary>
		/// Creates a checkered brush used for the indeterminate state.
		/// </summary>
		private Brush GetHatchBrush()
		{
			// Builds an 8x8 tile where pixels with an even x + y get Control and the rest Window,
			// so the TextureBrush repeats a one-pixel checkerboard.
			Bitmap bitmap = new Bitmap(8, 8);
			for (int x = 0; x < bitmap.Width; x++)
			{
				for (int y = 0; y < bitmap.Height; y++)
				{
					if ((x + y) % 2 == 0)
						bitmap.SetPixel(x, y, SystemColors.Control);
					else
						bitmap.SetPixel(x, y, SystemColors.Window);
				}
			}

			Brush brush = new TextureBrush(bitmap);
			bitmap.Dispose();
			bitmap = null;

			return brush;
		}

		/// <summary>
		/// Style for draw the background
		/// </summary>
		/// <returns></returns>
		private UIFormatStyle GetStyle()
		{
			// Builds the style for background and text, which the caller disposes. The text turns
			// GrayText when disabled, and also for an indeterminate check box with button
			// appearance even while enabled.
			UIFormatStyle style = new UIFormatStyle();
			style.BackColor = BackColor;

            bool enabled = Enabled;

            if ( CheckState == CheckState.Indeterminate && this.Appearance == System.Windows.Forms.Appearance.Button)
                enabled = false;

            if (enabled)
				style.ForeColor = ForeColor;
			else
				style.ForeColor = SystemColors.GrayText;

			style.BackgroundImage = BackgroundImage;

			return style;
        }        

        #endregion

		#region BindingValue Changed Event

        /// <summary>
        /// Event fired when the <see cref="BindableValue"/> property has changed.
        /// </summary>
        [Description("Event fired when the BindableValue property has changed.")]
        public event EventHandler BindableValueChanged
        {
            // Handlers are kept in the inherited Events list, keyed by the static object below,
            // instead of in a delegate field.
            add { Events.AddHandler(eventBindableValueChanged, value); }
            remove { Events.RemoveHandler(eventBindableValueChanged, value); }
        }

        /// <summary>
        /// Raises the <see cref="BindableValueChanged"/> event.
        /// </summary>
		/// <remarks>
		/// Raises the OnBindableValueChanged event.
		/// It is called after the BindableValue has been changed.
		/// </remarks>
        protected virtual void OnBindableValueChanged(EventArgs e)
        {
            // Reads the handler list at raise time and does nothing when there are no subscribers.
            // It is raised from the CheckState setter on every state change, not from the
            // BindableValue setter.
            EventHandler eh = (EventHandler)Events[eventBindableValueChanged];
            if (eh != null)
                eh(this, e);
        }

		/// <summary>
		/// Raise an event when the <see cref="BindableValue"/> property value change.
		/// </summary>
		private static readonly object eventBindableValueChanged = new object();

        #endregion

        #region Check Changed Event

        // Events
        /// <summary>
        /// Event fired when the <see cref="Checked"/> property has changed.
        /// </summary>
        [Description("Event fired when the Checked property has changed.")]
        public event EventHandler CheckedChanged
        {
            add { Events.AddHandler(eventCheckedChanged, value); }
            remove { Events.RemoveHandler(eventCheckedChanged, value); }
        }

        /// <summary>
        /// Raises the <see cref="CheckedChanged"/> event.
        /// </summary>
		/// <remarks>
		/// Raises the OnCheckedChanged event.
		/// It is called after the Checked has been changed.
		/// </remarks>
        protected virtual void OnCheckedChanged(EventArgs e)
        {
            // Raised only when _checked actually changes; moving into or out of Indeterminate
            // without changing it raises nothing here.
            EventHandler eh = (EventHandler)Events[eventCheckedChanged];
            if (eh != null)
                eh(this, e);
        }
        /// <summary>
        /// Event fired when the <see cref="CheckState"/> property has changed.
        /// </summary>
        [Description("Event fired when the CheckState property has changed.")]
        public event EventHandler CheckStateChanged
        {
            add { Events.AddHandler(eventCheckStateChanged, value); }
            remove { Events.RemoveHandler(eventCheckStateChanged, value); }
        }

        /// <summary>
        /// Raises the <see cref="CheckStateChanged"/> event.
        /// </summary>
		/// <remarks>
		/// Raises the OnCheckStateChanged event.
		/// It is called after the CheckState has been changed.
		/// </remarks>
        protected virtual void OnCheckStateChanged(EventArgs e)
        {
            // Raised on every CheckState change, right after BindableValueChanged.
            EventHandler eh = (EventHandler)Events[eventCheckStateChanged];
            if (eh != null)
                eh(this, e);
        }

		/// <summary>
		/// Raise the CheckedChanged event.
		/// </summary>
        private static readonly object eventCheckedChanged = new object();

        /// <summary>
        /// Raise the CheckStateChanged event.
        /// </summary>
        private static readonly object eventCheckStateChanged = new object();

        #endregion
    }
	#endregion
}

namespace Janus.Windows.EditControls
{
    /// <summary>
    /// Accessible object that keeps the check box so it can read its role and state on demand.
    /// </summary>
    internal class CheckBoxAccessibleObject : Control.ControlAccessibleObject
    {
        private UICheckBox checkBox = null;

        public CheckBoxAccessibleObject(UICheckBox checkBox)
            : base(checkBox)
        {
            this.checkBox = checkBox;
        }

        public override AccessibleRole Role
        {
            get
            {
                // A role set explicitly on the control wins; the default maps to CheckButton.
                if (this.checkBox.AccessibleRole != AccessibleRole.Default)
                    return this.checkBox.AccessibleRole;

                return AccessibleRole.CheckButton;
            }
        }

        public override AccessibleStates State
        {
            get
            {
                // Always Focusable, plus Checked or Indeterminate from the current state;
                // Unchecked adds nothing.
                AccessibleStates state = AccessibleStates.Focusable;

                if (this.checkBox.CheckState == CheckState.Checked)
                    state |= AccessibleStates.Checked;
                else if (this.checkBox.CheckState == CheckState.Indeterminate)
                    state |= AccessibleStates.Indeterminate;

                return state;
            }
        }

    }
}
