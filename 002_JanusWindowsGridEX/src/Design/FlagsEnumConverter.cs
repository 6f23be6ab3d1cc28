/*
 * Turns values of three flags enums into display text for the property grid. For each type, a
 * value equal to a named member returns that member's name. Otherwise the names of every nonzero
 * member whose bits are all present in the value are joined with commas. A null value, or an enum
 * of any other type, yields an empty string.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.Design
{
	/// <summary>
    /// Converts flags-enumerated values to their display text.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public class FlagsEnumConverter : TypeConverter
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="FlagsEnumConverter"/> class.
		/// </summary>
		public FlagsEnumConverter()
		{
		}
		#endregion

		#region Methods

		public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
		{
			if (type == typeof(string))
			{
				return true;
			}
			return base.CanConvertTo(context, type);
		}
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if(value == null)
				return "";

			Type enumType = value.GetType();
			string valueToReturn = "";
			Array enumValues = Enum.GetValues(enumType);
			
			// The three branches repeat the same two-pass logic and differ only in the enum type
			// they cast to.
			if (enumType == typeof(ColumnOwnerDrawnMode))
			{
				// First pass: an exact match shows a named combination, such as All, by its own
				// name rather than as its parts.
				for(int index = 0; index < enumValues.Length; index ++)
				{
					if ((ColumnOwnerDrawnMode)value == (ColumnOwnerDrawnMode)enumValues.GetValue(index))
					{
						valueToReturn = enumValues.GetValue(index).ToString();
						break;
					}
				}
				// The second pass runs only when no member matched exactly.
				if (valueToReturn == "")
					for(int index = 0; index < enumValues.Length; index ++)
					{
						// Example: with members A=1 and B=2 and a value of 3 that no member
						// equals, both A and B pass and the text is "A,B". Zero members are
						// excluded because value & 0 equals 0 for every value. A composite member
						// whose bits are all present is listed alongside its parts.
						if (((ColumnOwnerDrawnMode)value & (ColumnOwnerDrawnMode)enumValues.GetValue(index)) == (ColumnOwnerDrawnMode)enumValues.GetValue(index) && (int)enumValues.GetValue(index) != 0)
						{
							if (valueToReturn.Length > 0)
							{
								valueToReturn += ",";
							}
							valueToReturn += enumValues.GetValue(index).ToString();
						}	 
					}
			}
			else if (enumType == typeof(GridEXOwnerDrawnArea))
			{
				for(int index = 0; index < enumValues.Length; index ++)
				{
					if ((GridEXOwnerDrawnArea)value == (GridEXOwnerDrawnArea)enumValues.GetValue(index))
					{
						valueToReturn = enumValues.GetValue(index).ToString();
						break;
					}
				}
				if (valueToReturn == "")
					for(int index = 0; index < enumValues.Length; index ++)
					{
						if (((GridEXOwnerDrawnArea)value & (GridEXOwnerDrawnArea)enumValues.GetValue(index)) == (GridEXOwnerDrawnArea)enumValues.GetValue(index) && (int)enumValues.GetValue(index) != 0)
						{
							if (valueToReturn.Length > 0)
							{
								valueToReturn += ",";
							}
							valueToReturn += enumValues.GetValue(index).ToString();
						}	 
					}
			}
			else if (enumType == typeof(ThemedArea))
			{
				for(int index = 0; index < enumValues.Length; index ++)
				{
					if ((ThemedArea)value == (ThemedArea)enumValues.GetValue(index))
					{
						valueToReturn = enumValues.GetValue(index).ToString();
						break;
					}
				}
				if (valueToReturn == "")
					for(int index = 0; index < enumValues.Length; index ++)
					{
						if (((ThemedArea)value & (ThemedArea)enumValues.GetValue(index)) == (ThemedArea)enumValues.GetValue(index) && (int)enumValues.GetValue(index) != 0)
						{
							if (valueToReturn.Length > 0)
							{
								valueToReturn += ",";
							}
							valueToReturn += enumValues.GetValue(index).ToString();
						}	 
					}
			}
			return valueToReturn;
		}
		#endregion
	}
}
