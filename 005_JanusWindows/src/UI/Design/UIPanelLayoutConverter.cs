/*
 * Lets the Windows Forms designer generate code for a UIPanelLayout. CanConvertTo accepts
 * InstanceDescriptor as a target, and ConvertTo answers with a descriptor for the parameterless
 * constructor after calling Update on the layout.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;
using Janus.Windows.UI.Dock;

namespace Janus.Windows.UI.Design
{
	/// <summary>
	/// Converts a <see cref="UIPanelLayout"/> into an <see cref="InstanceDescriptor"/> for design-time code generation.
	/// </summary>
	public class UIPanelLayoutConverter : TypeConverter
	{		
		#region UIPanelLayoutConverter Members

		public override bool CanConvertTo(ITypeDescriptorContext context, System.Type destinationType)
		{
			if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
			{
				return true;
			}
			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
			{
				// A null value skips Update but still gets the same descriptor. A value that is
				// not a UIPanelLayout makes the cast throw.
				if (value != null)
					((UIPanelLayout) value).Update();
				// The descriptor has no arguments and isComplete is false, so generated code only
				// calls new UIPanelLayout() and leaves the layout's state to further
				// serialization.
				return new InstanceDescriptor(typeof(UIPanelLayout).GetConstructor(new Type[0]), new object[0], false);
			}
			// Every other target type falls back to the base TypeConverter.
			return base.ConvertTo(context, culture, value, destinationType);
		}

		#endregion
	}
}		
