/*
 * Exposes one grouping entry of the grid to accessibility clients as a push button, with the group
 * container passed in as its parent. Its bounds come from the grid when the group can reach one,
 * and its default action flips that group's sort order.
 */
using System.Drawing;

namespace Janus.Windows.GridEX.Accessibility
{
    internal class JNSQ : System.Windows.Forms.AccessibleObject
    {
        private GridEXGroup group;
        private JNSV parent1;

        internal JNSQ(JNSV parent, GridEXGroup group)
        {
            this.parent1 = parent;
            this.group = group;
        }

        public override System.Windows.Forms.AccessibleObject Parent
        {
            get
            {
                return this.parent1;
            }
        }

        public override Rectangle Bounds
        {
            get
            {
                // When there is no grid, the group cannot be located on screen, so the base bounds
                // are returned instead.
                GridEX grid = this.group.a();
                if (grid != null)
                {
                    return grid.d(this.group);
                }
                return base.Bounds;
            }
        }

        public override string DefaultAction
        {
            get
            {
                // The action text depends on the current sort order, and only Ascending selects
                // the first text.
                if (this.group != null && this.group.a() != null)
                    return (this.group.SortOrder == SortOrder.Ascending) ? a.ciu("ᒼᓘᓛᓝᒉᒭᓎᓜᓌᓎᓗᓍᓒᓗᓐ") : a.ciu("ᒼᓘᓛᓝᒉᒪᓜᓌᓎᓗᓍᓒᓗᓐ");
                return base.DefaultAction;
            }
        }

        public override void DoDefaultAction()
        {
            if (this.group != null && this.group.a() != null)
            {
                // Any order other than Ascending becomes Ascending, not just Descending.
                this.group.SortOrder = (this.group.SortOrder == SortOrder.Ascending) ?
                    SortOrder.Descending : SortOrder.Ascending;
            }
            base.DoDefaultAction();
        }

        public override string Name
        {
            get
            {
                // The name ends with the column caption when the group has a column, and otherwise
                // with the group's index.
                if (this.group != null && this.group.Column != null)
                    return a.ciu("ᒰᓛᓘᓞᓙᒉ") + this.group.Column.Caption;
                else
                    return a.ciu("ᒰᓛᓘᓞᓙᒉ") + this.group.Index;
            }
        }

        public override System.Windows.Forms.AccessibleRole Role
        {
            get { return System.Windows.Forms.AccessibleRole.PushButton; }
        }
    }
}
