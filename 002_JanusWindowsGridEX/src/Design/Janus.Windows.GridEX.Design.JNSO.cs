/*
 * Wraps a GridEXColumn as an ICustomTypeDescriptor so a property grid shows a reduced, fixed set
 * of the column's properties. Attributes, converter, events and editors are forwarded to
 * TypeDescriptor on the column. GetPropertyOwner returns the column, so edits made through the
 * grid land on the column itself. The component name is built from the column's bio and Key.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Janus.Windows.GridEX.Design
{
	internal class JNSO : ICustomTypeDescriptor
	{
		private GridEXColumn column;

		internal JNSO(GridEXColumn column)
		{
			this.column = column;
		}

		AttributeCollection ICustomTypeDescriptor.GetAttributes()
		{
			return TypeDescriptor.GetAttributes(this.column);
		}

		string ICustomTypeDescriptor.GetClassName()
		{
			return "";
		}

		string ICustomTypeDescriptor.GetComponentName()
		{
			// Joins five parts; for example, a Key of "Price" gives "(" + bio + ": Price)".
			object[] nameParts = new object[5];
			nameParts[0] = "(";
			nameParts[1] = this.column.bio;
			nameParts[2] = ": ";
			nameParts[3] = this.column.Key;
			nameParts[4] = ")";
			return string.Concat(nameParts);
		}

		TypeConverter ICustomTypeDescriptor.GetConverter()
		{
			return TypeDescriptor.GetConverter(this.column);
		}

		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(this.column);
		}

		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
		{
			// The default property is the column property named "KEY", matched ignoring case.
			return TypeDescriptor.GetProperties(this.column).Find("KEY", true);
		}

		object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(this.column, editorBaseType);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(this.column, attributes);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{
			return TypeDescriptor.GetEvents(this.column);
		}

		/// <summary>
		/// The attribute filter is ignored, so both overloads return the same set.
		/// </summary>
		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			return this.GetColumnProperties();
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{
			return this.GetColumnProperties();
		}

		/// <summary>
		/// Each property is looked up by name with the collection indexer, which is case-sensitive.
		/// The resulting collection keeps the order written here.
		/// </summary>
		private PropertyDescriptorCollection GetColumnProperties()
		{
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(this.column);
			return new PropertyDescriptorCollection(new PropertyDescriptor[] { properties["KEY"], properties["EditType"], properties["EDIT TYPE"], properties["VALUELIST"], properties["calculatedFieldExpression"], properties["aggregateFunction"], properties["aggregateFunctionName"], properties["calculatedColumnInfo"], properties["TOTALFORMATSTRING"], properties["key"] });
		}

		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
		{
			return this.column;
		}
	}
}
