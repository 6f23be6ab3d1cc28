using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using Janus.Windows.UI.CommandBars;

namespace Janus.Windows.UI.Design
{
	/// <summary>
	/// Converts a <see cref="UICommandBarsLayout"/> into an <see cref="InstanceDescriptor"/> for design-time code generation.
	/// </summary>
	public class UICommandBarsLayoutConverter : TypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor))
			{
				return true;
			}
			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor))
			{
				// Update runs first so the layout's XML is current when its properties are serialized;
				// the descriptor is incomplete, so the serializer writes those properties after construction.
				if (value != null)
					((UICommandBarsLayout) value).Update();
				return new InstanceDescriptor(typeof(UICommandBarsLayout).GetConstructor(new Type[0]), new object[0], false);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
