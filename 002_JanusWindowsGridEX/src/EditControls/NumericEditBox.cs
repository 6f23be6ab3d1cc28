/*
 * Wraps a NumericEdit text box as the EditBase edit control, so numeric typing, formatting and
 * null rules are handled by that inner box. The public properties keep no state of their own; each
 * one reads or writes the matching property on the inner box through EditBox. The inner box's
 * ValueChanged is relayed through ctrl_ValueChanged and OnValueChanged, so subscribers see this
 * control as the sender.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Janus.Windows.GridEX.EditControls
{
	/// <summary>
	/// Specialized EditBox class to deal with numeric input.
	/// </summary>
	[ToolboxItem(true), LicenseProvider(typeof(GridEXLicenseProvider))]
	public class NumericEditBox : EditBase
	{
		#region Fields

		/// <summary>
		/// A <see cref="EventHandler"/> object that contains the event handler for the <see cref="ValueChanged"/> event.
		/// </summary>
		protected EventHandler ValueChangedHandler;
		#endregion

		#region Constructors

		/// <summary>
		/// Default Constrcutor
		/// </summary>
		public NumericEditBox()
		{
			// base.a() runs only when the constructor is called from code in a different assembly;
			// construction from inside this assembly skips it.
			if (System.Reflection.Assembly.GetCallingAssembly() != GetType().Assembly)	{
				base.a();
			}
		}
		#endregion
    
		#region Overridden proeprties

		/// <summary>
		/// Gets a TextBox instance suitable for editing.
		/// </summary>
		protected override TextBox DefaultEditControl
		{
			get
			{
				// Every read builds a fresh NumericEdit and hooks ctrl_ValueChanged to it, so
				// reading the property twice yields two separate controls, and only one that has
				// been hooked this way can raise this control's ValueChanged.
				NumericEdit ctrl = new NumericEdit(false);
				ctrl.ValueChanged += new EventHandler(ctrl_ValueChanged);
				return ctrl;
			}
		}

		/// <summary>
		/// Gets the default text alignment of this control.
		/// </summary>
		protected override TextAlignment DefaultTextAlignment
		{
			get
			{
				return TextAlignment.Far;
			}
		}
		#endregion
    
		#region EditControl property wrappers

		/// <summary>
		/// Casts TextBox to NumericEdit, so every wrapper property below relies on TextBox being
		/// the NumericEdit from DefaultEditControl; any other TextBox makes the cast throw
		/// InvalidCastException.
		/// </summary>
		private NumericEdit EditBox
		{
			get
			{
				return ((NumericEdit)TextBox);
			}
		}

		/// <summary>
		/// Indicates wheter user can enter parentheses for negative nuumbers.
		/// </summary>
		[DefaultValue(TriState.Empty), Description("Indicates wheter user can enter parentheses for negative nuumbers.")]
		public TriState AllowParentheses
		{
			// Like the other wrappers, this only forwards to the inner box. The DefaultValue
			// attribute tells the designer which value to leave out of serialization; it does not
			// assign that value, so the real starting value is whatever NumericEdit starts with.
			get
			{
				return EditBox.AllowParentheses;
			}
			set
			{
				EditBox.AllowParentheses = value;
			}
		}

		/// <summary>
		/// Indicates the number of digits the user can enter.
		/// </summary>
		[DefaultValue(-1), Description("Indicates the number of digits the user can enter.")]
		public int DecimalDigits
		{
			get
			{
				return EditBox.DecimalDigits;
			}
			set
			{
				EditBox.DecimalDigits = value;
			}
		}

		/// <summary>
		/// Determines whether the control should strip the format 
		/// from the value when the control is being edited.
		/// </summary>
		[DefaultValue(NumericEditMode.FormattedText), Description("Determines whether the control should strip the format from the value when the control is being edited.")]
		public NumericEditMode EditMode
		{
			get
			{
				return EditBox.EditMode;
			}
			set
			{
				EditBox.EditMode = value;
			}
		}
    
		/// <summary>
		/// Determines which mask for numeric data is used in the control.
		/// </summary>
		[DefaultValue(NumericEditFormatMask.Number), Description("Determines which mask for numeric data is used in the control.")]
		public NumericEditFormatMask FormatMask
		{
			get
			{
				return EditBox.FormatMask;
			}
			set
			{
				EditBox.FormatMask = value;
			}
		}

		/// <summary>
		/// Represents the format to use in the value when the editing operation has finished.
		/// </summary>
		[DefaultValue(""), Description("Represents the format to use in the value when the editing operation has finished.")]
		public string FormatString
		{
			get
			{
				return EditBox.FormatString;
			}
			set
			{
				EditBox.FormatString = value;
			}
		}

		/// <summary>
		/// Determines whether the control allows null values.
		/// </summary>
		[DefaultValue(NumericEditNullBehavior.NoNulls), Description("Determines whether the control allows null values.")]
		public NumericEditNullBehavior NullBehavior
		{
			get
			{
				return EditBox.NullBehavior;
			}
			set
			{
				EditBox.NullBehavior = value;
			}
		}
    
		/// <summary>
		/// Indicates the value for the control.
		/// </summary>
		[Description("Indicates the value for the control."), Browsable(false), Bindable(true)]
		public object Value
		{
			get
			{
				// Value lives only in the inner box, so getting and setting it here behave exactly
				// as they do on the NumericEdit.
				return EditBox.Value;
			}
			set
			{
				EditBox.Value = value;
			}
		}

		/// <summary>
		/// Determines the Type of the Value property.
		/// </summary>
		[Description("Determines the Type of the Value property."), DefaultValue(NumericEditValueType.Decimal)]
		public NumericEditValueType ValueType
		{
			get
			{
				return EditBox.ValueType;
			}
			set
			{
				EditBox.ValueType = value;
			}
		}
        #endregion

        #region Event members

        /// <summary>
        /// Forwards the inner box's ValueChanged. Going through OnValueChanged lets a derived class
        /// override how the event is raised, and subscribers receive this control as the sender,
        /// not the inner box.
        /// </summary>
        private void ctrl_ValueChanged(object sender, EventArgs e)
        {
            this.OnValueChanged(e);
        }

        /// <summary>
        /// Event fired when the Value property changes
        /// </summary>
        [Description("Event fired when the Value property changes")]
        public event EventHandler ValueChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Synchronized add and remove lock on the instance, so concurrent subscribe and
                // unsubscribe calls cannot lose a handler while combining delegates.
                this.ValueChangedHandler = (EventHandler)System.Delegate.Combine(this.ValueChangedHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.ValueChangedHandler = (EventHandler)System.Delegate.Remove(this.ValueChangedHandler, value);
            }
        }

        /// <summary>
        /// Raises the ValueChanged event.
        /// </summary>
        /// <param name="e">A EventArgs that contains the event data.</param>
        protected virtual void OnValueChanged(EventArgs e)
        {
            // Copying the field to a local first means a handler removed on another thread between
            // the null check and the call cannot leave a null delegate to invoke.
            EventHandler ensureCapacity = this.ValueChangedHandler;
            if (ensureCapacity != null)
            {
                ensureCapacity(this, e);
            }
        }
        #endregion

        #region overrides

        #region Text

        /// <summary>
        /// Gets or sets the current text in the TextBox.
        /// </summary>
        public override string Text
        {
            get
            {
                // Reading goes through base.Text, but writing goes straight to the inner TextBox,
                // so the value set is whatever the inner box then holds.
                return base.Text;
            }
            set
            {
                this.TextBox.Text = value;
            }
        }
		#endregion
		#endregion
	}
}
