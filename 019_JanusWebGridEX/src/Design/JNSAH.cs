using System;
using System.Collections;

namespace Janus.Web.GridEX.Design
{
    // Maps a layout's child layout tags to GridEXLayout.
    internal class JNSAH : FilteredPropertiesBuilder
    {
        public JNSAH() : base()
        {
        }

        protected override void FillFilteredProperties()
        {
            filteredProperties.Add(a.asl("ᓓᓠᓐᒣᒰᓛᓒᓍᒮᓁᒵᓊᓢᓘᓞᓝ"), typeof(GridEXLayout));
        }
    }
}
