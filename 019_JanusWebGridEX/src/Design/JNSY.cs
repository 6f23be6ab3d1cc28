using System.Web.UI;

namespace Janus.Web.GridEX.Design
{
    internal class JNSY : JNSL
    {
        public JNSY() : base()
        {
        }

        protected override void FillFilteredProperties()
        {
            fk.Add(a.asl("ᓓᓠᓐᒣᒰᓛᓒᓍᒮᓁᒬᓞᓜᓝᓘᓖᒰᓛᓘᓞᓙᒻᓘᓠ"), typeof(GridEXCustomGroupRow));
        }
    }
}
