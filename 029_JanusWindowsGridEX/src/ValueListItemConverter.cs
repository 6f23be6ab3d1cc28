/*
 * Lets design-time serialization describe a GridEXValueListItem as a constructor call, choosing
 * the overload by whether an image index is set.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX
{
	public class ValueListItemConverter : TypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor))
				return true;
			return base.CanConvertTo(destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor))
			{
				GridEXValueListItem item = (GridEXValueListItem)value;

				Type[] argumentTypes;
				// An ImageIndex of -1 means no index, so the two-argument (value, text)
				// constructor is used; otherwise (value, text, imageIndex) is used, so index 2
				// gives three arguments.
				if (item.ImageIndex != -1)
					argumentTypes = new Type[3];
				else
					argumentTypes = new Type[2];
				argumentTypes[0] = typeof(object);
				argumentTypes[1] = typeof(string);
				if (item.ImageIndex != -1)
					argumentTypes[2] = typeof(int);

				ConstructorInfo constructor = typeof(GridEXValueListItem).GetConstructor(argumentTypes);
				object[] arguments;
				if (item.ImageIndex != -1)
					arguments = new object[3];
				else
					arguments = new object[2];
				arguments[0] = item.Value;
				arguments[1] = item.Text;
				if (item.ImageIndex != -1)
					arguments[2] = item.ImageIndex;

				// The descriptor is complete only when there is no Image; with one, the serializer
				// still emits the remaining property settings.
				InstanceDescriptor descriptor = new InstanceDescriptor(constructor, arguments, item.Image == null);
				return descriptor;
			}
			// Any other destination type is passed to the base converter.
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
