// Value and Text of 005 UIComboBoxItem.cs as the first commit holds them, with their branches for the combo's
// ValueGetter and DisplayGetter (GetValue, GetDisplayText), which no part has. The built copies read the value and
// text through ValueMember and DisplayMember only. The project leaves this file out of the build.
using System;
using System.ComponentModel;
using System.Globalization;
using Janus.Windows.UI.Design;

namespace Janus.Windows.EditControls
{
	public partial class UIComboBoxItem
	{
		/// <summary>
		/// The value associated to this UIComboBoxItem.
		/// </summary>
		[DefaultValue(null)]
		[Localizable(true)]
        [Editor(typeof(ObjectTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Description("The value associated to this UIComboBoxItem.")]
		public object Value
		{
			// An explicit value always wins. Otherwise the value comes from the data row, in this
			// order: the combo's ValueGetter, then the property named by ValueMember, and finally
			// the row object itself.
			get
            {
                if (itemValue == null && DataRow != null)
                {
                    if (this.GetComboBox() != null && this.GetComboBox() is UIComboBox)
                    {
                        UIComboBox comboBox = (UIComboBox)this.GetComboBox();
                        if (comboBox.ValueGetter != null)
                        {
                            return comboBox.GetValue(DataRow);
                        }
                        if (comboBox.ValueMember.Length > 0)
                        {
                            // If the ValueMember property cannot be read, the exception is
                            // swallowed and the whole data row is returned as the value.
                            try
                            {
                                PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(DataRow);
                                PropertyDescriptor property = properties.Find(comboBox.ValueMember, true);
                                if (property != null)
                                {
                                    return property.GetValue(DataRow);
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                    return DataRow;
                }
                else
                {
                    return itemValue;
                }
            }
			set 
			{ 
				// Once the item belongs to a collection, a null value is rejected, because lookups
				// by value depend on it. A detached item may hold null.
				if ( comboBoxItemCollection != null && value == null )
					throw new ArgumentNullException();
				
				// Values on a bound combo box come from the data source, so they cannot be set
				// directly.
				if (this.GetComboBox() != null && ! this.GetComboBox().UseCustomBindings)
                    throw new InvalidOperationException("ComboBox does not support custom bindings. You should enable UseCustomBindings prior this operation.");

				if (value != itemValue)
				{
					itemValue = value;
					ParentRefresh();
				}
			}
		}

		/// <summary>
		/// The text associated with a value in this UIComboBoxItem.
		/// </summary>
		[Localizable(true)]
		[Description("The text associated with a value in this UIComboBoxItem.")]
		[DefaultValue(null)]
		public string Text
		{
			get
			{
				// Text is resolved in the same order as Value: explicit text, then DisplayGetter,
				// then DisplayMember, then the row's ToString(). It never returns null: a null
				// display value, or no row at all, yields "".
				if (itemText == null)
                {
                    if (DataRow != null)
                    {
                        if (this.GetComboBox() != null && this.GetComboBox() is UIComboBox)
                        {
                            UIComboBox comboBox = (UIComboBox)this.GetComboBox();
                            if (comboBox.DisplayGetter != null)
                            {
                                return comboBox.GetDisplayText(DataRow);
                            }
                            if (comboBox.DisplayMember.Length > 0)
                            {
                                try
                                {
                                    PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(DataRow);
                                    PropertyDescriptor property = properties.Find(comboBox.DisplayMember, true);
                                    if (property != null)
                                    {
                                        object val = property.GetValue(DataRow);
                                        if (val != null)
                                        {
                                            return val.ToString();
                                        }
                                        else
                                        {
                                            return "";
                                        }
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                        // Concatenating with "" turns the row into its ToString() text.
                        return "" + DataRow;
                    }
                    return "";
                }
                else
                {
                    return itemText;
                }
			}
			set
			{
				if (this.GetComboBox() != null && ! this.GetComboBox().UseCustomBindings)
                    throw new InvalidOperationException("ComboBox does not support custom bindings. You should enable UseCustomBindings prior this operation.");

				if (value != itemText)
				{
					itemText = value;
					ParentRefresh();
				}
			}
		}
	}
}
