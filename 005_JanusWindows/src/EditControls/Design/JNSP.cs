/*
 * Provides design-time support for two edit controls. ComboBoxItemConverter lets the designer
 * serializer turn a UIComboBoxItem into an InstanceDescriptor. UIColorPickerDesigner listens to
 * the picker's Resize event and marks the component as changed each time it fires.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Security.Permissions;
using System;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;



namespace Janus.Windows.EditControls.Design
{
	/// <summary>
	/// Makes UIComboBoxItem serializable as a constructor call rather than a property bag.
	/// </summary>
	public class ComboBoxItemConverter : TypeConverter
	{
		public ComboBoxItemConverter()
		{
		}
		
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor))
			{
				return true;
			}
			return base.CanConvertTo(context, destinationType);
		} 

		/// <summary>
		/// The value is cast to UIComboBoxItem, so any other type throws. The descriptor names the
		/// parameterless constructor with isComplete false, so the serializer still writes the
		/// item's properties after creating it.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor))
			{
				UIComboBoxItem prefix = (UIComboBoxItem)value;
                ConstructorInfo ci = typeof(UIComboBoxItem).GetConstructor(
                  new Type[] { });
                // Return an instance descriptor with this constructor info
                // and the related parameters.
                return new InstanceDescriptor(
                  ci, new object[] { }, false);                
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
    }
    
    /// <summary>
    /// Control designer for the UIColorPicker.
    /// </summary>
    public class UIColorPickerDesigner : ControlDesigner
    {

        public UIColorPickerDesigner()
        {
        }

        /// <summary>
        /// The base must run first, because it is what sets Control to the component being
        /// designed.
        /// </summary>
        public override void Initialize(System.ComponentModel.IComponent component)
        {
            base.Initialize (component);
            
            // Hook up event handlers.
            Control.Resize += new EventHandler(OnControlResize);
        }
        
        // Control was resized.
        void OnControlResize(object c, EventArgs d)
        {
            //
            // Mark the control as "dirty" so the CodeDOM updates the code.
            //
            RaiseComponentChanged(null, null, null);
        }

        /// <summary>
        /// Removing a new delegate works because delegates for the same method and target compare
        /// equal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && Control != null)
            {
                Control.Resize -= new EventHandler(OnControlResize);
            }
            base.Dispose(disposing);
        }
   }
}
