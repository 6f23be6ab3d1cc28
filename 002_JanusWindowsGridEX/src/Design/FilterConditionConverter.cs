using System;
using System.ComponentModel;
using System.Globalization;


namespace Janus.Windows.GridEX.Design
{
	/// <summary>
	/// Modifies appearance of the FilterCondition instances.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public class FilterConditionConverter : TypeConverter
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="FilterConditionConverter"/> class.
		/// </summary>
		public FilterConditionConverter()
		{
		}
		#endregion

		#region Methods
		/// <summary>
		/// Indicates whether this converter can convert an object of the given type to the type of this converter.
		/// </summary>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
		{
			if (type == typeof(string))
			{
				return true;
			}
			return base.CanConvertTo(context, type);
		}
		/// <summary>
		/// Converts a FilterCondition instance to another type.
		/// </summary>
		/// <param name="destinationType">Destination type. Expected value, ``string''.</param>
		/// <param name="value">Value to convert.</param>
		/// <param name="culture">Culture information.</param>
		/// <param name="context">Contextual information. Not used.</param>
		/// <returns>A Description string for value.</returns>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (value == null)
				return "(None)";

			GridEXFilterCondition fc = (GridEXFilterCondition)value;

		    return fc.ToString();
		}
		#endregion
	}
}
