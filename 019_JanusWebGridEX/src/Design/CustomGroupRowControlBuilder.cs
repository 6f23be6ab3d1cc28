/*
 * Registers one filtered child property for this builder, mapping the key returned by a.asl to
 * GridEXFilterCondition.
 */
using System.Web.UI;

namespace Janus.Web.GridEX.Design
{
    internal class CustomGroupRowControlBuilder : FilteredPropertiesBuilder
    {
        public CustomGroupRowControlBuilder() : base()
        {
        }

        protected override void FillFilteredProperties()
        {
            filteredProperties.Add(a.asl("ᒬᓘᓗᓍᓒᓝᓒᓘᓗ"), typeof(GridEXFilterCondition));
        }
    }
}
