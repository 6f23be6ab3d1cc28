/*
 * Registers one filtered child property for this builder, mapping the key returned by a.asl to
 * GridEXCustomGroupRow.
 */
using System.Web.UI;

namespace Janus.Web.GridEX.Design
{
    internal class CustomGroupControlBuilder : FilteredPropertiesBuilder
    {
        public CustomGroupControlBuilder() : base()
        {
        }

        protected override void FillFilteredProperties()
        {
            filteredProperties.Add(a.asl("ᓓᓠᓐᒣᒰᓛᓒᓍᒮᓁᒬᓞᓜᓝᓘᓖᒰᓛᓘᓞᓙᒻᓘᓠ"), typeof(GridEXCustomGroupRow));
        }
    }
}
