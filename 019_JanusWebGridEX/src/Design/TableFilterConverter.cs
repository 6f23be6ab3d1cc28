/*
 * Converts filter conditions and stored filters to display strings for the property grid.
 */
namespace Janus.Web.GridEX.Design
{
    using System;
    using System.ComponentModel;
    using System.Globalization;

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class TableFilterConverter : TypeConverter
    {
        public TableFilterConverter()
        {
        }

        /// <summary>
        /// Adds only string as a target; other targets go to the base rule.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
        {
            if (type == typeof(string))
            {
                return true;
            }
            return base.CanConvertTo(context, type);
        }

        /// <summary>
        /// Ignores culture and destinationType; a stored filter becomes its position in its
        /// StoredFilters list and its key, e.g. position 2 with key "Open" gives "2. Open";
        /// anything else, null included, gives "(None)".
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value is GridEXFilterCondition)
            {
                return ((GridEXFilterCondition)value).ToString();
            }
            if (value is GridEXStoredFilter)
            {
				GridEXStoredFilter gsf = (GridEXStoredFilter)value;
				return ((IGridEXStoredFilterDesigner)gsf).StoredFilters.IndexOf(gsf) + ". " + gsf.Key;
            }
            return "(None)";
        }

    }
}
