using System;
using System.ComponentModel;
using System.Globalization;

namespace Janus.Windows.Ribbon.Design
{
  /// <summary>
  /// Provides a converter for key to display as string.
  /// </summary>
  [Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
  public class ImageKeyConverter : TypeConverter
  {
    /// <summary>
    /// Initializes a new instance of the ImageKeyConverter class.
    /// </summary>
    public ImageKeyConverter()
    {
    }

    /// <summary>
    /// Returns a value indicating whether this instance can convert to.
    /// </summary>
    public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
    {
      if (type==typeof(string))
      {
        return true;
      }
      return base.CanConvertTo(context, type);
    }

    /// <summary>
    /// Converts to.
    /// </summary>
    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
      if (destinationType==typeof(string))
      {
        if (value == null)
        {
          return "(none)";
        }
        else
        {
          return (string)value;
        }
      }
      return base.ConvertTo(context, culture, value, destinationType);
    }
  }
}
