/*
 * Exposes the grid as an accessible object whose children are column headers. Child 0 is a header
 * with no column, and children 1 onward follow the root table's columns in display position. Each
 * header object is created on first request and cached for later calls.
 */
namespace Janus.Windows.GridEX.Accessibility
{
    using System;
    using System.Windows.Forms;

    internal class GridEXGridAccObj : GridEXBaseAccObj
    {
        // Fields
        private System.Windows.Forms.AccessibleObject[] children;

        // Methods
        internal GridEXGridAccObj(GridEX gridEXOwner, Janus.Data.JanusRow dataRow) : base(gridEXOwner, dataRow)
        {
        }

        public override int GetChildCount()
        {
            // One child per root-table column, plus the extra header at index 0.
            return (this.GridEX.RootTable.Columns.Count + 1);
        }

        public override System.Windows.Forms.AccessibleObject GetChild(int index)
        {
            if (this.children == null)
            {
                // The cache is sized from the column count on first use.
                this.children = new System.Windows.Forms.AccessibleObject[this.GridEX.RootTable.Columns.Count + 1];
            }
            if ((index >= 0) && (index < this.children.Length))
            {
                GridEXColumn col = null;
                if (index > 0)
                {
                    col = this.GridEX.RootTable.Columns.GetColumnInPosition(index - 1);
                    // The slot is keyed by the column's Index, not its position, so a cached
                    // header stays attached to its column. Example: asking for child 2 fetches the
                    // column at position 1; if its Index is 3, the object is cached in slot 4.
                    index = col.Index + 1;
                }
                if (this.children[index] == null)
                {
                    this.children[index] = new GridEXColumnHeaderAccObj(this.GridEX, col);
                }
                return this.children[index];
            }
            // Indexes below 0 or past the array give null.
            return null;
        }

        // Properties
        public override string Name
        {
            get
            {
                return global::a.cli("ᒽᓘᓝᓊᓕᒻᓘᓠ");
            }
        }

        public override System.Windows.Forms.AccessibleStates State
        {
            get
            {
                return AccessibleStates.Selectable;
            }
        }
    }
}
