/*
 * Presents a grid group to accessibility clients as a push button. The parent row object is
 * supplied by the caller and returned as Parent, and the bounds come from the grid's group
 * rectangle. The default action toggles the group's sort order, and DefaultAction reports a text
 * chosen by the current order.
 */
namespace Janus.Windows.GridEX.Accessibility
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using SortOrder = Janus.Windows.GridEX.SortOrder;

    internal class GridEXGroupAccObj : AccessibleObject
    {
        // Fields
        private GridEXGroup group;
        private GridEXRowAccObj parent;

        // Methods
        internal GridEXGroupAccObj(GridEXRowAccObj parent, GridEXGroup group)
        {
            this.parent = parent;
            this.group = group;
        }

        // Properties
        public override Rectangle Bounds
        {
            get
            {
                GridEX gridEX = this.group.GridEX;
                if (gridEX != null)
                {
                    // The grid's rectangle is used only while the group is attached to a grid;
                    // otherwise the base rectangle is returned.
                    return gridEX.GetGroupRectangle(this.group);
                }
                return base.Bounds;
            }
        }

        public override string DefaultAction
        {
            get
            {
                if ((this.group != null) && (this.group.GridEX != null))
                {
                    // The reported text depends on whether the order is Ascending, matching the
                    // toggle in DoDefaultAction.
                    if (this.group.SortOrder == SortOrder.Ascending)
                    {
                        return global::a.cli("ᒼᓘᓛᓝᒉᒭᓎᓜᓌᓎᓗᓍᓒᓗᓐ");
                    }
                    return global::a.cli("ᒼᓘᓛᓝᒉᒪᓜᓌᓎᓗᓍᓒᓗᓐ");
                }
                return base.DefaultAction;
            }
        }

        public override string Name
        {
            get
            {
                if ((this.group != null) && (this.group.Column != null))
                {
                    return (global::a.cli("ᒰᓛᓘᓞᓙᒉ") + this.group.Column.Caption);
                }
                // Without a column, the group index follows the same prefix.
                return (global::a.cli("ᒰᓛᓘᓞᓙᒉ") + this.group.Index);
            }
        }

        public override AccessibleObject Parent
        {
            get
            {
                return this.parent;
            }
        }

        public override AccessibleRole Role
        {
            get
            {
                return AccessibleRole.PushButton;
            }
        }

        // Methods
        public override void DoDefaultAction()
        {
            if ((this.group != null) && (this.group.GridEX != null))
            {
                // Ascending becomes Descending; any other order becomes Ascending.
                if (this.group.SortOrder == SortOrder.Ascending)
                {
                    this.group.SortOrder = SortOrder.Descending;
                }
                else
                {
                    this.group.SortOrder = SortOrder.Ascending;
                }
            }
            // The base action runs whether or not the toggle happened.
            base.DoDefaultAction();
        }
    }
}
