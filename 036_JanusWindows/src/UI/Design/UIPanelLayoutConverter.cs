using Janus.Windows.UI.Dock;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Windows.Forms;
using Janus.Windows.UI.Tab;

namespace Janus.Windows.UI.Design
{
	/// <summary>
	/// This class is used by the designer to convert a layout object to code.
	/// </summary>
	public class UIPanelLayoutConverter : TypeConverter
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="UIPanelLayoutConverter"/> class.
		/// </summary>
		public UIPanelLayoutConverter()
		{
		}

		/// <summary>
		/// Returns whether this converter can convert an object to the given type.
		/// </summary>
		/// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"></see> that provides a format context.</param>
		/// <param name="destinationType">A <see cref="T:System.Type"></see> that represents the type you want to convert to.</param>
		/// <returns>
		/// true if this converter can perform the conversion; otherwise, false.
		/// </returns>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor)) return true;
			return false;
		}

		/// <summary>
		/// Converts the given object to another type.
		/// </summary>
		/// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"></see> that provides a format context.</param>
		/// <param name="culture">The <see cref="T:System.Globalization.CultureInfo"></see> to use as the current culture.</param>
		/// <param name="value">The <see cref="T:System.Object"></see> to convert.</param>
		/// <param name="destinationType">The <see cref="T:System.Type"></see> to convert the <paramref name="value"></paramref> parameter to.</param>
		/// <returns>
		/// An <see cref="T:System.Object"></see> that represents the converted value.
		/// </returns>
		/// <exception cref="T:System.ArgumentNullException">The <paramref name="destinationType"></paramref> parameter is null.</exception>
		/// <exception cref="T:System.NotSupportedException">The conversion cannot be performed.</exception>
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if ((destinationType == typeof(InstanceDescriptor) && value != null))
			{		
				System.Reflection.ConstructorInfo ctor = value.GetType().GetConstructor(new Type[0]);
				InstanceDescriptor descriptor = new InstanceDescriptor(ctor, new object[0], false);
				return descriptor;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
