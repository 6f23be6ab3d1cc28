/*
 * Formats values of three flag enums, ColumnOwnerDrawnMode, GridEXOwnerDrawnArea and ThemedArea,
 * as text. ConvertTo gives the name of a member equal to the value when one exists, and otherwise
 * joins with commas the names of every nonzero member whose bits are all set in the value.
 * CanConvertTo adds string as a target and leaves other targets to the base converter, while
 * ConvertTo ignores the requested type.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Janus.Windows.GridEX.Design
{
    [Browsable(false)]    
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class FlagsEnumConverter : TypeConverter
    {
        #region Constructors 

		public FlagsEnumConverter() : base()
		{
		}

        #endregion

        #region Public Methods 

        public override bool CanConvertTo(ITypeDescriptorContext context, System.Type type)
        {
            if (type == typeof(string))
                return true;
            return base.CanConvertTo (context, type);
        }
        
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value,  Type destinationType)
        {
            // A null value gives an empty string rather than an exception.
            if (value == null)
                return "";
            Type type = value.GetType();

            string strValue = "";
            // Members come from Enum.GetValues, so names are appended in the order of its array,
            // which is sorted by member value.
            Array enumValues = Enum.GetValues(type);

            if (type == typeof(ColumnOwnerDrawnMode))
            {
                // First pass: a value equal to a single member, a zero member included, returns
                // that member's name alone.
                for (int i = 0; i < enumValues.Length; ++i)
                {
                    if ((ColumnOwnerDrawnMode)value == (ColumnOwnerDrawnMode)enumValues.GetValue(i))
                    {
                        strValue = enumValues.GetValue(i).ToString();
                        break;
                    }
                }
                // An empty string here means no member matched exactly, so the value is read as a
                // combination of flags.
                if (strValue == "")
                {
                    for (int i = 0; i < enumValues.Length; ++i)
                    {
                        // A member is listed when value AND member equals the member; with members
                        // 1, 2 and 4, value 5 gives the names of 1 and 4. Bits set in the value
                        // but in no member leave no trace in the text.
                        if (((ColumnOwnerDrawnMode)value & (ColumnOwnerDrawnMode)enumValues.GetValue(i)) == (ColumnOwnerDrawnMode)enumValues.GetValue(i))
                        {
                            // Zero members are skipped, since value AND 0 always equals 0 and they
                            // would otherwise be listed for every value.
                            if (((int)enumValues.GetValue(i)) != 0)
                            {
                                // Names are separated by a bare comma with no following space.
                                if (strValue.Length > 0)
                                    strValue += ",";
                                strValue += enumValues.GetValue(i).ToString();
                            }
                        }
                    }
                }
            }
            else if (type == typeof(GridEXOwnerDrawnArea))
            {
                for (int i = 0; i < enumValues.Length; ++i)
                {
                    if ((GridEXOwnerDrawnArea)value == (GridEXOwnerDrawnArea)enumValues.GetValue(i))
                    {
                        strValue = enumValues.GetValue(i).ToString();
                        break;
                    }
                }
                if (strValue == "")
                {
                    for (int i = 0; i < enumValues.Length; ++i)
                    {
                        if (((GridEXOwnerDrawnArea)value & (GridEXOwnerDrawnArea)enumValues.GetValue(i)) == (GridEXOwnerDrawnArea)enumValues.GetValue(i))
                        {
                            if (((int)enumValues.GetValue(i)) != 0)
                            {
                                if (strValue.Length > 0)
                                    strValue += ",";
                                strValue += enumValues.GetValue(i).ToString();
                            }
                        }
                    }
                }
            }
            else if (type == typeof(ThemedArea))
            {
                for (int i = 0; i < enumValues.Length; ++i)
                {
                    if ((ThemedArea)value == (ThemedArea)enumValues.GetValue(i))
                    {
                        strValue = enumValues.GetValue(i).ToString();
                        break;
                    }
                }
                if (strValue == "")
                {
                    for (int i = 0; i < enumValues.Length; ++i)
                    {
                        if (((ThemedArea)value & (ThemedArea)enumValues.GetValue(i)) == (ThemedArea)enumValues.GetValue(i))
                        {
                            if (((int)enumValues.GetValue(i)) != 0)
                            {
                                if (strValue.Length > 0)
                                    strValue += ",";
                                strValue += enumValues.GetValue(i).ToString();
                            }
                        }
                    }
                }
            }
            // Any enum type other than the three handled above yields an empty string.
            return strValue;
        }
        #endregion
    }

}
