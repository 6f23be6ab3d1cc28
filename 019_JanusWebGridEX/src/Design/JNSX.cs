using System.Web.UI;

namespace Janus.Web.GridEX.Design
{
    internal class JNSX : JNSL
    {
        public JNSX() : base()
        {
        }

        protected override void FillFilteredProperties()
        {
            fk.Add(a.asl("ᒬᓘᓗᓍᓒᓝᓒᓘᓗ"), typeof(GridEXFilterCondition));
        }
    }
}
