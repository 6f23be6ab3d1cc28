namespace Janus.Windows.Schedule.Design
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.ComponentModel.Design;
  using System.ComponentModel.Design.Serialization;
  using System.Globalization;
  using System.Reflection;

  using Janus.Windows.Common.Design;

  /// <summary>
  /// Represents a serializer for schedule layout.
  /// </summary>
  public class ScheduleLayoutSerializer : JanusLayoutSerializer
  {
    #region Protected properties

    /// <summary>
    /// Returns the type of the layout.
    /// </summary>
    /// <value>The type of the layout.</value>
    protected override Type LayoutType
    {
      get { return typeof(ScheduleLayout); }
    }

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="ScheduleLayoutSerializer"/> class.
    /// </summary>
    public ScheduleLayoutSerializer()
    {
    }
  }

  /// <summary>
  /// Converts <see cref="DateRange"/> objects from one data type to another.
  /// </summary>
  public class DateRangeConverter : TypeConverter
  {
    /// <summary>
    /// Initializes a new instance of the class.
    /// </summary>
    public DateRangeConverter()
    {
    }

    /// <summary>
    /// Returns whether this converter can convert an object of the given type to
    /// the type of this converter, using the specified context.
    /// </summary>
    /// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
    /// <param name="sourceType">A <see cref="Type"/> that represents the type you want to convert from.</param>
    /// <returns>
    /// true if this converter can perform the conversion; otherwise, false.
    /// </returns>
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
      // Only strings are parsed; other source types defer to the base converter.
      if (sourceType == typeof(string))
      {
        return true;
      }
      return base.CanConvertFrom(context, sourceType);
    }

    /// <summary>
    /// Returns whether this converter can convert the object to the specified type,
    /// using the specified context.
    /// </summary>
    /// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
    /// <param name="destinationType">A <see cref="Type"/> that represents the type you want to convert to.</param>
    /// <returns>
    /// true if this converter can perform the conversion; otherwise, false.
    /// </returns>
    public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
    {
      // InstanceDescriptor support lets the designer emit constructor code for a DateRange.
      if (destinationType == typeof(InstanceDescriptor))
      {
        return true;
      }
      return base.CanConvertTo(context, destinationType);
    }

    /// <summary>
    /// Converts the given object to the type of this converter, using the specified context and culture information.
    /// </summary>
    /// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
    /// <param name="culture">The <see cref="CultureInfo"/> to use as the current culture.</param>
    /// <param name="value">The <see cref="Object"/> to convert.</param>
    /// <returns>An <see cref="Object"/> that represents the converted value.</returns>
    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
      if (value is string)
      {
        string text = (string)value;
        // An empty string converts to null rather than a range.
        if (text.Length == 0)
        {
          return null;
        }
        // Splits on the first character of the culture's list separator, e.g. "1/1/2000, 1/2/2000"
        // under a culture using "," as separator; the leading space is left to the DateTime
        // converter.
        if (culture == null)
        {
          culture = CultureInfo.CurrentCulture;
        }
        char ch = culture.TextInfo.ListSeparator[0];
        char[] separator = new[] { ch };
        string[] strArray = text.Split(separator);
        DateTime[] src = new DateTime[strArray.Length];
        TypeConverter converter = TypeDescriptor.GetConverter(typeof(DateTime));
        for (int i = 0; i < src.Length; i++)
        {
          // Each part goes through the DateTime converter with the same culture, so a part that
          // fails to parse throws here.
          src[i] = (DateTime)converter.ConvertFromString(context, culture, strArray[i]);
        }
        // Any part count other than two falls through to the base converter.
        if (src.Length == 2)
        {
          return new DateRange(src[0], src[1]);
        }
      }
      return base.ConvertFrom(context, culture, value);
    }

    /// <summary>
    /// Converts the given value object to the specified type, using the specified context and culture information.
    /// </summary>
    /// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
    /// <param name="culture">A <see cref="CultureInfo"/>. If null is passed, the current culture is assumed.</param>
    /// <param name="value">The <see cref="Object"/> to convert.</param>
    /// <param name="destinationType">The <see cref="Type"/> to convert the value parameter to.</param>
    /// <returns>An <see cref="Object"/> that represents the converted value.</returns>
    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
      if (destinationType == null)
      {
        throw new ArgumentNullException("destinationType");
      }
      if ((destinationType == typeof(string)) && (value is DateRange))
      {
        DateRange range = (DateRange)value;
        if (culture == null)
        {
          culture = CultureInfo.CurrentCulture;
        }
        // Output joins Start and End with the list separator plus a space, the same form
        // ConvertFrom accepts.
        string separator = culture.TextInfo.ListSeparator + " ";
        TypeConverter converter = TypeDescriptor.GetConverter(typeof(DateTime));
        string[] strArray = new[]
                            {
                              converter.ConvertToString(context, culture, range.Start),
                              converter.ConvertToString(context, culture, range.End)
                            };
        return string.Join(separator, strArray);
      }
      if ((destinationType == typeof(InstanceDescriptor)) && (value is DateRange))
      {
        DateRange range2 = (DateRange)value;
        Type[] types = new Type[2];
        types[0] = typeof(DateTime);
        types[1] = typeof(DateTime);
        var typeArray = types;
        // Looks up the DateRange(DateTime, DateTime) constructor; if none exists the base
        // converter handles the value.
        ConstructorInfo constructor = typeof(DateRange).GetConstructor(typeArray);
        if (constructor != null)
        {
          var args = new object[2];
          args[0] = range2.Start;
          args[1] = range2.End;
          var objArray = args;
          return new InstanceDescriptor(constructor, objArray);
        }
      }
      return base.ConvertTo(context, culture, value, destinationType);
    }

    /// <summary>
    /// Creates an instance of the type that this <see cref="TypeConverter"/> is associated with,
    /// using the specified context, given a set of property values for the object.
    /// </summary>
    /// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
    /// <param name="propertyValues">
    /// An <see cref="IDictionary"/> of new property values.
    /// </param>
    /// <returns>
    /// An <see cref="Object"/> representing the given
    /// <see cref="IDictionary"/>.
    /// </returns>
    public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
    {
      // The property grid passes the edited Start and End values; both keys must be present and
      // hold DateTime values.
      return new DateRange((DateTime)propertyValues["Start"], (DateTime)propertyValues["End"]);
    }

    /// <summary>
    /// Determines whether changing a value on this object should require a call to
    /// <see cref="CreateInstance"/>. Always returns true.
    /// </summary>
    /// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
    /// <returns>
    /// true if <see cref="CreateInstance"/> should be called when a change is made to one or more properties of this
    /// object; otherwise, false.
    /// </returns>
    public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
    {
      return true;
    }

    /// <summary>
    /// Returns a collection of properties for the type of
    /// array specified by the value parameter.
    /// </summary>
    /// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
    /// <param name="value">An Object that specifies the type of array for which to get properties.</param>
    /// <param name="attributes">An array of type <see cref="Attribute"/> that is used as a filter.</param>
    /// <returns>
    /// A <see cref="PropertyDescriptorCollection"/> with the properties that are exposed for this data type,
    /// or null if there are no properties.
    /// </returns>
    public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
    {
      PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(typeof(DateRange), attributes);
      // Sorting by these names shows Start before End in the property grid.
      string[] names = new[] { "Start", "End" };
      return properties.Sort(names);
    }

    /// <summary>
    /// Determines whether this object supports properties. Always returns true.
    /// </summary>
    /// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
    /// <returns>
    /// true if <see cref="GetProperties"/> should be called to find the properties of this object; otherwise, false.
    /// </returns>
    public override bool GetPropertiesSupported(ITypeDescriptorContext context)
    {
      return true;
    }
  }
}
