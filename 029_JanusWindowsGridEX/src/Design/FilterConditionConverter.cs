using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;

namespace Janus.Windows.GridEX.Design
{
	/// <summary>
	/// Primarily designed as a container for filter configurations. Implements standard 
	/// value-only TypeConverter for GridEXFilterCondition design time property.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	[Browsable(false)]
	public class FilterConditionConverter : TypeConverter
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public FilterConditionConverter()
		{
		}

		/// <summary>
		/// Determines if this type converter (<see cref="FilterConditionConverter"/>) can convert 
		/// from a <see cref="GridEXFilterCondition"/> to a <see cref="System.String"/>
		/// that represents the filter condition programmatically.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type type) 
		{
			if (type == typeof(string)) 
			{
				return true;
			}
			return base.CanConvertTo(type);
		}

		/// <summary>
		/// Converts the given value object to the specified type, using the specified context and culture information.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="culture"></param>
		/// <param name="value"></param>
		/// <param name="destinationType"></param>
		/// <returns></returns>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (value == null) {
				return "";
			} else {
				GridEXFilterCondition gridFilterCondition = (GridEXFilterCondition)value;			
				return gridFilterCondition.ToString();				
			}
		}
	}
}
