/*
 * Lets the designer serializer write a command category as a call to a parameterless constructor.
 * CanConvertTo accepts InstanceDescriptor, and ConvertTo builds one with no arguments. Passing
 * false marks the descriptor as incomplete, so the serializer also writes the object's property
 * values after constructing it.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

namespace Janus.Windows.UI.Design
{
	public class UICommandCategoryConverter : TypeConverter
	{		
		#region Constructors	
		
		public UICommandCategoryConverter() : base()
		{
		}

		#endregion
		
		#region Override Methods
		
		public override bool CanConvertTo(ITypeDescriptorContext context, System.Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor))
			{
				return true;
			}
			return base.CanConvertTo (context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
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
					new object[0],false);
				return res;
			}
			return base.ConvertTo (context, culture, value, destinationType);
		}
		
		#endregion
		
	}
}
