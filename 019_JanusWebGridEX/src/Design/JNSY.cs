using System.Web.UI;

namespace Janus.Web.GridEX.Design
{
    internal class JNSY : FilteredPropertiesBuilder
    {
        public JNSY() : base()
        {
        }

        protected override void FillFilteredProperties()
        {
            filteredProperties.Add(a.asl("ᓓᓠᓐᒣᒰᓛᓒᓍᒮᓁᒬᓞᓜᓝᓘᓖᒰᓛᓘᓞᓙᒻᓘᓠ"), typeof(GridEXCustomGroupRow));
        }
    }
}
