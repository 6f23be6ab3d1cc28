/*
 * Lets the designer serializer write a command as a constructor call that takes its key. For
 * example, a command whose Key is "Save" is written as its type's string constructor called with
 * "Save". Because the descriptor is incomplete, the command's other properties are written after
 * that call.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

namespace Janus.Windows.UI.Design
{
	public class UICommandConverter : TypeConverter
	{		
		#region Constructors	
		
		public UICommandConverter() : base()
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
				// Key is read by reflection on the runtime type, so this works for any type with a
				// public Key property of type string.
				PropertyInfo propertyInfo = ownerType.GetProperty("Key");
				string key = (string) propertyInfo.GetValue(value,null);
								
				ConstructorInfo constructor;
				// Needs a public constructor taking one string; otherwise GetConstructor returns
				// null.
				constructor = ownerType.GetConstructor(new Type[] {typeof(string)});
				InstanceDescriptor res = new InstanceDescriptor (
					constructor,
					new object[]{key}, false);
				return res;
			}
			return base.ConvertTo (context, culture, value, destinationType);
		}
		
		#endregion
		
	}
}
