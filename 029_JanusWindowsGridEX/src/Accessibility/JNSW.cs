/*
 * Supplies the read-only text child that stands in for the group-by area when no groups exist. Its
 * value is read from the grid's built-in GroupByBoxInfo text on each request, so changed text
 * shows up without recreating the object.
 */
using System.Drawing;

namespace Janus.Windows.GridEX.Accessibility
{
    internal class JNSW : System.Windows.Forms.AccessibleObject
    {
        private GridEX owner;
        internal JNSW(GridEX gridEX)
        {
            this.owner = gridEX;
        }

        public override System.Windows.Forms.AccessibleRole Role
        {
            get { return System.Windows.Forms.AccessibleRole.StaticText; }
        }

        public override System.Windows.Forms.AccessibleStates State
        {
            get { return System.Windows.Forms.AccessibleStates.ReadOnly; }
        }

        public override string Name
        {
            get { return a.ciu("ᒰᓛᓘᓞᓙᒫᓢᒫᓘᓡᒲᓗᓏᓘ"); }
        }

        public override string Value
        {
            get { return this.owner.BuiltInTexts[GridEXBuiltInText.GroupByBoxInfo]; }
        }

        public override Rectangle Bounds
        {
            get { return this.owner.o(true); }
        }
    }
}
