using System.Web.UI;

namespace Janus.Web.GridEX.Design
{
    internal class JNSX : FilteredPropertiesBuilder
    {
        public JNSX() : base()
        {
        }

        protected override void FillFilteredProperties()
        {
            filteredProperties.Add(a.asl("ᒬᓘᓗᓍᓒᓝᓒᓘᓗ"), typeof(GridEXFilterCondition));
        }
    }
}
