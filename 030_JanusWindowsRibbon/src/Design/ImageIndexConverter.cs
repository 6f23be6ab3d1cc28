using System;
using System.ComponentModel;
using System.Globalization;

namespace Janus.Windows.Ribbon.Design
{
  /// <summary>
  /// Provides a converter for index to display as string.
  /// </summary>
  [Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
  public class ImageIndexConverter : TypeConverter
  {
    /// <summary>
    /// Initializes a new instance of the ImageIndexConverter class.
    /// </summary>
    public ImageIndexConverter()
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
        if ((int) value==-1)
        {
          return "(none)";
        }
        else
        {
          return "Image Index [" + (int) value + "]";
        }
      }
      return base.ConvertTo(context, culture, value, destinationType);
    }
  }
}
