/*
 * Static helpers for data binding. They accept a null, IList or IListSource data source and get
 * its list. They read and write properties along a path split by a fixed separator string, using
 * TypeDescriptor. They convert values to a property's type and order two values for sorting.
 * Writes flow from SetPropertyValue through ConvertValue, which parses strings with ParseString or
 * falls back to ConvertWithTypeConverter, ConvertFromString and Convert.ChangeType. Compare puts
 * null and DBNull before other values and is the ordering used by DataRowKeyComparer and
 * SortedValueList.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Data;
using System.Globalization;

namespace Janus.Data
{
    internal class DataUtility
    {
        /// <summary>
        /// Null counts as valid, so a binding can be cleared; any other object must be an IList or
        /// an IListSource.
        /// </summary>
        internal static bool IsValidDataSource(object dataSource)
        {
            if (dataSource == null)
                return true;
            if (dataSource is IList)
                return true;
            if (dataSource is IListSource)
                return true;
            return false;
        }

        /// <summary>
        /// Returns an IList as it is, asks an IListSource for its list, and returns null for
        /// anything else, including null.
        /// </summary>
        public static IList GetList(object dataSource)
        {
            IList list = dataSource as IList;
            if (list != null)
                return list;

            IListSource listSource = dataSource as IListSource;
            if (listSource != null)
                return listSource.GetList();

            return null;
        }

        /// <summary>
        /// Resolves only the first path segment and recurses on the rest with the value it read.
        /// For a two-segment path it reads the first property from component, then the second from
        /// that value. Names are matched ignoring case. A null component, a missing property or a
        /// null intermediate value gives null.
        /// </summary>
        public static object GetPropertyValue(object component, string propertyPath)
        {
            string propertyName;
            // Ordinal search for the first separator only; later separators stay in the remainder
            // that is passed to the recursive call.
            int separatorIndex = propertyPath.IndexOf(global::a.yb("ᒗ"), StringComparison.Ordinal);
            if (separatorIndex == -1)
            {
                propertyName = propertyPath;
            }
            else
            {
                propertyName = propertyPath.Substring(0, separatorIndex);
            }
            object value = null;
            if (component != null)
            {
                PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(component);
                if (properties != null)
                {
                    PropertyDescriptor descriptor = properties.Find(propertyName, true);
                    if (descriptor != null)
                    {
                        value = descriptor.GetValue(component);
                        if (separatorIndex >= 0)
                        {
                            // Recurses on the text after the separator; a null value makes the
                            // next call return null.
                            return DataUtility.GetPropertyValue(value, propertyPath.Substring(separatorIndex + 1));
                        }
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Null component does nothing. Without a descriptor the path is resolved by name. A
        /// read-only property is skipped without an error. Otherwise the value is converted to the
        /// property type with the given culture before it is set.
        /// </summary>
        public static void SetPropertyValue(CultureInfo culture, object component, PropertyDescriptor descriptor, string propertyPath, object value)
        {
            if (component == null)
                return;
            if (descriptor == null)
            {
                DataUtility.SetPropertyValue(culture, component, propertyPath, value);
            }
            else
            {
                if (descriptor.IsReadOnly)
                    return;
                value = DataUtility.ConvertValue(culture, value, descriptor.PropertyType);
                descriptor.SetValue(component, value);
            }
        }

        /// <summary>
        /// Returns null for a null component or an InternalPlaceholder. First it tries the
        /// descriptor and converts the result when its runtime type is not exactly the property
        /// type. Any exception there is swallowed and the method falls through. With no descriptor,
        /// or when component and descriptor types are unrelated in both directions, the path is
        /// resolved by name instead. Otherwise the descriptor is read again without conversion, and
        /// null is returned if that throws.
        /// </summary>
        public static object GetPropertyValue(object component, PropertyDescriptor descriptor, string propertyPath)
        {
            if (!(component != null) || component is Internal.InternalPlaceholder)
                return null;
            if (descriptor != null)
            {
                try
                {
                    object value = descriptor.GetValue(component);
                    // Type identity test: a value of a derived type also goes through
                    // ConvertValue, which hands it back unchanged when it is assignable.
                    if (value != null && (object) value.GetType() != (object) descriptor.PropertyType)
                    {
                        value = DataUtility.ConvertValue((CultureInfo) null, value, descriptor.PropertyType);
                    }
                    return value;
                }
                catch
                {
                }
            }
            // The descriptor is only reused when the component's type and its ComponentType are
            // assignable in one direction or the other.
            if (descriptor == null || !component.GetType().IsAssignableFrom(descriptor.ComponentType) && !descriptor.ComponentType.IsAssignableFrom(component.GetType()))
            {
                return DataUtility.GetPropertyValue(component, propertyPath);
            }
            try
            {
                return descriptor.GetValue(component);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Null, DBNull and values already of exactly targetType are returned untouched. An empty
        /// string becomes null and any other string is parsed. Assignable values pass through. A
        /// value of an enum's underlying type becomes that enum member, so int 2 maps to the enum
        /// value 2. Everything else tries the type's converter first and then Convert.ChangeType,
        /// which throws when no conversion exists.
        /// </summary>
        public static object ConvertValue(CultureInfo culture, object value, Type targetType)
        {
            if (value != null && value != DBNull.Value && (object) value.GetType() != (object) targetType)
            {
                string text = value as string;
                if (text != null)
                {
                    if (text.Length != 0)
                        return DataUtility.ParseString(culture, text, targetType);
                    return null;
                }
                if (targetType.IsAssignableFrom(value.GetType()))
                {
                    return value;
                }
                if (value != null && targetType.IsEnum && (object) Enum.GetUnderlyingType(targetType) == (object) value.GetType())
                {
                    return Enum.ToObject(targetType, value);
                }
                object result = DataUtility.ConvertWithTypeConverter(culture, value, targetType);
                // ConvertWithTypeConverter signals that it cannot convert by returning null, so
                // only then is Convert.ChangeType tried.
                if (result == null)
                {
                    result = Convert.ChangeType(value, targetType);
                }
                return result;
            }
            return value;
        }

        /// <summary>
        /// Intermediate segments are read with the getter and the remainder is applied to the value
        /// returned. Only the last segment is written, after conversion to its property type. A
        /// null component, a missing property or a read-only last property leaves things unchanged
        /// without an error.
        /// </summary>
        public static void SetPropertyValue(CultureInfo culture, object component, string propertyPath, object value)
        {
            string propertyName;
            int separatorIndex = propertyPath.IndexOf(global::a.yb("ᒗ"), StringComparison.Ordinal);
            if (separatorIndex == -1)
            {
                propertyName = propertyPath;
            }
            else
            {
                propertyName = propertyPath.Substring(0, separatorIndex);
            }
            if (component == null)
                return;
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(component);
            if (properties == null)
                return;
            PropertyDescriptor descriptor = properties.Find(propertyName, true);
            if (descriptor != null)
            {
                if (separatorIndex >= 0)
                {
                    component = descriptor.GetValue(component);
                    DataUtility.SetPropertyValue(culture, component, propertyPath.Substring(separatorIndex + 1), value);
                }
                else if (!descriptor.IsReadOnly)
                {
                    value = DataUtility.ConvertValue(culture, value, descriptor.PropertyType);
                    descriptor.SetValue(component, value);
                }
            }
        }

        /// <summary>
        /// For an enum target, each member is converted to the value's runtime type and the first
        /// one equal to the value is returned; for example, long 1 matches the member whose numeric
        /// value is 1. Failing that, a TypeConverterAttribute declared directly on targetType (not
        /// inherited) supplies a converter, which is used only if it accepts the value's type. Null
        /// means no conversion was found.
        /// </summary>
        internal static object ConvertWithTypeConverter(CultureInfo culture, object value, Type targetType)
        {
            if (value != null && value != DBNull.Value && targetType.IsEnum)
            {
                foreach (object enumValue in Enum.GetValues(targetType))
                {
                    if (DataUtility.ConvertValue(null, enumValue, value.GetType()).Equals(value))
                    {
                        return enumValue;
                    }
                }
            }
            object[] attributes = targetType.GetCustomAttributes(typeof (TypeConverterAttribute), false);
            if (value != null && attributes.Length > 0)
            {
                // The converter is found by its type name and a new instance is made on every
                // call.
                Type converterType = Type.GetType(((TypeConverterAttribute) attributes[0]).ConverterTypeName);
                TypeConverter converter = (TypeConverter) Activator.CreateInstance(converterType, false);
                if (converter.CanConvertFrom(value.GetType()))
                {
                    object result = converter.ConvertFrom(null, culture, value);
                    return result;
                }
            }
            return null;
        }

        /// <summary>
        /// Turns text into targetType using culture for dates and numbers, so culture must not be
        /// null on those branches. Enum names are parsed ignoring case; if that fails, the other
        /// branches are tried. Nullable&lt;T&gt; is parsed as T, so "5" for int? gives int 5.
        /// Object-coded types other than TimeSpan and Guid use their type converter. Without one,
        /// the original text is returned unchanged.
        /// </summary>
        internal static object ParseString(CultureInfo culture, string text, Type targetType)
        {
            if (targetType.IsEnum)
            {
                try
                {
                    return Enum.Parse(targetType, text, true);
                }
                catch
                {
                }
            }
            if (targetType.IsGenericType && (object) targetType.GetGenericTypeDefinition() == (object) typeof (Nullable<>))
            {
                Type[] genericArguments = targetType.GetGenericArguments();
                if (genericArguments.Length == 1)
                {
                    Type underlyingType = genericArguments[0];
                    return DataUtility.ParseString(culture, text, underlyingType);
                }
                return new InvalidCastException();
            }
            switch (Type.GetTypeCode(targetType))
            {
                case TypeCode.Boolean:
                {
                    // Only the framework's True and False strings are accepted, ignoring case; any
                    // other text, such as "1", throws InvalidCastException.
                    if (string.Compare(text, bool.TrueString, true, CultureInfo.InvariantCulture) == 0)
                        return true;
                    if (string.Compare(text, bool.FalseString, true, CultureInfo.InvariantCulture) == 0)
                        return false;
                    throw new InvalidCastException();
                }
                case TypeCode.DateTime:
                {
                    // Whitespace is allowed anywhere. With NoCurrentDateDefault, a time-only
                    // string gets the default date instead of today's date.
                    return DateTime.Parse(text, culture.DateTimeFormat, (DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AllowInnerWhite | DateTimeStyles.NoCurrentDateDefault));
                }
                case TypeCode.Decimal:
                {
                    // The Currency style also allows a currency symbol, group separators and
                    // parentheses for negatives.
                    return decimal.Parse(text, NumberStyles.Currency, culture.NumberFormat);
                }
                case TypeCode.Double:
                {
                    // The Float style allows a sign, a decimal point and an exponent, but not
                    // group separators.
                    return double.Parse(text, NumberStyles.Float, culture.NumberFormat);
                }
                case TypeCode.Single:
                {
                    return float.Parse(text, NumberStyles.Float, culture.NumberFormat);
                }
                case TypeCode.Int16:
                {
                    // The Integer style allows only surrounding whitespace and a leading sign, so
                    // "1,000" throws.
                    return short.Parse(text, NumberStyles.Integer, culture.NumberFormat);
                }
                case TypeCode.Int32:
                {
                    return int.Parse(text, NumberStyles.Integer, culture.NumberFormat);
                }
                case TypeCode.Int64:
                {
                    return long.Parse(text, NumberStyles.Integer, culture.NumberFormat);
                }
                case TypeCode.UInt16:
                {
                    return ushort.Parse(text, NumberStyles.Integer, culture.NumberFormat);
                }
                case TypeCode.UInt32:
                {
                    return uint.Parse(text, NumberStyles.Integer, culture.NumberFormat);
                }
                case TypeCode.UInt64:
                {
                    return ulong.Parse(text, NumberStyles.Integer, culture.NumberFormat);
                }
                case TypeCode.Object:
                {
                    if ((object) targetType == (object) typeof (TimeSpan))
                    {
                        return TimeSpan.Parse(text);
                    }
                    if ((object) targetType == (object) typeof (Guid))
                    {
                        return new Guid(text);
                    }
                    object result = DataUtility.ConvertFromString(culture, text, targetType);
                    if (result != null)
                    {
                        return result;
                    }
                    return text;
                }
            }
            // Type codes with no case here, such as Byte, SByte, Char and String, are converted by
            // Convert.ChangeType without the culture argument.
            return Convert.ChangeType(text, targetType);
        }

        /// <summary>
        /// Uses the manager's culture when there is one, otherwise the current thread's culture.
        /// </summary>
        internal static CultureInfo GetCulture(DataSourceManager manager)
        {
            if (manager != null)
                return manager.CurrentCulture;
            return CultureInfo.CurrentCulture;
        }

        /// <summary>
        /// Same attribute lookup as ConvertWithTypeConverter but limited to converting from string;
        /// null means no converter or one that cannot read strings.
        /// </summary>
        private static object ConvertFromString(CultureInfo cultureInfo, string text, Type destinationType)
        {
            object[] attributes = destinationType.GetCustomAttributes(typeof (TypeConverterAttribute), false);
            if (attributes.Length > 0)
            {
                Type converterType = Type.GetType(((TypeConverterAttribute) attributes[0]).ConverterTypeName);
                TypeConverter converter = (TypeConverter) Activator.CreateInstance(converterType, false);
                if (converter.CanConvertFrom(typeof (string)))
                {
                    object result = converter.ConvertFrom(null, cultureInfo, text);
                    return result;
                }
            }
            return null;
        }

        /// <summary>
        /// True for Boolean, Char and the numeric type codes; false for Empty, Object, DBNull,
        /// DateTime and String.
        /// </summary>
        private static bool IsSimpleType(Type t)
        {
            switch (Type.GetTypeCode(t))
            {
                case TypeCode.Empty:
                case TypeCode.Object:
                case TypeCode.DBNull:
                case TypeCode.DateTime:
                case TypeCode.String:
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Tells Compare whether y can be coerced to x's type. Strings must TryParse as the target
        /// type code with the default TryParse culture; any string counts for a String target, and
        /// type codes without a case return false. Non-strings pass when both types are simple (int
        /// to double is accepted) or when the target is string; DateTime to int is refused.
        /// </summary>
        private static bool CanConvert(object value, Type targetType)
        {
            if (value == null)
                return false;
            if (value == DBNull.Value)
                return false;
            if (value is string)
            {
                string text = value as string;
                switch (Type.GetTypeCode(targetType))
                {
                    case TypeCode.Boolean:
                    {
                        bool boolValue = false;
                        return bool.TryParse(text, out boolValue);
                    }
                    case TypeCode.Byte:
                    {
                        byte byteValue = 0;
                        return byte.TryParse(text, out byteValue);
                    }
                    case TypeCode.Char:
                    {
                        char charValue = ' ';
                        return char.TryParse(text, out charValue);
                    }
                    case TypeCode.DateTime:
                    {
                        DateTime dateValue = DateTime.MinValue;
                        return DateTime.TryParse(text, out dateValue);
                    }
                    case TypeCode.Decimal:
                    {
                        decimal decimalValue = new decimal(0);
                        return decimal.TryParse(text, out decimalValue);
                    }
                    case TypeCode.Double:
                    {
                        double doubleValue = 0;
                        return double.TryParse(text, out doubleValue);
                    }
                    case TypeCode.Int16:
                    {
                        short shortValue = 0;
                        return short.TryParse(text, out shortValue);
                    }
                    case TypeCode.Int32:
                    {
                        int intValue = 0;
                        return int.TryParse(text, out intValue);
                    }
                    case TypeCode.Int64:
                    {
                        long longValue = 0;
                        return long.TryParse(text, out longValue);
                    }
                    case TypeCode.SByte:
                    {
                        sbyte sbyteValue = 0;
                        return sbyte.TryParse(text, out sbyteValue);
                    }
                    case TypeCode.Single:
                    {
                        float floatValue = 0;
                        return float.TryParse(text, out floatValue);
                    }
                    case TypeCode.String:
                    {
                        return true;
                    }
                    case TypeCode.UInt16:
                    {
                        ushort ushortValue = 0;
                        return ushort.TryParse(text, out ushortValue);
                    }
                    case TypeCode.UInt32:
                    {
                        uint uintValue = 0;
                        return uint.TryParse(text, out uintValue);
                    }
                    case TypeCode.UInt64:
                    {
                        ulong ulongValue = 0;
                        return ulong.TryParse(text, out ulongValue);
                    }
                }
                return false;
            }
            if (DataUtility.IsSimpleType(value.GetType()) && DataUtility.IsSimpleType(targetType))
            {
                return true;
            }
            if ((object) targetType == (object) typeof (string))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Strings never count, even "12". Any other value that Convert.ToDecimal accepts does, so
        /// true counts as numeric (it gives 1) while a char, which throws, does not.
        /// </summary>
        public static bool IsNumeric(object value)
        {
            try
            {
                if (value == null)
                    return false;
                if (value == DBNull.Value)
                    return false;
                if (value is string)
                    return false;
                Convert.ToDecimal(value);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Private constructor: the class is used only through its static members.
        /// </summary>
        private DataUtility()
        {
        }

        public static bool IsNull(object value)
        {
            if (value == null)
                return true;
            if (Convert.IsDBNull(value))
                return true;
            return false;
        }

        /// <summary>
        /// A supplied comparer decides alone. Without one, null becomes DBNull, which sorts first:
        /// (null, 5) gives -1, (5, null) gives 1 and (null, null) gives 0. Two strings use
        /// culture-aware comparison, honouring ignoreCase. Same-type IComparables use CompareTo.
        /// Different types give 1 unless convertTypes allows coercion. A non-comparable x gives 0
        /// only if Equals holds. Any exception also gives 1.
        /// </summary>
        public static int Compare(CultureInfo culture, object x, object y, IComparer comparer, bool ignoreCase, bool convertTypes)
        {
            int result = 0;
            try
            {
                if (comparer == null)
                {
                    string xText;
                    string yText;
                    if (x == null)
                    {
                        x = DBNull.Value;
                    }
                    if (y == null)
                    {
                        y = DBNull.Value;
                    }
                    xText = x as string;
                    yText = y as string;
                    if (xText != null && yText != null)
                    {
                        result = string.Compare(xText, yText, ignoreCase, culture);
                    }
                    else if (x != DBNull.Value)
                    {
                        if (y != DBNull.Value)
                        {
                            IComparable comparable = x as IComparable;
                            if (comparable != null)
                            {
                                if ((object) y.GetType() == (object) x.GetType())
                                {
                                    result = comparable.CompareTo(y);
                                }
                                else if (convertTypes)
                                {
                                    // When y is a string compared with a bool, its upper-cased
                                    // text is mapped: one fixed token or FalseString becomes
                                    // false, TrueString or two other fixed tokens become true, and
                                    // anything else gives 1.
                                    if (x is bool && y is string)
                                    {
                                        yText = ((string) y).ToUpper();
                                        if (yText == global::a.yb("ᒙ"))
                                        {
                                            y = false;
                                        }
                                        else if (yText == bool.FalseString.ToUpper())
                                        {
                                            y = false;
                                        }
                                        else if (yText == bool.TrueString.ToUpper())
                                        {
                                            y = true;
                                        }
                                        else if (yText == global::a.yb("ᒚ") || yText == global::a.yb("ᒖᒚ"))
                                        {
                                            y = true;
                                        }
                                        else
                                        {
                                            return 1;
                                        }
                                        return ((IComparable) x).CompareTo(y);
                                    }
                                    if (x is IConvertible && y is IConvertible)
                                    {
                                        try
                                        {
                                            if (DataUtility.CanConvert(y, x.GetType()))
                                            {
                                                // An enum x compared with a value of its underlying
                                                // type is itself converted down to that type; in all
                                                // other cases y is converted to x's type.
                                                if (x.GetType().IsEnum && (object) y.GetType() == (object) Enum.GetUnderlyingType(x.GetType()))
                                                {
                                                    x = Convert.ChangeType(x, y.GetType());
                                                    result = ((IComparable) x).CompareTo(y);
                                                }
                                                else
                                                {
                                                    y = Convert.ChangeType(y, x.GetType());
                                                    result = comparable.CompareTo(y);
                                                }
                                            }
                                            else
                                            {
                                                result = 1;
                                            }
                                        }
                                        catch
                                        {
                                            result = 1;
                                        }
                                    }
                                    else
                                    {
                                        result = 1;
                                    }
                                }
                                else
                                {
                                    result = 1;
                                }
                            }
                            else if (x.Equals(y))
                            {
                                result = 0;
                            }
                            else
                            {
                                result = 1;
                            }
                        }
                        else
                        {
                            result = 1;
                        }
                    }
                    else if (y != DBNull.Value)
                    {
                        result = -1;
                    }
                }
                else
                {
                    result = comparer.Compare(x, y);
                }
            }
            catch
            {
                result = 1;
            }
            return result;
        }
    }
}
