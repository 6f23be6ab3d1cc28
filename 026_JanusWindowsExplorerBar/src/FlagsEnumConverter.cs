/*
 * Turns a ThemedArea or OwnerDrawnArea value into display text: the member name when the value
 * equals one member, otherwise a comma-separated list of every nonzero member whose bits are all
 * set in the value. Null and other types give an empty string.
 */
namespace Janus.Windows.ExplorerBar
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design.Serialization;
	using System.Globalization;

    [Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
	public class FlagsEnumConverter : TypeConverter
	{
		public FlagsEnumConverter() {}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
		{
			return (type == typeof(System.String))?true:base.CanConvertTo (type);
		}
		
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (value == null)
				return string.Empty;
			
			Type type = value.GetType();
			string strValue = string.Empty;
			Array arrValues = Enum.GetValues(type);
			
			if (type == typeof(ThemedArea))
			{
				
				for (int i = 0 ; i < arrValues.Length ; i++)
				{
					if ((ThemedArea)value == (ThemedArea)arrValues.GetValue(i))
					{
						strValue = arrValues.GetValue(i).ToString();
						break;
					}
				}
			
				if (strValue == string.Empty)
				{
			
					for (int i = 0 ; i < arrValues.Length ; i++)
					{
						// Example: a value 5 that equals no member but contains members 1 and 4
						// lists both names, in Enum.GetValues order. A member made of several bits
						// is listed too when all of them are set, and zero members are never
						// listed.
						if (((ThemedArea)value & (ThemedArea)arrValues.GetValue(i)) == (ThemedArea)arrValues.GetValue(i) && (int)arrValues.GetValue(i) != 0)
						{
							if (strValue.Length > 0)
								strValue += ", ";
							strValue += arrValues.GetValue(i).ToString() ;
						}
					}
				}
			}
			else if (type == typeof(OwnerDrawnArea))
			{
				for (int i = 0 ; i < arrValues.Length ; i++)
				{
					if ((OwnerDrawnArea)value == (OwnerDrawnArea)arrValues.GetValue(i))
					{
						strValue = arrValues.GetValue(i).ToString();
						break;
					}
				}
			
				if (strValue == string.Empty)
				{
			
					for (int i = 0 ; i < arrValues.Length ; i++)
					{
						if (((OwnerDrawnArea)value & (OwnerDrawnArea)arrValues.GetValue(i)) == (OwnerDrawnArea)arrValues.GetValue(i) && (int)arrValues.GetValue(i) != 0)
						{
							if (strValue.Length > 0)
								strValue += ", ";
							strValue += arrValues.GetValue(i).ToString() ;
						}
					}
				}			
			}
			return strValue;
		}
	}
}
