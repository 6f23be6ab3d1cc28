/*
 * Turns a ThemedArea or OwnerDrawnArea value into text for the property grid. ConvertTo first
 * looks for an enum member equal to the whole value. Failing that, it joins with commas the names
 * of every nonzero member whose bits are all set in the value. Null input, and values of any other
 * type, give an empty string.
 */
using System;
using System.ComponentModel;
using Janus.Windows.Common;
using System.Globalization;
using System.Resources;

namespace Janus.Windows.ButtonBar.Design
{
    /// <summary>
    /// Designer FlagsEnumConverter.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [Browsable(false)]
    public class FlagsEnumConverter : TypeConverter
    {
        /// <summary>
        /// Returns whether this converter can convert the object to the specified type.
        /// </summary>
        /// <param name="context">The object context.</param>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        /// <exclude/>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
        {
            // Any request for a string is accepted; every other target type is left to the base
            // TypeConverter.
            if (type == typeof(String))
            {
                return true;
            }

            return base.CanConvertTo(type);
        }

        /// <summary>
        /// Converts to.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <param name="destinationType"></param>
        /// <returns></returns>
        /// <exclude/>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Every path returns a string, whatever destinationType asks for, so the caller always
            // gets text back.
            if (value != null)
            {
                Type valueType = value.GetType();
                string result = string.Empty;
                // Enum.GetValues lists the members in ascending order of their values, so the
                // joined names appear in that order.
                Array values = Enum.GetValues(valueType);
                // Searching for Exact Match Enum (not flags).
                if (valueType == typeof(ThemedArea))
                {
                    // An exact match wins, so a value that a named combined member covers is shown
                    // as that one name rather than as its parts.
                    for (int i = 0; i < values.Length; i++)
                    {
                        if ((ThemedArea)value == (ThemedArea)values.GetValue(i))
                        {
                            result = values.GetValue(i).ToString();
                            break;
                        }
                    }

                    // Searching Flags.
                    if (result == string.Empty)
                    {
                        for (int i = 0; i < values.Length; i++)
                        {
                            // Example: a value of 5 with no member equal to 5, but with members 1
                            // and 4, passes 5 & 1 == 1 and 5 & 4 == 4, so both names are joined by
                            // a comma. The zero member is skipped because x & 0 == 0 is true for
                            // any x and would always be listed.
                            if (((ThemedArea)value & (ThemedArea)values.GetValue(i)) == 
                                (ThemedArea)values.GetValue(i)
                                && (int)values.GetValue(i) != 0)
                            {
                                // The comma goes only between names, never before the first one.
                                if (result.Length > 0)
                                {
                                    result += ",";
                                }
                                result += values.GetValue(i).ToString();
                            }
                        }
                    }
                }
                else if (valueType == typeof(OwnerDrawnArea))
                {
                    // The same two passes as above, exact match first and then every contained
                    // nonzero flag, typed as OwnerDrawnArea.
                    for (int i = 0; i < values.Length; i++)
                    {
                        if ((OwnerDrawnArea)value == (OwnerDrawnArea)values.GetValue(i))
                        {
                            result = values.GetValue(i).ToString();
                            break;
                        }
                    }

                    // Searching Flags.
                    if (result == string.Empty)
                    {
                        for (int i = 0; i < values.Length; i++)
                        {
                            if (((OwnerDrawnArea)value & (OwnerDrawnArea)values.GetValue(i)) == 
                                (OwnerDrawnArea)values.GetValue(i)&&
                                (int)values.GetValue(i) != 0)
                            {
                                if (result.Length > 0)
                                {
                                    result += ",";
                                }
                                result += values.GetValue(i).ToString();
                            }
                        }
                    }
                }
                // The result stays empty for enum types other than these two, or when no nonzero
                // member has all its bits in the value.
                return result;
            }
            return string.Empty;
        }
    }
}
