/*
 * Maps a column's child tags to types: three style keys to GridEXFormatStyle, one key to
 * GridEXValueListItem, and a cell template key whose type depends on InDesigner.
 * GetChildControlType checks these entries before falling back to the base builder.
 */
using System;
using System.Collections;
using System.Web.UI;

namespace Janus.Web.GridEX.Design
{
    internal class GridEXColumnControlBuilder : FilteredPropertiesBuilder
    {
        public GridEXColumnControlBuilder() : base()
        {
        }

        protected override void FillFilteredProperties()
        {
            filteredProperties.Add(a.asl("ᒬᓎᓕᓕᒼᓝᓢᓕᓎ"), typeof(GridEXFormatStyle));
            filteredProperties.Add(a.asl("ᒱᓎᓊᓍᓎᓛᒼᓝᓢᓕᓎ"), typeof(GridEXFormatStyle));
            filteredProperties.Add(a.asl("ᒲᓖᓊᓐᓎᒼᓝᓢᓕᓎ"), typeof(GridEXFormatStyle));
            filteredProperties.Add(a.asl("ᓓᓠᓐᒣᒰᓛᓒᓍᒮᓁᒿᓊᓕᓞᓎᒵᓒᓜᓝᒲᓝᓎᓖ"), typeof(GridEXValueListItem));

            if (InDesigner)
                filteredProperties.Add(a.asl("ᒬᓎᓕᓕᒽᓎᓖᓙᓕᓊᓝᓎ"), typeof(DesignTimeTemplateContent));
            else
                filteredProperties.Add(a.asl("ᒬᓎᓕᓕᒽᓎᓖᓙᓕᓊᓝᓎ"), typeof(GridEXCellTemplate));
        }

        public override Type GetChildControlType(string tagName, IDictionary attribs)
        {
            Type type = FindProperty(ref tagName);

            if (type != null)
            {
                // This is also true when type is a base type of GridEXFormatStyle.
                if (type.IsAssignableFrom(typeof(GridEXFormatStyle)))
                {
                    // Style tags pass their tag name, as FindProperty leaves it, as an attribute
                    // under this key unless the markup already sets it.
                    if (!attribs.Contains(a.asl("ᒷᓊᓖᓒᓗᓐᒹᓛᓘᓙᓎᓛᓝᓢ")))
                        attribs.Add(a.asl("ᒷᓊᓖᓒᓗᓐᒹᓛᓘᓙᓎᓛᓝᓢ"), tagName);
                }
            }
            else
                type = base.GetChildControlType(tagName, attribs);

            return type;
        }
    }
}
