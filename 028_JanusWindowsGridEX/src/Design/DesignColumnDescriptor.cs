/*
 * Presents a GridEXColumn to property browsers as a custom type descriptor. Attributes, converter,
 * default event, editor and events are forwarded to TypeDescriptor for designColumn. The property
 * list is narrowed to ten header and layout properties, with Caption as the default one. The
 * displayed name is built from the column's nu and Key, and designColumn is reported as the owner
 * of every property.
 */
namespace Janus.Windows.GridEX.Design
{
	using System;
	using System.ComponentModel;

	internal class DesignColumnDescriptor : ICustomTypeDescriptor
	{
		private GridEXColumn designColumn = null;

		#region  ICustomTypeDescriptor   

		AttributeCollection ICustomTypeDescriptor.GetAttributes()
		{
			return TypeDescriptor.GetAttributes(designColumn);
		}

		string ICustomTypeDescriptor.GetClassName()
		{
			return "GridEXColumn";
		}

		string ICustomTypeDescriptor.GetComponentName()
		{
			// With nu 3 and Key "Name" this gives "Column[3] - 'Name'".
			return "Column[" + designColumn.nu + "] - '" + designColumn.Key + "'";
		}

		TypeConverter ICustomTypeDescriptor.GetConverter()
		{
			return TypeDescriptor.GetConverter(designColumn);
		}

		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(designColumn);
		}

		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
		{
			PropertyDescriptorCollection descriptors = TypeDescriptor.GetProperties(designColumn);

			// The lookup ignores case.
			return descriptors.Find("Caption", true);
		}

		object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(designColumn, editorBaseType);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(designColumn, attributes);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{
			return TypeDescriptor.GetEvents(designColumn);
		}

		/// <summary>
		/// The attribute filter is ignored, so both overloads return the same fixed list.
		/// </summary>
		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			return FilterProperties();
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{
			return FilterProperties();
		}

		/// <summary>
		/// The ten names are looked up on designColumn's own descriptors and returned in the order
		/// listed.
		/// </summary>
		PropertyDescriptorCollection FilterProperties()
		{
			PropertyDescriptorCollection sourceDescriptors = TypeDescriptor.GetProperties(designColumn);
			PropertyDescriptorCollection targetDescriptors = new PropertyDescriptorCollection(
                new PropertyDescriptor[] 
			{ 
				sourceDescriptors["Caption"],
				sourceDescriptors["ColSpan"],
				sourceDescriptors["ColumnSetColumn"],
				sourceDescriptors["ColumnSetRow"],
				sourceDescriptors["HeaderAlignment"],
				sourceDescriptors["HeaderImage"],
				sourceDescriptors["HeaderImageIndex"],
				sourceDescriptors["HeaderLineAlignment"],
				sourceDescriptors["HeaderStyle"],
				sourceDescriptors["RowSpan"],
			}
				);
			return targetDescriptors;
		}

		/// <summary>
		/// Each property is owned by designColumn, so edits made through a listed property change
		/// that column.
		/// </summary>
		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
		{
			return designColumn;
		}

		#endregion
	}
}
