/*
 * Turns a grid table's filter value into display text, such as for a property grid. A filter
 * condition shows its own string, a stored filter shows its position and key, and any other value,
 * including null, shows a fixed placeholder.
 */
namespace Janus.Windows.GridEX.Design
{
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Globalization;
    using System.Windows.Forms.Design;

    [EditorBrowsable(EditorBrowsableState.Advanced), Browsable(false)]
    public class TableFilterConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
        {
            if (type == typeof(string))
            {
                return true;
            }
            return base.CanConvertTo(context, type);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value is GridEXFilterCondition)
            {
                return ((GridEXFilterCondition) value).ToString();
            }
            if (value is GridEXStoredFilter)
            {
                GridEXStoredFilter filter = (GridEXStoredFilter) value;
                // The position comes from the owning table's stored-filter list when there is one,
                // otherwise from the filter's own Index. For example, index 2 with key K gives
                // "Stored Filter [2] (K)".
                GridEXTable table = (GridEXTable)((Janus.Data.IConditionOwner)filter).Table;
                return ("Stored Filter [" + (table == null ? filter.Index : table.StoredFilters.IndexOf(filter))) + "] (" + ((Janus.Data.IJanusStoredFilter)filter).Key + ")";
            }
            // Reached for null and every other type, whatever destinationType asks for.
            return "None selected";
        }
    }
}
