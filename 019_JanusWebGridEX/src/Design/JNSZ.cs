using System;
using System.Collections;
using System.Web.UI;

namespace Janus.Web.GridEX.Design
{
    internal class JNSZ : JNSL
    {
        public JNSZ() : base()
        {
        }

        protected override void FillFilteredProperties()
        {
            fk.Add(a.asl("ᒬᓎᓕᓕᒼᓝᓢᓕᓎ"), typeof(GridEXFormatStyle));
            fk.Add(a.asl("ᒱᓎᓊᓍᓎᓛᒼᓝᓢᓕᓎ"), typeof(GridEXFormatStyle));
            fk.Add(a.asl("ᒲᓖᓊᓐᓎᒼᓝᓢᓕᓎ"), typeof(GridEXFormatStyle));
            fk.Add(a.asl("ᓓᓠᓐᒣᒰᓛᓒᓍᒮᓁᒿᓊᓕᓞᓎᒵᓒᓜᓝᒲᓝᓎᓖ"), typeof(GridEXValueListItem));

            if (InDesigner)
                fk.Add(a.asl("ᒬᓎᓕᓕᒽᓎᓖᓙᓕᓊᓝᓎ"), typeof(JNSN));
            else
                fk.Add(a.asl("ᒬᓎᓕᓕᒽᓎᓖᓙᓕᓊᓝᓎ"), typeof(GridEXCellTemplate));
        }

        public override Type GetChildControlType(string tagName, IDictionary attribs)
        {
            Type type = FindProperty(ref tagName);

            if (type != null)
            {
                if (type.IsAssignableFrom(typeof(GridEXFormatStyle)))
                {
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
