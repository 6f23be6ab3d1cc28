using System;
using System.ComponentModel;
using System.Globalization;
using System.Web.UI;
using Janus.Web.GridEX.Internal;

namespace Janus.Web.GridEX.EditControls
{
	/// <summary>
	/// An edit box for numbers: it shows its value formatted by <see cref="FormatMask"/> and takes back the text the
	/// user posts, converted to <see cref="ValueType"/>. The <see cref="IntegerUpDown"/> edits its value in one.
	/// </summary>
	[ToolboxItem(false)]
	public class NumericEditBox : EditBox
	{
		private bool allowDashes = true;
		private string validationState;

		public NumericEditBox() : base()
		{
		}

		/// <summary>
		/// Gets or sets the number of decimal digits shown.
		/// </summary>
		[DefaultValue(2)]
		public int DecimalDigits
		{
			get
			{
				object o = ViewState["DecimalDigits"];
				return o == null ? 2 : (int)o;
			}
			set { ViewState["DecimalDigits"] = value; }
		}

		/// <summary>
		/// Gets or sets how the value is formatted.
		/// </summary>
		[DefaultValue(NumericEditFormatMask.General)]
		public NumericEditFormatMask FormatMask
		{
			get
			{
				object o = ViewState["FormatMask"];
				return o == null ? NumericEditFormatMask.General : (NumericEditFormatMask)o;
			}
			set { ViewState["FormatMask"] = value; }
		}

		/// <summary>
		/// Gets or sets what an empty text gives as value.
		/// </summary>
		[DefaultValue(NumericEditNullBehavior.NoNulls)]
		public NumericEditNullBehavior NullBehavior
		{
			get
			{
				object o = ViewState["NullBehavior"];
				return o == null ? NumericEditNullBehavior.NoNulls : (NumericEditNullBehavior)o;
			}
			set { ViewState["NullBehavior"] = value; }
		}

		/// <summary>
		/// Gets or sets the type of the value.
		/// </summary>
		[DefaultValue(NumericEditValueType.Decimal)]
		public NumericEditValueType ValueType
		{
			get
			{
				object o = ViewState["ValueType"];
				return o == null ? NumericEditValueType.Decimal : (NumericEditValueType)o;
			}
			set { ViewState["ValueType"] = value; }
		}

		/// <summary>
		/// Gets or sets the value: a number of <see cref="ValueType"/>, or the null value <see cref="NullBehavior"/> gives.
		/// </summary>
		[Bindable(true), DefaultValue(null)]
		public object Value
		{
			get
			{
				object o = ViewState["Value"];
				if (o != null)
					return o;
				switch (NullBehavior)
				{
					case NumericEditNullBehavior.AllowNull:
						return null;
					case NumericEditNullBehavior.AllowDBNull:
						return DBNull.Value;
					default:
						return Convert.ChangeType(0, (TypeCode)ValueType, CultureInfo.InvariantCulture);
				}
			}
			set
			{
				if (JNSBQ.IsNull(value))
					ViewState["Value"] = null;
				else
					ViewState["Value"] = Convert.ChangeType(value, (TypeCode)ValueType, JNSBQ.a());
			}
		}

		/// <summary>
		/// Sets the text the user posted; it becomes the value when <see cref="SetDirty"/> is set.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string ValidationState
		{
			set { validationState = value; }
		}

		/// <summary>
		/// Setting it to <c>true</c> takes the posted text as the value: an empty text gives the null value, a text
		/// that is no number of <see cref="ValueType"/> (or has a sign where dashes are not allowed) leaves the value.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool SetDirty
		{
			set
			{
				if (!value || validationState == null)
					return;
				string text = validationState.Trim();
				validationState = null;
				if (text.Length == 0)
				{
					Value = null;
					return;
				}
				if (!allowDashes && text.IndexOf(JNSBQ.a().NumberFormat.NegativeSign, StringComparison.Ordinal) >= 0)
					return;
				decimal number;
				if (decimal.TryParse(text, NumberStyles.Any, JNSBQ.a(), out number))
				{
					try
					{
						Value = number;
					}
					catch (OverflowException)
					{
					}
				}
			}
		}

		/// <summary>
		/// Sets whether a negative sign may be typed.
		/// </summary>
		internal void SetAllowDashes(bool value)
		{
			allowDashes = value;
		}

		/// <summary>
		/// Gets the value formatted by <see cref="FormatMask"/> and <see cref="DecimalDigits"/>; empty for a null value.
		/// </summary>
		public string Text
		{
			get
			{
				object o = ViewState["Value"];
				if (o == null)
					return string.Empty;
				string format;
				switch (FormatMask)
				{
					case NumericEditFormatMask.Currency:
						format = "C" + DecimalDigits;
						break;
					case NumericEditFormatMask.Number:
						format = "N" + DecimalDigits;
						break;
					case NumericEditFormatMask.Percent:
						format = "P" + DecimalDigits;
						break;
					default:
						format = "G";
						break;
				}
				return ((IFormattable)o).ToString(format, JNSBQ.a());
			}
		}

		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			base.AddAttributesToRender(writer);
			string text = Text;
			if (text.Length > 0)
				writer.AddAttribute(HtmlTextWriterAttribute.Value, text);
		}
	}
}
