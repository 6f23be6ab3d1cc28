using System;
using System.ComponentModel;
using System.Globalization;

namespace Janus.Windows.GridEX.Design
{
    /// <summary>
    /// Converts an image index to its display text.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class EditBoxImageIndexConverter : TypeConverter
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="EditBoxImageIndexConverter"/> class.
        /// </summary>
        public EditBoxImageIndexConverter()
        {
        }

        #endregion

        #region Methods

        public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
        {
            if (type == typeof(string))
                return true;
            return base.CanConvertTo(context, type);
        }
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if ((int)value == -1)
                return "(None)";
            return "Image Index " + (int)value + "";
        }

        #endregion
    }
}
