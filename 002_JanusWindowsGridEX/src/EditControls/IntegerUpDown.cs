using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.EditControls
{
	/// <summary>
	/// A specialization of the Windows UpDown control that supports integer values.
	/// </summary>
	[ToolboxItem(true), LicenseProvider(typeof(GridEXLicenseProvider))]
	public class IntegerUpDown : UpDownBase
	{
		#region Private Members

		#region Members

        private int _value;
        private bool inEvent = true;
		private EventHandler valueChanged;
        private static readonly object EventBindableValueChanged = new object();
		private int minimum;
		private int maximum;
		private int increment;
		private bool isNull;
        private NumericEditNullBehavior nullBehavior;
        private NumericEdit integerEditBox;
		#endregion

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="IntegerUpDown"/> class.
		/// </summary>
		public IntegerUpDown()
		{
			inEvent = true;
			// Settings values in this part must not raise events
			minimum = 0; // Minimum default value
			maximum = 100; // Maximum default value
			increment = 1; // Increment default value
			isNull = false; // IsNull default value
            this.nullBehavior = NumericEditNullBehavior.NoNulls; // NullBehavior default value

			if (System.Reflection.Assembly.GetCallingAssembly() != this.GetType().Assembly)
			{
				LicenseManager.Validate(typeof(GridEXLicenseProvider));
            }

            this.Text = (0).ToString(JNSCK.CultureInfo);     
		}
        #endregion

        #region Private Methods

        // Displays the current value of the up-down control in the appropriate format.
        private void UpdateEditText(int valueNumber, bool validate)
		{
			if (validate)
			{
				if (valueNumber < this.minimum)
					valueNumber = this.minimum;
				if (valueNumber > this.maximum)
					valueNumber = this.maximum;
			}

			inEvent = false;

			if (this.IsNull)
			{
                if (this.integerEditBox != null)
                    this.integerEditBox.Value = this.BindableValue;

				this.Text = string.Empty;
			}
			else if (valueNumber != this._value)
			{
                if (this.integerEditBox != null)
                    this.integerEditBox.Value = valueNumber;

                this._value = valueNumber;
                this.UpdateEditStyle(true);

                if (this.Text != this._value.ToString())
					this.Text = this._value.ToString();

                this.OnValueChanged(EventArgs.Empty);
				this.OnBindableValueChanged(EventArgs.Empty);
			}
			else
            {
                if (this.integerEditBox != null)
                    this.integerEditBox.Value = valueNumber;
                else
                    this.Text = this._value.ToString();
            }

			inEvent = true;
		}
		#endregion

		#region Public Members

		/// <summary>
		/// Gets or sets the value to display. If set exceeds the acceptable range [minimum..maximum], it 
		/// fires an ArgumentOutOfRangeException.
		/// </summary>
		[Bindable(true), DefaultValue(0), Description("The value assigned to the control.")]
		public int Value
		{
			get
			{
                if (this.integerEditBox != null)
                {
                    int tval = this.IntegerEditValue;

                    if (tval < this.minimum)
                        tval = this.minimum;

                    if (tval > this.maximum)
                        tval = this.maximum;

                    return tval;
                }

				return _value;
			}
			set
			{
				if (value < this.minimum || value > this.maximum)
                    throw new ArgumentOutOfRangeException("Value", value, "'Value' must be between " + this.minimum + " and " + this.maximum); 

				if (this._value != value || this.IsNull)
				{
					this.IsNull = false;
					this.UpdateEditText(value, true);
				}
			}
		}

        internal void SetValue(object value)
        {
            this.BindableValue = value;

            if (this.integerEditBox != null)
            {
                this.integerEditBox.Value = value;
                this.integerEditBox.SelectAll();
            }

            this.UpdateEditStyle(false);
        }

		/// <summary>
		/// Sets the value from a typed digit.
		/// </summary>
		/// <param name="ch">The typed character.</param>
		internal void ChangeValue(char ch)
		{
			// Only handle digits
			if (Char.IsDigit(ch))
			{
                try
                {
                    this.Value = Int32.Parse(ch.ToString(JNSCK.CultureInfo), JNSCK.CultureInfo);
                    if (this.integerEditBox != null)
                        this.integerEditBox.SelectionStart = this.integerEditBox.Text.Length;
                }
                catch
                {
                }			
			}
		}

		/// <summary>
		/// Occurs when the Value property has changed.
		/// </summary>
		[Description("Event fired when the Value property has changed")]
		public event EventHandler ValueChanged
		{
			add { this.valueChanged += value; }
			remove { this.valueChanged -= value; }
		}

		/// <summary>
		/// Raises the ValueChanged event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnValueChanged(EventArgs e)
		{
			if (this.valueChanged != null)
				this.valueChanged(this, e);
		}

		/// <summary>
		/// Processes a key message and generates the appropriate control events.
		/// </summary>
		/// <param name="e">One of the <see cref="T:System.Windows.Forms.Message"></see>, <see cref="T:System.Windows.Forms.KeyEventArgs"></see>, or <see cref="T:System.Windows.Forms.KeyPressEventArgs"></see> values.</param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
            base.OnKeyDown(e);

            // Set to null value if the user presses DEL key
            if(!e.Handled && e.KeyCode == Keys.Delete && this.nullBehavior != NumericEditNullBehavior.NoNulls)
            {
                this.IsNull = true;
            }
		}
		
		/// <summary>
		/// Event fired when the value of the BindableValue property has changed.
		/// </summary>
		[Description("Event fired when the BindableValue property has changed")]
        public event EventHandler BindableValueChanged
		{
			add { base.Events.AddHandler(EventBindableValueChanged, value); }
			remove { base.Events.RemoveHandler(EventBindableValueChanged, value); }
		}

		/// <summary>
		/// Raises the BindableValueChanged event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnBindableValueChanged(EventArgs e)
		{
            EventHandler handler = base.Events[EventBindableValueChanged] as EventHandler;
			if (handler != null)
			{
				handler(this, e);
			}
		}
		#endregion

		/// <summary>
		/// Specifies the minimum limit for the Value property.
		/// </summary>
		[DefaultValue(0), Description("The minimum allowed value for the control.")]
		public int Minimum
		{
			get { return minimum; }
            set
            {
                if (value > this.maximum)
                    throw new InvalidOperationException("The Minimum value must be less than or equal to the Maximum value.");

                // Update min/max
                if ( this.minimum != value )
                {
                    this.minimum = value;

                    if (this.integerEditBox != null)
                    {
                        if (this.minimum < 0)
                            this.integerEditBox.SetNegativeContext(true);
                        else
                            this.integerEditBox.SetNegativeContext(false);
                    }
                    // Force an update
                    this.UpdateEditText(this._value, true);
                }
            }
		}

		/// <summary>
		/// Specifies the maximum limit for the Value property.
		/// </summary>
		[DefaultValue(100), Description("the maximum allowed value for the control.")]
		public int Maximum
		{
			get { return maximum; }
			set
			{
				if (value < this.minimum)
					throw new InvalidOperationException("The Maximum value must be greater than or equal to the Minimum value.");
				if (this.maximum != value)
				{
					this.maximum = value;
					// Force an update
					this.UpdateEditText(this._value, true);
				}
			}
		}

		/// <summary>
		/// Gets or sets the amount to increment or decrement the Value when up or down buttons are clicked.
		/// </summary>
		[DefaultValue(1), Description("Indicates the amount to increment or decrement the Value when up or down buttons are clicked.")]
		public int Increment
		{
			get { return increment; }

			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException();

				increment = value;
			}
		}

		/// <summary>
		/// Processes the value typed in.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> instance.</param>
		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);

			// If inEvent is false, the code
			// is only changing the text and
			// no need to do validation of the number
            if (inEvent && this.integerEditBox != null)
            {
                if (!JNSCK.IsNull(this.integerEditBox.Value))
                {
                    this.UpdateEditStyle(true);
                    int valueNumber = (int)this.integerEditBox.Value;

					// Only validate when the value changes
                    if(valueNumber != this._value)
                    {
                        // Passing validation
                        isNull = false;
                        this.UpdateEditText(valueNumber, false);
                    }
                    else if (isNull)
                    {
                        this.BindableValue = valueNumber;
                    }
                }
                else
                {
                    if (this.nullBehavior != NumericEditNullBehavior.NoNulls)
                    {
                        this.IsNull = true;
                    }

                    this.OnValueChanged(e);
                }
            }
        }

		/// <summary>
		/// Increments the value held by the control, respecting the Increment,
		/// Minimum, and Maximum properties.
		/// </summary>
		protected override void UpButton()
        {
            int valueToSet;

            if (this.IsNull)
                valueToSet = this.minimum;
            else
                valueToSet = this.Value + this.increment;

            if (valueToSet < this.minimum)
                valueToSet = this.minimum;

            if (valueToSet > this.maximum)
                valueToSet = this.maximum;

            this.Value = valueToSet;
        }

		/// <summary>
		/// Decrements the value held by the control, respecting the Increment,
		/// Minimum and Maximum properties.
		/// </summary>
		protected override void DownButton()
        {
            int valueToSet;

            if (this.IsNull)
                valueToSet = this.maximum;
            else
                valueToSet = this.Value - this.increment;

            if (valueToSet < this.minimum)
                valueToSet = this.minimum;

            if (valueToSet > this.maximum)
                valueToSet = this.maximum;

            this.Value = valueToSet;
        }

		/// <summary>
		/// Gets or sets the text of the box.
		/// </summary>
		/// <returns>The text associated with this control.</returns>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new string Text
		{
			get { return base.Text; }
			set { base.Text = value; }
		}

        private int IntegerEditValue
        {
            get
            {
                if (this.integerEditBox != null)
                {
                    object val = this.integerEditBox.Value;

                    if (val is int)
                    {
                        return (int)val;
                    }
                    else
                    {
                        return this._value;
                    }
                }
                else
                    return this._value;
            }
        }

		/// <summary>
		/// Occurs when the control is left. Used to validate the entered value.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnLostFocus(EventArgs e)
		{
            // Validate value and leave
            this.UpdateEditText(this.IntegerEditValue, true);
			base.OnLostFocus(e);
		}

		/// <summary>
		/// Specifies if the value is of type DBNull.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        private bool IsNull
        {
            get
            {
                return this.isNull;
            }
            set
            {
                if (this.isNull != value)
                {
                    this.isNull = value;
                    UpdateEditText(this._value, false);
                    this.OnBindableValueChanged(EventArgs.Empty);
                    UpdateEditStyle(true);
                }
            }
		}

		/// <summary>
		/// Gets or sets bindable value for the control.
		/// </summary>
		[
		Browsable(false),
        Bindable(true),
        Description("Represents an integer, or null (Nothing in Visual Basic), associated with the control."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
		public object BindableValue
        {
			get
			{
                if (this.isNull)
                {
                    if (this.nullBehavior == NumericEditNullBehavior.AllowDBNull)
                        return DBNull.Value;
                    if (this.nullBehavior == NumericEditNullBehavior.AllowNull)
                        return null;
                }

				if (this._value > this.maximum)
					return this.maximum;

				else if (this._value < this.minimum)
					return this.minimum;

				else
					return this._value;
			}
			set
			{
				if (value == null || value == DBNull.Value)
				{
                    if (this.nullBehavior == NumericEditNullBehavior.NoNulls)
						throw new ArgumentException("The specified property is not allowed to be NULL.");
                    else
                        this.IsNull = true;
				}
				else
				{
					// Try to convert value to be typed as Int32
					if (!(value is Int32))
						value = Convert.ToInt32(value);

					this.IsNull = false;
					this.Value = (Int32)value;
				}
			}
		}

		/// <summary>
		/// Determines whether the control allows Nulls.
		/// </summary>
		[DefaultValue(NumericEditNullBehavior.NoNulls), Description("Determines whether the control allows null values.")]
        public NumericEditNullBehavior NullBehavior
        {
            get
            {
                return this.nullBehavior;
            }
            set
            {
                if (!Enum.IsDefined(typeof(NumericEditNullBehavior), value))
                    throw new System.ComponentModel.InvalidEnumArgumentException();

                if (this.nullBehavior != value)
                {
                    this.nullBehavior = value;

                    if (this.integerEditBox != null)
                        this.integerEditBox.NullBehavior = value;

                    if (this.nullBehavior == NumericEditNullBehavior.NoNulls && this.isNull)
                    {
                        this.IsNull = false;
                        this.Value = Math.Min(Math.Max(0, this.minimum), this.maximum);
                    }
                }
            }
        }

		/// <summary>
		/// Gets the default control.
		/// </summary>
		/// <value>The default control.</value>
        protected override TextBox DefaultEditControl
        {
            get
            {
                this.IntegerEditBox = this.CreateIntegerEditBox();
                return this.integerEditBox;
            }
		}

        private NumericEdit CreateIntegerEditBox()
        {
            // The box is part of the up-down, whose own licence check covers it (as NumericEditBox's box).
            NumericEdit nedit = new NumericEdit(false);
            if (this.minimum < 0)
                nedit.SetNegativeContext(true);
            else
                nedit.SetNegativeContext(false);
            nedit.ValueType = NumericEditValueType.Int32;
            nedit.FormatMask = NumericEditFormatMask.General;
            nedit.NullBehavior = this.nullBehavior;
            nedit.Value = this._value;

            return nedit;
        }
		
		/// <summary>
		/// Called when [up down style changed].
		/// </summary>
		protected override void OnUpDownStyleChanged()
		{
			if (this.UpDownStyle == UpDownStyle.UpDownCombo)
			{
				if (this.IntegerEditBox == null)
					this.IntegerEditBox = this.CreateIntegerEditBox();
			}
			else
			{
				if (this.IntegerEditBox != null)
					this.IntegerEditBox = null;
			}

			// Sets or restore
			this.EditControl = this.IntegerEditBox;
        }

        private NumericEdit IntegerEditBox
        {
            get
            {
                return this.integerEditBox;
            }
            set
            {
                if (this.integerEditBox != value)
                    this.integerEditBox = value;
            }
        }

		/// <summary>
		/// The scroll margin and minimum size a scrolling container has, which the designers' generated
		/// code sets; the box does not scroll, so they are only kept.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Drawing.Size AutoScrollMargin { get; set; }

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Drawing.Size AutoScrollMinSize { get; set; }
	}
}
