using System;
using System.ComponentModel;
using System.Globalization;

namespace Janus.Windows.TimeLine.Design
{
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
    public class FlagsEnumConverter  : TypeConverter
    {
        public FlagsEnumConverter ( )
        {
        }
        /// <summary>
        /// Returns whether this converter can convert an object of the given type to the type of this converter, using the specified context.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"></see> that provides a format context.</param>
        /// <param name="type">A <see cref="T:System.Type"></see> that represents the type you want to convert from.</param>
        /// <returns>
        /// true if this converter can perform the conversion; otherwise, false.
        /// </returns>
        public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type type)
        {
            if (type == typeof(string))
                return true;
            else
                return base.CanConvertTo(context, type);
        }

        /// <summary>
        /// Converts the given value object to the specified type, using the specified context and culture information.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"></see> that provides a format context.</param>
        /// <param name="culture">A <see cref="T:System.Globalization.CultureInfo"></see>. If <c>null</c> is passed, the current culture is assumed.</param>
        /// <param name="value">The <see cref="T:System.Object"></see> to convert.</param>
        /// <param name="destinationType">The <see cref="T:System.Type"></see> to convert the <paramref name="value"></paramref> parameter to.</param>
        /// <returns>
        /// An <see cref="T:System.Object"></see> that represents the converted value.
        /// </returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value == null)
                return "";

            Type type = value.GetType();
            string result = "";

            Array values = Enum.GetValues(type);
            if (type == typeof(DayOfWeek))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    if ((DayOfWeek)value == (DayOfWeek)values.GetValue(i))
                    {
                        result = values.GetValue(i).ToString();
                        break;
                    }
                }
                if (result == "")
                {
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (((DayOfWeek)value & (DayOfWeek)values.GetValue(i)) == (DayOfWeek)values.GetValue(i) && (int)values.GetValue(i) != 0)
                        {
                            if (result.Length > 0)
                                result += ", ";
                            result += values.GetValue(i).ToString();
                        }
                    }
                }

            }
            else if (type == typeof(ThemedArea))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    if ((ThemedArea)value == (ThemedArea)values.GetValue(i))
                    {
                        result = values.GetValue(i).ToString();
                        break;
                    }
                }
                if (result == "")
                {
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (((ThemedArea)value & (ThemedArea)values.GetValue(i)) == (ThemedArea)values.GetValue(i) && (int)values.GetValue(i) != 0)
                        {
                            if (result.Length > 0)
                                result += ", ";
                            result += values.GetValue(i).ToString();
                        }
                    }
                }
                

            }
            else if (type == typeof(OwnerDrawnArea))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    if ((OwnerDrawnArea)value == (OwnerDrawnArea)values.GetValue(i))
                    {
                        result = values.GetValue(i).ToString();
                        break;
                    }
                }
                if (result == "")
                {
                    for (int i = 0; i < values.Length; i++)
                    {
                        if ((((OwnerDrawnArea)value & (OwnerDrawnArea)values.GetValue(i)) == (OwnerDrawnArea)values.GetValue(i)) && (int)values.GetValue(i) != 0)
                        {
                            if (result.Length > 0)
                                result += ", ";
                            result += values.GetValue(i).ToString();
                        }
                    }
                }
            }
            else if (type == typeof(AllowItemDrag))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    if ((AllowItemDrag)value == (AllowItemDrag)values.GetValue(i))
                    {
                        result = values.GetValue(i).ToString();
                        break;
                    }
                }
                if (result == "")
                {
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (((AllowItemDrag)value & (AllowItemDrag)values.GetValue(i)) == (AllowItemDrag)values.GetValue(i) && (int)values.GetValue(i) != 0)
                        {
                            if (result.Length > 0)
                                result += ", ";
                            result += values.GetValue(i).ToString();
                        }
                    }
                }
            }
            return result;
        }
    }
}
