/*
 * Converts a context menu reference to text for the property grid. A null value shows as "<No
 * control>", a UIContextMenu shows as its Key, and any other value goes to the base TypeConverter.
 */
using System;
using System.Globalization;
using System.ComponentModel;

namespace Janus.Windows.UI.Design
{
	public class ContextMenuConverter : TypeConverter
	{		
		#region Constructors		
		
		public ContextMenuConverter() : base()
		{
		}

		#endregion
		
		#region Override Methods
		
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				return true;
			}
			return base.CanConvertTo (context, destinationType);
		}

		/// <summary>
		/// The two special cases return a string whatever destinationType asks for. The type test
		/// is exact, so a subclass of UIContextMenu goes to the base conversion.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (value == null) 
			{
				return "<No control>";
			}
			else if (value.GetType() == typeof(Janus.Windows.UI.CommandBars.UIContextMenu))
			{
				Janus.Windows.UI.CommandBars.UIContextMenu contextMenu = (Janus.Windows.UI.CommandBars.UIContextMenu) value;
                return contextMenu.Key;
			} 
			return base.ConvertTo (context, culture, value, destinationType);							
		}
		#endregion
	}
}
