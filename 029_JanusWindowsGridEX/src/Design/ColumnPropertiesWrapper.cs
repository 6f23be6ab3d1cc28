/*
 * Presents a grid column to the design-time property browser so that only a fixed list of its
 * properties is shown. Most descriptor queries are forwarded to TypeDescriptor for the wrapped
 * column. Both property queries go through Filter instead. GetPropertyOwner hands back the column,
 * so the returned descriptors act on the column rather than on the wrapper.
 */
using System;
using System.ComponentModel;
using Janus.Windows.GridEX;

namespace Janus.Windows.GridEX.Design
{
    #region ColumnPropertiesWrapper

    /// <summary>
    /// ColumnPropertiesWrapper is a <see cref="GridEXColumn"/> property wrapper that exposes only a fixed
    /// subset of the column's properties.
    /// </summary>
    internal class ColumnPropertiesWrapper : ICustomTypeDescriptor
    {
        /// <summary>
        /// The column that every descriptor query is answered from; it is set once in the
        /// constructor.
        /// </summary>
        GridEXColumn _column;

        /// <summary>
        /// Initializes a ColumnPropertiesWrapper instance.
        /// </summary>
        /// <param name="column"><see cref="GridEXColumn"/> to compile properties list from.</param>
        internal ColumnPropertiesWrapper(GridEXColumn column)
        {
            this._column = column;
        }

        #region ICustomTypeDescriptor Members

        AttributeCollection ICustomTypeDescriptor.GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this._column);
        }

        string ICustomTypeDescriptor.GetClassName()
        {
            return "GridEXColumns";
        }

        string ICustomTypeDescriptor.GetComponentName()
        {
            // A column at index 2 with key "Name" yields "Column_2_Key_Name_0".
            return "Column_" + this._column.Index + "_Key_" + this._column.Key + "_0";
        }

        TypeConverter ICustomTypeDescriptor.GetConverter()
        {
            return TypeDescriptor.GetConverter(this._column);
        }

        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this._column);
        }

        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
        {
            // Makes Caption the default property; passing true to Find makes the name match ignore
            // case.
            return TypeDescriptor.GetProperties(this._column).Find("Caption", true);
        }

        object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this._column, editorBaseType);
        }

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this._column, attributes);
        }

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
        {
            return TypeDescriptor.GetEvents(this._column);
        }

        /// <summary>
        /// The attributes argument is not applied, so both overloads return the same fixed set.
        /// </summary>
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
        {
            return this.Filter();
        }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
        {
            return this.Filter();
        }

        private PropertyDescriptorCollection Filter()
        {
            PropertyDescriptorCollection collection = TypeDescriptor.GetProperties(this._column);
            // Each name is looked up with the collection's indexer, which returns null where no
            // property of that name exists. The order written here is the order of the returned
            // collection.
            PropertyDescriptorCollection propertyDescriptorCollection = new PropertyDescriptorCollection(new PropertyDescriptor[] {
                collection["Caption"],
                collection["Key"],
                collection["Column_0_Index_-1_Key_Caption"],
                collection["Column_0_Index_-1_Key_Key"],
                collection["Aggregate"],
                collection["AggregateFunction"],
                collection["FilterRowAggregate"],
                collection["FilterRowAggregateCondition"],
                collection["Position"],
                collection["Visible"] });
            return propertyDescriptorCollection;
        }

        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
        {
            // Because the column is the owner, the descriptors read and write their values on the
            // column itself.
            return this._column;
        }

        #endregion
    }

    #endregion
}
