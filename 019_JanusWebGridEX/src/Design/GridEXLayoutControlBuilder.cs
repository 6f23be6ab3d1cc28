using System;
using System.Collections;

namespace Janus.Web.GridEX.Design
{
    // Maps a layout's child layout tags to GridEXLayout.
    internal class GridEXLayoutControlBuilder : FilteredPropertiesBuilder
    {
        public GridEXLayoutControlBuilder() : base()
        {
        }

        protected override void FillFilteredProperties()
        {
            filteredProperties.Add(a.asl("ᓓᓠᓐᒣᒰᓛᓒᓍᒮᓁᒵᓊᓢᓘᓞᓝ"), typeof(GridEXLayout));
        }
    }
}
