/*
 * Lets the designer serializer write a status bar panel as a call to a parameterless constructor.
 * CanConvertTo accepts InstanceDescriptor, and ConvertTo builds one with no arguments. The
 * descriptor is marked incomplete, so the panel's property values are written after construction.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

namespace Janus.Windows.UI.Design
{
	public class UIStatusBarPanelConverter : TypeConverter
	{	
		public UIStatusBarPanelConverter() : base()
		{
		}

		public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor))
			{
				return true;
			}
			return base.CanConvertTo (context, destinationType);
		}

		public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor))
			{
				Type ownerType = value.GetType ();                
				ConstructorInfo constructor;
				// Uses the value's runtime type, so a subclass is constructed as itself.
				// GetConstructor returns null when that type has no public parameterless
				// constructor.
				constructor = ownerType.GetConstructor(new Type[0]);
				InstanceDescriptor res = new InstanceDescriptor (
					constructor,
					new object[0], false);
				return res;
			}
			return base.ConvertTo (context, culture, value, destinationType);
		}
	}
}
