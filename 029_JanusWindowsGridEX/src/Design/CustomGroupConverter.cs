using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;

namespace Janus.Windows.GridEX.Design
{
	/// <summary>
	/// Implements a converter that can convert a GridEXCustomGroup object to string and vice versa.
	/// </summary>
	/// <remarks>
	/// By using this converter when enumerating the properties of GridEXGroup class you do not have to
	/// specify explicitly the converter for the properties of type GridEXCustomGroup using the
	/// <see cref="TypeConverterAttribute"/> custom attribute.
	/// </remarks>
	/// <example> 
	/// [C#] How to decorate the Group property of class MyGroup with the <see cref="CustomGroupConverter"/> converter.
	/// <code>
	/// [TypeConverter(typeof(CustomGroupConverter))]
	/// public GridEXCustomGroup Group
	/// {
	///		get {return this.group;}
	///		set { this.group = value;}
	/// }
	/// </code>
	/// Because CustomGroupConverter is set as default converter, you do not have to
	/// to specify the TypeConverterAttribute  for the properties of type GridEXCustomGroup.
	/// </example>
	/// 
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	[Browsable(false)]
	public class CustomGroupConverter : TypeConverter
	{
		public CustomGroupConverter()
		{
		}

		
		public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
		{
			if (type == typeof(string))
				return true ;
			return base.CanConvertTo (context, type);
		}


		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (value == null)
				return "(Automatic by Sort Keys)";
			else
			{
				GridEXCustomGroup g = (GridEXCustomGroup)value;
				return "[" + g.Index + ": " + ((Janus.Data.IJanusCustomGroup)g).Key + "]";
			}
		}
	}
}
