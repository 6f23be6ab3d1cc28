/*
 * Lets the designer serialize a value list item as a call to one of its public constructors, by
 * converting the item to an InstanceDescriptor.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Drawing;
using System.Globalization;

namespace Janus.Windows.GridEX
{
	public class ValueListItemConverter : TypeConverter
	{
		public ValueListItemConverter()
		{
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor))
				return true;
			return base.CanConvertTo (context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor))
			{
				GridEXValueListItem vli = (GridEXValueListItem)value;
				// The two-argument constructor (value, text) is used when ImageIndex is -1, its
				// default; otherwise the three-argument constructor adds the index.
				Type[] typeo = vli.ImageIndex != -1 ? new Type[3] : new Type[2];
				typeo[0] = typeof(object);
				typeo[1] = typeof(string);
				if (vli.ImageIndex != -1)
					typeo[2] = typeof(int);
				ConstructorInfo ci = typeof(GridEXValueListItem).GetConstructor(typeo);
				object[] objs = vli.ImageIndex != -1 ? new object[3] : new object[2];
				objs[0] = vli.Value;
				objs[1] = vli.Text;
				if (vli.ImageIndex != -1)
					objs[2] = vli.ImageIndex;
				// The description counts as complete only when there is no Image; otherwise the
				// serializer must also set the Image property.
				InstanceDescriptor id = new InstanceDescriptor(ci, objs, vli.Image == null);
				return id;
			}
			return base.ConvertTo (context, culture, value, destinationType);
		}
	}
}
